/*
 * Holds the expand state of one dashboard group and, keyed by string, the expand state of each of
 * its rows. Merge folds another group's state into this one: it copies the group flag and combines
 * the row dictionary key by key through the row Merge.
 */
using System.Collections.Generic;
namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class DashboardGroupOptionSetting
    {
        /// <summary>
        /// Groups start expanded, and the constructor always creates an empty row dictionary. Only
        /// the public setter can make it null.
        /// </summary>
        bool FIsGroupExpand = true;
        Dictionary<string, DashboardRowOptionSetting> FRowOptionSettingDict;

        public DashboardGroupOptionSetting()
        {
            FRowOptionSettingDict = new Dictionary<string, DashboardRowOptionSetting>();
        }

        public bool IsGroupExpand
        {
            get { return FIsGroupExpand; }
            set { FIsGroupExpand = value; }
        }

        public Dictionary<string, DashboardRowOptionSetting> RowOptionSettingDict
        {
            get { return FRowOptionSettingDict; }
            set { FRowOptionSettingDict = value; }
        }

        /// <summary>
        /// A null argument is ignored entirely. A null or empty source row dictionary leaves the
        /// rows alone, but the group flag is still copied.
        /// </summary>
        internal void Merge(DashboardGroupOptionSetting dashboardGroupOptionSetting)
        {
            if (dashboardGroupOptionSetting!=null)
            {
                this.IsGroupExpand = dashboardGroupOptionSetting.IsGroupExpand;
                if (dashboardGroupOptionSetting.RowOptionSettingDict != null && dashboardGroupOptionSetting.RowOptionSettingDict.Count>0)
                {
                    if (this.RowOptionSettingDict == null)
                    {
                        // Adopts the source dictionary reference, so both groups then share one
                        // dictionary.
                        this.RowOptionSettingDict = dashboardGroupOptionSetting.RowOptionSettingDict;
                    }
                    else
                    {
                        // For each source key, a missing key is added with the source's own row
                        // object, and that object is then shared. An existing key keeps this row
                        // object and takes the source's flag. For example, this {a, b} merged with
                        // {b, c} gives {a, b, c}, with b updated. Keys found only on this side are
                        // kept.
                        foreach (var KEY in dashboardGroupOptionSetting.RowOptionSettingDict.Keys)
                        {
                            if (!RowOptionSettingDict.ContainsKey(KEY))
                            {
                                RowOptionSettingDict.Add(KEY, dashboardGroupOptionSetting.RowOptionSettingDict[KEY]);
                            }
                            else
                            {
                                RowOptionSettingDict[KEY].Merge(dashboardGroupOptionSetting.RowOptionSettingDict[KEY]);
                            }
                        }
                    }
                }
            }
        }
    }
}
