/*
 * Moves the rows of the rcm_vedltilt, rcm_revisjoner, t233analysekategori and analysehistorikk
 * tables between DataTables in a DataSet and the database, builds the analysis DataSet, and reads
 * fields of the analysis row. For most tables, a *_DataSet method adds the in-memory schema and
 * InsertNewRow_* appends a row tied to an analysis id. The Save_* methods set a parameterised
 * command on the shared activeconn handler just before handing the whole table to InsertIntoTable,
 * UpdateTable or DeleteFromTable. The save and insert methods report results as strings, "OK" on
 * success and otherwise an error message, instead of letting exceptions out.
 */
#region Using directives

using System;
using CommonLibraries.DatabaseManager;
using System.Data;
using System.Windows.Forms;
using FDVLib;
using FDVSQL;

#endregion

namespace FDVSQL
{
    /// <summary>
    /// ODBC Query definition within class
    /// </summary>
    public partial class cAnalysis:cObject
    {
        #region rcm_vedltilt

        #region Set_rcm_vedltilt
        /// <summary>
        /// Registers the update statement and its parameters on activeconn. The ? markers are
        /// positional, so the thirteen parameters are added in exactly the order they appear in the
        /// SQL: first the eleven set columns, then the two where keys. Any exception here is caught
        /// and discarded, and the method returns nothing.
        /// </summary>
        public void Set_rcm_vedltilt_UpdateCommand()
        {

            try
            {
                string sql_UpdateCommand = "Update rcm_vedltilt set analyse_id = ?, vedltilt_id = ?, vedltype = ?, " +
                    "interv = ?, interv_enh = ?, valgtype = ?, nedetid = ?, nedetid_enh = ?, avd = ?, " +
                    "omstendighet = ?, kommentar = ? where analyse_id = ? and vedltilt_id = ?";

                activeconn.NewUpdateCommand(sql_UpdateCommand);
                // The key columns appear twice in the statement. NewParameterNew binds them here
                // in the set list, and NewParameterOld binds them again at the end for the where
                // clause.
                activeconn.NewParameterNew("Update", "analyse_id", "int", 0);
                activeconn.NewParameterNew("Update", "vedltilt_id", "int", 0);
                activeconn.NewParameter ("Update", "vedltype", "varchar2", 10);
                activeconn.NewParameter("Update", "interv", "double", 0);
                activeconn.NewParameter("Update", "interv_enh", "varchar2", 3);

                activeconn.NewParameter ("Update", "valgtype", "varchar2", 1);
                activeconn.NewParameter ("Update", "nedetid", "double", 0);
                activeconn.NewParameter ("Update", "nedetid_enh", "varchar2", 3);
                activeconn.NewParameter ("Update", "avd", "varchar2", 10);
                activeconn.NewParameter ("Update", "omstendighet", "varchar2", 10);                
                
                activeconn.NewParameter("Update", "kommentar", "varchar2", 4000);

                // These two fill the where clause's markers. If they were registered before the
                // set parameters, every value would shift onto the wrong column.
                activeconn.NewParameterOld("Update", "analyse_id", "int", 0);
                activeconn.NewParameterOld("Update", "vedltilt_id", "int", 0);
                

            }

            catch (Exception)
            {
            }



        }
        #endregion
        #region Save_rcm_vedltilt

