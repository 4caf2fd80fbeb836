/*
 * Loads, creates, deletes and saves one object whose data may span a main table and several detail
 * tables, using DataSet tables that mirror the database schema. The constructor either targets a
 * single named table, or reads the table layout for a category from objektklassedefinisjon into
 * ht_tables and then builds empty schema tables in CreateDataSet. GetData then fills the main row
 * and the related detail rows. Save writes changes in a fixed order: deletes go detail tables
 * first, while updates and inserts go main table first, so that SetValuesForRow can copy keys from
 * the saved main row (d_objrow) into detail rows. Static helpers turn configured select statements
 * with {field} placeholders into SQL for tree nodes, popups and drawing lookups.
 */
using System;
using System.Data;
using System.Collections;
using System.Globalization;
using JTUserMessage;
using JTDBConn;
using JTLib;
using bkk.ida.client;
using bkk.ida.client.parameters;
using System.Runtime.CompilerServices;

namespace WELDEBEX
{
    /// <summary>
    /// Keeps its rows in the inherited ds_object and runs its SQL through the inherited activeconn,
    /// which the constructor points either at the shared isyeconn or at the connection it is given.
    /// </summary>
    public class cISYEObject : cObject
	{
        #region declarations
        /// <summary>
        /// Describes one table of a category as read from a row of objektklassedefinisjon, with
        /// table and field names lowercased.
        /// </summary>
        public struct ISYETableDef
        {
            public string s_category;
            public string s_variant;
            public string s_tablename;
            /// <summary>
            /// Key column names of the table, from the pk_felt column in list order; the first
            /// entry becomes the object key when the table is the main one.
            /// </summary>
            public ArrayList al_pk_felt;
            /// <summary>
            /// True when hovedtabell is "j" in any letter case; that table becomes s_isyetablename
            /// in CreateDataSet.
            /// </summary>
            public bool b_hovedtabell;
            public string s_rel_tablename;
            /// <summary>
            /// Relation entries, each either a column name shared by parent and child or written as
            /// "parentcolumn-&gt;childcolumn".
            /// </summary>
            public ArrayList al_rel_felter;
        };
        public static Hashtable ht_parentfields = new Hashtable();
        /// <summary>
        /// Static cache of key field arrays keyed by lowercase table name, shared by every
        /// instance; the first definition stored for a table is kept and later ones are ignored.
        /// </summary>
        public static Hashtable ht_pkfields = new Hashtable();
		/// <summary>
		/// First row of the main table after it has been saved; SetValuesForRow copies relation
		/// values from it into detail rows.
		/// </summary>
		protected DataRow d_objrow;
        /// <summary>
        /// Table definitions of the category keyed by lowercase table name; it stays null when the
        /// object was built for one named table.
        /// </summary>
        protected Hashtable ht_tables;

        /// <summary>
        /// Comma-separated lowercase non-binary columns of the main table, such as "objid, navn";
        /// GetData selects these instead of "*" when it is not empty.
        /// </summary>
        protected string s_isyefieldlist = "";
        protected string s_isyeinsertparlist = "";
        protected string s_isyetablename = "";
        /// <summary>
        /// Single key column used in the where clause of GetData; it is either the table name plus
        /// "_code" or the first key field of the main table definition.
        /// </summary>
        protected string s_isyepkfield = "";
        protected string s_isyeorderby = "";
        protected string s_isyeparentfield = "";
        protected string s_isyeparkcat = "";

        protected bool b_pkfieldnumber = false;

        /// <summary>
        /// Shared connection used by every instance built for a named table and by the static tree
        /// and lookup helpers; those helpers create it on first use.
        /// </summary>
        public static cDBConn isyeconn;
        #endregion

        #region properties
        public string ISYEObjFields
		{
			get
			{
				return s_isyefieldlist;
			}
		}
		/// <summary>
		/// Gives the full select only after the field list and table name are filled, by
		/// CreateDataSet or by OldGetData.
		/// </summary>
		public string ISYEObjSelect
		{
			get
			{
                return "select " + ISYEObjFields + " from " + s_isyetablename;
			}
		}
        #endregion

