/*
 * Provides cost-account lookup values. The full list is loaded from the database on first use and
 * kept in a static field shared by all callers, and lookups by code search that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RentalModule.Database;

namespace RentalModule.Model.LookupValues
{
	[Serializable]
    public class CostAccount : CodeDescription
	{
        #region Methods
        #endregion

        #region Fields
        private static List<CostAccount> costAccountItems;
        #endregion

		#region Properties
        /// <summary>
        /// Gets CostAccount items
        /// </summary>
        public static List<CostAccount> CostAccountItems
        {
            get
            {
                if (costAccountItems == null)
                {
                    costAccountItems = CodeDescriptionDatabaseHandler.Instance.GetAllCostAccountItems();
                }
                return costAccountItems;
            }

        }

        public static CostAccount GetAccountForCode(string code)
        {
            CostAccount account =
                CostAccountItems.FirstOrDefault(s => s.Code == code);
            // An unknown code yields a new account holding only that code rather than null; its
            // Description, and so its ToString, stays null.
            if (account == null)
            {
                account = new CostAccount();
                account.Code = code;
            }
            return account;
        }

        public static Dictionary<string, string> CostAccountMapping()
        {
            var returnDict = new Dictionary<string, string>();
            // These column names differ from the base CodeDescription map and carry no language
            // suffix.
            returnDict.Add("Code", "ecoact_code");
            returnDict.Add("Description", "description");
            return returnDict;
        }
        #endregion
        
        
	
	} // end of CostAccount
}
