using System.Waf.Foundation;

namespace Torritix.Tuning.Common.Business
{
    /// <summary>
    /// A command sent from the screens, with the progress that the waiting UI shows for it.
    /// </summary>
    public class WPFCommandStructure<TCommand>
    {
        public WPFCommandProgress CommandProgress { get; set; }
    }

    /// <summary>
    /// The progress of one command. The completed notice reaches the UI as a change of
    /// IsCompleted.
    /// </summary>
    public class WPFCommandProgress : Model
    {
        /// <summary>
        /// True while the command shows a running progress.
        /// </summary>
        public bool IsProgress { get; set; }

        bool FIsCompleted;
        public bool IsCompleted
        {
            get { return FIsCompleted; }
        }

        object FResult;
        public object Result
        {
            get { return FResult; }
        }

        public void SendCompletedProgress(object aResult)
        {
            FResult = aResult;
            FIsCompleted = true;
            RaisePropertyChanged(() => IsCompleted);
        }
    }
}
