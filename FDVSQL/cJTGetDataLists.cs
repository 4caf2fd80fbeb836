/* JTGetDataLists henter data for JobTeam, klassen er fjernet for å fins igjen på både klient og server
 * 
 * Henter data til JobTeam fra konfigurasjonstabellen
 */
using System;
using System.Data;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;
using CommonLibraries.DatabaseManager;
using FDVSQL.Objektklasser;

namespace FDVSQL
{
    /// <summary>
    /// Builds the DataSets behind a tree view and a list grid for a selected cNodeType.
    /// ChilddataForTree and ChilddataForList each dispose the previous objectdata, create a new
    /// DataSet, and let the private helpers add one table per executed query through the
    /// DatabaseHandler. Rows read from objektkonfig, objektklassedefinisjon, listledetekster and
    /// jt_objsamlemapper decide which queries run, and ReplaceSQLText and ParseSelectStmt fill the
    /// placeholder text in them. The two Childdata methods do not throw for query failures: they
    /// show the message when ShowError is set and store it in the shared ErrorMessage.
    /// </summary>
    public class cJTGetDataLists
    {
        /// <summary>
        /// Connection used by most helpers, taken from ActiveDatabase when the instance is built.
        /// GetViewData and GetDataForListGrid read ActiveDatabase.DatabaseHandler directly at call
        /// time instead.
        /// </summary>
        DatabaseHandler activeconn;
        /// <summary>
        /// Static level from which category U equipment nodes with a non-LOV cat type share the
        /// EQUIP configuration. It stays -1 until GetConfigIndex first handles a node that has a
        /// cat type, and is then set from CodePlanName; for example EBL with 8 equipment levels
        /// gives 5. While it is -1, GetSQLText treats every node level as being at or above it.
        /// </summary>
        private static int i_eqlevel = -1;
        /// <summary>
        /// Static, so setting ShowError on any instance changes message display for every instance
        /// and for the static helpers as well.
        /// </summary>
        private static bool showerror = true;
        /// <summary>
        /// Static cache of ObjSQL entries shared by all instances. ht_objsqltexts maps the key
        /// "NodeType-ObjectCategory-CatType" built by GetSQLText to an HTValues holding the entry's
        /// index here. Because ObjSQL is a struct, reading an entry yields a copy, so every change
        /// must be written back into the list at the same index, as UpdateObjFolders and
        /// GetConfigIndex do.
        /// </summary>
        private static ArrayList objsqltexts = null;
        private static Hashtable ht_objsqltexts = null;
        /// <summary>
        /// When true, ChilddataForTree also takes objektklassedefinisjon rows with node 'L' and
        /// skips summary folders, and GetConfigIndex merges list columns into the entry even for
        /// the Tree side.
        /// </summary>
        bool b_expandlistdata;
        /// <summary>
        /// Read only by ChildObjects: in list layout, the configured tree objects are fetched into
        /// the grid only when this is true.
        /// </summary>
        private bool b_fromgrid;
        private string s_listmode;          // Blir brukt ved henting av konfigliste
        private string s_tablename;         // Blir brukt ved henting av konfigliste
        private string s_listparamusrqry;   // Blir brukt ved henting av konfigliste
        private string s_listsql;           // Blir brukt ved henting av konfigliste
        private string s_listobjectid;      // Blir brukt ved henting av konfigliste
        private string s_gridtype;          // Blir brukt ved henting av konfigliste
        /// <summary>
        /// Name of the list layout produced by the last fetch; GetDataForListGrid copies it into
        /// s_gridtype when it completes.
        /// </summary>
        private string s_listtype;
        /// <summary>
        /// Configured list name picked up by ChildObjects. It overrides s_listtype in
        /// GetDataForListGrid and keeps its value across later calls on the same instance, since
        /// only ChildObjects assigns it.
        /// </summary>
        private string s_listname;
        private bool b_useparams;
        /// <summary>
        /// DataSet being filled; the public Childdata methods replace it, and the helpers pass it
        /// to GetDataSet with a table name for each query.
        /// </summary>
        private DataSet objectdata = null;
        /// <summary>
        /// Static, so it holds the last error from any instance. The fetch methods overwrite it on
        /// failure but do not clear it on success, so an old message can remain after a successful
        /// fetch unless it is reset through ErrorMessage.
        /// </summary>
        private static string errormessage;
        /// <summary>
        /// Cache from a folder-type string such as "'A'-'j'" to the jt_objsamlemapper rows read for
        /// it; ObjFolders creates it on first use and all instances share it.
        /// </summary>
        private static Dictionary<string,System.Data.DataSet> objectFolderDictionary = null;
        /// <summary>
        /// SQL text of the last user query run by GetUserQueryData after placeholder substitution,
        /// exposed through KjortSQL.
        /// </summary>
        private string kjortsql = "";

        /// <summary>
        /// Only takes the current handler; nothing is fetched until a Childdata method is called.
        /// </summary>
        public cJTGetDataLists()
        {
            activeconn = ActiveDatabase.DatabaseHandler;
        }

        /// <summary>
        /// Henter naturlig Sql kommando hvis feltet inneholder FromCode
        /// </summary>
        /// <param name="s_sql"></param>
        /// <returns></returns>
        public static string GetSelectCommand(string s_sql)
        {
            // Texts beginning "FromCode" stand for SQL kept in code. The exact value
            // "FromCodeLeasePro" is swapped whole, while the two 20-character prefixes keep
            // whatever follows them: "FromCodeprorettighet where x = 1" gives
            // ProRettighet.SelectSQL() + "  where x = 1". Any other FromCode text, and every
            // ordinary statement, is returned unchanged.
            if (s_sql.StartsWith("FromCode"))
            {
                if (s_sql == "FromCodeLeasePro")
                {
                    return LeieKontrakt.LeaseProSQL;
                }
                else if (s_sql.StartsWith("FromCodeccromservice"))
                {
                    return FDVSQL.Renhold.Renholdsoppgave.select_ccromservice + " " + s_sql.Substring(20);
                }
                else if (s_sql.StartsWith("FromCodeprorettighet"))
                {
                    return ProRettighet.SelectSQL() + " " + s_sql.Substring(20);
                }
                return s_sql;
            }
            else
            {
                return s_sql;
            }
        }

        #region Property
        /// <summary>
        /// Read by ChilddataForTree, ChildObjects and GetConfigIndex, so it must be set before a
        /// fetch to take effect.
        /// </summary>
        public bool ExpandListData
        {
            get { return b_expandlistdata; } set { b_expandlistdata = value; }
        }
        public bool FromGrid
        {
            get { return b_fromgrid; } set { b_fromgrid = value; }
        }
        public string ListMode
        {
            get { return s_listmode; } set { s_listmode = value; }
        }
        public string ListTableName
        {
            get { return s_tablename; } set { s_tablename = value; }
        }
        public string ListParamUsrQuery
        {
            get { return s_listparamusrqry; } set { s_listparamusrqry = value; }
        }
        public string ListListSQL
        {
            get { return s_listsql; } set { s_listsql = value; }
        }
        public string ListObjectid
        {
            get { return s_listobjectid; } set { s_listobjectid = value; }
        }
        public string ListGridType
        {
            get { return s_gridtype; } set { s_gridtype = value; }
        }
        public string ListListType
        {
            get { return s_listtype; } set { s_listtype = value; }
        }
        /// <summary>
        /// Reads and writes the static flag, so the setting applies to all instances at once.
        /// </summary>
        public bool ShowError
        {
            get { return showerror; } set { showerror = value; }
        }
        /// <summary>
        /// Backed by the static message field shared by all instances and by the static helpers.
        /// </summary>
        public string ErrorMessage
        {
            get { return errormessage; }
            set { errormessage = value; }
        }

        public string KjortSQL
        {
            get { return kjortsql; }
            set { kjortsql = value; }
        }
        #endregion

        /// <summary>
        /// Value stored in ht_objsqltexts: the index of the entry in objsqltexts, and a flag
        /// telling GetSQLText whether the entry also serves the List side. GetConfigIndex creates
        /// it with b_list false, and while it stays false GetSQLText answers List requests with
        /// null.
        /// </summary>
        struct HTValues
        {
            public int i_index;
            public bool b_list;
        }

        /// <summary>
        /// One cached configuration for a node key. The show_* and show_code fields hold 'J'/'N'
        /// strings compared with "J"; tree_sql and list_sql are lists of OneSQL run in order.
        /// obj_folders is the configured folder-type string, obj_folders_current the copy that
        /// UpdateObjFolders toggles, and sql_textfolders the union SQL built from the current one.
        /// </summary>
        struct ObjSQL
        {
            public string nodetype;
            public string category;
            public string cat_type;
            public int level;
            public ArrayList list_sql;
            public ArrayList tree_sql;
            public string show_treeobjects_in_list;
            public string show_listobjects_in_tree;
            public string show_listobjects;
            public string show_treeobjects;
            public string show_objfolders;
            public string obj_table;
            public string treeobj_table;
            public string obj_folders;
            public string obj_folders_current;
            public string list_name;
            public string sql_textfolders;
            public string obj_acc;
            public string show_code;
            public string name_format;
            public bool listdata;           // Kolonnelisten er bare til data
            public string fromconfigtable; // Konfigurasjonen kommer fra tabellen objektkonfig, "JSON" for å hente fra settings filer, ellers tom
        }

        /// <summary>
        /// One statement to run, the name of the DataSet table it fills, and a name format handed
        /// to GetOneTreeSQL as the caption for an order by.
        /// </summary>
        struct OneSQL
        {
            public string s_sql;
            public string s_table;
            public string s_nameformat;
        }

        /// <summary>
        /// Hent data til gridlist for kolonner merket med J i objektkonfig.listsql
        /// </summary>
        /// <param name="jtnode"></param>
        /// <param name="?"></param>
        /// <param name="?"></param>
        /// <param name="?"></param>
        private string GetListData(cNodeType jtnode, string s_objtable, string s_listsql, string s_objacc)
        {
            // Returns "OK" or the error text. A list SQL starting with "select" in any case is run
            // for the node; any other text is taken as a folder id for GetFolderData.
            // GetUserQueryData and GetFolderData report their own errors through errormessage, so
            // on those paths "OK" comes back even after a failure.
            string s_error = "OK";
            try
            {
                if (jtnode.NodeType == "USERQUERY")
                {
                    GetUserQueryData(jtnode, "List");
                }
                else
                {
                    if (s_listsql != null && s_listsql.Length > 5 && s_listsql.Substring(0, 6).ToLower() == "select")
                    {
                        if (s_listsql != null && s_listsql.Length > 0)
                        {
                            // Only "Y" asks GetListDataForObject to widen objid filters to the
                            // node's whole equipment subtree; null and every other value become
                            // "N".
                            string s_acc = "N";
                            if (s_objacc != null && s_objacc == "Y")
                            {
                                s_acc = "Y";
                            }
                            s_error = GetListDataForObject(jtnode, s_objtable, s_listsql, s_acc);
                            if (s_error != "OK")
                            {
                                throw new DatabaseException(s_error);
                            }
                        }
                    }
                    else
                    {
                        GetFolderData(jtnode, s_listsql);
                    }
                }
            }
            catch (DatabaseException e)
            {
                s_error = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_error = e.Message;
            }
            return s_error;
        }

        /// <summary>
        /// Rewrites the placeholders of a list SQL for the node, appends the result to the node's
        /// ListSQL and runs it into s_tablename, returning "OK" or the error text. Three cases are
        /// tried in order: an equipment key marker u.k1 = 'p_k1_p', a user filter on BRUKERE nodes,
        /// and, when s_acc is "Y", an objid filter widened to the subtree. Anything else goes
        /// straight through ReplaceSQLText.
        /// </summary>
        private string GetListDataForObject(cNodeType jtnode, string s_tablename, string s_listsql, string s_acc)
        {
            string s_error = "OK";
            try
            {
                if (s_listsql.Length > 0)
                {
                    string list_sql = s_listsql;

                    if (list_sql.IndexOf("u.k1 = 'p_k1_p'") > -1 && jtnode.NodeCode != "0")
                    {
                        string s_equipcode = "";
                        // For UTEANL categories the node code is used as the proland code, so the
                        // marker becomes u.proland_code = '<code>' with quotes doubled, and
                        // p_proland_code_p gets the raw code; ReplaceSQLText is not run on this
                        // path.
                        if (jtnode != null && jtnode.ObjectCategory != null && jtnode.ObjectCategory.StartsWith("UTEANL"))
                        {
                            s_equipcode = "u.proland_code = '" + EscapeLiteral(jtnode.NodeCode) + "'";
                            list_sql = list_sql.Replace("u.k1 = 'p_k1_p'", s_equipcode);
                            list_sql = list_sql.Replace("p_proland_code_p", jtnode.NodeCode);
                        }
                        else
                        {
                            // GetEquipCode returns "" when it can build no key filter, so the
                            // marker is replaced only by a real predicate longer than three
                            // characters.
                            s_equipcode = GetEquipCode(activeconn, jtnode);
                            if (s_equipcode.Length > 3)
                            {
                                list_sql = list_sql.Replace("u.k1 = 'p_k1_p'", s_equipcode);
                            }
                            list_sql = ReplaceSQLText(activeconn, list_sql, jtnode.NodeCode, jtnode.ObjectOwner, jtnode.ObjectCategory, jtnode);
                        }
                    }
                    else
                    {
                        if (list_sql.IndexOf("brukerid = p_objectid_p") > -1 && jtnode.ObjectCategory == "BRUKERE")
                        {
                            // The user filter is turned into 1 = 1, so a BRUKERE list shows all
                            // users instead of only the selected one.
                            list_sql = list_sql.Replace("brukerid = p_objectid_p", "1 = 1");
                            list_sql = ReplaceSQLText(activeconn, list_sql, jtnode.NodeCode, jtnode.ObjectOwner, jtnode.ObjectCategory, jtnode);
                        }
                        else
                        {
                            if (s_acc == "Y")
                            {
                                // An accumulated list turns a single-object filter into a subquery
                                // over utstyr and then fills its marker with the node's key
                                // prefix. Example: a level-2 node with k1 'A' and k2 'B' ends up
                                // selecting the objid of every utstyr row whose first two keys are
                                // 'A' and 'B', which is the node and everything below it.
                                if (list_sql.IndexOf("objid = p_objectid_p") > -1 || list_sql.IndexOf("uts_objectid = p_objectid_p") > -1)
                                {
                                    list_sql = list_sql.Replace("objid = p_objectid_p", "objid in (select objid from utstyr u where u.k1 = 'p_k1_p')");
                                    list_sql = list_sql.Replace("uts_objectid = p_objectid_p", "uts_objectid in (select objid from utstyr u where u.k1 = 'p_k1_p')");

                                    string s_equipcode = GetEquipCode(activeconn, jtnode);
                                    if (s_equipcode.Length > 3)
                                    {
                                        list_sql = list_sql.Replace("u.k1 = 'p_k1_p'", s_equipcode);
                                    }
                                    list_sql = ReplaceSQLText(activeconn, list_sql, jtnode.NodeCode, jtnode.ObjectOwner, jtnode.ObjectCategory, jtnode);
                                }
                                else
                                {
                                    list_sql = ReplaceSQLText(activeconn, s_listsql, jtnode.NodeCode, jtnode.ObjectOwner, jtnode.ObjectCategory, jtnode);
                                }
                            }
                            else
                            {
                                list_sql = ReplaceSQLText(activeconn, s_listsql, jtnode.NodeCode, jtnode.ObjectOwner, jtnode.ObjectCategory, jtnode);
                            }
                        }
                    }
                    // ListSQL collects every list statement built for the node, joined by ", ",
                    // before it is run.
                    jtnode.ListSQL = cFunctions.AddCharacterSeparatedText(jtnode.ListSQL, list_sql, ", ");
                    // With an empty table name the statement is only recorded and not executed.
                    if (s_tablename.Length > 0)
                    {

                        s_error = activeconn.GetDataSet(objectdata, s_tablename, list_sql);
                        if (s_error != "OK")
                        {
                            throw new DatabaseException(s_error);
                        }
                    }
                }
            }
            catch (DatabaseException e)
            {
                s_error = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_error = e.Message;
            }
            return s_error;
        }

        /// <summary>
        /// Variabel mappe
        /// </summary>
        /// <param name="jtnode"></param>
        /// <param name="?"></param>
        /// <param name="?"></param>
        private void GetFolderData(cNodeType jtnode, string s_listid)
        {
            // Fills objectdata for list ids that are not SQL: JOBPLAN gives the job plan of the
            // node, IND_HIST the history for its code, and any other id runs the node's SQLText as
            // a cUserQuery advanced search over the node's category. Nothing is fetched when that
            // query list is empty. Errors are shown when showerror is set and kept in
            // errormessage; nothing is returned or thrown.
            string s_error = "OK";
            try
            {
                if (s_listid == "JOBPLAN")
                {
                    cJobPlan jobplan = new cJobPlan(activeconn, ref objectdata);
                    jobplan.GetJobPlanData(jtnode);
                }
                else
                {
                    if (s_listid == "IND_HIST")
                    {
                        cIndividual.GetIndividHistory(activeconn, ref objectdata, jtnode.NodeCode);
                    }
                    else
                    {
                        cUserQuery usrqry = new cUserQuery(activeconn);
                        usrqry.SQLText = jtnode.SQLText;
                        ArrayList qrylist = usrqry.QryList;
                        if (qrylist != null && qrylist.Count > 0)
                        {
                            cDBSearch dbsrc = new cDBSearch();
                            s_error = dbsrc.JTAdvancedSearch(activeconn, ref objectdata, jtnode.ObjectCategory, qrylist);
                            if (s_error != "OK")
                            {
                                throw new DatabaseException(s_error);
                            }
                        }
                    }
                }
            }
            catch (DatabaseException e)
            {
                if (showerror)
                {
                    cUserMessage.ShowMessage(e.DatabaseMessage);
                }
                errormessage = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                if (showerror)
                {
                    cUserMessage.ShowMessage(e.Message);
                }
                errormessage = e.Message;
            }
        }

        /// <summary>
        /// Brukerspørringer og no-brukerspørringer
        /// </summary>
        /// <param name="jtnode"></param>
        /// <param name="s_side"></param>
        private void GetUserQueryData(cNodeType jtnode, string s_side)
        {
            // Runs the node's user query into the table named by ObjTable, but only for the List
            // side or a node of category "U". A SQLText starting with "select" is filled by
            // ReplaceSQLText, kept in kjortsql and executed; other text is passed to GetFolderData
            // as a folder id. Errors are reported, not thrown.
            string s_error = "OK";
            try
            {
                if (s_side == "List" || jtnode.ObjectCategory == "U")
                {
                    if (jtnode.SQLText != null && jtnode.SQLText.Length > 5 && jtnode.SQLText.Substring(0, 6).ToLower() == "select")
                    {
                        string sql = jtnode.SQLText;
                        
                        sql = ReplaceSQLText(activeconn, sql, jtnode.NodeCode, jtnode.ObjectOwner, jtnode.ObjectCategory, jtnode);

                        kjortsql = sql;

                        s_error = activeconn.GetDataSet(objectdata, jtnode.ObjTable, sql);
                        if (s_error != "OK")
                        {
                            throw new DatabaseException(s_error);
                        }
                    }
                    else
                    {
                        GetFolderData(jtnode, jtnode.SQLText);
                    }
                }
            }
            catch (DatabaseException e)
            {
                if (showerror)
                {
                    cUserMessage.ShowMessage(e.DatabaseMessage);
                }
                errormessage = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                if (showerror)
                {
                    cUserMessage.ExceptionHandling(e);
                }
                errormessage = e.Message;
            }
        }

