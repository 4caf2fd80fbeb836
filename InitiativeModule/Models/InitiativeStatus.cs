/*
 * Loads initiative statuses once from the database handler into a shared static list, then looks
 * them up by code. When no status matches, the lookup returns a new status carrying only the code.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using InitiativeModule.Database;

namespace InitiativeModule.Models
{
    /// <summary>
    ///     Initiative Status Model
    /// </summary>
    [Serializable]
    public class InitiativeStatus : CodeDescription
    {
        private static List<InitiativeStatus> initiativeStatuses;
 
        /// <summary>
        /// Gets all statuses
        /// </summary>
        public static List<InitiativeStatus> InitiativeStatuses
        {
            get
            {
                // The list is fetched only on first access, and later reads return the same list
                // without reloading.
                if (initiativeStatuses == null)
                {
                    initiativeStatuses = CodeDescriptionDatabaseHandler.Instance.GetAllInitiativeStatuses();
                }
                return initiativeStatuses;
            }
        }

        /// <summary>
        /// Gets initiative status for a specific code
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static InitiativeStatus GetInitiativeStatusForCode(string code)
        {
            InitiativeStatus status = InitiativeStatuses.FirstOrDefault(s => s.Code == code);
            if (status == null)
            {
                // An unmatched code yields a new status with only Code set, and it is not added to
                // the cached list.
                status = new InitiativeStatus {Code = code};

            }
            return status;
        }
    }
}
