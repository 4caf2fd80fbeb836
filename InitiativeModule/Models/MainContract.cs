using InitiativeModule.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace InitiativeModule.Models
{
    /// <summary>
    /// Class that defines a contract
    /// </summary>
    [Serializable]
    public class MainContract : Contract
    {
        /// <summary>
        /// List of subcontracts connected to this main contract
        /// </summary>
        private List<SubContract> subContracts;

        /// <summary>
        /// Number for the main contract
        /// </summary>
        private string mainContractNumber;

        /// <summary>
        /// End date for the contract if adjusted after signing
        /// </summary>
        public DateTime? AdjustedEndDate { get; set; }

        /// <summary>
        /// End date for the contract
        /// </summary>
        public DateTime? ContractedEndDate { get; set; }

        /// <summary>
        /// Start date for the contract
        /// </summary>
        public DateTime? ContractedStartDate { get; set; }

        /// <summary>
        /// Procurement id
        /// </summary>
        internal int ProcurementId { get; set; }

        /// <summary>
        /// Supplier of the contract
        /// </summary>
        public Supplier Supplier { get; set; }

        /// <summary>
        /// List of subcontracts connected to this main contract
        /// </summary>
        public List<SubContract> SubContracts
        {
            get
            {
                if (subContracts == null)
                {
                    // Loaded lazily on first access and kept, so later database changes show up
                    // only after the setter replaces the list.
                    subContracts = SubContractDatabaseHandler.Instance.GetSubContractsForParentContractId(this);
                }
                return subContracts;
            }
            set
            {
                // Raises the change event without comparing to the old value, unlike
                // MainContractNumber.
                subContracts = value;
                NotifyPropertyChanged("SubContracts");
            }
        }

        /// <summary>
        /// Number for the main contract
        /// </summary>
        public string MainContractNumber
        {
            get { return mainContractNumber; }
            set
            {
                if (value != mainContractNumber)
                {
                    mainContractNumber = value;
                    NotifyPropertyChanged("MainContractNumber");
                }
            }
        }

        /// <summary>
        /// Total invoiced sum this year for all subcontracts belonging to this contract
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:N2}", ApplyFormatInEditMode = true)]
        public decimal InvoicedSumThisYearIncludingSubContracts
        {
            get
            {
                // The null checks cover a loader or setter that yields null; subcontracts then add
                // nothing.
                return InvoicedSumThisYear + (SubContracts == null ? 0 : SubContracts.Sum(s => s.InvoicedSumThisYear));
            }
        }

        /// <summary>
        /// Total invoiced sum for this contract and all subcontracts belonging to it
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:N2}", ApplyFormatInEditMode = true)]
        public decimal TotalInvoicedSumIncludingSubContracts
        {
            get
            {
                return TotalInvoicedSum + (SubContracts == null ? 0 : SubContracts.Sum(s => s.TotalInvoicedSum));
            }
        }

        /// <summary>
        /// Total contracted sum for this contract and all subcontracts belonging to it
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:N2}", ApplyFormatInEditMode = true)]
        public decimal TotalContractedSum
        {
            get
            {
                // The main contract's own amount plus each subcontract's contracted sum; e.g.
                // 100,000 plus subcontracts of 20,000 and 5,000 gives 125,000.
                return ContractedSum + (SubContracts == null ? 0 : SubContracts.Sum(s => s.ContractedSum));
            }
        }

        /// <summary>
        /// Total added work days for all subcontracts belonging to this contract
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:N0}", ApplyFormatInEditMode = true)]
        public int TotalAddedWorkDays
        {
            // Counts only subcontracts; the main contract contributes no added work days of its
            // own.
            get 
            {
                if (SubContracts != null)
                {
                    return SubContracts.Sum(s => s.AddedWorkDays);
                }
                return 0;
            }
        }

        /// <summary>
        /// Unsaved or placeholder contracts (id zero or below) give null, not an empty list.
        /// </summary>
        public override List<Invoice> GetInvoices()
        {
            if (ContractId <= 0)
            {
                return null;
            }
            return Invoice.GetInvoicesForMainContractId(this);
        }

        /// <summary>
        /// Returns a string presenting the Main contract number and name
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Name;
        }
    }
}
