namespace Torritix.Tuning.SQLSvr.Business.Common
{
    /// <summary>
    /// typeNone: not classified; Unknown: the engine could not classify the statement.
    /// </summary>
    public enum TClassificationType { typeNone, Unknown, Problematic, Complex, Simple, Invalid };

    public enum TSQLStatementType { typeUnknown, typeSelect, typeInsert, typeUpdate, typeDelete, typeMerge };
}
