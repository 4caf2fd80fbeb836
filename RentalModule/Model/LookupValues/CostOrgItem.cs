/*
 * Holds cost organization items in a shared static list that is loaded once. It can also fetch a
 * per-person list on demand and find an item by code, returning a placeholder when the code is
 * absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RentalModule.Database;

namespace RentalModule.Model.LookupValues
{
    [Serializable]
    public class CostOrgItem : CodeDescription
    {
        private static List<CostOrgItem> costOrgItems;

        public static List<CostOrgItem> CostOrgItems
        {
            get
            {
                // Loaded on first access and reused afterwards, unless the handler returned null.
                if (costOrgItems == null)
                {
                    costOrgItems = CodeDescriptionDatabaseHandler.Instance.GetAllCostOrgItems();
                }
                return costOrgItems;
            }
        }
        /// <summary>
        /// This list is not cached, so every call goes back to the database handler.
        /// </summary>
        public static List<CostOrgItem> CostOrgItemsForPerson(string personK)
        {
            return CodeDescriptionDatabaseHandler.Instance.GetAllCostOrgItemsForPerson(personK);
        }

        /// <summary>
        /// Searches only the cached CostOrgItems list, not any per-person result. An unknown code
        /// yields a new item with just Code set.
        /// </summary>
        public static CostOrgItem GetRegionForCode(string code)
        {
            CostOrgItem val = (from s in CostOrgItems
                                   where s.Code == code
                                   select s).FirstOrDefault();
            if (val == null)
            {
                val = new CostOrgItem();
                val.Code = code;                
            }

            return val;
        }
        /// <summary>
        /// Returns a fresh dictionary each call, keyed by the property names Code and Description.
        /// </summary>
        public static Dictionary<string, string> CostOrgItemMapping()
        {
            return new Dictionary<string, string>()
            {
                {"Code", "ecoorg_code"},
                {"Description", "name"},                                
            };
        }
    }
}
