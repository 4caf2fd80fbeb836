/*
 * CostType keeps cost types in one static cache. CostTypes fills it on its first read, and
 * GetAllCostTypesForCostCategory replaces it. GetCostType searches whatever list the cache holds
 * at that moment.
 */
using InitiativeModule.Database;
using System.Collections.Generic;
using System.Linq;

namespace InitiativeModule.Models {

    [System.SerializableAttribute()]
    public class CostType : CodeDescription {

        private static List<CostType> costTypes;
        public static List<CostType> CostTypes
        {
            get
            {
                if (costTypes == null)
                {
                    costTypes = CodeDescriptionDatabaseHandler.Instance.GetAllCostTypes();
                }
                return costTypes;
            }
        }

        /// <summary>
        /// Reloads and overwrites the shared cache: a blank category code loads every cost type,
        /// and any other code loads only that category's types. Later CostTypes reads and
        /// GetCostType lookups therefore see this filtered list.
        /// </summary>
        public static List<CostType> GetAllCostTypesForCostCategory(string ecocat_code)
        {
            if (string.IsNullOrEmpty(ecocat_code))
            {
                costTypes = CodeDescriptionDatabaseHandler.Instance.GetAllCostTypes();
            }
            else
            {
                costTypes = CodeDescriptionDatabaseHandler.Instance.GetAllCostTypesForCostCategory(ecocat_code);
            }
            return costTypes;
        }

        internal static CostType GetCostType(string code)
        {
            var foundCostType = CostTypes.FirstOrDefault(x => x.Code == code);
            if (foundCostType == null)
            {
                foundCostType = new CostType();
                foundCostType.Code = code;
            }
            return foundCostType;
        }

        /// <summary>
        /// Gives the same "code - description" text as the other code lists, and the empty string
        /// for an empty code.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Code))
            {
                return string.Format("{0} - {1}", Code, Description);
            }

            return string.Empty;
        }
    }
}
