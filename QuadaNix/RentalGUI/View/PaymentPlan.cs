/*
 * Shows the invoices of one lease in a two-level grid, with master rows of InvoiceRow and a detail
 * level bound through the "InvoiceCostRows" relation. UpdateData or SetDataSource fetches and
 * sorts the rows through GetInvoiceOverview and binds them to the grid. The grid's Load handler
 * then configures the master view: options, two row highlight rules, localized columns and
 * read-only cells. ViewRegistered hides repeated columns and localizes each detail view. The
 * document link column and the toolbar button are the only ways to open an invoice or its
 * document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using Rental = ZenriVel.Reports.View;
using QuadaNix.RentalGUI.Utilities;
using RentalModule.View;
using RentalModule.Model.Invoices;
using ZenriVel.Model.Reports;
using FDVLib;
using ZenriVel.Reports.View;
using DevExpress.XtraGrid.Views.Base;
using RentalModule.Database;
using System.Windows.Forms;

namespace QuadaNix.RentalGUI.View
{
    public partial class PaymentPlan : XtraUserControl
    {
        /// <summary>
        /// Created lazily on the first grid load and reused afterwards, so the "PAYMENTPLAN" column
        /// setup is built once per control.
        /// </summary>
        private ReportLocalization localizationInfo;
        /// <summary>
        /// Detail-level counterpart, created on the first registered detail view and shared by
        /// every later one under "PAYMENTPLANDETAIL".
        /// </summary>
        ReportLocalization localizationInfoDetail;

        public PaymentPlan()
        {
            InitializeComponent();
            // The designer sets the link editor's format type to Custom; this formatter supplies
            // the displayed text. It must run after InitializeComponent, because the editor does
            // not exist before that.
            invoiceDocumentHyperLinkEdit.DisplayFormat.Format = new InvoiceHyperLinkFormatter();
        }

        /// <summary>
        /// A lease id that does not parse as a long returns an empty list without querying. For
        /// example, "abc" gives no rows, while "42" queries with the filter "where lealease_id =
        /// 42". The fetch fills both lists, but only the invoice rows are returned.
        /// </summary>
        public List<InvoiceRow> GetInvoiceOverview(string lealeaseId)
        {
            long leaseIdValue;
            if (!long.TryParse(lealeaseId, out leaseIdValue))
            {
                return new List<InvoiceRow>();
            }
            string filter = string.Format("where lealease_id = {0}", leaseIdValue);
             var listInvoiceRows = new List<InvoiceRow>();
            List<InvoiceCostRow> listInvoiceCostRows = new List<InvoiceCostRow>();
            InvoiceRow.FetchLeaseInvoicesForReportFromDatabase(includeInvoices: true, includeInvoiceCosts: true, includeAvoirs: true, useCache: true, whereStatement: filter, leaseId: lealeaseId, includeUnitCosts: false, listOfInvoiceRows: listInvoiceRows, listOfInvoiceCostRows: listInvoiceCostRows);

                  return listInvoiceRows;
        }

        public void SetDataSource(string lealeaseID)
        {
            // Rows are ordered by contract, then year, then period. The designer also sorts
            // masterView by InvoicingYear, so on screen the year takes precedence and this
            // ordering only settles ties.
            paymentGridControl.DataSource =
               GetInvoiceOverview(lealeaseID)
                   .OrderBy(invrow => invrow.ContractNumber)
                   .ThenBy(invrow => invrow.InvoicingYear)
                   .ThenBy(invrow => invrow.InvoicingPeriod);
        }

        /// <summary>
        /// The argument goes straight to SetDataSource, so it must be the lease id that
        /// GetInvoiceOverview parses.
        /// </summary>
        public void UpdateData(string contractId)
        {
            SetDataSource(contractId);
        }

        private void paymentGridControl_Load(object sender, EventArgs e)
        {
            if (paymentGridControl.MainView != null)
            {
                // The cast assumes the main view is the designer's GridView.
                GridView mainView = (GridView)paymentGridControl.MainView;
                CustomerAdjusments.AdjustReportAccordingToCustomer(mainView);

                mainView.OptionsDetail.AllowExpandEmptyDetails = true;
                mainView.OptionsSelection.MultiSelect = true;
                mainView.OptionsView.ColumnAutoWidth = false;
                mainView.OptionsView.ShowGroupPanel = true;
                mainView.OptionsView.EnableAppearanceOddRow = true;
                mainView.OptionsSelection.EnableAppearanceFocusedCell = false;
                mainView.FocusRectStyle = DrawFocusRectStyle.CellFocus;

                mainView.OptionsView.ShowFooter = true;
                mainView.OptionsMenu.ShowGroupSummaryEditorItem = true;
                mainView.OptionsMenu.ShowConditionalFormattingItem = true;
                mainView.OptionsView.GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;

                // The rule is anchored to the first column, but ApplyToRow colours the whole row
                // of any invoice that is in the invoice log.
                GridFormatRule formatRule = new GridFormatRule();
                FormatConditionRuleExpression formatConditionCondition = new FormatConditionRuleExpression();
                formatRule.Column = mainView.Columns[0];
                formatRule.ApplyToRow = true;
                formatConditionCondition.Appearance.BackColor = System.Drawing.Color.LightGreen;
                formatConditionCondition.Expression = "[IsInInvoiceLog] == True";
                formatRule.Rule = formatConditionCondition;
                mainView.FormatRules.Add(formatRule);

                //highlight invoices in invoice suggestions
                GridFormatRule formatRuleSuggestions = new GridFormatRule();
                FormatConditionRuleExpression formatConditionSuggestions = new FormatConditionRuleExpression();
                formatRuleSuggestions.Column = mainView.Columns[0];
                formatRuleSuggestions.ApplyToRow = true;
                formatConditionSuggestions.Appearance.BackColor = System.Drawing.Color.Yellow;
                formatConditionSuggestions.Expression = "[IsInInvoiceSuggestions] == True";
                formatRuleSuggestions.Rule = formatConditionSuggestions;
                mainView.FormatRules.Add(formatRuleSuggestions);

                if (localizationInfo == null)
                {
                    localizationInfo = new ReportLocalization();
                    localizationInfo.ReportName = "PAYMENTPLAN";
                }
                if (localizationInfo != null)
                {
                    localizationInfo.SetGridColumnsForFieldInfoList(mainView);
                }

                // This loop runs after localization so it covers the final column set. The
                // document link column stays editable because its clicks must reach
                // invoiceDocumentHyperLinkEdit_OpenLink.
                foreach (GridColumn gridColumn in mainView.Columns)
                {
                    if (gridColumn != colInvoiceDocumentLink)
                    {
                        gridColumn.OptionsColumn.AllowEdit = false;
                    }
                }

                showInvoiceBtn.Text = cJTApplicationText.GetMenuText("ShowInvoiceButtonText");
            }
        }


        /// <summary>
        /// Columns are looked up by field name and null-checked, because a registered view may lack
        /// any of them. Hiding them avoids repeating values already visible on the parent invoice
        /// row.
        /// </summary>
        private void paymentGridControl_ViewRegistered(object sender, ViewOperationEventArgs e)
        {
            if (e.View != null)
            {
                ColumnView view = (ColumnView)e.View;
                if (view.Columns["IsForeCast"] != null)
                {
                    view.Columns["IsForeCast"].Visible = false;
                }
                if (view.Columns["InvoiceMonthText"] != null)
                {
                    view.Columns["InvoiceMonthText"].Visible = false;
                }
                if (view.Columns["InvoicingYear"] != null)
                {
                    view.Columns["InvoicingYear"].Visible = false;
                }
                if (view.Columns["IsCreditInvoice"] != null)
                {
                    view.Columns["IsCreditInvoice"].Visible = false;
                }
                if (view.Columns["IsInInvoiceLog"] != null)
                {
                    view.Columns["IsInInvoiceLog"].Visible = false;
                }
                if (view.Columns["CustomerName"] != null)
                {
                    view.Columns["CustomerName"].Visible = false;
                }
                if (view.Columns["ContractNumber"] != null)
                {
                    view.Columns["ContractNumber"].Visible = false;
                }
                if (view.Columns["Name"] != null)
                {
                    view.Columns["Name"].Visible = false;
                }
                if (localizationInfoDetail == null)
                {
                    localizationInfoDetail = new ReportLocalization();
                    localizationInfoDetail.ReportName = "PAYMENTPLANDETAIL";
                }
                if (localizationInfoDetail != null)
                {
                    localizationInfoDetail.SetGridColumnsForFieldInfoList(view);
                }
            }
        }

        /// <summary>
        /// A null EditValue or the text "0" means there is no document, and nothing opens. Any
        /// other value is passed as a string to the document viewer with the active database
        /// handler.
        /// </summary>
        private void invoiceDocumentHyperLinkEdit_OpenLink(object sender, OpenLinkEventArgs e)
        {
            if (((HyperLinkEdit)sender) != null && (((HyperLinkEdit)sender)).EditValue != null && ((((HyperLinkEdit)sender)).EditValue).ToString() != "0")
            {
                cShowDocument.ShowDocObject(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ((((HyperLinkEdit)sender)).EditValue).ToString());
            }
        }

        private void showInvoiceBtn_Click(object sender, System.EventArgs e)
        {
            // FocusedView may be the master view or an expanded detail view, so the focused row is
            // not necessarily an invoice.
            object row = ((ColumnView)paymentGridControl.FocusedView).GetFocusedRow();

            if (row != null)
            {
                // The type must match exactly, so a cost row focused in a detail view does
                // nothing.
                if (row.GetType() == typeof(InvoiceRow))
                {
                    // Forecast rows open nothing. For other rows, IsInInvoiceLog is passed along
                    // to the fetch with the row's InvoiceID.
                    if (((InvoiceRow)row).IsForeCast == false)
                    {
                        Invoice invoice =
                                RentalModule.Database.InvoiceDatabaseHandler.Instance
                                    .FetchInvoiceAndDetails(0, ((InvoiceRow)row).InvoiceID, ((InvoiceRow)row).IsInInvoiceLog);

                        // A null result from the fetch is silently ignored. Otherwise the invoice
                        // opens in a modal dialog.
                        if (invoice != null)
                        {
                            InvoiceView invoiceView = new InvoiceView(invoice);
                            invoiceView.ShowDialog();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each DateTime cell gets a new date editor that shows DateTime.MinValue as empty text
        /// instead of a date.
        /// </summary>
        private void MasterView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column.ColumnType == typeof(DateTime))
            {
                RepositoryItemDateEdit item = new RepositoryItemDateEdit();
                item.NullDate = DateTime.MinValue;
                item.NullText = string.Empty;

                e.RepositoryItem = item;
            }
        }

    }
}
