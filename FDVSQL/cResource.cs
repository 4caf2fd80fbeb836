/*
 * Holds rows of the t135ressurser table in the inherited ds_object. The constructor builds the
 * empty table through a cRelTables instance that later serves GetData and Save. GetData or
 * NewObject fill the table, and Save writes updates, inserts and deletes in that order. ObjectID
 * is formed from objectid and ressnr of the first row, and ObjectVariant from restype.
 * GetOrderLines loads t10bestillings_linje into the same DataSet. Load errors are shown to the
 * user, and save errors are returned as text.
 */
using System;
using System.Collections;
using System.Data;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;


namespace FDVSQL
{
    public class cResource : cObject
    {
        #region CreateDataSet
        /// <summary>
        /// The cRelTables kept here is needed by GetData and Save. On any exception ds_object
        /// becomes null, so later calls fail when they reach it.
        /// </summary>
        protected override void CreateDataSet()
        {
            try
            {
                ds_object = new DataSet();

                this.oRelTables = new cRelTables(this.activeconn);

                this.oRelTables.t135ressurser_DataSet(ref this.ds_object, "t135ressurser");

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
                // A null or empty code skips the query and reuses whatever rows are already
                // loaded.
                if (s_nodecode != null && s_nodecode.Length > 0)
                {

                    // Quotes are doubled inside the literal, so R'2 becomes R''2. A non-OK result
                    // is thrown so that one catch shows it to the user.
                    s_ret = this.activeconn.GetDataSet(ds_object, "t135ressurser", this.oRelTables.Select_t135ressurser
                                                       + " where objectid = '" + s_nodecode.Replace("'", "''") + "'");
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }
                if (ds_object.Tables["t135ressurser"].Rows.Count > 0)
                {
                    // Objectid 200 with ressnr 5 gives ObjectID 200_5, and restype becomes the
                    // variant.
                    this.ObjectID = ds_object.Tables["t135ressurser"].Rows[0]["objectid"].ToString() + "_" +
                                       ds_object.Tables["t135ressurser"].Rows[0]["ressnr"].ToString();
                    this.ObjectVariant = ds_object.Tables["t135ressurser"].Rows[0]["restype"].ToString();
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
                // A null order reference is treated as empty and matches bestref_k = ''. The rows
                // land in a separate table of the same DataSet.
                s_ret = this.activeconn.GetDataSet(ds_object, "t10bestillings_linje", cRelTables.Select_t10bestillings_linje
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
                DataRow dr = ds_object.Tables["t135ressurser"].NewRow();
                // Both "0" and an empty string mean no parent, and objectid is then left unset.
                // sParent must not be null: only DatabaseException is caught, so other errors
                // reach the caller.
                if (sParent != "0" && sParent.Length > 0)
                    dr["objectid"] = sParent;

                dr["restype"] = scat;
                this.ObjectVariant = scat;

                // The added row is written as an insert by the next Save.
                ds_object.Tables["t135ressurser"].Rows.Add(dr);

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
                // than OK skips the remaining steps, and that text is returned.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    // DateTime.Now is read separately for each argument, so the two values can
                    // differ slightly.
                    s_ret = this.oRelTables.Save_t135ressurser_update(ref this.ds_object, "", null, null, DateTime.Now, DateTime.Now);

                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    s_ret = this.oRelTables.Save_t135ressurser_insert(ref this.ds_object, null, null, null, DateTime.Now, DateTime.Now);

                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    s_ret = this.oRelTables.Save_t135ressurser_delete(ref ds_object);

                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }
                // ObjectID is refreshed after writing, in the same objectid_ressnr form as GetData
                // uses.
                if (ds_object.Tables["t135ressurser"].Rows.Count > 0)
                {
                    this.ObjectID = ds_object.Tables["t135ressurser"].Rows[0]["objectid"].ToString() + "_" +
                                   ds_object.Tables["t135ressurser"].Rows[0]["ressnr"].ToString();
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

        public cResource(DatabaseHandler conn)
        {
            activeconn = conn;
            CreateDataSet();
        }
        /// <summary>
        /// The second argument is passed to GetData as the objectid filter, so the instance is
        /// loaded at once. Load errors are shown, not thrown.
        /// </summary>
        public cResource(DatabaseHandler conn, string s_bestref)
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
