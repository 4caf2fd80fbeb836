/*
 * Saves inserted, modified and deleted condition reading rows held in the five
 * t161tilstander_verdi table variants of a DataSet, and prepares the commands and in-memory schema
 * for t246js_tilstander. The public save methods walk the variants in a fixed order and hand each
 * table to SaveNewJobCond or SaveUpdatedJobCond. Those first run SetEquipAndCondID on every row to
 * settle its equipment and condition, creating and saving conditions when needed, and then fill
 * values and read dates and write last values to the condition. Each batch call on the shared
 * activeconn follows the matching Set_*Command call that prepares its command. After a batch
 * succeeds, job plans linked to each touched condition are regenerated, and failures come back as
 * message strings, with "OK" meaning success.
 */
using System;
using System.Data;
using System.Collections;
using System.Globalization;

using CommonLibraries.DatabaseManager;

using FDVLib;
using JobPlanGeneration.Controller;

namespace FDVSQL
{
    public partial class cRelTables : IDisposable
    {
        #region Private Methods

        /// <summary>
        /// Normalises an id to a plain invariant-culture integer literal before it is concatenated
        /// into SQL text. For example, "0042" becomes "42", while text that is not an integer, such
        /// as "" or "12a", makes Convert throw instead of reaching the query. Callers rely on their
        /// own catch blocks for that exception.
        /// </summary>
        private static string ToIdLiteral(object value)
        {
            return Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Regenerates job plans after a reading of a condition is saved. It looks up every
        /// t246js_tilstander link for the condition with styring 'J' and passes each linked
        /// js_objectid to GenerateJobPlanJS on the same connection. Errors, including an empty or
        /// non-numeric condition id rejected by ToIdLiteral, are caught and dropped, so a failed
        /// regeneration never changes the result of the save that called it.
        /// </summary>
        private void GenerateJobsFromReading(string s_cond)
        {
            try
            {
                DataSet ds = new DataSet();

                //first check if condtion is connected to any jobeplans
                activeconn.GetDataSet(ds, "t246js_tilstander", "select js_objectid from t246js_tilstander where tilst_objectid = " + ToIdLiteral(s_cond) +
                    " and styring = 'J'");
                // A query that leaves the table absent and a query that returns zero rows both
                // mean no plan is generated.
                if (ds.Tables["t246js_tilstander"] != null)
                {
                    if (ds.Tables["t246js_tilstander"].Rows.Count > 0)
                    {
                        foreach (DataRow r in ds.Tables["t246js_tilstander"].Rows)
                        {
                            // Generation runs once per returned link row; an exception from one
                            // plan leaves the loop, so the remaining plans are skipped.
                            JobPlanGenerationController.GenerateJobPlanJS(activeconn, r["js_objectid"].ToString());
                        }
                    }
                }

            }
            catch (DatabaseException dbe)
            {
                string st = dbe.DatabaseMessage;
            }
            catch (Exception e)
            {
                string st = e.Message;
            }
        }
    
        /// <summary>
        /// Reads the equipment row for the given id from utstyr, with the id passed through
        /// ToIdLiteral, as the source of the k1 to k10 code columns on d_row. An id that is not an
        /// integer throws out of here. Both callers sit inside SetEquipAndCondID's try, so that
        /// exception surfaces as its returned message.
        /// </summary>
        private void SetObjectCodes(DataRow d_row,string uts)
        {
            System.Data.DataTable dt = null;
            string s_val = "";
            dt = FDVLib.HelpClasses.GetDataTable("select * from utstyr where objid = " + ToIdLiteral(uts));
            s_val = "OBJ"; 
            // A null table or an empty result leaves d_row untouched.
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    DataRow r = dt.Rows[0];
                    if (s_val == "U")
                    {
                        d_row["k1"] = r["k1"];
                        d_row["k2"] = r["k2"];
                        d_row["k3"] = r["k3"];
                        d_row["k4"] = r["k4"];
                        d_row["k5"] = r["k5"];
                        d_row["k6"] = r["k6"];
                        d_row["k7"] = r["k7"];
                        d_row["k8"] = r["k8"];
                        d_row["k9"] = r["k9"];
                        d_row["k10"] = r["k10"];
                    }
                }
            }
        }

