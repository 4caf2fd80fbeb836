/*
 * Prepares and saves the resource lines of an object that are kept in DataSet tables. Tables whose
 * names start with t135ressurser are updated and deleted with stock moves through cStore, while
 * the t186ant_js_ressurser tables (one per type suffix plus an unsuffixed one) are inserted,
 * updated and deleted in fixed table orders. Each save first edits row values in memory, then
 * calls a Set_..._Command method to configure the command on activeconn, then hands the DataTable
 * to activeconn's InsertIntoTable, UpdateTable or DeleteFromTable, so the Set call must come right
 * before the write it serves. The public save methods return "OK" or the message of the first
 * failure, turning exceptions into that string, and tables written before a failure are not rolled
 * back here. During an insert, the resource number isekv is shared by all t186 tables of one call.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using System.Data;
using System.Data.OleDb;

using JTDBConn;
using JTLib;
using JTUserMessage;
using bkk.ida;

namespace WELDEBEX {
    public partial class cRelTables : IDisposable {

        #region Methods

        #region Resource

        #region Switch
        /// <summary>
        /// Read-only access to the select text in sel_t186ant_js_ressurser; no method shown here
        /// assigns that field.
        /// </summary>
        public string Select_t186ant_js_ressurser { get { return sel_t186ant_js_ressurser; } }
        #endregion

        #region insert
        /// <summary>
        /// Adds one blank resource row to the named table and returns "OK" or an error message.
        /// Rows are added only for category "JS" or "M_A", compared case-sensitively; any other
        /// category returns "OK" with no change. The row gets only restype, kode and firma_k.
        /// resnr, objectid and timestamp stay empty here; for the t186 table names,
        /// SaveNewJSResources fills them when the Added row is saved.
        /// </summary>
        public string InsertNewRow_t186ant_js_ressurser(ref DataSet ds, string s_obj, string s_cat, string s_var, string s_rescode, string s_restype, string s_tablename, int i_insind) {
            // s_status starts as "OK" and is only replaced by the message of a caught exception.
            string s_status = "OK";
            try {

                // The category check runs before any table lookup, so other categories never
                // create the table either.
                if (s_cat == "JS" || s_cat == "M_A") {
                    // A missing table is built with the t186 column layout. If that build fails
                    // silently, the lookup below is still null and NewRow throws a
                    // NullReferenceException, whose message becomes the return value.
                    if (ds.Tables[s_tablename] == null) {
                        t186ant_js_ressurser_DataSet(ref ds, s_tablename);
                    }

                    // NewRow gives a detached row carrying the table's columns and defaults; it
                    // joins the table only through InsertAt or Add below.
                    DataRow dRow = ds.Tables[s_tablename].NewRow();

                    // These column names must exist in the table; an existing table without them
                    // makes the indexer throw an ArgumentException, whose message is returned.
                    dRow["restype"] = s_restype;
                    dRow["kode"] = s_rescode;
                    // firma_k is always "INTERN" for rows made here, the same value
                    // SaveNewJSResources writes on insert.
                    dRow["firma_k"] = "INTERN";

                    // A non-negative index places the row at that position, e.g. 0 puts it first
                    // and 2 third; DataRowCollection.InsertAt appends when the index is past the
                    // end. Any negative index, not just -1, appends.
                    if (i_insind > -1) {
                        ds.Tables[s_tablename].Rows.InsertAt(dRow, i_insind);
                    } else {
                        ds.Tables[s_tablename].Rows.Add(dRow);
                    }
                }

            } catch (cDBException dbex) {
                // cDBException is caught before Exception so that its JTMessage, not the generic
                // Message, is returned.
                s_status = dbex.JTMessage;
            } catch (Exception ex) {
                s_status = ex.Message;
            }
            return s_status;
        }
        #endregion

        #region Update
        /// <summary>
        /// Prepares and writes every table whose name starts with t135ressurser. A first pass edits
        /// each Modified row: status, date, economic year and period, prices, stock moves and
        /// equipment reservation. Rows made by the stock update are then appended, and a second
        /// pass computes basval_pris for article lines that are Modified or Added. s_status is the
        /// status given to each changed row, d_jobdate supplies the dates, and
        /// o_jobplanedfinisheddate is the reservation end, where DBNull or an empty string means
        /// none.
        /// </summary>
        public string Save_t135ressurser_update(ref DataSet ds_object, string s_objcat, string s_status, string s_newobjid, DateTime d_jobdate, object o_jobplanedfinisheddate) {
            string s_retval = "OK";
            try {


                // Tables are visited by index in DataSet order; a failure in one table stops all
                // tables after it, while earlier tables stay written.
                for (int f = 0; f < ds_object.Tables.Count; f++) {
                    DataTable dt_res = ds_object.Tables[f];
                    // Table names are matched on their first 13 characters, so any table starting
                    // with "t135ressurser" (for example a suffixed per-type table) is processed;
                    // the length check keeps Substring(0, 13) from throwing on shorter names.
                    if (dt_res.TableName.Length > 12 && dt_res.TableName.Substring(0, 13).ToLower() == "t135ressurser") {
                        // dRow is reused by both passes over the table.
                        DataRow dRow;
                        // New rows from the store update are collected per table and only added to
                        // it after the first pass.
                        ArrayList al_inserteddata = new ArrayList();
                        if (dt_res != null) {
                            // d_price is scratch space shared by the person, article and
                            // second-pass price steps.
                            double d_price;
                            // The loop runs by index because UpdateAmountOnStore is given the
                            // row's position i rather than the row itself.
                            for (int i = 0; i < dt_res.Rows.Count; i++) {
                                dRow = dt_res.Rows[i];
                                // Only Modified rows are prepared in this pass. Added rows get no
                                // status, date or period here, and Deleted rows are skipped, which
                                // also avoids reading their current values.
                                if (dRow.RowState == DataRowState.Modified) {
                                    // Every modified row takes the caller's status, which the date
                                    // rule below may still override.
                                    if (dRow["status"].ToString() != s_status) {
                                        dRow["status"] = s_status;
                                    }
                                    // A line that already has a date is forced to status "U" after
                                    // the caller's status was applied, so the date overrides
                                    // s_status.
                                    if (dRow["dato"].ToString().Length > 0) {
                                        dRow["status"] = "U";
                                    }
                                    if (dRow["restype"].ToString() == "R") {
                                        // For article lines the actual quantity follows the
                                        // estimate only when the estimate itself changed in this
                                        // edit; an unchanged estimate leaves a separately edited
                                        // "antall" alone.
                                        if (dRow["antall_est"].ToString() != dRow["antall_est", DataRowVersion.Original].ToString()) {
                                            // This copy happens before the stock check below, so a
                                            // changed estimate also makes antall differ from its
                                            // Original value and can trigger a stock move.
                                            dRow["antall"] = dRow["antall_est"];
                                        }
                                    }

                                    // Each modified row gets a fresh tick-based timestamp string
                                    // before it is written.
                                    dRow["timestamp"] = cFunctions.JTTicks().ToString();

                                    // The economic year and period are filled only for object
                                    // category "J"; values already present are kept, whatever the
                                    // job date.
                                    if (s_objcat == "J") {
                                        if (dRow["oko_aar"].ToString().Length == 0) {
                                            // The year is taken straight from d_jobdate.
                                            dRow["oko_aar"] = d_jobdate.Year;
                                        }
                                        if (dRow["oko_periode"].ToString().Length == 0) {
                                            // The period is worked out from the same job date by
                                            // cFunctions.FindOkoPeriod.
                                            dRow["oko_periode"] = cFunctions.FindOkoPeriod(d_jobdate);
                                        }
                                    }

                                    // Person lines always get pris from the hourly rate of their
                                    // kode, whatever their status; basval_pris is only
                                    // recalculated when the line is "U".
                                    if (dRow["restype"].ToString() == "P") {
                                        dRow["pris"] = cCommonSQL.GetPricePerHour(this.activeconn, dRow["kode"].ToString());
                                        // The status was already forced to "U" for lines with a
                                        // date, so a dated person line always gets its cost
                                        // recomputed here.
                                        if (dRow["status"].ToString() == "U") {
                                            d_price = 0;
                                            if (dRow["timer"].ToString().Length > 0) {
                                                d_price = Convert.ToDouble(dRow["timer"].ToString());
                                            }
                                            // Cost for a person line is hourly price times hours,
                                            // e.g. 500 per hour and 2.5 hours gives 1250; empty
                                            // hours count as 0.
                                            dRow["basval_pris"] = cCommonSQL.GetPricePerHour(this.activeconn, dRow["kode"].ToString()) * d_price;
                                        }
                                    } else if (dRow["restype"].ToString() == "D") {
                                    } else if (dRow["restype"].ToString() == "R") {
                                        // Stock is moved only for a line on a store that is "U"
                                        // and whose status or quantity differs from the original;
                                        // any other article line gets a stock check and a fresh
                                        // article price instead.
                                        if (dRow["lager"].ToString().Length > 0 && dRow["status"].ToString() == "U"
                                            && (dRow["status"].ToString() != dRow["status", DataRowVersion.Original].ToString()
                                            || dRow["antall"].ToString() != dRow["antall", DataRowVersion.Original].ToString())) {
                                            // UpdateAmountOnStore can add new rows to
                                            // al_inserteddata; they are appended to the table only
                                            // after this loop so the row indexes passed here stay
                                            // valid while iterating.
                                            s_retval = cStore.UpdateAmountOnStore(this.activeconn, ref ds_object, dRow.Table.TableName, i, ref al_inserteddata);
                                            // s_retval is checked right away because the next
                                            // article line or the table write would overwrite it.
                                            if (s_retval != "OK") {
                                                // A store failure aborts the whole save through the
                                                // cDBException handler, so this table is not written
                                                // and later tables are not processed.
                                                throw new cDBException(s_retval);
                                            }
                                        } else {
                                            // CheckIfStoreHasAmount receives the row itself rather
                                            // than its index. s_retval is overwritten later by the
                                            // table write, so a non-"OK" value here never becomes
                                            // the return value.
                                            s_retval = cStore.CheckIfStoreHasAmount(this.activeconn, dRow);
                                            if (s_retval != "OK") {
                                                // A missing amount on the store is only reported to
                                                // the user; the save continues.
                                                cUserMessage.ShowMessage(s_retval);
                                            }
                                            // In this branch pris is refreshed from the article
                                            // price for every such line. In the stock-moving
                                            // branch pris is left as it was, and the second pass
                                            // fills it only when it is empty or "0".
                                            d_price = cCommonSQL.GetArticlePrice(this.activeconn, dRow["kode"].ToString());
                                            dRow["pris"] = d_price;
                                        }
                                    } else if (dRow["restype"].ToString() == "S") {
                                        // A reserved equipment line ("J") is stamped with the
                                        // current user and today, and reserved from the job date
                                        // to the planned finish date, or to the job date alone
                                        // when no finish date is given.
                                        if (dRow["reservert"].ToString() == "J") {
                                            // res_id takes cStartData.JTUser, and res_dato takes
                                            // today's date with no time part from DateTime.Today.
                                            dRow["res_id"] = cStartData.JTUser;
                                            dRow["res_dato"] = DateTime.Today;
                                            // The reservation always starts on the job date.
                                            dRow["fra_dato"] = d_jobdate;
                                            // DBNull.Value.ToString() is empty, so a DBNull finish
                                            // date falls back to the job date just like an empty
                                            // string.
                                            if (o_jobplanedfinisheddate.ToString().Length > 0) {
                                                dRow["til_dato"] = o_jobplanedfinisheddate;
                                            } else {
                                                // With no planned finish date the reservation covers
                                                // the job date only, so fra_dato and til_dato hold
                                                // the same day.
                                                dRow["til_dato"] = d_jobdate;
                                            }
                                        } else {
                                            // Clearing the reservation clears all four reservation
                                            // fields together so no partial reservation remains.
                                            dRow["res_id"] = System.DBNull.Value;
                                            dRow["fra_dato"] = System.DBNull.Value;
                                            dRow["til_dato"] = System.DBNull.Value;
                                            dRow["res_dato"] = System.DBNull.Value;
                                        }
                                    }

                                    // The date is set to the job date only after status is final,
                                    // so a line that became "U" in this pass gets a date.
                                    if (dRow["dato"].ToString().Length == 0 && dRow["status"].ToString() == "U") {
                                        // The job date is used as the line date only when the row
                                        // has none; an existing date is never replaced here.
                                        dRow["dato"] = d_jobdate;
                                    }

                                    #region Special for kommune
                                    // Customer "2001" requires a cost centre; an empty one is
                                    // filled with the default. The same rule is repeated in the
                                    // insert and update paths below.
                                    if (JTLib.cStartData.CustomerID == "2001") {
                                        // An unset cost centre reads as DBNull, whose ToString()
                                        // is empty, so the length test is what fills it.
                                        if (dRow["kostnadssted"] == null || dRow["kostnadssted"].ToString() == null || dRow["kostnadssted"].ToString().Length == 0) {
                                            dRow["kostnadssted"] = cStartData.DefaultCostCentre;
                                        }
                                    }
                                    #endregion

                                    // EndEdit closes any pending edit; the row stays Modified, so
                                    // the later UpdateTable still sees it.
                                    dRow.EndEdit();
                                }
                            }
                            // Each row is appended with Rows.Add, which marks it Added, so the
                            // second pass below prices it and UpdateTable sends it.
                            if (al_inserteddata.Count > 0) {
                                for (int i = 0; i < al_inserteddata.Count; i++) {
                                    dt_res.Rows.Add((DataRow)al_inserteddata[i]);
                                }
                            }

                            // This second pass also covers rows added by the store update, which
                            // were not in the table during the first loop.
                            for (int i = 0; i < dt_res.Rows.Count; i++) {
                                dRow = dt_res.Rows[i];

                                // Added rows are included so that the rows just appended from the
                                // store update get priced; Deleted rows are still skipped.
                                if (dRow.RowState == DataRowState.Modified
                                    || dRow.RowState == DataRowState.Added) {
                                    // Only article lines are priced in this pass, and only they
                                    // get EndEdit here.
                                    if (dRow["restype"].ToString() == "R") {
                                        // Article lines not at status "U" keep their basval_pris
                                        // unchanged.
                                        if (dRow["status"].ToString() == "U") {
                                            d_price = 0;
                                            // An empty or "0" price is replaced with the article
                                            // price; an unparsable price counts as 0.
                                            if (dRow["pris"].ToString().Length == 0 || dRow["pris"].ToString() == "0") {
                                               // The article price for the line's kode replaces the
                                               // missing price and is also used for the value
                                               // below.
                                               d_price = cCommonSQL.GetArticlePrice(this.activeconn, dRow["kode"].ToString());
                                               dRow["pris"] = d_price;
                                            } else {
                                                try {
                                                    // A stored price is reused; the column is read as
                                                    // text and parsed with the current culture.
                                                    d_price = Convert.ToDouble(dRow["pris"].ToString());
                                                } catch {
                                                    // An unparsable price, e.g. text containing letters,
                                                    // counts as 0, giving basval_pris 0 whatever the
                                                    // quantity.
                                                    d_price = 0;
                                                }
                                            }

                                            double d_antall = 0;
                                            try {
                                                d_antall = Convert.ToDouble(dRow["antall"].ToString());
                                            } catch {
                                                d_antall = 0;
                                            }
                                            // Base-currency value for an article line is price
                                            // times quantity, e.g. 120 times 3 gives 360; an
                                            // unparsable quantity gives 0.
                                            dRow["basval_pris"] = (d_price * d_antall);
                                        }
                                        dRow.EndEdit();
                                    }
                                }
                            }
                        }

                        // The t135ressurser update command is set right before each table is
                        // written, as every write here does.
                        Set_t135ressurser_UpdateCommand();
                        // Every matching table is written even when no row in it changed.
                        s_retval = activeconn.UpdateTable(ref dt_res);
                        // A failed write throws so that the catch below returns its message; rows
                        // already edited in memory keep their new values.
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                }

            } catch (cDBException dbex) {
                // Both handlers turn the failure into the returned string, so callers must compare
                // the result with "OK" rather than catch an exception.
                s_retval = dbex.JTMessage;
            } catch (Exception ex) {
                s_retval = ex.Message;
            } finally {
            }
            return s_retval;
        }
        #endregion

        #region Delete
        /// <summary>
        /// Writes deletions for every table whose name starts with t135ressurser. For each Deleted
        /// article line that sat on a store with status "U", stock is returned through
        /// cStore.UpdateAmountOnStore before the row is removed. DeleteFromTable then runs once for
        /// each table that had any deleted row. Returns "OK" or the first error message.
        /// </summary>
        public string Save_t135ressurser_delete(ref DataSet ds_object) {
            string s_retval = "OK";
            try {

                for (int f = 0; f < ds_object.Tables.Count; f++) {
                    DataTable dt_res = ds_object.Tables[f];
                    // Same 13-character prefix match as in the update path.
                    if (dt_res.TableName.Length > 12 && dt_res.TableName.Substring(0, 13).ToLower() == "t135ressurser") {
                        // b_deleted keeps tables with no deleted rows from reaching
                        // DeleteFromTable at all.
                        bool b_deleted = false;
                        // Looping by index matters because the store call receives the position i
                        // of the deleted row.
                        for (int i = 0; i < dt_res.Rows.Count; i++) {
                            DataRow dRow = dt_res.Rows[i];
                            if (dRow.RowState == DataRowState.Deleted) {
                                // Deleted rows only expose their Original version, so values are
                                // read from it.
                                if (dRow["restype", DataRowVersion.Original].ToString() == "R") {
                                    // Stock is given back only for article lines that were on a
                                    // store with status "U".
                                    if (dRow["lager", DataRowVersion.Original].ToString().Length > 0 && dRow["status", DataRowVersion.Original].ToString() == "U") {
                                        // A fresh list is made for each deleted row passed to the
                                        // store call.
                                        ArrayList al_inserteddata = new ArrayList();
                                        s_retval = cStore.UpdateAmountOnStore(this.activeconn, ref ds_object, dRow.Table.TableName, i, ref al_inserteddata);
                                        if (s_retval != "OK") {
                                            throw new cDBException(s_retval);
                                        }
                                    }
                                }
                                // Every deleted row marks the table, whatever its type or store.
                                b_deleted = true;
                            }
                        }
                        if (b_deleted) {
                            Set_t135ressurser_DeleteCommand();
                            // DeleteFromTable runs once per table, after stock was given back for
                            // every deleted row.
                            s_retval = activeconn.DeleteFromTable(ref dt_res);
                            // A store or delete failure stops the remaining tables; stock already
                            // returned for earlier rows is not undone here.
                            if (s_retval != "OK") {
                                throw new cDBException(s_retval);
                            }
                        }
                    }
                }
            } catch (cDBException dbex) {
                s_retval = dbex.JTMessage;
            } catch ( Exception ex) {
                s_retval = ex.Message;
            } finally {
            }
            return s_retval;
        }
        #endregion

        #region Insert
            #region Commands
            /// <summary>
            /// Configures activeconn's delete command for t186ant_js_ressurser. Every parameter is
            /// added with NewParameterOld, the same call the update command uses for its
            /// where-clause values. Any exception while building is swallowed, so the caller gets
            /// no sign of a failed setup.
            /// </summary>
            public void Set_t186ant_js_ressurser_DeleteCommand() {
                try {
                    // Deletes match on resnr, objectid and timestamp, so a row whose timestamp was
                    // changed by someone else since it was read is not deleted.
                    string s_sql = "Delete from  t186ant_js_ressurser where resnr = ? and objectid = ? and timestamp = ?";
                    // The statement is registered before its parameters are added.
                    activeconn.NewDeleteCommand(s_sql);
                    activeconn.NewParameterOld("Delete", "resnr", "int", 0);
                    activeconn.NewParameterOld("Delete", "objectid", "int", 0);
                    // Parameters are added in the same order as the placeholders in the statement,
                    // since OleDb binds "?" by position.
                    activeconn.NewParameterOld("Delete", "timestamp", "varchar2", 30);
                } catch {
                }
            }

            /// <summary>
            /// Configures activeconn's insert command: each of the 19 listed columns gets one
            /// parameter, added in the same order as the column list. A column added to the table
            /// must be added to the column list, the placeholders and the parameters at matching
            /// positions. Errors while building are swallowed.
            /// </summary>
            public void Set_t186ant_js_ressurser_InsertCommand() {
                try {
                    string s_sql = "Insert into t186ant_js_ressurser " +
                        "(resnr, restype, antall, kode, timer, lager, pris, valuta_k, merknad, oko_aar, oko_periode, oko_dato1, oko_dato2, objectid, konto, kostnadssted, firma_k, person_k, timestamp) values " +
                        "(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

                    activeconn.NewInsertCommand(s_sql);
                    activeconn.NewParameter("Insert", "resnr", "int", 0);
                    activeconn.NewParameter("Insert", "restype", "varchar2", 1);
                    activeconn.NewParameter("Insert", "antall", "double", 0);
                    activeconn.NewParameter("Insert", "kode", "varchar2", 255);
                    activeconn.NewParameter("Insert", "timer", "double", 0);
                    activeconn.NewParameter("Insert", "lager", "varchar2", 10);
                    // pris is bound as int, matching the Int32 pris column built by
                    // t186ant_js_ressurser_DataSet.
                    activeconn.NewParameter("Insert", "pris", "int", 0);
                    activeconn.NewParameter("Insert", "valuta_k", "varchar2", 3);
                    activeconn.NewParameter("Insert", "merknad", "varchar2", 2000);
                    activeconn.NewParameter("Insert", "oko_aar", "int", 0);
                    activeconn.NewParameter("Insert", "oko_periode", "int", 0);
                    activeconn.NewParameter("Insert", "oko_dato1", "date", 70);
                    activeconn.NewParameter("Insert", "oko_dato2", "date", 70);
                    // objectid comes after the economic fields here, while the update command
                    // places it later; each command's parameters follow its own statement.
                    activeconn.NewParameter("Insert", "objectid", "int", 0);
                    activeconn.NewParameter("Insert", "konto", "varchar2", 30);
                    activeconn.NewParameter("Insert", "kostnadssted", "varchar2", 30);
                    activeconn.NewParameter("Insert", "firma_k", "varchar2", 30);
                    activeconn.NewParameter("Insert", "person_k", "varchar2", 10);
                    activeconn.NewParameter("Insert", "timestamp", "varchar2", 30);
                } catch {
                }
            }

            /// <summary>
            /// Configures activeconn's update command: 19 set columns followed by a where clause on
            /// resnr, objectid and timestamp. resnr, objectid and timestamp in the set list are
            /// added with NewParameterNew, and the same three in the where clause with
            /// NewParameterOld, as in the delete command. A row whose stored timestamp differs from
            /// the value bound in the where clause matches nothing. Errors while building are
            /// swallowed.
            /// </summary>
            public void Set_t186ant_js_ressurser_UpdateCommand() {
                try {
                    string s_sql = "Update t186ant_js_ressurser set " +
                        "resnr = ?, restype = ?, antall = ?, kode = ?, timer = ?, lager = ?, pris = ?, valuta_k = ?, merknad = ?, konto = ?, kostnadssted = ?, oko_aar = ?, oko_periode = ?, oko_dato1 = ?, oko_dato2 = ?, objectid = ?, firma_k = ?, person_k = ?, timestamp = ? " +
                        "where resnr = ? and objectid = ? and timestamp = ?";

                    activeconn.NewUpdateCommand(s_sql);
                    activeconn.NewParameterNew("Update", "resnr", "int", 0);
                    activeconn.NewParameter("Update", "restype", "varchar2", 1);
                    activeconn.NewParameter("Update", "antall", "double", 0);
                    activeconn.NewParameter("Update", "kode", "varchar2", 255);
                    activeconn.NewParameter("Update", "timer", "double", 0);
                    activeconn.NewParameter("Update", "lager", "varchar2", 10);
                    activeconn.NewParameter("Update", "pris", "int", 0);
                    activeconn.NewParameter("Update", "valuta_k", "varchar2", 3);
                    activeconn.NewParameter("Update", "merknad", "varchar2", 2000);
                    // konto and kostnadssted come before oko_aar here, unlike in the insert
                    // command, so parameter order must follow this statement, not the insert one.
                    activeconn.NewParameter("Update", "konto", "varchar2", 30);
                    activeconn.NewParameter("Update", "kostnadssted", "varchar2", 30);
                    activeconn.NewParameter("Update", "oko_aar", "int", 0);
                    activeconn.NewParameter("Update", "oko_periode", "int", 0);
                    activeconn.NewParameter("Update", "oko_dato1", "date", 70);
                    activeconn.NewParameter("Update", "oko_dato2", "date", 70);
                    activeconn.NewParameterNew("Update", "objectid", "int", 0);
                    activeconn.NewParameter("Update", "firma_k", "varchar2", 30);
                    activeconn.NewParameter("Update", "person_k", "varchar2", 10);
                    // The timestamp set here is the fresh one the save methods write into each
                    // changed row.
                    activeconn.NewParameterNew("Update", "timestamp", "varchar2", 30);
                    // The where-clause parameters come last, matching the three placeholders after
                    // where.
                    activeconn.NewParameterOld("Update", "resnr", "int", 0);
                    activeconn.NewParameterOld("Update", "objectid", "int", 0);
                    activeconn.NewParameterOld("Update", "timestamp", "varchar2", 30);
                } catch {
                }
            }
            #endregion

            /// <summary>
            /// Builds an empty resource table with the same columns the insert and update commands
            /// bind; any error is swallowed, so a failed call leaves no table behind.
            /// </summary>
            public void t186ant_js_ressurser_DataSet(ref DataSet ds_object, string s_tablename) {
                try {
                    // The table has no primary key or constraints, so duplicate resnr values are
                    // not caught in memory.
                    DataTable dTable = new DataTable(s_tablename);
                    dTable.Columns.Add(new DataColumn("resnr", typeof(System.Int32)));
                    dTable.Columns.Add(new DataColumn("restype", typeof(System.String)));
                    // antall and timer are Double, so the "1" written by SaveNewJSResources for
                    // person lines is converted to 1.
                    dTable.Columns.Add(new DataColumn("antall", typeof(System.Double)));
                    dTable.Columns.Add(new DataColumn("kode", typeof(System.String)));
                    dTable.Columns.Add(new DataColumn("timer", typeof(System.Double)));
                    dTable.Columns.Add(new DataColumn("lager", typeof(System.String)));
                    dTable.Columns.Add(new DataColumn("pris", typeof(System.Int32)));
                    dTable.Columns.Add(new DataColumn("valuta_k", typeof(System.String)));
                    dTable.Columns.Add(new DataColumn("merknad", typeof(System.String)));
                    dTable.Columns.Add(new DataColumn("konto", typeof(System.String)));
                    dTable.Columns.Add(new DataColumn("kostnadssted", typeof(System.String)));
                    dTable.Columns.Add(new DataColumn("oko_aar", typeof(System.Int32)));
                    dTable.Columns.Add(new DataColumn("oko_periode", typeof(System.Int32)));
                    dTable.Columns.Add(new DataColumn("oko_dato1", typeof(DateTime)));
                    dTable.Columns.Add(new DataColumn("oko_dato2", typeof(DateTime)));
                    dTable.Columns.Add(new DataColumn("objectid", typeof(System.Int32)));
                    dTable.Columns.Add(new DataColumn("firma_k", typeof(System.String)));
                    dTable.Columns.Add(new DataColumn("person_k", typeof(System.String)));
                    dTable.Columns.Add(new DataColumn("timestamp", typeof(System.String)));

                    // Adding a second table with the same name throws DuplicateNameException,
                    // which is swallowed; InsertNewRow only calls this when the name is not yet
                    // present.
                    ds_object.Tables.Add(dTable);

                } catch {
                }
            }

            /// <summary>
            /// isekv is shared across all tables of one save so resource numbers keep rising across
            /// them; -1 means the first number is still to be fetched from the database.
            /// </summary>
            private string SaveNewJSResources(ref DataTable dt_resjob, string s_objid, ref int isekv) {
                // There is no exception handling here: any exception goes straight to
                // Save_t186ant_js_ressurser_insert, whose handlers turn it into the returned
                // message.
                DataRow dRow;
                for (int i = 0; i < dt_resjob.Rows.Count; i++) {
                    dRow = dt_resjob.Rows[i];
                    // Only Added rows get ids and defaults; other rows are left alone before the
                    // table goes to InsertIntoTable.
                    if (dRow.RowState == DataRowState.Added) {
                        // Lines added before the job had an id get the new object id here.
                        if (dRow["objectid"].ToString().Length == 0) {
                            // s_objid is text stored into the Int32 objectid column, so it must
                            // parse as a whole number or the assignment throws.
                            dRow["objectid"] = s_objid;
                        }

                        if (dRow["restype"].ToString() == "R") {
                            // AddArticleRelationToEquip runs for each new article line, with the
                            // line's objectid and category "JS", before the table is written.
                            cJob.AddArticleRelationToEquip(activeconn, dRow["kode"].ToString(), dRow["objectid"].ToString(), "JS");
                        }

                        if (isekv == -1) {
                            // Only the first new line asks the database for the next index; later
                            // lines count on from it, e.g. 7 then 8, 9.
                            cCommonSQL.GetResourceIndex(this.activeconn, s_objid, "JS", ref isekv);
                        } else {
                            isekv = isekv + 1;
                        }
                        // Each new row takes the current counter value, so rows are numbered in
                        // table order, then row order.
                        dRow["resnr"] = isekv;
                        // Each new row gets a fresh tick-based timestamp, the value the update and
                        // delete commands match on.
                        dRow["timestamp"] = cFunctions.JTTicks().ToString();
                        dRow["firma_k"] = "INTERN";

                        // Only the person table gets its price set from the hourly rate on insert.
                        if (dt_resjob.TableName.ToLower() == "t186ant_js_ressurser_p") {
                            // The match is case-insensitive through ToLower; person lines in other
                            // tables keep the pris they already have.
                            dRow["pris"] = cCommonSQL.GetPricePerHour(this.activeconn , dRow["kode"].ToString());
                        }

                        // A person line with no quantity or hours defaults both to 1.
                        if (dRow["restype"].ToString() == "P") {
                            if (dRow["antall"].ToString().Length == 0) {
                                // The string "1" is converted by the Double column to 1.
                                dRow["antall"] = "1";
                            }
                            if (dRow["timer"].ToString().Length == 0) {
                                dRow["timer"] = "1";
                            }
                        }

                        #region Special for kommune
                        // This is the same cost-centre default as in the update paths, applied
                        // here to each new row.
                        if (JTLib.cStartData.CustomerID == "2001") {
                            if (dRow["kostnadssted"] == null || dRow["kostnadssted"].ToString() == null || dRow["kostnadssted"].ToString().Length == 0) {
                                dRow["kostnadssted"] = cStartData.DefaultCostCentre;
                            }
                        }
                        #endregion

                        dRow.EndEdit();

                    }
                }
                // The insert command is set after the rows are prepared and right before the
                // write.
                Set_t186ant_js_ressurser_InsertCommand();
                // InsertIntoTable's result string is passed back unchanged, "OK" on success.
                return activeconn.InsertIntoTable(ref dt_resjob);
            }

            /// <summary>
            /// Saves new rows for the job-spec resource tables of object s_objid, one table at a
            /// time through SaveNewJSResources. Missing tables are skipped. Returns "OK" or the
            /// message of the first failure.
            /// </summary>
            public string Save_t186ant_js_ressurser_insert(ref DataSet ds_object, string s_objid) {
                string s_retval = "OK";
                try {
                    // isekv starts at -1 so the first new row of the whole call fetches the next
                    // number, e.g. 7 for a _p row; later rows in _p and then _r continue with 8, 9
                    // and so on.
                    int isekv = -1;
                    // Tables are saved in a fixed order (p, r, d, e, v, s, then the untyped
                    // table), and resource numbers are given out in that order; the first failure
                    // stops the rest.
                    DataTable dt_resjob = ds_object.Tables["t186ant_js_ressurser_p"];
                    // A missing table is skipped, and the counter carries on unchanged to the next
                    // table.
                    if (dt_resjob != null) {
                        s_retval = SaveNewJSResources(ref dt_resjob, s_objid, ref isekv);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                    dt_resjob = ds_object.Tables["t186ant_js_ressurser_r"];
                    if (dt_resjob != null) {
                        s_retval = SaveNewJSResources(ref dt_resjob, s_objid, ref isekv);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                    dt_resjob = ds_object.Tables["t186ant_js_ressurser_d"];
                    if (dt_resjob != null) {
                        s_retval = SaveNewJSResources(ref dt_resjob, s_objid, ref isekv);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                    dt_resjob = ds_object.Tables["t186ant_js_ressurser_e"];
                    if (dt_resjob != null) {
                        s_retval = SaveNewJSResources(ref dt_resjob, s_objid, ref isekv);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                    dt_resjob = ds_object.Tables["t186ant_js_ressurser_v"];
                    if (dt_resjob != null) {
                        s_retval = SaveNewJSResources(ref dt_resjob, s_objid, ref isekv);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                    dt_resjob = ds_object.Tables["t186ant_js_ressurser_s"];
                    if (dt_resjob != null) {
                        s_retval = SaveNewJSResources(ref dt_resjob, s_objid, ref isekv);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }

                    // The unsuffixed table comes last, so its new rows get the highest numbers of
                    // this call.
                    dt_resjob = ds_object.Tables["t186ant_js_ressurser"];
                    if (dt_resjob != null) {
                        s_retval = SaveNewJSResources(ref dt_resjob, s_objid, ref isekv);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                } catch (cDBException dbex) {
                    s_retval = dbex.JTMessage;
                } catch (Exception ex) {
                    s_retval = ex.Message;
                } finally {
                }
                return s_retval;
            }

        #endregion

        #region Update
            /// <summary>
            /// Refreshes the timestamp and applies the cost-centre default on each Modified row,
            /// then writes each table with UpdateTable. Tables go in the order _p, _r, _d, _s, _e,
            /// _v, then unsuffixed, which differs from the insert order where _e and _v come before
            /// _s. Missing tables are skipped, and the first failure stops the rest.
            /// </summary>
            public string Save_t186ant_js_ressurser_update(ref DataSet ds_object) {
                string s_retval = "OK";
                try {
                    DataTable dt_dispress = ds_object.Tables["t186ant_js_ressurser_p"];
                    if (dt_dispress != null) {
                        for (int i = 0; i < dt_dispress.Rows.Count; i++) {
                            DataRow dRow = dt_dispress.Rows[i];
                            // Added and Deleted rows are untouched here; the insert method numbers
                            // Added rows, and the delete method sends Deleted ones.
                            if (dRow.RowState == DataRowState.Modified) {
                                // A fresh timestamp is written on each changed row; the update
                                // command matches on the old one.
                                dRow["timestamp"] = cFunctions.JTTicks().ToString();

                                #region Special for kommune
                                if (JTLib.cStartData.CustomerID == "2001") {
                                    if (dRow["kostnadssted"] == null || dRow["kostnadssted"].ToString() == null || dRow["kostnadssted"].ToString().Length == 0) {
                                        dRow["kostnadssted"] = cStartData.DefaultCostCentre;
                                    }
                                }
                                #endregion

                                dRow.EndEdit();
                            }
                        }
                        // UpdateTable is called for each present table, even when none of its rows
                        // changed.
                        Set_t186ant_js_ressurser_UpdateCommand();
                        s_retval = activeconn.UpdateTable(ref dt_dispress);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                    dt_dispress = ds_object.Tables["t186ant_js_ressurser_r"];
                    if (dt_dispress != null) {
                        for (int i = 0; i < dt_dispress.Rows.Count; i++) {
                            DataRow dRow = dt_dispress.Rows[i];
                            if (dRow.RowState == DataRowState.Modified) {
                                dRow["timestamp"] = cFunctions.JTTicks().ToString();

                                #region Special for kommune
                                if (JTLib.cStartData.CustomerID == "2001") {
                                    if (dRow["kostnadssted"] == null || dRow["kostnadssted"].ToString() == null || dRow["kostnadssted"].ToString().Length == 0) {
                                        dRow["kostnadssted"] = cStartData.DefaultCostCentre;
                                    }
                                }
                                #endregion

                                dRow.EndEdit();
                            }
                        }
                        Set_t186ant_js_ressurser_UpdateCommand();
                        s_retval = activeconn.UpdateTable(ref dt_dispress);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                    dt_dispress = ds_object.Tables["t186ant_js_ressurser_d"];
                    if (dt_dispress != null) {
                        for (int i = 0; i < dt_dispress.Rows.Count; i++) {
                            DataRow dRow = dt_dispress.Rows[i];
                            if (dRow.RowState == DataRowState.Modified) {
                                dRow["timestamp"] = cFunctions.JTTicks().ToString();

                                #region Special for kommune
                                if (JTLib.cStartData.CustomerID == "2001") {
                                    if (dRow["kostnadssted"] == null || dRow["kostnadssted"].ToString() == null || dRow["kostnadssted"].ToString().Length == 0) {
                                        dRow["kostnadssted"] = cStartData.DefaultCostCentre;
                                    }
                                }
                                #endregion

                                dRow.EndEdit();
                            }
                        }
                        Set_t186ant_js_ressurser_UpdateCommand();
                        s_retval = activeconn.UpdateTable(ref dt_dispress);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                    // _s is written before _e and _v here, unlike the insert order.
                    dt_dispress = ds_object.Tables["t186ant_js_ressurser_s"];
                    if (dt_dispress != null) {
                        for (int i = 0; i < dt_dispress.Rows.Count; i++) {
                            DataRow dRow = dt_dispress.Rows[i];
                            if (dRow.RowState == DataRowState.Modified) {
                                dRow["timestamp"] = cFunctions.JTTicks().ToString();

                                #region Special for kommune
                                if (JTLib.cStartData.CustomerID == "2001") {
                                    if (dRow["kostnadssted"] == null || dRow["kostnadssted"].ToString() == null || dRow["kostnadssted"].ToString().Length == 0) {
                                        dRow["kostnadssted"] = cStartData.DefaultCostCentre;
                                    }
                                }
                                #endregion

                                dRow.EndEdit();
                            }
                        }
                        Set_t186ant_js_ressurser_UpdateCommand();
                        s_retval = activeconn.UpdateTable(ref dt_dispress);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                    dt_dispress = ds_object.Tables["t186ant_js_ressurser_e"];
                    if (dt_dispress != null) {
                        for (int i = 0; i < dt_dispress.Rows.Count; i++) {
                            DataRow dRow = dt_dispress.Rows[i];
                            if (dRow.RowState == DataRowState.Modified) {
                                dRow["timestamp"] = cFunctions.JTTicks().ToString();

                                #region Special for kommune
                                if (JTLib.cStartData.CustomerID == "2001") {
                                    if (dRow["kostnadssted"] == null || dRow["kostnadssted"].ToString() == null || dRow["kostnadssted"].ToString().Length == 0) {
                                        dRow["kostnadssted"] = cStartData.DefaultCostCentre;
                                    }
                                }
                                #endregion

                                dRow.EndEdit();
                            }
                        }
                        Set_t186ant_js_ressurser_UpdateCommand();
                        s_retval = activeconn.UpdateTable(ref dt_dispress);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                    dt_dispress = ds_object.Tables["t186ant_js_ressurser_v"];
                    if (dt_dispress != null) {
                        for (int i = 0; i < dt_dispress.Rows.Count; i++) {
                            DataRow dRow = dt_dispress.Rows[i];
                            if (dRow.RowState == DataRowState.Modified) {
                                dRow["timestamp"] = cFunctions.JTTicks().ToString();

                                #region Special for kommune
                                if (JTLib.cStartData.CustomerID == "2001") {
                                    if (dRow["kostnadssted"] == null || dRow["kostnadssted"].ToString() == null || dRow["kostnadssted"].ToString().Length == 0) {
                                        dRow["kostnadssted"] = cStartData.DefaultCostCentre;
                                    }
                                }
                                #endregion

                                dRow.EndEdit();
                            }
                        }
                        Set_t186ant_js_ressurser_UpdateCommand();
                        s_retval = activeconn.UpdateTable(ref dt_dispress);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                    // The unsuffixed table is written last.
                    dt_dispress = ds_object.Tables["t186ant_js_ressurser"];
                    if (dt_dispress != null) {
                        for (int i = 0; i < dt_dispress.Rows.Count; i++) {
                            DataRow dRow = dt_dispress.Rows[i];
                            if (dRow.RowState == DataRowState.Modified) {
                                dRow["timestamp"] = cFunctions.JTTicks().ToString();

                                #region Special for kommune
                                if (JTLib.cStartData.CustomerID == "2001") {
                                    if (dRow["kostnadssted"] == null || dRow["kostnadssted"].ToString() == null || dRow["kostnadssted"].ToString().Length == 0) {
                                        dRow["kostnadssted"] = cStartData.DefaultCostCentre;
                                    }
                                }
                                #endregion

                                dRow.EndEdit();
                            }
                        }
                        Set_t186ant_js_ressurser_UpdateCommand();
                        s_retval = activeconn.UpdateTable(ref dt_dispress);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                } catch (cDBException dbex) {
                    // The returned string is the only error signal; a failure after some tables
                    // were written leaves those tables saved.
                    s_retval = dbex.JTMessage;
                } catch (Exception ex) {
                    s_retval = ex.Message;
                } finally {
                }
                return s_retval;
            }
        #endregion

        #region Delete
            /// <summary>
            /// Sends the deleted rows of each t186 table to DeleteFromTable in the order _p, _r,
            /// _d, _s, _e, _v, then unsuffixed. Unlike the t135ressurser delete, no stock is given
            /// back, and DeleteFromTable runs for each present table even when it has no deleted
            /// rows. Returns "OK" or the first failure message.
            /// </summary>
            public string Save_t186ant_js_ressurser_delete(ref DataSet ds_object) {
                string s_retval = "OK";
                try {
                    // Each table's deleted rows are sent in turn; the first failure stops the
                    // remaining tables.
                    DataTable dt_dispress = ds_object.Tables["t186ant_js_ressurser_p"];
                    if (dt_dispress != null) {
                        // The delete command is set again before each table, just before its
                        // write.
                        Set_t186ant_js_ressurser_DeleteCommand();
                        s_retval = activeconn.DeleteFromTable(ref dt_dispress);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                    dt_dispress = ds_object.Tables["t186ant_js_ressurser_r"];
                    if (dt_dispress != null) {
                        Set_t186ant_js_ressurser_DeleteCommand();
                        s_retval = activeconn.DeleteFromTable(ref dt_dispress);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                    dt_dispress = ds_object.Tables["t186ant_js_ressurser_d"];
                    if (dt_dispress != null) {
                        Set_t186ant_js_ressurser_DeleteCommand();
                        s_retval = activeconn.DeleteFromTable(ref dt_dispress);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                    dt_dispress = ds_object.Tables["t186ant_js_ressurser_s"];
                    if (dt_dispress != null) {
                        Set_t186ant_js_ressurser_DeleteCommand();
                        s_retval = activeconn.DeleteFromTable(ref dt_dispress);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                    dt_dispress = ds_object.Tables["t186ant_js_ressurser_e"];
                    if (dt_dispress != null) {
                        Set_t186ant_js_ressurser_DeleteCommand();
                        s_retval = activeconn.DeleteFromTable(ref dt_dispress);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                    dt_dispress = ds_object.Tables["t186ant_js_ressurser_v"];
                    if (dt_dispress != null) {
                        Set_t186ant_js_ressurser_DeleteCommand();
                        s_retval = activeconn.DeleteFromTable(ref dt_dispress);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                    // The unsuffixed table is handled last.
                    dt_dispress = ds_object.Tables["t186ant_js_ressurser"];
                    if (dt_dispress != null) {
                        Set_t186ant_js_ressurser_DeleteCommand();
                        s_retval = activeconn.DeleteFromTable(ref dt_dispress);
                        if (s_retval != "OK") {
                            throw new cDBException(s_retval);
                        }
                    }
                } catch (cDBException dbex) {
                    s_retval = dbex.JTMessage;
                } catch (Exception ex) {
                    s_retval = ex.Message;
                } finally {
                }
                return s_retval;
            }
        #endregion

        #endregion

        #region Switch
        /// <summary>
        /// Read-only access to the select text in sel_t114dok_utstyr; nothing shown here assigns
        /// it.
        /// </summary>
        public string Select_t114dok_utstyr { get { return sel_t114dok_utstyr; } }
        /// <summary>
        /// Read-only access to the select text in sel_t114dok_utstyr_dok; nothing shown here
        /// assigns it.
        /// </summary>
        public string Select_t114dok_utstyr_Dok { get { return sel_t114dok_utstyr_dok; } }
        #endregion

        #endregion
    }
}
