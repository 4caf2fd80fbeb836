/*
 * Saves condition readings held in the DataSet tables t161tilstander_verdi_m, _e, _t, _s and the
 * unsuffixed t161tilstander_verdi, and builds commands and an in-memory table layout for
 * t246js_tilstander. The public insert, update and delete methods walk each of these tables that
 * is present and hand it to SaveNewJobCond, SaveUpdatedJobCond or activeconn.DeleteFromTable. On
 * the insert and update paths each new or changed row first goes through SetEquipAndCondID, which
 * settles its equipment id, code columns k1–k10 and condition key, creating conditions through
 * cCondition when needed. Derived value, reading date and user columns are filled next, the table
 * is written through the shared activeconn, and GenerateJobsFromReading then runs once for each
 * handled row. Errors come back as a string, "OK" meaning success, with cDBException text taken
 * from JTMessage and any other exception from Message.
 */
using System;
using System.Collections;
using System.Data;
using JTLib;
using JTDBConn;

namespace WELDEBEX
{
    /// <summary>
    /// Class with database-functions for all tables for JTPOA-DB.
    /// </summary> 
    public partial class cRelTables : IDisposable
    {
        /// <summary>
        /// Settles equipment and condition for one reading row in place and returns "OK" or error
        /// text without throwing. s_objid is used only in one fallback: for tables whose name ends
        /// in "_t", it is passed to GetJobEquipmentId when neither the row nor its codes give an
        /// equipment id. Callers check the result and stop before writing anything to the reading
        /// table.
        /// </summary>
        private string SetEquipAndCondID(DataRow d_row, string s_objid)
        {
            // Stays "OK" unless a condition Save fails, which then throws, or a catch replaces it
            // with the error text.
            string s_ret = "OK";
            try
            {
                // An id and a text that disagree are resolved in favour of the text: the id is
                // cleared, so the block further down, which runs only while tilst_objectid is
                // empty, parses the text. For example, id 15 and text "015" compare as "15"
                // against "015", so the id is cleared and "015" is parsed to 15 again.
                if (d_row["tilst_objectid"].ToString().Length > 0 && d_row["tilst_objectid_tekst"].ToString().Length > 0 && 
                     d_row["tilst_objectid"].ToString() != d_row["tilst_objectid_tekst"].ToString())
                {
                    d_row["tilst_objectid"] = DBNull.Value;
                }
                string s_uts = d_row["uts_objectid"].ToString();
                // The equipment id derived from the row by cCommonSQL is compared with the one
                // stored on the row. Nothing in this block changes when the two are equal.
                string s_codesid = cCommonSQL.GetEquipmentObjidFromCodes(activeconn, d_row);
                // Customer equipment registered 
                if (s_uts != s_codesid)
                {
                    if (s_codesid.Length > 0 && s_codesid != "0")
                    {   // Equipment from codes exist -> set uts-objid to this value
                        // A nonzero id from the codes replaces the row's equipment. The condition
                        // id is cleared so that the condition is resolved again below against the
                        // new equipment.
                        d_row["uts_objectid"] = s_codesid;
                        d_row["tilst_objectid"] = DBNull.Value;
                    }
                    else if (s_uts.Length > 0 && s_uts != "0")
                    {   // Equipment from id exist and no id from codes -> get codes from existing
                        string[] s_code = null;
                        // When the codes give no id but the row has one, the codes are rebuilt
                        // from that equipment instead. The returned array is read at indexes 0 to
                        // 9, so it has to hold at least ten entries; a shorter one raises an
                        // exception that the general catch turns into the returned message.
                        s_code = cCommonSQL.EquipmentCode(activeconn, s_uts);
                        d_row["k1"] = s_code[0];
                        d_row["k2"] = s_code[1];
                        d_row["k3"] = s_code[2];
                        d_row["k4"] = s_code[3];
                        d_row["k5"] = s_code[4];
                        d_row["k6"] = s_code[5];
                        d_row["k7"] = s_code[6];
                        d_row["k8"] = s_code[7];
                        d_row["k9"] = s_code[8];
                        d_row["k10"] = s_code[9];
                    }
                }
                // Everything from here on runs only when no condition id is set, either from the
                // start or after one of the clears above. A row that already has a consistent id
                // returns "OK" after the equipment sync alone.
                if (d_row["tilst_objectid"].ToString().Length == 0)
                {
                    // equiprel_fetched is reset each time the condition is resolved again.
                    d_row["equiprel_fetched"] = DBNull.Value;

                    string s_utsobjid = d_row["uts_objectid"].ToString();
                    // The equipment lookup falls back in order: the row's uts_objectid, then the
                    // id from the codes, then, for tables ending in "_t" (compared in lower case),
                    // the job's equipment through s_objid. Whatever is found, even empty or "0",
                    // is written back to uts_objectid.
                    if (s_utsobjid.Length == 0)
                    {      // Equipment not found in uts_objectid
                        s_utsobjid = cCommonSQL.GetEquipmentObjidFromCodes(activeconn, d_row);
                        if (d_row.Table.TableName.ToLower().EndsWith("_t") && (s_utsobjid == "0" || s_utsobjid.Length == 0))
                        {      // Equipment not found from codes
                            s_utsobjid = cCommonSQL.GetJobEquipmentId(activeconn, s_objid);
                        }
                        d_row["uts_objectid"] = s_utsobjid;
                    }
                    // A missing equipment id is fatal only for "_t" tables, which fail with the
                    // NOTVALIDEQ user message. Other tables go on with "0", and that value is
                    // stored on any condition created below.
                    if (s_utsobjid == "0" || s_utsobjid.Length == 0)
                    {
                        if (d_row.Table.TableName.ToLower().EndsWith("_t"))
                        {
                            throw new cDBException(cJTApplicationText.GetUserMessage("NOTVALIDEQ"));
                        }
                        else
                        {
                            s_utsobjid = "0";
                        }
                    }
                    else
                    {
                        // With a real equipment id, k1–k10 are rebuilt from it so that the codes
                        // on the row always match uts_objectid.
                        d_row["uts_objectid"] = s_utsobjid;
                        string[] s_code = null;
                        s_code = cCommonSQL.EquipmentCode(activeconn, s_utsobjid);
                        d_row["k1"] = s_code[0];
                        d_row["k2"] = s_code[1];
                        d_row["k3"] = s_code[2];
                        d_row["k4"] = s_code[3];
                        d_row["k5"] = s_code[4];
                        d_row["k6"] = s_code[5];
                        d_row["k7"] = s_code[6];
                        d_row["k8"] = s_code[7];
                        d_row["k9"] = s_code[8];
                        d_row["k10"] = s_code[9];
                    }


                    // Set tilst_objectid    
                    // PK is still not filled in
                    bool b_ok = false;
                    // This branch runs only when the user gave a condition as text. b_ok records
                    // whether a key was found or made; if it stays false, a described condition is
                    // created at the end.
                    if (d_row["tilst_objectid"].ToString().Length == 0 && d_row["tilst_objectid_tekst"].ToString().Length > 0)
                    {
                        // Check if condition PK is known (and table is valid)
                        Int32 i_newid = 0;
                        // i_key is an object so that it can hold either the parsed int or the
                        // objectid value read from a saved condition's DataRow.
                        object i_key = 0;
                        bool b_valid = true;
                        try
                        {
                            // Non-numeric text is not an error here. b_valid stays false, so the row
                            // falls through to creating a described condition below.
                            i_newid = Convert.ToInt32(d_row["tilst_objectid_tekst"]);
                        }
                        catch
                        {
                            b_valid = false;
                        }
                        if (b_valid)
                        {   // OK conversion on condition PK
                            // Only negative numbers are looked up as existing condition keys. Zero
                            // and positive values skip this lookup and go on to the creation step
                            // below.
                            if (i_newid < 0)
                            {   // Check if exist
                                cCondition cond = new cCondition(activeconn, i_newid.ToString());
                                // Loading the condition by key fills t160tilstander. No row there
                                // means the key does not exist, and the row fails with
                                // NOTVALIDCOND.
                                if (cond.DSObject.Tables["t160tilstander"].Rows.Count > 0)
                                {
                                    // The condition belongs to other equipment. It is reused only
                                    // if this equipment already has one with the same paramnr;
                                    // otherwise i_newid becomes that paramnr, so a new condition is
                                    // created below.
                                    if (cond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"].ToString() != s_utsobjid)
                                    {
                                        // Check if it exist a similar condition on this equipment
                                        string s_parnr = cond.DSObject.Tables["t160tilstander"].Rows[0]["paramnr"].ToString();
                                        // GetCondFromEqPar gives the key of a condition on this
                                        // equipment with the same paramnr, or an empty string when
                                        // there is none.
                                        string s_cond = cCondition.GetCondFromEqPar(activeconn, s_utsobjid, s_parnr);
                                        if (s_cond.Length > 0)
                                        {
                                            i_newid = Convert.ToInt32(s_cond);
                                            b_ok = true;
                                        }
                                        else
                                        {
                                            // If paramnr is not numeric, Convert throws, and the
                                            // outer general catch returns that exception's
                                            // message.
                                            i_newid = Convert.ToInt32(s_parnr);
                                        }
                                    }
                                }
                                else
                                {   // Not valid condition
                                    throw new cDBException(cJTApplicationText.GetUserMessage("NOTVALIDCOND"));
                                }
                            }
                            // This is reached for a non-negative parameter number, or for a
                            // foreign condition with no match here. It also covers a negative key
                            // on the same equipment; then b_ok is false and i_newid stays negative, so
                            // the else branch keeps that key as is.
                            if (!b_ok && i_newid >= 0)
                            {
                                // A condition is built from the parameter number, attached to this
                                // row's equipment and saved. Its objectid is read after Save and
                                // becomes the row's key.
                                cCondition cond = new cCondition(activeconn);
                                cond.DetailsUsed = false;
                                // NewObject takes i_newid as a parameter number here, not a condition
                                // key.
                                cond.NewObject(i_newid.ToString(), "", null);
                                cond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = s_utsobjid;
                                // Fill in paramnr for new condition
                                if (cond.DSObject.Tables["t160tilstander"].Rows[0]["paramnr"].ToString().Length > 0)
                                {
                                    d_row["paramnr"] = cond.DSObject.Tables["t160tilstander"].Rows[0]["paramnr"];
                                }
                                s_ret = cond.Save();
                                // A failed Save ends the whole method with Save's own message, and
                                // the row keeps an empty tilst_objectid.
                                if (s_ret != "OK")
                                {
                                    throw new cDBException(s_ret);
                                }
                                i_key = cond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"];
                                b_ok = true;
                            }
                            else
                            {
                                // No condition is created here. The key is either the matching
                                // condition found on this equipment or the negative key exactly as
                                // entered.
                                i_key = i_newid;
                                b_ok = true;
                            }
                        }
                        if (b_ok)
                        {
                            // The id and the text are written as the same value, so the mismatch
                            // check at the top of the method leaves the row alone on a later pass.
                            d_row["tilst_objectid"] = i_key;
                            d_row["tilst_objectid_tekst"] = i_key.ToString();
                        }
                    }
                    // Must create new condition
                    if (!b_ok)
                    {
                        // b_ok is still false when the text was empty or not numeric. A new
                        // condition is then made from the row's description, and the row fails
                        // with MISSINGDESCCOND if that description is empty.
                        if (d_row["beskrivelse"].ToString().Length == 0)
                        {
                            throw new cDBException(cJTApplicationText.GetUserMessage("MISSINGDESCCOND"));
                        }
                        cCondition cond = new cCondition(activeconn);
                        cond.DetailsUsed = false;
                        // Unlike the creation above, NewObject gets the fixed argument "-3" rather
                        // than a number from the row. The row's equipment and description are then
                        // copied onto the new condition.
                        cond.NewObject("-3", "", null);
                        cond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = s_utsobjid;
                        cond.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"] = d_row["beskrivelse"];
                        s_ret = cond.Save();
                        if (s_ret != "OK")
                        {
                            throw new cDBException(s_ret);
                        }
                        // Only tilst_objectid is set here, through ObjectIdToString;
                        // tilst_objectid_tekst keeps whatever the user typed.
                        d_row["tilst_objectid"] = cFunctions.ObjectIdToString(cond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"]);
                    }
                }
            }
            catch (cDBException ex)
            {
                s_ret = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_ret = ex.Message;
            }
            finally
            {
            }
            return s_ret;
        }  // End of SetEquipAndCondID

        /// <summary>
        /// Handles the Modified rows of one reading table, writes the whole table with UpdateTable,
        /// and then generates jobs for each handled condition. Rows in any other state pass through
        /// the loop untouched, apart from the "_s" description check.
        /// </summary>
        private string SaveUpdatedJobCond(ref DataTable dt_resjob, DateTime d_jobdate)
        {
            string s_ret = "OK";
            try
            {
                // blobadded collects a tempadded entry (condition key and verdinr) for each
                // modified row; this path uses only the condition key after the write.
                ArrayList blobadded = new ArrayList();
                for (int i = 0; i < dt_resjob.Rows.Count; i++)
                {
                    DataRow d_row = dt_resjob.Rows[i];
                    if (d_row.RowState == DataRowState.Modified)
                    {
                        // The row's own uts_objectid is passed as s_objid. A failure stops the
                        // loop before UpdateTable, so no reading is written, although conditions
                        // already created and saved for earlier rows stay in the database.
                        s_ret = SetEquipAndCondID(d_row, d_row["uts_objectid"].ToString());
                        if (s_ret != "OK")
                            throw new cDBException(s_ret);

                        tempadded temp = new tempadded();
                        temp.Tilst = cFunctions.ObjectIdToString(d_row["tilst_objectid"]);
                        temp.Verdi = d_row["verdinr"].ToString();
                        blobadded.Add(temp);

                        // Measurement value is changed
                        if (d_row["verdi_string"].ToString() != d_row["verdi_string", DataRowVersion.Original].ToString())
                        {   // Check if it is changed
                            // It is skipped too when verdi_string already equals verdi. Clearing
                            // the text sets verdi to DBNull, so a reading can be emptied.
                            if (d_row["verdi_string"].ToString() != d_row["verdi"].ToString())
                            {
                                // Update verdi-field
                                if (d_row["verdi_string"].ToString().Length == 0)
                                {
                                    d_row["verdi"] = DBNull.Value;
                                }
                                else
                                {
                                    // Check if Attr type
                                    if (cCondition.GetCondType(activeconn, d_row["tilst_objectid"].ToString()) == "C")
                                    {
                                        if (d_row["verdi_string"].ToString().Length > 0 && d_row["verdi_tekst"].ToString().Length == 0)
                                        {
                                            d_row["verdi_tekst"] = d_row["verdi_string"];
                                        }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // The DataRow converts the string to verdi's column
                                            // type. A failure such as "12x" is reported as the
                                            // INVALIDNUMBER message followed by " : 12x".
                                            d_row["verdi"] = d_row["verdi_string"];
                                        }
                                        catch (Exception ex)
                                        {
                                            throw new cDBException(cJTApplicationText.GetUserMessage("INVALIDNUMBER") + " : " + d_row["verdi_string"].ToString());
                                        }
                                    }
                                }
                                // Fill in newvalue since trigger checks this field
                                d_row["newvalue"] = d_row["verdi"];
                            }
                        }
                        // Update avlest_dato
                        if ((d_row["verdi"].ToString().Length > 0 || d_row["verdi_tekst"].ToString().Length > 0 ||
                             d_row["x_verdi"].ToString().Length > 0 || d_row["y_verdi"].ToString().Length > 0 || d_row["z_verdi"].ToString().Length > 0) &&
                              d_row["avlest_dato"].ToString().Length == 0)
                        {
                            // The job date becomes the reading date when any of verdi,
                            // verdi_tekst, x_verdi, y_verdi or z_verdi holds something and no date
                            // is set yet.
                            d_row["avlest_dato"] = d_jobdate;
                        }
                        // ... and avlest_av
                        if ((d_row["verdi"].ToString().Length > 0 || d_row["verdi_tekst"].ToString().Length > 0 ||
                             d_row["x_verdi"].ToString().Length > 0 || d_row["y_verdi"].ToString().Length > 0 || d_row["z_verdi"].ToString().Length > 0) &&
                              d_row["avlest_dato"].ToString().Length > 0)
                        {
                            // Because the previous step fills in a missing date, this runs for
                            // every row that has any value. It refreshes the condition's last
                            // values through a separate cCondition load and Save, and stamps
                            // avlest_av with the current user.
                            UpdateLastValueField(d_row["tilst_objectid"].ToString(), d_row["verdinr"].ToString(), d_row["verdi"].ToString(),
                                                    d_row["x_verdi"].ToString(), d_row["y_verdi"].ToString(), d_row["z_verdi"].ToString(), Convert.ToDateTime(d_row["avlest_dato"]));
                            d_row["avlest_av"] = cStartData.JTUser;
                        }
                    }
                    // Only the "_s" table carries condition descriptions that are edited here.
                    // They are written straight to t160tilstander by SQL, in the same loop but
                    // before the reading table itself is updated.
                    if (dt_resjob.TableName == "t161tilstander_verdi_s")
                    {   // Update registered condition (underlying table)
                        // RowState is checked again because this block sits outside the Modified
                        // block above.
                        if (d_row.RowState == DataRowState.Modified)
                        {
                            if (d_row["beskrivelse"].ToString() != d_row["beskrivelse", DataRowVersion.Original].ToString())
                            {
                                // Single quotes are doubled so that the description fits inside
                                // the SQL string literal; the where clause takes the row's
                                // condition id unquoted.
                                string s_sql = "update t160tilstander set beskrivelse = '" + d_row["beskrivelse"].ToString().Replace("'", "''") +
                                                 "' where objectid = " + d_row["tilst_objectid"].ToString();
                                int i_antall = -1;
                                activeconn.NewUpdateCommand(s_sql);
                                // A non-OK result from ExecuteUpdateSQL aborts the save before
                                // UpdateTable runs.
                                s_ret = activeconn.ExecuteUpdateSQL(ref i_antall);
                                if (s_ret != "OK")
                                {
                                    throw new cDBException(s_ret);
                                }
                            }
                        }
                    }
                }
                // The update command on the shared activeconn is set just before UpdateTable,
                // which uses it for the table.
                Set_t161tilstander_verdi_UpdateCommand();
                s_ret = activeconn.UpdateTable(ref dt_resjob);
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }
                // Jobs are generated only after the table write succeeded, once per collected row;
                // two modified readings on the same condition give two calls for that condition.
                for (int i = 0; i < blobadded.Count; i++)
                {
                    GenerateJobsFromReading(((tempadded)blobadded[i]).Tilst);
                }
            }
            catch (cDBException ex)
            {
                s_ret = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_ret = ex.Message;
            }
            finally
            {
            }
            return s_ret;
        }  // End of SaveUpdatedJobCond

