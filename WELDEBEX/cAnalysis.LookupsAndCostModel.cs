/*
 * Implements the shared RCM cost model and the static database lookups used by RCM analyses. The
 * lookups cover downtime prices, risk classes, revision numbers, highest risk, and display names
 * for equipment, functions and function defects. Errors come back as message strings, where "OK"
 * means success, or are shown to the user. Every query is built by string concatenation, and each
 * value passes through SqlString or SqlNumber first. InitCostModel reads row 0 of t163rcm_analyse
 * in ds_object and fills the model fields: step length, alfa, beta, MTBF in steps, plant lifetime,
 * operating time and discount rate. Beregn and MakeLifetimeGraph both call InitCostModel first and
 * then read those fields.
 */
using System;
using System.Data;
using System.Collections;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
	/// <summary>
	/// RCM analysis.
	/// </summary>
	public partial class cAnalysis  : cObject 
    {
        private bool b_getlastrev = true;
        private int i_rcminterval = 0;
        private int i_rcmnedetid = 0;

        /// <summary>
        /// Weibull shape value set by InitCostModel from the levetid code: "F" gives 4, "T" gives
        /// 1, "U" gives 2.5 and anything else gives 0. It is passed as the alfa argument of weibull
        /// and used as the first key into betaparameter.
        /// </summary>
        private double alfa = 0;
        /// <summary>
        /// Read from betaparameter for the current alfa and MTBF step count. InitCostModel sets it
        /// to 0 when no row matches, and also when the equipment or path lookups find no row.
        /// </summary>
        private double beta = 0;
        /// <summary>
        /// Operating time from the analysis row, divided by skrittlengde so that it is counted in
        /// steps. Beregn compares it with ohint.
        /// </summary>
        private double driftstid = 0;
        /// <summary>
        /// Discount rate taken from the utstyr row that matches the equipment path at the
        /// configured level.
        /// </summary>
        private double diskont = 0;
        /// <summary>
        /// Model step length, taken from Aarfaktor of the MTBF unit. When that factor is 1 it can
        /// shrink to 0.5 or 1/12 depending on the MTBF. Intervals, lifetime and operating time are
        /// divided by this value, so it must not be zero.
        /// </summary>
        private double skrittlengde = 0;
        /// <summary>
        /// Readable form of the step length, such as "1 &lt;unit&gt;", "6 &lt;months&gt;" or "1
        /// &lt;month&gt;". Beregn inserts it into its interval warnings.
        /// </summary>
        private string s_skrittlengde = "";
        /// <summary>
        /// Preventive (PV) interval in steps: interv × Aarfaktor(interv_enh) / skrittlengde, from
        /// the last PV row of t164rcm_kostnader.
        /// </summary>
        private double ohint = 0;
        /// <summary>
        /// Plant lifetime, converted to steps at the end of InitCostModel. The equipment's own
        /// anl_levetid is used when it is positive, otherwise the value from the matching path row.
        /// </summary>
        private double anllevetid = 0;
        /// <summary>
        /// TK interval in steps, computed the same way as ohint but from the last TK cost row.
        /// </summary>
        private double tkint = 0;

        /// <summary>
        /// Lifetime code from the analysis levetid column; it selects alfa.
        /// </summary>
        private string s_levetid = "";
        /// <summary>
        /// Raw MTBF number from the analysis row. It stays 0 when the column is empty.
        /// </summary>
        private int i_mtbf = 0;
        /// <summary>
        /// MTBF unit code; InitCostModel overwrites it from mtbf_enh before any use.
        /// </summary>
        private string s_mtbf = "A";
        /// <summary>
        /// MTBF expressed in steps: truncated i_mtbf / skrittlengde when the unit factor is 1,
        /// otherwise i_mtbf unchanged. It is the second key into betaparameter.
        /// </summary>
        private double mtbf = 0;
        private double kvkosttot = 0;
        private double ohkosttot = 0;
        private double tkkosttot = 0;
        /// <summary>
        /// Per-analysis totals read by Beregn from the compute_kv_costs_tot, compute_pv_costs_tot
        /// and compute_tk_costs_tot columns; ohkost and tkkost follow.
        /// </summary>
        private double kvkost = 0;
        private double ohkost = 0;
        private double tkkost = 0;
        /// <summary>
        /// Investment amount, from param1 of the last TK cost row.
        /// </summary>
        private double tkinvest = 0;
        /// <summary>
        /// Fraction taken from param2 of the TK row divided by 100, so 50 becomes 0.5. Beregn warns
        /// when it falls outside 0 to 1.
        /// </summary>
        private double tkgod = 0;
        private double ukvsanns = 0;
        private int nantoh = 0;
        private int nanttk = 0;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="conn"></param>
		public cAnalysis(cDBConn conn)
        {
            // The connection must be stored before CreateDataSet and before any load, because the
            // loaders and InitCostModel all query through activeconn.
            activeconn = conn;
            CreateDataSet();

            // Checks run from the strongest privilege down, so the first match wins. A user with
            // both delete and select rights on RCM gets "All".
            if (cStartData.CheckDeletePriv("RCM"))
            {
                s_userpriv = "All";
            }
            else if (cStartData.CheckUpdatePriv("RCM"))
            {
                s_userpriv = "Update";
            }
            else if (cStartData.CheckSelectPriv("RCM"))
            {
                s_userpriv = "Select";
            }
            else
            {
                s_userpriv = "None";
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_analysis_id"></param>
        /// <param name="b_detail"></param>
        public cAnalysis(cDBConn conn, string s_analysis_id, bool b_detail)
            : this(conn)
        {
            // Chaining to the one-argument constructor means the connection, data set and
            // s_userpriv are already set when the analysis and its details are loaded.
            GetDataAndDetail(s_analysis_id, false);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_analysis_id"></param>
        public cAnalysis(cDBConn conn, string s_analysis_id)
            : this(conn)
        {
            // Loads the analysis row for the id into ds_object. InitCostModel and Beregn later
            // read row 0 of that table, so they need this load or an equivalent one.
            GetData(s_analysis_id);
        }

        #region Methods

        /// <summary>
        /// 
        /// </summary>
        /// <param name="activeconn"></param>
        /// <param name="thisnode"></param>
        /// <returns></returns>
        public static string DeleteAnalysis(cDBConn activeconn,
                                             ref cNodeType thisnode)
        {
            // Returns "OK" on success, otherwise the error text; exceptions are turned into that
            // text rather than passed to the caller.
            string s_message = "OK";
            try
            {
                // NodeCode is used as the analysis id when loading.
                cAnalysis obj_rcm = new cAnalysis(activeconn, thisnode.NodeCode);
                if (obj_rcm != null)
                {
                    // The steps run in a fixed order: DeleteData, then Save, then Commit. Each
                    // must return "OK" before the next runs, so Commit is reached only when both
                    // earlier steps succeeded.
                    s_message = obj_rcm.DeleteData();
                    if (s_message != "OK")
                    {
                        throw new Exception(s_message);
                    }

                    s_message = obj_rcm.Save();
                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }
                    activeconn.Commit();
                    obj_rcm.Dispose();
                }
            }
            catch (cDBException e)
            {
                s_message = e.JTMessage;
            }
            catch (Exception e)
            {
                s_message = e.Message;
            }
            return s_message;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="thisnode"></param>
        /// <returns></returns>
        public static string DeleteAnalysisRelation(cDBConn conn,
                                                    ref cNodeType thisnode)
        {
            string s_message = "OK";
            try
            {
                // Removes only the link between this analysis (NodeCode) and the calling object
                // (CalledFromObject). A non-numeric id becomes the SQL literal null, and "= null"
                // matches no row in SQL.
                string sqlstring = "delete from rel_rcm_objekt " +
                                   "  where analyse_id = " + SqlNumber(thisnode.NodeCode) +
                                   "    and objectid = " + SqlNumber(thisnode.CalledFromObject); 
                conn.NewDeleteCommand(sqlstring);

                // The row count is not examined, so deleting zero rows still returns "OK".
                Int32 i_rowsaffected = -1;
                s_message = conn.ExecuteDeleteSQL(ref i_rowsaffected);
                if (s_message != "OK")
                {
                    throw new cDBException(s_message);
                }
            }
            catch (cDBException e)
            {
                s_message = e.JTMessage;
            }
            catch (Exception e)
            {
                s_message = e.Message;
            }

            return s_message;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_vedltype"></param>
        /// <param name="s_code"></param>
        /// <param name="d_amount"></param>
        /// <param name="s_amount_unit"></param>
        /// <param name="s_objid"></param>
        /// <returns></returns>
        public static double FindDownTimeCosts(cDBConn conn,
                                               string s_vedltype,
                                               string s_code,
                                               double d_amount,
                                               string s_amount_unit,
                                               string s_objid)
        {
            // Returns a cost, not a message. Errors are shown to the user, and the result stays 0
            // unless the price calculation finished.
            string s_message = "OK";
            double dtcost = 0;
            try
            {
                // A zero or negative amount returns 0 without touching the database.
                if (d_amount > 0)
                {
                    // An empty or null object id is replaced by "0" before the equipment code
                    // lookup.
                    string s_thisobjid = s_objid;
                    if (s_thisobjid == null ||
                        s_thisobjid.Length == 0)
                    {
                        s_thisobjid = "0";
                    }
                    // The returned array is indexed 0 to 9 and supplies the values for columns k1
                    // to k10 in the query below.
                    string[] s_equipid = cCommonSQL.EquipmentCode(conn, s_thisobjid);
                    // Each level column must equal the equipment's code or the wildcard '%'. The
                    // decode ordering sorts a specific value before '%' on k1 first, then k2 and
                    // so on, so row 0 is the most specific match, ranked by the leftmost levels.
                    // For example, a row with k1 specific and k2 '%' comes before a row with k1
                    // '%' and k2 specific.
                    string sqlstring = "select nvl(timepris1,0), " +
                                       "       nvl(timepris2,0), " +
                                       "       nvl(timepris3,0), " +
                                       "       nvl(timepris4,0) " +
                                       "  from t172nedetidkost " +
                                       "  where kategori = '" + SqlString(s_code) + "' " +
                                       "    and (k1 = '" + SqlString(s_equipid[0]) + "' or k1 = '%') " +
                                       "    and (k2 = '" + SqlString(s_equipid[1]) + "' or k2 = '%') " +
                                       "    and (k3 = '" + SqlString(s_equipid[2]) + "' or k3 = '%') " +
                                       "    and (k4 = '" + SqlString(s_equipid[3]) + "' or k4 = '%') " +
                                       "    and (k5 = '" + SqlString(s_equipid[4]) + "' or k5 = '%') " +
                                       "    and (k6 = '" + SqlString(s_equipid[5]) + "' or k6 = '%') " +
                                       "    and (k7 = '" + SqlString(s_equipid[6]) + "' or k7 = '%') " +
                                       "    and (k8 = '" + SqlString(s_equipid[7]) + "' or k8 = '%') " +
                                       "    and (k9 = '" + SqlString(s_equipid[8]) + "' or k9 = '%') " +
                                       "    and (k10 = '" + SqlString(s_equipid[9]) + "' or k10 = '%') " +
                                       " order by decode(k1,'%',1,0), " + // Sorter på alle kolonner for å sikre at riktig verdi trekkes ut
                                       "          decode(k2,'%',1,0), " +
                                       "          decode(k3,'%',1,0), " +
                                       "          decode(k4,'%',1,0), " +
                                       "          decode(k5,'%',1,0), " +
                                       "          decode(k6,'%',1,0), " +
                                       "          decode(k7,'%',1,0), " +
                                       "          decode(k8,'%',1,0), " +
                                       "          decode(k9,'%',1,0), " +
                                       "          decode(k10,'%',1,0) ";
                    DataSet ds_local = new DataSet();
                    s_message = conn.GetDataSet(ref ds_local, "t172nedetidkost", sqlstring);
                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }

                    // With no matching price row the cost stays 0.
                    if (ds_local.Tables[0].Rows.Count > 0)
                    {
                        // hrcount from FindHours is split at 672: the first 672 are priced at the
                        // first rate and anything beyond at the second. For KV with hrcount 700,
                        // timepris1 100 and timepris2 50, the cost is 100×672 + 50×28 = 68600.
                        double hrcount = FindHours("N", d_amount, s_amount_unit);
                        double timepris1 = System.Convert.ToDouble(ds_local.Tables[0].Rows[0][0]);
                        double timepris2 = System.Convert.ToDouble(ds_local.Tables[0].Rows[0][1]);
                        // Columns 3 and 4 (timepris3 and timepris4) are read into insttimepris1
                        // and insttimepris2 and are used for every vedltype other than "KV".
                        double insttimepris1 = System.Convert.ToDouble(ds_local.Tables[0].Rows[0][2]);
                        double insttimepris2 = System.Convert.ToDouble(ds_local.Tables[0].Rows[0][3]);

                        if (s_vedltype == "KV")
                        {
                            if (hrcount > 672)
                            {
                                dtcost = (timepris1 * 672) + (timepris2 * (hrcount - 672));
                            }
                            else
                            {
                                dtcost = timepris1 * hrcount;
                            }
                        }
                        else
                        {
                            if (hrcount > 672)
                            {
                                dtcost = (insttimepris1 * 672) + (insttimepris2 * (hrcount - 672));
                            }
                            else
                            {
                                dtcost = insttimepris1 * hrcount;
                            }
                        }
                    }
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return dtcost;
        }

        /// <summary>
        /// Finner høyeste risikoklasse
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="al_nodes"></param>
        /// <returns></returns>
        public static string GetRCMRiskType(cDBConn conn,
                                            ArrayList al_nodes)
        {
            // Returns the accumulated safety class code, or "" when the list is empty or no class
            // qualifies.
            string s_return = "";
            string s_message = "OK";
            try
            {
                // Builds a comma-separated IN list. Each entry goes through SqlNumber, so a
                // non-numeric node becomes null. The leading comma is removed below, and a list
                // with no nodes skips the query.
                string s_in = "";
                for (int i = 0; i < al_nodes.Count; i++)
                {
                    string s_thisnode = SqlNumber(al_nodes[i]);
                    s_in = s_in + "," + s_thisnode;
                }
                if (s_in.Length > 1)
                {
                    s_in = s_in.Substring(1);
                    DataSet ds_local = new DataSet();
                    // Joins each risk row to its configuration row by risikopar = par_nr. The rows
                    // are ordered by risikopar, which sets the order in which class codes are
                    // appended.
                    s_message = conn.GetDataSet(ref ds_local,
                                                "t166rcm_risiko",
                                                "select a.analyse_id, a.risiko, a.risikopar, r.sikkerhet_k " +
                                                "  from t166rcm_risiko a, " +
                                                "       t178rcm_risikokonf r " +
                                                " where a.risikopar = r.par_nr " +
                                                "   and a.analyse_id in (" + s_in + ")" +
                                                " order by risikopar");
                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }

                    if (ds_local.Tables["t166rcm_risiko"].Rows.Count > 0)
                    {
                        foreach (DataRow row in ds_local.Tables["t166rcm_risiko"].Rows)
                        {
                            // UnAcceptedRisk gives a threshold for each row's analysis. Only rows
                            // whose risiko is at least that value can add a class.
                            int i_thisrisklevel = cFunctions.ObjectIdToInt(UnAcceptedRisk(conn,
                                                                                          "RCM",
                                                                                          row["analyse_id"].ToString()));

                            // Henter bare valid, neste valide og høyeste risiko
                            if (row["sikkerhet_k"].ToString().Length > 0)
                            {
                                int i_risklevel = cFunctions.ObjectIdToInt(row["risiko"]);
                                if (i_risklevel >= i_thisrisklevel)
                                {
                                    // A class already present in the accumulated string is
                                    // skipped; the check is a substring test.
                                    if (!s_return.Contains(row["sikkerhet_k"].ToString()))
                                    {
                                        // The candidate is the current result with this class
                                        // appended. It is kept only if t268personsikkerhet holds
                                        // that exact combined code and the lookup text is neither
                                        // empty nor "NOTVALID". For example, with result "A" and
                                        // class "B", "AB" is tried; if "AB" is not a code, the
                                        // result stays "A".
                                        string s_tmp = s_return + row["sikkerhet_k"].ToString();
                                        string s_valid = "";                         
                                        s_message = conn.GetText("select kode " +
                                                                 "  from t268personsikkerhet " +
                                                                 " where kode = '" + SqlString(s_tmp) + "'",
                                                                 ref s_valid);
                                        if (s_message != "OK")
                                        {
                                            throw new cDBException(s_message);
                                        }
                                        else
                                        {
                                            if (s_valid.Length > 0 &&
                                                s_valid != "NOTVALID")
                                            {
                                                s_return = s_tmp;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (cDBException e)
            {
                // On a database error the text is discarded and whatever was accumulated so far is
                // returned.
                s_message = e.JTMessage;
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            finally
            {
            }
            return s_return;
        }

        /// <summary>
        /// Metode for å finne organisasjonens id og ny revisjon basert på analyse basert på analyse som er revidert fra
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_id"></param>
        /// <param name="s_orgid"></param>
        /// <returns></returns>
        public static string GetNextRevision(cDBConn conn,
                                              string s_id,
                                              ref string s_orgid)
        {
            // Returns the next revision number as text, and sets s_orgid to the id of the original
            // analysis.
            string s_message = "OK";
            string s_revision = "0";

            try
            {
                DataSet ds_local = new DataSet();
                // Finds the original analyses that list s_id as one of their revisions
                // (rev_analyse_id) and takes the highest revision for each.
                s_message = conn.GetDataSet(ref ds_local,
                                            "rcm_revisjoner",
                                            "select max(revisjon), analyse_id " +
                                            "  from rcm_revisjoner " +
                                            " where analyse_id in (select analyse_id from rcm_revisjoner where rev_analyse_id = " + SqlNumber(s_id) + ") " +
                                            " group by analyse_id");
                if (s_message != "OK")
                {
                    throw new cDBException(s_message);
                }

                if (ds_local.Tables[0].Rows.Count > 0)
                {
                    // Only row 0 is used. If its maximum is 2, the method returns "3" and s_orgid
                    // becomes that row's analyse_id.
                    s_revision = ds_local.Tables[0].Rows[0][0].ToString();    // Nåværende revisjon
                    s_orgid = ds_local.Tables[0].Rows[0][1].ToString();       // main organisasjons id
                    s_revision = (System.Convert.ToInt32(s_revision) + 1).ToString(); // Ny revisjon
                }
                else
                {
                    // No revision row points to s_id, so s_id is itself treated as the original
                    // and the first revision is "1".
                    s_revision = "1";
                    s_orgid = s_id;
                }
            }
            catch (cDBException e)
            {
                s_message = e.JTMessage;
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            finally
            {
            }
            return s_revision;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_orgid"></param>
        /// <param name="s_rev"></param>
        /// <returns></returns>
        public static string GetRevisionID(cDBConn conn,
                                            string s_orgid,
                                            string s_rev)
        {
            // Maps an original analysis id and a revision label to the revision's own analysis id.
            // Returns "0" when no row is found or an error occurs.
            string s_message = "OK";
            string s_revision = "0";

            try
            {
                DataSet ds_local = new DataSet();
                s_message = conn.GetDataSet(ref ds_local,
                                            "rcm_revisjoner",
                                            "select rev_analyse_id " +
                                            "  from rcm_revisjoner " +
                                            " where analyse_id = " + SqlNumber(s_orgid) +
                                            "   and revisjon = '" + SqlString(s_rev) + "'");
                if (s_message != "OK")
                {
                    throw new cDBException(s_message);
                }

                if (ds_local.Tables[0].Rows.Count > 0)
                {
                    s_revision = ds_local.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (cDBException e)
            {
                s_message = e.JTMessage;
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            finally
            {
            }
            return s_revision;
        }

        /// <summary>
        /// Finner høyeste risiko i analyse
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_analysisid"></param>
        /// <param name="s_rev"></param>
        /// <returns></returns>
        public static int GetHighestRisk(cDBConn conn,
                                   string s_analysisid,
                                   string s_rev)
        {
            string s_message = "OK";
            int i_highest = 0;

            // Revision "0" means the id itself is queried. Any other revision is resolved through
            // GetRevisionID, which yields "0" when that revision is not found.
            string s_analysis_id = s_analysisid;
            try
            {
                if (s_rev != "0")
                {
                    s_analysis_id = GetRevisionID(conn, s_analysisid, s_rev);
                }
                DataSet ds_local = new DataSet();
                // max() with no matching rows still returns one row, holding a null value.
                s_message = conn.GetDataSet(ref ds_local,
                                            "t166rcm_risiko",
                                            "select max(risiko) " +
                                            "  from t166rcm_risiko " +
                                            " where analyse_id = " + SqlNumber(s_analysis_id));
                if (s_message != "OK")
                {
                    throw new cDBException(s_message);
                }
                else if (ds_local.Tables[0].Rows.Count > 0)
                {
                    i_highest = cFunctions.ObjectIdToInt(ds_local.Tables[0].Rows[0][0].ToString());
                }
            }
            catch (cDBException e)
            {
                s_message = e.JTMessage;
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            finally
            {
            }
            return i_highest;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_obj"></param>
        /// <param name="s_parent"></param>
        /// <returns></returns>
        public static string AnalysisObjectName(cDBConn conn, string s_obj)
        {
            // Overload with no parent: the name comes from the equipment name or from the object's
            // own objekter row.
            return AnalysisObjectName(conn, s_obj, null);
        }

        public static string AnalysisObjectName(cDBConn conn,
                                                string s_obj,
                                                string s_parent)
        {
            string s_message = "OK";
            string s_return = "";
            try
            {
                // Nothing is looked up when both the object and the parent are empty, and the
                // result is then "".
                if (s_obj.Length > 0 ||
                    (s_parent != null && s_parent.Length > 0))
                {
                    // The equipment name is tried first. The objekter fallback runs only when it
                    // comes back empty.
                    if (s_obj.Length > 0)
                    {
                        s_return = cCommonSQL.EquipmentName(conn,
                                                            s_obj,
                                                            false);
                    }
                    if (s_return.Length == 0)
                    {
                        DataSet ds = new DataSet();
                        // In the fallback, a parent id takes precedence over the object id, and
                        // the result is formatted as "kode - navn".
                        if (s_parent != null && 
                            s_parent.Length > 0)
                        {
                            s_message = conn.GetDataSet(ref ds,
                                                        "objekter",
                                                        "select kode, navn " +
                                                        "  from objekter " +
                                                        " where objectid = " + SqlNumber(s_parent));
                        }
                        else if (s_obj.Length > 0)
                        {
                            s_message = conn.GetDataSet(ref ds,
                                                        "objekter",
                                                        "select kode, navn " +
                                                        "  from objekter " +
                                                        " where objectid = " + SqlNumber(s_obj));
                        }
                        if (s_message != "OK")
                        {
                            throw new cDBException(s_message);
                        }
                        else if (ds.Tables["objekter"] != null &&
                                 ds.Tables["objekter"].Rows.Count > 0)
                        {
                            s_return = ds.Tables["objekter"].Rows[0]["kode"].ToString() +
                                       " - " +
                                       ds.Tables["objekter"].Rows[0]["navn"].ToString();
                        }
                    }
                }
            }
            catch (cDBException e)
            {
                s_message = e.JTMessage;
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            finally
            {
                
            }
            return s_return;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_analysisid"></param>
        /// <returns></returns>
        public static string EquipNameAnalysis(cDBConn conn,
                                               string s_analysisid)
        {
            string s_message = "OK";
            string equipname = "";
            try
            {
                // Loads the full analysis row, but only objid and parent_objectid are read from
                // it.
                DataSet ds_local = new DataSet();
                s_message = conn.GetDataSet(ref ds_local,
                                            "t163rcm_analyse",
                                            "select analyse_id, kategori, revisjon, objid, parent_objectid, analyseobjekt_tekst, funktype, funksjon, funkfeil, opertilst, skjult, " +
                                                   "feilmode, feilaarsak, feileffekt1, feileffekt2, mtbf, mtbf_enh, mdt, mdt_enh, gjelder_for, hendelse_tekst, aarsak_tekst, konsekvens_tekst, " +
                                                   "frekvens, konsekvens, driftstid, levetid, vedltype, anb_vedltype, avd, nedetid, nedetid_enh, okon_int, okon_int_enh, interv, interv_enh, omstendighet, " +
                                                   "status, utfort_av, utfort_dato, endret_av, endret_dato, kommentar, vedltekst, deteksjon, analysetype, ledeord, rcm_erfaring, rcm_anb, rcm_innf, rcm_spm, " +
                                                   "roshendelse, rosarsaksgrp, rosarsak, rosargumenter, rosstyrbarhet, roseksisterende, rosoppfolging, historikk, timestamp " +
                                            "  from t163rcm_analyse " +
                                            " where analyse_id = " + SqlNumber(s_analysisid));
                if (s_message != "OK")
                {
                    throw new cDBException(s_message);
                }
                else 
                {
                    if (ds_local.Tables[0].Rows.Count > 0)
                    {
                        string s_equipid = ds_local.Tables[0].Rows[0]["objid"].ToString();
                        // A non-empty objid is resolved through EquipmentName alone; there is no
                        // objekter fallback on that path.
                        if (s_equipid.Length > 0)
                        {
                            equipname = cCommonSQL.EquipmentName(conn, s_equipid, false);
                        }
                        else
                        {
                            string s_parentid = ds_local.Tables[0].Rows[0]["parent_objectid"].ToString();
                            if (s_parentid.Length > 0)
                            {
                                // Reuses ds_local, so objekter is added as a second table next to
                                // t163rcm_analyse and read by name.
                                s_message = conn.GetDataSet(ref ds_local,
                                                            "objekter",
                                                            "select kode, navn " +
                                                            "  from objekter " +
                                                            " where objectid = " + SqlNumber(s_parentid));
                                if (s_message != "OK")
                                {
                                    throw new cDBException(s_message);
                                }
                                else 
                                {
                                    if (ds_local.Tables["objekter"].Rows.Count > 0)
                                    {
                                        equipname = ds_local.Tables["objekter"].Rows[0]["kode"].ToString() + 
                                                    " - " + 
                                                    ds_local.Tables["objekter"].Rows[0]["navn"].ToString();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (cDBException e)
            {
                s_message = e.JTMessage;
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            finally
            {
            }
            return equipname;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_analysisid"></param>
        /// <param name="s_rev"></param>
        /// <param name="s_funksjon"></param>
        /// <returns></returns>
        public static string FunctionAnalysis(cDBConn conn,
                                              string s_analysisid,
                                              string s_rev,
                                              string s_funksjon)
        {
            string s_message = "OK";
            string s_function = "";
            string s_analysis_id = s_analysisid;
            try
            {
                DataSet ds_local = new DataSet();
                string s_thisfunk = s_funksjon;
                bool b_ok = false;
                // A null code means the function code is read from the analysis, resolving the
                // revision first. Any non-null code is used directly, including an empty one.
                if (s_funksjon == null)
                {
                    if (s_rev != "0")
                    {
                        s_analysis_id = GetRevisionID(conn, s_analysisid, s_rev);
                    }
                    s_message = conn.GetDataSet(ref ds_local,
                                                "t163rcm_analyse",
                                                "select funksjon from t163rcm_analyse" +
                                                " where analyse_id = " + SqlNumber(s_analysis_id));
                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }
                    else if (ds_local.Tables["t163rcm_analyse"].Rows.Count > 0)
                    {
                        s_thisfunk = ds_local.Tables["t163rcm_analyse"].Rows[0]["funksjon"].ToString();
                        // b_ok stays false when the analysis row is missing, and the method then
                        // returns "" without further queries.
                        b_ok = true;
                    }
                }
                else
                {
                    b_ok = true;
                }

                if (b_ok)
                {
                    // The description column name depends on cStartData.LangSuffix. The same built
                    // name is used to read the value, so both must stay in step.
                    s_message = conn.GetDataSet(ref ds_local,
                                                "t169funksjoner",
                                                "select kode, beskrivelse_" + cStartData.LangSuffix +
                                                " from t169funksjoner" +
                                                " where kode = '" + SqlString(s_thisfunk) + "'");
                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }
                    else if (ds_local.Tables["t169funksjoner"].Rows.Count > 0)
                    {
                        s_function = ds_local.Tables["t169funksjoner"].Rows[0]["kode"].ToString() +
                                     " - " +
                                     ds_local.Tables["t169funksjoner"].Rows[0]["beskrivelse_" + cStartData.LangSuffix].ToString();
                    }
                    else
                    {
                        // When t169funksjoner has no such code, objekter rows in category RCMFUNK
                        // are tried with the same code. Each table is added to ds_local under its
                        // own name.
                        s_message = conn.GetDataSet(ref ds_local,
                                                    "objekter",
                                                    "select kode, navn from objekter" +
                                                    " where kategori = 'RCMFUNK' and kode = '" + SqlString(s_thisfunk) + "'");
                        if (s_message != "OK")
                        {
                            throw new cDBException(s_message);
                        }
                        else if (ds_local.Tables["objekter"].Rows.Count > 0)
                        {
                            s_function = ds_local.Tables["objekter"].Rows[0]["kode"].ToString() +
                                         " - " +
                                         ds_local.Tables["objekter"].Rows[0]["navn"].ToString();
                        }
                    }
                }
            }
            catch (cDBException e)
            {
                s_message = e.JTMessage;
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            finally
            {
            }
            return s_function;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_analysisid"></param>
        /// <param name="s_rev"></param>
        /// <param name="s_funkfeil"></param>
        /// <returns></returns>
        public static string FunctionDefectAnalysis(cDBConn conn,
                                                    string s_analysisid,
                                                    string s_rev,
                                                    string s_funkfeil)
        {
            string s_message = "OK";
            string s_function = "";
            string s_analysis_id = s_analysisid;
            try
            {
                DataSet ds_local = new DataSet();
                bool b_ok = false;
                string s_thisfunkfeil = s_funkfeil;
                // Follows the same steps as FunctionAnalysis: a null code is read from the
                // analysis's funkfeil, and a non-null code is used directly.
                if (s_funkfeil == null)
                {
                    if (s_rev != "0")
                    {
                        s_analysis_id = GetRevisionID(conn, s_analysisid, s_rev);
                    }
                    s_message = conn.GetDataSet(ref ds_local,
                                                "t163rcm_analyse",
                                                "select funkfeil from t163rcm_analyse" +
                                                " where analyse_id = " + SqlNumber(s_analysis_id));
                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }
                    else if (ds_local.Tables["t163rcm_analyse"].Rows.Count > 0)
                    {
                        s_thisfunkfeil = ds_local.Tables["t163rcm_analyse"].Rows[0]["funkfeil"].ToString();
                        b_ok = true;
                    }
                }
                else
                {
                    b_ok = true;
                }

                if (b_ok)
                {
                    // Looks the code up in t170funksjonsfeil first, with the language-suffixed
                    // description, and falls back to objekter in category RCMFUFEIL.
                    s_message = conn.GetDataSet(ref ds_local,
                                                "t170funksjonsfeil",
                                                "select kode, beskrivelse_" + cStartData.LangSuffix + " from t170funksjonsfeil " +
                                                " where kode = '" + SqlString(s_thisfunkfeil) + "'");
                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }
                    else if (ds_local.Tables["t170funksjonsfeil"].Rows.Count > 0)
                    {
                        s_function = ds_local.Tables["t170funksjonsfeil"].Rows[0]["kode"].ToString() +
                                     " - " +
                                     ds_local.Tables["t170funksjonsfeil"].Rows[0]["beskrivelse_" + cStartData.LangSuffix].ToString();
                    }
                    else 
                    {
                        s_message = conn.GetDataSet(ref ds_local,
                                                    "objekter",
                                                    "select kode, navn " +
                                                    "  from objekter " +
                                                    " where kategori = 'RCMFUFEIL' and kode = '" + SqlString(s_thisfunkfeil) + "'");
                        if (s_message != "OK")
                        {
                            throw new cDBException(s_message);
                        }
                        else if (ds_local.Tables["objekter"].Rows.Count > 0)
                        {
                            s_function = ds_local.Tables["objekter"].Rows[0]["kode"].ToString() +
                                         " - " +
                                         ds_local.Tables["objekter"].Rows[0]["navn"].ToString();
                        }
                    }
                }
            }
            catch (cDBException e)
            {
                s_message = e.JTMessage;
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            finally
            {
            }
            return s_function;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="b_cost"></param>
        /// <returns></returns>
        public string InitCostModel(bool b_cost)
        {
            // Requires row 0 of t163rcm_analyse in ds_object, and t164rcm_kostnader where Beregn
            // is concerned. Returns "OK" or a message. With b_cost set, invalid model values abort
            // with a message; without it, zero values are allowed through for graphing.
            string s_message = "OK";

            try
            {
                // Initier
                anllevetid = 0;
                driftstid = 0;

                s_mtbf = "";
                i_mtbf = 0;
                s_skrittlengde = "";
                skrittlengde = 0;
                s_levetid = "";
                alfa = 0;
                beta = 0;
                mtbf = 0;

                // Finn alfa- og betaverdier som trengs i oppdateringsprosessen
                // MTBF benytes sammen med betatabellen for å finne riktig beta
                s_mtbf = ds_object.Tables["t163rcm_analyse"].Rows[0]["mtbf_enh"].ToString();
                // An empty mtbf column leaves i_mtbf at 0, which leads to the finer monthly step
                // below.
                if (ds_object.Tables["t163rcm_analyse"].Rows[0]["mtbf"].ToString().Length > 0)
                {
                    i_mtbf = Convert.ToInt32(ds_object.Tables["t163rcm_analyse"].Rows[0]["mtbf"]);
                }
                s_levetid = ds_object.Tables["t163rcm_analyse"].Rows[0]["levetid"].ToString();

                // Lengste interval som får velges er 10 (året, måneden etc) (p.g.a beta-tabellen er ikke complete over 10)
                skrittlengde = Aarfaktor(s_mtbf);
                s_skrittlengde = "1 " + UnitText(s_mtbf);

                // Step refinement applies only when the unit factor is 1. MTBF 6 to 9 uses a 0.5
                // step, MTBF 5 or less uses 1/12, and MTBF 10 or more keeps 1. For example, i_mtbf
                // 8 gives step 0.5 and mtbf Math.Truncate(8 / 0.5) = 16, while i_mtbf 12 stays 12.
                if (skrittlengde == 1)
                {
                    if (i_mtbf > 5 && i_mtbf < 10)
                    {
                        skrittlengde = 0.5;    // Hvis lavere enn 10
                        s_skrittlengde = "6 " + cJTApplicationText.GetUserMessage("MONTHS");
                    }
                    else if (i_mtbf <= 5)
                    {
                        skrittlengde = 1 / 12.0;  // 1 mnd
                        s_skrittlengde = "1 " + cJTApplicationText.GetUserMessage("MONTH");
                    }

                    mtbf = Math.Truncate(i_mtbf / skrittlengde);
                }
                else
                {
                    // For other units the MTBF is used as the step count unchanged.
                    mtbf = i_mtbf;
                }

                // Leveringstidslykta ('F' = fasttid, 'T' = tilstand, 'U' = uavhengig, '' = ikke valgt)
                if (s_levetid == "F") alfa = 4;
                else if (s_levetid == "T") alfa = 1;
                else if (s_levetid == "U") alfa = 2.5;
                else alfa = 0;

                DataSet ds_local = new DataSet();
                // The ? placeholders are positional, so the two NewParameterValue calls must stay
                // in the order alfa, then tid.
                string sqlstring = "select beta from betaparameter where alfa = ? and tid = ?";
                activeconn.NewSelectCommand(sqlstring);
                activeconn.NewParameterValue("Select", "alfa", "double", 0, alfa);
                activeconn.NewParameterValue("Select", "til", "double", 0, mtbf);
                s_message = activeconn.GetDataSetForSelectCommand(ref ds_local, "betaparameter");
                if (s_message != "OK")
                {
                    throw new cDBException(s_message);
                }

                // No betaparameter row for this alfa and MTBF leaves beta at 0, which b_cost
                // rejects just below.
                if (ds_local.Tables[0].Rows.Count > 0)
                {
                    beta = Convert.ToDouble(ds_local.Tables[0].Rows[0][0]);
                }
                else
                {
                    beta = 0;
                }

                ds_local.Dispose();
                ds_local = null;

                // These checks raise cDBException with a user message text. The catch below turns
                // it into the returned message, so Beregn receives it as text.
                if (b_cost)
                {
                    if (skrittlengde <= 0)
                    {
                        throw new cDBException(cJTApplicationText.GetUserMessage("SKRITTNULL"));
                    }

                    if (alfa <= 0)
                    {
                        throw new cDBException(cJTApplicationText.GetUserMessage("ALFANULL"));
                    }

                    if (beta <= 0)
                    {
                        throw new cDBException(cJTApplicationText.GetUserMessage("BETANULL"));
                    }
                }

                // Anleggets levetid - finnes på utstyret
                string s_objid = ds_object.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();

                // The plant lifetime is taken first from the equipment row of the analysed object
                // itself.
                sqlstring =  "select " +
                              "uts.anl_levetid " +
                              "from utstyr uts " +
                              "where uts.objid = " + SqlNumber(s_objid);
                DataSet ds_levetid = new DataSet();
                s_message = activeconn.GetDataSet(ref ds_levetid, "utstyr", sqlstring);
                if (s_message != "OK")
                {
                    throw new cDBException(s_message);
                }

                Double  d_next_levetid = 0;
                // Only a positive lifetime is kept. When there is no equipment row at all, beta is
                // set to 0.
                if (ds_levetid.Tables[0].Rows.Count > 0)
                {
                    d_next_levetid = ConvertToDouble(ds_levetid.Tables[0].Rows[0][0]);
                    if (d_next_levetid > 0)
                    {
                        anllevetid = d_next_levetid;
                    }
                }
                else
                {
                    beta = 0;
                }

                string s_kcode = "";
                // The returned table is keyed "k1", "k2" and so on, holding the equipment's code
                // at each level.
                Hashtable ht_equippath = cCommonSQL.GetEquipmentPath(activeconn,
                                                                     s_objid,
                                                                     ref s_kcode);

                string s_kopt = "";
                // Builds a where clause for the utstyr row at level NoOfEquipLevels − 5. Each
                // level up to that depth uses the path code, or '.' where the path has none. With
                // 8 levels and a path holding only k1 'A' and k2 'B', the clause is k1 = 'A' and
                // k2 = 'B' and k3 = '.' and nivaa = 3.
                int i_noofequiplevels = cStartData.NoOfEquipLevels - 5;
                for (int i_ksearch = 1; i_ksearch <= i_noofequiplevels; i_ksearch++)
                {
                    if (ht_equippath.ContainsKey("k" + i_ksearch.ToString()))
                    {
                        if (s_kopt.Length == 0)
                        {
                            s_kopt = "k" + i_ksearch.ToString() +
                                     " = '" + SqlString(ht_equippath["k" + i_ksearch.ToString()].ToString()) + "'";
                        }
                        else
                        {
                            s_kopt = s_kopt + " and k" + i_ksearch.ToString() +
                                     " = '" + SqlString(ht_equippath["k" + i_ksearch.ToString()].ToString()) + "'";
                        }
                    }
                    else
                    {
                        if (s_kopt.Length == 0)
                        {
                            s_kopt = "k" + i_ksearch.ToString() + " = '.'";
                        }
                        else
                        {
                            s_kopt = s_kopt + " and k" + i_ksearch.ToString() + " = '.'";
                        }
                    }
                }
                if (s_kopt.Length > 0)
                {
                    s_kopt = s_kopt + " and nivaa = " + i_noofequiplevels.ToString();
                }

                ds_levetid.Clear();
                ds_levetid = null;

                // Diskonteringsrate - på utstyr for alle objekter i RØD
                ds_local = new DataSet();
                // Reads the discount rate, plus a fallback lifetime, from the utstyr row that
                // matches the equipment path.
                s_message = activeconn.GetDataSet(ref ds_local,
                                                  "utstyr",
                                                  "select " +
                                                      "anl_levetid, " +
                                                      "diskont " +
                                                      "from utstyr " +
                                                  "where " + s_kopt);
                if (s_message != "OK")
                {
                    throw new cDBException(s_message);
                }

                if (ds_local.Tables[0].Rows.Count > 0)
                {
                    // The path row's lifetime is used only when the equipment's own lifetime was
                    // missing or not positive; diskont is always taken from the path row.
                    if (anllevetid == 0)
                    {
                        anllevetid = ConvertToDouble(ds_local.Tables[0].Rows[0][0]);
                    }
                    diskont = ConvertToDouble(ds_local.Tables[0].Rows[0][1]);
                }
                else
                {
                    // With no matching path row, beta is set to 0.
                    beta = 0;
                }

                // Konverter driftstid til interval og anl-levetid til år (eller måneder, ...)
                driftstid = ConvertToDouble(ds_object.Tables["t163rcm_analyse"].Rows[0]["driftstid"]) / skrittlengde;

                anllevetid = anllevetid / skrittlengde;

                //Check for valid values
                if (b_cost)
                {
                    // With b_cost set, the lifetime must be positive and below 10000 steps.
                    // Otherwise the multi-line message is returned.
                    if (anllevetid <= 0)
                    {
                        throw new cDBException(cJTApplicationText.GetUserMessage("LEVETIDNULL"));
                    }
                    else if (anllevetid >= 10000)
                    {
                        throw new cDBException(cJTApplicationText.GetUserMessage("ANLLONG1") +
                                               Environment.NewLine +
                                               cJTApplicationText.GetUserMessage("ANLLONG2") +
                                               Environment.NewLine +
                                               cJTApplicationText.GetUserMessage("ANLLONG3") +
                                               Environment.NewLine +
                                               cJTApplicationText.GetUserMessage("ANLLONG4"));
                    }
                }
            }
            catch (cDBException e)
            {
                s_message = e.JTMessage;
            }
            catch (Exception e)
            {
                s_message = e.Message;
            }
            finally
            {
            }
            return s_message;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public string Beregn()
        {
            // Returns "" when everything passed. Otherwise it returns the messages, each preceded
            // by a space, in the order they were found.
            string s_message = "";
            try
            {
                kvkost = 0;
                kvkosttot = 0;
                ohkost = 0;
                ohkosttot = 0;
                tkkost = 0;
                tkkosttot = 0;
                ukvsanns = 0;
                nantoh = 0;
                nanttk = 0;

                // "OK" is mapped to "" so that only real problems appear in the result. A non-OK
                // message from InitCostModel is kept, and the method continues with whatever model
                // values were set.
                s_message = InitCostModel(true);
                if (s_message == "OK")
                {
                    s_message = "";
                }

                kvkost = ConvertToDouble(ds_object.Tables["t163rcm_analyse"].Rows[0]["compute_kv_costs_tot"]);
                ohkost = ConvertToDouble(ds_object.Tables["t163rcm_analyse"].Rows[0]["compute_pv_costs_tot"]);
                tkkost = ConvertToDouble(ds_object.Tables["t163rcm_analyse"].Rows[0]["compute_tk_costs_tot"]);

                // Scans the cost rows: PV rows set ohint, TK rows set tkint, tkinvest and tkgod.
                // When several rows share a type the last one wins. For example, interv 2 with
                // unit factor 1 and step 0.5 gives an interval of 4 steps.
                foreach (DataRow row in ds_object.Tables["t164rcm_kostnader"].Rows)
                {
                    if (row["vedltype"].ToString() == "PV")
                    {
                        ohint = ConvertToDouble(row["interv"]) * Aarfaktor(row["interv_enh"].ToString()) / skrittlengde;
                    }
                    if (row["vedltype"].ToString() == "TK")
                    {
                        tkint = ConvertToDouble(row["interv"]) * Aarfaktor(row["interv_enh"].ToString()) / skrittlengde;
                        tkinvest = ConvertToDouble(row["param1"]);
                        tkgod = ConvertToDouble(row["param2"]) / 100;
                    }
                }

                // Cleared when the operating time exceeds the preventive interval; the cost
                // routine is then skipped.
                bool investInPreMaintenance = true;

                // Sjekk driftstid mot forebyggende intervall
                if (driftstid > ohint)
                {
                    s_message = s_message + " " + cJTApplicationText.GetUserMessage("DRTTOLONG");
                    investInPreMaintenance = false;
                } 
                
                // Sjekk grenseverdier forebyggende 
                // hvis initverdier er større enn beregnet skrittlengde
                if (tkint < 1.0)
                {
                    s_message = s_message + " " + cJTApplicationText.GetUserMessage("TKINTTOSHORT", s_skrittlengde);
                }
                if (ohint < 1.0)
                {
                    s_message = s_message + " " + cJTApplicationText.GetUserMessage("OHINTTOSHORT", s_skrittlengde);
                }
                
                if (tkgod > 1.0 || tkgod < 0.0)
                {
                    s_message = s_message + " " + cJTApplicationText.GetUserMessage("NOTVALIDGOD");
                }

                if (investInPreMaintenance)
                {
                    // Runs only when the operating-time check passed; the warnings above do not
                    // prevent it.
                    BeregnRCMKostnad();
                }
            }
            catch (cDBException e)
            {
                // A "Cancel" message is not added to the result text.
                if (e.JTMessage != "Cancel")
                {
                    s_message = s_message + " " + e.JTMessage;
                }
            }
            catch (Exception e)
            {
                s_message = s_message + " " + e.Message;
            }
            finally
            {
            }

            return s_message;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public DataSet MakeLifetimeGraph()
        {
            // Returns a data set with one table of 50 points. If an error occurs before the table
            // is added, the data set has no table.
            DataSet ds_return = new DataSet();
            try
            {
                // Runs with b_cost false, so zero alfa or beta do not abort. The returned message
                // is ignored.
                InitCostModel(false);

                DataTable dt_return = new DataTable();
                dt_return.Columns.Add("X", System.Type.GetType("System.Double"));
                dt_return.Columns.Add("F", System.Type.GetType("System.Double"));
                dt_return.Columns.Add("R", System.Type.GetType("System.Double"));

                // X runs from 1 to 50. F stores weibull with mode 0, and R stores 1 minus weibull
                // with mode 1, both using the alfa and beta just loaded.
                for (int x = 1; x < 51; x++)
                {
                    DataRow row = dt_return.NewRow();
                    row["X"] = x;
                    row["F"] = weibull(Convert.ToDouble(x), alfa, beta, 0);
                    row["R"] = 1 - weibull(Convert.ToDouble(x), alfa, beta, 1);
                    dt_return.Rows.Add(row);
                }
                ds_return.Tables.Add(dt_return);
            }
            catch (cDBException e)
            {
                // A "Cancel" message is not shown; any other error text is shown to the user.
                if (e.JTMessage != "Cancel")
                {
                    cUserMessage.ShowMessage(e.JTMessage);
                }
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            finally
            {
                
            }
            return ds_return;
        }

        /// <summary>
        /// Gjør en tekstverdi trygg som SQL-streng
        /// </summary>
        /// <param name="s_value"></param>
        /// <returns></returns>
        private static string SqlString(string s_value)
        {
            // Null becomes "". Each single quote is doubled so the value can sit inside a quoted
            // SQL literal, for example a'b becomes a''b.
            if (s_value == null)
            {
                return "";
            }
            return s_value.Replace("'", "''");
        }

        /// <summary>
        /// Gjør en id-verdi trygg som SQL-tall
        /// </summary>
        /// <param name="o_value"></param>
        /// <returns></returns>
        private static string SqlNumber(object o_value)
        {
            // Accepts only values that parse as a whole long after trimming, so " 42 " gives "42".
            // Anything else, including "4.5", empty or null, gives the SQL literal null.
            string s_value = Convert.ToString(o_value);
            long l_value;
            if (s_value != null && long.TryParse(s_value.Trim(), out l_value))
            {
                return l_value.ToString();
            }
            return "null";
        }
        #endregion Methods
    }
}
