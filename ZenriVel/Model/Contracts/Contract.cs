/*
 * Models a lease contract and the customers on it. Two static tables map each period-type key
 * (short codes, Norwegian and English names) to a number of months and to a Norwegian label. The
 * contract's derived text properties read those tables or the handler layer each time they are
 * read. GetChangeLogContractDetails fills the related lists through handlers keyed on Lealease_id,
 * so that id must be set before it is called. LeaseContractCustomer adds contract-role fields and
 * an address id that falls back to a default.
 */
using System;
using System.Collections.Generic;
using ZenriVel.Model.Invoices;
using ZenriVel.DatabaseHandlers;

namespace ZenriVel.Model.Contracts {
    /// <summary>
    /// Holds one contract's terms, regulation settings, budget figures and audit fields, plus lists
    /// of its related objects, customers and cost lines.
    /// </summary>
    public class LeaseContract {

        /// <summary>
        /// Dictionary holding the number of months in each period type<br/>
        /// EG: "Monthly" -> 1, "Quarterly" -> 3, "Semiannually" -> 6, "Yearly" -> 12
        /// </summary>
        public static readonly Dictionary<string, int> monthsInPeriod = new Dictionary<string, int>() {
            { "M1",1},
            { "Månedlig",1},
            { "Monthly",1},
            { "M2",2},
            { "Annenhver mnd.",2},
            { "Bimonthly",2},
            { "M3",3},
            { "Kvartalsvis",3},
            { "Quarterly",3},
            { "M4",4},
            { "Tertial",4},
            { "M6",6},
            {"Halvårlig",6 },
            { "Semiannually",6},
            { "M12",12 },
            { "M00", -1 },
            { "S12",12 },
            { "Årlig",12 },
            { "Samlet Sum",12 },
            { "Annually",12 },
            { "Lump Sum",12 },
            { "W1", -1}
        };

        /// <summary>
        /// Maps the same 22 keys as monthsInPeriod to a Norwegian display label, so a new period
        /// code must be added to both tables. English names collapse onto the Norwegian label, for
        /// example "Quarterly" -&gt; "Kvartalsvis" and "Lump Sum" -&gt; "Samlet Sum".
        /// </summary>
        public static readonly Dictionary<string, string> PeriodTypeText = new Dictionary<string, string>() {
            { "M1","Månedlig" },
            { "Månedlig","Månedlig" },
            { "Monthly","Månedlig" },
            { "M2","Annenhver mnd." },
            { "Annenhver mnd.","Annenhver mnd." },
            { "Bimonthly","Annenhver mnd." },
            { "M3","Kvartalsvis" },
            { "Kvartalsvis","Kvartalsvis" },
            { "Quarterly","Kvartalsvis" },
            { "M4","Tertial" },
            { "Tertial","Tertial" },
            { "M6","Halvårlig" },
            {"Halvårlig","Halvårlig" },
            { "Semiannually","Halvårlig" },
            { "M12","Årlig" },
            { "M00","Avvikende perioder" },
            { "S12","Årlig" },
            { "Årlig","Årlig" },
            { "Samlet Sum","Samlet Sum" },
            { "Annually","Årlig" },
            { "Lump Sum","Samlet Sum" },
            { "W1", "Ukentlig"}
        };

        /// <summary>
        /// Returns null instead of throwing when LeaFreqType is null, empty or not a known key. For
        /// example "Bimonthly" gives "Annenhver mnd." and "XYZ" gives null.
        /// </summary>
        public string LeaFreqTypeText {
            get { 
                if ( !string.IsNullOrEmpty(this.LeaFreqType) && PeriodTypeText.ContainsKey(this.LeaFreqType)) {
                    return PeriodTypeText[this.LeaFreqType];
                }
                return null;
            }
        }

