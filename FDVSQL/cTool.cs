/*
 * Loads, edits, saves and deletes one special tool in t51spesial_verktoy, together with its
 * reserved resources and its image and document relation rows, all held in one DataSet. The
 * constructor builds the four empty tables, and GetData fills them for a tool code while recording
 * any failure in s_loaderror. Save stamps user and dates on changed tool rows, then writes
 * updates, then inserts with their relation rows, then deletes with relation rows first.
 * DeleteTool runs GetData, DeleteData and Save inside one transaction. Static helpers search tools
 * and look up the tool's store name.
 */
using System;
using System.Collections;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;


namespace FDVSQL
{
    public class cTool : cObject
    {
        #region Constructor

        public cTool(DatabaseHandler conn)
        {
            activeconn = conn;
            CreateToolDataSet();
        }

        #endregion
        #region CreateDataSet

        /// <summary>
        /// Creates the tool table, a t135ressurser copy named t135ressurser_s for reserved
        /// resources, and two objekt_rel_tekst tables: _i for images and _d for documents. All of
        /// them come through one cRelTables, which Save reuses. Errors are shown to the user and
        /// not rethrown, so the constructor still returns.
        /// </summary>
        private void CreateToolDataSet()
        {
            ds_object = new DataSet();
            try
            {
                ds_object = new DataSet();
                this.oRelTables = new cRelTables(this.activeconn);
                this.oRelTables.t51spesial_verktoy_DataSet(ref this.ds_object);
                this.oRelTables.t135ressurser_DataSet(ref this.ds_object, "t135ressurser_s");
                this.oRelTables.ObjRelTekstDataSet(ref this.ds_object, "objekt_rel_tekst_i");
                this.oRelTables.ObjRelTekstDataSet(ref this.ds_object, "objekt_rel_tekst_d");
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);

            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        #endregion
        #region DeleteData
        /// <summary>
        /// Only marks rows for deletion; nothing reaches the database until Save. Any loaded
        /// reserved resource row blocks the delete, with the message taken from the application
        /// text key CANNOTDELTOOLWITHRES. Errors come back as text, and OK otherwise.
        /// </summary>
        public override string DeleteData()
        {
            string s_ret = "OK";
            try
            {
                DataTable dttool = this.ds_object.Tables["t51spesial_verktoy"];
                DataTable dtres = this.ds_object.Tables["t135ressurser_s"];

                if (dtres.Rows.Count > 0)
                    throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("CANNOTDELTOOLWITHRES"));

                foreach (DataRow dr in dttool.Rows)
                    dr.Delete();

            }
            catch (DatabaseException e)
            {
                s_ret = e.DatabaseMessage;

            }
            catch (Exception ex)
            {
                s_ret = ex.Message;
            }

            return s_ret;
        }
        #endregion
        #region DeleteTool
        /// <summary>
        /// Runs the whole delete in one transaction: load, mark, save, then commit. GetData returns
        /// nothing, so its recorded s_loaderror is checked to stop after a failed load. Any step
        /// returning text other than OK is thrown, which rolls back the transaction and returns
        /// that text.
        /// </summary>
        public static string DeleteTool(DatabaseHandler conn, string s_object)
        {
            string s_ret = "OK";
            try
            {
               
                conn.BeginTransaction();
                cTool otool = new cTool(conn);
                if (otool != null)
                {
                    otool.GetData(s_object);
                    if (otool.s_loaderror.Length > 0)
                        throw new Exception(otool.s_loaderror);
                    s_ret = otool.DeleteData();
                    if (s_ret.Equals("OK") == false)
                        throw new Exception(s_ret);
                    s_ret = otool.Save();
                    if (s_ret.Equals("OK") == false)
                        throw new Exception(s_ret);
                    conn.Commit();
                    otool.Dispose();
                }

            }
            catch (DatabaseException e)
            {
                conn.Rollback();
                s_ret = e.DatabaseMessage;
            }
            catch (Exception ex)
            {
                conn.Rollback();
                s_ret = ex.Message;
            }
            return s_ret;
        }
        #endregion
        #region Save
        public override string Save()
        {
            string s_ret = "OK";

            try
            {
                DataTable dt = this.ds_object.Tables["t51spesial_verktoy"];
               // HasChanges looks at every table in the DataSet, so this branch also runs when
               // only a relation or resource table changed. The loop still stamps only modified
               // tool rows.
               if (this.ds_object.HasChanges(DataRowState.Modified))
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow dr = dt.Rows[i];
                        if (dr.RowState == DataRowState.Modified)
                        {
                            // A status without a status date gets the current time; an existing
                            // date is kept.
                            if (dr["status"].ToString().Length > 0 && dr["statusdato"].ToString().Length == 0)
                                dr["statusdato"] = DateTime.Now;
                            dr["endret_av"] = cStartData.JTUser;
                            dr["endret_dato"] = DateTime.Now;
                            dr.EndEdit();
                        }
                    }
                    s_ret = this.oRelTables.Save_t51spesial_verktoy_update(ref this.ds_object);

                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                }

