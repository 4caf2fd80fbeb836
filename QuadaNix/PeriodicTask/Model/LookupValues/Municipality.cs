/*
 * Municipalities form a description lookup that is cached in a static list on first read. Unlike
 * job categories, entries are not filtered on empty codes. A lookup by code falls back to a new
 * municipality that holds only the code, so callers never get null back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadaNix.PeriodicTask.Database;
using FDVLib;

namespace QuadaNix.PeriodicTask.Model.LookupValues
{
    [Serializable]
    public class Municipality : CodeDescription
    {
        private static List<Municipality> municipalities;

        public Municipality() 
        { }


        public static List<Municipality> Municipalities
        {
            get
            {
                if (municipalities == null)
                {
                    municipalities = CodeDescriptionDatabaseHandler.Instance.GetAllMunicipalities();
                }

                return municipalities;
            }
        }

        public static Municipality GetMunicipalityForCode(string code)
        {
            // Codes are compared exactly, so an empty code matches a cached entry with an empty
            // code if one exists.
            var result = Municipalities.FirstOrDefault(s => s.Code == code);

            if (result == null)
            {
                result = new Municipality();
                // The fallback object has no description, so its ToString returns null.
                result.Code = code;
            }
            return result;
        }


        /// <summary>
        /// Maps Code and Description to the municipality table's own column names.
        /// </summary>
        public static Dictionary<string, string> MunicipalityMapping()
        {
            return new Dictionary<string, string>()
            {
                {"Code", "promunic_code"},

                {"Description", "municipality"}
            };

        }
    }
}
