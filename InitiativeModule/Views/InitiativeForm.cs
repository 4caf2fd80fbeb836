/*
 * Edits one initiative through data binding; the controller must be set via SetController before
 * Load runs. Load fills the lookup combos, binds the controller's CurrentInitiative, and records
 * its status. It also hooks dirty tracking and the save button. Save validates, stamps created,
 * modified or status fields, persists the initiative and its document relations, and restores the
 * stamps if persisting throws. Each tab reloads its data when selected, and closing with pending
 * changes asks whether to save, discard or stay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using CommonLibraries.DatabaseManager;
using InitiativeModule.Common.Validation;
using InitiativeModule.Controllers;
using InitiativeModule.Interface;
using InitiativeModule.Models;

using FDVLib;
using FDVUserMessage;
using QuadaNix;
using QuadaNix.Skjermbildekomponenter;

namespace InitiativeModule.Views
{
    public partial class InitiativeForm : CommonUserControls.PropertyWindow, IInitiativeView
    {
        #region EventHandlers

        public event EventHandler TriggerEventInSeldaNexs;

        #endregion

        #region temporaryOriginalFieldValues
        //fields that will be populated with original values
        //in the case of user cancelled saving, the original
        //values will be set back tot these. 

        Person createdByOriginal = null;
        DateTime? createdDateOriginal = null;
        Person modifiedByOriginal = null;
        DateTime? modifiedDateOriginal = null;
        DateTime? statusModifiedDateOriginal = null;
        Person statusModifiedByOriginal = null;
        #endregion

        DocumentsAndImagesRelation documentsAndImageRelationControl;
        WorkOrderRelations workOrderRelations;
        /// <summary>
        /// Set by the binding source's ItemChanged handler and cleared only by a successful Save;
        /// together with the document control's HasChanges it decides whether saving or the close
        /// prompt happens.
        /// </summary>
        bool isDataChanged = false;
        bool isNewRecord = false;
        /// <summary>
        /// Status as last loaded or saved; SetTemporaryValues compares against it to decide whether
        /// the status stamps move.
        /// </summary>
        InitiativeStatus originalStatus = null;
        /// <summary>
        /// Assigned through SetController; Load and almost every handler dereference it, so it must
        /// be set before the form loads.
        /// </summary>
        InitiativeController initiativeController;

        #region Constructors
        public InitiativeForm()
        {
            InitializeComponent();
        }

        private void InitiativeForm_Load(object sender, EventArgs e)
        {
            // The work order and document controls are created here, before any tab is shown, so
            // Save and FormClosing can read documentsAndImageRelationControl without a null check.
            initiativeController.HandleTranslationsAndCustomizations();

            WorkOrdersLoad();
            DocumentsAndImagesLoad();
            initiativeController.LoadMaintenanceObjectInfo();

            // Load combo boxes

            var initiativeStatusList = InitiativeStatus.InitiativeStatuses.Where(item => !string.IsNullOrEmpty(item.Code)).OrderBy(item => item.Description).ToList();
            // Only entries with a non-empty Code are offered, sorted by Description; priorities
            // below are sorted by Code instead.
            statusComboBoxEdit.Properties.Items.AddRange(initiativeStatusList);

            var initiativeCauseList = InitiativeCause.InitiativeCauses.Where(item => !string.IsNullOrEmpty(item.Code)).OrderBy(item => item.Description).ToList();
            causeComboBoxEdit.Properties.Items.AddRange(initiativeCauseList);

            var initiativePriorityList = InitiativePriority.InitiativePriorities.Where(item => !string.IsNullOrEmpty(item.Code)).OrderBy(item => item.Code).ToList();
            priorityComboBoxEdit.Properties.Items.AddRange(initiativePriorityList);

            // Active projects plus the initiative's current project, so an existing link to an
            // inactive project still appears; projects without a Reference are then dropped,
            // including the current one.
            var projectList = Project.Projects.Where(pro => pro.Status == "A" || pro == initiativeController.CurrentInitiative.Project).ToList();
            var projectShowPropprietyList = projectList.Where(item => !string.IsNullOrEmpty(item.Reference)).OrderBy(item => item.Reference).ToList();
            projectComboBoxEdit.Properties.Items.AddRange(projectShowPropprietyList);

            var initiativeResponsiblePersonsList = Person.InitiativeResponsiblePersons.Where(item => !string.IsNullOrEmpty(item.Code)).OrderBy(item => item.Name).ToList();
            initiativeResponsibleComboBoxEdit.Properties.Items.AddRange(initiativeResponsiblePersonsList);

            // Binding happens after the combo lists are filled, so bound values such as Status and
            // Project can match items already in the lists.
            initiativeBindingSource.DataSource = initiativeController.CurrentInitiative;

            // Saves the loaded status as the baseline for detecting a status change on the first
            // save.
            originalStatus = initiativeController.CurrentInitiative.Status;
            
            // Connect the ItemChanged event of the CurrencyManager to know when the form is dirty.
            this.initiativeBindingSource.CurrencyManager.ItemChanged +=
                new ItemChangedEventHandler(CurrencyManager_ItemChanged);

            //automatic validation by lostfocus
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;

            //Attaching eventsHandler
            saveButtonItem.ItemClick += saveButtonItem_ItemClick;

        }
       
        /// <summary>
        /// This handler is hooked only after the data source is assigned, so loading the initiative
        /// itself does not mark the form dirty.
        /// </summary>
        private void CurrencyManager_ItemChanged(Object sender, ItemChangedEventArgs e)
        {
            // Determine if this data is dirty. This method is an event
            // handler for the ItemChanged event which fires when this
            // data changes relative to its original value.
            isDataChanged = true;
        }

        private void WorkOrdersLoad()
        {
            // The control is built and added to the tab once. ObjectID is taken only here, so
            // later calls refresh data for the Id the initiative had the first time.
            if (workOrderRelations == null)
            {
                workOrderRelations = new WorkOrderRelations();
                this.workOrderTabPage.Controls.Add(workOrderRelations);
                workOrderRelations.ObjectID = initiativeController.CurrentInitiative.Id;
            }

            workOrderRelations.GetData();

        }

        /// <summary>
        /// The control is created once with its document and image relation types. Data is fetched
        /// only when the initiative has a positive Id, so an unsaved initiative shows an empty tab.
        /// </summary>
        private void DocumentsAndImagesLoad()
        {
            if (documentsAndImageRelationControl == null)
            {
                documentsAndImageRelationControl = new DocumentsAndImagesRelation();

                documentsAndImageRelationControl.DocumentRelationType = "INITIATIVE_DOC";
                documentsAndImageRelationControl.ImageRelationType = "INITIATIVE_IMG";
                documentsAndImageRelationTabPage.Controls.Add(documentsAndImageRelationControl);
            }

            if (initiativeController.CurrentInitiative.Id > 0)
            {
                documentsAndImageRelationControl.ObjectID = initiativeController.CurrentInitiative.Id;
                documentsAndImageRelationControl.GetData();
            }

        }

        private void LoadLogEntriesAndUpdateDataGrid()
        {
            initiativeController.LoadLogEntries();
            // The grid receives the collection that LoadLogEntries just filled on
            // CurrentInitiative.
            logEntryGridUserControl.UpdateGridData(initiativeController.CurrentInitiative.LogEntries);
        }
        
        #endregion

        #region Properties

        public string PropertyName
        {
            get { return propertyControl.EditValue.ToString(); }
            set { propertyControl.EditValue = value; }
        }

        public string BuildingName
        {
            get { return buildingControl.EditValue.ToString(); }
            set { buildingControl.EditValue = value; }
        }

        /// <summary>
        /// Convert.ToDecimal turns a null EditValue into 0, so each of these amount getters reads 0
        /// for an empty editor.
        /// </summary>
        public decimal PrognosisThisYearForRelatedProcurements
        {
            get { return Convert.ToDecimal(prognosisThisYearRelatedTextEdit.EditValue); }
            set { this.prognosisThisYearRelatedTextEdit.EditValue = value; }
        }

        public decimal InvoicedSumThisYear
        {
            get { return Convert.ToDecimal(invoicedThisYearTextEdit.EditValue); }
            set { this.invoicedThisYearTextEdit.EditValue = value; }
        }

        public decimal TotalInvoicedSum
        {
            get { return Convert.ToDecimal(invoicedTotalTextEdit.EditValue); }
            set { this.invoicedTotalTextEdit.EditValue = value; }
        }

        public decimal TotalPrognosisForRelatedProcurements
        {
            get { return Convert.ToDecimal(prognosisTotalRelatedTextEdit.EditValue); }
            set { this.prognosisTotalRelatedTextEdit.EditValue = value; }
        }

        public decimal TotalRequestedAmount
        {
            get { return Convert.ToDecimal(requestAmountTotalTextEdit.EditValue); }
            set { this.requestAmountTotalTextEdit.EditValue = value; }
        }

        public decimal TotalContractedSum
        {
            get { return Convert.ToDecimal(agreedTotalTextEdit.EditValue); }
            set { this.agreedTotalTextEdit.EditValue = value; }
        }      
        #endregion

        #region Private methods
        
        private void Save()
        {
            // Both the form's own validation and ValidationAssistant must pass; otherwise nothing
            // is stamped or saved and the dirty flag stays as it was.
            if (!(base.Validate() && ValidationAssistant.ValidateControl(this))) return; // Validate all controls, if not OK, we break

            // Stamps go onto the model before Save so they are stored with it; the previous values
            // are remembered for ResetToOriginalValues.
            SetTemporaryValues();

            try
            {
                initiativeController.CurrentInitiative.Save();
                // The Id is read again after saving, so document relations are stored under the Id
                // the initiative has after Save.
                documentsAndImageRelationControl.ObjectID = initiativeController.CurrentInitiative.Id;
                documentsAndImageRelationControl.UpdateAndSaveData();
                // The saved status becomes the new baseline, so a later save stamps only a further
                // change.
                originalStatus = initiativeController.CurrentInitiative.Status;
                SetDateAndByFields();
                // Validate and EndEdit commit the values just pushed into the stamp editors, so
                // the binding source holds the same stamps as the model.
                base.Validate();
                initiativeBindingSource.EndEdit();

                isDataChanged = false;
                isNewRecord = false;
            }
            catch (DatabaseException exception)
            {
                // A database failure gets a user-friendly message built from the exception; any
                // other exception shows its raw message. Both paths roll back the stamps.
                cUserMessage.ShowMessage(FDVUserMessage.ExceptionHandler.GetNiceMessageFromException(exception), FDVLib.cStartData.JTAppMainName);
                //Reset Date And By -fields to original
                ResetToOriginalValues();
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message, FDVLib.cStartData.JTAppMainName);
                //Reset Date And By -fields to original
                ResetToOriginalValues();

            }
        }

        /// <summary>
        /// Restores the six stamp fields, commits the editors, and marks the form dirty again so
        /// the close prompt still offers to save.
        /// </summary>
        private void ResetToOriginalValues()
        {

            ResetTimestampAndUser();
            base.Validate();
            initiativeBindingSource.EndEdit();

            // In the action of saving, we have lost the dirty magnet if saving fails, so we set it to true
            isDataChanged = true;
        }


        /// <summary>
        /// Copies the stamps that the save left on the model into their read-only editors.
        /// </summary>
        private void SetDateAndByFields()
        {
            statusModifiedByTextEdit.EditValue = initiativeController.CurrentInitiative.StatusModifiedBy;
            statusModifiedDateTextEdit.EditValue = initiativeController.CurrentInitiative.StatusModifiedDate;
            modifiedByTextEdit.EditValue = initiativeController.CurrentInitiative.ModifiedBy;
            modifiedDateTextEdit.EditValue = initiativeController.CurrentInitiative.ModifiedDate;
            createdByTextEdit.EditValue = initiativeController.CurrentInitiative.CreatedBy;
            createdDateTextEdit.EditValue = initiativeController.CurrentInitiative.CreatedDate;
        }

        private void SetTemporaryValues()
        {

            // Seconds are cut to zero, so all stamps written in one save share one
            // minute-precision value. For example, 14:37:52 becomes 14:37:00.
            DateTime now = DateTime.Now;
            now = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 00);

            createdDateOriginal = initiativeController.CurrentInitiative.CreatedDate;
            createdByOriginal = initiativeController.CurrentInitiative.CreatedBy;

            // A null or DateTime.MinValue CreatedDate marks a record that was never saved: only
            // the created stamps are set, and the method returns before the modified and status
            // stamps are touched.
            if (initiativeController.CurrentInitiative.CreatedDate == null ||
                initiativeController.CurrentInitiative.CreatedDate == DateTime.MinValue)
            {
                initiativeController.CurrentInitiative.CreatedDate = now;
                initiativeController.CurrentInitiative.CreatedBy = Person.GetPersonFromUserIDFromAllPersons(cStartData.JTUser);
                isNewRecord = true;

                return;
            }

            // isNewRecord is cleared after each successful save, so later saves from the same
            // window update the modified and status stamps.
            if (!isNewRecord)
            {
                statusModifiedDateOriginal = initiativeController.CurrentInitiative.StatusModifiedDate;
                statusModifiedByOriginal = initiativeController.CurrentInitiative.StatusModifiedBy;

                // A stamp is written when the status goes from none to a value, or when both are
                // set and their Codes differ. Clearing the status to null, or picking a different
                // object with the same Code, leaves the status stamps alone.
                if ((originalStatus == null && initiativeController.CurrentInitiative.Status != null) ||
                    ((originalStatus != null && initiativeController.CurrentInitiative.Status != null) &&
                    originalStatus.Code != initiativeController.CurrentInitiative.Status.Code))
                {
                    initiativeController.CurrentInitiative.StatusModifiedDate = now;
                    initiativeController.CurrentInitiative.StatusModifiedBy = Person.GetPersonFromUserIDFromAllPersons(cStartData.JTUser);
                }

                modifiedDateOriginal = initiativeController.CurrentInitiative.ModifiedDate;
                modifiedByOriginal = initiativeController.CurrentInitiative.ModifiedBy;

                // Every save of an existing record moves the modified stamp to the current user
                // and minute, even when the status stayed the same.
                initiativeController.CurrentInitiative.ModifiedBy = Person.GetPersonFromUserIDFromAllPersons(cStartData.JTUser);
                initiativeController.CurrentInitiative.ModifiedDate = now;
            }

        }

        /// <summary>
        /// Writes back all six remembered stamp values onto CurrentInitiative.
        /// </summary>
        private void ResetTimestampAndUser()
        {

            initiativeController.CurrentInitiative.CreatedBy = createdByOriginal;
            initiativeController.CurrentInitiative.CreatedDate = createdDateOriginal;
            initiativeController.CurrentInitiative.ModifiedBy = modifiedByOriginal;
            initiativeController.CurrentInitiative.ModifiedDate = modifiedDateOriginal;
            initiativeController.CurrentInitiative.StatusModifiedBy = statusModifiedByOriginal;
            initiativeController.CurrentInitiative.StatusModifiedDate = statusModifiedDateOriginal;
        }



        /// <summary>
        /// Data for each tab is reloaded every time the tab is selected: the main tab recalculates
        /// the economic fields, and procurements are fetched again before the grid is refreshed.
        /// </summary>
        private void tabControl_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            DevExpress.XtraTab.XtraTabPage currentTabControl = (sender as DevExpress.XtraTab.XtraTabControl).SelectedTabPage;

            if (currentTabControl == mainDataTabPage)
            {
                initiativeController.LoadEconomicFields();
            }
            else if (currentTabControl == procurementTabPage)
            {
                initiativeController.CurrentInitiative.Procurements = Procurement.GetProcurementsForInitiative(initiativeController.CurrentInitiative);
                procurementGridUserControl1.UpdateGridData(initiativeController.CurrentInitiative);
            }
            else if (currentTabControl == documentsAndImageRelationTabPage)
            {
                this.DocumentsAndImagesLoad();
            }
            else if (currentTabControl == workOrderTabPage)
            {
                this.WorkOrdersLoad();
            }
            else if (currentTabControl == logTabPage)
            {
                LoadLogEntriesAndUpdateDataGrid();
            }

        }

        /// <summary>
        /// Forwards the click to OnAddDocuments, which raises TriggerEventInSeldaNexs.
        /// </summary>
        private void ButtonInDocumentsAndImagesIsClicked(object sender, EventArgs e)
        {
            OnAddDocuments(e);
        }

        protected virtual void OnAddDocuments(EventArgs e)
        {
            // The event is raised only when it has subscribers.
            if (TriggerEventInSeldaNexs != null)
            {
                TriggerEventInSeldaNexs(this, e);
            }
        }

        #endregion

        private void saveButtonItem_ItemClick(object sender, EventArgs e)
        {
            // EndEdit first pushes any value still pending in the focused editor into the model,
            // which can raise ItemChanged and set the dirty flag before it is checked.
            initiativeBindingSource.EndEdit();

            if (isDataChanged || documentsAndImageRelationControl.HasChanges)
            {
                Save();
            }

            // The procurement grid's buttons are refreshed after every click, whether or not
            // anything was saved.
            procurementGridUserControl1.EnableOrDisableButtons();
        }

        private void ComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            DevExpress.XtraEditors.TextEdit comboBoxEditorControl = sender as DevExpress.XtraEditors.TextEdit;
            // Only editors that allow null input react, so Delete or Backspace on other editors
            // keeps its normal behavior.
            if (comboBoxEditorControl != null && comboBoxEditorControl.Properties.AllowNullInput == DevExpress.Utils.DefaultBoolean.True)
            {
                if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                {
                    comboBoxEditorControl.EditValue = null;
                    // Suppressing the key stops the editor from also editing the text after the
                    // value has been cleared to null.
                    e.SuppressKeyPress = true;
                }
            }
        }

        private void InitiativeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            initiativeBindingSource.EndEdit();

            if (isDataChanged || documentsAndImageRelationControl.HasChanges)
            {
                // The prompt appears for changes to the initiative itself and for pending document
                // or image changes.
                if (isDataChanged || documentsAndImageRelationControl.HasChanges)
                {
                    // Cancel keeps the form open, Yes tries to save, and No discards edits through
                    // the controller.
                    DialogResult answer = DevExpress.XtraEditors.XtraMessageBox.Show(cJTApplicationText.GetUserMessage("ASKSAVE"), "ISY Eiendom", MessageBoxButtons.YesNoCancel);

                    if (answer == System.Windows.Forms.DialogResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                    else if (answer == System.Windows.Forms.DialogResult.Yes)
                    {
                        // Save clears the flag only on success; otherwise the form stays open.
                        isDataChanged = true;
                        // Save returns early on failed validation without touching the flag, and
                        // failure paths set it back to true, so the flag is false only after a
                        // successful save. The form therefore closes only in that case.
                        Save();
                        e.Cancel = isDataChanged;
                    }
                    else
                    {
                        // Discards unsaved edits on the model held by the controller.
                        initiativeController.ResetCurrentInitiativeToOriginalInitiative();
                    }
                }
            }
        }

        private void tabControl_Deselecting(object sender, DevExpress.XtraTab.TabPageCancelEventArgs e)
        {
            // While the main data tab is current, switching to another tab is blocked until the
            // same validation used by Save passes.
            if ((sender as DevExpress.XtraTab.XtraTabControl).SelectedTabPage == mainDataTabPage) {
                e.Cancel = !(base.Validate() && ValidationAssistant.ValidateControl(this));
            }
        }

        /// <summary>
        /// Must be called before the form loads, because Load reads CurrentInitiative through this
        /// controller.
        /// </summary>
        public void SetController(InitiativeController controller)
        {
            this.initiativeController = controller;
        }
    }

}
