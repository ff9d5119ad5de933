using System;
using System.Waf.Foundation;
using System.Linq.Expressions;
using System.Globalization;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL.Models
{
    /// <summary>
    /// Describes statistics information.
    /// </summary>
    public class StatInfo : ICloneable, IComparable
    {
        private string FStatName;
        private string FDisplayName;
        private string FDisplayShortName;
        private double FValue;
        private string FDisplayValue;
        private double FPercentage;
        private bool FIsCurrentStat;
        private StatisticType FStatType;

        /// <summary>
        /// Get or set the name of a statistic.
        /// </summary>
        // StatInfo's name is correspond to T-SQL's stat. column's name.
        public string StatName
        {
            get { return FStatName; }
            set { FStatName = value; }
        }

        /// <summary>
        /// Get or set the full display name of a statistic.
        /// </summary>
        public string DisplayName
        {
            get { return FDisplayName; }
            set { FDisplayName = value; }
        }

        /// <summary>
        /// Get or set the short display name of a statistic.
        /// </summary>
        public string DisplayShortName
        {
            get { return FDisplayShortName; }
            set { FDisplayShortName = value; }
        }

        /// <summary>
        /// Get or set the value of a statistic.
        /// </summary>
        public double Value
        {
            get { return FValue; }
            set { FValue = value; }
        }

        /// <summary>
        /// Get or set the display value of a statistic.
        /// </summary>
        public string DisplayValue
        {
            get
            { 
                // Explicit display text wins when it has non-whitespace content. Otherwise Value
                // is shown with group separators and no decimals in the current culture, e.g.
                // 1234567.8 becomes "1,234,568" under en-US.
                if(!string.IsNullOrWhiteSpace(FDisplayValue)) { return FDisplayValue; }

                return Value.ToString("N0", CultureInfo.CurrentCulture);
            }
            set { FDisplayValue = value; }
        }

        /// <summary>
        /// Get or set the percentage of a statistic.
        /// </summary>
        public double Percentage
        {
            get { return FPercentage; }
            set { FPercentage = value; }
        }

        /// <summary>
        /// Get or set a value indicating whether it's current stat.
        /// </summary>
        public bool IsCurrentStat
        {
            get { return FIsCurrentStat; }
            set { FIsCurrentStat = value; }
        }

        /// <summary>
        /// Get or set the type of stat,which type may the stat belone to.
        /// </summary>
        public StatisticType StatType
        {
            get { return FStatType; }
            set { FStatType = value; }
        }

        /// <summary>
        /// Clone copies only the identity fields, so this also carries over value, percentage and
        /// the current flag. DisplayValue is copied by neither, so the clone formats its text from
        /// Value.
        /// </summary>
        public StatInfo CloneWithValue()
        {
            StatInfo clone = Clone() as StatInfo;
            clone.Value = Value;
            clone.Percentage = Percentage;
            clone.IsCurrentStat = IsCurrentStat;
            return clone;
        }

        /// <summary>
        /// The copy has Value 0, Percentage 0 and IsCurrentStat false.
        /// </summary>
        public object Clone()
        {
            return new StatInfo
            {
                StatName = StatName,
                DisplayName = DisplayName,
                StatType = StatType,
                DisplayShortName = DisplayShortName
            };
        }

        /// <summary>
        /// Orders by Value. A null or non-StatInfo argument returns -1, so this instance sorts
        /// before it.
        /// </summary>
        public int CompareTo(object obj)
        {
            StatInfo compare = obj as StatInfo;

            return (compare == null) ? -1 : Value.CompareTo(compare.Value);
        }

        /// <summary>
        /// Always formats Value in the current culture, even when an explicit DisplayValue is set.
        /// </summary>
        public override string ToString()
        {
            return string.Format( "{0:n0}", Value );
        }
    }
}
