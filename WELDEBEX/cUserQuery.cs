/*
 * Manages the saved-query rows of a brukersporringer table: it loads them, edits them and writes
 * them back. Each row's sql_tekst column holds bracketed, semicolon-separated entries, and each
 * entry is parsed into a PanQuery. The DataSet-only constructor builds an empty table schema, and
 * the other constructors, GetData or GetUserQueries then fill ds_object from the database. The
 * SQLText and QryList setters keep the text and the parsed list in step and copy the result into
 * the row when exactly one row is loaded. Save sends modified, added and deleted rows through
 * commands set on the connection. Static helpers spread entries into a separate "fields" table and
 * rebuild sql_tekst from that table after edits.
 */
using System;
using System.Collections;

using System.Data;

using JTLib;
using JTDBConn;
using JTUserMessage;

namespace WELDEBEX
{
    /// <summary>
    /// Uses ds_object, activeconn, sobjectid and the object properties inherited from cObject.
    /// Nearly every member indexes ds_object.Tables["brukersporringer"] directly, so it relies on
    /// that table being present.
    /// </summary>
    public class cUserQuery : cObject
    {
        /// <summary>
        /// Parsed entries of sql_tekst, one PanQuery each. MakeQryListFromSQL clears and refills
        /// this same ArrayList rather than replacing it, so a list read from QryList earlier
        /// changes when SQLText is set later.
        /// </summary>
        ArrayList qrylist;
        string sql_tekst;
        string query_name;
        /// <summary>
        /// Filled only by GetData from the objtabell column; it stays null for objects that never
        /// went through GetData.
        /// </summary>
        string query_table;

        /// <summary>
        /// Supplies sel_brukersporringer, the select prefix to which GetData, GetGridViewSetup and
        /// GetToolbarSetup append their own where clauses.
        /// </summary>
        cObjectConfig objconfig;

        public bool QueryFound
        {
            get
            {
                // Only the text of ObjectCategory is compared, so a null category still counts as
                // found; only the literal string "NULL" makes this false.
                if ((ds_object.Tables["brukersporringer"].Rows.Count > 0) && (ObjectCategory != "NULL"))
                    return true;
                else
                    return false;
            }
        }
        public string QueryName
        {
            get { return query_name; }
            set 
            {
                query_name = value;

                // The row is changed only when exactly one row is loaded; with none or several,
                // only the field is set.
                if (ds_object.Tables["brukersporringer"].Rows.Count == 1)
                {
                    ds_object.Tables["brukersporringer"].Rows[0]["navn"] = query_name;
                    // A positive index's name is read from the user's language (GetData, cNodeType).
                    ds_object.Tables["brukersporringer"].Rows[0]["navn_" + cStartData.LangSuffix] = query_name;
                }
            }
        }
        public string SQLText
        {
            get { return sql_tekst; }
            set 
            { 
                sql_tekst = value;
                // The text goes into the row under the same one-row rule as QueryName.
                if (ds_object.Tables["brukersporringer"].Rows.Count == 1)
                    ds_object.Tables["brukersporringer"].Rows[0]["sql_tekst"] = sql_tekst;

                // Reparsing here means QryList always reflects the latest text after this setter.
                MakeQryListFromSQL();
            }
        }

        public ArrayList QryList
        {
            get { return qrylist; }
            set 
            { 
                qrylist = value;
                // The text is rebuilt only when the list is assigned; later edits to the PanQuery
                // objects inside it are not serialized until QryList is assigned again.
                MakeSQLFromQryList();
            }
        }

        public string QueryTable
        {
            get { return query_table; }
        }

        /// <summary>
        /// Doubles each apostrophe so the value can sit inside a single-quoted SQL literal, e.g.
        /// it's becomes it''s. Null stays null and concatenates as empty text.
        /// </summary>
        static string QuoteSafe(string s_value)
        {
            return s_value == null ? null : s_value.Replace("'", "''");
        }

        /// <summary>
        /// Serializes every entry with all eight fields, e.g. two entries give
        /// "[T;F;S;V;VT;VS;M;X],[T2;F2;S2;V2;VT2;VS2;M2;X2]". Null fields concatenate as empty
        /// text.
        /// </summary>
        void MakeSQLFromQryList()
        {
            string s_sqltekst = "";

            // qrylist must not be null here, since only the SQLText path creates it.
            for (int i = 0; i < qrylist.Count; i++)
            {
                PanQuery pq = (PanQuery)qrylist[i];
                s_sqltekst = s_sqltekst + "[" + pq.tablename + ";" + 
                                                pq.fieldname + ";" + 
                                                pq.fieldtype + ";" + 
                                                pq.fieldvalue + ";" + 
                                                pq.validatetype + ";" + 
                                                pq.validatesql + ";" +
                                                pq.smodule + ";" +
                                                pq.fieldtext + "],";
            }

            sql_tekst = s_sqltekst;
            // Drops the trailing comma after the last entry; an empty list leaves sql_tekst as "".
            if (sql_tekst.Length > 0)
                sql_tekst = sql_tekst.Substring(0, sql_tekst.Length - 1);

            // The null check covers calls made before ds_object is set. The row is then updated
            // under the same one-row rule as the setters.
            if ((ds_object != null) && (ds_object.Tables["brukersporringer"].Rows.Count == 1))
            {
                ds_object.Tables["brukersporringer"].Rows[0]["sql_tekst"] = sql_tekst;
            }
        }

