/*
 * Loads the property hierarchy (properties, buildings, floors, flats and rooms) from the database
 * into one static cached list, filters it by object type, user access and free-text search, and
 * maintains the equipment relations of a job specification. FetchPropertyObjects runs the
 * per-table Fetch methods in a fixed order, each appending mapped rows to a shared list.
 * AllPropertyObjects and RelatedObjects fill the cache on first use and keep it until the setter
 * replaces it. SaveData compares the stored rel_aos_equipment rows with a new list, writes
 * deletes, updates and inserts, then calls CreateObjectTask for every listed object and
 * DeletebjectTask for every dropped one. Public write methods report errors as returned text, with
 * "OK" on success.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CommonLibraries.DatabaseManager;
using System.Data;
using System.Data.SqlClient;

using QuadaNix.PeriodicTask.Model;
using QuadaNix.PeriodicTask.Model.Areas;
using QuadaNix.PeriodicTask.Model.UserAccess;
using QuadaNix.PeriodicTask.Mappings;
using QuadaNix.PeriodicTask.ExtensionMethods;
using FDVSQL;
using FDVLib;

namespace QuadaNix.PeriodicTask.Database
{
    public class PropertyObjectDatabaseHandler
    {
        /// <summary>
        /// Process-wide cache shared by all callers; null means not yet loaded. Once filled it is
        /// not reread, so database changes made later are only seen after the setter assigns a new
        /// list or null.
        /// </summary>
        private static List<RentalObject> _AllPropertyObjects;

        /// <summary>
        /// Returns the value as a numeric SQL literal, or null when it is not a whole number
        /// </summary>
        private static string SqlNumber(string value)
        {
            // NumberStyles.Integer allows surrounding whitespace and a leading sign, and the
            // invariant culture keeps the result independent of locale: " 42" gives "42" and "-7"
            // gives "-7".
            long number;
            if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }
            // Null, "", "4.2" and "abc" all fail to parse and give the literal null, so a
            // comparison such as "= null" in the caller's SQL matches no rows instead of breaking
            // the statement.
            return "null";
        }

        /// <summary>
        /// Retrieve a list of related objects
        /// </summary>
        /// <returns></returns>
        public static List<ObjectsForTask> GetRelatedObjects(string jsObjectId)
        {
            // Maps the utstyr columns to ObjectsForTask properties for the ToList conversion
            // below.
            var mapping = PropertyObjectMapping.EquipmentTableMapping();
            // The exists subquery returns each equipment row at most once, even if the
            // specification links it several times. A non-numeric jsObjectId becomes "= null" and
            // gives an empty list.
            List<QuadaNix.PeriodicTask.Model.ObjectsForTask> ObjList =
            FDVLib.HelpClasses.GetDataTable("select * from utstyr where exists (select 1 from rel_aos_equipment where rel_aos_equipment.js_objectid = " + SqlNumber(jsObjectId) + " and rel_aos_equipment.objid = utstyr.objid)").ToList<QuadaNix.PeriodicTask.Model.ObjectsForTask>(mapping).ToList();
            return ObjList;
        }

        /// <summary>
        /// Produced a list of objects with all related proeprties objects
        /// </summary>
        /// <param name="rows"></param>
        /// <returns></returns>
        public static List<ObjectAccess> RelatedObjects(DataRow[] rows)
        {
            // Same lazy load as the AllPropertyObjects getter, done directly on the field.
            if (_AllPropertyObjects == null)
            {
                _AllPropertyObjects = FetchPropertyObjects();
            }

            List<ObjectAccess> objlist = new List<ObjectAccess>();

            // Each row must have the columns objid, fag and typetilgang. A row whose objid matches
            // no cached object adds nothing, and a row matching several objects adds one entry per
            // match, so the output follows row order and then cache order.
            for (int i = 0; i < rows.Length; i++)
            {
                // The query is deferred, so it is evaluated once by Count() and again by the
                // foreach.
                IEnumerable<RentalObject> allEquipment =
                    from ro in _AllPropertyObjects
                    where ro.PropertyObjectId == rows[i]["objid"].ToString()
                    select ro;
                if (allEquipment.Count() > 0)
                {
                    foreach (RentalObject ro in allEquipment)
                    {
                        var o = new ObjectAccess();
                        o.Name = ro.Name;
                        o.ProBldCode = ro.ProBldCode;
                        o.ProBldFlatCode = ro.ProBldFlatCode;
                        o.ProBldFloorCode = ro.ProBldFloorCode;
                        o.ProBldRoomCode = ro.ProBldRoomCode;
                        o.ProCode = ro.ProCode;
                        o.ProGroundCode = ro.ProGroundCode;
                        o.PropertyObjectId = ro.PropertyObjectId;
                        o.PropObjectName = ro.PropObjectName;
                        // Job categories and access type come from the row, not from the object,
                        // so every object matched by the same row gets the same values.
                        o.JobCategories = rows[i]["fag"].ToString();
                        o.TypeOfAccess = rows[i]["typetilgang"].ToString();
                        objlist.Add(o);
                    }
                }
            }

            return objlist;
        }

        /// <summary>
        /// Delegates to cJobSpes.UpdateAOSFromMaster with no second argument and turns any
        /// exception into the returned text: DatabaseMessage for a DatabaseException, Message
        /// otherwise, and "OK" when nothing is thrown.
        /// </summary>
        public static string UpdateRelatedAOS(string jsObjectid)
        {
            var result = "OK";
            try
            {
                cJobSpes.UpdateAOSFromMaster(jsObjectid, null);
            }
            catch (DatabaseException ex)
            {
                result = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Makes the stored equipment relations of the specification equal to objlist and keeps the
        /// derived tasks in step. Any step that does not return "OK" is thrown as a
        /// DatabaseException, which stops every later step and becomes the returned text. Nothing
        /// here undoes steps that already ran.
        /// </summary>
        public static string SaveData(List<Model.ObjectsForTask> objlist, string jsObjectid)
        {
            var result = "OK";
            try
            {
                //Remove equipment from the specification
                List<string> orgObjIdList = new List<string>();
                // Collects every listed ObjectId, whether its relation is new or existing, for
                // task creation.
                List<string> newObjIdList = new List<string>();

                // Loads the current relations into a table built for rel_aos_equipment, so that
                // row states (added, deleted) can drive the later write calls.
                string sql = "select * from rel_aos_equipment where js_objectid = " + SqlNumber(jsObjectid);
                var dt = FDVLib.HelpClasses.CreateDataTable("rel_aos_equipment");
                FDVLib.HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref dt, sql);


                List<DataRow> deleteDataRow = new List<DataRow>();
                foreach (DataRow dr in dt.Rows)
                {
                    // A stored row is kept only when objlist has the same ObjectId and its
                    // js_objectid equals jsObjectid as text. Every other row is marked for
                    // deletion.
                    if (!objlist.Any(o => o.ObjectId == dr["objid"].ToString() && jsObjectid == dr["js_objectid"].ToString()))
                    {
                        //This equipment needs te delete       
                        deleteDataRow.Add(dr);
                        // Remembers the objid of each dropped relation so that its task can be
                        // removed after the table is written.
                        orgObjIdList.Add(dr["objid"].ToString());
                    }
                }

                foreach (ObjectsForTask ofr in objlist)
                {
                    //create new row in the table
                    if (dt.Select("objid = " + ofr.ObjectId).Count() == 0)
                    {
                        // A row is added only when no row in the table has this objid yet. An
                        // ObjectId listed twice therefore adds one row but is queued twice for
                        // CreateObjectTask.
                        var dr = dt.NewRow();
                        dr["js_objectid"] = jsObjectid;
                        dr["objid"] = ofr.ObjectId;
                        dt.Rows.Add(dr);
                    }
                    // Existing relations are queued too. CreateObjectTask itself skips objects
                    // that already have a copied specification, so repeating SaveData does not
                    // duplicate tasks.
                    newObjIdList.Add(ofr.ObjectId);
                }

                // Remove read relations to be deleted
                foreach (DataRow dr in deleteDataRow)
                {
                    // Delete only marks a loaded row as Deleted and keeps it in the table, which
                    // is what lets DeleteFromTable find it. This runs after the insert loop, so
                    // the marked rows were still present during the Select checks above.
                    dr.Delete();
                }

                // The helper write methods take a DataSet and a table name, so the single table is
                // wrapped here.
                DataSet ds = new DataSet();
                ds.Tables.Add(dt);

                // Deletes run first, then updates, then inserts. Each must return "OK" before the
                // next one starts.
                result = FDVLib.HelpClasses.DeleteFromTable(ds, "rel_aos_equipment");
                if (result != "OK")
                {
                    throw new DatabaseException(result);
                }
                result = FDVLib.HelpClasses.UpdateTable(ds, "rel_aos_equipment");
                if (result != "OK")
                {
                    throw new DatabaseException(result);
                }

                result = FDVLib.HelpClasses.InsertIntoTable(ds, "rel_aos_equipment");
                if (result != "OK")
                {
                    throw new DatabaseException(result);
                }

                //Create Task
                foreach (string s_parentObjId in newObjIdList)
                {
                    result = PropertyObjectDatabaseHandler.CreateObjectTask(jsObjectid, s_parentObjId);
                    if (result != "OK")
                    {
                        throw new DatabaseException(result);
                    }
                }
                // Remove Task
                foreach (string s_parentObjId in orgObjIdList)
                {
                    // One removal per dropped relation, in the order the rows were read.
                    result = PropertyObjectDatabaseHandler.DeletebjectTask(jsObjectid, s_parentObjId);
                    if (result != "OK")
                    {
                        throw new DatabaseException(result);
                    }
                }
            }
            catch (DatabaseException ex)
            {
                // The caller always gets text back, never an exception.
                result = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Finds the specification copied from s_orgobjid onto equipment s_parent and acts only
        /// when exactly one row is found. With zero or several rows nothing is deleted and "OK" is
        /// returned. It deletes the specification, then its jobs whose systemstatus is not 'L',
        /// then its plan rows.
        /// </summary>
        private static string DeletebjectTask(string s_orgobjid, string s_parent)
        {
            var result = "OK";
            var dt2 = FDVLib.HelpClasses.GetDataTable("select objectid from t29jobb_spesifikasjon where masterjs = " + SqlNumber(s_orgobjid) + " and objid = " + SqlNumber(s_parent));
            if (dt2.Rows.Count == 1)
            {
                WELDEBEX.cNodeType nodeType = new WELDEBEX.cNodeType();
                // The node code carries the objectid of the copied specification to DeleteJobSpes.
                nodeType.NodeCode = dt2.Rows[0][0].ToString();
                result = FDVSQL.cJobSpes.DeleteJobSpes(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref nodeType);
                //delete all related jobs
                DataTable jobslist = FDVLib.HelpClasses.GetDataTable("select objectid from t24jobb_historikk where js_objectid = " + nodeType.NodeCode + " and systemstatus <> 'L'");
                foreach (DataRow dr in jobslist.Rows)
                {
                    FDVSQL.cNodeType jo = new FDVSQL.cNodeType();
                    jo.NodeCode = dr[0].ToString();
                    jo.ObjectCategory = "J";
                    // Each call overwrites result, so with jobs present the method returns the
                    // text of the last DeleteJob call rather than that of DeleteJobSpes.
                    result = FDVSQL.cJob.DeleteJob(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref jo, false);
                }
                //delete al related plan
                FDVLib.HelpClasses.RunDeleteCommand("delete from t100jobbplan where js_objectid = " + dt2.Rows[0][0].ToString());
            }
            return result;
        }

        /// <summary>
        /// Copies the master specification s_orgobjid onto equipment s_parent only when no copy
        /// with that masterjs and objid exists yet. Otherwise it returns "OK" without changes,
        /// which makes the call repeatable.
        /// </summary>
        private static string CreateObjectTask(string s_orgobjid, string s_parent)
        {
            var result = "OK";
            var dt2 = FDVLib.HelpClasses.GetDataTable("select objectid from t29jobb_spesifikasjon where masterjs = " + SqlNumber(s_orgobjid) + " and objid = " + SqlNumber(s_parent));
            if (dt2.Rows.Count == 0)
            {
                result = FDVSQL.cJobSpes.CopyJobSpesToEquipment(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, s_orgobjid, s_parent, true, true);
            }

            return result;
        }

        /// <summary>
        /// Returns true for null or empty search text. Otherwise it checks, through reflection on
        /// the runtime type, every public property whose type is string, and matches
        /// case-insensitively as a substring after ToUpper. Example: a Name of "Building A" with
        /// the search "ing a" gives "BUILDING A" containing "ING A", so the result is true. Any
        /// exception, for example from a null rentobj or a throwing getter, ends the search with
        /// false, even if a later property would have matched.
        /// </summary>
        public static bool SearchAreas(string searchText, RentalObject rentobj)
        {
            try
            {
                if (string.IsNullOrEmpty(searchText))
                {
                    return true;
                }
                var areaType = rentobj.GetType();
                var searchType = searchText.GetType();
                var list = areaType.GetProperties();
                foreach (var a in list)
                {
                    if (a.PropertyType == searchType)
                    {
                        // The as-cast yields null for a null property value, and such values are
                        // skipped.
                        var pi = a.GetValue(rentobj, null) as string;
                        if (pi != null && pi.ToUpper().Contains(searchText.ToUpper()))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex) { }
            return false;
        }
        /// <summary>
        /// With null search text, the first flag that is true picks the object type, in the order
        /// property, building, flat, floor, room, and the result is limited to the user's access.
        /// With no flag set, every cached object is returned without access filtering. Search text
        /// keeps those of the same list that SearchAreas matches.
        /// </summary>
        public static List<RentalObject> GetAreas(string userCode, string searchtext, bool pros, bool problds, bool probldflats, bool profloors, bool prorooms)
        {
            // create object list of area rolls
            if (searchtext == null)
            {
                if (pros)
                {
                    // The type strings used here are the same literals the Fetch queries write
                    // into their proptype column. Only the first true flag is used, so for example
                    // pros together with prorooms returns properties only.
                    return UserPrivilegies.GetObjectsForUser((AllPropertyObjects.Where(a => a.ObjectType == "PRO")).ToList(), userCode, "PRO");
                }
                if (problds)
                {
                    return UserPrivilegies.GetObjectsForUser((AllPropertyObjects.Where(a => a.ObjectType == "PROBLD")).ToList(), userCode, "PROBLD");
                }
                if (probldflats)
                {
                    return UserPrivilegies.GetObjectsForUser((AllPropertyObjects.Where(a => a.ObjectType == "PROBLDFLAT")).ToList(), userCode, "PROBLDFLAT");
                }
                if (profloors)
                {
                    return UserPrivilegies.GetObjectsForUser((AllPropertyObjects.Where(a => a.ObjectType == "PROBLDFLOOR")).ToList(), userCode, "PROBLDFLOOR");
                }
                if (prorooms)
                {
                    return UserPrivilegies.GetObjectsForUser((AllPropertyObjects.Where(a => a.ObjectType == "PROBLDROM")).ToList(), userCode, "PROBLDROM");
                }
                // Returns the cache list itself, not a copy, so a caller that changes the list
                // changes the cache for everyone.
                return AllPropertyObjects;
            }
            else
            {
                // Any non-null search text, including "", searches the objects that null search
                // text gives for the same flags and user.
                return GetAreas(userCode, null, pros, problds, probldflats, profloors, prorooms).Where(area => SearchAreas(searchtext, area)).ToList();
            }
        }

        /// <summary>
        /// Loads the cache lazily on first read. Assigning null makes the next read fetch
        /// everything again, and assigning a list makes later readers see that list.
        /// </summary>
        public static List<RentalObject> AllPropertyObjects
        {
            get
            {
                if (_AllPropertyObjects == null)
                {
                    _AllPropertyObjects = FetchPropertyObjects();
                }
                return _AllPropertyObjects;
            }
            set
            {
                _AllPropertyObjects = value;
            }
        }

        /// <summary>
        /// The call order sets the list order: properties, buildings, floors, flats, then rooms,
        /// each in its query's sort order. FetchGrounds is not part of this sequence, so grounds
        /// are not cached.
        /// </summary>
        public static List<RentalObject> FetchPropertyObjects()
        {
            List<RentalObject> propertyObjects = new List<RentalObject>();

            FetchProperties(propertyObjects);
            FetchBuildings(propertyObjects);
            FetchFloors(propertyObjects);
            FetchFlats(propertyObjects);
            FetchRooms(propertyObjects);

            return propertyObjects;
        }

        /// <summary>
        /// Appends grounds. The query returns null for the columns a ground lacks, so the rows have
        /// the shape the mapping expects. The municipality code is taken from komm, the region is
        /// looked up from promunic, and the display name is the code and name joined by a space.
        /// </summary>
        public static void FetchGrounds(List<RentalObject> propertyObjects)
        {
            var groundMapping = PropertyObjectMapping.ProGroundTableMapping();

            // The empty table is created with the proground layout first and then filled by
            // GetDataForTable through the ref argument.
            var groundTable = FDVLib.HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "proground", "proground", true);
            string sql = "select " +
                            "proground.komm, " +
                            "proground.gnr, " +
                            "proground.bnr, " +
                            "proground.fnr, " +
                            "proground.snr, " +
                            "proground.name, " +
                            "proground.area, " +
                            "proground.url, " +
                            "proground.objid, " +
                            "proground.proground_code, " +
                            "null pro_code, " +
                            "null image_id, " +
                            "null saksbehandler, " +

                            "'PROGROUND' proptype, " +
                            "proground_code || ' ' || name propname, " +
                            "komm promunic_code, " +
                            "(select proregion_code from promunic where promunic.promunic_code = proground.komm) proregion_code, " +
                            "area proparea, " +
                            "null proov_code, " +
                            "null address_1, " +
                            "(select group_name from progroundgroup where progroundgroup_code = proground.progroundgroup_code) type1, " +
                            "null type2, " +
                            "null type3, " +
                            "null occupied_from_date, " +
                            "null occupied_to_date " +
                        "from proground order by proground_code";

            FDVLib.HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref groundTable, sql);
            // When the table comes back null, nothing is appended and no error is raised.
            if (groundTable != null)
            {
                propertyObjects.AddRange(groundTable.ToList<RentalObject>(groundMapping));
            }
        }

        /// <summary>
        /// Appends properties with all pro columns plus derived ones. The display name is "code -
        /// name", the area comes from area, and type1 is the name of the property group. Columns
        /// without a source are returned as null.
        /// </summary>
        public static void FetchProperties(List<RentalObject> propertyObjects)
        {
            var propertyMapping = PropertyObjectMapping.PropertyTableMapping();
            var propertyTable = FDVLib.HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "pro", "pro", true);
            string sql = "select " +
                            "pro.*, " +
                            "'PRO' proptype, " +
                            "pro_code || ' - ' || name propname, " +
                            "area proparea, " +
                            "null saksbehandler, " +
                            "null proov_code, " +
                            "(select group_name from progroup where progroup_code = pro.progroup_code) type1, " +
                            "null type2, " +
                            "null type3, " +
                            "null occupied_from_date, " +
                            "null occupied_to_date, " +
                            "null gnr, " +
                            "null bnr, " +
                            "null fnr, " +
                            "null snr " +
                        "from pro order by pro_code";

            FDVLib.HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref propertyTable, sql);
            if (propertyTable != null)
            {
                propertyObjects.AddRange(propertyTable.ToList<RentalObject>(propertyMapping));
            }
        }

        public static void FetchBuildings(List<RentalObject> propertyObjects)
        {
            var buildingMapping = PropertyObjectMapping.BuildingTableMapping();
            var buildingTable = FDVLib.HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "probld", "probld", true);
            // Each scalar subquery must return at most one row per building, otherwise the
            // database rejects the statement. Group, municipality and region come from the parent
            // property. gnr, bnr, fnr and snr come from the building's proground row, and
            // saksbehandler comes from t146person. proparea is bya, and type1 and type2 are group
            // and group type descriptions.
            string sql = "select " +
                            "probld.*, " +
                            "(select progroup_code from pro where pro_code = probld.pro_code) progroup_code, " +
                            "(select promunic_code from pro where pro_code = probld.pro_code) promunic_code, " +
                            "(select proregion_code from pro where pro_code = probld.pro_code) proregion_code, " +
                            "(select gnr from proground where proground_code = probld.proground_code) gnr, " +
                            "(select bnr from proground where proground_code = probld.proground_code) bnr, " +
                            "(select fnr from proground where proground_code = probld.proground_code) fnr, " +
                            "(select snr from proground where proground_code = probld.proground_code) snr, " +
                            "(select person_t from t146person where person_k = probld.person_k) saksbehandler, " +
                            "bya proparea, " +
                            "(select description from probldgrp where probldgrp_code = probld.probldgrp_code) type1, " +
                            "(select description from probgrptype where probldgrp_code = probld.probldgrp_code and probgrp_type = probld.probgrp_type) type2, " +
                            "null type3, " +
                            "null occupied_from_date, " +
                            "null occupied_to_date, " +
                            "null url, " +
                            "probld_code || ' - ' || name propname, " +
                            "'PROBLD' proptype " +
                        "from probld order by probld_code";

            FDVLib.HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref buildingTable, sql);
            if (buildingTable != null)
            {
                propertyObjects.AddRange(buildingTable.ToList<RentalObject>(buildingMapping));
            }
        }

        /// <summary>
        /// Appends floors. Values a floor lacks are inherited: pro_code and address_1 from its
        /// building, property values through the building's pro_code, and proground values through
        /// the building's proground_code. The name comes from description and the area from bta.
        /// Rows are sorted by building, then floor code.
        /// </summary>
        public static void FetchFloors(List<RentalObject> propertyObjects)
        {
            var floorMapping = PropertyObjectMapping.FloorTableMapping();
            var floorTable = FDVLib.HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "probldfloor", "probldfloor", true);
            string sql = "select " +
                            "probldfloor.*, " +
                            "(select pro_code from probld where probld_code = probldfloor.probld_code) pro_code, " +
                            "(select address_1 from probld where probld_code = probldfloor.probld_code) address_1, " +
                            "null image_id, " +
                            "description name, " +
                            "(select progroup_code " +
                                "from pro inner join probld " +
                                "on pro.pro_code = probld.pro_code " +
                                "where probld.probld_code = probldfloor.probld_code) progroup_code, " +
                            "(select promunic_code " +
                                "from pro inner join probld " +
                                "on pro.pro_code = probld.pro_code " +
                                "where probld.probld_code = probldfloor.probld_code) promunic_code, " +
                            "(select proregion_code " +
                                "from pro inner join probld " +
                                "on pro.pro_code = probld.pro_code " +
                                "where probld.probld_code = probldfloor.probld_code) proregion_code, " +
                            "(select gnr " +
                                "from proground inner join probld " +
                                "on proground.proground_code = probld.proground_code " +
                                "where probld.probld_code = probldfloor.probld_code) gnr, " +
                            "(select bnr " +
                                "from proground inner join probld " +
                                "on proground.proground_code = probld.proground_code " +
                                "where probld.probld_code = probldfloor.probld_code) bnr, " +
                            "(select fnr " +
                                "from proground inner join probld " +
                                "on proground.proground_code = probld.proground_code " +
                                "where probld.probld_code = probldfloor.probld_code) fnr, " +
                            "(select snr " +
                                "from proground inner join probld " +
                                "on proground.proground_code = probld.proground_code " +
                                "where probld.probld_code = probldfloor.probld_code) snr, " +
                            "(select person_t " +
                                "from t146person inner join probld " +
                                "on t146person.person_k = probld.person_k " +
                                "where probld.probld_code = probldfloor.probld_code) saksbehandler, " +
                            "bta proparea, " +
                            "null url, " +
                            "null proov_code, " +
                            "null type1, " +
                            "null type2, " +
                            "null type3, " +
                            "null occupied_from_date, " +
                            "null occupied_to_date, " +
                            "probldfloor_code || ' - ' || description propname, " +
                            "'PROBLDFLOOR' proptype " +
                        "from probldfloor order by probld_code, probldfloor_code";

            FDVLib.HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref floorTable, sql);
            if (floorTable != null)
            {
                propertyObjects.AddRange(floorTable.ToList<RentalObject>(floorMapping));
            }
        }

        /// <summary>
        /// Appends flats with the same inheritance through the building as floors. The area comes
        /// from nta and type1 from proflat_type. probldfloor_code is always null in this query, so
        /// cached flats carry no floor code even if the table has one.
        /// </summary>
        public static void FetchFlats(List<RentalObject> propertyObjects)
        {
            var flatMapping = PropertyObjectMapping.FlatTableMapping();
            var flatTable = FDVLib.HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "probldflat", "probldflat", true);
            string sql = "select " +
                            "probldflat.*, " +
                            "(select pro_code from probld where probld_code = probldflat.probld_code) pro_code, " +
                            "(select address_1 from probld where probld_code = probldflat.probld_code) address_1, " +
                            "null image_id, " +
                            "(select progroup_code " +
                                "from pro inner join probld " +
                                "on pro.pro_code = probld.pro_code " +
                                "where probld.probld_code = probldflat.probld_code) progroup_code, " +
                            "(select promunic_code " +
                                "from pro inner join probld " +
                                "on pro.pro_code = probld.pro_code " +
                                "where probld.probld_code = probldflat.probld_code) promunic_code, " +
                            "(select proregion_code " +
                                "from pro inner join probld " +
                                "on pro.pro_code = probld.pro_code " +
                                "where probld.probld_code = probldflat.probld_code) proregion_code, " +
                            "(select gnr " +
                                "from proground inner join probld " +
                                "on proground.proground_code = probld.proground_code " +
                                "where probld.probld_code = probldflat.probld_code) gnr, " +
                            "(select bnr " +
                                "from proground inner join probld " +
                                "on proground.proground_code = probld.proground_code " +
                                "where probld.probld_code = probldflat.probld_code) bnr, " +
                            "(select fnr " +
                                "from proground inner join probld " +
                                "on proground.proground_code = probld.proground_code " +
                                "where probld.probld_code = probldflat.probld_code) fnr, " +
                            "(select snr " +
                                "from proground inner join probld " +
                                "on proground.proground_code = probld.proground_code " +
                                "where probld.probld_code = probldflat.probld_code) snr, " +
                            "(select person_t " +
                                "from t146person inner join probld " +
                                "on t146person.person_k = probld.person_k " +
                                "where probld.probld_code = probldflat.probld_code) saksbehandler, " +
                            "nta proparea, " +
                            "null url, " +
                            "proflat_type type1, " +
                            "null type2, " +
                            "null type3, " +
                            "null probldfloor_code, " +
                            "probldflat_code || ' - ' || name propname, " +
                            "'PROBLDFLAT' proptype " +
                        "from probldflat order by probld_code, probldflat_code";

            FDVLib.HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref flatTable, sql);
            if (flatTable != null)
            {
                propertyObjects.AddRange(flatTable.ToList<RentalObject>(flatMapping));
            }
        }

        /// <summary>
        /// Appends rooms with the same inheritance through the building. The name comes from
        /// description and the area from nta. Rows are sorted by building, floor and room code, so
        /// rooms of one floor stay together.
        /// </summary>
        public static void FetchRooms(List<RentalObject> propertyObjects)
        {
            var roomMapping = PropertyObjectMapping.RoomTableMapping();
            var roomTable = FDVLib.HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "probldrom", "probldrom", true);
            string sql = "select " +
                            "probldrom.*, " +
                            "(select pro_code from probld where probld_code = probldrom.probld_code) pro_code, " +
                            "(select address_1 from probld where probld_code = probldrom.probld_code) address_1, " +
                            "null image_id, " +
                            "description name, " +
                            "(select progroup_code " +
                                "from pro inner join probld " +
                                "on pro.pro_code = probld.pro_code " +
                                "where probld.probld_code = probldrom.probld_code) progroup_code, " +
                            "(select promunic_code " +
                                "from pro inner join probld " +
                                "on pro.pro_code = probld.pro_code " +
                                "where probld.probld_code = probldrom.probld_code) promunic_code, " +
                            "(select proregion_code " +
                                "from pro inner join probld " +
                                "on pro.pro_code = probld.pro_code " +
                                "where probld.probld_code = probldrom.probld_code) proregion_code, " +
                            "(select gnr " +
                                "from proground inner join probld " +
                                "on proground.proground_code = probld.proground_code " +
                                "where probld.probld_code = probldrom.probld_code) gnr, " +
                            "(select bnr " +
                                "from proground inner join probld " +
                                "on proground.proground_code = probld.proground_code " +
                                "where probld.probld_code = probldrom.probld_code) bnr, " +
                            "(select fnr " +
                                "from proground inner join probld " +
                                "on proground.proground_code = probld.proground_code " +
                                "where probld.probld_code = probldrom.probld_code) fnr, " +
                            "(select snr " +
                                "from proground inner join probld " +
                                "on proground.proground_code = probld.proground_code " +
                                "where probld.probld_code = probldrom.probld_code) snr, " +
                            "(select person_t " +
                                "from t146person inner join probld " +
                                "on t146person.person_k = probld.person_k " +
                                "where probld.probld_code = probldrom.probld_code) saksbehandler, " +
                            "nta proparea, " +
                            "null url, " +
                            "null type1, " +
                            "null type2, " +
                            "null type3, " +
                            "probldrom_code || ' - ' || description propname, " +
                            "'PROBLDROM' proptype " +
                        "from probldrom order by probld_code, probldfloor_code, probldrom_code";

            FDVLib.HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref roomTable, sql);
            if (roomTable != null)
            {
                propertyObjects.AddRange(roomTable.ToList<RentalObject>(roomMapping));
            }
        }

        public static string GetCustomerTypeName(string customerType)
        {
            // A null type is treated as empty, and single quotes are doubled so the value stays
            // inside the SQL literal: a'b becomes 'a''b'.
            return FDVLib.HelpClasses.GetDBText("select description from ecoreptype where ecorep_type = '" + (customerType ?? string.Empty).Replace("'", "''") + "'").ToString();
        }
    }
}
