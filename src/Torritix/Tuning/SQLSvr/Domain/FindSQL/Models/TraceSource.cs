/*
 * Describes where trace data comes from: the source type and path, the connection profile, and the
 * database, schema and table names, plus an error type. Every property raises a change
 * notification only when its value changes. Equality and hashing use the same six fields and leave
 * out ErrorType.
 */
namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class TraceSource : System.Waf.Foundation.Model
    {
        TraceSourceType FSourceType;
        public TraceSourceType SourceType
        {
            get { return FSourceType; }
            set { if (FSourceType != value) { FSourceType = value; RaisePropertyChanged(() => SourceType); } }
        }

        string FSourcePath;
        public string SourcePath
        {
            get { return FSourcePath; }
            set { if (FSourcePath != value) { FSourcePath = value; RaisePropertyChanged(() => SourcePath); } }
        }


        /// <summary>
        /// ErrorType is outside both Equals and GetHashCode, so two sources that differ only in
        /// error type count as equal.
        /// </summary>
        ErrorType FErrorType;
        public ErrorType ErrorType
        {
            get { return FErrorType; }
            set { if (FErrorType != value) { FErrorType = value; RaisePropertyChanged(() => ErrorType); } }
        }
        string FSchemaName;
        public string SchemaName
        {
            get { return FSchemaName; }
            set { if (FSchemaName != value) { FSchemaName = value; RaisePropertyChanged(() => SchemaName); } }
        }

        string FDatabaseName;
        public string DatabaseName
        {
            get { return FDatabaseName; }
            set { if (FDatabaseName != value) { FDatabaseName = value; RaisePropertyChanged(() => DatabaseName); } }
        }

        string FTraceTableName;
        public string TraceTableName
        {
            get { return FTraceTableName; }
            set { if (FTraceTableName != value) { FTraceTableName = value; RaisePropertyChanged(() => TraceTableName); } }
        }

        string FConnectionProfile;
        public string ConnectionProfile
        {
            get { return FConnectionProfile; }
            set { if (FConnectionProfile != value) { FConnectionProfile = value; RaisePropertyChanged(() => ConnectionProfile); } }
        }

        /// <summary>
        /// String fields are compared with ==, which is ordinal and case-sensitive, so "DB" and
        /// "db" differ. A null or non-TraceSource argument returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            TraceSource sqs = obj as TraceSource;
            if (sqs == null)
            {
                return false;
            }
            else
            {
                return (FSourceType == sqs.FSourceType && FSourcePath == sqs.FSourcePath && FConnectionProfile == sqs.FConnectionProfile && FDatabaseName == sqs.FDatabaseName && FSchemaName == sqs.FSchemaName && FTraceTableName == sqs.FTraceTableName);            }

        }
        /// <summary>
        /// Hashes the same six fields that Equals compares, so equal sources hash alike. Every one
        /// of them is settable, so an instance changed after being stored in a hashed collection is
        /// no longer found under its old hash.
        /// </summary>
        public override int GetHashCode()
        {
            return System.HashCode.Combine(FSourceType, FSourcePath, FConnectionProfile, FDatabaseName, FSchemaName, FTraceTableName);
        }
    }
}
