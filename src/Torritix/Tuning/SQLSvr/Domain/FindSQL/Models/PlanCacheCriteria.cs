/*
 * Holds plan cache collection settings: a database filter, database and SQL type lists, a
 * number-of-SQL filter and row settings. Write hands the whole object to FindSQLXML.Write for XML
 * output. None of these setters raise change notifications.
 */
using System.Collections.ObjectModel;
using System.Xml;

namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class PlanCacheCriteria : BaseCollectCriteria
    {
        /// <summary>
        /// TotalRows and RetrieveRows start at -1 and RetrieveRowsBy as an empty string, while both
        /// filters and both lists stay null until assigned, so readers must check them for null.
        /// </summary>
        public PlanCacheCriteria()
        {
            FTotalRows = -1;
            FRetrieveRows = -1;
            FRetrieveRowsBy = string.Empty;
        }
        
        CriteriaDatabaseFilter FDatabaseFilter;
        ObservableCollection<CriteriaDatabase> FDatabaseList;
        ObservableCollection<CriteriaDatabase> FSQLTypeList;
        CriteriaNumberOfSQLFilter FNumberOfSQLFilter;
        int FTotalRows;
        int FRetrieveRows;
        string FRetrieveRowsBy;
        
        /// <summary>
        /// Overrides the abstract Write, so callers holding a BaseCollectCriteria reach the
        /// FindSQLXML.Write overload for PlanCacheCriteria.
        /// </summary>
        public override void Write(XmlWriter _writer)
        {
            FindSQLXML.Write(_writer, this);
        }


        public CriteriaDatabaseFilter DatabaseFilter
        {
            get { return FDatabaseFilter; }
            set
            {
                FDatabaseFilter = value;
            }
        }

        public ObservableCollection<CriteriaDatabase> DatabaseList
        {
            get { return FDatabaseList; }
            set
            {
                FDatabaseList = value;
            }
        }

        public ObservableCollection<CriteriaDatabase> SQLTypeList
        {
            get { return FSQLTypeList; }
            set
            {
                FSQLTypeList = value;
            }
        }

        public CriteriaNumberOfSQLFilter NumberOfSQLFilter
        {
            get { return FNumberOfSQLFilter; }
            set
            {
                FNumberOfSQLFilter = value;
            }
        }
        public int TotalRows
        {
            get { return FTotalRows; }
            set
            {
                FTotalRows = value;
            }
        }

        public int RetrieveRows
        {
            get { return FRetrieveRows; }
            set
            {
                FRetrieveRows = value;
            }
        }
        public string RetrieveRowsBy
        {
            get { return FRetrieveRowsBy; }
            set
            {
                FRetrieveRowsBy = value;
            }
        }
    }
}
