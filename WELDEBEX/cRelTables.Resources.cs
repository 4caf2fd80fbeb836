/*
 * Adds resource rows to the t135ressurser table inside an ADO.NET DataSet and saves them to the
 * database. InsertNewRow_t135ressurser creates the table's schema through t135ressurser_DataSet
 * when it is missing, then adds one new row preset for the given category, stamping a requisition
 * number from GetNextReqNo when that feature is switched on. Save_t135ressurser_insert later walks
 * each table whose name starts with t135ressurser and fills audit, status, index, price, period
 * and reservation fields on every added row. It then calls Set_t135ressurser_InsertCommand and
 * hands the table to the connection's InsertIntoTable. The Set_..._Command methods register SQL
 * text and parameters on the shared activeconn object, so each parameter list must follow its
 * statement's placeholder order. The string-returning methods report "OK" or an error message
 * instead of letting exceptions escape.
 */
using System;
using System.Data;

namespace WELDEBEX
{
    public partial class cRelTables : IDisposable
    {
        /// <summary>
        /// Adds or Inserts a new row to a t135ressurser tabell. This procedure is only valid for new records not
        /// for records to be updated.
        /// </summary>
        /// <param name="ds">The dataset to contain the inserted row</param>
        /// <param name="s_obj">The objectid</param>
        /// <param name="s_cat">Category: J, U, WIZARD, LAGER (insert to warehouse) or RESDEL (insert to equipment)</param>
        /// <param name="s_var">Not used</param>
        /// <param name="s_rescode">Resource code</param>
        /// <param name="s_restype">Restype</param>
        /// <param name="s_tablename">Name of the tabel to insert row</param>
        /// <param name="i_insind">Index to insert the row at, -1 = add to the end</param>
        /// <returns>"OK" or an error message</returns>
        public string InsertNewRow_t135ressurser ( ref DataSet ds, string s_obj, string s_cat, string s_var,
            string s_rescode, string s_restype, string s_tablename, int i_insind)
        {
            // Stays "OK" when the category is not one of the accepted five, so a caller gets
            // success even though no row was added.
            string s_rtn = "OK";

            try
            {
                // Only these five categories add a row. Any other value, including null, leaves
                // the dataset untouched.
                if (s_cat == "J" || s_cat == "U" || s_cat == "LAGER" || s_cat == "RESDEL" || s_cat == "WIZARD")
                {
                    // Job and wizard rows are refused once the job history says the work order is
                    // locked. The check reads row 0 of t24jobb_historikk, so that table must exist
                    // with at least one row. Otherwise the exception is caught below and its
                    // message is returned.
                    if (JTLib.cStartData.NISOko && (s_cat == "J" || s_cat == "WIZARD"))
                    {
                        string locknisok = ds.Tables["t24jobb_historikk"].Rows[0]["nis_file"].ToString();
                        if (locknisok == "J")
                        {
                            // The message is shown to the user and then thrown, so the general
                            // catch returns the same text as the result.
                            s_rtn = "Arbeidsordren er overført til Visma - Ikke mulig å legge til nye kostnadslinjer";
                            JTUserMessage.cUserMessage.ShowMessage(s_rtn);
                            throw new Exception(s_rtn);
                        }
                    }
                    // The DataTableCollection indexer returns null for an unknown name, so the
                    // resource schema is built on first use and reused afterwards.
                    if (ds.Tables[s_tablename] == null)
                    {
                        t135ressurser_DataSet(ref ds, s_tablename);
                    }
                    // NewRow only creates a detached row with the table's columns. It joins the
                    // table through InsertAt or Add at the end of this block.
                    DataRow newRow = ds.Tables[s_tablename].NewRow();
                    // Warehouse rows get only restype R here. Save_t135ressurser_insert later puts
                    // the warehouse id into lager.
                    if (s_cat == "LAGER")
                        newRow["restype"] = "R";
                    else if (s_cat == "RESDEL")
                    {
                        // For equipment rows the incoming object id becomes the article code
                        // itself.
                        newRow["restype"] = "R";
                        newRow["kode"] = s_obj;
                    }
                    else
                    {
                        // Job, wizard and U rows take the restype and code supplied by the caller.
                        newRow["restype"] = s_restype;
                        newRow["kode"] = s_rescode;
                    }
                    newRow["firma_k"] = "INTERN";
                    // Warehouse and equipment rows are not tied to a job, so objectid is 0.
                    if (s_cat == "LAGER" || s_cat == "RESDEL")
                    {
                        newRow["objectid"] = "0";
                        // A requisition number is stamped only when the AUT_REQ parameter is
                        // exactly the string "true". If GetNextReqNo does not return "OK", the
                        // column stays empty, and Save_t135ressurser_insert tries again for rows
                        // with an empty rekvisisjon.
                        string reqtouse = JTLib.cStartData.GetJTParameter("AUT_REQ");
                        if (reqtouse == "true")
                        {
                            string nextReqNo = "";
                            string getRes = this.GetNextReqNo(ref nextReqNo);
                            if (getRes == "OK")
                            {
                                newRow["rekvisisjon"] = nextReqNo;
                            }
                        }
                    }

                    // A non-negative index places the row at that position.
                    // DataRowCollection.InsertAt appends when the index is past the end. Any
                    // negative value appends.
                    if (i_insind > -1)
                        ds.Tables[s_tablename].Rows.InsertAt(newRow,i_insind);
                    else
                        ds.Tables[s_tablename].Rows.Add(newRow);
                }
            }
            catch (JTDBConn.cDBException ex)
            {
                // Database errors carry their own user text in JTMessage, which becomes the return
                // value.
                s_rtn = ex.JTMessage;
            }
            catch (Exception ms)
            {
                s_rtn = ms.Message;
            }
            return s_rtn;
        }

