/*
 * Keeps a store's data and its stock figures in step with the resource rows that draw items from
 * it. Static helpers read stock from t45reserve_del_pa_lager and subtract reserved amounts in
 * t135ressurser to get what is available, then check or book withdrawals. UpdateAmountOnStore also
 * moves a FIFO lot pointer across received order lines in t10bestillings_linje, and splits a
 * withdrawal into extra resource rows when one line cannot cover it. The instance side follows
 * cObject: the constructor builds an empty schema in ds_object, GetData fills it for one
 * reslager_k, edits and DeleteData change rows in memory, and Save writes them. DeleteStore runs
 * GetData, DeleteData and Save inside one transaction, and most failures come back as message text
 * or are shown to the user.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;

using FDVLib;
using FDVUserMessage;

namespace FDVSQL {
    /// <summary>
    /// Holds one store's tables in the inherited ds_object, and uses the inherited oRelTables,
    /// built in CreateDataSet, for table-level loads and saves.
    /// </summary>
    public class cStore : cObject {
        /// <summary>
        /// Key of the store row found by the last GetData. AddReceivement books receipts and
        /// reloads order lines against this key. It stays unchanged when GetData finds no t90lager
        /// row.
        /// </summary>
        string s_thisreslager;
        /// <summary>
        /// Status of the last GetData, either "OK" or the error text. GetData shows errors instead
        /// of returning them, so DeleteStore reads this field to decide whether to go on.
        /// </summary>
        string s_loaderror = "OK";

        /// <summary>
        /// The connection must be set before CreateDataSet runs, because that method builds its
        /// cRelTables from activeconn.
        /// </summary>
        public cStore(DatabaseHandler conn) {
            activeconn = conn;
            CreateDataSet();
        }

        /// <summary>
        /// Doubles each single quote so that a value can sit inside a quoted SQL literal, for
        /// example a'b becomes a''b. A null value passes through as null.
        /// </summary>
        private static string SqlText(string s_value) {
            return s_value == null ? null : s_value.Replace("'", "''");
        }

        public static string UpdateStoreAmount(DatabaseHandler conn, string s_resdel, string s_reslager, int i_amount, ref string s_bestref_k, ref string s_bestindeks, ref double d_totalprice) {
            string s_Return = "OK";
            return s_Return;
        }
        /// <summary>
        /// Books the change in one t135ressurser row's antall against the stock row for its kode
        /// and lager, and returns "OK" or a message. Rows of other tables, rows with an empty
        /// lager, and rows that are neither status U, dated nor reserved (J) are left alone and
        /// give "OK". Any exception is caught and its message returned. New resource rows created
        /// by a split are handed back through al_newrows.
        /// </summary>
        public static string UpdateAmountOnStore(DatabaseHandler conn, ref DataSet ds_res, string s_tablename, int i_dsind, ref System.Collections.ArrayList al_newrows) {
            string s_Return = "OK";
            try {
                // i_dsind indexes the table's Rows collection, so a row marked deleted can still
                // be reached here while it waits for Save.
                DataRow drow_res = ds_res.Tables[s_tablename].Rows[i_dsind];

                double d_totalprice = 0;
                double d_currprice = 0;
                double d_oldprice = 0;
                bool b_deleted = false;
                // A deleted row has no current amount. Its old amount is booked below as a
                // negative change.
                if (drow_res.RowState == DataRowState.Deleted) {
                    b_deleted = true;
                }

                if (!b_deleted) {
                    // An empty antall leaves the current amount at 0.
                    if (drow_res["antall"].ToString().Length > 0) {
                        d_currprice = Convert.ToDouble(drow_res["antall"]);
                    }
                } else {
                    d_currprice = 0;
                }
                // The old amount counts only when the Original row version had status U; otherwise
                // it is 0 and the whole current amount is booked as new. Example: an Original
                // antall of 4 at status R gives old 0.
                if (drow_res.RowState == DataRowState.Modified || b_deleted) {
                    if (drow_res["antall", DataRowVersion.Original].ToString().Length > 0) {
                        d_oldprice = Convert.ToDouble(drow_res["antall", DataRowVersion.Original]);
                    }
                    if (drow_res["status", DataRowVersion.Original].ToString() != "U")
                        d_oldprice = 0;
                }

                // Only tables whose name starts with t135ressurser, in any letter case, are
                // booked. The length test keeps Substring(0, 13) from throwing on shorter names.
                if (drow_res.Table.TableName.Length > 12 && drow_res.Table.TableName.ToLower().Substring(0, 13) == "t135ressurser") {
                    string s_reslager = "";
                    string s_reskode = "";
                    string s_resstatus = "";
                    string s_resreservert = "";
                    string s_oldresdato = "";
                    // ADO.NET cannot read the current version of a deleted row, so the key columns
                    // come from the Original row version.
                    if (b_deleted) {
                        s_reslager = drow_res["lager", DataRowVersion.Original].ToString();
                        s_reskode = drow_res["kode", DataRowVersion.Original].ToString();
                        s_resstatus = drow_res["status", DataRowVersion.Original].ToString();
                        s_resreservert = drow_res["reservert", DataRowVersion.Original].ToString();
                        s_oldresdato = drow_res["dato", DataRowVersion.Original].ToString();
                    } else {
                        s_reslager = drow_res["lager"].ToString();
                        s_reskode = drow_res["kode"].ToString();
                        s_resstatus = drow_res["status"].ToString();
                        s_resreservert = drow_res["reservert"].ToString();
                        s_oldresdato = drow_res["dato"].ToString();
                    }

                    // Uses the same filter as CheckAmountOnStore: a lager must be set, and the row
                    // must be status U, have a date, or be reserved (J).
                    if (s_reslager != null && s_reslager.Length > 0 &&
                            (s_resstatus == "U" || s_oldresdato.Length > 0 || s_resreservert == "J")) {
                        // From here on, d_currprice holds the change to book. Example: Original 4
                        // at status U with new value 6 gives 2. A deleted row of 4 gives -4, which
                        // returns stock.
                        if (d_oldprice != 0)
                            d_currprice -= d_oldprice;
                        // A change larger than what AmountAvailable reports is refused with the
                        // NOTARTONSTORE message, and nothing is written, unless cStartData.NISOko
                        // is set.
                        double d_aava = AmountAvailable(conn, s_reskode, s_reslager);
                        if (d_currprice > d_aava && !cStartData.NISOko) {
                            s_Return = cJTApplicationText.GetUserMessage("NOTARTONSTORE");
                        } else {
                            string s_resdel_k = s_reskode;
                            string s_reslager_k = s_reslager;

                            DataSet ds_res_del_pa_lager = new DataSet();
                            // Loads the stock row for this kode and lager into a data set of its
                            // own, which is saved on its own at the end.
                            s_Return = conn.GetDataSet(ds_res_del_pa_lager, "t45reserve_del_pa_lager", cRelTables.Select_t45reserve_pa_lager_del + " where resdel_k = '" + SqlText(s_resdel_k) + "' and reslager_k ='" + SqlText(s_reslager_k) + "'");
                            if (s_Return != "OK") {
                                throw new DatabaseException(s_Return);
                            }

                            // Exactly one stock row must exist. With none or several, nothing is
                            // booked and the method returns "OK".
                            if (ds_res_del_pa_lager.Tables["t45reserve_del_pa_lager"].Rows.Count == 1) {
                                DataRow drow_res_del_pa_lager = ds_res_del_pa_lager.Tables["t45reserve_del_pa_lager"].Rows[0];
                                double d_nuant = 0;
                                // An empty or non-numeric nuant counts as 0.
                                try {
                                    d_nuant = Convert.ToDouble(drow_res_del_pa_lager["nuant"]);
                                } catch {
                                    d_nuant = 0;
                                }

                                // This is a second check, made against the stock row itself. The
                                // exception is caught at the end of the method and its message is
                                // returned, and the stock row is not saved.
                                if (d_nuant < d_currprice && !cStartData.NISOko) {
                                    throw new DatabaseException(cJTApplicationText.GetUserMessage("NOTARTONSTORE"));
                                }
                                // Example: nuant 10 with a change of 2 leaves 8, and a change of
                                // -4 raises it to 14. utant records the last change and utdato
                                // records when it was made.
                                drow_res_del_pa_lager["nuant"] = (d_nuant - d_currprice);


                                drow_res_del_pa_lager["utdato"] = DateTime.Now;
                                drow_res_del_pa_lager["utant"] = d_currprice;

                                string s_bestid_k = "";
                                string s_bestind = "";
                                double d_remname = 0;
                                double d_pris = 0;
                                // Starts from the stock row's current FIFO price and currency.
                                // GetFIFOStartInfo receives these by ref together with the order
                                // reference, index and remaining amount.
                                string s_valkod = drow_res_del_pa_lager["fifo_valuta"].ToString();
                                if (drow_res_del_pa_lager["fifo_pris"].ToString().Length > 0)
                                    d_pris = Convert.ToDouble(drow_res_del_pa_lager["fifo_pris"]);
                                double d_remain = 0;

                                cArticle.GetFIFOStartInfo(conn, s_resdel_k, s_reslager_k, ref s_bestid_k,
                                    ref s_bestind, ref d_pris, ref s_valkod, ref d_remain);

                                // A non-empty order reference from GetFIFOStartInfo marks a
                                // current FIFO lot, and its values are written to the stock row.
                                // Without one, all five FIFO columns are cleared.
                                if (s_bestid_k.Length > 0) {
                                    drow_res_del_pa_lager["fifo_bestref_k"] = s_bestid_k;
                                    if (s_bestind.Length > 0)
                                        drow_res_del_pa_lager["fifo_bestref_indeks"] = s_bestind;
                                    else
                                        drow_res_del_pa_lager["fifo_bestref_indeks"] = DBNull.Value;
                                    // The stored FIFO price is rounded to 2 decimals, while d_pris
                                    // itself stays unrounded for pricing the resource row.
                                    drow_res_del_pa_lager["fifo_pris"] = Math.Round(d_pris, 2);
                                    drow_res_del_pa_lager["fifo_valuta"] = s_valkod;
                                    drow_res_del_pa_lager["fifo_rest"] = d_remain;
                                } else {
                                    drow_res_del_pa_lager["fifo_bestref_k"] = DBNull.Value;
                                    drow_res_del_pa_lager["fifo_bestref_indeks"] = DBNull.Value;
                                    drow_res_del_pa_lager["fifo_pris"] = DBNull.Value;
                                    drow_res_del_pa_lager["fifo_valuta"] = DBNull.Value;
                                    drow_res_del_pa_lager["fifo_rest"] = DBNull.Value;
                                }

                                // Re-reads the rest just written. When the columns were cleared,
                                // d_remain keeps whatever GetFIFOStartInfo returned, and the
                                // following test on fifo_bestref_k skips the lot booking.
                                if (drow_res_del_pa_lager["fifo_rest"].ToString().Length > 0)
                                    d_remain = Convert.ToDouble(drow_res_del_pa_lager["fifo_rest"]);
                                if (drow_res_del_pa_lager["fifo_bestref_k"].ToString().Length > 0) {
                                    s_bestid_k = drow_res_del_pa_lager["fifo_bestref_k"].ToString();
                                    s_bestind = drow_res_del_pa_lager["fifo_bestref_indeks"].ToString();
                                    // d_amount is the part of the change that is taken from the
                                    // current lot.
                                    double d_amount = d_currprice;
                                    // A row that still exists is tied to the current lot, and its
                                    // antall becomes the change, capped at the lot's rest, plus
                                    // the old amount. Example: old 4, change 2, rest 5 gives
                                    // antall 6. Old 0, change 8, rest 5 gives antall 5 and
                                    // basval_pris 5 times the lot price, and the other 3 are
                                    // spread over new rows below.
                                    if (!b_deleted) {
                                        drow_res["rel_bestref_k"] = drow_res_del_pa_lager["fifo_bestref_k"].ToString();
                                        if (s_bestind.Length > 0)
                                            drow_res["rel_bestindeks"] = s_bestind;
                                        else
                                            drow_res["rel_bestindeks"] = DBNull.Value;
                                        if (d_currprice > d_remain)
                                            d_amount = d_remain;
                                        drow_res["antall"] = d_amount + d_oldprice;
                                        drow_res["basval_pris"] = (d_amount + d_oldprice) * d_pris;
                                        drow_res["pris"] = d_pris;
                                        drow_res["valuta_k"] = s_valkod;
                                    }

                                    // The lot still has stock after this change, so only its rest
                                    // shrinks. Example: rest 5 with a change of 2 leaves 3, and
                                    // the same lot stays current.
                                    if (d_remain - d_currprice > 0) {
                                        drow_res_del_pa_lager["fifo_rest"] = d_remain - d_currprice;
                                        d_remain -= d_currprice;
                                    } else {

                                        // The lot is used up or overdrawn. Its order line is
                                        // marked as withdrawn, with uttatt_lager J and a date, and
                                        // saved at once.
                                        DataSet ds_best = new DataSet();
                                        string s_sql = cRelTables.Select_t10bestillings_linje + " where bestref_k = '" + SqlText(drow_res_del_pa_lager["fifo_bestref_k"].ToString()) + "' and indeks = " + drow_res_del_pa_lager["fifo_bestref_indeks"].ToString();
                                        s_Return = conn.GetDataSet(ds_best, "t10bestillings_linje", s_sql);
                                        if (s_Return != "OK") {
                                            throw new DatabaseException(s_Return);
                                        }

                                        // If that order line is not found, nothing is marked, but
                                        // the search for the next lot still runs.
                                        if (ds_best.Tables["t10bestillings_linje"].Rows.Count > 0) {
                                            ds_best.Tables["t10bestillings_linje"].Rows[0]["uttatt_lager"] = "J";
                                            ds_best.Tables["t10bestillings_linje"].Rows[0]["uttatt_lager_dato"] = DateTime.Now;
                                            cRelTables oRelTablesBest = new cRelTables(conn);
                                            s_Return = oRelTablesBest.Save_t10bestillings_linje_update(ref ds_best, "t10bestillings_linje");
                                            if (s_Return != "OK") {
                                                throw new DatabaseException(s_Return);
                                            }
                                        }

                                        ds_best.Clear();
                                        // Candidate next lots are the order lines for the same
                                        // kode and lager with status M, FAKT or D that are not yet
                                        // withdrawn. A null mark counts as N, and the oldest
                                        // levdato comes first. ds_best is cleared before the
                                        // reload so the line just saved does not mix in.
                                        s_sql = cRelTables.Select_t10bestillings_linje + " where status in ('M','FAKT','D') and resdel_k = '" + SqlText(s_resdel_k) + "' and reslager_k = '" + SqlText(s_reslager_k) + "' and " + isyDBC.isyNvl("uttatt_lager", "'N'") + " <> 'J' order by levdato";
                                        s_Return = conn.GetDataSet(ds_best, "t10bestillings_linje", s_sql);
                                        if (s_Return != "OK") {
                                            throw new DatabaseException(s_Return);
                                        }

                                        // The change used the lot exactly, so the oldest candidate
                                        // becomes the new lot with its full delivered amount,
                                        // levant less returant. With no candidate, the lot fields
                                        // are emptied and cleared on the stock row below.
                                        if (d_remain == d_currprice) {
                                            if (ds_best.Tables["t10bestillings_linje"].Rows.Count > 0) {
                                                DataRow drow_best = ds_best.Tables["t10bestillings_linje"].Rows[0];
                                                s_bestid_k = drow_best["bestref_k"].ToString();
                                                s_bestind = drow_best["indeks"].ToString();
                                                double d_dan = 0;
                                                if (drow_best["levant"].ToString().Length > 0)
                                                    d_dan = Convert.ToDouble(drow_best["levant"]);
                                                if (drow_best["returant"].ToString().Length > 0)
                                                    d_dan -= Convert.ToDouble(drow_best["returant"]);
                                                d_remain = d_dan;

                                                d_totalprice = 0;
                                                // The unit price comes from the line's total price
                                                // divided by its quantity; a zero quantity gives
                                                // price 0 and avoids division by zero. Example: 500
                                                // for 20 gives 25.
                                                if (d_dan != 0) {
                                                    d_totalprice = Convert.ToDouble(drow_best["pris"]) / d_dan;
                                                }

                                                d_pris = d_totalprice;
                                                s_valkod = drow_best["valuta_k"].ToString();

                                            } else {
                                                s_bestid_k = "";
                                                s_bestind = "";
                                                d_remain = 0;
                                                d_pris = 0;
                                                s_valkod = "";
                                            }
                                        } else {
                                            // The change exceeds the lot, and d_rest is the part
                                            // still to cover, taken from the candidates in order.
                                            // Example: change 8 with rest 5 gives d_rest 3. A line
                                            // of 2 is used whole (d_rest 1, marked). A line of 10
                                            // then gives 1 and becomes the new lot with rest 9,
                                            // and later lines are left alone.
                                            double d_rest = d_currprice - d_remain;
                                            bool b_oktoset = false;
                                            foreach (DataRow drow_best in ds_best.Tables["t10bestillings_linje"].Rows) {
                                                double d_an = 0;
                                                if (drow_best["levant"].ToString().Length > 0)
                                                    d_an = Convert.ToDouble(drow_best["levant"]);
                                                if (drow_best["returant"].ToString().Length > 0)
                                                    d_an -= Convert.ToDouble(drow_best["returant"]);
                                                // d_rest is exactly 0 only when the previous line
                                                // covered the rest with nothing left over. This line
                                                // then becomes the new lot with its full amount, and
                                                // d_rest goes negative so no later line is picked.
                                                // Example: lines of 3 and 7 with d_rest 3 leave the
                                                // line of 7 as the lot with rest 7.
                                                if (d_rest == 0) {
                                                    s_bestid_k = drow_best["bestref_k"].ToString();
                                                    s_bestind = drow_best["indeks"].ToString();
                                                    d_rest = d_rest - d_an;
                                                    d_remain = d_an;

                                                    d_totalprice = 0;
                                                    if (d_an != 0) {
                                                        d_totalprice = Convert.ToDouble(drow_best["pris"]) / d_an;
                                                    }

                                                    d_pris = d_totalprice;
                                                    s_valkod = drow_best["valuta_k"].ToString();
                                                }
                                                // Until some line covers the rest, each line gives
                                                // either all it has or just the rest. Once a line
                                                // covers it, b_oktoset stops further lines from
                                                // being used.
                                                if (!b_oktoset) {
                                                    if (d_an >= d_rest) {
                                                        b_oktoset = true;
                                                        d_amount = d_rest;
                                                        s_bestid_k = drow_best["bestref_k"].ToString();
                                                        s_bestind = drow_best["indeks"].ToString();
                                                        d_remain = d_an - d_rest;

                                                        d_totalprice = 0;
                                                        if (d_an != 0) {
                                                            d_totalprice = Convert.ToDouble(drow_best["pris"]) / d_an;
                                                        }

                                                        d_pris = d_totalprice;
                                                        s_valkod = drow_best["valuta_k"].ToString();
                                                    } else {
                                                        d_amount = d_an;
                                                    }

                                                    // d_rest drops by the whole line even when that line
                                                    // covered more than the rest. It therefore turns
                                                    // negative once the rest is covered, and a negative
                                                    // d_rest leaves that line unmarked because it still
                                                    // has stock.
                                                    d_rest = d_rest - d_an;
                                                    // A line is marked as withdrawn only when it is
                                                    // fully used. The marks in ds_best are saved after
                                                    // the loop.
                                                    if (d_rest >= 0) {
                                                        drow_best["uttatt_lager"] = "J";
                                                        drow_best["uttatt_lager_dato"] = DateTime.Now;
                                                    }

                                                    // For a row that still exists, each part taken from
                                                    // a line becomes a copy of the resource row without
                                                    // antall_est, tied to that line and priced at the
                                                    // line's unit price. The copies are not added to the
                                                    // table here; the caller receives them through
                                                    // al_newrows.
                                                    if (!b_deleted) {
                                                        DataRow drow_new = ds_res.Tables[s_tablename].NewRow();
                                                        foreach (DataColumn dcol_res in ds_res.Tables[s_tablename].Columns) {
                                                            if (dcol_res.ColumnName.ToLower() != "antall_est") {
                                                                drow_new[dcol_res.ColumnName] = drow_res[dcol_res.ColumnName];
                                                            }
                                                        }
                                                        drow_new["rel_bestref_k"] = drow_best["bestref_k"];
                                                        drow_new["rel_bestindeks"] = drow_best["indeks"];

                                                        d_totalprice = 0;
                                                        if (d_an != 0) {
                                                            d_totalprice = Convert.ToDouble(drow_best["pris"]) / d_an;
                                                        }

                                                        drow_new["antall"] = d_amount;
                                                        drow_new["basval_pris"] = (d_amount) * d_totalprice;
                                                        drow_new["pris"] = d_totalprice;
                                                        drow_new.EndEdit();
                                                        al_newrows.Add(drow_new);
                                                    }
                                                }
                                            }
                                            // Saves the withdrawn marks set in the loop, only when
                                            // at least one was set.
                                            if (ds_best.HasChanges()) {
                                                cRelTables oRelTablesMarks = new cRelTables(conn);
                                                s_Return = oRelTablesMarks.Save_t10bestillings_linje_update(ref ds_best, "t10bestillings_linje");
                                                if (s_Return != "OK") {
                                                    throw new DatabaseException(s_Return);
                                                }
                                            }
                                        }
                                    }

                                    // Writes back to the stock row the lot in force after the
                                    // booking, whether it stayed, moved to a later line or ran
                                    // out.
                                    if (s_bestid_k.Length > 0) {
                                        drow_res_del_pa_lager["fifo_bestref_k"] = s_bestid_k;
                                        if (s_bestind.Length > 0)
                                            drow_res_del_pa_lager["fifo_bestref_indeks"] = s_bestind;
                                        else
                                            drow_res_del_pa_lager["fifo_bestref_indeks"] = DBNull.Value;
                                        drow_res_del_pa_lager["fifo_pris"] = Math.Round(d_pris, 2);
                                        drow_res_del_pa_lager["fifo_valuta"] = s_valkod;
                                        drow_res_del_pa_lager["fifo_rest"] = d_remain;
                                    } else {
                                        drow_res_del_pa_lager["fifo_rest"] = DBNull.Value;
                                        drow_res_del_pa_lager["fifo_bestref_k"] = DBNull.Value;
                                        drow_res_del_pa_lager["fifo_bestref_indeks"] = DBNull.Value;
                                        drow_res_del_pa_lager["fifo_pris"] = DBNull.Value;
                                        drow_res_del_pa_lager["fifo_valuta"] = DBNull.Value;
                                    }
                                }


                                // The stock row is saved through its own cRelTables, separately
                                // from the ds_res rows, which the caller still holds and saves.
                                drow_res_del_pa_lager.EndEdit();

                                cRelTables oRelTables = new cRelTables(conn);
                                s_Return = oRelTables.Save_t45reserve_del_pa_lager_update(ref ds_res_del_pa_lager);
                                if (s_Return != "OK") {
                                    throw new DatabaseException(s_Return);
                                }
                            }
                        }
                    }
                }
            } catch (Exception e1) {
                s_Return = e1.Message;
            }
            return s_Return;
        }
        /// <summary>
        /// Reads nuant from the stock row for a kode and lager, treating null as 0. When the count
        /// finds no stock row, the result is 0 and no second query is run. Errors are shown to the
        /// user and also give 0.
        /// </summary>
        public static double AmountInStore(DatabaseHandler conn, string s_resdel, string s_reslager) {
            string s_Return = "OK";
            double d_Return = 0;
            int i_count = 0;
            // Both keys are escaped once here and then reused in both queries.
            s_resdel = SqlText(s_resdel);
            s_reslager = SqlText(s_reslager);
            try {
                string s_sql = "select count(*) from t45reserve_del_pa_lager where resdel_k = '" + s_resdel + "' and reslager_k = '" + s_reslager + "'";
                s_Return = conn.GetInteger(s_sql, ref i_count);
                if (i_count > 0) {
                    s_sql = "select " + isyDBC.isyNvl("nuant", "0") + " from t45reserve_del_pa_lager where resdel_k = '" + s_resdel + "' and reslager_k = '" + s_reslager + "'";
                    string s_value = "";
                    s_Return = conn.GetText(s_sql, ref s_value);
                    if (s_Return != "OK") {
                        throw new DatabaseException(s_Return);
                    }
                    if (s_value.Length > 0)
                        d_Return = Convert.ToDouble(s_value);
                } else {
                    d_Return = 0;
                }
            } catch (DatabaseException e1) {
                cUserMessage.ShowMessage(e1.DatabaseMessage);
                d_Return = 0;
            } catch (Exception e2) {
                cUserMessage.ShowMessage(e2.Message);
                d_Return = 0;
            }
            return d_Return;
        }
        /// <summary>
        /// Sums antall, with null as 0, over the t135ressurser rows for the kode and lager that are
        /// reserved (J) and not at status U or D. Empty result text leaves 0, and errors are shown
        /// to the user and give 0.
        /// </summary>
        public static double AmountReserved(DatabaseHandler conn, string s_resdel, string s_reslager) {
            string s_Return = "OK";
            double d_Return = 0;
            try {
                string s_sql = "select sum(" + isyDBC.isyNvl("b.antall", "0") + ") from t135ressurser b where b.kode = '" + SqlText(s_resdel) + "' and b.lager = '" + SqlText(s_reslager) + "'and b.reservert = 'J' and b.status not in ('U','D')";
                string s_value = "0";
                s_Return = conn.GetText(s_sql, ref s_value);
                if (s_Return != "OK") {
                    throw new DatabaseException(s_Return);
                }
                if (s_value.Length > 0)
                    d_Return = Convert.ToDouble(s_value);
            } catch (DatabaseException e1) {
                cUserMessage.ShowMessage(e1.DatabaseMessage);
                d_Return = 0;
            } catch (Exception e2) {
                cUserMessage.ShowMessage(e2.Message);
                d_Return = 0;
            }
            return d_Return;
        }
        /// <summary>
        /// Returns stock on hand minus reserved amounts, for example nuant 10 with 3 reserved gives
        /// 7. The result can be negative when reservations exceed stock. Both helpers return 0 on
        /// error, so a failed read counts as zero stock or zero reservations.
        /// </summary>
        public static double AmountAvailable(DatabaseHandler conn, string s_resdel, string s_reslager) {
            double d_Lager = AmountInStore(conn, s_resdel, s_reslager);
            double d_Reservert = AmountReserved(conn, s_resdel, s_reslager);
            return d_Lager - d_Reservert;
        }
        /// <summary>
        /// Checks a proposed new amount for a t135ressurser row, using the same row filter as
        /// UpdateAmountOnStore. The whole new amount is compared with AmountAvailable, not the
        /// change from the row's present value. A larger amount gives NOTARTONSTORE unless
        /// cStartData.NISOko is set. A non-numeric s_newamount throws inside the method, and its
        /// message is returned.
        /// </summary>
        public static string CheckAmountOnStore(DatabaseHandler conn, ref DataRow drow, string s_newamount) {
            string s_Return = "OK";
            try {
                if (drow.Table.TableName.Length > 12 && drow.Table.TableName.ToLower().Substring(0, 13) == "t135ressurser"
                    && drow["lager"].ToString() != null && drow["lager"].ToString().Length > 0
                    && (drow["status"].ToString() == "U" || drow["dato"].ToString().Length > 0
                    || drow["reservert"].ToString() == "J")) {
                    double d_aava = AmountAvailable(conn, drow["kode"].ToString(), drow["lager"].ToString());
                    if (Convert.ToDouble(s_newamount) > d_aava && !cStartData.NISOko) {
                        s_Return = cJTApplicationText.GetUserMessage("NOTARTONSTORE");
                    }
                }
            } catch (Exception e1) {
                s_Return = e1.Message;
            }
            return s_Return;
        }
        /// <summary>
        /// Checks a t135ressurser row's own amount against its store. Rows with status U or a date
        /// are measured in antall, and all others in antall_est. Rows without a lager pass with
        /// "OK".
        /// </summary>
        internal static string CheckIfStoreHasAmount(DatabaseHandler conn, DataRow drow) {
            string s_Return = "OK";
            try {
                if (drow.Table.TableName.Length > 12 && drow.Table.TableName.ToLower().Substring(0, 13) == "t135ressurser") {
                    double d_aava = 0;
                    double d_orig = 0;
                    string s_amount = "antall_est";
                    // Example: a reserved row with no date and status other than U is measured in
                    // antall_est.
                    if (drow["status"].ToString() == "U" || drow["dato"].ToString().Length > 0)
                        s_amount = "antall";
                    string s_status = drow["status"].ToString();
                    string s_store = drow["lager"].ToString();

                    // d_aava first holds the row's own amount, or 0 when it is empty or not
                    // numeric.
                    try {
                        d_aava = Convert.ToDouble(drow[s_amount]);
                    } catch {
                        d_aava = 0;
                    }

                    if (s_store != null && s_store.Length > 0) {
                        // For a drawn, dated or reserved row, only the increase over the Original
                        // amount is checked. Example: Original 4, new 6, available 1 gives 2,
                        // which exceeds 1 and yields NOTENOUGHARTONTHISSTORE.
                        if (s_status == "U" || drow["dato"].ToString().Length > 0 || drow["reservert"].ToString() == "J") {
                            if (drow.RowState == DataRowState.Modified && drow[s_amount, DataRowVersion.Original].ToString() != null
                                && drow[s_amount, DataRowVersion.Original].ToString().Length > 0) {
                                d_orig = Convert.ToDouble(drow[s_amount, DataRowVersion.Original]);
                            }
                            if (drow[s_amount].ToString() != null && drow[s_amount].ToString().Length > 0) {
                                d_aava = d_aava - d_orig;
                                double d_aav = AmountAvailable(conn, drow["kode"].ToString(), s_store);
                                if (d_aava > d_aav && !cStartData.GetJTParameterBool("NISOko")) {
                                    s_Return = cJTApplicationText.GetUserMessage("NOTENOUGHARTONTHISSTORE");
                                }
                            }
                        } else {
                            double d_aav = AmountAvailable(conn, drow["kode"].ToString(), s_store);
                            if (d_aava > d_aav && !cStartData.GetJTParameterBool("NISOko")) {
                                if (cStartData.CheckModule("ANMODNING")) {
                                    s_Return = cJTApplicationText.GetUserMessage("NOTENOUGHARTONTHISSTOREVEAS");
                                } else {
                                    s_Return = cJTApplicationText.GetUserMessage("NOTENOUGHARTONTHISSTORE");
                                }
                            }
                        }
                    }
                }
            } catch (Exception e1) {
                s_Return = e1.Message;
            }
            return s_Return;
        }
        /// <summary>
        /// Builds the empty schema, with one table per related data set. resdelbruk and
        /// objekt_rel_tekst each get two tables under separate names. Any failure leaves ds_object
        /// null.
        /// </summary>
        protected override void CreateDataSet() {
            try {
                ds_object = new DataSet();

                oRelTables = new cRelTables(activeconn);

                oRelTables.t90lager_DataSet(ref ds_object);
                oRelTables.t10bestillings_linje_DataSet(ref ds_object, "t10bestillings_linje");
                oRelTables.t135ressurser_DataSet(ref ds_object, "t135ressurser_used_store");
                oRelTables.resdelbruk_DataSet(ref ds_object, "resdelbruk_planlagt");
                oRelTables.resdelbruk_DataSet(ref ds_object, "resdelbruk_brukt");
                oRelTables.ObjRelTekstDataSet(ref ds_object, "objekt_rel_tekst_i");
                oRelTables.ObjRelTekstDataSet(ref ds_object, "objekt_rel_tekst_d");
                oRelTables.t45reserve_del_pa_lager_DataSet(ref ds_object);
                // The relations tie the stock rows and t51 rows to their t90lager row by
                // reslager_k. This ADO.NET constructor also adds a foreign key constraint, which
                // by default cascades deletes and key updates from the store row to its child
                // rows.
                DataRelation dr_stor = new DataRelation("RES_STORE",
                    ds_object.Tables["t90lager"].Columns["reslager_k"],
                    ds_object.Tables["t45reserve_del_pa_lager"].Columns["reslager_k"]);
                ds_object.Relations.Add(dr_stor);
                oRelTables.t51spesial_verktoy_DataSet(ref ds_object);
                DataRelation dr_stor2 = new DataRelation("TOOL_STORE",
                    ds_object.Tables["t90lager"].Columns["reslager_k"],
                    ds_object.Tables["t51spesial_verktoy"].Columns["reslager_k"]);
                ds_object.Relations.Add(dr_stor2);
            } catch {
                ds_object = null;
            }

        }
        /// <summary>
        /// Loads one store and all its dependent tables by reslager_k. Errors are shown, not
        /// returned, so an outside caller cannot tell a failed load from an empty store.
        /// </summary>
        public override void GetData(string s_nodecode) {

            string s_Return = "OK";
            // Resets the status so an earlier failure does not linger.
            s_loaderror = "OK";
            // Escaped once here, since every query below embeds this value.
            s_nodecode = SqlText(s_nodecode);
            try {
                // The store row is loaded first so that the related t45 and t51 rows loaded later
                // have their parent in place. Each load stops the method at its first failure, and
                // tables after it are left as they were.
                s_Return = activeconn.GetDataSet(ds_object, "t90lager", cRelTables.Select_t90lager + " where reslager_k = '" + s_nodecode + "'");
                if (s_Return != "OK") {
                    throw new DatabaseException(s_Return);
                }
                if (ds_object.Tables["t90lager"].Rows.Count > 0)
                    s_thisreslager = ds_object.Tables["t90lager"].Rows[0]["reslager_k"].ToString();
                // Loads the resource rows tied to this store: restype R, objectid 0 and lager
                // equal to the store, newest date first.
                s_Return = activeconn.GetDataSet(ds_object, "t135ressurser_used_store", oRelTables.Select_t135ressurser + " where restype = 'R' and lager = '" + s_nodecode + "' and objectid = 0 order by dato desc, rel_bestref_k desc, kode");
                if (s_Return != "OK") {
                    throw new DatabaseException(s_Return);
                }
                // Used lines come newest first, while the planned lines below come oldest first.
                s_Return = activeconn.GetDataSet(ds_object, "resdelbruk_brukt", "select objectid, kategori, status_k, dato, antall, resdel_k, reslager_k from resdelbruk_brukt where reslager_k = '" + s_nodecode + "' order by dato desc, resdel_k");
                if (s_Return != "OK") {
                    throw new DatabaseException(s_Return);
                }
                s_Return = activeconn.GetDataSet(ds_object, "resdelbruk_planlagt", "select objectid, kategori, status_k, dato, antall, resdel_k, reslager_k from resdelbruk_planlagt where reslager_k = '" + s_nodecode + "' order by dato, resdel_k");
                if (s_Return != "OK") {
                    throw new DatabaseException(s_Return);
                }
                s_Return = activeconn.GetDataSet(ds_object, "t45reserve_del_pa_lager", cRelTables.Select_t45reserve_pa_lager_del + " where reslager_k = '" + s_nodecode + "' order by resdel_k");
                if (s_Return != "OK") {
                    throw new DatabaseException(s_Return);
                }
                // Loads the order lines with status M, D or R for this store.
                s_Return = activeconn.GetDataSet(ds_object, "t10bestillings_linje", cRelTables.Select_t10bestillings_linje + " where reslager_k = '" + s_nodecode + "' and status in ('M','D','R') order by levdato desc, bestref_k desc, indeks");
                if (s_Return != "OK") {
                    throw new DatabaseException(s_Return);
                }
                s_Return = activeconn.GetDataSet(ds_object, "t51spesial_verktoy", cRelTables.Select_t51spesial_verktoy + " where reslager_k = '" + s_nodecode + "' order by navn");
                if (s_Return != "OK") {
                    throw new DatabaseException(s_Return);
                }

                // Get document  addresses
                s_Return = activeconn.GetDataSet(ds_object, "objekt_rel_tekst_d", "select kode_1, kode_2, reltype from objekt_rel_tekst where kode_1 = '" + s_nodecode + "' and reltype = 'LAGER_DOC'");
                if (s_Return != "OK") {
                    throw new DatabaseException(s_Return);
                }

                // Get image addresses
                s_Return = activeconn.GetDataSet(ds_object, "objekt_rel_tekst_i", "select kode_1, kode_2, reltype from objekt_rel_tekst where kode_1 = '" + s_nodecode + "' and reltype = 'LAGER_IMG'");
                if (s_Return != "OK") {
                    throw new DatabaseException(s_Return);
                }
            } catch (DatabaseException e1) {
                // The error is both kept in s_loaderror and shown, because the method has no
                // return value.
                s_loaderror = e1.DatabaseMessage;
                cUserMessage.ShowMessage(e1.DatabaseMessage);
            } catch (Exception e2) {
                s_loaderror = e2.Message;
                cUserMessage.ShowMessage(e2.Message);
            }
        }
        /// <summary>
        /// Refuses while tools, stock rows, resource usage or resource rows remain for the store.
        /// Otherwise it marks every loaded row as deleted, which covers the store row, its order
        /// lines and its text links. Nothing is removed from the database until Save.
        /// </summary>
        public override string DeleteData() {

            string s_Return = "OK";
            try {
                DataTable dtbl_tools = ds_object.Tables["t51spesial_verktoy"];
                DataTable dtbl_store_used = ds_object.Tables["t45reserve_del_pa_lager"];
                DataTable dtbl_resplan = ds_object.Tables["resdelbruk_planlagt"];
                DataTable dtbl_resbruk = ds_object.Tables["resdelbruk_brukt"];
                DataTable dtbl_resstor = ds_object.Tables["t135ressurser_used_store"];

                if ((dtbl_tools != null && dtbl_tools.Rows.Count > 0) ||
                        (dtbl_store_used != null && dtbl_store_used.Rows.Count > 0) ||
                        (dtbl_resplan != null && dtbl_resplan.Rows.Count > 0) ||
                        (dtbl_resbruk != null && dtbl_resbruk.Rows.Count > 0) ||
                        (dtbl_resstor != null && dtbl_resstor.Rows.Count > 0)) {
                    throw new Exception(cJTApplicationText.GetUserMessage("CANNOTDELSTOREWITHDATA"));
                }
                // Rows loaded from the database stay in their collections, marked Deleted, for
                // Save to act on.
                foreach (DataTable dtbl in ds_object.Tables) {
                    foreach (DataRow drow in dtbl.Rows) {
                        drow.Delete();
                    }
                }
            } catch (DatabaseException e2) {
                s_Return = e2.DatabaseMessage;
            } catch (Exception e1) {
                s_Return = e1.Message;
            }
            return s_Return;
        }
        /// <summary>
        /// Deletes a store by key inside one transaction. A fresh instance loads the store, marks
        /// it deleted and saves it, and any failure along the way rolls back and returns the
        /// message.
        /// </summary>
        public static string DeleteStore(DatabaseHandler conn, string s_object) {
            string s_Return = "OK";
            try {
                conn.BeginTransaction();
                cStore oStore = new cStore(conn);
                oStore.GetData(s_object);
                // GetData reports failure only through s_loaderror, so this check comes before
                // anything is deleted.
                if (oStore.s_loaderror != "OK") {
                    throw new Exception(oStore.s_loaderror);
                }
                s_Return = oStore.DeleteData();
                if (s_Return != "OK") {
                    throw new Exception(s_Return);
                }
                s_Return = oStore.Save();
                if (s_Return != "OK") {
                    throw new Exception(s_Return);
                }
                conn.Commit();
                oStore.Dispose();
            } catch (DatabaseException e1) {
                conn.Rollback();
                s_Return = e1.DatabaseMessage;
            } catch (Exception e2) {
                conn.Rollback();
                s_Return = e2.Message;
            }
            return s_Return;
        }
        /// <summary>
        /// Adds an empty store row in memory with objid set to sParent, and Save inserts it later.
        /// Only a DatabaseException is caught and shown.
        /// </summary>
        public override void NewObject(string sParent, string scat, cNodeType call_node) {
            try {
                DataRow drow_store = ds_object.Tables["t90lager"].NewRow();
                drow_store["objid"] = sParent;
                ds_object.Tables["t90lager"].Rows.Add(drow_store);
            } catch (DatabaseException e1) {
                cUserMessage.ShowMessage(e1.DatabaseMessage);
            }
        }

        #region Advanced search function
        /// <summary>
        /// Runs the advanced query for stores. Three constant columns are spliced in just before
        /// "from t90lager", so each result row also carries searchtype, searchdato and
        /// searchkategori. Only a DatabaseException is caught, and its message is returned.
        /// </summary>
        public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, System.Collections.ArrayList qry_list) {
            string s_Return = "OK";
            try {
                string sWhere;
                string s_tablename = BuildAdvancedSearchWhere(qry_list, "LAGER", "LAGER");
                string s_sql = cRelTables.Select_t90lager.Replace("from t90lager", ", 'LAGER' as searchtype, null as searchdato, 'LAGER' as searchkategori from t90lager");
                sWhere = cFunctions.AddWhereAnd(s_sql, s_tablename);
                s_Return = conn.GetDataSet(ds, "t90lager", sWhere);
                if (s_Return != "OK") {
                    throw new DatabaseException(s_Return);
                }
            } catch (DatabaseException e1) {
                s_Return = e1.DatabaseMessage;
            }
            return s_Return;
        }
        #endregion
        #region Simple search function
        /// <summary>
        /// An empty search value or an empty built condition returns "OK" without running a query.
        /// A failing query is shown to the user, and its status is returned.
        /// </summary>
        public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value, cUserQuery usr_qry) {
            string s_Return = "OK";
            try {
                if (s_value.Length > 0) {
                    string sSearch = "";

                    sSearch = BuildSimpleSearchWhere(s_value, usr_qry, "LAGER");

                    if (sSearch.Length > 0) {
                        string tSql = cRelTables.Select_t90lager.Replace("from t90lager", ", 'LAGER' as searchtype, null as searchdato, 'LAGER' as searchkategori from t90lager");
                        string sNewString = cFunctions.AddWhereAnd(tSql, sSearch);
                        s_Return = conn.GetDataSet(ds, "t90lager", sNewString);
                        if (s_Return != "OK") {
                            throw new DatabaseException(s_Return);
                        }
                    }
                }
            } catch (DatabaseException e1) {
                cUserMessage.ShowMessage(e1.DatabaseMessage);
            }
            return s_Return;
        }

        /// <summary>
        /// Returns display text, not a status. For a store it gives key and name; with a resdel it
        /// also adds the shelving, section, shelf and drawer of that stock row, labelled with texts
        /// from cJTApplicationText. An empty s_store returns empty text without a query.
        /// </summary>
        public static string GetStoreName(DatabaseHandler conn, string s_store, string s_resdel) {
            string s_Return = "OK";
            string s_val = "";
            try {
                if (s_store.Length > 0) {
                    if (s_resdel == null || s_resdel.Length == 0) {
                        // || is SQL string concatenation. The null name is turned into an empty
                        // string so the key and separator still show.
                        s_Return = conn.GetText("select reslager_k || ' - ' || " + isyDBC.isyNvl("navn", "''") + " from t90lager where reslager_k = '" + SqlText(s_store) + "'", ref s_val);
                        if (s_Return != "OK") {
                            throw new DatabaseException(s_Return);
                        }
                    } else {
                        // Joins the stock row to its store row by reslager_k, and both keys are
                        // escaped.
                        string s_sql = "select l.reslager_k || ' - ' || " + isyDBC.isyNvl("l.navn", "''") + " || ' - "
                            + cJTApplicationText.GetUserMessage("REPSHELVES") + ": ' || rl.reol || ', "
                            + cJTApplicationText.GetUserMessage("REPSECTION") + ": ' || rl.seksjon || ', "
                            + cJTApplicationText.GetUserMessage("REPSHELF") + ": ' || rl.hylle || ', "
                            + cJTApplicationText.GetUserMessage("REPDRAWER") + ": ' || rl.skuff from t90lager l, t45reserve_del_pa_lager rl "
                            + "where rl.reslager_k = l.reslager_k and rl.reslager_k = '" + SqlText(s_store) + "' and rl.resdel_k = '" + SqlText(s_resdel) + "'";
                        s_Return = conn.GetText(s_sql, ref s_val);
                        if (s_Return != "OK") {
                            throw new DatabaseException(s_Return);
                        }
                    }
                }
            } catch (DatabaseException e1) {
                s_Return = e1.DatabaseMessage;
            } catch (Exception e2) {
                cUserMessage.ExceptionHandling(e2);
            }

            return s_val;
        }
        /// <summary>
        /// Saves pending store changes first, then books the receipt as a new manual order, then
        /// reloads only the received (status M) order lines for this store. A failed save is
        /// shown to the user and stops the method.
        /// </summary>
        public void AddReceivement(string s_best, string s_art, double d_ant, double d_pris, string s_valuta, string s_besk) {
            string s_Return = Save();
            if (s_Return != "OK") {
                cUserMessage.ShowMessage(s_Return);
                return;
            }
            // A new manual order with parent "0" carries the receipt for this store's key.
            cOrder oOrd = new cOrder(activeconn);
            oOrd.NewObject("0", "MANUAL", null);
            oOrd.AddReceivement(s_thisreslager, s_best, s_art, d_ant, d_pris, s_valuta, s_besk);
            s_Return = oOrd.Save();
            if (s_Return != "OK") {
                cUserMessage.ShowMessage(s_Return);
                return;
            }
            // Rows.Clear drops the rows without marking them Deleted, so a later Save deletes no
            // order lines. After the reload, the table holds only status M lines.
            ds_object.Tables["t10bestillings_linje"].Rows.Clear();
            activeconn.GetDataSet(ds_object, "t10bestillings_linje", cRelTables.Select_t10bestillings_linje + " where reslager_k = '" + SqlText(s_thisreslager) + "' and status = 'M'");
        }
        /// <summary>
        /// Adds a manual withdrawal row to the resource table in memory only. Save inserts it with
        /// this store's key through Save_t135ressurser_insert.
        /// </summary>
        public void AddManual(string s_req, string s_art, double d_ant, DateTime d_dato, string s_besk) {
            DataTable dtbl_res = ds_object.Tables["t135ressurser_used_store"];
            DataRow drow_res = dtbl_res.NewRow();
            drow_res["rekvisisjon"] = s_req;
            drow_res["kode"] = s_art;
            drow_res["antall"] = d_ant;
            drow_res["dato"] = d_dato;
            drow_res["merknad"] = s_besk;
            dtbl_res.Rows.Add(drow_res);
        }
        /// <summary>
        /// Writes changes in three passes, updates then inserts then deletes, and each pass stops
        /// at the first table that fails. The error comes back as text.
        /// </summary>
        public override string Save() {
            string s_Return = "OK";
            try {
                #region Modified objects in database
                // Once any row anywhere is modified, every table's update save is called.
                // Save_t135ressurser_update receives the fixed values "U", "U" and "0" plus the
                // current time.
                if (ds_object.HasChanges(DataRowState.Modified)) {
                    //Save data in the database here

                    s_Return = oRelTables.Save_t90lager_update(ref ds_object);
                    if (s_Return != "OK") {
                        throw new DatabaseException(s_Return);
                    }
                    s_Return = oRelTables.Save_t45reserve_del_pa_lager_update(ref ds_object);
                    if (s_Return != "OK") {
                        throw new DatabaseException(s_Return);
                    }
                    s_Return = oRelTables.Save_t10bestillings_linje_update(ref ds_object, "t10bestillings_linje");
                    if (s_Return != "OK") {
                        throw new DatabaseException(s_Return);
                    }

                    s_Return = oRelTables.Save_t135ressurser_update(ref ds_object, "U", "U", "0", DateTime.Now, DateTime.Now);
                    if (s_Return != "OK") {
                        throw new DatabaseException(s_Return);
                    }
                }
                #endregion
                #region New objects in database
                if (ds_object.HasChanges(DataRowState.Added)) {
                    s_Return = oRelTables.Save_t90lager_insert(ref ds_object);
                    if (s_Return != "OK") {
                        throw new DatabaseException(s_Return);
                    }
                    // The inserts need the store key, read from the t90lager row at
                    // i_datasetindex. So the store row is inserted first and its key passed to
                    // each child insert.
                    string s_lager = ds_object.Tables["t90lager"].Rows[i_datasetindex]["reslager_k"].ToString();
                    s_Return = oRelTables.Save_t45reserve_del_pa_lager_insert(ref ds_object, s_lager, null);
                    if (s_Return != "OK") {
                        throw new DatabaseException(s_Return);
                    }
                    s_Return = oRelTables.Save_t10bestillings_linje_insert(ref ds_object, "t10bestillings_linje", s_lager, null);
                    if (s_Return != "OK") {
                        throw new DatabaseException(s_Return);
                    }

                    s_Return = oRelTables.Save_t135ressurser_insert(ref ds_object, "LAGER", "U", s_lager, DateTime.Now, DateTime.Now);
                    if (s_Return != "OK") {
                        throw new DatabaseException(s_Return);
                    }
                    bool bDummy = false;

                    s_Return = oRelTables.Save_objekt_rel_tekst_insert(ref ds_object, "objekt_rel_tekst_i", s_lager, ref bDummy);
                    if (s_Return != "OK") {
                        throw new DatabaseException(s_Return);
                    }
                    s_Return = oRelTables.Save_objekt_rel_tekst_insert(ref ds_object, "objekt_rel_tekst_d", s_lager, ref bDummy);
                    if (s_Return != "OK") {
                        throw new DatabaseException(s_Return);
                    }
                }
                #endregion
                #region Deleted objects in database
                // Deletes run on the child tables first and on the t90lager row last, the reverse
                // of the insert order.
                if (ds_object.HasChanges(DataRowState.Deleted)) {

                    bool bDummy = false;
                    s_Return = oRelTables.Save_objekt_rel_tekst_delete(ref ds_object, "objekt_rel_tekst_i", ref bDummy);
                    if (s_Return != "OK") {
                        throw new DatabaseException(s_Return);
                    }
                    s_Return = oRelTables.Save_objekt_rel_tekst_delete(ref ds_object, "objekt_rel_tekst_d", ref bDummy);
                    if (s_Return != "OK") {
                        throw new DatabaseException(s_Return);
                    }
                    s_Return = oRelTables.Save_t135ressurser_delete(ref ds_object);
                    if (s_Return != "OK") {
                        throw new DatabaseException(s_Return);
                    }
                    s_Return = oRelTables.Save_t45reserve_del_pa_lager_delete(ref ds_object);
                    if (s_Return != "OK") {
                        throw new DatabaseException(s_Return);
                    }
                    s_Return = oRelTables.Save_t10bestillings_linje_delete(ref ds_object, "t10bestillings_linje");
                    if (s_Return != "OK") {
                        throw new DatabaseException(s_Return);
                    }
                    s_Return = oRelTables.Save_t90lager_delete(ref ds_object);
                    if (s_Return != "OK") {
                        throw new DatabaseException(s_Return);
                    }
                }
            } catch (DatabaseException e1) {
                s_Return = e1.DatabaseMessage;
            } catch (Exception e2) {
                s_Return = e2.Message;
            }
            #endregion
            return s_Return;
        }
        #endregion
    }
}
