using System;
using System.Collections;
using System.Data;
using System.Globalization;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
    /// <summary>
    /// Equipment (utstyr): the static members that the FDVSQL classes call, taken over from the
    /// older version's cEquipment (WELDEBEX) onto this version's database layer, and an object of
    /// the category for cObject's factory.
    /// </summary>
    public class cEquipment : cObject
    {
        public cEquipment(DatabaseHandler conn, string scat, int ilevel) : base(conn, scat, ilevel)
        {
        }

        public cEquipment(DatabaseHandler conn) : base(conn)
        {
            CreateDataSet();
        }

        /// <summary>
        /// Sets the connection's insert command for rows of utstyr: every column of the field list,
        /// each taken from the row's column of the same name.
        /// </summary>
        public void SetEquip_InsertCommand()
        {
            string[] a_cols = EquipmentColumns();
            activeconn.NewInsertCommand("insert into utstyr (" + string.Join(", ", a_cols) + ") values (" + string.Join(", ", Array.ConvertAll(a_cols, c => "?")) + ")");
            DataTable dt = EquipmentTable();
            foreach (string s_col in a_cols)
                activeconn.NewParameter("Insert", s_col, ParamType(dt.Columns[s_col]), 4000);
        }

        /// <summary>
        /// Sets the connection's update command for rows of utstyr: every column of the field list,
        /// for the row with the objid and timestamp it was read with (a row changed by someone else
        /// in between is not updated).
        /// </summary>
        public void SetEquip_UpdateCommand()
        {
            string[] a_cols = EquipmentColumns();
            activeconn.NewUpdateCommand("update utstyr set " + string.Join(", ", Array.ConvertAll(a_cols, c => c + " = ?")) + " where objid = ? and timestamp = ?");
            DataTable dt = EquipmentTable();
            foreach (string s_col in a_cols)
                activeconn.NewParameterNew("Update", s_col, ParamType(dt.Columns[s_col]), 4000);
            activeconn.NewParameterOld("Update", "objid", "int", 0);
            activeconn.NewParameterOld("Update", "timestamp", ParamType(dt.Columns["timestamp"]), 4000);
        }

        private static string[] EquipmentColumns()
        {
            return Array.ConvertAll(s_equipmentfieldlist.Split(','), c => c.Trim());
        }

        private static string ParamType(DataColumn dc)
        {
            if (dc.DataType == typeof(DateTime))
                return "date";
            if (dc.DataType == typeof(double) || dc.DataType == typeof(decimal) || dc.DataType == typeof(float))
                return "double";
            if (dc.DataType == typeof(int) || dc.DataType == typeof(long) || dc.DataType == typeof(short))
                return "int";
            return "varchar2";
        }

        /// <summary>
        /// Adds the new condition s_newcond to the equipment's condition tables: t160tilstander,
        /// and by its parameter number the tables _l (-4), _d (-5), _v (-6), _n (-7) and _p (-8).
        /// </summary>
        public void GetNewCondParam(string s_newcond)
        {
            string[,] a_tables = { { "t160tilstander", null }, { "t160tilstander_l", "-4" }, { "t160tilstander_d", "-5" },
                { "t160tilstander_v", "-6" }, { "t160tilstander_n", "-7" }, { "t160tilstander_p", "-8" } };
            try
            {
                for (int i = 0; i < a_tables.GetLength(0); i++)
                {
                    activeconn.NewSelectCommand(cRelTables.Select_t160tilstander + " where objectid = ?" + (a_tables[i, 1] != null ? " and paramnr = " + a_tables[i, 1] : ""));
                    activeconn.NewParameterValue("Select", "objectid", "int", 0, cFunctions.ObjectIdToInt(s_newcond));
                    string s_stat = activeconn.GetDataSetForSelectCommand(ds_object, a_tables[i, 0]);
                    if (s_stat != "OK")
                        throw new DatabaseException(s_stat);
                }
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
        }

        /// <summary>
        /// Adds the equipment's component to its DataSet for the detail report: the individual
        /// whose function the equipment is (t243individ) and, when there is exactly one, its
        /// technical data (t137uts_tekn), which the equipment row's ind_obj then points to
        /// (relation rel_t137uts_tekn). Errors are shown, not thrown.
        /// </summary>
        public void AddComponentData()
        {
            try
            {
                activeconn.NewSelectCommand(cIndividual.IndividSelect + " where funksjon_objectid = ?");
                activeconn.NewParameterValue("Select", "funksjon_objectid", "int", 0, cFunctions.ObjectIdToInt(ObjectID));
                string s_result = activeconn.GetDataSetForSelectCommand(ds_object, "t243individ");
                if (s_result != "OK")
                    throw new DatabaseException(s_result);
                if (ds_object.Tables["t243individ"].Rows.Count != 1)
                    return;
                object o_individ = ds_object.Tables["t243individ"].Rows[0]["objectid"];
                activeconn.NewSelectCommand(oRelTables.Select_t137uts_tekn + " where objid = ?");
                activeconn.NewParameterValue("Select", "objid", "int", 0, cFunctions.ObjectIdToInt(o_individ));
                s_result = activeconn.GetDataSetForSelectCommand(ds_object, "t137uts_tekn");
                if (s_result != "OK")
                    throw new DatabaseException(s_result);
                DataTable dt_equip = ds_object.Tables["utstyr"];
                if (dt_equip != null && dt_equip.Rows.Count > 0 && dt_equip.Columns.Contains("ind_obj"))
                {
                    dt_equip.Rows[0]["ind_obj"] = o_individ;
                    if (ds_object.Relations["rel_t137uts_tekn"] == null && dt_equip.Columns["ind_obj"].DataType == ds_object.Tables["t137uts_tekn"].Columns["objid"].DataType)
                        ds_object.Relations.Add(new DataRelation("rel_t137uts_tekn", dt_equip.Columns["ind_obj"], ds_object.Tables["t137uts_tekn"].Columns["objid"], false));
                }
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
        }

        /// <summary>
        /// Empties the budget and cost lists before they are read again.
        /// </summary>
        public void ClearBudgetCosts()
        {
            if (ds_object.Tables.Contains("t85budsjett"))
                ds_object.Tables["t85budsjett"].Rows.Clear();
            if (ds_object.Tables.Contains("kostnader"))
                ds_object.Tables["kostnader"].Rows.Clear();
        }

        /// <summary>
        /// Reads the equipment's budget and costs into its DataSet.
        /// </summary>
        public void GetBudgetCosts()
        {
            using (cBudgetCosts budgetcosts = new cBudgetCosts(activeconn))
            {
                budgetcosts.GetEquipCostData(ref ds_object, ObjectID);
            }
        }

        public void DeleteOneRow_Objrelasjoner(string s_objid, string s_rel_objid)
        {
            oRelTables.DeleteOneRow_Objrelasjoner(s_objid, s_rel_objid);
        }

        public void DeleteOneRow_t282bruksrett_rel(string s_objid, string s_rel_objid)
        {
            oRelTables.DeleteOneRow_t282bruksrett_rel(s_objid, s_rel_objid);
        }

        /// <summary>
        /// "1" when the equipment is linked to the map object already (gis_link), else "".
        /// </summary>
        public static string CheckMapLink(DatabaseHandler conn, double s_equipid, double s_mapid, string s_table, string s_db, string s_mapidfield)
        {
            DataSet ds = new DataSet();
            conn.NewSelectCommand("select '1' from gis_link where jt_objid = ? and gis_id = ? and gis_table = ? and gis_db = ? and gisid_field = ?");
            conn.NewParameterValue("Select", "jt_objid", "double", 0, s_equipid);
            conn.NewParameterValue("Select", "gis_id", "double", 0, s_mapid);
            conn.NewParameterValue("Select", "gis_table", "varchar2", 255, s_table ?? "");
            conn.NewParameterValue("Select", "gis_db", "varchar2", 255, s_db ?? "");
            conn.NewParameterValue("Select", "gisid_field", "varchar2", 255, s_mapidfield ?? "");
            if (conn.GetDataSetForSelectCommand(ds, "gis_link") != "OK" || ds.Tables[0].Rows.Count == 0)
                return "";
            return ds.Tables[0].Rows[0][0].ToString();
        }

        /// <summary>
        /// Links the equipment to the map object (gis_link, id from the GISCONNECT sequence).
        /// </summary>
        public static string SaveMapLink(DatabaseHandler conn, double s_equipid, double s_mapid, string s_table, string s_db, string s_mapidfield)
        {
            int i_id = 0;
            string s_ret = conn.NextSequenceId(ref i_id, "GISCONNECT");
            if (s_ret != "OK")
                return s_ret;
            int i_rows = 0;
            conn.NewInsertCommand("insert into gis_link (id, jt_objid, gis_id, gis_table, gis_db, gisid_field) values (?, ?, ?, ?, ?, ?)");
            conn.NewParameterValue("Insert", "id", "int", 0, i_id);
            conn.NewParameterValue("Insert", "jt_objid", "double", 0, s_equipid);
            conn.NewParameterValue("Insert", "gis_id", "double", 0, s_mapid);
            conn.NewParameterValue("Insert", "gis_table", "varchar2", 255, s_table ?? "");
            conn.NewParameterValue("Insert", "gis_db", "varchar2", 255, s_db ?? "");
            conn.NewParameterValue("Insert", "gisid_field", "varchar2", 255, s_mapidfield ?? "");
            return conn.ExecuteInsertSQL(ref i_rows);
        }

        /// <summary>
        /// The equipment linked to the map id as a pipe-separated list of name|objid pairs, e.g.
        /// "A|1|B|2" ("" when none), in s_warrent_list.
        /// </summary>
        public static string GetWarrents(DatabaseHandler conn, string s_mapid, ref string s_warrent_list)
        {
            DataSet ds = new DataSet();
            double d_mapid;
            conn.NewSelectCommand("select u.objid objid, u.navn navn from utstyr u, gis_link g where g.jt_objid = u.objid and g.gis_id = ?");
            conn.NewParameterValue("Select", "gis_id", "double", 0, double.TryParse(s_mapid, NumberStyles.Any, CultureInfo.InvariantCulture, out d_mapid) ? (object)d_mapid : DBNull.Value);
            string s_ret = conn.GetDataSetForSelectCommand(ds, "gis_link");
            if (s_ret != "OK")
                return s_ret;
            s_warrent_list = "";
            foreach (DataRow dr in ds.Tables[0].Rows)
                s_warrent_list += (s_warrent_list.Length > 0 ? "|" : "") + dr["navn"].ToString() + "|" + cFunctions.ObjectIdToString(dr["objid"]);
            return "OK";
        }

        /// <summary>
        /// Column list shared by the select, the insert, the update and the in-memory table. All
        /// four follow this order, so adding, removing or moving a column here means making the
        /// same change in every one of them.
        /// </summary>
        private const string s_equipmentfieldlist = 
            "k1, k2, k3, k4, k5," +
            "k6, k7, k8, k9, k10, " +
            "km_from, km_to, geotag1, geotag2, geotag3, geotag4, geotag5," +
            "objid, parent_objid, kategori, nivaa, navn," +
            "image_id, driftsmerk, sted, utstyr_k, alt_k," +
            "viktig_k, kontref_k, konto, kostnadssted, url, individoppf, budsjett, fysiskutstyr, lev_k, ansv_pers, " +
            "rcmstatus, diskont, anl_levetid, merk, opprettet_av, opprettet_dato, endret_av, endret_dato, godkjent, " +
            "godkjent_av, godkjent_dato,rcm_erfaring, rcm_anb, rcm_innf, rcm_spm, arbeidsgruppe,avd, eier, cadfile, status, antall," +
            "knr, areal, lengde, x_koord, y_koord, z_koord, enhet," +
            "pro_code, proground_code, proland_code, probld_code, probldfloor_code, probldflat_code, probldzone_code, probldrom_code," +
            "kvalitet, cad_object_handle, objgrp_code, objgrp_type, external_maint_flag, std_vedl, taskproc_code," +
            "rehab_aar, idrift_aar, anskaff_aar, fm_fsdraw_id, fire_fsdraw_id, bim_model_id, timestamp";

        /// <summary>
        /// Column list for the "utstyr" table, for callers that build their own select.
        /// </summary>
        public static string EquipmentFields
        {
            get
            {
                return s_equipmentfieldlist;
            }
        }

        /// <summary>
        /// Selects every listed column from "utstyr" with no filter. Callers add any where clause
        /// themselves.
        /// </summary>
        public static string EquipmentSelect
        {
            get
            {
                return "select "+EquipmentFields+" from utstyr";
            }
        }

        /// <summary>
        /// Builds an empty "utstyr" table with the 87 listed columns in the same order, followed by
        /// ind_obj.
        /// </summary>
        public static DataTable EquipmentTable()
        {
            DataTable dt;
            try
            {
                dt = new DataTable("utstyr");
                dt.Columns.Add(new DataColumn("k1", typeof(string)));
                dt.Columns.Add(new DataColumn("k2", typeof(string)));
                dt.Columns.Add(new DataColumn("k3", typeof(string)));
                dt.Columns.Add(new DataColumn("k4", typeof(string)));
                dt.Columns.Add(new DataColumn("k5", typeof(string)));
                dt.Columns.Add(new DataColumn("k6", typeof(string)));
                dt.Columns.Add(new DataColumn("k7", typeof(string)));
                dt.Columns.Add(new DataColumn("k8", typeof(string)));
                dt.Columns.Add(new DataColumn("k9", typeof(string)));
                dt.Columns.Add(new DataColumn("k10", typeof(string)));
                dt.Columns.Add(new DataColumn("km_from", typeof(double)));
                dt.Columns.Add(new DataColumn("km_to", typeof(double)));
                dt.Columns.Add(new DataColumn("geotag1", typeof(string)));
                dt.Columns.Add(new DataColumn("geotag2", typeof(string)));
                dt.Columns.Add(new DataColumn("geotag3", typeof(string)));
                dt.Columns.Add(new DataColumn("geotag4", typeof(string)));
                dt.Columns.Add(new DataColumn("geotag5", typeof(string)));
                // objid is added as an ordinary int column. No primary key or auto-increment is
                // set on this table.
                dt.Columns.Add(new DataColumn("objid", typeof(int)));
                dt.Columns.Add(new DataColumn("parent_objid", typeof(int)));
                dt.Columns.Add(new DataColumn("kategori", typeof(string)));
                dt.Columns.Add(new DataColumn("nivaa", typeof(int)));
                dt.Columns.Add(new DataColumn("navn", typeof(string)));
                dt.Columns.Add(new DataColumn("image_id", typeof(int)));
                dt.Columns.Add(new DataColumn("driftsmerk", typeof(string)));
                dt.Columns.Add(new DataColumn("sted", typeof(string)));
                dt.Columns.Add(new DataColumn("utstyr_k", typeof(string)));
                dt.Columns.Add(new DataColumn("alt_k", typeof(string)));
                dt.Columns.Add(new DataColumn("viktig_k", typeof(string)));
                dt.Columns.Add(new DataColumn("kontref_k", typeof(string)));
                dt.Columns.Add(new DataColumn("konto", typeof(string)));
                dt.Columns.Add(new DataColumn("kostnadssted", typeof(string)));
                dt.Columns.Add(new DataColumn("url", typeof(string)));
                dt.Columns.Add(new DataColumn("individoppf", typeof(string)));
                dt.Columns.Add(new DataColumn("budsjett", typeof(string)));
                dt.Columns.Add(new DataColumn("fysiskutstyr", typeof(string)));
                dt.Columns.Add(new DataColumn("lev_k", typeof(string)));
                dt.Columns.Add(new DataColumn("ansv_pers", typeof(string)));
                dt.Columns.Add(new DataColumn("rcmstatus", typeof(string)));
                dt.Columns.Add(new DataColumn("diskont", typeof(double)));
                dt.Columns.Add(new DataColumn("anl_levetid", typeof(double)));
                dt.Columns.Add(new DataColumn("merk", typeof(string)));
                dt.Columns.Add(new DataColumn("opprettet_av", typeof(string)));
                // The three *_dato columns are DateTime here and are registered as "date"
                // parameters in the commands.
                dt.Columns.Add(new DataColumn("opprettet_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("endret_av", typeof(string)));
                dt.Columns.Add(new DataColumn("endret_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("godkjent", typeof(string)));
                dt.Columns.Add(new DataColumn("godkjent_av", typeof(string)));
                dt.Columns.Add(new DataColumn("godkjent_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("rcm_erfaring", typeof(string)));
                dt.Columns.Add(new DataColumn("rcm_anb", typeof(string)));
                dt.Columns.Add(new DataColumn("rcm_innf", typeof(string)));
                dt.Columns.Add(new DataColumn("rcm_spm", typeof(string)));
                dt.Columns.Add(new DataColumn("arbeidsgruppe", typeof(string)));
                dt.Columns.Add(new DataColumn("avd", typeof(string)));
                dt.Columns.Add(new DataColumn("eier", typeof(string)));
                dt.Columns.Add(new DataColumn("cadfile", typeof(string)));
                dt.Columns.Add(new DataColumn("status", typeof(string)));
                dt.Columns.Add(new DataColumn("antall", typeof(double)));
                dt.Columns.Add(new DataColumn("knr", typeof(string)));
                dt.Columns.Add(new DataColumn("areal", typeof(double)));
                dt.Columns.Add(new DataColumn("lengde", typeof(double)));
                dt.Columns.Add(new DataColumn("x_koord", typeof(double)));
                dt.Columns.Add(new DataColumn("y_koord", typeof(double)));
                dt.Columns.Add(new DataColumn("z_koord", typeof(double)));
                dt.Columns.Add(new DataColumn("enhet", typeof(string)));
                dt.Columns.Add(new DataColumn("pro_code", typeof(string)));
                dt.Columns.Add(new DataColumn("proground_code", typeof(string)));
                dt.Columns.Add(new DataColumn("proland_code", typeof(string)));
                dt.Columns.Add(new DataColumn("probld_code", typeof(string)));
                dt.Columns.Add(new DataColumn("probldfloor_code", typeof(string)));
                dt.Columns.Add(new DataColumn("probldflat_code", typeof(string)));
                dt.Columns.Add(new DataColumn("probldzone_code", typeof(string)));
                dt.Columns.Add(new DataColumn("probldrom_code", typeof(string)));
                dt.Columns.Add(new DataColumn("kvalitet", typeof(string)));
                dt.Columns.Add(new DataColumn("cad_object_handle", typeof(string)));
                dt.Columns.Add(new DataColumn("objgrp_code", typeof(string)));
                dt.Columns.Add(new DataColumn("objgrp_type", typeof(string)));
                dt.Columns.Add(new DataColumn("external_maint_flag", typeof(string)));
                dt.Columns.Add(new DataColumn("std_vedl", typeof(string)));
                dt.Columns.Add(new DataColumn("taskproc_code", typeof(string)));
                dt.Columns.Add(new DataColumn("rehab_aar", typeof(int)));
                dt.Columns.Add(new DataColumn("idrift_aar", typeof(int)));
                dt.Columns.Add(new DataColumn("anskaff_aar", typeof(int)));
                dt.Columns.Add(new DataColumn("fm_fsdraw_id", typeof(int)));
                dt.Columns.Add(new DataColumn("fire_fsdraw_id", typeof(int)));
                dt.Columns.Add(new DataColumn("bim_model_id", typeof(int)));
                // timestamp is kept as a string to match its varchar2(30) parameter, so it can be
                // compared as-is in the update's where clause.
                dt.Columns.Add(new DataColumn("timestamp", typeof(string)));
                // ind_obj exists only in this in-memory table. It is not in the select, insert or
                // update, so it is never read from or written to "utstyr".
                dt.Columns.Add(new DataColumn("ind_obj", typeof(int)));
            }
            catch (Exception)
            {
                dt = null;
            }
            return dt;
        }

        /// <summary>
        /// Checks delete or write rights for each changed row in the table. A missing or empty
        /// table gives false.
        /// </summary>
        public static bool CheckPriv(DatabaseHandler conn, DataSet ds, string s_tablename)
        {
            bool retval = false;
            try
            {
                if (ds.Tables[s_tablename] != null && ds.Tables[s_tablename].Rows.Count > 0)
                {
                    // Each row overwrites retval, so the result is the outcome for the last row
                    // visited.
                    foreach (DataRow dr in ds.Tables[s_tablename].Rows)
                    {
                        if (dr.RowState == DataRowState.Deleted)
                        {
                            string s_objid = dr["objid", DataRowVersion.Original].ToString();
                            string s_cat = "";
                            if (s_tablename == "utstyr")
                            {
                                // Only the "utstyr" table carries kategori itself. Other tables
                                // look up the category from the equipment id.
                                s_cat = dr["kategori", DataRowVersion.Original].ToString();
                            }
                            else
                            {
                                s_cat = cEquipment.GetEquipCategory(conn, s_objid);
                            }
                            retval = cEquipment.CheckEquipPriv(conn, s_objid, s_cat, "Slett");
                        }
                        else if (dr.RowState == DataRowState.Modified)
                        {
                            string s_objid = dr["objid"].ToString();
                            string s_cat = "";
                            if (s_tablename == "utstyr")
                            {
                                s_cat = dr["kategori"].ToString();
                            }
                            else
                            {
                                s_cat = cEquipment.GetEquipCategory(conn, s_objid);
                            }
                            retval = cEquipment.CheckEquipPriv(conn, s_objid, s_cat, "Skriv");
                        }
                        else if (dr.RowState == DataRowState.Added)
                        {
                            string s_objid = dr["objid"].ToString();
                            string s_cat = "";
                            if (s_tablename == "utstyr")
                            {
                                s_cat = dr["kategori"].ToString();
                                // A new equipment row has no usable id yet, so the right to write
                                // is checked on its parent.
                                s_objid = dr["parent_objid"].ToString();
                            }
                            else
                            {
                                s_cat = cEquipment.GetEquipCategory(conn, s_objid);
                            }
                            retval = cEquipment.CheckEquipPriv(conn, s_objid, s_cat, "Skriv");
                        }
                        else
                        {
                            //Table is not added, modified or deleted
                            retval = true;
                        }
                    }
                }

            } catch (Exception e)
            {
                // Errors are shown to the user, and whatever retval held at that point is
                // returned.
                cUserMessage.ShowMessage(e.Message); 
            }

            return retval;
        }

        /// <summary>
        /// Returns true when the user may perform s_priv ("Slett", "Skriv" or "Les") on the
        /// equipment. Any error gives false.
        /// </summary>
        private static bool CheckEquipPriv(DatabaseHandler conn, string s_objid, string s_cat, string s_priv)
        {
            string retval = "OK";
            bool b_okpriv = false;

            try
            {
                // The database owner, categories other than "U", and empty or "0" ids bypass the
                // area check.
                if (cStartData.JTUser.ToLower() == cStartData.DBOwner.ToLower() || s_cat != "U" || s_objid.Length == 0 || s_objid == "0")
                {
                    // JT Owner; always OK
                    b_okpriv = true;
                    return true; 
                }

                long n_objid;
                // The id is parsed to a number before it is concatenated, so only digits reach the
                // SQL text.
                if (s_objid.Length > 0 && long.TryParse(s_objid, NumberStyles.Integer, CultureInfo.InvariantCulture, out n_objid)) {
                    // A row passes if it is linked to any project, building, land or ground code,
                    // or else if it meets the user's area filter for the requested right.
                    string sql = "select 1 from utstyr where objid = " + n_objid.ToString(CultureInfo.InvariantCulture) + " and ((probld_code is not null or pro_code is not null or proland_code is not null or proground_code is not null) or ( ";
                    // The area filters are SQL fragments from cStartData. Another s_priv value
                    // leaves the brackets unclosed, the query fails, and the result is false.
                    if (s_priv == "Slett")
                    {
                        sql += cStartData.ValidAreasDelete + "))";
                    } 
                    else if (s_priv == "Skriv") 
                    {
                        sql += cStartData.ValidAreasWrite + "))";
                    }
                    else if (s_priv == "Les")
                    {
                        sql += cStartData.ValidAreasRead + "))";
                    }

                    DataSet privds = new DataSet();
                    retval = conn.GetDataSet(privds, "utstyr", sql);
                    if (retval != "OK")
                    {
                        throw new DatabaseException(retval);
                    }

                    if (privds.Tables["utstyr"] != null && privds.Tables["utstyr"].Rows.Count > 0)
                    {
                        //Found a match, user is allowed to update 
                        b_okpriv = true;
                    }
                }
                
            } catch (DatabaseException e)
            {
                retval = e.DatabaseMessage;
            } catch (Exception e) {
                retval = e.Message;
            }
            return b_okpriv;
        }

        /// <summary>
        /// Returns category for node
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_nodecode"></param>
        /// <returns></returns>
        public static string GetEquipCategory(DatabaseHandler conn, string s_nodecode)
        {
            string s_msg = "OK";
            string s_return = "";
            try
            {
                // An empty code returns "" without a query. A null code goes to the general
                // exception handler and also returns "".
                if (s_nodecode.Length > 0)
                {
                    s_msg = conn.GetText("select kategori from utstyr where objid = " + SqlObjectId(s_nodecode),
                                         ref s_return);
                    if (s_msg != "OK")
                    {
                        throw new DatabaseException(s_msg);
                    }
                }
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {
            }
            return s_return;
        }

        /// <summary>
        /// Return parent of node
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_nodecode"></param>
        /// <returns></returns>
        public static string GetParent(DatabaseHandler conn, string s_nodecode)
        {
            string s_msg = "OK";
            int i_return = 0;
            try
            {
                s_msg = conn.GetInteger("select parent_objid from utstyr where " + 
                                        "objid = " + SqlObjectId(s_nodecode), 
                                        ref i_return);
                if (s_msg != "OK")
                {
                    throw new DatabaseException(s_msg);
                }
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {
            }
            return i_return.ToString();
        }

        /// <summary>
        /// Returns an object id as integer text for use in an SQL statement
        /// </summary>
        /// <param name="s_objid"></param>
        /// <returns></returns>
        private static string SqlObjectId(string s_objid)
        {
            // Converting to an int means only digits reach the concatenated SQL. Non-numeric text
            // throws FormatException, and null gives "0".
            return Convert.ToInt32(s_objid).ToString();
        }

        /// <summary>
        /// Looks up the building model id for a tree node. IFC post and account nodes take it from
        /// their root node. Other categories, or ids that are not numeric, give "".
        /// </summary>
        public static string GetBimModelID(cNodeType jtnode)
        {
            string s_modelid = "";
            long n_objid;
            if (jtnode.ObjectCategory == "BIM_PROBLD")
            {
                s_modelid = FDVLib.HelpClasses.GetDBText("select to_char(bim_model_id) from probld where probld_code = '" + SqlQuote(Convert.ToString(jtnode.NodeCode)) + "'").ToString();
            }
            else if (jtnode.ObjectCategory == "BIM_U")
            {
                if (long.TryParse(Convert.ToString(jtnode.NodeCode), NumberStyles.Integer, CultureInfo.InvariantCulture, out n_objid))
                {
                    s_modelid = FDVLib.HelpClasses.GetDBText("select to_char(bim_model_id) from utstyr where objid = " + n_objid.ToString(CultureInfo.InvariantCulture)).ToString();
                }
            }
            else if (jtnode.ObjectCategory == "BIM_IFCPost" || jtnode.ObjectCategory == "BIM_IFCKonto")
            {
                if (jtnode.RootNode != null && jtnode.RootNode.ObjectCategory == "BIM_PROBLD")
                {
                    s_modelid = FDVLib.HelpClasses.GetDBText("select to_char(bim_model_id) from probld where probld_code = '" + SqlQuote(Convert.ToString(jtnode.RootNode.NodeCode)) + "'").ToString();
                }
                else if (jtnode.RootNode != null && jtnode.RootNode.ObjectCategory == "BIM_U")
                {
                    if (long.TryParse(Convert.ToString(jtnode.RootNode.NodeCode), NumberStyles.Integer, CultureInfo.InvariantCulture, out n_objid))
                    {
                        s_modelid = FDVLib.HelpClasses.GetDBText("select to_char(bim_model_id) from utstyr where objid = " + n_objid.ToString(CultureInfo.InvariantCulture)).ToString();
                    }
                }
            }
            return s_modelid;
        }

        /// <summary>
        /// Doubles single quotes for use inside a quoted SQL literal. Null becomes "".
        /// </summary>
        private static string SqlQuote(string s_value)
        {
            return s_value == null ? "" : s_value.Replace("'", "''");
        }

        /// <summary>
        /// Display list that shows names in place of codes. nvl(...,'.') makes a null key match a
        /// null key at each level, and min picks a single text if several rows match.
        /// </summary>
        public static string s_viewequip =
          //select that loops up names codes instead of codes
          "select decode(u.kategori,'UTEOBJ','LegoPieceSmall','YellowF') foldericon, u.kategori isykategori, u.objid isykode, u.objid, u.image_id, " +
          "decode(u.pro_code, null, null, (select name from pro where pro_code = u.pro_code)) as pro_code, " +
          "decode(u.probld_code, null, null, (select name from probld where probld_code = u.probld_code)) as probld_code, " +
          "decode(u.probldfloor_code, null, null, (select description from probldfloor where probld_code = u.probld_code and probldfloor_code = u.probldfloor_code)) as probldfloor_code, " +
          "decode(u.probldrom_code, null, null, (select description from probldrom where probld_code = u.probld_code and probldrom_code = u.probldrom_code)) as probldrom_code, " +
          "decode(u.probldflat_code, null, null, (select name from probldflat where probld_code = u.probld_code and probldflat_code = u.probldflat_code)) as probldflat_code, " +
          "decode(u.probldzone_code, null, null, (select description from probldzone where probld_code = u.probld_code and probldzone_code = u.probldzone_code)) as probldzone_code, " +
          "decode(u.proground_code, null, null, (select name from proground where proground_code = u.proground_code)) as proground_code, " +
          "decode(u.proland_code, null, null, (select description from proland where proland_code = u.proland_code)) as proland_code, " +
          "decode(nvl(u.k1,'.'), '.', null, (select min(k1 || ' - ' || navn) from utstyr where kategori = 'U' and nivaa = 1 and nvl(k1,'.') = nvl(u.k1,'.'))) as k1, " +
          "decode(nvl(u.k2,'.'), '.', null, (select min(k2 || ' - ' || navn) from utstyr where kategori = 'U' and nivaa = 2 and nvl(k1,'.') = nvl(u.k1,'.') and nvl(k2,'.') = nvl(u.k2,'.'))) as k2, " +
          "decode(nvl(u.k3,'.'), '.', null, (select min(k3 || ' - ' || navn) from utstyr where kategori = 'U' and nivaa = 3 and nvl(k1,'.') = nvl(u.k1,'.') and nvl(k2,'.') = nvl(u.k2,'.') and nvl(k3,'.') = nvl(u.k3,'.'))) as k3, " +
          "decode(nvl(u.k4,'.'), '.', null, (select min(k4 || ' - ' || navn) from utstyr where kategori = 'U' and nivaa = 4 and nvl(k1,'.') = nvl(u.k1,'.') and nvl(k2,'.') = nvl(u.k2,'.') and nvl(k3,'.') = nvl(u.k3,'.') and nvl(k4,'.') = nvl(u.k4,'.'))) as k4, " +
          "decode(nvl(u.k5,'.'), '.', null, (select min(k5 || ' - ' || navn) from utstyr where kategori = 'U' and nivaa = 5 and nvl(k1,'.') = nvl(u.k1,'.') and nvl(k2,'.') = nvl(u.k2,'.') and nvl(k3,'.') = nvl(u.k3,'.') and nvl(k4,'.') = nvl(u.k4,'.') and nvl(k5,'.') = nvl(u.k5,'.'))) as k5, " +
          "decode(nvl(u.k6,'.'), '.', null, (select min(k6 || ' - ' || navn) from utstyr where kategori = 'U' and nivaa = 6 and nvl(k1,'.') = nvl(u.k1,'.') and nvl(k2,'.') = nvl(u.k2,'.') and nvl(k3,'.') = nvl(u.k3,'.') and nvl(k4,'.') = nvl(u.k4,'.') and nvl(k5,'.') = nvl(u.k5,'.') and nvl(k6,'.') = nvl(u.k6,'.'))) as k6, " +
          "decode(nvl(u.k7,'.'), '.', null, (select min(k7 || ' - ' || navn) from utstyr where kategori = 'U' and nivaa = 7 and nvl(k1,'.') = nvl(u.k1,'.') and nvl(k2,'.') = nvl(u.k2,'.') and nvl(k3,'.') = nvl(u.k3,'.') and nvl(k4,'.') = nvl(u.k4,'.') and nvl(k5,'.') = nvl(u.k5,'.') and nvl(k6,'.') = nvl(u.k6,'.') and nvl(k7,'.') = nvl(u.k7,'.'))) as k7, " +
          "decode(nvl(u.k8,'.'), '.', null, (select min(k8 || ' - ' || navn) from utstyr where kategori = 'U' and nivaa = 8 and nvl(k1,'.') = nvl(u.k1,'.') and nvl(k2,'.') = nvl(u.k2,'.') and nvl(k3,'.') = nvl(u.k3,'.') and nvl(k4,'.') = nvl(u.k4,'.') and nvl(k5,'.') = nvl(u.k5,'.') and nvl(k6,'.') = nvl(u.k6,'.') and nvl(k7,'.') = nvl(u.k7,'.') and nvl(k8,'.') = nvl(u.k8,'.'))) as k8, " +
          "decode(nvl(u.k9,'.'), '.', null, (select min(k9 || ' - ' || navn) from utstyr where kategori = 'U' and nivaa = 9 and nvl(k1,'.') = nvl(u.k1,'.') and nvl(k2,'.') = nvl(u.k2,'.') and nvl(k3,'.') = nvl(u.k3,'.') and nvl(k4,'.') = nvl(u.k4,'.') and nvl(k5,'.') = nvl(u.k5,'.') and nvl(k6,'.') = nvl(u.k6,'.') and nvl(k7,'.') = nvl(u.k7,'.') and nvl(k8,'.') = nvl(u.k8,'.') and nvl(k9,'.') = nvl(u.k9,'.'))) as k9, " +
          "decode(nvl(u.k10,'.'), '.', null, (select min(k10 || ' - ' || navn) from utstyr where kategori = 'U' and nivaa = 10 and nvl(k1,'.') = nvl(u.k1,'.') and nvl(k2,'.') = nvl(u.k2,'.') and nvl(k3,'.') = nvl(u.k3,'.') and nvl(k4,'.') = nvl(u.k4,'.') and nvl(k5,'.') = nvl(u.k5,'.') and nvl(k6,'.') = nvl(u.k6,'.') and nvl(k7,'.') = nvl(u.k7,'.') and nvl(k8,'.') = nvl(u.k8,'.') and nvl(k9,'.') = nvl(u.k9,'.') and nvl(k10,'.') = nvl(u.k10,'.'))) as k10, " +
          "u.navn, u.driftsmerk, " +
          "case when exists (select 1 from t243individ where funksjon_objectid = u.objid) then (select ut1.beskrivelse_lang from t77utstyr_type ut1,t243individ ind1 where ut1.kategori = 'C' and ut1.utstyr_k = ind1.utstyr_k and ind1.funksjon_objectid = u.objid) " +
          "when u.utstyr_k is not null then (select ut1.beskrivelse_lang from t77utstyr_type ut1 where ut1.kategori = u.kategori and ut1.utstyr_k = u.utstyr_k) " +
          "when u.objgrp_code is not null and u.objgrp_type is null then (select nvl(o.description_lang,description) from objgrp o where o.objgrp_code = u.objgrp_code) " +
          "when u.objgrp_code is not null and u.objgrp_type is not null then (select nvl(o.description_lang,description) from objgrptype o where o.objgrp_code = u.objgrp_code and o.objgrp_type = u.objgrp_type) " +
          "else (select h.ledetekst_lang from t200obj_hier h where h.kategori = u.kategori and h.nivaa = u.nivaa) end as utstyr_k, " +
          "u.endret_dato, u.endret_av, i.fabrikat, i.type_bet, i.serienr, " +
          "i.fabr_aar, i.inst_aar, i.levetid, (select levnavn from t33leverandor where lev_k = u.lev_k) as leverandor, " +
          "u.sted, (select beskrivelse_lang from t259utstyrseier where kode = u.eier) as eier, u.alt_k " +
          "from utstyr u, t243individ i where u.objid = i.funksjon_objectid(+) and u.pro_code = 'ISYPARENTCODES'";

        /// <summary>
        /// Static initializers run in textual order, so this must stay above equipmentsql, which
        /// reads it. Both are fixed when the type is first used.
        /// </summary>
        private static bool showutsname = cStartData.UseCodeAndName != "1";

        /// <summary>
        /// Adds thumbnail images or a folder icon depending on UseImagesInList. Name columns get a
        /// _n suffix so they sit beside the code columns from utstyr.*, and the left join keeps
        /// equipment that has no individual row.
        /// </summary>
        public static string equipmentsql =
        "select " + (cStartData.UseImagesInList ? "case when nvl(utstyr.image_id, 0) <> 0 then (select data from image_thb where image = utstyr.image_id) else (select data_thb from def_images where im_id = 1) end utstyrbilde_image, " : "case when utstyr.kategori = 'UTEOBJ' then 'LegoPieceSmall' else 'YellowF' end foldericon, ") + "utstyr.kategori isykategori, utstyr.objid isykode, utstyr.*, " +
        (showutsname ?
        //select that loops up names codes instead of codes
               "case when utstyr.pro_code = null then null else (select name from pro where pro_code = utstyr.pro_code) end as pro_code_n, " +
               "case when utstyr.probld_code = null then null else (select name from probld where probld_code = utstyr.probld_code) end as probld_code_n, " +
               "case when utstyr.probldfloor_code = null then null else (select description from probldfloor where probld_code = utstyr.probld_code and probldfloor_code = utstyr.probldfloor_code) end as probldfloor_code_n, " +
               "case when utstyr.probldrom_code = null then null else (select description from probldrom where probld_code = utstyr.probld_code and probldrom_code = utstyr.probldrom_code) end as probldrom_code_n, " +
               "case when utstyr.probldflat_code = null then null else (select name from probldflat where probld_code = utstyr.probld_code and probldflat_code = utstyr.probldflat_code) end as probldflat_code_n, " +
               "case when utstyr.probldzone_code = null then null else (select description from probldzone where probld_code = utstyr.probld_code and probldzone_code = utstyr.probldzone_code) end as probldzone_code_n, " +
               "case when utstyr.proground_code = null then null else (select name from proground where proground_code = utstyr.proground_code) end as proground_code_n, " +
               "case when utstyr.proland_code = null then null else (select description from proland where proland_code = utstyr.proland_code) end as proland_code_n, " +
               "(select replacetextnavn1 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 1 and h.k1 = uts.k1 and uts.objid = utstyr.objid) as k1_n, " +
               "(select replacetextnavn2 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 2 and h.k1 = uts.k1 and h.k2 = uts.k2 and uts.objid = utstyr.objid) as k2_n, " +
               "(select replacetextnavn3 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 3 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and uts.objid = utstyr.objid) as k3_n, " +
               "(select replacetextnavn4 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 4 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and uts.objid = utstyr.objid) as k4_n, " +
               "(select replacetextnavn5 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 5 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and uts.objid = utstyr.objid) as k5_n, " +
               "(select replacetextnavn6 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 6 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and uts.objid = utstyr.objid) as k6_n, " +
               "(select replacetextnavn7 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 7 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and uts.objid = utstyr.objid) as k7_n, " +
               "(select replacetextnavn8 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 8 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and uts.objid = utstyr.objid) as k8_n, " +
               "(select replacetextnavn9 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 9 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and uts.objid = utstyr.objid) as k9_n, " +
               "(select replacetextnavnA from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 10 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and h.k10 = uts.k10 and uts.objid = utstyr.objid) as k10_n, " :

        //Original select
               "utstyr.pro_code pro_code_n, utstyr.probld_code probld_code_n, utstyr.probldfloor_code probldfloor_code_n, utstyr.probldrom_code probldrom_code_n, utstyr.probldflat_code probldflat_code_n, utstyr.probldzone_code probldzone_code_n, " +
               "utstyr.proground_code proground_code_n, utstyr.proland_code proland_code_n," +
               "utstyr.k1 k1_n, utstyr.k2 k2_n, utstyr.k3 k3_n, utstyr.k4 k4_n, utstyr.k5 k5_n, utstyr.k6 k6_n, utstyr.k7 k7_n, utstyr.k8 k8_n, utstyr.k9 k9_n, utstyr.k10 k10_n, ") +
               "case when exists (select 1 from t243individ where funksjon_objectid = utstyr.objid) then (select ut1.beskrivelse_lang from t77utstyr_type ut1,t243individ ind1 where ut1.kategori = 'C' and ut1.utstyr_k = ind1.utstyr_k and ind1.funksjon_objectid = utstyr.objid) " +
               "when utstyr.utstyr_k is not null then (select ut1.beskrivelse_lang from t77utstyr_type ut1 where ut1.kategori = utstyr.kategori and ut1.utstyr_k = utstyr.utstyr_k) " +
               "when utstyr.objgrp_code is not null and utstyr.objgrp_type is null then (select nvl(o.description_lang,description) from objgrp o where o.objgrp_code = utstyr.objgrp_code) " +
               "when utstyr.objgrp_code is not null and utstyr.objgrp_type is not null then (select nvl(o.description_lang,description) from objgrptype o where o.objgrp_code = utstyr.objgrp_code and o.objgrp_type = utstyr.objgrp_type) " +
               "else (select h.ledetekst_lang from t200obj_hier h where h.kategori = utstyr.kategori and h.nivaa = utstyr.nivaa) end as utstyr_k_n, t243individ.fabrikat, t243individ.type_bet, t243individ.serienr" +
               ", t243individ.fabr_aar, t243individ.inst_aar, t243individ.levetid, (select levnavn from t33leverandor where lev_k = utstyr.lev_k) as leverandor" +
               ", (select beskrivelse_lang from t259utstyrseier where kode = utstyr.eier) as eier_n " +
               "from utstyr left join t243individ on utstyr.objid = t243individ.funksjon_objectid";

        /// <summary>
        /// Fills a new equipment row in place: fresh objid, parent and category, all ten codes
        /// reset to ".", and for child categories the parent's codes and a level one below it.
        /// ilevel is both read and written; the caller's value is kept when the parent row is not
        /// found and no EBL rule applies.
        /// </summary>
        public static void SetNewEquipValues(DatabaseHandler activeconn, DataRow equipmentrow, string sParent, string scat, string svar, ref int ilevel)
        {
            int jid = 0;
            string sreturn = "OK";
            try
            {
                sreturn = activeconn.NextObjectId(ref jid);
                if (sreturn != "OK")
                {
                    throw new DatabaseException(sreturn);
                }

                equipmentrow["objid"] = jid;
                equipmentrow["parent_objid"] = sParent;
                equipmentrow["kategori"] = scat;

                // "." marks an unused code level; CheckCodeForLevel treats "." like an empty
                // string when finding the deepest level.
                equipmentrow["k1"] = ".";
                equipmentrow["k2"] = ".";
                equipmentrow["k3"] = ".";
                equipmentrow["k4"] = ".";
                equipmentrow["k5"] = ".";
                equipmentrow["k6"] = ".";
                equipmentrow["k7"] = ".";
                equipmentrow["k8"] = ".";
                equipmentrow["k9"] = ".";
                equipmentrow["k10"] = ".";

                // Only these categories inherit codes from a parent; parent "0" means no parent,
                // so no lookup is made.
                if (sParent != "0" && (scat == "U" || scat == "R" || scat == "K" || scat == "BOK" || scat == "ADM" || scat == "EIENDOM" || scat == "MASTERB"))
                {
                    DataSet ds_parent = new DataSet();
                    string s_sql;
                    try
                    {
                        s_sql = "";
                        s_sql = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, nivaa, utstyr_k from utstyr where objid = " + SqlObjectId(sParent);
                        sreturn = activeconn.GetDataSet(ds_parent, "utstyr", s_sql);
                        if (sreturn != "OK")
                        {
                            throw new DatabaseException(sreturn);
                        }
                        if (ds_parent.Tables["utstyr"].Rows.Count > 0)
                        {
                            int nparent_objectlev = Convert.ToInt32(ds_parent.Tables["utstyr"].Rows[0]["nivaa"].ToString());
                            ilevel = nparent_objectlev + 1;
                            // Categories R and K are never placed above level 3, because their own
                            // objid is written into k3 below.
                            if ((scat == "R" || scat == "K") && ilevel < 3)
                                ilevel = 3;

                            // Under the EBL code plan the variant fixes the level relative to
                            // NoOfEquipLevels, overriding the parent-based level; e.g. 10 levels
                            // gives AREA 5 and GROUP 6.
                            if (cStartData.CodePlanName == "EBL")
                            {
                                if (svar == "AREA")
                                {
                                    ilevel = cStartData.NoOfEquipLevels - 5;
                                }
                                else if (svar == "GROUP")
                                {
                                    ilevel = cStartData.NoOfEquipLevels - 4;
                                }
                            }

                            // Copies only the parent's filled levels k1..k(parent level); deeper
                            // levels keep ".", leaving the new item's own level to be filled in by
                            // the user.
                            for (int i = 1; i <= nparent_objectlev; i++)
                            {
                                equipmentrow["k" + i.ToString()] = ds_parent.Tables["utstyr"].Rows[0]["k" + i.ToString()].ToString();
                            }

                        }
                        else
                        {
                            // Parent id given but no row found: only an EBL AREA gets a level
                            // here; otherwise ilevel keeps its incoming value.
                            if (Convert.ToInt32(sParent) > 0)
                            {
                                if (cStartData.CodePlanName == "EBL")
                                {
                                    if (svar == "AREA")
                                    {
                                        ilevel = cStartData.NoOfEquipLevels - 5;
                                    }
                                }
                            }
                        }

                        // R and K use their own new objid as the level-3 code, overwriting any k3
                        // copied from the parent.
                        if ((scat == "R" || scat == "K") && ilevel > 2)
                            equipmentrow["k3"] = jid.ToString();

                    }
                    catch (DatabaseException dbex)
                    {
                        cUserMessage.ShowMessage(dbex.DatabaseMessage);
                        // A failed parent lookup falls back to level 1 so the row still gets a
                        // usable nivaa.
                        ilevel = 1;
                    }

                }

                // Reached after an inner failure too, but skipped if the objid fetch fails,
                // leaving nivaa unset.
                equipmentrow["nivaa"] = ilevel;
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
        }

		public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, ArrayList qry_list, string scat)
		{
			string s_result = "OK";

			try
			{
				string s_where = cObject.BuildAdvancedSearchWhere(qry_list, scat, "EQUIP");
				if (s_where.Length > 0)
				{
					s_where = "(user = '" + cStartData.DBOwner.ToUpper() + "' or nvl(utstyr.status,'A') <> 'P') and utstyr.kategori = '" + scat + "' and " + s_where;
				}
				else
				{
					s_where = "(user = '" + cStartData.DBOwner.ToUpper() + "' or nvl(utstyr.status,'A') <> 'P') and utstyr.kategori = '" + scat + "'";
				}
				string s_query = cJTGetDataLists.ReplaceCodeAndName(equipmentsql) + " where 1 = 1 ";
				string s_myqry = cFunctions.AddWhereAnd(s_query.Replace(
					"from utstyr left join t243individ", ", utstyr.objid as objectid, utstyr.utstyr_k as searchtype, utstyr.endret_dato as searchdato, '" + scat + "' as searchkategori from utstyr left join t243individ"),
					s_where);
				s_myqry = cJTGetDataLists.ReplaceSQLText(conn, s_myqry, "", "", "", null);
				s_result = conn.GetDataSet(ds, "utstyr", s_myqry);
				if (s_result != "OK")
				{
					throw new DatabaseException(s_result);
				}
			}
			catch(DatabaseException dbex)
			{
				s_result = dbex.DatabaseMessage;
			}
			return s_result;
		}

		public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
		{
			string s_result = "OK";
			try
			{
				if (s_value.Length > 0)
				{
					string s_where = cObject.BuildSimpleSearchWhere(s_value, usr_qry, "EQUIP");
					if (s_where.Length > 0)
					{
						string s_kategori = usr_qry.ObjectCategory;
						s_where = "(user = '" + cStartData.DBOwner.ToUpper() + "' or nvl(utstyr.status,'A') <> 'P') and utstyr.kategori = '" + s_kategori + "' and " + s_where;
						string s_query = cJTGetDataLists.ReplaceCodeAndName(equipmentsql) + " where 1 = 1 ";
						string s_myqry = cFunctions.AddWhereAnd(s_query.Replace(
							"from utstyr left join t243individ", ", utstyr.objid as objectid, utstyr.utstyr_k as searchtype, utstyr.endret_dato as searchdato, '" + s_kategori + "' as searchkategori from utstyr left join t243individ"),
							s_where);
						s_myqry = cJTGetDataLists.ReplaceSQLText(conn, s_myqry, "", "", "", null);
						s_result = conn.GetDataSet(ds, "utstyr", s_myqry);
						if (s_result != "OK")
						{
							throw new DatabaseException(s_result);
						}
					}
				}
			}
			catch(DatabaseException dbex)
			{
				cUserMessage.ShowMessage(dbex.DatabaseMessage);
			}
			return s_result;
		}

        /// <summary>
        /// Saves every added, modified or deleted row of the list's "utstyr" table one by one, as
        /// the older version's list save does: the columns the list edits are written to the
        /// equipment (utstyr_k and lev_k excepted) or to its individual (t243individ), a new row of
        /// category s_cat gets a new objid, and its level and parent follow from its codes (the
        /// equipment one level up with the same codes; none gives EQUIPPARENTNEEDED); the
        /// individual is saved too (under the EBL code plan only below the group level). The
        /// columns the list shows as updated are copied back from the saved rows. Returns "OK" or
        /// the error text, and rolls back the connection on the first failure.
        /// </summary>
        public static string SaveEquipmentList(DatabaseHandler activeconn, ref DataSet ds, string s_cat)
        {
            string retval = "OK";
            try
            {
                DataTable dt = ds.Tables["utstyr"].GetChanges();
                for (int i = 0; dt != null && i < dt.Rows.Count; i++)
                {
                    DataRow dr = dt.Rows[i];
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        int i_rows = 0;
                        object o_objid = cFunctions.ObjectIdToInt(dr["objid", DataRowVersion.Original]);
                        activeconn.NewDeleteCommand("delete from t243individ where funksjon_objectid = ?");
                        activeconn.NewParameterValue("Delete", "funksjon_objectid", "int", 0, o_objid);
                        retval = activeconn.ExecuteDeleteSQL(ref i_rows);
                        if (retval == "OK")
                        {
                            activeconn.NewDeleteCommand("delete from utstyr where objid = ?");
                            activeconn.NewParameterValue("Delete", "objid", "int", 0, o_objid);
                            retval = activeconn.ExecuteDeleteSQL(ref i_rows);
                        }
                        if (retval != "OK")
                            throw new DatabaseException(retval);
                        continue;
                    }

                    DataTable equipmenttab = EquipmentTable();
                    string s_eqobjid;
                    if (dr.RowState == DataRowState.Added)
                    {
                        int i_level = 0;
                        DataRow dr_new = equipmenttab.NewRow();
                        SetNewEquipValues(activeconn, dr_new, "0", s_cat, null, ref i_level);
                        equipmenttab.Rows.Add(dr_new);
                        s_eqobjid = cFunctions.ObjectIdToString(dr_new["objid"]);
                    }
                    else
                    {
                        s_eqobjid = cFunctions.ObjectIdToString(dr["objid"]);
                        retval = activeconn.GetDataTable(equipmenttab, EquipmentSelect + " where objid = " + SqlObjectId(s_eqobjid));
                        if (retval != "OK")
                            throw new DatabaseException(retval);
                        if (equipmenttab.Rows.Count == 0)
                            continue;
                        equipmenttab.AcceptChanges();
                    }

                    cIndividual ind = new cIndividual(activeconn);
                    if (dr.RowState == DataRowState.Modified)
                        ind.GetData(s_eqobjid, true);
                    else
                        ind.NewObject("0", "C", null);
                    DataTable indtab = ind.DSObject.Tables["t243individ"].Rows.Count > 0 ? ind.DSObject.Tables["t243individ"] : null;

                    // Write user updated/added fields from the list before save
                    CopyListColumns(dt, dr, equipmenttab.Rows[0], indtab, false);

                    DataRow drow = equipmenttab.Rows[0];
                    if (dr.RowState == DataRowState.Added && drow["kategori"].ToString() == "U")
                    {
                        int i_level = CodeLevel(drow);
                        drow["nivaa"] = i_level;
                        if (i_level > 1)
                        {
                            string s_parentwhere = "select objid from utstyr where kategori = 'U' and nivaa = ?";
                            for (int k = 1; k < i_level; k++)
                                s_parentwhere += " and k" + k.ToString() + " = ?";
                            activeconn.NewSelectCommand(s_parentwhere);
                            activeconn.NewParameterValue("Select", "nivaa", "int", 0, i_level - 1);
                            for (int k = 1; k < i_level; k++)
                                activeconn.NewParameterValue("Select", "k" + k.ToString(), "varchar2", 255, drow["k" + k.ToString()].ToString());
                            DataSet ds_parent = new DataSet();
                            retval = activeconn.GetDataSetForSelectCommand(ds_parent, "utstyr");
                            if (retval != "OK")
                                throw new DatabaseException(retval);
                            if (ds_parent.Tables["utstyr"].Rows.Count == 0)
                                throw new DatabaseException(cJTApplicationText.GetUserMessage("EQUIPPARENTNEEDED"));
                            drow["parent_objid"] = ds_parent.Tables["utstyr"].Rows[0]["objid"];
                        }
                    }
                    retval = cJob.SaveTable(activeconn, equipmenttab, "objid");
                    if (retval != "OK")
                        throw new DatabaseException(retval);

                    //Last save individ, only valid for objects below the group level under EBL
                    int i_objlevel = drow["nivaa"] == DBNull.Value ? 0 : Convert.ToInt32(drow["nivaa"]);
                    if (indtab != null && (cStartData.CodePlanName != "EBL" || i_objlevel > cStartData.NoOfEquipLevels - 4))
                    {
                        if (dr.RowState == DataRowState.Added)
                            indtab.Rows[0]["funksjon_objectid"] = drow["objid"];
                        retval = ind.Save();
                        if (retval != "OK")
                            throw new DatabaseException(retval);
                    }

                    // Hit back updated/added fields from the saved rows
                    CopyListColumns(dt, dr, drow, indtab, true);
                }
            }
            catch (DatabaseException e)
            {
                activeconn.Rollback();
                retval = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                activeconn.Rollback();
                retval = e.Message;
            }
            return retval;
        }

        /// <summary>
        /// Copies the list's columns that are edit columns (b_back false: list row to equipment or
        /// individual row) or update columns (b_back true: back to the list row). A column of both
        /// goes to the equipment; utstyr_k and lev_k never go through the equipment.
        /// </summary>
        private static void CopyListColumns(DataTable dt, DataRow dr, DataRow dr_equip, DataTable indtab, bool b_back)
        {
            foreach (DataColumn dc in dt.Columns)
            {
                string sColName = dc.ColumnName;
                if (!cFunctions.ListColumnEditUpdate("utstyr", sColName, b_back))
                    continue;
                DataRow dr_target = null;
                if (dr_equip.Table.Columns.Contains(sColName) && sColName.ToLower() != "utstyr_k" && sColName.ToLower() != "lev_k")
                    dr_target = dr_equip;
                else if (indtab != null && indtab.Columns.Contains(sColName))
                    dr_target = indtab.Rows[0];
                if (dr_target == null)
                    continue;
                if (b_back)
                    dr[sColName] = dr_target[sColName];
                else
                    dr_target[sColName] = dr[sColName];
            }
        }

        /// <summary>
        /// The level an equipment row's codes give: the deepest of k1..k10 that holds a code
        /// ("." and empty are unused levels).
        /// </summary>
        public static int CodeLevel(DataRow drow)
        {
            for (int i = 10; i > 0; i--)
            {
                string s_code = drow["k" + i.ToString()].ToString();
                if (s_code.Length > 0 && s_code != ".")
                    return i;
            }
            return 0;
        }

        /// <summary>
        /// Moves the equipment s_oldobj under the equipment s_newobj, one level below it.
        /// </summary>
        public static string MoveEquipment(DatabaseHandler conn, string s_newobj, string s_oldobj)
        {
            string s_ret = "OK";
            try
            {
                int i_level = 0;
                s_ret = conn.GetInteger("select nvl(max(nivaa), 0) from utstyr where objid = " + SqlObjectId(s_newobj), ref i_level);
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
                int i_rows = 0;
                conn.NewUpdateCommand("update utstyr set parent_objid = ?, nivaa = ? where objid = ?");
                conn.NewParameterValue("Update", "parent_objid", "int", 0, Convert.ToInt32(SqlObjectId(s_newobj)));
                conn.NewParameterValue("Update", "nivaa", "int", 0, i_level + 1);
                conn.NewParameterValue("Update", "objid", "int", 0, Convert.ToInt32(SqlObjectId(s_oldobj)));
                s_ret = conn.ExecuteUpdateSQL(ref i_rows);
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
            }
            catch (DatabaseException dbe)
            {
                s_ret = dbe.DatabaseMessage;
            }
            return s_ret;
        }

        /// <summary>
        /// Copies the equipment s_oldobj (its utstyr row) as a new equipment under s_newobj, one
        /// level below it.
        /// </summary>
        public static string CopyEquipment(DatabaseHandler conn, string s_newobj, string s_oldobj)
        {
            string s_ret = "OK";
            try
            {
                DataTable dt = new DataTable("utstyr");
                s_ret = conn.GetDataTable(dt, EquipmentSelect + " where objid = " + SqlObjectId(s_oldobj));
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
                if (dt.Rows.Count == 0)
                    throw new DatabaseException("DBEOBJECTNOTFOUND");
                int i_level = 0;
                s_ret = conn.GetInteger("select nvl(max(nivaa), 0) from utstyr where objid = " + SqlObjectId(s_newobj), ref i_level);
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
                int i_id = 0;
                s_ret = conn.NextObjectId(ref i_id);
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
                DataRow dr = dt.Rows[0];
                dr["objid"] = i_id;
                dr["parent_objid"] = Convert.ToInt32(SqlObjectId(s_newobj));
                dr["nivaa"] = i_level + 1;
                dr["opprettet_av"] = cStartData.JTUser;
                dr["opprettet_dato"] = DateTime.Now;
                dt.AcceptChanges();
                dr.SetAdded();
                s_ret = cJob.SaveTable(conn, dt, "objid");
            }
            catch (DatabaseException dbe)
            {
                s_ret = dbe.DatabaseMessage;
            }
            return s_ret;
        }
    }
}
