/*
 * Loads job plan rows into the DataSet held in ds_object, which comes from cObject, using the
 * connection in activeconn, and starts job plan generation. The constructors and the public
 * GetJobPlanData overloads all end in Get_t100_Data. That method chooses a filter from a category
 * string, node or query list, and may call EquipSQL or ExternalEquipSQL to turn an equipment
 * object into conditions on k columns. It then adds date and department clauses and fills table
 * "t100jobbplan", ordered by forfdato. The flags b_simplesearch and b_advsearch are set only by
 * constructors, before the query runs, and they decide how the free-search clause is built and
 * where errors are reported. The static Generate methods use either an in-process generator or a
 * stored procedure, chosen by the GENJOBPLANFROM parameter.
 */
using System;
using System.Data;
using JTLib;
using JTUserMessage;
using System.Collections;
using JTDBConn;
using System.ComponentModel;

namespace WELDEBEX
{
    /// <summary>
    /// Each search either fills ds_object in a constructor or waits for a later call to one of the
    /// Get methods. Errors are caught inside the class and never reach the caller as exceptions.
    /// </summary>
    public class cJobPlan : cObject
    {
        #region Fields (4) 

        /// <summary>
        /// When Get_t100_Data gets no object code, this makes it build the clause with
        /// BuildSearchWhere and s_simplevalue instead of BuildAdvancedSearchWhere.
        /// </summary>
        private bool b_simplesearch = false;
        /// <summary>
        /// Stays "OK" unless Get_t100_Data fails while b_advsearch is true. AdvancedSearch returns
        /// it through ErrorMessage.
        /// </summary>
        private string s_error = "OK";
        /// <summary>
        /// While true, query failures are stored in s_error instead of being shown to the user.
        /// </summary>
        private bool b_advsearch = false;
        private string s_simplevalue;
        /// <summary>
        /// Node saved by GetJobPlanData(cNodeType, ...) so the DEPANDOBJECT branch of Get_t100_Data
        /// can read ObjectCatType and ObjectCatType2 from it. It stays null until that method runs,
        /// and then that branch yields "1 = 2", which matches no rows.
        /// </summary>
        private cNodeType jpnode;

        #endregion Fields 

        #region Constructors (5) 

        /// <summary>
        /// Every other constructor chains here first, so activeconn is set before any query.
        /// </summary>
        public cJobPlan(cDBConn conn)
        {
            activeconn = conn;
        }

        /// <summary>
        /// Constructor for doing an advanced search on areas. Gets data and inserts them into the
        /// provided dataset.
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="objectdata"></param>
        /// <param name="qry_list"></param>
        public cJobPlan(cDBConn conn, ref DataSet objectdata, ArrayList qry_list, DateTime d_fromdate, DateTime d_todate)
            : this(conn)
        {
            // The field gets the caller's DataSet reference. If it is null, the DataSet created
            // later in GetJobPlanData goes into ds_object only, not into the caller's variable.
            ds_object = objectdata;
            // b_int is true here, so both forfdato_n bounds are added. b_advsearch stays false, so
            // errors are shown to the user instead of being stored.
            GetJobPlanData(qry_list, true, d_fromdate, d_todate);
        }

        /// <summary>
        /// Constructor for doing a normal search on areas used when an advanced search is wanted. 
        /// Will search for records which meets the conditions specified in qry_list. The search is done in 
        /// the backend after creating an sql string based on the qry_list.
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="objectdata"></param>
        /// <param name="qry_list"></param>
        public cJobPlan(cDBConn conn, ref DataSet objectdata, ArrayList qry_list)
            : this(conn)
        {
            // Set before the query so Get_t100_Data stores any failure in s_error for
            // AdvancedSearch to return.
            b_advsearch = true;
            ds_object = objectdata;
            GetJobPlanData(qry_list);
        }

        /// <summary>
        /// Constructor for doing a normal search on areas based on the simple search. 
        /// The search is done in the backend after creating an sql string.
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="objectdata"></param>
        public cJobPlan(cDBConn conn, ref DataSet objectdata, cUserQuery usr_qry, string s_simpv)
            : this(conn)
        {
            // Both simple-search values must be in place before GetJobPlanData, because
            // Get_t100_Data reads them to build the clause.
            b_simplesearch = true;
            s_simplevalue = s_simpv;
            ds_object = objectdata;
            // The user query's list is passed on as qry_list and goes into BuildSearchWhere
            // together with s_simplevalue.
            this.GetJobPlanData(usr_qry.QryList);
        }

        /// <summary>
        /// Constructor for getting data for an specific object.
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="objectdata"></param>
        public cJobPlan(cDBConn conn, ref DataSet objectdata) : this(conn)
        {
            // Attaches the DataSet without querying. The caller then uses one of the Get methods
            // to fill it.
            ds_object = objectdata;
             
        }
        #endregion Constructors 
        #region Properties (1) 

        public string ErrorMessage
        {

            // Returns "OK" unless an advanced search failed.
            get {return s_error;}

        }

        #endregion Properties 

        #region Methods (25) 

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, so "a'b"
        /// becomes "a''b". Null is returned unchanged.
        /// </summary>
        private static string SqlText(string s_value)
        {
            if (s_value == null) { return s_value; }
            return s_value.Replace("'", "''");
        }

