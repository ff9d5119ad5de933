/*
 * Holds plan-cache collection criteria: a database filter and list, a SQL type list, a SQL count
 * filter and row settings. It is serialized by handing the whole object to FindSQLXML.Write.
 * Unlike SetName in the base class, none of these properties raise change notifications, and the
 * filter and list properties stay null until assigned.
 */
using System.Collections.ObjectModel;
using System.Xml;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class PlanCacheCriteria : BaseCollectCriteria
    {
        CriteriaDatabaseFilter FDatabaseFilter;
        ObservableCollection<CriteriaDatabase> FDatabaseList;
        ObservableCollection<CriteriaDatabase> FSQLTypeList;

        CriteriaNumberOfSQLFilter FNumberOfSQLFilter;
        int FTotalRows;
        int FRetrieveRows;
        string FRetrieveRowsBy;


        /// <summary>
        /// The two row counts start at -1, a value no real count of zero or more can take, and
        /// RetrieveRowsBy starts empty instead of null.
        /// </summary>
        public PlanCacheCriteria()
        {
            FTotalRows = -1;
            FRetrieveRows = -1;
            FRetrieveRowsBy = string.Empty;
        }

        /// <summary>
        /// Delegates serialization to the FindSQLXML overload for this criteria type.
        /// </summary>
        public override void Write(XmlWriter _writer)
        {
            FindSQLXML.Write(_writer, this);
        }

        public CriteriaDatabaseFilter DatabaseFilter 
        {
            get { return FDatabaseFilter; }
            set { FDatabaseFilter = value; }
        }

        public ObservableCollection<CriteriaDatabase> DatabaseList 
        {
            get { return FDatabaseList; }
            set { FDatabaseList = value; }
        }

        public ObservableCollection<CriteriaDatabase> SQLTypeList 
        {
            get { return FSQLTypeList; }
            set { FSQLTypeList = value; }
        }

        public CriteriaNumberOfSQLFilter NumberOfSQLFilter 
        {
            get { return FNumberOfSQLFilter; }
            set { FNumberOfSQLFilter = value; }
        }

        public int TotalRows 
        {
            get { return FTotalRows; }
            set { FTotalRows = value; }
        }

        public int RetrieveRows 
        {
            get { return FRetrieveRows; }
            set { FRetrieveRows = value; }
        }

        public string RetrieveRowsBy 
        {
            get { return FRetrieveRowsBy; }
            set { FRetrieveRowsBy = value; }
        }
    }

}
