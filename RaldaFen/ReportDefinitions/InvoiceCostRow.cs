/*
 * Holds one cost line of a contract's invoicing for a report, with `Display` attributes supplying
 * Norwegian column captions, ordering and a filter flag. Most members are plain stored values. A
 * few read-only properties derive the row's status, a cost-type label, rounded amounts and a dated
 * description from those values. The service, cost-centre and organisation codes use an explicitly
 * set value when present and otherwise fall back to a companion value derived from the cost
 * category. A static method pairs a subset of the property names with lowercase underscore field
 * names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace RaldaFen.ReportDefinitions
{
    public class InvoiceCostRow
    {          

        [Display(Order = 5, Name = "Måned")]
        public string InvoiceMonthText { get; set; }
        [Display(Order = 6, Name = "År")]
        public int InvoicingYear { get; set; }
        [Display(Order = 7, Name = "Kreditt")]
        public bool IsCreditInvoice { get; set; }
        [Display(Order = 8, Name = "Fakturert - ikke bokført")]
        public bool IsInInvoiceSuggestions
        {
            // Computed, with no setter. It is true only for a row that carries contract data and
            // is neither logged nor a forecast. For example, HasContractData=true,
            // IsInInvoiceLog=false and IsForeCast=false gives true, while any row with
            // IsInInvoiceLog=true gives false.
            get { return HasContractData && !IsInInvoiceLog && !IsForeCast; }
        }
        [Display(Order = 9, Name = "Bokført")]
        public bool IsInInvoiceLog { get; set; }
        [Display(Order = 10, Name = "Prognose")]
        public bool IsForeCast { get; set; }
        [Display(Order = 3, Name = "Kunde")]
        public string CustomerName { get; set; }
        [Display(Order = 1, Name = "Kontrakt")]
        public string ContractNumber { get; set; }
        [Display(Order = 2, Name = "Beskrivelse")]
        public string Description { get; set; }

        /// <summary>
        /// Numeric counterpart of InvoiceMonthText; nothing in this class links the two, so whoever
        /// fills the row must keep them consistent.
        /// </summary>
        [Display(Order = -1, Name = "Måned-nr")]
        public int InvoicingMonth { get; set; }
        /// <summary>
        /// AutoGenerateFilter=true is set only on this property.
        /// </summary>
        [Display(Order = -1, Name = "Periode", Description = "Periode det faktureres for", AutoGenerateFilter=true)]
        public int InvoicingPeriod { get; set; }
        [Display(Order = -1, Name = "KontraktID")]
        public int ContractID { get; set; }
        [Display(Order = 4, Name = "Terminlengde")]
        public string LeaFreqTypeText { get; set; }
        [Display(Order = -1, Name = "Eiendom")]
        public string ProCode { get; set; }
        [Display(Order = -1, Name = "Bygning")]
        public string ProBldCode { get; set; }
        [Display(Order = -1, Name = "Etasje")]
        public string ProBldFloorCode { get; set; }
        [Display(Order = -1, Name = "Leilighet")]
        public string ProBldFlatCode { get; set; }
        [Display(Order = -1, Name = "Sone")]
        public string ProBldZoneCode { get; set; }
        [Display(Order = -1, Name = "Rom")]
        public string ProBldRoomCode { get; set; }
        [Display(Order = 1, Name = "Grunneiendom")]
        public string ProGroundCode { get; set; }
        [Display(Order = -1, Name = "Uteanlegg")]
        public string ProLandCode { get; set; }
        /// <summary>
        /// Holds the raw type code that LeaseDetTypeText translates; both carry the same caption.
        /// </summary>
        [Display(Order = -1, Name = "Type kostnad")]
        public string LeaseDetType { get; set; }
        [Display(Order = 0, Name = "Type kostnad")]
        public string LeaseDetTypeText
        {
            get
            {
                // An InvType of "E" takes precedence over LeaseDetType, and the label then depends
                // only on the sign of CostForPeriod. For example, 150 gives "Tilleggskostnad",
                // while -150, 0 or null give "Fradrag", because a lifted comparison with null is
                // false.
                if(InvType == "E")
                {
                    if(CostForPeriod > 0)
                        return "Tilleggskostnad";
                    else
                        return "Fradrag";
                }
                // The comparisons are ordinal and case-sensitive, so "LeasePro" or a null code
                // falls through to the empty label.
                if (LeaseDetType == "leasepro")
                    return "Leieobjekt";
                if (LeaseDetType == "leaseadd")
                    return "Tilleggskostnad";
                if (LeaseDetType == "leasesub")
                    return "Fradrag";

                return "";
            }
        }
        [Display(Order = -1, Name = "Id")]
        public int LeaseDetId { get; set; }
        [Display(Order = -1, Name = "Kostnad pr. år")]
        public decimal? CostPrYear { get; set; }
        [Display(Order = -1, Name = "Kostnad pr. måned")]
        public decimal? CostPrMonth { get; set; }
        [Display(Order = -1, Name = "Kostnad pr. enhet")]
        public decimal? CostPrUnit { get; set; }
        [Display(Order = -1, Name = "Kostnad pr. areal")]
        public decimal? CostPrArea { get; set; }        
        [Display(Order = -1, Name = "Antall")]
        public decimal NoOfUnits { get; set; }        
        [Display(Order = 13, Name = "Kostnadstype")]
        public string CostCategoryDescription { get; set; }
        [Display(Order = -1, Name = "Kostnadstypekode")]
        public int? CostCategory { get; set; }
        [Display(Order = -1, Name = "Varenummer")]
        public string CostArticle { get; set; }
        /// <summary>
        /// Backing field for a code set directly on the row; it takes priority over the
        /// category-derived value.
        /// </summary>
        private string _costService;
        [Display(Order = 15, Name = "Tjenestekode")]
        public string CostService
        {

            get
            {                
                // Both null and "" count as unset. Assigning "" therefore does not blank the
                // column but reverts it to CostServiceDerivedFromCostCategory.
                return !string.IsNullOrEmpty(_costService) ? _costService : CostServiceDerivedFromCostCategory;
            }
            set { _costService = value; }
        }
        [Display(Order = -1, Name = "Kostra - avledet")]
        public string CostServiceDerivedFromCostCategory { get; set; }
        [Display(Order = 14, Name = "Konto")]
        public string CostAccount { get; set; }

        private string _costCenter;
        [Display(Order = 16, Name = "Kostsenter")]
        public string CostCenter
        {
            get
            {                
                // Same fallback rule as CostService: a null or empty explicit value yields
                // CostCenterDerivedFromCostCategory.
                return !string.IsNullOrEmpty(_costCenter) ? _costCenter : CostCenterDerivedFromCostCategory;
            }
            set { _costCenter = value; }
        }
        [Display(Order = -1, Name = "Kostsenter")]
        public string CostCenterDerivedFromCostCategory { get; set; }

        private string _costOrg;
        [Display(Order = 17, Name = "Ansvar")]
        public string CostOrg
        {
            get
            {
                // Same fallback rule again: a null or empty explicit value yields
                // CostOrgDerivedFromCostCategory.
                return !string.IsNullOrEmpty(_costOrg) ? _costOrg : CostOrgDerivedFromCostCategory;
            }
            set { _costOrg = value; }
        }
        [Display(Order = -1, Name = "Kostnadssted")]
        public string CostOrgDerivedFromCostCategory { get; set; }

        [Display(Order = 18, Name = "Prosjekt")]
        public string ProjectCode { get; set; }
        [Display(Order = 19, Name = "Fra dato")]
        public DateTime FromDate { get; set; }
        [Display(Order = 20, Name = "Til dato")]
        public DateTime ToDate { get; set; }
        
        [Display(Order = 21, Name = "Gateadresse/navn")]
        public string GroundAddress { get; set; }

        /// <summary>
        /// Used only when the period dates are not both set; otherwise the getter ignores what was
        /// assigned.
        /// </summary>
        private string _costItemDescription;
        [Display(Order = -1, Name = "Beskrivelse")]
        public string CostItemDescription {
            get
            {                
                // DateTime.MinValue, the default of an unset DateTime, marks a missing date, so
                // both dates must be assigned for the composed text. The result has the form
                // "<category> - <from> - <to>" with culture-dependent short dates. A null
                // CostCategoryDescription still produces the separators.
                if (FromDate != DateTime.MinValue && ToDate != DateTime.MinValue)
                {
                    return CostCategoryDescription + " - " + FromDate.ToShortDateString() + " - " + ToDate.ToShortDateString();
                }
                else
                return _costItemDescription;
            }
            set { _costItemDescription = value; }
        }
        
        [Display(Order = 22, Name = "Detaljbeskrivelse")]
        public string CostItemDetailDescription { get; set; }
        [Display(Order = -1, Name = "Opprettet dato")]
        public DateTime? CreatedDate { get; set; }
        [Display(Order = -1, Name = "Opprettet av")]
        public string CreatedBy { get; set; }
        [Display(Order = -1, Name = "Endret dato")]
        public DateTime? ModifiedDate { get; set; }
        [Display(Order = -1, Name = "Logget dato")]
        public DateTime? LoggedDate { get; set; }
        
        [Display(Order = -1, Name = "Endret av")]
        public string ModifiedBy { get; set; }
        /// <summary>
        /// The "{0:C}" format renders the amount in the current culture's currency format.
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:C}")]
        [Display(Order = 2, Name = "Kostnad")]
        public decimal? CostForPeriod { get; set; }
        [Display(Order = -1, Name = "Avrundet kostnad")]
        public decimal? CostForPeriodRounded { get { return CostForPeriod != null ? (decimal?)Math.Round((decimal)CostForPeriod) : null; } }
        [Display(Order = -1, Name = "Justert kostnad")]
        public decimal? CorrectedCostForPeriod { get; set; }
        /// <summary>
        /// Same rounding rule as CostForPeriodRounded, applied to the corrected amount.
        /// </summary>
        [Display(Order = -1, Name = "Avrundet justert kostnad")]
        public decimal? CorrectedCostForPeriodRounded { get { return CorrectedCostForPeriod != null ? (decimal?)Math.Round((decimal)CorrectedCostForPeriod) : null; } }

        [Display(Order = -1, Name = "Merknad")]
        public string Note { get; set; }

        /// <summary>
        /// The value "E" switches LeaseDetTypeText to a sign-based label.
        /// </summary>
        [Display(Order = -1, Name = "Type")]
        public string InvType { get; set; }        
        [Display(Order = -1, Name = "Fakturerbar")]
        public bool IsInvoiceAble { get; set; }
        /// <summary>
        /// Feeds IsInInvoiceSuggestions; a row without contract data is never reported as invoiced
        /// but not logged.
        /// </summary>
        [Display(Order = -1, Name = "Inneholder raden også kontraktsdata")]
        public bool HasContractData { get; set; }
        
        /// <summary>
        /// Builds a fresh dictionary on every call, so callers may modify it freely. Keys are the
        /// property names of this class, so renaming a property requires updating its key here.
        /// Several properties have no entry, among them the computed labels, InvoicingYear and the
        /// status flags. CostService and its derived companion map to separate fields, and so do
        /// CostCenter and its companion, which allows both the explicit and the fallback value to
        /// be supplied.
        /// </summary>
        public static Dictionary<string, string> CostItemMappingsForReport()
        {
            return new Dictionary<string, string>
                          {
                              {"ProCode", "pro_code"},
                              {"ProBldCode", "probld_code"},
                              {"ProBldFloorCode", "probldfloor_code"},
                              {"ProBldFlatCode","probldflat_code"},
                              {"ProBldZoneCode","probldzone_code"},
                              {"ProBldRoomCode","probldrom_code"},
                              {"ProGroundCode","proground_code"},
                              {"ProLandCode","proland_code"},
                              {"LeaseDetType","leasedet_type"},
                              {"LeaseDetId","leasedet_id"},
                              {"CostPrYear","cost_year"},
                              {"CostPrMonth","cost_month"},
                              {"CostPrUnit","cost_unit"},
                              {"CostPrArea","cost_sq"},                              
                              {"CostCategoryDescription","add_description"},
                              {"CostCategory","leaadd_id"},
                              {"CostArticle","article"},
                              {"CostService","credit_ecoserv_code"},
                              {"CostAccount","credit_ecoact_code"},
                              {"CostOrg","credit_ecoorg_code"},
                              {"CostCenter","ecocost_code"},
                              {"ProjectCode","prosj_ref"},
                              {"FromDate","date_from"},
                              {"ToDate","date_to"},
                              {"CostItemDescription","description"},
                              {"CostItemDetailDescription","detaildescription"},
                              {"CostForPeriod","det_amount"},
                              {"CorrectedCostForPeriod", "det_amount_correction"},
                              {"CostServiceDerivedFromCostCategory","cost_service"},
                              {"CostCenterDerivedFromCostCategory","cost_center"},
                              {"GroundAddress","gateadresse"},
                          };
        }
    }

}
