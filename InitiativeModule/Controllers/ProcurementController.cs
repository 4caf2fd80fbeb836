/*
 * Connects a procurement view to one Procurement model. The Load methods push lookup lists,
 * economic figures, maintenance object names and the data source into the view, and
 * SaveProcurement writes user edits back. Two baselines, originalStatus and originalRequestAmount,
 * are held between saves: the first decides whether a save stamps a status change, and the second
 * decides whether the request amount counts as edited. A save first forces the status back if the
 * amount changed, then snapshots and stamps the audit fields, and saves. It then rebases both
 * baselines, or restores the snapshot on failure. Most methods dereference CurrentProcurement and
 * its Initiative, so these must be set before they are called.
 */
using InitiativeModule.Common;
using InitiativeModule.Interface;
using InitiativeModule.Localization;
using InitiativeModule.Models;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.Drawing;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using FDVLib;
using FDVSQL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FDVUserMessageManager;
using InitiativeModule.Interface;
using System.ComponentModel;
using System.Data.SqlClient;
using InitiativeModule.Database;
using InitiativeModule.Views;

namespace InitiativeModule.Controllers {
    public class ProcurementController {
        private IProcurementView procurementView;
        /// <summary>
        /// Amount at construction or at the last successful save.
        /// CalculateRequestAmountExclusiveVat compares the view's amount against it to set
        /// IsRequestAmountChanged.
        /// </summary>
        private decimal originalRequestAmount;
        #region control of change status
        /// <summary>
        /// These fields hold a snapshot taken by SetTemporaryValues before stamping, so
        /// ResetToTemporaryValues can undo the stamps if the save throws.
        /// </summary>
        DateTime? statusModifiedDateOriginal;
        Person statusModifiedByOriginal;
        DateTime? modifiedDateOriginal;
        Person modifiedByOriginal;
        DateTime? rejectedDateOriginal;
        Person rejectedByOriginal;
        DateTime? approvedDateOriginal;
        Person approvedByOriginal;
        /// <summary>
        /// Status at construction or at the last successful save. SetTemporaryValues compares its
        /// Code with the current status to decide whether the status stamps are written.
        /// </summary>
        ProcurementStatus originalStatus;
        #endregion

