/*
 * Reads, edits, saves and deletes t142mottak records keyed by melding_id, on top of the cObject
 * base and a cRelTables helper that supplies the dataset layout, the select text and the save
 * commands. The constructor stores the connection and builds the dataset. GetData then fills it
 * for one id, DeleteData and NewObject change rows in memory, and Save writes deletions, updates
 * and inserts in that order. DeleteMottak runs GetData, DeleteData and Save inside one
 * transaction. SaveEventList replays each changed row of a list onto its own instance, then
 * reloads that row from the database.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
    public class cHendelse : cObject
    {
        /// <summary>
        /// Holds the result of the last GetData call, "OK" or an error message, because GetData
        /// returns nothing; DeleteMottak and SaveEventList check it before going on.
        /// </summary>
        private string s_getdata_out = "OK";

        /// <summary>
        /// If building the dataset throws, ds_object is left null, and later calls that index
        /// ds_object.Tables report the resulting exception as their error text.
        /// </summary>
        protected override void CreateDataSet()
        {
            try
            {
                ds_object = new DataSet();
                oRelTables = new cRelTables(activeconn);
                oRelTables.t142mottak_DataSet(ref ds_object);
            }
            catch (Exception)
            {
                ds_object = null;
            }
        }

        public override void GetData(string s_nodecode)
        {
            string s_out = "OK";
            
            try
            {
                s_getdata_out = "OK";
                s_objecttablename = "t142mottak";
                // s_nodecode is appended unquoted, so it must be the numeric id text; "42" gives
                // "... where melding_id = 42".
                s_out = activeconn.GetDataSet(ref ds_object, "t142mottak", cRelTables.Select_t142mottak + " where melding_id = " + s_nodecode);

                if (s_out != "OK") { throw new cDBException(s_out); }

                if (ObjectFound)
                {
                    sobjectid = ds_object.Tables["t142mottak"].Rows[0]["melding_id"].ToString();
                    sobjcategory = "MOTTAK";
                }
            }
            catch (cDBException ex1) 
            {
                // GetData never throws to its caller; errors are shown to the user and kept in
                // s_getdata_out, so callers must test that field.
                s_getdata_out = ex1.JTMessage;
                cUserMessage.ShowMessage(ex1.JTMessage);
            }
            catch (Exception ex1)
            {
                s_getdata_out = ex1.Message;
                cUserMessage.ShowMessage(ex1.Message);
            }
        }

        public override string DeleteData()
        {
            string s_out = "OK";

            try
            {
                // Marks rows as deleted in memory only; nothing reaches the database until Save
                // sends them through Save_t142mottak_delete.
                foreach (DataTable dt in ds_object.Tables)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        row.Delete();
                    }
                }
            }
            catch (cDBException ex)
            {
                s_out = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_out = ex.Message;
            }

            return s_out;
        }

        /// <summary>
        /// Loads the record for s_object, marks it deleted and saves it inside one transaction; any
        /// result other than "OK" throws, rolls back and is returned as the message.
        /// </summary>
        public static string DeleteMottak(cDBConn conn, string s_object)
        {
            string s_out = "OK";

            try
            {
                conn.BeginTransaction();

                cHendelse he = new cHendelse(conn);

                if (he != null)
                {
                    he.GetData(s_object);
                    if (he.s_getdata_out != "OK") { throw new Exception(he.s_getdata_out); }
                    s_out = he.DeleteData();
                    if (s_out != "OK") { throw new Exception(s_out); }
                    s_out = he.Save();
                    if (s_out != "OK") { throw new Exception(s_out); }

                    conn.Commit();
                    he.Dispose();
                }
            }
            catch (cDBException ex)
            {
                conn.Rollback();
                s_out = ex.JTMessage;
            }
            catch (Exception ex)
            {
                conn.Rollback();
                s_out = ex.Message;
            }

            return s_out;
        }

        /// <summary>
        /// Adds one empty row to t142mottak; defaults such as status and statusdato are filled in
        /// only when Save runs.
        /// </summary>
        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            try
            {
                try
                {
                    DataRow row = ds_object.Tables["t142mottak"].NewRow();
                    ds_object.Tables["t142mottak"].Rows.Add(row);
                }
                catch (cDBException ex)
                {
                    cUserMessage.ShowMessage(ex.JTMessage);
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Handles deleted rows first, then modified, then added; the first step that does not
        /// return "OK" throws, so later steps are skipped and that message is returned.
        /// </summary>
        public override string Save()
        {
            string s_out = "OK";

            try
            {
                DataTable dt = ds_object.Tables["t142mottak"];

                #region deleted

                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    s_out = oRelTables.Save_t142mottak_delete(ref ds_object);

                    if (s_out != "OK") { throw new cDBException(s_out); }

                }
                #endregion

                #region modified

                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    for (int r = 0; r < dt.Rows.Count; r++)
                    {
                        DataRow dr = dt.Rows[r];

                        if (dr.RowState == DataRowState.Modified)
                        {
                            // A modified row that has a status but no statusdato is stamped with
                            // the current time; an existing statusdato is kept.
                            if (dr["status"].ToString().Length > 0 && dr["statusdato"].ToString().Length == 0) { dr["statusdato"] = DateTime.Now; }

                            // EndEdit commits any pending edit so the update call sees the values
                            // set just above.
                            dr.EndEdit();
                        }
                    }

                    s_out = oRelTables.Save_t142mottak_update(ref ds_object);

                    if (s_out != "OK") { throw new cDBException(s_out); }

                }
                #endregion

                #region added

                if (ds_object.HasChanges(DataRowState.Added))
                {
                    for (int r = 0; r < dt.Rows.Count; r++)
                    {
                        DataRow dr = dt.Rows[r];

                        if (dr.RowState == DataRowState.Added)
                        {
                            // A new row with an empty status gets "R", and the next line then
                            // stamps statusdato, so an inserted row with no status ends up with
                            // status "R" and the current time unless statusdato was already set.
                            if (dr["status"].ToString().Length == 0) { dr["status"] = "R"; }
                            if (dr["status"].ToString().Length > 0 && dr["statusdato"].ToString().Length == 0) { dr["statusdato"] = DateTime.Now; }

                            dr.EndEdit();
                        }
                    }

                    s_out = oRelTables.Save_t142mottak_insert(ref ds_object);

                    if (s_out != "OK") { throw new cDBException(s_out); }

                }
                #endregion
            }
            catch (cDBException ex)
            {
                s_out = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_out = ex.Message;
            }
            finally
            {
            }

            return s_out;
        }

        public cHendelse(cDBConn conn)
        {
            this.activeconn = conn;

            CreateDataSet();
        }

        public static string AdvancedSearch(cDBConn conn, ref DataSet ds, ArrayList qry_list)
        {
            string s_out = "OK";

            try
            {
                string s_sql;

                // The where text is built from qry_list for the MOTTAK category.
                string s_where = cObject.BuildAdvancedSearchWhere(qry_list, "MOTTAK", "MOTTAK");

                string s_first_part = cRelTables.Select_t142mottak;

                // Inserts three constant columns before "from t142mottak", so the rows carry
                // searchtype and searchkategori "MOTTAK" and a null searchdato; string.Replace is
                // case-sensitive, so the select text must contain that exact lowercase phrase or
                // it is left unchanged.
                s_sql = cFunctions.AddWhereAnd(s_first_part.Replace("from t142mottak", ", 'MOTTAK' as searchtype, null as searchdato, 'MOTTAK' as searchkategori from t142mottak"), s_where);
                
                s_out = conn.GetDataSet(ref ds, "t142mottak", s_sql);

                if (s_out != "OK") { throw new cDBException(s_out); }

            }
            catch (cDBException ex)
            {
                // Only cDBException is caught here; any other exception reaches the caller.
                s_out = ex.JTMessage;
            }

            return s_out;
        }

        public static string SimpleSearch(cDBConn conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
        {
            string s_out = "OK";

            try
            {
                // An empty search value, or a where text that comes back empty, leaves ds
                // untouched and returns "OK".
                if (s_value.Length > 0)
                {
                    string s_where = "";

                    s_where = cObject.BuildSimpleSearchWhere(s_value, usr_qry, "MOTTAK");

                    if (s_where.Length > 0)
                    {
                        string s_first_part = cRelTables.Select_t142mottak;
                        string s_sql = cFunctions.AddWhereAnd(s_first_part.Replace("from t142mottak", ", 'MOTTAK' as searchtype, null as searchdato, 'MOTTAK' as searchkategori from t142mottak"), s_where);

                        s_out = conn.GetDataSet(ref ds, "t142mottak", s_sql);

                        // s_out already holds the failing message when this throws, so after the
                        // message is shown the caller still receives it.
                        if (s_out != "OK") { throw new cDBException(s_out); }
                    }
                }

            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }

            return s_out;
        }

        /// <summary>
        /// Replays each added, modified or deleted row of the list table onto a separate cHendelse,
        /// saves it, then reloads the row from the database and accepts it; returns "OK" or the
        /// first error.
        /// </summary>
        public static string SaveEventList(cDBConn activeconn, ref DataSet ds)
        {
            string s_out = "OK";

            try
            {
                if (ds.HasChanges(DataRowState.Modified) || ds.HasChanges(DataRowState.Added) || ds.HasChanges(DataRowState.Deleted))
                {
                    // dt_changes is only used for its column names, taken before the loop changes
                    // any row state.
                    DataTable dt_changes = ds.Tables["t142mottak"].GetChanges();

                    foreach (DataRow row in ds.Tables["t142mottak"].Rows)
                    {
                        if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified || row.RowState == DataRowState.Deleted)
                        {
                            cHendelse mt = null;
                            string s_changecode = "";
                            string s_mottak_id = "0";

                            if (row.RowState == DataRowState.Added)
                            {
                                mt = new cHendelse(activeconn);
                                mt.NewObject("0", "", null);
                                // A new row has no melding_id yet, so "0" stands until Save
                                // assigns one.
                                s_mottak_id = "0";
                                if (mt.DSObject.Tables["t142mottak"].Rows.Count > 0) s_changecode = "I";
                            }
                            else if (row.RowState == DataRowState.Modified)
                            {
                                s_mottak_id = row["melding_id"].ToString();
                                mt = new cHendelse(activeconn);
                                mt.GetData(s_mottak_id);
                                if (mt.s_getdata_out != "OK") { throw new cDBException(mt.s_getdata_out); }
                                if (mt.DSObject.Tables["t142mottak"].Rows.Count > 0) s_changecode = "U";
                            }
                            else if (row.RowState == DataRowState.Deleted)
                            {
                                // A deleted row's current values cannot be read, so melding_id
                                // comes from the Original version.
                                s_mottak_id = row["melding_id", DataRowVersion.Original].ToString();
                                mt = new cHendelse(activeconn);
                                mt.GetData(s_mottak_id);
                                if (mt.s_getdata_out != "OK") { throw new cDBException(mt.s_getdata_out); }
                                if (mt.DSObject.Tables["t142mottak"].Rows.Count > 0) s_changecode = "D";
                                // Deletion is carried out here, and the copy loop below handles
                                // only added and modified rows.
                                s_out = mt.DeleteData();
                                if (s_out != "OK")
                                {
                                    throw new cDBException(s_out);
                                }
                            }

                            if (mt != null && s_changecode.Length > 0)
                            {
                                DataTable dt_equipment = mt.DSObject.Tables["t142mottak"];

                                if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
                                {
                                    for (int i = 0; i < dt_changes.Columns.Count; i++)
                                    {
                                        string s_field = dt_changes.Columns[i].ColumnName;

                                        // Only columns that ListColumnEditUpdate accepts for
                                        // t142mottak are copied into the instance's first row;
                                        // other columns keep the values loaded from the database.
                                        if (cFunctions.ListColumnEditUpdate("t142mottak", s_field, true))
                                        {
                                            // dt nulstiller oppdaterte felt etter oppdatering, dvs rowstate sttes til unchanged, bruk dt_equipment
                                            dt_equipment.Rows[0][s_field] = row[s_field];
                                        }
                                    }
                                }
                            }

                            mt.ObjectMode = "List";
                            s_out = mt.Save();

                            if (s_out != "OK")
                            {
                                throw new cDBException(s_out);
                            }
                            else
                            {
                                if (s_changecode == "I")
                                {
                                    // For an insert s_mottak_id is still "0", so it is replaced by
                                    // the melding_id now present in the instance's row before the
                                    // reload.
                                    s_mottak_id = mt.ds_object.Tables["t142mottak"].Rows[0]["melding_id"].ToString();
                                }

                                DataTable dt_tmp = new DataTable("Temp");
                                // The id is appended unquoted, as in GetData.
                                activeconn.GetDataTable(ref dt_tmp, "select * from t142mottak where melding_id = " + s_mottak_id);

                                // Her må også sette eventuelle rad-id'er i den aktuelle data-raden
                                if (dt_tmp.Rows.Count == 1)
                                {
                                    // Every column the list row shares with the reloaded record is
                                    // overwritten, so ids and defaults set during Save appear in
                                    // the list. AcceptChanges then makes the row Unchanged so it
                                    // is not replayed. A deleted record reloads as zero rows and
                                    // is left as it is.
                                    foreach (DataColumn dc in row.Table.Columns)
                                    {
                                        if (dt_tmp.Columns.Contains(dc.ColumnName))
                                            row[dc.ColumnName] = dt_tmp.Rows[0][dc.ColumnName];
                                    }

                                    row.AcceptChanges();
                                }
                            }
                        }
                    }
                }
            }
            catch (cDBException ex)
            {
                // A failure stops the loop at the current row; rows handled earlier have already
                // been saved and accepted in the list.
                activeconn.Rollback();
                s_out = ex.JTMessage;
            }
            catch (Exception ex)
            {
                activeconn.Rollback();
                s_out = ex.Message;
            }

            return s_out;
        }
    }
}
