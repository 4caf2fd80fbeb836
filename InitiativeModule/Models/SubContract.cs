/*
 * Models a sub-contract linked to a main contract; saving, deleting, reloading and lookup by id go
 * to the SubContractDatabaseHandler singleton, and its invoices are loaded only once ContractId is
 * positive.
 */
using System;
using System.ComponentModel;
using InitiativeModule.Database;
using InitiativeModule.Models.Interfaces;

namespace InitiativeModule.Models
{
    [Serializable]
    public class SubContract : Contract, INotifyPropertyChanged, IEntityObject
    {
        private MainContract parentContract;
        /// <summary>
        /// Records the isNew flag passed to the constructor, whether or not a parent was linked.
        /// </summary>
        public bool isCreatedNow;

        public string SubContractNumber { get; set; }

        public int AddedWorkDays { get; set; }

        public SubContract(MainContract parentContract, bool isNew)
        {
            // A parent that is null or has a ContractId of zero or less is ignored, which leaves
            // ParentContract null; only a linked parent gets this instance added to its
            // SubContracts, and only when isNew is true.
            if (parentContract != null && parentContract.ContractId > 0)
            {
                this.ParentContract = parentContract;
                if (isNew)
                {
                    parentContract.SubContracts.Add(this);
                }
            }
            this.isCreatedNow = isNew;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        public MainContract ParentContract
        {
            get { return this.parentContract; }
            set
            {
                // Raises this class's own PropertyChanged only when the reference changes, so
                // assigning the same parent again raises nothing.
                if (value != this.parentContract)
                {
                    this.parentContract = value;
                    NotifyPropertyChanged("ParentContract");
                }
            }
        }
        public bool Save()
        {
            return SubContractDatabaseHandler.Instance.SaveSubContract(this);
        }

        public bool Delete()
        {
            return SubContractDatabaseHandler.Instance.DeleteSubContract(this);
        }

        public override System.Collections.Generic.List<Invoice> GetInvoices()
        {
            // With a ContractId of zero or less this returns null rather than an empty list, so
            // Invoices stays unloaded and both inherited totals read zero.
            if (this.ContractId <= 0)
            {
                return null;
            }
            return Invoice.GetInvoicesForSubContractId(this);
        }

        public override string ToString()
        {
            return SubContractNumber;
        }

        public void RefreshObjectFromDatabase()
        {
            SubContractDatabaseHandler.Instance.RefreshSubContractFromDatabase(this);
        }
        public static SubContract GetSubContractForIdWithParentContract(int subContractId, MainContract mainContract)
        {
            return SubContractDatabaseHandler.Instance.GetSubContractForId(subContractId, mainContract);
        }
    }
}
