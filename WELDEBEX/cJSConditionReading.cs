/*
 * Reads and saves condition readings held in t246js_tilstander, each keyed by a condition object
 * and a js_objectid. CreateDataSet builds the table schema and the cRelTables helper, which
 * supplies the select text and the save commands, so it must run before GetReading or Save. Save
 * writes the DataSet's pending deletes, updates and inserts back in that order.
 */
using System;
using System.Data;
using System.Windows.Forms;

using JTLib;
using JTUserMessage;
using JTDBConn;

namespace WELDEBEX
{
	public class cJSConditionReading : cObject
	{
        /// <summary>
        /// If anything fails while building, ds_object is left null instead of holding a partial
        /// DataSet.
        /// </summary>
        protected override void CreateDataSet()
        {
            try
            {
                if (ds_object == null)
                    ds_object = new DataSet(); 
                oRelTables = new WELDEBEX.cRelTables(activeconn);
                oRelTables.t246js_tilstander_DataSet(ref ds_object, "t246js_tilstander");
            }
            catch (Exception)
            {
                ds_object = null;
            }   //CreateDataSet
        }

        public string GetReading(string s_nodecode, string s_jscode)
        {
            string s_err = "OK";
            try
            {				//try; get object data

                sobjectid = s_nodecode;
                ObjectTableName = "t246js_tilstander";
                // The appended text begins with 'and', so Select_t246js_tilstander_equip must
                // already end inside a where clause. Both codes have their quotes doubled, so AB'C
                // is sent as AB''C.
                s_err = activeconn.GetDataSet(ref ds_object,
                    "t246js_tilstander", oRelTables.Select_t246js_tilstander_equip
                    + " and tv.tilst_objectid = '" + s_nodecode.Replace("'", "''") + "' and tv.js_objectid = '" + s_jscode.Replace("'", "''") + "'");
                if (s_err != "OK")
                    throw new cDBException(s_err);
            }
            catch (cDBException e)
            {
                // A database error is shown and its text returned. Other exceptions go to the
                // general handler.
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
        /// Each kind of change is written only when the DataSet holds changes of that kind. The
        /// first non-OK step stops the rest, and its message is returned.
        /// </summary>
        public override string Save()
        {
            string s_err = "OK";
            string[] arrParam = new string[5] { ".", ".", ".", ".", "." };
            try
            {				//try; save functions

                DataTable dtObject = ds_object.Tables["t246js_tilstander"];

                // Deleting rows    
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    s_err = oRelTables.Save_t246js_tilstander_delete(ref ds_object);
                    if (s_err != "OK")
                        throw new cDBException(s_err);
                }  //deleted rows
                // Updating rows
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    // Unlike the t161 readings, updates here pass no timestamp to cRelTables.
                    s_err = oRelTables.Save_t246js_tilstander_update(ref ds_object);
                    if (s_err != "OK")
                        throw new cDBException(s_err);
                }  // modified rows
                // Inserting rows 
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    // The added rows are prepared and the insert command is set before
                    // InsertIntoTable writes the table. That last result decides whether Save
                    // stops.
                    s_err = oRelTables.Save_t246js_tilstander_insert(ref ds_object, "");
                    oRelTables.Set_t246js_tilstander_InsertCommand();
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
                // Other exceptions go to the general handler, and their message becomes the
                // result.
                s_err = e.Message;
                cUserMessage.ExceptionHandling(e);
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

        public cJSConditionReading(cDBConn conn)
        {
            activeconn = conn;
            i_objectlevel = 1;
            GetObjectConfig("TRJS", 1);
            CreateDataSet();
        }  //cJSConditionReading (cDBConn conn)

        /// <summary>
        /// Calls CreateDataSet only when the base type holds no DataSet yet, then reads the rows
        /// for s_cond and s_js at once. GetObjectConfig is not called on this path.
        /// </summary>
        public cJSConditionReading(cDBConn conn, string s_cond, string s_js)
        {
            activeconn = conn;
            if (ds_object == null)
                CreateDataSet();            
            GetReading(s_cond, s_js);
        }  //cJSConditionReading (cDBConn conn, string s_cond, string s_js)

        public void CreateAction()
        {


        }//CreateAction()
    
    }//cJSConditionReading
}
