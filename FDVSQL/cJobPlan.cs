/*
 * Loads job plan rows into the DataSet `ds_object` as table "t100jobbplan", filtered by the
 * calling context. The public entry points are by job, by job specification, by tree node, and by
 * advanced or simple search list. They all feed Get_t100_Data. That method builds a WHERE clause
 * from a category code or a search query list, may add due-date bounds on forfdato and the
 * department restriction from cStartData, and then runs the query ordered by forfdato. EquipSQL
 * turns an equipment row's k1..k10 location into equality conditions, and ExternalEquipSQL does
 * the same from an external equipment path. The constructors set the connection, the DataSet and
 * the search-mode flags before any loading call, because Get_t100_Data reads those flags. Errors
 * are shown to the user, or, for an advanced search, kept for ErrorMessage.
 */
using System;
using System.Data;
using System.Collections;
using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using FDVDBscripts;


namespace FDVSQL
{
    /// <summary>
    /// `ds_object` and `activeconn` are not declared here and come from the base class. The fields
    /// below hold the search mode chosen by the constructor and the node of the last tree call.
    /// </summary>
    public class cJobPlan : cObject
    {
        /// <summary>
        /// Set only by the simple-search constructor. When no object id is given, Get_t100_Data
        /// then builds its filter with BuildSearchWhere and s_simplevalue instead of the advanced
        /// builder.
        /// </summary>
        bool b_simplesearch = false;
        string s_simplevalue;
        /// <summary>
        /// Switches Get_t100_Data's error handling from showing a message to storing it in s_error,
        /// which AdvancedSearch returns to its caller.
        /// </summary>
        bool b_advsearch = false;
        /// <summary>
        /// Stays "OK" unless a failure is caught while b_advsearch is set.
        /// </summary>
        string s_error = "OK";
        /// <summary>
        /// Node passed to the last GetJobPlanData(cNodeType, ...) call. The DEPANDOBJECT category
        /// reads its ObjectCatType and ObjectCatType2, and falls back to a filter matching nothing
        /// when it is null.
        /// </summary>
        cNodeType jpnode = null;


