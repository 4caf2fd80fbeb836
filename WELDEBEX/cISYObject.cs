/*
 * Builds a metadata-driven data object for a category. The constructor reads
 * objektklassedefinisjon rows into ht_tables, one ISYTableDef per dataset table. CreateDataSet
 * then shapes empty DataTables from the isyfdvtabcolumns catalogue. GetData loads the main table
 * by key or filter, then each detail table filtered by values from the first main row. NewObject
 * adds a preset main row, and Save writes deletes, updates and inserts through JTLib.HelpClasses,
 * filling defaults, generated keys and audit fields on the way. The main-table fields set by
 * CreateDataSet (s_isy_dstablename, s_isytablename, s_isypkfield, s_isyfieldlist) must exist
 * before GetData, NewObject, DeleteData or Save run.
 */
using System;
using System.IO;
using System.Data;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

using JTLib;
using JTUserMessage;

using JTDBConn;
namespace WELDEBEX
{
    /// <summary>
    /// Extends cObject so that one class serves many categories, all behaviour coming from
    /// definition rows. Whether the category carries the ISYKODE_ prefix changes how CreateDataSet
    /// links tables and how GetData filters detail tables.
    /// </summary>
    public class cISYObject:cObject
    {
        /// <summary>
        /// Set by the constructor when the category starts with ISYKODE_. CreateDataSet then
        /// relates the main table to each detail table on s_isypkfield, and GetData loads detail
        /// rows with no filter.
        /// </summary>
        protected bool b_codeobject = false;
        /// <summary>
        /// Read by CreateDataSet together with b_codeobject when it collects non-main tables.
        /// Relations are only added when b_codeobject is true.
        /// </summary>
        protected bool b_reportobject = false;
        /// <summary>
        /// Comma-separated lower-case column list of the main table, built by CreateDataSet.
        /// Catalogue columns come first, LOB types excluded, followed by the dsp_felter extra
        /// fields. GetData and ISYObjSelect use it as the select list.
        /// </summary>
        protected string s_isyfieldlist = "";
        /// <summary>
        /// Database name of the main table; GetData selects from it and Save writes to it.
        /// </summary>
        protected string s_isytablename = "";
        /// <summary>
        /// Name of the main table inside ds_object and its key in ht_tables; CreateDataSet also
        /// copies it into s_objecttablename.
        /// </summary>
        protected string s_isy_dstablename = "";
        /// <summary>
        /// Raw orderbyfields text of the main definition, appended verbatim after the where clause
        /// in GetData, so a non-empty value has to carry its own order by keyword.
        /// </summary>
        protected string s_isy_mainorderby = "";
	    /// <summary>
	    /// Lower-cased pk_felt text of the main definition. It may be one column or a comma list,
	    /// and GetPKWhere builds a different condition for each.
	    /// </summary>
	    protected string s_isypkfield = "";
		/// <summary>
		/// Set to the first main row at the start of Save. SetValuesForRow copies rel_felter values
		/// from it into rows whose target field is empty or 0.
		/// </summary>
		protected DataRow d_objrow;
        /// <summary>
        /// Maps a lower-case dataset table name to its ISYTableDef. Filled once in the constructor;
        /// a repeated ds_tabellnavn keeps only its first definition.
        /// </summary>
        protected Hashtable ht_tables;

        /// <summary>
        /// One decoded objektklassedefinisjon row: names, key list, main flag and the comma lists
        /// that drive loading, defaulting and saving of one table.
        /// </summary>
        public struct ISYTableDef
        {
            /// <summary>
            /// Category text exactly as passed to the constructor, ISYKODE_ prefix included.
            /// </summary>
            public string s_category;
            public string s_variant;
            public string s_tablename;
            /// <summary>
            /// Lower-cased pk_felt as one string; al_pk_felt holds the same names split by
            /// DecodeCommaSeparatedValues.
            /// </summary>
            public string s_pkfields;
            public ArrayList al_pk_felt;
            /// <summary>
            /// True when hovedtabell reads j in any case. CreateDataSet makes the definition so
            /// flagged the object's main table.
            /// </summary>
            public bool b_hovedtabell;
            /// <summary>
            /// Lower-cased db_tabellnavn; definition rows with an empty value are not loaded at
            /// all.
            /// </summary>
            public string s_table_dbname;
            public string s_caption;
            /// <summary>
            /// select_kommando text. On the main table, a leading where adds a filter and a leading
            /// override replaces the whole statement. On detail tables it is a template whose
            /// {where} placeholder takes the computed filter.
            /// </summary>
            public string s_sql;
            /// <summary>
            /// Entries are from-&gt;to pairs or one name used on both sides. GetData builds detail
            /// filters from them, and SetValuesForRow fills empty fields from the main row.
            /// </summary>
            public ArrayList al_rel_felter;
            /// <summary>
            /// Extra field names with one leading n_, v_ or d_ removed by the constructor.
            /// CreateDataSet adds a column for each, and Save passes the list to every HelpClasses
            /// call.
            /// </summary>
            public List<string> l_dsp_felter;
            /// <summary>
            /// Raw field=value entries, case kept, read by SetValuesForRow. The value may be
            /// {auto...}, {fromcode...}, {seq...}, {column} or fixed text.
            /// </summary>
            public ArrayList al_def_verdier;
            /// <summary>
            /// Lower-cased orderbyfields, appended to a detail select in GetData unless the
            /// statement already contains an order by.
            /// </summary>
            public string s_orderby;
        }

        /// <summary>
        /// Main field list as last built by CreateDataSet; empty before that or when the main table
        /// has no columns.
        /// </summary>
        public string ISYObjFields
        {
            get
            {
                return s_isyfieldlist;
            }
        }

        /// <summary>
        /// Select over the main table with no filter or order; fields a, b on table t give select
        /// a, b from t.
        /// </summary>
        public string ISYObjSelect
        {
            get
            {
                return "select " + ISYObjFields + " from " + s_isytablename;
            }
        }