        public Procurement CurrentProcurement { get; set; }
        /// <summary>
        /// Each read calls GetFieldInfosForCategory again; the list is not kept on the controller.
        /// </summary>
        private static List<FieldInfo> FieldInfos {
            get { return FieldInfo.GetFieldInfosForCategory("PROCUREMENT"); }
        }
        /// <summary>
        /// The controller registers itself with the view. A null procurement leaves the amount
        /// baseline at 0 and originalStatus null.
        /// </summary>
        public ProcurementController(IProcurementView view, Procurement procurement) {
            this.procurementView = view;
            this.CurrentProcurement = procurement;
            procurementView.SetController(this);
            this.originalRequestAmount = CurrentProcurement != null ? CurrentProcurement.RequestAmount : 0;
            if (CurrentProcurement != null) {
                originalStatus = CurrentProcurement.Status;
            }
        }
        /// <summary>
        /// A Property object fills only the property name. A Building shows its parent's name as
        /// the property and its own name as the building. Other types leave both view fields
        /// unchanged.
        /// </summary>
        internal void LoadMaintenanceObjectInfo() {
            if (CurrentProcurement.Initiative.MaintenanceObject == null) {
                return;
            }
            switch (CurrentProcurement.Initiative.MaintenanceObject.Type) {
                case MaintenanceObjectType.Property:
                    procurementView.PropertyName = CurrentProcurement.Initiative.MaintenanceObject.Name;
                    break;
                case MaintenanceObjectType.Building:
                    procurementView.PropertyName = CurrentProcurement.Initiative.MaintenanceObject.Parent.Name;
                    procurementView.BuildingName = CurrentProcurement.Initiative.MaintenanceObject.Name;
                    break;
            }
        }
        /// <summary>
        /// Each lookup drops entries whose Code is null or empty. Agreements, disciplines, cost
        /// categories and suppliers are ordered by Description, cost centers, KOSTRA functions and
        /// VAT codes by Code, and statuses by their Sorting value.
        /// </summary>
        internal void LoadComboboxValues() {
            procurementView.Agreements = Agreement.Agreements.Where(item => !String.IsNullOrEmpty(item.Code)).OrderBy(agreement => agreement.Description).ToList();
            procurementView.Diciplines = Dicipline.Diciplines.Where(item => !String.IsNullOrEmpty(item.Code)).OrderBy(item => item.Description).ToList();
            procurementView.CostCategories = CostCategory.CostCategories.Where(item => !String.IsNullOrEmpty(item.Code)).OrderBy(item => item.Description).ToList();
            procurementView.CostCenters = CostCenter.CostCenters.Where(item => !String.IsNullOrEmpty(item.Code)).OrderBy(item => item.Code).ToList();
            procurementView.KostraFunctions = KostraFunction.KostraFunctions.Where(item => !String.IsNullOrEmpty(item.Code)).OrderBy(item => item.Code).ToList();
            procurementView.VatCodes = VatCode.VatCodes.Where(item => !String.IsNullOrEmpty(item.Code)).OrderBy(item => item.Code).ToList();
            procurementView.Statuses = ProcurementStatus.ProcurementStatuses.Where(item => !String.IsNullOrEmpty(item.Code)).OrderBy(item => item.Sorting).ToList();
            procurementView.Suppliers = Supplier.Suppliers.Where(item => !String.IsNullOrEmpty(item.Code)).OrderBy(item => item.Description).ToList();
        }
        internal void LoadRequestAmountEconomicFields() {
            procurementView.Vat = CurrentProcurement.VatPercent;
            procurementView.RequestAmount = CurrentProcurement.RequestAmount;
            procurementView.RequestAmountExclusiveVat = CurrentProcurement.RequestAmountExclusiveVat;
        }
        internal void HandleTranslationsAndCustomizations() {
            // Translate GUI texts.
            foreach (FieldInfo fieldInfo in FieldInfos) {
                // Applies each PROCUREMENT field definition to the form; the loop translates the
                // GUI texts.
                FormDifferenceHandler.ChangeControl(procurementView as ProcurementForm, fieldInfo);
            }
        }
        internal void SetDataSourceAndCostTypes() {
            procurementView.ProcurementFormDataSource = CurrentProcurement;
            // Cost types depend on the selected cost category, and a null code is passed when no
            // category is set.
            var costTypes = CostType.GetAllCostTypesForCostCategory(CurrentProcurement.CostCategory != null ? CurrentProcurement.CostCategory.Code : null);
            // The view's cost type list is replaced only when at least one cost type is returned;
            // otherwise it keeps its previous list.
            if (costTypes.Count > 0)
                procurementView.CostTypes = costTypes.Where(item => !String.IsNullOrEmpty(item.Code)).OrderBy(item => item.Code).ToList();
        }
        internal void LoadLogEntries() {
            CurrentProcurement.LoadLogEntries();
        }
        /// <summary>
        /// Returns true when both the procurement and its documents and images are saved. Otherwise
        /// it publishes the error and returns false.
        /// </summary>
        internal bool SaveProcurement() {
            // Must run before the stamps are set and before Save, so a status forced back by an
            // edited amount is persisted and stamped in the same save.
            ChangeStatusForModifiedRequestAmount();
            // Snapshots the audit fields before changing them, so a failure below can restore the
            // values shown before the attempt.
            SetTemporaryValues();

            try {
                CurrentProcurement.Save();
                // Documents and images are saved inside the same try block. An exception here also
                // restores the stamps and returns false, even though the procurement's own Save
                // has already run.
                this.procurementView.UpdateAndSaveDocumentsAndImages();
                // Rebases the status baseline, so the next save stamps a status change only if the
                // status is changed again.
                originalStatus = CurrentProcurement.Status;
                SetValuesAndFieldsForRequestAmount();
                SetDateAndByFields();

                // Add to Initiative.Procurements, if new, to make sure it appears in grids
                if (!CurrentProcurement.Initiative.Procurements.Contains(CurrentProcurement)) {
                    CurrentProcurement.Initiative.Procurements.Add(CurrentProcurement);
                }
            } catch (DatabaseException exp) {
                ResetToTemporaryValues();
                procurementView.PublishErrorMessage(exp.DatabaseMessage, exp);
                return false;
            } catch (Exception exp) {
                ResetToTemporaryValues();
                procurementView.PublishErrorMessage(exp.Message, exp);
                return false;
            }
            return true;
        }