        /// <summary>
        /// Makes a reading row point at a valid equipment and condition before it is saved, and
        /// returns "OK" or a user-facing message instead of throwing. It first reconciles
        /// uts_objectid with the equipment derived from the row's codes. Then, if no condition id
        /// is set, it resolves one from tilst_objectid_tekst or creates a new condition, and writes
        /// the result back to the row. s_objid is used only as the job id for the job-equipment
        /// fallback on tables whose name ends in "_t". Conditions created here are saved at once,
        /// before the row itself.
        /// </summary>
        private string SetEquipAndCondID(DataRow d_row,string s_objid)
        {
            string s_ret = "OK";
            try
            {
                string s_val;
                // When both the id and its text are filled but differ, the text wins: clearing the
                // id makes the resolution below rebuild it from the text. For example, id 10 with
                // text "12" ends up resolved from 12.
                if (d_row["tilst_objectid"].ToString().Length>0 && d_row["tilst_objectid_tekst"].ToString().Length>0)
                {
                    if (d_row["tilst_objectid"].ToString() != d_row["tilst_objectid_tekst"].ToString())
                        d_row["tilst_objectid"] = System.DBNull.Value;
                }
                string s_uts = d_row["uts_objectid"].ToString();
                // This is the equipment derived from the row's code columns. It is compared as a
                // string with the stored id to see whether the codes now point elsewhere.
                string s_newuts = FDVSQL.cCommonSQL.GetEquipmentObjidFromCodes(activeconn,d_row);
                if (s_uts != s_newuts)
                {
                    // Codes that map to real equipment replace the stored id, and the condition is
                    // cleared so that it is resolved again for the new equipment; an empty value
                    // or "0" counts as no match.
                    if (s_newuts.Length > 0 && s_newuts != "0")
                    {
                        d_row["uts_objectid"] = s_newuts;
                        d_row["tilst_objectid"] = System.DBNull.Value;
                    }
                    else if (s_uts.Length > 0 && s_uts != "0")
                    {
                        // The codes matched nothing but an equipment id is stored, so the stored
                        // equipment is kept and handed to SetObjectCodes.
                        SetObjectCodes(d_row, s_uts);
                    }
                }
                // Everything below runs only when no condition id is set, either from the start or
                // because the steps above cleared it. A row whose id survived returns "OK"
                // unchanged.
                if (d_row["tilst_objectid"].ToString().Length == 0)
                {
                    // equiprel_fetched is cleared whenever the condition is resolved again.
                    d_row["equiprel_fetched"] = System.DBNull.Value;
                    s_val = d_row["uts_objectid"].ToString();
                    if (s_val.Length == 0)
                    {
                        // With no stored equipment, the codes are tried again. For tables whose
                        // name ends in "_t", such as t161tilstander_verdi_t, there is a further
                        // fallback to the equipment of job s_objid. The result, possibly empty, is
                        // stored on the row.
                        s_val = FDVSQL.cCommonSQL.GetEquipmentObjidFromCodes(activeconn, d_row);

                        if (d_row.Table.TableName.ToLower().EndsWith("_t"))
                        {
                            if (s_val == "0" || s_val.Length == 0)
                            {
                                //try to get jobequipment
                                s_val = FDVSQL.cCommonSQL.GetJobEquipmentId(activeconn, s_objid);
                            }
                        }
                        d_row["uts_objectid"] = s_val;
                    }
                    // Missing equipment is an error only for "_t" tables. Every other table
                    // proceeds with equipment "0", which conditions created below then receive as
                    // uts_objectid.
                    if (s_val == "0" || s_val.Length == 0)
                    {
                        if (d_row.Table.TableName.ToLower().EndsWith("_t"))
                        {
                            throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("NOTVALIDEQ"));
                        }
                        else
                            s_val = "0";
                    }
                    else
                    {
                        SetObjectCodes(d_row, s_val);
                    }
                    // b_new becomes true once a condition id has been found or created from the
                    // text. If it stays false, the branch at the end creates a fresh condition
                    // from the description instead.
                    bool b_new = false;
                    if (d_row["tilst_objectid"].ToString().Length == 0 && d_row["tilst_objectid_tekst"].ToString().Length > 0)
                    {
                        Int32 i_newid = 0;
                        object i_condid = 0;
                        bool b_valid = true;
                        try
                        {
                            // Text that is not an Int32, such as "abc" or a number beyond Int32
                            // range, is not an error here: b_valid goes false and the row falls
                            // through to the description branch.
                            i_newid = Convert.ToInt32(d_row["tilst_objectid_tekst"]);
                        }
                        catch
                        {
                            b_valid = false;
                        }
                        if (b_valid)
                        {
                            // A negative number is loaded as an existing condition id, and if no
                            // such condition exists NOTVALIDCOND is thrown.
                            if (i_newid < 0)
                            {
                                cCondition c_cond = new cCondition(activeconn, i_newid.ToString());
                                if (c_cond.DSObject.Tables["t160tilstander"].Rows.Count > 0)
                                {
                                    // If that condition belongs to other equipment, its paramnr is
                                    // used to find the matching condition on this row's equipment.
                                    // For example, condition -20 with paramnr 3 on a row with
                                    // equipment 9 takes the condition that GetCondFromEqPar finds
                                    // for equipment 9 and parameter 3. If none is found, i_newid
                                    // becomes 3 and is used below. An empty paramnr makes Convert
                                    // throw, and that is returned as the message.
                                    if (c_cond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"].ToString() != s_val)
                                    {
                                        string s_para = c_cond.DSObject.Tables["t160tilstander"].Rows[0]["paramnr"].ToString();
                                        string s_tilst = cCondition.GetCondFromEqPar(activeconn, s_val, s_para);
                                        if (s_tilst.Length > 0)
                                        {
                                            i_newid = Convert.ToInt32(s_tilst);
                                            b_new = true;
                                        }
                                        else
                                        {
                                            i_newid = Convert.ToInt32(s_para);
                                        }
                                    }
                                }
                                else
                                {
                                    throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("NOTVALIDCOND"));
                                }
                            }
                            // Non-negative numbers, whether typed directly or taken from paramnr,
                            // are passed to NewObject to create a new condition for this
                            // equipment. Negative values and ids found above are used directly as
                            // the row's condition. For example, text "12" on equipment 500 creates
                            // and saves a condition from 12 with uts_objectid 500, and the row
                            // takes its objectid.
                            if (!b_new && i_newid >= 0)
                            {


                                cCondition c_cond = new cCondition(activeconn);
                                c_cond.DetailsUsed = false;
                                c_cond.NewObject(i_newid.ToString(), "", null);
                                c_cond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = s_val;

                                // The new condition's paramnr is copied back only when it is set,
                                // so an existing value on the row is not blanked.
                                if (c_cond.DSObject.Tables["t160tilstander"].Rows[0]["paramnr"].ToString().Length > 0)
                                {
                                    d_row["paramnr"] = c_cond.DSObject.Tables["t160tilstander"].Rows[0]["paramnr"];
                                }

                                // A failed save aborts the row with that message; the objectid is
                                // read from the condition row after the save.
                                s_ret = c_cond.Save();
                                if (s_ret != "OK")
                                    throw new DatabaseException(s_ret);

                                i_condid = c_cond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"];
                                b_new = true;
                            }
                            else
                            {
                                i_condid = i_newid;
                                b_new = true;
                            }
                        }
                        // Both the id and its text get the resolved id, so the mismatch check at
                        // the top finds them equal on a later call.
                        if (b_new)
                        {
                            d_row["tilst_objectid"] = i_condid;
                            d_row["tilst_objectid_tekst"] = i_condid.ToString();
                        }
                    }
                    // This branch is reached when there is no text or the text failed to parse. A
                    // description is then required, and a new condition is built with
                    // NewObject("-3") carrying this row's equipment and description.
                    if (!b_new)
                    {
                        if (d_row["beskrivelse"].ToString().Length == 0)
                        {
                            throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("MISSINGDESCCOND")); 
                        }
                        cCondition c_cond = new cCondition(activeconn);
                        c_cond.DetailsUsed = false;
                        c_cond.NewObject("-3", "", null);
                        c_cond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = s_val;
                        c_cond.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"] = d_row["beskrivelse"];

                        s_ret = c_cond.Save();
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        // Only tilst_objectid is set here; tilst_objectid_tekst keeps whatever it
                        // held.
                        d_row["tilst_objectid"] = cFunctions.ObjectIdToString(c_cond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"]);

                    }
                }
            }
            catch (DatabaseException dbe)
            {
                // Every failure, raised here or in the condition saves, is returned as text;
                // conditions saved before the failure remain saved.
                s_ret = dbe.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_ret = e.Message;
            }
            return s_ret;
        }

        /// <summary>
        /// Saves the Modified rows of one reading table. For each such row it resolves equipment
        /// and condition, converts the edited value text, fills in the read date from d_jobdate and
        /// records the reading in the condition's last values. It then runs the table's batch
        /// update and finally regenerates job plans for each condition it touched. Rows in other
        /// states are skipped. The first failure stops the loop and is returned as text, and
        /// per-row writes made before it are already in the database.
        /// </summary>
        private string SaveUpdatedJobCond(ref DataTable dt_resjob,DateTime d_jobdate)
        {
            DataRow d_row;
            string s_ret;
            try
            {
                tempadded t_item;
                ArrayList a_cond = new ArrayList();
                for (int i = 0;i<dt_resjob.Rows.Count;i++)
                {
                    d_row = dt_resjob.Rows[i];
                    if (d_row.RowState == DataRowState.Modified)
                    {
                        // The row's own uts_objectid is passed as s_objid, so the "_t"
                        // job-equipment fallback receives that value.
                        s_ret = SetEquipAndCondID(d_row, d_row["uts_objectid"].ToString());
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        // Each modified row records its condition so that job plans are
                        // regenerated after the batch update, once per row even when several rows
                        // share a condition.
                        t_item = new tempadded();
                        t_item.Tilst = cFunctions.ObjectIdToString(d_row["tilst_objectid"]);
                        t_item.Verdi = d_row["verdinr"].ToString();
                        a_cond.Add(t_item);
                        
                        // Only value text changed since load is converted. Comparing with verdi as
                        // well skips text that already equals the stored value. For example,
                        // original "5", new "7" and verdi 5 is converted, while text edited to
                        // match verdi is not.
                        if (d_row["verdi_string"].ToString() != d_row["verdi_string",DataRowVersion.Original].ToString())
                        {

                            if (d_row["verdi_string"].ToString() != d_row["verdi"].ToString())
                            {
                                // Emptied text clears the numeric value.
                                if (d_row["verdi_string"].ToString().Length == 0)
                                    d_row["verdi"] = System.DBNull.Value;
                                else
                                {
                                    // For conditions of type "C" the text goes to verdi_tekst, and
                                    // only if that column is still empty. Other types store the
                                    // text in verdi; a text the column cannot take raises
                                    // INVALIDNUMBER with the offending text.
                                    if (cCondition.GetCondType(activeconn,d_row["tilst_objectid"].ToString()) == "C")
                                    {
                                        if (d_row["verdi_string"].ToString().Length > 0 &&
                                        d_row["verdi_tekst"].ToString().Length == 0)
                                            d_row["verdi_tekst"] = d_row["verdi_string"];
                                    }
                                    else
                                    {
                                        try
                                        {
                                            d_row["verdi"] = d_row["verdi_string"];
                                        }
                                        catch (Exception)
                                        {
                                            throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("INVALIDNUMBER") + " : " +
                                                d_row["verdi_string"].ToString());
                                        }
                                    }
                                }
                                // newvalue mirrors verdi only when the text was converted in this
                                // pass.
                                d_row["newvalue"] = d_row["verdi"];
                            }
                        }
                        // A row with any value (numeric, text or x, y or z) but no read date gets
                        // the job date.
                        if (d_row["verdi"].ToString().Length > 0 ||
                            d_row["verdi_tekst"].ToString().Length > 0 || 
                            d_row["x_verdi"].ToString().Length > 0 ||
                            d_row["y_verdi"].ToString().Length > 0 ||
                            d_row["z_verdi"].ToString().Length > 0)
                        {
                            if (d_row["avlest_dato"].ToString().Length == 0)
                                d_row["avlest_dato"] = d_jobdate;
                        }
                        if (d_row["verdi"].ToString().Length > 0 ||
                            d_row["verdi_tekst"].ToString().Length > 0 ||
                            d_row["x_verdi"].ToString().Length > 0 ||
                            d_row["y_verdi"].ToString().Length > 0 ||
                            d_row["z_verdi"].ToString().Length > 0)
                        {
                            // Because the date was filled in just above, this branch runs for
                            // every row that has a value. The reading goes to the condition's last
                            // values, and the current user is stamped as the reader.
                            if (d_row["avlest_dato"].ToString().Length > 0)
                            {
                                UpdateLastValueField(d_row["tilst_objectid"].ToString(), d_row["verdinr"].ToString(),
                                    d_row["verdi"].ToString(),
                                    d_row["x_verdi"].ToString(), d_row["y_verdi"].ToString(), 
                                    d_row["z_verdi"].ToString(), Convert.ToDateTime(d_row["avlest_dato"]));
                                d_row["avlest_av"] = FDVLib.cStartData.JTUser;
                            }
                        }
                    }
                    // For the _s table only, an edited description is written directly to the
                    // condition in t160tilstander, with quotes doubled and the id normalised by
                    // ToIdLiteral. The row is still Modified here because the batch update has not
                    // run yet.
                    if (dt_resjob.TableName == "t161tilstander_verdi_s" && 
                        d_row.RowState==DataRowState.Modified && 
                        d_row["beskrivelse"].ToString() != d_row["beskrivelse",DataRowVersion.Original].ToString())
                    {
                        string selstr = "update t160tilstander set beskrivelse = '" + d_row["beskrivelse"].ToString().Replace("'", "''") + 
                            "' where objectid = " + ToIdLiteral(d_row["tilst_objectid"]);
                        int i_rows = -1;
                        activeconn.NewUpdateCommand(selstr);
                        s_ret = activeconn.ExecuteUpdateSQL(ref i_rows);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);
                    }

                }
                // The update command is prepared on activeconn immediately before UpdateTable
                // processes the whole table.
                Set_t161tilstander_verdi_UpdateCommand();
                s_ret = activeconn.UpdateTable(dt_resjob);
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                // Job plans are regenerated only after the batch update has returned "OK";
                // failures inside GenerateJobsFromReading do not change s_ret.
                for (int i = 0; i < a_cond.Count; i++)
                {
                    GenerateJobsFromReading(((tempadded)a_cond[i]).Tilst);
                }

            }
            catch (DatabaseException dbe)
            {
                s_ret = dbe.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_ret = e.Message;
            }
            return s_ret;
        }
        /// <summary>
        /// Saves the Added rows of one reading table for job s_objid. For each row it resolves
        /// equipment and condition, fills in the job id, allocates a verdinr, gives the condition
        /// the row's equipment when it has none, and converts the value text. It also sets the read
        /// date and last values. The table is then inserted in one batch, after which aksjon_tekst
        /// is transferred for each new row and job plans are regenerated for its condition. Rows in
        /// other states are skipped, and errors are returned as text.
        /// </summary>
        private string SaveNewJobCond(ref DataTable dt_resjob, string s_objid, DateTime d_jobdate)
        {
            DataRow d_row;
            string s_ret = "OK";

            try
            {
                tempadded t_item;
                ArrayList a_cond = new ArrayList();
                Hashtable h_verdi = new Hashtable();
                int i_max = 0;
                for (int i = 0; i < dt_resjob.Rows.Count; i++)
                {
                    d_row = dt_resjob.Rows[i];
                    if (d_row.RowState == DataRowState.Added)
                    {
                        s_ret = SetEquipAndCondID(d_row, s_objid);
                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);

                        // A job id already on the row is kept; s_objid only fills blanks, and an
                        // empty s_objid leaves the column empty.
                        if (d_row["job_objectid"].ToString().Length == 0 && s_objid.Length>0)
                            d_row["job_objectid"] = s_objid;


                        // verdinr is numbered per condition within this call. The first row for a
                        // condition asks GetNextVerdinr, and later rows add one to the last number
                        // handed out, because rows not yet inserted are not seen by that query.
                        // For example, a next number of 5 and three new rows for condition 42 give
                        // 5, 6 and 7.
                        if (h_verdi.ContainsKey(cFunctions.ObjectIdToString(d_row["tilst_objectid"])))
                        {
                            h_verdi[cFunctions.ObjectIdToString(d_row["tilst_objectid"])] = 
                                Convert.ToInt32(h_verdi[cFunctions.ObjectIdToString(d_row["tilst_objectid"])])+1;
                            i_max = Convert.ToInt32(h_verdi[cFunctions.ObjectIdToString(d_row["tilst_objectid"])]);
                        }
                        else
                        {
                            i_max = cCondition.GetNextVerdinr(activeconn, cFunctions.ObjectIdToString(d_row["tilst_objectid"]));
                            h_verdi.Add(cFunctions.ObjectIdToString(d_row["tilst_objectid"]), i_max);
                        }
                        d_row["verdinr"] = i_max;
                        // The action text format is set to rtf, the same format the aksjon_tekst
                        // transfer after the insert uses.
                        d_row["aksjon_tekst_format"] = "rtf";
                        d_row.EndEdit();
                        t_item = new tempadded();
                        t_item.Tilst = cFunctions.ObjectIdToString(d_row["tilst_objectid"]);
                        t_item.Verdi = d_row["verdinr"].ToString();
                        a_cond.Add(t_item);
                        // A condition without equipment adopts this row's equipment. Its paramnr
                        // selects which table of the loaded condition holds the row to change: -4
                        // to -8 each map to one suffixed t160tilstander table, and any other value
                        // maps to t160tilstander itself.
                        if (cCondition.GetEquipId(activeconn, cFunctions.ObjectIdToString(d_row["tilst_objectid"])).Length==0 && 
                            d_row["uts_objectid"].ToString().Length>0)
                        {
                            //update equipment in condition
                            Int32 i_para = 0;
                            string s_table = "t160tilstander";
                            s_ret = activeconn.GetInteger("select paramnr from t160tilstander where objectid = " + 
                                ToIdLiteral(cFunctions.ObjectIdToString(d_row["tilst_objectid"])), ref i_para);
                            if (s_ret != "OK")
                                throw new DatabaseException(s_ret);

                            if (i_para == -4)
                                s_table = "t160tilstander_l";
                            else if (i_para == -5)
                                s_table = "t160tilstander_d";
                            else if (i_para == -6)
                                s_table = "t160tilstander_v";
                            else if (i_para == -7)
                                s_table = "t160tilstander_n";
                            else if (i_para == -8)
                                s_table = "t160tilstander_p";

                            cCondition c_cond = new cCondition(activeconn,cFunctions.ObjectIdToString(d_row["tilst_objectid"]));
                            // Nothing is changed if the chosen table has no row.
                            if (c_cond.DSObject.Tables[s_table].Rows.Count > 0)
                            {
                                c_cond.DSObject.Tables[s_table].Rows[0]["uts_objectid"] = d_row["uts_objectid"];
                                c_cond.Save();
                            }
                        }

                        // This is the same conversion as for updated rows, except that any
                        // non-empty text is converted, because an Added row has no Original
                        // version to compare with.
                        if (d_row["verdi_string"].ToString().Length > 0)
                        {
                            if (cCondition.GetCondType(activeconn, d_row["tilst_objectid"].ToString()) == "C")
                            {
                                if (d_row["verdi_string"].ToString().Length > 0 &&
                                    d_row["verdi_tekst"].ToString().Length == 0)
                                    d_row["verdi_tekst"] = d_row["verdi_string"];
                            }
                            else
                            {
                                try
                                {
                                    d_row["verdi"] = d_row["verdi_string"];
                                }
                                catch (Exception)
                                {
                                    throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("INVALIDNUMBER") + " : " +
                                        d_row["verdi_string"].ToString());
                                }
                            }
                        }
                        // A row with any value but no read date gets the job date, and because of
                        // that the next check holds for every row with a value.
                        if (d_row["verdi"].ToString().Length > 0 ||
                            d_row["verdi_tekst"].ToString().Length > 0 ||
                            d_row["x_verdi"].ToString().Length > 0 ||
                            d_row["y_verdi"].ToString().Length > 0 ||
                            d_row["z_verdi"].ToString().Length > 0)
                        {
                            if (d_row["avlest_dato"].ToString().Length == 0)
                                d_row["avlest_dato"] = d_jobdate;
                        }
                        if (d_row["verdi"].ToString().Length > 0 ||
                            d_row["verdi_tekst"].ToString().Length > 0 ||
                            d_row["x_verdi"].ToString().Length > 0 ||
                            d_row["y_verdi"].ToString().Length > 0 ||
                            d_row["z_verdi"].ToString().Length > 0)
                        {
                            if (d_row["avlest_dato"].ToString().Length > 0)
                            {
                                UpdateLastValueField(d_row["tilst_objectid"].ToString(), d_row["verdinr"].ToString(),
                                    d_row["verdi"].ToString(),
                                    d_row["x_verdi"].ToString(), d_row["y_verdi"].ToString(),
                                    d_row["z_verdi"].ToString(), Convert.ToDateTime(d_row["avlest_dato"]));
                                d_row["avlest_av"] = FDVLib.cStartData.JTUser;
                            }
                        }
                        // newvalue copies verdi for every added row, empty or not.
                        d_row["newvalue"] = d_row["verdi"];
                    }
                }

                // The insert command is prepared just before the batch insert; the condition saves
                // and last-value updates above have already run.
                Set_t161tilstander_verdi_InsertCommand();
                s_ret = activeconn.InsertIntoTable(dt_resjob);
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                string[] files;
                string[] tilst;
                for (int i = 0; i < a_cond.Count; i++)
                {
                    // The transfer is called with the condition id for t160tilstander and with the
                    // condition id plus verdinr for t161tilstander_verdi, both on column
                    // aksjon_tekst in rtf. It runs after InsertIntoTable, when the new rows are in
                    // the table.
                    files = new string[] { ((tempadded)a_cond[i]).Tilst, ((tempadded)a_cond[i]).Verdi };
                    tilst = new string[] { ((tempadded)a_cond[i]).Tilst };
                    s_ret = cDBDoc.TransferOneBLOB(activeconn, tilst, "t160tilstander",
                        "aksjon_tekst", files, "t161tilstander_verdi", "aksjon_tekst", "rtf");
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    // A failed transfer leaves the loop, so later rows get neither their text nor
                    // job plan regeneration.
                    GenerateJobsFromReading(((tempadded)a_cond[i]).Tilst);
                }
            }
            catch (DatabaseException dbe)
            {
                s_ret = dbe.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_ret = e.Message;
            }
            return s_ret;
        }
        /// <summary>
        /// Loads the condition by id, records the reading's verdinr, values and date through
        /// UpdateLastValues, and saves the condition at once, separately from the batch save of the
        /// reading rows.
        /// </summary>
        private void UpdateLastValueField(string s_obj, string s_verdinr, string s_value, string s_Xvalue, string s_Yvalue, string s_Zvalue, DateTime d_date)
        {
            cCondition tilst = new cCondition(activeconn, s_obj);
            tilst.UpdateLastValues(s_obj, s_verdinr, s_value, s_Xvalue, s_Yvalue, s_Zvalue, d_date);
            tilst.Save();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Inserts new reading rows from each t161tilstander_verdi variant present in ds_object, in
        /// the order _m, _e, _t, _s and then the unsuffixed table; absent tables are skipped. The
        /// first failing table stops the rest and its message is returned, and tables saved before
        /// it stay saved.
        /// </summary>
        public string Save_t161tilstander_verdi_insert(ref DataSet ds_object, string s_objid, DateTime d_jobdate)
        {
            string s_ret = "OK";
            
            try
            {
                DataTable dt ;
                dt = ds_object.Tables["t161tilstander_verdi_m"];
                if (dt != null)
                {
                    s_ret = SaveNewJobCond(ref dt, s_objid,d_jobdate);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }
                dt = ds_object.Tables["t161tilstander_verdi_e"];
                if (dt != null)
                {
                    s_ret = SaveNewJobCond(ref dt, s_objid, d_jobdate);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }
                dt = ds_object.Tables["t161tilstander_verdi_t"];
                if (dt != null)
                {
                    s_ret = SaveNewJobCond(ref dt, s_objid, d_jobdate);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }

                dt = ds_object.Tables["t161tilstander_verdi_s"];
                if (dt != null)
                {
                    s_ret = SaveNewJobCond(ref dt, s_objid, d_jobdate);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }

                dt = ds_object.Tables["t161tilstander_verdi"];
                if (dt != null)
                {
                    s_ret = SaveNewJobCond(ref dt, s_objid, d_jobdate);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }
                
            }
            catch (DatabaseException dbe)
            {
                s_ret = dbe.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_ret = e.Message;
            }
            return s_ret;

        }


        /// <summary>
        /// Walks the same five variants in the same order for modified rows. No job id is available
        /// here, so each row's own uts_objectid is passed to SetEquipAndCondID as s_objid.
        /// </summary>
        public string Save_t161tilstander_verdi_update(ref DataSet ds_object, DateTime d_jobdate)
        {
            string s_ret = "OK";

            try
            {
                DataTable dt = ds_object.Tables["t161tilstander_verdi_m"];
                if (dt != null)
                {
                    s_ret = SaveUpdatedJobCond(ref dt,d_jobdate);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }
                dt = ds_object.Tables["t161tilstander_verdi_e"];
                if (dt != null)
                {
                    s_ret = SaveUpdatedJobCond(ref dt, d_jobdate);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }
                dt = ds_object.Tables["t161tilstander_verdi_t"];
                if (dt != null)
                {
                    s_ret = SaveUpdatedJobCond(ref dt, d_jobdate);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }

                dt = ds_object.Tables["t161tilstander_verdi_s"];
                if (dt != null)
                {
                    s_ret = SaveUpdatedJobCond(ref dt, d_jobdate);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }
                dt = ds_object.Tables["t161tilstander_verdi"];
                if (dt != null)
                {
                    s_ret = SaveUpdatedJobCond(ref dt,d_jobdate);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }
            }
            catch (DatabaseException dbe)
            {
                s_ret = dbe.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_ret = e.Message;
            }
            return s_ret;
        }

        /// <summary>
        /// Deletes removed rows from each variant present, in the order _s, _e, _m, _t and then the
        /// unsuffixed table. The delete command is prepared again before each DeleteFromTable call,
        /// and the first failure stops the remaining tables.
        /// </summary>
        public string Save_t161tilstander_verdi_delete(ref DataSet ds_object)
        {
            string s_ret = "OK";

            try
            {
                System.Data.DataTable dt_resjob;
                dt_resjob = ds_object.Tables["t161tilstander_verdi_s"];
                if (dt_resjob != null)
                {
                    Set_t161tilstander_verdi_DeleteCommand();
                    s_ret = activeconn.DeleteFromTable(dt_resjob);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }

                dt_resjob = ds_object.Tables["t161tilstander_verdi_e"];
                if (dt_resjob != null)
                {
                    Set_t161tilstander_verdi_DeleteCommand();
                    s_ret = activeconn.DeleteFromTable(dt_resjob);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }
                dt_resjob = ds_object.Tables["t161tilstander_verdi_m"];
                if (dt_resjob != null)
                {
                    Set_t161tilstander_verdi_DeleteCommand();
                    s_ret = activeconn.DeleteFromTable(dt_resjob);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }
                dt_resjob = ds_object.Tables["t161tilstander_verdi_t"];
                if (dt_resjob != null)
                {
                    Set_t161tilstander_verdi_DeleteCommand();
                    s_ret = activeconn.DeleteFromTable(dt_resjob);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }

                dt_resjob = ds_object.Tables["t161tilstander_verdi"];
                if (dt_resjob != null)
                {
                    Set_t161tilstander_verdi_DeleteCommand();
                    s_ret = activeconn.DeleteFromTable(dt_resjob);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }

              

            }
            catch (DatabaseException dbe)
            {
                s_ret = dbe.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_ret = e.Message;
            }

            return s_ret;
        }

        /// <summary>
        /// Adds an empty row to table s_table of ds, first building the table's schema with
        /// t161tilstander_verdi_DataSet when the dataset lacks it. A non-empty s_obj presets the
        /// condition id. A non-negative i_insind places the row at that index, and an index past
        /// the end appends, as DataRowCollection.InsertAt does; -1 or any other negative value also
        /// appends. The row is in the Added state, so SaveNewJobCond will pick it up.
        /// </summary>
        public string InsertNewRow_t161tilstander_verdi(
                ref System.Data.DataSet ds,string s_obj, 
            string s_table,int i_insind)
        {
            string s_ret = "OK";
            try
            {
                if (ds.Tables[s_table] == null)
                    t161tilstander_verdi_DataSet(ref ds, s_table);
                System.Data.DataRow dr;
                dr = ds.Tables[s_table].NewRow();
                if (s_obj.Length>0)
                    dr["tilst_objectid"] = s_obj;
                if (i_insind > -1)
                {
                    ds.Tables[s_table].Rows.InsertAt(dr,i_insind);
                }
                else
                    ds.Tables[s_table].Rows.Add(dr);
            }
            catch (DatabaseException dbe)
            {
                s_ret = dbe.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_ret = e.Message;
            }
            return s_ret;
        }

        /// <summary>
        /// Exposes the select statement kept in sel_t246js_tilstander_equip; it is not built here.
        /// </summary>
        public string Select_t246js_tilstander_equip
        {
            get
            {
                return sel_t246js_tilstander_equip;
            }
        }


        /// <summary>
        /// Exposes the select statement kept in sel_t246js_tilstander.
        /// </summary>
        public string Select_t246js_tilstander
        {
            get
            {
                return sel_t246js_tilstander;
            }
        }

        /// <summary>
        /// Prepares the delete command on activeconn for t246js_tilstander, matching a row on
        /// tilst_objectid, js_objectid and styring. The three parameters are registered in the
        /// order of the ? placeholders, which bind by position. Any exception is caught and
        /// discarded, so the method never reports failure.
        /// </summary>
        public void Set_t246js_tilstander_DeleteCommand()
        {
            try
            {
                string selstr = "Delete from  t246js_tilstander where tilst_objectid = ? and js_objectid = ? and styring = ?";

                activeconn.NewDeleteCommand(selstr);
                activeconn.NewParameterOld("Delete",
                    "tilst_objectid", "int", 0);
                activeconn.NewParameterOld("Delete",
                    "js_objectid", "int", 0);
                activeconn.NewParameterOld("Delete",
                    "styring", "varchar2", 1);

            }
            catch (System.Exception)
            {
            }


        }
        /// <summary>
        /// Prepares the insert command with thirteen columns. The thirteen parameters follow the
        /// column list one to one, each given the column name, a type name and a size (0 for
        /// numeric types), so a new column must be added at the same position in both.
        /// </summary>
        public void Set_t246js_tilstander_InsertCommand()
        {
            try
            {
                string selstr = "Insert into t246js_tilstander (tilst_objectid, js_objectid, settpkt, intervall, tidant_forf, hvatid_forf, flytt_jn, nedre_verdi, ovre_verdi, aksjon_tekst_format, sortering, styring, vis_arbordr) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

                activeconn.NewInsertCommand(selstr);
                activeconn.NewParameter("Insert", "tilst_objectid",
                    "int", 0);
                activeconn.NewParameter("Insert", "js_objectid",
                    "int", 0);
                activeconn.NewParameter("Insert", "settpkt",
                    "int", 0);
                activeconn.NewParameter("Insert", "intervall",
                    "int", 0);
                activeconn.NewParameter("Insert", "tidant_forf",
                    "int", 0);
                activeconn.NewParameter("Insert", "hvatid_forf",
                    "varchar2", 3);
                activeconn.NewParameter("Insert", "flytt_jn",
                    "varchar2", 3);
                activeconn.NewParameter("Insert", "nedre_verdi",
                    "double", 0);
                activeconn.NewParameter("Insert", "ovre_verdi",
                    "double", 0);
                activeconn.NewParameter("Insert", "aksjon_tekst_format",
                    "varchar2", 10);
                activeconn.NewParameter("Insert", "sortering",
                    "int", 0);
                activeconn.NewParameter("Insert", "styring",
                    "varchar2", 1);
                activeconn.NewParameter("Insert", "vis_arbordr", "varchar2", 1);


            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Prepares the update command, with thirteen placeholders in the SET list followed by
        /// three in the WHERE clause and sixteen parameters registered in that order. The key
        /// columns tilst_objectid, js_objectid and styring appear twice: through NewParameterNew in
        /// the SET list and through NewParameterOld for the WHERE clause.
        /// </summary>
        public void Set_t246js_tilstander_UpdateCommand()
        {
            try
            {
                string selstr = "Update t246js_tilstander set tilst_objectid = ?, js_objectid = ?, settpkt = ?, intervall = ?, tidant_forf = ?, hvatid_forf = ?, flytt_jn = ?, nedre_verdi = ?, ovre_verdi = ?, aksjon_tekst_format = ?, sortering = ?, styring = ?, vis_arbordr = ? where tilst_objectid = ? and js_objectid = ? and styring = ?";

                activeconn.NewUpdateCommand(selstr);
                activeconn.NewParameterNew("Update", "tilst_objectid",
                    "int", 0);
                activeconn.NewParameterNew("Update", "js_objectid",
                        "int", 0);
                activeconn.NewParameter("Update", "settpkt",
                    "int", 0);
                activeconn.NewParameter("Update", "intervall",
                    "int", 0);
                activeconn.NewParameter("Update", "tidant_forf",
                    "int", 0);
                activeconn.NewParameter("Update", "hvatid_forf",
                    "varchar2", 3);
                activeconn.NewParameter("Update", "flytt_jn",
                    "varchar2", 3);
                activeconn.NewParameter("Update", "nedre_verdi",
                    "double", 0);
                activeconn.NewParameter("Update", "ovre_verdi",
                    "double", 0);
                activeconn.NewParameter("Update", "aksjon_tekst_format",
                    "varchar2", 10);
                activeconn.NewParameter("Update", "sortering",
                    "int", 0);
                activeconn.NewParameterNew("Update", "styring",
                    "varchar2", 1);
                activeconn.NewParameter("Update", "vis_arbordr", "varchar2", 1);

                // The WHERE parameters come last, in the order tilst_objectid, js_objectid,
                // styring, matching the three trailing placeholders.
                activeconn.NewParameterOld("Update", "tilst_objectid",
                    "int", 0);
                activeconn.NewParameterOld("Update", "js_objectid",
                    "int", 0);
                activeconn.NewParameterOld("Update", "styring", "varchar2", 1);
  

            }
            catch (System.Exception)
            {
            }

        }

        /// <summary>
        /// Adds an empty in-memory table named s_tablename without loading any data. It has the
        /// t246js_tilstander columns plus the helper columns uts_objectid, paramnr,
        /// tilst_objectid_tekst, beskrivelse, k1 to k10 and equiprel_fetched, the same names
        /// SetEquipAndCondID and SetObjectCodes use on reading rows. Exceptions, such as a table of
        /// that name already being in the dataset, are swallowed.
        /// </summary>
        public void t246js_tilstander_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                DataTable dt_new = new DataTable(s_tablename);
                dt_new.Columns.Add(new DataColumn("uts_objectid", typeof(Int32)));
                dt_new.Columns.Add(new DataColumn("paramnr", typeof(Int32)));
                dt_new.Columns.Add(new DataColumn("tilst_objectid", typeof(Int32)));
                dt_new.Columns.Add(new DataColumn("tilst_objectid_tekst", typeof(string)));
                dt_new.Columns.Add(new DataColumn("js_objectid", typeof(Int32)));
                dt_new.Columns.Add(new DataColumn("settpkt", typeof(Int32)));
                dt_new.Columns.Add(new DataColumn("intervall", typeof(Int32)));
                dt_new.Columns.Add(new DataColumn("tidant_forf", typeof(Int32)));
                dt_new.Columns.Add(new DataColumn("hvatid_forf", typeof(string)));
                dt_new.Columns.Add(new DataColumn("flytt_jn", typeof(string)));
                dt_new.Columns.Add(new DataColumn("nedre_verdi", typeof(Double)));
                dt_new.Columns.Add(new DataColumn("ovre_verdi", typeof(Double)));
                dt_new.Columns.Add(new DataColumn("aksjon_tekst_format", typeof(string)));
                dt_new.Columns.Add(new DataColumn("sortering", typeof(Int32)));
                dt_new.Columns.Add(new DataColumn("styring", typeof(string)));
                dt_new.Columns.Add(new DataColumn("vis_arbordr", typeof(string)));
                dt_new.Columns.Add(new DataColumn("beskrivelse", typeof(string)));
                dt_new.Columns.Add(new DataColumn("k1", typeof(string)));
                dt_new.Columns.Add(new DataColumn("k2", typeof(string)));
                dt_new.Columns.Add(new DataColumn("k3", typeof(string)));
                dt_new.Columns.Add(new DataColumn("k4", typeof(string)));
                dt_new.Columns.Add(new DataColumn("k5", typeof(string)));
                dt_new.Columns.Add(new DataColumn("k6", typeof(string)));
                dt_new.Columns.Add(new DataColumn("k7", typeof(string)));
                dt_new.Columns.Add(new DataColumn("k8", typeof(string)));
                dt_new.Columns.Add(new DataColumn("k9", typeof(string)));
                dt_new.Columns.Add(new DataColumn("k10", typeof(string)));
                dt_new.Columns.Add(new DataColumn("equiprel_fetched", typeof(string)));
                ds_object.Tables.Add(dt_new);

            }
            catch (System.Exception)
            {
            }
        }
        #endregion


    }
}
