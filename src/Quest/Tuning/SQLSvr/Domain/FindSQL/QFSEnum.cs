/*
 * Declares the enumerations shared by the FindSQL domain. They cover command identifiers,
 * processing steps, set states, error kinds, source and trace source types, criteria filters, and
 * chart and summary display options. Most start with a None member at zero, so a
 * default-initialized field reads as None. StatisticType, ChartDisplaySQLRange,
 * ChartTopNSettingMode and PercentageViewType instead put a real option at zero.
 */
namespace Quest.Tuning.SQLSvr.Domain.FindSQL
{
    public enum DataType
    {
        None = 0,
        Sessions = 1,
        SQLs = 2,
        DBObjects = 3,
        BatchSQLs = 4,
        Finds = 5
    }

    /// <summary>
    /// There is no None member here; zero is DeleteServer, so an unset Processing field reads as
    /// DeleteServer.
    /// </summary>
    public enum Processing
    {
        DeleteServer = 0,
        DeleteSet = 1,
        SetStartSearching = 2,
        ServerStartSearching = 3,
        NewSet = 4,
        LoadSet = 5,
        AbortSearching = 6
    }

    public enum SetState
    {
        None = 0,
        SetupSource = 1,
        SetupCriteria = 2,
        SCFillingSQL = 3,
        SCAllFilled = 4,
        SCErrorFillingSQL = 5,
        SCAbortingSQL = 6,
        SCAbortedSQL = 7
    }

    public enum ErrorType
    {
        None = 0,
        MissColumn = 1,
        OpenError = 2,
        NonRootRollOver = 3
    }


    /// <summary>
    /// Every member has an explicit number, so inserting a member never shifts the values of the
    /// others. FindSQLCommandStructure is typed on this enum.
    /// </summary>
    public enum FindSQLCommand
    {
        None = 0,
        FSLoadServerList = 1,
        FSAddNewServer = 2,
        FSGetCriteriaValueList = 3,
        FSNewSet = 4,
        FSDeleteServer = 5,
        FSDeleteSet = 6,
        FSModifySetName = 7,
        FSLoadSet = 8,
        FSStartCollect = 9,
        FSLoadSQLDetail = 10,
        FSLoadSelectedSQLText = 11,
        FSLoadBatchSQLDetail = 12,
        FSLoadDBObjectDetail = 13,
        FSAbort = 14,
        FSWorkflowToSQLLab = 15,
        FSWorkflowToUIA = 16,
        FSModifyChartSetting = 17,
        FSLoadRecentSetList = 18,
        FSLoadServerSetList = 19,
        FSLoadSQLList = 20,
        FSLoadBatchList = 21,
        FSLoadDBObjectList = 22,
        FSValidationTraceFile = 23,
        FSLoadSQLText = 24,
        FSLoadBatchText = 25,
        FSLoadDBObjectText = 26        
    }

    /// <summary>
    /// SearchLoadedInfo treats None as "all": MarkLoaded(None) walks every name here, so a new
    /// member is marked along with the rest, and IsLoaded(None) reports the all-loaded flag.
    /// </summary>
    public enum SourceType
    {
        None = 0,
        PlanCache = 1,
        SQLProfiler = 2
    }

    public enum FSUIAction
    {
        None = 0,
        TotalAdd = 1,
        TotalRemove = 2,
        RecentAdd = 3,
        RecentRemove = 4 
    }

    public enum CriteriaNumberOfSQLFilter
    {
        None = 0,
        AllSQL = 1,
        TopNSQL = 2
    }

    public enum CriteriaDatabaseFilter
    {
        None = 0,
        AllExculdeSystemDB= 1,
        AllIncludeSystemDB = 2,
        SpeicficDatabaseOnly = 3
    }

    public enum CriteriaValueType
    {
        None = 0,
        TotalRows = 1
    }

    public enum SummaryPage
    {
        None = 0,
        TopSQL = 1,
        TopBatch = 2,
        TopDBObject = 3
    }

    public enum StatisticType
    {
        Total = 0,
        Average = 1
    }

    public enum ChartDisplaySQLRange
    {
        All = 0,
        Custom = 1
    }

    /// <summary>
    /// The explicit zero on TopN makes it the default mode for an unset field.
    /// </summary>
    public enum ChartTopNSettingMode
    {
        TopN = 0,       
        TopPercentage = 1,
        TopNConsumption = 2
    }

    /// <summary>
    /// The member at zero, Value, is the default view for an unset field.
    /// </summary>
    public enum PercentageViewType
    {
        Value = 0,
        ValuePercentageInServer = 1,
        ValuePercentageInBatch = 2,
        ValuePercentageInObject = 3,
        PercentageInServer = 4,
        PercentageInBatch = 5,
        PercentageInObject = 6
    }

    /// <summary>
    /// DataSource Type
    /// </summary>
    public enum TraceSourceType
    {
        None = 0,
        TraceFile = 1,
        TraceTable = 2
    }
}
