/*
 * Loads every person row, with its optional linked user id, through a lazily created single
 * instance, and maps the rows to Person objects using the mapping that Person supplies.
 */
using DatabaseManager;
using System;
using System.Collections.Generic;
using System.Linq;

namespace InitiativeModule.Database
{
    public class PersonDatabaseHandler : DatabaseHandlerBase
    {
        private static readonly Lazy<PersonDatabaseHandler> lazy = new Lazy<PersonDatabaseHandler>(() => new PersonDatabaseHandler());
        public static PersonDatabaseHandler Instance { get { return lazy.Value; } }

        private PersonDatabaseHandler() : base() { }

        public List<Models.Person> GetAllPersons()
        {
            // The left join keeps persons with no matching row in t11bruker; the user id is
            // returned in the column aliased bruker.
            string sql = string.Format("Select person.*, bruker.brukerid as bruker " +
                "from t146person person left join t11bruker bruker on person.brukerid = bruker.brukerid"
                );
            return GetListOfPersons(sql).ToList();
        }

        private List<Models.Person> GetListOfPersons(string sql)
        {
            System.Data.DataTable personsTable = GetDataTableFromSQL(sql);
            if (personsTable != null && personsTable.Rows.Count > 0)
            {

                var mapping = Models.Person.Mapping();

                List<Models.Person> personList = (List<Models.Person>)ZenriVel.ExtensionMethods.DataTableExtensions.ToList<Models.Person>(personsTable, mapping);
                // One default-constructed Person is appended after the mapped rows. An empty or
                // null result skips this and returns an empty list.
                personList.Add(new Models.Person());

                return personList;
            }
            return new List<Models.Person>();
        }
    }
}
