/*
 * Reads and writes condition readings in t161tilstander_verdi, where a condition object id and a
 * value number pick the rows. CreateDataSet sets up the table in the inherited ds_object through
 * cRelTables. GetReading or GetNodeData then loads the matching rows, and Save sends pending
 * deletions, modifications and additions back in that order. CheckMobileId is a separate static
 * lookup that reports whether any reading already carries a given mobile id.
 */
using System;
using System.Data;
using System.Globalization;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
    public class cConditionReading : cObject
    {
        protected override void CreateDataSet()
        {
            try
            {
                if (this.ds_object == null)
                    this.ds_object = new DataSet();
                this.oRelTables = new cRelTables(this.activeconn);
                this.oRelTables.t161tilstander_verdi_DataSet(ref this.ds_object, "t161tilstander_verdi");
            }
            catch (Exception e)
            {
                string s = e.ToString();
                this.ds_object = (DataSet)null;
            }
        }

        public override bool GetNodeData(cNodeType jtnode)
        {
            if (jtnode == null)
                return false;
            // Both codes must be non-empty. The parent node code serves as the condition object id
            // and the node's own code as the value number.
            if (jtnode.ParentNodeCode != null && jtnode.ParentNodeCode.Length > 0 && (jtnode.NodeCode != null && jtnode.NodeCode.Length > 0))
                this.GetReading(jtnode.ParentNodeCode, jtnode.NodeCode);
            // The result follows ObjectFound even when no query ran because a code was missing.
            if (this.ObjectFound)
                return true;
            return false;
        }

        public string GetReading(string s_nodecode, string s_verdinr)
        {
            string s_err = "OK";
            try
            {
                this.sobjectid = s_nodecode;
                this.ObjectTableName = "t161tilstander_verdi";
                // A non-numeric id throws inside NumericLiteral and is handled by the general
                // catch, so the query on tv.tilst_objectid and tv.verdinr is not sent.
                s_err = this.activeconn.GetDataSet(this.ds_object, "t161tilstander_verdi", this.oRelTables.Select_t161tilstander_verdi_equip + " where tv.tilst_objectid = " + NumericLiteral(s_nodecode) + " and tv.verdinr = " + NumericLiteral(s_verdinr));
                if (s_err != "OK")
                    throw new DatabaseException(s_err);
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            return s_err;
        }

        private static string NumericLiteral(string s_value)
        {
            return decimal.Parse(s_value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        public override string Save()
        {
            string s_err = "OK";
            string[] arrParam = new string[5] { ".", ".", ".", ".", "." };
            try
            {
                DataTable dtObject = this.ds_object.Tables["t161tilstander_verdi"];
                // Deleted rows go first, then modified, then added. Any step whose call does not
                // return "OK" throws a DatabaseException, which skips the remaining steps.
                if (this.ds_object.HasChanges(DataRowState.Deleted))
                {
                    s_err = this.oRelTables.Save_t161tilstander_verdi_delete(ref this.ds_object);
                    if (s_err != "OK")
                        throw new DatabaseException(s_err);
                }
                if (this.ds_object.HasChanges(DataRowState.Modified))
                {
                    s_err = this.oRelTables.Save_t161tilstander_verdi_update(ref this.ds_object, DateTime.Now);
                    if (s_err != "OK")
                        throw new DatabaseException(s_err);
                }
                if (this.ds_object.HasChanges(DataRowState.Added))
                {
                    s_err = this.oRelTables.Save_t161tilstander_verdi_insert(ref this.ds_object, "", DateTime.Now);
                    // The insert command is set on cRelTables before InsertIntoTable writes the
                    // added rows of dtObject. The status checked is the one InsertIntoTable
                    // returns.
                    this.oRelTables.Set_t161tilstander_verdi_InsertCommand();
                    s_err = this.activeconn.InsertIntoTable(dtObject);
                    if (s_err != "OK")
                        throw new DatabaseException(s_err);
                }
            }
            catch (DatabaseException ex)
            {
                // Database errors are returned as text without being shown. Other exceptions are
                // reported through cUserMessage and also returned.
                s_err = ex.DatabaseMessage;
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
                s_err = e.Message;
            }
            return s_err;
        }

        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
        }

        public cConditionReading(DatabaseHandler conn)
        {
            this.activeconn = conn;
            this.i_objectlevel = 1;
            this.GetObjectConfig("TR", 1);
            this.CreateDataSet();
        }

        /// <summary>
        /// Skips GetObjectConfig and loads the reading at once; the returned status is discarded.
        /// </summary>
        public cConditionReading(DatabaseHandler conn, string s_cond, string s_verdinr)
        {
            this.activeconn = conn;
            if (this.ds_object == null)
                this.CreateDataSet();
            this.GetReading(s_cond, s_verdinr);
        }

        public void CreateAction()
        {
        }

        public static bool CheckMobileId(DatabaseHandler conn, string s_mobile_id)
        {
            string s_err = "OK";
            bool b_exists = false;
            try
            {
                // An empty id returns false without a query. A null id throws here, lands in the
                // general catch and also yields false.
                if (s_mobile_id.Length > 0)
                {
                    DataSet ds = new DataSet();
                    // Single quotes are doubled for the SQL string literal, so ab'c is sent as
                    // 'ab''c'.
                    s_err = conn.GetDataSet(ds, "t161tilstander_verdi", "select 1 from t161tilstander_verdi where mobile_id = '" + s_mobile_id.Replace("'", "''") + "'");
                    if (s_err != "OK")
                        throw new DatabaseException(s_err);
                    // Any returned row means the id is already in use. A query error is shown and
                    // the method returns false.
                    if (ds.Tables[0].Rows.Count > 0)
                        b_exists = true;
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception e)
            {
                string s = e.ToString();
            }
            return b_exists;
        }
    }
}
