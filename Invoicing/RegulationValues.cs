/*
 * Holds the regulation cost values used while calculating index adjustments, in eighteen
 * dictionaries from int keys to nullable doubles. They form six groups: ProCost per Sq, Month and
 * Year, and AddCost per Unit, Month and Year. Each group has a CurrentInLoop dictionary and two
 * more numbered 1 and 2. The emptiness checks look at either the CurrentInLoop set or the numbered
 * set, never both.
 */
using System;
using System.Collections.Generic;

namespace Invoicing
{
    /// <summary>
    /// The LastProg properties are plain values that none of the methods here read or change.
    /// </summary>
    public class RegulationValues
    {
        public Dictionary<int, double?> ProCostSqCurrentInLoop { get; set; }
        public Dictionary<int, double?> ProCostSq1 { get; set; }
        public Dictionary<int, double?> ProCostSq2 { get; set; }
        public Dictionary<int, double?> ProCostMonthCurrentInLoop { get; set; }
        public Dictionary<int, double?> ProCostMonth1 { get; set; }
        public Dictionary<int, double?> ProCostMonth2 { get; set; }
        public Dictionary<int, double?> ProCostYearCUrrentInLoop { get; set; }
        public Dictionary<int, double?> ProCostYear1 { get; set; }
        public Dictionary<int, double?> ProCostYear2 { get; set; }
        public Dictionary<int, double?> AddCostUnitCurrentInLoop { get; set; }
        public Dictionary<int, double?> AddCostUnit1 { get; set; }
        public Dictionary<int, double?> AddCostUnit2 { get; set; }
        public Dictionary<int, double?> AddCostMonthCurrentInLoop { get; set; }
        public Dictionary<int, double?> AddCostMonth1 { get; set; }
        public Dictionary<int, double?> AddCostMonth2 { get; set; }
        public Dictionary<int, double?> AddCostYearCurrentInLoop { get; set; }
        public Dictionary<int, double?> AddCostYear1 { get; set; }
        public Dictionary<int, double?> AddCostYear2 { get; set; }
        public DateTime? LastProgRegulationDate { get; set; }
        public int LastProgIndexYearTo { get; set; }
        public int LastProgIndexMonthTo { get; set; }

        /// <summary>
        /// Creates every dictionary up front, so callers can add to and count them without null
        /// checks. The nullable date property starts as null and the two ints start at 0.
        /// </summary>
        public RegulationValues()
        {
            ProCostSqCurrentInLoop = new Dictionary<int, double?>();
            ProCostSq1 = new Dictionary<int, double?>();
            ProCostSq2 = new Dictionary<int, double?>();
            ProCostMonthCurrentInLoop = new Dictionary<int, double?>();
            ProCostMonth1 = new Dictionary<int, double?>();
            ProCostMonth2 = new Dictionary<int, double?>();
            ProCostYearCUrrentInLoop = new Dictionary<int, double?>();
            ProCostYear1 = new Dictionary<int, double?>();
            ProCostYear2 = new Dictionary<int, double?>();
            AddCostUnitCurrentInLoop = new Dictionary<int, double?>();
            AddCostUnit1 = new Dictionary<int, double?>();
            AddCostUnit2 = new Dictionary<int, double?>();
            AddCostMonthCurrentInLoop = new Dictionary<int, double?>();
            AddCostMonth1 = new Dictionary<int, double?>();
            AddCostMonth2 = new Dictionary<int, double?>();
            AddCostYearCurrentInLoop = new Dictionary<int, double?>();
            AddCostYear1 = new Dictionary<int, double?>();
            AddCostYear2 = new Dictionary<int, double?>();
        }

        /// <summary>
        /// True only when all six CurrentInLoop dictionaries have no entries. An entry whose value
        /// is null still counts as an entry.
        /// </summary>
        public bool CurrentIsEmpty()
        {
            bool b_prog = this.ProCostSqCurrentInLoop.Count == 0 && this.ProCostMonthCurrentInLoop.Count == 0 && this.ProCostYearCUrrentInLoop.Count == 0;
            bool b_add = this.AddCostUnitCurrentInLoop.Count == 0 && this.AddCostMonthCurrentInLoop.Count == 0 && this.AddCostYearCurrentInLoop.Count == 0;
            return b_prog && b_add;
        }

        /// <summary>
        /// True only when all twelve dictionaries numbered 1 and 2 have no entries. The
        /// CurrentInLoop dictionaries are not checked here, so this can return true while
        /// CurrentIsEmpty returns false.
        /// </summary>
        public bool IsEmpty()
        {
            bool b_prog = this.ProCostSq1.Count == 0 && this.ProCostSq2.Count == 0 && this.ProCostMonth1.Count == 0 && this.ProCostMonth2.Count == 0 && this.ProCostYear1.Count == 0 && this.ProCostYear2.Count == 0;
            bool b_add = this.AddCostUnit1.Count == 0 && this.AddCostUnit2.Count == 0 && this.AddCostMonth1.Count == 0 && this.AddCostMonth2.Count == 0 && this.AddCostYear1.Count == 0 && this.AddCostYear2.Count == 0;
            return b_prog && b_add;
        }
    }
}
