using System;
using System.Waf.Foundation;

namespace Torritix.Tuning.SQLSvr.Domain.FindSQL
{
    #region Type
    public enum ErrorType { None, MissColumn, OpenError, NonRootRollOver };

    #region CriteriaType
    /// <summary>
    /// There are two place use same name in two different GUI, in different page, and they mean the same concept.
    /// So I create this type, they should refer to the same value.
    /// </summary>
    public enum CriteriaNumberOfSQLFilter { None, AllSQL, TopNSQL };
    /// <summary>
    /// There are two place use same name in two different GUI, in different page, and they mean the same concept.
    /// So I create this type, they should refer to the same value.
    /// </summary>
    public enum CriteriaDatabaseFilter { None, AllExculdeSystemDB, AllIncludeSystemDB, SpeicficDatabaseOnly };
    /// <summary>
    /// There are two place use same name in two different GUI, in different page, and they mean the same concept.
    /// So I create this type, they should refer to the same value.
    /// </summary>
    public enum CriteriaValueType { None, TotalRows };
    #endregion CriteriaType

    #region SQL STATE
    /// <summary>
    /// The numeric values are set explicitly. Keep them stable if they are persisted or compared as
    /// numbers.
    /// </summary>
    public enum SetState {
        None = 0 , SetupSource = 1 , SetupCriteria = 2 ,
        SCFillingSQL = 3 , SCAllFilled = 4 ,
        SCErrorFillingSQL = 5 , SCAbortingSQL = 6 , SCAbortedSQL = 7 };
    public enum Processing { DeleteServer, DeleteSet, SetStartSearching, ServerStartSearching, NewSet, LoadSet, AbortSearching, LoadSummaryUI, IsLoadingSummaryUI, SetStartConverter, ServerStartConverter, LoadSQLClassification };
    public enum StatValueType { Number, DateTimeInMilliSecond, DateTimeInMicroSecond };
    public enum StatisticType { Total, Average };
    #endregion SQL STATE
    #region DATA TYPE
    public enum DataType {  
        None,
        Sessions , 
        SQLs , 
        DBObjects , 
        BatchSQLs ,
        Finds
    }
    #endregion DATA TYPE

    #region UI Action
    public enum FSUIAction { None, TotalAdd, TotalRemove, RecentAdd, RecentRemove };
    #endregion UI Action

    #region Chart
    public enum ChartTopNSettingMode { TopN, TopPercentage, TopNConsumption };
    public enum ChartDisplaySQLRange { All, Custom };
    #endregion
    #endregion Type

    #region Dashboard Type
    public enum DashboardGroupType { ResourceConsumption, SQLClassification, CustomFilter, PlanStatistics };
    public enum DashboardRowType { SQLClassification };
    public enum DashboardCellType { Chart, PieChart };
    #endregion Dashboard Type

    #region Summary Page
    public enum SummaryPage {None, TopSQL, TopBatch, TopDBObject, SQLClassification };
    #endregion Summary Page

    #region Detail Info Type
    public enum TraceSourceType { None, TraceFile, TraceTable };
    /// <summary>
    /// None doubles as the "all sources" key in SearchLoadedInfo, so adding a member here adds a
    /// per-source search list there.
    /// </summary>
    public enum SourceType { None, PlanCache, SQLProfiler };
    public enum TFilterType { ByClassificationType, ByRule}

    public enum PercentageViewType
    {
        Value,
        ValuePercentageInServer,
        ValuePercentageInBatch,
        ValuePercentageInObject,
        PercentageInServer,
        PercentageInBatch,
        PercentageInObject
    }
    #endregion Detail Info Type
}