        /// <summary>
        /// Exact search on objectid. b_int is false, so no date bounds are added, and the null node
        /// leaves root false.
        /// </summary>
        public void GetObjectJobPlanData(string s_jobobj)
        {
            try
            {
                //Create new dataset if not existing
                if (ds_object == null) { ds_object = new DataSet(); }
                // The dates only fill the parameters and are ignored because b_int is false.
                DateTime now = DateTime.Now;
                this.Get_t100_Data(s_jobobj, "J", null, null, false, now, now, null);
            }
            catch (cDBException e) { cUserMessage.ShowMessage(e.JTMessage); }
            catch (Exception e) { cUserMessage.ExceptionHandling(e); }
        }

        /// <summary>
        /// Same as GetObjectJobPlanData, but it matches js_objectid through category "JS".
        /// </summary>
        public void GetJobSpecJobPlanData(string s_jobspecobj)
        {
            try
            {
                //Create new dataset if not existing
                if (ds_object == null) { ds_object = new DataSet(); }
                DateTime now = DateTime.Now;
                this.Get_t100_Data(s_jobspecobj, "JS", null, null, false, now, now, null);
            }
            catch (cDBException e) { cUserMessage.ShowMessage(e.JTMessage); }
            catch (Exception e) { cUserMessage.ExceptionHandling(e); }
        }

        /// <summary>
        /// Turns an external equipment path into equality conditions on k1 to k10. i_Tmp counts
        /// down from Count-1, so the last code maps to k1. For codes [A,B,C]: A goes to k3, then B
        /// to k2 and C to k1, each prepended, giving "k1 = 'C' and k2 = 'B' and k3 = 'A'". On any
        /// error the message is shown and "" is returned.
        /// </summary>
        private string ExternalEquipSQL(string s_obj)
        {
            string msg = "OK";
            string _sql = "";
            try
            {
                ArrayList _code = new ArrayList();
                // Fills _code with ExternalCodes entries and returns "OK" on success. Any other
                // text is raised as the error message.
                msg = cExternalData.GetExternalEquipmentPath(ref _code, s_obj);
                if (msg != "OK")
                {
                    throw new cDBException(msg);
                }
                else
                {
                    string sToAdd = "";
                    string sLikeValue = "";
                    if (_code.Count > 0)
                    {
                        //KArray tabellen begynner med K10
                        int i_Tmp = _code.Count - 1;
                        for (int i = 0; i < _code.Count; i++)
                        {
                            string str = ((cExternalData.ExternalCodes)_code[i]).code;
                            // Only the last ten codes fit columns k1 to k10. Earlier codes, which
                            // exist only when there are more than ten, go into sLikeValue for a
                            // match on utstyr_n.
                            if (i_Tmp < 10)
                            {
                                // Empty codes and "." are skipped, so that level adds no
                                // condition.
                                if ((str.Length > 0) && (str != "."))
                                {
                                    // Prepending keeps the conditions in k1, k2, ... order while
                                    // the loop runs from the highest level down.
                                    sToAdd = " and k" + (i_Tmp + 1).ToString() + " = '" + SqlText(str) + "'" + sToAdd;
                                }
                            }
                            else
                            {
                                //Kun informasjon i utstyr_n
                                sLikeValue = str + ";" + sLikeValue;
                            }
                            // Keeps i_Tmp equal to Count-1-i for the next element.
                            i_Tmp--;
                        }
                    }
                    // A length above 5 means at least one condition exists. Substring(5) removes
                    // the leading " and ", which is five characters.
                    if (sToAdd.Length > 5)
                    {
                        sToAdd = sToAdd.Substring(5);
                        _sql = sToAdd;
                        // The utstyr_n prefix match is added only when some k condition exists.
                        // Without one, "" is returned and sLikeValue is dropped.
                        if (sLikeValue.Length > 0)
                        {
                            _sql = _sql + " and utstyr_n like '" + SqlText(sLikeValue) + "%'";
                        }
                    }
                }
            }
            catch (cDBException e) { cUserMessage.ShowMessage(e.JTMessage); }
            catch (Exception e) { cUserMessage.ExceptionHandling(e); }
            return _sql;
        }

