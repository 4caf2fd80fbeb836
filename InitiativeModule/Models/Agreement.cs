/*
 * Agreement is a code/description entry whose full list comes from CodeDescriptionDatabaseHandler
 * on the first read of Agreements. That list stays in a static cache shared by every caller, and
 * GetAgreement resolves a code against it.
 */
using InitiativeModule.Database;
using System.Collections.Generic;
using System.Linq;

namespace InitiativeModule.Models {

    [System.SerializableAttribute()]
    public class Agreement : CodeDescription {

        private static List<Agreement> agreements;
        public static List<Agreement> Agreements
        {
            get
            {
                if (agreements == null)
                {
                    agreements = CodeDescriptionDatabaseHandler.Instance.GetAllAgreements();
                }

                return agreements;
            }
        }

        /// <summary>
        /// An unknown code gives a new Agreement with only that code set, which is not added to the
        /// cache, and its ToString then returns the empty string.
        /// </summary>
        internal static Agreement GetAgreement(string code)
        {
            var foundAgreement = Agreements.FirstOrDefault(x => x.Code == code);
            if (foundAgreement == null)
            {
                foundAgreement = new Agreement();
                foundAgreement.Code = code;
            }
            return foundAgreement;
        }

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Description))
            { 
                return Description;
            }

            return string.Empty;
        }
    }
}
