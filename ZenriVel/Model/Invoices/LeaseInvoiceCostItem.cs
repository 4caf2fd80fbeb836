/*
 * Adds a period cost, held as a double, to the base cost item.
 */
using ZenriVel.Model.Contracts;

namespace ZenriVel.Model.Invoices
{
  public class LeaseInvoiceCostItem:CostItem
  {

    public double CostForPeriod { get; set; }
  }

}
