/*
 * Pairs a DataType with a per-item count and lets callers test whether a sequence already holds a
 * given DataType. Both values start at their type defaults because the constructor sets nothing.
 */
using System.Collections.Generic;
using Quest.Tuning.Common.Foundation.Utils;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL.Models
{
    /// <summary>
    /// Data info class
    /// </summary>
    public class DataTypeInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DataTypeInfo()
        {
        }

        private DataType FCurrentDataType;
        private int FNumOfEachReturn;

        /// <summary>
        /// CurrentDataType
        /// </summary>
        public DataType CurrentDataType
        {
            get { return FCurrentDataType; }
            set { FCurrentDataType = value; }
        }

        /// <summary>
        /// NumOfEachReturn
        /// </summary>
        public int NumOfEachReturn
        {
            get { return FNumOfEachReturn; }
            set { FNumOfEachReturn = value; }
        }
    }

    /// <summary>
    /// DataTypeInfoHelper
    /// </summary>
    public static class DataTypeInfoHelper
    {

        /// <summary>
        /// Contains
        /// </summary>
        public static bool Contains( IEnumerable<DataTypeInfo> aDataTypeCollection, DataType aDataType )
        {
            // The scan is linear and stops at the first item whose CurrentDataType equals
            // aDataType. An empty sequence returns false, while a null sequence, or a null
            // element, throws when enumerated or read.
            foreach ( DataTypeInfo item in aDataTypeCollection )
            {
                if ( item.CurrentDataType == aDataType )
                    return true;
            }

            return false;
        }
    }
}
