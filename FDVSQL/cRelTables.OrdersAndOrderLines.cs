/*
 * Defines, for order heads in t09bestilling and order lines in t10bestillings_linje, the empty
 * DataTable layouts that callers fill, the positional SQL commands, and the save routines that
 * hand rows to the shared activeconn. Each save prepares its Added or Modified rows, installs the
 * matching command on activeconn right before InsertIntoTable, UpdateTable or DeleteFromTable, and
 * returns "OK" or an error text instead of throwing. Line saves also keep links between a line and
 * the line it was made from on another order, then refresh that order through cOrder. New head
 * codes come from GetNextOrderCode, driven by cStartData parameters.
 */
using System;
using System.Collections;
using System.Linq;
using System.Data;
using FDVLib;
using CommonLibraries.DatabaseManager;
using System.Windows.Forms;

namespace FDVSQL
{
    public partial class cRelTables : IDisposable

    {
        
        /// <summary>
        /// Adds an empty DataTable named s_table to the caller's DataSet with the order-head
        /// columns and their .NET types, so rows can be filled and later passed to the save
        /// methods; it reads no data itself. If the DataSet already holds a table of that name,
        /// Tables.Add throws and the catch ends the method with no table added.
        /// </summary>
        public void t09bestilling_DataSet(ref DataSet ds_object, string s_table)
        {
            try
            {
                //Purpose:      Load requested data into dataset object
                //Code example: t09bestilling_DataSet (ds_object, s_table)
                //   parameters
                //   ref DataSet ds_object -> Dataset object that shall hold the data
                //   string s_table -> The tablename
                //   parameters (out)
                //   (in) No parameters
                //   optional parameters
                //   (out) No parameters
                DataTable table_obj = new DataTable(s_table);
                // The save methods read and write these columns by name (bestref_k, kategori,
                // kostnadssted, opprettet_av and others), so a rename here has to be matched
                // there.
                table_obj.Columns.Add(new DataColumn("bestref_k", typeof(string)));
                table_obj.Columns.Add(new DataColumn("reslager_k", typeof(string)));
                table_obj.Columns.Add(new DataColumn("bestdato", typeof(DateTime)));
                table_obj.Columns.Add(new DataColumn("best_id", typeof(string)));
                table_obj.Columns.Add(new DataColumn("lev_k", typeof(string)));
                table_obj.Columns.Add(new DataColumn("rel_best", typeof(string)));
                table_obj.Columns.Add(new DataColumn("levdato", typeof(DateTime)));
                table_obj.Columns.Add(new DataColumn("bestinfo_t", typeof(string)));
                table_obj.Columns.Add(new DataColumn("status", typeof(string)));
                table_obj.Columns.Add(new DataColumn("statusdato", typeof(DateTime)));
                table_obj.Columns.Add(new DataColumn("konto", typeof(string)));
                table_obj.Columns.Add(new DataColumn("kostnadssted", typeof(string)));
                table_obj.Columns.Add(new DataColumn("kost_ansvarlig", typeof(string)));
                table_obj.Columns.Add(new DataColumn("kost_ansvarlig_firma", typeof(string)));
                table_obj.Columns.Add(new DataColumn("prosj_ref", typeof(string)));
                // rel_objectid and rel_avtale are the only int columns here; every other column is
                // a string or a DateTime. An unset value stays DBNull, whose ToString is empty,
                // and that empty text is what the save methods treat as missing.
                table_obj.Columns.Add(new DataColumn("rel_objectid", typeof(int)));
                table_obj.Columns.Add(new DataColumn("anmodet_av", typeof(string)));
                table_obj.Columns.Add(new DataColumn("anmodet_dato", typeof(DateTime)));
                table_obj.Columns.Add(new DataColumn("leder_sign", typeof(string)));
                table_obj.Columns.Add(new DataColumn("leder_sign_av", typeof(string)));
                table_obj.Columns.Add(new DataColumn("leder_sign_dato", typeof(DateTime)));
                table_obj.Columns.Add(new DataColumn("referansekode", typeof(string)));
                table_obj.Columns.Add(new DataColumn("behovsproves", typeof(string)));
                table_obj.Columns.Add(new DataColumn("onsket_lev_dato", typeof(DateTime)));
                table_obj.Columns.Add(new DataColumn("budsjettert", typeof(string)));
                table_obj.Columns.Add(new DataColumn("varekjop", typeof(string)));
                table_obj.Columns.Add(new DataColumn("tjenester", typeof(string)));
                table_obj.Columns.Add(new DataColumn("inventarprotokoll", typeof(string)));
                table_obj.Columns.Add(new DataColumn("midler_tilgj", typeof(string)));
                table_obj.Columns.Add(new DataColumn("ekstra_midler_godkjent", typeof(string)));
                table_obj.Columns.Add(new DataColumn("ekstra_midler_godkjent_av", typeof(string)));
                table_obj.Columns.Add(new DataColumn("ekstra_midler_godkjent_dato", typeof(DateTime)));
                table_obj.Columns.Add(new DataColumn("anmodn_godkjent", typeof(string)));
                table_obj.Columns.Add(new DataColumn("anmodn_godkjent_av", typeof(string)));
                table_obj.Columns.Add(new DataColumn("anmodn_godkjent_dato", typeof(DateTime)));
                table_obj.Columns.Add(new DataColumn("anmodn_avvist", typeof(string)));
                table_obj.Columns.Add(new DataColumn("anmodn_avvist_av", typeof(string)));
                table_obj.Columns.Add(new DataColumn("anmodn_avvist_dato", typeof(DateTime)));
                table_obj.Columns.Add(new DataColumn("rel_avtale", typeof(int)));
                table_obj.Columns.Add(new DataColumn("bestilling_godkjent", typeof(string)));
                table_obj.Columns.Add(new DataColumn("bestilling_godkjent_av", typeof(string)));
                table_obj.Columns.Add(new DataColumn("bestilling_godkjent_dato", typeof(DateTime)));
                table_obj.Columns.Add(new DataColumn("anbudstype", typeof(string)));
                table_obj.Columns.Add(new DataColumn("behovsmelding_ref", typeof(string)));
                table_obj.Columns.Add(new DataColumn("opprettet_av", typeof(string)));
                table_obj.Columns.Add(new DataColumn("opprettet_dato", typeof(DateTime)));
                table_obj.Columns.Add(new DataColumn("kategori", typeof(string)));
                table_obj.Columns.Add(new DataColumn("historikk", typeof(string)));
                // The timestamp column takes its name from cStartData.timestampfieldname, and it
                // is typed string because the insert and update saves store JTTicks() as text.
                table_obj.Columns.Add(new DataColumn(FDVLib.cStartData.timestampfieldname, typeof(string)));

                ds_object.Tables.Add(table_obj);
            }
            catch (Exception e_error)
            {

            }
        }

