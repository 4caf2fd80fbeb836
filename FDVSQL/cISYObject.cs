/*
 * Builds, loads and saves a data object whose tables and rules come from configuration rows, not
 * from fixed classes. The constructor reads the objektklassedefinisjon rows for a category into
 * ht_tables, then calls CreateDataSet, which adds one empty DataTable for each definition to
 * ds_object, using column metadata from isyfdvtabcolumns. GetData fills the main table by key or
 * filter, then fills each detail table through its relation fields. NewObject and DeleteData
 * change rows in memory, and Save writes them back in a fixed order, filling defaults, keys and
 * stamps through SetValuesForRow on the way. The shared fields s_isy_dstablename, s_isytablename,
 * s_isypkfield, ht_tables and d_objrow are set by the constructor and CreateDataSet, which must
 * succeed before any load or save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;
using FDVSQL.BIM;
using FDVSQL.Objektklasser;
using HyperDocIntegration.HyperDocDatabase;

namespace FDVSQL
{
    /// <summary>
    /// Data object built at run time from the rows in objektklassedefinisjon for one category.
    /// There is one main table (the hovedtabell) plus detail tables, each described by an
    /// ISYTableDef held in ht_tables and keyed by the lower-case dataset table name.
    /// </summary>
    public class cISYObject: cObject
    {
        /// <summary>
        /// Comma-separated column list of the main table, filled in by CreateDataSet. GetData
        /// selects with it and ISYObjSelect exposes it.
        /// </summary>
        protected string s_isyfieldlist = "";
        /// <summary>
        /// Database name of the main table, set by CreateDataSet. It is the target of the main
        /// select and of the main-table writes in Save. GetData also compares it with "utstyr" and
        /// with the PROBLD family of names to decide extra work after loading.
        /// </summary>
        protected string s_isytablename = "";
        /// <summary>
        /// Dataset name of the main table. Most methods index ds_object with it, so it must be set
        /// before any load or save.
        /// </summary>
        protected string s_isy_dstablename = "";
        /// <summary>
        /// Order-by text appended as it stands to the main select. It is expected to include the
        /// "order by" keywords.
        /// </summary>
        protected string s_isy_mainorderby = "";
        /// <summary>
        /// Lower-case primary-key text of the main table, taken as it stands from pk_felt. It may
        /// be a comma-separated composite key, which GetPKWhere splits. NewObject compares it with
        /// "objectid" and "skjid" to choose how a new row gets its key, and CreateDataSet uses it
        /// as a single column name when it links code tables.
        /// </summary>
        protected string s_isypkfield = "";

        /// <summary>
        /// Set for categories prefixed "ISYKODE_". Such objects load whole code tables, not a
        /// single record.
        /// </summary>
        protected bool b_codeobject = false;
        /// <summary>
        /// Together with b_codeobject, this flag makes CreateDataSet collect the detail table keys
        /// in al_cond_tables. Only code objects then go on to get relations between those tables.
        /// </summary>
        protected bool b_reportobject = false;

        /// <summary>
        /// The main row, captured during Save when exactly one main row exists. Detail rows copy
        /// their relation fields from it.
        /// </summary>
        protected DataRow d_objrow = null;
        /// <summary>
        /// Table definitions keyed by lower-case dataset table name, each an ISYTableDef struct
        /// filled by the constructor. A Hashtable gives no defined order when its Keys are
        /// enumerated, so the loops in Save, GetData, DeleteData and CreateDataSet visit detail
        /// tables in no fixed order.
        /// </summary>
        protected Hashtable ht_tables = null;

        /// <summary>
        /// Static fields are shared by every instance. SimpleSearch overwrites both fields each
        /// time it builds a non-empty where clause, and leaves them unchanged otherwise.
        /// </summary>
        public static string LastWhereClauseForSimpleSearch;
        public static string LastSimpleSearchCategory;

        /// <summary>
        /// Empty until CreateDataSet has processed a main table. After that it holds the lower-case
        /// column names in database column order, followed by the display columns.
        /// </summary>
        public string ISYObjFields
        {
            get { return s_isyfieldlist; }
        }

        /// <summary>
        /// The select has no where or order by part. With fields "a, b" and table "t", it gives
        /// "select a, b from t".
        /// </summary>
        public string ISYObjSelect
        {
            get { return "select " + ISYObjFields + " from " + s_isytablename; }
        }
        /// <summary>
        /// Wraps neededmodulepriv. The constructor sets it from the main definition row's modul
        /// value, with any "DELETE_" prefix removed.
        /// </summary>
        public string NeededModulePrivilegie
        {
            get { return neededmodulepriv; }
            set { neededmodulepriv = value; }
        }

        /// <summary>
        /// Builds a delete statement with one positional "?" parameter for each key field, joined
        /// by "and". Errors are swallowed, so a failure here leaves no command behind.
        /// </summary>
        protected void SetISYObj_DeleteCommand(string s_tablename, string s_tabdbname, string[] isyepkfields)
        {
            try
            {
                string s_delsql;
                string s_where = "";
                // Each key field gets its own positional placeholder, in array order.
                // GenerateParameters receives the same array, so the parameters are created in the
                // order of the placeholders. For the single key objectid, the clause is "objectid
                // = ?".
                for (int i_pk = 0; i_pk < isyepkfields.Length; i_pk++)
                {
                    s_where = s_where + " and " + isyepkfields[i_pk] + " = ?";
                }
                // Removes the leading " and " (5 characters). For keys {a, b}, this gives "a = ?
                // and b = ?".
                if (s_where.Length > 0) s_where = s_where.Substring(5);
                s_delsql = "Delete from " + s_tabdbname + " where " + s_where; 
                // The command is registered on the shared connection first, and its parameters are
                // generated afterwards from the columns of s_tablename in ds_object.
                activeconn.NewDeleteCommand(s_delsql);
                cGenerateCommands.GenerateParameters(activeconn, ds_object, s_tablename,
                    "Delete", isyepkfields);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Builds an insert statement for one dataset table. The column list and the placeholder
        /// list are both generated from the same dataset table, so they match one for one. No key
        /// array is passed, since every listed column is inserted. Any error is swallowed and
        /// leaves no command behind.
        /// </summary>
        protected void SetISYObj_InsertCommand(string s_tablename, string s_tabdbname)
        {
            try
            {
                string s_inssql = "Insert into " + s_tabdbname + " (" +
                    cGenerateCommands.GenerateFieldList(ds_object, s_tablename) + ") values (" +
                    cGenerateCommands.GenerateInsertParamsList(ds_object, s_tablename) + ")";
                activeconn.NewInsertCommand(s_inssql);
                cGenerateCommands.GenerateParameters(activeconn, ds_object, s_tablename,
                    "Insert", null);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Builds an update statement whose set list is generated from the dataset table and whose
        /// where clause matches the key fields through positional parameters. Errors are swallowed,
        /// as in the other two command builders.
        /// </summary>
        protected void SetISYObj_UpdateCommand(string s_tablename, string s_tabdbname, string[] isyepkfields)
        {
            try
            {
                string s_delsql;
                string s_where = "";
                for (int i_pk = 0; i_pk < isyepkfields.Length; i_pk++)
                {
                    s_where = s_where + " and " + isyepkfields[i_pk] + " = ?";
                }
                // Same prefix trim as in the delete command. The where clause uses positional
                // parameters in the order of isyepkfields.
                if (s_where.Length > 0) s_where = s_where.Substring(5);
                s_delsql = "Update " + s_tabdbname + " set " +
                    cGenerateCommands.GenerateUpdateParamsList(ds_object, s_tablename) + " where " + s_where;
                activeconn.NewUpdateCommand(s_delsql);
                // The key array is passed so that the key parameters can follow the set
                // parameters, in the order of the placeholders in the where clause.
                cGenerateCommands.GenerateParameters(activeconn, ds_object, s_tablename,
                    "Update", isyepkfields);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Maps a document or image source to the relation table and event name. Any other sparam
        /// leaves the base table name and sets s_reltype and s_relevent to null.
        /// </summary>
        public override string FindRelationInfo(string sparam, ref DataSet dsvar_object, 
            out string svar_obj, out string s_reltablename, out string svar_cat, 
            out string svar_var, out string s_reltype, out string s_relevent)
        {
            string s_ret = "OK";
            s_reltablename = "objekt_rel_tekst";
            s_reltype = null;
            s_relevent = null;
            // All out parameters are given a value before the try block, so they are defined even
            // when an exception is caught further down.
            dsvar_object = null; svar_obj = null; svar_cat = null; svar_var = null;
            try
            {
                // The four document sources map to objekt_rel_tekst_d with type DOC. Only "Doc"
                // gets the event "New". For "DocLink", the result is objekt_rel_tekst_d, DOC and
                // NewRel_Doc.
                if (sparam == "Doc" || sparam == "DocFromDB" || sparam == "DocLink" || sparam == "DocFromIDA")
                {
                    s_reltablename = s_reltablename + "_d";
                    s_reltype = "DOC";
                    if (sparam == "Doc") s_relevent = "New"; else s_relevent = "NewRel_Doc";
                }
                else if (sparam == "Image" || sparam == "ImageFromDB")
                {
                    // Image sources work the same way. "Image" gives objekt_rel_tekst_i, IMG and
                    // New, and "ImageFromDB" gives objekt_rel_tekst_i, IMG and NewRel_Image.
                    s_reltablename = s_reltablename + "_i";
                    s_reltype = "IMG";
                    if (sparam == "Image") s_relevent = "New";
                    else s_relevent = "NewRel_Image";
                }
                // s_reltablename is never null at this point, so the object, category and variant
                // are always filled, falling back to the calling node when the object's own values
                // are null.
                if (s_reltablename != null)
                {
                    dsvar_object = ds_object;
                    // When sobjectid is null and a calling node exists, its node code is used. For
                    // example, a node code of "123" gives svar_obj "123". With no calling node,
                    // the null object id is passed on as it stands.
                    if (sobjectid == null && callingnode != null) svar_obj = callingnode.NodeCode;
                    else svar_obj = sobjectid;

                    if (sobjcategory == null && callingnode != null) svar_cat = callingnode.ObjectCategory;
                    else svar_cat = sobjcategory;

                    if (sobjvariant == null && callingnode != null) svar_var = callingnode.ObjectCatType;
                    else svar_var = sobjvariant;
                }
            }
            catch (DatabaseException db_err)
            {
                cUserMessage.ShowMessage(db_err.DatabaseMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
            // The result is "OK" even when an exception was caught and shown, so a caller cannot
            // detect a failure from the return value.
            return s_ret;
        }

        /// <summary>
        /// Creates a standard job specification from this object's t270jobb_det rows. It writes an
        /// RTF text built from the std_taskproc_det descriptions in one transaction and returns the
        /// new node, or null if the user declines or something fails.
        /// </summary>
        public cNodeType GenerateJSFromStd()
        {
            string s_ret = "OK";
            cNodeType jtnode = null;
            
            try
            {
                // "STD" is the default name, used when no existing specification starts with
                // "STD".
                string jsname = "STD";
                string s_jstable = "t29jobb_spesifikasjon";
                int i_rw = 0;
                // Without a t29jobb_spesifikasjon table in the dataset, nothing is created and
                // null is returned.
                if (ds_object.Tables[s_jstable] != null)
                {
                    foreach (DataRow dr in ds_object.Tables[s_jstable].Rows)
                    {
                        // Counts every specification whose code starts with "STD", including "STD"
                        // itself and numbered ones such as "STD1".
                        if (dr["jobbspes_k"].ToString().StartsWith("STD")) i_rw++;
                    }


                    // With no existing STD specification, the answer is taken as Yes and no
                    // question is asked.
                    string s_ans = "Yes";                    

                    // If specifications starting with "STD" already exist, the user is asked to
                    // confirm, and the new one is numbered by that count. With two existing, the
                    // new name is "STD2".
                    if (i_rw > 0)
                    {
                        s_ans = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("STDJSEXISTS"), cStartData.JTAppMainName);
                        jsname = "STD" + i_rw.ToString();
                    }

                    if (s_ans == "Yes")
                    {
                        // The new record, its generated detail rows and the blob text are
                        // committed together. Both catch blocks roll back.
                        activeconn.BeginTransaction();

                        // The job specification object is given the same connection that holds the
                        // open transaction.
                        cJobSpes jsobj = new cJobSpes(activeconn);
                        // ObjectID of this object becomes the parent, and the category is PRKSKJ.
                        // The lines below then overwrite the code, category and heading of its
                        // first row.
                        jsobj.NewObject(ObjectID, "PRKSKJ", null);
                        jsobj.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["jobbspes_k"] = jsname;
                        jsobj.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["kategori"] = "PRKSKJ";
                        // The heading is the STDSKJ message text, a space, and the navn of this
                        // object's first main row.
                        jsobj.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["ovskrift"] = cJTApplicationText.GetUserMessage("STDSKJ") + " " + ds_object.Tables[ObjectTableName].Rows[0]["navn"].ToString(); 

                        // EndEdit ends any pending edit on the row before it is saved.
                        jsobj.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0].EndEdit();

                        s_ret = jsobj.Save();
                        // A failed save aborts the transaction through the DatabaseException
                        // catch.
                        if (s_ret != "OK") throw new DatabaseException(s_ret);

                        // The key is read after the save and is used below as the key for the blob
                        // write.
                        string objid = jsobj.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["objectid"].ToString();
                        // RTF header with one font entry, f0, and a font size of fs17. In RTF, fs
                        // counts half-points, so this is 8.5 point text. The group stays open
                        // until the closing braces are appended after the loop.
                        string rtfcontrols = @"{\rtf1" +
                                @"{\fonttbl{\f0 Tahoma;}}" +
                                @"{\f0\fs17";

                        // The taskproc_code of the first main row selects which standard
                        // definitions are looked up for every detail row.
                        string taskproc = ds_object.Tables[ObjectTableName].Rows[0]["taskproc_code"].ToString();
                        // One query is run for each t270jobb_det row, matching its tek_nr to
                        // isyindex in std_taskproc_det.
                        foreach (DataRow dr in ds_object.Tables["t270jobb_det"].Rows)
                        {
                            // isyindex ties each detail row to its standard definition. Rows
                            // without a definition are left out of the text.
                            string s_sqlstd = "select taskproc_code, description_" + cStartData.LangSuffix + ", unit, fieldtype, isyfieldmapping from std_taskproc_det where taskproc_code = '" + taskproc.Replace("'", "''") + "' and isyindex = " + SqlLiteral(dr["tek_nr"].ToString(), true);
                            DataTable dt_std = new DataTable();
                            // A failed lookup aborts the whole generation and rolls back the new
                            // specification.
                            s_ret = activeconn.GetDataTable(dt_std, s_sqlstd);
                            if (s_ret != "OK") throw new DatabaseException(s_ret);
                            if (dt_std.Rows.Count > 0)
                            {
                                // The description column is chosen by the language suffix, so a
                                // suffix of "no" reads description_no.
                                string descr = dt_std.Rows[0]["description_" + cStartData.LangSuffix].ToString();
                                string unit = dt_std.Rows[0]["unit"].ToString();
                                string taskprocval = dr["tekn_verdi"].ToString();
                                // A unit is appended after a space, so the value 20 with the unit
                                // mm gives "20 mm".
                                if (unit.Length > 0) taskprocval = taskprocval + " " + unit;
                                // For COMBOBOX fields, the stored value is a code. GetText
                                // replaces taskprocval with the value text found in
                                // std_taskproc_det_values, so the unit appended above is not kept
                                // when a text is found.
                                if (dt_std.Rows[0]["fieldtype"].ToString().StartsWith("COMBOBOX"))
                                {
                                    string s_sqlstdval = "select description_" + cStartData.LangSuffix + " from std_taskproc_det_values where taskproc_code = '" + taskproc.Replace("'", "''") + "' and isyindex = " + SqlLiteral(dr["tek_nr"].ToString(), true) + " and value_code = " + SqlLiteral(dr["tekn_verdi"].ToString(), true);
                                    s_ret = activeconn.GetText(s_sqlstdval, ref taskprocval);
                                    // A combo value with no matching value text falls back to the
                                    // raw stored value and does not fail.
                                    if (s_ret == "NOTVALID")
                                    {
                                        s_ret = "OK";
                                        taskprocval = dr["tekn_verdi"].ToString();
                                    }
                                    if (s_ret != "OK") throw new DatabaseException(s_ret);
                                }
                                // Each detail becomes one RTF paragraph: the description in bold,
                                // a tab, then the value with its unit.
                                rtfcontrols = rtfcontrols + @"\pard{\b " + descr + "}" + @"\tab " + taskprocval + @"\par";
 
                            }
                        }

                        // The first brace closes the font-size group and the second closes the rtf
                        // group opened in the header.
                        rtfcontrols = rtfcontrols + @"}}";
                        
                        byte[] bytes = Encoding.UTF8.GetBytes(rtfcontrols);
                        MemoryStream memstr = new MemoryStream(bytes.Length);
                        memstr.Write(bytes, 0, bytes.Length);
                        memstr.Position = 0;

                        string[] pkvalues = new string[] { objid };
                        // The stream built just above is replaced: the blob is written from the
                        // Encoding.Default bytes, not from the UTF-8 bytes.
                        memstr = new MemoryStream(Encoding.Default.GetBytes(rtfcontrols));

                        // The RTF text is written to the TEKST column of T29JOBB_SPESIFIKASJON for
                        // the new object id, with the format "rtf".
                        s_ret = cDBDoc.UpdateBlobText(activeconn,
                                ref memstr, pkvalues, "T29JOBB_SPESIFIKASJON", "TEKST", "rtf");
                        if (s_ret != "OK") throw new DatabaseException(s_ret);

                        // The commit comes only after the record, its details and the blob text
                        // have all been written.
                        activeconn.Commit();

                        DataRow d_row = jsobj.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0];
                        // The node is built from the saved row after the commit, so a node is
                        // returned only on full success.
                        jtnode = new cNodeType(activeconn, d_row, d_row.Table.TableName);
                    }
                }
            }
            catch (DatabaseException db_err)
            {
                // Any failure shows its message and returns null, because jtnode is assigned only
                // after the commit.
                activeconn.Rollback();
                cUserMessage.ShowMessage(db_err.DatabaseMessage);
            }
            catch (Exception err)
            {
                activeconn.Rollback();
                cUserMessage.ShowMessage(err.Message);
            }

            return jtnode;
        }

        /// <summary>
        /// Builds the empty DataTables from the column metadata in isyfdvtabcolumns, plus the extra
        /// display columns. Any exception leaves ds_object null.
        /// </summary>
        protected override void CreateDataSet()
        {
            string s_ret = "OK";
            try
            {
                // Collects the keys of detail tables. Entries are added only for report or code
                // objects, and only code objects use them further down.
                ArrayList al_cond_tables = new ArrayList();

                // An existing dataset is reused, and the new tables are added to it.
                if (ds_object == null) ds_object = new DataSet();

                if (ht_tables != null && ht_tables.Count > 0)
                {
                    foreach (object tabkey in ht_tables.Keys)
                    {
                        ISYTableDef t_def = (ISYTableDef)ht_tables[tabkey];
                        string s_tabledbname = t_def.s_table_dbname;

                        DataSet dsdef = new DataSet();

                        // Column metadata is looked up by the upper-case database name and read in
                        // column_id order, so the DataTable keeps the database column order.
                        s_ret = activeconn.GetDataSet(dsdef, t_def.s_tablename, "select * from isyfdvtabcolumns where table_name = '" + s_tabledbname.ToUpper().Replace("'", "''") + "' order by column_id");

                        if (s_ret != "OK") throw new DatabaseException(s_ret);

                        // A definition whose metadata query returns no table adds nothing to the
                        // dataset.
                        if (dsdef.Tables.Count > 0)
                        {
                            // The DataTable name is the lower-case dataset name, which is the key
                            // used for it in ht_tables.
                            DataTable dt = new DataTable(t_def.s_tablename.ToLower());
                            // Only the main definition sets the shared main-table fields that the
                            // selects and saves rely on. s_objecttablename is set to the same
                            // dataset name.
                            if (t_def.b_hovedtabell)
                            {
                                // The field list is reset for the main table, so a second call
                                // rebuilds it rather than appending to it.
                                s_isyfieldlist = "";
                                s_isytablename = t_def.s_table_dbname;
                                s_isy_dstablename = t_def.s_tablename;
                                s_objecttablename = s_isy_dstablename;
                                s_isypkfield = t_def.s_pkfields;
                                s_isy_mainorderby = t_def.s_orderby;
                            }
                            foreach (DataRow row in dsdef.Tables[0].Rows)
                            {
                                // The provider decides which types are left out. Under SQL Server,
                                // types ending in VARBINARY are skipped. Under any other provider,
                                // types ending in LOB, such as BLOB and CLOB, are skipped.
                                if (cStartData.DBProvider == "SQLServer")
                                {
                                    // Binary and large-object columns are kept out of the dataset
                                    // and out of the main select list.
                                    if (!row["data_type"].ToString().EndsWith("VARBINARY"))
                                    {
                                        // The .NET type comes from GetNetDataType, which receives
                                        // the lower-case data type and scale.
                                        DataColumn dc =
                                            new DataColumn(row["column_name"].ToString().ToLower(),
                                            cGenerateCommands.GetNetDataType(row["data_type"].ToString().ToLower(),
                                            row["data_scale"].ToString().ToLower()));
                                        // The schema length is applied only to string columns, so
                                        // an over-long value fails when it is written into the
                                        // row.
                                        if (row["data_length"].ToString().Length > 0 &&
                                            dc.DataType == typeof(string)) dc.MaxLength = Convert.ToInt32(row["data_length"]);
                                        dt.Columns.Add(dc);
                                        if (t_def.b_hovedtabell)
                                            s_isyfieldlist = s_isyfieldlist + ", " + row["column_name"].ToString().ToLower();
                                    }
                                }
                                else
                                {
                                    // Same column handling as the SQL Server branch, with the LOB
                                    // filter in place of VARBINARY.
                                    if (!row["data_type"].ToString().EndsWith("LOB"))
                                    {
                                        DataColumn dc =
                                            new DataColumn(row["column_name"].ToString().ToLower(),
                                            cGenerateCommands.GetNetDataType(row["data_type"].ToString().ToLower(),
                                            row["data_scale"].ToString().ToLower()));
                                        if (row["data_length"].ToString().Length > 0 &&
                                            dc.DataType == typeof(string)) dc.MaxLength = Convert.ToInt32(row["data_length"]);
                                        dt.Columns.Add(dc);
                                        if (t_def.b_hovedtabell)
                                            s_isyfieldlist = s_isyfieldlist + ", " + row["column_name"].ToString().ToLower();
                                    }
                                }
                            }
                            // Extra display columns carry a type prefix: n_ for number, v_ for
                            // text, d_ for date, byte_ for binary. The prefix is stripped from the
                            // column name, so "n_area" becomes the numeric column "area". A name
                            // with no prefix becomes text.
                            foreach (string colname in t_def.fullDisplayList)
                            {
                                // Display columns default to text when their name has no known
                                // prefix.
                                string datatype = "varchar2";
                                string colnamefield = colname;
                                // Substring(0, 2) throws on a one-character name. That exception
                                // reaches the catch and leaves ds_object null.
                                if (colname.ToLower().Substring(0, 2) == "n_")
                                {
                                    datatype = "number";
                                    colnamefield = colname.Substring(2).ToLower();
                                }
                                else if (colname.ToLower().Substring(0, 2) == "v_")
                                {
                                    datatype = "varchar2";
                                    colnamefield = colname.Substring(2).ToLower();
                                }
                                else if (colname.ToLower().Substring(0, 2) == "d_")
                                {
                                    datatype = "date";
                                    colnamefield = colname.Substring(2).ToLower();
                                }
                                else if (colname.ToLower().StartsWith("byte_"))
                                {
                                    datatype = "byte[]";
                                    colnamefield = colname.Substring(5).ToLower();
                                }
                                // The column name is trimmed before it is added. The main field
                                // list receives the untrimmed name.
                                dt.Columns.Add(new DataColumn(colnamefield.Trim(), cGenerateCommands.GetNetDataType(datatype, "")));
                                if (t_def.b_hovedtabell)
                                    s_isyfieldlist = s_isyfieldlist + ", " + colnamefield;

                            }
                            // Drops the leading ", " that each append adds.
                            if (t_def.b_hovedtabell && s_isyfieldlist.Length > 0) s_isyfieldlist = s_isyfieldlist.Substring(2);
                            // The table is added only after all its columns exist, so it enters
                            // the dataset complete.
                            ds_object.Tables.Add(dt);
                            if (b_reportobject || b_codeobject)
                            {
                                if (!t_def.b_hovedtabell) al_cond_tables.Add(tabkey);
                            }
                        }
                    }
                    // Only report and code objects fill al_cond_tables, and only code objects get
                    // relations below.
                    if (al_cond_tables.Count > 0)
                    {
                        for (int i = 0; i < al_cond_tables.Count; i++)
                        {
                            // For code objects, each detail table is linked to the main table on
                            // the same primary-key column name. Constraints are switched off so
                            // that detail rows without a parent can still load.
                            if (b_codeobject && s_isy_dstablename != null && s_isy_dstablename.Length > 0)
                            {
                                ISYTableDef t_def = (ISYTableDef)ht_tables[al_cond_tables[i]];
                                // Parent and child columns share the name s_isypkfield, so each
                                // linked detail table must have a column with the main key's name.
                                DataColumn[] parent_columns = new DataColumn[]{ ds_object.Tables[s_isy_dstablename].Columns[s_isypkfield]};
                                DataColumn[] child_columns = new DataColumn[]{ ds_object.Tables[t_def.s_tablename].Columns[s_isypkfield]};
                                // The relation name is "ISYKODE_" plus the upper-case table name.
                                // For the table "kode_det", that is "ISYKODE_KODE_DET".
                                DataRelation datarelation = new DataRelation("ISYKODE_" + t_def.s_tablename.ToUpper(), parent_columns, child_columns);
                                ds_object.Relations.Add(datarelation);
                                ds_object.EnforceConstraints = false;
                            }
                        }
                    }
                }
            }
            catch(Exception)
            {
                // Any failure leaves ds_object null, so later calls that index ds_object fail.
                ds_object = null;
            }
        }

        /// <summary>
        /// Marks all detail rows, and then the single main row, as deleted. The database delete
        /// happens later, in Save.
        /// </summary>
        public override string DeleteData()
        {
            // The privilege check comes first. A refusal is returned without any row being marked.
            string s_ret = CheckPrivilegies("Delete");
            if (s_ret != "OK")
                return s_ret;

            if (ht_tables != null && ht_tables.Count > 0)
            {
                foreach (object tabkey in ht_tables.Keys)
                {
                    // The main table is skipped here and handled below. A definition without a
                    // table in the dataset is also skipped.
                    if (tabkey.ToString() != s_isy_dstablename && ds_object.Tables[tabkey.ToString()] != null)
                        foreach (object drf in ds_object.Tables[tabkey.ToString()].Rows)
                            ((DataRow)drf).Delete();
                }
            }

            // The main row is deleted only when exactly one is loaded. In a multi-row code table,
            // only the detail rows are marked.
            if (ds_object.Tables[s_isy_dstablename].Rows.Count == 1)
                ds_object.Tables[s_isy_dstablename].Rows[0].Delete();
            // The result of base.DeleteData is returned as this method's result.
            return base.DeleteData();
        }
        /// <summary>
        /// Creates and adds one new main row with the parent and category defaults. Database errors
        /// are shown to the user and leave no row added.
        /// </summary>
        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            // The calling node is stored before the privilege check, so it is set even when the
            // insert is refused.
            callingnode = call_node;

            int i_objid = 0;
            string s_ret = "OK";

            try
            {
                s_ret = CheckPrivilegies("Insert");
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                // The category is set before the row is built, so the special-value rules in Save
                // see it.
                sobjcategory = scat;

                // The new row is added to the table only at the end, so an exception before that
                // leaves the table unchanged.
                DataRow new_row = ds_object.Tables[s_isy_dstablename].NewRow();

                // objid is written only where the main table actually has that column.
                bool b_objid_exists = ds_object.Tables[s_isy_dstablename].Columns.Contains("objid");
                bool b_eiendom = false;

                string s_parent_cat = null;
                if (call_node != null)
                {
                    // b_eiendom stops a negative parent id from being used as objid further down.
                    if (call_node.ObjectCategory == "UTEANL")
                        b_eiendom = true;
                    s_parent_cat = call_node.ObjectCategory;
                }

                DataRow dr_parent = null;
                // A parent of type proland puts its own objectid into the new row's objid.
                if (cObject.GetObjectData(activeconn, sParent, ref dr_parent, true, null, s_parent_cat).ToLower() == "proland"
                    && dr_parent != null)
                {
                    if (b_objid_exists)
                        new_row["objid"] = dr_parent["objectid"];
                }

                // A parent row with any of the three property codes has its codes copied into the
                // new row and into ht_parentcodes by SetParentCodes.
                if (dr_parent != null &&
                    (dr_parent.Table.Columns.Contains("pro_code") ||
                            dr_parent.Table.Columns.Contains("probld_code") ||
                            dr_parent.Table.Columns.Contains("proground_code")))
                {
                        if (ht_parentcodes == null)
                            ht_parentcodes = new ParentCodes();

                        cCommonSQL.SetParentCodes(dr_parent, ref new_row, ref ht_parentcodes);
                      
                        // For TILTAK, the parent's objid is copied as well, when the parent has
                        // that column.
                        if (scat == "TILTAK")
                        {
                            if (dr_parent.Table.Columns.Contains("objid"))
                            new_row["objid"] = dr_parent["objid"];
                      
                            // pro_code must be at least four characters long, so that its last
                            // four can be taken.
                            if (dr_parent.Table.Columns.Contains("pro_code") && dr_parent["pro_code"].ToString().Length > 3)
                            {
                                string s_ecoact_code;
                                // Builds the economy activity code from "2797" and the last four
                                // characters of pro_code. For pro_code "P01234", that gives
                                // "27971234". It is set only if exactly one such code exists.
                                s_ecoact_code = "2797" + dr_parent["pro_code"].ToString().Substring(dr_parent["pro_code"].ToString().Length - 4);
                                if (FDVLib.HelpClasses.GetDBInt("select count(*) from ecoact where ecoact_code = '" + s_ecoact_code.Replace("'", "''") + "'") == 1)
                                    new_row["ecoact_code"] = s_ecoact_code;
                            }
                        }
                }
                else if(call_node != null && call_node.ObjectCategory.StartsWith("BIM"))
                {
                    if (ht_parentcodes == null)
                        ht_parentcodes = new ParentCodes();

                    BIMHelpClass.SetBIMRelation(call_node, ref new_row, ref ht_parentcodes);
                }

                // A negative integer parent id is taken as the objid, but only for the categories
                // U and UTEOBJ.
                if (b_objid_exists && !b_eiendom && FDVLib.cFunctions.IsIntegerNumber(sParent) && sParent.StartsWith("-") && sParent.Length > 0 && sParent != "0")
                {
                    // For example, a parent "-15" with parent category U sets objid to "-15". A
                    // positive parent id is never used here.
                    if (s_parent_cat == "U" || s_parent_cat == "UTEOBJ")
                        new_row["objid"] = sParent;
                }

                if(scat == "MASTERB")
                {
                    // The equipment helper sets the new row's values and may change i_objectlevel
                    // through the ref parameter.
                    WELDEBEX.cEquipment.SetNewEquipValues(activeconn, new_row, sParent, scat, ObjectVariant, ref i_objectlevel);
                }
                else if (s_isypkfield == "objectid")
                {
                    // Get next Objectid !!!!!
                    s_ret = activeconn.NextObjectId(ref i_objid);
                    if (s_ret != "OK") throw new DatabaseException(s_ret);
                    // The fetched id becomes the key. The parent id goes into parent_objectid and
                    // parent_objid where those columns exist, and objtype receives the category.
                    new_row["objectid"] = i_objid;
                    if (new_row.Table.Columns.Contains("parent_objectid")) new_row["parent_objectid"] = sParent;
                    if (new_row.Table.Columns.Contains("parent_objid")) new_row["parent_objid"] = sParent;
                    if (new_row.Table.Columns.Contains("objtype")) new_row["objtype"] = scat;
                }
                else if (s_isypkfield == "skjid")
                {
                    // For skjid objects, a non-zero parent becomes a link row in park_rel_det_skj.
                    if (sParent != "0" && ds_object.Tables["park_rel_det_skj"] != null)
                    {
                        DataRow d_relrow = ds_object.Tables["park_rel_det_skj"].NewRow();
                        d_relrow["objectid"] = sParent;
                        ds_object.Tables["park_rel_det_skj"].Rows.Add(d_relrow);
                    }
                }
                else if (scat == "UTEANL" && sParent != null && sParent.Length > 0)
                {
                    // Under an UTEANLGRP node the parent code is the group code, and under a
                    // BYDELER node it is the town code.
                    if (call_node != null && call_node.ObjectCategory == "UTEANLGRP" && new_row.Table.Columns.Contains("prolandgroup_code")) 
                        new_row["prolandgroup_code"] = sParent;
                    if (call_node != null && call_node.ObjectCategory == "BYDELER" && new_row.Table.Columns.Contains("protown_code")) 
                        new_row["protown_code"] = sParent; 
                }
                else if (scat == "UTEOBJ" && sParent != null && sParent.Length > 0)
                {
                    // For UTEOBJ, the parent code is taken as the proland_code.
                    if (new_row.Table.Columns.Contains("proland_code")) new_row["proland_code"] = sParent;
                }
                
                // This chain is separate from the key-field chain above, so its category rules run
                // whatever the key field is.
                if (scat == "PRO" && sParent != null && sParent.Length > 0)
                {
                    // Under a PROGRP node the parent code goes to progroup_code, and under a
                    // PROTOWN node it goes to protown_code.
                    if (call_node != null && call_node.ObjectCategory == "PROGRP" && new_row.Table.Columns.Contains("progroup_code")) 
                        new_row["progroup_code"] = sParent;
                    else if (call_node != null && call_node.ObjectCategory == "PROTOWN" && new_row.Table.Columns.Contains("protown_code")) 
                        new_row["protown_code"] = sParent; 
                }
                else if (scat == "FTADAMLIST" && sParent != null && sParent.Length > 0)
                {
                }
                else if (scat == "MVNDCON" && callingnode != null && callingnode.ObjectCategory != "MVNDCONCPROROOT")
                {
                    new_row["mvndcon_type"] = callingnode.NodeCode;
                }
                else if (scat == "MVNDCON" && callingnode != null && callingnode.ObjectCategory == "MVNDCONCPROROOT")
                {
                    new_row["fsmodule"] = "CPRO";
                }
                else if (scat == "CADRULE")
                {
                    // cadrule_id starts at 0. Since SetValuesForRow treats "0" as empty, a
                    // configured default can still replace it on save.
                    new_row["cadrule_id"] = 0;
                    if (call_node != null)
                    {
                        new_row["fsdraw_id_template"] = call_node.ParentNodeCode;
                    }
                }
                else if (scat == "TILTAK")
                {
                    // A measure created under a damage list takes its location and cost from that
                    // list row.
                    if (callingnode != null && callingnode.ObjectCategory == "FTADAMLIST" && new_row.Table.Columns.Contains("objid"))
                    {
                        try
                        {
                            DataSet ds = new DataSet();
                            // sParent is taken as the ftadamlist_id. The inner catch ignores any
                            // failure of this lookup, so the row is still added without these
                            // values.
                            s_ret = activeconn.GetDataSet(ds, "ftadamlist", "select * from ftadamlist where ftadamlist_id = " + SqlLiteral(sParent, true));
                            if (s_ret != "OK") throw new DatabaseException(s_ret);
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                // Satt p√•plassering
                                if (ds.Tables[0].Rows[0]["objid"].ToString().Length > 0)
                                {
                                    new_row["objid"] = ds.Tables[0].Rows[0]["objid"];
                                }

                                // Satt estimert kostnad
                                if (ds.Tables[0].Rows[0]["est_cost"].ToString().Length > 0)
                                {
                                    // The list's est_cost is copied into the measure's entr_kost.
                                    new_row["entr_kost"] = ds.Tables[0].Rows[0]["est_cost"];
                                }
                            }
                        }
                        catch { }
                    }
                }

                // Rows created from a TRE list get two fixed values, whatever the category.
                if (callingnode != null && callingnode.FromListType == "TRE")
                {
                    new_row["utstyr_k"] = "TRE";
                    new_row["objgrp_code"] = "ZK2.7";
                }

                ds_object.Tables[s_isy_dstablename].Rows.Add(new_row);
                // sobjectid stays "0" unless an objectid was fetched above.
                sobjectid = i_objid.ToString();
            }
            catch (DatabaseException db_err)
            {
                cUserMessage.ShowMessage(db_err.DatabaseMessage);
            }
        }

        /// <summary>
        /// Resolves a {fromcode...} default by token: a resource index, the next job order, or the
        /// task-procedure description as the heading.
        /// </summary>
        private void SetValueFromCode(string s_param, DataRow dr)
        {
            // The tokens are tested with Contains in a fixed order, and only the first match is
            // used.
            if (s_param.Contains("T135_RESSNR"))
            {
                int i_resnr = -1;
                // The resource index is looked up with the type "J" for the row's objectid.
                // i_resnr starts at -1 and is written to ressnr as the helper leaves it.
                cCommonSQL.GetResourceIndex(activeconn, dr["objectid"].ToString(), "J", ref i_resnr);
                dr["ressnr"] = i_resnr;
            }
            else if (s_param.Contains("T24_JOBBORDRE"))
            {
                // The next job order is found from the row's objid, parent_code and jobbspes_k.
                int i_jobborder = cJob.GetNextJobOrder(activeconn, dr["objid"].ToString(),
                            dr["parent_code"].ToString(), dr["jobbspes_k"].ToString());
                dr["jobbordre"] = i_jobborder;
            }
            else if(s_param.Contains("TASKPROC_NAME"))
            {
                // ovskrift receives the language-specific description of the row's taskproc_code.
                dr["ovskrift"] = FDVLib.HelpClasses.GetDBText("select description_" + cStartData.LangSuffix
                    + " from std_taskproc where taskproc_code = '" + dr["taskproc_code"].ToString().Replace("'", "''") + "'").ToString();
            }
        }

        /// <summary>
        /// Feedback-case rules. A rejected case gets status A and a rejecting user. A case cannot
        /// be both rejected and closed. Closing a case that is linked to an open order or defect
        /// asks the user whether to keep it open as W or F; otherwise it is closed with status L.
        /// </summary>
        private string SetSpecialValuesForFeedbackRow(DataRow dr)
        {
            string s_ret = "OK";
            try
            {
                // The rejection rules run before the closing rules, so a rejected row is already
                // at status A when the close request is checked.
                if (dr["forkastet"].ToString() == "J")
                {
                    if (dr["status"].ToString() != "A")
                    {
                        dr["status"] = "A";
                        // statusdato is stamped only when the status actually changes to A.
                        dr["statusdato"] = DateTime.Now;
                    }
                    // An existing forkast_id is kept. Only an empty one receives the current user.
                    if (dr["forkast_id"].ToString().Length == 0)
                        dr["forkast_id"] = cStartData.JTUser;
                }
                if (dr["closecase"].ToString() == "J")
                {
                    if (dr["forkastet"].ToString() == "J")
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CANNOTCLOSE"), cStartData.JTFormTitle);
                        // The close request is undone and the row keeps its rejected status.
                        dr["closecase"] = "N";
                    }
                    else if (dr["objectid"].ToString().Length > 0) // Koblet til en bestilling
                    {
                        // A linked order that is still open leads to a question. Yes keeps the
                        // case open at status W, and No closes it at L.
                        if (!cJob.IsJobClosed(activeconn, dr["objectid"].ToString()))
                        {
                            if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKWOCREATED"), cStartData.JTFormTitle) == "Yes")
                            {
                                dr["status"] = "W";
                                dr["closecase"] = "N";
                            }
                            else
                                dr["status"] = "L";
                        }
                        else
                            dr["status"] = "L";
                    }
                    else if (dr["feil_objectid"].ToString().Length > 0) // Koblet til feilmelding
                    {
                        // A linked defect follows the same pattern, with status F for keeping the
                        // case open.
                        if (!cDefect.IsDefectClosed(activeconn, dr["feil_objectid"].ToString()))
                        {
                            if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKDEFECTCREATED"), cStartData.JTFormTitle) == "Yes")
                            {
                                dr["status"] = "F";
                                dr["closecase"] = "N";
                            }
                            else
                                dr["status"] = "L";
                        }
                        else
                            dr["status"] = "L";

                    }
                    else
                        dr["status"] = "L";
                }
            }
            catch (DatabaseException db_err)
            {
                // Errors are returned as text, and the caller decides whether to stop.
                s_ret = db_err.DatabaseMessage;
            }
            catch (Exception err)
            {
                s_ret = err.Message;
            }

            return s_ret;
        }

        /// <summary>
        /// Derives stamps and dependent values for one row just before it is written. Errors are
        /// returned as text, not thrown.
        /// </summary>
        private string SetSpecialValuesForRow(string s_table, string s_tabledbname, DataRow dr)
        {
            string s_ret = "OK";
            try
            {
                // Both columns must exist before objid is compared with objid_tekst.
                if (dr.Table.Columns.Contains("objid") && dr.Table.Columns.Contains("objid_tekst"))
                {
                    // objid_tekst wins whenever the two differ.
                    if (dr["objid"].ToString() != dr["objid_tekst"].ToString())
                        dr["objid"] = dr["objid_tekst"];
                }
                if (dr.Table.Columns.Contains("status") && dr.Table.Columns.Contains("statusdato"))
                {
                    // Only a real status change stamps statusdato. A new row is stamped only if it
                    // has a status but no date.
                    if (dr.RowState == DataRowState.Modified && dr["status"].ToString() != dr["status", DataRowVersion.Original].ToString())
                        dr["statusdato"] = DateTime.Now;

                    // An added row that already has a statusdato keeps it.
                    if (dr.RowState == DataRowState.Added && dr["statusdato"].ToString().Length == 0 && dr["status"].ToString().Length > 0)
                        dr["statusdato"] = DateTime.Now;
                }
                if (dr.Table.Columns.Contains("godkjent") && dr.Table.Columns.Contains("godkjent_av") && dr.Table.Columns.Contains("godkjent_dato"))
                {
                    // Approval (godkjent) and rejection (avvist) follow the same rule: "J" records
                    // the current user and time, and any other value clears them. This happens on
                    // a change, or on insert when a value is present.
                    if (dr.RowState == DataRowState.Modified && dr["godkjent"].ToString() != dr["godkjent", DataRowVersion.Original].ToString())
                    {
                        if (dr["godkjent"].ToString() == "J")
                        {
                            dr["godkjent_av"] = cStartData.JTUser;
                            dr["godkjent_dato"] = DateTime.Now;
                        }
                        else
                        {
                            dr["godkjent_av"] = DBNull.Value;
                            dr["godkjent_dato"] = DBNull.Value;
                        }
                    }
                    if (dr.RowState == DataRowState.Added && dr["godkjent"].ToString().Length > 0)
                    {
                        if (dr["godkjent"].ToString() == "J")
                        {
                            dr["godkjent_av"] = cStartData.JTUser;
                            dr["godkjent_dato"] = DateTime.Now;
                        }
                        else
                        {
                            dr["godkjent_av"] = DBNull.Value;
                            dr["godkjent_dato"] = DBNull.Value;
                        }
                    }
                }
                if (dr.Table.Columns.Contains("avvist") && dr.Table.Columns.Contains("avvist_av") && dr.Table.Columns.Contains("avvist_dato"))
                {
                    if (dr.RowState == DataRowState.Modified && dr["avvist"].ToString() != dr["avvist", DataRowVersion.Original].ToString())
                    {
                        if (dr["avvist"].ToString() == "J")
                        {
                            dr["avvist_av"] = cStartData.JTUser;
                            dr["avvist_dato"] = DateTime.Now;
                        }
                        else
                        {
                            dr["avvist_av"] = DBNull.Value;
                            dr["avvist_dato"] = DBNull.Value;
                        }
                    }
                    if (dr.RowState == DataRowState.Added && dr["avvist"].ToString().Length > 0)
                    {
                        if (dr["avvist"].ToString() == "J")
                        {
                            dr["avvist_av"] = cStartData.JTUser;
                            dr["avvist_dato"] = DateTime.Now;
                        }
                        else
                        {
                            dr["avvist_av"] = DBNull.Value;
                            dr["avvist_dato"] = DBNull.Value;
                        }
                    }
                }
                // The feedback rules apply only to the MOTTAK category and only to the table
                // T142MOTTAK.
                if (sobjcategory == "MOTTAK" && s_tabledbname.ToUpper() == "T142MOTTAK")
                {
                    s_ret = SetSpecialValuesForFeedbackRow(dr);
                    // A failure in the feedback rules is rethrown, so its text is what this method
                    // returns.
                    if (s_ret != "OK") throw new Exception(s_ret);
                }
                if (sobjcategory == "ISYKODE_PROGROUND" && s_table.ToLower() == "proground")
                {
                    // Each part is treated as blank when it is empty or consists only of spaces.
                    if (dr["komm"].ToString() == "" || dr["komm"].ToString().Trim() == string.Empty)
                        dr["komm"] = "0";
                    if (dr["gnr"].ToString() == "" || dr["gnr"].ToString().Trim() == string.Empty)
                        dr["gnr"] = "0";
                    if (dr["bnr"].ToString() == "" || dr["bnr"].ToString().Trim() == string.Empty)
                        dr["bnr"] = "0";
                    if (dr["fnr"].ToString() == "" || dr["fnr"].ToString().Trim() == string.Empty)
                        dr["fnr"] = "0";
                    if (dr["snr"].ToString() == "" || dr["snr"].ToString().Trim() == string.Empty)
                        dr["snr"] = "0";
                    // A blank land-register code is built from its parts, with blank parts set to
                    // 0 beforehand. For example, 301, 12, 5, empty, empty gives "301-12/5/0/0".
                    if (dr["proground_code"].ToString() == "" || dr["proground_code"].ToString().Trim() == string.Empty)
                        dr["proground_code"] = dr["komm"] + "-" + dr["gnr"] + "/" + dr["bnr"] + "/" + dr["fnr"] + "/" + dr["snr"];
                }
                // For MVNDCON, every modified row records who changed it and when, where the
                // columns exist.
                if (sobjcategory == "MVNDCON" && dr.RowState == DataRowState.Modified) 
                {
                    if (dr.Table.Columns.Contains("changed_fsuser_code")) dr["changed_fsuser_code"] = cStartData.JTUser; 
                    if (dr.Table.Columns.Contains("changed_date")) dr["changed_date"] = DateTime.Now; 
                }

                // For tiltak
                if (sobjcategory == "TILTAK")
                {
                    if (s_table.ToLower() == "tiltak")
                    {
                        // Hent √∏konomisk aktivitet fra pro-modulen om det finnes der
                        if (dr["objid"].ToString().Length > 0)
                        {
                            // The economy activity is "2797" followed by the full pro_code, and is
                            // set only if that code exists.
                            string s_procode = FDVLib.HelpClasses.GetDBText("select pro_code from pro where objid = " + SqlLiteral(dr["objid"].ToString(), true)).ToString();
                            // Here the code is "2797" followed by the full pro_code, and any match
                            // count above zero is enough. For pro_code "P01234", that gives
                            // "2797P01234".
                            if (s_procode.Length > 0 && FDVLib.HelpClasses.GetDBInt("select count(*) from ecoact where ecoact_code = '2797" + s_procode.Replace("'", "''") + "'") > 0)
                                dr["ecoact_code"] = "2797" + s_procode;
                        }

                        bool b_decost = false;
                        // The cost counts as changed when its text differs from the original
                        // version of the row.
                        if (dr.RowState == DataRowState.Modified && dr["entr_kost"].ToString() != dr["entr_kost", DataRowVersion.Original].ToString())
                            // Forventet kostnad er endret
                            b_decost = true;

                        // A new row with any cost counts as changed.
                        if (dr.RowState == DataRowState.Added && dr["entr_kost"].ToString().Length > 0)
                            // Forventet kostnad er endret
                            b_decost = true;

                        // A changed expected cost (entr_kost) reprices every cost line. Type E is
                        // priced as antall percent of the cost: antall 25 on a cost of 2000 gives
                        // 500. All other types are set to 0.
                        if (b_decost && ds_object.Tables.Contains("tilt_kost"))
                        {
                            DataTable dt_costs = ds_object.Tables["tilt_kost"];
                            double d_exp_cost = 0;
                            try
                            {
                                // A cost that cannot be converted counts as 0, so every E line is
                                // then priced at 0.
                                d_exp_cost = Convert.ToDouble(dr["entr_kost"]);
                            }
                            catch { d_exp_cost = 0; }
                            foreach (DataRow dr_cost in dt_costs.Rows)
                            {
                                double d_cost_amount = 0;
                                if (dr_cost["kost_type"].ToString() == "E")
                                    try
                                    {
                                        d_cost_amount = Convert.ToDouble(dr_cost["antall"]) / 100 * d_exp_cost;
                                    }
                                    catch { d_cost_amount = 0; }
                                // pris is written only when its text differs from the computed
                                // amount.
                                if (dr_cost["pris"].ToString() != d_cost_amount.ToString()) dr_cost["pris"] = d_cost_amount;
                                // EndEdit ends the edit on each cost row, so the repricing is in
                                // place before the cost table is saved.
                                dr_cost.EndEdit();
                            }
                        }
                    }
                    else if(s_table.ToLower() == "tilt_kost")
                    {
                        // A single edited E line is priced from the first tiltak row, with the
                        // same percentage rule. A cost that cannot be read counts as 0.
                        if (dr["kost_type"].ToString() == "E" && ds_object.Tables.Contains("tiltak"))
                        {
                            double d_exp_cost = 0;
                            try
                            {
                                // Only the first tiltak row's cost is used, even if more rows are
                                // loaded.
                                d_exp_cost = Convert.ToDouble(ds_object.Tables["tiltak"].Rows[0]["entr_kost"]);
                            }
                            catch { d_exp_cost = 0; }

                            double d_cost_amount = 0;
                            try
                            {
                                d_cost_amount = Convert.ToDouble(dr["antall"]) / 100 * d_exp_cost;
                            }
                            catch { d_cost_amount = 0; }
                            if (dr["pris"].ToString() != d_cost_amount.ToString()) dr["pris"] = d_cost_amount;
                            dr.EndEdit();
                        }
                    }
                }

            }
            catch (DatabaseException db_err)
            {
                s_ret = db_err.DatabaseMessage;
            }
            catch (Exception err)
            {
                s_ret = err.Message;
            }

            return s_ret;
        }

        /// <summary>
        /// Fills one row before it is saved. The steps, in order: relation fields copied from the
        /// main row, then configured defaults for empty or "0" fields, then any missing keys, then
        /// detail post-insert work. The finally block makes sure the special-value rules always
        /// run.
        /// </summary>
        private string SetValuesForRow(string s_table, string s_tabledbname, DataRow dr)
        {
            string s_ret = "OK";
            
            try
            {
                // A table without a definition skips the relation, default and key steps, but the
                // finally block still applies the special-value rules to it.
                if (ht_tables.ContainsKey(s_table))
                {
                    ArrayList al_pkv = null;
                    // Relation fields tie a detail row to the main row captured in d_objrow.
                    ArrayList al_qvf = ((ISYTableDef)ht_tables[s_table]).al_rel_felter;
                    if (al_qvf != null && al_qvf.Count > 0)
                    {
                        for (int i = 0; i < al_qvf.Count; i++)
                        {
                            string s_qvf = al_qvf[i].ToString();
                            string s_coltocopy = s_qvf;
                            // A relation entry "a->b" copies main column a into detail column b. A
                            // plain "a" copies a into the column of the same name.
                            if (s_qvf.Contains("->"))
                            {
                                s_qvf = s_qvf.Substring(0, s_qvf.IndexOf("->"));
                                s_coltocopy = s_coltocopy.Substring(s_coltocopy.IndexOf("->")+2);
                            }
                            // d_objrow is null unless Save found exactly one main row, and then no
                            // relation value is copied.
                            if (d_objrow != null && d_objrow.Table.Columns.Contains(s_qvf))
                            {
                                // Since any difference triggers the copy, the detail value always
                                // ends up equal to the main row's value.
                                if (dr[s_coltocopy].ToString().Length == 0 || dr[s_coltocopy].ToString() == "0" ||
                                    (dr[s_coltocopy].ToString() != d_objrow[s_qvf].ToString()))
                                    dr[s_coltocopy] = d_objrow[s_qvf];
                            }
                        }
                    }

                    // Default entries are read without lower-casing, so literal values keep their
                    // case. The column part is lower-cased below.
                    al_qvf = ((ISYTableDef)ht_tables[s_table]).al_def_verdier;
                    if (al_qvf != null && al_qvf.Count > 0)
                    {
                        for (int i = 0; i < al_qvf.Count; i++)
                        {
                            string s_qvf = al_qvf[i].ToString();
                            string s_defval = s_qvf;
                            // A default entry is "column=value". Entries without "=" are ignored.
                            // The value may be {auto...}, {fromcode...}, {seq...}, {otherColumn},
                            // or a literal.
                            if (s_qvf.Contains("="))
                            {
                                s_qvf = s_qvf.Substring(0, s_qvf.IndexOf("=")).ToLower();
                                s_defval = s_defval.Substring(s_defval.IndexOf("=")+1);
                                if (dr.Table.Columns.Contains(s_qvf))
                                {
                                    // A default fills a column only when the column is empty or
                                    // holds "0". Any other existing value is kept.
                                    if (dr[s_qvf].ToString().Length == 0 || dr[s_qvf].ToString() == "0")
                                    {
                                        if (s_defval.ToLower().StartsWith("{auto"))
                                        {
                                            string s_seq = "0";
                                            string s_prefix = "";
                                            string s_suffix = "";
                                            // A bare "{auto}" has length 6 and keeps the defaults:
                                            // sequence "0", no prefix and no suffix.
                                            if (s_defval.Length > 6)
                                            {
                                                // {auto;seq;prefix;suffix}: the text between
                                                // "{auto;" and the closing "}" is split on ";". For
                                                // "{auto;5;A-;X}", that gives seq "5", prefix "A-"
                                                // and suffix "X".
                                                string s_seqdef = s_defval.Substring(6, s_defval.Length - 7);
                                                int i_sem = s_seqdef.IndexOf(";");
                                                if (i_sem > -1)
                                                {
                                                    s_seq = s_seqdef.Substring(0, i_sem);
                                                    s_seqdef = s_seqdef.Substring(i_sem+1);
                                                    i_sem = s_seqdef.IndexOf(";");
                                                    if (i_sem > -1)
                                                    {
                                                        s_prefix = s_seqdef.Substring(0, i_sem);
                                                        s_suffix = s_seqdef.Substring(i_sem+1);
                                                    }
                                                    else
                                                        s_prefix = s_seqdef;
                                                }
                                                else
                                                    s_seq = s_seqdef;
                                            }
                                            // The auto number is generated for the definition's
                                            // database table and this column.
                                            dr[s_qvf] = FDVLib.HelpClasses.GetAutoNumber(((ISYTableDef)ht_tables[s_table]).s_table_dbname,
                                                s_qvf, s_seq, s_prefix, s_suffix);
                                        }
                                        else if (s_defval.ToLower().StartsWith("{fromcode"))
                                        {
                                            // The whole default text is passed on, and
                                            // SetValueFromCode picks its token.
                                            SetValueFromCode(s_defval, dr);
                                        }
                                        else if (s_defval.ToLower().StartsWith("{seq"))
                                        {
                                            // A bare "{seq}" has no name, so the column is left as
                                            // it is.
                                            if (s_defval.Length > 5)
                                            {
                                                // {seqNAME} draws the next value from the sequence
                                                // NAME. For example, "{seqMY_SEQ}" reads MY_SEQ.
                                                string s_seq = s_defval.Substring(5, s_defval.Length - 6);
                                                int i_nextval = 0;
                                                // A failed sequence read aborts the rest of this
                                                // row's setup and returns the error text.
                                                s_ret = activeconn.NextSequenceId(ref i_nextval, s_seq);
                                                if (s_ret != "OK") throw new DatabaseException(s_ret);
                                                dr[s_qvf] = i_nextval;
                                            }
                                        }
                                        else if (s_defval.ToLower().StartsWith("{") && dr.Table.Columns.Contains(s_defval.Replace("{", "").Replace("}", "")))
                                        {
                                            dr[s_qvf] = dr[s_defval.Replace("{", "").Replace("}", "")];
                                        }
                                        else
                                            dr[s_qvf] = s_defval;
                                    }
                                }
                            }
                        }
                    }

                    // Key fields still empty or "0" after the defaults are filled in here.
                    al_pkv = ((ISYTableDef)ht_tables[s_table]).al_pk_felt;
                    if (al_pkv != null && al_pkv.Count > 0)
                    {
                        for (int i = 0; i < al_pkv.Count; i++)
                        {
                            if (dr[al_pkv[i].ToString()].ToString().Length == 0 ||
                                dr[al_pkv[i].ToString()].ToString() == "0")
                            {
                                if (al_pkv[i].ToString().ToLower() == "objid" || al_pkv[i].ToString().ToLower() == "objectid")
                                {
                                    int i_nextval = 0;
                                    // The result text of NextObjectId is not checked.
                                    activeconn.NextObjectId(ref i_nextval);
                                    // The fetched object id is stored only if it is negative.
                                    // sobjectid is updated either way.
                                    if (i_nextval < 0) dr[al_pkv[i].ToString()] = i_nextval;

                                    // sobjectid is overwritten for every key that is filled, so
                                    // the last key filled wins.
                                    sobjectid = i_nextval.ToString();
                                }
                                else if (al_pkv[i].ToString().ToLower().EndsWith("_id"))
                                {
                                    int i_nextval = -1;

                                    // A missing "_id" key comes from the sequence TABLE__COLUMN.
                                    // For example, cost_id in tilt_kost uses TILT_KOST__COST_ID.
                                    activeconn.NextSequenceId(ref i_nextval, s_table.ToUpper()+"__"+al_pkv[i].ToString().ToUpper());
                                    // The value is written only if the sequence returned 0 or
                                    // more. Otherwise the key stays empty.
                                    if (i_nextval > -1) dr[al_pkv[i].ToString()] = i_nextval;

                                    sobjectid = i_nextval.ToString();
                                }
                            }
                        }
                    }
                    // Only added rows run the insert hook. Since Save calls this method before its
                    // insert step, the hook runs before the row itself is written.
                    if (dr.RowState == DataRowState.Added) PostSaveEventsInsertDetail(dr);
                }
            }
            catch (DatabaseException db_err)
            {
                s_ret = db_err.DatabaseMessage;
            }
            catch (Exception err)
            {
                s_ret = err.Message;
            }
            finally
            {
                // The text returned by the special-value rules is not used. The result comes only
                // from the steps above.
                SetSpecialValuesForRow(s_table, s_tabledbname, dr);
            }

            return s_ret;
        }

        /// <summary>
        /// Runs from SetValuesForRow for each added row, before Save inserts that row. Database
        /// errors are returned as text. Other exceptions are passed to ExceptionHandling and leave
        /// the result at "OK".
        /// </summary>
        private string PostSaveEventsInsertDetail(DataRow drsaved)
        {
            string s_ret = "OK";

            try
            {
                // A new job specification under UTEANL gets one detail row for each standard line
                // of its task procedure, plus an optional quality-class override.
                if (ObjectCategory == "UTEANL" && drsaved.Table.TableName == "t29jobb_spesifikasjon")
                {
                    // One t270jobb_det row is inserted for each std_taskproc_det line of the task
                    // procedure, with isyindex as tek_nr and def_value as tekn_verdi.
                    var i_det_rw = FDVLib.HelpClasses.RunInsertCommand("insert into t270jobb_det (objid, tek_nr, tekn_verdi) (select " + SqlLiteral(drsaved["objectid"].ToString(), true) +
                        ", isyindex, def_value from std_taskproc_det where taskproc_code = '" +
                        drsaved["taskproc_code"].ToString().Replace("'", "''") + "')");

                    // Sjekker om det skal overstyres 
                    string s_qualityprocess = FDVLib.HelpClasses.GetDBText("select def_value from std_taskproc_det where taskproc_code = '" +
                        drsaved["taskproc_code"].ToString().Replace("'", "''") + "' and isyfieldmapping = 'kvalitet'").ToString();
                    // The quality class is written straight to the database with its own update,
                    // not into drsaved.
                    if (s_qualityprocess.Length > 0)
                        FDVLib.HelpClasses.RunUpdateCommand("update t29jobb_spesifikasjon set mwoprocclass_code = '" + s_qualityprocess.Replace("'", "''") +
                            "' where objectid = " + SqlLiteral(drsaved["objectid"].ToString(), true));
                }
            }
            catch (DatabaseException db_err)
            {
                s_ret = db_err.DatabaseMessage;
            }
            catch (Exception error)
            {
                cUserMessage.ExceptionHandling(error);
            }

            return s_ret;
        }

        /// <summary>
        /// Links a new measure created under a damage list through tilst_tiltak. It always accepts
        /// all changes in the dataset afterwards.
        /// </summary>
        private string PostSaveEventsInsert(DataRow drsaved)
        {
            string s_ret = "OK";

            try
            {
                if (callingnode != null && callingnode.ObjectCategory == "FTADAMLIST" && ObjectCategory == "TILTAK")
                {
                    // The link pairs the damage list id, taken from the calling node's code, with
                    // the new measure's objectid.
                    string s_adddet_sql = "insert into tilst_tiltak (ftadamlist_id, objectid) values (" + SqlLiteral(callingnode.NodeCode, true) + ", " + SqlLiteral(drsaved["objectid"].ToString(), true) + ")";
                    int recaffected = 0;
                    activeconn.NewInsertCommand(s_adddet_sql);
                    
                    // The insert command just registered on the connection is executed, and a
                    // failure ends up in s_ret.
                    s_ret = activeconn.ExecuteInsertSQL(ref recaffected);
                    if (s_ret != "OK") throw new DatabaseException(s_ret);
                }
            }
            catch (DatabaseException db_err)
            {
                s_ret = db_err.DatabaseMessage;
            }
            catch (Exception error)
            {
                cUserMessage.ExceptionHandling(error);
                s_ret = error.Message;
            }
            finally
            {
                // AcceptChanges runs whatever the outcome, so after this call the dataset has no
                // pending changes left.
                ds_object.AcceptChanges();
            }

            return s_ret;
        }

        /// <summary>
        /// Writes all pending changes in this order: deletes (details before the main table), then
        /// updates (main table before details), then inserts (main table before details).
        /// Afterwards it refreshes the hierarchy and, when names or codes changed, the HyperDoc
        /// data.
        /// </summary>
        public override string Save()
        {
            string s_ret = "OK";
            try
            {
                // With nothing pending, the save returns "OK" without checking privileges.
                if (!ds_object.HasChanges())
                    return s_ret;

                // Each kind of pending change is checked for its privilege before anything is
                // written, so a refusal stops the save before any table is touched.
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    s_ret = CheckPrivilegies("Insert");
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    s_ret = CheckPrivilegies("Update");
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }
                // Deleting rows requires the Update privilege, not Delete.
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    s_ret = CheckPrivilegies("Update");
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                }

                object cDVobjects = null;
                bool b_reloadFacade = false;
                DataTable d_mainrows = ds_object.Tables[s_isy_dstablename];

                // Key fields of the main table, passed to every main-table write below.
                List<string> pk_fields = FindPKFields(d_mainrows.TableName);

                // d_objrow is the same DataRow object as the main row, so any key filled in during
                // the main insert step is visible when detail rows copy their relation fields.
                if (d_mainrows.Rows.Count == 1)
                    d_objrow = d_mainrows.Rows[0];

                // Detail deletes run before the main delete, so detail rows are gone before their
                // main row is removed.
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    if (ht_tables != null && ht_tables.Count > 0)
                    {
                        foreach (object tabkey in ht_tables.Keys)
                        {
                            if (tabkey.ToString() != s_isy_dstablename && ds_object.Tables[tabkey.ToString()] != null)
                            {
                                DataTable dt = ds_object.Tables[tabkey.ToString()];
                                List<string> pk_fields_det = FindPKFields(dt.TableName);
                                // Changed rows are recorded for the hierarchy update, with the
                                // action letter D, U or I, before each table is written.
                                ObjektHierarki.AddChangedDVObjects(ref cDVobjects, dt.TableName, ds_object, "D");

                                s_ret = HelpClasses.DeleteFromTable(ds_object, dt.TableName,
                                    ((ISYTableDef)ht_tables[tabkey]).s_table_dbname, pk_fields_det, ((ISYTableDef)ht_tables[tabkey]).l_dsp_felter);
                                if (s_ret != "OK") throw new DatabaseException(s_ret);
                            }
                        }
                    }
                    ObjektHierarki.AddChangedDVObjects(ref cDVobjects, s_isy_dstablename, ds_object, "D");
                    try
                    {
                        s_ret = HelpClasses.DeleteFromTable(ds_object, s_isy_dstablename, s_isytablename, pk_fields,
                                ((ISYTableDef)ht_tables[s_isy_dstablename]).l_dsp_felter);
                    }
                    catch (DatabaseException err)
                    {
                        // ORA-02292 means child records still reference the row. It is reported to
                        // the user as "code in use".
                        if (err.DatabaseMessage.Contains("ORA-02292"))
                        {
                            s_ret = cJTApplicationText.GetUserMessage("CODEUSED");
                        }
                        else
                            s_ret = err.DatabaseMessage;
                        // The translated or original message is rethrown, and the outer catch
                        // returns it.
                        throw new DatabaseException(s_ret);
                    }
                }

                // Updates are written main table first, then each detail table.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    for (int i = 0; i < d_mainrows.Rows.Count; i++)
                    {
                        DataRow dr = d_mainrows.Rows[i];
                        if (dr.RowState == DataRowState.Modified)
                        {
                            // The text returned by SetValuesForRow is not checked here, so a
                            // failing default does not stop the update.
                            SetValuesForRow(d_mainrows.TableName, s_isytablename, dr);

                            // Beregn KA
                            if (dr.Table.Columns.Contains("ka") &&
                                dr.Table.Columns.Contains("bta") &&
                                dr.Table.Columns.Contains("nta"))
                            {
                                if (dr["bta"] == DBNull.Value || dr["nta"] == DBNull.Value)
                                {
                                    dr["ka"] = DBNull.Value;
                                }
                                else
                                {
                                    // ka is bta minus nta, so 120 and 100 give 20. It is null if
                                    // either input is null.
                                    dr["ka"] = (((double)dr["bta"]) - ((double)dr["nta"]));
                                }
                            }

                            // Beregn BRA
                            if (dr.Table.Columns.Contains("bra") &&
                                dr.Table.Columns.Contains("p_rom") &&
                                dr.Table.Columns.Contains("s_rom"))
                            {
                                // bra is null when either input is null.
                                if(dr["p_rom"] == DBNull.Value || dr["s_rom"] == DBNull.Value)
                                {
                                    dr["bra"] = DBNull.Value;
                                }
                                else
                                {
                                    // bra is p_rom plus s_rom, so 80 and 15 give 95.
                                    dr["bra"] = (((double)dr["p_rom"]) + ((double)dr["s_rom"]));
                                }
                            }

                            if (dr.Table.Columns.Contains("user_modified")) dr["user_modified"] = cStartData.JTUser;
                            if (dr.Table.Columns.Contains("date_modified")) dr["date_modified"] = DateTime.Now;
                            // The helpers set further modified-by and approval stamps. Their rules
                            // are defined in HelpClasses.
                            HelpClasses.TrySetModifiedByAndDate(dr);
                            HelpClasses.TrySetDrawingsApprovedByAndDate(dr);
                            // The timestamp column receives the current JTTicks value as text, on
                            // every modified row.
                            if (dr.Table.Columns.Contains(cStartData.timestampfieldname)) dr[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();
                            // Only the last modified row's result is kept for the facade reload.
                            b_reloadFacade = CheckNameOrCodeChanges(dr);
                            // EndEdit ends the row's edit before the table is written.
                            dr.EndEdit();
                        }
                    }

                    ObjektHierarki.AddChangedDVObjects(ref cDVobjects, s_isy_dstablename, ds_object, "U");
                    // Only after every modified main row has been prepared is the main table
                    // written in one call.
                    s_ret = HelpClasses.UpdateTable(ds_object, s_isy_dstablename, s_isytablename, pk_fields,
                                ((ISYTableDef)ht_tables[s_isy_dstablename]).l_dsp_felter);
                    if (s_ret != "OK") throw new DatabaseException(s_ret);

                    if (ht_tables != null && ht_tables.Count > 0)
                    {
                        foreach (object tabkey in ht_tables.Keys)
                        {
                            if (tabkey.ToString() != s_isy_dstablename && ds_object.Tables[tabkey.ToString()] != null)
                            {
                                DataTable dt = ds_object.Tables[tabkey.ToString()];
                                List<string> pk_fields_det = FindPKFields(dt.TableName);
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    DataRow dr = dt.Rows[i];
                                    if (dr.RowState == DataRowState.Modified)
                                    {
                                        SetValuesForRow(dt.TableName, ((ISYTableDef)ht_tables[tabkey]).s_table_dbname, dr);
                                        HelpClasses.TrySetModifiedByAndDate(dr);
                                        // Detail rows get the modified stamp and timestamp, but no
                                        // ka or bra calculation.
                                        if (dr.Table.Columns.Contains(cStartData.timestampfieldname)) dr[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();
                                        dr.EndEdit();
                                    }
                                }

                                ObjektHierarki.AddChangedDVObjects(ref cDVobjects, dt.TableName, ds_object, "U");
                                s_ret = HelpClasses.UpdateTable(ds_object, dt.TableName,
                                        ((ISYTableDef)ht_tables[tabkey]).s_table_dbname, pk_fields_det, ((ISYTableDef)ht_tables[tabkey]).l_dsp_felter);
                                if (s_ret != "OK") throw new DatabaseException(s_ret);
                            }
                        }
                    }
                }

                // Inserts are written main table first, then details, so the main row exists when
                // details referring to it are inserted.
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    // Set when at least one main row is added, so that the insert event runs.
                    bool b_printevent = false;
                    for (int i = 0; i < d_mainrows.Rows.Count; i++)
                    {
                        DataRow dr = d_mainrows.Rows[i];
                        if (dr.RowState == DataRowState.Added)
                        {
                            // SetValuesForRow runs before the area sums and stamps below, so keys
                            // and defaults exist when they are computed.
                            SetValuesForRow(d_mainrows.TableName, s_isytablename, dr);

                            // Beregn KA
                            if (dr.Table.Columns.Contains("ka") &&
                                dr.Table.Columns.Contains("bta") &&
                                dr.Table.Columns.Contains("nta"))
                            {
                                if (dr["bta"] == DBNull.Value || dr["nta"] == DBNull.Value)
                                {
                                    dr["ka"] = DBNull.Value;
                                }
                                else
                                {
                                    dr["ka"] = (((double)dr["bta"]) - ((double)dr["nta"]));
                                }
                            }

                            // Beregn BRA
                            if (dr.Table.Columns.Contains("bra") &&
                                dr.Table.Columns.Contains("p_rom") &&
                                dr.Table.Columns.Contains("s_rom"))
                            {
                                if (dr["p_rom"] == DBNull.Value || dr["s_rom"] == DBNull.Value)
                                {
                                    dr["bra"] = DBNull.Value;
                                }
                                else
                                {
                                    dr["bra"] = (((double)dr["p_rom"]) + ((double)dr["s_rom"]));
                                }
                            }

                            // Added rows get the creator stamps in place of the modified stamps.
                            if (dr.Table.Columns.Contains("signature")) dr["signature"] = cStartData.JTUser;
                            if (dr.Table.Columns.Contains("signature_dato")) dr["signature_dato"] = DateTime.Now;
                            if (dr.Table.Columns.Contains("user_created")) dr["user_created"] = cStartData.JTUser;
                            if (dr.Table.Columns.Contains("date_created")) dr["date_created"] = DateTime.Now;
                            HelpClasses.TrySetCreatedByAndDate(dr);
                            HelpClasses.TrySetDrawingsApprovedByAndDate(dr);
                            if (dr.Table.Columns.Contains(cStartData.timestampfieldname)) dr[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();

                            if (d_mainrows.TableName.ToLower().Equals("probld"))
                            {
                                if (dr["objid"].ToString().Length == 0)
                                {
                                    // An empty objid on a new building comes from OBJID_SEQ.
                                    dr["objid"] = HelpClasses.NextSequenceId("OBJID_SEQ");
                                }
                            
                                // With automatic building numbers turned on, the generated code
                                // also becomes building_cost_code. An empty result stops the save.
                                if (cStartData.GetJTParameter("AUT_BYGNING") == "true")
                                {
                                    // The prefix, number mask and suffix come from application
                                    // parameters.
                                    string prefix = cStartData.GetJTParameter("PROBLD_PREFIX");
                                    string mask = cStartData.GetJTParameter("PROBLD_SIFFER");
                                    string suffix = cStartData.GetJTParameter("PROBLD_SUFFIX");

                                    string probldCode = HelpClasses.GetAutoNumber("probld", "probld_code", mask, prefix, suffix);

                                    if(!string.IsNullOrWhiteSpace(probldCode))
                                    {
                                        dr["probld_code"] = probldCode;
                                        dr["building_cost_code"] = probldCode;
                                    }
                                    else
                                    {
                                        throw new DatabaseException(cJTApplicationText.GetUserMessage("CouldNotGenerateID"));
                                    }
                                }

                                else if (dr["probld_code"].ToString().Length == 0)
                                {
                                    // Without automatic numbering, a new building must already
                                    // carry a probld_code, or the save stops.
                                    throw new DatabaseException(cJTApplicationText.GetUserMessage("ProbldCodeMissing"));
                                }
                            }

                            if (d_mainrows.TableName.ToLower().Equals("probldflat"))
                            {
                                if (dr["objid"].ToString().Length == 0)
                                {
                                    dr["objid"] = HelpClasses.NextSequenceId("OBJID_SEQ");
                                }

                                if (cStartData.GetJTParameter("AUT_LEILIGHET") == "true")
                                {
                                    // The automatic flat code is written to the first flat row,
                                    // not to dr.
                                    ds_object.Tables["probldflat"].Rows[0]["probldflat_code"] = HelpClasses.NextSequenceId("PROBLDFLAT__PROBLDFLAT_CODE");
                                }

                                else if (dr["probldflat_code"].ToString().Length == 0)
                                {
                                    // Without automatic numbering, a new flat must already carry a
                                    // probldflat_code, or the save stops.
                                    throw new DatabaseException(cJTApplicationText.GetUserMessage("ProbldFlatCodeMissing"));
                                }
                            }

                            // Inserting into any of these four tables always asks for the facade
                            // reload.
                            if (d_mainrows.TableName.ToUpper() == "CUSTOM_REGION" ||
                                d_mainrows.TableName.ToUpper() == "PROBLD" ||
                                d_mainrows.TableName.ToUpper() == "PROBLDFLOOR" ||
                                d_mainrows.TableName.ToUpper() == "PROBLDZONE")
                            {
                                b_reloadFacade = true;
                            }
                            
                            dr.EndEdit();
                            b_printevent = true;
                        }
                    }

                    ObjektHierarki.AddChangedDVObjects(ref cDVobjects, s_isy_dstablename, ds_object, "I");
                    // All prepared main rows are inserted in one call. A failure stops the save
                    // before any detail is written.
                    s_ret = HelpClasses.InsertIntoTable(ds_object, s_isy_dstablename, s_isytablename, pk_fields,
                                ((ISYTableDef)ht_tables[s_isy_dstablename]).l_dsp_felter);
                    if (s_ret != "OK") throw new DatabaseException(s_ret);

                    if (ht_tables != null && ht_tables.Count > 0)
                    {
                        foreach (object tabkey in ht_tables.Keys)
                        {
                            if (tabkey.ToString() != s_isy_dstablename && ds_object.Tables[tabkey.ToString()] != null)
                            {
                                DataTable dt = ds_object.Tables[tabkey.ToString()];
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    DataRow dr = dt.Rows[i];
                                    if (dr.RowState == DataRowState.Added)
                                    {
                                        // Detail rows are prepared only after the main insert, so
                                        // their relation copies from d_objrow see the keys already
                                        // set on the main row.
                                        SetValuesForRow(dt.TableName, ((ISYTableDef)ht_tables[tabkey]).s_table_dbname, dr);
                                        HelpClasses.TrySetCreatedByAndDate(dr);
                                        if (dr.Table.Columns.Contains(cStartData.timestampfieldname)) dr[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();
                                        dr.EndEdit();
                                    }
                                }

                                List<string> pk_fields_det = FindPKFields(dt.TableName);
                                ObjektHierarki.AddChangedDVObjects(ref cDVobjects, dt.TableName, ds_object, "I");
                                s_ret = HelpClasses.InsertIntoTable(ds_object, dt.TableName,
                                        ((ISYTableDef)ht_tables[tabkey]).s_table_dbname, pk_fields_det, ((ISYTableDef)ht_tables[tabkey]).l_dsp_felter);
                                if (s_ret != "OK") throw new DatabaseException(s_ret);
                            }
                        }
                    }

                    // The post-insert event runs once, on the first main row.
                    if(b_printevent)
                    {
                        DataRow drsaved = d_mainrows.Rows[0];
                        // A failed post-insert event stops the save with its text. That event has
                        // already accepted all changes.
                        s_ret = PostSaveEventsInsert(drsaved);
                        if (s_ret != "OK") throw new DatabaseException(s_ret);
                    }
                }

                // Accepting changes clears row states, so the next Save call finds nothing to
                // write.
                ds_object.AcceptChanges();
                if (cDVobjects != null)
                {
                    ObjektHierarki cHobjekt = new ObjektHierarki();
                    // The hierarchy objects are updated only after the data has been written and
                    // accepted.
                    cHobjekt.UpdateChangedObjects(cDVobjects);
                }
                if (b_reloadFacade && Eiendom.UseHyperDocIntegration)
                {
                    // Each main row is passed on, but only the first call gets the flag set to
                    // true.
                    bool updateHyperDoc = true;
                    foreach (DataRow drsaved in d_mainrows.Rows)
                    {
                        // Only the first call asks for the HyperDoc database to be updated.
                        Eiendom.UpdateHyperDocDatabaseForArea((HyperDocDatabaseHandler)null, s_isy_dstablename, drsaved, false, updateHyperDoc);
                        updateHyperDoc = false;
                    }
                }
            }
            catch (DatabaseException db_err)
            {
                // Errors are returned as text without a rollback, so a caller that opened a
                // transaction must roll it back itself.
                s_ret = db_err.DatabaseMessage;
            }
            catch (Exception error)
            {
                cUserMessage.ExceptionHandling(error);
                s_ret = error.Message;
            }

            return s_ret;
        }
        
        /// <summary>
        /// Reports whether a name or code field that the facade depends on has changed. Only
        /// PROBLDZONE also watches the room sums.
        /// </summary>
        private bool CheckNameOrCodeChanges(DataRow d_row)
        {
            // Tables outside the four listed return false.
            bool b_reloadFacade = false;
            
            // The Original version is read, so this must only be called for modified rows, as Save
            // does.
            if(s_isy_dstablename.ToUpper() == "CUSTOM_REGION")
            {
                if(d_row["name"].ToString() != d_row["name",DataRowVersion.Original].ToString() ||
                   d_row["custom_region_code"].ToString() != d_row["custom_region_code", DataRowVersion.Original].ToString())
                {
                    b_reloadFacade = true;
                }
                
                else
                {
                    b_reloadFacade = false;
                }
            }
            
            if(s_isy_dstablename.ToUpper() == "PROBLD")
            {
                if(d_row["name"].ToString() != d_row["name",DataRowVersion.Original].ToString() ||
                   d_row["pro_code"].ToString() != d_row["pro_code", DataRowVersion.Original].ToString() ||
                   d_row["probld_code"].ToString() != d_row["probld_code", DataRowVersion.Original].ToString())
                {
                    b_reloadFacade = true;
                }
                else
                {
                    b_reloadFacade = false;
                }
            }
            if(s_isy_dstablename.ToUpper() == "PROBLDFLOOR")
            {
                if(d_row["description"].ToString() != d_row["description",DataRowVersion.Original].ToString() ||
                   d_row["probldfloor_code"].ToString() != d_row["probldfloor_code", DataRowVersion.Original].ToString() ||
                   d_row["probld_code"].ToString() != d_row["probld_code", DataRowVersion.Original].ToString())
                {
                    b_reloadFacade = true;
                }
                else
                {
                    b_reloadFacade = false;
                }
            }
            if(s_isy_dstablename.ToUpper() == "PROBLDZONE")
            {
                if(d_row["description"].ToString() != d_row["description",DataRowVersion.Original].ToString() ||
                   d_row["probldzone_code"].ToString() != d_row["probldzone_code",DataRowVersion.Original].ToString() ||
                   d_row["probld_code"].ToString() != d_row["probld_code", DataRowVersion.Original].ToString() ||
                   d_row["p_rom"].ToString() != d_row["p_rom", DataRowVersion.Original].ToString() ||
                   d_row["s_rom"].ToString() != d_row["s_rom", DataRowVersion.Original].ToString())
                {
                    b_reloadFacade = true;
                }
            }
            
            return b_reloadFacade;
        }

        /// <summary>
        /// Copies the key field names of a table definition into a new list, in the order given in
        /// pk_felt. Save passes this list to the delete, update and insert helpers.
        /// </summary>
        private List<string> FindPKFields(string s_table)
        {
            List<string>  a_fields=null;
            try
            {
                if (ht_tables.ContainsKey(s_table))
                {
                    ISYTableDef tf_table = (ISYTableDef)ht_tables[s_table];
                    if (tf_table.al_pk_felt != null && tf_table.al_pk_felt.Count > 0)
                    {
                        a_fields = new List<string>();
                        // Returns null, not an empty list, when the table has no definition or no
                        // primary-key fields; callers pass the result straight on to the table
                        // helpers.
                        for (int i = 0; i < tf_table.al_pk_felt.Count; i++)
                        {
                            a_fields.Add(tf_table.al_pk_felt[i].ToString());
                        }
                    }
                }
            }
            catch (DatabaseException db_err)
            {
                string s_mess = db_err.DatabaseMessage;
            }
            catch (Exception error)
            {
                cUserMessage.ExceptionHandling(error);
            }
            return a_fields;
        }

        /// <summary>
        /// Builds a SQL literal. With b_numeric set and a value that parses as a whole number, the
        /// number is emitted bare, so "42" gives 42. Anything else, including null (treated as
        /// empty), is quoted with single quotes doubled, so O'Brien gives 'O''Brien'.
        /// </summary>
        private static string SqlLiteral(string s_value, bool b_numeric)
        {
            // NumberStyles.Integer also allows leading and trailing spaces, so " 42 " becomes 42.
            // With b_numeric false, "42" becomes '42'.
            if (s_value == null) s_value = "";
            long l_value;
            // Invariant culture keeps the digits free of culture-specific signs or grouping, so
            // "-7" stays -7 in the SQL text.
            if (b_numeric && long.TryParse(s_value, NumberStyles.Integer, CultureInfo.InvariantCulture, out l_value))
                return l_value.ToString(CultureInfo.InvariantCulture);
            return "'" + s_value.Replace("'", "''") + "'";
        }

        /// <summary>
        /// Builds the where clause for a primary key. For a composite key, s_pkfields is
        /// comma-separated and s_nodecode carries the values joined by "-&gt;", in the same order.
        /// For example, "probld_code, probldfloor_code" with "B1-&gt;F2" gives probld_code = 'B1'
        /// and probldfloor_code = 'F2'.
        /// </summary>
        private string GetPKWhere(string s_table, string s_nodecode, string s_pkfields)
        {
            string s_where = "";
            // A composite key whose node code has no "->" cannot be matched, so the clause becomes
            // "1 = 2" and the query returns no rows.
            if (s_pkfields.IndexOf(",") > -1)
            {
                if (s_nodecode.IndexOf("->") > -1)
                {
                    bool b_ok = false;
                    string s_fields = s_pkfields;
                    string s_code = s_nodecode;
                    bool b_first = true;
                    while (!b_ok)
                    {
                            // Fields are split at commas and codes at "->". The remainders are
                            // trimmed after each split, so "a, b" with "1 -> 2" gives the pairs
                            // a/1 and b/2.
                            string s_field = "";
                            string s_pkv = "";
                            int i_fpos = s_fields.IndexOf(",");
                            int i_cpos = s_code.IndexOf("->");
                            // When fields remain but the code has run out of "->" separators, the
                            // whole clause is replaced with "1 = 2" so that a partial key never
                            // matches.
                            if (i_fpos > -1)
                            {
                                if (i_cpos > -1)
                                {
                                    s_field = s_fields.Substring(0, i_fpos);
                                    s_fields = s_fields.Substring(i_fpos + 1).Trim();
                                    s_pkv = s_code.Substring(0, i_cpos);
                                    s_code = s_code.Substring(i_cpos + 2).Trim();
                                }
                                else
                                {
                                    s_where = "1 = 2";
                                    b_ok = true;
                                }
                            }
                            else
                            {
                                // The last field takes all the code that is left.
                                s_field = s_fields;
                                s_fields = "";
                                s_pkv = s_code;
                                s_code = "";
                            }

                            if (b_first)
                            {
                                // Integer columns get a bare numeric literal and all other columns
                                // get a quoted literal, so the comparison fits the column type.
                                if (cGenerateCommands.JTDataType(ds_object.Tables[s_table].Columns[s_field].DataType.ToString()) == "int")
                                    s_where = s_field + " = " + SqlLiteral(s_pkv, true);
                                else
                                    s_where = s_field + " = '" + s_pkv.Replace("'", "''") + "'";
                                b_first = false;
                            }
                            else
                                if (cGenerateCommands.JTDataType(ds_object.Tables[s_table].Columns[s_field].DataType.ToString()) == "int")
                                    s_where = s_where + " and " + s_field + " = " + SqlLiteral(s_pkv, true);
                                else
                                    s_where = s_where + " and " + s_field + " = '" + s_pkv.Replace("'", "''") + "'";

                            // The loop ends once the last field has been consumed. Extra "->"
                            // segments in the code beyond the field count are ignored.
                            if (s_fields.Length == 0) b_ok = true;
                    }
                }
                else
                    s_where = "1 = 2";
            }
            else
                if (cGenerateCommands.JTDataType(ds_object.Tables[s_table].Columns[s_pkfields].DataType.ToString()) == "int")
                    s_where = s_pkfields + " = " + SqlLiteral(s_nodecode, true);
                else
                    s_where = s_pkfields + " = '" + s_nodecode.Replace("'", "''") + "'";

            return s_where;
        }

        /// <summary>
        /// Loads the main table and every detail table.
        /// </summary>
        public override void GetData(string s_nodecode)
        {
            GetData(s_nodecode, null);
        }
        /// <summary>
        /// With s_tablename set, only that table is queried again, and the tables that are not
        /// queried keep what they hold. The detail filters still use the first main row.
        /// </summary>
        public void GetData(string s_nodecode, string s_tablename)
        {
            string s_ret = "OK";

            try
            {
                // A refused Select privilege is shown to the user and nothing is loaded.
                s_ret = CheckPrivilegies("Select");
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);

                // A node code that starts with "where" is a filter, not an object id.
                if (!s_nodecode.StartsWith("where")) sobjectid = s_nodecode;
                // ObjectTableName is set to the main dataset table before any query.
                ObjectTableName = s_isy_dstablename;

                if (s_isy_dstablename != null && s_isy_dstablename.Length > 0)
                {
                    // The key filter is built even for code objects. It is kept as the detail
                    // filter when a detail has no relation fields.
                    string s_where = GetPKWhere(s_isy_dstablename, s_nodecode, s_isypkfield);
                    string s_cmd = " where " + s_where;
                    string s_parm = "";
                    string s_sqlquery = "";

                    if (ht_tables.ContainsKey(s_isy_dstablename)) s_sqlquery = ((ISYTableDef)ht_tables[s_isy_dstablename]).s_sql;

                    // Code objects and tool calls replace the key filter with the configured where
                    // clause. For ISYKODE...STD types, they filter on the module instead: for
                    // "ISYKODE_ABCSTD", that is modul = 'ABC'.
                    if (b_codeobject || (callingnode != null && callingnode.CalledFromObject == "TOOL"))
                    {
                        s_cmd = "";
                        if (ht_tables.ContainsKey(s_isy_dstablename))
                        {
                            if (s_sqlquery.ToLower().StartsWith("where"))
                                s_cmd = " " + s_sqlquery;
                            if (callingnode != null && callingnode.CalledFromObject == "TOOL")
                            {
                                // For tool calls, the configured select is parsed with the node
                                // code and used as the whole main query.
                                s_parm = s_sqlquery;
                                s_parm = cJTGetDataLists.ParseSelectStmt((DataRow)null, s_nodecode, s_parm);
                            }
                            if (callingnode != null && callingnode.ObjectCatType.StartsWith("ISYKODE") && callingnode.ObjectCatType.EndsWith("STD"))
                            {
                                string stdmodule = callingnode.ObjectCatType.Substring(8, callingnode.ObjectCatType.Length - 11);
                                s_cmd = " where modul = '"+stdmodule.Replace("'", "''")+"'";
                            }
                        }
                    }
                    // An "override" select command replaces the generated select entirely.
                    if (s_sqlquery.StartsWith("override")) s_parm = s_sqlquery.Substring(8);
                    // A node code that starts with " where", with a leading space, is used as the
                    // filter as it stands, in place of the key filter.
                    if (s_nodecode.StartsWith(" where")) s_cmd = s_nodecode;
                    if (s_parm.Length == 0)
                    {
                        // The generated select. With fields "a, b", table "t", the filter " where
                        // a = 1" and "order by b", it gives "select a, b from t  where a = 1 order
                        // by b".
                        s_parm = "select " + s_isyfieldlist + " from " + s_isytablename;
                        if (s_cmd.Length > 0) s_parm = s_parm + " " + s_cmd;
                        if (s_isy_mainorderby.Length > 0) s_parm = s_parm + " " + s_isy_mainorderby;
                    }
                    if (s_tablename == null || s_tablename == s_isy_dstablename)
                    {
                        // The main query runs only when all tables or the main table are
                        // requested.
                        s_ret = activeconn.GetDataSet(ds_object, s_isy_dstablename, s_parm);
                        if (s_ret != "OK") throw new DatabaseException(s_ret);
                    }

                    // Details are loaded only when a main row was found. An empty result leaves
                    // them untouched.
                    if (ds_object.Tables[s_isy_dstablename].Rows.Count > 0)
                    {
                        DataRow dr = ds_object.Tables[s_isy_dstablename].Rows[0];
                        
                        // Parent codes are rebuilt from the first main row on each load.
                        if (ht_parentcodes == null)
                            ht_parentcodes = new ParentCodes();
                        else
                            ht_parentcodes.Clear();

                        cCommonSQL.SetParentCodes(dr, null, ref ht_parentcodes);

                        if (ht_tables != null && ht_tables.Count > 0)
                        {
                            foreach (object tabkey in ht_tables.Keys)
                            {
                                if (tabkey.ToString() != s_isy_dstablename && ds_object.Tables[tabkey.ToString()] != null)
                                {
                                    string s_where_det = "";
                                    string s_parm_det = "";
                                    ArrayList al_rel = ((ISYTableDef)ht_tables[tabkey]).al_rel_felter;
                                    if (al_rel != null && al_rel.Count > 0)
                                    {
                                        for (int i = 0; i < al_rel.Count; i++)
                                        {
                                            string s_rel = al_rel[i].ToString();
                                            string s_relcol = s_rel;
                                            if (s_rel.Contains("->"))
                                            {
                                                s_rel = s_rel.Substring(0, s_rel.IndexOf("->"));
                                                s_relcol = s_relcol.Substring(s_relcol.IndexOf("->") + 2);
                                            }
                                            // Detail filters follow the relation fields, on the
                                            // same "a->b" rule as in SetValuesForRow. Without
                                            // relation fields, the main key filter is used.
                                            if (dr.Table.Columns.Contains(s_rel))
                                            {
                                                if (s_where_det.Length > 0) s_where_det += " and ";
                                                if (ds_object.Tables[tabkey.ToString()].Columns[s_relcol] != null &&
                                                    cGenerateCommands.JTDataType(ds_object.Tables[tabkey.ToString()].Columns[s_relcol].DataType.ToString()) == "int")
                                                    s_where_det = s_where_det + s_relcol + " = " + SqlLiteral(dr[s_rel].ToString(), true);
                                                else
                                                    s_where_det = s_where_det + s_relcol + " = '" + dr[s_rel].ToString().Replace("'", "''") + "'";
                                            }
                                        }
                                    }
                                    else
                                        s_where_det = s_where;

                                    // Code objects load their whole detail tables without a
                                    // filter.
                                    if (b_codeobject) s_where_det = " 1 = 1 ";

                                    // A configured detail select is parsed against the main row,
                                    // and its {where} placeholder receives the detail filter.
                                    if (!b_codeobject && ((ISYTableDef)ht_tables[tabkey]).s_sql.Length > 0)
                                    {
                                        s_parm_det = cJTGetDataLists.ParseSelectStmt(dr, null, ((ISYTableDef)ht_tables[tabkey]).s_sql);
                                        s_parm_det = cJTGetDataLists.ReplaceSQLText(activeconn, s_parm_det, s_nodecode, null, ObjectCategory, null);
                                        s_parm_det = s_parm_det.Replace("{where}", s_where_det);
                                    }
                                    else
                                        s_parm_det = "select * from " + ((ISYTableDef)ht_tables[tabkey]).s_table_dbname + " where " + s_where_det;
                                    // The configured order-by is appended only when the query has
                                    // none of its own.
                                    if (!s_parm_det.Contains(" order by "))
                                        s_parm_det = s_parm_det + " " + ((ISYTableDef)ht_tables[tabkey]).s_orderby;

                                    if (s_tablename == null || s_tablename == tabkey.ToString())
                                    {
                                        s_ret = activeconn.GetDataSet(ds_object, tabkey.ToString(), s_parm_det);
                                        if (s_ret != "OK") throw new DatabaseException(s_ret);
                                    }
                                }
                            }
                        }
                        // Equipment rows carry their type in utstyr_k, which sets sobjproptype.
                        if (s_isytablename == "utstyr" && dr.Table.Columns.Contains("utstyr_k"))
                            sobjproptype = dr["utstyr_k"].ToString();
                    }
                }

                // Hent tillatelser pÂ byggets forvalter til bygget
                if (s_isytablename.ToUpper() == "PROBLD" ||
                   s_isytablename.ToUpper() == "PROBLDFLOOR" ||
                   s_isytablename.ToUpper() == "PROBLDFLAT" ||
                   s_isytablename.ToUpper() == "PROBLDROM" ||
                   s_isytablename.ToUpper() == "PROBLDZONE")
                {
                    DataRow parentRow = null;
                    if (ds_object.Tables[s_isytablename].Columns.Contains("probld_code"))
                    {
                        // A non-string or missing probld_code is treated as an empty string.
                        string probldCode = ds_object.Tables[s_isytablename].Rows[0]["probld_code"] as string;
                        if (probldCode == null) probldCode = "";

                        // The building is matched without regard to case, through lower() on both
                        // sides.
                        DataTable parentTable = activeconn.GetDataTable(string.Format("select * from probld where lower(probld_code) = '{0}'", probldCode.ToLower().Replace("'", "''")));
                        if (parentTable != null && parentTable.Rows.Count > 0)
                            parentRow = parentTable.Rows[0];
                    }

                    // The user's privileges for building-related rows are checked against the EBA
                    // module, using the first loaded row and its building.
                    _objectuserpriv = HelpClasses.CheckValidPrivilegies("EBA", "probld", ds_object.Tables[s_isytablename].Rows[0], parentRow);
                }
            }
            catch (DatabaseException db_err)
            {
                cUserMessage.ShowMessage(db_err.DatabaseMessage);
            }
            catch (Exception error)
            {
                cUserMessage.ExceptionHandling(error);
            }
        }

        #region Contructors and Initializers

        /// <summary>
        /// Builds the object with no calling node.
        /// </summary>
        public cISYObject(DatabaseHandler conn, string s_cat_in) : this(conn, s_cat_in, null)
        {
        }

        public cISYObject(DatabaseHandler conn, string s_cat_in, cNodeType jtnode) : base()
        {
            callingnode = jtnode;
            activeconn = conn;
            string s_ret = "OK";
            // s_cat loses the "ISYKODE_" prefix, while s_cat_in keeps it and is stored in each
            // table definition.
            string s_cat = s_cat_in;
            bool b_ok = false;

            // Ordinary objects load the main table plus the 'J' and 'B' detail tables. Code
            // objects load only the tables marked kode = 'J'.
            string s_where = " and (hovedtabell = 'J' or detail in ('J','B')) ";

            if (s_cat.StartsWith("ISYKODE_"))
            {
                s_cat = s_cat.Substring(8);
                s_where = " and kode = 'J' ";
                b_codeobject = true;
                // A code object is marked valid even before its definitions are read, so
                // CreateDataSet runs even when none are found.
                b_ok = true;
            }

            try
            {
                // Definitions are read in the order of sortering, and the first definition with a
                // given dataset table name is the one kept.
                string s_sql = "select ds_tabellnavn, db_tabellnavn, pk_felt, hovedtabell, rel_felter, dsp_felter, select_kommando, def_verdier, navn_felter, orderbyfields, modul from objektklassedefinisjon where upper(kategori) = '" + s_cat.ToUpper().Replace("'", "''") + "' " + s_where + " order by sortering";

                DataSet dsdef = new DataSet();
                s_ret = activeconn.GetDataSet(dsdef, "objektklassedefinisjon", s_sql);
                if (s_ret != "OK") throw new DatabaseException(s_ret);

                // The table map is created even when no rows are found, so later code can index
                // it.
                ht_tables = new Hashtable();
                if (dsdef.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drd in dsdef.Tables[0].Rows)
                    {
                        bool b_moduleok = true;
                        // The main row's module sets the required privilege and is not checked
                        // against the licensed modules here.
                        if (drd["hovedtabell"].ToString().ToLower() == "j")
                        {
                            neededmodulepriv = drd["modul"].ToString();
                            // A "DELETE_" prefix on the main module also enables the delete
                            // privilege. For example, "DELETE_EBA" requires EBA.
                            if (neededmodulepriv.StartsWith("DELETE_"))
                            {
                                neededmodulepriv = neededmodulepriv.Substring(7);
                                priv_include_delete = "Y";
                            }
                        }
                        else if (drd["modul"].ToString().Length > 0)
                        {
                            // Detail tables from a module that is not licensed are left out of
                            // ht_tables.
                            b_moduleok = cStartData.CheckOneModule(drd["modul"].ToString());
                        }
                        // Each dataset table is added once. Details whose module is not licensed,
                        // and rows with no database table name, are skipped.
                        if (!ht_tables.ContainsKey(drd["ds_tabellnavn"].ToString().ToLower()) & b_moduleok && drd["db_tabellnavn"].ToString().Length > 0)
                        {
                            ISYTableDef t_def = new ISYTableDef();
                            t_def.s_category = s_cat_in;
                            t_def.s_tablename = drd["ds_tabellnavn"].ToString().ToLower();
                            t_def.s_table_dbname = drd["db_tabellnavn"].ToString().ToLower();
                            // The stored select command is passed through GetSelectCommand before
                            // it is kept.
                            t_def.s_sql = cJTGetDataLists.GetSelectCommand(drd["select_kommando"].ToString());
                            t_def.s_caption = drd["navn_felter"].ToString();
                            t_def.s_pkfields = drd["pk_felt"].ToString().ToLower();
                            t_def.s_orderby = drd["orderbyfields"].ToString().ToLower();

                            ArrayList a_pkfields = new ArrayList();
                            // Key fields are stored both as raw lower-case text in s_pkfields and
                            // as a decoded list in al_pk_felt.
                            cObject.DecodeCommaSeparatedValues(ref a_pkfields, drd["pk_felt"].ToString().ToLower());
                            t_def.al_pk_felt = a_pkfields;
                            a_pkfields = null;

                            // A code object with a single definition row treats that row as its
                            // main table.
                            t_def.b_hovedtabell = (drd["hovedtabell"].ToString().ToLower() == "j") ||
                                (b_codeobject && dsdef.Tables[0].Rows.Count == 1);

                            ArrayList a_relfields = new ArrayList();
                            cObject.DecodeCommaSeparatedValues(ref a_relfields, drd["rel_felter"].ToString().ToLower());
                            t_def.al_rel_felter = a_relfields;
                            a_relfields = null;

                            ArrayList a_dspfields = new ArrayList();
                            cObject.DecodeCommaSeparatedValues(ref a_dspfields, drd["dsp_felter"].ToString().ToLower());

                            List<string> l_dspfields = new List<string>();
                            List<string> l_dspfields_includePrefix = new List<string>(a_dspfields.Count);
                            // Display names are kept both with their prefix, in fullDisplayList
                            // for CreateDataSet, and without it, in l_dsp_felter for the save
                            // helpers. For example, "d_start" gives "d_start" and "start".
                            for (int i = 0; i < a_dspfields.Count; i++)
                            {
                                l_dspfields_includePrefix.Add(a_dspfields[i].ToString());
                                if (a_dspfields[i].ToString().StartsWith("n_") ||
                                    a_dspfields[i].ToString().StartsWith("v_") ||
                                    a_dspfields[i].ToString().StartsWith("d_"))
                                {
                                    l_dspfields.Add(a_dspfields[i].ToString().Substring(2).Trim());
                                }
                                else if (a_dspfields[i].ToString().StartsWith("byte_"))
                                {
                                    l_dspfields.Add(a_dspfields[i].ToString().Substring(5).Trim());
                                }
                                else
                                {
                                    l_dspfields.Add(a_dspfields[i].ToString().Trim());
                                }
                                
                            }

                            t_def.l_dsp_felter = l_dspfields;
                            t_def.fullDisplayList = l_dspfields_includePrefix;
                            a_dspfields = null;

                            ArrayList a_defverdier = new ArrayList();
                            // Defaults are decoded without lower-casing, so their literal values
                            // keep their case.
                            cObject.DecodeCommaSeparatedValues(ref a_defverdier, drd["def_verdier"].ToString());
                            t_def.al_def_verdier = a_defverdier;
                            a_defverdier = null;

                            // The key is the lower-case dataset table name, which is also the
                            // DataTable name.
                            ht_tables.Add(t_def.s_tablename.ToLower(), t_def);
                            b_ok = true;
                        }
                    }
                }
            }
            catch (DatabaseException db_err)
            {
                cUserMessage.ShowMessage(db_err.DatabaseMessage);
            }
            catch (Exception error)
            {
                cUserMessage.ShowMessage(error.Message);
            }

            // If no table was accepted, the object is marked invalid and no dataset is built.
            if (b_ok)
                CreateDataSet();
            else
                ValidObject = false;
        }

        #endregion
        
        /// <summary>
        /// Runs a field-by-field search for one category and puts the result into ds under the
        /// definition's dataset table name. Only DatabaseException is caught, and its text is
        /// returned.
        /// </summary>
        public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, ArrayList qry_list, string s_cat, out string s_foundcat)
        {
            string s_ret = "OK";
            s_foundcat = s_cat;
            try
            {

                DataSet dsdef = new DataSet();
                // Prefers the search definition "<category>SOK" and falls back to the category
                // itself. s_foundcat reports which one was used.
                string s_qry = "select * from objektklassedefinisjon where upper(kategori) = '" + s_cat.ToUpper().Replace("'", "''") + "SOK' and hovedtabell = 'J'";
                s_ret = conn.GetDataSet(dsdef, "objektklassedefinisjon", s_qry);
                if (s_ret != "OK") throw new DatabaseException(s_ret);

                if (dsdef.Tables["objektklassedefinisjon"].Rows.Count == 0)
                {
                    s_qry = "select * from objektklassedefinisjon where upper(kategori) = '" + s_cat.ToUpper().Replace("'", "''") + "' and hovedtabell = 'J'";
                    s_ret = conn.GetDataSet(dsdef, "objektklassedefinisjon", s_qry);
                    if (s_ret != "OK") throw new DatabaseException(s_ret);
                }
                else
                    s_foundcat = s_cat + "SOK";

                // Only the first matching main definition is used.
                if (dsdef.Tables["objektklassedefinisjon"].Rows.Count > 0)
                {
                    string s_table = dsdef.Tables["objektklassedefinisjon"].Rows[0]["db_tabellnavn"].ToString().ToLower();
                    string s_valuetable = dsdef.Tables["objektklassedefinisjon"].Rows[0]["ds_tabellnavn"].ToString().ToLower();
                    string s_sqlquery = cJTGetDataLists.GetSelectCommand(dsdef.Tables["objektklassedefinisjon"].Rows[0]["select_kommando"].ToString());

                    // The column metadata is loaded into dsdef under the database table name,
                    // which is checked next.
                    s_ret = conn.GetDataSet(dsdef, s_table, "select * from isyfdvtabcolumns where table_name = '" + s_table.ToUpper().Replace("'", "''") + "' order by column_id");

                    if (s_ret != "OK") throw new DatabaseException(s_ret);

                    if (dsdef.Tables[s_table] != null)
                    {

                        string s_fieldlist = "";
                        // ht_column maps each selectable column to its database type, for
                        // BuildAdvancedSearchWhere.
                        Hashtable ht_column = new Hashtable();
                        foreach (DataRow row in dsdef.Tables[s_table].Rows)
                        {
                            if (cStartData.DBProvider == "SQLServer")
                            {
                                if (!row["data_type"].ToString().EndsWith("VARBINARY"))
                                {
                                    ht_column.Add(row["column_name"].ToString().ToLower(), row["data_type"].ToString());
                                    s_fieldlist = s_fieldlist + ", " + row["column_name"].ToString().ToLower();
                                }
                            }
                            else
                            {
                                if (!row["data_type"].ToString().EndsWith("LOB"))
                                {
                                    ht_column.Add(row["column_name"].ToString().ToLower(), row["data_type"].ToString());
                                    s_fieldlist = s_fieldlist + ", " + row["column_name"].ToString().ToLower();
                                }
                            }
                        }

                        if (s_fieldlist.Length > 0)
                        {
                            s_fieldlist = s_fieldlist.Substring(2);

                            string s_parm_where = "";

                            // An empty where clause means that no query is run, ds is left
                            // unchanged and "OK" is returned.
                            s_parm_where = cObject.BuildAdvancedSearchWhere(qry_list, s_cat.ToUpper(), s_cat.ToUpper(), ht_column);

                            if (s_parm_where.Length > 0)
                            {
                                string s_parm = "select " + s_fieldlist + " from " + s_table;
                                // A configured select that starts with "where" is kept, and the
                                // search filter is added to it.
                                if (s_sqlquery.StartsWith("where"))
                                    s_parm = s_parm + " " + s_sqlquery;
                                // Adds the constant columns searchtype, searchdato and
                                // searchkategori before the from clause, then adds the search
                                // filter with and.
                                s_qry = FDVLib.cFunctions.AddWhereAnd(s_parm.Replace("from " + s_table, ", '" + s_cat.Replace("'", "''") + "' as searchtype, null as searchdato, '" + s_cat.Replace("'", "''") + "' as searchkategori from " + s_table), s_parm_where);
                                // The result goes into ds under the dataset table name.
                                s_ret = conn.GetDataSet(ds, s_valuetable, s_qry);
                                if (s_ret != "OK") throw new DatabaseException(s_ret);
                            }
                        }
                    }
                }
            }
            catch (DatabaseException db_err)
            {
                s_ret = db_err.DatabaseMessage;
            }

            return s_ret;
        }

        /// <summary>
        /// Searches one category for a single value and puts the result into ds. Errors are shown
        /// to the user, and their text is returned.
        /// </summary>
        public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
        {
            string s_ret = "OK";
            try
            {
                // An empty search value returns "OK" without running any query.
                if (s_value.Length > 0)
                {
                    DataSet dsdef = new DataSet();
                    // Unlike AdvancedSearch, this tries the category first and "<category>SOK"
                    // second.
                    string s_qry = "select * from objektklassedefinisjon where upper(kategori) = '" + usr_qry.ObjectCategory.ToUpper().Replace("'", "''") + "' and hovedtabell = 'J'";
                    s_ret = conn.GetDataSet(dsdef, "objektklassedefinisjon", s_qry);
                    if (s_ret != "OK") throw new DatabaseException(s_ret);

                    if (dsdef.Tables["objektklassedefinisjon"].Rows.Count == 0)
                    {
                        s_qry = "select * from objektklassedefinisjon where upper(kategori) = '" + usr_qry.ObjectCategory.ToUpper().Replace("'", "''") + "SOK' and hovedtabell = 'J'";
                        s_ret = conn.GetDataSet(dsdef, "objektklassedefinisjon", s_qry);
                        if (s_ret != "OK") throw new DatabaseException(s_ret);
                    }

                    if (dsdef.Tables["objektklassedefinisjon"].Rows.Count > 0)
                    {
                        string s_table = dsdef.Tables["objektklassedefinisjon"].Rows[0]["db_tabellnavn"].ToString().ToLower();
                        string s_valuetable = dsdef.Tables["objektklassedefinisjon"].Rows[0]["ds_tabellnavn"].ToString().ToLower();
                        string s_sqlquery = cJTGetDataLists.GetSelectCommand(dsdef.Tables["objektklassedefinisjon"].Rows[0]["select_kommando"].ToString());

                        s_ret = conn.GetDataSet(dsdef, s_table, "select * from isyfdvtabcolumns where table_name = '" + s_table.ToUpper().Replace("'", "''") + "' order by column_id");

                        if (s_ret != "OK") throw new DatabaseException(s_ret);

                        string s_fieldlist = "";
                        if (dsdef.Tables[s_table] != null)
                        {
                            foreach (DataRow row in dsdef.Tables[s_table].Rows)
                            {
                                if (cStartData.DBProvider == "SQLServer")
                                {
                                    if (!row["data_type"].ToString().EndsWith("VARBINARY"))
                                    {
                                        s_fieldlist = s_fieldlist + ", " + row["column_name"].ToString().ToLower();
                                    }
                                }
                                else
                                {
                                    if (!row["data_type"].ToString().EndsWith("LOB"))
                                    {
                                        s_fieldlist = s_fieldlist + ", " + row["column_name"].ToString().ToLower();
                                    }
                                }
                            }

                            if (s_fieldlist.Length > 0)
                            {
                                s_fieldlist = s_fieldlist.Substring(2);

                                string s_parm_where = "";

                                // The where clause is built from the value, the query settings and
                                // the category.
                                s_parm_where = cObject.BuildSimpleSearchWhere(s_value, usr_qry, usr_qry.ObjectCategory);

                                if (s_parm_where.Length > 0)
                                {
                                    // The last search category and where clause are remembered for
                                    // later use by other code.
                                    LastSimpleSearchCategory = usr_qry.ObjectCategory;
                                    LastWhereClauseForSimpleSearch = s_parm_where;
                                    string s_parm = "select " + s_fieldlist + " from " + s_table;
                                    if (s_sqlquery.StartsWith("where"))
                                        s_parm = s_parm + " " + s_sqlquery;
                                    // The same constant columns as in AdvancedSearch are added,
                                    // named after the query's category.
                                    s_qry = FDVLib.cFunctions.AddWhereAnd(s_parm.Replace("from " + s_table, ", '" + usr_qry.ObjectCategory.Replace("'", "''") + "' as searchtype, null as searchdato, '" + usr_qry.ObjectCategory.Replace("'", "''") + "' as searchkategori from " + s_table), s_parm_where);
                                    s_ret = conn.GetDataSet(ds, s_valuetable, s_qry);
                                    if (s_ret != "OK") throw new DatabaseException(s_ret);
                                }
                            }
                        }
                    }
                }
            }
            catch (DatabaseException db_err)
            {
                cUserMessage.ShowMessage(db_err.DatabaseMessage);
            }

            return s_ret;
        }

        /// <summary>
        /// Asks the user, then deletes one object with all its detail rows in one transaction. The
        /// result is "OK" or an error text.
        /// </summary>
        public static string DeleteObject(DatabaseHandler conn, cNodeType jtnode)
        {
            string s_ret = "OK";

            try
            {
                string s_cat = jtnode.ObjectCategory;
                // Outside ISYPark, the delete privilege is checked against the category "NULL".
                if (cStartData.JTAppType != "ISYPark") s_cat = "NULL";
                if (cStartData.CheckDeletePriv(s_cat))
                {
                    // A fresh object is built for the node's category and loaded by the node code.
                    cISYObject isyobj = new cISYObject(conn, jtnode.ObjectCategory);

                    isyobj.GetData(jtnode.NodeCode);
                    // Nothing is deleted when the object is not found or the user answers No. The
                    // result then stays "OK".
                    if (isyobj.ObjectFound &&
                        cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKDELOBJANDREL"), cStartData.JTAppMainName) == "Yes")
                    {
                        // The data deletion and the save run in one transaction. Any database
                        // error rolls it back.
                        conn.BeginTransaction();

                        // DeleteData marks the rows, and Save writes the deletes.
                        s_ret = isyobj.DeleteData();
                        if (s_ret != "OK") throw new DatabaseException(s_ret);

                        s_ret = isyobj.Save();
                        if (s_ret != "OK") throw new DatabaseException(s_ret);

                        conn.Commit();
                    }
                }
                else
                {
                    // A refused privilege is turned into the NOTPRIV message, which goes through
                    // the same catch.
                    throw new DatabaseException(cJTApplicationText.GetUserMessage("NOTPRIV"));
                }
            }
            catch (DatabaseException db_err)
            {
                // The rollback runs for every DatabaseException thrown in this method.
                conn.Rollback();
                s_ret = db_err.DatabaseMessage;
            }

            return s_ret;
        }

        /// <summary>
        /// Returns a node for the first utstyr row with the same objid as the given node. The node
        /// itself is returned when it has no objid column or when no such row exists.
        /// </summary>
        public static cNodeType FindUtsNode(cNodeType pronode)
        {
            if (pronode.NodeRow != null && pronode.NodeRow.Table.Columns.Contains("objid"))
            {
                DataTable dt = new DataTable();
                dt = FDVLib.HelpClasses.GetDataTable("select * from utstyr where objid = " + SqlLiteral(pronode.NodeRow["objid"].ToString(), true));
                dt.TableName = "utstyr";
                if (dt.Rows.Count > 0)
                {
                    DataRow d_row = dt.Rows[0];
                    // The new node uses the active database handler, not a passed connection.
                    return new cNodeType(ActiveDatabase.DatabaseHandler, d_row, d_row.Table.TableName);
                }
                else
                    return pronode;
            }
            else
                return pronode;
        }

        /// <summary>
        /// Finds the property code for a node by its category type, reading NodeCode as the objid,
        /// or as the objectid for PROLAND.
        /// </summary>
        public static cNodeType FindProNode(cNodeType utsnode)
        {
            string s_procode = "";
            // Builds a placeholder node whose code is the property key for the given type. Floor,
            // flat, zone and room keys are "building->sub" pairs, in the format GetPKWhere
            // expects. It returns null when no code is found.
            if (utsnode.ObjectCatType == "PRO")
                s_procode = FDVLib.HelpClasses.GetDBText("select pro_code from pro where objid = "
                    + SqlLiteral(utsnode.NodeCode, true)).ToString();
            else if (utsnode.ObjectCatType == "PROGROUND")
                s_procode = FDVLib.HelpClasses.GetDBText("select proground_code from proground where objid = "
                    + SqlLiteral(utsnode.NodeCode, true)).ToString();
            else if (utsnode.ObjectCatType == "PROLAND")
                s_procode = FDVLib.HelpClasses.GetDBText("select proland_code from proland where objectid = "
                    + SqlLiteral(utsnode.NodeCode, true)).ToString();
            else if (utsnode.ObjectCatType == "PROBLD")
                s_procode = FDVLib.HelpClasses.GetDBText("select probld_code from probld where objid = "
                    + SqlLiteral(utsnode.NodeCode, true)).ToString();
            else if (utsnode.ObjectCatType == "PROBLDFLOOR")
                s_procode = FDVLib.HelpClasses.GetDBText("select probld_code || '->' || probldfloor_code from probldfloor where objid = "
                    + SqlLiteral(utsnode.NodeCode, true)).ToString();
            else if (utsnode.ObjectCatType == "PROBLDFLAT")
                s_procode = FDVLib.HelpClasses.GetDBText("select probld_code || '->' || probldflat_code from probldflat where objid = "
                    + SqlLiteral(utsnode.NodeCode, true)).ToString();
            else if (utsnode.ObjectCatType == "PROBLDZONE")
                s_procode = FDVLib.HelpClasses.GetDBText("select probld_code || '->' || probldzone_code from probldzone where objid = "
                    + SqlLiteral(utsnode.NodeCode, true)).ToString();
            else if (utsnode.ObjectCatType == "PROBLDROM")
                s_procode = FDVLib.HelpClasses.GetDBText("select probld_code || '->' || probldrom_code from probldrom where objid = "
                    + SqlLiteral(utsnode.NodeCode, true)).ToString();

            cNodeType pronode = null;
            // An unknown type leaves s_procode empty, so null is returned.
            if (s_procode.Length > 0)
            {
                pronode = new cNodeType();
                pronode.NodeCode = s_procode;
                pronode.NodeType = "UTSTYR";
                pronode.ObjectCategory = utsnode.ObjectCatType;
                pronode.ObjectCatType = "NULL";
                // NodeObjectId keeps the original node's code, while NodeCode holds the property
                // key.
                pronode.NodeObjectId = utsnode.NodeCode;
            }

            return pronode;
        }

        #region LEASE methods

        /// <summary>
        /// Sends the configured LEASE status e-mail, if one exists and has recipients, a subject
        /// and a body. Any failure is shown as a message and never thrown.
        /// </summary>
        protected void SendStatusChangedEmail()
        {
            try
            {
                // Reads the first LEASE notification with auto 'J' and status 'SPE', in the user's
                // language.
                string query = string.Format(@"select to_addresses, subject_{0} as subject, body_{1} as body from emailnotifications where category = 'LEASE' and auto = 'J' and status = 'SPE'", cStartData.LangSuffix, cStartData.LangSuffix);
                DataTable emailQuery = FDVLib.HelpClasses.GetDataTable(query);
                
                if (emailQuery.Rows.Count == 0)
                    return;

                string to_addresses = emailQuery.Rows[0]["to_addresses"].ToString();
                string subject = emailQuery.Rows[0]["subject"].ToString();
                string body = emailQuery.Rows[0]["body"].ToString();

                // A notification without recipients, subject or body is skipped without any
                // message.
                if (string.IsNullOrWhiteSpace(to_addresses) || string.IsNullOrWhiteSpace(subject) || string.IsNullOrWhiteSpace(body))
                    return;

                ArrayList recipients = GetRecipients(to_addresses);
                ArrayList attachments = new ArrayList();

                // If none of the addresses parse as TO recipients, no mail is sent.
                if (recipients.Count == 0)
                    return;

                // Subclasses can fill placeholders in the subject and body before the mail is
                // sent.
                SubstitutePlaceholdersWithObjectInformation(ref subject, ref body);

                FDVLib.cJTMailMessage mail = new FDVLib.cJTMailMessage(recipients, attachments);
                mail.SetSubject(subject);
                mail.SetBody(body);

                FDVLib.cJTSmtpClient smtpClient = new FDVLib.cJTSmtpClient();
                smtpClient.SendEMail(mail.JTMail);

                // The success message is shown only after SendEMail returns.
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("EmailSentPropertyStatusChanged"));
            }
            catch (Exception)
            {
                // Any failure shows the error message and is not rethrown.
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("EmailErrorPropertyStatusChanged"));
            }
        }

        /// <summary>
        /// Hook for subclasses. The base version leaves the subject and body unchanged.
        /// </summary>
        protected virtual void SubstitutePlaceholdersWithObjectInformation(ref string subject, ref string body)
        {
            // can be overridden in order to modify values
        }
        
        /// <summary>
        /// Only the TO recipients are returned. Addresses parsed as CC are dropped.
        /// </summary>
        protected ArrayList GetRecipients(string recipient)
        {
            ArrayList to = new ArrayList();
            ArrayList cc = new ArrayList();
            
            string recipientUser = "";
            string recipientDomain = "";
            bool parseOk = false;

            // The recipient text is parsed in TO mode, and the parse result flag is not read.
            FDVLib.cJTMailMessage.AddRecipientFromText(ActiveDatabase.DatabaseHandler, ref recipientUser,
                ref recipientDomain, to, cc, ref parseOk, recipient, "TO");

            return to;
        }

        /// <summary>
        /// Returns the prool description for a code, or an empty string when the lookup fails.
        /// </summary>
        protected string GetOwnership(string proolCode)
        {
            string ownership = "";

            try
            {
                ownership = FDVLib.HelpClasses.GetDBText(string.Format(@"select description from prool where prool_code = '{0}'", proolCode.Replace("'", "''"))).ToString();
            }
            catch (Exception)
            {
                // ownership could not be fetched, will return empty string
            }

            return ownership;
        }

        /// <summary>
        /// Returns the name of the property's person, or the manager description when there is no
        /// name. The left joins keep the property row even when neither is found.
        /// </summary>
        protected string GetPropertyManager(string proCode)
        {
            string propertyManager = "";
            
            try
            {
                DataTable query = FDVLib.HelpClasses.GetDataTable(string.Format(@"select pro.forvalter, f.beskrivelse, pro.person_code, pro.person_firm_code, p.person_t from pro left join forvaltere f on pro.forvalter = f.kode 
                            left join t146person p on pro.person_code = p.person_k and pro.person_firm_code = p.firma_k 
                            where pro_code = '{0}'", proCode.Replace("'", "''")));

                if(query.Rows.Count > 0)
                {
                    string code = query.Rows[0]["beskrivelse"].ToString();
                    string name = query.Rows[0]["person_t"].ToString();
                    
                    // The person's name is preferred, with the manager description as the
                    // fallback.
                    propertyManager = string.IsNullOrWhiteSpace(name) ? code : name;
                }
            }
            catch(Exception)
            {
                // propertyManager could not be fetched, will return empty string
            }
            
            return propertyManager;
        }

        #endregion

        /// <summary>
        /// A value type, so casting an entry out of ht_tables gives a copy. Its list fields still
        /// refer to the same lists.
        /// </summary>
        public struct ISYTableDef
        {
            /// <summary>
            /// Holds the category exactly as passed to the constructor, including any ISYKODE_
            /// prefix.
            /// </summary>
            public string s_category;
            public string s_variant;
            public string s_tablename;
            /// <summary>
            /// Raw lower-case key text. al_pk_felt holds the same fields as a list.
            /// </summary>
            public string s_pkfields;
            public ArrayList al_pk_felt;
            /// <summary>
            /// True for the definition marked hovedtabell, or for the single row of a code object.
            /// </summary>
            public bool b_hovedtabell;
            public string s_table_dbname;
            public string s_caption;
            /// <summary>
            /// The select command, processed by GetSelectCommand. It may start with "where" or
            /// "override", or contain a {where} placeholder.
            /// </summary>
            public string s_sql;
            /// <summary>
            /// Relation entries in the form "a" or "a-&gt;b", used both to copy values on save and
            /// to filter on load.
            /// </summary>
            public ArrayList al_rel_felter;
            /// <summary>
            /// Display names without their type prefix, passed to the delete, update and insert
            /// helpers in Save.
            /// </summary>
            public List<string> l_dsp_felter;
            public List<string> fullDisplayList;
            /// <summary>
            /// Default entries in the form "column=value", applied by SetValuesForRow.
            /// </summary>
            public ArrayList al_def_verdier;
            /// <summary>
            /// Lower-case order-by text. For a detail table it is appended when the query has no "
            /// order by " of its own.
            /// </summary>
            public string s_orderby;
        };
    }
}
