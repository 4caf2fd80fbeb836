/*
 * Works out what a contract-level cost line charges for one invoice period. Category "E" lines
 * take their invoice amount directly. Every other line is first turned into an annual total, and
 * the five-argument CalculatePeriodCost overload then splits that total by period and customer
 * share. Per-unit costs can fall back to the total area of the contract's rental objects, so
 * LeaseContract must be set before the units are read.
 */
using System;
using Documents;
using System.ComponentModel.DataAnnotations;

namespace RentalModule.Model.Contracts
{
    public class OtherCostItem : CostItem
    {
        public string Note { get; set; }
        public string UnitDescription { get; set; }
        public string InvoiceCategory { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public decimal? InvoiceAmount { get; set; }
        public bool IsInvoiced { get; set; }
        public string InvoicedBy { get; set; }
        public DateTime? InvoicedDate { get; set; }

        /// <summary>
        /// Adds GetAreaForRelatedObject over every rental object of LeaseContract; a contract with
        /// no objects gives 0.
        /// </summary>
        private double? GetTotalAreaForRelatedObjects()
        {
            double? sum = 0;
            foreach (var a in LeaseContract.Leieobjekter)
            {
                sum = sum + a.GetAreaForRelatedObject();
            }
            return sum;
        }

        /// <summary>
        /// An explicit NoOfUnits wins. At zero, "M2" lines use the total object area and other
        /// units give 0.
        /// </summary>
        private double? GetNoOfUnits()
        {
            if (NoOfUnits == 0)
            {
                if (UnitDescription == "M2")
                    return this.GetTotalAreaForRelatedObjects();
                else
                    return 0;
            }
            else
            {
                return NoOfUnits;
            }
        }

        /// <summary>
        /// Sets LeaseContract first, so that GetNoOfUnits can reach the rental objects during the
        /// per-unit fallback below.
        /// </summary>
        public void CalculatePeriodCost(RentalContract leaseContract, DateTime InvoiceDateFrom, DateTime InvoiceDateTo, decimal percentageshareforcustomer, int monthsInPeriod)
        {
            int monthsInYear = 12;

            LeaseContract = leaseContract;

            // For category "E", the percentage share and the months in the period are ignored; the
            // invoice amount becomes the period cost as it is.
            if (InvoiceCategory == "E")
            {
                CostForPeriod = InvoiceAmount;
            }
            else
            {
                decimal? totokostnad = 0;

                // Picks the first cost that is set, in order: per year, per month times 12, per
                // unit times units. For example, CostPrMonth 1500 gives 18000. If none is set, 0
                // is passed on.
                if (CostPrYear != null)
                    totokostnad = CostPrYear;
                else if (CostPrMonth != null)
                    totokostnad = (CostPrMonth ?? 0) * monthsInYear;
                else if (CostPrUnit != null)
                    totokostnad = (CostPrUnit ?? 0) * (decimal)(this.GetNoOfUnits() ?? 0);

                CalculatePeriodCost(InvoiceDateFrom, InvoiceDateTo, percentageshareforcustomer, totokostnad, monthsInPeriod);
            }
        }
    }
}
