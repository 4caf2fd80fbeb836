/*
 * Builds dictionaries that pair a C# property name (key) with a database column name (value), used
 * to move rows between query results and objects. Three further dictionaries pair property names
 * with Norwegian captions for contract history. Each public method returns a new dictionary on
 * every call, so callers may add entries without affecting anyone else. Several methods build a
 * small base and then call a private helper that adds shared entries. Because Dictionary.Add
 * throws ArgumentException on a duplicate key, a base must never hold a key that its helper or a
 * later caller also adds.
 */
using System.Collections.Generic;
using FDVLib;

namespace RaldaFen.Mappings
{
    // this class holds all the mappings needed to deserialize and serialize any object of LeaseInvoice
    public class LeaseInvoiceMappings
    {
        /// <summary>
        /// Maps the invoice summary row. Here CustomerId reads rep_ident and CustomerInternalId
        /// reads ecorep_id, whereas LeaseInvoiceMapping maps CustomerId to ecorep_id. The same
        /// property name therefore reads a different column depending on which mapping is used.
        /// </summary>
        public static Dictionary<string, string> LeaseInoviceSummaryMapping()
        {
            return new Dictionary<string, string> 
            { 
                { "InvoicingYear", "year" },
                { "CustomerInternalId", "ecorep_id" }, 
                { "CustomerId", "rep_ident" }, 
                { "CustomerName", "name" },
                { "InvoiceAmount", "total_amount" },
                { "ContractDescription", "description" },
                { "ContractInternalId", "lealease_id" },
                { "ContractId", "lease_ident" },
                { "LeaFreqType", "leafreq_type" },
                { "CalletorInvoiceAmount", "fakturasum" }
                
            };
        }

        /// <summary>
        /// Maps an invoice header: its period and dates, the credit and check flags, batch data,
        /// and the ecorep_id and lealease_id keys that link it to customer and contract.
        /// </summary>
        public static Dictionary<string, string> LeaseInvoiceMapping()
        {
            return new Dictionary<string, string> 
            { 
                { "InvoicingPeriod", "period" },
                { "InvoicingYear", "year" },
                { "InvoiceDateFrom", "inv_period_from" }, 
                { "InvoiceDateTo", "inv_period_to" },
                { "DueDate", "date_due" },
                { "ErrorMessage", "errormessage" },
                { "InvoiceType", "inv_type" },
                { "IsCreditInvoice", "credit_flag" },
                { "CreditInvoiceID", "credit_leaout_id" },
                { "IsChecked", "check_flag" },
                { "CheckedBy", "check_id" },
                { "CheckedDate", "check_date" },
                { "InvoiceID", "leaout_id" },
                { "CustomerId", "ecorep_id" },
                { "ContractId", "lealease_id" },
                { "IsRentalPartlyInvoicedDuringInvoicePeriod", "partly_invoiced" },
                { "PeriodName", "period_text" },
                { "Note", "note" },
                { "BatchIdentification", "batch_ident" },
                { "BatchNumber", "batch_id" },
                { "BatchRunDate", "date_run" },
                { "InvoicingMonth", "gen_month" },
                { "LeaFreqType", "leafreq_type" }
            };
        }

        /// <summary>
        /// Property-based invoice lines. The detail row column leasedet_id fills LeaseProID, and
        /// the property codes from ground and land down to room are mapped before the shared cost
        /// columns are appended.
        /// </summary>
        public static Dictionary<string, string> InvoicePropertyCostItemMapping()
        {
            Dictionary<string, string> mappings = new Dictionary<string,string>(){
                { "LeaseProID", "leasedet_id" },
                { "ProCode", "pro_code" },
                { "ProBldCode", "probld_code" },
                { "ProBldFloorCode", "probldfloor_code" },
                { "ProBldFlatCode", "probldflat_code" },
                { "ProBldZoneCode", "probldzone_code" },
                { "ProBldRoomCode", "probldrom_code" },
                { "ProGroundCode", "proground_code" },
                { "ProLandCode", "proland_code" }};
            
            // Appends the cost columns that all three invoice line mappings share. None of them
            // repeats a key above, so the Add calls do not throw.
            CostItemMappings(mappings);
            return mappings;
        }

