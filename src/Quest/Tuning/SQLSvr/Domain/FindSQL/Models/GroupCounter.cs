/*
 * Keeps three counters for one group and raises a property-changed event for each counter whose
 * value actually changes. ToString builds a one-line summary from the current field values.
 */
using System.Waf.Foundation;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL.Models
{
    // represent each group's counters , response for group grid's display .
    public class GroupCounter : Model
    {
        private int FSearchTimes;
        private int FPlanCacheCount;
        private int FSQLProfilerCount;

        public int SearchTimes
        {
            get { return FSearchTimes; }
            set
            {
                // Assigning an equal value raises no event, so bound views refresh only on real
                // changes.
                if ( FSearchTimes != value )
                {
                    FSearchTimes = value;
                    RaisePropertyChanged( () => SearchTimes );
                }
            }
        }

        public int PlanCacheCount
        {
            get { return FPlanCacheCount; }
            set
            {
                if ( FPlanCacheCount != value )
                {
                    FPlanCacheCount = value;
                    RaisePropertyChanged( () => PlanCacheCount );
                }
            }
        }

        public int SQLProfilerCount
        {
            get { return FSQLProfilerCount; }
            set
            {
                if ( FSQLProfilerCount != value )
                {
                    FSQLProfilerCount = value;
                    RaisePropertyChanged( () => SQLProfilerCount );
                }
            }
        }

        public override string ToString()
        {
            var items = "(Plan Cache: {0}, SQL Trace: {1})";
            // The singular word is used for any value of 1 or less, including 0 and negatives. For
            // example, 3, 5 and 2 give "3 Searches (Plan Cache: 5, SQL Trace: 2)", while 0 gives
            // "0 Search (...)".
            if ( FSearchTimes <= 1 )
            {
                return FSearchTimes + " Search " + string.Format( items, FPlanCacheCount, FSQLProfilerCount );
            }

            return FSearchTimes + " Searches " + string.Format( items, FPlanCacheCount, FSQLProfilerCount );
        }
    }
}
