/*
 * CostCenter fills a static cache from CodeDescriptionDatabaseHandler on the first read of
 * CostCenters. It resolves codes against that cache and displays entries as code plus description.
 */
using InitiativeModule.Database;
using System.Collections.Generic;
using System.Linq;

namespace InitiativeModule.Models {

    [System.SerializableAttribute()]
    public class CostCenter : CodeDescription {

        private static List<CostCenter> costCenters;
        public static List<CostCenter> CostCenters
        {
            get
            {
                if (costCenters == null)
                {
                    costCenters = CodeDescriptionDatabaseHandler.Instance.GetAllCostCenters();
                }

                return costCenters;
            }
        }

        /// <summary>
        /// An unknown code yields a new instance holding only that code, which is not cached.
        /// </summary>
        internal static CostCenter GetCostCenter(string code)
        {
            var foundCostCenter = CostCenters.FirstOrDefault(x => x.Code == code);
            if (foundCostCenter == null)
            {
                foundCostCenter = new CostCenter();
                foundCostCenter.Code = code;
            }
            return foundCostCenter;
        }

        /// <summary>
        /// Code "4100" with Description "Admin" gives "4100 - Admin", and a code with a null
        /// description gives "4100 - ". An empty code gives the empty string.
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
