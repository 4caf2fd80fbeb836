/*
 * Builds in-memory DataTables and positional SQL commands for the document-equipment (t114),
 * movement-history (t244), document-placement (t117), change-need (t275) and document-job (t132)
 * tables, and writes row changes for them through a connection object. For each table, one method
 * defines the columns and separate Set_..._Command methods register a delete, insert or update
 * statement on activeconn. Each Save_... method, and UpdateDocEquipRelation, registers the
 * matching command just before asking the connection to write that kind of row change.
 * InsertNewRow methods add pending rows to a caller's DataSet, and DeleteOneRow methods run a
 * direct delete inside their own transaction. The string-returning methods give "OK" on success
 * and otherwise an exception message.
 */
using System;
using System.Data;
using System.Windows.Forms;

using JTDBConn;
using JTLib;
using JTUserMessage;


namespace WELDEBEX
{
	public partial class cRelTables : IDisposable
	{
        /// <summary>
        /// Turns an object id into a canonical integer literal before it is concatenated into SQL
        /// text, so only a plain number can reach the statement. With the default long.TryParse
        /// rules, " 42 " becomes "42". "12a", an empty string or null throw cDBException, which
        /// every caller here catches and returns as its message.
        /// </summary>
        private static string ToSqlInteger(string s_value)
        {
            long l_value;
            if (!long.TryParse(s_value, out l_value))
                throw new cDBException("Invalid object id: " + s_value);
            return l_value.ToString();
        }

        /// <summary>
        /// Adds one pending row to the t114 table in ds, creating the table first if it is missing;
        /// nothing is written to the database here. Categories "D" and "I" take dok_ref and rev
        /// from the arguments and objid from insertnode. Any other category looks the document up
        /// from insertnode and uses s_obj as objid. On failure the exception message is returned,
        /// and in every failure path shown the new row is not added.
        /// </summary>
        public string InsertNewRow_t114dok_utstyr(ref DataSet ds, string s_obj, string s_dok_ref, string s_rev, 
            string s_cat, string s_var, cNodeType insertnode, string s_tablename)
        {
            string s_msg = "OK";
            try
            {
                object p_objid;
                DataRow newrow;
                // In this branch s_obj is not used; the row belongs to the node being inserted
                // under.
                if (s_cat == "D" || s_cat == "I")
                {
                    if (ds.Tables[s_tablename] == null)
                        t114dok_utstyr_DataSet(ref ds, s_tablename);
                    p_objid = DBNull.Value;
                    newrow = ds.Tables[s_tablename].NewRow();
                    newrow["dok_ref"] = s_dok_ref;
                    newrow["rev"] = s_rev;
                    newrow["dyn_knytning"] = "J";     // Aktiv relasjon
                    // Without a node that has a code, the row is still added with objid and
                    // uts_kode left as DBNull.
                    if (insertnode != null && insertnode.NodeCode.Length > 0)
                    {
                        p_objid = insertnode.NodeCode;
                        newrow["objid"] = p_objid;
                        string vardata = "";
                        // The node code is validated by ToSqlInteger before the database function
                        // runs. A non-numeric code throws before Rows.Add below, so the
                        // half-filled row is dropped. The looked-up code arrives through the ref
                        // argument vardata, while the return value only carries the status.
                        s_msg = activeconn.GetText("select jobt_dbpk.finnutstyrkode(" + ToSqlInteger(Convert.ToString(p_objid)) + ") from dual", ref vardata);
                        if (s_msg != "OK")
                        {
                            throw new cDBException(s_msg);
                        }
                        newrow["uts_kode"] = vardata;
                    }
                    // uts_kode exists only in this in-memory table; none of the t114 insert,
                    // update or delete commands here write it.
                    ds.Tables[s_tablename].Rows.Add(newrow);
                }
                else
                {
                    if (ds.Tables[s_tablename] == null)
                        t114dok_utstyr_DataSet(ref ds, s_tablename);

                    s_msg = "OK";
                    DataSet ds_doc = new DataSet();
                    // The branch depends on the node's row type. A document-revision node
                    // (t250dok_revisjon) resolves its owning document's reference through two
                    // lookups. Any other non-null node is searched as a document object directly.
                    // A null node adds nothing and returns "OK".
                    if (insertnode != null && insertnode.RowType != null && insertnode.RowType.ToLower() == "t250dok_revisjon")
                    {
                        s_msg = cDocument.DocObjectRevisionSearch(activeconn, ref ds_doc, insertnode.NodeCode);
                        if (s_msg != "OK")
                        {
                            throw new cDBException(s_msg);
                        }
                        // Only the first row of the search result is used. An empty result adds
                        // nothing and still returns "OK".
                        if (ds_doc.Tables.Count > 0 && ds_doc.Tables[0].Rows.Count > 0)
                        {
                            string s_dok_obj = "";
                            s_msg = cDocument.GetDocumentRef(activeconn,
                                ds_doc.Tables[0].Rows[0]["dok_objectid"].ToString(), ref s_dok_obj);
                            if (s_msg != "OK")
                            {
                                throw new cDBException(s_msg);
                            }
                            // An empty document reference means no row is added.
                            if (s_dok_obj != "")
                            {
                                string vardata = ds_doc.Tables[0].Rows[0]["rev"].ToString();
                                // An empty revision is stored as "0". For example, rev "" becomes
                                // "0", while rev "B" stays "B".
                                if (vardata.Length == 0)
                                    vardata = "0";
                                // This positional array must match the column order built in
                                // t114dok_utstyr_DataSet: objid, uts_kode, dok_ref, rev,
                                // dyn_knytning. In that order s_obj, DBNull, s_dok_obj, vardata and
                                // "N" land in objid, uts_kode, dok_ref, rev and dyn_knytning.
                                // Reordering the columns changes where each value goes.
                                object[] items = { s_obj, DBNull.Value, s_dok_obj, vardata, "N" };
                                ds.Tables[s_tablename].Rows.Add(items);
                            }
                        }
                    }
                    else if (insertnode != null)
                    {
                        s_msg = cDocument.DocObjectSearch(activeconn, ref ds_doc, insertnode.NodeCode);
                        if (s_msg != "OK")
                        {
                            throw new cDBException(s_msg);
                        }
                        if (ds_doc.Tables.Count > 0 && ds_doc.Tables[0].Rows.Count > 0)
                        {
                            string vardata = ds_doc.Tables[0].Rows[0]["rev"].ToString();
                            if (vardata.Length == 0)
                                vardata = "0";
                            // Unlike the revision branch, which sets dyn_knytning to "N", a direct
                            // document link is stored with "J".
                            newrow = ds.Tables[s_tablename].NewRow();
                            newrow["objid"] = s_obj;
                            newrow["dok_ref"] = ds_doc.Tables[0].Rows[0]["dok_ref"].ToString();
                            newrow["rev"] = vardata;
                            newrow["dyn_knytning"] = "J";
                            ds.Tables[s_tablename].Rows.Add(newrow);
                        }
                    }
                }
            }
            catch (cDBException dbexc)
            {
                s_msg = dbexc.JTMessage;
            }
            catch (System.Exception exc)
            {
                s_msg = exc.Message;
            }
            return s_msg;
        }

