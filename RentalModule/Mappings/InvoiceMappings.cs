/*
 * Builds the name tables for invoices, invoice lines and invoice documents. Each table is a
 * dictionary from a PascalCase property name to a lower-case field name. Every method returns a
 * new dictionary, so a caller may add to or remove from its copy without touching the others.
 * InvoiceMapping is the only table whose content depends on runtime state: on each call it reads a
 * start-up parameter to decide whether the two accounting keys are included. The three methods do
 * not depend on each other and may be called in any order.
 */
using System.Collections.Generic;
using FDVLib;

namespace RentalModule.Mappings
{
	public class InvoiceMappings
	{
		/// <summary>
		/// Fills the table one Add at a time, and Dictionary.Add throws ArgumentException on a
		/// repeated key, so a new pair must use a key not already present. Keys compare
		/// case-sensitively, so "InvoiceID" here and "InvoiceId" in the line table are separate
		/// keys.
		/// </summary>
		public static Dictionary<string, string> InvoiceMapping()
		{
            var mapping = new Dictionary<string, string>();
		    mapping.Add("InvoicingPeriod", "period");
		    mapping.Add("InvoicingYear", "year");
		    mapping.Add("InvoiceDateFrom", "inv_period_from");
		    mapping.Add("InvoiceDateTo", "inv_period_to");
		    mapping.Add("DueDate", "date_due");
		    mapping.Add("DueDateOverride", "date_due_override");
		    mapping.Add("ErrorMessage", "errormessage");
		    mapping.Add("InvoiceTypeCode", "inv_type");
		    mapping.Add("CreditFlagSet", "credit_flag");
		    mapping.Add("CreditedInvoiceID", "credit_leaout_id");
		    mapping.Add("CorrectionFlagSet", "correction_flag");
		    mapping.Add("CorrectionInvoiceID", "correction_leaout_id");
		    mapping.Add("IsChecked", "check_flag");
		    mapping.Add("CheckedBy", "check_id");
		    mapping.Add("CheckedDate", "check_date");
		    mapping.Add("IsApproved", "approved_flag");
		    mapping.Add("ApprovedBy", "approved_id");
		    mapping.Add("ApprovedDate", "approved_date");
		    mapping.Add("IsRejected", "rejected_flag");
		    mapping.Add("RejectedBy", "rejected_id");
		    mapping.Add("RejectedDate", "rejected_date");
		    // InvoiceLineMapping pairs its own InvoiceId key with this same field name, leaout_id.
		    mapping.Add("InvoiceID", "leaout_id");
		    mapping.Add("CustomerId", "ecorep_id");
		    mapping.Add("ContractId", "lealease_id");
		    mapping.Add("ContractIdent", "lease_ident");
		    mapping.Add("IsRentalPartlyInvoicedDuringInvoicePeriod", "partly_invoiced");
		    mapping.Add("PeriodName", "period_text");
		    mapping.Add("Note", "note");
		    mapping.Add("BatchIdentification", "batch_ident");
		    mapping.Add("BatchNumber", "batch_id");
		    mapping.Add("BatchRunDate", "date_run");
		    mapping.Add("InvoicingMonth", "gen_month");
		    mapping.Add("LeaFreqType", "leafreq_type");
		    mapping.Add("ExternalNote", "external_note");
		    mapping.Add("InternalNote", "internal_note");
		    mapping.Add("CreatedDate", "created_date");
		    mapping.Add("CreatedBy", "created_by");
		    mapping.Add("InvoiceNumber", "invoice_number");
		    mapping.Add("PaidDate", "gl_date");
		    mapping.Add("InvoiceBaseDate", "invoicebasedate");
		    mapping.Add("Description", "description");
		    mapping.Add("ContractTypeText", "lea_type_text");
		    // CustomerName goes to kundenavn here, as in InvoiceLineMapping, while CustomerMapping
		    // pairs the same key with name.
		    mapping.Add("CustomerName", "kundenavn");
		    mapping.Add("CustomerNumber", "kundenr");
		    mapping.Add("YourRef", "your_ref");
		    mapping.Add("OurRef", "our_ref");
		    mapping.Add("InvoiceState", "invoice_state");
            // The check is an exact, case-sensitive string comparison, so the two keys are added
            // only for the text "true". "True", any other text or null leaves them out, so callers
            // must not assume these keys exist.
            if (cStartData.GetJTParameter("AUT_ACCOUNTINGPERIOD") == "true")
            {
                mapping.Add("AccountingPeriod", "accounting_period");
                mapping.Add("AccountingYear", "accounting_year");
            }
		    mapping.Add("YourOrderer", "your_orderer");
		    mapping.Add("IsInInvoiceLog", "isinlog");
		    mapping.Add("HasAccrual", "has_accrual");
		    mapping.Add("HasAccrualOverride", "has_accrual_override");
		    
			return mapping;
		}