        /// <summary>
        /// Error message from the last advanced search
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return s_error;
            }
        }


        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; for
        /// example, O'Neil becomes O''Neil. Null is returned unchanged.
        /// </summary>
        private static string SqlQuote(string s_value)
        {
            return s_value == null ? null : s_value.Replace("'", "''");
        }


        /// <summary>
        /// Procedure used for getting job plans for a job
        /// </summary>
        /// <param name="s_jobobj"></param>
        public void GetObjectJobPlanData(string s_jobobj)
        {
            try
            {
                if (ds_object == null)
                {
                    ds_object = new DataSet();
                }

                // Both bounds are the same instant and b_int is false, so Get_t100_Data adds no
                // date conditions; the values only fill the signature.
                DateTime d_from = DateTime.Now;

                // Category "J" makes Get_t100_Data filter on objectid = s_jobobj, with no node, so
                // isroot stays false.
                Get_t100_Data(s_jobobj, "J", null, null, false, d_from, d_from, null);
            }
            catch (DatabaseException db_ex)
            {
                cUserMessage.ShowMessage(db_ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }

        /// <summary>
        /// Procedure used for getting job plans for a job specification
        /// </summary>
        /// <param name="s_jobspecobj"></param>
        public void GetJobSpecJobPlanData(string s_jobspecobj)
        {
            try
            {
                if (ds_object == null)
                {
                    ds_object = new DataSet();
                }

                DateTime d_from = DateTime.Now;

                // Category "JS" filters on js_objectid instead of objectid; otherwise the path is
                // the same as for a job.
                Get_t100_Data(s_jobspecobj, "JS", null, null, false, d_from, d_from, null);
            }
            catch (DatabaseException db_ex)
            {
                cUserMessage.ShowMessage(db_ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }


        /// <summary>
        /// Returns a WHERE fragment, without a leading "and", built from the external equipment
        /// path of s_obj. On an error it shows a message and returns whatever fragment was built so
        /// far, normally "".
        /// </summary>
        private string ExternalEquipSQL(string s_obj)
        {
            string s_resstr = "OK";
            string s_where = "";

            try
            {
                if (0 != 0)
                {
                    s_where = " objid in (select objid from temp_extobjects) ";
                }
                else
                {
                    ArrayList ar_path = new ArrayList();

                    // Fills ar_path with the path entries. Any result other than "OK" is raised as
                    // a DatabaseException and shown by the catch below.
                    s_resstr = cExternalData.GetExternalEquipmentPath(ref ar_path, s_obj);

                    if (s_resstr != "OK")
                    {
                        throw new DatabaseException(s_resstr);
                    }

                    string s_valuestr = "";
                    string s_explstr = "";

                    if (ar_path.Count > 0)
                    {
                        // The first path entry gets the highest level and the last gets level 0.
                        // Example with three codes [A, B, C]: A maps to k3, B to k2 and C to k1.
                        int i_lev = ar_path.Count - 1;

                        for (int i = 0; i < ar_path.Count; i++)
                        {
                            string s_cur = ((cExternalData.ExternalCodes)ar_path[i]).code;

                            // Only levels 0 to 9 have columns (k1..k10). Entries deeper than that,
                            // which are the first Count-10 entries of a longer path, are collected
                            // into s_explstr instead.
                            if (i_lev < 10)
                            {
                                // Empty codes and "." leave their level unrestricted. Each
                                // condition is prepended, so the three-code example gives " and k1
                                // = 'C' and k2 = 'B' and k3 = 'A'".
                                if (s_cur.Length > 0 && s_cur != ".")
                                {
                                    s_valuestr = " and k" + (i_lev + 1) + " = '" + SqlQuote(s_cur) + "'" + s_valuestr;
                                }
                            }
                            else
                            {
                                // Also prepended. With 12 entries E0..E11, levels 11 and 10 give
                                // "E1;E0;", which becomes a prefix match on utstyr_n.
                                s_explstr = s_cur + ";" + s_explstr;
                            }

                            i_lev--;
                        }
                    }

                    // Five characters is the length of the leading " and ", which Substring(5)
                    // drops. If no k column was set, the result stays "" even when s_explstr holds
                    // codes.
                    if (s_valuestr.Length > 5)
                    {
                        s_valuestr = s_valuestr.Substring(5);

                        s_where = s_valuestr;

                        if (s_explstr.Length > 0)
                        {
                            s_where = s_where + " and utstyr_n like '" + SqlQuote(s_explstr) + "%'";
                        }
                    }
                }
            }
            catch (DatabaseException db_ex)
            {
                cUserMessage.ShowMessage(db_ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }

            return s_where;
        }


        /// <summary>
        /// Returns a WHERE fragment for equipment s_obj. For a root node it maps one of four fixed
        /// codes to a kategori subquery; any other root code gives "". For other nodes it reads the
        /// utstyr row and matches its filled k1..k10 levels. b_isye reports a gap in those levels,
        /// as described below.
        /// </summary>
        private string EquipSQL(string s_obj, bool root, out bool b_isye)
        {
            string s_resstr = "OK";
            string s_where = "";
            b_isye = false;

            try
            {
                if (s_obj != null)
                {
                    // Root codes are not object ids, so they are compared as strings instead of
                    // being looked up in utstyr.
                    if (root)
                    {
                        if (s_obj == "50")
                        {
                            s_where = "objid in (select objid from utstyr where kategori = 'U')";
                        }
                        else if (s_obj == "51")
                        {
                            s_where = "objid in (select objid from utstyr where kategori = 'R')";
                        }
                        else if (s_obj == "52")
                        {
                            s_where = "objid in (select objid from utstyr where kategori = 'BOK')";
                        }
                        else if (s_obj == "53")
                        {
                            s_where = "objid in (select objid from utstyr where kategori = 'ADM')";
                        }
                    }
                    else
                    {
                        DataSet ds_curobj = new DataSet();

                        // Looks up the location columns of the single equipment row. A non-"OK"
                        // result is raised and shown. Any row count other than one leaves s_where
                        // as "".
                        s_resstr = activeconn.GetDataSet(ds_curobj, "utstyr", "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, nivaa from utstyr where objid = " + s_obj);

                        if (s_resstr != "OK")
                        {
                            throw new DatabaseException(s_resstr);
                        }
                        else if (ds_curobj.Tables[0].Rows.Count == 1)
                        {
                            DataRow dr = ds_curobj.Tables[0].Rows[0];

                            string s_valuestr = "";
                            // scnd becomes true once any level, scanning from k10 down, has a
                            // value. After that, each lower level sets b_isye to true when it is
                            // empty and to false when it is filled.
                            bool scnd = false;

                            // k10 never changes b_isye; it only marks that a deeper level is
                            // filled.
                            if (dr["k10"].ToString().Length > 0 && dr["k10"].ToString() != ".")
                            {
                                s_valuestr = " and k10 = '" + SqlQuote(dr["k10"].ToString()) + "'";
                                scnd = true;
                            }

                            if (dr["k9"].ToString().Length > 0 && dr["k9"].ToString() != ".")
                            {
                                s_valuestr = " and k9 = '" + SqlQuote(dr["k9"].ToString()) + "'" + s_valuestr;
                                scnd = true;
                                b_isye = false;
                            }
                            else if (scnd)
                            {
                                b_isye = true;
                            }

                            if (dr["k8"].ToString().Length > 0 && dr["k8"].ToString() != ".")
                            {
                                s_valuestr = " and k8 = '" + SqlQuote(dr["k8"].ToString()) + "'" + s_valuestr;
                                scnd = true;
                                b_isye = false;
                            }
                            else if (scnd)
                            {
                                b_isye = true;
                            }

                            if (dr["k7"].ToString().Length > 0 && dr["k7"].ToString() != ".")
                            {
                                s_valuestr = " and k7 = '" + SqlQuote(dr["k7"].ToString()) + "'" + s_valuestr;
                                scnd = true;
                                b_isye = false;
                            }
                            else if (scnd)
                            {
                                b_isye = true;
                            }

                            if (dr["k6"].ToString().Length > 0 && dr["k6"].ToString() != ".")
                            {
                                s_valuestr = " and k6 = '" + SqlQuote(dr["k6"].ToString()) + "'" + s_valuestr;
                                scnd = true;
                                b_isye = false;
                            }
                            else if (scnd)
                            {
                                b_isye = true;
                            }

                            if (dr["k5"].ToString().Length > 0 && dr["k5"].ToString() != ".")
                            {
                                s_valuestr = " and k5 = '" + SqlQuote(dr["k5"].ToString()) + "'" + s_valuestr;
                                scnd = true;
                                b_isye = false;
                            }
                            else if (scnd)
                            {
                                b_isye = true;
                            }
                            
                            if (dr["k4"].ToString().Length > 0 && dr["k4"].ToString() != ".")
                            {
                                s_valuestr = " and k4 = '" + SqlQuote(dr["k4"].ToString()) + "'" + s_valuestr;
                                scnd = true;
                                b_isye = false;
                            }
                            else if (scnd)
                            {
                                b_isye = true;
                            }

                            if (dr["k3"].ToString().Length > 0 && dr["k3"].ToString() != ".")
                            {
                                s_valuestr = " and k3 = '" + SqlQuote(dr["k3"].ToString()) + "'" + s_valuestr;
                                scnd = true;
                                b_isye = false;
                            }
                            else if (scnd)
                            {
                                b_isye = true;
                            }

                            if (dr["k2"].ToString().Length > 0 && dr["k2"].ToString() != ".")
                            {
                                s_valuestr = " and k2 = '" + SqlQuote(dr["k2"].ToString()) + "'" + s_valuestr;
                                scnd = true;
                                b_isye = false;
                            }
                            else if (scnd)
                            {
                                b_isye = true;
                            }

                            // k1 is checked last, so the final b_isye is true exactly when k1 is
                            // empty or "." and some level from k2 to k10 is filled. Example: k1 =
                            // '', k3 = 'C' gives "k3 = 'C'" with b_isye true.
                            if (dr["k1"].ToString().Length > 0 && dr["k1"].ToString() != ".")
                            {
                                s_valuestr = " and k1 = '" + SqlQuote(dr["k1"].ToString()) + "'" + s_valuestr;
                                scnd = true;
                                b_isye = false;
                            }
                            else if (scnd)
                            {
                                b_isye = true;
                            }

                            // Drops the leading " and " of the first, lowest-numbered condition.
                            // Example: k1 = 'A', k3 = 'C' gives "k1 = 'A' and k3 = 'C'".
                            s_valuestr = s_valuestr.Substring(5);

                            s_where = s_valuestr;
                        }

                        ds_curobj.Dispose();
                    }
                }
            }
            catch (DatabaseException db_ex)
            {
                cUserMessage.ShowMessage(db_ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }

            return s_where;
        }

        /// <summary>
        /// Builds the WHERE clause and loads ds_object. With s_obj set, the category s_cat chooses
        /// the filter; otherwise a simple or advanced search filter is built from qry_list. Date
        /// bounds, the department restriction and the valid_objects_jp restriction are then
        /// combined and the query is run. b_extwhere or b_isye drops the valid_objects_jp part.
        /// </summary>
        private void Get_t100_Data(string s_obj, string s_cat, string s_cattype, ArrayList qry_list, bool b_int, DateTime d_from, DateTime d_to, cNodeType jtnode)
        {
            string s_resstr = "OK";

            try
            {
                string s_where = "";
                bool b_valfromdate = false;
                bool b_valtodate = false;
                bool b_extwhere = false;
                bool isroot = false;
                bool b_isye = false;

                // Only a tree call passes a node. Job, job specification and search calls pass
                // null, so isroot stays false for them.
                if (jtnode != null)
                {
                    isroot = jtnode.IsRoot;
                }

                // b_int is the only switch for the date range; both bounds are applied together.
                if (b_int)
                {
                    b_valtodate = true;
                    b_valfromdate = true;
                }

                if (s_obj != null)
                {
                    if (s_cat == "JS")
                    {
                        s_where = "js_objectid = " + s_obj;
                    }
                    else if (s_cat == "J")
                    {
                        s_where = "objectid = " + s_obj;
                    }
                    else if (s_cat == "U" || s_cat == "U_ACC" || s_cat == "UTEOBJ" || s_cat.StartsWith("PRO"))
                    {
                        // A value that does not parse leaves 0, which turns into "1 = 1", so no
                        // object restriction applies. Example: "abc" gives 0.
                        int i_objid = 0;
                        try
                        {
                            i_objid = Convert.ToInt32(s_obj);
                        }
                        catch { }

                        if (i_objid != 0)
                        {
                            if (s_cat == "U_ACC")
                            {
                                // U_ACC filters by the equipment's location columns rather than by
                                // its own objid, so rows for equipment at that location are
                                // included. EquipSQL may set b_isye.
                                s_where = EquipSQL(s_obj, isroot, out b_isye);
                            }
                            else
                            {
                                // Only a positive id sets b_extwhere. A negative id still filters
                                // on objid but keeps the valid_objects_jp restriction.
                                if (i_objid > 0)
                                {
                                    b_extwhere = true;
                                }

                                if (s_cat == "UTEOBJ")
                                {
                                    b_isye = true;
                                }

                                s_where = "objid = " + s_obj;
                            }
                        }
                        else
                        {
                            s_where = "1 = 1";
                        }

                        // The substrings are tested in the order FORF, PLAN, PARB, BEST, and the
                        // first match wins. For example, "PLANFORF" takes the FORF branch. FORF
                        // keeps rows whose forfdato integer is below today's and whose
                        // systemstatus is not 'L'.
                        if (s_cattype != null)
                        {
                            if (s_cattype.IndexOf("FORF") > -1)
                            {
                                s_where = s_where + " and " + FDVLib.isyDBC.isyDateToInt("forfdato") + " < " + FDVLib.isyDBC.isyDateToIntNow() + " and systemstatus <> 'L'";
                            }
                            else if (s_cattype.IndexOf("PLAN") > -1)
                            {
                                s_where = s_where + " and systemstatus = 'P'";
                            }
                            else if (s_cattype.IndexOf("PARB") > -1)
                            {
                                s_where = s_where + " and status_k = 'J'";
                            }
                            else if (s_cattype.IndexOf("BEST") > -1)
                            {
                                s_where = s_where + " and status_k = 'C'";
                            }
                        }
                    }
                    else if (s_cat == "DEPARTMENT")
                    {
                        // A department value matches either the job category column or the
                        // executing department column.
                        s_where = "(jobbkat_k = '" + SqlQuote(s_obj) + "' or utf_avd = '" + SqlQuote(s_obj) + "')";
                    }
                    else if (s_cat == "DEPANDOBJECT")
                    {
                        if (jpnode != null)
                        {
                            // Equipment and department filters come from the stored node's two
                            // category-type values and are joined with AddAnd.
                            s_where = EquipSQL(jpnode.ObjectCatType, isroot, out b_isye);
                            s_where = FDVLib.cFunctions.AddAnd(s_where, "(jobbkat_k = '" + SqlQuote(jpnode.ObjectCatType2) + "' or utf_avd = '" + SqlQuote(jpnode.ObjectCatType2) + "')");
                        }
                        else
                        {
                            // "1 = 2" matches no rows, so the load returns an empty result when
                            // there is no stored node.
                            s_where = "1 = 2";
                        }
                    }

                    if (s_cat.StartsWith("BIM"))
                    {
                        string s_sql = "";
                        // jtnode is read without a null check, so BIM categories need a calling
                        // node.
                        if (jtnode.ParentNames != null)
                        {
                            // The BIM id is the model id and NodeProperty1 joined by ";".
                            string s_upnstr = WELDEBEX.cEquipment.GetBimModelID(jtnode) + ";" + jtnode.NodeProperty1;

                            s_sql = "and bim_id = '" + SqlQuote(s_upnstr) + "'";
                        }

                        if (s_sql.Length > 4)
                        {
                            if (s_where.Length > 0)
                            {
                                s_where = s_where + s_sql;
                            }
                            else
                            {
                                // When there is no other filter, Substring(4) drops the leading
                                // "and " so the clause starts with bim_id.
                                s_where = s_sql.Substring(4);
                            }
                        }
                    }
                }
                else if (b_simplesearch)
                {
                    // Search paths apply when no object id is given. The simple-search flag wins
                    // over the advanced builder, and both tag the query with "JP" and "JOBPLAN".
                    s_where = BuildSearchWhere(true, s_simplevalue, qry_list, "JP", "JOBPLAN");
                }
                else
                {
                    s_where = BuildAdvancedSearchWhere(qry_list, "JP", "JOBPLAN");
                }

                if (b_valfromdate)
                {
                    try
                    {
                        DataSet ds_ret = new DataSet();
                        s_resstr = activeconn.GetDataSet(ds_ret, "Dato", "select " + isyDBC.isyDateToInt(d_from) + " from dual");

                        if (s_resstr == "OK")
                        {
                            string s_ret = Convert.ToInt32(ds_ret.Tables[0].Rows[0][0]).ToString();
                        }
                    }
                    catch { }

                    s_where = cFunctions.AddAnd(s_where, isyDBC.isyDateCompare("forfdato", d_from, ">="));
                }

                if (b_valtodate)
                {
                    try
                    {
                        DataSet ds_ret = new DataSet();
                        s_resstr = activeconn.GetDataSet(ds_ret, "Dato", "select " + isyDBC.isyDateToInt(d_to) + " from dual");

                        if (s_resstr == "OK")
                        {
                            string s_ret = Convert.ToInt32(ds_ret.Tables[0].Rows[0][0]).ToString();
                        }
                    }
                    catch { }

                    s_where = cFunctions.AddAnd(s_where, isyDBC.isyDateCompare("forfdato", d_to, "<="));
                }

                // "(1 = 1)" is treated as "no restriction", and so is an empty string.
                if (cStartData.ValidDepartments_Both.Length > 0 && cStartData.ValidDepartments_Both != "(1 = 1)")
                {
                    s_where = cFunctions.AddAnd(s_where, cStartData.ValidDepartments_Both);
                }


                string qry;
                if (b_extwhere || b_isye)
                {
                    // A category filter can start with "and". It is trimmed here because nothing
                    // precedes it after "where". Example: " and k1 = 'A'" becomes "k1 = 'A'".
                    if (s_where.TrimStart().StartsWith("and"))
                    {
                        s_where = s_where.TrimStart().Substring(4);
                    }

                    qry = cJobPlanRow.JobPlanViewFields + " where " + s_where;
                }
                else
                {
                    // The usual case keeps "(valid_objects_jp)" as the first condition and joins
                    // s_where after it with AddAnd.
                    qry = cFunctions.AddAnd(cJobPlanRow.JobPlanViewFields + " where (valid_objects_jp)", s_where);
                }

                // The text is rewritten using jtnode before it is run. jtnode is null for job, job
                // specification and search calls.
                qry = cJTGetDataLists.ReplaceSQLText(activeconn, qry, "", "", "", jtnode);

                // Rows go into ds_object under "t100jobbplan", sorted by due date. A failure
                // result is raised and reaches the handlers below.
                s_resstr = activeconn.GetDataSet(ds_object, "t100jobbplan", qry + " order by forfdato");

                if (s_resstr != "OK")
                {
                    throw new DatabaseException(s_resstr);
                }
            }
            catch (DatabaseException db_ex)
            {
                // In advanced-search mode the message is stored for ErrorMessage instead of being
                // shown, so the static AdvancedSearch can return it.
                if (b_advsearch)
                {
                    s_error = db_ex.DatabaseMessage;
                }
                else
                {
                    cUserMessage.ShowMessage(db_ex.DatabaseMessage);
                }
            }
            catch (Exception ex)
            {
                if (b_advsearch)
                {
                    s_error = ex.Message;
                }
                else
                {
                    cUserMessage.ExceptionHandling(ex);
                }
            }
        }


        /// <summary>
        /// Procedure used for getting jobplan data for equipment and components
        /// </summary>
        /// <param name="callingnode"></param>
        public void GetJobPlanData(cNodeType callingnode)
        {
            // The same start and end with b_int false means no date bounds are added.
            DateTime startdate = DateTime.Now;

            GetJobPlanData(callingnode, false, startdate, startdate);
        }

        /// <summary>
        /// Overloaded version with mem_int and dates
        /// </summary>
        /// <param name="callingnode"></param>
        /// <param name="b_int"></param>
        /// <param name="d_fromdate"></param>
        /// <param name="d_todate"></param>
        public void GetJobPlanData(cNodeType callingnode, bool b_int, DateTime d_fromdate, DateTime d_todate)
        {
            if (ds_object == null)
            {
                ds_object = new DataSet();
            }

            // Stored before the category is chosen, so a DEPANDOBJECT load inside Get_t100_Data
            // can read this node.
            jpnode = callingnode;

            string s_cod = callingnode.NodeCode;
            string s_cat = callingnode.ObjectCategory;
            string s_cattype = callingnode.ObjectCatType;

            // Events beginning with "ShowList_JOBPLAN" choose the category from the prefix of
            // ObjectCategory. PRO and BIM categories pass through unchanged; UTEOBJ and UTEANL are
            // mapped to fixed codes.
            if (callingnode.NodeEvent.IndexOf("ShowList_JOBPLAN") == 0)
            {
                if (callingnode.ObjectCategory.StartsWith("PRO"))
                {
                    s_cat = callingnode.ObjectCategory;
                    s_cattype = callingnode.ObjectCatType;
                }
                else if (callingnode.ObjectCategory.StartsWith("BIM"))
                {
                    s_cat = callingnode.ObjectCategory;
                    s_cattype = callingnode.ObjectCatType;
                }
                else if (callingnode.ObjectCategory.StartsWith("UTEOBJ"))
                {
                    s_cat = "UTEOBJ";
                    s_cattype = "UTEOBJ";
                }
                else if (callingnode.ObjectCategory.StartsWith("UTEANL"))
                {
                    // PROLAND starts with "PRO", so Get_t100_Data handles it through the objid
                    // branch.
                    s_cat = "PROLAND";
                    s_cattype = "PROLAND";
                }
                else
                {
                    s_cat = "U_ACC";
                    s_cattype = "U_ACC";

                    if (callingnode.NodeEvent != "ShowList_JOBPLAN")
                    {
                        // "ShowList_JOBPLAN" has 16 characters, so Substring(17) also skips the
                        // separator after it. For example, "ShowList_JOBPLAN_JS" gives "JS".
                        s_cattype = callingnode.NodeEvent.Substring(17);
                    }

                    // A "JS" suffix loads by the node's job specification code. Without such a
                    // code s_cat becomes "", and the check at the end skips the load.
                    if (s_cattype == "JS")
                    {
                        if (callingnode.JSCode.Length > 0)
                        {
                            s_cod = callingnode.JSCode;
                            s_cat = "JS";
                        }
                        else
                        {
                            s_cat = "";
                        }
                    }
                }
            }
            else if (callingnode.NodeType == "OBJFOLDERS")
            {
                if (callingnode.ObjectCategory == "JOBPLAN")
                {
                    // A PRO parent category takes priority. Otherwise "ACC" anywhere in the
                    // category type selects the equipment-location filter, and anything else
                    // selects a plain objid filter.
                    if (callingnode.ParentCategory != null && callingnode.ParentCategory.StartsWith("PRO"))
                    {
                        s_cat = callingnode.ParentCategory;
                    }
                    else if (s_cattype != null)
                    {
                        if (s_cattype.IndexOf("ACC") > -1)
                        {
                            s_cat = "U_ACC";
                        }
                        else
                        {
                            s_cat = "U";
                        }
                    }
                    else
                    {
                        s_cat = "U";
                        s_cattype = "U";
                    }
                }
            }
            else if (callingnode.NodeType == "ESTIMATEDJOB")
            {
                // The node code itself is used as the job specification id.
                s_cat = "JS";
            }
            else if (callingnode.NodeType == "ORDER" || callingnode.NodeType == "WORKORDER" || callingnode.NodeType == "HISTORY")
            {
                // Order-like nodes load by their job specification code. Without one, nothing is
                // loaded.
                if (callingnode.JSCode.Length > 0)
                {
                    s_cod = callingnode.JSCode;
                    s_cat = "JS";
                }
                else
                {
                    s_cat = "";
                }
            }

            // An empty category leaves ds_object unchanged and runs no query. Any other node type
            // passes its own ObjectCategory through unchanged.
            if (s_cat.Length > 0)
            {
                Get_t100_Data(s_cod, s_cat, s_cattype, null, b_int, d_fromdate, d_todate, callingnode);
            }
        }

        /// <summary>
        /// Procedure used for advanced search
        /// </summary>
        /// <param name="qry_list"></param>
        public void GetJobPlanData(ArrayList qry_list)
        {
            // No date bounds; the search filter alone decides the rows.
            DateTime startdate = DateTime.Now;

            GetJobPlanData(qry_list, false, startdate, startdate);
        }

        /// <summary>
        /// Overloaded version with mem_int and dates
        /// </summary>
        /// <param name="qry_list"></param>
        /// <param name="b_int"></param>
        /// <param name="d_fromdate"></param>
        /// <param name="d_todate"></param>
        public void GetJobPlanData(ArrayList qry_list, bool b_int, DateTime d_fromdate, DateTime d_todate)
        {
            if (ds_object == null)
            {
                ds_object = new DataSet();
            }

            // A null object id sends Get_t100_Data down the search branch, driven by qry_list and
            // the mode flags.
            Get_t100_Data(null, null, null, qry_list, b_int, d_fromdate, d_todate, null);
        }

        /// <summary>
        /// Date-bounded search: b_int is true, so forfdato must fall between d_fromdate and
        /// d_todate. No mode flag is set, so errors are shown rather than stored.
        /// </summary>
        public cJobPlan(DatabaseHandler conn, ref DataSet objectdata, ArrayList qry_list, DateTime d_fromdate, DateTime d_todate)
            : this(conn)
        {
            ds_object = objectdata;

            GetJobPlanData(qry_list, true, d_fromdate, d_todate);
        }


        public cJobPlan(DatabaseHandler conn, ref DataSet objectdata, ArrayList qry_list)
            : this(conn)
        {
            // The flag is set before loading so that failures end up in ErrorMessage instead of a
            // message box.
            b_advsearch = true;
            ds_object = objectdata;

            GetJobPlanData(qry_list);
        }


        public cJobPlan(DatabaseHandler conn, ref DataSet objectdata, cUserQuery usr_qry, string s_simpv)
            : this(conn)
        {
            // Both values must be set before the load, because the search branch reads them to
            // pick BuildSearchWhere.
            b_simplesearch = true;
            s_simplevalue = s_simpv;
            ds_object = objectdata;
            GetJobPlanData(usr_qry.QryList);
        }

        /// <summary>
        /// Constructor used just to initialize dataset
        /// </summary>
        public cJobPlan(DatabaseHandler conn, ref DataSet objectdata)
            : this(conn)
        {
            // Only binds the DataSet; rows are loaded by a later GetJobPlanData or
            // job/job-specification call.
            ds_object = objectdata;
        }


        /// <summary>
        /// Every other constructor chains here first, so activeconn is set before any query runs.
        /// </summary>
        public cJobPlan(DatabaseHandler conn)
        {
            activeconn = conn;
        }


        /// <summary>
        /// Returns "OK" or the message of the failure caught during the search.
        /// </summary>
        public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, ArrayList qry_list)
        {
            cJobPlan searchobj = new cJobPlan(conn, ref ds, qry_list);

            return searchobj.ErrorMessage;
        }


        public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
        {
            // An empty search value runs no query. "OK" is returned either way, since
            // simple-search errors are shown, not returned.
            if (s_value.Length > 0)
            {
                cJobPlan searchobj = new cJobPlan(conn, ref ds, usr_qry, s_value);
            }

            return "OK";
        }
    }
}
