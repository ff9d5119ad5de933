/*
 * Models a FindSQL workload set. BaseSet holds the identity, name, error, counters and two groups
 * of connection details, original and source. Set adds the collected SQLs, batches and DB objects,
 * the criteria, timestamps, state, progress and per-summary-page statistics. Merge folds a partial
 * update into an existing set, copying only the fields the incoming set actually carries. Clone
 * builds a new Set that shares every reference-type value with its source. Equality and hashing
 * use only ID, so sets match by ID in hash-based collections whatever their other contents.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Quest.Tuning.SQLSvr.Business.Common;
using Quest.Tuning.Common.Foundation.Collections;
using Quest.Tuning.Common.Foundation.Expressions;
using System.Waf.Foundation;
using System.Xml.XPath;
using System.Diagnostics;
using Quest.Tuning.Common.Foundation.Utils;
using Quest.Tuning.Common.Foundation;
using Quest.Tuning.SQLSvr.Domain.Common;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL.Models
{
    /// <summary>
    /// Individual workload collected by FindSQL.
    /// </summary>
    [DebuggerDisplay("{this.GetType().Name,nq}: ID={ID}")]
    public class BaseSet : Model, IUniqueID
    {
        /// <summary>
        /// The Original fields and the Source fields form two separate groups of connection
        /// details; Merge copies each of them field by field and only when the incoming value is
        /// non-empty, so it never clears one.
        /// </summary>
        string FOriginalConnecitonProfile;
        string FOriginalDatabase;
        string FOriginalPassWord;
        string FOriginalSchema;
        string FSetName;
        /// <summary>
        /// Merge fills BackUpSetName with the same incoming name it writes to SetName, so the
        /// backup keeps the last merged name even if SetName is later changed through its property.
        /// </summary>
        string FBackUpSetName;
        ErrorDetails FError;
        string FSourcePassWord;
        string FSourceConnectioonProfile;
        string FSourceSchema;
        string FSourceDatabase;
        SQLCounters FSQLCounters;
        /// <summary>
        /// The constructor leaves FID null, so a fresh set has a null ID; GetHashCode maps that to
        /// 0, and Equals treats two null-ID sets as equal.
        /// </summary>
        string FID;

        /// <summary>
        /// Only the name, original profile and original password start as empty strings; the other
        /// string fields start null, which Merge's IsNullOrEmpty checks treat the same as empty.
        /// </summary>
        public BaseSet()
        {
            FSetName = string.Empty;
            FOriginalConnecitonProfile = string.Empty;
            FOriginalPassWord = string.Empty;
            FSQLCounters = null;
            FError = null;
        }

        /// <summary>
        /// Notifies only when a different counters object is assigned; changing the existing object
        /// in place raises nothing through this property.
        /// </summary>
        public SQLCounters SQLCounters
        {
            get { return FSQLCounters; }
            set
            {
                if (FSQLCounters != value)
                {
                    FSQLCounters = value;
                    this.RaisePropertyChanged(() => this.SQLCounters);
                }
            }
        }
        #region Load Set Info
        public string SourcePassWord
        {
            get { return FSourcePassWord; }
            set { FSourcePassWord = value; }
        }

        public string SourceSchema
        {
            get { return FSourceSchema; }
            set { FSourceSchema = value; }
        }

        public string SourceDatabase
        {
            get { return FSourceDatabase; }
            set { FSourceDatabase = value; }
        }

        public string SourceConnectioonProfile
        {
            get { return FSourceConnectioonProfile; }
            set { FSourceConnectioonProfile = value; }
        }

        public string BackUpSetName
        {
            get { return FBackUpSetName; }
            set { FBackUpSetName = value; }
        }

        public string OriginalPassWord
        {
            get { return FOriginalPassWord; }
            set { FOriginalPassWord = value; }
        }

        public string OriginalSchema
        {
            get { return FOriginalSchema; }
            set { FOriginalSchema = value; }
        }

        public string OriginalDatabase
        {
            get { return FOriginalDatabase; }
            set { FOriginalDatabase = value; }
        }

        public string OriginalConnecitonProfile
        {
            get { return FOriginalConnecitonProfile; }
            set { FOriginalConnecitonProfile = value; }
        }
        #endregion

        /// <summary>
        /// Error notifies only on a change of reference, and Merge replaces it only with a non-null
        /// value, so a merge never clears an existing error.
        /// </summary>
        public ErrorDetails Error
        {
            get { return FError; }
            set
            {
                if (FError != value)
                {
                    FError = value;
                    RaisePropertyChanged(() => Error);
                }
            }
        }

        /// <summary>
        /// Set Name defined by user
        /// </summary>
        public string SetName
        {
            get { return FSetName; }
            set
            {
                if (FSetName != value)
                {
                    FSetName = value;
                    RaisePropertyChanged(() => SetName);
                }
            }
        }

        /// <summary>
        /// ID is the only input to Equals and GetHashCode and raises no notification; changing it
        /// while the set sits in a hash-based collection leaves it filed under its old hash.
        /// </summary>
        public string ID
        {
            get { return FID; }
            set
            {
                if (FID != value)
                {
                    FID = value;
                }
            }
        }
    }

    /// <summary>
    /// Set extends BaseSet with the collected workload and its bookkeeping. The constructor gives
    /// every collection and dictionary an empty instance and leaves Criteria and Progress null.
    /// </summary>
    public class Set : BaseSet
    {
        /// <summary>
        /// Typed as the abstract base, so it may hold a PlanCacheCriteria, an SQLProfilerCriteria
        /// or any other BaseCollectCriteria subclass.
        /// </summary>
        BaseCollectCriteria FCriteria;

        WorkloadSQLs FSQLs;
        BatchSQLs FBatchs;
        DBObjects FDBObjects;

        /// <summary>
        /// These times start at default(DateTime), which Merge reads as meaning no time was
        /// supplied.
        /// </summary>
        DateTime FCreateTime;
        DateTime FLastStartTime;
        DateTime FLastEndTime;
        DateTime FLastModifyTime;

        /// <summary>
        /// SourceType.None and FSUIAction.None likewise mean not set, and Merge skips them.
        /// </summary>
        SourceType FSSourceType;
        FSUIAction FSetAction;

        SetState FState;

        Progress FProgress;

        string FGroupName;

        ObservableCollection<DataTypeInfo> FDataTypes;
       
        /// <summary>
        /// Per-server statistics, keyed by a string.
        /// </summary>
        Dictionary<string, StatInfo> FServerStatsDictionary;

        Dictionary<SummaryPage, ChartOptionSetting> FSetChartOptionDictionary;

        Dictionary<SummaryPage, int> FTotalCountInServerDictionary;

        /// <summary>
        /// Two-level map from a summary page, then a string key, to StatInfo; Clone shares this map
        /// rather than copying it.
        /// </summary>
        Dictionary<SummaryPage, Dictionary<string, StatInfo>> FCollectedStatsDictnary;
        
        /// <summary>
        /// Fresh empty collections let callers add items at once without null checks; FState is not
        /// assigned here, so it keeps the enum's default value.
        /// </summary>
        public Set()
        {
            FSSourceType = SourceType.None;
            FCriteria = null;
            FDataTypes = new ObservableCollection<DataTypeInfo>();

            FSQLs = new WorkloadSQLs();
            FBatchs = new BatchSQLs();
            FDBObjects = new DBObjects();
            FGroupName = string.Empty;
            FProgress = null;
            FSetAction = FSUIAction.None;

            FTotalCountInServerDictionary = new Dictionary<SummaryPage, int>();
            FCollectedStatsDictnary = new Dictionary<SummaryPage, Dictionary<string, StatInfo>>();
            
            FServerStatsDictionary = new Dictionary<string, StatInfo>();
            FSetChartOptionDictionary = new Dictionary<SummaryPage, ChartOptionSetting>();
        }

        /// <summary>
        /// SetAction raises no notification; Merge replaces it only with a value other than
        /// FSUIAction.None.
        /// </summary>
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
            set { FSetChartOptionDictionary = value; }
        }

        public Dictionary<string, StatInfo> ServerStatsDictionary
        {
            get { return FServerStatsDictionary; }
            set { FServerStatsDictionary = value; }
        }

        public string GroupName
        {
            get { return FGroupName; }
            set { FGroupName = value; }
        }

        /// <summary>
        /// State notifies only when the value differs; because Merge skips SetState.None, a merge
        /// can never move a set back to None.
        /// </summary>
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

        /// <summary>
        /// Unlike the other notifying properties, Progress raises PropertyChanged on every
        /// assignment, so reassigning the same object still notifies listeners.
        /// </summary>
        public Progress Progress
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
            set { FDataTypes = value; }
        }

        /// <summary>
        /// Raises no notification, unlike State and LastModifyTime.
        /// </summary>
        public SourceType SSourceType
        {
            get { return FSSourceType; }
            set
            {
                FSSourceType = value;
            }
        }

        /// <summary>
        /// Of the four timestamps, only LastModifyTime notifies listeners, and only when the value
        /// actually changes.
        /// </summary>
        public DateTime LastModifyTime
        {
            get { return FLastModifyTime; }
            set
            {
                if (FLastModifyTime != value)
                {
                    FLastModifyTime = value;
                    RaisePropertyChanged(() => LastModifyTime);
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

        public BaseCollectCriteria Criteria
        {
            get { return FCriteria; }
            set { FCriteria = value; }
        }

        public WorkloadSQLs SQLs
        {
            get { return FSQLs; }
            set { FSQLs = value; }
        }

        public DBObjects DBObjs
        {
            get { return FDBObjects; }
            set { FDBObjects = value; }
        }

        public BatchSQLs Batchs
        {
            get { return FBatchs; }
            set { FBatchs = value; }
        }

        /// <summary>
        /// Builds a shallow copy. The new Set receives the same Criteria, DataTypes, SQLs, Batchs,
        /// DBObjs, dictionaries, counters, error and progress objects, so a change made to any of
        /// them through either set shows in both. Only the value and string fields, such as the
        /// times, state and names, are independent.
        /// </summary>
        public Set Clone()
        {
            // Because ID is copied, the clone compares equal to its source and hashes alike.
            Set aSet = new Set()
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
                ID = this.ID,
                OriginalConnecitonProfile = this.OriginalConnecitonProfile,
                OriginalDatabase = this.OriginalDatabase,
                OriginalPassWord = this.OriginalPassWord,
                OriginalSchema = this.OriginalSchema,
                SourceConnectioonProfile = this.SourceConnectioonProfile,
                SourceDatabase = this.SourceDatabase,
                SourcePassWord = this.SourcePassWord,
                SourceSchema = this.SourceSchema,
                SetName = this.SetName,
                BackUpSetName = this.BackUpSetName,
                GroupName = this.GroupName,
                CollectedStatsDictnary = this.CollectedStatsDictnary,
                TotalCountInServerDictionary = this.TotalCountInServerDictionary,
                SetChartOptionDictionary = this.SetChartOptionDictionary,
                ServerStatsDictionary = this.ServerStatsDictionary,
                SQLCounters = this.SQLCounters,
                Progress = this.FProgress,
                SetAction = this.FSetAction
            };

            return aSet;
        }

        /// <summary>
        /// Applies a partial update. Each field of aData overrides this set only when it carries a
        /// value: a non-null reference, a non-empty string, a non-default date, a non-None enum, or
        /// a collection with elements. Anything else leaves the current value in place, and a null
        /// aData changes nothing.
        /// </summary>
        public void Merge(Set aData)
        {
            if (aData == null)
            {
                return;
            }

            // For example, an update that carries only progress has CreateTime at
            // default(DateTime), so the existing creation time is kept.
            if (aData.CreateTime != default(DateTime))
            {
                CreateTime = aData.CreateTime;
            }

            if (aData.Criteria != null)
            {
                Criteria = aData.Criteria;
            }

            if (aData.State != SetState.None)
            {
                State = aData.State;
            }

            if (aData.LastModifyTime != default(DateTime))
            {
                LastModifyTime = aData.LastModifyTime;
            }

            if (aData.SQLCounters != null)
            {
                SQLCounters = aData.SQLCounters;
            }

            // DataTypes is replaced wholesale with the incoming collection rather than merged,
            // unlike SQLs, Batchs and DBObjs below.
            if (aData.DataTypes.HasElement())
            {
                DataTypes = aData.DataTypes;
            }

            if (aData.Error != null)
            {
                Error = aData.Error;
            }

            // Taking the incoming ID changes this set's Equals and hash identity.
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

            if (aData.SSourceType != SourceType.None)
            {
                SSourceType = aData.SSourceType;
            }

            // If this set already has a SQL collection, the incoming one is passed to its Merge.
            // It is adopted directly only when this set has none, and it is then shared with
            // aData. For example, an existing null SQLs becomes aData.SQLs, while an existing
            // non-null SQLs calls SQLs.Merge(aData.SQLs).
            if (aData.SQLs.HasElement())
            {
                if (SQLs == null)
                {
                    SQLs = aData.SQLs;
                }
                else
                {
                    SQLs.Merge(aData.SQLs);
                }
            }

            // Batches follow the same adopt-or-merge rule as SQLs, and so do DB objects below.
            if (aData.Batchs.HasElement())
            {
                if (Batchs == null)
                {
                    Batchs = aData.Batchs;
                }
                else
                {
                    Batchs.Merge(aData.Batchs);
                }
            }

            if (aData.DBObjs.HasElement())
            {
                if (DBObjs == null)
                {
                    DBObjs = aData.DBObjs;
                }
                else
                {
                    DBObjs.Merge(aData.DBObjs);
                }
            }

            // Progress is replaced only when supplied, and the assignment notifies listeners even
            // when it is the same object.
            if (aData.Progress != null)
            {
                Progress = aData.Progress;
            }

            // Both names take the incoming value, so BackUpSetName records the name from the
            // latest merge.
            if (!string.IsNullOrEmpty(aData.SetName))
            {
                SetName = aData.SetName;
                BackUpSetName = aData.SetName;
            }

            if (!string.IsNullOrEmpty(aData.GroupName))
            {
                GroupName = aData.GroupName;
            }

            // The connection detail fields below follow the same rule: an empty or null incoming
            // string never overwrites a stored one.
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

            // FSUIAction.None means no action was supplied, so an action already on this set
            // survives a merge that carries none.
            if (aData.SetAction != FSUIAction.None)
            {
                SetAction = aData.SetAction;
            }
        }

        /// <summary>
        /// Compares only IDs with string equality, so two Sets with the same ID match whatever
        /// their other data, and two sets whose IDs are both null match too.
        /// </summary>
        public override bool Equals(object obj)
        {
            Set theObj = obj as Set;
            if (theObj == null)
            {
                return false;
            }
            if (theObj.ID == this.ID)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hashes the ID, as Equals compares it, so equal sets hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ID == null ? 0 : this.ID.GetHashCode();
        }

    }


}
