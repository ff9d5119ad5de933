using System;
using System.Text.RegularExpressions;

namespace Torritix.Tuning.SQLSvr.Domain.Common
{
    /// <summary>
    /// The engine's names in a SQL Profiler filter: how the conditions are joined, the trace
    /// columns and the comparisons.
    /// </summary>
    public enum TFilterOperator { AND, OR };
    public enum TFilterOperatorName { ApplicationName, ClientProcessID, CPU, DatabaseID, DatabaseName, Duration, EndTime, HostName, LoginName, NTDomainName, NTUserName, ObjectName, Reads, SPID, StartTime, TextData, Writes };
    public enum TFilterOperatorType { Equal, NotEqual, GreaterThan, LessThan, GreaterThanOrEqual, LessThanOrEqual, Like, NotLike };

    /// <summary>
    /// One of the engine's filter names as the screens show it: "NotLike" shows as "Not Like".
    /// </summary>
    public class FilterCriteriaName
    {
        public FilterCriteriaName(string aEngineName)
        {
            DisplayName = Regex.Replace(aEngineName ?? string.Empty, "(?<=[a-z])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");
        }

        public string DisplayName { get; private set; }
    }

    /// <summary>
    /// A node of a SQL Profiler filter: the root holds the action that joins its children, and
    /// each child one condition (column, comparison and value).
    /// </summary>
    public class FilterCriteria
    {
        public FilterCriteria(string aAction)
        {
            ID = Guid.NewGuid().ToString();
            IsRootNood = true;
            ActionName = new FilterCriteriaName(aAction);
        }

        public FilterCriteria(string aName, string aType, string aValue)
        {
            ID = Guid.NewGuid().ToString();
            IsRootNood = false;
            OperatorName = new FilterCriteriaName(aName);
            OperatorType = new FilterCriteriaName(aType);
            OperatorValue = aValue;
        }

        public string ID { get; private set; }
        /// <summary>
        /// A child's ParentID is its root's ID.
        /// </summary>
        public string ParentID { get; set; }
        public bool? IsRootNood { get; private set; }
        public FilterCriteriaName ActionName { get; private set; }
        public FilterCriteriaName OperatorName { get; private set; }
        public FilterCriteriaName OperatorType { get; private set; }
        public string OperatorValue { get; private set; }
    }

    /// <summary>
    /// Display name to the engine's name, ignoring spaces and case; an unknown name throws
    /// ArgumentException.
    /// </summary>
    public static class FilterCriteriaString
    {
        public static TFilterOperator StringToOperator(this string aDisplayName)
        {
            return ToEngineName<TFilterOperator>(aDisplayName);
        }

        public static TFilterOperatorName StringToOperatorName(this string aDisplayName)
        {
            return ToEngineName<TFilterOperatorName>(aDisplayName);
        }

        public static TFilterOperatorType StringToOperatorType(this string aDisplayName)
        {
            return ToEngineName<TFilterOperatorType>(aDisplayName);
        }

        static T ToEngineName<T>(string aDisplayName) where T : struct
        {
            return Enum.Parse<T>(aDisplayName.Replace(" ", string.Empty), true);
        }
    }
}
