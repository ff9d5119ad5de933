using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Torritix.Tuning.SQLSvr.Business.Common;

namespace Torritix.Tuning.SQLSvr.Domain.Common
{
    /// <summary>
    /// Names of the classification elements the engine writes inside a statement.
    /// </summary>
    public static class C_Classification
    {
        public const string Rule = "Rule";
        public const string SQLClassification = "SQLClassification";
    }

    /// <summary>
    /// The engine's classification of one statement: the Rule and SQLClassification elements
    /// written for it.
    /// </summary>
    public class Classification
    {
        readonly List<XElement> FItems = new List<XElement>();

        public string SQLID { get; set; }

        /// <summary>
        /// Adds one element, given as XML text; malformed XML throws XmlException.
        /// </summary>
        public void FillDataFromXML(string aXml)
        {
            FItems.Add(XElement.Parse(aXml));
        }

        /// <summary>
        /// Blank text gives typeNone, a name that is not a classification gives Unknown.
        /// </summary>
        public static TClassificationType ToClassificationType(string aValue)
        {
            TClassificationType type;
            if (string.IsNullOrWhiteSpace(aValue))
            {
                return TClassificationType.typeNone;
            }
            if (Enum.TryParse<TClassificationType>(aValue, true, out type) && Enum.IsDefined(typeof(TClassificationType), type))
            {
                return type;
            }
            return TClassificationType.Unknown;
        }
    }
}
