/*
 * Dicipline fills a static cache from CodeDescriptionDatabaseHandler on the first read of
 * Diciplines and resolves codes against it. With no ToString override, it displays its
 * Description.
 */
using InitiativeModule.Database;
using System.Collections.Generic;
using System.Linq;

namespace InitiativeModule.Models {

    [System.SerializableAttribute()]
    public class Dicipline : CodeDescription {

        private static List<Dicipline> diciplines;
        public static List<Dicipline> Diciplines
        {
            get
            {
                if (diciplines == null)
                {
                    diciplines = CodeDescriptionDatabaseHandler.Instance.GetAllDiciplines();
                }

                return diciplines;
            }
        }

        /// <summary>
        /// An unknown code yields a new, uncached instance holding only that code, so its displayed
        /// text is null.
        /// </summary>
        internal static Dicipline GetDicipline(string code)
        {
            var foundDicipline = Diciplines.FirstOrDefault(x => x.Code == code);
            if (foundDicipline == null)
            {
                foundDicipline = new Dicipline();
                foundDicipline.Code = code;
            }
            return foundDicipline;
        }
    }
}
