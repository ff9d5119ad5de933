/*
 * Holds a total and per-statement-type counts for one summary or group row. The total ALL is
 * stored independently and is never computed from the other counts. Only ALL raises change
 * notification; the other counts change silently. Instances sort by ALL alone, and
 * IsInitSQLCounters reports whether every counter is still zero.
 */
using System;
using System.Waf.Foundation;
using Quest.Tuning.SQLSvr.Domain.Common;
using Quest.Tuning.SQLSvr.Business.Common;
using System.Linq.Expressions;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL.Models
{
    /// <summary>
    /// SQL statistic for summary and group grid.
    /// </summary>
    public class SQLCounters : Model, IComparable
    {
        const string C_Prop_ALL = "ALL";

        private int FALL;
        private int FSelectNum;
        private int FInsertNum;
        private int FUpdateNum;
        private int FDeleteNum;
        private int FMergeNum;
        private int FIgnoredNum;

        /// <summary>
        /// MergeNum and IgnoredNum are not parameters here, so they stay 0 until set.
        /// </summary>
        public SQLCounters( int all, int aSelect, int aInsert, int aUpdate, int aDelete )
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
            get
            {
                return FALL;
            }
            set
            {
                // Equal values raise no event. The event name comes from C_Prop_ALL, which must
                // keep matching the property name.
                if ( FALL != value )
                {
                    FALL = value;
                    RaisePropertyChanged( C_Prop_ALL );
                }
            }
        }

        /// <summary>
        /// Returns true only if all seven counters are 0. One nonzero count, even IgnoredNum, makes
        /// it false.
        /// </summary>
        public bool IsInitSQLCounters()
        {
            return ( FALL == 0 ) &&
                     ( FSelectNum == 0 ) &&
                     ( FInsertNum == 0 ) &&
                     ( FUpdateNum == 0 ) &&
                     ( FDeleteNum == 0 ) &&
                     ( FMergeNum == 0 ) &&
                     ( FIgnoredNum == 0 );
        }

        public int CompareTo( object obj )
        {
            SQLCounters toComareItem = obj as SQLCounters;

            // Only ALL is compared. For example, ALL 5 against ALL 9 returns a negative value.
            // Null, or any object that is not a SQLCounters, returns 1, so this instance sorts
            // after it.
            return toComareItem != null ? ALL.CompareTo( toComareItem.ALL ) : 1;
        }
    }
}
