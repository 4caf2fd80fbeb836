/*
 * Builds and runs the SQL that fills one DataSet with the rows shown under a selected node, either
 * as tree children (ChilddataForTree) or as list-grid rows (ChilddataForList). Both entry points
 * dispose the previous DataSet and then pick a source. The sources are fixed cases such as job
 * plans, views and user queries, rows of objektklassedefinisjon, or a per-node configuration that
 * GetConfigIndex reads from objektkonfig and listledetekster and caches in static collections
 * keyed by node type, category and type. Query text carries placeholders, which ReplaceSQLText,
 * ParseSelectStmt, GetEquipCode and ReplaceCodeAndName fill with values from the node, its data
 * row and the user's session before cDBConn loads each result as a named table. Private fetchers
 * report failure as a message other than "OK" or by throwing cDBException; the public methods
 * catch it and show it through cUserMessage, so a failed step keeps the tables already loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
    /// <summary>
    /// Each instance owns one DataSet plus the list properties of its last fetch, so two fetches on
    /// the same instance overwrite each other's results. The configuration caches (objsqltexts,
    /// ht_objsqltexts, objectFolderDictionary, i_eqlevel) are static, so every instance reads and
    /// fills the same entries.
    /// </summary>
    public class cJTGetDataLists
    {
        /// <summary>
        /// When true on the tree side, ChildObjects also loads list-grid data for the node into the
        /// same DataSet. GetConfigIndex then also builds the list part of the cached configuration
        /// even though the side is "Tree".
        /// </summary>
        private bool b_expandlistdata = false;
        /// <summary>
        /// On the list side, ChildObjects runs the tree queries only when this is true and the
        /// cached show_treeobjects_in_list flag is "J".
        /// </summary>
        private bool b_fromgrid = false;
        /// <summary>
        /// Captured once in the constructor. Most instance queries go through it, but GetViewData,
        /// the job-plan branch of GetDataForListGrid and the document read in GetUserQueryData read
        /// cActiveConn.ActiveConn directly at call time.
        /// </summary>
        private cDBConn activeconn;
        private bool b_useparams = false;
        /// <summary>
        /// Set by ChildObjects from the cached list_name when tree objects or extra list objects
        /// are loaded for the list side. GetDataForListGrid lets a non-empty value override the
        /// list type after ChildObjects returns. It is not cleared between fetches.
        /// </summary>
        private string s_listname;
        /// <summary>
        /// The DataSet every fetch adds its tables to. ChilddataForList and ChilddataForTree
        /// dispose it and create a new one before each run and return it to the caller. Helper
        /// classes receive it by ref, and the job-plan helper may hand back a different instance
        /// through its DSObject property.
        /// </summary>
        private DataSet objectdata;

        public cJTGetDataLists()
        {
            // All instance-level queries use this connection unless a method reads
            // cActiveConn.ActiveConn itself.
            activeconn = cActiveConn.ActiveConn;
        }

        #region Data member definitions.

        /// <summary>
        /// Store and get SQL for objects.
        /// </summary>
        private static ArrayList objsqltexts;

        /// <summary>
        /// Hashtable with index to array logics.
        /// </summary>
        static System.Collections.Hashtable ht_objsqltexts;

        /// <summary>
        /// Object folder selections already fetched.
        /// </summary>
        private static Dictionary<string, DataSet> objectFolderDictionary;

        /// <summary>
        /// Value stored in ht_objsqltexts for each cache key; it points into objsqltexts rather
        /// than holding the ObjSQL itself.
        /// </summary>
        private struct HTValues
        {
            /// <summary>
            /// Position of the ObjSQL in objsqltexts, as returned by ArrayList.Add.
            /// </summary>
            public int i_index;
            /// <summary>
            /// Written false when GetConfigIndex adds the entry. GetSQLText returns a key for the
            /// "List" side only when this is true; otherwise GetConfigIndex falls back to the
            /// "Tree" key.
            /// </summary>
            public bool b_list;
        }

        #region ObjSQL definition.

        /// <summary>
        /// One cached configuration per node type, category and type, built by GetConfigIndex from
        /// the first matching objektkonfig row or from defaults. It is a struct, so code that
        /// changes a field must write the copy back into objsqltexts, as UpdateObjFolders and
        /// GetConfigIndex do. The flag fields hold "J" or "N".
        /// </summary>
        private struct ObjSQL
        {
            public string nodetype;
            public string category;
            public string cat_type;
            /// <summary>
            /// Node level at the time the entry was built; ChildObjects copies it to the node's
            /// ConfLevel.
            /// </summary>
            public Int32 level;
            /// <summary>
            /// ArrayList of OneSQL queries run on the list side when show_listobjects is "J". It is
            /// filled from objektkonfig listsql or from listledetekster by the list part of
            /// GetConfigIndex.
            /// </summary>
            public ArrayList list_sql;
            /// <summary>
            /// ArrayList of OneSQL queries run in order for the tree. Any individual or schema
            /// queries come first and the main child query last, so their tables are loaded before
            /// it.
            /// </summary>
            public ArrayList tree_sql;
            /// <summary>
            /// "J" lets the list side also run tree_sql, provided FromGrid is set.
            /// </summary>
            public string show_treeobjects_in_list;
            /// <summary>
            /// "J" makes a tree fetch also load the list grid data for the same node.
            /// </summary>
            public string show_listobjects_in_tree;
            public string show_listobjects;
            public string show_treeobjects;
            /// <summary>
            /// Set to "J" only when objektkonfig supplies a non-empty samlemapper value; controls
            /// whether ChildObjects loads summary folders on the tree side.
            /// </summary>
            public string show_objfolders;
            public string obj_table;
            public string treeobj_table;
            /// <summary>
            /// Folder ids as quoted letters, e.g. "'A'-'J'", taken from samlemapper; ObjFolders
            /// reads each quoted id.
            /// </summary>
            public string obj_folders;
            /// <summary>
            /// The subset of obj_folders currently switched on. It starts equal to obj_folders and
            /// is edited by UpdateObjFolders.
            /// </summary>
            public string obj_folders_current;
            public string list_name;
            /// <summary>
            /// Union of jt_objsamlemapper SQL built by ObjFolders from obj_folders_current; empty
            /// when no folder is switched on.
            /// </summary>
            public string sql_textfolders;
            /// <summary>
            /// The akkumulert value from the first listledetekster column row. "Y" makes
            /// GetListData ask GetListDataForObject to widen objid filters to connected objects.
            /// </summary>
            public string obj_acc;
            public string show_code;
            public string name_format;
            /// <summary>
            /// Set true once the list part of GetConfigIndex has filled list_sql, obj_acc and
            /// list_name.
            /// </summary>
            public bool listdata;
            /// <summary>
            /// "objektkonfig" when a configuration row was found; left null when defaults were
            /// used.
            /// </summary>
            public string fromconfigtable;
        }

        #endregion ObjSQL definition.

        #region OneSQL definition

        /// <summary>
        /// A single query with the DataSet table its result is loaded into.
        /// </summary>
        private struct OneSQL
        {
            public string s_sql;
            public string s_table;
            /// <summary>
            /// Passed to ParseSelectStmt as the caption, whose {field} parts become an ORDER BY
            /// clause.
            /// </summary>
            public string s_nameformat;
        }

        #endregion OneSQL definition

        /// <summary>
        /// Level from which category "U" nodes with a non-LOV type share the "EQUIP" configuration.
        /// While it is -1 the test NodeLevel &gt;= i_eqlevel holds for every level from -1 up.
        /// GetConfigIndex sets it once, and only when CodePlanName is "EBL", to NoOfEquipLevels -
        /// 3; e.g. 8 levels give 5.
        /// </summary>
        static int i_eqlevel = -1;

        #endregion Data member definitions.

        // Public members.
        #region SQL text.

		private string s_listmode;
		/// <summary>
		/// "FOLDER" or "EDIT" from ShowListEvent when GetDataForListGrid falls back to
		/// listledetekster; ChildObjects resets it to null before a tree-side list load.
		/// </summary>
		public string ListMode 
		{
			get	{return s_listmode;}
			set	{s_listmode = value;}
		}
        private string s_tablename;
        /// <summary>
        /// Set by GetViewData to the table of the last view loaded and by the listledetekster
        /// fallback to the configured table.
        /// </summary>
        public string ListTableName
        {
            get { return s_tablename; }
            set { s_tablename = value; }
        }
		private string s_listparamusrqry;
		/// <summary>
		/// Holds the node's ObjectCatType when the list came from ChildObjects for a USERQUERY
		/// node, otherwise null after that path.
		/// </summary>
		public string ListParamUsrQuery 
		{
			get	{return s_listparamusrqry;}
			set	{s_listparamusrqry = value;}
	    }
		private string s_listsql;
		/// <summary>
		/// SQL built by GetListConfigData in the listledetekster fallback of GetDataForListGrid,
		/// before placeholders are filled.
		/// </summary>
		public string ListListSQL 
        {
			get	{return s_listsql;}
			set	{s_listsql = value;}
        }
		private string s_listobjectid;
		/// <summary>
		/// NodeCode of the node whose list was loaded, or of the adjusted copy when ChildObjects
		/// builds the list.
		/// </summary>
		public string ListObjectid 
		{
			get	{return s_listobjectid;}
			set	{s_listobjectid = value;}
		}
        private string s_gridtype;
        /// <summary>
        /// Set at the end of GetDataForListGrid from the list type, and per view by GetViewData;
        /// callers use it to choose the grid layout.
        /// </summary>
        public string ListGridType
        {
            get { return s_gridtype; }
            set { s_gridtype = value; }
        }
        private string s_listtype;
        /// <summary>
        /// List name that selects the listledetekster layout; GetDataForListGrid overwrites it on
        /// almost every path.
        /// </summary>
        public string ListListType
        {
            get { return s_listtype; }
            set { s_listtype = value; }
        }

        /// <summary>
        /// Returns s_sql unchanged in both branches; GetViewData passes every configured
        /// select_kommando through it. A null argument throws at StartsWith.
        /// </summary>
        public static string GetSelectCommand(string s_sql)
        {
            if (s_sql.StartsWith("FromCode"))
            {
                return s_sql;
            }
            else
            {
                return s_sql;
            }
        }

        #endregion SQL text.

        /// <summary>
        /// Decides wheter list items shall be counted in lists or not.
        /// </summary>
        public bool ExpandListData
        {
            // Read by ChildObjects and passed to GetConfigIndex; see b_expandlistdata.
            get { return b_expandlistdata; }
            set { b_expandlistdata = value; }
        }

        /// <summary>
        /// Read only by ChildObjects on the list side.
        /// </summary>
        public bool FromGrid
        {
            get { return b_fromgrid; }
            set { b_fromgrid = value; }
        }

        /// <summary>
        /// Dispatches one configured list source. A USERQUERY node loads its saved query and
        /// ignores the other arguments. Text starting with "select" in any case, at least six
        /// characters long, is run by GetListDataForObject. Any other text is treated as a folder
        /// id such as "JOBPLAN" or "IND_HIST" and handled by GetFolderData. Returns "OK" or the
        /// error message.
        /// </summary>
        private string GetListData(cNodeType jtnode, string s_objtable, string s_listsql, string s_objacc)
        {
            string smes = "OK";
            try
            {

                // GetUserQueryData shows its own errors, so this branch returns "OK" even when
                // loading failed.
                if (jtnode.NodeType == "USERQUERY")
                {
                    GetUserQueryData(jtnode, "List");

                }
                else
                {
                    // Substring(0, 6) is reached only when Length > 5, so text shorter than six
                    // characters always goes to the folder branch.
                    if ((s_listsql != null) && (s_listsql.Length > 5) && (s_listsql.Substring(0, 6).ToLower() == "select"))
                    {

                        //Get data for the objects from list selection.

                        if ((s_listsql != null) && (s_listsql.Length > 0))
                        {
                            // Normalises the access flag: only "Y" stays "Y"; null or any other
                            // value becomes "N".
                            string s_checkacc = "N";
                            if ((s_objacc != null) && (s_objacc == "Y"))
                            {
                                s_checkacc = "Y";
                            }
                            smes = GetListDataForObject(jtnode, s_objtable, s_listsql, s_checkacc);

                            // Rethrowing turns the message into the exception path so the catch
                            // below returns the same text.
                            if (smes != "OK")
                            {
                                throw new cDBException(smes);
                            }
                        }
                    }
                    else
                    {
                        // Errors inside GetFolderData are shown to the user there, so this path
                        // returns "OK".
                        GetFolderData(jtnode, s_listsql);

                    }
                }

            }
            catch (cDBException cdbe)
            {
                smes = cdbe.JTMessage;
            }
            catch (Exception e)
            {
                smes = e.Message;
            }

            return smes;
        }

        /// <summary>
        /// Get List data for node type and category.
        /// </summary>
        /// <param name="node">Objekt of type cNodeType</param>
        /// <returns>Method returns cDBMessage object</returns>
        private string GetListDataForObject(cNodeType jtnode, string s_tablename, string s_listsql, string s_acc)
        {
            // Fills the placeholders of one list statement, records it on the node and loads it
            // into objectdata under s_tablename. Exactly one of three rewrites runs before
            // ReplaceSQLText, chosen by the placeholders the statement contains. A failure returns
            // the message instead of throwing.
            string smes = "OK";
            try
            {
                if (s_listsql.Length > 0)
                {
                    string s_usesql = s_listsql;

                    // Branch for statements that filter on the equipment code, skipped for node
                    // code "0". GetEquipCode returns "" for results shorter than three characters,
                    // and in that case the literal placeholder text stays in the statement.
                    if (s_usesql.IndexOf("u.k1 = 'p_k1_p'") > -1 && jtnode.NodeCode != "0")
                    {
                        // Get equipment code.
                        string s_equipcode = GetEquipCode(activeconn, jtnode);
                        if (s_equipcode.Length > 3)
                        {
                            s_usesql = s_usesql.Replace("u.k1 = 'p_k1_p'", s_equipcode);
                        }

                        // Fills p_objectid_p, user values and {field} markers from the node after
                        // the equipment clause is in place.
                        s_usesql = ReplaceSQLText(activeconn, s_usesql, jtnode.NodeCode, jtnode.ObjectOwner, jtnode.ObjectCategory, jtnode);
                    }
                    else if (s_usesql.IndexOf("brukerid = p_objectid_p") > -1 && jtnode.ObjectCategory == "BRUKERE")
                    {
                        // Remove clause where brukerid = p_objectid_p for myfunctions.
                        s_usesql = s_usesql.Replace("brukerid = p_objectid_p", "1 = 1");


                        // "1 = 1" leaves the user filter always true, so a user-list category sees
                        // every row.
                        s_usesql = ReplaceSQLText(activeconn, s_usesql, jtnode.NodeCode, jtnode.ObjectOwner, jtnode.ObjectCategory, jtnode);
                    }
                    else
                    {
                        // With the access flag "Y", a filter on the node's own id becomes a filter
                        // on every utstyr object matching the node's equipment clause. E.g. "where
                        // objid = p_objectid_p" becomes "where objid in (select objid from utstyr
                        // u where <clause>)".
                        if (s_acc == "Y" && (s_usesql.IndexOf("objid = p_objectid_p") > -1 || s_usesql.IndexOf("uts_objectid = p_objectid_p") > -1))
                        {
                            // Individ, show all objects that has been connectet.
                            s_usesql = s_usesql.Replace("objid = p_objectid_p", "objid in (select objid from utstyr u where u.k1 = 'p_k1_p')");
                            // Same widening for statements that key on uts_objectid instead of
                            // objid.
                            s_usesql = s_usesql.Replace("uts_objectid = p_objectid_p", "uts_objectid in (select objid from utstyr u where u.k1 = 'p_k1_p')");

                            // Get equipment code.
                            string s_equipcode = GetEquipCode(activeconn, jtnode);
                            // The placeholder inserted just above is replaced only when
                            // GetEquipCode produced a clause; see the first branch.
                            if (s_equipcode.Length > 3)
                            {
                                s_usesql = s_usesql.Replace("u.k1 = 'p_k1_p'", s_equipcode);
                            }

                            s_usesql = ReplaceSQLText(activeconn, s_usesql, jtnode.NodeCode, jtnode.ObjectOwner, jtnode.ObjectCategory, jtnode);
                        }
                        else
                        {

                            // No special placeholder: s_listsql and s_usesql are still equal here,
                            // so only the standard replacements apply.
                            s_usesql = ReplaceSQLText(activeconn, s_listsql, jtnode.NodeCode, jtnode.ObjectOwner, jtnode.ObjectCategory, jtnode);

                        }
                    }

                    // The node keeps a comma-separated record of every list statement run for it,
                    // in run order.
                    jtnode.ListSQL = cFunctions.AddCharacterSeparatedText(jtnode.ListSQL, s_usesql, ", ");

                    // Get data for the objects from list selection.

                    if (s_tablename.Length > 0)
                    {
                        // Runs only when a table name is given; with an empty name the statement
                        // is recorded on the node but not executed.
                        smes = activeconn.GetDataSet(ref objectdata, s_tablename, s_usesql);

                        if (smes != "OK")
                        {
                            throw new cDBException(smes);
                        }
                    }
                }

            }
            catch (cDBException cdbe)
            {
                smes = cdbe.JTMessage;
            }
            catch (Exception e)
            {
                smes = e.Message;
            }


            return smes;

        }

        /// <summary>
        /// Get list data from folder selection.
        /// </summary>
        /// <param name="jtnode"></param>
        private void GetFolderData(cNodeType jtnode, string s_listid)
        {
            // Loads list rows for a non-SQL source. The id picks the branch, but in the last
            // branch the query itself comes from the node's SQLText, not from s_listid. Errors are
            // shown to the user here and not returned to the caller.
            string smes = "OK";

            try
            {

                // Job plans have a dedicated loader that writes straight into this instance's
                // DataSet.
                if (s_listid == "JOBPLAN")
                {
                    // Get jobplan list data.

                    cJobPlan cj = new cJobPlan(activeconn, ref objectdata);
                    cj.GetJobPlanData(jtnode);


                }
                else if (s_listid == "IND_HIST")
                {

                    // Get history that include the individ.
                    cIndividual.GetIndividHistory(activeconn, ref objectdata, jtnode.NodeCode);
                }
                else
                {

                    // The node's SQLText is parsed by cUserQuery into a query list, and cDBSearch
                    // runs that list as an advanced search on the node's category.
                    cUserQuery cu = new cUserQuery(activeconn);
                    cu.SQLText = jtnode.SQLText;
                    ArrayList al_query = cu.QryList;

                    // An empty or missing query list loads nothing and reports nothing.
                    if (al_query != null && al_query.Count > 0)
                    {

                        cDBSearch jtsearch = new cDBSearch();
                        smes = jtsearch.JTAdvancedSearch(activeconn, ref objectdata, jtnode.ObjectCategory, al_query);
                        if (smes != "OK")
                        {
                            throw new cDBException(smes);
                        }

                    }
                }
            }
            catch (cDBException cdbe)
            {
                cUserMessage.ShowMessage(cdbe.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        private void GetUserQueryData(cNodeType jtnode, string s_side)
        {
            // Loads the saved query of a user-query node into objectdata under the node's ObjTable
            // name. On the "Tree" side it runs only for category "U". Errors are shown to the user
            // and not returned.
            string smes = "OK";
            // Get list data.

            try
            {

                // GetOneTreeSQL calls this with "Tree"; every other caller passes "List".
                if (s_side == "List" || jtnode.ObjectCategory == "U")
                {
                    // A null SQLText throws at StartsWith below, and the generic catch reports it.
                    string s_selectsql = jtnode.SQLText;
                    //Check if select statement is stored i MimeXml column.
                    if (s_selectsql.StartsWith("SavedInBrukerXML:"))
                    {
                        // The text after the 17-character prefix "SavedInBrukerXML:" must be an
                        // integer id; e.g. "SavedInBrukerXML:123" reads document 123. Non-numeric
                        // text throws FormatException.
                        Int32 iobj_id = Convert.ToInt32(s_selectsql.Substring(17));
                        System.IO.MemoryStream ms_filestream = new System.IO.MemoryStream();
                        // An empty stream leaves s_selectsql as the prefixed text, which then
                        // fails the "select" test and goes to GetFolderData.
                        cDBDoc.GetTextFromDB(cActiveConn.ActiveConn, ref ms_filestream, iobj_id, "BRUKER_XML");
                        if (ms_filestream.Length > 0)
                        {
                            // The stream is rewound because GetTextFromDB leaves its position at
                            // the end after writing.
                            ms_filestream.Position = 0;
                            System.IO.BinaryReader objDocument = new System.IO.BinaryReader(ms_filestream);
                            byte[] blobData = objDocument.ReadBytes((int)ms_filestream.Length);
                            // The stored bytes are taken as two-byte chars in machine byte order,
                            // so the char array holds half the byte count. BlockCopy needs room
                            // for every byte, so an odd byte count makes it throw.
                            char[] ascii_sqltext = new Char[blobData.Length / 2];
                            System.Buffer.BlockCopy(blobData, 0, ascii_sqltext, 0, blobData.Length);
                            s_selectsql = new string(ascii_sqltext);
                        }
                    }
                    // Only text starting with "select" is run as SQL; anything else is treated as
                    // a folder id.
                    if (s_selectsql != null && s_selectsql.Length > 5 && s_selectsql.Substring(0, 6).ToLower() == "select")
                    {
                        string s_usesql = s_selectsql;
                        // Fills objectid, user values and {field} markers from the node before
                        // execution.
                        s_usesql = ReplaceSQLText(activeconn, s_usesql, jtnode.NodeCode, jtnode.ObjectOwner, jtnode.ObjectCategory, jtnode);
                        smes = activeconn.GetDataSet(ref objectdata, jtnode.ObjTable, s_usesql);

                        if (smes != "OK")
                        {
                            throw new cDBException(smes);
                        }
                    }
                    else
                    {
                        // Passes the node's original SQLText, not the text read from the document.
                        GetFolderData(jtnode, jtnode.SQLText);
                    }

                }


            }
            catch (cDBException cdbe)
            {
                cUserMessage.ShowMessage(cdbe.JTMessage);
            }
            catch (Exception e)
            {
                // Unexpected errors go through ExceptionHandling rather than ShowMessage, unlike
                // the cDBException path above.
                cUserMessage.ExceptionHandling(e);
            }

        }

        /// <summary>
        /// Check if view event.
        /// </summary>
        /// <param name="SelectedNode"></param>
        /// <returns></returns>
        private bool ShowListEvent(cNodeType SelectedNode, out string slist, out string slistmode)
        {
            // Reads the list id and mode encoded in NodeEvent and returns true only when a
            // non-empty list id was found. E.g. "ShowList_ABC" gives "ABC" with mode "FOLDER", and
            // "ShowEditList_XYZ" gives "XYZ" with mode "EDIT". "ShowList_JS", a null event and the
            // MDGRAPHIC tree event all return false, so the caller builds the list from the
            // category instead.
            bool b_show = false;
            slist = string.Empty;
            // Mode default for every case except ShowEditList.
            slistmode = "FOLDER";
            // Tested first so "ShowList_JS" is not caught by the general ShowList branch below.
            if (SelectedNode.NodeEvent == "ShowList_JS")
            {
                // Get list sql from config file, fall through to get list.
            }
            else if (SelectedNode.NodeEvent == null)
            {
                // No event, no list.
            }
            else if (SelectedNode.NodeEvent.Length > 8 && SelectedNode.NodeEvent.Substring(0, 8) == "ShowList")
            {
                //Get list sql from form config file.
                if (SelectedNode.ObjectCategory != "EXTERNAL")
                {
                    // Substring(9) skips "ShowList" plus one separator character. An event exactly
                    // nine characters long yields "" and so returns false. EXTERNAL nodes are
                    // skipped and also return false.
                    slist = SelectedNode.NodeEvent.Substring(9);
                }
            }
            else if (SelectedNode.NodeEvent.Length > 13 && SelectedNode.NodeEvent.Substring(0, 13) == "ISYETOOLpopup")
            {

                // Skips the 13-character prefix and one separator, as the ShowList branch does.
                slist = SelectedNode.NodeEvent.Substring(14);

            }
            else if (SelectedNode.NodeEvent.Length > 12 && SelectedNode.NodeEvent.Substring(0, 12) == "ShowEditList")
            {
                // Get list sql from form config file.
                slist = SelectedNode.NodeEvent.Substring(13);
                // "EDIT" later selects the edit layout rows of listledetekster instead of the
                // folder rows.
                slistmode = "EDIT";
            }
            else if (SelectedNode.ObjectCategory == "MDGRAPHIC" && SelectedNode.NodeEvent == "TreeNodeSelectedFromTree")
            {
                // Get list sql from config file, fall through to get list.
            }
            // The return value depends only on whether a list id was found; the empty branches
            // above fall through to false.
            if (slist != string.Empty)
            {
                b_show = true;
            }

            return b_show;
        }

        /// <summary>
        /// Get data for a view, several views can be joined with _UNION.
        /// </summary>
        /// <param name="s_event">Node event.</param>
        /// <param name="jtnode">Node currently active.</param>
        private void GetViewData(string s_event, cNodeType jtnode)
        {
            // Loads one or more views into objectdata. Each view is either a fixed statement from
            // another class or the concatenated select_kommando rows of objektklassedefinisjon.
            // Its code placeholder is replaced by a where clause for the node's category, filled
            // from the node's row, and loaded under the view's table name. Errors are shown to the
            // user.
            string smes = "OK";
            try
            {
                if (s_event == null)
                {
                    s_event = "";
                }

                // E.g. "ShowList_VIEW_EQUIP" gives "VIEW_EQUIP". When the event is not a ShowList
                // event, ChilddataForTree passes the category as the event, and the category is
                // used as the view name.
                string s_view = s_event.Replace("ShowList_", "");
                // A null event was turned into "" above, so this also sends null events to the
                // category.
                if (!s_event.StartsWith("ShowList"))
                {
                    s_view = jtnode.ObjectCategory;
                }

                bool b_thiscode = false;
                string s_category = jtnode.ObjectCategory;
                // The copy lets the category be swapped below without changing the caller's node.
                cNodeType jtn_tmp = cNodeType.CopyNode(jtnode);

                // Object folders show rows attached to this object only, using the parent's
                // category for the where clause.
                if (jtnode.NodeType == "OBJFOLDERS")
                {
                    // Folders show data for this object only.
                    b_thiscode = true;
                    s_category = jtnode.ParentCategory;
                    jtn_tmp.ObjectCategory = jtnode.ParentCategory;
                }

                // Reused for each configured view and cleared at the end of each pass.
                DataTable dt_views = new DataTable();
                bool b_exit = false;

                // Each pass handles one view of a chain joined by "_UNION".
                while (!b_exit)
                {
                    string s_nextview = "";
                    if (s_view.Contains("_UNION"))
                    {
                        // +7 skips "_UNION" and the separator after it; e.g.
                        // "VIEW_EQUIP_UNION_VIEW_JS" gives "VIEW_EQUIP" now and "VIEW_JS" on the
                        // next pass.
                        s_nextview = s_view.Substring(s_view.IndexOf("_UNION") + 7);
                        s_view = s_view.Substring(0, s_view.IndexOf("_UNION"));
                    }
                    else
                    {
                        b_exit = true;
                    }

                    // Defaults: table and grid are named after the view, the code columns are
                    // assumed to carry the "u." alias, and the view's own SQL is assumed to join
                    // utstyr.
                    string s_sql = "";
                    string s_gridname = s_view;
                    string s_table = s_view;
                    bool b_utstableinsql = true;
                    string s_eqidfield = "objid";
                    string s_tabprefix = "u.";
                    string s_equipprefix = "u.";

                    // Fixed views append the placeholder condition pro_code = 'ISYPARENTCODES',
                    // which is replaced by the category where clause further down.
                    if (s_view == "VIEW_HISTU")
                    {
                        // Sorted on the fourth select column, latest first.
                        s_sql = ReplaceCodeAndName(cJob.sel_t24jobb_historikk) + " where r.systemstatus = 'L' and r.pro_code = 'ISYPARENTCODES' order by 4 desc";
                        b_utstableinsql = false;
                    }
                    else if (s_view == "VIEW_EQUIP")
                    {
                        // This statement uses the full table name as alias, so both prefixes are
                        // set to "utstyr." and the alias search below leaves them alone.
                        s_sql = ReplaceCodeAndName(cEquipment.equipmentsql) + " where utstyr.pro_code = 'ISYPARENTCODES'";
                        s_tabprefix = "utstyr.";
                        s_equipprefix = "utstyr.";
                        b_utstableinsql = false;
                    }
                    else if (s_view == "VIEW_JS")
                    {
                        s_sql = ReplaceCodeAndName(cJobSpes.s_jobspesseach) + " where r.pro_code = 'ISYPARENTCODES'";
                        b_utstableinsql = false;
                    }
                    else if (s_view == "VIEW_T160")
                    {
                        // Condition rows link to equipment through uts_objectid, so the equipment
                        // clause must compare that field.
                        s_sql = ReplaceCodeAndName(cCondition.s_viewcond) + " and t.pro_code = 'ISYPARENTCODES'";
                        b_utstableinsql = false;
                        s_eqidfield = "uts_objectid";
                    }
                    else if (s_view == "VIEW_DEFH")
                    {
                        // Uses the VIEW_HISTU table and grid names, so defect history is loaded
                        // into the history table and shown with the history layout.
                        s_sql = ReplaceCodeAndName(cDefect.s_defhist).Replace("replacetexttype", "F").Replace("replacetext1", "'FEIL' as searchtype, dato as searchdato, 'F' as searchkategori") + " and r.pro_code = 'ISYPARENTCODES'";
                        s_gridname = "VIEW_HISTU";
                        s_table = "VIEW_HISTU";
                        b_utstableinsql = false;
                    }
                    else if (s_view == "VIEW_DEFECTS")
                    {
                        s_sql = ReplaceCodeAndName(cDefect.s_defsearch).Replace("replacetexttype", "F").Replace("replacetext1", "'FEIL' as searchtype, dato as searchdato, 'F' as searchkategori") + " and r.pro_code = 'ISYPARENTCODES'";
                        b_utstableinsql = false;
                    }
                    else
                    {
                        // Get the view from the configuration.
                        cActiveConn.ActiveConn.GetDataTable(ref dt_views, "select * from objektklassedefinisjon where kategori = '" + SQLValue(s_view) + "' order by sortering");
                        // Configured view: every row's select_kommando is concatenated in
                        // sortering order with no separator, so the rows themselves must carry
                        // spacing and union keywords. Table and grid names come from the first row
                        // only.
                        if (dt_views.Rows.Count > 0)
                        {
                            DataRow row = dt_views.Rows[0];
                            // GetSelectCommand returns the text unchanged.
                            s_sql = GetSelectCommand(row["select_kommando"].ToString());
                            if (dt_views.Rows.Count > 1)
                            {
                                for (int irow = 1; irow < dt_views.Rows.Count; irow++)
                                {
                                    s_sql += GetSelectCommand(dt_views.Rows[irow]["select_kommando"].ToString());
                                }
                            }
                            // ds_tabellnavn and listnavn of the first row override the defaults
                            // taken from the view name.
                            s_table = row["ds_tabellnavn"].ToString();
                            s_gridname = row["listnavn"].ToString();
                        }
                    }

                    // An unknown view with no configuration rows loads nothing, and the loop goes
                    // on to the next view.
                    if (s_sql.Length > 0)
                    {
                        if (b_thiscode)
                        {
                            // Folder mode switches to the ISYTHISCODE placeholder, which asks for
                            // rows at this level only.
                            s_sql = s_sql.Replace("ISYPARENTCODES", "ISYTHISCODE");
                        }

                        // Find the table prefix used for the codes.
                        if (s_sql.Contains("pro_code = 'ISYPARENTCODES'") || s_sql.Contains("pro_code = 'ISYTHISCODE'"))
                        {
                            // Finds the alias in front of the placeholder: in "r.pro_code =
                            // 'ISYPARENTCODES'" the character before pro_code is "." and the two
                            // characters before it give "r.". Only single-letter aliases are read
                            // this way.
                            int i_pos = 0;
                            if (s_sql.Contains("pro_code = 'ISYPARENTCODES'"))
                            {
                                i_pos = s_sql.IndexOf("pro_code = 'ISYPARENTCODES'");
                            }
                            else
                            {
                                i_pos = s_sql.IndexOf("pro_code = 'ISYTHISCODE'");
                            }

                            // The alias is taken over only while the default "u." is set, so the
                            // "utstyr." prefix of VIEW_EQUIP is kept.
                            if (i_pos > 2 && s_sql.Substring(i_pos - 1, 1) == ".")
                            {
                                if (s_tabprefix == "u.")
                                {
                                    s_tabprefix = s_sql.Substring(i_pos - 2, 2);
                                }
                            }
                        }

                        // When the code columns belong to another table, the equipment subquery in
                        // GetEquipCode uses the alias "uts." for utstyr.
                        if (s_tabprefix != "u." && s_tabprefix != "utstyr.")
                        {
                            s_equipprefix = "uts.";
                        }

                        // Decides between "this level or below" (parent codes) and "exactly this
                        // level" (this code).
                        bool b_parentcodes = true;
                        if (s_sql.Contains("ISYTHISCODE"))
                        {
                            b_parentcodes = false;
                        }

                        if (s_tabprefix.Length > 0)
                        {
                            string s_where = "";

                            // Each category compares its own code columns with {field} markers
                            // that ParseSelectStmt fills from the node's row. In this-code mode
                            // the other code columns must be null so deeper rows are excluded.
                            // E.g. PROBLDFLOOR with alias "r." and parent codes gives
                            // "r.probld_code = '{probld_code}' and r.probldfloor_code =
                            // '{probldfloor_code}'".
                            if (s_category == "PRO")
                            {
                                s_where = s_tabprefix + "pro_code = '{pro_code}'";
                                if (!b_parentcodes)
                                {
                                    s_where = s_where + " and " + s_tabprefix + "probld_code is null and " + s_tabprefix + "proground_code is null and " + s_tabprefix + "proland_code is null";
                                }
                            }
                            else if (s_category == "PROGROUND")
                            {
                                s_where = s_tabprefix + "proground_code = '{proground_code}'";
                                if (!b_parentcodes)
                                {
                                    s_where = s_where + " and " + s_tabprefix + "probld_code is null and " + s_tabprefix + "pro_code is null and " + s_tabprefix + "proland_code is null";
                                }
                            }
                            else if (s_category == "PROLAND")
                            {
                                s_where = s_tabprefix + "proland_code = '{proland_code}'";
                                if (!b_parentcodes)
                                {
                                    s_where = s_where + " and " + s_tabprefix + "probld_code is null and " + s_tabprefix + "pro_code is null and " + s_tabprefix + "proground_code is null";
                                }
                            }
                            else if (s_category == "PROBLD")
                            {
                                s_where = s_tabprefix + "probld_code = '{probld_code}'";
                                if (!b_parentcodes)
                                {
                                    s_where = s_where + " and " + s_tabprefix + "probldfloor_code is null and " + s_tabprefix + "probldflat_code is null and " + s_tabprefix + "probldrom_code is null and " + s_tabprefix + "probldzone_code is null and " + s_tabprefix + "proground_code is null and " + s_tabprefix + "proland_code is null";
                                }
                            }
                            else if (s_category == "PROBLDFLOOR")
                            {
                                // Floor, flat, room and zone rows are identified by building code
                                // plus their own code.
                                s_where = s_tabprefix + "probld_code = '{probld_code}' and " + s_tabprefix + "probldfloor_code = '{probldfloor_code}'";
                                if (!b_parentcodes)
                                {
                                    s_where = s_where + " and " + s_tabprefix + "probldflat_code is null and " + s_tabprefix + "probldrom_code is null and " + s_tabprefix + "probldzone_code is null and " + s_tabprefix + "proground_code is null and " + s_tabprefix + "proland_code is null";
                                }
                            }
                            else if (s_category == "PROBLDFLAT")
                            {
                                s_where = s_tabprefix + "probld_code = '{probld_code}' and " + s_tabprefix + "probldflat_code = '{probldflat_code}'";
                                if (!b_parentcodes)
                                {
                                    s_where = s_where + " and " + s_tabprefix + "probldfloor_code is null and " + s_tabprefix + "probldrom_code is null and " + s_tabprefix + "probldzone_code is null and " + s_tabprefix + "proground_code is null and " + s_tabprefix + "proland_code is null";
                                }
                            }
                            else if (s_category == "PROBLDROM")
                            {
                                s_where = s_tabprefix + "probld_code = '{probld_code}' and " + s_tabprefix + "probldrom_code = '{probldrom_code}'";
                                if (!b_parentcodes)
                                {
                                    s_where = s_where + " and " + s_tabprefix + "probldfloor_code is null and " + s_tabprefix + "probldflat_code is null and " + s_tabprefix + "probldzone_code is null and " + s_tabprefix + "proground_code is null and " + s_tabprefix + "proland_code is null";
                                }
                            }
                            else if (s_category == "PROBLDZONE")
                            {
                                s_where = s_tabprefix + "probld_code = '{probld_code}' and " + s_tabprefix + "probldzone_code = '{probldzone_code}'";
                                if (!b_parentcodes)
                                {
                                    s_where = s_where + " and " + s_tabprefix + "probldfloor_code is null and " + s_tabprefix + "probldflat_code is null and " + s_tabprefix + "probldrom_code is null and " + s_tabprefix + "proground_code is null and " + s_tabprefix + "proland_code is null";
                                }
                            }
                            else if (s_category == "U")
                            {
                                // Equipment: parent mode uses GetEquipCode's k1..k10 clause on the
                                // node copy, which covers the node and everything beneath it.
                                // This-code mode matches the node's objid directly.
                                if (b_parentcodes)
                                {
                                    // An empty result leaves the placeholder in place, because the
                                    // replacement below runs only for a non-empty clause.
                                    s_where = GetEquipCode(activeconn, jtn_tmp, s_equipprefix, s_tabprefix, b_utstableinsql, s_eqidfield);
                                }
                                else
                                {
                                    // Views aliased "t." key equipment by uts_objectid instead of
                                    // objid.
                                    if (s_tabprefix == "t.")
                                    {
                                        s_where = s_tabprefix + "uts_objectid = {objid}";
                                    }
                                    else
                                    {
                                        s_where = s_tabprefix + "objid = {objid}";
                                    }
                                }
                            }
                            else if (s_category == "EXTOBJ")
                            {
                                // extequippath is a semicolon-separated path; parent mode matches
                                // the id at the start, in the middle or at the end. E.g. for path
                                // "10;20;30", id 20 matches only through '%;20;%'.
                                s_where = "(" + s_tabprefix + "extequippath like '{objid};%' or " + s_tabprefix + "extequippath like '%;{objid};%' or " + s_tabprefix + "extequippath like '%{objid}')";
                                if (!b_parentcodes)
                                {
                                    // This-code mode only matches the id as the last path element.
                                    s_where = s_tabprefix + "extequippath like '%{objid}'";
                                }
                            }

                            // Other categories leave s_where empty, and the placeholder condition
                            // stays in the SQL unchanged.
                            if (s_where.Length > 0)
                            {
                                if (b_parentcodes)
                                {
                                    // The prefix found above must match the one in the SQL text
                                    // exactly, or nothing is replaced.
                                    s_sql = s_sql.Replace(s_tabprefix + "pro_code = 'ISYPARENTCODES'", s_where);
                                }
                                else
                                {
                                    s_sql = s_sql.Replace(s_tabprefix + "pro_code = 'ISYTHISCODE'", s_where);
                                }
                            }
                        }

                        // Fills the {field} markers of the where clause from the node copy's row,
                        // falling back to its NodeCode.
                        s_sql = ParseSelectStmt(jtn_tmp, s_sql, null);
                        // With no node passed, only user, language and validity placeholders are
                        // filled, and the final {field} pass is skipped.
                        s_sql = ReplaceSQLText(cActiveConn.ActiveConn, s_sql, null, null, null, null);

                        // Set on each pass, so after a union chain the properties name the last
                        // view loaded.
                        s_tablename = s_table;
                        smes = cActiveConn.ActiveConn.GetDataSet(ref objectdata, s_tablename, s_sql);
                        if (smes != "OK")
                        {
                            throw new cDBException(smes);
                        }

                        // The grid type and list type follow the view's listnavn so the grid picks
                        // the view layout.
                        s_gridtype = s_gridname;
                        s_listtype = s_gridtype;
                    }

                    // Emptied so the row count test works for the next configured view.
                    dt_views.Clear();

                    if (s_nextview.Length > 0)
                    {
                        s_view = s_nextview;
                    }
                    else
                    {
                        b_exit = true;
                    }
                }
            }
            catch (cDBException cdbe)
            {
                cUserMessage.ShowMessage(cdbe.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Update objfolders sqltext based on settings.
        /// </summary>
        /// <param name="jtnode">Current node</param>
        /// <param name="s_event">On = increase folders, Off decrease folders.</param>
        public void UpdateObjFolders(cNodeType jtnode, string s_event)
        {
            // Toggles one folder group in the cached tree configuration of this node and rebuilds
            // its folder SQL. The node's tree entry must already be cached; with no entry
            // GetSQLText returns null and the Hashtable lookup throws.
            string s_st = GetSQLText(jtnode, "Tree");        // Get the index into the SQL array.

            // ObjSQL is a struct, so this is a copy; the final line writes it back.
            ObjSQL jtobj_sql = (ObjSQL)objsqltexts[((HTValues)ht_objsqltexts[s_st]).i_index];
            string s_folders = jtobj_sql.obj_folders;
            string s_folders_sql = jtobj_sql.sql_textfolders;
            string s_folders_current = jtobj_sql.obj_folders_current;

            // Events not listed below leave the selection as it is, but the folder SQL is still
            // rebuilt.
            if (s_event == "ShowTreeObject_All_Off")
            {
                s_folders_current = string.Empty;
            }
            else if (s_event == "ShowTreeObject_All_On")
            {
                s_folders_current = jtobj_sql.obj_folders;
            }
            else if (s_event == "ShowTreeObject_WorkOrders_Off")
            {
                // Off removes the id in both letter cases. On appends the lower-case id with a
                // dash, e.g. "'J'" plus WorkOrders_On gives "'J'-'a'". Leftover dashes are
                // harmless because ObjFolders reads only quoted ids.
                s_folders_current = s_folders_current.Replace("'A'", "");
                s_folders_current = s_folders_current.Replace("'a'", "");
            }
            else if (s_event == "ShowTreeObject_WorkOrders_On")
            {
                // Appending does not check for an id already present; ObjFolders then queries it
                // twice.
                s_folders_current += "-'a'";
            }
            else if (s_event == "ShowTreeObject_Jobplan_Off")
            {
                s_folders_current = s_folders_current.Replace("'J'", "");
                s_folders_current = s_folders_current.Replace("'j'", "");
            }
            else if (s_event == "ShowTreeObject_Jobplan_On")
            {
                s_folders_current += "-'j'";
            }
            else if (s_event == "ShowTreeObject_History_Off")
            {
                s_folders_current = s_folders_current.Replace("'H'", "");
                s_folders_current = s_folders_current.Replace("'h'", "");
            }
            else if (s_event == "ShowTreeObject_History_On")
            {
                s_folders_current += "-'h'";
            }
 
            else if (s_event == "ShowTreeObject_Orders_Off")
            {
                s_folders_current = s_folders_current.Replace("'B'", "");
                s_folders_current = s_folders_current.Replace("'b'", "");
            }
            else if (s_event == "ShowTreeObject_Orders_On")
            {
                s_folders_current += "-'b'";
            }
            
            // Saves the selection so later toggles start from it.
            jtobj_sql.obj_folders_current = s_folders_current;

            // An empty selection makes the folder SQL empty, and ChildObjects then loads no
            // folders.
            if (s_folders_current.Length > 0)
            {
                jtobj_sql.sql_textfolders = ObjFolders(activeconn, jtnode, s_folders_current);
            }
            else
            {
                jtobj_sql.sql_textfolders = "";
            }

            // Writes the modified struct back; without this the change would be lost.
            objsqltexts[((HTValues)ht_objsqltexts[s_st]).i_index] = jtobj_sql;
        }

        public static void GetListConfigData(cDBConn conn, string s_listmode, ref string s_listtype, out string s_listsql, out string s_objtab, out string s_objacc, cNodeType jtnode, string s_event)
        {
            // Reads the listledetekster layout for list type s_listmode and list name s_listtype,
            // in indeks order. Only rows with kolonne "J" count. The first such row gives the
            // table, key field and akkumulert flag, plus any stored listsql. Without stored SQL
            // the field names of all column rows of that table are joined into a select, e.g. rows
            // (t1,id),(t1,navn),(t2,x) give "select id,navn from t1 where id = p_objectid_p".
            // Errors are shown and leave outputs partly filled.
            int col_cnt = 0;
            s_listsql = "";
            s_objtab = "";
            string s_fieldname = "";
            string s_fieldtype = "";
            string s_fielddspsql = "";
            s_objacc = "";
            bool b_listsqlstored = false;
            bool b_firstfield = false;
            string smes = "OK";

            System.Data.DataSet dataconfig = new System.Data.DataSet();

            int ilistnumbercols = 0;

            try
            {
                bool b_useparams = false;
                //Try to get list layout from database first.

                string s_selcmd = "select listnavn, indeks, overskrift_no, overskrift_en, overskrift_se, overskrift_de, overskrift_es, overskrift_fr, kolonne, tabellnavn, feltnavn, felttype, bredde, dspsql, listsql, akkumulert, sorteringsindeks, sorteringsretning, defaultvalue, obligatorisk, validatetype, validatesql, lovtype, lovsql, maxlength, ikonnavn, radindeks from listledetekster";
                // Both values are quote-doubled because they are placed inside string literals.
                string s_selcond = " listtype = '" + SQLValue(s_listmode) + "' and listnavn = '" + SQLValue(s_listtype) + "'";
                string s_order = " order by indeks";
                //Get list config data from database.
                smes = conn.GetConfigDataSet(ref dataconfig, "listledetekster", "listledetekster", s_selcmd, s_selcond, s_order, cStartData.ConfigType);

                // Any failure leaves all outputs empty, because nothing has been assigned yet.
                if (smes != "OK")
                {
                    throw new cDBException(smes);
                }

                if (!b_useparams)
                {
                    s_listsql = "";
                }

                // No layout rows leaves every output empty; callers then run no list query.
                if (dataconfig.Tables[0].Rows.Count > 0)
                {
                    // DefaultView keeps the indeks order of the fetch unless a sort was set on the
                    // table.
                    foreach (DataRowView drv in dataconfig.Tables[0].DefaultView)
                    {
                        DataRow row = drv.Row;
                        // Only rows marked as list columns contribute to the SQL and the column
                        // count.
                        if (row["kolonne"].ToString() == "J")
                        {
                            ilistnumbercols++;
                            // The first column row defines the table and key field used by every
                            // later row.
                            if (!b_firstfield)
                            {
                                //Get table from configuration data.
                                if (row["tabellnavn"].ToString().Length > 0)
                                {
                                    // An empty tabellnavn keeps s_objtab empty, and then only
                                    // later rows with an empty table are added to the built field
                                    // list.
                                    s_objtab = row["tabellnavn"].ToString();
                                }

                                s_fieldname = row["feltnavn"].ToString();
                                s_fieldtype = row["felttype"].ToString();
                                s_fielddspsql = row["dspsql"].ToString();
                                // Passed back to GetConfigIndex, which stores it as obj_acc.
                                s_objacc = row["akkumulert"].ToString();

                                if (!b_useparams)
                                {
                                    if (row["listsql"].ToString().Length > 0)
                                    {
                                        b_listsqlstored = true;
                                        // Stored SQL wins over the built field list; p_feltliste_p
                                        // becomes the field list GetFieldList returns for the
                                        // table name.
                                        s_listsql = row["listsql"].ToString().Replace("p_feltliste_p", GetFieldList(s_objtab, null));
                                    }
                                }

                                // The first-row block runs once, but the first row still falls
                                // through to the field-list step below.
                                b_firstfield = true;

                            }

                            if (!b_useparams)
                            {
                                //Get list replacing field to * 
                                if ((!b_listsqlstored) && (row["tabellnavn"].ToString() == s_objtab))
                                {
                                    // Rows of other tables are skipped, so the built statement
                                    // reads a single table.
                                    string s_list_fieldname = row["feltnavn"].ToString();

                                    // Every field is followed by a comma, and the last one is
                                    // removed after the loop.
                                    s_listsql = s_listsql + s_list_fieldname + ",";
                                }
                            }
                        }
                    }

                    if (!b_useparams)
                    {
                        if (!b_listsqlstored)
                        {
                            if (s_listsql.Length > 0)
                            {
                                // Removes the trailing comma before wrapping the list in select
                                // ... from ... where.
                                s_listsql = s_listsql.Substring(0, s_listsql.Length - 1);
                                // The key field is compared with p_objectid_p, which
                                // ReplaceSQLText later fills with the node code.
                                s_listsql = "select " +  s_listsql
                                     + " from " + s_objtab + " where " + s_fieldname + " = p_objectid_p";
                            }
                        }
                        col_cnt = ilistnumbercols;
                    }
                }
            }
            catch (cDBException cdbe)
            {
                cUserMessage.ShowMessage(cdbe.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }

        }

        /// <summary>
        /// Get the key of the stored SQL for the node, null if not stored.
        /// </summary>
        /// <param name="jtnode">Node currently active.</param>
        /// <param name="sside">Tree or List.</param>
        /// <returns></returns>
        private static string GetSQLText(cNodeType jtnode, string sside)
        {
            // Returns the cache key "NodeType-ObjectCategory-type" when an entry usable for the
            // side exists, else null, e.g. "UTSTYR-U-EQUIP". ht_objsqltexts must already exist;
            // GetConfigIndex creates it on its first call.
            string s_st = null;
            string s_cattype = jtnode.ObjectCatType;
            // A null type becomes "", matching the key GetConfigIndex stores, where a null
            // cat_type also concatenates as empty.
            if (s_cattype == null)
            {
                s_cattype = "";
            }

            // Same folding as GetConfigIndex: non-LOV equipment types at or below i_eqlevel share
            // one "EQUIP" entry, so all deep equipment levels reuse one configuration.
            if (jtnode.ObjectCategory == "U" && s_cattype.Length > 0 && s_cattype.IndexOf("LOV") != 0 && jtnode.NodeLevel >= i_eqlevel)
            {
                s_cattype = "EQUIP";
            }

            // Case-sensitive: the stored key uses the category as given, even though
            // GetConfigIndex upper-cases it for its queries.
            string s_key = jtnode.NodeType + "-" + jtnode.ObjectCategory + "-" + s_cattype;

            if (ht_objsqltexts.ContainsKey(s_key))
            {
                HTValues ht_values = (HTValues)ht_objsqltexts[s_key];
                // The tree side accepts any cached entry; the list side only accepts one whose
                // b_list is true.
                if (sside == "Tree" || (sside == "List" && ht_values.b_list))
                {
                    s_st = s_key;
                }
            }

            return s_st;
        }

        /// <summary>
        /// Handles the one hard-coded list: a "ROS" node of type "UTSTYR" lists its analyses,
        /// revision 0, directly or through rel_rcm_objekt. Returns true when it handled the node. A
        /// load failure is thrown and reaches GetDataForListGrid's catch.
        /// </summary>
        private bool GetProgrammedQuery(cNodeType jtnode)
        {
            // Sets the list type first so the grid uses the ROSNEW layout.
            if (jtnode.ObjectCategory == "ROS" && jtnode.NodeType == "UTSTYR")
            {
                s_listtype = "ROSNEW";

                // The utstyr join is added only when UseCodeAndName is "1"; ReplaceCodeAndName
                // then fills the code and name markers of the field list.
                string s_sql = cAnalysis.rosanalysefields + ", p_objectid_p as calledfromobject from t163rcm_analyse r " + (cStartData.UseCodeAndName != "1" ? "" : " inner join utstyr u on r.objid = u.objid ") + "where r.kategori like 'ROS%' and r.revisjon = '0' and (r.objid = p_objectid_p or r.analyse_id in (select analyse_id from rel_rcm_objekt where objectid = p_objectid_p)) order by r.utfort_dato";

                // Passes no access flag, so GetListData uses "N" and no objid widening happens.
                string smes = GetListData(jtnode, "t163rcm_analyse", ReplaceCodeAndName(s_sql), null);
                if (smes != "OK")
                {
                    throw new cDBException(smes);
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Get the configuration dataset.
        /// </summary>
        /// <param name="jtnode">Node currently active</param>
        public void GetDataForListGrid(cNodeType SelectedNode)
        {

            // Chooses the list source in a fixed order: job plans, individual history, user
            // queries, views, the programmed ROS query, configured objektklassedefinisjon rows,
            // the listledetekster layout for a local selection, and last ChildObjects on a node
            // copy. Each branch loads into objectdata and sets the list type, which becomes the
            // grid type at the end. Errors are shown to the user.
            string smes = "OK";
            try
            {
                // Any of these job-plan events wins over the node's category.
                if (SelectedNode.ObjectCategory == "JOBPLAN" || SelectedNode.NodeEvent == "ShowList_JOBPLAN" || SelectedNode.NodeEvent == "ShowList_JOBPLAN_PARB" || SelectedNode.NodeEvent == "ShowList_JOBPLAN_JS")
                {
                    //Get data for a special object jobplan with multiple lines.
                    cJobPlan cj = new cJobPlan(cActiveConn.ActiveConn);
                    // Hands the current DataSet to the loader and takes back whatever instance it
                    // ends up with.
                    cj.DSObject = objectdata;
                    cj.GetJobPlanData(SelectedNode);

                    s_listtype = "JOBPLAN";

                    // DSObject may return a different instance, so the field is replaced with it.
                    this.objectdata = cj.DSObject;
                }
                else if (SelectedNode.ObjectCategory == "C" && SelectedNode.NodeEvent == "ShowList_IND_HIST")
                {
                    // Get history that include the individ.
                    cIndividual.GetIndividHistory(cActiveConn.ActiveConn, ref objectdata, SelectedNode.NodeCode);
                    this.s_listtype = "IND_HIST";
                }
                else if (SelectedNode.NodeType == "USERQUERY")
                {
                    // Loads the saved query; the category then names the list layout.
                    this.GetUserQueryData(SelectedNode, "List");
                    // A user-query node's category doubles as its list name.
                    s_listtype = SelectedNode.ObjectCategory;
                }
                else if ((SelectedNode.NodeEvent != null && SelectedNode.NodeEvent.StartsWith("ShowList_VIEW")) || (SelectedNode.ObjectCategory != null && SelectedNode.ObjectCategory.StartsWith("VIEW")))
                {
                    //VIEW EVENT AS DEFINED IN NODE EVENT, LET NODEEVENT OVERRIDE NODECATEGORY.
                    this.GetViewData(SelectedNode.NodeEvent, SelectedNode);
                }
                else if (!GetProgrammedQuery(SelectedNode))
                {
                    //Get data from folder or show list selection.

                    // 1) Get standard list layout for the form. Use this if no selection is done.

                    //Select all actions or events that has been defined.
                    string select_stmnt = "select listsql, select_kommando, ds_tabellnavn, db_tabellnavn, listnavn, node from objektklassedefinisjon ";

                    //Check if local selection, if exists put data in grid and show it.

                    string selection_cond = "";

                    string s_gridfind = "";
                    // Writes the event's list id straight into the list-type field and the mode
                    // into s_gridfind.
                    bool blocalselection = ShowListEvent(SelectedNode, out s_listtype, out s_gridfind);

                    // A local selection reads configuration rows that belong to the list id
                    // itself; otherwise the category's own folder rows are read.
                    if (blocalselection)
                    {
                        //Get local selection in the kategori were data shall be gathered to.

                        selection_cond = " where kategori = '" + SQLValue(s_listtype) + "' and child_kategori = '" + SQLValue(s_listtype) + "' and (listsql is not null or select_kommando is not null)";
                    }
                    else
                    {
                        //Get folder selection config.

                        selection_cond = " where kategori = '" + SQLValue(SelectedNode.ObjectCategory) + "' and node in ('J','L') and (listsql is not null or select_kommando is not null)";
                    }

                    // Only rows carrying listsql or select_kommando are read, so every row
                    // returned has a source to run.
                    DataTable dataprog = HelpClasses.GetDataTable(select_stmnt + selection_cond);

                    // With no own rows, the parent category's rows that target this category as a
                    // child, with detail B or S, are tried.
                    if (dataprog.Rows.Count == 0)
                    {
                        if ((SelectedNode != null) && (SelectedNode.ParentCategory != null))
                        {
                            dataprog.Dispose();
                            dataprog = null;
                            // Same column list as the first query, so the loop below reads both
                            // results alike.
                            dataprog = HelpClasses.GetDataTable("select listsql, select_kommando, ds_tabellnavn, db_tabellnavn, listnavn, node from objektklassedefinisjon where kategori = '" + SQLValue(SelectedNode.ParentCategory) + "' and child_kategori ='" + SQLValue(SelectedNode.ObjectCategory) + "' and detail in ('B','S') and (listsql is not null or select_kommando is not null)");
                        }
                    }

                    bool b_gotconfigdata = false;

                    if (dataprog != null && dataprog.Rows.Count > 0)
                    {
                        // Every configured row is run and loaded; the list type of the last row
                        // wins.
                        foreach (DataRow row in dataprog.Rows)
                        {

                            //Get configuration based on SQL or stored count.
                            string s_prog = "";

                            // listsql takes precedence over select_kommando when both are set.
                            if (row["listsql"].ToString().Length > 0)
                            {
                                s_prog = row["listsql"].ToString();
                            }
                            else if (row["select_kommando"].ToString().Length > 0)
                            {
                                s_prog = row["select_kommando"].ToString();
                            }
                            // An empty listnavn falls back to the node's category as list name.
                            if (row["listnavn"].ToString().Length > 0)
                            {
                                s_listtype = row["listnavn"].ToString();
                            }
                            else
                            {
                                s_listtype = SelectedNode.ObjectCategory;
                            }

                            s_listobjectid = SelectedNode.NodeCode;

                            // Passes no access flag, so configured selections never get the objid
                            // widening.
                            smes = GetListData(SelectedNode, row["ds_tabellnavn"].ToString(), s_prog, null);

                            if (smes != "OK")
                            {
                                throw new cDBException(smes);
                            }
                        }
                        // Set once any row exists, even if its queries loaded nothing, so the
                        // fallbacks below are skipped.
                        b_gotconfigdata = true;
                    }

                    // Fallbacks run only when objektklassedefinisjon had nothing for the node.
                    if (!b_gotconfigdata)
                    {
                        if (blocalselection)
                        {
                            // The mode from ShowListEvent ("FOLDER" or "EDIT") picks the
                            // listledetekster rows.
                            this.s_listmode = s_gridfind;
                            this.s_listsql = "";
                            string s_objacc = "";
                            s_tablename = "";
                            // The layout supplies both the SQL and the table, so ListListSQL and
                            // ListTableName describe this list afterwards.
                            GetListConfigData(cActiveConn.ActiveConn, this.s_listmode, ref s_listtype, out s_listsql, out s_tablename, out s_objacc, null, "ShowList");

                            // "Y" lets a layout that filters on objid also show objects connected
                            // through the equipment code.
                            smes = GetListDataForObject(SelectedNode, s_tablename, s_listsql, "Y");

                            if (smes != "OK")
                            {
                                throw new cDBException(smes);
                            }
                        }
                        else
                        {
                            // Works on a copy so the changes below do not reach the caller's node.
                            cNodeType jtn_tmp = cNodeType.CopyNode(SelectedNode);

                            //Get child objects for node.
                            //Modify nodeobject for list if necessary. Folders must be handled differently and subcategories also.
                            if (jtn_tmp.ObjectCategory == "U" && SelectedNode.NodeEvent != null && SelectedNode.NodeEvent.Length > 8 && SelectedNode.NodeEvent.Substring(0, 8) == "ShowList")
                            {
                                jtn_tmp.ObjectCategory = SelectedNode.NodeEvent.Substring(9);
                                jtn_tmp.NodeType = "OBJFOLDERS";
                            }
                            else if (jtn_tmp.NodeEvent == "ShowList_JS")
                            {
                                // Job specification lists key on the node's JSCode instead of its
                                // own code.
                                jtn_tmp.NodeCode = jtn_tmp.JSCode;
                                jtn_tmp.ObjectCategory = "JS";
                            }

                            // Set before ChildObjects so the list layout is looked up by category
                            // rather than by table name.
                            s_listtype = jtn_tmp.ObjectCategory; //Needed to get list datat to objektkonfig, otherwise it will use Dbname.
                            s_listobjectid = jtn_tmp.NodeCode;
                            // true selects the list side, so ChildObjects cannot call back into
                            // this method.
                            ChildObjects(jtn_tmp, true);

                            // A list name from the cached configuration overrides the category.
                            if (s_listname != null && s_listname.Length > 0)
                            {
                                s_listtype = s_listname;
                            }

                            // Cleared first so a user query from an earlier fetch does not remain.
                            this.s_listparamusrqry = null;

                            if (jtn_tmp.NodeType == "USERQUERY")
                            {
                                this.s_listparamusrqry = jtn_tmp.ObjectCatType;
                            }

                        }
                    }
                }

                // Every path ends here, including the early ones, so the grid type always follows
                // the final list type unless an exception skipped this line.
                this.s_gridtype = s_listtype;  //Use this to choose grid data source for gridtables.

            }
            catch (cDBException cdbe)
            {
                cUserMessage.ShowMessage(cdbe.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }


        }

        /// <summary>
        /// Get dataset for objects shown in List.
        /// </summary>
        /// <param name="jtnode"></param>
        /// <returns></returns>
        public DataSet ChilddataForList(cNodeType jtnode)
        {
            // The DataSet returned by an earlier call is disposed here, so callers must be done
            // with it before asking for another list.
            if (objectdata != null)
            {
                objectdata.Dispose();
                objectdata = null;
            }
            objectdata = new DataSet();

            // Errors are shown inside and not thrown, so a partly filled DataSet may be returned.
            GetDataForListGrid(jtnode);
            return objectdata;
        }



        /// <summary>
        /// Get child objects for the node.
        /// </summary>
        /// <param name="jtnode"></param>
        private void ChildObjects(cNodeType jtnode, bool b_getlistfortree)
        {
            // Loads the children of a node from its cached objektkonfig entry. The flag picks the
            // side: false for the tree, true for the list. The entry's settings are copied onto
            // the node's Conf properties, then tree queries, user queries, list grid data, summary
            // folders and extra list queries each run when their flags are "J". Errors are shown
            // to the user.
            string s_proformat = null;
            string s_includemy = null;
            string smes = "OK";
            string s_side = "";

            try
            {

                //Build selection based on tree or list.
                if (b_getlistfortree == false)
                {
                    // "Tree" when called from ChilddataForTree, "List" when called from
                    // GetDataForListGrid.
                    s_side = "Tree";
                }
                else
                {
                    s_side = "List";
                }

                // Set this to check that the SQL already exists.
                string s_sqltypestored = s_side;


                // GET OBJECT FOLDING SELECTION
                int i_index = GetConfigIndex(activeconn, jtnode, s_side, b_expandlistdata);

                // GetConfigIndex builds and caches the entry on a miss. If it fails before finding
                // a key, its return statement throws and the catch below reports the error.
                if (i_index > -1)
                {
                    //Gets configuration data.
                    jtnode.ConfCategory = ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).category;
                    // These copies let later code and callers see which configuration was used for
                    // the node.
                    jtnode.ConfLevel = ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).level;
                    jtnode.ConfType = ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).cat_type;
                    jtnode.ConfShowTreeObj = ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).show_treeobjects_in_list;
                    jtnode.ConfShowObjInTree = ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).show_listobjects_in_tree;
                    jtnode.ConfExtraListObj = ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).show_listobjects;
                    jtnode.ConfTable = ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).obj_table;
                    jtnode.ConfListName = ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).list_name;
                    jtnode.ConfFolders = ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).obj_folders;
                    jtnode.ConfFromTable =  ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).fromconfigtable;

                    // List statements are only recorded here; they run further down when
                    // show_listobjects is "J".
                    ArrayList al_list_sql = ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).list_sql;

                    // ConfListSQL keeps adding on each call for the same node object.
                    if (al_list_sql != null && al_list_sql.Count > 0)
                    {
                        // Get list sql for objects.
                        for (int ilist = 0; ilist < al_list_sql.Count; ilist++)
                        {
                            jtnode.ConfListSQL = cFunctions.AddCharacterSeparatedText(jtnode.ConfListSQL, ((OneSQL)al_list_sql[ilist]).s_sql, ", ");
                        }
                    }

                    string s_tab = "";

                    // The tree queries run on the tree side when tree objects are shown. On the
                    // list side they run only when the config allows it and the call comes from
                    // the grid.
                    if ((s_side == "Tree" && ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).show_treeobjects == "J")
                        || (s_side == "List" && ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).show_treeobjects_in_list == "J" && b_fromgrid))
                    {
                        // Get tree sql.

                        ArrayList al_tree_sql = ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).tree_sql;

                        string s_tre_sql = "";

                        // An empty tree_sql skips the queries but still runs the user-query and
                        // list steps below.
                        if (al_tree_sql.Count > 0)
                        {
                            if (s_side == "List")
                            {
                                // On the list side the configured list name is kept so
                                // GetDataForListGrid can use it as list type.
                                this.s_listname = ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).list_name;
                            }

                            // Get group sql for objects.
                            for (int itree = 0; itree < al_tree_sql.Count; itree++)
                            {
                                // Each OneSQL runs in list order, so the individual and schema
                                // tables load before the main child table.
                                s_tre_sql = ((OneSQL)al_tree_sql[itree]).s_sql;

                                jtnode.ConfTreeSQL = cFunctions.AddCharacterSeparatedText(jtnode.ConfTreeSQL, ((OneSQL)al_tree_sql[itree]).s_sql, ", ");

                                s_tab = ((OneSQL)al_tree_sql[itree]).s_table;
                                string s_namef = ((OneSQL)al_tree_sql[itree]).s_nameformat;
                                // Errors inside GetOneTreeSQL are shown there, and the loop goes
                                // on with the next query.
                                GetOneTreeSQL(jtnode, s_tre_sql, s_tab, s_namef, s_side);
                            }
                        }

                        // Saved user queries are listed only under ordinary object nodes, not
                        // under folders, user queries or user lists.
                        if (jtnode.NodeType != "FOLDER"
                            && jtnode.NodeType != "OBJFOLDERS"
                            && jtnode.NodeType != "USERQUERY"
                            && jtnode.NodeType != "BRUKERE")
                        {
                            // NodeCode must be non-empty; a null code would throw here.
                            if (jtnode.IsObject && jtnode.NodeCode.Length > 0)
                            {
                                // Nodes without a type and nodes whose type does not start with
                                // "LOV" get the same user-query load.
                                if (jtnode.ObjectCatType == null)
                                {
                                    //Get users queries and modules.
                                    cUserQuery.UserQueries(activeconn, ref objectdata, jtnode);
                                    // An empty brukersporringer table is removed so no empty grid
                                    // or folder shows up for it.
                                    if (objectdata.Tables["brukersporringer"] != null && objectdata.Tables["brukersporringer"].Rows.Count == 0)
                                    {
                                        objectdata.Tables.Remove(objectdata.Tables["brukersporringer"]);
                                    }
                                }
                                else if (jtnode.ObjectCatType.Length < 3 || jtnode.ObjectCatType.Substring(0, 3) != "LOV")
                                {
                                    //Get users queries and modules.
                                    cUserQuery.UserQueries(activeconn, ref objectdata, jtnode);

                                    if (objectdata.Tables["brukersporringer"] != null && objectdata.Tables["brukersporringer"].Rows.Count == 0)
                                    {
                                        objectdata.Tables.Remove(objectdata.Tables["brukersporringer"]);
                                    }
                                }
                            }
                        }

                        // If tree and list for the folder are the same, then get list selection for grid.
                        if (b_getlistfortree == false)
                        {
                            // A tree fetch can also fill the list grid when the config asks for it
                            // or ExpandListData is set. The list properties are reset first so
                            // values from an earlier list do not leak in.
                            if (s_side == "Tree" && (((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).show_listobjects_in_tree == "J" || b_expandlistdata == true))
                            {
                                this.s_listtype = null;
                                this.s_listmode = null;
                                this.s_tablename = null;
                                this.s_listparamusrqry = null;
                                this.s_listsql = null;
                                this.s_listobjectid = null;
                                this.s_gridtype = null;
                                // Loads into the same objectdata, so the tree and list tables come
                                // back together.
                                this.GetDataForListGrid(jtnode);
                            }
                        }
                    }

                    // Get objfolders if they are shown.
                    if (s_side == "Tree" && ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).show_objfolders == "J")
                    {
                        // The global folder switch is overridden for LOV_JOBB entries;
                        // GetSummaryFolders still checks ShowObjFolders itself.
                        if (cStartData.ShowObjFolders || ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).cat_type == "LOV_JOBB")
                        {
                            // sql_textfolders is empty when no folder group is on or none of its
                            // modules is enabled.
                            if (((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).sql_textfolders.Length > 0)
                            {
                                string s_folders = ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).sql_textfolders;
                                GetSummaryFolders(jtnode, s_folders);
                            }
                        }
                    }

                    // Get list object data from SQT if configured.
                    if (s_side == "List" && ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).show_listobjects == "J")
                    {
                        // Extra list objects are run through GetListData, so folder ids and user
                        // queries are handled as well as plain selects.
                        ArrayList al_list_sql_temp = ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).list_sql;

                        this.s_listname = ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).list_name;

                        // Overwritten by the first list statement before use.
                        string s_listsql = "DEFAULT";

                        if (al_list_sql_temp != null && al_list_sql_temp.Count > 0)
                        {
                            // Get group sql for objects.
                            for (int ilist = 0; ilist < al_list_sql_temp.Count; ilist++)
                            {
                                s_listsql = ((OneSQL)al_list_sql_temp[ilist]).s_sql;

                                s_tab = ((OneSQL)al_list_sql_temp[ilist]).s_table;

                                // The cached obj_acc decides whether objid filters are widened to
                                // connected objects.
                                smes = GetListData(jtnode, s_tab, s_listsql, ((cJTGetDataLists.ObjSQL)objsqltexts[i_index]).obj_acc);

                                if (smes != "OK")
                                {
                                    throw new cDBException(smes);
                                }
                            }
                        }
                    }
                }
            }
            catch (cDBException cdbe)
            {
                cUserMessage.ShowMessage(cdbe.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }

        }

        private void GetOneTreeSQL(cNodeType jtnode, string s_treesql, string s_tab, string s_name_format, string s_side)
        {
            
            // Runs one tree query chosen by its text. EXTERNAL and ISYE prefixes go to their own
            // loaders. Text starting with "select" is filled in and loaded under s_tab. "DEFAULT"
            // loads the standard object children for object nodes. Any other text loads nothing.
            // Errors are shown to the user.
            string s_includemy = null;
            string s_proformat = null;

            string smes = "OK";
            try
            {
                // The node code is passed to the external loader as the key of the requested data.
                if (s_treesql.Length > 0 && s_treesql.StartsWith("EXTERNAL"))
                {
                    smes = cExternalData.GetExternalData(ref this.objectdata, s_treesql, jtnode.NodeCode);
                    if (smes != "OK")
                    {
                        throw new cDBException(smes);
                    }
                }
                else if (s_treesql.Length > 0 && s_treesql.StartsWith("ISYE"))
                {
                    // ISYE nodes use the same node-code key as the external loader.
                    smes = cISYEObject.GetISYENodes(ref this.objectdata, s_treesql, jtnode.NodeCode);
                    if (smes != "OK")
                    {
                        throw new cDBException(smes);
                    }
                }
                else if (s_treesql.Length > 0 && s_treesql != "DEFAULT")
                {
                    //Get data from another table or a "select statement". If start is "select" assume select stmt.
                    if (s_treesql.Length > 6 && s_treesql.Substring(0, 6).ToLower() == "select")
                    {
                        // Use a select stetement. $ Replace text!
                        string s_usesql = ReplaceSQLText(activeconn, s_treesql, jtnode.NodeCode, jtnode.ObjectOwner, jtnode.ObjectCategory, jtnode, true);

                        // Passing true to ReplaceSQLText widens valid_areas with the user's valid
                        // objects, as tree queries allow. The name format then adds an ORDER BY
                        // from its {field} parts when the query has no ORDER BY or join.
                        s_usesql = ParseSelectStmt(jtnode, s_usesql, s_name_format);
                        // TreeSQL keeps every tree statement run for the node, comma separated.
                        jtnode.TreeSQL = cFunctions.AddCharacterSeparatedText(jtnode.TreeSQL, s_usesql, ", ");

                        // Loads into this instance's DataSet under the configured table name.
                        smes = activeconn.GetDataSet(ref this.objectdata, s_tab, s_usesql);
                        if (smes != "OK")
                        {
                            throw new cDBException(smes);
                        }
                    }
                }
                else if (s_treesql == "DEFAULT" && jtnode.IsObject)
                {
                    
                    //Check for standard break. Done at this level because it is somtimes overridden for selected categories.
                    if (jtnode.ObjectCategory == "M" || jtnode.ObjectCategory == "MD" || jtnode.ObjectCategory == "MDM")
                    {
                        // For these categories the child query includes the current user's
                        // entries.
                        s_includemy = cStartData.JTUser;
                        s_proformat = cStartData.UserDepartment;
                    }
                    else if (jtnode.ObjectCategory == "AVDM" || jtnode.ObjectCategory == "AVDMD")
                    {
                        s_includemy = cStartData.JTUser;
                        s_proformat = cStartData.UserDepartment;
                    }
                    else
                    {
                        s_includemy = null;
                        s_proformat = null;
                    }

                    // User-query nodes list their own saved query and the objects under it, on the
                    // tree side only.
                    if ((jtnode.NodeType == "USERQUERY") && (jtnode.NodeCode.Length > 0))
                    {
                        // The list side skips this block because GetDataForListGrid handles user
                        // queries itself.
                        if (s_side == "Tree")
                        {
                            //User queries are only shown in tree.

                            //Get User Queries
                            GetUserQueryData(jtnode, "Tree");

                            // Get objects below the user query.
                            smes = activeconn.GetDataSet(ref objectdata, "objekter", cObject.ChildObjectsCategory(jtnode.NodeCode, "", s_includemy));

                            if (smes != "OK")
                            {
                                throw new cDBException(smes);
                            }
                        }
                    }
                    else if ((jtnode.NodeType == "OBJEKTER" || jtnode.NodeType == "RAPPORTER" || s_tab == "objekter") && jtnode.NodeCode.Length > 0)
                    {
                        // Object ids must be integers, and other codes load nothing. The category
                        // narrows the children, unlike the user-query call above, which passes "".
                        if (cFunctions.IsIntegerNumber(jtnode.NodeCode))
                        {
                            // Get objects below the node.
                            smes = activeconn.GetDataSet(ref objectdata, "objekter", cObject.ChildObjectsCategory(jtnode.NodeCode, jtnode.ObjectCategory, s_includemy));

                            if (smes != "OK")
                            {
                                throw new cDBException(smes);
                            }
                        }
                    }
                }

            }
            catch (cDBException cdbe)
            {
                cUserMessage.ShowMessage(cdbe.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }

        }

        /// <summary>
        /// Get summary folders.
        /// </summary>
        /// <param name="jtnode"></param>
        /// <param name="s_folders"></param>
        private void GetSummaryFolders(cNodeType jtnode, string s_folders)
        {
            // Fills the placeholders of a summary-folder statement from the node and loads it into
            // the "ObjFolders" table. Nothing runs unless cStartData.ShowObjFolders is true,
            // whatever the caller checked. Errors are shown to the user.
            string smes = "OK";

            try
            {
                // This check applies even to the LOV_JOBB entries that ChildObjects lets through.
                if (cStartData.ShowObjFolders)
                {
                    // An empty statement, as ChilddataForTree passes when no folder row has a
                    // select, loads nothing.
                    if (s_folders.Length > 0)
                    {
                        //Code to replace irregular pkfield.
                        int i_andand = jtnode.NodeCode.IndexOf("->");
                        // A composite code fills numbered key placeholders; e.g. "a->b->c" sets
                        // p_pkfield1_p to a, p_pkfield2_p to b and p_pkfield3_p to c. A separator
                        // at position 0 is not treated as composite.
                        if (i_andand > 0)
                        {

                            bool b_exit = false;
                            string s_allfields = jtnode.NodeCode;
                            int i_fieldsnumber = 1;
                            while (!b_exit)
                            {
                                // Takes the part before the next separator; the remainder keeps
                                // the parts after it.
                                string s_field1 = s_allfields.Substring(0, i_andand);
                                if (s_allfields.Length > i_andand + 2)
                                {
                                    s_allfields = s_allfields.Substring(i_andand + 2);
                                }
                                else
                                {
                                    b_exit = true;
                                }

                                // Values are quote-doubled only, so the statement must wrap each
                                // placeholder in quotes itself.
                                s_folders = s_folders.Replace("p_pkfield" + i_fieldsnumber.ToString() + "_p", SQLValue(s_field1));

                                // The loop ends when no separator is left, and the last part is
                                // filled after the loop.
                                i_andand = s_allfields.IndexOf("->");
                                if (i_andand < 1)
                                {
                                    b_exit = true;
                                }
                                i_fieldsnumber++;
                            }

                            // Fills the last numbered placeholder with the final part that has no
                            // separator after it.
                            if (s_allfields.Length > 0)
                            {
                                //Remove the last "->"
                                s_folders = s_folders.Replace("p_pkfield" + i_fieldsnumber.ToString() + "_p", SQLValue(s_allfields));
                            }
                        }
                        //Probably only one value is replaced her
                        s_folders = s_folders.Replace("p_objectid_p", SQLValue(jtnode.NodeCode)).Replace("p_nodename_p", SQLValue(jtnode.NodeName));

                        // Same equipment-code substitution as in GetListDataForObject; the
                        // placeholder stays when GetEquipCode returns nothing.
                        if (s_folders.IndexOf("u.k1 = 'p_k1_p'") > -1 && jtnode.NodeCode != "0")
                        {
                            // Get equipment code.
                            string s_equipcode = GetEquipCode(activeconn, jtnode);
                            if (s_equipcode.Length > 3)
                            {
                                s_folders = s_folders.Replace("u.k1 = 'p_k1_p'", s_equipcode);
                            }
                        }

                        // Only select statements are run; the text is kept on the node as
                        // FolderSQL.
                        if (s_folders != null && s_folders.Length > 6 && s_folders.Substring(0, 6).ToLower() == "select")
                        {
                            // Get summary folders for the treeobject.
                            jtnode.FolderSQL = s_folders;

                            // Every summary folder query loads into the same "ObjFolders" table
                            // name.
                            smes = activeconn.GetDataSet(ref this.objectdata, "ObjFolders", s_folders);
                            if (smes != "OK")
                            {
                                throw new cDBException(smes);
                            }
                        }
                    }
                }
            }
            catch (cDBException cdbe)
            {
                cUserMessage.ShowMessage(cdbe.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        public DataSet ChilddataForTree(cNodeType jtnode)
        {
            // Tree entry point. It first tries objektklassedefinisjon rows of the node's category
            // that define tree children (node J or T, child_kategori different from kategori) and
            // folder rows (detail S or B). It falls back to ChildObjects with the cached
            // objektkonfig configuration when there are no child rows. User-query nodes and nodes
            // without a category always take the fallback. Errors are shown and the DataSet is
            // still returned.
            string smes = "OK";
            try
            {
                bool b_gotconfigdata = false;
                // The DataSet returned by an earlier tree or list call is disposed here.
                if (objectdata != null)
                {
                    objectdata.Dispose();
                    objectdata = null;
                }
                objectdata = new DataSet();

                string s_category = jtnode.ParentCategory;
                bool b_mykategori = false;
                if (s_category == null || s_category.Length == 0)
                {
                    s_category = jtnode.ObjectCategory;
                    b_mykategori = true;
                }

                // User-query nodes skip the configured child rows and use ChildObjects.
                if (jtnode.ObjectCategory != null && jtnode.NodeType != "USERQUERY")
                {

                    // The category is quote-doubled because it goes into a string literal.
                    string sel = "select * from objektklassedefinisjon where kategori = '" + SQLValue(jtnode.ObjectCategory) + "' and child_kategori <> kategori and node in ('J','T')";
                    // A category "CHILD_<parent>" reads the parent category's child rows.
                    if (jtnode.ObjectCategory == "CHILD_" + jtnode.ParentCategory)
                    {
                        sel = "select * from objektklassedefinisjon where kategori = '" + SQLValue(jtnode.ObjectCategory.Replace("CHILD_","")) + "' and child_kategori <> kategori and node in ('J','T')";
                     
                    }

                    // Tree children and folder rows are read separately; a category can have
                    // either or both.
                    DataTable dbp = HelpClasses.GetDataTable(sel);
                    
                    
                    // The folder lookup uses the category as given, without the CHILD_ prefix
                    // removed.
                    DataTable dbfolder_prog = HelpClasses.GetDataTable("select * from objektklassedefinisjon where kategori = '" + SQLValue(jtnode.ObjectCategory) + "' and detail in ('S','B')");

                    // Any child row marks the tree as configured, even when its query loads
                    // nothing.
                    if (dbp.Rows.Count > 0)
                    {
                        // A view category loads the view chain once instead of running each row.
                        if (jtnode.ObjectCategory.StartsWith("VIEW"))
                        {
                            this.GetViewData(jtnode.ObjectCategory, jtnode);
                        }
                        else
                        {
                            // Each child row runs as its own tree query, with its table and name
                            // format.
                            foreach (DataRow row in dbp.Rows)
                            {
                                //actions are chosen, use stored sql text for actions.
                                string s_prog = row["select_kommando"].ToString();

                                jtnode.ConfTreeSQL = cFunctions.AddCharacterSeparatedText(jtnode.ConfTreeSQL, s_prog, ", ");

                                string s_tab = row["ds_tabellnavn"].ToString();

                                // navn_felter supplies the {field} parts that become the tree
                                // query's ORDER BY.
                                string s_namef = row["navn_felter"].ToString();

                                // Runs on the "Tree" side, so user-query children are loaded only
                                // here.
                                GetOneTreeSQL(jtnode, s_prog, s_tab, s_namef, "Tree");
                            }
                        }
                        // Set once any child row exists, so ChildObjects is not called.
                        b_gotconfigdata = true;
                    }

                    // Folder rows are used alongside child rows; they do not count as tree
                    // configuration.
                    if (dbfolder_prog.Rows.Count > 0)
                    {
                        string s_objfolders_sql_tmp = "";
                        foreach (DataRow row in dbfolder_prog.Rows)
                        {
                            string s_objfolders_sql = row["samlemapper"].ToString();
                            // Only samlemapper text starting with "select" joins the union; other
                            // text is left out.
                            if (s_objfolders_sql.Length > 0 && s_objfolders_sql.ToLower().StartsWith("select"))
                            {
                                if (s_objfolders_sql_tmp.Length > 0)
                                {
                                    // Each further folder query is added with " union ".
                                    s_objfolders_sql_tmp = s_objfolders_sql_tmp + " union " + s_objfolders_sql;
                                }
                                else
                                {
                                    s_objfolders_sql_tmp = s_objfolders_sql;
                                }
                            }
                        }
                        // Get objfolders.
                        GetSummaryFolders(jtnode, s_objfolders_sql_tmp);

                    }
                }

                // With no configured child rows the objektkonfig path builds the tree.
                if (!b_gotconfigdata)
                {
                    ChildObjects(jtnode, false);
                }

            }
            catch (cDBException cdbe)
            {
                cUserMessage.ShowMessage(cdbe.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }

            // Returns the DataSet even after an error, with any tables loaded before it.
            return this.objectdata;
        }
 
        private static int GetConfigIndex(cDBConn conn, cNodeType jtnode, string s_side, bool b_expandlistdata)
        {
            // Returns the objsqltexts index of the node's configuration, building it on a miss.
            // The cache key for the side is tried first, then the tree key for a list call. On a
            // miss, objektkonfig is read with fallbacks to level 1 and type STD, filling default
            // SQL where none is configured. For a list call or ExpandListData, the listledetekster
            // layout is then merged in. An error before a key is found makes the return statement
            // throw.
            string smes = "OK";

            string s_index = null;
            string s_st = null;

            bool b_gotindex = false;
            bool b_gotsql = false;

            try
            {
                // Created on the first call; GetSQLText and UpdateObjFolders depend on it
                // existing.
                if (ht_objsqltexts == null)
                {
                    ht_objsqltexts = new Hashtable();
                }

                // 0) Check if jtnode.ObjectCatType plus SQL kategori already exists.

                s_st = GetSQLText(jtnode, s_side);

                // A hit keeps the key but, when JTDebug is "J", the build below runs again.
                if (s_st != null)
                {
                    b_gotsql = true;
                    s_index = s_st;
                }

                // The build step also runs on a hit when JTDebug is "J". A new entry is added to
                // the cache only when no key was found.
                if ((s_st == null) || (cStartData.JTDebug == "J"))
                {

                    // A list call falls back to the tree entry, so both sides share one entry when
                    // no list entry exists.
                    if (!b_gotsql && (s_side == "List"))
                    {
                        // If the list args are the same as the tree args, use the tree version.
                        s_st = GetSQLText(jtnode, "Tree");
                    }

                    if (s_st != null)
                    {
                        b_gotsql = true;
                        s_index = s_st;
                    }

                    // Builds a fresh entry when neither key was found.
                    if ((s_st == null) || (cStartData.JTDebug == "J"))
                    {
                        // 1) Get list.

                        ObjSQL js = new ObjSQL();
                        // Extra tree queries for equipment are collected here and placed before
                        // the main query.
                        ArrayList al_listsql = new ArrayList();

                        // The cache list is shared by every instance and never pruned here.
                        if (objsqltexts == null)
                        {
                            objsqltexts = new ArrayList();
                        }

                        //Get default selection for the node.
                        js.nodetype = jtnode.NodeType;
                        js.category = jtnode.ObjectCategory;
                        js.level = jtnode.NodeLevel;
                        js.cat_type = jtnode.ObjectCatType;
                        // Defaults used when objektkonfig has no row: tree objects shown, no
                        // folders, no extra list objects.
                        js.show_listobjects = "N";
                        js.show_treeobjects = "J";
                        js.show_objfolders = "N";
                        js.show_code = "N";
                        js.show_treeobjects_in_list = "J";
                        js.show_listobjects_in_tree = "N";

                        // Get new sqls for equipment
                        string s_listsql_u = "DEFAULT";
                        string s_listsql_l = "";

                        js.obj_table = "";
                        js.treeobj_table = "objekter";
                        js.obj_folders = "";
                        js.sql_textfolders = "";

                        try
                        {
                            // Parent category and b_mykategori are computed here but the queries
                            // below use the node's own category.
                            string s_parent_cat = jtnode.ParentCategory;
                            bool b_mykategori = false;
                            if (s_parent_cat == null || s_parent_cat.Length == 0)
                            {
                                s_parent_cat = jtnode.ObjectCategory;
                                b_mykategori = true;
                            }

                            //Check if root node for a folder selection. Folder of a root is not treated.

                            if (s_side == "List")
                            {
                                // On the list side the flag follows whether the node is a root.
                                b_mykategori = jtnode.IsRoot;
                            }

                            if (!b_gotindex)
                            {
                                DataSet dssql = new DataSet();

                                string s_selcmd = "";

                                // Category and type are upper-cased for the objektkonfig queries,
                                // but the cache key keeps the node's values.
                                string s_cat = jtnode.ObjectCategory.ToUpper();
                                string s_kattype = jtnode.ObjectCatType;
                                if (s_kattype != null)
                                {
                                    s_kattype = s_kattype.ToUpper();
                                }
                                int iniv = jtnode.NodeLevel;

                                string s_selcmdstatements = "select kategori, nivaa, navn, type, beskrivelse, viskode, vissummering, sum_text1, sum_sql1, sum_text2, sum_sql2, sum_text3, sum_sql3, sum_text4, sum_sql4, tresql, objekttabell, vistreobjekter, vislisteobjekteritre, ekstralisteobjekter, listenavn, samlemapper, listsql from objektkonfig";

                                // Type-specific rows are looked up only when the node has a type;
                                // otherwise the STD lookup below runs straight away.
                                if (s_kattype != null && s_kattype.Length > 0)
                                {
                                    // Computed once per process on the first typed lookup; outside
                                    // "EBL" it stays -1.
                                    if (i_eqlevel == -1)
                                    {
                                        if (cStartData.CodePlanName == "EBL")
                                        {
                                            // E.g. with NoOfEquipLevels 8, equipment from level 5
                                            // upward uses the EQUIP configuration.
                                            i_eqlevel = cStartData.NoOfEquipLevels - 3;
                                        }
                                    }


                                    // Non-LOV equipment types at or beyond i_eqlevel use the
                                    // level-1 "EQUIP" configuration, and the cache key follows the
                                    // same change.
                                    if (s_cat == "U" && (s_kattype.IndexOf("LOV") != 0))
                                    {
                                        if (iniv >= i_eqlevel)
                                        {

                                            // We are in a level that is shown as code.
                                            iniv = 1;
                                            // The new type is also stored in the entry, so the
                                            // cache key ends with "-EQUIP".
                                            s_kattype = "EQUIP";

                                            js.cat_type = s_kattype;
                                        }
                                    }

                                    // Most specific lookup: this category, this (possibly changed)
                                    // level and this type.
                                    s_selcmd = s_selcmdstatements + " where kategori = '" + SQLValue(s_cat) + "' and nivaa = " + iniv.ToString() + " and type = '" + SQLValue(s_kattype) + "'";
                                    smes = conn.GetDataSet(ref dssql, "objektkonfig", s_selcmd);

                                    if (smes != "OK")
                                    {
                                        throw new cDBException(smes);
                                    }

                                    //Check if config based on kategori, level and type exists, if not get config from level one.

                                    if (dssql.Tables["objektkonfig"].Rows.Count == 0)
                                    {
                                        // No row for the level: retries level 1 with the same
                                        // type.
                                        s_selcmd = s_selcmdstatements + " where kategori = '" + SQLValue(s_cat) + "' and nivaa = 1 and type = '" + SQLValue(s_kattype) + "'";
                                        smes = conn.GetDataSet(ref dssql, "objektkonfig", s_selcmd);

                                        if (smes != "OK")
                                        {
                                            throw new cDBException(smes);
                                        }
                                    }
                                }

                                //Check if standard data (type = 'STD') shall be used.

                                if (dssql == null || dssql.Tables.Count == 0 || dssql.Tables["objektkonfig"].Rows.Count == 0)
                                {
                                    // Still nothing, or no typed lookup at all: tries type 'STD'
                                    // at this level, then at level 1.
                                    s_selcmd = s_selcmdstatements + " where kategori = '" + SQLValue(s_cat) + "' and nivaa = " + iniv.ToString() + " and type = 'STD'";

                                    smes = conn.GetDataSet(ref dssql, "objektkonfig", s_selcmd);
                                    if (smes != "OK")
                                    {
                                        throw new cDBException(smes);
                                    }

                                    //Get default level 1 if not layout code exists.
                                    if (dssql.Tables["objektkonfig"].Rows.Count == 0)
                                    {
                                        // Last objektkonfig attempt before the built-in defaults.
                                        s_selcmd = s_selcmdstatements + " where kategori = '" + SQLValue(s_cat) + "' and nivaa = 1 and type = 'STD'";
                                        smes = conn.GetDataSet(ref dssql, "objektkonfig", s_selcmd);
                                        if (smes != "OK")
                                        {
                                            throw new cDBException(smes);
                                        }
                                    }

                                }

                                // Only the first matching row is used.
                                if (dssql.Tables["objektkonfig"].Rows.Count > 0)
                                {
                                    s_listsql_u = dssql.Tables["objektkonfig"].Rows[0]["tresql"].ToString();
                                    s_listsql_l = dssql.Tables["objektkonfig"].Rows[0]["listsql"].ToString();
                                    js.show_treeobjects_in_list = dssql.Tables["objektkonfig"].Rows[0]["vistreobjekter"].ToString();
                                    js.show_listobjects_in_tree = dssql.Tables["objektkonfig"].Rows[0]["vislisteobjekteritre"].ToString();
                                    js.show_listobjects = dssql.Tables["objektkonfig"].Rows[0]["ekstralisteobjekter"].ToString();
                                    js.show_code = dssql.Tables["objektkonfig"].Rows[0]["viskode"].ToString();
                                    js.obj_folders = dssql.Tables["objektkonfig"].Rows[0]["samlemapper"].ToString();
                                    // Folder display is switched on by the presence of a
                                    // samlemapper value.
                                    if (js.obj_folders.Length > 0)
                                    {
                                        js.show_objfolders = "J";
                                    }
                                    js.list_name = dssql.Tables["objektkonfig"].Rows[0]["listenavn"].ToString();
                                    js.obj_table = dssql.Tables["objektkonfig"].Rows[0]["objekttabell"].ToString();
                                    js.treeobj_table = dssql.Tables["objektkonfig"].Rows[0]["objekttabell"].ToString();
                                    js.fromconfigtable = "objektkonfig";
                                }
                                else
                                {
                                    //No rows retreived, use default methods.
                                    s_listsql_u = "DEFAULT";
                                    // No objektkonfig row: built-in defaults apply, with tree SQL
                                    // "DEFAULT".
                                    js.show_treeobjects_in_list = "J";
                                    js.show_listobjects_in_tree = "N";
                                    js.obj_folders = "";
                                    js.list_name = "";

                                    // Plain object, equipment and user nodes show no extra list
                                    // objects; other node types do, with no object table.
                                    if (jtnode.NodeType == "OBJEKTER" ||jtnode.NodeType == "UTSTYR" || jtnode.NodeType == "BRUKERE")
                                    {
                                        js.show_listobjects = "N";
                                    }
                                    else if (jtnode.NodeType == "OBJFOLDERS")
                                    {
                                        // Object folders also clear the tree table, so a tree
                                        // query from here has no table name.
                                        js.obj_table = "";
                                        js.treeobj_table = "";
                                        js.show_listobjects = "J";
                                    }
                                    else
                                    {
                                        js.obj_table = "";
                                        js.show_listobjects = "J";
                                    }
                                }

                                // When no tree SQL is configured, equipment and shortcut nodes get
                                // a built-in query; other nodes keep "DEFAULT" for GetOneTreeSQL's
                                // standard branch.
                                if (s_listsql_u == null || s_listsql_u.Length == 0 || s_listsql_u == "DEFAULT")
                                {
                                    // Built-in child query for equipment nodes, filtered by the
                                    // user's valid areas and objects.
                                    if (jtnode.NodeType == "UTSTYR")
                                    {
                                        // Get sql base on type of objects.
                                        // Is "where" in the the sql that will be added below, "And" is in the sql text.
                                        string s_validareacodes = cStartData.ValidAreaCodes(jtnode.ObjectCategory);
                                        string s_validobjects = cStartData.ValidObjects(jtnode.ObjectCategory);
                                        string s_thisqrycod = "";

                                        // With valid objects the filter is "((areas) or (objects))
                                        // "; with areas alone it is "(areas) "; with neither it
                                        // stays empty.
                                        if (s_validobjects != "")
                                        {
                                            s_thisqrycod = "((" + s_validareacodes + ") or (" + s_validobjects + ")) ";
                                        }
                                        else
                                        {
                                            if (s_validareacodes.Length > 0)
                                            {
                                                s_thisqrycod = "(" + s_validareacodes + ") ";
                                            }
                                        }

                                        // Rows not of category U, or with a pro_code or
                                        // probld_code, pass the filter whatever the areas are.
                                        if (s_thisqrycod.Length > 0 && s_thisqrycod != "1 = 1")
                                        {
                                            // Starts with " and" because it follows the
                                            // parent_objid condition of the query.
                                            s_thisqrycod = " and (kategori <> 'U' or pro_code is not null or probld_code is not null or  (" + s_thisqrycod + "))";
                                        }

                                        // Equipment and ADM children are ordered by code path,
                                        // others by name.
                                        string s_order = "order by k1, k2, k3, k4, k5, k6, k7, k8, k9, k10";
                                        if ((jtnode.ObjectCategory != "U") && (jtnode.ObjectCategory != "ADM"))
                                        {
                                            s_order = "order by navn";
                                        }

                                        string s_plannedstatus = "";
                                        // Users who are not admins do not see rows with status
                                        // 'P'; a null status counts as 'A'.
                                        if (!cStartData.CheckIfAdmin())
                                        {
                                            s_plannedstatus = " and nvl(status,'A') <> 'P' ";
                                        }

                                        // p_objectid_p is filled later by ReplaceSQLText with the
                                        // node code, so this lists the node's direct children. The
                                        // type name column is chosen by a CASE over individual,
                                        // equipment type, object group and level label, each in
                                        // the user's language.
                                        string s_logic = "select u.objid, u.parent_objid, u.kategori, u.navn, u.nivaa,u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10, u.image_id, u.utstyr_k, u.individoppf, u.fysiskutstyr, u.status, u.endret_dato, case when exists (select 1 from t243individ where funksjon_objectid = u.objid) then (select ut1.beskrivelse_" + cStartData.LangSuffix + " from t77utstyr_type ut1,t243individ ind1 where ut1.kategori = 'C' and ut1.utstyr_k = ind1.utstyr_k and ind1.funksjon_objectid = u.objid) when u.utstyr_k is not null then (select ut1.beskrivelse_" + cStartData.LangSuffix + " from t77utstyr_type ut1 where ut1.kategori = u.kategori and ut1.utstyr_k = u.utstyr_k) when u.objgrp_code is not null and u.objgrp_type is null then (select nvl(o.description_" + cStartData.LangSuffix + ", description) from objgrp o where o.objgrp_code = u.objgrp_code) when u.objgrp_code is not null and u.objgrp_type is not null then (select nvl(o.description_" + cStartData.LangSuffix + ", description) from objgrptype o where o.objgrp_code = u.objgrp_code and o.objgrp_type = u.objgrp_type) else (select h.ledetekst_" + cStartData.LangSuffix + " from t200obj_hier h where h.kategori = u.kategori and h.nivaa = u.nivaa) end as isyobjecttypename from utstyr u where parent_objid = p_objectid_p " + s_plannedstatus + s_thisqrycod + s_order;

                                        // The generated query replaces "DEFAULT" and becomes the
                                        // last tree query, loaded into the utstyr table.
                                        s_listsql_u = s_logic;

                                        //If object type is selected, add individ and Skjema.
                                        if (jtnode.NodeLevel != -99 && jtnode.IsPhysicalEquipment.ToUpper() == "J" && jtnode.ObjectCatType != "LOV_U" && jtnode.ObjectCatType != "LOV_U_U")
                                        {
                                            // Individuals under the individual whose function
                                            // object is this node.
                                            string s_logic_ind = "select objectid, navn, status, kategori, parent_objectid, funksjon_objectid, utstyr_k, fabrikat, type_bet, status_k, serienr from t243individ where parent_objectid in (select objectid from t243individ where funksjon_objectid = p_objectid_p) order by utstyr_k";

                                            OneSQL ojsql_ind = new OneSQL();
                                            ojsql_ind.s_sql = s_logic_ind;
                                            ojsql_ind.s_table = "t243individ";

                                            // Added before the main query, so its table loads
                                            // first.
                                            al_listsql.Add(ojsql_ind);
                                        }

                                        // Custom schemas attached to the node, for every level
                                        // except -99 and the listed LOV types.
                                        if (jtnode.NodeLevel != -99 && jtnode.ObjectCatType != "LOV_U" && jtnode.ObjectCatType != "LOV_U_U" && jtnode.ObjectCatType != "LOV_DAM")
                                        {
                                            string s_logic_skjema = string.Empty;
                                            // The database owner sees every schema; other users
                                            // see them only if their t11bruker row has maledata
                                            // set to something other than 'Ingen'.
                                            if (cStartData.JTUser.ToUpper() == cStartData.DBOwner.ToUpper())
                                            {
                                                s_logic_skjema = "select skjemaid, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, hoyde, bredde, bilde, strekk_bilde, objid, 'Egendefinert skjema' as isyobjecttypename from t253skjema where skjemaid in (select skjemaid from t253skjema where objid = p_objectid_p) order by 1";
                                            }
                                            else
                                            {
                                                // The user id is quote-doubled because it goes into
                                                // a string literal.
                                                s_logic_skjema = "select skjemaid, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, hoyde, bredde, bilde, strekk_bilde, objid, 'Egendefinert skjema' as isyobjecttypename from t253skjema where skjemaid in (select skjemaid from t253skjema where objid = p_objectid_p) and exists(select '1' from t11bruker where maledata <>'Ingen' and maledata is not null and brukerid = '" + SQLValue(cStartData.JTUser) + "') order by 1";
                                            }

                                            OneSQL ojsql_skjema = new OneSQL();
                                            ojsql_skjema.s_sql = s_logic_skjema;
                                            ojsql_skjema.s_table = "t253skjema";

                                            al_listsql.Add(ojsql_skjema);
                                        }

                                        // The main query's result is loaded as "utstyr".
                                        js.treeobj_table = "utstyr";
                                    }
                                    else if (jtnode.NodeType == "SHORTCUT" && jtnode.ObjectCategory == "U")
                                    {
                                        // Get sql shortcuts for equipment.

                                        s_listsql_u = "select objid, parent_objid, kategori, navn, nivaa,k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, image_id, utstyr_k, individoppf, fysiskutstyr, status, endret_dato from utstyr where objid in (select objectid from user_shortcuts where userid = '" + SQLValue(cStartData.JTUser) + "' and kategori = '" + SQLValue(jtnode.ObjectCategory) + "') order by decode(nivaa,1,k1,2,k2,3,k3,4,k4,5,k5,6,k7,8,k8,9,k9,k10), navn";
                                        // Shortcut lists load into the same "utstyr" table as the
                                        // equipment tree.
                                        js.treeobj_table = "utstyr";
                                    }
                                }
                                else
                                {
                                    // Configured SQL with a valid_areas marker is filled here with
                                    // the user's equipment areas and objects. With neither, "(1 =
                                    // 0)" makes the query return no rows.
                                    if (s_listsql_u.IndexOf("valid_areas") > -1)
                                    {
                                        // Get sql base on type of objects.
                                        // Is "where" in the the sql that will be added below, "And" is in the sql text.
                                        string s_validareacodes = cStartData.ValidAreaCodes("U");
                                        string s_validobjects = cStartData.ValidObjects("U");
                                        string s_thisqrycod = "";

                                        // Unlike ReplaceSQLText, this always includes valid
                                        // objects, whether or not the query is for the tree.
                                        if (s_validobjects != "")
                                        {
                                            if (s_validareacodes.Length > 0)
                                            {
                                                s_thisqrycod = "((" + s_validareacodes + ") or (" + s_validobjects + ") ) ";
                                            }
                                            else
                                            {
                                                s_thisqrycod = "(" + s_validobjects + ") ";
                                            }

                                        }
                                        else
                                        {
                                            // No equipment areas and no objects gives an
                                            // always-false condition.
                                            if (s_validareacodes.Length == 0)
                                            {
                                                s_thisqrycod = "(1 = 0)"; // add false as validity code
                                            }
                                            else
                                            {
                                                s_thisqrycod = "(" + s_validareacodes + ") ";
                                            }

                                        }
                                        // The marker is gone before ReplaceSQLText runs, so that
                                        // method's own valid_areas handling does not apply to this
                                        // text.
                                        s_listsql_u = s_listsql_u.Replace("valid_areas", s_thisqrycod);
                                    }

                                    // ADM areas: none gives "(1 = 0)"; unlike ReplaceSQLText, no
                                    // kategori = 'ADM' term is added here.
                                    if (s_listsql_u.IndexOf("valid_admareas") > -1)
                                    {
                                        string s_validareacodes = cStartData.ValidAreaCodes("ADM");
                                        string s_thisqrycod = "";

                                        if (s_validareacodes.Length == 0)
                                        {
                                            s_thisqrycod = "(1 = 0)"; // add false as validity code
                                        }
                                        else
                                        {
                                            s_thisqrycod = "(" + s_validareacodes + ") ";
                                        }
                                        s_listsql_u = s_listsql_u.Replace("valid_admareas", s_thisqrycod);
                                    }
                                }

                                // User-query nodes always show list objects and no folders,
                                // whatever objektkonfig said.
                                if (jtnode.NodeType == "USERQUERY")
                                {
                                    js.show_listobjects = "J";
                                    js.obj_folders = "";
                                }

                            }
                        }
                        catch (cDBException cdbe)
                        {
                            // Only database errors are caught here, so the entry is still built
                            // with what was read; other exceptions reach the outer catch.
                            cUserMessage.ShowMessage(cdbe.JTMessage);
                        }

                        // Builds the folder SQL and tree query list for the new entry.
                        if (!b_gotindex)
                        {
                            // The folder union is built from all configured folders, and the
                            // current selection starts as the full set.
                            js.sql_textfolders = ObjFolders(conn, jtnode, js.obj_folders);
                            js.obj_folders_current = js.obj_folders;

                            OneSQL jo_sql = new OneSQL();

                            jo_sql.s_sql = s_listsql_u;

                            jo_sql.s_table = js.treeobj_table;

                            // The main tree query goes last, after any individual and schema
                            // queries added above.
                            al_listsql.Add(jo_sql);

                            js.tree_sql = al_listsql;

                            // objektkonfig listsql becomes the first list statement, loaded into
                            // the tree table.
                            if (s_listsql_l.Length > 0)
                            {
                                ArrayList al_listsql_l = new ArrayList();

                                OneSQL jo_sql_l = new OneSQL();

                                jo_sql_l.s_sql = s_listsql_l;

                                jo_sql_l.s_table = js.treeobj_table;

                                al_listsql_l.Add(jo_sql_l);

                                js.list_sql = al_listsql_l;
                            }
                        }

                        // Adds the entry under a key built from its own fields, which include the
                        // EQUIP change. Hashtable.Add throws if that key already exists.
                        if (!b_gotsql)
                        {
                            // Finally add the objSQL to the objectsqt hashtab.
                            int i_index = objsqltexts.Add(js);

                            // b_list starts false; the list lookup in GetSQLText therefore falls
                            // back to the tree key.
                            HTValues ht_values = new HTValues();
                            ht_values.i_index = i_index;
                            ht_values.b_list = false;

                            // A null category type adds nothing to the key, matching GetSQLText.
                            ht_objsqltexts.Add(js.nodetype + "-" + js.category + "-" + js.cat_type, ht_values);

                            s_st = js.nodetype + "-" + js.category + "-" + js.cat_type;

                            b_gotsql = true;
                            s_index = s_st;
                        }
                    }

                    // The list part runs on list calls and when ExpandListData is set, whenever
                    // the first lookup missed.
                    if (s_side == "List" || b_expandlistdata)
                    {
                        // Reads the cached struct by index; it is written back at the end of this
                        // block.
                        ObjSQL js = (ObjSQL)objsqltexts[((HTValues)ht_objsqltexts[s_index]).i_index];
                        string s_listtype = "";
                        // The configured list name wins, otherwise the category names the layout.
                        if (js.list_name != null && js.list_name.Length > 0)
                        {
                            s_listtype = js.list_name;
                        }
                        else
                        {
                            s_listtype = jtnode.ObjectCategory;
                        }

                    
                        // The folder layout of listledetekster is used here, never the edit
                        // layout.
                        string s_gridfind = "FOLDER";

                        string s_listsql = "";
                        string s_objtab = "";
                        string s_objacc = "";

                        // Reads the layout SQL, table and access flag for the list name.
                        GetListConfigData(conn, s_gridfind, ref s_listtype, out s_listsql, out s_objtab, out s_objacc, jtnode, null);
                        
                        // A tree-only entry may have no list statements yet.
                        if (js.list_sql == null)
                        {
                            js.list_sql = new ArrayList();
                        }

                        // With no configured list SQL, the layout SQL becomes the list statement.
                        if (js.list_sql.Count == 0)
                        {
                            // Update the table in the jtobjsql to speed up the next call.
                            OneSQL js_sql = new OneSQL();
                            js_sql.s_sql = s_listsql;
                            js_sql.s_table = s_objtab;

                            js.list_sql.Add(js_sql);
                        }
                        else if (js.list_sql.Count == 1)
                        {
                            // With exactly one objektkonfig statement, its SQL is kept and only
                            // its table is taken from the layout when one is given.
                            OneSQL js_sql = (OneSQL)js.list_sql[0];
                            //one sql was created. does the objtablename contain the new table name, then update the sql.
                            //some configurations have wrong tables to their sql. this makes sure that it is not changed from the org. code

                            if (s_objtab.Length > 0)
                            {
                                // An empty layout table keeps the existing table name.
                                js_sql.s_table = s_objtab;
                            }

                            // OneSQL is a struct, so the modified copy must be stored back into
                            // the list.
                            js.list_sql[0] = js_sql;
                        }

                        // Every list-part pass overwrites the access flag, even with "".
                        js.obj_acc = s_objacc;

                        js.listdata = true;

                        js.list_name = s_listtype;

                        // Writes the modified struct back to the shared cache.
                        objsqltexts[((HTValues)ht_objsqltexts[s_index]).i_index] = js;
                    }

                }
            }
            catch (cDBException cdbe)
            {
                cUserMessage.ShowMessage(cdbe.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }

            // Outside the try, so a null key here throws to the caller.
            return ((HTValues)ht_objsqltexts[s_index]).i_index;


        }

        public static string GetShowCode(cDBConn conn, cNodeType jtnode)
        {


            // Builds or reads the tree configuration and returns its viskode flag; "N" when the
            // index is out of range.
            int i_index = GetConfigIndex(conn, jtnode, "Tree", false);

            // The range check also covers an index beyond the list.
            if (i_index > -1 && objsqltexts.Count > i_index)
            {
                return ((ObjSQL)objsqltexts[i_index]).show_code;
            }
            else
            {
                return "N";
            }

        }

        static string GetRCMParentWhere(cDBConn conn, cNodeType jtnode)
        {
            // Builds a where clause from the RCM parent codes of the node, joined with " and ".
            // E.g. parent id 12 and first code F1 give "(parent_objectid = 12 and funksjon =
            // 'F1')". No values gives "(1 = 0)", which matches no rows.
            string lik1 = "";
            string lik2 = "";
            string lik3 = "";
            string lik4 = "";
            string s_parentobjid = "";

            // Fills the four codes and the parent id by ref; empty strings mean "not set".
            cObject.GetRCMParentCodes(conn, jtnode, ref lik1, ref lik2, ref lik3, ref lik4, ref s_parentobjid);

            string likn = "";

            // The parent id is inserted without quotes.
            if (s_parentobjid.Length > 0)
            {
                likn = "parent_objectid = " + s_parentobjid;
            }

            // Each following code is added only when non-empty; the first one found starts the
            // clause without " and ".
            if (lik1.Length > 0)
            {
                if (likn.Length > 0)
                {
                    likn = likn + " and funksjon = '" + SQLValue(lik1) + "'";
                }
                else
                {
                    likn = "funksjon = '" + SQLValue(lik1) + "'";
                }
            }

            if (lik2.Length > 0)
            {
                if (likn.Length > 0)
                {
                    likn = likn + " and funkfeil = '" + SQLValue(lik2) + "'";
                }
                else
                {
                    likn = "funkfeil = '" + SQLValue(lik2) + "'";
                }
            }

            if (lik3.Length > 0)
            {
                if (likn.Length > 0)
                {
                    likn = likn + " and feilmode = '" + SQLValue(lik3) + "'";
                }
                else
                {
                    likn = "feilmode = '" + SQLValue(lik3) + "'";
                }
            }

            if (lik4.Length > 0)
            {
                if (likn.Length > 0)
                {
                    likn = likn + " and feilaarsak = '" + SQLValue(lik4) + "'";
                }
                else
                {
                    likn = "feilaarsak = '" + SQLValue(lik4) + "'";
                }
            }

            // Parentheses keep the clause a single term when it is placed inside a larger
            // condition.
            if (likn.Length > 0)
            {
                return "(" + likn + ")";
            }
            else
            {
                return "(1 = 0)";
            }

        }

        private static string GetFieldList(string s_cat, string s_table)
        {
            // Returns the select field list for a category or table name, checked in the order
            // below so the first match wins. Table names are matched case-insensitively by
            // substring, categories by exact or upper-case text. Null or unmatched input gives " 0
            // as objectid ". ReplaceSQLText passes a category here, GetListConfigData a table
            // name.
            if (s_cat != null)
            {
                // Defect fields for defect tables and the F and A categories.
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
                else if (s_cat.ToLower().IndexOf("t163rcm_analyse") > -1 || s_cat.IndexOf("ANALYSE") > -1 || s_cat.IndexOf("RCM") > -1 || s_cat.IndexOf("ROS") > -1 || s_cat.IndexOf("FMC") > -1 || s_cat.IndexOf("FME") > -1 || s_cat.IndexOf("HAZ") > -1)
                {
                    // Any category containing ANALYSE, RCM, ROS, FMC, FME or HAZ, checked
                    // case-sensitively, gets the analysis fields.
                    return cAnalysis.Fields_t163rcm_analyse;
                }
                else if (s_cat.ToLower().IndexOf("utstyr") > -1 || s_cat == "U" || s_cat == "ADM" || s_cat == "DP")
                {
                    return cEquipment.EquipmentFields;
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
                    // User fields are listed inline rather than taken from another class.
                    return " brukerid, navn, passord, stilling, avdeling, telefon, status, telefax, epost, rol_sup, rol_kod, rol_inns, utstyr, lager, jobspes, jobordre, feilrapp, palegg, budsjett, avtale, laas, dokument, korrespond, okonomi, rol_rut, rcm, type, profil, avvik, support, prosjekt, timereg, miljo, bestilling, media, createjob_priv, planjob_priv, closejob_priv, movejob_priv, permitstart_priv, permitend_priv, sprak, osauthent, dok_sjekkut_sti,objectid, userimage, brukerrolle, maledata, jtcolors, panelsetup, arkiv, prk,eba, utleie, cad, energi, nokkelreg, renhold, tilstandsreg, vedlikehold, dbuserid ";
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
                    // Unmatched names still yield one column so the surrounding select stays
                    // valid.
                    return " 0 as objectid ";
                }
            }
            else
            {
                return " 0 as objectid ";
            }
        }

        private static string GetParentLevelCodes(cDBConn conn, cNodeType jtnode)
        {
            // Builds the code-path clause for an equipment node: k1 up to k<NodeLevel>, each equal
            // to the node's own code. It adds a nivaa bound, e.g. level 2 with codes A and B gives
            // "(k1 = 'A' and k2 = 'B' and nivaa > 0)". Any exception is swallowed and the default
            // " 1 = 1 " is returned.
            string s_get_level_codes = " 1 = 1 ";
            try
            {

                string s_fopath = "";

                // The path hashtable is keyed "k1".."k10"; s_fopath is filled by ref but not read
                // here.
                Hashtable ht = cCommonSQL.GetEquipmentPath(conn, jtnode.NodeCode, ref s_fopath);

                int i_niv = jtnode.NodeLevel;

                string s_get_codes_for_level = "";

                // Get code for this level.
                if (i_niv > 0)
                {
                    // A level with no code in the path compares with '.'.
                    if (ht.ContainsKey("k1"))
                    {
                        s_get_codes_for_level = "k1 = '" + SQLValue(ht["k1"].ToString()) + "'";
                    }
                    else
                    {
                        // '.' stands in for a missing code, the same value GetEquipCode uses with
                        // nvl.
                        s_get_codes_for_level = "k1 = '.'";
                    }
                }

                if (i_niv > 1)
                {
                    if (ht.ContainsKey("k2"))
                    {
                        s_get_codes_for_level = s_get_codes_for_level + " and k2 = '" + SQLValue(ht["k2"].ToString()) + "'";
                    }
                    else
                    {
                        s_get_codes_for_level += " and k2 = '.'";
                    }

                }

                if (i_niv > 2)
                {
                    if (ht.ContainsKey("k3"))
                    {
                        s_get_codes_for_level = s_get_codes_for_level + " and k3 = '" + SQLValue(ht["k3"].ToString()) + "'";
                    }
                    else
                    {
                        s_get_codes_for_level += " and k3 = '.'";
                    }
                }

                if (i_niv > 3)
                {
                    if (ht.ContainsKey("k4"))
                    {
                        s_get_codes_for_level = s_get_codes_for_level + " and k4 = '" + SQLValue(ht["k4"].ToString()) + "'";
                    }
                    else
                    {
                        s_get_codes_for_level += " and k4 = '.'";
                    }
                }

                if (i_niv > 4)
                {
                    if (ht.ContainsKey("k5"))
                    {
                        s_get_codes_for_level = s_get_codes_for_level + " and k5 = '" + SQLValue(ht["k5"].ToString()) + "'";
                    }
                    else
                    {
                        s_get_codes_for_level += " and k5 = '.'";
                    }
                }

                if (i_niv > 5)
                {
                    if (ht.ContainsKey("k6"))
                    {
                        s_get_codes_for_level = s_get_codes_for_level + " and k6 = '" + SQLValue(ht["k6"].ToString()) + "'";
                    }
                    else
                    {
                        s_get_codes_for_level += " and k6 = '.'";
                    }
                }

                if (i_niv > 6)
                {
                    if (ht.ContainsKey("k7"))
                    {
                        s_get_codes_for_level = s_get_codes_for_level + " and k7 = '" + SQLValue(ht["k7"].ToString()) + "'";
                    }
                    else
                    {
                        s_get_codes_for_level += " and k7 = '.'";
                    }
                }

                if (i_niv > 7)
                {
                    if (ht.ContainsKey("k8"))
                    {
                        s_get_codes_for_level = s_get_codes_for_level + " and k8 = '" + SQLValue(ht["k8"].ToString()) + "'";
                    }
                    else
                    {
                        s_get_codes_for_level += " and k8 = '.'";
                    }
                }

                if (i_niv > 8)
                {
                    if (ht.ContainsKey("k9"))
                    {
                        s_get_codes_for_level = s_get_codes_for_level + " and k9 = '" + SQLValue(ht["k9"].ToString()) + "'";
                    }
                    else
                    {
                        s_get_codes_for_level += " and k9 = '.'";
                    }
                }

                if (i_niv > 9)
                {
                    if (ht.ContainsKey("k10"))
                    {
                        s_get_codes_for_level = s_get_codes_for_level + " and k10 = '" + SQLValue(ht["k10"].ToString()) + "'";
                    }
                    else
                    {
                        s_get_codes_for_level += " and k10 = '.'";
                    }
                }

                // Under "EBL" the lower bound is NoOfEquipLevels - 6; e.g. 8 levels give nivaa >
                // 2.
                if (cStartData.CodePlanName == "EBL")
                {
                    // Replaces the default only after all levels are built, so an exception above
                    // leaves " 1 = 1 ".
                    s_get_level_codes = "(" + s_get_codes_for_level + " and nivaa > " +  (cStartData.NoOfEquipLevels - 6).ToString() + ")";
                }
                else
                {
                    //DEFAULT
                    s_get_level_codes = "(" + s_get_codes_for_level + " and nivaa > 0)";
                }

            }
            catch (cDBException)
            {
            }
            catch (Exception)
            {
            }

            // Returns an unrestricted " 1 = 1 " when the path lookup failed.
            return s_get_level_codes;
        }

        public static string GetOrderBy(string s_cc)
        {
            // Turns every {field} in a caption into an ORDER BY list, e.g. "{navn} - {kode}" gives
            // " order by navn, kode". Text with no braces gives "". A null caption throws.
            string order = "";

            string str_tmp = s_cc;

            bool b_exit = true;
            while (b_exit)
            {
                // Each pass reads the first remaining brace pair and then cuts the text after its
                // closing brace.
                int i_dytop = str_tmp.IndexOf("{");

                int i_dybund = str_tmp.IndexOf("}");

                // A closing brace before the opening one ends the scan.
                if (i_dytop > -1 && i_dybund > -1 && i_dybund > i_dytop)
                {
                    // The text between the braces is used as it is, with no quoting.
                    string s_tekst = str_tmp.Substring(i_dytop + 1, (i_dybund - i_dytop) - 1);

                    order = order + ", " + s_tekst;
                }
                else
                {
                    b_exit = false;
                }
                // When no pair is left, i_dybund is -1 and Substring(0) keeps the text, but the
                // loop has already been told to stop.
                str_tmp = str_tmp.Substring(i_dybund + 1);
            }

            if (order.Length > 0)
            {
                // Drops the leading ", " of the first item.
                return " order by " + order.Substring(2);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Parse the sql statement based on nodeobject and caption.
        /// </summary>
        /// <param name="node">Instance of cJTTreenode</param>
        /// <param name="s_sql">SQL statement to parse</param>
        /// <param name="s_caption">Caption</param>
        /// <returns></returns>
        public static string ParseSelectStmt(cNodeType jtnode, string s_sql, string s_caption)
        {
            // Uses the node's data row and code; see the full overload.
            return ParseSelectStmt(jtnode.NodeRow, jtnode.NodeCode, s_sql, s_caption);


        }

        public static string ParseSelectStmt(DataRow dr, string s_nodecode, string s_sql, string s_caption)
        {
            // Without the default-all option, quoted markers with no value become empty strings.
            return ParseSelectStmt(dr, s_nodecode, s_sql, s_caption, false);
        }

        public static string ParseSelectStmt(DataRow dr, string s_nodecode, string s_sql, string s_caption, bool b_usedefaultall)
        {
            // Replaces each {field} marker, left to right, with a value from the data row column
            // of that name. Without such a column it takes the next "->" part of s_nodecode.
            // Values inside quotes are quote-doubled, integers go in raw and other text is quoted.
            // With a caption, an ORDER BY from the caption's markers is then added.
            string s_sql_t = s_sql;

            bool b_tmp_exit = true;

            // Search start for the next marker, moved past each replacement.
            int i_subtract = 0;

            int i_leftover = s_sql_t.Length;

            // A working copy of the node code, consumed part by part as markers are filled.
            string s_nodecode_t = s_nodecode;

            while (b_tmp_exit == true)
            {
                // Stops when no brace pair remains or the search start is past the end.
                if ((s_sql_t.Contains("{") && s_sql_t.Contains("}")) && s_sql_t.Length > i_subtract)
                {
                    // The scan resumes from the previous closing brace, so already filled text is
                    // not searched again.
                    int i_firstmarker = s_sql_t.IndexOf("{", i_subtract);



                    if (i_firstmarker > -1)
                    {
                        i_subtract = s_sql_t.IndexOf("}", i_firstmarker);

                        // An empty "{}" or a missing closing brace ends the scan.
                        if ((i_subtract > (i_firstmarker + 1)))
                        {

                            string s_datafield = s_sql_t.Substring(i_firstmarker + 1, (i_subtract - i_firstmarker) - 1);

                            // Default for markers with no value: "0" when not quoted.
                            string s_fieldvalue = "0";

                            // A marker that appears wrapped in quotes defaults to empty, or to "%"
                            // when default-all is set so a LIKE comparison matches everything.
                            if (s_sql_t.Contains("'{" + s_datafield + "}'"))
                            {
                                s_fieldvalue = "";
                                if (b_usedefaultall)
                                {
                                    // ReplaceSQLText calls with default-all, so its quoted
                                    // leftovers become '%'.
                                    s_fieldvalue = "%";
                                }
                            }

                            // A row column with the marker's exact name wins over the node code.
                            if (dr != null && dr.Table.Columns.Contains(s_datafield))
                            {
                                s_fieldvalue = dr[s_datafield].ToString();
                            }
                            else
                            {
                                // Without a row column, each marker takes the next part of a
                                // composite code; e.g. "7->9" fills the first such marker with 7
                                // and later ones with 9.
                                if (s_nodecode_t != null && s_nodecode_t.Length > 0)
                                {
                                    // The last part is reused for every further marker.
                                    int idp = s_nodecode_t.IndexOf("->");
                                    if (idp > -1)
                                    {
                                        s_fieldvalue = s_nodecode_t.Substring(0, idp);
                                        if (s_nodecode_t.Length > idp + 2)
                                        {
                                            s_nodecode_t = s_nodecode_t.Substring(idp + 2);
                                        }
                                        else
                                        {
                                            // A code ending in "->" leaves "%" for the remaining
                                            // markers.
                                            s_nodecode_t = "%";
                                        }
                                    }
                                    else
                                    {
                                        // A plain code fills every remaining marker with the whole
                                        // code.
                                        s_fieldvalue = s_nodecode_t;
                                    }


                                }
                            }


                            // A marker already inside quotes gets only quote doubling, e.g.
                            // '{navn}' with O'Neil becomes 'O''Neil'.
                            if (i_firstmarker > 1 && s_sql_t.Substring(i_firstmarker - 1, 1) == "'")
                            {
                                s_sql_t = s_sql_t.Replace("{" + s_datafield + "}", SQLValue(s_fieldvalue));
                            }
                            else
                            {
                                // Unquoted markers: integers go in raw, e.g. id = {objid} with 42
                                // becomes id = 42; other text is wrapped in quotes.
                                if (cFunctions.IsIntegerNumber(s_fieldvalue))
                                {
                                    s_sql_t = s_sql_t.Replace("{" + s_datafield + "}", s_fieldvalue);
                                }
                                else
                                {
                                    s_sql_t = s_sql_t.Replace("{" + s_datafield + "}", "'" + SQLValue(s_fieldvalue) + "'");
                                }

                            }

                            // Moves the search start by the change in length caused by the
                            // replacement.
                            i_subtract = i_subtract + (s_sql_t.Length - i_leftover);

                            i_leftover = s_sql_t.Length;
                        }
                        else
                        {
                            b_tmp_exit = false;
                        }

                        // Stops when the search start has reached the end of the text.
                        if (s_sql_t.Length <= (i_subtract + 1))
                        {
                            b_tmp_exit = false;
                        }
                    }
                    else
                    {
                        b_tmp_exit = false;
                    }
                }
                else
                {
                    b_tmp_exit = false;
                }
            }

            // The ORDER BY is added only when the statement has no lower-case "order by" and no
            // join.
            if (s_caption != null && s_caption.Length > 0 && s_sql_t.Contains("order by") == false && s_sql_t.ToLower().Contains(" join ") == false)
            {
                // The caption's _lang parts become the user's language suffix before the ORDER BY
                // is added.
                s_sql_t = s_sql_t + GetOrderBy(s_caption).Replace("_lang", "_" + cStartData.LangSuffix);
            }

            return s_sql_t;
        }

        /// <summary>
        /// Replace values in a sql text with values.
        /// </summary>
        /// <param name="s_sql_in">Text to perform replacement on.</param>
        /// <param name="s_objin">Replacement for objectid.</param>
        /// <param name="s_objowner">Replacement for profil.</param>
        /// <param name="s_cat">Object category.</param>
        /// <param name="jtnode">Node instance currently active.</param>
        /// <returns></returns>
        public static string ReplaceSQLText(cDBConn conn, string s_sql_in)
        {
            // Fills only the node-independent placeholders.
            return ReplaceSQLText(conn, s_sql_in, null, null, null, null);
        }

        public static string ReplaceSQLText(cDBConn conn, string s_sql_in, string s_objin, string s_objowner, string s_cat, cNodeType jtnode)
        {
            // Not from the tree: valid_areas uses areas only.
            return ReplaceSQLText(conn, s_sql_in, s_objin, s_objowner, s_cat, jtnode, false);
        }

        /// <summary>
        /// Replace values in a sql text with values.
        /// </summary>
        /// <param name="s_sql_in">Text to perform replacement on.</param>
        /// <param name="s_objin">Replacement for objectid.</param>
        /// <param name="s_objowner">Replacement for profil.</param>
        /// <param name="s_cat">Object category.</param>
        /// <param name="jtnode">Node instance currently active.</param>
        /// <returns></returns>
        public static string ReplaceSQLText(cDBConn conn, string s_sql_in, string s_objin, string s_objowner, string s_cat, cNodeType jtnode, bool b_fromtree)
        {
            // Fills every supported placeholder in a statement, using the node, the session
            // settings from cStartData and the current date. The last step fills {field} markers
            // from the node's row when a node is given. The placeholder syntax is chosen once per
            // statement.
            string s_obj_t = s_objin;

            // For these analysis categories, node codes 55, 67 and 68 are replaced by 50 for the
            // objectid placeholder only.
            if ((s_cat == "RCM" || s_cat == "GROV" || (s_cat != null && s_cat.StartsWith("ROS")))
                && (s_objin == "55" || s_objin == "67" || s_objin == "68"))
            {
                s_obj_t = "50";
            }

            string first_table = "";
            string s_sql = s_sql_in;

            string s_init = "p_";
            string s_end = "_p";

            // One syntax per statement: "{_name_}" if any "{_" occurs, else "{name}" if any "{"
            // occurs, else "p_name_p". A statement mixing forms has only the detected form
            // replaced here.
            if (s_sql.IndexOf("{_") > -1)
            {
                s_init = "{_";
                s_end = "_}";
            }
            else if (s_sql.IndexOf("{") > -1)
            {
                s_init = "{";
                s_end = "}";
            }

            //This gets the first table, used for fields based on the first table.
            try
            {
                // The first word after the first " from " is taken as the first table, e.g.
                // "select a from t119feil f" gives "t119feil". Any failure leaves it empty.
                int fir_from = s_sql.IndexOf(" from ");
                if (fir_from > -1)
                {
                    string s_rest = s_sql.Substring(fir_from + 5).TrimStart();

                    int i_fir_blank = s_rest.IndexOf(" ");
                    if (i_fir_blank > -1)
                    {
                        first_table = s_rest.Substring(0, i_fir_blank).Trim();
                    }
                }
            }
            catch
            {
            }

            // The document privilege marker becomes an extra condition with the advanced document
            // module, or is removed without it.
            if (s_sql.Contains("check_dok_priv"))
            {
                string s_nav = "";

                if (cStartData.CheckModule("DOKUMENT_AVANSERT"))
                {
                    s_nav = " and (jobt_dbpk.dok_priv_les(objectid, '" + SQLValue(cStartData.MyDepartment) + "', '" + SQLValue(cStartData.JTUser) + "') = 1 or reg_som <> 'Dokument')";
                }

                s_sql = s_sql.Replace("check_dok_priv", s_nav);
            }

            // Every "_lang" becomes "_" plus the user's language suffix; this runs before the
            // field list is inserted, so the field list's own _lang text is left as it is.
            s_sql = s_sql.Replace("_lang", "_" + cStartData.LangSuffix);

            string s_ine = s_obj_t;
            // No object id gives "0", or "" when the placeholder is written inside quotes.
            if (s_ine == null || s_ine.Length == 0)
            {
                s_ine = "0";
                // Checks the quoted form using the syntax chosen above.
                if (s_sql.Contains("'" + s_init + "objectid" + s_end + "'"))
                {
                    s_ine = "";
                }
            }

            // Quote-doubled but not wrapped, so the statement supplies quotes for text ids.
            s_sql = s_sql.Replace(s_init + "objectid" + s_end, SQLValue(s_ine));


            if (jtnode != null)
            {
                // The level code is filled only when the node has one; otherwise the placeholder
                // stays.
                if (jtnode.LevelCode != null)
                {
                    s_sql = s_sql.Replace(s_init + "kode" + s_end, SQLValue(jtnode.LevelCode));

                }
            }

            if (jtnode != null)
            {
                // Built only when the marker is present, because it costs a database call.
                if (s_sql.IndexOf(s_init + "rcmparentcodes" + s_end) > -1)
                {
                    s_sql = s_sql.Replace(s_init + "rcmparentcodes" + s_end, GetRCMParentWhere(conn, jtnode));
                }
            }

            if (jtnode != null)
            {
                if (s_sql.IndexOf(s_init + "equiplevelcode" + s_end) > -1)
                {
                    // Also built only on demand; its own errors give " 1 = 1 ".
                    s_sql = s_sql.Replace(s_init + "equiplevelcode" + s_end, GetParentLevelCodes(conn, jtnode));
                }
            }

            if (jtnode != null)
            {
                // A year of null, empty or "0" on the node turns the whole comparison into "1=1",
                // so all years match.
                if (s_sql.IndexOf("oko_aar = " + s_init + "aar" + s_end) > -1)
                {
                    if (jtnode.NodeProperty1 != null && jtnode.NodeProperty1.Length > 0
                        && jtnode.NodeProperty1 != "0")
                    {
                        s_sql = s_sql.Replace(s_init + "aar" + s_end, SQLValue(jtnode.NodeProperty1));
                    }
                    else
                    {
                        // Replaces the whole comparison, not just the placeholder, so no empty
                        // value reaches the SQL.
                        s_sql = s_sql.Replace("oko_aar = " + s_init + "aar" + s_end, "1=1");
                    }
                }

                if (s_sql.IndexOf("oko_periode = " + s_init + "periode" + s_end) > -1)
                {
                    if (jtnode.NodeProperty2 != null && jtnode.NodeProperty2.Length > 0 && jtnode.NodeProperty2 != "0")
                    {
                        s_sql = s_sql.Replace(s_init + "periode" + s_end, SQLValue(jtnode.NodeProperty2));
                    }
                    else
                    {
                        s_sql = s_sql.Replace("oko_periode = " + s_init + "periode" + s_end, "1=1");
                    }
                }
            }

            // Session values are quote-doubled and inserted without added quotes.
            s_sql = s_sql.Replace(s_init + "userid" + s_end, SQLValue(cStartData.JTUser));

            s_sql = s_sql.Replace(s_init + "username" + s_end, SQLValue(cStartData.MyName));

            s_sql = s_sql.Replace(s_init + "userdep" + s_end, SQLValue(cStartData.MyDepartment));

            s_sql = s_sql.Replace(s_init + "usercode" + s_end, SQLValue(cStartData.MyPersonCode));

            // Today's date as text in day.month.year form.
            s_sql = s_sql.Replace(s_init + "now" + s_end, DateTime.Now.ToString("dd.MM.yyyy"));


            // A literal format mask, inserted for statements that convert the date above.
            s_sql = s_sql.Replace(s_init + "dateformat" + s_end, "dd.mm.yyyy");


            // A null owner removes the placeholder entirely, because String.Replace treats a null
            // replacement as empty.
            s_sql = s_sql.Replace(s_init + "profilid" + s_end, SQLValue(s_objowner));

            // The field list is chosen by category; the first table found above is passed as the
            // second argument.
            s_sql = s_sql.Replace(s_init + "feltliste" + s_end, GetFieldList(s_cat, first_table));

            // "=" when cFunctions.CondIncludeLike is "J", otherwise the marker is removed.
            s_sql = s_sql.Replace("CondIncludeLike", cFunctions.CondIncludeLike == "J" ? "=" : "");

            // Custom settings

            if (s_sql.IndexOf("'p_mine_p' = 'p_dine_p'") > -1)
            {
                // These invoice markers only exist in the p_ form, whatever syntax was chosen
                // above.
                s_sql = s_sql.Replace("'p_mine_p' = 'p_dine_p'", cInvoice.MyInvoicesWhere(conn));
            }

            if (s_sql.IndexOf("'p_minepriv_p' = 'p_dinepriv_p'") > -1)
            {
                s_sql = s_sql.Replace("'p_minepriv_p' = 'p_dinepriv_p'", cInvoice.MyInvoicesPrivWhere(conn));
            }



            // Can be in more than one statement, earlier whs flagged as "p_valid_dokpriv_p".
            if (s_sql.IndexOf("valid_dokpriv") > -1)
            {

                // Every occurrence gets the same privilege condition, or "1=1" without the module.
                if (cStartData.CheckModule("DOKUMENT_AVANSERT"))
                {
                    s_sql = s_sql.Replace("valid_dokpriv", " (jobt_dbpk.dok_priv_les(objectid, '" + SQLValue(cStartData.MyDepartment) + "', '" + SQLValue(cStartData.JTUser) + "') = 1 or reg_som <> 'Dokument')");
                }
                else
                {
                    s_sql = s_sql.Replace("valid_dokpriv", "1=1");
                }


            }


            // ADM nodes rename the marker so the valid_admareas block below fills it in the same
            // call; the order of the two blocks matters.
            if (s_sql.IndexOf("valid_areas") > -1)
            {
                //If user is logged on as a admin user, then use area codes for adm.


                if (jtnode != null && jtnode.ObjectCategory == "ADM")
                {
                    s_sql = s_sql.Replace("valid_areas", "valid_admareas");
                }
                else
                {
                    // Get sql base on type of objects.
                    // Is "where" in the the sql that will be added below, "And" is in the sql text.
                    string s_validareacodes = cStartData.ValidAreaCodes("U");
                    string s_validobjects = cStartData.ValidObjects("U");
                    string s_thisqrycod = "";
                    // Only tree queries include the user's valid objects; list queries use areas
                    // alone.
                    if (s_validobjects != "" && b_fromtree == true)
                    {



                        if (s_validareacodes.Length > 0)
                        {
                            s_thisqrycod = "((" + s_validareacodes + ") or (" + s_validobjects + ")) ";
                        }
                        else
                        {
                            s_thisqrycod = "(" + s_validobjects + ") ";
                        }

                    }
                    else
                    {

                        // No areas gives an always-false condition, so the query returns no rows.
                        if (s_validareacodes.Length == 0)
                        {
                            s_thisqrycod = "(1 = 0)"; // add false as validity code
                        }
                        else
                        {
                            s_thisqrycod = "(" + s_validareacodes + ") ";
                        }
                    }

                    s_sql = s_sql.Replace("valid_areas", s_thisqrycod);
                }

            }


            // Each of the three level markers is filled from the session's valid levels.
            if (s_sql.IndexOf("valid_level") > -1)
            {
                s_sql = s_sql.Replace("valid_level1", cStartData.ValidLevels(1));
                s_sql = s_sql.Replace("valid_level2", cStartData.ValidLevels(2));
                s_sql = s_sql.Replace("valid_level3", cStartData.ValidLevels(3));
            }

            if (s_sql.IndexOf("valid_departments") > -1)
            {
                string s_pronr = cStartData.ValidDepartments;
                s_sql = s_sql.Replace("valid_departments", s_pronr);
            }

            // ADM areas are combined with a category test; none gives "(1 = 0)".
            if (s_sql.IndexOf("valid_admareas") > -1)
            {
                string s_validareacodes = cStartData.ValidAreaCodes("ADM");
                string s_thisqrycod = "";

                if (s_validareacodes.Length == 0)
                {
                    s_thisqrycod = "(1 = 0)"; // add false as validity code
                }
                else
                {
                    // Job plan rows carry the category in uts_kategori, other tables in kategori.
                    if (s_sql.ToLower().Contains(" from t100jobbplan "))
                    {
                        s_thisqrycod = "(uts_kategori = 'ADM' and " + s_validareacodes + ") ";
                    }
                    else
                    {
                        s_thisqrycod = "(kategori = 'ADM' and " + s_validareacodes + ") ";
                    }
                }
                s_sql = s_sql.Replace("valid_admareas", s_thisqrycod);
            }

            // Last step, after the named placeholders: fills {field} markers from the node's row
            // with default-all, so quoted leftovers become '%'. It uses the original s_objin, not
            // the remapped id.
            if (jtnode != null)
                s_sql = ParseSelectStmt(jtnode.NodeRow, s_objin, s_sql, null, true);

            return s_sql;
        }

        public static string ReplaceCodeAndName(string s_sql)
        {
   
            // Replaces markers "replacetextnavn<c>", where c is one level character and "A" means
            // 10, with the code column, the name column or both, as UseCodeAndName "1", "2" or "3"
            // selects. Other settings remove the marker. E.g. "replacetextnavn3" with setting "3"
            // gives "h.k3 || ' - ' || h.navn".
            string returnsql = "";
            string sqlWithReplacements = s_sql;
            if (sqlWithReplacements.Contains("replacetextnavn"))
            {
                // Each of the ten passes rewrites the first remaining marker.
                for (int i = 0; i < 10; i++)
                {
                    string k_repltext = "";
                    // The level character follows the 15-character marker, and the rest starts one
                    // character later.
                    string sqlline = sqlWithReplacements.Substring(sqlWithReplacements.IndexOf("replacetextnavn") + 15, 1);
                    string sqlbeg = sqlWithReplacements.Substring(0, sqlWithReplacements.IndexOf("replacetextnavn"));
                    string sqlend = sqlWithReplacements.Substring(sqlWithReplacements.IndexOf("replacetextnavn") + 16);

                    // "A" stands for level 10, since the marker holds only one character.
                    if(sqlline == "A")
                    {
                        sqlline = "10";
                    }

                    // "1" uses the level code, e.g. h.k3.
                    if (cStartData.UseCodeAndName == "1")
                    {
                        k_repltext = "h.k" + sqlline;
                    }
                    else if (cStartData.UseCodeAndName == "2")
                    {
                        k_repltext = "h.navn";
                    }
                    else if (cStartData.UseCodeAndName == "3")
                    {
                        k_repltext = "h.k" + sqlline + " || ' - ' || h.navn";
                    }

                    // Puts the text back together without the marker and its level character.
                    string sqlnew = sqlbeg + k_repltext + sqlend;
                    sqlWithReplacements = sqlnew;
                }
             }
            returnsql = sqlWithReplacements;
            return returnsql;
        }
        /// <summary>
        /// Get ObjFolders based on the numbers of chosen folders and use the settings. 
        /// </summary>
        /// <param name="s_folders">Choices </param>
        /// <returns>SQL select stetement.</returns>
        private static string ObjFolders(cDBConn conn, cNodeType jtnode, string s_folders)
        {
            // Turns a folder selection like "'A'-'J'" into one SQL union of the jt_objsamlemapper
            // statements whose module is enabled. The rows for each distinct selection string are
            // read once and kept in a static dictionary. Folders are only added when
            // ShowObjFolders is on or the node type is LOV_JOBB. Errors go to ExceptionHandling
            // and give "".
            string smes = "OK";

            string s_folder_sql = "";
            try
            {
                DataSet dsobjsam = new DataSet();

                // The dictionary is shared by every instance and never cleared here.
                if (objectFolderDictionary == null)
                {
                    objectFolderDictionary = new Dictionary<string, DataSet>();
                }

                //Check if the folders have already been fetched.
                if (objectFolderDictionary.ContainsKey(s_folders))
                {
                    // The key is the whole selection string, so "'A'-'J'" and "'J'-'A'" are stored
                    // separately.
                    dsobjsam = objectFolderDictionary[s_folders];
                }
                else
                {
                    // Each pair of quotes marks one folder id.
                    int istlet = s_folders.IndexOf("'");
                    while (istlet > -1)
                    {
                        string s_boolu = "NULL";
                        // The closing quote is searched after the opening one; without it the id
                        // is "NULL".
                        int kalle = s_folders.IndexOf("'", istlet + 1);
                        if (kalle > -1)
                        {
                            // The text between the quotes, e.g. "J".
                            s_boolu = s_folders.Substring(istlet + 1, kalle - (istlet + 1));
                        }

                        // The id is inserted without quote doubling, so ids must not contain
                        // quotes.
                        string s_objsamlemapper = "select sql, modul from jt_objsamlemapper where objtypeid = '" + s_boolu + "'";

                        smes = conn.GetDataSet(ref dsobjsam, "jt_objsamlemapper", s_objsamlemapper);

                        if (smes != "OK")
                        {
                            throw new cDBException(smes);
                        }
                        // Continues after the closing quote of the current id.
                        istlet = s_folders.IndexOf("'", kalle + 1);
                    }

                    // Cached even when nothing was found, so an empty selection is not queried
                    // again.
                    objectFolderDictionary.Add(s_folders, dsobjsam);
                }

                bool b_firstpro = true;
                // The global switch is overridden for LOV_JOBB nodes.
                if (dsobjsam.Tables.Count > 0 && dsobjsam.Tables[0].Rows.Count > 0
                    && (cStartData.ShowObjFolders || jtnode.ObjectCatType == "LOV_JOBB"))
                {
                    foreach (DataRow line in dsobjsam.Tables[0].Rows)
                    {
                        // Rows of modules the user does not have are left out.
                        if (cStartData.CheckModule(line["modul"].ToString()))
                        {
                            if (b_firstpro)
                            {
                                s_folder_sql = line["sql"].ToString();
                                b_firstpro = false;
                            }
                            else
                            {
                                // Later folders are added with " union ", so every folder query
                                // must return the same columns.
                                s_folder_sql = s_folder_sql + " union " + line["sql"].ToString();
                            }
                        }
                    }
                }

                dsobjsam.Dispose();
            }
            catch (cDBException cdbe)
            {
                cUserMessage.ExceptionHandling(cdbe);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }

            return s_folder_sql;

        }

        /// <summary>
        /// get equipment clause
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="jtnode"></param>
        /// <returns></returns>
        public static string GetEquipCode(cDBConn conn, cNodeType jtnode)
        {
            // "u." for both the utstyr alias and the code columns.
            return GetEquipCode(conn, jtnode, "u.", "u.");
        }

        /// <summary>
        /// get equipment clause
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="jtnode"></param>
        /// <returns></returns>
        public static string GetEquipCode(cDBConn conn, cNodeType jtnode, string s_prefix, string s_proprefix)
        {
            // Assumes the SQL does not join utstyr and that the id field is objid.
            return GetEquipCode(conn, jtnode, s_prefix, s_proprefix, false, "objid");
        }

        /// <summary>
        /// get equipment clause
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="jtnode"></param>
        /// <returns></returns>
        public static string GetEquipCode(cDBConn conn, cNodeType jtnode, string s_prefix, string s_proprefix, bool b_utstableinsql, string s_eqidfield)
        {
            // Builds the where clause that picks an equipment node and everything beneath it. Root
            // codes 50 to 53 each map to one kategori filter, and any other root code to " 1 = 2
            // ". Other integer codes read the node's k1..k10 and location codes from utstyr.
            // Results shorter than three characters and errors give "", which callers test for.
            string smes = "OK";
            string s_eqcode = "";
            string s_code_expand = "";
            try
            {

                DataSet objectdata;

                // Root nodes filter on category only.
                if (jtnode.IsRoot)
                {
                    if (jtnode.NodeCode == "50")
                    {

                        s_eqcode = s_prefix + "kategori = 'U'";

                    }
                    else if (jtnode.NodeCode == "51")
                    {

                        s_eqcode = s_prefix + "kategori = 'R'";

                    }
                    else if (jtnode.NodeCode == "52")
                    {

                        s_eqcode = s_prefix + "kategori = 'BOK'";

                    }
                    else if (jtnode.NodeCode == "53")
                    {

                        s_eqcode = s_prefix + "kategori = 'ADM'";
                    }
                    else
                    {

                        // An unknown root code gives a condition that is never true.
                        s_eqcode = " 1 = 2 ";
                    }

                    // When the caller's SQL does not join utstyr, the category filter is wrapped
                    // in a subquery on the id.
                    if (!b_utstableinsql)
                    {
                        s_eqcode = "(" + s_proprefix + "objid in (select objid from utstyr where " + s_eqcode + "))";
                    }
                    else
                    {
                        s_eqcode = "(" + s_eqcode + ")";
                    }
                }
                else if (jtnode.NodeCode.Length > 0 && cFunctions.IsIntegerNumber(jtnode.NodeCode))
                {
                    // Get sql based on main stucture for equipment. Main( stucture with path using other categories than utstyr.

                    objectdata = new DataSet();

                    // The node code is inserted unquoted; the integer check above keeps it
                    // numeric.
                    smes = conn.GetDataSet(ref objectdata, "utstyr", "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, pro_code, probld_code, probldfloor_code, probldflat_code, probldzone_code, probldrom_code, proground_code, proland_code, nivaa from utstyr where objid = " + jtnode.NodeCode);

                    if (smes != "OK")
                    {
                        throw new cDBException(smes);
                    }

                    if (objectdata.Tables.Count > 0 && objectdata.Tables[0].Rows.Count > 0)
                    {
                        // The node's own level decides how many code columns are compared.
                        int i_niv = System.Convert.ToInt32(objectdata.Tables[0].Rows[0]["nivaa"].ToString());

                        // Each level compares its code with nvl(...,'.'), so empty codes match as
                        // '.'.
                        if (i_niv > 0)
                        {
                            // Code for first node level.
                            s_eqcode = s_eqcode + "nvl(" + s_prefix + "k1,'.') = '" + SQLValue(objectdata.Tables[0].Rows[0]["k1"].ToString().Length == 0 ? "." : objectdata.Tables[0].Rows[0]["k1"].ToString()) + "'";
                        }

                        if (i_niv > 1)    // AND level over 1 
                        {
                            // Code for the sub nodes.
                            s_eqcode = s_eqcode + " and nvl(" + s_prefix + "k2,'.') = '" + SQLValue(objectdata.Tables[0].Rows[0]["k2"].ToString().Length == 0 ? "." : objectdata.Tables[0].Rows[0]["k2"].ToString()) + "'";
                        }

                        if (i_niv > 2)    // AND level overs 2
                        {
                            s_eqcode = s_eqcode + " and nvl(" + s_prefix + "k3,'.') = '" + SQLValue(objectdata.Tables[0].Rows[0]["k3"].ToString().Length == 0 ? "." : objectdata.Tables[0].Rows[0]["k3"].ToString()) + "'";
                        }

                        if (i_niv > 3)    // AND level overs 3
                        {
                            s_eqcode = s_eqcode + " and nvl(" + s_prefix + "k4,'.') = '" + SQLValue(objectdata.Tables[0].Rows[0]["k4"].ToString().Length == 0 ? "." : objectdata.Tables[0].Rows[0]["k4"].ToString()) + "'";
                        }

                        if (i_niv > 4)    // AND level overs 4
                        {
                            s_eqcode = s_eqcode + " and nvl(" + s_prefix + "k5,'.') = '" + SQLValue(objectdata.Tables[0].Rows[0]["k5"].ToString().Length == 0 ? "." : objectdata.Tables[0].Rows[0]["k5"].ToString()) + "'";
                        }

                        if (i_niv > 5)    // AND level overs 5
                        {
                            s_eqcode = s_eqcode + " and nvl(" + s_prefix + "k6,'.') = '" + SQLValue(objectdata.Tables[0].Rows[0]["k6"].ToString().Length == 0 ? "." : objectdata.Tables[0].Rows[0]["k6"].ToString()) + "'";
                        }

                        if (i_niv > 6)    // AND level overs 6
                        {
                            s_eqcode = s_eqcode + " and nvl(" + s_prefix + "k7,'.') = '" + SQLValue(objectdata.Tables[0].Rows[0]["k7"].ToString().Length == 0 ? "." : objectdata.Tables[0].Rows[0]["k7"].ToString()) + "'";
                        }

                        if (i_niv > 7)    // AND level overs 7
                        {
                            s_eqcode = s_eqcode + " and nvl(" + s_prefix + "k8,'.') = '" + SQLValue(objectdata.Tables[0].Rows[0]["k8"].ToString().Length == 0 ? "." : objectdata.Tables[0].Rows[0]["k8"].ToString()) + "'";
                        }

                        if (i_niv > 8)    // AND level overs 8
                        {
                            s_eqcode = s_eqcode + " and nvl(" + s_prefix + "k9,'.') = '" + SQLValue(objectdata.Tables[0].Rows[0]["k9"].ToString().Length == 0 ? "." : objectdata.Tables[0].Rows[0]["k9"].ToString()) + "'";
                        }

                        if (i_niv > 9)    // AND level overs 9
                        {
                            s_eqcode = s_eqcode + " and nvl(" + s_prefix + "k10,'.') = '" + SQLValue(objectdata.Tables[0].Rows[0]["k10"].ToString().Length == 0 ? "." : objectdata.Tables[0].Rows[0]["k10"].ToString()) + "'";
                        }

                        // Location codes that are set are added with the code prefix, e.g. " and
                        // r.pro_code = 'P1'".
                        if (objectdata.Tables[0].Rows[0]["pro_code"].ToString().Length != 0)
                        {
                            s_code_expand = s_code_expand + " and " + s_proprefix + "pro_code = '" + SQLValue(objectdata.Tables[0].Rows[0]["pro_code"].ToString()) + "'";
                        }

                        if (objectdata.Tables[0].Rows[0]["probld_code"].ToString().Length != 0)
                        {
                            s_code_expand = s_code_expand + " and " + s_proprefix + "probld_code = '" + SQLValue(objectdata.Tables[0].Rows[0]["probld_code"].ToString()) + "'";
                        }

                        if (objectdata.Tables[0].Rows[0]["probldfloor_code"].ToString().Length != 0)
                        {
                            s_code_expand = s_code_expand + " and " + s_proprefix + "probldfloor_code = '" + SQLValue(objectdata.Tables[0].Rows[0]["probldfloor_code"].ToString()) + "'";
                        }

                        if (objectdata.Tables[0].Rows[0]["probldflat_code"].ToString().Length != 0)
                        {
                            s_code_expand = s_code_expand + " and " + s_proprefix + "probldflat_code = '" + SQLValue(objectdata.Tables[0].Rows[0]["probldflat_code"].ToString()) + "'";
                        }

                        if (objectdata.Tables[0].Rows[0]["probldzone_code"].ToString().Length != 0)
                        {
                            s_code_expand = s_code_expand + " and " + s_proprefix + "probldzone_code = '" + SQLValue(objectdata.Tables[0].Rows[0]["probldzone_code"].ToString()) + "'";
                        }

                        if (objectdata.Tables[0].Rows[0]["probldrom_code"].ToString().Length != 0)
                        {
                            s_code_expand = s_code_expand + " and " + s_proprefix + "probldrom_code = '" + SQLValue(objectdata.Tables[0].Rows[0]["probldrom_code"].ToString()) + "'";
                        }

                        if (objectdata.Tables[0].Rows[0]["proground_code"].ToString().Length != 0)
                        {
                            s_code_expand = s_code_expand + " and " + s_proprefix + "proground_code = '" + SQLValue(objectdata.Tables[0].Rows[0]["proground_code"].ToString()) + "'";
                        }

                        if (objectdata.Tables[0].Rows[0]["proland_code"].ToString().Length != 0)
                        {
                            s_code_expand = s_code_expand + " and " + s_proprefix + "proland_code = '" + SQLValue(objectdata.Tables[0].Rows[0]["proland_code"].ToString()) + "'";
                        }

                        // Without utstyr in the SQL, the code path becomes a subquery on the id
                        // field. E.g. level 2 with codes A and B, prefixes "u." and "r." gives
                        // "(r.objid in (select u.objid  from utstyr u where nvl(u.k1,'.') = 'A'
                        // and nvl(u.k2,'.') = 'B'))".
                        if (!b_utstableinsql)
                        {
                            // The utstyr alias is the prefix without its dot, e.g. "u." gives "u".
                            s_eqcode = "(" + s_proprefix + s_eqidfield + " in (select " + s_prefix + "objid " + " from utstyr " + s_prefix.Replace(".", "") + " where " + s_eqcode + ")" + ")" + s_code_expand;
                        }
                        else
                        {
                            s_eqcode = s_eqcode + s_code_expand;
                        }
                    }

                    // With no utstyr row this yields "()", which the length check below turns into
                    // "".
                    s_eqcode = "(" + s_eqcode + ")";

                    objectdata.Dispose();

                }


            }
            catch (cDBException cdbe)
            {
                smes = cdbe.JTMessage;
            }
            catch (Exception e)
            {
                smes = e.Message;
            }

            // Empty or near-empty clauses such as "()" are returned as "".
            if (s_eqcode.Length < 3)
            {
                s_eqcode = "";
            }

            return s_eqcode;
        }

        /// <summary>
        /// Double single quotes in a value used inside an SQL string literal.
        /// </summary>
        /// <param name="s_value">Value to quote.</param>
        /// <returns></returns>
        private static string SQLValue(string s_value)
        {
            // Only escapes; callers add the surrounding quotes themselves. E.g. O'Neil becomes
            // O''Neil. A null stays null, and String.Replace with a null value removes the
            // placeholder.
            return s_value == null ? null : s_value.Replace("'", "''");
        }
    }
}
