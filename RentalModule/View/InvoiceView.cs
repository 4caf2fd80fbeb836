/*
 * Shows one rental invoice for viewing and editing: header fields are bound through
 * invoiceBindingSource, the invoice lines fill the grid, and attachments are handled by a
 * DocumentRelationControl placed in attachmentGroup. The constructor enables or disables the
 * check, approve and reject boxes from the active user's rights, and locks the form once the
 * invoice has a batch number. Load binds the data, marks missing account codes in red and changes
 * which grid columns can be edited based on the kind of invoice. Row updates and bound-item
 * changes set a shared change flag, which FormClosing reads together with the invoice's own flag
 * and the attachment control to decide whether to ask about saving.
 */
using System;
using System.Windows.Forms;
using RentalModule.Model.Invoices;
using RentalModule.Model.Users;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using WelriLix;
using FDVUserMessage;
using QuadaNix.Skjermbildekomponenter;
using InitiativeModule.Localization;
using fc = FDVLib;
using ft = FDVLib;

namespace RentalModule.View
{
    public partial class InvoiceView : XtraForm
    {
        /// <summary>
        /// Invoice shown by the form; header controls and the grid write straight into this object,
        /// so discarding edits means reloading it.
        /// </summary>
        Invoice currentInvoice;
        DocumentRelationControl documentRelationControl;
        /// <summary>
        /// Set by grid row updates and by bound-item changes on the header; read only when the form
        /// closes.
        /// </summary>
        bool invoiceHasChanges;
        /// <summary>
        /// True when the invoice has a non-zero batch number; this makes most of the form
        /// read-only.
        /// </summary>
        bool invoicesIsInLog;

