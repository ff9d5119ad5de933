/*
 * Holds the identity and connection details shared by saved sets: an ID for IUniqueID, a name and
 * a backup name, the original and source connection profile, database, schema and password, plus
 * SQL counters and the last error. Only SQLCounters, Error and SetName raise PropertyChanged, and
 * only when the new value differs. Every other setter, ID included, stores the value silently, so
 * bindings to those properties won't refresh when they change. Set derives from this class and
 * copies and merges these fields in its Clone and Merge.
 */
using System.Waf.Foundation;
using Torritix.Tuning.Common.Foundation;

namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    /// <summary>
    /// The debugger shows the runtime type name without quotes, then the ID, e.g. "Set: ID=42".
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{this.GetType().Name,nq}: ID={ID}")]
    public class BaseSet : Model, IUniqueID
    {
        #region Fields
        string FOriginalConnecitonProfile;
        string FOriginalDatabase;
        string FOriginalPassWord;
        string FOriginalSchema;
        string FSetName;        
        string FBackUpSetName;
        ErrorDetails FError;
        string FSourcePassWord;
        string FSourceConnectioonProfile;
        string FSourceSchema;
        string FSourceDatabase;
        SQLCounters FSQLCounters;
        string FID;
        #endregion

        /// <summary>
        /// SetName, OriginalConnecitonProfile and OriginalPassWord start as empty strings and
        /// SQLCounters as a fresh instance; every other string field, ID included, stays null until
        /// assigned.
        /// </summary>
        public BaseSet()
        {
            FSetName = string.Empty;
            FOriginalConnecitonProfile = string.Empty;            
            FOriginalPassWord = string.Empty;
            FSQLCounters = new SQLCounters();
            FError = null;
        }

        #region Properties
        public SQLCounters SQLCounters
        {
            get { return FSQLCounters; }
            set
            {
                if (FSQLCounters != value)
                {
                    FSQLCounters = value;
                    RaisePropertyChanged(() => SQLCounters);
                }
            }
        }
        public string SourcePassWord
        {
            get { return FSourcePassWord; }
            set { FSourcePassWord = value; }
        }

        public string SourceSchema
        {
            get { return FSourceSchema; }
            set { FSourceSchema = value; }
        }

        public string SourceDatabase
        {
            get { return FSourceDatabase; }
            set { FSourceDatabase = value; }
        }

        public string SourceConnectioonProfile
        {
            get { return FSourceConnectioonProfile; }
            set { FSourceConnectioonProfile = value; }
        }        

        public string BackUpSetName
        {
            get { return FBackUpSetName; }
            set
            {
                FBackUpSetName = value;
            }
        }

        public string OriginalPassWord
        {
            get { return FOriginalPassWord; }
            set
            {
                FOriginalPassWord = value;
            }
        }

        public string OriginalSchema
        {
            get { return FOriginalSchema; }
            set
            {
                FOriginalSchema = value;
            }
        }

        public string OriginalDatabase
        {
            get { return FOriginalDatabase; }
            set
            {
                    FOriginalDatabase = value;
            }
        }

        public string OriginalConnecitonProfile
        {
            get { return FOriginalConnecitonProfile; }
            set
            {
                FOriginalConnecitonProfile = value;
            }
        }

        public ErrorDetails Error
        {
            get { return FError; }
            set
            {
                if (FError != value)
                {
                FError = value;
                RaisePropertyChanged(() => Error);
                }
            }
        }   
        #endregion

        public string SetName
        {
            get { return FSetName; }
            set
            {
                if (FSetName != value)
                {
                    FSetName = value;     
                    RaisePropertyChanged(() => SetName);
                }
            }
        }


        /// <summary>
        /// Set's Equals and GetHashCode are built on this value, so changing it on a set already
        /// held in a hash-based collection leaves that set under its old hash.
        /// </summary>
        public string ID
        {
            get { return FID; }
            set
            {
                if (FID != value)
                {
                    FID = value;
                }
            }
        }
    }
}