        /// <summary>
        /// Additional-cost invoice lines read the same leasedet_id column as property lines but
        /// expose it as LeaseAddID. The mapping chosen therefore decides which property receives
        /// the id.
        /// </summary>
        public static Dictionary<string, string> InvoiceAdditionalCostItemMapping()
        {
            Dictionary<string, string> mappings = new Dictionary<string, string>()
                {
                     { "LeaseAddID", "leasedet_id" }
                };
            
            CostItemMappings(mappings);
            return mappings;
        }

        /// <summary>
        /// Deduction invoice lines follow the same pattern, with LeaseSubID as the property that
        /// receives leasedet_id.
        /// </summary>
        public static Dictionary<string, string> InvoiceDeductionItemMapping()
        {
            Dictionary<string, string> mappings = new Dictionary<string, string>()
                {
                    { "LeaseSubID", "leasedet_id" }
                };
            
            CostItemMappings(mappings);
            return mappings;
        }

        /// <summary>
        /// Adds the cost columns shared by the three invoice line mappings. The passed dictionary
        /// is changed in place, and a caller that already holds any of these keys makes Add throw.
        /// </summary>
        private static void CostItemMappings(Dictionary<string, string> mappings)
        {
            mappings.Add("LeaseDetType", "leasedet_type");
            mappings.Add("CostPrYear", "cost_year");
            mappings.Add("CostPrMonth", "cost_month");
            mappings.Add("CostPrUnit", "cost_unit");
            mappings.Add("CostPrArea", "cost_sq");
            mappings.Add("Area", "area");
            // CostCategoryDescription reads add_description, while CostCategory reads leaadd_id,
            // the same column that fills LeaAddType.ID.
            mappings.Add("CostCategoryDescription", "add_description");
            mappings.Add("CostCategory", "leaadd_id");
            mappings.Add("CostArticle", "article");
            // The account parts come from columns with the credit_ prefix, while CostCenter reads
            // ecocost_code without it.
            mappings.Add("CostService", "credit_ecoserv_code");
            mappings.Add("CostAccount", "credit_ecoact_code");
            mappings.Add("CostOrg", "credit_ecoorg_code");
            mappings.Add("CostCenter", "ecocost_code");
            mappings.Add("ProjectCode", "prosj_ref");
            mappings.Add("FromDate", "date_from");
            mappings.Add("ToDate", "date_to");
            mappings.Add("CostItemDescription", "description");
            mappings.Add("CostItemDetailDescription", "detaildescription");
            // CostForPeriod reads det_amount, separate from the yearly, monthly, unit and area
            // rates mapped above.
            mappings.Add("CostForPeriod", "det_amount");
        }
    }

    // this class holds all the mappings needed to deserialize and serialize any object of LeaseRegulation
    public class LeaseRegulationMapping
    {
        /// <summary>
        /// Regulation history for property rows, where OldCostUnit and NewCostUnit read the
        /// per-area columns old_cost_sq and new_cost_sq.
        /// </summary>
        public static Dictionary<string, string> PropertyRegulationMappings()
        {
            Dictionary<string, string> mappings = new Dictionary<string,string>()
                {
                    { "LeaseProID", "leasepro_id" },
                    { "OldCostUnit", "old_cost_sq" },
                    { "NewCostUnit", "new_cost_sq" }
                };
             
            // Appends the index period, percentage, old and new costs, and run data that both
            // regulation kinds share.
            RegulationMappings(mappings);
            return mappings;
        }
        /// <summary>
        /// For additional costs, the same OldCostUnit and NewCostUnit properties read old_cost_unit
        /// and new_cost_unit instead. One set of property names thus serves both regulation kinds.
        /// </summary>
        public static Dictionary<string, string> AdditionalCostsRegulationMappings()
        {
            Dictionary<string, string> mappings = new Dictionary<string, string>()
                {
                    { "LeaseAddID", "leaseadd_id" },
                    { "OldCostUnit", "old_cost_unit" }, 
                    { "NewCostUnit", "new_cost_unit" }
                };

            RegulationMappings(mappings);
            return mappings;
        }

