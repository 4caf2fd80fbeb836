/*
 * Builds the panel's property editors from definition rows read from the database, and adds
 * helpers that work on those editors. CreateObjectProperties picks the definition, value and
 * lookup tables from s_pancategory, s_proptype and the table name, then runs the definition query.
 * For each row it lays out a label and, unless the row is a heading, one editor in pan_properties.
 * Each editor is registered in its typed list (a_lookupedits, a_txb_tags and the others), and
 * every tek_nr goes into al_propertyindexes. Each editor carries an FDVLib.cControl in its Tag,
 * and DisableOrEnableControls later reads that through UpdateAllowed. Handlers attached during the
 * build fill lookups on entry, validate MRU fields and open a larger text editor on double-click.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList.Nodes;
using Control = System.Windows.Forms.Control;
using DevExpress.XtraLayout.Utils;
using GalbeLor;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix
{
	public partial class cDetPanel : cJTPanelControl
	{
		#region private void CreateObjectProperties(string stablename_in, string s_eq_type_in, bool b_readonly)
		/// <summary>
		/// Rebuilds the property area for one type. s_eq_type_in is the type key; in STD mode it is
		/// "type;subtype" or a task code. b_readonly locks every created editor. ClearProperties
		/// runs before any control is added. Database failures show their message and other
		/// exceptions go to the generic handler, so callers never get an exception back.
		/// </summary>
		private void CreateObjectProperties(string stablename_in, string s_eq_type_in, bool b_readonly)
		{
			try
			{
				// The index list and the field mapping are reused across calls and emptied first.
				// They then describe only the latest build, even when pan_properties is null and
				// nothing else runs.
				if (this.al_propertyindexes == null)
				{
					this.al_propertyindexes = new ArrayList();
				}
				else
				{
					this.al_propertyindexes.Clear();
				}

				if (this.ht_propertyfieldmapping == null)
				{
					this.ht_propertyfieldmapping = new Hashtable();
				}
				else
				{
					this.ht_propertyfieldmapping.Clear();
				}

				//Er det egenskaper vi skal vise?
				if (this.pan_properties != null)
				{
					// Defaults serve equipment panels: values live in t137uts_tekn, keyed by
					// objid. RESDEL and JS override the value table and key.
					string stablename = stablename_in;
					string s_eq_type = s_eq_type_in;
					string s_sub_eq_type = "";
					string s_treenode_cat_p = "utstyr";
					string s_tekn_verdi_table = "t137uts_tekn";
					string s_keyname = "objid";

					if (s_pancategory == "RESDEL")
					{
						s_tekn_verdi_table = "t234resdel_tekn";
						s_treenode_cat_p = "t45reserve_del";
						s_keyname = "resdel_k";
					}
					else if (s_pancategory == "JS")
					{
						s_tekn_verdi_table = "t270jobb_det";
						s_treenode_cat_p = "t29jobb_spesifikasjon";
						s_keyname = "objid";
					}

					// This check follows the category checks, so object_prop_def overrides the
					// value table whatever the category is.
					if (stablename == "object_prop_def")
					{
						s_tekn_verdi_table = "object_properties";
						s_treenode_cat_p = "objekter";
					}

					// STD mode reads definitions from std_taskproc_det and splits the key at its
					// first semicolon. For example, "X;Y" gives type "X" and sub-type "Y". A key
					// without a semicolon stays whole and leaves the sub-type empty.
					if (s_proptype == "STD" && s_eq_type != null && s_eq_type.Length > 0)
					{
						stablename = "std_taskproc_det";
						int i_semi = s_eq_type_in.IndexOf(";");
						if (i_semi > -1)
						{
							s_eq_type = s_eq_type_in.Substring(0, i_semi);
							s_sub_eq_type = s_eq_type_in.Substring(i_semi + 1);
						}
					}

					this.ClearProperties();

					// The Tag is set here with a blank type slot. It is replaced with s_eq_type_in
					// further down only when definition rows are found, so readers of the Tag see
					// the blank slot on an empty result.
					string[] ca_tags = new string[] { stablename, "", s_tekn_verdi_table, s_keyname };
					this.grp_properties.Tag = ca_tags;

					string s_qr = "";
					string s_qrp = "";
					string s_qrdef = "";
					// s_tablename is the value table written into every cControl tag. b_gettekn
					// false stops MRU editors from being created.
					string s_tablename = s_tekn_verdi_table;
					bool b_gettekn = true;
					DataSet erg = new DataSet();

					// With a null type no query runs, erg has no tables, and the block below
					// builds nothing.
					if (s_eq_type != null)
					{
						// Single quotes are doubled because the keys are placed inside quoted SQL
						// literals.
						string s_eq_type_sql = s_eq_type.Replace("'", "''");
						string s_sub_eq_type_sql = s_sub_eq_type.Replace("'", "''");

						// The STD queries alias their columns to the names the loop reads
						// (ledetekst_*, tek_nr, enhet, felttype). They return constant nulls for
						// laast and the list columns, so "J" never matches and only b_readonly or
						// JTReadOnly lock these fields. s_qr is built, but b_gettekn is false, so
						// it never produces an MRU editor.
						if (s_proptype == "STD")
						{
							s_qr = "select distinct t.tekn_verdi from " + s_tekn_verdi_table
								+ " t, utstyr u where t.objid = u.objid and u.objgrp_code = '"
								+ s_eq_type_sql + "'";

							b_gettekn = false;
							if (s_sub_eq_type.Length > 0)
							{
								// With a sub-type, the definitions come from every task registered
								// for that object group and group type, limited to object_task
								// 'O'.
								s_qrdef = "select taskproc_code, description_no as ledetekst_no, description_en as ledetekst_en, "
									+ "description_se as ledetekst_se, description_de as ledetekst_de, description_es as ledetekst_es, description_fr as ledetekst_fr, "
									+ "isyindex as tek_nr, unit as enhet, null as laast, 1 as sortering, null as gruppering, null as gruppetype, "
									+ "null as lov_type, null as lov_sql, null as validatetype, null as validatesql, obligatorisk, "
									+ "fieldtype as felttype, isyfieldmapping from std_taskproc_det where object_task = 'O' and taskproc_code in "
									+ "(select taskproc_code from std_taskproc where objgrp_code = '"
									+ s_eq_type_sql + "' and objgrp_type = '" + s_sub_eq_type_sql + "') " + "order by gruppering, sortering, tek_nr";
							}
							else
							{
								// Without a sub-type, the whole key is treated as one
								// taskproc_code.
								s_qrdef = "select taskproc_code, description_no as ledetekst_no, description_en as ledetekst_en, "
									+ "description_se as ledetekst_se, description_de as ledetekst_de, description_es as ledetekst_es, description_fr as ledetekst_fr, "
									+ "isyindex as tek_nr, unit as enhet, null as laast, 1 as sortering, null as gruppering, null as gruppetype, "
									+ "null as lov_type, null as lov_sql, null as validatetype, null as validatesql, obligatorisk, "
									+ "fieldtype as felttype, isyfieldmapping from std_taskproc_det where taskproc_code in "
									+ "(select taskproc_code from std_taskproc where taskproc_code = '"
									+ s_eq_type_sql + "') " + "order by gruppering, sortering, tek_nr";
							}

						}
						else if (s_treenode_cat_p == "utstyr" || s_treenode_cat_p == "t45reserve_del")
						{
							// The definition category normally equals the panel category. "U" in
							// the SEARCH variant and "RESDEL" both read category "C" definitions
							// instead.
							string s_kategori = s_pancategory;
							if (s_pancategory == "U" && s_panvariant == "SEARCH")
							{
								s_kategori = "C";
							}
							else if (s_pancategory == "RESDEL")
							{
								s_kategori = "C";
							}

							s_qrdef = "select utstyr_k, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, " +
								"tek_nr, enhet, laast, sortering, gruppering, gruppetype, lov_type, lov_sql, validatetype, validatesql, obligatorisk, felttype " +
								"from " + stablename + " where kategori = '" +
								s_kategori + "' and utstyr_k = '" + s_eq_type_sql +
								"' order by gruppering, sortering, tek_nr";
							// s_qrp keeps the placeholder p_tek_nr_p, which is replaced per row
							// for comboboxes that have no lov_sql of their own. The description
							// column follows the language suffix.
							s_qrp = "select value_code, description_" + FDVLib.cStartData.LangSuffix + " from t136tekn_type_values where utstyr_k = '" + s_eq_type_sql + "' and kategori = '" + s_kategori +
								"' and tek_nr = p_tek_nr_p order by value_code";

							// Categories C and U look up existing values through
							// t243individ.objectid. Other categories use utstyr.objid. Both read
							// t137uts_tekn whatever value table was chosen above.
							if (s_pancategory == "C" || s_pancategory == "U")
							{
								s_qr = "select distinct t.tekn_verdi from t137uts_tekn t, t243individ u "
								+ "where t.objid = u.objectid and u.utstyr_k = '" + s_eq_type_sql + "'";
							}
							else
							{
								s_qr = "select distinct t.tekn_verdi from t137uts_tekn t, utstyr u "
								+ "where t.objid = u.objid and u.utstyr_k = '" + s_eq_type_sql + "'";
							}
						}
						else
						{
							// This branch builds no s_qr, so its non-list rows become plain text
							// edits.
							s_qrdef = "select object_type, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, " +
								"tek_nr, enhet, laast, sortering, gruppering, gruppetype, lov_type, lov_sql, validatetype, validatesql, obligatorisk " +
								"from " + stablename + " where object_type = '" + s_eq_type_sql +
								"' order by gruppering, sortering, tek_nr";
						}

						// GetDataSet returns "OK" on success. Any other result raises
						// DatabaseException, which the handler at the bottom shows to the user.
						if (activeconn.GetDataSet(erg, stablename, s_qrdef) != "OK") throw new DatabaseException();
					}

					if (erg.Tables[stablename] != null && erg.Tables[stablename].Rows.Count > 0)
					{
						if (s_eq_type == null)
						{
							s_eq_type = erg.Tables[0].Rows[0]["utstyr_k"].ToString();
						}
						// y is the label width: 125 by default, 140 at UXGA, and 205 when the font
						// size is above 10. The font check comes last, so it wins.
						int x = 10;
						int y = 125;
						if (this.s_screenresolution == "UXGA")
						{
							y = 140;
						}
						if (FDVLib.cJTFonts.JTFontSize > 10)
						{
							y = 205;
						}
						// Two columns of half width are used only when the group is wider than 500
						// and the category is neither U nor C.
						int i_columns = 1;
						int i_width = this.grp_properties.Width;
						if (this.grp_properties.Width > 500 && s_pancategory != "U" && s_pancategory != "C")
						{
							i_columns = 2;
							i_width = i_width / 2;
						}
						int i_rows = erg.Tables[0].Rows.Count;
						int i_indexrow = i_rows / i_columns;
						int i_groupheight = this.grp_properties.Height;
						// This collapses back to one full-width column whenever the row count is
						// below 30 times the group height. For example, a height of 300 keeps one
						// column for fewer than 9000 rows.
						if (i_rows < i_groupheight * 30 && s_pancategory != "U" && s_pancategory != "C")
						{
							i_indexrow = i_rows;
							i_columns = 1;
							i_width = this.grp_properties.Width;
						}
						// Worked example at width 400 with one column: xpl = 10+125+5 = 140, xpw =
						// 400-50-25 = 325, xplw = 325-140-5 = 180. Editors therefore span 140 to
						// 320, and units sit at 325, 50 wide.
						int xpl = x + y + 5;
						int w = 50; int xpw = i_width - w - 25;
						int xplw = xpw - xpl - 5;
						// t is the vertical cursor of the current column. tpos counts the rows
						// already placed in that column.
						int t = 20;
						int tpos = 0;
						string[] sa_tags = new string[] { stablename, s_eq_type_in, s_tekn_verdi_table, s_keyname };
						this.grp_properties.Tag = sa_tags;

						bool b_group = false;
						int i_tabindex = 0;
						foreach (DataRow dr in erg.Tables[0].Rows)
						{
							#region Layout
							// A column takes i_indexrow+1 rows, then everything shifts right by
							// one column width and t restarts at 20. xplw stays the same because
							// the columns are equally wide.
							if (tpos > i_indexrow)
							{
								tpos = 0;
								x = x + i_width;
								xpl = xpl + i_width;
								xpw = xpw + i_width;
								t = 20;
							}

							// Search forms clear the mandatory and locked flags on the row itself,
							// so every check below sees "N".
							if (this.s_panvariant.IndexOf("SEARCH") > -1 || this.s_formmode == "Search")
							{
								dr["obligatorisk"] = "N";
								dr["laast"] = "N";
							}

							// Only STD rows that have a mapping are recorded. Hashtable.Add throws
							// on a duplicate tek_nr, which ends the build through the generic
							// handler and keeps the controls added so far.
							if (this.s_proptype == "STD" && dr["isyfieldmapping"].ToString().Length > 0)
							{
								this.ht_propertyfieldmapping.Add(dr["tek_nr"].ToString(), dr["isyfieldmapping"].ToString());
							}

							// Gruppetype "H" marks a heading row. b_group is reset at the end of
							// each row, so only that row is affected.
							if (dr["gruppetype"].ToString().Length > 0 && dr["gruppetype"].ToString() == "H")
							{
								b_group = true;
							}

							cJTLookUpEdit cob_tag = null;
							cJTTextEdit txb_tag = null;
							cJTMemoEdit memo_tag = null;
							cJTCheckEdit ceb_tag = null;
							cJTMRUEdit mru_tag = null;
							cJTLabel lbl_tag = null;
							cJTLabel lblunit_tag = null;

							// Every row gets a label at the column's left edge, with the label
							// width y and a height of 30.
							lbl_tag = new cJTLabel();
							if (b_group)
							{
								lbl_tag.Font = FDVLib.cJTFonts.JTBoldFont(FDVLib.cJTFonts.JTFontSize);
							}
							lbl_tag.Left = x;
							lbl_tag.Top = t;
							lbl_tag.Width = y;
							lbl_tag.Height = 30;

							// The unit label goes right of the editor at xpw, and only when enhet
							// is set.
							if (dr["enhet"].ToString().Length > 0)
							{
								lblunit_tag = new cJTLabel();
								lblunit_tag.Left = xpw;
								lblunit_tag.Top = t;
								lblunit_tag.Width = w;
								lblunit_tag.Height = 22;
								lblunit_tag.Text = dr["enhet"].ToString();
								this.pan_properties.Controls.Add(lblunit_tag);
							}

							if (!b_group)
							{
								// A colon is appended only to a non-empty caption. That caption is
								// also passed to the lookup edit below.
								if (dr["ledetekst_" + FDVLib.cStartData.LangSuffix].ToString().Length > 0)
								{
									lbl_tag.Text = dr["ledetekst_" + FDVLib.cStartData.LangSuffix].ToString() + ":";
								}
								#endregion

								#region LookUpEdits
								// Felttype picks the editor: COMBOBOX, TEKST2, CHECKBOX, then an
								// MRU edit when a value query exists, and otherwise a text edit.
								if (dr["felttype"].ToString() == "COMBOBOX")
								{
									string s_lov_sql = dr["lov_sql"].ToString();
									bool b_sokfagg = false;
									// STD lists come from std_taskproc_det_values for this task
									// and isyindex.
									if (s_proptype == "STD")
									{
										s_lov_sql = "select value_text, description_" + FDVLib.cStartData.LangSuffix
											+ " from std_taskproc_det_values where taskproc_code = '"
											+ dr["taskproc_code"].ToString().Replace("'", "''") + "' and isyindex = "
											+ dr["tek_nr"].ToString() + " order by value_code";
									}
									else
									{
										if (s_lov_sql.Length == 0)
										{
											// Example: with tek_nr 12, the placeholder becomes
											// "tek_nr = 12", giving this property's own value
											// list.
											s_lov_sql = s_qrp.Replace("p_tek_nr_p", dr["tek_nr"].ToString());
										}
									}

									// The control description handed to the constructor holds the
									// derived list SQL. The data object of pan_dataobject is
									// passed when one exists.
									FDVLib.cControl o_field = new FDVLib.cControl(s_tablename,
										dr["tek_nr"].ToString(), false, "COMBOBOX", dr["lov_type"].ToString(),
										s_lov_sql, dr["validatetype"].ToString(), dr["validatesql"].ToString(), dr["obligatorisk"].ToString());

									if (this.pan_dataobject != null)
									{
										cob_tag = new cJTLookUpEdit(activeconn, o_field, lbl_tag.Text, this.pan_dataobject.DSObject);
									}
									else
									{
										cob_tag = new cJTLookUpEdit(activeconn, o_field, lbl_tag.Text, null);
									}
									// Entering the field fills its list through
									// cob_tekdetfield_Enter.
									cob_tag.Enter += new EventHandler(cob_tekdetfield_Enter);
									cob_tag.Left = xpl;
									cob_tag.Top = t;
									cob_tag.Width = xplw;
									// Gruppetype "HL" gives a 52-high editor and advances 60.
									// Otherwise the editor is 22 high and advances 30.
									if (b_sokfagg || (dr["gruppetype"].ToString().Length > 0 && dr["gruppetype"].ToString() == "HL"))
									{
										cob_tag.Height = 52;
										t = t + 60;
									}
									else
									{
										cob_tag.Height = 22;
										t = t + 30;
									}
									// A locked row, b_readonly, or the global JTReadOnly flag
									// below makes the editor read-only.
									if (dr["laast"].ToString() == "J" | b_readonly)
									{
										cob_tag.Properties.ReadOnly = true;
									}
									cob_tag.Name = dr["tek_nr"].ToString();
									if (FDVLib.cStartData.JTReadOnly == true)
									{
										cob_tag.Properties.ReadOnly = true;
									}
									// The Tag stores the row's own lov_sql column, not the derived
									// query used by the constructor.
									cob_tag.Tag = new FDVLib.cControl(s_tablename,
										dr["tek_nr"].ToString(), false, dr["felttype"].ToString(), dr["lov_type"].ToString(),
										dr["lov_sql"].ToString(), dr["validatetype"].ToString(), dr["validatesql"].ToString(), dr["obligatorisk"].ToString());

									// Mandatory fields get a Cornsilk background and the Mandatory
									// flag.
									if (((FDVLib.cControl)cob_tag.Tag).MandatoryField == "J")
									{
										cob_tag.BackColor = Color.Cornsilk;
										cob_tag.Mandatory = true;
									}
									cob_tag.Properties.AllowNullInput = DefaultBoolean.True;

									this.a_lookupedits.Add(cob_tag);
									cob_tag.TabIndex = i_tabindex;
									i_tabindex = i_tabindex + 1;
									this.pan_properties.Controls.Add(cob_tag);
								}
								else if (dr["felttype"].ToString() == "TEKST2")
								{
									// TEKST2 becomes a memo 72 high that advances the cursor by
									// 80. Its tag records the type as "TEKST".
									memo_tag = new cJTMemoEdit();
									memo_tag.Left = xpl;
									memo_tag.Top = t;
									memo_tag.Width = xplw;
									memo_tag.Height = 72;
									t = t + 80;
									if (dr["laast"].ToString() == "J" | b_readonly)
									{
										memo_tag.Properties.ReadOnly = true;
									}
									memo_tag.Name = dr["tek_nr"].ToString();
									this.a_memoedits.Add(memo_tag);
									memo_tag.Tag = new FDVLib.cControl(s_tablename,
											dr["tek_nr"].ToString(), false, "TEKST", dr["lov_type"].ToString(),
											dr["lov_sql"].ToString(), dr["validatetype"].ToString(), dr["validatesql"].ToString(), dr["obligatorisk"].ToString());

									if (FDVLib.cStartData.JTReadOnly == true)
									{
										memo_tag.Properties.ReadOnly = true;
									}
									if (((FDVLib.cControl)memo_tag.Tag).MandatoryField == "J")
									{
										memo_tag.BackColor = Color.Cornsilk;
										memo_tag.Mandatory = true;
									}
									memo_tag.TabIndex = i_tabindex;
									i_tabindex = i_tabindex + 1;
									this.pan_properties.Controls.Add(memo_tag);
								}
								else if (dr["felttype"].ToString() == "CHECKBOX")
								{
									// The checkbox gets no width or caption, and it advances 30.
									ceb_tag = new cJTCheckEdit();
									ceb_tag.Left = xpl;
									ceb_tag.Top = t;
									ceb_tag.Text = "";
									t = t + 30;
									if (dr["laast"].ToString() == "J" | b_readonly)
									{
										ceb_tag.Properties.ReadOnly = true;
									}
									ceb_tag.Name = dr["tek_nr"].ToString();
									this.a_checkedits.Add(ceb_tag);
									string s_chbval = dr["validatesql"].ToString();
									string s_valtype = dr["validatetype"].ToString();
									// Without validation SQL, the checkbox falls back to validate
									// type "CHB" with "JN" as its value set.
									if (s_chbval.Length == 0)
									{
										s_chbval = "JN";
										s_valtype = "CHB";
									}

									ceb_tag.Tag = new FDVLib.cControl(s_tablename,
										dr["tek_nr"].ToString(), false, "TEKST", dr["lov_type"].ToString(),
										dr["lov_sql"].ToString(), s_valtype, s_chbval, dr["obligatorisk"].ToString());

									if (FDVLib.cStartData.JTReadOnly == true)
									{
										ceb_tag.Properties.ReadOnly = true;
									}
									ceb_tag.TabIndex = i_tabindex;
									i_tabindex = i_tabindex + 1;
									this.pan_properties.Controls.Add(ceb_tag);
								}
								#endregion MRUEdits
								#region Lookups

								else if ((s_qr).Length > 0 & b_gettekn)
								{
									// Reached only when s_qr is set and b_gettekn is true. The
									// editor offers the distinct values already stored for this
									// tek_nr, for example s_qr + " and tek_nr = 7 order by 1".
									mru_tag = new cJTMRUEdit(this.activeconn, s_qr + " and tek_nr = " + dr["tek_nr"].ToString() + " order by 1", true);
									mru_tag.Left = xpl;
									mru_tag.Top = t;
									mru_tag.Width = xplw;
									if (dr["gruppetype"].ToString().Length > 0 && dr["gruppetype"].ToString() == "HL")
									{
										mru_tag.Height = 52;
										t = t + 60;
									}
									else
									{
										mru_tag.Height = 22;
										t = t + 30;
									}
									if (dr["laast"].ToString() == "J" | b_readonly)
									{
										mru_tag.Properties.ReadOnly = true;
									}
									mru_tag.Name = dr["tek_nr"].ToString();
									this.a_mruedits.Add(mru_tag);
									mru_tag.Tag = new FDVLib.cControl(s_tablename,
										dr["tek_nr"].ToString(), false, "TEKST", dr["lov_type"].ToString(),
										dr["lov_sql"].ToString(), dr["validatetype"].ToString(), dr["validatesql"].ToString(), dr["obligatorisk"].ToString());

									if (FDVLib.cStartData.JTReadOnly == true)
									{
										mru_tag.Properties.ReadOnly = true;
									}
									if (((FDVLib.cControl)mru_tag.Tag).MandatoryField == "J")
									{
										mru_tag.BackColor = Color.Cornsilk;
										mru_tag.Mandatory = true;
									}
									mru_tag.TabIndex = i_tabindex;
									i_tabindex = i_tabindex + 1;
									// Validation failure cancels leaving the field.
									mru_tag.Validating += new System.ComponentModel.CancelEventHandler(this.mru_detfield_Validating);
									this.pan_properties.Controls.Add(mru_tag);
								}
								#endregion
								else
								{
									// The fallback editor for every other row, including all STD
									// rows that are not lists.
									txb_tag = new cJTTextEdit();
									txb_tag.Left = xpl;
									txb_tag.Top = t;
									txb_tag.Width = xplw;
									if (dr["gruppetype"].ToString().Length > 0 && dr["gruppetype"].ToString() == "HL")
									{
										txb_tag.Height = 52;
										t = t + 60;
									}
									else
									{
										txb_tag.Height = 22;
										t = t + 30;
									}
									if (dr["laast"].ToString() == "J" | b_readonly)
									{
										txb_tag.Properties.ReadOnly = true;
									}
									txb_tag.Name = dr["tek_nr"].ToString();
									this.a_txb_tags.Add(txb_tag);
									txb_tag.Tag = new FDVLib.cControl(s_tablename,
										dr["tek_nr"].ToString(), false, "TEKST", dr["lov_type"].ToString(),
										dr["lov_sql"].ToString(), dr["validatetype"].ToString(), dr["validatesql"].ToString(), dr["obligatorisk"].ToString());

									if (FDVLib.cStartData.JTReadOnly == true)
									{
										txb_tag.Properties.ReadOnly = true;
									}

									if (((FDVLib.cControl)txb_tag.Tag).MandatoryField == "J")
									{
										txb_tag.BackColor = Color.Cornsilk;
										txb_tag.Mandatory = true;
									}
									txb_tag.TabIndex = i_tabindex;
									i_tabindex = i_tabindex + 1;
									// A text edit validates on leave and opens the larger editor
									// on double-click.
									txb_tag.Validating += new System.ComponentModel.CancelEventHandler(this.txb_detfield_Validating);
									txb_tag.DoubleClick += new EventHandler(this.txb_propfield_DoubleClick);
									this.pan_properties.Controls.Add(txb_tag);
								}
							}
							else
							{
								// A heading row gets no editor. Its bold label spans the label and
								// editor area and takes the caption without a colon.
								t = t + 30;
								lbl_tag.Width = y + xplw;
								lbl_tag.Text = dr["ledetekst_" + FDVLib.cStartData.LangSuffix].ToString();
							}
							// Every row, headings included, adds its tek_nr in query order.
							this.al_propertyindexes.Add(dr["tek_nr"].ToString());

							this.pan_properties.Controls.Add(lbl_tag);
							lbl_tag = null;
							cob_tag = null;
							txb_tag = null;
							lblunit_tag = null;
							// Resetting b_group here keeps bold styling limited to the heading row
							// itself.
							b_group = false;

							tpos++; //index

						}
						// The height follows the cursor of the column filled last, plus 30.
						this.pan_properties.Height = t + 30;

					}
				}
			}

			catch (DatabaseException o_dbe)
			{
				// Shows the message carried by a failed definition query.
				cUserMessage.ShowMessage(o_dbe.DatabaseMessage);
			}
			catch (Exception o_ex)
			{
				// Any other failure, such as a duplicate mapping key, goes to the common handler.
				cUserMessage.ExceptionHandling(o_ex);
			}
		}
		#endregion

		#region private void txb_propfield_DoubleClick(object sender, EventArgs e)
		/// <summary>
		/// Opens the text in a larger editor, starting from an empty string when EditValue is null.
		/// The field's read-only flag and MaxLength are passed along. The value is written back
		/// only on OK with changed text, and the dialog is disposed either way.
		/// </summary>
		private void txb_propfield_DoubleClick(object sender, EventArgs e)
		{
			cJTTextEdit o_field = (cJTTextEdit)sender;

			string myComment = o_field.EditValue != null ? o_field.EditValue.ToString() : "";
			cJTMemoEditEditor f = new cJTMemoEditEditor(myComment, myComment, o_field.Properties.ReadOnly, o_field.Properties.MaxLength);
			if (f.ShowDialog() == DialogResult.OK && f.NewValue != myComment)
			{
				o_field.EditValue = f.NewValue;
			}
			f.Dispose();
			f = null;
		}
		#endregion

		#region private void mru_detfield_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		/// <summary>
		/// Any result other than "OK" from Validate cancels the event, so focus stays in the field.
		/// </summary>
		private void mru_detfield_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			cJTMRUEdit o_mru = (cJTMRUEdit)sender;
			if (o_mru.Validate() != "OK")
			{
				e.Cancel = true;
			}
		}
		#endregion

		#region private void cob_tekdetfield_Enter(object sender, System.EventArgs e)
		/// <summary>
		/// Fills the lookup's list when the field is entered, with the control passed by reference.
		/// Any exception is ignored, so a failing fill leaves the field as it was.
		/// </summary>
		private void cob_tekdetfield_Enter(object sender, System.EventArgs e)
		{
			try
			{
				cJTLookUpEdit o_field = (cJTLookUpEdit)sender;
				FillLookUpEdit(ref o_field);
			}
			catch
			{

			}
		}
		#endregion

		#region public string PropertyFieldMapping(string s_teknr)
		/// <summary>
		/// Returns the isyfieldmapping recorded for a tek_nr in the last STD build. Unknown keys,
		/// non-STD panels and a missing table all give "".
		/// </summary>
		public string PropertyFieldMapping(string s_teknr)
		{
			if (this.ht_propertyfieldmapping != null && this.ht_propertyfieldmapping.ContainsKey(s_teknr))
			{
				return this.ht_propertyfieldmapping[s_teknr].ToString();
			}
			return "";
		}
		#endregion

		#region public void SetBackColor(Color value)
		public void SetBackColor(Color value)
		{
			//Jeg setter backcolor utover kontrollen
			//for å unngå at den settes til gray.
			this.BackColor = value;
			// Only direct children of the panel and of ctl_main are recoloured. The property group
			// and panel are set explicitly below.
			foreach (Control o in this.Controls)
			{
				o.BackColor = value;
			}

			this.ctl_main.BackColor = value;
			foreach (Control o in this.ctl_main.Controls)
			{
				o.BackColor = value;
			}

			if (grp_properties != null)
			{
				this.grp_properties.BackColor = value;
			}
			if (this.pan_properties != null)
			{
				this.pan_properties.BackColor = value;
			}
		}
		#endregion

		#region public void DisableOrEnableControls(string s_mode)
		/// <summary>
		/// Supports two modes; any other value changes nothing.
		/// </summary>
		public void DisableOrEnableControls(string s_mode)
		{
			bool b_disp = true;
			// "Get" makes read-only only those controls whose tag fails UpdateAllowed. Controls
			// that pass are left as they are, not re-enabled.
			if (s_mode == "Get")
			{
				b_disp = false;
				for (int i = 0; i < this.a_txb_tags.Count; i++)
				{
					if (!this.UpdateAllowed((FDVLib.cControl)((cJTTextEdit)this.a_txb_tags[i]).Tag))
					{
						((cJTTextEdit)this.a_txb_tags[i]).Properties.ReadOnly = !b_disp;
					}
				}
				for (int i = 0; i < this.a_dateedits.Count; i++)
				{
					if (!this.UpdateAllowed((FDVLib.cControl)((Control)this.a_dateedits[i]).Tag))
					{
						// A DateTimePicker has no read-only state, so it is disabled instead. A
						// cJTDateEdit is set read-only.
						if (this.a_dateedits[i] is System.Windows.Forms.DateTimePicker)
						{
							((System.Windows.Forms.DateTimePicker)this.a_dateedits[i]).Enabled = b_disp;
						}
						else if (this.a_dateedits[i] is cJTDateEdit)
						{
							((cJTDateEdit)this.a_dateedits[i]).ReadOnly = !b_disp;
						}
					}
				}
				for (int i = 0; i < this.a_checkedits.Count; i++)
				{
					if (!this.UpdateAllowed((FDVLib.cControl)((cJTCheckEdit)this.a_checkedits[i]).Tag))
					{
						((cJTCheckEdit)this.a_checkedits[i]).Properties.ReadOnly = !b_disp;
					}
				}
				for (int i = 0; i < this.a_mruedits.Count; i++)
				{
					if (!this.UpdateAllowed((FDVLib.cControl)((cJTMRUEdit)this.a_mruedits[i]).Tag))
					{
						((cJTMRUEdit)this.a_mruedits[i]).Properties.ReadOnly = !b_disp;
					}
				}
				for (int i = 0; i < this.a_lookupedits.Count; i++)
				{
					if (!this.UpdateAllowed((FDVLib.cControl)((cJTLookUpEdit)this.a_lookupedits[i]).Tag))
					{
						((cJTLookUpEdit)this.a_lookupedits[i]).Properties.ReadOnly = !b_disp;
					}
				}
				for (int i = 0; i < this.a_checkedcomboboxes.Count; i++)
				{
					if (!this.UpdateAllowed((FDVLib.cControl)((cJTCheckedComboBoxEdit)this.a_checkedcomboboxes[i]).Tag))
					{
						((cJTCheckedComboBoxEdit)this.a_checkedcomboboxes[i]).Properties.ReadOnly = !b_disp;
					}
				}
				for (int i = 0; i < this.a_specialcomboboxes.Count; i++)
				{
					if (!this.UpdateAllowed((FDVLib.cControl)((PopupContainerEdit)this.a_specialcomboboxes[i]).Tag))
					{
						((PopupContainerEdit)this.a_specialcomboboxes[i]).Properties.ReadOnly = !b_disp;
					}
				}
				for (int i = 0; i < this.a_buttonedits.Count; i++)
				{
					if (!this.UpdateAllowed((FDVLib.cControl)((cJTButtonEdit)this.a_buttonedits[i]).Tag))
					{
						((cJTButtonEdit)this.a_buttonedits[i]).Properties.ReadOnly = !b_disp;
					}
				}
				for (int i = 0; i < this.a_memoedits.Count; i++)
				{
					if (!this.UpdateAllowed((FDVLib.cControl)((cJTMemoEdit)this.a_memoedits[i]).Tag))
					{
						((cJTMemoEdit)this.a_memoedits[i]).Properties.ReadOnly = !b_disp;
					}
				}
				// Returning here keeps the unconditional read-only pass below from running in
				// "Get" mode.
				return;
			}

			// "ReadOnly" locks every registered editor regardless of its tag.
			if (s_mode == "ReadOnly")
			{
				b_disp = false;
				for (int i = 0; i < this.a_txb_tags.Count; i++)
				{
					((cJTTextEdit)this.a_txb_tags[i]).Properties.ReadOnly = !b_disp;
				}
				for (int i = 0; i < this.a_dateedits.Count; i++)
				{
					if (this.a_dateedits[i] is System.Windows.Forms.DateTimePicker)
					{
						((System.Windows.Forms.DateTimePicker)this.a_dateedits[i]).Enabled = b_disp;
					}
					else if (this.a_dateedits[i] is cJTDateEdit)
					{
						((cJTDateEdit)this.a_dateedits[i]).ReadOnly = !b_disp;
					}
				}
				// Check edits are disabled through Enabled in this mode, rather than set
				// read-only.
				for (int i = 0; i < this.a_checkedits.Count; i++)
				{
					((CheckEdit)this.a_checkedits[i]).Enabled = b_disp;
				}
				for (int i = 0; i < this.a_mruedits.Count; i++)
				{
					((cJTMRUEdit)this.a_mruedits[i]).Properties.ReadOnly = !b_disp;
				}
				for (int i = 0; i < this.a_lookupedits.Count; i++)
				{
					((cJTLookUpEdit)this.a_lookupedits[i]).Properties.ReadOnly = !b_disp;
				}
				for (int i = 0; i < this.a_checkedcomboboxes.Count; i++)
				{
					((cJTCheckedComboBoxEdit)this.a_checkedcomboboxes[i]).Properties.ReadOnly = !b_disp;
				}
				for (int i = 0; i < this.a_specialcomboboxes.Count; i++)
				{
					((cJTPopupContainerEdit)this.a_specialcomboboxes[i]).Properties.ReadOnly = !b_disp;
				}
				for (int i = 0; i < this.a_buttonedits.Count; i++)
				{
					((cJTButtonEdit)this.a_buttonedits[i]).Properties.ReadOnly = !b_disp;
				}
				for (int i = 0; i < this.a_memoedits.Count; i++)
				{
					((cJTMemoEdit)this.a_memoedits[i]).Properties.ReadOnly = !b_disp;
				}
			}
		}
		#endregion

	}
}
