/*
 * Loads and saves which persons may access which property objects, records what a save changed,
 * and then refreshes the job specifications that depend on those changes. SaveData loads each
 * person's rows from t146person and rel_user_objects into one DataSet. UpdateUserTable and
 * UpdateRelTable edit those rows in memory and log ChangedUserItem and ChangedAccessItem entries,
 * and SaveData then writes deletes, updates and inserts back. UpdateRelatedTasks reads the logged
 * changes from the same singleton, finds the affected master job specifications through locations
 * or responsible persons, and calls UpdateAOSFromMaster for each detail job, so it depends on a
 * prior SaveData. Failures come back as message strings, and "OK" means success.
 */
using CommonLibraries.DatabaseManager;
using System;
using System.Collections.Generic;
using System.Linq;
using QuadaNix.PeriodicTask.Model.UserAccess;
using FDVLib;
using System.Data;
using QuadaNix.PeriodicTask.ExtensionMethods;

namespace QuadaNix.PeriodicTask.Database
{
    /// <summary>
    /// Used as a single shared instance through Instance, so every caller sees the same relation
    /// cache and the same record of the latest save.
    /// </summary>
    public class UserAccessDatabaseHandler
    {
        public static UserAccessDatabaseHandler Instance { get { return lazy.Value; } }
        public bool ChangesExists 
        {
            get
            {
                // False before any save, since both lists start null, and false after a save that
                // found no differences.
                return (changedItems != null && changedItems.Count > 0) || (changedUsers != null && changedUsers.Count > 0); 
            }
        }

        /// <summary>
        /// Lazy builds the instance on the first read of Instance, and its default mode makes that
        /// creation thread-safe.
        /// </summary>
        private static readonly Lazy<UserAccessDatabaseHandler> lazy = new Lazy<UserAccessDatabaseHandler>(() => new UserAccessDatabaseHandler());
        /// <summary>
        /// Filled on the first RelatedObjects call and not reloaded by anything here, so later
        /// saves do not show up in it.
        /// </summary>
        private List<ObjectAccess> allRelations;
        /// <summary>
        /// Cleared and refilled by every SaveData, then read by UpdateRelatedTasks.
        /// </summary>
        private List<ChangedAccessItem> changedItems;
        private List<ChangedUserItem> changedUsers;

        private DataTable dtrel;

        /// <summary>
        /// Joins the person's rows in t122bruk_o to equipment in utstyr by objid, giving the
        /// location keys k1 to k10 and the right for each object; the user code is escaped before
        /// it is placed in the literal.
        /// </summary>
        public static List<UserPrivilegies> GetUserPriv(string userCode)
        {
            var userPrivMapping = UserPrivilegies.UserPrivilegiesMapping();
            return HelpClasses.GetDataTable("select u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10, u.utstyr_k, u.nivaa, u.kategori, p.rettighet from t122bruk_o p inner join utstyr u on p.objid = u.objid where p.brukerid = '" + EscapeText(userCode) + "'").ToList<UserPrivilegies>(userPrivMapping).ToList();
        }

        /// <summary>
        /// Filters the cached relations by exact user code, so an unknown code returns an empty
        /// list rather than null.
        /// </summary>
        public List<ObjectAccess> RelatedObjects(string userCode)
        {
            if (allRelations == null)
            {
                allRelations = GetAllRelations();
            }

            if (allRelations != null)
            {
                return allRelations.Where(r => r.UserCode == userCode).ToList();
            }

            // Reached only if the load left the cache null.
            return new List<ObjectAccess>();
        }

        public List<ObjectUser> GetAllPersons()
        {
            var mapping = ObjectUser.UserMapping();
            return HelpClasses.GetDataTable("select * from t146person order by person_k").ToList<ObjectUser>(mapping).ToList();
        }

