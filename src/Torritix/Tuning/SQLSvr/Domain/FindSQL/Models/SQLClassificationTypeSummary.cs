/*
 * Summarises classified SQL for display: a count per classification type, the total, a "last view"
 * caption and a history of filter settings. Each property raises a change notification under a
 * constant name only when its value changes. ConstructLastViewTypeString builds the caption from
 * the count dictionary.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torritix.Tuning.SQLSvr.Business.Common;
using Torritix.Tuning.SQLSvr.Domain.FindSQL;
using Torritix.Tuning.SQLSvr.Domain.FindSQL.Models;
using System.Linq;

namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class SQLClassificationTypeSummary : System.Waf.Foundation.Model
    {
        #region properties

        const string C_Prop_DictSQLCountByClassification = "DictSQLCountByClassification";
        Dictionary<TClassificationType, int> FDictSQLCountByClassification;
        public Dictionary<TClassificationType, int> DictSQLCountByClassification
        {
            get { return FDictSQLCountByClassification; }
            set { if (FDictSQLCountByClassification != value) { FDictSQLCountByClassification = value; RaisePropertyChanged(SQLClassificationTypeSummary.C_Prop_DictSQLCountByClassification); } }
        }

        const string C_Prop_NumOfTotalSQL = "NumOfTotalSQL";
        int FNumOfTotalSQL;
        public int NumOfTotalSQL
        {
            get { return FNumOfTotalSQL; }
            set { if (FNumOfTotalSQL != value) { FNumOfTotalSQL = value; RaisePropertyChanged(SQLClassificationTypeSummary.C_Prop_NumOfTotalSQL); } }
        }

        const string C_Prop_LastViewType = "LastViewType";
        /// <summary>
        /// Starts as an empty string rather than null, so a caption that was never built reads as
        /// empty text.
        /// </summary>
        string FLastViewType = "";
        public string LastViewType
        {
            get { return FLastViewType; }
            set { if (FLastViewType != value) { FLastViewType = value; RaisePropertyChanged(SQLClassificationTypeSummary.C_Prop_LastViewType); } }
        }
        /// <summary>
        /// The count dictionary must be set first, or the key lookup throws. Unknown types and
        /// types with no entry leave the previous caption unchanged.
        /// </summary>
        public void ConstructLastViewTypeString(TClassificationType aCT)
        {
            if (aCT != TClassificationType.Unknown && FDictSQLCountByClassification.Keys.Contains(aCT))
            {
                // Writes the field rather than the property, so no change notification is raised.
                // Bound views see the new caption only when they read it again. With a count of 12
                // the text is "Last View: <type name> (12 SQL)", where the name comes from the
                // enum's ToString.
                FLastViewType = string.Format("Last View: {0} ({1} SQL)", aCT.ToString(), FDictSQLCountByClassification[aCT].ToString());
            }
        }


        const string C_Prop_HistorySettings = "HistorySettings";
        ObservableCollection<ClassificationFilterSettings> FHistorySettings;
        public ObservableCollection<ClassificationFilterSettings> HistorySettings
        {
            get { return FHistorySettings; }
            set { if (FHistorySettings != value) { FHistorySettings = value; RaisePropertyChanged(SQLClassificationTypeSummary.C_Prop_HistorySettings); } }
        }
        #endregion
    }
}