        #region getNextReqNo

        /// <summary>
        /// Builds the next requisition number as prefix + zero-padded counter + suffix. The counter
        /// is one more than the highest numeric counter among existing rekvisisjon values with the
        /// same layout. Example: REQ_PREFIX "R", REQ_SIFFER "4", no suffix, highest stored value
        /// R0041. The query reads substr(rekvisisjon, 2, 4) from values of length 5 starting with
        /// "R" and returns 42. The result is "R0042". The result reaches the caller only through
        /// s_nextReqNo when the return value is "OK".
        /// </summary>
        private string GetNextReqNo(ref string s_nextReqNo)
        {
            string s_rtn = "OK";
            try
            {
                string selparam;
                string reqprefix = "";
                string reqsiffer = "";
                string reqsuffix = "";
                reqprefix = JTLib.cStartData.GetJTParameter("REQ_PREFIX");
                reqsiffer = JTLib.cStartData.GetJTParameter("REQ_SIFFER");
                reqsuffix = JTLib.cStartData.GetJTParameter("REQ_SUFFIX");
                // "YEARTWO" is tested first because it contains "YEAR". Replacing "YEAR" first
                // would leave a stray "TWO". YEARTWO becomes the last two digits of the current
                // year, and YEAR becomes all four.
                if (reqsuffix.IndexOf("YEAR") > -1)
                {
                    if (reqsuffix.IndexOf("YEARTWO") > -1)
                    {
                        reqsuffix = reqsuffix.Replace("YEARTWO", System.DateTime.Now.Year.ToString().Substring(2));
                    }
                    else
                    {
                        reqsuffix = reqsuffix.Replace("YEAR", System.DateTime.Now.Year.ToString());
                    }
                }
                // The same year substitution is applied to the prefix. It happens before the
                // lengths are measured, so the SQL matches against the expanded text.
                if (reqprefix.IndexOf("YEAR") > -1)
                {
                    if (reqprefix.IndexOf("YEARTWO") > -1)
                    {
                        reqprefix = reqprefix.Replace("YEARTWO", System.DateTime.Now.Year.ToString().Substring(2));
                    }
                    else
                    {
                        reqprefix = reqprefix.Replace("YEAR", System.DateTime.Now.Year.ToString());
                    }
                }
                // REQ_SIFFER is the counter width. When it is empty or not an integer, the width
                // stays 0. Then no query runs, the counter becomes 1 with no padding, and the
                // result is prefix + "1" + suffix.
                int selint = 0;
                if (reqsiffer != null && reqsiffer.Length > 0)
                {
                    try
                    {
                        selint = Convert.ToInt32(reqsiffer);
                    }
                    catch
                    {
                    }
                }

                int maxreqno = 0;
                if (selint > 0 && maxreqno == 0)
                {
                    // Positions are 1-based, as Oracle substr expects. The counter starts right
                    // after the prefix, and the suffix starts right after the counter. Example:
                    // prefix length 2 and width 4 give counter start 3 and suffix start 7.
                    int i_length_pre = reqprefix.Length;
                    int i_length_suf = reqsuffix.Length;
                    selparam = "";
                    int i_counterstart = i_length_pre + 1;
                    int i_suffixstart = i_length_pre + selint + 1;
                    int i_prefixedlength = i_length_pre + selint;
                    int i_suffixstart_noprefix = selint + 1;
                    string s_rekvisisjon = "rekvisisjon";
                    string s_t135ressurser = "t135ressurser";
                    if (i_length_pre > 0)
                    {
                        if (i_length_suf > 0)
                        {

                            // Prefix and suffix: a row counts when its first characters equal the
                            // prefix, the characters after the counter equal the suffix, and the
                            // counter part is numeric. Single quotes are doubled for the SQL
                            // literal. nvl(..., 0) + 1 yields 1 when no row matches.
                            selparam =
                                "select nvl(max(to_number(substr(" + s_rekvisisjon + ", " + i_counterstart.ToString() + ", "
                                + selint.ToString() + "))), 0)+ 1 from "
                                + s_t135ressurser + " where substr(" + s_rekvisisjon + ", 1, " + i_length_pre.ToString() +
                                ") = '" + reqprefix.Replace("'", "''") + "' and substr(" + s_rekvisisjon + ", " + i_suffixstart.ToString() + ", "
                                + i_length_suf.ToString() + ") = '" + reqsuffix.Replace("'", "''")
                                + "' and jobt_dbpk.is_number(substr(" + s_rekvisisjon + ", " + i_counterstart.ToString()
                                + ", " + selint.ToString() + ")) = 1";
                        }
                        else
                        {
                            // Prefix only: the total length must equal prefix length plus width.
                            // Values carrying some other suffix are therefore left out of the
                            // maximum.
                            selparam = "select nvl(max(to_number(substr(" + s_rekvisisjon + ", " + i_counterstart.ToString()
                                + ", " + selint.ToString() + "))), 0)+ 1 from " + s_t135ressurser +
                                " where substr(" + s_rekvisisjon + ", 1, " + i_length_pre.ToString() + ") = '"
                                + reqprefix.Replace("'", "''") + "' and length(" + s_rekvisisjon + ") = " + i_prefixedlength.ToString()
                                + " and jobt_dbpk.is_number(substr(" + s_rekvisisjon + ", " + i_counterstart.ToString()
                                + ", " + selint.ToString() + ")) = 1";
                        }
                    }
                    else
                    {
                        if (i_length_suf > 0)
                        {
                            // Suffix only: the counter is the first selint characters. A row
                            // counts when the suffix follows the counter or when the value is
                            // exactly the counter's length, and the counter part is numeric.
                            selparam = "select nvl(max(to_number(substr(" + s_rekvisisjon + ", 1, " + selint.ToString() +
                                "))), 0)+ 1 from "
                                + s_t135ressurser + " where ((substr(" + s_rekvisisjon + ", " +
                                i_suffixstart_noprefix.ToString() + ", " + i_length_suf.ToString() +
                                ") = '" + reqsuffix.Replace("'", "''") + "') or (length(" + s_rekvisisjon + ") = " +
                                selint.ToString() + "))" +
                                " and jobt_dbpk.is_number(substr(" + s_rekvisisjon + ", 1, " + selint.ToString() +
                                ")) = 1";
                        }
                        else
                        {

                            // No prefix or suffix: any value whose first selint characters are
                            // numeric takes part.
                            selparam = "select nvl(max(to_number(substr(rekvisisjon, 1, " + selint.ToString() +
                                "))), 0)+ 1 from t135ressurser " +
                                "where jobt_dbpk.is_number(substr(rekvisisjon, 1, " + selint.ToString() + ")) = 1";
                        }
                    }

                    // GetInteger writes the query result into maxreqno. A non-OK answer is turned
                    // into cDBException, so its JTMessage is returned and s_nextReqNo is left
                    // unchanged.
                    s_rtn = activeconn.GetInteger(selparam, ref maxreqno);
                    if (s_rtn != "OK") throw new JTDBConn.cDBException(s_rtn);
                }
                else
                {
                    maxreqno++;
                }
                // PadLeft only pads and never truncates. A counter wider than the configured width
                // is kept whole, so 10000 with width 4 stays "10000".
                s_nextReqNo = reqprefix + maxreqno.ToString().PadLeft(selint, '0') + reqsuffix;
            }
            catch (JTDBConn.cDBException ex)
            {
                s_rtn = ex.JTMessage;
            }
            catch (Exception)
            {

            }
            return s_rtn;
        }

