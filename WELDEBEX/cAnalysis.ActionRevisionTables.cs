/*
 * Builds the in-memory DataSet for an analysis and its related tables. It also moves rows of three
 * of those tables (rcm_vedltilt, rcm_revisjoner, analysehistorikk) between that DataSet and the
 * database through the shared activeconn connection. For each of these tables, a schema method
 * adds an empty DataTable and an InsertNewRow method appends a row stamped with the analysis id.
 * The Save_..._insert, _update and _delete methods each register a positional command on the
 * connection and then, straight after, hand the whole table to the matching InsertIntoTable,
 * UpdateTable or DeleteFromTable call. The save and InsertNewRow methods report through a returned
 * string, "OK" on success or an error message, rather than by throwing. The t233analysekategori
 * members are static and receive the connection as an argument, and the read-only properties
 * expose fields of row 0 of t163rcm_analyse once ObjectFound is true.
 */
using System;
using System.Data;

using JTLib;
using JTDBConn;

namespace WELDEBEX
{
    /// <summary>Level 3 object</summary>
    public partial class cAnalysis : cObject
    {
        /// <summary>Method SetRCM_Vedltilt_UpdateCommand.</summary>
        /// <remarks>Sets the UPDATE query into the database for the tabel RCM_vedltilt.</remarks>
        public void Set_rcm_vedltilt_UpdateCommand()
        {
            // Any exception while building the command or its parameters is caught and dropped, so
            // this method returns normally and gives its caller no status either way.
            try
            {
                // The thirteen ? placeholders are positional: the eleven SET values come first and
                // the two key values of the WHERE clause come last, so the parameter registrations
                // below must follow exactly this order.
                string sUpdate = "Update rcm_vedltilt set " +
                                       "analyse_id = ?, " +
                                       "vedltilt_id = ?, " +
                                       "vedltype = ?, " +
                                       "interv = ?, " +
                                       "interv_enh = ?, " +
                                       "valgtype = ?, " +
                                       "nedetid = ?, " +
                                       "nedetid_enh = ?, " +
                                       "avd = ?, " +
                                       "omstendighet = ?, " +
                                       "kommentar = ? where analyse_id = ? and vedltilt_id = ?";

                
                activeconn.NewUpdateCommand(sUpdate);
                // The two key columns are registered here with NewParameterNew and again at the
                // end with NewParameterOld; the first pair fills the SET positions and the second
                // pair the WHERE positions, so the statement can write key values that differ from
                // the ones it matches.
                activeconn.NewParameterNew("Update", "analyse_id", "int", 0);
                activeconn.NewParameterNew("Update", "vedltilt_id", "int", 0);
                // The last argument is the size; the varchar2 sizes here follow the column list
                // one for one, while int and double parameters pass 0.
                activeconn.NewParameter("Update", "vedltype", "varchar2", 10);
                activeconn.NewParameter("Update", "interv", "double", 0);
                activeconn.NewParameter("Update", "interv_enh", "varchar2", 3);
                activeconn.NewParameter("Update", "valgtype", "varchar2", 1);
                activeconn.NewParameter("Update", "nedetid", "double", 0);
                activeconn.NewParameter("Update", "nedetid_enh", "varchar2", 3);
                activeconn.NewParameter("Update", "avd", "varchar2", 10);
                activeconn.NewParameter("Update", "omstendighet", "varchar2", 10);
                activeconn.NewParameter("Update", "kommentar", "varchar2", 4000);
                // These two registrations fill the WHERE clause and therefore have to stay after
                // every SET parameter.
                activeconn.NewParameterOld("Update", "analyse_id", "int", 0);
                activeconn.NewParameterOld("Update", "vedltilt_id", "int", 0);
            }
            catch (Exception) { }
        }

