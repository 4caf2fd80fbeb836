/*
 * Keeps requirement records of table t09behovsmelding in a DataSet together with the order lines
 * they point to, and writes added, changed and deleted requirement rows back. Each Save_ method
 * first fills in derived columns on the rows of one state, then registers the matching SQL command
 * and its positional parameters on activeconn, and only then hands the whole table to the
 * connection. Save calls them in the order update, insert, delete and stops at the first result
 * other than "OK". New references are numbered by GetNextBehovCode from the AUT_BEHOV and BEHOV_
 * parameters, with a counter shared across the rows of one insert pass.
 */
using System;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using FDVLib;

namespace FDVSQL
{
    /// <summary>
    /// Works on ds_object, activeconn and oRelTables from cObject; the constructor builds the
    /// DataSet before anything can load or save.
    /// </summary>
    public class cRequirement : cObject
    {
        // Behovsmelding
        // Egentlig en bestilling som ikke er sendt, men som vil kunne sendes.

        #region Egne Attribute

        private static string fields_t09behovsmelding = "behovsmelding_ref, rel_bestref_k, opprettet_dato, opprettet_av, " +
            "beskrivelse, innkjop_id, onsket_lev_dato, kravspes, dagboter, begrunnelse, alternativer, tidspunkt, kan_utsettes, " +
            "utsettes_tid, utsettes_konsekvens, gevinst, utfores_internt, ansvarlig_internt, ansvarlig_internt_firma, " +
            "prosjekt_k, anskaff_pros, godkjent, avvist, leder_sign, leder_sign_av, leder_sign_dato, admdir_sign, " +
            "admdir_sign_av, admdir_sign_dato, budsjettert, rel_avtale, " +
            cStartData.timestampfieldname + " ";

        #endregion

        #region Egne Egenskaper (get/set)

        /// <summary>
        /// The column order here is the same as in the insert and update column lists and the
        /// DataTable columns, ending with the timestamp column whose name comes from cStartData.
        /// </summary>
        public static string Fields_t09behovsmelding
        {
            get
            {
                return fields_t09behovsmelding;
            }
        }

        /// <summary>
        /// Has no where clause, so callers append one. SimpleSearch looks for the exact text "from
        /// t09behovsmelding" in this string to splice extra columns in front of it, so that part
        /// must stay as it is.
        /// </summary>
        public static string Select_t09behovsmelding
        {
            get
            {
                return "select " + Fields_t09behovsmelding + " from t09behovsmelding";
            }
        }

        #endregion

        #region Egne Metoder

        public void Set_t09behovsmelding_DeleteCommand()
        {
            try
            {
                // The row is deleted only when both its reference and its timestamp match the
                // bound values, so a row whose stored timestamp differs is left in place.
                string sql = "Delete from t09behovsmelding where behovsmelding_ref = ? and " + cStartData.timestampfieldname + " = ?";
                // The command is created before its parameters, which are added under the "Delete"
                // name in the order of the two placeholders.
                activeconn.NewDeleteCommand(sql);
                activeconn.NewParameterOld("Delete", "behovsmelding_ref", "varchar2", 30);
                activeconn.NewParameterOld("Delete", cStartData.timestampfieldname, "varchar2", 30);
            }
            catch (Exception ex)
            {
            }
        }

        public void Set_t09behovsmelding_InsertCommand()
        {
            try
            {
                // The 32 columns and the 32 placeholders must stay in the same order as the
                // NewParameter calls below, because "?" placeholders are bound by position, not by
                // name.
                string sql = "insert into t09behovsmelding (" +
                    "behovsmelding_ref, rel_bestref_k, opprettet_dato, opprettet_av, " +
                    "beskrivelse, innkjop_id, onsket_lev_dato, kravspes, dagboter, begrunnelse, alternativer, tidspunkt, kan_utsettes, " +
                    "utsettes_tid, utsettes_konsekvens, gevinst, utfores_internt, ansvarlig_internt, ansvarlig_internt_firma, " +
                    "prosjekt_k, anskaff_pros, godkjent, avvist, leder_sign, leder_sign_av, leder_sign_dato, admdir_sign, " +
                    "admdir_sign_av, admdir_sign_dato, budsjettert, rel_avtale, " +
                    cStartData.timestampfieldname + ") " +
                    "values (" +
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                    "?)";

                activeconn.NewInsertCommand(sql);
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
                // rel_avtale is the only integer column, and its DataTable column is typed int to
                // match.
                activeconn.NewParameter("Insert", "rel_avtale", "int", 0);
                activeconn.NewParameter("Insert", cStartData.timestampfieldname, "varchar2", 30);
            }
            catch (Exception ex)
            {
            }
        }

