using System.Collections.Generic;
using System.Linq;

namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public static class ObjectLookupHelper
    {
        /// <summary>
        /// This method shoule be called on a grouped collection, use Enumebale extension.
        /// </summary>
        public static Group GroupLookupByConnectionProfile(this IEnumerable<Group> aGroups, string aConnecitonProfile)
        { 
            return aGroups.SingleOrDefault(e => e.ConnecitonProfile == aConnecitonProfile);
        }
    }
}