        /// <summary>
        /// Builds a filter for the equipment s_obj. Root nodes map one of four fixed codes to a
        /// kategori subselect, and any other root code gives "". Non-root objects are read from
        /// utstyr and produce conditions on their k1 to k10 values. b_isye tells the caller to skip
        /// the area restriction.
        /// </summary>
        private string EquipSQL(string s_obj, bool root, out bool b_isye)
        {
            string msg = "OK";
            string _sql = "";
            b_isye = false;
            try
            {
                if (s_obj != null)
                {
                    if (root)
                    {
                        // s_obj is compared as text, so only these exact strings produce a filter.
                        if (s_obj == "50")
                        {
                            _sql = "objid in (select objid from utstyr where kategori = 'U')";
                        }
                        else if (s_obj == "51")
                        {
                            _sql = "objid in (select objid from utstyr where kategori = 'R')";
                        }
                        else if (s_obj == "52")
                        {
                            _sql = "objid in (select objid from utstyr where kategori = 'BOK')";
                        }
                        else if (s_obj == "53")
                        {
                            _sql = "objid in (select objid from utstyr where kategori = 'ADM')";
                        }
                    }
                    else
                    {
                        DataSet _ds = new DataSet();
                        // s_obj is placed unquoted, as a numeric objid.
                        msg = this.activeconn.GetDataSet(ref _ds, "utstyr", "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, nivaa, pro_code, probld_code, probldfloor_code, probldflat_code, probldzone_code, probldrom_code, proground_code, proland_code from utstyr where objid = " + s_obj);
                        if (msg != "OK")
                        {
                            throw new cDBException(msg);
                        }
                        else
                        {
                            // Only exactly one matching row builds conditions. Zero or several
                            // rows return "".
                            if (_ds.Tables[0].Rows.Count == 1)
                            {
                                DataRow dr = _ds.Tables[0].Rows[0];
                                string sToAdd = "";
                                bool b_passedfirst = false;
                                // k10 goes in first and later levels are prepended, so the final
                                // string lists k1 first. Empty or "." values are skipped.
                                if ((dr["k10"].ToString().Length > 0) && (dr["k10"].ToString() != "."))
                                {
                                    sToAdd = " and k10 = '" + SqlText(dr["k10"].ToString()) + "'";
                                    b_passedfirst = true;
                                }
                                // From k9 down, each level sets b_isye: false if it has a value,
                                // true if it is empty while a higher level had one. After k1 the
                                // result is true only when k1 is empty and some level from k2 to
                                // k10 is set. For example, k1 "." with k3 "X" gives true.
                                if ((dr["k9"].ToString().Length > 0) && (dr["k9"].ToString() != "."))
                                {
                                    sToAdd = " and k9 = '" + SqlText(dr["k9"].ToString()) + "'" + sToAdd;
                                    b_passedfirst = true;
                                    b_isye = false;
                                }
                                else
                                {
                                    if (b_passedfirst)
                                    {
                                        b_isye = true;
                                    }
                                }
                                if ((dr["k8"].ToString().Length > 0) && (dr["k8"].ToString() != "."))
                                {
                                    sToAdd = " and k8 = '" + SqlText(dr["k8"].ToString()) + "'" + sToAdd;
                                    b_passedfirst = true;
                                    b_isye = false;
                                }
                                else
                                {
                                    if (b_passedfirst)
                                    {
                                        b_isye = true;
                                    }
                                }
                                if ((dr["k7"].ToString().Length > 0) && (dr["k7"].ToString() != "."))
                                {
                                    sToAdd = " and k7 = '" + SqlText(dr["k7"].ToString()) + "'" + sToAdd;
                                    b_passedfirst = true;
                                    b_isye = false;
                                }
                                else
                                {
                                    if (b_passedfirst)
                                    {
                                        b_isye = true;
                                    }
                                }
                                if ((dr["k6"].ToString().Length > 0) && (dr["k6"].ToString() != "."))
                                {
                                    sToAdd = " and k6 = '" + SqlText(dr["k6"].ToString()) + "'" + sToAdd;
                                    b_passedfirst = true;
                                    b_isye = false;
                                }
                                else
                                {
                                    if (b_passedfirst)
                                    {
                                        b_isye = true;
                                    }
                                }
                                if ((dr["k5"].ToString().Length > 0) && (dr["k5"].ToString() != "."))
                                {
                                    sToAdd = " and k5 = '" + SqlText(dr["k5"].ToString()) + "'" + sToAdd;
                                    b_passedfirst = true;
                                    b_isye = false;
                                }
                                else
                                {
                                    if (b_passedfirst)
                                    {
                                        b_isye = true;
                                    }
                                }
                                if ((dr["k4"].ToString().Length > 0) && (dr["k4"].ToString() != "."))
                                {
                                    sToAdd = " and k4 = '" + SqlText(dr["k4"].ToString()) + "'" + sToAdd;
                                    b_passedfirst = true;
                                    b_isye = false;
                                }
                                else
                                {
                                    if (b_passedfirst)
                                    {
                                        b_isye = true;
                                    }
                                }
                                if ((dr["k3"].ToString().Length > 0) && (dr["k3"].ToString() != "."))
                                {
                                    sToAdd = " and k3 = '" + SqlText(dr["k3"].ToString()) + "'" + sToAdd;
                                    b_passedfirst = true;
                                    b_isye = false;
                                }
                                else
                                {
                                    if (b_passedfirst)
                                    {
                                        b_isye = true;
                                    }
                                }
                                if ((dr["k2"].ToString().Length > 0) && (dr["k2"].ToString() != "."))
                                {
                                    sToAdd = " and k2 = '" + SqlText(dr["k2"].ToString()) + "'" + sToAdd;
                                    b_passedfirst = true;
                                    b_isye = false;
                                }
                                else
                                {
                                    if (b_passedfirst)
                                    {
                                        b_isye = true;
                                    }
                                }
                                if ((dr["k1"].ToString().Length > 0) && (dr["k1"].ToString() != "."))
                                {
                                    sToAdd = " and k1 = '" + SqlText(dr["k1"].ToString()) + "'" + sToAdd;
                                    b_passedfirst = true;
                                    b_isye = false;
                                }
                                else
                                {
                                    if (b_passedfirst)
                                    {
                                        b_isye = true;
                                    }
                                }
                                // For such objects the conditions are narrowed with pro_code and
                                // probld_code when these have values.
                                if (b_isye)
                                {
                                    if ((dr["pro_code"].ToString().Length > 0) && (dr["pro_code"].ToString() != "."))
                                    {
                                        sToAdd = " and pro_code = '" + SqlText(dr["pro_code"].ToString()) + "'" + sToAdd;
                                    }
                                    if ((dr["probld_code"].ToString().Length > 0) && (dr["probld_code"].ToString() != "."))
                                    {
                                        sToAdd = " and probld_code = '" + SqlText(dr["probld_code"].ToString()) + "'" + sToAdd;
                                    }
                                }
                                // Removes the leading " and " so the caller can AND the clause
                                // onto its own.
                                sToAdd = sToAdd.Substring(5);
                                _sql = sToAdd;
                            }
                        }
                        _ds.Dispose();
                    }
                }
            }
            catch (cDBException e) { cUserMessage.ShowMessage(e.JTMessage); }
            catch (Exception e) { cUserMessage.ExceptionHandling(e); }
            return _sql;
        }

