/*
 * Loads, edits and saves user query rows in an in-memory "brukersporringer" table, and converts
 * each query's stored parameter text to and from a list of PanQuery objects. Setting SQLText
 * parses the text into QryList, and setting QryList serializes the list back into the text. Both
 * setters also write into the loaded row, but only when exactly one row is loaded. GetData fills
 * the object by trying the current user, then the profile user, then the shared '%' rows, and Save
 * pushes modified, added and deleted rows in that order. Static helpers expand each query's
 * parameters into a "fields" detail table and rebuild sql_tekst from edited detail rows.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
    #region Class cUserQuery
    /// <summary>
    /// Class cUserQuery - håndterer brukersøkninger/spørringer
    /// </summary>
    public class cUserQuery : cObject
    {
        #region Variables
        /// <summary>
        /// Parsed parameters as PanQuery objects. MakeQryListFromSQL clears and refills this same
        /// instance, so a list a caller got earlier from QryList changes with every reparse.
        /// </summary>
        private ArrayList qrylist;
        /// <summary>
        /// Stored parameter text: a comma-separated run of bracketed entries of the form
        /// "[table;field;type;value;validatetype;validatesql;module;text]". The SQLText and QryList
        /// setters keep it in step with qrylist.
        /// </summary>
        private string sql_tekst;
        private string query_name;
        /// <summary>
        /// Filled only by the single-row branch of GetData, from the objtabell column. It has no
        /// setter.
        /// </summary>
        private string query_table;
        /// <summary>
        /// Supplies the select prefix sel_brukersporringer, which GetData, GetGridViewSetup and
        /// GetToolbarSetup extend with their own where clauses.
        /// </summary>
        private cObjectConfig objconfig;
        #endregion
        #region Properties
        /// <summary>
        /// Hent ut query exists
        /// </summary>
        public bool QueryFound
        {
            get
            {
                // True needs at least one loaded row and a category other than the literal text
                // "NULL". An empty category still counts as found.
                if ((ds_object.Tables["brukersporringer"].Rows.Count > 0) && (ObjectCategory != "NULL"))
                {//Funnet
                    return true;
                }
                else//Finnes ikke
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// set/get Query Name
        /// </summary>
        public string QueryName
        {
            get
            {
                return query_name;
            }
            set
            {
                query_name = value;
                // A single loaded row is treated as the current query. With zero or several rows
                // only the field changes and the dataset is left as it was.
                if (ds_object.Tables["brukersporringer"].Rows.Count == 1)
                {
                    ds_object.Tables["brukersporringer"].Rows[0]["navn"] = query_name;
                }
            }
        }
        /// <summary>
        /// Hent SQL
        /// </summary>
        public string SQLText
        {
            get
            {
                return sql_tekst;
            }
            set
            {
                sql_tekst = value;
                // The row is written before parsing. The parse that follows rebuilds qrylist from
                // the new text, so assigning SQLText replaces every parameter, including those in
                // a list a caller already holds.
                if (ds_object.Tables["brukersporringer"].Rows.Count == 1)
                {
                    ds_object.Tables["brukersporringer"].Rows[0]["sql_tekst"] = sql_tekst;
                }
                //Lag query array
                MakeQryListFromSQL();
            }
        }
        /// <summary>
        /// Hent/Set Query array
        /// </summary>
        public ArrayList QryList
        {
            get
            {
                return qrylist;
            }
            set
            {
                // The list is stored by reference and serialized right away. Later edits to its
                // PanQuery items reach sql_tekst only when QryList is assigned again.
                qrylist = value;
                //Lag SQL
                MakeSQLFromQryList();
            }
        }
        /// <summary>
        /// Hent Query Table
        /// </summary>
        public string QueryTable
        {
            get
            {
                return query_table;
            }
        }
        #endregion
		#region SQL handlings ove array
        /// <summary>
        /// Lag SQL fra QryList
        /// </summary>
        private void MakeSQLFromQryList()
        {
            string stmp = "";
            // Every entry is written with all eight fields, so text built here passes through the
            // deepest branch when it is parsed back. Null fields come out as empty text between
            // semicolons, because string concatenation treats null as empty.
            for (int i = 0; i < qrylist.Count;i++)
            {
                PanQuery pk_curr = (PanQuery)qrylist[i];
                stmp = stmp + "[" + pk_curr.tablename + ";" + pk_curr.fieldname + ";" + pk_curr.fieldtype + ";" + pk_curr.fieldvalue + ";" + pk_curr.validatetype + ";" + pk_curr.validatesql + ";" + pk_curr.smodule + ";" + pk_curr.fieldtext + "],";
            }
            this.sql_tekst = stmp;
            // Each entry ends in "," and the last comma is cut off, e.g. "[a;...;h],[a2;...;h2]".
            // An empty list leaves sql_tekst empty.
            if (sql_tekst.Length > 0)
            {
                this.sql_tekst = this.sql_tekst.Substring(0, this.sql_tekst.Length - 1);
            }

            //Oppdater dataset
            if ((ds_object != null) && (ds_object.Tables["brukersporringer"].Rows.Count == 1))
            {
                ds_object.Tables["brukersporringer"].Rows[0]["sql_tekst"] = sql_tekst;
            }
        }
        /// <summary>
        /// Lag QryList fra SQL
        /// </summary>
        private void MakeQryListFromSQL()
        {
            //Lag QryList
            if (qrylist == null)
            {
                qrylist = new ArrayList();
            }
            else
            {//Tøm Array
                // The list is cleared in place rather than replaced, so the one instance stays
                // shared with earlier readers of QryList.
                qrylist.Clear();
            }
            // ihake is the read position inside the current entry, ihake2 is that entry's closing
            // ']', and istart is where the search for the next entry begins. Setting istart to -1
            // ends the loop.
            int ihake = 0;
            int ihake2 = 0;
            int istart = 0;
            //Lag QryList fra SQLText
            if (sql_tekst != null && sql_tekst.Length > 0)
            {
                while (istart > -1)
                {//Brukersporring inneholder parametre
                    ihake = sql_tekst.IndexOf("[", istart);
                    ihake2 = sql_tekst.IndexOf("]", istart);
                    // Entries are located by their ']' alone. ihake is the '[' found from istart,
                    // and it is stepped forward one place so it points at the first character of
                    // the table name.
                    if (ihake2 > 0)
                    {
                        // This skips the ']' and the one separator character after it. In
                        // "[T;F;S;V],[T2;..." the ']' is at 8, so istart becomes 10, the next '['.
                        // After the last entry istart becomes length+1, which stops the loop.
                        istart = ihake2 + 2;
                        if (istart > sql_tekst.Length)
                        {
                            istart = -1;
                        }
                        PanQuery pk_res = new PanQuery();
                        ihake++;
                        // Table name, field name and field type are read without checks, so each
                        // entry must contain at least three ';' before its ']'.
                        int isemi = sql_tekst.IndexOf(";", ihake);
                        pk_res.tablename = sql_tekst.Substring(ihake, isemi - ihake);
                        ihake = isemi + 1;
                        isemi = sql_tekst.IndexOf(";", ihake);
                        pk_res.fieldname = sql_tekst.Substring(ihake, isemi - ihake);
                        ihake = isemi + 1;
                        isemi = sql_tekst.IndexOf(";", ihake);
                        pk_res.fieldtype = sql_tekst.Substring(ihake, isemi - ihake);
                        ihake = isemi + 1;
                        isemi = sql_tekst.IndexOf(";", ihake);
                        // From the value onward every field is optional. A ';' past ihake2 belongs
                        // to a later entry, and -1 means none is left; in both cases the field
                        // runs up to the ']' and the following ones are set empty. Trace for
                        // "[T;F;S;V],[...": ihake is 7 and the next ';' lies past 8, so fieldvalue
                        // is "V".
                        if (isemi > ihake2 || isemi == -1)
                        {
                            pk_res.fieldvalue = sql_tekst.Substring(ihake, ihake2 - ihake);
                            // fieldtext is not assigned on this branch or on the one at
                            // validatesql, so it keeps whatever value a new PanQuery starts with.
                            pk_res.validatetype = "";
                            pk_res.validatesql = "";
                            pk_res.smodule = "";
                        }
                        else
                        {
                            pk_res.fieldvalue = sql_tekst.Substring(ihake, isemi - ihake);
                            ihake = isemi + 1;
                            isemi = sql_tekst.IndexOf(";", ihake);
                            pk_res.validatetype = sql_tekst.Substring(ihake, isemi - ihake);
                            ihake = isemi + 1;
                            isemi = sql_tekst.IndexOf(";", ihake);
                            if (isemi > ihake2 || isemi == -1)
                            {
                                pk_res.validatesql = sql_tekst.Substring(ihake, ihake2 - ihake);
                                pk_res.smodule = "";
                            }
                            else
                            {
                                pk_res.validatesql = sql_tekst.Substring(ihake, isemi - ihake);
                                ihake = isemi + 1;
                                isemi = sql_tekst.IndexOf(";", ihake);
                                if (isemi > ihake2 || isemi == -1)
                                {
                                    pk_res.smodule = sql_tekst.Substring(ihake, ihake2 - ihake);
                                    pk_res.fieldtext = "";
                                }
                                else
                                {
                                    pk_res.smodule = sql_tekst.Substring(ihake, isemi - ihake);
                                    ihake = isemi + 1;
                                    isemi = sql_tekst.IndexOf(";", ihake);
                                    // fieldtext stops at the next ';', so anything after an eighth
                                    // ';' inside the brackets is dropped.
                                    if (isemi > ihake2 || isemi == -1)
                                    {
                                        pk_res.fieldtext = sql_tekst.Substring(ihake, ihake2 - ihake);
                                    }
                                    else
                                    {
                                        pk_res.fieldtext = sql_tekst.Substring(ihake, isemi - ihake);
                                    }
                                }
                            }
                        }
                        // A LANG_DEP value holds alternatives for several languages, and only the
                        // one tagged with the current suffix is kept. For "{no}'Navn'{en}'Name'"
                        // with suffix "en", isuffix is 10. Skipping five characters ("{en}" and
                        // the quote) gives 15, the next apostrophe is at 19, and the value becomes
                        // "Name".
                        if (pk_res.fieldtype == "LANG_DEP")
                        {//Prosesser språkavhengighet
                            int isuffix = pk_res.fieldvalue.IndexOf("{" + cStartData.LangSuffix + "}");
                            if (isuffix > -1)
                            {
                                int isuffix_end = pk_res.fieldvalue.IndexOf("'", isuffix + 5);
                                // If no apostrophe follows, or it comes right at the start
                                // position, the value is left whole.
                                if (isuffix_end > isuffix + 5)
                                {
                                    pk_res.fieldvalue = pk_res.fieldvalue.Substring(isuffix + 5, isuffix_end - (isuffix + 5));
                                }
                            }
                        }
                        // Entries without a validation type default to TEKST. This includes
                        // four-field entries, so serializing them again writes TEKST where the
                        // original text had nothing.
                        if (pk_res.validatetype == null || pk_res.validatetype.Length == 0)
                        {
                            pk_res.validatetype = "TEKST";
                        }
                        qrylist.Add(pk_res);
                    }
                    else
                    {
                        // When no further ']' is found from istart, parsing stops. Text without
                        // any brackets yields an empty list.
                        istart = -1;
                    }
                }
            }
        }
		#endregion
		#region Metoder
        /// <summary>
        /// Doble apostrofer i tekstverdi som settes inn i SQL
        /// </summary>
        /// <param name="s_value"></param>
        /// <returns></returns>
        private static string QuoteValue(string s_value)
        {
            if (s_value == null)
            {
                return "";
            }
            // Doubling each apostrophe keeps a value inside a single-quoted SQL literal.
            // Caller-supplied strings are passed through this before being spliced into the
            // queries below.
            return s_value.Replace("'", "''");
        }
        /// <summary>
        /// Check query name exists
        /// </summary>
        /// <param name="s_name"></param>
        /// <returns></returns>
        public string CheckName(string s_name)
        {
            // The result is "OK" when no row has that name, "Exists" when at least one does, and
            // otherwise the error text. Callers must compare the returned string.
            string s_status = "OK";
            try
            {
                DataSet ds = new DataSet();
                // The query fills a local dataset, so the object's own rows are untouched. Only
                // the user id is compared case-insensitively; category and name must match as
                // stored.
                s_status = activeconn.GetDataSet(ds, "brukersporringer", 
                    "select brukerid, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id from brukersporringer where upper(brukerid) = '" +cStartData.JTUser.ToUpper() +
                      "' and kategori = '" + ObjectCategory + "' and navn = '" + QuoteValue(s_name) + "'");
                if (s_status != "OK")
                {//ERROR
                    throw new DatabaseException(s_status);
                }
                else
                {
                    if (ds.Tables["brukersporringer"].Rows.Count > 0)
                    {//Navnet finnes
                        s_status = "Exists";
                    }
                }
            }
            catch (DatabaseException e)
            {
                s_status = e.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        #endregion
        #region Dataset
        /// <summary>
        /// Lag dataset
        /// </summary>
        /// <param name="ds_object"></param>
        public static void CreateUsrQryDataSet(ref DataSet ds_object)
        {
            try
            {
                // Builds the in-memory schema of 26 columns. Every method here addresses this
                // table by the name "brukersporringer".
                DataTable dt_sporringer = new DataTable("brukersporringer");
                dt_sporringer.Columns.Add(new DataColumn("brukerid", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("indeks", typeof(System.Int32)));
                dt_sporringer.Columns.Add(new DataColumn("kategori", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("navn", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("xml_id", typeof(System.Int32)));
                dt_sporringer.Columns.Add(new DataColumn("parent_objectid", typeof(System.Int32)));
                dt_sporringer.Columns.Add(new DataColumn("sql_tekst", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("objvariant", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("objtabell", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("avdeling", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("parent_category", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("vistoolbar", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("standard", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("apptype", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("navn_no", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("navn_en", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("navn_se", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("navn_de", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("navn_es", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("navn_fr", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("tooltip_no", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("tooltip_en", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("tooltip_se", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("tooltip_de", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("tooltip_es", typeof(System.String)));
                dt_sporringer.Columns.Add(new DataColumn("tooltip_fr", typeof(System.String)));

                ds_object.Tables.Add(dt_sporringer);
            }
            catch (Exception)
            {
                // Through the ref parameter the caller's dataset becomes null if building the
                // schema throws.
                ds_object = null;
            }
        }
        /// <summary>
        /// Ny brukersporring
        /// </summary>
        /// <param name="sParent"></param>
        /// <param name="scat"></param>
        /// <param name="call_node"></param>
        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            string s_status = "OK";
            int idx = 0;
            try
            {
                // NextObjectId fills idx by reference, and that id becomes the new row's indeks.
                s_status = activeconn.NextObjectId(ref idx);
                if (s_status != "OK")
                {//ERROR
                    throw new DatabaseException(s_status);
                }
                else
                {
                    // The row is only added in memory, in Added state; Save writes it to the
                    // database. The current query_name and sql_tekst are copied, so they must be
                    // set before this call.
                    DataTable dt = ds_object.Tables["brukersporringer"];
                    DataRow dr = dt.NewRow();
                    dr["brukerid"] = cStartData.JTUser;
                    dr["apptype"] = cStartData.JTAppType;
                    dr["indeks"] = idx;
                    dr["kategori"] = scat;
                    dr["navn"] = query_name;
                    dr["xml_id"] = 0;
                    // parent_objectid is an Int32 column, so the string is converted on
                    // assignment. Text that cannot be converted throws and ends in the general
                    // catch, and then no row is added.
                    dr["parent_objectid"] = sParent;
                    dr["sql_tekst"] = sql_tekst;
                    dr["objvariant"] = ObjectVariant;
                    dr["objtabell"] = "";
                    dt.Rows.Add(dr);
                }
            }
            catch (DatabaseException e)
            {//ERROR
                // Errors are shown to the user, not returned, so the caller cannot tell whether a
                // row was created.
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }

            catch (Exception ex)
            {//ERROR
                cUserMessage.ShowMessage(ex.Message);
            }

        }
        /// <summary>
        /// Hent brukersporring - Default indeks
        /// </summary>
        /// <param name="s_nodecode"></param>
        public override void GetData(string s_nodecode)
        {
            // Uses the current user and allows the fallback to the profile user and the shared
            // rows.
            GetData(s_nodecode, null, false);
        }
        /// <summary>
        /// hent brukersporring fra database
        /// </summary>
        /// <param name="s_nodecode"></param>
        /// <param name="s_userid"></param>
        /// <param name="b_onlythisuser"></param>
        public void GetData(string s_nodecode, string s_userid, bool b_onlythisuser)
        {
            try
            {
                // The id is recorded first, so it is set even when the load fails.
                this.sobjectid = s_nodecode;
                string s_status;
                // The current user's id is upper-cased. An explicit s_userid is only quoted and
                // used as given, and the where clause compares brukerid without upper().
                string s_user = cStartData.JTUser.ToUpper();
                if (s_userid != null && s_userid.Length > 0)
                {
                    s_user = QuoteValue(s_userid);
                }
                string s_indeks = "0";
                try
                {
                    if (cFunctions.IsIntegerNumber(sobjectid))
                    {
                        // Examples: "42" gives indeks 42; "abc" or an out-of-range number gives
                        // "0".
                        s_indeks = Convert.ToInt32(sobjectid).ToString();
                    }

                }
                catch
                {
                    s_indeks = "0";
                }

                s_status = activeconn.GetDataSet(ds_object, "brukersporringer", objconfig.sel_brukersporringer + " where brukerid = '" + s_user + "' and indeks = " + s_indeks);
                if (s_status != "OK")
                {//ERROR
                    throw new DatabaseException(s_status);
                }
                else
                {
                    // The fallback chain is current user, then the profile user, then the shared
                    // rows. The profile user is tried only when no explicit user was given and
                    // fallback is allowed. With an explicit user and b_onlythisuser false, the
                    // profile step is skipped but the shared rows are still tried.
                    if (ds_object.Tables["brukersporringer"].Rows.Count == 0 && (s_userid == null || s_userid.Length == 0) && !b_onlythisuser)
                    {//Hent fra profilbruker
                        s_status = activeconn.GetDataSet(ds_object, "brukersporringer", objconfig.sel_brukersporringer + " where brukerid = '" + cStartData.UserProfile().ToUpper() + "' and indeks = " + s_indeks);
                        if (s_status != "OK")
                        {//ERROR
                            throw new DatabaseException(s_status);
                        }
                    }
                    if (ds_object.Tables["brukersporringer"].Rows.Count == 0 && !b_onlythisuser)
                    {//Hent standard
                        // '%' here is a literal stored user id compared with =, not a LIKE
                        // pattern.
                        s_status = activeconn.GetDataSet(ds_object, "brukersporringer", objconfig.sel_brukersporringer + " where brukerid = '%' and indeks = " + s_indeks);
                        if (s_status != "OK")
                        {//ERROR
                            throw new DatabaseException(s_status);
                        }
                    }
                    // Only exactly one row loads the object. Zero or several rows leave the fields
                    // unchanged.
                    if (ds_object.Tables["brukersporringer"].Rows.Count == 1)
                    {
                        // The fields are assigned directly rather than through the properties, so
                        // the row is not rewritten. The list is parsed once at the end.
                        sql_tekst = ds_object.Tables["brukersporringer"].Rows[0]["sql_tekst"].ToString();
                        query_name = ds_object.Tables["brukersporringer"].Rows[0]["navn"].ToString();
                        try
                        {
                            // For a positive numeric id the localized navn_ column replaces navn.
                            // For id 0, or an id that does not convert, navn is kept and the
                            // conversion error is swallowed.
                            if (Convert.ToInt32(sobjectid) > 0)
                            {
                                query_name = ds_object.Tables["brukersporringer"].Rows[0]["navn_" + cStartData.LangSuffix].ToString();
                            }
                        }
                        catch
                        {
                        }
                        ObjectCategory = ds_object.Tables["brukersporringer"].Rows[0]["kategori"].ToString();
                        // ObjectName always comes from the localized column, whatever the id.
                        ObjectName = ds_object.Tables["brukersporringer"].Rows[0]["navn_" + cStartData.LangSuffix].ToString();
                        query_table = ds_object.Tables["brukersporringer"].Rows[0]["objtabell"].ToString();
                        ParentID = cFunctions.ObjectIdToInt(ds_object.Tables["brukersporringer"].Rows[0]["parent_objectid"]);
                        MakeQryListFromSQL();
                    }
                }
            }
            catch (DatabaseException e)
            {//ERROR
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
        }
        /// <summary>
        /// Save
        /// </summary>
        public override string Save()
        {//Save data
            string s_status = "OK";
            try
            {
                DataTable dt_homedir = ds_object.Tables["brukersporringer"];
                // Modified rows go first, then added, then deleted. Each step installs the
                // matching command on the connection before running it.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    cObjectConfig.Set_brukersporringer_UpdateCommand(activeconn);
                    s_status = activeconn.UpdateTable(dt_homedir);
                    if (s_status != "OK")
                    {//ERROR
                        // The first failing step throws, the later steps are skipped, and its
                        // message is returned. "OK" comes back when nothing failed or nothing was
                        // pending.
                        throw new DatabaseException(s_status);
                    }
                }
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    cObjectConfig.Set_brukersporringer_InsertCommand(activeconn);
                    s_status = activeconn.InsertIntoTable(dt_homedir);
                    if (s_status != "OK")
                    {//ERROR
                        throw new DatabaseException(s_status);
                    }
                }
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    cObjectConfig.Set_brukersporringer_DeleteCommand(activeconn);
                    s_status = activeconn.DeleteFromTable(dt_homedir);
                    if (s_status != "OK")
                    {//ERROR
                        throw new DatabaseException(s_status);
                    }
                }
            }
            catch (DatabaseException e)
            {//ERROR
                s_status = e.DatabaseMessage;
            }
            catch (Exception ex)
            {//ERROR
                s_status = ex.Message;
            }
            return s_status;
        }
        /// <summary>
        /// Hent bruker spørringer basert på kategori
        /// </summary>
        /// <param name="s_cat"></param>
        public void GetUserQueries(string s_cat)
        {
            // Loads every query in the category without narrowing to one index and without loading
            // any text.
            GetUserQueries(s_cat, null);
        }
        /// <summary>
        /// Hent bruker spørringer basert på kategori
        /// </summary>
        /// <param name="s_cat"></param>
        public void GetUserQueries(string s_cat, string s_ind)
        {
            string s_status = "OK";
            try
            {
                if (ds_object == null)
                {
                    ds_object = new DataSet();
                }

                string s_sql;
                if (s_ind != null)
                {
                    // Convert.ToInt32 throws on non-numeric text, and ExceptionHandling reports
                    // it, so only a number reaches the SQL. The query returns the user's own rows
                    // and the shared '%' rows, ordered by navn.
                    string s_indeks = Convert.ToInt32(s_ind).ToString();
                    s_sql = "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, parent_objectid, sql_tekst, objvariant, objtabell, vistoolbar from brukersporringer where (upper(brukerid) = '" + cStartData.JTUser.ToUpper() + "' or brukerid = '%') and kategori = '" + QuoteValue(s_cat) + "' and indeks = " + s_indeks + " order by navn";
                }
                else
                {
                    s_sql = "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, parent_objectid, sql_tekst, objvariant, objtabell, vistoolbar from brukersporringer where (upper(brukerid) = '" + cStartData.JTUser.ToUpper() + "' or brukerid = '%') and kategori = '" + QuoteValue(s_cat) + "' order by navn";
                }

                s_status = activeconn.GetDataSet(ds_object, "brukersporringer", s_sql);
                if (s_status != "OK")
                {//ERROR
                    throw new DatabaseException(s_status);
                }
                else
                {
                    if (ds_object.Tables["brukersporringer"].Rows.Count > 0 && s_ind != null)
                    {
                        // This runs only when an index is given and loads the first row through
                        // SQLText, so QryList is parsed too. Tables[0] is taken to be the
                        // brukersporringer table.
                        SQLText = ds_object.Tables[0].Rows[0]["sql_tekst"].ToString();
                    }
                }
            }
            catch (DatabaseException e)
            {//ERROR
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
        }
        /// <summary>
        /// Display query in toolbar
        /// </summary>
        public void ViewInToolbar(string s_param)
        {
            if (ds_object.Tables["brukersporringer"].Rows.Count > 0)
            {
                // Only the first row changes, and Save's status is discarded, so a failed write is
                // not reported here.
                ds_object.Tables["brukersporringer"].Rows[0]["vistoolbar"] = s_param;
                Save();
            }
        }
        /// <summary>
        /// Remove query from toolbar
        /// </summary>
        public void RemoveFromToolbar()
        {
            if (ds_object.Tables["brukersporringer"].Rows.Count > 0)
            {
                // Clears the flag on the first row and saves at once, just as ViewInToolbar does.
                ds_object.Tables["brukersporringer"].Rows[0]["vistoolbar"] = "";
                Save();
            }
        }
        /// <summary>
        /// Get menu structure - tabsheet views
        /// </summary>
        /// <param name="s_gridname"></param>
        public void GetGridViewSetup(string s_gridname, bool b_std)
        {
            try
            {
                string s_status;
                string s_user = cStartData.JTUser.ToUpper();
                // Only the current user's own rows are read, with no fallback. Results stay in
                // ds_object for the caller to read.
                string s_sql = this.objconfig.sel_brukersporringer + " where brukerid = '" + s_user + "' and kategori = 'GRIDVIEW' and objvariant = '" + QuoteValue(s_gridname) + "'";
                if (b_std)
                {
                    // With b_std set, only rows whose parent_category is STD are included.
                    s_sql += " and parent_category = 'STD'";
                }
                s_status = activeconn.GetDataSet(ds_object, "brukersporringer", s_sql + " order by navn");
                if (s_status != "OK")
                {//ERROR
                    throw new DatabaseException(s_status);
                }
            }
            catch (DatabaseException e)
            {//ERROR
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }

        }
        /// <summary>
        /// Get menu structure -- toolbars
        /// </summary>
        public void GetToolbarSetup()
        {
            try
            {
                string s_status;
                string s_user = cStartData.JTUser.ToUpper();
                // Reads the current user's rows whose category and variant are both TOOLBAR.
                string s_sql = this.objconfig.sel_brukersporringer + " where brukerid = '" + s_user + "' and kategori = 'TOOLBAR' and objvariant = 'TOOLBAR'";
                s_status = activeconn.GetDataSet(ds_object, "brukersporringer", s_sql + " order by navn");
                if (s_status != "OK")
                {//ERROR
                    throw new DatabaseException(s_status);
                }
            }
            catch (DatabaseException e)
            {//ERROR
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
        }
        /// <summary>
        /// Slett brukersporring fra databasen
        /// </summary>
        public void DeleteFromDatabase()
        {
            // Works only with exactly one loaded row. Deleting a row that was never saved removes
            // it from the table at once, so Save then has nothing to delete in the database.
            if (ds_object.Tables["brukersporringer"].Rows.Count == 1)
            {
                ds_object.Tables["brukersporringer"].Rows[0].Delete();
                this.Save();
            }
        }
        /// <summary>
        /// Sett dataset
        /// </summary>
        /// <param name="ds"></param>
        public void SetDataSet(DataSet ds)
        {
            // The caller's dataset becomes this object's dataset, not a copy. Running the setters
            // rebuilds qrylist, and with exactly one row they write the same values back into it.
            ds_object = ds;
            if (ds_object.Tables["brukersporringer"].Rows.Count > 0)
            {
                SQLText = ds_object.Tables["brukersporringer"].Rows[0]["sql_tekst"].ToString();
                QueryName = ds_object.Tables["brukersporringer"].Rows[0]["navn"].ToString();
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Initialiser verdier
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_code"></param>
        public cUserQuery(DatabaseHandler conn, string s_code)
            : this(conn)
        {
            // Replaces the config already created by the base constructor.
            objconfig = new cObjectConfig();
            GetData(s_code);
            // The first row is parsed even when GetData loaded nothing because several rows
            // matched. In that case QryList reflects the first row while the other fields stay
            // unloaded. With one row the parse simply repeats.
            if (ds_object.Tables["brukersporringer"].Rows.Count > 0)
            {
                SQLText = ds_object.Tables["brukersporringer"].Rows[0]["sql_tekst"].ToString();
            }
        }
        /// <summary>
        /// Initialiser verdier
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_code"></param>
        public cUserQuery(DatabaseHandler conn, string s_code, string s_userid)
            : this(conn, s_code, s_userid, false)
        {
        }
        /// <summary>
        /// Initialiser verdier
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_code"></param>
        public cUserQuery(DatabaseHandler conn, string s_code, string s_userid, bool b_onlythisuser)
            : this(conn)
        {
            objconfig = new cObjectConfig();
            // There is no SQLText step after loading, so QryList is parsed only when GetData found
            // exactly one row.
            GetData(s_code, s_userid, b_onlythisuser);
        }
        /// <summary>
        /// Initialiser dataadapters
        /// </summary>
        public cUserQuery(DatabaseHandler conn)
        {
            // Setup shared by every constructor. If schema creation throws, ds_object is null
            // afterwards.
            activeconn = conn;
            ds_object = new DataSet();
            cUserQuery.CreateUsrQryDataSet(ref ds_object);
            objconfig = new cObjectConfig();
            s_objecttablename = "brukersporringer";
        }
        #endregion

        /// <summary>
        /// Hent brukersporringer knyttet til objektet som åpnes
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="objectdata"></param>
        /// <param name="jtnode"></param>
        public static void UserQueries(DatabaseHandler conn, ref DataSet objectdata, cNodeType jtnode)
        {
            string s_status = "OK";
            try
            {
                // Node codes that are not whole numbers return without touching objectdata. The
                // code is spliced unquoted into the parent_objectid comparison only after this
                // check.
                if (cFunctions.IsIntegerNumber(jtnode.NodeCode))
                {
                    // A row is visible when it is the user's own or a shared '%' row; or its
                    // avdeling is one of the user's job categories in t122bruk_a; or the user has
                    // the '%' job category and avdeling is set; or avdeling is '%'. All of these
                    // are limited to children of this node, with parent_objectid nonzero.
                    string s_sql = "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, parent_objectid, objvariant, sql_tekst, objtabell from brukersporringer where ((upper(brukerid) = '" + cStartData.JTUser.ToUpper() + "' or brukerid = '%') or (avdeling is not null and(avdeling in (select a1.jobbkat_k from t122bruk_a a1 where a1.brukerid = '" + cStartData.JTUser.ToUpper() + "') or exists (select a2.jobbkat_k from t122bruk_a a2 where a2.brukerid = '" + cStartData.JTUser.ToUpper() + "' and a2.jobbkat_k = '%'))) or avdeling = '%') and (parent_objectid <> 0 and parent_objectid = " + jtnode.NodeCode + ") order by navn";
                    s_status = conn.GetDataSet(objectdata, "brukersporringer", s_sql);
                    if (s_status != "OK")
                    {//ERROR
                        throw new DatabaseException(s_status);
                    }
                }
            }
            catch (DatabaseException e)
            {//ERROR
                FDVUserMessage.cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                FDVUserMessage.cUserMessage.ExceptionHandling(e);
            }
        }

        /// <summary>
        /// Legg detaljer til detaljdataset
        /// </summary>
        /// <param name="ds_usr"></param>
        public static void AddFieldsTable(ref DataSet ds_usr)
        {
            // Creates the table only once, so repeated calls are harmless. The columns indeks,
            // brukerid and kategori link each detail row to its query row.
            if (!ds_usr.Tables.Contains("fields"))
            {//Sjekk kolonner finnes
                DataTable dt_fields = new DataTable("fields");
                dt_fields.Columns.Add("indeks", typeof(Int32));
                dt_fields.Columns.Add("brukerid", typeof(string));
                dt_fields.Columns.Add("kategori", typeof(string));
                dt_fields.Columns.Add("tablename", typeof(string));
                dt_fields.Columns.Add("fieldname", typeof(string));
                dt_fields.Columns.Add("fieldtype", typeof(string));
                dt_fields.Columns.Add("fieldvalue", typeof(string));

                ds_usr.Tables.Add(dt_fields);
            }
        }

        /// <summary>
        /// Lag detaljtabell for query_sql 
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="ds_usr"></param>
        public static void MakeDetailTableForSQLField(DatabaseHandler conn, ref DataSet ds_usr)
        {
            if (ds_usr.Tables.Contains("brukersporringer"))
            {
                foreach (DataRow dr_curr in ds_usr.Tables["brukersporringer"].Rows)
                {
                    // This is called inside the loop, so with no query rows the "fields" table is
                    // never created.
                    AddFieldsTable(ref ds_usr);
                    // The query is reloaded from the database by indeks through the constructor.
                    // That uses the current user with the profile and '%' fallback, not dr_curr's
                    // brukerid or its sql_tekst.
                    cUserQuery cq = new cUserQuery(conn, dr_curr["indeks"].ToString());
                    //Finnes det parameterfelt??
                    if (cq.QryList != null && cq.QryList.Count > 0)
                    {//Det finnes parameterfelt
                        for (int i = 0; i < cq.QryList.Count; i++)
                        {//Legg de som detaljradseter i dataset
                            DataRow dr_new = ds_usr.Tables["fields"].NewRow();
                            dr_new["indeks"] = dr_curr["indeks"];
                            dr_new["brukerid"] = dr_curr["brukerid"];
                            dr_new["kategori"] = dr_curr["kategori"];
                            dr_new["tablename"] = ((PanQuery)cq.QryList[i]).tablename;
                            dr_new["fieldname"] = ((PanQuery)cq.QryList[i]).fieldname;
                            dr_new["fieldtype"] = ((PanQuery)cq.QryList[i]).fieldtype;
                            dr_new["fieldvalue"] = ((PanQuery)cq.QryList[i]).fieldvalue;
                            ds_usr.Tables["fields"].Rows.Add(dr_new);
                        }
                    }
                }
                // Marks every row in every table Unchanged. That gives
                // UpdateSQLFieldFromDetailTable a baseline in which later edits show as Modified,
                // Added or Deleted; any changes pending on the query rows are accepted as well.
                ds_usr.AcceptChanges();
            }
        }
        
        /// <summary>
        /// Oppdater sql_tekst basert på detaljtabellen
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="ds_usr"></param>
        public static void UpdateSQLFieldFromDetailTable(DatabaseHandler conn, ref DataSet ds_usr)
        {
            if (ds_usr.Tables.Contains("brukersporringer") && ds_usr.Tables.Contains("fields"))
            {
                foreach (DataRow dr in ds_usr.Tables["brukersporringer"].Rows)
                {
                    string s = "";
                    bool b_upd = false;
                    // A deleted query has no text to rebuild, and its values cannot be read.
                    if (dr.RowState == DataRowState.Deleted) continue;
                    // A throwaway object used only to parse the old text. Its own table has no
                    // rows, so the SQLText setter writes into nothing.
                    cUserQuery cq_old = new cUserQuery(conn);
                    cq_old.SQLText = dr["sql_tekst"].ToString();
                    // Counts matching detail rows in table order, deleted ones included, so each
                    // row's position lines up with the old parameter at the same place. This
                    // relies on the order in which MakeDetailTableForSQLField added them.
                    int i_param = 0;
                    foreach (DataRow dr2 in ds_usr.Tables["fields"].Rows)
                    {
                        if (dr2.RowState == DataRowState.Deleted)
                        {
                            // A deleted row can be read only through its Original version. The
                            // deletion counts as a change and advances the position. Example: for
                            // old [A,B,C] with B deleted, C still takes old[2]'s validation data.
                            if (dr2["indeks", DataRowVersion.Original].ToString() == dr["indeks"].ToString() && dr2["brukerid", DataRowVersion.Original].ToString() == dr["brukerid"].ToString()
                                && dr2["kategori", DataRowVersion.Original].ToString() == dr["kategori"].ToString())
                            {
                                b_upd = true;
                                i_param++;
                            }
                            continue;
                        }
                        if (dr2["indeks"].ToString() == dr["indeks"].ToString() && dr2["brukerid"].ToString() == dr["brukerid"].ToString()
                            && dr2["kategori"].ToString() == dr["kategori"].ToString())
                        {
                            if (s.Length > 0)
                            {
                                s += ",";
                            }
                            s += "[" + dr2["tablename"].ToString() + ";" + dr2["fieldname"].ToString() + ";" +
                                dr2["fieldtype"].ToString() + ";" + dr2["fieldvalue"].ToString();
                            // Rows beyond the old parameter count, such as added ones, get only
                            // the four fields. When parsed they default to TEKST with the
                            // remaining fields empty.
                            if (i_param < cq_old.QryList.Count)
                            {//Behold valideringsdata, modul og ledetekst
                                PanQuery pq_old = (PanQuery)cq_old.QryList[i_param];
                                s += ";" + pq_old.validatetype + ";" + pq_old.validatesql + ";" + pq_old.smodule + ";" + pq_old.fieldtext;
                            }
                            s += "]";
                            i_param++;
                            // Added or modified detail rows mark the query for rewriting;
                            // unchanged ones do not.
                            if (dr2.RowState != DataRowState.Unchanged)
                            {
                                b_upd = true;
                            }
                        }
                    }
                    // The text is rewritten only when something changed and at least one parameter
                    // is left. If every detail row of the query was deleted, s is empty and
                    // sql_tekst stays as it was.
                    if (s.Length > 0 & b_upd)
                    {//Det finnes parametre - oppdater sql_tekst
                        dr["sql_tekst"] = s;
                        dr.EndEdit();
                    }
                }
            }
        }
    }
    #endregion
}
