/*
 * Holds rows of the t186ant_js_ressurser table in the inherited ds_object. The constructor builds
 * the empty table through a cRelTables instance that GetData and Save reuse later. GetData or
 * NewObject then fill the table, and Save writes updates, inserts and deletes in that order.
 * ObjectID and ObjectVariant are taken from the first row. GetOrderLines loads
 * t10bestillings_linje into the same DataSet. Load errors are shown to the user, and save errors
 * are returned as text.
 */
using System;
using System.Collections;
using System.Data;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;


namespace FDVSQL
{
    public class cJSResource : cObject
    {
        #region CreateDataSet
        /// <summary>
        /// The cRelTables made here is kept for GetData and Save, so this must run first. On any
        /// exception ds_object becomes null, and later calls fail when they reach it.
        /// </summary>
        protected override void CreateDataSet()
        {
            try
            {
                ds_object = new DataSet();
                
                oRelTables = new cRelTables(activeconn);

                oRelTables.t186ant_js_ressurser_DataSet(ref ds_object, "t186ant_js_ressurser");

            }
            catch (Exception)
            {
                ds_object = null;
            }
        }

        #endregion
        #region GetData
        public override void GetData(string s_nodecode)
        {
            string s_ret = "OK";
            try
            {
                // A null or empty code skips the query, so rows already in the table are used as
                // they are.
                if (s_nodecode != null && s_nodecode.Length > 0)
                {

                    // Single quotes are doubled inside the literal, so A'1 becomes A''1.
                    // GetDataSet returns "OK" or the error text, and any other result is thrown so
                    // that one catch shows it.
                    s_ret = activeconn.GetDataSet(ds_object, "t186ant_js_ressurser", oRelTables.Select_t186ant_js_ressurser
                                                       + " where objectid = '" + s_nodecode.Replace("'", "''") + "'");
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }
                if (ds_object.Tables["t186ant_js_ressurser"].Rows.Count > 0)
                {
                    // ObjectID joins objectid and resnr of the first row with an underscore:
                    // objectid 100 with resnr 3 gives 100_3.
                    ObjectID = ds_object.Tables["t186ant_js_ressurser"].Rows[0]["objectid"].ToString() + "_" +
                                       ds_object.Tables["t186ant_js_ressurser"].Rows[0]["resnr"].ToString();
                    ObjectVariant = ds_object.Tables["t186ant_js_ressurser"].Rows[0]["restype"].ToString();
                }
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
        #region GetOrderLines
        public void GetOrderLines(string s_ord)
        {
            string s_ret = "OK";
            try
            {
                // Order lines go into their own table in the same DataSet. A null order reference
                // is treated as empty and matches rows with bestref_k = ''.
                s_ret = activeconn.GetDataSet(ds_object, "t10bestillings_linje", cRelTables.Select_t10bestillings_linje
                                                            + " where bestref_k = '" + (s_ord ?? "").Replace("'", "''") + "'");
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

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
        #region NewObject
        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            try
            {
                DataRow dr = ds_object.Tables["t186ant_js_ressurser"].NewRow();
                // The parent code is written only when it is non-empty; otherwise objectid is left
                // unset.
                if (sParent != null && sParent.Length > 0)
                    dr["objectid"] = sParent;
                dr["restype"] = scat;

                ObjectVariant = scat;

                // Adding the row gives it the Added state, which the next Save writes as an
                // insert. Only DatabaseException is caught here, so other errors reach the caller.
                ds_object.Tables["t186ant_js_ressurser"].Rows.Add(dr);

            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);

            }
        }
        #endregion
        #region Save
        public override string Save()
        {
            string s_ret = "OK";

            try
            {
                // Each step runs only when the DataSet holds rows in that state. A result other
                // than OK is thrown, so the remaining steps are skipped and that text is returned.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    s_ret = oRelTables.Save_t186ant_js_ressurser_update(ref ds_object);

                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    s_ret = oRelTables.Save_t186ant_js_ressurser_insert(ref ds_object, null);

                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    s_ret = oRelTables.Save_t186ant_js_ressurser_delete(ref ds_object);

                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }
                if (ds_object.Tables["t186ant_js_ressurser"].Rows.Count > 0)
                {
                    ObjectID = ds_object.Tables["t186ant_js_ressurser"].Rows[0]["objectid"].ToString() + "_" +
                                   ds_object.Tables["t186ant_js_ressurser"].Rows[0]["resnr"].ToString();
                }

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
        #region Constructor

        public cJSResource(DatabaseHandler conn)
        {
            activeconn = conn;
            CreateDataSet();
        }
        /// <summary>
        /// The second argument is used as the objectid filter of GetData, so the instance is loaded
        /// at once. Load errors are shown, not thrown.
        /// </summary>
        public cJSResource(DatabaseHandler conn, string s_bestref)
            : this(conn)
        {
            GetData(s_bestref);
        }

        #endregion
        #region AdvancedSearch
        public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, ArrayList qry_list)
        {
            string s_ret = "OK";

            return s_ret;
        }
        #endregion
        #region SimpleSearch
        public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
        {
            string s_ret = "OK";

            return s_ret;
        }
        #endregion
    }
}
