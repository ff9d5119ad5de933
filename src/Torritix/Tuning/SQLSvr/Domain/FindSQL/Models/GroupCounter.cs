/*
 * Tracks how many searches ran and how many results came from the plan cache and from the trace.
 * Each property raises a change notification only when its value changes.
 */
namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class GroupCounter : System.Waf.Foundation.Model
    {
        int FSearchTimes;
        public int SearchTimes
        {
            get { return FSearchTimes; }
            set { if (FSearchTimes != value) { FSearchTimes = value; RaisePropertyChanged(() => SearchTimes); } }
        }

        int FPlanCacheCount;
        public int PlanCacheCount
        {
            get { return FPlanCacheCount; }
            set { if (FPlanCacheCount != value) { FPlanCacheCount = value; RaisePropertyChanged(() => PlanCacheCount); } }
        }

        int FSQLProfilerCount;
        public int SQLProfilerCount
        {
            get { return FSQLProfilerCount; }
            set { if (FSQLProfilerCount != value) { FSQLProfilerCount = value; RaisePropertyChanged(() => SQLProfilerCount); } }
        }


        /// <summary>
        /// Uses "Search" for one search or fewer, including 0, and "Searches" otherwise. For
        /// example, 1, 3, 2 gives "1 Search (Plan Cache: 3, SQL Trace: 2)", and 4, 3, 2 gives "4
        /// Searches (Plan Cache: 3, SQL Trace: 2)".
        /// </summary>
        public override string ToString()
        {
            string Detail = "(Plan Cache: {0}, SQL Trace: {1})";
            if (FSearchTimes <= 1)
            {
                return FSearchTimes + " Search " + string.Format(Detail, FPlanCacheCount, FSQLProfilerCount);
            }
            return FSearchTimes + " Searches " + string.Format(Detail, FPlanCacheCount, FSQLProfilerCount);
        }
    }
}
