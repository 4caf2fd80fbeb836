/*
 * Reads, creates, changes and deletes incoming messages stored in the t142mottak table, keyed by
 * melding_id, and searches them for list views. An instance holds one message in ds_object, whose
 * table structure cRelTables sets up. GetData loads the row, DeleteData and NewObject change it in
 * memory, and Save writes deletes, then updates, then inserts, through cRelTables. GetData returns
 * nothing, so it records its outcome in s_getdata_out, and the static helpers check that field
 * before going on. DeleteMottak runs load, delete and save inside one transaction. SaveEventList
 * replays each changed row of an edited grid list through its own instance, then refreshes that
 * grid row from the database.
 */
using System;
using System.Data;
using System.Globalization;

using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using FDVLib;

namespace FDVSQL
{
	/// <summary>
	/// Klasse som omfatter alle operasjoner for mottak av eksterne meldinger t.ex. 118 sak
	/// </summary>
    public class cHendelse : cObject // Klasse for en sak (hendelse/melding)
    {
        /// <summary>
        /// Outcome of the last GetData call: "OK" or the error message. It is reset to "OK" at the
        /// start of each call.
        /// </summary>
        private string s_getdata_out = "OK";

        /// <summary>
        /// Builds the empty dataset for one message. The t142mottak table structure comes from
        /// cRelTables, which uses activeconn, so activeconn must be set first. If setup throws,
        /// ds_object is left null, and later calls that touch it will fail.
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

        /// <summary>
        /// Leser rader fra tabellen Mottak hvis melding_id er lik 
        /// strengen s_nodecode.
        /// </summary>
        /// <param name="s_nodecode">melding_id i tabellen mottak</param>
        public override void GetData(string s_nodecode)
        {
            string s_ret = "OK";
            try
            {
                s_getdata_out = "OK";
                s_objecttablename = "t142mottak";
                // Parsing the node code as a long means only a number is put into the SQL. A
                // non-numeric code throws here, and its message ends up in s_getdata_out.
                string s_melding_id = long.Parse(s_nodecode, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                s_ret = activeconn.GetDataSet(ds_object, "t142mottak", cRelTables.Select_t142mottak + " where melding_id = " + s_melding_id);

                if (s_ret != "OK")
                {
                    throw new DatabaseException(s_ret);
                }
                // When the row exists, the object's id and category are taken from it. When it
                // does not, GetData still reports "OK" and the table stays empty, so callers check
                // the row count themselves.
                if (ObjectFound)
                {
                    sobjectid = ds_object.Tables["t142mottak"].Rows[0]["melding_id"].ToString();
                    sobjcategory = "MOTTAK";
                }
            }
            catch (DatabaseException db_exc)
            {
                s_getdata_out = db_exc.DatabaseMessage;
                cUserMessage.ShowMessage(db_exc.DatabaseMessage);
            }
            catch (Exception err)
            {
                s_getdata_out = err.Message;
                cUserMessage.ShowMessage(err.Message);
            }
        }

        /// <summary>
        /// Marks every row of every table in ds_object as Deleted. For a row that was only added in
        /// memory, DataRow.Delete removes it from the table instead. Nothing is sent to the
        /// database until Save runs.
        /// </summary>
        public override string DeleteData()
        {
            string s_ret = "OK";
            try
            {

                foreach (DataTable dt in ds_object.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        dr.Delete(); // Slett datarad
                    }
                }
            }
            catch (DatabaseException ex)
            {
                s_ret = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_ret = ex.Message;
            }
            return s_ret;
        } // End DeleteData