        /// <summary>
        /// Handles the Added rows of one reading table: settles keys, numbers each reading, inserts
        /// the table, copies the condition's aksjon_tekst into each new reading and generates jobs.
        /// s_objid is the job key and fills job_objectid where that is empty.
        /// </summary>
        private string SaveNewJobCond(ref DataTable dt_resjob, string s_objid, DateTime d_jobdate)
        {
            string s_ret = "OK";
            try
            {
                ArrayList blobadded = new ArrayList();
                // maxno maps a condition key to the last verdinr handed out in this call. For
                // example, with two new rows on condition 42 and GetNextVerdinr returning 7, the
                // first row gets 7 and the second gets 8 from the map, without a second database
                // read.
                Hashtable maxno = new Hashtable();
                int i_max = 0;
                int i_no;
                for (i_no = 0; i_no < dt_resjob.Rows.Count; i_no++)
                {
                    DataRow d_row = dt_resjob.Rows[i_no];
                    if (d_row.RowState == DataRowState.Added)
                    {
                        // Resolution runs before verdinr is computed, because the numbering is
                        // keyed on the tilst_objectid it settles.
                        s_ret = SetEquipAndCondID(d_row, s_objid);
                        if (s_ret != "OK")
                        {
                            throw new cDBException(s_ret);
                        }
                        if (d_row["job_objectid"].ToString().Length == 0)
                        {
                            if (s_objid.Length > 0)
                            {
                                // An empty job_objectid stays empty when s_objid is also empty.
                                d_row["job_objectid"] = s_objid;
                            }
                        }
                        // Calculate verdinr, max if there is more than one row on same condition
                        if (maxno.ContainsKey(cFunctions.ObjectIdToString(d_row["tilst_objectid"])))
                        {
                            maxno[cFunctions.ObjectIdToString(d_row["tilst_objectid"])] = Convert.ToInt32(maxno[cFunctions.ObjectIdToString(d_row["tilst_objectid"])]) + 1;
                            i_max = Convert.ToInt32(maxno[cFunctions.ObjectIdToString(d_row["tilst_objectid"])]);
                        }
                        else
                        {
                            i_max = cCondition.GetNextVerdinr(activeconn, cFunctions.ObjectIdToString(d_row["tilst_objectid"]));
                            maxno.Add(cFunctions.ObjectIdToString(d_row["tilst_objectid"]), i_max);
                        }
                        d_row["verdinr"] = i_max;
                        // The "rtf" format matches the format passed to TransferOneBLOB after the
                        // insert. EndEdit commits any pending edit on the row before it is read
                        // further.
                        d_row["aksjon_tekst_format"] = "rtf";
                        d_row.EndEdit();
                        tempadded temp = new tempadded();
                        temp.Tilst = cFunctions.ObjectIdToString(d_row["tilst_objectid"]);
                        temp.Verdi = d_row["verdinr"].ToString();
                        blobadded.Add(temp);
                        // Get equipment id for inserted condition
                        string s_eqdb = cCondition.GetEquipId(activeconn, cFunctions.ObjectIdToString(d_row["tilst_objectid"]));
                        if (s_eqdb.Length == 0)
                        {   // Update equipment id on condition if necessary
                            if ((d_row["uts_objectid"].ToString().Length > 0))
                            {
                                Int32 i_pno = 0;
                                string s_table = "t160tilstander";
                                // paramnr picks which table of the loaded condition holds its row:
                                // -4 is t160tilstander_l, -5 is _d, -6 is _v, -7 is _n, -8 is _p,
                                // and any other value is t160tilstander.
                                s_ret = activeconn.GetInteger("select paramnr from t160tilstander where objectid = " +
                                                    cFunctions.ObjectIdToString(d_row["tilst_objectid"]), ref i_pno);
                                if (s_ret != "OK")
                                {
                                    throw new cDBException(s_ret);
                                }
                                if (i_pno == -4)
                                    s_table = "t160tilstander_l";
                                else if (i_pno == -5)
                                    s_table = "t160tilstander_d";
                                else if (i_pno == -6)
                                    s_table = "t160tilstander_v";
                                else if (i_pno == -7)
                                    s_table = "t160tilstander_n";
                                else if (i_pno == -8)
                                    s_table = "t160tilstander_p";

                                cCondition cond = new cCondition(activeconn, cFunctions.ObjectIdToString(d_row["tilst_objectid"]));
                                // The equipment is set only when that table has a row after the
                                // condition is loaded.
                                if (cond.DSObject.Tables[s_table].Rows.Count > 0)
                                {
                                    cond.DSObject.Tables[s_table].Rows[0]["uts_objectid"] = d_row["uts_objectid"];
                                    cond.Save();
                                }
                            }
                        }

                        // Update verdi_string-field
                        if (d_row["verdi_string"].ToString().Length > 0)
                        {
                            // Check if Attr type
                            if (cCondition.GetCondType(activeconn, d_row["tilst_objectid"].ToString()) == "C")
                            {
                                // A new row has no original version to compare with, so any
                                // non-empty verdi_string is applied. Type "C" conditions copy it
                                // into an empty verdi_tekst, and other types assign it to verdi.
                                if (d_row["verdi_string"].ToString().Length > 0 && d_row["verdi_tekst"].ToString().Length == 0)
                                {
                                    d_row["verdi_tekst"] = d_row["verdi_string"];
                                }
                            }
                            else
                            {
                                try
                                {
                                    // Conversion to verdi's column type can fail; the message then
                                    // names the offending text after INVALIDNUMBER.
                                    d_row["verdi"] = d_row["verdi_string"];
                                }
                                catch (Exception ex)
                                {
                                    throw new cDBException(cJTApplicationText.GetUserMessage("INVALIDNUMBER") + " : " + d_row["verdi_string"].ToString());
                                }
                            }
                        }

                        // Update avlest_dato
                        if ((d_row["verdi"].ToString().Length > 0 || d_row["verdi_tekst"].ToString().Length > 0 ||
                              d_row["x_verdi"].ToString().Length > 0 || d_row["y_verdi"].ToString().Length > 0 || d_row["z_verdi"].ToString().Length > 0) &&
                              d_row["avlest_dato"].ToString().Length == 0)
                        {
                            // Same rule as on the update path: the job date fills a missing
                            // reading date when any value column is set.
                            d_row["avlest_dato"] = d_jobdate;
                        }
                        // ... and avlest_av
                        if ((d_row["verdi"].ToString().Length > 0 || d_row["verdi_tekst"].ToString().Length > 0 ||
                              d_row["x_verdi"].ToString().Length > 0 || d_row["y_verdi"].ToString().Length > 0 || d_row["z_verdi"].ToString().Length > 0) &&
                              d_row["avlest_dato"].ToString().Length > 0)
                        {
                            // Runs for every row that has a value, since the date was filled just
                            // before. Each call loads and saves the condition separately.
                            UpdateLastValueField(d_row["tilst_objectid"].ToString(), d_row["verdinr"].ToString(), d_row["verdi"].ToString(),
                                                    d_row["x_verdi"].ToString(), d_row["y_verdi"].ToString(), d_row["z_verdi"].ToString(), Convert.ToDateTime(d_row["avlest_dato"]));
                            d_row["avlest_av"] = cStartData.JTUser;
                        }
                        // Fill in newvalue since trigger checks this field
                        d_row["newvalue"] = d_row["verdi"];
                    }
                }
                // The insert command is set on activeconn just before InsertIntoTable writes the
                // table's rows.
                Set_t161tilstander_verdi_InsertCommand();
                s_ret = activeconn.InsertIntoTable(ref dt_resjob);
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }
                for (int i = 0; i < blobadded.Count; i++)
                {
                    // TransferOneBLOB copies aksjon_tekst from the t160tilstander row keyed by the
                    // condition into the t161tilstander_verdi row keyed by the condition and
                    // verdinr. It runs only after InsertIntoTable succeeded, so the new reading
                    // rows are already written.
                    string[] s_qkey = new string[] { ((tempadded)blobadded[i]).Tilst, ((tempadded)blobadded[i]).Verdi };
                    string[] s_mkey = new string[] { ((tempadded)blobadded[i]).Tilst };
                    s_ret = cDBDoc.TransferOneBLOB(activeconn, s_mkey, "t160tilstander", "aksjon_tekst", s_qkey, "t161tilstander_verdi", "aksjon_tekst", "rtf");
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                    GenerateJobsFromReading(((tempadded)blobadded[i]).Tilst);
                }
            }
            catch (cDBException ex)
            {
                s_ret = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_ret = ex.Message;
            }
            finally
            {
            }
            return s_ret;
        }  // End of SaveNewJobCond

