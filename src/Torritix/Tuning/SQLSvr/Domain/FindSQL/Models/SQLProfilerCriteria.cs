/*
 * Holds trace sources and filter criteria for profiler collection and writes them out through
 * FindSQLXML.Write.
 */
using System.Collections.ObjectModel;
using System.Xml;
using Torritix.Tuning.SQLSvr.Domain.Common;

namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class SQLProfilerCriteria : BaseCollectCriteria
    {
        /// <summary>
        /// Starts as an empty collection, and replacing it raises a TraceSources change.
        /// FilterCriteria has neither: it stays null until assigned and is replaced silently.
        /// </summary>
        ObservableCollection<TraceSource> FTraceSources = new ObservableCollection<TraceSource>();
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


        ObservableCollection<FilterCriteria> FFilterCriteria;
        public ObservableCollection<FilterCriteria> FilterCriteria
        {
            get { return FFilterCriteria; }
            set
            {
                FFilterCriteria = value;
            }
        }

        /// <summary>
        /// Same delegation as the plan cache criteria, resolved to the FindSQLXML.Write overload
        /// for SQLProfilerCriteria.
        /// </summary>
        public override void Write(XmlWriter _writer)
        {
            FindSQLXML.Write(_writer, this);
        }
    }
}
