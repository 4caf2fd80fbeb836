using System;

namespace QuadaNix.Skjermbildekomponenter
{
    public class WorkOrderRelations : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Egenskaper

        public int ObjectID { get; set; }
        
        public bool HasChanges
        {
            get
            {
                return WorkOrderRelationsDataSet.HasChanges();
            }
        }
        
        #endregion

        #region Constructor

        public WorkOrderRelations()
        {
            InitializeComponent();

            CreateDataSet();

            DevExpress.XtraEditors.XtraUserControl uc1 = new DevExpress.XtraEditors.XtraUserControl();
            uc1.Dock = System.Windows.Forms.DockStyle.Fill;
            
            gridao = new cJTDetailGridControl(ref WorkOrderRelationsDataSet, "TILT_AO", ref uc1, null, true);

            this.Controls.Add(uc1);

            DevExpress.XtraEditors.XtraUserControl uc2 = new DevExpress.XtraEditors.XtraUserControl();
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            gridao.ShowGridGroupPanel = true;
            gridao.jttoolbarclicked += griddoc_jttoolbarclicked;
            gridao.HandleToolbarEvent = false;
            gridao.RestoreLayout();
            gridao.jtafterpopupevent += new System.EventHandler(gridao_jtafterpopupevent);   
            gridao.jtaftertoolbarevent += new System.EventHandler(gridao_jtaftertoolbarevent);
            ((DevExpress.XtraGrid.Views.Grid.GridView)gridao.MainView).ExpandAllGroups();
        }

        #endregion
  
        #region Event handlers
        void griddoc_jttoolbarclicked(object sender, System.EventArgs e)
        {
            FDVSQL.cJTEventArgs jious = (FDVSQL.cJTEventArgs)e;

            if (jious.EventType.StartsWith("New_Order"))
            {
                if (jious.EventType == "New_Order")
                {
                }
                else if (jious.EventType == "New_Order_Tillegg")
                {
                }
                else if (jious.EventType == "NewRel_DocTemplate")
                {
                }
            }
        }