        /// <summary>
        /// Parses sql_tekst back into PanQuery entries. Entries are accepted with four, six, seven
        /// or eight fields, and missing trailing fields are filled in.
        /// </summary>
        void MakeQryListFromSQL()
        {
            // Reuses the existing list so that every holder of the QryList reference sees the new
            // entries.
            if (qrylist == null)
                qrylist = new ArrayList();
            else
                qrylist.Clear();

            int iStart = 0, iStop = 0, iCurrent = 0;

            if (sql_tekst != null && sql_tekst.Length > 0)
            {
                while (iCurrent > -1)
                {
                    //fin posisjon for [ og ]
                    iStart = sql_tekst.IndexOf("[", iCurrent);
                    // Only the closing bracket ends the loop: a "]" at position 0, or none at all,
                    // stops parsing.
                    iStop = sql_tekst.IndexOf("]", iCurrent);
                    if (iStop > 0)
                    {
                        // Skips the "]" and the comma after it. For "[T;F;S;V],[..." iStop is 8,
                        // so the next search starts at 10, the second "[". Past the end of the
                        // text, the loop stops.
                        iCurrent = iStop + 2;
                        if (iCurrent > sql_tekst.Length)
                            iCurrent = -1;

                        PanQuery pq = new PanQuery();
                        // Moves past the "[" so the first field starts at its first character.
                        iStart++;
                        int iPos = sql_tekst.IndexOf(";", iStart);
                        // The first three fields are cut without checking against iStop, so each
                        // entry needs at least three semicolons of its own.
                        pq.tablename = sql_tekst.Substring(iStart, iPos - iStart);
                        
                        iStart = iPos + 1;
                        iPos = sql_tekst.IndexOf(";", iStart);
                        pq.fieldname = sql_tekst.Substring(iStart, iPos - iStart);

                        iStart = iPos + 1;
                        iPos = sql_tekst.IndexOf(";", iStart);
                        pq.fieldtype = sql_tekst.Substring(iStart, iPos - iStart);

                        iStart = iPos + 1;
                        iPos = sql_tekst.IndexOf(";", iStart);
                        // If the next semicolon lies past this entry's "]", it belongs to the next
                        // entry. The fourth field then runs up to the "]", as with "V" in
                        // "[T;F;S;V],[T2;...", and the later fields are emptied. fieldtext is not
                        // set on this path.
                        if ((iPos > iStop) || (iPos == -1))
                        {
                            pq.fieldvalue = sql_tekst.Substring(iStart, iStop - iStart);
                            pq.validatetype = "";
                            pq.validatesql = "";
                            pq.smodule = "";
                        }
                        else
                        {
                            pq.fieldvalue = sql_tekst.Substring(iStart, iPos - iStart);

                            iStart = iPos + 1;
                            iPos = sql_tekst.IndexOf(";", iStart);
                            // validatetype is cut without the iStop check, which is why a
                            // five-field entry is not one of the accepted shapes.
                            pq.validatetype = sql_tekst.Substring(iStart, iPos - iStart);

                            iStart = iPos + 1;
                            iPos = sql_tekst.IndexOf(";", iStart);
                            // A six-field entry ends here: validatesql runs to the "]" and smodule
                            // is emptied. fieldtext is not set on this path.
                            if ((iPos > iStop) || (iPos == -1))
                            {
                                pq.validatesql = sql_tekst.Substring(iStart, iStop - iStart);
                                pq.smodule = "";
                            }
                            else
                            {
                                pq.validatesql = sql_tekst.Substring(iStart, iPos - iStart);

                                iStart = iPos + 1;
                                iPos = sql_tekst.IndexOf(";", iStart);
                                // A seven-field entry ends here with an empty fieldtext.
                                if ((iPos > iStop) || (iPos == -1))
                                {
                                    pq.smodule = sql_tekst.Substring(iStart, iStop - iStart);
                                    pq.fieldtext = "";
                                }
                                else
                                {
                                    pq.smodule = sql_tekst.Substring(iStart, iPos - iStart);

                                    iStart = iPos + 1;
                                    iPos = sql_tekst.IndexOf(";", iStart);
                                    // In an eight-field entry fieldtext runs to the "]". If more
                                    // semicolons follow inside the entry, it stops at the next one
                                    // and the rest is ignored.
                                    if ((iPos > iStop) || (iPos == -1))
                                    {
                                        pq.fieldtext = sql_tekst.Substring(iStart, iStop - iStart);
                                    }
                                    else
                                    {
                                        pq.fieldtext = sql_tekst.Substring(iStart, iPos - iStart);
                                    }                                    
                                }                                
                            }
                        }

                        // For language-dependent entries, fieldvalue holds tagged texts, and only
                        // the text for the current LangSuffix is kept.
                        if (pq.fieldtype == "LANG_DEP") 
                        {
                            int iListPos = pq.fieldvalue.IndexOf("{" + cStartData.LangSuffix + "}");
                            if (iListPos > -1)
                            {
                                // The text is taken from five characters past the tag's start up
                                // to the next apostrophe. With suffix "no", "{no}'abc'{en}'xyz'"
                                // gives abc. If the tag is missing or the text is empty, the whole
                                // value is kept.
                                int iSubPos = pq.fieldvalue.IndexOf("'", iListPos + 5);
                                if (iSubPos > (iListPos + 5))
                                {
                                    pq.fieldvalue = pq.fieldvalue.Substring(iListPos + 5, iSubPos - (iListPos + 5)); 
                                }
                            }
                        }
                        
                        // Entries without a validation type, including every four-field entry, get
                        // "TEKST".
                        if ((pq.validatetype == null) || (pq.validatetype.Length == 0))
                            pq.validatetype = "TEKST";

                        qrylist.Add(pq);
                    }
                    else
                        iCurrent = -1;
                }

            }
        }

