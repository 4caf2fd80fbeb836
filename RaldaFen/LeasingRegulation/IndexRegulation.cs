/*
 * Looks up index values by type, year and month from rows of the leacpi table. The rows are read
 * once into a static list through a mapping from property names to column names. They are then
 * searched in memory on every lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldaFen.ExtensionMethods;
using FDVLib;

namespace RaldaFen.LeasingRegulation
{
    public class IndexRegulation
    {
        static List<IndexRegulation> indexvalues;
        public decimal Index { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        public string IndexType { get; set; }

        /// <summary>
        /// Keys are this class's property names and values are leacpi column names; ToList uses the
        /// pair to fill each IndexRegulation from a row.
        /// </summary>
        public static Dictionary<string, string> IndexRegulationeMapping()
        {
            Dictionary<string, string> mapping = new Dictionary<string, string>();
            mapping.Add("Index", "cpi_value");
            mapping.Add("Year", "cpi_year");
            mapping.Add("Month", "cpi_month");
            mapping.Add("IndexType", "leacpi_type");
            return mapping;
        }

        public static List<IndexRegulation> IndexValues
        {
            get
            {
                // The table is queried only on first access; afterwards the cached list is
                // returned, so later table changes are not seen.
                if (indexvalues == null)
                {
                    indexvalues = HelpClasses.GetDataTable("select * from leacpi").ToList<IndexRegulation>(IndexRegulationeMapping()) as List<IndexRegulation>;
                }
                return indexvalues;
            }
        }

        public static IndexRegulation GetIndexValue(int year, int month, string indextype)
        {
            var selectedvalue = IndexValues.FirstOrDefault(c => c.IndexType == indextype && c.Year == year && c.Month == month);
            // A missing match yields a new object with Index 0 and Year, Month and IndexType left
            // at defaults, not the requested keys.
            if (selectedvalue == null)
            {
                selectedvalue = new IndexRegulation();
                selectedvalue.Index = 0m;
            }
            return selectedvalue;
        }

    }
}