        #endregion

        /// <summary>
        /// Create delete sql for t135ressurser. For use in VS.Net environment.
        /// </summary>
        public void Set_t135ressurser_DeleteCommand()
        {
            try
            {
                // Create DeleteCommand

                string deleteCommandString =
                    "Delete from  t135ressurser where ressnr = ? and objectid = ? and timestamp = ?";
                // The delete matches on ressnr, objectid and timestamp. The three parameters are
                // registered in the same order as the positional ? placeholders. Including
                // timestamp means only a row whose stored timestamp equals the bound value is
                // removed.
                activeconn.NewDeleteCommand(deleteCommandString);
                activeconn.NewParameterOld("Delete", "ressnr", "int",0);
                activeconn.NewParameterOld("Delete", "objectid", "int",0);
                activeconn.NewParameterOld("Delete", "timestamp", "varchar2",30);

            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Create insert sql for t135ressurser. For use in VS.Net environment.
        /// </summary>
        public void Set_t135ressurser_InsertCommand()
        {
            try
            {
                // Create InsertCommand

                string insertCommandString =
                    "Insert into t135ressurser (ressnr, objectid, restype, kode, dato, antall, timer, antall_est, " +
                    "timer_est, lager, pris, merknad, reg_av, reg_dato, arsak_k, valuta_k, basval_pris, res_id, " +
                    "res_dato, reservert, fra_dato, til_dato, konto, kostnadssted, oko_aar, oko_periode, oko_dato1, " +
                    "oko_dato2, rel_bestref_k, rel_bestindeks, firma_k, person_k, bilagsnummer, status, rekvisisjon, " +
                    "timestamp) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                    "?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                // The column list has 36 columns and 36 placeholders. The parameter registrations
                // below must follow that column order exactly, because placeholders are bound by
                // position.
                activeconn.NewInsertCommand(insertCommandString);
                activeconn.NewParameter("Insert", "ressnr", "int",0);
                activeconn.NewParameter("Insert", "objectid", "int",0);
                activeconn.NewParameter("Insert", "restype", "varchar2",1);
                activeconn.NewParameter("Insert", "kode", "varchar2",255);
                activeconn.NewParameter("Insert", "dato", "date",70);
                activeconn.NewParameter("Insert", "antall", "double",0);
                activeconn.NewParameter("Insert", "timer", "double",0);
                activeconn.NewParameter("Insert", "antall_est", "double",0);
                activeconn.NewParameter("Insert", "timer_est", "double",0);
                activeconn.NewParameter("Insert", "lager", "varchar2",10);
                activeconn.NewParameter("Insert", "pris", "double",0);
                activeconn.NewParameter("Insert", "merknad", "varchar2",2000);
                activeconn.NewParameter("Insert", "reg_av", "varchar2",10);
                activeconn.NewParameter("Insert", "reg_dato", "date",70);
                activeconn.NewParameter("Insert", "arsak_k", "varchar2",10);
                activeconn.NewParameter("Insert", "valuta_k", "varchar2",3);
                activeconn.NewParameter("Insert", "basval_pris", "double",0);
                activeconn.NewParameter("Insert", "res_id", "varchar2",10);
                activeconn.NewParameter("Insert", "res_dato", "date",70);
                activeconn.NewParameter("Insert", "reservert", "varchar2",1);
                activeconn.NewParameter("Insert", "fra_dato", "date",70);
                activeconn.NewParameter("Insert", "til_dato", "date",70);
                activeconn.NewParameter("Insert", "konto", "varchar2",30);
                activeconn.NewParameter("Insert", "kostnadssted", "varchar2",30);
                activeconn.NewParameter("Insert", "oko_aar", "int",0);
                activeconn.NewParameter("Insert", "oko_periode", "int",0);
                activeconn.NewParameter("Insert", "oko_dato1", "date",70);
                activeconn.NewParameter("Insert", "oko_dato2", "date",70);
                activeconn.NewParameter("Insert", "rel_bestref_k", "varchar2",30);
                activeconn.NewParameter("Insert", "rel_bestindeks", "int",0);
                activeconn.NewParameter("Insert", "firma_k", "varchar2",30);
                activeconn.NewParameter("Insert", "person_k", "varchar2",10);
                activeconn.NewParameter("Insert", "bilagsnummer", "varchar2",15);
                activeconn.NewParameter("Insert", "status", "varchar2",10);
                activeconn.NewParameter("Insert", "rekvisisjon", "varchar2",80);
                activeconn.NewParameter("Insert", "timestamp", "varchar2",30);

            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Create update sql for t135ressurser. For use in VS.Net environment.
        /// </summary>
        public void Set_t135ressurser_UpdateCommand()
        {
            try
            {
                // The update sets all 36 columns and then finds the row by ressnr, objectid and
                // timestamp, giving 39 placeholders in all.
                string updateCommandString =
                    "Update t135ressurser set ressnr = ?, objectid = ?, restype = ?, kode = ?, dato = ?, antall = ?, " +
                    "timer = ?, antall_est = ?, timer_est = ?, lager = ?, pris = ?, merknad = ?, reg_av = ?, " +
                    "reg_dato = ?, arsak_k = ?, valuta_k = ?, basval_pris = ?, res_id = ?, res_dato = ?, reservert = ?, " +
                    "fra_dato = ?, til_dato = ?, konto = ?, kostnadssted = ?, oko_aar = ?, oko_periode = ?, " +
                    "oko_dato1 = ?, oko_dato2 = ?, rel_bestref_k = ?, rel_bestindeks = ?, firma_k = ?, person_k = ?, " +
                    "bilagsnummer = ?, status = ?, rekvisisjon = ?, timestamp = ? where ressnr = ? and objectid = ? " +
                    "and timestamp = ?";
                activeconn.NewUpdateCommand(updateCommandString);

                // The key columns are registered with NewParameterNew for the SET list. They are
                // registered again with NewParameterOld at the end for the WHERE clause, so the 39
                // registrations line up with the 39 placeholders.
                activeconn.NewParameterNew("Update", "ressnr", "int",0);
                activeconn.NewParameterNew("Update", "objectid", "int",0);
                activeconn.NewParameter("Update", "restype", "varchar2",1);
                activeconn.NewParameter("Update", "kode", "varchar2",255);
                activeconn.NewParameter("Update", "dato", "date",70);
                activeconn.NewParameter("Update", "antall", "double",0);
                activeconn.NewParameter("Update", "timer", "double",0);
                activeconn.NewParameter("Update", "antall_est", "double",0);
                activeconn.NewParameter("Update", "timer_est", "double",0);
                activeconn.NewParameter("Update", "lager", "varchar2",10);
                activeconn.NewParameter("Update", "pris", "double",0);
                activeconn.NewParameter("Update", "merknad", "varchar2",2000);
                activeconn.NewParameter("Update", "reg_av", "varchar2",10);
                activeconn.NewParameter("Update", "reg_dato", "date",70);
                activeconn.NewParameter("Update", "arsak_k", "varchar2",10);
                activeconn.NewParameter("Update", "valuta_k", "varchar2",3);
                activeconn.NewParameter("Update", "basval_pris", "double",0);
                activeconn.NewParameter("Update", "res_id", "varchar2",10);
                activeconn.NewParameter("Update", "res_dato", "date",70);
                activeconn.NewParameter("Update", "reservert", "varchar2",1);
                activeconn.NewParameter("Update", "fra_dato", "date",70);
                activeconn.NewParameter("Update", "til_dato", "date",70);
                activeconn.NewParameter("Update", "konto", "varchar2",30);
                activeconn.NewParameter("Update", "kostnadssted", "varchar2",30);
                activeconn.NewParameter("Update", "oko_aar", "int",0);
                activeconn.NewParameter("Update", "oko_periode", "int",0);
                activeconn.NewParameter("Update", "oko_dato1", "date",70);
                activeconn.NewParameter("Update", "oko_dato2", "date",70);
                activeconn.NewParameter("Update", "rel_bestref_k", "varchar2",30);
                activeconn.NewParameter("Update", "rel_bestindeks", "int",0);
                activeconn.NewParameter("Update", "firma_k", "varchar2",30);
                activeconn.NewParameter("Update", "person_k", "varchar2",10);
                activeconn.NewParameter("Update", "bilagsnummer", "varchar2",15);
                activeconn.NewParameter("Update", "status", "varchar2",10);
                activeconn.NewParameter("Update", "rekvisisjon", "varchar2",80);
                activeconn.NewParameterNew("Update", "timestamp", "varchar2",30);
                activeconn.NewParameterOld("Update", "ressnr", "int",0);
                activeconn.NewParameterOld("Update", "objectid", "int",0);
                activeconn.NewParameterOld("Update", "timestamp", "varchar2",30);

            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Create an empty t135res_DataTable. For use in VS.Net environment.
        /// </summary>
        /// <param name="ds_object">DataSet to add the new table to</param>
        /// <param name="s_tablename">Name of the Table to insert Columns</param>
        public void t135ressurser_DataSet(ref DataSet ds_object, string s_tablename)
        {

            try
            {
                // Builds the same 36 columns, in the same order, as the insert statement uses. The
                // value types follow the parameter types there: int, string, DateTime and double.
                DataTable t135res_DataTable = new DataTable(s_tablename);

                t135res_DataTable.Columns.Add(new DataColumn("ressnr", typeof(int)));
                t135res_DataTable.Columns.Add(new DataColumn("objectid", typeof(int)));
                t135res_DataTable.Columns.Add(new DataColumn("restype", typeof(string)));
                t135res_DataTable.Columns.Add(new DataColumn("kode", typeof(string)));
                t135res_DataTable.Columns.Add(new DataColumn("dato", typeof(DateTime)));
                t135res_DataTable.Columns.Add(new DataColumn("antall", typeof(double)));
                t135res_DataTable.Columns.Add(new DataColumn("timer", typeof(double)));
                t135res_DataTable.Columns.Add(new DataColumn("antall_est", typeof(double)));
                t135res_DataTable.Columns.Add(new DataColumn("timer_est", typeof(double)));
                t135res_DataTable.Columns.Add(new DataColumn("lager", typeof(string)));
                t135res_DataTable.Columns.Add(new DataColumn("pris", typeof(double)));
                t135res_DataTable.Columns.Add(new DataColumn("merknad", typeof(string)));
                t135res_DataTable.Columns.Add(new DataColumn("reg_av", typeof(string)));
                t135res_DataTable.Columns.Add(new DataColumn("reg_dato", typeof(DateTime)));
                t135res_DataTable.Columns.Add(new DataColumn("arsak_k", typeof(string)));
                t135res_DataTable.Columns.Add(new DataColumn("valuta_k", typeof(string)));
                t135res_DataTable.Columns.Add(new DataColumn("basval_pris", typeof(double)));
                t135res_DataTable.Columns.Add(new DataColumn("res_id", typeof(string)));
                t135res_DataTable.Columns.Add(new DataColumn("res_dato", typeof(DateTime)));
                t135res_DataTable.Columns.Add(new DataColumn("reservert", typeof(string)));
                t135res_DataTable.Columns.Add(new DataColumn("fra_dato", typeof(DateTime)));
                t135res_DataTable.Columns.Add(new DataColumn("til_dato", typeof(DateTime)));
                t135res_DataTable.Columns.Add(new DataColumn("konto", typeof(string)));
                t135res_DataTable.Columns.Add(new DataColumn("kostnadssted", typeof(string)));
                t135res_DataTable.Columns.Add(new DataColumn("oko_aar", typeof(int)));
                t135res_DataTable.Columns.Add(new DataColumn("oko_periode", typeof(int)));
                t135res_DataTable.Columns.Add(new DataColumn("oko_dato1", typeof(DateTime)));
                t135res_DataTable.Columns.Add(new DataColumn("oko_dato2", typeof(DateTime)));
                t135res_DataTable.Columns.Add(new DataColumn("rel_bestref_k", typeof(string)));
                t135res_DataTable.Columns.Add(new DataColumn("rel_bestindeks", typeof(int)));
                t135res_DataTable.Columns.Add(new DataColumn("firma_k", typeof(string)));
                t135res_DataTable.Columns.Add(new DataColumn("person_k", typeof(string)));
                t135res_DataTable.Columns.Add(new DataColumn("bilagsnummer", typeof(string)));
                t135res_DataTable.Columns.Add(new DataColumn("status", typeof(string)));
                t135res_DataTable.Columns.Add(new DataColumn("rekvisisjon", typeof(string)));
                t135res_DataTable.Columns.Add(new DataColumn("timestamp", typeof(string)));

                // DataTableCollection.Add throws when the dataset already has a table with this
                // name. The empty catch then leaves the dataset as it was.
                ds_object.Tables.Add(t135res_DataTable);
            }
            catch (Exception )
            {
            }
        }
        /// <summary>
        /// Create an empty resdelbruk_DataTable. For use in VS.Net environment.
        /// </summary>
        /// <param name="ds_object">DataSet to add the new table to</param>
        /// <param name="s_tablename">Name of the Table to insert Columns</param>
        public void resdelbruk_DataSet(ref DataSet ds_object, string s_tablename)
        {

            try
            {
                // An eight-column table keyed by objectid, with status, date, quantity, article
                // and warehouse codes plus an order reference. A duplicate table name is handled
                // the same way as for the resource table.
                DataTable resdelbruk_DataTable = new DataTable(s_tablename);

                resdelbruk_DataTable.Columns.Add(new DataColumn("objectid", typeof(int)));
                resdelbruk_DataTable.Columns.Add(new DataColumn("status_k", typeof(string)));
                resdelbruk_DataTable.Columns.Add(new DataColumn("dato", typeof(DateTime)));
                resdelbruk_DataTable.Columns.Add(new DataColumn("antall", typeof(double)));
                resdelbruk_DataTable.Columns.Add(new DataColumn("resdel_k", typeof(string)));
                resdelbruk_DataTable.Columns.Add(new DataColumn("reslager_k", typeof(string)));
                resdelbruk_DataTable.Columns.Add(new DataColumn("rel_bestref_k", typeof(string)));
                resdelbruk_DataTable.Columns.Add(new DataColumn("rel_bestindeks", typeof(int)));

                ds_object.Tables.Add(resdelbruk_DataTable);
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Prepares and inserts the added resource rows of every t135ressurser table in the
        /// dataset, making two passes over each table. The first pass stamps audit and status
        /// fields, fills requisition numbers and handles warehouse stock. The second pass assigns
        /// ressnr, accounting periods, prices, reservations and cost centres. s_objcat picks job,
        /// warehouse (LAGER) or equipment (RESDEL) handling, and s_status is the default status for
        /// new rows. d_jobdate supplies dates, years and periods. Returns "OK" or the first error
        /// message.
        /// </summary>
        public string Save_t135ressurser_insert(ref DataSet ds_object, string s_objcat, string s_status, string s_objid_in,
            DateTime d_jobdate, object o_jobplanedfinisheddate)
        {
            string s_rtn = "OK";
            string s_objid = s_objid_in;

            try
            {
                
                // Shared by every matching table. The first added row fetches a start value from
                // GetResourceIndex, and each later row adds one. If GetResourceIndex returns 7,
                // three added rows get ressnr 7, 8 and 9.
                int i_index = -1;
                // Genereate sql to save changes in selected tables in a dataset
                for (int j = 0; j < ds_object.Tables.Count; j++)
                {
                    DataTable tableChanges = ds_object.Tables[j];
                    // The length test guards Substring(0, 13). The comparison is lower-cased, so
                    // names such as "T135Ressurser_x" also match.
                    if (tableChanges.TableName.Length > 12 && tableChanges.TableName.Substring(0, 13).ToLower() == "t135ressurser")
                    {
                        // Check for Resource changes and amend data before insert
                        // Changes to be done before actual insert to avoid problems with multiple rows for store articles
                        DataRow Row;
                        // Collects extra rows produced by cStore.UpdateAmountOnStore during the
                        // first pass. They are appended only after that pass, so the second pass
                        // is what prepares them.
                        System.Collections.ArrayList added_rows = new System.Collections.ArrayList();
                        for (int i = 0; i < tableChanges.Rows.Count; i++)
                        {
                            Row = tableChanges.Rows[i];
                            // Only rows in the Added state are prepared here. Modified and deleted
                            // rows are left alone.
                            if (Row.RowState == DataRowState.Added)
                            {
                                Row["reg_av"] = JTLib.cStartData.JTUser;
                                Row["reg_dato"] = DateTime.Now;
                                Row["timestamp"] = JTLib.cFunctions.JTTicks().ToString();
                                Row["firma_k"] = "INTERN";
                                Row["status"] = s_status;
                                // A row that already has a date is forced to status U, whatever
                                // s_status says.
                                if (Row["dato"].ToString().Length > 0) Row["status"] = "U";
                                if (Row["restype"].ToString() == "R")
                                {   // When not stated, antall = antall_est
                                    // For article rows with no quantity given, the estimated
                                    // quantity is used.
                                    if (Row["antall"] == DBNull.Value && Row["antall_est"] != DBNull.Value) 
                                        Row["antall"] = Row["antall_est"];
                                }
                                // Warehouse rows are tied to the warehouse through lager and get
                                // objectid 0. s_objid becomes "0", so later objectid fills and
                                // GetResourceIndex use 0 as well.
                                if (s_objcat == "LAGER")
                                {
                                    Row["objectid"] = "0";
                                    Row["lager"] = s_objid_in;
                                    Row["restype"] = "R";
                                    s_objid = "0";
                                }
                                else if (s_objcat == "RESDEL")
                                {
                                    Row["objectid"] = "0";
                                    Row["kode"] = s_objid_in;
                                    Row["restype"] = "R";
                                    s_objid = "0";
                                }
                                else
                                {
                                    // Other categories keep an objectid that is already set.
                                    // Otherwise they take the job id.
                                    if (Row["objectid"].ToString().Length == 0)
                                        Row["objectid"] = s_objid;
                                }
                                // Same AUT_REQ rule as InsertNewRow_t135ressurser. Rows that
                                // already carry a requisition number keep it.
                                if (Row["rekvisisjon"].ToString().Length == 0)
                                {
                                    string reqtouse = JTLib.cStartData.GetJTParameter("AUT_REQ");
                                    if (reqtouse == "true")
                                    {
                                        string nextReqNo = "";
                                        string getRes = this.GetNextReqNo(ref nextReqNo);
                                        if (getRes == "OK")
                                        {
                                            Row["rekvisisjon"] = nextReqNo;
                                        }
                                    }
                                }

                                // For a completed article row without an order reference, stock is
                                // deducted at once by row index i, and the call may add rows to
                                // added_rows. A failure aborts the whole save. Otherwise a stock
                                // shortfall only shows a message, and pris is set to the article
                                // price.
                                if (Row["restype"].ToString() == "R")
                                {
                                    // WHen state is Completed, article will be deducted from the warehouse
                                    if (s_status == "U" && Row["rel_bestref_k"].ToString().Length == 0)
                                    {
                                        s_rtn = cStore.UpdateAmountOnStore(activeconn, ref ds_object,
                                           Row.Table.TableName, i, ref added_rows);
                                        if (s_rtn != "OK")
                                        {
                                            throw new JTDBConn.cDBException(s_rtn);
                                        }
                                    }
                                    else
                                    {
                                        s_rtn = cStore.CheckIfStoreHasAmount(activeconn, Row);
                                        if (s_rtn != "OK")
                                        {
                                            JTUserMessage.cUserMessage.ShowMessage(s_rtn);
                                        }
                                        double dbasval = cCommonSQL.GetArticlePrice(activeconn, Row["kode"].ToString());
                                        Row["pris"] = dbasval;
                                    }
                                }
                                Row.EndEdit();
                            }
                        }

                        // Insert added rows
                        if (added_rows.Count > 0)
                        {
                            // Rows.Add puts each appended row in the Added state, so the second
                            // pass below treats it like any other new row.
                            for (int i = 0; i < added_rows.Count; i++)
                            {
                                tableChanges.Rows.Add((DataRow)added_rows[i]);
                            }
                        }

                        // Check for Resource changes and amend data before insert
                        for (int i = 0; i < tableChanges.Rows.Count; i++)
                        {
                            // The category binding is repeated because rows appended from
                            // added_rows have not been through the first pass.
                            Row = tableChanges.Rows[i];
                            if (Row.RowState == DataRowState.Added)
                            {       // Change according to the type of object
                                if (s_objcat == "LAGER")
                                {
                                    Row["objectid"] = "0";
                                    Row["lager"] = s_objid_in;
                                    Row["restype"] = "R";
                                    s_objid = "0";
                                }
                                else if (s_objcat == "RESDEL")
                                {
                                    Row["objectid"] = "0";
                                    Row["kode"] = s_objid_in;
                                    Row["restype"] = "R";
                                    s_objid = "0";
                                }
                                else
                                {
                                    if (Row["objectid"].ToString().Length == 0) Row["objectid"] = s_objid;
                                }
                                // GetResourceIndex is called with s_objid as it stands at this
                                // point, which is "0" for warehouse and equipment saves.
                                if (i_index == -1)
                                {
                                    cCommonSQL.GetResourceIndex(activeconn, s_objid, "J", ref i_index);
                                }
                                else
                                {
                                    i_index++;
                                }
                                Row["ressnr"] = i_index;
                                // For job rows, an empty accounting year and period are taken from
                                // the job date.
                                if (s_objcat == "J")
                                {
                                    if (Row["oko_aar"].ToString().Length == 0)
                                    {
                                        Row["oko_aar"] = d_jobdate.Year;
                                    }
                                    if (Row["oko_periode"].ToString().Length == 0)
                                    {
                                        Row["oko_periode"] = JTLib.cFunctions.FindOkoPeriod(d_jobdate);
                                    }
                                }
                                if (Row["restype"].ToString() == "D")
                                {
                                }
                                else if (Row["restype"].ToString() == "P")
                                {
                                    // Hour rows get the hourly rate as pris. When the row is
                                    // completed, basval_pris is rate × timer, with an empty timer
                                    // counting as 0. A rate of 500 and 2.5 hours give 1250.
                                    Row["pris"] = cCommonSQL.GetPricePerHour(activeconn, Row["kode"].ToString());
                                    if (Row["status"].ToString() == "U")
                                    {
                                        double dbasval = 0.0;
                                        if (Row["timer"].ToString().Length > 0)
                                        {
                                            dbasval = Convert.ToDouble(Row["timer"].ToString());
                                        }
                                        Row["basval_pris"] =
                                            cCommonSQL.GetPricePerHour(activeconn, Row["kode"].ToString()) * dbasval;
                                    }
                                }
                                else if (Row["restype"].ToString() == "R")
                                {
                                    // Article rows are first linked to the equipment given by
                                    // objectid. When the row is completed and basval_pris is empty
                                    // or "0", the unit price comes from pris or, if that is empty
                                    // or "0", from the article price. It is then multiplied by
                                    // antall. Values that fail to parse count as 0. A price of 40
                                    // and a quantity of 3 give 120.
                                    cJob.AddArticleRelationToEquip(activeconn, Row["kode"].ToString(),
                                        Row["objectid"].ToString(), "J");
                                    if (Row["status"].ToString() == "U")
                                    {
                                        if (Row["basval_pris"].ToString().Length == 0 || Row["basval_pris"].ToString() == "0")
                                        {
                                            double dbasval = 0.0;
                                            if (Row["pris"].ToString().Length == 0 || Row["pris"].ToString() == "0")
                                            {
                                                dbasval = cCommonSQL.GetArticlePrice(activeconn, Row["kode"].ToString());
                                                Row["pris"] = dbasval;
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    dbasval = Convert.ToDouble(Row["pris"].ToString());
                                                }
                                                catch
                                                {
                                                    dbasval = 0.0;
                                                }
                                            }
                                            double dantall = 0.0;
                                            try
                                            {
                                                dantall = Convert.ToDouble(Row["antall"].ToString());
                                            }
                                            catch
                                            {
                                                dantall = 0.0;
                                            }
                                            Row["basval_pris"] = dbasval * dantall;
                                        }
                                    }
                                }
                                else
                                {
                                }

                                // A reserved row of type S records who reserved it and when. The
                                // reservation runs from the job date to the planned finish date,
                                // which is set only when the finish date's text is not empty.
                                if (Row["restype"].ToString() == "S")
                                {
                                    if (Row["reservert"].ToString() == "J")
                                    {
                                        Row["res_id"] = JTLib.cStartData.JTUser;
                                        Row["res_dato"] = DateTime.Today.Date;
                                        Row["fra_dato"] = d_jobdate;
                                        if (o_jobplanedfinisheddate.ToString().Length > 0)
                                        {
                                            Row["til_dato"] = o_jobplanedfinisheddate;
                                        }
                                    }
                                }

                                // A completed row still without a date takes the job date.
                                if (Row["dato"].ToString().Length == 0 && Row["status"].ToString() == "U")
                                {
                                    Row["dato"] = d_jobdate;
                                }

                                // Check for Costcentre
                                if (JTLib.cStartData.CustomerID == "2001")
                                {
                                    // Only for the customer id checked above: an empty cost centre
                                    // gets the default cost centre from the start data.
                                    if (Row["kostnadssted"] == null || Row["kostnadssted"].ToString() == null ||
                                        Row["kostnadssted"].ToString().Length == 0)
                                    {
                                        Row["kostnadssted"] = JTLib.cStartData.DefaultCostCentre;
                                    }
                                }
                                Row.EndEdit();
                            }
                        }
                        // The insert command is rebuilt for every matching table before
                        // InsertIntoTable. A failure stops the loop. Tables already inserted stay
                        // inserted, and later tables are not saved.
                        Set_t135ressurser_InsertCommand();
                        s_rtn = this.activeconn.InsertIntoTable(ref tableChanges);
                        if (s_rtn != "OK")
                        {
                            throw new JTDBConn.cDBException(s_rtn);
                        }
                    }
                }
            }
            catch (JTDBConn.cDBException ex)
            {
                // A database error returns its JTMessage. Any other exception returns its Message.
                s_rtn = ex.JTMessage;
            }
            catch (Exception ms)
            {
                s_rtn = ms.Message;
            }
            finally
            {
            }
            return s_rtn;
        }
    }
}
