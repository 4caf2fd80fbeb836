/*
 * Reads every row of t146person, ordered by person_t, and maps the rows into Person objects. One
 * shared instance, created through Lazy on first access of Instance, serves all callers.
 */
using DatabaseManager;
using RentalModule.ExtensionMethods;
using RentalModule.Mappings;
using RentalModule.Model.Persons;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RentalModule.Database
{
    #region user

    #endregion

    #region table

    public class PersonDatabaseHandler: DatabaseHandlerBase
    {
        private static readonly Lazy<PersonDatabaseHandler> lazy = new Lazy<PersonDatabaseHandler>(() => new PersonDatabaseHandler());

        public static PersonDatabaseHandler Instance { get { return lazy.Value; } }

        public List<Person> GetAllPersons()
        {
            string sql = string.Format("Select * from t146person order by person_t");
            return GetListOfCodeDescriptionObjects<Person>(sql, Person.PersonMapping()).ToList();
        }

        private IList<T> GetListOfCodeDescriptionObjects<T>(string sql, Dictionary<string, string> codeMappings) where T : new()
        {
            var dataTable = GetDataTableFromSQL(sql);

            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                // A null mapping falls back to Person.PersonMapping(), the same mapping
                // GetAllPersons passes.
                var mappings = codeMappings ?? Person.PersonMapping();

                var structures = dataTable.ToList<T>(mappings);
                // Only a table with rows gets this extra default-constructed item at the end; a
                // null or empty table returns an empty list below.
                structures.Add(new T());

                return structures;

            }

            return new List<T>();
        }

    }

    #endregion
}
