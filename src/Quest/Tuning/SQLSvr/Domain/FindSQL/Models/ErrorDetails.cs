/*
 * Holds an error message, a help topic ID and a show-help flag as a bindable model. Each setter
 * compares first and raises a property-changed notification only when the value really changes, so
 * writing the same value twice stays silent.
 */
using System.Waf.Foundation;
using Quest.Tuning.Common.Foundation.LinqExtensions;

namespace Quest.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class ErrorDetails : Model
    {
        private bool FShowHelp;
        private string FHelpTopicID;
        private string FErrorMessage;

        /// <summary>
        /// Help starts hidden and both strings start empty rather than null, so bindings read empty
        /// text before any error is filled in.
        /// </summary>
        public ErrorDetails()
        {
            FShowHelp = false;
            FHelpTopicID = string.Empty;
            FErrorMessage = string.Empty;
        }

        public bool ShowHelp
        {
            get
            {
                return FShowHelp;
            }
            set
            {
                // Assigning the current value again skips the notification and leaves the field
                // untouched.
                if (FShowHelp != value)
                {
                    FShowHelp = value;
                    this.RaisePropertyChanged(() => ShowHelp);
                }
            }
        }

        public string HelpTopicID
        {
            get
            {
                return FHelpTopicID;
            }
            set
            {
                // String != compares by content, so an equal but separately built string also
                // raises no notification.
                if (FHelpTopicID != value)
                {
                    FHelpTopicID = value;
                    this.RaisePropertyChanged(() => HelpTopicID);
                }
            }
        }

        public string ErrorMessage
        {
            get
            {
                return FErrorMessage;
            }
            set
            {
                if (FErrorMessage != value)
                {
                    FErrorMessage = value;
                    this.RaisePropertyChanged(() => ErrorMessage);
                }
            }
        }
    }
}
