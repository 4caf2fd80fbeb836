/*
 * A Windows Forms window that lists report rows in a DevExpress grid. The constructor sets up the
 * inherited grid's main view as read-only, with a group panel, odd-row shading, a footer and
 * always-visible group footers. Initialize then binds the rows as the grid's data source.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using FDVLib;
using ZenriVel.Model.Invoices;
using RaldaFen;

namespace ElneRel
{
    public class InvoiceOverviewForm : ListReportFormBase
    {
        private IContainer components;

        public InvoiceOverviewForm()
        {
            InitializeComponent();

            // The main view is cast to GridView, so the grid's main view must be a grid view or
            // the cast throws.
            GridView gridView = (GridView)gridControl1.MainView;
            gridView.OptionsDetail.AllowExpandEmptyDetails = true;
            gridView.OptionsView.ColumnAutoWidth = false;
            gridView.OptionsView.ShowGroupPanel = true;
            gridView.OptionsView.EnableAppearanceOddRow = true;
            gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView.FocusRectStyle = DrawFocusRectStyle.CellFocus;
            gridView.OptionsBehavior.Editable = false;
            gridView.OptionsView.ShowFooter = true;
            gridView.OptionsMenu.ShowGroupSummaryEditorItem = true;
            gridView.OptionsView.GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;
        }

        /// <summary>
        /// Call this after construction and before showing the form. The grid shows one line for
        /// each element of the list.
        /// </summary>
        public void Initialize(List<InvoiceItemForReport> invoiceItems)
        {
            gridControl1.DataSource = invoiceItems;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the window size and takes the title from the application text for the key
        /// InvoiceOverviewForm.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1044, 550);
            this.Name = "InvoiceOverviewForm";
            this.Text = cJTApplicationText.GetUserMessage("InvoiceOverviewForm");
            this.ResumeLayout(false);
        }
    }
}
