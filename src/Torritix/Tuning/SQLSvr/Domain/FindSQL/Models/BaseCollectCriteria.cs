/*
 * Base for collection criteria models: each subclass writes itself to an XmlWriter through the
 * abstract Write, and SetName raises a change notification only when the value actually changes.
 */
using System.Xml;
using Torritix.Tuning.SQLSvr.Domain.Common;

namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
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