        /// <summary>
        /// Removes the head rows marked for deletion through activeconn.
        /// Set_t09bestilling_DeleteCommand must run right before DeleteFromTable because activeconn
        /// holds the command that is executed. A missing table returns "OK" with nothing done.
        /// </summary>
        public string Save_t09bestilling_delete(ref DataSet ds, string s_table)
        {
            //Purpose:      Saves data to database,tableadaptor method: delete
            //Code example: Save_t09bestilling_delete (ref ds_object, s_table)
            //   parameters
            //   ref DataSet ds_object -> Dataset object that contains data to be saved
            //   string s_table -> The tablename
            //   parameters (out)
            //   (in) No parameters
            //   optional parameters
            //   (out) string -> Message when errors

            string s_message = "OK";
            try
            {
                DataTable table_obj;
                table_obj = ds.Tables[s_table];
                if (table_obj != null)
                {
                    Set_t09bestilling_DeleteCommand();
                    s_message = activeconn.DeleteFromTable(table_obj);
                }
            }
            catch (DatabaseException db_error)
            {
                // A DatabaseException reports its DatabaseMessage, any other exception its
                // Message; either way the caller sees text, not an exception.
                s_message = db_error.DatabaseMessage;
            }
            catch (Exception e_error)
            {
                s_message = e_error.Message;
            }
            return s_message;
        }

	

        /// <summary>
        /// Builds the next order code from the configured prefix, digit setting and suffix for the
        /// given category. The result goes back through s_newaltcode. The return value is "OK" or
        /// the error text, and that text is the only failure signal callers check.
        /// </summary>
        public string GetNextOrderCode (ref string s_newaltcode, ref int i_newno, string s_tablename, string s_fieldname, string s_cat)
        {
            // The result stays "OK" when no numbering applies, so a category other than the three
            // below, or a flag that is not exactly "true", returns "OK" with s_newaltcode left as
            // the caller passed it.
            string s_message = "OK";
            try
            {
                string s_autnumber= "";
                string s_prefix = "";
                string s_siffer = "";
                string s_suffix = "";
                // Each category reads its own parameter group: ANMODN the AUT_BEST and BEST_ keys,
                // BESTORDER the BESTORDER_ keys, MANUAL the MOTTAK_ keys. The comparison is exact
                // and case-sensitive.
                if (s_cat == "ANMODN")
                {
                    s_autnumber = cStartData.GetJTParameter("AUT_BEST");
                    // Only the exact string "true" turns numbering on; "True" or "1" leave it off
                    // and skip the prefix and suffix handling.
                    if (s_autnumber == "true")
                    {
                        s_prefix = cStartData.GetJTParameter("BEST_PREFIX");
                        s_siffer = cStartData.GetJTParameter("BEST_SIFFER");
                        s_suffix = cStartData.GetJTParameter("BEST_SUFFIX");
                        // YEARTWO is tested before YEAR because YEAR is a substring of YEARTWO;
                        // replacing YEAR first would turn "YEARTWO" into the four-digit year
                        // followed by "TWO". When YEARTWO is present only those tokens are
                        // replaced, so a separate YEAR in the same string stays literal.
                        if (s_suffix.IndexOf("YEAR") > -1)
                        {
                            if (s_suffix.IndexOf("YEARTWO") > -1)
                            {
                                // Substring(2) drops the first two digits of the four-digit year,
                                // so a year ending in 07 yields "07" with its leading zero kept.
                                s_suffix = s_suffix.Replace("YEARTWO", System.DateTime.Now.Year.ToString().Substring(2));
                            }
                            else
                            {
                                s_suffix = s_suffix.Replace("YEAR", System.DateTime.Now.Year.ToString());
                            }
                        }
                        // The prefix gets the same token handling as the suffix, so the year can
                        // sit on either side of the number.
                        if (s_prefix.IndexOf("YEAR") > -1)
                        {
                            if (s_prefix.IndexOf("YEARTWO") > -1)
                            {
                                s_prefix = s_prefix.Replace("YEARTWO", System.DateTime.Now.Year.ToString().Substring(2));
                            }
                            else
                            {
                                s_prefix = s_prefix.Replace("YEAR", System.DateTime.Now.Year.ToString());
                            }
                        }
                    }
                }
                else if (s_cat == "BESTORDER")
                {
                    // Same steps as the ANMODN branch, only with the BESTORDER_ parameter names.
                    s_autnumber = cStartData.GetJTParameter("AUT_BESTORDER");
                    if (s_autnumber == "true")
                    {
                        s_prefix = cStartData.GetJTParameter("BESTORDER_PREFIX");
                        s_siffer = cStartData.GetJTParameter("BESTORDER_SIFFER");
                        s_suffix = cStartData.GetJTParameter("BESTORDER_SUFFIX");
                        if (s_suffix.IndexOf("YEAR") > -1)
                        {
                            if (s_suffix.IndexOf("YEARTWO") > -1)
                            {
                                s_suffix = s_suffix.Replace("YEARTWO", System.DateTime.Now.Year.ToString().Substring(2));
                            }
                            else
                            {
                                s_suffix = s_suffix.Replace("YEAR", System.DateTime.Now.Year.ToString());
                            }
                        }
                        if (s_prefix.IndexOf("YEAR") > -1)
                        {
                            if (s_prefix.IndexOf("YEARTWO") > -1)
                            {
                                s_prefix = s_prefix.Replace("YEARTWO", System.DateTime.Now.Year.ToString().Substring(2));
                            }
                            else
                            {
                                s_prefix = s_prefix.Replace("YEAR", System.DateTime.Now.Year.ToString());
                            }
                        }
                    }
                }
                else if (s_cat == "MANUAL")
                {
                    // The MANUAL category is driven by the MOTTAK_ parameters, with the same
                    // year-token handling.
                    s_autnumber = cStartData.GetJTParameter("AUT_MOTTAK");
                    if (s_autnumber == "true")
                    {
                        s_prefix = cStartData.GetJTParameter("MOTTAK_PREFIX");
                        s_siffer = cStartData.GetJTParameter("MOTTAK_SIFFER");
                        s_suffix = cStartData.GetJTParameter("MOTTAK_SUFFIX");
                        if (s_suffix.IndexOf("YEAR") > -1)
                        {
                            if (s_suffix.IndexOf("YEARTWO") > -1)
                            {
                                s_suffix = s_suffix.Replace("YEARTWO", System.DateTime.Now.Year.ToString().Substring(2));
                            }
                            else
                            {
                                s_suffix = s_suffix.Replace("YEAR", System.DateTime.Now.Year.ToString());
                            }
                        }
                        if (s_prefix.IndexOf("YEAR") > -1)
                        {
                            if (s_prefix.IndexOf("YEARTWO") > -1)
                            {
                                s_prefix = s_prefix.Replace("YEARTWO", System.DateTime.Now.Year.ToString().Substring(2));
                            }
                            else
                            {
                                s_prefix = s_prefix.Replace("YEAR", System.DateTime.Now.Year.ToString());
                            }
                        }
                    }

                }
                // s_autnumber holds "true" only when one of the three branches found its flag on,
                // so GetAutoNumber is reached only for a known category with numbering enabled. It
                // receives the caller's table and field names plus the digit setting, prefix and
                // suffix built above, as strings.
                if (s_autnumber == "true")
                {
                        s_newaltcode = HelpClasses.GetAutoNumber(s_tablename, s_fieldname, s_siffer, s_prefix, s_suffix);
                 }
            }
            catch (DatabaseException db_error)
            {
                // On failure s_newaltcode is not assigned and the exception text becomes the
                // return value.
                s_message = db_error.DatabaseMessage;
            }
            catch (Exception e_error)
            {
                s_message = e_error.Message;
            }

            return s_message;
        }

