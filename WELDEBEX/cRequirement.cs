/*
 * Reads and writes requirement records in the t09behovsmelding table and the order lines linked to
 * them in t10bestillings_linje, all held in one DataSet. The constructor builds the empty tables,
 * GetData fills them, and Save pushes changes back as updates, then inserts, then deletes. Each
 * save step first stamps row values such as a fresh timestamp and signer details, then builds a
 * positional SQL command on the shared connection before handing it the table. New references can
 * be generated from prefix, digit-count and suffix parameters, with a running number kept across
 * all rows inserted in one save.
 */
using System;
using System.Data;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
    /// <summary>
    /// Business object for one requirement, inheriting the connection, DataSet and object-category
    /// fields that the methods below share.
    /// </summary>
    public class cRequirement : cObject
    {
        #region T09BEHOVSMELDING
        /// <summary>
        /// Column list shared by the select text and kept in the same order as the insert and
        /// update column lists and the DataTable schema; the trailing space lets text be appended
        /// directly after it.
        /// </summary>
        private static string fields_t09behovsmelding =
            "behovsmelding_ref, rel_bestref_k, opprettet_dato, opprettet_av, "
            + "beskrivelse, innkjop_id, onsket_lev_dato, kravspes, dagboter, begrunnelse, "
            + "alternativer, tidspunkt, kan_utsettes, utsettes_tid, utsettes_konsekvens, "
            + "gevinst, utfores_internt, ansvarlig_internt, ansvarlig_internt_firma, "
            + "prosjekt_k, anskaff_pros, godkjent, avvist, "
            + "leder_sign, leder_sign_av, leder_sign_dato, "
            + "admdir_sign, admdir_sign_av, admdir_sign_dato, budsjettert, rel_avtale, "
            + "timestamp ";
                                        
        public static string Fields_t09behovsmelding
        {
            get
            {
                return fields_t09behovsmelding;
            }
        }
        /// <summary>
        /// Full select over the table without a where clause, so callers append their own filter,
        /// as GetData and SimpleSearch do.
        /// </summary>
        public static string Select_t09behovsmelding
        {
            // Return the select
            get
            {
                return "select " + fields_t09behovsmelding
                    + " from t09behovsmelding";
            }
        }
        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, for example
        /// a'b becomes a''b; null gives an empty string, so a null key matches only empty values.
        /// </summary>
        private static string QuoteSql(string s_value)
        {
            return s_value == null ? "" : s_value.Replace("'", "''");
        }
        /// <summary>
        /// Prepares the delete on the connection; the where clause matches on both the reference
        /// and the timestamp, so the two parameters are added in that order.
        /// </summary>
        public void Set_t09behovsmelding_DeleteCommand()
        {
            try
            {
                // Build the delete statement and call the procedure to execute it
                string s_stmt = "Delete from t09behovsmelding"
                    + " where behovsmelding_ref = ? and timestamp = ?";
                this.activeconn.NewDeleteCommand(s_stmt);
                activeconn.NewParameterOld("Delete", "behovsmelding_ref", "varchar2", 30);
                activeconn.NewParameterOld("Delete", "timestamp", "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Prepares the insert; the placeholders are positional, so the 32 parameters must be added
        /// in exactly the order of the column list above, with matching types and sizes.
        /// </summary>
        public void Set_t09behovsmelding_InsertCommand()
        {
            try
            {
                // Build the insert statement and call the procedure to execute it
                string s_stmt = "insert into t09behovsmelding ("
                    + "behovsmelding_ref, rel_bestref_k, opprettet_dato, opprettet_av, "
                    + "beskrivelse, innkjop_id, onsket_lev_dato, kravspes, dagboter, begrunnelse, "
                    + "alternativer, tidspunkt, kan_utsettes, utsettes_tid, utsettes_konsekvens, "
                    + "gevinst, utfores_internt, ansvarlig_internt, ansvarlig_internt_firma, "
                    + "prosjekt_k, anskaff_pros, "
                    + "godkjent, avvist, "
                    + "leder_sign, leder_sign_av, leder_sign_dato, "
                    + "admdir_sign, admdir_sign_av, admdir_sign_dato, budsjettert, rel_avtale, "
                    + "timestamp) values "
                    + "(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                this.activeconn.NewInsertCommand(s_stmt);
                activeconn.NewParameter("Insert", "behovsmelding_ref", "varchar2", 30);
                activeconn.NewParameter("Insert", "rel_bestref_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "opprettet_dato", "date", 70);
                activeconn.NewParameter("Insert", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "beskrivelse", "varchar2", 255);
                activeconn.NewParameter("Insert", "innkjop_id", "varchar2", 30);
                activeconn.NewParameter("Insert", "onsket_lev_dato", "date", 70);
                activeconn.NewParameter("Insert", "kravspes", "varchar2", 1);
                activeconn.NewParameter("Insert", "dagboter", "varchar2", 1);
                activeconn.NewParameter("Insert", "begrunnelse", "varchar2", 2000);
                activeconn.NewParameter("Insert", "alternativer", "varchar2", 2000);
                activeconn.NewParameter("Insert", "tidspunkt", "varchar2", 500);
                activeconn.NewParameter("Insert", "kan_utsettes", "varchar2", 1);
                activeconn.NewParameter("Insert", "utsettes_tid", "varchar2", 255);
                activeconn.NewParameter("Insert", "utsettes_konsekvens", "varchar2", 2000);
                activeconn.NewParameter("Insert", "gevinst", "varchar2", 2000);
                activeconn.NewParameter("Insert", "utfores_internt", "varchar2", 1);
                activeconn.NewParameter("Insert", "ansvarlig_internt", "varchar2", 10);
                activeconn.NewParameter("Insert", "ansvarlig_internt_firma", "varchar2", 30);
                activeconn.NewParameter("Insert", "prosjekt_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "anskaff_pros", "varchar2", 2000);
                activeconn.NewParameter("Insert", "godkjent", "varchar2", 1);
                activeconn.NewParameter("Insert", "avvist", "varchar2", 1);
                activeconn.NewParameter("Insert", "leder_sign", "varchar2", 1);
                activeconn.NewParameter("Insert", "leder_sign_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "leder_sign_dato", "date", 70);
                activeconn.NewParameter("Insert", "admdir_sign", "varchar2", 1);
                activeconn.NewParameter("Insert", "admdir_sign_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "admdir_sign_dato", "date", 70);
                activeconn.NewParameter("Insert", "budsjettert", "varchar2", 1);
                activeconn.NewParameter("Insert", "rel_avtale", "int", 0);
                activeconn.NewParameter("Insert", "timestamp", "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Prepares the update: 32 set placeholders followed by two where placeholders, so the
        /// parameters follow that order, with the key and timestamp appearing twice, once among the
        /// new values and once in the where clause.
        /// </summary>
        public void Set_t09behovsmelding_UpdateCommand()
        {
            try
            {
                string s_stmt =
                    "Update t09behovsmelding set "
                + "behovsmelding_ref = ?, "
                + "rel_bestref_k = ?, "
                + "opprettet_dato = ?, "
                + "opprettet_av = ?, "
                + "beskrivelse = ?, "
                + "innkjop_id = ?, "
                + "onsket_lev_dato = ?, "
                + "kravspes = ?, "
                + "dagboter = ?, "
                + "begrunnelse = ?, "
                + "alternativer = ?, "
                + "tidspunkt = ?, "
                + "kan_utsettes = ?, "
                + "utsettes_tid = ?, "
                + "utsettes_konsekvens = ?, "
                + "gevinst = ?, "
                + "utfores_internt = ?, "
                + "ansvarlig_internt = ?, "
                + "ansvarlig_internt_firma = ?, "
                + "prosjekt_k = ?, "
                + "anskaff_pros = ?, "
                + "godkjent = ?, "
                + "avvist = ?, "
                + "leder_sign = ?, "
                + "leder_sign_av = ?, "
                + "leder_sign_dato = ?, "
                + "admdir_sign = ?, "
                + "admdir_sign_av = ?, "
                + "admdir_sign_dato = ?, "
                + "budsjettert = ?, "
                + "rel_avtale = ?, "
                + "timestamp = ? "
                + "where "
                + "behovsmelding_ref = ? and "
                + "timestamp = ?";

                this.activeconn.NewUpdateCommand(s_stmt);
                activeconn.NewParameterNew("Update", "behovsmelding_ref", "varchar2", 30);
                activeconn.NewParameter("Update", "rel_bestref_k", "varchar2", 30);
                activeconn.NewParameter("Update", "opprettet_dato", "date", 70);
                activeconn.NewParameter("Update", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Update", "beskrivelse", "varchar2", 255);
                activeconn.NewParameter("Update", "innkjop_id", "varchar2", 30);
                activeconn.NewParameter("Update", "onsket_lev_dato", "date", 70);
                activeconn.NewParameter("Update", "kravspes", "varchar2", 1);
                activeconn.NewParameter("Update", "dagboter", "varchar2", 1);
                activeconn.NewParameter("Update", "begrunnelse", "varchar2", 2000);
                activeconn.NewParameter("Update", "alternativer", "varchar2", 2000);
                activeconn.NewParameter("Update", "tidspunkt", "varchar2", 500);
                activeconn.NewParameter("Update", "kan_utsettes", "varchar2", 1);
                activeconn.NewParameter("Update", "utsettes_tid", "varchar2", 255);
                activeconn.NewParameter("Update", "utsettes_konsekvens", "varchar2", 2000);
                activeconn.NewParameter("Update", "gevinst", "varchar2", 2000);
                activeconn.NewParameter("Update", "utfores_internt", "varchar2", 1);
                activeconn.NewParameter("Update", "ansvarlig_internt", "varchar2", 10);
                activeconn.NewParameter("Update", "ansvarlig_internt_firma", "varchar2", 30);
                activeconn.NewParameter("Update", "prosjekt_k", "varchar2", 30);
                activeconn.NewParameter("Update", "anskaff_pros", "varchar2", 2000);
                activeconn.NewParameter("Update", "godkjent", "varchar2", 1);
                activeconn.NewParameter("Update", "avvist", "varchar2", 1);
                activeconn.NewParameter("Update", "leder_sign", "varchar2", 1);
                activeconn.NewParameter("Update", "leder_sign_av", "varchar2", 10);
                activeconn.NewParameter("Update", "leder_sign_dato", "date", 70);
                activeconn.NewParameter("Update", "admdir_sign", "varchar2", 1);
                activeconn.NewParameter("Update", "admdir_sign_av", "varchar2", 10);
                activeconn.NewParameter("Update", "admdir_sign_dato", "date", 70);
                activeconn.NewParameter("Update", "budsjettert", "varchar2", 1); 
                activeconn.NewParameter("Update", "rel_avtale", "int", 0);
                // The new timestamp fills the last set placeholder; it is the value
                // Save_t09behovsmelding_update writes just before calling this.
                activeconn.NewParameterNew("Update", "timestamp", "varchar2", 30);
                // These two fill the where clause, so the row is matched on its reference together
                // with its timestamp rather than on the reference alone.
                activeconn.NewParameterOld("Update", "behovsmelding_ref", "varchar2", 30);
                activeconn.NewParameterOld("Update", "timestamp", "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }
        /************** DATASET **************/
        public void t09behovsmelding_DataSet(ref DataSet ds_object, string s_table)
        {
            try
            {
                // Builds an empty table whose column names and types mirror the select list, so
                // rows loaded from the database and rows added in memory share one schema.
                DataTable dt = new DataTable(s_table);
                dt.Columns.Add(new DataColumn("behovsmelding_ref", typeof(System.String)));
                dt.Columns.Add(new DataColumn("rel_bestref_k", typeof(System.String)));
                dt.Columns.Add(new DataColumn("opprettet_dato", typeof(System.DateTime)));
                dt.Columns.Add(new DataColumn("opprettet_av", typeof(System.String)));
                dt.Columns.Add(new DataColumn("beskrivelse", typeof(System.String)));
                dt.Columns.Add(new DataColumn("innkjop_id", typeof(System.String)));
                dt.Columns.Add(new DataColumn("onsket_lev_dato", typeof(System.DateTime)));
                dt.Columns.Add(new DataColumn("kravspes", typeof(System.String)));
                dt.Columns.Add(new DataColumn("dagboter", typeof(System.String)));
                dt.Columns.Add(new DataColumn("begrunnelse", typeof(System.String)));
                dt.Columns.Add(new DataColumn("alternativer", typeof(System.String)));
                dt.Columns.Add(new DataColumn("tidspunkt", typeof(System.String)));
                dt.Columns.Add(new DataColumn("kan_utsettes", typeof(System.String)));
                dt.Columns.Add(new DataColumn("utsettes_tid", typeof(System.String)));
                dt.Columns.Add(new DataColumn("utsettes_konsekvens", typeof(System.String)));
                dt.Columns.Add(new DataColumn("gevinst", typeof(System.String)));
                dt.Columns.Add(new DataColumn("utfores_internt", typeof(System.String)));
                dt.Columns.Add(new DataColumn("ansvarlig_internt", typeof(System.String)));
                dt.Columns.Add(new DataColumn("ansvarlig_internt_firma", typeof(System.String)));
                dt.Columns.Add(new DataColumn("prosjekt_k", typeof(System.String)));
                dt.Columns.Add(new DataColumn("anskaff_pros", typeof(System.String)));
                dt.Columns.Add(new DataColumn("godkjent", typeof(System.String)));
                dt.Columns.Add(new DataColumn("avvist", typeof(System.String)));
                dt.Columns.Add(new DataColumn("leder_sign", typeof(System.String)));
                dt.Columns.Add(new DataColumn("leder_sign_av", typeof(System.String)));
                dt.Columns.Add(new DataColumn("leder_sign_dato", typeof(System.DateTime)));
                dt.Columns.Add(new DataColumn("admdir_sign", typeof(System.String)));
                dt.Columns.Add(new DataColumn("admdir_sign_av", typeof(System.String)));
                dt.Columns.Add(new DataColumn("admdir_sign_dato", typeof(System.DateTime)));
                dt.Columns.Add(new DataColumn("budsjettert", typeof(System.String)));
                dt.Columns.Add(new DataColumn("rel_avtale", typeof(System.Int32)));
                dt.Columns.Add(new DataColumn("timestamp", typeof(System.String)));
                // The table is added to the caller's DataSet under the given name; adding a second
                // table with the same name into one DataSet throws, which the empty catch absorbs.
                ds_object.Tables.Add(dt);
            }
            catch (Exception)
            {
            }
        }

        /**************** SAVE DELETE ROW ***************/
        public string Save_t09behovsmelding_delete(ref DataSet ds, string s_table)
        {
            string s_message = "OK";

            try
            {
                // Returns "OK" without touching the database when the named table is absent from
                // the DataSet.
                DataTable dt = ds.Tables[s_table];
                if (dt != null)
                {
                    this.Set_t09behovsmelding_DeleteCommand();
                    // Deleted rows are handed over as a whole table; the connection method decides
                    // which rows to send.
                    s_message = activeconn.DeleteFromTable(ref dt);
                }


                return s_message;
            }
            catch (cDBException e)
            {
                s_message = e.JTMessage;
                return s_message;
            }
            catch (Exception er)
            {
                s_message = er.Message;
                return s_message;
            }
            finally
            {
            }
        }
        /************** SAVE INSERT ROW ***************/
        public string Save_t09behovsmelding_insert(ref DataSet ds_object, string s_table, string s_bestref)
        {
            // Returns "OK" when the table is absent; otherwise the result of the connection insert
            // or the first error message.
            string s_message = "OK";

            try
            {
                DataTable dt = ds_object.Tables[s_table];
                if (dt != null)
                {
                    // The running number is kept over the rows, so only the first generated
                    // reference asks the database and the next rows of this save count on from it.
                    int i_nextno = 0;
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Only rows in Added state are stamped; the whole table is still passed to
                        // InsertIntoTable afterwards.
                        if (dr.RowState == DataRowState.Added)
                        {
                            // Every inserted row gets a fresh timestamp, creator and creation
                            // time, overwriting whatever the caller set.
                            dr["timestamp"] = cFunctions.JTTicks().ToString();
                            dr["opprettet_av"] = cStartData.JTUser;
                            dr["opprettet_dato"] = System.DateTime.Now;
                            string s_behovref = "";
                            // A reference is generated only when the row has none, so rows created
                            // through NewObject with an empty key get one here, while
                            // caller-supplied references are kept.
                            if (dr["behovsmelding_ref"].ToString().Length == 0)
                            {
                                s_message = GetNextBehovCode(ref s_behovref, ref i_nextno,
                                    "t09behovsmelding", "behovsmelding_ref");
                                if (s_message != "OK")
                                {
                                    // A failed reference lookup aborts the whole save before any
                                    // row is inserted, and its message becomes the return value.
                                    throw new cDBException(s_message);
                                }
                                dr["behovsmelding_ref"] = s_behovref;
                            }

                            // On insert, a signature flag set to "J" records the current user and
                            // time as the signer.
                            if (dr["leder_sign"].ToString() == "J")
                            {
                                dr["leder_sign_av"] = cStartData.JTUser;
                                dr["leder_sign_dato"] = System.DateTime.Now;
                            }
                            if (dr["admdir_sign"].ToString() == "J")
                            {
                                dr["admdir_sign_av"] = cStartData.JTUser;
                                dr["admdir_sign_dato"] = System.DateTime.Now;
                            }
                            // Commits any pending edit so the stamped values are the current
                            // version when the table is written.
                            dr.EndEdit();
                        }
                    }
                    this.Set_t09behovsmelding_InsertCommand();
                    s_message = activeconn.InsertIntoTable(ref dt);
                }

                return s_message;
            }
            catch (cDBException e)
            {
                s_message = e.JTMessage;
                return s_message;
            }
            catch (Exception er)
            {
                s_message = er.Message;
                return s_message;
            }
            finally
            {
            }
        }
        /**************** SAVE UPDATE ROW ***************/
        public string Save_t09behovsmelding_update(ref DataSet ds_object, string s_table)
        {
            // Returns "OK" when the table is absent; otherwise the result of the connection update
            // or the first error message.
            string s_message = "OK";

            try
            {
                DataTable dt = ds_object.Tables[s_table];
                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr.RowState == DataRowState.Modified)
                        {
                            // Each modified row gets a new timestamp, which becomes the stored
                            // value while the where clause still uses the loaded one.
                            dr["timestamp"] = cFunctions.JTTicks().ToString();

                            // Signer and date are stamped only when the flag changes to "J" in
                            // this edit; a row already signed keeps its original signer and date
                            // on later saves.
                            if (dr["leder_sign"].ToString() == "J" && dr["leder_sign", DataRowVersion.Original].ToString() != "J")
                            {
                                dr["leder_sign_av"] = cStartData.JTUser;
                                dr["leder_sign_dato"] = System.DateTime.Now;
                            }
                            if (dr["admdir_sign"].ToString() == "J" && dr["admdir_sign", DataRowVersion.Original].ToString() != "J")
                            {
                                dr["admdir_sign_av"] = cStartData.JTUser;
                                dr["admdir_sign_dato"] = System.DateTime.Now;
                            }
                            dr.EndEdit();
                        }
                    }
                    this.Set_t09behovsmelding_UpdateCommand();
                    s_message = activeconn.UpdateTable(ref dt);
                }

                return s_message;
            }
            catch (cDBException e)
            {
                s_message = e.JTMessage;
                return s_message;
            }
            catch (Exception er)
            {
                s_message = er.Message;
                return s_message;
            }
            finally
            {
            }
        }
        #endregion

        protected override void CreateDataSet()
        {
            try
            {
                ds_object = new DataSet();
                // The related-tables helper shares this object's connection, so activeconn must be
                // set before this runs.
                oRelTables = new cRelTables(activeconn);

                // The requirement table is added first; GetData relies on it being Tables[0].
                t09behovsmelding_DataSet(ref ds_object, "t09behovsmelding");
                oRelTables.t10bestillings_linje_DataSet(ref ds_object, "t10bestillings_linje");
            }
            catch (Exception)
            {
                // Any failure while building the schema leaves ds_object null, so later calls on
                // it will throw.
                ds_object = null;
            }
        }
        /// <summary>
        /// Sets the connection before building the DataSet because CreateDataSet passes it to
        /// cRelTables.
        /// </summary>
        public cRequirement(cDBConn conn)
            : base()
        {
          this.activeconn = conn;
          CreateDataSet();
          sobjcategory = "BEHOV";
          s_objecttablename = "t09behovsmelding";
        }
        /// <summary>
        /// Builds the empty object and then loads the requirement with the given reference along
        /// with its order lines.
        /// </summary>
        public cRequirement(JTDBConn.cDBConn conn, string s_bestref) : this(conn)
        {
            GetData(s_bestref);
        }
        /// <summary>
        /// The getter always returns "BEHOV" whatever was assigned; the setter only forwards the
        /// value to the base class.
        /// </summary>
        public override string ObjectCategory
        {
            get
            {
                return "BEHOV";
            }
            set
            {
                base.ObjectCategory = value;
            }
        }

        /// <summary>
        /// An empty or null reference loads nothing and leaves the tables as they are.
        /// </summary>
        public override void GetData(string s_nodecode)
        {
            string s_message = "OK";
            string s_ordRef = "";
            try
           {
               if (s_nodecode != null && s_nodecode.Length > 0)
                {
                  s_message = activeconn.GetDataSet(ref ds_object, "t09behovsmelding",
                        Select_t09behovsmelding + " where behovsmelding_ref = '"
                        + QuoteSql(s_nodecode) + "'");
                  if (s_message != "OK")
                  {
                        throw new cDBException(s_message);
                  }
                  // The order reference comes from the first loaded requirement row; when no row
                  // is found it stays empty and the order-line query filters on an empty
                  // bestref_k.
                  if (ds_object.Tables[0].Rows.Count > 0)
                  {
                      s_ordRef = ds_object.Tables[0].Rows[0]["rel_bestref_k"].ToString();
                  }
                  // Order lines are loaded only after the requirement, since the linking reference
                  // is read from it.
                  s_message = activeconn.GetDataSet(ref ds_object, "t10bestillings_linje",
                        cRelTables.Select_t10bestillings_linje + 
                        " where bestref_k = '" + QuoteSql(s_ordRef) + "'");
                  if (s_message != "OK")
                  {
                        throw new cDBException(s_message);
                  }
                }
           }
           catch (cDBException e)
           {
               // Errors are shown to the user rather than returned, so callers cannot tell from
               // GetData whether loading succeeded.
               cUserMessage.ShowMessage(e.JTMessage);
           }
           catch (Exception er)
           {
               cUserMessage.ShowMessage(er.Message);
           }
        }
        /// <summary>
        /// Reloads only the order-line table for a given order reference, independent of the loaded
        /// requirement.
        /// </summary>
        public void GetOrderLines(string s_ord)
        {
            string s_message = "OK";
            try
            {
                s_message = activeconn.GetDataSet(ref ds_object, "t10bestillings_linje",
                      cRelTables.Select_t10bestillings_linje + " where bestref_k = '" + QuoteSql(s_ord) + "'");
                if (s_message != "OK")
                {
                    throw new cDBException(s_message);
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception er)
            {
                cUserMessage.ShowMessage(er.Message);
            }
        }

        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
          try
          {
              // Adds a blank requirement row; its empty reference is what makes the insert save
              // generate one.
              DataRow work_row = ds_object.Tables["t09behovsmelding"].NewRow();

              ds_object.Tables["t09behovsmelding"].Rows.Add(work_row);

          }
          catch (cDBException e)
          {
              cUserMessage.ShowMessage(e.JTMessage);
          }
          finally
          {
          }
        }
        /// <summary>
        /// Runs updates, then inserts, then deletes; the first step that does not return "OK" stops
        /// the rest and its message is returned.
        /// </summary>
        public override string Save()
        {
            string s_message = "OK";

            try
            {
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                   s_message = Save_t09behovsmelding_update(ref ds_object, "t09behovsmelding");
                   if (s_message != "OK")
                   {
                     throw new cDBException(s_message);
                   }
                }
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    // No order reference is passed; reference generation depends only on the row
                    // and the BEHOV parameters.
                    s_message = Save_t09behovsmelding_insert(ref ds_object, "t09behovsmelding", null);
                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }
                }
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                  s_message = Save_t09behovsmelding_delete(ref ds_object, "t09behovsmelding");
                  if (s_message != "OK")
                  {
                    throw new cDBException(s_message);
                  }
                }
                // After saving, the object identifier becomes the reference of the first row,
                // which for a new requirement is the generated code.
                if (ds_object.Tables["t09behovsmelding"].Rows.Count > 0)
                {
                    ObjectID = ds_object.Tables["t09behovsmelding"].Rows[0]["behovsmelding_ref"].ToString();
                }
            }
            catch (cDBException e)
            {
                s_message = e.JTMessage;
            }
            catch (Exception er)
            {
                s_message = er.Message;
            }
            finally
            {
            }
            return s_message;
        }

        /// <summary>
        /// Builds the next reference as prefix + zero-padded number + suffix. The database is asked
        /// only when automatic numbering is on, a digit count is set and i_newno is 0; otherwise
        /// i_newno is simply incremented, which lets Save_t09behovsmelding_insert number several
        /// new rows from one query. With numbering off, the prefix, suffix and digit count stay
        /// empty, so the result is the bare counter: 1, 2, 3 across the rows of one save.
        /// </summary>
        public string GetNextBehovCode(ref string s_newaltcode, ref int i_newno, string s_tablename, string s_fieldname)
        {
            string s_message = "OK";
            try
            {
                string s_start = "";
                string s_prefix = "";
                string s_siffer = "";
                string s_suffix = "";

                s_start = cStartData.GetJTParameter("AUT_BEHOV");
                if (s_start == "true")
                {
                    s_prefix = cStartData.GetJTParameter("BEHOV_PREFIX");
                    s_siffer = cStartData.GetJTParameter("BEHOV_SIFFER");
                    s_suffix = cStartData.GetJTParameter("BEHOV_SUFFIX");
                    // YEARTWO is tested before YEAR because YEAR is contained in it; replacing
                    // YEAR first would leave the text TWO behind. YEARTWO becomes the last two
                    // digits of the current year and YEAR the full year.
                    if (s_suffix.IndexOf("YEAR") > -1)
                    {
                        if (s_suffix.IndexOf("YEARTWO") > -1)
                        {
                            s_suffix = s_suffix.Replace("YEARTWO", DateTime.Now.Year.ToString().Substring(2));
                        }
                        else
                        {
                            s_suffix = s_suffix.Replace("YEAR", DateTime.Now.Year.ToString());
                        }
                    }
                    if (s_prefix.IndexOf("YEAR") > -1)
                    {
                        if (s_prefix.IndexOf("YEARTWO") > -1)
                        {
                            s_prefix = s_prefix.Replace("YEARTWO", DateTime.Now.Year.ToString().Substring(2));
                        }
                        else
                        {
                            s_prefix = s_prefix.Replace("YEAR", DateTime.Now.Year.ToString());
                        }
                    }
                }
                int i_siffer = 0;
                // A digit count that is not a number is ignored and stays 0, which sends the code
                // down the simple increment path.
                if (s_siffer != null && s_siffer.Length > 0)
                {
                    try
                    {
                        i_siffer = Convert.ToInt32(s_siffer);
                    }
                    catch
                    {
                    }
                }
                if (s_start == "true" && i_siffer > 0 && i_newno == 0)
                {
// Two groups of digits used for number: one starting after prefix and the other with an ending suffix
                    int i_pref = s_prefix.Length;
                    int i_suff = s_suffix.Length;
                    string s_sqlstmt = "";
                    int i_siffer_pos_start1 = i_pref + 1;
                    int i_siffer_pos_start2 = i_pref + i_siffer + 1;
                    int i_siffer_pos_end1 = i_pref + i_siffer;
                    int i_siffer_pos_end2 = i_siffer + 1;
                    // Each branch takes the highest numeric digit group among references shaped
                    // like the configured pattern and adds 1, or returns 1 when none match through
                    // nvl; with the example above, a highest AB0041X yields 42.
                    if (i_pref > 0)
                    {
                        // With both parts, a row counts only if its first characters equal the
                        // prefix, the characters after the digits equal the suffix, and the digit
                        // group passes jobt_dbpk.is_number.
                        if (i_suff > 0)
                        {
                            s_sqlstmt = "select nvl(max(to_number(substr(" + s_fieldname + ", " + i_siffer_pos_start1.ToString() + ", " + i_siffer + "))), 0)+ 1 from " + s_tablename + " where substr(" 
                                + s_fieldname + ", 1, " + i_pref.ToString() + ") = '" + s_prefix + "' and substr(" 
                                + s_fieldname + ", " + i_siffer_pos_start2.ToString() + ", " + i_suff.ToString() + ") = '" + s_suffix + "' and jobt_dbpk.is_number(substr("
                                + s_fieldname + ", " + i_siffer_pos_start1.ToString() + ", " + i_siffer.ToString() + ")) = 1";
                        }
                        else
                        {
                            // With a prefix only, the total length must equal prefix plus digit
                            // count, so references carrying any suffix are left out.
                            s_sqlstmt = "select nvl(max(to_number(substr(" + s_fieldname + ", " + i_siffer_pos_start1.ToString() + ", " + i_siffer + "))), 0)+ 1 from " + s_tablename + " where substr(" 
                                + s_fieldname + ", 1, " + i_pref.ToString() + ") = '" + s_prefix + "' and length("
                                + s_fieldname + ") = " + i_siffer_pos_end1.ToString() + " and jobt_dbpk.is_number(substr(" 
                                + s_fieldname + ", " + i_siffer_pos_start1.ToString() + ", " + i_siffer.ToString() + ")) = 1"; 
                        }
                    }
                    else
                    {
                        // Without a prefix, the digits are read from position 1 and the suffix
                        // from the position after them.
                        s_sqlstmt = "select nvl(max(to_number(substr(" + s_fieldname + ", 1, " + i_siffer + "))), 0)+ 1 from " + s_tablename + " where ((substr(" + s_fieldname + ", " 
                            + i_siffer_pos_end2.ToString() + ") = '" + s_suffix + "') or (length("
                            + s_fieldname + ") = " + i_siffer.ToString() + ")) and jobt_dbpk.is_number(substr("
                            + s_fieldname + ", 1, " + i_siffer.ToString() + ")) = 1";
                    }
                    DataSet ds = new DataSet();
                    // The query result is written straight into the caller's running counter, so
                    // the next call for another row takes the increment branch.
                    s_message = activeconn.GetInteger(s_sqlstmt, ref i_newno);
                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }
                }
                else
                {
                    i_newno = i_newno + 1;
                }

                // PadLeft fills to the digit count but never shortens, so 42 becomes AB0042X while
                // a number wider than the count keeps all its digits.
                s_newaltcode = s_prefix + i_newno.ToString().PadLeft(i_siffer, '0') + s_suffix;
            }
            catch (cDBException e)
            {
                s_message = e.JTMessage;
            }
            catch (Exception er)
            {
                s_message = er.Message;
            }
            return s_message;
        }

        public static string AdvancedSearch(cDBConn conn, ref DataSet ds, System.Collections.ArrayList qry_list)
        {
            string s_message = "OK";

            try
            {

            }
            catch (cDBException e)
            {
                s_message = e.JTMessage;
            }
            return s_message;
        }
        /// <summary>
        /// Returns "OK" without querying when the search value is empty or the built where clause
        /// is empty.
        /// </summary>
        public static string SimpleSearch(cDBConn conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
        {
            string s_message = "OK";
            try
            {
                if (s_value.Length > 0)
                {
                    string s_where = "";
                    s_where = BuildSimpleSearchWhere(s_value, usr_qry, usr_qry.ObjectCategory);
                    if (s_where.Length > 0)
                    {
                        string s_select = Select_t09behovsmelding;
                        // Extra columns are inserted by replacing the from clause: the category
                        // twice, as searchtype and searchkategori, plus a null searchdato, giving
                        // these rows the same shape as other search results.
                        string s_stmt = cFunctions.AddWhereAnd(s_select.Replace("from t09behovsmelding", ", '" + usr_qry.ObjectCategory + "' as searchtype, null as searchdato, '" + usr_qry.ObjectCategory + "' as searchkategori from t09behovsmelding"), s_where);
                        s_message = conn.GetDataSet(ref ds, "t09behovsmelding", s_stmt);
                        if (s_message != "OK")
                        {
                            throw new cDBException(s_message);
                        }
                    }
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            return s_message;
        }

        /// <summary>
        /// BehovsMeldName
        /// </summary>
        /// <param name="s_value">Behovsmelding_ref</param>
        /// <returns>returns name</returns>
        public static string BehovsMeldName(cDBConn conn, string s_value)
        {
            string s_message = "OK";
            string s_name = "";
            try
            {
                if (s_value.Length > 0)
                {
                    string s_stmt = "select beskrivelse from t09behovsmelding where "
                        + "behovsmelding_ref = '" + QuoteSql(s_value) + "'";
                    s_message = conn.GetText(s_stmt, ref s_name);
                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }
                    if (s_name.Length == 0)
                    {
                        s_name = "Fant ikke teksten";
                    }
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            return s_name;
        }

  }
}
