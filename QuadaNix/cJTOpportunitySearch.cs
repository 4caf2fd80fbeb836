using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using System.Data;
using DevExpress.XtraEditors.Repository;
using SeldaNex;

namespace QuadaNix
{
    public class cJTOpportunitySearch : cJTRibbonFormWindow
    {
        private CommonLibraries.DatabaseManager.DatabaseHandler activeconn;
        private cJTListGrid lov_grid;
        private cSearch ctl_search;
        private cDetPanel pan_fieldpanel;

        private cJTPanelControl jtfields;
        private cJTTextEdit txb_event, txb_downtime;
        private cJTMemoEdit txb_desc;
        private cJTLookUpEdit com_omst;

        private DataSet ds_oppdata;

        DevExpress.XtraEditors.RadioGroup rgr;

        private ArrayList al_nodes;
        private ArrayList al_searchmodules;
        private cJTEquipSearchFields eq_search;

        private string s_LOVType;
        private string s_LOVParam;
        private const string sel_t261planteventlog = "select eventid, dato, brukerid, beskrivelse, nedetid, begrunnelse, omstendighet from t261planteventlog";

        private System.ComponentModel.IContainer components;
        public event System.EventHandler jtdialogok;

        /// <summary>
        /// Property holding the ChosenNodes
        /// </summary>
        public ArrayList ChosenNodes
        {
            get { return al_nodes; }
        }
        /// <summary>
        /// Property holding the SelectedNodes
        /// </summary>
        public ArrayList SelectedNodes
        {
            get { return al_nodes; }
        }
        #region Get_and_Set_Commands