        System.ComponentModel.IContainer components;
        BindingSource invoiceBindingSource;
        PanelControl panelControl1;
        SimpleButton saveButton;
        SplitContainerControl splitContainerControl2;
        SplitContainerControl splitContainerControl5;
        GroupControl groupControl1;
        TextEdit textEdit1;
        LabelControl labelControl1;
        GroupControl attachmentGroup;
        GroupControl groupControl3;
        GridControl gridControl;
        GridView gridView;
        PanelControl panelControl3;
        SimpleButton simpleButton1;
        TextEdit textEdit2;
        LabelControl labelControl2;
        TextEdit customerAddress;
        LabelControl customerAddressLabel;
        TextEdit dueDate;
        LabelControl dueDateLabel;
        TextEdit textEdit5;
        LabelControl labelControl5;
        TextEdit textEdit6;
        LabelControl labelControl6;
        TextEdit invoicingYear;
        LabelControl invoicingYearLabel;
        TextEdit textEdit8;
        LabelControl labelControl8;
        GroupControl groupControl4;
        TextEdit CheckedDateTextEdit;
        LabelControl checkedDateLabel;
        CheckEdit ControlledCheckEdit;
        LabelControl labelControl10;
        TextEdit CheckedByTextEdit;
        LabelControl labelControl9;
        LabelControl approvedDateLabel;
        LabelControl labelControl13;
        LabelControl labelControl14;
        TextEdit ApprovedDateTextEdit;
        CheckEdit ApproveCheckEdit;
        TextEdit ApprovedByTextEdit;
        GroupControl groupControl5;
        MemoEdit externalNoteEdit;
        LabelControl labelControl16;
        MemoEdit internalNoteEdit;
        LabelControl labelControl15;
        TextEdit textEdit13;
        LabelControl labelControl17;
        TextEdit createdDate;
        LabelControl createdDateLabel;
        TextEdit textEdit15;
        LabelControl labelControl19;
        CheckEdit TransferredToLog;
        LabelControl labelControl21;
        HyperLinkEdit relatedCorrection;
        HyperLinkEdit relatedInvoice;
        LabelControl labelControl3;
        DateEdit dueDateOverrideDateEdit;
        BindingSource fakturalinjerBindingSource;
        RepositoryItemLookUpEdit CostCategoryLookUpEdit;
        RepositoryItemLookUpEdit CostAccountLookUpEdit;
        RepositoryItemLookUpEdit CostCenterLookUpEdit;
        RepositoryItemLookUpEdit CostOrgLookUpEdit;
        RepositoryItemLookUpEdit CostServiceLookUpEdit;
        RepositoryItemLookUpEdit ProCodeLookUpEdit;
        RepositoryItemLookUpEdit ProBldCodeLookUpEdit;
        RepositoryItemLookUpEdit ProFloorLookUpEdit;
        RepositoryItemLookUpEdit ProFlatLookUpEdit;
        RepositoryItemLookUpEdit ProRoomLookUpEdit;
        RepositoryItemLookUpEdit ProGroundLookUpEdit;
        RepositoryItemLookUpEdit ProLandLookUpEdit;
        RepositoryItemLookUpEdit ProZoneLookUpEdit;
        GridColumn colInvoiceId;
        GridColumn colInvoiceLineId;
        GridColumn colLeaseDetId;
        GridColumn colLeaseDetType;
        GridColumn colPeriodsStartDate;
        GridColumn colPeriodsNumber;
        GridColumn colPeriodRule;
        GridColumn colProName;
        GridColumn colProBldName;
        GridColumn colProFloorName;
        GridColumn colProFlatName;
        GridColumn colProZoneName;
        GridColumn colProRoomName;
        GridColumn colProLandName;
        GridColumn colProGroundName;
        GridColumn colProCode;
        GridColumn colProBldCode;
        GridColumn colProFloorCode;
        GridColumn colProFlatCode;
        GridColumn colProZoneCode;
        GridColumn colProRoomCode;
        GridColumn colProLandCode;
        GridColumn colProGroundCode;
        GridColumn colPeriodRuleDescription;
        GridColumn colAccountsForLineIsNotValid;
        GridColumn colLealeaseId;
        GridColumn colLeaseContract;
        GridColumn colCostPrYear;
        GridColumn colCostPrMonth;
        GridColumn colCostPrUnit;
        GridColumn colCostPrArea;
        GridColumn colArea;
        GridColumn colNoOfUnits;
        GridColumn colCostAddDescription;
        GridColumn colCostCategoryDescription;
        GridColumn colCostCategory;
        GridColumn colCostArticle;
        GridColumn colCostArticleDescription;
        GridColumn colCostServiceDescription;
        GridColumn colCostService;
        GridColumn colCostServiceDerivedFromCostCategory;
        GridColumn colCostAccountDescription;
        GridColumn colCostAccount;
        GridColumn colCostOrgDerivedFromCostCategory;
        GridColumn colCostOrg;
        GridColumn colCostOrgDescription;
        GridColumn colCostCenterDescription;
        GridColumn colCostCenter;
        GridColumn colCostCenterDerivedFromCostCategory;
        GridColumn colProjectCode;
        GridColumn colInvVatCode;
        GridColumn colInvVatCodeDerivedFromCostCategory;
        GridColumn colFromDate;
        GridColumn colToDate;
        GridColumn colSeasonStartDay;
        GridColumn colSeasonStartMonth;
        GridColumn colSeasonEndDay;
        GridColumn colSeasonEndMonth;
        GridColumn colCostItemAddDescription;
        GridColumn colCostItemDescription;
        GridColumn colCostItemDetailDescription;
        GridColumn colCreatedDate;
        GridColumn colCreatedBy;
        GridColumn colModifiedDate;
        GridColumn colLoggedDate;
        GridColumn colLoggedBy;
        GridColumn colModifiedBy;
        GridColumn colCostForPeriod;
        GridColumn colCostForPeriodRounded;
        GridColumn colCorrectedCostForPeriod;
        GridColumn colCorrectedCostForPeriodRounded;
        GridColumn colPreviouslyInvoicedPeriod;
        GridColumn colPreviouslyInvoicedPeriodRounded;
        GridColumn colNote;
        GridColumn colIsInvoiceAble;
        BindingSource proObjectBindingSource;
        BindingSource proBldObjectBindingSource;
        BindingSource proBldFloorObjectBindingSource;
        BindingSource proBldFlatObjectBindingSource;
        BindingSource proBldZoneObjectBindingSource;
        BindingSource proBldRoomObjectBindingSource;
        BindingSource proLandObjectBindingSource;
        BindingSource proGroundObjectBindingSource;
        GridView gridView1;
        BindingSource costCategoryBindingSource;
        BindingSource costAccountBindingSource;
        BindingSource costCenterBindingSource;
        BindingSource costOrgItemBindingSource;
        BindingSource costServiceBindingSource;
        RepositoryItemLookUpEdit CostArticleLookUpEdit;
        BindingSource costArticleBindingSource;
        GridColumn colBuildingCostName;
        GridColumn colPropertyCostName;
        LabelControl labelControl11;
        LabelControl labelControl7;
        LabelControl labelControl4;
        TextEdit RejectedDateTextEdit;
        CheckEdit RejectCheckEdit;
        TextEdit RejectedByTextEdit;
        GridColumn colProCode1;
        GridColumn colName;
        RepositoryItemLookUpEdit PropertyCostCodeLookUpEdit;
        RepositoryItemLookUpEdit BuildingCostCodeLookUpEdit;
        GridColumn colPropertyCostCode;
        GridColumn colBuildingCostCode;
        GridColumn colCostForPeriodInvoiceView;

