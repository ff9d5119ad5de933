using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.Tuning.Common.Foundation.Utils
{
    public static class CollectionUtils
    {
        /// <summary>
        /// True when the collection is not null and holds at least one item.
        /// </summary>
        public static bool HasElement(this IEnumerable aList)
        {
            if (aList == null)
            {
                return false;
            }
            ICollection collection = aList as ICollection;
            if (collection != null)
            {
                return collection.Count > 0;
            }
            return aList.GetEnumerator().MoveNext();
        }

        /// <summary>
        /// The one item with the given ID, or the default when there is none.
        /// </summary>
        public static T SingleOrDefault<T>(this IEnumerable<T> aList, string aID) where T : IUniqueID
        {
            return Enumerable.SingleOrDefault(aList, item => item.ID == aID);
        }

        public static void AddRange<T>(this ICollection<T> aList, IEnumerable<T> aItems)
        {
            foreach (T item in aItems)
            {
                aList.Add(item);
            }
        }
    }
}
