using InitiativeModule.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace InitiativeModule.Models
{
    /// <summary>
    /// Object with details about every invoice connected to a contract
    /// </summary>
     [Serializable]
    public class Invoice : Interfaces.IEntityObject
    {
        /// <summary>
        /// Backing field for Name; while it stays null, Name falls back to the invoice number.
        /// </summary>
        private string name;
        /// <summary>
        ///  Id for the invoice
        /// </summary>
        [Display(Order = -1)]
        public int InvoiceId { get; set; }

        /// <summary>
        /// Contract the invoice belongs to
        /// </summary>
        public MainContract MainContract { get; set; }

        /// <summary>
        /// Subcontract the invoice belongs to
        /// </summary>
        public SubContract SubContract { get; set; }

        /// <summary>
        /// Invoice number
        /// </summary>
        public string InvoiceNumber { get; set; }

        /// <summary>
        /// Date of the invoice
        /// </summary>
        public DateTime? InvoiceDate { get; set; }

        /// <summary>
        /// Invoiced sum
        /// </summary>
         [DisplayFormat(DataFormatString = "{0:N}")]
        public decimal InvoiceSum { get; set; }

        /// <summary>
        /// Description of the invoice
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Type of invoice
        /// </summary>
        public InvoiceType InvoiceType { get; set; }

        /// <summary>
        /// Hidden from ordered display like the id, since it mirrors InvoiceNumber unless set
        /// explicitly.
        /// </summary>
        [Display(Order = -1)]
        public string Name
        {
            get
            {
                // Only a null backing value triggers the fallback; assigning an empty string keeps
                // the name empty.
                if (name == null)
                {
                    return string.Format("{0}", InvoiceNumber);
                }
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Saves the invoice to the database
        /// </summary>
        /// <returns>true, if successfull</returns>
        public bool Save()
        {
            return InvoiceDatabaseHandler.Instance.SaveInvoice(this);
        }

        /// <summary>
        /// Deletes the invoice from the database
        /// </summary>
        /// <returns>true, if successfull</returns>
        public bool Delete()
        {
            return InvoiceDatabaseHandler.Instance.Delete(this);
        }

        /// <summary>
        /// Overwrites this instance's fields with the stored values, so unsaved edits are lost.
        /// </summary>
        public void RefreshObjectFromDatabase()
        {
            InvoiceDatabaseHandler.Instance.RefreshInvoiceFromDatabase(this);
        }

        /// <summary>
        /// Gets an invoice object for the given id
        /// </summary>
        /// <param name="invoiceId">Id for the invoice to get</param>
        /// <returns>Invoice object or null</returns>
        public static Invoice GetInvoiceForId(int invoiceId)
        {
            return InvoiceDatabaseHandler.Instance.GetInvoiceForId(invoiceId);
        }

        /// <summary>
        /// Gets an invoice object with its contract references for the given id
        /// </summary>
        /// <param name="invoiceId">Id for the invoice to get</param>
        /// <returns>Invoice object or null</returns>
        public static Invoice GetInvoiceForIdWithContractReferences(int invoiceId)
        {
            return InvoiceDatabaseHandler.Instance.GetInvoiceForIdWithContractReferences(invoiceId);
        }

        /// <summary>
        /// Gets a list invoices for the given main contract id
        /// </summary>
        /// <param name="mainContract">The main contract</param>
        /// <returns> list of invoices</returns>
        public static List<Invoice> GetInvoicesForMainContractId(MainContract mainContract)
        {
            // Throws if mainContract is null, because its ContractId is read before any check.
            var invoices = InvoiceDatabaseHandler.Instance.GetInvoicesForMainContractId(mainContract.ContractId);
            foreach (var invoice in invoices)
            {
                // Every loaded invoice shares the caller's contract instance instead of a
                // separately loaded copy.
                invoice.MainContract = mainContract;
            }
            return invoices;
        }

        /// <summary>
        ///  Gets a list invoices for the given mainsubcontract id
        /// </summary>
        /// <param name="subContract"></param>
        /// <returns>list of invoices</returns>
        public static List<Invoice> GetInvoicesForSubContractId(SubContract subContract)
        {
            var invoices = InvoiceDatabaseHandler.Instance.GetInvoicesForSubContractId(subContract.ContractId);
            foreach (var invoice in invoices)
            {
                // Links both levels so callers can reach the main contract without another lookup;
                // MainContract is whatever ParentContract holds, possibly null.
                invoice.SubContract = subContract;
                invoice.MainContract = subContract.ParentContract;
            }
            return invoices;
        }
        /// <summary>
        /// Returns an invoice type object for the given code type
        /// </summary>
        /// <param name="invoiceTypeCode"></param>
        /// <returns></returns>
        public static InvoiceType GetInvoiceTypeForCode(string invoiceTypeCode)
        {
            return InvoiceType.GetInvoiceTypeForCode(invoiceTypeCode);
        }

        /// <summary>
        /// Ids of zero or below never yield null, but the database lookup still runs before the id
        /// is checked.
        /// </summary>
        public static MainContract GetMainContractForId(int mainContractId)
        {
            var mainContract = MainContractDatabaseHandler.Instance.GetMainContractForId(mainContractId.ToString());
            //If no contract has been set (Id = 0)
            if (mainContractId <= 0)
            {
                //Return an empty contract with just Id to avoid null reference exception
                return new MainContract() { ContractId = mainContractId };
            }
            return mainContract;
        }

        /// <summary>
        /// Zero means no subcontract and gives null, unlike GetMainContractForId, which builds a
        /// placeholder for zero.
        /// </summary>
        public static SubContract GetSubContractForId(int subContractId, MainContract parentContract)
        {
            if (subContractId == 0)
            {
                return null;
            }
            //Check if the new subcontract were part of the same mainContract as the old
            var subContract = parentContract.SubContracts.FirstOrDefault(s => s.ContractId == subContractId);
            if (subContract == null)
            {
                //Try to get subcontract from database
                subContract = SubContractDatabaseHandler.Instance.GetSubContractForId(subContractId, parentContract);
            }
            // Neither the parent's list nor the database had the id, so a placeholder keeps the
            // requested id and parent and the reference is not dropped.
            if (subContract == null)
            {
                //Return an empty subcontract just with parentContract and contract-id to avoid null-value exceptions
                return new SubContract(parentContract, false) { ContractId = subContractId };
            }
            return subContract;
        }
    }
}