        public InvoiceView(Invoice invoice)
        {
            this.currentInvoice = invoice;
            InitializeComponent();
            // With the null-conditional operators a null invoice gives a title of just " - ".
            Text = currentInvoice?.ContractNumber + " - " + currentInvoice?.InvoiceID;
            Icon = cFDVImageRes.GetJTIcon(fc.cStartData.JTFormIcon);

            this.Load += InvoiceView_Load;
            this.FormClosing += InvoiceView_FormClosing;

            if (invoice != null)
            {
                // A batch number of 0 counts as not yet transferred; any other value, such as 17,
                // means it is in the log.
                invoicesIsInLog = invoice.BatchNumber != 0;
            }

            TransferredToLog.Checked = invoicesIsInLog;

            if (currentInvoice != null)
            {
                // Approving needs both a checked invoice and the approve right; an unchecked
                // invoice keeps the box disabled even for approvers.
                if (!currentInvoice.IsChecked || !ISYUser.ActiveUser.MayApproveInvoices)
                {
                    ApproveCheckEdit.Enabled = false;
                }
                if (!ISYUser.ActiveUser.MayGenerateInvoicingData)
                {
                    ControlledCheckEdit.Enabled = false;
                }
                // Rejecting is allowed with either right, so the box is disabled only when the
                // user has neither.
                if (!ISYUser.ActiveUser.MayGenerateInvoicingData && !ISYUser.ActiveUser.MayApproveInvoices)
                {
                    RejectCheckEdit.Enabled = false;
                }
            }

            gridView.RowUpdated += GridView_RowUpdated;
            gridView.ShownEditor += GridView_ShownEditor;

            documentRelationControl = new DocumentRelationControl();
            documentRelationControl.ObjectId = invoice.InvoiceID;
            // Date range and contract are given to the attachment control only when a start date
            // exists; otherwise those properties keep the control's defaults.
            if (invoice.InvoiceDateFrom.HasValue)
            {
	            documentRelationControl.InvoiceDateFrom = invoice.InvoiceDateFrom;
	            documentRelationControl.InvoiceDateTo = invoice.InvoiceDateTo;
	            documentRelationControl.ContractId = invoice.ContractId;
            }
			documentRelationControl.DocumentRelationType = "INVOICE_DOC";
            var overridedefval = fc.cStartData.GetJTParameter("InvoiceAttachmentPdfOnly");
            // The parameter must be exactly the lowercase text "true"; "True", "1" or a missing
            // value leave PdfOnly false.
            documentRelationControl.PdfOnly = overridedefval == "true";
            attachmentGroup.Controls.Add(documentRelationControl);

            // A logged invoice locks the notes, the three status boxes, the due-date override and
            // the attachments; grid columns are locked separately in Load.
            if (invoicesIsInLog)
            {
                documentRelationControl.SetReadOnly();
                externalNoteEdit.ReadOnly = true;
                internalNoteEdit.ReadOnly = true;
                ControlledCheckEdit.ReadOnly = true;
                ApproveCheckEdit.ReadOnly = true;
                RejectCheckEdit.ReadOnly = true;
                dueDateOverrideDateEdit.ReadOnly = true;
            }

            // Without select rights on "DOKUMENT" the attachment group is hidden, but the control
            // is still created and still loads its data in Load.
            if (!fc.cStartData.CheckSelectPriv("DOKUMENT"))
            {
                attachmentGroup.Visible = false;
            }

            // Runs last, so the field settings for the "INVOICEVIEW" category act on controls that
            // are already configured and added.
            LocalizeForm();
        }

        private void LocalizeForm()
        {
            // Each field info for the category is applied to this form in turn; an empty category
            // leaves the form unchanged.
            foreach (var info in FieldInfo.GetFieldInfosForCategory("INVOICEVIEW"))
            {
                FormDifferenceHandler.ChangeControl(this, info);
            }
        }

