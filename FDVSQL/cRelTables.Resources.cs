/*
 * Builds the in-memory table layouts and the parameterized SQL commands for t135ressurser resource
 * rows, and saves a DataSet's added, modified and deleted rows through the shared activeconn
 * connection. Each save method walks every table whose name starts with "t135ressurser" and fills
 * derived fields such as status, dates, prices, base-currency amounts, sequence numbers and stock
 * bookings. It then installs the matching command on activeconn and hands the whole table to it.
 * Every save rewrites the row's timestamp column with a tick value, and the update and delete
 * commands include that column in their WHERE clause. Failures come back as a message string;
 * success returns "OK".
 */
using System;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
    public partial class cRelTables : IDisposable
    {
        /// <summary>
        /// Prepares the delete statement for t135ressurser on activeconn, matching on ressnr,
        /// objectid and the timestamp column, whose name is read from cStartData.timestampfieldname
        /// at run time. The ? marks are positional, so the three parameter calls must stay in the
        /// same order as the WHERE terms. Because the stamp is part of the match, a row whose
        /// stored stamp differs from the bound value is not deleted. Exceptions raised while
        /// building the command are caught here and not passed on.
        /// </summary>
        public void Set_t135ressurser_DeleteCommand()
        {
            try
            {
                string sslq = "Delete from  t135ressurser where ressnr = ? and objectid = ? and " + cStartData.timestampfieldname + " = ?";
                activeconn.NewDeleteCommand(sslq);
                activeconn.NewParameterOld("Delete", "ressnr", "int", 0);
                activeconn.NewParameterOld("Delete", "objectid", "int", 0);
                activeconn.NewParameterOld("Delete", cStartData.timestampfieldname, "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Prepares the insert statement on activeconn. It adds 37 parameters, one for each listed
        /// column and in the same order, with the timestamp column last. The names and order match
        /// the columns that t135ressurser_DataSet creates, so a column added to one of these must
        /// be added to the others at the same position. Save_t135ressurser_insert calls this just
        /// before activeconn.InsertIntoTable.
        /// </summary>
        public void Set_t135ressurser_InsertCommand()
        {
            try
            {
                string sslq = "Insert into t135ressurser (ressnr, objectid, restype, kode, dato, antall, timer, antall_est, timer_est, lager, pris, merknad, reg_av, reg_dato, arsak_k, valuta_k, basval_pris, res_id, res_dato, reservert, fra_dato, til_dato, konto, kostnadssted, oko_aar, oko_periode, oko_dato1, oko_dato2, rel_bestref_k, rel_bestindeks, firma_k, person_k, bilagsnummer, status, rekvisisjon, kost_type, " + cStartData.timestampfieldname + ") values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(sslq);
                activeconn.NewParameter("Insert", "ressnr", "int", 0);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "restype", "varchar2", 1);
                activeconn.NewParameter("Insert", "kode", "varchar2", 255);
                activeconn.NewParameter("Insert", "dato", "date", 70);
                activeconn.NewParameter("Insert", "antall", "double", 0);
                activeconn.NewParameter("Insert", "timer", "double", 0);
                activeconn.NewParameter("Insert", "antall_est", "double", 0);
                activeconn.NewParameter("Insert", "timer_est", "double", 0);
                activeconn.NewParameter("Insert", "lager", "varchar2", 10);
                activeconn.NewParameter("Insert", "pris", "double", 0);
                activeconn.NewParameter("Insert", "merknad", "varchar2", 2000);
                activeconn.NewParameter("Insert", "reg_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "reg_dato", "date", 70);
                activeconn.NewParameter("Insert", "arsak_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "valuta_k", "varchar2", 3);
                activeconn.NewParameter("Insert", "basval_pris", "double", 0);
                activeconn.NewParameter("Insert", "res_id", "varchar2", 10);
                activeconn.NewParameter("Insert", "res_dato", "date", 70);
                activeconn.NewParameter("Insert", "reservert", "varchar2", 1);
                activeconn.NewParameter("Insert", "fra_dato", "date", 70);
                activeconn.NewParameter("Insert", "til_dato", "date", 70);
                activeconn.NewParameter("Insert", "konto", "varchar2", 30);
                activeconn.NewParameter("Insert", "kostnadssted", "varchar2", 30);
                activeconn.NewParameter("Insert", "oko_aar", "int", 0);
                activeconn.NewParameter("Insert", "oko_periode", "int", 0);
                activeconn.NewParameter("Insert", "oko_dato1", "date", 70);
                activeconn.NewParameter("Insert", "oko_dato2", "date", 70);
                activeconn.NewParameter("Insert", "rel_bestref_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "rel_bestindeks", "int", 0);
                activeconn.NewParameter("Insert", "firma_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "person_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "bilagsnummer", "varchar2", 15);
                activeconn.NewParameter("Insert", "status", "varchar2", 10);
                activeconn.NewParameter("Insert", "rekvisisjon", "varchar2", 80);
                activeconn.NewParameter("Insert", "kost_type", "varchar2", 10);
                activeconn.NewParameter("Insert", cStartData.timestampfieldname, "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Prepares the update statement. The SET part writes all 37 columns, including the key
        /// columns ressnr and objectid. The WHERE part then matches ressnr, objectid and the
        /// timestamp. That gives 40 positional parameters, so the calls below must follow the order
        /// of the ? marks exactly: 37 for SET, then 3 for WHERE.
        /// </summary>
        public void Set_t135ressurser_UpdateCommand()
        {
            try
            {
                string sslq = "Update t135ressurser set ressnr = ?, objectid = ?, restype = ?, kode = ?, dato = ?, antall = ?, timer = ?, antall_est = ?, timer_est = ?, lager = ?, pris = ?, merknad = ?, reg_av = ?, reg_dato = ?, arsak_k = ?, valuta_k = ?, basval_pris = ?, res_id = ?, res_dato = ?, reservert = ?, fra_dato = ?, til_dato = ?, konto = ?, kostnadssted = ?, oko_aar = ?, oko_periode = ?, oko_dato1 = ?, oko_dato2 = ?, rel_bestref_k = ?, rel_bestindeks = ?, firma_k = ?, person_k = ?, bilagsnummer = ?, status = ?, rekvisisjon = ?, kost_type = ?, " + cStartData.timestampfieldname + " = ? where ressnr = ? and objectid = ? and " + cStartData.timestampfieldname + " = ?";
                activeconn.NewUpdateCommand(sslq);
                // The key columns and the stamp in the SET part use NewParameterNew, while the
                // same columns in the WHERE part use NewParameterOld. The two sets of calls
                // therefore name the same column twice, once for the value written and once for
                // the value matched.
                activeconn.NewParameterNew("Update", "ressnr", "int", 0);
                activeconn.NewParameterNew("Update", "objectid", "int", 0);
                activeconn.NewParameter("Update", "restype", "varchar2", 1);
                activeconn.NewParameter("Update", "kode", "varchar2", 255);
                activeconn.NewParameter("Update", "dato", "date", 70);
                activeconn.NewParameter("Update", "antall", "double", 0);
                activeconn.NewParameter("Update", "timer", "double", 0);
                activeconn.NewParameter("Update", "antall_est", "double", 0);
                activeconn.NewParameter("Update", "timer_est", "double", 0);
                activeconn.NewParameter("Update", "lager", "varchar2", 10);
                activeconn.NewParameter("Update", "pris", "double", 0);
                activeconn.NewParameter("Update", "merknad", "varchar2", 2000);
                activeconn.NewParameter("Update", "reg_av", "varchar2", 10);
                activeconn.NewParameter("Update", "reg_dato", "date", 70);
                activeconn.NewParameter("Update", "arsak_k", "varchar2", 10);
                activeconn.NewParameter("Update", "valuta_k", "varchar2", 3);
                activeconn.NewParameter("Update", "basval_pris", "double", 0);
                activeconn.NewParameter("Update", "res_id", "varchar2", 10);
                activeconn.NewParameter("Update", "res_dato", "date", 70);
                activeconn.NewParameter("Update", "reservert", "varchar2", 1);
                activeconn.NewParameter("Update", "fra_dato", "date", 70);
                activeconn.NewParameter("Update", "til_dato", "date", 70);
                activeconn.NewParameter("Update", "konto", "varchar2", 30);
                activeconn.NewParameter("Update", "kostnadssted", "varchar2", 30);
                activeconn.NewParameter("Update", "oko_aar", "int", 0);
                activeconn.NewParameter("Update", "oko_periode", "int", 0);
                activeconn.NewParameter("Update", "oko_dato1", "date", 70);
                activeconn.NewParameter("Update", "oko_dato2", "date", 70);
                activeconn.NewParameter("Update", "rel_bestref_k", "varchar2", 30);
                activeconn.NewParameter("Update", "rel_bestindeks", "int", 0);
                activeconn.NewParameter("Update", "firma_k", "varchar2", 30);
                activeconn.NewParameter("Update", "person_k", "varchar2", 10);
                activeconn.NewParameter("Update", "bilagsnummer", "varchar2", 15);
                activeconn.NewParameter("Update", "status", "varchar2", 10);
                activeconn.NewParameter("Update", "rekvisisjon", "varchar2", 80);
                activeconn.NewParameter("Update", "kost_type", "varchar2", 10);
                activeconn.NewParameterNew("Update", cStartData.timestampfieldname, "varchar2", 30);
                // These three calls feed the WHERE clause. If the stored stamp of the row no
                // longer equals the value bound here, the update matches no row.
                activeconn.NewParameterOld("Update", "ressnr", "int", 0);
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
                activeconn.NewParameterOld("Update", cStartData.timestampfieldname, "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds an empty table named s_tablename to ds_object. It has 37 typed columns whose names
        /// line up with the insert and update command parameters. Date columns are DateTime,
        /// amounts are double, and keys and periods are int. If ds_object already holds a table of
        /// that name, Tables.Add throws, and the catch leaves the set unchanged.
        /// </summary>
        public void t135ressurser_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                DataTable dt = new DataTable(s_tablename);

                dt.Columns.Add(new DataColumn("ressnr", typeof(int)));
                dt.Columns.Add(new DataColumn("objectid", typeof(int)));
                dt.Columns.Add(new DataColumn("restype", typeof(string)));
                dt.Columns.Add(new DataColumn("kode", typeof(string)));
                dt.Columns.Add(new DataColumn("dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("antall", typeof(double)));
                dt.Columns.Add(new DataColumn("timer", typeof(double)));
                dt.Columns.Add(new DataColumn("antall_est", typeof(double)));
                dt.Columns.Add(new DataColumn("timer_est", typeof(double)));
                dt.Columns.Add(new DataColumn("lager", typeof(string)));
                dt.Columns.Add(new DataColumn("pris", typeof(double)));
                dt.Columns.Add(new DataColumn("merknad", typeof(string)));
                dt.Columns.Add(new DataColumn("reg_av", typeof(string)));
                dt.Columns.Add(new DataColumn("reg_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("arsak_k", typeof(string)));
                dt.Columns.Add(new DataColumn("valuta_k", typeof(string)));
                dt.Columns.Add(new DataColumn("basval_pris", typeof(double)));
                dt.Columns.Add(new DataColumn("res_id", typeof(string)));
                dt.Columns.Add(new DataColumn("res_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("reservert", typeof(string)));
                dt.Columns.Add(new DataColumn("fra_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("til_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("konto", typeof(string)));
                dt.Columns.Add(new DataColumn("kostnadssted", typeof(string)));
                dt.Columns.Add(new DataColumn("oko_aar", typeof(int)));
                dt.Columns.Add(new DataColumn("oko_periode", typeof(int)));
                dt.Columns.Add(new DataColumn("oko_dato1", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("oko_dato2", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("rel_bestref_k", typeof(string)));
                dt.Columns.Add(new DataColumn("rel_bestindeks", typeof(int)));
                dt.Columns.Add(new DataColumn("firma_k", typeof(string)));
                dt.Columns.Add(new DataColumn("person_k", typeof(string)));
                dt.Columns.Add(new DataColumn("bilagsnummer", typeof(string)));
                dt.Columns.Add(new DataColumn("status", typeof(string)));
                dt.Columns.Add(new DataColumn("rekvisisjon", typeof(string)));
                dt.Columns.Add(new DataColumn("kost_type", typeof(string)));
                // The timestamp column is text. The save methods write
                // cFunctions.JTTicks().ToString() into it, and the commands bind it as varchar2 of
                // size 30.
                dt.Columns.Add(new DataColumn(cStartData.timestampfieldname, typeof(string)));
                ds_object.Tables.Add(dt);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Adds an empty eight-column table named s_tablename to ds_object. No command in this file
        /// is built for it. If the name is already present, Tables.Add throws and the catch leaves
        /// ds_object unchanged.
        /// </summary>
        public void resdelbruk_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                DataTable dt = new DataTable(s_tablename);

                dt.Columns.Add(new DataColumn("objectid", typeof(int)));
                dt.Columns.Add(new DataColumn("status_k", typeof(string)));
                dt.Columns.Add(new DataColumn("dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("antall", typeof(double)));
                dt.Columns.Add(new DataColumn("resdel_k", typeof(string)));
                dt.Columns.Add(new DataColumn("reslager_k", typeof(string)));
                dt.Columns.Add(new DataColumn("rel_bestref_k", typeof(string)));
                dt.Columns.Add(new DataColumn("rel_bestindeks", typeof(int)));

                ds_object.Tables.Add(dt);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// For restype "D" rows, copies pris into basval_pris when the base amount is missing. This
        /// happens only when s_status is "U" or "D".
        /// </summary>
        private void UpdateExecutedValues(ref DataSet ds_object, string s_status)
        {
            foreach (DataTable dt in ds_object.Tables)
            {
                // The lower-cased prefix test matches the same names as the Substring check in the
                // save methods. Since this loops over ds_object.Tables, it touches every
                // t135ressurser table in the set, not only the one the caller is saving.
                if (dt.TableName.ToLower().StartsWith("t135ressurser"))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr["restype"].ToString() == "D")
                        {
                            if (s_status == "U" || s_status =="D")
                            {
                                // DBNull.Value turns into "" through ToString, so these Length
                                // tests mean "no value". For example, pris 150 with basval_pris
                                // DBNull sets basval_pris to 150. An existing basval_pris of 0
                                // gives "0", with length 1, so it stays as is.
                                if (dr["basval_pris"].ToString().Length == 0 && dr["pris"].ToString().Length > 0)
                                {
                                    dr["basval_pris"] = dr["pris"];
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Saves the Added rows of every t135ressurser table in ds_object. The first pass stamps
        /// each row, sets its status and object reference, and books stock. Rows that cStore hands
        /// back are then appended. The second pass, which also covers the appended rows, sets the
        /// object reference again, numbers the rows, and fills prices, periods, reservations and
        /// dates. Finally the insert command is installed and the table is written. Returns "OK" or
        /// the first error message.
        /// </summary>
        public string Save_t135ressurser_insert(ref System.Data.DataSet ds_object, string s_objcat, string s_status, string s_objid_in, DateTime d_jobdate, object o_jobplanedfinisheddate)
        {
            // The result protocol is "OK" for success, or else the message of the first error
            // caught below.
            string s_err = "OK";
            string s_object = s_objid_in;
            try
            {
                // A value of -1 means no resource number has been fetched yet. It is declared
                // outside the table loop, so numbering continues across all matching tables in one
                // call.
                int i_ressno = -1;

                for (int t = 0; t < ds_object.Tables.Count; t++)
                {
                    DataTable dt = ds_object.Tables[t];
                    // "t135ressurser" is 13 characters long, so the Length > 12 guard lets
                    // Substring(0, 13) run without throwing. For example, "T135RESSURSER_JOB"
                    // matches after ToLower, and a shorter name such as "t135ress" is skipped.
                    if (dt.TableName.Length > 12)
                    {
                        if (dt.TableName.Substring(0, 13).ToLower() == "t135ressurser")
                        {
                            System.Data.DataRow dr;
                            // This list collects rows that cStore.UpdateAmountOnStore returns.
                            // They are added to dt only after the first pass. As Added rows, they
                            // then go through the second pass, which numbers and prices them.
                            System.Collections.ArrayList alToInsert = new System.Collections.ArrayList();
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                dr = dt.Rows[i];
                                // Only Added rows are handled here. Modified and Deleted rows
                                // belong to the update and delete save methods.
                                if (dr.RowState == DataRowState.Added)
                                {
                                    dr["reg_av"] = FDVLib.cStartData.JTUser;
                                    dr["reg_dato"] = DateTime.Now;
                                    // A fresh tick value becomes the row's stamp. The update and
                                    // delete commands later match against this stamp.
                                    dr[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();
                                    dr["firma_k"] = "INTERN";
                                    dr["status"] = s_status;

                                    // A filled dato marks the row as executed ("U"), whatever
                                    // s_status was passed in.
                                    if (dr["dato"].ToString().Length > 0)
                                        dr["status"] = "U";


                                    // For restype R with no actual amount, the estimated amount
                                    // becomes the actual amount when an estimate is given.
                                    if (dr["restype"].ToString() == "R")
                                    {
                                        if (dr["antall"] == System.DBNull.Value && dr["antall_est"] != System.DBNull.Value)
                                        {
                                            dr["antall"] = dr["antall_est"];
                                        }
                                    }
                                    
                                    // For LAGER and RESDEL, the row is re-pointed. objectid
                                    // becomes 0, the string being converted to the int column
                                    // type. s_objid_in goes into lager or kode, and restype is
                                    // forced to "R". s_object also becomes "0", so later rows with
                                    // an empty objectid, and the ressnr lookup, use 0.
                                    if (s_objcat == "LAGER")
                                    {
                                        dr["objectid"] = "0";
                                        dr["lager"] = s_objid_in;
                                        dr["restype"] = "R";
                                        s_object = "0";
                                    }
                                    else if (s_objcat == "RESDEL")
                                    {
                                        dr["objectid"] = "0";
                                        dr["kode"] = s_objid_in;
                                        dr["restype"] = "R";
                                        s_object = "0";
                                    }
                                    else if (dr["objectid"].ToString().Length == 0)
                                    {
                                        dr["objectid"] = s_object;
                                    }

                                    // A requisition number is drawn only when the row has none and
                                    // the AUT_REQ parameter is exactly the lower-case text "true".
                                    // If GetNextReqNo does not return "OK", the row stays without
                                    // one.
                                    if (dr["rekvisisjon"].ToString().Length == 0)
                                    {
                                        string s_autreq = cStartData.GetJTParameter("AUT_REQ");
                                        string s_reqno = "";
                                        if (s_autreq == "true")
                                        {
                                            if (GetNextReqNo(ref s_reqno) == "OK")
                                                dr["rekvisisjon"] = s_reqno;
                                        }
                                    }
                                    
                                    // Rows made "R" just above by LAGER or RESDEL also take this
                                    // branch.
                                    if (dr["restype"].ToString() == "R")
                                    {
                                        // This test uses the s_status argument, not the row's
                                        // status set above. A row forced to "U" by its dato, while
                                        // s_status differs, therefore goes to the else branch.
                                        if (s_status == "U" && dr["rel_bestref_k"].ToString().Length == 0)
                                        {
                                            // The store update gets the table name and this row's
                                            // index, and may append rows to alToInsert. A non-OK
                                            // result is rethrown as a DatabaseException, which
                                            // skips InsertIntoTable for this table and for every
                                            // later table.
                                            s_err = cStore.UpdateAmountOnStore(activeconn, ref ds_object, dr.Table.TableName, i, ref alToInsert);
                                            if (s_err != "OK")
                                                throw new DatabaseException(s_err);
                                        }
                                        else
                                        {
                                            // A stock shortage is only shown to the user and does
                                            // not stop the save. The row's pris is then reset to
                                            // the article price.
                                            s_err = cStore.CheckIfStoreHasAmount(activeconn, dr);
                                            if (s_err != "OK")
                                                cUserMessage.ShowMessage(s_err);
                                            double db = cCommonSQL.GetArticlePrice(activeconn, dr["kode"].ToString());
                                            dr["pris"] = db;
                                        }
                                    }
                                    dr.EndEdit();
                                }
                            }

                            if (alToInsert.Count > 0)
                            {
                                for (int i = 0; i < alToInsert.Count; i++)
                                {
                                    dt.Rows.Add((DataRow)alToInsert[i]);
                                }
                            }

                            // The second pass covers both the first-pass rows and the rows
                            // appended from alToInsert, since both are in the Added state.
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                dr = dt.Rows[i];
                                if (dr.RowState == DataRowState.Added)
                                {

                                    // This repeats the category rewrite from the first pass, so
                                    // that appended rows get the same objectid, lager or kode, and
                                    // restype.
                                    if (s_objcat == "LAGER")
                                    {
                                        dr["objectid"] = "0";
                                        dr["lager"] = s_objid_in;
                                        dr["restype"] = "R";
                                        s_object = "0";
                                    }
                                    else if (s_objcat == "RESDEL")
                                    {
                                        dr["objectid"] = "0";
                                        dr["kode"] = s_objid_in;
                                        dr["restype"] = "R";
                                        s_object = "0";
                                    }
                                    else if (dr["objectid"].ToString().Length == 0)
                                    {
                                        dr["objectid"] = s_object;
                                    }

                                    // The first Added row asks GetResourceIndex for a starting
                                    // number for s_object with "J", and each later row counts on
                                    // from there. For example, a returned 7 gives the rows 7, 8
                                    // and 9. The lookup uses s_object, not the row's own objectid.
                                    if (i_ressno == -1)
                                    {
                                        cCommonSQL.GetResourceIndex(activeconn, s_object, "J", ref i_ressno);
                                    }
                                    else
                                    {
                                        i_ressno++;
                                    }
                                    dr["ressnr"] = i_ressno;


                                    // For category "J", empty accounting year and period are taken
                                    // from the job date: its Year, and the period that
                                    // cFunctions.FindOkoPeriod returns.
                                    if (s_objcat == "J")
                                    {
                                        if (dr["oko_aar"].ToString().Length == 0)
                                            dr["oko_aar"] = d_jobdate.Year;
                                        if (dr["oko_periode"].ToString().Length == 0)
                                            dr["oko_periode"] = cFunctions.FindOkoPeriod(d_jobdate);
                                    }

                                    if (dr["restype"].ToString() == "D")
                                    {
                                    }
                                    else if (dr["restype"].ToString() == "P")
                                    {
                                        // For "P" rows, pris is the hourly rate for kode. When the
                                        // row is executed, basval_pris is rate × timer: for
                                        // example, 500 × 2.5 gives 1250. An empty timer counts as
                                        // 0. Non-numeric timer text makes Convert throw, which
                                        // ends in the general catch and returns its message.
                                        dr["pris"] = cCommonSQL.GetPricePerHour(activeconn, dr["kode"].ToString());

                                        if (dr["status"].ToString() == "U")
                                        {
                                            double d = 0;
                                            if (dr["timer"].ToString().Length > 0)
                                                d = Convert.ToDouble(dr["timer"].ToString());
                                            dr["basval_pris"] = cCommonSQL.GetPricePerHour(activeconn, dr["kode"].ToString()) * d;
                                        }

                                    }
                                    else if (dr["restype"].ToString() == "R")
                                    {
                                        // For "R" rows, the article kode is linked to the row's
                                        // objectid through cJob before any amount is computed.
                                        cJob.AddArticleRelationToEquip(activeconn, dr["kode"].ToString(), dr["objectid"].ToString(), "J");

                                        if (dr["status"].ToString() == "U")
                                        {
                                            // The base amount is filled only when it is empty or
                                            // exactly "0". The price comes from pris, or from the
                                            // article price when pris is empty or "0", and is
                                            // multiplied by antall. For example, 120 × 3 gives
                                            // 360. Text that cannot be parsed counts as 0.
                                            if (dr["basval_pris"].ToString().Length == 0 || dr["basval_pris"].ToString() == "0")
                                            {
                                                double dp = 0;
                                                if (dr["pris"].ToString().Length == 0 || dr["pris"].ToString() == "0")
                                                {
                                                    dp = cCommonSQL.GetArticlePrice(activeconn, dr["kode"].ToString());
                                                    dr["pris"] = dp;
                                                }
                                                else
                                                {
                                                    try
                                                    {
                                                        dp = Convert.ToDouble(dr["pris"].ToString());
                                                    }
                                                    catch 
                                                    {
                                                        dp = 0;
                                                    }
                                                }
                                                double ds = 0;
                                                try
                                                {
                                                    ds = Convert.ToDouble(dr["antall"].ToString());
                                                }
                                                catch 
                                                {
                                                    ds = 0;
                                                }
                                                dr["basval_pris"] = dp * ds;
                                            }

                                        }
                                    }
                                    else if (dr["restype"].ToString() == "S")
                                    {
                                        // For "S" rows marked reserved ("J"), the row records the
                                        // current user, today's date and the job date as the
                                        // start. til_dato is set only when the planned finish has
                                        // non-empty text, and a DBNull value gives "", which
                                        // leaves it empty.
                                        if (dr["reservert"].ToString() == "J")
                                        {
                                            dr["res_id"] = cStartData.JTUser;
                                            dr["res_dato"] = DateTime.Today.Date;
                                            dr["fra_dato"] = d_jobdate;
                                            if (o_jobplanedfinisheddate.ToString().Length > 0)
                                                dr["til_dato"] = o_jobplanedfinisheddate;
                                        }
                                    }
                                    // An executed row without a date takes the job date. This runs
                                    // after the type branches, so it also applies to rows forced
                                    // to "U" earlier.
                                    if (dr["dato"].ToString().Length == 0 && dr["status"].ToString() == "U")
                                        dr["dato"] = d_jobdate;

                                    // Only when cStartData.CustomerID is "2001" is an empty cost
                                    // centre filled with cStartData.DefaultCostCentre.
                                    if (cStartData.CustomerID == "2001")
                                    {
                                        if (dr["kostnadssted"] == null || dr["kostnadssted"].ToString() == null || dr["kostnadssted"].ToString().Length == 0)
                                            dr["kostnadssted"] = cStartData.DefaultCostCentre;
                                    }

                                    dr.EndEdit();
                                }
                            }

                            // INSERT
                            Set_t135ressurser_InsertCommand();
                            // The insert command was installed on the line just above. It must be
                            // set before this call, because InsertIntoTable runs whatever insert
                            // command activeconn holds. Tables handled earlier in the loop are
                            // already written when a later table fails.
                            s_err = activeconn.InsertIntoTable(dt);
                            if (s_err != "OK")
                                throw new DatabaseException(s_err);
                        }
                    }
                }
            }
            catch (DatabaseException dbexc)
            {
                // A DatabaseException carries its text in DatabaseMessage. Any other exception
                // returns its Message. Either way, the method returns instead of throwing.
                s_err = dbexc.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_err = ex.Message;
            }
            return s_err;
        }

        /// <summary>
        /// Saves the Modified rows of every t135ressurser table in ds_object. The first pass resets
        /// the status, stamps the row, and re-prices it or books stock by type, collecting any rows
        /// cStore returns. The appended rows and the modified rows then get their base amounts
        /// recomputed. After an optional UpdateExecutedValues step, the update command is installed
        /// and the table is written. Returns "OK" or the first error message.
        /// </summary>
        public string Save_t135ressurser_update(ref System.Data.DataSet ds_object, string s_objcat, string s_status, string s_newobjid, DateTime d_jobdate, object o_jobplanedfinisheddate)
        {
            string s_err = "OK";
            try
            {
                for (int t = 0; t < ds_object.Tables.Count; t++)
                {
                    DataTable dt = ds_object.Tables[t];
                    if (dt.TableName.Length > 12)
                    {
                        if (dt.TableName.Substring(0, 13).ToLower() == "t135ressurser")
                        {
                            System.Data.DataRow dr;
                            System.Collections.ArrayList alToInsert = new System.Collections.ArrayList();

                            if (dt != null)
                            {
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    dr = dt.Rows[i];
                                    // Only Modified rows take part in the first pass.
                                    if (dr.RowState == DataRowState.Modified)
                                    {
                                        // The row's status is replaced by s_status, and a filled
                                        // dato then forces "U", as in the insert path.
                                        if (dr["status"].ToString() != s_status)
                                        {
                                            dr["status"] = s_status;
                                        }

                                        if (dr["dato"].ToString().Length > 0)
                                            dr["status"] = "U";


                                        if (dr["restype"].ToString() == "R")
                                        {
                                            // antall copies antall_est only when the estimate
                                            // differs from the row's Original version. For
                                            // example, an estimate changed from 4 to 6 sets antall
                                            // to 6, even if antall was also edited in the same
                                            // change.
                                            if (dr["antall_est"].ToString() != dr["antall_est", DataRowVersion.Original].ToString())
                                            {
                                                dr["antall"] = dr["antall_est"];
                                            }
                                        }
                                        // The new stamp goes into the current version only. The
                                        // row's Original version keeps the stamp it was loaded
                                        // with until AcceptChanges, and the update's WHERE clause
                                        // relies on that stored stamp.
                                        dr[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();

                                        // For category "J", empty accounting year and period come
                                        // from the job date, as they do on insert.
                                        if (s_objcat == "J")
                                        {
                                            if (dr["oko_aar"].ToString().Length == 0)
                                                dr["oko_aar"] = d_jobdate.Year;
                                            if (dr["oko_periode"].ToString().Length == 0)
                                                dr["oko_periode"] = cFunctions.FindOkoPeriod(d_jobdate);
                                        }

                                        // For "P" rows, the hourly rate and the rate × timer base
                                        // amount are computed the same way as on insert.
                                        if (dr["restype"].ToString() == "P")
                                        {
                                            dr["pris"] = cCommonSQL.GetPricePerHour(activeconn, dr["kode"].ToString());
                                            if (dr["status"].ToString() == "U")
                                            {
                                                double d = 0;
                                                if (dr["timer"].ToString().Length > 0)
                                                    d = Convert.ToDouble(dr["timer"].ToString());
                                                dr["basval_pris"] = cCommonSQL.GetPricePerHour(activeconn, dr["kode"].ToString()) * d;
                                            }

                                        }
                                        else if (dr["restype"].ToString() == "D")
                                        {
                                        }
                                        else if (dr["restype"].ToString() == "R")
                                        {
                                            bool b_storeupdated = false;
                                            // Stock is booked only for an executed row with a
                                            // lager whose status or antall differs from its loaded
                                            // value. For example, antall changing from 2 to 5
                                            // books the difference through cStore, while a row
                                            // saved with only a new note does not.
                                            if (dr["lager"].ToString().Length > 0 && dr["status"].ToString() == "U")
                                            {
                                                if (dr["status"].ToString() != dr["status", DataRowVersion.Original].ToString() || dr["antall"].ToString() != dr["antall", DataRowVersion.Original].ToString())
                                                {
                                                    s_err = cStore.UpdateAmountOnStore(activeconn, ref ds_object, dr.Table.TableName, i, ref alToInsert);
                                                    if (s_err != "OK")
                                                        throw new DatabaseException(s_err);
                                                    b_storeupdated = true;
                                                }
                                            }
                                            // When no booking took place, the stock check is
                                            // reported to the user without stopping the save, and
                                            // pris is reset to the article price.
                                            if (!b_storeupdated)
                                            {
                                                s_err = cStore.CheckIfStoreHasAmount(activeconn, dr);
                                                if (s_err != "OK")
                                                    cUserMessage.ShowMessage(s_err);
                                                double db = cCommonSQL.GetArticlePrice(activeconn, dr["kode"].ToString());
                                                dr["pris"] = db;
                                            }
                                        }
                                        else if (dr["restype"].ToString() == "S")
                                        {
                                            // Reserved "S" rows get user, today and the job date
                                            // as the start. til_dato falls back to the job date
                                            // when there is no planned finish, which the insert
                                            // path does not do. Rows that are not reserved have
                                            // all four reservation fields cleared to DBNull.
                                            if (dr["reservert"].ToString() == "J")
                                            {
                                                dr["res_id"] = cStartData.JTUser;
                                                dr["res_dato"] = DateTime.Today;
                                                dr["fra_dato"] = d_jobdate;
                                                if (o_jobplanedfinisheddate.ToString().Length > 0)
                                                    dr["til_dato"] = o_jobplanedfinisheddate;
                                                else
                                                    dr["til_dato"] = d_jobdate;
                                            }
                                            else
                                            {
                                                dr["res_id"] = System.DBNull.Value;
                                                dr["fra_dato"] = System.DBNull.Value;
                                                dr["til_dato"] = System.DBNull.Value;
                                                dr["res_dato"] = System.DBNull.Value;
                                            }
                                        }
                                        if (dr["dato"].ToString().Length == 0 && dr["status"].ToString() == "U")
                                            dr["dato"] = d_jobdate;

                                        if (cStartData.CustomerID == "2001")
                                        {
                                            if (dr["kostnadssted"] == null || dr["kostnadssted"].ToString() == null || dr["kostnadssted"].ToString().Length == 0)
                                                dr["kostnadssted"] = cStartData.DefaultCostCentre;
                                        }

                                        dr.EndEdit();
                                    }
                                }

                                if (alToInsert.Count > 0)
                                {
                                    for (int i = 0; i < alToInsert.Count; i++)
                                    {
                                        dt.Rows.Add((DataRow)alToInsert[i]);
                                    }
                                }
                                // The second pass also includes Added rows, so rows appended from
                                // alToInsert are priced. For executed "R" rows, basval_pris is
                                // recomputed as price × antall on every save, whereas the insert
                                // path fills it only when it is empty or "0".
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    dr = dt.Rows[i];
                                    if (dr.RowState == DataRowState.Modified || dr.RowState == DataRowState.Added)
                                    {
                                        if (dr["restype"].ToString() == "D")
                                        {
                                        }
                                        else if (dr["restype"].ToString() == "P")
                                        {
                                        }
                                        else if (dr["restype"].ToString() == "R")
                                        {
                                            if (dr["status"].ToString() == "U")
                                            {
                                                double dp = 0;
                                                if (dr["pris"].ToString().Length == 0 || dr["pris"].ToString() == "0")
                                                {
                                                    dp = cCommonSQL.GetArticlePrice(activeconn, dr["kode"].ToString());
                                                    dr["pris"] = dp;
                                                }
                                                else
                                                {
                                                    try
                                                    {
                                                        dp = Convert.ToDouble(dr["pris"].ToString());
                                                    }
                                                    catch 
                                                    {
                                                        dp = 0;
                                                    }
                                                }
                                                double ds = 0;
                                                try
                                                {
                                                    ds = Convert.ToDouble(dr["antall"].ToString());
                                                }
                                                catch
                                                {
                                                    ds = 0;
                                                }
                                                dr["basval_pris"] = dp * ds;
                                            }
                                            // EndEdit is called only for "R" rows, the only type
                                            // this pass changes.
                                            dr.EndEdit();
                                        }
                                    }
                                }

                                // UpdateExecutedValues runs unless CustomerID is "5337". It runs
                                // before UpdateTable and covers every t135ressurser table in
                                // ds_object.
                                if (cStartData.CustomerID != "5337")
                                    UpdateExecutedValues(ref ds_object, s_status);


                                Set_t135ressurser_UpdateCommand();
                                // UpdateTable uses the update command installed on the previous
                                // line. A non-OK result stops the loop, so later tables are not
                                // written.
                                s_err = activeconn.UpdateTable(dt);
                                if (s_err != "OK")
                                    throw new DatabaseException(s_err);
                            }
                        }
                    }
                }
            }
            catch (DatabaseException dbexc)
            {
                s_err = dbexc.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_err = ex.Message;
            }
            return s_err;
        }

        /// <summary>
        /// Saves the Deleted rows of every t135ressurser table. For each deleted executed stock
        /// row, it first returns the amount through cStore, then sends all deletions of the table
        /// to the database in one call. Returns "OK" or the first error message.
        /// </summary>
        public string Save_t135ressurser_delete(ref System.Data.DataSet ds_object)
        {
            string s_err = "OK";
            try
            {
                for (int t = 0; t < ds_object.Tables.Count; t++)
                {
                    DataTable dt = ds_object.Tables[t];
                    if (dt.TableName.Length > 12)
                    {
                        if (dt.TableName.Substring(0, 13).ToLower() == "t135ressurser")
                        {
                            bool b_deleted = false;
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                System.Data.DataRow dr = dt.Rows[i];
                                // The current version of a Deleted row cannot be read. That is why
                                // every value below is taken from DataRowVersion.Original.
                                if (dr.RowState == DataRowState.Deleted)
                                {
                                    // Stock is handed back only for rows that were loaded as "R",
                                    // with a lager, and executed ("U"). Each such row gets its own
                                    // fresh list for UpdateAmountOnStore, and a non-OK result
                                    // aborts before any deletion of this table is sent.
                                    if (dr["restype", DataRowVersion.Original].ToString() == "R" && dr["lager", DataRowVersion.Original].ToString().Length > 0 && dr["status", DataRowVersion.Original].ToString() == "U")
                                    {
                                        System.Collections.ArrayList alToInsert = new System.Collections.ArrayList();
                                        s_err = cStore.UpdateAmountOnStore(activeconn, ref ds_object, dr.Table.TableName, i, ref alToInsert);
                                        if (s_err != "OK")
                                            throw new DatabaseException(s_err);
                                    }
                                    // Any Deleted row, with or without a stock return, causes the
                                    // delete command to run for this table.
                                    b_deleted = true;
                                }
                            }
                            if (b_deleted)
                            {
                                Set_t135ressurser_DeleteCommand();
                                // DeleteFromTable runs once per table, after stock was given
                                // back for every deleted row.
                                s_err = activeconn.DeleteFromTable(dt);
                                if (s_err != "OK")
                                    throw new DatabaseException(s_err);
                            }
                        }
                    }
                }
            }
            catch (DatabaseException dbexc)
            {
                s_err = dbexc.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_err = ex.Message;
            }
            return s_err;
        }


        /// <summary>
        /// Exposes the stored select text for t186ant_js_ressurser as it is.
        /// </summary>
        public string Select_t186ant_js_ressurser
        {
            get { return sel_t186ant_js_ressurser; }
        }

        /// <summary>
        /// Adds one new row, with restype, kode and firma_k "INTERN", to the table named
        /// s_tablename, building that table first if it is missing. Only the categories JS, M_A and
        /// PTASK add a row. Any other s_cat returns "OK" without adding anything.
        /// </summary>
        public string InsertNewRow_t186ant_js_ressurser(ref System.Data.DataSet ds, string s_obj, string s_cat, string s_var, string s_rescode, string s_restype, string s_tablename, int i_insind)
        {
            string s_err = "OK";
            try
            {
                if (s_cat == "JS" || s_cat == "M_A" || s_cat == "PTASK")
                {
                    // The DataTableCollection string indexer returns null for a name that is not
                    // present, which is the cue to build the table through
                    // t186ant_js_ressurser_DataSet.
                    if (ds.Tables[s_tablename] == null)
                        t186ant_js_ressurser_DataSet(ref ds, s_tablename);
                    DataRow newRow = ds.Tables[s_tablename].NewRow();
                    newRow["restype"] = s_restype;
                    newRow["kode"] = s_rescode;
                    newRow["firma_k"] = "INTERN";
                    // An index of -1 or lower appends the row. InsertAt with a position past the
                    // last row also appends, while any other index places the row there and shifts
                    // the later rows down.
                    if (i_insind > -1) 
                        ds.Tables[s_tablename].Rows.InsertAt(newRow, i_insind);
                    else
                        ds.Tables[s_tablename].Rows.Add(newRow);
                }
            }
            catch (DatabaseException dbexc)
            {
                s_err = dbexc.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_err = ex.Message;
            }
            return s_err;
        }

        /// <summary>
        /// Prepares the delete statement for t186ant_js_ressurser, matching on resnr, objectid and
        /// the timestamp column. The three positional parameters must stay in the order of the
        /// WHERE terms. Exceptions raised while building the command are caught here and not passed
        /// on.
        /// </summary>
        public void Set_t186ant_js_ressurser_DeleteCommand()
        {
            try
            {
                string sslq = "Delete from  t186ant_js_ressurser where resnr = ? and objectid = ? and " + cStartData.timestampfieldname + " = ?";
                activeconn.NewDeleteCommand(sslq);
                activeconn.NewParameterOld("Delete", "resnr", "int", 0);
                activeconn.NewParameterOld("Delete", "objectid", "int", 0);
                activeconn.NewParameterOld("Delete", cStartData.timestampfieldname, "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

    }
}
