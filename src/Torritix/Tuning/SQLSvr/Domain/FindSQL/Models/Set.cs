/*
 * Defines the saved set model and a read-only observable list of sets. A Set extends BaseSet with
 * collection criteria, collected workload SQLs, batches and database objects, timestamps, state,
 * progress, and several per-SummaryPage dictionaries of stats, chart options and recommendation
 * points. Clone builds a new Set that shares every referenced object with the source. Merge folds
 * another Set into this one field by field, taking only values that are set, non-default or
 * non-empty, and hands collection merges to the member types and FindSQLUtil. Equality and hashing
 * use only ID, so two sets with one ID are equal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Waf.Foundation;
using Torritix.Tuning.Common.Foundation.Utils;
using Torritix.Tuning.SQLSvr.Business.Common;
using Torritix.Tuning.SQLSvr.Domain.Common;

namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    #region class Set
    public class Set : BaseSet
    {
        /// <summary>
        /// Every collection and dictionary starts non-null and empty, and Merge relies on this when
        /// it indexes SummaryRecommendPointsDict, TotalCountInServerDictionary and
        /// DashboardSearchSummary directly. Criteria, Progress, DashBoardClassificationSummary and
        /// ClassificationFilterSettings start null.
        /// </summary>
        public Set()
        {
            FSSourceType = SourceType.None;
            FCriteria = null;
            FDataTypes = new ObservableCollection<DataTypeInfo>();
            FSQLs = new WorkloadSQLs();
            FBatchs = new BatchSQLs();
            FDBObjects = new DBObjects();
            FDashboardSearchSummary = new SearchSummary();
            FSummaryRecommendPointsDict = new Dictionary<SummaryPage, Dictionary<string, ObservableCollection<RecommendPointItem>>>();
            FGroupName = string.Empty;
            FProgress = null;
            FSetAction = FSUIAction.None;
            FTotalCountInServerDictionary = new Dictionary<SummaryPage, int>();
            FCollectedStatsDictnary = new Dictionary<SummaryPage, Dictionary<string, StatInfo>>();
            FServerStatsDictionary = new Dictionary<string, StatInfo>();
            FSetChartOptionDictionary = new Dictionary<SummaryPage, ChartOptionSetting>();
            FClassificationSummary = new ObservableCollection<ClassificationSummary>();            
            FDashBoardClassificationSummary = null;
            FRuleSummary = new ObservableCollection<RuleSummary>();
            FClassificationFilterSettings = null;
            FIsDeleted = false;
        }
        #region Fields

        BaseCollectCriteria FCriteria;
        WorkloadSQLs FSQLs;
        BatchSQLs FBatchs;
        DBObjects FDBObjects;
        /// <summary>
        /// Must match the OutDated property name, because its setter raises the change by this
        /// string rather than by a lambda.
        /// </summary>
        private const string C_Prop_OutDated = "OutDated";
        /// <summary>
        /// Nullable, and Merge copies only a non-null value, so an incoming null never clears a
        /// true or false already held here.
        /// </summary>
        private bool? FOutDated;
        DateTime FCreateTime;
        DateTime FLastStartTime;
        DateTime FLastEndTime;
        DateTime FLastModifyTime;
        SourceType FSSourceType;
        FSUIAction FSetAction;
        SetState FState;
        Torritix.Tuning.SQLSvr.Business.Common.Progress FProgress;
        string FGroupName;        
        ObservableCollection<DataTypeInfo> FDataTypes;
        private Dictionary<string, StatInfo> FServerStatsDictionary;        
        private Dictionary<SummaryPage, ChartOptionSetting> FSetChartOptionDictionary;   
        private Dictionary<SummaryPage, int> FTotalCountInServerDictionary;
        private Dictionary<SummaryPage, Dictionary<string, StatInfo>> FCollectedStatsDictnary;        
        SearchSummary FDashboardSearchSummary;
        /// <summary>
        /// Keyed first by SummaryPage and then by a string key, with each leaf an observable list
        /// of recommendation points; MergeSummaryRecommendPoints updates it at the second level.
        /// </summary>
        private Dictionary<SummaryPage, Dictionary<string, ObservableCollection<RecommendPointItem>>> FSummaryRecommendPointsDict;
        
        ObservableCollection<ClassificationSummary> FClassificationSummary;
        SQLClassificationTypeSummary FDashBoardClassificationSummary;
        ObservableCollection<RuleSummary> FRuleSummary;
        ClassificationFilterSettings FClassificationFilterSettings;
        bool FIsDeleted;
        #endregion

        #region Properties
        public ClassificationFilterSettings ClassificationFilterSettings
        {
            get { return FClassificationFilterSettings; }
            set { FClassificationFilterSettings = value; }
        }
        public SearchSummary DashboardSearchSummary
        {
            get { return FDashboardSearchSummary; }
            set
            {
                FDashboardSearchSummary = value;                
            }
        }
        public ObservableCollection<ClassificationSummary> ClassificationSummary
        {
            get { return FClassificationSummary; }
            set { FClassificationSummary = value;}
        }
        public SQLClassificationTypeSummary DashBoardClassificationSummary
        {
            get { return FDashBoardClassificationSummary; }
            set { FDashBoardClassificationSummary = value;}
        }
        public ObservableCollection<RuleSummary> RuleSummary
        {
            get { return FRuleSummary; }
            set { FRuleSummary = value;}
        }

        public Dictionary<SummaryPage, Dictionary<string, ObservableCollection<RecommendPointItem>>> SummaryRecommendPointsDict
        {
            get { return FSummaryRecommendPointsDict; }
            set { FSummaryRecommendPointsDict = value; }
        }

        /// <summary>
        /// Merges two levels deep. An unknown SummaryPage takes the incoming inner dictionary
        /// itself, by reference, while for a known page each incoming string key replaces or adds
        /// its list, and keys found only here are kept. For example, here {P:{a:x}} with incoming
        /// {P:{a:y,b:z}, Q:{c:w}} gives {P:{a:y,b:z}, Q:{c:w}}. A null or empty argument does
        /// nothing.
        /// </summary>
        public void MergeSummaryRecommendPoints(Dictionary<SummaryPage, Dictionary<string, ObservableCollection<RecommendPointItem>>> aRecoPointsDict)
        {
            if (aRecoPointsDict != null && aRecoPointsDict.Count > 0)
            {
                foreach (SummaryPage aKey in aRecoPointsDict.Keys)
                {
                    if (SummaryRecommendPointsDict.ContainsKey(aKey))
                    {
                        // An empty incoming inner dictionary for a known page changes nothing, so
                        // a page's entries can't be cleared this way.
                        if (aRecoPointsDict[aKey].Count > 0)
                        {
                            foreach (string serverNameKey in aRecoPointsDict[aKey].Keys)
                            {
                                if (SummaryRecommendPointsDict[aKey].ContainsKey(serverNameKey))
                                {
                                    // Lists are replaced, not combined: the incoming list object
                                    // takes the place of the existing one.
                                    SummaryRecommendPointsDict[aKey][serverNameKey] = aRecoPointsDict[aKey][serverNameKey];
                                }
                                else
                                {
                                    SummaryRecommendPointsDict[aKey].Add(serverNameKey, aRecoPointsDict[aKey][serverNameKey]);
                                }
                            }
                        }
                    }
                    else
                    {
                        SummaryRecommendPointsDict.Add(aKey, aRecoPointsDict[aKey]);
                    }

                }

            }
        }

        public FSUIAction SetAction
        {
            get { return FSetAction; }
            set { FSetAction = value; }
        }

        public Dictionary<SummaryPage, int> TotalCountInServerDictionary
        {
            get { return FTotalCountInServerDictionary; }
            set { FTotalCountInServerDictionary = value; }
        }

        public Dictionary<SummaryPage, Dictionary<string, StatInfo>> CollectedStatsDictnary
        {
            get { return FCollectedStatsDictnary; }
            set { FCollectedStatsDictnary = value; }
        }        

        public Dictionary<SummaryPage, ChartOptionSetting> SetChartOptionDictionary
        {
            get { return FSetChartOptionDictionary; }
            set { FSetChartOptionDictionary = value;}
        }
        
        


        public Dictionary<string, StatInfo> ServerStatsDictionary
        {
            get { return FServerStatsDictionary; }
            set
            {
                FServerStatsDictionary = value;
            }
        }        
              

        public string GroupName
        {
            get { return FGroupName; }
            set
            {
                FGroupName = value;
            }
        }

        public SetState State
        {
            get { return FState; }
            set
            {
                if (FState != value)
                {
                    FState = value;
                    RaisePropertyChanged(() => State);
                }
            }
        }

        public bool? OutDated
        {
            get { return FOutDated; }
            set
            {
                if (FOutDated != value)
                {
                    FOutDated = value;
                    base.RaisePropertyChanged(C_Prop_OutDated);
                }
            }
        }

        /// <summary>
        /// Silent setter: no change event is raised when IsDeleted flips.
        /// </summary>
        public bool IsDeleted
        {
            get { return FIsDeleted; }
            set
            {
                if (this.FIsDeleted != value)
                {
                    this.FIsDeleted = value;
                }
            }
        }

        /// <summary>
        /// Unlike the other notifying setters, this raises Progress on every assignment, even when
        /// the same object is assigned again.
        /// </summary>
        public Torritix.Tuning.SQLSvr.Business.Common.Progress Progress
        {
            get { return FProgress; }
            set
            {
                FProgress = value;
                RaisePropertyChanged(() => Progress);
            }
        }

        public ObservableCollection<DataTypeInfo> DataTypes
        {
            get { return FDataTypes; }
            set
            {
                FDataTypes = value;
            }
        }
        public SourceType SSourceType
        {
            get { return FSSourceType; }
            set { FSSourceType = value; }
        }

        /// <summary>
        /// Of the four timestamps only LastModifyTime notifies, and only on a real change;
        /// LastEndTime, LastStartTime and CreateTime store silently.
        /// </summary>
        public DateTime LastModifyTime
        {
            get { return FLastModifyTime; }
            set
            {
                if (FLastModifyTime != value)
                {
                    FLastModifyTime = value;
                    this.RaisePropertyChanged(() => LastModifyTime);
                }
            }
        }
        public DateTime LastEndTime
        {
            get { return FLastEndTime; }
            set { FLastEndTime = value; }
        }
        public DateTime LastStartTime
        {
            get { return FLastStartTime; }
            set { FLastStartTime = value; }
        }
        public DateTime CreateTime
        {
            get { return FCreateTime; }
            set { FCreateTime = value; }
        }

        /// <summary>
        /// Holds either criteria subtype through its base type; Merge takes an incoming non-null
        /// one by reference and drops the old one.
        /// </summary>
        public BaseCollectCriteria Criteria
        {
            get { return FCriteria; }
            set
            {
                FCriteria = value;                
            }
        }

        public WorkloadSQLs SQLs
        {
            get { return FSQLs; }
            set
            {
                FSQLs = value;
            }
        }

        public DBObjects DBObjs
        {
            get { return FDBObjects; }
            set
            {
                FDBObjects = value;
            }
        }

        public BatchSQLs Batchs
        {
            get { return FBatchs; }
            set
            {
                FBatchs = value;
            }
        }
        #endregion

        /// <summary>
        /// clone a new object member by member.
        /// </summary>        
        /// <returns>new reference object.</returns>
        public Set Clone()
        {
            // Copies by assignment through the setters, so the clone shares every collection,
            // dictionary, criteria, summary and progress object with this set, and an edit made
            // through either set shows in both. The dictionaries that new Set() allocates are
            // replaced straight away. FIsDeleted is assigned to the field directly, which works
            // because the code is inside the same class. The notifying setters fire on the new
            // object before any listener can be attached.
            return new Set
                {
                    CreateTime = this.CreateTime,
                    LastModifyTime = this.LastModifyTime,                    
                    Criteria = this.Criteria,
                    DataTypes = this.DataTypes,
                    Error = this.Error,
                    LastEndTime = this.FLastEndTime,
                    LastStartTime = this.FLastStartTime,                     
                    SQLs = this.FSQLs,
                    Batchs = this.Batchs,
                    DBObjs = this.DBObjs,
                    SSourceType = this.FSSourceType,
                    State = this.FState,
                    OutDated = this.OutDated,
                    ID = this.ID,
                    OriginalConnecitonProfile = this.OriginalConnecitonProfile,
                    OriginalDatabase = this.OriginalDatabase,
                    OriginalPassWord = OriginalPassWord,
                    OriginalSchema = OriginalSchema,
                    SourceConnectioonProfile = SourceConnectioonProfile,
                    SourceDatabase = SourceDatabase,
                    SourcePassWord = SourcePassWord,
                    SourceSchema = SourceSchema,
                    SetName = SetName,
                    BackUpSetName = this.BackUpSetName,                    
                    GroupName = this.GroupName,
                    CollectedStatsDictnary = this.CollectedStatsDictnary,
                    TotalCountInServerDictionary = this.TotalCountInServerDictionary,
                    SetChartOptionDictionary = this.SetChartOptionDictionary,
                    ServerStatsDictionary = this.ServerStatsDictionary,
                    ClassificationSummary = this.ClassificationSummary,
                    DashBoardClassificationSummary = this.DashBoardClassificationSummary,
                    RuleSummary = this.RuleSummary,
                    ClassificationFilterSettings = this.ClassificationFilterSettings,
                    DashboardSearchSummary = this.DashboardSearchSummary,
                    SummaryRecommendPointsDict = this.SummaryRecommendPointsDict,
                    SQLCounters = this.SQLCounters,
                    Progress = this.FProgress,
                    SetAction = this.FSetAction,
                    FIsDeleted = FIsDeleted
                };
            
        }

        /// <summary>
        /// member by member merge the new object into this.
        /// If the new member is not empty, it replaces or is merged into this one.
        /// </summary>
        /// <param name="aData">new object</param>
        public void Merge(Set aData)
        {
            // A null argument leaves this set unchanged. Otherwise each field follows its own rule
            // below, so a field that aData lacks keeps its current value here.
            // CollectedStatsDictnary, ServerStatsDictionary, SetChartOptionDictionary and
            // DashBoardClassificationSummary are left as they are.
            if (aData == null)
            {
                return;
            }
            
            // Value-type fields are taken only when they differ from their type's default, so a
            // DateTime of DateTime.MinValue or an enum at its zero value never overwrites a value
            // already here.
            if (aData.CreateTime != default(DateTime))
            {
                CreateTime = aData.CreateTime;                
            }
            if (aData.Criteria != null)
            {
                Criteria = aData.Criteria;
            }                        
            if (aData.State != default(SetState))
            {
                State = aData.State;
            }
            if(aData.OutDated != null)
            {
                OutDated = aData.OutDated;
            }

            if(aData.LastModifyTime != default(DateTime))
            {
                LastModifyTime = aData.LastModifyTime;
            }

            // Counters are replaced whole, by reference, and only when their ALL total is above
            // zero, so an incoming set with zero counters keeps the current ones.
            if (aData.SQLCounters != null && aData.SQLCounters.ALL > 0)
            {
                this.SQLCounters = aData.SQLCounters;         
            }
            
            // A non-empty incoming DataTypes collection replaces this one outright; the two are
            // not combined.
            if (CollectionUtils.HasElement(aData.DataTypes))
            {
                DataTypes = aData.DataTypes;
            }
            if (aData.Error != null)
            {
                Error = aData.Error;
             }
            if (!string.IsNullOrEmpty(aData.ID))
            {
                ID = aData.ID;
            }
            if (aData.LastEndTime != default(DateTime))
            {
                LastEndTime = aData.LastEndTime;
            }
            if (aData.LastStartTime != default(DateTime))
            {
                LastStartTime = aData.LastStartTime;
            }
            if (aData.SSourceType != default(SourceType))
            {
                SSourceType = aData.SSourceType;
            }
            // SQLs, Batchs and DBObjs follow one pattern: skip when the incoming collection has no
            // elements, adopt it by reference when this set's is null, and otherwise pass it to
            // the member type's own Merge.
            if (CollectionUtils.HasElement(aData.SQLs))
            {
                if (this.SQLs == null)
                    this.SQLs = aData.SQLs;
                else
                    this.SQLs.Merge(aData.SQLs);
            }
            if (CollectionUtils.HasElement(aData.Batchs))
            {
                if (this.Batchs == null)
                    this.Batchs = aData.Batchs;
                else
                    this.Batchs.Merge(aData.Batchs);
            }
            if (CollectionUtils.HasElement(aData.DBObjs))
            {
                if (this.DBObjs == null)
                    this.DBObjs = aData.DBObjs;
                else
                    this.DBObjs.Merge(aData.DBObjs);
            }
            // An incoming Progress replaces this one by reference and raises Progress even when it
            // is the same object.
            if (aData.Progress != null)
            {
                Progress = aData.Progress;
            }
            // A non-empty incoming SetName also overwrites BackUpSetName, so both are equal after
            // the merge; an empty name leaves both unchanged.
            if (string.IsNullOrEmpty(aData.SetName) == false)
            {
                SetName = aData.SetName;
                BackUpSetName = aData.SetName;
            }            
            if (!string.IsNullOrEmpty(aData.GroupName))
            {
                GroupName = aData.GroupName;
            }
            // Strings from here on, passwords included, are taken only when non-null and
            // non-empty, so an empty string never clears a value.
            if (!string.IsNullOrEmpty(aData.OriginalSchema))
            {
                OriginalSchema = aData.OriginalSchema;
            }
            if (!string.IsNullOrEmpty(aData.OriginalPassWord))
            {
                OriginalPassWord = aData.OriginalPassWord;
            }
            if (!string.IsNullOrEmpty(aData.OriginalDatabase))
            {
                OriginalDatabase = aData.OriginalDatabase;
            }            
            if (!string.IsNullOrEmpty(aData.OriginalConnecitonProfile))
            {
                OriginalConnecitonProfile = aData.OriginalConnecitonProfile;
            }
            if (!string.IsNullOrEmpty(aData.SourceSchema))
            {
                SourceSchema = aData.SourceSchema;
            }
            if (!string.IsNullOrEmpty(aData.SourcePassWord))
            {
                SourcePassWord = aData.SourcePassWord;
            }
            if (!string.IsNullOrEmpty(aData.SourceDatabase))
            {
                SourceDatabase = aData.SourceDatabase;
            }            
            if (!string.IsNullOrEmpty(aData.SourceConnectioonProfile))
            {
                SourceConnectioonProfile = aData.SourceConnectioonProfile;
            }
            if (aData.SetAction != default(FSUIAction))
            {
                SetAction = aData.SetAction;
            }

            // Expects this set's DashboardSearchSummary to be non-null, as the constructor makes
            // it. Each of the two inner dictionaries is adopted by reference when this side's is
            // null, and otherwise passed to DashboardSearchSummary's Merge overloads.
            if (aData.DashboardSearchSummary != null)
            {
                if (CollectionUtils.HasElement(aData.DashboardSearchSummary.RecommendPointDict))
                {
                    if (this.DashboardSearchSummary.RecommendPointDict == null)
                    {
                        this.DashboardSearchSummary.RecommendPointDict = aData.DashboardSearchSummary.RecommendPointDict;
                    }
                    else
                    {
                        this.DashboardSearchSummary.Merge(aData.DashboardSearchSummary.RecommendPointDict);
                    }
                }
                if (CollectionUtils.HasElement(aData.DashboardSearchSummary.DashboardGroupOptionDict))
                {
                    if (this.DashboardSearchSummary.DashboardGroupOptionDict == null)
                        this.DashboardSearchSummary.DashboardGroupOptionDict = aData.DashboardSearchSummary.DashboardGroupOptionDict;
                    else
                        this.DashboardSearchSummary.Merge(aData.DashboardSearchSummary.DashboardGroupOptionDict);

                }
            }
            // Both helpers take the whole Set and apply the same adopt-or-merge rule to their own
            // collection.
            this.MergeClassificationSummary(aData);
            this.MergeRuleSummary(aData);

            // Incoming filter settings are adopted by reference when this set has none; otherwise
            // they are merged into the existing object.
            if (aData.ClassificationFilterSettings != null)
            {
                if (this.ClassificationFilterSettings == null)
                    this.ClassificationFilterSettings = aData.ClassificationFilterSettings;
                else
                    this.ClassificationFilterSettings.Merge(aData.ClassificationFilterSettings);
            }

            if (CollectionUtils.HasElement(aData.SummaryRecommendPointsDict))
            {
                this.MergeSummaryRecommendPoints(aData.SummaryRecommendPointsDict);

            }

            if (CollectionUtils.HasElement(aData.TotalCountInServerDictionary))
            {
                this.MergeTotalCountInServerDictionary(aData.TotalCountInServerDictionary);
            }
            // Always ends with IsDeleted equal to aData's, false included, unlike the other
            // fields, where an unset value is skipped. The field is written directly, so no setter
            // runs.
            if (aData.FIsDeleted != this.FIsDeleted)
            {
                this.FIsDeleted = aData.FIsDeleted;
            }            
        }

        /// <summary>
        /// aData must not be null here, unlike in Merge, which checks it. An incoming collection
        /// without elements changes nothing; when this set's collection is null the incoming one is
        /// adopted by reference, and otherwise both go to FindSQLUtil.MergeClassificationSummary,
        /// this set's first.
        /// </summary>
        public void MergeClassificationSummary(Set aData)
        {
            if (CollectionUtils.HasElement(aData.ClassificationSummary))
            {
                if (this.ClassificationSummary == null)
                {
                    this.ClassificationSummary = aData.ClassificationSummary;
                }
                else
                {
                    FindSQLUtil.MergeClassificationSummary(this.ClassificationSummary, aData.ClassificationSummary);
                }
            }
        }
        /// <summary>
        /// Same rule as MergeClassificationSummary, applied to RuleSummary through
        /// FindSQLUtil.MergeRuleSummary.
        /// </summary>
        public void MergeRuleSummary(Set aData)
        {
            if (CollectionUtils.HasElement(aData.RuleSummary))
            {
                if (this.RuleSummary == null)
                {
                    this.RuleSummary = aData.RuleSummary;
                }
                else
                {
                    FindSQLUtil.MergeRuleSummary(this.RuleSummary, aData.RuleSummary);
                }       
            }
        }        
                
        /// <summary>
        /// Sets with the same ID are equal whatever else differs, and two sets whose ID was never
        /// assigned (both null) are equal too. GetHashCode below hashes that same ID, so hash-based
        /// collections agree with Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            Set unknownObj = obj as Set;

            if (unknownObj != null)
            {
                if (unknownObj.ID == this.ID)
                {
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            return this.ID == null ? 0 : this.ID.GetHashCode();
        }

        /// <summary>
        /// Per-page overwrite: the indexer adds a missing SummaryPage or replaces its count, and
        /// pages found only here are kept. For example, {A:5, B:2} merged with {B:7, C:1} gives
        /// {A:5, B:7, C:1}.
        /// </summary>
        private void MergeTotalCountInServerDictionary(Dictionary<SummaryPage, int> aTotalCountInServerDictionary)
        {
            if (CollectionUtils.HasElement(aTotalCountInServerDictionary))
            {
                foreach (SummaryPage aKey in aTotalCountInServerDictionary.Keys)
                {
                    TotalCountInServerDictionary[aKey] = aTotalCountInServerDictionary[aKey];
                }
            }
        }



        /// <summary>
        /// Expects a non-null dictionary. A known page's setting is merged in place through
        /// MergeChartOptionSetting, while a new page's incoming setting is added by reference.
        /// Merge never calls this, so chart options change only through a direct call.
        /// </summary>
        public void MergeChartOptionDictionary(Dictionary<SummaryPage, ChartOptionSetting> dictionary)
        {
            foreach (SummaryPage aKey in dictionary.Keys)
            {
                if (this.SetChartOptionDictionary.ContainsKey(aKey))
                {
                    this.SetChartOptionDictionary[aKey].MergeChartOptionSetting(dictionary[aKey]);
                }
                else
                {
                    this.SetChartOptionDictionary.Add(aKey, dictionary[aKey]);
                }
 
            }
        }
    }
    #endregion

    #region class ReadOnlySearchList
    /// <summary>
    /// Read-only view over an ObservableCollection&lt;Set&gt;: changes made to the wrapped list
    /// show through it, but the view itself can't be edited. It adds an AllItemLoaded flag with its
    /// own change notification.
    /// </summary>
    public class ReadOnlySearchList : System.Collections.ObjectModel.ReadOnlyObservableCollection<Set>
    {
        private readonly Torritix.Tuning.Common.Foundation.OnetimeMarker<bool> FAllItemLoaded =
            new Torritix.Tuning.Common.Foundation.OnetimeMarker<bool>(false);

        /// <summary>
        /// All the items have been loaded to UI.
        /// </summary>
        public bool AllItemLoaded
        {
            get
            {
                return this.FAllItemLoaded.Value;
            }

            // Raises the change only on an actual change, by the string constant, which must match
            // the property name.
            set
            {
                if (this.FAllItemLoaded.Value != value)
                {
                    this.FAllItemLoaded.Value = value;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(C_Prop_AllItemLoaded));
                }
            }
        }

        private const string C_Prop_AllItemLoaded = "AllItemLoaded";

        public ReadOnlySearchList(System.Collections.ObjectModel.ObservableCollection<Set> aList)
            : base(aList)
        {
            
        }
        
    }
    #endregion
}
