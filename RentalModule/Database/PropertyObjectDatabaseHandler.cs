/*
 * Gathers all grounds, properties, buildings, floors, flats and rooms from the active database
 * into one flat list of RentalObject, caches that list in a static field, and filters it by free
 * text. FetchPropertyObjects calls the six Fetch methods in turn, and each one appends the rows of
 * its own query. AllPropertyObjects fills the cache on its first read, and GetAreas runs
 * SearchAreas over the cached list. Every query gives its kind the same column aliases, using null
 * where a kind has no value, so one RentalObject shape covers all six kinds.
 */
using RentalModule.ExtensionMethods;
using RentalModule.Mappings;
using RentalModule.Model.Areas;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RentalModule.Database
{
    public class PropertyObjectDatabaseHandler
    {
        /// <summary>
        /// Shared by all callers. Null means the list is not loaded yet, and assigning null through
        /// AllPropertyObjects makes the next read fetch everything again.
        /// </summary>
        private static List<RentalObject> _AllPropertyObjects;

        public static bool SearchAreas(string searchText, RentalObject rentobj)
        {
            try
            {
                // Null or empty text matches every object, so GetAreas with no text returns the
                // whole cached list.
                if (string.IsNullOrEmpty(searchText)) { return true; }

                Type objtype = rentobj.GetType();
                Type texttype = searchText.GetType();

                // Only properties whose type is exactly string are compared. Both the value and
                // the search text are upper-cased, so searching "ab" finds a property holding "Lab
                // 1" because "LAB 1" contains "AB".
                foreach (PropertyInfo propInfo in objtype.GetProperties())
                {
                    if (propInfo.PropertyType == texttype)
                    {
                        string val = propInfo.GetValue(rentobj, null) as string;
                        // Null property values are skipped, and the first matching property ends
                        // the search with true.
                        if (val != null && val.ToUpper().Contains(searchText.ToUpper())) { return true; }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached when no string property matches or when any step threw, for example when
            // rentobj is null and the text is not empty.
            return false;
        }

        public static List<RentalObject> GetAreas(string searchtext)
        {
            // Reading AllPropertyObjects here runs all six queries on the first call. Later calls
            // filter the cached list, so database changes show only after the cache is reset
            // through the setter.
            List<RentalObject> areas = AllPropertyObjects.Where(area => PropertyObjectDatabaseHandler.SearchAreas(searchtext, area)).ToList();

            return areas;
        }

        /// <summary>
        /// The getter loads the list only while the field is null. The setter replaces the cached
        /// list for every later reader.
        /// </summary>
        public static List<RentalObject> AllPropertyObjects
        {
            get
            {
                if (_AllPropertyObjects == null)
                {
                    _AllPropertyObjects = PropertyObjectDatabaseHandler.FetchPropertyObjects();
                }

                return _AllPropertyObjects;
            }
            set { _AllPropertyObjects = value; }
        }

        /// <summary>
        /// Builds the list in a fixed order, grounds first and rooms last. Within each kind the
        /// rows follow that query's ORDER BY.
        /// </summary>
        public static List<RentalObject> FetchPropertyObjects()
        {
            List<RentalObject> propertyObjects = new List<RentalObject>();
            PropertyObjectDatabaseHandler.FetchGrounds(propertyObjects);
            PropertyObjectDatabaseHandler.FetchProperties(propertyObjects);
            PropertyObjectDatabaseHandler.FetchBuildings(propertyObjects);
            PropertyObjectDatabaseHandler.FetchFloors(propertyObjects);
            PropertyObjectDatabaseHandler.FetchFlats(propertyObjects);
            PropertyObjectDatabaseHandler.FetchRooms(propertyObjects);

            return propertyObjects;
        }

        public static void FetchGrounds(List<RentalObject> propertyObjects)
        {
            Dictionary<string, string> proGroundTableMapping = PropertyObjectMapping.ProGroundTableMapping();

            // The helper prepares a table for the named source, and GetDataForTable fills it from
            // the query through ref. The null check after that covers a table the helper leaves
            // null.
            var table = FDVLib.HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "proground", "proground", true);
            // Grounds have no parent row, so the municipality is their own komm and the region is
            // looked up in promunic. propname joins code and name with one space, so code G1 and
            // name North give "G1 North". The other kinds use " - " instead.
            string sql = "select proground.komm, proground.gnr, proground.bnr, proground.fnr, proground.snr, proground.name, proground.area, proground.url, proground.objid, proground.proground_code, " +
                         "null pro_code, null image_id, null saksbehandler, 'PROGROUND' proptype, proground_code || ' ' || name propname, komm promunic_code," +
                         "(select proregion_code from promunic where promunic.promunic_code = proground.komm) proregion_code, area proparea, null proov_code, null address_1, null occupied_from_date, null occupied_to_date from proground order by proground_code";

            FDVLib.HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref table, sql);

            if (table != null)
            {
                // The mapping decides which aliased columns land on which RentalObject properties.
                // The rows are appended after whatever the list already holds.
                propertyObjects.AddRange(table.ToList<RentalObject>(proGroundTableMapping).Cast<RentalObject>().ToList());
            }
        }
        public static void FetchProperties(List<RentalObject> propertyObjects)
        {
            Dictionary<string, string> propTableMapping = PropertyObjectMapping.PropertyTableMapping();

            var table = FDVLib.HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "pro", "pro", true);
            // pro.* supplies the property's own columns, and area becomes proparea. gnr, bnr, fnr
            // and snr are copied from the ground named by pro.proground_code through four scalar
            // subqueries, and each is null when no ground matches.
            string sql = "select pro.*, 'PRO' proptype, pro_code || ' - ' || name propname, area proparea, null saksbehandler, null proov_code, null occupied_from_date, null occupied_to_date, " +
                         "(select gnr from proground where proground_code = pro.proground_code) gnr, (select bnr from proground where proground_code = pro.proground_code) bnr, (select fnr from proground where proground_code = pro.proground_code) fnr, " +
                         "(select snr from proground where proground_code = pro.proground_code) snr from pro order by pro_code";

            FDVLib.HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref table, sql);

            if (table != null)
            {
                propertyObjects.AddRange(table.ToList<RentalObject>(propTableMapping).Cast<RentalObject>().ToList());
            }
        }
        public static void FetchBuildings(List<RentalObject> propertyObjects)
        {
            Dictionary<string, string> bldTableMapping = PropertyObjectMapping.BuildingTableMapping();

            var table = FDVLib.HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "probld", "probld", true);
            // Buildings take municipality and region from their parent pro row and gnr to snr from
            // their own proground_code. saksbehandler comes from person_t in t146person via
            // person_k, and the area comes from bya. A scalar subquery that matches more than one
            // row makes the database raise an error.
            string sql = "select probld.*, (select promunic_code from pro where pro_code = probld.pro_code) promunic_code, (select proregion_code from pro where pro_code = probld.pro_code) proregion_code, " +
                         "(select gnr from proground where proground_code = probld.proground_code) gnr, (select bnr from proground where proground_code = probld.proground_code) bnr, (select fnr from proground where proground_code = probld.proground_code) fnr, " +
                         "(select snr from proground where proground_code = probld.proground_code) snr, (select person_t from t146person where person_k = probld.person_k) saksbehandler, bya proparea, null url, " +
                         "probld_code || ' - ' || name propname, 'PROBLD' proptype from probld order by probld_code";

            FDVLib.HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref table, sql);

            if (table != null)
            {
                propertyObjects.AddRange(table.ToList<RentalObject>(bldTableMapping).Cast<RentalObject>().ToList());
            }
        }
        public static void FetchFloors(List<RentalObject> propertyObjects)
        {
            Dictionary<string, string> floorTableMapping = PropertyObjectMapping.FloorTableMapping();

            var table = FDVLib.HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "probldfloor", "probldfloor", true);
            // Floors have no pro_code or address of their own, so both come from the parent
            // building. Municipality, region, ground numbers and saksbehandler go one step further
            // through a join from probld to pro, proground or t146person. The area comes from bta,
            // and name and propname are built from the floor description.
            string sql = "select probldfloor.*, (select pro_code from probld where probld_code = probldfloor.probld_code) pro_code, (select address_1 from probld where probld_code = probldfloor.probld_code) address_1, " +
                         "null image_id, description name, " +
                         "(select promunic_code from pro inner join probld on pro.pro_code = probld.pro_code where probld.probld_code = probldfloor.probld_code) promunic_code, " +
                         "(select proregion_code from pro inner join probld on pro.pro_code = probld.pro_code where probld.probld_code = probldfloor.probld_code) proregion_code, " +
                         "(select gnr from proground inner join probld on proground.proground_code = probld.proground_code where probld.probld_code = probldfloor.probld_code) gnr, " +
                         "(select bnr from proground inner join probld on proground.proground_code = probld.proground_code where probld.probld_code = probldfloor.probld_code) bnr, " +
                         "(select fnr from proground inner join probld on proground.proground_code = probld.proground_code where probld.probld_code = probldfloor.probld_code) fnr, " +
                         "(select snr from proground inner join probld on proground.proground_code = probld.proground_code where probld.probld_code = probldfloor.probld_code) snr, " +
                         "(select person_t from t146person inner join probld on t146person.person_k = probld.person_k where probld.probld_code = probldfloor.probld_code) saksbehandler, bta proparea, null url, " +
                         "null proov_code, null occupied_from_date, null occupied_to_date, " +
                         "probldfloor_code || ' - ' || description propname, 'PROBLDFLOOR' proptype " +
                         "from probldfloor order by probld_code, probldfloor_code";

            FDVLib.HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref table, sql);

            if (table != null)
            {
                propertyObjects.AddRange(table.ToList<RentalObject>(floorTableMapping).Cast<RentalObject>().ToList());
            }
        }
        public static void FetchFlats(List<RentalObject> propertyObjects)
        {
            Dictionary<string, string> flatTableMapping = PropertyObjectMapping.FlatTableMapping();

            var table = FDVLib.HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "probldflat", "probldflat", true);
            // Flats use the same lookups through the parent building as floors. They keep their
            // own name column, take their area from nta, and set probldfloor_code to null.
            string sql = "select probldflat.*, (select pro_code from probld where probld_code = probldflat.probld_code) pro_code, (select address_1 from probld where probld_code = probldflat.probld_code) address_1, " +
                         "null image_id, " +
                         "(select promunic_code from pro inner join probld on pro.pro_code = probld.pro_code where probld.probld_code = probldflat.probld_code) promunic_code, " +
                         "(select proregion_code from pro inner join probld on pro.pro_code = probld.pro_code where probld.probld_code = probldflat.probld_code) proregion_code, " +
                         "(select gnr from proground inner join probld on proground.proground_code = probld.proground_code where probld.probld_code = probldflat.probld_code) gnr, " +
                         "(select bnr from proground inner join probld on proground.proground_code = probld.proground_code where probld.probld_code = probldflat.probld_code) bnr, " +
                         "(select fnr from proground inner join probld on proground.proground_code = probld.proground_code where probld.probld_code = probldflat.probld_code) fnr, " +
                         "(select snr from proground inner join probld on proground.proground_code = probld.proground_code where probld.probld_code = probldflat.probld_code) snr, " +
                         "(select person_t from t146person inner join probld on t146person.person_k = probld.person_k where probld.probld_code = probldflat.probld_code) saksbehandler, nta proparea, null url, " +
                         "null probldfloor_code, " +
                         "probldflat_code || ' - ' || name propname, 'PROBLDFLAT' proptype from probldflat order by probld_code, probldflat_code";

            FDVLib.HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref table, sql);

            if (table != null)
            {
                propertyObjects.AddRange(table.ToList<RentalObject>(flatTableMapping).Cast<RentalObject>().ToList());
            }
        }
        public static void FetchRooms(List<RentalObject> propertyObjects)
        {
            Dictionary<string, string> roomTableMapping = PropertyObjectMapping.RoomTableMapping();

            var table = FDVLib.HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "probldrom", "probldrom", true);
            // Rooms reuse the same lookups through the parent building. They take name and
            // propname from description and area from nta, and they are sorted by building, floor
            // and room code.
            string sql = "select probldrom.*, (select pro_code from probld where probld_code = probldrom.probld_code) pro_code, (select address_1 from probld where probld_code = probldrom.probld_code) address_1, " +
                         "null image_id, description name, " +
                         "(select promunic_code from pro inner join probld on pro.pro_code = probld.pro_code where probld.probld_code = probldrom.probld_code) promunic_code, " +
                         "(select proregion_code from pro inner join probld on pro.pro_code = probld.pro_code where probld.probld_code = probldrom.probld_code) proregion_code, " +
                         "(select gnr from proground inner join probld on proground.proground_code = probld.proground_code where probld.probld_code = probldrom.probld_code) gnr, " +
                         "(select bnr from proground inner join probld on proground.proground_code = probld.proground_code where probld.probld_code = probldrom.probld_code) bnr, " +
                         "(select fnr from proground inner join probld on proground.proground_code = probld.proground_code where probld.probld_code = probldrom.probld_code) fnr, " +
                         "(select snr from proground inner join probld on proground.proground_code = probld.proground_code where probld.probld_code = probldrom.probld_code) snr, " +
                         "(select person_t from t146person inner join probld on t146person.person_k = probld.person_k where probld.probld_code = probldrom.probld_code) saksbehandler, nta proparea, null url, " +
                         "probldrom_code || ' - ' || description propname, 'PROBLDROM' proptype from probldrom order by probld_code, probldfloor_code, probldrom_code";

            FDVLib.HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref table, sql);

            if (table != null)
            {
                propertyObjects.AddRange(table.ToList<RentalObject>(roomTableMapping).Cast<RentalObject>().ToList());
            }
        }

        /// <summary>
        /// Return customer type name
        /// </summary>
        /// <param name="customerType">customer type code</param>
        /// <returns></returns>
        public static string GetCustomerTypeName(string customerType)
        {
            // Null input becomes an empty code. Each single quote in the code is doubled so it
            // stays inside the SQL string literal. The description read for that ecorep_type is
            // returned as text.
            return FDVLib.HelpClasses.GetDBText("select description from ecoreptype where ecorep_type = '" + (customerType ?? string.Empty).Replace("'", "''") + "'").ToString();
        }
    }
}
