/*
 * Builds its grid and toolbar in code, then keeps one piece of state, ParentContract, which
 * UpdateGridData sets from a procurement and EnableButtons reads. Each toolbar click and each
 * double click opens a modal form with a controller created for it. After the form closes, the
 * grid re-reads its data source so it shows the current values of the bound objects.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using InitiativeModule.Controllers;
using InitiativeModule.Localization;
using InitiativeModule.Models;
using InitiativeModule.Views;

namespace InitiativeModule.NavigatorItems
{
    /// <summary>
    /// The contract and invoice overview of a procurement: its main contract, with the sub
    /// contracts and invoices nested below it. "Ny endringsmelding" and "Ny faktura" add to the
    /// main contract (only once it is saved); a double click opens the focused sub contract or
    /// invoice in its own form.
    /// </summary>
    public class ContractGridUserControl : DevExpress.XtraEditors.XtraUserControl
    {
        private readonly GridControl contractGridControl = new GridControl();
        private readonly GridView gridView1 = new GridView();
        private readonly BarManager barManager1 = new BarManager();
        private readonly Bar bar1 = new Bar();
        private readonly BarDockControl barDockControlTop = new BarDockControl();
        private readonly BarButtonItem newSubContractButton = new BarButtonItem();
        private readonly BarButtonItem newInvoiceButton = new BarButtonItem();

        /// <summary>The main contract that new sub contracts and invoices are added to.</summary>
        public MainContract ParentContract { get; set; }

        public ContractGridUserControl()
        {
            contractGridControl.MainView = gridView1;
            contractGridControl.ViewCollection.Add(gridView1);
            contractGridControl.Dock = DockStyle.Fill;
            // An empty list rather than null is bound at first, the same empty list UpdateGridData
            // binds when there is no main contract.
            contractGridControl.DataSource = new List<MainContract>();
            // Column layout comes from the field setup for category CONTRACT and is applied
            // directly to gridView1.
            FieldInfo.SetGridColumnsForCategory(gridView1, "CONTRACT");
            contractGridControl.DoubleClick += contractGridControl_DoubleClick;

            newSubContractButton.Caption = "Ny endringsmelding";
            newSubContractButton.ItemClick += newSubContractButton_ItemClick;
            newInvoiceButton.Caption = "Ny faktura";
            newInvoiceButton.ItemClick += newInvoiceButton_ItemClick;
            // Items are registered with the bar manager before they are linked into the Top bar,
            // and the dock control gives the bar its strip on this control.
            barManager1.Items.Add(newSubContractButton);
            barManager1.Items.Add(newInvoiceButton);
            bar1.BarName = "Tools";
            bar1.DockStyle = BarDockStyle.Top;
            barManager1.Bars.Add(bar1);
            bar1.AddItem(newSubContractButton);
            bar1.AddItem(newInvoiceButton);
            barDockControlTop.Dock = DockStyle.Top;
            barDockControlTop.Manager = barManager1;
            barManager1.DockControls.Add(barDockControlTop);

            // WinForms docks from the last-added control, so the bar dock control takes the top
            // strip first and the filled grid gets the rest.
            Controls.Add(contractGridControl);
            Controls.Add(barDockControlTop);
            Dock = DockStyle.Fill;
            // ParentContract is still null here, so both buttons start disabled.
            EnableButtons();
        }

        /// <summary>Shows the procurement's main contract and makes it the parent of new rows.</summary>
        public void UpdateGridData(Procurement procurement)
        {
            // A null procurement clears both the parent contract and the grid.
            ParentContract = procurement == null ? null : procurement.MainContract;
            // The grid holds at most one row, the main contract itself; a procurement whose
            // MainContract is null shows an empty grid.
            contractGridControl.DataSource = ParentContract == null ? new List<MainContract>() : new List<MainContract> { ParentContract };
            EnableButtons();
        }

        /// <summary>New rows need a saved main contract.</summary>
        public void EnableButtons()
        {
            // A ContractId of 0 or below counts as not yet stored, so the buttons stay off until
            // this runs again after the contract is saved.
            bool enabled = ParentContract != null && ParentContract.ContractId > 0;
            newSubContractButton.Enabled = enabled;
            newInvoiceButton.Enabled = enabled;
        }

        private void newSubContractButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (var form = new SubContractForm())
            {
                // The button is enabled only with a saved ParentContract, so ParentContract is not
                // null when this runs from a click.
                var controller = new SubContractController(form, new SubContract(ParentContract, true));
                form.ShowDialog();
            }
            // The grid re-reads its data source whether the dialog saved anything or not.
            contractGridControl.RefreshDataSource();
        }

        private void newInvoiceButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (var form = new InvoiceForm())
            {
                // A null invoice with ParentContract starts a new invoice, while the double-click
                // path passes an existing one.
                var controller = new InvoiceController(form, null, ParentContract);
                form.ShowDialog();
            }
            contractGridControl.RefreshDataSource();
        }

        /// <summary>Opens the focused sub contract or invoice, reloaded first so the form shows stored values.</summary>
        private void contractGridControl_DoubleClick(object sender, EventArgs e)
        {
            // FocusedView can be a nested detail view rather than gridView1, so the row is read
            // from whichever view has focus.
            ColumnView view = contractGridControl.FocusedView as ColumnView;
            object focusedRow = view == null ? null : view.GetFocusedRow();
            if (focusedRow == null)
            {
                return;
            }
            // Exact type checks: the MainContract row, or any other type, opens nothing, but the
            // grid is still refreshed below.
            if (focusedRow.GetType() == typeof(SubContract))
            {
                var subContract = (SubContract)focusedRow;
                // Reloading replaces any unsaved in-memory values on this row with the stored ones
                // before the form opens.
                subContract.RefreshObjectFromDatabase();
                using (var form = new SubContractForm())
                {
                    var controller = new SubContractController(form, subContract);
                    form.ShowDialog();
                }
            }
            else if (focusedRow.GetType() == typeof(Invoice))
            {
                var invoice = (Invoice)focusedRow;
                invoice.RefreshObjectFromDatabase();
                using (var form = new InvoiceForm())
                {
                    // An invoice with no main contract of its own falls back to the contract shown
                    // in the grid.
                    var controller = new InvoiceController(form, invoice, invoice.MainContract ?? ParentContract);
                    form.ShowDialog();
                }
            }
            contractGridControl.RefreshDataSource();
        }
    }
}
