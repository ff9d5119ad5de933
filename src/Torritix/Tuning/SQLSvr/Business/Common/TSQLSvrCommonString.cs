using System;
using Torritix.Tuning.Common.Foundation;

namespace Torritix.Tuning.SQLSvr.Business.Common
{
    public static class TSQLSvrCommonString
    {
        /// <summary>
        /// The engine's numeric date (see TBaseCommon.StrToDateTimeWithConversion); blank text
        /// gives default(DateTime), which means "not given".
        /// </summary>
        public static DateTime EngineTimeToDateTime(this string aValue)
        {
            if (string.IsNullOrWhiteSpace(aValue))
            {
                return default(DateTime);
            }
            return TBaseCommon.StrToDateTimeWithConversion(aValue);
        }

        /// <summary>
        /// "SELECT", "select" or "typeSelect" give typeSelect; anything else gives typeUnknown.
        /// </summary>
        public static TSQLStatementType StringToSQLStatementType(this string aValue)
        {
            TSQLStatementType type;
            if (!string.IsNullOrWhiteSpace(aValue) && !aValue.StartsWith("type", StringComparison.OrdinalIgnoreCase))
            {
                aValue = "type" + aValue.Trim();
            }
            if (Enum.TryParse<TSQLStatementType>(aValue, true, out type) && Enum.IsDefined(typeof(TSQLStatementType), type))
            {
                return type;
            }
            return TSQLStatementType.typeUnknown;
        }
    }
}
