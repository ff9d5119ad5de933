/*
 * Gives a SQL item a display name built from a format, a name prefix and a numeric ID. Setting any
 * of those three raises its own change notification and then rebuilds DisplayName. A DisplayName
 * can also be set directly through the single-string constructor or the property. CompareTo sorts
 * numerically by ID when both sides have one, and by display name otherwise.
 */
using System;

namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class SQLNameObject : System.Waf.Foundation.Model, IComparable
    {
        #region fields
        public const string C_Default_Format = "{0}-{1}";
        /// <summary>
        /// -1 marks "no ID". UpdateDisplayName and CompareTo both treat it that way.
        /// </summary>
        public const int C_Detaul_DisplayID = -1;

        int FDisplayID = C_Detaul_DisplayID;
        public int DisplayID
        {
            get { return FDisplayID; }
            set
            {
                if (FDisplayID != value)
                {
                    FDisplayID = value;
                    RaisePropertyChanged(() => DisplayID);
                    // Runs after the notification for the ID itself. UpdateDisplayName writes the
                    // field, so no DisplayName change event follows.
                    UpdateDisplayName();
                }
            }
        }

        string FNamePrefix;
        public string NamePrefix
        {
            get { return FNamePrefix; }
            set
            {
                if (FNamePrefix != value)
                {
                    FNamePrefix = value;
                    RaisePropertyChanged(() => NamePrefix);
                    UpdateDisplayName();
                }
            }
        }

        string FFormat = SQLNameObject.C_Default_Format;
        public string Format
        {
            get { return FFormat; }
            set
            {
                if (FFormat != value)
                {
                    FFormat = value;
                    RaisePropertyChanged(() => Format);
                    UpdateDisplayName();
                }
            }
        }

        string FDisplayName = string.Empty;
        private const string C_Prop_DisplayName = "DisplayName";
        public string DisplayName
        {
            get { return FDisplayName; }
            set
            {
                if (FDisplayName != value)
                {
                    FDisplayName = value;
                    RaisePropertyChanged(SQLNameObject.C_Prop_DisplayName);
                }
            }
        }

        /// <summary>
        /// Yields an empty name when the format or prefix is blank or the ID is -1. Otherwise it
        /// fills the format. For example, "{0}-{1}" with prefix "Q" and ID 7 gives "Q-7".
        /// </summary>
        private void UpdateDisplayName()
        {
            if (string.IsNullOrWhiteSpace(Format) || DisplayID == C_Detaul_DisplayID || string.IsNullOrWhiteSpace(NamePrefix))
            {
                FDisplayName = string.Empty;
            }
            else
            {
                FDisplayName = string.Format(Format, NamePrefix, DisplayID);
            }
        }

        #endregion
        #region constructors

        public SQLNameObject() { }

        /// <summary>
        /// The name set here stays until DisplayID, NamePrefix or Format changes, which recomputes
        /// it and discards this text.
        /// </summary>
        public SQLNameObject(string aDisplayName)
        {
            DisplayName = aDisplayName;
        }

        public SQLNameObject(string aName, string aID)
            : this(SQLNameObject.C_Default_Format, aName, aID) { }

        /// <summary>
        /// An ID that does not parse, such as "abc", leaves DisplayID at -1, so DisplayName ends up
        /// empty. Each setter rebuilds the name, and the last effective assignment gives the final
        /// value.
        /// </summary>
        public SQLNameObject(string aFormat, string aName, string aID)
        {
            int IntID;
            if (int.TryParse(aID, out IntID))
            {
                DisplayID = IntID;
            }
            NamePrefix = aName;
            Format = aFormat;
        }

        #endregion

        #region override methods
        public override string ToString()
        {
            return DisplayName;
        }

        #endregion

        #region implement methods
        /// <summary>
        /// With IDs 2 and 10 the comparison is numeric, so 2 sorts first, whereas the string order
        /// of "Q-10" and "Q-2" would reverse them. When either side lacks an ID, the display names
        /// are compared instead. A null or non-SQLNameObject argument returns 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            SQLNameObject sno = obj as SQLNameObject;
            if (sno == null)
            {
                return 1;
            }
            if (sno.DisplayID != C_Detaul_DisplayID && DisplayID != C_Detaul_DisplayID)
            {
                return DisplayID.CompareTo(sno.DisplayID);
            }
            return DisplayName.CompareTo(sno.DisplayName);
        }

        #endregion
    }
}
