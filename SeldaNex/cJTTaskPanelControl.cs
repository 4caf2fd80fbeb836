/*
 * Builds a home-page panel that holds one list grid, filled according to the tablename of the
 * PanQuery given to the constructor. A "calendar" panel loads job-plan rows for a date window
 * taken from the list's PERIODE entry. A "tasks" or "hometasks" panel loads either a stored user
 * query (SHORTCUT entry) or work orders (MYTASKS entry). The list of PanQuery entries lives in
 * homeitempanel.Tag, where the load methods read it and the edit handler rewrites it. Every load
 * saves the old grid's layout, clears the panel and wires a new grid whose events are forwarded
 * through homeitemclick. An "EditHomeItem" grid event lets the user pick another list, stores the
 * new choice in brukersporringer and reloads.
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
using System.Collections;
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
    /// Panel which contains GridControls, and/or calendar
    /// </summary>
    public class cJTTaskPanelControl : cJTHomeItem
    {
        /// <summary>
        /// Holds the combined homeitemclick subscribers; it is null while there are none, and both
        /// forwarding handlers check for that.
        /// </summary>
        private EventHandler bt;
        /// <summary>
        /// The constructor's PanQuery. Its tablename chooses the panel variant, and the
        /// EditHomeItem handling reads its fieldvalue as text to replace.
        /// </summary>
        private cObject.PanQuery qry_loc;

        /// <summary>
        /// The grid currently in the panel. Each load replaces it, and it stays null until a grid
        /// has been created.
        /// </summary>
        private cJTListGrid task_grid;

        /// <summary>
        /// Handles Home Item Click Events
        /// </summary>
        public event EventHandler homeitemclick
        {
            add { bt = (EventHandler)System.Delegate.Combine(bt, value); }
            remove { bt = (EventHandler)System.Delegate.Remove(bt, value); }
        }


        /// <summary>
        /// The PERIODE entry, matched by fieldname in any case, sets the date window, and the other
        /// entries go to cJobPlan as filters. If several entries are PERIODE, the last one wins. If
        /// none is, the default PanQuery is used, and from and to stay at the current time unless
        /// its fieldtype matches a branch.
        /// </summary>
        private void GetCalendarTasks()
        {
            // The Tag must hold an ArrayList of PanQuery, as CreateMyTasksPanel sets it; any other
            // value makes the cast throw.
            ArrayList ta = (ArrayList)this.homeitempanel.Tag;

            if (this.homeitempanel.Controls.Count > 0)
            {
                // The outgoing grid's layout is saved while it is still in the panel; this is
                // skipped before the first grid exists.
                if (task_grid != null) task_grid.SaveLayout();
                this.homeitempanel.Controls.Clear();
            }

            // Create new array list, to remove the queries for shortcuts
            ArrayList tempqry = new ArrayList();
            cObject.PanQuery pan_qry = new cObject.PanQuery();


            for (int ki = 0; ki < ta.Count; ki++)
            {
                if (((cObject.PanQuery)ta[ki]).fieldname.ToUpper() == "PERIODE")
                    pan_qry = (cObject.PanQuery)ta[ki];
                else
                    tempqry.Add(ta[ki]);
            }

            string s_date = pan_qry.fieldvalue;
            int i_days = 0;
            DateTime from = DateTime.Now;
            DateTime to = DateTime.Now;
            ColumnGroupInterval gr_interval = ColumnGroupInterval.Default;
            ColumnSortOrder gr_sort = ColumnSortOrder.Ascending;

            // NUMBER counts days from today, so "7" gives to = now + 6 days, a seven-day window
            // that includes today. "-1" means everything from 100 years back to now, grouped by
            // date range with the newest first.
            if (pan_qry.fieldtype == "NUMBER")
            {
                i_days = Convert.ToInt32(s_date);
                if (i_days == -1)
                {
                    // Show all 
                    from = DateTime.Now.AddYears(-100);
                    gr_interval = ColumnGroupInterval.DateRange;
                    gr_sort = ColumnSortOrder.Descending;
                }
                else
                {
                    to = DateTime.Now.AddDays(i_days - 1);
                }
            }
            else if (pan_qry.fieldtype == "INTERVAL")
            {
                string s_from = s_date;
                string s_to = "0";
                int i_sep = s_date.IndexOf("_");
                if (i_sep > 0)
                {
                    s_from = s_date.Substring(0, i_sep);
                    s_to = s_date.Substring(i_sep + 1);
                }
                from = DateTime.Now.AddDays(Convert.ToInt32(s_from));
                to = DateTime.Now.AddDays(Convert.ToInt32(s_to));
            }

            DataSet task_data = new DataSet();
            // cJobPlan fills task_data through the ref parameter, using the remaining entries and
            // the window.
            cJobPlan qryjob = new cJobPlan(this.activeconn, ref task_data, tempqry, from, to);

            // Without a t100jobbplan table the panel stays cleared, and task_grid still refers to
            // the previous grid.
            if (task_data != null && task_data.Tables.Count > 0 && task_data.Tables["t100jobbplan"] != null)
            {
                task_grid = new cJTListGrid(this.activeconn);
                task_grid.ParentFormType = "Home";

                task_grid.Name = "calendar";
                task_grid.Dock = DockStyle.Fill;

                task_grid.Click += new System.EventHandler(this.task_grid_Click);
                task_grid.jtlistgridupdated += new System.EventHandler(this.mytasks_SelectedIndexChanged);
                task_grid.jtlistgridperformevent += new EventHandler(this.task_grid_jtlistgridperformevent);

                this.homeitempanel.Controls.Add(task_grid);
                // The grid is added to the panel before it is populated and its view is adjusted.
                task_grid.PopulateList("JOBPLAN", task_data);
                task_grid.MainView.OptionsView.ColumnAutoWidth = false;

                if (task_grid.MainView != null)
                {
                    // Every completed grouping expands all groups, including the grouping applied
                    // just below.
                    task_grid.MainView.EndGrouping += new EventHandler(this.cJTTaskPanelControl_EndGrouping);
                }

                // Groups by forfdato, with Default/Ascending normally and DateRange/Descending for
                // the "show all" case.
                task_grid.GroupByColumn("forfdato", gr_interval, gr_sort);
            }

        }


        /// <summary>
        /// Announces the click with the panel's Name so receivers can tell which home panel was
        /// clicked.
        /// </summary>
        private void task_grid_Click(object sender, System.EventArgs e)
        {
            if (bt != null)
                bt(sender, new cJTEventArgs("TaskPanelClicked", this.Name));
        }


        private void cJTTaskPanelControl_EndGrouping(object sender, System.EventArgs e)
        {
            ((cJTGridView)sender).ExpandAllGroups();
        }


        /// <summary>
        /// Scans for a SHORTCUT or MYTASKS entry by tablename in any case; without a break, the
        /// last matching entry wins. A SHORTCUT entry's fieldvalue is a stored query id, and a
        /// MYTASKS entry's fieldvalue is the work-order type. With neither, nothing is loaded.
        /// </summary>
        private void GetMyTasks()
        {
            ArrayList ta = (ArrayList)this.homeitempanel.Tag;

            // Create new array list, to remove the queries for shortcuts
            ArrayList tempqry = new ArrayList();
            cObject.PanQuery sh_qry = new cObject.PanQuery();

            for (int ki = 0; ki < ta.Count; ki++)
            {
                if (((cObject.PanQuery)ta[ki]).tablename.ToUpper() == "SHORTCUT")
                    sh_qry = (cObject.PanQuery)ta[ki];
                else if (((cObject.PanQuery)ta[ki]).tablename.ToUpper() == "MYTASKS")
                    sh_qry = (cObject.PanQuery)ta[ki];
                else
                    tempqry.Add(ta[ki]);
            }

            if (sh_qry.tablename.ToUpper() == "SHORTCUT")
                GetMyTasks(sh_qry.fieldvalue);
            else if (sh_qry.tablename.ToUpper() == "MYTASKS")
                GetMyWorkOrders(sh_qry.fieldvalue);

        }

        /// <summary>
        /// Loads the stored query whose indeks equals s_usrqry_id into a new grid and sets the
        /// header to the query's name. A null or empty id only clears the panel. The grid is added
        /// even when no visible row is found, and errors are shown to the user.
        /// </summary>
        public void GetMyTasks(string s_usrqry_id)
        {
            string s_retval = "OK";
            // Remove all items in panel if they exist
            try
            {
                if (this.homeitempanel.Controls.Count > 0)
                {
                    if (task_grid != null)
                        task_grid.SaveLayout();
                    this.homeitempanel.Controls.Clear();
                }

                if (s_usrqry_id != null && s_usrqry_id.Length > 0)
                {
                    task_grid = new cJTListGrid(this.activeconn);
                    task_grid.jtlistgridperformevent += new EventHandler(this.task_grid_jtlistgridperformevent);

                    // Ids above 1000000000 give the grid the "HomeUserDefined" parent form type;
                    // ChooseDataList also offers ids in that range.
                    if (cFunctions.ObjectIdToInt(s_usrqry_id) > 1000000000)
                        task_grid.ParentFormType = "HomeUserDefined";
                    else
                        task_grid.ParentFormType = "Home";

                    task_grid.Name = "mytasks";
                    task_grid.Click += new System.EventHandler(this.task_grid_Click);

                    DataSet ds_node = new DataSet();
                    string target_tbl = "brukersporringer";
                    long l_usrqry_id;
                    // Only the parsed number goes into the SQL text. A non-numeric id parses to 0,
                    // so the query then looks for indeks = 0.
                    long.TryParse(s_usrqry_id, out l_usrqry_id);
                    string select_sql = "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, parent_objectid, objvariant, sql_tekst, objtabell from " + target_tbl + " where indeks = " + l_usrqry_id.ToString();
                    this.activeconn.GetDataSet(ref ds_node, target_tbl, select_sql);
                    if (s_retval != "OK")
                        throw new cDBException(s_retval);

                    if (ds_node != null && ds_node.Tables.Count > 0 && ds_node.Tables[target_tbl] != null)
                    {

                        // Each visible row updates the grid and the header, so with several rows
                        // the last one decides the header text.
                        foreach (DataRow dr in ds_node.Tables[0].Rows)
                        {
                            cNodeType n_parent = new cNodeType(this.activeconn, dr, target_tbl);

                            if (n_parent.AllowShow)
                            {
                                task_grid.UpdateFromNode(n_parent);

                                this.homeitemheader.Text = " " + n_parent.NodeName;

                            }
                        }
                    }

                    // This handler is attached only after UpdateFromNode has run, so this panel
                    // does not forward the event if it fires during loading.
                    task_grid.jtlistgridupdated += new System.EventHandler(this.mytasks_SelectedIndexChanged);
                    task_grid.Dock = DockStyle.Fill;

                    this.homeitempanel.Controls.Add(task_grid);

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
        /// Unlike GetMyTasks(string), this clears the panel every time, and the grid loads its own
        /// rows from the work-order type.
        /// </summary>
        private void GetMyWorkOrders(string s_mytasktype)
        {
            // The old grid's layout is saved and the panel is cleared before the new grid is
            // added.
            if (task_grid != null)
                task_grid.SaveLayout();
            this.homeitempanel.Controls.Clear();

            task_grid = new cJTListGrid(this.activeconn);
            task_grid.jtlistgridperformevent += new EventHandler(this.task_grid_jtlistgridperformevent);
            task_grid.ParentFormType = "Home";

            task_grid.Name = "mytasks";
            task_grid.Click += new System.EventHandler(this.task_grid_Click);

            task_grid.GetWorkOrders(s_mytasktype);

            task_grid.jtlistgridupdated += new System.EventHandler(this.mytasks_SelectedIndexChanged);
            task_grid.Dock = DockStyle.Fill;

            this.homeitempanel.Controls.Add(task_grid);

        }

        /// <summary>
        /// Only event types starting with "EditHome" are handled, and only when usr_qry has an
        /// active row. The first SHORTCUT or MYTASKS entry and its index are kept for the edit. Any
        /// failure along the way is shown to the user, and the panel keeps its old state.
        /// </summary>
        private void task_grid_jtlistgridperformevent(object sender, System.EventArgs e)
        {
            try
            {

                cJTEventArgs ce = (cJTEventArgs)e;

                if (ce.EventType.StartsWith("EditHome"))
                {
                    ArrayList ta = (ArrayList)this.homeitempanel.Tag;

                    // Create new array list, to remove the queries for shortcuts
                    ArrayList tempqry = new ArrayList();
                    cObject.PanQuery sh_qry = new cObject.PanQuery();
                    int i_fnd = -1;

                    for (int i = 0; i < ta.Count; i++)
                    {
                        if (((cObject.PanQuery)ta[i]).tablename.ToUpper() == "SHORTCUT")
                        {
                            sh_qry = (cObject.PanQuery)ta[i];
                            i_fnd = i;
                            break;
                        }
                        else if (((cObject.PanQuery)ta[i]).tablename.ToUpper() == "MYTASKS")
                        {
                            sh_qry = (cObject.PanQuery)ta[i];
                            i_fnd = i;
                            break;
                        }
                        tempqry.Add(ta[i]);
                    }

                    string s_pan_user = "";

                    if (this.usr_qry != null && ((cObject)this.usr_qry).ActiveObjectRow != null)
                    {

                        if (ce.EventType == "EditHomeItem")
                        {
                            ChooseDataList d_list = new ChooseDataList();
                            DialogResult d_res = d_list.ShowDialog();

                            // A cancelled dialog, or OK with nothing chosen, gives an empty
                            // s_newval.
                            string s_newval = d_res == DialogResult.OK ? d_list.ChosenValue : "";
                            // s_newval is empty when the dialog is cancelled or closes with nothing
                            // chosen, so nothing changes then.
                            if (s_newval.Length > 0)
                            {

                                s_pan_user = ((cObject)usr_qry).ActiveObjectRow["brukerid"].ToString();

                                string s_sql = "";
                                // A matched entry always has a tablename, so this branch swaps the
                                // stored shortcut token. For example, fieldvalue 850 and a chosen
                                // list 900 turn "[shortcut;NULL;NULL;850]" into
                                // "[shortcut;NULL;NULL;900]". A calendar panel without a matched
                                // entry instead gets new text built from qry_loc and the chosen
                                // list.
                                if (sh_qry.tablename != null)
                                {                                
                                    string s_old = "[shortcut;NULL;NULL;" + sh_qry.fieldvalue + "]";
                                    s_sql = ((cObject)usr_qry).ActiveObjectRow["sql_tekst"].ToString().Replace(s_old, "[shortcut;NULL;NULL;" + s_newval + "]");
                                }

                                else if (task_grid.Name == "calendar")
                                    s_sql = "[tasks;PLASSERING;TEKST;" + qry_loc.fieldvalue + "],[shortcut;NULL;NULL;" + s_newval + "]";

                                if (s_sql.Length > 0)
                                {
                                    // The width is changed only when a positive width was entered
                                    // and qry_loc's value has the "w…:…h" form. The part after the
                                    // first colon is kept, so "w400:h300" with width 600 becomes
                                    // "w600:h300" inside the SQL text.
                                    if (d_list.ChosenWidth > 0)
                                    {
                                        if (qry_loc.fieldvalue.Contains("w") && qry_loc.fieldvalue.Contains(":") && qry_loc.fieldvalue.Contains("h"))
                                        {
                                            string s_end = qry_loc.fieldvalue.Substring(qry_loc.fieldvalue.IndexOf(":") + 1);
                                            s_sql = s_sql.Replace(qry_loc.fieldvalue, "w" + d_list.ChosenWidth.ToString() + ":" + s_end);
                                        }
                                    }

                                    // Move to local copy for user:
                                    if (s_pan_user.ToLower() != JTLib.cStartData.JTUser.ToLower())
                                    {
                                        string s_ins = "insert into brukersporringer (indeks, brukerid, kategori, navn_no, navn_en, navn_se, sql_tekst) " +
                                                                              "(select indeks, '" + JTLib.cStartData.JTUser.ToUpper().Replace("'", "''") + "', kategori, navn_no, navn_en, navn_se, sql_tekst " +
                                                                                 "from brukersporringer where indeks > 110 and indeks < 120 and brukerid = '" + s_pan_user.Replace("'", "''") + "')";
                                        string s_in = JTLib.HelpClasses.RunInsertCommand(s_ins);
                                        if (s_in != "OK")
                                            throw new cDBException(s_in);

                                        s_in = JTLib.HelpClasses.RunDeleteCommand("delete from brukersporringer where brukerid = '" + JTLib.cStartData.JTUser.ToUpper().Replace("'", "''") + "_OLD' and indeks > 110 and indeks < 120");
                                        if (s_in != "OK")
                                            throw new cDBException(s_in);
                                    }

                                    if (s_pan_user.Length > 0)
                                    {
                                        // Writes the new text to the current user's row with the
                                        // active row's indeks, whichever user owned the panel's
                                        // row.
                                        string s_upd = "update brukersporringer set sql_tekst = '" + s_sql.Replace("'", "''") + "' where brukerid = '" + JTLib.cStartData.JTUser.ToUpper().Replace("'", "''") + "' and indeks = " + ((cObject)usr_qry).ActiveObjectRow["indeks"].ToString();
                                        string s_up = JTLib.HelpClasses.RunUpdateCommand(s_upd);
                                        if (s_up != "OK")
                                            throw new cDBException(s_up);
                                    }

                                    // Change variable in memory too:
                                    s_paneltype = "tasks";
                                    cObject.PanQuery new_sh = new cObject.PanQuery();
                                    new_sh.fieldname = "NULL";
                                    new_sh.fieldtype = "NULL";
                                    new_sh.fieldvalue = s_newval;
                                    new_sh.smodule = "";
                                    new_sh.tablename = "shortcut";
                                    new_sh.validatesql = "";
                                    new_sh.validatetype = "TEKST";
                                    if (i_fnd > -1)
                                        ta[i_fnd] = new_sh;
                                    else
                                        ta[0] = new_sh;
                                    this.homeitempanel.Tag = ta;
                                    UpdatePanel(null, null, null);
                                }
                            }
                        }

                        else if (ce.EventType == "EditHomeDataList")
                        {
                            // Open query in a query window
                            string s_qrynr = sh_qry.fieldvalue;
                            // Only user-defined queries, with ids above 1000000000, open in the
                            // modal query window; other ids do nothing.
                            if(cFunctions.ObjectIdToInt(s_qrynr) > 1000000000)
                            {
                                cJTRunSQL rsql = new cJTRunSQL(new cNodeType { NodeCode = s_qrynr, ObjectCategory = "USERQUERY", NodeType = "USERQUERY" });
                                rsql.ShowDialog();
                                rsql.Dispose();
                                rsql = null;
                            }


                        }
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
        /// The panel Tag gets the query's list of PanQuery entries, which every load method and the
        /// edit handler read. Variants other than "calendar", "tasks" and "hometasks" leave the
        /// panel empty.
        /// </summary>
        private void CreateMyTasksPanel(cObject.PanQuery qry_loc)
        {
            /************************************
            * Create the parentheader (toplabel):
            * **********************************/
            this.homeitemheader = new cJTLabel();
            this.homeitemheader.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.homeitemheader.Height = 40;
            this.homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
            this.homeitemheader.Text = " " + usr_qry.QueryName;

            /***********************************
            * Create the parentpanel (mainpanel):
            * **********************************/
            this.homeitempanel = new cJTPanelControl();
            this.homeitempanel.Tag = usr_qry.QryList;
            this.homeitempanel.Padding = new Padding(10);
            this.homeitempanel.AutoScroll = true;

            /*********************
            * Get data for the mainpanel:
            * ******************/
            if (s_paneltype == "calendar")
                GetCalendarTasks();

            else if (s_paneltype == "tasks" || s_paneltype == "hometasks")
                GetMyTasks();
        }

        /// <summary>
        /// Only selection changes, status-bar updates and "GetFromListGrid" reach subscribers;
        /// "ListNodeUpdated" and other types are dropped. The event arguments must be cJTEventArgs.
        /// </summary>
        private void mytasks_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (bt != null)
            {
                cJTEventArgs ce = (cJTEventArgs)e;
                
                if (ce.EventType == "ListSelectionChanged" || ce.EventType == "ListSelectedUpdateStatusBar" || ce.EventType == "GetFromListGrid")
                    bt(sender, e);
                else if (ce.EventType == "ListNodeUpdated")
                {
                }
            }
        }


        /// <summary>
        /// Performs events related to the panel
        /// </summary>
        /// <param name="s_event">The event to be performed</param>
        public override void PerformEvent(string s_event)
        {
            // "Save" writes the grid only when SaveChanges answers "Save", and returns either way
            // so it is never passed on.
            if (s_event == "Save" && task_grid != null)
            {
                if (task_grid.SaveChanges() == "Save")
                    task_grid.Save();
                return;
            }

            // Other events go to the grid when rows are selected; otherwise a cJTEvent built for
            // this panel handles them.
            if (this.task_grid != null && this.task_grid.SelectedRowsCount > 0)
            {
                this.task_grid.ViewJTItem(s_event);
            }
            else
            {
                cJTEvent jte = new cJTEvent(this.activeconn, this);
                jte.PerformEvent(s_event);

            }
        }

        /// <summary>
        /// Updates the panel. Used when updating the values in the panel.
        /// </summary>
        public override void UpdatePanel(string s_event, string s_param, cDBConn conn)
        {
            // The arguments are ignored, and the panel reloads according to the current variant,
            // which an EditHomeItem change may have set to "tasks".
            if (s_paneltype == "calendar")
                GetCalendarTasks();

            else if (s_paneltype == "tasks" || s_paneltype == "hometasks")
                GetMyTasks();
        }


        /// <summary>
        /// The name of the control.
        /// </summary>
        public override string Name
        {
            get
            {
                // Only the exact value "Calendar" gives that name; otherwise the name is "Tasks"
                // followed by the ObjectID, so ObjectID 42 gives "Tasks42".
                if (this.s_paneltype == "Calendar")
                    return "Calendar";
                else
                    return "Tasks" + this.usr_qry.ObjectID.ToString();
            }
        }

        /// <summary>
        /// Panel with combined gridcontrols
        /// </summary>
        /// <param name="conn">Active connection</param>
        /// <param name="qry">The query connected to this control</param>
        public cJTTaskPanelControl(cDBConn conn, cUserQuery qry, cObject.PanQuery qry_loc_in)
        {
            // qry_loc must be stored first because the variant comes from its tablename. All
            // fields are set before CreateMyTasksPanel reads them.
            this.qry_loc = qry_loc_in;
            this.activeconn = conn;
            this.s_paneltype = qry_loc.tablename;
            this.usr_qry = qry;
            
            CreateMyTasksPanel(qry_loc);
        }


        /// <summary>
        /// A small modal form for choosing a list and an optional width. Setting DialogResult in
        /// the button handlers closes the modal form and passes the result back to ShowDialog.
        /// </summary>
        private class ChooseDataList : DevExpress.XtraEditors.XtraForm
        {
            cJTLookUpEdit com_list;
            cJTTextEdit txb_w;

            /// <summary>
            /// The chosen value
            /// </summary>
            public string ChosenValue
            {
                get
                {
                    // Returns the selected list's id as text, or an empty string when nothing is
                    // selected.
                    if (com_list != null && com_list.EditValue != null)
                        return com_list.EditValue.ToString();
                    return "";
                }

            }

            public int ChosenWidth
            {
                get
                {
                    // An empty box gives 0, which tells the caller to leave the width unchanged.
                    if (txb_w != null && txb_w.EditValue != null)
                        return cFunctions.ObjectIdToInt(txb_w.EditValue.ToString());
                    return 0;
                }

            }

            public ChooseDataList()
            {
                this.StartPosition = FormStartPosition.CenterParent;

                this.Size = new Size(530, 180);

                // Offers lists with indeks 801 to 999 or above 1000000000. Each shows its name in
                // the user's language column, ordered by that name.
                string s_sql = "select to_char(indeks), navn_" + JTLib.cStartData.LangSuffix + " from brukersporringer where (indeks > 800 and indeks < 1000) or indeks > 1000000000 order by 2";
                this.com_list = new cJTLookUpEdit(cActiveConn.ActiveConn, s_sql);
                this.com_list.Location = new Point(100, 30);
                this.com_list.Width = 400;
                this.Controls.Add(this.com_list);

                cJTLabel lal_lis = new cJTLabel();
                lal_lis.Location = new Point(10, 30);
                lal_lis.Width = 85;
                lal_lis.Text = cJTApplicationText.GetUserMessage("MList");
                this.Controls.Add(lal_lis);

                cJTLabel lal_wid = new cJTLabel();
                lal_wid.Location = new Point(10, 60);
                lal_wid.Width = 85;
                lal_wid.Text = cJTApplicationText.GetUserMessage("WIDTHDLIST");
                this.Controls.Add(lal_wid);

                this.txb_w = new cJTTextEdit();
                this.txb_w.Location = new Point(100, 60);
                this.txb_w.Width = 100;
                this.Controls.Add(this.txb_w);

                cJTButton btn_ok = new cJTButton();
                btn_ok.Text = cJTApplicationText.GetUserMessage("OK");
                btn_ok.Size = new Size(100, 25);
                btn_ok.Location = new Point(100, 90);
                btn_ok.Click += new System.EventHandler(this.btn_ok_Click);

                cJTButton btn_cancel = new cJTButton();
                btn_cancel.Text = cJTApplicationText.GetUserMessage("CANCEL");
                btn_cancel.Size = new Size(100, 25);
                btn_cancel.Location = new Point(300, 90);
                btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
                this.Controls.Add(btn_cancel);

                this.Controls.Add(btn_ok);
            }

            private void btn_cancel_Click(object sender, System.EventArgs e)
            {
                DialogResult = DialogResult.Cancel;
            }

            private void btn_ok_Click(object sender, System.EventArgs e)
            {
                DialogResult = DialogResult.OK;
            }

        }

    }
}