        /// <summary>
        /// The collection initializer calls Add for each pair, so a repeated key is not caught at
        /// compile time; it throws ArgumentException when the method runs.
        /// </summary>
        public static Dictionary<string, string> InvoiceLineMapping()
        {
            return new Dictionary<string, string>
           {
                {"InvoiceId", "leaout_id"},
                {"InvoiceLineId", "leaoutdet_id"},
                {"LeaseDetType", "leasedet_type"},
                {"LeaseDetId", "leasedet_id"},
                {"CostPrYear", "cost_year"},
                {"CostPrMonth", "cost_month"},
                {"CostPrUnit", "cost_unit"},
                {"CostPrArea", "cost_sq"},
                {"Area", "area"},
                {"CostAddDescription", "add_description"},
                {"CostCategory", "leaadd_id"},
                {"CostArticle", "article"},
                {"CostService", "credit_ecoserv_code"},
                {"CostAccount", "credit_ecoact_code"},
                {"CostOrg", "credit_ecoorg_code"},
                {"CostCenter", "ecocost_code"},
                {"CostCategoryDescription", "leaaddtype_name"},
                {"CostArticleDescription", "ecoarticle_name"},
                {"CostServiceDescription", "ecoserv_name"},
                {"CostAccountDescription", "ecoact_name"},
                {"CostOrgDescription", "ecoorg_name"},
                {"CostCenterDescription", "ecocost_name"},
                {"CustomerName", "kundenavn"},
                {"InvVatCode", "credit_invvat_code"},
                {"ProjectCode", "prosj_ref"},
                {"PeriodRule", "periodrule"},
                {"FromDate", "date_from"},
                {"ToDate", "date_to"},
                {"CostItemDescription", "description"},
                {"CostItemDetailDescription", "detaildescription"},
                {"CostForPeriod", "det_amount"},
                {"CorrectedCostForPeriod", "det_amount_correction"},
                {"PeriodsStartDate", "periods_start"},
                {"PeriodsNumber", "periods_number"},
                {"ProName", "pro_name"},
                {"PropertyCostCode", "property_cost_code"},
                {"PropertyCostName", "property_cost_name"},
                {"ProBldName", "probld_name"},
                {"BuildingCostCode", "building_cost_code"},
                {"BuildingCostName", "building_cost_name"},
                {"AreaCostName", "area_cost_name"},
                {"ProLandName", "proland_name"},
                {"ProGroundName", "proground_name"},
                {"ProFloorName", "probldfloor_name"},
                {"ProFlatName", "probldflat_name"},
                {"ProZoneName", "probldzone_name"},
                {"ProRoomName", "probldrom_name"},

                {"ProCode", "pro_code"},
                {"ProBldCode", "probld_code"},
                {"ProLandCode", "proland_code"},
                {"ProGroundCode", "proground_code"},
                {"ProFloorCode", "probldfloor_code"},
                {"ProFlatCode", "probldflat_code"},
                {"ProRoomCode", "probldrom_code"}
           };
        }

        /// <summary>
        /// InvoiceId is paired with objectid1 and DocumentObjectId with objectid2, so swapping
        /// these two would exchange which side of the relation each key reads.
        /// </summary>
        public static Dictionary<string, string> InvoiceDocumentsMapping()
        {
            return new Dictionary<string, string>
            {
                {"InvoiceId", "objectid1"},
                {"DocumentObjectId", "objectid2"},
                {"RelationType", "reltype"},
                {"Name", "dok_tittel"},
                {"DocumentId", "doc_id"},
                {"ImageId", "image_id"},
                {"FileName", "dok_filnavn"},
                {"DocumentCategory", "dok_kategori"}
            };
        }
    }
}
