/*
 * Extends WPFCommandStructure for FindSQLCommand values with a settable IsOutOfDate flag.
 */
using Quest.Tuning.Common.Business;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL
{
    public class FindSQLCommandStructure : WPFCommandStructure<FindSQLCommand>
    {
        public bool IsOutOfDate { get; set; }
    }
}
