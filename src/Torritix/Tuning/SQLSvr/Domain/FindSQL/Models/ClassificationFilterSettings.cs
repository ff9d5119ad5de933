/*
 * Keeps the filter state of one classification view. That state is whether the filter panel is
 * open, the filter type, four grid display modes, and two observable summary collections. Merge
 * folds another instance into this one. It copies the scalar settings, then either adopts the
 * other's collections or hands them to FindSQLUtil to combine.
 */
using System.Collections.ObjectModel;
using Torritix.Tuning.SQLSvr.Business.Common;

namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class ClassificationFilterSettings : System.Waf.Foundation.Model
    {
        bool FIsFilterOpen;
        /// <summary>
        /// Raises a change notification only when the value actually changes. Merge does not copy
        /// this flag, so a merged instance keeps its own open or closed state.
        /// </summary>
        public bool IsFilterOpen
        {
            get { return FIsFilterOpen; }
            set
            {
                if (FIsFilterOpen != value)
                {
                    FIsFilterOpen = value;
                    RaisePropertyChanged(() => IsFilterOpen);
                }
            }
        }

        PercentageViewType FStatisticGridDisplayMode;
        /// <summary>
        /// The four grid display mode properties raise no change notification, so a bound view does
        /// not refresh when Merge changes them.
        /// </summary>
        public PercentageViewType StatisticGridDisplayMode
        {
            get { return FStatisticGridDisplayMode; }
            set { FStatisticGridDisplayMode = value; }
        }

        PercentageViewType FDetailObjectGridDisplayMode;
        public PercentageViewType DetailObjectGridDisplayMode
        {
            get { return FDetailObjectGridDisplayMode; }
            set { FDetailObjectGridDisplayMode = value; }
        }

        PercentageViewType FDetailBatchGridDisplayMode;
        public PercentageViewType DetailBatchGridDisplayMode
        {
            get { return FDetailBatchGridDisplayMode; }
            set { FDetailBatchGridDisplayMode = value; }
        }

        PercentageViewType FClassificationGridDisplayMode;
        public PercentageViewType ClassificationGridDisplayMode
        {
            get { return FClassificationGridDisplayMode; }
            set { FClassificationGridDisplayMode = value; }
        }

        TFilterType FFilterType;
        public TFilterType FilterType
        {
            get { return FFilterType; }
            // Notifies only on a real change, so assigning the same filter type twice raises one
            // event at most.
            set { if (FFilterType != value) { FFilterType = value; RaisePropertyChanged(() => FilterType); } }
        }

        ObservableCollection<ClassificationSummary> FClassificationSummary;
        public ObservableCollection<ClassificationSummary> ClassificationSummary
        {
            get { return FClassificationSummary; }
            set { if (FClassificationSummary != value) { FClassificationSummary = value; RaisePropertyChanged(() => ClassificationSummary); } }
        }

        /// <summary>
        /// Because this field is public, writing it directly skips the RaisePropertyChanged call
        /// that the RuleSummary setter makes.
        /// </summary>
        public ObservableCollection<RuleSummary> FRuleSummary;
        public ObservableCollection<RuleSummary> RuleSummary
        {
            get { return FRuleSummary; }
            set
            {
                if (FRuleSummary != value)
                {
                    FRuleSummary = value;
                    RaisePropertyChanged(() => RuleSummary);
                }
            }
        }

        /// <summary>
        /// A null argument throws at its first read. The scalar settings are overwritten before
        /// either collection is touched.
        /// </summary>
        public void Merge(ClassificationFilterSettings aFilterSettings)
        {
            this.FilterType = aFilterSettings.FilterType;
            this.StatisticGridDisplayMode = aFilterSettings.StatisticGridDisplayMode;
            this.DetailObjectGridDisplayMode = aFilterSettings.DetailObjectGridDisplayMode;
            this.DetailBatchGridDisplayMode = aFilterSettings.DetailBatchGridDisplayMode;
            this.ClassificationGridDisplayMode = aFilterSettings.ClassificationGridDisplayMode;
            // When this side has no collection yet, it takes the other's collection reference.
            // From then on both instances share one collection, and changes through either are
            // visible in both.
            if (this.ClassificationSummary == null)
            {
                this.ClassificationSummary = aFilterSettings.ClassificationSummary;
            }
            else
            {
                // Once this side has its own collection, the combining is left to FindSQLUtil, and
                // this instance keeps its existing collection object.
                FindSQLUtil.MergeClassificationSummary(this.ClassificationSummary, aFilterSettings.ClassificationSummary);
            }
            if (this.RuleSummary == null)
            {
                this.RuleSummary = aFilterSettings.RuleSummary;
            }
            else
            {
                FindSQLUtil.MergeRuleSummary(this.RuleSummary, aFilterSettings.RuleSummary);
            }
        }

    }
}
