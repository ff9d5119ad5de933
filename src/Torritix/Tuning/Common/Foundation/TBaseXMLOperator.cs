using System.Net;
using System.Text;
using System.Xml;

namespace Torritix.Tuning.Common.Foundation
{
    /// <summary>
    /// Reading and writing helpers shared by the XML readers and writers. A reading routine is
    /// entered on an element's start tag and leaves the reader on its end tag, or on the element
    /// itself when it is empty, so the caller's next Read lands on the following sibling.
    /// </summary>
    public static class TBaseXMLOperator
    {
        /// <summary>
        /// Stays on a start element of that name, or reads forward to the next one, into
        /// descendants too. False when the document ends first.
        /// </summary>
        public static bool gotoNode(XmlReader aReader, string aNodeName)
        {
            do
            {
                if (aReader.NodeType == XmlNodeType.Element && aReader.Name == aNodeName)
                {
                    return true;
                }
            } while (aReader.Read());
            return false;
        }

        /// <summary>
        /// The text and CDATA of the current element ("" when it is empty). On an attribute, it
        /// first goes back to the attribute's element.
        /// </summary>
        public static string readNodeValue(XmlReader aReader)
        {
            if (aReader.NodeType == XmlNodeType.Attribute)
            {
                aReader.MoveToElement();
            }
            if (aReader.IsEmptyElement)
            {
                return string.Empty;
            }
            StringBuilder value = new StringBuilder();
            int depth = aReader.Depth;
            while (aReader.Read() && !(aReader.NodeType == XmlNodeType.EndElement && aReader.Depth == depth))
            {
                if (aReader.NodeType == XmlNodeType.Text || aReader.NodeType == XmlNodeType.CDATA || aReader.NodeType == XmlNodeType.SignificantWhitespace)
                {
                    value.Append(aReader.Value);
                }
            }
            return value.ToString();
        }

        /// <summary>
        /// The outer XML of the current element.
        /// </summary>
        public static string readNodeTreeString(XmlReader aReader)
        {
            // Closing the subtree reader leaves aReader on the element's end tag.
            using (XmlReader subtree = aReader.ReadSubtree())
            {
                subtree.MoveToContent();
                return subtree.ReadOuterXml();
            }
        }

        public static void WriteNode(XmlWriter aWriter, string aNodeName, string aValue)
        {
            WriteNode(aWriter, aNodeName, aValue, true);
        }

        /// <summary>
        /// Writes &lt;aNodeName&gt;aValue&lt;/aNodeName&gt;, as CDATA when aIsCData is true, and an
        /// empty element for a null value.
        /// </summary>
        public static void WriteNode(XmlWriter aWriter, string aNodeName, string aValue, bool aIsCData)
        {
            aWriter.WriteStartElement(aNodeName);
            if (aValue != null)
            {
                if (aIsCData)
                {
                    aWriter.WriteCData(aValue);
                }
                else
                {
                    aWriter.WriteString(aValue);
                }
            }
            aWriter.WriteEndElement();
        }

        public static string HtmlDecode(string aValue)
        {
            return WebUtility.HtmlDecode(aValue);
        }
    }
}
