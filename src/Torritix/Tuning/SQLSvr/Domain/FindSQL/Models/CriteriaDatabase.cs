/*
 * Pairs a database name with a flag for including or excluding it from the criteria. ToString
 * returns the bare name, so list displays show just the database, or null if the name is null.
 */
namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class CriteriaDatabase
    {
        public CriteriaDatabase(string aDatabase, bool aInclude)
        {
            FDatabase = aDatabase;
            FInclude = aInclude;
        }

        string FDatabase;
        public string Database
        {
            get { return FDatabase; }
            set { FDatabase = value; }
        }

        bool FInclude;
        public bool Include
        {
            get { return FInclude; }
            set { FInclude = value; }
        }
        public override string ToString()
        {
            return FDatabase;
        }
    }
}
