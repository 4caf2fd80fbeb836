/*
 * InitiativeCause is a code/description entry. CodeDescriptionDatabaseHandler supplies its full
 * list once, and a static cache keeps that list for all later reads.
 */
using InitiativeModule.Database;
using System.Collections.Generic;
using System.Linq;

namespace InitiativeModule.Models
{

    [System.Serializable()]
    public class InitiativeCause : CodeDescription
    {

        private static List<InitiativeCause> initiativeCauses;

        public InitiativeCause()
        { 
        }

        public static List<InitiativeCause> InitiativeCauses
        {
            get
            {
                if (initiativeCauses == null)
                {
                    initiativeCauses = CodeDescriptionDatabaseHandler.Instance.GetAllInitiativeCauses();
                }

                return initiativeCauses;
            }
        }

        /// <summary>
        /// This lookup is public, while the sibling lookups are internal. An unknown code gives a
        /// new entry carrying only that code, which is not added to InitiativeCauses.
        /// </summary>
        public static InitiativeCause GetInitiativeCauseForCode(string code)
        {
            var foundForCode = InitiativeCauses.FirstOrDefault(c => c.Code == code);
            if (foundForCode == null)
            {
                foundForCode = new InitiativeCause();
                foundForCode.Code = code;
            }

            return foundForCode;
        }


    }

}
