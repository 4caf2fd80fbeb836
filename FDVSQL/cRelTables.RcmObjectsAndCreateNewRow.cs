/*
 * Builds in-memory DataSet rows for relation tables and writes relation changes back through a
 * DatabaseHandler. CreateNewRow is the entry point: it picks an insert helper from the table name
 * and, for node-based tables, adds one row per node in the supplied list.
 * InsertNewRow_objekt_rel_tekst shows how a category and a target table combine into the stored
 * category code. The rel_rcm_objekt members follow a fixed order: a table is built or filled, rows
 * are added or changed, then a Save method sets the matching SQL command on activeconn before
 * asking it to insert, update or delete the table's pending rows. UpdateTekstRelation does the
 * same for objekt_rel with its own cRelTables instance, and GetAreaPrivileges loads a user's
 * rights into five named tables; most methods report failure as a returned string, with "OK"
 * meaning success.
 */
using System;
using System.Globalization;
using System.Data;
using CommonLibraries.DatabaseManager;

namespace FDVSQL
{
    public partial class cRelTables: IDisposable
    {
        #region T231jobb_rel-tabell
        /// <summary>
        /// Adds one three-value row (first object id, second object id, category code) to the named
        /// table, creating the table first if the DataSet lacks it. The second id is the node's
        /// NodeCode when a node is given, otherwise s_obj2. The category code depends on both s_cat
        /// and the table name; for example "TOOL" gives "TOOL_DOC" in objekt_rel_tekst_d and
        /// "TOOL_IMG" in objekt_rel_tekst_i, and stays "TOOL" in any other table. Any exception
        /// becomes the returned string, otherwise "OK" is returned.
        /// </summary>
        public string InsertNewRow_objekt_rel_tekst(ref DataSet ds, string s_obj1, string s_obj2, string s_cat, string s_var, cNodeType insertnode, string s_tablename)
        {
            string s = "OK";
            try
            {
                string s_obj2use = "0";

                if (insertnode != null)
                {
                    s_obj2use = insertnode.NodeCode;
                }
                else
                {
                    s_obj2use = s_obj2;
                }

                // The DataSet's string indexer returns null for an absent table, so the table is
                // built only once and later calls append to the same table.
                if (ds.Tables[s_tablename] == null)
                {
                    ObjRelTekstDataSet(ref ds, s_tablename);
                }

                // D, I, LEV and AVT each write a fixed three-letter prefix followed by the
                // category itself, whatever the table name.
                if (s_cat == "D")
                {
                    object[] oNew = { s_obj1, s_obj2use, ("DOC" + s_cat) };
                    // Rows.Add with an object array fills columns by position, so the array order
                    // must match the column order of the table built by ObjRelTekstDataSet.
                    ds.Tables[s_tablename].Rows.Add(oNew);
                }
                else if (s_cat == "I")
                {
                    object[] oNew = { s_obj1, s_obj2use, ("IMG" + s_cat) };
                    ds.Tables[s_tablename].Rows.Add(oNew);
                }
                else if (s_cat == "LEV")
                {
                    object[] oNew = { s_obj1, s_obj2use, ("LEV" + s_cat) };
                    ds.Tables[s_tablename].Rows.Add(oNew);
                }
                else if (s_cat == "AVT")
                {
                    object[] oNew = { s_obj1, s_obj2use, ("AVT" + s_cat) };
                    ds.Tables[s_tablename].Rows.Add(oNew);
                }
                else if (s_cat.StartsWith("PARK"))
                {
                    // Stays empty when the table is neither objekt_rel_tekst_d nor
                    // objekt_rel_tekst_i, so such rows get an empty category code.
                    string s_cat_Use = "";
                    if (s_tablename == "objekt_rel_tekst_d")
                    {
                        s_cat_Use = s_cat + "_DOC";
                    }
                    else if (s_tablename == "objekt_rel_tekst_i")
                    {
                        s_cat_Use = s_cat + "_IMAGE";
                    }

                    // In this branch the first id is written as an empty string, not s_obj1.
                    object[] oNew = { "", s_obj2use, s_cat_Use };
                    ds.Tables[s_tablename].Rows.Add(oNew);
                }
                else if (s_cat == "RESDEL")
                {
                    // RESDEL, TOOL and LAGER use the suffix "_IMG" for the image table, whereas
                    // the PARK, ANMODN/BESTORDER and fallback branches use "_IMAGE", so the stored
                    // codes differ accordingly.
                    string scat_use = s_cat;
                    if (s_tablename == "objekt_rel_tekst_d")
                    {
                        scat_use = "RESDEL_DOC";
                    }
                    else if (s_tablename == "objekt_rel_tekst_i")
                    {
                        scat_use = "RESDEL_IMG";
                    }

                    object[] oNew = { s_obj1, s_obj2use, scat_use };
                    ds.Tables[s_tablename].Rows.Add(oNew);
                }
                else if (s_cat == "TOOL")
                {
                    string scat_use = s_cat;
                    if (s_tablename == "objekt_rel_tekst_d")
                    {
                        scat_use = "TOOL_DOC";
                    }
                    else if (s_tablename == "objekt_rel_tekst_i")
                    {
                        scat_use = "TOOL_IMG";
                    }

                    object[] oNew = { s_obj1, s_obj2use, scat_use };
                    ds.Tables[s_tablename].Rows.Add(oNew);
                }
                else if (s_cat == "LAGER")
                {
                    string scat_use = s_cat;
                    if (s_tablename == "objekt_rel_tekst_d")
                    {
                        scat_use = "LAGER_DOC";
                    }
                    else if (s_tablename == "objekt_rel_tekst_i")
                    {
                        scat_use = "LAGER_IMG";
                    }

                    object[] oNew = { s_obj1, s_obj2use, scat_use };
                    ds.Tables[s_tablename].Rows.Add(oNew);
                }
                else if (s_cat == "ANMODN" || s_cat == "BESTORDER")
                {
                    // Both categories are shortened before the suffix is added: "BESTORDER" on
                    // objekt_rel_tekst_d becomes "BO_DOC", and "ANMODN" on objekt_rel_tekst_i
                    // becomes "ANM_IMAGE".
                    string scat_use = s_cat;
                    if (s_cat == "BESTORDER")
                    {
                        scat_use = "BO";
                    }
                    if (s_cat == "ANMODN")
                    {
                        scat_use = "ANM";
                    }

                    if (s_tablename == "objekt_rel_tekst_d") {
                        scat_use += "_DOC";
                    }
                    else if (s_tablename == "objekt_rel_tekst_i") {
                        scat_use += "_IMAGE";
                    }
                    else if (s_tablename == "objekt_rel_tekst_a_o")
                    {
                        // objekt_rel_tekst_a_o replaces the shortened code entirely, so both
                        // categories are stored there as "ANM_ORDER".
                        scat_use = "ANM_ORDER";
                    }
                    object[] oNew = { s_obj1, s_obj2use, scat_use };
                    ds.Tables[s_tablename].Rows.Add(oNew);
                }
                else
                {
                    string s_cat_Use = "";
                    string s_obj1use = "";
                    // For the building categories, the first id is built from the first row of a
                    // DataSet table named after the category, with the codes joined by hyphens.
                    // For example, PROBLDROM with probld_code "B1", probldfloor_code "02" and
                    // probldrom_code "105" gives "B1-02-105". That table must exist with at least
                    // one row; otherwise the exception message is returned and no row is added.
                    switch (s_cat)
                    {
                        case "PROBLD":
                            s_obj1use = ds.Tables[s_cat].Rows[0]["probld_code"].ToString();
                            break;
                        case "PROBLDFLOOR":
                            s_obj1use = ds.Tables[s_cat].Rows[0]["probld_code"].ToString() + "-" + ds.Tables[s_cat].Rows[0]["probldfloor_code"].ToString();
                            break;
                        case "PROBLDZONE":
                            s_obj1use = ds.Tables[s_cat].Rows[0]["probld_code"].ToString() + "-" + ds.Tables[s_cat].Rows[0]["probldzone_code"].ToString();
                            break;
                        case "PROBLDFLAT":
                            s_obj1use = ds.Tables[s_cat].Rows[0]["probld_code"].ToString() + "-" + ds.Tables[s_cat].Rows[0]["probldflat_code"].ToString();
                            break;
                        case "PROBLDROM":
                            s_obj1use = ds.Tables[s_cat].Rows[0]["probld_code"].ToString() + "-" + ds.Tables[s_cat].Rows[0]["probldfloor_code"].ToString() + "-" + ds.Tables[s_cat].Rows[0]["probldrom_code"].ToString();
                            break;
                        default:
                            // Any other category keeps the caller's first id unchanged.
                            s_obj1use = s_obj1;
                            break;
                    }

                    // The same suffix rule as in the PARK branch applies: "_DOC" or "_IMAGE" for
                    // the two known tables, and an empty code for any other table.
                    if (s_tablename == "objekt_rel_tekst_d")
                    {
                        s_cat_Use = s_cat + "_DOC";
                    }
                    else if (s_tablename == "objekt_rel_tekst_i")
                    {
                        s_cat_Use = s_cat + "_IMAGE";
                    }

                    object[] oNew = { s_obj1use, s_obj2use, s_cat_Use };
                    ds.Tables[s_tablename].Rows.Add(oNew);
                }
            }
            catch (Exception e)
            {
                // Errors are returned, not thrown, so a caller learns of a failed add only by
                // checking this string.
                s = e.Message;
            }
            return s;
        }