        public string Select_t261planteventlog
        {
            get { return sel_t261planteventlog; }
        }
        public void Set_t261planteventlog_DeleteCommand()
        {
            try
            {
                string s_sql = "Delete from t261planteventlog where eventid = ?";
                activeconn.NewDeleteCommand(s_sql);
                activeconn.NewParameterOld("Delete", "eventid", "int", 0);
            }
            catch (Exception) { }
        }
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
            catch (Exception) { }
        }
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
            catch (Exception) { }
        }

        internal string Save_t261planteventlog_delete(ref DataSet ds)
        {
            string s_result = "OK";
            try
            {
                System.Data.DataTable dt = ds.Tables["t261planteventlog"];
                if (dt != null)
                {
                    Set_t261planteventlog_DeleteCommand();
                    s_result = activeconn.DeleteFromTable(dt);
                }
            }
            catch (DatabaseException e1)
            {
                s_result = e1.DatabaseMessage;
            }
            catch (Exception e2)
            {
                s_result = e2.Message;
            }
            return s_result;
        }
        internal string Save_t261planteventlog_update(ref DataSet ds)
        {
            string s_result = "OK";
            try
            {
                System.Data.DataTable dt = ds.Tables["t261planteventlog"];
                if (dt != null)
                {
                    for (int i1 = 0; i1 < dt.Rows.Count; i1++)
                    {
                        System.Data.DataRow dr = dt.Rows[i1];
                        if (dr.RowState == System.Data.DataRowState.Modified)
                        {
                            dr.EndEdit();
                        }
                    }
                    Set_t261planteventlog_UpdateCommand();
                    s_result = activeconn.UpdateTable(dt);
                    if (s_result != "OK")
                        throw new DatabaseException(s_result);
                }
            }
            catch (DatabaseException e1)
            {
                s_result = e1.DatabaseMessage;
            }
            catch (Exception e2)
            {
                s_result = e2.Message;
            }
            return s_result;

        }
        public int GetNextEventid() {
            int t_res = 0;
            string s_result = "OK";
            s_result = activeconn.GetInteger("select max(eventid) from t261planteventlog", ref t_res);
            if (s_result != "OK")
                throw new DatabaseException(s_result);
            t_res++;
            return t_res;
        }
        internal string Save_t261planteventlog_insert(ref DataSet ds)
        {
            string s_result = "OK";
            try
            {
                System.Data.DataTable dt = ds.Tables["t261planteventlog"];
                if (dt != null)
                {
                    System.Data.DataRow dr;
                    int newno = -1;
                    for (int i1 = 0; i1 < dt.Rows.Count; i1++)
                    {
                        dr = dt.Rows[i1];
                        if (dr.RowState == System.Data.DataRowState.Added)
                        {
                            if (newno == -1)
                                newno = GetNextEventid();
                            else
                                newno++;

                            dr["eventid"] = newno;
                            if (dr["dato"].ToString().Length == 0)
                                dr["dato"] = DateTime.Today;
                            dr["brukerid"] = FDVLib.cStartData.JTUser;
                            dr.EndEdit();
                        }
                    }
                    Set_t261planteventlog_InsertCommand();
                    s_result = activeconn.InsertIntoTable(dt);
                }
            }
            catch (DatabaseException e1)
            {
                s_result = e1.DatabaseMessage;
            }
            catch (Exception e2)
            {
                s_result = e2.Message;
            }
            return s_result;
        }
        /// <summary>
        /// Sets up the definition of the memory table
        /// </summary>
        /// <param name="ds_object"></param>
        public void t261planteventlog_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt_mem = new DataTable("t261planteventlog");
                dt_mem.Columns.Add(new DataColumn("eventid", typeof(Int32)));
                dt_mem.Columns.Add(new DataColumn("dato", typeof(DateTime)));
                dt_mem.Columns.Add(new DataColumn("brukerid", typeof(String)));
                dt_mem.Columns.Add(new DataColumn("beskrivelse", typeof(String)));
                dt_mem.Columns.Add(new DataColumn("nedetid", typeof(String)));
                dt_mem.Columns.Add(new DataColumn("begrunnelse", typeof(String)));
                dt_mem.Columns.Add(new DataColumn("omstendighet", typeof(String)));
                ds_object.Tables.Add(dt_mem);
            }
            catch (Exception) { }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_qryid"></param>
        public cJTOpportunitySearch(DatabaseHandler conn, string s_qryid) : this(conn, s_qryid, "LOVSearch", null) { }
        private string s_objcat = "U";
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_qryid"></param>
        /// <param name="s_LOVType"></param>
        /// <param name="s_param"></param>
        public cJTOpportunitySearch(DatabaseHandler conn, string s_qryid, string s_LOVType, string s_param)
            : base()
        {
            ds_oppdata = new DataSet();
            t261planteventlog_DataSet(ref ds_oppdata);
            Text = FDVLib.cStartData.JTFormTitle;
            this.s_LOVType = s_LOVType;
            this.s_LOVParam = s_param;

            InitializeRibbonForm(s_LOVType);	// Setup ribbon form based on LOV type

            activeconn = conn;
            InitializeComponent();
            lov_grid = new cJTListGrid(conn);
            lov_grid.Dock = System.Windows.Forms.DockStyle.Fill;
            lov_grid.SelectObjectList = true;

            if (s_LOVType == "EXECUTEWO")
                this.lov_grid.jtlistgridupdated += new System.EventHandler(this.lov_grid_jtlistgridupdated);
            else
            {
                this.lov_grid.jtlistgridselected += new System.EventHandler(this.lov_grid_jtlistgridselected);
                this.jtdialogenter += new System.EventHandler(this.cJTObjectLOV_jtdialogenter);
            }
            this.jtribbonclicked += new System.EventHandler(this.cJTObjectLOV_jtribbonclicked);

            Controls.Add(lov_grid);

            jtfields = new cJTPanelControl();

            /******* SEARCH PANEL ************/
            FDVSQL.cObject s_obj = null;
            pan_fieldpanel = new cDetPanel(activeconn, "Search", false, "Search", s_LOVType.ToUpper(), "1", "SEARCH", "", ref s_obj, false, null, null, null);

            if (pan_fieldpanel != null && pan_fieldpanel.Controls.Count > 0)
            {
                pan_fieldpanel.Dock = System.Windows.Forms.DockStyle.Fill;
                this.pan_fieldpanel.jtdetpaneldataupdated += new System.EventHandler(this.pan_fieldpanel_jtdetpaneldataupdated);
                eq_search = new cJTEquipSearchFields(activeconn, pan_fieldpanel, s_objcat, "ALL");
                eq_search.jtequipsearch += new System.EventHandler(this.eq_search_jtequipsearch);

                if (pan_fieldpanel.LookupEdits != null && pan_fieldpanel.LookupEdits.Count > 0)
                    for (int i1 = 0; i1 < pan_fieldpanel.LookupEdits.Count; i1++)
                    {
                        Control cti = (Control)pan_fieldpanel.LookupEdits[i1];
                        if (cti.Name == "OMSTENDIG_K1")
                            ((cJTLookUpEdit)cti).EditValueChanged += new EventHandler(combo_EditValueChanged);
                    }
                eq_search.SetCombos("U");
            }
            int i_minwidth = 0;

            FDVSQL.cUserQuery mt_objlist = new cUserQuery(activeconn, s_qryid);
            if (mt_objlist != null && mt_objlist.QryList != null && mt_objlist.QryList.Count > 0)
            {
                ArrayList al_objects = new ArrayList();
                al_searchmodules = new ArrayList();
                for (int i1 = 0; i1 < mt_objlist.QryList.Count; i1++)
                {
                    FDVSQL.cObject.PanQuery jt_obj = (FDVSQL.cObject.PanQuery)mt_objlist.QryList[i1];
                    al_objects.Add(jt_obj.fieldvalue);
                    al_searchmodules.Add(jt_obj);
                }
                string s_xmldefpath = String.Empty;

                ctl_search = new cSearch(activeconn, FDVLib.cStartData.JTAppType, "LOVSearch", null, al_objects, s_xmldefpath);
                if (ctl_search != null)
                {
                    ctl_search.jtperformsearch += new System.EventHandler(this.ctl_search_jtperformsearch);
                    ctl_search.jtsavedsearchadded += new System.EventHandler(this.ctl_search_jtsavedsearchadded);
                    ctl_search.Height = 350;
                    ctl_search.Dock = System.Windows.Forms.DockStyle.Fill;
                    if (pan_fieldpanel != null && pan_fieldpanel.Controls.Count > 0 && ctl_search.SearchRightPanel != null)
                        ctl_search.SearchRightPanel.Controls.Add(pan_fieldpanel);
                    ctl_search.SearchHeader = FDVLib.cJTApplicationText.GetUserMessage("LabelSearchJobs");
                    i_minwidth = ctl_search.Width;
                }
            }

            PanelControl pt = new PanelControl();
            pt.Height = 350;
            pt.Dock = System.Windows.Forms.DockStyle.Top;
            if (ctl_search != null)
                pt.Controls.Add(ctl_search);

            PanelControl pt_text = new PanelControl();
            pt_text.Dock = System.Windows.Forms.DockStyle.Left;
            pt_text.Height = 200;
            pt_text.Width = 520;
            cJTGroupControl gb = new cJTGroupControl();
            gb.Text = FDVLib.cJTApplicationText.GetUserMessage("RegEvent");
            gb.Location = new System.Drawing.Point(10, 10);
            gb.Size = new System.Drawing.Size(500, 290);
            cJTLabel lbl = new cJTLabel();
            lbl.Location = new System.Drawing.Point(10, 30);
            lbl.Width = 120;
            lbl.Text = FDVLib.cJTApplicationText.GetUserMessage("MEvent") + ":";
            gb.Controls.Add(lbl);
            txb_event = new cJTTextEdit();
            txb_event.Location = new System.Drawing.Point(140, 30);
            txb_event.Width = 250;
            gb.Controls.Add(txb_event);

            lbl = null;
            lbl = new cJTLabel();
            lbl.Location = new System.Drawing.Point(10, 60);
            lbl.Width = 120;
            lbl.Text = FDVLib.cJTApplicationText.GetUserMessage("MEventDownTime") + ":";
            gb.Controls.Add(lbl);
            txb_downtime = new cJTTextEdit();
            txb_downtime.Location = new System.Drawing.Point(140, 60);
            txb_downtime.Width = 250;
            gb.Controls.Add(txb_downtime);

            lbl = null;
            lbl = new cJTLabel();
            lbl.Location = new System.Drawing.Point(10, 90);
            lbl.Width = 120;
            lbl.Text = FDVLib.cJTApplicationText.GetUserMessage("OMST") + ":";
            gb.Controls.Add(lbl);
            com_omst = new cJTLookUpEdit(activeconn, "select omstendig_k kode, omstendig_k || ' - ' || beskrivelse_lang from t123omstendighet order by 1");
            com_omst.Location = new System.Drawing.Point(140, 90);
            com_omst.Width = 250;
            gb.Controls.Add(com_omst);

            lbl = null;
            lbl = new cJTLabel();
            lbl.Location = new System.Drawing.Point(10, 130);
            lbl.Width = 480;
            lbl.Text = FDVLib.cJTApplicationText.GetUserMessage("MEventMaintenance") + ":"; ;
            gb.Controls.Add(lbl);
            txb_desc = new cJTMemoEdit();
            txb_desc.Location = new System.Drawing.Point(10, 150);
            txb_desc.Size = new System.Drawing.Size(480, 90);
            gb.Controls.Add(txb_desc);

            cJTButton btn_save = new cJTButton();
            btn_save.Location = new System.Drawing.Point(10, 260);
            btn_save.Width = 80;
            btn_save.Text = FDVLib.cJTApplicationText.GetUserMessage("MSave");
            btn_save.Click += new System.EventHandler(this.btn_save_Click);
            gb.Controls.Add(btn_save);

            pt_text.Controls.Add(gb);

            cJTLinkLabel hl = new cJTLinkLabel();
            hl.Location = new System.Drawing.Point(10, 310);
            hl.Width = 480;
            hl.Text = FDVLib.cJTApplicationText.GetUserMessage("ShowEventLog");
            hl.Click += new System.EventHandler(this.link_showlog_Click);
            pt.Controls.Add(hl);

            pt.Controls.Add(pt_text);
            this.Controls.Add(pt);
            i_minwidth = i_minwidth + pan_fieldpanel.WorkWidth + 20;

            AddRibbon();
            if (s_param != null)
                PopulateList(s_param);
        }

        private void eq_search_jtequipsearch(object sender, EventArgs e)
        {
            PerformSearch();
        }

        private void link_showlog_Click(object sender, EventArgs e)
        {
            string s_result = "OK";
            try
            {
                System.Data.DataSet lov_ds = new System.Data.DataSet();

                s_result = activeconn.GetDataSet(lov_ds, "t261planteventlog", "select eventid, dato, brukerid, beskrivelse, nedetid, omstendighet, begrunnelse from t261planteventlog");
                if (s_result != "OK")
                    throw new DatabaseException(s_result);
                this.lov_grid.PopulateList("", lov_ds);
            }
            catch (DatabaseException e1)
            {
                cUserMessage.ShowMessage(e1.DatabaseMessage);
            }
            catch (Exception em)
            {
                cUserMessage.ShowMessage(em.Message);
            }
        }

        private void btn_save_Click(object sender, EventArgs e)
        {
            if (txb_event.EditValue != null && txb_event.EditValue.ToString().Length > 0
                && txb_downtime.EditValue != null && txb_downtime.EditValue.ToString().Length > 0
                && txb_desc.EditValue != null && txb_desc.EditValue.ToString().Length > 0)
            {
                if (ds_oppdata.Tables["t261planteventlog"].Rows.Count == 1)
                {
                    DataRow dr_wo;
                    dr_wo = ds_oppdata.Tables["t261planteventlog"].Rows[0];
                    dr_wo["beskrivelse"] = txb_event.EditValue.ToString();
                    dr_wo["nedetid"] = txb_downtime.EditValue.ToString();
                    dr_wo["begrunnelse"] = txb_desc.EditValue.ToString();
                    if (com_omst.EditValue != null)
                        dr_wo["omstendighet"] = com_omst.EditValue.ToString();
                    string s_result;
                    if (dr_wo.RowState == DataRowState.Added)
                        s_result = Save_t261planteventlog_insert(ref ds_oppdata);
                    else
                        s_result = Save_t261planteventlog_update(ref ds_oppdata);
                    if (s_result != "OK")
                        cUserMessage.ShowMessage(s_result);
                }
                else if (ds_oppdata.Tables["t261planteventlog"].Rows.Count == 0)
                {
                    DataRow dr_wo;
                    dr_wo = ds_oppdata.Tables["t261planteventlog"].NewRow();
                    dr_wo["beskrivelse"] = txb_event.EditValue.ToString();
                    dr_wo["nedetid"] = txb_downtime.EditValue.ToString();
                    dr_wo["begrunnelse"] = txb_desc.EditValue.ToString();
                    if (com_omst.EditValue != null)
                        dr_wo["omstendighet"] = com_omst.EditValue.ToString();
                    ds_oppdata.Tables["t261planteventlog"].Rows.Add(dr_wo);
                    string s_result = Save_t261planteventlog_insert(ref ds_oppdata);
                    if (s_result != "OK")
                        cUserMessage.ShowMessage(s_result);
                }
            }
            else
                cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("Eventlogfields"));
        }

        private void combo_EditValueChanged(object sender, EventArgs e)
        {
            PerformSearch();
        }
        private void cJTObjectLOV_jtribbonclicked(object sender, System.EventArgs e)
        {
            FDVSQL.cJTEventArgs jtargs = (FDVSQL.cJTEventArgs)e;
            if (lov_grid != null)
            {
                if (jtargs.EventParameter != null && jtargs.EventParameter.Length > 0)
                    lov_grid.ViewJTItem(jtargs.EventType + "_" + jtargs.EventParameter);
                else
                    lov_grid.ViewJTItem(jtargs.EventType);
            }
        }

        private void rgr_EditValueChanged(object sender, EventArgs e)
        {
            s_objcat = rgr.EditValue.ToString();
            eq_search.SetCombos(rgr.EditValue.ToString());
        }
        private void PopulateList(string s_LOVParam)
        {
            this.lov_grid.GetWorkOrders(s_LOVParam);
            if (lov_grid.FirstSelectedRowNode != null)
                UpdateRibbonToolbar(this, new cJTEventArgs("ActiveNodeChanged", lov_grid.FirstSelectedRowNode));
        }
        private void lov_grid_jtlistgridupdated(object sender, System.EventArgs e)
        {
            FDVSQL.cJTEventArgs jtargs = (FDVSQL.cJTEventArgs)e;
            if (jtargs.EventType == "ListSelectionChanged")
            {
                jtargs.EventType = "ActiveNodeChanged";
                UpdateRibbonToolbar(sender, e);
            }
        }

        private void pan_fieldpanel_jtdetpaneldataupdated(object sender, System.EventArgs e)
        {
            string s_type = ((FDVSQL.cJTEventArgs)e).EventType;
            if (s_type == "ShowAllWorkOrders")
                this.PopulateList("WO_SHOWALL");
            else if (s_type == "ShowMyWorkOrders")
                this.PopulateList("WO_SHOWMY");
            else if (s_type == "ShowDepWorkOrders")
                this.PopulateList("WO_SHOWDEP");
            else if (s_type == "ShowAllSpareParts")
                this.PopulateList("ALL");
            else if (s_type == "ShowSparePartsEqRel")
                this.PopulateList(s_LOVParam);
        }

        private void cJTObjectLOV_jtdialogenter(object sender, System.EventArgs e)
        {
            FDVSQL.cJTEventArgs jtargs = (FDVSQL.cJTEventArgs)e;
            if (jtargs.EventType == "Return")
            {
                al_nodes = lov_grid.SelectedRowNodes;
                if (jtdialogok != null)
                {
                    jtdialogok(sender, e);
                }
                else
                    this.DialogResult = DialogResult.OK;
            }
        }
        private void lov_grid_jtlistgridselected(object sender, System.EventArgs e)
        {
            al_nodes = lov_grid.SelectedRowNodes;
            if (jtdialogok != null)
            {
                jtdialogok(sender, e);
            }
            else
                this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Performs the search
        /// </summary>
        private void PerformSearch()
        {
            string s_result = "OK";
            try
            {
                System.Data.DataSet sr_ds = new System.Data.DataSet();
                FDVSQL.cDBSearch jt_search = new cDBSearch();
                ArrayList da_query = pan_fieldpanel.BuildQuery();
                if (da_query.Count > 0)
                {
                    if (al_searchmodules != null && al_searchmodules.Count > 0)
                    {
                        for (int i1 = 0; i1 < al_searchmodules.Count; i1++)
                        {
                            FDVSQL.cObject.PanQuery ap_panq = (FDVSQL.cObject.PanQuery)al_searchmodules[i1];
                            s_result = jt_search.JTAdvancedSearch(activeconn, ref sr_ds, ap_panq.fieldtype, da_query);
                            if (s_result != "OK")
                                throw new DatabaseException(s_result);
                        }
                    }
                    lov_grid.PopulateList("cNodeTypes", sr_ds);
                }
            }
            catch (DatabaseException e1)
            {
                cUserMessage.ShowMessage(e1.DatabaseMessage);
            }
            catch (Exception em)
            {
                cUserMessage.ShowMessage(em.Message);
            }

        }
        private void btn_search_Click(object sender, EventArgs e)
        {
            PerformSearch();
        }

        private void ctl_search_jtsavedsearchadded(object sender, System.EventArgs e)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        private void ctl_search_jtperformsearch(object sender, System.EventArgs e)
        {
            FDVSQL.cJTSearchEventArgs jtsevent = (FDVSQL.cJTSearchEventArgs)e;
            if (jtsevent.SearchDS != null)
            {
                lov_grid.PopulateList(jtsevent.SearchCat, jtsevent.SearchDS);
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// DO NOT EDIT, use the FDV Form Designer to change this method
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1263, 708);
            this.Name = "cJTObjectLOV";
            this.ResumeLayout(false);

        }

        #endregion

    }

    public class cJTShowListFromExternal : cJTRibbonFormWindow
      {
      private CommonLibraries.DatabaseManager.DatabaseHandler activeconn;
      private cJTListGrid lov_grid;

      private ArrayList al_nodes;
      private ArrayList al_searchmodules;

      private string s_LOVType;
      private string s_LOVParam;

      private System.ComponentModel.IContainer components;
      public event System.EventHandler jtdialogok;

      /// <summary>
      /// Property holding the ChosenNodes
      /// </summary>
      public ArrayList ChosenNodes
        {
        get { return al_nodes; }
        }
      /// <summary>
      /// Property holding the SelectedNodes
      /// </summary>
      public ArrayList SelectedNodes
        {
        get { return al_nodes; }
        }


      private string s_objcat = "U";
      public cJTShowListFromExternal(DatabaseHandler conn,  FDVSQL.cNodeType jtnode, string s_listtype) : base()
        {
        Text = FDVLib.cStartData.JTFormTitle;
        this.s_LOVType = s_listtype;

        InitializeRibbonForm(s_LOVType);	// Setup ribbon form based on LOV type

        activeconn = conn;
        InitializeComponent();
        lov_grid = new cJTListGrid(conn);
        lov_grid.Dock = System.Windows.Forms.DockStyle.Fill;
        lov_grid.SelectObjectList = true;
        
        this.lov_grid.jtlistgridupdated += new System.EventHandler(this.lov_grid_jtlistgridupdated);
        this.jtdialogenter += new System.EventHandler(this.cJTObjectLOV_jtdialogenter);
        this.jtribbonclicked += new System.EventHandler(this.cJTObjectLOV_jtribbonclicked);

        Controls.Add(lov_grid);

        PanelControl pt_text = new PanelControl();
        pt_text.Height = 60;
         pt_text.Dock = System.Windows.Forms.DockStyle.Top;
        cJTLabel lbl = new cJTLabel();
        lbl.Font = FDVLib.cJTFonts.HeaderFont();
        lbl.Location = new System.Drawing.Point(10, 30);
        lbl.Width = 300;
        lbl.Text = jtnode.NodeName ;
        pt_text.Controls.Add(lbl);

        this.Controls.Add(pt_text);
        AddRibbon();
        lov_grid.UpdateFromNode(jtnode);
        }

      private void cJTObjectLOV_jtribbonclicked(object sender, System.EventArgs e)
          {
          FDVSQL.cJTEventArgs jtargs = (FDVSQL.cJTEventArgs)e;
          if (lov_grid != null)
              {
              if (jtargs.EventParameter != null && jtargs.EventParameter.Length > 0)
                  lov_grid.ViewJTItem(jtargs.EventType + "_" + jtargs.EventParameter);
              else
                  lov_grid.ViewJTItem(jtargs.EventType);
              }
          }

      private void PopulateList(string s_LOVParam)
        {
        this.lov_grid.GetWorkOrders(s_LOVParam);
        if (lov_grid.FirstSelectedRowNode != null)
            UpdateRibbonToolbar(this, new cJTEventArgs("ActiveNodeChanged", lov_grid.FirstSelectedRowNode));
        }
      private void lov_grid_jtlistgridupdated(object sender, System.EventArgs e)
        {
        FDVSQL.cJTEventArgs jtargs = (FDVSQL.cJTEventArgs)e;
        if (jtargs.EventType == "ListSelectionChanged")
            {
            jtargs.EventType = "ActiveNodeChanged";
            UpdateRibbonToolbar(sender, e);
            }
        }

      private void cJTObjectLOV_jtdialogenter(object sender, System.EventArgs e)
        {
        FDVSQL.cJTEventArgs jtargs = (FDVSQL.cJTEventArgs)e;
        if (jtargs.EventType == "Return")
            {
            al_nodes = lov_grid.SelectedRowNodes;
            if (jtdialogok != null)
                {
                jtdialogok(sender, e);
                }
            else
                this.DialogResult = DialogResult.OK;
            }
        }

      protected override void Dispose(bool disposing)
        {
        if (disposing)
            {
            if (components != null)
                {
                components.Dispose();
                }
            }
        base.Dispose(disposing);
        }
      #region Windows Form Designer generated code
      /// <summary>
      /// DO NOT EDIT, use the FDV Form Designer to change this method
      /// </summary>
      private void InitializeComponent()
        {
        this.SuspendLayout();
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(1263, 708);
        this.Name = "cJTObjectLOV";
        this.ResumeLayout(false);
        }
      #endregion

      }
    }
