/*
 * Copies RCM analyses and their detail tables into new analyses, checks that no matching analysis
 * already exists, creates numbered revisions, saves the in-memory analysis dataset to the
 * database, and computes Weibull-based maintenance costs. CopyAnalysis fills a fresh cAnalysis
 * from this object's ds_object and saves it. CreateRevision wraps CopyAnalysis and this object's
 * own Save in one transaction on activeconn. Save runs the table-level delete, update and insert
 * steps in a fixed parent/child order, and calls CheckExist before inserting a new analysis row.
 * The calculation part reads shared fields such as alfa, beta, driftstid, diskont and
 * skrittlengde, and BeregnRCMKostnad writes the cost and count fields that the properties expose.
 */
using System;
using System.Collections;
using System.Data;

// These are our namespaces
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;
using System.Windows.Forms;

namespace FDVSQL
{
    /// <summary>
    /// cAnalysis klassen inneholder informasjon og metoder for utføring av
    /// RCM-analyser.
    /// </summary>
    public partial class cAnalysis: cObject
    {
        /// <summary>
        /// Returns "OK" or the first error message. Every exception is caught and turned into that
        /// message, so callers must test the string. s_newanalyse_id and al_copiedobjects are
        /// changed only after the new analysis has saved.
        /// </summary>
        public string CopyAnalysis(ref System.Collections.ArrayList al_copiedobjects, ref string s_newanalyse_id, string s_newrev, string s_newequipid, string s_newparent, bool b_copydet, bool b_copyrisk, bool b_copydec, bool b_copyjs)
        {
            string s_message = "OK";
            try
            {
                cAnalysis newanalysis = new cAnalysis(this.activeconn);
                foreach (DataTable tab in this.ds_object.Tables)
                {
                    // Revision links and object relations are never copied. Risk, decision and job
                    // tables are copied only when their flags are set, and every other table in
                    // ds_object is copied whole.
                    if (tab.TableName.ToLower() != "rcm_revisjoner" && tab.TableName.ToLower() != "rel_rcm_objekt")
                    {
                        if (!(tab.TableName.ToLower() == "t166rcm_risiko" && !b_copyrisk))
                        {
                            if (!(tab.TableName.ToLower() == "t167rcm_beslutn" && !b_copydec))
                            {
                                if (!(tab.TableName.ToLower() == "t168rcm_jobb" && !b_copyjs))
                                {
                                    foreach (DataRow row in tab.Rows)
                                    {
                                        // Expects newanalysis.DSObject to hold a table with the
                                        // same name. If it does not, the indexer gives null and
                                        // the NullReferenceException comes back as the message.
                                        DataRow newrow = newanalysis.DSObject.Tables[tab.TableName].NewRow();
                                        foreach (DataColumn col in tab.Columns)
                                        {
                                            // Only columns that also exist in the target row are
                                            // written, so extra source columns are dropped without
                                            // error.
                                            if (newrow.Table.Columns.Contains(col.ColumnName))
                                            {
                                                // analyse_id and objectid1 are never copied, so the
                                                // new rows keep the target table's defaults for
                                                // them.
                                                if (col.ColumnName.ToLower() != "analyse_id" && col.ColumnName.ToLower() != "objectid1")
                                                {

                                                    // objid and parent_objectid are replaced or kept
                                                    // whatever b_copydet says. A null override keeps the
                                                    // source value.
                                                    if (col.ColumnName.ToLower() == "objid")
                                                    {
                                                        if (s_newequipid != null)
                                                        {
                                                            newrow[col.ColumnName] = s_newequipid;
                                                        }
                                                        else
                                                        {
                                                            newrow[col.ColumnName] = row[col.ColumnName];
                                                        }
                                                    }
                                                    else if (col.ColumnName.ToLower() == "parent_objectid")
                                                    {
                                                        if (s_newparent != null)
                                                        {
                                                            newrow[col.ColumnName] = s_newparent;
                                                        }
                                                        else
                                                        {
                                                            newrow[col.ColumnName] = row[col.ColumnName];
                                                        }
                                                    }
                                                    else if (!(col.ColumnName.Length > 7 && col.ColumnName.ToLower().Substring(0, 7) == "compute"))
                                                    {
                                                        // Columns whose name starts with "compute" and is
                                                        // longer than seven characters were skipped above. A
                                                        // column named exactly "compute" still reaches this
                                                        // point.
                                                        if (b_copydet)
                                                        {
                                                            newrow[col.ColumnName] = row[col.ColumnName];
                                                        }
                                                        else
                                                        {
                                                            // Without b_copydet only these four columns are
                                                            // copied and every other column stays at its
                                                            // default. For example, a row with funksjon "A" and
                                                            // a cost column of 100 becomes funksjon "A" with an
                                                            // empty cost column.
                                                            if (col.ColumnName.ToLower() == "funksjon")
                                                            {
                                                                newrow[col.ColumnName] = row[col.ColumnName];
                                                            }
                                                            else if (col.ColumnName.ToLower() == "funkfeil")
                                                            {
                                                                newrow[col.ColumnName] = row[col.ColumnName];
                                                            }
                                                            else if (col.ColumnName.ToLower() == "feilmode")
                                                            {
                                                                newrow[col.ColumnName] = row[col.ColumnName];
                                                            }
                                                            else if (col.ColumnName.ToLower() == "feilaarsak")
                                                            {
                                                                newrow[col.ColumnName] = row[col.ColumnName];
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        newanalysis.DSObject.Tables[tab.TableName].Rows.Add(newrow);
                                    }
                                }
                            }
                        }
                    }
                }

                // Assumes at least one t163rcm_analyse row was copied. Otherwise Rows[0] throws
                // and the message is returned.
                newanalysis.DSObject.Tables["t163rcm_analyse"].Rows[0]["revisjon"] = s_newrev;
                DataRow drnew = newanalysis.DSObject.Tables["t163rcm_analyse"].Rows[0];
                // The duplicate check runs here only for revision "0". Revision copies are still
                // checked later by Save, which calls CheckExist on an added analysis row.
                if (s_newrev == "0")
                {
                    s_message = CheckExist(activeconn, drnew);
                    if (s_message != "OK")
                    {
                        throw new DatabaseException(s_message);
                    }
                }

                // analyse_id is read back after Save, because the new row left it unset when the
                // copy was made.
                s_message = newanalysis.Save();
                if (s_message != "OK")
                {
                    throw new DatabaseException(s_message);
                }
                s_newanalyse_id = newanalysis.DSObject.Tables["t163rcm_analyse"].Rows[0]["analyse_id"].ToString();
                
                // Records the old and new analysis id and objid under the kind "ANALYSE", so
                // callers can map copied objects to their new ids.
                al_copiedobjects.Add(new CopiedObjects(ds_object.Tables["t163rcm_analyse"].Rows[0]["analyse_id"].ToString(), s_newanalyse_id, "ANALYSE",ds_object.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString(), newanalysis.DSObject.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString()));
            }
            catch (DatabaseException dbex)
            {
                s_message = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
            }
            return s_message;
        }

        /// <summary>
        /// Only analyses with kategori "RCM" are checked; any other kategori returns "OK". An
        /// existing analysis matches when objid (or parent), the four failure-description fields
        /// and revisjon are all equal.
        /// </summary>
        public static string CheckExist(DatabaseHandler conn, DataRow newrow)
        {
            string s_message = "OK";
            try
            {
                if (newrow["kategori"].ToString() == "RCM")
                {
                    string s_where = "";
                    // objid has priority. parent_objectid is used only when objid is empty, and
                    // when both are empty the query matches rows where both are 0 through the
                    // isyDBC.isyNvl expression.
                    if (newrow["objid"].ToString().Length > 0)
                    {
                        s_where = s_where + " and objid = " + newrow["objid"].ToString();
                    }
                    else if (newrow["parent_objectid"].ToString().Length > 0)
                    {
                        s_where = s_where + " and parent_objectid = " + newrow["parent_objectid"].ToString();
                    }
                    else
                    {
                        s_where = s_where + " and " + isyDBC.isyNvl("objid", "0") + " = 0 and " + isyDBC.isyNvl("parent_objectid", "0") + " = 0";
                    }
                    // Text values have their single quotes doubled before they are embedded. An
                    // empty value is compared through isyDBC.isyNvl against the literal '.'.
                    if (newrow["funksjon"].ToString().Length > 0)
                    {
                        s_where = s_where + " and funksjon = '" + newrow["funksjon"].ToString().Replace("'", "''") + "'";
                    }
                    else
                    {
                        s_where = s_where + " and " + isyDBC.isyNvl("funksjon", "'.'") + " = '.'";
                    }
                    if (newrow["funkfeil"].ToString().Length > 0)
                    {
                        s_where = s_where + " and funkfeil = '" + newrow["funkfeil"].ToString().Replace("'", "''") + "'";
                    }
                    else
                    {
                        s_where = s_where + " and " + isyDBC.isyNvl("funkfeil", "'.'") + " = '.'";
                    }
                    if (newrow["feilmode"].ToString().Length > 0)
                    {
                        s_where = s_where + " and feilmode = '" + newrow["feilmode"].ToString().Replace("'", "''") + "'";
                    }
                    else
                    {
                        s_where = s_where + " and " + isyDBC.isyNvl("feilmode", "'.'") + " = '.'";
                    }
                    if (newrow["feilaarsak"].ToString().Length > 0)
                    {
                        s_where = s_where + " and feilaarsak = '" + newrow["feilaarsak"].ToString().Replace("'", "''") + "'";
                    }
                    else
                    {
                        s_where = s_where + " and " + isyDBC.isyNvl("feilaarsak", "'.'") + " = '.'";
                    }
                    // An empty revisjon is compared against '0' through isyDBC.isyNvl.
                    if (newrow["revisjon"].ToString().Length > 0)
                    {
                        s_where = s_where + " and revisjon = '" + newrow["revisjon"].ToString().Replace("'", "''") + "'";
                    }
                    else
                    {
                        s_where = s_where + " and " + isyDBC.isyNvl("revisjon", "'0'") + " = '0'";
                    }

                    DataSet dsexist = new DataSet();
                    // Each clause starts with " and ", and Substring(4) drops the leading " and".
                    // Example: " and objid = 42 and funksjon = 'X'" becomes " objid = 42 and
                    // funksjon = 'X'". The objid/parent clause is always added, so the string is
                    // never too short.
                    s_message = conn.GetDataSet(dsexist, "t163rcm_analyse", "select analyse_id from t163rcm_analyse where " + s_where.Substring(4));
                    if (s_message != "OK")
                    {
                        throw new DatabaseException(s_message);
                    }
                    // Any existing row turns into the ANALYSISEXISTS user message, which is
                    // returned instead of "OK".
                    if (dsexist.Tables["t163rcm_analyse"].Rows.Count > 0)
                    {
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("ANALYSISEXISTS"));
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                s_message = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
            }
            return s_message;

        }

        /// <summary>
        /// Adds copies of this analysis's job rows to the already saved analysis s_newanalyse_id,
        /// pointing each job spec to its equivalent under the new equipment codes where one is
        /// found. Returns "OK" or the error message.
        /// </summary>
        public string CopyJobSpecRel(string s_newanalyse_id, System.Collections.Hashtable new_codes, int i_newlevel)
        {
            string s_message = "OK";
            try
            {
                // The target analysis is loaded by id, so its t168rcm_jobb table must accept every
                // column of the source. There is no Contains check here, unlike CopyAnalysis.
                cAnalysis newanalysis = new cAnalysis(this.activeconn, s_newanalyse_id);
                foreach (DataTable tab in this.ds_object.Tables)
                {
                    if (tab.TableName.ToLower() == "t168rcm_jobb")
                    {
                        foreach (DataRow row in tab.Rows)
                        {
                            DataRow newrow = newanalysis.DSObject.Tables[tab.TableName].NewRow();
                            foreach (DataColumn col in tab.Columns)
                            {
                                if (col.ColumnName.ToLower() == "analyse_id")
                                {
                                    newrow[col.ColumnName] = s_newanalyse_id;
                                }
                                else if (col.ColumnName.ToLower() == "objectid")
                                {
                                    // FindNewJS returns "" when no unique match is found, and the
                                    // old objectid is then kept.
                                    string s_newobjid =  FindNewJS(row[col.ColumnName].ToString(), new_codes, i_newlevel);
                                    if (s_newobjid != null && s_newobjid.Length > 0)
                                    {
                                        newrow[col.ColumnName] = s_newobjid;
                                    }
                                    else
                                    {
                                        newrow[col.ColumnName] = row[col.ColumnName];
                                    }
                                }

                                else if (!(col.ColumnName.Length > 7 && col.ColumnName.ToLower().Substring(0, 7) == "compute"))
                                {
                                    newrow[col.ColumnName] = row[col.ColumnName];
                                }
                            }
                            newanalysis.DSObject.Tables[tab.TableName].Rows.Add(newrow);
                        }
                    }
                }

                s_message = newanalysis.Save();
                if (s_message != "OK")
                {
                    throw new DatabaseException(s_message);
                }

            }
            catch (DatabaseException dbex)
            {
                s_message = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
            }
            return s_message;
        }

        /// <summary>
        /// Finds the job specification that matches s_oldjs on the equipment whose k1..k10 codes
        /// equal the old equipment's codes, with the codes in new_codes swapped in. Returns "" when
        /// any lookup does not yield exactly one row, when i_newlevel is outside 1..10, or on any
        /// exception.
        /// </summary>
        public string FindNewJS(string  s_oldjs, System.Collections.Hashtable new_codes, int i_newlevel)
        {

            string s_message = "OK";
            string s_newjobspesobjid = "";
            try
            {
                DataSet ds = new DataSet();
                // Finn først det gamle utstyret og jonbspes typen
                string s_sql = "select jobbspes_k, objid from t29jobb_spesifikasjon where objectid = " + s_oldjs;
                // s_oldjs is placed directly into the query, so it must be a numeric objectid.
                s_message = this.activeconn.GetDataSet(ds, "t29jobb_spesifikasjon", s_sql);
                if (s_message != "OK")
                {
                    throw new DatabaseException(s_message);
                }

                // Exactly one job spec row is required. Zero or several rows leave the result "".
                if (ds.Tables[0].Rows.Count == 1)
                {
                    string s_objid = ds.Tables[0].Rows[0]["objid"].ToString();
                    string s_jobbspes_k = ds.Tables[0].Rows[0]["jobbspes_k"].ToString();
                    // i_newlevel only gates the lookup; the codes actually substituted come from
                    // new_codes.
                    if (i_newlevel > 0 && i_newlevel < 11)
                    {
                        // Finne ut om utstyret finnes under samme struktur men en ny gren
                        s_sql = "select unew.objid from utstyr unew, utstyr uold where uold.objid = " + s_objid +
                                " and unew.k1 = uold.k1 and unew.k2 = uold.k2 and unew.k3 = uold.k3 and unew.k4 = uold.k4 and unew.k5 = uold.k5 " +
                                " and unew.k6 = uold.k6 and unew.k7 = uold.k7 and unew.k8 = uold.k8 and unew.k9 = uold.k9 and unew.k10 = uold.k10 ";

                        // Her setter vi inn de nye kodene i sql spørringen
                        foreach (object key in new_codes.Keys)
                        {
                            // The trailing space in the search text keeps key 1 from matching
                            // "uold.k10 ", because there the "1" is followed by "0". For example,
                            // key 3 with value "B" turns "unew.k3 = uold.k3 " into "unew.k3 = 'B'
                            // ".
                            s_sql = s_sql.Replace("uold.k" + key.ToString() + " ", "'" + new_codes[key].ToString().Replace("'", "''") + "' ");
                        }

                        DataSet ds1 = new DataSet();
                        s_message = this.activeconn.GetDataSet(ds1, "utstyr", s_sql);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }
                        // The substituted codes must identify exactly one equipment row. That row
                        // is then searched for a job spec with the same jobbspes_k.
                        if (ds1.Tables[0].Rows.Count == 1)
                        {
                            string s_newobjid = ds1.Tables[0].Rows[0][0].ToString();
                            DataSet ds2 = new DataSet();
                            s_sql = "select objectid from t29jobb_spesifikasjon where objid = " + s_newobjid + " and jobbspes_k = '" + s_jobbspes_k.Replace("'", "''") + "'";
                            s_message = this.activeconn.GetDataSet(ds2, "t29jobb_spesifikasjon", s_sql);
                            if (s_message != "OK")
                            {
                                throw new DatabaseException(s_message);
                            }
                            if (ds2.Tables[0].Rows.Count == 1)
                            {
                                s_newjobspesobjid = ds2.Tables[0].Rows[0][0].ToString();
                            }
                        }
                    }
                }
            }
            catch (DatabaseException )
            {
            }
            catch (Exception)
            {

            }
            // Database errors and other exceptions are swallowed above, so any failure simply
            // yields "".
            return s_newjobspesobjid;
        }

        /// <summary>
        /// Denne funksjonen oppretter en ny revisjon av et rcm
        /// </summary>
        /// <param name="s_newanalyse_id"></param>
        /// <returns></returns>
        public string CreateRevision(ref string s_newanalyse_id, string s_comment)
        {
            string s_message = "OK";
            try
            {
                
                // The revision number of this analysis decides whether earlier revisions are
                // scanned.
                string s_rev = ds_object.Tables["t163rcm_analyse"].Rows[0]["revisjon"].ToString();
                
                //Den gamle revisjonens analyse_id
                string s_oldid = ds_object.Tables["t163rcm_analyse"].Rows[0]["analyse_id"].ToString();
                int l_matchrev = 0;
                // DataTableCollection gives null for a missing table name, hence the null test.
                // The first revision row's analyse_id becomes the base id that all revision rows
                // are linked to.
                if (s_rev != "0" && ds_object.Tables["rcm_revisjoner"] != null && ds_object.Tables["rcm_revisjoner"].Rows.Count > 0)
                {
                    s_oldid = ds_object.Tables["rcm_revisjoner"].Rows[0]["analyse_id"].ToString();
                    foreach (DataRow drRev in ds_object.Tables["rcm_revisjoner"].Rows)
                    {
                        // A row with a different base id only shows a message. The loop goes on
                        // and the revision is still created.
                        if (drRev["analyse_id"].ToString() != s_oldid)
                        {
                            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ERRORNEWRCMREV"));
                        }
                        if (drRev["revisjon"].ToString().Length > 0 )
                        {
                            // A non-numeric revisjon throws here, and the catch rolls back the
                            // transaction that was started by BeginTransaction.
                            int li_rev = Convert.ToInt32(drRev["revisjon"]);
                            if (li_rev > l_matchrev)
                            {
                                l_matchrev = li_rev;
                            }
                        }
                    }
                }
                // The new revision number is one more than the highest found. Rows 0, 1 and 2 give
                // 3, and with revision "0" or no revision rows the result is 1.
                l_matchrev = l_matchrev + 1;
                ArrayList al_copiedobjects = new ArrayList();
                //Starter transaksjonen
                this.activeconn.BeginTransaction();
                // Copies every table with objid and parent kept. Because the revision is not "0",
                // CopyAnalysis skips its own duplicate check, and the new analysis's Save performs
                // it.
                s_message = CopyAnalysis(ref al_copiedobjects, ref s_newanalyse_id, l_matchrev.ToString(), null, null, true, true, true, true);
                if (s_message != "OK")
                {
                    throw new DatabaseException(s_message);
                }
                if (s_newanalyse_id.Length > 0)
                {
                    // The first revision also creates a row for the original, revision 0, whose
                    // analyse_id and rev_analyse_id both point to the base analysis.
                    if (ds_object.Tables["rcm_revisjoner"].Rows.Count == 0)
                    {
                        DataRow drrev = ds_object.Tables["rcm_revisjoner"].NewRow();
                        drrev["analyse_id"] = s_oldid;
                        drrev["rev_analyse_id"] = s_oldid;
                        drrev["revisjon"] = 0;
                        drrev["kommentar"] = cJTApplicationText.GetUserMessage("RCMORGREV");
                        ds_object.Tables["rcm_revisjoner"].Rows.Add(drrev);
                    }
                    DataRow drnewrev = ds_object.Tables["rcm_revisjoner"].NewRow();
                    drnewrev["analyse_id"] = s_oldid;
                    drnewrev["rev_analyse_id"] = s_newanalyse_id;
                    drnewrev["revisjon"] = l_matchrev;
                    drnewrev["kommentar"] = s_comment;
                    ds_object.Tables["rcm_revisjoner"].Rows.Add(drnewrev);
                    // After the new revision is linked, this analysis is set to status "LUKKET".
                    ds_object.Tables["t163rcm_analyse"].Rows[0]["status"] = "LUKKET";
                }
                else
                {
                    throw new DatabaseException(cJTApplicationText.GetUserMessage("ERRORNEWRCMREV"));
                }
                 // Saving this object writes the new revision rows and the status change in the
                 // same transaction as the copy. Commit follows only if both saves returned "OK".
                 s_message = Save();
                 if (s_message != "OK")
                 {
                     throw new DatabaseException(s_message);
                 }
                //Bekrefter transaksjonen
                this.activeconn.Commit();
            }
            catch (DatabaseException dbex)
            {
                s_message = dbex.DatabaseMessage;
                //Angrer om transaksjonen ikke blir gjennomført
                this.activeconn.Rollback();
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
                //Angrer om transaksjonen ikke blir gjennomført
                this.activeconn.Rollback();
            }
            return s_message;
        }


        #region Functions

        /// <summary>
        /// Adds one job row built from the analysis row's interval, interval unit, downtime and
        /// downtime unit. Assumes t163rcm_analyse has a row.
        /// </summary>
        public void AddNewJobSpes()
        {
            DataRow drnew = ds_object.Tables["t168rcm_jobb"].NewRow();
            drnew["objid"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["objid"];
            drnew["tidant_forf"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["interv"];
            drnew["hvatid_forf"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["interv_enh"];
            drnew["nedetid"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["nedetid"];
            drnew["ned_enh"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["nedetid_enh"];
            // When JobType returns "", kategori and styringstype stay unset. Type "KV" gets
            // styringstype "8" and any other non-empty type gets "1".
            string s_fjobbtype = JobType(ds_object.Tables["t163rcm_analyse"].Rows[0]["vedltype"].ToString());
            if (s_fjobbtype.Length > 0)
            {
                drnew["kategori"] = s_fjobbtype;
                if (s_fjobbtype == "KV")
                {
                    drnew["styringstype"] = "8";
                }
                else
                {
                    drnew["styringstype"] = "1";
                }
            }
            ds_object.Tables["t168rcm_jobb"].Rows.Add(drnew);


        }

        /// <summary>
        /// Same as AddNewJobSpes, but the interval, downtime, department and circumstance come from
        /// the node's row, while objid still comes from the analysis. A node without a row adds
        /// nothing.
        /// </summary>
        public void AddNewJobSpesFromVedlTilt(cNodeType vedlnode)
        {
            DataRow drvedl = vedlnode.NodeRow;
            if (drvedl != null)
            {
                DataRow drnew = ds_object.Tables["t168rcm_jobb"].NewRow();
                drnew["objid"] = ds_object.Tables["t163rcm_analyse"].Rows[0]["objid"];
                drnew["tidant_forf"] = drvedl["interv"];
                drnew["hvatid_forf"] = drvedl["interv_enh"];
                drnew["nedetid"] = drvedl["nedetid"];
                drnew["ned_enh"] = drvedl["nedetid_enh"];
                drnew["utf_avd"] = drvedl["avd"];
                drnew["omstendighet"] = drvedl["omstendighet"]; 
                string s_fjobbtype = JobType(drvedl["vedltype"].ToString());
                if (s_fjobbtype.Length > 0)
                {
                    drnew["kategori"] = s_fjobbtype;
                    if (s_fjobbtype == "KV")
                    {
                        drnew["styringstype"] = "8";
                    }
                    else
                    {
                        drnew["styringstype"] = "1";
                    }
                }
                ds_object.Tables["t168rcm_jobb"].Rows.Add(drnew);
            }
        }




        #endregion

        #region Save

        /// <summary>
        /// This function Saves modified data to database.
        /// </summary>
        /// <returns>OK if save ok, otherwise error description.</returns>
        public override string Save()
        {
            // Steps stop at the first failing message. Steps that already ran are not undone here;
            // CreateRevision supplies the transaction for that case.
            string s_message = "OK";
            try
            {
                // Without the privilege nothing is written and the NOTPRIV user message is
                // returned.
                if (WELDEBEX.cEquipment.CheckPriv(this.activeconn, ds_object, "t163rcm_analyse"))
                {

                    // Saving deleted records
                    if (ds_object.HasChanges(DataRowState.Deleted))
                    {
                        // Deletes run relations and child tables first and t163rcm_analyse last,
                        // so dependent rows are removed before their analysis.
                        s_message = this.oRelTables.Save_objekt_rel_delete(ref ds_object, "objekt_rel_d");
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.oRelTables.Save_objekt_rel_delete(ref ds_object, "objekt_rel_i");
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_rcm_revisjoner_delete(ref ds_object);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.oRelTables.Save_rel_rcm_objekt_delete(ref ds_object);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_rcm_vedltilt_delete(ref ds_object);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_t185rcm_resdeler_delete(ref ds_object);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_analysehistorikk_delete(ref ds_object);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.oRelTables.Save_t168rcm_jobb_delete(ref ds_object, false);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_t167rcm_beslutn_delete(ref ds_object);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_t166rcm_risiko_delete(ref ds_object);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_t165rcm_kost_rader_delete(ref ds_object);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_t164rcm_kostnader_delete(ref ds_object);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_t163rcm_analyse_delete(ref ds_object, "t163rcm_analyse");
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }


                    }

                    // Saving modified records
                    if (this.ds_object.HasChanges(DataRowState.Modified))
                    {
                        // SetAnalysisHistory runs before any update is written, so history changes
                        // it makes are included in this save.
                        SetAnalysisHistory();

                        s_message = this.Save_t163rcm_analyse_update(ref ds_object, "t163rcm_analyse");
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_t164rcm_kostnader_update(ref ds_object);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_t165rcm_kost_rader_update(ref ds_object);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_t166rcm_risiko_update(ref ds_object);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_t167rcm_beslutn_update(ref ds_object);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.oRelTables.Save_t168rcm_jobb_update(ref ds_object, true);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_t185rcm_resdeler_update(ref ds_object);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_analysehistorikk_update(ref ds_object);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_rcm_vedltilt_update(ref ds_object);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_rcm_revisjoner_update(ref ds_object);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }
                        s_message = this.oRelTables.Save_rel_rcm_objekt_update(ref ds_object);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }
                    }

                    // Saving new records
                    if (ds_object.HasChanges(DataRowState.Added))
                    {

                        // Only an analysis row that is itself new is checked for duplicates. New
                        // child rows on an existing analysis skip CheckExist.
                        if (ds_object.Tables["t163rcm_analyse"].Rows.Count > 0)
                        {
                            DataRow drtest = ds_object.Tables["t163rcm_analyse"].Rows[0];
                            if (drtest.RowState == DataRowState.Added)
                            {
                                s_message = CheckExist(this.activeconn, drtest);
                                if (s_message != "OK")
                                {
                                    throw new DatabaseException(s_message);
                                }
                            }

                        }
                        // The analysis row is inserted first, so its analyse_id can be read and
                        // passed to every child insert below.
                        s_message = this.Save_t163rcm_analyse_insert(ref ds_object, "t163rcm_analyse", null);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        // Stays null when the analysis table is empty, and is then passed to the
                        // child inserts as is.
                        string s_analyse_id = null;
                        if (ds_object.Tables["t163rcm_analyse"].Rows.Count > 0)
                        {
                            s_analyse_id = ds_object.Tables["t163rcm_analyse"].Rows[0]["analyse_id"].ToString();
                        }

                        s_message = this.Save_t164rcm_kostnader_insert(ref ds_object, s_analyse_id);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_t165rcm_kost_rader_insert(ref ds_object, s_analyse_id);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_t166rcm_risiko_insert(ref ds_object, s_analyse_id);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_t167rcm_beslutn_insert(ref ds_object, s_analyse_id);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.oRelTables.Save_t168rcm_jobb_insert(ref ds_object, s_analyse_id, null, null);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_t185rcm_resdeler_insert(ref ds_object, s_analyse_id);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_analysehistorikk_insert(ref ds_object, s_analyse_id);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_rcm_vedltilt_insert(ref ds_object, s_analyse_id);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.Save_rcm_revisjoner_insert(ref ds_object,  s_analyse_id);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.oRelTables.Save_rel_rcm_objekt_insert(ref ds_object,  s_analyse_id, null);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.oRelTables.Save_objekt_rel_insert(ref ds_object, "objekt_rel_i", s_analyse_id);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = this.oRelTables.Save_objekt_rel_insert(ref ds_object, "objekt_rel_d", s_analyse_id);
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                    }
                    // Keeps ObjectID in step with the saved analysis id after any save.
                    if (ds_object.Tables["t163rcm_analyse"].Rows.Count > 0)
                    {
                        this.ObjectID = ds_object.Tables["t163rcm_analyse"].Rows[0]["analyse_id"].ToString();
                    }
                }
                else
                {
                    // Thrown only when CheckPriv refuses, and reported like any database error.
                    throw new DatabaseException(cJTApplicationText.GetUserMessage("NOTPRIV"));
                }
            }
            catch (DatabaseException dbex)
            {
                s_message = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
            }
            return s_message;
        }
        #endregion


        # region Tilstandsstyrte metoder

        #region Properties

        #region Kostnadsegenskaper med vedlikehold

        /// <summary>
        /// Total corrective cost divided by anllevetid*skrittlengde. Example: anllevetid 120 and
        /// skrittlengde 1/12 divide the total by 10. Gives 0 when anllevetid is zero or negative.
        /// </summary>
        public double KVCostTotalAar
        {
            get
            {
                if (anllevetid>0)
                    return kvkosttot/(anllevetid*skrittlengde);
                else 
                    return 0;
            }
        }
        #endregion

        #region Kostnadsegenskaper med overhaling

        public double OHCostTotalAar
        {
            get
            {
                if (anllevetid > 0)
                    return ohkosttot / (anllevetid * skrittlengde);
                else 
                    return 0;
            }
        }

        #endregion

        #region Kostnadsegenskaper med tilstandskontroll

        public double TKCostTotalAar
        {
            get
            {
                if (anllevetid > 0)
                    return tkkosttot / (anllevetid * skrittlengde);
                else 
                    return 0;
            }
        }
        #endregion

        #region Totalkostnader

        /// <summary>
        /// These totals and counts hold the last values set by BeregnRCMKostnad, which resets them
        /// to 0 at the start of every run.
        /// </summary>
        public double KVCostTotal
        {
            get { return kvkosttot; }
        }

        public double OHCostTotal
        {
            get { return ohkosttot; }
        }

        public double TKCostTotal
        {
            get { return tkkosttot; }
        }

        /// <summary>
        /// Conditional failure probability up to the first overhaul, set only when BeregnRCMKostnad
        /// finds at least one overhaul.
        /// </summary>
        public double UKVSanns
        {
            get { return ukvsanns; }
        }

        public int AntOH
        {
            get { return nantoh; }
        }

        public double AntTK
        {
            get { return nanttk; }
        }

        #endregion

        #endregion

        #region Beregningsfunksjoner

        //Denne funksjonen beregner sannsynlighetene for inntreffelse av feilmode i løpet av et intervall, posisjonert på
        //et gitt tidsintervall.
        private double weibull(double tid, double p_alfa, double p_beta, int kum)
        {
            double tspab;
            double faktor;
            double temp;
            double q = 1;


            // temp is the Weibull survival value exp(-(tid/p_beta)^p_alfa). p_alfa acts as the
            // shape exponent and p_beta as the scale. At tid = p_beta, temp is e^-1, about 0.368.
            temp = Math.Exp(-Math.Pow(tid / p_beta, p_alfa));

            // kum 1 gives the cumulative failure probability 1 - temp, about 0.632 at tid =
            // p_beta. Any other value gives the density.
            if (kum == 1)
            {
                tspab = q - temp;                    // Kumulativ fordeling
            }
            else
            {
                // Density is (p_alfa/p_beta^p_alfa) * tid^(p_alfa-1) * temp. The parameter tid is
                // reused to hold the power term.
                faktor = p_alfa / Math.Pow(p_beta, p_alfa);
                tid = Math.Pow(tid, p_alfa - 1);
                tspab = (faktor * tid) * temp;   // Sannsynlighetstetthet
            }
            return tspab;
        }

        //Beregner sannsynlighetetttetthet for et gitt tidspunkt
        private double sannsynlighetstetthet(double tid)
        {
            return weibull(tid, alfa, beta, 0);
        }
        //Beregner funksjonssannsynlighet for et gitt tidspunkt
        private double funksjonssannsynlighet(double tid)
        {
            // One minus the cumulative value, which is the survival term exp(-(tid/beta)^alfa). It
            // is 1 at tid 0 for positive alfa.
            return 1 - weibull(tid, alfa, beta, 1);
        }
        //Beregner svikt sannsynlighet for et gitt tidspunkt
        private double sviktsannsynlighet(double tid)
        {
            return 1 - funksjonssannsynlighet(tid);
        }

        //Beregner svikthyppighet for et gitt tidspunkt
        private double svikthyppighet(double tid)
        {
            // Density divided by survival gives the failure rate at tid.
            return sannsynlighetstetthet(tid) / funksjonssannsynlighet(tid);
        }

        //Beregner punktsannsynlighet for et gitt tidspunkt
        private double punktsannsynlighet(double tid)
        {
            // Probability of failing within step tid, F(tid) - F(tid-1). For tid 1 this is F(1),
            // because F(0) is 0.
            return sviktsannsynlighet(tid) - sviktsannsynlighet(tid - 1);
        }
        //Beregner betinget svikt sannsynlighet for et gitt tidspunkt
        private double betingetsviktsannsynlighet(double tid)
        {
            // Failure probability within tid further steps, given survival through driftstid:
            // (F(tid+driftstid) - F(driftstid)) / R(driftstid).
            return (sviktsannsynlighet(tid + driftstid) - sviktsannsynlighet(driftstid)) / funksjonssannsynlighet(driftstid);
        }
        //Beregner betinget funksjonssannsynlighet for et gitt tidspunkt
        private double betingetfunksjonssannsynlighet(double tid)
        {
            return 1 - betingetsviktsannsynlighet(tid);
        }
        //Beregner betinget punktsannsynlighet for et gitt tidspunkt
        private double betingetpunktsannsynlighet(double tid)
        {
            // Conditional probability of failing within step tid, as the difference of consecutive
            // conditional cumulative values.
            return betingetsviktsannsynlighet(tid) - betingetsviktsannsynlighet(tid - 1);
        }
        //Beregner betinget svikthyppighet for et gitt tidspunkt
        private double betingetsvikthyppighet(double tid)
        {
            // Conditional failure in step tid divided by the conditional survival up to step
            // tid-1.
            return betingetpunktsannsynlighet(tid) / betingetfunksjonssannsynlighet(tid - 1);
        }

        #endregion
        #region Operasjonsbaserte funksjoner

        //Beregner sumverdier med diskontering.
        private double sumfaktor(int antskritt, int mellomskritt, int betinget)
        {
            int skritt;
            int skritt2;
            double faktor;
            // Indexes 1..10000 are used, and every caller in this code keeps antskritt at or below
            // 10000 before calling.
            double[] punkt = new double[10001];
            double sum = 0;

            // Zero steps or a negative offset give 0. This lets cost terms for empty intervals
            // drop out.
            if (antskritt > 0 && mellomskritt >= 0)
            {
                //Å starte med første skritt
                for (skritt = 1; skritt <= antskritt; skritt++)
                {
                    faktor = 0;
                    // Renewal recursion: punkt[k] = p(k) + sum over j<k of p(k-j)*punkt[j], so
                    // failures after an earlier failure also count. Example: punkt[2] = p(2) +
                    // p(1)*punkt[1]. The run time grows with the square of antskritt.
                    for (skritt2 = 1; skritt2 <= skritt - 1; skritt2++)
                    {
                        faktor = faktor + punktsannsynlighet(skritt - skritt2) * punkt[skritt2];
                    }

                    //Kontrollerer om punktsusannsynligheten er betinget.
                    if (betinget == 1)
                    {
                        // Only the first failure uses the conditional probability. Later renewals
                        // inside faktor always use the unconditional punktsannsynlighet.
                        punkt[skritt] = betingetpunktsannsynlighet(skritt) + faktor;
                    }
                    else
                    {
                        punkt[skritt] = punktsannsynlighet(skritt) + faktor;
                    }

                    //Diskonterer punktsannsynlighetene
                    sum = sum + punkt[skritt] * Math.Pow(diskont, (skritt + mellomskritt) * skrittlengde);
                    
                }
                // Sum of expected failures per step, each discounted by
                // diskont^((step+mellomskritt)*skrittlengde). Multiplying by a cost per failure
                // gives a present cost.
                return sum;
            }
            else
            {
                return 0;
            }
        }

        #endregion

        #region Analyse totalkostnadsfunksjoner

        //Beregner antall overhalinger
        private int antoh()
        {
            // First overhaul falls after ohint - driftstid steps and then every ohint steps.
            // Example: anllevetid 20, ohint 5, driftstid 2 gives rest 17, 17 % 5 = 2, so 3 + 1 = 4
            // overhauls, at steps 3, 8, 13 and 18.
            int antall;
            double rest;
            // ohint below 1 returns 0 and also avoids a modulo by zero.
            if ((int)ohint >= 1)
            {
                //Bestemmer antall overhalinger
                rest = anllevetid - (ohint - driftstid);
                // The remainder is taken on rest clamped at zero, so a negative rest counts no
                // overhaul.
                double rest2 = (int)Math.Max(rest, 0) % (int)ohint;
                if (rest < 0)
                {
                    rest = 0;
                }
                // An exact multiple is not rounded up. anllevetid 18 with the values above gives
                // rest 15 and 3 overhauls.
                if (rest2 == 0)
                {
                    antall = (int)(rest / ohint);
                }
                else
                {
                    antall = (int)(rest / ohint) + 1;
                }
                return antall;
            }
            else
            {
                return 0;
            }
        }

        //Beregner antall tilstandskontroller
        private int anttk()
        {
            // Controls fall every tkint steps, and one at the very end of the lifetime is not
            // counted. Example: anllevetid 20, tkint 5 gives 3 controls (5, 10, 15), and
            // anllevetid 22 gives 4.
            int antall;
            double rest = 0;
            // tkint below 1 returns 0, which avoids a modulo by zero.
            if ((int)tkint >= 1)
            {
                //Bestemmer antall tilstandskontroller
                rest = anllevetid;
                // rest2 is taken before the clamp to zero below.
                double rest2 = (int)rest % (int)tkint;
                if (rest < 0)
                {
                    rest = 0;
                }
                if (rest2 == 0)
                {
                    antall = (int)(rest / tkint) - 1;
                }
                else
                {
                    antall = (int)(rest / tkint);
                }
                return antall;
            }
            else
            {
                return 0;
            }
        }

        //Hovedfunksjon for å beregne RCM
        private void BeregnRCMKostnad()
        {
            //Lokale variabler

            double ohk1 = 0;       //Kostnader oh i inneværende intervall
            // Computes the present cost of corrective maintenance alone (kvkosttot), with periodic
            // overhauls (ohkosttot) and with condition checks (tkkosttot), from the Weibull fields
            // and cost inputs. It also sets ukvsanns, nantoh and nanttk.
            double ohk2 = 0;       //Kostnader i lukket interv
            double ohk3 = 0;       //Kostnader i avsluttende interv
            double tkk1 = 0;
            double tkk2 = 0;
            double tkk3 = 0;
            ukvsanns = 0;    //Overhaling i neste skritt
            int inneinterv = 0;
            int antint = 0;                    //Antall lukkede overhalingsintervall
            int resttid = 0;                   //Avsluttende overhalingsintervall
            int skritt = 0;
            int skritt2 = 0;
            double sum = 0;

            // All results are reset, so a lifetime outside 1..10000 leaves every total and count
            // at 0.
            kvkosttot = 0;      //Kostnader uten overhaling og tilstandskontroll
            ohkosttot = 0;      //OH kostnader
            tkkosttot = 0;      //TK kostnader

            nantoh = 0;
            nanttk = 0;


            //Kost med vedlikehold, antall, kost og diskontering
            if (anllevetid > 0 && anllevetid <= 10000)
            {
                sum = sumfaktor((int)anllevetid, 0, 1);
                kvkosttot = kvkost * sum;
                //Kalkulasjon av kostnader knyttet til overhaling og tilstandskontroll
                nantoh = antoh();
                nanttk = anttk();
            }

            //Utfører kalkulasjon dersom det gjennomføres overhaling i analyseperioden.
            if (nantoh > 0)
            {
                // Example from antoh: anllevetid 20, ohint 5, driftstid 2 gives inneinterv 3,
                // antint 5, resttid 3 + 3*5 = 18 and skritt3 2.
                ukvsanns = betingetsviktsannsynlighet(ohint - driftstid);
                inneinterv = (int)(ohint - driftstid);               // Skritt til første overhaling.
                antint = (int)ohint;                                 // Andre overhaleingsintervall
                resttid = inneinterv + (nantoh - 1) * antint;        // Første skritt i siste interv
                int skritt3 = (int)(anllevetid - resttid);           // Antall skritt siste interv.
                // A last interval that starts after the end of the lifetime adds no steps.
                if (skritt3 < 0)
                {
                    skritt3 = 0;
                }
                
                //Beregner overhalingskost i første intervall
                if (inneinterv >=0 && inneinterv <=10000 && antint >=0 && antint <=10000 && skritt3 >= 0 && skritt3 <=10000)
                {
                    // First interval: the first overhaul cost discounted to step inneinterv, plus
                    // corrective cost over those steps with conditional probabilities.
                    ohk1 = (ohkost * Math.Pow(diskont, inneinterv * skrittlengde)) + (kvkost * sumfaktor(inneinterv, 0, 1));
                    ohk2 = 0;
                    for (skritt2 = 1; skritt2 <= nantoh - 1; skritt2++)
                    {
                        // Each full interval adds an overhaul discounted to its end and corrective
                        // cost over antint steps. Those steps are offset by the interval start and
                        // use unconditional probabilities, with restart after each overhaul.
                        ohk2 = ohk2 + (ohkost * Math.Pow(diskont, (inneinterv + skritt2 * antint) * skrittlengde)) + (kvkost * sumfaktor(antint, inneinterv + (skritt2 - 1) * antint, 0));
                    }
                    // The last, partial interval has corrective cost only, over skritt3 steps from
                    // resttid.
                    ohk3 = kvkost * sumfaktor(skritt3, resttid, 0);
                    ohkosttot = ohk1 + ohk2 + ohk3;
                }
            }
            if (nanttk > 0)
            {
                // An investment paid once, then each control's cost discounted to step k*tkint.
                tkk1 = tkinvest;
                skritt2 = nanttk;
                for (skritt = 1; skritt <= skritt2; skritt++)
                {
                    tkk2 = tkk2 + (tkkost * Math.Pow(diskont, skritt * tkint * skrittlengde));
                }
                tkk3 = (1 - tkgod) * kvkosttot;
                sum = tkgod * ohkost * sum;
                tkkosttot = tkk1 + tkk2 + tkk3 + sum;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Converts a unit code to its fraction of a year: "M" 1/12, "U" 1/52, "D" 1/365, "T"
        /// 1/8760. Any other non-empty code gives 1 and an empty code gives 0. A null argument
        /// throws on Length.
        /// </summary>
        private double Aarfaktor(string s_enh)
        {
            if (s_enh.Length > 0)
            {
                if (s_enh == "M")
                {
                    return ((double)1 / (double)12);
                }
                else if (s_enh == "U")
                {
                    return ((double)1 / (double)52);
                }
                else if (s_enh == "D")
                {
                    return ((double)1 / (double)365);
                }
                else if (s_enh == "T")
                {
                    return ((double)1 / (double)8760);
                }
                else
                {
                    return (double)1;
                }
            }
            else
            {
                return 0;
            }            
        }

    }
}
