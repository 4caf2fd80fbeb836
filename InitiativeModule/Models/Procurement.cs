/*
 * Models a single procurement belonging to an initiative, holding its approval and rejection
 * trail, accounting codes, VAT and requested amount, and linking it to a main contract. Setting
 * Status clears approval or rejection data according to the status's reset flag. Setting
 * Initiative may derive a maintenance object account from the initiative's maintenance object. The
 * KostraFunction and MainContract getters load lazily, the first from the initiative for unsaved
 * procurements and the second through the main contract database handler, and the sum properties
 * read MainContract, so they can trigger that load. Persistence, refresh and lookups delegate to
 * singleton database handlers and to static code lookups on the related model classes.
 */
using FDVLib;
using System.Linq;

namespace InitiativeModule.Models
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// An individual procurement, i.e. an individual problem that should be solved, wich results in one or more agreements.
    /// </summary>
    [Serializable()]
    public class Procurement : Action, InitiativeModule.Models.Interfaces.IEntityObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for KostraFunction; the getter may fill it from the initiative.
        /// </summary>
        private KostraFunction kostraFunction;
        private Initiative _Initiative;
        /// <summary>
        /// Set once the getter has tried the initiative lookup, so a null result is not looked up
        /// again on later reads.
        /// </summary>
        private bool kostraFunctionRetrivedFromInitiative = false;
        private ProcurementStatus _Status;
        /// <summary>
        /// Cached main contract; the MainContract getter calls LoadMainContract whenever this is
        /// null.
        /// </summary>
        private MainContract mainContract;

        public DateTime? ApprovedDate { get; set; }

        public Person ApprovedBy { get; set; }

        public DateTime? RejectedDate { get; set; }

        public Person RejectedBy { get; set; }

        public string UniversalDesignDescription { get; set; }

        public string EnvironmentalPolicyDescription { get; set; }

        public string UseOfTrainees { get; set; }

        public string Reference { get; set; }

        /// <summary>
        /// Filled by LoadMainContract from the loaded contract's ContractId; once it is non-empty,
        /// LoadMainContract no longer queries the database.
        /// </summary>
        internal string MainContractId { get; set; }

        public Dicipline Dicipline { get; set; }

        #region NotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given property name; in this class only the MainContract
        /// setter calls it.
        /// </summary>
        void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion

        #region Regular code

        public ProcurementStatus Status { 
            get { return _Status; } 
            set { 
                // The value is stored before the null check, so assigning null clears the status
                // without touching approval or rejection data.
                _Status = value;
                if (_Status == null)
                    return;
                // ResetFlag "A" clears the approval, "R" clears the rejection and "B" clears both;
                // any other flag leaves them as they are. Clearing the approval makes IsApproved
                // false.
                if (_Status.ResetFlag == "A")
                {
                    ApprovedBy = null;
                    ApprovedDate = null;
                }
                else if (_Status.ResetFlag == "R")
                {
                    RejectedBy = null;
                    RejectedDate = null;
                }
                else if (_Status.ResetFlag == "B")
                {
                    ApprovedBy = null;
                    ApprovedDate = null;
                    RejectedBy = null;
                    RejectedDate = null;
                }
            } 
        }

        public Initiative Initiative
        {
            get { return _Initiative; }
            set
            {
                _Initiative = value;
                if (_Initiative.MaintenanceObject != null)
                {
                    // A building whose parent is a future property complex takes the account from
                    // the parent's code, while a future property complex takes it from its own
                    // code. The code needs at least four characters, and the lookup key is "2797"
                    // followed by its last four, e.g. code "AB12345" gives "27972345". In any
                    // other case the existing account is kept.
                    if (_Initiative.MaintenanceObject.Type == MaintenanceObjectType.Building && _Initiative.MaintenanceObject.Parent != null
                        && _Initiative.MaintenanceObject.Parent.Type == MaintenanceObjectType.FuturePropertyComplex 
                        && _Initiative.MaintenanceObject.Parent.Code != null && _Initiative.MaintenanceObject.Parent.Code.Length > 3)
                    {
                        this.MaintenenceObjectAccount = Models.MaintenenceObjectAccount.GetMaintenenceObjectAccount("2797" + this._Initiative.MaintenanceObject.Parent.Code.Substring(this._Initiative.MaintenanceObject.Parent.Code.Length - 4));
                    }
                    else if (_Initiative.MaintenanceObject.Type == MaintenanceObjectType.FuturePropertyComplex 
                        && _Initiative.MaintenanceObject.Code != null && _Initiative.MaintenanceObject.Code.Length > 3)
                    {
                        this.MaintenenceObjectAccount = Models.MaintenenceObjectAccount.GetMaintenenceObjectAccount("2797" + this._Initiative.MaintenanceObject.Code.Substring(this._Initiative.MaintenanceObject.Code.Length - 4));
                    }

                }
            }
        }

        public Agreement Agreement { get; set; }

        public CostCategory CostCategory { get; set; }

        public CostCenter CostCenter { get; set; }

        public CostType CostType { get; set; }

        public KostraFunction KostraFunction { 
            get {
                // Falls back to the initiative's maintenance object only for an unsaved
                // procurement (Id 0) that has no function or a blank code, and only once per
                // instance; the flag is set even when the lookup returns null.
                if ((this.kostraFunction == null || string.IsNullOrWhiteSpace(this.kostraFunction.Code)) && this.Id == 0 && !this.kostraFunctionRetrivedFromInitiative)
                {
                    this.kostraFunction = this.GetKostraFunctionFromInitiative();
                    this.kostraFunctionRetrivedFromInitiative = true;
                }
                return this.kostraFunction;
            } 
            set { this.kostraFunction = value; } 
        }

        public VatCode VatCode { get; set; }

        public double? VatPercent { get; set; }

        public MaintenenceObjectAccount MaintenenceObjectAccount { get; set; }

        /// <summary>
        /// We do not want to use the maintenance object from the procurement
        /// </summary>
        public Project Project
        {
            get
            {
                // Taken from the initiative each time, not stored on the procurement.
                return this.Initiative.Project;
            }
        }

        public ReadOnlyCollection<MainContract> MainContracts { get; private set; }

        public MainContract MainContract
        {
            get
            {
                // Lazy load; LoadMainContract decides whether a database query actually happens.
                if (this.mainContract == null)
                    this.LoadMainContract();
                return this.mainContract;
            }
            set
            {
                // Only a different reference replaces MainContracts with a one-item list and
                // raises PropertyChanged; assigning the same contract does nothing. MainContractId
                // is not changed here.
                if (value != this.mainContract)
                {
                    this.mainContract = value;
                    this.MainContracts = new List<MainContract>() { value }.AsReadOnly();
                    this.NotifyPropertyChanged("MainContract");
                }
            }
        }

        [DisplayFormat(DataFormatString = "{0:N2}", ApplyFormatInEditMode = true)]
        public decimal RequestAmount { get; set; }

        [DisplayFormat(DataFormatString = "{0:N2}", ApplyFormatInEditMode = true)]
        public decimal RequestAmountExclusiveVat
        {
            get
            {
                
                if(this.VatPercent.HasValue)
                {
                    // Divides out the VAT: with RequestAmount 1250 and VatPercent 25 the divisor
                    // is (100 + 25) / 100 = 1.25, giving 1000. The divisor is computed in double
                    // before the decimal division. Without a VAT percent the result is 0, not the
                    // gross amount.
                    return this.RequestAmount / (decimal)((100 + (double)this.VatPercent.Value) / 100);
                }
                else
                    return 0;
            }
        }

        #endregion

        bool shouldBeFetchedFromDatabase = true;
        /// <summary>
        /// Default empty constructor
        /// </summary>
        public Procurement()
        {
        }

        /// <summary>
        /// A procurement should always be connected to an initiative
        /// </summary>
        /// <param name="initiative">The parent initiative</param>
        public Procurement(Initiative initiative) : this()
        {
            this.Initiative = initiative;
            // Default VAT of 25 percent, so RequestAmountExclusiveVat yields a value for new
            // procurements.
            this.VatPercent = 25;
        }

        [DisplayFormat(DataFormatString = "{0:N}")]
        public decimal InvoicedSumThisYear
        {
            get
            {
                // Reading MainContract may load it from the database; with no contract the sum is
                // 0.
                if (this.MainContract == null)
                    return 0;
                else
                    return this.MainContract.InvoicedSumThisYearIncludingSubContracts;
            }
        }

        [DisplayFormat(DataFormatString = "{0:N}")]
        public decimal TotalInvoicedSum
        {
            get
            {
                // Same lazy load and zero fallback as InvoicedSumThisYear.
                if (this.MainContract == null)
                    return 0;
                else
                    return this.MainContract.TotalInvoicedSumIncludingSubContracts;
            }
        }

        [DisplayFormat(DataFormatString = "{0:N}")]
        public decimal TotalContractedSum
        {
            get
            {
                // Same lazy load and zero fallback as the invoiced sums.
                if (this.MainContract == null)
                    return 0;
                else
                    return this.MainContract.TotalContractedSum;
            }
        }

        #region Calculated properties
        [Display(Order = -1)]
        public bool IsApproved
        {
            get
            {
                // Both the approver and the date must be present; a status with reset flag A or B
                // clears them.
                return this.ApprovedBy != null && this.ApprovedDate != null;
            }
        }

        #endregion

        /// <summary>
        /// Generate a request form (not yet implemented)
        /// </summary>
        public void GenerateRequestForm() { }

        /// <summary>
        /// Save the procurement
        /// </summary>
        /// <returns>True if it the procurement is saved correctly, otherwise false</returns>
        public bool Save()
        {
            // Delegates to the procurement database handler singleton and returns its result.
            return InitiativeModule.Database.ProcurementDatabaseHandler.Instance.SaveProcurement(this);
        }

        public MainContract GetMainContractFromDatabase()
        {
            // Queries the database directly without reading or updating the cached contract or
            // MainContractId, unlike LoadMainContract.
            return InitiativeModule.Database.MainContractDatabaseHandler.Instance.GetMainContractForProcurement(this);
        }

        /// <summary>
        /// Delete a precurement.
        /// </summary>
        /// <returns>True if the delete operation went well, otherwise false</returns>
        public bool Delete()
        {
            return InitiativeModule.Database.ProcurementDatabaseHandler.Instance.DeleteProcurement(this);
        }

        public bool HasSetMainContractId()
        {
            // Whitespace-only IDs count as unset here, while LoadMainContract uses IsNullOrEmpty
            // and treats them as set.
            return !string.IsNullOrWhiteSpace(this.MainContractId);
        }

        private KostraFunction GetKostraFunctionFromInitiative()
        {
            // Returns null without a lookup when there is no initiative or maintenance object.
            if (this.Initiative == null || this.Initiative.MaintenanceObject == null)
                return null;

            return Models.KostraFunction.GetKostraFunction(this.Initiative.MaintenanceObject.KostraFunctionCode);
        }

        public void RefreshObjectFromDatabase()
        {
            Database.ProcurementDatabaseHandler.Instance.RefreshProcurementFromDatabase(this);
        }

        /// <summary>
        /// Get all procurements on the initiative
        /// </summary>
        /// <param name="initiative">The initiative to get procurements from</param>
        /// <returns>A list of procurements</returns>
        public static List<Procurement> GetProcurementsForInitiative(Initiative initiative)
        {
            var procurements = Database.ProcurementDatabaseHandler.Instance.GetAllProcurementsForInititative(initiative);
            // Loads each main contract up front, so later reads of MainContract or the sums on
            // these items do not start their own loads.
            foreach(var p in procurements)
                p.LoadMainContract();
            return procurements;
        }

        /// <summary>
        /// Get procurement from id
        /// </summary>
        /// <param name="procurementId">The id of the procurement</param>
        /// <returns></returns>
        public static Procurement GetProcurementForId(int procurementId)
        {
            return Database.ProcurementDatabaseHandler.Instance.GetProcurementForId(procurementId);
        }

        #region GetStaticCode


        /// <summary>
        /// Get procurement status based on status code
        /// </summary>
        /// <param name="code">The status code</param>
        /// <returns>A procurement status</returns>
        public static ProcurementStatus GetProcurementStatus(string code)
        {
            return ProcurementStatus.GetProcurementStatus(code);
        }

        /// <summary>
        /// These internal lookups each forward the code to the matching model class's static
        /// lookup.
        /// </summary>
        internal static Dicipline GetDicipline(string code)
        {
            return Models.Dicipline.GetDicipline(code);
        }

        internal static Agreement GetAgreement(string code)
        {
            return Models.Agreement.GetAgreement(code);
        }

        internal static CostCategory GetCostCategory(string code)
        {
            return Models.CostCategory.GetCostCategory(code);
        }

        internal static CostCenter GetCostCenter(string code)
        {
            return Models.CostCenter.GetCostCenter(code);
        }

        internal static CostType GetCostType(string code)
        {
            return Models.CostType.GetCostType(code);
        }

        internal static KostraFunction GetKostraFunction(string code)
        {
            return Models.KostraFunction.GetKostraFunction(code);
        }

        internal static MaintenenceObjectAccount GetMaintenenceObjectAccount(string code)
        {
            return Models.MaintenenceObjectAccount.GetMaintenenceObjectAccount(code);
        }

        #endregion

        public void LoadMainContract()
        {
            // Returns without a query when a contract is cached or MainContractId is already
            // non-empty.
            if (this.mainContract != null || !string.IsNullOrEmpty(this.MainContractId))
                return;
            this.mainContract = Database.MainContractDatabaseHandler.Instance.GetMainContractForProcurement(this);
            // When found, records its ContractId and a one-item MainContracts list; when nothing
            // is found the cache stays null and the next call queries again.
            if (this.mainContract != null)
            {
                this.MainContractId = this.mainContract.ContractId.ToString();
                this.MainContracts = new List<MainContract>() { this.mainContract }.AsReadOnly();
            }
        }

        public void LoadSubContracts()
        {
            // Ensures the main contract is loaded before reading its SubContracts; the value read
            // is not kept.
            this.LoadMainContract();
            if (this.mainContract != null)
            {
                var sub = this.mainContract.SubContracts;
            }
        }

        /// <summary>
        /// Load the LogEntries into the procurement
        /// </summary>
        public void LoadLogEntries()
        {
            // Replaces LogEntries with the handler's entries for this procurement's Id.
            this.LogEntries = InitiativeModule.Database.ProcurementDatabaseHandler.Instance.GetLogEntriesForId(Id);
        }
    }
}
