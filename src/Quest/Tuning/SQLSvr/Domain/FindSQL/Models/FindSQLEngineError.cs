/*
 * Turns an XML response into an exception when it contains an Error element, and returns null
 * otherwise. GetError first checks the raw text for the "<Error" marker, then walks every element
 * with an XmlReader. It collects the Error element's type attribute and the values of Class,
 * Method, Module and Message elements. The resulting exception exposes Type, overrides Message
 * with the parsed text, and sets Source from class, module and method.
 */
using System;
using System.IO;
using System.Xml;
using Quest.Tuning.Common.Foundation;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class FindSQLEngineError : Exception
    {
        protected const string C_Error = "Error";
        /// <summary>
        /// This is only a substring test, and it also matches longer tags such as "&lt;ErrorList";
        /// the element-name check during parsing decides whether an error was really found.
        /// </summary>
        protected const string StartOfErrorNode = "<Error";

        //attribute
        protected const string C_Errtype = "type";
        //child element
        protected const string C_ErrModule = "Module";
        protected const string C_ErrClass = "Class";
        protected const string C_ErrMethod = "Method";
        protected const string C_ErrMessage = "Message";
        private string FType;

        public string Type
        {
            get { return FType; }
        }

        private string FClass;
        private string FMethod;
        private string FModule;
        private string FMessage;

        /// <summary>
        /// Message comes only from the parsed XML; the message held by the base Exception is never
        /// set here.
        /// </summary>
        public override string Message
        {
            get { return FMessage; }
        }

        public static FindSQLEngineError GetError(string aXML)
        {
            string theType = "";
            string theClass = "";
            string theMethod = "";
            string theModule = "";
            string theMessage = "";
            bool isErrorNode = false;

            // Without the marker no reader is created, isErrorNode stays false, and the method
            // returns null.
            if (aXML.Contains(StartOfErrorNode))
            {
                using (StringReader sReader = new StringReader(aXML))
                {
                    using (XmlReader xReader = XmlReader.Create(sReader))
                    {
                        xReader.MoveToContent();
                        do
                        {
                            //only process element nodes
                            if (xReader.NodeType == XmlNodeType.Element)
                            {
                                if (xReader.Name == C_Error)
                                {
                                    isErrorNode = true;
                                    // The Error element's own value is kept as the message, but a
                                    // Message element met later in the walk overwrites it.
                                    theMessage = TBaseXMLOperator.readNodeValue(xReader);
                                    theType = xReader.GetAttribute(C_Errtype);
                                }

                                // The flag is never reset once set, so a Class, Method, Module or
                                // Message element found anywhere after the Error element is
                                // captured, not only its children.
                                if (isErrorNode)
                                {
                                    if (xReader.Name == C_ErrClass)
                                    {
                                        theClass = TBaseXMLOperator.readNodeValue(xReader);
                                    }
                                    else if (xReader.Name == C_ErrMethod)
                                    {
                                        theMethod = TBaseXMLOperator.readNodeValue(xReader);
                                    }
                                    else if (xReader.Name == C_ErrModule)
                                    {
                                        theModule = TBaseXMLOperator.readNodeValue(xReader);
                                    }
                                    else if (xReader.Name == C_ErrMessage)
                                    {
                                        theMessage = TBaseXMLOperator.readNodeValue(xReader);
                                    }
                                }
                            }
                        } while (xReader.Read());
                    }
                }
            }

            if (isErrorNode)
            {
                // Source joins the parts with dots in class, module, method order: Class "A",
                // Module "M" and Method "F" give "A.M.F". Missing parts leave empty segments, for
                // example "..F".
                return new FindSQLEngineError
                           {
                               FType = theType,
                               FClass = theClass,
                               FMethod = theMethod,
                               FModule = theModule,
                               FMessage = theMessage,
                               Source = theClass + '.' + theModule + '.' + theMethod
                           };
            }

            // Null means no Error element was found, so callers can treat the XML as an ordinary
            // result.
            return null;
        }
    }
}