        /// <summary>
        /// Shared regulation columns, added in place. Each end of the index period is split into
        /// year and month; for example, FromIndexYear and FromIndexMonth come from cpi_year_from
        /// and cpi_month_from.
        /// </summary>
        private static void RegulationMappings(Dictionary<string, string> mappings)
        {
            mappings.Add("FromIndexYear", "cpi_year_from");
            mappings.Add("FromIndexMonth", "cpi_month_from");
            mappings.Add("ToIndexYear", "cpi_year_to");
            mappings.Add("ToIndexMonth", "cpi_month_to");
            mappings.Add("RegulationPercentage", "cpi_pct_used");
            mappings.Add("OldCostMonth", "old_cost_month");
            mappings.Add("OldCostYear", "old_cost_year");
            mappings.Add("NewCostMonth", "new_cost_month");
            mappings.Add("NewCostYear", "new_cost_year");
            // DateOfRegulation and RegulatedBy come from date_run and user_run.
            mappings.Add("DateOfRegulation", "date_run");
            mappings.Add("RegulatedBy", "user_run");
            // The period of the old cost is read from old_from_date and old_to_date.
            mappings.Add("RegulationPeriodStart", "old_from_date");
            mappings.Add("RegulationPeriodEnd", "old_to_date");
        }
    }

    // this class holds all the mappings needed to deserialize and serialize any object of Customer
    public class CustomerMapping
    {
        /// <summary>
        /// Customer links of a contract: the address, the payer and contract-party flags, and the
        /// payment share from lserep_pct.
        /// </summary>
        public static Dictionary<string, string> LeaseContractCustomersMapping()
        {
            return new Dictionary<string, string> 
            { 
                { "EcoRepID", "ecorep_id" }, 
                { "AddressID", "repaddress_id" }, 
                { "IsContractPart", "contract_flag" },
                { "IsPayer", "pay_flag" },
                { "PercentagePayment", "lserep_pct" }
            };
        }
    }

    // this class holds all the mappings needed to deserialize and serialize any object of LeaseContract
    public class LeaseContractMappings
    {
        /// <summary>
        /// Maps the contract header. Lealease_id, the key for the lealease_id column, is also used
        /// by the object, other-cost, customer and changed-contract mappings.
        /// </summary>
        public static Dictionary<string, string> LeaseContractMapping()
        {
            return new Dictionary<string, string> 
            { 
                { "Lealease_id", "lealease_id" },
                { "LeaseIdent", "lease_ident" },
                { "Description", "description" },
                { "LeaStatus", "lea_status" },
                { "LeaFreqType", "leafreq_type" },
                { "RentStartDate", "rent_start_date" },
                { "RentEndDate", "rent_end_date" },
                { "ExpirationDate", "expiration_date"},
                { "RenewalDate", "ext_exp_date" },
                { "YourReference", "your_ref" },
                { "RegulationMethod", "sch_method" },
                { "IndexType", "leacpi_type" },
                { "RegulationStartDate", "sch_date_from" },
                { "RegulationEndDate", "sch_date_to" },
                { "OriginalIndexDate", "sch_base_date" },
                { "BaseRegulationMonth", "sch_base_month" },
                { "HasAutoRegulation", "sch_auto" },
                { "NothingToPay", "nothingtopay" },
                { "RegulationMonth", "sch_cpi_month" },
                { "RegulationInterval", "sch_cpi_repeat" },
                { "RegulationPercentage", "sch_cost_pct" },
                { "PercentageOfRegulation", "sch_pct" },
                { "HasRegulationOfAdditionalCosts", "sch_master" },
                { "ReasonForMoving", "leamove_code" },
                { "CompanyCode", "ecocompany_code" },
                { "CreatedDate", "date_created" },
                { "CreatedBy", "user_created" },
                { "ModifiedDate", "date_modified" },
                { "ModifiedBy", "user_modified" },
                { "CaseWorker", "contr_fsuser_code" },
                { "CaseNumber", "doc_ident" },
                { "ContractType", "lea_type" },
                { "BillingType", "leainv_type" },
                { "Department", "fsdept_code" },
                { "IsSeasonContract", "seasoncontract" },
                { "PayDates", "pay_dates" },
                { "BudgetLastYear", "prev_year_amount" },
                { "ForecastOfCosts", "current_year_amount" },
                { "BudgetThisYear", "current_year_amount_org" },
                { "DateOfBudgetEstimation", "estimated_date" },
                { "DateOfLastGroundRentAdjustment", "siste_festejustering" },
                { "GroundRentLastAdjustmentAmount", "justert_festavgift" },
                { "DateOfLastRentalRegulation", "siste_regulering" },
                { "DateOfNextRentalRegulation", "neste_regulering" },
                { "YourOrderer", "your_orderer" },
                { "Note", "note" },
                { "IsContractFixedTermed", "tidsbestemt" },
                { "IsContractDueTo418Warnings", "varsel418" },
                { "DateOfNext418Warning", "varsel418_dato" },
                { "InvVatCode", "credit_invvat_code" } 
            };
        }

