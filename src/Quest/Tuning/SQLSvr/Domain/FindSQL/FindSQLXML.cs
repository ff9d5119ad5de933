/*
 * Converts the find-SQL model to and from XML text, and also splits connection-profile strings
 * into login, database, server and auth mode. Each public Read opens an XmlReader over a string
 * using the shared TSQLSvrCommonXml.ReaderSettings and finds the root element. It then hands each
 * child element to a private Read overload. Each overload loops until it reaches its own end tag
 * and stops there, so its caller's next reader.Read() moves past that tag. Each public string
 * Write locks the shared TSQLSvrCommonXml.WriterSettings, builds the document into a StringBuilder
 * and delegates each part to a private Write overload. The reader and writer are tied together
 * only by the Z_ name constants, so a renamed constant changes the text on both sides at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Xml;
using Quest.Tuning.Common.Business;
using Quest.Tuning.Common.Foundation;
using Quest.Tuning.Common.Foundation.Utils;
using Quest.Tuning.SQLSvr.Business.Common;
using Quest.Tuning.SQLSvr.Domain.FindSQL.Models;
using Quest.Tuning.SQLSvr.Domain.Common;
using System.IO;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL
{
    /// <summary>
    /// Every member is static and nothing here holds per-call state, so the reader and writer
    /// methods can be called from anywhere; the only shared objects are the two public fields below
    /// and the settings objects owned by TSQLSvrCommonXml.
    /// </summary>
    public static class FindSQLXML
    {
        /// <summary>
        /// Computed once, when the type is first initialised, from whatever
        /// TBaseCommon.StrToDateTimeWithConversion returns for the text "0".
        /// </summary>
        public static System.DateTime DEFAULT_ENGINE_DATETIME = TBaseCommon.StrToDateTimeWithConversion("0");
        /// <summary>
        /// A parameterless TimeSpan is zero length.
        /// </summary>
        public static TimeSpan DEFAULT_TIMESPAN = new TimeSpan();

        #region XML TAG String
        /// <summary>
        /// Runs the same parse as the five-out overload and discards the server part; the remaining
        /// outs keep that overload's order of database, login and auth mode.
        /// </summary>
        public static void ExtractTheConnectInfo(string aConnProfile, out string aConnToDb, out string aLoginName, out string aAuthMode) 
        {
            string server = string.Empty;
            // The server value is filled in but never returned to the caller of this overload.
            ExtractTheConnectInfo(aConnProfile, out server, out aConnToDb, out aLoginName, out aAuthMode);
        }


        public static void ExtractTheConnectInfo(string aConnProfile, out string aServer, out string aConnToDb, out string aLoginName, out string aAuthMode)
        {
            // All four outs are cleared first. A null or empty profile therefore skips the whole
            // parse and returns four empty strings, including an empty auth mode, whereas
            // ExtractConnectionAuthMode returns "Windows" for the same input.
            aServer = string.Empty;
            aConnToDb = string.Empty;
            aLoginName = string.Empty;
            aAuthMode = string.Empty;

            if (!string.IsNullOrEmpty(aConnProfile))
            {
                // Only the first '_' and the first '@' count. If no '_' is present, IndexOf gives
                // -1 and the slice below starts at index 0.
                int startIndex = aConnProfile.IndexOf('_');
                int lastIndex = aConnProfile.IndexOf('@');

                // Takes the text strictly between the two markers. In the example above,
                // startIndex 1 and lastIndex 11 give a length of 9, which yields "sa,master".
                string ori = aConnProfile.Substring(startIndex + 1, lastIndex - startIndex - 1);
                // Only the first comma splits login from database, so any further commas stay
                // inside the database part.
                int sepIndex = ori.IndexOf(',');

                // A comma at index 0 is treated as no separator: the else branch then stores the
                // whole slice, comma included, as the login.
                if (sepIndex > 0)
                {
                    //login name and db
                    aLoginName = ori.Substring(0, sepIndex);
                    // The length used here runs to the end of the slice, so "sa,master" yields
                    // "master".
                    aConnToDb = ori.Substring(sepIndex + 1, ori.Length - sepIndex - 1);
                }
                else
                {
                    //only login name
                    aConnToDb = string.IsNullOrEmpty(aConnProfile) ? string.Empty : "<Default>";
                    // With no comma the slice is the login alone, and the database is reported as
                    // the literal "<Default>".
                    aLoginName = ori;
                }

                //Extract server name 
                string other = aConnProfile.Substring(lastIndex + 1);
                // The server name is everything after the first '@' up to the first '('. From
                // "SRV01(SQLNative)" that is index 5, giving "SRV01".
                int serverNameIndex = other.IndexOf("(");
                // If there is no '(' (index -1), or the '(' comes straight after the '@' (index
                // 0), the server stays empty.
                if (serverNameIndex > 0)
                {
                    aServer = other.Substring(0, serverNameIndex);
                }

                // Check auth mode
                if (!string.IsNullOrEmpty(aConnProfile) && aConnProfile.IndexOf("(SQLNative)") > 0)
                    aAuthMode = "SQL Server";
                else
                    aAuthMode = "Windows";
            }
        }

        /// <summary>
        /// Keeps only the server part of the full parse, so a null or empty profile yields an empty
        /// string.
        /// </summary>
        public static string ExtractServerFromConnectInfo(string aConnProfile)
        {
            string server, conn2db, loginname, authmode;
            FindSQLXML.ExtractTheConnectInfo(aConnProfile, out server, out conn2db, out loginname, out authmode);
            return server;
        }
        /// <summary>
        /// Tests only for the native-auth marker and needs no '_' or '@' in the profile. The test
        /// is "&gt; 0", so a marker at index 0, like a null or empty profile, counts as "Windows".
        /// </summary>
        public static string ExtractConnectionAuthMode(string aConnProfile)
        {
            string mode = string.Empty;
            if (!string.IsNullOrEmpty(aConnProfile) && aConnProfile.IndexOf("(SQLNative)") > 0)
                mode = "SQL Server";
            else
                mode = "Windows";

            return mode;
        }

        /// <summary>
        /// Element and attribute names used by both the reader and the writer. XmlReader compares
        /// names by exact case, so each text here must match the stored XML exactly.
        /// </summary>
        private const string Z_PARALLEL = "PARALLEL";
        private const string Z_degree = "degree";
        private const string Z_instances = "instances";
        private const string Z_COMPRESS = "COMPRESS";
        private const string Z_key = "key";
        private const string Z_REVERSE = "REVERSE";
        private const string Z_Options = "Options";
        private const string Z_RecentSorting = "RecentSorting";
        /// <summary>
        /// Public statistic-name constants that other code can use as dictionary keys.
        /// </summary>
        public const string Z_Total_Worker_Time = "Total_Worker_Time";
        public const string Z_Total_Logical_Reads = "Total_Logical_Reads";
        public const string Z_Total_Elapsed_Time = "Total_Elapsed_Time";
        public const string Z_Total_Physical_Reads = "Total_Physical_Reads";
        public const string Z_Total_Logical_Writes = "Total_Logical_Writes";
        private const string Z_ProgressGraphSetting = "ProgressGraphSetting";
        private const string Z_TimeslotRefSQL = "TimeslotRefSQL";
        /// <summary>
        /// Container and child element names for the per-statement-kind counters that
        /// Read(SQLCounters) maps onto SelectNum, InsertNum and the other fields.
        /// </summary>
        private const string Z_SQLCounters = "SQLCounters";
        private const string Z_ALL = "All";
        private const string Z_UsedSelect = "UsedSelect";
        private const string Z_UsedInsert = "UsedInsert";
        private const string Z_UsedUpdate = "UsedUpdate";
        private const string Z_UsedDelete = "UsedDelete";
        private const string Z_UsedMerge = "UsedMerge";
        private const string Z_Ignored = "Ignored";
        /// <summary>
        /// The element text differs from the constant name in several places below as well, so
        /// always search the XML by the string value.
        /// </summary>
        private const string Z_LastSQLID = "LastSQLID";

        #endregion
        #region CString constans


        #region Read XML
        /// <summary>
        /// Names of the connection-profile, trace-source, filter and timestamp elements read from a
        /// Set.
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
        /// Totals stored per SummaryPage; the page comes from each element's Type attribute.
        /// </summary>
        private static string Z_TotalSQLInServer = "TotalSQLInServer";
        private static string Z_TotalBatchInServer = "TotalBatchInServer";
        private static string Z_TotalDBObjectInServer = "TotalDBObjectInServer";
        private static string Z_CreateTime = "CreateTime";
        /// <summary>
        /// The stored element text is "LastModified", and the next two constants are "LastStart"
        /// and "LastEnd", not the longer constant names.
        /// </summary>
        private static string Z_LastModifyTime = "LastModified";
        private static string Z_LastStartTime = "LastStart";
        private static string Z_LastEndTime = "LastEnd";
        private static string Z_ErrorMessage = "ErrorMessage";

        /// <summary>
        /// Lower-case "id" is the identifying attribute on Server, Set, SQL, BatchSQL and DBObject
        /// elements.
        /// </summary>
        private static string Z_id = "id";
        /// <summary>
        /// The attributes "node" and "each" carry a DataTypeInfo's CurrentDataType and
        /// NumOfEachReturn.
        /// </summary>
        private static string Z_node = "node";
        private static string Z_each = "each";
        private static string Z_Schema = "Schema";
        /// <summary>
        /// The element text is "Password". It is written and read as plain element text inside the
        /// source and original profile blocks.
        /// </summary>
        private static string Z_PassWord = "Password";
        private static string Z_Set = "Set";
        private static string Z_Servers = "Servers";
        private static string Z_Server = "Server";
        private static string Z_LoginName = "LoginName";
        private static string Z_ShowHelp = "ShowHelp";
        private static string Z_HelpTopicID = "HelpTopicID";
        #endregion
        #region XML & UI String
        private static string Z_TopSQL = "TopSQL";
        private static string Z_TopBatch = "TopBatch";
        /// <summary>
        /// Holds the same text, "DBObject", as the public Z_DBObject further down.
        /// </summary>
        private static string Z_TopDBObject = "DBObject";
        /// <summary>
        /// Names of a ChartOptionSettings block and of each per-page setting stored inside it.
        /// </summary>
        private static string Z_ChartOptionSetting = "ChartOptionSetting";
        private static string Z_ChartOptionSettings = "ChartOptionSettings";
        private static string Z_ChartTopNSettingMode = "ChartTopNSettingMode";
        private static string Z_ChartTopNSettingValue = "ChartTopNSettingValue";
        private static string Z_ChartTopNPercentageValue = "ChartTopNPercentageValue";
        private static string Z_ChartOptionTopNConsumption = "ChartOptionTopNConsumption";
        private static string Z_ChartDisplaySQLRange = "ChartDisplaySQLRange";
        private static string Z_ChartDisplaySQLNumber = "ChartDisplaySQLNumber";
        private static string Z_ChartDisplayGoalName = "ChartDisplayGoalName";
        private static string Z_ChartOptionOneCheck = "ChartOptionOneCheck";
        private static string Z_ChartOptionTwoCheck = "ChartOptionTwoCheck";
        private static string Z_ChartOptionThreeCheck = "ChartOptionThreeCheck";
        private static string Z_ChartOptionFourCheck = "ChartOptionFourCheck";
        private static string Z_SummaryGridDisplayMode = "SummaryGridDisplayMode";
        private static string Z_DetailGridDisplayMode = "DetailGridDisplayMode";
        private static string Z_StatisticGridDisplayMode = "StatisticGridDisplayMode";
        #endregion
        /// <summary>
        /// "Sets" is the root element of set documents. Inside a Server element it instead carries
        /// the Count, PlanCache and SQLProfiler counter attributes.
        /// </summary>
        private static string Z_Sets = "Sets";
        private static string Z_Count = "Count";
        private static string Z_PlanCache = "PlanCache";
        private static string Z_SQLProfiler = "SQLProfiler";
        #region Read XML
        /// <summary>
        /// Element names for a workload statement and its text, plans and status.
        /// </summary>
        private static string Z_SQL = "SQL";
        private static string Z_SQLs = "SQLs";
        private static string Z_DataTypes = "Datatypes";
        private static string Z_DataType = "DataType";
        private static string Z_SQLTextShort = "SQLTextShort";
        private static string Z_SQLText = "SQLText";
        private static string Z_ExplainPlan = "ExplainPlan";
        private static string Z_Plan = "Plan";
        private static string Z_ActualPlan = "ActualPlan";
        private static string Z_XMLPlan = "XMLPlan";
        private static string Z_ShowPlanXML = "ShowPlanXML";
        /// <summary>
        /// The Set state is stored in a lower-case "status" attribute.
        /// </summary>
        private static string Z_status = "status";
        /// <summary>
        /// The attribute texts are "FSType" and "FSUIAction". FSType appears on both Set and Server
        /// elements.
        /// </summary>
        private static string Z_SType = "FSType";
        private static string Z_SUIAction = "FSUIAction";
        #endregion

        /// <summary>
        /// Names of the statistic blocks read into StatInfo dictionaries.
        /// </summary>
        public const string Z_TotalActualStat = "TotalActualStat";
        public const string Z_ServerActualStat = "ServerActualStat";
        public const string Z_SQLKey = "SQLKey";
        public const string Z_SQLInfo = "SQLInfo";
        public const string Z_ActualStat = "ActualStat";
        public const string Z_Stat = "Stat";

        /// <summary>
        /// Container and item names for batch and database-object lists, plus the reference
        /// elements a WorkloadSQL can carry.
        /// </summary>
        public const string Z_BatchSQLs = "BatchSQLs";
        public const string Z_BatchSQL = "BatchSQL";
        public const string Z_DBObjects = "DBObjects";
        public const string Z_DBObject = "DBObject";
        public const string Z_RefDBObjectID = "RefDBObjectID";
        public const string Z_RefDBObjectName = "RefDBObjectName";
        public const string Z_RefDBObjectType = "RefDBObjectType";
        public const string Z_RefBatchSQLID = "RefBatchSQLID";
        public const string Z_RefBatchSQLTextShort = "RefBatchSQLTextShort";

        /// <summary>
        /// Element names used to store a CriteriaValueList as Key/Value pairs.
        /// </summary>
        public const string Z_KeyValues = "KeyValues";
        public const string Z_KeyValue = "KeyValue";
        public const string Z_Key = "Key";
        public const string Z_Value = "Value";

        /// <summary>
        /// "type" and "Type" are distinct names to XmlReader: the SQL element uses the lower-case
        /// attribute, while Set totals, chart settings, trace items and DBObject children use the
        /// capitalised one.
        /// </summary>
        private static string Z_type = "type";
        private static string Z_Type = "Type";
        /// <summary>
        /// Element names of a CollectCriteria block for either source type.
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
        /// <summary>
        /// Plan-cache criteria elements, each holding one value.
        /// </summary>
        public const string Z_NumberOfSQLFilter = "NumberOfSQLFilter";
        public const string Z_TotalRows = "TotalRows";
        public const string Z_RetrieveRows = "RetrieveRows";
        public const string Z_RetrieveRowsBy = "RetrieveRowsBy";
        /// <summary>
        /// The statistic key checked first when an execution count is exported to a STATEMENTS
        /// document.
        /// </summary>
        public const string Z_Execution_count = "execution_count";
        /// <summary>
        /// Names used only by the STATEMENTS export, whose STAT entries carry lower-case name and
        /// value attributes.
        /// </summary>
        private const string Z_STATEMENTS = "STATEMENTS";
        private const string Z_STATEMENT = "STATEMENT";
        private const string Z_SQLTEXT_H = "SQLTEXT_H";
        private const string Z_PARSINGUSER = "PARSINGUSER";
        private const string Z_STATS = "STATS";
        private const string Z_STAT = "STAT";
        private const string Z_name = "name";
        private const string Z_value = "value";
        /// <summary>
        /// These texts contain spaces because they are written as attribute values, not as element
        /// names.
        /// </summary>
        private const string Z_BufferGets = "Buffer Gets";
        private const string Z_BufferGetsPer = "Buffer Gets Per Execution";
        private const string Z_DiskRead = "Disk Reads";
        private const string Z_DiskReadPer = "Disk Reads Per Execution";
        private const string Z_ElapsedTime = "Elapsed Time";
        private const string Z_Executions = "Executions";
        private const string Z_Execution = "Execution";
        private const string Z_Weight = "Weight";

        /// <summary>
        /// Row-count statistics that FormatStatsValue shows with digit grouping.
        /// </summary>
        public const string Z_total_rows = "total_rows";
        public const string Z_last_rows = "last_rows";
        public const string Z_min_rows = "min_rows";
        public const string Z_max_rows = "max_rows";
        private static string Z_Progress = "Progress";
        #endregion

        #region Read
        /// <summary>
        /// Builds one Group from a Server element. When gotoNode reports no Server element, the out
        /// value stays null.
        /// </summary>
        private static void Read(XmlReader reader, out Group outGroup)
        {
            outGroup = null;
            if (TBaseXMLOperator.gotoNode(reader, Z_Server))
            {
                outGroup = new Group();
                do
                {
                    // Stops on the Server end tag itself, leaving the reader there so the caller's
                    // Read() steps past it.
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_Server) break;

                    // Skips whitespace and comments. After an attribute pass, the Read() at the
                    // loop bottom has already moved off the attribute.
                    reader.MoveToContent();
                    if (reader.IsStartElement(Z_Server))
                    {
                        // Only the id attribute is taken from the Server element; other attributes
                        // are passed over.
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_id)
                            {
                                outGroup.ID = reader.Value;
                            }
                        }
                    }
                    else if (reader.IsStartElement(Z_ConnectionProfile))
                    {
                        string _conn = TBaseXMLOperator.readNodeValue(reader);
                        // Empty text is stored as null, so the display fields below are filled
                        // only for a real profile.
                        outGroup.ConnecitonProfile = string.IsNullOrEmpty(_conn) ? null : _conn;
                        if (!string.IsNullOrEmpty(outGroup.ConnecitonProfile))
                        {
                            string _dnTemplate = "Login: {0}, Database: {1}, Auth Mode: {2}";
                            string _login = string.Empty, _database = string.Empty, _AuthMode = string.Empty;
                            // Uses the four-out overload, whose outs come in the order database,
                            // login, auth mode.
                            FindSQLXML.ExtractTheConnectInfo(outGroup.ConnecitonProfile, out _database, out _login, out _AuthMode);
                            outGroup.LoginName = _login;
                            outGroup.AuthMode = _AuthMode;
                            outGroup.LoginDatabase = _database;
                            // For login "sa", database "master" and SQL auth this gives "Login:
                            // sa, Database: master, Auth Mode: SQL Server".
                            outGroup.DisplayConnecitonProfile = string.Format(_dnTemplate, outGroup.LoginName, _database, outGroup.AuthMode);   
                        }
 
                    }
                    else if (reader.IsStartElement(Z_ServerName))
                    {
                        string _server = TBaseXMLOperator.readNodeValue(reader);
                        // An empty ServerName element is stored as null rather than an empty
                        // string.
                        outGroup.ServerName = string.IsNullOrEmpty(_server) ? null : _server;
                    }
                    else if (reader.IsStartElement(Z_Sets))
                    {
                        // The counters come from attributes of a Sets element nested in the
                        // Server. Convert.ToInt32 throws FormatException if an attribute value is
                        // not an integer.
                        GroupCounter _counter = new GroupCounter();
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_Count)
                            {
                                _counter.SearchTimes = Convert.ToInt32(reader.Value);
                            }
                            else if (reader.Name == Z_PlanCache)
                            {
                                _counter.PlanCacheCount = Convert.ToInt32(reader.Value);
                            }
                            else if (reader.Name == Z_SQLProfiler)
                            {
                                _counter.SQLProfilerCount = Convert.ToInt32(reader.Value);
                            }
                        }
                        outGroup.GroupCounter = _counter;
                    }
                }
                while (reader.Read());
            }
            else
            {
                outGroup = null;
            }
        }

        /// <summary>
        /// Reads one Set element and all the parts nested in it. Every child branch fills outSet
        /// directly, and nested blocks are handed to their own readers. When gotoNode finds no Set
        /// element, outSet is null.
        /// </summary>
        private static void Read(XmlReader reader, out Set outSet)
        {
            // This flag lets the first pass run on the opening Set tag without tripping the
            // sibling check below.
            bool isFirstRead = true;
            if (TBaseXMLOperator.gotoNode(reader, Z_Set))
            {
                outSet = new Set();
                // If the reader is not on a Set start element, the result is a new, empty Set.
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == Z_Set)
                    {
                        do
                        {
                            // The normal exit is on this Set's own end tag.
                            if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_Set) break;
                            // A self-closing Set has no end tag, so the loop would run into the
                            // next sibling. Stopping on that next Set start tag leaves it for the
                            // caller's while loop to read.
                            if (reader.NodeType == XmlNodeType.Element && reader.Name == Z_Set && isFirstRead == false) break;

                            reader.MoveToContent();
                            // Attributes come before children in XML, so FSType is known before
                            // any CollectCriteria child is reached.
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
                                        outSet.State = FindSQLString.ToState(reader.Value);
                                    }
                                    else if (reader.Name == Z_SType)
                                    {
                                        outSet.SSourceType = FindSQLString.ToType(reader.Value);
                                    }
                                    else if (reader.Name == Z_SUIAction)
                                    {
                                        outSet.SetAction = FindSQLString.ToAction(reader.Value);
                                    }
                                }
                            }
                            else if (reader.IsStartElement(Z_Name) )
                            {
                                //configure :set name
                                outSet.SetName = TBaseXMLOperator.readNodeValue(reader);
                                // Keeps a second copy of the name as it was loaded.
                                outSet.BackUpSetName = outSet.SetName;
                            }
                            else if (reader.IsStartElement(Z_TotalSQLInServer) )
                            {
                                // TopSQL applies only when the element has no Type attribute.
                                // Enum.TryParse sets its out value to default(SummaryPage) when
                                // the text does not parse.
                                SummaryPage _page = SummaryPage.TopSQL;
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == Z_Type)
                                    {
                                        Enum.TryParse(reader.Value, out _page);
                                    }
                                }

                                int num = 0;
                                // Text that is not an integer leaves num at 0, because
                                // int.TryParse zeroes its out value on failure.
                                int.TryParse(TBaseXMLOperator.readNodeValue(reader), out num);
                                // The indexer overwrites, so a repeated page keeps the last total
                                // read.
                                outSet.TotalCountInServerDictionary[_page] = num;
                            }
                            else if (reader.IsStartElement(Z_SourceConnectionProfile))
                            {
                                // Fills the source profile fields of outSet in place and stops on
                                // the SourceConnectionProfile end tag.
                                ReadSourceProfile(reader, outSet);
                            }
                            else if (reader.IsStartElement(Z_OriginalConnectionProfile))
                            {
                                // Same as the source profile, but for the Original* fields.
                                ReadOriginalProfile(reader, outSet);
                            }
                            else if (reader.IsStartElement(Z_SQLs))
                            {
                                WorkloadSQLs _SQlList = null;
                                // The nested reader stops on the SQLs end tag. The Read() at the
                                // bottom of this loop then moves past it, so the same elements are
                                // not visited twice.
                                Read(reader, out _SQlList);
                                outSet.SQLs = _SQlList;
                            }
                            else if (reader.IsStartElement(Z_BatchSQLs) )
                            {
                                BatchSQLs _batchList = null;
                                Read(reader, out _batchList);
                                outSet.Batchs = _batchList;
                            }
                            else if (reader.IsStartElement(Z_DBObjects) )
                            {
                                DBObjects _objectList = null;
                                Read(reader, out _objectList);
                                outSet.DBObjs = _objectList;
                            }
                            else if (reader.IsStartElement(Z_CreateTime) )
                            {
                                // TSQLSvrCommonString.EngineTimeToDateTime converts the stored
                                // text into a DateTime.
                                outSet.CreateTime = TSQLSvrCommonString.EngineTimeToDateTime(TBaseXMLOperator.readNodeValue(reader));
                            }
                            else if (reader.IsStartElement(Z_LastModifyTime) )
                            {
                                outSet.LastModifyTime = TSQLSvrCommonString.EngineTimeToDateTime(TBaseXMLOperator.readNodeValue(reader));
                            }
                            else if (reader.Name == Z_LastStartTime )
                            {
                                // This branch and the next match on reader.Name alone, without the
                                // start-element check the other branches use.
                                outSet.LastStartTime = TSQLSvrCommonString.EngineTimeToDateTime(TBaseXMLOperator.readNodeValue(reader));
                            }
                            else if (reader.Name == Z_LastEndTime )
                            {
                                outSet.LastEndTime = TSQLSvrCommonString.EngineTimeToDateTime(TBaseXMLOperator.readNodeValue(reader));
                            }
                            else if (reader.IsStartElement(Z_ErrorMessage))
                            {
                                ErrorDetails ed = null;
                                // ErrorDetails is built from the ErrorMessage element's attributes
                                // and text.
                                Read(reader, out ed);
                                outSet.Error = ed;
                            }
                            else if (reader.IsStartElement(Z_SQLCounters))
                            {
                                // This reader fills an instance passed in rather than returning
                                // one, so the counters object has to exist before the call.
                                outSet.SQLCounters = new SQLCounters();
                                Read(reader, outSet.SQLCounters);
                            }
                            else if (reader.IsStartElement(Z_TotalActualStat) )
                            {
                                Dictionary<SummaryPage, Dictionary<string, StatInfo>> collectStates = null;
                                // The nested reader returns statistics grouped by SummaryPage;
                                // each group is copied into the Set under the same page, replacing
                                // any earlier group for it.
                                Read(reader, out collectStates);

                                foreach (SummaryPage _page in collectStates.Keys)
                                {
                                    Dictionary<string, StatInfo> rst = collectStates[_page];
                                    outSet.CollectedStatsDictnary[_page] = rst;
                                }
                            }
                            else if (reader.IsStartElement(Z_ServerActualStat) )
                            {
                                Dictionary<string, StatInfo> actualStat = null;
                                // Passes Z_ActualStat rather than Z_ServerActualStat, so the
                                // statistics are read from an ActualStat element and the read
                                // stops at that element's end tag.
                                Read(reader, out actualStat, Z_ActualStat);
                                outSet.ServerStatsDictionary = actualStat;
                            }
                            else if(reader.IsStartElement(Z_Progress))
                            {
                                Progress setProgress;
                                // Progress parsing lives in TSQLSvrCommonXml; its result replaces
                                // the Set's Progress.
                                TSQLSvrCommonXml.Read(reader, out setProgress);
                                outSet.Progress = setProgress;
                            }
                            else if (reader.IsStartElement(Z_ChartOptionSettings))
                            {
                                Dictionary<SummaryPage, ChartOptionSetting> chartSetting = null;
                                Read(reader, out chartSetting);
                                // The chart settings reader always returns a dictionary, possibly
                                // empty, which replaces the Set's own dictionary.
                                outSet.SetChartOptionDictionary = chartSetting;
                            }
                            else if (reader.IsStartElement(Z_CollectCriteria) )
                            {
                                BaseCollectCriteria _collectCriteria = null;
                                // The criteria layout depends on the FSType attribute already read
                                // from this Set. For example, PlanCache leads to the
                                // database-filter reader.
                                if (outSet.SSourceType == SourceType.PlanCache)
                                {
                                    ReadPlanCacheCriteria(reader, out _collectCriteria);
                                }
                                else if (outSet.SSourceType == SourceType.SQLProfiler)
                                {
                                    ReadSQLProfilerCriteria(reader, out _collectCriteria);
                                }
                                // For any other source type both readers are skipped and Criteria
                                // becomes null.
                                outSet.Criteria = _collectCriteria;
                            }

                            // From here on, any further Set start tag is treated as a sibling.
                            isFirstRead = false;
                        }
                        while (reader.Read());
                    }
                }
            }
            else
            {
                outSet = null;
            }
        }

        /// <summary>
        /// Builds SQLProfilerCriteria from a CollectCriteria element: SourceItem children of
        /// TraceSource become trace sources, and the Filter child becomes the filter list.
        /// </summary>
        private static void ReadSQLProfilerCriteria(XmlReader reader, out BaseCollectCriteria aCollectCriteria)
        {
            aCollectCriteria = null;
            if (TBaseXMLOperator.gotoNode(reader, Z_CollectCriteria))
            {
                SQLProfilerCriteria _profilerCcriteria = new SQLProfilerCriteria();
                aCollectCriteria = _profilerCcriteria;
                // Starts with an empty collection so the result is non-null even with no
                // TraceSource element.
                _profilerCcriteria.TraceSources = new ObservableCollection<TraceSource>();
                do
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_CollectCriteria) break;

                    reader.MoveToContent();
                    if (reader.IsStartElement(Z_TraceSource))
                    {
                        // The inner loop ends on the TraceSource end tag. Write emits that tag in
                        // full even for an empty list, so the loop has an end tag to stop on.
                        do
                        {
                            if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_TraceSource) break;
                            reader.MoveToContent();
                            if (reader.IsStartElement(Z_SourceItem))
                            {
                                TraceSource _source = null;
                                ReadProfilerSourceItem(reader, out _source);
                                // ReadProfilerSourceItem returns null only when gotoNode finds no
                                // SourceItem.
                                if (_source != null)
                                {
                                    _profilerCcriteria.TraceSources.Add(_source);
                                }
                            }

                        }
                        while (reader.Read());
                    }
                    else if (reader.IsStartElement(Z_Filter))
                    {
                        ObservableCollection<FilterCriteria> _filterGroup = null;
                        ReadProfilerFilter(reader, out _filterGroup);
                        // The Filter reader always returns a collection, so FilterCriteria is
                        // never left null once a Filter element has been met.
                        _profilerCcriteria.FilterCriteria = _filterGroup;
                    }
                }
                while (reader.Read());
            }
        }

        /// <summary>
        /// Reads a SourceItem inside profiler criteria. The Name element is taken as a file path or
        /// a table name depending on the Type attribute. Only the Type attribute is read here; the
        /// ErrorType attribute is taken up by the other TraceSource reader.
        /// </summary>
        private static void ReadProfilerSourceItem(XmlReader reader, out TraceSource aSource)
        {
            aSource = null;
            if (TBaseXMLOperator.gotoNode(reader, Z_SourceItem))
            {
                aSource = new TraceSource();
                TraceSourceType _targetSourceType = TraceSourceType.None;
                // GetAttribute does not move the reader. A missing attribute gives null, which
                // fails to parse and leaves default(TraceSourceType).
                Enum.TryParse(reader.GetAttribute(Z_Type), out _targetSourceType);
                aSource.SourceType = _targetSourceType;
                // A self-closing SourceItem has no children and no end tag, so looping would run
                // on into the next item; such an item keeps only its type.
                if (!reader.IsEmptyElement)
                {
                    do
                    {
                        if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_SourceItem) break;
                        reader.MoveToContent();
                        // Matches on reader.Name only, unlike the IsStartElement tests used
                        // elsewhere.
                        if (reader.Name == Z_Name)
                        {
                            // For any type other than TraceFile or TraceTable, the Name element is
                            // ignored.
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
                    }
                    while (reader.Read());
                }
            }
        }

        /// <summary>
        /// Flattens the Filter tree into one list. Each Operator element adds a root entry,
        /// followed by one entry for each valid OperatorGroup inside it. The result is non-null
        /// even when there is no Filter element.
        /// </summary>
        private static void ReadProfilerFilter(XmlReader reader, out ObservableCollection<FilterCriteria> aFilterList)
        {
            aFilterList = new ObservableCollection<FilterCriteria>();
            if (TBaseXMLOperator.gotoNode(reader, Z_Filter))
            {
                do
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_Filter) break;

                    reader.MoveToContent();
                    if (reader.IsStartElement(Z_Operator))
                    {
                        // The root entry is built from the Action attribute alone.
                        FilterCriteria rootFilter = new FilterCriteria(reader.GetAttribute(Z_Action));
                        aFilterList.Add(rootFilter);

                        do
                        {
                            // The inner loop ends on the Operator end tag, and the outer loop then
                            // continues to any further Operator.
                            if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_Operator) break;
                            reader.MoveToContent();

                            if (reader.IsStartElement(Z_OperatorGroup))
                            {
                                FilterCriteria _operator = null;
                                ReadProfilerOperator(reader, out _operator);
                                if (_operator != null)
                                {
                                    // Children are linked to their root by ParentID. An Operator
                                    // with two groups yields [root, child1, child2], and both
                                    // children carry root.ID.
                                    _operator.ParentID = rootFilter.ID;
                                    aFilterList.Add(_operator);
                                }
                            }

                        }
                        while (reader.Read());
                    }
                }
                while (reader.Read());
            }
        }

        /// <summary>
        /// Collects the value attributes of the OperatorName, OperatorType and OperatorValue
        /// children, and builds a FilterCriteria on reaching the OperatorGroup end tag.
        /// </summary>
        private static void ReadProfilerOperator(XmlReader reader, out FilterCriteria aOperator)
        {
            aOperator = null;
            if (TBaseXMLOperator.gotoNode(reader, Z_OperatorGroup))
            {
                string _name=string.Empty, _type=string.Empty, _value=string.Empty;
                do
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_OperatorGroup)
                    {
                        // All three parts must be non-blank; a missing attribute reads as null, so
                        // its group produces no entry.
                        if (!string.IsNullOrWhiteSpace(_name) && !string.IsNullOrWhiteSpace(_type) && !string.IsNullOrWhiteSpace(_value))
                        {
                            aOperator = new FilterCriteria(_name, _type, _value);
                        }
                        // Returns from inside the loop, leaving the reader on the OperatorGroup
                        // end tag for the caller's Read().
                        return;
                    }

                    reader.MoveToContent();
                    if (reader.IsStartElement(Z_OperatorName))
                    {
                        // The value sits in the lower-case "value" attribute, not in the element
                        // text.
                        _name = reader.GetAttribute(Z_value);
                    }
                    else if (reader.IsStartElement(Z_OperatorType))
                    {
                        _type = reader.GetAttribute(Z_value);
                    }
                    else if (reader.IsStartElement(Z_OperatorValue))
                    {
                        _value = reader.GetAttribute(Z_value);
                    }
                }
                while (reader.Read());
            }
        }

        /// <summary>
        /// Builds PlanCacheCriteria from a CollectCriteria element. Each recognised child sets one
        /// field, and Database entries are appended in document order.
        /// </summary>
        private static void ReadPlanCacheCriteria(XmlReader reader, out BaseCollectCriteria aCollectCriteria)
        {
            aCollectCriteria = null;
            if (TBaseXMLOperator.gotoNode(reader, Z_CollectCriteria))
            {
                PlanCacheCriteria _planCcriteria = new PlanCacheCriteria();
                aCollectCriteria = _planCcriteria;
                // The database list starts empty so it is non-null even without a Databases
                // element.
                _planCcriteria.DatabaseList = new ObservableCollection<CriteriaDatabase>();

                do
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_CollectCriteria) break;

                    reader.MoveToContent();
                    if (reader.IsStartElement(Z_DatabaseFilter))
                    {
                        CriteriaDatabaseFilter _DBFilter = CriteriaDatabaseFilter.None;
                        // Text that is not a CriteriaDatabaseFilter name leaves
                        // default(CriteriaDatabaseFilter), because TryParse resets its out value
                        // on failure.
                        Enum.TryParse(TBaseXMLOperator.readNodeValue(reader), out _DBFilter);
                        _planCcriteria.DatabaseFilter = _DBFilter;
                    }
                    else if (reader.IsStartElement(Z_Databases))
                    {
                        // Reads Database entries until the Databases end tag. Write closes that
                        // element with a full end tag, so an empty list still ends this loop.
                        do
                        {
                            if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_Databases) break;
                            reader.MoveToContent();
                            if (reader.IsStartElement(Z_Database))
                            {
                                string _database = reader.GetAttribute(Z_Name);
                                bool _Include = false;
                                // A missing or unparsable Include attribute means the database is
                                // not included.
                                bool.TryParse(reader.GetAttribute(Z_Include), out _Include);
                                _planCcriteria.DatabaseList.Add(new CriteriaDatabase(_database, _Include));
                            }
                        }
                        while (reader.Read());
                    }
                    else if (reader.IsStartElement(Z_NumberOfSQLFilter))
                    {
                        CriteriaNumberOfSQLFilter _NOSF = CriteriaNumberOfSQLFilter.None;
                        // Text that fails to parse gives default(CriteriaNumberOfSQLFilter).
                        Enum.TryParse(TBaseXMLOperator.readNodeValue(reader), out _NOSF);
                        _planCcriteria.NumberOfSQLFilter = _NOSF;
                    }
                    else if (reader.IsStartElement(Z_TotalRows))
                    {
                        int _rows = 0;
                        // Row counts that are not integers become 0.
                        int.TryParse(TBaseXMLOperator.readNodeValue(reader), out _rows);
                        _planCcriteria.TotalRows = _rows;
                    }
                    else if (reader.IsStartElement(Z_RetrieveRows))
                    {
                        int _rows = 0;
                        int.TryParse(TBaseXMLOperator.readNodeValue(reader), out _rows);
                        _planCcriteria.RetrieveRows = _rows;
                    }
                    else if (reader.IsStartElement(Z_RetrieveRowsBy))
                    {
                        // Stored exactly as read, with no parsing.
                        _planCcriteria.RetrieveRowsBy = TBaseXMLOperator.readNodeValue(reader);
                    }
                }
                while (reader.Read());
            }
        }

        /// <summary>
        /// Reads TotalActualStat statistics grouped by SummaryPage. The Type attribute of a
        /// TotalActualStat element chooses the page, and the Stat elements that follow are stored
        /// under it. The result is non-null even when the element is absent.
        /// </summary>
        private static void Read(XmlReader reader, out Dictionary<SummaryPage, Dictionary<string, StatInfo>> collectStates)
        {
            collectStates = new Dictionary<SummaryPage, Dictionary<string, StatInfo>>();
            Dictionary<string, StatInfo> aAllStats = new Dictionary<string, StatInfo>();
            SummaryPage _summaryPage = SummaryPage.TopSQL;
            if (TBaseXMLOperator.gotoNode(reader, Z_TotalActualStat))
            {
                do
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_TotalActualStat) break;

                    reader.MoveToContent();
                    if (reader.IsStartElement(Z_TotalActualStat))
                    {
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_Type)
                            {
                                // A Type that fails to parse gives default(SummaryPage) as the
                                // page key, so Stat entries after it are stored under that key.
                                Enum.TryParse(reader.Value, out _summaryPage);
                                collectStates[_summaryPage] = aAllStats;
                            }
                        }
                    }
                    else if (reader.IsStartElement(Z_Stat))
                    {
                        string _statName = reader.GetAttribute(Z_Name);
                        // A Stat element with no Name attribute is skipped.
                        if (!string.IsNullOrEmpty(_statName))
                        {
                            // The Stat element text is parsed as a double by
                            // TBaseCommon.TryParseDoubleWithConversion.
                            double _number = TBaseCommon.TryParseDoubleWithConversion(TBaseXMLOperator.readNodeValue(reader));
                            StatInfo _info = new StatInfo();
                            // Keyed by the stat name, so a repeated name within a page keeps the
                            // last value read.
                            collectStates[_summaryPage][_statName] = _info;
                            _info.StatName = _statName;
                            _info.DisplayName = _statName;
                            _info.Value = _number;

                        }
                    }
                }
                while (reader.Read());
            }
        }

        /// <summary>
        /// Reads ChartOptionSettings into one ChartOptionSetting per page. Each ChartOptionSetting
        /// start tag chooses the page, and every value element after it updates that page's
        /// settings.
        /// </summary>
        private static void Read(XmlReader reader, out Dictionary<SummaryPage, ChartOptionSetting> chartSetting)
        {
            chartSetting = new Dictionary<SummaryPage, ChartOptionSetting>();
            SummaryPage _summaryPage = SummaryPage.TopSQL;
            if (TBaseXMLOperator.gotoNode(reader, Z_ChartOptionSettings))
            {
                do
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_ChartOptionSettings) break;
                    reader.MoveToContent();
                    if (reader.IsStartElement(Z_ChartOptionSetting))
                    {
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_Type)
                            {
                                Enum.TryParse(reader.Value, out _summaryPage);
                                // Dictionary.Add throws ArgumentException if two
                                // ChartOptionSetting elements name the same page.
                                chartSetting.Add(_summaryPage,new ChartOptionSetting());
                            }
                        }
                    }
                    else if (reader.IsStartElement(Z_ChartTopNSettingValue))
                    {
                        int _topN = 0;
                        // A top-N value that does not parse as an integer becomes 0.
                        int.TryParse(TBaseXMLOperator.readNodeValue(reader), out _topN);
                        chartSetting[_summaryPage].ChartOptionTopNValue = _topN;
                    }
                    else if (reader.IsStartElement(Z_ChartTopNSettingMode))
                    {
                        ChartTopNSettingMode _mode ;
                        // The out parameter assigns _mode even when parsing fails, which is why
                        // the uninitialised local is allowed here.
                        Enum.TryParse(TBaseXMLOperator.readNodeValue(reader), out _mode);
                        chartSetting[_summaryPage].ChartOptionTopNSettingMode = _mode;
                    }
                    else if (reader.IsStartElement(Z_ChartDisplaySQLRange))
                    {
                        ChartDisplaySQLRange dr ;
                        Enum.TryParse(TBaseXMLOperator.readNodeValue(reader), out dr);
                        chartSetting[_summaryPage].ChartOptionDisplaySQLRange =dr;
                    }
                    else if (reader.IsStartElement(Z_ChartDisplaySQLNumber))
                    {
                        int n = 0;
                        int.TryParse(TBaseXMLOperator.readNodeValue(reader), out n);
                        chartSetting[_summaryPage].ChartOptionDisplaySQLNumber = n;
                    }
                    else if (reader.IsStartElement(Z_ChartTopNPercentageValue))
                    {
                        // The writer produces this text with
                        // TBaseCommon.DoubleToStrWithConversion, and it is read back with the
                        // matching TryParseDoubleWithConversion.
                        chartSetting[_summaryPage].ChartOptionTopNPercentageValue = TBaseCommon.TryParseDoubleWithConversion(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_ChartOptionTopNConsumption))
                    {
                        chartSetting[_summaryPage].ChartOptionTopNConsumption = TBaseCommon.TryParseDoubleWithConversion(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_ChartDisplayGoalName))
                    {
                        chartSetting[_summaryPage].DisplayGoalName = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_ChartOptionOneCheck))
                    {
                        bool b = false;
                        // Text other than a bool name, such as the written "True" or "False",
                        // reads as false.
                        bool.TryParse(TBaseXMLOperator.readNodeValue(reader), out b);
                        chartSetting[_summaryPage].ChartOptionOneCheck = b;
                    }
                    else if (reader.IsStartElement(Z_ChartOptionTwoCheck))
                    {
                        bool b = false;
                        bool.TryParse(TBaseXMLOperator.readNodeValue(reader), out b);
                        chartSetting[_summaryPage].ChartOptionTwoCheck = b;
                    }
                    else if (reader.IsStartElement(Z_ChartOptionThreeCheck))
                    {
                        bool b = false ;
                        bool.TryParse(TBaseXMLOperator.readNodeValue(reader), out b);
                        chartSetting[_summaryPage].ChartOptionThreeCheck = b;
                    }
                    else if (reader.IsStartElement(Z_ChartOptionFourCheck))
                    {
                        bool b = false;
                        bool.TryParse(TBaseXMLOperator.readNodeValue(reader), out b);
                        chartSetting[_summaryPage].ChartOptionFourCheck = b;
                    }
                    else  if (reader.IsStartElement(Z_SummaryGridDisplayMode))
                    {
                        PercentageViewType  pvt;
                        // The three grid display modes use the same PercentageViewType parse; text
                        // that fails gives the enum's default value.
                        Enum.TryParse(TBaseXMLOperator.readNodeValue(reader), out pvt);
                        chartSetting[_summaryPage].SummaryGridDisplayMode = pvt;
                    }
                    else if (reader.IsStartElement(Z_DetailGridDisplayMode))
                    {
                        PercentageViewType pvt;
                        Enum.TryParse(TBaseXMLOperator.readNodeValue(reader), out pvt);
                        chartSetting[_summaryPage].DetailGridDisplayMode = pvt;
                    }
                    else if (reader.IsStartElement(Z_StatisticGridDisplayMode))
                    {
                        PercentageViewType pvt;
                        Enum.TryParse(TBaseXMLOperator.readNodeValue(reader), out pvt);
                        chartSetting[_summaryPage].StatisticGridDisplayMode = pvt;
                    }
                }
                while(reader.Read());
            }
        }

        /// <summary>
        /// Collects each BatchSQL child in document order; the list is non-null even with no
        /// BatchSQLs element.
        /// </summary>
        private static void Read(XmlReader reader, out BatchSQLs aBatchList)
        {
            aBatchList = new BatchSQLs();
            if (TBaseXMLOperator.gotoNode(reader, Z_BatchSQLs))
            {
                do
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_BatchSQLs) break;

                    reader.MoveToContent();
                    if (reader.IsStartElement(Z_BatchSQL))
                    {
                        BatchSQL batch;
                        Read(reader, out batch);
                        // Whatever the item reader returns is added as it is.
                        aBatchList.Add(batch);
                    }
                }
                while (reader.Read());
            }
        }

        /// <summary>
        /// Reads one BatchSQL: its id attribute plus text, key, info, statistic and statement-id
        /// children.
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
                    // Only elements with content reach this end tag. The flag captured above
                    // handles the self-closing form that the Set writer produces.
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_BatchSQL) break;

                    reader.MoveToContent();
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
                        Dictionary<string, string> _SQLKeyList;
                        Read(reader, out _SQLKeyList, Z_SQLKey);
                        outBatch.SQLKeyList = _SQLKeyList;
                    }
                    else if (reader.IsStartElement(Z_SQLInfo))
                    {
                        Dictionary<string, string> _SQLInfoList;
                        Read(reader, out _SQLInfoList, Z_SQLInfo);
                        outBatch.SQLInfoList = _SQLInfoList;
                    }
                    else if (reader.IsStartElement(Z_ActualStat))
                    {
                        Dictionary<string, StatInfo> _SQLActaulStatList;
                        Read(reader, out _SQLActaulStatList, Z_ActualStat);
                        outBatch.SQLActaulStatList = _SQLActaulStatList;
                    }
                    else if (reader.IsStartElement(Z_SQLs) )
                    {
                        List<string> _SQLsID;
                        // Inside a batch, SQLs holds plain SQL element values, gathered as a list
                        // of strings rather than as WorkloadSQL objects.
                        Read(reader, out _SQLsID, Z_SQLs, Z_SQL);
                        outBatch.SQLsID = _SQLsID;
                    }
                }
                while (!isEmptyElement && reader.Read());
            }
        }

        /// <summary>
        /// Reads one DBObject: its id attribute plus database, schema, name, type, text, key, info,
        /// statistic and statement-id children.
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
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_DBObject) break;

                    reader.MoveToContent();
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
                        // The stored short type text is expanded through TObjectTypeHelper before
                        // it is kept.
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
                        Dictionary<string, string> _SQLKeyList;
                        Read(reader, out _SQLKeyList, Z_SQLKey);
                        outDBObj.SQLKeyList = _SQLKeyList;
                    }
                    else if (reader.IsStartElement(Z_SQLInfo))
                    {
                        Dictionary<string, string> _SQLInfoList;
                        Read(reader, out _SQLInfoList, Z_SQLInfo);
                        outDBObj.SQLInfoList = _SQLInfoList;
                    }
                    else if (reader.IsStartElement(Z_ActualStat))
                    {
                        Dictionary<string, StatInfo> _SQLActaulStatList;
                        Read(reader, out _SQLActaulStatList, Z_ActualStat);
                        outDBObj.SQLActaulStatList = _SQLActaulStatList;
                    }
                    else if (reader.IsStartElement(Z_SQLs) )
                    {
                        List<string> _SQLsID;
                        Read(reader, out _SQLsID, Z_SQLs, Z_SQL);
                        outDBObj.SQLsID = _SQLsID;
                    }
                }
                while (!isEmptyElement && reader.Read());
            }
        }

        /// <summary>
        /// Collects each DBObject child in document order; the list is non-null even with no
        /// DBObjects element.
        /// </summary>
        private static void Read(XmlReader reader, out DBObjects aDBObjList)
        {
            aDBObjList = new DBObjects();
            if (TBaseXMLOperator.gotoNode(reader, Z_DBObjects))
            {
                do
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_DBObjects) break;

                    reader.MoveToContent();
                    if (reader.IsStartElement(Z_DBObject))
                    {
                        DBObject dbObject;
                        Read(reader, out dbObject);
                        aDBObjList.Add(dbObject);
                    }
                }
                while (reader.Read());
            }
        }

        /// <summary>
        /// Collects each SQL child in document order; the list is non-null even with no SQLs
        /// element.
        /// </summary>
        private static void Read(XmlReader reader, out WorkloadSQLs aSQLs)
        {
            aSQLs = new WorkloadSQLs();
            if (TBaseXMLOperator.gotoNode(reader, Z_SQLs))
            {
                do
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_SQLs) break;

                    reader.MoveToContent();
                    if (reader.IsStartElement(Z_SQL))
                    {
                        WorkloadSQL sql;
                        Read(reader, out sql);
                        aSQLs.Add(sql);
                    }
                }
                while (reader.Read());
            }
        }
        /// <summary>
        /// Reads one SQL element: its id and lower-case type attributes, its text, its three plan
        /// forms, keys, info, statistics, reference fields and any classification.
        /// </summary>
        private static void Read(XmlReader reader, out WorkloadSQL outSQL)
        {
            outSQL = null;
            if (TBaseXMLOperator.gotoNode(reader, Z_SQL))
            {
                outSQL = new WorkloadSQL();
                // A self-closing <SQL id=".."/> stops after its attributes.
                bool isEmptyElement = reader.IsEmptyElement;
                do
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_SQL) { break; }

                    reader.MoveToContent();
                    //configure :SQLs
                    if (reader.IsStartElement(Z_SQL))
                    {
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_id)
                            {
                                outSQL.ID = reader.Value;
                            }
                            // This uses the lower-case "type" attribute. Each attribute is checked
                            // by its own if, so the id and type are both picked up in one pass.
                            if (reader.Name == Z_type)
                            {
                                outSQL.SQLType = TSQLSvrCommonString.StringToSQLStatementType(reader.Value);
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
                    else if (reader.IsStartElement(Z_Plan) )
                    {
                        // The plan text is the ExplainPlan subtree under the Plan element, kept as
                        // an XML string.
                        TBaseXMLOperator.gotoNode(reader, Z_ExplainPlan);
                        outSQL.ParsedExplainPlan = TBaseXMLOperator.readNodeTreeString(reader);
                    }
                    else if (reader.IsStartElement(Z_ActualPlan) )
                    {
                        TBaseXMLOperator.gotoNode(reader, Z_ExplainPlan);
                        outSQL.ActualExplainPlan = TBaseXMLOperator.readNodeTreeString(reader);
                    }
                    else if (reader.IsStartElement(Z_XMLPlan) )
                    {
                        // For XMLPlan the stored subtree is the ShowPlanXML element.
                        TBaseXMLOperator.gotoNode(reader, Z_ShowPlanXML);
                        outSQL.XMLPlan = TBaseXMLOperator.readNodeTreeString(reader);
                    }

                    else if (reader.IsStartElement(Z_SQLKey) )
                    {
                        Dictionary<string, string> _SQLKeyList;
                        Read(reader, out _SQLKeyList, Z_SQLKey);
                        outSQL.SQLKeyList = _SQLKeyList;
                    }
                    else if (reader.IsStartElement(Z_SQLInfo) )
                    {
                        Dictionary<string, string> _SQLInfoList ;
                        Read(reader, out _SQLInfoList, Z_SQLInfo);
                        outSQL.SQLInfoList = _SQLInfoList;
                    }
                    else if (reader.IsStartElement(Z_ActualStat) )
                    {
                        Dictionary<string, StatInfo> _SQLActaulStatList ;
                        Read(reader, out _SQLActaulStatList, Z_ActualStat);
                        outSQL.SQLActaulStatList = _SQLActaulStatList;
                    }
                    else if (reader.IsStartElement(Z_RefDBObjectID) )
                    {
                        outSQL.RefObjectID = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_RefDBObjectName) )
                    {
                        outSQL.RefObjectName = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_RefDBObjectType) )
                    {
                        outSQL.RefObjectType = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_RefBatchSQLID) )
                    {
                        outSQL.RefBatchID = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(Z_RefBatchSQLTextShort) )
                    {
                        outSQL.RefBatchSQLTextShort = TBaseXMLOperator.readNodeValue(reader);
                    }
                    else if (reader.IsStartElement(C_Classification.Rule) || reader.IsStartElement(C_Classification.SQLClassification))
                    {
                        //fill with rule
                        if (outSQL.Classification == null)
                        {
                            // Created on first use, so a Rule element and an SQLClassification
                            // element both fill the same Classification.
                            outSQL.Classification = new Classification();
                        }
                        // The whole element subtree is handed to the Classification as a string.
                        outSQL.Classification.FillDataFromXML(TBaseXMLOperator.readNodeTreeString(reader));
                    }
                }
                while (!isEmptyElement && reader.Read());
                // The SQL id is copied only after the loop, once the id attribute is certainly
                // known.
                if (outSQL.Classification != null)
                    outSQL.Classification.SQLID = outSQL.ID;
            }
        }

        /// <summary>
        /// Reads Stat children of the element named aXMLNode into StatInfo entries keyed by name,
        /// using the same name for StatName and DisplayName. The result is non-null even when the
        /// element is absent.
        /// </summary>
        private static void Read(XmlReader reader, out Dictionary<string, StatInfo> aAllStats, string aXMLNode)
        {
            aAllStats = new Dictionary<string, StatInfo>();
            if (TBaseXMLOperator.gotoNode(reader, aXMLNode))
            {
                do
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == aXMLNode) break;

                    reader.MoveToContent();
                    if (reader.IsStartElement(Z_Stat))
                    {
                        string _statName = reader.GetAttribute(Z_Name);
                        if (!string.IsNullOrEmpty(_statName))
                        {
                            double _number = TBaseCommon.TryParseDoubleWithConversion(TBaseXMLOperator.readNodeValue(reader));
                            StatInfo _info = new StatInfo();
                            // A repeated stat name keeps the last value read.
                            aAllStats[_statName] = _info;
                            _info.StatName = _statName;
                            _info.DisplayName = _statName;
                            _info.Value = _number;
                        }
                    }
                }
                while (reader.Read());
            }
        }

        /// <summary>
        /// Same walk as the StatInfo reader, but keeps string values, passed through
        /// FormatStatsValue. Used for the SQLKey and SQLInfo blocks.
        /// </summary>
        private static void Read(XmlReader reader, out Dictionary<string, string> aAllStats, string aXMLNode)
        {
            aAllStats = new Dictionary<string, string>();
            if (TBaseXMLOperator.gotoNode(reader, aXMLNode))
            {
                do
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == aXMLNode) break;

                    reader.MoveToContent();
                    if (reader.IsStartElement(Z_Stat) )
                    {
                        string _statName = reader.GetAttribute(Z_Name);
                        if (!string.IsNullOrEmpty(_statName))
                        {
                            // The Name attribute is read before readNodeValue runs, while the
                            // reader is still on the Stat start tag.
                            aAllStats[_statName] = FormatStatsValue(_statName, TBaseXMLOperator.readNodeValue(reader));
                        }
                    }
                }
                while (reader.Read());
            }
        }

        /// <summary>
        /// Adds digit grouping to whole-number row statistics and returns every other value
        /// unchanged.
        /// </summary>
        private static string FormatStatsValue(string aStatName, string aOrgValue)
        {
            switch (aStatName)
            {
                case Z_total_rows:
                case Z_last_rows:
                case Z_min_rows:
                case Z_max_rows:
                    long _number;
                    // Only text that parses as a long is reformatted. For example, "abc" or "12.5"
                    // comes back as given.
                    if (long.TryParse(aOrgValue, out _number))
                    {
                        // "n0" groups digits using the current culture. For example, 1234567
                        // becomes "1,234,567" under en-US.
                        return _number.ToString("n0");
                    }
                    return aOrgValue;
                default:
                    return aOrgValue;
            }
        }

        /// <summary>
        /// Fills a counters object supplied by the caller from the All and Used* child elements.
        /// </summary>
        private static void Read(XmlReader reader, SQLCounters outSQLCounters)
        {
            if (TBaseXMLOperator.gotoNode(reader, Z_SQLCounters))
            {
                do
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_SQLCounters) break;

                    reader.MoveToContent();
                    if (reader.IsStartElement(Z_ALL) )
                    {
                        // int.Parse throws FormatException on text that is not an integer,
                        // including empty text.
                        outSQLCounters.ALL = int.Parse(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_UsedSelect) )
                    {
                        outSQLCounters.SelectNum = int.Parse(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_UsedInsert) )
                    {
                        outSQLCounters.InsertNum = int.Parse(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_UsedUpdate) )
                    {
                        outSQLCounters.UpdateNum = int.Parse(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_UsedDelete) )
                    {
                        outSQLCounters.DeleteNum = int.Parse(TBaseXMLOperator.readNodeValue(reader));
                    }
                    else if (reader.IsStartElement(Z_UsedMerge) )
                    {
                        outSQLCounters.MergeNum = int.Parse(TBaseXMLOperator.readNodeValue(reader));
                    }

                }
                while (reader.Read());

            }
        }

        /// <summary>
        /// Builds a CriteriaValueList from KeyValue pairs inside a KeyValues element. When gotoNode
        /// finds no KeyValues element, the result is null.
        /// </summary>
        private static void Read(XmlReader reader, out CriteriaValueList outValueList)
        {
            outValueList = null;
            if (TBaseXMLOperator.gotoNode(reader, Z_KeyValues))
            {
                outValueList = new CriteriaValueList();
                do
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_KeyValues) break;

                    reader.MoveToContent();
                    if (reader.IsStartElement(Z_KeyValue))
                    {
                        // The key and value are reset for each pair, so a pair missing either part
                        // is dropped.
                        CriteriaValueType key = CriteriaValueType.None;
                        object value = null;

                        do
                        {
                            if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_KeyValue) break;

                            reader.MoveToContent();
                            if (reader.IsStartElement(Z_Key) )
                            {
                                // Enum.Parse throws ArgumentException for a key that is not a
                                // CriteriaValueType name.
                                key = (CriteriaValueType)Enum.Parse(typeof(CriteriaValueType), TBaseXMLOperator.readNodeValue(reader));
                            }
                            else if (reader.IsStartElement(Z_Value) )
                            {
                                // The Key must come before the Value, because the key read so far
                                // decides how the value is converted. The writer puts Key first.
                                switch(key)
                                {
                                    case CriteriaValueType.TotalRows:
                                        // Only TotalRows values are converted. For example, "500"
                                        // becomes the int 500; Convert.ToInt32 throws
                                        // FormatException on other text.
                                        value = Convert.ToInt32(TBaseXMLOperator.readNodeValue(reader));
                                        break;
                                }
                            }

                        }
                        while (reader.Read());

                        // Pairs whose key has no conversion above keep a null value and are not
                        // stored.
                        if (key != CriteriaValueType.None && value != null)
                        {
                            outValueList.SetValue(key, value);
                        }
                    }
                }
                while (reader.Read());
            }
        }

        /// <summary>
        /// Copies the source profile block into the given Set, storing each empty element as null.
        /// </summary>
        private static void ReadSourceProfile(XmlReader reader, Set refSet)
        {
            if (TBaseXMLOperator.gotoNode(reader, Z_SourceConnectionProfile))
            {
                do
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_SourceConnectionProfile) break;
                    reader.MoveToContent();
                    if (reader.IsStartElement(Z_ConnectionProfile))
                    {
                        string _ConnecitonProfile = TBaseXMLOperator.readNodeValue(reader);
                        refSet.SourceConnectioonProfile = string.IsNullOrEmpty(_ConnecitonProfile) ? null : _ConnecitonProfile;
                    }
                    else if (reader.IsStartElement(Z_Database))
                    {
                        string _Database = TBaseXMLOperator.readNodeValue(reader);
                        refSet.SourceDatabase = string.IsNullOrEmpty(_Database) ? null : _Database;
                    }
                    else if (reader.IsStartElement(Z_Schema))
                    {
                        string _Schema = TBaseXMLOperator.readNodeValue(reader);
                        refSet.SourceSchema = string.IsNullOrEmpty(_Schema) ? null : _Schema;
                    }
                    else if (reader.IsStartElement(Z_PassWord))
                    {
                        string _PassWord = TBaseXMLOperator.readNodeValue(reader);
                        // The password is kept exactly as it appears in the XML.
                        refSet.SourcePassWord = string.IsNullOrEmpty(_PassWord) ? null : _PassWord;
                    }
                }
                while (reader.Read());
            }
        }
        /// <summary>
        /// Same as the source profile reader, but fills the Original* fields.
        /// </summary>
        private static void ReadOriginalProfile(XmlReader reader, Set refSet)
        {
            if (TBaseXMLOperator.gotoNode(reader, Z_OriginalConnectionProfile))
            {
                do
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_OriginalConnectionProfile) break;
                    reader.MoveToContent();
                    if (reader.IsStartElement(Z_ConnectionProfile))
                    {
                        string _ConnecitonProfile = TBaseXMLOperator.readNodeValue(reader);
                        refSet.OriginalConnecitonProfile = string.IsNullOrEmpty(_ConnecitonProfile) ? null : _ConnecitonProfile;
                    }
                    else if (reader.IsStartElement(Z_Database))
                    {
                        string _Database = TBaseXMLOperator.readNodeValue(reader);
                        refSet.OriginalDatabase = string.IsNullOrEmpty(_Database) ? null : _Database;
                    }
                    else if (reader.IsStartElement(Z_Schema))
                    {
                        string _Schema = TBaseXMLOperator.readNodeValue(reader);
                        refSet.OriginalSchema = string.IsNullOrEmpty(_Schema) ? null : _Schema;
                    }
                    else if (reader.IsStartElement(Z_PassWord))
                    {
                        string _PassWord = TBaseXMLOperator.readNodeValue(reader);
                        refSet.OriginalPassWord = string.IsNullOrEmpty(_PassWord) ? null : _PassWord;
                    }
                }
                while (reader.Read());
            }
        }


        /// <summary>
        /// Reads each aChildNote element under aListStartNote as a string, in document order. The
        /// list is non-null even when the parent element is absent.
        /// </summary>
        private static void Read(XmlReader reader, out List<string> outList, string aListStartNote, string aChildNote)
        {
            outList = new List<string>();
            if (TBaseXMLOperator.gotoNode(reader, aListStartNote))
            {
                do
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == aListStartNote) break;
                    
                    reader.MoveToContent();
                    if (reader.IsStartElement(aChildNote))
                    {
                        outList.Add(TBaseXMLOperator.readNodeValue(reader));
                    }
                }
                while (reader.Read());
            }
        }

        #endregion

        #region XML -->  object
        /// <summary>
        /// Parses a Sets document into all of its Set elements. When gotoNode finds no Sets
        /// element, outSets is null.
        /// </summary>
        public static void Read(string aXML, out ObservableCollection<Set> outSets)
        {
            using (StringReader reader = new StringReader(aXML))
            {
                // The reader is disposed before the StringReader underneath it, because of the
                // nesting of the two using blocks.
                using (XmlReader xreader = XmlReader.Create(reader, TSQLSvrCommonXml.ReaderSettings))
                {
                    if (TBaseXMLOperator.gotoNode(xreader, Z_Sets))
                    {
                        outSets = new ObservableCollection<Set>();
                        do
                        {
                            if (xreader.NodeType == XmlNodeType.EndElement && xreader.Name == Z_Sets) break;
                            xreader.MoveToContent();
                            // This is a while, not an if, because a self-closing Set makes Read
                            // stop on the next Set start tag, and that Set must be read without
                            // another Read() in between.
                            while (xreader.IsStartElement(Z_Set))
                            {
                                Set _set;
                                Read(xreader, out _set);
                                outSets.Add(_set);
                            }
                        }
                        while (xreader.Read());
                    }
                    else
                    {
                        outSets = null;
                    }
                }
            }
        }

        /// <summary>
        /// Parses a Servers document into one Group per Server element; outGroups is null if
        /// gotoNode finds no Servers element.
        /// </summary>
        public static void Read(string aXML, out ObservableCollection<Group> outGroups)
        {
            using (StringReader reader = new StringReader(aXML))
            {
                using (XmlReader xreader = XmlReader.Create(reader, TSQLSvrCommonXml.ReaderSettings))
                {
                    if (TBaseXMLOperator.gotoNode(xreader, Z_Servers))
                    {
                        outGroups = new ObservableCollection<Group>();
                        do
                        {
                            if (xreader.NodeType == XmlNodeType.EndElement && xreader.Name == Z_Servers) break;
                            xreader.MoveToContent();
                            if (xreader.IsStartElement(Z_Server) )
                            {
                                Group group;
                                Read(xreader, out group);
                                outGroups.Add(group);
                            }
                        }
                        while (xreader.Read());
                    }
                    else
                    {
                        outGroups = null;
                    }
                }
            }
        }

        /// <summary>
        /// Reads only the first Set under Sets; outSet stays null if there is none.
        /// </summary>
        public static void Read(string aXML, out Set outSet)
        {
            outSet = null;
            using (StringReader reader = new StringReader(aXML))
            {
                using (XmlReader xreader = XmlReader.Create(reader, TSQLSvrCommonXml.ReaderSettings))
                {
                    if (TBaseXMLOperator.gotoNode(xreader, Z_Sets) )
                    {
                        do
                        {
                            if (xreader.NodeType == XmlNodeType.EndElement && xreader.Name == Z_Sets) break;
                            xreader.MoveToContent();
                            if (xreader.IsStartElement(Z_Set) )
                            {
                                Read(xreader, out outSet);
                                // Stops after the first Set, even if more follow.
                                break;
                            }
                        }
                        while (xreader.Read());
                    }
                }
            }
        }

        /// <summary>
        /// Reads the KeyValues of the first Set under Sets, matching the layout
        /// Write(CriteriaValueList) produces. The Set id and connection profile written with it are
        /// not read back here.
        /// </summary>
        public static void Read(string aXML, out CriteriaValueList outValueList)
        {
            outValueList = null;
            using (StringReader reader = new StringReader(aXML))
            {
                using (XmlReader xreader = XmlReader.Create(reader, TSQLSvrCommonXml.ReaderSettings))
                {
                    if (TBaseXMLOperator.gotoNode(xreader, Z_Sets) )
                    {
                        do
                        {
                            if (xreader.NodeType == XmlNodeType.EndElement && xreader.Name == Z_Sets) break;

                            xreader.MoveToContent();
                            if (xreader.IsStartElement(Z_Set) )
                            {
                                Read(xreader, out outValueList);
                                break;
                            }
                        }
                        while (xreader.Read());
                    }
                }
            }
        }
        #endregion

        #region Write

        /// <summary>
        /// Wraps a single Set in a Sets root, the layout that Read(string, out Set) expects.
        /// </summary>
        public static string Write(Set aSet)
        {
            string outString;
            // Every public string writer here locks the same settings object, so no two of them
            // run at the same time.
            lock (TSQLSvrCommonXml.WriterSettings)
            {
                StringBuilder sb = new StringBuilder();
                using (XmlWriter _writer = XmlWriter.Create(sb, TSQLSvrCommonXml.WriterSettings))
                {
                    _writer.WriteStartDocument();
                    _writer.WriteStartElement(Z_Sets);
                    Write(_writer, aSet);
                    _writer.WriteEndElement();
                    _writer.WriteEndDocument();
                }
                // The text is taken only after the using block has disposed the writer, because
                // disposing flushes its buffered output into sb.
                outString = sb.ToString();
            }
            return outString;
        }

        /// <summary>
        /// Writes every Set in order under one Sets root.
        /// </summary>
        public static string Write(ObservableCollection<Set> aSets)
        {
            string outString;
            lock (TSQLSvrCommonXml.WriterSettings)
            {
                StringBuilder sb = new StringBuilder();
                using (XmlWriter _writer = XmlWriter.Create(sb, TSQLSvrCommonXml.WriterSettings))
                {
                    _writer.WriteStartDocument();
                    _writer.WriteStartElement(Z_Sets);
                    foreach (Set _set in aSets)
                    {
                        Write(_writer, _set);
                    }
                    _writer.WriteEndElement();
                    _writer.WriteEndDocument();
                }
                outString = sb.ToString();
            }
            return outString;
        }

        /// <summary>
        /// Writes a CriteriaValueList as a Sets/Set document whose KeyValues hold the pairs.
        /// </summary>
        public static string Write(CriteriaValueList aValueList)
        {
            string outString;
            lock (TSQLSvrCommonXml.WriterSettings)
            {
                StringBuilder sb = new StringBuilder();
                using (XmlWriter _writer = XmlWriter.Create(sb, TSQLSvrCommonXml.WriterSettings))
                {
                    _writer.WriteStartDocument();
                    _writer.WriteStartElement(Z_Sets);
                    Write(_writer, aValueList);
                    _writer.WriteEndElement();
                    _writer.WriteEndDocument();
                }
                outString = sb.ToString();
            }
            return outString;
        }

        /// <summary>
        /// Writes SQLProfilerCriteria in the layout ReadSQLProfilerCriteria reads: a TraceSource
        /// list, an optional Filter block, and the closing CollectCriteria tag.
        /// </summary>
        internal static void Write(XmlWriter _writer, SQLProfilerCriteria sQLProfilerCriteria)
        {
            _writer.WriteStartElement(Z_CollectCriteria);
            _writer.WriteStartElement(Z_TraceSource);
            foreach (TraceSource _source in sQLProfilerCriteria.TraceSources)
            {
                // Only TraceFile and TraceTable sources are written; sources of any other type are
                // left out of the XML.
                switch (_source.SourceType)
                {
                    case TraceSourceType.TraceFile:
                        _writer.WriteStartElement(Z_SourceItem);
                        _writer.WriteAttributeString(Z_Type, _source.SourceType.ToString());
                        // The error type is written here so the standalone TraceSource reader can
                        // restore it.
                        _writer.WriteAttributeString(Z_ErrorType, _source.ErrorType.ToString());
                        // A file source stores its path under Name; the reader maps that back to
                        // SourcePath for TraceFile items.
                        TBaseXMLOperator.WriteNode(_writer, Z_Name, _source.SourcePath, true);
                        _writer.WriteEndElement();
                        break;
                    case TraceSourceType.TraceTable:
                        _writer.WriteStartElement(Z_SourceItem);
                        _writer.WriteAttributeString(Z_Type, _source.SourceType.ToString());
                        _writer.WriteAttributeString(Z_ErrorType ,_source.ErrorType.ToString());
                        TBaseXMLOperator.WriteNode(_writer, Z_ConnectionProfile, _source.ConnectionProfile, true);
                        TBaseXMLOperator.WriteNode(_writer, Z_Name, _source.TraceTableName, true);
                        TBaseXMLOperator.WriteNode(_writer, Z_Schema, _source.SchemaName, true);
                        TBaseXMLOperator.WriteNode(_writer, Z_Database, _source.DatabaseName, true);
                        _writer.WriteEndElement();
                        break;
                }
            }
            // A full end tag, so that an empty list does not read on past its element.
            _writer.WriteFullEndElement();
            // Should only have one top node
            if (sQLProfilerCriteria.FilterCriteria != null && sQLProfilerCriteria.FilterCriteria.Count > 1)
            {
                _writer.WriteStartElement(Z_Filter);
                //Top node
                FilterCriteria _dmRootFilter = sQLProfilerCriteria.FilterCriteria.Where(dmFilter => { return dmFilter.IsRootNood; }).SingleOrDefault();
                // With no root entry, an empty Filter element is written.
                if (_dmRootFilter != null)
                {
                    _writer.WriteStartElement(Z_Operator);
                    // The root's Action attribute is the ToString of what
                    // SSCommonUtil.StringToOperator returns for the root's display name.
                    _writer.WriteAttributeString(Z_Action,
                    SSCommonUtil.StringToOperator(_dmRootFilter.ActionName.DisplayName).ToString());
                    foreach (FilterCriteria _filterCriteria in sQLProfilerCriteria.FilterCriteria)
                    {
                        // The root itself is skipped here; every other entry becomes an
                        // OperatorGroup, regardless of its ParentID.
                        if (!_filterCriteria.IsRootNood)
                        {
                            _writer.WriteStartElement(Z_OperatorGroup);
                            _writer.WriteStartElement(Z_OperatorName);
                            _writer.WriteAttributeString(Z_value, 
                                SSCommonUtil.StringToOperatorName(_filterCriteria.OperatorName.DisplayName).ToString());
                            _writer.WriteEndElement();

                            _writer.WriteStartElement(Z_OperatorType);
                            _writer.WriteAttributeString(Z_value,
                                SSCommonUtil.StringToOperatorType(_filterCriteria.OperatorType.DisplayName).ToString()); 
                            _writer.WriteEndElement();

                            _writer.WriteStartElement(Z_OperatorValue);
                            // The operator value is written as given, without conversion.
                            _writer.WriteAttributeString(Z_value, _filterCriteria.OperatorValue);
                            _writer.WriteEndElement();

                            // Closes the OperatorGroup. The next two end calls close Operator and
                            // Filter.
                            _writer.WriteEndElement();
                        }
                    }
                    _writer.WriteEndElement();
                }
                _writer.WriteEndElement();
            }
            

            // Closes CollectCriteria, whether or not a Filter was written.
            _writer.WriteEndElement();

        }
        /// <summary>
        /// Writes PlanCacheCriteria in the layout ReadPlanCacheCriteria reads; enum values are
        /// stored by their names.
        /// </summary>
        public static void Write(XmlWriter _writer, PlanCacheCriteria aCriteria)
        {
            _writer.WriteStartElement(Z_CollectCriteria);
            TBaseXMLOperator.WriteNode(_writer, Z_DatabaseFilter, aCriteria.DatabaseFilter.ToString(), true);
            _writer.WriteStartElement(Z_Databases);
            foreach (CriteriaDatabase _db in aCriteria.DatabaseList)
            {
                _writer.WriteStartElement(Z_Database);
                _writer.WriteAttributeString(Z_Name, _db.Database);
                _writer.WriteAttributeString(Z_Include, _db.Include.ToString());
                _writer.WriteEndElement();
            }
            // A full end tag, so that an empty list does not read on past its element.
            _writer.WriteFullEndElement();
            TBaseXMLOperator.WriteNode(_writer, Z_NumberOfSQLFilter, aCriteria.NumberOfSQLFilter.ToString(), true);
            // The last argument is false for the two integer fields and true for the text fields.
            TBaseXMLOperator.WriteNode(_writer, Z_TotalRows, aCriteria.TotalRows.ToString(), false);
            TBaseXMLOperator.WriteNode(_writer, Z_RetrieveRows, aCriteria.RetrieveRows.ToString(), false);
            TBaseXMLOperator.WriteNode(_writer, Z_RetrieveRowsBy, aCriteria.RetrieveRowsBy, true);
            _writer.WriteEndElement();

        }


        /// <summary>
        /// Writes every Group as a Server element under one Servers root.
        /// </summary>
        public static string Write(ObservableCollection<Group> aGroups)
        {
            string outString;
            lock (TSQLSvrCommonXml.WriterSettings)
            {
                StringBuilder sb = new StringBuilder();
                using (XmlWriter _writer = XmlWriter.Create(sb, TSQLSvrCommonXml.WriterSettings))
                {
                    _writer.WriteStartDocument();
                    _writer.WriteStartElement(Z_Servers);
                    foreach (Group _item in aGroups)
                    {
                        Write(_writer, _item);
                    }
                    _writer.WriteEndElement();
                    _writer.WriteEndDocument();
                }
                outString = sb.ToString();
            }
            return outString;
        }

        /// <summary>
        /// Writes only the id, the load type, the server name and the connection profile; the
        /// Group's other fields are not stored.
        /// </summary>
        private static void Write(XmlWriter _Writer, Group aGroup)
        {
            _Writer.WriteStartElement(Z_Server);

            if (!string.IsNullOrEmpty(aGroup.ID))
            {
                _Writer.WriteAttributeString(Z_id, aGroup.ID);
            }

            // The FSType attribute is left out for the All load type.
            if (aGroup.LoadGroupSetType != LoadGroupSetType.All)
            {
                _Writer.WriteAttributeString(Z_SType, aGroup.LoadGroupSetType.ToString());
            }

            //configure : name
            if (!string.IsNullOrEmpty(aGroup.ServerName))
            {
            TBaseXMLOperator.WriteNode(_Writer, Z_ServerName, aGroup.ServerName, true); 
            }

            //configure : Connection
            if (!string.IsNullOrEmpty(aGroup.ConnecitonProfile))
            {
                TBaseXMLOperator.WriteNode(_Writer, Z_ConnectionProfile, aGroup.ConnecitonProfile, true);    
            }

            _Writer.WriteEndElement();
        }
        /// <summary>
        /// Writes a Set's id, state and source type as attributes, then its profiles, criteria, id
        /// lists, data types and chart settings, and finally its name.
        /// </summary>
        private static void Write(XmlWriter _Writer, Set aSet)
        {
            _Writer.WriteStartElement(Z_Set);

            if (!string.IsNullOrEmpty(aSet.ID))
            {
                _Writer.WriteAttributeString(Z_id, aSet.ID);
            }

            //configure :Set State
            if (aSet.State != SetStates.Initial)
            {
                // The status attribute is left out for the Initial state.
                _Writer.WriteAttributeString(Z_status, aSet.State.ToString());
            }

            //configure :Source Type
            if (aSet.SSourceType != SourceType.None)
            {
                _Writer.WriteAttributeString(Z_SType, aSet.SSourceType.ToString());
            }

            //configure :source connection profile
            if (!string.IsNullOrEmpty(aSet.SourceConnectioonProfile))
            {
                // The profile block is written only when a connection profile exists; its
                // database, schema and password are then added only if non-empty.
                _Writer.WriteStartElement(Z_SourceConnectionProfile);
                TBaseXMLOperator.WriteNode(_Writer, Z_ConnectionProfile, aSet.SourceConnectioonProfile, true);
                if (!string.IsNullOrEmpty(aSet.SourceDatabase))
                {
                    TBaseXMLOperator.WriteNode(_Writer, Z_Database, aSet.SourceDatabase, true);
                }
                if (!string.IsNullOrEmpty(aSet.SourceSchema))
                {
                    TBaseXMLOperator.WriteNode(_Writer, Z_Schema, aSet.SourceSchema, true);    
                }
                if (!string.IsNullOrEmpty(aSet.SourcePassWord))
                {
                    TBaseXMLOperator.WriteNode(_Writer, Z_PassWord, aSet.SourcePassWord, true);    
                }
                _Writer.WriteEndElement();
            }

            //configure :original connection profile
            if (!string.IsNullOrEmpty(aSet.OriginalConnecitonProfile))
            {
                _Writer.WriteStartElement(Z_OriginalConnectionProfile);
                TBaseXMLOperator.WriteNode(_Writer, Z_ConnectionProfile, aSet.OriginalConnecitonProfile, true);
                if (!string.IsNullOrEmpty(aSet.OriginalDatabase))
                {
                    TBaseXMLOperator.WriteNode(_Writer, Z_Database, aSet.OriginalDatabase, true);
                }
                if (!string.IsNullOrEmpty(aSet.OriginalSchema))
                {
                    TBaseXMLOperator.WriteNode(_Writer, Z_Schema, aSet.OriginalSchema, true);
                }
                if (!string.IsNullOrEmpty(aSet.OriginalPassWord))
                {
                    TBaseXMLOperator.WriteNode(_Writer, Z_PassWord, aSet.OriginalPassWord, true);    
                }
                _Writer.WriteEndElement();
            }

            //configure :Collect Criteria
            if (aSet.Criteria != null)
            {
                // The criteria object writes its own XML onto the same writer.
                aSet.Criteria.Write(_Writer);
            }

            if (CollectionUtils.HasElement(aSet.SQLs))
            {
                // Statements are stored as self-closing SQL elements with only their ids, so
                // reading them back gives WorkloadSQL objects carrying just an ID.
                Write(_Writer, (IEnumerable<WorkloadSQL>)aSet.SQLs);
            }

            if (CollectionUtils.HasElement(aSet.Batchs))
            {
                Write(_Writer, (IEnumerable<BatchSQL>)aSet.Batchs);
            }

            if (CollectionUtils.HasElement(aSet.DBObjs))
            {
                Write(_Writer, (IEnumerable<DBObject>)aSet.DBObjs);
            }

            //configure :data types control
            if (aSet.DataTypes != null && aSet.DataTypes.Count > 0)
            {
                Write(_Writer, aSet.DataTypes);
            }

            if (aSet.SetChartOptionDictionary != null && aSet.SetChartOptionDictionary.Count > 0)
            {
                Write(_Writer, aSet.SetChartOptionDictionary);
            }


            //configure : name
            if (!string.IsNullOrWhiteSpace(aSet.SetName))
            {
                // Blank or whitespace-only names are not written; the reader accepts the Name
                // element in any position among the Set's children.
                TBaseXMLOperator.WriteNode(_Writer, Z_Name, aSet.SetName, true); 
            }
            _Writer.WriteEndElement();
        }

        /// <summary>
        /// Writes one ChartOptionSetting per page, tagged with the page name, and stores every
        /// value as CDATA text.
        /// </summary>
        private static void Write(System.Xml.XmlWriter _Writer, Dictionary<SummaryPage, ChartOptionSetting> chartOptionSettings)
        {
            _Writer.WriteStartElement(Z_ChartOptionSettings);
            foreach (SummaryPage sp in chartOptionSettings.Keys)
            {
                _Writer.WriteStartElement(Z_ChartOptionSetting);
                _Writer.WriteAttributeString(Z_Type,sp.ToString());

                _Writer.WriteStartElement(Z_ChartTopNSettingMode);
                // Enum values are stored by name so the reader's Enum.TryParse can restore them.
                _Writer.WriteCData(chartOptionSettings[sp].ChartOptionTopNSettingMode.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartTopNSettingValue);
                _Writer.WriteCData(chartOptionSettings[sp].ChartOptionTopNValue.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartTopNPercentageValue);
                _Writer.WriteCData(TBaseCommon.DoubleToStrWithConversion(chartOptionSettings[sp].ChartOptionTopNPercentageValue));
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartOptionTopNConsumption);
                _Writer.WriteCData(TBaseCommon.DoubleToStrWithConversion(chartOptionSettings[sp].ChartOptionTopNConsumption));
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartDisplaySQLRange);
                _Writer.WriteCData(chartOptionSettings[sp].ChartOptionDisplaySQLRange.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartDisplaySQLNumber);
                _Writer.WriteCData(chartOptionSettings[sp].ChartOptionDisplaySQLNumber.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartDisplayGoalName);
                _Writer.WriteCData(chartOptionSettings[sp].DisplayGoalName);
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartOptionOneCheck);
                _Writer.WriteCData(chartOptionSettings[sp].ChartOptionOneCheck.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartOptionTwoCheck);
                _Writer.WriteCData(chartOptionSettings[sp].ChartOptionTwoCheck.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartOptionThreeCheck);
                _Writer.WriteCData(chartOptionSettings[sp].ChartOptionThreeCheck.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_ChartOptionFourCheck);
                _Writer.WriteCData(chartOptionSettings[sp].ChartOptionFourCheck.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_SummaryGridDisplayMode);
                _Writer.WriteCData(chartOptionSettings[sp].SummaryGridDisplayMode.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_DetailGridDisplayMode);
                _Writer.WriteCData(chartOptionSettings[sp].DetailGridDisplayMode.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteStartElement(Z_StatisticGridDisplayMode);
                _Writer.WriteCData(chartOptionSettings[sp].StatisticGridDisplayMode.ToString());
                _Writer.WriteEndElement();

                _Writer.WriteEndElement();
            }

            _Writer.WriteEndElement();
        }

        private static void Write(System.Xml.XmlWriter _Writer, ObservableCollection<DataTypeInfo> observableCollection)
        {
            _Writer.WriteStartElement(Z_DataTypes);
            foreach (DataTypeInfo dt in observableCollection)
            {
                _Writer.WriteStartElement(Z_DataType);
                // Both values are stored as attributes on an empty DataType element.
                _Writer.WriteAttributeString(Z_node, dt.CurrentDataType.ToString());
                _Writer.WriteAttributeString(Z_each, dt.NumOfEachReturn.ToString());
                _Writer.WriteEndElement();
            }
            _Writer.WriteEndElement();
        }

        /// <summary>
        /// Writes each statement as a self-closing SQL element carrying only its id attribute.
        /// </summary>
        private static void Write(XmlWriter _Writer, IEnumerable<WorkloadSQL> aSQLs)
        {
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
        /// Builds a STATEMENTS document: one STATEMENT per SQL with its text, the given parsing
        /// user, and a fixed list of STAT entries.
        /// </summary>
        public static string Write(IEnumerable<WorkloadSQL> aSQLs, string aParsingUser)
        {
            string outString;
            lock (TSQLSvrCommonXml.WriterSettings)
            {
                StringBuilder sb = new StringBuilder();
                using (XmlWriter _writer = XmlWriter.Create(sb, TSQLSvrCommonXml.WriterSettings))
                {
                    _writer.WriteStartDocument();
                    _writer.WriteStartElement(Z_STATEMENTS);
                    foreach (WorkloadSQL sql in aSQLs)
                    {
                        _writer.WriteStartElement(Z_STATEMENT);
                        _writer.WriteStartElement(Z_SQLTEXT_H);
                        // The statement text and the parsing user are written as CDATA.
                        _writer.WriteCData(sql.SQLText);
                        _writer.WriteEndElement();

                        _writer.WriteStartElement(Z_PARSINGUSER);
                        _writer.WriteCData(aParsingUser);
                        _writer.WriteEndElement();

                        _writer.WriteStartElement(Z_STATS);
                        _writer.WriteStartElement(Z_STAT);
                        _writer.WriteAttributeString(Z_name, Z_BufferGets);
                        // Buffer gets, disk reads, their per-execution forms and elapsed time are
                        // always written as "0".
                        _writer.WriteAttributeString(Z_value, "0");
                        _writer.WriteEndElement();

                        _writer.WriteStartElement(Z_STAT);
                        _writer.WriteAttributeString(Z_name, Z_BufferGetsPer);
                        _writer.WriteAttributeString(Z_value, "0");
                        _writer.WriteEndElement();

                        _writer.WriteStartElement(Z_STAT);
                        _writer.WriteAttributeString(Z_name, Z_DiskRead);
                        _writer.WriteAttributeString(Z_value, "0");
                        _writer.WriteEndElement();

                        _writer.WriteStartElement(Z_STAT);
                        _writer.WriteAttributeString(Z_name, Z_DiskReadPer);
                        _writer.WriteAttributeString(Z_value, "0");
                        _writer.WriteEndElement();

                        _writer.WriteStartElement(Z_STAT);
                        _writer.WriteAttributeString(Z_name, Z_ElapsedTime);
                        _writer.WriteAttributeString(Z_value, "0");
                        _writer.WriteEndElement();

                        _writer.WriteStartElement(Z_STAT);
                        _writer.WriteAttributeString(Z_name, Z_Executions);
                        // Uses execution_count if present, otherwise Execution. A Value of 12 is
                        // written as "12"; with neither key, the Executions STAT has no value
                        // attribute.
                        if (sql.SQLActaulStatList.ContainsKey(Z_Execution_count))
                        {
                            _writer.WriteAttributeString(Z_value, sql.SQLActaulStatList[Z_Execution_count].Value.ToString());
                        }
                        else if (sql.SQLActaulStatList.ContainsKey(Z_Execution))
                        {
                            _writer.WriteAttributeString(Z_value, sql.SQLActaulStatList[Z_Execution].Value.ToString());
                        }
                        _writer.WriteEndElement();

                        _writer.WriteStartElement(Z_STAT);
                        _writer.WriteAttributeString(Z_name, Z_Weight);
                        // Every statement is given the weight "5".
                        _writer.WriteAttributeString(Z_value, "5");
                        _writer.WriteEndElement();
                        // Closes STATS; the next call closes STATEMENT.
                        _writer.WriteEndElement();
                        _writer.WriteEndElement();
                    }
                    _writer.WriteEndElement();
                    _writer.WriteEndDocument();
                }
                outString = sb.ToString();
            }

            return outString;
        }

        /// <summary>
        /// Writes each batch as a self-closing BatchSQL element carrying only its id.
        /// </summary>
        private static void Write(XmlWriter _Writer, IEnumerable<BatchSQL> aBatchs)
        {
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
        /// Writes each object as a self-closing DBObject element carrying only its id.
        /// </summary>
        private static void Write(XmlWriter _Writer, IEnumerable<DBObject> aObjects)
        {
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
        /// Writes the Set wrapper, the optional source profile, and one KeyValue per pair returned
        /// by GetValues.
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
                TBaseXMLOperator.WriteNode(_Writer, Z_ConnectionProfile, aValueList.SetConnectionProfile, true);
                _Writer.WriteEndElement();
            }
            _Writer.WriteStartElement(Z_KeyValues);
            foreach (KeyValuePair<CriteriaValueType, object> pair in aValueList.GetValues())
            {
                _Writer.WriteStartElement(Z_KeyValue);
                TBaseXMLOperator.WriteNode(_Writer, Z_Key, pair.Key.ToString(), true);
                // Values are stored through ToString; for TotalRows, 500 becomes "500", which the
                // reader converts back with Convert.ToInt32.
                TBaseXMLOperator.WriteNode(_Writer, Z_Value, pair.Value.ToString(), true);
                _Writer.WriteEndElement();
            }
            _Writer.WriteEndElement();
            _Writer.WriteEndElement();
        }

        #endregion

        #region Format
        /// <summary>
        /// Re-indents an XML string by loading it into an XmlDocument and writing it back out with
        /// indented formatting.
        /// </summary>
        public static string FormatXml(string sUnformattedXml)
        {
            XmlDocument doc = new XmlDocument();
            // LoadXml throws XmlException if the text is not well-formed.
            doc.LoadXml(sUnformattedXml);
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            XmlTextWriter xtw = null;
            try
            {
                xtw = new XmlTextWriter(sw);
                xtw.Formatting = Formatting.Indented;
                doc.WriteTo(xtw);
            }
            finally
            {
                // Closing the writer flushes its output into sb, which is why sb is read only
                // after this finally block.
                if (xtw != null)
                    xtw.Close();
            }
            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// Writes a bare TraceSource list of file and table items. Unlike the criteria writer, it
        /// adds no ErrorType attribute.
        /// </summary>
        public static string Write(ObservableCollection<TraceSource> observableCollection)
        {
            string outString;
            lock (TSQLSvrCommonXml.WriterSettings)
            {
                StringBuilder sb = new StringBuilder();
                using (XmlWriter _writer = XmlWriter.Create(sb, TSQLSvrCommonXml.WriterSettings))
                {
                    _writer.WriteStartDocument();
                    _writer.WriteStartElement(Z_TraceSource);
                    foreach (TraceSource _source in observableCollection)
                    {
                        switch (_source.SourceType)
                        {
                            case TraceSourceType.TraceFile:
                                _writer.WriteStartElement(Z_SourceItem);
                                _writer.WriteAttributeString(Z_Type, _source.SourceType.ToString());
                                TBaseXMLOperator.WriteNode(_writer, Z_Name, _source.SourcePath, true);
                                _writer.WriteEndElement();
                                break;
                            case TraceSourceType.TraceTable:
                                _writer.WriteStartElement(Z_SourceItem);
                                _writer.WriteAttributeString(Z_Type, _source.SourceType.ToString());
                                TBaseXMLOperator.WriteNode(_writer, Z_ConnectionProfile, _source.ConnectionProfile, true);
                                TBaseXMLOperator.WriteNode(_writer, Z_Name, _source.TraceTableName, true);
                                TBaseXMLOperator.WriteNode(_writer, Z_Schema, _source.SchemaName, true);
                                TBaseXMLOperator.WriteNode(_writer, Z_Database, _source.DatabaseName, true);
                                _writer.WriteEndElement();
                                break;
                        }
                    }
                    _writer.WriteEndElement();
                    _writer.WriteEndDocument();
                }
                outString = sb.ToString();
            }

            return outString;
        }

        /// <summary>
        /// Parses a TraceSource document into one TraceSource per SourceItem; the result is null
        /// when gotoNode finds no TraceSource element.
        /// </summary>
        public static void Read(string aXML, out ObservableCollection<TraceSource> rtnTraceSource)
        {
            rtnTraceSource = null;
            using (StringReader reader = new StringReader(aXML))
            {
                using (XmlReader xreader = XmlReader.Create(reader, TSQLSvrCommonXml.ReaderSettings))
                {
                    if (TBaseXMLOperator.gotoNode(xreader, Z_TraceSource))
                    {
                        rtnTraceSource = new ObservableCollection<TraceSource>();
                        do
                        {
                            if (xreader.NodeType == XmlNodeType.EndElement && xreader.Name == Z_TraceSource) break;
                            xreader.MoveToContent();
                            if (xreader.IsStartElement(Z_SourceItem) )
                            {
                                TraceSource _source ;
                                Read(xreader, out _source);
                                rtnTraceSource.Add(_source);
                            }
                        }
                        while (xreader.Read());
                    }
                }
            }
        }

        /// <summary>
        /// Reads one SourceItem, taking both the Type and ErrorType attributes. The result is never
        /// null, even when gotoNode finds no SourceItem element.
        /// </summary>
        private static void Read(XmlReader reader, out TraceSource tempTraceSource)
        {
            tempTraceSource = new TraceSource();
            if (TBaseXMLOperator.gotoNode(reader, Z_SourceItem))
            {
                do
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_SourceItem) break;
                    reader.MoveToContent();
                    if (reader.IsStartElement(Z_SourceItem))
                    {
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == Z_Type)
                            {
                                TraceSourceType _sourceType = TraceSourceType.None;
                                // A Type that fails to parse gives default(TraceSourceType).
                                Enum.TryParse(reader.Value, out _sourceType);
                                tempTraceSource.SourceType = _sourceType;
                            }
                            else if (reader.Name == Z_ErrorType)
                            {
                                ErrorType _errorType = ErrorType.None;
                                Enum.TryParse(reader.Value, out _errorType);
                                tempTraceSource.ErrorType = _errorType;
                            }
                        }
                    }
                    else if (reader.IsStartElement(Z_Name))
                    {
                        // Here, unlike ReadProfilerSourceItem, a Name on any source that is not a
                        // table becomes its SourcePath.
                        if (tempTraceSource.SourceType == TraceSourceType.TraceTable)
                        {
                            tempTraceSource.TraceTableName = TBaseXMLOperator.readNodeValue(reader);
                        }
                        else
                        {
                            tempTraceSource.SourcePath = TBaseXMLOperator.readNodeValue(reader);
                        }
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
                }
                while (reader.Read());
            }
        }

        /// <summary>
        /// Reads an ErrorMessage element's ShowHelp and HelpTopicID attributes and its text. The
        /// result is non-null even when the element is absent.
        /// </summary>
        private static void Read(XmlReader reader, out ErrorDetails outError)
        {
            outError = new ErrorDetails();
            if (TBaseXMLOperator.gotoNode(reader, Z_ErrorMessage))
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == Z_ErrorMessage) return;

                if (reader.IsStartElement(Z_ErrorMessage))
                {
                    while (reader.MoveToNextAttribute())
                    {
                        if (reader.Name == Z_ShowHelp)
                        {
                            bool isShow = false;
                            // A missing or unparsable ShowHelp attribute means help is not shown.
                            bool.TryParse(reader.Value, out isShow);
                            outError.ShowHelp = isShow;
                        }
                        else if (reader.Name == Z_HelpTopicID)
                        {
                            outError.HelpTopicID = reader.Value;
                        }
                    }

                    // After the attribute loop the reader sits on an attribute. MoveToContent
                    // moves it back to the owning ErrorMessage element, so the message text can be
                    // read.
                    reader.MoveToContent();
                    outError.ErrorMessage = TBaseXMLOperator.readNodeValue(reader);
                }
            }
        }

    }
}
