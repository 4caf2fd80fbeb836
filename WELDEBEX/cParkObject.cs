/*
 * Loads and edits one park-related record set chosen by a category string. The constructor maps
 * the category to a table, a key field and a parent field. It then builds an empty local table
 * from a zero-row query and calls GetData to fill it. GetData builds the WHERE clause from the key
 * value, and for e_proland and e_prolanddetail it also loads linked e_objinf and objekt_rel_tekst
 * rows into the same DataSet. A separate group of members handles the park_rel_det_skj link table:
 * it creates the table, adds rows, registers parameterised commands on activeconn and writes the
 * changes. Static helpers take a connection directly to build display names, map URLs and search
 * results.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
    public class cParkObject : cISYEObject
    {

        #region  /park_rel_det_skj/
        /// <summary>
        /// The column list matches the four columns that park_rel_det_skjDataSet creates, in the
        /// same order.
        /// </summary>
        public const string sel_park_rel_det_skj = "select objectid, skjid, opprettet_av, opprettet_dato from park_rel_det_skj";
        public string Select_park_rel_det_skj
        {
            get { return sel_park_rel_det_skj; }
        }

        /// <summary>
        /// Registers the delete statement on activeconn. The two parameters bind to the
        /// placeholders in order: objectid, then skjid. An exception during registration is caught
        /// and discarded, so the caller gets no result either way.
        /// </summary>
        public void Setpark_rel_det_skj_DeleteCommand()
        {
            // Delete
            try
            {
                string s_del = "Delete from  park_rel_det_skj where objectid = ? and skjid = ?";
                activeconn.NewDeleteCommand(s_del);
                activeconn.NewParameter("Delete", "objectid", "int", 0);
                activeconn.NewParameter("Delete", "skjid", "int", 0);
            }
            catch (Exception) { };
        }

        /// <summary>
        /// Registers the insert statement with four parameters, declared in the same order as the
        /// four placeholders. Save_park_rel_det_skj_insert calls this right before InsertIntoTable.
        /// </summary>
        public void Setpark_rel_det_skj_InsertCommand()
        {
            // Insert
            try
            {
                string s_insert =
                   "Insert into park_rel_det_skj (objectid, skjid, opprettet_av, opprettet_dato) " +
                                 "values (?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_insert);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "skjid", "int", 0);
                activeconn.NewParameter("Insert", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "opprettet_dato", "date", 70);
            }
            catch (Exception) { };
        }

        public void Setpark_rel_det_skj_UpdateCommand()
        {
            // Update
            try
            {
                // The statement has six placeholders, one for each parameter declared below, in
                // the same order.
                string s_update = "Update park_rel_det_skj set objectid = ?, skjid = ?, opprettet_av = ?, opprettet_dato = ? where objectid = ? and skjid = ?";
                activeconn.NewUpdateCommand(s_update);
                // The first two parameters fill the SET clause through NewParameterNew, and the
                // last two fill the WHERE clause through NewParameterOld. The declaration order is
                // objectid, skjid, opprettet_av, opprettet_dato, objectid, skjid, which follows
                // the placeholders.
                activeconn.NewParameterNew("Update", "objectid", "int", 0);
                activeconn.NewParameterNew("Update", "skjid", "int", 0);
                activeconn.NewParameter("Update", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Update", "opprettet_dato", "date", 70);
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
                activeconn.NewParameterOld("Update", "skjid", "int", 0);

            }
            catch (Exception) { };
        }

        /// <summary>
        /// Fills in defaults on each Added row, then writes the table through the insert command.
        /// Returns "OK" on success; otherwise it returns the JTMessage of a cDBException or the
        /// Message of any other exception.
        /// </summary>
        public string Save_park_rel_det_skj_insert(ref DataSet ds_object, string s_objid, string s_skjid)
        {
            string s_msg = "OK";
            try
            {
                DataTable dt = ds_object.Tables["park_rel_det_skj"];
                // If the DataSet has no park_rel_det_skj table, nothing is written and "OK" is
                // returned.
                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr.RowState == DataRowState.Added)
                        {
                            // A key counts as missing when it is empty (DBNull converts to an
                            // empty string) or "0". A new row with objectid DBNull gets s_objid; a
                            // row with objectid 17 keeps 17.
                            if (dr["objectid"].ToString().Length == 0 || dr["objectid"].ToString() == "0")
                                dr["objectid"] = s_objid;

                            if (dr["skjid"].ToString().Length == 0 || dr["skjid"].ToString() == "0")
                                dr["skjid"] = s_skjid;

                            // Creator and creation time are overwritten on every added row, even
                            // when InsertNewRow_objekt_rel already set them.
                            dr["opprettet_av"] = cStartData.JTUser;
                            dr["opprettet_dato"] = DateTime.Now;
                            dr.EndEdit();
                        }
                    }
                    Setpark_rel_det_skj_InsertCommand();
                    s_msg = activeconn.InsertIntoTable(ref dt);
                    // A non-OK result is thrown as cDBException, so the catch below turns it into
                    // the returned message.
                    if (s_msg != "OK") throw new cDBException(s_msg);
                }
            }
            catch (cDBException e)
            {
                s_msg = e.JTMessage;
            }
            catch (Exception e)
            {
                s_msg = e.Message;
            }
            finally
            {
            }
            return s_msg;
        }

        /// <summary>
        /// Deletes through the delete command, using the table named by s_table rather than a fixed
        /// name. The parameters of that command are named objectid and skjid. If the table is
        /// missing, nothing is deleted and the result stays "OK".
        /// </summary>
        internal string Save_park_rel_det_skj_delete(ref DataSet ds, string s_table)
        {
            string s_msg = "OK";
            try
            {
                DataTable dt = ds.Tables[s_table];
                if (dt != null)
                {
                    Setpark_rel_det_skj_DeleteCommand();
                    s_msg = activeconn.DeleteFromTable(ref dt);
                }
                if (s_msg != "OK") throw new cDBException(s_msg);

                dt = null;
            }
            catch (cDBException e)
            {
                s_msg = e.JTMessage;
            }
            catch (Exception e)
            {
                s_msg = e.Message;
            }
            finally
            {
            }
            return s_msg;
        }

        public void park_rel_det_skjDataSet(ref DataSet ds_object)
        {
            // Uses the default table name, which the insert, save and row-adding members look up.
            park_rel_det_skjDataSet(ref ds_object, "park_rel_det_skj");
        }

        /// <summary>
        /// Adds an empty table with the park_rel_det_skj columns under the given name. If a table
        /// with that name already exists, Tables.Add throws, the exception is discarded and the
        /// existing table stays as it is.
        /// </summary>
        public void park_rel_det_skjDataSet(ref DataSet ds_object, string s_tabname)
        {
            try
            {
                DataTable t = new DataTable(s_tabname);
                t.Columns.Add(new DataColumn("objectid", typeof(int)));
                t.Columns.Add(new DataColumn("skjid", typeof(int)));
                t.Columns.Add(new DataColumn("opprettet_av", typeof(string)));
                t.Columns.Add(new DataColumn("opprettet_dato", typeof(DateTime)));
                ds_object.Tables.Add(t);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds one Added row to park_rel_det_skj. The int columns convert the string ids, so "12"
        /// is stored as 12, while "abc" raises an error whose message is returned instead of "OK".
        /// park_rel_det_skjDataSet must have created the table first; otherwise the null lookup
        /// fails and its message is returned.
        /// </summary>
        public string InsertNewRow_objekt_rel(ref DataSet ds, string s_obj, string s_skj)
        {
            string s_msg = "OK";
            try
            {
                DataRow newrow = ds.Tables["park_rel_det_skj"].NewRow();
                newrow["objectid"] = s_obj;
                newrow["skjid"] = s_skj;
                newrow["opprettet_av"] = cStartData.JTUser;
                newrow["opprettet_dato"] = DateTime.Now;
                ds.Tables["park_rel_det_skj"].Rows.Add(newrow);
            }
            catch (Exception e)
            {
                s_msg = e.Message;
            }
            return s_msg;
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
        /// it's becomes it''s. A null value is returned unchanged.
        /// </summary>
        private static string EscapeSqlText(string s_value)
        {
            if (s_value == null)
                return s_value;
            return s_value.Replace("'", "''");
        }

        /// <summary>
        /// Returns a bare integer literal when the trimmed text parses as a long: " 42 " becomes 42
        /// and "-7" stays -7. Anything else is quoted and escaped, so "12a" becomes '12a' and null
        /// becomes ''.
        /// </summary>
        private static string SqlNumber(string s_value)
        {
            long l_value;
            if (s_value != null && long.TryParse(s_value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out l_value))
                return l_value.ToString(CultureInfo.InvariantCulture);
            return "'" + EscapeSqlText(s_value) + "'";
        }

        /// <summary>
        /// Copies the column layout of s_tab into ds_object by running a query whose condition 1 =
        /// 2 returns no rows. When b_objtable is true, it also rebuilds s_isyefieldlist as a
        /// comma-separated list of the columns it keeps, and GetData uses that list as its select
        /// list.
        /// </summary>
        protected void CreateDataSet(string s_tab, bool b_objtable)
        {
            string s_msg = "OK";
            try
            {
                if (ds_object == null)
                    ds_object = new DataSet();

                DataSet ds_temp = new DataSet();
                s_msg = activeconn.GetDataSet(ref ds_temp, s_tab, "select * from " + s_tab + " where 1 = 2");
                if (s_msg != "OK")
                    throw new cDBException(s_msg);

                if (ds_temp.Tables.Count > 0)
                {
                    // Table and column names are lower-cased, and these are the names that lookups
                    // such as Tables["e_objgrp"] and the field list use.
                    DataTable dt = new DataTable(s_tab.ToLower());
                    if (b_objtable)
                        s_isyefieldlist = "";

                    foreach (DataColumn dc in ds_temp.Tables[0].Columns)
                    {
                        // Columns of type byte[] are left out of both the local table and the
                        // field list, so a select built from the list does not fetch them.
                        if (dc.DataType != typeof(byte[]))
                        {
                            dt.Columns.Add(new DataColumn(dc.ColumnName.ToLower(), dc.DataType));
                            if (b_objtable)
                                s_isyefieldlist = s_isyefieldlist + ", " + dc.ColumnName.ToLower();
                        }
                    }

                    if (b_objtable)
                    {
                        if (s_isyefieldlist.Length > 0)
                            s_isyefieldlist = s_isyefieldlist.Substring(2);
                    }
                    ds_object.Tables.Add(dt);
                }
            }
            catch (Exception)
            {
                // Any failure, including a non-OK schema query, leaves ds_object null rather than
                // partly built.
                ds_object = null;
            }
        }

        /// <summary>
        /// A row is marked Deleted only when exactly one row is loaded; with zero or several rows
        /// nothing is marked here before the base class runs.
        /// </summary>
        public override string DeleteData()
        {
            if (ds_object.Tables[s_isyetablename].Rows.Count == 1)
                ds_object.Tables[s_isyetablename].Rows[0].Delete();

            return base.DeleteData();
        }

        /// <summary>
        /// Adds a blank row to the object table. The parent field is filled only when a parent
        /// field is configured and sParent is non-empty and not "0". Only cDBException is caught,
        /// so other exceptions, such as a null sParent when a parent field is set, reach the
        /// caller.
        /// </summary>
        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            int svar = 0;
            string s_msg = "OK";
            try
            {
                sobjcategory = scat;
                DataRow newrow;
                newrow = ds_object.Tables[s_isyetablename].NewRow();

                if (s_isyeparentfield.Length > 0
                    && sParent.Length > 0 && sParent != "0")
                {
                    newrow[s_isyeparentfield] = sParent;
                }

                ds_object.Tables[s_isyetablename].Rows.Add(newrow);
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
        }

        /// <summary>
        /// Builds one WHERE clause for s_nodecode and loads the matching rows into ds_object under
        /// s_isyetablename. Later checks overwrite s_where, so the order of the checks below
        /// decides which filter wins.
        /// </summary>
        public override void GetData(string s_nodecode)
        {
            string s_msg = "OK";
            try
            {
                sobjectid = s_nodecode;
                ObjectTableName = s_isyetablename;

                // A text key is quoted and escaped. A numeric key goes through SqlNumber, so "15"
                // becomes 15 and a non-number still ends up quoted.
                string s_pk = s_nodecode;
                if (!b_pkfieldnumber)
                    s_pk = "'" + EscapeSqlText(s_pk) + "'";
                else
                    s_pk = SqlNumber(s_pk);

                string s_where = " where " + s_isyepkfield + " = " + s_pk;
                // Without a single key field, the composite key columns from ht_pkfields are
                // joined with '+' in SQL. For example, fields a and b give a || '+' || b, which is
                // compared with a node code such as 'X+Y'.
                if (s_isyepkfield.Length == 0)
                {
                    if (ht_pkfields.ContainsKey(s_isyetablename))
                    {
                        string[] pkfields = (string[])ht_pkfields[s_isyetablename];
                        string s_inspkfields = "";
                        for (int i = 0; i < pkfields.Length; i++)
                        {
                            if (s_inspkfields.Length == 0)
                                s_inspkfields = pkfields[i];
                            else
                                s_inspkfields = s_inspkfields + " || '+' || " + pkfields[i];
                        }
                        if (s_inspkfields.Length > 0)
                            s_where = " where " + s_inspkfields + " = " + s_pk;
                    }
                    else
                    {
                        // kan ikke bruke key-feltet til søk
                        s_where = " where 1 = 2";
                    }
                }

                // The wildcard % loads the whole table, ordered by s_isyeorderby when it is set,
                // and replaces any key filter built above.
                if (s_nodecode == "%")
                {
                    if (s_isyeorderby.Length > 0)
                        s_where = " order by " + s_isyeorderby;
                    else s_where = "";
                }

                bool b_loc_err = false;
                // For PARKSKJ with a real node code, the node code is treated as an objinf_id. The
                // rows returned are those sharing that e_objinf row's objgrp_code and objgrp_type.
                // The comparison is case-sensitive on s_isyeparkcat, and this filter overrides the
                // earlier ones, including the % case.
                if (s_isyeparkcat == "PARKSKJ" && s_nodecode != null && s_nodecode != "0")
                {
                    s_where = " where (objgrp_code, objgrp_type) in (select objgrp_code, objgrp_type from e_objinf where objinf_id = " + SqlNumber(s_nodecode) + ")";
                    b_loc_err = true;
                }

                // The field list built by CreateDataSet narrows the select to the columns kept in
                // the local table; select * is used when the list is empty.
                string s_qry = "select * from " + s_isyetablename;
                // for å optimalisere mot tilleggsfelter
                if (s_isyefieldlist.Length > 0)
                    s_qry = "select " + s_isyefieldlist + " from " + s_isyetablename;

                // A non-OK message is thrown as cDBException. The catch below then shows it to the
                // user, and the extra loads further down are skipped.
                s_msg = activeconn.GetDataSet(ref ds_object, s_isyetablename, s_qry + s_where);
                if (s_msg != "OK") throw new cDBException(s_msg);

                if (b_loc_err && !this.ObjectFound)
                {
                }

                // for å optimalisere mot tilleggsfelter
                if (s_isyefieldlist.Length == 0)
                    s_isyefieldlist = cGenerateCommands.GenerateFieldList(ds_object, s_isyetablename);

                // For e_proland and e_prolanddetail, linked e_objinf rows and the document and
                // image links from objekt_rel_tekst go into extra tables in the same DataSet. The
                // key and parent-field entries they need are added only when missing, so repeated
                // calls add nothing.
                if (s_isyetablename == "e_proland" || s_isyetablename == "e_prolanddetail")
                {

                    // for parkeringsobjekt vil vi hente med tilhørende hendelsesklasse og dokumenter i samme slengen!
                    // De er avhengig av at parkeringsobjektet blir lest først!

                    string s_someode = "where proland_code = '" + EscapeSqlText(s_nodecode) + "'";
                    if (s_isyetablename == "e_prolanddetail")
                    {
                        // Detail rows filter e_objinf by the numeric prolanddetail_id; the
                        // e_proland case filters by the quoted proland_code.
                        s_someode = " where prolanddetail_id = " + SqlNumber(s_nodecode);
                        // for under-knutene..
                        if (!ht_parentfields.ContainsKey("e_prolanddetail_e_objinf"))
                            ht_parentfields.Add("e_prolanddetail_e_objinf", new string[] { "proland_code", "mwoprocclass_code", "prolanddetail_id" });
                    }
                    else
                    {
                        // for parkeringsobjektene
                        if (!ht_parentfields.ContainsKey("e_proland_e_objinf"))
                            ht_parentfields.Add("e_proland_e_objinf", new string[] { "proland_code", "mwoprocclass_code" });
                    }

                    if (!ht_pkfields.ContainsKey("e_objinf"))
                        ht_pkfields.Add("e_objinf", new string[] { "objinf_id" });

                    s_msg = activeconn.GetDataSet(ref ds_object, "e_objinf", "select * from e_objinf " + s_someode);
                    if (s_msg != "OK") throw new cDBException(s_msg);

                    if (!ht_pkfields.ContainsKey("objekt_rel_tekst_d"))
                        ht_pkfields.Add("objekt_rel_tekst_d", new string[] { "kode_1", "kode_2" });
                    // The two objekt_rel_tekst reads go into separate tables: _d for reltype
                    // category_DOC and _i for category_IMAGE. An ObjectCategory of PARKDET gives
                    // PARKDET_DOC and PARKDET_IMAGE.
                    s_msg = activeconn.GetDataSet(ref ds_object, "objekt_rel_tekst_d", "select kode_1, kode_2, reltype, dyn_knytning from objekt_rel_tekst where kode_1 = '" + EscapeSqlText(s_nodecode) + "' and reltype = '" + ObjectCategory + "_DOC'");
                    if (s_msg != "OK") throw new cDBException(s_msg);

                    if (!ht_pkfields.ContainsKey("objekt_rel_tekst_i"))
                        ht_pkfields.Add("objekt_rel_tekst_i", new string[] { "kode_1", "kode_2" });
                    s_msg = activeconn.GetDataSet(ref ds_object, "objekt_rel_tekst_i", "select kode_1, kode_2, reltype, dyn_knytning from objekt_rel_tekst where kode_1 = '" + EscapeSqlText(s_nodecode) + "' and reltype = '" + ObjectCategory + "_IMAGE'");
                    if (s_msg != "OK") throw new cDBException(s_msg);
                }
                else if (s_isyetablename == "e_objgrp" && s_nodecode == "%")
                {
                    // Loading all e_objgrp rows also loads all e_objgrptype rows, the child side
                    // of the relation the constructor sets up, ordered by code and type.
                    s_msg = activeconn.GetDataSet(ref ds_object, "e_objgrptype", "select * from e_objgrptype order by objgrp_code, objgrp_type");
                    if (s_msg != "OK") throw new cDBException(s_msg);
                }
            }
            catch (cDBException e)
            {
                // Errors are shown to the user, not returned, and the object keeps whatever was
                // loaded before the failure.
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Sets up nothing: no table mapping, DataSet or data load takes place.
        /// </summary>
        public cParkObject()
        {
            // default during init
        }

        /// <summary>
        /// Starts with node code "0". For PARKSKJ, that value skips the e_objinf filter and falls
        /// back to the key-field filter.
        /// </summary>
        public cParkObject(cDBConn conn, string s_parkcat)
            : this(conn, s_parkcat, "0")
        {
        }

        /// <summary>
        /// Category matching is case-insensitive through ToUpper, but s_isyeparkcat keeps the case
        /// passed in. So "parkskj" gets the PARKSKJ table but not GetData's PARKSKJ filter. The
        /// steps run in a fixed order: table mapping, then CreateDataSet (which also sets the field
        /// list GetData reads), then the optional relation, then GetData.
        /// </summary>
        public cParkObject(cDBConn conn, string s_parkcat, string s_obj)
        {
            activeconn = conn;
            s_isyeparkcat = s_parkcat;

            if (s_parkcat.ToUpper() == "PARKOBJ")
            {
                s_isyepkfield = "proland_code";
                s_isyetablename = "e_proland";
                if (!ht_pkfields.ContainsKey(s_isyetablename))
                    ht_pkfields.Add(s_isyetablename, new string[] { s_isyepkfield });
                // hendelsesklasser og dokumenter er viktig, hentes i getdata
            }
            else if (s_parkcat.ToUpper() == "PARKDET")
            {
                s_isyepkfield = "prolanddetail_id";
                s_isyetablename = "e_prolanddetail";
                s_isyeparentfield = "proland_code";
                if (!ht_pkfields.ContainsKey(s_isyetablename))
                    ht_pkfields.Add(s_isyetablename, new string[] { "prolanddetail_id" });
                // hendelsesklasser og dokumenter er viktig, hentes i getdata
            }
            else if (s_parkcat.ToUpper() == "PARKTASKPR")
            {
                s_isyepkfield = "mwotaskproc_id";
                s_isyetablename = "e_mwotaskproc";
                s_isyeparentfield = "mwotask_code";
                if (!ht_pkfields.ContainsKey(s_isyetablename))
                    ht_pkfields.Add(s_isyetablename, new string[] { "mwotaskproc_id" });
            }
            else if (s_parkcat.ToUpper() == "PARKSKJ")
            {
                // Same table, key and parent as PARKTASKPR. The two differ only in the
                // e_objinf-based filter that GetData applies to PARKSKJ.
                s_isyepkfield = "mwotaskproc_id";
                s_isyetablename = "e_mwotaskproc";
                s_isyeparentfield = "mwotask_code";
                if (!ht_pkfields.ContainsKey(s_isyetablename))
                    ht_pkfields.Add(s_isyetablename, new string[] { "mwotaskproc_id" });
            }
            else if (s_parkcat.ToUpper() == "PARKKODE_E_OBJGRP")
            {
                s_isyepkfield = "objgrp_code";
                s_isyetablename = "e_objgrp";
                s_isyeorderby = "objgrp_code";
                if (!ht_pkfields.ContainsKey(s_isyetablename))
                    ht_pkfields.Add(s_isyetablename, new string[] { "objgrp_code" });
            }            
            else
            {
                // Unknown categories fall back to objekter keyed by objectid, with no ht_pkfields
                // entry and no parent field.
                s_isyepkfield = "objectid";
                s_isyetablename = "objekter";
            }

            // Every branch above sets a non-empty key field, so this check passes for all
            // categories.
            if (s_isyepkfield != null && s_isyepkfield.Length > 0)
            {
                s_objid_field = s_isyepkfield;
            }

            s_objecttablename = s_isyetablename;

            // Passing true rebuilds s_isyefieldlist from this table's columns. If the call fails,
            // ds_object is left null.
            CreateDataSet(s_isyetablename, true);

            if (s_parkcat.ToUpper() == "PARKKODE_E_OBJGRP")
            {
                // e_objgrptype is created with b_objtable false, so the field list stays that of
                // e_objgrp. The relation links rows by objgrp_code. With EnforceConstraints off,
                // child rows whose code has no loaded parent raise no constraint error.
                CreateDataSet("e_objgrptype", false);
                DataColumn[] ParentCols = new DataColumn[] { ds_object.Tables["e_objgrp"].Columns["objgrp_code"] };
                DataColumn[] ChildCols = new DataColumn[] { ds_object.Tables["e_objgrptype"].Columns["objgrp_code"] };
                DataRelation ObjectRelation = new DataRelation("PARKKODE_E_OBJGRPTYPE", ParentCols, ChildCols);
                ds_object.Relations.Add(ObjectRelation);
                ds_object.EnforceConstraints = false;
            }

            GetData(s_obj);
            // This is set after the load, so anything in GetData that reads sobjcategory sees its
            // earlier value.
            sobjcategory = s_parkcat;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Picks one display query by s_format and returns the single text value GetText gives
        /// back. Any exception, including one from a null s_obj, is discarded, and the name stays
        /// as GetText left it, starting from an empty string.
        /// </summary>
        public static string GetParkObjectName(cDBConn conn, string s_obj, string s_format)
        {
            string s_msg = "OK";
            string s_navn = "";
            try
            {
                if (s_obj.Length > 0)
                {
                    string s_qry = "";
                    // Text codes are quoted and escaped, and numeric ids go through SqlNumber.
                    // PARKGRPN and PARKMENGDE choose the description column by appending
                    // cStartData.LangSuffix to beskrivelse_.
                    if (s_format == "PARKGRPN")
                        s_qry = "select kode || ' - ' || beskrivelse_" + cStartData.LangSuffix + " from e_prolandgroup where kode = '" + EscapeSqlText(s_obj) + "'";
                    else
                        if (s_format == "PARKSKJGRP")
                            s_qry = "select mwotask_code || ' - ' || description from e_mwotask where mwotask_code = '" + EscapeSqlText(s_obj) + "'";
                        else
                            if (s_format == "PARKOBJN")
                                s_qry = "select proland_code || ' - ' || description from e_proland where proland_code = '" + EscapeSqlText(s_obj) + "'";
                            else
                                if (s_format == "PARKDETN")
                                    s_qry = "select description from e_prolanddetail where prolanddetail_id = " + SqlNumber(s_obj);
                                else
                                    if (s_format == "PARKSKJ")
                                        s_qry = "select g.objgrp_code || '-' || g.description || ' ' || t.objgrp_type || '-' || t.description from e_objgrp g, e_objgrptype t, e_objinf o where g.objgrp_code = t.objgrp_code and t.objgrp_code = o.objgrp_code and t.objgrp_type = o.objgrp_type and o.objinf_id =  " + SqlNumber(s_obj);
                                    else
                                        if (s_format == "PARKMENGDE")
                                            s_qry = "select to_char(o.mengde) || ' ' || k.beskrivelse_" + cStartData.LangSuffix + " from e_objinf o, e_fsunittype k where o.fsunit_type = k.kode and o.objinf_id =  " + SqlNumber(s_obj);

                    s_msg = conn.GetText(s_qry, ref s_navn);
                    if (s_msg != "OK") throw new cDBException(s_msg);
                }
            }
            catch (cDBException)
            {
            }
            catch (Exception)
            {
            }
            return s_navn;
        }

        /// <summary>
        /// Only PARKOBJ nodes produce a query; other categories and a null node return an empty
        /// string.
        /// </summary>
        public static string GetParkObjectUrl(cDBConn conn, cNodeType jtnode)
        {
            string s_msg = "OK";
            string s_url = "";
            try
            {
                string s_qry = "";
                if (jtnode != null)
                {
                    if (jtnode.ObjectCategory == "PARKOBJ")
                    {
                        s_qry = "select utm_north, utm_east, entry_scale, gis_url from e_proland where proland_code = '" + EscapeSqlText(jtnode.NodeCode) + "'";
                    }

                    if (s_qry.Length > 0)
                    {
                        DataSet ds_pargep = new DataSet();
                        s_msg = conn.GetDataSet(ref ds_pargep, "e_proland", s_qry);
                        if (s_msg != "OK") throw new cDBException(s_msg);

                        if (ds_pargep.Tables.Count > 0 && ds_pargep.Tables[0].Rows.Count > 0)
                        {
                            DataRow dr = ds_pargep.Tables[0].Rows[0];
                            // When north, east and scale are all present, each value is inserted
                            // right after its parameter name in the configured map URL; otherwise
                            // the stored gis_url is returned. For example, ?east=&north=&scale=
                            // with east 600000, north 6640000 and scale 5000 becomes
                            // ?east=600000&north=6640000&scale=5000.
                            if (dr["utm_north"].ToString().Length > 0
                                && dr["utm_east"].ToString().Length > 0
                                && dr["entry_scale"].ToString().Length > 0)
                            {

                                s_url = cStartData.ConnectToMapURL;
                                if (s_url.Contains("east="))
                                {
                                    s_url = s_url.Replace("east=", "east=" + dr["utm_east"].ToString());
                                }
                                else
                                    if (s_url.Contains("y="))
                                    {
                                        // The y= and x= forms are used only when east= and north=
                                        // are absent, with east going into y= and north into x=.
                                        s_url = s_url.Replace("y=", "y=" + dr["utm_east"].ToString());
                                    }
                                if (s_url.Contains("north="))
                                {
                                    s_url = s_url.Replace("north=", "north=" + dr["utm_north"].ToString());
                                }
                                else
                                    if (s_url.Contains("x="))
                                    {
                                        s_url = s_url.Replace("x=", "x=" + dr["utm_north"].ToString());
                                    }
                                if (s_url.Contains("scale="))
                                {
                                    s_url = s_url.Replace("scale=", "scale=" + dr["entry_scale"].ToString());
                                }
                            }
                            else
                                s_url = dr["gis_url"].ToString();

                        }
                    }
                }
            }
            catch (cDBException)
            {
            }
            catch (Exception)
            {
            }
            return s_url;
        }

        /// <summary>
        /// Returns the mwotaskproc_id whose group code, group type and process class match the
        /// given e_objinf row. It returns an empty string when nothing matches or any error occurs.
        /// </summary>
        public static string GetParkSkjotselTextId(cDBConn conn, string s_obj, string s_season)
        {
            string s_msg = "OK";
            string s_rc = "";
            try
            {
                string s_hcode = "";
                if (s_season == "Winter")
                    s_hcode = "VI";
                else if (s_season == "Spring")
                    s_hcode = "VA";
                else if (s_season == "Summer")
                    s_hcode = "SO";
                else if (s_season == "Autumn")
                    s_hcode = "HO";

                string s_qry = "select t.mwotaskproc_id from e_mwotaskproc t, e_objinf o where o.objgrp_code = t.objgrp_code and o.objgrp_type = t.objgrp_type and o.mwoprocclass_code = t.mwoprocclass_code and o.objinf_id = " + SqlNumber(s_obj);

                DataSet ds_t = new DataSet();
                s_msg = conn.GetDataSet(ref ds_t, "e_mwotaskproc", s_qry);
                if (s_msg != "OK") throw new cDBException(s_msg);

                if (ds_t.Tables.Count > 0 && ds_t.Tables[0].Rows.Count > 0)
                {
                    // Only the first row is used. The query has no order by, so when several rows
                    // match, the database decides which comes first.
                    s_rc = ds_t.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (cDBException)
            {
            }
            catch (Exception)
            {
            }
            return s_rc;
        }

        /// <summary>
        /// Builds the search filter, runs it against utstyr and stores the result in the utstyr
        /// table of ds. Only cDBException is caught; any other exception reaches the caller.
        /// </summary>
        public static string AdvancedSearch(cDBConn conn, ref DataSet ds, ArrayList qry_list)
        {
            string s_msg = "OK";
            try
            {
                string s_where = cObject.BuildAdvancedSearchWhere(qry_list, "PARKOBJ", "EQUIP");
                string s_qry = "select * from utstyr";
                // Rewriting "from utstyr" adds the shared search columns: "select * from utstyr"
                // becomes "select * , objid as objectid, utstyr_k as searchtype, endret_dato as
                // searchdato,'' as searchkategori from utstyr", and AddWhereAnd then appends the
                // filter.
                string s_sel = cFunctions.AddWhereAnd(s_qry.Replace("from utstyr", ", objid as objectid, utstyr_k as searchtype, endret_dato as searchdato,'' as searchkategori from utstyr"), s_where);
                s_msg = conn.GetDataSet(ref ds, "utstyr", s_sel);
                if (s_msg != "OK") throw new cDBException(s_msg);
            }
            catch (cDBException e)
            {
                s_msg = e.JTMessage;
            }
            return s_msg;
        }

        /// <summary>
        /// Follows the same pattern against parkobject, with searchkategori fixed to PARKOBJ. An
        /// empty search value or an empty generated filter leaves ds untouched and returns "OK",
        /// while a null s_value throws to the caller.
        /// </summary>
        public static string SimpleSearch(cDBConn conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
        {
            string s_msg = "OK";
            try
            {
                if (s_value.Length > 0)
                {
                    string s_where = cObject.BuildSimpleSearchWhere(s_value, usr_qry, "EQUIP");
                    if (s_where.Length > 0)
                    {
                        string s_objectgroup = "PARKOBJ";
                        string s_qry = "select * from parkobject";
                        string s_query = cFunctions.AddWhereAnd(
                            s_qry.Replace("from parkobject",
                                ", objectid as objectid, objtype as searchtype, endret_dato as searchdato, '" + s_objectgroup + "' as searchkategori from parkobject")
                            , s_where);
                        // The rows go into the table named utstyr. After a non-OK load, the
                        // message is shown to the user and the same text is returned.
                        s_msg = conn.GetDataSet(ref ds, "utstyr", s_query);
                        if (s_msg != "OK") throw new cDBException(s_msg);
                    }
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            return s_msg;
        }
    }
}