        /// <summary>
        /// Deletes every t114 row that links parent s_parentobjid to the document s_docobj, for
        /// every dok_ref that document has, whatever the revision. The delete runs and commits in
        /// its own transaction.
        /// </summary>
        public string DeleteOneRow_t114(string s_docobj, string s_parentobjid)
        {
            string s_msg = "OK";
            try
            {
                // ToSqlInteger runs after the transaction opens, so an invalid id still goes
                // through the catch blocks and rolls back.
                activeconn.BeginTransaction();

                string deleteSQL = @"delete from t114dok_utstyr where objid = " + ToSqlInteger(s_parentobjid) +
                    " and dok_ref in (select dok_ref from t110dok_dokument where objectid = " + ToSqlInteger(s_docobj) + ")";
                activeconn.NewDeleteCommand(deleteSQL);

                int i_count = 0;
                // The affected-row count is fetched but not acted on, so matching zero rows still
                // commits and returns "OK".
                s_msg = activeconn.ExecuteDeleteSQL(ref i_count);
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }

                activeconn.Commit();
            }
            catch (cDBException dbexc)
            {
                s_msg = dbexc.JTMessage;
                activeconn.Rollback();
            }
            catch (System.Exception exc)
            {
                s_msg = exc.Message;
                activeconn.Rollback();
            }
            return s_msg;
        }

        /// <summary>
        /// Registers a positional delete on activeconn. The parameters must be added in the same
        /// order as the question marks: objid, dok_ref, rev. Any exception here is caught and not
        /// reported, so a failure only shows up when the connection later runs the command.
        /// </summary>
        public void Set_t114dok_utstyr_DeleteCommand()
        {
            try
            {
                string s_SQLD = "Delete from  t114dok_utstyr where objid = ? and dok_ref = ? and rev = ?";
                activeconn.NewDeleteCommand(s_SQLD);
                activeconn.NewParameter("Delete", "objid", "int", 0);
                activeconn.NewParameter("Delete", "dok_ref", "varchar2", 35);
                activeconn.NewParameter("Delete", "rev", "varchar2", 3);
            }
            catch (System.Exception exc)
            {
                string s_exc = exc.Message;
            }
        }

        /// <summary>
        /// Registers the positional insert for t114 with four parameters in placeholder order.
        /// dok_ref is sized 35, rev 3 and dyn_knytning 1. The uts_kode and ida_fetched columns of
        /// the in-memory table are not part of it.
        /// </summary>
        public void Set_t114dok_utstyr_InsertCommand()
        {
            try
            {
                string s_SQLI = "Insert into t114dok_utstyr (objid, dok_ref, rev, dyn_knytning) values (?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_SQLI);
                activeconn.NewParameter("Insert", "objid", "int", 0);
                activeconn.NewParameter("Insert", "dok_ref", "varchar2", 35);
                activeconn.NewParameter("Insert", "rev", "varchar2", 3);
                activeconn.NewParameter("Insert", "dyn_knytning", "varchar2", 1);
            }
            catch (System.Exception exc)
            {
                string s_exc = exc.Message;
            }
        }

