using System;
using System.Globalization;

namespace Torritix.Tuning.Common.Foundation
{
    /// <summary>
    /// Conversions of the engine's numbers and dates, which it writes culture-invariant.
    /// </summary>
    public static class TBaseCommon
    {
        /// <summary>
        /// The engine writes a date as its number of days since 1899-12-30, the time as the
        /// fraction: "0" is 1899-12-30 00:00 and "1.5" is 1899-12-31 12:00.
        /// </summary>
        public static DateTime StrToDateTimeWithConversion(string aValue)
        {
            return DateTime.FromOADate(TryParseDoubleWithConversion(aValue));
        }

        /// <summary>
        /// 0 for null, empty or unparsable text.
        /// </summary>
        public static double TryParseDoubleWithConversion(string aValue)
        {
            double value;
            double.TryParse(aValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public static string DoubleToStrWithConversion(double aValue)
        {
            return aValue.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
