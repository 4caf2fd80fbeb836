/*
 * View contract for the procurement form, driven by a ProcurementController attached through
 * SetController. The controller pushes a Procurement through a write-only data source and
 * exchanges location names, amounts, VAT, status, audit names and dates, and the lists that feed
 * the form's choices. Besides attachment, the view exposes two actions:
 * UpdateAndSaveDocumentsAndImages and PublishErrorMessage.
 */
using System;
using System.Collections.Generic;
using InitiativeModule.Controllers;
using InitiativeModule.Models;

namespace InitiativeModule.Interface
{
    public interface IProcurementView
    {
        #region public methods

        void SetController(ProcurementController controller);

        void UpdateAndSaveDocumentsAndImages();

        void PublishErrorMessage(string message, Exception exception);

        #endregion public methods


        #region properties

        /// <summary>
        /// Write-only, so the controller can bind a Procurement but cannot read it back through the
        /// view.
        /// </summary>
        Procurement ProcurementFormDataSource  { set; }
        string PropertyName { get; set; }
        string BuildingName { get; set; }
        /// <summary>
        /// These amounts are nullable, so an empty field can be told apart from zero; AddedDays is
        /// a plain int.
        /// </summary>
        decimal? AgreedTotal { get; set; }
        int AddedDays { get; set; }
        decimal? InvoicedThisYear { get; set; }
        decimal? InvoicedTotal { get; set; }
        decimal? RequestAmount { get; set; }
        decimal? RequestAmountExclusiveVat { get; set; }
        double? Vat { get; set; }
        string CreatedBy { get; set; }
        string ModifiedBy { get; set; }
        string StatusModifiedBy { get; set; }
        string RejectedBy { get; set; }
        string ApprovedBy { get; set; }
        DateTime? CreatedDate { get; set; }
        DateTime? ModifiedDate { get; set; }
        DateTime? StatusModifiedDate { get; set; }
        DateTime? RejectedDate { get; set; }
        DateTime? ApprovedDate { get; set; }
        List<Agreement> Agreements { get; set; }
        List<ProcurementStatus> Statuses { get; set; }
        List<Supplier> Suppliers { get; set; }
        List<VatCode> VatCodes { get; set; }
        List<CostCategory> CostCategories { get; set; } 
        List<CostType> CostTypes { get; set; } 
        List<CostCenter> CostCenters { get; set; }
        List<KostraFunction> KostraFunctions { get; set; }
        List<Dicipline> Diciplines { get; set; }
        bool IsRequestAmountChanged { get; set; }
        ProcurementStatus Status { get; set; }

        #endregion properties
    }
}
