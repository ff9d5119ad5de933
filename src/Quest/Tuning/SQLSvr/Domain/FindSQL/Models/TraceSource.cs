using System;
using System.Waf.Foundation;
using Quest.Tuning.Common.Foundation.Interface;
using System.Linq.Expressions;
using Quest.Tuning.SQLSvr.Business.Common;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL.Models
{
    /// <summary>
    /// Represent a trace source.
    /// </summary>
    // UI use this class to communicate with its connected data source.
    // such as change IsActivate state,you update property directly
    // and leave the rest to Findsql/Findsql server.
    public class TraceSource : Model
    {
        private TraceSourceType FSourceType;
        private string FSourcePath;
        private ErrorType FErrorType;
        private string FSchemaName;
        private string FDatabaseName;
        private string FTraceTableName;
        private string FConnectionProfile;

        /// <summary>
        /// Get or set the source type.
        /// </summary>
        public TraceSourceType SourceType
        {
            get { return FSourceType; }
            set
            {
                // Setters notify only when the value changes, so assigning the same value twice
                // raises one event at most.
                if ( FSourceType != value )
                {
                    FSourceType = value;
                    RaisePropertyChanged( () => SourceType );
                }
            }
        }

        /// <summary>
        /// Get or set the source path.
        /// </summary>
        public string SourcePath
        {
            get { return FSourcePath; }
            set
            {
                if ( FSourcePath != value )
                {
                    FSourcePath = value;
                    RaisePropertyChanged( () => SourcePath );
                }
            }
        }

        /// <summary>
        /// Get or set the type of error.
        /// </summary>
        public ErrorType ErrorType
        {
            get { return FErrorType; }
            set
            {
                if( FErrorType != value )
                {
                    FErrorType = value;
                    RaisePropertyChanged( () => ErrorType );
                }
            }
        }

        /// <summary>
        /// Get or set the schema name.
        /// </summary>
        public string SchemaName
        {
            get { return FSchemaName; }
            set
            {
                if ( FSchemaName != value )
                {
                    FSchemaName = value;
                    RaisePropertyChanged( () => SchemaName );
                } 
            }
        }

        /// <summary>
        /// Get or set the database name.
        /// </summary>
        public string DatabaseName
        {
            get { return FDatabaseName; }
            set
            {
                if( FDatabaseName != value )
                {
                    FDatabaseName = value;
                    RaisePropertyChanged( () => DatabaseName );
                }
            }
        }

        /// <summary>
        /// Get or set the trace table name.
        /// </summary>
        public string TraceTableName
        {
            get { return FTraceTableName; }
            set
            {
                if( FTraceTableName != value )
                {
                    FTraceTableName = value;
                    RaisePropertyChanged( () => TraceTableName );
                }
            }
        }

        public string ConnectionProfile
        {
            get { return FConnectionProfile; }
            set
            {
                if( FConnectionProfile != value)
                {
                    FConnectionProfile = value;
                    RaisePropertyChanged( () => ConnectionProfile );
                }
            }
        }

        /// <summary>
        /// Indicates whether the current object is the same with another one.
        /// </summary>
        // UI may get a new/temperary object of TraceSource from data service.(when it want to get the newest trace source information,which changed by managing connect dialog.
        // while it call db object's Equals,when we did not override it,will return false.
        public override bool Equals(object obj)
        {
            // here not use PropertyComapre's evaluator to handle comparisoin.
            // because here for code readability consideration,it's better to compare a Object equal to each others bu now.

            TraceSource toCompareItem = obj as TraceSource;

            // Equality covers type, path, connection profile, database, schema and table.
            // ErrorType is not compared, so two sources differing only in error state are equal.
            return ( toCompareItem != null ) &&
                   ( ( FSourceType == toCompareItem.FSourceType ) &&
                   ( FSourcePath == toCompareItem.FSourcePath ) &&
                   ( FConnectionProfile == toCompareItem.FConnectionProfile) &&
                   ( FDatabaseName == toCompareItem.FDatabaseName ) &&
                   ( FSchemaName == toCompareItem.FSchemaName ) &&
                   ( FTraceTableName == toCompareItem.FTraceTableName ) );
        }

        /// <summary>
        /// A hash function for TraceSource.
        /// </summary>
        // suppress the warning.
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Usage", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "ERROR: The class declares virtual members that do not override a base class member.", Justification = "This message is never shown." )]
        public override int GetHashCode()
        {
            return System.HashCode.Combine(FSourceType, FSourcePath, FConnectionProfile, FDatabaseName, FSchemaName, FTraceTableName);
        }
    }
}
