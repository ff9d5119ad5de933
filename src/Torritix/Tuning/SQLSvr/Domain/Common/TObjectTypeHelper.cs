using System.Collections.Generic;

namespace Torritix.Tuning.SQLSvr.Domain.Common
{
    public static class TObjectTypeHelper
    {
        /// <summary>
        /// SQL Server's codes (sys.objects.type) of the objects that hold SQL text.
        /// </summary>
        static readonly Dictionary<string, string> FObjectTypes = new Dictionary<string, string>()
        {
            { "P", "Stored Procedure" }, { "PC", "CLR Stored Procedure" }, { "X", "Extended Stored Procedure" },
            { "RF", "Replication Filter Procedure" }, { "FN", "Scalar Function" }, { "FS", "CLR Scalar Function" },
            { "IF", "Inline Table-valued Function" }, { "TF", "Table-valued Function" }, { "FT", "CLR Table-valued Function" },
            { "AF", "CLR Aggregate Function" }, { "TR", "Trigger" }, { "TA", "CLR Trigger" }, { "V", "View" }
        };

        /// <summary>
        /// "P" gives "Stored Procedure"; a code that is not known is returned as it is.
        /// </summary>
        public static string ObjectTypeShortStringToFullString(string aShortType)
        {
            string fullType;
            if (aShortType != null && FObjectTypes.TryGetValue(aShortType.Trim().ToUpperInvariant(), out fullType))
            {
                return fullType;
            }
            return aShortType;
        }
    }
}
