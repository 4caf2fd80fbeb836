/*
 * Serves as the server side of a mobile work-order module. On the way out it builds DataSets of
 * work orders, their unread condition readings and optional PDF reports, and sends lookup code
 * lists one group per call. On the way in it stores jobs executed on the client, condition
 * readings, registered work, defects and images. Outgoing data is paged through rows in
 * t269ws_batchjobs, keyed by the upper-cased cStartData.JTUser, a client fetch id and a fetch
 * type. The first call for a fetch id records pending rows with status 'N', and later calls serve
 * and mark them 'J' until none are left. Incoming rows are skipped when their mobile id is already
 * stored, and skipped rows and failures are logged to t267mobilsynkstatus through
 * WriteErrorMessage.
 */
using System;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using WelriLix;
using System.Data;
using ElneRel;
using GarnoVan;
using FDVUserMessage;
using System.IO;
using DocumentsAndImages;
using SeldaNex;
using cJTDetailReportForm = ElneRel.cJTDetailReportForm;

namespace QuadaNix
{
    /// <summary>
    /// All members are static and the class keeps no fields of its own. Several methods assign
    /// shared static state of other classes (ActiveDatabase.DatabaseHandler, cStartData.JTUser,
    /// cUserMessage.SuppressMessages), and later calls read those values. The order in which the
    /// public methods run therefore affects which user and handler the batch queries use. Every
    /// public method reports failure through a returned or out string, with "OK" meaning success.
    /// </summary>
    public class cJTMobileData
    {
        #region Conditions