        /// <summary>
        /// Loads the condition by key, updates its last values from one reading and saves it.
        /// SaveNewJobCond and SaveUpdatedJobCond call it once per reading row.
        /// </summary>
        private void UpdateLastValueField(string s_obj, string s_verdinr, string s_value, string s_Xvalue, string s_Yvalue, string s_Zvalue, DateTime d_date)
        {
            cCondition cond = new cCondition(activeconn, s_obj);
            cond.UpdateLastValues(s_obj, s_verdinr, s_value, s_Xvalue, s_Yvalue, s_Zvalue, d_date);
            cond.Save();
        }

        /// <summary>
        /// Save t161tilstander_verdi-tables in insert-mode.
        /// </summary>
        /// <param name="ds_object">t161tilstander_verdi-tables</param>
        /// <param name="s_objid">Key of master</param>
        /// <param name="d_jobdate">Job date of work</param>
        /// <returns>Exception (ok if returnvalue = OK)</returns>
        public string Save_t161tilstander_verdi_insert(ref DataSet ds_object, string s_objid, DateTime d_jobdate)
        {
            string s_ret = "OK";
            try
            {
                // The tables are handled in the fixed order _m, _e, _t, _s and then the unsuffixed
                // one; absent tables are skipped. The first failure stops the rest, and tables
                // already saved stay written.
                DataTable dt_resjob = ds_object.Tables["t161tilstander_verdi_m"];
                if (dt_resjob != null)
                {
                    // The same job key goes to every table.
                    s_ret = SaveNewJobCond(ref dt_resjob, s_objid, d_jobdate);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                dt_resjob = ds_object.Tables["t161tilstander_verdi_e"];
                if (dt_resjob != null)
                {
                    s_ret = SaveNewJobCond(ref dt_resjob, s_objid, d_jobdate);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                dt_resjob = ds_object.Tables["t161tilstander_verdi_t"];
                if (dt_resjob != null)
                {
                    s_ret = SaveNewJobCond(ref dt_resjob, s_objid, d_jobdate);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                dt_resjob = ds_object.Tables["t161tilstander_verdi_s"];
                if (dt_resjob != null)
                {
                    s_ret = SaveNewJobCond(ref dt_resjob, s_objid, d_jobdate);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                // Virtual equipment
                dt_resjob = ds_object.Tables["t161tilstander_verdi"];
                if (dt_resjob != null)
                {
                    s_ret = SaveNewJobCond(ref dt_resjob, s_objid, d_jobdate);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
            }
            catch (cDBException ex)
            {
                s_ret = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_ret = ex.Message;
            }
            finally
            {
            }
            return s_ret;
        }  // End of Save_t161tilstander_verdi_insert

        /// <summary>
        /// Save t161tilstander_verdi-tables in update-mode.
        /// </summary>
        /// <param name="ds_object">t161tilstander_verdi-tables</param>
        /// <param name="d_jobdate">Job date of work</param>
        /// <returns>Exception (ok if returnvalue = OK)</returns>
        public string Save_t161tilstander_verdi_update(ref DataSet ds_object, DateTime d_jobdate)
        {
            string s_ret = "OK";
            try
            {
                // The same fixed order and stop-on-first-failure rule apply here, with each table
                // going through SaveUpdatedJobCond.
                DataTable dt_resjob = ds_object.Tables["t161tilstander_verdi_m"];
                if (dt_resjob != null)
                {
                    s_ret = SaveUpdatedJobCond(ref dt_resjob, d_jobdate);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                dt_resjob = ds_object.Tables["t161tilstander_verdi_e"];
                if (dt_resjob != null)
                {
                    s_ret = SaveUpdatedJobCond(ref dt_resjob, d_jobdate);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                dt_resjob = ds_object.Tables["t161tilstander_verdi_t"];
                if (dt_resjob != null)
                {
                    s_ret = SaveUpdatedJobCond(ref dt_resjob, d_jobdate);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                dt_resjob = ds_object.Tables["t161tilstander_verdi_s"];
                if (dt_resjob != null)
                {
                    s_ret = SaveUpdatedJobCond(ref dt_resjob, d_jobdate);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                // Virtual equipment
                dt_resjob = ds_object.Tables["t161tilstander_verdi"];
                if (dt_resjob != null)
                {
                    s_ret = SaveUpdatedJobCond(ref dt_resjob, d_jobdate);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
            }
            catch (cDBException ex)
            {
                s_ret = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_ret = ex.Message;
            }
            finally
            {
            }
            return s_ret;
        }  // End of Save_t161tilstander_verdi_update

        /// <summary>
        /// Save t161tilstander_verdi-tables in delete-mode
        /// </summary>
        /// <param name="ds_object">t161tilstander_verdi-tables</param>
        /// <returns>Exception (ok if returnvalue = OK)</returns>
        public string Save_t161tilstander_verdi_delete(ref DataSet ds_object)
        {
            string s_ret = "OK";
            try
            {
                // Deletion order differs from insert and update: _s, _e, _m, _t, then the
                // unsuffixed table. The first failure leaves the remaining tables untouched.
                DataTable dt_resjob = ds_object.Tables["t161tilstander_verdi_s"];
                if (dt_resjob != null)
                {
                    // The delete command is set again before each table.
                    Set_t161tilstander_verdi_DeleteCommand();
                    s_ret = activeconn.DeleteFromTable(ref dt_resjob);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                dt_resjob = ds_object.Tables["t161tilstander_verdi_e"];
                if (dt_resjob != null)
                {
                    Set_t161tilstander_verdi_DeleteCommand();
                    s_ret = activeconn.DeleteFromTable(ref dt_resjob);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                dt_resjob = ds_object.Tables["t161tilstander_verdi_m"];
                if (dt_resjob != null)
                {
                    Set_t161tilstander_verdi_DeleteCommand();
                    s_ret = activeconn.DeleteFromTable(ref dt_resjob);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                dt_resjob = ds_object.Tables["t161tilstander_verdi_t"];
                if (dt_resjob != null)
                {
                    Set_t161tilstander_verdi_DeleteCommand();
                    s_ret = activeconn.DeleteFromTable(ref dt_resjob);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                // Virtual equipment
                dt_resjob = ds_object.Tables["t161tilstander_verdi"];
                if (dt_resjob != null)
                {
                    Set_t161tilstander_verdi_DeleteCommand();
                    s_ret = activeconn.DeleteFromTable(ref dt_resjob);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
            }
            catch (cDBException ex)
            {
                s_ret = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_ret = ex.Message;
            }
            finally
            {
            }
            return s_ret;
        }  // End of Save_t161tilstander_verdi_delete

        /// <summary>
        /// Insert a new row in t161tilstander_verdi-tables
        /// </summary>
        /// <param name="ds">t161tilstander_verdi-tables</param>
        /// <param name="s_obj">Key of t160tilstander (conditions)</param>
        /// <param name="s_table">Name of t161tilstander_verdi-tables</param>
        /// <param name="i_insind">0 if to be inserted first else -1</param>
        /// <returns>Exception (ok if returnvalue = OK)</returns>
        public string InsertNewRow_t161tilstander_verdi(ref DataSet ds, string s_obj, string s_table, Int32 i_insind)
        {
            string s_ret = "OK";
            try
            {
                // The table is built with its column layout on first use, so the returned
                // DataTable has the columns the save methods read.
                if (ds.Tables[s_table] == null)
                {
                    t161tilstander_verdi_DataSet(ref ds, s_table);
                }
                DataRow d_row = ds.Tables[s_table].NewRow();
                if (s_obj.Length > 0)
                {
                    // tilst_objectid is set only when a condition key is given; otherwise the user
                    // fills it, or its text form, later.
                    d_row["tilst_objectid"] = s_obj;
                }
                if (i_insind > -1)
                {
                    // i_insind is a row position: 0 puts the row first and 2 makes it the third;
                    // -1 or lower appends it. Either way the row is Added, so SaveNewJobCond picks
                    // it up.
                    ds.Tables[s_table].Rows.InsertAt(d_row, i_insind);
                }
                else
                {
                    ds.Tables[s_table].Rows.Add(d_row);
                }
            }
            catch (cDBException ex)
            {
                s_ret = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_ret = ex.Message;
            }
            return s_ret;
        }  // End of InsertNewRow_t161tilstander_verdi

        /// <summary>
        /// Select-clause for table t246js_tilstander with condition and equipment
        /// </summary>
        public string Select_t246js_tilstander_equip
        {
            get
            {
                // Returns the select text already stored in sel_t246js_tilstander_equip.
                return sel_t246js_tilstander_equip;
            }
        }

        /// <summary>
        /// Select-clause for table t246js_tilstander
        /// </summary>
        public string Select_t246js_tilstander
        {
            get
            {
                // Returns the select text already stored in sel_t246js_tilstander.
                return sel_t246js_tilstander;
            }
        }

        /// <summary>
        /// Set delete command for table t246js_tilstander
        /// </summary>
        public void Set_t246js_tilstander_DeleteCommand()
        {
            try
            {
                // The three parameters are added in the order of the where-clause placeholders,
                // which are matched by position.
                string s_delete = "Delete from  t246js_tilstander where tilst_objectid = ? and js_objectid = ? and styring = ?";
                activeconn.NewDeleteCommand(s_delete);
                activeconn.NewParameterOld("Delete", "tilst_objectid", "int", 0);
                activeconn.NewParameterOld("Delete", "js_objectid", "int", 0);
                activeconn.NewParameterOld("Delete", "styring", "varchar2", 1);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Set insert command for table t246js_tilstander 
        /// </summary>
        public void Set_t246js_tilstander_InsertCommand()
        {
            try
            {
                // Thirteen columns, thirteen placeholders and thirteen parameters, all in the same
                // order; adding a column means adding it in all three places.
                string s_insert = "Insert into t246js_tilstander (tilst_objectid, js_objectid, settpkt, intervall, tidant_forf, hvatid_forf, flytt_jn, nedre_verdi, ovre_verdi, aksjon_tekst_format, sortering, styring, vis_arbordr) "
                                          + "values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_insert);
                activeconn.NewParameter("Insert", "tilst_objectid", "int", 0);
                activeconn.NewParameter("Insert", "js_objectid", "int", 0);
                activeconn.NewParameter("Insert", "settpkt", "int", 0);
                activeconn.NewParameter("Insert", "intervall", "int", 0);
                activeconn.NewParameter("Insert", "tidant_forf", "int", 0);
                activeconn.NewParameter("Insert", "hvatid_forf", "varchar2", 3);
                activeconn.NewParameter("Insert", "flytt_jn", "varchar2", 3);
                activeconn.NewParameter("Insert", "nedre_verdi", "double", 0);
                activeconn.NewParameter("Insert", "ovre_verdi", "double", 0);
                activeconn.NewParameter("Insert", "aksjon_tekst_format", "varchar2", 10);
                activeconn.NewParameter("Insert", "sortering", "int", 0);
                activeconn.NewParameter("Insert", "styring", "varchar2", 1);
                activeconn.NewParameter("Insert", "vis_arbordr", "varchar2", 1);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Set update command for table t246js_tilstander
        /// </summary>
        public void Set_t246js_tilstander_UpdateCommand()
        {
            try
            {
                // Sixteen placeholders: thirteen in the set list and three in the where clause.
                // tilst_objectid, js_objectid and styring appear twice, added with NewParameterNew
                // for the set list and NewParameterOld for the where clause.
                string s_update = "Update t246js_tilstander set tilst_objectid = ?, js_objectid = ?, settpkt = ?, intervall = ?, tidant_forf = ?, hvatid_forf = ?, flytt_jn = ?, nedre_verdi = ?, ovre_verdi = ?, aksjon_tekst_format = ?, sortering = ?, styring = ?, vis_arbordr = ? where tilst_objectid = ? and js_objectid = ? and styring = ?";
                activeconn.NewUpdateCommand(s_update);
                activeconn.NewParameterNew("Update", "tilst_objectid", "int", 0);
                activeconn.NewParameterNew("Update", "js_objectid", "int", 0);
                activeconn.NewParameter("Update", "settpkt", "int", 0);
                activeconn.NewParameter("Update", "intervall", "int", 0);
                activeconn.NewParameter("Update", "tidant_forf", "int", 0);
                activeconn.NewParameter("Update", "hvatid_forf", "varchar2", 3);
                activeconn.NewParameter("Update", "flytt_jn", "varchar2", 3);
                activeconn.NewParameter("Update", "nedre_verdi", "double", 0);
                activeconn.NewParameter("Update", "ovre_verdi", "double", 0);
                activeconn.NewParameter("Update", "aksjon_tekst_format", "varchar2", 10);
                activeconn.NewParameter("Update", "sortering", "int", 0);
                activeconn.NewParameterNew("Update", "styring", "varchar2", 1);
                activeconn.NewParameter("Update", "vis_arbordr", "varchar2", 1);
                activeconn.NewParameterOld("Update", "tilst_objectid", "int", 0);
                activeconn.NewParameterOld("Update", "js_objectid", "int", 0);
                activeconn.NewParameterOld("Update", "styring", "varchar2", 1);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Define DataSet for table t246js_tilstander
        /// </summary>
        /// <param name="ds_object">DataSet to be used</param>
        /// <param name="s_tablename">Ds-table-name</param>
        public void t246js_tilstander_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                // Builds the t246js_tilstander columns plus uts_objectid, paramnr,
                // tilst_objectid_tekst, beskrivelse, k1–k10 and equiprel_fetched, which are the
                // columns SetEquipAndCondID reads and writes.
                DataTable dtab = new DataTable(s_tablename);
                dtab.Columns.Add(new DataColumn("uts_objectid", typeof(Int32)));
                dtab.Columns.Add(new DataColumn("paramnr", typeof(Int32)));
                // tilst_objectid is an Int32 column while its text twin is a string, so a typed
                // "015" never equals the stored 15 in the check at the start of SetEquipAndCondID.
                dtab.Columns.Add(new DataColumn("tilst_objectid", typeof(Int32)));
                dtab.Columns.Add(new DataColumn("tilst_objectid_tekst", typeof(string)));
                dtab.Columns.Add(new DataColumn("js_objectid", typeof(Int32)));
                dtab.Columns.Add(new DataColumn("settpkt", typeof(Int32)));
                dtab.Columns.Add(new DataColumn("intervall", typeof(Int32)));
                dtab.Columns.Add(new DataColumn("tidant_forf", typeof(Int32)));
                dtab.Columns.Add(new DataColumn("hvatid_forf", typeof(string)));
                dtab.Columns.Add(new DataColumn("flytt_jn", typeof(string)));
                dtab.Columns.Add(new DataColumn("nedre_verdi", typeof(double)));
                dtab.Columns.Add(new DataColumn("ovre_verdi", typeof(double)));
                dtab.Columns.Add(new DataColumn("aksjon_tekst_format", typeof(string)));
                dtab.Columns.Add(new DataColumn("sortering", typeof(Int32)));
                dtab.Columns.Add(new DataColumn("styring", typeof(string)));
                dtab.Columns.Add(new DataColumn("vis_arbordr", typeof(string)));
                dtab.Columns.Add(new DataColumn("beskrivelse", typeof(string)));
                dtab.Columns.Add(new DataColumn("k1", typeof(string)));
                dtab.Columns.Add(new DataColumn("k2", typeof(string)));
                dtab.Columns.Add(new DataColumn("k3", typeof(string)));
                dtab.Columns.Add(new DataColumn("k4", typeof(string)));
                dtab.Columns.Add(new DataColumn("k5", typeof(string)));
                dtab.Columns.Add(new DataColumn("k6", typeof(string)));
                dtab.Columns.Add(new DataColumn("k7", typeof(string)));
                dtab.Columns.Add(new DataColumn("k8", typeof(string)));
                dtab.Columns.Add(new DataColumn("k9", typeof(string)));
                dtab.Columns.Add(new DataColumn("k10", typeof(string)));
                dtab.Columns.Add(new DataColumn("equiprel_fetched", typeof(string)));
                // The table is added under s_tablename, which must not already exist in ds_object.
                ds_object.Tables.Add(dtab);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
