/*
 * Loads one analysis and its related tables into the shared DataSet ds_object, then works on that
 * in-memory copy: building cost rollups, reading risk, adding relation rows and marking rows
 * deleted. GetDataAndDetail fills the analysis table first, then with detail the cost, risk,
 * decision, job, equipment, history, image, document and revision tables, each under its own table
 * name. AddCostRel and the other helpers assume those tables and the analysis row already exist,
 * so GetData or GetDataAndDetail has to run before them. Database helpers return "OK" or an error
 * text; errors become cDBException and are shown through cUserMessage rather than passed to the
 * caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using JTDBConn;

namespace WELDEBEX
{
    public partial class cAnalysis : cObject
    {
        /// <summary>
        /// Makes sure the cost header table holds a KV, a PV and a TK row, then builds computed
        /// cost columns and relations once per DataSet. Each cost line takes its price into the
        /// column for its vedltype and kosttype; those columns are summed into the matching header,
        /// and the headers are summed into the analysis row. The headers are added before the
        /// relations so every cost line of these three types has a parent to sum into.
        /// </summary>
        public void AddCostRel()
        {
            bool b_kv = false;
            bool b_pv = false;
            bool b_tk = false;
            // Records which of the three vedltypes already have a header; duplicates change
            // nothing, and an empty table leaves all three flags false.
            if (ds_object.Tables["t164rcm_kostnader"].Rows.Count > 0)
            {
                foreach (DataRow dr in ds_object.Tables["t164rcm_kostnader"].Rows)
                {
                    if (dr["vedltype"].ToString() == "KV")
                    {
                        b_kv = true;
                    }
                    if (dr["vedltype"].ToString() == "PV")
                    {
                        b_pv = true;
                    }
                    if (dr["vedltype"].ToString() == "TK")
                    {
                        b_tk = true;
                    }
                }
            }
            // Only missing headers are added, with just analyse_id and vedltype set; e.g. with KV
            // and TK already present, only a PV row is added.
            DataRow r;
            if (!b_kv)
            {
                r = ds_object.Tables["t164rcm_kostnader"].NewRow();
                r["analyse_id"] = ObjectID;
                r["vedltype"] = "KV";
                ds_object.Tables["t164rcm_kostnader"].Rows.Add(r);
            }
            if (!b_pv)
            {
                r = ds_object.Tables["t164rcm_kostnader"].NewRow();
                r["analyse_id"] = ObjectID;
                r["vedltype"] = "PV";
                ds_object.Tables["t164rcm_kostnader"].Rows.Add(r);
            }
            if (!b_tk)
            {
                r = ds_object.Tables["t164rcm_kostnader"].NewRow();
                r["analyse_id"] = ObjectID;
                r["vedltype"] = "TK";
                ds_object.Tables["t164rcm_kostnader"].Rows.Add(r);
            }
            // The presence of the first computed column marks the setup as done; running it again
            // would fail, because a DataTable rejects duplicate column and relation names.
            if (!ds_object.Tables["t165rcm_kost_rader"].Columns.Contains("compute_kv_costs_p"))
            {
                // Each expression yields pris when both codes match and 0 otherwise; e.g. a line
                // with vedltype PV, kosttype RT and pris 500 gives compute_pv_costs_rt = 500 and
                // compute_pv_costs_tot = 500, with every other computed column 0.
                ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_kv_costs_p", typeof(double), "iif(vedltype='KV' and kosttype='P',pris,0)");
                ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_pv_costs_p", typeof(double), "iif(vedltype='PV' and kosttype='P',pris,0)");
                ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_tk_costs_p", typeof(double), "iif(vedltype='TK' and kosttype='P',pris,0)");
                ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_kv_costs_rt", typeof(double), "iif(vedltype='KV' and kosttype='RT',pris,0)");
                ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_pv_costs_rt", typeof(double), "iif(vedltype='PV' and kosttype='RT',pris,0)");
                ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_tk_costs_rt", typeof(double), "iif(vedltype='TK' and kosttype='RT',pris,0)");
                ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_kv_costs_n", typeof(double), "iif(vedltype='KV' and kosttype='N',pris,0)");
                ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_pv_costs_n", typeof(double), "iif(vedltype='PV' and kosttype='N',pris,0)");
                ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_tk_costs_n", typeof(double), "iif(vedltype='TK' and kosttype='N',pris,0)");
                ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_kv_costs_u", typeof(double), "iif(vedltype='KV' and kosttype='U',pris,0)");
                ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_pv_costs_u", typeof(double), "iif(vedltype='PV' and kosttype='U',pris,0)");
                ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_tk_costs_u", typeof(double), "iif(vedltype='TK' and kosttype='U',pris,0)");
                ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_kv_costs_d", typeof(double), "iif(vedltype='KV' and kosttype='D',pris,0)");
                ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_pv_costs_d", typeof(double), "iif(vedltype='PV' and kosttype='D',pris,0)");
                ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_tk_costs_d", typeof(double), "iif(vedltype='TK' and kosttype='D',pris,0)");
                ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_kv_costs_tot", typeof(double), "iif(vedltype='KV',pris,0)");
                ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_pv_costs_tot", typeof(double), "iif(vedltype='PV',pris,0)");
                ds_object.Tables["t165rcm_kost_rader"].Columns.Add("compute_tk_costs_tot", typeof(double), "iif(vedltype='TK',pris,0)");

                //Create relation between headers and rows
                DataRelation dr = new DataRelation("RCM_KOST"
                                    , ds_object.Tables["t163rcm_analyse"].Columns["analyse_id"]
                                    , ds_object.Tables["t164rcm_kostnader"].Columns["analyse_id"]);
                // A relation added to a DataSet also creates key constraints, so constraint
                // checking is turned off first to keep the loaded rows from being checked against
                // them.
                ds_object.EnforceConstraints = false;
                ds_object.Relations.Add(dr);

                // The header-to-line link uses both analyse_id and vedltype, so a cost line only
                // rolls up into the header of its own type; lines with any other vedltype have no
                // parent and count nowhere.
                DataColumn[] parentCols;
                DataColumn[] childCols;
                //Create relation between objectheaders and specific headers
                parentCols = new DataColumn[2];
                parentCols[0] = ds_object.Tables["t164rcm_kostnader"].Columns["analyse_id"];
                parentCols[1] = ds_object.Tables["t164rcm_kostnader"].Columns["vedltype"];
                childCols = new DataColumn[2];
                childCols[0] = ds_object.Tables["t165rcm_kost_rader"].Columns["analyse_id"];
                childCols[1] = ds_object.Tables["t165rcm_kost_rader"].Columns["vedltype"];

                DataRelation vedl = new DataRelation("RCM_KOSTRAD", parentCols, childCols);
                ds_object.Relations.Add(vedl);

                // An unqualified Child reference works only while the table has a single child
                // relation; adding another child relation to t164 or t163 would require these
                // expressions to name RCM_KOSTRAD or RCM_KOST.
                ds_object.EnforceConstraints = false;
                // Because a header's children share its vedltype, only the columns for its own
                // type come out nonzero; e.g. KV lines with P 100 and D 50 give that header
                // compute_kv_costs_p 100, compute_kv_costs_d 50 and compute_kv_costs_tot 150.
                ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_kv_costs_p", typeof(double), "Sum(Child.compute_kv_costs_p)");
                ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_pv_costs_p", typeof(double), "Sum(Child.compute_pv_costs_p)");
                ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_tk_costs_p", typeof(double), "Sum(Child.compute_tk_costs_p)");
                ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_kv_costs_rt", typeof(double), "Sum(Child.compute_kv_costs_rt)");
                ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_pv_costs_rt", typeof(double), "Sum(Child.compute_pv_costs_rt)");
                ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_tk_costs_rt", typeof(double), "Sum(Child.compute_tk_costs_rt)");
                ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_kv_costs_n", typeof(double), "Sum(Child.compute_kv_costs_n)");
                ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_pv_costs_n", typeof(double), "Sum(Child.compute_pv_costs_n)");
                ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_tk_costs_n", typeof(double), "Sum(Child.compute_tk_costs_n)");
                ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_kv_costs_u", typeof(double), "Sum(Child.compute_kv_costs_u)");
                ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_pv_costs_u", typeof(double), "Sum(Child.compute_pv_costs_u)");
                ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_tk_costs_u", typeof(double), "Sum(Child.compute_tk_costs_u)");
                ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_kv_costs_d", typeof(double), "Sum(Child.compute_kv_costs_d)");
                ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_pv_costs_d", typeof(double), "Sum(Child.compute_pv_costs_d)");
                ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_tk_costs_d", typeof(double), "Sum(Child.compute_tk_costs_d)");
                ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_kv_costs_tot", typeof(double), "Sum(Child.compute_kv_costs_tot)");
                ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_pv_costs_tot", typeof(double), "Sum(Child.compute_pv_costs_tot)");
                ds_object.Tables["t164rcm_kostnader"].Columns.Add("compute_tk_costs_tot", typeof(double), "Sum(Child.compute_tk_costs_tot)");

                // These second-level sums read the header columns just created, so they have to be
                // added after them; the analysis row then totals all three headers, e.g.
                // compute_kv_costs_tot 150 from the example above.
                ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_kv_costs_p", typeof(double), "Sum(Child.compute_kv_costs_p)");
                ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_pv_costs_p", typeof(double), "Sum(Child.compute_pv_costs_p)");
                ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_tk_costs_p", typeof(double), "Sum(Child.compute_tk_costs_p)");
                ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_kv_costs_rt", typeof(double), "Sum(Child.compute_kv_costs_rt)");
                ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_pv_costs_rt", typeof(double), "Sum(Child.compute_pv_costs_rt)");
                ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_tk_costs_rt", typeof(double), "Sum(Child.compute_tk_costs_rt)");
                ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_kv_costs_n", typeof(double), "Sum(Child.compute_kv_costs_n)");
                ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_pv_costs_n", typeof(double), "Sum(Child.compute_pv_costs_n)");
                ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_tk_costs_n", typeof(double), "Sum(Child.compute_tk_costs_n)");
                ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_kv_costs_u", typeof(double), "Sum(Child.compute_kv_costs_u)");
                ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_pv_costs_u", typeof(double), "Sum(Child.compute_pv_costs_u)");
                ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_tk_costs_u", typeof(double), "Sum(Child.compute_tk_costs_u)");
                ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_kv_costs_d", typeof(double), "Sum(Child.compute_kv_costs_d)");
                ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_pv_costs_d", typeof(double), "Sum(Child.compute_pv_costs_d)");
                ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_tk_costs_d", typeof(double), "Sum(Child.compute_tk_costs_d)");
                ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_kv_costs_tot", typeof(double), "Sum(Child.compute_kv_costs_tot)");
                ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_pv_costs_tot", typeof(double), "Sum(Child.compute_pv_costs_tot)");
                ds_object.Tables["t163rcm_analyse"].Columns.Add("compute_tk_costs_tot", typeof(double), "Sum(Child.compute_tk_costs_tot)");

            }
        }

        /// <summary>
        /// Proposes the next analysis id as the current maximum plus one, read from the database
        /// rather than from ds_object. The increment is in finally, so it happens even after a
        /// failed query; if GetInteger failed and left the value at 0, the method returns 1. A
        /// cDBException is shown to the user, and any other exception is ignored without a message.
        /// </summary>
        public int GetNextAnalysisId()
        {
            string error = "OK";
            int i_return = 0;
            try
            {
                error = activeconn.GetInteger("select max(analyse_id) from t163rcm_analyse", ref i_return);
                if (error != "OK")
                    throw (new cDBException(error));
            }
            catch (cDBException ex)
            {
                JTUserMessage.cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception)
            {
            }
            finally
            {
                i_return++;
            }
            return i_return;
        }

        /// <summary>
        /// Returns the highest risk value in the loaded risk rows as "value - label", with one
        /// label for every risk pair that shares that value, joined by ", ". Through s_color it
        /// reports Green when the value is at or below the accepted limit, Red when it is at or
        /// above the unaccepted limit, and Yellow in between. Both limits are looked up for the
        /// analysis kategori; e.g. with limits 4 and 9, a highest value of 6 gives Yellow and 9
        /// gives Red. If no pair is collected, s_color keeps the caller's value.
        /// </summary>
        public string RCMHighestRisk(ref string s_color)
        {
            string s_return = "";
            if (ObjectFound)
            {
                string s_type = ds_object.Tables["t163rcm_analyse"].Rows[0]["kategori"].ToString();
                int i_accepted = JTLib.cFunctions.ObjectIdToInt(cAnalysis.AcceptedRisk(activeconn, s_type));
                int i_unaccepted = JTLib.cFunctions.ObjectIdToInt(cAnalysis.UnAcceptedRisk(activeconn, s_type));
                string s_ledetekst = "";
                if (ds_object.Tables["t166rcm_risiko"].Rows.Count > 0)
                {
                    // Starting at -1 means any value of 0 or more becomes the first maximum; the
                    // strict comparison keeps the first row that reaches it.
                    int i_highest = -1;
                    string s_risikopar = "";
                    foreach (DataRow dr in ds_object.Tables["t166rcm_risiko"].Rows)
                    {
                        int i_risiko = JTLib.cFunctions.ObjectIdToInt(dr["risiko"]);
                        if (i_risiko > i_highest)
                        {
                            s_risikopar = dr["risikopar"].ToString();
                            i_highest = i_risiko;
                        }
                    }
                    ArrayList al_pars = new ArrayList();
                    // The second pass gathers every pair at the maximum, not just the first one;
                    // an empty pair code on the first maximum row skips it, so the result is
                    // empty.
                    if (s_risikopar.Length > 0)
                    {
                        foreach (DataRow dr in ds_object.Tables["t166rcm_risiko"].Rows)
                        {
                            int i_risiko = JTLib.cFunctions.ObjectIdToInt(dr["risiko"]);
                            if (i_risiko == i_highest)
                            {
                                al_pars.Add(dr["risikopar"].ToString());
                            }
                        }
                    }
                    if (al_pars.Count > 0)
                    {
                        try
                        {
                            for (int pari = 0; pari < al_pars.Count; pari++)
                            {
                                // The label column is chosen by the language suffix, and single
                                // quotes in the pair code are doubled before it goes into the SQL
                                // text.
                                string sex = activeconn.GetText("select ledetekst_" + JTLib.cStartData.LangSuffix + " from t178rcm_risikokonf where par_nr = '" + al_pars[pari].ToString().Replace("'", "''") + "'", ref s_ledetekst);
                                if (s_ledetekst.Length > 0)
                                {
                                    if (s_return.Length > 0)
                                    {
                                        s_return = s_return + ", " + i_highest.ToString() + " - " + s_ledetekst;
                                    }
                                    else
                                    {
                                        s_return = i_highest.ToString() + " - " + s_ledetekst;
                                    }
                                }
                                // The color depends only on i_highest, so every pass through the
                                // loop sets the same value.
                                if (i_highest > i_accepted)
                                {
                                    if (i_highest >= i_unaccepted)
                                    {
                                        s_color = "Red";
                                    }
                                    else
                                    {
                                        s_color = "Yellow";
                                    }
                                }
                                else
                                {
                                    s_color = "Green";
                                }
                            }
                        }
                        catch
                        { }
                    }
                }
            }
            return s_return;
        }


        /// <summary>
        /// Read by GetDataAndDetail; when true, the requested id is swapped for the rev_analyse_id
        /// of its highest-numbered revision before any data is loaded.
        /// </summary>
        public bool GetLastRevision
        {
            get { return b_getlastrev; }
            set { b_getlastrev = value; }
        }

        /// <summary>
        /// When an analysis row is loaded, opens a transaction on the connection and marks every
        /// row of every table in ds_object as deleted. Nothing is written to the database here. The
        /// method returns "OK" even after an error has been shown.
        /// </summary>
        public override string DeleteData()
        {
            string s_return = "OK";
            try
            {
                if (ds_object.Tables["t163rcm_analyse"].Rows.Count > 0)
                {
                    activeconn.BeginTransaction();
                    foreach (DataTable dt in ds_object.Tables)
                    {
                        // Select() returns an array of the rows, so deleting inside the loop does
                        // not change the collection being walked, even when Delete removes added
                        // rows outright.
                        foreach (DataRow dr in dt.Select())
                        {
                            dr.Delete();
                        }
                    }
                }
            }
            catch (cDBException ex)
            {
                // Message suppression is switched off first so the error is actually displayed.
                JTUserMessage.cUserMessage.SuppressMessages = false;
                JTUserMessage.cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                JTUserMessage.cUserMessage.SuppressMessages = false;
                JTUserMessage.cUserMessage.ShowMessage(ex.Message);
            }
            return s_return;
        }

        /// <summary>
        /// Loads the analysis together with every detail table.
        /// </summary>
        public override void GetData(string s_nodecode)
        {
            GetDataAndDetail(s_nodecode, true);
        }

        /// <summary>
        /// Loads the analysis named by a node code, either "id" or "id-vedltiltid", into ds_object.
        /// With a vedltiltid, the analysis row is joined to that rcm_vedltilt row, whose fields
        /// replace the analysis fields of the same name. With b_detail it also reads the kategori,
        /// revision, interval and downtime, then fills every related table in order, stopping at
        /// the first failure. A null or empty code loads nothing and shows no message.
        /// </summary>
        public void GetDataAndDetail(string s_nodecode, bool b_detail)
        {
            this.s_objecttablename = "t163rcm_analyse";
            string error = "OK";
            cAnalysisGraphics analysisgraphic = new cAnalysisGraphics(activeconn);
            try
            {
                if (s_nodecode != null && s_nodecode.Length > 0)
                {
                    string s_objectid = s_nodecode;
                    string s_vedltiltid = null;
                    // Splits at the first dash: "1234-7" gives id "1234" and vedltiltid "7";
                    // "1234" gives only the id.
                    int vendpos = s_nodecode.IndexOf("-");
                    if (vendpos > 0)
                    {
                        s_objectid = s_nodecode.Substring(0, vendpos);
                        s_vedltiltid = s_nodecode.Substring(vendpos + 1);
                    }
                    else
                    {
                        s_objectid = s_nodecode;
                    }
                    long l_idcheck;
                    // Both parts must parse as whole numbers before they are placed in the SQL
                    // text; otherwise the load stops with an error message.
                    if (!long.TryParse(s_objectid, out l_idcheck)
                        || (s_vedltiltid != null && s_vedltiltid.Length > 0 && !long.TryParse(s_vedltiltid, out l_idcheck)))
                        throw (new cDBException("Invalid analysis id: " + s_nodecode));
                    string s_revision = "";
                    if (b_getlastrev)
                    {
                        DataSet dsrev = new DataSet();
                        // Revisions are sorted newest first, so row 0 holds the latest revision;
                        // with no revision rows the requested id is kept.
                        error = activeconn.GetDataSet(ref dsrev, "rcm_revisjoner", Select_rcm_revisjoner + " where analyse_id = '" + s_objectid + "' order by revisjon desc");
                        if (error != "OK")
                            throw (new cDBException(error));
                        if (dsrev.Tables["rcm_revisjoner"] != null)
                        {
                            if (dsrev.Tables["rcm_revisjoner"].Rows.Count > 0)
                            {
                                s_objectid = dsrev.Tables["rcm_revisjoner"].Rows[0]["rev_analyse_id"].ToString();
                            }
                        }
                    }
                    if (s_vedltiltid != null && s_vedltiltid.Length > 0)
                    {
                        // The base query is rewritten by plain text replacement, so these steps
                        // depend on the exact wording of Select_t163rcm_analyse. The order
                        // matters: analyse_id is prefixed first, and the join text inserted next
                        // already has its prefixes, so it is not changed again.
                        string sel = cAnalysis.Select_t163rcm_analyse;
                        sel = sel.Replace("analyse_id", "a.analyse_id");
                        sel = sel.Replace("from t163rcm_analyse", ", v.vedltilt_id as vedltilt_id from t163rcm_analyse a, rcm_vedltilt v where a.analyse_id = v.analyse_id");
                        sel = sel.Replace(" vedltype", " v.vedltype");
                        sel = sel.Replace("interv,", "v.interv,");
                        sel = sel.Replace("interv_enh", "v.interv_enh");
                        sel = sel.Replace("nedetid,", "v.nedetid,");
                        sel = sel.Replace("nedetid_enh", "v.nedetid_enh");
                        sel = sel.Replace(" avd", " v.avd");
                        sel = sel.Replace(" omstendighet", " v.omstendighet");
                        sel = sel.Replace("kommentar", "a.kommentar");
                        // Adds both the analysis and the vedltilt id so only that single measure
                        // row is joined.
                        error = activeconn.GetDataSet(ref ds_object, "t163rcm_analyse", sel + " and v.analyse_id = " + s_objectid + " and v.vedltilt_id = " + s_vedltiltid);
                    }
                    else
                    {
                        error = activeconn.GetDataSet(ref ds_object, "t163rcm_analyse", Select_t163rcm_analyse + " where analyse_id = " + s_objectid);
                    }
                    if (error != "OK")
                        throw (new cDBException(error));
                    if (b_detail)
                    {
                        if (ds_object.Tables["t163rcm_analyse"].Rows.Count > 0)
                        {
                            this.ObjectVariant = ds_object.Tables["t163rcm_analyse"].Rows[0]["kategori"].ToString();
                            s_revision = ds_object.Tables["t163rcm_analyse"].Rows[0]["revisjon"].ToString();

                            //Hours
                            string s_interval = ds_object.Tables["t163rcm_analyse"].Rows[0]["interv"].ToString();
                            // Interval and downtime are converted to hours by FindHours using
                            // their unit column, and Convert.ToInt32 rounds the double to the
                            // nearest integer; an empty value sets 0.
                            if (s_interval.Length > 0)
                            {
                                this.i_rcminterval = Convert.ToInt32(FindHours("N", Convert.ToDouble(s_interval), ds_object.Tables["t163rcm_analyse"].Rows[0]["interv_enh"].ToString()));
                            }
                            else
                            { i_rcminterval = 0; }
                            s_interval = ds_object.Tables["t163rcm_analyse"].Rows[0]["nedetid"].ToString();
                            if (s_interval.Length > 0)
                            {
                                this.i_rcmnedetid = Convert.ToInt32(FindHours("N", Convert.ToDouble(s_interval), ds_object.Tables["t163rcm_analyse"].Rows[0]["nedetid_enh"].ToString()));
                            }
                            else
                            { i_rcmnedetid = 0; }
                        }

                        // Every detail table is filled into the same DataSet under its own name,
                        // so AddCostRel and the other helpers can find them by name afterwards.
                        error = activeconn.GetDataSet(ref ds_object, "t164rcm_kostnader", Select_t164rcm_kostnader + " where analyse_id = " + s_objectid);
                        if (error != "OK")
                            throw (new cDBException(error));

                        error = activeconn.GetDataSet(ref ds_object, "t165rcm_kost_rader", Select_t165rcm_kost_rader + " where analyse_id = " + s_objectid);
                        if (error != "OK")
                            throw (new cDBException(error));

                        error = activeconn.GetDataSet(ref ds_object, "t166rcm_risiko", Select_t166rcm_risiko + " where analyse_id = " + s_objectid + " order by risikopar");
                        if (error != "OK")
                            throw (new cDBException(error));

                        error = activeconn.GetDataSet(ref ds_object, "t167rcm_beslutn", Select_t167rcm_beslutn + " where analyse_id = " + s_objectid + " order by analyse_id, nr");
                        if (error != "OK")
                            throw (new cDBException(error));

                        error = activeconn.GetDataSet(ref ds_object, "t168rcm_jobb", this.oRelTables.Select_t168rcm_jobb_job(" and r.analyse_id = " + s_objectid));
                        if (error != "OK")
                            throw (new cDBException(error));

                        error = activeconn.GetDataSet(ref ds_object, "rcm_vedltilt", Select_rcm_vedltilt + " where analyse_id = " + s_objectid);
                        if (error != "OK")
                            throw (new cDBException(error));

                        error = activeconn.GetDataSet(ref ds_object, "rel_rcm_objekt", this.oRelTables.Select_rel_rcm_objekt + " where analyse_id = " + s_objectid);
                        if (error != "OK")
                            throw (new cDBException(error));

                        error = activeconn.GetDataSet(ref ds_object, "t185rcm_resdeler", Select_t185rcm_resdeler + " where analyse_id = " + s_objectid);
                        if (error != "OK")
                            throw (new cDBException(error));

                        error = activeconn.GetDataSet(ref ds_object, "analysehistorikk", Select_analysehistorikk + " where analyse_id = " + s_objectid);
                        if (error != "OK")
                            throw (new cDBException(error));

                        // Images and documents come from the same relation table, told apart by
                        // reltype and stored in two separate DataSet tables.
                        error = activeconn.GetDataSet(ref ds_object, "objekt_rel_i", this.oRelTables.Select_objekt_rel + " where objectid1 = " + s_objectid + " and reltype = 'ANA_IMAGE'");
                        if (error != "OK")
                            throw (new cDBException(error));

                        error = activeconn.GetDataSet(ref ds_object, "objekt_rel_d", this.oRelTables.Select_objekt_rel + " where objectid1 = " + s_objectid + " and reltype = 'ANA_DOC'");
                        if (error != "OK")
                            throw (new cDBException(error));

                        // Revision "0" loads the revisions listed under this analysis id; any
                        // other revision loads the full revision list of the analysis that has
                        // this id as one of its revisions.
                        if (s_revision == "0")
                        {
                            error = activeconn.GetDataSet(ref ds_object, "rcm_revisjoner", Select_rcm_revisjoner + " where analyse_id = " + s_objectid);
                            if (error != "OK")
                                throw (new cDBException(error));
                        }
                        else
                        {
                            error = activeconn.GetDataSet(ref ds_object, "rcm_revisjoner", Select_rcm_revisjoner + " where analyse_id in (select analyse_id from rcm_revisjoner where rev_analyse_id = " + s_objectid + ")");
                            if (error != "OK")
                                throw (new cDBException(error));
                        }
                    }
                }
            }
            catch (cDBException dsqlex)
            {
                JTUserMessage.cUserMessage.ShowMessage(dsqlex.JTMessage);
            }
            catch (Exception ex)
            {
                JTUserMessage.cUserMessage.ShowMessage(ex.Message);
            }
            finally
            {
                analysisgraphic.Dispose();
            }
        }

        /// <summary>
        /// Reloads the job relation rows for the loaded analysis after they have been changed
        /// elsewhere. It needs an analysis row; without one the index error is shown as a message.
        /// </summary>
        public void UpdateJSRel()
        {
            string error = "OK";
            try
            {
                string s_objectid = ds_object.Tables["t163rcm_analyse"].Rows[0]["analyse_id"].ToString();

                // Clear removes the rows outright rather than marking them deleted, so the fill
                // starts from an empty table and no deletes remain pending.
                ds_object.Tables["t168rcm_jobb"].Rows.Clear();

                error = activeconn.GetDataSet(ref ds_object, "t168rcm_jobb", this.oRelTables.Select_t168rcm_jobb_job(" and r.analyse_id = " + s_objectid));
                if (error != "OK")
                    throw (new cDBException(error));
            }
            catch (cDBException dsqlex)
            {
                JTUserMessage.cUserMessage.ShowMessage(dsqlex.JTMessage);
            }
            catch (Exception ex)
            {
                JTUserMessage.cUserMessage.ShowMessage(ex.Message);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Adds a pending relation row linking the loaded analysis to the node's object and
        /// category. Nothing checks for an existing link, so calling it twice adds two rows.
        /// </summary>
        public void AddEquipRel(cNodeType jtnode)
        {
            DataRow dr = ds_object.Tables["rel_rcm_objekt"].NewRow();
            dr["analyse_id"] = (ds_object.Tables["t163rcm_analyse"].Rows[0]["analyse_id"]);
            dr["objectid"] = jtnode.NodeCode;
            dr["obj_kategori"] = (jtnode.ObjectCategory);
            ds_object.Tables["rel_rcm_objekt"].Rows.Add(dr);
        }

        /// <summary>
        /// Builds a semicolon-separated list of full equipment codes for the related objects of
        /// category "U"; e.g. two such rows give "code1;code2". Each row triggers its own database
        /// lookup.
        /// </summary>
        public string OtherEquipRel()
        {
            string returnstr = "";
            if (ds_object.Tables["rel_rcm_objekt"].Rows.Count > 0)
            {
                foreach (DataRow dr in ds_object.Tables["rel_rcm_objekt"].Rows)
                {
                    if (dr["obj_kategori"].ToString() == "U")
                    {
                        if (returnstr.Length > 0)
                        {
                            returnstr += ";";
                        }
                        returnstr += cCommonSQL.CreateFullEquipmentcode(cCommonSQL.EquipmentCode(activeconn, dr["objectid"].ToString()));
                    }
                }
            }
            return returnstr;
        }

        /// <summary>
        /// Reads the DefaultRCMType parameter on first use and keeps it in a static field, so later
        /// calls skip the lookup unless the parameter came back null.
        /// </summary>
        public static string DefaultRCMType
        {
            get
            {
                if (defaultRCMType == null)
                {
                    defaultRCMType = JTLib.cStartData.GetJTParameter("DefaultRCMType");
                }
                return defaultRCMType;
            }
        }

        /// <summary>
        /// Adds a new analysis row to ds_object. nParent goes into parent_objectid for OBJEKTER or
        /// objid for UTSTYR, and is ignored for any other type or when 0. Category RCM also gets
        /// the configured default analysis type if one is set. Only cDBException is caught; other
        /// exceptions reach the caller.
        /// </summary>
        public void NewAnalysisObject(int nParent, string scat, string sfromcat, string s_objtype)
        {
            try
            {
                DataRow r = ds_object.Tables["t163rcm_analyse"].NewRow();
                if (nParent != 0)
                {
                    if (s_objtype == "OBJEKTER")
                    {
                        r["parent_objectid"] = nParent;
                    }
                    else if (s_objtype == "UTSTYR")
                    {
                        r["objid"] = nParent;
                    }
                }
                r["kategori"] = scat;
                if (scat == "RCM")
                {
                    if (cAnalysis.DefaultRCMType.Length > 0)
                    {
                        r["analysetype"] = cAnalysis.DefaultRCMType;
                    }
                }
                ds_object.Tables["t163rcm_analyse"].Rows.Add(r);
            }
            catch (cDBException ex)
            {
                JTUserMessage.cUserMessage.ShowMessage(ex.JTMessage);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Looks up the type of code kind 'B' for the given vedltype, and only when an analysis is
        /// loaded. A null argument is searched as an empty code, and quotes are doubled. On error
        /// or no match it returns the empty string or whatever GetText left.
        /// </summary>
        public string JobType(string s_vedltype)
        {
            string error;
            string s_return = "";
            try
            {
                if (ds_object.Tables["t163rcm_analyse"].Rows.Count > 0)
                {
                    error = activeconn.GetText("select type from t174rcm_koder where kodetype = 'B' and kode = '" + (s_vedltype ?? "").Replace("'", "''") + "'", ref s_return);
                    if (error != "OK")
                        throw (new cDBException(error));
                }
            }
            catch (cDBException ex)
            {
                JTUserMessage.cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                JTUserMessage.cUserMessage.ShowMessage(ex.Message);
            }
            return s_return;
        }

        /// <summary>
        /// Appends one line per changed column of the analysis row to its historikk text, "name
        /// changed from old to new", skipping six free-text columns, and ends the edit. A newly
        /// added row has no Original version, so reading it throws; the exception is swallowed and
        /// no history is written.
        /// </summary>
        private void SetAnalysisHistory()
        {
            try
            {
                string s_history = ds_object.Tables["t163rcm_analyse"].Rows[0]["historikk"].ToString();
                foreach (DataColumn dc in ds_object.Tables["t163rcm_analyse"].Columns)
                {
                    if (dc.ColumnName.ToLower() != "kommentar"
                        && dc.ColumnName.ToLower() != "vedltekst"
                        && dc.ColumnName.ToLower() != "rcm_erfaring"
                        && dc.ColumnName.ToLower() != "rcm_anb"
                        && dc.ColumnName.ToLower() != "rcm_innf"
                        && dc.ColumnName.ToLower() != "rcm_spm"
                        )
                    {
                        if (ds_object.Tables["t163rcm_analyse"].Rows[0][dc.ColumnName, DataRowVersion.Original].ToString()
                            != ds_object.Tables["t163rcm_analyse"].Rows[0][dc.ColumnName].ToString())
                        {
                            s_history = s_history + "\r\n" + dc.ColumnName + " changed from " + ds_object.Tables["t163rcm_analyse"].Rows[0][dc.ColumnName, DataRowVersion.Original].ToString() + " to " + ds_object.Tables["t163rcm_analyse"].Rows[0][dc.ColumnName].ToString();
                        }
                    }
                }
                ds_object.Tables["t163rcm_analyse"].Rows[0]["historikk"] = s_history;
                ds_object.Tables["t163rcm_analyse"].Rows[0].EndEdit();
            }
            catch (cDBException)
            { }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Copies an analysis using fixed defaults for the remaining arguments. The id list and the
        /// chosen id filled by the full overload are discarded, so the caller receives only the
        /// returned string.
        /// </summary>
        public string CopyAnalysis(string s_newequipid, string s_newparent)
        {
            ArrayList alFromToIds = new ArrayList();
            string s_analysisidtouse = "";
            return CopyAnalysis(ref alFromToIds, ref s_analysisidtouse, "0", s_newequipid, s_newparent, true, true, true, true);
        }

    }
}
