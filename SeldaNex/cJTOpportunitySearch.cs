/*
 * Combines a search area, a results grid and a small form that logs plant events to table
 * t261planteventlog. Search input comes from the field panel, its lookup combo, the equipment
 * fields or the cSearch control. PerformSearch runs one cDBSearch per stored query item, and every
 * result path ends in lov_grid. Choosing a grid row stores the selected nodes and either raises
 * jtdialogok or closes the dialog with OK. Saving fills a row in the in-memory table built by
 * t261planteventlog_DataSet, and the Save_ helpers configure a command on the shared connection
 * right before each table call.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using JTLib;
using JTDBConn;
using WELDEBEX;
using JTWin32;
using DevExpress.XtraEditors;
using JTUserMessage;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Repository;
using QuadaNix;

namespace SeldaNex
{
    public class cJTOpportunitySearch : cJTRibbonFormWindow
    {

        #region List and other variables created

        /// <summary>
        /// Shared by every query in the form; the Set_ methods register insert, update and delete
        /// commands on it, so they must run just before the matching table call.
        /// </summary>
        JTDBConn.cDBConn activeconn;

        /// <summary>
        /// The search, the event-log link and ctl_search all push their rows into this one grid.
        /// </summary>
        cJTListGrid lov_grid;
        cSearch ctl_search;
        cDetPanel pan_fieldpanel;
        cJTPanelControl jtfields;
        cJTTextEdit txb_event;
        cJTTextEdit txb_downtime;
        cJTMemoEdit txb_desc;
        cJTLookUpEdit com_omst;
        /// <summary>
        /// Holds only the t261planteventlog table; it serves as the buffer for the event being
        /// saved.
        /// </summary>
        DataSet ds_oppdata;
        RadioGroup rgr;
        /// <summary>
        /// Null until a row is chosen; it then holds the grid's SelectedRowNodes.
        /// </summary>
        ArrayList al_nodes;
        /// <summary>
        /// Stays null when the user query has no items; PerformSearch then runs no search and fills
        /// the grid from an empty DataSet.
        /// </summary>
        ArrayList al_searchmodules;
        cJTEquipSearchFields eq_search;
        /// <summary>
        /// Object category for the equipment search fields and SetCombos; only rgr_EditValueChanged
        /// changes it.
        /// </summary>
        string s_objcat = "U";
        string s_LOVType;
        string s_LOVParam;

        #endregion

        #region Event handling

        /// <summary>
        /// When a handler is attached, a selection raises this event and DialogResult is left
        /// unset, so the form stays open.
        /// </summary>
        public event System.EventHandler jtdialogok;

        #endregion

        #region Properties

        /// <summary>
        /// Returns the same list reference as SelectedNodes.
        /// </summary>
        public ArrayList ChosenNodes
        {
            get
            {
                return al_nodes;
            }
        }

        public ArrayList SelectedNodes
        {
            get
            {
                return al_nodes;
            }
        }

        #endregion

        /// <summary>
        /// Uses LOV type "LOVSearch" and no parameter, so no initial PopulateList takes place.
        /// </summary>
        public cJTOpportunitySearch(JTDBConn.cDBConn conn, string s_qryid)
            : this(conn, s_qryid, "LOVSearch", null)
        {
        }

        /// <summary>
        /// The connection is stored before the field panel, user query and lookup are built,
        /// because each of them reads activeconn.
        /// </summary>
        public cJTOpportunitySearch(JTDBConn.cDBConn conn, string s_qryid, string s_LOVType, string s_param)
        {

            // Builds the empty event table so that the first save takes the insert branch.
            ds_oppdata = new DataSet();
            t261planteventlog_DataSet(ref ds_oppdata);

            this.Text = JTLib.cStartData.JTFormTitle;
            this.s_LOVType = s_LOVType;
            this.s_LOVParam = s_param;

            // The ribbon is initialised with the LOV type before any control is added.
            base.InitializeRibbonForm(this.s_LOVType);

            this.activeconn = conn;

            InitializeComponent();

            lov_grid = new cJTListGrid(conn);
            lov_grid.Dock = System.Windows.Forms.DockStyle.Fill;
            lov_grid.SelectObjectList = true;

            // In "EXECUTEWO" mode, grid changes only refresh the ribbon and nothing closes the
            // dialog; in every other mode, a grid selection or Return confirms it.
            if (s_LOVType == "EXECUTEWO")
            {
                lov_grid.jtlistgridupdated += new EventHandler(lov_grid_jtlistgridupdated);
            }
            else
            {
                lov_grid.jtlistgridselected += new EventHandler(lov_grid_jtlistgridselected);
                this.jtdialogenter += new EventHandler(cJTObjectLOV_jtdialogenter);
            }
            // Ribbon clicks are wired in both modes.
            this.jtribbonclicked += new EventHandler(cJTObjectLOV_jtribbonclicked);

            this.Controls.Add(lov_grid);

            jtfields = new cJTPanelControl();
            WELDEBEX.cObject activeobject = null;
            // The panel is built from the upper-cased LOV type; activeobject starts null and is
            // passed by reference.
            pan_fieldpanel = new cDetPanel(activeconn, "Search", false, "Search", s_LOVType.ToUpper(), "1", "SEARCH", "", ref activeobject, false, null, null, null);

            // The panel is wired up only when it produced controls; otherwise eq_search stays
            // null.
            if ((pan_fieldpanel != null) && (pan_fieldpanel.Controls.Count > 0))
            {
                pan_fieldpanel.Dock = System.Windows.Forms.DockStyle.Fill;
                pan_fieldpanel.jtdetpaneldataupdated += new EventHandler(pan_fieldpanel_jtdetpaneldataupdated);

                eq_search = new cJTEquipSearchFields(activeconn, pan_fieldpanel, s_objcat);
                eq_search.jtequipsearch += new EventHandler(eq_search_jtequipsearch);

                if ((pan_fieldpanel.LookupEdits != null) && (pan_fieldpanel.LookupEdits.Count > 0))
                {
                    for (int i = 0; i < pan_fieldpanel.LookupEdits.Count; i++)
                    {

                        Control c_edit = (Control)pan_fieldpanel.LookupEdits[i];

                        // Only the lookup named "OMSTENDIG_K1" starts a search when its value
                        // changes.
                        if (c_edit.Name == "OMSTENDIG_K1")
                        {
                            cJTLookUpEdit alookupedit = (cJTLookUpEdit)c_edit;
                            alookupedit.EditValueChanged += new EventHandler(combo_EditValueChanged);
                        }
                    }
                }
                // Starts the combos with category "U", the same as the default in s_objcat.
                eq_search.SetCombos("U");

            }
            int i_searchwidth = 0;

            // Loads the stored query for s_qryid; each item's fieldvalue goes to cSearch and the
            // item itself is kept for PerformSearch.
            cUserQuery userquery = new cUserQuery(activeconn, s_qryid);

            if (((userquery != null) && (userquery.QryList != null)) && (userquery.QryList.Count > 0))
            {

                ArrayList al_fieldvalues = new ArrayList();
                al_searchmodules = new ArrayList();

                for (int i = 0; i < userquery.QryList.Count; i++)
                {
                    WELDEBEX.cObject.PanQuery userqueryitem = (WELDEBEX.cObject.PanQuery)userquery.QryList[i];
                    al_fieldvalues.Add(userqueryitem.fieldvalue);
                    al_searchmodules.Add(userqueryitem);
                }

                string s_initParam = string.Empty;

                ctl_search = new cSearch(activeconn, cStartData.JTAppType, "LOVSearch", null, al_fieldvalues, s_initParam);

                if (ctl_search != null)
                {
                    ctl_search.jtperformsearch += new EventHandler(ctl_search_jtperformsearch);
                    ctl_search.jtsavedsearchadded += new EventHandler(ctl_search_jtsavedsearchadded);

                    ctl_search.Height = 350;
                    ctl_search.Dock = System.Windows.Forms.DockStyle.Fill;

                    // Add field panel to ctl_search
                    if ((pan_fieldpanel != null) && (pan_fieldpanel.Controls.Count > 0))
                    {
                        // The field panel is placed inside the search control only if that control
                        // has a right panel.
                        if (ctl_search.SearchRightPanel != null)
                        {
                            ctl_search.SearchRightPanel.Controls.Add(pan_fieldpanel);
                        }
                    }

                    ctl_search.SearchHeader = cJTApplicationText.GetUserMessage("LabelSearchJobs");

                    i_searchwidth = ctl_search.Width;
                }
            }

            // A top panel 350 high holds the search control, the log link and the event group.
            PanelControl pnl = new PanelControl();
            pnl.Height = 350;
            pnl.Dock = DockStyle.Top;
            if ((ctl_search != null))
            {
                pnl.Controls.Add(ctl_search);
            }

            // A fixed-width column of 520 on the left of the top panel, holding the 500-wide event
            // group at x 10.
            PanelControl pnl2 = new PanelControl();
            pnl2.Dock = DockStyle.Left;
            pnl2.Height = 200;
            pnl2.Width = 520;

            cJTGroupControl grp_newevent = new cJTGroupControl();
            grp_newevent.Text = cJTApplicationText.GetUserMessage("RegEvent");
            grp_newevent.Location = new Point(10, 10);
            grp_newevent.Size = new Size(500, 290);
            
            
            // Labels sit at x 10 and editors at x 140, one row every 30 pixels.
            cJTLabel lbl_mevent = new cJTLabel();
            lbl_mevent.Location = new Point(10, 30);
            lbl_mevent.Width = 120;
            lbl_mevent.Text = cJTApplicationText.GetUserMessage("MEvent")+":";
            grp_newevent.Controls.Add(lbl_mevent);
            
            // Its text is saved to column beskrivelse.
            txb_event = new cJTTextEdit();
            txb_event.Location = new Point(140, 30);
            txb_event.Width = 250;
            grp_newevent.Controls.Add(txb_event);
            
            lbl_mevent = null;
            lbl_mevent = new cJTLabel();
            lbl_mevent.Location = new Point(10, 60);
            lbl_mevent.Width = 120;
            lbl_mevent.Text = cJTApplicationText.GetUserMessage("MEventDownTime") + ":";
            grp_newevent.Controls.Add(lbl_mevent);
         
            // Its text is saved to column nedetid.
            txb_downtime = new cJTTextEdit();
            txb_downtime.Location = new Point(140, 60);
            txb_downtime.Width = 250;
            grp_newevent.Controls.Add(txb_downtime);
         
            lbl_mevent = null;
            lbl_mevent = new cJTLabel();
            lbl_mevent.Location = new Point(10, 90);
            lbl_mevent.Width = 120;
            lbl_mevent.Text = cJTApplicationText.GetUserMessage("OMST") + ":";
            grp_newevent.Controls.Add(lbl_mevent);
         
            // The key is omstendig_k and the display is the code joined to beskrivelse_lang with "
            // - ", sorted by code; the chosen key goes to column omstendighet.
            com_omst = new cJTLookUpEdit(activeconn, "select omstendig_k kode, omstendig_k || ' - ' || beskrivelse_lang from t123omstendighet order by 1");
            com_omst.Location = new Point(140, 90);
            com_omst.Width = 250;
            grp_newevent.Controls.Add(com_omst);
                     
            lbl_mevent = null;
            lbl_mevent = new cJTLabel();
            lbl_mevent.Location = new Point(10, 130);
            lbl_mevent.Width = 480;
            lbl_mevent.Text = cJTApplicationText.GetUserMessage("MEventMaintenance")+":";
            grp_newevent.Controls.Add(lbl_mevent);
            
            // Its text is saved to column begrunnelse.
            txb_desc = new cJTMemoEdit();
            txb_desc.Location = new Point(10, 150);
            txb_desc.Size = new Size(480, 90);
            grp_newevent.Controls.Add(txb_desc);
            
            cJTButton btn_save = new cJTButton();
            btn_save.Location = new Point(10, 260);
            btn_save.Width = 80;
            btn_save.Text = cJTApplicationText.GetUserMessage("MSave");
            btn_save.Click += new EventHandler(btn_save_Click);
            grp_newevent.Controls.Add(btn_save);
            pnl2.Controls.Add(grp_newevent);

            // Added to the top panel rather than the group; y 310 is just below the group, which
            // ends at 300.
            cJTLinkLabel link_showlog = new cJTLinkLabel();
            link_showlog.Location = new Point(10, 310);
            link_showlog.Width = 480;
            link_showlog.Text = cJTApplicationText.GetUserMessage("ShowEventLog");
            link_showlog.Click += new EventHandler(link_showlog_Click);
            pnl.Controls.Add(link_showlog);

            pnl.Controls.Add(pnl2);
            
            this.Controls.Add(pnl);
            i_searchwidth = i_searchwidth + pan_fieldpanel.WorkWidth + 20;

            AddRibbon();
            

            // Only when a parameter is given does the grid load work orders at startup.
            if (s_param != null)
            {
                PopulateList(s_param);
            }
        }

        /// <summary>
        /// The equipment search fields use the same search as the panel.
        /// </summary>
        void eq_search_jtequipsearch(object sender, EventArgs e)
        {
            PerformSearch();
        }


        /// <summary>
        /// Loads every logged event into the grid with an empty category. On failure the message is
        /// shown and the grid is left unchanged.
        /// </summary>
        void link_showlog_Click(object sender, EventArgs e)
        {
            string s_result = "OK";

            try
            {
                DataSet ds = new DataSet();
                s_result = activeconn.GetDataSet(ref ds, "t261planteventlog", "select eventid, dato, brukerid, beskrivelse, nedetid, omstendighet, begrunnelse from t261planteventlog");
                if (s_result != "OK")
                {
                    throw new cDBException(s_result);
                }
                lov_grid.PopulateList("", ds);
            }
            catch (cDBException db)
            {
                cUserMessage.ShowMessage(db.JTMessage);
            }
            catch (Exception e1)
            {
                cUserMessage.ShowMessage(e1.Message);
            }
        }


        /// <summary>
        /// The three text editors must all be non-null and non-empty, while the lookup is optional.
        /// For example, an empty downtime field shows only the "Eventlogfields" message and saves
        /// nothing.
        /// </summary>
        void btn_save_Click(object sender, EventArgs e)
        {
            if ((txb_event.EditValue != null) && (txb_event.EditValue.ToString().Length > 0) && (txb_downtime.EditValue != null) && (txb_downtime.EditValue.ToString().Length > 0) && (txb_desc.EditValue != null) && (txb_desc.EditValue.ToString().Length > 0))
            {
                // The event table starts empty, so a save takes the insert branch. That branch
                // clears the table after writing, so every later click also takes the insert
                // branch and logs a new event.
                if (ds_oppdata.Tables[("t261planteventlog")].Rows.Count == 1)
                {
                    // Edits the one buffered row in place and writes it through the update
                    // command.
                    DataRow row = ds_oppdata.Tables["t261planteventlog"].Rows[0];
                    row["beskrivelse"] = txb_event.EditValue.ToString();
                    row["nedetid"] = txb_downtime.EditValue.ToString();
                    row["begrunnelse"] = txb_desc.EditValue.ToString();

                    // When the lookup is empty, the column keeps its previous value.
                    if (com_omst.EditValue != null)
                    {
                        row["omstendighet"] = com_omst.EditValue.ToString();
                    }
                    
                    string s_updstatus = Save_t261planteventlog_update(ref ds_oppdata);
                    if (s_updstatus != "OK")
                    {
                        cUserMessage.ShowMessage(s_updstatus);
                    }
                }
                else if (ds_oppdata.Tables[("t261planteventlog")].Rows.Count== 0)
                {
                    // Builds a new row; eventid, dato and brukerid are filled later by
                    // Save_t261planteventlog_insert.
                    DataRow row = ds_oppdata.Tables["t261planteventlog"].NewRow();
                    row["beskrivelse"] = txb_event.EditValue.ToString();
                    row["nedetid"] = txb_downtime.EditValue.ToString();
                    row["begrunnelse"] = txb_desc.EditValue.ToString();

                    if (com_omst.EditValue != null)
                    {
                        row["omstendighet"] = com_omst.EditValue.ToString();
                    }

                    // After Add the row's state is Added, which is the state the insert helper
                    // looks for.
                    ds_oppdata.Tables[("t261planteventlog")].Rows.Add(row);

                    string s_insstatus = Save_t261planteventlog_insert(ref ds_oppdata);
                    // Runs whatever the status, so a failed insert also empties the buffer, while
                    // the editors keep their text.
                    ds_oppdata.Tables[("t261planteventlog")].Clear();
                    if (s_insstatus != "OK")
                    {
                        cUserMessage.ShowMessage(s_insstatus);
                    }
                }
            }
            else
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("Eventlogfields"));
            }
        }

        private void combo_EditValueChanged(object sender, System.EventArgs e)
        {
            PerformSearch();
        }

        /// <summary>
        /// Builds the grid item key from the event type, adding "_" and the parameter when there is
        /// one; for example, type "A" with parameter "B" gives "A_B", and an empty parameter gives
        /// "A".
        /// </summary>
        private void cJTObjectLOV_jtribbonclicked(object sender, System.EventArgs e)
        {
            if (lov_grid != null)
            {
                if ((((cJTEventArgs)e).EventParameter != null) && (((cJTEventArgs)e).EventParameter.Length > 0))
                    lov_grid.ViewJTItem(((cJTEventArgs)e).EventType + "_" + ((cJTEventArgs)e).EventParameter);
                else
                    lov_grid.ViewJTItem(((cJTEventArgs)e).EventType);
            }
        }

        /// <summary>
        /// Stores the chosen category and reloads the equipment combos for it.
        /// </summary>
        private void rgr_EditValueChanged(object sender, System.EventArgs e)
        {
            s_objcat = rgr.EditValue.ToString();
            eq_search.SetCombos(rgr.EditValue.ToString());
        }

        #region Methods

        /// <summary>
        /// Loads work orders for the given parameter; if a row is then selected, the ribbon is
        /// updated as if the active node had changed.
        /// </summary>
        private void PopulateList(string s_LOVParam)
        {
            lov_grid.GetWorkOrders(s_LOVParam);
            if (lov_grid.FirstSelectedRowNode != null)
                UpdateRibbonToolbar(this, new cJTEventArgs("ActiveNodeChanged", lov_grid.FirstSelectedRowNode));
        }

        /// <summary>
        /// Renames the event type on the same args object before forwarding it, so the ribbon sees
        /// "ActiveNodeChanged"; other event types are ignored.
        /// </summary>
        private void lov_grid_jtlistgridupdated(object sender, System.EventArgs e)
        {
            cJTEventArgs arg = (cJTEventArgs)e;
            if (arg.EventType == "ListSelectionChanged")
            {
                arg.EventType = "ActiveNodeChanged";
                UpdateRibbonToolbar(sender, e);
            }

        }

        /// <summary>
        /// Maps panel events to list parameters; "ShowSparePartsEqRel" reuses the constructor's
        /// parameter, and unknown types do nothing.
        /// </summary>
        private void pan_fieldpanel_jtdetpaneldataupdated(object sender, System.EventArgs e)
        {
            switch (((cJTEventArgs)e).EventType)
            {
                case "ShowAllWorkOrders":
                    PopulateList("WO_SHOWALL");
                    break;
                case "ShowMyWorkOrders":
                    PopulateList("WO_SHOWMY");
                    break;
                case "ShowDepWorkOrders":
                    PopulateList("WO_SHOWDEP");
                    break;
                case "ShowAllSpareParts" :
                    PopulateList("ALL");
                    break;
                case "ShowSparePartsEqRel":
                    PopulateList(s_LOVParam);
                    break;
            }
        }

        /// <summary>
        /// Only the "Return" event type confirms; other keys pass through.
        /// </summary>
        private void cJTObjectLOV_jtdialogenter(object sender, System.EventArgs e)
        {
            if (((cJTEventArgs)e).EventType == "Return")
            {
                al_nodes = lov_grid.SelectedRowNodes;
                if (jtdialogok != null)
                    jtdialogok(sender, e);
                else
                    this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Confirms at once on a grid selection, with no event-type check.
        /// </summary>
        private void lov_grid_jtlistgridselected(object sender, System.EventArgs e)
        {
            al_nodes = lov_grid.SelectedRowNodes;
            if (jtdialogok != null)
                jtdialogok(sender, e);
            else
                this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Reads the criteria from the field panel and runs each stored query item into the same
        /// DataSet, passing that item's fieldtype. The first non-OK status throws, which stops the
        /// loop and leaves the grid unchanged. With no criteria nothing happens at all. Otherwise
        /// the grid is refilled under category "cNodeTypes".
        /// </summary>
        private void PerformSearch()
        {
            string s_result = "OK";

            try
            {
                DataSet ds = new DataSet();

                // Search via fields
                cDBSearch jtsearch = new cDBSearch();

                ArrayList al = pan_fieldpanel.BuildQuery();
                if (al.Count > 0)
                {

                    if ((al_searchmodules != null) && (al_searchmodules.Count > 0))
                    {
                        for (int i = 0; i < al_searchmodules.Count; i++)
                        {
                            WELDEBEX.cObject.PanQuery userqueryitem = (WELDEBEX.cObject.PanQuery)al_searchmodules[i];
                            s_result = jtsearch.JTAdvancedSearch(activeconn, ref ds, userqueryitem.fieldtype,al);
                            if (s_result != "OK")
                            {
                                throw new cDBException(s_result);
                            }
                        }
                    }

                    lov_grid.PopulateList("cNodeTypes", ds);
                }
            }
            catch (cDBException db)
            {
                cUserMessage.ShowMessage(db.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        private void btn_search_Click(object sender, System.EventArgs e)
        {
            PerformSearch();
        }

        #endregion

        private void ctl_search_jtsavedsearchadded(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The search control supplies its own DataSet and category; a null DataSet is ignored.
        /// </summary>
        private void ctl_search_jtperformsearch(object sender, System.EventArgs e)
        {
            cJTSearchEventArgs args = (cJTSearchEventArgs)e;

            if (args.SearchDS != null)
            {
                lov_grid.PopulateList(args.SearchCat, args.SearchDS);
            }
        }


        #region Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Methods

        /// <summary>
        /// Sets only the base size and name; all other controls are built in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // cJTObjectLOV
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1263, 708);
            this.Name = "cJTObjectLOV";
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
        /// <summary>
        /// The same seven columns as the insert command, in the same order.
        /// </summary>
        private const string sel_t261planteventlog = "select eventid, dato, brukerid, beskrivelse, nedetid, begrunnelse, omstendighet from t261planteventlog";

        public string Select_t261planteventlog
        {
            get
            {
                return sel_t261planteventlog;
            }
        }

        /// <summary>
        /// One placeholder, bound with NewParameterOld to the eventid of the row being deleted.
        /// Setup errors are swallowed.
        /// </summary>
        public void Set_t261planteventlog_DeleteCommand()
        {
            try
            {
                string s_sql = "Delete from t261planteventlog where eventid = ?";
                activeconn.NewDeleteCommand(s_sql);
                activeconn.NewParameterOld("Delete", "eventid", "int", 0);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Seven placeholders bound in column order, with sizes 10, 255, 255, 4000 and 10 for the
        /// text columns. Setup errors are swallowed, so a failure only shows up when
        /// InsertIntoTable runs.
        /// </summary>
        public void Set_t261planteventlog_InsertCommand()
        {
            try
            {
                string s_sql = "Insert into t261planteventlog (eventid, dato, brukerid, beskrivelse, nedetid, begrunnelse, omstendighet) values (?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_sql);
                activeconn.NewParameter("Insert", "eventid", "int", 0);
                activeconn.NewParameter("Insert", "dato", "date", 70);
                activeconn.NewParameter("Insert", "brukerid", "varchar2", 10);
                activeconn.NewParameter("Insert", "beskrivelse", "varchar2", 255);
                activeconn.NewParameter("Insert", "nedetid", "varchar2", 255);
                activeconn.NewParameter("Insert", "begrunnelse", "varchar2", 4000);
                activeconn.NewParameter("Insert", "omstendighet", "varchar2", 10);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Eight placeholders: the first seven take the new values, with eventid bound by
        /// NewParameterNew. The final where-clause eventid is bound by NewParameterOld.
        /// </summary>
        public void Set_t261planteventlog_UpdateCommand()
        {
            try
            {
                string s_sql = "Update t261planteventlog set eventid = ?, dato = ?, brukerid = ?, beskrivelse = ?, nedetid = ?, begrunnelse = ?, omstendighet = ? where eventid = ?";
                activeconn.NewUpdateCommand(s_sql);
                activeconn.NewParameterNew("Update", "eventid", "int", 0);
                activeconn.NewParameter("Update", "dato", "date", 70);
                activeconn.NewParameter("Update", "brukerid", "varchar2", 10);
                activeconn.NewParameter("Update", "beskrivelse", "varchar2", 255);
                activeconn.NewParameter("Update", "nedetid", "varchar2", 255);
                activeconn.NewParameter("Update", "begrunnelse", "varchar2", 4000);
                activeconn.NewParameter("Update", "omstendighet", "varchar2", 10);
                activeconn.NewParameterOld("Update", "eventid", "int", 0);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Returns "OK" without touching the database when the table is missing.
        /// </summary>
        internal string Save_t261planteventlog_delete(ref System.Data.DataSet ds)
        {
            string s_recordstatus = "OK";
            try
            {
                System.Data.DataTable table;
                table = ds.Tables["t261planteventlog"];
                if (table != null)
                {
                    Set_t261planteventlog_DeleteCommand();
                    s_recordstatus = activeconn.DeleteFromTable(ref table);
                }
            }
            catch (cDBException e)
            {
                s_recordstatus = e.JTMessage;
            }
            catch (System.Exception e)
            {
                s_recordstatus = e.Message;
            }
            finally
            {
            }
            return s_recordstatus;
        }

        /// <summary>
        /// Calls EndEdit on each Modified row before the update command is set. A non-OK status is
        /// raised as a cDBException, so the caller receives its JTMessage.
        /// </summary>
        internal string Save_t261planteventlog_update(ref System.Data.DataSet ds)
        {
            string s_recordstatus = "OK";
            try
            {
                System.Data.DataTable table;
                table = ds.Tables["t261planteventlog"];
                if (table != null)
                {
                    System.Data.DataRow row;
                    int i_cnt=0;
                    for (i_cnt = 0; i_cnt < table.Rows.Count; i_cnt++)
                    {
                        row = table.Rows[i_cnt];
                        if (row.RowState == System.Data.DataRowState.Modified)
                        {
                            row.EndEdit();
                        }
                    }
                    Set_t261planteventlog_UpdateCommand();
                    s_recordstatus = activeconn.UpdateTable(ref table);
                    if (s_recordstatus != "OK")
                    {
                        throw new cDBException(s_recordstatus);
                    }
                }
            }
            catch (cDBException e)
            {
                s_recordstatus = e.JTMessage;
            }
            catch (System.Exception e)
            {
                s_recordstatus = e.Message;
            }
            finally
            {
            }

            return s_recordstatus;
        }

        /// <summary>
        /// The next id is the current maximum plus one; for example, a maximum of 41 gives 42. A
        /// failed read throws cDBException, which the insert helper catches.
        /// </summary>
        public int GetNextEventid()
        {
            int i_event=0;
            string s_result = "OK";
            s_result = activeconn.GetInteger("select max(eventid) from t261planteventlog", ref i_event);
            if (s_result != "OK")
            {
                throw new cDBException(s_result);
            }
            return ++i_event;

        }

        /// <summary>
        /// Only the first Added row queries the database for an id; later Added rows count up
        /// locally. For example, a maximum of 41 with three new rows gives 42, 43 and 44.
        /// </summary>
        internal string Save_t261planteventlog_insert(ref System.Data.DataSet ds)
        {
            string s_recordstatus = "OK";
            try
            {
                System.Data.DataTable table;
                table = ds.Tables["t261planteventlog"];
                if (table != null)
                {
                    System.Data.DataRow row;
                    int i_eventcounter = -1;
                    for (int i_cnt = 0; i_cnt < table.Rows.Count; i_cnt++)
                    {
                        row = table.Rows[i_cnt];
                        if (row.RowState == System.Data.DataRowState.Added)
                        {
                            if (i_eventcounter == -1)
                            {
                                i_eventcounter = GetNextEventid();
                            }
                            else
                            {
                                i_eventcounter++;
                            }
                            row["eventid"] = i_eventcounter;

                            // A DBNull date gives an empty string, so any unset date becomes
                            // today.
                            if (row["dato"].ToString().Length == 0)
                            {
                                row["dato"] = System.DateTime.Today;
                            }
                            // Always overwritten with the current user, whatever was there.
                            row["brukerid"] = cStartData.JTUser;

                            row.EndEdit();
                        }
                    }

                    Set_t261planteventlog_InsertCommand();
                    // The insert status is returned as is. The caller in btn_save_Click shows it
                    // when it is not OK.
                    s_recordstatus = activeconn.InsertIntoTable(ref table);
                }
            }
            catch (cDBException e)
            {
                s_recordstatus = e.JTMessage;
            }
            catch (System.Exception e)
            {
                s_recordstatus = e.Message;
            }
            finally
            {
            }

            return s_recordstatus;
        }

        /// <summary>
        /// Builds the typed schema used by the save helpers. Errors are swallowed, so if the set
        /// already holds a table with this name, Tables.Add throws and the existing table is kept.
        /// </summary>
        public void t261planteventlog_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt = new DataTable("t261planteventlog");
                dt.Columns.Add(new DataColumn("eventid", typeof(Int32)));
                dt.Columns.Add(new DataColumn("dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("brukerid", typeof(System.String)));
                dt.Columns.Add(new DataColumn("beskrivelse", typeof(System.String)));
                dt.Columns.Add(new DataColumn("nedetid", typeof(System.String)));
                dt.Columns.Add(new DataColumn("begrunnelse", typeof(System.String)));
                dt.Columns.Add(new DataColumn("omstendighet", typeof(System.String)));
                ds_object.Tables.Add(dt);
            }
            catch (System.Exception)
            {
            }
        }



    }



}