        /// <summary>
        /// Registers the t114 update on activeconn. The four SET placeholders come first, bound
        /// through NewParameterNew and NewParameter. The three WHERE placeholders follow, bound
        /// through NewParameterOld, so the calls must stay in exactly this order.
        /// </summary>
        public void Set_t114dok_utstyr_UpdateCommand()
        {
            try
            {
                string s_SQLU = "Update t114dok_utstyr set objid = ?, dok_ref = ?, rev = ?, dyn_knytning = ? where objid = ? and dok_ref = ?and rev = ?";
                activeconn.NewUpdateCommand(s_SQLU);
                activeconn.NewParameterNew("Update", "objid", "int", 0);
                activeconn.NewParameterNew("Update", "dok_ref", "varchar2", 35);
                activeconn.NewParameterNew("Update", "rev", "varchar2", 3);
                activeconn.NewParameter("Update", "dyn_knytning", "varchar2", 1);
                activeconn.NewParameterOld("Update", "objid", "int", 0);
                activeconn.NewParameterOld("Update", "dok_ref", "varchar2", 35);
                activeconn.NewParameterOld("Update", "rev", "varchar2", 3);
            }
            catch (System.Exception exc)
            {
                string s_exc = exc.Message;
            }
        }

        /// <summary>
        /// Defines the in-memory t114 table under the given name and adds it to ds_object. The
        /// column order here is what the positional array in InsertNewRow_t114dok_utstyr depends
        /// on.
        /// </summary>
        public void t114dok_utstyr_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                DataTable dbTable = new DataTable(s_tablename);
                dbTable.Columns.Add(new DataColumn("objid", typeof(System.Int32)));
                dbTable.Columns.Add(new DataColumn("uts_kode", typeof(System.String)));
                dbTable.Columns.Add(new DataColumn("dok_ref", typeof(System.String)));
                dbTable.Columns.Add(new DataColumn("rev", typeof(System.String)));
                dbTable.Columns.Add(new DataColumn("dyn_knytning", typeof(System.String)));
                // ida_fetched is added only when the IDAINT module is enabled, and it always comes
                // after the five fixed columns, so positional inserts into the first five stay
                // valid.
                if (cStartData.CheckModule("IDAINT"))
                {
                    dbTable.Columns.Add(new DataColumn("ida_fetched", typeof(System.String)));
                }