        /// <summary>
        /// Gets the values and texts that a read-only condition of a measurement type can have.
        /// </summary>
        /// <param name="conn">Active DataBaseHandler object</param>
        /// <param name="s_maletype">Maletype string</param>
        /// <returns>A string with values that a read-only condition can have. Example: "1;2;3,Unknown;Does not exist;Exist".</returns>
        private static string GetCondChar(DatabaseHandler conn, string s_maletype)
        {
            // The database status is kept here but only s_res is returned. When the query fails or
            // throws, the caller receives whatever s_res held, which is an empty string, the same
            // result as a measurement type with no value rows.
            string s_ret = "OK";
            string s_res = "";

            try
            {
                DataSet ds_ch = new DataSet();
                // The description column is chosen by appending cStartData.LangSuffix to its name.
                // The measurement type is passed through SqlText because it sits inside a quoted
                // literal. Ordering by rang keeps the numbers and the texts in the same position
                // in both lists.
                string s_sql = "select rang, beskrivelse_" + cStartData.LangSuffix + 
                    " from t158maletype_verdi where maletype = '" + SqlText(s_maletype) + "' order by rang";
                s_ret = conn.GetDataSet(ds_ch, "t158maletype_verdi", s_sql);
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                // With zero rows nothing is built and the method returns an empty string.
                if (ds_ch.Tables["t158maletype_verdi"].Rows.Count > 0)
                {
                    string s_values = "";
                    string s_texts = "";
                    // Builds two parallel semicolon lists and joins them with one comma. For rows
                    // (1, "Low") and (2, "High") the loop gives s_values "1;2" and s_texts
                    // "Low;High", so the result is "1;2,Low;High".
                    foreach (DataRow dr in ds_ch.Tables["t158maletype_verdi"].Rows)
                    {
                        if (s_values.Length > 0) s_values += ";";
                        s_values += dr["rang"].ToString();

                        if (s_texts.Length > 0) s_texts += ";";
                        // The description is read by position because its column name depends on
                        // the language suffix. It must stay second in the select list above.
                        s_texts += dr[1].ToString();
                    }

                    s_res = s_values + "," + s_texts;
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

            return s_res;
        }

        /// <summary>
        /// Get condition data for the mobile module based on the work order.
        /// </summary>
        /// <param name="conn">Active DataBaseHandler object</param>
        /// <param name="ds">Ref. to the DataSet in which the data shall be collected</param>
        /// <param name="s_obj">Objectid string of the work order</param>
        /// <param name="i_return">An integer that returns number of conditions rows added for this order</param>
        /// <returns>A string with eventual error messages. Returns the string "OK" if everything is ok.</returns>
        private static string GetConditions(DatabaseHandler conn, ref DataSet ds, string s_obj, out int i_return)
        {
            string s_ret = "OK";
            // The out parameter is set before the try, so it holds a defined value even when the
            // method fails before any row is read.
            i_return = 0;
            try
            {
                // Create datatable wo_cond if it does not exist
                if (ds.Tables["wo_cond"] == null)
                {
                    // The table is created only when the DataSet lacks it. Repeated calls from
                    // CreateMobileDataSet therefore append the conditions of every work order into
                    // one shared wo_cond table, told apart by the objectid column.
                    DataTable dt_new = new DataTable("wo_cond");
                    dt_new.Columns.Add("objectid", typeof(int));	// Work order objectid
                    dt_new.Columns.Add("utsnavn", typeof(string));
                    dt_new.Columns.Add("paramnavn", typeof(string));

                    // These columns identify the reading row in t161tilstander_verdi;
                    // tilst_objectid and verdinr are the pair that ExecuteWorkOrders later uses as
                    // the key of its update.
                    dt_new.Columns.Add("tilst_objectid", typeof(int));
                    dt_new.Columns.Add("verdinr", typeof(int));
                    dt_new.Columns.Add("sortering", typeof(int));

                    dt_new.Columns.Add("avlest_dato", typeof(DateTime));
                    dt_new.Columns.Add("avlest_av", typeof(string));
                    dt_new.Columns.Add("verdi", typeof(double));
                    dt_new.Columns.Add("verdi_tekst", typeof(string));
                    dt_new.Columns.Add("avvik_tekst", typeof(string));
                    dt_new.Columns.Add("nyfeil_objectid", typeof(int));
                    dt_new.Columns.Add("nyjobb_objectid", typeof(int));

                    // These columns describe the condition and its measurement type, copied from
                    // the joined definition tables. karakterer receives the "values,texts" string
                    // built by GetCondChar.
                    dt_new.Columns.Add("verditype", typeof(string));
                    dt_new.Columns.Add("nedre_verdi", typeof(double));
                    dt_new.Columns.Add("ovre_verdi", typeof(double));
                    dt_new.Columns.Add("def_verdi", typeof(double));
                    dt_new.Columns.Add("aksjon", typeof(string));
                    dt_new.Columns.Add("maletype", typeof(string));
                    dt_new.Columns.Add("benevning", typeof(string));
                    dt_new.Columns.Add("karakterer", typeof(string));

                    ds.Tables.Add(dt_new);
                }

                DataSet ds_tils = new DataSet();
                // The query joins readings to their condition, parameter and measurement type, and
                // keeps only readings of this job whose verdi and verdi_tekst are both empty.
                // s_obj is concatenated without quotes, so it must be numeric text. Rows whose
                // paramnr is -3 sort first, then the rest by sortering.
                string s_sql = "select tilst_objectid, tv.verdinr, tv.avlest_dato, tv.avlest_av, tv.verdi, tv.verdi_tekst, tv.avvik_tekst, tv.nyfeil_objectid, tv.nyjobb_objectid, tv.sortering, t.nedre_verdi, t.ovre_verdi, t.aksjon, t.def_verdi, p.benevning, mt.verditype, mt.maletype from t161tilstander_verdi tv, t160tilstander t, t159tilstandsparam p, t157maletype mt where tv.tilst_objectid = t.objectid and t.paramnr = p.paramnr and p.maletype = mt.maletype and tv.job_objectid = " + s_obj +
                    " and (tv.verdi is null or tv.verdi = '') and (tv.verdi_tekst is null or tv.verdi_tekst = '') order by case when t.paramnr = -3 then 0 else 1 end, tv.sortering";
                s_ret = conn.GetDataSet(ds_tils, "t161tilstander_verdi", s_sql);
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                if (ds_tils.Tables["t161tilstander_verdi"].Rows.Count > 0)
                {
                    // The count is taken before the copy loop. If a lookup in the loop throws,
                    // i_return still reports the full count although fewer rows were added.
                    i_return = ds_tils.Tables["t161tilstander_verdi"].Rows.Count;

                    foreach (DataRow dr_tils in ds_tils.Tables["t161tilstander_verdi"].Rows)
                    {
                        // Assigning the string s_obj to the int objectid column makes the DataRow
                        // convert it to the column type.
                        DataRow dr_new = ds.Tables["wo_cond"].NewRow();
                        dr_new["objectid"] = s_obj;		// Work order objectid
                        object do_param = new object();
                        // Each row costs extra database round trips: the location, the condition
                        // name, and the GetCondChar query for its measurement type.
                        dr_new["utsnavn"] = cCondition.GetLocation(conn, dr_tils["tilst_objectid"].ToString());
                        dr_new["paramnavn"] = cCondition.GetCondName(conn, dr_tils["tilst_objectid"].ToString(), false, do_param);

                        dr_new["tilst_objectid"] = dr_tils["tilst_objectid"];
                        dr_new["verdinr"] = dr_tils["verdinr"];
                        dr_new["sortering"] = dr_tils["sortering"];

                        dr_new["avlest_dato"] = dr_tils["avlest_dato"];
                        dr_new["avlest_av"] = dr_tils["avlest_av"];
                        dr_new["verdi"] = dr_tils["verdi"];
                        dr_new["verdi_tekst"] = dr_tils["verdi_tekst"];
                        dr_new["avvik_tekst"] = dr_tils["avvik_tekst"];
                        dr_new["nyfeil_objectid"] = dr_tils["nyfeil_objectid"];
                        dr_new["nyjobb_objectid"] = dr_tils["nyjobb_objectid"];

                        dr_new["verditype"] = dr_tils["verditype"];
                        dr_new["nedre_verdi"] = dr_tils["nedre_verdi"];
                        dr_new["ovre_verdi"] = dr_tils["ovre_verdi"];
                        dr_new["def_verdi"] = dr_tils["def_verdi"];
                        dr_new["aksjon"] = dr_tils["aksjon"];
                        dr_new["maletype"] = dr_tils["maletype"];
                        dr_new["benevning"] = dr_tils["benevning"];
                        // GetCondChar runs once per row, even when several rows share a
                        // measurement type. Its failures show up only as an empty karakterer
                        // value, not as an error from this method.
                        dr_new["karakterer"] = cJTMobileData.GetCondChar(conn, dr_tils["maletype"].ToString());

                        dr_new.EndEdit();
                        // Rows are added one at a time, so rows added before an exception stay in
                        // ds while the method returns the error text.
                        ds.Tables["wo_cond"].Rows.Add(dr_new);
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
        }

        #endregion

        #region General

        /// <summary>
        /// Doubles single quotes in a text value that is put into an SQL string.
        /// </summary>
        /// <param name="s_text">Text value</param>
        /// <returns>The text with single quotes doubled. Returns an empty string for null.</returns>
        private static string SqlText(string s_text)
        {
            // A null input becomes an empty string, so the SQL gets the literal ''. For example,
            // "O'Brien" becomes "O''Brien". Only quotes are doubled, so the result is only meant
            // for use inside single-quoted SQL literals.
            if (s_text == null) return "";
            return s_text.Replace("'", "''");
        }

        /// <summary>
        /// Creates a DataSet that contains the work order data.
        /// </summary>
        /// <param name="conn">DataBaseHandler object</param>
        /// <param name="ds">DataSet reference in which the work order data from the mobile terminal shall be stored</param>
        /// <param name="ds_data">DataSet reference that contains all the selected work orders data</param>
        /// <param name="s_table">The name of the datatable in ds_data in which to find the work order rows</param>
        /// <param name="s_fetchid">Id of the fetch session</param>
        /// <param name="b_pdf">Booelan value that determines if to fetch and include PDF-report for the work order</param>
        /// <param name="b_finished">Set to false when all selected work orders are fetched</param>
        private static string CreateMobileDataSet(DatabaseHandler conn, ref DataSet ds, DataSet ds_data, 
            string s_table, string s_fetchid, bool b_pdf, ref bool b_finished)
        {
            string s_ret = "OK";
            try
            {
                // Create datatable
                DataTable dt_new = new DataTable(s_table);
                // The table gets the caller's table name and is added to ds. If ds already holds a
                // table of that name, DataTableCollection.Add throws DuplicateNameException, which
                // ends the call with its message. Callers therefore pass a DataSet without that
                // table.
                dt_new.Columns.Add("objectid", typeof(string));
                dt_new.Columns.Add("overskrift", typeof(string));
                dt_new.Columns.Add("forfdato", typeof(DateTime));
                dt_new.Columns.Add("varighet", typeof(Int32));
                dt_new.Columns.Add("status_k", typeof(string));
                dt_new.Columns.Add("ansvarlig", typeof(string));
                dt_new.Columns.Add("ansv_utf", typeof(string));
                dt_new.Columns.Add("ferdig_dato", typeof(DateTime));
                dt_new.Columns.Add("arbordrenavn", typeof(string));
                dt_new.Columns.Add("kvittert_tekst", typeof(string));
                dt_new.Columns.Add("utfor_id", typeof(string));
                // pabegynt_dato is a string column, so the date copied from the job history
                // arrives at the client in its text form.
                dt_new.Columns.Add("pabegynt_dato", typeof(string));
                dt_new.Columns.Add("ant_tils", typeof(Int32));
                // The two PDF columns exist only when b_pdf is true. With b_pdf false, the client
                // receives order rows without them.
                if (b_pdf)
                {
                    dt_new.Columns.Add("arbordrepdf", typeof(byte[]));
                    dt_new.Columns.Add("pdf_length", typeof(Int32));
                }
                ds.Tables.Add(dt_new);

                int i_count = 0;
                string s_max = "";
                // MaxWSWorkOrders caps how much one call returns. The budget counts each work
                // order as 1 plus the number of its condition rows.
                string s_sql = "select parametervalue from jtparameters where parametername = 'MaxWSWorkOrders'";
                int i_max = 0;
                s_ret = conn.GetText(s_sql, ref s_max);
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                if (s_max.Length > 0)
                {
                    // Non-numeric parameter text makes Convert.ToInt32 throw FormatException,
                    // which ends the call with that message.
                    i_max = System.Convert.ToInt32(s_max);
                }
                else
                {
                    i_max = -1;		// Default no restrictions
                }

                // The transaction covers the fetchstatus updates below, so the orders of one call
                // are marked as fetched together or not at all.
                conn.BeginTransaction();
                bool b_fin = true;
                foreach (DataRow dr in ds_data.Tables[s_table].Rows)
                {
                    // The limit is checked before an order is added, so the last order can
                    // overshoot it. With i_max 10: order A with 3 conditions raises i_count to 4,
                    // and order B with 8 raises it to 13. Order C fails the test, so the loop
                    // stops and b_fin becomes false.
                    if (i_max < 0 || i_count < i_max)
                    {
                        DataRow dr_new = dt_new.NewRow();
                        dr_new["objectid"] = dr["objectid"];
                        dr_new["overskrift"] = dr["overskrift"];
                        dr_new["forfdato"] = dr["forfdato"];
                        dr_new["varighet"] = dr["varighet"];
                        dr_new["status_k"] = dr["status_k"];
                        dr_new["ansvarlig"] = dr["ansvarlig"];
                        dr_new["ansv_utf"] = dr["ansv_utf"];
                        dr_new["ferdig_dato"] = dr["ferdig_dato"];
                        // The name lookup, the history query and the report use
                        // ActiveDatabase.DatabaseHandler rather than conn.
                        // GetWorkOrdersFromQueryID assigns conn to it only in its first-call
                        // branch; the resume branches of both callers do not.
                        dr_new["arbordrenavn"] = cCommonSQL.JobName(ActiveDatabase.DatabaseHandler, dr["objectid"].ToString());
                        // Check if status of job is executed (then get execute info)
                        string s_stat = dr["status_k"].ToString();
                        // Execution details are fetched only for these four completed statuses.
                        // Other orders leave kvittert_tekst, utfor_id and pabegynt_dato null.
                        if (s_stat == "U"            // Completed as planned
                            || s_stat == "I"        // Completed with revisions
                            || s_stat == "D"        // Completed with consequenses
                            || s_stat == "H")        // Completed date corrected
                        {
                            // Fetch information from last history row, regardless of object correction
                            DataSet dss_a = new DataSet();
                            s_ret = ActiveDatabase.DatabaseHandler.GetDataSet(dss_a, "t24jobb_historikk", "select kvittert_tekst, utfor_id, pabegynt_dato from t24jobb_historikk" +
                                " where objectid = " + dr["objectid"].ToString());
                            // A failed history query or a job without history is not an error
                            // here. The three fields stay null and the order is still sent.
                            if (s_ret == "OK" && dss_a.Tables["t24jobb_historikk"] != null && dss_a.Tables["t24jobb_historikk"].Rows.Count > 0)
                            {
                                dr_new["kvittert_tekst"] = dss_a.Tables["t24jobb_historikk"].Rows[0]["kvittert_tekst"];
                                dr_new["utfor_id"] = dss_a.Tables["t24jobb_historikk"].Rows[0]["utfor_id"];
                                dr_new["pabegynt_dato"] = dss_a.Tables["t24jobb_historikk"].Rows[0]["pabegynt_dato"];
                            }
                        }

                        if (b_pdf)
                        {
                            // Each order gets its own report. The row is wrapped in a cNodeType
                            // inside a one-element list and rendered in "MemoryStream" mode, and
                            // the stream is copied into a byte array and closed.
                            cNodeType aNode = new cNodeType(ActiveDatabase.DatabaseHandler, dr, dr.Table.TableName);
                            System.Collections.ArrayList aList = new System.Collections.ArrayList();
                            aList.Add(aNode);
                            MemoryStream myPdf = new cJTDetailReportForm(ActiveDatabase.DatabaseHandler, aList,
                                "MemoryStream", false).MSPdfFile;
                            byte[] bfile = null;
                            if (myPdf != null)
                            {
                                bfile = myPdf.ToArray();
                                myPdf.Close();
                            }
                            // When no stream comes back, both PDF columns stay null for this order
                            // while the rest of the row is still sent.
                            if (bfile != null)
                            {
                                dr_new["arbordrepdf"] = bfile;
                                dr_new["pdf_length"] = bfile.Length;
                            }
                        }

                        // Get history and conditions
                        int i_conds = 0;
                        // GetConditions appends this order's unread readings to the shared wo_cond
                        // table in ds. Its returned status is replaced by the result of the update
                        // further down.
                        s_ret = GetConditions(conn, ref ds, dr["objectid"].ToString(), out i_conds);
                        // The number of condition rows is stored on the order row and also charged
                        // against the MaxWSWorkOrders budget.
                        dr_new["ant_tils"] = i_conds;
                        i_count += i_conds;

                        dt_new.Rows.Add(dr_new);
                        // Mark as fetched
                        string s_sqlt = "update t269ws_batchjobs set fetchstatus = 'J' where objectid = " + dr["objectid"].ToString() +
                            " and brukerid = '" + cStartData.JTUser.ToUpper() + "' and fetchid = '" + SqlText(s_fetchid) + "' and fetchtype = 'WO' and fetchstatus = 'N'";
                        int uantallt = 0;

                        // The update marks the order 'J' only while it is still 'N' for this user,
                        // fetch id and type WO. Later calls load only 'N' rows, which is how a
                        // capped session resumes with the orders left over.
                        conn.NewNonQueryCommand(s_sqlt);
                        s_ret = conn.ExecuteNonQuerySQL(ref uantallt);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);


                        dr.EndEdit();
                        // AcceptChanges on the whole DataSet marks every row in ds as unchanged,
                        // the order rows and the wo_cond rows alike.
                        ds.AcceptChanges();
                        // Adds 1 for the work order itself, on top of the condition rows counted
                        // above.
                        i_count += 1;
                    }
                    else
                    {
                        // Reaching the cap leaves the remaining orders at 'N', so the client must
                        // call again with the same fetch id to receive them.
                        b_fin = false;
                        break;
                    }
                }
                conn.Commit();
                // b_finished is written only after a successful commit. On an error the caller's
                // value is left as it was.
                b_finished = b_fin;
            }
            catch (DatabaseException ex)
            {
                // The rollback undoes this call's fetchstatus marks, so the orders will be served
                // again. Rows already added to ds remain in it.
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
        /// Builds a defect name from the equipment name, the condition name and the value text.
        /// </summary>
        private static string NewDefectName(DatabaseHandler conn, string s_uts, DataRow d_row)
        {
            // The name is built as "equipment - condition - value", with each part only when its
            // source is present. Equipment "Pump 1", condition "Pressure" and value text "High"
            // give "Pump 1 - Pressure - High".
            string s_ret = "";
            try
            {
                // A null s_uts throws here, and the empty catch below returns the empty string
                // built so far.
                if (s_uts.Length > 0)
                {
                    s_ret = cCommonSQL.EquipmentName(conn, s_uts, false);
                }
                // When the equipment id is empty, the name starts with " - ", because the
                // separator is always added before the condition part.
                if (d_row["tilst_objectid"].ToString().Length > 0)
                {
                    s_ret += " - " + cCondition.GetCondName(conn, cFunctions.ObjectIdToString(d_row["tilst_objectid"]), false, null);
                }
                if (d_row["verdi"].ToString().Length > 0)
                {
                    s_ret += " - " + cCondition.GetValueText(conn, d_row);
                }
                // The name is cut to its first 240 characters, so a 300-character name keeps
                // characters 0 to 239.
                if (s_ret.Length > 240) s_ret = s_ret.Substring(0, 240);
            }
            catch { }
            // Any exception while building is swallowed, and the part assembled before it is
            // returned.
            return s_ret;
        }

        /// <summary>
        /// Adds an defect or job (thatn may include a defect) for a condition based on information from client side registration.
        /// </summary>
        /// <param name="conn">DataBaseHandler object</param>
        /// <param name="d_row">DataRow for the condition</param>
        private static string AddActionForCondition(DatabaseHandler conn, DataRow d_row)
        {
            string s_ret = "OK";
            try
            {
                // The action stays "I" unless a row value replaces it, and "I" leads to no object
                // being created.
                string s_action = "I";

                bool b_repair = false;

                string s_equip = "";
                // Acts only when the reading has neither a new defect id nor a new job id. A row
                // that already points at created objects is never processed a second time.
                if (d_row["nyfeil_objectid"].ToString().Length == 0 && d_row["nyjobb_objectid"].ToString().Length == 0)
                {
                    // An equipment id of "0" from GetEquipId means nothing is created for this
                    // reading.
                    s_equip = cCondition.GetEquipId(conn, cFunctions.ObjectIdToString(d_row["tilst_objectid"]));
                    if (s_equip != "0")
                    {
                        // Any text in rettet_verdi sets the repair flag passed to AddJob. d_row
                        // must have rettet_verdi and ny_aksjon columns; without them the indexer
                        // throws ArgumentException, which is returned as the message.
                        if (d_row["rettet_verdi"].ToString().Length > 0) b_repair = true;

                        // A client-chosen ny_aksjon takes precedence over the aksjon stored on the
                        // condition definition. When both are empty, the default "I" stays.
                        if (d_row["ny_aksjon"].ToString().Length > 0)
                        {
                            s_action = d_row["ny_aksjon"].ToString();
                        }
                        else if (d_row["aksjon"].ToString().Length > 0)
                        {
                            s_action = d_row["aksjon"].ToString();
                        }
                        // Only "A", "J", "V" and "K" create objects. Any other code passes through
                        // without creating anything and returns "OK".
                        if (s_action != "I")
                        {
                            if (s_action == "A" || s_action == "J")
                            {
                                // Create defect
                                cDefect newObj = new cDefect(conn);
                                // "A" and "J" create a new object of kind "F" on the equipment.
                                // Its text, built name and date come from the reading.
                                newObj.NewObject(s_equip, "F");
                                newObj.DSObject.Tables["t119feil"].Rows[0]["feiltekst"] = d_row["avvik_tekst"];
                                newObj.DSObject.Tables["t119feil"].Rows[0]["navn"] = cJTMobileData.NewDefectName(conn, s_equip, d_row);

                                newObj.DSObject.Tables["t119feil"].Rows[0]["dato"] = d_row["avlest_dato"];
                                // "J" also adds a "DefectJob" job linked to the condition and sets
                                // feiljobb to "J" before saving. "A" saves the defect alone.
                                if (s_action == "J")
                                {
                                    // Generate job as request
                                    string s_req = "";
                                    s_ret = newObj.AddJob("DefectJob", null, 0, cFunctions.ObjectIdToString(d_row["tilst_objectid"]), b_repair, b_repair, s_req);
                                    if (s_ret != "OK")
                                        throw new DatabaseException(s_ret);
                                    // Set signal on defect that a job is generated
                                    newObj.DSObject.Tables["t119feil"].Rows[0]["feiljobb"] = "J";
                                }
                                // Save writes the new defect together with any added job. A non-OK
                                // result becomes an exception and is returned as text.
                                s_ret = newObj.Save();
                                if (s_ret != "OK")
                                    throw new DatabaseException(s_ret);

                                // Set generated element ids in condition row
                                d_row["nyfeil_objectid"] = newObj.DSObject.Tables["t119feil"].Rows[0]["objectid"];
                                // The new ids are written back into the reading row.
                                // ExecuteWorkOrders reads them right after this call for its
                                // t161tilstander_verdi update, so this step must come before that
                                // update is built.
                                if (newObj.DSObject.Tables["t121feiljob"].Rows.Count > 0)
                                {
                                    d_row["nyjobb_objectid"] = newObj.DSObject.Tables["t121feiljob"].Rows[0]["j_objectid"];
                                }
                                d_row.EndEdit();

                                newObj.Dispose();
                                newObj = null;
                            }
                            else if (s_action == "V" || s_action == "K")
                            {
                                // Create job from template
                                cDefect newObj = new cDefect(conn);
                                // "V" and "K" follow the same steps but create the object with
                                // kind "A". "K" adds an "NCCA" job and sets korrtilt instead of
                                // feiljobb.
                                newObj.NewObject(s_equip, "A");
                                newObj.DSObject.Tables["t119feil"].Rows[0]["feiltekst"] = d_row["avvik_tekst"];
                                newObj.DSObject.Tables["t119feil"].Rows[0]["navn"] = cJTMobileData.NewDefectName(conn, s_equip, d_row);
                                newObj.DSObject.Tables["t119feil"].Rows[0]["dato"] = d_row["avlest_dato"];
                                if (s_action == "K")
                                {
                                    // Generate job as cc
                                    string s_req = "";
                                    s_ret = newObj.AddJob("NCCA", null, 0, cFunctions.ObjectIdToString(d_row["tilst_objectid"]), b_repair, b_repair, s_req);
                                    if (s_ret != "OK")
                                        throw new DatabaseException(s_ret);
                                    // Set signal on defect that a job is generated
                                    newObj.DSObject.Tables["t119feil"].Rows[0]["korrtilt"] = "J";
                                }
                                s_ret = newObj.Save();
                                if (s_ret != "OK")
                                    throw new DatabaseException(s_ret);

                                // Set generated element ids in condition row
                                d_row["nyfeil_objectid"] = newObj.DSObject.Tables["t119feil"].Rows[0]["objectid"];
                                if (newObj.DSObject.Tables["t121feiljob"].Rows.Count > 0)
                                {
                                    d_row["nyjobb_objectid"] = newObj.DSObject.Tables["t121feiljob"].Rows[0]["j_objectid"];
                                }
                                d_row.EndEdit();

                                newObj.Dispose();
                                newObj = null;
                            }
                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                // Errors are returned as text, not thrown. ExecuteWorkOrders turns a non-OK result
                // into an exception and rolls back that reading.
                s_ret = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_ret = ex.Message;
            }

            return s_ret;
        }

        #endregion General

        #region Wrappers towards mobile clients

        #region To client API

        /// <summary>
        /// Writes an error message from client side input.
        /// </summary>
        /// <param name="conn">DataBaseHandler object</param>
        /// <param name="s_objid">Objectid string of the concerning object</param>
        /// <param name="s_cat">Category type string for the concerning object</param>
        /// <param name="s_error">Error message</param>
        /// <param name="s_desc">Description</param>
        public static string WriteErrorMessage(DatabaseHandler conn, string s_objid, string s_cat, string s_error, string s_desc)
        {
            string s_ret = "OK";
            try
            {

                // The insert uses positional ? placeholders, so the NewParameterValue calls below
                // must keep the same order as the column list.
                string s_sql = "insert into t267mobilsynkstatus (brukerid, dato, objectid, kategori," +
                    " feilmelding, tekst, status) values(?, ?, ?, ?, ?, ?, ?)";

                conn.NewInsertCommand(s_sql);
                // The user is cStartData.JTUser at the time of the call, passed as given and not
                // upper-cased, unlike the batch-table queries.
                conn.NewParameterValue("Insert", "brukerid", "varchar2", 10, cStartData.JTUser);
                conn.NewParameterValue("Insert", "dato", "date", 70, DateTime.Now);
                // Callers pass plain ids, empty strings, or a composite "tilst_objectid - verdinr"
                // text. All go through cFunctions.ObjectIdToInt to fill the int column.
                conn.NewParameterValue("Insert", "objectid", "int", 0, cFunctions.ObjectIdToInt(s_objid));
                conn.NewParameterValue("Insert", "kategori", "varchar2", 1, s_cat);
                conn.NewParameterValue("Insert", "feilmelding", "varchar2", 255, s_error);
                conn.NewParameterValue("Insert", "tekst", "varchar2", 4000, s_desc);
                // Every logged row is inserted with status "F".
                conn.NewParameterValue("Insert", "status", "varchar2", 1, "F");

                int i_ant = 0;

                // No transaction is begun here, so the insert joins whatever transaction conn
                // already has open, for example a reading's transaction in ExecuteWorkOrders.
                s_ret = conn.ExecuteInsertSQL(ref i_ant);
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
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
        }

        /// <summary>
        /// Gets work orders based on user query 701.
        /// </summary>
        public static string GetMyWorkOrders(DatabaseHandler conn, ref DataSet ds, bool b_pdf, string s_fetchid, ref bool b_finished)
        {
            // A fixed user query index "701" is used, which lies in the 701–799 range that
            // GetCodes lists to the client.
            return GetWorkOrdersFromQueryID(conn, "701", ref ds, b_pdf, s_fetchid, ref b_finished);
        }

        /// <summary>
        /// Gets work orders based on filter defined for a user query.
        /// </summary>
        /// <param name="conn">Active DataBaseHandler object</param>
        /// <param name="s_queryid">Query indeks string</param>
        /// <param name="ds">DataSet referanse</param>
        /// <param name="b_pdf">Boolean value that indicates if PDF shall be created for each work order</param>
        /// <param name="s_fetchid">String with fetch id</param>
        /// <param name="b_finished">Out value to be set to true when all links in the list are fetched to client</param>
        /// <returns>A string that contains error messages. Returns "OK" if everything is ok</returns>
        public static string GetWorkOrdersFromQueryID(DatabaseHandler conn, string s_queryid, 
            ref DataSet ds, bool b_pdf, string s_fetchid, ref bool b_finished)
        {
            string s_ret = "OK";
            try
            {
                // Check if batchjobs has been fetched
                string s_sql = "select count(*) from t269ws_batchjobs where brukerid = '" + cStartData.JTUser.ToUpper() + "' and fetchid = '" + SqlText(s_fetchid) + "' and fetchtype = 'WO' and fetchstatus = 'N'";
                int i_num = 0;
                // Counts this user's pending WO rows for the fetch id. A non-zero count means the
                // session was started by an earlier call.
                s_ret = conn.GetInteger(s_sql, ref i_num);
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
                // Resume branch: reloads only the still-pending orders through
                // cJobPlanRow.JobPlanSelect, so the user query is not rerun and the list stays as
                // it was recorded.
                if (i_num > 0)
                {
                    DataSet dsILst = new DataSet();
                    // The reload fills a table named "t100jobbplan", and that name is passed on to
                    // CreateMobileDataSet.
                    s_sql = cJobPlanRow.JobPlanSelect + " where objectid in " +
                        "(select objectid from t269ws_batchjobs where brukerid = '" + cStartData.JTUser.ToUpper() + "'" +
                        " and fetchid = '" + SqlText(s_fetchid) + "' and fetchtype = 'WO' and fetchstatus = 'N')";
                    s_ret = conn.GetDataSet(dsILst, "t100jobbplan", s_sql);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    s_ret = CreateMobileDataSet(conn, ref ds, dsILst, "t100jobbplan", s_fetchid, b_pdf, ref b_finished);
                }
                else
                {
                    // Check and store new info about work orders to be fetched

                    // Create a cJTGetDataLists object
                    ActiveDatabase.DatabaseHandler = conn;
                    cFDVImageRes myImage = new cFDVImageRes();
                    // Setting SuppressMessages to true is global and is not reset by this method.
                    cUserMessage.SuppressMessages = true;

                    // Get query object info
                    cNodeType aNode = new cNodeType();
                    // Describes the user query as a tree node. With a non-empty code, cUserQuery
                    // fills in its SQL text, result table and object category before the list is
                    // built.
                    aNode.NodeCode = s_queryid;
                    aNode.NodeType = "USERQUERY";
                    aNode.ObjectCategory = "Q";
                    aNode.ShownIn = "ctl_list";

                    if (aNode.NodeCode.Length > 0)
                    {
                        cUserQuery newQuery = new cUserQuery(ActiveDatabase.DatabaseHandler, aNode.NodeCode);
                        aNode.SQLText = newQuery.SQLText;
                        aNode.ObjTable = newQuery.QueryTable;
                        aNode.ObjectCategory = newQuery.ObjectCategory;
                    }

                    cJTGetDataLists myObjects = new cJTGetDataLists();
                    myObjects.FromGrid = true;
                    // ChilddataForList runs the query. The rows land in a table named
                    // aNode.ObjTable, which is why that name is used to read the rows and to build
                    // the mobile table.
                    DataSet dsILst = myObjects.ChilddataForList(aNode);

                    // Insert fetch info
                    ActiveDatabase.DatabaseHandler.BeginTransaction();

                    // Deletes every earlier WO batch row of this user, whatever its fetch id, so a
                    // new session replaces any unfinished one. conn was assigned to
                    // ActiveDatabase.DatabaseHandler above, so this delete runs inside the
                    // transaction just begun.
                    s_sql = "delete from t269ws_batchjobs where brukerid = '" + cStartData.JTUser.ToUpper() + "'" +
                        " and fetchtype = 'WO'";
                    int i_ant2 = 0;

                    conn.NewNonQueryCommand(s_sql);
                    s_ret = conn.ExecuteNonQuerySQL(ref i_ant2);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    // Records one 'N' row per work order, with tekstid '0' and the database time,
                    // as the worklist that later calls page through.
                    foreach (DataRow dr in dsILst.Tables[aNode.ObjTable].Rows)
                    {
                        // The objectid is concatenated without quotes, so it must be numeric. The
                        // fetch id is quoted after SqlText.
                        string s_sqlt = "insert into t269ws_batchjobs (brukerid, fetchid, fetchtype, objectid, tekstid, dato, fetchstatus) values (" +
                            "'" + cStartData.JTUser.ToUpper() + "', " +
                            "'" + SqlText(s_fetchid) + "', " +
                            "'WO', " +
                            dr["objectid"].ToString() + ", " +
                            "'0', sysdate, 'N')";
                        int i_ant = 0;

                        conn.NewNonQueryCommand(s_sqlt);
                        s_ret = conn.ExecuteNonQuerySQL(ref i_ant);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                    }
                    // The worklist is committed before CreateMobileDataSet runs, so it persists
                    // even if building the data fails. A later call with the same fetch id then
                    // takes the resume branch.
                    ActiveDatabase.DatabaseHandler.Commit();

                    // The first call passes the full query result; CreateMobileDataSet applies the
                    // cap and marks the orders it sends.
                    s_ret = CreateMobileDataSet(conn, ref ds, dsILst, aNode.ObjTable, s_fetchid, b_pdf, ref b_finished);
                }
            }
            catch (DatabaseException ex)
            {
                // Rolls back whatever transaction conn holds at the moment of the error: the
                // worklist transaction, or one already ended by CreateMobileDataSet.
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
        /// Gets work order for a specific work order.
        /// </summary>
        /// <param name="conn">Active DataBaseHandler object</param>
        /// <param name="s_obj">work order objectid string</param>
        /// <param name="ds">DataSet referanse</param>
        /// <param name="b_pdf">Boolean value that indicates if PDF shall be created for each work order</param>
        /// <param name="s_fetchid">String with fetch id</param>
        /// <param name="b_finished">Out value to be set to true when all links in the list are fetched to client</param>
        /// <returns>A string that contains error messages. Returns "OK" if everything is ok</returns>
        public static string GetWorkOrdersForOneObject(DatabaseHandler conn, string s_obj,
            ref DataSet ds, bool b_pdf, string s_fetchid, ref bool b_finished)
        {
            string s_ret = "OK";
            try
            {
                // Check if batchjobs has been fetched
                string s_sql = "select count(*) from t269ws_batchjobs where brukerid = '" + cStartData.JTUser.ToUpper() + "' and fetchid = '" + SqlText(s_fetchid) + "' and fetchtype = 'WO' and fetchstatus = 'N'";
                int i_num = 0;
                s_ret = conn.GetInteger(s_sql, ref i_num);
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
                // The resume logic matches GetWorkOrdersFromQueryID. Note that the pending count
                // above ran with the cStartData.JTUser set before this call, because the user is
                // re-read only in the else branch.
                if (i_num > 0)
                {
                    DataSet dsILst = new DataSet();
                    s_sql = cJobPlanRow.JobPlanSelect + " where objectid in " +
                        "(select objectid from t269ws_batchjobs where brukerid = '" + cStartData.JTUser.ToUpper() + "'" +
                        " and fetchid = '" + SqlText(s_fetchid) + "' and fetchtype = 'WO' and fetchstatus = 'N')";
                    s_ret = conn.GetDataSet(dsILst, "t100jobbplan", s_sql);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    s_ret = CreateMobileDataSet(conn, ref ds, dsILst, "t100jobbplan", s_fetchid, b_pdf, ref b_finished);
                }
                else
                {
                    // Check and store new info about work orders to be fetched

                    // Create a cJTGetDataLists object
                    ActiveDatabase.DatabaseHandler = conn;

                    string s_user = "";
                    // Asks Oracle for the session user through dual and makes it
                    // cStartData.JTUser. Later batch queries upper-case this value and
                    // WriteErrorMessage uses it.
                    s_ret = ActiveDatabase.DatabaseHandler.GetText("select user from dual", ref s_user);
                    if (s_ret == "OK")
                    {
                        cStartData.JTUser = s_user;
                    }
                    else
                    {
                        throw new DatabaseException("Could not find DBUser");
                    }

                    cFDVImageRes myImage = new cFDVImageRes();
                    cUserMessage.SuppressMessages = true;

                    // Get query object info
                    cNodeType aNode = new cNodeType();
                    // The node asks ChilddataForList for the JOBPLAN rows under object s_obj, as
                    // if selected in the tree.
                    aNode.NodeCode = s_obj;
                    aNode.ParentNodeCode = s_obj;
                    aNode.NodeType = "OBJFOLDERS";
                    aNode.ObjectCategory = "JOBPLAN";
                    aNode.NodeEvent = "TreeNodeSelectedFromTree";
                    aNode.ShownIn = "ctl_list";

                    cJTGetDataLists myObjects = new cJTGetDataLists();
                    myObjects.FromGrid = true;
                    DataSet dsILst = myObjects.ChilddataForList(aNode);

                    // The table name "t100jobbplan" is assumed for ChilddataForList's result. This
                    // branch inserts no batch rows, so the fetchstatus updates in
                    // CreateMobileDataSet match nothing unless pending WO rows already exist for
                    // this fetch id.
                    s_ret = CreateMobileDataSet(conn, ref ds, dsILst, "t100jobbplan", s_fetchid, b_pdf, ref b_finished);
                }
            }
            catch (DatabaseException ex)
            {
                // Unlike GetWorkOrdersFromQueryID, this method does not roll back on error.
                s_ret = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_ret = ex.Message;
            }

            return s_ret;
        }

        /// <summary>
        /// Get a pdf byte array for one work order only.
        /// </summary>
        /// <param name="conn">An active DataBaseHandler object</param>
        /// <param name="s_objid">ObjectId string for th work order</param>
        /// <param name="s_fetchid">Fetch id string of the fetch session</param>
        /// <param name="b_finished">Boolean reference that always is set to true in this method</param>
        public static byte[] GetOneWorkOrderPreview(DatabaseHandler conn, string s_objid, string s_fetchid, ref bool b_finished, out string sMessage)
        {
            byte[] bfile = null;
            sMessage = "OK";

            try
            {
                // Create a cJTGetDataLists object
                ActiveDatabase.DatabaseHandler = conn;

                // A one-node list with category "J" and the work order id is what
                // cJTDetailReportForm renders.
                cNodeType aNode = new cNodeType();
                aNode.NodeCode = s_objid;
                aNode.ObjectCategory = "J";
                System.Collections.ArrayList aList = new System.Collections.ArrayList();
                aList.Add(aNode);

                string s_user = "";
                // sMessage first carries the user lookup status. On success it is "OK" and is
                // overwritten only by the report outcome below.
                sMessage = ActiveDatabase.DatabaseHandler.GetText("select user from dual", ref s_user);
                if (sMessage == "OK")
                {
                    cStartData.JTUser = s_user;
                }
                else
                {
                    throw new DatabaseException("Could not find DBUser");
                }
                cFDVImageRes myImage = new cFDVImageRes();
                cUserMessage.SuppressMessages = true;

                // The report is rendered into memory in "MemoryStream" mode, and its PDF is read
                // from MSPdfFile.
                cJTDetailReportForm rep = new cJTDetailReportForm(ActiveDatabase.DatabaseHandler, aList, "MemoryStream", false);
                if (rep.RepStatus != null)
                {
                    MemoryStream myPdf = rep.MSPdfFile;
                    if (myPdf != null)
                    {
                        bfile = myPdf.ToArray();
                        myPdf.Close();
                    }
                    else
                    {
                        // A report without a stream gives "NotFound" and a null byte array.
                        sMessage = "NotFound";
                    }
                }
                else
                {
                    sMessage = rep.RepStatus;
                }
            }
            catch (DatabaseException ex)
            {
                sMessage = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message;
            }

            // The array stays null on every failure path, so callers must read sMessage to tell
            // errors apart.
            return bfile;
        }

        /// <summary>
        /// Gets a pdf report with equipment history for one element.
        /// </summary>
        /// <param name="conn">Database object</param>
        /// <param name="s_objid">Objectid of the element</param>
        /// <param name="s_fetchid">fetch id text</param>
        /// <param name="b_finished">return boolean never used</param>
        /// <param name="sMessage">return string with eventual error message</param>
        public static byte[] GetHistoryForOneObject(DatabaseHandler conn, string s_objid, string s_fetchid, ref bool b_finished, out string sMessage)
        {
            byte[] bfile = null;
            sMessage = "OK";

            try
            {
                // Create a cJTGetDataLists object
                ActiveDatabase.DatabaseHandler = conn;

                cNodeType aNode = new cNodeType();
                aNode.NodeCode = s_objid;
                aNode.ObjectCategory = "J";
                System.Collections.ArrayList aList = new System.Collections.ArrayList();
                aList.Add(aNode);

                string s_user = "";
                sMessage = ActiveDatabase.DatabaseHandler.GetText("select user from dual", ref s_user);
                if (sMessage == "OK")
                {
                    cStartData.JTUser = s_user;
                }
                else
                {
                    throw new DatabaseException(cJTApplicationText.GetUserMessage("NODBUSER"));
                }

                cFDVImageRes myImage = new cFDVImageRes();
                cUserMessage.SuppressMessages = true;

                string s_rep = "";
                string s_repname = "";
                DataSet dsDet = new DataSet();
                // Reads the report's display name in the current language from the objekter row
                // with objectid 551. If that row is missing, both s_rep and s_repname stay empty
                // and are passed on as they are.
                sMessage = ActiveDatabase.DatabaseHandler.GetDataSet(dsDet, "objekter", "select navn_" + cStartData.LangSuffix +
                    " from objekter where objectid = 551");
                if (sMessage != "OK")
                    throw new DatabaseException(sMessage);
                if (dsDet.Tables["objekter"] != null && dsDet.Tables["objekter"].Rows.Count > 0)
                {
                    s_rep = "DET_EQHIST";
                    s_repname = dsDet.Tables["objekter"].Rows[0][0].ToString();
                }
                dsDet.Dispose();

                cObject.PanQuery qstr;
                qstr = new cObject.PanQuery();
                // The report is filtered by one query entry: field objectid equal to s_objid,
                // labelled with the REPFUNC application text.
                qstr.fieldvalue = s_objid;
                qstr.fieldname = "objectid";
                qstr.fieldtext = cJTApplicationText.GetUserMessage("REPFUNC");
                System.Collections.ArrayList alQueries = new System.Collections.ArrayList();
                alQueries.Add(qstr);
                System.Collections.ArrayList alfields = new System.Collections.ArrayList();
                System.Collections.Hashtable hashtags = new System.Collections.Hashtable();

                // This constructor overload takes no node list. The report code, name and filter
                // list select the content, with empty field and tag collections.
                cJTDetailReportForm rep = new cJTDetailReportForm(ActiveDatabase.DatabaseHandler, null, "MemoryStream", true,
                    s_rep, s_repname, alQueries, alfields, hashtags, false);
                if (rep.RepStatus != null)
                {
                    MemoryStream myPdf = rep.MSPdfFile;
                    if (myPdf != null)
                    {
                        bfile = myPdf.ToArray();
                        myPdf.Close();
                    }
                    else
                    {
                        sMessage = "NotFound";
                    }
                }
                else
                {
                    sMessage = rep.RepStatus;
                }
            }
            catch (DatabaseException ex)
            {
                sMessage = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message;
            }
            return bfile;
        }
        #endregion To client API

        #region To host API

        /// <summary>
        /// Execute work orders.
        /// </summary>
        /// <param name="conn">An active DataBaseHandler object</param>
        /// <param name="ds">A DataSet that conatins executed job rows and condition rows</param>
        /// <param name="s_fetchid">Fetch id string of the fetch session</param>
        /// <param name="b_finished">Boolean reference that always is set to true in this method</param>
        public static string ExecuteWorkOrders(DatabaseHandler conn, ref DataSet ds, string s_fetchid, ref bool b_finished)
        {
            // s_exec gathers messages from every failing row, and b_exec records that at least one
            // failed. Per-row try blocks let one bad row fail without stopping the rest.
            string s_ret = "OK";
            string s_exec = "";
            bool b_exec = false;

            try
            {
                // Job executions
                if (ds.Tables["jobs"] != null && ds.Tables["jobs"].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables["jobs"].Rows)
                    {
                        try
                        {
                            // Check if mobile id already exists
                            if (!cJob.CheckMobileId(conn, dr["mobile_id"].ToString()))
                            {
                                // Rows whose mobile id is already stored skip execution and are
                                // logged as "Already executed", so resending a batch does not
                                // execute a job twice.
                                cJob newObj = new cJob(conn, dr["objectid"].ToString());

                                if (newObj.ObjectFound)
                                {
                                    // IsExecuted decides from the status of history row 0. A job
                                    // already executed is logged rather than executed again.
                                    string s_lasthst = newObj.DSObject.Tables["t24jobb_historikk"].Rows[0]["status_k"].ToString();
                                    if (!newObj.IsExecuted(s_lasthst))          // Check that it is not already executed
                                    {
                                        // Event "I" calls ExecuteJob(0, true); any other event
                                        // value takes the plain ExecuteJob path.
                                        if (dr["event"].ToString() == "I")
                                        {
                                            newObj.ExecuteJob(0, true);      // Revise
                                        }
                                        else
                                        {
                                            newObj.ExecuteJob();            // Execute
                                        }
                                        // Store text info
                                        newObj.DSObject.Tables["t24jobb_historikk"].Rows[0]["kvittert_tekst"] = dr["kvitteringstekst"];
                                        // Copies the client's text, performer and execution date
                                        // (into pabegynt_dato), and the mobile id, onto history
                                        // row 0 before saving.
                                        newObj.DSObject.Tables["t24jobb_historikk"].Rows[0]["utfor_id"] = dr["utfor_id"];
                                        newObj.DSObject.Tables["t24jobb_historikk"].Rows[0]["pabegynt_dato"] = dr["utfort_dato"];
                                        newObj.DSObject.Tables["t24jobb_historikk"].Rows[0]["mobile_id"] = dr["mobile_id"];
                                        newObj.DSObject.Tables["t24jobb_historikk"].Rows[0].EndEdit();

                                        // Save must succeed before the auto-email check runs. A
                                        // failure is thrown and recorded in s_exec for this row
                                        // only.
                                        s_ret = newObj.Save();
                                        if (s_ret != "OK")
                                            throw new DatabaseException(s_ret);
                                        // Check if any emails shall be auto sent
                                        cObjectForm.CheckAutoSendEMail(newObj);
                                    }
                                    else        // If already executed (but client thinks it is an update)
                                    {
                                        // The log text has three lines (date, executor, text)
                                        // built from the client row, so the lost data can be
                                        // re-entered by hand.
                                        string s_msg = "Executed date: " + dr["utfort_dato"].ToString() + "\nExecuted by: " + dr["utfor_id"].ToString() +
                                            "\nText: " + dr["kvitteringstekst"].ToString();

                                        s_ret = cJTMobileData.WriteErrorMessage(conn, dr["objectid"].ToString(), "J", "Already executed", s_msg);
                                        if (s_ret != "OK")
                                            throw new DatabaseException(s_ret);
                                    }
                                }
                                else
                                {
                                    // A job id that does not load is logged as "Does not exist"
                                    // with the same three lines.
                                    string s_msg = "Executed date: " + dr["utfort_dato"].ToString() + "\nExecuted by: " + dr["utfor_id"].ToString() +
                                            "\nText: " + dr["kvitteringstekst"].ToString();

                                    s_ret = cJTMobileData.WriteErrorMessage(conn, dr["objectid"].ToString(), "J", "Does not exist", s_msg);
                                    if (s_ret != "OK")
                                        throw new DatabaseException(s_ret);
                                }
                            }
                            else        // If mobile id already exists
                            {
                                string s_msg = "Executed date: " + dr["utfort_dato"].ToString() + "\nExecuted by: " + dr["utfor_id"].ToString() +
                                            "\nText: " + dr["kvitteringstekst"].ToString();

                                s_ret = cJTMobileData.WriteErrorMessage(conn, dr["objectid"].ToString(), "J", "Already executed", s_msg);
                                if (s_ret != "OK")
                                    throw new DatabaseException(s_ret);
                            }
                        }
                        catch (DatabaseException ex)
                        {
                            // Messages are appended with no separator between rows.
                            s_exec += ex.DatabaseMessage;
                            b_exec = true;
                        }
                        catch (Exception ex)
                        {
                            s_exec += ex.Message;
                            b_exec = true;
                        }
                    }
                }

                #region test code conditions
                // Condition readings from the client arrive in the wo_cond_ex table. Each reading
                // is handled in its own transaction.
                if (ds.Tables["wo_cond_ex"] != null && ds.Tables["wo_cond_ex"].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables["wo_cond_ex"].Rows)
                    {
                        try
                        {
                            // Check if mobile id already exists
                            if (!cConditionReading.CheckMobileId(conn, dr["mobile_id"].ToString()))
                            {
                                // Readings with neither a value nor a text, or without a read
                                // date, are skipped without an error.
                                if (dr["verdi"].ToString().Length > 0 || dr["verdi_tekst"].ToString().Length > 0)
                                {
                                    if (dr["avlest_dato"].ToString().Length > 0)
                                    {
                                        // One transaction covers the optional defect or job
                                        // creation, the reading update and the condition save, so
                                        // all three commit or roll back together.
                                        conn.BeginTransaction();
                                        s_ret = "OK";

                                        // Only a result of "OVERLIMIT" from cCondition.CheckValue
                                        // leads to AddActionForCondition. Any other result just
                                        // stores the reading.
                                        if (cCondition.CheckValue(conn, cFunctions.ObjectIdToString(dr["tilst_objectid"]),
                                            cFunctions.ObjectIdToString(dr["verdi"])) == "OVERLIMIT")
                                        {
                                            // AddActionForCondition may write new defect and job
                                            // ids into dr. It must run before the parameters below
                                            // are built, because they read those columns.
                                            s_ret = cJTMobileData.AddActionForCondition(conn, dr);
                                        }

                                        if (s_ret != "OK")
                                            throw new DatabaseException(s_ret);

                                        // Parameters are positional, so the calls below keep this
                                        // order: verdi, verdi_tekst, avvik_tekst, avlest_dato,
                                        // avlest_av, nyfeil_objectid, nyjobb_objectid, mobile_id,
                                        // then the key pair tilst_objectid and verdinr.
                                        string s_sql = "update t161tilstander_verdi set verdi = ?, verdi_tekst = ?, " +
                                        "avvik_tekst = ?, avlest_dato = ?, avlest_av = ?, " +
                                        "nyfeil_objectid = ?, nyjobb_objectid = ?, mobile_id = ? " +
                                        "where tilst_objectid = ? and verdinr = ?";


                                        conn.NewUpdateCommand(s_sql);
                                        // An empty value is stored as database null rather than
                                        // zero.
                                        if (dr["verdi"].ToString().Length > 0)
                                        {
                                            conn.NewParameterValue("Update", "verdi", "double", 0, Convert.ToDouble(dr["verdi"]));
                                        }
                                        else
                                        {
                                            conn.NewParameterValue("Update", "verdi", "double", 0, DBNull.Value);
                                        }
                                        conn.NewParameterValue("Update", "verdi_tekst", "varchar2", 4000, dr["verdi_tekst"].ToString());
                                        conn.NewParameterValue("Update", "avvik_tekst", "varchar2", 4000, dr["avvik_tekst"].ToString());
                                        // A read date that cannot be converted throws here, and
                                        // the catch rolls back this reading, including any defect
                                        // created above.
                                        conn.NewParameterValue("Update", "avlest_dato", "date", 0, Convert.ToDateTime(dr["avlest_dato"]));
                                        conn.NewParameterValue("Update", "avlest_av", "varchar2", 10, dr["avlest_av"].ToString());
                                        // Empty ids become database null. Otherwise the ids
                                        // created by AddActionForCondition, or sent by the client,
                                        // are stored.
                                        if (dr["nyfeil_objectid"].ToString().Length > 0)
                                        {
                                            conn.NewParameterValue("Update", "nyfeil_objectid", "int", 0, Convert.ToInt32(dr["nyfeil_objectid"]));
                                        }
                                        else
                                        {
                                            conn.NewParameterValue("Update", "nyfeil_objectid", "int", 0, DBNull.Value);
                                        }
                                        if (dr["nyjobb_objectid"].ToString().Length > 0)
                                        {
                                            conn.NewParameterValue("Update", "nyjobb_objectid", "int", 0, Convert.ToInt32(dr["nyjobb_objectid"]));
                                        }
                                        else
                                        {
                                            conn.NewParameterValue("Update", "nyjobb_objectid", "int", 0, DBNull.Value);
                                        }
                                        conn.NewParameterValue("Update", "mobile_id", "varchar2", 30, dr["mobile_id"].ToString());
                                        conn.NewParameterValue("Update", "tilst_objectid", "int", 0, Convert.ToInt32(dr["tilst_objectid"]));
                                        conn.NewParameterValue("Update", "verdinr", "int", 0, Convert.ToInt32(dr["verdinr"]));

                                        // The affected row count is returned but not compared, so
                                        // an update that matches no reading still counts as
                                        // success.
                                        int i_ant = -1;
                                        s_ret = conn.ExecuteUpdateSQL(ref i_ant);
                                        if (s_ret != "OK")
                                            throw new DatabaseException(s_ret);

                                        // Loads the condition and refreshes its last-value fields
                                        // with this reading's value and read date before saving.
                                        cCondition newObj = new cCondition(conn, dr["tilst_objectid"].ToString());
                                        newObj.UpdateLastValues(dr["tilst_objectid"].ToString(), dr["verdinr"].ToString(),
                                            dr["verdi"].ToString(), "", "", "", Convert.ToDateTime(dr["avlest_dato"]));
                                        newObj.Save();

                                    }
                                }
                                // Commit runs for every row whose mobile id is new, including
                                // skipped rows for which no transaction was begun in this
                                // iteration.
                                conn.Commit();
                            }
                            else        // If mobile id already exists
                            {
                                string s_msg = "Read date: " + dr["avlest_dato"].ToString() + "\nRead by: " + dr["avlest_av"].ToString() +
                                            "\nValue: " + dr["verdi"].ToString();

                                // The logged object id is the composite text "tilst_objectid -
                                // verdinr", since a reading has no single id.
                                s_ret = cJTMobileData.WriteErrorMessage(conn, dr["tilst_objectid"].ToString() + " - " + dr["verdinr"].ToString(),
                                    "J", "Already registrated", s_msg);
                                if (s_ret != "OK")
                                    throw new DatabaseException(s_ret);
                            }
                        }
                        catch (DatabaseException ex)
                        {
                            // The rollback undoes only the current reading. Readings committed in
                            // earlier iterations stay stored.
                            conn.Rollback();
                            s_exec += ex.DatabaseMessage;
                            b_exec = true;
                        }
                        catch (Exception ex)
                        {
                            conn.Rollback();
                            s_exec += ex.Message;
                            b_exec = true;
                        }
                    }
                }
                #endregion test code conditions
            }
            catch (DatabaseException ex)
            {
                s_exec += ex.DatabaseMessage;
                b_exec = true;
            }
            catch (Exception ex)
            {
                s_exec += ex.Message;
                b_exec = true;
            }
            finally
            {
                // If any row failed, the return value becomes the EXECERROR text followed by all
                // gathered messages, and one summary row is logged. Otherwise the method returns
                // the status of the last row processed, which is "OK" when the run succeeded.
                if (b_exec)
                {
                    s_ret = cJTApplicationText.GetUserMessage("EXECERROR") + s_exec;
                    WriteErrorMessage(conn, "", "", "ExecuteWorkOrders", s_ret);
                }
            }

            return s_ret;
        }

        /// <summary>
        /// Fetches and stores large image/document files and up to 10 MB in size.
        /// Then creates a relation to the object in DV.
        /// </summary>
        /// <param name="conn">An active DataBaseHandler object</param>
        /// <param name="ds">A DataSet that contains the image file - call this method several times if multiple documents.</param>
        /// <param name="s_fetchid">Fetch id string of the fetch session</param>
        /// <param name="b_finished">Boolean reference that always is set to true in this method</param>
        public static string FetchAndStoreLargeData(DatabaseHandler conn, ref DataSet ds, string s_fetchid, ref bool b_finished)
        {
            string s_ret = "OK";
            string s_exec = "";
            bool b_exec = false;

            try
            {
            }
            finally
            {
                if (b_exec)
                {
                    s_ret = cJTApplicationText.GetUserMessage("EXECERROR") + s_exec;
                    WriteErrorMessage(conn, "", "", "ExecuteWorkOrders", s_ret);
                }
            }

            return s_ret;
        }

        /// <summary>
        /// Save document with a image/document file and with possible small size (thumbnails).
        /// Create a relation to the object in DV.
        /// </summary>
        /// <returns>Return a string with possible error messages.</returns>
        public static string SaveAndRelateImage(DatabaseHandler conn, byte[] img_byte, string s_filename, string s_tocat, string s_toobj,
            string s_mobile_id, DateTime d_filedate, string s_fetchid, ref bool b_finished)
        {
            string s_ret = "OK";
            try
            {
                // The image is saved only when its mobile id is not yet stored with a document. A
                // repeated upload is logged as "Already registrated".
                if (!cDocument.CheckMobileId(conn, s_mobile_id))
                {
                    // The document and its relation share one transaction, so a failed relation
                    // also removes the saved document.
                    conn.BeginTransaction();

                    cJTSaveDocObject newDoc = new cJTSaveDocObject(conn, true, false);
                    newDoc.MobileId = s_mobile_id;
                    newDoc.FileDate = d_filedate;
                    int i_return = 0;
                    // i_return receives the new document's id, which the relation below needs. The
                    // file is stored as type "IMAGE" with the default metatype.
                    s_ret = newDoc.SaveNewDocFromBytes(cStartData.DefaultMetatype, 0, ref i_return, "IMAGE", img_byte, s_filename);

                    // The helper is disposed before its result is checked, so it is released on
                    // both success and failure.
                    newDoc.Dispose();

                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    // Create a relation to the object in dv
                    if (s_tocat == "J")
                    {
                        // Category "J" relates the image to a job and "F" to a defect. Any other
                        // category, or a target that does not load, still commits the document
                        // without a relation.
                        cJob newObj = new cJob(conn, s_toobj);
                        if (newObj.ObjectFound)
                        {
                            newObj.AddImageRelation(i_return);

                            s_ret = newObj.Save();
                            if (s_ret != "OK")
                                throw new DatabaseException(s_ret);
                            // Check if any emails shall be auto sent
                            cObjectForm.CheckAutoSendEMail(newObj);
                        }
                        newObj.Dispose();
                    }
                    else if (s_tocat == "F")
                    {
                        // The defect path mirrors the job path but has no auto-email check.
                        cDefect newObj = new cDefect(conn, s_toobj);
                        if (newObj.ObjectFound)
                        {
                            newObj.AddImageRelation(i_return);

                            s_ret = newObj.Save();
                            if (s_ret != "OK")
                                throw new DatabaseException(s_ret);
                        }
                        newObj.Dispose();
                    }

                    conn.Commit();
                }
                else        // If mobile id already exists
                {
                    string s_msg = "Image name: " + s_filename + "\nCategory: " + s_tocat;

                    // Duplicates are logged with category "J" whatever s_tocat is.
                    s_ret = cJTMobileData.WriteErrorMessage(conn, s_toobj, "J", "Already registrated", s_msg);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }
            }
            catch (DatabaseException ex)
            {
                // After the rollback, the error is prefixed with the IMGOBJERROR text and logged
                // with the file name as description. The same text is returned.
                conn.Rollback();
                
                s_ret = cJTApplicationText.GetUserMessage("IMGOBJERROR") + ex.DatabaseMessage;
                cJTMobileData.WriteErrorMessage(conn, s_toobj, s_tocat, s_ret, s_filename);
            }
            catch (Exception ex)
            {
                conn.Rollback();
                s_ret = cJTApplicationText.GetUserMessage("IMGOBJERROR") + ex.Message;
                cJTMobileData.WriteErrorMessage(conn, s_toobj, s_tocat, s_ret, s_filename);
            }

            return s_ret;
        }

        /// <summary>
        /// Executes a batch of client registrated work and stores in DV.
        /// </summary>
        public static string RegWork(DatabaseHandler conn, ref DataSet ds, string s_fetchid, ref bool b_finished)
        {
            string s_ret = "OK";
            string s_exec = "";
            bool b_exec = false;

            try
            {
                // Job executions
                if (ds.Tables["regwork"] != null && ds.Tables["regwork"].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables["regwork"].Rows)
                    {
                        try
                        {
                            // Check if mobile id already exists
                            if (!cJob.CheckMobileId(conn, dr["mobile_id"].ToString()))
                            {
                                // Registered work always creates a new job. The client's objid, or
                                // 0 when missing or non-numeric, is passed to NewObject with kind
                                // "J".
                                cJob newObj = new cJob(conn);
                                int i_obj = 0;      // Always 0 for extra work
                                try
                                {
                                    // A DBNull or non-numeric objid makes Convert.ToInt32 throw,
                                    // and the catch falls back to 0.
                                    i_obj = Convert.ToInt32(dr["objid"]);
                                }
                                catch
                                {
                                    i_obj = 0;
                                }

                                newObj.NewObject(i_obj.ToString(), "J");
                                // JobEvent("New_History") creates the history row that the
                                // assignments below fill as row 0.
                                newObj.JobEvent("New_History");

                                // If the new job is not found, nothing is saved and the row is
                                // skipped without any log entry.
                                if (newObj.ObjectFound)
                                {
                                        // Store text info
                                        newObj.DSObject.Tables["t24jobb_historikk"].Rows[0]["navn"] = dr["navn"];
                                        // The client's execution date goes into pabegynt_dato, and
                                        // the position is copied into latitude and longitude.
                                        newObj.DSObject.Tables["t24jobb_historikk"].Rows[0]["kvittert_tekst"] = dr["kvitteringstekst"];
                                        newObj.DSObject.Tables["t24jobb_historikk"].Rows[0]["utfor_id"] = dr["utfor_id"];
                                        newObj.DSObject.Tables["t24jobb_historikk"].Rows[0]["mobile_id"] = dr["mobile_id"];
                                        newObj.DSObject.Tables["t24jobb_historikk"].Rows[0]["latitude"] = dr["latitude"];
                                        newObj.DSObject.Tables["t24jobb_historikk"].Rows[0]["longitude"] = dr["longitude"];
                                        newObj.DSObject.Tables["t24jobb_historikk"].Rows[0]["pabegynt_dato"] = dr["utfort_dato"];

                                        string s_kode = "";
                                        if (dr["arsak"].ToString().Length > 0)
                                        {
                                            // The client sends the cause as its display text,
                                            // which is mapped back to arsak_k by matching the
                                            // description column of the current language.
                                            s_ret = conn.GetText("select arsak_k from t124arsak where beskrivelse_" + cStartData.LangSuffix + " = '" +
                                                SqlText(dr["arsak"].ToString()) + "'", ref s_kode);
                                            if (s_ret != "OK")
                                                throw new DatabaseException(s_ret);

                                            newObj.DSObject.Tables["t24jobb_historikk"].Rows[0]["arsak_k"] = s_kode;
                                        }

                                        newObj.DSObject.Tables["t24jobb_historikk"].Rows[0].EndEdit();

                                        s_ret = newObj.Save();
                                        if (s_ret != "OK")
                                            throw new DatabaseException(s_ret);

                                        // Check if any emails shall be auto sent
                                        cObjectForm.CheckAutoSendEMail(newObj);
                                        // The new job id is written into the caller's DataSet row,
                                        // and AcceptChanges clears the row's change state.
                                        dr["objectid"] = newObj.ObjectID;
                                        dr.AcceptChanges();
                                }
                            }
                            else        // If mobile id already exists
                            {
                                string s_msg = "Executed date: " + dr["utfort_dato"].ToString() + "\nExecuted by: " + dr["utfor_id"].ToString() +
                                            "\nText: " + dr["kvitteringstekst"].ToString();

                                s_ret = cJTMobileData.WriteErrorMessage(conn, dr["objectid"].ToString(), "J",
                                    "Already registrated", s_msg);
                                if (s_ret != "OK")
                                    throw new DatabaseException(s_ret);
                            }
                        }
                        catch (DatabaseException ex)
                        {
                            // The logged title uses s_ret, the last status string set before the
                            // exception, while the exception text itself goes into s_exec.
                            b_exec = true;
                            s_exec += ex.DatabaseMessage;
                            string s_msg = "Executed date: " + dr["utfort_dato"].ToString() + "\nExecuted by: " + 
                                dr["utfor_id"].ToString() + "\nName: " + dr["navn"].ToString() + "\nText: " + dr["kvitteringstekst"].ToString() +
                                "\nCause: " + dr["arsak"].ToString();

                            s_ret = cJTMobileData.WriteErrorMessage(conn, dr["objectid"].ToString(), "J",
                                "Error when saving - " + s_ret, s_msg);
                            // If writing the log fails, the rethrown exception leaves the per-row
                            // catch and reaches the outer catch. That ends the loop, and the
                            // remaining rows are not processed.
                            if (s_ret != "OK")
                                throw new DatabaseException(s_ret);
                        }
                        catch (Exception ex)
                        {
                            b_exec = true;
                            s_exec += ex.Message;
                            string s_msg = "Executed date: " + dr["utfort_dato"].ToString() + "\nExecuted by: " +
                                dr["utfor_id"].ToString() + "\nName: " + dr["navn"].ToString() + "\nText: " + dr["kvitteringstekst"].ToString() +
                                "\nCause: " + dr["arsak"].ToString();

                            s_ret = cJTMobileData.WriteErrorMessage(conn, dr["objectid"].ToString(), "J",
                                "Error when saving - " + s_ret, s_msg);
                            if (s_ret != "OK")
                                throw new DatabaseException(s_ret);
                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                s_exec += ex.DatabaseMessage;
                b_exec = true;
            }
            catch (Exception ex)
            {
                s_exec += ex.Message;
                b_exec = true;
            }
            finally
            {
                if (b_exec)
                {
                    // With any failure the result is the EXECWORKERROR text followed by the
                    // gathered messages. No summary row is logged, unlike ExecuteWorkOrders.
                    s_ret = cJTApplicationText.GetUserMessage("EXECWORKERROR") + s_exec;
                    
                }
            }

            return s_ret;
        }

        /// <summary>
        /// Executes a batch of client registrated defects and stores in DV.
        /// </summary>
        public static string RegDefect(DatabaseHandler conn, ref DataSet ds, string s_fetchid, ref bool b_finished)
        {
            string s_ret = "OK";
            string s_exec = "";
            bool b_exec = false;

            try
            {
                // Job executions
                if (ds.Tables["regdefect"] != null && ds.Tables["regdefect"].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables["regdefect"].Rows)
                    {
                        try
                        {
                            // Check if mobile id already exists
                            if (!cDefect.CheckMobileId(conn, dr["mobile_id"].ToString()))
                            {
                                // Get equipment from client summary id
                                int i_elem = 0;
                                // objid is taken as the equipment for the new defect. A missing or
                                // non-numeric value falls back to 0.
                                try
                                {
                                    i_elem = Convert.ToInt32(dr["objid"]);
                                }
                                catch
                                {
                                    i_elem = 0;
                                }

                                cDefect newObj = new cDefect(conn);

                                // NewObject with kind "F" makes the defect. If the result is not
                                // found, the row is skipped without a log entry.
                                newObj.NewObject(i_elem.ToString(), "F");
                                if (newObj.ObjectFound)
                                {
                                    // Store info
                                    newObj.DSObject.Tables["t119feil"].Rows[0]["navn"] = dr["navn"];
                                    // Name, text, date, time, mobile id, position and the rettet
                                    // value are copied directly from the client row.
                                    newObj.DSObject.Tables["t119feil"].Rows[0]["feiltekst"] = dr["beskrivelse"];
                                    newObj.DSObject.Tables["t119feil"].Rows[0]["dato"] = dr["dato"];
                                    newObj.DSObject.Tables["t119feil"].Rows[0]["tid"] = dr["tid"];
                                    newObj.DSObject.Tables["t119feil"].Rows[0]["mobile_id"] = dr["mobile_id"];
                                    newObj.DSObject.Tables["t119feil"].Rows[0]["latitude"] = dr["latitude"];
                                    newObj.DSObject.Tables["t119feil"].Rows[0]["longitude"] = dr["longitude"];
                                    newObj.DSObject.Tables["t119feil"].Rows[0]["rettet"] = dr["rettet"];

                                    string s_kode = "";
                                    // The failure mode, cause and detection arrive as display
                                    // texts. Each is mapped to its code by description in the
                                    // current language, and s_kode is reset between lookups so an
                                    // earlier code cannot leak into the next field.
                                    if (dr["feilmode"].ToString().Length > 0)
                                    {
                                        s_ret = conn.GetText("select kode from t116feilmode where beskrivelse_" + cStartData.LangSuffix + " = '" +
                                            SqlText(dr["feilmode"].ToString()) + "'", ref s_kode);
                                        if (s_ret != "OK")
                                            throw new DatabaseException(s_ret);

                                        newObj.DSObject.Tables["t119feil"].Rows[0]["feilmodus"] = s_kode;
                                    }

                                    s_kode = "";
                                    if (dr["feilaarsak"].ToString().Length > 0)
                                    {
                                        s_ret = conn.GetText("select kode from t117feilaarsak where beskrivelse_" + cStartData.LangSuffix + " = '" +
                                            SqlText(dr["feilaarsak"].ToString()) + "'", ref s_kode);
                                        if (s_ret != "OK")
                                            throw new DatabaseException(s_ret);

                                        newObj.DSObject.Tables["t119feil"].Rows[0]["feilaarsak"] = s_kode;
                                    }

                                    s_kode = "";
                                    if (dr["feildeteksjon"].ToString().Length > 0)
                                    {
                                        s_ret = conn.GetText("select kode from t118feildeteksjon where beskrivelse_" + cStartData.LangSuffix +
                                            " = '" + SqlText(dr["feildeteksjon"].ToString()) + "'", ref s_kode);
                                        if (s_ret != "OK")
                                            throw new DatabaseException(s_ret);

                                        newObj.DSObject.Tables["t119feil"].Rows[0]["deteksjon"] = s_kode;
                                    }

                                    newObj.DSObject.Tables["t119feil"].Rows[0].EndEdit();

                                    try
                                    {
                                        // signcorrjob is optional: a missing column is swallowed
                                        // by the empty catch, and only the value "J" sets
                                        // SignCorrJob.
                                        if (dr["signcorrjob"].ToString() == "J")
                                        {
                                            newObj.SignCorrJob = true;
                                        }
                                    }
                                    catch { }

                                    s_ret = newObj.Save();
                                    if (s_ret != "OK")
                                        throw new DatabaseException(s_ret);

                                    // The new defect's id is written back into the caller's row,
                                    // as RegWork does.
                                    dr["objectid"] = newObj.ObjectID;
                                    dr.AcceptChanges();
                                }
                            }
                            else        // If mobile id already exists
                            {
                                // Duplicates are logged with category "J", while save errors below
                                // use "F".
                                string s_msg = "Registrated date: " + dr["dato"].ToString() + "\nText: " + dr["beskrivelse"].ToString();

                                s_ret = cJTMobileData.WriteErrorMessage(conn, dr["objectid"].ToString(), "J",
                                    "Already registrated", s_msg);
                                if (s_ret != "OK")
                                    throw new DatabaseException(s_ret);
                            }
                        }
                        catch (DatabaseException ex)
                        {
                            // The error log repeats every client field, so the defect can be
                            // re-entered by hand.
                            s_exec += ex.DatabaseMessage;
                            b_exec = true;
                            string s_msg = "Date: " + dr["dato"].ToString() + "\nTime: " + dr["tid"].ToString() + "\nRettet: " + dr["rettet"].ToString() +
                                "\nName: " + dr["navn"].ToString() + "\nText: " + dr["beskrivelse"].ToString() +
                                "\nFeilmode: " + dr["feilmode"].ToString()  + "\nÅrsak: " + dr["feilaarsak"].ToString() + 
                                "\nDeteksjon: " + dr["feildeteksjon"].ToString();

                            s_ret = cJTMobileData.WriteErrorMessage(conn, dr["objectid"].ToString(), "F",
                                "Error when saving - " + s_ret, s_msg);
                            if (s_ret != "OK")
                                throw new DatabaseException(s_ret);
                        }
                        catch (Exception ex)
                        {
                            s_exec += ex.Message;
                            b_exec = true;
                            string s_msg = "Date: " + dr["dato"].ToString() + "\nTime: " + dr["tid"].ToString() + "\nRettet: " + dr["rettet"].ToString() +
                                "\nName: " + dr["navn"].ToString() + "\nText: " + dr["beskrivelse"].ToString() +
                                "\nFeilmode: " + dr["feilmode"].ToString() + "\nÅrsak: " + dr["feilaarsak"].ToString() +
                                "\nDeteksjon: " + dr["feildeteksjon"].ToString();

                            s_ret = cJTMobileData.WriteErrorMessage(conn, dr["objectid"].ToString(), "F",
                                "Error when saving - " + s_ret, s_msg);
                            if (s_ret != "OK")
                                throw new DatabaseException(s_ret);
                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                s_exec += ex.DatabaseMessage;
                b_exec = true;
            }
            catch (Exception ex)
            {
                s_exec += ex.Message;
                b_exec = true;
            }
            finally
            {
                if (b_exec)
                {
                    // The DEFERROR text prefixes the gathered messages, and no summary row is
                    // logged.
                    s_ret = cJTApplicationText.GetUserMessage("DEFERROR") + s_exec;

                }
            }

            return s_ret;
        }

        #endregion To host API

        #region Batch execution client side

        /// <summary>
        /// Get info that the client uses to guide the user and data that the mobile module needs to function.
        /// </summary>
        /// <param name="conn">An active DataBaseHandler object</param>
        /// <param name="ds_ref">A DataSet reference</param>
        /// <param name="s_fetchid">Fetch id string of the fetch session</param>
        /// <param name="b_finished">Boolean reference that always is set to true in this method</param>
        public static string GetCodes(DatabaseHandler conn, ref DataSet ds_ref, string s_fetchid, ref bool b_finished)
        {
            string s_ret = "OK";

            try
            {
                // The fetch id is escaped once here and then concatenated as it is into every
                // statement below, so it must not be passed through SqlText again.
                s_fetchid = SqlText(s_fetchid);

                // Check if batchjobs has been fetched
                string s_sql = "select brukerid, fetchid, fetchtype, objectid, dato, fetchstatus, tekstid from t269ws_batchjobs where brukerid = '" + cStartData.JTUser.ToUpper() + "'" +
                    " and fetchid = '" + s_fetchid + "' and fetchtype = 'Codes'";
                // Loads every Codes row of this session, pending or not, so each group's status
                // can be checked below.
                DataSet dsILst = new DataSet();
                s_ret = conn.GetDataSet(dsILst, "t269ws_batchjobs", s_sql);
                if (s_ret != "OK") throw new DatabaseException(s_ret);

                // The first call of a session inserts ten pending rows in one transaction, one per
                // code group: ARSAK, PERSON, AVD, FEILMODE, FEILARSAK, FEILDET, TEKSTER, PARAMS,
                // SPORRINGER and UTSTYR.
                if (dsILst.Tables["t269ws_batchjobs"].Rows.Count == 0)
                {
                    // Create empty rows
                    conn.BeginTransaction();

                    s_sql = "insert into t269ws_batchjobs (brukerid, fetchid, fetchtype, objectid, tekstid, dato, fetchstatus) values (" +
                                "'" + cStartData.JTUser.ToUpper() + "', " +
                                "'" + s_fetchid + "', " +
                                "'Codes', " +
                                "0, " +
                                "'ARSAK', sysdate, 'N')";
                    int i_ant = 0;

                    conn.NewNonQueryCommand(s_sql);
                    s_ret = conn.ExecuteNonQuerySQL(ref i_ant);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    s_sql = "insert into t269ws_batchjobs (brukerid, fetchid, fetchtype, objectid, tekstid, dato, fetchstatus) values (" +
                                "'" + cStartData.JTUser.ToUpper() + "', " +
                                "'" + s_fetchid + "', " +
                                "'Codes', " +
                                "0, " +
                                "'PERSON', sysdate, 'N')";
                    i_ant = 0;

                    conn.NewNonQueryCommand(s_sql);
                    s_ret = conn.ExecuteNonQuerySQL(ref i_ant);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    s_sql = "insert into t269ws_batchjobs (brukerid, fetchid, fetchtype, objectid, tekstid, dato, fetchstatus) values (" +
                                "'" + cStartData.JTUser.ToUpper() + "', " +
                                "'" + s_fetchid + "', " +
                                "'Codes', " +
                                "0, " +
                                "'AVD', sysdate, 'N')";
                    i_ant = 0;

                    conn.NewNonQueryCommand(s_sql);
                    s_ret = conn.ExecuteNonQuerySQL(ref i_ant);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    s_sql = "insert into t269ws_batchjobs (brukerid, fetchid, fetchtype, objectid, tekstid, dato, fetchstatus) values (" +
                                "'" + cStartData.JTUser.ToUpper() + "', " +
                                "'" + s_fetchid + "', " +
                                "'Codes', " +
                                "0, " +
                                "'FEILMODE', sysdate, 'N')";
                    i_ant = 0;

                    conn.NewNonQueryCommand(s_sql);
                    s_ret = conn.ExecuteNonQuerySQL(ref i_ant);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    s_sql = "insert into t269ws_batchjobs (brukerid, fetchid, fetchtype, objectid, tekstid, dato, fetchstatus) values (" +
                                "'" + cStartData.JTUser.ToUpper() + "', " +
                                "'" + s_fetchid + "', " +
                                "'Codes', " +
                                "0, " +
                                "'FEILARSAK', sysdate, 'N')";
                    i_ant = 0;

                    conn.NewNonQueryCommand(s_sql);
                    s_ret = conn.ExecuteNonQuerySQL(ref i_ant);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    s_sql = "insert into t269ws_batchjobs (brukerid, fetchid, fetchtype, objectid, tekstid, dato, fetchstatus) values (" +
                                "'" + cStartData.JTUser.ToUpper() + "', " +
                                "'" + s_fetchid + "', " +
                                "'Codes', " +
                                "0, " +
                                "'FEILDET', sysdate, 'N')";
                    i_ant = 0;

                    conn.NewNonQueryCommand(s_sql);
                    s_ret = conn.ExecuteNonQuerySQL(ref i_ant);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    s_sql = "insert into t269ws_batchjobs (brukerid, fetchid, fetchtype, objectid, tekstid, dato, fetchstatus) values (" +
                                "'" + cStartData.JTUser.ToUpper() + "', " +
                                "'" + s_fetchid + "', " +
                                "'Codes', " +
                                "0, " +
                                "'TEKSTER', sysdate, 'N')";
                    i_ant = 0;

                    conn.NewNonQueryCommand(s_sql);
                    s_ret = conn.ExecuteNonQuerySQL(ref i_ant);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    s_sql = "insert into t269ws_batchjobs (brukerid, fetchid, fetchtype, objectid, tekstid, dato, fetchstatus) values (" +
                                "'" + cStartData.JTUser.ToUpper() + "', " +
                                "'" + s_fetchid + "', " +
                                "'Codes', " +
                                "0, " +
                                "'PARAMS', sysdate, 'N')";
                    i_ant = 0;

                    conn.NewNonQueryCommand(s_sql);
                    s_ret = conn.ExecuteNonQuerySQL(ref i_ant);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    s_sql = "insert into t269ws_batchjobs (brukerid, fetchid, fetchtype, objectid, tekstid, dato, fetchstatus) values (" +
                                "'" + cStartData.JTUser.ToUpper() + "', " +
                                "'" + s_fetchid + "', " +
                                "'Codes', " +
                                "0, " +
                                "'SPORRINGER', sysdate, 'N')";
                    i_ant = 0;

                    conn.NewNonQueryCommand(s_sql);
                    s_ret = conn.ExecuteNonQuerySQL(ref i_ant);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    s_sql = "insert into t269ws_batchjobs (brukerid, fetchid, fetchtype, objectid, tekstid, dato, fetchstatus) values (" +
                                "'" + cStartData.JTUser.ToUpper() + "', " +
                                "'" + s_fetchid + "', " +
                                "'Codes', " +
                                "0, " +
                                "'UTSTYR', sysdate, 'N')";
                    i_ant = 0;

                    conn.NewNonQueryCommand(s_sql);
                    s_ret = conn.ExecuteNonQuerySQL(ref i_ant);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    conn.Commit();

                    s_sql = "select brukerid, fetchid, fetchtype, objectid, dato, fetchstatus, tekstid from t269ws_batchjobs where brukerid = '" + cStartData.JTUser.ToUpper() + "'" +
                    " and fetchid = '" + s_fetchid + "' and fetchtype = 'Codes' and fetchstatus = 'N'";
                    // The table held no rows before this load, so afterwards it holds the ten rows
                    // just inserted.
                    s_ret = conn.GetDataSet(dsILst, "t269ws_batchjobs", s_sql);
                    if (s_ret != "OK") throw new DatabaseException(s_ret);
                }

                // b_exec stays true until one group has been sent, and each later group runs only
                // while it is still true. Each call therefore sends at most one group: the first
                // call sends ARSAK, the second PERSON, and so on down the list.
                bool b_exec = true;
                DataRow[] drs = dsILst.Tables[0].Select("tekstid = 'ARSAK'");
                // A missing batch row counts as pending, just like a row with status 'N'.
                if (drs.Length == 0 || drs[0]["fetchstatus"].ToString() == "N")
                {
                    // Get cause codes
                    s_sql = "select arsak_k kode, beskrivelse_lang navn from t124arsak order by 2";

                    // The query goes through cJTGetDataLists.ReplaceSQLText before running. The
                    // PERSON and PARAMS queries are run without this step.
                    s_sql = cJTGetDataLists.ReplaceSQLText(conn, s_sql, null, null, null, null);
                    s_ret = conn.GetDataSet(ds_ref, "t124arsak", s_sql);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    // Update fetch info
                    s_sql = "update t269ws_batchjobs set fetchstatus = 'J' where tekstid = 'ARSAK' and brukerid = '" + cStartData.JTUser.ToUpper() + "'" +
                        " and fetchid = '" + s_fetchid + "' and fetchtype = 'Codes' and fetchstatus = 'N'";
                    // Marking the group 'J' makes the next call skip it and move on to the next
                    // group.
                    int i_ant2 = 0;

                    conn.NewNonQueryCommand(s_sql);
                    s_ret = conn.ExecuteNonQuerySQL(ref i_ant2);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    b_exec = false;
                }

                drs = null;
                drs = dsILst.Tables[0].Select("tekstid = 'PERSON'");
                if (b_exec)
                {
                    if (drs.Length == 0 || drs[0]["fetchstatus"].ToString() == "N")
                    {
                        // Get people
                        s_sql = "select person_t from t146person where status is null or status in ('A') order by 1";

                        // Only people whose status is null or 'A' are sent, sorted by name.
                        s_ret = conn.GetDataSet(ds_ref, "t146person", s_sql);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        // Update fetch info
                        s_sql = "update t269ws_batchjobs set fetchstatus = 'J' where tekstid = 'PERSON' and brukerid = '" + cStartData.JTUser.ToUpper() + "'" +
                            " and fetchid = '" + s_fetchid + "' and fetchtype = 'Codes' and fetchstatus = 'N'";
                        int i_ant2 = 0;

                        conn.NewNonQueryCommand(s_sql);
                        s_ret = conn.ExecuteNonQuerySQL(ref i_ant2);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        b_exec = false;
                    }
                }

                drs = null;
                drs = dsILst.Tables[0].Select("tekstid = 'AVD'");
                if (b_exec)
                {
                    if (drs.Length == 0 || drs[0]["fetchstatus"].ToString() == "N")
                    {
                        // Get departments
                        s_sql = "select jobbkat_k kode, beskrivelse_lang navn from t23jobb_kategori where valid_departments and status in ('A') order by 2";

                        // The result goes to the t23jobb_kategori table of ds_ref, with columns
                        // aliased kode and navn like the other code groups.
                        s_sql = cJTGetDataLists.ReplaceSQLText(conn, s_sql, null, null, null, null);
                        s_ret = conn.GetDataSet(ds_ref, "t23jobb_kategori", s_sql);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        // Update fetch info
                        s_sql = "update t269ws_batchjobs set fetchstatus = 'J' where tekstid = 'AVD' and brukerid = '" + cStartData.JTUser.ToUpper() + "'" +
                            " and fetchid = '" + s_fetchid + "' and fetchtype = 'Codes' and fetchstatus = 'N'";
                        int i_ant2 = 0;

                        conn.NewNonQueryCommand(s_sql);
                        s_ret = conn.ExecuteNonQuerySQL(ref i_ant2);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        b_exec = false;
                    }
                }

                drs = null;
                drs = dsILst.Tables[0].Select("tekstid = 'FEILMODE'");
                if (b_exec)
                {
                    if (drs.Length == 0 || drs[0]["fetchstatus"].ToString() == "N")
                    {
                        // Get feilmode
                        s_sql = "select kode kode, beskrivelse_lang navn from t116feilmode order by 2";

                        s_sql = cJTGetDataLists.ReplaceSQLText(conn, s_sql, null, null, null, null);
                        s_ret = conn.GetDataSet(ds_ref, "t116feilmode", s_sql);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        // Update fetch info
                        s_sql = "update t269ws_batchjobs set fetchstatus = 'J' where tekstid = 'FEILMODE' and brukerid = '" +
                            cStartData.JTUser.ToUpper() + "'" +
                            " and fetchid = '" + s_fetchid + "' and fetchtype = 'Codes' and fetchstatus = 'N'";
                        int i_ant2 = 0;

                        conn.NewNonQueryCommand(s_sql);
                        s_ret = conn.ExecuteNonQuerySQL(ref i_ant2);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        b_exec = false;
                    }
                }

                drs = null;
                drs = dsILst.Tables[0].Select("tekstid = 'FEILARSAK'");
                if (b_exec)
                {
                    if (drs.Length == 0 || drs[0]["fetchstatus"].ToString() == "N")
                    {
                        // Get feilårsak
                        s_sql = "select kode kode, beskrivelse_lang navn from t117feilaarsak order by 2";

                        s_sql = cJTGetDataLists.ReplaceSQLText(conn, s_sql, null, null, null, null);
                        s_ret = conn.GetDataSet(ds_ref, "t117feilaarsak", s_sql);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        // Update fetch info
                        s_sql = "update t269ws_batchjobs set fetchstatus = 'J' where tekstid = 'FEILARSAK' and brukerid = '" +
                            cStartData.JTUser.ToUpper() + "'" +
                            " and fetchid = '" + s_fetchid + "' and fetchtype = 'Codes' and fetchstatus = 'N'";
                        int i_ant2 = 0;

                        conn.NewNonQueryCommand(s_sql);
                        s_ret = conn.ExecuteNonQuerySQL(ref i_ant2);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        b_exec = false;
                    }
                }

                drs = null;
                drs = dsILst.Tables[0].Select("tekstid = 'FEILDET'");
                if (b_exec)
                {
                    if (drs.Length == 0 || drs[0]["fetchstatus"].ToString() == "N")
                    {
                        // Get feildet
                        s_sql = "select kode kode, beskrivelse_lang navn from t118feildeteksjon order by 2";

                        s_sql = cJTGetDataLists.ReplaceSQLText(conn, s_sql, null, null, null, null);
                        s_ret = conn.GetDataSet(ds_ref, "t118feildeteksjon", s_sql);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        // Update fetch info
                        s_sql = "update t269ws_batchjobs set fetchstatus = 'J' where tekstid = 'FEILDET' and brukerid = '" +
                            cStartData.JTUser.ToUpper() + "'" +
                            " and fetchid = '" + s_fetchid + "' and fetchtype = 'Codes' and fetchstatus = 'N'";
                        int i_ant2 = 0;

                        conn.NewNonQueryCommand(s_sql);
                        s_ret = conn.ExecuteNonQuerySQL(ref i_ant2);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        b_exec = false;
                    }
                }

                drs = null;
                drs = dsILst.Tables[0].Select("tekstid = 'TEKSTER'");
                if (b_exec)
                {
                    if (drs.Length == 0 || drs[0]["fetchstatus"].ToString() == "N")
                    {
                        // Get text codes that the client needs
                        s_sql = "select kode kode, tekst_lang tekst from programtekster where kode like 'MOB_%' order by 2";

                        // In SQL LIKE the underscore matches any single character, so 'MOB_%'
                        // matches any code that starts with "MOB" and has at least one more
                        // character.
                        s_sql = cJTGetDataLists.ReplaceSQLText(conn, s_sql, null, null, null, null);
                        s_ret = conn.GetDataSet(ds_ref, "programtekster", s_sql);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        // Update fetch info
                        s_sql = "update t269ws_batchjobs set fetchstatus = 'J' where tekstid = 'TEKSTER' and brukerid = '" +
                            cStartData.JTUser.ToUpper() + "'" +
                            " and fetchid = '" + s_fetchid + "' and fetchtype = 'Codes' and fetchstatus = 'N'";
                        int i_ant2 = 0;

                        conn.NewNonQueryCommand(s_sql);
                        s_ret = conn.ExecuteNonQuerySQL(ref i_ant2);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        b_exec = false;
                    }
                }

                drs = null;
                drs = dsILst.Tables[0].Select("tekstid = 'PARAMS'");
                if (b_exec)
                {
                    if (drs.Length == 0 || drs[0]["fetchstatus"].ToString() == "N")
                    {
                        // Get params codes
                        s_sql = "select parametername, parametervalue from jtparameters where parametername like 'MOB_%' order by 1";
                        // Only parameters matching the same 'MOB_%' pattern are sent, as
                        // name/value pairs.
                        s_ret = conn.GetDataSet(ds_ref, "jtparameters", s_sql);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        // Update fetch info
                        s_sql = "update t269ws_batchjobs set fetchstatus = 'J' where tekstid = 'PARAMS' and brukerid = '" +
                            cStartData.JTUser.ToUpper() + "'" +
                            " and fetchid = '" + s_fetchid + "' and fetchtype = 'Codes' and fetchstatus = 'N'";
                        int i_ant2 = 0;

                        conn.NewNonQueryCommand(s_sql);
                        s_ret = conn.ExecuteNonQuerySQL(ref i_ant2);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        b_exec = false;
                    }
                }

                drs = null;
                drs = dsILst.Tables[0].Select("tekstid = 'SPORRINGER'");
                if (b_exec)
                {
                    if (drs.Length == 0 || drs[0]["fetchstatus"].ToString() == "N")
                    {
                        // Get user queries with 700-series
                        s_sql = "select indeks indeks, navn_lang navn from brukersporringer where indeks > 700 and indeks < 800 order by 2";

                        // Indexes strictly between 700 and 800 are listed, that is 701 to 799, in
                        // a table named workorderlists.
                        s_sql = cJTGetDataLists.ReplaceSQLText(conn, s_sql, null, null, null, null);
                        s_ret = conn.GetDataSet(ds_ref, "workorderlists", s_sql);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        // Update fetch info
                        s_sql = "update t269ws_batchjobs set fetchstatus = 'J' where tekstid = 'SPORRINGER' and " +
                            "brukerid = '" + cStartData.JTUser.ToUpper() + "'" +
                            " and fetchid = '" + s_fetchid + "' and fetchtype = 'Codes' and fetchstatus = 'N'";
                        int i_ant2 = 0;

                        conn.NewNonQueryCommand(s_sql);
                        s_ret = conn.ExecuteNonQuerySQL(ref i_ant2);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        b_exec = false;
                    }
                }

                drs = null;
                drs = dsILst.Tables[0].Select("tekstid = 'UTSTYR'");
                if (b_exec)
                {
                    if (drs.Length == 0 || drs[0]["fetchstatus"].ToString() == "N")
                    {
                        // The UTSTYR batch row's objectid holds the resume point. It is 0 from the
                        // initial insert and is updated below whenever a call stops at the cap.
                        string s_start = "";
                        if (drs.Length != 0) s_start = drs[0]["objectid"].ToString();
                        int i_ant = 0;

                        // Get equipment list (valid for "U" rights) - ordered by last inserted first (objid)
                        s_sql = "select parametervalue from jtparameters where parametername = 'MaxUtsWorkOrders'";
                        int i_max = 0;
                        string s_par = "";
                        // MaxUtsWorkOrders caps the rows sent per call. Empty text, "NOTVALID" or
                        // non-numeric text gives -1, which means no cap.
                        s_ret = conn.GetText(s_sql, ref s_par);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        if (s_par.Length > 0 && s_par != "NOTVALID")
                        {
                            try
                            {
                                i_max = Convert.ToInt32(s_par);
                            }
                            catch
                            {
                                i_max = -1;
                            }
                        }
                        else
                        {
                            i_max = -1;
                        }

                        // The equipment list is limited by the area codes and objects the user may
                        // access with "U" rights.
                        string s_req = cStartData.ValidAreaCodes("U");    // Validate for create rights
                        string s_req2 = cStartData.ValidObjects("U");

                        string s_where = "";
                        // When both filters exist they are combined with OR, so an item passes if
                        // either filter allows it.
                        if (s_req2 != "" && s_req.Length > 0)
                        {
                            s_where = "((" + s_req + ") or (" + s_req2 + ")) ";
                        }
                        else if (s_req.Length > 0)
                        {
                            s_where = "(" + s_req + ") ";
                        }
                        else if (s_req2 != "")
                        {
                            s_where = "(" + s_req2 + ") ";
                        }


                        if (s_where.Length > 0 && s_where != "1 = 1")
                        {
                            s_where = " where " + s_where;
                        }
                        else
                        {
                            s_where = "";
                        }

                        // The resume bound is inclusive. If the previous call stopped at objid
                        // 5120, this query adds "objid <= 5120", so row 5120 is sent first this
                        // time.
                        if (s_start.Length > 0 && s_start != "0")
                        {
                            if (s_where.Length == 0)
                            {
                                s_where += " where objid ";
                            }
                            else
                            {
                                s_where += " and objid ";
                            }
                            
                            s_where += "<= " + s_start;
                        }

                        DataSet ds = new DataSet();
                        // Rows are read newest first by descending objid, which is why a
                        // lower-or-equal bound continues where the last call stopped.
                        s_sql = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, " +
                            "navn, nivaa, kategori, objid, parent_objid from utstyr" + s_where + " order by objid desc";
                        s_ret = conn.GetDataSet(ds, "utstyr", s_sql);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        // This query creates the utstyr table in ds_ref with the column layout,
                        // and it also includes any row whose objid is 0.
                        s_ret = conn.GetDataSet(ds_ref, "utstyr", "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, " +
                            "navn, nivaa, kategori, objid, parent_objid from utstyr where objid = 0");
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        string s_cont = "J";
                        // With i_max 1000 and 2500 matching rows: the first call copies 1000 rows
                        // and records the objid of the 1001st row, keeping status 'N'. The second
                        // call copies the next 1000. The third copies the last 500, and its status
                        // becomes 'J'.
                        foreach (DataRow dr in ds.Tables["utstyr"].Rows)
                        {
                            if (i_max < 0 || i_ant < i_max)
                            {
                                DataRow dr_new = ds_ref.Tables["utstyr"].NewRow();
                                foreach (DataColumn dc in ds_ref.Tables["utstyr"].Columns)
                                {
                                    // Values are copied by column name, so only the columns of the
                                    // ds_ref table are transferred.
                                    dr_new[dc.ColumnName] = dr[dc.ColumnName];
                                }
                                ds_ref.Tables["utstyr"].Rows.Add(dr_new);
                            }
                            else
                            {
                                // The first row past the cap is not sent. Its objid becomes the
                                // stored resume point, and s_cont "N" keeps the group pending.
                                s_start = dr["objid"].ToString();
                                s_cont = "N";
                                break;
                            }

                            i_ant += 1;
                        }

                        // Update fetch info
                        s_sql = "update t269ws_batchjobs set fetchstatus = '" + s_cont + "', objectid = " + s_start + " where tekstid = 'UTSTYR' and " +
                            "brukerid = '" + cStartData.JTUser.ToUpper() + "'" +
                            " and fetchid = '" + s_fetchid + "' and fetchtype = 'Codes' and fetchstatus = 'N'";
                        int i_ant2 = 0;

                        conn.NewNonQueryCommand(s_sql);
                        s_ret = conn.ExecuteNonQuerySQL(ref i_ant2);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        // b_finished becomes true only when this call sent every remaining
                        // equipment row. A capped call leaves the caller's value unchanged.
                        if (i_ant == ds.Tables["utstyr"].Rows.Count) b_finished = true;

                        b_exec = false;
                    }
                }

                // When no group was pending at all, b_finished is set so the client knows the code
                // download is complete.
                if (b_exec)
                {
                    b_finished = true;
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
        }

        #endregion Batch execution client side

        #endregion Wrappers towards mobile clients
    }
}
