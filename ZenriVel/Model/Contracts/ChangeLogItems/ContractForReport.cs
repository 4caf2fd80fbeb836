/*
 * Flattens a LeaseContractHistory into a report object. The constructor copies fields of the
 * current contract, turns DateTime.MinValue dates into null, sorts the history's changed items
 * into four lists by object type, and fetches the contract's credit invoices. Read-only text
 * properties then build display strings, looking up period text in LeaseContract.PeriodTypeText
 * and VAT-code text through LeaseContractHandler. HasChanges reports whether any of the four
 * change lists has entries.
 */
using FDVLib;
using ZenriVel.BusinessLogicHandlers;
using ZenriVel.DatabaseHandlers;
using ZenriVel.ExtensionMethods;
using ZenriVel.Model.Invoices;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenriVel.Model.Contracts.ChangeLogItems
{
    public class ContractForReport
    {
        /// <summary>
        /// Gives the creation date as a two-digit day and month and a four-digit year, separated by
        /// dots, followed by a comma and the creator; it is null when either part is missing.
        /// </summary>
        public string CreatedText
        {
            get
            {
                if (CreatedDate.HasValue && CreatedBy != null)
                {
                    return CreatedDate.Value.ToString("dd.MM.yyyy") + ", " + CreatedBy;
                }
                return null;
            }
        }

        public DateTime? CreatedDate { get; set; }

        public string CreatedBy { get; set; }
        
        public string LeaseIdent { get; set; }
        public string Description { get; set; }
        public DateTime? RentStartDate { get; set; }
        public DateTime? RentEndDate { get; set; }
        public DateTime? ExpirationDate { get; set; }

        private string _LeaFreqType;
        /// <summary>
        /// A null or empty stored value reads back as "M1", so this getter never returns null or
        /// empty.
        /// </summary>
        public string LeaFreqType
        {
            get
            {
                if (String.IsNullOrEmpty(_LeaFreqType))
                {
                    return "M1";
                }
                return _LeaFreqType;
            }
            set
            {
                _LeaFreqType = value;
            }
        }

        /// <summary>
        /// Because LeaFreqType is never empty, the result depends only on whether
        /// LeaseContract.PeriodTypeText has the code as a key; an unknown code gives null.
        /// </summary>
        public string LeaFreqTypeText
        {
            get
            {
                if (!String.IsNullOrEmpty(LeaFreqType) && LeaseContract.PeriodTypeText.ContainsKey(LeaFreqType))
                {
                    return LeaseContract.PeriodTypeText[LeaFreqType];
                }
                return null;
            }
        }

        private string _InvVatCode;
        public string InvVatCode
        {
            get
            {
                return _InvVatCode;
            }
            set
            {
                _InvVatCode = value;
            }
        }

        /// <summary>
        /// The text comes from LeaseContractHandler.GetInvVatText, and no call is made when the
        /// code is null or empty.
        /// </summary>
        public string InvVatText
        {
            get
            {
                if (!String.IsNullOrEmpty(InvVatCode))
                {
                    return LeaseContractHandler.GetInvVatText(InvVatCode);
                }
                return null;
            }
        }

        public List<ChangedLeaseContractItemForReport> ContractChanges { get; set; }
        public List<ChangedLeaseContractItemForReport> LeaseObjectChanges { get; set; }
        public List<ChangedLeaseContractItemForReport> AddCostChanges { get; set; }
        public List<ChangedLeaseContractItemForReport> DeductionChanges { get; set; }
        public List<LeaseInvoice> CreditInvoices { get; set; }

        /// <summary>
        /// Assumes all four lists are non-null, as the constructor sets them; CreditInvoices does
        /// not count toward this result.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                return ContractChanges.Count > 0
                    || LeaseObjectChanges.Count > 0
                    || AddCostChanges.Count > 0
                    || DeductionChanges.Count > 0;
            }
        }

        /// <summary>
        /// Requires hist and hist.CurrentContract to be non-null. A rent or expiration date equal
        /// to DateTime.MinValue becomes null here.
        /// </summary>
        public ContractForReport(LeaseContractHistory hist)
        {
            this.Description = hist.CurrentContract.Description;
            this.LeaseIdent = hist.CurrentContract.LeaseIdent;
            this.CreatedBy = hist.CurrentContract.CreatedBy;
            this.CreatedDate = hist.CurrentContract.CreatedDate;
            if (hist.CurrentContract.RentStartDate != DateTime.MinValue)
            {
                this.RentStartDate = hist.CurrentContract.RentStartDate;
            }
            else
            {
                this.RentStartDate = null;
            }
            if (hist.CurrentContract.RentEndDate != DateTime.MinValue)
            {
                this.RentEndDate = hist.CurrentContract.RentEndDate;
            }
            else
            {
                this.RentEndDate = null;
            }
            if (hist.CurrentContract.ExpirationDate != DateTime.MinValue)
            {
                this.ExpirationDate = hist.CurrentContract.ExpirationDate;
            }
            else
            {
                this.ExpirationDate = null;
            }
            this.LeaFreqType = hist.CurrentContract.LeaFreqType;
            this.InvVatCode = hist.CurrentContract.InvVatCode;
            this.ContractChanges = new List<ChangedLeaseContractItemForReport>();
            this.LeaseObjectChanges = new List<ChangedLeaseContractItemForReport>();
            this.AddCostChanges = new List<ChangedLeaseContractItemForReport>();
            this.DeductionChanges = new List<ChangedLeaseContractItemForReport>();
            // Items are visited newest first by TimeOfChange, so each list keeps that order.
            // Matching is case-sensitive, and an item whose ChangedObjectType matches none of the
            // four strings is left out of every list.
            foreach (ChangedLeaseContractItemForReport change in hist.ChangedItemsForReport.OrderByDescending(changedItem => changedItem.TimeOfChange))
            {
                if (change.ChangedObjectType == "Contract")
                {
                    this.ContractChanges.Add(change);
                }
                else if (change.ChangedObjectType == "RentalObject")
                {
                    this.LeaseObjectChanges.Add(change);
                }
                else if (change.ChangedObjectType == "AddCosts")
                {
                    this.AddCostChanges.Add(change);
                }
                else if (change.ChangedObjectType == "Deductions")
                {
                    this.DeductionChanges.Add(change);
                }
            }
            // Fetches the invoices through InvoiceDatabaseHandler using the contract's Lealease_id
            // as a string, once for each object constructed.
            this.CreditInvoices = InvoiceDatabaseHandler.FetchLeaseInvoices("K", hist.CurrentContract.Lealease_id.ToString(), null, "lealog");
        }
    }
}