        /// <summary>
        /// Private method that does the actual search and inserts the returned
        /// data into the provided dataset.
        /// </summary>
        private void Get_t100_Data(string s_obj, string s_cat, string s_cattype, ArrayList qry_list, bool b_int, DateTime d_from, DateTime d_to, cNodeType jtnode)
        {
            // msg holds status strings from connection calls, where "OK" means success. _sql below
            // collects the filter without WHERE, and acceptNoArea and isempty decide which base
            // select it is joined to.
            string msg = "OK";
            try
            {
                string _sql = "";
                bool b_from = false;
                bool b_to = false;
                bool acceptNoArea = false;
                bool root = false;
                bool isempty = false;
                // Only a calling node can make root true. The object, job spec and query-list
                // paths pass null.
                if (jtnode != null) { root = jtnode.IsRoot; }
                // b_int turns on both date bounds together.
                if (b_int)
                {
                    b_to = true;
                    b_from = true;
                }
                // A non-null s_obj means an exact search for one object, job spec, department or
                // node. Null means a free search from qry_list.
                if (s_obj != null)
                {
                    //Exact search in t100database
                    if (s_cat == "JS")
                    {
                        _sql = "js_objectid = " + s_obj; //Bruker js_objectid for match mot bkobjid
                    }
                    else if (s_cat == "J")
                    {
                        _sql = "objectid = " + s_obj;  //Bruker objectid for match mot bkobjid
                    }
                    else if (s_cat == "U" || s_cat == "U_ACC")
                    {
                        // If s_obj is not a number, the conversion fails silently and i_test stays
                        // 0, which is treated like "0" and selects everything with "1 = 1".
                        int i_test = 0;
                        try
                        {
                            i_test = Convert.ToInt32(s_obj);
                        }
                        catch 
                        {}
                        if (i_test != 0)
                        {
                            // For U_ACC, negative ids and root nodes are resolved through
                            // EquipSQL, which also sets isempty. Positive non-root ids use the
                            // external path and skip the area restriction.
                            if (s_cat == "U_ACC")
                            {
                                if (i_test < 0 || root)
                                {
                                    _sql = this.EquipSQL(s_obj, root, out isempty);
                                }
                                else
                                {
                                    _sql = ExternalEquipSQL(s_obj);
                                    acceptNoArea = true;
                                }
                            }
                            else
                            {
                                // Plain U matches objid directly. Positive ids skip the area
                                // restriction and negative ids keep it.
                                if (i_test > 0)
                                {
                                    acceptNoArea = true;
                                }
                                _sql = "objid = " + s_obj; //Bruker objid for match mot bkobjid
                            }
                        }
                        else
                        {
                            _sql = "1 = 1";
                        }
                        // The first substring match wins, so a type containing both "FORF" and
                        // "PLAN" gets only the FORF filter. Types such as "U_ACC" contain none of
                        // these and add no status filter.
                        if (s_cattype.IndexOf("FORF") > -1)
                        {
                            // Compares day numbers from Oracle's 'J' format, so the time of day is
                            // ignored. This keeps rows with forfdato before today and systemstatus
                            // other than 'L'.
                            _sql = _sql + " and " + cDBFunctions.to_number(cDBFunctions.to_char("forfdato", "'J'")) +
                                " < " + cDBFunctions.to_number(cDBFunctions.to_char("sysdate", "'J'")) + " and systemstatus <> 'L'";
                        }
                        else if (s_cattype.IndexOf("PLAN") > -1)
                        {
                            _sql = _sql + " and systemstatus = 'P'";
                        }
                        else if (s_cattype.IndexOf("PARB") > -1)
                        {
                            _sql = _sql + " and status_k = 'J'";
                        }
                        else if (s_cattype.IndexOf("BEST") > -1)
                        {
                            _sql = _sql + " and status_k = 'C'";
                        }
                    }
                    else if (s_cat == "DEPARTMENT")
                    {
                        // A department matches when it appears in either jobbkat_k or utf_avd.
                        _sql = "(jobbkat_k = '" + SqlText(s_obj) + "' or utf_avd = '" + SqlText(s_obj) + "')";
                    }
                    else if (s_cat == "DEPANDOBJECT")
                    {
                        //Will only be used for Jobs and searching from Object (Utstyr)
                        if (jpnode != null)
                        {
                            //The path to the equipment is inserted into _sql so we may use it 
                            _sql = EquipSQL(jpnode.ObjectCatType, root, out isempty);
                            string tmp = _sql;
                            _sql = cFunctions.AddAnd(tmp, "(jobbkat_k = '" + SqlText(jpnode.ObjectCatType2) + "' or utf_avd = '" + SqlText(jpnode.ObjectCatType2) + "')");
                        }
                        else
                        {
                            _sql = "1 = 2"; 
                        }
                    }
                    // For BIM nodes, each parent name adds a condition on k{join+offset}_n. The
                    // loop reads ParentNames from 1 to Count inclusive. With the default offset 2,
                    // the first parent name matches k3_n. Under "EBL", with 10 equipment levels,
                    // the offset is 5 and the first parent name matches k6_n.
                    if (s_cat.StartsWith("BIM"))
                    {
                        string sToAdd = "";
                        if (jtnode.ParentNames != null)
                        {
                            int offset = 2;
                            if (cStartData.CodePlanName == "EBL")
                            {
                                offset = cStartData.NoOfEquipLevels - 5;
                            }
                            for (int join = 1; join <= jtnode.ParentNames.Count; join++)
                            {
                                sToAdd = sToAdd + " and k" + (Convert.ToInt32(join) + offset).ToString() + "_n = '" + SqlText(jtnode.ParentNames[join].ToString()) + "'";
                            }
                        }
                        // A length above 4 means at least one condition. Substring(4) drops " and"
                        // and leaves a leading space when no other filter exists.
                        if (sToAdd.Length > 4)
                        {
                            if (_sql.Length > 0)
                            {
                                _sql = _sql + sToAdd;
                            }
                            else
                            {
                                _sql = sToAdd.Substring(4);
                            }
                        }
                    }
                }
                else
                {
                    // Free search. The simple-search constructor's flag chooses the simple builder
                    // over the advanced one.
                    if (b_simplesearch)
                    {
                        _sql = BuildSearchWhere(true, s_simplevalue, qry_list, "JP", "JOBPLAN");
                    }
                    else
                    {
                        _sql = BuildAdvancedSearchWhere(qry_list, "JP", "JOBPLAN");
                    }
                }
                // The date is formatted as dd.MM.yyyy and converted on the server to a day number
                // compared with forfdato_n. If the lookup fails, the error is swallowed and 0 is
                // used, giving "forfdato_n >= 0".
                if (b_from)
                {
                    int i_fromD = 0;
                    try
                    {
                        DataSet dsDato = new DataSet();
                        msg = activeconn.GetDataSet(ref dsDato, "Dato", "select to_number(to_char(to_date('" + d_from.Date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) from dual");
                        if (msg == "OK")
                        {
                            i_fromD = Convert.ToInt32(dsDato.Tables[0].Rows[0][0]);
                        }
                    }
                    catch
                    { }
                    _sql = cFunctions.AddAnd(_sql, "forfdato_n >= " + i_fromD.ToString());
                }
                // Upper bound, worked out the same way. If the lookup fails, the clause becomes
                // "forfdato_n <= 0".
                if (b_to)
                {
                    int i_toD = 0;
                    try
                    {
                        DataSet dsDato = new DataSet();
                        msg = activeconn.GetDataSet(ref dsDato, "Dato", "select to_number(to_char(to_date('" + d_to.Date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) from dual");
                        if (msg == "OK")
                        {
                            i_toD = Convert.ToInt32(dsDato.Tables[0].Rows[0][0]);
                        }
                    }
                    catch
                    { }
                    _sql = cFunctions.AddAnd(_sql, "forfdato_n <= " + i_toD.ToString());
                }
                //Clause for verified areas
                if (cStartData.ValidDepartments_Both.Length > 0)
                {
                    _sql = cFunctions.AddAnd(_sql, cStartData.ValidDepartments_Both);
                }
                //Clause for verified areas
                string sql = "";
                // Rows without an area check get only "where 1=1", which lets further clauses be
                // combined through cFunctions.AddAnd.
                if (acceptNoArea)
                {
                    sql = cJobPlanRow.JobPlanViewFields + " where 1=1";
                    sql = cFunctions.AddAnd(sql, _sql);
                }
                else
                {
                    if (isempty)
                    {
                        sql = cJobPlanRow.JobPlanViewFields + " where 1=1";
                        sql = cFunctions.AddAnd(sql, _sql);
                    }
                    else
                    {
                        // The default base select keeps rows whose k column at the area level is
                        // empty or '.', whose objid is null or positive, or that satisfy
                        // valid_areas.
                        sql = cJobPlanRow.JobPlanViewFields + " where (nvl(k" + cStartData.AreaLevel + ",'.') = '.' or objid is null or objid > 0 or  valid_areas)";
                        sql = cFunctions.AddAnd(sql, _sql);
                    }
                }
                // The full statement passes through cJTGetDataLists.ReplaceSQLText with the
                // calling node before it runs.
                sql = cJTGetDataLists.ReplaceSQLText(activeconn, sql, "", "", "", jtnode);
                // Rows go into table "t100jobbplan" of ds_object, ordered by forfdato.
                msg = activeconn.GetDataSet(ref ds_object, "t100jobbplan", sql + " order by forfdato");
                if (msg != "OK")
                {
                    throw new cDBException(msg);
                }
            }
            catch (cDBException e)
            {
                // Errors are not rethrown. During an advanced search the caller sees them only
                // through ErrorMessage; otherwise they are shown to the user.
                if (b_advsearch) { this.s_error = e.JTMessage; }
                else { cUserMessage.ShowMessage(e.JTMessage); }
            }
            catch (Exception e)
            {
                if (b_advsearch) { this.s_error = e.Message; }
                else { cUserMessage.ExceptionHandling(e); }
            }
        }

