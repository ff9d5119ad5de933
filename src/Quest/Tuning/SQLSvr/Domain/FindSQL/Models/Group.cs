using Quest.Tuning.Common.Foundation;
using System.Diagnostics;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL.Models
{
    /// <summary>
    /// Represent a server collected by FindSQL, where the workload
    /// of this server being collected by FindSQL.
    /// </summary>
    [DebuggerDisplay("{this.GetType().Name,nq}: ID={ID}, {ConnecitonProfile}")]
    public class Group : System.Waf.Foundation.Model, IUniqueID
    {
        /// <summary>
        /// ID starts empty, not null, so Equals can compare two fresh groups and finds them equal.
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
                    this.RaisePropertyChanged(() => this.GroupCounter);
                }
            }
        }
        /// <summary>
        /// To determine if this group has been displayed.
        /// Only display when UI bring group collates information.
        /// </summary>
        public SearchLoadedInfo LoadedInfo
        {
            get
            {
                // Created on first read so LoadedInfo is never null and needs no setter.
                if (FLoadedInfo == null)
                {
                    FLoadedInfo = new SearchLoadedInfo();
                }
                return FLoadedInfo;
            }
        }

        public Group()
        {
        }

        /// <summary>
        /// The profile doubles as the server name; login database, login name and auth mode are
        /// split out of it.
        /// </summary>
        public Group(string aConnecitonProfile)
        {
            FConnecitonProfile = aConnecitonProfile;
            FServerName = aConnecitonProfile;
            FindSQLXML.ExtractTheConnectInfo(aConnecitonProfile, out FLoginDatabase, out FLoginName, out FAuthMode);
        }

        /// <summary>
        /// The login name used to connect server.
        /// This will be stored in collected reports,
        /// and be displayed in UI like server nodes.
        /// </summary>
        public string LoginName
        {
            get { return FLoginName; }
            set { FLoginName = value; }
        }

        /// <summary>
        /// Server name displayed in product
        /// </summary>
        public string ServerName
        {
            get { return FServerName; }
            set { FServerName = value; }
        }


        /// <summary>
        /// Login database defined by user.
        /// This can be empty.
        /// </summary>
        public string LoginDatabase
        {
            get { return FLoginDatabase; }
            set { FLoginDatabase = value; }
        }


        /// <summary>
        /// User's server's connection string. In simple case, 
        /// the FConnecitonProfile is a server name. 
        /// 
        /// For actual user case, the value would seem the following:
        /// 1) User has a datbase which named Database with the server Server.  
        ///    FConnecitonProfile value would be 'Server.Database'
        /// 
        /// 2) FindSQL may must connect to the Database named 'Database', also can connect to 'master'.
        ///    FLogicalConnecitonProfile value would be FConnecitonProfile or 'Server.master'
        /// </summary>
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

        /// <summary>
        /// Display server name with the login user name
        /// 
        /// For actual user case, the value would seem the following:
        /// 1) User has a datbase which named Database with the server Server.  
        ///    FDisplayConnection value would be 'Server (User)'
        ///    
        /// 2) FindSQL may must connect to the Database named 'Database', also can connect to 'master'
        ///    FDisplayConnection value would be 'Server.Database (User)'
        /// </summary>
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

        #region IUniqueID Members
        /// <summary>
        /// Only accept the ID to check is the same Group or not.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            var theObj = obj as Group;
            // Identity is the ID alone; server, login and profile are ignored.
            if (theObj != null && theObj.ID == this.ID)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hashes the ID, as Equals compares it, so equal Groups hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ID == null ? 0 : this.ID.GetHashCode();
        }
        #endregion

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

        /// <summary>
        /// Copies the counts into this group's own GroupCounter, keeping its reference.
        /// </summary>
        public void MergeGroupCounter(Group agourpObj)
        {
            // Only the source's counter is checked; if this group's GroupCounter is null the
            // assignments throw.
            if (agourpObj.GroupCounter != null)
            {
                GroupCounter.SearchTimes = agourpObj.GroupCounter.SearchTimes;
                GroupCounter.PlanCacheCount = agourpObj.GroupCounter.PlanCacheCount;
                GroupCounter.SQLProfilerCount = agourpObj.GroupCounter.SQLProfilerCount;
                // Raised by hand because changing the counter's fields does not go through the
                // GroupCounter setter.
                this.RaisePropertyChanged(() => this.GroupCounter);
            }
        }

        /// <summary>
        /// Shallow copy: GroupCounter is shared, so MergeGroupCounter on either copy changes both.
        /// </summary>
        public Group Clone()
        {
            // LoginDatabase, DisplayConnecitonProfile, AuthMode and LoadedInfo are not copied and
            // start unset in the clone.
            Group aGroup = new Group()
            {
                ID = this.ID,
                ServerName = this.ServerName,
                LoginName = this.LoginName,
                ConnecitonProfile = this.ConnecitonProfile,
                GroupCounter = this.GroupCounter,
                LoadGroupSetType = this.LoadGroupSetType,
            };
            return aGroup;
        }
    }

}
