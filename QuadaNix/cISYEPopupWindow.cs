/*
 * Ribbon window filled by a docked cISYEPopupForm, built from the connection, node, event name and
 * dataset passed in; the ribbon is added after the form.
 */
using System.Data;

using FDVSQL;

using CommonLibraries.DatabaseManager;


namespace QuadaNix
{
    public class cISYEPopupWindow : cJTRibbonFormWindow
    {
        public cISYEPopupWindow(DatabaseHandler conn, cNodeType jtnode, string s_objevent, DataSet ds)
        {
            InitializeRibbonForm("ISYEPOPUP");

            cISYEPopupForm popup_form = new cISYEPopupForm(conn, jtnode, "ISYE_POPUP", s_objevent, ds);
            popup_form.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(popup_form);

            AddRibbon();
        }
    }
}
