/*
 * Reads and writes rows of t52tekst_arkiv. Each row is keyed by the pair tekst_k and type and
 * holds a heading in six languages plus a format code. A constructor builds the single-table
 * DataSet and may load every row for one tekst_k. Save then sends modified, added and deleted rows
 * to the database, checking the "arkiv" privileges before each pass. The connection commands are
 * set up just before each table call, since the shared DatabaseHandler uses the command set last.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
    public class cTextArchive : cObject
    {
        #region "variables and constants"

        /// <summary>
        /// Column order matches the DataSet columns built in TextArchiveDataSet and the insert
        /// statement.
        /// </summary>
        const string s_textarchivefieldlist = "tekst_k, type, overskrift_no, overskrift_en, overskrift_se, overskrift_de, overskrift_es, overskrift_fr, tekst_format";

        #endregion

        #region "Static variables and constants"

        static public string TextArchiveFields
        {
            get
            {
                return s_textarchivefieldlist;
            }
        }

        /// <summary>
        /// Full select with no WHERE clause; callers append their own condition.
        /// </summary>
        static public string TextArchiveSelect
        {
            get
            {
                return "select " + TextArchiveFields + " from t52tekst_arkiv";
            }
        }

        #endregion

        /// <summary>
        /// The key is made of two columns, so both tekst_k and type are bound, in placeholder
        /// order. Exceptions are swallowed.
        /// </summary>
        private void SetTextArchive_DeleteCommand()
        {
            try
            {
                string s_sql = "Delete from t52tekst_arkiv where tekst_k = ? and type = ?";

                activeconn.NewDeleteCommand(s_sql);
                activeconn.NewParameter("Delete", "tekst_k", "varchar2", 30);
                activeconn.NewParameter("Delete", "type", "varchar2", 1);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Nine parameters in the same order as the columns and placeholders; tekst_k allows 30
        /// characters and type allows 1.
        /// </summary>
        private void SetTextArchive_InsertCommand()
        {
            try
            {
                string s_sql = "insert into t52tekst_arkiv (tekst_k, type, overskrift_no, overskrift_en, overskrift_se, overskrift_de, overskrift_es, overskrift_fr, tekst_format) values (?, ?, ?, ?, ?, ?, ?, ?, ?)";

                activeconn.NewInsertCommand(s_sql);
                activeconn.NewParameter("Insert", "tekst_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "type", "varchar2", 1);
                activeconn.NewParameter("Insert", "overskrift_no", "varchar2", 255);
                activeconn.NewParameter("Insert", "overskrift_en", "varchar2", 255);
                activeconn.NewParameter("Insert", "overskrift_se", "varchar2", 255);
                activeconn.NewParameter("Insert", "overskrift_de", "varchar2", 255);
                activeconn.NewParameter("Insert", "overskrift_es", "varchar2", 255);
                activeconn.NewParameter("Insert", "overskrift_fr", "varchar2", 255);
                activeconn.NewParameter("Insert", "tekst_format", "varchar2", 10);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// tekst_k and type appear twice. Their new values go into SET, and their original values
        /// (NewParameterOld) go into the WHERE clause. A row whose key or type was edited is
        /// therefore found under its stored key. 11 parameters in total.
        /// </summary>
        private void SetTextArchive_UpdateCommand()
        {
            try
            {
                string s_sql = "Update t52tekst_arkiv set tekst_k = ?, type = ?, overskrift_no = ?, overskrift_en = ?, overskrift_se = ?, overskrift_de = ?, overskrift_es = ?, overskrift_fr = ?, tekst_format = ? where tekst_k = ? and type = ?";

                activeconn.NewUpdateCommand(s_sql);
                activeconn.NewParameterNew("Update", "tekst_k", "varchar2", 30);
                activeconn.NewParameterNew("Update", "type", "varchar2", 1);
                activeconn.NewParameter("Update", "overskrift_no", "varchar2", 255);
                activeconn.NewParameter("Update", "overskrift_en", "varchar2", 255);
                activeconn.NewParameter("Update", "overskrift_se", "varchar2", 255);
                activeconn.NewParameter("Update", "overskrift_de", "varchar2", 255);
                activeconn.NewParameter("Update", "overskrift_es", "varchar2", 255);
                activeconn.NewParameter("Update", "overskrift_fr", "varchar2", 255);
                activeconn.NewParameter("Update", "tekst_format", "varchar2", 10);
                activeconn.NewParameterOld("Update", "tekst_k", "varchar2", 30);
                activeconn.NewParameterOld("Update", "type", "varchar2", 1);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns a new DataSet with one t52tekst_arkiv table of nine String columns, or null if
        /// building it fails. Callers must handle null.
        /// </summary>
        public DataSet TextArchiveDataSet()
        {
            DataSet ds;

            try
            {
                ds = new DataSet();

                DataTable dt = new DataTable("t52tekst_arkiv");
                dt.Columns.Add(new DataColumn("tekst_k", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("type", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("overskrift_no", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("overskrift_en", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("overskrift_se", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("overskrift_de", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("overskrift_es", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("overskrift_fr", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("tekst_format", System.Type.GetType("System.String")));
                
                ds.Tables.Add(dt);
            }
            catch (Exception)
            {
                ds = null;
            }

            return ds;
        }

        #region "private and protected procedures"

        // **************************************************************
        //  This procedure creates a dataset for the cTextArchive object
        // **************************************************************
        protected override void CreateDataSet()
        {
            try
            {
                // ds_object is replaced with a fresh, empty DataSet, so any rows loaded earlier
                // are dropped.
                ds_object = TextArchiveDataSet();
            }
            catch (Exception)
            {
                ds_object = null;
            }
        }

        #endregion

        #region "public procedures"
        // **************************************************************
        //  This procedure prepares the recieved dataset for new data
        // **************************************************************
        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            try
            {
                // The new row has an empty key and type until the caller fills them in. The
                // parent, category and node arguments are not used. Only DatabaseException is
                // caught.
                DataRow dr_ds = this.ds_object.Tables["t52tekst_arkiv"].NewRow();

                this.ds_object.Tables["t52tekst_arkiv"].Rows.Add(dr_ds);
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
        }

        /// <summary>
        /// Three passes: modified, added, deleted. The first two need update privilege on "arkiv"
        /// and the last needs delete privilege. A missing privilege throws with the NOTPRIV user
        /// message. A pass that has already been written is not undone when a later pass fails.
        /// Returns "OK" or the first error text.
        /// </summary>
        public override string Save()
        {
            string s_Return = "OK";

            try
            {
                DataTable dt = ds_object.Tables["t52tekst_arkiv"];
                DataRow dt_row;

                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    if (!cStartData.CheckUpdatePriv("arkiv"))
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        dt_row = dt.Rows[i];
                        if (dt_row.RowState == DataRowState.Modified)
                        {
                            dt_row.EndEdit();                            
                        }
                    }
                    SetTextArchive_UpdateCommand();
                    s_Return = activeconn.UpdateTable(dt);
                    if (s_Return != "OK")
                    {
                        throw new DatabaseException(s_Return);
                    }
                }

                if (ds_object.HasChanges(DataRowState.Added))
                {
                    if (!cStartData.CheckUpdatePriv("arkiv"))
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        dt_row = dt.Rows[i];
                        if (dt_row.RowState == DataRowState.Added)
                        {
                            dt_row.EndEdit();                            
                        }
                    }
                    SetTextArchive_InsertCommand();
                    s_Return = activeconn.InsertIntoTable(dt);
                    if (s_Return != "OK")
                    {
                        throw new DatabaseException(s_Return);
                    }
                }

                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    if (!cStartData.CheckDeletePriv("arkiv"))
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                    SetTextArchive_DeleteCommand();
                    s_Return = activeconn.DeleteFromTable(dt);
                    if (s_Return != "OK")
                    {
                        throw new DatabaseException(s_Return);
                    }
                }
            }
            catch (DatabaseException dbe)
            {
                s_Return = dbe.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_Return = e.Message;
            }

            return s_Return;
        }


        /// <summary>
        /// Records s_nodecode as sobjectid and loads every row with that tekst_k, one per type.
        /// Errors are only shown to the user, so the caller cannot detect a failed load.
        /// </summary>
        public override void GetData(string s_nodecode)
        {
            string s_return = "OK";

            try
            {
                this.sobjectid = s_nodecode;

                s_return = activeconn.GetDataSet(ds_object, "t52tekst_arkiv", 
                        "select " + TextArchiveFields + " from t52tekst_arkiv" + 
                        " where tekst_k = " + TextKeyLiteral(s_nodecode));
                if (s_return != "OK")
                {
                    throw new DatabaseException(s_return);
                }
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }

        }

        /// <summary>
        /// Turns a key into an SQL literal. A number is quoted as given, so "0042" stays
        /// '0042'. Other text is quoted once. A value already in quotes is unwrapped first, so
        /// "'ab'" and "ab" both give 'ab'. Null becomes ''.
        /// </summary>
        private static string TextKeyLiteral(string s_value)
        {
            // Surrounding spaces are dropped, so " ab " gives 'ab'.
            string s = (s_value ?? "").Trim();
            // The length check keeps a lone "'" from being treated as a wrapped value. It is
            // escaped instead and becomes a literal holding one quote.
            if (s.Length >= 2 && s.StartsWith("'") && s.EndsWith("'"))
            {
                // Doubled quotes inside a wrapped value are undone, then escaped again below. For
                // example, "'d''x'" gives the inner text d'x and then 'd''x'.
                s = s.Substring(1, s.Length - 2).Replace("''", "'");
            }
            return "'" + s.Replace("'", "''") + "'";
        }

        /// <summary>
        /// Marks every row of every table deleted. Select() returns a snapshot of the current rows,
        /// so Delete removing Added rows from the collection does not disturb the loop, and rows
        /// already deleted are skipped. Errors are only shown to the user, and the method returns
        /// "OK".
        /// </summary>
        public override string DeleteData()
        {
            string s_return = "OK";

            try
            {
                foreach (DataTable dtTemp in ds_object.Tables)
                {
                    foreach (DataRow drTemp in dtTemp.Select())
                    {
                        drTemp.Delete();
                    }
                }
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }

            return s_return;
        }

        /// <summary>
        /// Builds an empty object: connection, category "TA", level 1, object config, then the
        /// DataSet. No data is loaded.
        /// </summary>
        public cTextArchive(DatabaseHandler conn)
        {
            activeconn = conn;
            sobjcategory = "TA";
            this.i_objectlevel = 1;
            this.GetObjectConfig("TA", 1);
            this.CreateDataSet();
        }
  
        /// <summary>
        /// Same as the three-argument constructor with b_updts set to false.
        /// </summary>
        public cTextArchive(DatabaseHandler conn, string s_objectid)
            : this(conn, s_objectid, false)
        { 
        }

        /// <summary>
        /// Builds the DataSet, reads the config, then loads the given tekst_k. An exception with
        /// the message "NotValidEvent" disposes the object without telling the user; any other
        /// exception is shown first and then the object is disposed.
        /// </summary>
        public cTextArchive(DatabaseHandler conn, string s_objectid, bool b_updts)
        {
            try
            {
                sobjcategory = "TA";
                this.i_objectlevel = 1;
                activeconn = conn;
                CreateDataSet();
                GetObjectConfig(sobjcategory, i_objectlevel);
                GetData(s_objectid);
            }
            catch (Exception ep)
            {
                if (ep.Message == "NotValidEvent")
                {
                    Dispose();
                }
                else
                {
                    cUserMessage.ShowMessage(ep.Message);
                    Dispose();
                }
            }

        }

        #endregion

        public static string AdvancedSearch(DatabaseHandler conn, ref System.Data.DataSet ds, ArrayList qry_list, string s_type)
        {
            string s_return = "OK";

            return s_return;
        }

        public static string SimpleSearch(DatabaseHandler conn, ref System.Data.DataSet ds, string s_value, cUserQuery usr_qry, string s_type)
        {
            string s_return = "OK";

            return s_return;
        }
    }
}