        /// <summary>
        /// Returns "OK" when the current user has no query of this category with this exact name,
        /// "Exists" when one is found, or the error message if the lookup fails.
        /// </summary>
        public string CheckName(string s_name)
        {
            string sReturn = "OK";

            try
            {
                DataSet dsTest = new DataSet();
                // The user id is compared case-insensitively through upper(); category and name
                // must match exactly.
                sReturn = activeconn.GetDataSet(ref dsTest, "brukersporringer", "select brukerid, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id "
                                                              + "from brukersporringer where upper(brukerid) = '" + QuoteSafe(cStartData.JTUser.ToUpper()) + "' and kategori = '" + QuoteSafe(ObjectCategory)
                                                              + "' and navn = '" + QuoteSafe(s_name) + "'");
                if (sReturn != "OK")
                    throw new cDBException(sReturn);

                if (dsTest.Tables["brukersporringer"].Rows.Count > 0)
                    sReturn = "Exists";
            }
            catch (cDBException ex)
            {
                sReturn = ex.JTMessage;
            }
            catch (Exception e)
            {
                sReturn = e.Message;
            }

            return sReturn;
        }

        /// <summary>
        /// Builds the empty schema that the constructor, NewObject and the row-level setters rely
        /// on.
        /// </summary>
        public static void CreateUsrQryDataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dtTable = new DataTable("brukersporringer");
                
                // Database fields
                dtTable.Columns.Add(new DataColumn("brukerid", typeof(string)));
                dtTable.Columns.Add(new DataColumn("indeks", typeof(int)));
                dtTable.Columns.Add(new DataColumn("kategori", typeof(string)));
                dtTable.Columns.Add(new DataColumn("navn", typeof(string)));
                dtTable.Columns.Add(new DataColumn("xml_id", typeof(int)));
                dtTable.Columns.Add(new DataColumn("parent_objectid", typeof(int)));
                dtTable.Columns.Add(new DataColumn("sql_tekst", typeof(string)));
                dtTable.Columns.Add(new DataColumn("objvariant", typeof(string)));
                dtTable.Columns.Add(new DataColumn("objtabell", typeof(string)));
                dtTable.Columns.Add(new DataColumn("avdeling", typeof(string)));
                dtTable.Columns.Add(new DataColumn("parent_category", typeof(string)));
                dtTable.Columns.Add(new DataColumn("vistoolbar", typeof(string)));
                dtTable.Columns.Add(new DataColumn("standard", typeof(string)));
                dtTable.Columns.Add(new DataColumn("apptype", typeof(string)));

