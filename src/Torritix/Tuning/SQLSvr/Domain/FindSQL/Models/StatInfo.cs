/*
 * Holds one named statistic: its value, percentage, date value, display names and type. Clone
 * copies only the naming and type fields. CloneWithValue also carries the numbers. Merge overlays
 * only the non-null and nonzero parts of another statistic onto this one.
 */
using System;
using System.Globalization;

namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class StatInfo : System.Waf.Foundation.Model, ICloneable, IComparable
    {
        string FStatName;
        public string StatName
        {
            get { return FStatName; }
            set { FStatName = value; }
        }

        string FDisplayName;
        public string DisplayName
        {
            get { return FDisplayName; }
            set { FDisplayName = value; }
        }

        string FDisplayShortName;
        public string DisplayShortName
        {
            get { return FDisplayShortName; }
            set { FDisplayShortName = value; }
        }

        double FValue;
        public double Value
        {
            get { return FValue; }
            set { if (FValue != value) { FValue = value; RaisePropertyChanged(() => Value); } }
        }

        /// <summary>
        /// An explicit text wins. If the text is null or whitespace, the value is shown with no
        /// decimals in the current culture, so 12345.6 becomes "12,346" in an en-US culture.
        /// </summary>
        string FDisplayValue;
        public string DisplayValue
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(FDisplayValue))
                {
                    return FDisplayValue;
                }
                return Value.ToString("N0", CultureInfo.CurrentCulture);
            }
            set { if (FDisplayValue != value) { FDisplayValue = value; RaisePropertyChanged(() => DisplayValue); } }
        }

        /// <summary>
        /// Starts at DateTime.MinValue and is never copied by Clone, CloneWithValue or Merge.
        /// </summary>
        DateTime FDateTimeValue = DateTime.MinValue;

        private const string C_Prop_DateTimeValue = "DateTimeValue";
        public DateTime DateTimeValue
        {
            get { return FDateTimeValue; }
            set { if (FDateTimeValue != value) { FDateTimeValue = value; RaisePropertyChanged(StatInfo.C_Prop_DateTimeValue); } }
        }


        double FPercentage;
        public double Percentage
        {
            get { return FPercentage; }
            set { if (FPercentage != value) { FPercentage = value; RaisePropertyChanged(() => Percentage); } }
        }

        bool FIsCurrentStat;
        public bool IsCurrentStat
        {
            get { return FIsCurrentStat; }
            set { FIsCurrentStat = value; }
        }

        StatisticType FStatType;
        public StatisticType StatType
        {
            get { return FStatType; }
            set { FStatType = value; }
        }

        /// <summary>
        /// Adds the value, percentage and current flag to a Clone. DisplayValue and DateTimeValue
        /// still stay at their defaults in the copy.
        /// </summary>
        public StatInfo CloneWithValue()
        {
            StatInfo NewStatInfo = Clone() as StatInfo;
            NewStatInfo.Value = Value;
            NewStatInfo.Percentage = Percentage;
            NewStatInfo.IsCurrentStat = IsCurrentStat;

            return NewStatInfo;
        }

        /// <summary>
        /// Copies StatName, DisplayName, StatType and DisplayShortName only. The value and
        /// percentage start at zero and the current flag at false.
        /// </summary>
        public object Clone()
        {
            return new StatInfo() { StatName = StatName, DisplayName = DisplayName, StatType = StatType, DisplayShortName = DisplayShortName };
        }

        #region 实现 IComparable 接口

        /// <summary>
        /// Orders by Value. A null or non-StatInfo argument returns -1, so this instance sorts
        /// before it. The other comparable models here return 1 in that case.
        /// </summary>
        public int CompareTo(object obj)
        {
            StatInfo info = obj as StatInfo;
            if (info == null) { return -1; }
            return Value.CompareTo(info.Value);
        }

        #endregion 实现 IComparable 接口

        /// <summary>
        /// Uses the current culture's grouping with no decimals, ignoring any explicit
        /// DisplayValue.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0:n0}", Value);
        }

        /// <summary>
        /// Text is copied only when it is not null, and numbers only when they are nonzero. So a
        /// source Value or Percentage of 0 can never overwrite a nonzero value here. StatType,
        /// IsCurrentStat and DateTimeValue are left unchanged.
        /// </summary>
        internal void Merge(StatInfo statInfo)
        {
            if (statInfo == null)
            {
                return;
            }
            if (statInfo.DisplayName != null)
            {
                this.DisplayName = statInfo.DisplayName;
            }
            if (statInfo.DisplayShortName != null)
            {
                this.DisplayShortName = statInfo.DisplayShortName;
            }
            // The field, not the getter, so an unset DisplayValue keeps following this Value.
            if (statInfo.FDisplayValue != null)
            {
                this.DisplayValue = statInfo.FDisplayValue;
            }
            if (statInfo.Percentage != 0)
            {
                this.Percentage = statInfo.Percentage;
            }
            if (statInfo.StatName != null)
            {
                this.StatName = statInfo.StatName;
            }
            if (statInfo.Value != 0)
            {
                this.Value = statInfo.Value;
            }
        }
    }
}
