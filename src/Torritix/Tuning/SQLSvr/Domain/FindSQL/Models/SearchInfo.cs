/*
 * Keeps the searches (Set objects) that FindSQL has loaded, grouped by SourceType, along with
 * models for error display and for a search's dashboard summary. SearchLoadedInfo holds one
 * observable list per SourceType, where the None list holds every search, and a ReadOnlySearchList
 * built over each of these lists. AddSearch and RemoveSearch keep the None list and the per-source
 * lists in step, and MarkLoaded keeps the per-source and overall loaded flags consistent.
 * SearchSummary merges recommendation points and dashboard option settings from later loads into
 * what it already holds, matching by page, string key and SQLID.
 */
using System;
using System.Collections.Generic;
using System.Waf.Foundation;
using System.Collections.ObjectModel;
using Torritix.Tuning.Common.Foundation.Utils;

namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    #region SearchInfo

    public sealed class SearchLoadedInfo : Model
    {
        #region Variables & Property
        /// <summary>
        /// Both dictionaries are filled lazily by CheckAndCreateList. The code reads them only
        /// through the properties below, so the lists exist before any use.
        /// </summary>
        private readonly Dictionary<SourceType, ObservableCollection<Set>> FSearchesHoster = new Dictionary<SourceType, ObservableCollection<Set>>();
        private readonly Dictionary<SourceType, ReadOnlySearchList> FReadOnlySearchesHoster = new Dictionary<SourceType, ReadOnlySearchList>();
        private Dictionary<SourceType, ReadOnlySearchList> ReadOnlySearchesHoster { get { CheckAndCreateList(); return FReadOnlySearchesHoster; } }
        private Dictionary<SourceType, ObservableCollection<Set>> SearchesHoster { get { CheckAndCreateList(); return FSearchesHoster; } }

        /// <summary>
        /// True once MarkLoaded has flagged the None entry, either directly or because every source
        /// type has finished.
        /// </summary>
        public bool IsAllLoaded { get { return this.ReadOnlySearchesHoster[SourceType.None].AllItemLoaded; } }

        /// <summary>
        /// The None entry serves as the list of all searches.
        /// </summary>
        private ObservableCollection<Set> AllSearches { get { return this.SearchesHoster[SourceType.None]; } }
        #endregion

        #region Public - Methods
        /// <summary>
        /// Adds the search unless a search with the same ID is already held.
        /// </summary>
        /// <param name="aSearch"></param>
        public void AddSearch(Set aSearch)
        {
            if (null == aSearch) throw new ArgumentNullException();
            if (null == this.AllSearches.SingleOrDefault(aSearch.ID))
            {
                this.AllSearches.Add(aSearch);
                // The same instance goes into the per-source list, unless SSourceType is None,
                // whose list is the "all" list itself.
                if (aSearch.SSourceType != SourceType.None)
                    this.SearchesHoster[aSearch.SSourceType].Add(aSearch);
            }
        }

        /// <summary>
        /// Runs only while FSearchesHoster is empty. The first property access therefore creates
        /// one observable list for every SourceType name (None, PlanCache, SQLProfiler), plus a
        /// ReadOnlySearchList constructed on that same list object. Later accesses do nothing.
        /// </summary>
        private void CheckAndCreateList()
        {
            if (this.FSearchesHoster.Count == 0)
            {
                foreach (string sourcetype in Enum.GetNames(typeof(SourceType)))
                {
                    SourceType tmpSourceType = (SourceType)Enum.Parse(typeof(SourceType), sourcetype);
                    ObservableCollection<Set> tmpList = new ObservableCollection<Set>();
                    this.FSearchesHoster[tmpSourceType] = tmpList;
                    this.FReadOnlySearchesHoster[tmpSourceType] = new ReadOnlySearchList(tmpList);
                }
            }
        }

        /// <summary>
        /// Removes the search from the all list and from the list of its own source. When
        /// SSourceType is None, both calls target the same list and the second finds nothing to
        /// remove. A search that was never added causes no error.
        /// </summary>
        public void RemoveSearch(Set aSearch)
        {
            if (null == aSearch) throw new ArgumentNullException();

            this.AllSearches.Remove(aSearch);
            this.SearchesHoster[aSearch.SSourceType].Remove(aSearch);
        }

        /// <summary>
        /// Without an argument, returns the read-only list for all searches.
        /// </summary>
        public ReadOnlySearchList GetSearches()
        {
            return GetSearches(SourceType.None);
        }

        public ReadOnlySearchList GetSearches(SourceType aSourceType)
        {
            return this.ReadOnlySearchesHoster[aSourceType];
        }

        /// <summary>
        /// Sets loaded flags so that the None flag and the per-source flags agree. A flag that is
        /// already true is left alone, so a repeated call changes nothing.
        /// </summary>
        public void MarkLoaded(SourceType aSourceType)
        {
            switch (aSourceType)
            {
                // Marking None also marks every source type yielded by FindSQLUtil.AllSourceType
                // as loaded.
                case SourceType.None:
                    bool isNoneLoaded = this.ReadOnlySearchesHoster[aSourceType].AllItemLoaded;
                    if (!isNoneLoaded)
                    {
                        this.ReadOnlySearchesHoster[aSourceType].AllItemLoaded = true;
                        foreach (SourceType t in FindSQLUtil.AllSourceType())
                        {
                            if (!this.ReadOnlySearchesHoster[t].AllItemLoaded)
                            {
                                this.ReadOnlySearchesHoster[t].AllItemLoaded = true;
                            }
                        }
                    }
                    break;
                default:
                    bool isCurrentSourceLoaded = this.ReadOnlySearchesHoster[aSourceType].AllItemLoaded;
                    if (!isCurrentSourceLoaded)
                    {
                        this.ReadOnlySearchesHoster[aSourceType].AllItemLoaded = true;
                        bool isAllSouceLoaded = true;
                        // After one source is marked, the overall None flag is set, through the
                        // None case, only when every source type from AllSourceType is now loaded.
                        // For example, if it yields PlanCache and SQLProfiler and only PlanCache
                        // is loaded, then marking SQLProfiler also marks None. The recursion stops
                        // there, because the None case never recurses.
                        foreach (SourceType t in FindSQLUtil.AllSourceType())
                        {
                            bool isLoadCompleted = this.ReadOnlySearchesHoster[t].AllItemLoaded;
                            if (!isLoadCompleted)
                            {
                                isAllSouceLoaded = false;
                                break;
                            }
                        }

                        if (isAllSouceLoaded)
                        {
                            this.MarkLoaded(SourceType.None);
                        }
                    }
                    break;
            }
        }

        public bool IsLoaded(SourceType aSourceType)
        {
            return this.ReadOnlySearchesHoster[aSourceType].AllItemLoaded;
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// Bindable error information for the UI. Each setter raises PropertyChanged only when the
    /// value changes.
    /// </summary>
    public class ErrorDetails : Model
    {

        /// <summary>
        /// Starts with help hidden and empty strings, so bindings see no null until a caller
        /// assigns one.
        /// </summary>
        public ErrorDetails()
        {
            FShowHelp = false;
            FHelpTopicID = string.Empty;
            FErrorMessage = string.Empty;
        }


        private bool FShowHelp;

        public bool ShowHelp
        {
            get { return FShowHelp; }
            set
            {
                if (FShowHelp != value)
                {
                    this.FShowHelp = value;
                    RaisePropertyChanged(() => this.ShowHelp);
                }
            }
        }




        private string FHelpTopicID;

        public string HelpTopicID
        {
            get { return FHelpTopicID; }
            set
            {
                if (FHelpTopicID != value)
                {
                    this.FHelpTopicID = value;
                    RaisePropertyChanged(() => this.HelpTopicID);
                }
            }
        }

        private string FErrorMessage;

        public string ErrorMessage
        {
            get { return FErrorMessage; }
            set
            {
                if (FErrorMessage != value)
                {
                    this.FErrorMessage = value;
                    RaisePropertyChanged(() => this.ErrorMessage);
                }
            }
        }
    }

    /// <summary>
    /// Summary data for one search: dashboard group options keyed by DashboardGroupType, the group
    /// list shown, and recommendation points keyed by SummaryPage and then by string key.
    /// </summary>
    public class SearchSummary : Model
    {
        public SearchSummary()
        {
            // DashboardGroupList is not created here and stays null until it is assigned.
            FDashboardGroupOptionDict = new Dictionary<DashboardGroupType,DashboardGroupOptionSetting>();
            FRecommendPointDict = new Dictionary<SummaryPage, Dictionary<string, ObservableCollection<RecommendPointItem>>>();
        }

        private Dictionary<DashboardGroupType, DashboardGroupOptionSetting> FDashboardGroupOptionDict;
        public Dictionary<DashboardGroupType, DashboardGroupOptionSetting> DashboardGroupOptionDict
        {
            get { return FDashboardGroupOptionDict; }
            set { FDashboardGroupOptionDict = value; }
        }


        private const string C_Prop_DashboardGroupList = "DashboardGroupList";
        private ObservableCollection<DashboardGroupModel> FDashboardGroupList;
        public ObservableCollection<DashboardGroupModel> DashboardGroupList
        {
            get { return FDashboardGroupList; }
            set
            {
                if (FDashboardGroupList != value)
                {
                    FDashboardGroupList = value;
                    base.RaisePropertyChanged(C_Prop_DashboardGroupList);
                }
            }
        }

        private Dictionary<SummaryPage, Dictionary<string, ObservableCollection<RecommendPointItem>>> FRecommendPointDict;
        public Dictionary<SummaryPage, Dictionary<string, ObservableCollection<RecommendPointItem>>> RecommendPointDict
        {
            get { return FRecommendPointDict; }
            set { FRecommendPointDict = value; }
        }

        /// <summary>
        /// Merges page by page. A page already held is merged key by key. A new page is added using
        /// the caller's inner dictionary object itself, so later changes to that dictionary also
        /// appear here. A null argument does nothing.
        /// </summary>
        public void Merge(Dictionary<SummaryPage, Dictionary<string, ObservableCollection<RecommendPointItem>>> dictionary)
        {
            if (dictionary != null)
            {
                foreach (SummaryPage key in dictionary.Keys)
                {
                    if (RecommendPointDict.ContainsKey(key))
                        Merge(RecommendPointDict[key], dictionary[key]);
                    else
                        RecommendPointDict.Add(key, dictionary[key]);
                }
            }
        }

        /// <summary>
        /// Applies the same rule one level down. Existing string keys merge their item collections,
        /// new keys take the caller's collection object, and a null source is skipped.
        /// </summary>
        private void Merge(Dictionary<string, ObservableCollection<RecommendPointItem>> aTargeDict, Dictionary<string, ObservableCollection<RecommendPointItem>> aSourceDict)
        {
            if (aSourceDict != null)
            {
                foreach (string key in aSourceDict.Keys)
                {
                    if (aTargeDict.ContainsKey(key))
                        Merge(aTargeDict[key], aSourceDict[key]);
                    else
                        aTargeDict.Add(key, aSourceDict[key]);
                }
            }
        }

        /// <summary>
        /// Matching goes through RecommendPointItem.Equals, so items are matched by SQLID. For
        /// example, if the target holds SQLID 5 with TotalSQL 3, and the source holds SQLID 5 with
        /// TotalSQL 7 plus SQLID 9, the result is SQLID 5 with TotalSQL 7 and SQLID 9 appended.
        /// </summary>
        private void Merge(ObservableCollection<RecommendPointItem> aTargeCollection, ObservableCollection<RecommendPointItem> aSourceCollection)
        {
            if (aSourceCollection != null)
            {
                foreach (RecommendPointItem item in aSourceCollection)
                {
                    int index = aTargeCollection.IndexOf(item);
                    if (index >= 0)
                        aTargeCollection[index].Merge(item);
                    else
                        aTargeCollection.Add(item);
                }
            }
        }


        /// <summary>
        /// Option settings merge the same way. A new group type adds the caller's setting object,
        /// and an existing one passes the incoming setting to its own Merge. Writes go to the
        /// field, which is the same object the DashboardGroupOptionDict property returns.
        /// </summary>
        internal void Merge(Dictionary<DashboardGroupType, DashboardGroupOptionSetting> dictionary)
        {
            if (dictionary != null)
            {
                foreach (DashboardGroupType key in dictionary.Keys)
                {
                    if (!FDashboardGroupOptionDict.ContainsKey(key))
                    {
                        FDashboardGroupOptionDict.Add(key, dictionary[key]);
                    }
                    else
                    {
                        FDashboardGroupOptionDict[key].Merge(dictionary[key]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A serializable value holder for one SQL's totals in a recommendation.
    /// </summary>
    [Serializable]
    public class RecommendPointItem
    {
        public RecommendPointItem() { }

        private int FSQLID;
        public int SQLID
        {
            get { return FSQLID; }
            set { FSQLID = value; }
        }

        private int FTotalSQL;
        public int TotalSQL
        {
            get { return FTotalSQL; }
            set { FTotalSQL = value; }
        }

        private long FTotalConsum;
        public long  TotalConsum
        {
            get { return FTotalConsum; }
            set { FTotalConsum = value; }
        }

        private float FTotalPercent;
        public float TotalPercent
        {
            get { return FTotalPercent; }
            set { FTotalPercent = value; }
        }

        /// <summary>
        /// Equality is by SQLID alone, and so is the hash.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is RecommendPointItem)
                return ((RecommendPointItem)obj).SQLID.Equals(this.SQLID);
            else
                return false;
        }

        public override int GetHashCode()
        {
            return this.SQLID.GetHashCode();
        }

        /// <summary>
        /// Overwrites the three totals with item's values and keeps SQLID. SearchSummary calls this
        /// only for an item that is equal by SQLID.
        /// </summary>
        internal void Merge(RecommendPointItem item)
        {
            this.TotalSQL = item.TotalSQL;
            this.TotalConsum = item.TotalConsum;
            this.TotalPercent = item.TotalPercent;
        }
    }


    /// <summary>
    /// A serializable holder for aggregate figures. SQLList is null until it is set.
    /// </summary>
    [Serializable]
    public class StatisticsItem
    {
        public StatisticsItem() { }
        private int FToltalSQL;
        public int ToltalSQL
        {
            get { return FToltalSQL; }
            set { FToltalSQL = value; }
        }

        private int FTotalConsum;
        public int TotalConsum
        {
            get { return FTotalConsum; }
            set { FTotalConsum = value; }
        }

        private int FTotalPercent;
        public int TotalPercent
        {
            get { return FTotalPercent; }
            set { FTotalPercent = value; }
        }

        private ObservableCollection<int> FSQLList;
        public ObservableCollection<int> SQLList
        {
            get { return FSQLList; }
            set { FSQLList = value; }
        }
    }
}
