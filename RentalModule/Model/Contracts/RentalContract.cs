/*
 * Holds a rental contract with its customers, rental objects, additional costs and deductions,
 * each list created empty on first read. Display attributes give the order and Norwegian label for
 * listing. Properties with Order -1 get no label here. Loading and saving go through the
 * RentalContractDatabaseHandler singleton. MakeContractDetailList flattens contracts into rows of
 * a runtime-built type. It first writes the shared static MyTypeBuilder.FieldList, then creates
 * one object per row through CreateObject, which copies values by matching property names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using FDVLib;
using RentalModule.Database;
using System.Linq;
using System.Reflection;

namespace RentalModule.Model.Contracts
{
    public class RentalContract
    {
        [Display(Order = -1)]
        public int Lealease_id { get; set; }
        [Display(Order = 1, Name = "Kontraktsnummer")]
        public string LeaseIdent { get; set; }
        [Display(Order = 2, Name = "Beskrivelse")]
        public string Description { get; set; }
        [Display(Order = 3, Name = "Status")]
        public string LeaStatus { get; set; }
        /// <summary>
        /// Maps the stored frequency code to a label: "M1" becomes Månedlig, "M3" Kvartalsvis, "M6"
        /// Halvårlig and "M12" Årlig. Any other code, or null, comes back unchanged. The setter
        /// writes the same backing field as LeaFreqType, so a label assigned here is stored as the
        /// code.
        /// </summary>
        [Display(Order = 4, Name = "Terminlengde")]
        public string LeaFreqTypeName 
        {
            get
            {
                string s = "";
                if (_LeaFreqType == "M1")
                    s = "Månedlig";
                else if (_LeaFreqType == "M3")
                    s = "Kvartalsvis";
                else if (_LeaFreqType == "M6")
                    s = "Halvårlig";
                else if (_LeaFreqType == "M12")
                    s = "Årlig";
                else
                    s = _LeaFreqType;
                return s; 
            }
            set { _LeaFreqType = value; }

        }
        /// <summary>
        /// Shared by LeaFreqTypeName and LeaFreqType; IsValidContract checks it through
        /// LeaFreqType.
        /// </summary>
        private string _LeaFreqType;
        [Display(Order = -1, Name = "")]
        public string LeaFreqType 
        {
            get { return _LeaFreqType; }
            set { _LeaFreqType = value; }
        }

        [Display(Order = 5, Name = "Leie fra og med")]
        public DateTime? RentStartDate { get; set; }
        [Display(Order = 6, Name = "Leie til og med")]
        public DateTime? RentEndDate { get; set; }
        [Display(Order = -1)]
        public DateTime? ExpirationDate { get; set; }
        [Display(Order = -1)]
        public string PayDates { get; set; }
        [Display(Order = -1)]
        public int? DayDue { get; set; }
        [Display(Order = -1)]
        public int? MonthDue { get; set; }
        [Display(Order = -1)]
        public string InvVatCode { get; set; }
        [Display(Order = -1)]
        public DateTime? RenewalDate { get; set; }
        [Display(Order = -1)]
        public string YourReference { get; set; }
        [Display(Order = -1)]
        public string Note { get; set; }
        [Display(Order = 7, Name = "Reguleringsmetode")]
        public string RegulationMethod { get; set; }
        [Display(Order = -1)]
        public string IndexType { get; set; }
        [Display(Order = -1)]
        public DateTime? RegulationStartDate { get; set; }
        [Display(Order = -1)]
        public DateTime? RegulationEndDate { get; set; }
        [Display(Order = -1)]
        public DateTime? OriginalIndexDate { get; set; }
        [Display(Order = -1)]
        public int? BaseRegulationMonth { get; set; }
        [Display(Order = -1)]
        public bool HasAutoRegulation { get; set; }
        [Display(Order = -1)]
        public bool NothingToPay { get; set; }
        [Display(Order = -1)]
        public int? RegulationMonth { get; set; }
        [Display(Order = -1)]
        public int? RegulationInterval { get; set; }
        [Display(Order = -1)]
        public decimal? RegulationPercentage { get; set; }
        [Display(Order = -1)]
        public decimal? MaxRegulationPercentage { get; set; }
        [Display(Order = -1)]
        public decimal? MinRegulationPercentage { get; set; }
        [Display(Order = -1)]
        public decimal? PercentageOfRegulation { get; set; }
        [Display(Order = -1)]
        public bool HasRegulationOfAdditionalCosts { get; set; }
        [Display(Order = -1)]
        public string ReasonForMoving { get; set; }
        [Display(Order = -1)]
        public string CompanyCode { get; set; }
        [Display(Order = -1)]
        public DateTime? CreatedDate { get; set; }
        [Display(Order = -1)]
        public string CreatedBy { get; set; }
        [Display(Order = -1)]
        public DateTime? ModifiedDate { get; set; }
        [Display(Order = -1)]
        public string ModifiedBy { get; set; }
        private string _CaseWorker;
		/// <summary>
		/// The value assigned is used as the person_k key, while the getter returns person_t from
		/// that row. Each read runs a query, with single quotes doubled, and a null key is queried
		/// as an empty string.
		/// </summary>
		[Display(Order = 8, Name = "Saksbehandler")]
        public string CaseWorker
        {
            get { return HelpClasses.GetDBText("select person_t from t146person where person_k = '" + (_CaseWorker ?? "").Replace("'", "''") + "'").ToString(); }
            set { _CaseWorker = value; }
        }
        [Display(Order = -1)]
        public string CaseNumber { get; set; }
        [Display(Order = -1)]
        public string ContractType { get; set; }
        [Display(Order = -1)]
        public string BillingType { get; set; }

        [Display(Order = -1)]
        public string OurReference { get; set; }
        [Display(Order = -1)]
        public string Department { get; set; }
        [Display(Order = -1)]
        public bool IsSeasonContract { get; set; }
        [Display(Order = -1)]
        public decimal? BudgetLastYear { get; set; }
        [Display(Order = 9, Name = "Årsprognose")]
        public decimal? ForecastOfCosts { get; set; }
        [Display(Order = -1)]
        public decimal? BudgetThisYear { get; set; }
        [Display(Order = -1)]
        public DateTime? DateOfBudgetEstimation { get; set; }
        [Display(Order = -1)]
        public DateTime? DateOfLastGroundRentAdjustment { get; set; }
        [Display(Order = -1)]
        public decimal? GroundRentLastAdjustmentAmount { get; set; }
        [Display(Order = 10, Name = "Sist regulert")]
        public DateTime? DateOfLastRentalRegulation { get; set; }
        [Display(Order = -1)]
        public DateTime? DateOfNextRentalRegulation { get; set; }
        [Display(Order = -1)]
        public string YourOrderer { get; set; }
        [Display(Order = -1)]
        public bool IsContractFixedTermed { get; set; }
        [Display(Order = -1)]
        public bool IsContractDueTo418Warnings { get; set; }
        [Display(Order = -1)]
        public DateTime? DateOfNext418Warning { get; set; }
        /// <summary>
        /// Uses RegulationStartDate when it has a value, otherwise RentStartDate. It has no setter,
        /// so it is always derived.
        /// </summary>
        [Display(Order = -1)]
        public DateTime? OriginalRegulationStartForContract
        {
            get
            {
                if (RegulationStartDate.HasValue)
                    return RegulationStartDate;
                else
                    return RentStartDate;
            }
        }
        [Display(Order = -1)]
        public DateTime? PeriodStarts { get; set; }
        [Display(Order = -1)]
        public int? PeriodLength { get; set; }
        [Display(Order = -1)]
        public DateTime? SignedDate { get; set; }
        [Display(Order = -1)]
        public bool UnitTestIsRun { get; set; }

        /// <summary>
        /// Only the first customer in the list counts. Its EcoRepID is looked up in
        /// Customer.ExistingCustomers, and the name of the first match is returned. With no
        /// customers or no match, the result is "".
        /// </summary>
        [Display(Order = 0, Name = "Kunde")]
        public string CustomerName
        {
            get
            {
                if (_Customers != null && _Customers.Count > 0)
                {
                    if (Customer.ExistingCustomers.Any(c => c.EcoRepID == _Customers[0].EcoRepID))
                        return Customer.ExistingCustomers.Where(c => c.EcoRepID == _Customers[0].EcoRepID).First().CustomerName;
                }
                return "";
            }
        }

        /// <summary>
        /// Reads the backing field directly, so asking for it never creates the list. It is the
        /// first rental object, or null.
        /// </summary>
        [Display(Order = 1, Name = "Utleieobjekt")]
        public RentalPropertyObject RentalPropertyObject
        {
            get
            {
                if (_RentalPropertyObjects != null && _RentalPropertyObjects.Count > 0)
                    return _RentalPropertyObjects[0];

                return null;
            }
        }
        /// <summary>
        /// Never returns null. A null assigned through the setter is replaced by a new empty list
        /// on the next read, and the list is the stored instance, so callers' changes stick.
        /// </summary>
        [Display(Order = -1)]
        public List<ContractCustomer> Kunder
        {
            get
            {
                if (_Customers == null)
                    _Customers = new List<ContractCustomer>();
                return _Customers;
            }
            set
            {
                _Customers = value;
            }
        }

        [Display(Order = -1)]
        public List<RentalPropertyObject> Leieobjekter
        {
            get
            {
                if (_RentalPropertyObjects == null)
                    _RentalPropertyObjects = new List<RentalPropertyObject>();
                return _RentalPropertyObjects;
            }
            set
            {
                _RentalPropertyObjects = value;
            }
        }

        [Display(Order = -1)]
        public List<AdditionalCost> Tilleggskostnader
        {
            get
            {
                if (_AdditionalCosts == null)
                    _AdditionalCosts = new List<AdditionalCost>();
                return _AdditionalCosts;
            }
            set { _AdditionalCosts = value; }
        }

        [Display(Order = -1)]
        public List<Deduction> Fradrag
        {
            get
            {
                if (_Deductions == null)
                    _Deductions = new List<Deduction>();
                return _Deductions;
            }
            set { _Deductions = value; }
        }

        /// <summary>
        /// CustomerName and RentalPropertyObject read these fields directly so they can tell an
        /// unread list apart from an empty one.
        /// </summary>
        private List<Deduction> _Deductions;
        private List<AdditionalCost> _AdditionalCosts;
        private List<RentalPropertyObject> _RentalPropertyObjects;
        private List<ContractCustomer> _Customers;

        /// <summary>
        /// Valid only when ContractType, LeaStatus, BillingType and LeaFreqType are non-empty and
        /// RentStartDate has a value. Dates and amounts are not compared against each other.
        /// </summary>
        [Display(Order = -1)]
        public virtual bool IsValidContract
        {
            get
            {
                if (String.IsNullOrEmpty(ContractType))
                    return false;
                if (String.IsNullOrEmpty(LeaStatus))
                    return false;
                if (String.IsNullOrEmpty(BillingType))
                    return false;
                if (String.IsNullOrEmpty(LeaFreqType))
                    return false;
                if (!RentStartDate.HasValue)
                    return false;

                return true;
            }
        }

        public static RentalContract Get(int contractId)
        {
            return RentalContractDatabaseHandler.Instance.FetchLeaseContractAndDetails(contractId);
        }

        public void Save()
        {
            RentalContractDatabaseHandler.Instance.SaveContract(this);
        }

        /// <summary>
        /// All list fields stay null until their properties are first read.
        /// </summary>
        public RentalContract()
        {

        }

        /// <summary>
        /// Loads the contract with the given id and copies its stored values into this object.
        /// </summary>
        public RentalContract(int contractId)
        {
            // Every instance field declared on RentalContract is assigned from the fetched object,
            // public or private, including the backing fields of auto-properties. Lists are copied
            // by reference, so both objects share them. If nothing is fetched, this object keeps
            // its default values.
            RentalContract fetched = Get(contractId);
            if (fetched != null)
            {
                foreach (FieldInfo fi in typeof(RentalContract).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    fi.SetValue(this, fi.GetValue(fetched));
            }
        }

        /// <summary>
        /// Builds the column set for the runtime row type and then one row object per contract
        /// combination. Contract properties are added first, then customer, area and additional
        /// cost properties, each only when its flag is set. A name already in the list is skipped,
        /// so the earlier source keeps it. With neither kunder nor arealer set, the list comes back
        /// empty.
        /// </summary>
        public static List<Object> MakeContractDetailList( List<RentalContract> contracts, bool kunder, bool arealer, bool addcost)
        {
            // Property lists are read once here and passed to every CreateObject call instead of
            // being reflected per row.
            IList<PropertyInfo> ContractProerties = typeof(RentalContract).GetProperties().ToList();
            IList<PropertyInfo> AreaProerties = typeof(RentalPropertyObject).GetProperties().ToList(); ;
            IList<PropertyInfo> CustomerProerties = typeof(ContractCustomer).GetProperties().ToList();
            IList<PropertyInfo> AdditionalCosts = typeof(AdditionalCost).GetProperties().ToList();
             
            // First add all properties from the contract:
            List<MyTypeBuilder.MyFieldNames> propertyList = new List<MyTypeBuilder.MyFieldNames>();
            foreach (PropertyInfo pi in ContractProerties)
            {
                if ( !propertyList.Any(p => p.FieldName == pi.Name))
                    propertyList.Add( new MyTypeBuilder.MyFieldNames() { FieldName = pi.Name, FieldType = pi.PropertyType, ContractProperty = true });
            }

            if (kunder) // Then customer properties
            {
                foreach (PropertyInfo pi in CustomerProerties)
                {
                    if (!propertyList.Any(p => p.FieldName == pi.Name))
                        propertyList.Add(new MyTypeBuilder.MyFieldNames() { FieldName = pi.Name, FieldType = pi.PropertyType, CustomerProperty = true });
                } 
            }
            if (arealer) // Then area properties
            {
                foreach (PropertyInfo pi in AreaProerties)
                {
                    if (!propertyList.Any(p => p.FieldName == pi.Name))
                        propertyList.Add(new MyTypeBuilder.MyFieldNames() { FieldName = pi.Name, FieldType = pi.PropertyType, AreaProperty = true });
                }
            }
            if (addcost) // Finally additional costs
            {
                foreach (PropertyInfo pi in AdditionalCosts)
                {
                    if (!propertyList.Any(p => p.FieldName == pi.Name))
                        propertyList.Add(new MyTypeBuilder.MyFieldNames() { FieldName = pi.Name, FieldType = pi.PropertyType, AddCostProperty = true }); 
                }
            }

            // Must be set before any CreateObject call, because MyTypeBuilder.CreateNewObject is
            // called after it to produce each row object.
            MyTypeBuilder.FieldList = propertyList;


            // Now set all the defined value into the object
            List<object> ContracsWithAreas = new List<object>();

            // Row counts per contract: arealer only gives one row per rental object, kunder only
            // one per customer, and both give the cross product. For example, 2 customers and 3
            // objects give 6 rows.
            if (!kunder && arealer)
            {
                foreach (var contract in contracts)
                {
                    foreach (var area in contract.Leieobjekter)
                    {
                        CreateObject(ContractProerties, CustomerProerties, AreaProerties, propertyList, ContracsWithAreas, contract, area, null);
                    }
                }
            }
            else if(kunder && !arealer)
            {
                foreach (var contract in contracts)
                {
                    foreach (var cust in contract.Kunder)
                    {
                        CreateObject(ContractProerties, CustomerProerties, AreaProerties, propertyList, ContracsWithAreas, contract, null, cust);
                    }
                }
            }
            else if (kunder && arealer)
            {
                foreach (var contract in contracts)
                {
                    foreach (var cust in contract.Kunder)
                    {
                        foreach (var area in contract.Leieobjekter)
                        {
                            CreateObject(ContractProerties, CustomerProerties, AreaProerties, propertyList, ContracsWithAreas, contract, area, cust);
                        }
                    }
                }
            }
            

            return ContracsWithAreas;
        }

        /// <summary>
        /// Matches each field list entry to a same-named property on the new object and copies the
        /// value from the contract, area or customer, chosen by the entry's flag. Area and customer
        /// fields only enter the list when their flag is set, and only the branches for those flags
        /// pass a non-null area or customer.
        /// </summary>
        private static void CreateObject(IList<PropertyInfo> contractProperties, IList<PropertyInfo> customerProperties, IList<PropertyInfo> areaProperties, List<MyTypeBuilder.MyFieldNames> propertyList, List<object> ContracsWithAreas, RentalContract c, RentalPropertyObject a, ContractCustomer k)
        {
            object theObj = MyTypeBuilder.CreateNewObject();

            IList<PropertyInfo> dynamicObjectProperties = theObj.GetType().GetProperties().ToList();

            foreach (MyTypeBuilder.MyFieldNames mfn in propertyList)
            {
                // Entries with no matching property on the runtime type are skipped.
                if (dynamicObjectProperties.Any(p => p.Name == mfn.FieldName))
                {
                    PropertyInfo newObjectPI = dynamicObjectProperties.Where(p => p.Name == mfn.FieldName).ToList().First();
                    PropertyInfo pi = null;

                    if (mfn.ContractProperty)
                    {
                        pi = contractProperties.Where(p => p.Name == mfn.FieldName).ToList().First();
                        // Reading through the getter means derived properties are evaluated per
                        // row, so CaseWorker runs its database query once for every row built.
                        newObjectPI.SetValue(theObj, pi.GetValue(c, null), null);
                    }
                    else if (mfn.AreaProperty)
                    {
                        pi = areaProperties.Where(p => p.Name == mfn.FieldName).ToList().First();
                        newObjectPI.SetValue(theObj, pi.GetValue(a, null), null);
                    }
                    else if (mfn.CustomerProperty)
                    {
                        pi = customerProperties.Where(p => p.Name == mfn.FieldName).ToList().First();
                        newObjectPI.SetValue(theObj, pi.GetValue(k, null), null);
                    }
                }
            }

            // Rows are appended in the loop order of the caller: by contract, then customer, then
            // rental object.
            ContracsWithAreas.Add(theObj);
        }
    }
}
