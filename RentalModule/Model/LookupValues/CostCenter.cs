/*
 * Loads cost centers once into a shared static list and looks them up by string code. When no
 * match is found, it returns an instance holding only the code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RentalModule.Database;

namespace RentalModule.Model.LookupValues
{
    [Serializable]
    public class CostCenter:CodeDescription
    {
        private static List<CostCenter> costCenterItems;

        public static List<CostCenter> CostCenterItems
        {
            get
            {
                // The list stays cached for the rest of the process. A null result from the
                // handler causes a reload on the next read.
                if (costCenterItems == null)
                {
                    costCenterItems = CodeDescriptionDatabaseHandler.Instance.GetAllCostCenterItems();
                }
                return costCenterItems;
            }
        }
        public static CostCenter GetCostCenterForCode(string code)
        {
            CostCenter val = (from s in CostCenterItems
                                   where s.Code == code
                                   select s).FirstOrDefault();
            // A miss builds a fresh CostCenter that is not stored in the list, so two misses for
            // the same code give different objects.
            if (val == null)
            {
                val = new CostCenter();
                val.Code = code;                
            }

            return val;
        }
        /// <summary>
        /// A new dictionary is returned each call, keyed by the property names Code and
        /// Description.
        /// </summary>
        public static Dictionary<string, string> CostCenterMapping()
        {
            return new Dictionary<string, string>()
            {
                {"Code", "ecocost_code"},
                {"Description", "description"},                                
            };
        }
    }
}