        /// <summary>
        /// Cancelling in EditValueChanging stops the new value before it is committed, so the box
        /// keeps its old state for users with neither right.
        /// </summary>
        private void RejectCheckEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            if (!ISYUser.ActiveUser.MayApproveInvoices && !ISYUser.ActiveUser.MayGenerateInvoicingData)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Rights are checked first, so the invalid-accounts message only reaches users who may
        /// approve; both cases leave the value unchanged.
        /// </summary>
        private void ApproveCheckEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            if (!ISYUser.ActiveUser.MayApproveInvoices)
            {
                e.Cancel = true;
                return;
            }
            if (currentInvoice.AccountsIsNotValid)
            {
                XtraMessageBox.Show(ft.cJTApplicationText.GetUserMessage("INVOICEERROR"));
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs after the value has changed; users without the generate right return early and
        /// nothing else is updated.
        /// </summary>
        private void ControlledCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            if (!ISYUser.ActiveUser.MayGenerateInvoicingData)
                return;
            var newValue = (sender as CheckEdit).Checked;
            if (newValue)
            {
                // Checking only re-enables the approve box; it does not approve anything.
                if (true == newValue)
                {
                    ApproveCheckEdit.Enabled = true;
                }
            }
            else
            {
                // Unchecking clears approval on the model and in the UI, so an invoice cannot stay
                // approved without being checked.
                currentInvoice.IsApproved = false;
                currentInvoice.ApprovedBy = null;
                currentInvoice.ApprovedDate = null;
                ApproveCheckEdit.Checked = false;
                ApproveCheckEdit.Enabled = false;
            }
            // Refreshes the date and by fields after the status change on both paths.
            SetDateAndByFields();
        }

        /// <summary>
        /// Subscribed only at the end of Load, so binding the data source earlier in Load cannot
        /// set the flag through this handler.
        /// </summary>
        void CurrencyManager_ItemChanged(object sender, ItemChangedEventArgs e)
        {
            invoiceHasChanges = true;
        }

        void GridView_RowUpdated(object sender, RowObjectEventArgs e)
        {
            invoiceHasChanges = true;
        }

        void InvoiceView_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The validation result is kept rather than acted on at once, so an invalid control
            // still leads to the save question.
            var validationOK = this.Validate();
            this.invoiceBindingSource.EndEdit(); // This is done to save changed name etc without losing focus on control

            // Any one of four triggers opens the prompt: the invoice's own change flag, a grid or
            // header edit, an attachment change, or a control that failed validation.
            if (currentInvoice.IsInoviceChanged || invoiceHasChanges || documentRelationControl.HasChanges() || (!validationOK))
            {
                string res = cUserMessage.AskMessageYesNoCancel(ft.cJTApplicationText.GetUserMessage("ASKSAVE"), fc.cStartData.JTFormTitle);
                if (res == "Yes")
                {
                    // Choosing Yes while a control is invalid keeps the form open with no extra
                    // message, so the user can correct the field.
                    if (!validationOK)
                    {
                        e.Cancel = true;
                        return;
                    }
                    // The model's Validate returns the text "OK" on success and an error message
                    // otherwise; that message is shown and closing stops.
                    string err = currentInvoice.Validate();
                    if (err != "OK")
                    {
                        XtraMessageBox.Show(err);
                        e.Cancel = true;
                        return;
                    }

                    if (!Save())
                    {
                        e.Cancel = true; // If error in save, stay on form
                        return;
                    }
                }
                else if (res == "No")
                {
                    // Choosing No discards edits by reloading the invoice from the database, since
                    // the bound controls already changed this same object.
                    currentInvoice.RefreshObjectFromDatabase();
                }
                else if (res == "Cancel")
                {
                    // Cancel keeps the form open; any answer other than the three handled ones
                    // lets it close without saving or reloading.
                    e.Cancel = true;
                }
            }
        }

