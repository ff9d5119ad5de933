using System;
using Quest.Tuning.Common.Foundation.Collections;
using System.Waf.Foundation;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL.Models
{
    #region CRITERIA DATABASE

    /// <summary>
    /// This class defines the database and its status selected in the criteria panel on left side of FindSQL. This class directly correspond to the searchbox_db_include/exclude table 
    /// in the database resource.db
    /// </summary>
    public class CriteriaDatabase
    {
        /// <summary>
        /// One row of the include/exclude database list: a name plus a flag for whether it is
        /// searched.
        /// </summary>
        private string FDatabase;
        private Boolean FInclude;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aDatabase">The database name</param>
        /// <param name="aInclude">A flag to indicate if the database is included in the search</param>
        public CriteriaDatabase( string aDatabase, Boolean aInclude )
        {
            FDatabase = aDatabase;
            FInclude = aInclude;
        }

        public string Database
        {
            get { return FDatabase; }
            set { FDatabase = value; }
        }

        public Boolean Include
        {
            get { return FInclude; }
            set { FInclude = value; }
        }

        public override string ToString()
        {
            // Returns the raw name, which is null if null was passed in.
            return Database;
        }
    }

    #endregion
}
