/*
 * Shows and edits the cost rows for one vedltype and kosttype pair in a shared DataSet, through a
 * toolstrip and a detail grid. The constructor keeps the connection, the DataSet and both type
 * strings, builds the toolstrip and grid from layout keys derived from kosttype, and locks the
 * grid view to rows matching the pair. Toolstrip clicks go to det_tstr_ItemClicked: "NewRel" adds
 * a prefilled row, "Delete" removes selected rows, and "Save" commits any open edit and then
 * raises jtsavecosts. The form writes nothing to the database itself, so storing the rows is left
 * to subscribers of that event.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using JTDBConn;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraSpellChecker;
using JTLib;
using WELDEBEX;
using JTWin32;
using SeldaNex;
using LanviZo;
using JTReports;
using JTCharts;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
    public class cCostDetailsForm : cJTRibbonFormWindow
    {
        private cDBConn formactiveconn;
        private string s_vedltype;
        private string s_kosttype;
        /// <summary>
        /// The DataSet given to the constructor, which is also passed by ref to the grid, so rows
        /// added to it here show up in the grid.
        /// </summary>
        private DataSet ds_rcm;

        private cJTDetailGridControl det_grid;

        /// <summary>
        /// Raised only on "Save", with a cJTEventArgs carrying "SaveCosts".
        /// </summary>
        public event EventHandler jtsavecosts;

        public cCostDetailsForm(cDBConn conn, ref DataSet ds,
            string s_vt, string s_kt)
            : base()
        {
            formactiveconn = conn;
            ds_rcm = ds;

            s_vedltype = s_vt;
            s_kosttype = s_kt;

            string s_rs = "LOVSTD";

            this.InitializeRibbonForm(s_rs);

            this.Text = cStartData.JTFormTitle;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Size = new Size(600, 400);
            this.AutoScroll = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Font = cJTFonts.JTFont;

            cJTDevExToolStrip det_tstr = null;
            // The layout key ends in the upper-cased kosttype, so kosttype "x" gives
            // "FORMRCMDETKOST_X"; a null kosttype throws here.
            det_tstr = new cJTDevExToolStrip(conn, "FORMRCMDETKOST_" + s_kosttype.ToUpper(), "", null);
            det_tstr.ItemClicked += new EventHandler(det_tstr_ItemClicked);
            det_tstr.Dock = DockStyle.Top;

            XtraUserControl pp_typ = new XtraUserControl();
            pp_typ.Dock = DockStyle.Fill;
            det_grid = new cJTDetailGridControl(this.formactiveconn, ref ds, "", "", "",
                "RCMDETKOST_" + s_kosttype.ToUpper(), false, 600, false, ref pp_typ, null, null, false);

            GridView gridview = (GridView) det_grid.MainView;

            gridview.OptionsCustomization.AllowFilter = false;
            // With vedltype "A" and kosttype "B" this filter reads "vedltype = 'A' and kosttype =
            // 'B'"; because filtering is disabled and the panel is hidden, the user cannot change
            // it.
            gridview.ActiveFilter.NonColumnFilter = "vedltype = '" + s_vedltype + "' and kosttype = '" + s_kosttype + "'";
            gridview.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never; 

            // Docking follows reverse z-order, so the later-added toolstrip is laid out first at
            // the top and the panel fills the rest.
            this.Controls.Add(pp_typ);
            this.Controls.Add(det_tstr);

            this.AddRibbon();
        }

        private void det_tstr_ItemClicked(object sender, System.EventArgs e)
        {
            // Every click reads the Tag of the clicked item, so e must be an ItemClickEventArgs
            // and the item must have a Tag.
            string s_tag = ((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag.ToString();
            if (s_tag == "NewRel")
            {
                // When the table is absent, "NewRel" does nothing.
                DataTable dt = ds_rcm.Tables["t165rcm_kost_rader"];
                if (dt != null)
                {
                    DataRow newrow = dt.NewRow();
                    // The analyse_id comes from the first analysis row, and the two types are set
                    // so the new row passes the grid filter and appears at once.
                    newrow["analyse_id"] = ds_rcm.Tables["t163rcm_analyse"].Rows[0]["analyse_id"];
                    newrow["vedltype"] = s_vedltype;
                    newrow["kosttype"] = s_kosttype;

                    dt.Rows.Add(newrow);
                }
            }
            else if (s_tag == "Delete")
            {
                ((ColumnView)det_grid.MainView).DeleteSelectedRows();
            }
            else if (s_tag == "Save")
            {
                // Closing the editor and ending the row edit commits any pending cell edit into
                // the DataRow before listeners save.
                if (det_grid.MainView != null)
                {
                    ((BaseView)det_grid.MainView).CloseEditor();
                    ((ColumnView)det_grid.MainView).UpdateCurrentRow();
                }

                // With no subscriber, the edits stay in the DataSet only.
                if (jtsavecosts != null)
                {
                    jtsavecosts(sender, new cJTEventArgs("SaveCosts"));
                }
            }
        }
    }
}