        /// <summary>
        /// Adds an empty table named s_tablename whose eleven columns match the update statement's
        /// set list. The ids are Int32, and interv and nedetid are double. No primary key or
        /// constraint is defined. DataSet.Tables.Add throws if a table of that name already exists,
        /// and the other methods here look the table up only as "rcm_vedltilt".
        /// </summary>
        public void rcm_vedltilt_DataSet(ref DataSet ds_object, string s_tablename)
        {
            DataTable newTable = new DataTable(s_tablename);
            newTable.Columns.Add(new DataColumn("analyse_id", typeof( System.Int32 )));
            newTable.Columns.Add(new DataColumn("vedltilt_id", typeof(System.Int32 )));
            newTable.Columns.Add(new DataColumn("vedltype", typeof(string)));
            newTable.Columns.Add(new DataColumn("interv", typeof(double)));
            newTable.Columns.Add(new DataColumn("interv_enh", typeof(string)));

            newTable.Columns.Add(new DataColumn("valgtype", typeof(string)));
            newTable.Columns.Add(new DataColumn("nedetid", typeof(double)));
            newTable.Columns.Add(new DataColumn("nedetid_enh", typeof(string)));
            newTable.Columns.Add(new DataColumn("avd", typeof(string)));
            newTable.Columns.Add(new DataColumn("omstendighet", typeof(string)));
            
            newTable.Columns.Add(new DataColumn("kommentar", typeof(string)));
            
            ds_object.Tables.Add(newTable);
        }
        /// <summary>
        /// Appends one row in the Added state with only analyse_id filled, and creates the table
        /// first if the DataSet lacks it. vedltilt_id and the other columns stay DBNull until they
        /// are edited or until Save_rcm_vedltilt_insert numbers the row. Returns "OK" or the caught
        /// exception's message.
        /// </summary>
        public string InsertNewRow_rcm_vedltilt(ref DataSet ds, string s_analyse)
        {
            string s_FMeld = "OK";

            try
            {
                // Looking up a missing table by name gives null rather than throwing, which is
                // what lets this check create the table on demand.
                if (ds.Tables["rcm_vedltilt"] == null)
                {
                    rcm_vedltilt_DataSet(ref ds, "rcm_vedltilt");
                }

                // NewRow only builds a row with the table's schema; the row joins the table, in
                // the Added state, at Rows.Add.
                DataRow newRow = ds.Tables["rcm_vedltilt"].NewRow();
                // s_analyse is a string going into an Int32 column, so the DataRow converts it:
                // "12" is stored as 12. A non-numeric value throws, and its message becomes the
                // return value.
                newRow["analyse_id"] = s_analyse;  
                ds.Tables["rcm_vedltilt"].Rows.Add(newRow);
            }
            catch (DatabaseException DSqle)
            {
                s_FMeld = DSqle.DatabaseMessage;
            }
            catch (Exception GenEx)
            {
                s_FMeld = GenEx.Message;
            }

            return s_FMeld;
        }
        /// <summary>
        /// Gives each added row its missing keys, then inserts the table through activeconn. New
        /// vedltilt_id values continue from the highest one already stored in the database for this
        /// analysis, not from the rows held in memory. Returns "OK", the message of a failing
        /// insert, or the message of any other exception.
        /// </summary>
        public string Save_rcm_vedltilt_insert(ref DataSet ds_object, string s_analyse)
        {
            string s_FMeld = "OK";

            try
            {
                DataTable objectTable = ds_object.Tables["rcm_vedltilt"];

                // A DataSet without the table counts as nothing to save, and "OK" is returned.
                if (objectTable != null)
                {
                     int iAnalyse = 0;
                     // A non-numeric s_analyse leaves iAnalyse at 0, so the max query then looks
                     // at analyse_id 0 while the rows still receive the original string. The id is
                     // formatted from an int before it is put into the query text.
                     int.TryParse(s_analyse, out iAnalyse);
                     string cmdtxt = "select max(vedltilt_id) from rcm_vedltilt where analyse_id=" + iAnalyse.ToString();
                     int iOBJID=0;
                     // Fills iOBJID with the stored maximum. The status string returned here is
                     // replaced by the insert result further down. If the lookup leaves iOBJID at
                     // 0, numbering starts at 1.
                     s_FMeld = activeconn.GetInteger(cmdtxt, ref iOBJID);

                     int i = 0;

                     // Only Added rows are touched; rows loaded from the database or edited there
                     // keep their values.
                     for (i = 0; i < objectTable.Rows.Count; i++)
                     {
                         DataRow row = objectTable.Rows[i];
                         if (row.RowState == DataRowState.Added)
                         {
                             // DBNull.ToString() gives an empty string, so the length test is how
                             // an unset column is recognised. A row that already has an analyse_id
                             // keeps it.
                             if (row["analyse_id"].ToString().Length == 0)
                             {
                                 row["analyse_id"] = s_analyse;
                             }
                             // Example: the database maximum is 7 and two added rows lack
                             // vedltilt_id, so they get 8 and 9 in table order. With no stored
                             // rows the maximum comes back as 0 and the first row gets 1. The two
                             // branches below give the same result as adding one. Rows added with
                             // their own vedltilt_id keep it and do not move the counter.
                             if (row["vedltilt_id"].ToString().Length == 0)
                             {
                                 if (iOBJID == 0)
                                 {
                                     iOBJID = 1;
                                 }
                                 else
                                 {
                                     iOBJID += 1;
                                 }

                                 row["vedltilt_id"] = iOBJID;
                             }

                             // Closes any edit still open on the row, so the values written above
                             // count as current before the insert runs.
                             row.EndEdit();
                         }
                     }

                    // Each table's insert setup calls NewInsertCommand on the same activeconn, so
                    // this call puts the rcm_vedltilt statement in place right before
                    // InsertIntoTable uses the connection.
                    Set_rcm_vedltilt_InsertCommand();
                    s_FMeld = activeconn.InsertIntoTable(objectTable);

                    // A result other than "OK" is raised as a DatabaseException and caught just
                    // below, so its DatabaseMessage comes back as the return value instead of
                    // escaping.
                    if (s_FMeld != "OK")
                    {
                        throw new DatabaseException(s_FMeld);
                    }
                }
            }
            catch (DatabaseException DSqle)
            {
                s_FMeld = DSqle.DatabaseMessage;
            }
            catch (Exception GenEx)
            {
                s_FMeld = GenEx.Message;
            }

            return s_FMeld;
        }
        /// <summary>
        /// Writes edited rows back through UpdateTable after setting the update command. Unlike the
        /// insert path it assigns no keys or defaults. Returns "OK" when the table is absent or the
        /// update succeeds, and otherwise the error message.
        /// </summary>
        public string Save_rcm_vedltilt_update(ref DataSet ds_object)
        {
            string s_FMeld = "OK";

            try
            {

                DataTable objectTable = ds_object.Tables["rcm_vedltilt"];

                if (objectTable != null)
                {
                    int i = 0;

                    for (i = 0; i < objectTable.Rows.Count; i++)
                    {
                        DataRow row = objectTable.Rows[i];
                        // Only Modified rows get EndEdit, but the whole table, rows in every state
                        // included, is passed to UpdateTable.
                        if (row.RowState == DataRowState.Modified)
                        {
                            row.EndEdit();
                        }
                    }
                    Set_rcm_vedltilt_UpdateCommand();
                    s_FMeld = activeconn.UpdateTable(objectTable);

                    if (s_FMeld != "OK")
                    {
                        throw new DatabaseException(s_FMeld);
                    }
                }
            }
            catch (DatabaseException DSqle)
            {
                s_FMeld = DSqle.DatabaseMessage;
            }
            catch (Exception GenEx)
            {
                s_FMeld = GenEx.Message;
            }

            return s_FMeld;
        }
        /// <summary>
        /// Sets the delete command and passes the whole table to DeleteFromTable, with no pass over
        /// the rows first. Returns "OK", including when the DataSet has no rcm_vedltilt table, and
        /// otherwise the error message.
        /// </summary>
        public string Save_rcm_vedltilt_delete(ref DataSet ds_object)
        {
            string s_Msg = "OK";

            try
            {
                DataTable objectTable = ds_object.Tables["rcm_vedltilt"];

                if (objectTable != null)
                {
                    Set_rcm_vedltilt_DeleteCommand();
                    s_Msg = activeconn.DeleteFromTable(objectTable);

                    if (s_Msg != "OK")
                    {
                        throw new DatabaseException(s_Msg);
                    }
                }
            }
            catch (DatabaseException SQLe)
            {
                s_Msg = SQLe.DatabaseMessage;
            }
            catch (Exception GenEx)
            {
                s_Msg = GenEx.Message;
            }

            return s_Msg;
        }
        #endregion
        #endregion

