/*
 * Holds the chart and grid options for one view in a single mutable object. The constructor seeds
 * the defaults. Clone produces an independent copy. MergeChartOptionSetting overwrites an existing
 * instance in place with every option from another. The fields are plain values, and no property
 * raises change notifications, so any bound view only learns of changes when it reads the values
 * again.
 */
namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class ChartOptionSetting
    {
        ChartTopNSettingMode FChartOptionTopNSettingMode;
        int FChartOptionTopNValue;
        double FChartOptionTopNPercentageValue;
        double FChartOptionTopNConsumption;
        ChartDisplaySQLRange FChartOptionDisplaySQLRange;
        int FChartOptionDisplaySQLNumber;
        string FDisplayGoalName;
        /// <summary>
        /// Starts at -1, and the constructor assigns -1 again through the property. Clone and
        /// MergeChartOptionSetting carry whatever value is current, -1 included.
        /// </summary>
        double FChartCurrentConsumption = -1;
        bool FChartOptionOneCheck;
        bool FChartOptionTwoCheck;
        bool FChartOptionThreeCheck;
        bool FChartOptionFourCheck;
        /// <summary>
        /// The three grid display modes are never set in the constructor. A new instance holds the
        /// enum's zero value for each until it is assigned, cloned or merged.
        /// </summary>
        PercentageViewType FSummaryGridDisplayMode;
        PercentageViewType FStatisticGridDisplayMode;
        PercentageViewType FDetailGridDisplayMode;


        /// <summary>
        /// Sets the defaults: TopN mode with a value of 0, all SQL in range, checks one and four on
        /// and two and three off, and "total_worker_time" as the display goal name.
        /// </summary>
        public ChartOptionSetting()
        {
            FChartOptionTopNSettingMode = ChartTopNSettingMode.TopN;
            FChartOptionTopNValue = 0;
            FChartOptionTopNPercentageValue = 0;
            FChartOptionTopNConsumption = 0;
            FChartOptionDisplaySQLRange = ChartDisplaySQLRange.All;
            FChartOptionDisplaySQLNumber = 0;
            FChartOptionOneCheck = true;
            FChartOptionTwoCheck = false;
            FChartOptionThreeCheck = false;
            FChartOptionFourCheck = true;
            FDisplayGoalName = "total_worker_time";
            ChartCurrentConsumption = -1;
        }

        public string DisplayGoalName { get { return FDisplayGoalName; } set { FDisplayGoalName = value; } }

        public PercentageViewType SummaryGridDisplayMode
        {
            get { return FSummaryGridDisplayMode; }
            set { FSummaryGridDisplayMode = value; }
        }
        public PercentageViewType DetailGridDisplayMode
        {
            get { return FDetailGridDisplayMode; }
            set { FDetailGridDisplayMode = value; }
        }
        public PercentageViewType StatisticGridDisplayMode
        {
            get { return FStatisticGridDisplayMode; }
            set { FStatisticGridDisplayMode = value; }
        }

        public int ChartOptionDisplaySQLNumber
        {
            get { return FChartOptionDisplaySQLNumber; }
            set { FChartOptionDisplaySQLNumber = value; }
        }

        public bool ChartOptionFourCheck
        {
            get { return FChartOptionFourCheck; }
            set { FChartOptionFourCheck = value; }
        }

        public bool ChartOptionTwoCheck
        {
            get { return FChartOptionTwoCheck; }
            set { FChartOptionTwoCheck = value; }
        }

        public bool ChartOptionThreeCheck
        {
            get { return FChartOptionThreeCheck; }
            set { FChartOptionThreeCheck = value; }
        }

        public bool ChartOptionOneCheck
        {
            get { return FChartOptionOneCheck; }
            set { FChartOptionOneCheck = value; }
        }

        public double ChartOptionTopNConsumption
        {
            get { return FChartOptionTopNConsumption; }
            set { FChartOptionTopNConsumption = value; }
        }

        public double ChartOptionTopNPercentageValue
        {
            get { return FChartOptionTopNPercentageValue; }
            set { FChartOptionTopNPercentageValue = value; }
        }

        public ChartDisplaySQLRange ChartOptionDisplaySQLRange
        {
            get { return FChartOptionDisplaySQLRange; }
            set { FChartOptionDisplaySQLRange = value; }
        }

        public int ChartOptionTopNValue
        {
            get { return FChartOptionTopNValue; }
            set { FChartOptionTopNValue = value; }
        }

        public ChartTopNSettingMode ChartOptionTopNSettingMode
        {
            get { return FChartOptionTopNSettingMode; }
            set { FChartOptionTopNSettingMode = value; }
        }

        public double ChartCurrentConsumption
        {
            get { return FChartCurrentConsumption; }
            set { FChartCurrentConsumption = value; }
        }

        /// <summary>
        /// Copies every setting into a new instance.
        /// </summary>
        public ChartOptionSetting Clone()
        {


            // The parameterless constructor runs first and fills the defaults, and then the
            // initializer overwrites all fifteen settings. Every value is a value type or an
            // immutable string, so the copy shares no mutable state with this instance.
            return new ChartOptionSetting()
            {
                ChartOptionDisplaySQLNumber = ChartOptionDisplaySQLNumber,
                ChartOptionDisplaySQLRange = ChartOptionDisplaySQLRange,
                ChartOptionTopNSettingMode = ChartOptionTopNSettingMode,
                ChartOptionTopNValue = ChartOptionTopNValue,
                ChartOptionTopNPercentageValue = ChartOptionTopNPercentageValue,
                ChartOptionTopNConsumption = ChartOptionTopNConsumption,
                ChartCurrentConsumption = ChartCurrentConsumption,
                SummaryGridDisplayMode = SummaryGridDisplayMode,
                DetailGridDisplayMode = DetailGridDisplayMode,
                StatisticGridDisplayMode = StatisticGridDisplayMode,
                DisplayGoalName = DisplayGoalName,
                ChartOptionOneCheck = ChartOptionOneCheck,
                ChartOptionFourCheck = ChartOptionFourCheck,
                ChartOptionThreeCheck = ChartOptionThreeCheck,
                ChartOptionTwoCheck = ChartOptionTwoCheck,
            };
        }

        /// <summary>
        /// Overwrites this instance in place with all fifteen settings from the argument, so code
        /// already holding this object sees the new values. A null argument throws
        /// NullReferenceException at the first read.
        /// </summary>
        internal void MergeChartOptionSetting(ChartOptionSetting aOptionSetting)
        {
            this.ChartOptionTopNSettingMode = aOptionSetting.ChartOptionTopNSettingMode;
            this.ChartOptionTopNValue = aOptionSetting.ChartOptionTopNValue;
            // These two go field to field. This matches going through their properties, because
            // neither setter does more than assign.
            this.FChartOptionTopNPercentageValue = aOptionSetting.FChartOptionTopNPercentageValue;
            this.FChartOptionTopNConsumption = aOptionSetting.FChartOptionTopNConsumption;
            this.ChartOptionDisplaySQLRange = aOptionSetting.ChartOptionDisplaySQLRange;
            this.ChartOptionDisplaySQLNumber = aOptionSetting.ChartOptionDisplaySQLNumber;
            this.ChartCurrentConsumption = aOptionSetting.ChartCurrentConsumption;
            this.DisplayGoalName = aOptionSetting.DisplayGoalName;
            this.ChartOptionOneCheck = aOptionSetting.ChartOptionOneCheck;
            this.ChartOptionTwoCheck = aOptionSetting.ChartOptionTwoCheck;
            this.ChartOptionThreeCheck = aOptionSetting.ChartOptionThreeCheck;
            this.ChartOptionFourCheck = aOptionSetting.ChartOptionFourCheck;


            // The grid display modes are copied last. Their order relative to the chart options
            // does not matter, since no setter here has side effects.
            this.SummaryGridDisplayMode = aOptionSetting.SummaryGridDisplayMode;
            this.StatisticGridDisplayMode = aOptionSetting.StatisticGridDisplayMode;
            this.DetailGridDisplayMode = aOptionSetting.DetailGridDisplayMode;
        }
    }
}