        /// <summary>
        /// Builds a positional delete on the database table, with one '= ?' condition per key field
        /// joined by and. cGenerateCommands then adds the parameters from the same dataset table,
        /// using the same key list.
        /// </summary>
        protected void SetISYObj_DeleteCommand(string s_tablename, string s_tabdbname, string[] isyepkfields)
        {
            string sqlstmt;

            try
            {
	            string sqlwhere = "";
                for (int i = 0; i < isyepkfields.Length; i++)
                {
                    sqlwhere += " and " + isyepkfields[i] + " = ?";
                }
                // For keys a and b the loop yields ' and a = ? and b = ?'; Substring(5) removes
                // the leading ' and ' to leave 'a = ? and b = ?'.
                if (sqlwhere.Length > 0)
                    sqlwhere = sqlwhere.Substring(5);
                sqlstmt = "Delete from " + s_tabdbname + " where " + sqlwhere;

                activeconn.NewDeleteCommand(sqlstmt);
                // The key list given here is the same one the where clause was built from.
                cGenerateCommands.GenerateParameters(activeconn, ds_object, s_tablename, "Delete", isyepkfields);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds an insert whose column list and parameter list both come from cGenerateCommands
        /// for the same dataset table, so both cover the same columns.
        /// </summary>
        protected void SetISYObj_InsertCommand(string s_tablename, string s_tabdbname)
        {
            string sqlstmt;

            try
            {
                // Field list and parameter list are asked for separately but from the same table,
                // before the statement is joined.
                string sqlfields = cGenerateCommands.GenerateFieldList(ds_object, s_tablename);
                string sqlvalues = cGenerateCommands.GenerateInsertParamsList(ds_object, s_tablename);

                sqlstmt = "Insert into " + s_tabdbname + " (" + sqlfields + ") values (" + sqlvalues + ")";

                activeconn.NewInsertCommand(sqlstmt);
                // Insert parameters are generated without a key list, since the insert has no
                // where clause.
                cGenerateCommands.GenerateParameters(activeconn, ds_object, s_tablename, "Insert", null);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds 'update table set ... where k1 = ? and k2 = ?'. The set list comes from
        /// GenerateUpdateParamsList, and the where clause is joined the same way as in
        /// SetISYObj_DeleteCommand.
        /// </summary>
        protected void SetISYObj_UpdateCommand(string s_tablename, string s_tabdbname, string[] isyepkfields)
        {
            string sqlstmt;

            try
            {
                string sql_update = "";
                string sqlwhere = "";
                for (int i = 0; i < isyepkfields.Length; i++)
                {
                    sqlwhere += " and " + isyepkfields[i] + " = ?";
                }
                if (sqlwhere.Length > 0)
                    sqlwhere = sqlwhere.Substring(5);
                // The set list is taken from the dataset table, while the key list only feeds the
                // where clause and the parameter call.
                sql_update = cGenerateCommands.GenerateUpdateParamsList(ds_object, s_tablename);
                sqlstmt = "Update " + s_tabdbname + " set " + sql_update + " where " + sqlwhere;

                activeconn.NewUpdateCommand(sqlstmt);
                cGenerateCommands.GenerateParameters(activeconn, ds_object, s_tablename, "Update", isyepkfields);
            }
            catch (Exception)
            {
            }
        }

		/// <summary>
		/// Creates a new cJobSpes under this object with category PRKSKJ, key STD or STDn, and a
		/// heading of the STDSKJ text plus this object's navn. Its TEKST blob gets RTF built from
		/// the t270jobb_det rows. Returns a tree node for the new row, or null when the spec table
		/// is absent, the user answers No, or any step fails. Failures are shown to the user after
		/// a rollback.
		/// </summary>
		public cNodeType GenerateJSFromStd()
		{
			string s_return = "OK";
			cNodeType jtn_jubp_std = null;

			try
			{
				string s_STD_k = "STD";
				string s_STD_tablename = "t29jobb_spesifikasjon";

				// Counts existing specs whose jobbspes_k starts with STD, and the count becomes
				// the new key's suffix: with STD and STD1 present, the new key is STD2.
				int j_isfound = 0;

				// Without a t29jobb_spesifikasjon table in this object, nothing is created and
				// null is returned.
				if (ds_object.Tables[s_STD_tablename] != null)
				{
					foreach(DataRow dr in ds_object.Tables[s_STD_tablename].Rows)
					{
						if (dr["jobbspes_k"].ToString().StartsWith("STD"))
						{
							j_isfound = j_isfound + 1;
						}
					}

					// With no STD spec yet the user is not asked; otherwise only a Yes answer
					// continues.
					string s_ask = "Yes";
					if (j_isfound > 0)
					{
						// The user is warned that standard specs already exist before the numbered
						// key is chosen.
						s_ask = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("STDJSEXISTS"), JTLib.cStartData.JTAppMainName);
						s_STD_k = "STD" + j_isfound.ToString();
					}

					if (s_ask == "Yes")
					{
						// Saving the new spec and writing its blob share one transaction, and both
						// catch blocks roll it back.
						activeconn.BeginTransaction();

						cJobSpes jsnew = new cJobSpes(activeconn);
						jsnew.NewObject(this.ObjectID, "PRKSKJ", null);
						// NewObject left exactly one row in the new object's main table; these
						// fields are overwritten on that row and EndEdit closes the edit before
						// Save.
						jsnew.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["jobbspes_k"] = s_STD_k;
						jsnew.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["kategori"] = "PRKSKJ";
						// The heading joins the STDSKJ text, a space and this object's navn from
						// its first main row.
						jsnew.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["ovskrift"] = cJTApplicationText.GetUserMessage("STDSKJ") + " " + ds_object.Tables[ObjectTableName].Rows[0]["navn"].ToString();
						jsnew.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0].EndEdit();
						s_return = jsnew.Save();
						if (s_return != "OK")
							throw new cDBException(s_return);

						// The key assigned while jsnew.Save ran is read back from the saved row
						// and used as the blob key below.
						string s_newobjid = jsnew.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["objectid"].ToString();

						// Opens an RTF document with a font table holding Tahoma and a size of 17
						// half-points. Each detail adds a paragraph, and the two braces added
						// after the loop close the size group and the document.
						string s_rtfstr = @"{\rtf1{\fonttbl{\f0 Tahoma;}}{\f0\fs17";
						string s_taskproc = ds_object.Tables[ObjectTableName].Rows[0]["taskproc_code"].ToString();

						// Each detail row's tek_nr picks a description row for this object's
						// taskproc_code. Rows without a match add nothing to the text.
						foreach(DataRow dr in ds_object.Tables["t270jobb_det"].Rows)
						{
							// The language suffix chooses the description column; both text values
							// go through quote doubling or IntegerLiteral, and a non-numeric
							// tek_nr becomes null, which matches no row.
							string s_desc_sql = "select taskproc_code, description_" + cStartData.LangSuffix  + 
								", unit, fieldtype, isyfieldmapping from std_taskproc_det where taskproc_code = '"  +
								s_taskproc.Replace("'", "''") + "' and isyindex = " + IntegerLiteral(dr["tek_nr"].ToString());
							DataTable dt_desc = new DataTable();

							// A failing lookup aborts the whole generation and rolls back the
							// saved spec as well.
							s_return = activeconn.GetDataTable(ref dt_desc, s_desc_sql);
							if (s_return != "OK")
								throw new cDBException(s_return);
							else if (dt_desc.Rows.Count > 0)
							{
								string s_desc = dt_desc.Rows[0]["description_" + cStartData.LangSuffix].ToString();
								string s_unit = dt_desc.Rows[0]["unit"].ToString();
								string s_tekst = dr["tekn_verdi"].ToString();

								// A non-empty unit is appended after a space, so value 12 with
								// unit mm becomes '12 mm'.
								if (s_unit.Length > 0)
									s_tekst = s_tekst + " " + s_unit;

								// For COMBOBOX fields the stored value is a code, and its
								// description replaces the text, unit included. When GetText
								// reports NOTVALID, the raw value is kept instead of failing.
								if (dt_desc.Rows[0]["fieldtype"].ToString().StartsWith("COMBOBOX"))
								{
									string s_code_sql = "select description_"  + cStartData.LangSuffix + 
										" from std_taskproc_det_values where taskproc_code = '" + s_taskproc.Replace("'", "''") + 
										"' and isyindex = "  + IntegerLiteral(dr["tek_nr"].ToString()) +
										" and value_code = " + IntegerLiteral(dr["tekn_verdi"].ToString());

									s_return = activeconn.GetText(s_code_sql, ref s_tekst);
									if (s_return == "NOTVALID")
									{
										s_return = "OK";
										s_tekst = dr["tekn_verdi"].ToString();
									}
									else if (s_return != "OK")
										throw new cDBException(s_return);
								}

								// The description is written in bold, followed by a tab and the
								// value, and the paragraph ends with \par.
								s_rtfstr = s_rtfstr + @"\pard{\b " + s_desc + @"}\tab " + s_tekst + @"\par";

							}
						}

						// Closes the size group and the document opened in the header.
						s_rtfstr = s_rtfstr + "}}";

						byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(s_rtfstr);
						MemoryStream stream = new MemoryStream(byteArray.Length);
						stream.Write(byteArray, 0, byteArray.Length);
						stream.Position = 0;

						string[] pk = {s_newobjid};
						// The text is encoded with the system default code page and passed by ref
						// to UpdateBlobText. The blob goes into the TEKST column of
						// T29JOBB_SPESIFIKASJON for the new key, as rtf.
						MemoryStream ms = new MemoryStream( Encoding.Default.GetBytes(s_rtfstr) );
						s_return = JTLib.cDBDoc.UpdateBlobText(activeconn, ref ms, pk, "T29JOBB_SPESIFIKASJON", "TEKST", "rtf");
						if (s_return != "OK")
							throw new cDBException(s_return);

						activeconn.Commit();

						DataRow dr_new = jsnew.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0];
						// The node is built from the saved row after the commit, using that row's
						// table name.
						jtn_jubp_std = new cNodeType(this.activeconn, dr_new, dr_new.Table.TableName);
					}
				}
			}
			catch(cDBException dbex)
			{
				this.activeconn.Rollback();
				cUserMessage.ShowMessage(dbex.JTMessage);
			}
			catch(Exception ex)
			{
				this.activeconn.Rollback();
				cUserMessage.ShowMessage(ex.Message);
			}

			return jtn_jubp_std;
		}

		/// <summary>
		/// Creates one empty DataTable per ht_tables entry, with columns from isyfdvtabcolumns in
		/// column_id order plus the l_dsp_felter extras, and records which definition is the main
		/// one. Hashtable order is undefined, so the main fields are set whenever that entry comes
		/// up. Any exception sets ds_object to null.
		/// </summary>
		protected override void CreateDataSet()
		{
			string s_return = "OK";

			try
			{
				ArrayList aldefobj = new ArrayList();

                // An existing dataset is kept, so new tables are added beside whatever it already
                // holds.
                if (ds_object == null)
                    ds_object = new DataSet();

				if (this.ht_tables != null && this.ht_tables.Count > 0)
				{
					// Each definition gets its own catalogue query.
					foreach(string s_table in this.ht_tables.Keys)
					{
						ISYTableDef tabdef = (ISYTableDef)ht_tables[s_table];

						DataSet dsisy = new DataSet();

						string s_table_name_odbc = tabdef.s_table_dbname;
						if (s_table_name_odbc.Length == 0)
							s_table_name_odbc = tabdef.s_tablename;

						// The catalogue is queried by the upper-cased database table name and
						// loaded into a fresh dsisy; only its first table is read.
						s_return = activeconn.GetDataSet(ref dsisy, 
							tabdef.s_tablename, "select * from isyfdvtabcolumns where table_name = '" + 
							tabdef.s_table_dbname.ToUpper() +  "' order by column_id");
						if (s_return != "OK")
							throw new cDBException(s_return);

						if (dsisy.Tables.Count > 0)
						{
							// Dataset table names are lower case, matching the ht_tables keys that
							// GetData and Save use to find them.
							DataTable tabisyobj = new DataTable(tabdef.s_tablename.ToLower());

							// These fields describe the main table for GetData, NewObject and
							// Save. s_isyfieldlist is reset here and rebuilt by the column loops
							// below.
							if (tabdef.b_hovedtabell)
							{
								this.s_isyfieldlist = "";
								s_isytablename = tabdef.s_table_dbname;
								s_isy_dstablename = tabdef.s_tablename;
								s_objecttablename = s_isy_dstablename;
								s_isypkfield = tabdef.s_pkfields;
								s_isy_mainorderby = tabdef.s_orderby;
							}
							
							foreach(DataRow dr in dsisy.Tables[0].Rows)
							{
								// Columns whose data_type ends in LOB get no DataColumn and stay
								// out of the field list, so selects built from the list do not
								// read them.
								if (!dr["data_type"].ToString().EndsWith("LOB"))
								{
									// The .NET type comes from GetNetDataType, given the
									// lower-cased data_type and data_scale.
									tabisyobj.Columns.Add(new DataColumn(dr["column_name"].ToString().ToLower(), 
                                        cGenerateCommands.GetNetDataType(dr["data_type"].ToString().ToLower(),
                                        dr["data_scale"].ToString().ToLower())));

									if (tabdef.b_hovedtabell)
									{
										this.s_isyfieldlist = this.s_isyfieldlist + ", " + dr["column_name"].ToString().ToLower();
									}
								}
							}

                            // Each extra field becomes a column. A leading n_, v_ or d_ picks
                            // number, varchar2 or date and is dropped from the name; anything else
                            // is varchar2.
                            foreach (string str in tabdef.l_dsp_felter)
                            {
                                string s_xtype = "varchar2";
                                string s_xfield = str;

                                if (str.ToLower().Substring(0, 2) == "n_")
                                {
                                    s_xtype = "number";
                                    s_xfield = str.Substring(2).ToLower();
                                }
                                else if (str.ToLower().Substring(0, 2) == "v_")
                                {
                                    s_xtype = "varchar2";
                                    s_xfield = str.Substring(2).ToLower();
                                }
                                else if (str.ToLower().Substring(0, 2) == "d_")
                                {
                                    s_xtype = "date";
                                    s_xfield = str.Substring(2).ToLower();
                                }
                                // The name is trimmed before use, while the field list below gets
                                // the untrimmed name.
                                tabisyobj.Columns.Add(new DataColumn(s_xfield.Trim(),
                                    cGenerateCommands.GetNetDataType(s_xtype, "")));

								if (tabdef.b_hovedtabell)
								{
									this.s_isyfieldlist = this.s_isyfieldlist + ", " + s_xfield;
								}
							}
							
							// The list was built as ', a, b'; Substring(2) removes the leading
							// comma and space to leave 'a, b'.
							if (tabdef.b_hovedtabell)
							{
								if (this.s_isyfieldlist.Length > 0)
									this.s_isyfieldlist = this.s_isyfieldlist.Substring(2);
							}

							// The table is added even when it has no columns, as long as the
							// catalogue query returned a table.
							this.ds_object.Tables.Add(tabisyobj);

							// Only code and report objects collect their non-main tables for the
							// relation step.
							if ((this.b_reportobject || this.b_codeobject) && !tabdef.b_hovedtabell)
							{
								aldefobj.Add(s_table);
							}
						}
					}

					if (aldefobj.Count > 0)
					{
						// For code objects each collected table is related to the main table on
						// the column named by s_isypkfield, so both tables need it. The relation
						// is named ISYKODE_ plus the upper-cased detail name, and
						// EnforceConstraints is switched off once relations exist.
						for (int i = 0; i < aldefobj.Count; i++)
						{
							if (b_codeobject)
							{
								ISYTableDef itd = (ISYTableDef)this.ht_tables[aldefobj[i]];

                                DataColumn[] dct_mst = { ds_object.Tables[s_isy_dstablename].Columns[s_isypkfield] };
                                DataColumn[] dct_chld = { ds_object.Tables[itd.s_tablename].Columns[s_isypkfield] };
                                DataRelation newrel = new DataRelation("ISYKODE_" + itd.s_tablename.ToUpper(), dct_mst, dct_chld);

								this.ds_object.Relations.Add(newrel);
								this.ds_object.EnforceConstraints = false;
							}
						}
					}
				}
			}
			catch(Exception)
			{
				this.ds_object = null;
			}
		}

		/// <summary>
		/// Marks every row of each detail table as deleted, then the main row, and passes on to
		/// cObject.DeleteData. Rows are only marked here; Save later sends the deletes to the
		/// database, detail tables before the main table.
		/// </summary>
		public override string DeleteData()
		{
			if (this.ht_tables != null && this.ht_tables.Count > 0)
			{
				foreach(object o_keys in this.ht_tables.Keys)
				{
					// The main table is skipped here, and so is any definition whose table is not
					// in the dataset.
					if (o_keys.ToString() != s_isy_dstablename && ds_object.Tables[o_keys.ToString()] != null)
					{
						foreach(DataRow dr in ds_object.Tables[o_keys.ToString()].Rows)
						{
							dr.Delete();
						}	
					}
				}
			}
	
			//Hovedobjektet må slettes til slutt
			if (ds_object.Tables[s_isy_dstablename].Rows.Count == 1)
			{
				// The main row is marked only when the main table holds exactly one row; with zero
				// or several rows it is left alone.
				ds_object.Tables[s_isy_dstablename].Rows[0].Delete();
			}

			return base.DeleteData();
		}

		/// <summary>
		/// Builds a new unsaved main row for category scat under parent sParent and adds it to the
		/// main table. The parent row, fetched through cObject.GetObjectData, supplies location
		/// codes. The key and parent links are then set by category or by the key field name.
		/// sobjectid gets the new object id, or 0 on paths that assign none. A database error is
		/// shown to the user and leaves the row unadded.
		/// </summary>
		public override void NewObject(string sParent, string scat, cNodeType call_node)
		{
			callingnode = call_node;
			int j_objno = 0;
			
			string s_return = "OK";

			try
			{
				// The category is kept so that SetSpecialValuesForRow can apply the MOTTAK and
				// TILTAK rules at save time.
				sobjcategory = scat;
				DataRow dr = ds_object.Tables[s_isy_dstablename].NewRow();

				// objid is written later only when the main table has such a column.
				bool b_hasobjid = ds_object.Tables[s_isy_dstablename].Columns.Contains("objid");
				bool b_uteobj = false;

				string s_callsource = null;
				// The caller's category goes to GetObjectData and is later compared with U and
				// UTEOBJ. A UTEANL caller blocks the negative-parent objid copy below.
				if (call_node != null)
				{
					if (call_node.ObjectCategory == "UTEANL")
					{
						b_uteobj = true;
					}

					s_callsource = call_node.ObjectCategory;
				}

				DataRow dr_parent = null;
				// dr_parent is filled by ref and tested for null before each use; the returned
				// string names the kind of parent found.
				string s_result_of_parent = cObject.GetObjectData(activeconn, sParent, ref dr_parent, true, null, s_callsource);

				//Proland kan ha både forelder-proland og utbgr som forelder. Forelder-proland må legges i objid
				if (s_result_of_parent.ToLower() == "proland" && dr_parent != null)
				{
					if (b_hasobjid)
						dr["objid"] = dr_parent["objectid"];
				}

				// A parent with pro_code or probld_code passes its codes into the new row through
				// FDVSQL.cCommonSQL.SetParentCodes. The returned name/value pairs then replace the
				// contents of ht_parentcodes.
				if (dr_parent != null && (dr_parent.Table.Columns.Contains("pro_code") || dr_parent.Table.Columns.Contains("probld_code")))
				{
					if (ht_parentcodes == null)
					{
						ht_parentcodes = new ParentCodes();
					}

					// FDVSQL's version (as the object's card saves it): the parent's objid is not the new object's own.
					FDVSQL.ParentCodes codes = null;
					FDVSQL.cCommonSQL.SetParentCodes(dr_parent, ref dr, ref codes);
					ht_parentcodes.Clear();
					foreach (FDVSQL.NameValuePair code in codes)
						ht_parentcodes.Add(code.Name, code.Value);
				}

				// A negative integer parent such as -42 is copied into objid only when the
				// caller's category is U or UTEOBJ.
				if (b_hasobjid && !b_uteobj)
				{
					if (JTLib.cFunctions.IsIntegerNumber(sParent))
					{
						if (sParent.StartsWith("-"))
						{
							if (sParent.Length > 0 && sParent != "0")
							{
								if (s_callsource == "U" || s_callsource == "UTEOBJ")
								{
									dr["objid"] = sParent;
								}
							}
						}
					}
				}

				    // The key branch runs first: MASTERB rows get their values from cEquipment,
				    // otherwise the key field name chooses between a new object id and a skjid
				    // link row. Only when neither applies are the UTEANL and UTEOBJ parent fields
				    // set.
				    if (scat == "MASTERB")
				    {
					    cEquipment.SetNewEquipValues(activeconn, dr, sParent, scat, this.ObjectVariant, ref this.i_objectlevel);
				    }
                    else if (s_isypkfield == "objectid")
					{
						// A new id from NextObjectId, for example 1234, goes into objectid, and
						// the parent text into whichever of parent_objectid and parent_objid
						// exists.
						s_return = activeconn.NextObjectId(ref j_objno);
						if (s_return != "OK")
							throw new cDBException(s_return);
						dr["objectid"] = j_objno;

						if (dr.Table.Columns.Contains("parent_objectid"))
							dr["parent_objectid"] = sParent;

						if (dr.Table.Columns.Contains("parent_objid"))
							dr["parent_objid"] = sParent;

						// objtype, when present, records the category the row was created as.
						if (dr.Table.Columns.Contains("objtype"))
							dr["objtype"] = scat;
					}
					else if (s_isypkfield == "skjid")
					{
						// No key is set for skjid rows here. When the parent is not 0 and
						// park_rel_det_skj is loaded, a link row holding the parent's objectid is
						// added.
						if (sParent != "0")
						{
							if (ds_object.Tables["park_rel_det_skj"] != null)
							{
								DataRow newskj = ds_object.Tables["park_rel_det_skj"].NewRow();
								newskj["objectid"] = sParent;
								this.ds_object.Tables["park_rel_det_skj"].Rows.Add(newskj);
							}
						}
					}
					else if (scat == "UTEANL" && sParent != null && sParent.Length > 0)
					{
						// A UTEANL row takes the parent as prolandgroup_code or protown_code,
						// depending on the caller's category and the columns present.
						if (call_node != null && call_node.ObjectCategory == "UTEANLGRP" && dr.Table.Columns.Contains("prolandgroup_code"))
						{
							dr["prolandgroup_code"] = sParent;
						}
						if (call_node != null && call_node.ObjectCategory == "BYDELER" && dr.Table.Columns.Contains("protown_code"))
						{
							dr["protown_code"] = sParent;
						}
					}
					else if (scat == "UTEOBJ" && sParent != null && sParent.Length > 0 && 
						dr.Table.Columns.Contains("proland_code"))
					{
						// A UTEOBJ row takes the parent as proland_code, when that column exists.
						dr["proland_code"] = sParent;
					}
					
					//--------------------- begin object generic modifications ---------------------
					if (scat == "PRO" && sParent != null && sParent.Length > 0)
					{
						if (call_node != null && call_node.ObjectCategory == "PROGRP" && dr.Table.Columns.Contains("progroup_code"))
						{
							dr["progroup_code"] = sParent;
						}
						else if (call_node != null && call_node.ObjectCategory == "PROTOWN" && dr.Table.Columns.Contains("protown_code"))
						{
							dr["protown_code"] = sParent;
						}
					}
					else if (scat == "FTADAMLIST" && sParent != null && sParent.Length > 0)
					{
						//do nothing
					}
					else if (scat == "CADRULE")
					{
						// CADRULE rows start with cadrule_id 0 and, when a calling node exists,
						// take its parent code as fsdraw_id_template.
						dr["cadrule_id"] = 0;
						if (call_node != null)
						{
							dr["fsdraw_id_template"] = call_node.ParentNodeCode;
						}
					}
					else if (scat == "TILTAK" && 
                        this.callingnode != null &&
                        this.callingnode.ObjectCategory == "FTADAMLIST" 
                        && dr.Table.Columns.Contains("objid")
                        )
					{
						try
						{
							DataSet ds = new DataSet();
							
							// A measure created from a ftadamlist copies objid and est_cost when
							// non-empty, plus the six location codes from the list row. Any
							// failure in this block is ignored, and the row is still added.
							s_return = activeconn.GetDataSet(ref ds, "ftadamlist", 
								"select * from ftadamlist where ftadamlist_id = " + IntegerLiteral(sParent));
							if (s_return != "OK")
								throw new cDBException(s_return);
							if (ds.Tables[0].Rows.Count > 0)
							{
								if (ds.Tables[0].Rows[0]["objid"].ToString().Length > 0)
									dr["objid"] = ds.Tables[0].Rows[0]["objid"];

								if (ds.Tables[0].Rows[0]["est_cost"].ToString().Length > 0)
									dr["entr_kost"] = ds.Tables[0].Rows[0]["est_cost"];

								dr["pro_code"] = ds.Tables[0].Rows[0]["pro_code"];
								dr["probld_code"] = ds.Tables[0].Rows[0]["probld_code"];
								dr["probldfloor_code"] = ds.Tables[0].Rows[0]["probldfloor_code"];
								dr["probldflat_code"] = ds.Tables[0].Rows[0]["probldflat_code"];
								dr["probldzone_code"] = ds.Tables[0].Rows[0]["probldzone_code"];
								dr["probldrom_code"] = ds.Tables[0].Rows[0]["probldrom_code"];
							}
						}
						catch
						{
						}
					}
					//--------------------- end object generic modifications ---------------------

				if (this.callingnode != null && this.callingnode.FromListType == "TRE")
				{
					// Both columns are written without a Contains check, so a main table reached
					// from a TRE list node must have them.
					dr["utstyr_k"] = "TRE";
					dr["objgrp_code"] = "ZK2.7";
				}

				// The row is added only after all presets are set; sobjectid follows, as the new
				// object id or 0.
				this.ds_object.Tables[s_isy_dstablename].Rows.Add(dr);
				this.sobjectid = j_objno.ToString();
			}
			catch(cDBException dbex)
			{
				JTUserMessage.cUserMessage.ShowMessage(dbex.JTMessage);
			}
		}

		/// <summary>
		/// Handles {fromcode...} defaults. A parameter containing T135_RESSNR sets ressnr from
		/// cCommonSQL.GetResourceIndex for the row's objectid with type J. One containing
		/// T24_JOBBORDRE sets jobbordre from cJob.GetNextJobOrder using objid, parent_code and
		/// jobbspes_k. Any other parameter leaves the row as it is.
		/// </summary>
		private void SetValueFromCode(string s_param, DataRow dr)
		{
			int i_val = -1;

			if (s_param.Contains("T135_RESSNR"))
			{
                i_val = -1;
				// i_val starts at -1 and is written whatever GetResourceIndex returns, so -1 is
				// stored if the call does not set it.
				string s_return = cCommonSQL.GetResourceIndex(this.activeconn, dr["objectid"].ToString(), "J", ref i_val);
				dr["ressnr"] = i_val;
			}
			else if (s_param.Contains("T24_JOBBORDRE"))
			{
                i_val = cJob.GetNextJobOrder(this.activeconn, dr["objid"].ToString(), dr["parent_code"].ToString(), dr["jobbspes_k"].ToString());
                dr["jobbordre"] = i_val;
			}
		}

		/// <summary>
		/// Computes the next value of a numbered field as the largest existing numeric part plus 1.
		/// A digit count pads the value between the prefix and suffix. Which SQL is used depends on
		/// which of prefix, suffix and digit count are given. Any error, including a non-numeric
		/// s_siffer, returns an empty string.
		/// </summary>
		internal static string GetAutoNumber(cDBConn activeconn, string s_tablename, string s_fieldname, 
            string s_siffer, string s_prefix, string s_suffix)
		{
			string s_return = "";

			try
			{
				int i_siffer = 0;
                // An empty digit count means 0, which selects the plain max-plus-one forms below.
                if (s_siffer.Length > 0)
                    i_siffer = System.Convert.ToInt32(s_siffer);

				int i_prefix_length = s_prefix.Length;
				int i_suffix_length = s_suffix.Length;

				string s_sql = "";
                    
				// Oracle substr positions start at 1. With prefix AB and 4 digits the number
				// starts at 3 and a suffix at 7, so AB0012X has number 0012 and suffix X.
				int subst_prefix = i_prefix_length + 1;
                int subst_suffix = i_prefix_length + i_siffer + 1;

                int totlen_w_prfx_sufx = i_prefix_length + i_siffer;
                int substlen_w_suffix = i_siffer + 1;

                if (i_prefix_length > 0)
                {
				    // 1 - kombinert prefix og numerisk sekvens
                    // 2 - kun prefix og numerisk sekvens
				    if (i_suffix_length > 0)
				    {
                        // With prefix and suffix, rows must start with the prefix, carry the
                        // suffix right after the digits, and have a middle accepted by
                        // jobt_dbpk.is_number. The largest middle plus 1 is returned, or 1 when no
                        // row matches.
                        s_sql = 
                            "select nvl(max(to_number(substr(" + s_fieldname + ", " + subst_prefix.ToString() +
                            ", " + i_siffer + "))), 0)+ 1 from " + s_tablename + " where substr(" + s_fieldname + 
                            ", 1, " + i_prefix_length.ToString() + ") = '" + s_prefix +
                            "' and substr(" + s_fieldname + ", " + 
                            subst_suffix.ToString() +", " + i_suffix_length.ToString() + ") = '" + s_suffix +
                            "' and jobt_dbpk.is_number(substr(" + s_fieldname + ", " + 
                            subst_prefix.ToString() +", " + 
                            i_siffer.ToString() +")) = 1";
				    }

                    //PREFIX OG NUMHERISK
                    else
                    {
                        // With a prefix only, the length must equal prefix plus digits. With
                        // prefix AB and 4 digits only six-character values count, so AB0041 as the
                        // highest gives 42.
                        s_sql = 
                            "select nvl(max(to_number(substr(" + s_fieldname + ", " + subst_prefix.ToString() +
                            ", " + i_siffer + "))), 0)+ 1 from " + s_tablename + " where substr(" + s_fieldname + 
                            ", 1, " + i_prefix_length.ToString() + ") = '" + s_prefix +
                            "' and length(" + s_fieldname + ") = " + totlen_w_prfx_sufx +
                            " and jobt_dbpk.is_number(substr(" + s_fieldname + ", " + 
                            subst_prefix.ToString() +", " + 
                            i_siffer.ToString() +")) = 1";
                    }
                }
                else //ikke prefix
				{
					//Kombinert suffix og numerisk sekvens
					if (i_suffix_length > 0)
					{
						    // With a suffix and no prefix, values must either have the suffix
						    // after the digits or be exactly the digit count long, and their
						    // leading digits must be numeric.
						    s_sql = 
							    "select nvl(max(to_number(substr(" + s_fieldname + ", 1, " + i_siffer + "))), 0)+ 1 from " +
							    s_tablename + " where ((substr(" + s_fieldname + ", " + 
							    subst_suffix.ToString() +") = '" + s_suffix + "') or (length(" + s_fieldname + ") = " + i_siffer.ToString() + ")) and jobt_dbpk.is_number(substr(" + s_fieldname + ", " + 
							    "1, " + i_siffer.ToString() + ")) = 1";
					}
					//Kun numerisk sekvens
					else if (i_siffer > 0)
					{
						// With digits only, the first s_siffer characters must be numeric, and
						// anything after them is ignored.
						s_sql = 
							"select nvl(max(to_number(substr(" + s_fieldname + ", 1, " + i_siffer + "))), 0)+ 1 from " +
							s_tablename + " where jobt_dbpk.is_number(substr(" + s_fieldname + ", " + 
							"1, " + i_siffer.ToString() + ")) = 1";
					}
					//numerisk max()+
					else
					{
						// With no digit count, the result is a plain max plus 1 on the field,
						// returned unpadded.
						s_sql = "select nvl(max(" + s_fieldname + "), 0)+ 1 from " + s_tablename;
					}
                }

                int i_val = -1;

                // The statement must yield one integer; a failure is caught below and gives an
                // empty result.
                string s_retur = activeconn.GetInteger(s_sql, ref i_val);
                if (s_retur != "OK")
                    throw new cDBException(s_retur);
 
				// Next value 7 with 4 digits, prefix AB and suffix X gives AB0007X. PadLeft never
				// shortens, so 12345 stays five digits.
				if (i_siffer > 0)
					s_return = s_prefix + i_val.ToString().PadLeft(i_siffer, '0') + s_suffix;
				else
					s_return = i_val.ToString();

			}
			catch(cDBException)
			{
			}
			catch(Exception)
			{
			}

			return s_return;
		}

		/// <summary>
		/// Applies fixed rules to a row just before it is saved. objid follows objid_tekst, the
		/// status and approval stamps follow changes to status and godkjent, discarded MOTTAK rows
		/// get status A, and TILTAK cost rows are repriced. Returns OK or the exception message.
		/// </summary>
		private string SetSpecialValuesForRow(string s_table, string s_tabledbname, DataRow dr)
		{
			string s_return = "OK";

			try
			{
				// When both columns exist, objid_tekst overrides objid whenever their text
				// differs.
				if (dr.Table.Columns.Contains("objid") && dr.Table.Columns.Contains("objid_tekst"))
				{
					if (dr["objid"].ToString() != dr["objid_tekst"].ToString())
					{
						dr["objid"] = dr["objid_tekst"];
					}
				}

				if (dr.Table.Columns.Contains("status") && dr.Table.Columns.Contains("statusdato"))
				{
					// statusdato is stamped when status differs from its original on an existing
					// row, or when a new row has a status but no date.
					if (dr.RowState == DataRowState.Modified && dr["status"].ToString() != dr["status", DataRowVersion.Original].ToString())
					{
						dr["statusdato"] = System.DateTime.Now;
					}
					if (dr.RowState == DataRowState.Added && dr["statusdato"].ToString().Length == 0 && dr["status"].ToString().Length > 0)
					{
						dr["statusdato"] = System.DateTime.Now;
					}
				}

				if (dr.Table.Columns.Contains("godkjent") && 
					dr.Table.Columns.Contains("godkjent_av") && 
					dr.Table.Columns.Contains("godkjent_dato"))
				{
					// Approval J records the current user and time, and any other changed value
					// clears both. A new row with a non-empty godkjent follows the same rule.
					if (dr.RowState == DataRowState.Modified && dr["godkjent"].ToString() != dr["godkjent", DataRowVersion.Original].ToString())
					{
						if (dr["godkjent"].ToString() == "J")
						{
							dr["godkjent_av"] = JTLib.cStartData.JTUser;
							dr["godkjent_dato"] = System.DateTime.Now;
						}
						else
						{
							dr["godkjent_av"] = System.DBNull.Value;
							dr["godkjent_dato"] = System.DBNull.Value;
						}
					}
					if (dr.RowState == DataRowState.Added && dr["godkjent"].ToString().Length > 0)
					{
						if (dr["godkjent"].ToString() == "J")
						{
							dr["godkjent_av"] = JTLib.cStartData.JTUser;
							dr["godkjent_dato"] = System.DateTime.Now;
						}
						else
						{
							dr["godkjent_av"] = System.DBNull.Value;
							dr["godkjent_dato"] = System.DBNull.Value;
						}
					}
				}

				if (this.sobjcategory == "MOTTAK")
				{
					// A MOTTAK row discarded with J gets status A and a fresh date unless it is
					// already A. forkast_id defaults to the current user.
					if (dr["forkastet"].ToString() == "J")
					{
						if (dr["status"].ToString() != "A")
						{
							dr["status"] = "A";
							dr["statusdato"] = System.DateTime.Now;
						}
						if (dr["forkast_id"].ToString().Length == 0)
						{
							dr["forkast_id"] = JTLib.cStartData.JTUser;
						}
					}
				}

				if (this.sobjcategory == "TILTAK")
				{
					// A changed or newly set entr_kost reprices every tilt_kost row: type E rows
					// get antall percent of entr_kost, and all other types get 0. For example,
					// entr_kost 20000 and antall 15 give pris 3000.
					if (s_table.ToLower() == "tiltak")
					{
						bool b_update = false;
						if (dr.RowState == DataRowState.Modified && dr["entr_kost"].ToString() != dr["entr_kost", DataRowVersion.Original].ToString())
						{
							b_update = true;
						}
						if (dr.RowState == DataRowState.Added && dr["entr_kost"].ToString().Length > 0)
						{
							b_update = true;
						}

						if (b_update)
						{
							if (this.ds_object.Tables.Contains("tilt_kost"))
							{
								DataTable dt_kost = this.ds_object.Tables["tilt_kost"];

								double d_tilt_kost = 0;
								try
								{
									// An entr_kost that does not convert counts as 0, which sets
									// every E row's price to 0.
									d_tilt_kost = System.Convert.ToDouble(dr["entr_kost"]);
								}
								catch
								{
									d_tilt_kost = 0;
								}

								foreach(DataRow dr_kost in dt_kost.Rows)
								{
									double d_pris = 0;
									if (dr_kost["kost_type"].ToString() == "E")
									{
										try
										{
											double d_pros = System.Convert.ToDouble(dr_kost["antall"]);
											d_pris = (d_pros / 100) * d_tilt_kost;
										}
										catch
										{
											d_pris = 0;
										}

									}
									// pris is compared as text and written only when its string
									// form differs, so rows already at the right price keep their
									// state.
									if (dr_kost["pris"].ToString() != d_pris.ToString())
									{
										dr_kost["pris"] = d_pris;
									}
									dr_kost.EndEdit();
								}
							}
						}
					}
					else if (s_table.ToLower() == "tilt_kost")
					{
						// One E cost row is repriced from the first tiltak row's entr_kost; an
						// unconvertible cost or percent gives 0.
						if (dr["kost_type"].ToString() == "E")
						{
							if (this.ds_object.Tables.Contains("tiltak"))
							{
								double d_tilt_kost = 0;

								try
								{
									d_tilt_kost = System.Convert.ToDouble(this.ds_object.Tables["tiltak"].Rows[0]["entr_kost"]);
								}
								catch
								{
									d_tilt_kost = 0;
								}

								double d_pris = 0;

								try
								{
									double d_pros = System.Convert.ToDouble(dr["antall"]);
									d_pris = (d_pros / 100) * d_tilt_kost;
								}
								catch
								{
									d_pris = 0;
								}

								if (dr["pris"].ToString() != d_pris.ToString())
								{
									dr["pris"] = d_pris;
								}
								dr.EndEdit();
							}
						}
					}					
				}
			}
			catch(cDBException dbex)
			{
				s_return = dbex.JTMessage;
			}
			catch(Exception ex)
			{
				s_return = ex.Message;
			}
			finally
			{
				//do nothing
			}

			return s_return;
		}
		
		/// <summary>
		/// Fills a row before save from its table definition in three passes: rel_felter from the
		/// main row d_objrow, the def_verdier defaults, then generated keys. Each pass touches only
		/// fields whose value is empty or 0. SetSpecialValuesForRow runs in finally, so its rules
		/// apply even after a failure here, and its result is not returned.
		/// </summary>
		private string SetValuesForRow(string s_table, string s_tabledbname, DataRow dr)
		{
			string s_return = "OK";

			try
			{
				// A table with no definition gets no values here but still passes through
				// SetSpecialValuesForRow.
				if (ht_tables.ContainsKey(s_table))
				{
					ArrayList fra_felter = ((ISYTableDef)this.ht_tables[s_table]).al_rel_felter;
					if (fra_felter != null && fra_felter.Count > 0)
					{	
						for (int i = 0; i < fra_felter.Count; i++)
						{
							string s_fromval = fra_felter[i].ToString();
							string s_toval = s_fromval;
							// A from->to entry maps a main column onto a differently named target,
							// so objectid->parent_id copies objectid into parent_id. Without an
							// arrow, the same name is used on both sides.
							if (s_fromval.Contains("->"))
							{
								s_fromval = s_fromval.Substring(0, s_fromval.IndexOf("->"));
								s_toval = s_toval.Substring(s_toval.IndexOf("->") + 2);
							}
							if (dr[s_toval].ToString().Length == 0 || dr[s_toval].ToString() == "0")
							{
								// The copy is skipped when there is no main row or the main row
								// lacks the source column.
								if (d_objrow != null && d_objrow.Table.Columns.Contains(s_fromval))
								{
									dr[s_toval] = d_objrow[s_fromval];
								}
							}
						}
					}

					ArrayList def_val = ((ISYTableDef)this.ht_tables[s_table]).al_def_verdier;
					if (def_val != null && def_val.Count >0)
					{
						for (int i = 0; i < def_val.Count; i++)
						{
							string s_deffelt = def_val[i].ToString();
							string val = s_deffelt;
							// Entries without = are ignored. The field name is lowercased and the
							// value keeps its case, so Status=Ny sets status to Ny.
							if (s_deffelt.Contains("="))
							{
								s_deffelt = s_deffelt.Substring(0, s_deffelt.IndexOf("=")).ToLower();
								val = val.Substring(val.IndexOf("=") + 1);

								if (dr.Table.Columns.Contains(s_deffelt))
								{
									if (dr[s_deffelt].ToString().Length == 0 || dr[s_deffelt].ToString() == "0")
									{
                                        //Sekvensproduksjon
										if (val.ToLower().StartsWith("{auto"))
										{
                                            string s_siffer = "0";
                                            string s_prefix = "";
                                            string s_suffix = "";

                                            if (val.Length > 6)
                                            {
                                                string s_params = val.Substring(6, val.Length - 7);
                                                int j_indx = s_params.IndexOf(";");
                                                if (j_indx > -1)
                                                {
                                                    s_siffer = s_params.Substring(0, j_indx);
                                                    s_params = s_params.Substring(j_indx + 1);
                                                    j_indx = s_params.IndexOf(";");
                                                    if (j_indx > -1)
                                                    {
                                                        s_prefix = s_params.Substring(0, j_indx);
                                                        s_suffix = s_params.Substring(j_indx + 1);
                                                    }
                                                    else 
                                                    {
                                                        s_prefix = s_params;
                                                    }
                                                }
                                                else 
                                                {
                                                    s_siffer = s_params;
                                                }
                                            }
											// The number is computed against the database table of
											// this definition; an empty result from GetAutoNumber
											// is written as it is.
											dr[s_deffelt] = GetAutoNumber(activeconn, ((ISYTableDef)this.ht_tables[s_table]).s_table_dbname, s_deffelt,
                                                s_siffer, s_prefix, s_suffix);
										}
                                        //Hent kodeverdi
                                        else if (val.ToLower().StartsWith("{fromcode"))
										{
											// The whole default text is passed on, and
											// SetValueFromCode looks for its marker inside it.
											this.SetValueFromCode(val, dr);
										}
                                        //Sekvensobjekt i systemet
                                        else if (val.ToLower().StartsWith("{seq"))
                                        {
                                            // The four characters {seq and one separator are
                                            // skipped, along with the closing brace, so {seq;NAME}
                                            // reads the sequence NAME.
                                            if (val.Length > 5)
                                            {
                                                string s_seqname = val.Substring(5, val.Length - 6);
                                                int j_seqid = 0;
                                                // Unlike the key pass below, a failing sequence call
                                                // aborts the remaining defaults and is returned as
                                                // the message.
                                                s_return = this.activeconn.NextSequenceId(ref j_seqid, s_seqname);
                                                if (s_return != "OK")
                                                    throw new cDBException(s_return);
                                                dr[s_deffelt] = j_seqid;
                                            }
                                        }
                                        //Felt i egen tabell
                                        else if (val.ToLower().StartsWith("{") && 
                                            dr.Table.Columns.Contains(val.Replace("{", "").Replace("}", "")))
                                        {
                                            dr[s_deffelt] = dr[val.Replace("{", "").Replace("}", "")];
                                        }
                                        //Fast verdi
                                        else
                                        {
											// Anything else is stored as literal text.
											dr[s_deffelt] = val;
                                        }
									}
								}
							}
						}
					}

					// Keys are generated last, after defaults, so a default can still supply a key
					// before a generated one is needed.
					ArrayList pkfelter = ((ISYTableDef)this.ht_tables[s_table]).al_pk_felt;
					if (pkfelter != null && pkfelter.Count > 0)
					{	
						for (int i = 0; i < pkfelter.Count; i++)
						{
							string s_pkfield = pkfelter[i].ToString();
							// objid or objectid keys take a NextObjectId value, written only when
							// it is negative. Keys ending in _id take the next value of sequence
							// TABLE__FIELD, such as TILT_KOST__KOST_ID, written unless it is -1.
							// Other key names are left alone.
							if (dr[s_pkfield].ToString().Length == 0 || dr[s_pkfield].ToString() == "0")
							{
								if (s_pkfield.ToLower() == "objid" || s_pkfield.ToLower() == "objectid")
								{
									int j_obj = 0;
									this.activeconn.NextObjectId(ref j_obj);
									if (j_obj < 0)
									{
										dr[s_pkfield] = j_obj;
									}
									this.sobjectid = j_obj.ToString();	//ser ut til å være litt overflødig
								}
								else if (s_pkfield.ToLower().EndsWith("_id"))
								{
									int j_seq = -1;
									this.activeconn.NextSequenceId(ref j_seq, s_table.ToUpper() + "__" + s_pkfield.ToUpper());
									if (j_seq > -1)
									{
										dr[s_pkfield] = j_seq;
									}
									this.sobjectid = j_seq.ToString();	//ser ut til å være litt overflødig
								}
							}
						}
					}
				}
			}
			catch(cDBException dbex)
			{
				s_return = dbex.JTMessage;
			}
			catch(Exception ex)
			{
				s_return = ex.Message;
			}
			finally
			{
				//setspecialvalues
				SetSpecialValuesForRow(s_table, s_tabledbname, dr);
			}

			return s_return;
		}

        /// <summary>
        /// Eventhåndterte saker etter innsetting
        /// </summary>
        private string PostSaveEventsInsert(DataRow drsaved)
        {
            // When a TILTAK is created from a FTADAMLIST node, links it by inserting the list id
            // and the saved objectid into tilst_tiltak. Non-numeric ids become SQL null through
            // IntegerLiteral.
            string s_return = "OK";

            try
            {
                //Innsetting i tiltakslisteskjema...
			    if (this.callingnode != null && this.callingnode.ObjectCategory == "FTADAMLIST" 
				    && this.ObjectCategory == "TILTAK")
			    {
				    string s_sql = "insert into tilst_tiltak (ftadamlist_id, objectid) values (" + 
					    IntegerLiteral(this.callingnode.NodeCode) + ", " + IntegerLiteral(drsaved["objectid"].ToString()) + ")";
				    int i_rowsafft = 0;

				    this.activeconn.NewInsertCommand(s_sql);
				    s_return = this.activeconn.ExecuteInsertSQL(ref i_rowsafft);
				    if (s_return != "OK")
					    throw new cDBException(s_return);
			    }
            }
			catch(cDBException dbex)
			{
				s_return = dbex.JTMessage;
			}
			catch(Exception ex)
			{
				cUserMessage.ExceptionHandling(ex);
				s_return = ex.Message;
			}
			finally
			{
				// The whole dataset's changes are accepted here, whatever the outcome of the
				// insert.
				this.ds_object.AcceptChanges();
			}
            return s_return;
        }
	
		/// <summary>
		/// Saves in a fixed order. Deletions come first, detail tables before the main table, so
		/// child rows are gone before their parent. Updates and inserts then run main table first,
		/// so detail rows can reference it. Errors come back as message text. AcceptChanges runs
		/// only at the end of a save that went through; a failed one keeps its pending changes.
		/// Afterwards the property objects written take their place in the object hierarchy
		/// (FDVSQL's ObjektHierarki), as FDVSQL's save does.
		/// </summary>
		public override string Save()
		{
			string s_return = "OK";
			try
			{
				// The main table and its key list come from the fields set by CreateDataSet. A
				// missing main table throws here and comes back as message text.
				DataTable dt_main = ds_object.Tables[s_isy_dstablename];
                List<string> al_maintabpkfields = FindPKFields(dt_main.TableName);
				object cDVobjects = null;

				if (dt_main.Rows.Count > 0)
				{
					// d_objrow must be set before any SetValuesForRow call, since detail rows copy
					// their rel_felter values from it.
					d_objrow = dt_main.Rows[0];
				}

				//Disse vil bli slettet i cascade...
				if (ds_object.HasChanges(DataRowState.Deleted)) 
				{
					// Detail tables are deleted in ht_tables key order, which Hashtable does not
					// define, so no order among detail tables can be relied on.
					if (this.ht_tables != null && this.ht_tables.Count > 0)
					{
						foreach(object o_keys in this.ht_tables.Keys)
						{
							if (o_keys.ToString() != s_isy_dstablename && ds_object.Tables[o_keys.ToString()] != null)
							{
								DataTable dt_del_local = ds_object.Tables[o_keys.ToString()];
                                List<string> l_keylocal = FindPKFields(dt_del_local.TableName);
                                // The change is recorded for the hierarchy before the rows are
                                // sent to the database.
                                FDVSQL.ObjektHierarki.AddChangedDVObjects(ref cDVobjects, dt_del_local.TableName, ds_object, "D");

                                s_return = JTLib.HelpClasses.DeleteFromTable(ds_object, dt_del_local.TableName,
                                    ((ISYTableDef)ht_tables[o_keys]).s_table_dbname, 
									l_keylocal, 
                                    ((ISYTableDef)this.ht_tables[o_keys]).l_dsp_felter);

								if (s_return != "OK")
									throw new cDBException(s_return);
							}
						}	
					}
	
					FDVSQL.ObjektHierarki.AddChangedDVObjects(ref cDVobjects, s_isy_dstablename, ds_object, "D");
					// The main table is deleted last, with its own key list and extra fields.
					s_return =  JTLib.HelpClasses.DeleteFromTable(ds_object, s_isy_dstablename, s_isytablename,
						al_maintabpkfields,
						((ISYTableDef)this.ht_tables[s_isy_dstablename]).l_dsp_felter);
					if (s_return != "OK")
					{
						// When the database error text contains that code, the raw message is
						// replaced by the application's DELETENOTVALIDEIENDOM text.
						if (s_return.Contains("ORA-02292"))
						{
							s_return = cJTApplicationText.GetUserMessage("DELETENOTVALIDEIENDOM");
						}
						throw new cDBException(s_return);
					}
				}

				if (ds_object.HasChanges(DataRowState.Modified)) 
				{
						// Modified main rows get defaults and generated keys, then endret_av,
						// endret_dato and a JTTicks timestamp when those columns exist. EndEdit
						// closes the edit before the update.
						for (int i = 0; i < dt_main.Rows.Count; i++)
						{
							DataRow dr = (DataRow)dt_main.Rows[i];
							if (dr.RowState == DataRowState.Modified)
							{
								this.SetValuesForRow(dt_main.TableName, s_isytablename, dr);

								if (dr.Table.Columns.Contains("endret_av"))
									dr["endret_av"] = JTLib.cStartData.JTUser;
								if (dr.Table.Columns.Contains("endret_dato"))
									dr["endret_dato"] = System.DateTime.Now;
								if (dr.Table.Columns.Contains("timestamp"))
									dr["timestamp"] = cFunctions.JTTicks().ToString();
								dr.EndEdit();
							}
						}

						FDVSQL.ObjektHierarki.AddChangedDVObjects(ref cDVobjects, s_isy_dstablename, ds_object, "U");
						// The main table is updated before the detail tables.
						s_return =  JTLib.HelpClasses.UpdateTable(ds_object, s_isy_dstablename, s_isytablename, 
							al_maintabpkfields, 
							((ISYTableDef)this.ht_tables[s_isy_dstablename]).l_dsp_felter);
						if (s_return != "OK")
							throw new cDBException(s_return);

					if (this.ht_tables != null && this.ht_tables.Count > 0)
					{
						foreach(object o_keys in this.ht_tables.Keys)
						{
							if (o_keys.ToString() != s_isy_dstablename && ds_object.Tables[o_keys.ToString()] != null)
							{
								DataTable dt_loc = ds_object.Tables[o_keys.ToString()];

								List<string> l_keylocal= FindPKFields(dt_loc.TableName);

								// Modified detail rows are prepared the same way, using their own
								// definition's database name.
								for (int i = 0; i < dt_loc.Rows.Count; i++)
								{
									DataRow dr_loc = (DataRow)dt_loc.Rows[i];
									if (dr_loc.RowState == DataRowState.Modified)
									{
										this.SetValuesForRow(dt_loc.TableName, ((ISYTableDef)this.ht_tables[o_keys]).s_table_dbname, dr_loc);
										if (dr_loc.Table.Columns.Contains("endret_av"))
											dr_loc["endret_av"] = JTLib.cStartData.JTUser;
										if (dr_loc.Table.Columns.Contains("endret_dato"))
											dr_loc["endret_dato"] = System.DateTime.Now;
										if (dr_loc.Table.Columns.Contains("timestamp"))
											dr_loc["timestamp"] = cFunctions.JTTicks().ToString();
										dr_loc.EndEdit();
									}
								}

                                // Each detail table is recorded and updated in turn, and the first
                                // failure stops the rest.
                                FDVSQL.ObjektHierarki.AddChangedDVObjects(ref cDVobjects, dt_loc.TableName, ds_object, "U");
                                s_return = JTLib.HelpClasses.UpdateTable(
									ds_object, dt_loc.TableName,
                                    ((ISYTableDef)this.ht_tables[o_keys]).s_table_dbname, 
									l_keylocal, 
                                    ((ISYTableDef)this.ht_tables[o_keys]).l_dsp_felter);
                                if (s_return != "OK")
									throw new cDBException(s_return);
							}
						}
					}
				}

                // Set only when a main row was added, so inserting detail rows alone does not run
                // PostSaveEventsInsert.
                bool b_isNew = false;
				if (ds_object.HasChanges(DataRowState.Added)) 
				{
                    for (int i = 0; i < dt_main.Rows.Count; i++)
                    {
                        DataRow dr = (DataRow)dt_main.Rows[i];
                        if (dr.RowState == DataRowState.Added)
                        {
							// Defaults and keys are filled on the new main row before anything is
							// inserted. d_objrow is that same row, so detail rows prepared
							// afterwards copy the new key through rel_felter.
							this.SetValuesForRow(dt_main.TableName, s_isytablename, dr);
							if (dr.Table.Columns.Contains("opprettet_av"))
								dr["opprettet_av"] = JTLib.cStartData.JTUser;
							if (dr.Table.Columns.Contains("opprettet_dato"))
								dr["opprettet_dato"] = System.DateTime.Now;
							if (dr.Table.Columns.Contains("timestamp"))
								dr["timestamp"] = cFunctions.JTTicks().ToString();
							dr.EndEdit();

                            b_isNew = true;
                        }
                    }

					FDVSQL.ObjektHierarki.AddChangedDVObjects(ref cDVobjects, s_isy_dstablename, ds_object, "I");
					// The main insert goes first, so detail rows referring to its key find it in
					// the database.
					s_return = JTLib.HelpClasses.InsertIntoTable(ds_object, s_isy_dstablename, s_isytablename, 
						al_maintabpkfields, 
						((ISYTableDef)this.ht_tables[s_isy_dstablename]).l_dsp_felter);
					if (s_return != "OK")
						throw new cDBException(s_return);

					if (this.ht_tables != null && this.ht_tables.Count > 0)
					{
						foreach(object o_keys in this.ht_tables.Keys)
						{
							if (o_keys.ToString() != s_isy_dstablename && ds_object.Tables[o_keys.ToString()] != null)
							{
								DataTable dt_loc = ds_object.Tables[o_keys.ToString()];

								for (int i = 0; i < dt_loc.Rows.Count; i++)
								{
									DataRow dr_loc = (DataRow)dt_loc.Rows[i];
									if (dr_loc.RowState == DataRowState.Added)
									{
										// New detail rows get defaults, the creation audit fields
										// and a timestamp before their table's insert.
										this.SetValuesForRow(dt_loc.TableName, ((ISYTableDef)this.ht_tables[o_keys]).s_table_dbname, dr_loc);
										if (dr_loc.Table.Columns.Contains("opprettet_av"))
											dr_loc["opprettet_av"] = JTLib.cStartData.JTUser;
										if (dr_loc.Table.Columns.Contains("opprettet_dato"))
											dr_loc["opprettet_dato"] = System.DateTime.Now;
										if (dr_loc.Table.Columns.Contains("timestamp"))
											dr_loc["timestamp"] = cFunctions.JTTicks().ToString();
										dr_loc.EndEdit();
									}
								}

                                List<string> l_keylocal = FindPKFields(dt_loc.TableName);
                                FDVSQL.ObjektHierarki.AddChangedDVObjects(ref cDVobjects, dt_loc.TableName, ds_object, "I");

                                s_return = JTLib.HelpClasses.InsertIntoTable(ds_object, dt_loc.TableName,
                                    ((ISYTableDef)this.ht_tables[o_keys]).s_table_dbname, 
									l_keylocal, 
                                    ((ISYTableDef)this.ht_tables[o_keys]).l_dsp_felter);
                                if (s_return != "OK")
									throw new cDBException(s_return);
							}
						}
					}

                    //Kalle PostSaveEvents...
                    if (b_isNew)
                    {
                        // Only the first main row is passed on, even when several were added.
                        DataRow drsaved = dt_main.Rows[0];
                        s_return = PostSaveEventsInsert(drsaved);
					    if (s_return != "OK")
						    throw new cDBException(s_return);
                    }
				}
				ds_object.AcceptChanges();
				if (cDVobjects != null)
					new FDVSQL.ObjektHierarki().UpdateChangedObjects(cDVobjects);
            }
			catch(cDBException dbex)
			{
                s_return = dbex.JTMessage;
            }
			catch(Exception ex)
			{
				cUserMessage.ExceptionHandling(ex);
				s_return = ex.Message;
			}
			return s_return;
		}

        /// <summary>
        /// Copies the named table's al_pk_felt into a new list of strings. Returns null when the
        /// table has no definition or no key fields, and Save passes that null on to the
        /// HelpClasses calls.
        /// </summary>
        private List<string> FindPKFields(string s_table)
        {
            string s_return = "OK";
            List<string> l_keylocal = null;
            try
            {
                if (ht_tables.ContainsKey(s_table))
                {
                    ISYTableDef tabdef = (ISYTableDef)this.ht_tables[s_table];
                    ArrayList pkfelter = tabdef.al_pk_felt;
                    if (pkfelter != null && pkfelter.Count > 0)
                    {
                        l_keylocal = new List<string>();
                        for (int i = 0; i < pkfelter.Count; i++)
                        {
                            l_keylocal.Add(pkfelter[i].ToString());
                        }
                    }
                }

            }
            catch (cDBException dbex)
            {
                s_return = dbex.JTMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {
            }
            return l_keylocal;
        }

        /// <summary>
        /// Turns text into an SQL integer literal. A value that parses as a long in invariant
        /// culture is written back in canonical form, so ' 007' becomes 7. Anything else, including
        /// null, empty text, 1.5 or a number beyond long, becomes the keyword null.
        /// </summary>
        private static string IntegerLiteral(string s_value)
        {
            long l_value;
            if (s_value != null && long.TryParse(s_value, NumberStyles.Integer, CultureInfo.InvariantCulture, out l_value))
                return l_value.ToString(CultureInfo.InvariantCulture);
            return "null";
        }

        /// <summary>
        /// Builds the where condition for GetData from a node code and the key field list. A single
        /// key gives key = value, unquoted only when the column's JTDataType is int. A comma list
        /// needs the values joined by -&gt; and pairs them in order: keys a, b with code 12-&gt;X
        /// give a = 12 and b = 'X' when a is int. A comma list with no -&gt; in the code gives 1 =
        /// 2, which matches no row.
        /// </summary>
        private string GetPKWhere(string s_table, string s_nodecode, string s_pkfields)
        {
            string s_pk_where = "";

            if (s_pkfields.IndexOf(",") > -1)
            {
                //request_code->bygg_tiltak
                if (s_nodecode.IndexOf("->") > -1)
                {
                    bool found = false;
                    string pkwk = s_pkfields;
                    string ndekde = s_nodecode;
                    bool b_first = true;
                    // Each pass takes the next key up to a comma and the next value up to ->. The
                    // last key takes whatever value text remains.
                    while (!found)
                    {
                        string s_pkkey = "";
                        string s_boundstr = "";

                        int index1 = pkwk.IndexOf(",");
                        int index2 = ndekde.IndexOf("->");
                        if (index1 > -1)
                        {
                            if (index2 > -1)
                            {
                                s_pkkey = pkwk.Substring(0, index1);
                                pkwk = pkwk.Substring(index1 + 1).Trim();

                                s_boundstr = ndekde.Substring(0, index2);
                                ndekde = ndekde.Substring(index2 + 2).Trim();
                            }
                            else
                            {
                                // Keys remain but values have run out, so the condition is set to
                                // match nothing.
                                s_pk_where = "1 = 2";
                                found = true;
                            }
                        }
                        else
                        {
                            s_pkkey = pkwk;
                            pkwk = "";
                            s_boundstr = ndekde;
                            ndekde = "";
                        }

                        if (b_first)
                        {
                            // The main dataset table's column type decides between the numeric and
                            // quoted forms, so each key column must exist there.
                            if (cGenerateCommands.JTDataType(ds_object.Tables[s_table].Columns[s_pkkey].DataType.ToString()) == "int")
                            {
                                s_pk_where = s_pkkey + " = " + IntegerLiteral(s_boundstr);
                            }
                            else
                            {
                                s_pk_where = s_pkkey + " = '" + s_boundstr.Replace("'", "''") + "'";
                            }
                            b_first = false;

                        }
                        else
                        {
                            if (cGenerateCommands.JTDataType(ds_object.Tables[s_table].Columns[s_pkkey].DataType.ToString()) == "int")
                            {
                                s_pk_where = s_pk_where + " and " + s_pkkey + " = " + IntegerLiteral(s_boundstr);
                            }
                            else
                            {
                                s_pk_where = s_pk_where + " and " + s_pkkey + " = '" + s_boundstr.Replace("'", "''") + "'";
                            }
                        }

                        if (pkwk.Length == 0)
                            found = true;
                    }
                }
                else
                {
                    s_pk_where = "1 = 2";
                }
            }
            else
            {
                // Single key: the same type check picks IntegerLiteral or a quoted value with
                // single quotes doubled.
                if (cGenerateCommands.JTDataType(ds_object.Tables[s_table].Columns[s_pkfields].DataType.ToString()) == "int")
                {
                    s_pk_where = s_pkfields + " = " + IntegerLiteral(s_nodecode);
                }
                else
                {
                    s_pk_where = s_pkfields + " = '" + s_nodecode.Replace("'", "''") + "'";
                }
            }

            return s_pk_where;
        }

		/// <summary>
		/// Loads the object for a node code: the main table by key or filter, then each detail
		/// table filtered by values from the first main row, then the parent codes and, for utstyr,
		/// the property type. s_nodecode may be a key value, a -&gt;-joined composite key or a text
		/// starting with ' where'. Errors are shown to the user, not returned.
		/// </summary>
		public override void GetData(string s_nodecode)
		{
			string s_return = "OK";

			try
			{
                // A code starting with where is a filter and not an id, so sobjectid is left
                // unchanged for it.
                if (!s_nodecode.StartsWith("where"))
                {
                    this.sobjectid = s_nodecode;
                }
                    
                this.ObjectTableName = this.s_isy_dstablename;

                if (this.s_isy_dstablename != null && this.s_isy_dstablename.Length > 0)
                {
                    string s_pk_where = GetPKWhere(this.s_isy_dstablename, s_nodecode, this.s_isypkfield);

                    string s_sqlwhere = " where " + s_pk_where;
                    string sql_stmt = "";
                    string s_sqlstmt = "";

                    // A missing main definition leaves the statement text empty, so only the
                    // default select below can be used.
                    if (this.ht_tables.ContainsKey(this.s_isy_dstablename))
                    {
                        s_sqlstmt = ((ISYTableDef)this.ht_tables[this.s_isy_dstablename]).s_sql;
                    }

                    // Code objects drop the key filter and load either with a select_kommando that
                    // starts with where or with no filter at all. With a TOOL calling node,
                    // select_kommando is instead a full statement into which ParseSelectStmt puts
                    // the node code.
                    if (b_codeobject || this.callingnode != null && this.callingnode.CalledFromObject == "TOOL")
                    {
                        s_sqlwhere = "";
                        if (this.ht_tables.ContainsKey(this.s_isy_dstablename))
                        {
                            if (s_sqlstmt.ToLower().StartsWith("where"))
                            {
                                s_sqlwhere = " " + s_sqlstmt;
                            }
                            if (this.callingnode != null && this.callingnode.CalledFromObject == "TOOL")
                            {
                                sql_stmt = s_sqlstmt;
                                sql_stmt = cJTGetDataLists.ParseSelectStmt(null, s_nodecode, sql_stmt, "");
                            }
                        }
                    }
                    // A select_kommando starting with override is used as given after its first
                    // eight characters are removed, and it takes precedence over the TOOL
                    // statement.
                    if (s_sqlstmt.StartsWith("override"))
                    {
                        sql_stmt = s_sqlstmt.Substring(8);
                    }

                    // A code beginning with ' where' (leading space) replaces the computed filter
                    // entirely.
                    if (s_nodecode.StartsWith(" where"))
                    {
                        s_sqlwhere = s_nodecode;
                    }

                    // Default statement: field list, main table, filter and order text, for
                    // example select a, b from t where a = 5 followed by the order.
                    if (sql_stmt.Length == 0)
                    {
                        sql_stmt = "select " + s_isyfieldlist + " from " + s_isytablename +
                        s_sqlwhere + " " + this.s_isy_mainorderby;
                    }

                    // The result is loaded into ds_object under the main table name.
                    s_return = this.activeconn.GetDataSet(ref ds_object, s_isy_dstablename, sql_stmt);
                    if (s_return != "OK")
                        throw new cDBException(s_return);

                    //Finn datarow av dataset for forelderkoding...
                    if (ds_object.Tables[s_isy_dstablename].Rows.Count > 0)
                    {
                        DataRow dr_parent = ds_object.Tables[s_isy_dstablename].Rows[0];

                        if (ht_parentcodes == null)
                        {
                            this.ht_parentcodes = new ParentCodes();
                        }
                        else
                        {
                            ht_parentcodes.Clear();
                        }

                        // ht_parentcodes is created or emptied, then refilled from the first main
                        // row.
                        cCommonSQL.SetParentCodes(dr_parent,
                            null,
                        ref this.ht_parentcodes);

                        if (this.ht_tables != null && this.ht_tables.Count > 0)
                        {
                            foreach (object o_keys in this.ht_tables.Keys)
                            {
                                if (o_keys.ToString() != s_isy_dstablename && ds_object.Tables[o_keys.ToString()] != null)
                                {
                                    string s_frashow = "";
                                    string s_datatableselect = "";
                                    ArrayList rel_felter = ((ISYTableDef)ht_tables[o_keys]).al_rel_felter;

                                    // Each from->to pair whose source exists in the main row adds
                                    // to = value, unquoted when the detail column is int.
                                    // objectid->parent_id with objectid 12 gives parent_id = 12,
                                    // and several pairs are joined with and.
                                    if (rel_felter != null && rel_felter.Count > 0)
                                    {
                                        for (int i = 0; i < rel_felter.Count; i++)
                                        {
                                            string s_fromfield = rel_felter[i].ToString();
                                            string s_tofield = s_fromfield;

                                            if (s_fromfield.Contains("->"))
                                            {
                                                s_fromfield = s_fromfield.Substring(0, s_fromfield.IndexOf("->"));
                                                s_tofield = s_tofield.Substring(s_tofield.IndexOf("->") + 2);
                                            }

                                            if (dr_parent.Table.Columns.Contains(s_fromfield))
                                            {
                                                if (s_frashow.Length > 0)
                                                {
                                                    s_frashow = s_frashow + " and ";
                                                }
                                                if (ds_object.Tables[o_keys.ToString()].Columns[s_tofield] != null
                                                    &&
                                                    cGenerateCommands.JTDataType(ds_object.Tables[o_keys.ToString()].Columns[s_tofield].DataType.ToString()) == "int")
                                                {
                                                    s_frashow = s_frashow + s_tofield + " = " + dr_parent[s_fromfield].ToString();
                                                }
                                                else
                                                {
                                                    s_frashow = s_frashow + s_tofield + " = '" + dr_parent[s_fromfield].ToString().Replace("'", "''") + "'";
                                                }

                                            }
                                        }
                                    }

                                    else
                                    {
                                        // Without rel_felter the main key condition is reused, so
                                        // the detail table must have the same key columns.
                                        s_frashow = s_pk_where;
                                    }

                                    // Code objects load every detail row, overriding any filter
                                    // built above.
                                    if (b_codeobject)
                                    {
                                        s_frashow = " 1 = 1 ";
                                    }

                                    // A non-code select_kommando is treated as a template: filled
                                    // from the main row, passed through ReplaceSQLText with the
                                    // node code and category, then given the filter in place of
                                    // {where}. Otherwise a plain select * with the filter is used.
                                    if (!b_codeobject && ((ISYTableDef)this.ht_tables[o_keys]).s_sql.Length > 0)
                                    {
                                        s_datatableselect = ((ISYTableDef)this.ht_tables[o_keys]).s_sql;
                                        s_datatableselect = cJTGetDataLists.ParseSelectStmt(dr_parent, null, s_datatableselect, "");
                                        s_datatableselect = cJTGetDataLists.ReplaceSQLText(this.activeconn, s_datatableselect, s_nodecode, null, this.ObjectCategory, null);
                                        s_datatableselect = s_datatableselect.Replace("{where}", s_frashow);
                                    }
                                    else
                                    {
                                        s_datatableselect =
                                            "select * from " + ((ISYTableDef)ht_tables[o_keys]).s_table_dbname +
                                            " where " + s_frashow;
                                    }
                                    // The definition's order text is added only when the statement
                                    // has no ' order by ' of its own.
                                    if (!s_datatableselect.Contains(" order by "))
                                    {
                                        s_datatableselect = s_datatableselect +
                                        " " + ((ISYTableDef)ht_tables[o_keys]).s_orderby;
                                    }

                                    // Each detail result is loaded into ds_object under the
                                    // definition key, which is also the dataset table name.
                                    s_return = this.activeconn.GetDataSet(ref ds_object, o_keys.ToString(), s_datatableselect);
                                    if (s_return != "OK")
                                        throw new cDBException(s_return);

                                }
                            }
                        }

                        // For the utstyr table, the property type is taken from utstyr_k of the
                        // first main row.
                        if (this.s_isytablename == "utstyr")
                        {
                            if (dr_parent.Table.Columns.Contains("utstyr_k"))
                            {
                                this.sobjproptype = dr_parent["utstyr_k"].ToString();
                            }
                        }
                    }
                }
			}
			catch(cDBException dbex)
			{
				cUserMessage.ShowMessage(dbex.JTMessage);
			}
			catch(Exception ex)
			{
				cUserMessage.ExceptionHandling(ex);
			}
			finally
			{
				//do nothing
			}
		}

		/// <summary>
		/// Searches one category with a query list. The definition is looked up first as the
		/// category plus SOK, then as the category alone, and s_foundcat reports which was used.
		/// Database errors come back as the returned message; other exceptions propagate to the
		/// caller.
		/// </summary>
		public static string AdvancedSearch(JTDBConn.cDBConn conn, ref DataSet ds, ArrayList qry_list, 
            string s_cat, out string s_foundcat)
		{
			string s_return="OK";
			s_foundcat = s_cat;
			try
			{
				string sql_stmt;
				DataSet dsobj = new DataSet();

				// Only the main definition (hovedtabell J) of the category is wanted; the category
				// text is upper-cased and has its quotes doubled.
				sql_stmt = "select * from objektklassedefinisjon where upper(kategori) = '" + s_cat.ToUpper().Replace("'", "''") + "SOK' and hovedtabell = 'J'";
				s_return=conn.GetDataSet(ref dsobj, "objektklassedefinisjon", sql_stmt);
				if (s_return != "OK")
					throw new JTDBConn.cDBException(s_return);

				if (dsobj.Tables["objektklassedefinisjon"].Rows.Count == 0)
				{
					sql_stmt = "select * from objektklassedefinisjon where upper(kategori) = '" + s_cat.ToUpper().Replace("'", "''") + "' and hovedtabell = 'J'";
					s_return=conn.GetDataSet(ref dsobj, "objektklassedefinisjon", sql_stmt);
					if (s_return != "OK")
						throw new JTDBConn.cDBException(s_return);
				}
				else
				{
					s_foundcat = s_cat + "SOK";
				}

				if (dsobj.Tables["objektklassedefinisjon"].Rows.Count > 0)
				{
					string s_table = dsobj.Tables["objektklassedefinisjon"].Rows[0]["db_tabellnavn"].ToString().ToLower();
					string s_dsname = dsobj.Tables["objektklassedefinisjon"].Rows[0]["ds_tabellnavn"].ToString().ToLower();
					string s_custsql = dsobj.Tables["objektklassedefinisjon"].Rows[0]["select_kommando"].ToString();

					// Columns are read from isyfdvtabcolumns into dsobj under the table's own
					// name, beside the definition table.
					s_return = conn.GetDataSet(ref dsobj, s_table, 
						"select * from isyfdvtabcolumns where table_name = '" + s_table.ToUpper() + 
						"' order by column_id");
					if (s_return != "OK")
						throw new JTDBConn.cDBException(s_return);

					if (dsobj.Tables[s_table] != null)
					{
						string s_fields = "";
						Hashtable ht_columns = new Hashtable();

						// Konvertering av tabelldata til DataSet:

						foreach(DataRow dr in dsobj.Tables[s_table].Rows)
						{
							// Non-LOB columns form both the select list and the name-to-type map
							// that BuildAdvancedSearchWhere uses.
							if (!dr["data_type"].ToString().EndsWith("LOB"))
							{
								ht_columns.Add(dr["column_name"].ToString().ToLower(), dr["data_type"].ToString());

								s_fields = s_fields + ", " + dr["column_name"].ToString().ToLower();
							}
						}
						
						if (s_fields.Length > 0)
						{
							s_fields = s_fields.Substring(2);

							string s_sqlwhere = "";
							s_sqlwhere = cObject.BuildAdvancedSearchWhere(qry_list, s_cat.ToUpper(), s_cat.ToUpper(), ht_columns);

                            // When the query list gives no condition, nothing is queried and ds is
                            // left as it was.
                            if (s_sqlwhere.Length > 0)
                            {
                                string newselect = "select " + s_fields + " from " + s_table;
                                if (s_custsql.StartsWith("where"))
                                {
                                    newselect = newselect + " " + s_custsql;
                                }
                                // Three literal columns are inserted before from: the category as
                                // searchtype and searchkategori, and a null searchdato. For
                                // example: select a, b, 'PRO' as searchtype, null as searchdato,
                                // 'PRO' as searchkategori from t. AddWhereAnd then combines this
                                // with the search condition.
                                sql_stmt = cFunctions.AddWhereAnd(
									newselect.Replace("from " + s_table, ", '" + s_cat.Replace("'", "''") + "' as searchtype, null as searchdato, '" + s_cat.Replace("'", "''") + "' as searchkategori from " + s_table), s_sqlwhere);
                                               
                                s_return = conn.GetDataSet(ref ds, s_dsname, sql_stmt);
                                if (s_return != "OK")
                                    throw new JTDBConn.cDBException(s_return);
                            }
                        }
					}
				}
			}
			catch(JTDBConn.cDBException dbex)
			{
				s_return = dbex.JTMessage;
			}
				
			return s_return;
		}

		/// <summary>
		/// Works like AdvancedSearch for one search text and the query's category, but looks up the
		/// category first and the SOK variant second. An empty text returns OK without querying. A
		/// database error is shown to the user, and its message text is then the returned value.
		/// </summary>
		public static string SimpleSearch(JTDBConn.cDBConn conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
		{
			string s_return = "OK";
			try
			{
				if (s_value.Length > 0)
				{
					DataSet dsobj = new DataSet();
					string sql_stmt = "select * from objektklassedefinisjon where upper(kategori) = '" + 
						usr_qry.ObjectCategory.ToUpper().Replace("'", "''") + "' and hovedtabell = 'J'";
					s_return=conn.GetDataSet(ref dsobj, "objektklassedefinisjon", sql_stmt);
					if (s_return != "OK")
						throw new JTDBConn.cDBException(s_return);

					if (dsobj.Tables["objektklassedefinisjon"].Rows.Count == 0)
					{
						sql_stmt = "select * from objektklassedefinisjon where upper(kategori) = '" +
							usr_qry.ObjectCategory.ToUpper().Replace("'", "''") + "SOK' and hovedtabell = 'J'";
						s_return=conn.GetDataSet(ref dsobj, "objektklassedefinisjon", sql_stmt);
						if (s_return != "OK")
							throw new JTDBConn.cDBException(s_return);
					}

					if (dsobj.Tables["objektklassedefinisjon"].Rows.Count >0)
					{
						string s_table = dsobj.Tables["objektklassedefinisjon"].Rows[0]["db_tabellnavn"].ToString().ToLower();
						string s_dsname = dsobj.Tables["objektklassedefinisjon"].Rows[0]["ds_tabellnavn"].ToString().ToLower();
						string s_custsql = dsobj.Tables["objektklassedefinisjon"].Rows[0]["select_kommando"].ToString();

						s_return = conn.GetDataSet(ref dsobj, s_table, 
							"select * from isyfdvtabcolumns where table_name = '" + s_table.ToUpper() + 
							"' order by column_id");
						if (s_return != "OK")
							throw new JTDBConn.cDBException(s_return);

						string s_fields = "";

						if (dsobj.Tables[s_table] != null)
						{
							// Konvertering av tabelldata til DataSet:

							foreach(DataRow dr in dsobj.Tables[s_table].Rows)
							{
								if (!dr["data_type"].ToString().EndsWith("LOB"))
								{
									s_fields = s_fields + ", " + dr["column_name"].ToString().ToLower();
								}
							}
						
							if (s_fields.Length > 0)
							{
								s_fields = s_fields.Substring(2);

								string s_sqlwhere = "";
								// The where clause comes from the search text and the user query
								// for its category; when it is empty, nothing is read.
								s_sqlwhere = cObject.BuildSimpleSearchWhere(s_value, usr_qry, usr_qry.ObjectCategory);

                                if (s_sqlwhere.Length > 0)
                                {
                                    string newselect = "select " + s_fields + " from " + s_table;
                                    if (s_custsql.StartsWith("where"))
                                    {
                                        newselect = newselect + " " + s_custsql;
                                    }
                                    // The same literal columns as in AdvancedSearch are added,
                                    // named from the query's category.
                                    sql_stmt = cFunctions.AddWhereAnd(
										newselect.Replace("from " + s_table, ", '" + usr_qry.ObjectCategory.Replace("'", "''") + "' as searchtype, null as searchdato, '" + usr_qry.ObjectCategory.Replace("'", "''") + "' as searchkategori from " + s_table), s_sqlwhere);
                                               
                                    s_return = conn.GetDataSet(ref ds, s_dsname, sql_stmt);
                                    if (s_return != "OK")
                                        throw new JTDBConn.cDBException(s_return);
                                }
                            }
						}
					}
				}
			}
			catch(JTDBConn.cDBException dbex)
			{
				JTUserMessage.cUserMessage.ShowMessage(dbex.JTMessage);
			}

			return s_return;
		}

        /// <summary>
        /// Same as the three-argument constructor with no calling node.
        /// </summary>
        public cISYObject(cDBConn conn, string s_cat_in):this(conn, s_cat_in, null)
        {
            //do nothing
        }

        /// <summary>
        /// Reads every objektklassedefinisjon row of the category, ordered by sortering, into
        /// ht_tables, then shapes the dataset. For an ISYKODE_ category the prefix is dropped and
        /// only kode J rows are read. Otherwise main rows and detail rows (detail J or B) are read,
        /// and finding no usable definition marks the object invalid instead of building a dataset.
        /// </summary>
        public cISYObject(cDBConn conn, string s_cat_in, cNodeType jtnode)
        {
			this.callingnode = jtnode;
            this.activeconn = conn;
			string s_return = "OK";
			string s_kat = s_cat_in;
			bool b_found_tabledef = false;
            string s_codewhere = " and (hovedtabell = 'J' or detail in ('J','B')) ";
			if (s_kat.StartsWith("ISYKODE_"))
			{
				s_kat = s_kat.Substring(8);
				s_codewhere = " and kode = 'J' ";
                this.b_codeobject = true;
				b_found_tabledef = true;
            }

            try
            {
                //finne tabelldefinisjon for denne kategorien...
                string sqltekst = "select ds_tabellnavn, db_tabellnavn, pk_felt, " +
                    "hovedtabell, rel_felter, dsp_felter, select_kommando, def_verdier, " +
					"navn_felter, orderbyfields from objektklassedefinisjon " +
                    "where upper(kategori) = '" + s_kat.ToUpper().Replace("'", "''") + "' " +
					s_codewhere + 
					" order by sortering";

                DataSet dsobj = new DataSet();
                s_return = activeconn.GetDataSet(ref dsobj, "objektklassedefinisjon", sqltekst);
                if (s_return != "OK")
                    throw new cDBException(s_return);

				// ht_tables is created only after a successful query, so a failed query leaves it
				// null.
				this.ht_tables = new Hashtable();

                if (dsobj.Tables[0].Rows.Count > 0)
                {
					foreach(DataRow dr in dsobj.Tables[0].Rows)
					{
						// Rows arrive ordered by sortering, so the first row for each
						// ds_tabellnavn wins and later duplicates are skipped.
						if (!this.ht_tables.ContainsKey(dr["ds_tabellnavn"].ToString().ToLower()))
						{
							if (dr["db_tabellnavn"].ToString().Length > 0)
							{
								ISYTableDef tabdef = new ISYTableDef();
								tabdef.s_category = s_cat_in;
								tabdef.s_tablename = dr["ds_tabellnavn"].ToString().ToLower();
								tabdef.s_table_dbname = dr["db_tabellnavn"].ToString().ToLower();
								tabdef.s_sql = dr["select_kommando"].ToString();
								tabdef.s_caption = dr["navn_felter"].ToString();
								tabdef.s_pkfields = dr["pk_felt"].ToString().ToLower();
								tabdef.s_orderby = dr["orderbyfields"].ToString().ToLower();

								ArrayList ald = new ArrayList();
								DecodeCommaSeparatedValues(ref ald, dr["pk_felt"].ToString().ToLower());
								tabdef.al_pk_felt = ald;
								ald = null;

								// Only a j (any case) marks the main table; any other value,
								// including empty, makes the table a detail table.
								tabdef.b_hovedtabell = (dr["hovedtabell"].ToString().ToLower() == "j");

								ArrayList dsp = new ArrayList();
								DecodeCommaSeparatedValues(ref dsp, dr["rel_felter"].ToString().ToLower());
								tabdef.al_rel_felter = dsp;
								dsp = null;
								
								ArrayList dsp2 = new ArrayList();
								DecodeCommaSeparatedValues(ref dsp2, dr["dsp_felter"].ToString().ToLower());

                                List<string> l_list = new List<string>();
                                for (int i = 0; i < dsp2.Count; i++)
                                {
                                    // A leading n_, v_ or d_ is stripped here and the rest
                                    // trimmed; CreateDataSet reads the stripped names.
                                    if (dsp2[i].ToString().StartsWith("n_") || dsp2[i].ToString().StartsWith("v_") || dsp2[i].ToString().StartsWith("d_"))
                                    {
                                        l_list.Add(dsp2[i].ToString().Substring(2).Trim());
                                    }
                                    else
                                    {
                                        l_list.Add(dsp2[i].ToString().Trim());
                                    }
                                }
                                tabdef.l_dsp_felter = l_list;

                                dsp2 = null;

								ArrayList deff = new ArrayList();
								// def_verdier keeps its case, so fixed default values are written
								// as stored; SetValuesForRow lowercases only the field names.
								DecodeCommaSeparatedValues(ref deff, dr["def_verdier"].ToString());
								tabdef.al_def_verdier = deff;
								deff = null;

								this.ht_tables.Add(tabdef.s_tablename.ToLower(), tabdef);
								b_found_tabledef = true;
							}
						}
					}
				}
			}
			catch(cDBException dbex)
			{
				cUserMessage.ShowMessage(dbex.JTMessage);
			}
			catch(Exception ex)
			{
				cUserMessage.ShowMessage(ex.Message);
			}

			// For ISYKODE_ categories the flag was set before the query, so CreateDataSet runs
			// even when the query failed or found nothing.
			if (b_found_tabledef)
			{
				this.CreateDataSet();
			}
			else
			{
				this.ValidObject = false;
			}
		}


		public static string DeleteObject(cDBConn conn, cNodeType jtnode)
		{
			string s_return = "OK";
			try
			{
                //Sjekke om bruker har rettighet til å opprette kategori...
                string s_checkobjcat = jtnode.ObjectCategory;
                // Outside the ISYPark application type, the delete privilege is checked for NULL
                // instead of the node's category.
                if (JTLib.cStartData.JTAppType != "ISYPark")
                {
                    s_checkobjcat = "NULL";
                }

                if (JTLib.cStartData.CheckDeletePriv(s_checkobjcat))
                {
                    cISYObject newobj = new cISYObject(conn, jtnode.ObjectCategory);
                    newobj.GetData(jtnode.NodeCode);
                    // An object that is not found is neither asked about nor deleted, and OK is
                    // returned.
                    if (newobj.ObjectFound)
                    {
                        string s_ask = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKDELOBJANDREL"), 
                            JTLib.cStartData.JTAppMainName);
                        if (s_ask == "Yes")
                        {
                            // DeleteData only marks the rows; Save sends the deletes, detail
                            // tables first, and the commit follows only when both report OK.
                            conn.BeginTransaction();
                            s_return = newobj.DeleteData();
                            if (s_return != "OK")
                                throw new JTDBConn.cDBException(s_return);

                            s_return = newobj.Save();
                            if (s_return != "OK")
                                throw new JTDBConn.cDBException(s_return);

                            conn.Commit();
                        }
                    }
                }
                else
                {
                    throw new cDBException(cJTApplicationText.GetUserMessage("NOTPRIV"));
                }
			}
			catch(JTDBConn.cDBException dbex)
			{
				conn.Rollback();
				s_return = dbex.JTMessage;
			}

			return s_return;
		}
    }
}
