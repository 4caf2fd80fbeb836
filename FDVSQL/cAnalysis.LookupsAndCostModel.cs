/*
 * Loads the parameters of an analysis's cost and lifetime model from its header row, the equipment
 * tables and a beta lookup. It also provides static lookups that turn analysis, revision, function
 * and equipment ids into display texts, risk codes and downtime costs. InitCostModel sets the
 * shared fields (skrittlengde, mtbf, alfa, beta, anllevetid, driftstid, diskont), and Beregn and
 * MakeLifetimeGraph call it first before using them. The step length skrittlengde is the common
 * unit: lifetimes, operating time and intervals are divided by it, so later figures count steps.
 * Database calls return "OK" or an error text, and methods raise DatabaseException on non-OK
 * results and catch it locally, returning a status string or a default value. SqlText and
 * SqlNumber prepare values that are pasted into SQL text.
 */
using System;
using System.Data;
using System.Collections;

using CommonLibraries.DatabaseManager;
using System.Windows.Forms;

namespace FDVSQL
{
    public partial class cAnalysis : cObject
    {
        private bool b_getlastrev = true;
        /// <summary>
        /// Readable label of the step length, such as "6 " plus the months text, set by
        /// InitCostModel and passed into Beregn's interval warnings.
        /// </summary>
        private string s_skrittlengde = "";
        /// <summary>
        /// Lifetime code read from the header's levetid column; InitCostModel maps F, T and U to
        /// alfa values and anything else to 0.
        /// </summary>
        private string s_levetid = "";
        /// <summary>
        /// Unit code of the header's mtbf value; InitCostModel overwrites the initial "A" before
        /// use, and the code drives both the step length and its label.
        /// </summary>
        private string s_mtbf = "A";

        /// <summary>
        /// Maps a one-letter unit code to a localized unit word: M, U, D and T have their own
        /// texts, every other non-empty code falls back to the year text, and an empty code gives
        /// an empty string. A null code throws on Length.
        /// </summary>
        private string UnitText(string s_enh)
        {
            if (s_enh.Length > 0)
            {
                if (s_enh == "M")
                {
                    return FDVLib.cJTApplicationText.GetUserMessage("MONTH");
                }

                if (s_enh == "U")
                {
                    return FDVLib.cJTApplicationText.GetUserMessage("WEEK");
                }

                if (s_enh == "D")
                {
                    return FDVLib.cJTApplicationText.GetUserMessage("DAY");
                }

                if (s_enh == "T")
                {
                    return FDVLib.cJTApplicationText.GetUserMessage("HOUR");
                }

                return FDVLib.cJTApplicationText.GetUserMessage("YEAR");
            }

            return "";
            
        }

