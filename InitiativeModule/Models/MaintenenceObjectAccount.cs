/*
 * Supplies maintenance object accounts as code-description pairs from a static list loaded from
 * the database once, resolving codes against it and formatting them for display.
 */
using InitiativeModule.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace InitiativeModule.Models
{
    [Serializable]
    public class MaintenenceObjectAccount : CodeDescription
    {
        private static List<MaintenenceObjectAccount> maintenenceObjectAccounts;

        public static List<MaintenenceObjectAccount> MaintenenceObjectAccounts
        {
            get
            {
                if (maintenenceObjectAccounts == null)
                {
                    // Stays null if the database returns null, which causes a new query on the
                    // next access.
                    maintenenceObjectAccounts = CodeDescriptionDatabaseHandler.Instance.GetAllMaintenenceObjectAccounts();
                }
                return maintenenceObjectAccounts;
            }
        }

        internal static MaintenenceObjectAccount GetMaintenenceObjectAccount(string code)
        {
            MaintenenceObjectAccount maintenenceObjectAccount = MaintenenceObjectAccounts.FirstOrDefault(x => x.Code == code);
            // The uncached fallback gets Description "Not defined", so ToString for an unknown
            // code "123" gives "123 - Not defined".
            if (maintenenceObjectAccount == null)
            {
                maintenenceObjectAccount = new MaintenenceObjectAccount();
                maintenenceObjectAccount.Code = code;
                maintenenceObjectAccount.Description = "Not defined";
            }
            return maintenenceObjectAccount;
        }

        public override string ToString()
        {
            // A null or empty Code gives an empty string, even when Description is set.
            if (!string.IsNullOrEmpty(this.Code))
            {
                return string.Format("{0} - {1}", this.Code, this.Description);
            }
            return "";
        }
    }
}
