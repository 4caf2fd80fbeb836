/*
 * Decides whether workflow boxes are open or closed, and whether an event is allowed, by running
 * SQL checks against workflow data rows. CheckBoxStatus builds or takes a query for one box and
 * reports whether it returns any row. CheckWorkFlowBox picks the check text from a decision
 * element, or from a linked check element, and hands it to CheckBoxStatus. CheckAllowedEvent loads
 * the workflow's setup rows, links them into elements in a Hashtable keyed by box id, and
 * evaluates the box whose event text matches. Ids pass through NumberOnly before being
 * concatenated into SQL.
 */
using System;

using System.Data;

using JTDBConn;
using JTLib;

namespace WELDEBEX
{
    public class cWorkFlow
    {
        /// <summary>
        /// Returns the trimmed input when it parses as a long, otherwise "0". For example, " 42 "
        /// gives "42", while "4a" or null gives "0".
        /// </summary>
        static string NumberOnly(string s_value)
        {
            long l_value;
            return long.TryParse(s_value, out l_value) ? s_value.Trim() : "0";
        }

        /// <summary>
        /// The three keywords map to fixed queries on the box's data row, and text starting with
        /// "select" in any case is run after placeholder substitution. Any other text runs nothing
        /// and gives false. The result is true only when the first returned table has at least one
        /// row, and any exception gives false.
        /// </summary>
        public static bool CheckBoxStatus(cDBConn conn, string s_workflow_id, string s_checktext, string s_boxno, string s_relobject)
        {
            bool b_result = false;
            string sReturn = "OK";

            try
            {
                string s_execstring = "";
                string s_wf_id = NumberOnly(s_workflow_id);
                string s_nr = NumberOnly(s_boxno);

                // Empty check text yields false, and null text throws here, is caught, and also
                // yields false.
                if (s_checktext.Length > 0)
                {
                    if (s_checktext == "relobjectexists")
                    {
                        s_execstring = "select 1 from t272workflow_data where workflow_id = " + s_wf_id + " and nr = " + s_nr + " and rel_kategori is not null and rel_objectid is not null"; 
                    }
                    else if (s_checktext == "relstatusclosed")
                    {
                        s_execstring = "select 1 from t272workflow_data where workflow_id = " + s_wf_id + " and nr = " + s_nr + " and status = 'L'"; 
                    }
                    else if (s_checktext == "CommentAdded")
                    {
                        s_execstring = "select 1 from t272workflow_data where workflow_id = " + s_wf_id + " and nr = " + s_nr + " and status = 'O' and merknad is not null"; 
                    }
                    else if (s_checktext.ToLower().StartsWith("select"))
                    {
                        s_execstring = s_checktext;
                        // With a related object id the placeholders are filled directly. Without
                        // one, only the exact text "= {rel_objectid}" is rewritten into an
                        // in-subquery over the box's related objects, so a placeholder written any
                        // other way stays in the SQL.
                        if(s_relobject !=null && s_relobject.Length > 0)
                        {
                            // The quoted form is replaced first, with quotes in the raw id
                            // doubled. Replacing the bare placeholder first would also rewrite the
                            // one inside the quotes with the numeric form.
                            s_execstring = s_execstring.Replace("'{rel_objectid}'", "'" + s_relobject.Replace("'", "''") + "'");
                            s_execstring = s_execstring.Replace("{rel_objectid}", NumberOnly(s_relobject));
                        }
                        else
                            s_execstring = s_execstring.Replace("= {rel_objectid}", "in (select rel_objectid from t272workflow_data where workflow_id = " + s_wf_id + " and nr = " + s_nr + 
                                                                                " and rel_kategori is not null and rel_objectid is not null)"); 
                        // The workflow id placeholder is filled in every select case, whether or
                        // not a related object was given.
                        s_execstring = s_execstring.Replace("{workflow_id}", s_wf_id);
                    }

                    if (s_execstring.Length > 0)
                    {
                        DataSet ds_test = new DataSet();
                        // Any status other than "OK" is thrown as cDBException and caught below,
                        // so a failed query counts as a closed box.
                        sReturn = conn.GetDataSet(ref ds_test, "dummy", s_execstring);
                        if (sReturn != "OK")
                            throw new cDBException(sReturn);

                        if (ds_test.Tables[0].Rows.Count > 0)
                            b_result = true;
                    }
                }
            }
            catch (cDBException)
            {
                b_result = false;
            }
            catch (Exception)
            {
                b_result = false;
            }
            
            return b_result;
        }



