/*
 * Reads, saves and checks condition reading values in t161tilstander_verdi, with one reading per
 * condition object and value number. CreateDataSet builds the table schema and the cRelTables
 * helper, which supplies both the select text and the save commands, so it must run before
 * GetReading or Save. GetNodeData maps a tree node onto GetReading. Save writes the DataSet's
 * pending changes back through cRelTables and the connection. CheckMobileId is a static lookup
 * that needs only a connection.
 */
using System;
using System.Data;
using System.Windows.Forms;

using JTLib;
using JTUserMessage;
using JTDBConn;

namespace WELDEBEX
{
	public class cConditionReading : cObject
	{
        protected override void CreateDataSet()
        {
            try
            {
                if (ds_object == null)
                    ds_object = new DataSet(); 
                oRelTables = new WELDEBEX.cRelTables(activeconn);
                oRelTables.t161tilstander_verdi_DataSet(ref ds_object, "t161tilstander_verdi");
            }
            catch (Exception)
            {
                ds_object = null;
            }   //CreateDataSet
        }

        /// <summary>
        /// The node's parent code is used as the condition object id and its own code as the value
        /// number. When either code is missing, no read happens and the result is whatever
        /// ObjectFound already holds.
        /// </summary>
        public override bool GetNodeData(cNodeType jtnode)
        {
            if (jtnode != null)
            {
                if (jtnode.ParentNodeCode != null && jtnode.ParentNodeCode.Length > 0
               && jtnode.NodeCode != null && jtnode.NodeCode.Length > 0)
                {
                    GetReading(jtnode.ParentNodeCode, jtnode.NodeCode);
                }
                if (ObjectFound)
                    return true;
                else
                    return false;
            }  //jtnode 
            else
                return false;     //GetNodeData
        }

        public string GetReading(string s_nodecode, string s_verdinr)
        {
            string s_err = "OK";
            try
            {				//try; get object data

                sobjectid = s_nodecode;
                ObjectTableName = "t161tilstander_verdi";
                // The appended text starts with 'and', so Select_t161tilstander_verdi_equip must
                // already end inside a where clause. Quotes in both codes are doubled before they
                // go into the literals.
                s_err = activeconn.GetDataSet(ref ds_object,
                    "t161tilstander_verdi", oRelTables.Select_t161tilstander_verdi_equip
                    + " and tv.tilst_objectid = '" + s_nodecode.Replace("'", "''") + "' and tv.verdinr = '" + s_verdinr.Replace("'", "''") + "'");
                if (s_err != "OK")
                    throw new cDBException(s_err);
            }
            catch (cDBException e)
            {
                // A database error is shown to the user and its text is returned to the caller.
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            finally
            {
                //SQL-kall som er gjennomfoert
            }
            return s_err;
        } //GetReading

        /// <summary>
        /// Deletes run first, then updates, then inserts, and each step stops the chain on a non-OK
        /// result. The returned text is "OK" or the first error; generic exceptions are shown and
        /// return their message.
        /// </summary>
        public override string Save()
        {
            string s_err = "OK";
            string[] arrParam = new string[5] { ".", ".", ".", ".", "." };
            try
            {				//try; save functions

                DataTable dtObject = ds_object.Tables["t161tilstander_verdi"];

                // Deleting rows    
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    s_err = oRelTables.Save_t161tilstander_verdi_delete(ref ds_object);
                    if (s_err != "OK")
                        throw new cDBException(s_err);
                }  //deleted rows
                // Updating rows
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    // DateTime.Now is read once and passed in, so every row updated by one Save
                    // gets the same timestamp.
                    s_err = oRelTables.Save_t161tilstander_verdi_update(ref ds_object, DateTime.Now);
                    if (s_err != "OK")
                        throw new cDBException(s_err);
                }  // modified rows
                // Inserting rows 
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    // Inserting takes three steps. cRelTables prepares the added rows, the insert
                    // command is set, and then the result of InsertIntoTable on the table decides
                    // whether Save stops.
                    s_err = oRelTables.Save_t161tilstander_verdi_insert(ref ds_object, "", DateTime.Now);
                    oRelTables.Set_t161tilstander_verdi_InsertCommand();
                    s_err = activeconn.InsertIntoTable(ref dtObject);
                    if (s_err != "OK")
                        throw new cDBException(s_err);
                } //added rows
            } //load objectvar
            catch (cDBException e)
            {
                s_err = e.JTMessage;
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
                s_err = e.Message;
            }
            finally
            {
                //gjennomfoerte SQL-kall
            }
            return s_err;
        }  //save

        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            try
            {                   //try;new object      
            }
            catch (cDBException)
            {
            }
            catch (Exception)
            {
            }
        }

        public cConditionReading(cDBConn conn)
        {
            activeconn = conn;
            i_objectlevel = 1;
            GetObjectConfig("TR", 1);
            CreateDataSet();
        }  //cConditionReading (cDBConn conn)

        /// <summary>
        /// Calls CreateDataSet only when the base type holds no DataSet yet, then reads at once.
        /// GetObjectConfig is not called on this path.
        /// </summary>
        public cConditionReading(cDBConn conn, string s_cond, string s_verdinr)
        {
            activeconn = conn;
            if (ds_object == null)
                CreateDataSet();            
            GetReading(s_cond, s_verdinr);
        }  //cConditionReading (cDBConn conn, string s_cond, string s_verdinr)

        public void CreateAction()
        {


        }//CreateAction()

        /// <summary>
        /// Returns true when at least one stored reading carries this mobile id. An empty id
        /// returns false without a query. Any failure also returns false, and database errors are
        /// shown first.
        /// </summary>
        public static bool CheckMobileId(cDBConn conn, string s_mobile_id)
        {
            string s_err = "OK";
            bool CheckMobileId = false;
            try
            {
                if (s_mobile_id.Length > 0)
                {
                    DataSet ds = new DataSet();
                    // select 1 fetches no column data, because only the number of rows matters.
                    s_err = conn.GetDataSet(ref ds, "t161tilstander_verdi", 
                        "select 1 from t161tilstander_verdi where mobile_id = '" + s_mobile_id.Replace("'", "''") + "'");
                    if (s_err != "OK")
                        throw new cDBException(s_err);
                    if (ds.Tables[0].Rows.Count > 0)
                        CheckMobileId = true;
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception)
            {

            }
            return CheckMobileId;
        }
    
    }//cConditionReading
}