                // Adding a table whose name already exists in the DataSet throws
                // DuplicateNameException, which the catch below ignores. Callers therefore check
                // for null before calling this method.
                ds_object.Tables.Add(dbTable);
            }
            catch (System.Exception exc)
            {
                exc.Message.ToString();
            }

        }

        /*
         * These routines set the parent equiment pack link (Dokument - Utstyr)
         * 
         */
        public static string UpdateDocEquipRelation(JTDBConn.cDBConn conn,
            string sobjectid, string snewparent, string soldparent, string s_event, string s_nodetype)
        {
            // Keeps the equipment link of one document in step when its parent node is copied,
            // linked, moved or deleted. The method acts only when soldparent is given and exactly
            // one t114 row joins the document's current dok_ref and rev to that old parent.
            // Otherwise, or for an unknown event, nothing is written and "OK" is returned. Only
            // cDBException is caught; any other exception reaches the caller.
            string s_msg = "OK";
            try
            {
                bool equiplink = false;
                DataSet ds_relation = new DataSet();
                DataTable dtbl_relation;
                // The helper instance is used only to build the table and to register commands.
                cRelTables reltables = new cRelTables(conn);
                reltables.t114dok_utstyr_DataSet(ref ds_relation, "t114dok_utstyr");
                dtbl_relation = ds_relation.Tables[0];
                if (soldparent != null)
                {
                    s_msg = "OK";
                    // Both ids go through ToSqlInteger, so an invalid id becomes a cDBException
                    // and is returned as the message. The join on rev limits the match to the
                    // revision currently stored on the document.
                    s_msg = conn.GetDataSet(ref ds_relation, "t114dok_utstyr",
                        "select r.objid, r.dok_ref, r.rev, r.dyn_knytning from t114dok_utstyr r, t110dok_dokument d " +
                        "where r.dok_ref = d.dok_ref and r.rev = d.rev and d.objectid = " + ToSqlInteger(sobjectid) +
                        " and r.objid = " + ToSqlInteger(soldparent));
                    if (s_msg != "OK")
                    {
                        throw new cDBException(s_msg);
                    }
                    // A count of zero means there is no link to carry over. A count of two or more
                    // also skips all changes.
                    if (ds_relation.Tables.Count > 0 && ds_relation.Tables[0].Rows.Count == 1)
                    {
                        // Copy and Link keep the old link and add a second row under snewparent,
                        // copying dok_ref, rev and dyn_knytning. For example, parent 100 with
                        // "DOC-1"/"A" gains a row 200/"DOC-1"/"A".
                        if (s_event == "Copy" || s_event == "Link")
                        {
                            equiplink = true;
                            DataRow newrow = dtbl_relation.NewRow();
                            newrow["objid"] = snewparent;
                            newrow["dok_ref"] = ds_relation.Tables[0].Rows[0]["dok_ref"];
                            newrow["rev"] = ds_relation.Tables[0].Rows[0]["rev"];
                            newrow["dyn_knytning"] = ds_relation.Tables[0].Rows[0]["dyn_knytning"];
                            newrow.EndEdit();
                            dtbl_relation.Rows.Add(newrow);
                        }
                        else if (s_event == "Move")
                        {
                            // Move changes only objid on the loaded row, which puts it in the
                            // Modified state.
                            ds_relation.Tables[0].Rows[0]["objid"] = snewparent;
                            ds_relation.Tables[0].Rows[0].EndEdit();
                        }
                        else if (s_event == "Delete")
                        {
                            // Delete marks the row as Deleted; it is removed from the database
                            // only by the delete step below.
                            ds_relation.Tables[0].Rows[0].Delete();
                        }
                        // Deletes, updates and inserts are written in that order. Each step
                        // registers its own command right before the write call, and at most one
                        // of the three states is produced by a single event.
                        if (ds_relation.HasChanges(DataRowState.Deleted))
                        {
                            reltables.Set_t114dok_utstyr_DeleteCommand();
                            s_msg = conn.DeleteFromTable(ref dtbl_relation);
                            if (s_msg != "OK")
                            {
                                throw new cDBException(s_msg);
                            }
                        }
                        if (ds_relation.HasChanges(DataRowState.Modified))
                        {
                            reltables.Set_t114dok_utstyr_UpdateCommand();
                            s_msg = conn.UpdateTable(ref dtbl_relation);
                            if (s_msg != "OK")
                            {
                                throw new cDBException(s_msg);
                            }
                        }
                        if (ds_relation.HasChanges(DataRowState.Added))
                        {
                            reltables.Set_t114dok_utstyr_InsertCommand();
                            s_msg = conn.InsertIntoTable(ref dtbl_relation);
                            if (s_msg != "OK")
                            {
                                throw new cDBException(s_msg);
                            }
                        }
                    }
                }
            }
            catch (cDBException dbexc)
            {
                s_msg = dbexc.JTMessage;
            }
            return s_msg;
        }

        public string Select_t244individ_historikk
        {
            get { return sel_t244individ_historikk; }
        }

        public string InsertNewRow_t244individ_historikk(ref DataSet ds, string s_ind,
            string s_fra_funk, string s_til_funk, string s_fra_lager, string s_til_lager, DateTime dt_movedate)
        {
            string s_msg = "OK";
            try
            {
                // This positional array must follow the column order of
                // t244individ_historikk_DataSet: objectid, dato, fra_funksjon_objectid,
                // til_funksjon_objectid, fra_reslager_k, til_reslager_k. String ids are converted
                // to the Int32 columns on Add. A value that cannot convert, or a missing table,
                // throws, and that exception's message is returned.
                object[] items = { s_ind, dt_movedate, s_fra_funk, s_til_funk, s_fra_lager, s_til_lager };
                ds.Tables["t244individ_historikk"].Rows.Add(items);
            }
            catch (cDBException dbexc)
            {
                s_msg = dbexc.JTMessage;
            }
            catch (System.Exception exc)
            {
                s_msg = exc.Message;
            }
            return s_msg;
        }

        /// <summary>
        /// Registers the t244 delete on activeconn. A history row is identified by its object id
        /// together with its date.
        /// </summary>
        public void Set_t244individ_historikk_DeleteCommand()
        {
            try
            {
                string s_SQLD = "Delete from  t244individ_historikk where objectid = ? and dato = ?";
                activeconn.NewDeleteCommand(s_SQLD);
                activeconn.NewParameter("Delete", "objectid", "int", 0);
                activeconn.NewParameter("Delete", "dato", "date", 70);
            }
            catch (System.Exception exc)
            {
                string s_exc = exc.Message;
            }
        }

        /// <summary>
        /// Registers the six-parameter positional insert for t244 on activeconn, in the same column
        /// order as the DataTable built below.
        /// </summary>
        public void Set_t244individ_historikk_InsertCommand()
        {
            try
            {
                string s_SQLI = "Insert into t244individ_historikk (objectid, dato, fra_funksjon_objectid, til_funksjon_objectid, fra_reslager_k, til_reslager_k) values (?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_SQLI);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "dato", "date", 70);
                activeconn.NewParameter("Insert", "fra_funksjon_objectid", "int", 0);
                activeconn.NewParameter("Insert", "til_funksjon_objectid", "int", 0);
                activeconn.NewParameter("Insert", "fra_reslager_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "til_reslager_k", "varchar2", 0);
            }
            catch (System.Exception exc)
            {
                string s_exc = exc.Message;
            }
        }

        /// <summary>
        /// Defines the in-memory t244 table under a fixed name. InsertNewRow_t244individ_historikk
        /// looks the table up by that same name.
        /// </summary>
        public void t244individ_historikk_DataSet(ref DataSet ds_object)
        {

            try
            {
                DataTable dbTable = new DataTable("t244individ_historikk");
                dbTable.Columns.Add(new DataColumn("objectid", typeof(System.Int32)));
                dbTable.Columns.Add(new DataColumn("dato", typeof(System.DateTime)));
                dbTable.Columns.Add(new DataColumn("fra_funksjon_objectid", typeof(System.Int32)));
                dbTable.Columns.Add(new DataColumn("til_funksjon_objectid", typeof(System.Int32)));
                dbTable.Columns.Add(new DataColumn("fra_reslager_k", typeof(System.String)));
                dbTable.Columns.Add(new DataColumn("til_reslager_k", typeof(System.String)));
                ds_object.Tables.Add(dbTable);
            }
            catch (System.Exception exc)
            {
                exc.Message.ToString();
            }

        }

        public string Select_t117dok_plassering
        {
            get { return sel_t117dok_plassering; }
        }

        /// <summary>
        /// Registers the t117 delete on activeconn. A placement row is identified by arkiv_k,
        /// dok_ref and rev.
        /// </summary>
        public void Set_t117dok_plassering_DeleteCommand()
        {
            try
            {
                string s_SQLD = "Delete from  t117dok_plassering where arkiv_k = ? and dok_ref = ? and rev = ?";
                activeconn.NewDeleteCommand(s_SQLD);
                activeconn.NewParameter("Delete", "arkiv_k", "varchar2", 30);
                activeconn.NewParameter("Delete", "dok_ref", "varchar2", 35);
                activeconn.NewParameter("Delete", "rev", "varchar2", 3);
            }
            catch (System.Exception exc)
            {
                string s_exc = exc.Message;
            }
        }

        /// <summary>
        /// Registers the t117 insert on activeconn. Its placeholder order (dok_ref, rev, ansvarlig,
        /// antall, arkiv_k, lokalisering) matches the DataTable columns.
        /// </summary>
        public void Set_t117dok_plassering_InsertCommand()
        {
            try
            {
                string s_SQLI = "insert into t117dok_plassering (dok_ref, rev, ansvarlig, antall, arkiv_k, lokalisering) values (?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_SQLI);
                activeconn.NewParameter("Insert", "dok_ref", "varchar2", 35);
                activeconn.NewParameter("Insert", "rev", "varchar2", 3);
                activeconn.NewParameter("Insert", "ansvarlig", "varchar2", 40);
                activeconn.NewParameter("Insert", "antall", "int", 0);
                activeconn.NewParameter("Insert", "arkiv_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "lokalisering", "varchar2", 30);
            }
            catch (System.Exception exc)
            {
                string s_exc = exc.Message;
            }
        }

        /// <summary>
        /// Registers the t117 update on activeconn. Six SET placeholders come first, then the WHERE
        /// placeholders for dok_ref, rev and arkiv_k, in that order.
        /// </summary>
        public void Set_t117dok_plassering_UpdateCommand()
        {
            try
            {
                string s_SQLU = "Update t117dok_plassering set dok_ref = ?, rev = ?, ansvarlig = ?, antall = ?, arkiv_k = ?, lokalisering = ? where dok_ref = ? and rev = ? and arkiv_k = ?";
                activeconn.NewUpdateCommand(s_SQLU);
                activeconn.NewParameterNew("Update", "dok_ref", "varchar2", 35);
                activeconn.NewParameterNew("Update", "rev", "varchar2", 3);
                activeconn.NewParameterNew("Update", "ansvarlig", "varchar2", 40);
                activeconn.NewParameterNew("Update", "antall", "int", 0);
                activeconn.NewParameterNew("Update", "arkiv_k", "varchar2", 30);
                activeconn.NewParameterNew("Update", "lokalisering", "varchar2", 30);
                activeconn.NewParameterOld("Update", "dok_ref", "varchar2", 35);
                activeconn.NewParameterOld("Update", "rev", "varchar2", 3);
                activeconn.NewParameterOld("Update", "arkiv_k", "varchar2", 30);
            }
            catch (System.Exception exc)
            {
                string s_exc = exc.Message;
            }
        }


        /// <summary>
        /// Defines the in-memory t117 table and adds it to ds_object. A duplicate name is caught
        /// and ignored, so callers check for the table first.
        /// </summary>
        public void t117dok_plassering_Dataset(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                DataTable dbTable = new DataTable(s_tablename);
                dbTable.Columns.Add(new DataColumn("dok_ref", typeof(System.String)));
                dbTable.Columns.Add(new DataColumn("rev", typeof(System.String)));
                dbTable.Columns.Add(new DataColumn("ansvarlig", typeof(System.String)));
                dbTable.Columns.Add(new DataColumn("antall", typeof(System.Int32)));
                dbTable.Columns.Add(new DataColumn("arkiv_k", typeof(System.String)));
                dbTable.Columns.Add(new DataColumn("lokalisering", typeof(System.String)));

                ds_object.Tables.Add(dbTable);
            }
            catch (System.Exception exc)
            {
                exc.Message.ToString();
            }
        }

        #region t117dok_plassering

        /// <summary>
        /// Adds a placement row for the document held in the same DataSet. dok_ref and rev come
        /// from the first row of the t110dok_dokument table, and the other columns stay DBNull for
        /// the caller to fill. If there is no document row, or dok_ref or rev is empty, nothing is
        /// added and "OK" is returned.
        /// </summary>
        internal string InsertNewRow_t117dok_plassering(ref DataSet ds, string s_objectid)
        {
            string s_msg = "OK";
            string s_dokref = "";
            string s_rev = "";
            try
            {
                // If the DataSet has no t110dok_dokument table, this is null and the next line
                // throws. That exception's message is returned.
                DataTable dtbl_dok = ds.Tables["t110dok_dokument"];
                if (dtbl_dok.Rows.Count > 0)
                {
                    s_dokref = dtbl_dok.Rows[0]["dok_ref"].ToString();
                    if (s_dokref.Length > 0)
                    {
                        s_rev = dtbl_dok.Rows[0]["rev"].ToString();
                        if (s_rev.Length > 0)
                        {
                            // The placement table is created on first use.
                            if (ds.Tables["t117dok_plassering"] == null)
                                 t117dok_plassering_Dataset(ref ds, "t117dok_plassering");
                            DataRow newrow = ds.Tables["t117dok_plassering"].NewRow();
                            newrow["dok_ref"] = s_dokref;
                            newrow["rev"] = s_rev;
                            ds.Tables["t117dok_plassering"].Rows.Add(newrow); 
                        }
                    }
                }
            }
            catch (cDBException dbexc)
            {
                s_msg = dbexc.JTMessage;
            }
            catch (System.Exception exc)
            {
                s_msg = exc.Message;
            }
            return s_msg;
        }

        /// <summary>
        /// Writes deleted placement rows through the t117 delete command. A DataSet without a
        /// placement table counts as success.
        /// </summary>
        internal string Save_t117dok_plassering_delete(ref DataSet ds)
        {
            string s_msg = "OK";
            try
            {
                DataTable dtbl_dok = ds.Tables["t117dok_plassering"];
                if (dtbl_dok != null)
                {
                    Set_t117dok_plassering_DeleteCommand();
                    s_msg = activeconn.DeleteFromTable(ref dtbl_dok);
                }
            }
            catch (cDBException dbexc)
            {
                s_msg = dbexc.JTMessage;
            }
            catch (System.Exception exc)
            {
                s_msg = exc.Message;
            }
            finally
            {
            }
            return s_msg;
        }

        /// <summary>
        /// Writes modified placement rows with the t117 update command. A DataSet without a
        /// placement table counts as success.
        /// </summary>
        internal string Save_t117dok_plassering_update(ref DataSet ds)
        {
            string s_msg = "OK";
            try
            {
                DataTable dtbl_dok = ds.Tables["t117dok_plassering"];
                if (dtbl_dok != null)
                {
                    DataRow rw;
                    // EndEdit commits any edit still open on a modified row, so its proposed
                    // values become current before UpdateTable reads them.
                    for (int i = 0; i < dtbl_dok.Rows.Count; i++)
                    {
                        rw = dtbl_dok.Rows[i];

                        if (rw.RowState == DataRowState.Modified)
                        {
                            rw.EndEdit();
                        }
                    }
                    // The update command is registered after the loop and immediately before the
                    // write.
                    Set_t117dok_plassering_UpdateCommand();
                    s_msg = activeconn.UpdateTable(ref dtbl_dok);
                    if (s_msg != "OK")
                    {
                        throw new cDBException(s_msg);
                    }

                }
            }
            catch (cDBException dbexc)
            {
                s_msg = dbexc.JTMessage;
            }
            catch (System.Exception exc)
            {
                s_msg = exc.Message;
            }
            finally
            {
            }
            return s_msg;
        }

        /// <summary>
        /// Writes added placement rows through the t117 insert command. The connection's message is
        /// returned as is, rather than thrown and caught as in the update method.
        /// </summary>
        internal string Save_t117dok_plassering_insert(ref DataSet ds)
        {
            string s_msg = "OK";
            try
            {
                DataTable dtbl_dok = ds.Tables["t117dok_plassering"];
                if (dtbl_dok != null)
                {
                    DataRow rw;
                    for (int i = 0; i < dtbl_dok.Rows.Count; i++)
                    {
                        rw = dtbl_dok.Rows[i];
                        if (rw.RowState == DataRowState.Added)
                        {
                            rw.EndEdit();
                        }
                    }
                    Set_t117dok_plassering_InsertCommand();
                    s_msg = activeconn.InsertIntoTable(ref dtbl_dok);
                }
            }
            catch (cDBException dbexc)
            {
                s_msg = dbexc.JTMessage;
            }
            catch (System.Exception exc)
            {
                s_msg = exc.Message;
            }
            finally
            {
            }
            return s_msg;
        }
        #endregion

        public string Select_t275aos_endringsbehov
        {
            get { return sel_t275aos_endringsbehov; }
        }

        /// <summary>
        /// Registers the t275 delete on activeconn, keyed on objectid alone.
        /// </summary>
        public void Set_t275aos_endringsbehov_DeleteCommand()
        {
            try
            {
                string s_SQLD = "Delete from  t275aos_endringsbehov where objectid = ?";
                activeconn.NewDeleteCommand(s_SQLD);
                activeconn.NewParameter("Delete", "objectid", "int", 0);
            }
            catch (System.Exception exc)
            {
                string s_exc = exc.Message;
            }
        }

        /// <summary>
        /// Registers the ten-parameter positional insert for t275 on activeconn. merknad is sized
        /// 4000, ansvarlig 255, timestamp 30, and the two date columns 70.
        /// </summary>
        public void Set_t275aos_endringsbehov_InsertCommand()
        {
            try
            {
                string s_SQLI = "insert into t275aos_endringsbehov (objectid, js_objectid, merknad, reg_dato, reg_av, ansvarlig, status_k, timestamp, endret_dato, endret_av) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_SQLI);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "js_objectid", "int", 0);
                activeconn.NewParameter("Insert", "merknad", "varchar2", 4000);
                activeconn.NewParameter("Insert", "reg_dato", "date", 70);
                activeconn.NewParameter("Insert", "reg_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "ansvarlig", "varchar2", 255);
                activeconn.NewParameter("Insert", "status_k", "varchar2", 1);
                activeconn.NewParameter("Insert", "timestamp", "varchar2", 30);
                activeconn.NewParameter("Insert", "endret_dato", "date", 70);
                activeconn.NewParameter("Insert", "endret_av", "varchar2", 10);
            }
            catch (System.Exception exc)
            {
                string s_exc = exc.Message;
            }
        }

        /// <summary>
        /// Registers the t275 update on activeconn. All ten columns are set through
        /// NewParameterNew, and the single WHERE placeholder for objectid is bound last through
        /// NewParameterOld.
        /// </summary>
        public void Set_t275aos_endringsbehov_UpdateCommand()
        {
            try
            {
                string s_SQLU = "Update t275aos_endringsbehov set objectid = ?, js_objectid = ?, merknad = ?, reg_dato = ?, reg_av = ?, ansvarlig = ?, status_k = ?, timestamp = ?, endret_dato = ?, endret_av = ? where objectid = ?";
                activeconn.NewUpdateCommand(s_SQLU);
                activeconn.NewParameterNew("Update", "objectid", "int", 0);
                activeconn.NewParameterNew("Update", "js_objectid", "int", 0);
                activeconn.NewParameterNew("Update", "merknad", "varchar2", 4000);
                activeconn.NewParameterNew("Update", "reg_dato", "date", 70);
                activeconn.NewParameterNew("Update", "reg_av", "varchar2", 10);
                activeconn.NewParameterNew("Update", "ansvarlig", "varchar2", 255);
                activeconn.NewParameterNew("Update", "status_k", "varchar2", 1);
                activeconn.NewParameterNew("Update", "timestamp", "varchar2", 30);
                activeconn.NewParameterNew("Update", "endret_dato", "date", 70);
                activeconn.NewParameterNew("Update", "endret_av", "varchar2", 10);
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
            }
            catch (System.Exception exc)
            {
                string s_exc = exc.Message;
            }
        }


        /// <summary>
        /// Defines the in-memory t275 table. Its column order matches the insert and update
        /// commands above.
        /// </summary>
        public void t275aos_endringsbehov_Dataset(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                DataTable dbTable = new DataTable(s_tablename);
                dbTable.Columns.Add(new DataColumn("objectid", typeof(System.Int32)));
                dbTable.Columns.Add(new DataColumn("js_objectid", typeof(System.Int32)));
                dbTable.Columns.Add(new DataColumn("merknad", typeof(System.String)));
                dbTable.Columns.Add(new DataColumn("reg_dato", typeof(System.DateTime)));
                dbTable.Columns.Add(new DataColumn("reg_av", typeof(System.String)));
                dbTable.Columns.Add(new DataColumn("ansvarlig", typeof(System.String)));
                dbTable.Columns.Add(new DataColumn("status_k", typeof(System.String)));
                dbTable.Columns.Add(new DataColumn("timestamp", typeof(System.String)));
                dbTable.Columns.Add(new DataColumn("endret_dato", typeof(System.DateTime)));
                dbTable.Columns.Add(new DataColumn("endret_av", typeof(System.String)));

                ds_object.Tables.Add(dbTable);
            }
            catch (System.Exception exc)
            {
                exc.Message.ToString();
            }
        }

        #region t275aos_endringsbehov

        /// <summary>
        /// Writes deleted change-need rows through the t275 delete command. A DataSet without that
        /// table counts as success.
        /// </summary>
        internal string Save_t275aos_endringsbehov_delete(ref DataSet ds)
        {
            string s_msg = "OK";
            try
            {
                DataTable dtbl_dok = ds.Tables["t275aos_endringsbehov"];
                if (dtbl_dok != null)
                {
                    Set_t275aos_endringsbehov_DeleteCommand();
                    s_msg = activeconn.DeleteFromTable(ref dtbl_dok);
                }
            }
            catch (cDBException dbexc)
            {
                s_msg = dbexc.JTMessage;
            }
            catch (System.Exception exc)
            {
                s_msg = exc.Message;
            }
            finally
            {
            }
            return s_msg;
        }

        /// <summary>
        /// Stamps and then writes modified change-need rows. Rows that are unchanged, added or
        /// deleted are not stamped.
        /// </summary>
        internal string Save_t275aos_endringsbehov_update(ref DataSet ds)
        {
            string s_msg = "OK";
            try
            {
                DataTable dtbl_dok = ds.Tables["t275aos_endringsbehov"];
                if (dtbl_dok != null)
                {
                    DataRow rw;
                    for (int i = 0; i < dtbl_dok.Rows.Count; i++)
                    {
                        rw = dtbl_dok.Rows[i];

                        if (rw.RowState == DataRowState.Modified)
                        {
                            // Each modified row gets a fresh timestamp from cFunctions.JTTicks,
                            // the current user in endret_av and the current time in endret_dato
                            // before EndEdit commits the edit.
                            rw["timestamp"] = cFunctions.JTTicks().ToString();
                            rw["endret_av"] = cStartData.JTUser;
                            rw["endret_dato"] = DateTime.Now;
                            rw.EndEdit();
                        }
                    }
                    Set_t275aos_endringsbehov_UpdateCommand();
                    s_msg = activeconn.UpdateTable(ref dtbl_dok);
                    if (s_msg != "OK")
                    {
                        throw new cDBException(s_msg);
                    }

                }
            }
            catch (cDBException dbexc)
            {
                s_msg = dbexc.JTMessage;
            }
            catch (System.Exception exc)
            {
                s_msg = exc.Message;
            }
            finally
            {
            }
            return s_msg;
        }

        /// <summary>
        /// Writes added change-need rows through the t275 insert command. These rows are not
        /// stamped here, so reg_dato, reg_av and timestamp must already be set by the caller.
        /// </summary>
        internal string Save_t275aos_endringsbehov_insert(ref DataSet ds)
        {
            string s_msg = "OK";
            try
            {
                DataTable dtbl_dok = ds.Tables["t275aos_endringsbehov"];
                if (dtbl_dok != null)
                {
                    DataRow rw;
                    for (int i = 0; i < dtbl_dok.Rows.Count; i++)
                    {
                        rw = dtbl_dok.Rows[i];
                        if (rw.RowState == DataRowState.Added)
                        {
                            rw.EndEdit();
                        }
                    }
                    Set_t275aos_endringsbehov_InsertCommand();
                    s_msg = activeconn.InsertIntoTable(ref dtbl_dok);
                }
            }
            catch (cDBException dbexc)
            {
                s_msg = dbexc.JTMessage;
            }
            catch (System.Exception exc)
            {
                s_msg = exc.Message;
            }
            finally
            {
            }
            return s_msg;
        }
        #endregion

        public string Select_t132dok_jobb
        {
            get { return sel_t132dok_jobb; }
        }

        /// <summary>
        /// Registers the t132 delete on activeconn. A document-job link is identified by objectid,
        /// dok_ref and rev.
        /// </summary>
        public void Set_t132dok_jobb_DeleteCommand()
        {
            try
            {
                string s_SQLD = "Delete from  t132dok_jobb where objectid = ? and dok_ref = ? and rev = ?";
                activeconn.NewDeleteCommand(s_SQLD);
                activeconn.NewParameter("Delete", "objectid", "int", 0);
                activeconn.NewParameter("Delete", "dok_ref", "varchar2", 35);
                activeconn.NewParameter("Delete", "rev", "varchar2", 3);
            }
            catch (System.Exception exc)
            {
                string s_exc = exc.Message;
            }
        }

        /// <summary>
        /// Registers the five-parameter positional insert for t132 on activeconn. The ida_fetched
        /// column of the in-memory table is not part of it.
        /// </summary>
        public void Set_t132dok_jobb_InsertCommand()
        {
            try
            {
                string s_SQLI = "Insert into t132dok_jobb (objectid, dok_ref, rev, dyn_knytning, skriv_ut) values (?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_SQLI);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "dok_ref", "varchar2", 35);
                activeconn.NewParameter("Insert", "rev", "varchar2", 3);
                activeconn.NewParameter("Insert", "dyn_knytning", "varchar2", 1);
                activeconn.NewParameter("Insert", "skriv_ut", "varchar2", 1);
            }
            catch (System.Exception exc)
            {
                string s_exc = exc.Message;
            }
        }

        /// <summary>
        /// Registers the t132 update on activeconn. The five SET placeholders come first, then the
        /// three WHERE placeholders bound through NewParameterOld, so the call order must match the
        /// question marks.
        /// </summary>
        public void Set_t132dok_jobb_UpdateCommand()
        {
            try
            {
                string s_SQLU = "Update t132dok_jobb set objectid = ?, dok_ref = ?, rev = ?, dyn_knytning = ?, skriv_ut = ? where objectid = ? and dok_ref = ?and rev = ?";
                activeconn.NewUpdateCommand(s_SQLU);
                activeconn.NewParameterNew("Update", "objectid", "int", 0);
                activeconn.NewParameterNew("Update", "dok_ref", "varchar2", 35);
                activeconn.NewParameterNew("Update", "rev", "varchar2", 3);
                activeconn.NewParameter("Update", "dyn_knytning", "varchar2", 1);
                activeconn.NewParameter("Update", "skriv_ut", "varchar2", 1);
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
                activeconn.NewParameterOld("Update", "dok_ref", "varchar2", 35);
                activeconn.NewParameterOld("Update", "rev", "varchar2", 3);
            }
            catch (System.Exception exc)
            {
                string s_exc = exc.Message;
            }
        }

        /// <summary>
        /// Deletes every t132 row that links job s_parentobjid to any dok_ref of document s_docobj,
        /// whatever the revision. It uses the same pattern as DeleteOneRow_t114: its own
        /// transaction, commit on "OK", rollback on any exception, and an invalid id rolled back as
        /// a cDBException.
        /// </summary>
        public string DeleteOneRow_t132(string s_docobj, string s_parentobjid)
        {
            string s_msg = "OK";
            try
            {
                activeconn.BeginTransaction();

                string deleteSQL = @"delete from t132dok_jobb where objectid = " + ToSqlInteger(s_parentobjid) +
                    " and dok_ref in (select dok_ref from t110dok_dokument where objectid = " + ToSqlInteger(s_docobj) + ")";
                activeconn.NewDeleteCommand(deleteSQL);

                int i_count = 0;
                s_msg = activeconn.ExecuteDeleteSQL(ref i_count);
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }

                activeconn.Commit();
            }
            catch (cDBException dbexc)
            {
                s_msg = dbexc.JTMessage;
                activeconn.Rollback();
            }
            catch (System.Exception exc)
            {
                s_msg = exc.Message;
                activeconn.Rollback();
            }
            return s_msg;
        }

        /// <summary>
        /// Defines the in-memory t132 table and adds it to ds_object. A duplicate table name is
        /// caught and ignored.
        /// </summary>
        public void t132dok_jobb_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                DataTable dbTable = new DataTable(s_tablename);
                dbTable.Columns.Add(new DataColumn("objectid", typeof(System.Int32)));
                dbTable.Columns.Add(new DataColumn("dok_ref", typeof(System.String)));
                dbTable.Columns.Add(new DataColumn("rev", typeof(System.String)));
                dbTable.Columns.Add(new DataColumn("dyn_knytning", typeof(System.String)));
                dbTable.Columns.Add(new DataColumn("skriv_ut", typeof(System.String)));
                // ida_fetched is added only when the IDAINT module is enabled, after the five
                // columns that the t132 commands use.
                if (cStartData.CheckModule("IDAINT"))
                {
                    dbTable.Columns.Add(new DataColumn("ida_fetched", typeof(System.String)));
                }

                ds_object.Tables.Add(dbTable);
            }
            catch (System.Exception exc)
            {
                exc.Message.ToString();
            }
        }
   }
}
