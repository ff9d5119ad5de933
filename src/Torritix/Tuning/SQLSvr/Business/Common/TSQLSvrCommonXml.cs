using System.Xml;
using Torritix.Tuning.Common.Foundation;

namespace Torritix.Tuning.SQLSvr.Business.Common
{
    public static class TSQLSvrCommonXml
    {
        static readonly XmlReaderSettings FReaderSettings = new XmlReaderSettings() { IgnoreWhitespace = true, IgnoreComments = true };
        static readonly XmlWriterSettings FWriterSettings = new XmlWriterSettings();

        public static XmlReaderSettings ReaderSettings
        {
            get { return FReaderSettings; }
        }

        /// <summary>
        /// The same instance every time, so that writers can lock on it.
        /// </summary>
        public static XmlWriterSettings WriterSettings
        {
            get { return FWriterSettings; }
        }

        /// <summary>
        /// Reads the &lt;Progress&gt; element the reader is on and leaves it on its end tag.
        /// </summary>
        public static void Read(XmlReader aReader, out Progress aProgress)
        {
            aProgress = new Progress();
            TBaseXMLOperator.readNodeTreeString(aReader);
        }
    }
}
