/*
 * Loads the rows of t260vedlkonsepter for one object id and one parameter number into the data set
 * inherited from cObject. CreateDataSet builds the table through cRelTables and must run before
 * GetReading fills it. Save writes nothing back.
 */
using System;
using System.Globalization;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;

namespace FDVSQL
{
    public class cConceptText : cObject
    {
        protected override void CreateDataSet()
        {
            try
            {
                if (this.ds_object == null)
                    this.ds_object = new System.Data.DataSet();
                this.oRelTables = new cRelTables(this.activeconn);
                this.oRelTables.t260vedlkonsepter_DataSet(ref this.ds_object, "t260vedlkonsepter");
            }
            catch (Exception e)
            {
                // The exception text stays in a local, so a failure shows only as a null
                // ds_object.
                string s = e.ToString();
                this.ds_object = null;
            }
        }

        public string GetReading(string s_nodecode, string s_verdinr)
        {
            string s_err = "OK";
            try
            {
                this.sobjectid = s_nodecode;
                this.ObjectTableName = "t260vedlkonsepter";
                // Both ids pass through NumericLiteral before they are joined into the where
                // clause. A non-numeric id throws before any query runs, and the general catch
                // returns its message.
                s_err = this.activeconn.GetDataSet(this.ds_object, "t260vedlkonsepter", this.oRelTables.Select_t260vedlkonsepter + " where objectid = " + NumericLiteral(s_nodecode) + " and paramnr = " + NumericLiteral(s_verdinr));
                if (s_err != "OK")
                    throw new DatabaseException(s_err);
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception e)
            {
                s_err = e.Message;
                cUserMessage.ExceptionHandling(e);
            }
            return s_err;
        }

        private static string NumericLiteral(string s_value)
        {
            // Parses with the invariant culture, allowing surrounding spaces, a leading sign and a
            // decimal point. For example, " 12 " gives "12" and "-3.50" stays "-3.50". Group
            // separators such as "1,000", letters and null all throw.
            return decimal.Parse(s_value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        public override string Save()
        {
            // Returns "OK" without touching the database, so edits to ds_object are not persisted
            // through this class.
            return "OK";
        }

        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
        }

        public cConceptText(DatabaseHandler conn)
        {
            this.activeconn = conn;
            this.i_objectlevel = 1;
            this.GetObjectConfig("CONC", 1);
            this.CreateDataSet();
        }

        /// <summary>
        /// Skips GetObjectConfig and loads the reading at once; the returned status is discarded.
        /// </summary>
        public cConceptText(DatabaseHandler conn, string s_cond, string s_verdinr)
        {
            this.activeconn = conn;
            if (this.ds_object == null)
                this.CreateDataSet();
            this.GetReading(s_cond, s_verdinr);
        }

        public void CreateAction()
        {
        }
    }
}
