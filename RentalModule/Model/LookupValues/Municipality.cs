/*
 * Caches all municipalities in a static list on first use and resolves a string code to its entry.
 * An unknown code yields an instance carrying only the code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RentalModule.Database;

namespace RentalModule.Model.LookupValues
{
    [Serializable]
    public class Municipality : CodeDescription
    {
        private static List<Municipality> municipalities;
        public static List<Municipality> Municipalities
        {
            get
            {
                // The list is fetched once and reused. It is reloaded only if the handler returned
                // null.
                if (municipalities == null)
                {
                    municipalities = CodeDescriptionDatabaseHandler.Instance.GetAllMunicipalities();
                }
                return municipalities;
            }
        }
        public static Municipality GetMunicipalityForCode(string code)
        {
            Municipality val = (from s in Municipalities
                                where s.Code == code
                                select s).FirstOrDefault();
            // The placeholder is built fresh on each miss and never stored, so it has no matching
            // entry in Municipalities.
            if (val == null)
            {
                val = new Municipality();
                val.Code = code;
            }

            return val;
        }
        /// <summary>
        /// Returns a new dictionary each time, keyed by the property names Code and Description.
        /// </summary>
        public static Dictionary<string, string> MunicipalityMapping()
        {
            return new Dictionary<string, string>()
            {
                {"Code", "promunic_code"},
                {"Description", "municipality"},
            };
        }
    }
}