                // Translatable fields
                dtTable.Columns.Add(new DataColumn("navn_no", typeof(string)));
                dtTable.Columns.Add(new DataColumn("navn_en", typeof(string)));
                dtTable.Columns.Add(new DataColumn("navn_se", typeof(string)));
                dtTable.Columns.Add(new DataColumn("navn_de", typeof(string)));
                dtTable.Columns.Add(new DataColumn("navn_es", typeof(string)));
                dtTable.Columns.Add(new DataColumn("navn_fr", typeof(string)));
                dtTable.Columns.Add(new DataColumn("tooltip_no", typeof(string)));
                dtTable.Columns.Add(new DataColumn("tooltip_en", typeof(string)));
                dtTable.Columns.Add(new DataColumn("tooltip_se", typeof(string)));
                dtTable.Columns.Add(new DataColumn("tooltip_de", typeof(string)));
                dtTable.Columns.Add(new DataColumn("tooltip_es", typeof(string)));
                dtTable.Columns.Add(new DataColumn("tooltip_fr", typeof(string)));
                
                ds_object.Tables.Add(dtTable);
            }
            catch (Exception)
            {
                // On failure the caller's reference becomes null. For example, Tables.Add throws
                // if the set already holds a brukersporringer table. GetUserQueries checks for
                // this null set.
                ds_object = null;
            }
        }

        /// <summary>
        /// Appends a new row in the Added state, so the next Save inserts it. Name and text come
        /// from the current query_name and sql_tekst.
        /// </summary>
        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            string sReturn = "OK";
            int iLeft = 0;
            try
            {
                // NextObjectId returns a fresh number in iLeft, and it becomes the row's indeks.
                sReturn = activeconn.NextObjectId(ref iLeft);
                if (sReturn != "OK")
                    throw new cDBException(sReturn);

                DataTable dt = ds_object.Tables["brukersporringer"];

                DataRow dr = dt.NewRow();
                dr["brukerid"] = cStartData.JTUser;
                dr["apptype"] = cStartData.JTAppType;
                dr["indeks"] = iLeft;
                dr["kategori"] = scat;
                dr["navn"] = query_name;
                dr["xml_id"] = 0;
                // The parent string is stored in an int column, and ADO.NET converts it. A
                // non-numeric parent throws, is shown by the generic catch, and no row is added.
                dr["parent_objectid"] = sParent;
                dr["sql_tekst"] = sql_tekst;
                dr["objvariant"] = ObjectVariant;
                dr["objtabell"] = "";
                dt.Rows.Add(dr);
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        public override void GetData(string s_nodecode)
        {
            GetData(s_nodecode, null, false);
        }

        /// <summary>
        /// Finds the query with this index by falling back from the user to the user's profile and
        /// then to the shared '%' owner. The first step that returns rows stops the search.
        /// </summary>
        public void GetData(string s_nodecode, string s_userid, bool b_onlythisuser)
        {
            try
            {
                string sReturn = "OK";
                try
                {
                    sobjectid = s_nodecode;

                    string s_userkode = cStartData.JTUser.ToUpper();

                    // An explicit user id is used exactly as passed and is not upper-cased like
                    // the default user.
                    if (s_userid != null && s_userid.Length > 0)
                        s_userkode = s_userid;

                    string s_nkode_int = "0";

                    // A non-integer node code searches for indeks 0. The conversion also
                    // normalizes the number, e.g. "007" becomes 7.
                    try { if (cFunctions.IsIntegerNumber(sobjectid)) s_nkode_int = Convert.ToInt32(sobjectid).ToString(); }
                    catch { s_nkode_int = "0"; }

                    sReturn = activeconn.GetDataSet(ref ds_object, "brukersporringer", objconfig.sel_brukersporringer +
                                                                                        " where brukerid = '" + QuoteSafe(s_userkode) + "' and indeks = " + s_nkode_int);
                    if (sReturn != "OK")
                        throw new cDBException(sReturn);

                    // The profile step runs only when no explicit user was given and
                    // b_onlythisuser is false.
                    if (ds_object.Tables["brukersporringer"].Rows.Count == 0 && ((s_userid == null || s_userid.Length == 0)) && 
                                                                                (!b_onlythisuser))
                    {
                        sReturn = activeconn.GetDataSet(ref ds_object, "brukersporringer", objconfig.sel_brukersporringer +
                                                                                            " where brukerid = '" + QuoteSafe(cStartData.UserProfile().ToUpper()) + "' and indeks = " + s_nkode_int);
                        if (sReturn != "OK")
                            throw new cDBException(sReturn);
                    }

                    // The '%' step runs whenever b_onlythisuser is false, even with an explicit
                    // user. For example, user U1 and code "12" try U1 and then '%'.
                    if (ds_object.Tables["brukersporringer"].Rows.Count == 0 && (!b_onlythisuser))
                    {
                        sReturn = activeconn.GetDataSet(ref ds_object, "brukersporringer", objconfig.sel_brukersporringer +
                                                                                            " where brukerid = '%' and indeks = " + s_nkode_int);
                        if (sReturn != "OK")
                            throw new cDBException(sReturn);
                    }

                    // Object state is loaded only for exactly one row. With none or several, the
                    // fields keep their earlier values.
                    if (ds_object.Tables["brukersporringer"].Rows.Count == 1)
                    {
                        // Set directly instead of through SQLText, so the loaded row is not
                        // rewritten. The list is parsed at the end of this block.
                        sql_tekst = ds_object.Tables["brukersporringer"].Rows[0]["sql_tekst"].ToString();

                        query_name = ds_object.Tables["brukersporringer"].Rows[0]["navn"].ToString();
                        try
                        {
                            // A non-integer object id throws here and is swallowed, so query_name
                            // stays the navn value.
                            if (Convert.ToInt32(sobjectid) > 0)
                                query_name = ds_object.Tables["brukersporringer"].Rows[0]["navn_" + cStartData.LangSuffix].ToString();
                        }
                        catch { }

                        ObjectCategory = ds_object.Tables["brukersporringer"].Rows[0]["kategori"].ToString();
                        ObjectName = ds_object.Tables["brukersporringer"].Rows[0]["navn_" + cStartData.LangSuffix].ToString();
                        query_table = ds_object.Tables["brukersporringer"].Rows[0]["objtabell"].ToString();
                        ParentID = cFunctions.ObjectIdToInt(ds_object.Tables["brukersporringer"].Rows[0]["parent_objectid"]);
                        MakeQryListFromSQL();
                    }
                }
                catch (cDBException ex)
                {
                    cUserMessage.ShowMessage(ex.JTMessage);
                }
                catch (Exception e)
                {
                    cUserMessage.ExceptionHandling(e);
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Returns "OK" or the first error message. Modified rows are sent first, then added rows,
        /// then deleted rows.
        /// </summary>
        public override string Save()
        {
            string sReturn = "OK";
            try
            {
                DataTable dt = ds_object.Tables["brukersporringer"];

                // HasChanges looks at the whole DataSet, but only the brukersporringer table is
                // sent. Each kind of change gets its command set on the connection just before its
                // call.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    cObjectConfig.Set_brukersporringer_UpdateCommand(activeconn);
                    sReturn = activeconn.UpdateTable(ref dt);

                    // A failure jumps to the catch, so the remaining kinds of change are not sent.
                    if (sReturn != "OK")
                        throw new cDBException(sReturn);
                }

                if (ds_object.HasChanges(DataRowState.Added))
                {
                    cObjectConfig.Set_brukersporringer_InsertCommand(activeconn);
                    sReturn = activeconn.InsertIntoTable(ref dt);

                    if (sReturn != "OK")
                        throw new cDBException(sReturn);
                }

                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    cObjectConfig.Set_brukersporringer_DeleteCommand(activeconn);
                    sReturn = activeconn.DeleteFromTable(ref dt);

                    if (sReturn != "OK")
                        throw new cDBException(sReturn);
                }
            }
            catch (cDBException ex)
            {
                sReturn = ex.JTMessage;
            }
            catch (Exception e)
            {
                sReturn = e.Message;
            }
            return sReturn;

        }

        public void GetUserQueries(string s_cat)
        {
            GetUserQueries(s_cat, null);
        }

        /// <summary>
        /// Loads all queries of one category that belong to the current user or to '%', sorted by
        /// navn, or only the one with the given index.
        /// </summary>
        public void GetUserQueries(string s_cat, string s_ind)
        {
            string sReturn = "OK";

            try
            {
                // Recreates the set when CreateUsrQryDataSet left it null.
                if (ds_object == null)
                    ds_object = new DataSet();

                string sQuery;
                
                if (s_ind != null)
                {
                    // A non-integer index searches for indeks 0.
                    string s_ind_int = cFunctions.IsIntegerNumber(s_ind) ? s_ind : "0";
                    sQuery = "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, parent_objectid, sql_tekst, objvariant, objtabell, vistoolbar "
                                            + "from brukersporringer where (upper(brukerid) = '" + QuoteSafe(cStartData.JTUser.ToUpper()) + "' or brukerid = '%') and kategori = '" + QuoteSafe(s_cat) + "' and indeks = " + s_ind_int + " order by navn";
                }
                else
                {
                    sQuery = "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, parent_objectid, sql_tekst, objvariant, objtabell, vistoolbar "
                                            + "from brukersporringer where (upper(brukerid) = '" + QuoteSafe(cStartData.JTUser.ToUpper()) + "' or brukerid = '%') and kategori = '" + QuoteSafe(s_cat) + "' order by navn";
                }

                sReturn = activeconn.GetDataSet(ref ds_object, "brukersporringer", sQuery);
                if (sReturn != "OK")
                    throw new cDBException(sReturn);

                if (ds_object.Tables["brukersporringer"].Rows.Count > 0)
                {
                    // Only an index lookup loads the text, and it parses QryList from the first
                    // row. A category listing leaves QryList unchanged. The row is read from
                    // Tables[0], the first table in the set.
                    if (s_ind != null)
                        SQLText = ds_object.Tables[0].Rows[0]["sql_tekst"].ToString();
                }
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }

        }

        public void ViewInToolbar(string s_param)
        {
            if (ds_object.Tables["brukersporringer"].Rows.Count > 0)
            {
                // Changes the first row whatever the row count, then saves it as a modified row.
                ds_object.Tables["brukersporringer"].Rows[0]["vistoolbar"] = s_param;
                Save();
            }
        }

        public void RemoveFromToolbar()
        {
            if (ds_object.Tables["brukersporringer"].Rows.Count > 0)
            {
                // Clearing vistoolbar and saving follows the same first-row rule as ViewInToolbar.
                ds_object.Tables["brukersporringer"].Rows[0]["vistoolbar"] = "";
                Save();
            }
        }

        /// <summary>
        /// Loads the current user's GRIDVIEW rows for one grid, sorted by navn, into ds_object for
        /// the caller. b_std limits them to rows whose parent_category is 'STD'.
        /// </summary>
        public void GetGridViewSetup(string s_gridname, bool b_std)
        {
            try
            {
                string sReturn = "OK";
                try
                {
                    string s_userid = cStartData.JTUser.ToUpper();
                    // brukerid is compared as stored against the upper-cased user, unlike the
                    // upper() comparison in CheckName and GetUserQueries.
                    string sQuery = objconfig.sel_brukersporringer + " where brukerid = '" + QuoteSafe(s_userid) + "' and kategori = 'GRIDVIEW' and objvariant = '" + QuoteSafe(s_gridname) + "'";
                    if (b_std)
                        sQuery += " and parent_category = 'STD'";

                    sReturn = activeconn.GetDataSet(ref ds_object, "brukersporringer", sQuery + " order by navn");
                    if (sReturn != "OK")
                        throw new cDBException(sReturn);

                    if (ds_object.Tables["brukersporringer"].Rows.Count == 1)
                    {

                    }
                }
                catch (cDBException ex)
                {
                    cUserMessage.ShowMessage(ex.JTMessage);
                }
                catch (Exception e)
                {
                    cUserMessage.ExceptionHandling(e);
                }
            }
            finally
            {
            }
        }

        public void GetToolbarSetup()
        {
            try
            {
                string sReturn = "OK";
                try
                {
                    string s_userid = cStartData.JTUser.ToUpper();
                    // Loads the current user's rows whose category and variant are both TOOLBAR,
                    // with the same user-id comparison as GetGridViewSetup.
                    string sQuery = objconfig.sel_brukersporringer + " where brukerid = '" + QuoteSafe(s_userid) + "' and kategori = 'TOOLBAR' and objvariant = 'TOOLBAR'";
                    
                    sReturn = activeconn.GetDataSet(ref ds_object, "brukersporringer", sQuery + " order by navn");
                    if (sReturn != "OK")
                        throw new cDBException(sReturn);

                    if (ds_object.Tables["brukersporringer"].Rows.Count == 1)
                    {

                    }
                }
                catch (cDBException ex)
                {
                    cUserMessage.ShowMessage(ex.JTMessage);
                }
                catch (Exception e)
                {
                    cUserMessage.ExceptionHandling(e);
                }
            }
            finally
            {
            }
        }

        public void DeleteFromDatabase()
        {
            if (ds_object.Tables["brukersporringer"].Rows.Count == 1)
            {
                // Delete marks a loaded row as Deleted so the delete branch of Save removes it; a
                // row that was added and never saved is simply dropped from the table.
                ds_object.Tables["brukersporringer"].Rows[0].Delete();
                Save();
            }
        }

        /// <summary>
        /// Shares the caller's DataSet instead of copying it, so later changes through this object
        /// appear in the caller's set.
        /// </summary>
        public void SetDataSet(DataSet ds)
        {
            ds_object = ds;

            if (ds_object.Tables["brukersporringer"].Rows.Count > 0)
            {
                // Goes through the setters, so QryList is reparsed and, with exactly one row, the
                // values are written back into the row.
                SQLText = ds_object.Tables["brukersporringer"].Rows[0]["sql_tekst"].ToString();
                // With exactly one row, the QueryName setter also copies navn into the current
                // language's name column. A row with navn A and a language name B ends up with A
                // in both.
                QueryName = ds_object.Tables["brukersporringer"].Rows[0]["navn"].ToString();
            }
        }

        // The newer windows hold FDVSQL's version of this class: cObject's conversions make the
        // same-named class of the other version (this one's own fields have the same names there).
        public static implicit operator cUserQuery(FDVSQL.cUserQuery qry)
        {
            return (cUserQuery)(cObject)(FDVSQL.cObject)qry;
        }

        public static implicit operator FDVSQL.cUserQuery(cUserQuery qry)
        {
            return (FDVSQL.cUserQuery)(FDVSQL.cObject)(cObject)qry;
        }

        /// <summary>
        /// Loads the query by code through the full fallback search of GetData.
        /// </summary>
        public cUserQuery(cDBConn conn, string s_code): this(conn)
        {
            objconfig = new cObjectConfig();
            GetData(s_code);
            // Parses the text of the first loaded row again, even when GetData found several rows
            // and skipped its own parsing.
            if (ds_object.Tables["brukersporringer"].Rows.Count > 0)
                SQLText = ds_object.Tables["brukersporringer"].Rows[0]["sql_tekst"].ToString();
        }

        /// <summary>
        /// Passes false, so the '%' fallback still applies after the given user is tried.
        /// </summary>
        public cUserQuery(cDBConn conn, string s_code, string s_userid)
            : this(conn, s_code, s_userid, false)
        {
        }

        public cUserQuery(cDBConn conn, string s_code, string s_userid, bool b_onlythisuser): this(conn)
        {
            objconfig = new cObjectConfig();
            GetData(s_code, s_userid, b_onlythisuser);
        }

        /// <summary>
        /// Every other constructor starts here, so an object always has a connection and a DataSet
        /// holding the empty brukersporringer schema.
        /// </summary>
        public cUserQuery(cDBConn conn) 
        {
            activeconn = conn;
            ds_object = new DataSet();
            CreateUsrQryDataSet(ref ds_object);

            objconfig = new cObjectConfig();
            s_objecttablename = "brukersporringer";
        }

        /// <summary>
        /// Fills objectdata with the queries under one parent node that are visible to the current
        /// user.
        /// </summary>
        public static void UserQueries(cDBConn conn, ref DataSet objectdata, cNodeType jtnode)
        {
            string sReturn = "OK";
            try
            {
                // The node code goes into the SQL as a bare number, so only integer codes run the
                // query; otherwise objectdata is left as it was.
                if (cFunctions.IsIntegerNumber(jtnode.NodeCode))
                {
                    // A row is visible if it belongs to the user or to '%', if its avdeling is one
                    // of the user's jobbkat_k values in t122bruk_a, or if the user has a '%'
                    // jobbkat_k there and avdeling is set. A parent_objectid of 0 never matches.
                    string sQuery = "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, "
                                    + "xml_id, parent_objectid, objvariant, sql_tekst, objtabell from brukersporringer "
                                    + "where ((upper(brukerid) = '" + QuoteSafe(cStartData.JTUser.ToUpper()) + "' or brukerid = '%') "
                                    + "or (avdeling is not null and(avdeling in (select a1.jobbkat_k from t122bruk_a a1 where a1.brukerid = '" + QuoteSafe(cStartData.JTUser.ToUpper()) + "') "
                                    + "or exists (select a2.jobbkat_k from t122bruk_a a2 where a2.brukerid = '" + QuoteSafe(cStartData.JTUser.ToUpper()) + "' and a2.jobbkat_k = '%'))) "
                                    + "or avdeling = '%') " // query is system wide
                                    + "and (parent_objectid <> 0 and parent_objectid = " + jtnode.NodeCode + ") order by navn";

                    sReturn = conn.GetDataSet(ref objectdata, "brukersporringer", sQuery);
                    if (sReturn != "OK")
                        throw new cDBException(sReturn);
                }
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
        }

        /// <summary>
        /// Adds the "fields" detail table once; later calls leave an existing table untouched.
        /// </summary>
        public static void AddFieldsTable(ref DataSet ds_usr)
        {
            if (!ds_usr.Tables.Contains("fields"))
            {
                DataTable dt = new DataTable("fields");
                dt.Columns.Add("indeks", typeof(int));
                dt.Columns.Add("brukerid", typeof(string));
                dt.Columns.Add("kategori", typeof(string));
                dt.Columns.Add("tablename", typeof(string));
                dt.Columns.Add("fieldname", typeof(string));
                dt.Columns.Add("fieldtype", typeof(string));
                dt.Columns.Add("fieldvalue", typeof(string));
                ds_usr.Tables.Add(dt);
            }
        }

        /// <summary>
        /// Spreads each query's entries into "fields" rows keyed by indeks, brukerid and kategori,
        /// in entry order. UpdateSQLFieldFromDetailTable relies on this order.
        /// </summary>
        public static void MakeDetailTableForSQLField(cDBConn conn, ref DataSet ds_usr)
        {
            if (ds_usr.Tables.Contains("brukersporringer"))
            {
                foreach (DataRow dr in ds_usr.Tables["brukersporringer"].Rows)
                {
                    // Called inside the loop, so a set with no query rows gets no fields table.
                    AddFieldsTable(ref ds_usr);
                    // Each entry list is reloaded by index through GetData's user, profile and '%'
                    // search, not through the row's own brukerid.
                    cUserQuery uq = new cUserQuery(conn, dr["indeks"].ToString());
                    if (uq.QryList != null && uq.QryList.Count > 0)
                    {
                        for (int i = 0; i < uq.QryList.Count; i++)
                        {
                            DataRow detail = ds_usr.Tables["fields"].NewRow();

                            detail["indeks"] = dr["indeks"];
                            detail["brukerid"] = dr["brukerid"];
                            detail["kategori"] = dr["kategori"];
                            detail["tablename"] = ((PanQuery)uq.QryList[i]).tablename;
                            detail["fieldname"] = ((PanQuery)uq.QryList[i]).fieldname;
                            detail["fieldtype"] = ((PanQuery)uq.QryList[i]).fieldtype;
                            detail["fieldvalue"] = ((PanQuery)uq.QryList[i]).fieldvalue;

                            ds_usr.Tables["fields"].Rows.Add(detail);
                        }
                    }
                }
                // Accepting all changes makes the new detail rows Unchanged, so later edits show
                // up as Modified, Added or Deleted. It also accepts any pending changes in
                // brukersporringer.
                ds_usr.AcceptChanges();
            }
        }

        /// <summary>
        /// Rebuilds each query's sql_tekst from its edited "fields" rows. It keeps the four
        /// trailing fields of each old entry by matching entry positions.
        /// </summary>
        public static void UpdateSQLFieldFromDetailTable(cDBConn conn, ref DataSet ds_usr)
        {
            if (ds_usr.Tables.Contains("brukersporringer") && ds_usr.Tables.Contains("fields"))
            {
                foreach (DataRow dr in ds_usr.Tables["brukersporringer"].Rows)
                {
                    string sTmpSql = "";
                    bool bChanged = false;
                    // A deleted query has no text to rebuild, and its values cannot be read.
                    if (dr.RowState == DataRowState.Deleted) continue;
                    // A fresh object has an empty table, so setting SQLText here only parses the
                    // old text without writing to any row.
                    cUserQuery cq_old = new cUserQuery(conn);
                    cq_old.SQLText = dr["sql_tekst"].ToString();
                    int i_param = 0;

                    foreach (DataRow d in ds_usr.Tables["fields"].Rows)
                    {
                        // A deleted row's current values cannot be read, so its key comes from the
                        // Original version. It still advances i_param so the surviving rows stay
                        // aligned with their old positions.
                        if (d.RowState == DataRowState.Deleted)
                        {
                            if (d["indeks", DataRowVersion.Original].ToString() == dr["indeks"].ToString() && d["brukerid", DataRowVersion.Original].ToString() == dr["brukerid"].ToString() && d["kategori", DataRowVersion.Original].ToString() == dr["kategori"].ToString())
                            {
                                bChanged = true;
                                i_param++;
                            }
                            continue;
                        }

                        // Rows are matched to the query by comparing indeks, brukerid and kategori
                        // as strings.
                        if (d["indeks"].ToString() == dr["indeks"].ToString() && d["brukerid"].ToString() == dr["brukerid"].ToString() && d["kategori"].ToString() == dr["kategori"].ToString())
                        {
                            if (sTmpSql.Length > 0)
                                sTmpSql += ",";

                            sTmpSql = sTmpSql + "[" + d["tablename"].ToString() + ";" + d["fieldname"].ToString() + ";" + d["fieldtype"].ToString() + ";" + d["fieldvalue"].ToString();
                            // For a row past the old entry count, such as a newly added one, only
                            // the four edited fields are written. Parsing it later gives
                            // validatetype "TEKST". For example, with old entries A, B and C,
                            // deleting B still gives C the trailing fields of old entry C.
                            if (i_param < cq_old.QryList.Count)
                            {
                                PanQuery pq_old = (PanQuery)cq_old.QryList[i_param];
                                sTmpSql += ";" + pq_old.validatetype + ";" + pq_old.validatesql + ";" + pq_old.smodule + ";" + pq_old.fieldtext;
                            }
                            sTmpSql += "]";
                            i_param++;

                            // An unchanged row alone does not trigger a rewrite; a modified, added
                            // or deleted row does.
                            if (d.RowState != DataRowState.Unchanged)
                                bChanged = true;
                        }
                    }

                    // The text is written only when something changed and at least one entry
                    // remains, so deleting every entry leaves sql_tekst as it was.
                    if (sTmpSql.Length > 0 && bChanged)
                    {
                        dr["sql_tekst"] = sTmpSql;
                        dr.EndEdit();
                    }
                }
            }
        }

    }
}
