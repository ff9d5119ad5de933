using System;
using System.Collections.Generic;

namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class CriteriaValueList
    {
        public CriteriaValueList()
        {
            FSetConnectionProfile = string.Empty;
            FSetID = string.Empty;
            // All three fields start non-null, so GetValue and the two string properties can be
            // read on a fresh instance.
            FValueList = new Dictionary<CriteriaValueType, Object>();
        }

        string FSetConnectionProfile;
        string FSetID;
        Dictionary<CriteriaValueType, Object> FValueList;

        /// <summary >
        ///  根据key获取某个对象，如果存在则返回，不存在返回null。
        ///  Get a specific object by the key. If exist, return; null otherwise.
        /// </summary>
        /// <param name="aValueType">指定的key值</param>
        /// <returns>返回该key对应的对象。如果没有，返回Null。</returns>
        public object GetValue(CriteriaValueType aValueType)
        {
            // ContainsKey is checked first because the dictionary indexer throws for a missing
            // key; a key stored with a null value also returns null.
            if (FValueList.ContainsKey(aValueType))
            {
                return FValueList[aValueType];
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        ///  设置值到项集
        ///  Set the value to the item sets. 
        ///  根据key值判断，如果存在就覆盖，不存在则添加新value
        /// </summary>
        /// <param name="aValueType">the key</param>
        /// <param name="aValue">the value of the key</param>
        public void SetValue(CriteriaValueType aValueType, System.Object aValue)
        {
            // The indexer assignment adds a missing key or overwrites an existing one, so it never
            // throws on a duplicate.
            FValueList[aValueType] = aValue;
        }

        /// <summary>
        ///  取出项集中所有的值
        ///  Get All the values in the items~~
        /// </summary>
        /// <returns>返回迭代器</returns>
        public IEnumerable<KeyValuePair<CriteriaValueType, Object>> GetValues()
        {
            // Lazy iterator over the live dictionary: calling SetValue for a new key while this is
            // being enumerated makes the enumeration throw.
            foreach (KeyValuePair<CriteriaValueType, Object> varKeyValue in FValueList)
            {
                yield return varKeyValue;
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