        /// <summary>
        /// For each Added head row it stamps creator, creation time and timestamp, assigns an order
        /// code when bestref_k is empty, records the requester for ANMODN rows and, for customer ID
        /// "2001", fills an empty cost centre; then it runs InsertIntoTable on the whole table.
        /// Rows in other states are not changed here.
        /// </summary>
        public string Save_t09bestilling_insert(ref DataSet ds_object, string s_table)
        {
            //Purpose:      Saves data to database,tableadaptor method: insert
            //Code example: Save_t09bestilling_insert (ref ds_object, s_table)
            //   parameters
            //   ref DataSet ds_object -> Dataset object that contains data to be saved
            //   string s_table -> The tablename
            //   parameters (out)
            //   (in) No parameters
            //   optional parameters
            //   (out) string -> Message when errors
            string s_message = "OK";
            try
            {
                DataTable table_obj;
                
                table_obj = ds_object.Tables[s_table];
                if (table_obj != null)
                {
                    DataRow data_row;
                    string s_newcode = "";
                    int i_newno = 0;
                    for (int i = 0; i < table_obj.Rows.Count; i++)
                    {
                        data_row=table_obj.Rows[i];
                        // Only Added rows are prepared; setting values on an Added row keeps it
                        // Added, so InsertIntoTable still treats it as new.
                        if (data_row.RowState == DataRowState.Added)
                        {

                            data_row["opprettet_av"] = cStartData.JTUser;
                            data_row["opprettet_dato"] =  System.DateTime.Now;

                            // The same JTTicks() text is written again by the update save for
                            // modified rows.
                            data_row[cStartData.timestampfieldname] = FDVLib.cFunctions.JTTicks().ToString();
                            data_row.EndEdit();
                            // A code is generated only when bestref_k is empty; DBNull gives ""
                            // from ToString, so unset and empty both count, and a code supplied by
                            // the caller is kept. The row's own kategori picks the parameter
                            // group, e.g. kategori "BESTORDER" uses the BESTORDER_ keys.
                            if (data_row["bestref_k"].ToString().Length == 0)
                            {
                                s_message = GetNextOrderCode(ref s_newcode, ref i_newno, "t09bestilling", "bestref_k", data_row["kategori"].ToString());
                                // A non-"OK" result is rethrown as DatabaseException so the loop
                                // stops at this row and InsertIntoTable is never reached; the
                                // outer catch turns it back into the return text.
                                if (s_message != "OK")
                                {
                                    throw new DatabaseException(s_message);
                                }
                                data_row["bestref_k"] = s_newcode;
                            }
                            // For ANMODN rows the requester and request time are set to the
                            // current user and time, replacing whatever the caller put there.
                            if (data_row["kategori"].ToString() == "ANMODN")
                            {
                                data_row["anmodet_av"] = cStartData.JTUser;
                                data_row["anmodet_dato"] = System.DateTime.Now;
                            }
                            // Only for customer ID "2001", an empty kostnadssted falls back to
                            // cStartData.DefaultCostCentre. The DataRow indexer returns DBNull
                            // rather than null, and DBNull's ToString is empty, so the Length test
                            // is what catches an unset value.
                            if (cStartData.CustomerID == "2001")
                            {
                                if (data_row["kostnadssted"] == null || data_row["kostnadssted"].ToString() == null || data_row["kostnadssted"].ToString().Length == 0)
                                {
                                    data_row["kostnadssted"] = cStartData.DefaultCostCentre;
                                }
                            }
                            data_row.EndEdit();
                        }
                    }
                    // The insert command is installed only after every row has been prepared,
                    // immediately before InsertIntoTable uses it.
                    Set_t09bestilling_InsertCommand();
                    s_message = activeconn.InsertIntoTable(table_obj);
                }
            }
            catch (DatabaseException db_error)
            {
                s_message = db_error.DatabaseMessage;
            }
            catch (Exception e_error)
            {
                s_message = e_error.Message;
            }
            return s_message;
        }

