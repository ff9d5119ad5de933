namespace Torritix.Tuning.SQLSvr.Business.Common
{
    /// <summary>
    /// The engine's progress of a search, read from its &lt;Progress&gt; element. This library
    /// hands it on to the screens and reads none of it.
    /// </summary>
    public class Progress
    {
    }
}
