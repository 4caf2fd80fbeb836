/*
 * Decides whether a workflow box may be chosen and whether an event is allowed on an object, by
 * running SQL checks against the t271workflow_setup and t272workflow_data tables.
 * CheckAllowedEvent loads the setup rows for the workflow's categories and builds a Hashtable of
 * cDecisionElement keyed by id. It then asks CheckWorkFlowBox about the box whose eventtekst
 * matches the event. CheckWorkFlowBox picks which condition text and box number apply and passes
 * them to CheckBoxStatus, which turns the condition into a query and reports whether it returns
 * any row. Each method catches its exceptions and returns a default value instead of throwing.
 */
using System;
using System.Collections;
using System.Data;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
    /// <summary>
    /// Klasse for WorkFlow funksjonalitet
    /// </summary>
    public class cWorkFlow
    {
        /// <summary>
        /// Returns true only when the query built from s_checktext returns one or more rows. An
        /// empty check text, an unknown keyword or any failure gives false. Three fixed keywords
        /// check the box's own row in t272workflow_data, while text starting with "select" in any
        /// case is run as a template with placeholders.
        /// </summary>
        public static bool CheckBoxStatus(DatabaseHandler conn, string s_workflow_id, string s_checktext, string s_boxno, string s_relobject)
        {//Sjekk boksinnhold
            bool b_resultat = false;
            string s_status = "OK";

            try
            {
                string s_sql = "";

                if (s_checktext.Length > 0)
                {//Det er Status eller viderebetingelse registrert
                    // Parsing to long and back turns a non-numeric id into a FormatException,
                    // caught below as false, and normalises ids such as "007" to "7" before they
                    // are joined into SQL.
                    s_workflow_id = long.Parse(s_workflow_id).ToString();
                    s_boxno = long.Parse(s_boxno).ToString();
                    if (s_checktext == "relobjectexists")
                    {
                        s_sql = "select 1 from t272workflow_data where workflow_id = " + s_workflow_id + " and nr = " + s_boxno + " and rel_kategori is not null and rel_objectid is not null";
                    }
                    else if (s_checktext == "relstatusclosed")
                    {
                        s_sql = "select 1 from t272workflow_data where workflow_id = " + s_workflow_id + " and nr = " + s_boxno + " and status = 'L'";

                    }
                    else if (s_checktext == "CommentAdded")
                    {
                        s_sql = "select 1 from t272workflow_data where workflow_id = " + s_workflow_id + " and nr = " + s_boxno + " and status = 'O' and merknad is not null";

                    }
                    else if (s_checktext.ToLower().StartsWith("select"))
                    {
                        string s_objectid = "";
                        // The rel_objectid stored on the box's row takes precedence; the
                        // s_relobject parameter is used only when this lookup gives an empty
                        // string.
                        s_objectid = HelpClasses.GetDBText("select rel_objectid from t272workflow_data where workflow_id = " + s_workflow_id + " and nr = " + s_boxno).ToString();
                        if (s_objectid.Length == 0)
                        {//Hent fra parameter
                            if (s_relobject != null && s_relobject.Length > 0)
                            {
                                s_objectid = long.Parse(s_relobject).ToString();
                            }
                            else
                            {
                                // A null or empty parameter passes through unchanged, which sends
                                // the template to the subquery branch below.
                                s_objectid = s_relobject;
                            }
                        }
                        s_sql = s_checktext;
                        if (s_objectid != null && s_objectid.Length > 0)
                        {//Ersatt med oppgitt objektid
                            // With a known object id, every "{rel_objectid}" in the template is
                            // replaced by that number.
                            s_sql = s_sql.Replace("{rel_objectid}", s_objectid);
                        }
                        else
                        {//Hent fra arbeidsflyten
                            // Only the exact text "= {rel_objectid}" is rewritten, so a
                            // placeholder written without "= " stays as it is. For example, "...
                            // where id = {rel_objectid}" becomes "... where id in (select
                            // rel_objectid ...)" over the box's related objects.
                            s_sql = s_sql.Replace("= {rel_objectid}", "in (select rel_objectid from t272workflow_data where workflow_id = " + s_workflow_id + " and nr = " + s_boxno + " and rel_kategori is not null and rel_objectid is not null)");
                        }
                        s_sql = s_sql.Replace("{workflow_id}", s_workflow_id);
                    }
                    // s_sql stays empty for an unrecognised keyword, so no query runs and the
                    // result stays false.
                    if (s_sql.Length > 0)
                    {
                        //Sjekk om setning returnerer noe - ok
                        DataSet ds = new DataSet();
                        // GetDataSet signals success with "OK"; any other value is treated as
                        // error text. Only the row count of the first table matters.
                        s_status = conn.GetDataSet(ds, "dummy", s_sql);
                        if (s_status != "OK")
                        {//ERROR
                            throw new DatabaseException(s_status);
                        }
                        else if (ds.Tables[0].Rows.Count > 0)
                        {
                            b_resultat = true;
                        }
                    }
                }
            }
            catch (DatabaseException)
            {//ERROR
                // Database errors and parse failures alike report the box condition as not met.
                b_resultat = false;
            }
            catch (Exception)
            {

                b_resultat = false;
            }
            return b_resultat;
        }

        /// <summary>
        /// Sjekk om det er lov å velge merket box basert på grunnlag
        /// </summary>
        /// <param name="b_next"></param>
        /// <param name="conn"></param>
        /// <param name="s_workflow_id"></param>
        /// <param name="s_relobject"></param>
        /// <param name="ElementArray"></param>
        /// <param name="in_clickedelement"></param>
        /// <param name="s_boxid"></param>
        /// <returns></returns>
        public static bool CheckWorkFlowBox(bool b_next, DatabaseHandler conn, string s_workflow_id, string s_relobject, Hashtable ElementArray, cDecisionElement in_clickedelement, string s_boxid)
        {
            // Result stays false when no element is found, for example when s_boxid is not a key,
            // because the Hashtable indexer then yields null.
            bool b_resultat = false;

            cDecisionElement this_clickedelement = null;

            if (in_clickedelement != null)
            {
                // An element passed in directly takes precedence over the lookup by s_boxid.
                this_clickedelement = in_clickedelement;
            }
            else
            {
                this_clickedelement = (cDecisionElement)ElementArray[s_boxid];
            }
            if (this_clickedelement != null)
            {
                // An END box whose click event is CloseWF is allowed whatever b_next is.
                if (this_clickedelement.Type == "END" && this_clickedelement.KlikkHendelse == "CloseWF")
                {//Det er og en klikkboks
                    b_resultat = true;
                }
                else if (!b_next)
                {//Fra og med
                    // With b_next false, the box's own VidereBetingelse is checked, falling back
                    // to FargeBetingelse. If both are empty, CheckBoxStatus receives empty text
                    // and returns false.
                    string s_check_status = this_clickedelement.VidereBetingelse;
                    if (s_check_status.Length == 0)
                    {
                        s_check_status = this_clickedelement.FargeBetingelse;
                    }
                    b_resultat = CheckBoxStatus(conn, s_workflow_id, s_check_status, this_clickedelement.ID, s_relobject);
                }
                else if (this_clickedelement.VidereBoxidSjekk.Length > 0)
                {//Sjekk forrige boxstatus, også via ja/nei
                    // With b_next true and VidereBoxidSjekk set, the condition of that referenced
                    // box decides. A missing referenced element, or one with no condition text,
                    // leaves the result false.
                    cDecisionElement dc_element = (cDecisionElement)ElementArray[this_clickedelement.VidereBoxidSjekk];
                    if (dc_element != null)
                    {
                        string s_check_status = dc_element.VidereBetingelse;
                        if (s_check_status.Length == 0)
                        {
                            s_check_status = dc_element.FargeBetingelse;
                        }
                        if (s_check_status.Length > 0)
                        {
                            string s_prev_boxid = this_clickedelement.VidereBoxidSjekk;
                            if (dc_element.KlikkHendelse.StartsWith("BOXID:"))
                            {
                                // "BOXID:" is six characters long. For example, KlikkHendelse
                                // "BOXID:12" makes the check read box 12's data row while still
                                // using the referenced box's condition.
                                s_prev_boxid = dc_element.KlikkHendelse.Substring(6);
                            }
                            b_resultat = CheckBoxStatus(conn, s_workflow_id, s_check_status, s_prev_boxid, s_relobject);

                        }
                    }
                }
                else
                {
                    // With b_next true and no box to check, the choice is allowed without any
                    // query.
                    b_resultat = true;
                }
            }


            return b_resultat;
        }

        /// <summary>
        /// Sjekk at event er lov på objektet
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_objectid"></param>
        /// <param name="s_cat"></param>
        /// <param name="s_event"></param>
        /// <returns></returns>
        public static bool CheckAllowedEvent(DatabaseHandler conn, string s_workflow_id, string s_objectid, string s_cat, string s_event)
        {
            // Defaults to true, so an event that no box in the setup declares, or any failure
            // below, leaves the event allowed.
            bool b_resultat = true;
            string s_status = "OK";
            try
            {
                DataTable dt = new DataTable();
                Hashtable ht = new Hashtable();
                s_workflow_id = long.Parse(s_workflow_id).ToString();

                // Loads the setup boxes of every category that appears in this workflow's data
                // rows, ordered by id.
                string s_sql = "select id, kategori, tekst_no, tekst_en, tekst_se, tekst_de, tekst_es, tekst_fr, obj_type, obj_verdikode, ja_id, nei_id, koord_x, koord_y, bredde, hoyde, eventtekst, ja_utgang, nei_utgang, oversikt, startboks, farge1, farge2, farge3, fargebetingelse, viderebetingelse, videreboxidsjekk, klikkhendelse, hjelpetekst, sqltekst from t271workflow_setup where kategori in (select kategori from t272workflow_data where workflow_id = " + s_workflow_id + ") order by id";

                s_status = conn.GetDataTable(dt, s_sql);
                if (s_status != "OK")
                {//ERROR
                    throw new DatabaseException(s_status);
                }
                else
                {
                    // Single quotes are doubled so the event text fits inside the DataTable.Select
                    // string literal; a null event becomes an empty filter.
                    string s_filter_event = (s_event == null) ? "" : s_event.Replace("'", "''");
                    DataRow[] dr_evs = dt.Select("eventtekst = '" + s_filter_event + "'");
                    if (dr_evs.Length > 0)
                    {//Prosesser test
                        string s_evboxid = "";
                        foreach (DataRow dr in dt.Rows)
                        {//Gjenopprett
                            string s_id = dr["id"].ToString();
                            // This compares the raw event text. Since the loop runs over all rows,
                            // the last matching id in id order is kept.
                            if (dr["eventtekst"].ToString() == s_event)
                            {
                                s_evboxid = s_id;
                            }
                            cDecisionElement cde = new cDecisionElement(dr);
                            // Hashtable.Add throws on a duplicate id; that exception is caught
                            // below and the result stays true.
                            ht.Add(s_id, cde);
                            // Links are recomputed over all elements added so far on every row.
                            // After the last row, Yes/No references point to loaded elements, and
                            // ids not loaded give null.
                            foreach (string s_key in ht.Keys)
                            {
                                cDecisionElement each_de = (cDecisionElement)ht[s_key];
                                each_de.YesElement = (cDecisionElement)ht[each_de.YesID];
                                each_de.NoElement = (cDecisionElement)ht[each_de.NoID];
                            }
                        }
                        if (s_evboxid.Length > 0)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {//Prosesser status for alle boxene
                                string s_id = dr["id"].ToString();
                                // Boxes are evaluated with b_next false in id order. The loop
                                // stops at the event's box, whose result becomes the answer.
                                bool b_status = FDVSQL.cWorkFlow.CheckWorkFlowBox(false, conn, s_workflow_id, s_objectid, ht, null, s_id);
                                if (s_id == s_evboxid)
                                {
                                    b_resultat = b_status;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (DatabaseException)
            {//ERROR
                //Fortsett - vis ingen feilmeldinger
            }
            catch (Exception)
            {//ERROR
            }
            // Without a matching event box the initial true is returned.
            return b_resultat;
        }
    }
}