        /// <summary>
        /// Unknown codes default to 1 month, so "XYZ" counts as monthly. "M00" and "W1" return -1
        /// rather than a month count, so callers must handle a negative result. A null code throws
        /// ArgumentNullException from ContainsKey, because this method has no null guard, unlike
        /// LeaFreqTypeText.
        /// </summary>
        public static int GetMonthsInPeriod(string leafreqType) {
            if (monthsInPeriod.ContainsKey(leafreqType)) {
                return monthsInPeriod[leafreqType];
            }
            return 1;
        }
        public int Lealease_id { get; set; }
        public string LeaseIdent { get; set; }
        public string Description { get; set; }
        public string LeaStatus { get; set; }
        public string LeaFreqType { get; set; }
        public DateTime RentStartDate { get; set; }
        public DateTime RentEndDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public string PayDates { get; set; }
        public int DayDue { get; set; }
        public int MonthDue { get; set; }
        public string InvVatCode { get; set; }
        /// <summary>
        /// Calls LeaseContractHandler on every read, with no caching here. An empty or null
        /// InvVatCode gives null without calling it.
        /// </summary>
        public string InvVatText {
            get {
                if ( !string.IsNullOrEmpty(this.InvVatCode)) {
                    return LeaseContractHandler.GetInvVatText(InvVatCode);
                }
                return null;
            }
        }
        public DateTime RenewalDate { get; set; }
        public string YourReference { get; set; }
        public string Note { get; set; }
        public string RegulationMethod { get; set; }
        public string IndexType { get; set; }
        public DateTime RegulationStartDate { get; set; }
        public DateTime RegulationEndDate { get; set; }
        public DateTime OriginalIndexDate { get; set; }
        public int BaseRegulationMonth { get; set; }
        public bool HasAutoRegulation { get; set; }
        public bool NothingToPay { get; set; }
        public int RegulationMonth { get; set; }
        public int RegulationInterval { get; set; }
        public decimal RegulationPercentage { get; set; }
        public decimal MaxRegulationPercentage { get; set; }
        public decimal MinRegulationPercentage { get; set; }
        public decimal PercentageOfRegulation { get; set; }
        public bool HasRegulationOfAdditionalCosts { get; set; }
        public string ReasonForMoving { get; set; }
        public string CompanyCode { get; set; }
        public DateTime CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime ModifiedDate { get; set; }
        public string ModifiedBy { get; set; }
        public string CaseWorker { get; set; }
        public string CaseNumber { get; set; }
        public string ContractType { get; set; }
        public string BillingType { get; set; }
        public string OurReference { get; set; }
        public string Department { get; set; }
        public bool IsSeasonContract { get; set; }
        public decimal BudgetLastYear { get; set; }
        public decimal ForecastOfCosts { get; set; }
        public decimal BudgetThisYear { get; set; }
        public DateTime DateOfBudgetEstimation { get; set; }
        public DateTime DateOfLastGroundRentAdjustment { get; set; }
        public decimal GroundRentLastAdjustmentAmount { get; set; }
        public DateTime DateOfLastRentalRegulation { get; set; }
        public DateTime DateOfNextRentalRegulation { get; set; }
        public string YourOrderer { get; set; }
        public bool IsContractFixedTermed { get; set; }
        public bool IsContractDueTo418Warnings { get; set; }
        public DateTime DateOfNext418Warning { get; set; }
        /// <summary>
        /// Returns RegulationStartDate unchanged, so setting RegulationStartDate also changes this
        /// value.
        /// </summary>
        public DateTime OriginalRegulationStartForContract {
            get {
                DateTime result = this.RegulationStartDate;
                return result;
            }
        }
        /// <summary>
        /// Nullable, unlike the other dates, which read as DateTime.MinValue when unset.
        /// </summary>
        public DateTime? SignedDate { get; set; }
        public bool UnitTestIsRun { get; set; }

        public List<LeaseContractCustomer> Customers { get; set; }
        public List<LeasePropertyObject> LeaseContractLeaseObjects { get; set; }
        public List<LeaseAdditionalCost> LeaseContractAdditionalCosts { get; set; }
        public List<LeaseDeduction> LeaseContractDeductions { get; set; }
        public List<LeaseInvoice> PreviousLeaseInvoices { get; set; }

        /// <summary>
        /// Replaces the lease objects, additional costs, deductions and customers with fresh
        /// handler results for Lealease_id, discarding any lists already assigned. The cost and
        /// deduction fetches pass true as a second argument.
        /// </summary>
        public void GetChangeLogContractDetails(bool fetchInvoices) {
            LeaseContractLeaseObjects = LeasePropertyObjectHandler.FetchLeaseContractObjects(Lealease_id);
            LeaseContractAdditionalCosts = LeaseAdditionalCostHandler.FetchLeaseAdditionalCosts(Lealease_id, true);
            LeaseContractDeductions = LeaseDeductionHandler.FetchLeaseDeductions(Lealease_id, true);
            Customers = LeaseContractCustomerHandler.FetchLeaseContractCustomers(Lealease_id);
        }

    }

    /// <summary>
    /// A Customer as it takes part in one contract: its address for the contract, whether it is a
    /// contract party or payer, and its share of the payment.
    /// </summary>
    public class LeaseContractCustomer : Customer {
        /// <summary>
        /// Treats 0 as unset. While the stored value is 0, the getter returns DefaultAddressID()
        /// from Customer, so assigning 0 restores that fallback. For example, setting 42 returns
        /// 42, and setting 0 returns the default address id.
        /// </summary>
        public int AddressID {
            get {
                if (_AddressID == 0) {
                    return this.DefaultAddressID();
                }
                return _AddressID;
            }
            set {
                _AddressID = value;
            }
        }

        /// <summary>
        /// Starts at 0, so a new customer reports its default address until a nonzero id is set.
        /// </summary>
        private int _AddressID;

        public bool IsContractPart { get; set; }
        public bool IsPayer { get; set; }
        public decimal PercentagePayment { get; set; }
    }
}
