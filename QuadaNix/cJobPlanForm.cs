/*
 * Shows a list of saved job-plan search shortcuts next to a toolstrip, and turns clicks on either
 * into searches raised through jtperformsearch. The connection constructor builds the controls in
 * a fixed order: uc_pan, then jp_panel with its list, then the toolstrip. Clicking a shortcut
 * loads a cUserQuery by the item's key and raises the search directly. The Search and SearchEdit
 * buttons go through StartSearch, whose event-finished handler either reloads the list or records
 * lastSearch, then forwards the event. activeconn, lv_usrqry and lastSearch are shared by these
 * paths.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using FDVLib;
using FDVSQL;
using FDVUserMessage;
using SeldaNex;


namespace QuadaNix
{
    /// <summary>
    /// Panel of saved job-plan search shortcuts, with a toolstrip for searching and for generating
    /// job plans.
    /// </summary>
    public class cJobPlanForm : cJTPanelControl
    {
        /// <summary>
        /// Set to "Search_JobPlan" by StartSearch and by both click handlers, and exposed through
        /// UpdateEvent; it stays null until one of them runs.
        /// </summary>
        string updateevent;
        private cJTPanel jp_panel;
        protected DataSet ds_queries;
        private ListView lv_usrqry;
        private CommonLibraries.DatabaseManager.DatabaseHandler activeconn;
        /// <summary>
        /// Written by a shortcut click and by any finished event other than Save or NodeUpdated;
        /// read only by the SearchEdit button.
        /// </summary>
        private cUserQuery lastSearch;

        private cJTDevExToolStrip det_toolstrip;

        private XtraUserControl uc_pan;

        /// <summary>
        /// When no handler is attached, a shortcut click does nothing, and the finished-event
        /// handler still reloads the list or records the query.
        /// </summary>
        public event EventHandler jtperformsearch = null;

        /// <summary>
        /// Opens the search window through an event. The given query is loaded into it only when
        /// "UsePreviousSearch" is "J" and the window exists.
        /// </summary>
        public void StartSearch(cUserQuery qry)
        {
            updateevent = "Search_JobPlan";
            cJTEvent jtevent = new cJTEvent();
            // Subscribing before PerformEvent means the handler is already attached if the event
            // finishes during that call.
            jtevent.jteventfinished += new EventHandler(newevent_jteventfinished);
            jtevent.PerformEvent("Search_JobPlan");

            // The Search button passes a fresh empty query, so with the parameter at "J" it still
            // clears the window's criteria.
            if (qry != null && cJTEvent.FormWindow != null && cStartData.GetJTParameter("UsePreviousSearch") == "J")
            {
                cObjectWindow jtow = (cObjectWindow)cJTEvent.FormWindow;
                jtow.SetQuery(qry.QryList);
                // The title is set after the query so the window shows the job-plan search title
                // rather than one taken from the loaded query.
                jtow.Text = cFunctions.GetFormText("Search_JobPlan", "");
            }
        }

        public string UpdateEvent
        {
          get {
                return updateevent ;
          }

        }

        /// <summary>
        /// Uses update mode, so it relies on lv_usrqry having been built by the connection
        /// constructor.
        /// </summary>
        public void UpdatePanel() {
            this.CreateUserQueries(true);
        }

        private void CreateButtons(DataSet ds_queries) {
        }

        /// <summary>
        /// b_update false builds the list control and must run first, because lv_usrqry is created
        /// only here. b_update true only clears and refills the list. Rows include the user's own
        /// and those with brukerid '%', limited to kategori 'JP' and negative indeks. Quotes in the
        /// user name are doubled.
        /// </summary>
        private void CreateUserQueries(bool b_update)
        {
            string s_res = "OK";
            int i_y = 55;

            try
            {
                ds_queries = new DataSet();
                // The user name is uppercased and compared with upper(brukerid), so case does not
                // matter; '%' is compared with =, not LIKE, so it matches only rows stored with
                // that literal value.
                s_res = activeconn.GetDataSet(ds_queries, "brukersporringer",
                    "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, parent_objectid, sql_tekst, objvariant, objtabell from brukersporringer where (upper(brukerid) = '" + cStartData.JTUser.ToUpper().Replace("'", "''") + "' or brukerid = '%') and kategori = 'JP' and indeks < 0 order by navn");

                if (s_res != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_res);
                }

                if (!b_update)
                {
                    // The panel is 150 high and the title label 30, which makes the control 180
                    // high.
                    i_y = 150;
                    lv_usrqry = new ListView();
                    lv_usrqry.BorderStyle = System.Windows.Forms.BorderStyle.None;
                    lv_usrqry.Dock = DockStyle.Fill;
                    lv_usrqry.SmallImageList = new ImageList();
                    // This is image index 0, which every item added below uses.
                    lv_usrqry.SmallImageList.Images.Add(WelriLix.cFDVImageRes.GetJTImage("Ordre"));
                    lv_usrqry.SmallImageList.ColorDepth = ColorDepth.Depth32Bit;
                    lv_usrqry.View = View.List;
                    lv_usrqry.Click += new EventHandler(lv_usrqry_Click);
                    lv_usrqry.ContextMenuStrip = new ContextMenuStrip();
                    ToolStripMenuItem q_tsmi;
                    q_tsmi = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("TBMDeleteUserQuery"));
                    q_tsmi.Image = WelriLix.cFDVImageRes.GetJTImage("Delete");
                    q_tsmi.Tag = "DeleteSearch";
                    lv_usrqry.ContextMenuStrip.Items.Add(q_tsmi);
                    lv_usrqry.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
                    jp_panel.Controls.Add(lv_usrqry);
                    cJTLabel jl_title = new cJTLabel();
                    jl_title.Dock = DockStyle.Top;
                    jl_title.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 2);
                    jl_title.Text = cJTApplicationText.GetUserMessage("MYSHORTCUTS");
                    jl_title.AutoSizeMode = LabelAutoSizeMode.None;
                    jl_title.Height = 30;
                    jp_panel.Controls.Add(jl_title);
                    jp_panel.Height = i_y;
                    jp_panel.Width = cJTWinLayout.DetailWidth;
                    this.Height = i_y + jl_title.Height;
                }
                else
                {
                    // Only the items are cleared; the control, its click handler and its context
                    // menu are kept.
                    lv_usrqry.Items.Clear();
                }

                // An empty result leaves the list empty and shows no message.
                if (ds_queries.Tables["brukersporringer"].Rows.Count > 0)
                {
                    foreach (DataRow qrow in ds_queries.Tables["brukersporringer"].Rows)
                    {
                        // The item key is indeks. The click and delete handlers read it back from
                        // the item's Name.
                        lv_usrqry.Items.Add(qrow["indeks"].ToString(), qrow["navn"].ToString(), 0);
                    }

                }
            }

            catch (CommonLibraries.DatabaseManager.DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }

        }

        private void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The menu has a single item, tagged "DeleteSearch", so any other tag is ignored.
            string s_type = e.ClickedItem.Tag.ToString();
            if (s_type == "DeleteSearch")
            {
                this.DeleteUserQuery();
            }
        }

        /// <summary>
        /// Deletes only when exactly one item is selected and its key parses as a long. The
        /// invariant culture formats it as, for example, "-5". Failures roll back, and the list is
        /// reloaded even when nothing was deleted.
        /// </summary>
        private void DeleteUserQuery()
        {
            string s_res = "OK";
            long l_indeks;


            try
            {
                if (lv_usrqry.SelectedItems.Count == 1 && long.TryParse(lv_usrqry.SelectedItems[0].Name, out l_indeks))
                {
                    string s_indeks = l_indeks.ToString(System.Globalization.CultureInfo.InvariantCulture);

                    // The delete filters only on kategori and indeks, not on brukerid, so a shared
                    // '%' row with the same indeks is removed as well.
                    string s_sql =
                    "delete from brukersporringer where kategori = 'JP' and indeks = " + s_indeks;

                    activeconn.NewDeleteCommand(s_sql);
                    int i_rows = 0;

                    // The number of affected rows is returned in i_rows but is not checked, so a
                    // delete that matches no row still commits.
                    s_res = activeconn.ExecuteDeleteSQL(ref i_rows);

                    if (s_res != "OK")
                    {
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_res);
                    }

                    activeconn.Commit();
                }

                // The reload runs inside the try, so a failed reload is reported by the same
                // handlers and also triggers a rollback.
                this.CreateUserQueries(true);
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
                activeconn.Rollback();
            }
            catch (Exception dbex)
            {
                cUserMessage.ShowMessage(dbex.Message);
                activeconn.Rollback();
            }

        }

        private void lv_usrqry_Click(object sender, EventArgs e)
        {
            if (jtperformsearch != null)
            {
                // The item's Name holds the indeks key given in CreateUserQueries, and cUserQuery
                // loads the saved query by it.
                string s_endtag = lv_usrqry.SelectedItems[0].Name;
                cUserQuery q = new cUserQuery(activeconn, s_endtag);
                
                this.updateevent = "Search_JobPlan";
                // The search arguments carry no node, only the event name and the loaded query.
                cJTSearchEventArgs sargs = new cJTSearchEventArgs(updateevent, null, q);

                jtperformsearch(this, sargs);
                // Remembered so that "SearchEdit" can reopen this query.
                lastSearch = q;
            }
        }

        /// <summary>
        /// jp_panel must exist before CreateUserQueries runs, because that method adds the list and
        /// title into it.
        /// </summary>
        private void CreateJPSearchPanel()
        {
            try
            {
                jp_panel = new cJTPanel();
                jp_panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                jp_panel.Dock = DockStyle.Top;
                uc_pan.Controls.Add(jp_panel);
                CreateUserQueries(false);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }

        /// <summary>
        /// Works like the list click, except the key comes from the clicked item's Tag and
        /// lastSearch is not updated.
        /// </summary>
        private void q_tst_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (jtperformsearch != null)
            {
                string s_endtag = e.ClickedItem.Tag.ToString();
                cUserQuery q = new cUserQuery(activeconn, s_endtag);

                this.updateevent = "Search_JobPlan";
                cJTSearchEventArgs sargs = new cJTSearchEventArgs(updateevent, null, q);

                jtperformsearch(this, sargs);
            }
        }
        private void lla_usq_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Save and NodeUpdated reload the shortcut list, and any other event records its query as
        /// the last search. Every event is passed on to jtperformsearch.
        /// </summary>
        private void newevent_jteventfinished(object sender, EventArgs e)
        {
            // The cast assumes every finished event sends cJTSearchEventArgs; the same arguments
            // are forwarded below without change.
            if (((cJTSearchEventArgs)e).EventType == "Save" || ((cJTSearchEventArgs)e).EventType == "NodeUpdated")
            {
                this.CreateUserQueries(true);
            }
            else
            {
                lastSearch = ((cJTSearchEventArgs)e).Qry;
            }

            if (jtperformsearch != null)
            {
                // The original arguments are passed on, so listeners also see the Save and
                // NodeUpdated events that caused a reload.
                jtperformsearch(this, e);
            }

        }

        /// <summary>
        /// Builds no controls and leaves activeconn null, so the list methods have nothing to work
        /// with after this constructor.
        /// </summary>
        public cJobPlanForm() {
        }
      
        public cJobPlanForm(CommonLibraries.DatabaseManager.DatabaseHandler conn, FDVSQL.cNodeType jtnode, string s_category, string s_event, object from_obj)
        {
            try
            {
                this.activeconn = conn;

                uc_pan = new XtraUserControl();
                uc_pan.Dock = DockStyle.Fill;
                this.Controls.Add(uc_pan);
                // Together with the toolstrip's TabIndex of 0, this orders focus between the
                // toolstrip and this panel.
                this.TabIndex = 1;
                // The search panel is added before the toolstrip. Because the last-added Top
                // control docks first, the toolstrip sits above the panel.
                this.CreateJPSearchPanel();
                // "JOBPLAN" selects the toolstrip layout; its item Tags are the strings switched
                // on in det_toolstrip_ItemClicked.
                det_toolstrip = new cJTDevExToolStrip(conn, "JOBPLAN");
                det_toolstrip.ItemClicked += new EventHandler(det_toolstrip_ItemClicked);
                det_toolstrip.Dock = DockStyle.Top;
                det_toolstrip.TabIndex = 0;
                det_toolstrip.Location = new System.Drawing.Point(0, 0);
                uc_pan.Controls.Add(det_toolstrip);
                // Matches the width given to jp_panel, so the panel and the list line up.
                Width = cJTWinLayout.DetailWidth;
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }

        }

        private void det_toolstrip_ItemClicked(object sender, EventArgs e)
        {
            // DevExpress bar items raise ItemClickEventArgs, and the item's Tag names the action
            // to run.
            string s_type = ((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag.ToString();

            // Unknown tags are ignored. "SearchEdit" falls back to an empty query when no search
            // has run yet.
            switch (s_type)
            {
                case "Search":

                    // The query holds only the connection, so the search window opens with empty
                    // criteria.
                    cUserQuery userquery = new cUserQuery(activeconn);
                    this.StartSearch(userquery);
                    break;
                case "SearchEdit":
                    if (lastSearch != null)
                    {
                        this.StartSearch(lastSearch);
                    }
                    else
                    {
                        userquery = new cUserQuery(activeconn);
                        this.StartSearch(userquery);
                    }
                    break;
                case "GenJobPlan":
                    // The generator form is modal and is disposed when it closes; the shortcut
                    // list is not reloaded afterwards.
                    using (cGenJPForm jpf = new cGenJPForm(activeconn))
                    {
                        jpf.ShowDialog();
                    }
                    break;
            }


        }

        /// <summary>
        /// Adds nothing of its own; the controls are disposed through the base class with the rest
        /// of the control tree.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            base.Dispose(disposing);
        }
    }
}