        /// <summary>
        /// Deletes one message by melding_id. The message is loaded, marked deleted and saved
        /// between BeginTransaction and Commit. A failure at any step throws, rolls the transaction
        /// back and returns the message text. Dispose is reached only on the success path.
        /// </summary>
        static public string DeleteMottak(DatabaseHandler conn,string s_object)
        {
            string s_ret = "OK";
            try
            {
                // Lagre i handelsedata
                conn.BeginTransaction();
                cHendelse oHendelse = new cHendelse(conn);
                if (oHendelse != null)
                {
                    oHendelse.GetData(s_object);
                    if (oHendelse.s_getdata_out != "OK")
                        throw new Exception(oHendelse.s_getdata_out);
                    s_ret = oHendelse.DeleteData();
                    if (s_ret != "OK")
                        throw new Exception(s_ret);
                        
                    s_ret = oHendelse.Save();

                    if (s_ret != "OK")
                        throw new Exception(s_ret);

                    conn.Commit();
                    oHendelse.Dispose();
                }
            }
            catch (DatabaseException ex)
            {
                conn.Rollback();
                s_ret = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                conn.Rollback();
                s_ret = ex.Message;
            }
            return s_ret;
        }
        /// <summary>
        /// Appends one blank row to t142mottak. The parent, category and node arguments are not
        /// used. Defaults for status and statusdato are filled in later by Save.
        /// </summary>
        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            try
            {
                DataRow dr_mottak = ds_object.Tables["t142mottak"].NewRow();
                ds_object.Tables["t142mottak"].Rows.Add(dr_mottak);
            }
            catch (DatabaseException db_exc)
            {
                cUserMessage.ShowMessage(db_exc.DatabaseMessage);
            }
        }
        /// <summary>
        /// <p>Dersom gjeldende hendelse skal slettes, vil objektet settes til row deleted. Sletting kan
        /// også gjøres fra listing mode, da blir objektet round Robin ikke nødvendigvis funnet.</p>
        /// </summary>
        /// <returns>"OK" hvis alt er vel, ellers feilmelding</returns>
        public override string Save()
        {
            string s_ret = "OK";
            try
            {
                
                DataTable dt_mottak = ds_object.Tables["t142mottak"];

                // Deletes are sent first. The modified and added loops below read column values,
                // which a deleted row does not allow, so those loops also check RowState before
                // touching a row.
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    s_ret = oRelTables.Save_t142mottak_delete(ref ds_object);
                    if (s_ret != "OK")
                    {
                        throw new DatabaseException(s_ret);
                    }
                }
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    for (int i = 0; i < dt_mottak.Rows.Count; i++)
                    {
                        DataRow dr = dt_mottak.Rows[i];
                        if (dr.RowState == DataRowState.Modified)
                        {

                            // A modified row that has a status but no statusdato gets the current
                            // time as its status date. A row that already has a date keeps it.
                            if (dr["status"].ToString().Length > 0 && dr["statusdato"].ToString().Length == 0)
                            {
                                dr["statusdato"] = DateTime.Now;
                            }
                            dr.EndEdit();
                        }
                    }
                    s_ret = oRelTables.Save_t142mottak_update(ref ds_object);
                    if (s_ret != "OK")
                    {
                        throw new DatabaseException(s_ret);
                    }
                }
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    for (int i = 0; i < dt_mottak.Rows.Count; i++)
                    {
                        DataRow dr = dt_mottak.Rows[i];
                        if (dr.RowState == DataRowState.Added)
                        {
                            // A new row with no status gets "R". That makes the next test true, so
                            // a new row with empty status and statusdato ends up with status "R"
                            // and the current time.
                            if (dr["status"].ToString().Length == 0)
                            {
                                dr["status"] = "R";
                            }
                            if (dr["status"].ToString().Length > 0 && dr["statusdato"].ToString().Length == 0)
                            {
                                dr["statusdato"] = DateTime.Now;
                            }
                            dr.EndEdit();
                        }
                    }
                    // Each of the three writes throws on its first non-"OK" result, so later
                    // groups are skipped. Save opens no transaction of its own; DeleteMottak wraps
                    // it in one.
                    s_ret = oRelTables.Save_t142mottak_insert(ref ds_object);
                    if (s_ret != "OK")
                    {
                        throw new DatabaseException(s_ret);
                    }
                }
            }
            catch (DatabaseException db_exc)
            {
                s_ret = db_exc.DatabaseMessage;
            }
            catch (Exception err)
            {
                s_ret = err.Message;
            }
            return s_ret;
        }

        // Constructors

        public cHendelse(DatabaseHandler conn)
        {
            // The connection must be stored before CreateDataSet, because the cRelTables created
            // there is built from activeconn.
            activeconn = conn;
            CreateDataSet();
        }

        /// <summary>
        /// Runs a search over t142mottak from a list of query terms and fills ds under the table
        /// name t142mottak. Only DatabaseException is caught here, so other errors reach the
        /// caller.
        /// </summary>
        static public string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, System.Collections.ArrayList qry_list)
        {
            string s_ret = "OK";
            try
            {
                string s_where;
                string s_sql;
                s_where = cObject.BuildAdvancedSearchWhere(qry_list, "MOTTAK", "MOTTAK");
                // Three constant columns (searchtype, searchdato, searchkategori) are inserted by
                // replacing the text "from t142mottak" in the base select. If the select does not
                // contain that exact lowercase phrase, the columns are not added.
                s_sql = cFunctions.AddWhereAnd(cRelTables.Select_t142mottak.Replace("from t142mottak", ", 'MOTTAK' as searchtype, null as searchdato, 'MOTTAK' as searchkategori from t142mottak"), s_where);
                s_ret = conn.GetDataSet(ds, "t142mottak", s_sql);

                if (s_ret != "OK")
                {
                    throw new DatabaseException(s_ret);
                }
            }
            catch (DatabaseException ex)
            {
                s_ret = ex.DatabaseMessage;
            }
            return s_ret;
        }

        /// <summary>
        /// Runs a free-text search. An empty search value, or a value that yields an empty WHERE
        /// clause, runs no query and returns "OK". A database error is shown to the user and its
        /// message is also returned.
        /// </summary>
        static public string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
        {
            string s_ret = "OK";
            try
            {
                if (s_value.Length > 0)
                {
                    string s_where = ""; // Running string to search for
                    s_where = cObject.BuildSimpleSearchWhere(s_value, usr_qry, "MOTTAK");
                    if (s_where.Length > 0)
                    {
                        string s_sql = cFunctions.AddWhereAnd(cRelTables.Select_t142mottak.Replace("from t142mottak", ", 'MOTTAK' as searchtype, null as searchdato, 'MOTTAK' as searchkategori from t142mottak"), s_where);
                        s_ret = conn.GetDataSet(ds, "t142mottak", s_sql);

                        if (s_ret != "OK")
                        {
                            throw new DatabaseException(s_ret);
                        }
                    }
                }

            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            return s_ret;
        }

        /// <summary>
        /// <p>Lagrer alle endringer av hendelsesobjekter gjort i listingmode. I eventlisting
        /// vil ikke hendelsesobjekter objektet personen er pointer på være i ds_object. Endringer
        /// oppdages i ds_list som er en kopi av det som vises i GridControl.</p>
        /// </summary>
        /// <param name="ds">List med hendelser</param>
        /// <returns>Returnerer "OK" hvis alt er vel, ellers feilmelding.</returns>
        static public string SaveEventList(DatabaseHandler activeconn, ref DataSet ds)
        {
            string s_ret = "OK";
            try
            {
                if (ds.HasChanges(DataRowState.Modified) ||
                    ds.HasChanges(DataRowState.Added) ||
                    ds.HasChanges(DataRowState.Deleted))
                {
                    // dt_list holds only the changed rows. Here it is used just for its column
                    // list, which decides the fields copied into the object.
                    DataTable dt_list = ds.Tables["t142mottak"].GetChanges();

                    foreach (DataRow dr in ds.Tables["t142mottak"].Rows)
                    {
                        if (dr.RowState == DataRowState.Added ||
                            dr.RowState == DataRowState.Modified ||
                            dr.RowState == DataRowState.Deleted)
                        {
                            cHendelse oHendelse = null;
                            string art = "";
                            string s_objectid = "0";

                            if (dr.RowState == DataRowState.Added)
                            {
                                oHendelse = new cHendelse(activeconn);
                                oHendelse.NewObject("0", "", null);
                                s_objectid = "0";
                                if (oHendelse.DSObject.Tables["t142mottak"].Rows.Count > 0)
                                {
                                    art = "I";
                                }

                            }
                            else if (dr.RowState == DataRowState.Modified)
                            {
                                s_objectid = dr["melding_id"].ToString();
                                oHendelse = new cHendelse(activeconn);
                                oHendelse.GetData(s_objectid);
                                if (oHendelse.s_getdata_out != "OK")
                                    throw new DatabaseException(oHendelse.s_getdata_out);
                                if (oHendelse.DSObject.Tables["t142mottak"].Rows.Count > 0)
                                {
                                    art = "U";
                                }
                            }
                            else if (dr.RowState == DataRowState.Deleted)
                            {
                                // A deleted DataRow allows no access to its current values, so the
                                // key is read from the Original version.
                                s_objectid = dr["melding_id", DataRowVersion.Original].ToString();
                                oHendelse = new cHendelse(activeconn);
                                oHendelse.GetData(s_objectid);
                                if (oHendelse.s_getdata_out != "OK")
                                    throw new DatabaseException(oHendelse.s_getdata_out);
                                if (oHendelse.DSObject.Tables["t142mottak"].Rows.Count > 0)
                                {
                                    art = "D";
                                }
                                s_ret = oHendelse.DeleteData();
                                if (s_ret != "OK")
                                {
                                    throw new DatabaseException(s_ret);
                                }

                            }

                            if (oHendelse != null && art.Length > 0)
                            {
                                DataTable dt_hendelse = oHendelse.DSObject.Tables["t142mottak"];
                                if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified)
                                {

                                    // Copies list values into the object's first row, one column
                                    // at a time. cFunctions.ListColumnEditUpdate decides for each
                                    // column whether it may be written from the list.
                                    for (int j = 0; j < dt_list.Columns.Count; j++)
                                    {
                                        string s_colname = dt_list.Columns[j].ColumnName;
                                        // Sjekk om denne felten normalt ikke skal oppdateres, men så
                                        // oppheves denne sjekken dersom brukeren har spesifisert det i pack_list-defintion. 
                                        if (cFunctions.ListColumnEditUpdate("t142mottak",s_colname,true))
                                        {
                                            dt_hendelse.Rows[0][s_colname] = dr[s_colname];
                                        }
                                    }
                                }
                            }
                            oHendelse.ObjectMode = "List";

                            s_ret = oHendelse.Save();

                            if (s_ret != "OK")
                            {
                                throw new DatabaseException(s_ret);
                            }
                            // A new message gets its melding_id only when it is saved, so the id
                            // is read back from the saved row. Before that, s_objectid is "0".
                            if (art == "I")
                            {
                                s_objectid = oHendelse.ds_object.Tables["t142mottak"].Rows[0]["melding_id"].ToString();
                            }
                            // Oppdater data grid med nye verdier

                            DataTable dt = new DataTable("Temp");
                            // The row is read again from the database, so the grid shows values
                            // set during save, such as status "R" or statusdato. For a deleted
                            // message the read finds no row, and the grid row is not touched.
                            string s_melding_id = long.Parse(s_objectid, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                            activeconn.GetDataTable(dt, "select * from t142mottak where melding_id = " + s_melding_id);
                            if (dt.Rows.Count == 1)
                            {
                                foreach (DataColumn dc in dr.Table.Columns)
                                {
                                    if (dt.Columns.Contains(dc.ColumnName))
                                    {
                                        dr[dc.ColumnName] = dt.Rows[0][dc.ColumnName];
                                    }
                                }
                                // AcceptChanges marks the grid row as unchanged, so a later
                                // HasChanges check does not save it again.
                                dr.AcceptChanges();
                            }

                        }

                    } // End foreach row in list
              } // End has changes
            }
            catch (DatabaseException dberr)
            {
                activeconn.Rollback();
                s_ret = dberr.DatabaseMessage;
            }
            catch (Exception err)
            {
                activeconn.Rollback();
                s_ret = err.Message;
            }
            return s_ret;
        }
    } // End class HENDELSE
} // End Namespace