        /// <summary>
        /// Adds and/or removes an objekt_rel row linking sobjectid under a parent, depending on
        /// s_event, and saves the change at once through conn. "Copy" and "Link" add a link to
        /// snewparent; "Move" adds that link and deletes the rows read for soldparent; "Delete"
        /// only deletes. Any other event does neither unless the empty-table rule below forces an
        /// add. Only a DatabaseException is turned into a returned message; other exceptions reach
        /// the caller.
        /// </summary>
        public static string UpdateTekstRelation(DatabaseHandler conn, string sobjectid, string snewparent, string soldparent, string s_event, string s_nodetype)
        {
            string s = "OK";
            try{
                Boolean b_add = false;
                Boolean b_del = false;

                if (s_event == "Copy" || s_event == "Link")
                {
                    b_add = true;
                    b_del = false;
                }
                else if (s_event == "Move")
                {
                    b_add = true;
                    b_del = true;
                }
                else if (s_event == "Delete")
                {
                    b_add = false;
                    b_del = true;
                }

                //get current values from db
                DataSet ds_tree = new DataSet();
                DataTable dt_rel;

                // The method is static and cannot use this instance's activeconn, so a separate
                // cRelTables bound to conn is created. Its SetObjRel command methods are called
                // before each write below.
                cRelTables crels = new cRelTables(conn);
                crels.ObjRelDataSet(ref ds_tree);
                // dt_rel is the first table of ds_tree, and the delete, add and save steps below
                // all act on that one table.
                dt_rel = ds_tree.Tables[0];

                // With a null old parent no lookup runs, so no existing link is read from the
                // database before the delete and add steps.
                if (soldparent != null)
                {
                    s = "OK";
                    //Resultatet kan imidlertid være OK med 0 rader.
                    s = conn.GetDataSet(ds_tree, "objekt_rel", "select objectid1, objectid2, rev, reltype, dyn_knytning from objekt_rel where objectid1 = " + ToSqlNumberLiteral(soldparent) + " and objectid2 = " + ToSqlNumberLiteral(sobjectid));
                    if (s != "OK")
                    {
                        throw new DatabaseException(s);
                    }
                }

                // For a row in the Unchanged state, Delete() only marks it Deleted and leaves
                // Rows.Count as it was, so the index loop visits every row. A row still in the
                // Added state would instead be removed and shift the indexes. The database delete
                // itself happens later, in DeleteFromTable.
                if (b_del == true && dt_rel != null)
                {
                    if (dt_rel.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt_rel.Rows.Count; i++)
                        {
                            dt_rel.Rows[i].Delete();
                        }
                    }
                }

                // An empty first table forces an add for every event except Delete, so an unknown
                // event with no existing link still creates one.
                if (ds_tree.Tables[0].Rows.Count == 0 && s_event != "Delete")
                {
                    b_add = true;
                }

                if (b_add == true)
                {
                    // Only node type "JOBBSPES" gets relation type "JOBFOLDER"; every other node
                    // type, null included, gets "DOCFOLDER".
                    if (s_nodetype == "JOBBSPES") {
                        DataRow dr = dt_rel.NewRow();
                        dr["objectid1"] = snewparent; 
                        dr["objectid2"] = sobjectid;
                        dr["reltype"] = "JOBFOLDER";
                        dt_rel.Rows.Add(dr);
                    }else{
                        DataRow dr = dt_rel.NewRow();
                        dr["objectid1"] = snewparent; 
                        dr["objectid2"] = sobjectid;
                        dr["reltype"] = "DOCFOLDER";
                        dt_rel.Rows.Add(dr);
                    }
                }

                // Inserts are sent before deletes, each only when the DataSet holds rows in that
                // state, so a Move writes the new link before the old one is removed. HasChanges
                // checks the whole DataSet, while only dt_rel is written.
                if (ds_tree.HasChanges(DataRowState.Added))
                {
                    crels.SetObjRel_InsertCommand();
                    s = conn.InsertIntoTable(dt_rel);
                    if (s != "OK" )
                    {
                        throw new DatabaseException(s);
                    }
                }

                if (ds_tree.HasChanges(DataRowState.Deleted))
                {
                    crels.SetObjRel_DeleteCommand();
                    s = conn.DeleteFromTable(dt_rel);
                    if (s != "OK")
                    {
                        throw new DatabaseException(s);
                    }
                }
            }catch(DatabaseException e){
                s = e.DatabaseMessage;
            }
            return s;
        }

