/*
 * Holds one cost item's regulation. It copies the period, index years and percentage from a
 * LeaseRegulation. It records the cost item's old amounts and computes new ones. When any amount
 * differs, it writes them back to the cost item and stamps the regulation time.
 */
using System;

namespace RaldaFen.LeasingRegulation
{
    public class LeaseRegulationItem
    {
        public string LeaseCostType { get; set; }
        public int LeaseCostId { get; set; }
        public decimal? OldCostUnit { get; set; }
        public decimal? OldCostArea { get; set; }
        public decimal? NewCostUnit { get; set; }
        public decimal? NewCostArea { get; set; }
        public decimal? OldCostMonth { get; set; }
        public decimal? OldCostYear { get; set; }
        public decimal? NewCostMonth { get; set; }
        public decimal? NewCostYear { get; set; }
        public DateTime RegulationPeriodStart { get; set; }
        public DateTime RegulationPeriodEnd { get; set; }
        public int FromIndexMonth { get; set; }
        public int FromIndexYear { get; set; }
        public int ToIndexMonth { get; set; }
        public int ToIndexYear { get; set; }
        public decimal RegulationPercentage { get; set; }
        public DateTime DateOfRegulation { get; set; }
        public string RegulatedBy { get; set; }
        public RaldaFen.LeasingContract.CostItem CostItemForRegulation { get; set; }

        /// <summary>
        /// Each call reads the cost item's current amounts, so a second call applies the percentage
        /// again on top of the first.
        /// </summary>
        public bool UpdateAmount()
        {
            bool valueshaschanged = false;
            // A zero percentage skips everything and reports no change.
            if (RegulationPercentage != 0)
            {
                OldCostUnit = CostItemForRegulation.CostPrUnit;
                OldCostArea = CostItemForRegulation.CostPrArea;
                OldCostMonth = CostItemForRegulation.CostPrMonth;
                OldCostYear = CostItemForRegulation.CostPrYear;

                if (OldCostUnit.HasValue)
                {
                    // Scales by 1 + p/100 and rounds to a whole number with Math.Round's default
                    // to-even rule, e.g. 1234 at 3% gives 1271.02, then 1271.
                    NewCostUnit = Math.Round(OldCostUnit.Value * (1 + this.RegulationPercentage / 100), 0);
                }

                if (OldCostArea.HasValue)
                {
                    NewCostArea = Math.Round(OldCostArea.Value * (1 + this.RegulationPercentage / 100), 0);
                }

                if (OldCostMonth.HasValue)
                {
                    NewCostMonth = Math.Round(OldCostMonth.Value * (1 + this.RegulationPercentage / 100), 0);
                }

                if (OldCostYear.HasValue)
                {
                    NewCostYear = Math.Round(OldCostYear.Value * (1 + this.RegulationPercentage / 100), 0);
                }

                // Rounding can cancel small raises, e.g. 10 at 2% gives 10.2, then 10, so an item
                // may report no change despite a nonzero percentage.
                if (!NewCostUnit.Equals(OldCostUnit) || !NewCostArea.Equals(OldCostArea) || !NewCostMonth.Equals(OldCostMonth) || !NewCostYear.Equals(OldCostYear))
                {

                    DateOfRegulation = DateTime.Now;
                    // All four amounts are written back, so a field that was null stays null.
                    CostItemForRegulation.CostPrUnit = NewCostUnit;
                    CostItemForRegulation.CostPrArea = NewCostArea;
                    CostItemForRegulation.CostPrMonth = NewCostMonth;
                    CostItemForRegulation.CostPrYear = NewCostYear;
                    valueshaschanged = true;
                }
            }

            return valueshaschanged;
        }

        public LeaseRegulationItem()
        { }

        /// <summary>
        /// Values are copied, so later changes to the LeaseRegulation do not reach this item.
        /// </summary>
        public LeaseRegulationItem(RaldaFen.LeasingContract.CostItem costItemForRegulation, LeaseRegulation regulation)
        { 
            RegulationPeriodStart = regulation.RegulationPeriodStart;
            RegulationPeriodEnd = regulation.RegulationPeriodEnd;
            FromIndexMonth = regulation.FromIndexMonth;
            FromIndexYear = regulation.FromIndexYear;
            ToIndexMonth=regulation.ToIndexMonth;
            ToIndexYear=regulation.ToIndexYear;
            RegulationPercentage = regulation.RegulationPercentage;
            CostItemForRegulation = costItemForRegulation;
        }
    }
}
