/*
 * Builds dictionaries that map model property names (keys) to database column names (values), the
 * same shape ConvertDataTable passes to ToList. Each method creates a new dictionary on every
 * call, so a caller may change the result without affecting later calls. The additional-cost and
 * deduction mappings share their common entries through OtherCostsMapping and differ only in their
 * ID key. Each log variant is its base mapping plus LoggedDate and LoggedBy.
 */
using System.Collections.Generic;

namespace RentalModule.Mappings
{
    public class RentalContractMappings
    {
        public static Dictionary<string, string> RentalContractMapping()
        {
            // The key for lealease_id here is "Lealease_id", while the other mappings use
            // "LealeaseId". The default string comparer is exact, so a key must match the target
            // property name as written. A duplicate key would make this initializer throw
            // ArgumentException at run time.
            var mappings = new Dictionary<string, string>
            {
                //Table lealease
                {"Lealease_id", "lealease_id"},
                {"LeaseIdent", "lease_ident"},
                {"Description", "description"},
                {"LeaStatus", "lea_status"},
                {"LeaFreqType", "leafreq_type"},
                {"RentStartDate", "rent_start_date"},
                {"RentEndDate", "rent_end_date"},
                {"ExpirationDate", "expiration_date"},
                {"RenewalDate", "ext_exp_date"},
                {"YourReference", "your_ref"},
                {"RegulationMethod", "sch_method"},
                {"IndexType", "leacpi_type"},
                {"RegulationStartDate", "sch_date_from"},
                {"RegulationEndDate", "sch_date_to"},
                {"OriginalIndexDate", "sch_base_date"},
                {"BaseRegulationMonth", "sch_base_month"},
                {"HasAutoRegulation", "sch_auto"},
                {"NothingToPay", "nothingtopay"},
                {"RegulationMonth", "sch_cpi_month"},
                {"RegulationInterval", "sch_cpi_repeat"},
                {"RegulationPercentage", "sch_cost_pct"},
                {"PercentageOfRegulation", "sch_pct"},
                {"HasRegulationOfAdditionalCosts", "sch_master"},
                {"ReasonForMoving", "leamove_code"},
                {"CompanyCode", "ecocompany_code"},
                {"CreatedDate", "date_created"},
                {"CreatedBy", "user_created"},
                {"ModifiedDate", "date_modified"},
                {"ModifiedBy", "user_modified"},
                {"CaseWorker", "contr_fsuser_code"},
                {"CaseNumber", "doc_ident"},
                {"ContractType", "lea_type"},
                {"BillingType", "leainv_type"},
                {"Department", "fsdept_code"},
                {"IsSeasonContract", "seasoncontract"},
                {"PayDates", "pay_dates"},
                {"BudgetLastYear", "prev_year_amount"},
                {"ForecastOfCosts", "current_year_amount"},
                {"BudgetThisYear", "current_year_amount_org"},
                {"DateOfBudgetEstimation", "estimated_date"},
                {"DateOfLastGroundRentAdjustment", "siste_festejustering"},
                {"GroundRentLastAdjustmentAmount", "justert_festavgift"},
                {"DateOfLastRentalRegulation", "siste_regulering"},
                {"DateOfNextRentalRegulation", "neste_regulering"},                
                {"YourOrderer", "your_orderer"},
                {"IsContractFixedTermed", "tidsbestemt"},
                {"IsContractDueTo418Warnings", "varsel418"},
                {"DateOfNext418Warning", "varsel418_dato"},
                {"InvVatCode", "credit_invvat_code"},
                {"PeriodStarts", "periodstarts"},
                {"PeriodLength", "periodlength" }
            };
            return mappings;
        }
        public static Dictionary<string, string> RentalContractObjectsMapping()
        {
            // Shares CostCategory, CostArticle, CostAccount, CostCenter and ProjectCode with
            // OtherCostsMapping, on the same columns, but adds location and area-based cost keys
            // instead of invoice keys. IsPayable maps to pay_flag, which RentalCustomersMapping
            // also uses for IsPayer. Each dictionary stands alone, so the shared column name does
            // not clash.
            var mappings = new Dictionary<string, string>
            {
                {"LealeaseId", "lealease_id"},
                {"LeaseProID", "leasepro_id"},
                {"CostCategory", "leaadd_id"},
                {"CostArticle", "article"},
                {"CostAccount", "credit_ecoact_code"},
                {"CostCenter", "ecocost_code"},
                {"ProjectCode", "prosj_ref"},
                {"ProCode", "pro_code"},
                {"ProBldCode", "probld_code"},
                {"ProBldFloorCode", "probldfloor_code"},
                {"ProBldFlatCode", "probldflat_code"},
                {"ProBldZoneCode", "probldzone_code"},
                {"ProBldRoomCode", "probldrom_code"},
                {"ProGroundCode", "proground_code"},
                {"ProLandCode", "proland_code"},
                {"Address", "address"},
                {"IsPayable", "pay_flag"},
                {"Area", "area"},
                {"PercentageAddintionalCostsForCommonAreas", "common_pct"},
                {"CostPrYear", "cost_year"},
                {"CostPrMonth", "cost_month"},
                {"CostPrArea", "cost_sq"},
                {"FromDate", "date_from"},
                {"ToDate", "date_to"},
                {"SeasonStartDay", "season_start_day"},
                {"SeasonStartMonth", "season_start_month"},
                {"SeasonEndDay", "season_end_day"},
                {"SeasonEndMonth", "season_end_month"},
                {"Note", "note"},
                {"CreatedDate", "date_created"},
                {"CreatedBy", "user_created"},
                {"ModifiedDate", "date_modified"},
                {"ModifiedBy", "user_modified"}
            };
            return mappings;
        }
        public static Dictionary<string, string> RentalContractLogPropertyMapping()
        {            
            // Starts from a fresh dictionary returned by the object mapping, so adding the two log
            // keys never changes what RentalContractObjectsMapping returns to other callers.
            var mappings = RentalContractObjectsMapping();
            mappings.Add("LoggedDate", "logged_date");
            mappings.Add("LoggedBy", "logged_by");
            return mappings;
        }
        public static Dictionary<string, string> AdditionalCostsMapping()
        {
            // The ID entry goes in first and OtherCostsMapping appends the rest. Add throws
            // ArgumentException on a duplicate key, so the ID key must never also appear in
            // OtherCostsMapping.
            var mappings = new Dictionary<string, string>()
            {                
                {"LeaseAddID", "leaseadd_id"}
            };
            // OtherCostsMapping changes the passed dictionary in place and returns nothing, so the
            // local variable holds the result.
            OtherCostsMapping(mappings);
            return mappings;
        }
        public static Dictionary<string, string> LogAdditionalCostsMapping()
        {
            var mappings = new Dictionary<string, string>()
            {
                {"LeaseAddID", "leaseadd_id"}
            };
            OtherCostsMapping(mappings);
            // The log keys are added after the shared entries. Order does not matter for lookups,
            // but a clash with a shared key would throw here.
            mappings.Add("LoggedDate", "logged_date");
            mappings.Add("LoggedBy", "logged_by");
            return mappings;
        }
        public static Dictionary<string, string> DeductionsMapping()
        {
            var mappings = new Dictionary<string, string>
            {
                {"LeaseSubID", "leasesub_id"}
            };
            OtherCostsMapping(mappings);
            return mappings;
        }
        public static Dictionary<string, string> LogDeductionsMapping()
        {
            var mappings = new Dictionary<string, string>
            {
                {"LeaseSubID", "leasesub_id"}
            };
            OtherCostsMapping(mappings);
            mappings.Add("LoggedDate", "logged_date");
            mappings.Add("LoggedBy", "logged_by");
            return mappings;
        }
        /// <summary>
        /// Fills a caller-supplied dictionary in place with the entries common to additional costs
        /// and deductions. The dictionary must not already hold any of these keys, since
        /// Dictionary.Add throws on duplicates. Each caller in this class passes one that holds
        /// only its ID key.
        /// </summary>
        private static void OtherCostsMapping(Dictionary<string, string> mappings)
        {
            mappings.Add("LealeaseId", "lealease_id");
            mappings.Add("CostCategory", "leaadd_id");
            mappings.Add("CostArticle", "article");
            mappings.Add("CostAccount", "credit_ecoact_code");
            mappings.Add("CostOrg", "ecoorg_code");
            mappings.Add("CostCenter", "ecocost_code");
            mappings.Add("ProjectCode", "prosj_ref");
            mappings.Add("InvVatCode", "credit_invvat_code");
            mappings.Add("CostPrYear", "cost_year");
            mappings.Add("CostPrMonth", "cost_month");
            mappings.Add("CostPrUnit", "cost_unit");
            mappings.Add("FromDate", "date_from");
            mappings.Add("ToDate", "date_to");
            mappings.Add("SeasonStartDay", "season_start_day");
            mappings.Add("SeasonStartMonth", "season_start_month");
            mappings.Add("SeasonEndDay", "season_end_day");
            mappings.Add("SeasonEndMonth", "season_end_month");
            // CostItemDescription maps to the plain description column, the same column name the
            // lealease mapping uses for Description.
            mappings.Add("CostItemDescription", "description");
            mappings.Add("Note", "note");
            mappings.Add("CreatedDate", "date_created");
            mappings.Add("CreatedBy", "user_created");
            mappings.Add("ModifiedDate", "date_modified");
            mappings.Add("ModifiedBy", "user_modified");
            mappings.Add("NoOfUnits", "num_units");
            mappings.Add("UnitDescription", "unit_description");
            mappings.Add("InvoiceCategory", "enkeltfaktura");
            mappings.Add("InvoiceDate", "fakturadato");
            mappings.Add("InvoiceAmount", "enkeltbelop");
            mappings.Add("IsInvoiced", "fakturert");
            mappings.Add("InvoicedBy", "fakturert_av");
            mappings.Add("InvoicedDate", "fakturert_dato");
        }
        public static Dictionary<string, string> RentalCustomersMapping()
        {
            var mappings = new Dictionary<string, string>
            {
                {"LealeaseId", "lealease_id"},
                {"LeaseRepId", "leaserep_id"},
                {"EcoRepID", "ecorep_id"},
                {"CustomerName", "name"},
                {"CustomerType", "ecorep_type"},
                {"ImageId", "old_id"},                
                {"CustomerNumber", "rep_ident"},
                {"AddressID", "repaddress_id"},
                {"IsPayer", "pay_flag"},
                {"IsContractPart", "contract_flag"},
                {"PercentagePayment", "lserep_pct"}
            };
            return mappings;
        }
    }
}