        /// <summary>
        /// After a save, the saved amount becomes the new baseline and the changed flag is cleared.
        /// The status is shown again because the save may have forced it to a new value.
        /// </summary>
        private void SetValuesAndFieldsForRequestAmount() {
            originalRequestAmount = CurrentProcurement.RequestAmount;
            procurementView.IsRequestAmountChanged = false;
            procurementView.Status = CurrentProcurement.Status;
        }
        /// <summary>
        /// Added days are shown only when a main contract is loaded; the remaining figures come
        /// from the procurement itself.
        /// </summary>
        internal void LoadEconomicFields() {
            if (CurrentProcurement.MainContract != null) {
                procurementView.AgreedTotal = CurrentProcurement.MainContract.TotalContractedSum;
                procurementView.AddedDays = CurrentProcurement.MainContract.TotalAddedWorkDays;
            }
            procurementView.RequestAmount = CurrentProcurement.RequestAmount;
            procurementView.AgreedTotal = CurrentProcurement.TotalContractedSum;
            procurementView.InvoicedThisYear = CurrentProcurement.InvoicedSumThisYear;
            procurementView.InvoicedTotal = CurrentProcurement.TotalInvoicedSum;
        }
        /// <summary>
        /// A null person is shown as an empty string.
        /// </summary>
        private void SetDateAndByFields() {
            procurementView.CreatedBy = CurrentProcurement.CreatedBy != null ? CurrentProcurement.CreatedBy.Name : String.Empty;
            procurementView.CreatedDate = CurrentProcurement.CreatedDate;
            procurementView.ModifiedBy = CurrentProcurement.ModifiedBy != null ? CurrentProcurement.ModifiedBy.Name : String.Empty;
            procurementView.ModifiedDate = CurrentProcurement.ModifiedDate;
            procurementView.StatusModifiedBy = CurrentProcurement.StatusModifiedBy != null ? CurrentProcurement.StatusModifiedBy.Name : String.Empty;
            procurementView.StatusModifiedDate = CurrentProcurement.StatusModifiedDate;
            procurementView.RejectedBy = CurrentProcurement.RejectedBy != null ? CurrentProcurement.RejectedBy.Name : String.Empty;
            procurementView.RejectedDate = CurrentProcurement.RejectedDate;
            procurementView.ApprovedBy = CurrentProcurement.ApprovedBy != null ? CurrentProcurement.ApprovedBy.Name : String.Empty;
            procurementView.ApprovedDate = CurrentProcurement.ApprovedDate;
        }
        private void SetTemporaryValues() {
            var now = DateTime.Now;
            // Drops seconds and fractions, so 14:37:52.8 becomes 14:37:00. Every stamp written in
            // one save carries the same minute.
            now = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
            statusModifiedDateOriginal = CurrentProcurement.StatusModifiedDate;
            statusModifiedByOriginal = CurrentProcurement.StatusModifiedBy;
            modifiedDateOriginal = CurrentProcurement.ModifiedDate;
            modifiedByOriginal = CurrentProcurement.ModifiedBy;
            rejectedDateOriginal = CurrentProcurement.RejectedDate;
            rejectedByOriginal = CurrentProcurement.RejectedBy;
            approvedDateOriginal = CurrentProcurement.ApprovedDate;
            approvedByOriginal = CurrentProcurement.ApprovedBy;

            // Set values for change made by and at info for Status
            if (( originalStatus == null && CurrentProcurement.Status != null )
                || ( originalStatus != null && CurrentProcurement.Status != null && originalStatus.Code != CurrentProcurement.Status.Code )) {
                CurrentProcurement.StatusModifiedDate = now;
                CurrentProcurement.StatusModifiedBy = Person.GetPersonFromUserIDFromAllPersons(cStartData.JTUser);

                // change made by and at info for Reject and Approve
                if (CurrentProcurement.Status == ProcurementStatus.ProcurementStatuses.FirstOrDefault(x => x.Code == "AVVIST")) {
                    CurrentProcurement.RejectedBy = Person.GetPersonFromUserIDFromAllPersons(cStartData.JTUser);
                    CurrentProcurement.RejectedDate = now;
                }
                else if (CurrentProcurement.Status == ProcurementStatus.ProcurementStatuses.FirstOrDefault(x => x.Code == "GODKJENT")) {
                    CurrentProcurement.ApprovedBy = Person.GetPersonFromUserIDFromAllPersons(cStartData.JTUser);
                    CurrentProcurement.ApprovedDate = now;
                }
            }

            // set values for change at info for Procurement itself
            if (CurrentProcurement.CreatedDate == null || CurrentProcurement.CreatedDate == DateTime.MinValue) {
                CurrentProcurement.CreatedDate = now;
                CurrentProcurement.CreatedBy = Person.GetPersonFromUserIDFromAllPersons(cStartData.JTUser);
            }
            else {
                CurrentProcurement.ModifiedDate = now;
                CurrentProcurement.ModifiedBy = Person.GetPersonFromUserIDFromAllPersons(cStartData.JTUser);
            }
        }
        /// <summary>
        /// Restores the eight fields captured by SetTemporaryValues.
        /// </summary>
        private void ResetToTemporaryValues() {
            CurrentProcurement.StatusModifiedBy = statusModifiedByOriginal;
            CurrentProcurement.StatusModifiedDate = statusModifiedDateOriginal;
            CurrentProcurement.ModifiedBy = modifiedByOriginal;
            CurrentProcurement.ModifiedDate = modifiedDateOriginal;
            CurrentProcurement.RejectedBy = rejectedByOriginal;
            CurrentProcurement.RejectedDate = rejectedDateOriginal;
            CurrentProcurement.ApprovedBy = approvedByOriginal;
            CurrentProcurement.ApprovedDate = approvedDateOriginal;

        }
        /// <summary>
        /// Resets this.CurrentProcurement to values of the procurement in the database.
        /// </summary>
        internal void ResetCurrentProcurementToOriginalValues() {
            Procurement procurementFromDatabase = Procurement.GetProcurementForId(CurrentProcurement.Id);
            // Reloads the row by Id and copies its values onto the instance, discarding unsaved
            // edits. The result of the copy is assigned back to CurrentProcurement.
            CurrentProcurement = ModelHelper.CopyObjectProperties(procurementFromDatabase, CurrentProcurement);
        }
        /// <summary>
        /// Returns whether or not this.CurrentProcurement or its main contract differs from the database.
        /// </summary>
        /// <returns>whether or not this.CurrentProcurement or its main contract differs from the database</returns>
        internal bool IsProcurementChanged() {
            // Each call queries the database twice, once for the procurement and once for its main
            // contract; a difference in either one returns true.
            if (ModelHelper.IsObjectChanged(Procurement.GetProcurementForId(CurrentProcurement.Id), CurrentProcurement) ||
                ModelHelper.IsObjectChanged(CurrentProcurement.GetMainContractFromDatabase(), CurrentProcurement.MainContract)) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sets Main Contract for Procurement if missing
        /// </summary>
        internal void SetMainContractForProcurement() {
            // An empty MainContract is created only when the procurement has neither a main
            // contract id nor a loaded main contract.
            if (!CurrentProcurement.HasSetMainContractId() && CurrentProcurement.MainContract == null) {
                CurrentProcurement.MainContract = new MainContract();
            }
        }
        /// <summary>
        /// A null amount gives 0, and a null VAT gives the amount itself. Otherwise the net amount
        /// is amount / (1 + VAT/100), so 1250 at 25 gives 1250 / 1.25 = 1000.
        /// </summary>
        internal void CalculateRequestAmountExclusiveVat() {
            decimal vat = 0;
            decimal requestAmount = 0;
            if (procurementView.RequestAmount == null) {
                this.procurementView.RequestAmountExclusiveVat = 0;
            }
            else { 
                if ( procurementView.Vat == null) {
                    this.procurementView.RequestAmountExclusiveVat = procurementView.RequestAmount;
                }
                else {
                    // Both values are parsed from their string form; a parse that fails leaves the
                    // value at 0.
                    decimal.TryParse(this.procurementView.RequestAmount.ToString(), out requestAmount);
                    decimal.TryParse(this.procurementView.Vat.ToString(), out vat);
                    // A VAT of -100 makes the divisor zero, and decimal division then throws.
                    var sum = requestAmount / (1 + (vat / 100));
                    this.procurementView.RequestAmountExclusiveVat = sum;
                }
            }
            // When the amount is null, IsRequestAmountChanged keeps its previous value.
            if (procurementView.RequestAmount != null) {
                this.procurementView.IsRequestAmountChanged = procurementView.RequestAmount != originalRequestAmount;
            }
        }
        /// <summary>
        /// Changes status of this.CurrentProcurement if user has changed value for RequestAmount.
        /// </summary>
        private void ChangeStatusForModifiedRequestAmount() {
            // Acts only when the amount differs from the baseline, as flagged by
            // CalculateRequestAmountExclusiveVat.
            if (!this.procurementView.IsRequestAmountChanged) {
                return;
            }

            var ProcurementStatusNew = ProcurementStatus.ProcurementStatuses.FirstOrDefault(x => x.Code == "FORNGODKJ");
            // The status is reset to the FORNGODKJ entry only when that entry exists and the
            // procurement is approved; otherwise the status is left as it is.
            if (ProcurementStatusNew != null && CurrentProcurement.IsApproved) {
                CurrentProcurement.Status = ProcurementStatusNew;
            }
        }
    }
}