        public void GetJobPlanData(cNodeType callingnode)
        {
            // Both dates are placeholders, because b_int false disables the date clauses.
            DateTime date = DateTime.Now;
            this.GetJobPlanData(callingnode, false, date, date);
        }

        /// <summary>
        /// Maps a tree node to an object code, category and category type, then runs Get_t100_Data
        /// with the node as jtnode. The node is also kept in jpnode for the DEPANDOBJECT branch.
        /// Nodes that match none of the cases below pass their own NodeCode, ObjectCategory and
        /// ObjectCatType through unchanged.
        /// </summary>
        public void GetJobPlanData(cNodeType callingnode, bool b_int, DateTime d_fromdate, DateTime d_todate)
        {
            //Create new dataset if not existing
            if (ds_object == null) { ds_object = new DataSet(); }
            jpnode = callingnode;

            string s_obj = callingnode.NodeCode;
            string s_cat = callingnode.ObjectCategory;
            string s_cattype = callingnode.ObjectCatType;
            //Check if folder is wanted
            if (callingnode.NodeEvent.IndexOf("ShowList_JOBPLAN") == 0)
            {
                //Check if folder is from Prosess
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
                else
                {
                    // Other job plan folders are treated as accumulated equipment searches.
                    s_cat = "U_ACC";
                    s_cattype = "U_ACC";

                    if (callingnode.NodeEvent != "ShowList_JOBPLAN")
                    {
                        // "ShowList_JOBPLAN" is 16 characters, so Substring(17) also skips one
                        // separator. For example, "ShowList_JOBPLAN_FORF" gives "FORF", which then
                        // selects the FORF filter in Get_t100_Data.
                        s_cattype = callingnode.NodeEvent.Substring(17);
                    }
                    // A "JS" suffix switches to the node's job spec. Without a JSCode, s_cat
                    // becomes "" and no query runs.
                    if (s_cattype == "JS")
                    {
                        if (callingnode.JSCode.Length > 0)
                        {
                            s_obj = callingnode.JSCode;
                            s_cat = "JS";
                        }
                        else
                        {
                            s_cat = "";
                        }
                    }
                }
            }
            else if (callingnode.NodeType == "OBJFOLDERS" && callingnode.ObjectCategory == "JOBPLAN")
            {
                //Folder from Jobs
                if (s_cattype != null)
                {
                    // A type containing "ACC" selects the U_ACC path. Any other type uses plain
                    // objid matching.
                    if(s_cattype.IndexOf("ACC") > -1)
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
                    // Both values are set, so a null type never reaches the IndexOf checks in
                    // Get_t100_Data.
                    s_cat = "U";
                    s_cattype = "U";
                }
            }
            else if (callingnode.NodeType == "ESTIMATEDJOB")
            {
                // The node's own NodeCode is used as the js_objectid.
                s_cat = "JS";
            }
            else if (callingnode.NodeType == "ORDER" || callingnode.NodeType == "WORKORDER" || callingnode.NodeType == "HISTORY")
            {
                // These nodes are looked up by their job spec code. With no code, s_cat "" skips
                // the query.
                if (callingnode.JSCode.Length > 0)
                {
                    s_obj = callingnode.JSCode;
                    s_cat = "JS";
                }
                else
                {
                    s_cat = "";
                }
            }
            // An empty category leaves ds_object unchanged.
            if (s_cat.Length > 0)
            {
                this.Get_t100_Data(s_obj, s_cat, s_cattype, null, b_int, d_fromdate, d_todate, callingnode);
            }
        }

