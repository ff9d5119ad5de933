using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.Tuning.SQLSvr.Domain.FindSQL.Models;

namespace Torritix.Tuning.SQLSvr.Domain.FindSQL
{
    public static class FindSQLUtil
    {
        /// <summary>
        /// Merges each incoming summary into the one of the same classification type, or adds it.
        /// A null source does nothing.
        /// </summary>
        public static void MergeClassificationSummary(IList<ClassificationSummary> aTarget, IEnumerable<ClassificationSummary> aSource)
        {
            MergeInto(aTarget, aSource, (target, item) => target.Merge(item));
        }

        /// <summary>
        /// Merges each incoming summary into the one of the same RuleID, or adds it. A null source
        /// does nothing.
        /// </summary>
        public static void MergeRuleSummary(IList<RuleSummary> aTarget, IEnumerable<RuleSummary> aSource)
        {
            MergeInto(aTarget, aSource, (target, item) => target.Merge(item));
        }

        /// <summary>
        /// Items match by Equals.
        /// </summary>
        static void MergeInto<T>(IList<T> aTarget, IEnumerable<T> aSource, Action<T, T> aMerge)
        {
            if (aSource != null)
            {
                foreach (T item in aSource)
                {
                    int index = aTarget.IndexOf(item);
                    if (index >= 0)
                        aMerge(aTarget[index], item);
                    else
                        aTarget.Add(item);
                }
            }
        }

        /// <summary>
        /// Every source type but None, which stands for all of them.
        /// </summary>
        public static IEnumerable<SourceType> AllSourceType()
        {
            return Enum.GetValues(typeof(SourceType)).Cast<SourceType>().Where(type => type != SourceType.None);
        }
    }

    /// <summary>
    /// The enum names the set writer writes with ToString, read back; the engine's numbers are
    /// read too. Unknown text gives the default member.
    /// </summary>
    public static class FindSQLString
    {
        public static SetState ToState(this string aValue)
        {
            SetState state;
            Enum.TryParse<SetState>(aValue, out state);
            return state;
        }

        public static SourceType ToType(this string aValue)
        {
            SourceType type;
            Enum.TryParse<SourceType>(aValue, out type);
            return type;
        }

        public static FSUIAction ToAction(this string aValue)
        {
            FSUIAction action;
            Enum.TryParse<FSUIAction>(aValue, out action);
            return action;
        }
    }
}