        /// <summary>
        /// Reads the list name and mode from NodeEvent. "ShowList_ABC" gives "ABC" in FOLDER mode,
        /// "ShowEditList_ABC" gives "ABC" in EDIT mode, and "ISYETOOLpopup_ABC" gives "ABC"; each
        /// Substring offset skips the prefix and one separator character. "ShowList_JS" and
        /// EXTERNAL nodes yield no name. Returns true only when a name was found.
        /// </summary>
        private bool ShowListEvent(cNodeType SelectedNode, out string slist, out string slistmode)
        {
            bool b_viewlist = false;
            slist = string.Empty;
            slistmode = "FOLDER";

            if (SelectedNode.NodeEvent == "ShowList_JS") // treeview jobspes mapper
            {
            }
            else if (SelectedNode.NodeEvent != null)
            {
                // "ShowEditList" does not start with "ShowList", so those events reach their own
                // branch further down.
                if (SelectedNode.NodeEvent.Length > 8 && SelectedNode.NodeEvent.Substring(0, 8) == "ShowList")
                {
                    if (SelectedNode.ObjectCategory != "EXTERNAL")
                    {
                        slist = SelectedNode.NodeEvent.Substring(9);
                    }

                }
                else if (SelectedNode.NodeEvent.Length > 13 && SelectedNode.NodeEvent.Substring(0, 13) == "ISYETOOLpopup")
                {
                    slist = SelectedNode.NodeEvent.Substring(14);
                }
                else if (SelectedNode.NodeEvent.Length > 12 && SelectedNode.NodeEvent.Substring(0, 12) == "ShowEditList")
                {
                    slist = SelectedNode.NodeEvent.Substring(13);
                    slistmode = "EDIT";
                }
                else if (SelectedNode.ObjectCategory == "MDGRAPHIC")
                {
                    if (SelectedNode.NodeEvent == "TreeNodeSelectedFromTree")
                    {
                    }
                }
            }
            if (slist != string.Empty)
            {
                b_viewlist = true;
            }
            return b_viewlist;
        }

        /// <summary>
        /// Builds and runs the query for a VIEW category. The category is the event with
        /// "ShowList_" removed, or the node's category when the event does not start with
        /// "ShowList". Parts may be chained with "_UNION": "VIEW_A_UNION_VIEW_B" runs VIEW_A and
        /// then VIEW_B, each into the table named for it in objectdata. Errors are shown and
        /// stored, not thrown.
        /// </summary>
        private void GetViewData(string s_event, cNodeType jtnode)
        {
            string s_error = "OK";
            try
            {
                string view_category = s_event.Replace("ShowList_", "");
                if (!s_event.StartsWith("ShowList"))
                {
                    view_category = jtnode.ObjectCategory;
                }

                bool b_equiplevel = false;
                string s_userategory = jtnode.ObjectCategory;
                cNodeType usenode = cNodeType.CopyNode(jtnode);
                // For variable folders the parent category drives the key filter, and b_equiplevel
                // makes the marker ISYPARENTCODES switch to ISYTHISCODE further down.
                if (jtnode.NodeType == "OBJFOLDERS")
                {
                    b_equiplevel = true;
                    s_userategory = jtnode.ParentCategory;
                    usenode.ObjectCategory = jtnode.ParentCategory;
                }

                DataTable dt = new DataTable();
                bool b_hentet = false;
                while (!b_hentet)
                {
                    string s_union = "";
                    if (view_category.Contains("_UNION"))
                    {
                        // "_UNION" has six characters; the +7 also skips the underscore after it,
                        // so "VIEW_A_UNION_VIEW_B" leaves "VIEW_B" for the next pass.
                        s_union = view_category.Substring(view_category.IndexOf("_UNION") + 7);
                        view_category = view_category.Substring(0, view_category.IndexOf("_UNION"));
                    }
                    else
                    {
                        b_hentet = true;
                    }

                    string listselectcommand = "";
                    string s_listname = view_category;
                    string s_jtobjtype = view_category;
                    // The fixed views below set b_setparent false, so GetEquipCode wraps its key
                    // filter as "<alias><key> in (select objid from utstyr ...)" with s_defaultkey
                    // as the key column, for example t.uts_objectid for VIEW_T160.
                    bool b_setparent = true;
                    string s_defaultkey = "objid";
                    if (view_category == "VIEW_HISTU") // JobTeam 4
                    {
                        // ReplaceCodeAndName fills the level-name columns according to
                        // UseCodeAndName before the parent marker is appended.
                        listselectcommand = ReplaceCodeAndName(cJob.sel_t24jobb_historikk) + " where r.systemstatus = 'L' and r.objid = 'ISYPARENTCODES' order by 5 desc";
                        b_setparent = false;
                    }
                    else if (view_category == "VIEW_JS") // JobTeam 4
                    {
                        listselectcommand = ReplaceCodeAndName(cJobSpes.s_jobspesseach) + " where r.objid = 'ISYPARENTCODES' order by 5";
                        b_setparent = false;
                    }
                    else if (view_category == "VIEW_T160") // JobTeam 4
                    {
                        // 13.08.14
                        listselectcommand = ReplaceCodeAndName(cCondition.s_viewcond) + " and t.objid = 'ISYPARENTCODES'";
                        b_setparent = false;
                        s_defaultkey = "uts_objectid";
                    }
                    else if (view_category == "VIEW_DEFH") // JobTeam 4
                    {
                        // This inline defect query carries ten replacetextnavn markers, one per
                        // level, as ReplaceCodeAndName requires; its rows are stored under
                        // VIEW_HISTU so they share that list layout.
                        listselectcommand = ReplaceCodeAndName("select 'DefectSmall' foldericon, 'replacetexttype' isykategori, r.objectid isykode, r.navn isynavn, dato, (select beskrivelse_lang from jtfeilstatusnavn where kode = r.status) as dsp_status, 'L' dsp_systemstatus, null dsp_prioritet, case when r.objid = null then null else (select min(replacetextnavn1) from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 1 and h.k1 = uts.k1 and uts.objid = r.objid) end as k1, case when r.objid = null then null else (select min(replacetextnavn2) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 2 and h.k1 = uts.k1 and h.k2 = uts.k2 and uts.objid = r.objid) end as k2, case when r.objid = null then null else (select min(replacetextnavn3) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 3 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and uts.objid = r.objid) end as k3, case when r.objid = null then null else (select min(replacetextnavn4) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 4 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and uts.objid = r.objid) end as k4, case when r.objid = null then null else (select min(replacetextnavn5) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 5 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and uts.objid = r.objid) end as k5, case when r.objid = null then null else (select min(replacetextnavn6) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 6 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and uts.objid = r.objid) end as k6, case when r.objid = null then null else (select min(replacetextnavn7) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 7 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and uts.objid = r.objid) end as k7, case when r.objid = null then null else (select min(replacetextnavn8) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 8 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and uts.objid = r.objid) end as k8, case when r.objid = null then null else (select min(replacetextnavn9) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 9 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and uts.objid = r.objid) end as k9, case when r.objid = null then null else (select min(replacetextnavnA) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 10 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and h.k10 = uts.k10 and uts.objid = r.objid) end as k10, null jobbspes_k, r.navn, null jobbordre, null dsp_styringstype, null dsp_arsak_k, null dsp_jobbkat_k, null ansvarlig, null dsp_utf_avd, null ansv_utf, null utfor_id, null altjobb_k, null dsp_personell_est, null dsp_personell, null dsp_omstendig_k1, null dsp_prosjekt_k, null kvittert_tekst, r.komp_fabrikat, r.komp_type_bet, r.komp_serienr, replacetext1 from t119feil r where r.type = 'replacetexttype' and r.status = 'L' ").Replace("replacetexttype", "F").Replace("replacetext1", "'FEIL' as searchtype, dato as searchdato, 'F' as searchkategori") + " and r.objid = 'ISYPARENTCODES' order by 5 desc";
                        s_jtobjtype = "VIEW_HISTU";
                        s_listname = "VIEW_HISTU";
                        b_setparent = false;
                    }
                    else if (view_category == "VIEW_DEFECTS") // JobTeam 4
                    {
                        // 13.08.14
                        listselectcommand = ReplaceCodeAndName(cDefect.s_defsearch).Replace("replacetexttype", "F").Replace("replacetext1", "'FEIL' as searchtype, dato as searchdato, 'F' as searchkategori") + " and r.objid = 'ISYPARENTCODES' order by 5 desc";
                        b_setparent = false;
                    }
                    else if (view_category == "VIEW_NONCONF") // JobTeam 4
                    {
                        // 13.08.14
                        listselectcommand = ReplaceCodeAndName(cDefect.s_defsearch).Replace("replacetexttype", "A").Replace("replacetext1", "'AVVIK' as searchtype, dato as searchdato, 'A' as searchkategori") + " and r.objid = 'ISYPARENTCODES' order by 5 desc";
                        b_setparent = false;
                    }
                    else if (view_category == "VIEW_EQUIP") // JobTeam 4
                    {
                        // VIEW_EQUIP keeps b_setparent true, so its key filter is inserted without
                        // the in-subquery wrapper and the statement itself has to read utstyr
                        // under the prefix GetEquipCode uses.
                        listselectcommand = WELDEBEX.cEquipment.s_viewequip;
                        s_jtobjtype = "VIEW_EQUIP";
                        s_listname = "VIEW_EQUIP";
                        s_defaultkey = "parent_objid";
                    }
                    else
                    {
                        // Other views come from objektklassedefinisjon rows ordered by sortering.
                        // The first row's select_kommando is the statement and each later row's
                        // text is appended directly with no separator, so those rows must carry
                        // their own joining words such as " union ". Table and list names come
                        // from the first row only.
                        ActiveDatabase.DatabaseHandler.GetDataTable(dt, "select * from objektklassedefinisjon where kategori = '" + view_category + "' order by sortering");
                        if (dt.Rows.Count > 0)
                        {
                            DataRow r = dt.Rows[0];
                            listselectcommand = GetSelectCommand(r["select_kommando"].ToString());
                            if (dt.Rows.Count > 1)
                            {
                                for (int side = 1; side < dt.Rows.Count; side++)
                                {
                                    listselectcommand = listselectcommand + GetSelectCommand(dt.Rows[side]["select_kommando"].ToString());
                                }
                            }
                            s_jtobjtype = r["ds_tabellnavn"].ToString();
                            s_listname = r["listnavn"].ToString();
                        }
                    }

                    if (listselectcommand.Length > 0)
                    {
                        bool b_thisobjid = false;
                        if (b_equiplevel)
                        {
                            // Variable mapper i utstyr hvor man skal reversere SQL'en slik at jt_defaultkey er = ISYPARENTCODES
                            listselectcommand = listselectcommand.Replace("ISYPARENTCODES", "ISYTHISCODE");
                        }
                        string s_alias = "u.";
                        string s_thistable = "u.";
                        bool b_useroot = true;

                        // Finds the alias in front of the parent marker: when the character before
                        // "pro_code" or "objid" is a dot, the two characters before the name
                        // become the alias, so "r.objid = 'ISYPARENTCODES'" gives "r.". Without a
                        // dot the default "u." stays. The pro_code form marks the level-based
                        // property hierarchy and sets b_thisobjid.
                        if (listselectcommand.Contains("pro_code = 'ISYPARENTCODES'") || listselectcommand.Contains("pro_code = 'ISYTHISCODE'"))
                        {
                            // Funksjonalitet for pro hierarkiet hvor objekttabellen er nivå basert
                            int pos = 0;
                            if (listselectcommand.Contains("pro_code = 'ISYPARENTCODES'"))
                            {
                                pos = listselectcommand.IndexOf("pro_code = 'ISYPARENTCODES'");
                            }
                            else
                            {
                                pos = listselectcommand.IndexOf("pro_code = 'ISYTHISCODE'");
                            }
                            if (pos > 2 && listselectcommand.Substring(pos - 1, 1) == ".")
                            {
                                // Sjekker om det finnes alias i SQL'en
                                s_alias = listselectcommand.Substring(pos - 2, 2);
                            }
                            b_thisobjid = true;
                        }
                        else if (listselectcommand.Contains("objid = 'ISYPARENTCODES'") || listselectcommand.Contains("objid = 'ISYTHISCODE'"))
                        {
                            int pos = 0;
                            if (listselectcommand.Contains("objid = 'ISYPARENTCODES'"))
                            {
                                pos = listselectcommand.IndexOf("objid = 'ISYPARENTCODES'");
                            }
                            else
                            {
                                pos = listselectcommand.IndexOf("objid = 'ISYTHISCODE'");
                            }
                            if (pos > 2 && listselectcommand.Substring(pos - 1, 1) == ".")
                            {
                                // Sjekker om det finnes alias i SQL'en
                                s_alias = listselectcommand.Substring(pos - 2, 2);
                            }

                            // For PRO categories the node's objid is taken from NodeRow when it
                            // has an objid column, otherwise looked up in the category's own
                            // table; sub-levels match the code written as "probld_code->sub_code".
                            // The utstyr row with that objid then replaces usenode, so the key
                            // filter and the {field} placeholders use that row.
                            if (jtnode.ObjectCategory.StartsWith("PRO"))
                            {
                                string s_objid = "";
                                if (jtnode.NodeRow != null && jtnode.NodeRow.Table.Columns.Contains("objid"))
                                {
                                    s_objid = jtnode.NodeRow["objid"].ToString();
                                }
                                else
                                {
                                    if (jtnode.ObjectCategory == "PRO")
                                    {
                                        s_objid = FDVLib.HelpClasses.GetDBInt("select objid from pro where pro_code = '" + EscapeLiteral(jtnode.NodeCode) + "'").ToString();
                                    }
                                    else if (jtnode.ObjectCategory == "PROBLD")
                                    {
                                        s_objid = FDVLib.HelpClasses.GetDBInt("select objid from probld where probld_code = '" + EscapeLiteral(jtnode.NodeCode) + "'").ToString();
                                    }
                                    else if (jtnode.ObjectCategory == "PROLAND")
                                    {
                                        s_objid = FDVLib.HelpClasses.GetDBInt("select objectid from proland where proland_code = '" + EscapeLiteral(jtnode.NodeCode) + "'").ToString();
                                    }
                                    else if (jtnode.ObjectCategory == "PROGROUND")
                                    {
                                        s_objid = FDVLib.HelpClasses.GetDBInt("select objid from proground where proground_code = '" + EscapeLiteral(jtnode.NodeCode) + "'").ToString();
                                    }
                                    else if (jtnode.ObjectCategory == "PROBLDFLAT")
                                    {
                                        s_objid = FDVLib.HelpClasses.GetDBInt("select objid from probldflat where probld_code || '->' || probldflat_code = '" + EscapeLiteral(jtnode.NodeCode) + "'").ToString();
                                    }
                                    else if (jtnode.ObjectCategory == "PROBLDFLOOR")
                                    {
                                        s_objid = FDVLib.HelpClasses.GetDBInt("select objid from probldfloor where probld_code || '->' || probldfloor_code = '" + EscapeLiteral(jtnode.NodeCode) + "'").ToString();
                                    }
                                    else if (jtnode.ObjectCategory == "PROBLDROM")
                                    {
                                        s_objid = FDVLib.HelpClasses.GetDBInt("select objid from probldrom where probld_code || '->' || probldrom_code = '" + EscapeLiteral(jtnode.NodeCode) + "'").ToString();
                                    }
                                    else if (jtnode.ObjectCategory == "PROBLDZONE")
                                    {
                                        s_objid = FDVLib.HelpClasses.GetDBInt("select objid from probldzone where probld_code || '->' || probldzone_code = '" + EscapeLiteral(jtnode.NodeCode) + "'").ToString();
                                    }
                                }
                                if (s_objid.Length > 0)
                                {
                                    DataTable dtproobj = FDVLib.HelpClasses.GetDataTable("select * from utstyr where objid = " + s_objid);
                                    if (dtproobj.Rows.Count > 0)
                                    {
                                        DataRow rproobj = dtproobj.Rows[0];
                                        usenode = new cNodeType(ActiveDatabase.DatabaseHandler, rproobj, "utstyr");
                                    }
                                }
                            }
                        }

                        // Any alias other than "u." makes GetEquipCode name its own utstyr
                        // subquery "uts", keeping it apart from the outer alias.
                        if (s_alias != "u.") { s_thistable = "uts."; }

                        b_useroot = true;
                        // ISYTHISCODE, either written in the stored SQL or set above for
                        // equipment-level folders, switches every filter below to the object's own
                        // rows instead of its whole subtree.
                        if (listselectcommand.Contains("ISYTHISCODE"))
                        {
                            // Funksjonalitet for pro hierarkiet hvor objekttabellen er nivå basert
                            b_useroot = false;
                        }
                        if (s_alias.Length > 0)
                        {
                            string thiscode = "";
                            if (b_thisobjid)
                            {
                                // Property hierarchy filters require the node's level code
                                // columns, e.g. PROBLDFLOOR gives "p.probld_code = '{probld_code}'
                                // and p.probldfloor_code = '{probldfloor_code}'". With ISYTHISCODE
                                // the other level columns must also be null, so only rows
                                // registered at exactly that level qualify. ParseSelectStmt later
                                // fills the braces from NodeRow or from the parts of a code like
                                // "B1->F2".
                                if (s_userategory == "PRO")
                                {
                                    thiscode = s_alias + "pro_code = '{pro_code}'";
                                    if (!b_useroot)
                                    {
                                        thiscode = thiscode + " and " + s_alias + "probld_code is null and " + s_alias + "proground_code is null and " + s_alias + "proland_code is null";
                                    }
                                }
                                else if (s_userategory == "PROGROUND")
                                {
                                    thiscode = s_alias + "proground_code = '{proground_code}'";
                                    if (!b_useroot)
                                    {
                                        thiscode = thiscode + " and " + s_alias + "probld_code is null and " + s_alias + "pro_code is null and " + s_alias + "proland_code is null";
                                    }
                                }
                                else if (s_userategory == "PROLAND")
                                {
                                    thiscode = s_alias + "proland_code = '{proland_code}'";
                                    if (!b_useroot)
                                    {
                                        thiscode = thiscode + " and " + s_alias + "probld_code is null and " + s_alias + "pro_code is null and " + s_alias + "proground_code is null";
                                    }
                                }
                                else if (s_userategory == "PROBLD")
                                {
                                    thiscode = s_alias + "probld_code = '{probld_code}'";
                                    if (!b_useroot)
                                    {
                                        thiscode = thiscode + " and " + s_alias + "probldfloor_code is null and " + s_alias + "probldflat_code is null and " + s_alias + "probldrom_code is null and " + s_alias + "probldzone_code is null and " + s_alias + "proground_code is null and " + s_alias + "proland_code is null";
                                    }
                                }
                                else if (s_userategory == "PROBLDFLOOR")
                                {
                                    thiscode = s_alias + "probld_code = '{probld_code}' and " + s_alias + "probldfloor_code = '{probldfloor_code}'";
                                    if (!b_useroot)
                                    {
                                        thiscode = thiscode + " and " + s_alias + "probldflat_code is null and " + s_alias + "probldrom_code is null and " + s_alias + "probldzone_code is null and " + s_alias + "proground_code is null and " + s_alias + "proland_code is null";
                                    }
                                }
                                else if (s_userategory == "PROBLDFLAT")
                                {
                                    thiscode = s_alias + "probld_code = '{probld_code}' and " + s_alias + "probldflat_code = '{probldflat_code}'";
                                    if (!b_useroot)
                                    {
                                        thiscode = thiscode + " and " + s_alias + "probldfloor_code is null and " + s_alias + "probldrom_code is null and " + s_alias + "probldzone_code is null and " + s_alias + "proground_code is null and " + s_alias + "proland_code is null";
                                    }
                                }
                                else if (s_userategory == "PROBLDROM")
                                {
                                    thiscode = s_alias + "probld_code = '{probld_code}' and " + s_alias + "probldrom_code = '{probldrom_code}'";
                                    if (!b_useroot)
                                    {
                                        thiscode = thiscode + " and " + s_alias + "probldfloor_code is null and " + s_alias + "probldflat_code is null and " + s_alias + "probldzone_code is null and " + s_alias + "proground_code is null and " + s_alias + "proland_code is null";
                                    }
                                }
                                else if (s_userategory == "PROBLDZONE")
                                {
                                    thiscode = s_alias + "probld_code = '{probld_code}' and " + s_alias + "probldzone_code = '{probldzone_code}'";
                                    if (!b_useroot)
                                    {
                                        thiscode = thiscode + " and " + s_alias + "probldfloor_code is null and " + s_alias + "probldflat_code is null and " + s_alias + "probldrom_code is null and " + s_alias + "proground_code is null and " + s_alias + "proland_code is null";
                                    }
                                }
                            }
                            else if (s_userategory == "EXTOBJ")
                            {
                                // extequippath holds ';'-separated ids; the three like patterns
                                // match {objid} at the start, in the middle or at the end of the
                                // path. With ISYTHISCODE only the end match is kept.
                                thiscode = "(" + s_alias + "extequippath like '{objid};%' or " + s_alias + "extequippath like '%;{objid};%' or " + s_alias + "extequippath like '%{objid}')";
                                if (!b_useroot)
                                {
                                    thiscode = s_alias + "extequippath like '%{objid}'";
                                }
                            }
                            else if (b_useroot)
                            {
                                // With the root marker the filter covers the node and every utstyr
                                // row below it, built from its key columns by GetEquipCode.
                                thiscode = GetEquipCode(activeconn, usenode, s_thistable, s_alias, b_setparent, s_defaultkey);
                                if (s_userategory.StartsWith("PRO"))
                                {
                                    // Hvis det er hierarki for PRO, skal kopier bort
                                    thiscode = thiscode + " and (" + s_alias + "kopi = 'N' or kopi is null)";
                                }
                            }
                            else if (s_alias == "t.")
                            {
                                // An alias "t." is filtered on uts_objectid; other aliases use
                                // s_defaultkey, and ParseSelectStmt later puts the numeric objid
                                // in place of {objid}.
                                thiscode = s_alias + "uts_objectid = {objid}";
                            }
                            else
                            {
                                thiscode = s_alias + s_defaultkey + " = {objid}";
                            }
                            if (thiscode.Length > 0)
                            {
                                // The marker, including its alias, is swapped for the built
                                // filter; the kind chosen here follows the marker found above, and
                                // a statement whose marker has a different alias keeps the literal
                                // text.
                                if (b_thisobjid)
                                {
                                    if (b_useroot)
                                    {
                                        listselectcommand = listselectcommand.Replace(s_alias + "pro_code = 'ISYPARENTCODES'", thiscode);
                                    }
                                    else
                                    {
                                        listselectcommand = listselectcommand.Replace(s_alias + "pro_code = 'ISYTHISCODE'", thiscode);
                                    }
                                }
                                else if (b_useroot)
                                {
                                    listselectcommand = listselectcommand.Replace(s_alias + "objid = 'ISYPARENTCODES'", thiscode);
                                }
                                else
                                {
                                    listselectcommand = listselectcommand.Replace(s_alias + "objid = 'ISYTHISCODE'", thiscode);
                                }
                            }
                        }
                        // Fills the {field} placeholders from usenode, which may be the utstyr row
                        // found for a PRO node; with no caption no order by is added.
                        // ReplaceSQLText then runs without a node, so when no braces remain
                        // p_objectid_p becomes "0" and the node-based markers are left alone.
                        listselectcommand = ParseSelectStmt(usenode, listselectcommand, null);
                        listselectcommand = ReplaceSQLText(ActiveDatabase.DatabaseHandler, listselectcommand, null, null, null, null);
                        s_tablename = s_jtobjtype;
                        s_error = ActiveDatabase.DatabaseHandler.GetDataSet(objectdata, s_tablename, listselectcommand);
                        if (s_error != "OK")
                        {
                            throw new DatabaseException(s_error);
                        }
                        // The list name becomes both grid and list type, so the last union part
                        // decides them.
                        s_gridtype = s_listname;
                        s_listtype = s_gridtype;
                    }
                    // Clearing dt lets the next union part read its own class definition rows.
                    dt.Clear();
                    if (s_union.Length > 0)
                    {
                        view_category = s_union;
                    }
                    else
                    {
                        b_hentet = true;
                    }
                }
            }
            catch (DatabaseException e)
            {
                if (showerror)
                {
                    cUserMessage.ShowMessage(e.DatabaseMessage);
                }
                errormessage = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                if (showerror)
                {
                    cUserMessage.ShowMessage(e.Message);
                }
                errormessage = e.Message;
            }
        }

