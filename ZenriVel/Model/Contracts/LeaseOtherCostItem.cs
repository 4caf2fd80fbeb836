using System;
using ZenriVel.ExtensionMethods;
using ZenriVel.BusinessLogicHandlers;
using ZenriVel.DatabaseHandlers;
using FDVLib;
using System.ComponentModel.DataAnnotations;

namespace ZenriVel.Model.Contracts
{
    /// <summary>
    /// Extra cost on a lease contract, either a one-off extraordinary invoice or a regular cost
    /// spread over billing periods.
    /// </summary>
    public class LeaseOtherCostItem : CostItem
    {

        /// <summary>
        ///  Might contain note for the object
        /// </summary>
        public string Note { get; set; }

        public string UnitDescription { get; set; }

        /// <summary>
        ///  InvoiceCategory given by user:  "E" = Extraordinary (Extraordinary invoices has no period with calculated cost) "R"=Regular.
        /// </summary>
        public string InvoiceCategory { get; set; }



        public DateTime? InvoiceDate { get; set; }
        public decimal? InvoiceAmount { get; set; }
        public bool IsInvoiced { get; set; }
        public string InvoicedBy { get; set; }
        public DateTime? InvoicedDate { get; set; }

       

        /// <summary>
        /// Sums the area of every lease object on the contract, so LeaseContract must be set before
        /// this runs.
        /// </summary>
        private decimal? GetTotalAreaForRelatedObjects()
        {
            decimal? TotalArea = 0;
            // Each object falls back to a database lookup when its own area is null or zero; a
            // contract with no objects gives 0.
            foreach (LeasePropertyObject Obj in LeaseContract.LeaseContractLeaseObjects)
            {

                TotalArea = TotalArea + Obj.GetAreaForRelatedObject();

            }
            return TotalArea;
        }

        /// <summary>
        /// An explicit unit count wins; only "M2" costs fall back to the contracts' total area, and
        /// any other unit description with no count gives 0 units.
        /// </summary>
        private decimal? GetNoOfUnits()
        {
            if (NoOfUnits != 0) return NoOfUnits;
            else if (UnitDescription == "M2") return this.GetTotalAreaForRelatedObjects();
            else return 0;
        }


        /// <summary>
        /// Udregner den faktiske omkostning for den valgte periode
        /// </summary>
        /// <param name="InvoiceDateFrom"> Den valgte periodes start </param>
        /// <param name="InvoiceDateTo"> Den valgte periodes slut </param>
        /// <param name="percentageshareforcustomer"> Kundens % ansvar </param>
        /// <param name="monthsInPeriod"> Antal måneder i perioden </param>
        public void CalculatePeriodCost(LeaseContract leaseContract, DateTime InvoiceDateFrom, DateTime InvoiceDateTo, decimal percentageshareforcustomer, int monthsInPeriod)
        {
            int MonthsInYear = 12;
            // Stored before pricing because the area fallback reads
            // LeaseContract.LeaseContractLeaseObjects.
            LeaseContract = leaseContract;

            if (InvoiceCategory == "E")  // Extraordinary
            {
                // Taken as is, with no share or month scaling, and stays null when no invoice
                // amount was entered.
                CostForPeriod = this.InvoiceAmount; // Extraordinary invoices has no period with calculated cost - the payment is the InvoiceAmount
            }
            else // Regular
            {
                decimal? SelectedCost = 0;
                // Yearly price wins over monthly, monthly over per-unit. Every price is turned
                // into a yearly amount, e.g. 500 per month gives 6000 per year. With no price set
                // the yearly amount stays 0.
                if (this.CostPrYear != null) SelectedCost = this.CostPrYear;
                else if (this.CostPrMonth != null) SelectedCost = this.CostPrMonth * MonthsInYear;
                else if (this.CostPrUnit != null) SelectedCost = this.CostPrUnit * this.GetNoOfUnits();

                this.CalculatePeriodCost(InvoiceDateFrom, InvoiceDateTo, percentageshareforcustomer, SelectedCost, monthsInPeriod);

            }
        }

    }
}
