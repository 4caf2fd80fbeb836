/*
 * Copies an analysis dataset into a new analysis or revision, saves its tables in a fixed order,
 * and computes discounted Weibull-based lifetime costs for corrective maintenance, overhaul and an
 * alternative measure. CopyAnalysis builds rows in a second cAnalysis on the same connection and
 * saves it through that instance's Save. CreateRevision wraps CopyAnalysis and the revision
 * history in one transaction on activeconn. CopyJobSpecRel and FindNewJS move job specification
 * links to matching equipment. BeregnRCMKostnad resets and fills kvkosttot, ohkosttot, tkkosttot,
 * nantoh, nanttk and ukvsanns, which the read-only properties return. It uses the fields alfa,
 * beta, driftstid, diskont and skrittlengde.
 */
using System;
using System.Data;
using System.Collections;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
    /*
     * Klasse for analyse av utstyr
     * Eier av dataset med analysedata
     * Sluttkost er den viktige beregningen av en modifisert modell
     * for RCM anslag.
     */
    public partial class cAnalysis : cObject
    {
        /// <summary>
        /// Kopiering av analyse til ny forekomst. Kan skje med eller uten revisjon
        /// og kalles i revisjonssaker. Objektet (utstyret) det refereres til endres ikke
        /// </summary>
        /// <param name="al_copiedobjects">ArrayList med kopierte objekter som returneres</param>
        /// <param name="s_newanalyse_id">Ny analyse id som returneres</param>
        /// <param name="s_newrev">Ny revisjon som returneres</param>
        /// <param name="s_newequipid">Evt. nytt utstyr som skal benyttes</param>
        /// <param name="s_newparent">Evt. ny overordnet som skal benyttes</param>
        /// <param name="b_copydet">Kopiere detaljer om objekt (funkjson, feil osv.)</param>
        /// <param name="b_copyrisk">Kopiere risiko</param>
        /// <param name="b_copydec">Kopiere beslutninger</param>
        /// <param name="b_copyjs">Kopiere jobbspesifikasjoner</param>
        public string CopyAnalysis(ref ArrayList al_copiedobjects, ref string s_newanalyse_id, string s_newrev, 
            string s_newequipid, string s_newparent, bool b_copydet, bool b_copyrisk, bool b_copydec, bool b_copyjs)
        {
            // The status is "OK" on success and otherwise the text of the caught exception, so
            // callers must compare the result with "OK" rather than rely on an exception.
            string sStatus = "OK";
            try
            {
                // The target instance shares activeconn, so its Save runs inside any transaction
                // the caller has opened. Its DSObject must already hold a table for every copied
                // table name, because rows are created through cAn.DSObject.Tables[name].NewRow().
                cAnalysis cAn = new cAnalysis(activeconn);                
                // Every table of this instance is walked by name, case-insensitively. Revision
                // history and rel_rcm_objekt are never copied. Risk, decision and job
                // specification tables are skipped when their flag is false.
                foreach(DataTable oDataTable in ds_object.Tables)
                {
                    // rader som ikke skal kopieres
                    if (oDataTable.TableName.ToLower() == "rcm_revisjoner")
                        continue;
                    if (oDataTable.TableName.ToLower() == "rel_rcm_objekt")
                        continue;
                    if (oDataTable.TableName.ToLower() == "t166rcm_risiko" && !b_copyrisk)
                        continue;
                    if (oDataTable.TableName.ToLower() == "t167rcm_beslutn" && !b_copydec)
                        continue;
                    if (oDataTable.TableName.ToLower() == "t168rcm_jobb" && !b_copyjs)
                        continue;
                    
                    // Each source row becomes one new row in the same-named target table, and rows
                    // are added in source order.
                    foreach(DataRow oDataRow in oDataTable.Rows)
                    {
                        DataRow oNewDataRow = cAn.DSObject.Tables[oDataTable.TableName].NewRow();
                        foreach (DataColumn oDataColumn in oDataTable.Columns)
                        {
                            // Columns that are missing from the target table are ignored, so a
                            // narrower target schema never throws here.
                            if (oNewDataRow.Table.Columns.Contains(oDataColumn.ColumnName))
                            {
                                // analyse_id and objectid1 are left unset, so the new rows carry
                                // no source key. The id reported at the end is read back from the
                                // target after its Save.
                                if (oDataColumn.ColumnName.ToLower() == "analyse_id")
                                    continue;
                                if (oDataColumn.ColumnName.ToLower() == "objectid1")
                                    continue;
                                // objid is replaced only when s_newequipid is non-null. Null keeps
                                // the source value, and an empty string is written as given.
                                if (oDataColumn.ColumnName.ToLower() == "objid")
                                {
                                    if (s_newequipid != null)
                                        oNewDataRow[oDataColumn.ColumnName] = s_newequipid;
                                    else
                                        oNewDataRow[oDataColumn.ColumnName] = oDataRow[oDataColumn.ColumnName];
                                }
                                else if (oDataColumn.ColumnName.ToLower() == "parent_objectid")
                                {
                                    // parent_objectid follows the same rule, using s_newparent.
                                    if (s_newparent != null)
                                        oNewDataRow[oDataColumn.ColumnName] = s_newparent;
                                    else
                                        oNewDataRow[oDataColumn.ColumnName] = oDataRow[oDataColumn.ColumnName];
                                }
                                else
                                {
                                    // Columns whose name starts with "compute" in any case are
                                    // never copied. A column named exactly "compute" fails the
                                    // length test and is copied like any other column.
                                    if (oDataColumn.ColumnName.Length > 7 &&
                                        oDataColumn.ColumnName.ToLower().Substring(0, 7) == "compute")
                                        continue;
                                    // With b_copydet every remaining column is copied. Without it,
                                    // only funksjon, funkfeil, feilmode and feilaarsak keep their
                                    // values, and all other columns stay at the new row's
                                    // defaults.
                                    if (b_copydet == true)
                                        oNewDataRow[oDataColumn.ColumnName] = oDataRow[oDataColumn.ColumnName];
                                    else
                                    {
                                        if (oDataColumn.ColumnName.ToLower() == "funksjon")
                                            oNewDataRow[oDataColumn.ColumnName] = oDataRow[oDataColumn.ColumnName];
                                        else if (oDataColumn.ColumnName.ToLower() == "funkfeil")
                                            oNewDataRow[oDataColumn.ColumnName] = oDataRow[oDataColumn.ColumnName];
                                        else if (oDataColumn.ColumnName.ToLower() == "feilmode")
                                            oNewDataRow[oDataColumn.ColumnName] = oDataRow[oDataColumn.ColumnName];
                                        else if (oDataColumn.ColumnName.ToLower() == "feilaarsak")
                                            oNewDataRow[oDataColumn.ColumnName] = oDataRow[oDataColumn.ColumnName];
                                    }
                                }
                            }
                        }
                        cAn.DSObject.Tables[oDataTable.TableName].Rows.Add(oNewDataRow);                        
                    }
                }

                // Rows[0] of t163rcm_analyse is treated as the analysis header; if the copy left
                // it empty, this throws and the message is returned. The revision is set before
                // the duplicate check, so CheckExist searches for the new revision.
                cAn.DSObject.Tables["t163rcm_analyse"].Rows[0]["revisjon"] = s_newrev;
                DataRow oNew = cAn.DSObject.Tables["t163rcm_analyse"].Rows[0];
                // The explicit duplicate check runs only for revision "0", which CreateRevision
                // never passes since it starts at 1. cAn.Save also calls CheckExist for an added
                // header row, so for "0" the check runs twice.
                if (s_newrev == "0")
                {
                    sStatus = CheckExist(activeconn, oNew);
                    if (sStatus != "OK") 
                        throw new cDBException(sStatus);
                }
                
                // Saving the target applies its own privilege check and its delete, update and
                // insert order.
                sStatus = cAn.Save();
                if (sStatus != "OK") 
                    throw new cDBException(sStatus);

                // The new id is read only after Save, so it is whatever the insert left in the
                // header row.
                s_newanalyse_id = cAn.DSObject.Tables["t163rcm_analyse"].Rows[0]["analyse_id"].ToString();
                // The caller's list receives old and new analysis ids plus old and new objid under
                // the tag "ANALYSE", which lets copies over several analyses be collected in one
                // list.
                al_copiedobjects.Add(new CopiedObjects(ds_object.Tables["t163rcm_analyse"].Rows[0]["analyse_id"].ToString(),
                    s_newanalyse_id, "ANALYSE", ds_object.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString(),
                    cAn.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString()));
            }
            catch (cDBException e)
            {
                // A cDBException returns its JTMessage; any other exception returns its Message.
                sStatus = e.JTMessage;
            }
            catch (Exception e)
            {
                sStatus = e.Message;
            }
            finally
            {
                
            }

            return sStatus;
        }

        /// <summary>
        /// Skal kontrollere om kopiert/ ny analyse eksisterer fra før eller er OK
        /// </summary>
        public static string CheckExist(cDBConn conn, DataRow newrow)
        {
            // Duplicates are checked only when kategori is "RCM". Any other category returns "OK"
            // without querying.
            string sStatus = "OK";
            try
            {
                if (newrow["kategori"].ToString() == "RCM")
                {
                    // The WHERE clause is built from fragments that each begin with " and ", and
                    // Substring(4) strips the first " and". Example: objid 12, funksjon "Pump",
                    // revisjon "1" and other fields empty give "objid = 12 and funksjon = 'Pump'
                    // and nvl(funkfeil,'.') = '.' … and revisjon = '1'".
                    string sSelect = "";
                    // objid takes precedence over parent_objectid and is appended unquoted. When
                    // both are empty, only rows where both are null or 0 match.
                    if (newrow["objid"].ToString().Length > 0)
                    {
                        sSelect += " and objid = " + newrow["objid"].ToString();
                    }
                    else if (newrow["parent_objectid"].ToString().Length > 0)
                    {
                        sSelect += " and parent_objectid = " + newrow["parent_objectid"].ToString();
                    }
                    else
                        sSelect += " and nvl(objid,0) = 0 and nvl(parent_objectid,0) = 0";

                    // Text values are quoted, with embedded single quotes doubled. An empty value
                    // matches a null column through nvl(…,'.'), and it also matches a stored '.'.
                    if (newrow["funksjon"].ToString().Length > 0)
                    {
                        sSelect += " and funksjon = '" + newrow["funksjon"].ToString().Replace("'", "''") + "'";
                    }
                    else
                        sSelect += " and nvl(funksjon,'.') = '.'";

                    if (newrow["funkfeil"].ToString().Length > 0)
                    {
                        sSelect += " and funkfeil = '" + newrow["funkfeil"].ToString().Replace("'", "''") + "'";
                    }
                    else
                        sSelect += " and nvl(funkfeil,'.') = '.'";

                    if (newrow["feilmode"].ToString().Length > 0)
                    {
                        sSelect += " and feilmode = '" + newrow["feilmode"].ToString().Replace("'", "''") + "'";
                    }
                    else
                        sSelect += " and nvl(feilmode,'.') = '.'";

                    if (newrow["feilaarsak"].ToString().Length > 0)
                    {
                        sSelect += " and feilaarsak = '" + newrow["feilaarsak"].ToString().Replace("'", "''") + "'";
                    }
                    else
                        sSelect += " and nvl(feilaarsak,'.') = '.'";

                    // An empty revision matches a null or '0' revision in the table.
                    if (newrow["revisjon"].ToString().Length > 0)
                        sSelect += " and revisjon = '" + newrow["revisjon"].ToString().Replace("'", "''") + "'";
                    else
                        sSelect += " and nvl(revisjon,'0') = '0'";

                    DataSet ds = new DataSet();
                    // The nvl calls are Oracle SQL, and only analyse_id is selected because just
                    // the row count is used.
                    sStatus = conn.GetDataSet(ref ds, "t163rcm_analyse", "select analyse_id from t163rcm_analyse where " + sSelect.Substring(4));
                    if (sStatus != "OK") 
                        throw new cDBException(sStatus);
                    // Any matching row means the analysis already exists, and the ANALYSISEXISTS
                    // user message is returned as the status.
                    if (ds.Tables["t163rcm_analyse"].Rows.Count > 0) 
                        throw new cDBException(cJTApplicationText.GetUserMessage("ANALYSISEXISTS"));
                }
            }
            catch (cDBException e)
            {
                sStatus = e.JTMessage;
            }
            catch (Exception e)
            {
                sStatus = e.Message;
            }
            finally
            {

            }

            return sStatus;
        }

        /// <summary>
        /// Skal i veiledet ny analyse kopiere evt. informasjon om jobbspesifikasjoner fra historikkanalyse
        /// nye jobbspesifikasjoner skal baseres på ny type utstyr som er lagt inn i veiledet analyse
        /// Koden her baseres på at ny analyse baseres på at job finnes på korresponderende utstyrsnr som regnes ut fra 
        /// tilsvarende klasseinn
        /// </summary>
        public string CopyJobSpecRel(string s_newanalyse_id, Hashtable new_codes, int i_newlevel)
        {
            // Uses the same status convention as CopyAnalysis: "OK" or the caught exception text.
            string sStatus = "OK";
            try
            {
                // The target analysis is loaded by id, so the copied job rows are added to the
                // data it already holds.
                cAnalysis cAn = new cAnalysis(activeconn, s_newanalyse_id);
                foreach (DataTable oDataTable in ds_object.Tables)
                {
                    if (oDataTable.TableName.ToLower() == "t168rcm_jobb")
                    {
                        // Only t168rcm_jobb rows are copied. Each one is linked to the new
                        // analysis, and its objectid is moved to a matching job specification when
                        // one is found.
                        foreach (DataRow oDataRow in oDataTable.Rows)
                        {
                            DataRow oNewDataRow = cAn.DSObject.Tables[oDataTable.TableName].NewRow();
                            foreach (DataColumn oDataColumn in oDataTable.Columns)
                            {
                                // Unlike CopyAnalysis, analyse_id is set explicitly to the new
                                // analysis id.
                                if (oDataColumn.ColumnName.ToLower() == "analyse_id")
                                    oNewDataRow[oDataColumn.ColumnName] = s_newanalyse_id;
                                else if (oDataColumn.ColumnName.ToLower() == "objectid")
                                {
                                    // FindNewJS returns "" when there is no single counterpart,
                                    // and in that case the old objectid is kept.
                                    string s_new = FindNewJS(oDataRow[oDataColumn.ColumnName].ToString(), new_codes, i_newlevel);
                                    if (s_new != null && s_new.Length > 0)
                                        oNewDataRow[oDataColumn.ColumnName] = s_new;
                                    else
                                        oNewDataRow[oDataColumn.ColumnName] = oDataRow[oDataColumn.ColumnName];
                                }
                                else
                                {
                                    // The "compute" prefix rule is the same as in CopyAnalysis:
                                    // such columns stay unset.
                                    if (oDataColumn.ColumnName.Length > 7 &&
                                        oDataColumn.ColumnName.ToLower().Substring(0, 7) == "compute")
                                        continue;
                                    oNewDataRow[oDataColumn.ColumnName] = oDataRow[oDataColumn.ColumnName];
                                }
                            }
                            cAn.DSObject.Tables[oDataTable.TableName].Rows.Add(oNewDataRow);
                        }
                    }
                }

                // One Save writes the added job rows through the target's insert path.
                sStatus = cAn.Save();
                if (sStatus != "OK") 
                    throw new cDBException(sStatus);
            }
            catch (cDBException e)
            {
                sStatus = e.JTMessage;
            }
            catch (Exception e)
            {
                sStatus = e.Message;
            }
            finally
            {

            }

            return sStatus;
        }

        /// <summary>
        /// Returns the objectid of the job specification with the same jobbspes_k on the equipment
        /// that matches the old equipment's k1–k10 codes after substitution. Each of the three
        /// lookups must return exactly one row. Zero rows, several rows, a failed query or any
        /// exception gives "", because both catch blocks swallow the error.
        /// </summary>
        public string FindNewJS(string s_oldjs, Hashtable new_codes, int i_newlevel)
        {
            string sStatus = "OK";
            string s_new = "";
            
            try
            {
                DataSet ds = new DataSet();
                // s_oldjs is appended unquoted, so it is compared as a number.
                string sSelect = "select jobbspes_k, objid from t29jobb_spesifikasjon where objectid = " + s_oldjs;
                sStatus = activeconn.GetDataSet(ref ds, "t29jobb_spesifikasjon", sSelect);
                if (sStatus != "OK") throw new cDBException(sStatus);
                if (ds.Tables[0].Rows.Count == 1)
                {
                    string s_oldequip = ds.Tables[0].Rows[0]["objid"].ToString();
                    string s_oldjobbcode = ds.Tables[0].Rows[0]["jobbspes_k"].ToString();
                    // The level is used only as a gate: outside 1..10 no equipment lookup is made
                    // and "" is returned.
                    if (i_newlevel > 0 && i_newlevel < 11)
                    {
                        // Each "uold.kN" in the query is followed by a space, including k10. This
                        // is why the Replace below on "uold.k1 " cannot also change "uold.k10 ".
                        sSelect = "select unew.objid from utstyr unew, utstyr uold where uold.objid = " + s_oldequip + 
                            " and unew.k1 = uold.k1 and unew.k2 = uold.k2 and unew.k3 = uold.k3 and unew.k4 = uold.k4 and unew.k5 = uold.k5" +
                            " and unew.k6 = uold.k6 and unew.k7 = uold.k7 and unew.k8 = uold.k8 and unew.k9 = uold.k9 and unew.k10 = uold.k10 ";

                        // The keys of new_codes are level numbers. For key N, "uold.kN " becomes
                        // the quoted new code, so unew.kN must equal that literal. Example:
                        // {3:"AB"} gives "unew.k3 = 'AB' ". Keys outside 1..10 match nothing and
                        // change nothing.
                        foreach (object i_code in new_codes.Keys)
                            sSelect = sSelect.Replace("uold.k" + i_code.ToString() + " ", "'" + new_codes[i_code].ToString().Replace("'", "''") + "' ");
                        
                        DataSet ds_equiptoget = new DataSet();
                        sStatus = activeconn.GetDataSet(ref ds_equiptoget, "utstyr", sSelect);
                        if (sStatus != "OK") 
                            throw new cDBException(sStatus);

                        // Only a unique match is used. Ambiguous or missing equipment leaves the
                        // result "".
                        if (ds_equiptoget.Tables[0].Rows.Count == 1)
                        {
                            string s_newequip = ds_equiptoget.Tables[0].Rows[0][0].ToString();
                            //locate job on new equipment with same code
                            DataSet ds_jobtoget = new DataSet();
                            // The new job must be on the matched equipment and have the same job
                            // code as the old job.
                            sSelect = "select objectid from t29jobb_spesifikasjon where objid = " + s_newequip +
                                    " and jobbspes_k = '" + s_oldjobbcode.Replace("'", "''") + "'";
                            sStatus = activeconn.GetDataSet(ref ds_jobtoget, "t29jobb_spesifikasjon", sSelect);
                            if (sStatus != "OK")
                                throw new cDBException(sStatus);

                            if (ds_jobtoget.Tables[0].Rows.Count == 1)
                            {
                                s_new = ds_jobtoget.Tables[0].Rows[0][0].ToString();                                
                            }
                        }
                    }
                }
            }
            catch (cDBException)
            {

            }
            catch (Exception)
            {

            }

            return s_new;
        }

        // det som skjer her er kopiering av det som er fenstret á la kopiering av analysespes.
        public string CreateRevision(ref string s_newanalyse_id, string s_comment)
        {
            string sStatus = "OK";
            try
            {
                // The next revision number is derived here. A current revision of "0" gives 1.
                // Otherwise it is the highest revisjon in rcm_revisjoner plus 1. Example: rows
                // with 0, 1 and 3 give 4.
                string s_oldrev = ds_object.Tables["t163rcm_analyse"].Rows[0]["revisjon"].ToString();
                string s_newrev = s_oldrev;
                string s_oldanalyse_id = ds_object.Tables["t163rcm_analyse"].Rows[0]["analyse_id"].ToString();
                int iNewRev = 0;
                if (s_oldrev != "0")
                {
                    if (ds_object.Tables["rcm_revisjoner"] != null &&
                        ds_object.Tables["rcm_revisjoner"].Rows.Count > 0)
                    {
                        // The master analysis id is taken from the first history row, and every
                        // revision row is expected to share it.
                        s_oldanalyse_id = ds_object.Tables["rcm_revisjoner"].Rows[0]["analyse_id"].ToString();
                        foreach (DataRow oDataRow in ds_object.Tables["rcm_revisjoner"].Rows)
                        {
                            // A mismatch only shows a message and the loop carries on. The maximum
                            // still includes that row.
                            if (oDataRow["analyse_id"].ToString() != s_oldanalyse_id)
                            {
                                //fishy somewhere, should be one main analyse_id throughout
                                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ERRORNEWRCMREV"));
                            }
                            if (oDataRow["revisjon"].ToString().Length > 0)
                            {
                                // A non-numeric revision makes Convert.ToInt32 throw, and the
                                // method ends with that exception text as its status.
                                int iOldRev = Convert.ToInt32(oDataRow["revisjon"]);
                                if (iOldRev > iNewRev)
                                    iNewRev = iOldRev;
                            }
                        }
                    }
                }

                iNewRev++;

                // The transaction covers the copy's Save on activeconn and this instance's Save,
                // so both are committed or rolled back together.
                activeconn.BeginTransaction();
                ArrayList copiedobjects = new ArrayList();
                // create copy with new revision
                sStatus = CopyAnalysis(ref copiedobjects, ref s_newanalyse_id, iNewRev.ToString(),
                            null, null, true, true, true, true);
                if (sStatus != "OK")
                    throw new cDBException(sStatus);

                // save history of revision
                DataRow oNew;
                // An empty new id is treated as a failed copy and is reported with ERRORNEWRCMREV.
                if (s_newanalyse_id.Length > 0)
                {
                    // When no history exists yet, a revision 0 row pointing the master to itself
                    // is added first. The new revision row then follows.
                    if (ds_object.Tables["rcm_revisjoner"].Rows.Count == 0)
                    {
                        // master analysedata are not saved in revisjoner by default, add here
                        oNew = ds_object.Tables["rcm_revisjoner"].NewRow();
                        oNew["analyse_id"] = s_oldanalyse_id;
                        oNew["rev_analyse_id"] = s_oldanalyse_id;
                        oNew["revisjon"] = 0;
                        oNew["kommentar"] = cJTApplicationText.GetUserMessage("RCMORGREV");
                        ds_object.Tables["rcm_revisjoner"].Rows.Add(oNew);
                    }

                    // The new row links the master id to the copy. This instance's header status
                    // is also set to "LUKKET" before saving.
                    oNew = ds_object.Tables["rcm_revisjoner"].NewRow();
                    oNew["analyse_id"] = s_oldanalyse_id;
                    oNew["rev_analyse_id"] = s_newanalyse_id;
                    oNew["revisjon"] = iNewRev;
                    oNew["kommentar"] = s_comment;
                    ds_object.Tables["rcm_revisjoner"].Rows.Add(oNew);

                    // set the status of analysis to closed. Copy is saved to revision
                    ds_object.Tables["t163rcm_analyse"].Rows[0]["status"] = "LUKKET";
               }
                else
                    throw new cDBException(cJTApplicationText.GetUserMessage("ERRORNEWRCMREV"));

                // The history rows and the status change are saved in the same transaction as the
                // copy.
                sStatus = Save();
                if (sStatus != "OK")
                    throw new cDBException(sStatus);
                activeconn.Commit();                
            }
            catch (cDBException e)
            {
                sStatus = e.JTMessage;
                // Any failure, including a non-OK status from CopyAnalysis that is rethrown, rolls
                // the transaction back.
                activeconn.Rollback();
            }
            catch (Exception e)
            {
                sStatus = e.Message;
                activeconn.Rollback();
            }
            finally
            {

            }

            return sStatus;
        }

        /// <summary>
        /// Adds an unsaved job row built from header fields: objid, interval, interval unit,
        /// downtime and downtime unit. When JobType returns a non-empty value it becomes kategori,
        /// and styringstype is "8" for "KV" and "1" otherwise; an empty result leaves both unset.
        /// </summary>
        public void AddNewJobSpes()
        {
            // setter opp en ny jobbspesifikasjon fra analysedata slik at denne kan registreres og tilordnes
            // anleggsplan.
            DataRow oNew = ds_object.Tables["t168rcm_jobb"].NewRow();
            oNew["objid"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["objid"];
            oNew["tidant_forf"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["interv"];
            oNew["hvatid_forf"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["interv_enh"];
            oNew["nedetid"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["nedetid"];
            oNew["ned_enh"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["nedetid_enh"];
            string s_jobbtype = JobType(ds_object.Tables["t163rcm_analyse"].Rows[0]["vedltype"].ToString());
            if (s_jobbtype.Length > 0)
            {
                oNew["kategori"] = s_jobbtype;
                if (s_jobbtype == "KV")
                    oNew["styringstype"] = "8";
                else
                    oNew["styringstype"] = "1";
            }
            ds_object.Tables["t168rcm_jobb"].Rows.Add(oNew);
        }

        /// <summary>
        /// Same as AddNewJobSpes, but interval, downtime, avd, omstendighet and vedltype come from
        /// the node's row, and objid still comes from the header. A null NodeRow adds nothing.
        /// </summary>
        public void AddNewJobSpesFromVedlTilt(cNodeType vedlnode)
        {
            // setter opp en ny jobbspesifikasjon fra vedlikeholdstiltak   
            // anleggsplan.
            DataRow oTilt = vedlnode.NodeRow;
            if (oTilt != null)
            {
                DataRow oNew = ds_object.Tables["t168rcm_jobb"].NewRow();
                oNew["objid"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["objid"];
                oNew["tidant_forf"] = oTilt["interv"];
                oNew["hvatid_forf"] = oTilt["interv_enh"];
                oNew["nedetid"] = oTilt["nedetid"];
                oNew["ned_enh"] = oTilt["nedetid_enh"];
                oNew["utf_avd"] = oTilt["avd"];
                oNew["omstendighet"] = oTilt["omstendighet"];
                string s_jobbtype = JobType(oTilt["vedltype"].ToString());
                if (s_jobbtype.Length > 0)
                {
                    oNew["kategori"] = s_jobbtype;
                    if (s_jobbtype == "KV")
                        oNew["styringstype"] = "8";
                    else
                        oNew["styringstype"] = "1";
                }
                ds_object.Tables["t168rcm_jobb"].Rows.Add(oNew);
            }
        }

        /// <summary>
        /// Writes every changed table when cEquipment.CheckPriv allows it; otherwise it returns
        /// NOTPRIV. Deletions run children first and the header last. Updates run header first.
        /// Inserts run header first, so its analyse_id can be passed to each child writer. Any
        /// non-OK step stops the rest and becomes the returned status.
        /// </summary>
        public override string Save()
        {
            string sStatus = "OK";
            try
            {
                if (cEquipment.CheckPriv(activeconn, ds_object, "t163rcm_analyse"))
                {
                    // The delete order removes relations, revisions, measures, parts, history,
                    // jobs, decisions, risk and costs before the analysis row itself.
                    if (ds_object.HasChanges(DataRowState.Deleted))
                    {
                        sStatus = oRelTables.Save_objekt_rel_delete(ref ds_object, "objekt_rel_d");
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = oRelTables.Save_objekt_rel_delete(ref ds_object, "objekt_rel_i");
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_rcm_revisjoner_delete(ref ds_object);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = oRelTables.Save_rel_rcm_objekt_delete(ref ds_object);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_rcm_vedltilt_delete(ref ds_object);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_t185rcm_resdeler_delete(ref ds_object);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_analysehistorikk_delete(ref ds_object);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = oRelTables.Save_t168rcm_jobb_delete(ref ds_object, false);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_t167rcm_beslutn_delete(ref ds_object);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_t166rcm_risiko_delete(ref ds_object);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_t165rcm_kost_rader_delete(ref ds_object);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_t164rcm_kostnader_delete(ref ds_object);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_t163rcm_analyse_delete(ref ds_object, "t163rcm_analyse");
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);
                    }

                    // SetAnalysisHistory runs before the update writers. Any rows it adds are
                    // picked up by the Added branch, which is tested afterwards.
                    if (ds_object.HasChanges(DataRowState.Modified))
                    {
                        SetAnalysisHistory();

                        sStatus = Save_t163rcm_analyse_update(ref ds_object, "t163rcm_analyse");
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_t164rcm_kostnader_update(ref ds_object);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_t165rcm_kost_rader_update(ref ds_object);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_t166rcm_risiko_update(ref ds_object);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_t167rcm_beslutn_update(ref ds_object);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = oRelTables.Save_t168rcm_jobb_update(ref ds_object, true);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_t185rcm_resdeler_update(ref ds_object);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_analysehistorikk_update(ref ds_object);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_rcm_vedltilt_update(ref ds_object);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_rcm_revisjoner_update(ref ds_object);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = oRelTables.Save_rel_rcm_objekt_update(ref ds_object);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);
                    }

                    // A newly added header row is checked for a duplicate before anything is
                    // inserted.
                    if (ds_object.HasChanges(DataRowState.Added))
                    {
                        DataRow oNew;
                        if (ds_object.Tables["t163rcm_analyse"].Rows.Count > 0)
                        {
                            oNew = ds_object.Tables["t163rcm_analyse"].Rows[0];
                            if (oNew.RowState == DataRowState.Added)
                            {
                                sStatus = CheckExist(activeconn, oNew);
                                if (sStatus != "OK") 
                                    throw new cDBException(sStatus);
                            }
                        }
                        
                        // The header is inserted first. sId is then read from its row, so the
                        // child inserts receive the id the insert left there.
                        sStatus = Save_t163rcm_analyse_insert(ref ds_object, "t163rcm_analyse", null);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        // sId stays null when there is no header row.
                        string sId = null;
                        if (ds_object.Tables["t163rcm_analyse"].Rows.Count > 0)
                        {
                            sId = ds_object.Tables["t163rcm_analyse"].Rows[0]["analyse_id"].ToString();
                        }

                        sStatus = Save_t164rcm_kostnader_insert(ref ds_object, sId);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_t165rcm_kost_rader_insert(ref ds_object, sId);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_t166rcm_risiko_insert(ref ds_object, sId);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_t167rcm_beslutn_insert(ref ds_object, sId);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = oRelTables.Save_t168rcm_jobb_insert(ref ds_object, sId, null, null);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_t185rcm_resdeler_insert(ref ds_object, sId);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_analysehistorikk_insert(ref ds_object, sId);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_rcm_vedltilt_insert(ref ds_object, sId);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = Save_rcm_revisjoner_insert(ref ds_object, sId);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = oRelTables.Save_rel_rcm_objekt_insert(ref ds_object, sId, null);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = oRelTables.Save_objekt_rel_insert(ref ds_object, "objekt_rel_i", sId);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);

                        sStatus = oRelTables.Save_objekt_rel_insert(ref ds_object, "objekt_rel_d", sId);
                        if (sStatus != "OK")
                            throw new cDBException(sStatus);
                    }

                    // ObjectID is refreshed after every permitted save, whichever branches ran.
                    if (ds_object.Tables["t163rcm_analyse"].Rows.Count > 0)
                    {
                        ObjectID = ds_object.Tables["t163rcm_analyse"].Rows[0]["analyse_id"].ToString();
                    }
                }
                else
                {
                    throw new cDBException(cJTApplicationText.GetUserMessage("NOTPRIV"));
                }
            }
            catch (cDBException e)
            {
                sStatus = e.JTMessage;
            }
            catch (Exception e)
            {
                sStatus = e.Message;
            }
            finally
            {

            }

            return sStatus;
        }

        /// <summary>
        /// Gjennomsnittlig årskostnad basert på totalkostnad korrektivt vedlikehold og 
        /// tidshorisont for funksjonen
        /// </summary>
        public double KVCostTotalAar
        {
            // The total is divided by the lifetime in years, that is, step count times step
            // length. Example: anllevetid 120 and skrittlengde 1/12 give 10 years, so 5000 becomes
            // 500 per year. A lifetime of 0 or less gives 0.
            get
            {
                if (anllevetid > 0)
                    return kvkosttot / (anllevetid * skrittlengde); // pr år over anleggets levetid
                else
                    return 0;
            }
        }

        /// <summary>
        /// Gjennomsnittlig årlig vedlikeholdskostnad basert på opprinnelig vedlikeholdstiltak og 
        /// tidshorisonten for funksjonen
        /// </summary>
        public double OHCostTotalAar
        {
            // Same yearly averaging as KVCostTotalAar, applied to ohkosttot.
            get
            {
                if (anllevetid > 0)
                    return ohkosttot / (anllevetid * skrittlengde);
                else
                    return 0;
            }
        }

        /// <summary>
        /// Gjennomsnittlig årlig kostnad  basert på endret ombygging og endret vedlikeholdsopplegg og 
        /// tidshorisonten for funksjonen
        /// </summary>
        public double TKCostTotalAar
        {
            // Same yearly averaging, applied to tkkosttot.
            get
            {
                if (anllevetid > 0)
                    return tkkosttot / (anllevetid * skrittlengde);
                else
                    return 0;
            }
        }

        /// <summary>
        /// Skal returnere total kalkulert totalkostnad kv
        /// </summary>
        public double KVCostTotal
        {
            get
            {
                // BeregnRCMKostnad resets this field to 0 and then fills it.
                return kvkosttot;
            }
        }

        /// <summary>
        /// Skal returnere total kalkulert totalkostnad vedlikehold
        /// </summary>
        public double OHCostTotal
        {
            get
            {
                return ohkosttot;
            }
        }

        /// <summary>
        /// Skal returnere total kalkulert totalkostnad teoretisk tilstand
        /// </summary>
        public double TKCostTotal
        {
            get
            {
                return tkkosttot;
            }
        }

        /// <summary>
        /// BeregnRCMKostnad sets this to the conditional failure probability up to the first
        /// overhaul, and it stays 0 when no overhaul falls in the lifetime.
        /// </summary>
        public double UKVSanns
        {
            get
            {
                return ukvsanns;
            }
        }


        /// <summary>
        /// The overhaul count that antoh produced in the last BeregnRCMKostnad run.
        /// </summary>
        public int AntOH
        {
            get
            {
                return nantoh;
            }
        }


        /// <summary>
        /// The count that anttk produced in the last BeregnRCMKostnad run; it is stored in a
        /// double.
        /// </summary>
        public double AntTK
        {
            get
            {
                return nanttk;
            }
        }


        /// <summary>
        /// Two-parameter Weibull with shape p_alfa and scale p_beta. kum 1 returns the cumulative
        /// F(t) = 1 − exp(−(t/β)^α); any other kum returns the density. Example: t = β gives B =
        /// e^−1 ≈ 0.368 and F ≈ 0.632.
        /// </summary>
        private double weibull(double tid, double p_alfa, double p_beta, int kum)
        {
            double A, B;
            double w = 1;	// parameter ctrl arg 3
            B = Math.Exp(-Math.Pow((tid / p_beta), p_alfa));
            if (kum == 1)
            {
                A = w - B;
            }
            else
            {
                A = (p_alfa / Math.Pow(p_beta, p_alfa)) * Math.Pow(tid, (p_alfa - 1)) * B;
            }
            return A;
        }


        private double sannsynlighetstetthet(double tid)
        {
            // matematisk uttrykk: 
            // f(t) = (alfa / beta**alfa) * t**(alfa-1) * EXP(-(t/beta)**alfa)
            return weibull(tid, alfa, beta, 0);
        }


        /// <summary>
        /// 1 − F(t) evaluates to exp(−(t/beta)^alfa), the survival probability.
        /// </summary>
        private double funksjonssannsynlighet(double tid)
        {
            // matematisk uttrykk: R(t) = EXP(-(t/beta)**alfa)
            return 1 - weibull(tid, alfa, beta, 1);
        }

        private double sviktsannsynlighet(double tid)
        {
            // F(t) = 1 - (EXP(-(t/beta)**alfa))
            return (1 - funksjonssannsynlighet(tid));
        }

        /// <summary>
        /// The hazard rate is density over survival, and it grows without bound as survival
        /// approaches 0.
        /// </summary>
        private double svikthyppighet(double tid)
        {
            // SH = f(x) / R(x) 
            return sannsynlighetstetthet(tid) / funksjonssannsynlighet(tid);
        }

        /// <summary>
        /// The probability of failing within step (tid−1, tid]. Example: alfa 1, beta 10, tid 1
        /// give F(1) − F(0) = 1 − e^−0.1 ≈ 0.095.
        /// </summary>
        private double punktsannsynlighet(double tid)
        {
            return sviktsannsynlighet(tid) - sviktsannsynlighet(tid - 1);
        }

        /// <summary>
        /// The failure probability within tid steps for a unit that has already run driftstid steps
        /// without failing: (F(tid+d) − F(d)) / R(d).
        /// </summary>
        private double betingetsviktsannsynlighet(double tid)
        {
            return (sviktsannsynlighet(tid + driftstid) - sviktsannsynlighet(driftstid)) / funksjonssannsynlighet(driftstid);
        }

        private double betingetfunksjonssannsynlighet(double tid)
        {
            return 1 - betingetsviktsannsynlighet(tid);
        }

        private double betingetpunktsannsynlighet(double tid)
        {
            // The conditional version of punktsannsynlighet, for step tid of the already-aged
            // unit.
            return betingetsviktsannsynlighet(tid) - betingetsviktsannsynlighet(tid - 1);
        }

        private double betingetsvikthyppighet(double tid)
        {
            // The conditional failure probability in step tid divided by the conditional survival
            // to tid−1, which gives a per-step hazard.
            return betingetpunktsannsynlighet(tid) / betingetfunksjonssannsynlighet(tid - 1);
        }

        /// <summary>
        /// Discounted sum over steps 1..antskritt of the probability of a failure in step i,
        /// counting failures after replacement. l[i] = p(i) + Σ_{j&lt;i} p(i−j)·l[j]. When betinget
        /// is 1, only the first-failure term is conditional on driftstid; the convolution always
        /// uses unconditional p for a replaced unit. Each step is weighted by
        /// diskont^((i+mellomskritt)·skrittlengde). Example: l1 = p(1), l2 = p(2) + p(1)·l1.
        /// </summary>
        private double sumfaktor(int antskritt, int mellomskritt, int betinget)
        {
            int i, j;
            double delsum;
            double[] l_punktsannsynlighet = new double[10000];

            double summen = 0;

            // A non-positive step count or a negative offset gives 0.
            if (antskritt > 0 && mellomskritt >= 0)
            {
                for (i = 1; i <= antskritt; i++)
                {
                    delsum = 0;

                    for (j = 1; j <= i - 1; j++)
                    {
                        delsum = delsum + punktsannsynlighet(i - j) * l_punktsannsynlighet[j];
                    }

                    if (betinget == 1)
                        l_punktsannsynlighet[i] = betingetpunktsannsynlighet(i) + delsum;
                    else
                        l_punktsannsynlighet[i] = punktsannsynlighet(i) + delsum;

                    summen = summen + l_punktsannsynlighet[i] * Math.Pow(diskont, (i + mellomskritt) * skrittlengde);
                }

                return summen;
            }

            return 0;
        }

        /// <summary>
        /// Counts overhauls in the lifetime. The first falls at step ohint − driftstid and the rest
        /// follow every ohint steps. Example: lifetime 100, ohint 30, driftstid 10 give ldiff 80,
        /// and 80 % 30 = 20, so the count is 2 + 1 = 3, at steps 20, 50 and 80.
        /// </summary>
        private int antoh()
        {
            // An interval that truncates to less than 1 means no overhauls.
            if ((int)ohint < 1)
            {
                
                return 0;
            }

            double ldiff = anllevetid - (ohint - driftstid);
            // The remainder is taken on ldiff clamped at zero, so a negative ldiff gives a
            // count of 0.
            double lmod = (int)Math.Max(ldiff, 0) % (int)ohint;

            if (ldiff < 0)
                ldiff = 0;

            // An exact multiple is not rounded up. Example: lifetime 80 gives ldiff 60, so 2
            // overhauls, at 20 and 50.
            if (lmod == 0)
            {
                return ((int)(ldiff / ohint));
            }
            else
            {
                return ((int)(ldiff / ohint) + 1);
            }

        }


        /// <summary>
        /// Counts alternative-measure repeats at every tkint steps. An exact multiple drops the one
        /// that would fall at the end. Example: 120 / 30 gives 3 and 100 / 30 gives 3.
        /// </summary>
        private int anttk()
        {
            if ((int)tkint < 1)
            {
                
                return 0;
            }

            double lldiff = anllevetid;
            double llmod = (int)lldiff % (int)tkint;

            if (lldiff < 0)
                lldiff = 0;

            if (llmod == 0)
            {
                return ((int)(lldiff / tkint) - 1);
            }
            else
            {
                return ((int)(lldiff / tkint));
            }

        }

        /// <summary>
        /// Fills the corrective, overhaul and alternative totals, all discounted to step 0,
        /// together with the counts and ukvsanns. Every output is reset first, so results from a
        /// previous run never carry over.
        /// </summary>
        private void BeregnRCMKostnad()
        {
            double aaaa, bbbb, cccc, dddd, eeee, ffff, HHHH;

            #region GLOBAL_VARS
            ukvsanns = 0;
            int iohstart = 0;
            int iohperiodeantall = 0;
            int iohsisteperiodestart;
            int latterste = 0;
            double lu2 = 0;

            kvkosttot = 0;
            ohkosttot = 0;
            tkkosttot = 0;

            nantoh = 0;
            nanttk = 0;
     
            #endregion


            // Lifetimes outside 1..10000 steps leave every total and count at 0.
            if (anllevetid > 0 && anllevetid <= 10000)
            {
                //Forutsetning om korrektiv vedlikehold pr skrittlengde
                lu2 = sumfaktor((int)anllevetid, 0, 1);
                kvkosttot= kvkost * lu2;
                  
                nantoh = antoh();
                
                nanttk = anttk();
            }


            if (nantoh > 0)
            {
                ukvsanns = betingetsviktsannsynlighet(ohint - driftstid);
                // The first overhaul step is ohint − driftstid, and the period is ohint. latterste
                // is the number of steps from the last overhaul to the end of life, clamped at 0.
                iohstart = (int)(ohint - driftstid);
                iohperiodeantall = (int)ohint;
                iohsisteperiodestart = (iohstart + (nantoh - 1) * iohperiodeantall);
                latterste = (int)(anllevetid - iohsisteperiodestart);
                if (latterste < 0)
                    latterste = 0;

                // Any of these step counts outside 0..10000 leaves ohkosttot at 0.
                if (iohstart >= 0 && iohstart <= 10000 && 
                    iohperiodeantall >= 0 && iohperiodeantall <= 10000 && latterste >= 0 && latterste <= 10000)
                {
                    // Covers the first overhaul, discounted to its step, plus corrective failures
                    // before it. Those failures are conditional because the unit is already
                    // driftstid old.
                    aaaa = ohkost * Math.Pow(diskont, iohstart * skrittlengde) + kvkost * sumfaktor(iohstart, 0, 1);
                    bbbb = 0;

                    for (int iber = 1; iber <= nantoh - 1; iber++)
                    {
                        // For each later period: the overhaul at the period's end, plus corrective
                        // failures of a fresh unit inside the previous period, offset by that
                        // period's start. Example: start 20, period 30, iber 1 give an overhaul at
                        // step 50 and corrective failures over steps 21–50.
                        bbbb = bbbb + ohkost * Math.Pow(diskont, (iohstart + iber * iohperiodeantall) * skrittlengde) + kvkost * sumfaktor(iohperiodeantall, (iohstart + (iber-1) * iohperiodeantall), 0);
                    }
                    // Corrective failures of a fresh unit after the last overhaul until the end of
                    // life.
                    cccc = kvkost * sumfaktor(latterste, iohsisteperiodestart, 0);

                    ohkosttot = aaaa + bbbb + cccc;
                }
            }

            if (nanttk > 0)
            {
                // The investment is counted once, without discounting.
                dddd = tkinvest;


                eeee = 0;
                // Recurring cost at each repeat, discounted to its step. Example: tkint 30 and
                // nanttk 3 give terms at steps 30, 60 and 90.
                for (int iber = 1; iber <= nanttk; iber++)
                {
                    eeee= eeee + tkkost * Math.Pow(diskont, iber * tkint * skrittlengde);
                }

                ffff = (1 - tkgod) * kvkosttot; // kostnaden for korrektiv det eventuelle TK ikke dekker

                HHHH = tkgod * ohkost * lu2; // med den andel korr. vedlikehold det eventuelle TK dekker

                tkkosttot = dddd + eeee + ffff + HHHH;
            }

        }

        /// <summary>
        /// Converts a unit code to a fraction of a year: "M" gives 1/12, "U" 1/52, "D" 1/365 and
        /// "T" 1/8760. Any other non-empty code gives 1, and an empty code gives 0.
        /// </summary>
        private double Aarfaktor(string s_enh)
        {
            if (s_enh.Length > 0)
            {
                if (s_enh == "M")
                    return 1.0 / 12;
                else if (s_enh == "U")
                    return 1.0 / 52;
                else if (s_enh == "D")
                    return 1.0 / 365;
                else if (s_enh == "T")
                    return 1.0 / 8760;
                else
                    return 1;
            }

            return 0;
        }

        /// <summary>
        /// Maps the same unit codes to user text: any other non-empty code gives YEAR, and an empty
        /// code gives "".
        /// </summary>
        private string UnitText(string s_enh)
        {
            if (s_enh.Length > 0)
            {
                if (s_enh == "M")
                    return cJTApplicationText.GetUserMessage("MONTH");
                else if (s_enh == "U")
                    return cJTApplicationText.GetUserMessage("WEEK");
                else if (s_enh == "D")
                    return cJTApplicationText.GetUserMessage("DAY");
                else if (s_enh == "T")
                    return cJTApplicationText.GetUserMessage("HOUR");
                else
                    return cJTApplicationText.GetUserMessage("YEAR");
            }

            return "";
        }

        /// <summary>
        /// Returns 0 for an empty string, for DBNull (its ToString is empty), for text that cannot
        /// be converted, and for null, whose ToString call throws and is caught.
        /// </summary>
        private double ConvertToDouble(object obj)
        {
            double dRetur = 0;
            try
            {
                if (obj.ToString().Length > 0)
                    dRetur = Convert.ToDouble(obj);
            }
            catch
            {
                dRetur = 0;
            }

            return dRetur;

        }

    }
}