        void InvoiceView_Load(object sender, EventArgs e)
        {
            // The header binds to the invoice itself and the grid to its Fakturalinjer collection.
            this.invoiceBindingSource.DataSource = currentInvoice;
            this.gridControl.DataSource = currentInvoice.Fakturalinjer;

            // Attachment data is loaded here rather than in the constructor, after the control has
            // been added to its group.
            documentRelationControl.GetData();

            //Dette gjøres for å synligjøre "Conditional formatting" alternativet i menyen til FilterControl
            gridView.OptionsMenu.ShowConditionalFormattingItem = true;

            // Each setting adds a red cell highlight on a description column when its code is
            // empty; the category uses IsNull, while the others use IsNullOrEmpty, so an empty
            // string also counts as missing for them.
            if (fc.LeaseHelper.InvoiceCostCategoryNotNull)
                AddFormatRule("IsNull([CostCategory])", false, "CostCategoryDescription");
            if (fc.LeaseHelper.InvoiceArticleNotNull)
                AddFormatRule("IsNullOrEmpty([CostArticle])", false, "CostArticleDescription");
            if (fc.LeaseHelper.InvoiceAccountNotNull)
                AddFormatRule("IsNullOrEmpty([CostAccount])", false, "CostAccountDescription");
            if (fc.LeaseHelper.InvoiceCostCenterNotNull)
                AddFormatRule("IsNullOrEmpty([CostCenter])", false, "CostCenterDescription");
            if (fc.LeaseHelper.InvoiceCostOrgNotNull)
                AddFormatRule("IsNullOrEmpty([CostOrg])", false, "CostOrgDescription");
            if (fc.LeaseHelper.InvoiceServiceNotNull)
                AddFormatRule("IsNullOrEmpty([CostService])", false, "CostServiceDescription");
            if (fc.LeaseHelper.InvoicePropertyCostCodeNotNull)
                AddFormatRule("IsNullOrEmpty([PropertyCostCode])", false, "PropertyCostName");
            if (fc.LeaseHelper.InvoiceBuildingCostCodeNotNull)
                AddFormatRule("IsNullOrEmpty([BuildingCostCode])", false, "BuildingCostName");

            // Columns are set up from FieldInfosDetail before the editability changes below, which
            // look columns up by field name and skip any that are missing.
            FieldInfo.SetGridColumnsForFieldInfoList(this.gridView, InvoiceList.FieldInfosDetail);
            // Only a part-credit invoice that is not yet logged gets an editable period cost.
            if (currentInvoice.IsPartCredit && !currentInvoice.IsInInvoiceLog)
            {
                SetCostForPeriodToEditable();
            }

            // For logged or credit invoices the period start and number of periods cannot be
            // edited.
            if (currentInvoice.IsInInvoiceLog || currentInvoice.IsCreditInvoice)
            {
                if (gridView.Columns["PeriodsStartDate"] != null)
                {
                    gridView.Columns["PeriodsStartDate"].OptionsColumn.AllowEdit = false;
                }
                if (gridView.Columns["PeriodsNumber"] != null)
                {
                    gridView.Columns["PeriodsNumber"].OptionsColumn.AllowEdit = false;
                }
            }
            // Correction columns are changed only while the invoice is still outside the log.
            if (currentInvoice.IsCorrectionInvoice && !currentInvoice.IsInInvoiceLog)
            {
                SetColumnsForCorrection();
            }

            this.invoiceBindingSource.CurrencyManager.ItemChanged += new ItemChangedEventHandler(CurrencyManager_ItemChanged);
        }

        /// <summary>
        /// Builds an expression rule with half-transparent red (alpha 128); applyToRow false colors
        /// only the named column's cell, for example the CostAccountDescription cell when
        /// CostAccount is empty.
        /// </summary>
        private void AddFormatRule(string expression, bool applyToRow, string columnName)
        {
            GridFormatRule ft1Rule = new GridFormatRule();
            FormatConditionRuleExpression ft1RuleExpr = new FormatConditionRuleExpression();
            ft1Rule.Column = gridView.Columns[columnName];
            ft1Rule.ApplyToRow = applyToRow;
            ft1RuleExpr.Appearance.BackColor = System.Drawing.Color.FromArgb(128, System.Drawing.Color.Red);
            ft1RuleExpr.Expression = expression;
            ft1Rule.Rule = ft1RuleExpr;
            gridView.FormatRules.Add(ft1Rule);
        }

        /// <summary>
        /// Swaps the read-only CostForPeriodInvoiceView column for the editable CostForPeriod
        /// column, keeping its caption, width and position; if CostForPeriod is missing nothing
        /// changes.
        /// </summary>
        private void SetCostForPeriodToEditable()
        {
            if (((gridView.Columns["CostForPeriod"]) != null))
            {
                gridView.Columns["CostForPeriod"].Visible = true;
                gridView.Columns["CostForPeriod"].OptionsColumn.AllowEdit = true;
                if (((gridView.Columns["CostForPeriodInvoiceView"]) != null))
                {
                    gridView.Columns["CostForPeriod"].Caption = gridView.Columns["CostForPeriodInvoiceView"].Caption;
                    gridView.Columns["CostForPeriod"].Width = gridView.Columns["CostForPeriodInvoiceView"].Width;
                    // The position is copied before the source column is hidden, because a hidden
                    // DevExpress column reports a VisibleIndex of -1.
                    gridView.Columns["CostForPeriod"].VisibleIndex = gridView.Columns["CostForPeriodInvoiceView"].VisibleIndex;
                    gridView.Columns["CostForPeriodInvoiceView"].Visible = false;
                }
            }
        }
    }
}
