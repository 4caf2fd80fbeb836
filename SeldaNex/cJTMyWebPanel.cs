using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;


using WELDEBEX;
using JTLib;
using JTDBConn;
using JTWin32;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
    /// <summary>
    /// Web page in home item
    /// </summary>
    public class cJTMyWebPanel : cJTHomeItem 
    {
        /// <summary>
        /// Event on navigator items
        /// </summary>
        public event EventHandler homeitemclick;

        #region private methods

        /// <summary>
        /// Builds the header and a panel filled by one browser control showing s_url.
        /// </summary>
        private void CreateMyWebPanel(string s_url)
        {
            this.homeitemheader = new cJTLabel();
            this.homeitemheader.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.homeitemheader.Height = 40;
            this.homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
            this.homeitemheader.Text = " " + usr_qry.QueryName;

            this.homeitempanel = new cJTPanelControl();
            this.homeitempanel.Tag = usr_qry.ObjectID;

            cJTWebBrowser myBrow = new cJTWebBrowser();
            myBrow.Dock = DockStyle.Fill;
            // The browser is added before navigating so it is already docked when the page loads.
            this.homeitempanel.Controls.Add(myBrow);
            myBrow.JTNavigate(s_url);

        }

 

 
        #endregion

        /// <summary>
        /// Event to force rebuild of panel
        /// </summary>
        /// <param name="s_event">Event that will trigger an update</param>
        /// <param name="s_param">Parameter defining event type</param>
        /// <param name="conn">cDBConn to database</param>
        public override void UpdatePanel(string s_event, string s_param, cDBConn conn)
        {

        }

 
        #region public constructors

        /// <summary>
        /// Constructor for cJTMyWebPanel
        /// </summary>
        public cJTMyWebPanel(cDBConn conn, cUserQuery qry, string s_type, string s_url)
        {
            activeconn = conn;
            this.s_paneltype = s_type;
            this.usr_qry = qry;
            this.CreateMyWebPanel(s_url);
        }
 
        #endregion
 
    }
}