        /// <summary>
        /// Maps the property rows of a contract. Where fields overlap with the invoice property
        /// line mapping, they read the same columns; for example, ProCode reads pro_code and
        /// CostPrArea reads cost_sq.
        /// </summary>
        public static Dictionary<string, string> LeaseContractObjectsMapping()
        {
            return new Dictionary<string, string> 
            { 
                { "Lealease_id", "lealease_id" },
                { "LeaseProID", "leasepro_id" },
                { "CostCategory", "leaadd_id" },
                { "CostArticle", "article" },
                { "CostAccount", "credit_ecoact_code" },
                { "CostCenter", "ecocost_code" },
                { "ProjectCode", "prosj_ref" },
                { "ProCode", "pro_code" },
                { "ProBldCode", "probld_code" },
                { "ProBldFloorCode", "probldfloor_code" },
                { "ProBldFlatCode", "probldflat_code" },
                { "ProBldZoneCode", "probldzone_code" },
                { "ProBldRoomCode", "probldrom_code" },
                { "ProGroundCode", "proground_code" },
                { "ProLandCode", "proland_code" },
                { "Address", "address" },
                { "IsPayable", "pay_flag" },
                { "Area", "area" },
                { "PercentageAddintionalCostsForCommonAreas", "common_pct" },
                { "CostPrYear", "cost_year" },
                { "CostPrMonth", "cost_month" },
                { "CostPrArea", "cost_sq" },
                { "FromDate", "date_from" },
                { "ToDate", "date_to" },
                { "SeasonStartDay", "season_start_day" },
                { "SeasonStartMonth", "season_start_month" },
                { "SeasonEndDay", "season_end_day" },
                { "SeasonEndMonth", "season_end_month" },
                { "Note", "note" },
                { "CreatedDate", "date_created" },
                { "CreatedBy", "user_created" },
                { "ModifiedDate", "date_modified" },
                { "ModifiedBy", "user_modified" }
            };
        }

        /// <summary>
        /// Log rows of contract objects reuse the full object mapping and add the two logging
        /// columns.
        /// </summary>
        public static Dictionary<string, string> LeaseContractLogPropertyMapping()
        {
            // Safe to extend because LeaseContractObjectsMapping builds a new dictionary on each
            // call. Neither added key is already in it, so Add does not throw.
            Dictionary<string, string> mappings = LeaseContractObjectsMapping();
            mappings.Add("LoggedDate", "logged_date");
            mappings.Add("LoggedBy", "logged_by");
            return mappings;
        }

        /// <summary>
        /// Additional costs on the contract: LeaseAddID from leaseadd_id, plus the columns shared
        /// with deductions.
        /// </summary>
        public static Dictionary<string, string> LeaseAdditionalCostsMapping()
        {
            Dictionary<string, string> mappings = new Dictionary<string, string>
                {
                    { "LeaseAddID", "leaseadd_id" }
                };

            LeaseOtherCostsMapping(mappings);
            return mappings;
        }
        /// <summary>
        /// Same as LeaseAdditionalCostsMapping plus LoggedDate and LoggedBy for the log rows.
        /// </summary>
        public static Dictionary<string, string> LeaseLogAdditionalCostsMapping()
        {
            Dictionary<string, string> mappings = new Dictionary<string, string>
                {
                    { "LeaseAddID", "leaseadd_id" }
                };

            // The logging keys are added after the helper, which adds neither of them, so no
            // duplicate arises.
            LeaseOtherCostsMapping(mappings);
            mappings.Add("LoggedDate", "logged_date");
            mappings.Add("LoggedBy", "logged_by");
            return mappings;
        }