        /// <summary>Method DataSet_rcm_vedltilt.</summary>
        /// <remarks>Creates a new table for the dataset, for the table rcm_vedltilt.</remarks>
        public void rcm_vedltilt_DataSet(ref DataSet ds_object, string s_tablename)
        {
            // Column names and types line up with the parameter names of the commands above,
            // because the same table object is later passed to the connection's insert, update and
            // delete calls; no column has a key or default, so every value of a new row starts as
            // DBNull.
            System.Data.DataTable t_table = new DataTable(s_tablename);
            t_table.Columns.Add(new DataColumn("analyse_id", typeof(System.Int32)));
            t_table.Columns.Add(new DataColumn("vedltilt_id", typeof(System.Int32)));
            t_table.Columns.Add(new DataColumn("vedltype", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("interv", typeof(System.Double)));
            t_table.Columns.Add(new DataColumn("interv_enh", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("valgtype", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("nedetid", typeof(System.Double)));
            t_table.Columns.Add(new DataColumn("nedetid_enh", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("avd", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("omstendighet", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("kommentar", typeof(System.String)));

            // DataSet.Tables.Add throws when a table of the same name is already present, so
            // callers either check for the table first, as InsertNewRow_rcm_vedltilt does, or
            // start from a fresh DataSet, as CreateDataSet does.
            ds_object.Tables.Add(t_table);
        }

        /// <summary>Method InsertNewRow_rcm_vedltilt.</summary>
        /// <remarks>Adds a new empty row to the table rcm_vedltilt. And inserts value into
        /// the column analyse_id. This column is need for every insertion into this table.</remarks>
        public string InsertNewRow_rcm_vedltilt(ref DataSet ds, string s_analyse)
        {
            string sRes = "OK";
            try
            {
                // The table is created on demand, which lets a row be added to a DataSet built
                // without it; a later call finds the table and reuses it instead of adding a
                // duplicate.
                if (ds.Tables["rcm_vedltilt"] == null)
                {
                    rcm_vedltilt_DataSet(ref ds, "rcm_vedltilt");
                }
                // NewRow takes its columns from the table schema, so the new row has all eleven
                // columns, each holding DBNull.
                System.Data.DataRow rNew = ds.Tables["rcm_vedltilt"].NewRow();
                // The string is converted to the Int32 column type on assignment: "12" is stored
                // as 12, while a non-numeric value throws before the row is added, and that
                // exception's message is returned instead of "OK".
                rNew["analyse_id"] = s_analyse;
                // Rows.Add puts the row in the Added state, which is what Save_rcm_vedltilt_insert
                // looks for; every other column stays DBNull until the caller fills it.
                ds.Tables["rcm_vedltilt"].Rows.Add(rNew);
            }
            catch (cDBException dBException)
            {
                sRes = dBException.JTMessage;
            }
            catch (Exception e)
            {
               sRes = e.Message;
            }

            // Returns "OK" or the message of the caught exception; nothing is thrown to the
            // caller.
            return sRes;
        }

        /// <summary>Method SaveRCM_Vedltilt_insert.</summary>
        /// <remarks>Saves inserted data in to the table RCM_Vedltilt.</remarks>
        public string Save_rcm_vedltilt_insert(ref DataSet ds_object, string s_analyse)
        {
            string sRes = "OK";
            try
            {
                // A missing table is not treated as an error: the method then skips all work and
                // returns "OK".
                System.Data.DataTable t_table = ds_object.Tables["rcm_vedltilt"];
                if (t_table != null)
                {
                    System.Data.DataRow r_row;
                    // iMaxID starts at 0 and stays 0 when s_analyse does not parse as an integer,
                    // so numbering of new rows then starts at 1.
                    int iMaxID = 0;
                    int iAnalyseID;
                    if (int.TryParse(s_analyse, out iAnalyseID))
                    {
                        // sRes briefly holds the query text, built from the parsed integer rather
                        // than the raw string; GetInteger then receives iMaxID by ref and returns
                        // a status string, which the insert call further down replaces.
                        sRes = "select max(vedltilt_id) from rcm_vedltilt where analyse_id=" + iAnalyseID;
                        sRes = activeconn.GetInteger(sRes, ref iMaxID);
                    }

                    // Only rows in the Added state are touched; rows loaded earlier or already
                    // saved keep their values.
                    for (int i = 0; i < t_table.Rows.Count; i++)
                    {
                        r_row = t_table.Rows[i];
                        if (r_row.RowState == System.Data.DataRowState.Added)
                        {
                            // DBNull.ToString() yields an empty string, so a length of 0 means the
                            // column was never set, and the row then takes the analysis id passed
                            // to this method.
                            if (r_row["analyse_id"].ToString().Length == 0) r_row["analyse_id"] = s_analyse;
                            // Ids continue from the value GetInteger left in iMaxID, and the
                            // counter carries across rows so each new row in this call gets a
                            // distinct id. Example: with iMaxID 4 and three new rows lacking an
                            // id, they get 5, 6 and 7; with iMaxID 0 they get 1, 2 and 3. Rows
                            // that already carry an id keep it and do not advance the counter.
                            if (r_row["vedltilt_id"].ToString().Length == 0)
                            {
                                if (iMaxID == 0)
                                    iMaxID = 1;
                                else
                                    iMaxID++;
                                r_row["vedltilt_id"] = iMaxID;
                            }

                            // EndEdit commits any pending edit so the row's current values are the
                            // ones the connection reads; a row without an open edit is unaffected.
                            r_row.EndEdit();
                        }
                    }

                    // The insert command for this table is registered immediately before
                    // InsertIntoTable, the same pairing every save method in this file uses.
                    Set_rcm_vedltilt_InsertCommand();
                    sRes = activeconn.InsertIntoTable(ref t_table);
                    // A status other than "OK" is turned into a cDBException and caught just
                    // below, so the caller receives that exception's JTMessage rather than the raw
                    // status string.
                    if (sRes != "OK")
                    {
                        throw new cDBException(sRes);
                    }
                }
            }
            catch (cDBException err)
            {
                sRes = err.JTMessage;
            }
            catch (Exception e)
            {
                // Any other exception ends the save and its message is returned, for example a
                // non-numeric s_analyse failing to convert inside the loop above.
                sRes = e.Message;
            }
            finally { }

            return sRes;
        }

        /// <summary>Method SaveRCM_Vedltilt_update.</summary>
        /// <remarks>Saves updated data in to the table RCM_Vedltilt.</remarks>
        public string Save_rcm_vedltilt_update(ref DataSet ds_object)
        {
            string sRes = "OK";
            try
            {
                // As with inserts, a missing table returns "OK" without calling the connection.
                System.Data.DataTable t_table = ds_object.Tables["rcm_vedltilt"];
                if (t_table != null)
                {
                    System.Data.DataRow r_row;
                    for (int i = 0; i < t_table.Rows.Count; i++)
                    {
                        r_row = t_table.Rows[i];
                        // Only Modified rows get their pending edits committed, yet the whole
                        // table, not just these rows, is passed to UpdateTable below.
                        if (r_row.RowState == System.Data.DataRowState.Modified)
                        {
                            r_row.EndEdit();
                        }
                    }

                    // The update command uses both key columns twice, once for the SET list and
                    // once for the WHERE clause, as set up in Set_rcm_vedltilt_UpdateCommand.
                    Set_rcm_vedltilt_UpdateCommand();
                    sRes = activeconn.UpdateTable(ref t_table);
                    if (sRes != "OK")
                    {
                        throw new cDBException(sRes);
                    }
                }
            }
            catch (cDBException err)
            {
                sRes = err.JTMessage;
            }
            catch (Exception e)
            {
                sRes = e.Message;
            }
            finally { }

            return sRes;
        }

        /// <summary>Method SaveRCM_Vedltilt_delete.</summary>
        /// <remarks>Deletes data from the table RCM_Vedltilt.</remarks>
        public string Save_rcm_vedltilt_delete(ref DataSet ds_object)
        {
            string sRes = "OK";
            try
            {
                // No row-state loop runs before a delete; the full table goes to DeleteFromTable
                // together with the delete command registered just before it.
                System.Data.DataTable t_table = ds_object.Tables["rcm_vedltilt"];
                if (t_table != null)
                {
                    Set_rcm_vedltilt_DeleteCommand();
                    sRes = activeconn.DeleteFromTable(ref t_table);
                    if (sRes != "OK")
                    {
                        throw new cDBException(sRes);
                    }
                }
            }
            catch (cDBException err)
            {
                sRes = err.JTMessage;
            }
            catch (Exception e)
            {
                sRes = e.Message;
            }
            finally { }

            return sRes;
        }



        /// <summary>Property Select_rcm_revisjoner.</summary>
        /// <remarks>Returns the SELECT query to the table rcm_revisjoner.</remarks>
        public string Select_rcm_revisjoner
        {
            get { return sel_rcm_revisjoner; }
        }

        /// <summary>Method Set_rcm_revisjoner_DeleteCommand.</summary>
        /// <remarks>Sets the DELETE query into the database for the tabel rcm_revisjoner.</remarks>
        public void Set_rcm_revisjoner_DeleteCommand()
        {
            try
            {
                // Rows are identified by the pair analyse_id and rev_analyse_id, so two key
                // parameters are registered, in that order, for the two placeholders.
                string sDelete = "Delete from rcm_revisjoner where analyse_id = ? and rev_analyse_id = ?";
                
                // The delete command binds only the two key columns, both registered through
                // NewParameterOld.
                activeconn.NewDeleteCommand(sDelete);
                activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
                activeconn.NewParameterOld("Delete", "rev_analyse_id", "int", 0);
            }
            catch (Exception) { }
        }

        /// <summary>Method Set_rcm_revisjoner_InsertCommand.</summary>
        /// <remarks>Sets the INSERT query into the database for the table rcm_revisjoner.</remarks>
        public void Set_rcm_revisjoner_InsertCommand()
        {
            try
            {
                // Four columns and four placeholders, registered below in the same order; revisjon
                // allows 10 characters and kommentar 255.
                string sInsert = "Insert into rcm_revisjoner " +
                                       "(analyse_id, " +
                                       "rev_analyse_id, " +
                                       "revisjon, " +
                                       "kommentar) " +
                                       "values (?, ?, ?, ?)";


                activeconn.NewInsertCommand(sInsert);
                activeconn.NewParameter("Insert", "analyse_id", "int", 0);
                activeconn.NewParameter("Insert", "rev_analyse_id", "int", 0);
                activeconn.NewParameter("Insert", "revisjon", "varchar2", 10);
                activeconn.NewParameter("Insert", "kommentar", "varchar2", 255);
            }
            catch (Exception) { }
        }

        /// <summary>Method Set_rcm_revisjoner_UpdateCommand.</summary>
        /// <remarks>Sets the UPDATE query into the database for the tabel rcm_revisjoner.</remarks> 
        public void Set_rcm_revisjoner_UpdateCommand()
        {
            try
            {
                // Same key pattern as the rcm_vedltilt update: the two key columns are written
                // from the first pair of parameters and matched in the WHERE clause by the pair
                // registered with NewParameterOld.
                string sUpdate = "Update rcm_revisjoner set " +
                                       "analyse_id = ?, " +
                                       "rev_analyse_id = ?, " +
                                       "revisjon = ?, " +
                                       "kommentar = ? where analyse_id = ? and rev_analyse_id = ?";


                activeconn.NewUpdateCommand(sUpdate);
                activeconn.NewParameterNew("Update", "analyse_id", "int", 0);
                activeconn.NewParameterNew("Update", "rev_analyse_id", "int", 0);
                activeconn.NewParameter("Update", "revisjon", "varchar2", 10);
                activeconn.NewParameter("Update", "kommentar", "varchar2", 255);
                activeconn.NewParameterOld("Update", "analyse_id", "int", 0);
                activeconn.NewParameterOld("Update", "rev_analyse_id", "int", 0);
            }
            catch (Exception) { }
        }

        /// <summary>Method DataSet_rcm_revisjoner.</summary>
        /// <remarks>Creates a new table for the dataset, for the table rcm_revisjoner.</remarks>
        public void rcm_revisjoner_DataSet(ref DataSet ds_object, string s_tablename)
        {
            // The four columns mirror the insert statement; rev_analyse_id has no default, so it
            // stays DBNull until the caller sets it.
            System.Data.DataTable t_table = new DataTable(s_tablename);
            t_table.Columns.Add(new DataColumn("analyse_id", typeof(System.Int32)));
            t_table.Columns.Add(new DataColumn("rev_analyse_id", typeof(System.Int32)));
            t_table.Columns.Add(new DataColumn("revisjon", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("kommentar", typeof(System.String)));

            ds_object.Tables.Add(t_table);
        }

        /// <summary>Method InsertNewRow_rcm_revisjoner.</summary>
        /// <remarks>Adds a new empty row to the table rcm_revisjoner. And inserts value into
        /// the column analyse_id. This column is need for every insertion into this table.</remarks>
        public string InsertNewRow_rcm_revisjoner(ref DataSet ds, string s_analyse)
        {
            string sRes = "OK";
            try
            {
                // The table is added on first use only, since adding it a second time to the same
                // DataSet would throw.
                if (ds.Tables["rcm_revisjoner"] == null)
                {
                    rcm_revisjoner_DataSet(ref ds, "rcm_revisjoner");
                }
                System.Data.DataRow rNew = ds.Tables["rcm_revisjoner"].NewRow();
                // analyse_id is the only value set here; the string is converted to Int32 as it is
                // stored, and a non-numeric value throws and is returned as a message.
                rNew["analyse_id"] = s_analyse;
                ds.Tables["rcm_revisjoner"].Rows.Add(rNew);
            }
            catch (cDBException dBException)
            {
                sRes = dBException.JTMessage;
            }
            catch (Exception e)
            {
               sRes = e.Message;
            }

            return sRes;
        }

        /// <summary>Method SaveRCM_Revisjoner_insert.</summary>
        /// <remarks>Saves inserted data in to the table RCM_Revisjoner.</remarks>
        public string Save_rcm_revisjoner_insert(ref DataSet ds_object, string s_analyse)
        {
            string sRes = "OK";
            try
            {
                System.Data.DataTable t_table = ds_object.Tables["rcm_revisjoner"];
                if (t_table != null)
                {
                    System.Data.DataRow r_row;

                    // Unlike the rcm_vedltilt save, this loop fills in no missing values; it only
                    // commits pending edits on Added rows, so rev_analyse_id and the other columns
                    // must already be set by the caller.
                    for (int i = 0; i < t_table.Rows.Count; i++)
                    {
                        r_row = t_table.Rows[i];
                        if (r_row.RowState == System.Data.DataRowState.Added)
                        {
                            r_row.EndEdit();
                        }
                    }

                    // The insert command is registered immediately before InsertIntoTable receives
                    // the table.
                    Set_rcm_revisjoner_InsertCommand();
                    sRes = activeconn.InsertIntoTable(ref t_table);
                    if (sRes != "OK")
                    {
                        throw new cDBException(sRes);
                    }
                }
            }
            catch (cDBException err)
            {
                sRes = err.JTMessage;
            }
            catch (Exception e)
            {
                sRes = e.Message;
            }
            finally { }

            return sRes;
        }

        /// <summary>Method SaveRCM_Revisjoner_update.</summary>
        /// <remarks>Saves updated data in to the table RCM_Revisjoner.</remarks>
        public string Save_rcm_revisjoner_update(ref DataSet ds_object)
        {
            string sRes = "OK";
            try
            {
                System.Data.DataTable t_table = ds_object.Tables["rcm_revisjoner"];
                if (t_table != null)
                {
                    System.Data.DataRow r_row;
                    for (int i = 0; i < t_table.Rows.Count; i++)
                    {
                        r_row = t_table.Rows[i];
                        if (r_row.RowState == System.Data.DataRowState.Modified)
                        {
                            r_row.EndEdit();
                        }
                    }

                    // The update binds the key pair twice, once to write it and once in the WHERE
                    // clause.
                    Set_rcm_revisjoner_UpdateCommand();
                    sRes = activeconn.UpdateTable(ref t_table);
                    if (sRes != "OK")
                    {
                        throw new cDBException(sRes);
                    }
                }
            }
            catch (cDBException err)
            {
                sRes = err.JTMessage;
            }
            catch (Exception e)
            {
                sRes = e.Message;
            }
            finally { }

            return sRes;
        }

        /// <summary>Method SaveRCM_Revisjoner_delete.</summary>
        /// <remarks>Deletes data from the table RCM_Revisjoner.</remarks>
        public string Save_rcm_revisjoner_delete(ref DataSet ds_object)
        {
            string sRes = "OK";
            try
            {
                System.Data.DataTable t_table = ds_object.Tables["rcm_revisjoner"];
                if (t_table != null)
                {
                    // The delete command is registered right before the table is passed to
                    // DeleteFromTable, with no row filtering on this side.
                    Set_rcm_revisjoner_DeleteCommand();
                    sRes = activeconn.DeleteFromTable(ref t_table);
                    if (sRes != "OK")
                    {
                        throw new cDBException(sRes);
                    }
                }
            }
            catch (cDBException err)
            {
                sRes = err.JTMessage;
            }
            catch (Exception e)
            {
                sRes = e.Message;
            }
            finally { }

            return sRes;
        }

        /// <summary>Property Select_t233analysekategori.</summary>
        /// <remarks>Returns the SELECT query to the table t233analysekategori.</remarks>
        public static string Select_t233analysekategori
        {
            // Static, unlike the other Select properties in this file, so it can be read without a
            // cAnalysis instance.
            get { return sel_t233analysekategori; }
        }

        /// <summary>Method Set_t233analysekategori_DeleteCommand.</summary>
        /// <remarks>Sets the DELETE query into the database for the tabel t233analysekategori.</remarks>
        public static void Set_t233analysekategori_DeleteCommand(cDBConn activeconn)
        {
            try
            {
                // In these static methods, activeconn is the parameter, not an instance member, so
                // the command is registered on whichever connection the caller passes; rows are
                // keyed by kode alone.
                string sDelete = "Delete from t233analysekategori where kode = ?";
                
                activeconn.NewDeleteCommand(sDelete);
                activeconn.NewParameterOld("Delete", "kode", "varchar2", 10);
            }
            catch (Exception) { }
        }

        /// <summary>Method Set_t233analysekategori_InsertCommand.</summary>
        /// <remarks>Sets the INSERT query into the database for the table t233analysekategori.</remarks>
        public static void Set_t233analysekategori_InsertCommand(cDBConn activeconn)
        {
            try
            {
                // Fifteen columns and fifteen placeholders: kode, six language descriptions of up
                // to 255 characters, two 10-character fields and six one-character fields,
                // registered below in this order.
                string sInsert = "Insert into t233analysekategori " +
                                       "(kode, " +
                                       "beskrivelse_no, " +
                                       "beskrivelse_en, " +
                                       "beskrivelse_se, " +
                                       "beskrivelse_de, " +
                                       "beskrivelse_es, " +
                                       "beskrivelse_fr, " +
                                       "aks_risiko, " +
                                       "uaks_risiko, " +
                                       "risiko, " +
                                       "beslutn, " +
                                       "vedlhold, " +
                                       "jobbpakker, " +
                                       "kostnader, " +
                                       "feilinfo) " +
                                       "values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";


                // Each registration here uses the same name, type and size as the matching one in
                // Set_t233analysekategori_UpdateCommand.
                activeconn.NewInsertCommand(sInsert);
                activeconn.NewParameter("Insert", "kode", "varchar2", 10);
                activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
                activeconn.NewParameter("Insert", "aks_risiko", "varchar2", 10);
                activeconn.NewParameter("Insert", "uaks_risiko", "varchar2", 10);
                activeconn.NewParameter("Insert", "risiko", "varchar2", 1);
                activeconn.NewParameter("Insert", "beslutn", "varchar2", 1);
                activeconn.NewParameter("Insert", "vedlhold", "varchar2", 1);
                activeconn.NewParameter("Insert", "jobbpakker", "varchar2", 1);
                activeconn.NewParameter("Insert", "kostnader", "varchar2", 1);
                activeconn.NewParameter("Insert", "feilinfo", "varchar2", 1);
            }
            catch (Exception) { }
        }

        /// <summary>Method Set_t233analysekategori_UpdateCommand.</summary>
        /// <remarks>Sets the UPDATE query into the database for the tabel t233analysekategori.</remarks> 
        public static void Set_t233analysekategori_UpdateCommand(cDBConn activeconn)
        {
            try
            {
                // Sixteen placeholders: fifteen SET values including kode, then the kode of the
                // WHERE clause, filled by the NewParameterOld registration at the end; kode thus
                // appears both as a written value and as the match condition.
                string sUpdate = "Update t233analysekategori set " +
                                       "kode = ?, " +
                                       "beskrivelse_no = ?, " +
                                       "beskrivelse_en = ?, " +
                                       "beskrivelse_se = ?, " +
                                       "beskrivelse_de = ?, " +
                                       "beskrivelse_es = ?, " +
                                       "beskrivelse_fr = ?, " +
                                       "aks_risiko = ?, " +
                                       "uaks_risiko = ?, " +
                                       "risiko = ?, " +
                                       "beslutn = ?, " +
                                       "vedlhold = ?, " +
                                       "jobbpakker = ?, " +
                                       "kostnader = ?, " +
                                       "feilinfo = ? where kode = ?";


                activeconn.NewUpdateCommand(sUpdate);
                activeconn.NewParameterNew("Update", "kode", "varchar2", 10);
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
                activeconn.NewParameter("Update", "aks_risiko", "varchar2", 10);
                activeconn.NewParameter("Update", "uaks_risiko", "varchar2", 10);
                activeconn.NewParameter("Update", "risiko", "varchar2", 1);
                activeconn.NewParameter("Update", "beslutn", "varchar2", 1);
                activeconn.NewParameter("Update", "vedlhold", "varchar2", 1);
                activeconn.NewParameter("Update", "jobbpakker", "varchar2", 1);
                activeconn.NewParameter("Update", "kostnader", "varchar2", 1);
                activeconn.NewParameter("Update", "feilinfo", "varchar2", 1);
                activeconn.NewParameterOld("Update", "kode", "varchar2", 10);
            }
            catch (Exception) { }
        }

        /// <summary>Method DataSet_t233analysekategori.</summary>
        /// <remarks>Creates a new table for the dataset, for the table t233analysekategori.</remarks>
        public static void t233analysekategori_DataSet(ref DataSet ds_object, string s_tablename)
        {
            // All fifteen columns are strings, the one-character flags included; the caller
            // chooses the table name, which must not already exist in ds_object.
            System.Data.DataTable t_table = new DataTable(s_tablename);
            t_table.Columns.Add(new DataColumn("kode", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("beskrivelse_no", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("beskrivelse_en", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("beskrivelse_se", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("beskrivelse_de", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("beskrivelse_es", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("beskrivelse_fr", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("aks_risiko", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("uaks_risiko", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("risiko", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("beslutn", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("vedlhold", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("jobbpakker", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("kostnader", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("feilinfo", typeof(System.String)));

            ds_object.Tables.Add(t_table);
        }


        /// <summary>Property Select_analysehistorikk.</summary>
        /// <remarks>Returns the SELECT query to the table analysehistorikk.</remarks>
        public string Select_analysehistorikk
        {
            get { return sel_analysehistorikk; }
        }

        /// <summary>Method Set_analysehistorikk_DeleteCommand.</summary>
        /// <remarks>Sets the DELETE query into the database for the tabel analysehistorikk.</remarks>
        public void Set_analysehistorikk_DeleteCommand()
        {
            try
            {
                // Entries are keyed by analyse_id plus indeks, the running number that
                // Save_analysehistorikk_insert assigns.
                string sDelete = "Delete from analysehistorikk where analyse_id = ? and indeks = ?";
                
                activeconn.NewDeleteCommand(sDelete);
                activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
                activeconn.NewParameterOld("Delete", "indeks", "int", 0);
            }
            catch (Exception) { }
        }

        /// <summary>Method Set_analysehistorikk_InsertCommand.</summary>
        /// <remarks>Sets the INSERT query into the database for the table analysehistorikk.</remarks>
        public void Set_analysehistorikk_InsertCommand()
        {
            try
            {
                // Six columns; dato is bound as a date and the two free-text fields allow up to
                // 4000 characters.
                string sInsert = "Insert into analysehistorikk " +
                                       "(analyse_id, " +
                                       "indeks, " +
                                       "dato, " +
                                       "brukerid, " +
                                       "deltakere, " +
                                       "kommentar) " +
                                       "values (?, ?, ?, ?, ?, ?)";


                activeconn.NewInsertCommand(sInsert);
                activeconn.NewParameter("Insert", "analyse_id", "int", 0);
                activeconn.NewParameter("Insert", "indeks", "int", 0);
                activeconn.NewParameter("Insert", "dato", "date", 70);
                activeconn.NewParameter("Insert", "brukerid", "varchar2", 10);
                activeconn.NewParameter("Insert", "deltakere", "varchar2", 4000);
                activeconn.NewParameter("Insert", "kommentar", "varchar2", 4000);
            }
            catch (Exception) { }
        }

        /// <summary>Method Set_analysehistorikk_UpdateCommand.</summary>
        /// <remarks>Sets the UPDATE query into the database for the tabel analysehistorikk.</remarks> 
        public void Set_analysehistorikk_UpdateCommand()
        {
            try
            {
                string sUpdate = "Update analysehistorikk set " +
                                       "analyse_id = ?, " +
                                       "indeks = ?, " +
                                       "dato = ?, " +
                                       "brukerid = ?, " +
                                       "deltakere = ?, " +
                                       "kommentar = ? where analyse_id = ? and indeks = ?";


                // The key pair analyse_id and indeks is registered first for the SET list and
                // again at the end for the WHERE clause.
                activeconn.NewUpdateCommand(sUpdate);
                activeconn.NewParameterNew("Update", "analyse_id", "int", 0);
                activeconn.NewParameterNew("Update", "indeks", "int", 0);
                activeconn.NewParameter("Update", "dato", "date", 70);
                activeconn.NewParameter("Update", "brukerid", "varchar2", 10);
                activeconn.NewParameter("Update", "deltakere", "varchar2", 4000);
                activeconn.NewParameter("Update", "kommentar", "varchar2", 4000);
                activeconn.NewParameterOld("Update", "analyse_id", "int", 0);
                activeconn.NewParameterOld("Update", "indeks", "int", 0);
            }
            catch (Exception) { }
        }

        /// <summary>Method DataSet_analysehistorikk.</summary>
        /// <remarks>Creates a new table for the dataset, for the table analysehistorikk.</remarks>
        public void analysehistorikk_DataSet(ref DataSet ds_object, string s_tablename)
        {
            // dato is a DateTime column, so the DateTime.Now default applied at save time is
            // stored as a date value; indeks is Int32, which lets Compute take its maximum
            // numerically.
            System.Data.DataTable t_table = new DataTable(s_tablename);
            t_table.Columns.Add(new DataColumn("analyse_id", typeof(System.Int32)));
            t_table.Columns.Add(new DataColumn("indeks", typeof(System.Int32)));
            t_table.Columns.Add(new DataColumn("dato", typeof(System.DateTime)));
            t_table.Columns.Add(new DataColumn("brukerid", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("deltakere", typeof(System.String)));
            t_table.Columns.Add(new DataColumn("kommentar", typeof(System.String)));

            ds_object.Tables.Add(t_table);
        }

        /// <summary>Method InsertNewRow_analysehistorikk.</summary>
        /// <remarks>Adds a new empty row to the table analysehistorikk. And inserts value into
        /// the column analyse_id. This column is need for every insertion into this table.</remarks>
        public string InsertNewRow_analysehistorikk(ref DataSet ds, string s_analyse)
        {
            string sRes = "OK";
            try
            {
                if (ds.Tables["analysehistorikk"] == null)
                {
                    // Created on demand, as for the other tables, so repeated calls share one
                    // table.
                    analysehistorikk_DataSet(ref ds, "analysehistorikk");
                }
                System.Data.DataRow rNew = ds.Tables["analysehistorikk"].NewRow();
                // The analysis id string is converted to Int32 here; other columns, including
                // indeks, dato and brukerid, are filled later by Save_analysehistorikk_insert if
                // left empty.
                rNew["analyse_id"] = s_analyse;
                ds.Tables["analysehistorikk"].Rows.Add(rNew);
            }
            catch (cDBException dBException)
            {
                sRes = dBException.JTMessage;
            }
            catch (Exception e)
            {
               sRes = e.Message;
            }

            return sRes;
        }

        /// <summary>Method SaveAnalyseHistorikk_insert.</summary>
        /// <remarks>Saves inserted data in to the table AnalyseHistorikk.</remarks>
        public string Save_analysehistorikk_insert(ref DataSet ds_object, string s_analyse)
        {
            string sRes = "OK";
            try
            {
                // A missing table makes the method return "OK" without doing anything.
                System.Data.DataTable t_table = ds_object.Tables["analysehistorikk"];
                if (t_table != null)
                {
                    System.Data.DataRow r_row;

                    for (int i = 0; i < t_table.Rows.Count; i++)
                    {
                        r_row = t_table.Rows[i];
                        if (r_row.RowState == System.Data.DataRowState.Added)
                        {
                            // Empty analyse_id, brukerid and dato are filled from the method
                            // argument, cStartData.JTUser and the local clock respectively; values
                            // the caller already set are kept.
                            if (r_row["analyse_id"].ToString().Length == 0) r_row["analyse_id"] = s_analyse;
                            if (r_row["brukerid"].ToString().Length == 0) r_row["brukerid"] = cStartData.JTUser;
                            if (r_row["dato"].ToString().Length == 0) r_row["dato"] = DateTime.Now;
                            // indeks is numbered from the rows in memory, not from the database:
                            // Compute takes the maximum over the table as it stands, including
                            // indexes assigned earlier in this loop. Example: loaded rows with
                            // indeks 1 and 2 plus two new rows give 3 and then 4; on a table with
                            // no indeks values Compute yields DBNull, whose text is empty, so the
                            // first row gets 1.
                            if (r_row["indeks"].ToString().Length == 0)
                            {
                                string s_max = t_table.Compute("max(indeks)", "").ToString();
                                if (s_max.Length > 0)
                                {
                                    r_row["indeks"] = Convert.ToInt32(s_max) + 1;
                                }
                                else
                                {
                                    r_row["indeks"] = 1;
                                }
                            }
                            // Commits the filled-in defaults so they are current when
                            // InsertIntoTable reads the table.
                            r_row.EndEdit();
                        }
                    }

                    // The insert command is registered immediately before the table is handed to
                    // InsertIntoTable.
                    Set_analysehistorikk_InsertCommand();
                    sRes = activeconn.InsertIntoTable(ref t_table);
                    if (sRes != "OK")
                    {
                        throw new cDBException(sRes);
                    }
                }
            }
            catch (cDBException err)
            {
                sRes = err.JTMessage;
            }
            catch (Exception e)
            {
                sRes = e.Message;
            }
            finally { }

            return sRes;
        }

        /// <summary>Method SaveAnalyseHistorikk_update.</summary>
        /// <remarks>Saves updated data in to the table AnalyseHistorikk.</remarks>
        public string Save_analysehistorikk_update(ref DataSet ds_object)
        {
            string sRes = "OK";
            try
            {
                System.Data.DataTable t_table = ds_object.Tables["analysehistorikk"];
                if (t_table != null)
                {
                    System.Data.DataRow r_row;
                    for (int i = 0; i < t_table.Rows.Count; i++)
                    {
                        r_row = t_table.Rows[i];
                        if (r_row.RowState == System.Data.DataRowState.Modified)
                        {
                            r_row.EndEdit();
                        }
                    }

                    Set_analysehistorikk_UpdateCommand();
                    // The whole table goes to UpdateTable; only Modified rows had their edits
                    // committed above.
                    sRes = activeconn.UpdateTable(ref t_table);
                    if (sRes != "OK")
                    {
                        throw new cDBException(sRes);
                    }
                }
            }
            catch (cDBException err)
            {
                sRes = err.JTMessage;
            }
            catch (Exception e)
            {
                sRes = e.Message;
            }
            finally { }

            return sRes;
        }

        /// <summary>Method SaveAnalyseHistorikk_delete.</summary>
        /// <remarks>Deletes data from the table AnalyseHistorikk.</remarks>
        public string Save_analysehistorikk_delete(ref DataSet ds_object)
        {
            string sRes = "OK";
            try
            {
                System.Data.DataTable t_table = ds_object.Tables["analysehistorikk"];
                if (t_table != null)
                {
                    // The delete command, keyed on analyse_id and indeks, is set just before
                    // DeleteFromTable receives the table.
                    Set_analysehistorikk_DeleteCommand();
                    sRes = activeconn.DeleteFromTable(ref t_table);
                    if (sRes != "OK")
                    {
                        throw new cDBException(sRes);
                    }
                }
            }
            catch (cDBException err)
            {
                sRes = err.JTMessage;
            }
            catch (Exception e)
            {
                sRes = e.Message;
            }
            finally { }

            return sRes;
        }

        /// <summary>
        /// Replaces ds_object with a new DataSet of thirteen tables, some built by this class and
        /// some by a cRelTables object created on the same connection; oRelTables is replaced as
        /// well.
        /// </summary>
        protected override void CreateDataSet()
        {
            try
            {
                // A fresh DataSet is required because each schema method adds its table with
                // DataSet.Tables.Add, which rejects a name that is already present.
                ds_object = new DataSet();
                oRelTables = new cRelTables(activeconn);
                t163rcm_analyse_DataSet(ref ds_object, "t163rcm_analyse");
                t164rcm_kostnader_DataSet(ref ds_object, "t164rcm_kostnader");
                t165rcm_kost_rader_DataSet(ref ds_object, "t165rcm_kost_rader");
                t166rcm_risiko_DataSet(ref ds_object, "t166rcm_risiko");
                t167rcm_beslutn_DataSet(ref ds_object, "t167rcm_beslutn");
                oRelTables.t168rcm_jobb_DataSet(ref ds_object, "t168rcm_jobb");
                t185rcm_resdeler_DataSet(ref ds_object, "t185rcm_resdeler");
                analysehistorikk_DataSet(ref ds_object, "analysehistorikk");
                // The same schema method builds two tables, objekt_rel_i and objekt_rel_d, which
                // differ only in the name passed.
                oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_i");
                oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_d");
                rcm_revisjoner_DataSet(ref ds_object, "rcm_revisjoner");
                oRelTables.rel_rcm_objekt_DataSet(ref ds_object, "rel_rcm_objekt");
                rcm_vedltilt_DataSet(ref ds_object, "rcm_vedltilt");
            }
            catch (Exception)
            {
                // If any schema method throws, ds_object is set to null instead of keeping a
                // DataSet with only some of its tables.
                ds_object = null;
            }
        }


        /// <summary>Property RCMInterval.</summary>
        /// <remarks>Gets the interval for a RCM analysis.</remarks>
        public int RCMInterval
        {
            // Returns the stored field directly; unlike RCMInt it does not read the analysis row.
            get { return i_rcminterval; }
        }

        /// <summary>Property RCMNedetid.</summary>
        /// <remarks>Gets the nedetid for a RCM analysis.</remarks>
        public int RCMNedetid
        {
            get { return i_rcmnedetid; }
        }

        /// <summary>Property RCMAvdeling.</summary>
        /// <remarks>Gets the responsibility authority for a RCM analysis.</remarks>
        public string RCMAvdeling
        {
            get
            {
                // The properties from here on read row 0 of t163rcm_analyse only when ObjectFound
                // is true and otherwise return an empty string or 0; a DBNull column also reads as
                // an empty string through ToString().
                if (ObjectFound)
                {
                    // Rows[0] treats the first row of t163rcm_analyse as the loaded analysis.
                    return ds_object.Tables["t163rcm_analyse"].Rows[0]["avd"].ToString();
                }
                else
                {
                    return "";
                }
            }
        }

	        /// <summary>Property RCMEquipID - RW.</summary>
        /// <remarks>Gets the unit or component connected to the analysis.</remarks>
        public string RCMEquipID
        {
            get
            {
                if (ObjectFound)
                {
                    return ds_object.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();
                }
                else
                {
                    return "";
                }
            }
	            // The setter changes only the in-memory row; when ObjectFound is false the value
	            // is ignored without an error, and nothing is written to the database here.
	            set 	
	            { 
	                if (ObjectFound)
	                {
	                    ds_object.Tables["t163rcm_analyse"].Rows[0]["objid"] = value;
	                }
	            }
        }

        /// <summary>Property RCMParentID - RW.</summary>
        /// <remarks>Gets the analysis superior object.</remarks>
        public string RCMParentID
        {
            get
            {
                if (ObjectFound)
                {
                    return ds_object.Tables["t163rcm_analyse"].Rows[0]["parent_objectid"].ToString();
                }
                else
                {
                    return "";
                }
            }
	            // Same rule as the RCMEquipID setter: the value lands in row 0 only when
	            // ObjectFound is true and is otherwise dropped.
	            set 	
	            { 
	                if (ObjectFound)
	                {
	                    ds_object.Tables["t163rcm_analyse"].Rows[0]["parent_objectid"] = value;
	                }
	            }
        }

        /// <summary>Property RCMOmstendighet.</summary>
        /// <remarks>Gets the circumstance for a RCM analysis.</remarks>
        public string RCMOmstendighet
        {
            get
            {
                if (ObjectFound)
                {
                    return ds_object.Tables["t163rcm_analyse"].Rows[0]["omstendighet"].ToString();
                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary>Property RCMInt.</summary>
        /// <remarks>Gets the time for maintainance for a RCM analysis.</remarks>
        public int RCMInt
        {
            get
            {
                if (ObjectFound)
                {
                    // An empty text means DBNull, which Convert.ToInt32 would reject, so 0 is
                    // returned instead of converting.
                    if (ds_object.Tables["t163rcm_analyse"].Rows[0]["interv"].ToString().Length > 0)
                    {
                        // If the stored value is fractional, Convert.ToInt32 rounds it to the
                        // nearest whole number with ties to even, so 2.5 gives 2 and 3.5 gives 4.
                        return Convert.ToInt32(ds_object.Tables["t163rcm_analyse"].Rows[0]["interv"]);
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>Property RCMInt_enh.</summary>
        /// <remarks>Gets the time unit for a RCM analysis.</remarks>
        public string RCMInt_enh
        {
            get
            {
                if (ObjectFound)
                {
                    return ds_object.Tables["t163rcm_analyse"].Rows[0]["interv_enh"].ToString();
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>Property RCMNede.</summary>
        /// <remarks>Gets the downtime for a RCM analysis.</remarks>
        public int RCMNede
        {
            get
            {
                if (ObjectFound)
                {
                    // Same handling as RCMInt: DBNull gives 0, and any other value is converted
                    // and rounded, so 1.5 gives 2.
                    if (ds_object.Tables["t163rcm_analyse"].Rows[0]["nedetid"].ToString().Length > 0)
                    {
                        return Convert.ToInt32(ds_object.Tables["t163rcm_analyse"].Rows[0]["nedetid"]);
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>Property RCMNede_enh.</summary>
        /// <remarks>Gets the downtime unit for a RCM analysis.</remarks>
        public string RCMNede_enh
        {
            get
            {
                if (ObjectFound)
                {
                    return ds_object.Tables["t163rcm_analyse"].Rows[0]["nedetid_enh"].ToString();
                }
                else
                {
                    return "";
                }
            }
        }
    }
}
