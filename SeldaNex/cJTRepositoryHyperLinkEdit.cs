/*
 * Grid repository settings for a hyperlink cell that opens on a single click. Only fields of type
 * "HYPERLINK" get a cJTFormatter display built from the control's DSPSQL; other fields keep the
 * default display.
 */
using DevExpress.XtraEditors.Repository;
using JTLib;
using LanviZo;
using WELDEBEX;
using JTDBConn;
namespace SeldaNex
{
    /// <summary>
    /// Summary description for cJTRepositoryItemButtonEdit.
    /// </summary>
    public class cJTRepositoryHyperLinkEdit : RepositoryItemHyperLinkEdit
    {

        public cJTRepositoryHyperLinkEdit(cDBConn conn, JTLib.cControl jt_ctl)
        {
            this.SingleClick = true;
            if (jt_ctl.FieldType == "HYPERLINK")
            {
                this.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                this.DisplayFormat.FormatString = jt_ctl.ControlValidateType;

                this.DisplayFormat.Format = new cJTFormatter(conn, jt_ctl.DSPSQL);
            }
        }
    }
}
