/*
 * Keeps cost services in a static list that is filled on first read, and resolves a string code to
 * a matching entry or, if there is none, to a new instance holding only that code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RentalModule.Database;

namespace RentalModule.Model.LookupValues
{
    [Serializable]
    public class CostService : CodeDescription
    {
        private static List<CostService> costServiceItems;

        public static List<CostService> CostServiceItems
        {
            get
            {
                // After the first non-null load, later reads return the same list without querying
                // again.
                if (costServiceItems == null)
                {
                    costServiceItems = CodeDescriptionDatabaseHandler.Instance.GetAllCostServiceItems();
                }
                return costServiceItems;
            }
        }
        public static CostService GetCostServiceForCode(string code)
        {
            CostService val = (from s in CostServiceItems
                                   where s.Code == code
                                   select s).FirstOrDefault();
            // The fallback object is not added to CostServiceItems, so repeated misses create
            // separate instances.
            if (val == null)
            {
                val = new CostService();
                val.Code = code;                
            }

            return val;
        }
        /// <summary>
        /// A new dictionary is created on every call, with keys Code and Description.
        /// </summary>
        public static Dictionary<string, string> CostServiceMapping()
        {
            return new Dictionary<string, string>()
            {
                {"Code", "ecoserv_code"},
                {"Description", "description"},                                
            };
        }
    }
}