        /// <summary>
        /// Reads a loosely typed value as double, returning 0 instead of failing. DBNull and empty
        /// strings have an empty ToString and skip conversion, a null object throws inside the try
        /// and is caught, and unparsable text such as "abc" makes Convert throw, which also yields
        /// 0.
        /// </summary>
        private double ConvertToDouble(object obj)
        {
            double d = 0d;
            try
            {
                if (obj.ToString().Length > 0)
                {
                    d = Convert.ToDouble(obj);
                }
            }
            catch
            {
                d = 0d;
            }

            return d;
        }

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal, e.g. O'Hara
        /// becomes O''Hara; null becomes an empty string.
        /// </summary>
        private static string SqlText(string s_value)
        {
            if (s_value == null)
            {
                return "";
            }

            return s_value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the trimmed text when it parses as an invariant-culture integer, otherwise the
        /// SQL keyword NULL. So " 42 " becomes 42, while "4.2", "abc" or null become NULL; an
        /// equality test against NULL matches no rows in SQL, so bad ids give empty results.
        /// </summary>
        private static string SqlNumber(string s_value)
        {
            long l_value;
            if (s_value != null && long.TryParse(s_value.Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out l_value))
            {
                return s_value.Trim();
            }

            return "NULL";
        }

        /// <summary>
        /// Fills the shared cost-model fields from the loaded header row (Rows[0] of
        /// t163rcm_analyse, which must exist) and from the database. With b_cost true it also
        /// rejects a zero step length, alfa, beta or plant lifetime, and a lifetime of 10000 steps
        /// or more. Returns "OK" or the error text; fields set before a failure keep their values.
        /// </summary>
        public string InitCostModel(bool b_cost)
        {
            string f_result = "OK";
            try
            {
                // Resetting everything first matters: the later plant-lifetime fallback only runs
                // while anllevetid is still 0.
                anllevetid = 0.0;
                driftstid = 0.0;
                s_mtbf = "";
                i_mtbf = 0;
                s_skrittlengde = "";
                skrittlengde = 0.0;
                s_levetid = "";
                alfa = 0;
                beta = 0;
                mtbf = 0.0;
                s_mtbf = ds_object.Tables["t163rcm_analyse"].Rows[0]["mtbf_enh"].ToString();
                // An empty mtbf column leaves i_mtbf at 0, which leads to the finest step below.
                if (ds_object.Tables["t163rcm_analyse"].Rows[0]["mtbf"].ToString().Length > 0)
                {
                    i_mtbf = Convert.ToInt32(ds_object.Tables["t163rcm_analyse"].Rows[0]["mtbf"]);
                }
                s_levetid = ds_object.Tables["t163rcm_analyse"].Rows[0]["levetid"].ToString();

                // The step length follows the mtbf unit, and the label is one unit of that kind,
                // e.g. "1 " plus the week text.
                skrittlengde = Aarfaktor(s_mtbf);
                s_skrittlengde = "1 " + UnitText(s_mtbf);
                // When the unit's factor is 1, short mtbf values get a finer step. For example,
                // i_mtbf 7 gives step 0.5 and mtbf 14, and i_mtbf 3 gives step 0.08333333333333333
                // with a one-month label and mtbf 36. i_mtbf 12 keeps step 1 and mtbf 12, while
                // values of 0 or below get the finest step and mtbf 0.
                if (skrittlengde == 1)
                {
                    if (i_mtbf > 5 && i_mtbf < 10)
                    {
                        skrittlengde = 0.5;
                        s_skrittlengde = "6 " + FDVLib.cJTApplicationText.GetUserMessage("MONTHS");
                    }
                    else if (i_mtbf <= 5)
                    {
                        skrittlengde = 0.08333333333333333;
                        s_skrittlengde = "1 " + FDVLib.cJTApplicationText.GetUserMessage("MONTH");
                    }

                    // i_mtbf is divided as a double because skrittlengde is double; Truncate then
                    // drops any fraction.
                    mtbf = System.Math.Truncate((double)(i_mtbf / skrittlengde));
                }
                else
                {
                    // For other units mtbf stays in the unit's own count, unscaled.
                    mtbf = (double)i_mtbf;
                }

                // The lifetime code picks the shape value alfa; an unknown or empty code leaves 0,
                // which the b_cost check below rejects.
                if (s_levetid == "F")
                {
                    alfa = 4;
                }
                else if (s_levetid == "T")
                {
                    alfa = 1;
                }
                else if (s_levetid == "U")
                {
                    alfa = 2.5;
                }
                else
                {
                    alfa = 0;
                }

                // Beta comes from the first betaparameter row matching alfa and the scaled mtbf,
                // both passed as double parameters in placeholder order; no row gives 0.
                DataSet ds2 = new DataSet();
                string s = "select beta from betaparameter where alfa = ? and tid = ?";
                activeconn.NewSelectCommand(s);
                activeconn.NewParameterValue("Select", "alfa", "double", 0, alfa);
                activeconn.NewParameterValue("Select", "til", "double", 0, mtbf);
                f_result = activeconn.GetDataSetForSelectCommand(ds2, "betaparameter");
                // A non-OK status from the select is raised as DatabaseException and becomes this
                // method's result.
                if (f_result != "OK")
                {
                    throw new DatabaseException(f_result);
                }

                if (ds2.Tables[0].Rows.Count > 0)
                {
                    beta = Convert.ToDouble(ds2.Tables[0].Rows[0][0]);
                }
                else
                {
                    beta = 0;
                }
                ds2.Dispose();
                ds2 = null;

                // Only the cost calculation needs positive step, alfa and beta; the graph path
                // passes false and tolerates zeros.
                if (b_cost)
                {
                    if (skrittlengde <= 0)
                    {
                        throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("SKRITTNULL"));
                    }

                    if (alfa <= 0)
                    {
                        throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("ALFANULL"));
                    }

                    if (beta <= 0)
                    {
                        throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("BETANULL"));
                    }
                }

                // Reads the analysed equipment's own plant lifetime; only a positive value is
                // kept, otherwise the level-based default below may supply it. No equipment row
                // sets beta to 0.
                string s_objid = ds_object.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();
                s = "select uts.anl_levetid from utstyr uts where uts.objid = " + SqlNumber(s_objid);
                ds2 = new DataSet();
                f_result = activeconn.GetDataSet(ds2, "utstyr", s);
                if (f_result != "OK")
                {
                    throw new DatabaseException(f_result);
                }

                double d_anllevetid = 0.0;
                if (ds2.Tables[0].Rows.Count > 0)
                {
                    d_anllevetid = ConvertToDouble(ds2.Tables[0].Rows[0][0]);
                    if (d_anllevetid > 0)
                    {
                        anllevetid = d_anllevetid;
                    }
                }
                else
                {
                    beta = 0;
                }

                // Builds a filter on the equipment path down to level NoOfEquipLevels - 5, using
                // '.' for levels the path table lacks. For example, with 8 levels i_last is 3, and
                // a path with k1=A and k2=B yields k1 = 'A' and k2 = 'B' and k3 = '.' and nivaa =
                // 3.
                string f_equip_code = "";
                Hashtable ht_path = cCommonSQL.GetEquipmentPath(activeconn, s_objid, ref f_equip_code);

                string s_where = "";
                int i_last = FDVLib.cStartData.NoOfEquipLevels - 5;
                for (int levindex = 1; levindex <= i_last; levindex++)
                {
                    if (ht_path.ContainsKey("k" + levindex.ToString()))
                    {
                        if (s_where.Length == 0)
                        {
                            s_where = "k" + levindex.ToString() + " = '" + SqlText(ht_path["k" + levindex.ToString()].ToString()) + "'";
                        }
                        else
                        {
                            s_where = s_where + " and k" + levindex.ToString() + " = '" + SqlText(ht_path["k" + levindex.ToString()].ToString()) + "'";
                        }
                    }
                    else
                    {
                        if (s_where.Length == 0)
                        {
                            s_where = "k" + levindex.ToString() + " = '.'";
                        }
                        else
                        {
                            s_where = s_where + " and k" + levindex.ToString() + " = '.'";
                        }
                    }

                }
                // The level restriction is appended only when at least one key condition was
                // built.
                if (s_where.Length > 0)
                {
                    s_where = s_where + " and nivaa = " + i_last.ToString();
                }
            
                ds2.Clear();
                ds2 = null;