        public void GetJobPlanData(ArrayList qry_list)
        {
            DateTime date = DateTime.Now;
            // No date bounds; both dates are placeholders.
            this.GetJobPlanData(qry_list, false, date, date);
        }

        public void GetJobPlanData(ArrayList qry_list, bool b_int, DateTime d_fromdate, DateTime d_todate)
        {
            //Create new dataset if not existing
            if (ds_object == null) { ds_object = new DataSet(); }
            // Null object and category make Get_t100_Data take the free-search branch with
            // qry_list.
            this.Get_t100_Data(null, null, null, qry_list, b_int, d_fromdate, d_todate, null);
        }

        /// <summary>
        /// Public method that does an advanced search of the provided list, and inserts the found items
        /// in the provided dataset.
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="qry_list"></param>
        /// <returns></returns>
        public static string AdvancedSearch(cDBConn conn, ref DataSet ds, ArrayList qry_list)
        {
            // The constructor runs the search with b_advsearch set. The result is "OK" or the
            // error text.
            cJobPlan newq = new cJobPlan(conn, ref ds, qry_list);
            return newq.ErrorMessage;
        }

        /// <summary>
        /// Public method that does a simple search of the provided list, and inserts the found items
        /// in the provided dataset.
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="s_value"></param>
        /// <returns></returns>
        public static string SimpleSearch(cDBConn conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
        {
            // An empty value skips the search. "OK" is always returned, because errors on this
            // path are shown to the user instead of being stored.
            if (s_value.Length > 0)
            {
                cJobPlan newq = new cJobPlan(conn, ref ds, usr_qry, s_value);
            }
            return "OK";
        }

        /// <summary>
        /// Generates job plans for one equipment id, either with GenJobbPlan when GENJOBPLANFROM is
        /// "Code" or through a stored procedure. Failures are shown with the JPLANGENERROR text and
        /// are not rethrown.
        /// </summary>
        public static void GenerateJobPlanEQ(cDBConn conn, string s_eqcode)
        {
            string msg = "OK";
            try
            {
                if (cStartData.GetJTParameter("GENJOBPLANFROM") == "Code")
                {
                    // The using block disposes the generator even if generation throws.
                    using (WELDEBEX.Jobbplangenerering.GenJobbPlan gjp = new WELDEBEX.Jobbplangenerering.GenJobbPlan())
                    {
                        gjp.GenererForUtstyr(s_eqcode);
                    }
                }
                else
                {
                    //Genererer jobplan for utstyr via stored procedure
                    int iUpdCount = 0; //Number of rows updated (should always have the value "0" (zero) after calling stored procedure
                    // The command is created first, then both parameters are declared, in this
                    // order, before execution.
                    conn.NewStoredProcedureCommand("jobt_dbpk.GENERATEJOBPLANEQ");
                    conn.NewParameterValueStoredProc("StoredProc", "sEquipID", "varchar2", 30, s_eqcode, "In");
                    conn.NewParameterValueStoredProc("StoredProc", "sResult", "varchar2", 500, null, "Out");
                    // A non-"OK" status from execution is raised and reported below.
                    msg = conn.ExecuteStoredProcedureSQL(ref iUpdCount);

                    //Jump within "try" if msg not "OK"
                    if (msg != "OK")
                    { throw new cDBException(msg); }

                    //Retrieve out-parameters
                    msg = (string)conn.GetOutParameter("sResult");
                    // sResult is trimmed before the search for the success marker. Any text
                    // without it is raised as the error message.
                    msg = msg.Trim();

                    //Jump within "try" if sResult != "SUCCESS"
                    if (msg.IndexOf("SUCESS") == -1)
                    { throw new cDBException(msg); }
                }
            }
            catch (cDBException e) 
            { 
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("JPLANGENERROR", e.JTMessage)); 
            }
            catch (Exception e) { cUserMessage.ExceptionHandling(e); }
        }