        /// <summary>
        /// Parses the id as an invariant-culture integer and writes it back, so only an optional
        /// sign, digits and surrounding whitespace are accepted. For example, " 42" becomes "42",
        /// while "42a" or null throws DatabaseException("Invalid object id").
        /// </summary>
        private static string ToSqlNumberLiteral(string value)
        {
            long number;
            if (!long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                throw new DatabaseException("Invalid object id");
            }
            return number.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Doubles each single quote for use inside a quoted SQL literal, so a'b becomes a''b. Null
        /// is returned as null, and string concatenation in the callers then turns it into an empty
        /// string.
        /// </summary>
        private static string QuoteSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public string Select_rel_rcm_objekt
        {
            get
            {
                return sel_rel_rcm_objekt;
            }
        }

        /// <summary>
        /// Sets activeconn's delete command for rel_rcm_objekt. The ? placeholders are positional,
        /// so the two parameters must be added in the same order as analyse_id and objectid appear
        /// in the SQL. Any exception is discarded, and the caller gets no sign of it.
        /// </summary>
        public void Set_rel_rcm_objekt_DeleteCommand()
        {
            try
            {
                string s_ct = "Delete from rel_rcm_objekt where analyse_id = ? and objectid = ?";
                activeconn.NewDeleteCommand(s_ct);
                activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
                activeconn.NewParameterOld("Delete", "objectid", "int", 0);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The three positional placeholders are matched in order by the three parameters, and
        /// obj_kategori is declared as varchar2 of size 10. Exceptions are discarded here as well.
        /// </summary>
        public void Set_rel_rcm_objekt_InsertCommand()
        {
            try
            {
                string s_ct = "Insert into rel_rcm_objekt (analyse_id, objectid, obj_kategori) values (?, ?, ?)";
                activeconn.NewInsertCommand(s_ct);
                activeconn.NewParameter("Insert", "analyse_id", "int", 0);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "obj_kategori", "varchar2", 10);


            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The five placeholders map in order to three parameters for the SET list (added with
        /// NewParameterNew and NewParameter) and two for the WHERE keys (added with
        /// NewParameterOld). Reordering either the SQL or the calls would bind values to the wrong
        /// placeholders.
        /// </summary>
        public void Set_rel_rcm_objekt_UpdateCommand()
        {
            try
            {
                string s_ct = "Update rel_rcm_objekt set analyse_id = ?, objectid = ?, obj_kategori = ? where analyse_id = ? and objectid = ?";
                activeconn.NewUpdateCommand(s_ct);
                activeconn.NewParameterNew("Update", "analyse_id", "int", 0);
                activeconn.NewParameterNew("Update", "objectid", "int", 0);
                activeconn.NewParameter("Update", "obj_kategori", "varchar2", 10);

                activeconn.NewParameterOld("Update", "analyse_id", "int", 0);
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds an empty table with the rel_rcm_objekt columns under the given name and adds it
        /// to the DataSet. Adding a table whose name is already present throws, so callers check
        /// first, as InsertNewRow_rel_rcm_objekt does.
        /// </summary>
        public void rel_rcm_objekt_DataSet(ref DataSet ds_object, string s_tablename)
        {
            DataTable dt_object = new DataTable(s_tablename);
            dt_object.Columns.Add(new DataColumn("analyse_id", typeof(Int32)));
            dt_object.Columns.Add(new DataColumn("objectid", typeof(Int32)));
            dt_object.Columns.Add(new DataColumn("obj_kategori", typeof(string)));
            ds_object.Tables.Add(dt_object);
        }
        /// <summary>
        /// Adds one row holding only analyse_id; objectid and obj_kategori stay DBNull until filled
        /// later, for example by Save_rel_rcm_objekt_insert. analyse_id is an Int32 column, so a
        /// non-numeric s_analyse makes the assignment throw and its message is returned.
        /// </summary>
        public string InsertNewRow_rel_rcm_objekt(ref DataSet ds, string s_analyse)
        {
            string s = "OK";
            try
            {

                if (ds.Tables["rel_rcm_objekt"] == null)
                {
                    rel_rcm_objekt_DataSet(ref ds, "rel_rcm_objekt");
                }

                DataRow dr = ds.Tables["rel_rcm_objekt"].NewRow();
                dr["analyse_id"] = s_analyse;
                ds.Tables["rel_rcm_objekt"].Rows.Add(dr);
            }
            catch (DatabaseException e)
            {
                s = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }
            return s;
        }
        /// <summary>
        /// Prefers the rel_rcm_objekt table and falls back to rel_rcm_objekt_eq; if neither exists,
        /// nothing is written and "OK" is returned. Added rows get missing keys filled from the
        /// arguments, then the insert command is set and InsertIntoTable runs over the table.
        /// </summary>
        public string Save_rel_rcm_objekt_insert(ref DataSet ds_object, string s_analyse, string s_obj)
        {
            string s = "OK";
            try
            {

                DataTable dt_rel_rcm_objekt = null;
                if (ds_object.Tables.Contains("rel_rcm_objekt"))
                {
                    dt_rel_rcm_objekt = ds_object.Tables["rel_rcm_objekt"];
                }
                else
                {
                    dt_rel_rcm_objekt = ds_object.Tables["rel_rcm_objekt_eq"];
                }


                if (dt_rel_rcm_objekt != null)
                {
                    DataRow dr;
                    for (int i_row = 0; i_row < dt_rel_rcm_objekt.Rows.Count; i_row++)
                    {
                        dr = dt_rel_rcm_objekt.Rows[i_row];
                        if (dr.RowState == DataRowState.Added)
                        {
                            // DBNull.ToString() is an empty string, so a length of 0 marks an
                            // unset value. Existing values are never overwritten, and a null
                            // argument leaves the column unset.
                            if (dr["analyse_id"].ToString().Length == 0 && s_analyse != null)
                            {
                                dr["analyse_id"] = s_analyse;
                            }
                            if (dr["objectid"].ToString().Length == 0 && s_obj != null)
                            {
                                dr["objectid"] = s_obj;
                            }
                            dr.EndEdit();
                        }
                    }

                    // The update and delete Save methods set their own commands on the same
                    // activeconn, so each Save sets its command immediately before it writes.
                    Set_rel_rcm_objekt_InsertCommand();
                    s = activeconn.InsertIntoTable(dt_rel_rcm_objekt);
                    if (s != "OK")
                    {
                        throw new DatabaseException(s);
                    }
                }
            }
            catch (DatabaseException e)
            {
                s = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }
            return s;
        }
        /// <summary>
        /// Ends any open edit on Modified rows, then sets the update command and sends the table
        /// through UpdateTable. An absent rel_rcm_objekt table returns "OK" without writing, and
        /// unlike the insert method there is no fallback to rel_rcm_objekt_eq.
        /// </summary>
        public string Save_rel_rcm_objekt_update(ref DataSet ds_object)
        {
            string s = "OK";
            try
            {

                DataTable dt_rel_rcm_objekt = ds_object.Tables["rel_rcm_objekt"];

                if (dt_rel_rcm_objekt != null)
                {
                    DataRow dr;
                    for (int i_row = 0; i_row < dt_rel_rcm_objekt.Rows.Count; i_row++)
                    {
                        dr = dt_rel_rcm_objekt.Rows[i_row];
                        if (dr.RowState == DataRowState.Modified)
                        {
                            dr.EndEdit();
                        }
                    }

                    Set_rel_rcm_objekt_UpdateCommand();
                    s = activeconn.UpdateTable(dt_rel_rcm_objekt);
                    if (s != "OK")
                    {
                        throw new DatabaseException(s);
                    }
                }
            }
            catch (DatabaseException e)
            {
                s = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }
            return s;
        }
        /// <summary>
        /// No row is marked here; the rel_rcm_objekt table is passed to DeleteFromTable as it
        /// stands, with the delete command set first. An absent table returns "OK" without writing.
        /// </summary>
        public string Save_rel_rcm_objekt_delete(ref DataSet ds_object)
        {
            string s = "OK";
            try
            {

                DataTable dt_rel_rcm_objekt = ds_object.Tables["rel_rcm_objekt"];

                if (dt_rel_rcm_objekt != null)
                {
                    Set_rel_rcm_objekt_DeleteCommand();
                    s = activeconn.DeleteFromTable(dt_rel_rcm_objekt);
                    if (s != "OK")
                    {
                        throw new DatabaseException(s);
                    }
                }
            }
            catch (DatabaseException e)
            {
                s = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }
            return s;
        }
        #endregion
        /// <summary>
        /// Routes a new-row request to the insert helper that matches s_table, mostly by
        /// case-insensitive prefix or exact name. For node-based tables, the helper is called once
        /// per non-null node in al_nodes. Returns "NewRowAdded" when a branch matched and no
        /// exception reached here, "NotAdded" for an unknown table, or an exception message. The
        /// helpers' returned strings are not read, so a helper that reports failure as a string
        /// still yields "NewRowAdded".
        /// </summary>
        public string CreateNewRow(ref DataSet ds_obj, System.Collections.ArrayList al_nodes, string s_obj, string s_table, string s_cat, string s_var, string s_list_type, int i_insind)
        {
            string s = "NewRowAdded";
            try
            {
                // SeldaNex's windows (cJTSaveDocObject, cLOV, AddedDocuments) hand back WELDEBEX's
                // nodes; they are read below as this version's.
                for (int i = 0; al_nodes != null && i < al_nodes.Count; i++)
                    if (al_nodes[i] is WELDEBEX.cNodeType)
                        al_nodes[i] = (cNodeType)(WELDEBEX.cNodeType)al_nodes[i];
                // Each prefix test checks the length first so Substring cannot run past the end;
                // for example "t114dok_utstyr" has 14 characters and passes Length > 13. A null
                // s_table throws here, and its message is returned.
                if (s_table.Length > 13 && s_table.Substring(0, 14).ToLower() == "t114dok_utstyr")
                {
                    // With no nodes, a single row without a node is still added, whereas most
                    // other node-based branches add nothing in that case.
                    if (al_nodes != null && al_nodes.Count > 0)
                    {
                        for (int i = 0; i < al_nodes.Count; i++)
                        {
                            cNodeType varnodetype = (cNodeType)al_nodes[i];
                            if (varnodetype != null)
                            {
                                InsertNewRow_t114dok_utstyr(ref ds_obj, s_obj, "", "", s_cat, s_var, varnodetype, s_table.ToLower());
                            }
                        }
                    }
                    else
                    {
                        InsertNewRow_t114dok_utstyr(ref ds_obj, s_obj, "", "", s_cat, s_var, null, s_table.ToLower());
                    }
                }
                else if (s_table == "t231jobb_rel")
                {
                    if (al_nodes != null && al_nodes.Count > 0)
                    {
                        for (int i = 0; i < al_nodes.Count; i++)
                        {
                            cNodeType varnodetype = (cNodeType)al_nodes[i];
                            if (varnodetype != null)
                            {
                                InsertNewRow_t231jobb_rel(ref ds_obj, s_obj, varnodetype.NodeCode, "", "t231jobb_rel");
                            }
                        }
                    }
                }
                else if (s_table.Length > 11 && s_table.Substring(0, 12).ToLower() == "t132dok_jobb")
                {
                    if (al_nodes != null && al_nodes.Count > 0)
                    {
                        for (int i = 0; i < al_nodes.Count; i++)
                        {
                            cNodeType varnodetype = (cNodeType)al_nodes[i];
                            if (varnodetype != null)
                            {
                                InsertNewRow_t132dok_jobb(ref ds_obj, s_obj, "", "", s_cat, s_var, varnodetype, s_table.ToLower());
                            }
                        }
                    }
                }
                else if (s_table.Length > 11 && s_table.Substring(0, 12).ToLower() == "t168rcm_jobb")
                {
                    if (al_nodes != null && al_nodes.Count > 0)
                    {
                        for (int i = 0; i < al_nodes.Count; i++)
                        {
                            cNodeType varnodetype = (cNodeType)al_nodes[i];
                            if (varnodetype != null)
                            {
                                InsertNewRow_t168rcm_jobb(ref ds_obj, varnodetype, "", "");
                            }
                        }
                    }
                }
                else if (s_table.ToLower() == "t122bruk_o" || s_table.ToLower() == "t122bruk_o_adm" || s_table.ToLower() == "t122bruk_o_bok")
                {
                    if (al_nodes != null && al_nodes.Count > 0)
                    {
                        for (int i = 0; i < al_nodes.Count; i++)
                        {
                            cNodeType varnodetype = (cNodeType)al_nodes[i];
                            if (varnodetype != null)
                            {
                                InsertNewRow_t122bruk_o(ref ds_obj, varnodetype, s_table);
                            }
                        }
                    }
                }
                else if (s_table.Length > 15 && s_table.Substring(0, 16).ToLower() == "objekt_rel_tekst")
                {
                    if (al_nodes != null && al_nodes.Count > 0)
                    {
                        for (int i = 0; i < al_nodes.Count; i++)
                        {
                            cNodeType varnodetype = (cNodeType)al_nodes[i];
                            if (varnodetype != null)
                            {
                                InsertNewRow_objekt_rel_tekst(ref ds_obj, s_obj, "0", s_cat, s_var, varnodetype, s_table);
                            }
                        }
                    }
                    else
                    {
                        // Without nodes one row is still added, with "0" as both the first and
                        // second ids instead of s_obj.
                        InsertNewRow_objekt_rel_tekst(ref ds_obj, "0", "0", s_cat, s_var, null, s_table);
                    }
                }
                else if (s_table.Length > 9 && s_table.Substring(0, 10).ToLower() == "objekt_rel")
                {
                    if (al_nodes != null && al_nodes.Count > 0)
                    {
                        for (int i = 0; i < al_nodes.Count; i++)
                        {
                            cNodeType cnodeobj = (cNodeType)al_nodes[i];
                            if (cnodeobj != null)
                            {
                                // For these categories s_obj is passed through even when null; any
                                // other category gets "0" in place of a null s_obj.
                                if (s_cat == "LEV" || s_cat == "PROSJ" || s_cat == "PERS" || s_cat == "MD" || s_cat == "MDM" || s_cat == "M" || s_cat == "AVDM" || s_cat == "AVDMD" || s_cat == "LEALEASE")
                                {
                                    InsertNewRow_objekt_rel(ref ds_obj, s_obj, "0", s_cat, s_var, cnodeobj, s_table);
                                }
                                else
                                {
                                    InsertNewRow_objekt_rel(ref ds_obj, (s_obj == null ? "0" : s_obj), "0", s_cat, s_var, cnodeobj, s_table);
                                }
                            }
                        }
                    }
                }
                else if (s_table.ToLower() == "t85budsjett")
                {
                    InsertNewRow_t85budsjett(ref ds_obj, s_obj, s_cat, s_var);
                }
                else if (s_table.ToLower().IndexOf("t10bestillings_linje") > -1)
                {
                    InsertNewRow_t10bestillings_linje(ref ds_obj, s_table);
                }
                else if (s_table.ToLower() == "t15erstatnings_del")
                {
                    InsertNewRow_t15erstatnings_del(ref ds_obj, s_obj, s_cat, s_var);
                }
                else if (s_table == "t117dok_plassering")
                {
                    InsertNewRow_t117dok_plassering(ref ds_obj, s_obj);
                }
                else if (s_table.ToLower().StartsWith("t246js_tilstander"))
                {
                    InsertNewRow_t246js_tilstander_verdi(ref ds_obj, s_obj, s_table, i_insind);
                }
                else if (s_table.ToLower().StartsWith("t161tilstander_verdi"))
                {
                    InsertNewRow_t161tilstander_verdi(ref ds_obj, s_obj, s_table, i_insind);
                }
                else if (s_table.ToLower().StartsWith("t219person_timer"))
                {
                    InsertNewRow_t219person_timer(ref ds_obj, s_obj, s_table, i_insind);
                }
                else if (s_table.Length > 12 && s_table.Substring(0, 13).ToLower() == "t135ressurser")
                {
                    string s_utype = "";
                    // Only a 15-character name yields a type letter, taken from position 14 and
                    // upper-cased: "t135ressurser_p" gives "P", while the bare "t135ressurser"
                    // leaves the type empty.
                    if (s_table.Length > 14 && s_table.Length == 15)
                    {
                        s_utype = s_table.Substring(14, 1).ToUpper();
                    }
                    InsertNewRow_t135ressurser(ref ds_obj, s_obj, s_cat, s_var, "", s_utype, s_table, i_insind);
                }
                else if (s_table.Length > 19 && s_table.Substring(0, 20).ToLower() == "t186ant_js_ressurser")
                {
                    // The type defaults to "P"; a longer name supplies the letter at position 21,
                    // so "t186ant_js_ressurser_m" gives "M". This branch passes "0" as the object
                    // id, whatever s_obj holds.
                    string s_utype = "P";
                    if (s_table.Length > 21)
                    {
                        s_utype = s_table.Substring(21, 1).ToUpper();
                    }
                    InsertNewRow_t186ant_js_ressurser(ref ds_obj, "0", s_cat, s_var, "", s_utype, s_table, i_insind);
                }
                else if (s_table.Length > 10 && s_table.Substring(0, 11).ToLower() == "t121feiljob")
                {
                    InsertNewRow_t121feiljob(ref ds_obj, s_obj, "0", s_table);
                }
                else if (s_table.ToLower() == "t237nedetid_aggregat")
                {
                    InsertNewRow_t237nedetid_aggregat(ref ds_obj, s_obj, s_cat, s_table);
                }
                else if (s_table.ToLower() == "t122bruk_a")
                {
                    InsertNewRow_t122bruk_a(ref ds_obj, s_table);
                }
                else if (s_table.ToLower() == "t156konteringselement")
                {
                    InsertNewRow_t156konteringselement(ref ds_obj, s_obj);
                }
                else if (s_table.ToLower() == "t247varsel")
                {
                    InsertNewRow_t247varsel(ref ds_obj, s_obj, "", "", "", "", "");
                }
                else if (s_table.ToLower() == "t227person_kurs")
                {
                    InsertNewRow_t227person_kurs(ref ds_obj, s_obj, "", "", "", "", "");
                }
                else if (s_table.ToLower() == "objrelasjoner")
                {
                    if (al_nodes != null && al_nodes.Count > 0)
                    {
                        for (int i = 0; i < al_nodes.Count; i++)
                        {
                            cNodeType cnodeobj = (cNodeType)al_nodes[i];
                            if (cnodeobj != null)
                            {
                                InsertNewRow_objrelasjoner(ref ds_obj, s_table.ToLower(), s_obj, cnodeobj.NodeCode);
                            }
                        }
                    }
                }
                else
                {
                    s = "NotAdded";
                }
            }
            catch (DatabaseException e)
            {
                s = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }
            return s;
        }
        /// <summary>
        /// Loads a user's rights into five tables of ds_object. Three are slices of t122bruk_o,
        /// split by kategori 'U', 'ADM' and 'D' into t122bruk_o, t122bruk_o_adm and t122bruk_o_bok;
        /// the others are t122bruk_a and t122bruk_r. These names match tables that CreateNewRow
        /// routes for new rows. The first failed query stops the rest, leaves the earlier tables
        /// loaded, and its message is returned.
        /// </summary>
        internal string GetAreaPrivileges(ref DataSet ds_object, string s_brukerid)
        {
            string s = "OK";
            try
            {
                // The user id is embedded as a quoted literal after QuoteSqlText doubles its
                // single quotes.
                s = activeconn.GetDataSet(ds_object, "t122bruk_o", "select brukerid, omrade_k, rettighet, nivaa, kategori, objid from t122bruk_o where kategori = 'U' and brukerid = '" + QuoteSqlText(s_brukerid) + "'");
                if (s != "OK")
                {
                    throw new DatabaseException(s);
                }

                s = activeconn.GetDataSet(ds_object, "t122bruk_o_adm", "select brukerid, omrade_k, rettighet, nivaa, kategori, objid from t122bruk_o where kategori = 'ADM' and  brukerid = '" + QuoteSqlText(s_brukerid) + "'");
                if (s != "OK")
                {
                    throw new DatabaseException(s);
                }

                s = activeconn.GetDataSet(ds_object, "t122bruk_o_bok", "select brukerid, omrade_k, rettighet, nivaa, kategori, objid from t122bruk_o where kategori = 'D' and  brukerid = '" + QuoteSqlText(s_brukerid) + "'");
                if (s != "OK")
                {
                    throw new DatabaseException(s);
                }

                s = activeconn.GetDataSet(ds_object, "t122bruk_a", "select brukerid, jobbkat_k from t122bruk_a where brukerid = '" + QuoteSqlText(s_brukerid) + "'");
                if (s != "OK")
                {
                    throw new DatabaseException(s);
                }


                s = activeconn.GetDataSet(ds_object, "t122bruk_r", "select brukerid, omrade_k, rettighet, kategori, nivaa from t122bruk_r where brukerid = '" + QuoteSqlText(s_brukerid) + "'");
                if (s != "OK")
                {
                    throw new DatabaseException(s);
                }
            }
            catch (DatabaseException e)
            {
                s = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                s = e.Message;
            }
            return s;
        }

        /// <summary>
        /// Only the reference to the connection is dropped; nothing else is released here.
        /// </summary>
        public void Dispose()
        {
            activeconn = null;
        }
    }
}
