using System;
using System.Linq.Expressions;
using System.Waf.Foundation;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL.Models
{
    /// <summary>
    /// SQLNameObject is a reference object for PeopertyName or ColumnName,which contains a Name and 
    /// an ID, finally will return a display name with the format of {Name}-{ID}
    /// </summary>
    public class SQLNameObject : Model, IComparable
    {
        // Format for display name, {0} is name, {1} is ID
        public const string C_Default_Format = "{0}-{1}";
        /// <summary>
        /// Sentinel for "no ID". While DisplayID holds it, DisplayName is empty.
        /// </summary>
        public const int C_Detaul_DisplayID = -1;
        private int FDisplayID = C_Detaul_DisplayID;
        private string FFormat = C_Default_Format;
        private string FNamePrefix;

        /// <summary>
        /// DisplayID, By default, it is -1
        /// </summary>
        public int DisplayID
        {
            get
            {
                return FDisplayID;
            }
            set
            {
                // DisplayName is derived from this value, so both notifications are raised.
                // NamePrefix and Format follow the same rule.
                if ( FDisplayID != value )
                {
                    FDisplayID = value;
                    RaisePropertyChanged( () => DisplayID );
                    RaisePropertyChanged( () => DisplayName );
                }
            }
        }

        /// <summary>
        /// Name prefix, for example, it can be "SQL", "Batch", "Object"
        /// </summary>
        //And "NamePrefix" is "SQL", "Format" is "{0}-ID:{1}", DisplayName in the end would be "SQL-ID:1"
        public string NamePrefix
        {
            get
            {
                return FNamePrefix;
            }
            set
            {
                if ( FNamePrefix != value )
                {
                    FNamePrefix = value;
                    RaisePropertyChanged( () => NamePrefix );
                    RaisePropertyChanged( () => DisplayName );
                }
            }
        }

        public string Format
        {
            get
            {
                return FFormat;
            }
            set
            {
                if ( FFormat != value )
                {
                    FFormat = value;
                    RaisePropertyChanged( () => Format );
                    RaisePropertyChanged( () => DisplayName );
                }
            }
        }

        /// <summary>
        /// Display name. By default it consists of Name and ID but it can be overid. 
        /// The order of Name and ID can be modified.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // The checks run in order: format, then ID sentinel, then prefix. A blank format
                // falls back to the type name from object.ToString.
                if( string.IsNullOrWhiteSpace( Format ) )
                {
                    return base.ToString();
                }

                if( this.DisplayID == C_Detaul_DisplayID )
                {
                    return string.Empty;
                }

                // With no prefix only the number is shown, e.g. "7".
                if( string.IsNullOrWhiteSpace( this.NamePrefix ) )
                {
                    return this.DisplayID.ToString();
                }

                // With prefix "SQL", ID 12 and the default format, this gives "SQL-12".
                return string.Format( this.Format, NamePrefix, DisplayID );
            }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public SQLNameObject()
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aName">Name string</param>
        /// <param name="aID">ID</param>
        public SQLNameObject( string aName, string aID )
            : this(C_Default_Format, aName, aID)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aFormat">Format of this </param>
        /// <param name="aName">Name string</param>
        /// <param name="aID">ID</param>
        // create this object with a new Format
        public SQLNameObject( string aFormat, string aName, string aID )
        {
            // An empty or non-integer ID leaves DisplayID at -1, so DisplayName stays empty
            // whatever prefix and format are given.
            if ( Int32.TryParse( aID, out int id ) )
            {
                this.DisplayID = id;
            }
            
            this.NamePrefix = aName;
            this.Format = aFormat;
        }

        /// <summary>
        /// To string conversion
        /// </summary>
        /// <returns>DisplayName</returns>
        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// CompareTo
        /// </summary>
        public int CompareTo( object obj )
        {
            SQLNameObject converted = obj as SQLNameObject;

            // If the other side is not a SQLNameObject, this returns 1. Otherwise IDs compare
            // numerically, so the sentinel -1 sorts below any non-negative ID and two sentinels
            // are equal.
            return ( converted == null ) ? 1 : DisplayID.CompareTo( converted.DisplayID );
        }
    }
}