        /// <summary>
        /// Same flow as GenerateJobPlanEQ for a job spec code, using parameter sJobSpes and
        /// GenererForJobbspes.
        /// </summary>
        public static void GenerateJobPlanJS(cDBConn conn, string s_jscode)
        {
            string msg = "OK";
            try
            {
                if (cStartData.GetJTParameter("GENJOBPLANFROM") == "Code")
                {
                    using (WELDEBEX.Jobbplangenerering.GenJobbPlan gjp = new WELDEBEX.Jobbplangenerering.GenJobbPlan())
                    {
                        gjp.GenererForJobbspes(s_jscode);
                    }
                }
                else
                {
                    //Genererer jobplan for jobbspesifikasjon via stored procedure
                    int iUpdCount = 0; //Number of rows updated (should always have the value "0" (zero) after calling stored procedure
                    // sJobSpes is declared with size 30, the same as the equipment variant.
                    conn.NewStoredProcedureCommand("jobt_dbpk.GENERATEJOBPLANJS");
                    conn.NewParameterValueStoredProc("StoredProc", "sJobSpes", "varchar2", 30, s_jscode, "In");
                    conn.NewParameterValueStoredProc("StoredProc", "sResult", "varchar2", 500, null, "Out");
                    msg = conn.ExecuteStoredProcedureSQL(ref iUpdCount);

                    //Jump within "try" if msg not "OK"
                    if (msg != "OK")
                    { throw new cDBException(msg); }

                    //Retrieve out-parameters
                    msg = (string)conn.GetOutParameter("sResult");
                    msg = msg.Trim();
                    //Jump within "try" if sResult != "SUCCESS"
                    if (msg.IndexOf("SUCESS") == -1)
                    { throw new cDBException(msg); }
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("JPLANGENERROR", e.JTMessage)); 
            }
            catch (Exception e) { cUserMessage.ExceptionHandling(e); }
        }

        /// <summary>
        /// Same flow for a single job, using parameter szJobObject and GenererForJobb.
        /// </summary>
        public static void GenerateJobPlanJob(cDBConn conn, string s_jobcode)
        {
            string msg = "OK";
            try
            {
                if (cStartData.GetJTParameter("GENJOBPLANFROM") == "Code")
                {
                    using (WELDEBEX.Jobbplangenerering.GenJobbPlan gjp = new WELDEBEX.Jobbplangenerering.GenJobbPlan())
                    {
                        gjp.GenererForJobb(s_jobcode);
                    }
                }
                else
                {
                    //Genererer jobplan for jobb via stored procedure
                    int iUpdCount = 0; //Number of rows updated (should always have the value "0" (zero) after calling stored procedure
                    conn.NewStoredProcedureCommand("jobt_dbpk.GENERATEJOBPLANJOB");
                    conn.NewParameterValueStoredProc("StoredProc", "szJobObject", "varchar2", 30, s_jobcode, "In");
                    conn.NewParameterValueStoredProc("StoredProc", "sResult", "varchar2", 500, null, "Out");
                    msg = conn.ExecuteStoredProcedureSQL(ref iUpdCount);

                    //Jump within "try" if msg not "OK"
                    if (msg != "OK")
                    { throw new cDBException(msg); }

                    //Retrieve out-parameters
                    msg = (string)conn.GetOutParameter("sResult");
                    msg = msg.Trim();

                    //Jump within "try" if sResult != "SUCCESS"
                    if (msg.IndexOf("SUCESS") == -1)
                    { throw new cDBException(msg); }
                }
            }
            catch (cDBException e) 
            { 
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("JPLANGENERROR", e.JTMessage)); 
            }
            catch (Exception e) { cUserMessage.ExceptionHandling(e); }
        }

