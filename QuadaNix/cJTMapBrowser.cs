/*
 * Hosts map and document web pages inside ribbon forms and turns browser navigation into
 * application events. cJTMapBrowser wraps a cJTWebBrowser, loads a map page by URL or HTML, drives
 * it through page script, and relays the browser's jtwebnavigate notifications as jtmapevent with
 * the current node attached; closing only hides it. cJTSharePointWindow shows a document portal
 * and exposes the links its browser collected. cJTLinkToSharePoint holds one document name and
 * path, from an encoded parameter string or a parsed URL, and on OK stores the document and links
 * it to the selected nodes in one transaction.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using DevExpress.XtraLayout;
using SeldaNex;

namespace QuadaNix
{
    public class cJTMapBrowser : cJTRibbonFormWindow
    {

        /// <summary>
        /// Node the map was opened for; each jtmapevent raised by this form carries it.
        /// </summary>
        public cNodeType jtnode;

        /// <summary>
        /// Raised with a cJTEventArgs whose EventType is "Finished", "AfterMapNavigate" or
        /// "ConnectedToMap"; listeners tell the cases apart by that type.
        /// </summary>
        public event EventHandler jtmapevent;
        /// <summary>
        /// Set by NavigateToMap before the load is attempted, so it stays true even when navigation
        /// throws; nothing here resets it.
        /// </summary>
        public bool b_navigated;

        private cJTWebBrowser web;

        /// <summary>
        /// URL entry panel; it is visible only while it sits inside pan_top.
        /// </summary>
        private cJTPanelControl pan;
        private cJTPanelControl pan_top;
        private cJTTextEdit txb_url;

        /// <summary>
        /// The Contains checks make repeated calls with the same value do nothing instead of adding
        /// pan twice or removing a missing control.
        /// </summary>
        public void ShowConnectPanel(bool b_show)
        {
            if (b_show)
            {
                if (!this.pan_top.Controls.Contains(this.pan))
                {
                    this.pan_top.Controls.Add(this.pan);
                }
            }
            else
            {
                if (this.pan_top.Controls.Contains(this.pan))
                {
                    this.pan_top.Controls.Remove(this.pan);
                }
            }
        }

        public cJTMapBrowser(cNodeType innode, string s_eventpar)
        {
            this.InitializeRibbonForm("LOVSTD");
            jtnode = innode;

            web = new cJTWebBrowser(true);
            web.Dock = DockStyle.Fill;
            web.jtwebnavigate += new EventHandler(web_jtwebnavigate); 
            // web is added before pan_top; WinForms docks the last-added control first, so pan_top
            // takes the top 50 pixels and web fills what remains.
            this.Controls.Add(web);

            this.FormClosing += new FormClosingEventHandler(cJTMapBrowser_FormClosing);

            this.pan = new cJTPanelControl();
            this.pan.Height = 50;
            this.pan.Dock = DockStyle.Fill;

            this.pan_top = new cJTPanelControl();
            this.pan_top.Height = 50;
            this.pan_top.Dock = DockStyle.Top;

            cJTLabel label1 = new cJTLabel();
            label1.Text = "URL:";
            label1.Location = new Point(150, 10);
            this.pan.Controls.Add(label1);

            this.txb_url = new cJTTextEdit();
            this.txb_url.Location = new Point(250, 10);
            this.txb_url.Width = 200;
            this.pan.Controls.Add(this.txb_url);

            this.Controls.Add(this.pan_top);

            // The URL panel starts visible only for nodes whose ObjectCategory begins with "PARK"
            // and whose NodeEvent is "ConnectToMapObject"; otherwise ShowConnectPanel(true) has to
            // add it later.
            if (innode != null)
            {
                if (innode.ObjectCategory.StartsWith("PARK") && innode.NodeEvent == "ConnectToMapObject")
                {
                    this.pan_top.Controls.Add(this.pan);
                }
            }

            AddRibbon();
        }

        public bool MapNavigated
        {
            get
            {
                return this.b_navigated;
            }
        }

        /// <summary>
        /// Raises "ConnectedToMap" with the typed URL as parameter and jtnode as EventNode; nothing
        /// happens when no handler is attached.
        /// </summary>
        private void btn_connect_Click(object sender, EventArgs e)
        {
            string s_wolkerurl = this.txb_url.EditValue.ToString();

            if (this.jtmapevent != null)
            {
                cJTEventArgs evt_conmap = new cJTEventArgs("ConnectedToMap", s_wolkerurl);
                evt_conmap.EventNode = this.jtnode;

                this.jtmapevent(this, evt_conmap);
            }
        }

        public cNodeType MapNode
        {
            get { return jtnode; }
            set { jtnode = value; }
        }


        /// <summary>
        /// WebNavigateFromMap, raised for a listhjemmelsforhold: URL, answers the page with a
        /// warrant list and raises "Finished" while the form stays open; every other event type
        /// raises "AfterMapNavigate" and hides the form with DialogResult OK.
        /// </summary>
        private void web_jtwebnavigate(object sender, EventArgs e)
        {
            if (((cJTEventArgs)e).EventType == "WebNavigateFromMap")
            {
                this.web.sendWarrentlist(this.web, ((cJTEventArgs)e).EventParameter);

                if (this.jtmapevent != null)
                {
                    this.jtmapevent(sender, new cJTEventArgs("Finished", ((cJTEventArgs)e).EventParameter, this.jtnode));
                }

                return;
            }


            if (this.jtmapevent != null)
            {
                // The node code is appended between the JTCODESTART: and JTCODESTARTEND markers,
                // e.g. parameter "warrentid:7" with node code 42 gives
                // "warrentid:7JTCODESTART:42JTCODESTARTEND"; jtnode has to be set for this branch.
                this.jtmapevent(sender, new cJTEventArgs("AfterMapNavigate", ((cJTEventArgs)e).EventParameter + "JTCODESTART:" + this.jtnode.NodeCode.ToString() + "JTCODESTARTEND", this.jtnode));
            }

            this.DialogResult = DialogResult.OK;

            this.Hide();
        }

        /// <summary>
        /// Cancelling the close and hiding instead means the form and its loaded page are not
        /// disposed, so the same instance can be shown again.
        /// </summary>
        private void cJTMapBrowser_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            ((Form)sender).Hide();
        }

        public void NavigateToMap(string s_URL)
        {
            try
            {
                this.b_navigated = true;

                if(s_URL.StartsWith("www") ||s_URL.StartsWith("http"))
                {
                    web.Navigate(s_URL);
                }
                else
                {
                    this.web.DocumentText = s_URL;
                }

            }
            catch (Exception err)
            {
                FDVUserMessage.cUserMessage.ShowMessage(err.Message);
            }
        }

        /// <summary>
        /// Calls the page's LocateInMap script function with database, table, id field and id;
        /// ExecScript does nothing while no document is loaded.
        /// </summary>
        public void GoToMapObject(string s_gis_db, string s_gis_table, string s_gisid_field, string s_gis_id)
        {
            try
            {
                this.web.ExecScript(this.web, "LocateInMap", new object [] {s_gis_db, s_gis_table, s_gisid_field, s_gis_id});
            }
            catch (Exception err)
            {
                FDVUserMessage.cUserMessage.ShowMessage(err.Message);
            }
        }
    }

    public class cJTSharePointWindow : cJTRibbonFormWindow
    {
        public cNodeType jtnode;

        private cJTWebBrowser web;

        public cJTSharePointWindow() : this(null) { }

        /// <summary>
        /// The browser is created with b_fromwindow true, so relate links clicked in the portal are
        /// only collected in ChosenFiles and open no link dialog.
        /// </summary>
        public cJTSharePointWindow(cNodeType innode)
        {
            this.InitializeRibbonForm("LOVSearch");
            jtnode = innode;

            web = new cJTWebBrowser(true);
            web.Dock = DockStyle.Fill;

            web.JTNavigate("http://sharepoint-portal.example/");

            // Pressing return ends the dialog with OK; the caller then reads ChosenFiles.
            this.jtdialogenter += new EventHandler(cJTSharePointWindow_jtdialogenter);
           
            this.Controls.Add(web);
            AddRibbon();
        }


        void cJTSharePointWindow_jtdialogenter(object sender, EventArgs e)
        {
            if (((cJTEventArgs)e).EventType == "Return")
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Returns the browser's list: JTUrlInfo entries for clicked relate links, or, when there
        /// are none, the current page address as a string.
        /// </summary>
        public System.Collections.ArrayList ChosenFiles
        {
            get
            {
                return this.web.ChosenFiles;
            }
        }

        private void cJTMapBrowser_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            ((Form)sender).Hide();
        }
    }

    public class cJTLinkToSharePoint : cJTObjectLOV
    {
        /// <summary>
        /// Document link stored on OK, after placeholder words have been turned back into
        /// characters.
        /// </summary>
        private string s_dokpath;
        private string s_dokname;
        private DatabaseHandler activeconn;
            
        /// <summary>
        /// s_param holds the path, optionally followed by "jtdokname" and the name:
        /// "docsjtdoknameReport" finds the marker at 4, so the name starts at 4 + 9 and is "Report"
        /// and the path is "docs"; without the marker the whole string serves as both.
        /// </summary>
        public cJTLinkToSharePoint(DatabaseHandler conn, string s_param): base (conn, "130")
        {
            activeconn = conn;
            this.s_dokpath = s_param;

            int i_name_start = this.s_dokpath.IndexOf("jtdokname");

            if (i_name_start > -1)
            {
                this.s_dokname = this.s_dokpath.Substring(i_name_start + 9);
                this.s_dokpath = this.s_dokpath.Substring(0, i_name_start);
            }
            else
            {
                this.s_dokname = this.s_dokpath;
            }

           
            // Each placeholder word is replaced by the character beside it, so characters such as
            // ?, & and = can travel inside the parameter; name and path are decoded the same way.
            if (this.s_dokpath != null && this.s_dokpath.Length > 0)
            {
                this.s_dokpath = this.s_dokpath.Replace("sporsmalstegnet", "?");
                this.s_dokpath = this.s_dokpath.Replace("ogtegnet", "&");
                this.s_dokpath = this.s_dokpath.Replace("erliktegnet", "=");
                this.s_dokpath = this.s_dokpath.Replace("plussliktegnet", "+");
                this.s_dokpath = this.s_dokpath.Replace("mellomromtegnet", " ");
                this.s_dokpath = this.s_dokpath.Replace("mindretegnet", "<");
                this.s_dokpath = this.s_dokpath.Replace("storretegnet", ">");
                this.s_dokpath = this.s_dokpath.Replace("prosenttegnet", "%");
            }

            if (this.s_dokname != null && this.s_dokname.Length > 0)
            {

                this.s_dokname = this.s_dokname.Replace("sporsmalstegnet", "?");
                this.s_dokname = this.s_dokname.Replace("ogtegnet", "&");
                this.s_dokname = this.s_dokname.Replace("erliktegnet", "=");
                this.s_dokname = this.s_dokname.Replace("plussliktegnet", "+");
                this.s_dokname = this.s_dokname.Replace("mellomromtegnet", " ");
                this.s_dokname = this.s_dokname.Replace("mindretegnet", "<");
                this.s_dokname = this.s_dokname.Replace("storretegnet", ">");
                this.s_dokname = this.s_dokname.Replace("prosenttegnet", "%");

            }

            this.jtdialogok += new EventHandler(cJTLinkToSharePoint_jtdialogok);
        }

        /// <summary>
        /// Name and link are taken as given, with no placeholder decoding.
        /// </summary>
        public cJTLinkToSharePoint(DatabaseHandler conn, cJTWebBrowser.JTUrlInfo urlinfo) : base(conn, "130")
        {
            this.activeconn = conn;
          
            this.s_dokname = urlinfo.name;
            this.s_dokpath = urlinfo.link;

            this.jtdialogok += new EventHandler(cJTLinkToSharePoint_jtdialogok);
        }


        /// <summary>
        /// The first save, with node code 0 and the path and name, stores the document and returns
        /// its code in doco; each selected node is then linked to that doco. Saving stops at the
        /// first result other than "OK", which is thrown so the generic catch rolls everything
        /// back.
        /// </summary>
        private void cJTLinkToSharePoint_jtdialogok(object sender, EventArgs e)
        {
            int doco = 0;

            try
            {
                // With no selected nodes nothing is saved, yet the dialog still closes with OK.
                if (this.SelectedNodes != null)
                {
                    if (this.SelectedNodes.Count > 0)
                    {

                        cJTSaveDocObject save_dok = new cJTSaveDocObject(this.activeconn);
                        string s_res = save_dok.SaveOneDocumentLink("STD", 0, ref doco, "DOCUMENT", this.s_dokpath, this.s_dokname, "");

                        for (int i = 0; i < this.SelectedNodes.Count && s_res == "OK"; i++)
                        {
                            cNodeType nt = (cNodeType)this.SelectedNodes[i];
                            s_res = save_dok.SaveOneDocumentLink("STD", Convert.ToInt32(nt.NodeCode), ref doco, "DOCUMENT", null, null, false, "");
                        }
                        if (s_res != "OK")
                            throw new Exception(s_res);
                        // cJTSaveDocObject works on the cDBConn of this handler, where its
                        // transaction is committed (and rolled back below).
                        ((JTDBConn.cDBConn)this.activeconn).Commit();
                    }
                }

                this.DialogResult = DialogResult.OK;
                this.Close();
                // The dialog disposes itself on success, so a caller holding it after ShowDialog
                // gets a disposed instance.
                this.Dispose();
            }
            catch (DatabaseException err)
            {
                // A failure rolls back the whole set of links and is shown; the dialog stays open.
                ((JTDBConn.cDBConn)this.activeconn).Rollback();
                FDVUserMessage.cUserMessage.ShowMessage(err.DatabaseMessage);
            }
            catch (System.Exception err)
            {
                ((JTDBConn.cDBConn)this.activeconn).Rollback();
                FDVUserMessage.cUserMessage.ShowMessage(err.Message);
            }
        }

    }
}
