/*
 * Unit tests for the FindSQL model types: how sets, statements, batches, objects, groups,
 * classification settings and dashboard options merge, update, clone and compare, and how the
 * small helpers format names and values. Most Merge and Update methods take an incoming value only
 * when it is set, so null, blank, zero or empty inputs leave the target as it was. Matching
 * children are paired by ID or type, and the others are appended. Clones share collections and
 * sub-objects, and equality and hashing follow the identifying key, so clones and fresh objects
 * with the same key match in hash sets.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Torritix.Tuning.Common.Business;
using Torritix.Tuning.SQLSvr.Business.Common;
using Torritix.Tuning.SQLSvr.Domain.FindSQL;
using Torritix.Tuning.SQLSvr.Domain.FindSQL.Models;
using Xunit;

namespace Torritix.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// Builds a one-entry stat dictionary keyed by the stat's own name.
        /// </summary>
        static Dictionary<string, StatInfo> Stats(string aName, double aValue)
        {
            return new Dictionary<string, StatInfo>() { { aName, new StatInfo() { StatName = aName, Value = aValue } } };
        }

        /// <summary>
        /// Builds a one-goal point dictionary holding a single point, so a test can tell
        /// replacement (one point) from appending (two).
        /// </summary>
        static Dictionary<string, ObservableCollection<RecommendPointItem>> Points(string aGoal, int aSQLID, int aTotalSQL)
        {
            return new Dictionary<string, ObservableCollection<RecommendPointItem>>() { { aGoal, new ObservableCollection<RecommendPointItem>() { new RecommendPointItem() { SQLID = aSQLID, TotalSQL = aTotalSQL } } } };
        }

        [Fact]
        public void SetMergeTakesWhatIsGivenAndKeepsTheRest()
        {
            // IsDeleted is true and a source database is set on the target, to show which fields
            // Merge resets and which it keeps when the incoming set leaves them unset.
            Set target = new Set() { ID = "1", SetName = "Old", State = SetState.SCFillingSQL, OutDated = false, SourceDatabase = "Sales", SSourceType = SourceType.PlanCache, IsDeleted = true };
            // ALL is 5 here, which the merge below must keep.
            target.SQLCounters = new SQLCounters(5, 5, 0, 0, 0);
            target.DataTypes.Add(new DataTypeInfo() { CurrentDataType = DataType.SQLs });
            target.SQLs.Add(new WorkloadSQL("1") { SQLText = "select a" });
            target.ClassificationSummary.Add(new ClassificationSummary() { ClassificationType = TClassificationType.Simple });
            target.DashboardSearchSummary.RecommendPointDict[SummaryPage.TopSQL] = Points("cpu", 1, 1);

            // The incoming set has no ID, database or source type, so those must survive from the
            // target.
            Set incoming = new Set() { SetName = "New", State = SetState.SCAllFilled, LastEndTime = new DateTime(2024, 1, 1) };
            incoming.SQLs.Add(new WorkloadSQL("1") { SQLText = "select b" });
            incoming.SQLs.Add(new WorkloadSQL("2"));
            // Simple matches the target's entry by type and should update it in place; Complex is
            // new and should be appended.
            incoming.ClassificationSummary.Add(new ClassificationSummary() { ClassificationType = TClassificationType.Simple, IsSelected = true });
            incoming.ClassificationSummary.Add(new ClassificationSummary() { ClassificationType = TClassificationType.Complex });
            incoming.RuleSummary.Add(new RuleSummary() { RuleID = "R1", SQLCount = 2 });
            incoming.TotalCountInServerDictionary[SummaryPage.TopSQL] = 30;
            incoming.DashboardSearchSummary.RecommendPointDict[SummaryPage.TopSQL] = Points("cpu", 1, 9);
            incoming.DashboardSearchSummary.DashboardGroupOptionDict[DashboardGroupType.CustomFilter] = new DashboardGroupOptionSetting() { IsGroupExpand = false };

            target.Merge(incoming);

            // ID, database and source type are kept because the incoming set left them unset.
            // Name, backup name, state and end time are taken, and IsDeleted takes the incoming
            // false.
            Assert.Equal(new object[] { "1", "New", "New", SetState.SCAllFilled, false, "Sales", SourceType.PlanCache, new DateTime(2024, 1, 1), false },
                new object[] { target.ID, target.SetName, target.BackUpSetName, target.State, target.OutDated, target.SourceDatabase, target.SSourceType, target.LastEndTime, target.IsDeleted });
            // A zero total does not clear the counts, and an empty list keeps the data types.
            Assert.Equal(5, target.SQLCounters.ALL);
            Assert.Equal(DataType.SQLs, Assert.Single(target.DataTypes).CurrentDataType);
            // Statements pair by ID: 1 takes the new text and 2 is appended.
            Assert.Equal(new[] { "1:select b", "2:" }, target.SQLs.Select(sql => sql.ID + ":" + sql.SQLText));
            Assert.Equal(new[] { "Simple:True", "Complex:False" }, target.ClassificationSummary.Select(c => c.ClassificationType + ":" + c.IsSelected));
            Assert.Equal(2, Assert.Single(target.RuleSummary).SQLCount);
            // Totals per page are taken from the incoming set, giving 30.
            Assert.Equal(30, target.TotalCountInServerDictionary[SummaryPage.TopSQL]);
            // Points for a goal are replaced, so one point with TotalSQL 9 remains instead of two.
            Assert.Equal(9, Assert.Single(target.DashboardSearchSummary.RecommendPointDict[SummaryPage.TopSQL]["cpu"]).TotalSQL);
            // A group option the target lacked is added.
            Assert.False(target.DashboardSearchSummary.DashboardGroupOptionDict[DashboardGroupType.CustomFilter].IsGroupExpand);

            target.SetAction = FSUIAction.TotalAdd;
            target.Progress = new Progress();
            // Clone copies scalar fields such as SetAction and shares the reference fields, as the
            // Same assertions show.
            Set clone = target.Clone();
            // A clone both equals its source and hashes like it.
            Assert.Equal(target, clone);
            Assert.Contains(clone, new HashSet<Set>() { target });
            Assert.Same(target.SQLs, clone.SQLs);
            Assert.Equal(new object[] { "New", SetState.SCAllFilled, false, FSUIAction.TotalAdd }, new object[] { clone.SetName, clone.State, clone.IsDeleted, clone.SetAction });
            Assert.Same(target.SQLCounters, clone.SQLCounters);
            Assert.Same(target.Progress, clone.Progress);
            Assert.Same(target.DashboardSearchSummary, clone.DashboardSearchSummary);
            Assert.Same(target.SummaryRecommendPointsDict, clone.SummaryRecommendPointsDict);
            // Classification summaries compare by type, so a new Complex entry with no other
            // fields is found.
            Assert.Contains(new ClassificationSummary() { ClassificationType = TClassificationType.Complex }, new HashSet<ClassificationSummary>(target.ClassificationSummary));
            // Recommend points compare by SQLID alone.
            Assert.Contains(new RecommendPointItem() { SQLID = 1 }, new HashSet<RecommendPointItem>(target.DashboardSearchSummary.RecommendPointDict[SummaryPage.TopSQL]["cpu"]));
        }

        [Fact]
        public void SetMergeHelpersMergeChartOptionsAndRecommendPoints()
        {
            Set set = new Set();
            ChartOptionSetting existing = new ChartOptionSetting();
            set.SetChartOptionDictionary[SummaryPage.TopSQL] = existing;
            ChartOptionSetting added = new ChartOptionSetting();
            // MergeChartOptionDictionary updates the setting of an existing page in place and
            // adopts the incoming object for a new page.
            set.MergeChartOptionDictionary(new Dictionary<SummaryPage, ChartOptionSetting>()
            {
                { SummaryPage.TopSQL, new ChartOptionSetting() { ChartOptionTopNValue = 7, ChartOptionTopNPercentageValue = 0.5, SummaryGridDisplayMode = PercentageViewType.PercentageInBatch } },
                { SummaryPage.TopBatch, added }
            });
            Assert.Same(existing, set.SetChartOptionDictionary[SummaryPage.TopSQL]);
            Assert.Equal(new object[] { 7, 0.5, PercentageViewType.PercentageInBatch }, new object[] { existing.ChartOptionTopNValue, existing.ChartOptionTopNPercentageValue, existing.SummaryGridDisplayMode });
            Assert.Same(added, set.SetChartOptionDictionary[SummaryPage.TopBatch]);
            existing.ChartOptionTopNConsumption = 3.5;
            // Clone copies the values, including the consumption set after the merge.
            ChartOptionSetting copy = existing.Clone();
            Assert.Equal(new object[] { 7, 0.5, 3.5, PercentageViewType.PercentageInBatch }, new object[] { copy.ChartOptionTopNValue, copy.ChartOptionTopNPercentageValue, copy.ChartOptionTopNConsumption, copy.SummaryGridDisplayMode });

            set.SummaryRecommendPointsDict[SummaryPage.TopSQL] = Points("srvA", 1, 3);
            set.SummaryRecommendPointsDict[SummaryPage.TopBatch] = Points("srvA", 4, 4);
            // The three pages cover each case: the same goal on an existing page, an empty
            // dictionary on an existing page, and a page the set lacks.
            set.MergeSummaryRecommendPoints(new Dictionary<SummaryPage, Dictionary<string, ObservableCollection<RecommendPointItem>>>()
            {
                { SummaryPage.TopSQL, Points("srvA", 2, 5) },
                { SummaryPage.TopBatch, new Dictionary<string, ObservableCollection<RecommendPointItem>>() },
                { SummaryPage.TopDBObject, Points("srvB", 6, 6) }
            });
            // A server's points are replaced, not appended; an empty page keeps its points.
            Assert.Equal(2, Assert.Single(set.SummaryRecommendPointsDict[SummaryPage.TopSQL]["srvA"]).SQLID);
            Assert.Equal(4, Assert.Single(set.SummaryRecommendPointsDict[SummaryPage.TopBatch]["srvA"]).SQLID);
            // A page absent from the set is added with its points.
            Assert.Equal(6, Assert.Single(set.SummaryRecommendPointsDict[SummaryPage.TopDBObject]["srvB"]).SQLID);
        }

        [Fact]
        public void StatementsBatchesAndObjectsUpdateAndMerge()
        {
            // The original carries text, a batch reference, a classification, a cpu stat of 10 and
            // the key k.
            WorkloadSQL sql = new WorkloadSQL("1") { SQLText = "select 1", RefBatchID = "3", ClassificationType = TClassificationType.Complex, SQLActaulStatList = Stats("cpu", 10), SQLKeyList = new Dictionary<string, string>() { { "k", "1" } } };
            // The update has blank text, an object reference, a zero cpu stat, a changed k and a
            // new j, so each merge rule is exercised.
            WorkloadSQL update = new WorkloadSQL("1") { SQLText = " ", RefObjectID = "9", SQLActaulStatList = Stats("cpu", 0), SQLKeyList = new Dictionary<string, string>() { { "k", "2" }, { "j", "3" } } };
            update.SQLActaulStatList["reads"] = new StatInfo() { Value = 4 };
            sql.Update(update);
            // Blank text, typeNone and a zero stat value keep what was there.
            Assert.Equal(new object[] { "select 1", "3", "9", TClassificationType.Complex, 10.0, 4.0, "2", "3" },
                new object[] { sql.SQLText, sql.RefBatchID, sql.RefObjectID, sql.ClassificationType, sql.SQLActaulStatList["cpu"].Value, sql.SQLActaulStatList["reads"].Value, sql.SQLKeyList["k"], sql.SQLKeyList["j"] });
            // The merged zero leaves the shown value following the kept one.
            Assert.Equal("10", sql.SQLActaulStatList["cpu"].DisplayValue);
            // Statements compare by ID, also when held as BaseSQL, so a fresh WorkloadSQL with ID
            // 1 is found.
            Assert.Contains(new WorkloadSQL("1"), new HashSet<BaseSQL>() { sql });
            // A later non-numeric parent ID shows no number.
            sql.RefObjectID = "x";
            sql.RefBatchID = "y";
            // Display names of references are built from numeric IDs only, so x and y show as
            // empty.
            Assert.Equal(new[] { "", "" }, new[] { sql.RefObjectDisplayName.DisplayName, sql.RefBatchDisplayName.DisplayName });

            BatchSQL batch = new BatchSQL("3") { SQLsList = new ObservableCollection<WorkloadSQL>() { new WorkloadSQL("1") }, ClassificationType = new ClassificationTypeCounter(2, 1, 1, 0, 0) };
            // The incoming batch holds an updated statement 1, a new statement 2 and an empty
            // ClassificationTypeCounter.
            batch.Update(new BatchSQL("3") { SQLTextShort = "exec p", SQLsList = new ObservableCollection<WorkloadSQL>() { new WorkloadSQL("1") { SQLText = "x" }, new WorkloadSQL("2") }, ClassificationType = new ClassificationTypeCounter() });
            Assert.Equal(new[] { "1:x", "2:" }, batch.SQLsList.Select(s => s.ID + ":" + s.SQLText));
            // The empty counter does not replace the kept one, so All stays 2.
            Assert.Equal(new object[] { "exec p", 2 }, new object[] { batch.SQLTextShort, batch.ClassificationType.All });

            DBObject obj = new DBObject("9") { Database = "Sales", Name = "p" };
            // Schema and type are taken, while the empty Name keeps p.
            obj.Update(new DBObject("9") { Schema = "dbo", Name = "", DBType = "Trigger" });
            Assert.Equal(new[] { "Sales.dbo.p", "Trigger" }, new[] { obj.DisplayObjectName, obj.DBType });

            WorkloadSQLs sqls = new WorkloadSQLs() { new WorkloadSQL("1") };
            sqls.Merge(new WorkloadSQLs() { new WorkloadSQL("1") { SQLText = "y" }, new WorkloadSQL("5") });
            Assert.Equal(new[] { "1:y", "5:" }, sqls.Select(s => s.ID + ":" + s.SQLText));
            BatchSQLs batches = new BatchSQLs();
            // Merging into an empty list appends both items even though they share ID 3, so
            // pairing only looks at items already in the target.
            batches.Merge(new BatchSQLs() { new BatchSQL("3"), new BatchSQL("3") });
            Assert.Equal(2, batches.Count);
            // A later merge updates the first match.
            batches.Merge(new BatchSQLs() { new BatchSQL("3") { SQLText = "z" } });
            Assert.Equal("z", batches[0].SQLText);
            DBObjects objects = new DBObjects() { new DBObject("9") };
            objects.Merge(new DBObjects() { new DBObject("9") { Name = "q" }, new DBObject("8") });
            // Objects pair by ID as statements do.
            Assert.Equal(new[] { "9:q", "8:" }, objects.Select(o => o.ID + ":" + o.Name));
        }

        [Fact]
        public void SearchLoadedInfoKeepsAllAndPerSourceLists()
        {
            SearchLoadedInfo info = new SearchLoadedInfo();
            Set plan = new Set() { ID = "1", SSourceType = SourceType.PlanCache };
            Set profiler = new Set() { ID = "2", SSourceType = SourceType.SQLProfiler };
            info.AddSearch(plan);
            info.AddSearch(profiler);
            // A set whose ID is already held is ignored, even under another source type, so
            // neither the full list nor the per-source lists grow.
            info.AddSearch(new Set() { ID = "1", SSourceType = SourceType.SQLProfiler });

            Assert.Equal(new[] { plan, profiler }, info.GetSearches());
            Assert.Equal(new[] { plan }, info.GetSearches(SourceType.PlanCache));
            // The per-source list is a live read-only view: removing the set from the info empties
            // this list, obtained earlier.
            ReadOnlySearchList profilerList = info.GetSearches(SourceType.SQLProfiler);
            info.RemoveSearch(profiler);
            Assert.Empty(profilerList);
            Assert.Equal(new[] { plan }, info.GetSearches());
            // Null is rejected with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => info.AddSearch(null));

            List<string> changes = new List<string>();
            ((INotifyPropertyChanged)info.GetSearches(SourceType.PlanCache)).PropertyChanged += (sender, e) => changes.Add(e.PropertyName);
            info.MarkLoaded(SourceType.PlanCache);
            info.MarkLoaded(SourceType.PlanCache);
            // MarkLoaded raises AllItemLoaded on that source's list only the first time; the
            // repeated call raises nothing.
            Assert.Equal(new[] { "AllItemLoaded" }, changes);
            Assert.True(info.IsLoaded(SourceType.PlanCache));
            // IsAllLoaded needs every source type to be marked.
            Assert.False(info.IsAllLoaded);
            info.MarkLoaded(SourceType.SQLProfiler);
            Assert.True(info.IsAllLoaded);

            SearchLoadedInfo all = new SearchLoadedInfo();
            // Marking SourceType.None marks every source as loaded.
            all.MarkLoaded(SourceType.None);
            Assert.True(all.IsLoaded(SourceType.PlanCache) && all.IsLoaded(SourceType.SQLProfiler) && all.IsAllLoaded);
        }

        [Fact]
        public void GroupsMergeCountersCloneAndLookUp()
        {
            Group group = new Group("x_sa@SRV01(SQLNative)") { ID = "g1", GroupCounter = new GroupCounter(), LoadGroupSetType = SourceType.PlanCache };
            GroupCounter counter = group.GroupCounter;
            // MergeGroupCounter copies the counts into the existing counter object rather than
            // replacing it.
            group.MergeGroupCounter(new Group() { GroupCounter = new GroupCounter() { SearchTimes = 3, PlanCacheCount = 2, SQLProfilerCount = 1 } });
            Assert.Same(counter, group.GroupCounter);
            // ToString picks the plural from SearchTimes: 3 gives Searches and 1 gives Search.
            Assert.Equal("3 Searches (Plan Cache: 2, SQL Trace: 1)", counter.ToString());
            Assert.Equal("1 Search (Plan Cache: 1, SQL Trace: 0)", new GroupCounter() { SearchTimes = 1, PlanCacheCount = 1 }.ToString());

            // The clone shares the counter object with its source, and its AuthMode reads null.
            Group clone = group.Clone();
            Assert.Contains(clone, new HashSet<Group>() { group });
            Assert.Equal(new object[] { "g1", "x_sa@SRV01(SQLNative)", "sa", SourceType.PlanCache }, new object[] { clone.ID, clone.ServerName, clone.LoginName, clone.LoadGroupSetType });
            Assert.Same(counter, clone.GroupCounter);
            Assert.Null(clone.AuthMode);

            Group[] groups = { group, new Group("x_ro@SRV02(SQLNative)") };
            // Lookup matches the profile string and returns the group itself, or null when none
            // matches.
            Assert.Same(groups[1], groups.GroupLookupByConnectionProfile("x_ro@SRV02(SQLNative)"));
            Assert.Null(groups.GroupLookupByConnectionProfile("none"));
        }

        [Fact]
        public void CountersStatsAndNamesCompareAndFormat()
        {
            // The invariant culture fixes the group separator for the StatInfo text below.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            SQLCounters counters = new SQLCounters();
            // A new counter counts as initial; setting any field, here IgnoredNum, ends that.
            Assert.True(counters.IsInitSQLCounters());
            counters.IgnoredNum = 1;
            Assert.False(counters.IsInitSQLCounters());
            // Counters order by the first count, so 1 comes before 2, and a counter sorts after
            // null or an object of another type.
            Assert.Equal(new[] { -1, 1, 1 }, new[] { new SQLCounters(1, 0, 0, 0, 0).CompareTo(new SQLCounters(2, 0, 0, 0, 0)), counters.CompareTo(null), counters.CompareTo("x") });

            Assert.True(new ClassificationTypeCounter().IsEmptyCounter);
            // A count in the last argument alone makes the counter non-empty.
            Assert.False(new ClassificationTypeCounter(0, 0, 0, 0, 1).IsEmptyCounter);
            // Comparison follows the first count, and any counter sorts after null.
            Assert.Equal(new[] { 1, 1 }, new[] { new ClassificationTypeCounter(3, 0, 0, 0, 0).CompareTo(new ClassificationTypeCounter(2, 0, 0, 0, 0)), new ClassificationTypeCounter().CompareTo(null) });

            StatInfo stat = new StatInfo() { StatName = "cpu", DisplayName = "CPU", Value = 1234.6, Percentage = 0.5, IsCurrentStat = true, StatType = StatisticType.Average };
            // Clone copies the identity fields but resets Value and IsCurrentStat; CloneWithValue
            // keeps those and the percentage.
            StatInfo clone = (StatInfo)stat.Clone();
            Assert.Equal(new object[] { "cpu", "CPU", StatisticType.Average, 0.0, false }, new object[] { clone.StatName, clone.DisplayName, clone.StatType, clone.Value, clone.IsCurrentStat });
            StatInfo withValue = stat.CloneWithValue();
            Assert.Equal(new object[] { 1234.6, 0.5, true }, new object[] { withValue.Value, withValue.Percentage, withValue.IsCurrentStat });
            // StatInfo orders by Value, so 1234.6 comes after 0.0, and unlike the counters it
            // sorts before null.
            Assert.Equal(new[] { 1, -1, -1 }, new[] { stat.CompareTo(clone), clone.CompareTo(stat), stat.CompareTo(null) });
            // ToString rounds to a whole number with group separators: 1234.6 gives 1,235.
            Assert.Equal("1,235", stat.ToString());

            SQLNameObject[] names = { new SQLNameObject("SQL", "10"), new SQLNameObject("SQL", "2"), new SQLNameObject("b"), new SQLNameObject("a") };
            Array.Sort(names);
            // Names without a prefix sort first, alphabetically, then prefixed names by numeric
            // ID, so 2 comes before 10.
            Assert.Equal(new[] { "a", "b", "SQL-2", "SQL-10" }, names.Select(n => n.ToString()));
            // A non-numeric ID gives an empty display name.
            Assert.Equal("", new SQLNameObject("SQL", "x").DisplayName);
            // The shown number is the ID plus one, so ID 7 displays as SQL-8; database objects
            // have no SQL name.
            Assert.Equal("SQL-8", new WorkloadSQL("7").SQLName);
            Assert.Equal("", new DBObject("9").SQLName);
        }

        [Fact]
        public void ClassificationRulesSummariesAndSettingsMerge()
        {
            RuleSummary rule = new RuleSummary() { RuleDifinition = "<Rule id=\"R1\"/>" };
            Assert.Equal("R1", (string)rule.SQLClassificationRule.Definition.Attribute("id"));
            rule.RuleDifinition = "";
            // Setting an empty definition keeps the rule that was parsed before.
            Assert.Equal("R1", (string)rule.SQLClassificationRule.Definition.Attribute("id"));
            rule.Merge(new RuleSummary() { RuleID = "R2", IsSelected = true });
            // Merge takes the incoming ID and selection; SQLCount stays -1, its value when nothing
            // sets it.
            Assert.Equal(new object[] { "R2", true, -1, "" }, new object[] { rule.RuleID, rule.IsSelected, rule.SQLCount, rule.RuleDifinition });

            SQLClassificationTypeSummary summary = new SQLClassificationTypeSummary() { LastViewType = "None", DictSQLCountByClassification = new Dictionary<TClassificationType, int>() { { TClassificationType.Complex, 12 }, { TClassificationType.Unknown, 1 } } };
            summary.ConstructLastViewTypeString(TClassificationType.Unknown);
            summary.ConstructLastViewTypeString(TClassificationType.Simple);
            // The text is left unchanged for Unknown, even though Unknown has a count, and for
            // Simple, which has no count.
            Assert.Equal("None", summary.LastViewType);
            summary.ConstructLastViewTypeString(TClassificationType.Complex);
            // A counted type writes the type and its count: Complex with 12 gives Last View:
            // Complex (12 SQL).
            Assert.Equal("Last View: Complex (12 SQL)", summary.LastViewType);

            ClassificationFilterSettings settings = new ClassificationFilterSettings() { ClassificationSummary = new ObservableCollection<ClassificationSummary>() { new ClassificationSummary() { ClassificationType = TClassificationType.Complex, RefSQLList = new WorkloadSQLs() { new WorkloadSQL("1") } } } };
            ObservableCollection<ClassificationSummary> kept = settings.ClassificationSummary;
            ObservableCollection<RuleSummary> rules = new ObservableCollection<RuleSummary>() { new RuleSummary() { RuleID = "R1" } };
            // The incoming settings change the filter type and a grid mode, add statement 2 to
            // Complex and bring a rule list the target lacks.
            settings.Merge(new ClassificationFilterSettings()
            {
                FilterType = TFilterType.ByRule,
                StatisticGridDisplayMode = PercentageViewType.PercentageInServer,
                ClassificationSummary = new ObservableCollection<ClassificationSummary>() { new ClassificationSummary() { ClassificationType = TClassificationType.Complex, RefSQLList = new WorkloadSQLs() { new WorkloadSQL("2") } } },
                RuleSummary = rules
            });
            Assert.Equal(new object[] { TFilterType.ByRule, PercentageViewType.PercentageInServer }, new object[] { settings.FilterType, settings.StatisticGridDisplayMode });
            // The summary collection is kept, and its Complex entry merges the statement lists by
            // ID, giving 1 then 2.
            Assert.Same(kept, settings.ClassificationSummary);
            Assert.Equal(new[] { "1", "2" }, Assert.Single(kept).RefSQLList.Select(s => s.ID));
            // With no rule list on the target, the incoming one is adopted by reference.
            Assert.Same(rules, settings.RuleSummary);
            Assert.Contains(new RuleSummary() { RuleID = "R1" }, new HashSet<RuleSummary>(rules));
            // Merging default settings leaves the adopted rule in place.
            settings.Merge(new ClassificationFilterSettings());
            Assert.Single(settings.RuleSummary);

            SearchSummary search = new SearchSummary();
            search.RecommendPointDict[SummaryPage.TopSQL] = Points("cpu", 1, 1);
            // SearchSummary.Merge appends the points for a known goal, giving 1 then 2, unlike the
            // point merges of Set, which replace; a new page is added.
            search.Merge(new Dictionary<SummaryPage, Dictionary<string, ObservableCollection<RecommendPointItem>>>() { { SummaryPage.TopSQL, Points("cpu", 2, 2) }, { SummaryPage.TopBatch, Points("io", 3, 3) } });
            Assert.Equal(new[] { 1, 2 }, search.RecommendPointDict[SummaryPage.TopSQL]["cpu"].Select(p => p.SQLID));
            Assert.Equal(3, Assert.Single(search.RecommendPointDict[SummaryPage.TopBatch]["io"]).SQLID);

            // Dashboard group and row options merge through Set.Merge.
            Set set = new Set();
            DashboardGroupOptionSetting group = new DashboardGroupOptionSetting();
            group.RowOptionSettingDict["Complex"] = new DashboardRowOptionSetting();
            set.DashboardSearchSummary.DashboardGroupOptionDict[DashboardGroupType.SQLClassification] = group;
            Set incoming = new Set();
            DashboardGroupOptionSetting incomingGroup = new DashboardGroupOptionSetting() { IsGroupExpand = false };
            incomingGroup.RowOptionSettingDict["Complex"] = new DashboardRowOptionSetting() { IsRowExpand = false };
            incomingGroup.RowOptionSettingDict["Simple"] = new DashboardRowOptionSetting();
            incoming.DashboardSearchSummary.DashboardGroupOptionDict[DashboardGroupType.SQLClassification] = incomingGroup;
            set.Merge(incoming);
            // The target's group object is updated in place: its expand flag and the Complex row
            // take false, and the new Simple row arrives with its default of true.
            Assert.Equal(new[] { false, false, true }, new[] { group.IsGroupExpand, group.RowOptionSettingDict["Complex"].IsRowExpand, group.RowOptionSettingDict["Simple"].IsRowExpand });

            DashboardRowModel row = new DashboardRowModel() { IsExpanded = true, RowKey = TClassificationType.Simple };
            DashboardGroupModel model = new DashboardGroupModel() { GroupKey = DashboardGroupType.PlanStatistics, IsExpanded = true, RowSources = new ObservableCollection<DashboardRowModel>() { row } };
            DashboardGroupModel modelClone = (DashboardGroupModel)model.Clone();
            // Clone copies the row collection but shares the rows in it; a null collection stays
            // null.
            Assert.NotSame(model.RowSources, modelClone.RowSources);
            Assert.Same(row, Assert.Single(modelClone.RowSources));
            Assert.Equal(new object[] { DashboardGroupType.PlanStatistics, true }, new object[] { modelClone.GroupKey, modelClone.IsExpanded });
            Assert.Null(((DashboardGroupModel)new DashboardGroupModel().Clone()).RowSources);
            DashboardRowModel rowClone = (DashboardRowModel)row.Clone();
            Assert.Equal(new object[] { true, TClassificationType.Simple }, new object[] { rowClone.IsExpanded, rowClone.RowKey });
        }

        [Fact]
        public void OutOfDateCommandClosesItsRunningProgress()
        {
            FindSQLCommandStructure command = new FindSQLCommandStructure() { CommandProgress = new WPFCommandProgress() { IsProgress = true } };
            List<string> notices = new List<string>();
            command.CommandProgress.PropertyChanged += (sender, e) => notices.Add(e.PropertyName);
            // Marking a running command out of date completes its progress.
            command.IsOutOfDate = true;
            Assert.True(command.CommandProgress.IsCompleted);
            command.IsOutOfDate = false;
            command.IsOutOfDate = true;
            // Only one IsCompleted notice arrives, because going back to false and then to true
            // again does not complete the progress twice.
            Assert.Equal(new[] { "IsCompleted" }, notices);

            FindSQLCommandStructure idle = new FindSQLCommandStructure() { CommandProgress = new WPFCommandProgress() };
            idle.IsOutOfDate = true;
            // A progress that is not running is left as it is.
            Assert.False(idle.CommandProgress.IsCompleted);
            // A command without a progress object accepts the flag without throwing.
            new FindSQLCommandStructure().IsOutOfDate = true;
        }

        [Fact]
        public void SurfaceHelpers()
        {
            CriteriaValueList values = new CriteriaValueList();
            // GetValue returns null for a type never set, and SetValue overwrites.
            Assert.Null(values.GetValue(CriteriaValueType.TotalRows));
            values.SetValue(CriteriaValueType.TotalRows, 10);
            values.SetValue(CriteriaValueType.TotalRows, 20);
            Assert.Equal(20, values.GetValue(CriteriaValueType.TotalRows));
            // GetValues lists one pair per type, holding the last value.
            Assert.Equal(new[] { new KeyValuePair<CriteriaValueType, object>(CriteriaValueType.TotalRows, 20) }, values.GetValues());

            DataTypeInfo[] types = { new DataTypeInfo() { CurrentDataType = DataType.SQLs } };
            Assert.True(DataTypeInfoHelper.Contains(types, DataType.SQLs));
            Assert.False(DataTypeInfoHelper.Contains(types, DataType.Finds));
            Assert.Equal("Sales", new CriteriaDatabase("Sales", false).ToString());

            // ParseSQLDisplayID adds one to a numeric ID, dropping leading zeros, and gives empty
            // text for non-numeric or null input.
            Assert.Equal(new[] { "8", "1", "", "" }, new[] { BaseSQL.ParseSQLDisplayID("007"), BaseSQL.ParseSQLDisplayID("0"), BaseSQL.ParseSQLDisplayID("x"), BaseSQL.ParseSQLDisplayID(null) });
            WorkloadSQL sql = new WorkloadSQL("1") { SQLInfoList = new Dictionary<string, string>() { { "db", "Sales" } } };
            // GetListSourceFiledValue returns a dictionary-valued property by name and null for a
            // property that is not a dictionary.
            Assert.Equal("Sales", sql.GetListSourceFiledValue("SQLInfoList")["db"]);
            Assert.Null(sql.GetListSourceFiledValue("SQLText"));
            // Empty parts are skipped when joining, and an empty schema drops the database as
            // well, so (db, empty, p) gives just p.
            Assert.Equal(new[] { "db.dbo.p", "dbo.p", "p" }, new[] { DBObject.ConstructObjectName("db", "dbo", "p"), DBObject.ConstructObjectName("", "dbo", "p"), DBObject.ConstructObjectName("db", "", "p") });
        }
    }
}