        /// <summary>
        /// Generates job plans for one area and returns the elapsed time in milliseconds. Timing
        /// wraps the try block, so a failed run still returns its duration.
        /// </summary>
        public static double GenerateJobPlan(BackgroundWorker bgw, cDBConn conn, string s_omr)
        {
            DateTime end;
            DateTime start = DateTime.Now;
            string msg = "OK";
            try
            {
                if (cStartData.GetJTParameter("GENJOBPLANFROM") == "Code")
                {
                    // Only the in-process generator receives the BackgroundWorker. The
                    // stored-procedure path does not use it.
                    using (WELDEBEX.Jobbplangenerering.GenJobbPlan gjp = new WELDEBEX.Jobbplangenerering.GenJobbPlan(bgw))
                    {
                        gjp.GenererForOmrade(s_omr);
                    }
                }
                else
                {
                    //Genererer jobplan via stored procedure
                    int iUpdCount = 0; //Number of rows updated (should always have the value "0" (zero) after calling stored procedure
                    conn.NewStoredProcedureCommand("jobt_dbpk.GENERATEJOBPLAN");
                    // The area code parameter is declared with size 10, smaller than the 30 used
                    // for single objects.
                    conn.NewParameterValueStoredProc("StoredProc", "sOmr", "varchar2", 10, s_omr, "In");
                    conn.NewParameterValueStoredProc("StoredProc", "sResult", "varchar2", 500, null, "Out");
                    msg = conn.ExecuteStoredProcedureSQL(ref iUpdCount);

                    //Jump within "try" if msg not "OK"
                    if (msg != "OK")
                    { throw new cDBException(msg); }

                    //Retrieve out-parameters
                    msg = (string)conn.GetOutParameter("sResult");
                    msg = msg.Trim();
                    //Jump within "try" if sResult != "SUCCESS"
                    if (msg.IndexOf("SUCESS") == -1)
                    { throw new cDBException(msg); }

                    // After the procedure succeeds, the code finds the parent of the area row at
                    // the area code level and generates for it. It then generates for that
                    // parent's parent, so at most two ancestors are covered. A parent_objid of 0
                    // or 50 stops the walk. For example, parent 120 whose own parent is 50
                    // generates only for 120.
                    int parent_objid = 0;
                    string sql = "select parent_objid from utstyr where k" +
                        cFunctions.GetAreaCodeLevel().ToString() + "='" + SqlText(s_omr) + "' and nivaa=" + cFunctions.GetAreaCodeLevel().ToString();
                    string s = conn.GetInteger(sql, ref parent_objid);
                    if ((parent_objid != 50) && (parent_objid != 0))
                    {
                        cJobPlan.GenerateJobPlanEQ(conn, parent_objid.ToString());
                        sql = "select parent_objid from utstyr where objid=" + parent_objid.ToString();
                        // Reset so a lookup that does not assign the ref value is not taken as the
                        // previous id.
                        parent_objid = 0;
                        s = conn.GetInteger(sql, ref parent_objid);
                        if ((parent_objid != 50) && (parent_objid != 0))
                        {
                            cJobPlan.GenerateJobPlanEQ(conn, parent_objid.ToString());
                        }
                    }
                }
            }
            catch (cDBException e) 
            { 
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("JPLANGENERROR", e.JTMessage)); 
            }
            catch (Exception e) { cUserMessage.ExceptionHandling(e); }
            end = DateTime.Now;
            return (end - start).TotalMilliseconds;
        }

        /// <summary>
        /// Returns the area rows that can be chosen for generation, each with inkluder 'N', plus
        /// one NOTPLANT row. On error a message is shown and null is returned, so callers must
        /// check for null.
        /// </summary>
        public static DataSet GetAvailableAreas(cDBConn activeconn)
        {
            string msg = "OK";
            DataSet ds = new DataSet();
            string sql = "";
            int iFrom = 1;
            try
            {
                if (cStartData.CodePlanName == "EBL")
                {
                    // Under "EBL" the area level is NoOfEquipLevels - 5. With 10 levels that is k5
                    // at nivaa 5; otherwise k1 at nivaa 1.
                    iFrom = cStartData.NoOfEquipLevels - 5;
                }
                // "order by 2" sorts on kode. The select is limited by ValidAreaCodes("U").
                sql = "select 'N' as inkluder, k" + iFrom + " as kode, navn as navn from utstyr where kategori = 'U' and nivaa = " + iFrom + " and " + cStartData.ValidAreaCodes("U") + " order by 2";
                msg = activeconn.GetDataSet(ref ds, "utstyr", sql);
                if (msg != "OK")
                {
                    throw new cDBException(msg);
                }

                // The NOTPLANT row is added after the sorted query, so it always comes last. Its
                // name comes from the application texts.
                if (ds.Tables["utstyr"] != null)
                {
                    DataRow dr = ds.Tables["utstyr"].NewRow();
                    dr["inkluder"] = "N";
                    dr["kode"] = "NOTPLANT";
                    dr["navn"] = cJTApplicationText.GetUserMessage("NOTPLANT");
                    ds.Tables["utstyr"].Rows.Add(dr);
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("JPLANGENERROROMR", e.JTMessage));
                ds = null;
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("JPLANGENERROROMR", e.Message));
                ds = null;
            }
            finally { }
            return ds;
        }

        #endregion Methods 
    }
}