                ds2 = new DataSet();
                // The row at that level supplies the default plant lifetime, used only if the
                // equipment had none, and the discount value diskont; no matching row sets beta to
                // 0.
                f_result = activeconn.GetDataSet(ds2, "utstyr", "select anl_levetid, diskont from utstyr where " + s_where);
                if (f_result != "OK")
                {
                    throw new DatabaseException(f_result);
                }

                if (ds2.Tables[0].Rows.Count > 0)
                {
                    if (anllevetid == 0)
                    {
                        anllevetid = ConvertToDouble(ds2.Tables[0].Rows[0][0]);
                    }
                    diskont = ConvertToDouble(ds2.Tables[0].Rows[0][1]);
                }
                else
                {
                    beta = 0;
                }

                // Operating time and plant lifetime are converted to steps by dividing by the step
                // length, e.g. a lifetime of 20 with step 0.5 becomes 40.
                driftstid = ConvertToDouble(ds_object.Tables["t163rcm_analyse"].Rows[0]["driftstid"]) / skrittlengde;

                anllevetid = anllevetid / skrittlengde;

                // The upper bound is checked after scaling, so it limits the number of steps
                // rather than the raw lifetime; the message joins four localized lines.
                if (b_cost)
                {
                    if (anllevetid <= 0)
                    {
                        throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("LEVETIDNULL"));
                    }

