namespace Torritix.Tuning.Common.Foundation
{
    /// <summary>
    /// A model that is identified by a string ID.
    /// </summary>
    public interface IUniqueID
    {
        string ID { get; }
    }
}