        /// <summary>
        /// Deductions use LeaseSubID from leasesub_id, with the same shared columns as additional
        /// costs.
        /// </summary>
        public static Dictionary<string, string> LeaseDeductionsMapping()
        {
            Dictionary<string, string> mappings = new Dictionary<string, string>
                {
                    { "LeaseSubID", "leasesub_id" }
                };
            
            LeaseOtherCostsMapping(mappings);
            return mappings;
        }
        /// <summary>
        /// Deduction log rows: the deduction mapping plus the two logging columns.
        /// </summary>
        public static Dictionary<string, string> LeaseLogDeductionsMapping()
        {
            Dictionary<string, string> mappings = new Dictionary<string, string>
                {
                    { "LeaseSubID", "leasesub_id" }
                };

            LeaseOtherCostsMapping(mappings);
            mappings.Add("LoggedDate", "logged_date");
            mappings.Add("LoggedBy", "logged_by");
            return mappings;
        }

        /// <summary>
        /// Shared columns of additional costs and deductions, added in place. The contract id key
        /// is included, so the dictionary a caller passes must not already contain Lealease_id.
        /// </summary>
        private static void LeaseOtherCostsMapping(Dictionary<string, string> mappings)
        {
            mappings.Add("Lealease_id", "lealease_id");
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
            mappings.Add("CostItemDescription", "description");
            mappings.Add("Note", "note");
            mappings.Add("CreatedDate", "date_created");
            mappings.Add("CreatedBy", "user_created");
            mappings.Add("ModifiedDate", "date_modified");
            mappings.Add("ModifiedBy", "user_modified");
            mappings.Add("NoOfUnits", "num_units");
            mappings.Add("UnitDescription", "unit_description");
            // The single-invoice fields read columns with Norwegian names. For example,
            // InvoiceAmount comes from enkeltbelop, the same column
            // ChangedLeaseContractOtherCostItemsMapping maps to InvoiceAmount.
            mappings.Add("InvoiceCategory", "enkeltfaktura");
            mappings.Add("InvoiceDate", "fakturadato");
            mappings.Add("InvoiceAmount", "enkeltbelop");
            mappings.Add("IsInvoiced", "fakturert");
            mappings.Add("InvoicedBy", "fakturert_av");
            mappings.Add("InvoicedDate", "fakturert_dato");
        }

        /// <summary>
        /// Customer rows of a contract. They use the same keys as LeaseContractCustomersMapping for
        /// the shared fields and add the contract id, row id, name and customer number.
        /// </summary>
        public static Dictionary<string, string> LeaseCustomersMapping()
        {
            return new Dictionary<string, string> 
            { 
                { "Lealease_id", "lealease_id" },
                { "LeaseRepID", "leaserep_id" },
                { "EcoRepID", "ecorep_id" }, 
                { "Name", "name" },
                { "CustomerNumber", "rep_ident" },
                { "AddressID", "repaddress_id" }, 
                { "IsPayer", "pay_flag" },
                { "IsContractPart", "contract_flag" },
                { "PercentagePayment", "lserep_pct" } 
            };
        }

        /// <summary>
        /// Contract columns for the change history. All six keys that IncludeInContractHistory
        /// captions appear here: RentStartDate, RentEndDate, ExpirationDate, RenewalDate,
        /// LeaFreqType and SignedDate.
        /// </summary>
        public static Dictionary<string, string> ChangedLeaseContractMapping()
        {
            return new Dictionary<string, string>
            {
                { "Lealease_id", "lealease_id" },
                { "RentStartDate", "rent_start_date" },
                { "RentEndDate", "rent_end_date" },
                { "LeaFreqType", "leafreq_type" },
                { "CreatedDate", "date_created" },
                { "ModifiedDate", "date_modified" },
                { "Description", "description" },
                { "ModifiedBy", "user_modified" },
                { "RenewalDate", "ext_exp_date" },
                { "SignedDate", "signed_date" },
                { "ExpirationDate", "expiration_date" },
            };
        }
        /// <summary>
        /// Changed property rows add the per-area cost and the ground code to the shared
        /// changed-item columns.
        /// </summary>
        public static Dictionary<string, string> ChangedLeaseContractObjectsMapping()
        {
            Dictionary<string, string> mappings = new Dictionary<string, string>
            {
                { "CostPrArea", "cost_sq" },
                { "ProGroundCode", "proground_code" },
            };
            // The helper supplies the contract id, yearly and monthly cost, the dates, the audit
            // columns and the description.
            ChangedCostItemsMapping(mappings);
            return mappings;
        }

