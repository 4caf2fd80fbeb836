/*
 * Computes a lease cost item's charge for an invoice period. Category E items take the stored
 * invoice amount directly. Other items derive a yearly cost from the yearly, monthly or per-unit
 * price and pass it to the base class's period calculation.
 */
using System;

namespace RaldaFen.LeasingContract
{
    public class LeaseOtherCostItem : CostItem
    {
        public string Note { get; set; }
        public string UnitDescription { get; set; }
        public string InvoiceCategory { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public decimal? InvoiceAmount { get; set; }
        public bool IsInvoiced { get; set; }
        public string InvoicedBy { get; set; }
        public DateTime? InvoicedDate { get; set; }

        private decimal? GetTotalAreaForRelatedObjects()
        {
            // Starts at zero; a null area from any object makes the whole sum null, because lifted
            // decimal addition propagates null.
            decimal? totalArea = 0;
            decimal? objectArea;
            foreach (LeasePropertyObject leaseObject in this.LeaseContract.LeaseContractLeaseObjects)
            {

                objectArea = leaseObject.GetAreaForRelatedObject();                
                totalArea = totalArea + objectArea;
            }

            return totalArea; 
        }

        private decimal? GetNoOfUnits()
        {
            // An explicit unit count takes priority; otherwise M2 items use the total object area
            // (areas of 120 and 80 give 200), and other units give zero.
            if (this.NoOfUnits != 0) return this.NoOfUnits;
            else if (this.UnitDescription == "M2") return this.GetTotalAreaForRelatedObjects();
            else return 0;
        }


        public void CalculatePeriodCost(LeaseContract leaseContract, DateTime InvoiceDateFrom, DateTime InvoiceDateTo, decimal percentageshareforcustomer, int monthsInPeriod)
        {
            int monthsInYear = 12;
            decimal? costPrYear;
            // This is set first because the area lookup in GetNoOfUnits reads LeaseContract.
            this.LeaseContract = leaseContract;

            if (this.InvoiceCategory == "E")
            {
                this.CostForPeriod = this.InvoiceAmount;
                return;
            }

            costPrYear = 0;

            // Priority is yearly, then monthly times 12, then per unit; with none set, the yearly
            // cost stays zero.
            if (this.CostPrYear != null) costPrYear = this.CostPrYear;
            else if (this.CostPrMonth!= null) costPrYear = this.CostPrMonth * monthsInYear;
            else if (this.CostPrUnit != null) costPrYear = this.CostPrUnit * this.GetNoOfUnits();

            this.CalculatePeriodCost(InvoiceDateFrom, InvoiceDateTo, percentageshareforcustomer, costPrYear, monthsInPeriod);
        }


    }
}
