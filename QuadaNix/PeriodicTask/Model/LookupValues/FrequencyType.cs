/*
 * Exposes the frequency types as a static list that is loaded from the lookup database on first
 * read and then kept for the life of the process.
 */
using System.Collections.Generic;
using QuadaNix.PeriodicTask.Database;

namespace QuadaNix.PeriodicTask.Model.LookupValues
{
    public class FrequencyType
    {
        private static List<FrequencyType> validFrequences;

        public static List<FrequencyType> ValidFrequences
        {
            get
            {
                // Only a null field triggers a load, so an empty list from the handler is kept and
                // never reloaded.
                if (validFrequences == null)
                {
                    validFrequences = LookupValuesDatabaseHandler.Instance.GetAllFrequencyTypes();
                }

                return validFrequences;
            }
        }

        /// <summary>
        /// Code
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }
    }
}
