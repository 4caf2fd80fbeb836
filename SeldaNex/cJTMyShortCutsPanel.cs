/*
 * Builds a home-page panel with a large header and a column of clickable labels, one per shortcut
 * row from brukersporringer that matches the current user and the application's toolbar type. The
 * constructor stores the connection, panel variant and query, then CreateMyShortcutsPanel creates
 * the header and panel, puts the query's ObjectID in the panel's Tag and calls GetMyShortcuts to
 * add the labels. Each label carries its cNodeType in its Tag, and a click turns that node into a
 * cJTEventArgs raised through homeitemclick. Hovering underlines a label, and UpdatePanel clears
 * the labels and reloads them.
 */
using DevExpress.Data;
using DevExpress.XtraEditors;
using JTCharts;
using JTDBConn;
using LanviZo;
using JTLib;
using JTReports;
using WELDEBEX;
using JTUserMessage;
using JTWin32;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraNavBar;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
    /// <summary>
    /// Panel which contains shortcuts to itemtypes, rapports and uservariants
    /// </summary>
    public class cJTMyShortCutsPanel : cJTHomeItem
    {
        /// <summary>
        /// Holds the combined homeitemclick subscribers; it is null while nobody is subscribed,
        /// which lla_lab_Click checks before raising.
        /// </summary>
        private EventHandler bu;

        /// <summary>
        /// Handles Home Item Click Events
        /// </summary>
        public event EventHandler homeitemclick
        {
            add { bu = (EventHandler)System.Delegate.Combine(bu, value); }
            remove { bu = (EventHandler)System.Delegate.Remove(bu, value); }
        }



        /// <summary>
        /// Each row is wrapped in a cNodeType and gets a label only if AllowShow is true. Labels
        /// are stacked 25 pixels apart from y = 10, so three shown rows get tops 10, 35 and 60, and
        /// a hidden row leaves no gap. Database and other errors are shown to the user instead of
        /// being thrown.
        /// </summary>
        private void GetMyShortcuts()
        {
            // Reading the Tag happens before the try block, so the Tag must already be set;
            // CreateMyShortcutsPanel sets it before calling this method.
            string p_usrqry_id = this.homeitempanel.Tag.ToString();
            int y = 10;

            string s_retval = "OK";
            try
            {
                DataSet ds_node = new DataSet();
                string target_tbl = "brukersporringer";
                string stypevis = "SHORTCUT";
                // Shortcuts are filtered by toolbar type; FENRIVIO uses SHORTCUT, and other
                // application types use their own type name.
                if (cStartData.JTAppType != "FENRIVIO")
                    stypevis = cStartData.JTAppType;

                // A row matches if it belongs to the user or to '%'; or if its avdeling is one of
                // the user's jobbkat_k values in t122bruk_a; or if it has a non-null avdeling and
                // the user has a '%' jobbkat_k; or if its avdeling is '%'. It must also have the
                // chosen vistoolbar. Quotes in the user name are doubled so the literal stays
                // closed, and ordering by navn sets the label order top to bottom.
                string select_sql = "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, parent_objectid, objvariant, sql_tekst, objtabell from " + target_tbl + " where " +
                                                                   "((upper(brukerid) = '" + JTLib.cStartData.JTUser.ToUpper().Replace("'", "''") + "' or brukerid = '%') or (avdeling is not null " + 
                                                                       "and(avdeling in (select a1.jobbkat_k from t122bruk_a a1 where a1.brukerid = '" + JTLib.cStartData.JTUser.ToUpper().Replace("'", "''") + "') or exists " +
                                                                           "(select a2.jobbkat_k from t122bruk_a a2 where a2.brukerid = '" + JTLib.cStartData.JTUser.ToUpper().Replace("'", "''") + "' and a2.jobbkat_k = '%'))) or avdeling = '%') " +
                                                                       "and vistoolbar = '" + stypevis + "' " +
                                                                   "order by navn";
                this.activeconn.GetDataSet(ref ds_node, target_tbl, select_sql);
                if (s_retval != "OK")
                    throw new cDBException(s_retval);

                // An empty result adds no labels and leaves the panel empty.
                if (ds_node != null && ds_node.Tables.Count > 0 && ds_node.Tables[target_tbl] != null)
                {
                    
                    foreach (DataRow dr in ds_node.Tables[0].Rows)
                    {
                        cNodeType n_parent = new cNodeType(this.activeconn, dr, target_tbl);

                        if (n_parent.AllowShow)
                        {
                            cJTLabel lla_lab = new cJTLabel();

                            lla_lab.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
                            lla_lab.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
                            // Each label gets its own image list holding just this node's icon,
                            // and the index returned by AddImage selects it.
                            cJTImageList li_icon = new cJTImageList();

                            lla_lab.Appearance.ImageList = li_icon.JTImageList;
                            lla_lab.Appearance.ImageIndex = li_icon.AddImage(n_parent.NodeIconName);
                            lla_lab.AutoSize = true;
                            lla_lab.Top = y;
                            lla_lab.Left = 20;
                            lla_lab.Text = n_parent.NodeName;
                            // The node is kept on the label so the click handler can rebuild the
                            // event from it.
                            lla_lab.Tag = n_parent;
                            lla_lab.MouseEnter += new System.EventHandler(this.lla_lab_MouseEnter);
                            lla_lab.MouseLeave += new System.EventHandler(this.lla_lab_MouseLeave);
                            lla_lab.Click += new System.EventHandler(this.lla_lab_Click);
                            this.homeitempanel.Controls.Add(lla_lab);

                            y += 25;
                        }
                        n_parent = null;
                    }
                }
            }
            catch (cDBException dbex)
            {
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// The header and panel must exist before GetMyShortcuts runs, because it reads the panel's
        /// Tag and adds labels to its Controls.
        /// </summary>
        private void CreateMyShortcutsPanel()
        {
            /************************************
            * Create the parentheader (toplabel):
            * **********************************/
            this.homeitemheader = new cJTLabel();
            this.homeitemheader.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.homeitemheader.Height = 40;
            // The header font is six points larger than the application's base size.
            this.homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
            this.homeitemheader.Text = " " + usr_qry.QueryName;

            /***********************************
            * Create the parentpanel (mainpanel):
            * **********************************/
            this.homeitempanel = new cJTPanelControl();
            this.homeitempanel.Tag = usr_qry.ObjectID;

            /*********************
            * Get data for the mainpanel:
            * ******************/
            this.GetMyShortcuts();
        }

        /// <summary>
        /// Nodes that are not USERQUERY raise "Get". A USERQUERY raises "ShowUserQuery", or
        /// "ShowUserQueryInHome" in a "shortcutsforhome" panel. The RAPPARAM check comes last and
        /// overrides both, so a RAPPARAM user query in a shortcutsforhome panel raises
        /// "JTReports_Favourite".
        /// </summary>
        private void lla_lab_Click(object sender, System.EventArgs e)
        {
            if (bu != null)
            {
                cNodeType n_object = (cNodeType)((cJTLabel)sender).Tag;

                cJTEventArgs ce;
                if (n_object.NodeType != "USERQUERY")
                {
                    ce = new cJTEventArgs("Get", n_object);
                    bu(sender, ce);
                }
                else
                {
                    string s_event = "ShowUserQuery";
                    if (this.s_paneltype == "shortcutsforhome")
                        s_event = "ShowUserQueryInHome";

                    if(n_object.ObjectCategory == "RAPPARAM")
                        s_event = "JTReports_Favourite";

                    ce = new cJTEventArgs(s_event, n_object);
                    bu(sender, ce);
                }
                    
            }
        }

        /// <summary>
        /// Restores the normal font that MouseEnter replaced with an underlined one.
        /// </summary>
        private void lla_lab_MouseLeave(object sender, System.EventArgs e)
        {
            ((cJTLabel)sender).Font = cJTFonts.JTFont;
        }

        private void lla_lab_MouseEnter(object sender, System.EventArgs e)
        {
            ((cJTLabel)sender).Font = cJTFonts.JTUnderlineFont();

        }




        /// <summary>
        /// Updates the panel. Used when updating the values in the panel.
        /// </summary>
        public override void UpdatePanel(string s_event, string s_param, cDBConn conn)
        {
            // The arguments are ignored. The old labels are cleared first so the reload does not
            // add duplicates, and stacking restarts at y = 10.
            this.homeitempanel.Controls.Clear();
            this.GetMyShortcuts();
        }



        /// <summary>
        /// The name of the control.
        /// </summary>
        public override string Name
        {
            get
            {
                return "Shortcuts";
            }
        }

        /// <summary>
        /// Panel with combined shortcuts to queries, itemtypes and labels
        /// </summary>
        /// <param name="conn">Active connection</param>
        /// <param name="qry">The query connected to this control</param>
        /// <param name="s_type">Type of panel variant</param>
        public cJTMyShortCutsPanel(cDBConn conn, cUserQuery qry, string s_type)
        {
            // These fields must be set before CreateMyShortcutsPanel runs: it reads usr_qry,
            // GetMyShortcuts uses activeconn and the click handler reads s_paneltype.
            this.activeconn = conn;
            this.s_paneltype = s_type;
            this.usr_qry = qry;

            CreateMyShortcutsPanel();
        }

    }
}
