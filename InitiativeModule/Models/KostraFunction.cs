/*
 * KostraFunction fills a static cache from CodeDescriptionDatabaseHandler on the first read of
 * KostraFunctions. It resolves codes against that cache and shows entries as code plus
 * description.
 */
using InitiativeModule.Database;
using System.Collections.Generic;
using System.Linq;

namespace InitiativeModule.Models {

    [System.SerializableAttribute()]
    public class KostraFunction : CodeDescription {

        private static List<KostraFunction> kostraFunctions;
        public static List<KostraFunction> KostraFunctions
        {
            get
            {
                if (kostraFunctions == null)
                {
                    kostraFunctions = CodeDescriptionDatabaseHandler.Instance.GetAllKostraFunctions();
                }

                return kostraFunctions;
            }
        }

        /// <summary>
        /// A code missing from the cache gives a new, uncached instance holding only that code.
        /// </summary>
        internal static KostraFunction GetKostraFunction(string code)
        {
            var foundKostraFunction = KostraFunctions.FirstOrDefault(x => x.Code == code);
            if (foundKostraFunction == null)
            {
                foundKostraFunction = new KostraFunction();
                foundKostraFunction.Code = code;
            }
            return foundKostraFunction;
        }
        /// <summary>
        /// Code "120" with Description "Admin" gives "120 - Admin", and an empty code gives the
        /// empty string.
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
