/*
 * Loads regions once into a shared static list and finds one by string code. If nothing matches,
 * it returns a new Region holding only that code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RentalModule.Database;

namespace RentalModule.Model.LookupValues
{
    [Serializable]
    public class Region : CodeDescription
    {
        private static List<Region> regions;

        public static List<Region> Regions
        {
            get
            {
                // Filled on the first read of Regions and kept afterwards. A null from the handler
                // causes another query later.
                if (regions == null)
                {
                    regions = CodeDescriptionDatabaseHandler.Instance.GetAllRegions();  
                }
                return regions;
            }
        }
        public static Region GetRegionForCode(string code)
        {
            Region val = (from s in Regions
                              where s.Code == code
                              select s).FirstOrDefault();
            // Each miss creates a separate Region that is not added to the cached list.
            if (val == null)
            {
                val = new Region();
                val.Code = code;
            }

            return val;
        }
        /// <summary>
        /// Each call builds a new dictionary whose keys are the property names Code and
        /// Description.
        /// </summary>
        public static Dictionary<string, string> RegionMapping()
        {
            return new Dictionary<string, string>()
            {
                {"Code", "proregion_code"},
                {"Description", "name"},
            };
        }
    }
}
