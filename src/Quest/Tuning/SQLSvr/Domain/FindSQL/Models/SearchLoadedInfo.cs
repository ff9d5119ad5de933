/*
 * Tracks loaded search sets in one flat list and in per-SourceType lists, and records which source
 * types have finished loading. AddSearch and RemoveSearch change both collections together and
 * create a per-type list on demand. GetSearches returns read-only wrappers over the live
 * observable collections, so later adds and removes show through them. MarkLoaded with
 * SourceType.None marks everything loaded at once; IsLoaded answers per type, and for None it
 * reports the all-loaded state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quest.Tuning.Common.Foundation;
using Quest.Tuning.Common.Foundation.Utils;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public sealed class SearchLoadedInfo
    {
        /// <summary>
        /// Per-type lists, created lazily; every set in them was added to FSearches in the same
        /// AddSearch call.
        /// </summary>
        readonly Dictionary<SourceType, ObservableCollection<Set>> FSearchesHoster =
            new Dictionary<SourceType, ObservableCollection<Set>>();
        readonly ObservableCollection<Set> FSearches = new ObservableCollection<Set>();
        readonly Dictionary<SourceType, bool> FSourceLoadedHoster = new Dictionary<SourceType, bool>();
        /// <summary>
        /// All-loaded state, read by IsAllLoaded and set only by MarkLoaded(SourceType.None).
        /// </summary>
        readonly OnetimeMarker<bool> FAllLoaded = new OnetimeMarker<bool>(false);

        public bool IsAllLoaded
        {
            get { return FAllLoaded.Value; }
        }

        public void AddSearch(Set aSearch)
        {
            if (aSearch == null)
                throw new ArgumentNullException();

            // The per-type list must exist before it is indexed below, or the indexer would throw
            // KeyNotFoundException.
            CheckAndCreateList(aSearch.SSourceType);
            // One lookup by aSearch.ID in the flat list decides both adds, so the flat and
            // per-type collections stay in step.
            if (CollectionUtils.SingleOrDefault<Set>(FSearches, aSearch.ID) == null)
            {
                FSearches.Add(aSearch);
                FSearchesHoster[aSearch.SSourceType].Add(aSearch);
            }
        }

        void CheckAndCreateList(SourceType aSourceType)
        {
            if (!FSearchesHoster.ContainsKey(aSourceType))
            {
                FSearchesHoster[aSourceType] = new ObservableCollection<Set>();
            }
        }

        public void RemoveSearch(Set aSearch)
        {
            if (aSearch == null)
                throw new ArgumentNullException();

            // Creating the list here means removing a set of a type never added doesn't throw.
            if (!FSearchesHoster.ContainsKey(aSearch.SSourceType))
            {
                FSearchesHoster[aSearch.SSourceType] = new ObservableCollection<Set>();
            }

            // Removing a set that isn't present changes neither collection and raises no error.
            FSearches.Remove(aSearch);
            FSearchesHoster[aSearch.SSourceType].Remove(aSearch);
        }

        public ReadOnlyObservableCollection<Set> GetSearches()
        {
            // Each call builds a new wrapper over the same live collection.
            return new ReadOnlyObservableCollection<Set>(FSearches);
        }

        public ReadOnlyObservableCollection<Set> GetSearches(SourceType aSourceType)
        {
            CheckAndCreateList(aSourceType);
            return new ReadOnlyObservableCollection<Set>(FSearchesHoster[aSourceType]);
        }

        public void MarkLoaded(SourceType aSourceType)
        {
            switch (aSourceType)
            {
                case SourceType.None:
                    // The loop runs only while the all-loaded flag still reads false. It sets a
                    // true entry for every SourceType name, None included: None, PlanCache and
                    // SQLProfiler all become true.
                    if (FAllLoaded == false)
                    {
                        FAllLoaded.Value = true;
                        string[] names = Enum.GetNames(typeof(SourceType));
                        foreach (string name in names)
                        {
                            SourceType sType = (SourceType) Enum.Parse(typeof (SourceType), name);
                            FSourceLoadedHoster[sType] = true;
                        }
                    }
                    break;
                default:
                    // Marking single types never sets the all-loaded flag, even after every type
                    // has been marked one by one.
                    FSourceLoadedHoster[aSourceType] = true;
                    break;
            }
        }

        public bool IsLoaded(SourceType aSourceType)
        {
            if (aSourceType == SourceType.None)
            {
                return IsAllLoaded;
            }

            // A type that was never marked has no entry and reads as not loaded.
            return FSourceLoadedHoster.ContainsKey(aSourceType) && FSourceLoadedHoster[aSourceType];
        }
    }
}