        /// <summary>
        /// Gives every Modified head row a fresh timestamp and applies the same customer "2001"
        /// cost-centre default as the insert, then runs UpdateTable on the table. Added, Deleted
        /// and unchanged rows get no stamp.
        /// </summary>
        public string Save_t09bestilling_update(ref DataSet ds_object, string s_table)
        {
            //Purpose:      Saves data to database,tableadaptor method: update
            //Code example: Save_t09bestilling_update (ref ds_object, s_table)
            //   parameters
            //   ref DataSet ds_object -> Dataset object that contains data to be saved
            //   string s_table -> The tablename
            //   parameters (out)
            //   (in) No parameters
            //   optional parameters
            //   (out) string -> Message when errors

            string s_message = "OK";
            try
            {
                DataTable table_obj;
                table_obj = ds_object.Tables[s_table];
                if (table_obj != null)
                {
                    DataRow dat_row;
                    for (int i = 0; i < table_obj.Rows.Count; i++)
                    {
                        dat_row = table_obj.Rows[i];
                        if (dat_row.RowState == DataRowState.Modified)
                        {
                            // Every save of a modified row replaces the timestamp with a new
                            // JTTicks() value.
                            dat_row[cStartData.timestampfieldname] = FDVLib.cFunctions.JTTicks().ToString();
                            if (cStartData.CustomerID == "2001")
                            {
                                if (dat_row["kostnadssted"] == null || dat_row["kostnadssted"].ToString() == null || dat_row["kostnadssted"].ToString().Length == 0)
                                {
                                    dat_row["kostnadssted"] = cStartData.DefaultCostCentre;
                                }
                            }
                            dat_row.EndEdit();
                        }
                    }
                    Set_t09bestilling_UpdateCommand();
                    s_message = activeconn.UpdateTable(table_obj);
                }
            }
            catch (DatabaseException db_error)
            {
                s_message = db_error.DatabaseMessage;
            }
            catch (Exception e_error)
            {
                s_message = e_error.Message;
            }
            return s_message;
        }

        /// <summary>
        /// Static getter that hands back sel_t10bestillings_linje unchanged.
        /// </summary>
        public static string Select_t10bestillings_linje
        {
            
            get { return sel_t10bestillings_linje; }
        }

        /// <summary>
        /// Installs on activeconn a delete that removes one order line by its composite key
        /// bestref_k plus indeks. The placeholders are positional, so parameters must be added in
        /// the order the ? marks appear; both go through NewParameterOld, the same call the update
        /// uses for its where clause.
        /// </summary>
        public void Set_t10bestillings_linje_DeleteCommand()
        {
            try
            {
                string s_deletesql;
                //Delete-command 
                s_deletesql = "Delete from t10bestillings_linje where bestref_k = ? and indeks = ?";
                activeconn.NewDeleteCommand(s_deletesql);
                activeconn.NewParameterOld("Delete", "bestref_k", "varchar2", 30);
                activeconn.NewParameterOld("Delete", "indeks", "int", 0);

            }
            catch (Exception e_error)
            {

            }
        }