        /// <summary>
        /// Maps ObjectAccess property names to the column aliases produced by the query below.
        /// </summary>
        public List<ObjectAccess> GetAllRelations()
        {
            var mapping = new Dictionary<String, String>();
            mapping.Add("PropertyObjectId", "objid");
            mapping.Add("Name", "name");
            mapping.Add("PropObjectName", "propname");
            mapping.Add("ProGroupCode", "progroup_code");
            mapping.Add("ProCode", "pro_code");
            mapping.Add("ProBldCode", "probld_code");
            mapping.Add("ProBldRoomCode", "probldrom_code");
            mapping.Add("ProBldFloorCode", "probldfloor_code");
            mapping.Add("ProBldFlatCode", "probldflat_code");
            mapping.Add("ProGroundCode", "proground_code");
            mapping.Add("JobCategories", "fag");
            mapping.Add("TypeOfAccess", "typetilgang");
            mapping.Add("UserCode", "person_k");

            // The union stacks access rows on properties (pro) and on buildings (probld). Property
            // rows carry null building, room, floor, flat and ground codes, and building rows
            // fetch progroup_code through their pro_code. The display name is the code and name
            // joined by " - ", for example "P1" and "Hall" give "P1 - Hall".
            return HelpClasses.GetDataTable("select pro.objid, pro.name, pro.pro_code || ' - ' || pro.name propname, pro.progroup_code, pro.pro_code, null probld_code, null probldrom_code, null probldfloor_code, null probldflat_code, null proground_code, rel_user_objects.fag, rel_user_objects.typetilgang, rel_user_objects.person_k from pro inner join rel_user_objects on pro.objid = rel_user_objects.objid union all select probld.objid, probld.name, probld.probld_code || ' - ' || probld.name propname, (select progroup_code from pro where pro_code = probld.pro_code) progroup_code, probld.pro_code, probld.probld_code, null probldrom_code, null probldfloor_code, null probldflat_code, null proground_code, rel_user_objects.fag, rel_user_objects.typetilgang, rel_user_objects.person_k from probld inner join rel_user_objects on probld.objid = rel_user_objects.objid ").ToList<ObjectAccess>(mapping).ToList();
        }

        public String SaveData(List<ObjectUser> objectUsers)
        {
            string msg = "OK";

            try
            {
                // Both lists are reset, so ChangesExists and UpdateRelatedTasks reflect only this
                // call.
                if (changedItems == null)
                {
                    changedItems = new List<ChangedAccessItem>();
                }

                changedItems.Clear();

                if (changedUsers == null)
                {
                    changedUsers = new List<ChangedUserItem>();
                }

                changedUsers.Clear();

                // Each table takes its database table's name, which the DataSet calls below use to
                // find it.
                DataTable dtRelTable = HelpClasses.CreateDataTable("rel_user_objects");

                DataTable dtUserTable = HelpClasses.CreateDataTable("t146person");

                DataSet dsRelations = new DataSet();
                dsRelations.Tables.Add(dtUserTable);
                dsRelations.Tables.Add(dtRelTable);

                // Every user's rows are fetched into the same two tables, so all users are staged
                // in memory before anything is written.
                foreach (ObjectUser objectUser in objectUsers)
                {
                    UpdateUserTable(objectUser, dtUserTable);
                    UpdateRelTable(objectUser, dtRelTable);
                }

                // Writes run in the order deletes, person updates, relation updates, inserts. The
                // first result other than "OK" throws, which skips the later steps and returns
                // that message.
                msg = HelpClasses.DeleteFromTable(dsRelations, "rel_user_objects");
                if (msg != "OK")
                {
                    throw new DatabaseException(msg);
                }

                msg = HelpClasses.UpdateTable(dsRelations, "t146person");
                if (msg != "OK")
                {
                    throw new DatabaseException(msg);
                }

                msg = HelpClasses.UpdateTable(dsRelations, "rel_user_objects");
                if (msg != "OK")
                {
                    throw new DatabaseException(msg);
                }

                msg = HelpClasses.InsertIntoTable(dsRelations, "rel_user_objects");
                if (msg != "OK")
                {
                    throw new DatabaseException(msg);
                }
            }
            catch (DatabaseException exDb)
            {
                // The database message is returned to the caller, not rethrown.
                msg = exDb.DatabaseMessage;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }

            return msg;
        }

        /// <summary>
        /// Loads one person's row and compares its absence period and replacer with the edited
        /// ObjectUser. It writes differing values into the DataRow and logs them as one
        /// ChangedUserItem.
        /// </summary>
        private void UpdateUserTable(ObjectUser objectUser, DataTable dt)
        {
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dt, ("select * from t146person where person_k = '" + EscapeText(objectUser.Code) + "'"));

            List<DataRow> rowsDelete = new List<DataRow>();
            DataRow[] rows = dt.Select("person_k = '" + EscapeText(objectUser.Code) + "'");

