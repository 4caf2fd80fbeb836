/*
 * Wraps one table, t45reserve_del_pa_lager, in a DataSet and leaves its SQL to cRelTables.
 * GetLocationData loads the rows for one pair of keys, and NewStoreLocation adds a row with that
 * pair preset. Save writes modified, then added, then deleted rows back, stopping at the first
 * result other than "OK". Load errors are shown to the user, while Save returns them as text.
 */
using System;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;

namespace FDVSQL
{
    public class cStoreLocation : cObject
    {

        #region Settings

        protected override void CreateDataSet()
        {
            try
            {
                // oRelTables is created on activeconn, so activeconn must be set before this runs.
                // Any exception leaves ds_object null.
                ds_object = new DataSet();
                oRelTables = new cRelTables(activeconn);
                oRelTables.t45reserve_del_pa_lager_DataSet(ref ds_object);
            }
            catch (Exception ex)
            {
                ds_object = null;
            }
        }

        #endregion

        #region Egne Metoder

        public void GetLocationData(string s_resdel, string s_reslager)
        {
            string retval = "OK";
            try
            {
                // Both keys must match. A null key becomes an empty string, and single quotes are
                // doubled to keep each value inside its SQL literal.
                retval = activeconn.GetDataSet(ds_object, "t45reserve_del_pa_lager",
                        cRelTables.Select_t45reserve_pa_lager_del + " where reslager_k = '" + (s_reslager ?? "").Replace("'", "''") + "' and resdel_k = '" + (s_resdel ?? "").Replace("'", "''") + "'");
                if (retval != "OK")
                {
                    throw new DatabaseException(retval);
                }
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        public void NewStoreLocation(string s_resdel, string s_reslager)
        {
            try
            {
                // Only the two key columns are filled, and the row stays Added until Save writes
                // it.
                System.Data.DataRow newrow = ds_object.Tables["t45reserve_del_pa_lager"].NewRow();
                newrow["resdel_k"] = s_resdel;
                newrow["reslager_k"] = s_reslager;
                ds_object.Tables["t45reserve_del_pa_lager"].Rows.Add(newrow);
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
        }

        public override string Save()
        {
            string retval = "OK";
            try
            {
                // A failing step is rethrown, so the later steps are skipped and its message is
                // returned.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    retval = oRelTables.Save_t45reserve_del_pa_lager_update(ref ds_object);
                    if (retval != "OK")
                    {
                        throw new DatabaseException(retval);
                    }
                }

                if (ds_object.HasChanges(DataRowState.Added))
                {
                    retval = oRelTables.Save_t45reserve_del_pa_lager_insert(ref ds_object, null, null);
                    if (retval != "OK")
                    {
                        throw new DatabaseException(retval);
                    }
                }

                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    retval = oRelTables.Save_t45reserve_del_pa_lager_delete(ref ds_object);
                    if (retval != "OK")
                    {
                        throw new DatabaseException(retval);
                    }
                }

            }
            catch (DatabaseException dbex)
            {
                retval = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retval = ex.Message;
            }


            return retval;
        }

        #endregion

        #region NEW CONSTRUCTORS

        public cStoreLocation(DatabaseHandler conn)
        {
            // The connection is set before CreateDataSet, which hands it to cRelTables.
            activeconn = conn;
            s_objecttablename = "t45reserve_del_pa_lager";
            CreateDataSet();
        }

        #endregion
    }
}
