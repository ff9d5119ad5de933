/*
 * Holds one set of chart and grid display options as plain fields behind get/set properties. The
 * constructor gives most fields a starting value, and Clone builds an independent copy. Setters do
 * no validation and raise no change notification, so a consumer that edits a shared instance has
 * to re-read it itself. Copying through Clone before editing keeps the original values intact for
 * anyone still holding them.
 */
using System.Waf.Foundation;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL.Models
{
    /// <summary>
    /// ChartOptionSetting
    /// </summary>
    public class ChartOptionSetting
    {
        /// <summary>
        /// The first eleven fields are given explicit starting values in the constructor. Every one
        /// of them is a value type or an immutable string, so copying them by assignment never
        /// shares mutable state between instances.
        /// </summary>
        private ChartTopNSettingMode FChartOptionTopNSettingMode;
        private int FChartOptionTopNValue;
        private double FChartOptionTopNPercentageValue;
        private double FChartOptionTopNConsumption;
        private ChartDisplaySQLRange FChartOptionDisplaySQLRange;
        private int FChartOptionDisplaySQLNumber;
        private string FDisplayGoalName;
        private bool FChartOptionOneCheck;
        private bool FChartOptionTwoCheck;
        private bool FChartOptionThreeCheck;
        private bool FChartOptionFourCheck;

        /// <summary>
        /// These three grid modes are not set in the constructor. They start at the
        /// PercentageViewType default, which is the enum member whose value is 0, until a caller
        /// assigns them.
        /// </summary>
        private PercentageViewType FSummaryGridDisplayMode;
        private PercentageViewType FStatisticGridDisplayMode;
        private PercentageViewType FDetailGridDisplayMode;

        /// <summary>
        /// ChartOptionSetting constructor
        /// </summary>
        public ChartOptionSetting()
        {
            // The top-N numbers all start at 0, and the display range starts at All. No setter
            // checks its input, so negative counts or percentages are stored as given.
            FChartOptionTopNSettingMode = ChartTopNSettingMode.TopN;
            FChartOptionTopNValue = 0;
            FChartOptionTopNPercentageValue = 0;
            FChartOptionTopNConsumption = 0;
            FChartOptionDisplaySQLRange = ChartDisplaySQLRange.All;
            FChartOptionDisplaySQLNumber = 0;
            // Of the four check flags, the first and fourth start true and the second and third
            // start false. Clone copies all four, so a cloned setting keeps whatever combination
            // the source had.
            FChartOptionOneCheck = true;
            FChartOptionTwoCheck = false;
            FChartOptionThreeCheck = false;
            FChartOptionFourCheck = true;
            // The default goal name is a fixed string. The setter accepts null or empty without
            // complaint, and Clone passes that value through unchanged.
            FDisplayGoalName = "total_worker_time";
        }

        /// <summary>
        /// DisplayGoalName
        /// </summary>
        public string DisplayGoalName
        {
            get
            {
                return FDisplayGoalName;
            }
            set
            {
                // Assigning the same value again has no side effect, because there is no change
                // check or notification here.
                FDisplayGoalName = value;
            }
        }

        /// <summary>
        /// SummaryGridDisplayMode
        /// </summary>
        public PercentageViewType SummaryGridDisplayMode
        {
            get
            {
                return FSummaryGridDisplayMode;
            }
            set
            {
                FSummaryGridDisplayMode = value;
            }
        }

        /// <summary>
        /// DetailGridDisplayMode
        /// </summary>
        public PercentageViewType DetailGridDisplayMode
        {
            get
            {
                return FDetailGridDisplayMode;
            }
            set
            {
                FDetailGridDisplayMode = value;
            }
        }

        /// <summary>
        /// StatisticGridDisplayMode
        /// </summary>
        public PercentageViewType StatisticGridDisplayMode
        {
            get
            {
                return FStatisticGridDisplayMode;
            }
            set
            {
                FStatisticGridDisplayMode = value;
            }
        }

        /// <summary>
        /// ChartOptionDisplaySQLNumber
        /// </summary>
        public int ChartOptionDisplaySQLNumber
        {
            get
            {
                return FChartOptionDisplaySQLNumber;
            }
            set
            {
                // Stored as given. Nothing ties this number to ChartOptionDisplaySQLRange, so a
                // caller must keep the two consistent.
                FChartOptionDisplaySQLNumber = value;
            }
        }

        /// <summary>
        /// ChartOptionFourCheck
        /// </summary>
        public bool ChartOptionFourCheck
        {
            get
            {
                return FChartOptionFourCheck;
            }
            set
            {
                FChartOptionFourCheck = value;
            }
        }

        /// <summary>
        /// ChartOptionTwoCheck
        /// </summary>
        public bool ChartOptionTwoCheck
        {
            get
            {
                return FChartOptionTwoCheck;
            }
            set
            {
                FChartOptionTwoCheck = value;
            }
        }

        /// <summary>
        /// ChartOptionThreeCheck
        /// </summary>
        public bool ChartOptionThreeCheck
        {
            get
            {
                return FChartOptionThreeCheck;
            }
            set
            {
                FChartOptionThreeCheck = value;
            }
        }

        /// <summary>
        /// ChartOptionOneCheck
        /// </summary>
        public bool ChartOptionOneCheck
        {
            get
            {
                return FChartOptionOneCheck;
            }
            set
            {
                FChartOptionOneCheck = value;
            }
        }

        /// <summary>
        /// ChartOptionTopNConsumption
        /// </summary>
        public double ChartOptionTopNConsumption
        {
            get
            {
                return FChartOptionTopNConsumption;
            }
            set
            {
                FChartOptionTopNConsumption = value;
            }
        }

        /// <summary>
        /// ChartOptionTopNPercentageValue
        /// </summary>
        public double ChartOptionTopNPercentageValue
        {
            get
            {
                return FChartOptionTopNPercentageValue;
            }
            set
            {
                FChartOptionTopNPercentageValue = value;
            }
        }

        /// <summary>
        /// ChartOptionDisplaySQLRange
        /// </summary>
        public ChartDisplaySQLRange ChartOptionDisplaySQLRange
        {
            get
            {
                return FChartOptionDisplaySQLRange;
            }
            set
            {
                FChartOptionDisplaySQLRange = value;
            }
        }

        /// <summary>
        /// ChartOptionTopNValue
        /// </summary>
        public int ChartOptionTopNValue
        {
            get
            {
                return FChartOptionTopNValue;
            }
            set
            {
                // The three top-N figures (count, percentage and consumption) are stored
                // separately. Switching ChartOptionTopNSettingMode does not clear or recompute the
                // others.
                FChartOptionTopNValue = value;
            }
        }

        /// <summary>
        /// ChartOptionTopNSettingMode
        /// </summary>
        public ChartTopNSettingMode ChartOptionTopNSettingMode
        {
            get
            {
                return FChartOptionTopNSettingMode;
            }
            set
            {
                // Changing the mode leaves the three top-N values as they were.
                FChartOptionTopNSettingMode = value;
            }
        }

        /// <summary>
        /// Clone
        /// </summary>
        public ChartOptionSetting Clone()
        {
            // The copy starts from the constructor defaults, and then all fourteen properties
            // overwrite them, so no default survives into the copy. A field added later must also
            // be added here, or the copy will silently keep the constructor default for it.
            return new ChartOptionSetting()
            {
                ChartOptionDisplaySQLNumber = this.ChartOptionDisplaySQLNumber,
                ChartOptionDisplaySQLRange = this.ChartOptionDisplaySQLRange,
                ChartOptionTopNSettingMode = this.ChartOptionTopNSettingMode,
                ChartOptionTopNValue = this.ChartOptionTopNValue,
                ChartOptionTopNPercentageValue = this.ChartOptionTopNPercentageValue,
                ChartOptionTopNConsumption = this.ChartOptionTopNConsumption,
                SummaryGridDisplayMode = this.SummaryGridDisplayMode,
                DetailGridDisplayMode = this.DetailGridDisplayMode,
                StatisticGridDisplayMode = this.StatisticGridDisplayMode,
                DisplayGoalName = this.DisplayGoalName,
                ChartOptionOneCheck = this.ChartOptionOneCheck,
                ChartOptionFourCheck = this.ChartOptionFourCheck,
                ChartOptionThreeCheck = this.ChartOptionThreeCheck,
                ChartOptionTwoCheck = this.ChartOptionTwoCheck
            };
        }
    }
}