        #region Constructors
        public cISYEObject()
        {            
        }
        /// <summary>
        /// Reads the row whose key column equals "0", since this passes "0" as the object code and
        /// an empty category.
        /// </summary>
        public cISYEObject(cDBConn conn, string s_tab)
            : this(conn, s_tab, "0", "")
        {
        }
        /// <summary>
        /// A non-null s_tab selects the single-table mode, where the given conn is not used; a null
        /// s_tab selects category mode, which reads the table layout through conn.
        /// </summary>
        public cISYEObject(cDBConn conn, string s_tab, string s_obj, string s_cat)
            : this()
        {
            if (s_tab != null)
            {
                // The shared isyeconn has to be created before this point, because nothing here
                // creates it.
                activeconn = isyeconn;
                CreateDataSet();
                // The popup category leaves table name and key field empty and reads no data;
                // GetPopUpData fills ds_object later.
                if (s_cat == "ISYE_POPUP")
                {
                }
                else
                {
                    s_isyetablename = s_tab;
                    // Example: table "pro" gets the key column "pro_code", and GetData then
                    // filters on pro_code = s_obj.
                    s_isyepkfield = s_tab + "_code";
                    GetData(s_obj);
                }
            }
            else
            {
                // Category mode keeps the caller's connection for the definition read and for
                // every later command.
                activeconn = conn;
                string s_msg = "OK";
                try
                {
                    // Each row of the category becomes one table definition, read in the order of
                    // the sortering column.
                    string s_sql = "select tabellnavn, pk_felt, hovedtabell, rel_tabell, rel_felter from objektklassedefinisjon where kategori = '" + EscapeSqlValue(s_cat) + "' order by sortering";
                    DataSet ds = new DataSet();
                    s_msg = activeconn.GetDataSet(ref ds, "objektklassedefinisjon", s_sql);
                    if (s_msg != "OK")
                        throw new cDBException(s_msg);

                    ht_tables = new Hashtable();
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            ISYETableDef tabdef = new ISYETableDef();
                            tabdef.s_category = s_cat;
                            tabdef.s_tablename = dr["tabellnavn"].ToString().ToLower();
                            
                            ArrayList al_felter = new ArrayList();                            
                            // The list is filled from the lowercased pk_felt text, so keys are
                            // matched against lowercased column names.
                            DecodeCommaSeparatedValues(ref al_felter, dr["pk_felt"].ToString().ToLower());
                            
                            // The static cache is filled only the first time a table is seen by
                            // any instance, and an empty key list is never stored.
                            if (!ht_pkfields.ContainsKey(tabdef.s_tablename))
                            {
                                if (al_felter.Count > 0)
                                {
                                    string[] s_pkfields = new string[al_felter.Count];
                                    for (int i = 0; i < al_felter.Count; i++)
                                    {
                                        s_pkfields[i] = al_felter[i].ToString();
                                    }
                                    ht_pkfields.Add(tabdef.s_tablename, s_pkfields);
                                }
                            }
                            tabdef.al_pk_felt = al_felter;
                            al_felter = null;

                            // Any value other than "j" or "J" marks a detail table.
                            tabdef.b_hovedtabell = dr["hovedtabell"].ToString().ToLower() == "j";
                            
                            tabdef.s_rel_tablename = dr["rel_tabell"].ToString().ToLower();

                            al_felter = new ArrayList();                            
                            DecodeCommaSeparatedValues(ref al_felter, dr["rel_felter"].ToString().ToLower());
                            tabdef.al_rel_felter = al_felter;
                            al_felter = null;

                            // Hashtable.Add throws when the same table name appears twice in one
                            // category; the catch below shows the message, the remaining
                            // definitions are skipped, and the schema is built from those already
                            // added.
                            ht_tables.Add(tabdef.s_tablename.ToLower(), tabdef);
                        }                        
                    }
                }
                catch (cDBException cx)
                {
                    // Errors are only shown to the user, so the object is still built, possibly
                    // with no table definitions at all.
                    cUserMessage.ShowMessage(cx.JTMessage);                    
                }
                catch (Exception ex)
                {
                    cUserMessage.ShowMessage(ex.Message);
                }
                // Runs after the try so that ds_object exists even when the definition read
                // failed.
                CreateDataSet();
            }
        }
        public override void Dispose()
        {
            base.Dispose();
        }
        #endregion
  
        #region methods
        #region abstract
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// O'Brien becomes O''Brien; null is returned as null.
        /// </summary>
        private static string EscapeSqlValue(string s_value)
        {
            if (s_value == null)
                return s_value;
            return s_value.Replace("'", "''");
        }
        /// <summary>
        /// Trims the text, parses it as a 64-bit integer and returns the invariant form, so " +42 "
        /// gives "42"; null, empty or non-numeric text throws FormatException.
        /// </summary>
        private static string IntegerSqlValue(string s_value)
        {
            long l_value;
            if (s_value == null || !long.TryParse(s_value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out l_value))
                throw new FormatException("Invalid integer value: " + s_value);
            return l_value.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Builds a delete statement with one ? parameter per key field and asks cGenerateCommands
        /// to bind those parameters from the DataSet table.
        /// </summary>
        protected void SetISYEObj_DeleteCommand(string s_tablename, string[] isyepkfields)
        {
            try
            {
                string s_delrel;
                string s_where = "";
                // A null key array throws here, and the catch rethrows the message as
                // cDBException, which stops Save.
                for (int i = 0; i < isyepkfields.Length; i++)
                {
                    s_where += " and " + isyepkfields[i] + " = ?";
                }
                // Cuts the leading " and ", so keys objid and kode_1 give "objid = ? and kode_1 =
                // ?".
                if (s_where.Length > 0)
                    s_where = s_where.Substring(5);

                string s_delcom = s_tablename;
                // Every DataSet table whose name starts with objekt_rel_tekst is written to the
                // single database table objekt_rel_tekst, while parameters still come from the
                // DataSet table name.
                if (s_delcom.ToLower().StartsWith("objekt_rel_tekst"))
                    s_delcom = "objekt_rel_tekst";
                s_delrel = "Delete from " + s_delcom + " where " + s_where;
                activeconn.NewDeleteCommand(s_delrel);
                cGenerateCommands.GenerateParameters(activeconn, ds_object, s_tablename, "Delete", isyepkfields);
            }
            catch (Exception ex)
            {
                throw new cDBException(ex.Message);
            }           
        }
        /// <summary>
        /// Builds an insert over the columns of the DataSet table; any failure is swallowed, so
        /// InsertIntoTable then runs with whatever insert command the connection holds.
        /// </summary>
        protected void SetISYEObj_InsertCommand(string s_tablename)
		{
            try
            {
                string s_inscom = s_tablename;
                if (s_inscom.ToLower().StartsWith("objekt_rel_tekst"))
                    s_inscom = "objekt_rel_tekst";
                string s_inscommand = "Insert into " + s_inscom +
                    " (" + cGenerateCommands.GenerateFieldList(ds_object, s_tablename) +
                    ") values (" + cGenerateCommands.GenerateInsertParamsList(ds_object, s_tablename) + ")";
                activeconn.NewInsertCommand(s_inscommand);
                cGenerateCommands.GenerateParameters(activeconn, ds_object, s_tablename, "Insert", null);
            }
            catch (Exception ex)
            {
            }
		}
        /// <summary>
        /// Builds an update that sets the columns of the DataSet table and matches the key fields
        /// with ? parameters; failures, including a null key array, are swallowed.
        /// </summary>
        protected void SetISYEObj_UpdateCommand(string s_tablename, string[] isyepkfields)
        {
            try
            {
                
                string s_upcom = s_tablename;
                if (s_upcom.ToLower().StartsWith("objekt_rel_tekst"))
                    s_upcom = "objekt_rel_tekst";
                string s_where = "";
                for (int i = 0; i < isyepkfields.Length; i++)
                {
                    s_where += " and " + isyepkfields[i] + " = ?";
                }
                if (s_where.Length > 0)
                    s_where = s_where.Substring(5);

                // The set list and the parameters both come from the same DataSet table, so its
                // columns decide what is written.
                string s_upcommand = "Update " + s_upcom + " set " +
                    cGenerateCommands.GenerateUpdateParamsList(ds_object, s_tablename) + " where " + s_where;

                activeconn.NewUpdateCommand(s_upcommand);
                cGenerateCommands.GenerateParameters(activeconn, ds_object, s_tablename, "Update", isyepkfields);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds one empty DataTable per table definition by selecting its columns with a where
        /// clause that is never true, so only the schema is returned.
        /// </summary>
        protected override void CreateDataSet()
        {
            string s_msg = "OK";
            try
            {
                // An existing DataSet is kept, so calling this again with the same definitions
                // would add tables whose names already exist.
                if (ds_object == null)
                    ds_object = new DataSet();

                if (ht_tables != null && ht_tables.Count > 0)
                {
                    foreach (object key in ht_tables.Keys)
                    {
                        ISYETableDef tabdef = (ISYETableDef)ht_tables[key];

                        DataSet dsitem = new DataSet();                        

                        s_msg = activeconn.GetDataSet(ref dsitem, tabdef.s_tablename, "select * from " + tabdef.s_tablename + " where 1 = 2");
                        if (s_msg != "OK")
                            throw new cDBException(s_msg);

                        if (dsitem.Tables.Count > 0)
                        {
                            DataTable dt = new DataTable(tabdef.s_tablename.ToLower());
                            // When several definitions are marked as main, the one enumerated last
                            // wins, and Hashtable order does not follow the sortering order.
                            if (tabdef.b_hovedtabell)
                            {
                                s_isyefieldlist = "";
                                s_isyetablename = tabdef.s_tablename;    
                                // The key field is only replaced when the definition lists keys;
                                // otherwise the value from before is kept.
                                if (tabdef.al_pk_felt != null && tabdef.al_pk_felt.Count > 0)
                                {
                                    s_isyepkfield = tabdef.al_pk_felt[0].ToString();
                                }
                            }
                            foreach (DataColumn dc in dsitem.Tables[0].Columns)
                            {
                                // Binary columns are left out of both the DataTable and the field
                                // list, so they are never read or written by this class.
                                if (dc.DataType != typeof(byte[]))
                                {
                                    dt.Columns.Add(new DataColumn(dc.ColumnName.ToLower(), dc.DataType));
                                    if (tabdef.b_hovedtabell)
                                    {
                                        s_isyefieldlist += ", " + dc.ColumnName.ToLower();
                                    }
                                }
                            }
                            if (tabdef.b_hovedtabell)
                            {
                                // Removes the leading ", ", so columns Objid and Navn give "objid,
                                // navn".
                                if (s_isyefieldlist.Length > 0)
                                    s_isyefieldlist = s_isyefieldlist.Substring(2);
                            }
                            ds_object.Tables.Add(dt);
                        }
                    }
                }
            }
            catch (cDBException cx)
            {
                // Any failure drops the whole DataSet, so later calls that use ds_object will fail
                // until it is rebuilt.
                ds_object = null;
            }
            catch (Exception ex)
            {
                ds_object = null;
            }
        }
        /// <summary>
        /// Marks every detail row and the main row as deleted in the DataSet; the database rows are
        /// only removed when Save runs.
        /// </summary>
        public override string DeleteData()
        {
            if (ht_tables != null && ht_tables.Count > 0)
            {
                foreach (object key in ht_tables.Keys)
                {
                    if ((key.ToString() != s_isyetablename) && (ds_object.Tables[key.ToString()] != null))
                    {
                        foreach (DataRow dr in ds_object.Tables[key.ToString()].Rows)
                        {
                            dr.Delete();
                        }
                    }
                }
            }
            // The main row is marked only when exactly one is loaded; with none or several, only
            // detail rows are marked.
            if (ds_object.Tables[s_isyetablename].Rows.Count == 1)
            {
                ds_object.Tables[s_isyetablename].Rows[0].Delete();
            }
            return base.DeleteData();
        }
        /// <summary>
        /// Adds a new main row and, for two known key layouts, fills key and parent values; other
        /// errors than cDBException reach the caller.
        /// </summary>
        public override void NewObject(string sParent, string scat, cNodeType call_node)
		{
			int i_objid = 0;
            string s_msg = "OK";
            try
            {
                sobjcategory = scat;
                DataRow dr = ds_object.Tables[s_isyetablename].NewRow();
                // With key objectid, a new id is taken from the connection and the row is tied to
                // the parent code and category.
                if (s_isyepkfield == "objectid")
                {
                    
                    s_msg = activeconn.NextObjectId(ref i_objid);
                    if (s_msg != "OK")
                        throw new cDBException(s_msg);
                    dr["objectid"] = i_objid;
                    dr["parent_objectid"] = sParent;
                    dr["objtype"] = scat;
                }
                else if (s_isyepkfield == "skjid")
                {
                    // For the skjid layout, a parent other than "0" gets a relation row in
                    // park_rel_det_skj when that table is loaded; skjid itself is filled later by
                    // SetValuesForRow only if the definition lists it as a key.
                    if (sParent != "0")
                    {
                        if (ds_object.Tables["park_rel_det_skj"] != null)
                        {
                            DataRow drrel = ds_object.Tables["park_rel_det_skj"].NewRow();
                            drrel["objectid"] = sParent;
                            ds_object.Tables["park_rel_det_skj"].Rows.Add(drrel);
                        }
                    }
                }
                ds_object.Tables[s_isyetablename].Rows.Add(dr);
                // Stays "0" unless the objectid branch fetched an id.
                sobjectid = i_objid.ToString();
                
            }
            catch (cDBException cx)
            {
                cUserMessage.ShowMessage(cx.JTMessage);
            }
		}
        
        /// <summary>
        /// Returns the key field array of a table from the static cache, or builds it from this
        /// instance's definitions and caches it; null means no definition with keys was found.
        /// </summary>
        private string[] FindPKFields(string s_table)
        {
            string s_msg = "OK";
            string[] s_pkfields = null;
            try
            {
                // The cache is checked with the lowercased name, while ht_tables is searched with
                // the name as passed; DataSet table names are already lowercase here.
                if (!ht_pkfields.ContainsKey(s_table.ToLower()))
                {
                    if (ht_tables.ContainsKey(s_table))
                    {
                        ISYETableDef tabdef = (ISYETableDef)ht_tables[s_table];
                        if (tabdef.al_pk_felt != null && tabdef.al_pk_felt.Count > 0)
                        {
                            s_pkfields = new string[tabdef.al_pk_felt.Count];

                            for (int i = 0; i < tabdef.al_pk_felt.Count; i++)
                            {
                                s_pkfields[i] = tabdef.al_pk_felt[i].ToString();
                            }
                            ht_pkfields.Add(s_table.ToLower(), s_pkfields);
                        }
                    }
                }
                else
                {
                    s_pkfields = (string[])ht_pkfields[s_table.ToLower()];
                }
            }
            catch (cDBException cx)
            {
                s_msg = cx.JTMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {
            }
            return s_pkfields;
        }

        /// <summary>
        /// Fills empty relation columns of a row from the saved main row and then gives new key
        /// values to empty or zero key columns; errors are returned as text and not thrown.
        /// </summary>
        private string SetValuesForRow(string s_table, DataRow dr)
        {
            string s_msg = "OK";
            try
            {
                if (ht_tables.ContainsKey(s_table))
                {
                    ArrayList al_felter = ((ISYETableDef)ht_tables[s_table]).al_rel_felter;

                    if (al_felter != null && al_felter.Count > 0)
                    {
                        for (int i = 0; i < al_felter.Count; i++)
                        {
                            string s_1 = al_felter[i].ToString();
                            string s_2 = s_1;
                            // Example: "objid->objektid" copies d_objrow["objid"] into
                            // dr["objektid"]; an entry without "->" uses the same column name on
                            // both sides.
                            if (s_1.Contains("->"))
                            {
                                s_1 = s_1.Substring(0, s_1.IndexOf("->"));
                                s_2 = s_2.Substring(s_2.IndexOf("->") + 2);
                            }
                            // d_objrow is set once the main table has been saved, so this step
                            // needs the master row to be saved first.
                            if (dr[s_2].ToString().Length == 0)
                            {
                                if (d_objrow.Table.Columns.Contains(s_1))
                                {
                                    dr[s_2] = d_objrow[s_1];
                                }
                            } 
                        }
                    }

                    // This runs after the relation copy, so a key already filled from the main row
                    // is not replaced by a new id.
                    ArrayList al_pkfields = ((ISYETableDef)ht_tables[s_table]).al_pk_felt;
                    if (al_pkfields != null && al_pkfields.Count > 0)
                    {
                        for (int i = 0; i < al_pkfields.Count; i++)
                        {
                            // A key counts as unset when it is empty or "0", which covers DBNull
                            // and the value 0.
                            if (dr[al_pkfields[i].ToString()].ToString().Length == 0
                                || dr[al_pkfields[i].ToString()].ToString() == "0")
                            {
                                if (al_pkfields[i].ToString().ToLower() == "objid"
                                    || al_pkfields[i].ToString().ToLower() == "objectid")
                                {
                                    int ObjId = 0;
                                    activeconn.NextObjectId(ref ObjId);

                                    // An object id is written only when it is positive. Other
                                    // results leave the key as it was.
                                    if (ObjId > 0)
                                        dr[al_pkfields[i].ToString()] = ObjId;
                                }
                                else if (al_pkfields[i].ToString().ToLower().EndsWith("_id"))
                                {
                                    int i_id = -1;
                                    // The sequence name is the uppercased table name plus "_SEQ",
                                    // so table park_skj uses PARK_SKJ_SEQ; the id is written only
                                    // when the call raised it from -1.
                                    activeconn.NextSequenceId(ref i_id, s_table.ToUpper() + "_SEQ");
                                    if (i_id > -1)
                                        dr[al_pkfields[i].ToString()] = i_id;
                                }
                            }
                        }
                    }
                }
            }
            catch (cDBException cx)
            {
                s_msg = cx.JTMessage;
            }
            catch (Exception ex)
            {
                s_msg = ex.Message;
            }
            finally
            {
            }
            // Save ignores this result, so a failure here only shows up when the later database
            // write fails.
            return s_msg;
        }
        /// <summary>
        /// Writes all pending changes in three passes: deletes, then updates, then inserts, each
        /// pass building its command before the connection writes the table.
        /// </summary>
        public override string Save()
		{
			string s_msg = "OK";
			try
			{
				DataTable dt = ds_object.Tables[s_isyetablename];
                
				// Detail tables are deleted before the main table so that no detail row is left
				// pointing to a removed main row.
				if (ds_object.HasChanges(DataRowState.Deleted))
				{
                    if (ht_tables != null && ht_tables.Count > 0)
                    {
                        foreach (object key in ht_tables.Keys)
                        {
                            if ((key.ToString() != s_isyetablename) && (ds_object.Tables[key.ToString()] != null))
                            {
                                DataTable dti = ds_object.Tables[key.ToString()];
                                string[] isyepkfields = FindPKFields(dti.TableName);
                                SetISYEObj_DeleteCommand(dti.TableName, isyepkfields);
                                s_msg = activeconn.DeleteFromTable(ref dti);
                                if (s_msg != "OK")
                                    throw new cDBException(s_msg);
                            }
                        }
                    }
                    // Runs whenever anything is deleted, even if only detail rows changed.
                    string[] ispkfields = FindPKFields(dt.TableName);
                    SetISYEObj_DeleteCommand(dt.TableName, ispkfields);
                    s_msg = activeconn.DeleteFromTable(ref dt);
                    if (s_msg != "OK")
                        throw new cDBException(s_msg);
				}
				// Any modified row in any table sends the main table through an update, even when
				// only detail rows changed.
				if (ds_object.HasChanges(DataRowState.Modified))
				{
                    string[] relfields = FindPKFields(dt.TableName);
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow dr = dt.Rows[i];
                        if (dr.RowState == DataRowState.Modified)
                        {
                            // Relation and key values are filled before the audit columns are
                            // stamped with the user and the current time.
                            SetValuesForRow(dt.TableName, dr);

                            if (dr.Table.Columns.Contains("endret_av"))
                                dr["endret_av"] = cStartData.JTUser;
                            if (dr.Table.Columns.Contains("endret_dato"))
                                dr["endret_dato"] = DateTime.Now;
                            dr.EndEdit();

                        }
                    }
                    // The update command is built once per table after the rows are prepared,
                    // because the command depends only on the table schema and the key list.
                    SetISYEObj_UpdateCommand(dt.TableName, relfields);
                    s_msg = activeconn.UpdateTable(ref dt);
                    if (s_msg != "OK")
                        throw new cDBException(s_msg);
                    if (ht_tables != null && ht_tables.Count > 0)
                    {
                        foreach (object key in ht_tables.Keys)
                        {
                            if ((key.ToString() != s_isyetablename) && (ds_object.Tables[key.ToString()] != null))
                            {
                                DataTable dti = ds_object.Tables[key.ToString()];
                                string[] i_pkfields = FindPKFields(dti.TableName);
                                for (int i = 0; i < dti.Rows.Count; i++)
                                {
                                    DataRow dri = dti.Rows[i];
                                    if (dri.RowState == DataRowState.Modified)
                                    {
                                        SetValuesForRow(dti.TableName, dri);

                                        if (dri.Table.Columns.Contains("endret_av"))
                                            dri["endret_av"] = cStartData.JTUser;
                                        if (dri.Table.Columns.Contains("endret_dato"))
                                            dri["endret_dato"] = DateTime.Now;
                                        dri.EndEdit();
                                    }
                                }
                                SetISYEObj_UpdateCommand(dti.TableName, i_pkfields);
                                s_msg = activeconn.UpdateTable(ref dti);
                                if (s_msg != "OK")
                                    throw new cDBException(s_msg);
                            }
                        }
                    }
                    // Reading Rows[0] throws when the main table is empty; that exception is
                    // handled by the general catch.
                    d_objrow = dt.Rows[0];
				}
				// The main table is inserted first so that d_objrow holds its key values,
				// including new ones from SetValuesForRow, before detail rows copy them.
				if (ds_object.HasChanges(DataRowState.Added))
				{
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow dr = dt.Rows[i];
                        if (dr.RowState == DataRowState.Added)
                        {
                            
                            SetValuesForRow(dt.TableName, dr);
                            if (dr.Table.Columns.Contains("opprettet_av"))
                                dr["opprettet_av"] = cStartData.JTUser;
                            if (dr.Table.Columns.Contains("opprettet_dato"))
                                dr["opprettet_dato"] = DateTime.Now;
                            // Text relation rows with no kode_1 get the object's id, for example
                            // "4711" after NewObject fetched that id.
                            if (dt.TableName.StartsWith("objekt_rel_tekst"))
                            {
                                if (dr["kode_1"].ToString().Length == 0)
                                    dr["kode_1"] = sobjectid;
                            }
                            dr.EndEdit();
                        }
                    }

                    SetISYEObj_InsertCommand(dt.TableName);
                    s_msg = activeconn.InsertIntoTable(ref dt);
                    if (s_msg != "OK")
                        throw new cDBException(s_msg);
                    // Set right after the main insert, since the detail rows below need the saved
                    // main row.
                    d_objrow = dt.Rows[0];

                    // Detail inserts follow in Hashtable order of the definitions, not in the
                    // sortering order.
                    if (ht_tables != null && ht_tables.Count > 0)
                    {
                        foreach (object key in ht_tables.Keys)
                        {
                            if ((key.ToString() != s_isyetablename) && (ds_object.Tables[key.ToString()] != null))
                            {
                                DataTable dti = ds_object.Tables[key.ToString()];
                                for (int i = 0; i < dti.Rows.Count; i++)
                                {
                                    DataRow dri = dti.Rows[i];
                                    if (dri.RowState == DataRowState.Added)
                                    {
                                        SetValuesForRow(dti.TableName, dri);
                                        if (dri.Table.Columns.Contains("opprettet_av"))
                                            dri["opprettet_av"] = cStartData.JTUser;
                                        if (dri.Table.Columns.Contains("opprettet_dato"))
                                            dri["opprettet_dato"] = DateTime.Now;
                                        if (dti.TableName.StartsWith("objekt_rel_tekst"))
                                        {
                                            if (dri["kode_1"].ToString().Length == 0)
                                                dri["kode_1"] = sobjectid;
                                        }
                                        dri.EndEdit();
                                    }
                                }

                                SetISYEObj_InsertCommand(dti.TableName);
                                s_msg = activeconn.InsertIntoTable(ref dti);
                                if (s_msg != "OK")
                                    throw new cDBException(s_msg);
                            }
                        }
                    }
                    // Set again so that d_objrow also follows the main row when no detail table
                    // was processed.
                    d_objrow = dt.Rows[0];
				}
			}
			catch (cDBException cx)
			{
				// A database failure stops the remaining steps and returns the connection's
				// message; earlier passes stay written.
				s_msg = cx.JTMessage;
			}
			catch (Exception ex)
			{
				// Other exceptions are handled and the method then returns the last value of
				// s_msg, which may be "OK".
				JTUserMessage.cUserMessage.ExceptionHandling(ex);
			}
			finally
			{
			}
			return s_msg;
		}

        /// <summary>
        /// Reads the first fsnav_node row of the given DataSet for a select statement, a caption
        /// and a source table, and loads the result into ds_object under that table name.
        /// </summary>
        public void GetPopUpData(DataSet ds, cNodeType jtnode)
        {
            string s_msg = "OK";
            try
            {
                if (ds.Tables["fsnav_node"] != null && ds.Tables["fsnav_node"].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables["fsnav_node"].Rows[0];
                    string s_code = dr["select_stmt"].ToString();
                    string s_orderby = dr["caption"].ToString();
                    string s_table = dr["source_table"].ToString();
                    string s_code_temp = "";
                    if (jtnode != null)
                    {
                        s_code_temp = jtnode.NodeCode;
                    }
                    // The caption is passed as the order-by source, so {name} in the caption adds
                    // "order by name" when the statement has no order by and no join.
                    string s_sql = ParseSelectStmt(jtnode, s_isyepkfield, s_code_temp, s_code, s_orderby);

                    s_msg = activeconn.GetDataSet(ref ds_object, s_table, s_sql);
                    if (s_msg != "OK")
                        throw new cDBException(s_msg);
                }
            }
            catch (cDBException cx)
            {
                JTUserMessage.cUserMessage.ShowMessage(cx.JTMessage);
            }
            catch (Exception ex)
            {
                JTUserMessage.cUserMessage.ExceptionHandling(ex);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Loads an object through the configuration read by cISYEReadConfig instead of the table
        /// definitions, and then loads the detail configurations marked "-1".
        /// </summary>
        public void OldGetData(string s_nodecode)
		{
            string s_msg = "OK";
			try
			{
                if (ObjectCategory != null)
                {
                    // Example: category ISYEPRO is looked up as configuration "PRO" and found
                    // under the key "isyePRO".
                    string s_configkat = ObjectCategory.Replace("ISYE", "");
                    cISYEReadConfig.FetchConfig(s_configkat, s_configdb);

                    
                    if (cISYEReadConfig.ht_isyeconfig.ContainsKey("isye" + s_configkat))
                    {
                        cISYEReadConfig.isyeconfig isyecfg = (cISYEReadConfig.isyeconfig)cISYEReadConfig.ht_isyeconfig["isye" + s_configkat];
                        string s_sql = ParseSelectStmt(callingnode, s_isyepkfield, s_nodecode, isyecfg.select_stmt, isyecfg.caption);
                        try
                        {
                            // With a node code, any order by is cut off and a filter on the
                            // configured key field is added.
                            if (s_nodecode != null && s_nodecode.Length > 0)
                            {
                                int i_order = s_sql.ToLower().IndexOf("order by");
                                if (i_order > -1)
                                {
                                    s_sql = s_sql.Substring(0, i_order);
                                }
                                s_isyepkfield = isyecfg.pkfield;
                                ObjectFieldName = s_isyepkfield;
                                // This search for "where" is case-sensitive, while the check for a
                                // second "where" below works on lowercase text.
                                int i_where = s_sql.IndexOf("where");
                                if (i_where > -1)
                                {
                                    // With two where clauses the statement is wrapped as a
                                    // subquery so that the filter applies to its outer result.
                                    if (s_sql.ToLower().IndexOf("where", i_where + "where".Length) > -1) //more than one where?
                                    {
                                        s_sql = "select * from (" + s_sql + ") where " + s_isyepkfield + " = '" + EscapeSqlValue(s_nodecode) + "'";
                                    }
                                    else
                                    {
                                        // Example: "select * from pro where x = 1" with key
                                        // pro_code and code A becomes "select * from pro where x =
                                        // 1 and pro_code = 'A'".
                                        s_sql += " and " + s_isyepkfield + " = '" + EscapeSqlValue(s_nodecode) + "'";
                                    }
                                }
                                else
                                {
                                    s_sql += " where " + s_isyepkfield + " = '" + EscapeSqlValue(s_nodecode) + "'";
                                }
                            }

                            // Errors in this inner block are swallowed, so table name and object
                            // id are then left unchanged.
                            s_msg = activeconn.GetDataSet(ref ds_object, isyecfg.source_table, s_sql);
                            if (s_msg != "OK")
                                throw new cDBException(s_msg);

                            s_isyetablename = isyecfg.source_table;
                            sobjectid = s_nodecode;
                            ObjectTableName = s_isyetablename;
                        }
                        catch
                        {
                        }

                    }
                    else
                    {
                        // Without a configuration the object is read from s_isyetablename by
                        // s_isyepkfield.
                        sobjectid = s_nodecode;
                        ObjectTableName = s_isyetablename;
                        s_msg = activeconn.GetDataSet(ref ds_object, s_isyetablename, "select * from " + s_isyetablename + " where " + s_isyepkfield + " = '" + EscapeSqlValue(s_nodecode) + "'");
                        if (s_msg != "OK")
                            throw new cDBException(s_msg);                        
                    }
                    // The field list is filled from the loaded table only when CreateDataSet left
                    // it empty.
                    if (s_isyefieldlist.Length == 0)
                    {
                        s_isyefieldlist = cGenerateCommands.GenerateFieldList(ds_object, s_isyetablename);
                    }

                    if (ds_object.Tables[s_isyetablename] != null && ds_object.Tables[s_isyetablename].Rows.Count > 0
                        && ObjectCategory != null)
                    {
                        // Details load only when the main table has at least one row.
                        if (cISYEReadConfig.ht_isyeconfigfetched.ContainsKey(s_configkat))
                        {
                            ArrayList al_isyeconfigfetch = (ArrayList)cISYEReadConfig.ht_isyeconfigfetched[s_configkat];
                            for (int i = 0; i < al_isyeconfigfetch.Count; i++)
                            {
                                cISYEReadConfig.isyeconfig isyecfg = (cISYEReadConfig.isyeconfig)cISYEReadConfig.ht_isyeconfig["isye" + al_isyeconfigfetch[i]];
                                // Only configurations with detail "-1" are loaded here; those with
                                // "0" feed the tree in GetISYETreeDataset.
                                if (isyecfg.detail == "-1")
                                {
                                    string s_sql = ParseSelectStmt(callingnode, s_isyepkfield, s_nodecode, isyecfg.select_stmt, isyecfg.caption);
                                    try
                                    {
                                        s_msg = activeconn.GetDataSet(ref ds_object, isyecfg.source_table, s_sql);
                                        if (s_msg != "OK")
                                            throw new cDBException(s_msg);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }                          
                }
            }
            catch (cDBException cx)
			{
				JTUserMessage.cUserMessage.ShowMessage(cx.JTMessage);
			}
			catch (Exception ex)
			{
				JTUserMessage.cUserMessage.ExceptionHandling(ex);
			}
			finally
			{
			}
		}
		/// <summary>
		/// Loads the main row by the single key field and then each detail table through its
		/// relation entries; errors are shown to the user and not thrown.
		/// </summary>
		public override void GetData(string s_nodecode)
		{
			string s_msg = "OK";
			try
			{
				sobjectid = s_nodecode;
				ObjectTableName = s_isyetablename;            
				// Reads the non-binary columns gathered in CreateDataSet, or all columns when none
				// were gathered, filtered on the single key field.
				s_msg = activeconn.GetDataSet(ref ds_object, s_isyetablename, "select " + (s_isyefieldlist.Length > 0 ? s_isyefieldlist : "*") + " from " + s_isyetablename + " where " + s_isyepkfield + " = '" + EscapeSqlValue(s_nodecode) + "'");
				if (s_msg != "OK")
					throw new cDBException(s_msg);

				// Detail tables are only read when the main row was found, since their filters
				// take values from it.
				if (ds_object.Tables[s_isyetablename].Rows.Count > 0)
				{
					DataRow dr = ds_object.Tables[s_isyetablename].Rows[0];
					if (ht_tables != null && ht_tables.Count > 0)
					{
						foreach (object key in ht_tables.Keys)
						{
							if ((key.ToString() != s_isyetablename) && (ds_object.Tables[key.ToString()] != null))
							{
								//find relid_field
								string s_relfield = "";
								// Each relation entry whose parent column exists in the main row
								// adds one condition; conditions are joined with " and ".
								ArrayList al_relcondition = ((ISYETableDef)ht_tables[key]).al_rel_felter;
								if (al_relcondition != null && al_relcondition.Count > 0)
								{
									for (int i = 0; i < al_relcondition.Count; i++)
									{
										string s_datafield = al_relcondition[i].ToString();
										string s_reldef = s_datafield;
										if (s_datafield.Contains("->"))
										{
											s_datafield = s_datafield.Substring(0, s_datafield.IndexOf("->"));
											s_reldef = s_reldef.Substring(s_reldef.IndexOf("->") + "->".Length);
										}
										if (dr.Table.Columns.Contains(s_datafield))
										{
											if (s_relfield.Length > 0)
											{
												s_relfield += " and ";
											}
											// Integer child columns get the bare value, so
											// "objid->objektid" with objid 42 gives objektid = 42;
											// other types get a quoted, escaped literal.
											if (cGenerateCommands.JTDataType(ds_object.Tables[key.ToString()].Columns[s_reldef].DataType.ToString()) == "int")
											{
												s_relfield += s_reldef + " = " + dr[s_datafield].ToString();
											}
											else
											{
												s_relfield += s_reldef + " = '" + EscapeSqlValue(dr[s_datafield].ToString()) + "'";
											}

										}
									}
								}
								else
								{
									// Without relation entries the detail table is filtered on the
									// main key column, which therefore must also exist in the
									// detail table.
									if (cGenerateCommands.JTDataType(ds_object.Tables[key.ToString()].Columns[s_isyepkfield].DataType.ToString()) == "int")
									{
										// A node code that is not an integer throws
										// FormatException here, which stops loading the remaining
										// detail tables.
										s_relfield = s_isyepkfield + " = " + IntegerSqlValue(s_nodecode);
									}
									else
									{
										s_relfield = s_isyepkfield + " = '" + EscapeSqlValue(s_nodecode) + "'";
									}
								}
								// Each detail table is loaded under its lowercase definition name,
								// matching the empty schema table built by CreateDataSet.
								s_msg = activeconn.GetDataSet(ref ds_object, key.ToString(), "select * from " + key.ToString() + " where " + s_relfield);
								if (s_msg != "OK")
									throw new cDBException(s_msg);
							}
						}
					}
				}                
			}
			catch (cDBException cx)
			{
				JTUserMessage.cUserMessage.ShowMessage(cx.JTMessage);
			}
			catch (Exception ex)
			{
				JTUserMessage.cUserMessage.ExceptionHandling(ex);
			}
			finally
			{
			}
		}

        #endregion

        /// <summary>
        /// Fills ds with project or building rows from the shared connection; it creates that
        /// connection on first use and returns the database message.
        /// </summary>
        public static string GetISYENodes(ref DataSet ds, string s_cat, string s_obj)
        {
            string s_errmsg = "OK";

            if (isyeconn == null)
            {
                isyeconn = new cDBConn(cGenerateCommands.s_isyeuser, cGenerateCommands.s_isyedb,
                    cGenerateCommands.s_isyepwd, cStartData.DBProviderType, cStartData.DBProvider);
            }
            // When the connection is not usable, or the category matches neither case, nothing is
            // read and "OK" is returned.
            if (isyeconn != null && isyeconn.DBStatus() == "OK")
            {
                if (s_cat == "EXTERNAL_ISYEPROOT")
                {
                    s_errmsg = isyeconn.GetDataSet(ref ds, "isyepro", "select pro_code, name from pro order by name");
                }
                else if (s_cat == "EXTERNAL_ISYEPROP")
                {
                    // Buildings of one project, filtered by the escaped project code in s_obj.
                    s_errmsg = isyeconn.GetDataSet(ref ds, "isyebld", 
                        "select probld_code, pro_code, name from probld where pro_code = '" + EscapeSqlValue(s_obj) + "' order by name");
                }
            }
            return s_errmsg;
        }
        /// <summary>
        /// Collects every {field} in the text into an order-by clause, so "{name} - {pro_code}"
        /// gives " order by name, pro_code"; text without braces gives "".
        /// </summary>
        public static string GetOrderBy(string s_cc)
        {
            string s_orderby = "";
            string s_code = s_cc;
            bool finished = false;
            while (!finished)
            {
                int i_start = s_code.IndexOf("{");
                int i_end = s_code.IndexOf("}");
                // A "}" before the next "{" ends the scan, so fields after it are not collected.
                if (i_start > -1 && i_end > -1 && i_end > i_start)
                {
                    string s_field = s_code.Substring(i_start + 1, i_end - i_start - 1);
                    s_orderby += ", " + s_field;
                }
                else
                {
                    finished = true;
                }
                // Cuts the text after the closing brace so the next pass finds the next
                // placeholder; when the scan has ended, i_end of -1 cuts nothing and the loop
                // stops.
                s_code = s_code.Substring(i_end + 1);
            }
            if (s_orderby.Length > 0)
                return " order by " + s_orderby.Substring(2);
            else
                return "";
        }

        /// <summary>
        /// Replaces {field} placeholders in a configured select statement with node values and
        /// appends an order by built from the caption.
        /// </summary>
        public static string ParseSelectStmt(cNodeType jtnode, string s_objfield, string s_code, string s_sql, string s_caption)
        {
            string s_selstmt = s_sql;
            bool bfin = true;
            int i_find = 0;
            while (bfin)
            {
                if (s_selstmt.Contains("{") && s_selstmt.Contains("}"))
                {
                    if (s_selstmt.Length > i_find)
                    {
                        int i_start = s_selstmt.IndexOf("{", i_find);
                        if (i_start > -1)
                        {
                            i_find = s_selstmt.IndexOf("}", i_start);
                            if (i_find > i_start + 1)
                            {
                                string s_field = s_selstmt.Substring(i_start + 1, i_find - i_start - 1);
                                // The object field placeholder takes the escaped node code; each
                                // Replace covers all copies of the same placeholder.
                                if (s_field == s_objfield)
                                {
                                    s_selstmt = s_selstmt.Replace("{" + s_field + "}", EscapeSqlValue(s_code));
                                }
                                else if (jtnode.NodeItemArray != null && jtnode.NodeItemArray.ContainsKey(s_field.ToUpper()))
                                {
                                    // NodeItemArray is searched with the uppercased field name;
                                    // jtnode must not be null once a placeholder other than the
                                    // object field is met.
                                    s_selstmt = s_selstmt.Replace("{" + s_field + "}", EscapeSqlValue(jtnode.NodeItemArray[s_field.ToUpper()].ToString()));
                                }
                                else
                                {
                                    // Unknown placeholders become "%", so like conditions written
                                    // around them match any value.
                                    s_selstmt = s_selstmt.Replace("{" + s_field + "}", "%");
                                }
                            }
                            else
                            {
                                bfin = false;
                            }
                            // The scan also stops when the closing brace was the last or next to
                            // last character of the text before the replacement.
                            if (s_selstmt.Length > i_find + 1)
                            {
                            }
                            else
                            {
                                bfin = false;
                            }
                        }
                        else
                        {
                            bfin = false;
                        }
                    }
                    else
                    {
                        bfin = false;
                    }
                }
                else
                {
                    bfin = false;
                }
            }
            // Example: "select * from probld where pro_code = '{pro_code}'" with code P1 and
            // caption "{name}" becomes "select * from probld where pro_code = 'P1' order by name".
            if (s_caption.Length > 0 && !s_selstmt.ToLower().Contains("order by") && !s_selstmt.ToLower().Contains(" join "))
            {
                s_selstmt += cISYEObject.GetOrderBy(s_caption);
            }
            return s_selstmt;
        }
        /// <summary>
        /// Builds the tree rows under a node from its configurations, each result stored in a table
        /// named "isye" plus the configuration's node id; query errors are ignored.
        /// </summary>
        public static DataSet GetISYETreeDataset(cNodeType jtnode)
        {
            DataSet ds_external = new DataSet();
            if (jtnode.NodeType.StartsWith("ISYE_"))
            {
                if (isyeconn == null)
                {
                    isyeconn = new cDBConn(cGenerateCommands.s_isyeuser, cGenerateCommands.s_isyedb,
                        cGenerateCommands.s_isyepwd, cStartData.DBProviderType, cStartData.DBProvider);
                }
                // The node category names the configuration, and the node type is passed as the
                // second FetchConfig argument.
                cISYEReadConfig.FetchConfig(jtnode.ObjectCategory, jtnode.NodeType);

                if (cISYEReadConfig.ht_isyeconfigfetched.ContainsKey(jtnode.ObjectCategory))
                {
                    ArrayList al_isyeconfigfetch = (ArrayList)cISYEReadConfig.ht_isyeconfigfetched[jtnode.ObjectCategory];
                    for (int i = 0; i < al_isyeconfigfetch.Count; i++)
                    {
                        if (isyeconn != null && isyeconn.DBStatus() == "OK")
                        {
                            cISYEReadConfig.isyeconfig isyecfg = (cISYEReadConfig.isyeconfig)cISYEReadConfig.ht_isyeconfig["isye" + al_isyeconfigfetch[i]];
                            // Only configurations with detail "0" produce tree rows; those with
                            // "-1" are object details loaded in OldGetData.
                            if (isyecfg.detail == "0")
                            {
                                string s_sql = ParseSelectStmt(jtnode, jtnode.ObjectFieldName, jtnode.NodeCode, isyecfg.select_stmt, isyecfg.caption);
                                string s_msg = isyeconn.GetDataSet(ref ds_external, "isye" + isyecfg.fsnav_node_id, s_sql);
                                if (s_msg != "OK")
                                {
                                }
                            }
                        }
                    }
                }
            }
            else if (jtnode.NodeType.StartsWith("ISYEROOT"))
            {
                // Root nodes use only their own category's configuration and skip it when its
                // class level is suppressed; this branch does not create isyeconn.
                if (cISYEReadConfig.ht_isyeconfig.ContainsKey("isye" + jtnode.ObjectCategory))
                {
                    if (isyeconn != null && isyeconn.DBStatus() == "OK")
                    {
                        cISYEReadConfig.isyeconfig isyecfg = (cISYEReadConfig.isyeconfig)cISYEReadConfig.ht_isyeconfig["isye" + jtnode.ObjectCategory];
                        if (isyecfg.detail == "0" && isyecfg.supress_class_level == "0")
                        {
                            string s_sql = ParseSelectStmt(jtnode, jtnode.ObjectFieldName, jtnode.NodeCode, isyecfg.select_stmt, isyecfg.caption);
                            string s_msg = isyeconn.GetDataSet(ref ds_external, "isye" + isyecfg.fsnav_node_id, s_sql);
                            if (s_msg != "OK")
                            {
                            }
                        }
                    }
                }
            }
            return ds_external;
        }
        /// <summary>
        /// Returns the drawing or CAD file name linked to a node, or an empty string when it has
        /// none or any step fails, since all exceptions are swallowed.
        /// </summary>
        public static string FindRelatedCadFile(cDBConn conn, cNodeType jtnode)
        {
            string s_text = "";
            string s_msg = "OK";
            try
            {
                if (jtnode.NodeType.StartsWith("ISYE"))
                {
                    // Categories ending in FIRE read the fire drawing id; all other ISYE
                    // categories read the fm drawing id.
                    string s_fieldid = "fm_fsdraw_id";
                    if (jtnode.ObjectCategory.EndsWith("FIRE"))
                    {
                        s_fieldid = "fire_fsdraw_id";
                    }
                    if (jtnode.NodeItemArray != null && jtnode.NodeItemArray.ContainsKey(s_fieldid.ToUpper()))
                    {
                        if (isyeconn == null)
                        {
                            isyeconn = new cDBConn(cGenerateCommands.s_isyeuser, cGenerateCommands.s_isyedb,
                                cGenerateCommands.s_isyepwd, cStartData.DBProviderType, cStartData.DBProvider);
                        }
                        // The drawing id must be an integer; other text throws FormatException and
                        // the method returns "".
                        s_msg = isyeconn.GetText("select drawing_name from fsdraw where fsdraw_id = " +
                            IntegerSqlValue(jtnode.NodeItemArray[s_fieldid.ToUpper()].ToString()), ref s_text);
                        if (s_msg != "OK")
                            throw new cDBException(s_msg);
                    }
                }
                else
                {
                    // Other nodes look up the CAD file of the equipment row whose objid is the
                    // node code, using the caller's connection.
                    string s_draw = "select cadfile from utstyr where objid = " + IntegerSqlValue(jtnode.NodeCode);
                    if (jtnode.ObjectCategory == "U")
                    {
                    }
                    else if (jtnode.ObjectCategory == "J")
                    {
                    }
                    s_msg = conn.GetText(s_draw, ref s_text);
                    if (s_msg != "OK")
                        throw new cDBException(s_msg);
                }
            }
            catch (cDBException cx)
            {
            }
            catch (Exception ex)
            {
            }

            return s_text;
        }
        /// <summary>
        /// Chooses the table and parent field for a new category and, when b_data is true, creates
        /// the matching object; of the ref outputs only s_tablename, s_parentobjid_field and
        /// dbval_object are set.
        /// </summary>
        public static void GetDBValObject(cDBConn conn, bool b_data, ref cObject dbval_object, ref string s_tablename, string snewcategory, int ilevel, ref string s_code_field, ref string s_name_field, ref string s_objid_field, ref string s_parentobjid_field, cNodeType jtnode, string s_event)
        {
            string s_configdb = "";
            // Example: node type ISYE_FM gives configuration database "FM", and ISYEROOT_FM gives
            // "FM" as well.
            if (jtnode != null && jtnode.NodeType != null)
            {
                if (jtnode.NodeType.StartsWith("ISYE_") && jtnode.NodeType.Length > "ISYE_".Length)
                {
                    s_configdb = jtnode.NodeType.Substring("ISYE_".Length);
                }
                else if (jtnode.NodeType.StartsWith("ISYEROOT_") && jtnode.NodeType.Length > "ISYEROOT_".Length)
                {
                    s_configdb = jtnode.NodeType.Substring("ISYEROOT_".Length);//config db - category
                }
            }
            // Only the uppercase prefix is changed, so ISYEBLD becomes isyeBLD as the lookup key
            // and BLD is the configuration fetched.
            string s_category = snewcategory.Replace("ISYE", "isye");
            cISYEReadConfig.FetchConfig(s_category.Replace("isye",""), s_configdb);
            
            // CAD and FIRE categories set no table and create no object.
            if (snewcategory.EndsWith("CAD") || snewcategory.EndsWith("FIRE"))
            {
            }
            else if (snewcategory == "ISYE_POPUP")
            {
                s_tablename = "pro";
                s_parentobjid_field = s_tablename + "_code";
                if (b_data)
                {
                    // The popup object is built in single-table mode with the ISYE_POPUP category,
                    // so it reads no data until GetPopUpData.
                    dbval_object = new cISYEObject(conn, "pro", "0", snewcategory);
                    dbval_object.ConfigDB = s_configdb;
                }
            }
            else if (cISYEReadConfig.ht_isyeconfig.ContainsKey(s_category))
            {
                cISYEReadConfig.isyeconfig isyecfg = (cISYEReadConfig.isyeconfig)cISYEReadConfig.ht_isyeconfig[s_category];
                s_tablename = isyecfg.source_table;
                s_parentobjid_field = s_tablename + "_code";
                if (b_data)
                {
                    // Built in single-table mode, so it reads through isyeconn rather than conn
                    // and loads the row with code "0".
                    dbval_object = new cISYEObject(conn, s_tablename);
                    dbval_object.ConfigDB = s_configdb;
                }
            }
            else
            {
                // Categories without a configuration fall back to the project table pro.
                s_tablename = "pro";
                s_parentobjid_field = s_tablename + "_code";
                if (b_data)
                {
                    dbval_object = new cISYEObject(conn, "pro");
                    dbval_object.ConfigDB = s_configdb;
                }
            }
        }
        #endregion
	}
}