                    if (anllevetid >= 10000)
                    {
                        throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("ANLLONG1") + "\r\n" + FDVLib.cJTApplicationText.GetUserMessage("ANLLONG2")
                        + "\r\n" + FDVLib.cJTApplicationText.GetUserMessage("ANLLONG3") + "\r\n" + FDVLib.cJTApplicationText.GetUserMessage("ANLLONG4"));
                    }
                }
 
            }
            catch (DatabaseException de)
            {
                // Validation failures and query errors arrive here as DatabaseException, and their
                // message becomes the return value.
                f_result = de.DatabaseMessage;
            }
            catch (Exception unhandled)
            {
                f_result = unhandled.Message;
            }

            return f_result;
        }

        /// <summary>
        /// Constructor
        /// Sets up a database object containing all the fields of
        /// the analysis header
        /// </summary>
        public cAnalysis(DatabaseHandler conn)
        {
            // Stores the connection and builds the empty data set, then sets s_userpriv from the
            // highest RCM privilege held: delete gives All, else update gives Update, else select
            // gives Select, otherwise None.
            activeconn = conn;
            CreateDataSet();
            // Checks run from broadest to narrowest, and the first granted privilege returns
            // immediately.
            if (FDVLib.cStartData.CheckDeletePriv("RCM"))
            {
                s_userpriv = "All";
                return;
            }

            if (FDVLib.cStartData.CheckUpdatePriv("RCM"))
            {
                s_userpriv = "Update";
                return;
            }

            if (FDVLib.cStartData.CheckSelectPriv("RCM"))
            {
                s_userpriv = "Select";
                return;
            }

            s_userpriv = "None";
        }

        public cAnalysis(DatabaseHandler conn, string s_analysis_id, bool b_detail)
            : this(conn)
        {
            // Loads the analysis and its details through GetDataAndDetail, with false as its
            // second argument.
            GetDataAndDetail(s_analysis_id, false);
        }

        public cAnalysis(DatabaseHandler conn, string s_analysis_id)
            : this(conn)
        {
            // Loads only the header data for the given analysis id, after the base constructor has
            // set the connection and privileges.
            GetData(s_analysis_id);
        }

        /// <summary>
        /// Deletes an analysis by loading it from the node's code, marking it deleted, saving and
        /// committing. A failure in DeleteData or Save returns its text without commit or Dispose;
        /// "OK" means the commit ran.
        /// </summary>
        public static string DeleteAnalysis(DatabaseHandler activeconn, ref cNodeType thisnode)
        {
            string f_result = "OK";
            try
            {
                cAnalysis analysis = new cAnalysis(activeconn, thisnode.NodeCode);
                if (analysis != null)
                {
                    f_result = analysis.DeleteData();
                    if (f_result != "OK")
                    {
                        throw new Exception(f_result); 
                    }

                    f_result = analysis.Save();
                    if (f_result != "OK")
                    {
                        throw new DatabaseException(f_result);
                    }

                    // The commit follows a successful Save on the same connection; nothing is
                    // committed if either step fails.
                    activeconn.Commit();
                    analysis.Dispose();
                }
            }
            catch (DatabaseException de)
            {
                f_result = de.DatabaseMessage;
            }
            catch (Exception unhandled)
            {
                f_result = unhandled.Message;
            }

            return f_result;
        }
        
        public static string DeleteAnalysisRelation(DatabaseHandler conn, ref cNodeType thisnode)
        {
            string f_result = "OK";
            try
            {
 
                // Removes only the link between this analysis and the object the node was opened
                // from; both ids go through SqlNumber. Deleting zero rows still returns "OK",
                // since the affected count is not inspected.
                string s_cmd = "delete from rel_rcm_objekt where analyse_id = " + SqlNumber(Convert.ToString(thisnode.NodeCode)) + " and objectid = " + SqlNumber(Convert.ToString(thisnode.CalledFromObject));
                conn.NewDeleteCommand(s_cmd);

                int i_affectedRows = -1;
                f_result = conn.ExecuteDeleteSQL(ref i_affectedRows);
                if (f_result != "OK")
                {
                    throw new DatabaseException(f_result);
                }
            }
            catch (DatabaseException de)
            {
                f_result = de.DatabaseMessage;
            }
            catch (Exception unhandled)
            {
                f_result = unhandled.Message;
            }

            return f_result;
        }
        /// <summary>
        /// Prices a downtime of d_amount in s_amount_unit for the given equipment and cost
        /// category. A non-positive amount returns 0 without a query, and errors are shown to the
        /// user and also return 0.
        /// </summary>
        public static double FindDownTimeCosts(DatabaseHandler conn, string s_vedltype, string s_code, double d_amount, string s_amount_unit, string s_objid)
        {
            string f_result = "OK";
            double d_cost = 0d;
            try
            {
                if (d_amount > 0)
                {

                    string s_objectid = s_objid;
                    // An empty or null object id falls back to "0", so the equipment code lookup
                    // always receives a value.
                    if (s_objectid == null || s_objectid.Length == 0)
                    {
                        s_objectid = "0";
                    }

                    // Matches t172nedetidkost rows whose k1..k10 equal the first ten equipment
                    // codes or the '%' wildcard. The order by sorts exact matches before
                    // wildcards, level 1 first, so a row exact on k1 but wildcard on k2 comes
                    // before one with a wildcard on k1 and exact on k2.
                    string[] sa_equip = cCommonSQL.EquipmentCode(conn, s_objectid);
                    string s_cmd = "select " +
                    FDVLib.isyDBC.isyNvl("timepris1","0") + ", " + 
                    FDVLib.isyDBC.isyNvl("timepris2","0") + ", " +
                    FDVLib.isyDBC.isyNvl("timepris3","0") + ", " + 
                    FDVLib.isyDBC.isyNvl("timepris4","0") +
                    " from t172nedetidkost " +
                    "where kategori = '" + SqlText(s_code) + "' " +
                    "and (k1 = '" + SqlText(sa_equip[0]) + "' or k1 = '%') " +
                    "and (k2 = '" + SqlText(sa_equip[1]) + "' or k2 = '%') " +
                    "and (k3 = '" + SqlText(sa_equip[2]) + "' or k3 = '%') " +
                    "and (k4 = '" + SqlText(sa_equip[3]) + "' or k4 = '%') " +
                    "and (k5 = '" + SqlText(sa_equip[4]) + "' or k5 = '%') " +
                    "and (k6 = '" + SqlText(sa_equip[5]) + "' or k6 = '%') " +
                    "and (k7 = '" + SqlText(sa_equip[6]) + "' or k7 = '%') " +
                    "and (k8 = '" + SqlText(sa_equip[7]) + "' or k8 = '%') " +
                    "and (k9 = '" + SqlText(sa_equip[8]) + "' or k9 = '%') " +
                    "and (k10 = '" + SqlText(sa_equip[9]) + "' or k10 = '%') " +
                    "order by " +
                    "case when k1 = '%' then 1 else 0 end, " +
                    "case when k2 = '%' then 1 else 0 end, " +
                    "case when k3 = '%' then 1 else 0 end, " +
                    "case when k4 = '%' then 1 else 0 end, " +
                    "case when k5 = '%' then 1 else 0 end, " +
                    "case when k6 = '%' then 1 else 0 end, " +
                    "case when k7 = '%' then 1 else 0 end, " +
                    "case when k8 = '%' then 1 else 0 end, " +
                    "case when k9 = '%' then 1 else 0 end, " +
                    "case when k10 = '%' then 1 else 0 end";
                    DataSet ds_cost = new DataSet();
                    f_result = conn.GetDataSet(ds_cost, "t172nedetidkost", s_cmd);
                    if (f_result != "OK")
                    {
                        throw new DatabaseException(f_result);
                    }

                    // Only the first, most specific row is used; no match leaves the cost at 0.
                    if (ds_cost.Tables[0].Rows.Count > 0)
                    {
                        // Hours come from FindHours with the "N" flag, converting the amount from
                        // its unit.
                        double d_time = FindHours("N", d_amount, s_amount_unit);
                        double d_timepris1 = Convert.ToDouble(ds_cost.Tables[0].Rows[0][0]);
                        double d_timepris2 = Convert.ToDouble(ds_cost.Tables[0].Rows[0][1]);
                        double d_timepris3 = Convert.ToDouble(ds_cost.Tables[0].Rows[0][2]);
                        double d_timepris4 = Convert.ToDouble(ds_cost.Tables[0].Rows[0][3]);

                        // KV uses the first pair of hourly prices and every other type the second
                        // pair. The first 672 hours use the base price and the rest the second
                        // price, so KV with 700 hours costs timepris1 × 672 + timepris2 × 28.
                        if (s_vedltype == "KV")
                        {
                            if (d_time > 672)
                            {
                                d_cost = d_timepris1 * 672 + d_timepris2 * (d_time - 672);
                            }
                            else
                            {
                                d_cost = d_timepris1 * d_time;
                            }
                        }
                        else
                        {

                            if (d_time > 672)
                            {
                                d_cost = d_timepris3 * 672 + d_timepris4 * (d_time - 672);
                            }
                            else
                            {
                                d_cost = d_timepris3 * d_time;
                            }
                        }
                    }
                }
            }
            catch (DatabaseException de)
            {
                FDVUserMessage.cUserMessage.ShowMessage(de.DatabaseMessage);
            }
            catch (Exception unhandled)
            {
                FDVUserMessage.cUserMessage.ShowMessage(unhandled.Message);
            }
            return d_cost;
        }

        /// <summary>
        /// Builds a combined safety code from the risks of the given analyses; an empty list skips
        /// the query and returns "". Rows are visited in risikopar order, and each row's code is
        /// appended only when its risk is at least the unaccepted-risk limit for its analysis. The
        /// code must also not already be a substring of the result, and the combined text must
        /// exist as a code in t268personsikkerhet.
        /// </summary>
        public static string GetRCMRiskType(DatabaseHandler conn,ArrayList al_nodes)
        {
            string f_result = "";
            string db_return = "OK";
            try
            {
                string s_where = "";
                for (int i = 0; i < al_nodes.Count; i++)
                {
                    string s_aid = al_nodes[i].ToString();
                    // Non-numeric ids become NULL inside the comma list.
                    s_where += "," + SqlNumber(s_aid);

                }

                // Any list with at least one id, such as ",5", is longer than one character;
                // Substring(1) drops the leading comma.
                if (s_where.Length > 1)
                {
                    s_where = s_where.Substring(1);
                    DataSet ds_riskres = new DataSet();
                    db_return = conn.GetDataSet(ds_riskres, "t166rcm_risiko", "select a.analyse_id, a.risiko, a.risikopar, r.sikkerhet_k from t166rcm_risiko a, t178rcm_risikokonf r where a.risikopar = r.par_nr and " +
                    "a.analyse_id in (" + s_where + ") order by risikopar");
                    if (db_return != "OK")
                    {
                        throw new DatabaseException(db_return);
                    }

                    if (ds_riskres.Tables["t166rcm_risiko"].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds_riskres.Tables["t166rcm_risiko"].Rows)
                        {
                            // The limit is fetched per row, so each risk row costs one
                            // UnAcceptedRisk call.
                            int max_risk = FDVLib.cFunctions.ObjectIdToInt(UnAcceptedRisk(conn, "RCM", dr["analyse_id"].ToString()));
                            if (dr["sikkerhet_k"].ToString().Length > 0 && FDVLib.cFunctions.ObjectIdToInt(dr["risiko"]) >= max_risk
                                && !f_result.Contains(dr["sikkerhet_k"].ToString()))
                            {
                                // For example, after A has been accepted, a qualifying row with B
                                // probes AB; if no such code exists, the result stays A.
                                string s_probe = f_result + dr["sikkerhet_k"].ToString();
                                string s_code = "";
                                db_return = conn.GetText("select kode from t268personsikkerhet where kode = '" + SqlText(s_probe) + "'", ref s_code);
                                if (db_return != "OK")
                                {
                                    throw new DatabaseException(db_return);
                                }
                                // An empty answer and NOTVALID both count as no such code.
                                if (s_code.Length > 0 && s_code != "NOTVALID")
                                {
                                    f_result = s_probe;
                                }
                            }

                        }
                    }
                }
 
            }
            catch (DatabaseException de)
            {
                // A database error stops the loop and returns whatever code was built so far; the
                // error text is dropped.
                db_return = de.DatabaseMessage;
            }
            catch (Exception unhandled)
            {
                FDVUserMessage.cUserMessage.ExceptionHandling(unhandled);
            }

            return f_result;
        }

        /// <summary>
        /// Finds the original analysis that s_id is a revision of and returns the next revision
        /// number, setting s_orgid to that original. For example, if s_id appears as rev_analyse_id
        /// under analysis 10, whose highest revisjon is 2, the result is "3" and s_orgid is 10. If
        /// s_id is not listed as a revision, it is its own original and the result is "1"; a
        /// database error returns "0".
        /// </summary>
        public static string GetNextRevision(DatabaseHandler conn, string s_id, ref string s_orgid)
        {
            string db_return = "OK";
            string s_result = "0";
            try
            {
                DataSet ds_res = new DataSet();
                db_return = conn.GetDataSet(ds_res, "rcm_revisjoner", "select max(revisjon), analyse_id from rcm_revisjoner where analyse_id in (select analyse_id from rcm_revisjoner where rev_analyse_id = " + SqlNumber(s_id) +") group by analyse_id");
                if (db_return != "OK")
                {
                    throw new DatabaseException (db_return);
                }

                if (ds_res.Tables[0].Rows.Count > 0)
                {
                    s_result = ds_res.Tables[0].Rows[0][0].ToString();
                    s_orgid = ds_res.Tables[0].Rows[0][1].ToString();
                    //the next revision
                    s_result = (Convert.ToInt32(s_result) + 1).ToString();
                }
                else
                {
                    s_result = "1";
                    s_orgid = s_id;
                }
  
            }
            catch (DatabaseException de)
            {
                db_return = de.DatabaseMessage;
            }
            catch (Exception unhandled)
            {
                FDVUserMessage.cUserMessage.ExceptionHandling(unhandled);
            }
 
            return s_result;
        }
        /// <summary>
        /// Maps an original analysis id and a revision label, compared as quoted text, to the id of
        /// that revision's analysis. Returns "0" when no row matches or the query fails.
        /// </summary>
        public static string GetRevisionID(DatabaseHandler conn, string s_orgid, string s_rev)
        {
            string db_return = "OK";
            string s_result = "0";
            try
            {
                DataSet ds_res = new DataSet();
                db_return = conn.GetDataSet(ds_res, "rcm_revisjoner", "select rev_analyse_id from rcm_revisjoner where analyse_id = " + SqlNumber(s_orgid) + " and revisjon = '" + SqlText(s_rev) +"'");
                if (db_return != "OK")
                {
                    throw new DatabaseException(db_return);
                }

                if (ds_res.Tables[0].Rows.Count > 0)
                {
                    s_result = ds_res.Tables[0].Rows[0][0].ToString();
               }

            }
            catch (DatabaseException de)
            {
                db_return = de.DatabaseMessage;
            }
            catch (Exception unhandled)
            {
                FDVUserMessage.cUserMessage.ExceptionHandling(unhandled);
            }

            return s_result;
        }
        /// <summary>
        /// Returns the highest risiko value of an analysis or, when s_rev is not "0", of the
        /// analysis stored for that revision. An unknown revision resolves to id "0", and errors
        /// return 0.
        /// </summary>
        public static int GetHighestRisk(DatabaseHandler conn, string s_analysisid, string s_rev)
        {
            string db_return = "OK";
            int i_result = 0;
            string s_aid = s_analysisid;
            try
            {
                if (s_rev != "0")
                {
                    s_aid = GetRevisionID(conn, s_analysisid, s_rev);
                }

                DataSet ds_res = new DataSet();
                db_return = conn.GetDataSet(ds_res, "t166rcm_risiko", "select max(risiko) from t166rcm_risiko where analyse_id = " + SqlNumber(s_aid));
                if (db_return != "OK")
                {
                    throw new DatabaseException(db_return);
                }

                if (ds_res.Tables[0].Rows.Count > 0)
                {
                    i_result = FDVLib.cFunctions.ObjectIdToInt(ds_res.Tables[0].Rows[0][0].ToString());
                }

            }
            catch (DatabaseException de)
            {
                db_return = de.DatabaseMessage;
            }
            catch (Exception unhandled)
            {
                FDVUserMessage.cUserMessage.ExceptionHandling(unhandled);
            }

            return i_result;
        }

        /// <summary>
        /// Builds the display name for an analysis's object: the equipment name of s_obj when it
        /// has one, otherwise kode - navn from objekter for the parent id if given, else for s_obj
        /// itself. Both empty returns "". s_obj must not be null, since its Length is read first;
        /// the resulting exception goes to ExceptionHandling and "" is returned.
        /// </summary>
        public static string AnalysisObjectName(DatabaseHandler conn, string s_obj, string s_parent)
        {
            string db_return = "OK";

            string s_result = "";
            try
            {
                if (s_obj.Length > 0 || (s_parent != null && s_parent.Length > 0))
                {
                    if (s_obj.Length > 0)
                    {
                        s_result = cCommonSQL.EquipmentName(conn, s_obj, false);
                    }

                    if (s_result.Length == 0)
                    {
                        DataSet ds_res = new DataSet();
                        if (s_parent != null && s_parent.Length > 0)
                        {
                            db_return = conn.GetDataSet(ds_res, "objekter", "select kode, navn from objekter where objectid = " + SqlNumber(s_parent));
                        }
                        else if (s_obj.Length > 0)
                        {
                            db_return = conn.GetDataSet(ds_res, "objekter", "select kode, navn from objekter where objectid = " + SqlNumber(s_obj));
                        }

                        if (db_return != "OK")
                        {
                            throw new DatabaseException(db_return);
                        }

                        if (ds_res.Tables["objekter"] != null && ds_res.Tables["objekter"].Rows.Count > 0)
                        {
                            s_result = ds_res.Tables["objekter"].Rows[0]["kode"].ToString() + " - " + ds_res.Tables["objekter"].Rows[0]["navn"].ToString();
                        }

                    }
                }
   
            }
            catch (DatabaseException de)
            {
                db_return = de.DatabaseMessage;
            }
            catch (Exception unhandled)
            {
                FDVUserMessage.cUserMessage.ExceptionHandling(unhandled);
            }

            return s_result;
        }
        /// <summary>
        /// Applies the same naming rule to a stored analysis: its objid gives an equipment name,
        /// and only an empty objid falls back to the parent object's kode - navn. The objekter
        /// query adds its table to the same data set as the header, and no header row or no parent
        /// gives "".
        /// </summary>
        public static string EquipNameAnalysis(DatabaseHandler conn, string s_analysisid)
        {
            string db_return = "OK";

            string s_result = "";
            try
            {
                DataSet ds_res = new DataSet();
                db_return = conn.GetDataSet(ds_res, "t163rcm_analyse", "select " + fields_t163rcm_analyse + " from t163rcm_analyse where analyse_id = " + SqlNumber(s_analysisid));
                if (db_return != "OK")
                {
                    throw new DatabaseException(db_return);
                }

                if (ds_res.Tables[0].Rows.Count > 0)
                {
                    string obj_id = ds_res.Tables[0].Rows[0]["objid"].ToString();
                    if (obj_id.Length > 0)
                    {
                        s_result = cCommonSQL.EquipmentName(conn, obj_id, false);
                    }
                    else
                    {
                        string s_pobject = ds_res.Tables[0].Rows[0]["parent_objectid"].ToString();
                        if (s_pobject.Length > 0)
                        {

                            db_return = conn.GetDataSet(ds_res, "objekter", "select kode, navn from objekter where objectid = " + SqlNumber(s_pobject));
                            if (db_return != "OK")
                            {
                                throw new DatabaseException(db_return);
                            }

                            if (ds_res.Tables["objekter"].Rows.Count > 0)
                            {
                                s_result = ds_res.Tables["objekter"].Rows[0]["kode"].ToString() + " - " + ds_res.Tables["objekter"].Rows[0]["navn"].ToString();
                            }
                        }
                    }

                }
            }
            catch (DatabaseException de)
            {
                db_return = de.DatabaseMessage;
            }
            catch (Exception unhandled)
            {
                FDVUserMessage.cUserMessage.ExceptionHandling(unhandled);
            }

            return s_result;
        }

        /// <summary>
        /// Describes an analysis's function as kode - description. A null s_funksjon means the code
        /// is read from the analysis header, resolving s_rev first when it is not "0", while any
        /// non-null value, even empty, is used as given. The code is looked up in t169funksjoner
        /// using the current language's description column, then as an objekter row of category
        /// RCMFUNK; no header row or no match gives "".
        /// </summary>
        public static string FunctionAnalysis(DatabaseHandler conn, string s_analysisid, string s_rev, string s_funksjon)
        {
            string db_return = "OK";

            string s_result = "";
            string s_aid = s_analysisid;
            try
            {
                DataSet ds_res = new DataSet();
                string s_funk = s_funksjon;

                bool b_present = false;
                if (s_funksjon == null)
                {
                    if (s_rev != "0")
                    {
                        s_aid = GetRevisionID(conn, s_analysisid, s_rev);
                    }
                    db_return = conn.GetDataSet(ds_res, "t163rcm_analyse", "select funksjon from t163rcm_analyse where analyse_id = " + SqlNumber(s_aid));
                    if (db_return != "OK")
                    {
                        throw new DatabaseException(db_return);
                    }

                    if (ds_res.Tables["t163rcm_analyse"].Rows.Count > 0)
                    {
                        s_funk = ds_res.Tables["t163rcm_analyse"].Rows[0]["funksjon"].ToString();
                        b_present = true;
                    }
                }
                else
                {
                    b_present = true;
                }
                if (b_present)
                {
                    // Each query adds its own named table to ds_res, so tables are read by name,
                    // not by index.
                    db_return = conn.GetDataSet(ds_res, "t169funksjoner", "select kode, beskrivelse_" + FDVLib.cStartData.LangSuffix + " from t169funksjoner where kode = '" + SqlText(s_funk) + "'");
                    if (db_return != "OK")
                    {
                        throw new DatabaseException(db_return);
                    }

                    if (ds_res.Tables["t169funksjoner"].Rows.Count > 0)
                    {
                        s_result = ds_res.Tables["t169funksjoner"].Rows[0]["kode"].ToString() + " - " + ds_res.Tables["t169funksjoner"].Rows[0]["beskrivelse_" + FDVLib.cStartData.LangSuffix].ToString();
                    }
                    else
                    {
                        db_return = conn.GetDataSet(ds_res, "objekter", "select kode, navn from objekter where kategori = 'RCMFUNK' and kode = '" + SqlText(s_funk) + "'");
                        if (db_return != "OK")
                        {
                            throw new DatabaseException(db_return);
                        }

                        if (ds_res.Tables["objekter"].Rows.Count > 0)
                        {
                            s_result = ds_res.Tables["objekter"].Rows[0]["kode"].ToString() + " - " + ds_res.Tables["objekter"].Rows[0]["navn"].ToString();
                        }
                    }
                }

            }
            catch (DatabaseException de)
            {
                db_return = de.DatabaseMessage;
            }
            catch (Exception unhandled)
            {
                FDVUserMessage.cUserMessage.ExceptionHandling(unhandled);
            }

            return s_result;
        }
        /// <summary>
        /// Follows the same lookup chain as FunctionAnalysis for the function defect code: header
        /// column funkfeil, then t170funksjonsfeil, then objekter of category RCMFUFEIL.
        /// </summary>
        public static string FunctionDefectAnalysis(DatabaseHandler conn, string s_analysisid, string s_rev, string s_funkfeil)
        {
            string db_return = "OK";

            string s_result = "";
            string s_aid = s_analysisid;
            try
            {
                DataSet ds_res = new DataSet();
                bool b_present = false;
                string s_funk = s_funkfeil;
                if (s_funkfeil == null)
                {
                    if (s_rev != "0")
                    {
                        s_aid = GetRevisionID(conn, s_analysisid, s_rev);
                    }

                    db_return = conn.GetDataSet(ds_res, "t163rcm_analyse", "select funkfeil from t163rcm_analyse where analyse_id = " + SqlNumber(s_aid));
                    if (db_return != "OK")
                    {
                        throw new DatabaseException(db_return);
                    }

                    if (ds_res.Tables["t163rcm_analyse"].Rows.Count > 0)
                    {
                        s_funk = ds_res.Tables["t163rcm_analyse"].Rows[0]["funkfeil"].ToString();
                        b_present = true;
                    }
                }
                else
                {
                    b_present = true;
                }

                if (b_present)
                {
                    db_return = conn.GetDataSet(ds_res, "t170funksjonsfeil", "select kode, beskrivelse_" + FDVLib.cStartData.LangSuffix + " from t170funksjonsfeil where kode = '" + SqlText(s_funk) + "'");
                    if (db_return != "OK")
                    {
                        throw new DatabaseException(db_return);
                    }

                    if (ds_res.Tables["t170funksjonsfeil"].Rows.Count > 0)
                    {
                        s_result = ds_res.Tables["t170funksjonsfeil"].Rows[0]["kode"].ToString() + " - " + ds_res.Tables["t170funksjonsfeil"].Rows[0]["beskrivelse_" + FDVLib.cStartData.LangSuffix].ToString();
                    }
                    else
                    {
                        db_return = conn.GetDataSet(ds_res, "objekter", "select kode, navn from objekter where kategori = 'RCMFUFEIL' and kode = '" + SqlText(s_funk) + "'");
                        if (db_return != "OK")
                        {
                            throw new DatabaseException(db_return);
                        }

                        if (ds_res.Tables["objekter"].Rows.Count > 0)
                        {
                            s_result = ds_res.Tables["objekter"].Rows[0]["kode"].ToString() + " - " + ds_res.Tables["objekter"].Rows[0]["navn"].ToString();
                        }
                    }
                }
 
            }
            catch (DatabaseException de)
            {
                db_return = de.DatabaseMessage;
            }
            catch (Exception unhandled)
            {
                FDVUserMessage.cUserMessage.ExceptionHandling(unhandled);
            }

            return s_result;
        }

        /// <summary>
        /// Runs the cost calculation: resets the totals, prepares the model, reads precomputed
        /// totals and interval parameters, validates them and calls BeregnRCMKostnad. Returns ""
        /// when all went well, otherwise space-separated messages; a database message of "Cancel"
        /// is not reported.
        /// </summary>
        public string Beregn()
        {
            string f_result = "";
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

                f_result = InitCostModel(true);
                // Turning "OK" into "" lets later warnings append cleanly; an InitCostModel error
                // text stays at the start and the method carries on.
                if (f_result == "OK") f_result = "";

                // The three totals come from the header's compute_*_costs_tot columns; empty or
                // invalid values read as 0.
                kvkost = ConvertToDouble(ds_object.Tables["t163rcm_analyse"].Rows[0]["compute_kv_costs_tot"]);
                ohkost = ConvertToDouble(ds_object.Tables["t163rcm_analyse"].Rows[0]["compute_pv_costs_tot"]);
                tkkost = ConvertToDouble(ds_object.Tables["t163rcm_analyse"].Rows[0]["compute_tk_costs_tot"]);

                // Interval rows are converted to steps as interv × Aarfaktor of its unit ÷ step
                // length, so an interval of 2 whose unit factor is 1 becomes 4 steps at step 0.5.
                // If several rows share a type, the last one wins. For TK rows param1 is kept as
                // is and param2 is a percentage, so 50 becomes 0.5.
                foreach(DataRow dr in ds_object.Tables["t164rcm_kostnader"].Rows)
                {
                    if (dr["vedltype"].ToString() == "PV")
                    {
                        ohint = ConvertToDouble(dr["interv"]) * Aarfaktor(dr["interv_enh"].ToString()) / skrittlengde;
                    }
                    else if (dr["vedltype"].ToString() == "TK")
                    {
                        tkint = ConvertToDouble(dr["interv"]) * Aarfaktor(dr["interv_enh"].ToString()) / skrittlengde;
                        tkinvest = ConvertToDouble(dr["param1"]);
                        tkgod = ConvertToDouble(dr["param2"]) / 100d;
                    }
                }

                // Only operating time longer than the PV interval blocks the calculation; the
                // interval and percentage checks below just add warnings.
                bool b_do = true;
                if (driftstid > ohint)
                {
                    f_result = f_result + " " + FDVLib.cJTApplicationText.GetUserMessage("DRTTOLONG");
                    b_do = false;
                }

                if (tkint < 1)
                {
                    f_result = f_result + " " + FDVLib.cJTApplicationText.GetUserMessage("TKINTTOSHORT", s_skrittlengde);
                }

                if (ohint < 1)
                {
                    f_result = f_result + " " + FDVLib.cJTApplicationText.GetUserMessage("OHINTTOSHORT", s_skrittlengde);
                }

                // tkgod must lie between 0 and 1 inclusive after the percentage conversion, i.e.
                // param2 from 0 to 100.
                if (tkgod > 1 || tkgod < 0)
                {
                    f_result = f_result + " " + FDVLib.cJTApplicationText.GetUserMessage("NOTVALIDGOD");
                }

                if (b_do)
                {
                    // BeregnRCMKostnad works on the shared fields set above; any exception it
                    // raises is caught below and appended to the result.
                    BeregnRCMKostnad();
                }
                
            
            }
            catch (DatabaseException de)
            {
                if (de.DatabaseMessage != "Cancel")
                {
                    f_result = f_result + " " + de.DatabaseMessage;
                }
            }
            catch (Exception unhandled)
            {
                f_result = f_result + " " + unhandled.Message;
            }
            return f_result;
        }

        /// <summary>
        /// Produces a plot table of 50 points, X = 1 to 50, with F from weibull with last argument
        /// 0 and R as 1 minus weibull with last argument 1. Errors are shown to the user and may
        /// leave the data set without the table.
        /// </summary>
        public DataSet MakeLifetimeGraph()
        {
            DataSet ds_plot = new DataSet();
            try
            {
                // Uses alfa and beta as InitCostModel(false) leaves them, skipping the cost
                // validations; its status text is not checked.
                InitCostModel(false);

                DataTable dt_func = new DataTable();
                dt_func.Columns.Add("X", System.Type.GetType("System.Double"));
                dt_func.Columns.Add("F", System.Type.GetType("System.Double"));
                dt_func.Columns.Add("R", System.Type.GetType("System.Double"));
                // x is passed as double, so weibull receives the same values as the X column.
                for (int x = 1; x < 51; x++)
                {
                    DataRow dr = dt_func.NewRow();
                    dr["X"] = x;
                    dr["F"] = weibull(Convert.ToDouble(x), alfa, beta, 0);
                    dr["R"] = 1 - weibull(Convert.ToDouble(x), alfa, beta, 1);

                    dt_func.Rows.Add(dr);
                }

                ds_plot.Tables.Add(dt_func);
            }
            catch(DatabaseException de)
            {
                if (de.DatabaseMessage != "Cancel")
                {
                    FDVUserMessage.cUserMessage.ShowMessage(de.DatabaseMessage);
                }
            }
            catch (Exception unhandled)
            {
                FDVUserMessage.cUserMessage.ShowMessage(unhandled.Message);
            }

            return ds_plot;
        }


    }
}
