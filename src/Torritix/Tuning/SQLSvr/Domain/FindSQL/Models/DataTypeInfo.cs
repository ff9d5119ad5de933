/*
 * Pairs a data type with a per-return count, and offers a helper to check whether a collection
 * holds a given data type.
 */
using System.Collections.Generic;
namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class DataTypeInfo
    {
        public DataType CurrentDataType { get; set; }

        public int NumOfEachReturn { get; set; }
    }

    public static class DataTypeInfoHelper
    {
        /// <summary>
        /// Scans linearly and returns true at the first match. An empty collection gives false, and
        /// a null collection throws when enumerated.
        /// </summary>
        public static bool Contains(IEnumerable<DataTypeInfo> aDataTypeCollection,DataType aDataType)
        {
            foreach (var DataTypeInfo in aDataTypeCollection)
            {
                if (DataTypeInfo.CurrentDataType ==aDataType)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
