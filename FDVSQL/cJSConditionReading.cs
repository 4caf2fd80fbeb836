/*
 * Reads and writes rows of t246js_tilstander that link a condition object to a js object.
 * CreateDataSet prepares the table in the inherited ds_object, GetReading fills it for one pair of
 * ids, and Save writes pending deletions, modifications and additions in that order. Unlike the
 * t161tilstander_verdi calls in cConditionReading, the update and insert here take no timestamp.
 */
using System;
using System.Data;
using System.Globalization;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;

namespace FDVSQL
{
    public class cJSConditionReading : cObject
    {
        protected override void CreateDataSet()
        {
            try
            {
                if (this.ds_object == null)
                    this.ds_object = new DataSet();
                this.oRelTables = new cRelTables(this.activeconn);
                this.oRelTables.t246js_tilstander_DataSet(ref this.ds_object, "t246js_tilstander");
            }
            catch (Exception e)
            {
                string s = e.ToString();
                // On failure ds_object is left null and the exception text is discarded.
                this.ds_object = (DataSet)null;
            }
        }

        public string GetReading(string s_nodecode, string s_jscode)
        {
            string s_err = "OK";
            try
            {
                this.sobjectid = s_nodecode;
                this.ObjectTableName = "t246js_tilstander";
                // Filters on tv.tilst_objectid and tv.js_objectid. NumericLiteral normalises both
                // ids, so " 7" becomes "7", and a non-numeric id throws before the query.
                s_err = this.activeconn.GetDataSet(this.ds_object, "t246js_tilstander", this.oRelTables.Select_t246js_tilstander_equip + " where tv.tilst_objectid = " + NumericLiteral(s_nodecode) + " and tv.js_objectid = " + NumericLiteral(s_jscode));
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
            // Accepts only surrounding whitespace, a leading sign and a decimal point under the
            // invariant culture, and the reformatted decimal contains nothing else.
            return decimal.Parse(s_value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        public override string Save()
        {
            string s_err = "OK";
            string[] arrParam = new string[5] { ".", ".", ".", ".", "." };
            try
            {
                DataTable dtObject = this.ds_object.Tables["t246js_tilstander"];
                // Each stage throws a DatabaseException on a status other than "OK", so later
                // stages are skipped.
                if (this.ds_object.HasChanges(DataRowState.Deleted))
                {
                    s_err = this.oRelTables.Save_t246js_tilstander_delete(ref this.ds_object);
                    if (s_err != "OK")
                        throw new DatabaseException(s_err);
                }
                if (this.ds_object.HasChanges(DataRowState.Modified))
                {
                    s_err = this.oRelTables.Save_t246js_tilstander_update(ref this.ds_object);
                    if (s_err != "OK")
                        throw new DatabaseException(s_err);
                }
                if (this.ds_object.HasChanges(DataRowState.Added))
                {
                    s_err = this.oRelTables.Save_t246js_tilstander_insert(ref this.ds_object, "");
                    // The insert command must be set before InsertIntoTable sends the added rows
                    // of dtObject. Only that call's status decides success.
                    this.oRelTables.Set_t246js_tilstander_InsertCommand();
                    s_err = this.activeconn.InsertIntoTable(dtObject);
                    if (s_err != "OK")
                        throw new DatabaseException(s_err);
                }
            }
            catch (DatabaseException ex)
            {
                // Database errors are returned as text only. Other exceptions are also passed to
                // cUserMessage.ExceptionHandling.
                s_err = ex.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_err = e.Message;
                cUserMessage.ExceptionHandling(e);
            }
            return s_err;
        }

        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
        }

        public cJSConditionReading(DatabaseHandler conn)
        {
            this.activeconn = conn;
            this.i_objectlevel = 1;
            // Loads the object config for code "TRJS" at level 1 before building the data set.
            this.GetObjectConfig("TRJS", 1);
            this.CreateDataSet();
        }

        /// <summary>
        /// Skips the object config and loads the reading for s_cond and s_js immediately,
        /// discarding the returned status.
        /// </summary>
        public cJSConditionReading(DatabaseHandler conn, string s_cond, string s_js)
        {
            this.activeconn = conn;
            if (this.ds_object == null)
                this.CreateDataSet();
            this.GetReading(s_cond, s_js);
        }

        public void CreateAction()
        {
        }
    }
}
