/*
 * A large form that lists a given table of invoice results in a filterable detail grid and opens
 * related objects for the focused row. Two toolbar items and a double-click each raise a "Get"
 * event carrying a cNodeType. That node type is either the row's invoice (LEAOUT, from leaout_id)
 * or its lease contract (LEALEASE, from lealease_id). A double-click tries the invoice first and
 * falls back to the contract when the row has no invoice.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using JTLib;
using WELDEBEX;
using QuadaNix;

namespace SeldaNex.Dialogbilder
{
    public class InvoiceResults : DevExpress.XtraEditors.XtraForm
    {
        private DataSet _DataModel;
        private cJTDetailGridControl gridinvres;


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public InvoiceResults(DataTable dt)
        {
            InitializeComponent();

            Size = new Size(1000, 1000);

            _DataModel = new DataSet();
            // A DataTable can belong to only one DataSet, so passing a table that already has one
            // makes Tables.Add throw ArgumentException.
            _DataModel.Tables.Add(dt);

            cJTPanelControl pnl_all = new cJTPanelControl();
            pnl_all.Dock = DockStyle.Fill;

            Controls.Add(pnl_all);

            XtraUserControl grdinv_user = new XtraUserControl();
            // Binds the grid to _DataModel under the INVOICERESULT layout key and places it in
            // grdinv_user, which is later docked into the group.
            gridinvres = new cJTDetailGridControl(ref _DataModel, "INVOICERESULT", ref grdinv_user, null, false, true);
            gridinvres.ShowGridAutoFilterRow = true;
            gridinvres.HideToolbarItem("NewRel");
            gridinvres.HideToolbarItem("Delete");
            gridinvres.AddToolbarItem("ShowContract", "Vis leiekontrakt", "PropSmall");
            gridinvres.AddToolbarItem("ShowInvoice", "Vis faktura", "PropSmall");
            // Disables the grid's own toolbar handling and removes its double-click handler, and
            // the form then attaches its own handlers for both.
            gridinvres.HandleToolbarEvent = false;
            gridinvres.RemoveDoubleClickEvent();
            ((Control)gridinvres).DoubleClick += new EventHandler(gridinvres_DoubleClick);
            gridinvres.jttoolbarclicked += new EventHandler(gridinvres_jttoolbarclicked);


            grdinv_user.Dock = DockStyle.Fill;            
            GroupControl grp_res = new GroupControl();
            grp_res.Size = new Size(600, 480);
            grp_res.Location = new Point(10, 100);
            grp_res.Controls.Add(grdinv_user);
            // Fill docking overrides the size and location set above, so the group fills the whole
            // panel.
            grp_res.Dock = DockStyle.Fill;            
            pnl_all.Controls.Add(grp_res);
        }

        void gridinvres_jttoolbarclicked(object sender, EventArgs e)
        {
            // The toolbar passes its own event args type; event types are matched by prefix, and
            // any type other than the two added items is ignored.
            FDVSQL.cJTEventArgs arg = (FDVSQL.cJTEventArgs)e;
            if (arg.EventType.StartsWith("ShowContract"))
            {
                ShowContract();
            }
            else if (arg.EventType.StartsWith("ShowInvoice"))
            {
                ShowInvoice();
            }
        }

        /// <summary>
        /// Opens the invoice when the row has one; otherwise ShowInvoice returns false and the
        /// contract is opened instead.
        /// </summary>
        private void gridinvres_DoubleClick(object sender, EventArgs e)
        {
            if (!ShowInvoice())
            {
                ShowContract();
            }
        }
        /// <summary>
        /// Returns true only when a row is focused and its leaout_id is not "0", which this code
        /// treats as the marker for a row without an invoice.
        /// </summary>
        private bool ShowInvoice()
        {
            GridView gridView;
            DataRow focusedDataRow;
            gridView = (GridView)gridinvres.MainView;
            focusedDataRow = gridView.GetFocusedDataRow();
            if (focusedDataRow == null)
            {
                return false;
            }
            if (focusedDataRow["leaout_id"].ToString() != "0")
            {
                cNodeType NodeType = new cNodeType();
                NodeType.ObjectCategory = "LEAOUT";
                NodeType.NodeCode = focusedDataRow["leaout_id"].ToString();
                cJTEvent evp = new cJTEvent();
                System.Collections.ArrayList Arg = new System.Collections.ArrayList();
                Arg.Add(NodeType);
                // Raises the application's "Get" event with the node type as its single argument
                // to open the object.
                evp.PerformEvent("Get", Arg);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Unlike ShowInvoice, opens the contract for any focused row without checking the id.
        /// </summary>
        private bool ShowContract()
        {
            GridView gridView;
            DataRow focusedDataRow;
            gridView = (GridView)gridinvres.MainView;
            // With no focused row GetFocusedDataRow returns null, and nothing is opened.
            focusedDataRow = gridView.GetFocusedDataRow();
            if (focusedDataRow == null)
            {
                return false;
            }
            cNodeType NodeType = new cNodeType();
            NodeType.ObjectCategory = "LEALEASE";
            NodeType.NodeCode = focusedDataRow["lealease_id"].ToString();
            cJTEvent evp = new cJTEvent();
            System.Collections.ArrayList Arg = new System.Collections.ArrayList();
            Arg.Add(NodeType);
            evp.PerformEvent("Get", Arg);
            return true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "InvoiceResults";
        }
        #endregion
    }
}
