/*
 * Builds and runs the data access for three relation tables kept in DataSets: job-spec resource
 * rows in t186ant_js_ressurser, spread over up to seven DataTables whose names end in _p, _r, _d,
 * _e, _v, _s or nothing; document-to-equipment links in t114dok_utstyr; and history rows in
 * t244individ_historikk. Each Set_*Command method registers one SQL text and its parameters on the
 * shared activeconn connection. The Save_* methods call the matching Set_* method right before
 * they pass a DataTable to InsertIntoTable, UpdateTable or DeleteFromTable. The *_DataSet methods
 * create the empty DataTable shapes that those commands read from. Methods report the outcome as a
 * string, "OK" on success or else a database or exception message, and throw DatabaseException
 * internally only to reach their catch block.
 */
using System.Data;
using CommonLibraries.DatabaseManager;

namespace FDVSQL
{
    // ReSharper disable once InconsistentNaming
    public partial class cRelTables : System.IDisposable
    {
        /// <summary>
        /// Registers the insert SQL for t186ant_js_ressurser. The column list and the NewParameter
        /// calls run in the same order, 19 each, with the timestamp column last. When adding or
        /// moving a column, keep the two lists in step.
        /// </summary>
        public void Set_t186ant_js_ressurser_InsertCommand()
        {
            try
            {
                // The timestamp column name is spliced in from cStartData.timestampfieldname, so
                // the SQL text depends on that setting at the moment of the call.
                string insertcommand = "Insert into t186ant_js_ressurser (resnr, restype, antall, kode, timer, lager, pris, valuta_k, merknad, oko_aar, oko_periode, oko_dato1, oko_dato2, objectid, konto, kostnadssted, firma_k, person_k, " + FDVLib.cStartData.timestampfieldname + ") values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

                activeconn.NewInsertCommand(insertcommand);

                activeconn.NewParameter("Insert", "resnr", "int", 0);
                activeconn.NewParameter("Insert", "restype", "varchar2", 1);
                activeconn.NewParameter("Insert", "antall", "double", 0);
                activeconn.NewParameter("Insert", "kode", "varchar2", 255);
                activeconn.NewParameter("Insert", "timer", "double", 0);
                activeconn.NewParameter("Insert", "lager", "varchar2", 10);
                activeconn.NewParameter("Insert", "pris", "int", 0);
                activeconn.NewParameter("Insert", "valuta_k", "varchar2", 3);
                activeconn.NewParameter("Insert", "merknad", "varchar2", 2000);
                activeconn.NewParameter("Insert", "oko_aar", "int", 0);
                activeconn.NewParameter("Insert", "oko_periode", "int", 0);
                activeconn.NewParameter("Insert", "oko_dato1", "date", 70);
                activeconn.NewParameter("Insert", "oko_dato2", "date", 70);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "konto", "varchar2", 30);
                activeconn.NewParameter("Insert", "kostnadssted", "varchar2", 30);
                activeconn.NewParameter("Insert", "firma_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "person_k", "varchar2", 10);
                // The timestamp is bound as varchar2 because the tick value is stored as text,
                // like the string column made in t186ant_js_ressurser_DataSet.
                activeconn.NewParameter("Insert", FDVLib.cStartData.timestampfieldname, "varchar2", 30);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Registers the update SQL. The set list writes all 19 columns, and the where clause
        /// matches on resnr, objectid and the timestamp. A row whose stored timestamp differs from
        /// the one the where parameter carries is left untouched.
        /// </summary>
        public void Set_t186ant_js_ressurser_UpdateCommand()
        {
            try
            {
                string updatecommand = "Update t186ant_js_ressurser set resnr = ?, restype = ?, antall = ?, kode = ?, timer = ?, lager = ?, pris = ?, valuta_k = ?, merknad = ?, konto = ?, kostnadssted = ?, oko_aar = ?, oko_periode = ?, oko_dato1 = ?, oko_dato2 = ?, objectid = ?, firma_k = ?, person_k = ?, " + FDVLib.cStartData.timestampfieldname + " = ? where resnr = ? and objectid = ? and " + FDVLib.cStartData.timestampfieldname + " = ?";

                activeconn.NewUpdateCommand(updatecommand);

                // NewParameterNew is used only for the three columns that also appear in the where
                // clause (resnr, objectid, timestamp). All other columns use plain NewParameter.
                // Parameters follow the order of the placeholders in the SQL text.
                activeconn.NewParameterNew("Update", "resnr", "int", 0);
                activeconn.NewParameter("Update", "restype", "varchar2", 1);
                activeconn.NewParameter("Update", "antall", "double", 0);
                activeconn.NewParameter("Update", "kode", "varchar2", 255);
                activeconn.NewParameter("Update", "timer", "double", 0);
                activeconn.NewParameter("Update", "lager", "varchar2", 10);
                activeconn.NewParameter("Update", "pris", "int", 0);
                activeconn.NewParameter("Update", "valuta_k", "varchar2", 3);
                activeconn.NewParameter("Update", "merknad", "varchar2", 2000);
                activeconn.NewParameter("Update", "konto", "varchar2", 30);
                activeconn.NewParameter("Update", "kostnadssted", "varchar2", 30);
                activeconn.NewParameter("Update", "oko_aar", "int", 0);
                activeconn.NewParameter("Update", "oko_periode", "int", 0);
                activeconn.NewParameter("Update", "oko_dato1", "date", 70);
                activeconn.NewParameter("Update", "oko_dato2", "date", 70);
                activeconn.NewParameterNew("Update", "objectid", "int", 0);
                activeconn.NewParameter("Update", "firma_k", "varchar2", 30);
                activeconn.NewParameter("Update", "person_k", "varchar2", 10);
                activeconn.NewParameterNew("Update", FDVLib.cStartData.timestampfieldname, "varchar2", 30);
                // These three fill the where placeholders, in the order resnr, objectid,
                // timestamp, which is the order the SQL text uses.
                activeconn.NewParameterOld("Update", "resnr", "int", 0);
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
                activeconn.NewParameterOld("Update", FDVLib.cStartData.timestampfieldname, "varchar2", 30);
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Adds an empty DataTable named s_tablename to ds_object, with the t186ant_js_ressurser
        /// columns. Because the caller picks the name, the _p, _r, _d and other variants used by
        /// the Save methods can share one shape. If a table of that name already exists, Tables.Add
        /// throws, the catch swallows it, and ds_object is unchanged.
        /// </summary>
        public void t186ant_js_ressurser_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                System.Data.DataTable dt_object = new System.Data.DataTable(s_tablename);
                // Create new DataColumn, set DataType, ColumnName and add to DataTable.
                dt_object.Columns.Add(new System.Data.DataColumn("resnr", typeof(int)));
                dt_object.Columns.Add(new System.Data.DataColumn("restype", typeof(string)));
                dt_object.Columns.Add(new System.Data.DataColumn("antall", typeof(double)));
                dt_object.Columns.Add(new System.Data.DataColumn("kode", typeof(string)));
                dt_object.Columns.Add(new System.Data.DataColumn("timer", typeof(double)));
                dt_object.Columns.Add(new System.Data.DataColumn("lager", typeof(string)));
                dt_object.Columns.Add(new System.Data.DataColumn("pris", typeof(int)));
                dt_object.Columns.Add(new System.Data.DataColumn("valuta_k", typeof(string)));
                dt_object.Columns.Add(new System.Data.DataColumn("merknad", typeof(string)));
                dt_object.Columns.Add(new System.Data.DataColumn("konto", typeof(string)));
                dt_object.Columns.Add(new System.Data.DataColumn("kostnadssted", typeof(string)));
                dt_object.Columns.Add(new System.Data.DataColumn("oko_aar", typeof(int)));
                dt_object.Columns.Add(new System.Data.DataColumn("oko_periode", typeof(int)));
                dt_object.Columns.Add(new System.Data.DataColumn("oko_dato1", typeof(System.DateTime)));
                dt_object.Columns.Add(new System.Data.DataColumn("oko_dato2", typeof(System.DateTime)));
                dt_object.Columns.Add(new System.Data.DataColumn("objectid", typeof(int)));
                dt_object.Columns.Add(new System.Data.DataColumn("firma_k", typeof(string)));
                dt_object.Columns.Add(new System.Data.DataColumn("person_k", typeof(string)));
                // The timestamp column is a string, because SaveNewJSResources and the update path
                // store the JTTicks value as text.
                dt_object.Columns.Add(new System.Data.DataColumn(FDVLib.cStartData.timestampfieldname, typeof(string)));
                ds_object.Tables.Add(dt_object);
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Prepares every row in Added state in one resource table, then inserts them. isekv is
        /// shared by ref across calls, and -1 means no number has been given yet. The first added
        /// row asks GetResourceIndex for a starting resnr under s_objid and "JS". Every later added
        /// row, in this table or in a later table passed in, takes the previous value plus one. For
        /// example, if the lookup sets isekv to 5, three added rows get resnr 5, 6 and 7, and the
        /// next table continues at 8.
        /// </summary>
        private string SaveNewJSResources(ref System.Data.DataTable dt_resjob, string s_objid, ref int isekv)
        {
            for (int i = 0; i < dt_resjob.Rows.Count; i++)
            {
                DataRow row = dt_resjob.Rows[i];
                if (row.RowState == System.Data.DataRowState.Added)
                {
                    // An empty or DBNull objectid (both give an empty string) is filled with the
                    // job-spec id passed in. Rows that already carry an objectid keep it, but
                    // their resnr still comes from the s_objid sequence.
                    if (row["objectid"].ToString().Length == 0)
                        row["objectid"] = s_objid;

                    // Only restype "R" rows get a relation between the article code in kode and
                    // the row's objectid. The relation is made before the row itself is inserted.
                    if (row["restype"].ToString() == "R")
                    {
                        //Add relationship to main item
                        cJob.AddArticleRelationToEquip(activeconn, row["kode"].ToString(), row["objectid"].ToString(), "JS");
                    }
                    if (isekv == -1)
                    {
                        cCommonSQL.GetResourceIndex(activeconn, s_objid, "JS", ref isekv);
                    }
                    else
                        isekv = isekv + 1;

                    row["resnr"] = isekv;

                    // Every new row gets a fresh JTTicks timestamp. The update command later
                    // matches on this value.
                    row[FDVLib.cStartData.timestampfieldname] = FDVLib.cFunctions.JTTicks().ToString();
                    // firma_k is overwritten with "INTERN" on every added row, whatever it held
                    // before.
                    row["firma_k"] = "INTERN";

                    // The name test ignores case. Only the _p table gets pris from GetPricePerHour
                    // for the row's kode; rows in the other tables keep the pris they came with.
                    if (dt_resjob.TableName.ToLower() == "t186ant_js_ressurser_p") // Work resources
                        row["pris"] = cCommonSQL.GetPricePerHour(activeconn, row["kode"].ToString());

                    // Work rows ("P") with no quantity or no hours get 1 for each missing value.
                    // Values that are already set stay as they are.
                    if (row["restype"].ToString() == "P")
                    {// For work resources 
                        if (row["antall"].ToString().Length == 0)
                            row["antall"] = "1";
                        if (row["timer"].ToString().Length == 0)
                            row["timer"] = "1";
                    }

                    //Add default CostCentre for customer 2001
                    if (FDVLib.cStartData.CustomerID == "2001")
                    {
                        // DBNull and an empty string both give a zero-length ToString, so either
                        // one is replaced by DefaultCostCentre.
                        if (row["kostnadssted"] == null || row["kostnadssted"].ToString() == null || row["kostnadssted"].ToString().Length == 0)
                            row["kostnadssted"] = FDVLib.cStartData.DefaultCostCentre;
                    }

                    // EndEdit closes any pending edit on the row, so the values set above are the
                    // ones the insert reads.
                    row.EndEdit();
                }
            }

            //This will insert all inserted rows since last insert
            Set_t186ant_js_ressurser_InsertCommand();
            // The insert command is rebuilt just before this call, so the command on activeconn is
            // the resource insert. The result string goes straight back to the caller, which
            // treats anything other than "OK" as failure.
            return activeconn.InsertIntoTable(dt_resjob);
        }

        /// <summary>
        /// Save all new Job resources
        /// </summary>
        /// <param name="ds_object"></param>
        /// <returns></returns>
        public string Save_t186ant_js_ressurser_insert(ref DataSet ds_object, string s_objid)
        {
            // Walks the seven resource tables in a fixed order: _p, _r, _d, _e, _v, _s, then the
            // unsuffixed one. Any table the DataSet lacks is skipped. This order decides resnr
            // numbering, because itablerows carries over from one table to the next.
            string s_query = "OK";
            try
            {
                // A value of -1 makes SaveNewJSResources look up the starting resnr at the first
                // added row it finds. A table with no added rows leaves the counter unchanged.
                int itablerows = -1;
                System.Data.DataTable dt_resjob = ds_object.Tables["t186ant_js_ressurser_p"];
                if (dt_resjob != null)
                {
                    s_query = SaveNewJSResources(ref dt_resjob, s_objid, ref itablerows);
                    // A non-"OK" result is thrown as DatabaseException, so the remaining tables
                    // are skipped. This method opens no transaction, so tables already written
                    // stay written.
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }
                dt_resjob = ds_object.Tables["t186ant_js_ressurser_r"];
                if (dt_resjob != null)
                {
                    s_query = SaveNewJSResources(ref dt_resjob, s_objid, ref itablerows);
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }
                dt_resjob = ds_object.Tables["t186ant_js_ressurser_d"];
                if (dt_resjob != null)
                {
                    s_query = SaveNewJSResources(ref dt_resjob, s_objid, ref itablerows);
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }
                dt_resjob = ds_object.Tables["t186ant_js_ressurser_e"];
                if (dt_resjob != null)
                {
                    s_query = SaveNewJSResources(ref dt_resjob, s_objid, ref itablerows);
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }
                dt_resjob = ds_object.Tables["t186ant_js_ressurser_v"];
                if (dt_resjob != null)
                {
                    s_query = SaveNewJSResources(ref dt_resjob, s_objid, ref itablerows);
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }
                dt_resjob = ds_object.Tables["t186ant_js_ressurser_s"];
                if (dt_resjob != null)
                {
                    s_query = SaveNewJSResources(ref dt_resjob, s_objid, ref itablerows);
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }
                dt_resjob = ds_object.Tables["t186ant_js_ressurser"];
                if (dt_resjob != null)
                {
                    s_query = SaveNewJSResources(ref dt_resjob, s_objid, ref itablerows);
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException bde)
            {
                // Both catch blocks turn the failure into a message string. The caller gets text
                // back and never an exception.
                s_query = bde.DatabaseMessage;
            }
            catch (System.Exception e)
            {
                s_query = e.Message;
            }
            return s_query;
        }
        /// <summary>
        /// Save Updated rows of JS Resources
        /// </summary>
        /// <param name="ds_object"></param>
        /// <returns></returns>
        public string Save_t186ant_js_ressurser_update(ref DataSet ds_object)
        {
            // Stamps and saves the modified rows of each resource table in the order _p, _r, _d,
            // _s, _e, _v, then the unsuffixed one. It stops at the first table whose UpdateTable
            // result is not "OK". No transaction is opened here, so tables saved before a failure
            // stay saved.
            string s_query = "OK";
            try
            {
                System.Data.DataTable dt_resjob = ds_object.Tables["t186ant_js_ressurser_p"];
                if (dt_resjob != null)
                {
                    for (int i = 0; i < dt_resjob.Rows.Count; i++)
                    {
                        DataRow row = dt_resjob.Rows[i];
                        // Only rows in Modified state get a new timestamp and the cost centre
                        // default; rows in any other state pass through unchanged.
                        if (row.RowState == System.Data.DataRowState.Modified)
                        {
                            // The new tick goes into the row's timestamp value, which fills the
                            // set list. The where clause reads the timestamp through the parameter
                            // registered with NewParameterOld.
                            row[FDVLib.cStartData.timestampfieldname] = FDVLib.cFunctions.JTTicks().ToString();

                            //Add default CostCentre for customer 2001
                            if (FDVLib.cStartData.CustomerID == "2001")
                            {
                                if (row["kostnadssted"] == null || row["kostnadssted"].ToString() == null || row["kostnadssted"].ToString().Length == 0)
                                    row["kostnadssted"] = FDVLib.cStartData.DefaultCostCentre;
                            }

                            row.EndEdit();
                        }
                    }
                    // The update command is rebuilt before each table's UpdateTable call. That way
                    // the command on activeconn is the resource update, whatever another method
                    // set up earlier.
                    Set_t186ant_js_ressurser_UpdateCommand();
                    s_query = activeconn.UpdateTable(dt_resjob);
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }
                // The _r table repeats the _p steps: stamp modified rows, apply the cost centre
                // default, rebuild the update command and save.
                dt_resjob = ds_object.Tables["t186ant_js_ressurser_r"];
                if (dt_resjob != null)
                {
                    for (int i = 0; i < dt_resjob.Rows.Count; i++)
                    {
                        DataRow row = dt_resjob.Rows[i];
                        if (row.RowState == System.Data.DataRowState.Modified)
                        {
                            row[FDVLib.cStartData.timestampfieldname] = FDVLib.cFunctions.JTTicks().ToString();

                            //Add default CostCentre for customer 2001
                            if (FDVLib.cStartData.CustomerID == "2001")
                            {
                                if (row["kostnadssted"] == null || row["kostnadssted"].ToString() == null || row["kostnadssted"].ToString().Length == 0)
                                    row["kostnadssted"] = FDVLib.cStartData.DefaultCostCentre;
                            }

                            row.EndEdit();
                        }
                    }
                    Set_t186ant_js_ressurser_UpdateCommand();
                    s_query = activeconn.UpdateTable(dt_resjob);
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }
                // The _d table follows, with the same steps.
                dt_resjob = ds_object.Tables["t186ant_js_ressurser_d"];
                if (dt_resjob != null)
                {
                    for (int i = 0; i < dt_resjob.Rows.Count; i++)
                    {
                        DataRow row = dt_resjob.Rows[i];
                        if (row.RowState == System.Data.DataRowState.Modified)
                        {
                            row[FDVLib.cStartData.timestampfieldname] = FDVLib.cFunctions.JTTicks().ToString();

                            //Add default CostCentre for customer 2001
                            if (FDVLib.cStartData.CustomerID == "2001")
                            {
                                if (row["kostnadssted"] == null || row["kostnadssted"].ToString() == null || row["kostnadssted"].ToString().Length == 0)
                                    row["kostnadssted"] = FDVLib.cStartData.DefaultCostCentre;
                            }

                            row.EndEdit();
                        }
                    }
                    Set_t186ant_js_ressurser_UpdateCommand();
                    s_query = activeconn.UpdateTable(dt_resjob);
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }
                // In this method _s comes before _e and _v, unlike the insert path. Only resnr
                // numbering depends on table order, and this path does not renumber.
                dt_resjob = ds_object.Tables["t186ant_js_ressurser_s"];
                if (dt_resjob != null)
                {
                    for (int i = 0; i < dt_resjob.Rows.Count; i++)
                    {
                        DataRow row = dt_resjob.Rows[i];
                        if (row.RowState == System.Data.DataRowState.Modified)
                        {
                            row[FDVLib.cStartData.timestampfieldname] = FDVLib.cFunctions.JTTicks().ToString();

                            //Add default CostCentre for customer 2001
                            if (FDVLib.cStartData.CustomerID == "2001")
                            {
                                if (row["kostnadssted"] == null || row["kostnadssted"].ToString() == null || row["kostnadssted"].ToString().Length == 0)
                                    row["kostnadssted"] = FDVLib.cStartData.DefaultCostCentre;
                            }

                            row.EndEdit();
                        }
                    }
                    Set_t186ant_js_ressurser_UpdateCommand();
                    s_query = activeconn.UpdateTable(dt_resjob);
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }
                dt_resjob = ds_object.Tables["t186ant_js_ressurser_e"];
                if (dt_resjob != null)
                {
                    for (int i = 0; i < dt_resjob.Rows.Count; i++)
                    {
                        DataRow row = dt_resjob.Rows[i];
                        if (row.RowState == System.Data.DataRowState.Modified)
                        {
                            row[FDVLib.cStartData.timestampfieldname] = FDVLib.cFunctions.JTTicks().ToString();

                            //Add default CostCentre for customer 2001
                            if (FDVLib.cStartData.CustomerID == "2001")
                            {
                                if (row["kostnadssted"] == null || row["kostnadssted"].ToString() == null || row["kostnadssted"].ToString().Length == 0)
                                    row["kostnadssted"] = FDVLib.cStartData.DefaultCostCentre;
                            }

                            row.EndEdit();
                        }
                    }
                    Set_t186ant_js_ressurser_UpdateCommand();
                    s_query = activeconn.UpdateTable(dt_resjob);
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }
                dt_resjob = ds_object.Tables["t186ant_js_ressurser_v"];
                if (dt_resjob != null)
                {
                    for (int i = 0; i < dt_resjob.Rows.Count; i++)
                    {
                        DataRow row = dt_resjob.Rows[i];
                        if (row.RowState == System.Data.DataRowState.Modified)
                        {
                            row[FDVLib.cStartData.timestampfieldname] = FDVLib.cFunctions.JTTicks().ToString();
                            //Add default CostCentre for customer 2001
                            if (FDVLib.cStartData.CustomerID == "2001")
                            {
                                if (row["kostnadssted"] == null || row["kostnadssted"].ToString() == null || row["kostnadssted"].ToString().Length == 0)
                                    row["kostnadssted"] = FDVLib.cStartData.DefaultCostCentre;
                            }
                            row.EndEdit();
                        }
                    }
                    Set_t186ant_js_ressurser_UpdateCommand();
                    s_query = activeconn.UpdateTable(dt_resjob);
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }
                // The unsuffixed table is handled last, as in the insert and delete paths.
                dt_resjob = ds_object.Tables["t186ant_js_ressurser"];
                if (dt_resjob != null)
                {
                    for (int i = 0; i < dt_resjob.Rows.Count; i++)
                    {
                        DataRow row = dt_resjob.Rows[i];
                        if (row.RowState == System.Data.DataRowState.Modified)
                        {
                            row[FDVLib.cStartData.timestampfieldname] = FDVLib.cFunctions.JTTicks().ToString();

                            //Add default CostCentre for customer 2001
                            if (FDVLib.cStartData.CustomerID == "2001")
                            {
                                if (row["kostnadssted"] == null || row["kostnadssted"].ToString() == null || row["kostnadssted"].ToString().Length == 0)
                                    row["kostnadssted"] = FDVLib.cStartData.DefaultCostCentre;
                            }

                            row.EndEdit();
                        }
                    }
                    Set_t186ant_js_ressurser_UpdateCommand();
                    s_query = activeconn.UpdateTable(dt_resjob);
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException bde)
            {
                s_query = bde.DatabaseMessage;
            }
            catch (System.Exception e)
            {
                s_query = e.Message;
            }
            return s_query;
        }
        public string Save_t186ant_js_ressurser_delete(ref DataSet ds_object)
        {
            // Runs the delete command against each resource table present, in the order _p, _r,
            // _d, _s, _e, _v, then the unsuffixed one. It stops at the first non-"OK" result.
            // Unlike the insert and update paths, no row values are changed first.
            string s_query = "OK";
            try
            {
                System.Data.DataTable dt_resjob = ds_object.Tables["t186ant_js_ressurser_p"];
                if (dt_resjob != null)
                {
                    // As with insert and update, the delete command is set up again before every
                    // DeleteFromTable call.
                    Set_t186ant_js_ressurser_DeleteCommand();
                    s_query = activeconn.DeleteFromTable(dt_resjob);
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }

                dt_resjob = ds_object.Tables["t186ant_js_ressurser_r"];
                if (dt_resjob != null)
                {
                    Set_t186ant_js_ressurser_DeleteCommand();
                    s_query = activeconn.DeleteFromTable(dt_resjob);
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }

                dt_resjob = ds_object.Tables["t186ant_js_ressurser_d"];
                if (dt_resjob != null)
                {
                    Set_t186ant_js_ressurser_DeleteCommand();
                    s_query = activeconn.DeleteFromTable(dt_resjob);
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }
                dt_resjob = ds_object.Tables["t186ant_js_ressurser_s"];
                if (dt_resjob != null)
                {
                    Set_t186ant_js_ressurser_DeleteCommand();
                    s_query = activeconn.DeleteFromTable(dt_resjob);
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }
                dt_resjob = ds_object.Tables["t186ant_js_ressurser_e"];
                if (dt_resjob != null)
                {
                    Set_t186ant_js_ressurser_DeleteCommand();
                    s_query = activeconn.DeleteFromTable(dt_resjob);
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }
                dt_resjob = ds_object.Tables["t186ant_js_ressurser_v"];
                if (dt_resjob != null)
                {
                    Set_t186ant_js_ressurser_DeleteCommand();
                    s_query = activeconn.DeleteFromTable(dt_resjob);
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }
                dt_resjob = ds_object.Tables["t186ant_js_ressurser"];
                if (dt_resjob != null)
                {
                    Set_t186ant_js_ressurser_DeleteCommand();
                    s_query = activeconn.DeleteFromTable(dt_resjob);
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException bde)
            {
                s_query = bde.DatabaseMessage;
            }
            catch (System.Exception e)
            {
                s_query = e.Message;
            }
            return s_query;
        }
        /// <summary>
        /// Returns the stored select text for t114dok_utstyr unchanged.
        /// </summary>
        public string Select_t114dok_utstyr
        {
            get
            {
                return sel_t114dok_utstyr;
            }
        }

        public string Select_t114dok_utstyr_Dok
        {
            get
            {
                // MSAccess and SQLServer get the sel_t114dok_utstyr_dok_sql text. Any other
                // provider name, including one written in a different case, gets
                // sel_t114dok_utstyr_dok.
                if (FDVLib.cStartData.DBProvider == "MSAccess" || FDVLib.cStartData.DBProvider == "SQLServer")
                {
                    return sel_t114dok_utstyr_dok_sql;
                }
                else
                {
                    return sel_t114dok_utstyr_dok;
                }
            }
        }

        /// <summary>
        /// Inserts a new row in the dataset
        /// </summary>
        /// <param name="ds">This must be a reference!</param>
        /// <param name="s_dok_ref"></param>
        /// <param name="s_rev"></param>
        /// <param name="s_cat"></param>
        /// <param name="s_var"></param>
        /// <param name="insertnode"></param>
        /// <param name="s_tablename"></param>
        /// <returns></returns>
        public string InsertNewRow_t114dok_utstyr(ref System.Data.DataSet ds, string s_obj, string s_dok_ref, string s_rev, string s_cat, string s_var,
                                                   cNodeType insertnode, string s_tablename)
        {
            // Adds one t114dok_utstyr row to the DataSet in memory and returns "OK" or an error
            // text. The database is read but not written. The category picks the path: "D" or "I"
            // uses the dok_ref and rev passed in, and any other value looks the document up from
            // insertnode. On both paths the table named s_tablename is created first when it is
            // missing.
            string s_query = "OK";
            try
            {
                if (s_cat == "D" || s_cat == "I")
                {
                    if (ds.Tables[s_tablename] == null)
                        t114dok_utstyr_DataSet(ref ds, s_tablename);

                    // Stays DBNull unless insertnode carries a non-empty code.
                    System.Object o_objid = System.DBNull.Value;

                    DataRow row = ds.Tables[s_tablename].NewRow();
                    row["dok_ref"] = s_dok_ref;
                    row["rev"] = s_rev;
                    row["dyn_knytning"] = "J";
                    // With no insertnode, or an empty NodeCode, the row is still added, with objid
                    // and uts_kode left DBNull. On this path the node code, not s_obj, becomes
                    // objid.
                    if (insertnode != null && insertnode.NodeCode.Length > 0)
                    {
                        o_objid = insertnode.NodeCode;
                        row["objid"] = o_objid;

                        string s_uts_kode = "";
                        // The node code passes through ToSqlInt, so a non-numeric code is sent as
                        // NULL. The select from dual calls jobt_dbpk.finnutstyrkode and puts its
                        // result into s_uts_kode.
                        s_query = activeconn.GetText("select jobt_dbpk.finnutstyrkode(" + ToSqlInt(System.Convert.ToString(o_objid)) + ") from dual", ref s_uts_kode);

                        if (s_query != "OK")
                            throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);

                        row["uts_kode"] = s_uts_kode;
                    }
                    // Rows.Add leaves the row in Added state.
                    ds.Tables[s_tablename].Rows.Add(row);
                }
                else
                {
                    if (ds.Tables[s_tablename] == null)
                        t114dok_utstyr_DataSet(ref ds, s_tablename);
                    s_query = "OK";
                    DataSet ds_copy = new DataSet();

                    // A node whose RowType is t250dok_revisjon, in any case, is searched as a
                    // document revision. Any other non-null node is searched as a document object.
                    // With no node, nothing is added and "OK" is returned.
                    if (insertnode != null && insertnode.RowType != null && insertnode.RowType.ToLower() == "t250dok_revisjon")
                    {
                        s_query = FDVSQL.cDocument.DocObjectRevisionSearch(activeconn, ref ds_copy, insertnode.NodeCode);

                        if (s_query != "OK")
                            throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);

                        // Only the first row of the search result is used. An empty result adds
                        // nothing and still returns "OK".
                        if (ds_copy.Tables.Count > 0 && ds_copy.Tables[0].Rows.Count > 0)
                        {
                            // This is a syncronization level that is inserted into the document		
                            string s_doc_ref = "";

                            // The dok_ref comes from GetDocumentRef, using the dok_objectid of the
                            // revision found. An empty reference means no row is added.
                            s_query = FDVSQL.cDocument.GetDocumentRef(activeconn, ds_copy.Tables[0].Rows[0]["dok_objectid"].ToString(), ref s_doc_ref);
                            if (s_query != "OK")
                                throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);

                            if (s_doc_ref != "")
                            {
                                string s_rev_code = ds_copy.Tables[0].Rows[0]["rev"].ToString();
                                // An empty revision code is stored as "0".
                                if (s_rev_code.Length == 0)
                                    s_rev_code = "0";

                                DataRow revrow = ds.Tables[s_tablename].NewRow();
                                revrow["objid"] = s_obj;
                                revrow["dok_ref"] = s_doc_ref;
                                revrow["rev"] = s_rev_code;
                                // Links added through a revision node get dyn_knytning "N"; the
                                // other two paths set "J".
                                revrow["dyn_knytning"] = "N";
                                ds.Tables[s_tablename].Rows.Add(revrow);
                            }
                        }

                    }
                    else if (insertnode != null)
                    {
                        s_query = FDVSQL.cDocument.DocObjectSearch(activeconn, ref ds_copy, insertnode.NodeCode);

                        if (s_query != "OK")
                            throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);

                        if (ds_copy.Tables.Count > 0 && ds_copy.Tables[0].Rows.Count > 0)
                        {
                            // A missing rev gets the same "0" default here.
                            string s_rev_code = ds_copy.Tables[0].Rows[0]["rev"].ToString();
                            if (s_rev_code.Length == 0)
                                s_rev_code = "0";

                            // This is a syncronization level that is inserted into the document		
                            System.Data.DataRow row = ds.Tables[s_tablename].NewRow();

                            //Set the Primary Keys 
                            row["objid"] = s_obj;
                            // On this path dok_ref is read straight from the search result instead
                            // of through GetDocumentRef.
                            row["dok_ref"] = ds_copy.Tables[0].Rows[0]["dok_ref"].ToString();
                            row["rev"] = s_rev_code;
                            row["dyn_knytning"] = "J";

                            ds.Tables[s_tablename].Rows.Add(row);
                        }
                    }
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException bde)
            {
                s_query = bde.DatabaseMessage;
            }
            catch (System.Exception e)
            {
                s_query = e.Message;
            }
            return s_query;
        }
        /// <summary>
        /// Deletes, in its own transaction, every t114dok_utstyr row for the parent equipment whose
        /// dok_ref belongs to the document with the given objectid. rev is not tested, so the links
        /// for every revision of that dok_ref are removed. Any failure rolls back and the message
        /// is returned.
        /// </summary>
        public string DeleteOneRow_t114(string s_docobj, string s_parentobjid)
        {
            string s_query = "OK";
            try
            {
                activeconn.BeginTransaction();
                // Both ids go through ToSqlInt, and a non-numeric id becomes NULL. Because "=
                // NULL" never matches in SQL, the statement then deletes nothing instead of
                // failing. For example, s_parentobjid "12" gives "objid = 12", and "abc" gives
                // "objid = NULL".
                string s_deletecommandline = "delete from t114dok_utstyr where objid = " + ToSqlInt(s_parentobjid) + " and dok_ref in (select dok_ref from t110dok_dokument where objectid = " + ToSqlInt(s_docobj) + ")";

                activeconn.NewDeleteCommand(s_deletecommandline);
                int i_val = 0;
                // Failure comes back as a string, not an exception. A non-"OK" value is thrown
                // below so the rollback path runs.
                s_query = activeconn.ExecuteDeleteSQL(ref i_val);

                if (s_query != "OK")
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);

                // Commit runs only after the delete returned "OK".
                activeconn.Commit();
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException bde)
            {
                s_query = bde.DatabaseMessage;
                activeconn.Rollback();
            }
            catch (System.Exception e)
            {
                s_query = e.Message;
                activeconn.Rollback();
            }
            return s_query;
        }

        /// <summary>
        /// Returns the value as an integer SQL literal, or NULL when it is not a number
        /// </summary>
        private static string ToSqlInt(string s_value)
        {
            // Parses with long.TryParse and writes the value back in the invariant culture. The
            // text spliced into SQL is therefore only digits with an optional leading minus, or
            // the word NULL. For example, "42" gives "42" and " 7" gives "7", since white space
            // around the number is allowed. An empty string, null, "4.5", "1e3" or a value outside
            // the long range all give "NULL".
            long l_value;
            if (long.TryParse(s_value, out l_value))
                return l_value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return "NULL";
        }

        /// <summary>
        /// The delete key is the three columns objid, dok_ref and rev, so each call removes links
        /// for one equipment and one document revision.
        /// </summary>
        public void Set_t114dok_utstyr_DeleteCommand()
        {
            try
            {
                string deletecommand = "Delete from  t114dok_utstyr where objid = ? and dok_ref = ? and rev = ?";

                activeconn.NewDeleteCommand(deletecommand);

                activeconn.NewParameter("Delete", "objid", "int", 0);
                activeconn.NewParameter("Delete", "dok_ref", "varchar2", 35);
                activeconn.NewParameter("Delete", "rev", "varchar2", 3);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// dyn_knytning is the only non-key column written. uts_kode and ida_fetched from the
        /// DataTable are not part of the insert.
        /// </summary>
        public void Set_t114dok_utstyr_InsertCommand()
        {
            try
            {
                string insertcommand = "Insert into t114dok_utstyr (objid, dok_ref, rev, dyn_knytning) values (?, ?, ?, ?)";

                activeconn.NewInsertCommand(insertcommand);

                activeconn.NewParameter("Insert", "objid", "int", 0);
                activeconn.NewParameter("Insert", "dok_ref", "varchar2", 35);
                activeconn.NewParameter("Insert", "rev", "varchar2", 3);
                activeconn.NewParameter("Insert", "dyn_knytning", "varchar2", 1);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// All three key columns are both set and matched: NewParameterNew fills the set list and
        /// NewParameterOld the where clause. This lets a link be given another objid, as the "Move"
        /// event in UpdateDocEquipRelation does.
        /// </summary>
        public void Set_t114dok_utstyr_UpdateCommand()
        {
            try
            {
                string updatecommand = "Update t114dok_utstyr set objid = ?, dok_ref = ?, rev = ?, dyn_knytning = ? where objid = ? and dok_ref = ?and rev = ?";

                activeconn.NewUpdateCommand(updatecommand);

                activeconn.NewParameterNew("Update", "objid", "int", 0);
                activeconn.NewParameterNew("Update", "dok_ref", "varchar2", 35);
                activeconn.NewParameterNew("Update", "rev", "varchar2", 3);
                activeconn.NewParameter("Update", "dyn_knytning", "varchar2", 1);
                activeconn.NewParameterOld("Update", "objid", "int", 0);
                activeconn.NewParameterOld("Update", "dok_ref", "varchar2", 35);
                activeconn.NewParameterOld("Update", "rev", "varchar2", 3);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Builds the in-memory shape for t114dok_utstyr under the caller's table name. uts_kode is
        /// filled by InsertNewRow_t114dok_utstyr but is not in the insert or update command.
        /// </summary>
        public void t114dok_utstyr_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                System.Data.DataTable dt_object = new System.Data.DataTable(s_tablename);
                // Create new DataColumn, set DataType, ColumnName and add to DataTable.
                dt_object.Columns.Add(new System.Data.DataColumn("objid", typeof(int)));
                dt_object.Columns.Add(new System.Data.DataColumn("uts_kode", typeof(string)));
                dt_object.Columns.Add(new System.Data.DataColumn("dok_ref", typeof(string)));
                dt_object.Columns.Add(new System.Data.DataColumn("rev", typeof(string)));
                dt_object.Columns.Add(new System.Data.DataColumn("dyn_knytning", typeof(string)));
                // The ida_fetched column exists only when the IDAINT module check passes. Code
                // that reads it must allow for the column being absent.
                if (FDVLib.cStartData.CheckModule("IDAINT"))
                {
                    dt_object.Columns.Add(new System.Data.DataColumn("ida_fetched", typeof(string)));
                }
                ds_object.Tables.Add(dt_object);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// A static method that works on any DatabaseHandler by making a temporary cRelTables
        /// around conn to reach its command and DataSet helpers. It loads the link between document
        /// sobjectid and soldparent and acts only when exactly one such link exists. Then "Copy" or
        /// "Link" adds a link with the same dok_ref, rev and dyn_knytning under snewparent, "Move"
        /// re-points the existing link, and "Delete" removes it. Any other event changes nothing,
        /// and a null soldparent returns "OK" without touching the database.
        /// </summary>
        public static string UpdateDocEquipRelation(CommonLibraries.DatabaseManager.DatabaseHandler conn, string sobjectid, string snewparent, string soldparent, string s_event, string s_nodetype)
        {
            string s_query = "OK";
            try
            {
                DataSet ds_reldoc = new DataSet();
                System.Data.DataTable dt_reldoc;

                cRelTables o_reltables = new cRelTables(conn);
                o_reltables.t114dok_utstyr_DataSet(ref ds_reldoc, "t114dok_utstyr");

                dt_reldoc = ds_reldoc.Tables[0];

                if (soldparent != null)
                {
                    //Fetch the document relation of the old parent
                    s_query = "OK";
                    // The join on both dok_ref and rev ties the link to the rev recorded on the
                    // t110dok_dokument row. Ids go through ToSqlInt, so a non-numeric id matches
                    // no rows.
                    s_query = conn.GetDataSet(ds_reldoc, "t114dok_utstyr", "select r.objid, r.dok_ref, r.rev, r.dyn_knytning from t114dok_utstyr r, t110dok_dokument d where r.dok_ref = d.dok_ref and r.rev = d.rev and d.objectid = " + ToSqlInt(sobjectid) + " and r.objid = " + ToSqlInt(soldparent));
                    if (s_query != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);

                    // Zero or several matching links skip all changes and still return "OK".
                    if (ds_reldoc.Tables.Count > 0 && ds_reldoc.Tables[0].Rows.Count == 1)
                    {
                        if (s_event == "Copy" || s_event == "Link")
                        {
                            DataRow newrow = dt_reldoc.NewRow();
                            newrow["objid"] = snewparent;
                            newrow["dok_ref"] = ds_reldoc.Tables[0].Rows[0]["dok_ref"];
                            newrow["rev"] = ds_reldoc.Tables[0].Rows[0]["rev"];
                            newrow["dyn_knytning"] = ds_reldoc.Tables[0].Rows[0]["dyn_knytning"];
                            newrow.EndEdit();
                            dt_reldoc.Rows.Add(newrow);
                        }
                        else if (s_event == "Move")
                        {
                            // Changing objid leaves the loaded row Modified. The update command
                            // then sets the new objid and matches the row by its old key values.
                            ds_reldoc.Tables[0].Rows[0]["objid"] = snewparent;
                            ds_reldoc.Tables[0].Rows[0].EndEdit();
                        }
                        else if (s_event == "Delete")
                        {
                            ds_reldoc.Tables[0].Rows[0].Delete();
                        }

                        // Deletes run before updates, and updates before inserts. Each step runs
                        // only if the DataSet holds rows in that state, and each one first
                        // prepares its own command on o_reltables.
                        if (ds_reldoc.HasChanges(System.Data.DataRowState.Deleted))
                        {
                            o_reltables.Set_t114dok_utstyr_DeleteCommand();
                            s_query = conn.DeleteFromTable(dt_reldoc);
                            if (s_query != "OK")
                                throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                        }

                        if (ds_reldoc.HasChanges(System.Data.DataRowState.Modified))
                        {
                            o_reltables.Set_t114dok_utstyr_UpdateCommand();
                            s_query = conn.UpdateTable(dt_reldoc);
                            if (s_query != "OK")
                                throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                        }

                        if (ds_reldoc.HasChanges(System.Data.DataRowState.Added))
                        {
                            o_reltables.Set_t114dok_utstyr_InsertCommand();
                            s_query = conn.InsertIntoTable(dt_reldoc);
                            if (s_query != "OK")
                                throw new CommonLibraries.DatabaseManager.DatabaseException(s_query);
                        }
                    }
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException bde)
            {
                // Only DatabaseException is caught here; any other exception reaches the caller.
                s_query = bde.DatabaseMessage;
            }
            return s_query;
        }

        public string Select_t244individ_historikk
        {
            get
            {
                return sel_t244individ_historikk;
            }
        }

        /// <summary>
        /// Adds one history row by position, so the array order must match the column order of the
        /// existing t244individ_historikk table: s_ind, dt_movedate, s_fra_funk, s_til_funk,
        /// s_fra_lager, s_til_lager. If the DataSet has no table of that name, the null lookup
        /// throws, and its message is returned instead of "OK".
        /// </summary>
        public string InsertNewRow_t244individ_historikk(ref System.Data.DataSet ds, string s_ind, string s_fra_funk, string s_til_funk, string s_fra_lager, string s_til_lager, System.DateTime dt_movedate)
        {
            string s_query = "OK";
            try
            {
                object[] objects = new object[6] { s_ind, dt_movedate, s_fra_funk, s_til_funk, s_fra_lager, s_til_lager };
                ds.Tables["t244individ_historikk"].Rows.Add(objects);
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException bde)
            {
                s_query = bde.DatabaseMessage;
            }
            catch (System.Exception e)
            {
                s_query = e.Message;
            }
            return s_query;
        }

        /// <summary>
        /// The delete key is objectid plus dato, so a row is identified by its object and its date.
        /// </summary>
        public void Set_t244individ_historikk_DeleteCommand()
        {
            try
            {
                string deletecommand = "Delete from  t244individ_historikk where objectid = ? and dato = ?";

                activeconn.NewDeleteCommand(deletecommand);

                activeconn.NewParameter("Delete", "objectid", "int", 0);
                activeconn.NewParameter("Delete", "dato", "date", 70);
            }
            catch (System.Exception)
            {
            }
        }
    }
    
}
