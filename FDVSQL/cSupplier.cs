/*
 * Loads one supplier record from t33leverandor by its numeric objectid, together with its spare
 * parts (t45reserve_del), defects (t119feil), equipment (utstyr) and linked documents
 * (objekt_rel), into a single DataSet that holds relations between these tables. Save writes
 * changes back in three passes: modified, then added, then deleted. Before each database call it
 * sets up the matching command on the shared DatabaseHandler, because UpdateTable, InsertIntoTable
 * and DeleteFromTable work with whatever command was set last. For customer "2001", changed
 * suppliers are also sent through cIntegrationVisma, and CheckPriv adds a per-user approval check.
 * Methods report success as the string "OK" and failure as the error text; some also show that
 * text to the user.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
    public class cSupplier : cObject
    {
        #region " SQL text "

        /// <summary>
        /// Shared column list used by GetData and by both search methods. The search methods insert
        /// extra columns by replacing the exact text "from t33leverandor", so that substring must
        /// stay unchanged and appear only once.
        /// </summary>
        private const string sel_t33leverandor = "select lev_k, levnavn, objectid, refperson, adr_t1, adr_t2, adr_t3, adr_t4, telefon, telefax, telex, mobil_tlf, merknad, lev_url, orgnr, godkjent, kategori from t33leverandor"; 

        /// <summary>
        /// Sets up the delete command on the connection. Its single parameter is bound through
        /// NewParameterOld, so the row is found by its original lev_k. Any exception is swallowed
        /// here, so the caller cannot tell from this call whether setup failed.
        /// </summary>
        public void Set_t33leverandor_DeleteCommand()
        {
            try
            {
                string s_sql = "delete from t33leverandor where lev_k = ?";

                activeconn.NewDeleteCommand(s_sql);

                activeconn.NewParameterOld("Delete", "lev_k", "varchar2", 10);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets up the insert command. The 17 parameters are added in the same order as the column
        /// list and the ? placeholders, so a column added or moved in the SQL needs the same change
        /// in the parameter list. Exceptions are swallowed.
        /// </summary>
        private void Set_t33leverandor_InsertCommand()
        {
            try
            {
                string s_sql = @"insert into t33leverandor (
                lev_k, 
                levnavn, 
                objectid, 
                refperson, 
                adr_t1, 
                adr_t2, 
                adr_t3, 
                adr_t4, 
                telefon, 
                telefax, 
                telex, 
                mobil_tlf, 
                merknad, 
                lev_url, 
                orgnr, 
                godkjent, 
                kategori) values (?, 
                ?, 
                ?, 
                ?, 
                ?, 
                ?, 
                ?, 
                ?, 
                ?, 
                ?, 
                ?, 
                ?, 
                ?, 
                ?, 
                ?, 
                ?, 
                ?)";

                activeconn.NewInsertCommand(s_sql);

                activeconn.NewParameter("Insert", "lev_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "levnavn", "varchar2", 255);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "refperson", "varchar2", 255);
                activeconn.NewParameter("Insert", "adr_t1", "varchar2", 255);
                activeconn.NewParameter("Insert", "adr_t2", "varchar2", 255);
                activeconn.NewParameter("Insert", "adr_t3", "varchar2", 255);
                activeconn.NewParameter("Insert", "adr_t4", "varchar2", 255);
                activeconn.NewParameter("Insert", "telefon", "varchar2", 255);
                activeconn.NewParameter("Insert", "telefax", "varchar2", 255);
                activeconn.NewParameter("Insert", "telex", "varchar2", 255);
                activeconn.NewParameter("Insert", "mobil_tlf", "varchar2", 255);
                activeconn.NewParameter("Insert", "merknad", "varchar2", 2000);
                activeconn.NewParameter("Insert", "lev_url", "varchar2", 255);
                activeconn.NewParameter("Insert", "orgnr", "varchar2", 10);
                activeconn.NewParameter("Insert", "godkjent", "varchar2", 1);
                activeconn.NewParameter("Insert", "kategori", "varchar2", 1);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets up the update command. It writes all 17 columns, including the key, and finds the
        /// row with an 18th parameter. lev_k is bound twice: through NewParameterNew for the SET
        /// value and through NewParameterOld for the WHERE clause. This lets a supplier whose key
        /// was changed still be found under its stored key.
        /// </summary>
        private void Set_t33leverandor_UpdateCommand()
        {
            try
            {
                string s_sql = @"Update t33leverandor 
                set lev_k = ?, 
                levnavn = ?, 
                objectid = ?,
                refperson = ?, 
                adr_t1 = ?, 
                adr_t2 = ?,
                adr_t3 = ?, 
                adr_t4 = ?, 
                telefon = ?, 
                telefax = ?,
                telex = ?, 
                mobil_tlf = ?, 
                merknad = ?, 
                lev_url = ?,
                orgnr = ?, 
                godkjent = ?, 
                kategori = ? 
                where lev_k = ?";

                activeconn.NewUpdateCommand(s_sql);

                activeconn.NewParameterNew("Update", "lev_k", "varchar2", 10);
                activeconn.NewParameter("Update", "levnavn", "varchar2", 255);
                activeconn.NewParameter("Update", "objectid", "int", 0);
                activeconn.NewParameter("Update", "refperson", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "telefon", "varchar2", 255);
                activeconn.NewParameter("Update", "telefax", "varchar2", 255);
                activeconn.NewParameter("Update", "telex", "varchar2", 255);
                activeconn.NewParameter("Update", "mobil_tlf", "varchar2", 255);
                activeconn.NewParameter("Update", "merknad", "varchar2", 2000);
                activeconn.NewParameter("Update", "lev_url", "varchar2", 255);
                activeconn.NewParameter("Update", "orgnr", "varchar2", 10);
                activeconn.NewParameter("Update", "godkjent", "varchar2", 1);
                activeconn.NewParameter("Update", "kategori", "varchar2", 1);
                activeconn.NewParameterOld("Update", "lev_k", "varchar2", 10);
            }
            catch (Exception)
            {
            }
        }

        #endregion

        /// <summary>
        /// Result of the most recent GetData, either "OK" or an error message. GetData returns
        /// nothing and handles its own exceptions, so DeleteSupplier reads this field to find out
        /// whether the load worked.
        /// </summary>
        private string s_loaderror = "OK";

        #region "private and protected procedures"

        /// <summary>
        /// Adds an empty t33leverandor table whose 17 columns match the select list: objectid is
        /// Int32 and every other column is String. If the DataSet already holds a table with this
        /// name, the Add throws and the exception is swallowed, leaving the DataSet as it was.
        /// </summary>
        private void t33leverandor_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt = new DataTable("t33leverandor");

                dt.Columns.Add(new DataColumn("lev_k", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("levnavn", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("objectid", System.Type.GetType("System.Int32")));
                dt.Columns.Add(new DataColumn("refperson", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("adr_t1", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("adr_t2", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("adr_t3", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("adr_t4", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("telefon", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("telefax", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("telex", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("mobil_tlf", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("merknad", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("lev_url", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("orgnr", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("godkjent", System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn("kategori", System.Type.GetType("System.String")));
                
                ds_object.Tables.Add(dt);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Appends a blank supplier row whose objectid comes from NextObjectId, first creating the
        /// table if the DataSet lacks it. Returns "OK" or the error text; if the id cannot be
        /// obtained, no row is added.
        /// </summary>
        private string InsertNewRow_t33leverandor(ref System.Data.DataSet ds)
        {
            string s_Return = "OK";

            try
            {
                if (ds.Tables["t33leverandor"] == null)
                {
                    t33leverandor_DataSet(ref ds);
                }

                DataRow dr_ds = ds.Tables["t33leverandor"].NewRow();
                int np_oid = 0;
                s_Return = activeconn.NextObjectId (ref np_oid);
                if (s_Return != "OK")
                {
                    throw new DatabaseException(s_Return);
                }
                dr_ds["objectid"] = np_oid;

                ds.Tables["t33leverandor"].Rows.Add(dr_ds);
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

        #endregion

        #region "public procedures"

        /// <summary>
        /// activeconn must be assigned first, because CreateSupplierDataSet passes it on to
        /// cRelTables and cDefect.
        /// </summary>
        public cSupplier(DatabaseHandler conn)
        {
            activeconn = conn;
            CreateSupplierDataSet();
        }

        /// <summary>
        /// Builds the schema in a fixed order. Each child table is added before the DataRelation
        /// that refers to it. LEV_ART, LEV_AVVIK and LEV_AVT join on lev_k; LEV_DOC joins objectid
        /// to objekt_rel.objectid1. Because Relations.Add creates constraints by default, lev_k and
        /// objectid must be unique among loaded supplier rows, and child rows must match a loaded
        /// supplier.
        /// </summary>
        private void CreateSupplierDataSet()
        {
            this.ds_object = new System.Data.DataSet();

            try
            {
                t33leverandor_DataSet(ref ds_object);

                oRelTables = new cRelTables(activeconn);

                oRelTables.t45reserve_del_DataSet(ref ds_object);
                DataRelation drTemp = new DataRelation("LEV_ART",
                    ds_object.Tables["t33leverandor"].Columns["lev_k"],
                    ds_object.Tables["t45reserve_del"].Columns["lev_k"]);
                ds_object.Relations.Add(drTemp);

                oRelTables.ObjRelDataSet(ref ds_object);
                drTemp = new DataRelation("LEV_DOC",
                    ds_object.Tables["t33leverandor"].Columns["objectid"],
                    ds_object.Tables["objekt_rel"].Columns["objectid1"]);
                ds_object.Relations.Add(drTemp);

                cDefect defect = new cDefect(activeconn);
                DataSet dsDefect = defect.DefectDataSet();
                // The defect table is copied because a DataTable can belong to only one DataSet.
                // The relation below expects the copy to be named t119feil.
                ds_object.Tables.Add(dsDefect.Tables[0].Copy ());
                drTemp = new DataRelation("LEV_AVVIK",
                    ds_object.Tables["t33leverandor"].Columns["lev_k"],
                    ds_object.Tables["t119feil"].Columns["lev_k"]);
                ds_object.Relations.Add(drTemp);

                System.Data.DataTable dtEq = WELDEBEX.cEquipment.EquipmentTable();
                ds_object.Tables.Add(dtEq);
                drTemp = new DataRelation("LEV_AVT",
                    ds_object.Tables["t33leverandor"].Columns["lev_k"],
                    ds_object.Tables["utstyr"].Columns["lev_k"]);
                ds_object.Relations.Add(drTemp);

                dtEq.Dispose();
                dsDefect.Dispose();
                defect.Dispose();
            }
            catch (DatabaseException dbe)
            {
                // Errors are shown to the user but not rethrown, so the object can be left with
                // only part of its schema.
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Marks every row in every table as deleted in memory. Nothing reaches the database until
        /// Save runs.
        /// </summary>
        public override string DeleteData()
        {
            string s_return = "OK";

            try
            {
                foreach (DataTable dtTemp in ds_object.Tables)
                {
                    foreach (DataRow drTemp in dtTemp.Rows)
                    {
                        drTemp.Delete();
                    }
                }
            }
            catch (DatabaseException dbe)
            {
                s_return = dbe.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_return = e.Message;
            }

            return s_return;
        }

        /// <summary>
        /// Deletes one supplier inside a single transaction. It loads the record by objectid, marks
        /// all rows deleted, saves, then commits. Any step that does not return "OK" is turned into
        /// an exception, which rolls back the transaction and becomes the return value. s_object
        /// must be integer text, because GetData parses it as a long.
        /// </summary>
        public static string DeleteSupplier(DatabaseHandler conn, string s_object)
        {
            string s_return = "OK";

            try
            {
                conn.BeginTransaction();
                cSupplier clTemp = new cSupplier(conn);
                if (clTemp != null)
                {
                    clTemp.GetData(s_object);
                    // GetData catches its own exceptions and only records them in s_loaderror, so
                    // a failed load is detected here rather than through an exception.
                    if (clTemp.s_loaderror != "OK")
                    {
                        throw new Exception(clTemp.s_loaderror);
                    }
                    s_return = clTemp.DeleteData();
                    if (s_return != "OK")
                    {
                        throw new Exception(s_return);
                    }

                    s_return = clTemp.Save();
                    if (s_return != "OK")
                    {
                        throw new Exception(s_return);
                    }

                    conn.Commit();

                    clTemp.Dispose();
                }
            }
            catch (DatabaseException dbe)
            {
                conn.Rollback();
                s_return = dbe.DatabaseMessage;
            }
            catch (Exception e)
            {
                conn.Rollback();
                s_return = e.Message;
            }

            return s_return;
        }

        /// <summary>
        /// Runs the modified, added and deleted passes in that order. Each pass is guarded by
        /// DataSet.HasChanges, which checks every table, so a change in a related table also starts
        /// a pass. Only t33leverandor and objekt_rel are written here. The first failing call stops
        /// Save, and its message is returned.
        /// </summary>
        public override string Save()
        {
            string s_Return = "OK";

            try
            {
                DataTable dt = ds_object.Tables["t33leverandor"];
                DataTable dtr = ds_object.Tables["objekt_rel"];

                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        if (dt.Rows[i].RowState == DataRowState.Modified)
                        {
                            // EndRowEdit walks all rows in the given state, not just row i.
                            EndRowEdit(ref dt, DataRowState.Modified);
                            // For customer "2001", each changed supplier is exported before the
                            // database write. A failed export stops Save before the table is
                            // written.
                            if (FDVLib.cStartData.CustomerID == "2001")
                            {
                                s_Return = ExportSupplierToVisma(dt.Rows[i]);
                                if (s_Return != "OK")
                                {
                                    throw new DatabaseException(s_Return);
                                }
                            }
                        }
                    }

                    Set_t33leverandor_UpdateCommand();
                    s_Return = activeconn.UpdateTable(dt);
                    if (s_Return != "OK")
                    {
                        throw new DatabaseException(s_Return);
                    }

                    // The document links in objekt_rel are updated with cRelTables' command in the
                    // same pass, after the supplier rows.
                    oRelTables.SetObjRel_UpdateCommand();
                    s_Return = activeconn.UpdateTable(dtr);
                    if (s_Return != "OK")
                    {
                        throw new DatabaseException(s_Return);
                    }
                }

                if (ds_object.HasChanges(DataRowState.Added))
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        if (dt.Rows[i].RowState == DataRowState.Added)
                        {
                            // For added rows, EndRowEdit also fetches a new objectid, because
                            // NewObject leaves objectid empty.
                            EndRowEdit(ref dt, DataRowState.Added);
                            if (FDVLib.cStartData.CustomerID == "2001")
                            {
                                s_Return = ExportSupplierToVisma(dt.Rows[i]);
                                if (s_Return != "OK")
                                {
                                    throw new DatabaseException(s_Return);
                                }
                            }
                        }
                    }
                    Set_t33leverandor_InsertCommand();
                    s_Return = activeconn.InsertIntoTable(dt);
                    if (s_Return != "OK")
                    {
                        throw new DatabaseException(s_Return);
                    }
                    oRelTables.SetObjRel_InsertCommand();
                    s_Return = activeconn.InsertIntoTable(dtr);
                    if (s_Return != "OK")
                    {
                        throw new DatabaseException(s_Return);
                    }
                }

                // objekt_rel rows are deleted before the supplier rows they point to.
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    oRelTables.SetObjRel_DeleteCommand();
                    s_Return = activeconn.DeleteFromTable(dtr);
                    if (s_Return != "OK")
                    {
                        throw new DatabaseException(s_Return);
                    }
                    Set_t33leverandor_DeleteCommand();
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
        /// Sends the supplier key, name and four address lines to cIntegrationVisma.sendSupplier. A
        /// null column value becomes "", because DBNull.ToString returns an empty string. Returns
        /// "OK" or the error text.
        /// </summary>
        private string ExportSupplierToVisma(DataRow d_row)
        {
            string s_return = "OK";

            try
            {
                string lev_k = d_row["lev_k"].ToString();
                string name = d_row["levnavn"].ToString();
                string ad1 = d_row["adr_t1"].ToString();
                string ad2 = d_row["adr_t2"].ToString();
                string ad3 = d_row["adr_t3"].ToString();
                string ad4 = d_row["adr_t4"].ToString();

                s_return = cIntegrationVisma.sendSupplier(lev_k, name, ad1, ad2, ad3, ad4);
                if (s_return != "OK")
                {
                    throw new Exception(s_return);
                }

            }
            catch (Exception e)
            {
                s_return = e.Message;
            }

            return s_return;
        }

        /// <summary>
        /// For every row in dr_state, calls EndEdit so pending edits become the row's current
        /// values. For Added rows it first assigns a fresh objectid from NextObjectId. A failed id
        /// request throws DatabaseException, which this method does not catch, so it ends the
        /// caller's Save.
        /// </summary>
        private void EndRowEdit(ref DataTable dt, DataRowState dr_state)
        {
            //  End Edit
            DataRow drt;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                drt = dt.Rows[i];
                if (drt.RowState == dr_state)
                {
                    if (dr_state == DataRowState.Added)
                    {
                        int np_oid = 0;
                        string s_Return = activeconn.NextObjectId(ref np_oid);
                        if (s_Return != "OK")
                        {
                            throw new DatabaseException(s_Return);
                        }
                        drt["objectid"] = np_oid;
                    }
                    drt.EndEdit();
                }
            }
        }

        /// <summary>
        /// Appends one blank supplier row. When the AUT_SUPPLIER parameter is exactly "true", lev_k
        /// is generated from the SUPPLIER_PREFIX, SUPPLIER_SIFFER and SUPPLIER_SUFFIX parameters.
        /// Only DatabaseException is caught here; any other exception reaches the caller.
        /// </summary>
        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            try
            {
                DataRow dr_ds = ds_object.Tables["t33leverandor"].NewRow();
                if (FDVLib.cStartData.GetJTParameter("AUT_SUPPLIER") == "true")
                {
                    string sTable = "t33leverandor";
                    string sKeyColumn = "lev_k";
                    string sPrefix = FDVLib.cStartData.GetJTParameter("SUPPLIER_PREFIX");
                    string sSifferReplace = FDVLib.cStartData.GetJTParameter("SUPPLIER_SIFFER");
                    string sSuffix = FDVLib.cStartData.GetJTParameter("SUPPLIER_SUFFIX");
                    // YEARTWO has to be checked before YEAR, because YEAR is part of YEARTWO.
                    // Replacing YEAR first would leave "TWO" behind. YEARTWO becomes the last two
                    // digits of the current year (Substring(2) of the four-digit year), and YEAR
                    // becomes all four digits, so a suffix of "-YEARTWO" ends up as "-" plus two
                    // digits.
                    if (sSuffix.IndexOf("YEAR") > -1)
                    {
                        if (sSuffix.IndexOf("YEARTWO") > -1)
                        {
                            sSuffix = sSuffix.Replace("YEARTWO", System.DateTime.Now.Year.ToString().Substring(2));
                        }
                        else
                        {
                            sSuffix = sSuffix.Replace("YEAR", System.DateTime.Now.Year.ToString());
                        }
                    }
                    if (sPrefix.IndexOf("YEAR") > -1)
                    {
                        if (sPrefix.IndexOf("YEARTWO") > -1)
                        {
                            sPrefix = sPrefix.Replace("YEARTWO", System.DateTime.Now.Year.ToString().Substring(2));
                        }
                        else
                        {
                            sPrefix = sPrefix.Replace("YEAR", System.DateTime.Now.Year.ToString());
                        }
                    }

                    // The built prefix and suffix, the table, the key column and the
                    // SUPPLIER_SIFFER value are handed to HelpClasses.GetAutoNumber, and its
                    // result becomes lev_k.
                    string scoding = HelpClasses.GetAutoNumber(sTable, sKeyColumn, sSifferReplace, sPrefix, sSuffix);

                    dr_ds["lev_k"] = scoding;
                }


                // The row is added whether or not a key was generated. objectid stays empty until
                // Save.
                this.ds_object.Tables["t33leverandor"].Rows.Add(dr_ds);
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
        }

        /// <summary>
        /// Loads the supplier with the given objectid and appends its related rows into ds_object.
        /// Each related query selects by the supplier's lev_k through a subquery on that objectid.
        /// Errors are stored in s_loaderror and shown to the user.
        /// </summary>
        public override void GetData(string s_nodecode)
        {
            string s_return = "OK";
            // Reset so that a failure from an earlier call does not carry over.
            s_loaderror = "OK";

            try
            {
                // Parsing as a long and formatting it again means only integer text reaches the
                // SQL. For example, "0042" becomes "42", while "12a" throws FormatException, which
                // is recorded in s_loaderror.
                string s_oid = long.Parse(s_nodecode, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

                s_return = activeconn.GetDataSet(ds_object, "t33leverandor", sel_t33leverandor + " where objectid = " + s_oid);
                if (s_return != "OK")
                {
                    throw new DatabaseException(s_return);
                }

                s_return = activeconn.GetDataSet(ds_object, "t45reserve_del", cRelTables.Select_t45reserve_del + " where lev_k in (select lev_k from t33leverandor where objectid = " + s_oid + ") order by 1, 2");
                if (s_return != "OK")
                {
                    throw new DatabaseException(s_return);
                }

                s_return = activeconn.GetDataSet(ds_object, "t119feil", cDefect.DefectSelect + " where lev_k in (select lev_k from t33leverandor where objectid = " + s_oid + ") order by dato desc, avviknr");
                if (s_return != "OK")
                {
                    throw new DatabaseException(s_return);
                }
                s_return = activeconn.GetDataSet(ds_object, "utstyr", WELDEBEX.cEquipment.EquipmentSelect + " where kategori = 'K' and lev_k in (select lev_k from t33leverandor where objectid = " + s_oid + ") order by navn");
                if (s_return != "OK")
                {
                    throw new DatabaseException(s_return);
                }

                // Documents are loaded only when the user may select from "dokument". For customer
                // "2001" with ValidDepartments set, only documents whose image_id is null or 0 are
                // kept. Their reg_som, with null counted as 'DOKUMENT', must be neither of the two
                // listed values. They must also meet the ValidDepartments condition, which is
                // inserted as SQL text, or have a null jobbkat_k.
                if (FDVLib.cStartData.CheckSelectPriv("dokument"))
                {
                    if (FDVLib.cStartData.CustomerID == "2001" && FDVLib.cStartData.ValidDepartments.Length > 0)
                    {
                        s_return = activeconn.GetDataSet(ds_object, "objekt_rel", 
                            oRelTables.Select_objekt_rel + 
                            " where reltype = 'LEV_DOC' and objectid1 = " + s_oid + 
                            " and objectid2 in (select objectid from t110dok_dokument where (" + isyDBC.isyNvl("image_id", "0") + 
                            " = 0 and " + isyDBC.isyNvl("reg_som", "'DOKUMENT'") + 
                            " not in ('BILDE', 'BILDESERIE')) and (" + FDVLib.cStartData.ValidDepartments + " or (jobbkat_k is null)))");
                        if (s_return != "OK")
                        {
                            throw new DatabaseException(s_return);
                        }
                    }
                    else
                    {
                        s_return = activeconn.GetDataSet(ds_object, "objekt_rel", oRelTables.Select_objekt_rel + " where reltype = 'LEV_DOC' and objectid1 = " + s_oid);
                        if (s_return != "OK")
                        {
                            throw new DatabaseException(s_return);
                        }
                    }
                }
            }
            catch (DatabaseException dbe)
            {
                s_loaderror = dbe.DatabaseMessage;
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception e)
            {
                s_loaderror = e.Message;
                cUserMessage.ShowMessage(e.Message);
            }
        }

        #endregion

        /// <summary>
        /// Returns true for every customer other than "2001". For "2001" it returns true only if
        /// the first t146person row for the current user has "J" in its godkjenn value, with null
        /// read as 'N'. Errors are shown to the user and give false.
        /// </summary>
        public static bool CheckPriv(DatabaseHandler conn)
        {
            bool b_priv = false;
            string s_return = "OK";

            try
            {
                if (FDVLib.cStartData.CustomerID == "2001")
                {
                    System.Data.DataSet ds = new System.Data.DataSet();
                    // A null user is treated as "", and single quotes are doubled so the value
                    // stays inside its SQL string literal.
                    string s_user = (FDVLib.cStartData.JTUser ?? "").Replace("'", "''");
                    s_return = conn.GetDataSet (ds, "t146person", @"select " + isyDBC.isyNvl("mottaker", "'N'") + ", " + 
                        isyDBC.isyNvl("saksbeh", "'N'") + ", " + isyDBC.isyNvl("kopi_til", "'N'") + ", " + 
                        isyDBC.isyNvl("godkjenn", "'N'") + ", " + 
                        "person_k, firma_k, att_kode from t146person where brukerid = '" + s_user + "'");
                    if (s_return != "OK")
                    {
                        throw new DatabaseException(s_return);
                    }
                    // Index 3 is the fourth select item, godkjenn. Reordering the select list
                    // would change which value is tested. Only the first matching row is checked.
                    if ((ds.Tables["t146person"].Rows.Count > 0) && (ds.Tables["t146person"].Rows[0][3].ToString() == "J"))
                    {
                        b_priv = true; 
                    }
                }
                else
                {
                    b_priv = true;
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

            return b_priv;
        }

        /// <summary>
        /// Builds the WHERE clause from qry_list and runs the supplier select with three extra
        /// constant columns, so each result row carries searchtype 'LEV', a null searchdato and
        /// searchkategori 'LEV'. Only DatabaseException is caught and returned as text; other
        /// exceptions reach the caller.
        /// </summary>
        public static string AdvancedSearch(DatabaseHandler conn, ref System.Data.DataSet ds, ArrayList qry_list)
        {
            string s_return = "OK";

            try
            {
                string sWhere;
                sWhere = BuildAdvancedSearchWhere(qry_list, "LEV", "LEV");
                string s_sel = sel_t33leverandor.Replace("from t33leverandor", ", 'LEV' as searchtype, null as searchdato, 'LEV' as searchkategori from t33leverandor");

                string sql = FDVLib.cFunctions.AddWhereAnd(s_sel, sWhere);
                s_return = conn.GetDataSet(ds, "t33leverandor", sql);
                if (s_return != "OK")
                {
                    throw new DatabaseException(s_return);
                }
            }
            catch (DatabaseException dbe)
            {
                s_return = dbe.DatabaseMessage;
            }

            return s_return;
        }


        /// <summary>
        /// An empty s_value, or an empty WHERE clause built from it, runs no query and returns
        /// "OK". s_value must not be null. On a database error the message is shown, and it is also
        /// returned, because s_return already holds it before the throw.
        /// </summary>
        public static string SimpleSearch(DatabaseHandler conn, ref System.Data.DataSet ds, string s_value, cUserQuery usr_qry)
        {
            string s_return = "OK";

            try
            {
                if (s_value.Length > 0)
                {
                    string s_where = "";
                    s_where = BuildSimpleSearchWhere(s_value, usr_qry, "LEV");
                    if (s_where.Length > 0)
                    {
                        string sql = FDVLib.cFunctions.AddWhereAnd(sel_t33leverandor.Replace("from t33leverandor", ", 'LEV' as searchtype, null as searchdato, 'LEV' as searchkategori from t33leverandor"), s_where);
                        s_return = conn.GetDataSet(ds, "t33leverandor", sql);
                        if (s_return != "OK")
                        {
                            throw new DatabaseException(s_return);
                        }
                    }
                }
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }

            return s_return;
        }
    }
}