            // Comparison runs only when exactly one row matches the code; zero or several matches
            // change nothing and log nothing.
            if (rows.Length == 1)
            {
                Boolean rowIsChanged = false;
                ChangedUserItem newChange = new ChangedUserItem();
                newChange.Code = objectUser.Code;

                //fravar_fra
                if ((rows[0]["fravar_fra"].ToString().Length == 0  && objectUser.AbsenceDateFrom.HasValue)
                    || (rows[0]["fravar_fra"].ToString().Length > 0 && !objectUser.AbsenceDateFrom.HasValue)
                    || ((rows[0]["fravar_fra"].ToString().Length > 0 && objectUser.AbsenceDateFrom.HasValue) && Convert.ToDateTime(rows[0]["fravar_fra"]).Date != objectUser.AbsenceDateFrom.Value.Date)
                )
                {
                    // Reached when exactly one side is empty, or when both are set but fall on
                    // different days. Only the date part is compared, so a differing time of day
                    // alone is not a change.
                    rowIsChanged = true;

                    if (rows[0]["fravar_fra"].ToString().Length > 0)
                    {
                        // The old date is logged only when the column held a value.
                        newChange.OldAbsenceDateFrom = Convert.ToDateTime(rows[0]["fravar_fra"]).Date;
                    }

                    if (objectUser.AbsenceDateFrom.HasValue)
                    {
                        newChange.NewAbsenceDateFrom = objectUser.AbsenceDateFrom;
                        rows[0]["fravar_fra"] = objectUser.AbsenceDateFrom;
                    }
                    else
                    {
                        // Clearing writes DBNull, and NewAbsenceDateFrom stays unset in the log.
                        rows[0]["fravar_fra"] = DBNull.Value;
                    }
                }


                //fravar_til
                if ((rows[0]["fravar_til"].ToString().Length == 0 && objectUser.AbsenceDateTo.HasValue)
                    || (rows[0]["fravar_til"].ToString().Length > 0 && !objectUser.AbsenceDateTo.HasValue)
                    || ((rows[0]["fravar_til"].ToString().Length > 0 && objectUser.AbsenceDateTo.HasValue) && Convert.ToDateTime(rows[0]["fravar_til"]).Date != objectUser.AbsenceDateTo.Value.Date)
                )
                {
                    rowIsChanged = true;

                    // Same handling as the absence start: old value logged only if present, DBNull
                    // written when cleared.
                    if (rows[0]["fravar_til"].ToString().Length > 0)
                    {
                        newChange.OldAbsenceDateTo = Convert.ToDateTime(rows[0]["fravar_til"]).Date;
                    }

                    if (objectUser.AbsenceDateTo.HasValue)
                    {
                        newChange.NewAbsenceDateTo = objectUser.AbsenceDateTo;
                        rows[0]["fravar_til"] = objectUser.AbsenceDateTo;
                    }
                    else
                    {
                        rows[0]["fravar_til"] = DBNull.Value;
                    }
                }

                //STEDFORTR
                if (rows[0]["stedfortreder"].ToString() != (objectUser.CodeForReplacer ?? ""))
                {
                    // Compared as text, with a null replacer treated as empty, so an empty column
                    // and a null value count as equal.
                    rowIsChanged = true;
                    newChange.OldCodeForReplacer = rows[0]["stedfortreder"].ToString();
                    newChange.NewCodeForReplacer = objectUser.CodeForReplacer;
                    if (objectUser.CodeForReplacer != null)
                    {
                        rows[0]["stedfortreder"] = objectUser.CodeForReplacer;
                    }
                    else
                    {
                        rows[0]["stedfortreder"] = DBNull.Value;
                    }
                }

                // A person is logged at most once per save, however many of the three fields
                // differ.
                if (rowIsChanged)
                {
                    changedUsers.Add(newChange);
                }
            }
        }

        /// <summary>
        /// The GENJOBPLANFROM parameter picks the path. "Code" runs the AutoPlanning routine in
        /// code, and any other value calls the stored procedure with the master code converted to
        /// an integer i_objectid. A non-numeric code fails that conversion and returns the
        /// exception message.
        /// </summary>
        public static string UpdatePersonsForPlannedJobs(String s_mastercode)
        {
            string msg = "OK";

            try
            {
                if (FDVLib.cStartData.GetJTParameter("GENJOBPLANFROM") == "Code")
                {
                    JobPlanGeneration.Model.AutoPlanning.UpdateWorkOrderPersonReplacer(ActiveDatabase.DatabaseHandler, s_mastercode);
                }
                else
                {

                    Int32 rowAffected = 0;
                    ActiveDatabase.DatabaseHandler.NewStoredProcedureCommand("AutoPlanning.UpdateWorkOrderPersonReplacer");

                    ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "i_objectid", "int", 0, Convert.ToInt32(s_mastercode), "In");
                    msg = ActiveDatabase.DatabaseHandler.ExecuteStoredProcedureSQL(ref rowAffected);
                    if (msg != "OK")
                    {
                        throw new DatabaseException(msg);
                    }
                }
            }
            catch (DatabaseException exDb)
            {
                // Database errors are wrapped in the JPLANGENERROR user message.
                msg = cJTApplicationText.GetUserMessage("JPLANGENERROR", exDb.DatabaseMessage);
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }

