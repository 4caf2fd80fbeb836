/*
 * Holds the rows of the t135ressurser table for one object code in a DataSet, where each row is
 * identified by objectid and ressnr. The constructor creates oRelTables and the empty schema, and
 * every later call reuses them. GetData and NewObject fill the table, and GetOrderLines adds order
 * lines to the same DataSet. Save writes modified, added and deleted rows through cRelTables in
 * that order and then refreshes ObjectID. Load failures are shown in a message box, while Save
 * hands its failure text back to the caller.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;

using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
    /// <summary>
    /// Summary description for cResource.
    /// </summary>
    public class cResource : cObject
    {
        #region Override methods

        /// <summary>
        /// On any failure ds_object becomes null. Later calls then throw inside their own try
        /// blocks, and the user sees that message instead.
        /// </summary>
        protected override void CreateDataSet()
        {
            try
            {
                ds_object = new DataSet();
                oRelTables = new cRelTables(activeconn);
                oRelTables.t135ressurser_DataSet(ref ds_object, "t135ressurser");
            }
            catch (Exception)
            {
                ds_object = null;
            }
        }

        public override void GetData(string s_nodecode)
        {
            string sResult = "OK";

            try
            {
                // A null or empty code skips the query, but the ObjectID step below still runs
                // against whatever the table already holds.
                if (s_nodecode != null && s_nodecode.Length > 0)
                {
                    sResult = activeconn.GetDataSet(ref ds_object, "t135ressurser", oRelTables.Select_t135ressurser + " where objectid = '" + SqlValue(s_nodecode) + "'");
                    if (sResult != "OK")
                        throw new cDBException(sResult);
                }

                if (ds_object.Tables["t135ressurser"].Rows.Count > 0)
                {
                    // ObjectID joins objectid and ressnr with an underscore, so objectid "17" and
                    // ressnr "204" give "17_204". Only row 0 is used.
                    ObjectID = ds_object.Tables["t135ressurser"].Rows[0]["objectid"].ToString() + '_' + ds_object.Tables["t135ressurser"].Rows[0]["ressnr"].ToString();
                    ObjectVariant = ds_object.Tables["t135ressurser"].Rows[0]["restype"].ToString();
                }
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        public void GetOrderLines(string s_ord)
        {
            string sResult = "OK";

            try
            {
                // Order lines are loaded into their own table in the shared DataSet, filtered on
                // the order reference bestref_k.
                sResult = activeconn.GetDataSet(ref ds_object, "t10bestillings_linje", cRelTables.Select_t10bestillings_linje + " where bestref_k = '" + SqlValue(s_ord) + "'");
                if (sResult != "OK")
                    throw new cDBException(sResult);
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            try
            {
                DataRow dr = ds_object.Tables["t135ressurser"].NewRow();
                // Both "0" and an empty string count as no parent, and objectid is left unset in
                // those cases.
                if (sParent != "0" && sParent.Length > 0)
                    dr["objectid"] = sParent;
                // ObjectVariant is set at once, so callers see the new category before the row is
                // saved.
                dr["restype"] = scat;
                ObjectVariant = scat;
                ds_object.Tables["t135ressurser"].Rows.Add(dr);
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            finally
            {
            }
        }

        public override string Save()
        {
            string sResult = "OK";

            try
            {
                // Each step runs only if the DataSet holds rows in that state. A non-"OK" result
                // is thrown as a cDBException, which skips the remaining steps.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    // The current time is passed for both date arguments. Each DateTime.Now is
                    // read separately.
                    sResult = oRelTables.Save_t135ressurser_update(ref ds_object, "", null, null, DateTime.Now, DateTime.Now);
                    if (sResult != "OK")
                        throw new cDBException(sResult);
                }

                if (ds_object.HasChanges(DataRowState.Added))
                {
                    // Added rows are inserted only after pending updates have succeeded.
                    sResult = oRelTables.Save_t135ressurser_insert(ref ds_object, null, null, null, DateTime.Now, DateTime.Now);
                    if (sResult != "OK")
                        throw new cDBException(sResult);
                }

                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    sResult = oRelTables.Save_t135ressurser_delete(ref ds_object);
                    if (sResult != "OK")
                        throw new cDBException(sResult);
                }

                // ObjectID is refreshed after all writes so it reflects the first row as saved.
                if (ds_object.Tables["t135ressurser"].Rows.Count > 0)
                {
                    ObjectID = ds_object.Tables["t135ressurser"].Rows[0]["objectid"].ToString() + '_' + ds_object.Tables["t135ressurser"].Rows[0]["ressnr"].ToString();
                }
            }
            catch (cDBException ex)
            {
                // Errors are returned as text rather than shown, so the caller decides how to
                // report a failed save.
                sResult = ex.JTMessage;
            }
            catch (Exception ex)
            {
                sResult = ex.Message;
            }
            finally
            {
            }

            return sResult;
        }

        #endregion Override methods
        #region constructor

        public cResource(cDBConn conn)
        {
            activeconn = conn;
            CreateDataSet();
        }

        /// <summary>
        /// Builds the schema first through the other constructor, then loads the rows for the given
        /// object code.
        /// </summary>
        public cResource(cDBConn conn, string s_bestref)
            : this(conn)
        {
            GetData(s_bestref);
        }

        #endregion constructor
        #region cResource search methods

        public static string AdvancedSearch(cDBConn conn, ref DataSet ds, ArrayList qry_list)
        {
            string sResult = "OK";

            try
            {
            }
            catch (cDBException ex)
            {
                sResult = ex.JTMessage;
            }

            return sResult;
        }

        public static string SimpleSearch(cDBConn conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
        {
            string sResult = "OK";

            try
            {
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }

            return sResult;
        }

        #endregion cResource search methods

        /// <summary>
        /// Doubles single quotes so the value stays inside its quoted SQL literal, so it's becomes
        /// it''s. Null gives an empty string.
        /// </summary>
        private static string SqlValue(string s_value)
        {
            return s_value == null ? "" : s_value.Replace("'", "''");
        }
    }
}
