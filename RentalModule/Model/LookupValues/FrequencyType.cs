/*
 * Exposes frequency types as a static list fetched once from the lookup handler. It offers no
 * lookup by code, so callers search ValidFrequences themselves.
 */
using System.Collections.Generic;
using RentalModule.Database;

namespace RentalModule.Model.LookupValues
{
    public class FrequencyType
    {
        private static List<FrequencyType> validFrequences;
        public static List<FrequencyType> ValidFrequences
        {
            get
            {
                // A null result from the handler is retried on the next read, and any non-null
                // list is kept.
                if (validFrequences == null)
                {
                    validFrequences = LookupValuesDatabaseHandler.Instance.GetAllFrequencyTypes();
                }
                return validFrequences;
            }
        }

        public string Code { get; set; }
        public string Name { get; set; }
    }
}
