using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Waf.Foundation;
using Quest.Tuning.Common.Foundation.Interface;
using Quest.Tuning.Common.Foundation.Collections;
using Quest.Tuning.Common.Foundation.Utils;
using Quest.Tuning.SQLSvr.Domain.Common;
using System.Globalization;
using Quest.Tuning.SQLSvr.Business.Common;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL.Models
{
    #region WORKLOAD SQL CLASS

    /// <summary>
    /// ID          : 1   | (The 1st occurence of that particular SQL)
    ///             : 1.2 | (The 2nd occurence in the session ID 1)
    ///
    /// [MyGrid]    : SQL-1         | Batch-1         | Object-1
    /// [Clipboard] : SQL-1         | Batch-1         | Object-1
    /// [Viewer]    : SQL-1-1.2     | Batch-1.1-1.2   | Object-1.1-1.2
    ///
    /// SQLNameObj.DisplayName =  { SQL } + { [-] } + { SQLID }   + { [-] } + { SessionID } + { [.] } + { OccurrenceID }
    /// RefBatchDisplayName    =  { SQL } + { [-] } + { BatchID } + { [-] } + { SessionID } + { [.] } + { OccurrenceID }
    /// RefObjectDisplayName   =  { SQL } + { [-] } + { ObjID }   + { [-] } + { SessionID } + { [.] } + { OccurrenceID }
    /// </summary>
    [DebuggerDisplay( "{this.GetType().Name,nq}: ID={ID}" )]
    public class WorkloadSQL : BaseSQL
    {
        /// <summary>
        /// Display objects exist from construction and are mutated in place later. The object one
        /// starts with ID -1 because an empty string does not parse, so its display name is empty
        /// until RefObjectID is set.
        /// </summary>
        private SQLNameObject FObjectDisplay = DBObject.ParseSQLNameObject( "" );
        private SQLNameObject FBatchDisplay = BatchSQL.ParseSQLNameObject( "" );

        private TSQLStatementType FSQLType;
        private string FRefDBName;
        private string FRefObjectName;
        private string FRefObjectType;
        private string FRefBatchSQLTextShort;
        private string FParsedExplainPlan;
        private string FActualExplainPlan;
        private string FXMLPlan;
        private string FRefObjectID;
        private string FRefBatchID;

        public override SQLNameObject SQLNameObj
        {
            get
            {
                // Built anew on every read, so notifications raised on one returned instance are
                // not seen through later reads.
                return ParseSQLNameObject( ID );
            }
        }

        /// <summary>
        /// Indicates if the current SQL is in a Batch (How it signifies that the current object is in a Batch) 
        /// </summary>
        public bool IsSQLInBatch
        {
            // Any non-empty RefBatchID, even whitespace, counts as being in a batch. RefObjectID
            // follows the same rule for IsSQLInObject.
            get { return ( string.IsNullOrEmpty( RefBatchID ) == false ); }
        }

        /// <summary>
        /// Indicates if the current SQL is in an Object (How it signifies that the current object is in an Object)
        /// </summary>
        public bool IsSQLInObject
        {
            get { return ( string.IsNullOrEmpty( RefObjectID ) == false ); }
        }

        // reference to its for each batchID.

        #region  Addition ID for BatchSQL and ObjectDB's to use as Reference (like Foreign Key in DB Table)

        /// <summary>
        /// Gets or sets RefBatchID
        /// </summary>
        public string RefBatchID
        {
            get
            {
                return FRefBatchID;
            }
            set
            {
                if( FRefBatchID != value )
                {
                    FRefBatchID = value;

                    // A blank value skips the parse, so the display keeps the previous batch
                    // number while RefBatchID becomes blank.
                    if( !string.IsNullOrWhiteSpace( FRefBatchID ) )            // Some fields in the RDB are NULL so the REF can be blank
                    {
                        // A display ID that is not an integer gives no ID. The existing
                        // FBatchDisplay is updated in place so bindings to it stay attached.
                        FBatchDisplay.DisplayID = Int32.TryParse( ParseSQLDisplayID( FRefBatchID ), NumberStyles.Integer, CultureInfo.CurrentCulture, out int batchID ) ? batchID : SQLNameObject.C_Detaul_DisplayID;
                        RaisePropertyChanged( () => RefBatchDisplayName );
                    }
                }
            }
        }

        /// <summary>
        /// Gets RefBatchDisplayName
        /// </summary>
        public SQLNameObject RefBatchDisplayName
        {
            get { return FBatchDisplay; }
        }

        /// <summary>
        /// Gets or sets RefObjectID
        /// </summary>
        public string RefObjectID
        {
            get
            {
                return FRefObjectID;
            }
            set
            {
                if( FRefObjectID != value )
                {
                    FRefObjectID = value;

                    if( !string.IsNullOrWhiteSpace( FRefObjectID ) )          // Some fields in the RDB are NULL so the REF can be blank
                    {
                        // Same in-place update as for the batch, with no ID if the ID does not
                        // parse.
                        FObjectDisplay.DisplayID = Int32.TryParse( ParseSQLDisplayID( FRefObjectID ), NumberStyles.Integer, CultureInfo.CurrentCulture, out int objectID ) ? objectID : SQLNameObject.C_Detaul_DisplayID;
                        RaisePropertyChanged( () => RefObjectDisplayName );
                    }
                }
            }
        }

        /// <summary>
        /// DB Obj display name
        /// </summary>
        public SQLNameObject RefObjectDisplayName
        {
            get { return FObjectDisplay; }
        }
        #endregion

        #region OTHERS

        /// <summary>
        /// Gets or sets RefBatchSQLTextShort
        /// </summary>
        public string RefBatchSQLTextShort
        {
            get { return FRefBatchSQLTextShort; }
            set { FRefBatchSQLTextShort = value; }
        }

        /// <summary>
        /// Gets or sets RefObjectName
        /// </summary>
        public string RefObjectName
        {
            get { return FRefObjectName; }
            set { FRefObjectName = value; }
        }

        /// <summary>
        /// Gets or sets RefObjectType
        /// </summary>
        public string RefObjectType
        {
            get { return FRefObjectType; }
            set { FRefObjectType = value; }
        }

        /// <summary>
        /// Gets or sets RefDBName
        /// </summary>
        public string RefDBName
        {
            get { return FRefDBName; }
            set { FRefDBName = value; }
        }

        /// <summary>
        /// Gets or sets ParsedExplainPlan
        /// </summary>
        public string ParsedExplainPlan
        {
            get { return FParsedExplainPlan; }
            set { FParsedExplainPlan = value; }
        }

        /// <summary>
        /// Gets or sets ActualExplainPlan
        /// </summary>
        public string ActualExplainPlan
        {
            get { return FActualExplainPlan; }
            set { FActualExplainPlan = value; }
        }

        /// <summary>
        /// Gets or sets XMLPlan (It holds NVARCHAR(MAX) value so the size is not calculated)
        /// </summary>
        public string XMLPlan
        {
            get { return FXMLPlan; }
            set { FXMLPlan = value; }
        }

        /// <summary>
        /// Gets or sets SQLType
        /// </summary>
        public TSQLStatementType SQLType
        {
            get { return FSQLType; }
            set { FSQLType = value; }
        }

        /// <summary>
        /// SQL Stmt Classification. Getting from Workload Repository (only available if the project has Target DB SQL History enabled)
        /// </summary>
        public Classification Classification { get; set; }
        #endregion

        #region CONSTRUCTOR

        public WorkloadSQL()
        {
        }

        public WorkloadSQL( string aID )
            : base( aID )
        {
            // NOTES: Don't do anything here since it will not call instance default value setup.
            // So moved all the initialization to 'DefineDefaultValue()' function.
        }

        /// <summary>
        /// The base call runs first so base fields are initialised before this type's fields.
        /// </summary>
        protected override void DefineDefaultValue()
        {
            base.DefineDefaultValue();

            // Empty strings rather than null make IsSQLInBatch and IsSQLInObject false and give
            // Update a consistent blank value.
            FSQLType = TSQLStatementType.UNKNOWN;
            FRefDBName = string.Empty;
            FRefObjectName = string.Empty;
            FRefObjectType = string.Empty;
            FRefBatchSQLTextShort = string.Empty;
            FParsedExplainPlan = string.Empty;
            FActualExplainPlan = string.Empty;
            FXMLPlan = string.Empty;

            FRefObjectID = string.Empty;
            FRefBatchID = string.Empty;
            Classification = null;
        }
        #endregion

        #region ABILITIES

        /// <summary>
        /// Called to update items when a new scan is performed. Non-empty values of <paramref name="aSQL"/> overwrite the current ones.
        /// </summary>
        public override void Update( BaseSQL aSQL )
        {
            // Base fields are merged first. Only a WorkloadSQL argument contributes the reference
            // and plan fields.
            base.Update( aSQL );

            if( aSQL is WorkloadSQL )
            {
                WorkloadSQL SQL = (WorkloadSQL)aSQL;

                // A blank incoming value never erases a stored one, so merges can only fill in or
                // overwrite. The checks below follow the same rule.
                if( !string.IsNullOrWhiteSpace( SQL.RefBatchID ) )  // Some fields in the RDB are NULL so the REF can be blank
                {
                    this.RefBatchID = SQL.RefBatchID;
                }

                if( !string.IsNullOrWhiteSpace( SQL.RefObjectID ) )  // Some fields in the RDB are NULL so the REF can be blank
                {
                    this.RefObjectID = SQL.RefObjectID;
                }

                if( !string.IsNullOrWhiteSpace( SQL.RefBatchSQLTextShort ) )
                {
                    this.RefBatchSQLTextShort = SQL.RefBatchSQLTextShort;
                }

                if( !string.IsNullOrWhiteSpace( SQL.RefObjectName ) )
                {
                    this.RefObjectName = SQL.RefObjectName;
                }

                if( !string.IsNullOrWhiteSpace( SQL.RefObjectType ) )
                {
                    this.RefObjectType = SQL.RefObjectType;
                }

                if( !string.IsNullOrWhiteSpace( SQL.RefDBName ) )
                {
                    this.RefDBName = SQL.RefDBName;
                }

                if( !string.IsNullOrWhiteSpace( SQL.ParsedExplainPlan ) )
                {
                    ParsedExplainPlan = SQL.ParsedExplainPlan;
                }

                if( !string.IsNullOrWhiteSpace( SQL.ActualExplainPlan ) )
                {
                    ActualExplainPlan = SQL.ActualExplainPlan;
                }

                if( !string.IsNullOrWhiteSpace( SQL.XMLPlan ) )
                {
                    XMLPlan = SQL.XMLPlan;
                }

                // A null classification keeps the current one.
                if( SQL.Classification != null )
                {
                    Classification = SQL.Classification;
                }
            }
        }

        /// <summary>
        /// ParseSQLNameObject
        /// </summary>
        public static SQLNameObject ParseSQLNameObject( string aID )
        {
            return new SQLNameObject( "SQL", ParseSQLDisplayID( aID ) );
        }
        #endregion
    }

    public class WorkloadSQLs : ObservableRangeCollection<WorkloadSQL>
    {
        /// <summary>
        /// Merge SQL items.
        /// </summary>
        public void Merge( WorkloadSQLs aInComeSQLs )
        {
            if ( CollectionUtils.HasElement( aInComeSQLs ) )
            {
                // On the first merge everything is added as is, without checking for duplicates
                // inside the incoming set.
                if ( Count == 0 )
                {
                    AddRange( aInComeSQLs );
                }
                else
                {
                    int index;
                    foreach ( var item in aInComeSQLs )
                    {
                        // Use the Equals() method in BaseSQL to see if the items is equal in all the base SQL fields 
                        index = IndexOf( item );

                        if ( index == -1 )
                        {
                            Add( item );
                        }
                        else
                        {
                            // update current SQL, since multiple FindSQL worker may generate same SQL , so item may have different refXXX property .
                            this[index].Update( item );
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region BATCH CLASS

    [DebuggerDisplay( "{this.GetType().Name,nq}: ID={ID}" )]
    public class BatchSQL : BaseSQL
    {
        private List<string> FSQLsID;

        /// <summary>
        /// ParseSQLNameObject
        /// </summary>
        public static SQLNameObject ParseSQLNameObject( string aID )
        {
            return new SQLNameObject( "Batch", ParseSQLDisplayID( aID ) );
        }

        public override SQLNameObject SQLNameObj
        {
            get
            {
                return ParseSQLNameObject( ID );
            }
        }

        /// <summary>
        /// Gets or sets arrays of SQLID for that particular batch for future resuse  
        /// </summary>
        public List<string> SQLsID
        {
            get { return FSQLsID; }
            set { FSQLsID = value; }
        }

        #region CONSTRUCTOR
        public BatchSQL()
        {

        }

        public BatchSQL( string aID )
            : base( aID )
        {

        }

        protected override void DefineDefaultValue()
        {
            base.DefineDefaultValue();

            // Stays null until an Update brings a non-empty list.
            FSQLsID = null;
        }
        #endregion

        #region ABILITIES

        /// <summary>
        /// Called to update items when a new scan is performed
        /// </summary>
        public override void Update( BaseSQL aSQL )
        {
            base.Update( aSQL );

            if( aSQL is BatchSQL )
            {
                BatchSQL SQL = (BatchSQL)aSQL;

                // The incoming list reference is taken over, not copied. An empty or null list
                // keeps the current one.
                if ( CollectionUtils.HasElement( SQL.SQLsID ) )
                {
                    this.SQLsID = SQL.SQLsID;
                }
            }
        }
        #endregion
        
        /// <summary>
        /// Neither DefineDefaultValue nor Update touches this flag, so it survives merges.
        /// </summary>
        public bool IsSQLListLoaded { get; set; }
    }
    
    public class BatchSQLs : ObservableRangeCollection<BatchSQL>
    {
        /// <summary>
        /// Merge batch items.
        /// </summary>
        public void Merge( BatchSQLs aInComeBatches )
        {
            if ( CollectionUtils.HasElement( aInComeBatches ) )
            {
                if ( Count == 0 )
                {
                    AddRange( aInComeBatches );     // aggregate item to current source.
                }
                else
                {
                    int index;
                    foreach ( var item in aInComeBatches )
                    {
                        // Use the Equals() method in BaseSQL to see if the items is equal in all the base SQL fields 
                        index = IndexOf( item );

                        if ( index == -1 )
                        {
                            Add( item );
                        }
                        else
                        {
                            // update current Batch
                            this[index].Update( item );
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region DB Object
    [DebuggerDisplay( "{this.GetType().Name,nq}: ID={ID}" )]
    public class DBObject : BatchSQL
    {
        private string FDatabase;
        private string FSchema;
        private string FName;
        private string FDBType;

        #region Conversion

        /// <summary>
        /// ParseSQLNameObject
        /// </summary>
        public static SQLNameObject ParseSQLNameObject( string aID )
        {
            // A non-integer ID yields an empty display ID and therefore an empty display name. For
            // example, "42" becomes "Object-42".
            string displayID = string.Empty;

            if ( Int32.TryParse( aID, out int id ) )
            {
                displayID = id.ToString();
            }

            return new SQLNameObject( "Object", displayID );
        }

        #endregion

        /// <summary>
        /// Gets SQLNameObj
        /// </summary>
        public override SQLNameObject SQLNameObj
        {
            get
            {
                // Built from DisplayID rather than ID, unlike WorkloadSQL and BatchSQL.
                return new SQLNameObject( "Object", DisplayID);
            }
        }

        #region PROPERTIES

        /// <summary>
        /// Gets or sets the name of the database
        /// </summary>
        public string Database
        {
            get { return FDatabase; }
            set { FDatabase = value; }
        }

        /// <summary>
        /// Gets or sets the name of the schema
        /// </summary>
        public string Schema
        {
            get { return FSchema; }
            set { FSchema = value; }
        }

        /// <summary>
        /// Gets or sets the name of the object
        /// </summary>
        public string Name
        {
            get { return FName; }
            set { FName = value; }
        }

        /// <summary>
        /// Gets or sets the type of the object
        /// </summary>
        public string DBType
        {
            get { return FDBType; }
            set { FDBType = value; }
        }

        /// <summary>
        /// Gets the full name of the database object = Database + "." + Schema + "." + Name
        /// </summary>
        public string DisplayObjectName
        {
            get { return ConstructObjectName( FDatabase, FSchema, FName ); }
        }

        #endregion

        #region Constructor
        public DBObject()
        {
        }

        public DBObject( string aID )
            : base( aID )
        {
        }

        protected override void DefineDefaultValue()
        {
            base.DefineDefaultValue();

            FDatabase = string.Empty;
            FSchema = string.Empty;
            FName = string.Empty;
            FDBType = string.Empty;
        }

        #endregion

        #region PUBLIC METHOD

        /// <summary>
        /// Blank incoming database, schema, name or type never overwrite stored values.
        /// </summary>
        public override void Update( BaseSQL aSQL )
        {
            base.Update( aSQL );

            if( aSQL is DBObject)
            {
                DBObject aObject = (DBObject)aSQL;

                if( !string.IsNullOrWhiteSpace( aObject.Database ) )
                {
                    Database = aObject.Database;
                }

                if ( !string.IsNullOrWhiteSpace( aObject.Schema ) )
                {
                    Schema = aObject.Schema;
                }

                if ( !string.IsNullOrWhiteSpace( aObject.Name ) )
                {
                    Name = aObject.Name;
                }
                
                if( !string.IsNullOrWhiteSpace( aObject.DBType ) )
                {
                    DBType = aObject.DBType;
                }
            }
        }

        public static string ConstructObjectName( string aDatabase, string aSchema, string aName )
        {
            // For example, "db", "dbo", "T" gives "db.dbo.T". The database is used only together
            // with a schema.
            if( !string.IsNullOrEmpty( aDatabase ) && !string.IsNullOrEmpty( aSchema ) )
            {
                return string.Format( "{0}.{1}.{2}", aDatabase, aSchema, aName );
            }

            // With "dbo" and "T" and no database, this gives "dbo.T".
            if( !string.IsNullOrEmpty( aSchema ) )
            {
                return string.Format( "{0}.{1}", aSchema, aName );
            }

            // Without a schema only the name is returned, even if a database was given.
            return aName;
        }

        #endregion
    }

    /// <summary>
    /// DBObjects
    /// </summary>
    public class DBObjects : ObservableRangeCollection<DBObject>
    {
        /// <summary>
        /// Merge DB object items.
        /// </summary>
        public void Merge( DBObjects aInComeObjects )
        {
            if ( CollectionUtils.HasElement( aInComeObjects ) )
            {
                if ( Count == 0 )
                {
                    AddRange( aInComeObjects );
                }
                else
                {
                    int index;
                    foreach ( var item in aInComeObjects )
                    {
                        // Use the Equals() method in BaseSQL to see if the items is equal in all the base SQL fields 
                        index = IndexOf( item );

                        if ( index == -1 )
                        {
                            Add( item );
                        }
                        else
                        {
                            // update current item.
                            this[index].Update( item );
                        }
                    }
                }
            }
        }
    }
    #endregion
}
