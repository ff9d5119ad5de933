/*
 * Adds an extension method that finds the one Group whose ConnecitonProfile equals a given string.
 */
using System.Collections.Generic;
using System.Linq;
using Quest.Tuning.Common.Foundation;
using Quest.Tuning.Common.Foundation.Utils;
using Quest.Tuning.SQLSvr.Domain.FindSQL.Models;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public static class ObjectLookupHelper
    {
        public static Group GroupLookupByConnectionProfile(
            this IEnumerable<Group> aGroups, string aConnecitonProfile)
        {
            // SingleOrDefault gives the default when nothing matches and throws when two or more
            // groups share the profile.
            return aGroups.SingleOrDefault(e => e.ConnecitonProfile == aConnecitonProfile);
        }
    }
}
