/*
 * Models a person with a code, name, e-mail address and two notification flags. A static list of
 * all persons is loaded from the database on first use and shared by all callers. Lookups by code
 * search that list, and a static map ties each property to its database column.
 */
using System.Collections.Generic;
using System.Linq;
using RentalModule.Database;

namespace RentalModule.Model.Persons
{
    public class Person
    {
        private string _NotifyContracts;
        private string _NotifyAreas;
        #region Properties
        public string PersonCode { get; set; }
        public string Name { get; set; }
        public string EMailAddress { get; set; }
        public string NotifyAreas
        {
            get
            {
                // A null flag, whether never set or set to null, becomes "N" on the next read; any
                // stored value is returned upper-cased, so "y" reads as "Y" while the field keeps
                // "y".
                if (_NotifyAreas == null)
                {
                    _NotifyAreas = "N";
                }
                return _NotifyAreas.ToUpper();
            }
            set { _NotifyAreas = value; }
        }
        public string NotifyContracts
        {
            get
            {
                // Same defaulting as NotifyAreas: null reads as "N", and values come back
                // upper-cased.
                if (_NotifyContracts == null)
                {
                    _NotifyContracts = "N";
                }
                return _NotifyContracts.ToUpper();
            }
            set { _NotifyContracts = value; }
        }
        #endregion

        #region ToStringOverride
        public override string ToString()
        {
            return Name;
        }
        #endregion

        #region PersonList
        private static List<Person> persons;
        public static List<Person> PersonList
        {
            get
            {
                if(persons==null)
                {
                    persons=PersonDatabaseHandler.Instance.GetAllPersons();
                }
                return persons;
            }
        }

        #region GetPersonForCode
        public static Person GetPersonForCode(string code)
        {
            Person person = PersonList.FirstOrDefault(s => s.PersonCode == code);
            // An unknown code gives a new person with only PersonCode set, so Name and ToString
            // return null.
            if (person == null)
            {
                person = new Person();
                person.PersonCode = code;
            }
            return person;
        }
        #endregion

        #endregion

        #region PersonMapping
        public static Dictionary<string, string> PersonMapping()
        {
            var returnDict = new Dictionary<string, string>();
            returnDict.Add("PersonCode", "person_k");
            returnDict.Add("Name", "person_t");
            returnDict.Add("EMailAddress", "epost");
            returnDict.Add("NotifyAreas", "ansvbestill");
            returnDict.Add("NotifyContracts", "ansvutfor");
            return returnDict;
        }
        #endregion
    }
}
