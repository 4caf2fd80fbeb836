/*
 * Defines three tab classes: a DevExpress tab control that names itself JTTABCONTROL, a DevExpress
 * tab page with no added behaviour, and a WinForms tab control that sends function keys to the
 * shared cFunctionKeys handler.
 */
using System.Windows.Forms;



using DevExpress.XtraNavBar;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraTab;

using JTDBConn;
using WELDEBEX;
using JTLib;
using JTReports;
using JTUserMessage;

namespace SeldaNex
{
    public class cJTXtraTabControl : DevExpress.XtraTab.XtraTabControl
    {
        public cJTXtraTabControl()
            : base()
        {
            Name = "JTTABCONTROL";
        }
    }

    public class cJTXtraTabPage : DevExpress.XtraTab.XtraTabPage
    {
        public cJTXtraTabPage()
            : base()
        {
        }
    }

    public class cJTTabControl : System.Windows.Forms.TabControl
    {
        public cJTTabControl()
            : base()
        {
            this.KeyDown += new KeyEventHandler(cJTTabControl_KeyDown);
        }

        private void cJTTabControl_KeyDown(object sender, KeyEventArgs e)
        {
            // The key is marked handled only when cFunctionKeys.JTControlKeys reports it acted, so
            // other keys keep normal tab navigation.
            if (cFunctionKeys.IsFunctionKey(e.KeyCode))
            {
                if (cFunctionKeys.JTControlKeys(e.KeyCode, (Control)sender))
                    e.Handled = true;
            }
        }
    }

}