        /// <summary>
        /// Installs the order-line insert command. The ? marks are positional, so each column in
        /// the list needs its NewParameter call in the same position; adding or moving a column
        /// means changing the SQL, this parameter list, the update command and
        /// t10bestillings_linje_DataSet together.
        /// </summary>
        public void Set_t10bestillings_linje_InsertCommand()
        {
            try {
                //Insert-command 
                string s_insertSQL = "insert into t10bestillings_linje (bestref_k, indeks, reslager_k, bestdato, resdel_k, beskrivelse, antall, levdato, levant, returant, pris, valuta_k, uttatt_lager, uttatt_lager_dato, rest, konto, kostnadssted, person_k, firma_k, prosj_ref, rel_objectid, antatt_pris, enh, rel_bestref_k, rel_indeks, status, laget_fra, mottatt_lager_ant, mottatt_lager_av, mottatt_lager_dato, mottatt_lager_nyant, oko_aar, oko_periode, oko_dato1, oko_dato2, koststatus) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_insertSQL);
                activeconn.NewParameter("Insert", "bestref_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "indeks", "int", 0);
                activeconn.NewParameter("Insert", "reslager_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "bestdato", "date", 70);
                activeconn.NewParameter("Insert", "resdel_k", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse", "varchar2", 4000);
                activeconn.NewParameter("Insert", "antall", "double", 0);
                activeconn.NewParameter("Insert", "levdato", "date", 70);
                activeconn.NewParameter("Insert", "levant", "double", 0);
                activeconn.NewParameter("Insert", "returant", "double", 0);
                activeconn.NewParameter("Insert", "pris", "double", 0);
                activeconn.NewParameter("Insert", "valuta_k", "varchar2", 3);
                activeconn.NewParameter("Insert", "uttatt_lager", "varchar2", 1);
                activeconn.NewParameter("Insert", "uttatt_lager_dato", "date", 70);
                activeconn.NewParameter("Insert", "rest", "double", 0);
                activeconn.NewParameter("Insert", "konto", "varchar2", 30);
                activeconn.NewParameter("Insert", "kostnadssted", "varchar2", 30);
                activeconn.NewParameter("Insert", "person_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "firma_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "prosj_ref", "varchar2", 30);
                activeconn.NewParameter("Insert", "rel_objectid", "int", 0);
                activeconn.NewParameter("Insert", "antatt_pris", "double", 0);
                activeconn.NewParameter("Insert", "enh", "varchar2", 30);
                activeconn.NewParameter("Insert", "rel_bestref_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "rel_indeks", "int", 0);
                activeconn.NewParameter("Insert", "status", "varchar2", 10);
                activeconn.NewParameter("Insert", "laget_fra", "varchar2", 10);
                activeconn.NewParameter("Insert", "mottatt_lager_ant", "double", 0);
                activeconn.NewParameter("Insert", "mottatt_lager_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "mottatt_lager_dato", "date", 70);
                activeconn.NewParameter("Insert", "mottatt_lager_nyant", "double", 0);
                activeconn.NewParameter("Insert", "oko_aar", "int", 0);
                activeconn.NewParameter("Insert", "oko_periode", "int", 0);
                activeconn.NewParameter("Insert", "oko_dato1", "date", 70);
                activeconn.NewParameter("Insert", "oko_dato2", "date", 70);
                activeconn.NewParameter("Insert", "koststatus", "varchar2", 10);
            }
            catch (Exception e_error)
            {

            }
        }

        /// <summary>
        /// Installs the order-line update command. The set list includes the key columns, and the
        /// where clause matches the key again, so bestref_k and indeks are registered twice: first
        /// through NewParameterNew, last through NewParameterOld. The parameter order must follow
        /// the set list and then the two where placeholders.
        /// </summary>
        public void Set_t10bestillings_linje_UpdateCommand()
        {
            try{
            string s_updatesql;
            //Update-command 
            s_updatesql = "Update t10bestillings_linje set bestref_k = ?, indeks = ?, reslager_k = ?, bestdato = ?, resdel_k = ?, beskrivelse = ?, antall = ?, levdato = ?, levant = ?, returant = ?, pris = ?, valuta_k= ?, uttatt_lager = ?, uttatt_lager_dato = ?, rest = ?, konto = ?, kostnadssted = ?, person_k = ?, firma_k = ?, prosj_ref = ?, rel_objectid = ?, antatt_pris = ?, enh = ?, rel_bestref_k = ?, rel_indeks = ?, status = ?, laget_fra = ?, mottatt_lager_ant = ?, mottatt_lager_av = ?, mottatt_lager_dato = ?, mottatt_lager_nyant  = ?, oko_aar = ?, oko_periode = ?, oko_dato1 = ?, oko_dato2 = ?, koststatus = ? where bestref_k = ? and indeks = ?";
                activeconn.NewUpdateCommand(s_updatesql);
                activeconn.NewParameterNew("Update", "bestref_k", "varchar2", 30);
                activeconn.NewParameterNew("Update", "indeks", "int", 0);
                activeconn.NewParameter("Update", "reslager_k", "varchar2", 10);
                activeconn.NewParameter("Update", "bestdato", "date", 70);
                activeconn.NewParameter("Update", "resdel_k", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse", "varchar2", 4000);
                activeconn.NewParameter("Update", "antall", "double", 0);
                activeconn.NewParameter("Update", "levdato", "date", 70);
                activeconn.NewParameter("Update", "levant", "double", 0);
                activeconn.NewParameter("Update", "returant", "double", 0);
                activeconn.NewParameter("Update", "pris", "double", 0);
                activeconn.NewParameter("Update", "valuta_k", "varchar2", 3);
                activeconn.NewParameter("Update", "uttatt_lager", "varchar2", 1);
                activeconn.NewParameter("Update", "uttatt_lager_dato", "date", 70);
                activeconn.NewParameter("Update", "rest", "double", 0);
                activeconn.NewParameter("Update", "konto", "varchar2", 30);
                activeconn.NewParameter("Update", "kostnadssted", "varchar2", 30);
                activeconn.NewParameter("Update", "person_k", "varchar2", 10);
                activeconn.NewParameter("Update", "firma_k", "varchar2", 30);
                activeconn.NewParameter("Update", "prosj_ref", "varchar2", 30);
                activeconn.NewParameter("Update", "rel_objectid", "int", 0);
                activeconn.NewParameter("Update", "antatt_pris", "double", 0);
                activeconn.NewParameter("Update", "enh", "varchar2", 30);
                activeconn.NewParameter("Update", "rel_bestref_k", "varchar2", 30);
                activeconn.NewParameter("Update", "rel_indeks", "int", 0);
                activeconn.NewParameter("Update", "status", "varchar2", 10);
                activeconn.NewParameter("Update", "laget_fra", "varchar2", 10);
                activeconn.NewParameter("Update", "mottatt_lager_ant", "double", 0);
                activeconn.NewParameter("Update", "mottatt_lager_av", "varchar2", 10);
                activeconn.NewParameter("Update", "mottatt_lager_dato", "date", 70);
                activeconn.NewParameter("Update", "mottatt_lager_nyant", "double", 0);
                activeconn.NewParameter("Update", "oko_aar", "int", 0);
                activeconn.NewParameter("Update", "oko_periode", "int", 0);
                activeconn.NewParameter("Update", "oko_dato1", "date", 70);
                activeconn.NewParameter("Update", "oko_dato2", "date", 70);
                activeconn.NewParameter("Update", "koststatus", "varchar2", 10);
                activeconn.NewParameterOld("Update", "bestref_k", "varchar2", 30);
                activeconn.NewParameterOld("Update", "indeks", "int", 0);
            }
            catch (Exception e_error)
            {

            }
        }

        /// <summary>
        /// Adds an empty order-line DataTable named s_table to the caller's DataSet, in the same
        /// way as the head layout. Quantities and prices are double, indeks, rel_objectid,
        /// rel_indeks, oko_aar and oko_periode are int; these types should agree with the parameter
        /// types in the insert and update commands.
        /// </summary>
        public void t10bestillings_linje_DataSet(ref DataSet ds_object, string s_table)
        {
            try
            {
                //Purpose:      Load requested data into dataset object
                //Code example: t10bestillings_linje_DataSet (ds_object, s_table)
                //   parameters
                //   ref DataSet ds_object -> Dataset object that shall hold the data
                //   string s_table -> The tablename
                //   parameters (out)
                //   (in) No parameters
                //   optional parameters
                //   (out) No parameters

                DataTable table_obj = new DataTable(s_table);
                table_obj.Columns.Add(new DataColumn("bestref_k", typeof(string)));
                table_obj.Columns.Add(new DataColumn("indeks", typeof(int)));
                table_obj.Columns.Add(new DataColumn("reslager_k", typeof(string)));
                table_obj.Columns.Add(new DataColumn("bestdato", typeof(DateTime)));
                table_obj.Columns.Add(new DataColumn("resdel_k", typeof(string)));
                table_obj.Columns.Add(new DataColumn("beskrivelse", typeof(string)));
                table_obj.Columns.Add(new DataColumn("antall", typeof(double)));
                table_obj.Columns.Add(new DataColumn("levdato", typeof(DateTime)));
                table_obj.Columns.Add(new DataColumn("levant", typeof(double)));
                table_obj.Columns.Add(new DataColumn("returant", typeof(double)));
                table_obj.Columns.Add(new DataColumn("pris", typeof(double)));
                table_obj.Columns.Add(new DataColumn("valuta_k", typeof(string)));
                table_obj.Columns.Add(new DataColumn("uttatt_lager", typeof(string)));
                table_obj.Columns.Add(new DataColumn("uttatt_lager_dato", typeof(DateTime)));
                table_obj.Columns.Add(new DataColumn("rest", typeof(double)));
                table_obj.Columns.Add(new DataColumn("konto", typeof(string)));
                table_obj.Columns.Add(new DataColumn("kostnadssted", typeof(string)));
                table_obj.Columns.Add(new DataColumn("person_k", typeof(string)));
                table_obj.Columns.Add(new DataColumn("firma_k", typeof(string)));
                table_obj.Columns.Add(new DataColumn("prosj_ref", typeof(string)));
                table_obj.Columns.Add(new DataColumn("rel_objectid", typeof(int)));
                table_obj.Columns.Add(new DataColumn("antatt_pris", typeof(double)));
                table_obj.Columns.Add(new DataColumn("enh", typeof(string)));
                table_obj.Columns.Add(new DataColumn("rel_bestref_k", typeof(string)));
                table_obj.Columns.Add(new DataColumn("rel_indeks", typeof(int)));
                table_obj.Columns.Add(new DataColumn("status", typeof(string)));
                table_obj.Columns.Add(new DataColumn("laget_fra", typeof(string)));
                table_obj.Columns.Add(new DataColumn("mottatt_lager_ant", typeof(double)));
                table_obj.Columns.Add(new DataColumn("mottatt_lager_av", typeof(string)));
                table_obj.Columns.Add(new DataColumn("mottatt_lager_dato", typeof(DateTime)));
                table_obj.Columns.Add(new DataColumn("mottatt_lager_nyant", typeof(double)));
                table_obj.Columns.Add(new DataColumn("oko_aar", typeof(int)));
                table_obj.Columns.Add(new DataColumn("oko_periode", typeof(int)));
                table_obj.Columns.Add(new DataColumn("oko_dato1", typeof(DateTime)));
                table_obj.Columns.Add(new DataColumn("oko_dato2", typeof(DateTime)));
                table_obj.Columns.Add(new DataColumn("koststatus", typeof(string)));

                ds_object.Tables.Add(table_obj);
            }
            catch (Exception e_error)
            {


            }
        }

        /// <summary>
        /// Deletes order lines and undoes the links the insert set up. Before the delete it records
        /// each Deleted row whose original rel_bestref_k and rel_indeks are both non-empty; after a
        /// successful delete each linked source line is reset to no link with status 'GOD', and
        /// each distinct linked order gets SetStatus and Save through cOrder.
        /// </summary>
        public string Save_t10bestillings_linje_delete(ref DataSet ds, string s_table)
        {
            //Purpose:      Saves data to database,tableadaptor method: delete
            //Code example: Save_t10bestillings_linje_delete (ref ds_object, s_table)
            //   parameters
            //   ref DataSet ds_object -> Dataset object that contains data to be saved
            //   string s_table -> The tablename
            //   parameters (out)
            //   (in) No parameters
            //   optional parameters
            //   (out) string -> Message when errors
            string s_message = "OK";
            try
            {
                ArrayList al_lines = new ArrayList();

                Hashtable ht_keys = new Hashtable();
                DataTable table_obj;
                table_obj = ds.Tables[s_table];
                if (table_obj != null)
                {
                    for (int i = 0; i < table_obj.Rows.Count; i++)
                    {
                        DataRow dat_row = table_obj.Rows[i];
                        // A Deleted row exposes only its Original version, and reading its current
                        // version throws, so every read names DataRowVersion.Original. A line
                        // already reset has rel_bestref_k '' and is skipped, even though its
                        // rel_indeks 0 gives the non-empty text "0".
                        if (dat_row.RowState == DataRowState.Deleted && dat_row["rel_bestref_k", DataRowVersion.Original].ToString().Length > 0 && dat_row["rel_indeks", DataRowVersion.Original].ToString().Length > 0 )
                        {
                            movedlines lines;
                            lines = new movedlines();
                            lines.bestref = dat_row["bestref_k", DataRowVersion.Original].ToString();
                            lines.indeks = dat_row["indeks", DataRowVersion.Original].ToString();
                            lines.relbestref = dat_row["rel_bestref_k", DataRowVersion.Original].ToString();
                            lines.relindeks = dat_row["rel_indeks", DataRowVersion.Original].ToString();
                            // The Hashtable keeps each related order code once: three deleted
                            // lines pointing at order A and one at order B give two keys, so each
                            // order is refreshed once below.
                            if (!ht_keys.ContainsKey(lines.relbestref))
                            {
                                ht_keys.Add(lines.relbestref, lines.relbestref);
                            }
                            al_lines.Add(lines);
                        }
                    }
                    // Links are reset only after DeleteFromTable returns "OK"; a failure is
                    // thrown, which skips both the reset loop and the order refresh.
                    Set_t10bestillings_linje_DeleteCommand();
                    s_message = activeconn.DeleteFromTable(table_obj);
                    if (s_message != "OK")
                    {
                        throw new DatabaseException(s_message);
                    }
                    for (int i = 0; i < al_lines.Count; i++)
                    {
                        int i_records = -1;
                        movedlines lines = (movedlines)al_lines[i];
                        // The SQL is built as text: the order code has each single quote doubled
                        // so it stays inside its string literal, and relindeks goes through
                        // int.Parse, so a non-numeric value throws FormatException and ends up as
                        // the returned message.
                        string s_updatesql = "update t10bestillings_linje set rel_bestref_k = '', rel_indeks = 0, status = 'GOD' where bestref_k = '" + lines.relbestref.Replace("'", "''") + "' and indeks = " + int.Parse(lines.relindeks).ToString();
                        // Each reset replaces the command activeconn holds, so it must run right
                        // after NewUpdateCommand.
                        activeconn.NewUpdateCommand(s_updatesql);
                        s_message = activeconn.ExecuteUpdateSQL(ref i_records);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }
                    }
                    // One cOrder per distinct related order code, built on the same activeconn,
                    // then SetStatus, Save and Dispose in that order. An exception here goes to
                    // the catch and leaves later keys unprocessed.
                    foreach (string key in ht_keys.Keys)
                    {
                        cOrder order_obj = new cOrder(activeconn, key);
                        order_obj.SetStatus();
                        order_obj.Save();
                        order_obj.Dispose();
                    }
                }
            }
            catch (DatabaseException db_error)
            {
                s_message = db_error.DatabaseMessage;
            }
            catch (Exception e_error)
            {
                s_message = e_error.Message;
            }
            return s_message;
        }

        /// <summary>
        /// Prepares the Added order lines and inserts them, then links each line copied from
        /// another order back to its source. s_bestref fills an empty bestref_k, s_cat is written
        /// to laget_fra, and head defaults come from the first row of a "t09bestilling" table in
        /// the same DataSet when one exists.
        /// </summary>
        public string Save_t10bestillings_linje_insert(ref DataSet ds_object, string s_table, string s_bestref, string s_cat)
        {
            //Purpose:      Saves data to database,tableadaptor method: insert
            //Code example: Save_t10bestillings_linje_insert (ref ds_object, s_table)
            //   parameters
            //   ref DataSet ds_object -> Dataset object that contains data to be saved
            //   string s_table -> The tablename
            //   parameters (out)
            //   (in) No parameters
            //   optional parameters
            //   (out) string -> Message when errors
            string s_message = "OK";
            try
            {
                ArrayList al_lines = new ArrayList();
                Hashtable ht_keys = new Hashtable();
                DataTable table_obj;
                DataRow head;
                head = null;
                // The head is looked up by the fixed name "t09bestilling", not s_table; a missing
                // or empty table leaves head null and the head defaults below are skipped.
                if (ds_object.Tables["t09bestilling"] != null && ds_object.Tables["t09bestilling"].Rows.Count > 0)
                {
                    head = ds_object.Tables["t09bestilling"].Rows[0];
                }
                table_obj = ds_object.Tables[s_table];
                if (table_obj != null)
                {
                    DataRow dat_row;
                    // -1 marks that no index has been fetched yet. The first Added row asks
                    // GetNextOrderLineInd for its bestref_k; later Added rows count up by one
                    // without another query, so if it returns 5, three added rows get indeks 5, 6
                    // and 7.
                    int i_ind = -1;
                    for (int i = 0; i < table_obj.Rows.Count; i++)
                    {
                        dat_row = table_obj.Rows[i];
                        if (dat_row.RowState == DataRowState.Added)
                        {
                            if (dat_row["bestref_k"].ToString().Length == 0)
                            {
                                dat_row["bestref_k"] = s_bestref;
                            }
                            if (i_ind == -1)
                            {
                                i_ind = cFunctions.GetNextOrderLineInd(activeconn, dat_row["bestref_k"].ToString());
                            }
                            else
                            {
                                i_ind++;
                            }
                            dat_row["indeks"] = i_ind;
                            dat_row["laget_fra"] = s_cat;
                            // A row with both rel_bestref_k and rel_indeks set was made from
                            // another order's line. The link is recorded after indeks is assigned,
                            // so the source line can later point at this new index.
                            if (dat_row["rel_bestref_k"].ToString().Length > 0 && dat_row["rel_indeks"].ToString().Length > 0)
                            {
                                movedlines lines;
                                lines = new movedlines();
                                lines.bestref = dat_row["bestref_k"].ToString();
                                lines.indeks = dat_row["indeks"].ToString();
                                lines.relbestref = dat_row["rel_bestref_k"].ToString();
                                lines.relindeks = dat_row["rel_indeks"].ToString();
                                if (!ht_keys.ContainsKey(lines.relbestref))
                                {
                                    ht_keys.Add(lines.relbestref, lines.relbestref);
                                }
                                al_lines.Add(lines);
                            }
                            // For any koststatus other than "FAKT", empty included, both the
                            // cost-status step and the estimated-price step run; a "FAKT" row
                            // keeps its values.
                            if (dat_row["koststatus"].ToString().Length <= 0 || (dat_row["koststatus"].ToString() != "FAKT"))
                            {
                            // Only lines made in the BESTORDER category get a cost status here:
                            // status B, D, M or R gives "PALOPT", any other status, empty
                            // included, gives "PLAN". This overwrites a koststatus set by the
                            // caller.
                            if (dat_row["laget_fra"].ToString() == "BESTORDER")
                            {
                                if (dat_row["status"].ToString().Length > 0)
                                {
                                    if (dat_row["status"].ToString() == "B" || dat_row["status"].ToString() == "D" || dat_row["status"].ToString() == "M" || dat_row["status"].ToString() == "R")
                                    {
                                        dat_row["koststatus"] = "PALOPT";
                                    }
                                    else
                                    {
                                        dat_row["koststatus"] = "PLAN";
                                    }
                                }
                                else
                                {
                                    dat_row["koststatus"] = "PLAN";
                                }
                            }
                            // The estimated price is filled only when it is empty and both antall
                            // and resdel_k are given: article price times quantity, so a price of
                            // 12.5 and antall 4 give 50. An existing antatt_pris is kept.
                            if (dat_row["antatt_pris"].ToString().Length == 0 && dat_row["antall"].ToString().Length > 0 && dat_row["resdel_k"].ToString().Length > 0)
                            {
                                double d_articlepris = cCommonSQL.GetArticlePrice(activeconn, dat_row["resdel_k"].ToString());
                                double d_antall = System.Convert.ToDouble(dat_row["antall"]);
                                dat_row["antatt_pris"] = d_articlepris * d_antall;
                            }
                            }
                            // A line with no firma_k gets the value "INTERN".
                            if (dat_row["firma_k"].ToString().Length == 0)
                            {
                                dat_row["firma_k"] = "INTERN";
                            }
                            // Each of konto, kostnadssted, rel_objectid and prosj_ref that is
                            // empty takes the head's value, which may itself be DBNull; filled
                            // fields keep the line's own value.
                            if (head != null)
                            {
                                if (dat_row["konto"].ToString().Length == 0)
                                {
                                    dat_row["konto"] = head["konto"];
                                }
                                if (dat_row["kostnadssted"].ToString().Length == 0)
                                {
                                    dat_row["kostnadssted"] = head["kostnadssted"];
                                }
                                if (dat_row["rel_objectid"].ToString().Length == 0)
                                {
                                    dat_row["rel_objectid"] = head["rel_objectid"];
                                }
                                if (dat_row["prosj_ref"].ToString().Length == 0)
                                {
                                    dat_row["prosj_ref"] = head["prosj_ref"];
                                }
                            }
                            // This customer "2001" default runs after the head copy, so it fills
                            // only cost centres still empty after the head's value was applied.
                            if (cStartData.CustomerID == "2001")
                            {
                                if (dat_row["kostnadssted"] == null || dat_row["kostnadssted"].ToString() == null || dat_row["kostnadssted"].ToString().Length == 0)
                                {
                                    dat_row["kostnadssted"] = cStartData.DefaultCostCentre;
                                }
                            }
                            dat_row.EndEdit();
                        }
                    }
                    // The insert runs only after every Added row has its key and defaults; a
                    // failure is thrown before any source line is changed.
                    Set_t10bestillings_linje_InsertCommand();
                    s_message = activeconn.InsertIntoTable(table_obj);
                    if (s_message != "OK")
                    {
                        throw new DatabaseException(s_message);
                    }
                    for (int i = 0; i < al_lines.Count; i++)
                    {
                        int i_records = -1;
                        movedlines lines = (movedlines)al_lines[i];
                        // Marks the source line as taken over: its rel_bestref_k and rel_indeks
                        // now point at the new line and its status becomes 'LUKKET'. The delete
                        // save reverses this with an empty link, index 0 and 'GOD'; quoting and
                        // int.Parse work as there.
                        string s_updatesql = "update t10bestillings_linje set rel_bestref_k = '" + lines.bestref.Replace("'", "''") + "', rel_indeks = " + int.Parse(lines.indeks).ToString() + ", status = 'LUKKET' where bestref_k = '" + lines.relbestref.Replace("'", "''") + "' and indeks = " + int.Parse(lines.relindeks).ToString();
                        activeconn.NewUpdateCommand(s_updatesql);
                        s_message = activeconn.ExecuteUpdateSQL(ref i_records);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }
                    }
                    // Each distinct source order is refreshed once through cOrder, in the same
                    // SetStatus, Save, Dispose sequence as the delete save.
                    foreach (string key in ht_keys.Keys)
                    {
                        cOrder order_obj = new cOrder(activeconn, key);
                        order_obj.SetStatus();
                        order_obj.Save();
                        order_obj.Dispose();
                    }
                }
            }
            catch (DatabaseException db_error)
            {
                s_message = db_error.DatabaseMessage;
            }
            catch (Exception e_error)
            {
                s_message = e_error.Message;
            }
            return s_message;
        }
       
    }
}
