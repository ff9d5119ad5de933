/*
 * Holds profiler collection criteria: a list of trace sources plus filter criteria, written to XML
 * through FindSQLXML.Write like the other criteria types.
 */
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.XPath;
using System.Waf.Foundation;
using Quest.Tuning.SQLSvr.Domain.Common;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class SQLProfilerCriteria : BaseCollectCriteria
    {
        /// <summary>
        /// TraceSources starts as an empty collection while FilterCriteria stays null until
        /// assigned; only replacing TraceSources raises a change notification.
        /// </summary>
        ObservableCollection<TraceSource> FTraceSources = new ObservableCollection<TraceSource>();


        ObservableCollection<FilterCriteria> FFilterCriteria;


        public ObservableCollection<TraceSource> TraceSources
        {
            get { return FTraceSources; }
            set
            {
                if (FTraceSources != value)
                {
                    FTraceSources = value;
                    RaisePropertyChanged(() => TraceSources);
                }
            }
        }

        public ObservableCollection<FilterCriteria> FilterCriteria
        {
            get { return FFilterCriteria; }
            set { FFilterCriteria = value; }
        }
        public override void Write(XmlWriter _writer)
        {
            FindSQLXML.Write(_writer, this);
        }
    }
}
