/*
 * Extends a leased property object with invoice data: its detail type as text, the variances found
 * against the log, and the matching logged items.
 */
using System.Collections.Generic;
using ZenriVel.ExtensionMethods;
using ZenriVel.Model.Contracts;

namespace ZenriVel.Model.Invoices
{
  public class InvoicePropertyCostItem : LeasePropertyObject
  {
    /// <summary>
    /// Calletor detail type, as string
    /// </summary>
    public string LeaseDetType { get; set; }
    public List<Variance> ChangesFromItemInLog { get; set; }
    public List<InvoicePropertyCostItem> CorrespondingItemInLog { get; set; }
    
  }
}
