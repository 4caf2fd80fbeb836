/*
 * A window for editing one Procurement. Its editors are bound to procurementBindingSource, and the
 * loading, saving and calculations are passed to the ProcurementController given through
 * SetController. SetController must run before the form loads, because every handler, starting
 * with Load, calls the controller. Load fills the combo lists, the related data and the budget
 * year in a fixed order. After that, each tab loads its own data when it is selected. The save
 * button, the report button and closing the form all pass through IsProcurementChanged, which
 * validates first and then asks the document control and the controller whether anything changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using CommonUserControls;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTab;

using FDVLib;

using QuadaNix.Skjermbildekomponenter;

using InitiativeModule.Common.Validation;
using InitiativeModule.Controllers;
using InitiativeModule.Interface;
using InitiativeModule.Models;

namespace InitiativeModule.Views
{

	public partial class ProcurementForm : PropertyWindow, IProcurementView
    {
        /// <summary>
        /// Created on first use in DocumentsAndImagesLoad, which Load calls. IsProcurementChanged
        /// and UpdateAndSaveDocumentsAndImages read it, so they need Load to have run.
        /// </summary>
        private DocumentsAndImagesRelation documentAndImageRelationControl;
        /// <summary>
        /// Set only by SetController; there is no fallback if it is still null when an event fires.
        /// </summary>
        private ProcurementController procurementController;

        #region Public properties 

        #region Generelt

        /// <summary>
        /// The getter calls ToString on EditValue, so it needs a non-null value. The setter writes
        /// straight to the editor, which is also bound to maintenanceObjectBindingSource "Type".
        /// </summary>
        public string PropertyName
        {
            get { return propertyTextEdit.EditValue.ToString(); }
            set { propertyTextEdit.EditValue = value; }
        }

        public string BuildingName
        {
            get { return buildingTextEdit.EditValue.ToString(); }
            set { buildingTextEdit.EditValue = value; }
        }

        #endregion

        #region HovedData

        /// <summary>
        /// Each setter here and in the list properties below appends with AddRange and does not
        /// replace, so a second assignment keeps the old items too. Each getter casts every item,
        /// so the list must hold only that one type.
        /// </summary>
        public List<Agreement> Agreements
        {
            get { return agreementComboBoxEdit.Properties.Items.Cast<Agreement>().ToList(); }
            set { agreementComboBoxEdit.Properties.Items.AddRange(value); }
        }

        public List<Dicipline> Diciplines
        {
            get { return diciplineComboBox.Properties.Items.Cast<Dicipline>().ToList(); }
            set { diciplineComboBox.Properties.Items.AddRange(value); }
        }

        public List<CostCategory> CostCategories
        {
            get { return costCategoryComboBoxEdit.Properties.Items.Cast<CostCategory>().ToList(); }
            set { costCategoryComboBoxEdit.Properties.Items.AddRange(value); }
        }

        public List<CostType> CostTypes
        {
            get { return costTypeComboBoxEdit.Properties.Items.Cast<CostType>().ToList(); }
            set { costTypeComboBoxEdit.Properties.Items.AddRange(value); }
        }

        public List<CostCenter> CostCenters
        {
            get { return costCenterComboBoxEdit.Properties.Items.Cast<CostCenter>().ToList(); }
            set { costCenterComboBoxEdit.Properties.Items.AddRange(value); }
        }

        public List<KostraFunction> KostraFunctions
        {
            get { return kostraFunctionComboBoxEdit.Properties.Items.Cast<KostraFunction>().ToList(); }
            set { kostraFunctionComboBoxEdit.Properties.Items.AddRange(value); }
        }

        public List<Supplier> Suppliers {
            get { return supplierCodeComboBox.Properties.Items.Cast<Supplier>().ToList(); }
            set { supplierCodeComboBox.Properties.Items.AddRange(value); }
        }

        public List<VatCode> VatCodes
        {
            get { return vatCodeComboBoxEdit.Properties.Items.Cast<VatCode>().ToList(); }
            set { vatCodeComboBoxEdit.Properties.Items.AddRange(value); }
        }

        public List<ProcurementStatus> Statuses
        {
            get { return statusComboBoxEdit.Properties.Items.Cast<ProcurementStatus>().ToList(); }
            set { statusComboBoxEdit.Properties.Items.AddRange(value); }
        }

        /// <summary>
        /// Set-only. Add appends the procurement to the binding source, and the bound editors show
        /// its current item, which after the first Add is this procurement.
        /// </summary>
        public Procurement ProcurementFormDataSource {
            set
            {
                procurementBindingSource.Add(value);
            }
        }

        #endregion

        #region Økonomi og kontrakt

        /// <summary>
        /// `as decimal?` gives null when the editor holds null or a boxed value of any other type.
        /// </summary>
        public decimal? AgreedTotal {
            get { return agreedTotalTextEdit.EditValue as decimal?; }
            set { agreedTotalTextEdit.EditValue = value; }
        }

        /// <summary>
        /// Not tied to any editor. addedDaysTextEdit is bound to MainContract.TotalAddedWorkDays
        /// instead.
        /// </summary>
        public int AddedDays { get; set; }

        public decimal? InvoicedThisYear {
            get { return invoicedThisYearTextEdit.EditValue as decimal?; }
            set { invoicedThisYearTextEdit.EditValue = value;}
        }

        public decimal? InvoicedTotal {
            get { return invoicedTotalTextEdit.EditValue as decimal?; }
            set { invoicedTotalTextEdit.EditValue = value; }
        }

        #endregion

        #region Status og behovsmelding

        /// <summary>
        /// Unlike the `as` getters, this cast throws when the editor holds a value of another type.
        /// </summary>
        public ProcurementStatus Status
        {
            get { return (ProcurementStatus) statusComboBoxEdit.EditValue; }
            set { statusComboBoxEdit.EditValue = value; }
        }

        public decimal? RequestAmount
        {
            get { return requestAmountTextEdit.EditValue as decimal?; }
            set { requestAmountTextEdit.EditValue = value; }
        }

        public decimal? RequestAmountExclusiveVat {
            get { return requestAmountExclusiveVatTextEdit.EditValue as decimal?; }
            set { requestAmountExclusiveVatTextEdit.EditValue = value; }
        }

        /// <summary>
        /// Uses double? while the amounts use decimal?, so a boxed decimal in the editor reads back
        /// as null.
        /// </summary>
        public double? Vat {
            get { return vatTextEdit.EditValue as double?; }
            set { vatTextEdit.EditValue = value;}
        }

        #endregion

        #region Endringsinformasjon

        public string CreatedBy
        {
            get { return createdByTextEdit.EditValue.ToString(); }
            set { createdByTextEdit.EditValue = value;}
        }

        public string ModifiedBy
        {
            get { return modifiedByTextEdit.EditValue.ToString(); }
            set { modifiedByTextEdit.EditValue = value; }
        }

        public string StatusModifiedBy
        {
            get { return statusModifiedByTextEdit.EditValue.ToString(); }
            set { statusModifiedByTextEdit.EditValue = value; }
        }

        public string RejectedBy
        {
            get { return rejectedByTextEdit.EditValue.ToString(); }
            set { rejectedByTextEdit.EditValue = value; }
        }

        public string ApprovedBy
        {
            get { return approvedByTextEdit.EditValue.ToString(); }
            set { approvedByTextEdit.EditValue = value; }
        }

        /// <summary>
        /// Any EditValue that is not a DateTime, including null, comes back as null. The same holds
        /// for the date getters below.
        /// </summary>
        public DateTime? CreatedDate
        {
            get { return createdDateTextEdit.EditValue is DateTime ? createdDateTextEdit.EditValue as DateTime? : null; }
            set { createdDateTextEdit.EditValue = value; }
        }

        public DateTime? ModifiedDate
        {
            get { return modifiedDateTextEdit.EditValue is DateTime ? modifiedDateTextEdit.EditValue as DateTime? : null; }
            set { modifiedDateTextEdit.EditValue = value; }
        }

        public DateTime? StatusModifiedDate
        {
            get { return statusModifiedDateTextEdit.EditValue is DateTime ? statusModifiedDateTextEdit.EditValue as DateTime? : null; }
            set { statusModifiedDateTextEdit.EditValue = value; }
        }

        public DateTime? RejectedDate
        {
            get { return rejectedDateTextEdit.EditValue is DateTime ? rejectedDateTextEdit.EditValue as DateTime? : null; }
            set { rejectedDateTextEdit.EditValue = value; }
        }

        public DateTime? ApprovedDate
        {
            get { return approvedDateTextEdit.EditValue is DateTime ? approvedDateTextEdit.EditValue as DateTime? : null; }
            set { approvedDateTextEdit.EditValue = value; }
        }

        #endregion

        #region Other

	    public bool IsRequestAmountChanged { get; set; }

		#endregion

		#endregion

        #region Constructor

        /// <summary>
        /// Only builds the controls and bindings. No data is loaded until Load, by which time the
        /// controller must be set.
        /// </summary>
        public ProcurementForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Private methods

        #region Events

        #region ProcurementForm

        private void ProcurementForm_Load(object sender, EventArgs e)
        {
            // The combo lists are filled first, so the steps below work on a form whose lists are
            // already filled.
            procurementController.LoadComboboxValues();

            this.DocumentsAndImagesLoad();

            //Handle Translations and Customizations
            procurementController.HandleTranslationsAndCustomizations();

            procurementController.LoadMaintenanceObjectInfo();
            procurementController.LoadRequestAmountEconomicFields();

			// The handler is detached while the controller sets the data source and cost types.
			// Otherwise setting the initial cost category would fire
			// costCategoryComboBoxEdit_SelectedValueChanged, which clears the procurement's
			// CostType and rebuilds the cost-type list.
			this.costCategoryComboBoxEdit.SelectedValueChanged -= this.costCategoryComboBoxEdit_SelectedValueChanged;
			this.procurementController.SetDataSourceAndCostTypes();
			this.costCategoryComboBoxEdit.SelectedValueChanged += this.costCategoryComboBoxEdit_SelectedValueChanged;

            // Converts between the model's int BudgetYear and the DateEdit's DateTime in both
            // directions. The handlers are attached only once the data source has been set.
            budgetYearDateEdit.DataBindings["EditValue"].Parse += BudgetYear_Parse;
            budgetYearDateEdit.DataBindings["EditValue"].Format += BudgetYear_Format;
            
            // Writes the same year-to-date mapping straight into the editor, so the year shows
            // without waiting for a binding refresh.
            this.LoadBudgetYear();

            // Validation runs when focus leaves a control but does not keep focus there. Blocking
            // happens only in the Deselecting and IsProcurementChanged checks.
            AutoValidate = AutoValidate.EnableAllowFocusChange;

            // saveButtonItem is not declared in this form or its designer part, so it comes from
            // the PropertyWindow base. This handler is attached here, not in InitializeComponent.
            saveButtonItem.ItemClick += this.saveButtonItem_ItemClick;
        }

        /// <summary>
        /// Runs from Load and again each time the documents tab is selected, so data is fetched
        /// again on every selection. When Id is not greater than 0 the control is added but never
        /// given an ObjectID or loaded.
        /// </summary>
        private void DocumentsAndImagesLoad()
        {
            if (this.documentAndImageRelationControl == null)
            {
                this.documentAndImageRelationControl = new DocumentsAndImagesRelation();
                this.documentAndImageRelationControl.DocumentRelationType = "PROCUREMENT_DOC";
                this.documentAndImageRelationControl.ImageRelationType = "PROCUREMENT_IMG";

                this.DocumentsAndImagesTabPage.Controls.Add(this.documentAndImageRelationControl);
            }

            if (this.procurementController.CurrentProcurement.Id > 0)
            {
                this.documentAndImageRelationControl.ObjectID = this.procurementController.CurrentProcurement.Id;
                this.documentAndImageRelationControl.GetData();
            }
        }
        /// <summary>
        /// A BudgetYear of 0 leaves the editor unchanged. Otherwise the day is limited to that
        /// month in that year. For example, with today being 29 February and BudgetYear 2023, the
        /// day becomes Math.Min(29, 28) = 28, giving 28 February 2023, and only "2023" is shown.
        /// </summary>
        private void LoadBudgetYear()
        {
            if (this.procurementController.CurrentProcurement.BudgetYear == 0) { return; }

            budgetYearDateEdit.EditValue = new DateTime(this.procurementController.CurrentProcurement.BudgetYear, DateTime.Now.Month, Math.Min(DateTime.Now.Day, DateTime.DaysInMonth(this.procurementController.CurrentProcurement.BudgetYear, DateTime.Now.Month)));
        }

        #endregion

        #region Importing logic

        /// <summary>
        /// Log entries are loaded through the controller each time the log tab is selected, then
        /// handed to the grid.
        /// </summary>
        private void LoadLogEntriesAndUpdateDataGrid()
        {
            this.procurementController.LoadLogEntries();
            this.logEntryGridUserControl.UpdateGridData(this.procurementController.CurrentProcurement.LogEntries);
        }

        #endregion

        #region mainData

        /// <summary>
        /// Saves pending changes first, so the report reflects the stored procurement. The report
        /// opens only when Status equals the ProcurementStatuses entry whose Code is "GODKJENT";
        /// any other status shows the "STATUSMUSTBEAPP" message.
        /// </summary>
        private void generateRequestReportButton_Click(object sender, EventArgs e)
        {
            if (IsProcurementChanged())
                procurementController.SaveProcurement();

            if (procurementController.CurrentProcurement.Status != null && 
                procurementController.CurrentProcurement.Status == ProcurementStatus.ProcurementStatuses.FirstOrDefault(x => x.Code == "GODKJENT"))
            {
                var report = new RequestFormReport(this.procurementController.CurrentProcurement);
                var printtool = new ReportPrintTool(report);
                printtool.ShowPreviewDialog();
            }
            else
            {
                XtraMessageBox.Show(cJTApplicationText.GetUserMessage("STATUSMUSTBEAPP"));
            }
            
        }

        /// <summary>
        /// After saving, the contract grid's buttons are enabled again if that grid's tab is the
        /// one showing.
        /// </summary>
        private void saveButtonItem_ItemClick(object sender, EventArgs e)
        {
            if (IsProcurementChanged()) {
                procurementController.SaveProcurement();
            }

            if (procurementTabControl.SelectedTabPage == contractAndInvoiceOverview) {
                contractGridUserControl1.EnableButtons();
            }
        }

        /// <summary>
        /// Only a non-null CostCategory acts. Clearing the category with Delete leaves the
        /// cost-type list as it was. A new category clears both the editor and the procurement's
        /// CostType, then refills the list with that category's types that have a non-empty Code,
        /// ordered by Code.
        /// </summary>
        private void costCategoryComboBoxEdit_SelectedValueChanged(object sender, EventArgs e)
        {
            var costCategory = this.costCategoryComboBoxEdit.SelectedItem as CostCategory;
            if (costCategory != null)
            {
                this.costTypeComboBoxEdit.Properties.Items.Clear();
                this.procurementController.CurrentProcurement.CostType = null;
                this.costTypeComboBoxEdit.SelectedItem = null;
                var allCostTypesForCategory = CostType.GetAllCostTypesForCostCategory(costCategory.Code);
                this.costTypeComboBoxEdit.Properties.Items.AddRange(allCostTypesForCategory.Where(item => !string.IsNullOrEmpty(item.Code)).OrderBy(item => item.Code).ToList());
            }
        }

        /// <summary>
        /// Shared KeyDown for the combos. It acts only on editors with AllowNullInput set to True,
        /// so statusComboBoxEdit, which does not set it, is left alone. Delete or Backspace sets
        /// the value to null, and SuppressKeyPress stops the editor from handling the key itself.
        /// </summary>
        private void ComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            var textEditComboBox = sender as TextEdit;
            if (textEditComboBox != null && textEditComboBox.Properties.AllowNullInput == DefaultBoolean.True)
            {
                if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                {
                    textEditComboBox.EditValue = null;
                    e.SuppressKeyPress = true;
                }
            }
        }

        /// <summary>
        /// Data for each tab is loaded when that tab is selected. Selecting mainData loads nothing
        /// here.
        /// </summary>
        private void procurementTabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            var selectedPage = (sender as XtraTabControl).SelectedTabPage;

            if (selectedPage == mainContractTabPage)
            {
                // The main contract is set first because the economic fields and the contract grid
                // read it.
                this.procurementController.SetMainContractForProcurement();
                this.procurementController.LoadEconomicFields();
            }
            else if (selectedPage == contractAndInvoiceOverview)
            {
                this.procurementController.SetMainContractForProcurement();
                contractGridUserControl1.UpdateGridData(this.procurementController.CurrentProcurement);
            }
            else if (selectedPage == DocumentsAndImagesTabPage)
            {
                this.DocumentsAndImagesLoad();
            }
            else if (selectedPage == logTabPage)
            {
                this.LoadLogEntriesAndUpdateDataGrid();
            }
        }

        #region mainContractTabPage

        /// <summary>
        /// A change to the VAT percent or to the request amount triggers the same recalculation of
        /// the amount excluding VAT.
        /// </summary>
        private void vatTextEdit_EditValueChanged(object sender, EventArgs e)
        {
            this.procurementController.CalculateRequestAmountExclusiveVat();
        }

        private void requestAmountTextEdit_EditValueChanged(object sender, EventArgs e)
        {
            this.procurementController.CalculateRequestAmountExclusiveVat();
        }

        #endregion

        #region mainActions

        /// <summary>
        /// Cancel keeps the form open. Yes keeps it open if SaveProcurement returns false. No
        /// resets the procurement, because the bound editors have already written edits into it. If
        /// validation fails, IsProcurementChanged returns false and the form closes with no prompt.
        /// </summary>
        private void ProcurementForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (IsProcurementChanged())
            {
                DialogResult result = XtraMessageBox.Show(cJTApplicationText.GetUserMessage("ASKSAVE"), "ISY Eiendom", MessageBoxButtons.YesNoCancel);
                if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }

                if (result == DialogResult.Yes)
                {
                    e.Cancel = !procurementController.SaveProcurement();
                }
                else
                {
                    procurementController.ResetCurrentProcurementToOriginalValues();
                }
            }
        }

        #endregion

        #region ContractAndInvoiceOverview

        /// <summary>
        /// Swaps the main contract's stored ContractedSum for the editor's value inside the total.
        /// For example, TotalContractedSum 500, ContractedSum 200 and an editor value of 250 give
        /// 500 - 200 + 250 = 550. A null or unparsable editor value counts as 0.
        /// </summary>
        private void contractedSumTextEdit_EditValueChanged(object sender, EventArgs e)
        {
            if(procurementController.CurrentProcurement.MainContract == null)
                return;

            decimal previousContractedSum = 0;
            if (contractedSumTextEdit.EditValue != null)
                decimal.TryParse(contractedSumTextEdit.EditValue.ToString(), out previousContractedSum);

            this.agreedTotalTextEdit.EditValue = procurementController.CurrentProcurement.MainContract.TotalContractedSum -
                procurementController.CurrentProcurement.MainContract.ContractedSum + previousContractedSum;
        }

        #endregion

        #endregion
        /// <summary>
        /// Leaving mainData is cancelled unless both the form's Validate and ValidationAssistant
        /// pass. Other tabs can be left freely.
        /// </summary>
        private void procurementTabControl_Deselecting(object sender, TabPageCancelEventArgs e)
        {
            var tabControl = sender as XtraTabControl;

            if (tabControl.SelectedTabPage == mainData)
            {
                e.Cancel = !base.Validate() || !ValidationAssistant.ValidateControl(this);
            }
        }
        /// <summary>
        /// BudgetYear is an int on the model, but the editor is a DateEdit showing "yyyy". A year
        /// becomes a date in that year with today's month and day, the day limited to that month's
        /// length in that year. For example, 2024 becomes a 2024
        /// date. A year of 0 becomes null, so the editor shows empty.
        /// </summary>
        private void BudgetYear_Format(object sender, ConvertEventArgs e)
        {
            if ((int)e.Value == 0)
            {
                e.Value = null;
                return;
            }

            e.Value = new DateTime((int)e.Value, DateTime.Now.Month, Math.Min(DateTime.Now.Day, DateTime.DaysInMonth((int)e.Value, DateTime.Now.Month)));
        }

        /// <summary>
        /// The reverse of BudgetYear_Format. DateTime.MinValue, which equals the editor's NullDate
        /// of new DateTime(0L), becomes 0, and any other date becomes its year. A value that is not
        /// a DateTime, such as null, is passed through unchanged.
        /// </summary>
        private void BudgetYear_Parse(object sender, ConvertEventArgs e)
        {
            var dateTimeValue = e.Value as DateTime?;
            if (dateTimeValue != null)
                e.Value = dateTimeValue.Value == DateTime.MinValue ? 0 : dateTimeValue.Value.Year;
        }

        /// <summary>
        /// Sets ObjectID from the current Id before saving, because DocumentsAndImagesLoad assigns
        /// it only when Id &gt; 0. It needs the relation control that Load creates.
        /// </summary>
        public void UpdateAndSaveDocumentsAndImages()
        {
            this.documentAndImageRelationControl.ObjectID = this.procurementController.CurrentProcurement.Id;
            this.documentAndImageRelationControl.UpdateAndSaveData();
        }

        /// <summary>
        /// The order matters. A validation failure returns false, so callers skip saving. Pending
        /// document changes count as a change even when the controller reports none. Any exception
        /// is shown as a message and also gives false.
        /// </summary>
        private bool IsProcurementChanged()
        {
            try
            {
                if (!base.Validate() || !ValidationAssistant.ValidateControl(this))
                    return false;

                if (this.documentAndImageRelationControl.HasChanges)
                    return true;

                return this.procurementController.IsProcurementChanged();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
            }
            return false;
        }

        #endregion

        #endregion

        #region IProcurementView

        /// <summary>
        /// Must be called before the form loads, since Load and every handler use the controller.
        /// </summary>
        public void SetController(ProcurementController controller)
        {
            this.procurementController = controller;
        }

        /// <summary>
        /// Shows only the message; the exception is not displayed.
        /// </summary>
        public void PublishErrorMessage(string message, Exception exception)
        {
            XtraMessageBox.Show(message);
        }
        #endregion
    }
}
