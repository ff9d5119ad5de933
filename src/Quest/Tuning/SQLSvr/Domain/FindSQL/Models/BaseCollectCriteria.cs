/*
 * Abstract base for collection criteria: each subclass writes itself as XML through Write, and
 * SetName raises a property-change notification only when its value actually changes.
 */
using System.Xml;
using System.Xml.XPath;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public abstract class BaseCollectCriteria : System.Waf.Foundation.Model
    {
        string FSetName;

        public abstract void Write(XmlWriter _writer);

        public string SetName
        {
            get { return FSetName; }
            set
            {
                if (FSetName != value)
                {
                    FSetName = value;
                    RaisePropertyChanged(() => SetName);
                }
            }
        }
    }
}