        /// <summary>
        /// Uses the clicked element when given, else looks the box up by id. An END box with
        /// CloseWF is always true. With b_next false the box's own condition is checked. With
        /// b_next true the element named in VidereBoxidSjekk is checked, and no such name gives
        /// true, while a missing element or empty condition gives false.
        /// </summary>
        public static bool CheckWorkFlowBox(bool b_next, cDBConn conn, string s_workflow_id, string s_relobject, System.Collections.Hashtable ElementArray, cDecisionElement in_clickedelement, string s_boxid)
        {
            bool b_result = false;
            cDecisionElement dec_el = null;

            if (in_clickedelement != null)
                dec_el = in_clickedelement;
            else
                dec_el = (cDecisionElement)ElementArray[s_boxid];            

            if (dec_el != null)
            {
                if (dec_el.Type == "END" && dec_el.KlikkHendelse == "CloseWF") // End box for closing
                {
                    b_result = true;
                }
                else
                {
                    if (!b_next)
                    {
                        // Check if Box is opened
                        string sCheckText = dec_el.VidereBetingelse;
                        // VidereBetingelse takes precedence, and FargeBetingelse is used only when
                        // it is empty.
                        if (sCheckText.Length == 0)
                            sCheckText = dec_el.FargeBetingelse;

                        b_result = cWorkFlow.CheckBoxStatus(conn, s_workflow_id, sCheckText, dec_el.ID, s_relobject);
                    }
                    else
                    {
                        if (dec_el.VidereBoxidSjekk.Length > 0)
                        {
                            cDecisionElement chk_el = (cDecisionElement)ElementArray[dec_el.VidereBoxidSjekk];
                            if (chk_el != null)
                            {
                                string sCheckText = chk_el.VidereBetingelse;
                                if (sCheckText.Length == 0)
                                    sCheckText = chk_el.FargeBetingelse;

                                if (sCheckText.Length > 0)
                                {
                                    string sChkBoxId = dec_el.VidereBoxidSjekk;
                                    // A "BOXID:" prefix redirects the check to another box number,
                                    // e.g. "BOXID:17" gives "17".
                                    if (chk_el.KlikkHendelse.StartsWith("BOXID:"))
                                        sChkBoxId = chk_el.KlikkHendelse.Substring(6);

                                    // Check if Box is closed
                                    b_result = cWorkFlow.CheckBoxStatus(conn, s_workflow_id, sCheckText, sChkBoxId, s_relobject);
                                }
                            }
                        }
                        else
                        {
                            b_result = true;
                        }
                    }
                }
            }

            return b_result;
        }


        /// <summary>
        /// The result starts true and stays true when no setup row carries the event text, when the
        /// query fails, or on any exception. Otherwise it is the open-status of the matching box.
        /// </summary>
        public static bool CheckAllowedEvent(cDBConn conn, string s_workflow_id, string s_objectid, string s_cat, string s_event)
        {
            bool b_result = true;

            string sReturn = "OK";
            try
            {
                DataTable dtElements = new DataTable();
                System.Collections.Hashtable ElementArray = new System.Collections.Hashtable();
                string sEventBoxId = "";

                // Loads setup rows for every category referenced by this workflow's data rows,
                // ordered by id.
                string sSQLTekst = "select id, kategori, tekst_no, tekst_en, tekst_se, tekst_de, tekst_es, tekst_fr, " +
                                      " obj_type, obj_verdikode, ja_id, nei_id, koord_x, koord_y, bredde, hoyde, eventtekst, ja_utgang, nei_utgang, oversikt, startboks, " +
                                      " farge1, farge2, farge3, fargebetingelse, viderebetingelse, videreboxidsjekk, klikkhendelse, hjelpetekst, sqltekst " +
                                      " from t271workflow_setup where kategori in (select kategori from t272workflow_data where workflow_id = " + NumberOnly(s_workflow_id) + ") order by id";

                sReturn = conn.GetDataTable(ref dtElements, sSQLTekst);
                if (sReturn != "OK")
                    throw new cDBException(sReturn);

                if (dtElements.Select("eventtekst = '" + (s_event == null ? null : s_event.Replace("'", "''")) + "'").Length > 0)
                {
                    string sEventId = "";
                    foreach (DataRow dr in dtElements.Rows)
                    {
                        string sBoxId = dr["id"].ToString();
                        // If several rows carry the event text, the last one in id order wins.
                        if (dr["eventtekst"].ToString() == s_event)
                            sEventId = sBoxId;

                        // making elements
                        cDecisionElement dec_el = new cDecisionElement(dr);
                        // Hashtable.Add throws on a duplicate id, which is caught and leaves the
                        // result true.
                        ElementArray.Add(sBoxId, dec_el);

                        // connecting Yes and No elements
                        foreach (string s_key in ElementArray.Keys)
                        {
                            cDecisionElement dec_el_atom = (cDecisionElement)ElementArray[s_key];

                            dec_el_atom.YesElement = (cDecisionElement)ElementArray[dec_el_atom.YesID];
                            dec_el_atom.NoElement = (cDecisionElement)ElementArray[dec_el_atom.NoID];
                        }
                    }

                    if (sEventId.Length > 0)
                    {
                        // Boxes are evaluated in row order up to the matching one, and only the
                        // matching box's result is kept.
                        foreach (DataRow dr in dtElements.Rows)
                        {
                            string sBoxId = dr["id"].ToString();
                            // A null clicked element forces lookup by id, and false checks whether
                            // the box is open rather than its next-step condition.
                            bool bresult = cWorkFlow.CheckWorkFlowBox(false, conn, s_workflow_id, s_objectid, ElementArray, null, sBoxId);
                            if (sBoxId == sEventId)
                            {
                                b_result = bresult;
                                break;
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

            return b_result;
        }

    }
}
