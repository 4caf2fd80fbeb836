/*
 * Shows every proground row in a multi-select grid with an auto filter row, and hands the chosen
 * codes to the caller through ChosenProGrounds. The list is built from the grid selection the
 * first time the property is read. The exception is the toolbar's "NewProGround" path: it opens
 * NyProGround, and after a successful save it fills the list with that single new code and closes
 * with OK. The grid's toolbar events are handled here, not by the grid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.Odbc;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using System.Collections;
using FDVSQL;
using FDVLib;
using FDVDBLobs;
using CommonLibraries.DatabaseManager;
using ElneRel;
using GarnoVan;
using CommonLibraries.NorbeVo;
using Invoicing;
using DevExpress.XtraMap;
using System.Data;
using FDVUserMessage;
using System.Data.OleDb;
using ZenriVel;
using DevExpress.XtraGrid.Views.Grid;
using EphorteClient;
using DevExpress.XtraGrid;
using DevExpress.XtraBars;
using RentalModule;
using JobPlanGeneration;
using DevExpress.XtraLayout.Helpers;
using InitiativeModule.DomainHandlerLib;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTreeList;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.BandedGrid;
using SeldaNex;

namespace QuadaNix.Dialogbilder
{
    public class AddNewProGround : XtraForm
    {
        /// <summary>
        /// Null until ChosenProGrounds is first read or a new proground is saved. Once set, it is
        /// returned unchanged on every later read.
        /// </summary>
        private ArrayList al_codes;
        cJTDetailGridControl gridproground;
        DataSet _DataModel;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Reads the selection only once. For example, with grid rows 0 and 3 selected, it returns
        /// their two proground_code values, and later changes to the selection are not reflected.
        /// </summary>
        public System.Collections.ArrayList ChosenProGrounds
        {
            get
            {
                if (al_codes == null)
                {
                    al_codes = new ArrayList();

                    // GetSelectedRows returns row handles, which are mapped to their DataRows so
                    // that the proground_code column can be read.
                    int[] ricoordinate = ((GridView)gridproground.MainView).GetSelectedRows();

                    if (ricoordinate.Length > 0)
                    {
                        for (int j = 0; j < ricoordinate.Length; j++)
                        {
                            al_codes.Add(((GridView)gridproground.MainView).GetDataRow(ricoordinate[j])["proground_code"].ToString());
                        }
                    }
                }

                return al_codes;
            }
        }


        public AddNewProGround(cObject dbval_object)
        {
            InitializeComponent();

            cJTPanelControl grp_knapp = new cJTPanelControl();
            grp_knapp.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            grp_knapp.Dock = DockStyle.Bottom;
            grp_knapp.Height = 45;

            SimpleButton btnok = new SimpleButton();
            btnok.Size = new System.Drawing.Size(60, 25);
            btnok.Location = new System.Drawing.Point(175, 10);
            btnok.Text = cJTApplicationText.GetUserMessage("OK");
            btnok.Click += new EventHandler(btnok_Click);
            grp_knapp.Controls.Add(btnok);

            SimpleButton btncanc = new SimpleButton();
            btncanc.Size = new System.Drawing.Size(60, 25);
            btncanc.Location = new System.Drawing.Point(255, 10);
            btncanc.Text = cJTApplicationText.GetUserMessage("CANCEL");
            btncanc.Click += new EventHandler(btncancel_Click);
            grp_knapp.Controls.Add(btncanc);           

            // The table structure comes from a helper and is then filled with every row of
            // proground, so the grid lists the whole table.
            _DataModel = new DataSet();
            _DataModel.Tables.Add(HelpClasses.CreateDataTable("proground"));
            ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "proground", "select * from proground");

            XtraUserControl gridpanel = new XtraUserControl();
            gridproground = new cJTDetailGridControl(ref _DataModel, "PROGROUND", ref gridpanel, (string)null, false, true);
            gridproground.MultiSelect = true;
            gridproground.ShowGridAutoFilterRow = true;
            // New-relation and delete buttons are removed, so the only toolbar action added here
            // is creating a new proground.
            gridproground.HideToolbarItem("NewRel");
            gridproground.HideToolbarItem("Delete");
            gridproground.AddToolbarItem("NewProGround", cJTApplicationText.GetUserMessage("NEWPROGROUND"), 
                "NewSmall");
            gridproground.HandleToolbarEvent = false;

            // Toolbar clicks are taken by gridproground_jttoolbarclicked, which dispatches on the
            // event type.
            gridproground.jttoolbarclicked += new EventHandler(gridproground_jttoolbarclicked);

            gridpanel.Dock = DockStyle.Fill;
            this.Controls.Add(gridpanel);
            this.Controls.Add(grp_knapp);
            this.Size = new System.Drawing.Size(1000, 1000);
        }

        /// <summary>
        /// Dispatches on the prefix of the event type. "ShowProGround" runs a "Get" event on the
        /// first selected row's node and returns. "NewProGround" opens the create dialog.
        /// </summary>
        void gridproground_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs ea = (cJTEventArgs)e;
            if (ea.EventType.StartsWith("ShowProGround"))
            {
                cJTEvent jtevent = new cJTEvent();
                ArrayList al_nodes = new ArrayList();
                al_nodes.Add(gridproground.FirstSelectedRowNode);
                jtevent.PerformEvent("Get", al_nodes);
                return;
            }

            if (ea.EventType.StartsWith("NewProGround"))
            {
                NyProGround form = new NyProGround();

                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string pg_code = form.ProGroundCode;

                    // The code is accepted only when it is non-empty. It then replaces any earlier
                    // list, so the grid selection is ignored for this result.
                    if (pg_code != null && pg_code.Length > 0)
                    {
                        al_codes = new ArrayList();
                        al_codes.Add(pg_code);

                        this.DialogResult = System.Windows.Forms.DialogResult.OK;                        
                    }
                }
            }
        }

        /// <summary>
        /// Closes with Cancel; callers should not read ChosenProGrounds in this case.
        /// </summary>
        private void btncancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Closes with OK. The codes are read from the selection when the caller reads
        /// ChosenProGrounds.
        /// </summary>
        private void btnok_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Disposes the container created in InitializeComponent and then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "AddNewProGround";
        }
    }    
}
