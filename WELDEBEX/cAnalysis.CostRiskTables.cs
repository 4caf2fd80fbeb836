/*
 * Reads, builds and saves several child tables of an analysis kept in a DataSet, each under its
 * database table name (t164rcm_kostnader, t165rcm_kost_rader, t166rcm_risiko, t167rcm_beslutn,
 * t185rcm_resdeler and rcm_vedltilt). Most tables get a select string, Set_*Command methods that
 * register a '?' statement and its parameters on the shared activeconn, a builder that adds an
 * empty DataTable with matching columns, an InsertNewRow method and Save_*_insert, update and
 * delete methods. Each save method prepares the rows, calls its Set_*Command just before passing
 * the whole DataTable to activeconn, and reports "OK" or an error text instead of throwing.
 * SaveDownTimeCosts reprices the kosttype N rows of t165rcm_kost_rader from the first
 * t163rcm_analyse row before those rows are saved.
 */
using System;
using System.Data;

using JTDBConn;
using JTLib.JTdate;

namespace WELDEBEX
{
    public partial class cAnalysis : cObject
    {
        #region t164rcm_kostnader

        /// <summary>
        /// Builds the t164rcm_kostnader delete command and passes the whole table to
        /// DeleteFromTable. A DataSet without that table is not an error and yields "OK". A non-OK
        /// text from the connection is thrown as cDBException only so the catch below turns it back
        /// into the return value, so callers get "OK" or an error message rather than an exception.
        /// </summary>
        public string Save_t164rcm_kostnader_delete(ref DataSet ds_object)
        {
            string s = "OK";
            try
            {
                // Tables[name] gives null when the DataSet holds no table of that name, which is
                // why the null test skips the save instead of letting it fail.
                DataTable dt_table = ds_object.Tables["t164rcm_kostnader"];
                if (dt_table != null)
                {
                    this.Set_t164rcm_kostnader_DeleteCommand();
                    s = this.activeconn.DeleteFromTable(ref dt_table);
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }
                }
            }
            catch (cDBException e)
            {
                // cDBException errors report through JTMessage and any other exception through its
                // Message; both end up as the returned text.
                s = e.JTMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }

            finally
            {
            }

            return s;
        }

        #endregion

        #region t165rcm_kost_rader

        /// <summary>
        /// The column list matches t165rcm_kost_rader_DataSet and the insert command one for one,
        /// so a table filled by this select has the shape the commands below expect.
        /// </summary>
        public const string sel_t165rcm_kost_rader = "select analyse_id, vedltype, kosttype, kode, ant_pers, antall, antall_enh, pris from t165rcm_kost_rader";

        public string Select_t165rcm_kost_rader
        {
            get
            {
                return sel_t165rcm_kost_rader;
            }
        }

