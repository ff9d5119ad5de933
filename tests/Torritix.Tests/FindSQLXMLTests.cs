/*
 * Round-trip and parsing tests for FindSQLXML, the XML reader and writer of search sets, server
 * groups, criteria values and trace sources, plus the engine error parser. Most tests build
 * objects with the two set factories below, pass them through Write and back through Read, and
 * compare field by field. Others read hand-written XML to pin down how the reader treats engine
 * output and missing, empty or malformed values. The factories give each set its own ID, so the
 * order of sets after reading can be checked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Torritix.Tuning.SQLSvr.Business.Common;
using Torritix.Tuning.SQLSvr.Domain.Common;
using Torritix.Tuning.SQLSvr.Domain.FindSQL;
using Torritix.Tuning.SQLSvr.Domain.FindSQL.Models;
using Xunit;

namespace Torritix.Tests
{
    public class FindSQLXMLTests
    {
        /// <summary>
        /// Connection profile shared by the tests: it is expected to yield login sa, database
        /// master, server SRV01 and SQL Server authentication, so every assertion naming those
        /// values traces back here.
        /// </summary>
        const string Profile = "x_sa,master@SRV01(SQLNative)";

        [Fact]
        public void ConnectionProfileGivesServerDatabaseLoginAndAuthMode()
        {
            string server, db, login, auth;
            // The overload with four outs splits the whole profile into server, database, login
            // and auth mode, in that order.
            FindSQLXML.ExtractTheConnectInfo(Profile, out server, out db, out login, out auth);
            Assert.Equal(new[] { "SRV01", "master", "sa", "SQL Server" }, new[] { server, db, login, auth });

            // The overload with three outs returns no server. With no comma in the login part the
            // database reads as <Default>, and a domain login with (MSOLEDB) reads as Windows
            // authentication.
            FindSQLXML.ExtractTheConnectInfo("x_dom\\me@SRV02(MSOLEDB)", out db, out login, out auth);
            Assert.Equal(new[] { "<Default>", "dom\\me", "Windows" }, new[] { db, login, auth });
            Assert.Equal("SRV01", FindSQLXML.ExtractServerFromConnectInfo(Profile));
            // With no parenthesised part after @ the server reads as empty rather than as SRV03.
            Assert.Equal("", FindSQLXML.ExtractServerFromConnectInfo("x_sa@SRV03"));
            Assert.Equal("SQL Server", FindSQLXML.ExtractConnectionAuthMode(Profile));
            // A null profile falls back to Windows instead of throwing.
            Assert.Equal("Windows", FindSQLXML.ExtractConnectionAuthMode(null));

            // Group parses the same profile but keeps the whole string as ServerName, while login,
            // database and auth mode come out split.
            Group group = new Group(Profile);
            Assert.Equal(new[] { Profile, "sa", "master", "SQL Server" }, new[] { group.ServerName, group.LoginName, group.LoginDatabase, group.AuthMode });
        }

        /// <summary>
        /// Builds a plan-cache set that fills every section the writer emits: source and original
        /// connections, criteria, child lists, chart options, classification filter and dashboard
        /// options. A single round trip therefore touches each section.
        /// </summary>
        static Set NewPlanCacheSet()
        {
            Set set = new Set()
            {
                ID = "1",
                State = SetState.SCAllFilled,
                SSourceType = SourceType.PlanCache,
                SetName = "Nightly",
                SourceConnectioonProfile = Profile,
                SourceDatabase = "Sales",
                SourceSchema = "dbo",
                SourcePassWord = "pw1",
                OriginalConnecitonProfile = "x_ro@SRV02(SQLNative)",
                OriginalDatabase = "Archive",
                OriginalSchema = "hist",
                OriginalPassWord = "pw2",
                Criteria = new PlanCacheCriteria()
                {
                    DatabaseFilter = CriteriaDatabaseFilter.SpeicficDatabaseOnly,
                    DatabaseList = new ObservableCollection<CriteriaDatabase>() { new CriteriaDatabase("Sales", true), new CriteriaDatabase("tempdb", false) },
                    NumberOfSQLFilter = CriteriaNumberOfSQLFilter.TopNSQL,
                    TotalRows = 500,
                    RetrieveRows = 50,
                    RetrieveRowsBy = "total_worker_time"
                }
            };
            // Only IDs are set on the children, so the read-back checks compare ID sequences and
            // their order.
            set.SQLs.Add(new WorkloadSQL("7"));
            set.Batchs.Add(new BatchSQL("3"));
            set.Batchs.Add(new BatchSQL("4"));
            set.DBObjs.Add(new DBObject("9"));
            set.DataTypes.Add(new DataTypeInfo() { CurrentDataType = DataType.BatchSQLs, NumOfEachReturn = 100 });
            // Chart options are kept per summary page, and only TopBatch is set here. Both
            // percentage and consumption hold fractions, so a culture-dependent decimal separator
            // would break them.
            set.SetChartOptionDictionary[SummaryPage.TopBatch] = new ChartOptionSetting()
            {
                ChartOptionTopNSettingMode = ChartTopNSettingMode.TopPercentage,
                ChartOptionTopNValue = 10,
                ChartOptionTopNPercentageValue = 12.5,
                ChartOptionTopNConsumption = 0.25,
                ChartCurrentConsumption = 3.5,
                ChartOptionDisplaySQLRange = ChartDisplaySQLRange.Custom,
                ChartOptionDisplaySQLNumber = 20,
                DisplayGoalName = "total_logical_reads",
                ChartOptionOneCheck = false,
                ChartOptionThreeCheck = true,
                SummaryGridDisplayMode = PercentageViewType.PercentageInServer,
                DetailGridDisplayMode = PercentageViewType.ValuePercentageInBatch,
                StatisticGridDisplayMode = PercentageViewType.PercentageInObject
            };
            // Every display mode differs from the others, so a mode read back into the wrong
            // property is caught.
            set.ClassificationFilterSettings = new ClassificationFilterSettings()
            {
                FilterType = TFilterType.ByRule,
                DetailObjectGridDisplayMode = PercentageViewType.PercentageInObject,
                DetailBatchGridDisplayMode = PercentageViewType.PercentageInBatch,
                StatisticGridDisplayMode = PercentageViewType.ValuePercentageInServer,
                ClassificationGridDisplayMode = PercentageViewType.PercentageInServer,
                ClassificationSummary = new ObservableCollection<ClassificationSummary>() { new ClassificationSummary() { ClassificationType = TClassificationType.Complex, IsSelected = true } },
                RuleSummary = new ObservableCollection<RuleSummary>() { new RuleSummary() { RuleID = "R4", IsSelected = true } }
            };
            // Dashboard options nest two levels: group type to group setting, then row key to row
            // setting. Both flags are false here so that a value read back as the default would
            // show.
            DashboardGroupOptionSetting group = new DashboardGroupOptionSetting() { IsGroupExpand = false };
            group.RowOptionSettingDict["Complex"] = new DashboardRowOptionSetting() { IsRowExpand = false };
            set.DashboardSearchSummary.DashboardGroupOptionDict[DashboardGroupType.SQLClassification] = group;
            return set;
        }

        /// <summary>
        /// Builds a SQL trace set with one file source, one table source and a filter tree in which
        /// the OR node is the root and the two conditions point at it through ParentID.
        /// </summary>
        static Set NewSQLProfilerSet()
        {
            SQLProfilerCriteria criteria = new SQLProfilerCriteria();
            criteria.TraceSources.Add(new TraceSource() { SourceType = TraceSourceType.TraceFile, SourcePath = "C:\\trace\\a.trc" });
            criteria.TraceSources.Add(new TraceSource() { SourceType = TraceSourceType.TraceTable, ConnectionProfile = Profile, TraceTableName = "T1", SchemaName = "dbo", DatabaseName = "TraceDB", ErrorType = ErrorType.MissColumn });
            // The root is created first because the child conditions copy its generated ID.
            FilterCriteria root = new FilterCriteria("OR");
            criteria.FilterCriteria = new ObservableCollection<FilterCriteria>()
            {
                root,
                new FilterCriteria("DatabaseName", "NotLike", "tempdb%") { ParentID = root.ID },
                new FilterCriteria("Duration", "GreaterThanOrEqual", "100") { ParentID = root.ID }
            };
            // ID 2 and state SCFillingSQL tell this set apart from the plan-cache set after a list
            // is read.
            return new Set() { ID = "2", State = SetState.SCFillingSQL, SSourceType = SourceType.SQLProfiler, SetName = "Trace", Criteria = criteria };
        }

        /// <summary>
        /// Reads a document and returns the one set it yields; used both for hand-written lists and
        /// for the output of Write on a single set.
        /// </summary>
        static Set ReadOne(string aXml)
        {
            Set set;
            FindSQLXML.Read(aXml, out set);
            return set;
        }

        [Fact]
        public void SetListWrittenIsReadBack()
        {
            // Numbers are written culture-invariant, whatever the user's decimal separator.
            CultureInfo culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            // With a comma as the decimal separator, culture-sensitive formatting would write 12.5
            // as 12,5 and the value would not read back equal.
            culture.NumberFormat.NumberDecimalSeparator = ",";
            CultureInfo.CurrentCulture = culture;
            ObservableCollection<Set> sets;
            // Write returns the XML text and Read parses it into a fresh collection, so every
            // assertion below checks a value that went through text.
            FindSQLXML.Read(FindSQLXML.Write(new ObservableCollection<Set>() { NewPlanCacheSet(), NewSQLProfilerSet() }), out sets);

            Assert.Equal(2, sets.Count);
            Set plan = sets[0];
            // The factory never sets BackUpSetName, yet after reading it is expected to equal
            // SetName.
            Assert.Equal(new object[] { "1", SetState.SCAllFilled, SourceType.PlanCache, "Nightly", "Nightly" }, new object[] { plan.ID, plan.State, plan.SSourceType, plan.SetName, plan.BackUpSetName });
            Assert.Equal(new[] { Profile, "Sales", "dbo", "pw1" }, new[] { plan.SourceConnectioonProfile, plan.SourceDatabase, plan.SourceSchema, plan.SourcePassWord });
            Assert.Equal(new[] { "x_ro@SRV02(SQLNative)", "Archive", "hist", "pw2" }, new[] { plan.OriginalConnecitonProfile, plan.OriginalDatabase, plan.OriginalSchema, plan.OriginalPassWord });

            // The concrete criteria type is chosen on reading, so a plan-cache set must come back
            // with PlanCacheCriteria.
            PlanCacheCriteria planCriteria = Assert.IsType<PlanCacheCriteria>(plan.Criteria);
            Assert.Equal(CriteriaDatabaseFilter.SpeicficDatabaseOnly, planCriteria.DatabaseFilter);
            // Each database keeps its Include flag, and the list keeps its written order.
            Assert.Equal(new[] { "Sales:True", "tempdb:False" }, planCriteria.DatabaseList.Select(db => db.Database + ":" + db.Include));
            Assert.Equal(new object[] { CriteriaNumberOfSQLFilter.TopNSQL, 500, 50, "total_worker_time" }, new object[] { planCriteria.NumberOfSQLFilter, planCriteria.TotalRows, planCriteria.RetrieveRows, planCriteria.RetrieveRowsBy });

            Assert.Equal(new[] { "7" }, plan.SQLs.Select(sql => sql.ID));
            Assert.Equal(new[] { "3", "4" }, plan.Batchs.Select(batch => batch.ID));
            Assert.Equal(new[] { "9" }, plan.DBObjs.Select(obj => obj.ID));
            Assert.Equal(new[] { "BatchSQLs:100" }, plan.DataTypes.Select(type => type.CurrentDataType + ":" + type.NumOfEachReturn));

            // The page key itself must survive, since the lookup throws if TopBatch is missing.
            ChartOptionSetting chart = plan.SetChartOptionDictionary[SummaryPage.TopBatch];
            Assert.Equal(new object[] { ChartTopNSettingMode.TopPercentage, 10, 12.5, 0.25, 3.5, ChartDisplaySQLRange.Custom, 20, "total_logical_reads" },
                new object[] { chart.ChartOptionTopNSettingMode, chart.ChartOptionTopNValue, chart.ChartOptionTopNPercentageValue, chart.ChartOptionTopNConsumption, chart.ChartCurrentConsumption, chart.ChartOptionDisplaySQLRange, chart.ChartOptionDisplaySQLNumber, chart.DisplayGoalName });
            // The factory sets neither Two nor Four; after reading, Two is expected false and Four
            // true.
            Assert.Equal(new[] { false, false, true, true }, new[] { chart.ChartOptionOneCheck, chart.ChartOptionTwoCheck, chart.ChartOptionThreeCheck, chart.ChartOptionFourCheck });
            Assert.Equal(new[] { PercentageViewType.PercentageInServer, PercentageViewType.ValuePercentageInBatch, PercentageViewType.PercentageInObject }, new[] { chart.SummaryGridDisplayMode, chart.DetailGridDisplayMode, chart.StatisticGridDisplayMode });

            // The filter settings are read back as a whole object, with each display mode in its
            // own property.
            ClassificationFilterSettings filter = plan.ClassificationFilterSettings;
            Assert.Equal(TFilterType.ByRule, filter.FilterType);
            Assert.Equal(new[] { PercentageViewType.PercentageInObject, PercentageViewType.PercentageInBatch, PercentageViewType.ValuePercentageInServer, PercentageViewType.PercentageInServer },
                new[] { filter.DetailObjectGridDisplayMode, filter.DetailBatchGridDisplayMode, filter.StatisticGridDisplayMode, filter.ClassificationGridDisplayMode });
            Assert.Equal(new[] { "Complex:True" }, filter.ClassificationSummary.Select(c => c.ClassificationType + ":" + c.IsSelected));
            Assert.Equal(new[] { "R4:True" }, filter.RuleSummary.Select(r => r.RuleID + ":" + r.IsSelected));

            // The group is found under its type and the row under its text key after reading.
            DashboardGroupOptionSetting group = plan.DashboardSearchSummary.DashboardGroupOptionDict[DashboardGroupType.SQLClassification];
            Assert.False(group.IsGroupExpand);
            Assert.False(group.RowOptionSettingDict["Complex"].IsRowExpand);

            // The second set must keep its own ID, state and source type, not values carried over
            // from the first.
            Set profiler = sets[1];
            Assert.Equal(new object[] { "2", SetState.SCFillingSQL, SourceType.SQLProfiler, "Trace" }, new object[] { profiler.ID, profiler.State, profiler.SSourceType, profiler.SetName });
            SQLProfilerCriteria profilerCriteria = Assert.IsType<SQLProfilerCriteria>(profiler.Criteria);
            // Unset text fields come back empty between the separators and an unset ErrorType
            // comes back as None, so the file source and the table source keep their separate
            // fields.
            Assert.Equal(new[] { "TraceFile|C:\\trace\\a.trc|||||None", "TraceTable||" + Profile + "|T1|dbo|TraceDB|MissColumn" },
                profilerCriteria.TraceSources.Select(s => string.Join("|", s.SourceType, s.SourcePath, s.ConnectionProfile, s.TraceTableName, s.SchemaName, s.DatabaseName, s.ErrorType)));
            FilterCriteria[] filters = profilerCriteria.FilterCriteria.ToArray();
            Assert.Equal(3, filters.Length);
            // Only the node written without a parent is flagged as root.
            Assert.Equal(new bool?[] { true, false, false }, filters.Select(f => f.IsRootNood));
            Assert.Equal("OR", filters[0].ActionName.DisplayName);
            // The children still point at the root's ID after reading, which keeps the tree intact
            // across the round trip.
            Assert.All(filters.Skip(1), f => Assert.Equal(filters[0].ID, f.ParentID));
            // Operator names and types are stored as identifiers but come back with display names
            // that split the words; for example, NotLike shows as Not Like.
            Assert.Equal(new[] { "Database Name|Not Like|tempdb%", "Duration|Greater Than Or Equal|100" },
                filters.Skip(1).Select(f => string.Join("|", f.OperatorName.DisplayName, f.OperatorType.DisplayName, f.OperatorValue)));
        }

        [Fact]
        public void EmptyListsWrittenDoNotSwallowWhatFollows()
        {
            // No databases, no trace source yet, and no rule (filtering by classification type).
            Set plan = NewPlanCacheSet();
            ((PlanCacheCriteria)plan.Criteria).DatabaseList.Clear();
            Set trace = NewSQLProfilerSet();
            ((SQLProfilerCriteria)trace.Criteria).TraceSources.Clear();
            Set byType = NewPlanCacheSet();
            // A third ID keeps this set apart from the first, which comes from the same factory.
            byType.ID = "3";
            byType.ClassificationFilterSettings.RuleSummary.Clear();
            ObservableCollection<Set> sets;
            FindSQLXML.Read(FindSQLXML.Write(new ObservableCollection<Set>() { plan, trace, byType }), out sets);

            // All three sets come back in order with their names, so no empty list consumed the
            // rest of its set or the next set.
            Assert.Equal(new[] { "1:Nightly", "2:Trace", "3:Nightly" }, sets.Select(s => s.ID + ":" + s.SetName));
            // The batches and TotalRows still read even though the database list was empty.
            Assert.Equal(new[] { "3", "4" }, sets[0].Batchs.Select(batch => batch.ID));
            Assert.Equal(500, ((PlanCacheCriteria)sets[0].Criteria).TotalRows);
            // The filter tree still reads even though the trace source list was empty.
            Assert.Equal(3, ((SQLProfilerCriteria)sets[1].Criteria).FilterCriteria.Count);
            // An empty rule list reads back empty, and the dashboard options of that set still
            // read their false flag.
            Assert.Empty(sets[2].ClassificationFilterSettings.RuleSummary);
            Assert.False(sets[2].DashboardSearchSummary.DashboardGroupOptionDict[DashboardGroupType.SQLClassification].IsGroupExpand);
        }

        [Fact]
        public void SetLoadedWithoutRuleListSavesAgain()
        {
            // Hand-written XML with a classification list but no RuleList, so RuleSummary stays
            // null after reading.
            Set loaded = ReadOne(@"<Sets><Set id=""8""><ClassificationOptionSettings><ClassificationList>
                <Classification type=""Complex"" IsSelected=""true""/></ClassificationList></ClassificationOptionSettings><Name>Loaded</Name></Set></Sets>");
            Assert.Null(loaded.ClassificationFilterSettings.RuleSummary);

            // A set whose RuleSummary is null must still write a document that reads back the name
            // and the classification list.
            Set saved = ReadOne(FindSQLXML.Write(loaded));
            Assert.Equal("Loaded", saved.SetName);
            Assert.Equal(new[] { "Complex:True" }, saved.ClassificationFilterSettings.ClassificationSummary.Select(c => c.ClassificationType + ":" + c.IsSelected));
        }

        /// <summary>
        /// XML in the form the engine writes. Times are numeric day counts, statistics are Stat
        /// elements holding a name and a value, and plans are nested XML under their own elements.
        /// </summary>
        const string EngineSet = @"<?xml version=""1.0""?>
<Sets>
  <Set id=""5"" status=""SCAllFilled"" OutDated=""true"" FSType=""PlanCache"" FSUIAction=""RecentAdd"">
    <Name>Engine</Name>
    <TotalSQLInServer Type=""TopBatch"">42</TotalSQLInServer>
    <CreateTime>45000.5</CreateTime>
    <LastModified>45001</LastModified>
    <LastStart>45002.25</LastStart>
    <LastEnd>45003</LastEnd>
    <SQLCounters><All>10</All><UsedSelect>6</UsedSelect><UsedInsert>1</UsedInsert><UsedUpdate>1</UsedUpdate><UsedDelete>1</UsedDelete><UsedMerge>1</UsedMerge></SQLCounters>
    <TotalActualStat Type=""TopSQL""><Stat Name=""Total_Worker_Time"">1234.5</Stat></TotalActualStat>
    <ServerActualStat><ActualStat><Stat Name=""Total_Logical_Reads"">99</Stat></ActualStat></ServerActualStat>
    <SQLs>
      <SQL id=""7"" type=""SELECT"" ClassifiedSQLType=""Problematic"">
        <SQLTextShort><![CDATA[select *]]></SQLTextShort>
        <SQLText><![CDATA[select * from t where a < 1]]></SQLText>
        <Plan><ExplainPlan><Step id=""1""/></ExplainPlan></Plan>
        <ActualPlan><ExplainPlan><Step id=""2""/></ExplainPlan></ActualPlan>
        <XMLPlan><ShowPlanXML><Batch/></ShowPlanXML></XMLPlan>
        <SQLKey><Stat Name=""plan_handle"">0x01</Stat></SQLKey>
        <SQLInfo><Stat Name=""total_rows"">1234567</Stat><Stat Name=""db"">Sales</Stat></SQLInfo>
        <ActualStat><Stat Name=""execution_count"">3</Stat></ActualStat>
        <RefDBObjectID>9</RefDBObjectID>
        <RefDBObjectName>dbo.p</RefDBObjectName>
        <RefDBObjectType>P</RefDBObjectType>
        <RefBatchSQLID>3</RefBatchSQLID>
        <RefBatchSQLTextShort>exec p</RefBatchSQLTextShort>
        <Rule id=""R4""/>
        <SQLClassification type=""Problematic""/>
      </SQL>
    </SQLs>
    <BatchSQLs>
      <BatchSQL id=""3"">
        <SQLTextShort>exec p</SQLTextShort>
        <ActualStat><Stat Name=""execution_count"">2</Stat></ActualStat>
        <ClassificationCounter><All>2</All><Problematic>1</Problematic><Complex>1</Complex><Simple>0</Simple><Invalid>0</Invalid></ClassificationCounter>
        <SQLs><SQL>7</SQL></SQLs>
      </BatchSQL>
    </BatchSQLs>
    <DBObjects>
      <DBObject id=""9""><Database>Sales</Database><Schema>dbo</Schema><Name>p</Name><Type>P</Type><SQLs></SQLs></DBObject>
    </DBObjects>
    <ClassificationSummary>
      <ClassificationList>
        <Classification type=""Problematic""><SQLCount>4</SQLCount></Classification>
        <Classification type=""Simple""><SQLCount>6</SQLCount></Classification>
      </ClassificationList>
      <CollectedSQL>10</CollectedSQL>
      <History><Item><![CDATA[&lt;ClassificationOptionSettings&gt;&lt;FilterSetting Type=&quot;ByRule&quot;/&gt;&lt;/ClassificationOptionSettings&gt;]]></Item><Item> </Item></History>
    </ClassificationSummary>
    <ClassificationList><Classification type=""Complex"" IsSelected=""true""/></ClassificationList>
    <RuleList>
      <Rule RuleID=""R4"" IsSelected=""true""><RuleDefinition><![CDATA[<Rule id=""R4""/>]]></RuleDefinition><SQLCount>4</SQLCount><SQLs><SQL id=""7""/></SQLs></Rule>
    </RuleList>
    <DashboardStatistics>
      <RecommendPointSummary type=""TopSQL""><RecommendPoint Goal=""total_worker_time""><RecommendPointItem SQLPoint=""7"" TotalSQL=""10"" TotalConsume=""500"" TotalPercent=""45.5""/></RecommendPoint></RecommendPointSummary>
    </DashboardStatistics>
    <SummaryStatistics>
      <RecommendPointSummary type=""TopBatch""><RecommendPoint Goal=""total_logical_reads""><RecommendPointItem SQLPoint=""3"" TotalSQL=""1"" TotalConsume=""8"" TotalPercent=""100""/></RecommendPoint></RecommendPointSummary>
    </SummaryStatistics>
    <Progress><Step>2</Step></Progress>
    <ErrorMessage ShowHelp=""true"" HelpTopicID=""H1"">Lost connection</ErrorMessage>
  </Set>
</Sets>";

        [Fact]
        public void SetWrittenByTheEngineIsRead()
        {
            Set set = ReadOne(EngineSet);

            // Attributes on Set carry the ID, status, OutDated flag, source type and UI action,
            // each parsed into its enum or bool.
            Assert.Equal(new object[] { "5", SetState.SCAllFilled, true, SourceType.PlanCache, FSUIAction.RecentAdd, "Engine" }, new object[] { set.ID, set.State, set.OutDated, set.SSourceType, set.SetAction, set.SetName });
            // The Type attribute chooses the summary page the count is filed under.
            Assert.Equal(42, set.TotalCountInServerDictionary[SummaryPage.TopBatch]);
            // Each time element holds a day count whose fraction is the time of day, so 45000.5
            // reads as 12:00 and 45002.25 as 06:00 of their days.
            Assert.Equal(new[] { new DateTime(2023, 3, 15, 12, 0, 0), new DateTime(2023, 3, 16), new DateTime(2023, 3, 17, 6, 0, 0), new DateTime(2023, 3, 18) },
                new[] { set.CreateTime, set.LastModifyTime, set.LastStartTime, set.LastEndTime });
            SQLCounters counters = set.SQLCounters;
            // Each SQLCounters child fills one counter, with All going to ALL.
            Assert.Equal(new[] { 10, 6, 1, 1, 1, 1 }, new[] { counters.ALL, counters.SelectNum, counters.InsertNum, counters.UpdateNum, counters.DeleteNum, counters.MergeNum });
            // Collected stats are keyed first by page, from the Type attribute, and then by stat
            // name, looked up here through the FindSQLXML name constant.
            Assert.Equal(1234.5, set.CollectedStatsDictnary[SummaryPage.TopSQL][FindSQLXML.Z_Total_Worker_Time].Value);
            Assert.Equal(99, set.ServerStatsDictionary[FindSQLXML.Z_Total_Logical_Reads].Value);

            // Exactly one statement must be read from the single SQL element.
            WorkloadSQL sql = Assert.Single(set.SQLs);
            // The type attribute SELECT maps to typeSelect and ClassifiedSQLType maps to the
            // classification enum. CDATA text is taken verbatim, so the < in the SQL text
            // survives.
            Assert.Equal(new object[] { "7", TSQLStatementType.typeSelect, TClassificationType.Problematic, "select *", "select * from t where a < 1" }, new object[] { sql.ID, sql.SQLType, sql.ClassificationType, sql.SQLTextShort, sql.SQLText });
            // Plan elements come back as their inner XML serialized again, which writes empty
            // elements with a space before the slash.
            Assert.Equal(new[] { "<ExplainPlan><Step id=\"1\" /></ExplainPlan>", "<ExplainPlan><Step id=\"2\" /></ExplainPlan>", "<ShowPlanXML><Batch /></ShowPlanXML>" }, new[] { sql.ParsedExplainPlan, sql.ActualExplainPlan, sql.XMLPlan });
            // SQLKey stats are kept as raw strings by name.
            Assert.Equal("0x01", sql.SQLKeyList["plan_handle"]);
            // Numeric SQLInfo values are stored as display text with group separators in the
            // current culture, while text values such as db stay as written.
            Assert.Equal((1234567L).ToString("n0"), sql.SQLInfoList["total_rows"]);
            Assert.Equal("Sales", sql.SQLInfoList["db"]);
            // Actual stats are read as numbers; the value 3 is compared as a double.
            Assert.Equal(3, sql.SQLActaulStatList[FindSQLXML.Z_Execution_count].Value);
            Assert.Equal(new[] { "9", "dbo.p", "P", "3", "exec p" }, new[] { sql.RefObjectID, sql.RefObjectName, sql.RefObjectType, sql.RefBatchID, sql.RefBatchSQLTextShort });
            // The SQLClassification element carries no id; its SQLID comes from the enclosing SQL.
            Assert.Equal("7", sql.Classification.SQLID);

            BatchSQL batch = Assert.Single(set.Batchs);
            // Batch stats read as doubles, and the ClassificationCounter children fill the counter
            // fields.
            Assert.Equal(new object[] { "3", "exec p", 2.0, 2, 1 }, new object[] { batch.ID, batch.SQLTextShort, batch.SQLActaulStatList[FindSQLXML.Z_Execution_count].Value, batch.ClassificationType.All, batch.ClassificationType.Problematic });
            // The statements of a batch are read from element text, not from an id attribute.
            Assert.Equal("7", Assert.Single(batch.SQLsList).ID);
            DBObject obj = Assert.Single(set.DBObjs);
            // The display name joins database, schema and name, the type code P shows as Stored
            // Procedure, and an empty SQLs list hides the expand button.
            Assert.Equal(new object[] { "9", "Sales.dbo.p", "Stored Procedure", false }, new object[] { obj.ID, obj.DisplayObjectName, obj.DBType, obj.IsExpandButtonVisible });

            // The summary counts are filed per classification type, with CollectedSQL as the
            // total.
            SQLClassificationTypeSummary summary = set.DashBoardClassificationSummary;
            Assert.Equal(4, summary.DictSQLCountByClassification[TClassificationType.Problematic]);
            Assert.Equal(6, summary.DictSQLCountByClassification[TClassificationType.Simple]);
            Assert.Equal(10, summary.NumOfTotalSQL);
            // History items hold escaped settings XML. The first decodes to a ByRule filter and
            // the blank second item is dropped, leaving one.
            Assert.Equal(TFilterType.ByRule, Assert.Single(summary.HistorySettings).FilterType);
            Assert.Equal(new[] { "Complex:True" }, set.ClassificationSummary.Select(c => c.ClassificationType + ":" + c.IsSelected));
            // Rule entries carry their selection, count and statement references by id attribute.
            RuleSummary rule = Assert.Single(set.RuleSummary);
            Assert.Equal(new object[] { "R4", true, 4, "7" }, new object[] { rule.RuleID, rule.IsSelected, rule.SQLCount, Assert.Single(rule.RefSQLList).ID });
            // The rule definition CDATA is parsed as XML, so its id attribute can be read.
            Assert.Equal("R4", (string)rule.SQLClassificationRule.Definition.Attribute("id"));

            // Dashboard points are filed by page, from the type attribute, and then by goal.
            RecommendPointItem point = Assert.Single(set.DashboardSearchSummary.RecommendPointDict[SummaryPage.TopSQL]["total_worker_time"]);
            // TotalPercent is written as a percentage and read as a fraction, so 45.5 becomes
            // 0.455f; TotalConsume reads as a long.
            Assert.Equal(new object[] { 7, 10, 500L, 0.455f }, new object[] { point.SQLID, point.TotalSQL, point.TotalConsum, point.TotalPercent });
            // SummaryStatistics fills a separate dictionary from DashboardStatistics, with the
            // same page and goal keys.
            Assert.Equal(3, Assert.Single(set.SummaryRecommendPointsDict[SummaryPage.TopBatch]["total_logical_reads"]).SQLID);
            Assert.NotNull(set.Progress);
            // ShowHelp and HelpTopicID come from attributes and the message from the element text.
            Assert.Equal(new object[] { true, "H1", "Lost connection" }, new object[] { set.Error.ShowHelp, set.Error.HelpTopicID, set.Error.ErrorMessage });
        }

        [Fact]
        public void OneSetWrittenIsReadBack()
        {
            // Write has an overload for a single set, and its output reads back the same way a
            // list does.
            Set set = ReadOne(FindSQLXML.Write(NewSQLProfilerSet()));
            Assert.Equal(new object[] { "2", SetState.SCFillingSQL, SourceType.SQLProfiler, "Trace" }, new object[] { set.ID, set.State, set.SSourceType, set.SetName });
            Assert.Equal(2, Assert.IsType<SQLProfilerCriteria>(set.Criteria).TraceSources.Count);
        }

        [Fact]
        public void ServerGroupsWrittenAreReadBack()
        {
            ObservableCollection<Group> groups;
            // The second group has no profile, which checks that a null profile is written and
            // read back as null.
            FindSQLXML.Read(FindSQLXML.Write(new ObservableCollection<Group>() { new Group(Profile) { ID = "g1", LoadGroupSetType = SourceType.SQLProfiler }, new Group() { ID = "g2" } }), out groups);

            Assert.Equal(new[] { "g1", "g2" }, groups.Select(g => g.ID));
            Group group = groups[0];
            // ServerName and ConnecitonProfile both hold the full profile after reading, while the
            // split parts are recomputed from it.
            Assert.Equal(new object[] { Profile, Profile, SourceType.SQLProfiler, "sa", "master", "SQL Server" }, new object[] { group.ServerName, group.ConnecitonProfile, group.LoadGroupSetType, group.LoginName, group.LoginDatabase, group.AuthMode });
            // DisplayConnecitonProfile combines login, database and auth mode into one readable
            // line.
            Assert.Equal("Login: sa, Database: master, Auth Mode: SQL Server", group.DisplayConnecitonProfile);
            Assert.Null(groups[1].ConnecitonProfile);
        }

        [Fact]
        public void CriteriaValueListWrittenIsReadBack()
        {
            CriteriaValueList list = new CriteriaValueList() { SetID = "5", SetConnectionProfile = Profile };
            // Values are keyed by CriteriaValueType. Equal compares the boxed result with 1200 by
            // Equals, so it must read back as an int.
            list.SetValue(CriteriaValueType.TotalRows, 1200);

            CriteriaValueList read;
            FindSQLXML.Read(FindSQLXML.Write(list), out read);
            Assert.Equal(1200, read.GetValue(CriteriaValueType.TotalRows));
        }

        [Fact]
        public void TraceSourcesWrittenAreReadBack()
        {
            ObservableCollection<TraceSource> sources = ((SQLProfilerCriteria)NewSQLProfilerSet().Criteria).TraceSources;
            ObservableCollection<TraceSource> read;
            FindSQLXML.Read(FindSQLXML.Write(sources), out read);
            // Trace sources compare by value, so a freshly read list equals the original element
            // by element.
            Assert.Equal(sources, read);
            // Equal sources hash alike.
            Assert.Contains(read[0], new HashSet<TraceSource>(sources));
        }

        [Fact]
        public void StatementsDocumentCarriesTextUserAndExecutions()
        {
            WorkloadSQL sql = new WorkloadSQL("1") { SQLText = "select 1" };
            sql.SQLActaulStatList = new System.Collections.Generic.Dictionary<string, StatInfo>() { { FindSQLXML.Z_Execution_count, new StatInfo() { Value = 12 } } };
            // Write with a user name builds a statements document; FormatXml turns it into text
            // that parses as XML with STATEMENT children.
            System.Xml.Linq.XElement statement = System.Xml.Linq.XElement.Parse(FindSQLXML.FormatXml(FindSQLXML.Write(new[] { sql }, "sa"))).Element("STATEMENT");

            Assert.Equal("select 1", (string)statement.Element("SQLTEXT_H"));
            Assert.Equal("sa", (string)statement.Element("PARSINGUSER"));
            // Every stat is written even though the statement has only executions: the ones not
            // set write 0, and Executions carries the 12 from the stat list.
            Assert.Equal(new[] { "Buffer Gets=0", "Buffer Gets Per Execution=0", "Disk Reads=0", "Disk Reads Per Execution=0", "Elapsed Time=0", "Executions=12", "Weight=5" },
                statement.Element("STATS").Elements("STAT").Select(stat => (string)stat.Attribute("name") + "=" + (string)stat.Attribute("value")));
        }

        [Fact]
        public void EngineErrorGivesTypeMessageClassMethodAndModule()
        {
            // Source joins Class, Module and Method in that order, not in the order the elements
            // appear.
            FindSQLEngineError error = FindSQLEngineError.GetError("<Result><Error type=\"Fatal\">Timeout</Error><Class>TSearch</Class><Method>Collect</Method><Module>Engine</Module></Result>");
            Assert.Equal(new[] { "Fatal", "Timeout", "TSearch.Engine.Collect" }, new[] { error.Type, error.Message, error.Source });

            // Insert wraps the two fragments in a root element. When both Error text and a Message
            // element exist, the Message text wins.
            Assert.Equal("Late", FindSQLEngineError.GetError("<Error type=\"Warn\">Early</Error><Message>Late</Message>".Insert(0, "<R>") + "</R>").Message);
            // A result with no Error element yields null rather than an empty error.
            Assert.Null(FindSQLEngineError.GetError("<Result/>"));
        }

        [Fact]
        public void ReadingRulesForMissingEmptyBlankAndBadValues()
        {
            // One set with a sparse and malformed body that exercises each fallback of the reader.
            Set set = ReadOne(@"<Sets><Set FSType=""SQLProfiler"">
                <Name/>
                <TotalSQLInServer>abc</TotalSQLInServer>
                <CollectCriteria>
                  <Filter><Operator Action=""AND"">
                    <OperatorGroup><OperatorName value=""TextData""/><OperatorType value=""Like""/><OperatorValue value="" ""/></OperatorGroup>
                    <OperatorGroup><OperatorName value=""HostName""/><OperatorType value=""Equal""/><OperatorValue value=""APP1""/></OperatorGroup>
                  </Operator></Filter>
                </CollectCriteria>
                <SQLs><SQL id=""1"" type=""EXEC""><SQLTextShort/><ActualStat><Stat Name=""cpu"">n/a</Stat><Stat>5</Stat></ActualStat></SQL></SQLs>
                <RuleList><Rule RuleID=""R1""><RuleDefinition/><SQLCount>3</SQLCount></Rule></RuleList>
              </Set></Sets>");

            // An empty element reads as "", a missing Type files the count under TopSQL, and an
            // unparsable number reads as 0.
            Assert.Equal("", set.SetName);
            Assert.Equal(0, set.TotalCountInServerDictionary[SummaryPage.TopSQL]);
            // A missing id attribute leaves ID null, and a missing status leaves State at None.
            Assert.Null(set.ID);
            Assert.Equal(SetState.None, set.State);
            // The blank operator is dropped; the other keeps its root.
            FilterCriteria[] filters = ((SQLProfilerCriteria)set.Criteria).FilterCriteria.ToArray();
            Assert.Equal(2, filters.Length);
            // The surviving condition sits after its AND root and shows its name with the words
            // split.
            Assert.Equal("Host Name", filters[1].OperatorName.DisplayName);
            WorkloadSQL sql = Assert.Single(set.SQLs);
            // EXEC is not among the mapped statement types, so it reads as typeUnknown.
            Assert.Equal(TSQLStatementType.typeUnknown, sql.SQLType);
            // An empty child does not end its statement or rule early.
            Assert.Equal(0, Assert.Single(sql.SQLActaulStatList).Value.Value);
            Assert.Equal(3, Assert.Single(set.RuleSummary).SQLCount);

            // A second plan-cache set covers the fallbacks of the criteria reader.
            PlanCacheCriteria criteria = (PlanCacheCriteria)ReadOne(@"<Sets><Set FSType=""PlanCache""><CollectCriteria>
                <DatabaseFilter>Nonsense</DatabaseFilter><Databases><Database Name=""Sales""/></Databases><TotalRows>many</TotalRows>
              </CollectCriteria></Set></Sets>").Criteria;
            // An unknown enum name reads as None, a Database with no Include attribute as not
            // included, an unparsable TotalRows as 0 and an absent RetrieveRows as -1.
            Assert.Equal(CriteriaDatabaseFilter.None, criteria.DatabaseFilter);
            Assert.False(Assert.Single(criteria.DatabaseList).Include);
            Assert.Equal(0, criteria.TotalRows);
            Assert.Equal(-1, criteria.RetrieveRows);
        }
    }
}
