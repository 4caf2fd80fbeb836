/*
 * Looks up initiative priorities as code-description pairs. The full list is read from the
 * database into a static field shared by all callers, and lookups by code search that list,
 * falling back to a new instance that holds only the code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InitiativeModule.Database;
using System.Xml.Serialization;

namespace InitiativeModule.Models
{
    [Serializable]
    public class InitiativePriority : CodeDescription
    {
        private static List<InitiativePriority> initiativePriorities;

        public override string ToString()
        {
            // A null or empty Code gives an empty string, otherwise e.g. "01 - Urgent".
            if (!string.IsNullOrEmpty(this.Code))
            {
                return string.Format("{0} - {1}", this.Code, this.Description);
            }
            return "";
        }


        public static List<InitiativePriority> InitiativePriorities
        {
            get
            {
                // If the database returns null, the next access queries again.
                if (initiativePriorities == null)
                {
                    initiativePriorities = CodeDescriptionDatabaseHandler.Instance.GetAllInitiativePriorities();
                }
                return initiativePriorities;
            }
        }

        public static InitiativePriority GetInitiativePriorityForCode(string code)
        {
            var initiativePriority = InitiativePriorities.FirstOrDefault(p => p.Code == code);
            // The match is exact and case-sensitive, and the fallback is not added to the cache.
            if (initiativePriority == null)
            {
                initiativePriority = new InitiativePriority();
                initiativePriority.Code = code;
            }
            return initiativePriority;
        }

    }
}
