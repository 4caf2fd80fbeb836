/*
 * Invoice-side cost types: a property cost line with its detail type, the differences found
 * against the log and its log counterparts, and a cost item with its cost for the period.
 */
using System.Collections.Generic;
using RaldaFen.LeasingContract;
using RaldaFen.LeaseInvoicing;

namespace RaldaFen.LeaseInvoicing
{
    public class InvoicePropertyCostItem : LeasePropertyObject
    {
        public string LeaseDetType { get; set; }
        public List<RaldaFen.ExtensionMethods.Variance> ChangesFromItemInLog { get; set; }
        public List<InvoicePropertyCostItem> CorrespondingItemInLog { get; set; }
    }

    public class LeaseInvoiceCostItem : CostItem
    {
        public double CostForPeriod { get; set; }
    }
}