        /// <summary>
        /// Changed additional costs and deductions add the per-unit cost and the single invoice
        /// amount to the shared changed-item columns.
        /// </summary>
        public static Dictionary<string, string> ChangedLeaseContractOtherCostItemsMapping()
        {
            Dictionary<string, string> mappings = new Dictionary<string, string>
            {
                { "CostPrUnit", "cost_unit"},
                { "InvoiceAmount", "enkeltbelop"}
            };
            ChangedCostItemsMapping(mappings);
            return mappings;
        }

        /// <summary>
        /// Adds, in place, the columns common to both changed-item mappings. A key already present
        /// in the passed dictionary makes Add throw.
        /// </summary>
        private static void ChangedCostItemsMapping(Dictionary<string, string> mappings)
        {
                mappings.Add("Lealease_id", "lealease_id");
                mappings.Add("CostPrYear", "cost_year");
                mappings.Add("CostPrMonth", "cost_month");
                mappings.Add("FromDate", "date_from");
                mappings.Add("ToDate", "date_to");
                mappings.Add("ModifiedDate", "date_modified");
                mappings.Add("ModifiedBy", "user_modified");
                mappings.Add("CreatedDate", "date_created");
                mappings.Add("CreatedBy", "user_created");
                mappings.Add("CostItemDescription", "description");
        }
      
      /// <summary>
      /// Pairs contract property names with the captions shown in the contract change history, not
      /// with columns. Both branches add the same six keys, so only the captions differ.
      /// </summary>
      public static Dictionary<string, string> IncludeInContractHistory()
      {
        Dictionary<string, string> mappings = new Dictionary<string, string>();
      
        // When cStartData.CustomerID is "5337", RentEndDate takes the caption the other branch
        // gives ExpirationDate, ExpirationDate gets its own caption, and SignedDate gets a
        // different caption. Every other customer id gets the first set.
        if (cStartData.CustomerID != "5337")
        {
          mappings.Add("RentStartDate", "Leie fra og med");
          mappings.Add("RentEndDate", "Leie til og med");
          mappings.Add("ExpirationDate", "Utløpsdato");
          mappings.Add("RenewalDate", "Fornyelsesdato");
          mappings.Add("LeaFreqType", "Betalingstermin");
          mappings.Add("SignedDate", "Signert dato");
        }
        else
        {
          mappings.Add("RentStartDate", "Leie fra og med");
          mappings.Add("RentEndDate", "Utløpsdato");
          mappings.Add("ExpirationDate", "Avsluttet");
          mappings.Add("RenewalDate", "Fornyelsesdato");
          mappings.Add("LeaFreqType", "Betalingstermin");
          mappings.Add("SignedDate", "Kontraktsinngåelsesdato");
        }

        return mappings;
      }

        /// <summary>
        /// Captions for cost item fields in the history. The six price and date keys are fixed,
        /// while the caption for CostAccount depends on the same customer id check as
        /// IncludeInContractHistory.
        /// </summary>
        public static Dictionary<string, string> IncludeInContractCostItemHistory()
        {
            Dictionary<string, string> mappings = new Dictionary<string, string>()
            {
                {"FromDate", "Fra dato"},
                {"ToDate", "Til dato"},
                {"CostPrYear", "Pris pr. år"},
                {"CostPrMonth", "Pris pr. måned"},
                {"CostPrUnit", "Pris pr. enhet"},
                {"CostPrArea", "Pris pr. m2"},
            };
              // Example: with CustomerID "5337" CostAccount is captioned Art, and for any other
              // value it is captioned Konto.
              if (FDVLib.cStartData.CustomerID != "5337")
              {
              mappings.Add("CostAccount", "Konto");
              }
              else
              {
              mappings.Add("CostAccount", "Art");
              }
              // Note is added after the branch, so it appears in both cases, giving eight keys in
              // all.
              mappings.Add("Note", "Merknad");
            return mappings;
        }

        /// <summary>
        /// Other cost items show every cost item caption plus three invoice fields.
        /// </summary>
        public static Dictionary<string, string> IncludeInContractOtherCostItemHistory()
        {
          // Each call builds a fresh dictionary, so adding here leaves other callers' captions
          // unchanged. None of the three keys below is in the base, so Add does not throw.
          Dictionary<string, string> mappings = IncludeInContractCostItemHistory();
          mappings.Add("InvoiceDate", "Fakturadato");
          mappings.Add("InvoiceAmount", "Enkeltbeløp"); 
          mappings.Add("InvoicedDate", "Fakturert dato");
        return mappings;
        }
    }
}
