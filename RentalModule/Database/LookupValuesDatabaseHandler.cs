/*
 * Loads frequency-type lookup rows from leafreqtype, sorted by leafreq_type, and turns them into
 * FrequencyType objects. One shared instance is created through Lazy on first access of Instance.
 * GetAllFrequencyTypes builds the query and takes its mapping from FrequencyTypeMapping, and the
 * private generic helper runs the query and converts the rows.
 */
using DatabaseManager;
using RentalModule.ExtensionMethods;
using RentalModule.Mappings;
using RentalModule.Model.LookupValues;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RentalModule.Database
{
    #region user

    #endregion

    #region table

    public class LookupValuesDatabaseHandler : DatabaseHandlerBase
    {
        private static readonly Lazy<LookupValuesDatabaseHandler> lazy = new Lazy<LookupValuesDatabaseHandler>(() => new LookupValuesDatabaseHandler());

        public static LookupValuesDatabaseHandler Instance { get { return lazy.Value; } }

        public List<FrequencyType> GetAllFrequencyTypes()
        {
            string sql = string.Format("Select * from leafreqtype order by leafreq_type");
            return GetListOfCodeDescriptionObjects<FrequencyType>(sql, LookupValuesDatabaseHandler.FrequencyTypeMapping()).ToList();
        }

        private IList<T> GetListOfCodeDescriptionObjects<T>(string sql, Dictionary<string, string> codeMappings) where T : new()
        {
            var dataTable = GetDataTableFromSQL(sql);

            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                var mappings = codeMappings;

                var structures = dataTable.ToList<T>(mappings);
                // A non-empty result gets one default-constructed T appended after the mapped
                // rows, so 3 rows yield 4 items. A null or empty table yields an empty list with
                // no extra item.
                structures.Add(new T());

                return structures;

            }

            return new List<T>();
        }

        public static Dictionary<string, string> FrequencyTypeMapping()
        {
            // Pairs each target name with the column it is read from: leafreq_type and description
            // are columns of the query.
            Dictionary<string, string> mappings = new Dictionary<string, string>()
                {
                    {"Code", "leafreq_type"},
                    {"Name","description"}
                };

            return mappings;
        }

    }

    #endregion
}
