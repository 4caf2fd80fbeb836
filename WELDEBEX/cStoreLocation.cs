/*
 * Keeps the links between a reserve part and a storage location in t45reserve_del_pa_lager,
 * delegating the table schema, select text and save commands to cRelTables. Rows are loaded by
 * part and location keys or created with both keys filled, and Save writes updates, then inserts,
 * then deletes, stopping at the first failure.
 */
using System;
using System.Data;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
    public class cStoreLocation : cObject
    {
        /// <summary>
        /// Needs activeconn already set, since the helper is built with it; on failure ds_object
        /// becomes null.
        /// </summary>
        protected override void CreateDataSet()
        {
            try
            {
                ds_object = new DataSet();
                oRelTables = new cRelTables(activeconn);

                oRelTables.t45reserve_del_pa_lager_DataSet(ref ds_object);
            }
            catch (Exception)
            {
                ds_object = null;
            }
        }

        /// <summary>
        /// Doubles single quotes so the keys can sit inside SQL literals; null becomes an empty
        /// string.
        /// </summary>
        private static string QuoteSql(string s_value)
        {
            return s_value == null ? "" : s_value.Replace("'", "''");
        }

        public void GetLocationData(string s_resdel, string s_reslager)
        {
            string s_message = "OK";

            try
            {
                // Filters on both the location key and the part key, so at most the links for that
                // one pair are loaded.
                s_message = activeconn.GetDataSet(ref ds_object, "t45reserve_del_pa_lager",
                                cRelTables.Select_t45reserve_pa_lager_del + 
                " where reslager_k = '" + QuoteSql(s_reslager) 
                + "' and resdel_k = '" + QuoteSql(s_resdel) + "'");
                if (s_message != "OK")
                {
                    throw new cDBException(s_message);
                }

            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception er)
            {
                cUserMessage.ShowMessage(er.Message);
            }
        }
        /// <summary>
        /// Creates the row in memory only; it reaches the database through Save, which inserts
        /// Added rows.
        /// </summary>
        public void NewStoreLocation(string s_resdel, string s_reslager)
 {
          try
          {
              DataRow work_row = ds_object.Tables["t45reserve_del_pa_lager"].NewRow();
              work_row["resdel_k"] = s_resdel;
              work_row["reslager_k"] = s_reslager;

              ds_object.Tables["t45reserve_del_pa_lager"].Rows.Add(work_row);

          }
          catch (cDBException e)
          {
              cUserMessage.ShowMessage(e.JTMessage);
          }
          finally
          {
          }
 }
        /// <summary>
        /// Each step runs only when rows in its state exist, and a message other than "OK" ends the
        /// save and is returned.
        /// </summary>
        public override string Save()
        {
            string s_message = "OK";

            try
            {
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                   s_message = oRelTables.Save_t45reserve_del_pa_lager_update(ref ds_object);
                   if (s_message != "OK")
                   {
                     throw new cDBException(s_message);
                   }
                }
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    s_message = oRelTables.Save_t45reserve_del_pa_lager_insert(ref ds_object, null, null);
                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }
                }
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                  s_message = oRelTables.Save_t45reserve_del_pa_lager_delete(ref ds_object);
                  if (s_message != "OK")
                  {
                    throw new cDBException(s_message);
                  }
                }
            }
            catch (cDBException e)
            {
                s_message = e.JTMessage;
            }
            catch (Exception er)
            {
                s_message = er.Message;
            }
            finally
            {
            }
            return s_message;
        }

        /// <summary>
        /// Unlike cRequirement, the table name is set before CreateDataSet, but the connection is
        /// still assigned first as CreateDataSet requires.
        /// </summary>
        public cStoreLocation(cDBConn conn)
        {
          this.activeconn = conn;

          this.s_objecttablename = "t45reserve_del_pa_lager";

          CreateDataSet();
        }
    }
}
