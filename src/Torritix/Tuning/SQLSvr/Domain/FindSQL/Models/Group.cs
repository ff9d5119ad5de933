/*
 * Models one connection group, identified by ID, with its connection profile, server, login
 * details, auth mode, counters and lazily created loaded-info. The string constructor takes a
 * connection profile, stores it as both ConnecitonProfile and ServerName, and fills login
 * database, login name and auth mode from FindSQLXML.ExtractTheConnectInfo. Equality and hashing
 * rest on ID alone. MergeGroupCounter copies counter values from another group into this group's
 * counter object, and Clone produces a new group that shares the same GroupCounter instance.
 */
using System.Waf.Foundation;
using Torritix.Tuning.Common.Foundation;

namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    [System.Diagnostics.DebuggerDisplay("{this.GetType().Name,nq}: ID={ID}, {ConnecitonProfile}")]
    public class Group : Model, IUniqueID
    {
        #region Fields

        /// <summary>
        /// ID starts as an empty string, not null, so two groups whose ID is never set compare
        /// equal in Equals.
        /// </summary>
        string FID = string.Empty;
        string FServerName;
        string FLoginDatabase;
        string FLoginName;
        string FConnecitonProfile;
        string FDisplayConnecitonProfile;
        string FAuthMode;
        SearchLoadedInfo FLoadedInfo;
        GroupCounter FGroupCounter;
        SourceType FLoadGroupSetType;

        #endregion

        /// <summary>
        /// Leaves every field except ID at its default, so GroupCounter is null until it is
        /// assigned.
        /// </summary>
        public Group()
        {
        }

        #region Properties

        public SourceType LoadGroupSetType
        {
            get { return FLoadGroupSetType; }
            set { FLoadGroupSetType = value; }
        }

        public GroupCounter GroupCounter
        {
            get { return FGroupCounter; }
            set
            {
                if (FGroupCounter != value)
                {
                    FGroupCounter = value;
                    RaisePropertyChanged(() => GroupCounter);
                }
            }
        }

        /// <summary>
        /// Created on first read and then kept, so this getter never returns null, and with no
        /// setter the instance can't be replaced.
        /// </summary>
        public SearchLoadedInfo LoadedInfo
        {
            get
            {
                if (this.FLoadedInfo == null)
                {
                    this.FLoadedInfo = new SearchLoadedInfo();
                }
                return FLoadedInfo;
            }
        }
        #endregion
       
        public Group(string aConnecitonProfile)
        {
            FConnecitonProfile = aConnecitonProfile;            
            FServerName = aConnecitonProfile;
            FindSQLXML.ExtractTheConnectInfo(aConnecitonProfile, out FLoginDatabase, out FLoginName, out FAuthMode);
        }



        public string LoginName
        {
            get { return FLoginName; }
            set
            {
                FLoginName = value;                
            }
        }
        public string ServerName
        {
            get { return FServerName; }
            set
            {
                FServerName = value;
            }
        }

        public string LoginDatabase
        {
            get { return FLoginDatabase; }
            set
            {
                FLoginDatabase = value;
            }
        }

        public string ConnecitonProfile
        {
            get { return FConnecitonProfile; }
            set
            {
                if (FConnecitonProfile != value)
                {
                    FConnecitonProfile = value;
                }
            }
        }

        public string DisplayConnecitonProfile
        {
            get { return FDisplayConnecitonProfile; }
            set
            {
                if (FDisplayConnecitonProfile != value)
                {
                    FDisplayConnecitonProfile = value;
                }
            }
        }

        public string AuthMode
        {
            get { return FAuthMode; }
            set
            {
                if (FAuthMode != value)
                {
                    FAuthMode = value;
                }
            }
        }

        /// <summary>
        /// Any two groups with the same ID are equal whatever their other fields hold; a null or
        /// non-Group argument gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            Group unknownObj = obj as Group;
            if (unknownObj != null)
            {
                if (unknownObj.ID == this.ID)
                {
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Hashes the ID, as Equals compares it, so equal groups hash alike.
            return this.ID == null ? 0 : this.ID.GetHashCode();
        }


        /// <summary>
        /// Requires this group's GroupCounter to be non-null whenever agourpObj has one. The three
        /// counts are copied into the existing object rather than replacing it, and a single
        /// GroupCounter change is raised so bindings re-read them. A null counter on agourpObj
        /// leaves everything untouched.
        /// </summary>
        public void MergeGroupCounter(Group agourpObj)
        {
            if (agourpObj.GroupCounter != null)
            {
                this.GroupCounter.SearchTimes = agourpObj.GroupCounter.SearchTimes;
                this.GroupCounter.PlanCacheCount = agourpObj.GroupCounter.PlanCacheCount;
                this.GroupCounter.SQLProfilerCount = agourpObj.GroupCounter.SQLProfilerCount;
                this.RaisePropertyChanged(() => GroupCounter);
            }

        }


        /// <summary>
        /// GroupCounter is shared by reference, so calling MergeGroupCounter on the clone also
        /// changes the original's counts.
        /// </summary>
        public Group Clone()
        {
            return new Group
            {
                ID = this.ID,
                ServerName = this.ServerName,
                LoginName = this.LoginName,
                ConnecitonProfile = this.ConnecitonProfile,
                GroupCounter = this.GroupCounter,
                LoadGroupSetType = this.LoadGroupSetType
            };
        }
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
