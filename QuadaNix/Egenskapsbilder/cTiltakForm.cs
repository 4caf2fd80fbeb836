/*
 * Object form for a record in the tiltak table that shows cost totals and keeps a TILT_AO detail
 * grid in step with changes. GetCosts sums estimated and used costs from costs_job rows linked
 * through t24jobb_historikk to this record's objectid. It writes the sums into the SUM_EST and
 * SUM_FAKT text boxes and turns a box red when its sum exceeds the planned entr_kost. The totals
 * are recomputed in the constructor, after every GetData and after every Save. After add, update
 * or delete events on the TILT_AO grid, the tilt_ao table is reloaded with the select command
 * stored in objektklassedefinisjon. The grid's layout is restored on construction and saved on
 * dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using FDVLib;
using FDVSQL;
using QuadaNix.Dialogbilder;
using QuadaNix.ISYControls;
using FDVSQL.Objektklasser;
using System.Collections;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraLayout.Customization;
using CommonLibraries.DatabaseManager;
using QuadaNix.Egenskapsbilder;
using SeldaNex;


namespace QuadaNix.Egenskapsbilder
{
    public class cTiltakForm : cObjectForm
    {
        private cJTDevExToolStrip det_tstr;
        private cJTPanelControl pan_main;
        private ISYVerticalGrid vgrid;
        private cJTDetailGridControl gridao;
        private Dictionary<string, string> texts;

        private bool b_isreadonly;
        private cNodeType propnode;
        cJTTextEdit sum_est;
        cJTTextEdit sum_fakt;

        /// <summary>
        /// Reads the first tiltak row; an empty entr_kost leaves the planned cost at 0, so any
        /// positive sum turns a box red. Example: entr_kost 1000 and job costs summing to 1200 make
        /// SUM_EST red. Nothing is queried when objectid is empty, and each sum is queried only if
        /// its text box was found. BackColor is not reset here, so a box that turned red stays red.
        /// </summary>
        private void GetCosts()
        {
            string s_objekt_id = dbval_object.DSObject.Tables["tiltak"].Rows[0]["objectid"].ToString();

            double d_planned_costs = 0;

            if (dbval_object.DSObject.Tables["tiltak"].Rows[0]["entr_kost"].ToString().Length > 0)
                d_planned_costs = Convert.ToDouble(dbval_object.DSObject.Tables["tiltak"].Rows[0]["entr_kost"]);

            if (s_objekt_id.Length > 0)
            {
                if (sum_est != null)
                {
                    double sum_est_cost = HelpClasses.GetDBDouble("select sum(costs_job.kostnad) from costs_job inner join t24jobb_historikk on costs_job.objectid = t24jobb_historikk.objectid where t24jobb_historikk.tiltak_id = " + s_objekt_id);
                    sum_est.EditValue = (sum_est_cost);
                    if (d_planned_costs < sum_est_cost)
                        sum_est.BackColor = Color.Red;
                }

                if (sum_fakt != null)
                {
                    double sum_fakt_cost = HelpClasses.GetDBDouble("select sum(costs_job.kostnad_brukt) from costs_job inner join t24jobb_historikk on costs_job.objectid = t24jobb_historikk.objectid where t24jobb_historikk.tiltak_id = " + s_objekt_id);
                    sum_fakt.EditValue = (sum_fakt_cost);

                    if (d_planned_costs < sum_fakt_cost)
                        sum_fakt.BackColor = Color.Red;
                }
            }
        }

        #region dbdata handling
        public override bool GetData(string s_nodecode)
        {
            // GetCosts runs after the base load so the sums use the freshly loaded objectid and
            // entr_kost. Equipment fields are initialised only when the panel exists, and filled
            // only when the object was found.
            bool b_ok = base.GetData(s_nodecode);
            
            GetCosts();

            if (pan_detpanel != null)
            {
                bool b_eqip = pan_detpanel.EquipGroupExists;

                InitEquipmentFields();

                if (dbval_object.ObjectFound)
                    SetEquipmentFields(s_db_event);
            }

            return b_ok;
        }

        public override bool Save()
        {
            // Totals are recomputed even when the save fails; the result of base.Save is returned
            // unchanged.
            bool b_ok = base.Save();

            GetCosts();

            return b_ok;
        }
        #endregion dbdata handling
        #region overridden form methods

        public cTiltakForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {
            // Stored before the constructor's final SetEquipmentFields call, which receives it.
            s_db_event = s_objevent;

            // The loop does not stop at the first match; every grid whose upper-cased name is
            // TILT_AO gets the group panel, the restored layout and both handlers, and gridao
            // keeps the last one.
            for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
            {
                if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "TILT_AO")
                {
                    gridao = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                    gridao.ShowGridGroupPanel = true;
                    gridao.RestoreLayout();
                    gridao.jtafterpopupevent += new EventHandler(gridao_jtafterpopupevent);
                    gridao.jtaftertoolbarevent += new EventHandler(gridao_jtaftertoolbarevent);
                    ((GridView)gridao.MainView).ExpandAllGroups();
                }
            }

            // Either text box may be absent, in which case GetCosts skips that sum.
            for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
            {
                if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "SUM_EST")
                {
                    sum_est = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                }
                else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "SUM_FAKT")
                {
                    sum_fakt = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                }
            }
            // Called only after the text boxes are found, so GetCosts has targets to write to.
            GetCosts();

            InitEquipmentFields();
            if (dbval_object.ObjectFound)
                SetEquipmentFields(s_db_event);
        }

        /// <summary>
        /// After a node is added, updated or deleted, the tilt_ao table is cleared and refilled.
        /// The stored select command gets {objectid} replaced by this record's objectid and every
        /// "_lang" replaced by "_" plus the language suffix; with suffix "en", a column name_lang
        /// becomes name_en. Groups are re-expanded after every event, even ones that do not reload.
        /// </summary>
        private void gridao_jtaftertoolbarevent(object sender, EventArgs e)
        {
            string s_eventtype = ((cJTEventArgs)e).EventType;
            if (s_eventtype == "NodeAdded" || s_eventtype == "NodeUpdated" || s_eventtype == "NodeDeleted")
            {
                if (dbval_object.DSObject.Tables.Contains("tilt_ao"))
                {
                    // Cleared first so the refill starts from an empty table.
                    dbval_object.DSObject.Tables["tilt_ao"].Clear();
                    DataSet ds = dbval_object.DSObject;
                    string sql_cmd = HelpClasses.GetDBText("select select_kommando from objektklassedefinisjon where kategori = 'TILTAK' and child_kategori = 'TILT_AO'").ToString();
                    this.formactiveconn.GetDataSet(ds, "tilt_ao", sql_cmd.Replace("{objectid}", ds.Tables["tiltak"].Rows[0]["objectid"].ToString()).Replace("_lang", "_" + cStartData.LangSuffix));
                }
            }
            ((GridView)gridao.MainView).ExpandAllGroups();
        }

        /// <summary>
        /// Same reload as the toolbar handler, run for the grid's popup events.
        /// </summary>
        private void gridao_jtafterpopupevent(object sender, EventArgs e)
        {
            string s_eventtype = ((cJTEventArgs)e).EventType;
            if (s_eventtype == "NodeAdded" || s_eventtype == "NodeUpdated" || s_eventtype == "NodeDeleted")
            {
                if (dbval_object.DSObject.Tables.Contains("tilt_ao"))
                {
                    dbval_object.DSObject.Tables["tilt_ao"].Clear();
                    DataSet ds = dbval_object.DSObject;
                    string sql_cmd = HelpClasses.GetDBText("select select_kommando from objektklassedefinisjon where kategori = 'TILTAK' and child_kategori = 'TILT_AO'").ToString();
                    this.formactiveconn.GetDataSet(ds, "tilt_ao", sql_cmd.Replace("{objectid}", ds.Tables["tiltak"].Rows[0]["objectid"].ToString()).Replace("_lang", "_" + cStartData.LangSuffix));
                }
            }
            ((GridView)gridao.MainView).ExpandAllGroups();
        }

        protected override void Dispose(bool disposing)
        {
            // Pairs with RestoreLayout in the constructor; the layout is saved before base
            // disposal, and nothing is saved if no TILT_AO grid was found.
            if (gridao != null)
                gridao.SaveLayout();

            base.Dispose(disposing);
        }
        #endregion overridden form methods
        #region private methods

        private static System.Collections.Hashtable ht_currentlayoutid = new System.Collections.Hashtable();

        #endregion private methods
    }
}
