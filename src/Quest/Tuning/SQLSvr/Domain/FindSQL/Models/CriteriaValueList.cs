/*
 * Stores untyped criteria values keyed by CriteriaValueType, together with a connection profile
 * and set ID that both start as empty strings rather than null.
 */
using System.Collections.Generic;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class CriteriaValueList
    {
        string FSetConnectionProfile;
        string FSetID;

        Dictionary<CriteriaValueType, object> FValueList;

        public CriteriaValueList()
        {
            FSetConnectionProfile = string.Empty;
            FSetID = string.Empty;
            FValueList = new Dictionary<CriteriaValueType, object>();
        }

        /// <summary>
        /// Returns null for a missing key, so a stored null value and an absent entry look the same
        /// to a caller.
        /// </summary>
        public object GetValue(CriteriaValueType aValueType)
        {
            if (FValueList.ContainsKey(aValueType))
            {
                return FValueList[aValueType];
            }
            return null;
        }

        /// <summary>
        /// Indexer assignment adds or replaces, so setting the same type twice keeps only the last
        /// value.
        /// </summary>
        public void SetValue(CriteriaValueType aValueType, object aValue)
        {
            FValueList[aValueType] = aValue;
        }


        public IEnumerable<KeyValuePair<CriteriaValueType, object>> GetValues()
        {
            foreach (var pair in FValueList)
            {
                yield return pair;
            }
        }

        public string SetConnectionProfile
        {
            get { return FSetConnectionProfile; }
            set { FSetConnectionProfile = value; }
        }
        public string SetID
        {
            get { return FSetID; }
            set { FSetID = value; }
        }
    }
}
