/*
 * Shows the database records linked to one CAD drawing in tabbed grids and keeps their checkbox
 * marks in step with the selection in the drawing. The constructor builds a single DataSet, the
 * tab pages and a grid per page, all sharing that DataSet. DrawingChanged empties every table and
 * mark set, switches the visible tabs for the new module, and calls UpdateList to reload rows for
 * the drawing's file id. Ticking a checkbox in a grid records the row index and raises
 * jtupdatedrawing with the row's CAD handle; AddToSelection goes the other way, from drawing
 * handles to marked rows. ClearSelection undoes the marks, and Save writes room edits back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using GaldeVik;

using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;

using FDVLib;
using FDVSQL;
using FDVSQL.Renhold;
using FDVSQL.Objektklasser;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix
{

    /// <summary>
    /// Event data for jtupdatedrawing, describing one checkbox change so the drawing can mark or
    /// unmark the matching CAD object.
    /// </summary>
    public class MarkedObjectsChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Data-source row index from GetDataSourceRowIndex, not a visible grid position; which
        /// table it points into depends on the handler that raised the event.
        /// </summary>
        public int      DSIndex;
        /// <summary>
        /// The checkbox's Checked state at the moment of the change; true means the object should
        /// now be marked in the drawing.
        /// </summary>
        public bool     AddMark;
        /// <summary>
        /// Text of the row's cad_object_handle column; a DBNull value becomes an empty string
        /// through ToString.
        /// </summary>
        public string   CadHandle;

        public MarkedObjectsChangedEventArgs(int i_ds, bool b_add, string s_handle)
        {
            DSIndex     = i_ds;
            AddMark     = b_add;
            CadHandle   = s_handle;
        }
    }

//-------------------------------------------------------------------------------
//
//       cJTCadContent
//
//-------------------------------------------------------------------------------
    public class cJTCadContent : cJTPanelControl
    {
        /// <summary>
        /// Four tab pages; SetTabPages decides which of them are visible for the current module.
        /// </summary>
        private cJTXtraTabPage 	tab_room;
        private cJTXtraTabPage 	tab_tasks;
        private cJTXtraTabPage 	tab_proland;
        private cJTXtraTabPage 	tab_probld;
        /// <summary>
        /// One grid per tab page, each bound to the shared _DataModel under its own layout name.
        /// </summary>
        private cJTDetailGridControl 	gridrooms;
        private cJTDetailGridControl 	gridprolands;
        private cJTDetailGridControl 	gridproblds;
        private cJTDetailGridControl 	gridtasks;
        private cJTXtraTabControl 	tabc;
        /// <summary>
        /// Marked-row sets, one per table, with the row index stored as both key and value: p for
        /// proland, b for probld, r for probldrom rooms, u for utstyr, t for ccromservice, as the
        /// handlers and ClearSelection pair them.
        /// </summary>
        private Hashtable	 		ht_markedrows_p;
        private Hashtable	 		ht_markedrows_b;
        private Hashtable	 		ht_markedrows_r;
        private Hashtable	 		ht_markedrows_u;
        private Hashtable	 		ht_markedrows_t;       
        /// <summary>
        /// Shortcuts to tables inside _DataModel; dtequip stays null until UpdateList finds utstyr
        /// rows, so every use checks it for null first.
        /// </summary>
        private DataTable	 		dtrooms;
        private DataTable	 		dtproland;
        private DataTable	 		dtprobld;
        private DataTable	 		dtequip;
        private DataTable	 		dtcpro;
        private cNodeType			callingnode; 
        /// <summary>
        /// One DataSet shared by reference with every grid and filled by UpdateList; the table
        /// names here must match those passed to GetDataSet.
        /// </summary>
        private DataSet 			_DataModel;
        /// <summary>
        /// Holds "CPRO", "PRO" or "FLOOR"; it selects the visible tabs and whether UpdateList loads
        /// cleaning tasks.
        /// </summary>
        private string 				s_shownmodule;
        /// <summary>
        /// Raised with MarkedObjectsChangedEventArgs when the user toggles a checkbox in the rooms,
        /// land or buildings grid.
        /// </summary>
        public event EventHandler jtupdatedrawing;
//---------------------------------------------------
        protected void reCheckBox_QueryCheckStateByValue(Object sender, QueryCheckStateByValueEventArgs e) 
        {
            string s_checked; //possible String representations of "Checked"
            if (e.Value != null)
                s_checked = e.Value.ToString();
            else
                s_checked = "";
 
            if (s_checked == "-1" || s_checked == "1" || s_checked == "j" || s_checked == "J")
               e.CheckState = System.Windows.Forms.CheckState.Checked;
            else
               e.CheckState = System.Windows.Forms.CheckState.Unchecked;
            // Handled makes the editor use this state instead of its own value conversion.
            e.Handled = true;
        }

        /// <summary>
        /// The reverse conversion, chosen by the editor's Tag: a Tag starting "CHECKBOXN2" stores
        /// 1, one starting "CHECKBOXN" stores -1, and any other stores "J".
        /// </summary>
        protected void reCheckBox_QueryValueByCheckState(Object sender, QueryValueByCheckStateEventArgs e)
        {
            CheckEdit found_edit = sender as CheckEdit;
            CheckState currstate = e.CheckState;

            switch (currstate)
            {
                case CheckState.Checked:
                    // The "CHECKBOXN2" test must come first, because that Tag also starts with
                    // "CHECKBOXN" and would otherwise store -1.
                    if (found_edit.Properties != null && found_edit.Properties.Tag != null && found_edit.Properties.Tag.ToString().StartsWith("CHECKBOXN2"))
                        e.Value = 1;
                    else if (found_edit.Properties != null && found_edit.Properties.Tag != null && found_edit.Properties.Tag.ToString().StartsWith("CHECKBOXN"))
                        e.Value = -1;
                    else 
                        e.Value = "J";
                    break;
                // Unchecked and Indeterminate both store DBNull, so clearing a box empties the
                // column instead of writing a false value.
                default:
                    e.Value = DBNull.Value;
                    break;
            }
            e.Handled = true;
        }
//---------------------------------------------------
        public cJTCadContent(DatabaseHandler conn, cNodeType jtnode)
        {
            this.callingnode    = jtnode;

            ht_markedrows_p     = new Hashtable();
            ht_markedrows_b     = new Hashtable();
            ht_markedrows_r     = new Hashtable();
            ht_markedrows_u     = new Hashtable();
            ht_markedrows_t     = new Hashtable();
            _DataModel = new DataSet();
            // On top of the columns from CreateDataTable, rooms get a checkbox column for marking
            // and a ka column, which UpdateList's query fills as bta - nta.
            _DataModel.Tables.Add( HelpClasses.CreateDataTable("probldrom") );
            _DataModel.Tables["probldrom"].Columns.Add( new DataColumn("checkbox", typeof(System.String)));
            _DataModel.Tables["probldrom"].Columns.Add(new DataColumn("ka", typeof(System.Double)));
            dtrooms = _DataModel.Tables["probldrom"];
            
            // The land table gets extra text columns for display names in addition to those from
            // CreateDataTable.
            dtproland = HelpClasses.CreateDataTable("proland");
            _DataModel.Tables.Add( dtproland );
            dtproland.Columns.Add(new DataColumn("checkbox", typeof(System.String)));
            dtproland.Columns.Add(new DataColumn("pro_name", typeof(System.String)));
            dtproland.Columns.Add(new DataColumn("prolandgroup_name", typeof(System.String)));
            dtproland.Columns.Add(new DataColumn("land_property_status_code_name", typeof(System.String)));
            dtproland.Columns.Add(new DataColumn("prolandtype_name", typeof(System.String)));
            dtproland.Columns.Add(new DataColumn("protown_name", typeof(System.String)));

            dtprobld = HelpClasses.CreateDataTable("probld");
            _DataModel.Tables.Add( dtprobld );
            dtprobld.Columns.Add(new DataColumn("checkbox", typeof(System.String)));

            tabc = new cJTXtraTabControl();
            tabc.Dock = DockStyle.Fill;

            // The task table gets a cad_object_handle column so AddToSelection can match tasks to
            // drawing handles; UpdateList's query supplies it through a subselect on probldrom.
            _DataModel.Tables.Add(HelpClasses.CreateDataTable("ccromservice"));
            _DataModel.Tables["ccromservice"].Columns.Add(new DataColumn("checkbox", typeof(System.String)));
            _DataModel.Tables["ccromservice"].Columns.Add(new DataColumn("astcls_name", typeof(System.String)));
            _DataModel.Tables["ccromservice"].Columns.Add(new DataColumn("astclstype_name", typeof(System.String)));
            _DataModel.Tables["ccromservice"].Columns.Add(new DataColumn("probldromfc_name", typeof(System.String)));
            _DataModel.Tables["ccromservice"].Columns.Add(new DataColumn("ccmod_factor_pct", typeof(System.Double)));
            _DataModel.Tables["ccromservice"].Columns.Add(new DataColumn("room_name", typeof(System.String)));
            _DataModel.Tables["ccromservice"].Columns.Add(new DataColumn("cad_object_handle", typeof(System.String)));

            dtcpro = _DataModel.Tables["ccromservice"];
            // Tabs are added in the order tasks, rooms, land, buildings, each with the same Name
            // and Text.
            this.tab_tasks = new cJTXtraTabPage();
            this.tab_tasks.Name = "Renholdsoppgaver";
            this.tab_tasks.Text = "Renholdsoppgaver";
            this.tabc.TabPages.Add(tab_tasks);

            this.tab_room = new cJTXtraTabPage();
            this.tab_room.Text = "Rom";
            this.tab_room.Name = "Rom";
            this.tabc.TabPages.Add(tab_room);

            this.tab_proland = new cJTXtraTabPage();
            this.tab_proland.Text = "Utearealer";
            this.tab_proland.Name = "Utearealer";
            this.tabc.TabPages.Add(tab_proland);

            this.tab_probld = new cJTXtraTabPage();
            this.tab_probld.Text = "Bygninger";
            this.tab_probld.Name = "Bygninger";
            this.tabc.TabPages.Add(tab_probld);

            // CPROCADPLAN maps to CPRO, CADPLAN_PRO and PRO both map to PRO, and any other
            // category falls back to FLOOR.
            if (jtnode.ObjectCategory == "CPROCADPLAN")
                s_shownmodule = "CPRO";
            else if (jtnode.ObjectCategory == "CADPLAN_PRO")
                s_shownmodule = "PRO";
            else if (jtnode.ObjectCategory == "PRO")
                s_shownmodule = "PRO";
            else
                s_shownmodule = "FLOOR";

            SetTabPages(s_shownmodule);

            XtraUserControl tasktabpage = new XtraUserControl();
            // Toolbar clicks on the task grid go to gridtasks_jttoolbarclicked. The grid has no
            // checkbox handler, so ht_markedrows_t is filled only by AddToSelection.
            this.gridtasks = new cJTDetailGridControl(ref _DataModel, "CCROMSERVICE", ref tasktabpage, null, true, false); 
            this.gridtasks.HandleToolbarEvent = false;
            this.gridtasks.jttoolbarclicked += new EventHandler(gridtasks_jttoolbarclicked);
            this.gridtasks.MultiSelect = true;
            tasktabpage.Dock = DockStyle.Fill;
            this.tab_tasks.Controls.Add(tasktabpage);

            // Rom
            XtraUserControl roomtabpage = new XtraUserControl();
            // Room checkbox changes are routed to reCheckBox_CheckedChangedRooms; the auto-filter
            // row lets the user narrow the list, which is why handlers convert to data-source
            // indexes.
            this.gridrooms = new cJTDetailGridControl(ref _DataModel, "PROBLDROMCAD", ref roomtabpage, null, false, false); 
            this.gridrooms.jtcheckboxchanged += new EventHandler(this.reCheckBox_CheckedChangedRooms);
            this.gridrooms.MultiSelect = true;
            this.gridrooms.ShowGridAutoFilterRow = true;
            roomtabpage.Dock = DockStyle.Fill;
            this.tab_room.Controls.Add(roomtabpage);

            // Utearealer
            XtraUserControl prolandtabpage = new XtraUserControl();
            this.gridprolands = new cJTDetailGridControl(ref _DataModel, "PROLANDCAD", ref prolandtabpage, null, false, false);
            this.gridprolands.jtcheckboxchanged += new EventHandler(this.reCheckBox_CheckedChangedProlands);
            this.gridprolands.MultiSelect = true;
            this.gridprolands.ShowGridAutoFilterRow = true;
            prolandtabpage.Dock = DockStyle.Fill;
            this.tab_proland.Controls.Add(prolandtabpage);

            // Bygninger
            XtraUserControl probldtabpage = new XtraUserControl();
            this.gridproblds = new cJTDetailGridControl(ref _DataModel, "PROBLDCAD", ref probldtabpage, null, false, false);
            this.gridproblds.jtcheckboxchanged += new EventHandler(this.Gridproblds_jtcheckboxchanged);
            this.gridproblds.MultiSelect = true;
            this.gridproblds.ShowGridAutoFilterRow = true;
            probldtabpage.Dock = DockStyle.Fill;
            this.tab_probld.Controls.Add(probldtabpage);
            // The tab control is added last and fills the whole panel.
            this.Controls.Add(this.tabc);
        }

        /// <summary>
        /// CPRO shows tasks and rooms, PRO shows land and buildings, and anything else shows only
        /// rooms and stores "FLOOR" whatever text was passed, so a null module ends up as FLOOR.
        /// </summary>
        private void SetTabPages(string newModule)
        {
            if (newModule == "CPRO")
            {
                s_shownmodule = newModule;
                tab_tasks.PageVisible = true;
                tab_proland.PageVisible = false;
                tab_probld.PageVisible = false;
                tab_room.PageVisible = true;
            }
            else if (newModule == "PRO")
            {
                s_shownmodule = newModule;
                
                tab_tasks.PageVisible = false;
                tab_proland.PageVisible = true;
                tab_probld.PageVisible = true;
                tab_room.PageVisible = false;
            }
            else
            {
                s_shownmodule = "FLOOR";
                
                tab_tasks.PageVisible = false;
                tab_proland.PageVisible = false;
                tab_probld.PageVisible = false;
                tab_room.PageVisible = true;
            }
        }

        /// <summary>
        /// For any event type starting with "Get", builds a PROBLDROM node from the first selected
        /// task row and passes it on through cJTEvent. With probld_code "B1" and probldrom_code
        /// "101" the node code is "B1-&gt;101"; rows with either code empty are ignored.
        /// </summary>
        private void gridtasks_jttoolbarclicked(object sender, EventArgs e)
        {
            // Direct cast: the event data must be a cJTEventArgs.
            cJTEventArgs eve = (cJTEventArgs)e;
            if (eve.EventType.StartsWith("Get"))
            {   // lag node for bygningsrom
            DataRow r = gridtasks.FirstSelectedRowNode.NodeRow;
            if (r != null && r["probld_code"].ToString().Length > 0 && r["probldrom_code"].ToString().Length > 0)
            {
            cNodeType tmpnode = new cNodeType();
            tmpnode.NodeCode = r["probld_code"].ToString() + "->" + r["probldrom_code"].ToString();
            tmpnode.ObjectCategory = "PROBLDROM";

            ArrayList NodeStack = new ArrayList();
            NodeStack.Add(tmpnode);

            cJTEvent ShowHelpEvent = new cJTEvent();
            ShowHelpEvent.PerformEvent("Get", NodeStack);
            }
            }
        }

        /// <summary>
        /// The grid's selected row is turned into a data-source index so it addresses dtrooms.Rows
        /// correctly even when the grid is sorted or filtered; -1 means no row and nothing happens.
        /// The index is then added to or removed from ht_markedrows_r before the drawing is told.
        /// </summary>
        private void reCheckBox_CheckedChangedRooms(object sender, EventArgs e)
        {
            int i_row = gridrooms.MainView.GetDataSourceRowIndex(gridrooms.FirstSelectedRowIndex);
            if (i_row > -1)
            {
                CheckEdit found_cb = (CheckEdit)sender;
                if (found_cb.Checked)
                {
                    // The ContainsKey guard is needed because Hashtable.Add throws on a duplicate
                    // key.
                    if (!ht_markedrows_r.ContainsKey(i_row))
                        ht_markedrows_r.Add(i_row, i_row);
                }
                else
                {
                    if (ht_markedrows_r.ContainsKey(i_row))
                        ht_markedrows_r.Remove(i_row); 
                }
                // få tak i noko som identifiserer autocad-linja
                if (dtrooms != null)
                {
                    // The data-source index is used directly as the dtrooms row index to read the
                    // handle.
                    string s_handle = dtrooms.Rows[i_row]["cad_object_handle"].ToString();
                    if (jtupdatedrawing != null)
                        jtupdatedrawing(sender, new MarkedObjectsChangedEventArgs(i_row, found_cb.Checked, s_handle));
                }

            }
        }

        /// <summary>
        /// Same flow as the room handler, for land rows, ht_markedrows_p and dtproland.
        /// </summary>
        private void reCheckBox_CheckedChangedProlands(object sender, EventArgs e)
        {
            int i_row = gridprolands.MainView.GetDataSourceRowIndex(gridprolands.FirstSelectedRowIndex);
            if (i_row > -1)
            {
                CheckEdit found_cb = (CheckEdit)sender;
                if (found_cb.Checked)
                {
                    if (!ht_markedrows_p.ContainsKey(i_row))
                        ht_markedrows_p.Add(i_row, i_row);
                }
                else
                {
                    if (ht_markedrows_p.ContainsKey(i_row))
                        ht_markedrows_p.Remove(i_row); 
                }
                // få tak i noko som identifiserer autocad-linja
                if (dtproland != null)
                {
                    string s_handle = dtproland.Rows[i_row]["cad_object_handle"].ToString();
                    if (jtupdatedrawing != null)
                        jtupdatedrawing(sender, new MarkedObjectsChangedEventArgs(i_row, found_cb.Checked, s_handle));
                }
            }
        }

        /// <summary>
        /// Same flow as the room handler, for building rows, ht_markedrows_b and dtprobld.
        /// </summary>
        private void Gridproblds_jtcheckboxchanged(object sender, EventArgs e)
        {
            int i_row = gridproblds.MainView.GetDataSourceRowIndex(gridproblds.FirstSelectedRowIndex);
            if (i_row > -1)
            {
                CheckEdit found_cb = (CheckEdit)sender;
                if (found_cb.Checked)
                {
                    if (!ht_markedrows_b.ContainsKey(i_row))
                        ht_markedrows_b.Add(i_row, i_row);
                }
                else
                {
                    if (ht_markedrows_b.ContainsKey(i_row))
                        ht_markedrows_b.Remove(i_row); 
                }
                // få tak i noko som identifiserer autocad-linja
                if (dtprobld != null)
                {
                    string s_handle = dtprobld.Rows[i_row]["cad_object_handle"].ToString();
                    if (jtupdatedrawing != null)
                        jtupdatedrawing(sender, new MarkedObjectsChangedEventArgs(i_row, found_cb.Checked, s_handle));
                }
            }
        }

        /// <summary>
        /// Clears every table together with its mark set, since stored row indexes would otherwise
        /// point at rows of the old drawing. EventParameter carries the file id and EventParameter2
        /// the module; the tabs are only switched when the module differs, and then the lists are
        /// reloaded.
        /// </summary>
        public void DrawingChanged(EventArgs ev_args)
        {
            if (dtproland != null) 
            {
                dtproland.Clear();
                ht_markedrows_p.Clear(); 
            }
            if (dtprobld != null) 
            {
                dtprobld.Clear();
                ht_markedrows_b.Clear(); 
            }
            if (dtrooms != null) 
            {
                dtrooms.Clear(); 
                ht_markedrows_r.Clear();
            }
            if (dtequip != null)
            {
                dtequip.Clear();
                ht_markedrows_u.Clear();
            }
            if (dtcpro != null)
            {
                dtcpro.Clear();
                ht_markedrows_t.Clear();
            }
            // Direct casts: the event data must be a cJTEventArgs.
            string s_file_ref = ((cJTEventArgs)ev_args).EventParameter;
            string s_new_module = ((cJTEventArgs)ev_args).EventParameter2;
            if (this.s_shownmodule != null && this.s_shownmodule != s_new_module)
            {
                SetTabPages(s_new_module);
                s_shownmodule = s_new_module;
            }
            UpdateList(s_file_ref);
        }

        /// <summary>
        /// Clears the whole DataSet, then for each link type runs a count query and loads the rows
        /// only when the count is above zero. A file id that is not a number returns after the
        /// clear, leaving all grids empty.
        /// </summary>
        public void UpdateList(string s_file_id)
        {
            string s_res = "OK";
            try
            {
                _DataModel.Clear();
                long l_file_id;
                if (!long.TryParse(s_file_id, out l_file_id))
                    return;
                // Rebuilding the text from the parsed long means only a canonical integer goes
                // into the queries; " 0042" becomes "42".
                s_file_id = l_file_id.ToString();
                string s_sql = "";
                // Tasks are loaded only in the CPRO module and only when some floor links to this
                // drawing. The shared select is rewritten to pull cad_object_handle from the
                // matching room and is joined through probldrom and probldfloor.
                if (s_shownmodule == "CPRO" && HelpClasses.GetDBInt("select count(*) from probldfloor where fm_fsdraw_id = " + s_file_id) > 0)
                {
                    // ccromservice er koblet til probldrom som er koblet til fsdraw
                    s_sql = Renholdsoppgave.select_ccromservice.Replace("from ccromservice", ", (select r.cad_object_handle from probldrom r where r.probld_code = cc.probld_code and r.probldrom_code = cc.probldrom_code) as cad_object_handle from ccromservice") +
                        " inner join probldrom r on r.probld_code = cc.probld_code and r.probldrom_code = cc.probldrom_code " +
                        " inner join probldfloor f on r.probldfloor_code = f.probldfloor_code " +
                        " where r.cad_object_handle is not null and r.probld_code = f.probld_code and f.fm_fsdraw_id = " + s_file_id;

                    // GetDataSet returns "OK" or an error text; any other text becomes a
                    // DatabaseException, which skips the remaining loads and is shown to the user
                    // below.
                    s_res = ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "ccromservice", s_sql);
                    if (s_res != "OK")
                        throw new DatabaseException(s_res);
                }
                if (HelpClasses.GetDBInt("select count(*) from probldfloor where fm_fsdraw_id = " + s_file_id) > 0)
                {    // probldrom er koblet til fsdraw indirekte via probldfloor og bygg probld
                    // Only rooms with a CAD handle are loaded; ka is bta - nta, so bta 120 and nta
                    // 100 give ka 20.
                    s_sql = "select r.*, r.bta - r.nta as ka from probldrom r, probldfloor f " +
                    "where r.cad_object_handle is not null and r.probld_code = f.probld_code " +
                    " and r.probldfloor_code = f.probldfloor_code " +
                    " and f.fm_fsdraw_id = " + s_file_id;
                    s_res = ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "probldrom", s_sql);
                    if (s_res != "OK")
                        throw new DatabaseException(s_res);
                }
                // Land and buildings are loaded together whenever a pro row links to this drawing.
                if (HelpClasses.GetDBInt("select count(*) from pro where fm_fsdraw_id = " + s_file_id) > 0)
                {    // proland er koblet til pro som er koblet til fsdraw
                    s_sql = UteAnlegg.prolandFields + 
                    " from proland where exists (select 1 from pro where pro.pro_code = proland.pro_code and pro.fm_fsdraw_id = " + s_file_id + ")";
                    s_sql = cJTGetDataLists.ReplaceSQLText(ActiveDatabase.DatabaseHandler, s_sql, null, null, null, null); // erstatter init.ora ID tekster

                    s_res = ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "proland", s_sql);
                    if (s_res != "OK")
                        throw new DatabaseException(s_res);

                    // probld er koblet til pro som er koblet til fsdraw
                    s_sql = "select probld.*, bta - nta as ka, p_rom + s_rom as bra, get_acc_bta_for_building(probld_code) as acc_bta, get_acc_nta_for_building(probld_code) as acc_nta, get_acc_p_rom_for_building(probld_code) as acc_p_rom, get_acc_s_rom_for_building(probld_code) as acc_s_rom, get_acc_ka_for_building(probld_code) as acc_ka, get_acc_bra_for_building(probld_code) as acc_bra from probld where exists (select 1 from pro where pro.pro_code = probld.pro_code and pro.fm_fsdraw_id = " + s_file_id + ")";

                    // The building query derives ka as bta - nta and bra as p_rom + s_rom, plus
                    // accumulated figures from database functions.
                    s_res = ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "probld", s_sql);
                    if (s_res != "OK")
                        throw new DatabaseException(s_res);
                }
                if (HelpClasses.GetDBInt("select count(*) from utstyr where fm_fsdraw_id = " + s_file_id) > 0)
                {    // utstyr er knyttet til autocadlinjer via fsdraw_id
                    s_sql = "select * from utstyr where cad_object_handle is not null and fm_fsdraw_id = " + s_file_id;
                    s_res = ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "utstyr", s_sql);
                    if (s_res != "OK")
                        throw new DatabaseException(s_res);
                    // dtequip is assigned only here, after the load; AddToSelection marks it only
                    // if the loaded table has a checkbox column.
                    dtequip = _DataModel.Tables["utstyr"];
                }
            }
            catch (DatabaseException exc)
            {
                cUserMessage.ShowMessage(exc.DatabaseMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }

        }

        /// <summary>
        /// Commits pending edits, then runs delete, insert and update on probldrom in that order,
        /// stopping at the first result that is not "OK". Returns true only when all three succeed;
        /// errors become false without a message.
        /// </summary>
        public bool Save()
        {
            string s_res = "OK";
            try
            {
                if (gridrooms != null)
                {
                    // CloseEditor and UpdateCurrentRow push a value still being edited into its
                    // DataRow; without them the last edit would be missing from the save.
                    gridrooms.MainView.CloseEditor();
                    gridrooms.MainView.UpdateCurrentRow();
                }
                if (gridtasks != null)
                {
                    gridtasks.MainView.CloseEditor();
                    gridtasks.MainView.UpdateCurrentRow();
                }

                // The checkbox column, added by the constructor for marking, is passed in the
                // exclusion list of each call.
                s_res = HelpClasses.DeleteFromTable(_DataModel, "probldrom", "probldrom", null, new List<string>() { "checkbox" });
                if (s_res != "OK")
                    throw new DatabaseException(s_res);
                s_res = HelpClasses.InsertIntoTable(_DataModel, "probldrom", "probldrom", null, new List<string>() { "checkbox" });
                if (s_res != "OK")
                    throw new DatabaseException(s_res);
                s_res = HelpClasses.UpdateTable(_DataModel, "probldrom", "probldrom", null, new List<string>() { "checkbox" });
                if (s_res != "OK")
                    throw new DatabaseException(s_res);
            }
            catch (DatabaseException exc)
            {
                s_res = exc.DatabaseMessage;
            }
            catch (Exception exc)
            {
                s_res = exc.Message;
            }
            return (s_res == "OK");
        }

    //---------------------------------------------------
        public void AddToSelection(CadViewerSelectionEventArgs e)
        {
            if (e.EntityKeys.Count > 0)
            {
                if (e.AddToSelection == false)
                    ClearSelection();

                ArrayList ht_m_ActiveObjectIndex = new ArrayList();
                if (this.dtrooms != null && dtrooms.Columns.Contains("checkbox"))
                    for (int i_h = 0; i_h < e.EntityKeys.Count; i_h++)
                    {
                        // The handle is quoted in single quotes to form a DataTable.Select filter.
                        DataRow[] foundRows = dtrooms.Select("cad_object_handle='" + e.EntityKeys[i_h].Handle + "'");
                        if (foundRows.Length > 0)
                        {
                            for (int i_r = 0; i_r < foundRows.Length; i_r++)
                            {
                                // The position in Rows is the same kind of index the checkbox
                                // handlers store, so both paths share one mark set.
                                int i_rowindex = dtrooms.Rows.IndexOf(foundRows[i_r]);
                                ht_m_ActiveObjectIndex.Add(i_rowindex);
                            }
                        }
                    }
                if (ht_m_ActiveObjectIndex.Count > 0)
                    for (int i_c = 0; i_c < ht_m_ActiveObjectIndex.Count; i_c++)
                    {
                        // "J" reads back as Checked through reCheckBox_QueryCheckStateByValue.
                        dtrooms.Rows[(int)ht_m_ActiveObjectIndex[i_c]]["checkbox"] = "J";
                        // A row matched by two handles, or already marked, is recorded once thanks
                        // to the ContainsKey guard.
                        if (!ht_markedrows_r.ContainsKey(ht_m_ActiveObjectIndex[i_c]))
                            ht_markedrows_r.Add(ht_m_ActiveObjectIndex[i_c], ht_m_ActiveObjectIndex[i_c]);
                    }
                // The index list is reused, so it is cleared between tables; otherwise room
                // indexes would be applied to land rows.
                ht_m_ActiveObjectIndex.Clear();

                if (this.dtproland != null && dtproland.Columns.Contains("checkbox"))
                    for (int i_h = 0; i_h < e.EntityKeys.Count; i_h++)
                    {
                        string s_dt_sel = "cad_object_handle='" + e.EntityKeys[i_h].Handle + "'";
                        DataRow[] foundRows = dtproland.Select(s_dt_sel);
                        if (foundRows.Length > 0)
                        {
                            for (int i_r = 0; i_r < foundRows.Length; i_r++)
                            {
                                int i_rowindex = dtproland.Rows.IndexOf(foundRows[i_r]);
                                ht_m_ActiveObjectIndex.Add(i_rowindex);
                            }
                        }
                    }
                if (ht_m_ActiveObjectIndex.Count > 0)
                    for (int i_c = 0; i_c < ht_m_ActiveObjectIndex.Count; i_c++)
                    {
                        dtproland.Rows[(int)ht_m_ActiveObjectIndex[i_c]]["checkbox"] = "J";
                        if (!ht_markedrows_p.ContainsKey(ht_m_ActiveObjectIndex[i_c]))
                            ht_markedrows_p.Add(ht_m_ActiveObjectIndex[i_c], ht_m_ActiveObjectIndex[i_c]);
                    }
                ht_m_ActiveObjectIndex.Clear();

                if (this.dtprobld != null && dtprobld.Columns.Contains("checkbox"))
                    for (int i_h = 0; i_h < e.EntityKeys.Count; i_h++)
                    {
                        DataRow[] foundRows = dtprobld.Select("cad_object_handle='" + e.EntityKeys[i_h].Handle + "'");
                        if (foundRows.Length > 0)
                        {
                            for (int i_r = 0; i_r < foundRows.Length; i_r++)
                            {
                                int i_rowindex = dtprobld.Rows.IndexOf(foundRows[i_r]);
                                ht_m_ActiveObjectIndex.Add(i_rowindex);
                            }
                        }
                    }
                if (ht_m_ActiveObjectIndex.Count > 0)
                    for (int i_c = 0; i_c < ht_m_ActiveObjectIndex.Count; i_c++)
                    {
                        dtprobld.Rows[(int)ht_m_ActiveObjectIndex[i_c]]["checkbox"] = "J";
                        if (!ht_markedrows_b.ContainsKey(ht_m_ActiveObjectIndex[i_c]))
                            ht_markedrows_b.Add(ht_m_ActiveObjectIndex[i_c], ht_m_ActiveObjectIndex[i_c]);
                    }
                ht_m_ActiveObjectIndex.Clear();

                // dtequip may still be null when no equipment was loaded for this drawing.
                if (this.dtequip != null && dtequip.Columns.Contains("checkbox"))
                    for (int i_h = 0; i_h < e.EntityKeys.Count; i_h++)
                    {
                        DataRow[] foundRows = dtequip.Select("cad_object_handle='" + e.EntityKeys[i_h].Handle + "'");
                        if (foundRows.Length > 0)
                        {
                            for (int i_r = 0; i_r < foundRows.Length; i_r++)
                            {
                                int i_rowindex = dtequip.Rows.IndexOf(foundRows[i_r]);
                                ht_m_ActiveObjectIndex.Add(i_rowindex);
                            }
                        }
                    }
                if (ht_m_ActiveObjectIndex.Count > 0)
                    for (int i_c = 0; i_c < ht_m_ActiveObjectIndex.Count; i_c++)
                    {
                        dtequip.Rows[(int)ht_m_ActiveObjectIndex[i_c]]["checkbox"] = "J";
                        if (!ht_markedrows_u.ContainsKey(ht_m_ActiveObjectIndex[i_c]))
                            ht_markedrows_u.Add(ht_m_ActiveObjectIndex[i_c], ht_m_ActiveObjectIndex[i_c]);
                    }
                ht_m_ActiveObjectIndex.Clear();

                if (this.dtcpro != null && dtcpro.Columns.Contains("checkbox"))
                    for (int i_h = 0; i_h < e.EntityKeys.Count; i_h++)
                    {
                        DataRow[] foundRows = dtcpro.Select("cad_object_handle='" + e.EntityKeys[i_h].Handle + "'");
                        if (foundRows.Length > 0)
                        {
                            for (int i_r = 0; i_r < foundRows.Length; i_r++)
                            {
                                int i_rowindex = dtcpro.Rows.IndexOf(foundRows[i_r]);
                                ht_m_ActiveObjectIndex.Add(i_rowindex);
                            }
                        }
                    }
                if (ht_m_ActiveObjectIndex.Count > 0)
                    for (int i_c = 0; i_c < ht_m_ActiveObjectIndex.Count; i_c++)
                    {
                        dtcpro.Rows[(int)ht_m_ActiveObjectIndex[i_c]]["checkbox"] = "J";
                        if (!ht_markedrows_t.ContainsKey(ht_m_ActiveObjectIndex[i_c]))
                            ht_markedrows_t.Add(ht_m_ActiveObjectIndex[i_c], ht_m_ActiveObjectIndex[i_c]);
                    }

            }
        }
        /// <summary>
        /// Sets the checkbox of each recorded row to DBNull, which reads as unchecked, and empties
        /// each set. Keys and values are equal, so reading the value gives the row index. Each set
        /// is cleared after its loop, not inside it, because changing a Hashtable during foreach
        /// throws.
        /// </summary>
        public void ClearSelection()
        {
            foreach (int i_r in ht_markedrows_r.Keys)
            {
                dtrooms.Rows[(int)ht_markedrows_r[i_r]]["checkbox"] = DBNull.Value;
            }
            ht_markedrows_r.Clear();
            foreach (int i_p in ht_markedrows_p.Keys)
            {
                dtproland.Rows[(int)ht_markedrows_p[i_p]]["checkbox"] = DBNull.Value;
            }
            ht_markedrows_p.Clear();
            foreach (int i_b in ht_markedrows_b.Keys)
            {
                dtprobld.Rows[(int)ht_markedrows_b[i_b]]["checkbox"] = DBNull.Value;
            }
            ht_markedrows_b.Clear();
            foreach (int i_t in ht_markedrows_t.Keys)
            {
                dtcpro.Rows[(int)ht_markedrows_t[i_t]]["checkbox"] = DBNull.Value;
            }
            ht_markedrows_t.Clear();
            foreach (int i_t in ht_markedrows_u.Keys)
            {
                dtequip.Rows[(int)ht_markedrows_u[i_t]]["checkbox"] = DBNull.Value;
            }
            ht_markedrows_u.Clear();
        }

    }
}
