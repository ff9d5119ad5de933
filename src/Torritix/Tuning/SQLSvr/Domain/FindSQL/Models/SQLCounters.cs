/*
 * Counts SQL statements in total and by kind (select, insert, update, delete, merge, ignored).
 * Only the ALL total raises a change notification. CompareTo orders counters by that total.
 */
using System;
namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class SQLCounters : System.Waf.Foundation.Model, IComparable
    {
        const string C_Prop_ALL = "ALL";

        int FALL;
        int FSelectNum;
        int FInsertNum;
        int FUpdateNum;
        int FDeleteNum;
        int FMergeNum;
        int FIgnoredNum;

        /// <summary>
        /// Takes five counts. MergeNum and IgnoredNum stay at zero until they are set through their
        /// properties.
        /// </summary>
        public SQLCounters(int all, int aSelect, int aInsert, int aUpdate, int aDelete)
        {
            FALL = all;
            FSelectNum = aSelect;
            FInsertNum = aInsert;
            FUpdateNum = aUpdate;
            FDeleteNum = aDelete;
        }

        public SQLCounters()
        {

        }

        /// <summary>
        /// The per-kind properties raise no change notification, so only changes to ALL reach bound
        /// views.
        /// </summary>
        public int DeleteNum
        {
            get { return FDeleteNum; }
            set { FDeleteNum = value; }
        }
        public int IgnoredNum
        {
            get { return FIgnoredNum; }
            set { FIgnoredNum = value; }
        }

        public int SelectNum
        {
            get { return FSelectNum; }
            set { FSelectNum = value; }
        }

        public int MergeNum
        {
            get { return FMergeNum; }
            set { FMergeNum = value; }
        }


        public int InsertNum
        {
            get { return FInsertNum; }
            set { FInsertNum = value; }
        }

        public int UpdateNum
        {
            get { return FUpdateNum; }
            set { FUpdateNum = value; }
        }

        public int ALL
        {
            get { return FALL; }
            set
            {
                if (FALL != value)
                {
                    FALL = value;
                    RaisePropertyChanged(SQLCounters.C_Prop_ALL);
                }
            }
        }

        /// <summary>
        /// True only when all seven counts are zero, merge and ignored included.
        /// </summary>
        public bool IsInitSQLCounters()
        {
            return FALL == 0 && FSelectNum == 0 && FInsertNum == 0 && FUpdateNum == 0 && FDeleteNum == 0 && FMergeNum == 0 && FIgnoredNum == 0;
        }

        #region IComparable

        /// <summary>
        /// Orders by ALL only. For example, ALL 10 against ALL 3 gives a positive result. A null or
        /// non-SQLCounters argument returns 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            SQLCounters cs = obj as SQLCounters;
            if (cs != null)
            {
                return ALL.CompareTo(cs.ALL);
            }
            else
            {
                return 1;
            }
        }

        #endregion
    }
}