        private void gridao_jtaftertoolbarevent(object sender, System.EventArgs e)
        {
            string EventType = ((FDVSQL.cJTEventArgs)e).EventType;

            if (EventType == "NodeAdded" || EventType == "NodeUpdated" || EventType == "NodeDeleted")
            {
                if (WorkOrderRelationsDataSet.Tables.Contains("tilt_ao"))
                {
                    WorkOrderRelationsDataSet.Tables["tilt_ao"].Clear();
                    System.Data.DataSet ds = WorkOrderRelationsDataSet;
                    string sSQL = FDVLib.HelpClasses.GetDBText("select select_kommando from objektklassedefinisjon where kategori = 'TILTAK' and child_kategori = 'TILT_AO'").ToString();
                    string sreturn = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds, "tilt_ao", sSQL.Replace("{objectid}", ObjectID.ToString()).Replace("_lang", "_" + FDVLib.cStartData.LangSuffix));
                    if (sreturn != "OK")
                        FDVUserMessage.cUserMessage.ShowMessage(sreturn, FDVLib.cStartData.JTFormTitle);
                }
            }
            ((DevExpress.XtraGrid.Views.Grid.GridView)gridao.MainView).ExpandAllGroups();
        }

        private void gridao_jtafterpopupevent(object sender, System.EventArgs e)
        {
            string EventType = ((FDVSQL.cJTEventArgs)e).EventType;

            if (EventType == "NodeAdded" || EventType == "NodeUpdated" || EventType == "NodeDeleted")
            {
                if (WorkOrderRelationsDataSet.Tables.Contains("tilt_ao"))
                {
                    WorkOrderRelationsDataSet.Tables["tilt_ao"].Clear();
                    System.Data.DataSet ds = WorkOrderRelationsDataSet;
                    string sSQL = FDVLib.HelpClasses.GetDBText("select select_kommando from objektklassedefinisjon where kategori = 'TILTAK' and child_kategori = 'TILT_AO'").ToString();
                    string sreturn = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds, "tilt_ao", sSQL.Replace("{objectid}", ObjectID.ToString()).Replace("_lang", "_" + FDVLib.cStartData.LangSuffix));
                    if (sreturn != "OK")
                        FDVUserMessage.cUserMessage.ShowMessage(sreturn, FDVLib.cStartData.JTFormTitle);
                }
            }
            ((DevExpress.XtraGrid.Views.Grid.GridView)gridao.MainView).ExpandAllGroups();
        }
        #endregion

        #region Public Methods
        private void CreateDataSet()
        {
            WorkOrderRelationsDataSet = new System.Data.DataSet();
            WorkOrderRelationsDataSet.Tables.Add(FDVLib.HelpClasses.CreateDataTable("tilt_ao", "tilt_ao"));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("dok_tittel", typeof(string)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("isykategori", typeof(string)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("isykode", typeof(string)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("tilt_objectid", typeof(Int32)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("ao_objectid", typeof(Int32)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("status_k", typeof(string)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("systemstatus", typeof(string)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("objid", typeof(Int32)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("tiltak_id", typeof(Int32)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("kategori", typeof(string)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("jobbspes_k", typeof(string)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("bestilling", typeof(string)));            
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("objectid", typeof(Int32)));            
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("plan_dato", typeof(DateTime)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("js_objectid", typeof(Int32)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("forf_dato", typeof(DateTime)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("varighet", typeof(Int32)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("dsp_arsak_k", typeof(string)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("dsp_lev_k", typeof(string)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("ansvarlig", typeof(string)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("kontr_dato", typeof(DateTime)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("ao_type", typeof(string)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("intervall", typeof(string)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("interv_enh", typeof(string)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("dato", typeof(DateTime)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("navn", typeof(string)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("dsp_kostnad_est", typeof(decimal)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("dsp_kostnad", typeof(decimal)));
            WorkOrderRelationsDataSet.Tables["tilt_ao"].Columns.Add(new System.Data.DataColumn("status", typeof(string)));
        }

        public void GetData()
        {
            string sreturn = "OK";
            try
            {
                string sQuery = "select 'J' isykategori, j.objectid isykode, " + ObjectID.ToString() +
                    " as tilt_objectid, j.objectid as ao_objectid, j.status_k, j.systemstatus, j.objid, j.tiltak_id, " +
                    "j.kategori, j.jobbspes_k, j.bestilling, j.objectid, j.plan_dato, j.js_objectid, j.forf_dato, " +
                    "j.varighet, (select arsak_k || ' - ' || beskrivelse_" + FDVLib.cStartData.LangSuffix + " from t124arsak where arsak_k = j.arsak_k) dsp_arsak_k, " +
                    "(select lev_k || ' - ' || levnavn from t33leverandor where lev_k = j.lev_k) dsp_lev_k, " +
                    "j.ansvarlig, j.kontr_dato, 'AO' as ao_type, 0 intervall, '' interv_enh, " +
                    "decode(j.systemstatus,'L',pabegynt_dato, plan_dato) dato, j.navn, (select sum(kostnad) from costs_job where objectid = j.objectid) dsp_kostnad_est, " +
                    "(select sum(kostnad_brukt) from costs_job where objectid = j.objectid) dsp_kostnad, (select beskrivelse_" + FDVLib.cStartData.LangSuffix + " from jtjobbstatusnavn where kode = j.status_k) status " +
                    "from t24jobb_historikk j " +
                    "where j.tiltak_id = " + ObjectID.ToString() +
                    " union " +
                    "select 'JS' isykategori, j.objectid isykode, " + ObjectID.ToString() +
                    " as tilt_objectid, j.objectid as ao_objectid, j.status_k, j.systemstatus, j.objid, j.tiltak_id, " +
                    "j.kategori, j.jobbspes_k, j.bestilling, j.objectid, j.forfdato as plan_dato, j.js_objectid, j.forfdato as forf_dato, " +
                    "j.varighet, (select arsak_k || ' - ' || beskrivelse_" + FDVLib.cStartData.LangSuffix + " from t124arsak where arsak_k = j.arsak_k) dsp_arsak_k, " +
                    "null as dsp_lev_k, j.ansvarlig, null as kontr_dato, 'JS' as ao_type, to_number(nvl(j.tidant_forf,'0')) intervall, " +
                    "j.hvatid_forf interv_enh, j.forfdato dato, j.overskrift, (select sum(kostnad) from costs_job where objectid = j.objectid) dsp_kostnad_est, " +
                    "(select sum(kostnad_brukt) from costs_job where objectid = j.objectid) dsp_kostnad, (select beskrivelse_" + FDVLib.cStartData.LangSuffix + " from jtjobbstatusnavn where kode = j.status_k) status " +
                    "from t100jobbplan j " +
                    "where j.tiltak_id = " + ObjectID.ToString() +
                    " and j.status_k in ('B','F') " +
                    "union " +
                    "select 'JS' isykategori, j.objectid isykode, " + ObjectID.ToString() +
                    " as tilt_objectid, j.objectid as ao_objectid, 'B' as status_k, 'B' as systemstatus, j.objid, j.tiltak_id, " +
                    "j.kategori, j.jobbspes_k, 'J' as bestilling, j.objectid, null as plan_dato, j.objectid as js_objectid, null as forf_dato, " +
                    "0 as varighet, (select arsak_k || ' - ' || beskrivelse_" + FDVLib.cStartData.LangSuffix + " from t124arsak where arsak_k = j.arsak_k) dsp_arsak_k, " +
                    "null as dsp_lev_k, j.ansvarlig_person ansvarlig, null as kontr_dato, 'JS' as ao_type, j.tidant_forf intervall, " +
                    "j.hvatid_forf interv_enh, j.forfdato dato, j.ovskrift, (select sum(kostnad) from costs_job where objectid = j.objectid) dsp_kostnad_est, " +
                    "(select sum(kostnad_brukt) from costs_job where objectid = j.objectid) dsp_kostnad, (select beskrivelse_" + FDVLib.cStartData.LangSuffix + " from jtjobbstatusnavn where kode = 'B') status " +
                    "from t29jobb_spesifikasjon j " +
                    "where j.tiltak_id = " + ObjectID.ToString() +
                    " and j.objectid not in (select nvl(js_objectid,0) from t100jobbplan)";

                WorkOrderRelationsDataSet.Clear();
                sreturn = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(WorkOrderRelationsDataSet, "tilt_ao", sQuery);

                if (sreturn != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(sreturn);
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException e)
            {
                FDVUserMessage.cUserMessage.ShowMessage(e.DatabaseMessage, FDVLib.cStartData.JTFormTitle);
            }
            catch (Exception e)
            {
                FDVUserMessage.cUserMessage.ShowMessage(e.Message, FDVLib.cStartData.JTFormTitle);
            }
        }
        #endregion

        #region Dispose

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
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion

        #region Fields

        cJTDetailGridControl gridao;
        System.Data.DataSet WorkOrderRelationsDataSet;

        #endregion
    }
}