        #region rcm_revisjoner

        #region Query DEFINITION
        /// <summary>
        /// Vypröring av kolonner aktuelle for verdier til visning pa skjermen
        /// </summary>
        public string Select_rcm_revisjoner
        {
            // Returns the sel_rcm_revisjoner field as it is; nothing here builds or checks it.
            get
            {
                return sel_rcm_revisjoner;
            }
        }
        #endregion
        #region Set_rcm_revisjoner
        /// <summary>
        /// A revision row is identified by the pair analyse_id and rev_analyse_id, both bound with
        /// NewParameterOld in the order of the where clause. Exceptions are discarded, as in every
        /// Set_* method here.
        /// </summary>
        public void Set_rcm_revisjoner_DeleteCommand()
        {

            try
            {

                string sql_DeleteCommand = "Delete from rcm_revisjoner where analyse_id = ? and rev_analyse_id = ?";

                activeconn.NewDeleteCommand(sql_DeleteCommand);
                activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
                activeconn.NewParameterOld("Delete", "rev_analyse_id", "int", 0);


            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Four parameters are added with NewParameter in column order. There is no old and new
        /// pairing because an insert has no where clause. kommentar is limited to 255 characters
        /// here, against 4000 in rcm_vedltilt.
        /// </summary>
        public void Set_rcm_revisjoner_InsertCommand()
        {

            try
            {

                string sql_InsertCommand = "Insert into rcm_revisjoner (analyse_id, rev_analyse_id, revisjon, kommentar) values (?, ?, ?, ?)";

                activeconn.NewInsertCommand(sql_InsertCommand);

                activeconn.NewParameter("Insert", "analyse_id", "int", 0);
                activeconn.NewParameter("Insert", "rev_analyse_id", "int", 0);
                activeconn.NewParameter("Insert", "revisjon", "varchar2", 10);
                activeconn.NewParameter("Insert", "kommentar", "varchar2", 255);

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Same layout as the rcm_vedltilt update: six parameters in statement order, with the two
        /// keys bound as new values in the set list and as old values in the where clause.
        /// </summary>
        public void Set_rcm_revisjoner_UpdateCommand()
        {

            try
            {
                string sql_UpdateCommand = "Update rcm_revisjoner set analyse_id = ?, rev_analyse_id = ?, revisjon = ?, kommentar = ? where analyse_id = ? and rev_analyse_id = ?";

                activeconn.NewUpdateCommand(sql_UpdateCommand);
                activeconn.NewParameterNew("Update", "analyse_id", "int", 0);
                activeconn.NewParameterNew("Update", "rev_analyse_id", "int", 0);
                activeconn.NewParameter("Update", "revisjon", "varchar2", 10);
                activeconn.NewParameter("Update", "kommentar", "varchar2", 255);
                activeconn.NewParameterOld("Update", "analyse_id", "int", 0);
                activeconn.NewParameterOld("Update", "rev_analyse_id", "int", 0);


            }

            catch (Exception)
            {
            }

        }
        #endregion
        #region Save_rcm_revisjoner

        /// <summary>
        /// Column names and types follow the parameters registered above, with Int32 for both ids.
        /// </summary>
        public void rcm_revisjoner_DataSet(ref DataSet ds_object, string s_tablename)
        {
            DataTable newTable = new DataTable(s_tablename);
            newTable.Columns.Add(new DataColumn("analyse_id", typeof( System.Int32 )));
            newTable.Columns.Add(new DataColumn("rev_analyse_id", typeof(System.Int32 )));
            newTable.Columns.Add(new DataColumn("revisjon", typeof(string)));
            newTable.Columns.Add(new DataColumn("kommentar", typeof(string)));
            
            ds_object.Tables.Add(newTable);
        }
        /// <summary>
        /// Creates the table when it is missing and appends an Added row with only analyse_id set.
        /// rev_analyse_id is left DBNull, and Save_rcm_revisjoner_insert does not fill it either,
        /// so the caller has to set it on the row.
        /// </summary>
        public string InsertNewRow_rcm_revisjoner(ref DataSet ds, string s_analyse)
        {
            string s_FMeld = "OK";

            try
            {
                if (ds.Tables["rcm_revisjoner"] == null)
                {
                    rcm_revisjoner_DataSet(ref ds, "rcm_revisjoner");
                }

                DataRow newRow = ds.Tables["rcm_revisjoner"].NewRow();
                newRow["analyse_id"] = s_analyse;  
                ds.Tables["rcm_revisjoner"].Rows.Add(newRow);
            }
            catch (DatabaseException DSqle)
            {
                s_FMeld = DSqle.DatabaseMessage;
            }
            catch (Exception GenEx)
            {
                s_FMeld = GenEx.Message;
            }

            return s_FMeld;
        }
        /// <summary>
        /// Unlike the rcm_vedltilt and analysehistorikk insert paths, this one assigns no ids or
        /// defaults. Added rows are only closed with EndEdit and then inserted as they stand.
        /// </summary>
        public string Save_rcm_revisjoner_insert(ref DataSet ds_object, string s_analyse)
        {
            string s_FMeld = "OK";

            try
            {
                DataTable objectTable = ds_object.Tables["rcm_revisjoner"];

                if (objectTable != null)
                {
                    int i = 0;

                    for (i = 0; i < objectTable.Rows.Count; i++)
                    {
                        DataRow row = objectTable.Rows[i];
                        if (row.RowState == DataRowState.Added)
                        {
                            row.EndEdit();
                        }
                    }

                    Set_rcm_revisjoner_InsertCommand();
                    s_FMeld = activeconn.InsertIntoTable(objectTable);

                    if (s_FMeld != "OK")
                    {
                        throw new DatabaseException(s_FMeld);
                    }
                }
            }
            catch (DatabaseException DSqle)
            {
                s_FMeld = DSqle.DatabaseMessage;
            }
            catch (Exception GenEx)
            {
                s_FMeld = GenEx.Message;
            }

            return s_FMeld;
        }
        /// <summary>
        /// Closes edits on Modified rows, then sends the table to UpdateTable with the revisjoner
        /// update command. Errors come back as the message string.
        /// </summary>
        public string Save_rcm_revisjoner_update(ref DataSet ds_object)
        {
            string s_FMeld = "OK";

            try
            {

                DataTable objectTable = ds_object.Tables["rcm_revisjoner"];

                if (objectTable != null)
                {
                    int i = 0;

                    for (i = 0; i < objectTable.Rows.Count; i++)
                    {
                        DataRow row = objectTable.Rows[i];
                        if (row.RowState == DataRowState.Modified)
                        {
                            row.EndEdit();
                        }
                    }
                    Set_rcm_revisjoner_UpdateCommand();
                    s_FMeld = activeconn.UpdateTable(objectTable);

                    if (s_FMeld != "OK")
                    {
                        throw new DatabaseException(s_FMeld);
                    }
                }
            }
            catch (DatabaseException DSqle)
            {
                s_FMeld = DSqle.DatabaseMessage;
            }
            catch (Exception GenEx)
            {
                s_FMeld = GenEx.Message;
            }

            return s_FMeld;
        }
        /// <summary>
        /// Deletes through DeleteFromTable with the revisjoner delete command. Returns "OK" when
        /// the table is absent.
        /// </summary>
        public string Save_rcm_revisjoner_delete(ref DataSet ds_object)
        {
            string s_Msg = "OK";

            try
            {
                DataTable objectTable = ds_object.Tables["rcm_revisjoner"];

                if (objectTable != null)
                {
                    Set_rcm_revisjoner_DeleteCommand();
                    s_Msg = activeconn.DeleteFromTable(objectTable);

                    if (s_Msg != "OK")
                    {
                        throw new DatabaseException(s_Msg);
                    }
                }
            }
            catch (DatabaseException SQLe)
            {
                s_Msg = SQLe.DatabaseMessage;
            }
            catch (Exception GenEx)
            {
                s_Msg = GenEx.Message;
            }

            return s_Msg;
        }
        #endregion
        #endregion

        #region t233analysekategori

        #region Query DEFINITION
        /// <summary>
        /// Vypröring av kolonner aktuelle for verdier til visning pa skjermen
        /// </summary>
        public static string Select_t233analysekategori
        {
            // Being static, this property can only read a static sel_t233analysekategori field,
            // and it needs no cAnalysis instance.
            get
            {
                return sel_t233analysekategori;
            }
        }
        #endregion
        #region Set_t233analysekategori
        /// <summary>
        /// The t233analysekategori setups are static and take the DatabaseHandler as a parameter
        /// instead of using the instance's activeconn, so they prepare commands on whichever
        /// handler is passed. kode alone identifies a row.
        /// </summary>
        public static void Set_t233analysekategori_DeleteCommand(DatabaseHandler activeconn)
        {

            try
            {

                string sql_DeleteCommand = "Delete from t233analysekategori where kode = ?";

                activeconn.NewDeleteCommand(sql_DeleteCommand);
                activeconn.NewParameterOld("Delete", "kode", "varchar2", 10);


            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Fifteen parameters follow the order of the column list: kode, six beskrivelse_ text
        /// columns of up to 255 characters, two 10-character columns, and six single-character
        /// columns.
        /// </summary>
        public static void Set_t233analysekategori_InsertCommand(DatabaseHandler activeconn)
        {

            try
            {

                string sql_InsertCommand = "Insert into t233analysekategori (kode, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, aks_risiko, uaks_risiko, risiko, beslutn, vedlhold, jobbpakker, kostnader, feilinfo) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

                activeconn.NewInsertCommand(sql_InsertCommand);

                activeconn.NewParameter("Insert", "kode", "varchar2", 10);
                activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
                activeconn.NewParameter("Insert", "aks_risiko", "varchar2", 10);
                activeconn.NewParameter("Insert", "uaks_risiko", "varchar2", 10);
                activeconn.NewParameter("Insert", "risiko", "varchar2", 1);
                activeconn.NewParameter("Insert", "beslutn", "varchar2", 1);
                activeconn.NewParameter("Insert", "vedlhold", "varchar2", 1);
                activeconn.NewParameter("Insert", "jobbpakker", "varchar2", 1);
                activeconn.NewParameter("Insert", "kostnader", "varchar2", 1);
                activeconn.NewParameter("Insert", "feilinfo", "varchar2", 1);

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// kode is both updatable and the key. NewParameterNew binds it first in the set list and
        /// NewParameterOld binds it last for the where clause, so sixteen parameters fill the
        /// sixteen markers in order.
        /// </summary>
        public static void Set_t233analysekategori_UpdateCommand(DatabaseHandler activeconn)
        {
            try
            {
                string sql_UpdateCommand = "Update t233analysekategori set kode = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ?, aks_risiko = ?, uaks_risiko = ?, risiko = ?, beslutn = ?, vedlhold = ?, jobbpakker = ?, kostnader = ?, feilinfo = ? where kode = ?";

                activeconn.NewUpdateCommand(sql_UpdateCommand);
                activeconn.NewParameterNew("Update", "kode", "varchar2", 10);
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
                activeconn.NewParameter("Update", "aks_risiko", "varchar2", 10);
                activeconn.NewParameter("Update", "uaks_risiko", "varchar2", 10);
                activeconn.NewParameter("Update", "risiko", "varchar2", 1);
                activeconn.NewParameter("Update", "beslutn", "varchar2", 1);
                activeconn.NewParameter("Update", "vedlhold", "varchar2", 1);
                activeconn.NewParameter("Update", "jobbpakker", "varchar2", 1);
                activeconn.NewParameter("Update", "kostnader", "varchar2", 1);
                activeconn.NewParameter("Update", "feilinfo", "varchar2", 1);

                activeconn.NewParameterOld("Update", "kode", "varchar2", 10);  

            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region Save_t233analysekategori

        /// <summary>
        /// Static schema builder with all fifteen columns typed as string, matching the varchar2
        /// parameters above.
        /// </summary>
        public static void t233analysekategori_DataSet(ref DataSet ds_object, string s_tablename)
        {
            DataTable newTable = new DataTable(s_tablename);
            newTable.Columns.Add(new DataColumn("kode", typeof(string)));
            newTable.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
            newTable.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
            newTable.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
            newTable.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
            newTable.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
            newTable.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
            newTable.Columns.Add(new DataColumn("aks_risiko", typeof(string)));
            newTable.Columns.Add(new DataColumn("uaks_risiko", typeof(string)));
            newTable.Columns.Add(new DataColumn("risiko", typeof(string)));
            newTable.Columns.Add(new DataColumn("beslutn", typeof(string)));
            newTable.Columns.Add(new DataColumn("vedlhold", typeof(string)));
            newTable.Columns.Add(new DataColumn("jobbpakker", typeof(string)));
            newTable.Columns.Add(new DataColumn("kostnader", typeof(string)));
            newTable.Columns.Add(new DataColumn("feilinfo", typeof(string)));
            
            ds_object.Tables.Add(newTable);
        }
        #endregion
        #endregion

        #region analysehistorikk

        #region Query DEFINITION
        /// <summary>
        /// Vypröring av kolonner aktuelle for verdier til visning pa skjermen
        /// </summary>
        public string Select_analysehistorikk
        {
            // Returns the sel_analysehistorikk field unchanged.
            get
            {
                return sel_analysehistorikk;
            }
        }
        #endregion
        #region Set_analysehistorikk
        /// <summary>
        /// A history entry is identified by analyse_id together with indeks, both bound with
        /// NewParameterOld.
        /// </summary>
        public void Set_analysehistorikk_DeleteCommand()
        {

            try
            {

                string sql_DeleteCommand = "Delete from analysehistorikk where analyse_id = ? and indeks = ?";

                activeconn.NewDeleteCommand(sql_DeleteCommand);
                activeconn.NewParameterOld("Delete", "analyse_id", "int", 0);
                activeconn.NewParameterOld("Delete", "indeks", "int", 0);


            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// dato is bound with type "date", while the other parameters are int or varchar2.
        /// deltakere and kommentar take up to 4000 characters.
        /// </summary>
        public void Set_analysehistorikk_InsertCommand()
        {

            try
            {

                string sql_InsertCommand = "Insert into analysehistorikk (analyse_id, indeks, dato, brukerid, deltakere, kommentar) values (?, ?, ?, ?, ?, ?)";

                activeconn.NewInsertCommand(sql_InsertCommand);

                activeconn.NewParameter("Insert", "analyse_id", "int", 0);
                activeconn.NewParameter("Insert", "indeks", "int", 0);
                activeconn.NewParameter("Insert", "dato", "date", 70);
                activeconn.NewParameter("Insert", "brukerid", "varchar2", 10);
                activeconn.NewParameter("Insert", "deltakere", "varchar2", 4000);
                activeconn.NewParameter("Insert", "kommentar", "varchar2", 4000);

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Eight parameters in statement order: the six set columns, with the keys bound through
        /// NewParameterNew, and then analyse_id and indeks again through NewParameterOld for the
        /// where clause.
        /// </summary>
        public void Set_analysehistorikk_UpdateCommand()
        {

            try
            {
                string sql_UpdateCommand = "Update analysehistorikk set analyse_id = ?, indeks = ?, dato = ?, brukerid = ?, deltakere = ?, kommentar = ? where analyse_id = ? and indeks = ?";

                activeconn.NewUpdateCommand(sql_UpdateCommand);
                activeconn.NewParameterNew("Update", "analyse_id", "int", 0);
                activeconn.NewParameterNew("Update", "indeks", "int", 0);
                activeconn.NewParameter("Update", "dato", "date", 70);
                activeconn.NewParameter("Update", "brukerid", "varchar2", 10);
                activeconn.NewParameter("Update", "deltakere", "varchar2", 4000);
                activeconn.NewParameter("Update", "kommentar", "varchar2", 4000);
                activeconn.NewParameterOld("Update", "analyse_id", "int", 0);
                activeconn.NewParameterOld("Update", "indeks", "int", 0);


            }

            catch (Exception)
            {
            }

        }
        #endregion
        #region Save_analysehistorikk

        /// <summary>
        /// dato is typed DateTime, so the insert path can store DateTime.Now in it directly.
        /// </summary>
        public void analysehistorikk_DataSet(ref DataSet ds_object, string s_tablename)
        {
            DataTable newTable = new DataTable(s_tablename);
            newTable.Columns.Add(new DataColumn("analyse_id", typeof( System.Int32 )));
            newTable.Columns.Add(new DataColumn("indeks", typeof(System.Int32 )));
            newTable.Columns.Add(new DataColumn("dato", typeof(System.DateTime)));
            newTable.Columns.Add(new DataColumn("brukerid", typeof(string)));
            newTable.Columns.Add(new DataColumn("deltakere", typeof(string)));            
            newTable.Columns.Add(new DataColumn("kommentar", typeof(string)));
            
            ds_object.Tables.Add(newTable);
        }
        /// <summary>
        /// Appends an Added row with analyse_id set, creating the table if needed. indeks, dato and
        /// brukerid stay DBNull until Save_analysehistorikk_insert fills them. Returns "OK" or the
        /// exception message.
        /// </summary>
        public string InsertNewRow_analysehistorikk(ref DataSet ds, string s_analyse)
        {
            string s_FMeld = "OK";

            try
            {
                if (ds.Tables["analysehistorikk"] == null)
                {
                    analysehistorikk_DataSet(ref ds, "analysehistorikk");
                }

                DataRow newRow = ds.Tables["analysehistorikk"].NewRow();
                newRow["analyse_id"] = s_analyse;                 
                ds.Tables["analysehistorikk"].Rows.Add(newRow);
            }
            catch (DatabaseException DSqle)
            {
                s_FMeld = DSqle.DatabaseMessage;
            }
            catch (Exception GenEx)
            {
                s_FMeld = GenEx.Message;
            }

            return s_FMeld;
        }
        /// <summary>
        /// Fills defaults on added rows (analysis id, user, timestamp and a running index), then
        /// inserts the table. The next index comes from the rows in this DataTable, not from a
        /// database query, so indices stored for the analysis but not loaded are not counted.
        /// </summary>
        public string Save_analysehistorikk_insert(ref DataSet ds_object, string s_analyse)
        {
            string s_FMeld = "OK";

            try
            {
                DataTable objectTable = ds_object.Tables["analysehistorikk"];

                if (objectTable != null)
                {
                    int i = 0;

                    for (i = 0; i < objectTable.Rows.Count; i++)
                    {
                        DataRow row = objectTable.Rows[i];
                        if (row.RowState == DataRowState.Added)
                        {
                            if (row["analyse_id"].ToString().Length == 0)
                            {
                                row["analyse_id"] = s_analyse;
                            }
                            if (row["brukerid"].ToString().Length == 0)
                            {
                                // cStartData.JTUser supplies the user id for rows added without
                                // one.
                                row["brukerid"] = cStartData.JTUser;
                            }
                            if (row["dato"].ToString().Length == 0)
                            {
                                // The stored time is the local clock at save time, not the moment
                                // the row was added.
                                row["dato"] = System.DateTime.Now;
                            }
                            if (row["indeks"].ToString().Length == 0)
                            {
                                // Compute scans the rows in the table, new ones included, so
                                // indices already handed out in this loop are counted. Example:
                                // loaded rows with indeks 1, 2 and 3 plus two new rows give the
                                // new rows 4 and 5. With no indeks values at all, Compute returns
                                // DBNull, whose string is empty, so the first row gets 1.
                                string iMax = objectTable.Compute("max(indeks)", "").ToString();
                                if (iMax.Length > 0)
                                {
                                    // The maximum comes from an Int32 column, so its string form
                                    // parses back to a whole number before one is added.
                                    row["indeks"] = Convert.ToInt32(iMax) + 1;
                                }
                                else
                                {
                                    row["indeks"] = 1;
                                }
                            }
                            row.EndEdit();
                        }
                    }
                    
                    Set_analysehistorikk_InsertCommand();
                    s_FMeld = activeconn.InsertIntoTable(objectTable);

                    if (s_FMeld != "OK")
                    {
                        throw new DatabaseException(s_FMeld);
                    }
                }
            }
            catch (DatabaseException DSqle)
            {
                s_FMeld = DSqle.DatabaseMessage;
            }
            catch (Exception GenEx)
            {
                s_FMeld = GenEx.Message;
            }

            return s_FMeld;
        }
        /// <summary>
        /// Closes edits on Modified rows and sends the table to UpdateTable with the history update
        /// command. A failure comes back as its message string.
        /// </summary>
        public string Save_analysehistorikk_update(ref DataSet ds_object)
        {
            string s_FMeld = "OK";

            try
            {

                DataTable objectTable = ds_object.Tables["analysehistorikk"];

                if (objectTable != null)
                {
                    int i = 0;

                    for (i = 0; i < objectTable.Rows.Count; i++)
                    {
                        DataRow row = objectTable.Rows[i];
                        if (row.RowState == DataRowState.Modified)
                        {
                            row.EndEdit();
                        }
                    }
                    Set_analysehistorikk_UpdateCommand();
                    s_FMeld = activeconn.UpdateTable(objectTable);

                    if (s_FMeld != "OK")
                    {
                        throw new DatabaseException(s_FMeld);
                    }
                }
            }
            catch (DatabaseException DSqle)
            {
                s_FMeld = DSqle.DatabaseMessage;
            }
            catch (Exception GenEx)
            {
                s_FMeld = GenEx.Message;
            }

            return s_FMeld;
        }
        /// <summary>
        /// Deletes through DeleteFromTable with the history delete command. Returns "OK" when the
        /// DataSet has no analysehistorikk table.
        /// </summary>
        public string Save_analysehistorikk_delete(ref DataSet ds_object)
        {
            string s_Msg = "OK";

            try
            {
                DataTable objectTable = ds_object.Tables["analysehistorikk"];

                if (objectTable != null)
                {
                    Set_analysehistorikk_DeleteCommand();
                    s_Msg = activeconn.DeleteFromTable(objectTable);

                    if (s_Msg != "OK")
                    {
                        throw new DatabaseException(s_Msg);
                    }
                }
            }
            catch (DatabaseException SQLe)
            {
                s_Msg = SQLe.DatabaseMessage;
            }
            catch (Exception GenEx)
            {
                s_Msg = GenEx.Message;
            }

            return s_Msg;
        }
        #endregion
        #endregion

        #region Dataset
        /// <summary>
        /// Replaces ds_object with a new DataSet holding the empty schema of every table the
        /// analysis uses, both those defined in this class and those built by cRelTables.
        /// oRelTables is created first, with activeconn, because four of the tables come from it.
        /// If any step throws, for example on a duplicate table name, ds_object is set to null
        /// rather than left partly built.
        /// </summary>
        protected override void CreateDataSet()
        {
            try
            {
                ds_object = new DataSet();
                oRelTables = new cRelTables(activeconn);

                t163rcm_analyse_DataSet(ref ds_object, "t163rcm_analyse");
                t164rcm_kostnader_DataSet(ref ds_object, "t164rcm_kostnader");
                t165rcm_kost_rader_DataSet(ref ds_object, "t165rcm_kost_rader");
                t166rcm_risiko_DataSet(ref ds_object, "t166rcm_risiko");
                t167rcm_beslutn_DataSet(ref ds_object, "t167rcm_beslutn");
                oRelTables.t168rcm_jobb_DataSet(ref ds_object, "t168rcm_jobb");
                t185rcm_resdeler_DataSet(ref ds_object, "t185rcm_resdeler");
                analysehistorikk_DataSet(ref ds_object, "analysehistorikk");

                // ObjRelDataSet is called twice, so objekt_rel_i and objekt_rel_d get the same
                // layout under different names.
                oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_i");
                oRelTables.ObjRelDataSet(ref ds_object, "objekt_rel_d");

                rcm_revisjoner_DataSet(ref ds_object, "rcm_revisjoner");
                oRelTables.rel_rcm_objekt_DataSet(ref ds_object, "rel_rcm_objekt");
                rcm_vedltilt_DataSet(ref ds_object, "rcm_vedltilt");

            }
            catch (Exception)
            {
                // The method reports nothing itself; a null ds_object is the only sign of failure
                // for code that uses it afterwards.
                ds_object = null;
            }
        }
#endregion

        /// <summary>
        /// Returns the i_rcminterval field; unlike RCMInt it does not read the analysis row.
        /// </summary>
        public int RCMInterval
        {
            get { return i_rcminterval; }
        }
        /// <summary>
        /// Returns the i_rcmnedetid field; unlike RCMNede it does not read the analysis row.
        /// </summary>
        public int RCMNedetid
        {
            get { return i_rcmnedetid; }
        }

        /// <summary>
        /// Reads avd from the first row of t163rcm_analyse. An empty string is returned when
        /// ObjectFound is false, and a DBNull value also comes back as an empty string.
        /// </summary>
        public string RCMAvdeling
        {
            get {
                if (ObjectFound)
                {
                    return ds_object.Tables["t163rcm_analyse"].Rows[0]["avd"].ToString();
                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// Reads and writes objid in row 0 of the analysis table. The setter writes only while
        /// ObjectFound is true; otherwise the assigned value is dropped without notice.
        /// </summary>
        public string RCMEquipID
        {
            get
            {
                if (ObjectFound)
                {
                    return ds_object.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString();
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (ObjectFound)
                {
                    ds_object.Tables["t163rcm_analyse"].Rows[0]["objid"]=value;
                }
            }
        }
        /// <summary>
        /// The same guarded read and write as RCMEquipID, applied to parent_objectid.
        /// </summary>
        public string RCMParentID
        {
            get
            {
                if (ObjectFound)
                {
                    return ds_object.Tables["t163rcm_analyse"].Rows[0]["parent_objectid"].ToString();
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (ObjectFound)
                {
                    ds_object.Tables["t163rcm_analyse"].Rows[0]["parent_objectid"]=value;
                }
            }
        }

        /// <summary>
        /// Read-only access to omstendighet in row 0, with an empty string when no object is found
        /// or the value is DBNull.
        /// </summary>
        public string RCMOmstendighet
        {
            get
            {
                if (ObjectFound)
                {
                    return ds_object.Tables["t163rcm_analyse"].Rows[0]["omstendighet"].ToString();
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Returns interv from the analysis row as an int, and 0 when no object is found or the
        /// value is DBNull. For a stored fractional number, Convert.ToInt32 rounds to the nearest
        /// integer and sends halves to the even neighbour, so 2.6 gives 3 and 2.5 gives 2.
        /// </summary>
        public int RCMInt
        {
            get
            {
                if (ObjectFound)
                {
                    if (ds_object.Tables["t163rcm_analyse"].Rows[0]["interv"].ToString().Length > 0)
                    {
                        return Convert.ToInt32(ds_object.Tables["t163rcm_analyse"].Rows[0]["interv"]);
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Returns the interv_enh text that goes with RCMInt, or an empty string when no object is
        /// found.
        /// </summary>
        public string RCMInt_enh
        {
            get
            {
                if (ObjectFound)
                {
                    return ds_object.Tables["t163rcm_analyse"].Rows[0]["interv_enh"].ToString();
                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// Applies the same conversion and fallbacks as RCMInt to nedetid, so DBNull or a missing
        /// object yields 0.
        /// </summary>
        public int RCMNede
        {
            get
            {
                if (ObjectFound)
                {
                    if (ds_object.Tables["t163rcm_analyse"].Rows[0]["nedetid"].ToString().Length > 0)
                    {
                        return Convert.ToInt32(ds_object.Tables["t163rcm_analyse"].Rows[0]["nedetid"]);
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Returns the nedetid_enh text that goes with RCMNede, or an empty string when no object
        /// is found.
        /// </summary>
        public string RCMNede_enh
        {
            get
            {
                if (ObjectFound)
                {
                    return ds_object.Tables["t163rcm_analyse"].Rows[0]["nedetid_enh"].ToString();
                }
                else
                {
                    return "";
                }
            }
        }

    }

}
