/*
 * Defines the operations that the FindSQL area sends as commands, and a command structure over
 * WPFCommandStructure that adds an IsOutOfDate flag. Setting the flag to true while the command's
 * progress is still running sends a completed progress with null, so that progress report is
 * ended. Setting the flag back to false only stores the value.
 */
using Torritix.Tuning.Common.Business;

namespace Torritix.Tuning.SQLSvr.Domain.FindSQL
{
    #region Find SQL Command & Command Structure
    /// <summary>
    /// The operations of the FindSQL area, used as the command key type of FindSQLCommandStructure.
    /// None is the default value (0).
    /// </summary>
    public enum FindSQLCommand
    {
        None,
        FSLoadServerList,
        FSAddNewServer,
        FSGetCriteriaValueList,
        FSNewSet,
        FSDeleteServer,
        FSDeleteSet,
        FSModifySetName,
        FSLoadResourcesConsumption,
        FSStartCollect,
        FSLoadSQLDetail,
        FSLoadSelectedSQLText,
        FSLoadBatchSQLDetail,
        FSLoadDBObjectDetail,
        FSAbort,
        FSWorkflowToSQLLab,
        FSWorkflowToUIA,
        FSModifyChartSetting,
        FSModifyClassificationSetting,
        FSLoadRecentSetList,
        FSLoadServerSetList,
        FSLoadSQLList,
        FSLoadBatchList,
        FSLoadDBObjectList,
        FSValidationTraceFile,
        FSLoadSQLText,
        FSLoadBatchText,
        FSLoadDBObjectText,
        FSLoadDashboard,
        FSConvertDataFile,
        FSModifyDashboardOption,
        FSLoadClassification
    }

    public class FindSQLCommandStructure : WPFCommandStructure<FindSQLCommand>
    {
        private bool FIsOutOfDate;
        public bool IsOutOfDate
        {
            get { return FIsOutOfDate; }
            set
            {
                if (this.FIsOutOfDate != value)
                {
                    this.FIsOutOfDate = value;
                    // The progress is completed only on a change from false to true, and only when
                    // a CommandProgress exists, reports IsProgress and is not completed yet. The
                    // inequality check above stops a repeated true from sending a second
                    // completion.
                    if (this.FIsOutOfDate && this.CommandProgress != null && this.CommandProgress.IsProgress && !CommandProgress.IsCompleted)
                    {
                        this.CommandProgress.SendCompletedProgress(null);
                    }
                }
            }
        }
    }
    #endregion
}