        /// <summary>
        /// Rows are deleted by the four-part key analyse_id, vedltype, kosttype and kode. Each key
        /// is registered with NewParameterOld, the same call the update command uses for its where
        /// clause.
        /// </summary>
        public void Set_t165rcm_kost_rader_DeleteCommand()
        {
            try
            {
                string s_delete = "Delete from  t165rcm_kost_rader where analyse_id = ? and vedltype = ? and kosttype = ? and kode = ?";
                this.activeconn.NewDeleteCommand(s_delete);
                this.activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
                this.activeconn.NewParameterOld("Delete", "vedltype", "varchar2", 10);
                this.activeconn.NewParameterOld("Delete", "kosttype", "varchar2", 10);
                this.activeconn.NewParameterOld("Delete", "kode", "varchar2", 80);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// The parameters are registered in the same order as the eight '?' placeholders and the
        /// column list. Keep all three in step when a column is added or moved.
        /// </summary>
        public void Set_t165rcm_kost_rader_InsertCommand()
        {
            try
            {
                string s_insert = "Insert into t165rcm_kost_rader (analyse_id, vedltype, kosttype, kode, ant_pers, antall, antall_enh, pris) " +
                "values (?, ?, ?, ?, ?, ?, ?, ?)";
                this.activeconn.NewInsertCommand(s_insert);
                this.activeconn.NewParameter("Insert", "analyse_id", "int", 0);
                this.activeconn.NewParameter("Insert", "vedltype", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "kosttype", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "kode", "varchar2", 80);
                this.activeconn.NewParameter("Insert", "ant_pers", "int", 0);
                // antall and pris are doubles, matching the double columns of the table built by
                // t165rcm_kost_rader_DataSet. pris is the value the insert and update saves
                // overwrite for kosttype P rows.
                this.activeconn.NewParameter("Insert", "antall", "double", 0);
                this.activeconn.NewParameter("Insert", "antall_enh", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "pris", "double", 0);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// The set list includes the key columns themselves and the where clause repeats them, so a
        /// key can be edited. The four key parameters are registered twice, first with
        /// NewParameterNew for the set list and last with NewParameterOld for the where clause:
        /// twelve parameters for twelve placeholders.
        /// </summary>
        public void Set_t165rcm_kost_rader_UpdateCommand()
        {
            try
            {
                string s_update = "Update t165rcm_kost_rader set analyse_id = ?, vedltype = ?, kosttype = ?, kode = ?, ant_pers = ?, antall = ?, antall_enh = ?, pris = ? " +
                "where analyse_id = ? and vedltype = ? and kosttype = ? and kode = ?";
                this.activeconn.NewUpdateCommand(s_update);
                this.activeconn.NewParameterNew("Update", "analyse_id", "int", 0);
                this.activeconn.NewParameterNew("Update", "vedltype", "varchar2", 10);
                this.activeconn.NewParameterNew("Update", "kosttype", "varchar2", 10);
                this.activeconn.NewParameterNew("Update", "kode", "varchar2", 80);
                // The non-key columns use plain NewParameter, as in the insert command.
                this.activeconn.NewParameter("Update", "ant_pers", "int", 0);
                this.activeconn.NewParameter("Update", "antall", "double", 0);
                // antall_enh is declared with size 10 here, the same as for insert, so unit
                // codes are kept whole on update.
                this.activeconn.NewParameter("Update", "antall_enh", "varchar2", 10);
                this.activeconn.NewParameter("Update", "pris", "double", 0);
                // These four bind the where clause, after all eight set values and in the same
                // order as its placeholders.
                this.activeconn.NewParameterOld("Update", "analyse_id", "int", 0);
                this.activeconn.NewParameterOld("Update", "vedltype", "varchar2", 10);
                this.activeconn.NewParameterOld("Update", "kosttype", "varchar2", 10);
                this.activeconn.NewParameterOld("Update", "kode", "varchar2", 80);

            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Builds an empty table with the same eight columns and types as the select and insert
        /// lists and adds it under s_tablename. Tables.Add throws when the DataSet already holds a
        /// table of that name, so callers check first, as InsertNewRow_t165rcm_kost_rader does.
        /// </summary>
        public void t165rcm_kost_rader_DataSet(ref DataSet ds_object, string s_tablename)
        {
            DataTable dtable = new DataTable(s_tablename);
            dtable.Columns.Add(new DataColumn("analyse_id", typeof(int)));
            dtable.Columns.Add(new DataColumn("vedltype", typeof(string)));
            dtable.Columns.Add(new DataColumn("kosttype", typeof(string)));
            dtable.Columns.Add(new DataColumn("kode", typeof(string)));
            dtable.Columns.Add(new DataColumn("ant_pers", typeof(int)));
            dtable.Columns.Add(new DataColumn("antall", typeof(double)));
            dtable.Columns.Add(new DataColumn("antall_enh", typeof(string)));
            dtable.Columns.Add(new DataColumn("pris", typeof(double)));
            
            ds_object.Tables.Add(dtable);
            
        }
        /// <summary>
        /// Appends one blank row that carries only analyse_id, creating the table first if the
        /// DataSet lacks it. Rows.Add puts the row in the Added state, so the next
        /// Save_t165rcm_kost_rader_insert picks it up. In a table from t165rcm_kost_rader_DataSet,
        /// analyse_id is an int column, so "12" is stored as 12, while a string that does not
        /// convert throws and its message is returned instead of "OK".
        /// </summary>
        public string InsertNewRow_t165rcm_kost_rader(ref DataSet ds, string s_analyse)
        {
            string s = "OK";
            try
            {

                if (ds.Tables["t165rcm_kost_rader"] == null)
                {
                    this.t165rcm_kost_rader_DataSet(ref ds, "t165rcm_kost_rader");
                }
                DataRow row = ds.Tables["t165rcm_kost_rader"].NewRow();
                row["analyse_id"] = s_analyse;
                ds.Tables["t165rcm_kost_rader"].Rows.Add(row);

            }
            catch (cDBException e)
            {
                s = e.JTMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }

            return s;
        }
        /// <summary>
        /// Prepares every row in the Added state and then passes the whole table to
        /// InsertIntoTable; rows in other states are not touched by the loop. DBNull turns into ""
        /// under ToString, so an Added row without an id gets s_analyse here. That includes the row
        /// SaveDownTimeCosts adds.
        /// </summary>
        public string Save_t165rcm_kost_rader_insert(ref DataSet ds_object, string s_analyse)
        {
            string s = "OK";
            try
            {
                DataTable dt_table = ds_object.Tables["t165rcm_kost_rader"];
                if (dt_table != null)
                {
                    DataRow row;
                    for (int i = 0; i < dt_table.Rows.Count; i++)
                    {
                        row = dt_table.Rows[i];
                        //Changed rows only
                        if (row.RowState == DataRowState.Added)
                        {
                            if (row["analyse_id"].ToString().Length == 0)
                            {
                                row["analyse_id"] = s_analyse;
                            }
                            if (row["kosttype"].ToString() == "P")
                            {
                                row["pris"] = cCommonSQL.GetPricePerHour(activeconn, row["kode"].ToString()) * FindHours("P", System.Convert.ToDouble(row["antall"]), row["antall_enh"].ToString());
                            }
                            // EndEdit closes any edit still open on the row, such as one left by a
                            // bound control, so the values set above are the row's current ones
                            // when the table is written.
                            row.EndEdit();
                        }
                    }
                    // The insert command is built only after all prices are set, directly before
                    // InsertIntoTable uses it.
                    Set_t165rcm_kost_rader_InsertCommand();
                    s = this.activeconn.InsertIntoTable(ref dt_table);
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }
                }
            }
            catch (cDBException e)
            {
                s = e.JTMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }

            finally
            {
            }

            return s;
        }
        /// <summary>
        /// Same pattern as the insert save, but for rows in the Modified state. kosttype P rows
        /// have pris recomputed from the current kode, antall and antall_enh, so a price entered by
        /// hand on such a row is replaced. Writing pris leaves the row Modified. Unlike the insert
        /// save, no analyse_id is filled in.
        /// </summary>
        public string Save_t165rcm_kost_rader_update(ref DataSet ds_object)
        {
            string s = "OK";
            try
            {
                DataTable dt_table = ds_object.Tables["t165rcm_kost_rader"];
                if (dt_table != null)
                {
                    DataRow row;
                    for (int i = 0; i < dt_table.Rows.Count; i++)
                    {
                        row = dt_table.Rows[i];
                        //Changed rows only
                        if (row.RowState == DataRowState.Modified)
                        {
                            if (row["kosttype"].ToString() == "P")
                            {
                                row["pris"] = cCommonSQL.GetPricePerHour(activeconn, row["kode"].ToString()) * FindHours("P", System.Convert.ToDouble(row["antall"]), row["antall_enh"].ToString());
                            }
                            row.EndEdit();
                        }
                    }
                    Set_t165rcm_kost_rader_UpdateCommand();
                    s = this.activeconn.UpdateTable(ref dt_table);
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }
                }
            }
            catch (cDBException e)
            {
                s = e.JTMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }

            finally
            {
            }

            return s;
        }
        /// <summary>
        /// Works like the t164rcm_kostnader delete but uses this table's four-part key command. The
        /// whole table, with rows in any state, goes to DeleteFromTable.
        /// </summary>
        public string Save_t165rcm_kost_rader_delete(ref DataSet ds_object)
        {
            string s = "OK";
            try
            {
                DataTable dt_table = ds_object.Tables["t165rcm_kost_rader"];
                if (dt_table != null)
                {
                    this.Set_t165rcm_kost_rader_DeleteCommand();
                    s = this.activeconn.DeleteFromTable(ref dt_table);
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }
                }
            }
            catch (cDBException e)
            {
                s = e.JTMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }

            finally
            {
            }

            return s;
        }


        /// <summary>
        /// Recomputes the kosttype N rows of t165rcm_kost_rader from the first t163rcm_analyse row,
        /// reading both from the ds_object member rather than a parameter. It changes nothing and
        /// returns "OK" unless ObjectFound is true, the analysis has a kategori, the kostnader
        /// field for that kategori in t233analysekategori reads "J", and gjelder_for is non-empty.
        /// Failures, including a failed lookup, come back as the returned text.
        /// </summary>
        private string SaveDownTimeCosts()
        {
            string s = "OK";
            try
            {
                bool b_kv_added = false;
                string s_costperhem = "E";
                string s_objid = "";
                if (this.ObjectFound)
                {
                    // Only Rows[0] of t163rcm_analyse is read, so that table is expected to hold
                    // the one analysis being saved. An empty table throws here and the message is
                    // returned.
                    s_costperhem = ds_object.Tables["t163rcm_analyse"].Rows[0]["gjelder_for"].ToString();
                    s_objid = ds_object.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();
                    string s_kategori = ds_object.Tables["t163rcm_analyse"].Rows[0]["kategori"].ToString();
                    // An empty kategori skips the whole recalculation and leaves the existing N
                    // rows and their pris values as they are.
                    if (s_kategori.Length > 0)
                    {
                        // s_kost_felt starts as "N", so unless GetText sets it the check below
                        // fails and nothing is recomputed.
                        string s_kost_felt = "N";
                        // Single quotes in kategori are doubled so the value stays one SQL string
                        // literal: a kategori of ab'c makes the query end in kode = 'ab''c'.
                        s = this.activeconn.GetText("select kostnader from t233analysekategori where kode = '" + s_kategori.Replace("'", "''") + "'", ref s_kost_felt);
                        if (s != "OK")
                        {
                            throw new cDBException(s);
                        }
                        // Both conditions must hold. "J" is compared exactly, so "j" or " J" does
                        // not count.
                        if (s_kost_felt == "J" && s_costperhem.Length > 0)
                        {
                            double d_time;
                            // This loop edits every row in the table, skipping deleted ones. It
                            // also needs t165rcm_kost_rader to be present in the DataSet, because
                            // a missing table throws and the message is returned as the error
                            // text.
                            foreach (DataRow r in ds_object.Tables["t165rcm_kost_rader"].Rows)
                            {
                                // The Deleted test comes first and && stops there, because reading
                                // a field of a deleted DataRow throws. Only kosttype N rows are
                                // changed; P and other rows are left to the save methods.
                                if (r.RowState != DataRowState.Deleted && r["kosttype"].ToString() == "N")
                                {
                                    // A KV row takes its quantity and unit from mdt and mdt_enh of
                                    // the analysis, overwriting what the row held. The flag is set
                                    // so that no second KV row is added after the loop.
                                    if (r["vedltype"].ToString() == "KV")
                                    {
                                        r["antall"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["mdt"];
                                        r["antall_enh"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["mdt_enh"];
                                        b_kv_added = true;
                                    }
                                    // Every N row, KV or not, gets gjelder_for as its kode, so the
                                    // code follows the analysis each time this runs.
                                    r["kode"] = s_costperhem;
                                    d_time = 0;
                                    if (r["antall"].ToString().Length > 0)
                                    {
                                        d_time = System.Convert.ToDouble(r["antall"]);
                                    }
                                    // FindDownTimeCosts receives the row's vedltype, gjelder_for,
                                    // the time, the row's unit and the analysis objid; its result
                                    // replaces pris.
                                    r["pris"] = FindDownTimeCosts(activeconn, r["vedltype"].ToString(), s_costperhem, d_time, r["antall_enh"].ToString(), s_objid);

                                    r.EndEdit();

                                }

                            }
                            // A KV row is created only when the loop met none. It is created after
                            // the loop ends, because adding to Rows while foreach walks them
                            // throws on the next step. The new row gets no analyse_id;
                            // Save_t165rcm_kost_rader_insert fills that from its s_analyse, so
                            // this method has to run before that save for the row to carry the id.
                            if (!b_kv_added && s_costperhem.Length > 0)
                            {
                                DataRow r = ds_object.Tables["t165rcm_kost_rader"].NewRow();
                                r["vedltype"] = "KV";
                                r["kosttype"] = "N";
                                r["kode"] = s_costperhem;
                                r["antall"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["mdt"];
                                r["antall_enh"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["mdt_enh"];
                                // When mdt is empty, pris stays DBNull on the new row. Rows in the
                                // loop above are priced at zero time in the same case.
                                if (r["antall"].ToString().Length > 0)
                                {
                                    r["pris"] = FindDownTimeCosts(activeconn, "KV", s_costperhem, System.Convert.ToDouble(r["antall"]), r["antall_enh"].ToString(), s_objid);
                                }
                                // Rows.Add gives the row the Added state, which is the state
                                // Save_t165rcm_kost_rader_insert selects.
                                ds_object.Tables["t165rcm_kost_rader"].Rows.Add(r);
                            }
                        }                       
                    }
                }
                
            }
            catch (cDBException e)
            {
                s = e.JTMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }

            finally
            {
            }

            return s;
        }

        #endregion

        #region t166rcm_risiko

        /// <summary>
        /// risiko is stored as text, and to_number gives a numeric copy named risiko_nr.
        /// t166rcm_risiko_DataSet has a matching int column, but the insert and update commands
        /// leave it out, so it is only read. A risiko value that is not a number makes to_number,
        /// and so the whole select, fail.
        /// </summary>
        public const string sel_t166rcm_risiko = "select analyse_id, risikopar, konsekvens, sannsynlighet, risiko, to_number(risiko) as risiko_nr, kommentar from t166rcm_risiko";

        public string Select_t166rcm_risiko
        {
            get
            {
                return sel_t166rcm_risiko;
            }
        }

        /// <summary>
        /// Rows are deleted by analyse_id and risikopar, both int, registered with NewParameterOld
        /// like the where part of the update command.
        /// </summary>
        public void Set_t166rcm_risiko_DeleteCommand()
        {
            try
            {
                string s_delete = "Delete from t166rcm_risiko where analyse_id = ? and risikopar = ?";
                this.activeconn.NewDeleteCommand(s_delete);
                this.activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
                this.activeconn.NewParameterOld("Delete", "risikopar", "int", 0);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Six placeholders and six parameters, in column order, with no risiko_nr among them.
        /// kommentar is sized 2000 here and in the update command.
        /// </summary>
        public void Set_t166rcm_risiko_InsertCommand()
        {
            try
            {
                string s_insert = "Insert into t166rcm_risiko (analyse_id, risikopar, konsekvens, sannsynlighet, risiko, kommentar) " +
                "values (?, ?, ?, ?, ?, ?)";
                this.activeconn.NewInsertCommand(s_insert);
                this.activeconn.NewParameter("Insert", "analyse_id", "int", 0);
                this.activeconn.NewParameter("Insert", "risikopar", "int", 0);
                this.activeconn.NewParameter("Insert", "konsekvens", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "sannsynlighet", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "risiko", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "kommentar", "varchar2", 2000);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Both key columns appear in the set list and again in the where clause, giving eight
        /// placeholders. They are bound by NewParameterNew first, then the four plain values, and
        /// finally NewParameterOld for the where clause.
        /// </summary>
        public void Set_t166rcm_risiko_UpdateCommand()
        {
            try
            {
                string s_update = "Update t166rcm_risiko set analyse_id = ?, risikopar= ?, konsekvens= ?, sannsynlighet= ?, risiko= ?, kommentar = ? " +
                "where analyse_id = ? and risikopar = ?";
                this.activeconn.NewUpdateCommand(s_update);
                this.activeconn.NewParameterNew("Update", "analyse_id", "int", 0);
                this.activeconn.NewParameterNew("Update", "risikopar", "int", 0);
                this.activeconn.NewParameter("Update", "konsekvens", "varchar2", 10);
                this.activeconn.NewParameter("Update", "sannsynlighet", "varchar2", 10);
                this.activeconn.NewParameter("Update", "risiko", "varchar2", 10);
                this.activeconn.NewParameter("Update", "kommentar", "varchar2", 2000);
                this.activeconn.NewParameterOld("Update", "analyse_id", "int", 0);
                this.activeconn.NewParameterOld("Update", "risikopar", "int", 0);

            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Seven columns, one more than the insert list: risiko_nr sits between risiko and
        /// kommentar, as in the select. As with the other builders, Tables.Add throws if a table of
        /// this name is already in the DataSet.
        /// </summary>
        public void t166rcm_risiko_DataSet(ref DataSet ds_object, string s_tablename)
        {
            DataTable dtable = new DataTable(s_tablename);
            dtable.Columns.Add(new DataColumn("analyse_id", typeof(int)));
            dtable.Columns.Add(new DataColumn("risikopar", typeof(int)));
            dtable.Columns.Add(new DataColumn("konsekvens", typeof(string)));
            dtable.Columns.Add(new DataColumn("sannsynlighet", typeof(string)));
            dtable.Columns.Add(new DataColumn("risiko", typeof(string)));
            dtable.Columns.Add(new DataColumn("risiko_nr", typeof(int)));
            
            dtable.Columns.Add(new DataColumn("kommentar", typeof(string)));
            ds_object.Tables.Add(dtable);
            
        }
        /// <summary>
        /// Works like InsertNewRow_t165rcm_kost_rader: it creates the table if needed and appends
        /// an Added row holding only analyse_id. risikopar, the other key part, starts as DBNull
        /// for the caller to set.
        /// </summary>
        public string InsertNewRow_t166rcm_risiko(ref DataSet ds, string s_analyse)
        {
            string s = "OK";
            try
            {

                if (ds.Tables["t166rcm_risiko"] == null)
                {
                    this.t166rcm_risiko_DataSet(ref ds, "t166rcm_risiko");
                }
                DataRow row = ds.Tables["t166rcm_risiko"].NewRow();
                row["analyse_id"] = s_analyse;
                ds.Tables["t166rcm_risiko"].Rows.Add(row);

            }
            catch (cDBException e)
            {
                s = e.JTMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }

            return s;
        }
        /// <summary>
        /// Stamps Added rows that lack analyse_id with s_analyse and then inserts the table. Unlike
        /// the t165rcm_kost_rader insert save, no column is computed.
        /// </summary>
        public string Save_t166rcm_risiko_insert(ref DataSet ds_object, string s_analyse)
        {
            string s = "OK";
            try
            {
                DataTable dt_table = ds_object.Tables["t166rcm_risiko"];
                if (dt_table != null)
                {
                    DataRow row;
                    for (int i = 0; i < dt_table.Rows.Count; i++)
                    {
                        row = dt_table.Rows[i];
                        //Changed rows only
                        if (row.RowState == DataRowState.Added)
                        {
                            if (row["analyse_id"].ToString().Length == 0)
                            {
                                row["analyse_id"] = s_analyse;
                            }

                            row.EndEdit();
                        }
                    }
                    Set_t166rcm_risiko_InsertCommand();
                    s = this.activeconn.InsertIntoTable(ref dt_table);
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }
                }
            }
            catch (cDBException e)
            {
                s = e.JTMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }

            finally
            {
            }

            return s;
        }
        /// <summary>
        /// Only ends open edits on Modified rows before UpdateTable; no values are changed here.
        /// </summary>
        public string Save_t166rcm_risiko_update(ref DataSet ds_object)
        {
            string s = "OK";
            try
            {
                DataTable dt_table = ds_object.Tables["t166rcm_risiko"];
                if (dt_table != null)
                {
                    DataRow row;
                    for (int i = 0; i < dt_table.Rows.Count; i++)
                    {
                        row = dt_table.Rows[i];
                        //Changed rows only
                        if (row.RowState == DataRowState.Modified)
                        {
                            row.EndEdit();
                        }
                    }
                    Set_t166rcm_risiko_UpdateCommand();
                    s = this.activeconn.UpdateTable(ref dt_table);
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }
                }
            }
            catch (cDBException e)
            {
                s = e.JTMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }

            finally
            {
            }

            return s;
        }
        /// <summary>
        /// Deletes through the two-key command. A DataSet without t166rcm_risiko returns "OK"
        /// without any database call.
        /// </summary>
        public string Save_t166rcm_risiko_delete(ref DataSet ds_object)
        {
            string s = "OK";
            try
            {
                DataTable dt_table = ds_object.Tables["t166rcm_risiko"];
                if (dt_table != null)
                {
                    this.Set_t166rcm_risiko_DeleteCommand();
                    s = this.activeconn.DeleteFromTable(ref dt_table);
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }
                }
            }
            catch (cDBException e)
            {
                s = e.JTMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }

            finally
            {
            }

            return s;
        }
        #endregion

        #region t167rcm_beslutn

        /// <summary>
        /// Three columns. analyse_id and nr form the key that the delete and update commands match
        /// on.
        /// </summary>
        public const string sel_t167rcm_beslutn = "select analyse_id, nr, svar from t167rcm_beslutn";

        public string Select_t167rcm_beslutn
        {
            get
            {
                return sel_t167rcm_beslutn;
            }
        }

        public void Set_t167rcm_beslutn_DeleteCommand()
        {
            try
            {
                string s_delete = "Delete from t167rcm_beslutn where analyse_id = ? and nr = ?";
                this.activeconn.NewDeleteCommand(s_delete);
                this.activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
                this.activeconn.NewParameterOld("Delete", "nr", "int", 0);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Three placeholders in column order; svar is a varchar2 of size 10, as in the update
        /// command.
        /// </summary>
        public void Set_t167rcm_beslutn_InsertCommand()
        {
            try
            {
                string s_insert = "Insert into t167rcm_beslutn (analyse_id, nr, svar) " +
                "values (?, ?, ?)";
                this.activeconn.NewInsertCommand(s_insert);
                this.activeconn.NewParameter("Insert", "analyse_id", "int", 0);
                this.activeconn.NewParameter("Insert", "nr", "int", 0);
                this.activeconn.NewParameter("Insert", "svar", "varchar2", 10);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Five placeholders: the three set values, then analyse_id and nr again for the where
        /// clause through NewParameterOld.
        /// </summary>
        public void Set_t167rcm_beslutn_UpdateCommand()
        {
            try
            {
                string s_update = "Update t167rcm_beslutn set analyse_id = ?, nr= ?, svar= ? " +
                "where analyse_id = ? and nr = ?";
                this.activeconn.NewUpdateCommand(s_update);
                this.activeconn.NewParameterNew("Update", "analyse_id", "int", 0);
                this.activeconn.NewParameterNew("Update", "nr", "int", 0);
                this.activeconn.NewParameter("Update", "svar", "varchar2", 10);
                this.activeconn.NewParameterOld("Update", "analyse_id", "int", 0);
                this.activeconn.NewParameterOld("Update", "nr", "int", 0);

            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Column names and types match the select and insert lists, so a table built here lines up
        /// with the commands above.
        /// </summary>
        public void t167rcm_beslutn_DataSet(ref DataSet ds_object, string s_tablename)
        {
            DataTable dtable = new DataTable(s_tablename);
            dtable.Columns.Add(new DataColumn("analyse_id", typeof(int)));
            dtable.Columns.Add(new DataColumn("nr", typeof(int)));
            dtable.Columns.Add(new DataColumn("svar", typeof(string)));
            
            ds_object.Tables.Add(dtable);
            
        }
        /// <summary>
        /// Only analyse_id is set on the new row; nr, the second key part, starts as DBNull.
        /// </summary>
        public string InsertNewRow_t167rcm_beslutn(ref DataSet ds, string s_analyse)
        {
            string s = "OK";
            try
            {

                if (ds.Tables["t167rcm_beslutn"] == null)
                {
                    this.t167rcm_beslutn_DataSet(ref ds, "t167rcm_beslutn");
                }
                DataRow row = ds.Tables["t167rcm_beslutn"].NewRow();
                row["analyse_id"] = s_analyse;
                ds.Tables["t167rcm_beslutn"].Rows.Add(row);

            }
            catch (cDBException e)
            {
                s = e.JTMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }

            return s;
        }
        /// <summary>
        /// Fills an empty analyse_id on Added rows from s_analyse, then passes the whole table to
        /// InsertIntoTable.
        /// </summary>
        public string Save_t167rcm_beslutn_insert(ref DataSet ds_object, string s_analyse)
        {
            string s = "OK";
            try
            {
                DataTable dt_table = ds_object.Tables["t167rcm_beslutn"];
                if (dt_table != null)
                {
                    DataRow row;
                    for (int i = 0; i < dt_table.Rows.Count; i++)
                    {
                        row = dt_table.Rows[i];
                        //Changed rows only
                        if (row.RowState == DataRowState.Added)
                        {
                            if (row["analyse_id"].ToString().Length == 0)
                            {
                                row["analyse_id"] = s_analyse;
                            }

                            row.EndEdit();
                        }
                    }
                    Set_t167rcm_beslutn_InsertCommand();
                    s = this.activeconn.InsertIntoTable(ref dt_table);
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }
                }
            }
            catch (cDBException e)
            {
                s = e.JTMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }

            finally
            {
            }

            return s;
        }
        /// <summary>
        /// Closes open edits on Modified rows and then runs UpdateTable with the two-key update
        /// command.
        /// </summary>
        public string Save_t167rcm_beslutn_update(ref DataSet ds_object)
        {
            string s = "OK";
            try
            {
                DataTable dt_table = ds_object.Tables["t167rcm_beslutn"];
                if (dt_table != null)
                {
                    DataRow row;
                    for (int i = 0; i < dt_table.Rows.Count; i++)
                    {
                        row = dt_table.Rows[i];
                        //Changed rows only
                        if (row.RowState == DataRowState.Modified)
                        {
                            row.EndEdit();
                        }
                    }
                    Set_t167rcm_beslutn_UpdateCommand();
                    s = this.activeconn.UpdateTable(ref dt_table);
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }
                }
            }
            catch (cDBException e)
            {
                s = e.JTMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }

            finally
            {
            }

            return s;
        }
        /// <summary>
        /// Deletes through the analyse_id and nr command. A DataSet without the table returns "OK".
        /// </summary>
        public string Save_t167rcm_beslutn_delete(ref DataSet ds_object)
        {
            string s = "OK";
            try
            {
                DataTable dt_table = ds_object.Tables["t167rcm_beslutn"];
                if (dt_table != null)
                {
                    this.Set_t167rcm_beslutn_DeleteCommand();
                    s = this.activeconn.DeleteFromTable(ref dt_table);
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }
                }
            }
            catch (cDBException e)
            {
                s = e.JTMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }

            finally
            {
            }

            return s;
        }


        #endregion

        #region t185rcm_resdeler

        /// <summary>
        /// resdelkode is the second key part and is sized 30 in every command below; navn is the
        /// widest column at 255.
        /// </summary>
        public const string sel_t185rcm_resdeler = "select analyse_id, resdelkode, navn, enhet, kategori, ansk_tid, lagersted from t185rcm_resdeler";

        public string Select_t185rcm_resdeler
        {
            get
            {
                return sel_t185rcm_resdeler;
            }
        }

        public void Set_t185rcm_resdeler_DeleteCommand()
        {
            try
            {
                string s_delete = "Delete from t185rcm_resdeler where analyse_id = ? and resdelkode = ?";
                this.activeconn.NewDeleteCommand(s_delete);
                this.activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
                this.activeconn.NewParameterOld("Delete", "resdelkode", "varchar2", 30);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Seven parameters for seven placeholders, in column order. ansk_tid is a varchar2 here
        /// and a string column in the DataTable, not a number.
        /// </summary>
        public void Set_t185rcm_resdeler_InsertCommand()
        {
            try
            {
                string s_insert = "Insert into t185rcm_resdeler (analyse_id, resdelkode, navn, enhet, kategori, ansk_tid, lagersted) " +
                "values (?, ?, ?, ?, ?, ?, ?)";
                this.activeconn.NewInsertCommand(s_insert);
                this.activeconn.NewParameter("Insert", "analyse_id", "int", 0);
                this.activeconn.NewParameter("Insert", "resdelkode", "varchar2", 30);
                this.activeconn.NewParameter("Insert", "navn", "varchar2", 255);
                this.activeconn.NewParameter("Insert", "enhet", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "ansk_tid", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "lagersted", "varchar2", 30);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Nine placeholders: seven set values, then analyse_id and resdelkode for the where
        /// clause. The two key columns are registered with NewParameterNew first and with
        /// NewParameterOld last.
        /// </summary>
        public void Set_t185rcm_resdeler_UpdateCommand()
        {
            try
            {
                string s_update = "Update t185rcm_resdeler set analyse_id = ?, resdelkode = ?, navn = ?, enhet = ?, kategori = ?, ansk_tid = ?, lagersted = ? " +
                "where analyse_id = ? and resdelkode = ?";
                this.activeconn.NewUpdateCommand(s_update);
                this.activeconn.NewParameterNew("Update", "analyse_id", "int", 0);
                this.activeconn.NewParameterNew("Update", "resdelkode", "varchar2", 30);
                this.activeconn.NewParameter("Update", "navn", "varchar2", 255);
                this.activeconn.NewParameter("Update", "enhet", "varchar2", 10);
                this.activeconn.NewParameter("Update", "kategori", "varchar2", 10);
                this.activeconn.NewParameter("Update", "ansk_tid", "varchar2", 10);
                this.activeconn.NewParameter("Update", "lagersted", "varchar2", 30);
                this.activeconn.NewParameterOld("Update", "analyse_id", "int", 0);
                this.activeconn.NewParameterOld("Update", "resdelkode", "varchar2", 30);

            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Seven string and int columns in the order of the select list; Tables.Add throws if the
        /// name is already taken.
        /// </summary>
        public void t185rcm_resdeler_DataSet(ref DataSet ds_object, string s_tablename)
        {
            DataTable dtable = new DataTable(s_tablename);
            dtable.Columns.Add(new DataColumn("analyse_id", typeof(int)));
            dtable.Columns.Add(new DataColumn("resdelkode", typeof(string)));
            dtable.Columns.Add(new DataColumn("navn", typeof(string)));
            dtable.Columns.Add(new DataColumn("enhet", typeof(string)));
            dtable.Columns.Add(new DataColumn("kategori", typeof(string)));
            dtable.Columns.Add(new DataColumn("ansk_tid", typeof(string)));
            dtable.Columns.Add(new DataColumn("lagersted", typeof(string)));
            ds_object.Tables.Add(dtable);
            
        }
        /// <summary>
        /// Appends an Added row with only analyse_id set; resdelkode and the other columns start as
        /// DBNull.
        /// </summary>
        public string InsertNewRow_t185rcm_resdeler(ref DataSet ds, string s_analyse)
        {
            string s = "OK";
            try
            {

                if (ds.Tables["t185rcm_resdeler"] == null)
                {
                    this.t185rcm_resdeler_DataSet(ref ds, "t185rcm_resdeler");
                }
                DataRow row = ds.Tables["t185rcm_resdeler"].NewRow();
                row["analyse_id"] = s_analyse;
                ds.Tables["t185rcm_resdeler"].Rows.Add(row);

            }
            catch (cDBException e)
            {
                s = e.JTMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }

            return s;
        }
        /// <summary>
        /// Same stamping of empty analyse_id values on Added rows as the other insert saves,
        /// followed by InsertIntoTable on the whole table.
        /// </summary>
        public string Save_t185rcm_resdeler_insert(ref DataSet ds_object, string s_analyse)
        {
            string s = "OK";
            try
            {
                DataTable dt_table = ds_object.Tables["t185rcm_resdeler"];
                if (dt_table != null)
                {
                    DataRow row;
                    for (int i = 0; i < dt_table.Rows.Count; i++)
                    {
                        row = dt_table.Rows[i];
                        //Changed rows only
                        if (row.RowState == DataRowState.Added)
                        {
                            if (row["analyse_id"].ToString().Length == 0)
                            {
                                row["analyse_id"] = s_analyse;
                            }

                            row.EndEdit();
                        }
                    }
                    Set_t185rcm_resdeler_InsertCommand();
                    s = this.activeconn.InsertIntoTable(ref dt_table);
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }
                }
            }
            catch (cDBException e)
            {
                s = e.JTMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }

            finally
            {
            }

            return s;
        }
        /// <summary>
        /// Closes open edits on Modified rows and runs UpdateTable with the two-key command.
        /// </summary>
        public string Save_t185rcm_resdeler_update(ref DataSet ds_object)
        {
            string s = "OK";
            try
            {
                DataTable dt_table = ds_object.Tables["t185rcm_resdeler"];
                if (dt_table != null)
                {
                    DataRow row;
                    for (int i = 0; i < dt_table.Rows.Count; i++)
                    {
                        row = dt_table.Rows[i];
                        //Changed rows only
                        if (row.RowState == DataRowState.Modified)
                        {
                            row.EndEdit();
                        }
                    }
                    Set_t185rcm_resdeler_UpdateCommand();
                    s = this.activeconn.UpdateTable(ref dt_table);
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }
                }
            }
            catch (cDBException e)
            {
                s = e.JTMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }

            finally
            {
            }

            return s;
        }
        /// <summary>
        /// Deletes by analyse_id and resdelkode. A DataSet without the table returns "OK".
        /// </summary>
        public string Save_t185rcm_resdeler_delete(ref DataSet ds_object)
        {
            string s = "OK";
            try
            {
                DataTable dt_table = ds_object.Tables["t185rcm_resdeler"];
                if (dt_table != null)
                {
                    this.Set_t185rcm_resdeler_DeleteCommand();
                    s = this.activeconn.DeleteFromTable(ref dt_table);
                    if (s != "OK")
                    {
                        throw new cDBException(s);
                    }
                }
            }
            catch (cDBException e)
            {
                s = e.JTMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }

            finally
            {
            }

            return s;
        }
        #endregion

        #region rcm_vedltilt

        /// <summary>
        /// Eleven columns. analyse_id and vedltilt_id form the key used by the delete command.
        /// </summary>
        public const string sel_rcm_vedltilt = "select analyse_id, vedltilt_id, vedltype, interv, interv_enh, valgtype, nedetid, nedetid_enh, avd, omstendighet, kommentar from rcm_vedltilt";

        public string Select_rcm_vedltilt
        {
            get
            {
                return sel_rcm_vedltilt;
            }
        }

        /// <summary>
        /// Deletes by analyse_id and vedltilt_id, both int, through NewParameterOld.
        /// </summary>
        public void Set_rcm_vedltilt_DeleteCommand()
        {
            try
            {
                string s_delete = "Delete from rcm_vedltilt where analyse_id = ? and vedltilt_id = ?";
                this.activeconn.NewDeleteCommand(s_delete);
                this.activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
                this.activeconn.NewParameterOld("Delete", "vedltilt_id", "int", 0);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Eleven placeholders and eleven parameters in column order. interv and nedetid are
        /// doubles, each followed by a three-character unit column; valgtype holds one character
        /// and kommentar up to 4000.
        /// </summary>
        public void Set_rcm_vedltilt_InsertCommand()
        {
            try
            {
                string s_insert = "Insert into rcm_vedltilt (analyse_id, vedltilt_id, vedltype, interv, interv_enh, valgtype, nedetid, nedetid_enh, avd, omstendighet, kommentar) " +
                "values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                this.activeconn.NewInsertCommand(s_insert);
                this.activeconn.NewParameter("Insert", "analyse_id", "int", 0);
                this.activeconn.NewParameter("Insert", "vedltilt_id", "int", 0);
                this.activeconn.NewParameter("Insert", "vedltype", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "interv", "double", 0);
                this.activeconn.NewParameter("Insert", "interv_enh", "varchar2", 3);
                this.activeconn.NewParameter("Insert", "valgtype", "varchar2", 1);
                this.activeconn.NewParameter("Insert", "nedetid", "double", 0);
                this.activeconn.NewParameter("Insert", "nedetid_enh", "varchar2", 3);
                this.activeconn.NewParameter("Insert", "avd", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "omstendighet", "varchar2", 10);
                this.activeconn.NewParameter("Insert", "kommentar", "varchar2", 4000);
            }
            catch (Exception e)
            {
            }
        }

        #endregion

    }
}
