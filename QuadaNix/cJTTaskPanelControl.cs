/*
 * A home-page panel that shows either a calendar grid of job plans grouped by due date or a grid
 * filled from one saved user query or from work orders. The constructor takes the panel type from
 * the location query's tablename, builds the header and the panel, puts the user query's query
 * list in the panel Tag, and fills the panel. That Tag list is the shared state: each fill method
 * reads it, and the EditHome handler rewrites one entry and calls UpdatePanel to rebuild. Each
 * rebuild saves the old grid's layout, clears the panel and wires a new cJTListGrid whose clicks
 * and selected grid events are passed to the home page through homeitemclick. A nested dialog lets
 * the user pick another saved query and a width for the panel.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using CommonLibraries.DatabaseManager;
using FDVSQL;
using FDVLib;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix
{
	public partial class cJTTaskPanelControl : cJTHomeItem
	{
		/// <summary>
		/// Holds the panel location query whose tablename sets the panel type.
		/// </summary>
		private cObject.PanQuery qry_loc;
        /// <summary>
        /// The grid most recently built into the panel; PerformEvent and the EditHome handler act
        /// on it, and each rebuild replaces it.
        /// </summary>
        private cJTListGrid task_grid;

		/// <summary>
		/// Raised with the grid's own sender and arguments for forwarded grid events, or with a
		/// "TaskPanelClicked" cJTEventArgs carrying this panel's Name.
		/// </summary>
		public event System.EventHandler homeitemclick;
        private void task_grid_Click(object sender, EventArgs e)
        {
            if (this.homeitemclick != null)
            {
                // Forwards a grid click to the home page with this panel's name so it knows which
                // panel was clicked.
                this.homeitemclick(sender, new cJTEventArgs("TaskPanelClicked", this.Name));
            }
        }
		
        /// <summary>
        /// Keeps every group open after the user regroups the grid.
        /// </summary>
        private void cJTTaskPanelControl_EndGrouping(object sender, EventArgs e) {
            ((cJTGridView)sender).ExpandAllGroups();
        }

        /// <summary>
        /// Rebuilds the panel as a grid of job plans grouped by due date. The panel Tag holds the
        /// query list: its PERIODE entry sets the date range (NUMBER: that many days from today, -1
        /// for all; INTERVAL: "from_to" in days from now) and the other entries are filters.
        /// </summary>
        private void GetCalendarTasks()
        {
            // The Tag is the PanQuery list set in CreateMyTasksPanel or written back by the
            // EditHome handler.
            System.Collections.ArrayList ta = (System.Collections.ArrayList)this.homeitempanel.Tag;

            if (this.homeitempanel.Controls.Count > 0)
            {
                if (task_grid != null) task_grid.SaveLayout(null);
                this.homeitempanel.Controls.Clear();
            }

            // Splits the list: the PERIODE entry sets the date range and every other entry goes to
            // cJobPlan as a filter. If several PERIODE entries exist, the last one wins.
            System.Collections.ArrayList tempqry = new System.Collections.ArrayList();
            cObject.PanQuery pan_qry = new cObject.PanQuery();
            for (int ki = 0; ki < ta.Count; ki++)
            {
                // ToUpper makes the match case-insensitive, so "periode" is found too.
                if (((cObject.PanQuery)ta[ki]).fieldname.ToUpper() == "PERIODE")
                    pan_qry = (cObject.PanQuery)ta[ki];
                else
                    tempqry.Add(ta[ki]);
            }

            string s_date = pan_qry.fieldvalue;
            // Defaults for any fieldtype other than NUMBER or INTERVAL: from and to are both now,
            // grouped with the default interval, ascending.
            DateTime from = DateTime.Now;
            DateTime to = DateTime.Now;
            DevExpress.XtraGrid.ColumnGroupInterval gr_interval = DevExpress.XtraGrid.ColumnGroupInterval.Default;
            DevExpress.Data.ColumnSortOrder gr_sort = DevExpress.Data.ColumnSortOrder.Ascending;

            if (pan_qry.fieldtype == "NUMBER")
            {
                // Convert.ToInt32 throws on text that is not a whole number.
                int i_days = Convert.ToInt32(s_date);
                if (i_days == -1)
                {
                    // all: a hundred years back, newest group first
                    from = DateTime.Now.AddYears(-100);
                    gr_interval = DevExpress.XtraGrid.ColumnGroupInterval.DateRange;
                    gr_sort = DevExpress.Data.ColumnSortOrder.Descending;
                }
                else
                {
                    // to is the last day of the range, counting today as day one. With 7, to is
                    // today plus 6 days; with 1, to is today; with 0, to is yesterday, which is
                    // before from.
                    to = DateTime.Now.AddDays(i_days - 1);
                }
            }
            else if (pan_qry.fieldtype == "INTERVAL")
            {
                // Without a separator, the whole value is the start offset and the end is now. For
                // "-3_10", from is 3 days ago and to is 10 days ahead. For "5", from is 5 days
                // ahead and to is now.
                string s_from = s_date;
                string s_to = "0";
                int i_sep = s_date.IndexOf("_");
                // i_sep must be above 0, so a value starting with "_" counts as having no
                // separator, and Convert.ToInt32 then throws on it.
                if (i_sep > 0)
                {
                    s_from = s_date.Substring(0, i_sep);
                    s_to = s_date.Substring(i_sep + 1);
                }
                from = DateTime.Now.AddDays(Convert.ToInt32(s_from));
                to = DateTime.Now.AddDays(Convert.ToInt32(s_to));
            }

            DataSet task_data = new DataSet();
            // The job plans are read from task_data afterwards, under the table name t100jobbplan.
            cJobPlan qryjob = new cJobPlan(this.activeconn, ref task_data, tempqry, from, to);

            // Without that table, no new grid is added and the panel stays cleared.
            if (task_data != null && task_data.Tables.Count > 0 && task_data.Tables["t100jobbplan"] != null)
            {
                task_grid = new cJTListGrid(this.activeconn);
                task_grid.ParentFormType = "Home";
                task_grid.Name = "calendar";
                task_grid.Dock = DockStyle.Fill;
                task_grid.Click += new System.EventHandler(this.task_grid_Click);
                task_grid.jtlistgridupdated += new System.EventHandler(this.mytasks_SelectedIndexChanged);
                // The EditHome requests from this grid go to the same handler as those from the
                // query grids.
                task_grid.jtlistgridperformevent += new EventHandler(this.task_grid_jtlistgridperformevent);

                this.homeitempanel.Controls.Add(task_grid);
                // The grid is placed in the panel before it is filled.
                task_grid.PopulateList("JOBPLAN", task_data);
                // With automatic column width off, columns keep their own widths and the grid
                // scrolls sideways instead of squeezing them.
                task_grid.MainView.OptionsView.ColumnAutoWidth = false;
                if (task_grid.MainView != null)
                {
                    task_grid.MainView.EndGrouping += new EventHandler(this.cJTTaskPanelControl_EndGrouping);
                }
                // Groups on forfdato with the interval and order chosen above: the default
                // interval ascending for a set range, or DateRange descending for -1.
                task_grid.GroupByColumn("forfdato", gr_interval, gr_sort);
            }
        }

        /// <summary>
        /// Fills the panel from its query list: a SHORTCUT entry shows the saved query with that id,
        /// a MYTASKS entry the user's work orders of that kind.
        /// </summary>
        private void GetMyTasks()
        {
            // No break here, so the last SHORTCUT or MYTASKS entry wins. The EditHome handler
            // takes the first one instead.
            System.Collections.ArrayList ta = (System.Collections.ArrayList)this.homeitempanel.Tag;
            cObject.PanQuery sh_qry = new cObject.PanQuery();
            for (int ki = 0; ki < ta.Count; ki++)
            {
                if (((cObject.PanQuery)ta[ki]).tablename.ToUpper() == "SHORTCUT" ||
                    ((cObject.PanQuery)ta[ki]).tablename.ToUpper() == "MYTASKS")
                    sh_qry = (cObject.PanQuery)ta[ki];
            }

            // If neither entry is found, nothing happens and the panel keeps its current content.
            if (sh_qry.tablename.ToUpper() == "SHORTCUT")
                GetMyTasks(sh_qry.fieldvalue);
            else if (sh_qry.tablename.ToUpper() == "MYTASKS")
                GetMyWorkOrders(sh_qry.fieldvalue);
        }

        /// <summary>
        /// The grid's EditHome requests. EditHomeItem lets the user choose another saved query (and
        /// width) for this panel: it is stored in the panel's user query (copied to the user first
        /// when the panel is another user's) and the panel is filled again. EditHomeDataList opens a
        /// user-defined query (id above 1000000000) in a query window.
        /// </summary>
        private void task_grid_jtlistgridperformevent(object sender, System.EventArgs e)
        {
            // Every database or other error below is shown to the user as a message and goes no
            // further than this event handler.
            try
            {
                // A non-cJTEventArgs argument makes this cast throw, and the general catch at the
                // end shows the error.
                cJTEventArgs ce = (cJTEventArgs)e;
                if (!ce.EventType.StartsWith("EditHome"))
                    return;

                System.Collections.ArrayList ta = (System.Collections.ArrayList)this.homeitempanel.Tag;
                cObject.PanQuery sh_qry = new cObject.PanQuery();
                // i_fnd keeps the index of the first SHORTCUT or MYTASKS entry so the new shortcut
                // can replace it later; it stays -1 when there is none.
                int i_fnd = -1;
                for (int i = 0; i < ta.Count; i++)
                {
                    if (((cObject.PanQuery)ta[i]).tablename.ToUpper() == "SHORTCUT" ||
                        ((cObject.PanQuery)ta[i]).tablename.ToUpper() == "MYTASKS")
                    {
                        sh_qry = (cObject.PanQuery)ta[i];
                        i_fnd = i;
                        break;
                    }
                }

                // The active row supplies the owner (brukerid), the stored text (sql_tekst) and
                // the row index (indeks). Without it, no request is handled.
                if (this.usr_qry == null || ((cObject)this.usr_qry).ActiveObjectRow == null)
                    return;

                if (ce.EventType == "EditHomeItem")
                {
                    ChooseDataList d_list = new ChooseDataList();
                    DialogResult d_res = d_list.ShowDialog();
                    // Cancel, or OK with nothing chosen, gives an empty value and ends the edit.
                    string s_newval = d_res == DialogResult.OK ? d_list.ChosenValue : "";
                    if (s_newval.Length == 0)
                        return;

                    // The owner of the stored home query, which may be another user.
                    string s_pan_user = ((cObject)usr_qry).ActiveObjectRow["brukerid"].ToString();
                    string s_sql = "";
                    if (sh_qry.tablename != null)
                    {
                        string s_old = "[shortcut;NULL;NULL;" + sh_qry.fieldvalue + "]";
                        // Swaps the old shortcut token for the new one in the stored text. With
                        // fieldvalue 850 and choice 900, "[shortcut;NULL;NULL;850]" becomes
                        // "[shortcut;NULL;NULL;900]". If the token is not found, the text stays as
                        // it was.
                        s_sql = ((cObject)usr_qry).ActiveObjectRow["sql_tekst"].ToString().Replace(s_old, "[shortcut;NULL;NULL;" + s_newval + "]");
                    }
                    else if (task_grid.Name == "calendar")
                        s_sql = "[tasks;PLASSERING;TEKST;" + qry_loc.fieldvalue + "],[shortcut;NULL;NULL;" + s_newval + "]";

                    // Any other case gives no new text to store.
                    if (s_sql.Length == 0)
                        return;

                    if (d_list.ChosenWidth > 0 && qry_loc.fieldvalue.Contains("w") && qry_loc.fieldvalue.Contains(":") && qry_loc.fieldvalue.Contains("h"))
                    {
                        // "w400:h300" with width 600 becomes "w600:h300"
                        string s_end = qry_loc.fieldvalue.Substring(qry_loc.fieldvalue.IndexOf(":") + 1);
                        // Replace changes every occurrence of the location value in the text, not
                        // only the first.
                        s_sql = s_sql.Replace(qry_loc.fieldvalue, "w" + d_list.ChosenWidth.ToString() + ":" + s_end);
                    }

                    // Another user's panel: the user gets his own copy of the home queries first.
                    if (s_pan_user.ToLower() != cStartData.JTUser.ToLower())
                    {
                        // Copies the owner's rows with indeks 111 to 119 to the current user, with
                        // the user id in upper case. Single quotes are doubled to keep the SQL
                        // literals intact.
                        string s_ins = "insert into brukersporringer (indeks, brukerid, kategori, navn_no, navn_en, navn_se, sql_tekst) " +
                                       "(select indeks, '" + cStartData.JTUser.ToUpper().Replace("'", "''") + "', kategori, navn_no, navn_en, navn_se, sql_tekst " +
                                       "from brukersporringer where indeks > 110 and indeks < 120 and brukerid = '" + s_pan_user.Replace("'", "''") + "')";
                        string s_in = HelpClasses.RunInsertCommand(s_ins);
                        if (s_in != "OK")
                            throw new DatabaseException(s_in);

                        // Runs only after the copy succeeds and removes the rows kept under the
                        // user id with "_OLD" appended. A failing delete still leaves the copied
                        // rows in place.
                        s_in = HelpClasses.RunDeleteCommand("delete from brukersporringer where brukerid = '" + cStartData.JTUser.ToUpper().Replace("'", "''") + "_OLD' and indeks > 110 and indeks < 120");
                        if (s_in != "OK")
                            throw new DatabaseException(s_in);
                    }

                    if (s_pan_user.Length > 0)
                    {
                        // Updates the current user's row with the same indeks. For another user's
                        // panel, this is the row just copied.
                        string s_upd = "update brukersporringer set sql_tekst = '" + s_sql.Replace("'", "''") + "' where brukerid = '" + cStartData.JTUser.ToUpper().Replace("'", "''") + "' and indeks = " + ((cObject)usr_qry).ActiveObjectRow["indeks"].ToString();
                        string s_up = HelpClasses.RunUpdateCommand(s_upd);
                        if (s_up != "OK")
                            throw new DatabaseException(s_up);
                    }

                    // the new query in memory too
                    s_paneltype = "tasks";
                    // Mirrors the stored token "[shortcut;NULL;NULL;id]" as a list entry. Because
                    // s_paneltype is now "tasks", a calendar panel is rebuilt as a query grid, and
                    // Name changes from "Calendar" to "Tasks" plus the id.
                    cObject.PanQuery new_sh = new cObject.PanQuery();
                    new_sh.fieldname = "NULL";
                    new_sh.fieldtype = "NULL";
                    new_sh.fieldvalue = s_newval;
                    new_sh.smodule = "";
                    new_sh.tablename = "shortcut";
                    new_sh.validatesql = "";
                    new_sh.validatetype = "TEKST";
                    // With no shortcut entry, entry 0 is overwritten. An empty list makes this
                    // throw, and the catch below shows the error.
                    if (i_fnd > -1)
                        ta[i_fnd] = new_sh;
                    else
                        ta[0] = new_sh;
                    this.homeitempanel.Tag = ta;
                    // The rebuild goes through GetMyTasks(), finds the new shortcut entry and
                    // loads that query.
                    UpdatePanel(null, null, null);
                }
                else if (ce.EventType == "EditHomeDataList")
                {
                    string s_qrynr = sh_qry.fieldvalue;
                    // Only user-defined queries, with ids above 1000000000, open here; the using
                    // block disposes the dialog after it closes.
                    if (FDVLib.cFunctions.ObjectIdToInt(s_qrynr) > 1000000000)
                    {
                        using (cJTRunSQL rsql = new cJTRunSQL(new cNodeType { NodeCode = s_qrynr, ObjectCategory = "USERQUERY", NodeType = "USERQUERY" }))
                        {
                            rsql.ShowDialog();
                        }
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

		/*ÐÐÐ  methods ÐÐÐÐÐÐÐÐ*/
        public void GetMyTasks(string s_usrqry_id) {
            // Holds "OK" or the error text returned by GetDataSet.
            string result = "OK";
            try {
                // Saves the old grid's layout before removing it, so user changes to the columns
                // survive a reload.
                if (homeitempanel.Controls.Count > 0) {
                    if (task_grid != null)
                        task_grid.SaveLayout(null);
                    homeitempanel.Controls.Clear();
                }
                // A null or empty query id leaves the panel empty.
                if (s_usrqry_id != null && s_usrqry_id.Length > 0) {
                    this.task_grid = new cJTListGrid(activeconn);
                    // EditHome requests from this grid come back to
                    // task_grid_jtlistgridperformevent.
                    this.task_grid.jtlistgridperformevent += new System.EventHandler(task_grid_jtlistgridperformevent);
                    // Ids above 1000000000 are treated as user-defined queries and get their own
                    // parent form type.
                    if (FDVLib.cFunctions.ObjectIdToInt(s_usrqry_id) > 1000000000)
                        this.task_grid.ParentFormType = "HomeUserDefined";
                    else
                        this.task_grid.ParentFormType = "Home";
                    this.task_grid.Name = "mytasks";
                    this.task_grid.Click += new EventHandler(this.task_grid_Click);
                    DataSet ds = new DataSet();
                    string sqltext = "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id," +
                           " parent_objectid, objvariant, sql_tekst, objtabell" + 
                           " from brukersporringer where indeks = " + FDVLib.cFunctions.ObjectIdToInt(s_usrqry_id).ToString();
                    result = this.activeconn.GetDataSet(ds, "brukersporringer", sqltext);
                    // A non-"OK" result becomes a DatabaseException, and the catch below shows its
                    // message.
                    if (result != "OK") throw new DatabaseException(result);
                    if (ds != null && ds.Tables.Count > 0 && ds.Tables["brukersporringer"] != null) {
                        foreach (DataRow dr in ds.Tables[0].Rows) {
                            cNodeType node = new cNodeType(this.activeconn, dr, "brukersporringer");
                            // Rows the current user may not see are skipped; the header takes the
                            // name of the last row shown.
                            if (node.AllowShow) {
                                // The grid loads its content from the row's node.
                                this.task_grid.UpdateFromNode(node);
                                this.homeitemheader.Text = " " + node.NodeName;
                            }
                            node = null;
                        }
                    }
                    // The updated handler is attached after loading, so the first fill does not
                    // raise events.
                    this.task_grid.jtlistgridupdated += new EventHandler(this.mytasks_SelectedIndexChanged);
                    this.task_grid.Dock = DockStyle.Fill;
                    this.homeitempanel.Controls.Add(this.task_grid);
                }
            }
            catch (DatabaseException dbe) {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception ex) {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Like GetMyTasks, this saves the old grid's layout and clears the panel before adding the
        /// new grid.
        /// </summary>
        private void GetMyWorkOrders(string s_mytasktype) {
            // Unlike GetMyTasks, this clears the panel even when it is empty, catches no
            // exceptions and leaves the header text unchanged.
            if (this.task_grid != null)
                this.task_grid.SaveLayout(null);
            homeitempanel.Controls.Clear();
            this.task_grid = new cJTListGrid(activeconn);
            this.task_grid.jtlistgridperformevent += new System.EventHandler(task_grid_jtlistgridperformevent);
            this.task_grid.ParentFormType = "Home";
            this.task_grid.Name = "mytasks";
            this.task_grid.Click += new EventHandler(this.task_grid_Click);
            // Loads work orders of the given kind. As in GetMyTasks, the updated handler is
            // attached only after the load.
            this.task_grid.GetWorkOrders(s_mytasktype);
            this.task_grid.jtlistgridupdated += new System.EventHandler(this.mytasks_SelectedIndexChanged);
            this.task_grid.Dock = DockStyle.Fill;
            this.homeitempanel.Controls.Add(this.task_grid);
        }

		private void CreateMyTasksPanel(cObject.PanQuery qry_loc) {
			// The header is 40 pixels high, in bold 6 points larger than the base font, and shows
			// the user query's name.
			homeitemheader = new cJTLabel();
			homeitemheader.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			homeitemheader.Height = 40;
			homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
			homeitemheader.Text = " " + this.usr_qry.QueryName;

			homeitempanel = new cJTPanelControl();		
            // The query list in this Tag is the state that every fill method and the EditHome
            // handler work from.
            homeitempanel.Tag = usr_qry.QryList;
			homeitempanel.Padding = new Padding(10);
			homeitempanel.AutoScroll = true;
			// Panel type comes from the location query's tablename; other types leave the panel
			// empty.
			if (this.s_paneltype == "calendar") 
				GetCalendarTasks();
			else if (this.s_paneltype == "tasks" || 
				this.s_paneltype == "hometasks")
				GetMyTasks();
		}
		/// <summary>
		/// Attached as the jtlistgridupdated handler on every grid this control builds.
		/// </summary>
		private void mytasks_SelectedIndexChanged(object sender, EventArgs e) {
			if (this.homeitemclick != null) {
				// Only selection and status events go on to the home page; anything else from the
				// grid is dropped.
				cJTEventArgs ev = (cJTEventArgs)e;
				if (ev.EventType == "ListSelectionChanged" || 
					ev.EventType == "ListSelectedUpdateStatusBar" || 
					ev.EventType == "GetFromListGrid") {
					this.homeitemclick(sender, e);
				}
			}
		}
		#region performevents
		/// <summary>
		/// Three cases. "Save" with a grid saves only when SaveChanges answers "Save". Any other
		/// event with selected rows goes to ViewJTItem. Everything else, including "Save" when
		/// there is no grid, goes to a cJTEvent for this control. The method always returns "OK".
		/// </summary>
		public override string PerformEvent(string s_event) {
			// Save writes the grid only when SaveChanges answers "Save".
			if (s_event=="Save" && task_grid != null) {
				if (task_grid.SaveChanges() == "Save")
					task_grid.Save();
			}
            else if (this.task_grid != null && this.task_grid.SelectedRowsCount > 0)
                this.task_grid.ViewJTItem(s_event);
			else {
				cJTEvent Event = new cJTEvent(activeconn, this);
				Event.PerformEvent(s_event);
			}
			return "OK";
		}

		/// <summary>
		/// The arguments are not used. The panel is refilled by the same type check as in
		/// CreateMyTasksPanel.
		/// </summary>
		public override void UpdatePanel(string s_event, string s_param, DatabaseHandler conn) {
			if (this.s_paneltype == "calendar") 
				GetCalendarTasks();
			else if (this.s_paneltype == "tasks" || 
				this.s_paneltype == "hometasks")
				GetMyTasks();
		}
		#endregion

		#region properties
		/// <summary>
		/// task_grid_Click sends this value to the home page. A query with ObjectID 115 gives
		/// "Tasks115".
		/// </summary>
		public override string Name {
			get {
				if (this.s_paneltype == "calendar")
					return "Calendar";
				else
                    return "Tasks" + usr_qry.ObjectID.ToString();
			}
		}
		#endregion

		/// <summary>
		/// qry_loc must be set before the panel type is read from it, and both before the panel is
		/// built.
		/// </summary>
		public cJTTaskPanelControl(DatabaseHandler conn, FDVSQL.cUserQuery qry, cObject.PanQuery qry_loc_in) {
			qry_loc = qry_loc_in;
			this.activeconn = conn;
			this.s_paneltype = this.qry_loc.tablename;
			// usr_qry must be set before CreateMyTasksPanel, because the header text and the panel
			// Tag are read from it.
			this.usr_qry = qry;
			CreateMyTasksPanel(qry_loc);
		}

        /// <summary>
        /// Small dialog for picking a user query and a width in one step.
        /// </summary>
        private class ChooseDataList : XtraForm
        {
            /// <summary>
            /// Lookup of the selectable saved queries; its EditValue is the chosen query id as
            /// text.
            /// </summary>
            private cJTLookUpEdit com_list;
            private cJTTextEdit txb_w;

            public string ChosenValue
            {
                get
                {
                    if (this.com_list != null && this.com_list.EditValue != null)
                        return this.com_list.EditValue.ToString();
                    // Gives an empty string when nothing is chosen.
                    return "";
                }
            }

            /// <summary>
            /// The typed width is read with ObjectIdToInt; the EditHome handler changes the width
            /// only when this is above 0.
            /// </summary>
            public int ChosenWidth
            {
                get
                {
                    if (this.txb_w != null && this.txb_w.EditValue != null)
                        return cFunctions.ObjectIdToInt(this.txb_w.EditValue.ToString());
                    // Gives 0 when no width was typed.
                    return 0;
                }
            }
            public ChooseDataList()
            {
                this.StartPosition = FormStartPosition.CenterParent;
                this.Size = new Size(530, 180);
                // Offers queries with indeks 801 to 999 or above 2000000, sorted by their name in
                // the current language. The index is turned into text so the lookup value can be
                // used directly in the shortcut token.
                string sqltext = "select " + isyDBC.isyNumberToString("indeks") + ", navn_" + 
                        cStartData.LangSuffix + " from brukersporringer where (indeks > 800 and indeks < 1000) or indeks > 2000000 order by 2";
                // The lookup uses the application's active database handler, not the panel's
                // connection.
                this.com_list = new cJTLookUpEdit(ActiveDatabase.DatabaseHandler, sqltext);
                this.com_list.Location = new Point(100, 30);
                this.com_list.Width = 400;
                this.Controls.Add(this.com_list);
                cJTLabel l1 = new cJTLabel();
                l1.Location = new Point(10, 30);
                l1.Width = 85;
                l1.Text = cJTApplicationText.GetUserMessage("MList");
                this.Controls.Add(l1);
                cJTLabel l2 = new cJTLabel();
                l2.Location = new Point(10, 60);
                l2.Width = 85;
                l2.Text = cJTApplicationText.GetUserMessage("WIDTHDLIST");
                this.Controls.Add(l2);
                this.txb_w = new cJTTextEdit();
                this.txb_w.Location = new Point(100, 60);
                this.txb_w.Width = 100;
                this.Controls.Add(this.txb_w);
                cJTButton btn_ok = new cJTButton();
                btn_ok.Text = cJTApplicationText.GetUserMessage("OK");
                btn_ok.Size = new Size(100, 25);
                btn_ok.Location = new Point(100, 90);
                btn_ok.Click += new EventHandler(btn_ok_Click);
                cJTButton btn_cancel = new cJTButton();
                btn_cancel.Text = cJTApplicationText.GetUserMessage("CANCEL");
                btn_cancel.Size = new Size(100, 25);
                btn_cancel.Location = new Point(300, 90);
                btn_cancel.Click += new EventHandler(btn_cancel_Click);
                this.Controls.Add(btn_cancel);
                this.Controls.Add(btn_ok);
            }
            /// <summary>
            /// Setting DialogResult on a modal form closes it, so ShowDialog returns Cancel.
            /// </summary>
            private void btn_cancel_Click(object sender, EventArgs e)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            /// <summary>
            /// Setting DialogResult closes the dialog with OK, and the caller then reads
            /// ChosenValue and ChosenWidth.
            /// </summary>
            private void btn_ok_Click(object sender, EventArgs e)
            {
                this.DialogResult = DialogResult.OK;
            }
        }
	}
}
