using System.Collections.Generic;
using System.Xml.Linq;

namespace Torritix.Tuning.SQLSvr.Business.Common.SQLClassification
{
    /// <summary>
    /// One SQL classification rule, parsed from a rule element of a rules document.
    /// </summary>
    public class TSCRule
    {
        public TSCRule(XElement aDefinition)
        {
            FDefinition = aDefinition;
        }

        readonly XElement FDefinition;
        public XElement Definition
        {
            get { return FDefinition; }
        }
    }

    /// <summary>
    /// Parses a &lt;SQLClassificationRules&gt; document into its rules.
    /// </summary>
    public class TSCRulesManager
    {
        readonly List<TSCRule> FRules = new List<TSCRule>();

        public List<TSCRule> Rules
        {
            get { return FRules; }
        }

        /// <summary>
        /// Each child element of the root is one rule. Malformed XML throws XmlException.
        /// </summary>
        public void LoadFromXml(string aXml)
        {
            foreach (XElement rule in XElement.Parse(aXml).Elements())
            {
                FRules.Add(new TSCRule(rule));
            }
        }
    }
}
