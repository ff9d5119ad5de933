/*
 * Converts saved workload sets, server groups, collect criteria, trace sources and criteria value
 * lists between XML text and model objects, and parses connection-profile strings into login,
 * database, server and auth mode. Public Read overloads open an XmlReader with
 * TSQLSvrCommonXml.ReaderSettings, find a root element with TBaseXMLOperator.gotoNode and pass the
 * reader down to private Read overloads, one per element kind. Each of those advances until the
 * end tag of its own element and leaves the reader there, so its caller's loop can step past it.
 * Public Write overloads build text the same way in reverse, sharing the Z_ name fields with the
 * readers.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Schema;

using Torritix.Tuning.Common.Foundation;
using Torritix.Tuning.Common.Business;
using Torritix.Tuning.SQLSvr.Domain.FindSQL.Models;
using Torritix.Tuning.SQLSvr.Business.Common;
using Torritix.Tuning.SQLSvr.Domain.Common;
using Torritix.Tuning.Common.Foundation.Utils;
using System.Collections.ObjectModel;
using System.Collections.Generic;
namespace Torritix.Tuning.SQLSvr.Domain.FindSQL
{
    /// <summary>
    /// Holds no instance state. Readers take no lock, while every string-producing Write except
    /// FormatXml locks TSQLSvrCommonXml.WriterSettings around creating and using its XmlWriter,
    /// because they all pass that one shared settings object. Nested private Read overloads are
    /// chosen by the type of their out argument, so adding a new element kind means adding an
    /// overload with a distinct out type or an extra name parameter.
    /// </summary>
    public static class FindSQLXML
    {
        private const string Z_PARALLEL = "PARALLEL";
        private const string Z_degree = "degree";
        private const string Z_instances = "instances";
        private const string Z_COMPRESS = "COMPRESS";
        private const string Z_key = "key";
        private const string Z_REVERSE = "REVERSE";
        private const string Z_Options = "Options";
        private const string Z_RecentSorting = "RecentSorting";

        /// <summary>
        /// Element and attribute names for Server and Set documents, their connection-profile
        /// blocks and the SQL Profiler trace-source and filter parts. They are static strings that
        /// this class only reads, and readers and writers agree on the XML spelling only because
        /// both go through these same fields.
        /// </summary>
        private static string Z_ConnectionProfile = "ConnectionProfile";
        private static string Z_OriginalConnectionProfile = "OriginalConnectionProfile";
        private static string Z_SourceConnectionProfile = "SourceConnectionProfile";
        private static string Z_ServerName = "ServerName";
        private static string Z_Databases = "Databases";
        private static string Z_Database = "Database";
        private static string Z_TraceSource = "TraceSource";
        private static string Z_Filter = "Filter";
        private static string Z_Operator = "Operator";
        private static string Z_OperatorGroup = "OperatorGroup";
        private static string Z_OperatorName = "OperatorName";
        private static string Z_OperatorType = "OperatorType";
        private static string Z_OperatorValue = "OperatorValue";

        private static string Z_Action = "Action";
        private static string Z_ErrorType = "ErrorType";
        private static string Z_SourceItem = "SourceItem";
        private static string Z_Name = "Name";
        /// <summary>
        /// The Set reader recognises only TotalSQLInServer, and tells pages apart by its Type
        /// attribute, so this one element name carries the server totals for every SummaryPage.
        /// </summary>
        private static string Z_TotalSQLInServer = "TotalSQLInServer";
        private static string Z_TotalBatchInServer = "TotalBatchInServer";
        private static string Z_TotalDBObjectInServer = "TotalDBObjectInServer";

        /// <summary>
        /// Set timestamp element names; the XML spelling of the last three (LastModified,
        /// LastStart, LastEnd) is shorter than the field names.
        /// </summary>
        private static string Z_CreateTime = "CreateTime";
        private static string Z_LastModifyTime = "LastModified";
        private static string Z_LastStartTime = "LastStart";
        private static string Z_LastEndTime = "LastEnd";

        private static string Z_ErrorMessage = "ErrorMessage";
        /// <summary>
        /// id is the identifying attribute on Server, Set, SQL, BatchSQL and DBObject elements;
        /// node and each are the two attributes of a DataType element.
        /// </summary>
        private static string Z_id = "id";
        private static string Z_node = "node";
        private static string Z_each = "each";

        private static string Z_Schema = "Schema";
        private static string Z_PassWord = "Password";

        private static string Z_Set = "Set";
        private static string Z_Servers = "Servers";
        private static string Z_Server = "Server";
        private static string Z_LoginName = "LoginName";

        private static string Z_ShowHelp = "ShowHelp";
        private static string Z_HelpTopicID = "HelpTopicID";

        private static string Z_TopSQL = "TopSQL";
        private static string Z_TopBatch = "TopBatch";
        private static string Z_TopDBObject = "DBObject"; //Setting as DBObject for better displaying on the UI
        /// <summary>
        /// Names for per-page chart and grid settings, dashboard group and row expansion state, and
        /// classification filter settings written under a Set.
        /// </summary>
        private static string Z_ChartOptionSetting = "ChartOptionSetting";
        private static string Z_ChartOptionSettings = "ChartOptionSettings";
        private static string Z_ChartTopNSettingMode = "ChartTopNSettingMode";
        private static string Z_ChartTopNSettingValue = "ChartTopNSettingValue";
        private static string Z_ChartCurrentConsumption = "ChartCurrentConsumption";
        private static string Z_ChartTopNPercentageValue = "ChartTopNPercentageValue";
        private static string Z_ChartOptionTopNConsumption = "ChartOptionTopNConsumption";
        private static string Z_ChartDisplaySQLRange = "ChartDisplaySQLRange";
        private static string Z_ChartDisplaySQLNumber = "ChartDisplaySQLNumber";
        private static string Z_DashboardGroupOptions = "DashboardGroupOptions";
        private static string Z_DashboardGroupOption = "DashboardGroupOption";
        private static string Z_IsGroupExpand = "IsGroupExpand";
        private static string Z_groupKey = "groupKey";
        private static string Z_RowOptions = "RowOptions";
        private static string Z_RowOption = "RowOption";
        private static string Z_IsRowExpand = "IsRowExpand";
        private static string Z_rowkey = "rowkey";
        private static string Z_ChartDisplayGoalName = "ChartDisplayGoalName";
        private static string Z_ChartOptionOneCheck = "ChartOptionOneCheck";
        private static string Z_ChartOptionTwoCheck = "ChartOptionTwoCheck";
        private static string Z_ChartOptionThreeCheck = "ChartOptionThreeCheck";
        private static string Z_ChartOptionFourCheck = "ChartOptionFourCheck";
        private static string Z_SummaryGridDisplayMode = "SummaryGridDisplayMode";
        private static string Z_DetailGridObjectDisplayMode = "DetailGridObjectDisplayMode";
        private static string Z_DetailGridBatchDisplayMode = "DetailGridBatchDisplayMode";
        private static string Z_StatisticGridDisplayMode = "StatisticGridDisplayMode";
        private static string Z_ClassificationGridDisplayMode = "ClassificationGridDisplayMode";
        /// <summary>
        /// The XML spelling here is ClassificationOptionSettings and ClassificationOptionSetting,
        /// not the words in the field names, so searches in saved files must use the option form.
        /// </summary>
        private static string Z_ClassificationFilterSettings = "ClassificationOptionSettings";
        private static string Z_ClassificationFilterSetting = "ClassificationOptionSetting";
        private static string Z_FilterSetting = "FilterSetting";
      
        /// <summary>
        /// Computed once when the class is first initialised, by passing the string "0" through
        /// TBaseCommon.StrToDateTimeWithConversion; an exception from that call would surface as a
        /// TypeInitializationException on the first use of any member of this class.
        /// </summary>
        public static DateTime DEFAULT_ENGINE_DATETIME = TBaseCommon.StrToDateTimeWithConversion("0");
        public static TimeSpan DEFAULT_TIMESPAN = TimeSpan.Zero;
        private static string Z_Sets = "Sets";
        private static string Z_Count = "Count";
        /// <summary>
        /// Attribute names on a Server's Sets element; the group reader turns them into the
        /// GroupCounter's search count and per-source counts.
        /// </summary>
        private static string Z_PlanCache = "PlanCache";
        private static string Z_SQLProfiler = "SQLProfiler";
        private static string Z_SQL = "SQL";
        private static string Z_SQLs = "SQLs";
        private static string Z_IsSelected = "IsSelected";
        private static string Z_DataTypes = "Datatypes";
        private static string Z_DataType = "DataType";
        private static string Z_ClassifiedSQLType = "ClassifiedSQLType";
        private static string Z_SQLTextShort = "SQLTextShort";
        private static string Z_SQLText = "SQLText";
        private static string Z_ExplainPlan = "ExplainPlan";
        private static string Z_Plan = "Plan";
        private static string Z_ActualPlan = "ActualPlan";
        private static string Z_XMLPlan = "XMLPlan";
        private static string Z_ShowPlanXML = "ShowPlanXML";
        /// <summary>
        /// Attribute names on a Set start tag; FSType is also used on Server elements for the
        /// group's source type.
        /// </summary>
        private static string Z_status = "status";
        private static string Z_OutDated = "OutDated";
        private static string Z_SType = "FSType";
        private static string Z_SUIAction = "FSUIAction";
        private static string Z_type = "type";
        private static string Z_Type = "Type";
        private static string Z_Progress = "Progress";

        /// <summary>
        /// Names for the STATEMENTS export built by Write(IEnumerable&lt;WorkloadSQL&gt;, string);
        /// that document uses upper-case element names and name/value STAT attributes, unlike the
        /// Set documents.
        /// </summary>
        private static string Z_STATEMENTS = "STATEMENTS";
        private static string Z_STATEMENT = "STATEMENT";
        private static string Z_SQLTEXT_H = "SQLTEXT_H";
        private static string Z_PARSINGUSER = "PARSINGUSER";
        private static string Z_STATS = "STATS";
        private static string Z_STAT = "STAT";
        private static string Z_name = "name";
        private static string Z_value = "value";

        /// <summary>
        /// Display names written as the name attribute of each STAT in the STATEMENTS export; every
        /// one except Executions and Weight is given the value 0 there.
        /// </summary>
        private static string Z_BufferGets = "Buffer Gets";
        private static string Z_BufferGetsPer = "Buffer Gets Per Execution";
        private static string Z_DiskRead = "Disk Reads";
        private static string Z_DiskReadPer = "Disk Reads Per Execution";
        private static string Z_ElapsedTime = "Elapsed Time";
        private static string Z_Executions = "Executions";
        private static string Z_Execution = "Execution";
        private static string Z_Weight = "Weight";

        /// <summary>
        /// Public constants, so code elsewhere can refer to the same statistic and element names
        /// that appear in the Set documents.
        /// </summary>
        public const string Z_Total_Worker_Time = "Total_Worker_Time";
        public const string Z_Total_Logical_Reads = "Total_Logical_Reads";
        public const string Z_Total_Elapsed_Time = "Total_Elapsed_Time";
        public const string Z_Total_Physical_Reads = "Total_Physical_Reads";
        public const string Z_Total_Logical_Writes = "Total_Logical_Writes";
        /// <summary>
        /// Child element names inside ClassificationCounter. Z_ClassAll and Z_ALL both spell All,
        /// so the same tag carries the total in both ClassificationCounter and SQLCounters.
        /// </summary>
        private static string Z_ClassificationCounter = "ClassificationCounter";
        private static string Z_ClassAll = "All";
        private static string Z_ClassProblematic = "Problematic";
        private static string Z_ClassComplex = "Complex";
        private static string Z_ClassSimple = "Simple";
        private static string Z_ClassInvalid = "Invalid";
      
        /// <summary>
        /// Stat names whose values FormatStatsValue rewrites with digit grouping when they hold
        /// whole numbers.
        /// </summary>
        public const string Z_total_rows = "total_rows";
        public const string Z_last_rows = "last_rows";
        public const string Z_min_rows = "min_rows";
        public const string Z_max_rows = "max_rows";

        private static string Z_ProgressGraphSetting = "ProgressGraphSetting";
        private static string Z_TimeslotRefSQL = "TimeslotRefSQL";
        /// <summary>
        /// SQLCounters and its children, each holding one integer count read with int.Parse.
        /// </summary>
        private static string Z_SQLCounters = "SQLCounters";
        private static string Z_ALL = "All";
        private static string Z_UsedSelect = "UsedSelect";
        private static string Z_UsedInsert = "UsedInsert";
        private static string Z_UsedUpdate = "UsedUpdate";
        private static string Z_UsedDelete = "UsedDelete";
        private static string Z_UsedMerge = "UsedMerge";
        private static string Z_Ignored = "Ignored";
        private static string Z_LastSQLID = "LastSQLID";
        /// <summary>
        /// Element names used inside Sets, SQLs, batches and objects: stat containers, key and info
        /// dictionaries, cross-references from an SQL to its object and batch, and the KeyValues
        /// list of a CriteriaValueList.
        /// </summary>
        public const string Z_TotalActualStat = "TotalActualStat";
        public const string Z_ServerActualStat = "ServerActualStat";
        public const string Z_SQLKey = "SQLKey";
        public const string Z_SQLInfo = "SQLInfo";
        public const string Z_ActualStat = "ActualStat";
        public const string Z_Stat = "Stat";
        public const string Z_BatchSQLs = "BatchSQLs";
        public const string Z_BatchSQL = "BatchSQL";
        public const string Z_DBObjects = "DBObjects";
        public const string Z_DBObject = "DBObject";
        public const string Z_RefDBObjectID = "RefDBObjectID";
        public const string Z_RefDBObjectName = "RefDBObjectName";
        public const string Z_RefDBObjectType = "RefDBObjectType";
        public const string Z_RefBatchSQLID = "RefBatchSQLID";
        public const string Z_RefBatchSQLTextShort = "RefBatchSQLTextShort";
        public const string Z_KeyValues = "KeyValues";
        public const string Z_KeyValue = "KeyValue";
        public const string Z_Key = "Key";
        public const string Z_Value = "Value";

        /// <summary>
        /// Names used by plan-cache collect criteria, plus execution_count, the stat key the
        /// STATEMENTS export tries first when filling the Executions value.
        /// </summary>
        public const string Z_CollectCriteria = "CollectCriteria";
        public const string Z_DatabaseFilter = "DatabaseFilter";
        public const string Z_Include = "Include";
        public const string Z_IncludeSelect = "Select";
        public const string Z_IncludeInsert = "Insert";
        public const string Z_IncludeUpdate = "Update";
        public const string Z_IncludeDelete = "Delete";
        public const string Z_IncludeMerge = "Merge";
        public const string Z_IncludeOthers = "Others";
        public const string Z_NumberOfSQLFilter = "NumberOfSQLFilter";
        public const string Z_TotalRows = "TotalRows";
        public const string Z_RetrieveRows = "RetrieveRows";
        public const string Z_RetrieveRowsBy = "RetrieveRowsBy";
        public const string Z_Execution_count = "execution_count";

        /// <summary>
        /// Names for dashboard and summary statistics, recommendation points, classification and
        /// rule summaries, and the history list stored under a Set.
        /// </summary>
        public const string Z_DashboardStatistics = "DashboardStatistics";
        public const string Z_SummaryStatistics = "SummaryStatistics";
        public const string Z_RecommendPointSummary = "RecommendPointSummary";
        public const string Z_RecommendPoint = "RecommendPoint";
        public const string Z_RecommendPointItem = "RecommendPointItem";
        public const string Z_Goal = "Goal";
        public const string Z_SQLPoint = "SQLPoint";
        public const string Z_TotalSQL = "TotalSQL";
        public const string Z_TotalConsume = "TotalConsume";
        public const string Z_TotalPercent = "TotalPercent";
        public const string Z_DashboardGroup = "DashboardGroup";
        public const string Z_Row = "Row";
        public const string Z_IsExpanded = "IsExpanded";
        public const string Z_ClassificationList = "ClassificationList";
        public const string Z_Classification = "Classification";
        public const string Z_ClassificationSummary = "ClassificationSummary";
        public const string Z_RuleList = "RuleList";
        public const string Z_Rule = "Rule";
        public const string Z_RuleID = "RuleID";
        public const string Z_RuleDifinition = "RuleDefinition";
        public const string Z_SQLCount = "SQLCount";
        public const string Z_CollectedSQL = "CollectedSQL";
        public const string Z_History = "History";
        public const string Z_Item = "Item";

        /// <summary>
        /// Convenience overload that returns database, login and auth mode; the server part is
        /// parsed by the full overload and discarded.
        /// </summary>
        public static void ExtractTheConnectInfo(string aConnProfile, out string aConnToDb, out string aLoginName, out string aAuthMode)
        {
            string ConnPrefixed;
            ExtractTheConnectInfo(aConnProfile, out ConnPrefixed, out aConnToDb, out aLoginName, out aAuthMode);
        }

        /// <summary>
        /// Returns only the server part, which is empty when the profile is null or empty, or when
        /// no '(' follows the '@' at a position above zero.
        /// </summary>
        public static string ExtractServerFromConnectInfo(string aConnProfile)
        {
            string Server, db, s1, s2;
            ExtractTheConnectInfo(aConnProfile, out Server, out db, out s1, out s2);
            return Server;
        }

        //carry every attribute about connect profile
        public static void ExtractTheConnectInfo(string aConnProfile, out string aServer, out string aConnToDb, out string aLoginName, out string aAuthMode)
        {
            // All four outputs start empty, so a null or empty profile yields four empty strings.
            // Otherwise the profile is read as prefix, '_', login with an optional ',' database,
            // '@', server, '(' and the rest. For X_sa,master@SRV01(SQLNative) the slice between
            // the first '_' and the first '@' is sa,master, giving login sa and database master;
            // the text after '@' up to the first '(' gives server SRV01; and (SQLNative) found
            // past index 0 gives auth mode SQL Server.
            aServer = string.Empty;
            aConnToDb = string.Empty;
            aLoginName = string.Empty;
            aAuthMode = string.Empty;
            if (!string.IsNullOrEmpty(aConnProfile))
            {
                // IndexOf returns -1 when there is no '_', so the slice then starts at index 0.
                // The profile must contain an '@' after the '_', because Substring throws
                // ArgumentOutOfRangeException when the computed length is negative.
                int queryUser = aConnProfile.IndexOf('_');
                int queryNam = aConnProfile.IndexOf('@');
                string userAndConnectToDb = aConnProfile.Substring(queryUser + 1, queryNam - queryUser - 1);
             
                //userAndConnectToDb store login,database
                int queryDb = userAndConnectToDb.IndexOf(',');
                // Only a comma after at least one character splits login from database. With no
                // comma, or a comma at index 0, the whole slice is the login and the database is
                // reported as <Default>; for example sa alone gives login sa and database
                // <Default>.
                if (queryDb > 0)
                {
                    aLoginName = userAndConnectToDb.Substring(0, queryDb);
                    aConnToDb = userAndConnectToDb.Substring(queryDb + 1, userAndConnectToDb.Length - queryDb - 1);
                }
                else
                {
                    aConnToDb = "<Default>";
                    aLoginName = userAndConnectToDb;
                }
                string restOfConState = aConnProfile.Substring(queryNam + 1);
                int querySem = restOfConState.IndexOf("(");
                // A server is taken only when '(' appears after at least one character of the
                // tail; with no '(' or one directly after '@', the server stays empty.
                if (querySem > 0)
                {
                    aServer = restOfConState.Substring(0, querySem);
             
                }
                // Auth mode is judged on the whole profile, not on the tail. A profile without
                // (SQLNative), or with it only at index 0, counts as Windows.
                if (!string.IsNullOrEmpty(aConnProfile) && aConnProfile.IndexOf("(SQLNative)") > 0)
                {
                    aAuthMode = "SQL Server";
                }
                else
                {
                    aAuthMode = "Windows";
                }
            }
        }

        /// <summary>
        /// Same auth-mode test as ExtractTheConnectInfo without parsing the rest: null, empty, or
        /// (SQLNative) missing or at index 0 all give Windows.
        /// </summary>
        public static string ExtractConnectionAuthMode(string aConnProfile)
        {
            if (!string.IsNullOrEmpty(aConnProfile) && aConnProfile.IndexOf("(SQLNative)") > 0)
            {
                return "SQL Server";
            }
            else
            {
                return "Windows";
            }
        }

        //==============================================================================
        private static void Read(XmlReader reader, out Group outGroup)
        {
            // Builds a Group from one Server element and returns null when gotoNode finds none.
            // The loop runs from the Server start tag to its own end tag. The start tag's
            // attributes give id and source type, ConnectionProfile is parsed into login, database
            // and auth mode, ServerName is copied, and the attributes of a Sets child become a
            // GroupCounter. Child elements may appear in any order, since each pass just tests the
            // current element name.
            if (TBaseXMLOperator.gotoNode(reader, Z_Server))
            {
                outGroup = new Group();
                do
                {
                    // Exit the loop for End-Element "Server"
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_Server))
                    {
                        break;
                    }

                    // MoveToContent skips whitespace, comments and processing instructions, so the
                    // tests below see an element or its text rather than formatting nodes between
                    // elements.
                    reader.MoveToContent();

                    if (reader.IsStartElement(Z_Server))
                    {
                        // There are 2 attributes for this node: "id" and "FSType"
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_id)
                            {
                                outGroup.ID = reader.Value;
                            }
                            else if (reader.Name == Z_SType)
                            {
                                outGroup.LoadGroupSetType = reader.Value.ToType();
                            }
                        }
                    }
                    else if (reader.IsStartElement(Z_ConnectionProfile))
                    {
                        string connStr = TBaseXMLOperator.readNodeValue(reader);
                        // Empty text is stored as null, so the login, database and display fields
                        // below are filled only for a real profile.
                        outGroup.ConnecitonProfile = (!string.IsNullOrEmpty(connStr)) ? connStr : null;
                        if (!string.IsNullOrEmpty(outGroup.ConnecitonProfile))
                        {
                            string formatStr = "Login: {0}, Database: {1}, Auth Mode: {2}";
                            string DbConnId;
                            string loginName;
                            string authMode;

                            // The four-out overload puts the database into DbConnId. For
                            // X_sa,master@SRV01(SQLNative) the display text becomes Login: sa,
                            // Database: master, Auth Mode: SQL Server.
                            ExtractTheConnectInfo(outGroup.ConnecitonProfile, out DbConnId, out loginName, out authMode);
                            outGroup.LoginName = loginName;
                            outGroup.AuthMode = authMode;
                            outGroup.LoginDatabase = DbConnId;
                            outGroup.DisplayConnecitonProfile = string.Format(formatStr, outGroup.LoginName, DbConnId, outGroup.AuthMode);

                        }
                    }
                    else if (reader.IsStartElement(Z_ServerName))
                    {
                        string serverName = TBaseXMLOperator.readNodeValue(reader);
                        outGroup.ServerName = (!string.IsNullOrEmpty(serverName)) ? serverName : null;
                    }
                    else if (reader.IsStartElement(Z_Sets))
                    {
                        GroupCounter outGroupCounter = new GroupCounter();
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_Count)
                            {
                                // Convert.ToInt32 throws FormatException on non-numeric text, so
                                // one malformed counter ends the whole read; attributes that are
                                // absent leave the GroupCounter defaults.
                                outGroupCounter.SearchTimes = Convert.ToInt32(reader.Value);
                            }
                            else if (reader.Name == Z_PlanCache)
                            {
                                outGroupCounter.PlanCacheCount = Convert.ToInt32(reader.Value);
                            }
                            else if (reader.Name == Z_SQLProfiler)
                            {
                                outGroupCounter.SQLProfilerCount = Convert.ToInt32(reader.Value);
                            }
                        }
                        // The counter replaces any previous one even when the Sets element carries
                        // none of the three attributes.
                        outGroup.GroupCounter = outGroupCounter;
                    }

                } while (reader.Read());
            }
            else
            {
                outGroup = null;
            }
        }
        //==============================================================================
        private static void Read(XmlReader reader, out Set outSet)
        {
            // True until the first pass through the loop has completed,
            // so that a second Set element ends the loop.
            bool LoopedOnce = true;

            // Returns null only when gotoNode finds no Set; otherwise it returns a Set, which
            // stays empty if the reader is not then on a Set start tag. The loop dispatches on
            // each child element name and assigns the parsed piece to the Set. It ends at </Set>,
            // or, for a self-closing Set, at the next Set start tag, leaving the reader on that
            // tag so the public collection reader can start the following set from there.
            if (TBaseXMLOperator.gotoNode(reader, Z_Set))
            {
                outSet = new Set();
                // Check if the first node is Set Element
                if ((reader.NodeType == XmlNodeType.Element) && (reader.Name == Z_Set))
                {
                    do
                    {
                        // Exit the loop for End-Element "Set"
                        if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_Set))
                        {
                            break;
                        }

                        // Stop when it comes to the next Set Element inside the loop
                        if ((reader.NodeType == XmlNodeType.Element) && (reader.Name == Z_Set) && (LoopedOnce == false))
                        {
                            break;
                        }

                        reader.MoveToContent();

                        // The Set start tag is always handled on the first pass, so status, source
                        // type and action are set before any child element. The CollectCriteria
                        // branch below depends on the source type being known by then.
                        if (reader.IsStartElement(Z_Set))
                        {
                            while (reader.MoveToNextAttribute())
                            {
                                if (reader.Name == Z_id)
                                {
                                    outSet.ID = reader.Value;
                                }
                                else if (reader.Name == Z_status)
                                {
                                    outSet.State = reader.Value.ToState();
                                }

                                else if (reader.Name == Z_OutDated)
                                {
                                    bool outDateFlag;
                                    // OutDated is assigned only when the text parses as a bool, so
                                    // an invalid value keeps whatever default the Set already has.
                                    if (bool.TryParse(reader.Value, out outDateFlag))
                                    {
                                        outSet.OutDated = outDateFlag;
                                    }

                                }
                                else if (reader.Name == Z_SType)
                                {
                                    outSet.SSourceType = reader.Value.ToType();
                                }
                                else if (reader.Name == Z_SUIAction)
                                {
                                    outSet.SetAction = reader.Value.ToAction();
                                }
                            }
                        }
                        else if (reader.IsStartElement(Z_Name))
                        {
                            outSet.SetName = TBaseXMLOperator.readNodeValue(reader);
                            // BackUpSetName starts out equal to SetName each time a set is loaded.
                            outSet.BackUpSetName = outSet.SetName;
                        }
                        else if (reader.IsStartElement(Z_TotalSQLInServer))
                        {
                            // The page defaults to TopSQL only when there is no Type attribute; a
                            // Type that fails to parse sets wlType to the enum's zero value,
                            // because TryParse always writes its out argument. The text becomes
                            // the count, 0 when it is not an integer, and a later element for the
                            // same page overwrites the earlier count.
                            SummaryPage wlType = SummaryPage.TopSQL;
                            while (reader.MoveToNextAttribute())
                            {
                                if (reader.Name == Z_Type)
                                {
                                    Enum.TryParse<SummaryPage>(reader.Value, out wlType);
                                }
                            }

                            int totalNum = 0;
                            Int32.TryParse(TBaseXMLOperator.readNodeValue(reader), out totalNum);
                            outSet.TotalCountInServerDictionary[wlType] = totalNum;
                        }
                        else if (reader.IsStartElement(Z_SourceConnectionProfile))
                        {
                            // Both profile readers fill the Set in place instead of returning a
                            // value, and store empty text as null.
                            ReadSourceProfile(reader, outSet);
                        }
                        else if (reader.IsStartElement(Z_OriginalConnectionProfile))
                        {
                            ReadOriginalProfile(reader, outSet);
                        }
                        else if (reader.IsStartElement(Z_SQLs))
                        {
                            WorkloadSQLs outSQLs;
                            Read(reader, out outSQLs);
                            // The SQLs, BatchSQLs and DBObjects readers each return a new
                            // collection even when nothing is found, so these properties are
                            // replaced on every such element, never merged.
                            outSet.SQLs = outSQLs;
                        }
                        else if (reader.IsStartElement(Z_BatchSQLs))
                        {
                            BatchSQLs outBatchs;
                            Read(reader, out outBatchs);
                            outSet.Batchs = outBatchs;
                        }
                        else if (reader.IsStartElement(Z_DBObjects))
                        {
                            DBObjects outDBs;
                            Read(reader, out outDBs);
                            outSet.DBObjs = outDBs;
                        }
                        else if (reader.IsStartElement(Z_DataTypes))
                        {
                            ObservableCollection<DataTypeInfo> outDataTypes;
                            Read(reader, out outDataTypes);
                            outSet.DataTypes = outDataTypes;
                        }
                        else if (reader.IsStartElement(Z_CreateTime))
                        {
                            // EngineTimeToDateTime converts the stored engine-format text; its
                            // rules live with that string extension.
                            outSet.CreateTime = TBaseXMLOperator.readNodeValue(reader).EngineTimeToDateTime();
                        }
                        else if (reader.IsStartElement(Z_LastModifyTime))
                        {
                            outSet.LastModifyTime = TBaseXMLOperator.readNodeValue(reader).EngineTimeToDateTime();
                        }
                        else if (reader.Name == Z_LastStartTime)
                        {
                            outSet.LastStartTime = TBaseXMLOperator.readNodeValue(reader).EngineTimeToDateTime();
                        }
                        else if (reader.Name == Z_LastEndTime)
                        {
                            outSet.LastEndTime = TBaseXMLOperator.readNodeValue(reader).EngineTimeToDateTime();
                        }
                        else if (reader.IsStartElement(Z_ErrorMessage))
                        {
                            ErrorDetails outError;
                            Read(reader, out outError);
                            // The ErrorMessage attributes and text become an ErrorDetails that
                            // replaces any earlier one.
                            outSet.Error = outError;
                        }
                        else if (reader.IsStartElement(Z_SQLCounters))
                        {
                            // SQLCounters is filled in place, so the Set must already hold an
                            // instance; each child value goes through int.Parse and throws on
                            // empty or non-numeric text.
                            Read(reader, outSet.SQLCounters);
                        }
                        else if (reader.IsStartElement(Z_TotalActualStat))
                        {
                            Dictionary<SummaryPage, Dictionary<string, StatInfo>> CollectStates;
                            Read(reader, out CollectStates);
                            // The helper returns one entry per page found. Each is copied into
                            // CollectedStatsDictnary by key, replacing earlier stats for that page
                            // but keeping other pages, so several TotalActualStat elements with
                            // different Type values accumulate.
                            foreach (SummaryPage key in CollectStates.Keys)
                            {
                                Dictionary<string, StatInfo> outState = CollectStates[key];

                                outSet.CollectedStatsDictnary[key] = outState;
                            }
                        }
                        else if (reader.IsStartElement(Z_ServerActualStat))
                        {
                            Dictionary<string, StatInfo> servereStateDictionary;

                            // Passing ActualStat as the node name means the stats come from an
                            // ActualStat element located by gotoNode after the ServerActualStat
                            // tag, and the scan ends at </ActualStat>.
                            Read(reader, out servereStateDictionary, Z_ActualStat);
                            outSet.ServerStatsDictionary = servereStateDictionary;
                        }
                        else if (reader.IsStartElement(Z_Progress))
                        {
                            Progress progress;
                            // Progress parsing is delegated to TSQLSvrCommonXml, which reads from
                            // the same reader position.
                            TSQLSvrCommonXml.Read(reader, out progress);
                            outSet.Progress = progress;
                        }
                        else if (reader.IsStartElement(Z_ChartOptionSettings))
                        {
                            Dictionary<SummaryPage, ChartOptionSetting> chartSetting;
                            // The chart settings dictionary is replaced as a whole; pages missing
                            // from the XML have no entry afterwards.
                            Read(reader, out chartSetting);
                            outSet.SetChartOptionDictionary = chartSetting;
                        }
                        else if (reader.IsStartElement(Z_CollectCriteria))
                        {
                            // The criteria parser is chosen from the source type read earlier from
                            // the FSType attribute: PlanCache and SQLProfiler each have their own
                            // reader, and any other source type leaves Criteria null.
                            if (outSet.SSourceType == SourceType.PlanCache)
                            {
                                BaseCollectCriteria outCriteria = null;
                                ReadPlanCacheCriteria(reader, out outCriteria);
                                outSet.Criteria = outCriteria;
                            }

                            else if (outSet.SSourceType == SourceType.SQLProfiler)
                            {
                                BaseCollectCriteria outCriteria = null;
                                ReadSQLProfilerCriteria(reader, out outCriteria);
                                outSet.Criteria = outCriteria;
                            }
                            else
                            {
                                outSet.Criteria = null;
                            }
                        }
                        else if (reader.IsStartElement(Z_DashboardGroupOptions))
                        {
                            Dictionary<DashboardGroupType, DashboardGroupOptionSetting> outDashboardSettings;
                            Read(reader, out outDashboardSettings);
                            // DashboardSearchSummary is dereferenced directly, so the Set must
                            // already have one before this element is reached.
                            outSet.DashboardSearchSummary.DashboardGroupOptionDict = outDashboardSettings;
                        }
                        else if (reader.IsStartElement(Z_DashboardStatistics))
                        {
                            Dictionary<SummaryPage, Dictionary<String, ObservableCollection<RecommendPointItem>>> outRecoPointsDict;
                            // Dashboard and summary statistics share one parser; the node name
                            // tells it which end tag ends the scan, and the result goes to a
                            // different property in each case.
                            Read(reader, out outRecoPointsDict,Z_DashboardStatistics);
                            outSet.DashboardSearchSummary.RecommendPointDict = outRecoPointsDict;
                        }
                        else if (reader.IsStartElement(Z_SummaryStatistics))
                        {
                            Dictionary<SummaryPage, Dictionary<String, ObservableCollection<RecommendPointItem>>> outRecoPointsDict;
                            Read(reader, out outRecoPointsDict, Z_SummaryStatistics);
                            outSet.SummaryRecommendPointsDict = outRecoPointsDict;
                        }
                        else if (reader.IsStartElement(Z_ClassificationSummary))
                        {
                            SQLClassificationTypeSummary sqt;
                            Read(reader, out sqt);
                            // The classification summary holds per-type counts, the total
                            // collected SQL count and the filter history.
                            outSet.DashBoardClassificationSummary = sqt;

                        }
                        else if (reader.IsStartElement(Z_ClassificationList))
                        {
                            ObservableCollection<ClassificationSummary> cs;
                            Read(reader, out cs);
                            outSet.ClassificationSummary = cs;
                        }
                        else if (reader.IsStartElement(Z_RuleList))
                        {
                            ObservableCollection<RuleSummary> rs;
                            Read(reader, out rs);
                            outSet.RuleSummary = rs;
                        }
                        else if (reader.IsStartElement(Z_ClassificationFilterSettings))
                        {
                             ClassificationFilterSettings cfs;
                             Read(reader, out cfs);
                             // Only the last ClassificationOptionSettings element seen is kept.
                             outSet.ClassificationFilterSettings = cfs;
                        }

                        LoopedOnce = false;
                    } while (reader.Read());
                }
            }
            else
            {
                outSet = null;
            }
        }

    
        /// <summary>
        /// Always returns a list, empty when there is no RuleList; each Rule start tag is handed to
        /// the single-rule reader, which stops on that rule's end tag or after its attributes.
        /// </summary>
        private static void Read(XmlReader reader, out ObservableCollection<RuleSummary> ruleSummary)
        {
            ruleSummary = new ObservableCollection<RuleSummary>();
            if (TBaseXMLOperator.gotoNode(reader, Z_RuleList))
            {
                do
                {
                    reader.MoveToContent();
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_RuleList) // Exit the loop for End-Element "RuleList"
                        break;

                    if (reader.IsStartElement(Z_Rule))
                    {
                        RuleSummary outSummary;
                        Read(reader, out outSummary);
                        ruleSummary.Add(outSummary);
                    }
                } while (reader.Read());
            }
        }

        /// <summary>
        /// Reads one Rule: RuleID and IsSelected attributes, then RuleDefinition, SQLCount and SQLs
        /// children. IsSelected becomes false and SQLCount 0 when their text does not parse. A
        /// self-closing Rule, as the classification filter writer produces, has no end tag, so
        /// isEmptyElement stops the loop after its attributes instead of running on into sibling
        /// elements.
        /// </summary>
        private static void Read(XmlReader reader, out RuleSummary outSummary)
        {
            bool isEmptyElement = false;
            outSummary = null;
            if (TBaseXMLOperator.gotoNode(reader, Z_Rule))
            {
                outSummary = new RuleSummary();
                do
                {
                    //Exit the loop for End-Element "Rule"
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_Rule))
                    {
                        break;
                    }
                    reader.MoveToContent();

                    // IsEmptyElement is checked here, on the Rule tag itself, before
                    // MoveToNextAttribute moves the reader onto an attribute, where IsEmptyElement
                    // would no longer describe the element.
                    if (reader.IsEmptyElement && reader.Name == Z_Rule)
                    {
                        isEmptyElement = true;
                    }

                    if (reader.IsStartElement(Z_Rule))
                    {
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_RuleID)
                            {
                                outSummary.RuleID = reader.Value;
                            }
                            else if (reader.Name == Z_IsSelected)
                            {
                                bool isSelected;
                                Boolean.TryParse(reader.Value, out isSelected);
                                outSummary.IsSelected = isSelected;
                            }
                        }
                    }
                    else if (reader.IsStartElement(Z_RuleDifinition))
                    {
                        outSummary.RuleDifinition = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_SQLCount))
                    {
                        int num;
                        Int32.TryParse(TBaseXMLOperator.readNodeValue(reader),out num);
                        outSummary.SQLCount = num;
                    }
                    else if (reader.IsStartElement(Z_SQLs))
                    {
                        WorkloadSQLs sqls;
                        Read(reader, out sqls);
                        outSummary.RefSQLList = sqls;
                    }
                } while (!isEmptyElement && reader.Read());
            }
        }


        /// <summary>
        /// Builds the dashboard classification summary from three children: per-type SQL counts
        /// from ClassificationList, the total from CollectedSQL and a list of past filter settings
        /// from History. Each nested loop ends at its own element's end tag and leaves the reader
        /// there for the enclosing loop. Results are assigned after the scan, so a missing
        /// ClassificationSummary yields empty counts, a total of 0 and null history.
        /// </summary>
        private static void Read(XmlReader reader, out SQLClassificationTypeSummary SCTS)
        {
            SCTS = new SQLClassificationTypeSummary();
            Dictionary<TClassificationType, int> tempSQL = new Dictionary<TClassificationType, int>(0);
            TClassificationType classType = default(TClassificationType);
            TClassificationType lastViewType = default(TClassificationType);
            int sql = 0;
            int total_sql = 0;
            ObservableCollection<ClassificationFilterSettings> histroySettings = null;

            if (TBaseXMLOperator.gotoNode(reader, Z_ClassificationSummary))
            {
                do
                {
                    reader.MoveToContent();
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_ClassificationSummary))//Exit the loop for End-Element "ClassificationSummary"
                        break;

                    if (reader.IsStartElement(Z_ClassificationList))
                    {
                        do
                        {
                            reader.MoveToContent();
                            if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_ClassificationList))//Exit the loop for End-Element "ClassificationList"
                                break;
                            if (reader.IsStartElement(Z_Classification))
                            {
                                do
                                {
                                    reader.MoveToContent();
                                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_Classification))//Exit the loop for End-Element "Classification"
                                        break;

                                    // Each pass inspects at most one attribute, the first one of
                                    // the current node, so type must be the first attribute of
                                    // Classification; any node that has an attribute takes this
                                    // branch instead of the SQLCount test.
                                    if (reader.MoveToNextAttribute())
                                    {
                                        if (reader.Name == Z_type)
                                        {
                                            Enum.TryParse<TClassificationType>(reader.Value, out classType);
                                        }
                                    }
                                    else if (reader.IsStartElement(Z_SQLCount))
                                    {
                                        Int32.TryParse(TBaseXMLOperator.readNodeValue(reader), out sql);
                                    }

                                } while (reader.Read());
                                // One pair is added per Classification when its loop ends. Each
                                // Classification needs its own type and SQLCount, since the
                                // variables are declared outside the loop and otherwise hold the
                                // previous element's values, and Dictionary.Add throws
                                // ArgumentException for a type already added.
                                tempSQL.Add(classType, sql);
                            }

                        } while (reader.Read());
                    }
                    else if (reader.IsStartElement(Z_CollectedSQL))
                    {
                        // int.Parse throws on empty or non-numeric text, unlike the TryParse calls
                        // used for the per-type counts.
                        total_sql = int.Parse(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_History))
                    {
                        histroySettings = new ObservableCollection<ClassificationFilterSettings>();

                        do
                        {
                            reader.MoveToContent();
                            if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_History))//Exit the loop for End-Element "History"
                                break;

                            if (reader.IsStartElement(Z_Item))
                            {
                                // Each Item holds a whole ClassificationOptionSettings document as
                                // HTML-encoded text. It is decoded and parsed with a separate
                                // XmlReader, so the outer reader's position is not affected; blank
                                // items are skipped and add nothing to the history.
                                string str = TBaseXMLOperator.readNodeValue(reader);
                                string histValue = TBaseXMLOperator.HtmlDecode(str);
                                if (!string.IsNullOrWhiteSpace(histValue))
                                {
                                    using (StringReader strReader = new StringReader(histValue))
                                    {
                                        using (XmlReader xmlReader = XmlReader.Create(strReader, TSQLSvrCommonXml.ReaderSettings))
                                        {
                                            ClassificationFilterSettings fs;
                                            Read(xmlReader, out fs);
                                            histroySettings.Add(fs);
                                        }
                                    }
                                }
                            }
                        } while (reader.Read());
                    }

                } while (reader.Read());
            }
            SCTS.DictSQLCountByClassification = tempSQL;
            SCTS.NumOfTotalSQL = total_sql;
            SCTS.LastViewType = lastViewType.ToString();
            SCTS.ConstructLastViewTypeString(lastViewType);
            SCTS.HistorySettings = histroySettings;
        }

        /// <summary>
        /// Always returns a list, empty when no ClassificationList is found; each Classification
        /// start tag goes to the single-item reader, which returns on that item's end tag or after
        /// the attributes of a self-closing tag.
        /// </summary>
        private static void Read(XmlReader reader, out ObservableCollection<ClassificationSummary> classificationSummary)
        {
            classificationSummary = new ObservableCollection<ClassificationSummary>();
            if (TBaseXMLOperator.gotoNode(reader, Z_ClassificationList))
            {
                do
                {
                    reader.MoveToContent();
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_ClassificationList))
                        break;
                    if (reader.IsStartElement(Z_Classification))
                    {
                        ClassificationSummary outSummary;
                        Read(reader, out outSummary);
                        classificationSummary.Add(outSummary);
                    }
                } while (reader.Read());
            }
        }

        /// <summary>
        /// Reads the type and IsSelected attributes and an optional SQLs child. An unparsable type
        /// gives the enum's zero value and an unparsable IsSelected gives false. The writer emits
        /// self-closing Classification tags, so the isEmptyElement flag ends the loop after the
        /// attributes instead of reading into the next sibling.
        /// </summary>
        private static void Read(XmlReader reader, out ClassificationSummary outSummary)
        {
            bool isEmptyElement = false;
            outSummary = null;
            if (TBaseXMLOperator.gotoNode(reader, Z_Classification))
            {
                outSummary = new ClassificationSummary();
                do
                {
                    //Exit the loop for End-Element "Classification"
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_Classification)) break;

                    reader.MoveToContent();

                    if (reader.IsEmptyElement && reader.Name == Z_Classification)
                    {
                        isEmptyElement = true;
                    }

                    if (reader.IsStartElement(Z_Classification))
                    {
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_type)
                            {
                                TClassificationType type;
                                Enum.TryParse<TClassificationType>(reader.Value, out type);
                                outSummary.ClassificationType = type;
                            }
                            else if (reader.Name == Z_IsSelected)
                            {
                                bool isSelected;
                                Boolean.TryParse(reader.Value, out isSelected);
                                outSummary.IsSelected = isSelected;
                            }
                        }
                    }
                    else if (reader.IsStartElement(Z_SQLs))
                    {
                        WorkloadSQLs sqls;
                        Read(reader, out sqls);
                        outSummary.RefSQLList = sqls;
                    }
                } while (!isEmptyElement && reader.Read());

            }
        }

        /// <summary>
        /// Maps each DashboardGroupOption to a DashboardGroupOptionSetting keyed by its groupKey.
        /// groupKey must come before IsGroupExpand in the tag, because the entry is created when
        /// groupKey is seen and IsGroupExpand indexes it. RowOptions attach to the most recently
        /// keyed group. bool.Parse throws on anything other than True or False, case-insensitive.
        /// </summary>
        private static void Read(XmlReader reader, out Dictionary<DashboardGroupType, DashboardGroupOptionSetting> dashboardSettings)
        {
            dashboardSettings = new Dictionary<DashboardGroupType, DashboardGroupOptionSetting>();
            DashboardGroupType groupType = DashboardGroupType.ResourceConsumption;

            if (TBaseXMLOperator.gotoNode(reader, Z_DashboardGroupOptions))
            {
                do
                {
                    //Exit the loop for End-Element "Z_DashboardGroupOptions"
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_DashboardGroupOptions)) break;

                    reader.MoveToContent();

                    if (reader.IsStartElement(Z_DashboardGroupOption))
                    {
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_groupKey)
                            {
                                Enum.TryParse<DashboardGroupType>(reader.Value, out groupType);
                                // A groupKey that fails to parse still adds an entry, under the
                                // enum's zero value, and a repeated key makes Add throw
                                // ArgumentException.
                                dashboardSettings.Add(groupType, new DashboardGroupOptionSetting());
                            }
                            else if (reader.Name == Z_IsGroupExpand)
                            {
                                dashboardSettings[groupType].IsGroupExpand = bool.Parse(reader.Value);
                            }
                        }
                    }
                    else if (reader.IsStartElement(Z_RowOptions))
                    {
                        Dictionary<string, DashboardRowOptionSetting> rowSettings;
                        Read(reader, out rowSettings);
                        // Row options go to the group whose key was read last, which is the
                        // enclosing group because the writer nests RowOptions inside each
                        // DashboardGroupOption.
                        dashboardSettings[groupType].RowOptionSettingDict = rowSettings;
                    }
                } while (reader.Read());
            }
        }

        /// <summary>
        /// Maps each RowOption's rowkey to a DashboardRowOptionSetting; rowkey must precede
        /// IsRowExpand, as the writer emits them, because the entry is created on rowkey. A
        /// repeated rowkey makes Add throw. Returns an empty dictionary when there is no RowOptions
        /// element.
        /// </summary>
        private static void Read(XmlReader reader, out Dictionary<string, DashboardRowOptionSetting> dashboarRowSettings)
        {
            dashboarRowSettings = new Dictionary<string, DashboardRowOptionSetting>();
            string rowkey = string.Empty;

            if (TBaseXMLOperator.gotoNode(reader, Z_RowOptions))
            {
                do
                {

                    //Exit the loop for End-Element "RowOptions"
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_RowOptions)) break;

                    reader.MoveToContent();

                    if (reader.IsStartElement(Z_RowOption))
                    {
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_rowkey)
                            {
                                rowkey = reader.Value;
                                dashboarRowSettings.Add(rowkey, new DashboardRowOptionSetting());
                            }
                            else if (reader.Name == Z_IsRowExpand)
                            {
                                dashboarRowSettings[rowkey].IsRowExpand = bool.Parse(reader.Value);
                            }
                        }
                    }

                } while (reader.Read());
            }
        }
        /// <summary>
        /// Dash board Statistics and summary statistics displayed  
        /// </summary>
        private static void Read(XmlReader reader, out Dictionary<SummaryPage, Dictionary<String, ObservableCollection<RecommendPointItem>>> OutRecoPointsDict, string aNodeName)
        {
            // Builds page, then goal, then items from three kinds of tag in document order.
            // RecommendPointSummary selects the page, RecommendPoint selects a goal within it, and
            // each RecommendPointItem is appended to the list for the current page and goal. An
            // item whose page has no list for the current goal makes the indexer throw
            // KeyNotFoundException. Returns null when the named node is not found.
            if (TBaseXMLOperator.gotoNode(reader, aNodeName))
            {
                OutRecoPointsDict = new Dictionary<SummaryPage, Dictionary<string, ObservableCollection<RecommendPointItem>>>();
                SummaryPage summaryType = SummaryPage.TopSQL;
                string goalName = string.Empty;
                do
                {
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == aNodeName))  
                        break;
                    reader.MoveToContent();
                    if (reader.IsStartElement(Z_RecommendPointSummary))
                    {
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_type)
                            {
                                Enum.TryParse<SummaryPage>(reader.Value, out summaryType);
                                // A page seen again reuses its existing goal dictionary, so goals
                                // from several RecommendPointSummary elements for one page are
                                // merged.
                                if (!OutRecoPointsDict.ContainsKey(summaryType))
                                {
                                    Dictionary<string, ObservableCollection<RecommendPointItem>> recoPoints = new Dictionary<string, ObservableCollection<RecommendPointItem>>();
                                    OutRecoPointsDict.Add(summaryType, recoPoints);
                                }
                            }
                        }
                    }
                    else if (reader.IsStartElement(Z_RecommendPoint))
                    {
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_Goal)
                            {
                                goalName = reader.Value;
                                // A goal is added only once per page; a repeated RecommendPoint
                                // for the same goal keeps appending items to the list it already
                                // has.
                                Dictionary<String, ObservableCollection<RecommendPointItem>> recoPoints = OutRecoPointsDict[summaryType];
                                if (recoPoints != null && !recoPoints.ContainsKey(goalName))
                                {
                                    ObservableCollection<RecommendPointItem> recPItems = new ObservableCollection<RecommendPointItem>();
                                    recoPoints.Add(goalName, recPItems);
                                }

                            }
                        }
                    }
                    else if (reader.IsStartElement(Z_RecommendPointItem))
                    {
                        RecommendPointItem recPItem = new RecommendPointItem();
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_SQLPoint)
                            {
                                int recSQL;
                                // SQLPoint, TotalSQL and TotalConsume each fall back to 0 when
                                // their text does not parse.
                                int.TryParse(reader.Value, out recSQL);
                                recPItem.SQLID = recSQL;
                            }
                            else if (reader.Name == Z_TotalSQL)
                            {
                                int totalSQL;
                                int.TryParse(reader.Value, out totalSQL);
                                recPItem.TotalSQL = totalSQL;
                            }
                            else if (reader.Name == Z_TotalConsume)
                            {
                                long totalConsum;
                                long.TryParse(reader.Value, out totalConsum);
                                recPItem.TotalConsum = totalConsum;
                            }
                            else if (reader.Name == Z_TotalPercent)
                            {
                                // TotalPercent is stored as a fraction: the text 37.5 becomes
                                // 0.375. The double from TryParseDoubleWithConversion is narrowed
                                // to float before the division.
                                float totalPerc = (float)TBaseCommon.TryParseDoubleWithConversion(reader.Value);
                                recPItem.TotalPercent = totalPerc / 100;
                            }
                        }
                        Dictionary<string, ObservableCollection<RecommendPointItem>> recoPoints = OutRecoPointsDict[summaryType];
                        if (recoPoints != null)
                        {
                            ObservableCollection<RecommendPointItem> recPItems = recoPoints[goalName];
                            if (recPItems != null)
                            {
                                recPItems.Add(recPItem);
                            }
                        }
                    }

                } while (reader.Read());
            }
            else
            {
                OutRecoPointsDict = null;
            }
        }

        /// <summary>
        /// Builds an SQLProfilerCriteria, returned through the base type, from TraceSource items
        /// and an optional Filter. TraceSources starts as an empty list, so criteria without
        /// sources still give a usable object; FilterCriteria is left as the constructor set it
        /// when no Filter exists. Returns null when no CollectCriteria is found.
        /// </summary>
        private static void ReadSQLProfilerCriteria(XmlReader reader, out BaseCollectCriteria aCollectCriteria)
        {
            aCollectCriteria = null;
            if (TBaseXMLOperator.gotoNode(reader, Z_CollectCriteria))
            {
                SQLProfilerCriteria outCriteria = new SQLProfilerCriteria();
                aCollectCriteria = outCriteria;
                outCriteria.TraceSources = new ObservableCollection<TraceSource>();
                do
                {
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_CollectCriteria)) break;
                    reader.MoveToContent();
                   
                    if (reader.IsStartElement(Z_TraceSource))
                    {
                        // This inner loop ends only on </TraceSource>; the writers emit a full end
                        // tag for it even when there are no sources.
                        do
                        {
                            if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_TraceSource)) break;
                            reader.MoveToContent();
                            if (reader.IsStartElement(Z_SourceItem))
                            {
                                TraceSource outSource;
                                ReadProfilerSourceItem(reader, out outSource);
                                // A source comes back null only when gotoNode fails to find its
                                // SourceItem, and such results are not added.
                                if (outSource != null) outCriteria.TraceSources.Add(outSource);

                            }
                        } while (reader.Read());
                    }
                    else if (reader.IsStartElement(Z_Filter))
                    {
                        ObservableCollection<FilterCriteria> outTraceFilters;
                        ReadProfilerFilter(reader, out outTraceFilters);
                        outCriteria.FilterCriteria = outTraceFilters;

                    }

                } while (reader.Read());

            }
        }

        /// <summary>
        /// Reads one SourceItem for profiler criteria. Type and ErrorType are read with
        /// GetAttribute, which leaves the reader on the start tag, so the IsEmptyElement test below
        /// still describes the element.
        /// </summary>
        private static void ReadProfilerSourceItem(XmlReader reader, out TraceSource aSource)
        {
            aSource = null;
            if (TBaseXMLOperator.gotoNode(reader, Z_SourceItem))
            {
                aSource = new TraceSource();

                TraceSourceType type = TraceSourceType.None;
                // GetAttribute returns null for a missing attribute, and TryParse then fails and
                // writes the enum's zero value, replacing the None initialiser; the same happens
                // for unknown text.
                Enum.TryParse<TraceSourceType>(reader.GetAttribute(Z_Type), out type);
                aSource.SourceType = type;
                ErrorType eType = ErrorType.None;
                Enum.TryParse<ErrorType>(reader.GetAttribute(Z_ErrorType), out eType);
                aSource.ErrorType = eType;
                // A self-closing SourceItem has no children and no end tag, so it is complete once
                // its attributes are read.
                if (!reader.IsEmptyElement)
                {
                    do
                    {
                        if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_SourceItem)) break;
                        reader.MoveToContent(); // We found the end of current tag("/>")

                        // Children are matched by Name alone. The Name child is the trace file
                        // path for TraceFile, the table name for TraceTable, and is ignored for
                        // any other source type.
                        if (reader.Name == Z_Name)
                        {
                            if (aSource.SourceType == TraceSourceType.TraceFile)
                            {
                                aSource.SourcePath = TBaseXMLOperator.readNodeValue(reader);
                            }
                            else if (aSource.SourceType == TraceSourceType.TraceTable)
                            {
                                aSource.TraceTableName = TBaseXMLOperator.readNodeValue(reader);
                            }
                        }
                        else if (reader.Name == Z_ConnectionProfile)
                        {
                            aSource.ConnectionProfile = TBaseXMLOperator.readNodeValue(reader);
                        }
                        else if (reader.Name == Z_Schema)
                        {
                            aSource.SchemaName = TBaseXMLOperator.readNodeValue(reader);

                        }
                        else if (reader.Name == Z_Database)
                        {
                            aSource.DatabaseName = TBaseXMLOperator.readNodeValue(reader);
                        }

                    } while (reader.Read());
                }
            }
        }
        /// <summary>
        /// Produces a flat list: each Operator becomes a root FilterCriteria built from its Action
        /// attribute, followed by its OperatorGroup children, each linked back through ParentID set
        /// to the root's ID. Groups missing a name, type or value are dropped. The list is empty,
        /// not null, when there is no Filter.
        /// </summary>
        private static void ReadProfilerFilter(XmlReader reader, out ObservableCollection<FilterCriteria> aFilterList)
        {
            aFilterList = new ObservableCollection<FilterCriteria>();
            if (TBaseXMLOperator.gotoNode(reader, Z_Filter))
            {
                do
                {
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_Filter)) break;
                    reader.MoveToContent();
                    if (reader.IsStartElement(Z_Operator))
                    {
                        // The root is added before its groups so the list keeps
                        // parent-then-children order and each child's ParentID refers to an entry
                        // already in the list.
                        FilterCriteria rootFilter = new FilterCriteria(reader.GetAttribute(Z_Action));

                        aFilterList.Add(rootFilter);
                        do
                        {
                            if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_Operator))
                            {
                                break;
                            }
                            reader.MoveToContent();
                            if (reader.IsStartElement(Z_OperatorGroup))
                            {
                                FilterCriteria operCriteria;
                                ReadProfilerOperator(reader, out operCriteria);
                                if (operCriteria != null)
                                {
                                    operCriteria.ParentID = rootFilter.ID;
                                    aFilterList.Add(operCriteria);
                                }
                            }
                        } while (reader.Read());
                    }
                } while (reader.Read());
            }
        }

        /// <summary>
        /// Collects the value attributes of OperatorName, OperatorType and OperatorValue and builds
        /// the criterion only on reaching &lt;/OperatorGroup&gt;, and only when all three are
        /// non-blank; otherwise aOperator stays null and the caller skips it.
        /// </summary>
        private static void ReadProfilerOperator(XmlReader reader, out FilterCriteria aOperator)
        {
            aOperator = null;
            if (TBaseXMLOperator.gotoNode(reader, Z_OperatorGroup))
            {
                string name = string.Empty;
                string type = string.Empty;
                string value = string.Empty;

                do
                {
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_OperatorGroup))
                    {
                        if (!string.IsNullOrWhiteSpace(name) && !string.IsNullOrWhiteSpace(type) && !string.IsNullOrWhiteSpace(value))
                        {
                            aOperator = new FilterCriteria(name, type, value);
                        }
                        break;
                    }
                    reader.MoveToContent();
                    if (reader.IsStartElement(Z_OperatorName))
                    {
                        name = reader.GetAttribute(Z_value);
                    }
                    else if (reader.IsStartElement(Z_OperatorType))
                    {
                        type = reader.GetAttribute(Z_value);
                    }
                    else if (reader.IsStartElement(Z_OperatorValue))
                    {
                        value = reader.GetAttribute(Z_value);
                    }

                } while (reader.Read());

            }
        }

        /// <summary>
        /// Builds a PlanCacheCriteria. DatabaseFilter and NumberOfSQLFilter fall back to the enum's
        /// zero value on unknown text, TotalRows and RetrieveRows to 0, and each Database child
        /// adds a CriteriaDatabase from its Name and Include attributes. Returns null when no
        /// CollectCriteria is found.
        /// </summary>
        private static void ReadPlanCacheCriteria(XmlReader reader, out BaseCollectCriteria aCollectCriteria)
        {
            aCollectCriteria = null;
            if (TBaseXMLOperator.gotoNode(reader, Z_CollectCriteria))
            {
                PlanCacheCriteria outCriteria = new PlanCacheCriteria();
                aCollectCriteria = outCriteria;
                outCriteria.DatabaseList = new ObservableCollection<CriteriaDatabase>();
                do
                {
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_CollectCriteria)) break;
                    reader.MoveToContent();

                    if (reader.IsStartElement(Z_DatabaseFilter))
                    {
                        CriteriaDatabaseFilter dbFilter = CriteriaDatabaseFilter.None;
                        Enum.TryParse<CriteriaDatabaseFilter>(TBaseXMLOperator.readNodeValue(reader), out dbFilter);
                        outCriteria.DatabaseFilter = dbFilter;
                    }
                    else if (reader.IsStartElement(Z_Databases))
                    {
                        // This loop ends only on </Databases>; the plan-cache writer closes
                        // Databases with a full end tag even when the list is empty.
                        do
                        {
                            if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_Databases)) break;
                            reader.MoveToContent();
                            if (reader.IsStartElement(Z_Database))
                            {
                                string name = reader.GetAttribute(Z_Name);
                                bool isInclude = false;
                                // Include is false when the attribute is absent or is not a
                                // boolean.
                                bool.TryParse(reader.GetAttribute(Z_Include), out isInclude);
                                outCriteria.DatabaseList.Add(new CriteriaDatabase(name, isInclude));
                            }
                        } while (reader.Read());
                    }
                    else if (reader.IsStartElement(Z_NumberOfSQLFilter))
                    {
                        CriteriaNumberOfSQLFilter numFilter = CriteriaNumberOfSQLFilter.None;
                        Enum.TryParse<CriteriaNumberOfSQLFilter>(TBaseXMLOperator.readNodeValue(reader), out numFilter);
                        outCriteria.NumberOfSQLFilter = numFilter;
                    }
                    else if (reader.IsStartElement(Z_TotalRows))
                    {
                        int iTotalNum = 0;
                        Int32.TryParse(TBaseXMLOperator.readNodeValue(reader), out iTotalNum);
                        outCriteria.TotalRows = iTotalNum;
                    }
                    else if (reader.IsStartElement(Z_RetrieveRows))
                    {
                        int iRetrieveNum = 0;
                        Int32.TryParse(TBaseXMLOperator.readNodeValue(reader), out iRetrieveNum);
                        outCriteria.RetrieveRows = iRetrieveNum;
                    }
                    else if (reader.IsStartElement(Z_RetrieveRowsBy))
                    {
                        outCriteria.RetrieveRowsBy = TBaseXMLOperator.readNodeValue(reader);
                    }
                } while (reader.Read());
            }
        }


        /// <summary>
        /// Reads TotalActualStat into page, then stat name, then StatInfo. The page comes from the
        /// Type attribute on TotalActualStat itself, and that page key points to the single inner
        /// dictionary created at the start. Stat children need that Type first, or indexing
        /// collectStates[type] throws KeyNotFoundException. Nameless stats are skipped, and a
        /// repeated name keeps the last value.
        /// </summary>
        private static void Read(XmlReader reader, out Dictionary<SummaryPage, Dictionary<string, StatInfo>> collectStates)
        {
            collectStates = new Dictionary<SummaryPage, Dictionary<string, StatInfo>>();
            Dictionary<string, StatInfo> state = new Dictionary<string, StatInfo>();
            SummaryPage type = SummaryPage.TopSQL;
            if (TBaseXMLOperator.gotoNode(reader, Z_TotalActualStat))
            {
                do
                {
                    //Exit the loop for End-Element "TotalActualStat"
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_TotalActualStat) break;
                    reader.MoveToContent();

                    if (reader.IsStartElement(Z_TotalActualStat))
                    {
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_Type)
                            {
                                Enum.TryParse<SummaryPage>(reader.Value, out type);
                                collectStates[type] = state;
                            }
                        }
                    }
                    else if (reader.IsStartElement(Z_Stat))
                    {
                        string statName = reader.GetAttribute(Z_Name);

                        if (!string.IsNullOrEmpty(statName))
                        {
                            // Values are parsed with TryParseDoubleWithConversion, and the stat
                            // name doubles as its display name.
                            double value = TBaseCommon.TryParseDoubleWithConversion(TBaseXMLOperator.readNodeValue(reader));

                            StatInfo stateObj = new StatInfo();
                            collectStates[type][statName] = stateObj;
                            stateObj.StatName = statName;
                            stateObj.DisplayName = statName;
                            stateObj.Value = value;
                        }
                    }
                } while (reader.Read());
            }
        }

        /// <summary>
        /// Rebuilds per-page chart settings. Each ChartOptionSetting Type adds a fresh
        /// ChartOptionSetting, so a repeated Type makes Add throw; every later child updates the
        /// entry for the most recent Type. Ints fall back to 0, enums to their zero value and bools
        /// to false when the text does not parse.
        /// </summary>
        private static void Read(XmlReader reader, out Dictionary<SummaryPage, ChartOptionSetting> chartSetting)
        {
            chartSetting = new Dictionary<SummaryPage, ChartOptionSetting>();
            SummaryPage type = SummaryPage.TopSQL;
            if (TBaseXMLOperator.gotoNode(reader, Z_ChartOptionSettings))
            {
                do
                {
                    //Exit the loop for End-Element "Chart Option"
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_ChartOptionSettings) break;
                    reader.MoveToContent();

                    if (reader.IsStartElement(Z_ChartOptionSetting))
                    {
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_Type)
                            {
                                Enum.TryParse<SummaryPage>(reader.Value, out type);
                                // If Type fails to parse, the entry is added under the enum's zero
                                // value rather than TopSQL, since TryParse overwrites its out
                                // argument.
                                chartSetting.Add(type, new ChartOptionSetting());
                            }
                        }
                    }
                    else if (reader.IsStartElement(Z_ChartTopNSettingValue))
                    {
                        int value = 0;
                        Int32.TryParse(TBaseXMLOperator.readNodeValue(reader), out value);
                        chartSetting[type].ChartOptionTopNValue = value;
                    }
                    else if (reader.IsStartElement(Z_ChartCurrentConsumption))
                    {
                        chartSetting[type].ChartCurrentConsumption = TBaseCommon.TryParseDoubleWithConversion(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_ChartTopNSettingMode))
                    {
                        ChartTopNSettingMode value;
                        Enum.TryParse<ChartTopNSettingMode>(TBaseXMLOperator.readNodeValue(reader), out value);
                        chartSetting[type].ChartOptionTopNSettingMode = value;
                    }
                    else if (reader.IsStartElement(Z_ChartDisplaySQLRange))
                    {
                        ChartDisplaySQLRange value;
                        Enum.TryParse<ChartDisplaySQLRange>(TBaseXMLOperator.readNodeValue(reader), out value);
                        chartSetting[type].ChartOptionDisplaySQLRange = value;
                    }
                    else if (reader.IsStartElement(Z_ChartDisplaySQLNumber))
                    {
                        int value = 0;
                        Int32.TryParse(TBaseXMLOperator.readNodeValue(reader), out value);
                        chartSetting[type].ChartOptionDisplaySQLNumber = value;
                    }
                    else if (reader.IsStartElement(Z_ChartTopNPercentageValue))
                    {
                        chartSetting[type].ChartOptionTopNPercentageValue = TBaseCommon.TryParseDoubleWithConversion(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_ChartOptionTopNConsumption))
                    {
                        chartSetting[type].ChartOptionTopNConsumption = TBaseCommon.TryParseDoubleWithConversion(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_ChartDisplayGoalName))
                    {
                        chartSetting[type].DisplayGoalName = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_ChartOptionOneCheck))
                    {
                        bool display = false;
                        Boolean.TryParse(TBaseXMLOperator.readNodeValue(reader), out display);
                        chartSetting[type].ChartOptionOneCheck = display;
                    }
                    else if (reader.IsStartElement(Z_ChartOptionTwoCheck))
                    {
                        bool display = false;
                        Boolean.TryParse(TBaseXMLOperator.readNodeValue(reader), out display);
                        chartSetting[type].ChartOptionTwoCheck = display;
                    }
                    else if (reader.IsStartElement(Z_ChartOptionThreeCheck))
                    {
                        bool display = false;
                        Boolean.TryParse(TBaseXMLOperator.readNodeValue(reader), out display);
                        chartSetting[type].ChartOptionThreeCheck = display;
                    }
                    else if (reader.IsStartElement(Z_ChartOptionFourCheck))
                    {
                        bool display = false;
                        Boolean.TryParse(TBaseXMLOperator.readNodeValue(reader), out display);
                        chartSetting[type].ChartOptionFourCheck = display;
                    }
                    else if (reader.IsStartElement(Z_SummaryGridDisplayMode))
                    {
                        PercentageViewType summaryGridDisplayMode;
                        Enum.TryParse<PercentageViewType>(TBaseXMLOperator.readNodeValue(reader), out summaryGridDisplayMode);
                        chartSetting[type].SummaryGridDisplayMode = summaryGridDisplayMode;
                    }
                    else if (reader.IsStartElement(Z_DetailGridObjectDisplayMode))
                    {
                        // In chart settings the DetailGridObjectDisplayMode element maps to
                        // DetailGridDisplayMode; in classification filter settings the same
                        // element maps to DetailObjectGridDisplayMode.
                        PercentageViewType detailGridObjectDisplayMode;
                        Enum.TryParse<PercentageViewType>(TBaseXMLOperator.readNodeValue(reader), out detailGridObjectDisplayMode);
                        chartSetting[type].DetailGridDisplayMode = detailGridObjectDisplayMode;
                    }
                    else if (reader.IsStartElement(Z_StatisticGridDisplayMode))
                    {
                        PercentageViewType statisticGridDisplayMode;
                        Enum.TryParse<PercentageViewType>(TBaseXMLOperator.readNodeValue(reader), out statisticGridDisplayMode);
                        chartSetting[type].StatisticGridDisplayMode = statisticGridDisplayMode;
                    }
                } while (reader.Read());
            }
        }

        /// <summary>
        /// Returns a new ClassificationFilterSettings even when the element is missing. The writer
        /// nests the values inside a ClassificationOptionSetting element, but this reader does not
        /// look for that wrapper; it matches children by name anywhere before the closing
        /// ClassificationOptionSettings tag, including the FilterSetting Type attribute and the
        /// nested ClassificationList and RuleList.
        /// </summary>
        private static void Read(XmlReader reader, out ClassificationFilterSettings filterSetting)
        {
            filterSetting = new ClassificationFilterSettings();
            if (TBaseXMLOperator.gotoNode(reader, Z_ClassificationFilterSettings))
            {
                do
                {
                    //Exit the loop for End-Element "Classification Filter Settings"
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_ClassificationFilterSettings) break;
                    reader.MoveToContent();

                    if (reader.IsStartElement(Z_FilterSetting))
                    {
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_Type)
                            {
                                TFilterType type;
                                Enum.TryParse<TFilterType>(reader.Value, out type);
                                filterSetting.FilterType = type;
                            }
                        }
                    }
                    else if (reader.IsStartElement(Z_ClassificationList))
                    {
                        ObservableCollection<ClassificationSummary> cs;
                        Read(reader, out cs);
                        // The nested list readers stop on their own end tags, so this loop resumes
                        // with the following sibling.
                        filterSetting.ClassificationSummary = cs;
                    }
                    else if (reader.IsStartElement(Z_RuleList))
                    {
                        ObservableCollection<RuleSummary> rs;
                        Read(reader, out rs);
                        filterSetting.RuleSummary = rs;
                    }
                    else if (reader.IsStartElement(Z_DetailGridObjectDisplayMode))
                    {
                        PercentageViewType detailObjectGridDisplayMode;
                        Enum.TryParse<PercentageViewType>(TBaseXMLOperator.readNodeValue(reader), out detailObjectGridDisplayMode);
                        filterSetting.DetailObjectGridDisplayMode = detailObjectGridDisplayMode;
                    }
                    else if (reader.IsStartElement(Z_DetailGridBatchDisplayMode))
                    {
                        PercentageViewType detailBatchGridDisplayMode;
                        Enum.TryParse<PercentageViewType>(TBaseXMLOperator.readNodeValue(reader), out detailBatchGridDisplayMode);
                        filterSetting.DetailBatchGridDisplayMode = detailBatchGridDisplayMode;
                    }
                    else if (reader.IsStartElement(Z_StatisticGridDisplayMode))
                    {
                        PercentageViewType statisticGridDisplayMode;
                        Enum.TryParse<PercentageViewType>(TBaseXMLOperator.readNodeValue(reader), out statisticGridDisplayMode);
                        filterSetting.StatisticGridDisplayMode = statisticGridDisplayMode;
                    }
                    else if (reader.IsStartElement(Z_ClassificationGridDisplayMode))
                    {
                        PercentageViewType classificationGridDisplayMode;
                        Enum.TryParse<PercentageViewType>(TBaseXMLOperator.readNodeValue(reader), out classificationGridDisplayMode);
                        filterSetting.ClassificationGridDisplayMode = classificationGridDisplayMode;
                    }
                } while (reader.Read());
            }
        }

        /// <summary>
        /// Always returns a BatchSQLs, empty when the element is missing; each BatchSQL start tag
        /// is read by the single-batch reader and added in document order.
        /// </summary>
        private static void Read(XmlReader reader, out BatchSQLs aBatchList)
        {
            aBatchList = new BatchSQLs();
            if (TBaseXMLOperator.gotoNode(reader, Z_BatchSQLs))
            {
                do
                {
                    // Exit the loop for End-Element "BatchSQLs"
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_BatchSQLs))
                    {
                        break;
                    }

                    reader.MoveToContent(); // We found the end of current tag("/>")

                    if (reader.IsStartElement(Z_BatchSQL))
                    {
                        BatchSQL outBatch;
                        Read(reader, out outBatch);
                        aBatchList.Add(outBatch);

                    }

                } while (reader.Read());
            }
        }

        /// <summary>
        /// Reads one batch: id attribute, texts, key, info and stat dictionaries, classification
        /// counter and the ids of its SQLs. The Set writer emits only self-closing BatchSQL tags
        /// with an id, and the flag taken before the attributes are visited ends the loop after
        /// that id.
        /// </summary>
        private static void Read(XmlReader reader, out BatchSQL outBatch)
        {
            outBatch = null;
            if (TBaseXMLOperator.gotoNode(reader, Z_BatchSQL))
            {
                outBatch = new BatchSQL();
                // A self-closing <BatchSQL id=".."/> stops after its attributes.
                bool isEmptyElement = reader.IsEmptyElement;
                do
                {
                    //Exit the loop for End-Element "BatchSQL"
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_BatchSQL)) break;

                    reader.MoveToContent();// We found the end of current tag("/>")

                    if (reader.IsStartElement(Z_BatchSQL))
                    {
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_id)
                            {
                                outBatch.ID = reader.Value;
                            }
                        }
                    }
                    else if (reader.IsStartElement(Z_SQLTextShort))
                    {
                        outBatch.SQLTextShort = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_SQLText))
                    {
                        outBatch.SQLText = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_SQLKey))
                    {
                        Dictionary<string, string> SQLKeys;
                        Read(reader, out SQLKeys, Z_SQLKey);
                        outBatch.SQLKeyList = SQLKeys;
                    }
                    else if (reader.IsStartElement(Z_SQLInfo))
                    {
                        Dictionary<string, string> SQLInfos;
                        Read(reader, out SQLInfos, Z_SQLInfo);
                        outBatch.SQLInfoList = SQLInfos;
                    }
                    else if (reader.IsStartElement(Z_ActualStat))
                    {
                        Dictionary<string, StatInfo> Stats;
                        Read(reader, out Stats, Z_ActualStat);
                        outBatch.SQLActaulStatList = Stats;
                    }
                    else if (reader.IsStartElement(Z_ClassificationCounter))
                    {
                        ClassificationTypeCounter classifiedType;
                        Read(reader, out classifiedType);
                        outBatch.ClassificationType = classifiedType;
                    }
                    else if (reader.IsStartElement(Z_SQLs))
                    {
                        ObservableCollection<WorkloadSQL> SQLs;
                        // Each SQL child's text is taken as an id and becomes a bare WorkloadSQL,
                        // unlike the SQLs reader used for a Set, which reads full SQL elements
                        // with attributes.
                        Read(reader, out SQLs, Z_SQLs, Z_SQL);
                        outBatch.SQLsList = SQLs;

                        // An SQL list with no elements hides the batch's expand button; a
                        // non-empty list leaves the property as the constructor set it.
                        if (!SQLs.HasElement())
                        {
                            outBatch.IsExpandButtonVisible = false;
                        }
                    }

                } while (!isEmptyElement && reader.Read());
            }
        }

        /// <summary>
        /// Reads one database object with the same layout as BatchSQL plus Database, Schema, Name
        /// and Type children; self-closing DBObject tags written by the Set writer end after their
        /// id.
        /// </summary>
        private static void Read(XmlReader reader, out DBObject outDBObj)
        {
            outDBObj = null;
            if (TBaseXMLOperator.gotoNode(reader, Z_DBObject))
            {
                outDBObj = new DBObject();
                // A self-closing <DBObject id=".."/> stops after its attributes.
                bool isEmptyElement = reader.IsEmptyElement;
                do
                {
                    //Exit the loop for End-Element "DBObject"
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_DBObject)) break;

                    reader.MoveToContent();// We found the end of current tag("/>")

                    if (reader.IsStartElement(Z_DBObject))
                    {
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_id)
                            {
                                outDBObj.ID = reader.Value;
                            }
                        }
                    }
                    else if (reader.IsStartElement(Z_Database))
                    {
                        outDBObj.Database = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_Schema))
                    {
                        outDBObj.Schema = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_Name))
                    {
                        outDBObj.Name = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_Type))
                    {
                        // Type holds a short object-type code that TObjectTypeHelper turns into
                        // its full display name.
                        outDBObj.DBType = TObjectTypeHelper.ObjectTypeShortStringToFullString(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_SQLTextShort))
                    {
                        outDBObj.SQLTextShort = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_SQLText))
                    {
                        outDBObj.SQLText = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_SQLKey))
                    {
                        Dictionary<string, string> SQLKeys;
                        Read(reader, out SQLKeys, Z_SQLKey);
                        outDBObj.SQLKeyList = SQLKeys;
                    }
                    else if (reader.IsStartElement(Z_SQLInfo))
                    {
                        Dictionary<string, string> SQLInfos;
                        Read(reader, out SQLInfos, Z_SQLInfo);
                        outDBObj.SQLInfoList = SQLInfos;
                    }
                    else if (reader.IsStartElement(Z_ActualStat))
                    {
                        Dictionary<string, StatInfo> Stats;
                        Read(reader, out Stats, Z_ActualStat);
                        outDBObj.SQLActaulStatList = Stats;
                    }
                    else if (reader.IsStartElement(Z_ClassificationCounter))
                    {
                        ClassificationTypeCounter classifiedType;
                        Read(reader, out classifiedType);
                        outDBObj.ClassificationType = classifiedType;
                    }
                    else if (reader.IsStartElement(Z_SQLs))
                    {
                        ObservableCollection<WorkloadSQL> SQLs;
                        Read(reader, out SQLs, Z_SQLs, Z_SQL);
                        outDBObj.SQLsList = SQLs;

                        if (!SQLs.HasElement())
                        {
                            outDBObj.IsExpandButtonVisible = false;
                        }
                    }

                } while (!isEmptyElement && reader.Read());
            }
        }

        /// <summary>
        /// Reads DataType entries from their node and each attributes; an unknown node name gives
        /// the enum's zero value and a non-numeric each gives 0. Returns an empty list when the
        /// Datatypes element is missing.
        /// </summary>
        private static void Read(XmlReader reader, out ObservableCollection<DataTypeInfo> aDataTypes)
        {
            aDataTypes = new ObservableCollection<DataTypeInfo>();
            if (TBaseXMLOperator.gotoNode(reader, Z_DataTypes))
            {
                do
                {
                    // Exit the loop for End-Element "Datatypes"
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_DataTypes)) break;
                    reader.MoveToContent();

                    if (reader.IsStartElement(Z_DataType))
                    {
                        DataType type;
                        Enum.TryParse<DataType>(reader.GetAttribute(Z_node), out type);
                        int each;
                        Int32.TryParse(reader.GetAttribute(Z_each), out each);
                        aDataTypes.Add(new DataTypeInfo() { CurrentDataType = type, NumOfEachReturn = each });
                    }
                } while (reader.Read());
            }
        }

        /// <summary>
        /// Always returns a DBObjects, empty when the element is missing; entries keep document
        /// order.
        /// </summary>
        private static void Read(XmlReader reader, out DBObjects aDBObjList)
        {
            aDBObjList = new DBObjects();
            if (TBaseXMLOperator.gotoNode(reader, Z_DBObjects))
            {
                do
                {
                    // Exit the loop for End-Element "DBObjects"
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_DBObjects))
                    {
                        break;
                    }

                    reader.MoveToContent(); // We found the end of current tag("/>")

                    if (reader.IsStartElement(Z_DBObject))
                    {
                        DBObject outDBObj;
                        Read(reader, out outDBObj);
                        aDBObjList.Add(outDBObj);
                    }

                } while (reader.Read());
            }
        }

        /// <summary>
        /// Always returns a WorkloadSQLs. Here MoveToContent runs before the end-tag test, so the
        /// test applies to the content node the reader settles on.
        /// </summary>
        private static void Read(XmlReader reader, out WorkloadSQLs aSQLs)
        {
            aSQLs = new WorkloadSQLs();
            if (TBaseXMLOperator.gotoNode(reader, Z_SQLs))
            {
                do
                {
                    reader.MoveToContent();
                    // Exit the loop for End-Element "SQLs"
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_SQLs))
                    {
                        break;
                    }

                    if (reader.IsStartElement(Z_SQL))
                    {
                        WorkloadSQL outSQL;
                        Read(reader, out outSQL);
                        aSQLs.Add(outSQL);
                    }
                } while (reader.Read());
            }
        }
   
        /// <summary>
        /// Reads one SQL: id, statement type and classification type from attributes, texts, plans,
        /// key, info and stat dictionaries, references to its object and batch, and classification
        /// data. The Set writer emits self-closing SQL tags with only an id, which the flag below
        /// detects to stop after the attributes.
        /// </summary>
        private static void Read(XmlReader reader, out WorkloadSQL outSQL)
        {
            bool isEmptyElement = false;
            outSQL = null;
            if (TBaseXMLOperator.gotoNode(reader, Z_SQL))
            {
                outSQL = new WorkloadSQL();
                do
                {
                    // Exit the loop for End-Element "SQL"
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_SQL)) break;
                    reader.MoveToContent();

                    // The self-closing test runs on the SQL tag before the attributes are visited;
                    // once the reader sits on an attribute, IsEmptyElement no longer reports the
                    // element.
                    if (reader.IsEmptyElement && reader.Name == Z_SQL)
                    {
                        isEmptyElement = true;
                    }

                    if (reader.IsStartElement(Z_SQL))
                    {
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_id)
                            {
                                outSQL.ID = reader.Value;
                            }
                            else if (reader.Name == Z_type)
                            {
                                outSQL.SQLType = reader.Value.StringToSQLStatementType();
                            }
                            else if (reader.Name == Z_ClassifiedSQLType)
                            {
                                outSQL.ClassificationType = Classification.ToClassificationType(reader.Value);
                            }
                        }
                    }
                    else if (reader.IsStartElement(Z_SQLTextShort))
                    {
                        outSQL.SQLTextShort = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_SQLText))
                    {
                        outSQL.SQLText = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_Plan))
                    {
                        // Plan and ActualPlan wrap an ExplainPlan subtree and XMLPlan wraps a
                        // ShowPlanXML subtree; gotoNode moves to that inner element and the whole
                        // subtree is kept as a string, not parsed into objects.
                        TBaseXMLOperator.gotoNode(reader, Z_ExplainPlan);
                        outSQL.ParsedExplainPlan = TBaseXMLOperator.readNodeTreeString(reader);
                    }
                    else if (reader.IsStartElement(Z_ActualPlan))
                    {
                        TBaseXMLOperator.gotoNode(reader, Z_ExplainPlan);
                        outSQL.ActualExplainPlan = TBaseXMLOperator.readNodeTreeString(reader);
                    }
                    else if (reader.IsStartElement(Z_XMLPlan))
                    {
                        TBaseXMLOperator.gotoNode(reader, Z_ShowPlanXML);
                        outSQL.XMLPlan = TBaseXMLOperator.readNodeTreeString(reader);
                    }
                    else if (reader.IsStartElement(Z_SQLKey))
                    {
                        Dictionary<string, string> SQLKeys;
                        Read(reader, out SQLKeys, Z_SQLKey);
                        outSQL.SQLKeyList = SQLKeys;
                    }
                    else if (reader.IsStartElement(Z_SQLInfo))
                    {
                        Dictionary<string, string> SQLInfos;
                        Read(reader, out SQLInfos, Z_SQLInfo);
                        outSQL.SQLInfoList = SQLInfos;
                    }
                    else if (reader.IsStartElement(Z_ActualStat))
                    {
                        Dictionary<string, StatInfo> Stats;
                        Read(reader, out Stats, Z_ActualStat);
                        outSQL.SQLActaulStatList = Stats;
                    }
                    else if (reader.IsStartElement(Z_RefDBObjectID))
                    {
                        outSQL.RefObjectID = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_RefDBObjectName))
                    {
                        outSQL.RefObjectName = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_RefDBObjectType))
                    {
                        outSQL.RefObjectType = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_RefBatchSQLID))
                    {
                        outSQL.RefBatchID = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_RefBatchSQLTextShort))
                    {
                        outSQL.RefBatchSQLTextShort = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(C_Classification.Rule) ||
                             reader.IsStartElement(C_Classification.SQLClassification))
                    {
                        // Rule and SQLClassification elements both feed the same Classification
                        // object, created on first need, so data from several such elements is
                        // combined through FillDataFromXML.
                        if (outSQL.Classification == null)
                        {
                            outSQL.Classification = new Classification();
                        }
                        outSQL.Classification.FillDataFromXML(TBaseXMLOperator.readNodeTreeString(reader));
                    }
                } while (!isEmptyElement && reader.Read());
                // The Classification is linked to the SQL's id after all parts are read, and only
                // when some classification element was present.
                if (outSQL.Classification != null)
                    outSQL.Classification.SQLID = outSQL.ID;
            }
        }

        /// <summary>
        /// Turns Stat children into name to StatInfo, with the value parsed by
        /// TryParseDoubleWithConversion and the name used as both StatName and DisplayName.
        /// Nameless stats are skipped, and a repeated name keeps the last. The container name is a
        /// parameter, so the same code serves ActualStat and any other stat block, and that name
        /// defines where the scan ends.
        /// </summary>
        private static void Read(XmlReader reader, out Dictionary<string, StatInfo> aAllStats, string aXMLNode)
        {
            aAllStats = new Dictionary<string, StatInfo>();
            if (TBaseXMLOperator.gotoNode(reader, aXMLNode))
            {
                do
                {
                    //Exit the loop for End-Element aXMLNode such as <ActualStat/>
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == aXMLNode) break;

                    reader.MoveToContent();// We found the end of current tag("/>")

                    if (reader.IsStartElement(Z_Stat))
                    {
                        string statName = reader.GetAttribute(Z_Name);

                        if (!string.IsNullOrEmpty(statName))
                        {
                            double value = TBaseCommon.TryParseDoubleWithConversion(TBaseXMLOperator.readNodeValue(reader));

                            StatInfo stateObj = new StatInfo();
                            aAllStats[statName] = stateObj;
                            stateObj.StatName = statName;
                            stateObj.DisplayName = statName;
                            stateObj.Value = value;
                        }
                    }

                } while (reader.Read());
            }
        }

        /// <summary>
        /// String-valued variant used for SQLKey and SQLInfo blocks: it also reads Stat children,
        /// but keeps the text, passed through FormatStatsValue.
        /// </summary>
        private static void Read(XmlReader reader, out Dictionary<string, string> aAllStats, string aXMLNode)
        {
            aAllStats = new Dictionary<string, string>();
            if (TBaseXMLOperator.gotoNode(reader, aXMLNode))
            {
                do
                {
                    //Exit the loop for End-Element aXMLNode such as <ActualStat/>
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == aXMLNode) break;

                    reader.MoveToContent();// We found the end of current tag("/>")

                    if (reader.IsStartElement(Z_Stat))
                    {
                        string statName = reader.GetAttribute(Z_Name);

                        if (!string.IsNullOrEmpty(statName))
                        {
                            aAllStats[statName] = FormatStatsValue(statName, TBaseXMLOperator.readNodeValue(reader));
                        }
                    }

                } while (reader.Read());
            }
        }

        /// <summary>
        /// Only total_rows, last_rows, min_rows and max_rows are reformatted, matched
        /// case-sensitively, and only when the text is a whole number within long range. With n0
        /// and the current culture, 1234567 becomes 1,234,567 where commas group digits. Decimal
        /// text such as 12.5, and every other stat, come back unchanged.
        /// </summary>
        private static string FormatStatsValue(string aStatName, string aOrgValue)
        {
            if (aStatName.Equals(Z_total_rows) || aStatName.Equals(Z_last_rows) ||
                aStatName.Equals(Z_min_rows) || aStatName.Equals(Z_max_rows))
            {
                long longValue;
                if (long.TryParse(aOrgValue, out longValue))
                {
                    return longValue.ToString("n0");
                }
                else
                {
                    return aOrgValue;
                }
            }

            return aOrgValue;
        }

        /// <summary>
        /// Fills an existing SQLCounters from its child elements; each uses int.Parse, so empty or
        /// non-numeric text throws FormatException and out-of-range numbers throw
        /// OverflowException. Children that are absent leave their counters unchanged.
        /// </summary>
        private static void Read(XmlReader reader, SQLCounters outSQLCounters)
        {
            if (TBaseXMLOperator.gotoNode(reader, Z_SQLCounters))
            {
                do
                {
                    // Exit the loop for End-Element "SQLCounters"
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_SQLCounters))
                    {
                        break;
                    }

                    reader.MoveToContent(); // We found the end of current tag("/>")

                    if (reader.IsStartElement(Z_ALL))
                    {
                        outSQLCounters.ALL = int.Parse(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_UsedSelect))
                    {
                        outSQLCounters.SelectNum = int.Parse(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_UsedInsert))
                    {
                        outSQLCounters.InsertNum = int.Parse(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_UsedUpdate))
                    {
                        outSQLCounters.UpdateNum = int.Parse(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_UsedDelete))
                    {
                        outSQLCounters.DeleteNum = int.Parse(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_UsedMerge))
                    {
                        outSQLCounters.MergeNum = int.Parse(TBaseXMLOperator.readNodeValue(reader));
                    }

                } while (reader.Read());
            }
        }

        /// <summary>
        /// Returns null when ClassificationCounter is missing; otherwise each of All, Problematic,
        /// Complex, Simple and Invalid that appears is parsed with int.Parse, which throws on
        /// non-numeric text.
        /// </summary>
        private static void Read(XmlReader reader, out ClassificationTypeCounter outCounter)
        {
            outCounter = null;
            if (TBaseXMLOperator.gotoNode(reader, Z_ClassificationCounter))
            {
                outCounter = new ClassificationTypeCounter();
                do
                {
                    // Exit the loop for End-Element "ClassificationCounter"
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_ClassificationCounter))
                    {
                        break;
                    }

                    reader.MoveToContent(); // We found the end of current tag("/>")

                    if (reader.IsStartElement(Z_ClassAll))
                    {
                        outCounter.All = int.Parse(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_ClassProblematic))
                    {
                        outCounter.Problematic = int.Parse(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_ClassComplex))
                    {
                        outCounter.Complex = int.Parse(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_ClassSimple))
                    {
                        outCounter.Simple = int.Parse(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_ClassInvalid))
                    {
                        outCounter.Invalid = int.Parse(TBaseXMLOperator.readNodeValue(reader));
                    }

                } while (reader.Read());
            }
        }

        /// <summary>
        /// Rebuilds a CriteriaValueList from KeyValue pairs. Key must name a CriteriaValueType
        /// exactly or Enum.Parse throws; Value is kept only for TotalRows, converted with
        /// Convert.ToInt32, and a pair whose value stays null is not stored. Key must precede
        /// Value, as the writer emits them, because the switch uses the type already read.
        /// </summary>
        private static void Read(XmlReader reader, out CriteriaValueList outValueList)
        {
            outValueList = null;
            if (TBaseXMLOperator.gotoNode(reader, Z_KeyValues))
            {
                outValueList = new CriteriaValueList();
                do
                {
                    //Exit the loop for End-Element "KeyValues"
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_KeyValues) break;
                    reader.MoveToContent();

                    if (reader.IsStartElement(Z_KeyValue))
                    {
                        CriteriaValueType type = CriteriaValueType.None;
                        object value = null;
                        do
                        {
                            //Exit the loop for End-Element "KeyValue"
                            if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_KeyValue) break;
                            reader.MoveToContent();
                            if (reader.IsStartElement(Z_Key))
                            {
                                type = (CriteriaValueType)Enum.Parse(typeof(CriteriaValueType), TBaseXMLOperator.readNodeValue(reader));
                            }
                            else if (reader.IsStartElement(Z_Value))
                            {
                                switch (type)
                                {
                                    case CriteriaValueType.TotalRows:
                                        //extract values
                                        value = Convert.ToInt32(TBaseXMLOperator.readNodeValue(reader));
                                        break;
                                    default:
                                        break;
                                }
                            }
                        } while (reader.Read());
                        // Pairs of any other type, or with None as their key, are dropped here
                        // even though the writer stored them.
                        if (type != CriteriaValueType.None && value != null)
                        {
                            outValueList.SetValue(type, value);
                        }
                    }
                } while (reader.Read());
            }
        }
        //==============================================================================
        private static void ReadSourceProfile(XmlReader reader, Set refSet)
        {
            // Copies the source connection profile, database, schema and password into the Set,
            // storing empty text as null so that an empty element and a missing one give the same
            // result.
            if (TBaseXMLOperator.gotoNode(reader, Z_SourceConnectionProfile))
            {
                do
                {
                    // Exit the loop for End-Element "SourceConnectionProfile"
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_SourceConnectionProfile))
                    {
                        break;
                    }
                    reader.MoveToContent(); // We found the end of current tag("/>")

                    if (reader.IsStartElement(Z_ConnectionProfile))
                    {
                        string connStr = TBaseXMLOperator.readNodeValue(reader);
                        refSet.SourceConnectioonProfile = (!string.IsNullOrEmpty(connStr)) ? connStr : null;
                    }
                    else if (reader.IsStartElement(Z_Database))
                    {
                        string database = TBaseXMLOperator.readNodeValue(reader);
                        refSet.SourceDatabase = (!string.IsNullOrEmpty(database)) ? database : null;
                    }
                    else if (reader.IsStartElement(Z_Schema))
                    {
                        string schema = TBaseXMLOperator.readNodeValue(reader);
                        refSet.SourceSchema = (!string.IsNullOrEmpty(schema)) ? schema : null;
                    }
                    else if (reader.IsStartElement(Z_PassWord))
                    {
                        string password = TBaseXMLOperator.readNodeValue(reader);
                        refSet.SourcePassWord = (!string.IsNullOrEmpty(password)) ? password : null;
                    }

                } while (reader.Read());
            }
        }
        /// <summary>
        /// Same as ReadSourceProfile, for OriginalConnectionProfile and the Set's Original
        /// properties.
        /// </summary>
        private static void ReadOriginalProfile(XmlReader reader, Set refSet)
        {
            if (TBaseXMLOperator.gotoNode(reader, Z_OriginalConnectionProfile))
            {
                do
                {
                    // Exit the loop for End-Element "OriginalConnectionProfile"
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_OriginalConnectionProfile))
                    {
                        break;
                    }
                    reader.MoveToContent(); // We found the end of current tag("/>")

                    if (reader.IsStartElement(Z_ConnectionProfile))
                    {
                        string connStr = TBaseXMLOperator.readNodeValue(reader);
                        refSet.OriginalConnecitonProfile = (!string.IsNullOrEmpty(connStr)) ? connStr : null;
                    }
                    else if (reader.IsStartElement(Z_Database))
                    {
                        string database = TBaseXMLOperator.readNodeValue(reader);
                        refSet.OriginalDatabase = (!string.IsNullOrEmpty(database)) ? database : null;
                    }
                    else if (reader.IsStartElement(Z_Schema))
                    {
                        string schema = TBaseXMLOperator.readNodeValue(reader);
                        refSet.OriginalSchema = (!string.IsNullOrEmpty(schema)) ? schema : null;
                    }
                    else if (reader.IsStartElement(Z_PassWord))
                    {
                        string password = TBaseXMLOperator.readNodeValue(reader);
                        refSet.OriginalPassWord = (!string.IsNullOrEmpty(password)) ? password : null;
                    }

                } while (reader.Read());
            }
        }

        /// <summary>
        /// Builds bare WorkloadSQL objects from the text of each child element; the list and child
        /// element names are parameters, and the list is empty when the list element is missing.
        /// </summary>
        private static void Read(XmlReader reader, out ObservableCollection<WorkloadSQL> outList, string aListStartNote, string aChildNote)
        {
            outList = new ObservableCollection<WorkloadSQL>();
            if (TBaseXMLOperator.gotoNode(reader, aListStartNote))
            {
                do
                {
                    // Exit the loop for the list End-Element
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == aListStartNote)
                        break;

                    reader.MoveToContent();
                    if (reader.IsStartElement(aChildNote))
                    {
                        string sqlID = TBaseXMLOperator.readNodeValue(reader);
                        outList.Add(new WorkloadSQL(sqlID));
                    }
                } while (reader.Read());
            }
        }

        //================================== PUBLIC INTERFACE ==============================
        public static void Read(string aXML, out ObservableCollection<Set> outSets)
        {
            // Parses a Sets document into a collection, or null when there is no Sets element. The
            // inner while relies on the single-set reader stopping on the next Set start tag, so
            // consecutive sets are consumed without the outer Read call stepping past one of them.
            using (StringReader stringReader = new StringReader(aXML))
            {
                using (XmlReader reader = XmlReader.Create(stringReader, TSQLSvrCommonXml.ReaderSettings))
                {
                    if (TBaseXMLOperator.gotoNode(reader, Z_Sets))
                    {
                        outSets = new ObservableCollection<Set>();
                        do
                        {
                            //Exit the loop for End-Element "Z_Sets"
                            if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_Sets) break;
                            reader.MoveToContent();

                            while (reader.IsStartElement(Z_Set))
                            {
                                Set newSet;
                                Read(reader, out newSet);
                                outSets.Add(newSet);
                            }
                        } while (reader.Read());
                    }
                    else
                    {
                        outSets = null;
                    }
                }
            }
        }
        //==============================================================================
        public static void Read(string aXML, out ObservableCollection<Group> outGroups)
        {

            // Parses a Servers document into Groups, or null when there is no Servers element;
            // each Server is read up to its own end tag.
            using (StringReader stringReader = new StringReader(aXML))
            {
                using (XmlReader reader = XmlReader.Create(stringReader, TSQLSvrCommonXml.ReaderSettings))
                {
                    if (TBaseXMLOperator.gotoNode(reader, Z_Servers))
                    {
                        outGroups = new ObservableCollection<Group>();
                        do
                        {
                            // Exit the loop for End-Element "Servers"
                            if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_Servers) break;
                            reader.MoveToContent();
                            if (reader.IsStartElement(Z_Server))
                            {
                                Group newGroup;
                                Read(reader, out newGroup);
                                outGroups.Add(newGroup);
                            }
                        } while (reader.Read());
                    }
                    else
                    {
                        outGroups = null;
                    }
                }
            }
        }
        //==============================================================================
        public static void Read(string aXML, out Set outSet)
        {
            // Reads only the first Set of a Sets document; outSet stays null when either element
            // is absent.
            outSet = null;

            using (StringReader stringReader = new StringReader(aXML))
            {
                using (XmlReader reader = XmlReader.Create(stringReader, TSQLSvrCommonXml.ReaderSettings))
                {
                    if (TBaseXMLOperator.gotoNode(reader, Z_Sets))
                    {
                        do
                        {
                            //Exit the loop for End-Element "Z_Sets"
                            if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_Sets) break;
                            reader.MoveToContent();
                            if (reader.IsStartElement(Z_Set))
                            {
                                Read(reader, out outSet);
                                // Reading stops at the first set; any later sets in the text are
                                // ignored.
                                break;
                            }
                        } while (reader.Read());
                    }
                }
            }
        }
        public static void Read(string aXML, out CriteriaValueList outValueList)
        {
            // Locates the first Set, then reads the KeyValues inside it; the Set's id and source
            // profile that the matching writer emits are not read back. outValueList stays null
            // when Sets, Set or KeyValues is missing.
            outValueList = null;

            using (StringReader stringReader = new StringReader(aXML))
            {
                using (XmlReader reader = XmlReader.Create(stringReader, TSQLSvrCommonXml.ReaderSettings))
                {
                    if (TBaseXMLOperator.gotoNode(reader, Z_Sets))
                    {
                        do
                        {
                            //Exit the loop for End-Element "Z_Sets"
                            if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_Sets) break;
                            reader.MoveToContent();
                            if (reader.IsStartElement(Z_Set))
                            {
                                Read(reader, out outValueList);
                                break;
                            }
                        } while (reader.Read());
                    }
                }
            }
        }
        //==============================================================================
        public static string Write(Set aSet)
        {
            // Wraps one set in a Sets root, so the text can be read back by either Read(string,
            // out Set) or the collection reader. The lock covers writer creation and use, because
            // every writer here shares TSQLSvrCommonXml.WriterSettings.
            StringBuilder xmlString;
            lock (TSQLSvrCommonXml.WriterSettings)
            {
                xmlString = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(xmlString, TSQLSvrCommonXml.WriterSettings))
                {
                    // Start Root Node
                    writer.WriteStartDocument();
                    writer.WriteStartElement(Z_Sets);
                    Write(writer, aSet);
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    // End Root Node
                }
            }
            return xmlString.ToString();
        }
        /// <summary>
        /// Same as the single-set form, with every set written in order under one Sets root.
        /// </summary>
        public static string Write(ObservableCollection<Set> aSets)
        {
            StringBuilder xmlString;
            lock (TSQLSvrCommonXml.WriterSettings)
            {
                xmlString = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(xmlString, TSQLSvrCommonXml.WriterSettings))
                {
                    // Start Root Node
                    writer.WriteStartDocument();
                    writer.WriteStartElement(Z_Sets);
                    foreach (Set set in aSets)
                    {
                        Write(writer, set);
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    // End Root Node
                }
            }
            return xmlString.ToString();
        }

        /// <summary>
        /// Writes the value list as a Set inside a Sets root, the shape Read(string, out
        /// CriteriaValueList) looks for.
        /// </summary>
        public static string Write(CriteriaValueList aValueList)
        {
            StringBuilder xmlString;
            lock (TSQLSvrCommonXml.WriterSettings)
            {
                xmlString = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(xmlString, TSQLSvrCommonXml.WriterSettings))
                {
                    // Start Root Node
                    writer.WriteStartDocument();
                    writer.WriteStartElement(Z_Sets);
                    Write(writer, aValueList);
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    // End Root Node
                }
            }
            return xmlString.ToString();
        }

        /// <summary>
        /// Writes SQL Profiler criteria inside CollectCriteria: each TraceFile or TraceTable source
        /// as a SourceItem with its type and error attributes, other source types skipped, then the
        /// filter tree.
        /// </summary>
        internal static void Write(XmlWriter _writer, SQLProfilerCriteria sQLProfilerCriteria)
        {
            _writer.WriteStartElement(Z_CollectCriteria);
            _writer.WriteStartElement(Z_TraceSource);
            foreach (TraceSource item in sQLProfilerCriteria.TraceSources)
            {
                switch (item.SourceType)
                {
                    case TraceSourceType.TraceFile:
                        _writer.WriteStartElement(Z_SourceItem);
                        _writer.WriteAttributeString(Z_Type, item.SourceType.ToString());
                        _writer.WriteAttributeString(Z_ErrorType, item.ErrorType.ToString());
                        TBaseXMLOperator.WriteNode(_writer, Z_Name, item.SourcePath);

                        _writer.WriteEndElement();
                        break;
                    case TraceSourceType.TraceTable:
                        _writer.WriteStartElement(Z_SourceItem);
                        _writer.WriteAttributeString(Z_Type, item.SourceType.ToString());
                        _writer.WriteAttributeString(Z_ErrorType, item.ErrorType.ToString());
                        TBaseXMLOperator.WriteNode(_writer, Z_ConnectionProfile, item.ConnectionProfile);
                        TBaseXMLOperator.WriteNode(_writer, Z_Name, item.TraceTableName);
                        TBaseXMLOperator.WriteNode(_writer, Z_Schema, item.SchemaName);
                        TBaseXMLOperator.WriteNode(_writer, Z_Database, item.DatabaseName);
                        _writer.WriteEndElement();
                        break;
                    default:
                        break;
                }
            }
            // WriteFullEndElement keeps an explicit TraceSource end tag even with no sources,
            // which the reader's TraceSource loop needs because it ends only on an end tag.
            _writer.WriteFullEndElement();//Child Collection

            // Filter is written only when there are at least two criteria, a root plus a child.
            // The root, found with SingleOrDefault, which throws when several items are marked
            // root, becomes the Operator; every item with IsRootNood false becomes an
            // OperatorGroup, and items whose IsRootNood is null are written as neither.
            if (sQLProfilerCriteria.FilterCriteria != null && sQLProfilerCriteria.FilterCriteria.Count > 1)
            {
                _writer.WriteStartElement(Z_Filter);
                var rootItem = sQLProfilerCriteria.FilterCriteria.Where(dmFilter => dmFilter.IsRootNood == (bool?)true).SingleOrDefault();
                if (rootItem != null)
                {
                    _writer.WriteStartElement(Z_Operator);
                    // Action and operator name and type are written as enum names converted from
                    // their display names, so the reader's FilterCriteria constructors receive
                    // those enum names rather than display text.
                    _writer.WriteAttributeString(Z_Action, rootItem.ActionName.DisplayName.StringToOperator().ToString());
                    foreach (FilterCriteria item in sQLProfilerCriteria.FilterCriteria)
                    {
                        if (item.IsRootNood == (bool?)false)
                        {
                            _writer.WriteStartElement(Z_OperatorGroup);

                            _writer.WriteStartElement(Z_OperatorName);
                            _writer.WriteAttributeString(Z_value, item.OperatorName.DisplayName.StringToOperatorName().ToString());
                            _writer.WriteEndElement();

                            _writer.WriteStartElement(Z_OperatorType);
                            _writer.WriteAttributeString(Z_value, item.OperatorType.DisplayName.StringToOperatorType().ToString());
                            _writer.WriteEndElement();

                            _writer.WriteStartElement(Z_OperatorValue);
                            _writer.WriteAttributeString(Z_value, item.OperatorValue);
                            _writer.WriteEndElement();

                            _writer.WriteEndElement();
                        }
                    }
                    _writer.WriteEndElement();
                }
                _writer.WriteEndElement();
            }
            _writer.WriteEndElement();

        }


        /// <summary>
        /// Writes plan-cache criteria in the layout ReadPlanCacheCriteria expects: DatabaseFilter,
        /// Databases with one Database per entry and a full end tag, NumberOfSQLFilter, TotalRows,
        /// RetrieveRows and RetrieveRowsBy.
        /// </summary>
        public static void Write(XmlWriter _writer, PlanCacheCriteria aCriteria)
        {
            _writer.WriteStartElement(Z_CollectCriteria);
            TBaseXMLOperator.WriteNode(_writer, Z_DatabaseFilter, aCriteria.DatabaseFilter.ToString());

            _writer.WriteStartElement(Z_Databases);
            foreach (CriteriaDatabase db in aCriteria.DatabaseList)
            {
                _writer.WriteStartElement(Z_Database);
                _writer.WriteAttributeString(Z_Name, db.Database);
                _writer.WriteAttributeString(Z_Include, db.Include.ToString());
                _writer.WriteEndElement();
            }
            _writer.WriteFullEndElement();//Child Collection

            TBaseXMLOperator.WriteNode(_writer, Z_NumberOfSQLFilter, aCriteria.NumberOfSQLFilter.ToString());
            TBaseXMLOperator.WriteNode(_writer, Z_TotalRows, aCriteria.TotalRows.ToString(), false);
            TBaseXMLOperator.WriteNode(_writer, Z_RetrieveRows, aCriteria.RetrieveRows.ToString(), false);
            TBaseXMLOperator.WriteNode(_writer, Z_RetrieveRowsBy, aCriteria.RetrieveRowsBy);

            _writer.WriteEndElement();
        }

        /// <summary>
        /// Writes all groups under a Servers root, the shape Read(string, out
        /// ObservableCollection&lt;Group&gt;) expects.
        /// </summary>
        public static string Write(ObservableCollection<Group> aGroups)
        {
            StringBuilder xmlString;
            lock (TSQLSvrCommonXml.WriterSettings)
            {
                xmlString = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(xmlString, TSQLSvrCommonXml.WriterSettings))
                {
                    // Start Root Node
                    writer.WriteStartDocument();
                    writer.WriteStartElement(Z_Servers);
                    foreach (Group aGroup in aGroups)
                    {
                        Write(writer, aGroup);
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    // End Root Node
                }
            }
            return xmlString.ToString();
        }
        //==============================================================================
        private static void Write(XmlWriter _Writer, Group aGroup)
        {
            //Group
            _Writer.WriteStartElement(Z_Server);

            //Group attribute
            if (!string.IsNullOrEmpty(aGroup.ID))
            {
                // Only non-empty values are written. The reader derives login, database and auth
                // mode from ConnectionProfile again, and no GroupCounter is written here.
                _Writer.WriteAttributeString(Z_id, aGroup.ID);
            }
            // None is implied when the attribute is absent, so it is not written.
            if (aGroup.LoadGroupSetType != SourceType.None)
            {
                _Writer.WriteAttributeString(Z_SType, aGroup.LoadGroupSetType.ToString());
            }

            //Group.Server
            if (!string.IsNullOrEmpty(aGroup.ServerName))
            {
                TBaseXMLOperator.WriteNode(_Writer, Z_ServerName, aGroup.ServerName);
            }

            //Group.ConnectProfile
            if (!string.IsNullOrEmpty(aGroup.ConnecitonProfile))
            {
                TBaseXMLOperator.WriteNode(_Writer, Z_ConnectionProfile, aGroup.ConnecitonProfile);

            }

            _Writer.WriteEndElement();//Group

        }
        //==============================================================================
        private static void Write(XmlWriter _Writer, Set aSet)
        {
            //Set
            _Writer.WriteStartElement(Z_Set);
            //Set attributes
            if (!string.IsNullOrEmpty(aSet.ID))
            {
                // Attributes go on the start tag before any child, so the reader knows the source
                // type before it reaches CollectCriteria. OutDated and FSUIAction are not written
                // here.
                _Writer.WriteAttributeString(Z_id, aSet.ID);
            }
            // None is the implied state when status is absent.
            if (aSet.State != SetState.None)
            {
                _Writer.WriteAttributeString(Z_status, aSet.State.ToString());
            }

            //Set.SetListType
            if (aSet.SSourceType != SourceType.None)
            {
                _Writer.WriteAttributeString(Z_SType, aSet.SSourceType.ToString());
            }

            //Set.SourceProfile
            //*********************
            if (!string.IsNullOrEmpty(aSet.SourceConnectioonProfile))
            {
                // The profile block appears only with a non-empty connection profile; inside it
                // database, schema and password are each written only when non-empty, and
                // ReadSourceProfile turns absent values back into null.
                _Writer.WriteStartElement(Z_SourceConnectionProfile);
                TBaseXMLOperator.WriteNode(_Writer, Z_ConnectionProfile, aSet.SourceConnectioonProfile);
                if (!string.IsNullOrEmpty(aSet.SourceDatabase))
                {
                    TBaseXMLOperator.WriteNode(_Writer, Z_Database, aSet.SourceDatabase);
                }
                if (!string.IsNullOrEmpty(aSet.SourceSchema))
                {
                    TBaseXMLOperator.WriteNode(_Writer, Z_Schema, aSet.SourceSchema);
                }
                if (!string.IsNullOrEmpty(aSet.SourcePassWord))
                {
                    TBaseXMLOperator.WriteNode(_Writer, Z_PassWord, aSet.SourcePassWord);
                }
                _Writer.WriteEndElement();//SourceProfile
            }

            //Set.OrginalProfile
            //*********************
            if (!string.IsNullOrEmpty(aSet.OriginalConnecitonProfile))
            {
                _Writer.WriteStartElement(Z_OriginalConnectionProfile);
                TBaseXMLOperator.WriteNode(_Writer, Z_ConnectionProfile, aSet.OriginalConnecitonProfile);
                if (!string.IsNullOrEmpty(aSet.OriginalDatabase))
                {
                    TBaseXMLOperator.WriteNode(_Writer, Z_Database, aSet.OriginalDatabase);
                }
                if (!string.IsNullOrEmpty(aSet.OriginalSchema))
                {
                    TBaseXMLOperator.WriteNode(_Writer, Z_Schema, aSet.OriginalSchema);
                }
                if (!string.IsNullOrEmpty(aSet.OriginalPassWord))
                {
                    TBaseXMLOperator.WriteNode(_Writer, Z_PassWord, aSet.OriginalPassWord);
                }
                _Writer.WriteEndElement();//OrginalProfile
            }

            if (aSet.Criteria != null)
            {
                // The criteria object writes its own CollectCriteria element; on load the parser
                // for it is chosen from the FSType attribute written above.
                aSet.Criteria.Write(_Writer);
            }

            //Set.SQLs
            if (aSet.SQLs.HasElement())
            {
                // SQLs, batches and objects are stored as id-only entries; the detailed SQL data
                // that the readers can parse is not written here.
                Write(_Writer, aSet.SQLs);
            }

            //Set.Batchs
            if (aSet.Batchs.HasElement())
            {
                Write(_Writer, aSet.Batchs);
            }

            //Set.DBObjs
            if (aSet.DBObjs.HasElement())
            {
                Write(_Writer, aSet.DBObjs);
            }

            if (aSet.DataTypes != null && aSet.DataTypes.Count>0)
            {
                Write(_Writer,aSet.DataTypes);
            }

             //Set.ChartOption
            if (aSet.SetChartOptionDictionary != null && aSet.SetChartOptionDictionary.Count > 0)
            {
                // Chart settings are written only when at least one page has an entry.
                Write(_Writer, aSet.SetChartOptionDictionary);
            }

            //Set.ClassificationFilterSettings
            if (aSet.ClassificationFilterSettings != null && aSet.ClassificationFilterSettings.ClassificationSummary != null && aSet.ClassificationFilterSettings.ClassificationSummary.Count > 0)
            {
                // Classification filter settings are written only when the classification list is
                // non-empty, which also keeps the ClassificationList element inside them from
                // being self-closing.
                Write(_Writer, aSet.ClassificationFilterSettings);
            }
            //Set.DashboardGroupOption
            if (aSet.DashboardSearchSummary!= null && aSet.DashboardSearchSummary.DashboardGroupOptionDict.Count > 0)
            {
                // DashboardGroupOptionDict is dereferenced once DashboardSearchSummary is
                // non-null, so it must not be null itself.
                Write(_Writer, aSet.DashboardSearchSummary.DashboardGroupOptionDict);
            }

            if (!string.IsNullOrWhiteSpace(aSet.SetName))
            {
                // Name is written last; the Set reader accepts children in any order.
                TBaseXMLOperator.WriteNode(_Writer, Z_Name, aSet.SetName);
            }
           

            _Writer.WriteEndElement();//Set
        }

        /// <summary>
        /// Writes the settings wrapper, an inner ClassificationOptionSetting, four display modes as
        /// CDATA, the FilterSetting type, one self-closing Classification per summary and the
        /// RuleList.
        /// </summary>
        private static void Write(XmlWriter _Writer, ClassificationFilterSettings aFilterSettings)
        {
            _Writer.WriteStartElement(Z_ClassificationFilterSettings);
            _Writer.WriteStartElement(Z_ClassificationFilterSetting);

            _Writer.WriteStartElement(Z_DetailGridObjectDisplayMode);
            _Writer.WriteCData(aFilterSettings.DetailObjectGridDisplayMode.ToString());
            _Writer.WriteEndElement();

            _Writer.WriteStartElement(Z_DetailGridBatchDisplayMode);
            _Writer.WriteCData(aFilterSettings.DetailBatchGridDisplayMode.ToString());
            _Writer.WriteEndElement();

            _Writer.WriteStartElement(Z_StatisticGridDisplayMode);
            _Writer.WriteCData(aFilterSettings.StatisticGridDisplayMode.ToString());
            _Writer.WriteEndElement();

            _Writer.WriteStartElement(Z_ClassificationGridDisplayMode);
            _Writer.WriteCData(aFilterSettings.ClassificationGridDisplayMode.ToString());
            _Writer.WriteEndElement();

            _Writer.WriteStartElement(Z_FilterSetting);
            _Writer.WriteAttributeString(Z_Type, aFilterSettings.FilterType.ToString());
            _Writer.WriteEndElement();

            _Writer.WriteStartElement(Z_ClassificationList);
            foreach (var classicSummary in aFilterSettings.ClassificationSummary)
            {
                _Writer.WriteStartElement(Z_Classification);
                _Writer.WriteAttributeString(Z_type, classicSummary.ClassificationType.ToString());
                _Writer.WriteAttributeString(Z_IsSelected, classicSummary.IsSelected.ToString());
                _Writer.WriteEndElement();
            }
            _Writer.WriteEndElement();
            _Writer.WriteStartElement(Z_RuleList);
            // A set loaded without a RuleList has a null RuleSummary, written as an empty list.
            foreach (var ruleSummary in aFilterSettings.RuleSummary ?? Enumerable.Empty<RuleSummary>())
            {
                _Writer.WriteStartElement(Z_Rule);
                _Writer.WriteAttributeString(Z_RuleID, ruleSummary.RuleID);
                _Writer.WriteAttributeString(Z_IsSelected, ruleSummary.IsSelected.ToString());
                _Writer.WriteEndElement();
            }
            // RuleList gets a full end tag so an empty list still closes with an explicit end tag,
            // which the rule-list reader needs to stop its loop.
            _Writer.WriteFullEndElement();
            _Writer.WriteEndElement();
            _Writer.WriteEndElement();
        }

        /// <summary>
        /// The group key precedes IsGroupExpand and RowOptions nest inside their group; the reader
        /// relies on both when it creates and fills each entry.
        /// </summary>
        private static void Write(XmlWriter _Writer, Dictionary<DashboardGroupType, DashboardGroupOptionSetting> dictionary)
        {
            _Writer.WriteStartElement(Z_DashboardGroupOptions);
            foreach (DashboardGroupType groupType in dictionary.Keys)
            {
                _Writer.WriteStartElement(Z_DashboardGroupOption);
                _Writer.WriteAttributeString(Z_groupKey, groupType.ToString());
                _Writer.WriteAttributeString(Z_IsGroupExpand, dictionary[groupType].IsGroupExpand.ToString());
                if (dictionary[groupType].RowOptionSettingDict != null && dictionary[groupType].RowOptionSettingDict.Count > 0)
                {
                    Write(_Writer, dictionary[groupType].RowOptionSettingDict);
                }
                _Writer.WriteEndElement();
            }
            _Writer.WriteEndElement();
        }

        /// <summary>
        /// rowkey is written before IsRowExpand, because the reader creates the entry when it sees
        /// rowkey and only then sets the flag.
        /// </summary>
        private static void Write(XmlWriter _Writer, Dictionary<string, DashboardRowOptionSetting> dictionary)
        {
            _Writer.WriteStartElement(Z_RowOptions);
            foreach (string rowKey in dictionary.Keys)
            {
                _Writer.WriteStartElement(Z_RowOption);
                _Writer.WriteAttributeString(Z_rowkey, rowKey.ToString());
                _Writer.WriteAttributeString(Z_IsRowExpand, dictionary[rowKey].IsRowExpand.ToString());
                _Writer.WriteEndElement();
            }
            _Writer.WriteEndElement();
        }

        /// <summary>
        /// Writes one ChartOptionSetting per page with its Type attribute first and every value as
        /// CDATA text that the chart reader parses back by element name.
        /// </summary>
        private static void Write(XmlWriter _Writer, Dictionary<SummaryPage, ChartOptionSetting> chartOptionSettings)
        {
            _Writer.WriteStartElement(Z_ChartOptionSettings);
            foreach (SummaryPage type in chartOptionSettings.Keys)
            {
                _Writer.WriteStartElement(Z_ChartOptionSetting);
                _Writer.WriteAttributeString(Z_Type, type.ToString());

                _Writer.WriteStartElement(Z_ChartTopNSettingMode);
                _Writer.WriteCData(chartOptionSettings[type].ChartOptionTopNSettingMode.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartTopNSettingValue);
                _Writer.WriteCData(chartOptionSettings[type].ChartOptionTopNValue.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartCurrentConsumption);
                _Writer.WriteCData(TBaseCommon.DoubleToStrWithConversion(chartOptionSettings[type].ChartCurrentConsumption));
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartTopNPercentageValue);
                // Doubles use the conversion helper so that they round-trip through
                // TryParseDoubleWithConversion on read.
                _Writer.WriteCData(TBaseCommon.DoubleToStrWithConversion(chartOptionSettings[type].ChartOptionTopNPercentageValue));
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartOptionTopNConsumption);
                _Writer.WriteCData(TBaseCommon.DoubleToStrWithConversion(chartOptionSettings[type].ChartOptionTopNConsumption));
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartDisplaySQLRange);
                _Writer.WriteCData(chartOptionSettings[type].ChartOptionDisplaySQLRange.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartDisplaySQLNumber);
                _Writer.WriteCData(chartOptionSettings[type].ChartOptionDisplaySQLNumber.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartDisplayGoalName);
                _Writer.WriteCData(chartOptionSettings[type].DisplayGoalName);
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartOptionOneCheck);
                _Writer.WriteCData(chartOptionSettings[type].ChartOptionOneCheck.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartOptionTwoCheck);
                _Writer.WriteCData(chartOptionSettings[type].ChartOptionTwoCheck.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartOptionThreeCheck);
                _Writer.WriteCData(chartOptionSettings[type].ChartOptionThreeCheck.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartOptionFourCheck);
                _Writer.WriteCData(chartOptionSettings[type].ChartOptionFourCheck.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_SummaryGridDisplayMode);
                _Writer.WriteCData(chartOptionSettings[type].SummaryGridDisplayMode.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_DetailGridObjectDisplayMode);
                _Writer.WriteCData(chartOptionSettings[type].DetailGridDisplayMode.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_StatisticGridDisplayMode);
                _Writer.WriteCData(chartOptionSettings[type].StatisticGridDisplayMode.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteEndElement();//chartOption
            }
            _Writer.WriteEndElement();
        }

        /// <summary>
        /// Writes DataType entries with the node and each attributes that the Datatypes reader
        /// expects.
        /// </summary>
        private static void Write(XmlWriter _Writer, ObservableCollection<DataTypeInfo> observableCollection)
        {
            _Writer.WriteStartElement(Z_DataTypes);
            foreach (DataTypeInfo info in observableCollection)
            {
                _Writer.WriteStartElement(Z_DataType);
                _Writer.WriteAttributeString(Z_node, info.CurrentDataType.ToString());
                _Writer.WriteAttributeString(Z_each, info.NumOfEachReturn.ToString());
                _Writer.WriteEndElement();
            }
            _Writer.WriteEndElement();
        }

        /// <summary>
        /// Writes DashboardGroup elements, each with nested Row elements, straight into the
        /// caller's current element; no enclosing element is opened, so the caller supplies one.
        /// </summary>
        public static void Write(XmlWriter _Writer, IEnumerable<DashboardGroupModel> aDashboardGroupList)
        {
            foreach (DashboardGroupModel dashboardGroup in aDashboardGroupList)
            {
                _Writer.WriteStartElement(Z_DashboardGroup);
                _Writer.WriteAttributeString(Z_Type, dashboardGroup.GroupKey.ToString()); //GroupKey
                _Writer.WriteAttributeString(Z_IsExpanded, dashboardGroup.IsExpanded.ToString());
                if (dashboardGroup.RowSources.HasElement())
                {
                    foreach (DashboardRowModel dashboardRow in dashboardGroup.RowSources)
                    {
                        _Writer.WriteStartElement(Z_Row);
                        _Writer.WriteAttributeString(Z_Type, dashboardRow.RowKey.ToString());
                        _Writer.WriteAttributeString(Z_IsExpanded, dashboardRow.IsExpanded.ToString());
                        _Writer.WriteEndElement();
                    }
                }
                _Writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Only ids are written, each SQL as a self-closing SQL tag with an id attribute.
        /// </summary>
        private static void Write(XmlWriter _Writer, IEnumerable<WorkloadSQL> aSQLs)
        {
            //Set.SQLs
            _Writer.WriteStartElement(Z_SQLs);
            foreach (WorkloadSQL sql in aSQLs)
            {
                _Writer.WriteStartElement(Z_SQL);
                _Writer.WriteAttributeString(Z_id, sql.ID);
                _Writer.WriteEndElement();

            }
            _Writer.WriteEndElement();
        }

        /// <summary>
        /// Builds a STATEMENTS document with one STATEMENT per SQL: its text and the given parsing
        /// user as CDATA, then a fixed list of STAT entries. Five stats are written as 0 and Weight
        /// as 5; only Executions comes from the SQL's own stats.
        /// </summary>
        public static string Write(IEnumerable<WorkloadSQL> aSQLs, string aParsingUser)
        {
            StringBuilder xmlString;
            lock (TSQLSvrCommonXml.WriterSettings)
            {
                xmlString = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(xmlString, TSQLSvrCommonXml.WriterSettings))
                {
                    // Start Root Node
                    writer.WriteStartDocument();
                    writer.WriteStartElement(Z_STATEMENTS);
                    foreach (WorkloadSQL one in aSQLs)
                    {
                        writer.WriteStartElement(Z_STATEMENT);

                        writer.WriteStartElement(Z_SQLTEXT_H);
                        writer.WriteCData(one.SQLText);
                        writer.WriteEndElement();

                        writer.WriteStartElement(Z_PARSINGUSER);
                        writer.WriteCData(aParsingUser);
                        writer.WriteEndElement();

                        writer.WriteStartElement(Z_STATS);

                        writer.WriteStartElement(Z_STAT);
                        writer.WriteAttributeString(Z_name, Z_BufferGets);
                        writer.WriteAttributeString(Z_value, "0");
                        writer.WriteEndElement();

                        writer.WriteStartElement(Z_STAT);
                        writer.WriteAttributeString(Z_name, Z_BufferGetsPer);
                        writer.WriteAttributeString(Z_value, "0");
                        writer.WriteEndElement();

                        writer.WriteStartElement(Z_STAT);
                        writer.WriteAttributeString(Z_name, Z_DiskRead);
                        writer.WriteAttributeString(Z_value, "0");
                        writer.WriteEndElement();

                        writer.WriteStartElement(Z_STAT);
                        writer.WriteAttributeString(Z_name, Z_DiskReadPer);
                        writer.WriteAttributeString(Z_value, "0");
                        writer.WriteEndElement();

                        writer.WriteStartElement(Z_STAT);
                        writer.WriteAttributeString(Z_name, Z_ElapsedTime);
                        writer.WriteAttributeString(Z_value, "0");
                        writer.WriteEndElement();

                        writer.WriteStartElement(Z_STAT);
                        writer.WriteAttributeString(Z_name, Z_Executions);
                        // execution_count is preferred over Execution, and the value is the
                        // double's ToString. With neither stat present the Executions STAT has a
                        // name but no value attribute.
                        if (one.SQLActaulStatList.ContainsKey(Z_Execution_count))
                        {
                            writer.WriteAttributeString(Z_value, one.SQLActaulStatList[Z_Execution_count].Value.ToString());
                        }
                        else if (one.SQLActaulStatList.ContainsKey(Z_Execution))
                        {
                            writer.WriteAttributeString(Z_value, one.SQLActaulStatList[Z_Execution].Value.ToString());
                        }
                        writer.WriteEndElement();

                        writer.WriteStartElement(Z_STAT);
                        writer.WriteAttributeString(Z_name, Z_Weight);
                        writer.WriteAttributeString(Z_value, "5");
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    // End Root Node
                }
            }
            return xmlString.ToString();
        }

        /// <summary>
        /// Batches are written as id-only self-closing tags, like SQLs.
        /// </summary>
        private static void Write(XmlWriter _Writer, IEnumerable<BatchSQL> aBatchs)
        {
            //Set.Batchs
            _Writer.WriteStartElement(Z_BatchSQLs);
            foreach (BatchSQL batch in aBatchs)
            {
                _Writer.WriteStartElement(Z_BatchSQL);
                _Writer.WriteAttributeString(Z_id, batch.ID);
                _Writer.WriteEndElement();

            }
            _Writer.WriteEndElement();
        }

        /// <summary>
        /// Database objects are written as id-only self-closing tags, like SQLs and batches.
        /// </summary>
        private static void Write(XmlWriter _Writer, IEnumerable<DBObject> aObjects)
        {
            //Set.DBObjs
            _Writer.WriteStartElement(Z_DBObjects);
            foreach (DBObject dbObj in aObjects)
            {
                _Writer.WriteStartElement(Z_DBObject);
                _Writer.WriteAttributeString(Z_id, dbObj.ID);
                _Writer.WriteEndElement();

            }
            _Writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the Set id and source profile when present, then one KeyValue per value with Key
        /// as the enum name and Value from ToString; the reader converts only TotalRows values
        /// back.
        /// </summary>
        private static void Write(XmlWriter _Writer, CriteriaValueList aValueList)
        {
            _Writer.WriteStartElement(Z_Set);
            if (!string.IsNullOrEmpty(aValueList.SetID))
            {
                _Writer.WriteAttributeString(Z_id, aValueList.SetID);
            }
            if (!string.IsNullOrEmpty(aValueList.SetConnectionProfile))
            {
                _Writer.WriteStartElement(Z_SourceConnectionProfile);
                TBaseXMLOperator.WriteNode(_Writer, Z_ConnectionProfile, aValueList.SetConnectionProfile);
                _Writer.WriteEndElement();
            }

            _Writer.WriteStartElement(Z_KeyValues);
            foreach (KeyValuePair<CriteriaValueType, object> kv in aValueList.GetValues())
            {
                _Writer.WriteStartElement(Z_KeyValue);
                TBaseXMLOperator.WriteNode(_Writer, Z_Key, kv.Key.ToString());
                TBaseXMLOperator.WriteNode(_Writer, Z_Value, kv.Value.ToString());
                _Writer.WriteEndElement();
            }
            _Writer.WriteEndElement();
            _Writer.WriteEndElement();
        }
        /// <summary>
        /// Reformats any XML string: it is loaded into an XmlDocument with XmlResolver set to null,
        /// so no external resources are resolved, then written back indented. Invalid XML makes
        /// LoadXml throw XmlException. The finally block closes the XmlTextWriter even if writing
        /// fails.
        /// </summary>
        public static string FormatXml(string sUnformattedXml)
        {
            XmlDocument xd = new XmlDocument();
            xd.XmlResolver = null;
            xd.LoadXml(sUnformattedXml);
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            XmlTextWriter xtw = null;
            try
            {
                xtw = new XmlTextWriter(sw);
                xtw.Formatting = Formatting.Indented;
                xd.WriteTo(xtw);
            }
            finally
            {
                if (xtw != null)
                    xtw.Close();
            }
            return sb.ToString();
        }
        /// <summary>
        /// Writes a standalone TraceSource document. Unlike the criteria writer it emits no
        /// ErrorType attribute, so a source read back keeps TraceSource's default ErrorType.
        /// </summary>
        public static string Write(ObservableCollection<TraceSource> observableCollection)
        {
            lock (TSQLSvrCommonXml.WriterSettings)
            {
                StringBuilder xmlString = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(xmlString, TSQLSvrCommonXml.WriterSettings))
                {
                    // Start Root Node
                    writer.WriteStartDocument();
                    writer.WriteStartElement(Z_TraceSource);

                    foreach (var item in observableCollection)
                    {
                        switch (item.SourceType)
                        {
                            case TraceSourceType.TraceFile:
                                writer.WriteStartElement(Z_SourceItem);
                                writer.WriteAttributeString(Z_Type, item.SourceType.ToString());
                                TBaseXMLOperator.WriteNode(writer, Z_Name, item.SourcePath);
                                writer.WriteEndElement();
                                break;
                            case TraceSourceType.TraceTable:
                                writer.WriteStartElement(Z_SourceItem);
                                writer.WriteAttributeString(Z_Type, item.SourceType.ToString());
                                TBaseXMLOperator.WriteNode(writer, Z_ConnectionProfile, item.ConnectionProfile);
                                TBaseXMLOperator.WriteNode(writer, Z_Name, item.TraceTableName);
                                TBaseXMLOperator.WriteNode(writer, Z_Schema, item.SchemaName);
                                TBaseXMLOperator.WriteNode(writer, Z_Database, item.DatabaseName);
                                writer.WriteEndElement();
                                break;
                            default:
                                break;
                        }
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    // End Root Node
                }
                return xmlString.ToString();
            }
        }

        /// <summary>
        /// Returns null when there is no TraceSource element, otherwise one TraceSource per
        /// SourceItem in document order.
        /// </summary>
        public static void Read(string aXML, out ObservableCollection<TraceSource> rtnTraceSource)
        {
            rtnTraceSource = null;
            using (StringReader sReader = new StringReader(aXML))
            {
                using (XmlReader traceSourceReader = XmlReader.Create(sReader, TSQLSvrCommonXml.ReaderSettings))
                {
                    if (TBaseXMLOperator.gotoNode(traceSourceReader, Z_TraceSource))
                    {
                        rtnTraceSource = new ObservableCollection<TraceSource>();
                        do
                        {
                            //Exit the loop for End-Element "Z_TraceSource"
                            if (traceSourceReader.NodeType == XmlNodeType.EndElement && traceSourceReader.Name == Z_TraceSource) break;
                            traceSourceReader.MoveToContent();

                            if (traceSourceReader.IsStartElement(Z_SourceItem))
                            {
                                TraceSource tempSource;
                                Read(traceSourceReader, out tempSource);
                                rtnTraceSource.Add(tempSource);
                            }
                        } while (traceSourceReader.Read());
                    }
                }
            }
        }

        /// <summary>
        /// Reads a SourceItem's Type and ErrorType attributes, then its children. Name is stored as
        /// the table name for TraceTable and as the file path for any other type, including None.
        /// </summary>
        private static void Read(XmlReader reader, out TraceSource tempTraceSource)
        {
            tempTraceSource = new TraceSource();
            if (TBaseXMLOperator.gotoNode(reader, Z_SourceItem))
            {
                do
                {
                    if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == Z_SourceItem)) break;
                    reader.MoveToContent(); // We found the end of current tag("/>")

                    if (reader.IsStartElement(Z_SourceItem))
                    {
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_Type)
                            {
                                TraceSourceType type = TraceSourceType.None;
                                Enum.TryParse<TraceSourceType>(reader.Value, out type);
                                tempTraceSource.SourceType = type;
                            }
                            else if (reader.Name == Z_ErrorType)
                            {
                                ErrorType eType = ErrorType.None;
                                Enum.TryParse<ErrorType>(reader.Value, out eType);
                                tempTraceSource.ErrorType = eType;
                            }
                        }
                    }
                    else if (reader.IsStartElement(Z_Name))
                    {
                        if (tempTraceSource.SourceType == TraceSourceType.TraceTable)
                            tempTraceSource.TraceTableName = TBaseXMLOperator.readNodeValue(reader);
                        else
                            tempTraceSource.SourcePath = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_ConnectionProfile))
                    {
                        tempTraceSource.ConnectionProfile = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_Schema))
                    {
                        tempTraceSource.SchemaName = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_Database))
                    {
                        tempTraceSource.DatabaseName = TBaseXMLOperator.readNodeValue(reader);
                    }
                } while (reader.Read());
            }
        }
  
        /// <summary>
        /// Returns a fresh ErrorDetails in every case. On an ErrorMessage start tag it reads the
        /// ShowHelp and HelpTopicID attributes; ShowHelp is false when it does not parse.
        /// </summary>
        private static void Read(XmlReader reader, out ErrorDetails outError)
        {
            outError = new ErrorDetails();
            if (TBaseXMLOperator.gotoNode(reader, Z_ErrorMessage))
            {
                // Exit for End-Element such as </ErrorMessage>
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_ErrorMessage) return;
                if (reader.IsStartElement(Z_ErrorMessage))
                {
                    while (reader.MoveToNextAttribute())
                    {
                        if (reader.Name == Z_ShowHelp)
                        {
                            bool showHelp = false;
                            bool.TryParse(reader.Value, out showHelp);
                            outError.ShowHelp = showHelp;
                        }
                        else if (reader.Name == Z_HelpTopicID)
                        {
                            outError.HelpTopicID = reader.Value;
                        }

                    }
                    // MoveToContent moves the reader from the last attribute back to the
                    // ErrorMessage element, so readNodeValue reads that element's text as the
                    // message.
                    reader.MoveToContent();
                    outError.ErrorMessage = TBaseXMLOperator.readNodeValue(reader);
                }
            }
        }
    }
}
