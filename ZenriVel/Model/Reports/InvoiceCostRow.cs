/*
 * Models one row of an invoicing cost report, with each property carrying a Display attribute that
 * gives a Norwegian caption and an Order value. Several getters compute values instead of
 * returning stored ones. The cost for the period prefers a nonzero correction over the stored
 * amount, and the cost type text depends on InvType, LeaseDetType and the sign of that cost.
 * Service, cost centre and organisation codes fall back to category-derived values when no
 * explicit code is set, and the item description is rebuilt from the dates when both are set. A
 * static method pairs property names with external field names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZenriVel.Model.Reports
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
            // True only when the row has contract data and is neither logged nor a forecast. For
            // example, HasContractData true with both other flags false gives true, and any logged
            // or forecast row gives false. It has no setter, so it can only change through those
            // three properties.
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
        /// Many properties share Order = -1, so the attribute gives them no order relative to one
        /// another.
        /// </summary>
        [Display(Order = -1, Name = "Måned-nr")]
        public int InvoicingMonth { get; set; }

        /// <summary>
        /// This is the only property here with AutoGenerateFilter set.
        /// </summary>
        [Display(Order = -1, Name = "Periode", Description = "Periode det faktureres for", AutoGenerateFilter = true)]
        public int InvoicingPeriod { get; set; }

        [Display(Order = -1, Name = "KontraktID")]
        public int ContractID { get; set; }

        [Display(Order = 4, Name = "Terminlengde")]
        public string LeaFreqTypeText { get; set; }


        /// <summary>
        /// The caption "Eiendom" is shared with ProName, and "Bygning" is shared between ProBldCode
        /// and ProBldName, so Display names are not unique in this class.
        /// </summary>
        [Display(Order = -1, Name = "Eiendom")]
        public string ProCode { get; set; }

        [Display(Order = -1, Name = "Bygning")]
        public string ProBldCode { get; set; }

        [Display(Order = -1, Name = "Eiendom")]
        public string ProName { get; set; }

        [Display(Order = -1, Name = "Bygning")]
        public string ProBldName { get; set; }

        [Display(Order = -1, Name = "Etasje")]
        public string ProBldFloorCode { get; set; }

        [Display(Order = -1, Name = "Leilighet")]
        public string ProBldFlatCode { get; set; }

        [Display(Order = -1, Name = "Sone")]
        public string ProBldZoneCode { get; set; }

        [Display(Order = -1, Name = "Rom")]
        public string ProBldRoomCode { get; set; }

        /// <summary>
        /// Order 1 is also used by ContractNumber.
        /// </summary>
        [Display(Order = 1, Name="Grunneiendom")]
        public string ProGroundCode { get; set; }

        [Display(Order = -1, Name = "Uteanlegg")]
        public string ProLandCode { get; set; }

        [Display(Order = -1, Name = "Type kostnad")]
        public string LeaseDetType { get; set; }

        /// <summary>
        /// Rows whose InvType is "E" are classified by the sign of CostForPeriod, which already
        /// includes any nonzero correction. An amount of 500 gives "Tilleggskostnad", while -500, 0
        /// or null gives "Fradrag", because a null comparison is false. An amount of -500 with a
        /// correction of 200 reads as 200 and gives "Tilleggskostnad". Other rows match
        /// LeaseDetType exactly and case-sensitively, and an unknown or null type yields an empty
        /// string.
        /// </summary>
        [Display(Order = 0, Name = "Type kostnad")]
        public string LeaseDetTypeText
        {
            get
            {
                if (InvType == "E")
                {
                    if (CostForPeriod > 0)
                    {
                        return "Tilleggskostnad";
                    }

                    return "Fradrag";
                }

                if (LeaseDetType == "leasepro")
                {
                    return "Leieobjekt";
                }

                if (LeaseDetType == "leaseadd")
                {
                    return "Tilleggskostnad";
                }

                if (LeaseDetType == "leasesub")
                {
                    return "Fradrag";
                }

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

        /// <summary>
        /// A plain pass-through to _CostCategory with no extra logic.
        /// </summary>
        [Display(Order = -1, Name = "Kostnadstypekode")]
        public int? CostCategory {
            get
            {
                return _CostCategory;
            }
            set {
                _CostCategory = value;
            }
        }

        [Display(Order = -1, Name = "Varenummer")]
        public string CostArticle { get; set; }

        [Display(Order = -1, Name = "Varenummernavn")]
        public string CostArticleName { get; set; }

        [Display(Order = 15, Name = "Tjenestekode")]
        public string CostService
        {
            get
            {
                if (!string.IsNullOrEmpty(_costService))
                {
                    return _costService;
                }
                return CostServiceDerivedFromCostCategory;
            }
            set
            {
                _costService = value;
            }
        }

        [Display(Order = -1, Name = "Kostra - avledet")]
        public string CostServiceDerivedFromCostCategory { get; set; }

        [Display(Order = -1, Name = "Tjenestekodenavn")]
        public string CostServiceName { get; set; }

        [Display(Order = 14, Name = "Konto")]
        public string CostAccount { get; set; }

        [Display(Order = -1, Name = "Kontonavn")]
        public string CostAccountName { get; set; }

        [Display(Order = 16, Name = "Kostsenter")]
        public string CostCenter
        {
            get
            {
                if (!string.IsNullOrEmpty(_costCenter))
                {
                    return _costCenter;
                }
                return CostCenterDerivedFromCostCategory;
            }
            set
            {
                _costCenter = value;
            }
        }

        [Display(Order = -1, Name = "Kostsenter")]
        public string CostCenterDerivedFromCostCategory { get; set; }

        [Display(Order = -1, Name = "Kostsenternavn")]
        public string CostCenterName { get; set; }

        [Display(Order = 17, Name = "Ansvar")]
        public string CostOrg
        {
            get
            {
                if (!string.IsNullOrEmpty(_costOrg))
                {
                    return _costOrg;
                }
                return CostOrgDerivedFromCostCategory;
            }
            set
            {
                _costOrg = value;
            }
        }

        [Display(Order = -1, Name = "Kostnadssted")]
        public string CostOrgDerivedFromCostCategory { get; set; }

        [Display(Order = -1, Name = "Ansvarnavn")]
        public string CostOrgName { get; set; }

        [Display(Order = 18, Name = "Prosjekt")]
        public string ProjectCode { get; set; }

        [Display(Order = 19, Name = "Fra dato")]
        public DateTime FromDate { get; set; }

        [Display(Order = 20, Name = "Til dato")]
        public DateTime ToDate { get; set; }

        [Display(Order = 21, Name = "Gateadresse/navn")]
        public string GroundAddress { get; set; }

        /// <summary>
        /// When both FromDate and ToDate differ from DateTime.MinValue, the stored description is
        /// ignored and text of the form "&lt;category&gt; - &lt;from&gt; - &lt;to&gt;" is built
        /// instead. The dates are formatted with ToShortDateString, so their format follows the
        /// current culture. If only one date is set, the stored value is returned. A null
        /// CostCategoryDescription concatenates as empty, so the text then starts with " - ".
        /// </summary>
        [Display(Order = -1, Name = "Beskrivelse")]
        public string CostItemDescription
        {
            get
            {
                if (FromDate != DateTime.MinValue && ToDate != DateTime.MinValue)
                {
                    return CostCategoryDescription + " - " + FromDate.ToShortDateString() + " - " +
                           ToDate.ToShortDateString();
                }
                return _costItemDescription;
            }
            set {
                _costItemDescription = value;
            }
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
        /// A correction replaces the stored amount only when it is non-null and nonzero, so a
        /// correction of 0 counts as no correction. For example, an amount of 1000 with a
        /// correction of 0 reads 1000, and with a correction of 950 it reads 950. The setter writes
        /// only the uncorrected amount, so reading back after a set can return a different number.
        /// </summary>
        public decimal? CostForPeriod
        {
            get
            {
                if (CorrectedCostForPeriod != null && CorrectedCostForPeriod != 0)
                {
                    return CorrectedCostForPeriod;
                }
                return _costForPeriod;
            }

            set
            {
                _costForPeriod = value;
            }
        }

        /// <summary>
        /// Rounds the effective cost, including any correction, with Math.Round(decimal), which
        /// rounds midpoints to the even neighbour: 2.5 gives 2 and 3.5 gives 4. A null cost stays
        /// null.
        /// </summary>
        [Display(Order = -1, Name = "Avrundet kostnad")]
        public decimal? CostForPeriodRounded
        {
            get {
                if (CostForPeriod != null)
                {
                    return (decimal?)Math.Round(CostForPeriod.Value);
                }
                else
                {
                    return null;
                }
            }
        }

        [Display(Order = -1, Name = "Justert kostnad")]
        public decimal? CorrectedCostForPeriod { get; set; }

        /// <summary>
        /// Rounds the raw correction independently of CostForPeriod. A correction of 0 gives 0
        /// here, while CostForPeriodRounded falls back to the uncorrected amount.
        /// </summary>
        [Display(Order = -1, Name = "Avrundet justert kostnad")]
        public decimal? CorrectedCostForPeriodRounded
        {
            get
            {
                if (CorrectedCostForPeriod != null)
                {
                    return (decimal?)Math.Round(CorrectedCostForPeriod.Value);
                }
                else
                {
                    return null;
                }
            }
        }

        [Display(Order = -1, Name = "Merknad")]
        public string Note { get; set; }

        [Display(Order = -1, Name = "Type")]
        public string InvType { get; set; }

        [Display(Order = -1, Name = "Fakturerbar")]
        public bool IsInvoiceAble { get; set; }

        [Display(Order = -1, Name = "Inneholder raden også kontraktsdata")]
        public bool HasContractData { get; set; }

        [Display(Order = -1, Name = "Startdato for periodisering")]
        public DateTime? PeriodsStartDate { get; set; }

        [Display(Order = -1, Name = "Antall perioder")]
        public DateTime? PeriodsNumber { get; set; }

        [Display(Order = -1, Name = "Kostnadsbærende bygning")]
        public string BuildingCostCode { get; set; }

        [Display(Order = -1, Name = "Eiendom - for kontering")]
        public string PropertyCostCode { get; set; }

        [Display(Order = -1, Name = "Kostnadsbærende bygning - navn")]
        public string BuildingCostName { get; set; }

        [Display(Order = -1, Name = "Eiendom - for kontering - navn")]
        public string PropertyCostName { get; set; }

        /// <summary>
        /// Each call builds a new dictionary, so a caller may change its copy without affecting
        /// others. Keys are property names of this class and values are the field names paired with
        /// them. Computed read-only properties such as LeaseDetTypeText and IsInInvoiceSuggestions
        /// are absent. The stored amount and its correction appear as separate entries, matching
        /// the split that CostForPeriod resolves. CostService, CostCenter and CostOrg are listed
        /// alongside their derived counterparts, so both feed the fallback in their getters.
        /// </summary>
        public static Dictionary<string, string> CostItemMappingsForReport()
        {
            return new Dictionary<string, string>
            {
                { "ProCode", "pro_code" },
                { "ProName", "pro_name" },
                { "ProBldCode", "probld_code" },
                { "ProBldName", "probld_name" },
                { "ProBldFloorCode", "probldfloor_code" },
                { "ProBldFlatCode", "probldflat_code" },
                { "ProBldZoneCode", "probldzone_code" },
                { "ProBldRoomCode", "probldrom_code" },
                { "ProGroundCode", "proground_code" },
                { "ProLandCode", "proland_code" },
                { "LeaseDetType", "leasedet_type" },
                { "LeaseDetId", "leasedet_id" },
                { "CostPrYear", "cost_year" },
                { "CostPrMonth", "cost_month" },
                { "CostPrUnit", "cost_unit" },
                { "CostPrArea", "cost_sq" },
                { "CostCategoryDescription", "add_description" },
                { "CostCategory", "leaadd_id" },
                { "CostArticle", "article" },
                { "CostArticleName", "ecoarticle_name" },
                { "CostService", "credit_ecoserv_code" },
                { "CostServiceName", "ecoserv_name" },
                { "CostAccount", "credit_ecoact_code" },
                { "CostAccountName", "ecoact_name" },
                { "CostOrg", "credit_ecoorg_code" },
                { "CostOrgName", "ecoorg_name" },
                { "CostCenter", "ecocost_code" },
                { "CostCenterName", "ecocost_name" },
                { "PropertyCostCode", "property_cost_code" },
                { "PropertyCostName", "property_cost_name" },
                { "BuildingCostCode", "building_cost_code" },
                { "BuildingCostName", "building_cost_name" },
                { "ProjectCode", "prosj_ref" },
                { "FromDate", "date_from" },
                { "ToDate", "date_to" },
                { "CostItemDescription", "description" },
                { "CostItemDetailDescription", "detaildescription" },
                { "CostForPeriod", "det_amount" },
                { "CorrectedCostForPeriod", "det_amount_correction"},
                { "CostServiceDerivedFromCostCategory", "cost_service" },
                { "CostCenterDerivedFromCostCategory", "cost_center" },
                { "GroundAddress","gateadresse" }
            };
        }

        /// <summary>
        /// Backing fields for the properties whose getters add logic. _costForPeriod holds the
        /// uncorrected amount and _costItemDescription holds the stored text that is used when the
        /// dates are incomplete.
        /// </summary>
        private int? _CostCategory;
        [Display(Order = 2, Name = "Kostnad")]
        [DisplayFormat(DataFormatString = "{0:N2}")]
        private decimal? _costForPeriod;
        private string _costService;
        private string _costCenter;
        private string _costOrg;
        private string _costItemDescription;
    }
}