        /// <summary>
        /// Handles ISYCODE categories. The part after "ShowList_ISYCODE_", or after "ISYCODE_" in
        /// the node category, names the list. Only names starting with IMG or DOC fetch data,
        /// through cDocument.FindImagesForObject; any other name just sets the grid and list type.
        /// </summary>
        private void GetISYListata(string s_event, cNodeType jtnode)
        {
            try
            {
                string isy_category = s_event.Replace("ShowList_ISYCODE_", "");
                if (!s_event.StartsWith("ShowList"))
                {
                    isy_category = jtnode.ObjectCategory.Replace("ISYCODE_", "");
                }

                string s_usercategory = jtnode.ObjectCategory;
                cNodeType usenode = cNodeType.CopyNode(jtnode);
                if (jtnode.NodeType == "OBJFOLDERS")
                {
                    s_usercategory = jtnode.ParentCategory;
                    usenode.ObjectCategory = jtnode.ParentCategory;
                }

                if (isy_category.StartsWith("IMG") || isy_category.StartsWith("DOC"))
                {
                    cDocument.FindImagesForObject(ref objectdata, isy_category, jtnode);
                }
                s_gridtype = isy_category;
                s_listtype = s_gridtype;
            }
            catch (DatabaseException e)
            {
                if (showerror)
                {
                    cUserMessage.ShowMessage(e.DatabaseMessage);
                }
                errormessage = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                if (showerror)
                {
                    cUserMessage.ShowMessage(e.Message);
                }
                errormessage = e.Message;
            }
        }

