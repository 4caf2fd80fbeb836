/*
 * A form that shows a list grid for a node and hands back the rows the user confirms. The
 * constructor builds the ribbon, a grid filling the form and a top panel with the node's name,
 * wires the grid, ribbon and Enter events, then fills the grid from the node. Pressing Return
 * stores the grid's selected nodes. It then either raises jtdialogok or, when no handler is
 * attached, closes with DialogResult.OK.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Layout;

using JTLib;
using WELDEBEX;
using JTDBConn;
using JTWin32;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
    public class cJTShowListFromExternal : cJTRibbonFormWindow
    {
        private cDBConn activeconn;
        private cJTListGrid lov_grid;
        private ArrayList al_nodes;
        private ArrayList al_searchmodules;
        private string s_LOVType;
        private string s_LOVParam;
        public event EventHandler jtdialogok;

        /// <summary>
        /// ChosenNodes and SelectedNodes return the same list, which stays null until the user
        /// presses Return.
        /// </summary>
        public ArrayList ChosenNodes => al_nodes;
        public ArrayList SelectedNodes => al_nodes;

        private string s_objcat = "U";
        private System.ComponentModel.IContainer components = null;

        public cJTShowListFromExternal(cDBConn conn, cNodeType jtnode, string s_listtype)
        {
            Text = cStartData.JTFormTitle;

            s_LOVType = s_listtype;

            InitializeRibbonForm(s_LOVType);

            activeconn = conn;

            InitializeComponent();

            lov_grid = new cJTListGrid(conn);
            lov_grid.Dock = DockStyle.Fill;

            lov_grid.SelectObjectList = true;

            lov_grid.jtlistgridupdated += lov_grid_jtlistgridupdated;
            jtdialogenter += cJTObjectLOV_jtdialogenter;
            jtribbonclicked += cJTObjectLOV_jtribbonclicked;
            // The header panel is added after the grid, so docking places it at the top first and
            // the filling grid takes the space below it.
            Controls.Add(lov_grid);

            DevExpress.XtraEditors.PanelControl ep = new DevExpress.XtraEditors.PanelControl();
            ep.Height = 60;
            ep.Dock = DockStyle.Top;

            cJTLabel lbl_title = new cJTLabel();
            lbl_title.Font = cJTFonts.HeaderFont();
            lbl_title.Location = new System.Drawing.Point(10, 30);
            lbl_title.Width = 300;
            lbl_title.Text = jtnode.NodeName;
            ep.Controls.Add(lbl_title);
            Controls.Add(ep);
            AddRibbon();

            lov_grid.UpdateFromNode(jtnode);
        }

        /// <summary>
        /// Forwards a ribbon click to the grid as an item name. It uses EventType alone, or
        /// EventType + "_" + EventParameter when a parameter is present; for example, "Open" with
        /// "3" gives "Open_3".
        /// </summary>
        private void cJTObjectLOV_jtribbonclicked(object sender, EventArgs e)
        {
            if (lov_grid != null)
            {
                if (((cJTEventArgs)e).EventParameter != null && ((cJTEventArgs)e).EventParameter.Length > 0)
                {
                    lov_grid.ViewJTItem(((cJTEventArgs)e).EventType + "_" + ((cJTEventArgs)e).EventParameter);
                }
                else
                {
                    lov_grid.ViewJTItem(((cJTEventArgs)e).EventType);
                }
            }
        }
        /// <summary>
        /// Loads work orders for the given parameter. If a row is then selected, it tells the
        /// ribbon that this row is the active node.
        /// </summary>
        private void PopulateList(string s_LOVParam)
        {
            lov_grid.GetWorkOrders(s_LOVParam);
            if(lov_grid.FirstSelectedRowNode != null)
            {
                UpdateRibbonToolbar(this, new cJTEventArgs("ActiveNodeChanged", lov_grid.FirstSelectedRowNode));
            }
        }
        /// <summary>
        /// The event type is renamed in place on the same args object before forwarding, so the
        /// ribbon handles a grid selection change as an active-node change.
        /// </summary>
        private void lov_grid_jtlistgridupdated(object sender, EventArgs e)
        {
            cJTEventArgs jte = (cJTEventArgs)e;
            if (jte.EventType == "ListSelectionChanged")
            {
                jte.EventType = "ActiveNodeChanged";
                UpdateRibbonToolbar(sender, e);
            }
        }
        /// <summary>
        /// Only a "Return" event acts here; all other Enter events are ignored.
        /// </summary>
        private void cJTObjectLOV_jtdialogenter(object sender, EventArgs e)
        {
            if (((cJTEventArgs)e).EventType == "Return")
            {
                al_nodes = lov_grid.SelectedRowNodes;
                if (jtdialogok != null)
                {
                    jtdialogok(sender, e);
                }
                else
                {
                    DialogResult = DialogResult.OK;
                }
            }
        }
       
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the scaling mode, starting client size and form name; the controls themselves are
        /// added in the constructor.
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
    }

}
