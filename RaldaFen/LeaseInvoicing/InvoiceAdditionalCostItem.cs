/*
 * Adds to LeaseAdditionalCost a lease detail type, the variances found and the matching items from
 * the log.
 */
using System.Collections.Generic;
using RaldaFen.LeasingContract;
using RaldaFen.ExtensionMethods;

namespace RaldaFen.LeaseInvoicing
{
    public class InvoiceAdditionalCostItem : LeaseAdditionalCost
    {
        public string LeaseDetType { get; set; }

        public List<Variance> ChangesFromItemInLog { get; set; }
        public List<InvoiceAdditionalCostItem> CorrespondingItemInLog { get; set; }
    }
}
