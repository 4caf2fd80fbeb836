/*
 * Loads, edits and saves one object made of several database tables. A constructor given a null
 * table name reads the table definitions for a category, and CreateDataSet then builds an empty,
 * lowercase-named DataTable for each definition. A constructor given a table name uses the shared
 * isyeconn connection and loads a single table keyed on "<table>_code". GetData and OldGetData
 * fill the dataset; NewObject and DeleteData change rows; Save writes deletes, then updates, then
 * inserts, building each command just before it runs. The static helpers expand "{field}"
 * templates from the fetched configuration to fill tree and popup datasets.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Windows.Forms;
using FDVLib;
using FDVUserMessage;
using WelriLix;
using CommonLibraries.DatabaseManager;

namespace FDVSQL
{
    /// <summary>
    /// Table definitions live in ht_tables, and the primary table's name, key field and column list
    /// are kept in s_isye* fields. These fields must be set, either by CreateDataSet or by the
    /// non-null constructor, before GetData, NewObject or Save can use them.
    /// </summary>
    public class cISYEObject : cObject
    {
        protected bool b_pkfieldnumber = false;
        /// <summary>
        /// Holds the primary table's non-binary column names, lowercased and separated by ", ".
        /// CreateDataSet builds it, or OldGetData fills it from the loaded table when empty.
        /// GetData selects these columns, or "*" while it is still empty.
        /// </summary>
        protected string s_isyefieldlist = "";
        protected string s_isyeinsertparlist = "";
        /// <summary>
        /// Name of the primary table, used as the key into ds_object.Tables. Every save, delete and
        /// load path depends on it matching an existing dataset table.
        /// </summary>
        protected string s_isyetablename = "";
        /// <summary>
        /// Key column used in the generated where clauses. NewObject compares it against "objectid"
        /// and "skjid" to choose how to start a new row.
        /// </summary>
        protected string s_isyepkfield = "";
        protected string s_isyeorderby = "";
        protected string s_isyeparentfield = "";
        protected string s_isyeparkcat = "";

        /// <summary>
        /// Shared by all instances and created on first use by GetISYENodes, GetISYETreeDataset or
        /// FindRelatedCadFile. The constructor that takes a table name binds to it, which may still
        /// be null at that point.
        /// </summary>
        public static DatabaseHandler isyeconn;
        /// <summary>
        /// Maps a lowercased table name to its ISYETableDef. Only the constructor with a null table
        /// name fills it; otherwise it stays null, and the loops over related tables are skipped.
        /// </summary>
        protected Hashtable ht_tables = null;
        /// <summary>
        /// Row of the primary table that SetValuesForRow copies relation values from. Save assigns
        /// it after the primary table is written, so the added child rows can take keys that were
        /// generated for the parent.
        /// </summary>
        protected DataRow d_objrow = null;

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: it's becomes
        /// it''s. A null value is returned unchanged.
        /// </summary>
        private static string SqlText(string s_value)
        {
            return s_value == null ? s_value : s_value.Replace("'", "''");
        }

        /// <summary>
        /// Validates text that is spliced into SQL without quotes. It accepts surrounding white
        /// space, a leading sign and a decimal point, but no thousands separators or exponents, and
        /// always parses with the invariant culture. " -12.50 " returns "-12.50", while "1,000" or
        /// null throws FormatException.
        /// </summary>
        private static string SqlNumber(string s_value)
        {
            decimal d_value;
            if (s_value == null || !decimal.TryParse(s_value,
                NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                CultureInfo.InvariantCulture, out d_value))
            {
                throw new FormatException("Not a numeric value: " + s_value);
            }
            return d_value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Empty until CreateDataSet or OldGetData has built the column list.
        /// </summary>
        public string ISYEObjFields 
        {
            get { return s_isyefieldlist; }
        }
        /// <summary>
        /// Has no where clause, so the statement reads every row of the primary table.
        /// </summary>
        public string ISYEObjSelect
        {
            get { return "select " + ISYEObjFields + " from " + s_isyetablename; }
        }
        /// <summary>
        /// Builds the delete statement for one dataset table, with one "= ?" placeholder per key
        /// field. Parameters are then generated from the dataset table, not from the physical name.
        /// Any failure is passed on, so no delete runs with the previous command on the connection.
        /// </summary>
        protected void SetISYEObj_DeleteCommand(string s_tablename, string[] isyepkfields)
        {
            try
            {
                string s, s2 = "";
                // Joins one "= ?" placeholder per key field, so the parameters must be generated
                // in the same order. Keys {objid, objtype} give " and objid = ? and objtype = ?".
                for (int i = 0; i < isyepkfields.Length; i++)
                {
                    s2 = s2 + " and " + isyepkfields[i] + " = ?";
                }
                // Removes the leading " and " (five characters), leaving "objid = ? and objtype =
                // ?". A null key array throws before this point and surfaces as a
                // DatabaseException.
                if (s2.Length > 0) s2 = s2.Substring(5);
                string tablename = s_tablename;
                // Every dataset table whose name starts with objekt_rel_tekst is written to the
                // physical table objekt_rel_tekst. For example, "objekt_rel_tekst_2" deletes from
                // objekt_rel_tekst, while its parameters still come from the dataset table
                // "objekt_rel_tekst_2".
                if (tablename.ToLower().StartsWith("objekt_rel_tekst")) tablename = "objekt_rel_tekst";
                s = "Delete from " + tablename + " where " + s2;
                // The command is registered on the connection first, so GenerateParameters can
                // attach the key parameters to it.
                activeconn.NewDeleteCommand(s);
                cGenerateCommands.GenerateParameters(activeconn, ds_object, s_tablename, "Delete", isyepkfields);
            }
            catch (System.Exception ex) { throw new DatabaseException(ex.Message); }
        }
        /// <summary>
        /// Builds the column list and the parameter list from the same dataset table, so their
        /// order matches. Any exception raised here is caught and dropped, and the caller goes on
        /// to InsertIntoTable.
        /// </summary>
        protected void SetISYEObj_InsertCommand(string s_tablename)
        {
            try
            {
                string s;
                string tablename = s_tablename;
                if (tablename.ToLower().StartsWith("objekt_rel_tekst")) tablename = "objekt_rel_tekst";
                // Only the target name is mapped to objekt_rel_tekst; the columns still come from
                // the dataset table named s_tablename.
                s = "Insert into " + tablename + " (" +
                    cGenerateCommands.GenerateFieldList(ds_object, s_tablename) +
                    ") values (" + cGenerateCommands.GenerateInsertParamsList(ds_object, s_tablename) + ")";
                activeconn.NewInsertCommand(s);
                cGenerateCommands.GenerateParameters(activeconn, ds_object, s_tablename, "Insert", null);
            }
            catch (System.Exception) { }
        }
        /// <summary>
        /// The set list comes from the dataset table and the where clause from the key fields. The
        /// parameters follow in that order, so the placeholders line up. Exceptions are caught and
        /// dropped, as in the insert builder.
        /// </summary>
        protected void SetISYEObj_UpdateCommand(string s_tablename, string[] isyepkfields)
        {
            try
            {
                string s;
                string tablename = s_tablename;
                if (tablename.ToLower().StartsWith("objekt_rel_tekst")) tablename = "objekt_rel_tekst";
                string s2 = "";
                for (int i = 0; i < isyepkfields.Length; i++)
                {
                    s2 = s2 + " and " + isyepkfields[i] + " = ?";
                }
                // Strips the first " and ", exactly as the delete builder does.
                if (s2.Length > 0) s2 = s2.Substring(5);
                s = "Update " + tablename + " set " +
                    cGenerateCommands.GenerateUpdateParamsList(ds_object, s_tablename) +
                    " where " + s2;
                activeconn.NewUpdateCommand(s);
                cGenerateCommands.GenerateParameters(activeconn, ds_object, s_tablename, "Update", isyepkfields);
            }
            catch (System.Exception) { }
        }
        /// <summary>
        /// Builds the schema of each defined table without reading any data. Any exception,
        /// including a failed schema query, leaves ds_object set to null, and every later method
        /// that uses it will then fail. With ht_tables null or empty, the result is an empty
        /// DataSet.
        /// </summary>
        protected override void CreateDataSet()
        {
            string s_status = "OK";
            try
            {
                // An existing dataset is kept, so tables are added to it. Running this twice on
                // the same object would try to add tables with names that already exist.
                if (ds_object == null) ds_object = new DataSet();
                if (ht_tables != null && ht_tables.Count > 0)
                {
                    // Hashtable enumeration order is unspecified. If more than one definition has
                    // b_hovedtabell set, whichever is enumerated last decides the primary table.
                    foreach (string s_tbl in ht_tables.Keys)
                    {
                        ISYETableDef tbldef = (ISYETableDef)ht_tables[s_tbl];
                        DataSet ds_tmp = new DataSet();
                        // The condition 1 = 2 matches no row, so only the column schema comes back
                        // into ds_tmp.
                        s_status = activeconn.GetDataSet(ds_tmp, tbldef.s_tablename, "select * from " + tbldef.s_tablename + " where 1 = 2");
                        if (s_status != "OK")
                        {
                            throw new DatabaseException(s_status);
                        }
                        if (ds_tmp.Tables.Count > 0)
                        {
                            // Lowercased so that lookups by the lowercased ht_tables keys, such as
                            // ds_object.Tables[s_tbl], find this table.
                            DataTable dt = new DataTable(tbldef.s_tablename.ToLower());

                            if (tbldef.b_hovedtabell)
                            {
                                // The list is reset for the primary table only. Columns of related
                                // tables never enter s_isyefieldlist.
                                s_isyefieldlist = "";
                                s_isyetablename = tbldef.s_tablename;
                                // Only the first key field is kept as s_isyepkfield. The full key
                                // list stays in the definition and in ht_pkfields.
                                if (tbldef.al_pk_felt != null && tbldef.al_pk_felt.Count > 0) s_isyepkfield = tbldef.al_pk_felt[0].ToString();
                            }
                            foreach (DataColumn dc in ds_tmp.Tables[0].Columns)
                            {
                                // Binary columns are left out, so they are absent from the dataset
                                // table that the insert, update and field lists are generated
                                // from.
                                if (dc.DataType != typeof(byte[]))
                                {
                                    dt.Columns.Add(new DataColumn(dc.ColumnName.ToLower(), dc.DataType));
                                    if (tbldef.b_hovedtabell)
                                    {
                                        s_isyefieldlist = s_isyefieldlist + ", " + dc.ColumnName.ToLower();
                                    }
                                }
                            }
                            if (tbldef.b_hovedtabell && s_isyefieldlist.Length > 0)
                            {
                                // Drops the leading ", ": columns OBJID and NAVN give "objid,
                                // navn".
                                s_isyefieldlist = s_isyefieldlist.Substring(2);
                            }
                            ds_object.Tables.Add(dt);
                        }
                    }
                }
            }
            catch (System.Exception) { ds_object = null; }
        }
        /// <summary>
        /// Marks rows for deletion, and Save later writes the deletes. Rows of every related table
        /// are marked first, then the primary row, and finally the base class logic runs.
        /// </summary>
        public override string DeleteData()
        {
            if (ht_tables != null && ht_tables.Count > 0)
            {
                foreach (string s_tbl in ht_tables.Keys)
                {
                    if (s_tbl != s_isyetablename && ds_object.Tables[s_tbl] != null)
                    {
                        foreach (DataRow dr in ds_object.Tables[s_tbl].Rows)
                        {
                            dr.Delete();
                        }
                    }
                }
            }
            // The primary row is marked only when the table holds exactly one row. With zero rows
            // or several rows, nothing in it is marked.
            if (ds_object.Tables[s_isyetablename].Rows.Count == 1)
            {
                ds_object.Tables[s_isyetablename].Rows[0].Delete();
            }
            return base.DeleteData();
        }
        /// <summary>
        /// Adds one new row to the primary table. If s_isyepkfield is "objectid", the row gets a
        /// fresh id from the connection plus its parent and type. If it is "skjid", a row in
        /// park_rel_det_skj records the parent. For any other key, the row is added empty. A
        /// DatabaseException is shown to the user, and the row is then not added.
        /// </summary>
        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            int i_objectid = 0;
            string s_status = "OK";
            try
            {
                sobjcategory = scat;
                DataRow dr = ds_object.Tables[s_isyetablename].NewRow();
                if (s_isyepkfield == "objectid")
                {
                    // NextObjectId fills i_objectid by reference. A status other than "OK" stops
                    // the method before the row is added.
                    s_status = activeconn.NextObjectId(ref i_objectid);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    dr["objectid"] = i_objectid;
                    dr["parent_objectid"] = sParent;
                    dr["objtype"] = scat;
                }
                else if (s_isyepkfield == "skjid")
                {
                    // A parent of "0" means there is no parent, so no link row is created. The
                    // table must also exist in the dataset.
                    if (sParent != "0" && ds_object.Tables["park_rel_det_skj"] != null)
                    {
                        DataRow drskj = ds_object.Tables["park_rel_det_skj"].NewRow();
                        drskj["objectid"] = sParent;
                        ds_object.Tables["park_rel_det_skj"].Rows.Add(drskj);
                    }
                }
                ds_object.Tables[s_isyetablename].Rows.Add(dr);
                // Outside the objectid branch, i_objectid is still 0, so sobjectid becomes "0".
                sobjectid = i_objectid.ToString();
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
        }
        public static Hashtable ht_parentfields = new Hashtable();
        /// <summary>
        /// Static cache from a lowercased table name to its key fields, shared by all instances.
        /// The constructor and FindPKFields add entries only when the name is missing, so the first
        /// definition read for a name is kept.
        /// </summary>
        public static Hashtable ht_pkfields = new Hashtable();

        /// <summary>
        /// Returns the key fields from the static cache, or builds them from ht_tables on a miss
        /// and caches the result. Returns null when the table has no definition or no key fields,
        /// and nothing is cached in that case. The cache lookup is lowercased, but the ht_tables
        /// lookup uses s_table as given.
        /// </summary>
        private string[] FindPKFields(string s_table)
        {
            string[] retur = null;
            try
            {
                if (!ht_pkfields.ContainsKey(s_table.ToLower()))
                {
                    if (ht_tables.ContainsKey(s_table))
                    {
                        ISYETableDef tbldef = (ISYETableDef)ht_tables[s_table];
                        if (tbldef.al_pk_felt != null && tbldef.al_pk_felt.Count > 0)
                        {
                            retur = new string[tbldef.al_pk_felt.Count];
                            for (int i = 0; i < tbldef.al_pk_felt.Count; i++)
                            {
                                retur[i] = tbldef.al_pk_felt[i].ToString();
                            }
                            ht_pkfields.Add(s_table.ToLower(), retur);
                        }
                    }
                }
                else
                {
                    retur = (string[])ht_pkfields[s_table.ToLower()];
                }
            }
            catch (DatabaseException dbe)
            {
                string s_dbe = dbe.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return retur;
        }
        /// <summary>
        /// Fills the gaps in a row before it is written. First, relation fields are copied from
        /// d_objrow into empty columns of dr. Then empty or "0" key columns receive generated ids.
        /// Errors are returned as status text instead of being thrown, and the callers in Save do
        /// not check that return value.
        /// </summary>
        private string SetValuesForRow(string s_table, DataRow dr)
        {
            string s_status = "OK";
            try
            {
                if (ht_tables.ContainsKey(s_table))
                {
                    ArrayList al_values = ((ISYETableDef)ht_tables[s_table]).al_rel_felter;
                    if (al_values != null && al_values.Count > 0)
                    {
                        for (int i = 0; i < al_values.Count; i++)
                        {
                            // An entry "a->b" copies column a of d_objrow into column b of dr. An
                            // entry without "->" uses the same name for both. For example,
                            // "objectid->kode_1" copies d_objrow["objectid"] into dr["kode_1"].
                            string s1 = al_values[i].ToString();
                            string s2 = s1;
                            if (s1.Contains("->"))
                            {
                                s1 = s1.Substring(0, s1.IndexOf("->"));
                                s2 = s2.Substring(s2.IndexOf("->") + 2);
                            }
                            // Copies only into an empty target, since a DBNull value turns into
                            // "", and only when the source column exists. Values already in the
                            // row are kept. A null d_objrow throws here, and the error comes back
                            // as the status text.
                            if (dr[s2].ToString().Length == 0 && d_objrow.Table.Columns.Contains(s1))
                                dr[s2] = d_objrow[s1];
                        }
                    }
                    ArrayList al_pkfields = ((ISYETableDef)ht_tables[s_table]).al_pk_felt;
                    if (al_pkfields != null && al_pkfields.Count > 0)
                    {
                        for (int i = 0; i < al_pkfields.Count; i++)
                        {
                            // A key counts as missing when it is empty or exactly "0", which
                            // matches the "0" placeholder ids used elsewhere.
                            if (dr[al_pkfields[i].ToString()].ToString().Length == 0 || dr[al_pkfields[i].ToString()].ToString() == "0")
                            {
                                // The comparison ignores case. Keys named objid or objectid take
                                // the next object id, and the status of that call is not examined.
                                if (al_pkfields[i].ToString().ToLower() == "objid" || al_pkfields[i].ToString().ToLower() == "objectid")
                                {
                                    int n = 0;
                                    activeconn.NextObjectId(ref n);
                                    // The generated object id is stored only when it is positive;
                                    // otherwise the key column is left as it was.
                                    if (n > 0) dr[al_pkfields[i].ToString()] = n;
                                }
                                else if (al_pkfields[i].ToString().ToLower().EndsWith("_id"))
                                {
                                    // Starts at -1 so that an unchanged value means no id was
                                    // returned. Any value of 0 or more is stored.
                                    int n = -1;
                                    activeconn.NextSequenceId(ref n, s_table.ToUpper() + "_SEQ");
                                    if (n > -1) dr[al_pkfields[i].ToString()] = n;
                                }

                            }
                        }
                    }
                }
            }
            catch (DatabaseException dbe)
            {
                s_status = dbe.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }
        /// <summary>
        /// Writes pending changes in three phases: deletes, then modifications, then additions.
        /// Deletes run on the related tables before the primary table, while updates and inserts
        /// handle the primary table first. Returns "OK" or the database message. Any other
        /// exception goes to ExceptionHandling, and s_status is returned as it stood.
        /// </summary>
        public override string Save()
        {
            string s_status = "OK";
            try
            {
                DataTable dataTable = ds_object.Tables[s_isyetablename];
                // HasChanges checks the whole dataset. Once any row anywhere is deleted, a delete
                // is issued for every related table and for the primary table.
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    if (ht_tables != null && ht_tables.Count > 0)
                    {
                        foreach (string s_tbl in ht_tables.Keys)
                        {
                            if (s_tbl != s_isyetablename && ds_object.Tables[s_tbl] != null)
                            {
                                DataTable dt = ds_object.Tables[s_tbl];
                                string[] isyepkfields = FindPKFields(dt.TableName);
                                SetISYEObj_DeleteCommand(dt.TableName, isyepkfields);
                                s_status = activeconn.DeleteFromTable(dt);
                                if (s_status != "OK")
                                {
                                    throw new DatabaseException(s_status);
                                }
                            }
                        }
                    }
                    // The primary table is deleted last, after its related rows.
                    string[] sisyepkfields = FindPKFields(dataTable.TableName);
                    SetISYEObj_DeleteCommand(dataTable.TableName, sisyepkfields);
                    s_status = activeconn.DeleteFromTable(dataTable);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                }
                // An update is issued for the primary table whenever anything in the dataset is
                // modified, even when only related rows changed.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    string[] isyepkfields = FindPKFields(dataTable.TableName);
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        DataRow dr = dataTable.Rows[i];
                        if (dr.RowState == DataRowState.Modified)
                        {
                            // Fills relation and key gaps, then stamps endret_av and endret_dato
                            // where those columns exist. The command is built only after these
                            // edits, from the table's current schema.
                            SetValuesForRow(dataTable.TableName, dr);
                            if (dr.Table.Columns.Contains("endret_av"))
                            {
                                dr["endret_av"] = cStartData.JTUser;
                            }
                            if (dr.Table.Columns.Contains("endret_dato"))
                            {
                                dr["endret_dato"] = DateTime.Now;
                            }
                            dr.EndEdit();
                        }
                    }
                    // Key fields come from FindPKFields. A null result makes the update builder
                    // throw inside its own try, and that exception is dropped.
                    SetISYEObj_UpdateCommand(dataTable.TableName, isyepkfields);
                    s_status = activeconn.UpdateTable(dataTable);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    if (ht_tables != null && ht_tables.Count > 0)
                    {
                        foreach (string s_tbl in ht_tables.Keys)
                        {
                            if (s_tbl != s_isyetablename && ds_object.Tables[s_tbl] != null)
                            {
                                DataTable dt = ds_object.Tables[s_tbl];
                                string[] isyepk = FindPKFields(dt.TableName);
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    DataRow dr = dt.Rows[i];
                                    if (dr.RowState == DataRowState.Modified)
                                    {
                                        SetValuesForRow(dt.TableName, dr);
                                        if (dr.Table.Columns.Contains("endret_av"))
                                        {
                                            dr["endret_av"] = cStartData.JTUser;
                                        }
                                        if (dr.Table.Columns.Contains("endret_dato"))
                                        {
                                            dr["endret_dato"] = DateTime.Now;
                                        }
                                        dr.EndEdit();
                                    }
                                }
                                SetISYEObj_UpdateCommand(dt.TableName, isyepk);
                                s_status = activeconn.UpdateTable(dt);
                                if (s_status != "OK")
                                {
                                    throw new DatabaseException(s_status);
                                }
                            }
                        }
                    }
                    // Rows[0] throws when the primary table is empty. The general catch below
                    // reports that case.
                    d_objrow = dataTable.Rows[0];
                }
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        DataRow dr = dataTable.Rows[i];
                        if (dr.RowState == DataRowState.Added)
                        {
                            // New rows get opprettet_av and opprettet_dato instead of the endret_*
                            // columns.
                            SetValuesForRow(dataTable.TableName, dr);
                            if (dr.Table.Columns.Contains("opprettet_av"))
                            {
                                dr["opprettet_av"] = cStartData.JTUser;
                            }
                            if (dr.Table.Columns.Contains("opprettet_dato"))
                            {
                                dr["opprettet_dato"] = DateTime.Now;
                            }
                            // Rows of any table whose name starts with objekt_rel_tekst and whose
                            // kode_1 is empty get the current object id.
                            if (dataTable.TableName.StartsWith("objekt_rel_tekst") && dr["kode_1"].ToString().Length == 0)
                            {
                                dr["kode_1"] = sobjectid;
                            }
                            dr.EndEdit();
                        }
                    }
                    SetISYEObj_InsertCommand(dataTable.TableName);
                    s_status = activeconn.InsertIntoTable(dataTable);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    // Set after the primary insert, so that the keys SetValuesForRow generated for
                    // the primary row are available when the child rows are filled next.
                    d_objrow = dataTable.Rows[0];
                    if (ht_tables != null && ht_tables.Count > 0)
                    {
                        foreach (string s_tbl in ht_tables.Keys)
                        {
                            if (s_tbl != s_isyetablename && ds_object.Tables[s_tbl] != null)
                            {
                                DataTable dt = ds_object.Tables[s_tbl];
                                for (int i = 0; i < dt.Rows.Count; i++)
                                {
                                    DataRow dr = dt.Rows[i];
                                    if (dr.RowState == DataRowState.Added)
                                    {
                                        // Child rows copy their relation fields from d_objrow,
                                        // which is the primary row just inserted.
                                        SetValuesForRow(dt.TableName, dr);
                                        if (dr.Table.Columns.Contains("opprettet_av"))
                                        {
                                            dr["opprettet_av"] = cStartData.JTUser;
                                        }
                                        if (dr.Table.Columns.Contains("opprettet_dato"))
                                        {
                                            dr["opprettet_dato"] = DateTime.Now;
                                        }
                                        if (dt.TableName.StartsWith("objekt_rel_tekst") && dr["kode_1"].ToString().Length == 0)
                                        {
                                            dr["kode_1"] = sobjectid;
                                        }
                                        dr.EndEdit();
                                    }
                                }
                                SetISYEObj_InsertCommand(dt.TableName);
                                s_status = activeconn.InsertIntoTable(dt);
                                if (s_status != "OK")
                                {
                                    throw new DatabaseException(s_status);
                                }
                            }
                        }
                    }
                    d_objrow = dataTable.Rows[0];
                }
            }
            catch (DatabaseException dbe)
            {
                s_status = dbe.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return s_status;
        }
        /// <summary>
        /// Uses the first row of the fsnav_node table in ds. Its select_stmt, caption and
        /// source_table give the template, the ordering fields and the target table. The expanded
        /// query fills that table in ds_object. With a null node, s_code is empty, and any
        /// placeholder other than the key field makes ParseSelectStmt throw, which goes to
        /// ExceptionHandling.
        /// </summary>
        public void GetPopUpData(DataSet ds, cNodeType jtnode)
        {
            string s_status = "OK";
            try
            {
                if (ds.Tables["fsnav_node"] != null && ds.Tables["fsnav_node"].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables["fsnav_node"].Rows[0];
                    string s_sql = dr["select_stmt"].ToString();
                    string s_join = dr["caption"].ToString();
                    string s_sourcedataset = dr["source_table"].ToString();
                    string s_code = "";
                    if (jtnode != null) s_code = jtnode.NodeCode;
                    string s_select = ParseSelectStmt(jtnode, s_isyepkfield, s_code, s_sql, s_join);
                    s_status = activeconn.GetDataSet(ds_object, s_sourcedataset, s_select);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                }
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (System.Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }
        /// <summary>
        /// Loads through the fetched configuration. ObjectCategory minus "ISYE" selects the
        /// configuration, whose select is expanded and narrowed to s_nodecode through the
        /// configured key field. Without a configuration, the primary table is read by its key.
        /// Afterwards, each configuration with detail "-1" is loaded into its own source table.
        /// </summary>
        public void OldGetData(string s_nodecode)
        {
            string s_status = "OK";
            try
            {
                if (base.ObjectCategory != null)
                {
                    string s_category = base.ObjectCategory.Replace("ISYE", "");
                    cISYEReadConfig.FetchConfig(s_category, s_configdb);
                    if (cISYEReadConfig.ht_isyeconfig.ContainsKey("isye" + s_category))
                    {
                        cISYEReadConfig.isyeconfig isye_cfg = (cISYEReadConfig.isyeconfig)cISYEReadConfig.ht_isyeconfig["isye" + s_category];
                        string s_select = ParseSelectStmt(callingnode, s_isyepkfield, s_nodecode, isye_cfg.select_stmt, isye_cfg.caption);
                        try
                        {
                            if (s_nodecode != null && s_nodecode.Length > 0)
                            {
                                // Cuts off everything from "order by" onward, so a condition can
                                // be appended to the end.
                                int order = s_select.ToLower().IndexOf("order by");
                                if (order > -1) s_select = s_select.Substring(0, order);
                                s_isyepkfield = isye_cfg.pkfield;
                                base.ObjectFieldName = s_isyepkfield;
                                // This search is case sensitive and finds only a lowercase
                                // "where". The second search on the lowercased text looks for
                                // another "where" after the first one.
                                int where = s_select.IndexOf("where");
                                if (where > -1)
                                {
                                    // Two occurrences of "where" mean that appending to the
                                    // statement could land inside a subquery, so the whole
                                    // statement is wrapped: "select * from (<stmt>) where pro_code
                                    // = 'P1'".
                                    if (s_select.ToLower().IndexOf("where", where + 5) > -1)
                                    {
                                        s_select = "select * from (" + s_select + ") where " + s_isyepkfield + " = '" + SqlText(s_nodecode) + "'";
                                    }
                                    else
                                    {
                                        // One "where" takes an extra condition: "select a from t
                                        // where x = 1" with key pro_code and code P1 gives "...
                                        // where x = 1 and pro_code = 'P1'".
                                        s_select = s_select + " and " + s_isyepkfield + " = '" + SqlText(s_nodecode) + "'";
                                    }
                                }
                                else
                                {
                                    s_select = s_select + " where " + s_isyepkfield + " = '" + SqlText(s_nodecode) + "'";
                                }
                            }
                            // If this load fails, the empty catch below leaves s_isyetablename,
                            // sobjectid and ObjectTableName unchanged.
                            s_status = activeconn.GetDataSet(ds_object, isye_cfg.source_table, s_select);
                            if (s_status != "OK")
                            {
                                throw new DatabaseException(s_status);
                            }
                            s_isyetablename = isye_cfg.source_table;
                            sobjectid = s_nodecode;
                            base.ObjectTableName = s_isyetablename;
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        sobjectid = s_nodecode;
                        base.ObjectTableName = s_isyetablename;
                        s_status = activeconn.GetDataSet(ds_object, s_isyetablename, "select * from " + s_isyetablename +
                            " where " + s_isyepkfield + " = '" + SqlText(s_nodecode) + "'");
                        if (s_status != "OK")
                        {
                            throw new DatabaseException(s_status);
                        }
                    }
                    // Builds the column list from the table just loaded when no schema pass has
                    // produced one.
                    if (s_isyefieldlist.Length == 0)
                        s_isyefieldlist = cGenerateCommands.GenerateFieldList(ds_object, s_isyetablename);

                    if (ds_object.Tables[s_isyetablename] != null && ds_object.Tables[s_isyetablename].Rows.Count > 0 &&
                        base.ObjectCategory != null && cISYEReadConfig.ht_isyeconfigfetched.ContainsKey(s_category))
                    {
                        ArrayList al_cfg = (ArrayList)cISYEReadConfig.ht_isyeconfigfetched[s_category];
                        for (int i = 0; i < al_cfg.Count; i++)
                        {
                            cISYEReadConfig.isyeconfig isye_cfg = (cISYEReadConfig.isyeconfig)cISYEReadConfig.ht_isyeconfig["isye" + al_cfg[i].ToString()];
                            // Configurations with detail "-1" are loaded into their own source
                            // tables. A failure on one of them is ignored, and the loop goes on.
                            if (isye_cfg.detail == "-1")
                            {
                                string s_select = ParseSelectStmt(callingnode, s_isyepkfield, s_nodecode, isye_cfg.select_stmt, isye_cfg.caption);
                                try
                                {
                                    s_status = activeconn.GetDataSet(ds_object, isye_cfg.source_table, s_select);
                                    if (s_status != "OK")
                                    {
                                        throw new DatabaseException(s_status);
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (System.Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }
        /// <summary>
        /// Reads the primary row by key, quoted as text. If that row exists, each related table
        /// already in the dataset is loaded. Its where clause comes from the relation fields, with
        /// values taken from the primary row, or from the node code on the primary key field when
        /// the table has no relation fields.
        /// </summary>
        public override void GetData(string s_nodecode)
        {
            string s_status = "OK";
            try
            {
                sobjectid = s_nodecode;
                base.ObjectTableName = s_isyetablename;
                s_status = activeconn.GetDataSet(ds_object, s_isyetablename, "select " + (s_isyefieldlist.Length > 0 ? s_isyefieldlist : "*") + " from " + s_isyetablename + " where " + s_isyepkfield + " = '" + SqlText(s_nodecode) + "'");
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                if (ds_object.Tables[s_isyetablename].Rows.Count > 0)
                {
                    DataRow dr = ds_object.Tables[s_isyetablename].Rows[0];
                    if (ht_tables != null && ht_tables.Count > 0)
                    {
                        foreach (string s_tbl in ht_tables.Keys)
                        {
                            if (s_tbl != s_isyetablename && ds_object.Tables[s_tbl] != null)
                            {
                                string s_where = "";
                                ArrayList al_values = ((ISYETableDef)ht_tables[s_tbl]).al_rel_felter;
                                if (al_values != null && al_values.Count > 0)
                                {
                                    for (int i = 0; i < al_values.Count; i++)
                                    {
                                        string s1 = al_values[i].ToString();
                                        string s2 = s1;
                                        if (s1.Contains("->"))
                                        {
                                            s1 = s1.Substring(0, s1.IndexOf("->"));
                                            s2 = s2.Substring(s2.IndexOf("->") + 2);
                                        }
                                        // Only relation sources that exist in the primary row add
                                        // a condition. The conditions are joined with " and ".
                                        if (dr.Table.Columns.Contains(s1))
                                        {
                                            if (s_where.Length > 0) s_where = s_where + " and ";
                                            // The type of the related table's target column
                                            // decides the literal. An "int" column gets a numeric
                                            // value checked by SqlNumber, so relation
                                            // objectid->kode_1 with value 42 gives "kode_1 = 42".
                                            // Other types get quoted text.
                                            if (cGenerateCommands.JTDataType(ds_object.Tables[s_tbl].Columns[s2].DataType.ToString()) == "int")
                                            {
                                                s_where = s_where + s2 + " = " + SqlNumber(dr[s1].ToString());
                                            }
                                            else
                                            {
                                                s_where = s_where + s2 + " = '" + SqlText(dr[s1].ToString()) + "'";
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Without relation fields, the related table is filtered on
                                    // the same key field as the primary table, using the node
                                    // code.
                                    if (cGenerateCommands.JTDataType(ds_object.Tables[s_tbl].Columns[s_isyepkfield].DataType.ToString()) == "int")
                                    {
                                        s_where = s_isyepkfield + " = " + SqlNumber(s_nodecode);
                                    }
                                    else
                                    {
                                        s_where = s_isyepkfield + " = '" + SqlText(s_nodecode) + "'";
                                    }
                                }
                                s_status = activeconn.GetDataSet(ds_object, s_tbl, "select * from " + s_tbl +
                                    " where " + s_where);
                                if (s_status != "OK")
                                {
                                    throw new DatabaseException(s_status);
                                }
                            }
                        }
                    }
                }
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (System.Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }

        public cISYEObject() { }
        /// <summary>
        /// Passes s_tab through unchanged with object "0" and an empty category. A null s_tab
        /// therefore loads the definitions for the empty category.
        /// </summary>
        public cISYEObject(DatabaseHandler conn, string s_tab) : this(conn, s_tab, "0", "") { }
        /// <summary>
        /// Has two modes. With a null s_tab, the object uses conn, reads its table definitions for
        /// s_cat from objektklassedefinisjon in sortering order, and builds the schema. Otherwise
        /// it uses the shared isyeconn and takes s_tab as its only table with key
        /// "&lt;s_tab&gt;_code", so "pro" gives key pro_code. It loads s_obj at once unless the
        /// category is ISYE_POPUP.
        /// </summary>
        public cISYEObject(DatabaseHandler conn, string s_tab, string s_obj, string s_cat) : this()
        {
            if (s_tab == null)
            {
                activeconn = conn;
                string s_status = "OK";
                try
                {
                    string s_sql = "select tabellnavn, pk_felt, hovedtabell, rel_tabell, rel_felter from " +
                        "objektklassedefinisjon where kategori = '" + SqlText(s_cat) + "' order by sortering";
                    DataSet ds_tmp = new DataSet();
                    s_status = activeconn.GetDataSet(ds_tmp, "objektklassedefinisjon", s_sql);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    // Created even when the query returns no rows, so it is non-null from here on.
                    // CreateDataSet then adds no tables.
                    ht_tables = new Hashtable();
                    if (ds_tmp.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds_tmp.Tables[0].Rows)
                        {
                            ISYETableDef mytbldef = new ISYETableDef();
                            mytbldef.s_category = s_cat;
                            mytbldef.s_tablename = dr["tabellnavn"].ToString().ToLower();
                            ArrayList al_pkfields = new ArrayList();
                            // Splits the key list into al_pkfields after lowercasing the whole
                            // string.
                            DecodeCommaSeparatedValues(ref al_pkfields, dr["pk_felt"].ToString().ToLower());
                            // The static cache keeps the first key list read for each table name,
                            // across all instances.
                            if (!ht_pkfields.ContainsKey(mytbldef.s_tablename) && al_pkfields.Count > 0)
                            {
                                string[] s = new string[al_pkfields.Count];
                                for (int i = 0; i < al_pkfields.Count; i++)
                                {
                                    s[i] = al_pkfields[i].ToString();
                                }
                                ht_pkfields.Add(mytbldef.s_tablename, s);
                            }
                            mytbldef.al_pk_felt = al_pkfields;
                            al_pkfields = null;
                            // Compares the column with "j" after lowercasing, so "J" also sets the
                            // flag.
                            mytbldef.b_hovedtabell = dr["hovedtabell"].ToString().ToLower() == "j";
                            mytbldef.s_rel_tablename = dr["rel_tabell"].ToString().ToLower();
                            ArrayList al_rel_felt = new ArrayList();
                            DecodeCommaSeparatedValues(ref al_rel_felt, dr["rel_felter"].ToString().ToLower());
                            mytbldef.al_rel_felter = al_rel_felt;
                            al_rel_felt = null;
                            ht_tables.Add(mytbldef.s_tablename.ToLower(), mytbldef);
                        }
                    }
                }
                catch (DatabaseException dbe)
                {
                    cUserMessage.ShowMessage(dbe.DatabaseMessage);
                }
                catch (System.Exception ex)
                {
                    cUserMessage.ShowMessage(ex.Message);
                }
                // Runs even after a failed definition query. With ht_tables still null, the result
                // is an empty dataset.
                CreateDataSet();
            }
            else
            {
                activeconn = isyeconn;
                // ht_tables is null in this mode, so CreateDataSet yields an empty dataset, and
                // GetData relies on GetDataSet to add the loaded table.
                CreateDataSet();
                if (s_cat != "ISYE_POPUP")
                {
                    s_isyetablename = s_tab;
                    s_isyepkfield = s_tab + "_code";
                    GetData(s_obj);
                }
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }
        /// <summary>
        /// Lists root or child nodes from isyeconn, creating it first if needed. EXTERNAL_ISYEROOT
        /// fills "isyepro" with every pro row. EXTERNAL_ISYEPROP fills "isyebld" with the probld
        /// rows of pro_code s_obj. Any other category, or a connection whose status is not OK,
        /// returns "OK" with nothing loaded.
        /// </summary>
        public static string GetISYENodes(ref DataSet ds, string s_cat, string s_obj)
        {
            string s_status = "OK";
            if (isyeconn == null)
            {
                isyeconn = new DatabaseHandler(cGenerateCommands.s_isyeuser, cGenerateCommands.s_isyedb,
                    cGenerateCommands.s_isyepwd, cStartData.DBProviderType, cStartData.DBProvider);
            }
            if (isyeconn != null && isyeconn.DatabaseStatus() == "OK")
            {
                if (s_cat == "EXTERNAL_ISYEPROOT")
                {
                    s_status = isyeconn.GetDataSet(ds, "isyepro", "select pro_code, name from pro order by name");
                }
                else if (s_cat == "EXTERNAL_ISYEPROP")
                {
                    s_status = isyeconn.GetDataSet(ds, "isyebld", "select probld_code, pro_code, name from probld " +
                        "where pro_code = '" + SqlText(s_obj) + "' order by name");
                }
            }
            return s_status;
        }
        /// <summary>
        /// Turns each "{field}" in a caption into an order by column, in the order they appear.
        /// "{name} - {pro_code}" gives " order by name, pro_code"; a caption without a complete
        /// pair gives "".
        /// </summary>
        public static string GetOrderBy(string s_cc)
        {
            string orderby = "";
            string s_tmp = s_cc;
            bool b_loop = true;
            while (b_loop)
            {
                int pos_start = s_tmp.IndexOf("{");
                int pos_end = s_tmp.IndexOf("}");
                if (pos_start > -1 && pos_end > -1 && pos_end > pos_start)
                {
                    string fieldname = s_tmp.Substring(pos_start + 1, pos_end - pos_start - 1);
                    orderby = orderby + ", " + fieldname;
                }
                else b_loop = false;
                // Moves the search past the closing brace, so the next pair is found. Once no pair
                // is left, b_loop is already false and the loop ends.
                s_tmp = s_tmp.Substring(pos_end + 1);
            }
            if (orderby.Length > 0)
            {
                return " order by " + orderby.Substring(2);
            }
            return "";
        }
        /// <summary>
        /// Expands a select template. A placeholder equal to s_objfield becomes s_code. One found,
        /// upper-cased, in the node's item array becomes that item's value. Any other becomes "%".
        /// String.Replace swaps every occurrence of that placeholder at once. For example, "...
        /// pro_code = '{pro_code}' and name like '{name}'" with key pro_code, code P1 and no NAME
        /// item gives "... = 'P1' and name like '%'".
        /// </summary>
        public static string ParseSelectStmt(cNodeType jtnode, string s_objfield, string s_code, string s_sql, string s_caption)
        {
            string retstmt = s_sql;
            bool b_loop = true;
            int i_pos_end = 0;
            while (b_loop)
            {
                if (retstmt.Contains("{") && retstmt.Contains("}") && retstmt.Length > i_pos_end)
                {
                    int pos_start = retstmt.IndexOf("{", i_pos_end);
                    if (pos_start > -1)
                    {
                        i_pos_end = retstmt.IndexOf("}", pos_start);
                        // An empty "{}" or a missing closing brace ends the expansion, and the
                        // rest of the template is left as it is.
                        if (i_pos_end > pos_start + 1)
                        {
                            string fieldname = retstmt.Substring(pos_start + 1, i_pos_end - pos_start - 1);
                            if (fieldname == s_objfield) retstmt = retstmt.Replace("{" + fieldname + "}", SqlText(s_code));
                            else if (jtnode.NodeItemArray != null && jtnode.NodeItemArray.ContainsKey(fieldname.ToUpper()))
                            {
                                retstmt = retstmt.Replace("{" + fieldname + "}", SqlText(jtnode.NodeItemArray[fieldname.ToUpper()].ToString()));
                            }
                            else retstmt = retstmt.Replace("{" + fieldname + "}", "%");
                        }
                        else b_loop = false;
                        // Stops when the last closing brace sits at the end of the text.
                        if (retstmt.Length <= i_pos_end + 1) b_loop = false;
                    }
                    else b_loop = false;
                }
                else b_loop = false;
            }
            // Caption ordering is added only when the template has no "order by" in any case and no
            // join.
            if (s_caption.Length > 0 && !retstmt.ToLower().Contains("order by") && !retstmt.ToLower().Contains(" join "))
            {
                retstmt += GetOrderBy(s_caption);
            }
            return retstmt;
        }

        /// <summary>
        /// Builds the child datasets of a tree node. An ISYE_ node fetches the configuration and
        /// runs every configured entry with detail "0", each into a table named
        /// "isye"+fsnav_node_id. An ISYEROOT node runs only its own category's entry, and only if
        /// that entry has detail "0" and supress_class_level "0". The status of each GetDataSet
        /// call is not checked.
        /// </summary>
        public static DataSet GetISYETreeDataset(cNodeType jtnode)
        {
            DataSet retur = new DataSet();
            // "ISYEROOT..." does not start with "ISYE_", so root nodes fall through to the second
            // branch.
            if (jtnode.NodeType.StartsWith("ISYE_"))
            {
                if (isyeconn == null)
                {
                    isyeconn = new DatabaseHandler(cGenerateCommands.s_isyeuser, cGenerateCommands.s_isyedb,
                        cGenerateCommands.s_isyepwd, cStartData.DBProviderType, cStartData.DBProvider);
                }
                cISYEReadConfig.FetchConfig(jtnode.ObjectCategory, jtnode.NodeType);
                if (cISYEReadConfig.ht_isyeconfigfetched.ContainsKey(jtnode.ObjectCategory))
                {
                    ArrayList al_config = (ArrayList)cISYEReadConfig.ht_isyeconfigfetched[jtnode.ObjectCategory];
                    for (int i = 0; i < al_config.Count; i++)
                    {
                        if (isyeconn != null && isyeconn.DatabaseStatus() == "OK")
                        {
                            cISYEReadConfig.isyeconfig isye_cfg = (cISYEReadConfig.isyeconfig)cISYEReadConfig.ht_isyeconfig["isye" + al_config[i].ToString()];
                            if (isye_cfg.detail == "0")
                            {
                                string s_sql = ParseSelectStmt(jtnode, jtnode.ObjectFieldName, jtnode.NodeCode, isye_cfg.select_stmt, isye_cfg.caption);
                                isyeconn.GetDataSet(retur, "isye" + isye_cfg.fsnav_node_id, s_sql);
                            }
                        }
                    }
                }
            }
            else if (jtnode.NodeType.StartsWith("ISYEROOT") && cISYEReadConfig.ht_isyeconfig.ContainsKey("isye" + jtnode.ObjectCategory))
            {
                // This branch does not create isyeconn. If no other call has created it, nothing
                // is loaded.
                if (isyeconn != null && isyeconn.DatabaseStatus() == "OK")
                {
                    cISYEReadConfig.isyeconfig isye_cfg = (cISYEReadConfig.isyeconfig)cISYEReadConfig.ht_isyeconfig["isye" + jtnode.ObjectCategory];
                    if (isye_cfg.detail == "0" && isye_cfg.supress_class_level == "0")
                    {
                        string s_sql = ParseSelectStmt(jtnode, jtnode.ObjectFieldName, jtnode.NodeCode, isye_cfg.select_stmt, isye_cfg.caption);
                        isyeconn.GetDataSet(retur, "isye" + isye_cfg.fsnav_node_id, s_sql);
                    }
                }
            }
            return retur;
        }
        /// <summary>
        /// Returns a drawing file name, or "" when none is found or any step fails, since every
        /// exception is caught. ISYE nodes look up fsdraw.drawing_name on isyeconn through the
        /// fm_fsdraw_id item, or fire_fsdraw_id for categories ending in FIRE. Other nodes read
        /// utstyr.cadfile on conn by NodeCode.
        /// </summary>
        public static string FindRelatedCadFile(DatabaseHandler conn, cNodeType jtnode)
        {
            string s_fname = "";
            string s_status = "OK";
            try
            {
                if (jtnode.NodeType.StartsWith("ISYE"))
                {
                    string fieldname = "fm_fsdraw_id";
                    if (jtnode.ObjectCategory.EndsWith("FIRE")) fieldname = "fire_fsdraw_id";
                    if (jtnode.NodeItemArray != null && jtnode.NodeItemArray.ContainsKey(fieldname.ToUpper()))
                    {
                        if (isyeconn == null)
                        {
                            isyeconn = new DatabaseHandler(cGenerateCommands.s_isyeuser, cGenerateCommands.s_isyedb,
                                cGenerateCommands.s_isyepwd, cStartData.DBProviderType, cStartData.DBProvider);
                        }
                        // The id is spliced in without quotes, so SqlNumber checks that it is
                        // numeric first. A non-numeric id throws and gives "".
                        s_status = isyeconn.GetText("select drawing_name from fsdraw where fsdraw_id = " + SqlNumber(jtnode.NodeItemArray[fieldname.ToUpper()].ToString()), ref s_fname);
                        if (s_status != "OK")
                        {
                            throw new DatabaseException(s_status);
                        }
                    }
                }
                else
                {
                    string s_sql = "select cadfile from utstyr where objid = " + SqlNumber(jtnode.NodeCode);
                    s_status = conn.GetText(s_sql, ref s_fname);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                }
            }
            catch (DatabaseException) { }
            catch (System.Exception) { }
            return s_fname;
        }
        /// <summary>
        /// A value type: casting out of ht_tables gives a copy of the struct, but the two ArrayList
        /// fields still refer to the same lists.
        /// </summary>
        public struct ISYETableDef
        {
            public string s_category;
            public string s_variant;
            public string s_tablename;
            public ArrayList al_pk_felt;
            public bool b_hovedtabell;
            public string s_rel_tablename;
            public ArrayList al_rel_felter;
        }
        /// <summary>
        /// Derives the configuration database from the node type, fetches the configuration, and
        /// picks the table for a new category. Of the ref outputs, only s_tablename and
        /// s_parentobjid_field are assigned, plus dbval_object when b_data is set. Categories
        /// ending in CAD or FIRE assign nothing. The table-name constructor ignores conn and uses
        /// isyeconn.
        /// </summary>
        public static void GetDBValObject(DatabaseHandler conn, bool b_data, ref cObject dbval_object, ref string s_tablename, string snewcategory,
            int ilevel, ref string s_code_field, ref string s_name_field, ref string s_objid_field, ref string s_parentobjid_field, cNodeType jtnode, string s_event)
        {
            string s_database = "";
            if (jtnode != null && jtnode.NodeType != null)
            {
                if (jtnode.NodeType.StartsWith("ISYE_")
                    && jtnode.NodeType.Length > 5)
                {
                    // The length check ensures a non-empty suffix. "ISYE_ABC" and "ISYEROOT_ABC"
                    // both give "ABC".
                    s_database = jtnode.NodeType.Substring(5);
                }
                else if (jtnode.NodeType.StartsWith("ISYEROOT_")
                    && jtnode.NodeType.Length > 9)
                {
                    s_database = jtnode.NodeType.Substring(9);
                }
            }
            // Lowercases every "ISYE" occurrence to match the "isye"-prefixed configuration keys.
            // "ISYEPRO" becomes "isyePRO", and FetchConfig receives "PRO".
            string s_cat = snewcategory.Replace("ISYE", "isye");
            cISYEReadConfig.FetchConfig(s_cat.Replace("isye", ""), s_database);
            if (!snewcategory.EndsWith("CAD") && !snewcategory.EndsWith("FIRE"))
            {
                if (snewcategory == "ISYE_POPUP")
                {
                    s_tablename = "pro";
                    s_parentobjid_field = s_tablename + "_code";
                    if (b_data)
                    {
                        // Uses category ISYE_POPUP, so the constructor builds the object without
                        // loading any row.
                        dbval_object = new cISYEObject(conn, s_tablename, "0",snewcategory);
                        ((cISYEObject)dbval_object).ConfigDB = s_database;
                    }
                }
                else if (cISYEReadConfig.ht_isyeconfig.ContainsKey(s_cat))
                {
                    cISYEReadConfig.isyeconfig isye_cfg = (cISYEReadConfig.isyeconfig)cISYEReadConfig.ht_isyeconfig[s_cat];
                    s_tablename = isye_cfg.source_table;
                    s_parentobjid_field = s_tablename + "_code";
                    if (b_data)
                    {
                        dbval_object = new cISYEObject(conn, s_tablename);
                        ((cISYEObject)dbval_object).ConfigDB = s_database;
                    }
                }
                else
                {
                    // Falls back to table pro when no configuration exists for the category.
                    s_tablename = "pro";
                    s_parentobjid_field = s_tablename + "_code";
                    if (b_data)
                    {
                        dbval_object = new cISYEObject(conn, s_tablename);
                        ((cISYEObject)dbval_object).ConfigDB = s_database;
                    }
                }
            }
        }

    }
}