        public void Set_t09behovsmelding_UpdateCommand()
        {
            try
            {
                // There are 34 placeholders: 32 in the set clause, then the reference and
                // timestamp of the where clause, matching the 34 parameters below in order. A row
                // whose stored timestamp differs from the bound one is not changed.
                string sql = "Update t09behovsmelding set " +
                    "behovsmelding_ref = ?, rel_bestref_k = ?, opprettet_dato = ?, opprettet_av = ?, " +
                        "beskrivelse = ?, innkjop_id = ?, onsket_lev_dato = ?, kravspes = ?, dagboter = ?, begrunnelse = ?, alternativer = ?, tidspunkt = ?, kan_utsettes = ?, " +
                        "utsettes_tid = ?, utsettes_konsekvens = ?, gevinst = ?, utfores_internt = ?, ansvarlig_internt = ?, ansvarlig_internt_firma = ?, " +
                        "prosjekt_k = ?, anskaff_pros = ?, godkjent = ?, avvist = ?, leder_sign = ?, leder_sign_av = ?, leder_sign_dato = ?, admdir_sign = ?, " +
                        "admdir_sign_av = ?, admdir_sign_dato = ?, budsjettert = ?, rel_avtale = ?, " +
                        cStartData.timestampfieldname + " = ? where " +
                    "behovsmelding_ref = ? and " + cStartData.timestampfieldname + " = ?";

                activeconn.NewUpdateCommand(sql);
                // The reference and the timestamp appear in both the set and the where clause;
                // here and at the timestamp below they use NewParameterNew, and in the where
                // clause NewParameterOld.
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
                activeconn.NewParameterNew("Update", cStartData.timestampfieldname, "varchar2", 30);
                // These two fill the where clause and must stay last, after the set clause's
                // timestamp.
                activeconn.NewParameterOld("Update", "behovsmelding_ref", "varchar2", 30);
                activeconn.NewParameterOld("Update", cStartData.timestampfieldname, "varchar2", 30);
            }
            catch (Exception ex)
            {
            }
        }