        /// <summary>
        /// Returns true after filling the list when the node is a ROS equipment node; otherwise
        /// returns false and the caller carries on. The query matches analyses tied directly to the
        /// node's objid or through rel_rcm_objekt, takes only revision '0', and goes through
        /// ReplaceCodeAndName, so the combined text must hold ten replacetextnavn markers. Errors
        /// are thrown to the caller's handler.
        /// </summary>
        private bool GetProgrammedQuery(cNodeType jtnode)
        {
            // 13.08.14
            if (jtnode.ObjectCategory == "ROS" && jtnode.NodeType == "UTSTYR")
            {
                s_listtype = "ROSNEW";
                string listselectcommand = cAnalysis.rosanalysefields + ", p_objectid_p as calledfromobject from t163rcm_analyse r where r.kategori like 'ROS%' and r.revisjon = '0' and (r.objid = p_objectid_p or r.analyse_id in (select analyse_id from rel_rcm_objekt where objectid = p_objectid_p)) order by r.utfort_dato";
                string s_error = GetListData(jtnode, "t163rcm_analyse", ReplaceCodeAndName(listselectcommand), null);
                if (s_error != "OK")
                {
                    throw new DatabaseException(s_error);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Henter detailjer til gridlist
        /// </summary>
        /// <param name="jtnode"></param>
        public void GetDataForListGrid(cNodeType SelectedNode)
        {
            // Chooses how the grid data is fetched, trying in order: job plans, individual
            // history, user queries, VIEW categories, ISYCODE categories, interval and periodic
            // tasks, the programmed ROS query, and last the class definition or list
            // configuration. Each branch adds tables to objectdata and sets s_listtype, which is
            // copied into s_gridtype at the end. Errors are shown and stored, not thrown.
            string s_error = "OK";
            try
            {
                // Job plans are chosen by category JOBPLAN or by any of the three JOBPLAN list
                // events.
                if (SelectedNode.ObjectCategory == "JOBPLAN" || SelectedNode.NodeEvent == "ShowList_JOBPLAN" || SelectedNode.NodeEvent == "ShowList_JOBPLAN_PARB" || SelectedNode.NodeEvent == "ShowList_JOBPLAN_JS")
                {
                    // cJobPlan works on its own DSObject, so objectdata is handed in and read back
                    // afterwards.
                    cJobPlan jobplan = new cJobPlan(ActiveDatabase.DatabaseHandler);
                    jobplan.DSObject = objectdata;
                    jobplan.GetJobPlanData(SelectedNode);

                    s_listtype = "JOBPLAN";

                    objectdata = jobplan.DSObject;
                }
                else if (SelectedNode.ObjectCategory == "C" && SelectedNode.NodeEvent == "ShowList_IND_HIST")
                {
                    cIndividual.GetIndividHistory(ActiveDatabase.DatabaseHandler, ref objectdata, SelectedNode.NodeCode);
                    s_listtype = "IND_HIST";
                }
                else if (SelectedNode.NodeType == "USERQUERY")
                {
                    GetUserQueryData(SelectedNode, "List");
                    s_listtype = SelectedNode.ObjectCategory;
                }
                else if ((SelectedNode.NodeEvent != null && SelectedNode.NodeEvent.StartsWith("ShowList_VIEW")) || SelectedNode.ObjectCategory != null && SelectedNode.ObjectCategory.StartsWith("VIEW"))
                {
                    GetViewData(SelectedNode.NodeEvent, SelectedNode);
                }
                else if ((SelectedNode.NodeEvent != null && SelectedNode.NodeEvent.StartsWith("ShowList_ISYCODE")) || (SelectedNode.ObjectCategory != null && SelectedNode.ObjectCategory.StartsWith("ISYCODE")))
                {
                    GetISYListata(SelectedNode.NodeEvent, SelectedNode);
                }
                else if (SelectedNode.NodeType == "INTERVALL")
                {
                    s_listtype = "PERIODICTASKS";
                    // INTERVALL nodes get the periodic tasks for that node and PERIODICTASKS nodes
                    // all of them; both replace objectdata with the returned DataSet.
                    objectdata = cJobSpes.PeriodicTasks(SelectedNode);
                }
                else if (SelectedNode.NodeType == "PERIODICTASKS")
                {
                    s_listtype = "PERIODICTASKS";
                    objectdata = cJobSpes.PeriodicTasks(null);
                }
                else if (GetProgrammedQuery(SelectedNode))
                {
                }
                else
                {
                    string s_listmode = "";
                    string sql = "select listsql, select_kommando, ds_tabellnavn, db_tabellnavn, listnavn, listtabell, node, modul from objektklassedefinisjon ";
                    string sqlwhere = "";
                    // ShowListEvent writes the list name straight into the s_listtype field; the
                    // local s_listmode hides the field of the same name, which is why
                    // this.s_listmode is used for assignments.
                    bool b_viewlist = ShowListEvent(SelectedNode, out s_listtype, out s_listmode);
                    if (b_viewlist)
                    {
                        // An edit list (ShowEditList_X) is edited in the grid also when its class
                        // definition gives its select.
                        if (s_listmode == "EDIT")
                            this.s_listmode = s_listmode;
                        // For a list event, the class definition row whose kategori and
                        // child_kategori both equal the list name is used; otherwise the node
                        // category's rows with node 'J' or 'L'. Only rows with listsql or
                        // select_kommando count.
                        sqlwhere = " where kategori = '" + s_listtype + "' and child_kategori = '" + s_listtype + "' and (listsql is not null or select_kommando is not null)";
                    }
                    else
                    {
                        sqlwhere = " where kategori = '" + SelectedNode.ObjectCategory + "' and node in ('J','L') and (listsql is not null or select_kommando is not null)";
                    }
                    DataTable dtlisttype = FDVLib.HelpClasses.GetDataTable(sql + sqlwhere);

                    // When nothing matched, the parent category's definition for this child
                    // category with detail 'B' or 'S' is tried.
                    if (dtlisttype.Rows.Count == 0)
                    {
                        if (SelectedNode != null && SelectedNode.ParentCategory != null)
                        {
                            dtlisttype.Dispose();
                            dtlisttype = null;
                            dtlisttype = HelpClasses.GetDataTable("select listsql, select_kommando, ds_tabellnavn, db_tabellnavn, listnavn, listtabell, node, modul from objektklassedefinisjon where kategori = '" + SelectedNode.ParentCategory + "' and child_kategori ='" + SelectedNode.ObjectCategory + "' and detail in ('B','S') and (listsql is not null or select_kommando is not null)");
                        }
                    }

                    // The module named on the first row gates the whole list: if the client lacks
                    // it, the method returns at once, adding nothing to objectdata and leaving
                    // s_gridtype unchanged.
                    if (dtlisttype != null && dtlisttype.Rows.Count>0)
                    {
                        string checkmodullist = dtlisttype.Rows[0]["modul"] as string;
                        if (!string.IsNullOrWhiteSpace(checkmodullist)  && !cStartData.CheckModule(checkmodullist))
                        {
                            dtlisttype.Dispose();
                            dtlisttype = null;
                            return; // not valid for this client
                        }
                    }

                    bool b_utfort = false;
                    // Sjekker først om det er ønskelig med egendefinert kolonneutlisting
                    if (dtlisttype != null && dtlisttype.Rows.Count > 0)
                    {
                        // Each row runs one statement: the node's own SQLText when it is a select,
                        // else listsql, else select_kommando, into listtabell or, when that is
                        // empty, ds_tabellnavn. Its listnavn, or else the node category, becomes
                        // the list type, so the last row decides it.
                        foreach (DataRow r in dtlisttype.Rows)
                        {
                            string s_listtypesql = "";

                            if (SelectedNode != null && SelectedNode.SQLText != null && SelectedNode.SQLText.Length > 5 && SelectedNode.SQLText.Substring(0, 6).ToLower() == "select")
                            {
                                s_listtypesql = SelectedNode.SQLText;
                            }
                            else if (r["listsql"].ToString().Length > 0)
                            {
                                s_listtypesql = GetSelectCommand(r["listsql"].ToString());
                            }
                            else if (r["select_kommando"].ToString().Length > 0)
                            {
                                s_listtypesql = GetSelectCommand(r["select_kommando"].ToString());
                            }

                            if (r["listnavn"].ToString().Length > 0)
                            {
                                s_listtype = r["listnavn"].ToString();
                            }
                            else
                            {
                                s_listtype = SelectedNode.ObjectCategory;
                            }
                            s_listobjectid = SelectedNode.NodeCode;
                            s_error = GetListData(SelectedNode, (r["listtabell"].ToString().Length > 0 ? r["listtabell"].ToString() : r["ds_tabellnavn"].ToString()), s_listtypesql, null);
                            if (s_error != "OK")
                            {
                                throw new DatabaseException(s_error);
                            }
                        }
                        b_utfort = true;
                    }
                    // Without a class definition row, an event list falls back to listledetekster
                    // columns, always accumulated over the subtree ("Y"); any other node falls
                    // back to the objektkonfig setup through ChildObjects in list layout.
                    if (!b_utfort)
                    {
                        // Hvis kategorien skal ha spesielle kolonner i lista
                        if (b_viewlist)
                        {
                            this.s_listmode = s_listmode;
                            s_listsql = "";
                            string s_objacc = "";
                            s_tablename = "";
                            // The accumulate flag read from listledetekster goes into a local and
                            // is not used; the "Y" passed below decides instead.
                            GetListConfigData(ActiveDatabase.DatabaseHandler, this.s_listmode, ref s_listtype, out s_listsql, out s_tablename, out s_objacc, null, "ShowList");
                            s_error = GetListDataForObject(SelectedNode, s_tablename, s_listsql, "Y");
                            if (s_error != "OK")
                            {
                                throw new DatabaseException(s_error);
                            }
                        }
                        else
                        {
                            cNodeType usenode = cNodeType.CopyNode(SelectedNode);
                            // A category U node with a ShowList event lists the category named in
                            // the event as variable folders; a "ShowList_JS" node lists the JS
                            // category keyed by its JSCode.
                            if (usenode.ObjectCategory == "U" && SelectedNode.NodeEvent != null && SelectedNode.NodeEvent.Length > 8 && SelectedNode.NodeEvent.Substring(0, 8) == "ShowList")
                            {
                                usenode.ObjectCategory = SelectedNode.NodeEvent.Substring(9);
                                usenode.NodeType = "OBJFOLDERS";
                            }
                            else
                            {
                                if (usenode.NodeEvent == "ShowList_JS")
                                {
                                    usenode.NodeCode = usenode.JSCode;
                                    usenode.ObjectCategory = "JS";
                                }
                            }

                            s_listtype = usenode.ObjectCategory;
                            s_listobjectid = usenode.NodeCode;
                            ChildObjects(usenode, true);

                            // A configured list name set by ChildObjects overrides the category as
                            // list type; user query nodes also expose their cat type through
                            // ListParamUsrQuery.
                            if (s_listname != null && s_listname.Length > 0)
                            {
                                s_listtype = s_listname;
                            }
                            s_listparamusrqry = null;
                            if (usenode.NodeType == "USERQUERY")
                            {
                                s_listparamusrqry = usenode.ObjectCatType;
                            }
                        }
                    }
                }
                // Skipped by the early module-check return and by any exception.
                s_gridtype = s_listtype;
            }
            catch (DatabaseException e)
            {
                if (showerror)
                {
                    cUserMessage.ShowMessage(e.DatabaseMessage);
                }
                errormessage = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                if (showerror)
                {
                    cUserMessage.ShowMessage(e.Message);
                }
                errormessage = e.Message;
            }
        }

        /// <summary>
        /// Replaces the previous DataSet with a new one and fills it for the list grid. Failures do
        /// not throw: the returned DataSet may be empty or partial, and ErrorMessage tells why.
        /// ListListType and ListGridType name the layout afterwards.
        /// </summary>
        public DataSet ChilddataForList(cNodeType jtnode)
        {
            if (objectdata != null)
            {
                objectdata.Dispose();
                objectdata = null;
            }
            objectdata = new DataSet();
            GetDataForListGrid(jtnode);
            return objectdata;
        }

        /// <summary>
        /// Barn til gridlist og trelist
        /// </summary>
        /// <param name="jtnode"></param>
        private void ChildObjects(cNodeType jtnode, bool b_getlistfortree)
        {
            // Runs the cached objektkonfig setup for a node, with b_getlistfortree false meaning
            // tree layout and true list layout. GetConfigIndex supplies the ObjSQL entry; its
            // values are copied onto the node's Conf properties, and then tree queries, user
            // queries, list data requested in the tree, summary folders and list queries run as
            // the entry's 'J' flags allow, all into objectdata.
            string s_error = "OK";
            string s_categorylayout = "";
            try
            {
                if (!b_getlistfortree)
                {
                    s_categorylayout = "Tree";
                }
                else
                {
                    s_categorylayout = "List";
                }
                // The first call for a key builds and caches the entry; later calls for the same
                // key reuse it.
                int i_index = GetConfigIndex(activeconn, jtnode, s_categorylayout, b_expandlistdata);
                if (i_index > -1)
                {
                    // Oppdaterer cNodeType objektet med riktig data
                    jtnode.ConfCategory = ((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).category;
                    jtnode.ConfLevel = ((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).level;
                    jtnode.ConfType = ((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).cat_type;
                    jtnode.ConfShowTreeObj = ((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).show_treeobjects_in_list;
                    jtnode.ConfShowObjInTree = ((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).show_listobjects_in_tree;
                    jtnode.ConfExtraListObj = ((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).show_listobjects;
                    jtnode.ConfTable = ((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).obj_table;
                    jtnode.ConfListName = ((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).list_name;
                    jtnode.ConfFolders = ((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).obj_folders;
                    jtnode.ConfFromTable = ((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).fromconfigtable;

                    ArrayList sql = ((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).list_sql;
                    if (sql != null && sql.Count > 0)
                    {
                        for (int i = 0; i < sql.Count; i++)
                        {
                            jtnode.ConfListSQL = cFunctions.AddCharacterSeparatedText(jtnode.ConfListSQL, ((OneSQL)sql[i]).s_sql, ", ");
                        }
                    }
                    // Tree objects run in tree layout when show_treeobjects is "J", and in list
                    // layout only when the grid asked for them through b_fromgrid and
                    // show_treeobjects_in_list is "J".
                    if (((s_categorylayout == "Tree" && ((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).show_treeobjects == "J")) ||
                       (s_categorylayout == "List" && ((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).show_treeobjects_in_list == "J" && b_fromgrid))
                    {
                        ArrayList treesql = ((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).tree_sql;
                        string s_treesql = "";
                        // Each tree statement fills its own table; in list layout the entry's list
                        // name is also taken over so GetDataForListGrid can use it as list type.
                        if (treesql.Count > 0)
                        {
                            if (s_categorylayout == "List")
                            {
                                s_listname = ((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).list_name;
                            }
                            for (int i = 0; i < treesql.Count; i++)
                            {
                                s_treesql = ((OneSQL)treesql[i]).s_sql;
                                jtnode.ConfTreeSQL = cFunctions.AddCharacterSeparatedText(jtnode.ConfTreeSQL, ((OneSQL)treesql[i]).s_sql, ", ");
                                string s_tab = ((OneSQL)treesql[i]).s_table;
                                string s_nameformat = ((OneSQL)treesql[i]).s_nameformat;
                                GetOneTreeSQL(jtnode, s_treesql, s_tab, s_nameformat, s_categorylayout);
                            }
                        }
                        // User queries are attached only for real object nodes with a code, not
                        // for folders, user queries or users, and not for LOV cat types; the
                        // brukersporringer table is removed again when it has no rows.
                        if (jtnode.NodeType != "FOLDER" && jtnode.NodeType != "OBJFOLDERS" && jtnode.NodeType != "USERQUERY" && jtnode.NodeType != "BRUKERE" && jtnode.IsObject && jtnode.NodeCode.Length > 0)
                        {
                            if (jtnode.ObjectCatType == null)
                            {
                                cUserQuery.UserQueries(activeconn, ref objectdata, jtnode);
                                // Fjerner brukerspørringer hvis de ikke inneholder data
                                if (objectdata.Tables["brukersporringer"] != null)
                                {
                                    if (objectdata.Tables["brukersporringer"].Rows.Count == 0)
                                    {
                                        objectdata.Tables.Remove(objectdata.Tables["brukersporringer"]);
                                    }
                                }
                            }
                            else
                            {
                                if (jtnode.ObjectCatType.Length < 3 || jtnode.ObjectCatType.Substring(0, 3) != "LOV")
                                {
                                    cUserQuery.UserQueries(activeconn, ref objectdata, jtnode);
                                    // Fjerner brukerspørringer hvis de ikke inneholder data
                                    if (objectdata.Tables["brukersporringer"] != null)
                                    {
                                        if (objectdata.Tables["brukersporringer"].Rows.Count == 0)
                                        {
                                            objectdata.Tables.Remove(objectdata.Tables["brukersporringer"]);
                                        }
                                    }
                                }
                            }
                        }
                        // In tree layout with list objects shown in the tree, or when expanding,
                        // the list state is cleared and GetDataForListGrid adds the list tables to
                        // the same objectdata; that call reaches ChildObjects again only in list
                        // layout, so it does not come back here.
                        if (!b_getlistfortree && s_categorylayout == "Tree")
                        {
                            if (((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).show_listobjects_in_tree == "J" || b_expandlistdata)
                            {
                                s_listtype = null;
                                s_listmode = null;
                                s_tablename = null;
                                s_listparamusrqry = null;
                                s_listsql = null;
                                s_listobjectid = null;
                                s_gridtype = null;
                                GetDataForListGrid(jtnode);
                            }
                        }
                    }
                    // Summary folders need tree layout, show_objfolders "J", no expanding unless
                    // the cat type starts with LOV, folders enabled globally or cat type LOV_JOBB,
                    // and a prepared sql_textfolders.
                    if (s_categorylayout == "Tree")
                    {
                        if (((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).show_objfolders == "J")
                        {
                            if (!b_expandlistdata || (((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).cat_type.StartsWith("LOV")))
                            {
                                if (cStartData.ShowObjFolders || ((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).cat_type == "LOV_JOBB")
                                {
                                    if (((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).sql_textfolders.Length > 0)
                                    {
                                        string s_folders = ((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).sql_textfolders;
                                        GetSummaryFolders(jtnode, s_folders);
                                    }
                                }
                            }
                        }
                    }
                    // In list layout with show_listobjects "J", each configured list statement
                    // runs through GetListData with the entry's accumulate flag; the first failure
                    // ends the loop through the catch below.
                    if (s_categorylayout == "List")
                    {
                        if (((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).show_listobjects == "J")
                        {
                            ArrayList s_sql = ((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).list_sql;
                            s_listname = ((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).list_name;
                            string use_sql = "DEFAULT";
                            if (s_sql != null && s_sql.Count > 0)
                            {
                                for (int i = 0; i < s_sql.Count; i++)
                                {
                                    use_sql = ((OneSQL)s_sql[i]).s_sql;
                                    string s_tablename = ((OneSQL)s_sql[i]).s_table;
                                    s_error = GetListData(jtnode, s_tablename, use_sql, ((ObjSQL)cJTGetDataLists.objsqltexts[i_index]).obj_acc);
                                    if (s_error != "OK")
                                    {
                                        throw new DatabaseException(s_error);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (DatabaseException e)
            {
                if (showerror)
                {
                    cUserMessage.ShowMessage(e.DatabaseMessage);
                }
                errormessage = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                if (showerror)
                {
                    cUserMessage.ExceptionHandling(e);
                }
                errormessage = e.Message;
            }
        }

        /// <summary>
        /// Runs one tree statement for the node, chosen by its prefix: "EXTERNAL" and "ISYE" go to
        /// their own loaders, a select is filled and run into s_tab, and "DEFAULT" on object nodes
        /// loads child objects into the "objekter" table. Text that is none of these fetches
        /// nothing. Errors are shown and stored.
        /// </summary>
        private void GetOneTreeSQL(cNodeType jtnode, string s_treesql, string s_tab, string s_name_format, string s_side)
        {
            string s_error = "OK";
            string s_use_sql = null;
            try
            {
                // Henter data til trelist
                if (s_treesql.Length > 0 && s_treesql.StartsWith("EXTERNAL"))
                {
                    // The external and ISYE loaders receive the whole text and the node code and
                    // fill objectdata themselves.
                    s_error = cExternalData.GetExternalData(ref objectdata, s_treesql, jtnode.NodeCode);
                    if (s_error != "OK")
                    {
                        throw new DatabaseException(s_error);
                    }
                }
                else if (s_treesql.Length > 0 && s_treesql.StartsWith("ISYE"))
                {
                    s_error = cISYEObject.GetISYENodes(ref objectdata, s_treesql, jtnode.NodeCode);
                    if (s_error != "OK")
                    {
                        throw new DatabaseException(s_error);
                    }
                }
                else if (s_treesql.Length > 0 && s_treesql != "DEFAULT")
                {
                    if (s_treesql.Length > 6 && s_treesql.Substring(0, 6).ToLower() == "select")
                    {
                        // b_fromtree true is passed on to GetValidAreaSQL for area markers; the
                        // name format then adds an order by built from its {column} parts.
                        string sqltext = ReplaceSQLText(activeconn, s_treesql, jtnode.NodeCode, jtnode.ObjectOwner, jtnode.ObjectCategory, jtnode, true);
                        sqltext = ParseSelectStmt(jtnode, sqltext, s_name_format);

                        // TreeSQL keeps each statement run for the node, joined by ", ".
                        jtnode.TreeSQL = cFunctions.AddCharacterSeparatedText(jtnode.TreeSQL, sqltext, ", ");

                        s_error = activeconn.GetDataSet(objectdata, s_tab, sqltext);
                        if (s_error != "OK")
                        {
                            throw new DatabaseException(s_error);
                        }
                    }
                }
                else if (s_treesql == "DEFAULT" && jtnode.IsObject)
                {
                    string s_department;
                    // For the M, MD, MDM, AVDM and AVDMD categories the current user id is passed
                    // to ChildObjectsCategory; every other category passes null.
                    if (jtnode.ObjectCategory == "M" || jtnode.ObjectCategory == "MD" || jtnode.ObjectCategory == "MDM")
                    {
                        s_department = cStartData.JTUser;
                        s_use_sql = cStartData.UserDepartment;
                    }
                    else if (jtnode.ObjectCategory == "AVDM" || jtnode.ObjectCategory == "AVDMD")
                    {
                        s_department = cStartData.JTUser;
                        s_use_sql = cStartData.UserDepartment;
                    }
                    else
                    {
                        s_department = null;
                    }
                    // A user query node on the tree side first runs its query and then loads child
                    // objects with an empty category.
                    if (jtnode.NodeType == "USERQUERY" && jtnode.NodeCode.Length > 0)
                    {
                        if (s_side == "Tree")
                        {
                            GetUserQueryData(jtnode, "Tree");
                            s_error = activeconn.GetDataSet(objectdata, "objekter", cObject.ChildObjectsCategory(jtnode.NodeCode, "", s_department));
                            if (s_error != "OK")
                            {
                                throw new DatabaseException(s_error);
                            }
                        }
                    }
                    else if (jtnode.NodeType == "OBJEKTER" || jtnode.NodeType == "RAPPORTER" || s_tab == "objekter")
                    {
                        // Other object nodes load children only when the code is an integer.
                        if (jtnode.NodeCode.Length > 0)
                        {
                            if (FDVLib.cFunctions.IsIntegerNumber(jtnode.NodeCode))
                            {
                                s_error = activeconn.GetDataSet(objectdata, "objekter", cObject.ChildObjectsCategory(jtnode.NodeCode, jtnode.ObjectCategory, s_department));
                                if (s_error != "OK")
                                {
                                    throw new DatabaseException(s_error);
                                }
                            }
                        }
                    }
                }
            }
            catch (DatabaseException e)
            {
                if (showerror)
                {
                    cUserMessage.ShowMessage(e.DatabaseMessage);
                }
                errormessage = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                if (showerror)
                {
                    cUserMessage.ShowMessage(e.Message);
                }
                errormessage = e.Message;
            }
        }

        /// <summary>
        /// Henter samlemapper for objektet
        /// </summary>
        /// <param name="jtnode"></param>
        /// <param name="s_folders"></param>
        private void GetSummaryFolders(cNodeType jtnode, string s_folders)
        {
            // Fills and runs the summary folder SQL into the "ObjFolders" table, only when folders
            // are enabled globally. p_pkfieldN_p takes the N-th part of a code like "A->B->C",
            // p_objectid_p the whole code, p_nodename_p the node name, p_objid_p and {objid} the
            // objid column of NodeRow, and u.k1 = 'p_k1_p' the equipment key filter. Nothing runs
            // unless the result starts with select.
            string s_error = "OK";
            try
            {
                if (cStartData.ShowObjFolders && s_folders.Length > 0)
                {
                    // Nøkkelfelter fra sammensatt kode (a->b->c)
                    int i_pos = jtnode.NodeCode.IndexOf("->");
                    // A code that begins with "->" (position 0) is not split.
                    if (i_pos > 0)
                    {
                        bool b_done = false;
                        string s_rest = jtnode.NodeCode;
                        int i_field = 1;
                        // Trace for "A->B->C": the first pass puts "A" in p_pkfield1_p and keeps
                        // "B->C"; the second puts "B" in p_pkfield2_p and keeps "C", where no "->"
                        // remains; after the loop "C" goes to p_pkfield3_p.
                        while (!b_done)
                        {
                            string s_key = s_rest.Substring(0, i_pos);
                            if (s_rest.Length > i_pos + 2)
                            {
                                s_rest = s_rest.Substring(i_pos + 2);
                            }
                            else
                            {
                                b_done = true;
                            }
                            s_folders = s_folders.Replace("p_pkfield" + i_field.ToString() + "_p", s_key);
                            i_pos = s_rest.IndexOf("->");
                            if (i_pos < 1)
                            {
                                b_done = true;
                            }
                            i_field++;
                        }
                        if (s_rest.Length > 0)
                        {
                            s_folders = s_folders.Replace("p_pkfield" + i_field.ToString() + "_p", s_rest);
                        }
                    }
                    s_folders = s_folders.Replace("p_objectid_p", jtnode.NodeCode).Replace("p_nodename_p", jtnode.NodeName);
                    if (s_folders.Contains("p_objid_p") && jtnode.NodeRow != null && jtnode.NodeRow.Table.Columns.Contains("objid"))
                    {
                        s_folders = s_folders.Replace("p_objid_p", jtnode.NodeRow["objid"].ToString());
                    }
                    // The objid placeholders are filled only when NodeRow has an objid column;
                    // otherwise they stay in the text.
                    if (s_folders.Contains("{objid}") && jtnode.NodeRow != null && jtnode.NodeRow.Table.Columns.Contains("objid"))
                    {
                        s_folders = s_folders.Replace("{objid}", jtnode.NodeRow["objid"].ToString());
                    }
                    if (s_folders.IndexOf("u.k1 = 'p_k1_p'") > -1 && jtnode.NodeCode != "0")
                    {
                        string s_equipcode = GetEquipCode(activeconn, jtnode);
                        if (s_equipcode.Length > 3)
                        {
                            s_folders = s_folders.Replace("u.k1 = 'p_k1_p'", s_equipcode);
                        }
                    }
                    if (s_folders != null && s_folders.Length > 6 && s_folders.Substring(0, 6).ToLower() == "select")
                    {
                        // FolderSQL keeps the statement actually run.
                        jtnode.FolderSQL = s_folders;
                        s_error = activeconn.GetDataSet(objectdata, "ObjFolders", s_folders);
                        if (s_error != "OK")
                        {
                            throw new DatabaseException(s_error);
                        }
                    }
                }
            }
            catch (DatabaseException e)
            {
                if (showerror)
                {
                    cUserMessage.ShowMessage(e.DatabaseMessage);
                }
                errormessage = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                if (showerror)
                {
                    cUserMessage.ShowMessage(e.Message);
                }
                errormessage = e.Message;
            }
        }

        /// <summary>
        /// Henter barn til trelist
        /// </summary>
        /// <param name="jtnode"></param>
        /// <returns></returns>
        public DataSet ChilddataForTree(cNodeType jtnode)
        {
            // Fills a new DataSet with a node's tree children. Class definition rows for the
            // category with node 'J' or 'T', plus 'L' when expanding, and excluding the category's
            // own row, each run their select_kommando into ds_tabellnavn with navn_felter as name
            // format; a VIEW category goes through GetViewData instead. Rows with detail 'S' or
            // 'B' add summary folders. User query nodes, nodes without a category, and categories
            // without child rows fall back to ChildObjects. Errors do not throw.
            try
            {
                bool b_hentet = false;
                if (objectdata != null)
                {
                    objectdata.Dispose();
                    objectdata = null;
                }
                objectdata = new DataSet();
                string s_parentcategory = jtnode.ParentCategory;
                if (s_parentcategory == null || s_parentcategory.Length == 0)
                {
                    s_parentcategory = jtnode.ObjectCategory;
                }
                if (jtnode.ObjectCategory != null && jtnode.NodeType != "USERQUERY")
                {
                    string s_nodewhere = "node in ('J','T')";
                    if (b_expandlistdata)
                    {
                        s_nodewhere = "node in ('J','T','L')";
                    }
                    string sql = "select * from objektklassedefinisjon where kategori = '" + jtnode.ObjectCategory + "' and child_kategori <> kategori and " + s_nodewhere;
                    // A category named "CHILD_" plus its parent category reads the parent's rows,
                    // so CHILD_X under X uses kategori X, always with node 'J' or 'T'.
                    if (jtnode.ObjectCategory == "CHILD_" + jtnode.ParentCategory)
                    {
                        sql = "select * from objektklassedefinisjon where kategori = '" + jtnode.ObjectCategory.Replace("CHILD_", "") + "' and child_kategori <> kategori and node in ('J','T')";
                    }
                    DataTable dtchildren = FDVLib.HelpClasses.GetDataTable(sql);
                    DataTable dtfolders = FDVLib.HelpClasses.GetDataTable("select * from objektklassedefinisjon where kategori = '" + jtnode.ObjectCategory + "' and detail in ('S','B')");
                    if (dtchildren.Rows.Count > 0)
                    {
                        if (jtnode.ObjectCategory.StartsWith("VIEW"))
                        {
                            GetViewData(jtnode.ObjectCategory, jtnode);
                        }
                        else
                        {
                            foreach (DataRow r in dtchildren.Rows)
                            {
                                // A row naming a module runs only when the client has that module;
                                // an empty modul always runs.
                                if (r["modul"].ToString().Length == 0 || cStartData.CheckModule(r["modul"].ToString()))
                                {
                                    string s_treesql = GetSelectCommand(r["select_kommando"].ToString());
                                    jtnode.ConfTreeSQL = cFunctions.AddCharacterSeparatedText(jtnode.ConfTreeSQL, s_treesql, ", ");
                                    string s_tab = r["ds_tabellnavn"].ToString();
                                    string s_nameformat = r["navn_felter"].ToString();
                                    GetOneTreeSQL(jtnode, s_treesql, s_tab, s_nameformat, "Tree");
                                }
                            }
                        }
                        b_hentet = true;
                    }
                    // Summary folder selects from several rows are joined with " union " and
                    // non-select texts are skipped; GetSummaryFolders is called even when the
                    // joined text is empty, in which case it fetches nothing.
                    if (!b_expandlistdata && dtfolders.Rows.Count > 0)
                    {
                        string s_folders = "";
                        foreach (DataRow r in dtfolders.Rows)
                        {
                            if (r["modul"].ToString().Length == 0 || cStartData.CheckModule(r["modul"].ToString()))
                            {
                                string s_foldersql = r["samlemapper"].ToString();
                                if (s_foldersql.Length > 0 && s_foldersql.ToLower().StartsWith("select"))
                                {
                                    if (s_folders.Length > 0)
                                    {
                                        s_folders = s_folders + " union " + s_foldersql;
                                    }
                                    else
                                    {
                                        s_folders = s_foldersql;
                                    }
                                }
                            }
                        }
                        GetSummaryFolders(jtnode, s_folders);
                    }
                }
                if (!b_hentet)
                {
                    ChildObjects(jtnode, false);
                }
            }
            catch (DatabaseException e)
            {
                if (showerror)
                {
                    cUserMessage.ShowMessage(e.DatabaseMessage);
                }
                errormessage = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                if (showerror)
                {
                    cUserMessage.ShowMessage(e.Message);
                }
                errormessage = e.Message;
            }
            return objectdata;
        }

        /// <summary>
        /// Toggles one kind of summary folder for the node's tree configuration.
        /// obj_folders_current is a string of quoted type codes: an _Off event removes both the
        /// upper- and lower-case quoted code, and an _On event appends "-'x'" in lower case.
        /// Example: "'A'-'J'" with ShowTreeObject_WorkOrders_Off becomes "-'J'", and
        /// ShowTreeObject_WorkOrders_On then gives "-'J'-'a'". sql_textfolders is rebuilt by
        /// ObjFolders and the entry is written back into the shared cache.
        /// </summary>
        public void UpdateObjFolders(cNodeType jtnode, string s_event)
        {
            // henter først navnet i systemet som brukes for å finne det rette konfigurasjons navnet
            string s_syscateg = GetSQLText(jtnode, "Tree");
            ObjSQL o = (ObjSQL)cJTGetDataLists.objsqltexts[((HTValues)cJTGetDataLists.ht_objsqltexts[s_syscateg]).i_index];
            string s_currentvalue = o.obj_folders_current;
            // Finner nytt verdi for målet
            if (s_event == "ShowTreeObject_All_Off")
            {
                s_currentvalue = "";
            }
            else if (s_event == "ShowTreeObject_All_On")
            {
                s_currentvalue = o.obj_folders;
            }
            else if (s_event == "ShowTreeObject_WorkOrders_Off")
            {
                s_currentvalue = s_currentvalue.Replace("'A'", "");
                s_currentvalue = s_currentvalue.Replace("'a'", "");
            }
            else if (s_event == "ShowTreeObject_WorkOrders_On")
            {
                s_currentvalue = s_currentvalue + "-'a'";
            }
            else if (s_event == "ShowTreeObject_Jobplan_Off")
            {
                s_currentvalue = s_currentvalue.Replace("'J'", "");
                s_currentvalue = s_currentvalue.Replace("'j'", "");
            }
            else if (s_event == "ShowTreeObject_Jobplan_On")
            {
                s_currentvalue = s_currentvalue + "-'j'";
            }
            else if (s_event == "ShowTreeObject_History_Off")
            {
                s_currentvalue = s_currentvalue.Replace("'H'", "");
                s_currentvalue = s_currentvalue.Replace("'h'", "");
            }
            else if (s_event == "ShowTreeObject_History_On")
            {
                s_currentvalue = s_currentvalue + "-'h'";
            }
            else if (s_event == "ShowTreeObject_Orders_Off")
            {
                s_currentvalue = s_currentvalue.Replace("'B'", "");
                s_currentvalue = s_currentvalue.Replace("'b'", "");
            }
            else if (s_event == "ShowTreeObject_Orders_On")
            {
                s_currentvalue = s_currentvalue + "-'b'";
            }
            o.obj_folders_current = s_currentvalue;
            // Turning everything off leaves an empty folder SQL, which GetSummaryFolders then
            // skips.
            if (s_currentvalue.Length > 0)
            {
                o.sql_textfolders = ObjFolders(activeconn,jtnode, s_currentvalue);
            }
            else
            {
                o.sql_textfolders = "";
            }
            cJTGetDataLists.objsqltexts[((HTValues)cJTGetDataLists.ht_objsqltexts[s_syscateg]).i_index] = o;
        }

        /// <summary>
        /// Henter liste konfigurasjon fra listledetkster
        /// </summary>
        /// <param name="?"></param>
        /// <param name="?"></param>
        /// <param name="?"></param>
        /// <param name="?"></param>
        /// <param name="?"></param>
        public static void GetListConfigData(DatabaseHandler conn, string s_listmode, ref string s_listtype, out string s_listsql, out string s_objtab, out string s_objacc, cNodeType jtnode, string s_event)
        {
            // Reads a list's columns from listledetekster for listtype s_listmode and listnavn
            // s_listtype, ordered by indeks. The first row marked kolonne 'J' gives the table, id
            // field and accumulate flag, and its listsql, if any, is the statement, with
            // p_feltliste_p replaced by the field list for that table. Without listsql a select is
            // assembled from the 'J' fields of that table. On error the outputs stay empty and the
            // message is shown and stored.
            s_listsql = "";
            s_objtab = "";
            string s_idfield = "";
            s_objacc = "";
            bool b_listsql = false;
            bool b_objtab = false;
            string s_error = "OK";
            DataSet config = new DataSet();
            int i_filtercnt = 0;
            try
            {
                bool bnolistsql = false;
                string sql = "select listnavn, indeks, " +
                       "overskrift_no, overskrift_en, overskrift_se, overskrift_de, overskrift_es, overskrift_fr, kolonne, tabellnavn, feltnavn, felttype, bredde, dspsql, listsql, akkumulert, " +
                       "sorteringsindeks, sorteringsretning, defaultvalue, obligatorisk, validatetype, validatesql, lovtype, lovsql, maxlength, ikonnavn, radindeks from listledetekster";
                string s_where = " listtype = '" + s_listmode + "' and listnavn = '" + s_listtype + "'";
                string s_sort = " order by indeks";
                // GetConfigDataSet takes the where and order by parts separately from the column
                // list.
                s_error = conn.GetConfigDataSet(config, "listledetekster", sql, s_where, s_sort);
                if (s_error != "OK")
                {
                    throw new DatabaseException(s_error);
                }
                if (!bnolistsql)
                {
                    s_listsql = "";
                }
                if (config.Tables[0].Rows.Count > 0)
                {
                    DataRowView drview;
                    foreach (object view in config.Tables[0].DefaultView)
                    {
                        drview = (DataRowView)view;
                        DataRow r = drview.Row;
                        if (r["kolonne"].ToString() == "J")
                        {
                            i_filtercnt = i_filtercnt + 1;
                            if (!b_objtab)
                            {
                                if (r["tabellnavn"].ToString().Length > 0)
                                {
                                    s_objtab = r["tabellnavn"].ToString();
                                }
                                s_idfield = r["feltnavn"].ToString();
                                string s_datatype = r["felttype"].ToString();
                                string s_dspsql = r["dspsql"].ToString();
                                s_objacc = r["akkumulert"].ToString();
                                if (!bnolistsql)
                                {
                                    if (r["listsql"].ToString().Length > 0)
                                    {
                                        b_listsql = true;
                                        s_listsql = r["listsql"].ToString().Replace("p_feltliste_p", GetFieldList(s_objtab, null));
                                        if (s_listsql.Contains("p_feltliste"))
                                        {
                                            // When a p_feltliste marker is still left, the raw
                                            // listsql is taken again with the LEALEASE marker
                                            // filled instead.
                                            s_listsql = r["listsql"].ToString().Replace("p_feltlisteLEALEASE_p", FDVSQL.Objektklasser.LeieKontrakt.LeaLeaseFeltliste);
                                        }
                                    }
                                }
                                b_objtab = true;
                            }
                            if (!bnolistsql)
                            {
                                if (!b_listsql)
                                {
                                    if (r["tabellnavn"].ToString() == s_objtab)
                                    {
                                        string s_field = r["feltnavn"].ToString();
                                        s_listsql = s_listsql + s_field + ",";
                                    }
                                }
                            }
                        }
                    }
                    if (!bnolistsql)
                    {
                        // Example: 'J' rows (t1, id) and (t1, navn) with id field "id" give
                        // "select id,navn from t1 where id = p_objectid_p", after the trailing
                        // comma is cut. Rows of other tables are left out.
                        if (!b_listsql && s_listsql.Length > 0)
                        {
                            s_listsql = s_listsql.Substring(0, s_listsql.Length - 1);
                            s_listsql = "select " + s_listsql + " from " + s_objtab + " where " + s_idfield + " = p_objectid_p";
                        }
                    }
                }
            }
            catch (DatabaseException e)
            {
                if (showerror)
                {
                    cUserMessage.ShowMessage(e.DatabaseMessage);
                }
                errormessage = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                if (showerror)
                {
                    cUserMessage.ExceptionHandling(e);
                }
                errormessage = e.Message;
            }
        }

        /// <summary>
        /// Builds the cache key "NodeType-ObjectCategory-CatType", a missing cat type counting as
        /// empty, and returns it when cached for the side asked: always for "Tree", and for "List"
        /// only when the entry's b_list is set; otherwise null. Category U with a non-LOV cat type
        /// at or above i_eqlevel uses cat type EQUIP, giving e.g. "UTSTYR-U-EQUIP". It needs
        /// ht_objsqltexts to exist, which GetConfigIndex ensures before calling.
        /// </summary>
        private static string GetSQLText(cNodeType jtnode, string sside)
        {
            string s_categorylayout = null;
            string s_catType = jtnode.ObjectCatType;
            if (s_catType == null) s_catType = "";

            if (jtnode.ObjectCategory == "U" && s_catType.Length > 0 && s_catType.IndexOf("LOV") != 0 && jtnode.NodeLevel >= cJTGetDataLists.i_eqlevel)
            {
                s_catType = "EQUIP";
            }
            string use_syscateg = jtnode.NodeType + "-" + jtnode.ObjectCategory + "-" + s_catType;
            if (cJTGetDataLists.ht_objsqltexts.ContainsKey(use_syscateg))
            {
                HTValues o = (HTValues)cJTGetDataLists.ht_objsqltexts[use_syscateg];

                if (sside == "Tree" || (sside == "List" && o.b_list))
                {
                    s_categorylayout = use_syscateg;
                }
            }
            return s_categorylayout;
        }

        /// <summary>
        /// Turns a folder-type string into one union SQL. Each quoted token is looked up in
        /// jt_objsamlemapper: for "'A'-'j'" the loop reads "A" between quotes at 0 and 2, then "j"
        /// between quotes at 4 and 6, then finds no further quote. The DataSet is cached under the
        /// whole string, while the module check and the ShowObjFolders or LOV_JOBB condition are
        /// applied on every call. Returns "" when nothing qualifies or on error.
        /// </summary>
        private static string ObjFolders(DatabaseHandler conn, cNodeType jtnode, string s_folders)
        {
            string s_error = "OK";
            string s_sql = "";
            try
            {
                DataSet ds = new System.Data.DataSet();
                if (objectFolderDictionary == null) { objectFolderDictionary = new Dictionary<string, DataSet>(); }
                if (objectFolderDictionary.ContainsKey(s_folders)) { ds = objectFolderDictionary[s_folders]; }
                else
                {
                    int ipos = s_folders.IndexOf("'");
                    while (ipos > -1)
                    {
                        string olltyp = "NULL";
                        int slutt = s_folders.IndexOf("'", ipos + 1);
                        if (slutt > -1)
                        {
                            olltyp = s_folders.Substring(ipos + 1, slutt - (ipos + 1));
                        }
                        string mapsql = "select sql, modul from jt_objsamlemapper where objtypeid = '" + olltyp + "'";
                        s_error = conn.GetDataSet(ds, "jt_objsamlemapper", mapsql);
                        if (s_error != "OK")
                        {
                            throw new DatabaseException(s_error);
                        }
                        ipos = s_folders.IndexOf("'", slutt + 1);
                    }
                    objectFolderDictionary.Add(s_folders, ds);
                }
                bool b_first = true;
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        if (cStartData.ShowObjFolders || jtnode.ObjectCatType == "LOV_JOBB")
                        {
                            foreach (DataRow r in ds.Tables[0].Rows)
                            {
                                if (FDVLib.cStartData.CheckModule(r["modul"].ToString()))
                                {
                                    // The first qualifying row starts the text and each later one
                                    // is joined with " union ".
                                    if (b_first)
                                    {
                                        s_sql = r["sql"].ToString();
                                        b_first = false;
                                    }
                                    else
                                    {
                                        s_sql = s_sql + " union " + r["sql"].ToString();
                                    }
                                }
                            }
                        }
                    }
                }
                ds.Dispose();
            }
            catch (DatabaseException e)
            {
                if (showerror)
                {
                    cUserMessage.ExceptionHandling(e);
                }
                errormessage = e.Message;
            }
            catch (Exception e)
            {
                if (showerror)
                {
                    cUserMessage.ExceptionHandling(e);
                }
                errormessage = e.Message;
            }
            return s_sql;
        }

        /// <summary>
        /// Returns the objsqltexts index of the configuration for a node and side, building and
        /// caching it when missing. The key for the side is tried first, then for "List" the Tree
        /// key. A new entry comes from objektkonfig, or from defaults when no row matches; for the
        /// List side, or when expanding, listledetekster columns are then merged in. With JTDebug
        /// "J" the entry is rebuilt on every call but stored only when its key is new.
        /// </summary>
        private static int GetConfigIndex(DatabaseHandler conn, cNodeType jtnode, string s_side, bool b_expandlistdata)
        {
            string s_error = "OK";
            string s_syscateg = null;
            string s_use_syscateg = null;
            bool b_syscateg = false;
            bool b_makesqltext = false;
            try
            {
                if (cJTGetDataLists.ht_objsqltexts == null)
                {
                    cJTGetDataLists.ht_objsqltexts = new Hashtable();
                }
                s_syscateg = GetSQLText(jtnode, s_side);
                if (s_syscateg != null)
                {
                    b_syscateg = true;
                    s_use_syscateg = s_syscateg;
                }
                if (s_syscateg == null || FDVLib.cStartData.JTDebug == "J")
                {
                    if (!b_syscateg)
                    {
                        if (s_side == "List")
                        {
                            s_syscateg = GetSQLText(jtnode, "Tree");
                        }
                    }
                    if (s_syscateg != null)
                    {
                        b_syscateg = true;
                        s_use_syscateg = s_syscateg;
                    }
                    if (s_syscateg == null || FDVLib.cStartData.JTDebug == "J")
                    {
                        ObjSQL objsql = new ObjSQL();
                        ArrayList treesql_list = new ArrayList();
                        string tree_sql = "";
                        string list_sql = "";

                        if (cJTGetDataLists.objsqltexts == null)
                        {
                            cJTGetDataLists.objsqltexts = new ArrayList();
                        }
                        objsql.nodetype = jtnode.NodeType;
                        objsql.category = jtnode.ObjectCategory;
                        objsql.level = jtnode.NodeLevel;
                        objsql.cat_type = jtnode.ObjectCatType;
                        objsql.show_listobjects = "N";                  // Flagg; Vis objekter som ligger under
                        objsql.show_treeobjects = "J";                  // Flagg; Vis variabler mapper
                        objsql.show_objfolders = "N";                   // Flagg; Vis variabler mapper
                        objsql.show_code = "N";                         // Flagg; Vis kode verdi
                        objsql.show_treeobjects_in_list = "J";          // Flagg; Vis treeobjekter i grid (variable mapper)
                        objsql.show_listobjects_in_tree = "N";          // Flagg; Vis listobjekter i tre (Rapportern som ble foldergen i SLK i tree)
                        tree_sql = "DEFAULT";
                        list_sql = "";
                        objsql.obj_table = "";                          // ? brukes ikke i cTreeList
                        objsql.treeobj_table = "objekter";              // treelisten spørring returnerer alltid objekter tabellen
                        objsql.obj_folders = "";                        // Kategoriene som samlemappene skal hentes for
                        objsql.sql_textfolders = "";                    // Hentesett fra config konfigurasjonen

                        // Henter spørring for tree delen
                        try
                        {
                            string s_parentcategory = jtnode.ParentCategory;
                            if (s_parentcategory == null || s_parentcategory.Length == 0)
                            {
                                s_parentcategory = jtnode.ObjectCategory;
                            }

                            bool b_isroot = false;
                            if (s_side == "List")
                            {
                                b_isroot = jtnode.IsRoot;
                            }

                            if (!b_makesqltext)
                            {
                                DataSet objsqlds = new DataSet();
                                string objsqltext = "";
                                string objsqlusecat = jtnode.ObjectCategory.ToUpper();
                                string objsqlusetype = jtnode.ObjectCatType;
                                if (objsqlusetype != null)
                                {
                                    objsqlusetype = objsqlusetype.ToUpper();
                                }
                                int objsqluselevel = jtnode.NodeLevel;

                                string configsql = "select kategori, nivaa, navn, type, beskrivelse, viskode, vissummering, sum_text1, sum_sql1, sum_text2, sum_sql2, sum_text3, sum_sql3, sum_text4, sum_sql4, tresql, objekttabell, vistreobjekter, vislisteobjekteritre, ekstralisteobjekter, listenavn, samlemapper, listsql from objektkonfig";

                                // Typed nodes look for (category, level, type) and then (category,
                                // 1, type); when nothing is found, or the node has no type,
                                // (category, level, 'STD') and then (category, 1, 'STD') are
                                // tried. The first row found is used.
                                if (objsqlusetype != null && objsqlusetype.Length > 0)
                                {
                                    // i_eqlevel is computed once for all instances from
                                    // CodePlanName: EBL uses NoOfEquipLevels minus 3, EBA 1, TFM
                                    // 5, any other 1.
                                    if (cJTGetDataLists.i_eqlevel == -1)
                                    {
                                        // Setter først mappenivå for 'spesial' utstyrsnivåer
                                        if (cStartData.CodePlanName == "EBL")
                                        {
                                            cJTGetDataLists.i_eqlevel = cStartData.NoOfEquipLevels - 3;
                                        }
                                        else if (cStartData.CodePlanName == "EBA")
                                        {
                                            cJTGetDataLists.i_eqlevel = 1;
                                        }
                                        else if (cStartData.CodePlanName == "TFM")
                                        {
                                            cJTGetDataLists.i_eqlevel = 5;
                                        }
                                        else
                                        {
                                            cJTGetDataLists.i_eqlevel = 1;
                                        }
                                    }
                                    // Category U equipment with a non-LOV type at or above that
                                    // level always reads the level-1 EQUIP row, and the entry
                                    // keeps cat type EQUIP so its key matches the one GetSQLText
                                    // builds.
                                    if (objsqlusecat == "U" && objsqlusetype.IndexOf("LOV") != 0 && objsqluselevel >= cJTGetDataLists.i_eqlevel)
                                    {
                                        objsqluselevel = 1;
                                        objsqlusetype = "EQUIP";
                                        objsql.cat_type = objsqlusetype;
                                    }
                                    objsqltext = configsql + " where kategori = '" + objsqlusecat + "' and nivaa = " + objsqluselevel.ToString() + " and type = '" + objsqlusetype + "'";
                                    s_error = conn.GetDataSet(objsqlds, "objektkonfig", objsqltext);
                                    if (s_error != "OK")
                                    {
                                        throw new DatabaseException(s_error);
                                    }

                                    if (objsqlds.Tables["objektkonfig"].Rows.Count == 0)
                                    {
                                        objsqltext = configsql + " where kategori = '" + objsqlusecat + "' and nivaa = 1 and type = '" + objsqlusetype + "'";
                                        s_error = conn.GetDataSet(objsqlds, "objektkonfig", objsqltext);
                                        if (s_error != "OK")
                                        {
                                            throw new DatabaseException(s_error);
                                        }
                                    }
                                }
                                if (objsqlds == null || objsqlds.Tables.Count == 0 || objsqlds.Tables["objektkonfig"].Rows.Count == 0)
                                {
                                    objsqltext = configsql + " where kategori = '" + objsqlusecat + "' and nivaa = " + objsqluselevel.ToString() + " and type = 'STD'";
                                    s_error = conn.GetDataSet(objsqlds, "objektkonfig", objsqltext);
                                    if (s_error != "OK")
                                    {
                                        throw new DatabaseException(s_error);
                                    }
                                    if (objsqlds.Tables["objektkonfig"].Rows.Count == 0)
                                    {
                                        objsqltext = configsql + " where kategori = '" + objsqlusecat + "' and nivaa = 1 and type = 'STD'";
                                        s_error = conn.GetDataSet(objsqlds, "objektkonfig", objsqltext);
                                        if (s_error != "OK")
                                        {
                                            throw new DatabaseException(s_error);
                                        }
                                    }
                                }
                                // A found row supplies tree and list SQL, flags and names; a
                                // non-empty samlemapper switches show_objfolders to "J", and
                                // fromconfigtable records "objektkonfig" as the source.
                                if (objsqlds.Tables["objektkonfig"].Rows.Count > 0)
                                {
                                    tree_sql = objsqlds.Tables["objektkonfig"].Rows[0]["tresql"].ToString();
                                    list_sql = objsqlds.Tables["objektkonfig"].Rows[0]["listsql"].ToString();
                                    objsql.show_treeobjects_in_list = objsqlds.Tables["objektkonfig"].Rows[0]["vistreobjekter"].ToString();
                                    objsql.show_listobjects_in_tree = objsqlds.Tables["objektkonfig"].Rows[0]["vislisteobjekteritre"].ToString();
                                    objsql.show_listobjects = objsqlds.Tables["objektkonfig"].Rows[0]["ekstralisteobjekter"].ToString();
                                    objsql.show_code = objsqlds.Tables["objektkonfig"].Rows[0]["viskode"].ToString();
                                    objsql.obj_folders = objsqlds.Tables["objektkonfig"].Rows[0]["samlemapper"].ToString();
                                    if (objsql.obj_folders.Length > 0)
                                    {
                                        objsql.show_objfolders = "J";
                                    }
                                    objsql.list_name = objsqlds.Tables["objektkonfig"].Rows[0]["listenavn"].ToString();
                                    objsql.obj_table = objsqlds.Tables["objektkonfig"].Rows[0]["objekttabell"].ToString();
                                    objsql.treeobj_table = objsqlds.Tables["objektkonfig"].Rows[0]["objekttabell"].ToString();
                                    objsql.fromconfigtable = "objektkonfig";
                                }
                                else
                                {
                                    tree_sql = "DEFAULT";
                                    objsql.show_treeobjects_in_list = "J";
                                    objsql.show_listobjects_in_tree = "N";
                                    objsql.obj_folders = "";

                                    objsql.list_name = "";
                                    if (jtnode.NodeType == "OBJEKTER" || jtnode.NodeType == "UTSTYR" || jtnode.NodeType == "BRUKERE")
                                    {
                                        objsql.show_listobjects = "N";
                                    }
                                    else
                                    {
                                        if (jtnode.NodeType == "OBJFOLDERS")
                                        {
                                            objsql.obj_table = "";
                                            objsql.treeobj_table = "";
                                            objsql.show_listobjects = "J";
                                        }
                                        else
                                        {
                                            objsql.obj_table = "";
                                            objsql.show_listobjects = "J";
                                        }
                                    }
                                }
                                // A DEFAULT tree for UTSTYR nodes becomes a built-in query of
                                // utstyr children by parent_objid: non-admin users do not see
                                // status 'P', the valid area filter applies to category U rows,
                                // and U or ADM children are sorted by type and keys, others by
                                // name. TFM code plans use a variant of the type-name lookup that
                                // also covers copied rows.
                                if (tree_sql.Length == 0 || tree_sql == "DEFAULT")
                                {
                                    if (jtnode.NodeType == "UTSTYR")
                                    {
                                        string myvalidarea = cStartData.GetValidAreaSQL(true);
                                        if (myvalidarea.Length > 0 && myvalidarea != "1 = 1") { myvalidarea = " and (kategori <> 'U' or  (" + myvalidarea + "))"; }

                                        string objsorder = "order by utstyr_k, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10";
                                        if (jtnode.ObjectCategory != "U" && jtnode.ObjectCategory != "ADM") { objsorder = "order by navn"; }

                                        string sqlwhere = "";
                                        if (!cStartData.CheckIfAdmin()) { sqlwhere = " and " + isyDBC.isyNvl("status", "'A'") + " <> 'P' "; }

                                        if (cStartData.CodePlanName == "TFM")
                                        {
                                            tree_sql = "select u.objid, u.parent_objid, u.kategori, u.navn, u.nivaa,u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10, u.image_id, u.utstyr_k, u.individoppf, u.fysiskutstyr, u.status, u.endret_dato, case when exists (select 1 from t243individ where utstyr_k is not null and funksjon_objectid = u.objid) then (select ut1.beskrivelse_" + cStartData.LangSuffix + " from t77utstyr_type ut1,t243individ ind1 where ut1.kategori = 'C' and ut1.utstyr_k = ind1.utstyr_k and ind1.funksjon_objectid = u.objid) when u.objgrp_code is not null and u.objgrp_type is null then (select " + isyDBC.isyNvl("o.description_" + cStartData.LangSuffix, "description") + " from objgrp o where o.objgrp_code = u.objgrp_code) when u.objgrp_code is not null and u.objgrp_type is not null then (select " + isyDBC.isyNvl("o.description_" + cStartData.LangSuffix, "description") + " from objgrptype o where o.objgrp_code = u.objgrp_code and o.objgrp_type = u.objgrp_type) else (select h.ledetekst_" + cStartData.LangSuffix + " from t200obj_hier h where (" + isyDBC.isyNvl("kopi", "'N'") + " <> 'J' and h.kategori = u.kategori and h.nivaa = u.nivaa) or (" + isyDBC.isyNvl("kopi", "'N'") + " = 'J' and h.kategori = u.utstyr_k and nivaa = 99)) end as isyobjecttypename from utstyr u where parent_objid = p_objectid_p " + sqlwhere + myvalidarea + objsorder + "";
                                        }
                                        else
                                        {
                                            tree_sql = "select u.objid, u.parent_objid, u.kategori, u.navn, u.nivaa,u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10, u.image_id, u.utstyr_k, u.individoppf, u.fysiskutstyr, u.status, u.endret_dato, case when exists (select 1 from t243individ where utstyr_k is not null and funksjon_objectid = u.objid) then (select ut1.beskrivelse_" + cStartData.LangSuffix + " from t77utstyr_type ut1,t243individ ind1 where ut1.kategori = 'C' and ut1.utstyr_k = ind1.utstyr_k and ind1.funksjon_objectid = u.objid) when u.utstyr_k is not null then (select ut1.beskrivelse_" + cStartData.LangSuffix + " from t77utstyr_type ut1 where ut1.kategori = u.kategori and ut1.utstyr_k = u.utstyr_k) when u.objgrp_code is not null and u.objgrp_type is null then (select " + isyDBC.isyNvl("o.description_" + cStartData.LangSuffix, "description") + " from objgrp o where o.objgrp_code = u.objgrp_code) when u.objgrp_code is not null and u.objgrp_type is not null then (select " + isyDBC.isyNvl("o.description_" + cStartData.LangSuffix, "description") + " from objgrptype o where o.objgrp_code = u.objgrp_code and o.objgrp_type = u.objgrp_type) else (select h.ledetekst_" + cStartData.LangSuffix + " from t200obj_hier h where h.kategori = u.kategori and h.nivaa = u.nivaa) end as isyobjecttypename from utstyr u where parent_objid = p_objectid_p " + sqlwhere + myvalidarea + objsorder + "";
                                        }
                                        // Physical equipment (IsPhysicalEquipment "J") also gets
                                        // its individuals from t243individ, and most cat types
                                        // also get their custom forms from t253skjema; these are
                                        // added before the main tree query, so their tables are
                                        // filled first.
                                        if (jtnode.NodeLevel != -99 && jtnode.IsPhysicalEquipment.ToUpper() == "J" && jtnode.ObjectCatType != "LOV_U" && jtnode.ObjectCatType != "LOV_U_U") // t243individ ikke aktuelt for Funksjonsområde
                                        {
                                            string sql243 = "select objectid, navn, status, kategori, parent_objectid, funksjon_objectid, utstyr_k, fabrikat, type_bet, status_k, serienr from t243individ where parent_objectid in (select objectid from t243individ where funksjon_objectid = p_objectid_p) order by utstyr_k";
                                            OneSQL osql = new OneSQL();
                                            osql.s_sql = sql243;
                                            osql.s_table = "t243individ";
                                            treesql_list.Add(osql);
                                        }
                                        if (jtnode.NodeLevel != -99 && jtnode.ObjectCatType != "LOV_U" && jtnode.ObjectCatType != "LOV_U_U" && jtnode.ObjectCatType != "LOV_DAM") // dok_skjema ikke aktuelt for Funksjonsområde
                                        {
                                            string skjemasql = string.Empty;
                                            // Endring for at SP fungerer på klienten, gjelder egendefinerte skjemaer
                                            if (FDVLib.cStartData.JTUser.ToUpper() == FDVLib.cStartData.DBOwner.ToUpper())
                                            {
                                                // When the user is the database owner the forms are
                                                // listed without the t11bruker maledata check.
                                                skjemasql = "select skjemaid, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, hoyde, bredde, bilde, strekk_bilde, objid, 'Egendefinert skjema' as isyobjecttypename from t253skjema where skjemaid in (select skjemaid from t253skjema where objid = p_objectid_p) order by 1";
                                            }
                                            else
                                            {
                                                skjemasql = "select skjemaid, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, hoyde, bredde, bilde, strekk_bilde, objid, 'Egendefinert skjema' as isyobjecttypename from t253skjema where skjemaid in (select skjemaid from t253skjema where objid = p_objectid_p) and exists(select '1' from t11bruker where maledata <>'Ingen' and maledata is not null and brukerid = '" + FDVLib.cStartData.JTUser + "') order by 1";
                                            }
                                            OneSQL osqlskjema = new OneSQL();
                                            osqlskjema.s_sql = skjemasql;
                                            osqlskjema.s_table = "t253skjema";
                                            treesql_list.Add(osqlskjema);
                                        }
                                        objsql.treeobj_table = "utstyr";
                                    }
                                    else if (jtnode.NodeType == "SHORTCUT" && jtnode.ObjectCategory == "U")
                                    {
                                        // Shortcut nodes of category U list the current user's
                                        // shortcut objects, ordered by the key of each row's own
                                        // level and then by name.
                                        String strcut = "select objid, parent_objid, kategori, navn, nivaa,k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, image_id, utstyr_k, individoppf, fysiskutstyr, status, endret_dato from utstyr where objid in (select objectid from user_shortcuts where userid = '" + cStartData.JTUser + "' and kategori = '" + jtnode.ObjectCategory + "') order by case when nivaa = 1 then k1 when nivaa = 2 then k2 when nivaa = 3 then k3 when nivaa = 4 then k4 when nivaa = 5 then k5 when nivaa = 6 then k6 when nivaa = 7 then k7 when nivaa = 8 then k8 when nivaa = 9 then k9 when nivaa = 10 then k10 end, navn";
                                        tree_sql = strcut;
                                        objsql.treeobj_table = "utstyr";
                                    }
                                    else if (jtnode.NodeType == "USERQUERY")
                                    {
                                    }
                                }
                                else
                                {
                                    // The loop collects up to eight characters before the dot,
                                    // stopping at a space, to form the alias used in the
                                    // replacements that follow.
                                    if (tree_sql.Contains("valid_objects"))
                                    {
                                        int alias_pos = tree_sql.IndexOf("valid_objects");
                                        string alias = "";
                                        if (alias_pos > 0 && tree_sql.Substring(alias_pos - 1, 1) == ".")
                                        {
                                            for (int i = 2; i < 10; i++)
                                            {
                                                if (alias_pos - i > 0)
                                                {
                                                    string ch = tree_sql.Substring(alias_pos - i, 1);
                                                    if (ch == " ") { break; } else { alias = ch + alias; }
                                                }
                                            }
                                        }
                                        tree_sql = tree_sql.Replace(alias + "valid_objects_jp", "1=1");
                                        tree_sql = tree_sql.Replace(alias + "valid_objects_tilst", "1=1");
                                        tree_sql = tree_sql.Replace(alias + "valid_objects_rcm", "1=1");

                                        tree_sql = tree_sql.Replace(alias + "valid_objects", "1=1");

                                    }
                                    // valid_areas gets the area filter from GetValidAreaSQL(true);
                                    // valid_admareas gets the ADM area codes, or "(1 = 0)", which
                                    // matches no row, when there are none.
                                    if (tree_sql.IndexOf("valid_areas") > -1)
                                    {
                                        string validareawhere = cStartData.GetValidAreaSQL(true);
                                        tree_sql = tree_sql.Replace("valid_areas", validareawhere);
                                    }
                                    if (tree_sql.IndexOf("valid_admareas") > -1)
                                    {
                                        string myareacodes = cStartData.ValidAreaCodes("ADM");
                                        string s_admareas = "";
                                        if (myareacodes.Length == 0) { s_admareas = "(1 = 0)"; }
                                        else { s_admareas = "(" + myareacodes + ") "; }
                                        tree_sql = tree_sql.Replace("valid_admareas", s_admareas);
                                    }
                                }
                                // User query nodes always show list objects and never summary
                                // folders.
                                if (jtnode.NodeType == "USERQUERY") { objsql.show_listobjects = "J"; objsql.obj_folders = ""; }
                            }
                        }
                        catch (DatabaseException e)
                        {
                            if (showerror)
                            {
                                cUserMessage.ShowMessage(e.DatabaseMessage);
                            }
                            errormessage = e.DatabaseMessage;
                        }

                        if (!b_makesqltext)
                        {
                            // sql_textfolders is prepared once from obj_folders, and
                            // obj_folders_current starts equal to it for UpdateObjFolders. The
                            // main tree query is appended last to tree_sql, after any individual
                            // or form queries, and a list SQL, if present, becomes a one-item
                            // list_sql.
                            objsql.sql_textfolders = ObjFolders(conn, jtnode, objsql.obj_folders);
                            objsql.obj_folders_current = objsql.obj_folders;

                            OneSQL onet = new OneSQL();
                            onet.s_sql = tree_sql;
                            onet.s_table = objsql.treeobj_table;
                            treesql_list.Add(onet);
                            objsql.tree_sql = treesql_list;

                            if (list_sql.Length > 0)
                            {
                                ArrayList l_sql = new ArrayList();
                                OneSQL onel = new OneSQL();
                                onel.s_sql = list_sql;
                                onel.s_table = objsql.treeobj_table;
                                l_sql.Add(onel);
                                objsql.list_sql = l_sql;
                            }
                        }
                        // The new entry is added and indexed only when no entry was found; its key
                        // uses objsql.cat_type, where null concatenates as empty, matching
                        // GetSQLText.
                        if (!b_syscateg)
                        {
                            int i_index = cJTGetDataLists.objsqltexts.Add(objsql);
                            HTValues h = new HTValues();
                            h.i_index = i_index;
                            h.b_list = false;
                            cJTGetDataLists.ht_objsqltexts.Add(objsql.nodetype + "-" + objsql.category + "-" + objsql.cat_type, h);
                            s_syscateg = objsql.nodetype + "-" + objsql.category + "-" + objsql.cat_type;
                            b_syscateg = true;
                            s_use_syscateg = s_syscateg;
                        }
                    }
                    // For List, or when expanding, list columns are read in FOLDER mode for the
                    // entry's list name, or the category, and merged: an empty list_sql gets the
                    // listledetekster statement, and a single one keeps its SQL but takes the
                    // listledetekster table name when given. While b_list stays false this repeats
                    // on every List call.
                    if (s_side == "List" | b_expandlistdata)
                    {
                        ObjSQL objsql = (ObjSQL)cJTGetDataLists.objsqltexts[((HTValues)cJTGetDataLists.ht_objsqltexts[s_use_syscateg]).i_index];
                        string listname = "";
                        if (objsql.list_name != null && objsql.list_name.Length > 0)
                        {
                            listname = objsql.list_name;
                        }
                        else
                        {
                            listname = jtnode.ObjectCategory;
                        }

                        string dsaccessmode = "FOLDER";
                        string s_listsql = "";
                        string s_accliste = "";
                        string s_tablename = "";
                        GetListConfigData(conn, dsaccessmode, ref listname, out s_listsql, out s_tablename, out s_accliste, jtnode, null);

                        if (objsql.list_sql == null)
                        {
                            objsql.list_sql = new ArrayList();
                        }
                        if (objsql.list_sql.Count == 0)
                        {
                            OneSQL osqldata = new OneSQL();
                            osqldata.s_sql = s_listsql;
                            osqldata.s_table = s_tablename;
                            objsql.list_sql.Add(osqldata);
                        }
                        else if (objsql.list_sql.Count == 1)
                        {
                            OneSQL tmpsql;
                            tmpsql = (OneSQL)objsql.list_sql[0];
                            if (s_tablename.Length > 0) { tmpsql.s_table = s_tablename; }
                            objsql.list_sql[0] = tmpsql;
                        }

                        // These changes exist only in the local copy of the struct until the
                        // write-back on the next line.
                        objsql.obj_acc = s_accliste;
                        objsql.listdata = true;      // Kolonneliste, brukes til currency
                        objsql.list_name = listname;
                        cJTGetDataLists.objsqltexts[((HTValues)cJTGetDataLists.ht_objsqltexts[s_use_syscateg]).i_index] = objsql;
                    }
                }
            }
            catch (DatabaseException e)
            {
                if (showerror)
                {
                    cUserMessage.ShowMessage(e.DatabaseMessage);
                }
                errormessage = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                if (showerror)
                {
                    cUserMessage.ExceptionHandling(e);
                }
                errormessage = e.Message;
            }
            return ((HTValues)cJTGetDataLists.ht_objsqltexts[s_use_syscateg]).i_index;
        }

        /// <summary>
        /// Returns the show_code flag of the node's tree configuration, building it when needed, or
        /// "N" when the index is out of range.
        /// </summary>
        public static string GetShowCode(DatabaseHandler conn, cNodeType jtnode)
        {
            int objindex = GetConfigIndex(conn, jtnode, "Tree", false);
            if (objindex > -1 && cJTGetDataLists.objsqltexts.Count > objindex)
            {
                cJTGetDataLists.ObjSQL ds = (cJTGetDataLists.ObjSQL)cJTGetDataLists.objsqltexts[objindex];
                return ds.show_code;
            }

            return "N";
        }

        /// <summary>
        /// Builds a filter from the RCM parent codes found by cObject.GetRCMParentCodes. Example:
        /// parent objectid 12 and funksjon F1 give "(parent_objectid = 12 and funksjon = 'F1')".
        /// Text codes have their quotes doubled, while the parent id is inserted as it is. With no
        /// codes at all it returns "(1 = 0)", which matches no row.
        /// </summary>
        private static string GetRCMParentWhere(DatabaseHandler conn, cNodeType jtnode)
        {
            string afunk = "";
            string afunkfeil = "";
            string afeilmode = "";
            string afeilaarsak = "";

            string s_parentobjectid = "";

            cObject.GetRCMParentCodes(conn, jtnode, ref afunk, ref afunkfeil, ref afeilmode, ref afeilaarsak, ref s_parentobjectid);
            afunk = EscapeLiteral(afunk);
            afunkfeil = EscapeLiteral(afunkfeil);
            afeilmode = EscapeLiteral(afeilmode);
            afeilaarsak = EscapeLiteral(afeilaarsak);

            string s_where = "";
            if (s_parentobjectid.Length > 0)
            {
                s_where = "parent_objectid = " + s_parentobjectid + "";
            }
            if (afunk.Length > 0)
            {
                if (s_where.Length > 0)
                {
                    s_where = s_where + " and funksjon = '" + afunk + "'";
                }
                else
                {
                    s_where = "funksjon = '" + afunk + "'";
                }
            }
            if (afunkfeil.Length > 0)
            {
                if (s_where.Length > 0)
                {
                    s_where = s_where + " and funkfeil = '" + afunkfeil + "'";
                }
                else
                {
                    s_where = "funkfeil = '" + afunkfeil + "'";
                }
            }
            if (afeilmode.Length > 0)
            {
                if (s_where.Length > 0)
                {
                    s_where = s_where + " and feilmode = '" + afeilmode + "'";
                }
                else
                {
                    s_where = "feilmode = '" + afeilmode + "'";
                }
            }
            if (afeilaarsak.Length > 0)
            {
                if (s_where.Length > 0)
                {
                    s_where = s_where + " and feilaarsak = '" + afeilaarsak + "'";
                }
                else
                {
                    s_where = "feilaarsak = '" + afeilaarsak + "'";
                }
            }
            if (s_where.Length > 0)
            {
                return "(" + s_where + ")";
            }
            else
            {
                return "(1 = 0)";
            }
        }

        /// <summary>
        /// Henter feltliste fra cfields til en kategori/tabell
        /// </summary>
        /// <param name="s_cat">t19feil,t24jobb_historikk,t100jobbplan,t160tilstander,t163rcm_analyse,t11bruker,t129anmod_bestilling</param>
        /// <returns></returns>
        private static string GetFieldList(string s_cat, string s_table)
        {
            // Picks a column list by table name, found anywhere in s_cat ignoring case, or by
            // exact category code; the first matching branch wins, so a text naming two tables
            // gets the list of the earlier branch. Unknown or null input gives " 0 as objectid ".
            if (s_cat != null)
            {
                if (s_cat.ToLower().IndexOf("t119feil") > -1 || s_cat == "F" || s_cat == "A")
                {
                    return cDefect.DefectFields;
                }
                else if (s_cat.ToLower().IndexOf("t24jobb_historikk") > -1 || s_cat == "J" || s_cat == "HISTORY")
                {
                    return cJob.JobFields;
                }
                else if (s_cat.ToLower().IndexOf("t100jobbplan") > -1 || s_cat == "JP")
                {
                    return cJobPlanRow.JobPlanFields;
                }
                else if (s_cat.ToLower().IndexOf("t29jobb_spesifikasjon") > -1 || s_cat == "JS" || s_cat == "JOBSPEC")
                {
                    return cJobSpes.JobSpesFields;
                }
                else if (s_cat.ToLower().IndexOf("t163rcm_analyse") > -1 || s_cat.IndexOf("ANALYSE")>-1 || s_cat.IndexOf("RCM") > -1 || s_cat.IndexOf("ROS") > -1 || s_cat.IndexOf("FMC") > -1 || s_cat.IndexOf("FME") > -1 || s_cat.IndexOf("HAZ") > -1)
                {
                    return cAnalysis.Fields_t163rcm_analyse;
                }
                else if (s_cat.ToLower().IndexOf("utstyr") > -1 || s_cat == "U" || s_cat == "ADM" || s_cat == "DP")
                {
                    return WELDEBEX.cEquipment.EquipmentFields;
                }
                else if (s_cat.ToLower().IndexOf("t09bestilling") > -1 || s_cat == "ANMODN" || s_cat == "BESTORDER")
                {
                    return cRelTables.Fields_t09bestilling;
                }
                else if (s_cat.ToLower().IndexOf("t09behovsmelding") > -1 || s_cat == "BEHOV")
                {
                    return cRequirement.Fields_t09behovsmelding;
                }
                else if (s_cat.ToLower().IndexOf("t160tilstander") > -1 || s_cat == "T" || s_cat == "MALEPKT")
                {
                    return cRelTables.Fields_t160tilstander;
                }
                else if (s_cat.ToLower().IndexOf("t11bruker") > -1 || s_cat == "BRUKERE" || s_cat == "P")
                {
                    return " brukerid, navn, passord, stilling, avdeling, telefon, status, telefax, epost, rol_sup, rol_kod, rol_inns, utstyr, lager, jobspes, jobordre, feilrapp, palegg, budsjett, avtale, laas, dokument, korrespond, okonomi, rol_rut, rcm, type, profil, avvik, support, prosjekt, timereg, miljo, bestilling, media, createjob_priv, planjob_priv, closejob_priv, movejob_priv, permitstart_priv, permitend_priv, sprak, osauthent, dok_sjekkut_sti,objectid, userimage, brukerrolle, maledata, jtcolors, panelsetup, arkiv, prk,eba, utleie, cad, energi, nokkelreg, renhold, tilstandsreg, vedlikehold, kjopsalg, utviklsak, grunneiendommer, bruksretter, kunderep, dbuserid, usermustchangepassword, created_by, created_date, modified_by, modified_date ";
                }
                else if (s_cat.ToLower().IndexOf("t155konteringsbilag") > -1 || s_cat.StartsWith("BILAG"))
                {
                    return cInvoice.InvoiceFields;
                }
                else if (s_cat.ToLower().IndexOf("t142mottak") > -1 || s_cat.StartsWith("MOTTAK"))
                {
                    return cRelTables.Fields_t142mottak;
                }
                else
                {
                    return " 0 as objectid ";
                }
            }
            else
            {
                return " 0 as objectid ";
            }
        }

        /// <summary>
        /// Builds a key filter from the node's equipment path: for each level up to NodeLevel, kN
        /// must equal the path value, or '.' when the path lacks it. Example: level 2 with k1 "A"
        /// and k2 "B" gives "(k1 = 'A' and k2 = 'B' and nivaa &gt; 0)". EBL code plans require
        /// nivaa above NoOfEquipLevels minus 6 instead. On any error " 1 = 1 " is returned, which
        /// filters nothing.
        /// </summary>
        private static string GetParentLevelCodes(DatabaseHandler conn, cNodeType jtnode)
        {
            string s_where = " 1 = 1 ";
            try
            {
                string s_tiltabel = "";
                Hashtable h = cCommonSQL.GetEquipmentPath(conn, jtnode.NodeCode, ref s_tiltabel);
                int i_nivaa = jtnode.NodeLevel;

                string s_tmp = "";
                if (i_nivaa > 0)
                {
                    if (h.ContainsKey("k1"))
                    {
                        s_tmp = "k1 = '" + EscapeLiteral(h["k1"].ToString()) + "'";
                    }
                    else
                    {
                        s_tmp = "k1 = '.'";
                    }
                }
                if (i_nivaa > 1)
                {
                    if (h.ContainsKey("k2"))
                    {
                        s_tmp = s_tmp + " and k2 = '" + EscapeLiteral(h["k2"].ToString()) + "'";
                    }
                    else
                    {
                        s_tmp += " and k2 = '.'";
                    }
                }
                if (i_nivaa > 2)
                {
                    if (h.ContainsKey("k3"))
                    {
                        s_tmp = s_tmp + " and k3 = '" + EscapeLiteral(h["k3"].ToString()) + "'";
                    }
                    else
                    {
                        s_tmp += " and k3 = '.'";
                    }
                }
                if (i_nivaa > 3)
                {
                    if (h.ContainsKey("k4"))
                    {
                        s_tmp = s_tmp + " and k4 = '" + EscapeLiteral(h["k4"].ToString()) + "'";
                    }
                    else
                    {
                        s_tmp += " and k4 = '.'";
                    }
                }
                if (i_nivaa > 4)
                {
                    if (h.ContainsKey("k5"))
                    {
                        s_tmp = s_tmp + " and k5 = '" + EscapeLiteral(h["k5"].ToString()) + "'";
                    }
                    else
                    {
                        s_tmp += " and k5 = '.'";
                    }
                }
                if (i_nivaa > 5)
                {
                    if (h.ContainsKey("k6"))
                    {
                        s_tmp = s_tmp + " and k6 = '" + EscapeLiteral(h["k6"].ToString()) + "'";
                    }
                    else
                    {
                        s_tmp += " and k6 = '.'";
                    }
                }
                if (i_nivaa > 6)
                {
                    if (h.ContainsKey("k7"))
                    {
                        s_tmp = s_tmp + " and k7 = '" + EscapeLiteral(h["k7"].ToString()) + "'";
                    }
                    else
                    {
                        s_tmp += " and k7 = '.'";
                    }
                }
                if (i_nivaa > 7)
                {
                    if (h.ContainsKey("k8"))
                    {
                        s_tmp = s_tmp + " and k8 = '" + EscapeLiteral(h["k8"].ToString()) + "'";
                    }
                    else
                    {
                        s_tmp += " and k8 = '.'";
                    }

                }
                if (i_nivaa > 8)
                {
                    if (h.ContainsKey("k9"))
                    {
                        s_tmp = s_tmp + " and k9 = '" + EscapeLiteral(h["k9"].ToString()) + "'";
                    }
                    else
                    {
                        s_tmp += " and k9 = '.'";
                    }
                }
                if (i_nivaa > 9)
                {
                    if (h.ContainsKey("k10"))
                    {
                        s_tmp = s_tmp + " and k10 = '" + EscapeLiteral(h["k10"].ToString()) + "'";
                    }
                    else
                    {
                        s_tmp += " and k10 = '.'";
                    }
                }
                if (cStartData.CodePlanName == "EBL")
                {
                    s_where = "(" + s_tmp + " and nivaa > " + (cStartData.NoOfEquipLevels - 6).ToString() + ")";
                }
                else if (cStartData.CodePlanName == "EBA")
                {
                    s_where = "(" + s_tmp + " and nivaa > 0)";
                }
                else if (cStartData.CodePlanName == "TFM")
                {
                    s_where = "(" + s_tmp + " and nivaa > 0)";
                }
                else
                {
                    // Grunneiendommer og grupper
                    s_where = "(" + s_tmp + " and nivaa > 0)";
                }
            }
            catch (DatabaseException)
            {
            }
            catch (Exception)
            {
            }
            return s_where;
        }

        /// <summary>
        /// Turns the {column} parts of a name format into an order by clause: "{navn} - {k1}" gives
        /// " order by navn, k1". Text without a complete pair gives "".
        /// </summary>
        public static string GetOrderBy(string s_cc)
        {
            string s_order = "";
            string s_cols = s_cc;
            bool b_cols = true;
            do
            {
                int i_cstart = s_cols.IndexOf("{");
                int i_cend = s_cols.IndexOf("}");
                if (i_cstart > -1 && i_cend > -1 && i_cend > i_cstart)
                {
                    string s_col = s_cols.Substring(i_cstart + 1, i_cend - i_cstart - 1);
                    s_order = s_order + ", " + s_col;
                }
                else
                {
                    b_cols = false;
                }
                // After the last pair i_cend is -1 and Substring(0) keeps the text, but the loop
                // still ends because b_cols is false.
                s_cols = s_cols.Substring(i_cend + 1);
            } while (b_cols);
            if (s_order.Length > 0) { return " order by " + s_order.Substring(2) + ""; }
            return "";
        }

        /// <summary>
        /// Uses the node's row and code as the sources for placeholder values.
        /// </summary>
        public static string ParseSelectStmt(cNodeType jtnode, string s_sql, string s_caption)
        {
            return ParseSelectStmt(jtnode.NodeRow, jtnode.NodeCode, s_sql, s_caption);
        }

        public static string ParseSelectStmt(DataRow dr, string s_nodecode, string s_sql)
        {
            return ParseSelectStmt(dr, s_nodecode, s_sql, null);
        }

        public static string ParseSelectStmt(DataRow dr, string s_nodecode, string s_sql, string s_caption)
        {
            return ParseSelectStmt(dr, s_nodecode, s_sql, s_caption, false);
        }

        /// <summary>
        /// Replaces each {field} placeholder in s_sql. The value comes from a NodeRow column of
        /// that name, else from the next part of a code like "A-&gt;B" ("A" for the first such
        /// placeholder, "B" for the second and any after it), else a default: "0", or "" for a
        /// quoted placeholder ("%" with b_usedefaultall). Every occurrence of the same placeholder
        /// is replaced at once.
        /// </summary>
        public static string ParseSelectStmt(DataRow dr, string s_nodecode, string s_sql, string s_caption, bool b_usedefaultall)
        {
            string s_sqlmain = s_sql;
            bool b_start = true;
            int start_pos = 0;
            int i_sql = s_sqlmain.Length;
            string node_code = s_nodecode;
            while (b_start)
            {
                if (s_sqlmain.Contains("{") && s_sqlmain.Contains("}") && s_sqlmain.Length > start_pos)
                {
                    int pos = s_sqlmain.IndexOf("{", start_pos);
                    if (pos > -1)
                    {
                        start_pos = s_sqlmain.IndexOf("}", pos);
                        if (start_pos > pos + 1)
                        {
                            string s_replacefield = s_sqlmain.Substring(pos + 1, start_pos - pos - 1);
                            string use_code = "0";

                            // The quoted form '{x}' gets an empty default so the literal stays a
                            // valid empty string.
                            if (s_sqlmain.Contains("'{" + s_replacefield + "}'"))
                            {
                                use_code = "";
                                if (b_usedefaultall) { use_code = "%"; }
                            }
                            if (dr != null && dr.Table.Columns.Contains(s_replacefield))
                            {
                                use_code = dr[s_replacefield].ToString();
                            }
                            else
                            {
                                if (node_code != null && node_code.Length > 0)
                                {
                                    int ip = node_code.IndexOf("->");
                                    if (ip > -1)
                                    {
                                        // A code ending in "->" leaves "%" for the placeholders
                                        // that follow.
                                        use_code = node_code.Substring(0, ip);
                                        if (node_code.Length > ip + 2)
                                        {
                                            node_code = node_code.Substring(ip + 2);
                                        }
                                        else { node_code = "%"; }
                                    }
                                    else { use_code = node_code; }
                                }
                            }

                            // A placeholder already inside quotes gets the escaped value alone;
                            // integer values from non-string columns, and integer objid or
                            // objectid values, go in bare; anything else is quoted and escaped,
                            // e.g. "O'Neil" becomes 'O''Neil'.
                            if (pos > 1 && s_sqlmain.Substring(pos - 1, 1) == "'")
                            {
                                s_sqlmain = s_sqlmain.Replace("{" + s_replacefield + "}", EscapeLiteral(use_code));
                            }
                            else if (cFunctions.IsIntegerNumber(use_code) && dr != null && dr.Table.Columns.Contains(s_replacefield) && dr[s_replacefield].GetType().Name != "String")
                            {
                                s_sqlmain = s_sqlmain.Replace("{" + s_replacefield + "}", use_code);
                            }
                            else if (cFunctions.IsIntegerNumber(use_code) && (s_replacefield.ToLower() == "objid" || s_replacefield.ToLower() == "objectid"))
                            {
                                s_sqlmain = s_sqlmain.Replace("{" + s_replacefield + "}", use_code);
                            }
                            else
                            {
                                s_sqlmain = s_sqlmain.Replace("{" + s_replacefield + "}", "'" + EscapeLiteral(use_code) + "'");
                            }
                            // start_pos moves by the change in length so the scan continues after
                            // the inserted text; replacing "{objid}" (7 characters) with "42"
                            // moves it back by 5.
                            start_pos = start_pos + (s_sqlmain.Length - i_sql);
                            i_sql = s_sqlmain.Length;
                        }
                        else
                        {
                            b_start = false;
                        }
                        if (s_sqlmain.Length <= start_pos + 1)
                        {
                            b_start = false;
                        }
                    }
                    else
                    {
                        b_start = false;
                    }
                }
                else
                {
                    b_start = false;
                }
            }
            // With a caption, an order by built from its {column} parts is added unless the
            // statement already has "order by" or contains " join " in any case; "_lang" in it
            // becomes the language suffix. Caption "{navn}" appends " order by navn".
            if (s_caption != null && s_caption.Length > 0 && !s_sqlmain.Contains("order by") && !s_sqlmain.ToLower().Contains(" join "))
            {
                s_sqlmain = s_sqlmain + GetOrderBy(s_caption).Replace("_lang", "_" + FDVLib.cStartData.LangSuffix);
            }
            return s_sqlmain;
        }

        /// <summary>
        /// Short form with empty object, owner and category and no node.
        /// </summary>
        public static string ReplaceSQLText(DatabaseHandler conn, string s_sql_in)
        {
            return ReplaceSQLText(conn, s_sql_in, "", "", "", null);
        }

        /// <summary>
        /// Same as the full form with b_fromtree false.
        /// </summary>
        public static string ReplaceSQLText(DatabaseHandler conn, string s_sql_in, string s_objin, string s_objowner, string s_cat, cNodeType jtnode)
        {
            return ReplaceSQLText(conn, s_sql_in, s_objin, s_objowner, s_cat, jtnode, false);
        }

        /// <summary>
        /// Henter og behandler spesielle SQL strenger som p_..._p er nøkkelord for
        /// </summary>
        /// <param name="s_sql_in"></param>
        /// <param name="s_objin"></param>
        /// <param name="s_objowner"></param>
        /// <param name="s_cat"></param>
        /// <returns></returns>
        public static string ReplaceSQLText(DatabaseHandler conn, string s_sql_in, string s_objin, string s_objowner, string s_cat, cNodeType jtnode, bool b_fromtree)
        {
            // Fills the keyword placeholders of a configured statement. Only one delimiter style
            // applies per call: "{_name_}" when the text has "{_", "{name}" when it has any "{",
            // and "p_name_p" otherwise, so a text mixing braces with p_userid_p-style markers
            // keeps the latter. Area and privilege markers are then expanded, and with a node the
            // remaining {field} parts are filled by ParseSelectStmt, using '%' for empty quoted
            // values.
            string s_objid = s_objin;
            if ((s_cat == "RCM" || s_cat == "GROV" || (s_cat != null && s_cat.StartsWith("ROS"))))
            {
                // For RCM, GROV and ROS categories the object codes "55", "67" and "68" are used
                // as "50".
                if (s_objin == "55" || s_objin == "67" || s_objin == "68")
                {
                    s_objid = "50";
                }
            }
            string s_objtype = "";
            string s_sql = s_sql_in;
            string start = "p_";
            string slutt = "_p";

            // Hvis det er {_"s" match på for å inkludere {_ i søkingen som dspsql brukes for dokumentmalene
            if (s_sql.IndexOf("{_") > -1)
            {
                start = "{_";
                slutt = "_}";
            }
            else if (s_sql.IndexOf("{") > -1)
            {
                start = "{";
                slutt = "}";
            }

            try
            {
                // Henter kun ut tabell navnet fra sqlstrengen
                int p = s_sql.IndexOf(" from ");
                if (p > -1)
                {
                    string s = s_sql.Substring(p + 5).TrimStart();
                    int p2 = s.IndexOf(" ");
                    if (p2 > -1)
                    {
                        s_objtype = s.Substring(0, p2).Trim();
                    }
                }
            }
            catch { }

            // With the DOKUMENT_AVANSERT module the marker becomes a read-privilege check on each
            // document row; without it, the marker is removed.
            if (s_sql.Contains("check_dok_priv"))
            {
                string fl = "";
                if (FDVLib.cStartData.CheckModule("DOKUMENT_AVANSERT"))
                {
                    fl = " and (" + FDVLib.isyDBC.GetFunctionName("jobt_dbpk", "dok_priv_les") + "(objectid, '" + FDVLib.cStartData.MyDepartment + "', '" + FDVLib.cStartData.JTUser + "') = 1 or reg_som <> 'Dokument')";
                }
                s_sql = s_sql.Replace("check_dok_priv", fl);
            }

            // "_lang" becomes "_" plus the language suffix throughout, so with suffix "en"
            // beskrivelse_lang becomes beskrivelse_en.
            s_sql = s_sql.Replace("_lang", "_" + cStartData.LangSuffix);
            string objid = s_objid;
            // With no object id a bare marker becomes "0" and a quoted one '' so the comparison
            // stays valid SQL.
            if (objid == null || objid.Length == 0)
            {
                objid = "0";
                if (s_sql.Contains("'" + start + "objectid" + slutt + "'"))
                {
                    objid = "";
                }
            }
            s_sql = s_sql.Replace(start + "objectid" + slutt, objid);

            if (jtnode != null && jtnode.LevelCode != null)
            {
                // LevelCode fills the kode marker only when the node has one; otherwise the marker
                // stays.
                s_sql = s_sql.Replace(start + "kode" + slutt, jtnode.LevelCode);
            }

            // The RCM parent and equipment level markers are expanded only when a node is given.
            if (jtnode != null && s_sql.IndexOf(start + "rcmparentcodes" + slutt) > -1)
            {
                string rcmparentwhere = GetRCMParentWhere(conn, jtnode);
                s_sql = s_sql.Replace(start + "rcmparentcodes" + slutt, rcmparentwhere);
            }

            if (jtnode != null && s_sql.IndexOf(start + "equiplevelcode" + slutt) > -1)
            {
                string equiplevelcode = GetParentLevelCodes(conn, jtnode);
                s_sql = s_sql.Replace(start + "equiplevelcode" + slutt, equiplevelcode);
            }
            // An oko_aar or oko_periode comparison takes NodeProperty1 or NodeProperty2; an empty
            // or "0" value turns the whole comparison into 1=1, dropping that filter.
            if (jtnode != null)
            {
                if (s_sql.IndexOf("oko_aar = " + start + "aar" + slutt + "") > -1)
                {
                    if (jtnode.NodeProperty1 != null && jtnode.NodeProperty1.Length > 0 && jtnode.NodeProperty1 != "0")
                    {
                        s_sql = s_sql.Replace(start + "aar" + slutt + "", jtnode.NodeProperty1);
                    }
                    else { s_sql = s_sql.Replace("oko_aar = " + start + "aar" + slutt + "", "1=1"); }
                }
                if (s_sql.IndexOf("oko_periode = " + start + "periode" + slutt + "") > -1)
                {
                    if (jtnode.NodeProperty2 != null && jtnode.NodeProperty2.Length > 0 && jtnode.NodeProperty2 != "0")
                    {
                        s_sql = s_sql.Replace(start + "periode" + slutt + "", jtnode.NodeProperty2);
                    }
                    else { s_sql = s_sql.Replace("oko_periode = " + start + "periode" + slutt + "", "1=1"); }
                }
            }
            s_sql = s_sql.Replace(start + "userid" + slutt + "", cStartData.JTUser);
            s_sql = s_sql.Replace(start + "username" + slutt + "", cStartData.MyName);
            s_sql = s_sql.Replace(start + "userdep" + slutt + "", cStartData.MyDepartment);
            s_sql = s_sql.Replace(start + "usercode" + slutt + "", cStartData.MyPersonCode);

            // The current date is written as dd.MM.yyyy, and the dateformat marker supplies the
            // matching database mask "dd.mm.yyyy".
            s_sql = s_sql.Replace(start + "now" + slutt + "", System.DateTime.Now.ToString("dd.MM.yyyy"));
            s_sql = s_sql.Replace(start + "dateformat" + slutt + "", "dd.mm.yyyy");
            s_sql = s_sql.Replace(start + "profilid" + slutt + "", s_objowner);
            // The field list is chosen from s_cat first; the table name parsed above is passed as
            // the second argument.
            s_sql = s_sql.Replace(start + "feltliste" + slutt + "", GetFieldList(s_cat, s_objtype));
            if (s_sql.Contains("p_feltliste"))
            {
                s_sql = s_sql.Replace("p_feltlisteLEALEASE_p", FDVSQL.Objektklasser.LeieKontrakt.LeaLeaseFeltliste);
            }
            // CondIncludeLike becomes "=" when cFunctions.CondIncludeLike is "J" and is removed
            // otherwise.
            s_sql = s_sql.Replace("CondIncludeLike", FDVLib.cFunctions.CondIncludeLike == "J" ? "=" : "");
            // These always-true-looking comparisons are swapped for the invoice filters built by
            // cInvoice for the current user.
            if (s_sql.IndexOf("'p_mine_p' = 'p_dine_p'") > -1) { s_sql = s_sql.Replace("'p_mine_p' = 'p_dine_p'", cInvoice.MyInvoicesWhere(conn)); }
            if (s_sql.IndexOf("'p_minepriv_p' = 'p_dinepriv_p'") > -1) { s_sql = s_sql.Replace("'p_minepriv_p' = 'p_dinepriv_p'", cInvoice.MyInvoicesPrivWhere(conn)); }

            if (s_sql.IndexOf("valid_dokpriv") > -1)
            {
                if (FDVLib.cStartData.CheckModule("DOKUMENT_AVANSERT"))
                {
                    string f = "(" + FDVLib.isyDBC.GetFunctionName("jobt_dbpk", "dok_priv_les") + "(objectid, '" + FDVLib.cStartData.MyDepartment + "', '" + FDVLib.cStartData.JTUser + "') = 1 or reg_som <> 'Dokument')";
                    s_sql = s_sql.Replace("valid_dokpriv", f);
                }
                else
                {
                    s_sql = s_sql.Replace("valid_dokpriv", "1=1");
                }
            }
            // valid_objects markers restrict rows to objects in the user's areas. The alias is
            // read backwards from the dot, stopping at a space or "(", so "and r.valid_objects"
            // gives "r.". The suffixed markers are replaced before the plain one, since replacing
            // "valid_objects" first would leave text like "1=1_jp". With no area limit all become
            // 1=1; otherwise _jp takes the area filter itself, _rcm becomes 1=1, and the others
            // let through rows with no utstyr object or with one inside the areas.
            if (s_sql.Contains("valid_objects"))
            {
                int alias_pos = s_sql.IndexOf("valid_objects");
                string alias = "";
                if (alias_pos > 0 && s_sql.Substring(alias_pos - 1, 1) == ".")
                {
                    for (int i = 2; i < 10; i++)
                    {
                        if (alias_pos - i > 0)
                        {
                            string ch = s_sql.Substring(alias_pos - i, 1);
                            if (ch == " " || ch == "(") { break; } else { alias = ch + alias; }
                        }
                    }
                }
                alias = (alias.Length > 0 ? alias + "." : "");
                string validareawhere = cStartData.GetValidAreaSQL(b_fromtree);
                string l = cStartData.GetObjectPrivs("validprobld", true);
                string o = cStartData.GetObjectPrivs("validpro", true);

                if (validareawhere.Length == 0 || validareawhere.Trim() == "(1 = 1)")
                {
                    s_sql = s_sql.Replace(alias + "valid_objects_jp", "1=1");
                    s_sql = s_sql.Replace(alias + "valid_objects_tilst", "1=1");
                    s_sql = s_sql.Replace(alias + "valid_objects_rcm", "1=1");
                    s_sql = s_sql.Replace(alias + "valid_objects", "1=1");
                }
                else
                {
                    s_sql = s_sql.Replace(alias + "valid_objects_jp", validareawhere);
                    s_sql = s_sql.Replace(alias + "valid_objects_rcm", "1=1");
                    if (alias.Length > 0)
                    {
                        // hvis tom nesting av utstyr valid_objects_tilst brukes i dok. tilknyttninger tabellen som e5ndres p4 server
                        s_sql = s_sql.Replace(alias + "valid_objects_tilst", "(not exists (select 1 from utstyr where objid = " + isyDBC.isyNvl(alias + "uts_objectid", "0") + ") or exists (select 1 from utstyr where objid = " + alias + "uts_objectid and " + validareawhere + "))");
                        s_sql = s_sql.Replace(alias + "valid_objects", "(not exists (select 1 from utstyr where objid = " + isyDBC.isyNvl(alias + "objid", "0") + ") or exists (select 1 from utstyr where objid = " + alias + "objid and " + validareawhere + "))");
                    }
                    else
                    {
                        // hvis ikke alias, sikkert ikke i dok tilknytningstabellen
                        s_sql = s_sql.Replace(alias + "valid_objects_tilst", "(" + isyDBC.isyNvl("uts_objectid", "0") + " not in (select objid from utstyr) or uts_objectid in (select objid from utstyr where " + validareawhere + "))");
                        s_sql = s_sql.Replace(alias + "valid_objects", "(" + isyDBC.isyNvl("objid", "0") + " not in (select objid from utstyr) or objid in (select objid from utstyr where " + validareawhere + "))");
                    }
                }
            }
            // Each 'x' = 'x' marker is true as written and is swapped for the user's object
            // privilege filter only when GetObjectPrivs returns one; otherwise it stays and
            // filters nothing.
            if (s_sql.Contains("'validlease' = 'validlease'"))
            {
                string use_validlease = cStartData.GetObjectPrivs("validlease", true);
                if (use_validlease.Length > 0)
                {
                    s_sql = s_sql.Replace("'validlease' = 'validlease'", use_validlease);
                }
            }
            if (s_sql.Contains("'validprobldgrp' = 'validprobldgrp'"))
            {
                string use_validprobldgrp = cStartData.GetObjectPrivs("validprobldgrp", true);
                if (use_validprobldgrp.Length > 0)
                {
                    s_sql = s_sql.Replace("'validprobldgrp' = 'validprobldgrp'", use_validprobldgrp);
                }
            }
            if (s_sql.Contains("'validprobld' = 'validprobld'"))
            {
                string use_validprobld = cStartData.GetObjectPrivs("validprobld", true);
                if (use_validprobld.Length > 0)
                {
                    s_sql = s_sql.Replace("'validprobld' = 'validprobld'", use_validprobld);
                }
            }
            if (s_sql.Contains("'validprogrp' = 'validprogrp'"))
            {
                string use_validprogrp = cStartData.GetObjectPrivs("validprogrp", true);
                if (use_validprogrp.Length > 0)
                {
                    s_sql = s_sql.Replace("'validprogrp' = 'validprogrp'", use_validprogrp);
                }
            }
            if (s_sql.Contains("'validpro' = 'validpro'"))
            {
                string use_validpro = cStartData.GetObjectPrivs("validpro", true);
                if (use_validpro.Length > 0)
                {
                    s_sql = s_sql.Replace("'validpro' = 'validpro'", use_validpro);
                }
            }

            // For ADM nodes valid_areas is renamed to valid_admareas, which the block below
            // expands, so these two blocks must stay in this order.
            if (s_sql.IndexOf("valid_areas") > -1)
            {
                if (jtnode != null && jtnode.ObjectCategory == "ADM")
                {
                    s_sql = s_sql.Replace("valid_areas", "valid_admareas");
                }
                else
                {
                    string myvalidarea = cStartData.GetValidAreaSQL(b_fromtree);
                    s_sql = s_sql.Replace("valid_areas", myvalidarea);
                }
            }
            // valid_level1 to valid_level3 each take the allowed values for that level from
            // cStartData.
            if (s_sql.IndexOf("valid_level") > -1)
            {
                s_sql = s_sql.Replace("valid_level1", cStartData.ValidLevels(1));
                s_sql = s_sql.Replace("valid_level2", cStartData.ValidLevels(2));
                s_sql = s_sql.Replace("valid_level3", cStartData.ValidLevels(3));
            }

            if (s_sql.IndexOf("valid_departments") > -1)
            {
                string mydepartments = cStartData.ValidDepartments;
                s_sql = s_sql.Replace("valid_departments", mydepartments);
            }
            // No ADM area codes gives "(1 = 0)", matching no row; t100jobbplan statements test
            // uts_kategori, others kategori.
            if (s_sql.IndexOf("valid_admareas") > -1)
            {
                string myareacodes = cStartData.ValidAreaCodes("ADM");
                string s_admareas = "";
                if (myareacodes.Length == 0) { s_admareas = "(1 = 0)"; }
                else if (s_sql.ToLower().Contains(" from t100jobbplan "))
                {
                    s_admareas = "(uts_kategori = 'ADM' and " + myareacodes + ") ";
                }
                else
                {
                    s_admareas = "(kategori = 'ADM' and " + myareacodes + ") ";
                }
                s_sql = s_sql.Replace("valid_admareas", s_admareas);
            }

            // Remaining {field} parts are filled from the node's row and s_objin, with '%' for
            // quoted ones that have no value.
            if (jtnode != null)
            {
                s_sql = ParseSelectStmt(jtnode.NodeRow, s_objin, s_sql, null, true);
            }
            return s_sql;
        }

        /// <summary>
        /// Replaces ten replacetextnavn markers, leftmost first, with level text chosen by
        /// UseCodeAndName: "1" gives h.kN, "2" h.navn, "3" h.kN || ' - ' || h.navn. The character
        /// after the marker is the level, "A" meaning 10, so "min(replacetextnavn3)" in mode 3
        /// becomes "min(h.k3 || ' - ' || h.navn)". The text must hold at least ten markers: with
        /// fewer, IndexOf returns -1 and Substring throws.
        /// </summary>
        public static string ReplaceCodeAndName(string s_sql)
        {
            string sql = s_sql;
            for (int i = 0; i < 10; i++)
            {
                string rpl;

                // First, find the group before the befehl we wish to replace.
                string val = sql.Substring(sql.IndexOf("replacetextnavn") + 15, 1);
                string before = sql.Substring(0, sql.IndexOf("replacetextnavn"));
                string after = sql.Substring(sql.IndexOf("replacetextnavn") + 16);
                if (val == "A") { val = "10"; }
                if (FDVLib.cStartData.UseCodeAndName == "1") { rpl = "h.k" + val; }
                else if (FDVLib.cStartData.UseCodeAndName == "2") { rpl = "h.navn"; }
                else if (FDVLib.cStartData.UseCodeAndName == "3") { rpl = "h.k" + val + " || ' - ' || h.navn"; }
                else { rpl = ""; }
                sql = before + rpl + after;
            }
            return sql;
        }

        /// <summary>
        /// Doubles single quotes for use inside a SQL string literal; null stays null.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Default form with "u." aliases, giving a filter like "(u.objid in (select u.objid from
        /// utstyr u where ...))" wrapped in parentheses.
        /// </summary>
        public static string GetEquipCode(DatabaseHandler conn, cNodeType jtnode)
        {
            return GetEquipCode(conn, jtnode, "u.", "u.", false, "objid");
        }

        /// <summary>
        /// Builds an SQL filter for the node's equipment subtree. Root nodes map codes "50" to "53"
        /// to kategori 'U', 'R', 'BOK' and 'ADM', and any other root gives " 1 = 2 ". Other nodes
        /// with an integer code read their utstyr row and require each key column up to its nivaa
        /// to equal the row's value. Unless b_utstableinsql is set, the filter is wrapped as
        /// "&lt;proprefix&gt;&lt;eqidfield&gt; in (select &lt;prefix&gt;objid from utstyr
        /// &lt;alias&gt; where ...)".
        /// </summary>
        public static string GetEquipCode(DatabaseHandler conn, cNodeType jtnode, string s_prefix, string s_proprefix, bool b_utstableinsql, string s_eqidfield)
        {

            string s_error = "OK";
            string s_code = "";
            try
            {
                if (jtnode.IsRoot)
                {
                    if (jtnode.NodeCode == "50")
                    {

                        s_code = s_prefix + "kategori = 'U'";
                    }
                    else if (jtnode.NodeCode == "51")
                    {

                        s_code = s_prefix + "kategori = 'R'";
                    }
                    else if (jtnode.NodeCode == "52")
                    {

                        s_code = s_prefix + "kategori = 'BOK'";
                    }
                    else if (jtnode.NodeCode == "53")
                    {

                        s_code = s_prefix + "kategori = 'ADM'";
                    }
                    else
                    {
                        s_code = " 1 = 2 ";
                    }
                    if (!b_utstableinsql)
                    {

                        s_code = "(" + s_proprefix + "objid in (select objid from utstyr where " + s_code + "))";
                    }
                    else
                    {

                        s_code = "(" + s_code + ")";
                    }
                }
                else
                {
                    if (jtnode.NodeCode.Length > 0 && FDVLib.cFunctions.IsIntegerNumber(jtnode.NodeCode))
                    {
                        DataSet dshierarki = new System.Data.DataSet();
                        s_error = conn.GetDataSet(dshierarki, "utstyr", "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, nivaa, utstyr_k from utstyr where objid = " + jtnode.NodeCode);
                        if (s_error != "OK")
                        {
                            throw new DatabaseException(s_error);
                        }
                        if (dshierarki.Tables.Count > 0 && dshierarki.Tables[0].Rows.Count > 0)
                        {
                            int i_nivaa = Convert.ToInt32(dshierarki.Tables[0].Rows[0]["nivaa"].ToString());
                            if (i_nivaa > 0)
                            {
                                // '.' stands for an empty key on both sides. Example: nivaa 2 with
                                // k1 "A" and empty k2 gives isyNvl(u.k1,'.') = 'A' and
                                // isyNvl(u.k2,'.') = '.', so rows sharing those first two keys,
                                // the node and its descendants, match.
                                s_code = s_code + FDVLib.isyDBC.isyNvl(s_prefix + "k1", "'.'") + " = '" + EscapeLiteral((dshierarki.Tables[0].Rows[0]["k1"].ToString().Length == 0) ? "." : dshierarki.Tables[0].Rows[0]["k1"].ToString()) + "'";
                            }
                            if (i_nivaa > 1)
                            {
                                s_code = s_code + " and " + FDVLib.isyDBC.isyNvl(s_prefix + "k2", "'.'") + " = '" + EscapeLiteral((dshierarki.Tables[0].Rows[0]["k2"].ToString().Length == 0) ? "." : dshierarki.Tables[0].Rows[0]["k2"].ToString()) + "'";
                            }
                            if (i_nivaa > 2)
                            {
                                s_code = s_code + " and " + FDVLib.isyDBC.isyNvl(s_prefix + "k3", "'.'") + " = '" + EscapeLiteral((dshierarki.Tables[0].Rows[0]["k3"].ToString().Length == 0) ? "." : dshierarki.Tables[0].Rows[0]["k3"].ToString()) + "'";
                            }
                            if (i_nivaa > 3)
                            {
                                s_code = s_code + " and " + FDVLib.isyDBC.isyNvl(s_prefix + "k4", "'.'") + " = '" + EscapeLiteral((dshierarki.Tables[0].Rows[0]["k4"].ToString().Length == 0) ? "." : dshierarki.Tables[0].Rows[0]["k4"].ToString()) + "'";
                            }
                            if (i_nivaa > 4)
                            {
                                s_code = s_code + " and " + FDVLib.isyDBC.isyNvl(s_prefix + "k5", "'.'") + " = '" + EscapeLiteral((dshierarki.Tables[0].Rows[0]["k5"].ToString().Length == 0) ? "." : dshierarki.Tables[0].Rows[0]["k5"].ToString()) + "'";
                            }
                            if (i_nivaa > 5)
                            {
                                s_code = s_code + " and " + FDVLib.isyDBC.isyNvl(s_prefix + "k6", "'.'") + " = '" + EscapeLiteral((dshierarki.Tables[0].Rows[0]["k6"].ToString().Length == 0) ? "." : dshierarki.Tables[0].Rows[0]["k6"].ToString()) + "'";
                            }
                            if (i_nivaa > 6)
                            {
                                s_code = s_code + " and " + FDVLib.isyDBC.isyNvl(s_prefix + "k7", "'.'") + " = '" + EscapeLiteral((dshierarki.Tables[0].Rows[0]["k7"].ToString().Length == 0) ? "." : dshierarki.Tables[0].Rows[0]["k7"].ToString()) + "'";
                            }
                            if (i_nivaa > 7)
                            {
                                s_code = s_code + " and " + FDVLib.isyDBC.isyNvl(s_prefix + "k8", "'.'") + " = '" + EscapeLiteral((dshierarki.Tables[0].Rows[0]["k8"].ToString().Length == 0) ? "." : dshierarki.Tables[0].Rows[0]["k8"].ToString()) + "'";
                            }
                            if (i_nivaa > 8)
                            {
                                s_code = s_code + " and " + FDVLib.isyDBC.isyNvl(s_prefix + "k9", "'.'") + " = '" + EscapeLiteral((dshierarki.Tables[0].Rows[0]["k9"].ToString().Length == 0) ? "." : dshierarki.Tables[0].Rows[0]["k9"].ToString()) + "'";
                            }
                            if (i_nivaa > 9)
                            {
                                s_code = s_code + " and " + FDVLib.isyDBC.isyNvl(s_prefix + "k10", "'.'") + " = '" + EscapeLiteral((dshierarki.Tables[0].Rows[0]["k10"].ToString().Length == 0) ? "." : dshierarki.Tables[0].Rows[0]["k10"].ToString()) + "'";
                            }
                            string s_utstyr_k = dshierarki.Tables[0].Rows[0]["utstyr_k"].ToString();
                            if (s_utstyr_k.StartsWith("PRO"))
                            {
                                if (s_utstyr_k == "PROBLDFLOOR")
                                {
                                }
                            }
                            if (!b_utstableinsql)
                            {
                                // The alias of the inner utstyr is the prefix without its dot, so
                                // "uts." reads "from utstyr uts".
                                s_code = "(" + s_proprefix + s_eqidfield + " in (select " + s_prefix + "objid from utstyr " + s_prefix.Replace(".", "") + " where " + s_code + "))";
                            }
                        }
                        // When no row was found s_code is still empty here, so this gives "()",
                        // which the length check below turns into "".
                        s_code = "(" + s_code + ")";
                        dshierarki.Dispose();
                    }
                }
            }
            catch (DatabaseException e)
            {
                s_error = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_error = e.Message;
            }
            // Non-integer codes and swallowed failures also end with "", which is why callers test
            // Length > 3 before using the result.
            if (s_code.Length < 3) { s_code = ""; }
            return s_code;
        }
    }
}