                if (this.ds_object.HasChanges(DataRowState.Added))
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow dr = dt.Rows[i];
                        if (dr.RowState == DataRowState.Added)
                        {
                            // New rows get the same status date rule plus creator stamps. A row
                            // made by NewObject already has a status date, so it keeps that date.
                            if (dr["status"].ToString().Length > 0 && dr["statusdato"].ToString().Length == 0)
                                dr["statusdato"] = DateTime.Now;
                            dr["opprettet_av"] = cStartData.JTUser;
                            dr["opprettet_dato"] = DateTime.Now;
                            dr.EndEdit();
                        }
                    }
                    s_ret = this.oRelTables.Save_t51spesial_verktoy_insert(ref this.ds_object);

                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    // The code of the row at i_datasetindex is read after the insert and keys both
                    // relation inserts, linking the image and document rows to that tool.
                    string s_code = this.ds_object.Tables["t51spesial_verktoy"].Rows[this.i_datasetindex]["sverk_k"].ToString();

                    bool b_dummy = false;

                    // Image relations are inserted first, then document relations, and a failing
                    // result aborts the rest.
                    s_ret = this.oRelTables.Save_objekt_rel_tekst_insert(ref this.ds_object,
                            "objekt_rel_tekst_i",
                            s_code, ref b_dummy);

                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    s_ret = this.oRelTables.Save_objekt_rel_tekst_insert(ref this.ds_object,
                            "objekt_rel_tekst_d",
                            s_code, ref b_dummy);

                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                   
                }

                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    bool b_dummy = false;

                    // On delete, the image and document relation rows are written before the tool
                    // row itself.
                    s_ret = this.oRelTables.Save_objekt_rel_tekst_delete(ref ds_object, "objekt_rel_tekst_i", ref b_dummy);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    s_ret = this.oRelTables.Save_objekt_rel_tekst_delete(ref ds_object, "objekt_rel_tekst_d", ref b_dummy);
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    s_ret = this.oRelTables.Save_t51spesial_verktoy_delete(ref this.ds_object);

                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                }

            }
            catch (DatabaseException e)
            {
                // All failures are returned as text; callers such as DeleteTool compare it with
                // OK.
                s_ret = e.DatabaseMessage;
            }

            catch (Exception ex)
            {
                s_ret = ex.Message;
            }
            return s_ret;
        }
        #endregion
        #region NewObject
        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            try
            {
                // A new tool starts with status A and the current status date, and is added so
                // that Save inserts it. Other fields are left to the caller.
                DataRow dr = ds_object.Tables["t51spesial_verktoy"].NewRow();
                dr["status"] = "A";
                dr["statusdato"] = DateTime.Now;

                ds_object.Tables["t51spesial_verktoy"].Rows.Add(dr);

            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);

            }
        }
        #endregion
        #region GetData
        /// <summary>
        /// Holds the last GetData failure text, or is empty after a successful load. DeleteTool
        /// reads it because GetData returns void.
        /// </summary>
        private string s_loaderror = "";

        public override void GetData(string s_nodecode)
        {
            string s_ret = "OK";
            // Reset first so that an earlier failure does not outlive a later successful load.
            s_loaderror = "";
            try
            {
                // The code is escaped once and reused in all four queries. Null is treated as
                // empty and quotes are doubled, so AB'1 becomes AB''1.
                string s_safecode = (s_nodecode ?? "").Replace("'", "''");

                s_ret = this.activeconn.GetDataSet(ds_object, "t51spesial_verktoy", cRelTables.Select_t51spesial_verktoy + " where sverk_k = '" + s_safecode + "'");

                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                // Only reserved resources (reservert = 'J') for this tool code are loaded, oldest
                // fra_dato first. DeleteData uses their presence to refuse deletion.
                s_ret = this.activeconn.GetDataSet(ds_object, "t135ressurser_s", cRelTables.sel_t135ressurser
                                                                                + " where kode = '" + s_safecode + "'"
                                                                                + " and reservert = 'J'"
                                                                                + " order by fra_dato");
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);



                // Relation rows of type TOOL_DOC go into the _d table and TOOL_IMG rows into the
                // _i table; Save writes these same tables.
                s_ret = this.activeconn.GetDataSet(ds_object, "objekt_rel_tekst_d", "select kode_1, kode_2, reltype "
                                                                                    + "from objekt_rel_tekst "
                                                                                    + "where kode_1 = '" + s_safecode + "' "
                                                                                    + "and reltype = 'TOOL_DOC'");
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);



                s_ret = this.activeconn.GetDataSet(ds_object, "objekt_rel_tekst_i", "select kode_1, kode_2, reltype "
                                                                                    + "from objekt_rel_tekst "
                                                                                    + "where kode_1 = '" + s_safecode + "' "
                                                                                    + "and reltype = 'TOOL_IMG'");
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);


            }
            catch (DatabaseException e)
            {
                // The failure is both recorded and shown, so callers can still check it after the
                // message closes.
                s_loaderror = e.DatabaseMessage;
                cUserMessage.ShowMessage(e.DatabaseMessage);

            }
            catch (Exception ex)
            {
                s_loaderror = ex.Message;
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        #endregion
        #region GetToolUtlantTil
        /// <summary>
        /// With b_forrige false, names are built only when utldato is filled; with true, only when
        /// it is empty. The result joins the equipment name, the INTERN person name and the
        /// external text with " - ", skipping empty parts: equipment X, no person and external Y
        /// give "X - Y". Otherwise, or on an error, the result is empty.
        /// </summary>
        public string GetToolUtlantTil(bool b_forrige)
        {
            string s_ret = "";

            try
            {
                if ((b_forrige == false && this.ds_object.Tables["t51spesial_verktoy"].Rows[0]["utldato"].ToString().Length > 0) ||
                     (b_forrige == true && this.ds_object.Tables["t51spesial_verktoy"].Rows[0]["utldato"].ToString().Length == 0))
                {
                    string s_lan = this.ds_object.Tables["t51spesial_verktoy"].Rows[0]["lan_objid"].ToString();
                    string s_per = this.ds_object.Tables["t51spesial_verktoy"].Rows[0]["utl_pers"].ToString();
                    string s_ext = this.ds_object.Tables["t51spesial_verktoy"].Rows[0]["ext_utlan"].ToString();

                    string s_lanNavn = cCommonSQL.EquipmentName(activeconn, s_lan, false);

                    string s_perNavn = cCommonSQL.GetPersonName(activeconn, s_per, "INTERN").ToString();

                    if (s_lanNavn.Length > 0)
                        s_ret = s_lanNavn;

                    if (s_perNavn.Length > 0)
                    {
                        if (s_ret.Length > 0)
                            s_ret = s_ret + " - " + s_perNavn;
                        else
                            s_ret = s_perNavn;
                    }

                    if (s_ext.Length > 0)
                    {
                        if (s_ret.Length > 0)
                            s_ret = s_ret + " - " + s_ext;
                        else
                            s_ret = s_ext;
                    }
                }
            }
            catch (DatabaseException e)
            {
                string smsg = e.DatabaseMessage;
            }
            catch (Exception ex)
            {
                // A missing first row throws above and is passed to ExceptionHandling, leaving the
                // result empty.
                cUserMessage.ExceptionHandling(ex);
            }
            return s_ret;
        }
        #endregion
        #region AddStoreRelation
        /// <summary>
        /// Sets the store code on the first tool row, which is then written by the next Save. With
        /// no loaded row this throws to the caller.
        /// </summary>
        public void AddStoreRelation(string scode)
        {
            this.ds_object.Tables["t51spesial_verktoy"].Rows[0]["reslager_k"] = scode;
        }
        #endregion
        #region AdvancedSearch
        /// <summary>
        /// Builds the where clause from qry_list and adds three constant columns, searchtype,
        /// searchdato and searchkategori, by replacing text in the from clause. The select must
        /// therefore contain exactly "from t51spesial_verktoy" for them to appear. Only
        /// DatabaseException is turned into returned text.
        /// </summary>
        public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, ArrayList qry_list)
        {
            string s_ret = "OK";

            try
            {
                string s_sel;
                string where = BuildAdvancedSearchWhere(qry_list, "TOOL", "TOOL");

                s_sel = cFunctions.AddWhereAnd(cRelTables.Select_t51spesial_verktoy.Replace("from t51spesial_verktoy", ", 'TOOL' as searchtype, " +
                                                                                                                       "null as searchdato, " +
                                                                                                                       "'TOOL' as searchkategori " +
                                                                                                                       "from t51spesial_verktoy"), where);

                s_ret = conn.GetDataSet(ds, "t51spesial_verktoy", s_sel);

                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

            }
            catch (DatabaseException e)
            {
                s_ret = e.DatabaseMessage;

            }
            return s_ret;
        }
        #endregion

        #region SimpleSearch
        /// <summary>
        /// Does nothing and returns OK when the search value or the built where clause is empty. On
        /// a query failure the message is shown, and the returned text is the error, since it was
        /// stored before the throw.
        /// </summary>
        internal static string SimpleSearch(DatabaseHandler activeconn, ref DataSet ds, string s_value, cUserQuery usr_qry)
        {
            string s_ret = "OK";

            try
            {

                if (s_value.Length > 0)
                {
                    string swhere = "";

                    swhere = BuildSimpleSearchWhere(s_value, usr_qry, "TOOL");

                    if (swhere.Length > 0)
                    {
                        string s_sel = cFunctions.AddWhereAnd(cRelTables.Select_t51spesial_verktoy.Replace("from t51spesial_verktoy", ", 'TOOL' as searchtype, " +
                                                                                                                                        "null as searchdato, " +
                                                                                                                                        "'TOOL' as searchkategori " +
                                                                                                                                        "from t51spesial_verktoy"), swhere);

                        s_ret = activeconn.GetDataSet(ds, "t51spesial_verktoy", s_sel);

                        if (s_ret != "OK")
                            throw new DatabaseException(s_ret);
                    }
                }
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }

            return s_ret;
        }
        #endregion
        #region GetStoreNameForTool
        /// <summary>
        /// Returns the store code and name joined by " - ", with a null name shown as empty: code
        /// L1 with name Main gives "L1 - Main". An empty tool code, or a NOTVALID result from
        /// GetText, gives an empty string. A query failure ends the lookup, and its status text is
        /// dropped rather than returned.
        /// </summary>
        public static string GetStoreNameForTool(DatabaseHandler conn, string s_tool)
        {
            string s_ret = "OK";
            string s_reslagernavn = "";
            try
            {
                if (s_tool.Length > 0)
                {
                    s_ret = conn.GetText("select l.reslager_k || ' - ' || " + isyDBC.isyNvl("l.navn", "''") + " from t90lager l, t51spesial_verktoy s " +
                                         "where s.sverk_k = '" + s_tool.Replace("'", "''") + "' " +
                                         "and s.reslager_k = l.reslager_k", ref s_reslagernavn);

                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);

                    if (s_reslagernavn == "NOTVALID")
                        s_reslagernavn = "";
                }
            }
            catch (DatabaseException dbex)
            {
                s_ret = dbex.DatabaseMessage;
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            return s_reslagernavn;
        }
        #endregion
    }
}