        public void t09behovsmelding_DataSet(ref DataSet ds_object, string s_table)
        {
            try
            {
                // The table's columns repeat the select list in name and order, so rows read with
                // Select_t09behovsmelding and the insert and update parameters each find their
                // column. Date columns are typed DateTime and rel_avtale int.
                System.Data.DataTable dt = new DataTable(s_table);

                dt.Columns.Add(new DataColumn("behovsmelding_ref", typeof(string)));
                dt.Columns.Add(new DataColumn("rel_bestref_k", typeof(string)));
                dt.Columns.Add(new DataColumn("opprettet_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("opprettet_av", typeof(string)));
                dt.Columns.Add(new DataColumn("beskrivelse", typeof(string)));
                dt.Columns.Add(new DataColumn("innkjop_id", typeof(string)));
                dt.Columns.Add(new DataColumn("onsket_lev_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("kravspes", typeof(string)));
                dt.Columns.Add(new DataColumn("dagboter", typeof(string)));
                dt.Columns.Add(new DataColumn("begrunnelse", typeof(string)));
                dt.Columns.Add(new DataColumn("alternativer", typeof(string)));
                dt.Columns.Add(new DataColumn("tidspunkt", typeof(string)));
                dt.Columns.Add(new DataColumn("kan_utsettes", typeof(string)));
                dt.Columns.Add(new DataColumn("utsettes_tid", typeof(string)));
                dt.Columns.Add(new DataColumn("utsettes_konsekvens", typeof(string)));
                dt.Columns.Add(new DataColumn("gevinst", typeof(string)));
                dt.Columns.Add(new DataColumn("utfores_internt", typeof(string)));
                dt.Columns.Add(new DataColumn("ansvarlig_internt", typeof(string)));
                dt.Columns.Add(new DataColumn("ansvarlig_internt_firma", typeof(string)));
                dt.Columns.Add(new DataColumn("prosjekt_k", typeof(string)));
                dt.Columns.Add(new DataColumn("anskaff_pros", typeof(string)));
                dt.Columns.Add(new DataColumn("godkjent", typeof(string)));
                dt.Columns.Add(new DataColumn("avvist", typeof(string)));
                dt.Columns.Add(new DataColumn("leder_sign", typeof(string)));
                dt.Columns.Add(new DataColumn("leder_sign_av", typeof(string)));
                dt.Columns.Add(new DataColumn("leder_sign_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("admdir_sign", typeof(string)));
                dt.Columns.Add(new DataColumn("admdir_sign_av", typeof(string)));
                dt.Columns.Add(new DataColumn("admdir_sign_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("budsjettert", typeof(string)));
                dt.Columns.Add(new DataColumn("rel_avtale", typeof(int)));
                dt.Columns.Add(new DataColumn(cStartData.timestampfieldname, typeof(string)));

                // CreateDataSet adds this table first, which makes it Tables[0] when GetData reads
                // it.
                ds_object.Tables.Add(dt);
            }
            catch (Exception ex)
            {
            }
        }

        public string Save_t09behovsmelding_delete(ref DataSet ds, string s_table)
        {
            string retval = "OK";

            try
            {
                // When the DataSet has no table of that name the indexer gives null, and the
                // method returns "OK" without touching the database.
                System.Data.DataTable dt = ds.Tables[s_table];
                if (dt != null)
                {
                    // The command is registered right before DeleteFromTable uses it.
                    Set_t09behovsmelding_DeleteCommand();

                    retval = activeconn.DeleteFromTable(dt);
                }
            }
            catch (DatabaseException dbex)
            {
                // Database errors come back as their database message and other exceptions as
                // their message, so callers get only a string and must compare it with "OK".
                retval = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retval = ex.Message;
            }

            return retval;
        }

        public string Save_t09behovsmelding_insert(ref DataSet ds_object, string s_table, string s_bestref)
        {
            string retval = "OK";

            try
            {
                System.Data.DataTable dt = ds_object.Tables[s_table];
                if (dt != null)
                {
                    // The running number is kept over the rows, so the next new rows of this save
                    // count on from the first generated reference.
                    int newno = 0;
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Only added rows are stamped, even though the whole table is passed to
                        // InsertIntoTable.
                        if (dr.RowState == DataRowState.Added)
                        {
                            // The creation stamp is set here, so any timestamp, opprettet_av or
                            // opprettet_dato the caller put on a new row is overwritten.
                            dr[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();
                            dr["opprettet_av"] = cStartData.JTUser;
                            dr["opprettet_dato"] = System.DateTime.Now;

                            string newaltcode = "";
                            // An empty reference gets a generated one. This includes DBNull, whose
                            // ToString is empty, as on a blank row from NewObject. A reference the
                            // caller filled in is kept.
                            if (dr["behovsmelding_ref"].ToString().Length == 0)
                            {
                                // A failing lookup aborts the whole pass: the message is rethrown
                                // and returned, and no row is inserted because InsertIntoTable is
                                // not reached.
                                retval = GetNextBehovCode(ref newaltcode, ref newno, "t09behovsmelding", "behovsmelding_ref");
                                if (retval != "OK")
                                {
                                    throw new DatabaseException(retval);
                                }
                                // When AUT_BEHOV is not "true", GetNextBehovCode returns "OK" with
                                // newaltcode still empty, so the reference is set to an empty
                                // string.
                                dr["behovsmelding_ref"] = newaltcode;
                            }
                            // Signaturer
                            if (dr["leder_sign"].ToString() == "J")
                            {
                                // On insert, a flag of "J" always records the saving user and the
                                // current time, replacing any signer or date the row held.
                                dr["leder_sign_av"] = cStartData.JTUser;
                                dr["leder_sign_dato"] = System.DateTime.Now;
                            }
                            if (dr["admdir_sign"].ToString() == "J")
                            {
                                dr["admdir_sign_av"] = cStartData.JTUser;
                                dr["admdir_sign_dato"] = System.DateTime.Now;
                            }
                            // EndEdit commits any pending edit, so the values set above are in the
                            // row that InsertIntoTable receives.
                            dr.EndEdit();
                        }
                    }
                    // The command is registered only after every added row has been prepared.
                    Set_t09behovsmelding_InsertCommand();

                    retval = activeconn.InsertIntoTable(dt);
                }
            }
            catch (DatabaseException dbex)
            {
                retval = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retval = ex.Message;
            }

            return retval;
        }

        public string Save_t09behovsmelding_update(ref DataSet ds_object, string s_table)
        {
            string retval = "OK";

            try
            {
                System.Data.DataTable dt = ds_object.Tables[s_table];
                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Each modified row gets a fresh timestamp before the update.
                        if (dr.RowState == DataRowState.Modified)
                        {
                            dr[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();
                            // Signer and date are set only when the flag turns to "J" in this
                            // edit, judged against the Original version. For example, Original "N"
                            // with current "J" stamps the user, while Original "J" with current
                            // "J" keeps the first signer and date. Clearing the flag leaves them
                            // as they were.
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
                    Set_t09behovsmelding_UpdateCommand();

                    retval = activeconn.UpdateTable(dt);
                }
            }
            catch (DatabaseException dbex)
            {
                retval = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retval = ex.Message;
            }

            return retval;
        }

        protected override void CreateDataSet()
        {
            try
            {
                // A new DataSet replaces any earlier one. It holds t09behovsmelding first and then
                // t10bestillings_linje, built by cRelTables. On any exception ds_object is left
                // null.
                ds_object = new DataSet();
                oRelTables = new cRelTables(activeconn);
                t09behovsmelding_DataSet(ref ds_object, "t09behovsmelding");
                oRelTables.t10bestillings_linje_DataSet(ref ds_object, "t10bestillings_linje");
            }
            catch (Exception ex)
            {
                ds_object = null;
            }
        }

        public void GetOrderLines(string s_ord)
        {
            string retval = "OK";
            try
            {
                // Loads the lines of one order into t10bestillings_linje. A null order number is
                // treated as empty, and single quotes are doubled so the value stays inside the
                // SQL string literal.
                retval = activeconn.GetDataSet(ds_object, "t10bestillings_linje",
                    cRelTables.Select_t10bestillings_linje + " where bestref_k = '" + (s_ord ?? "").Replace("'", "''") + "'");

                if (retval != "OK")
                {
                    throw new DatabaseException(retval);
                }
            }
            catch (DatabaseException dbex)
            {
                // Errors are shown to the user rather than returned, so the caller gets no result
                // from this method.
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        #endregion

        #region Aarv til aa settes

        public override string ObjectCategory
        {
            get
            {
                // The getter returns "BEHOV" whatever value was given to the setter, which only
                // forwards it to the base class.
                return "BEHOV";
            }
            set
            {
                base.ObjectCategory = value;
            }
        }

        public override void GetData(string s_nodecode)
        {
            string retval = "OK";
            try
            {
                // A null or empty reference loads nothing and shows no message.
                if (s_nodecode != null && s_nodecode.Length > 0)
                {
                    retval = activeconn.GetDataSet(ds_object, "t09behovsmelding",
                              Select_t09behovsmelding + 
                              " where behovsmelding_ref = '" + s_nodecode.Replace("'", "''") + "'");
                    if (retval != "OK")
                    {
                        throw new DatabaseException(retval);
                    }
                    string ordrenr = "";
                    // Tables[0] is t09behovsmelding because CreateDataSet adds it first. Only the
                    // first loaded row's order reference is used.
                    if (ds_object.Tables[0].Rows.Count > 0)
                    {
                        ordrenr = ds_object.Tables[0].Rows[0]["rel_bestref_k"].ToString();
                    }
                    // When no requirement row is found, ordrenr stays empty and lines with an
                    // empty bestref_k are requested.
                    retval = activeconn.GetDataSet(ds_object, "t10bestillings_linje",
                        cRelTables.Select_t10bestillings_linje + " where bestref_k = '" + ordrenr.Replace("'", "''") + "'");
                    if (retval != "OK")
                    {
                        throw new DatabaseException(retval);
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            try
            {
                // The new row is blank, so its reference is DBNull; the insert pass of Save fills
                // it in.
                System.Data.DataRow newrow = ds_object.Tables["t09behovsmelding"].NewRow();
                ds_object.Tables["t09behovsmelding"].Rows.Add(newrow);
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
        }

        public override string Save()
        {
            string retval = "OK";
            try
            {
                // HasChanges covers every table in ds_object, but each branch saves only
                // t09behovsmelding, where the Save_ methods pick rows by their own state.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    // Updates run before inserts and deletes. A result other than "OK" is
                    // rethrown, so the later steps are skipped and the message is returned.
                    retval = Save_t09behovsmelding_update(ref ds_object, "t09behovsmelding");

                    if (retval != "OK")
                    {
                        throw new DatabaseException(retval);
                    }
                }

                if (ds_object.HasChanges(DataRowState.Added))
                {
                    retval = Save_t09behovsmelding_insert(ref ds_object, "t09behovsmelding", null);

                    if (retval != "OK")
                    {
                        throw new DatabaseException(retval);
                    }
                }

                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    retval = Save_t09behovsmelding_delete(ref ds_object, "t09behovsmelding");

                    if (retval != "OK")
                    {
                        throw new DatabaseException(retval);
                    }
                }
                // ObjectID takes the first row's reference. For a new row, that is the one
                // generated during the insert pass.
                if (ds_object.Tables["t09behovsmelding"].Rows.Count > 0)
                {
                    ObjectID = ds_object.Tables["t09behovsmelding"].Rows[0]["behovsmelding_ref"].ToString();
                }
            }
            catch (DatabaseException dbex)
            {
                retval = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retval = ex.Message;
            }


            return retval;
        }

        /// <summary>
        /// Builds the next reference only when the parameter AUT_BEHOV is "true". "YEARTWO" is
        /// checked before "YEAR" because it contains "YEAR". For example, in 2024 a prefix of
        /// "B-YEARTWO-" becomes "B-24-", while "YEAR" becomes "2024". Other exceptions return
        /// their message.
        /// </summary>
        public string GetNextBehovCode(ref string s_newaltcode, ref int i_newno, string s_tablename, string s_fieldname)
        {
            string retval = "OK";
            try
            {
                string jt_auto = "";
                string jt_pre = "";
                string jt_suffix = "";
                string len = "";

                // Prefix, digit count and suffix are read only when AUT_BEHOV is "true". Otherwise
                // all three stay empty, x stays 0 and no code is produced.
                jt_auto = cStartData.GetJTParameter("AUT_BEHOV");

                if (jt_auto == "true")
                {
                    jt_pre = cStartData.GetJTParameter("BEHOV_PREFIX");
                    len = cStartData.GetJTParameter("BEHOV_SIFFER");
                    jt_suffix = cStartData.GetJTParameter("BEHOV_SUFFIX");

                    if (jt_suffix.IndexOf("YEAR") > -1)
                    {
                        if (jt_suffix.IndexOf("YEARTWO") > -1)
                        {
                            jt_suffix = jt_suffix.Replace("YEARTWO", DateTime.Now.Year.ToString().Substring(2));
                        }
                        else
                        {
                            jt_suffix = jt_suffix.Replace("YEAR", DateTime.Now.Year.ToString());
                        }
                    }
                    if (jt_pre.IndexOf("YEAR") > -1)
                    {
                        if (jt_pre.IndexOf("YEARTWO") > -1)
                        {
                            jt_pre = jt_pre.Replace("YEARTWO", DateTime.Now.Year.ToString().Substring(2));
                        }
                        else
                        {
                            jt_pre = jt_pre.Replace("YEAR", DateTime.Now.Year.ToString());
                        }
                    }
                }
                int x = 0;
                // A missing or non-numeric BEHOV_SIFFER leaves x at 0, because the conversion
                // error is swallowed.
                if (len != null && len.Length > 0)
                {
                    try
                    {
                        x = Convert.ToInt32(len);
                    }
                    catch
                    {
                    }
                }
                // An i_newno of 0 means no number is known yet in this save pass, so GetAutoNumber
                // is asked for one.
                if (jt_auto == "true" && i_newno == 0)
                {
                    // The digit count is passed as the raw string. The number found is kept in
                    // i_newno, so the next new row of the same save counts on from it.
                    s_newaltcode = FDVLib.HelpClasses.GetAutoNumber(s_tablename, s_fieldname, len, jt_pre, jt_suffix);
                    // The number is cut out between prefix and suffix. If GetAutoNumber returned
                    // "B-0007/24" with prefix "B-", suffix "/24" and x = 4, Substring(2, 9 - 2 -
                    // 3) gives "0007" and i_newno becomes 7. With x = 0 the whole code is parsed.
                    // If parsing fails, i_newno is 0 and the next row asks GetAutoNumber again.
                    int.TryParse(x > 0 ? s_newaltcode.Substring(jt_pre.Length, s_newaltcode.Length - jt_pre.Length - jt_suffix.Length) : s_newaltcode, out i_newno);
                }
                else if (jt_auto == "true")
                {
                    // Built as GetAutoNumber builds it, with the number after the last one.
                    i_newno = i_newno + 1;
                    // Continuing the example, i_newno 8 with x = 4 gives "B-" + "0008" + "/24".
                    // With x = 0 the code is the bare number "8", without prefix or suffix.
                    s_newaltcode = x > 0 ? jt_pre + i_newno.ToString().PadLeft(x, '0') + jt_suffix : i_newno.ToString();
                }
            }
            catch (DatabaseException dbex)
            {
                // Failures come back only as the returned string, with s_newaltcode and i_newno
                // left as far as they got.
                retval = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retval = ex.Message;
            }
            return retval;
        }

        #endregion

        #region NEW CONSTRUCTORS

        /// <summary>
        /// The DataSet is built before sobjcategory and s_objecttablename are assigned, so
        /// CreateDataSet sees their earlier values.
        /// </summary>
        public cRequirement(DatabaseHandler conn)
        {
            activeconn = conn;
            CreateDataSet();
            sobjcategory = "BEHOV";
            s_objecttablename = "t09behovsmelding";
        }

        public cRequirement(DatabaseHandler conn, string s_bestref)
            : this(conn)
        {
            // After the first constructor builds the empty DataSet, this loads the requirement
            // with that reference and its order lines. Load errors are shown, not thrown.
            GetData(s_bestref);
        }

        #endregion

        #region searches

        public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, System.Collections.ArrayList qry_list)
        {
            string retval = "OK";

            return retval;
        }
        public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value, FDVSQL.cUserQuery usr_qry)
        {
            string retval = "OK";
            string wherestmt = "";

            try
            {
                try
                {
                    // An empty search value returns "OK" and leaves ds unchanged. So does a value
                    // for which BuildSimpleSearchWhere yields no condition.
                    if (s_value.Length > 0)
                    {
                        wherestmt = cObject.BuildSimpleSearchWhere(s_value, usr_qry, usr_qry.ObjectCategory);

                        if (wherestmt.Length > 0)
                        {
                            // Three constant columns are spliced in before the from clause, so
                            // each result row carries the query category as searchtype and
                            // searchkategori and a null searchdato.
                            string sqltxt = FDVSQL.cRequirement.Select_t09behovsmelding.Replace("from t09behovsmelding",
                                ", '" + usr_qry.ObjectCategory + "' as searchtype, null as searchdato, '" + usr_qry.ObjectCategory + "' as searchkategori from t09behovsmelding");

                            sqltxt = FDVLib.cFunctions.AddWhereAnd(sqltxt, wherestmt);

                            retval = conn.GetDataSet(ds, "t09behovsmelding", sqltxt);

                            // On failure retval already holds the database text, so the message is
                            // both shown and returned.
                            if (retval != "OK")
                            {
                                throw new DatabaseException(retval);
                            }
                        }
                    }
                }
                catch (DatabaseException dbex)
                {
                    cUserMessage.ShowMessage(dbex.DatabaseMessage);
                }

                return retval;

            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);

            }
            return retval;
        }
        /// <summary>
        /// Returns the description of one requirement. It is empty when s_value is empty or the
        /// lookup fails, and the fixed text "Fant ikke teksten" when the query yields empty text.
        /// </summary>
        public static string BehovsMeldName(DatabaseHandler conn, string s_value)
        {
            string retval = "OK";
            string s_text = "";
            try
            {
                if (s_value.Length > 0)
                {
                    string sqltxt = "select beskrivelse from t09behovsmelding where behovsmelding_ref = '" + s_value.Replace("'", "''") + "'";
                    // GetText fills s_text through the ref argument, and retval only reports
                    // success.
                    retval = conn.GetText(sqltxt, ref s_text);

                    if (retval != "OK")
                    {
                        throw new DatabaseException(retval);
                    }
                    if (s_text.Length == 0)
                    {
                        s_text = "Fant ikke teksten";
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);

            }
            return s_text;
        }



        #endregion
    }
}
