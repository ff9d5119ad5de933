/*
 * Counts SQL per classification category (all, problematic, complex, simple, invalid) for display.
 * Each property raises a change notification only when its value changes, using a constant that
 * holds the property name. CompareTo makes counters sortable by the All total alone.
 */
using Torritix.Tuning.SQLSvr.Business.Common;
using System;

namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class ClassificationTypeCounter : System.Waf.Foundation.Model, IComparable
    {
        #region properties

        /// <summary>
        /// Each C_Prop constant must match its property name exactly, or bound views will not see
        /// the change.
        /// </summary>
        const string C_Prop_All = "All";
        int FAll;
        public int All
        {
            get { return FAll; }
            set { if (FAll != value) { FAll = value; RaisePropertyChanged(ClassificationTypeCounter.C_Prop_All); } }
        }

        const string C_Prop_Problematic = "Problematic";
        int FProblematic;
        public int Problematic
        {
            get { return FProblematic; }
            set { if (FProblematic != value) { FProblematic = value; RaisePropertyChanged(ClassificationTypeCounter.C_Prop_Problematic); } }
        }

        const string C_Prop_Complex = "Complex";
        int FComplex;
        public int Complex
        {
            get { return FComplex; }
            set { if (FComplex != value) { FComplex = value; RaisePropertyChanged(ClassificationTypeCounter.C_Prop_Complex); } }
        }

        const string C_Prop_Simple = "Simple";
        int FSimple;
        public int Simple
        {
            get { return FSimple; }
            set { if (FSimple != value) { FSimple = value; RaisePropertyChanged(ClassificationTypeCounter.C_Prop_Simple); } }
        }

        const string C_Prop_Invalid = "Invalid";
        int FInvalid;
        public int Invalid
        {
            get { return FInvalid; }
            set { if (FInvalid != value) { FInvalid = value; RaisePropertyChanged(ClassificationTypeCounter.C_Prop_Invalid); } }
        }
        #endregion

        #region constructors

        public ClassificationTypeCounter() { }

        /// <summary>
        /// Writes the fields directly, so building a counter with values raises no change
        /// notifications.
        /// </summary>
        public ClassificationTypeCounter(int aAll, int aProblematic, int aComplex, int aSimple, int aInvalid)
        {
            FAll = aAll;
            FProblematic = aProblematic;
            FComplex = aComplex;
            FSimple = aSimple;
            FInvalid = aInvalid;
        }
        #endregion
        /// <summary>
        /// True only when all five counts are zero. One nonzero count, such as Invalid = 1, makes
        /// it false.
        /// </summary>
        public bool IsEmptyCounter
        {
            get { return FAll == 0 && FProblematic == 0 && FComplex == 0 && FSimple == 0 && FInvalid == 0; }
        }

        #region IComparable

        /// <summary>
        /// Orders by All only. For example, All 5 against All 8 gives a negative result, whatever
        /// the other categories hold. A null or non-counter argument returns 1, so this instance
        /// sorts after it.
        /// </summary>
        public int CompareTo(object obj)
        {
            ClassificationTypeCounter cs = obj as ClassificationTypeCounter;
            if (cs != null)
            {
                return All.CompareTo(cs.All);
            }
            else
            {
                return 1;
            }
        }

        #endregion
    }
}
