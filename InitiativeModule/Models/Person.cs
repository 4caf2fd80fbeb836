/*
 * Person loads every person from PersonDatabaseHandler once into a static cache and derives cached
 * lists of those flagged InitiativeResponsible. Code and user id lookups upper-case the input
 * before comparing, so stored values match only in upper case. Mapping pairs the properties with
 * stored field names, and CompareTo sorts people by Name.
 */
using InitiativeModule.Database;
using System.Collections.Generic;
using System.Linq;

namespace InitiativeModule.Models
{
    [System.Serializable()]
    public class Person : System.IComparable
    {

        /// <summary>
        /// Each list below is built once on its first read and then reused. The two responsible
        /// lists are separate objects, so adding to one leaves the other unchanged.
        /// </summary>
        private static List<Person> initiativeResponsiblePersons;
        private static List<Person> allInitiativeResponsiblePersons;
        private static List<Person> allpersons;

        public string Code { 
            get { return _Code; }
            set { _Code = value; }
        }
        public string Name { get; set; }
        public string UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        private string _UserID = "";
        private string _Code = "";

        public Person()
        {
        }

        public override string ToString()
        {
            return Name;
        }

        public bool InitiativeResponsible { get; set; }

        public static List<Person> InitiativeResponsiblePersons
        {
            get
            {
                if (initiativeResponsiblePersons == null)
                {
                    initiativeResponsiblePersons = AllPersons.Where(p => p.InitiativeResponsible).ToList();
                }

                return initiativeResponsiblePersons;
            }
        }
        public static List<Person> AllInitiativeResponsiblePersons
        {
            get
            {
                if (allInitiativeResponsiblePersons == null)
                {
                    allInitiativeResponsiblePersons = AllPersons.Where(p => p.InitiativeResponsible).ToList();
                }

                return allInitiativeResponsiblePersons;
            }
        }
        public static List<Person> AllPersons
        {
            get
            {
                if (allpersons == null)
                {
                    allpersons = PersonDatabaseHandler.Instance.GetAllPersons();
                }

                return allpersons;
            }
        }

        /// <summary>
        /// Null names, a null argument and a non-Person argument compare as the empty string.
        /// </summary>
        public int CompareTo(object obj)
        {
            var comparer = "";

            if (obj != null)
            {
                var other = obj as Person;

                comparer = other != null && other.Name != null ? other.Name : "";
            }

            return (Name != null ? Name : "").CompareTo((comparer != null ? comparer : ""));
        }

        /// <summary>
        /// Input "abc" matches a stored code "ABC", and no match gives null.
        /// </summary>
        public static Person GetPersonFromPersonCode(string code)
        {
            return AllPersons.FirstOrDefault(c => c.Code == code?.ToUpper());
        }
        /// <summary>
        /// When the code belongs to no responsible person but to someone in AllPersons with a name,
        /// a copy is added to the cached AllInitiativeResponsiblePersons. The copy has " *"
        /// appended to its name, so later lists and lookups include that person marked with the
        /// star.
        /// </summary>
        public static Person GetInitiativeResponsiblePersonFromPersonCode(string code)
        {
            var foundPerson = AllInitiativeResponsiblePersons.FirstOrDefault(c => c.Code == code?.ToUpper());

            if (foundPerson == null)
            {
                var personInAllPersons = AllPersons.FirstOrDefault(c => c.Code == code?.ToUpper());
                if (personInAllPersons?.Name != null)
                {
                    Person notActiveInitiativeResponsible = new Person()
                    {
                        Code = personInAllPersons.Code,
                        UserID = personInAllPersons.UserID,
                        Name = personInAllPersons.Name + " *",
                        InitiativeResponsible = personInAllPersons.InitiativeResponsible
                    };
                    AllInitiativeResponsiblePersons.Add(notActiveInitiativeResponsible);
                }
            }
            return foundPerson;
        }

        /// <summary>
        /// A blank user id returns null without searching; any other id is upper-cased and compared
        /// with the stored user ids.
        /// </summary>
        public static Person GetPersonFromUserIDFromAllPersons(string code)
        {
            if (string.IsNullOrWhiteSpace(code))
            {
                return null;
            }

            return AllPersons.FirstOrDefault(c => c.UserID == code?.ToUpper());
        }

        /// <summary>
        /// Keys are property names and values are the field names used for them.
        /// </summary>
        public static Dictionary<string, string> Mapping()
        {
            return new Dictionary<string, string>
            {
                { "Code","person_k"},
                { "Name","person_t"},
                { "UserID","bruker"},
                { "InitiativeResponsible","initiative_responsible"}
            };
        }

    }

}
