/*
 * Stores whether one dashboard row is expanded. Rows default to expanded, and Merge copies the
 * flag from another row, ignoring null.
 */
namespace Torritix.Tuning.SQLSvr.Domain.FindSQL.Models
{
    public class DashboardRowOptionSetting
    {
        bool FIsRowExpand = true;
        public bool IsRowExpand
        {
            get { return FIsRowExpand; }
            set { FIsRowExpand = value; }
        }

        internal void Merge(DashboardRowOptionSetting dashboardRowOptionSetting)
        {
            if (dashboardRowOptionSetting !=null)
            {
                this.IsRowExpand = dashboardRowOptionSetting.IsRowExpand;
            }
        }
    }
}
