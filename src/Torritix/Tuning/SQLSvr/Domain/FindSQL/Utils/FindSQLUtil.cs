using System.Collections.Generic;
using Torritix.Tuning.SQLSvr.Domain.FindSQL.Models;

namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Utils
{
    public static class FindSQLUtil
    {
        /// <summary>
        /// Adds the incoming entries to the target, replacing the value of a key it already has.
        /// </summary>
        public static void MergeStatInfoDictionary(Dictionary<string, string> aTarget, Dictionary<string, string> aSource)
        {
            foreach (KeyValuePair<string, string> item in aSource)
            {
                aTarget[item.Key] = item.Value;
            }
        }

        /// <summary>
        /// Adds the incoming stats to the target; a stat it already has takes the incoming one's
        /// set fields (StatInfo.Merge).
        /// </summary>
        public static void MergeStatInfoDictionary(Dictionary<string, StatInfo> aTarget, Dictionary<string, StatInfo> aSource)
        {
            foreach (KeyValuePair<string, StatInfo> item in aSource)
            {
                StatInfo stat;
                if (aTarget.TryGetValue(item.Key, out stat) && stat != null)
                    stat.Merge(item.Value);
                else
                    aTarget[item.Key] = item.Value;
            }
        }
    }
}