            return msg;
        }
        public String UpdatePersonsForPlannedWO()
        {
            String msg = "OK";

            try
            {
                // Passes "0" as the master code; what 0 selects is up to the called routine.
                msg = UpdatePersonsForPlannedJobs("0");
            }
            catch (DatabaseException exDb)
            {
                msg = exDb.DatabaseMessage;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }

            return msg;
        }

        public String UpdateRelatedTasks()
        {
            String msg = "OK";

            try
            {
                List<MasterIdsAndDetailJobs> masterIds = new List<MasterIdsAndDetailJobs>();
                // Holds object ids already looked up, so an object logged several times, such as a
                // changed fag and a changed typetilgang, is queried once.
                List<String> d = new List<string>();

                foreach (ChangedAccessItem itm in changedItems)
                {
                    if (!d.Contains(itm.ObjectId))
                    {
                        d.Add(itm.ObjectId);
                        AddMasterIdsForAreas(masterIds, itm);

                    }
                }

                foreach (ChangedUserItem itm in changedUsers)
                {
                    AddMasterIdsForUsers(masterIds, itm);
                }

                // Each detail job is updated from its master. An exception stops the remaining
                // updates and returns its message.
                foreach (MasterIdsAndDetailJobs masterItm in masterIds)
                {
                    foreach (String jobId in masterItm.JobIds)
                    {
                        FDVSQL.cJobSpes.UpdateAOSFromMaster(masterItm.MasterId, jobId);
                    }
                }
            }
            catch (DatabaseException exDb)
            {
                msg = exDb.DatabaseMessage;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }

            return msg;
        }

        public String UpdateAllTasks()
        {
            String msg = "OK";

            try
            {
                // Picks job specifications with both tidant_forf and hvatid_forf set, no object
                // (objid 0 or null) and styringstype '1'. Each one is then updated from itself as
                // master with a null job id.
                DataTable dt = HelpClasses.GetDataTable("select objectid from t29jobb_spesifikasjon where (tidant_forf is not null and hvatid_forf is not null) and (objid = 0 or objid is null) and styringstype = '1'");
                foreach (var dr in dt.Rows)
                {
                    FDVSQL.cJobSpes.UpdateAOSFromMaster(((DataRow)dr)[0].ToString(), null);
                };
            }
            catch (DatabaseException exDb)
            {
                msg = exDb.DatabaseMessage;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }

            return msg;
        }

        public bool CheckUserAccessToObjectsForReplacer(ObjectUser objectUser)
        {
            return true;
        }

        #region HELP METHODS

        /// <summary>
        /// Doubles apostrophes so a value can sit inside a quoted SQL literal, e.g. a'b becomes
        /// a''b; null stays null.
        /// </summary>
        private static string EscapeText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Finds job specifications whose equipment shares the changed object's location keys and
        /// groups their ids by master.
        /// </summary>
        private static void AddMasterIdsForAreas(List<MasterIdsAndDetailJobs> masterIds, ChangedAccessItem itm)
        {
            //Select all works that has this location.
            DataSet dsLocation = new DataSet();
            String whereSQL = "";

            String retMsg = ActiveDatabase.DatabaseHandler.GetDataSet(dsLocation, "utstyr", "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10 from utstyr where objid = '" + EscapeText(itm.ObjectId) + "'");
            if (retMsg != "OK")
            {
                throw new DatabaseException(retMsg);
            }

            if (dsLocation.Tables[0] != null && dsLocation.Tables[0].Rows.Count > 0)
            {
                DataRow dr = dsLocation.Tables["utstyr"].Rows[0];
                // Keys k1 to k10 are checked; an empty key or "." is skipped. For example, k1 =
                // 'A', k2 = 'B' and k3 = '.' give " and utstyr.k1 = 'A' and utstyr.k2 = 'B'".
                for (Int32 key = 1; key < 11; key++)
                {
                    if (dr["k" + key.ToString()].ToString() != "" && dr["k" + key.ToString()].ToString() != ".")
                    {
                        whereSQL += " and utstyr.k" + key.ToString() + " = '" + EscapeText(dr["k" + key.ToString()].ToString()) + "'";
                    }
                }


            }
            // With no usable key nothing is queried, and the object adds no masters.
            if (whereSQL.Length > 0)
            {
                DataTable mId = HelpClasses.GetDataTable("select objectid, masterjs from t29jobb_spesifikasjon inner join utstyr on t29jobb_spesifikasjon.objid = utstyr.objid where masterjs is not null " + whereSQL);

                if (mId != null && mId.Rows.Count > 0)
                {
                    foreach (DataRow dr in mId.Rows)
                    {
                        // A master entry is created the first time its masterjs appears, and each
                        // row's objectid is then appended to that entry.
                        if (!masterIds.Any(m => m.MasterId == dr["masterjs"].ToString()))
                        {
                            masterIds.Add(new MasterIdsAndDetailJobs { MasterId = dr["masterjs"].ToString() });
                        }

                        masterIds.Where(m => m.MasterId == dr["masterjs"].ToString()).ToList().First().JobIds.Add(dr["objectid"].ToString());
                    }

                }
            }
        }

        /// <summary>
        /// Finds job specifications whose responsible or executing person is the changed person or
        /// the previous replacer, and groups their ids by master.
        /// </summary>
        private static void AddMasterIdsForUsers(List<MasterIdsAndDetailJobs> masterIds, ChangedUserItem itm)
        {
            //Select all works that has this user as responsible or executor
            DataSet dsLocation = new DataSet();

            // The job columns hold person_t text, so the code is first turned into the person_t of
            // an internal (firma_k 'INTERN') person.
            String username = EscapeText(HelpClasses.GetDBText("select person_t from t146person where firma_k = 'INTERN' and person_k = '" + EscapeText(itm.Code) + "'").ToString());
            string replacer = "";
            // When there was an old replacer, jobs naming that replacer are included too.
            if (!string.IsNullOrEmpty(itm.OldCodeForReplacer))
            {
                replacer = EscapeText(HelpClasses.GetDBText("select person_t from t146person where firma_k = 'INTERN' and person_k = '" + EscapeText(itm.OldCodeForReplacer) + "'").ToString());
            }

            // Matches in any of ansvarlig_person, ansv_utf or ansv_utforelse. With a replacer,
            // each test becomes an OR of both names.
            DataTable mId = HelpClasses.GetDataTable("select objectid, masterjs from t29jobb_spesifikasjon where masterjs is not null and ( (ansvarlig_person = '" + username + "'" + (String.IsNullOrEmpty(replacer) ? "" : " or ansvarlig_person = '" + replacer + "'") + " ) or (ansv_utf = '" + username + "'" + (String.IsNullOrEmpty(replacer) ? "" : " or ansv_utf = '" + replacer + "'") + " ) or (ansv_utforelse = '" + username + "'" + (String.IsNullOrEmpty(replacer) ? "" : " or ansv_utforelse = '" + replacer + "'") + " ))");

            if (mId != null && mId.Rows.Count > 0)
            {
                foreach (DataRow dr in mId.Rows)
                {
                    if (!masterIds.Any(m => m.MasterId == dr["masterjs"].ToString()))
                    {
                        masterIds.Add(new MasterIdsAndDetailJobs { MasterId = dr["masterjs"].ToString() });
                    }

                    masterIds.Where(m => m.MasterId == dr["masterjs"].ToString()).ToList().First().JobIds.Add(dr["objectid"].ToString());
                }

            }
        }

        /// <summary>
        /// Aligns one person's rel_user_objects rows with GrantedObjects: missing grants are queued
        /// for deletion, changed fag or typetilgang values are written, and new grants are added.
        /// Each step is logged as a ChangedAccessItem.
        /// </summary>
        private void UpdateRelTable(ObjectUser objectUser, DataTable dt)
        {
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dt, ("select * from rel_user_objects where person_k = '" + EscapeText(objectUser.Code) + "'"));

            List<DataRow> rowsDelete = new List<DataRow>();
            DataRow[] userrows = dt.Select("person_k = '" + EscapeText(objectUser.Code) + "'");

            if (userrows.Length > 0)
            {
                for (Int32 i = 0; i < userrows.Length; i++)
                {
                    List<ObjectAccess> squery = objectUser.GrantedObjects.Where(o => o.PropertyObjectId == userrows[i]["objid"].ToString() && objectUser.Code == userrows[i]["person_k"].ToString()).ToList();

                    // No granted object with this objid means the grant was removed; the row is
                    // logged as "deletedrow" and queued.
                    if (squery == null || squery.Count == 0)
                    {
                        ChangedAccessItem newChange = new ChangedAccessItem();
                        newChange.JobCategories = userrows[i]["fag"].ToString();
                        newChange.TypeOfAccess = userrows[i]["typetilgang"].ToString();
                        newChange.ObjectId = userrows[i]["objid"].ToString();
                        newChange.UserId = objectUser.Code;
                        newChange.TypeOfChange = "deletedrow";
                        changedItems.Add(newChange);
                        rowsDelete.Add(userrows[i]);
                    }
                    else
                    {
                        ChangedAccessItem newChange = new ChangedAccessItem();
                        newChange.JobCategories = squery[0].JobCategories;
                        newChange.TypeOfAccess = squery[0].TypeOfAccess;
                        newChange.ObjectId = squery[0].PropertyObjectId;
                        newChange.UserId = objectUser.Code;
                        // Compared as text, with null as empty. An empty new value is stored as
                        // DBNull.
                        if (userrows[i]["fag"].ToString() != (squery[0].JobCategories ?? ""))
                        {
                            newChange.OldValue = userrows[i]["fag"].ToString();
                            newChange.NewValue = squery[0].JobCategories;
                            newChange.TypeOfChange = "fag";
                            changedItems.Add(newChange);
                            if (!String.IsNullOrEmpty(squery[0].JobCategories))
                            {
                                userrows[i]["fag"] = squery[0].JobCategories;
                            }
                            else
                            {
                                userrows[i]["fag"] = DBNull.Value;
                            }
                        }
                        if (userrows[i]["typetilgang"].ToString() != (squery[0].TypeOfAccess ?? ""))
                        {
                            newChange.OldValue = userrows[i]["typetilgang"].ToString();
                            newChange.NewValue = squery[0].TypeOfAccess;
                            newChange.TypeOfChange = "typetilgang";
                            changedItems.Add(newChange);
                            if (!String.IsNullOrEmpty(squery[0].TypeOfAccess))
                            {
                                userrows[i]["typetilgang"] = squery[0].TypeOfAccess;
                            }
                            else
                            {
                                userrows[i]["typetilgang"] = DBNull.Value;
                            }
                        }
                    }
                }
            }
            //addNew
            foreach (ObjectAccess oa in objectUser.GrantedObjects)
            {
                // A granted object with no row for this person and objid gets a new row with
                // firma_k "INTERN", logged as "newrow".
                if (dt.Select("person_k = '" + EscapeText(objectUser.Code) + "' and objid = " + oa.PropertyObjectId).Length == 0)
                {
                    DataRow drNew = dt.NewRow();
                    drNew["person_k"] = objectUser.Code;
                    drNew["firma_k"] = "INTERN";
                    drNew["objid"] = oa.PropertyObjectId;
                    drNew["fag"] = oa.JobCategories;
                    drNew["typetilgang"] = oa.TypeOfAccess;
                    dt.Rows.Add(drNew);
                    ChangedAccessItem newChange = new ChangedAccessItem();
                    newChange.JobCategories = oa.JobCategories;
                    newChange.TypeOfAccess = oa.TypeOfAccess;
                    newChange.ObjectId = oa.PropertyObjectId;
                    newChange.UserId = objectUser.Code;
                    newChange.TypeOfChange = "newrow";
                    changedItems.Add(newChange);
                   
                }
            }

            // The queued rows are marked deleted only after both loops, leaving SaveData's delete
            // step to remove them from the database.
            foreach (DataRow dr in rowsDelete)
            {
                dr.Delete();
            }
        }

        #endregion

        #region Help class
        /// <summary>
        /// A master job specification id paired with the detail job ids found for it.
        /// </summary>
        public class MasterIdsAndDetailJobs
        {
            public String MasterId { get; set; }
            private List<String> _JobIds;

            /// <summary>
            /// Created on first read, so callers can Add without setting the list up first.
            /// </summary>
            public List<String> JobIds
            {
                get
                {
                    if (_JobIds == null)
                    {
                        _JobIds = new List<string>();
                    }
                    return _JobIds;
                }
                set { _JobIds = value; }
            }
        }
        #endregion
    }
}
