/*
 * CostCategory fills a static cache from CodeDescriptionDatabaseHandler on the first read of
 * CostCategories and reuses it afterwards. GetCostCategory maps a code to an entry in that cache.
 */
using InitiativeModule.Database;
using System.Collections.Generic;
using System.Linq;

namespace InitiativeModule.Models
{

    [System.SerializableAttribute()]
    public class CostCategory : CodeDescription
    {
        private static List<CostCategory> costCategories;
        public static List<CostCategory> CostCategories
        {
            get
            {
                if (costCategories == null)
                {
                    costCategories = CodeDescriptionDatabaseHandler.Instance.GetAllCostCategories();
                }

                return costCategories;
            }
        }

        /// <summary>
        /// When the code is not in the cache, a fresh instance carrying just that code is returned
        /// and is not added to the cache.
        /// </summary>
        internal static CostCategory GetCostCategory(string code)
        {
            var foundCostCategory = CostCategories.FirstOrDefault(x => x.Code == code);
            if (foundCostCategory == null)
            {
                foundCostCategory = new CostCategory();
                foundCostCategory.Code = code;
            }
            return foundCostCategory;
        }

        /// <summary>
        /// Shows only the description, and shows the empty string when the code is empty.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Code))
            {
                return Description;
            }

            return string.Empty;
        }

    }

}
