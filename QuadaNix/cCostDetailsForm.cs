/*
 * Shows the cost rows of one vedltype/kosttype pair from a shared DataSet in an editable grid,
 * with a toolstrip above it. The constructor stores the connection, DataSet and the two type
 * values, then builds the toolstrip and a detail grid whose view is fixed to that pair. Toolstrip
 * clicks add a row stamped with the pair, delete the selected rows, or commit the pending edit and
 * raise jtsavecosts. The form writes nothing to the database itself, so saving is left to whatever
 * handles jtsavecosts.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraEditors;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using System.Data.SqlClient;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid.Columns;
using FDVLib;
using FDVSQL;


namespace QuadaNix
{
    public class cCostDetailsForm : cJTRibbonFormWindow
    {
        /// <summary>
        /// Connection supplied by the caller and handed on to the detail grid.
        /// </summary>
        private CommonLibraries.DatabaseManager.DatabaseHandler formactiveconn = null;


        /// <summary>
        /// Together with s_kosttype, this both filters the grid and stamps new rows, so any row
        /// added here stays visible.
        /// </summary>
        private string s_vedltype;
        private string s_kosttype;

        /// <summary>
        /// This is the caller's own DataSet object, so rows added or deleted here are visible to
        /// the caller.
        /// </summary>
        private DataSet ds_rcm;

        private cJTDetailGridControl det_grid;

        /// <summary>
        /// Raised by Save only after the grid's pending edit has been pushed into the DataRow.
        /// </summary>
        public event EventHandler jtsavecosts;

        #region Form construction
        public cCostDetailsForm(CommonLibraries.DatabaseManager.DatabaseHandler conn, ref DataSet ds, string s_vt, string s_kt)
        {
            this.formactiveconn = conn;
            this.ds_rcm = ds;
            this.s_vedltype = s_vt;
            this.s_kosttype = s_kt;

            



            string TranslationKey = "LOVSTD";
            InitializeRibbonForm(TranslationKey);
            this.Text = cStartData.JTFormTitle;

            this.StartPosition = FormStartPosition.CenterScreen;
            this.Size = new System.Drawing.Size(600, 400);

            this.AutoScroll = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Font = cJTFonts.JTFont;

            cJTDevExToolStrip tstr_DET = null;
            // The toolstrip layout is keyed by the upper-cased kosttype; for example, kosttype
            // "abc" gives "FORMRCMDETKOST_ABC".
            tstr_DET = new cJTDevExToolStrip(conn, "FORMRCMDETKOST_" + s_kosttype.ToUpper(), "", null);
            tstr_DET.ItemClicked += new EventHandler(det_tstr_ItemClicked);

            tstr_DET.Dock = DockStyle.Top;

            DevExpress.XtraEditors.XtraUserControl panelInnerControl = new DevExpress.XtraEditors.XtraUserControl();
            panelInnerControl.Dock = DockStyle.Fill;

            det_grid = new cJTDetailGridControl(formactiveconn, ref ds, "", "", ""
                            , "RCMDETKOST_"+s_kosttype.ToUpper(), false, 600, false, ref panelInnerControl, null, null, false);
            GridView detMainView = (GridView)det_grid.MainView;
            // Blocking filtering and hiding the filter panel below keep the user from widening or
            // clearing the pair filter.
            detMainView.OptionsCustomization.AllowFilter = false;
            // New rows from NewRel carry these same two values, so they pass this filter and show
            // up at once.
            detMainView.ActiveFilter.NonColumnFilter = "vedltype = '" + s_vedltype + "' and kosttype = '" + s_kosttype + "'";

            detMainView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;

            // The Top-docked toolstrip is added after the Fill panel, so it claims its strip first
            // and the panel fills only the remaining space.
            this.Controls.Add(panelInnerControl);
            this.Controls.Add(tstr_DET);


            AddRibbon();
        }
        #endregion

        private void det_tstr_ItemClicked(object sender, EventArgs e)
        {
            // Assumes the event arrives as a DevExpress ItemClickEventArgs whose item carries a
            // non-null Tag.
            string tag = ((e as DevExpress.XtraBars.ItemClickEventArgs).Item.Tag).ToString();

            if (tag == "NewRel")
            {
                DataTable dtcosts = ds_rcm.Tables["t165rcm_kost_rader"];
                // If the cost table is missing from the DataSet, NewRel does nothing.
                if (dtcosts != null)
                {

                    DataRow rd = dtcosts.NewRow();
                    // Takes the analyse_id from the first analysis row, so the DataSet must hold
                    // at least one row in t163rcm_analyse.
                    rd["analyse_id"] = ds_rcm.Tables["t163rcm_analyse"].Rows[0]["analyse_id"];
                    rd["vedltype"] = s_vedltype;
                    rd["kosttype"] = s_kosttype;

                    dtcosts.Rows.Add(rd);
                }
            }
            else if (tag == "Delete")
            {
                ((GridView)det_grid.MainView).DeleteSelectedRows();
            }
            else if (tag == "Save")
            {
                // Closing the editor and updating the current row pushes a half-typed cell value
                // into the DataSet before the handler runs.
                if (det_grid.MainView != null)
                {
                    ((GridView)det_grid.MainView).CloseEditor();
                    ((GridView)det_grid.MainView).UpdateCurrentRow();
                }

                // With no subscriber, Save only commits the pending edit into the DataSet.
                if (jtsavecosts != null)
                {
                    jtsavecosts(sender, new cJTEventArgs("SaveCosts"));
                }


            }

        }

    }
}
