/*
 * Builds, fills and saves a panel's technical property editors, one row per property number
 * (tek_nr). CreateObjectProperties, called directly or through CreateStdProperties, queries a
 * definition table and empties the panel with ClearProperties. It then lays out a label, an editor
 * and an optional unit label per row, and records each editor in a_lookupedits or a_txb_tags with
 * a cControl tag naming the value table and tek_nr. UpdateProperties walks the editor lists
 * against a property DataTable: it either copies stored tekn_verdi values into the editors or
 * writes changed editor values back and reports whether anything changed. Both sides pair value
 * tables with keys the same way: t234resdel_tekn rows are keyed by resdel_k, t137uts_tekn and
 * t270jobb_det rows by objid.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraEditors.Mask;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors;

using JTLib;
using JTCharts;
using QuadaNix;

namespace SeldaNex
{
	public partial class cDetPanel: cJTPanelControl 
	{
		/// <summary>
		/// Synchronises the panel's editors with dtprop in the direction chosen by s_updatetype:
		/// "Save" copies editor values into the table, and any other value loads the table into the
		/// editors. Returns true only when a Save altered at least one tekn_verdi. When dtprop is
		/// null, has no rows, or grp_properties holds no controls, nothing happens and false comes
		/// back, so an empty table never gets property rows added here.
		/// </summary>
		public bool UpdateProperties(DataTable dtprop, string s_updatetype)
		{
			bool b_changed =  false;
            cControl control;
            DataRow[] rowarray;
            DataRow newrow;
            BaseEdit edit;
            string s_idfield;

            if (dtprop != null)
            {
                if (dtprop.Rows.Count > 0)
                {

                    if (this.grp_properties.Controls.Count > 0)
                    {
                        // The five loops below run the same steps over a_lookupedits, a_txb_tags,
                        // a_checkedits, a_memoedits and a_mruedits; only the editor cast and the
                        // memo length cap differ. Each editor's Tag must hold a cControl or the
                        // cast throws.
                        for (int i = 0; i < a_lookupedits.Count; i++)
                        {
                            control = (cControl)((Control)a_lookupedits[i]).Tag;
                            // Key column for a newly added row: resdel_k for t234resdel_tekn,
                            // objid otherwise, matching the key name CreateObjectProperties picks
                            // for the same value table.
                            s_idfield = "objid";
                            if (control.FieldTable == "t234resdel_tekn")
                            {
                                s_idfield = "resdel_k";
                            }
                            // Editors whose tag names any other table are skipped in both
                            // directions.
                            if (control.FieldTable == "t137uts_tekn" || control.FieldTable == "t234resdel_tekn" || control.FieldTable == "t270jobb_det")
                            {
                                // FieldName is appended unquoted after "tek_nr = ", so a tag with
                                // FieldName "12" selects with the expression tek_nr = 12.
                                rowarray = dtprop.Select("tek_nr = " + control.FieldName);
                                // A property with no row yet gets one holding its tek_nr and the
                                // panel's object key s_panobjid, in load mode as well as in save
                                // mode. The select is then rerun so rowarray[0] is that new row.
                                if (rowarray.Length == 0)
                                {
                                    newrow = dtprop.NewRow();
                                    newrow["tek_nr"] = control.FieldName;
                                    newrow[s_idfield] = s_panobjid;
                                    dtprop.Rows.Add(newrow);
                                    rowarray = dtprop.Select("tek_nr = " + control.FieldName);
                                }
                                if (rowarray.Length > 0)
                                {
                                    // Entries of a_lookupedits are cast to LookUpEdit, so each
                                    // must be one or the cast throws.
                                    edit = (LookUpEdit)a_lookupedits[i];
                                    // Save path. Values are compared as strings, so an editor
                                    // holding the number 5 and a stored "5" count as equal and the
                                    // row is left untouched. Only a real difference sets
                                    // tekn_verdi, ends the row edit and marks b_changed.
                                    if (s_updatetype == "Save")
                                    {
                                        if (edit.EditValue != null)
                                        {
                                            if (edit.EditValue.ToString() != rowarray[0]["tekn_verdi"].ToString())
                                            {
                                                rowarray[0]["tekn_verdi"] = edit.EditValue;
                                                rowarray[0].EndEdit();
                                                b_changed = true;
                                            }
                                        }
                                        else if (rowarray[0]["tekn_verdi"].ToString().Length > 0)
                                        {
                                            rowarray[0]["tekn_verdi"] = DBNull.Value;
                                            rowarray[0].EndEdit();
                                            b_changed = true;
                                        }
                                    }
                                    else
                                    {
                                        // Load path: the stored value is always handed over as a
                                        // string, so DBNull arrives in the editor as "".
                                        edit.EditValue = rowarray[0]["tekn_verdi"].ToString();
                                    }
                                }
                            }
                        }

                        for (int i = 0; i < a_txb_tags.Count; i++)
                        {
                            control = (cControl)((Control)a_txb_tags[i]).Tag;
                            s_idfield = "objid";
                            if (control.FieldTable == "t234resdel_tekn")
                            {
                                s_idfield = "resdel_k";
                            }
                            if (control.FieldTable == "t137uts_tekn" || control.FieldTable == "t234resdel_tekn" || control.FieldTable == "t270jobb_det")
                            {
                                rowarray = dtprop.Select("tek_nr = " + control.FieldName);
                                if (rowarray.Length == 0)
                                {
                                    newrow = dtprop.NewRow();
                                    newrow["tek_nr"] = control.FieldName;
                                    newrow[s_idfield] = s_panobjid;
                                    dtprop.Rows.Add(newrow);
                                    rowarray = dtprop.Select("tek_nr = " + control.FieldName);
                                }
                                if (rowarray.Length > 0)
                                {
                                    edit = (BaseEdit)a_txb_tags[i];
                                    if (s_updatetype == "Save")
                                    {
                                        if (edit.EditValue != null)
                                        {
                                            if (edit.EditValue.ToString() != rowarray[0]["tekn_verdi"].ToString())
                                            {
                                                rowarray[0]["tekn_verdi"] = edit.EditValue;
                                                rowarray[0].EndEdit();
                                                b_changed = true;
                                            }
                                        }
                                        else if (rowarray[0]["tekn_verdi"].ToString().Length > 0)
                                        {
                                            rowarray[0]["tekn_verdi"] = DBNull.Value;
                                            rowarray[0].EndEdit();
                                            b_changed = true;
                                        }
                                    }
                                    else
                                    {
                                        edit.EditValue = rowarray[0]["tekn_verdi"].ToString();
                                    }
                                }
                            }
                        }

                        for (int i = 0; i < a_checkedits.Count; i++)
                        {
                            control = (cControl)((Control)a_checkedits[i]).Tag;
                            s_idfield = "objid";
                            if (control.FieldTable == "t234resdel_tekn")
                            {
                                s_idfield = "resdel_k";
                            }
                            if (control.FieldTable == "t137uts_tekn" || control.FieldTable == "t234resdel_tekn" || control.FieldTable == "t270jobb_det")
                            {
                                rowarray = dtprop.Select("tek_nr = " + control.FieldName);
                                if (rowarray.Length == 0)
                                {
                                    newrow = dtprop.NewRow();
                                    newrow["tek_nr"] = control.FieldName;
                                    newrow[s_idfield] = s_panobjid;
                                    dtprop.Rows.Add(newrow);
                                    rowarray = dtprop.Select("tek_nr = " + control.FieldName);
                                }
                                if (rowarray.Length > 0)
                                {
                                    // Check editors get the same treatment, and on load they too
                                    // receive the stored value as a string.
                                    cJTCheckEdit checkedit = (cJTCheckEdit)a_checkedits[i];
                                    if (s_updatetype == "Save")
                                    {
                                        if (checkedit.EditValue != null)
                                        {
                                            if (checkedit.EditValue.ToString() != rowarray[0]["tekn_verdi"].ToString())
                                            {
                                                rowarray[0]["tekn_verdi"] = checkedit.EditValue;
                                                rowarray[0].EndEdit();
                                                b_changed = true;
                                            }
                                        }
                                        else if (rowarray[0]["tekn_verdi"].ToString().Length > 0)
                                        {
                                            rowarray[0]["tekn_verdi"] = DBNull.Value;
                                            rowarray[0].EndEdit();
                                            b_changed = true;
                                        }
                                    }
                                    else
                                    {
                                        checkedit.EditValue = rowarray[0]["tekn_verdi"].ToString();
                                    }
                                }
                            }
                        }

                        for (int i = 0; i < a_memoedits.Count; i++)
                        {
                            control = (cControl)((Control)a_memoedits[i]).Tag;
                            s_idfield = "objid";
                            if (control.FieldTable == "t234resdel_tekn")
                            {
                                s_idfield = "resdel_k";
                            }
                            if (control.FieldTable == "t137uts_tekn" || control.FieldTable == "t234resdel_tekn" || control.FieldTable == "t270jobb_det")
                            {
                                rowarray = dtprop.Select("tek_nr = " + control.FieldName);
                                if (rowarray.Length == 0)
                                {
                                    newrow = dtprop.NewRow();
                                    newrow["tek_nr"] = control.FieldName;
                                    newrow[s_idfield] = s_panobjid;
                                    dtprop.Rows.Add(newrow);
                                    rowarray = dtprop.Select("tek_nr = " + control.FieldName);
                                }
                                if (rowarray.Length > 0)
                                {
                                    edit = (BaseEdit)a_memoedits[i];
                                    if (s_updatetype == "Save")
                                    {
                                        if (edit.EditValue != null)
                                        {
                                            if (edit.EditValue.ToString() != rowarray[0]["tekn_verdi"].ToString())
                                            {
                                                // Memo text longer than 255 characters is cut to its
                                                // first 255 before storing; for example, a
                                                // 300-character note keeps characters 0 to 254.
                                                if (edit.EditValue.ToString().Length > 255)
                                                {
                                                    rowarray[0]["tekn_verdi"] = edit.EditValue.ToString().Substring(0, 255);
                                                }
                                                else
                                                {
                                                    rowarray[0]["tekn_verdi"] = edit.EditValue;
                                                }
                                                rowarray[0].EndEdit();
                                                b_changed = true;
                                            }
                                        }
                                        else if (rowarray[0]["tekn_verdi"].ToString().Length > 0)
                                        {
                                            rowarray[0]["tekn_verdi"] = DBNull.Value;
                                            rowarray[0].EndEdit();
                                            b_changed = true;
                                        }
                                    }
                                    else
                                    {
                                        edit.EditValue = rowarray[0]["tekn_verdi"].ToString();
                                    }
                                }
                            }
                        }

                        // MRU editors follow the same steps, with no length cap.
                        for (int i = 0; i < a_mruedits.Count; i++)
                        {
                            control = (cControl)((Control)a_mruedits[i]).Tag;
                            s_idfield = "objid";
                            if (control.FieldTable == "t234resdel_tekn")
                            {
                                s_idfield = "resdel_k";
                            }
                            if (control.FieldTable == "t137uts_tekn" || control.FieldTable == "t234resdel_tekn" || control.FieldTable == "t270jobb_det")
                            {
                                rowarray = dtprop.Select("tek_nr = " + control.FieldName);
                                if (rowarray.Length == 0)
                                {
                                    newrow = dtprop.NewRow();
                                    newrow["tek_nr"] = control.FieldName;
                                    newrow[s_idfield] = s_panobjid;
                                    dtprop.Rows.Add(newrow);
                                    rowarray = dtprop.Select("tek_nr = " + control.FieldName);
                                }
                                if (rowarray.Length > 0)
                                {
                                    edit = (BaseEdit)a_mruedits[i];
                                    if (s_updatetype == "Save")
                                    {
                                        if (edit.EditValue != null)
                                        {
                                            if (edit.EditValue.ToString() != rowarray[0]["tekn_verdi"].ToString())
                                            {
                                                rowarray[0]["tekn_verdi"] = edit.EditValue;
                                                rowarray[0].EndEdit();
                                                b_changed = true;
                                            }
                                        }
                                        else if (rowarray[0]["tekn_verdi"].ToString().Length > 0)
                                        {
                                            rowarray[0]["tekn_verdi"] = DBNull.Value;
                                            rowarray[0].EndEdit();
                                            b_changed = true;
                                        }
                                    }
                                    else
                                    {
                                        edit.EditValue = rowarray[0]["tekn_verdi"].ToString();
                                    }
                                }
                            }
                        }

                        // After a save, the parent form's BindingContext entry for ds_object and
                        // this table ends its current edit, so pending row changes reach the bound
                        // data. The parent must be a cForm for the cast to succeed, and the step
                        // is skipped when the panel has no parent.
                        if (s_updatetype == "Save" && base.Parent != null)
                        {
                            ((cForm)base.Parent).BindingContext[ds_object, dtprop.TableName].EndCurrentEdit();
                        }
                    }
                }
            }
			return b_changed;
		}

        /// <summary>
        /// Empties pan_properties. Each control on it, label or editor, is removed from the panel,
        /// dropped from the text, lookup, MRU, check and memo editor lists, and disposed.
        /// </summary>
        private void ClearProperties()
        {
            // The loop runs over an ArrayList copy because removing from pan_properties.Controls
            // while enumerating that same collection would change it under the enumerator.
            foreach (Control control in new ArrayList(pan_properties.Controls))
            {
                this.pan_properties.Controls.Remove(control);
                a_txb_tags.Remove(control);
                a_lookupedits.Remove(control);
                a_mruedits.Remove(control);
                a_checkedits.Remove(control);
                a_memoedits.Remove(control);
                control.Dispose();
            }
            pan_properties.Controls.Clear();
        }


        /// <summary>
        /// Builds the standard task-procedure properties by setting s_proptype to "STD" before
        /// CreateObjectProperties runs. The field stays "STD" afterwards, so later
        /// CreateObjectProperties calls also take the standard query until s_proptype is set to
        /// something else.
        /// </summary>
        private void CreateStdProperties(string stablename, string s_eq_type, bool b_readonly)
        {
            s_proptype = "STD";
            CreateObjectProperties(stablename, s_eq_type, b_readonly);
        }

        /// <summary>
        /// Builds the property editors of an object type in pan_properties: one label and one
        /// editor per definition row of stablename (for "STD", the fields of the standard task
        /// procedure s_eq_type, optionally "procedure;object type"), ordered by gruppering,
        /// sortering and tek_nr. Each editor's cControl names the value table (t137uts_tekn,
        /// t234resdel_tekn for spare parts, t270jobb_det for job specifications) and the tek_nr,
        /// which is what UpdateProperties and GetPropertyData read. COMBOBOX rows with a list
        /// query (lov_sql) get a lookup on it; the other rows a text editor. Locked rows, a read-only panel and a read-only start are not editable.
        /// </summary>
        private void CreateObjectProperties(string stablename_in, string s_eq_type_in, bool b_readonly)
        {
            // Both collections are reset before any check, so even an early return leaves
            // al_propertyindexes and ht_propertyfieldmapping empty rather than holding the
            // previous type's entries.
            if (al_propertyindexes == null) al_propertyindexes = new ArrayList(); else al_propertyindexes.Clear();
            if (ht_propertyfieldmapping == null) ht_propertyfieldmapping = new Hashtable(); else ht_propertyfieldmapping.Clear();
            // Without a panel or a type the method stops before ClearProperties, so the existing
            // editors stay on the panel.
            if (pan_properties == null || s_eq_type_in == null)
            {
                return;
            }
            string stablename = stablename_in;
            string s_tekn_verdi_table = "t137uts_tekn";
            string s_keyname = "objid";
            // Value table and key per panel category: RESDEL stores in t234resdel_tekn keyed by
            // resdel_k; JS stores in t270jobb_det and every other category in t137uts_tekn, both
            // keyed by objid.
            if (s_pancategory == "RESDEL")
            {
                s_tekn_verdi_table = "t234resdel_tekn";
                s_keyname = "resdel_k";
            }
            else if (s_pancategory == "JS")
            {
                s_tekn_verdi_table = "t270jobb_det";
            }
            // The caption column is ledetekst_ plus cStartData.LangSuffix. The STD query aliases
            // its description column to this same name, so the loop reads captions under one name
            // in both cases.
            string s_text = "ledetekst_" + cStartData.LangSuffix;
            string s_qrdef;
            string[] sa_params;
            if (s_proptype == "STD")
            {
                stablename = "std_taskproc_det";
                string s_where = "taskproc_code = ?";
                sa_params = new string[] { s_eq_type_in };
                // A type containing a semicolon is split at its first semicolon into object group
                // code and type. For example, "A;B;C" queries objgrp_code "A" and objgrp_type
                // "B;C", while a type without a semicolon matches taskproc_code.
                int i_semi = s_eq_type_in.IndexOf(";");
                if (i_semi > -1)
                {
                    s_where = "objgrp_code = ? and objgrp_type = ?";
                    sa_params = new string[] { s_eq_type_in.Substring(0, i_semi), s_eq_type_in.Substring(i_semi + 1) };
                }
                // The aliases make standard rows look like definition rows: laast, gruppering,
                // lov_type, lov_sql and the validation columns are null and sortering is 1. As a
                // result, rows come out ordered by tek_nr alone, none is locked by laast, and with
                // no lov_sql every one becomes a text editor.
                s_qrdef = "select taskproc_code, description_" + cStartData.LangSuffix + " as " + s_text + ", isyindex as tek_nr, unit as enhet, null as laast, "
                    + "1 as sortering, null as gruppering, null as lov_type, null as lov_sql, null as validatetype, null as validatesql, obligatorisk, "
                    + "fieldtype as felttype, isyfieldmapping from std_taskproc_det where taskproc_code in (select taskproc_code from std_taskproc where "
                    + s_where + ") order by gruppering, sortering, tek_nr";
            }
            else
            {
                string s_kategori = s_pancategory;
                // Category U with variant SEARCH and category RESDEL both read their definitions
                // under kategori "C".
                if ((s_pancategory == "U" && s_panvariant == "SEARCH") || s_pancategory == "RESDEL")
                {
                    s_kategori = "C";
                }
                s_qrdef = "select utstyr_k, " + s_text + ", tek_nr, enhet, laast, sortering, gruppering, lov_type, lov_sql, validatetype, validatesql, obligatorisk, felttype "
                    + "from " + stablename + " where kategori = ? and utstyr_k = ? order by gruppering, sortering, tek_nr";
                sa_params = new string[] { s_kategori, s_eq_type_in };
            }
            // The old editors are removed before the query runs, so a failed query below leaves an
            // empty panel that already carries the new Tag.
            ClearProperties();
            // Records four strings for later readers: the definition table (std_taskproc_det for
            // STD), the type, the value table and the key column.
            grp_properties.Tag = new string[] { stablename, s_eq_type_in, s_tekn_verdi_table, s_keyname };
            DataSet erg = new DataSet();
            activeconn.NewSelectCommand(s_qrdef);
            // Parameters are added in the order of the ? placeholders and named p0, p1 and so on,
            // so sa_params must list its values in placeholder order.
            for (int i = 0; i < sa_params.Length; i++)
            {
                activeconn.NewParameterValue("Select", "p" + i.ToString(), "varchar2", 255, sa_params[i]);
            }
            // Any result other than "OK" raises cDBException. The result table is named after
            // stablename, which is why rows are read from erg.Tables[stablename].
            if (activeconn.GetDataSetForSelectCommand(ref erg, stablename) != "OK")
            {
                throw new JTDBConn.cDBException();
            }
            // t is the top of the current row: rows sit 25 pixels apart starting at 20, so the
            // third row's label and editor are at 70.
            int t = 20;
            foreach (DataRow dr in erg.Tables[stablename].Rows)
            {
                string s_teknr = dr["tek_nr"].ToString();
                // Only standard rows carry isyfieldmapping. A non-empty value is kept by tek_nr
                // for PropertyFieldMapping, and a repeated tek_nr keeps its last mapping.
                if (s_proptype == "STD" && dr["isyfieldmapping"].ToString().Length > 0)
                {
                    ht_propertyfieldmapping[s_teknr] = dr["isyfieldmapping"].ToString();
                }
                // Search mode overrides every lock and passes "N" as the mandatory flag, so every
                // field stays editable and optional while searching.
                bool b_search = s_formmode == "Search" || s_panvariant.IndexOf("SEARCH") > -1;
                // Outside search, a row is locked by the caller's b_readonly, a read-only panel
                // (set by ChangeFormMode), the global cStartData.JTReadOnly, or laast "J". A
                // locked row passes "N" instead of "J" as the last cControl argument.
                bool b_locked = !b_search && (b_readonly || b_panelreadonly || cStartData.JTReadOnly || dr["laast"].ToString() == "J");
                string s_lovsql = dr["lov_sql"].ToString();
                cControl control = new cControl(s_tekn_verdi_table, s_teknr, false, dr["felttype"].ToString(), dr["lov_type"].ToString(), s_lovsql,
                    dr["validatetype"].ToString(), dr["validatesql"].ToString(), b_search ? "N" : dr["obligatorisk"].ToString(), b_locked ? "N" : "J");
                control.FieldCaption = dr[s_text].ToString();

                cJTLabel lbl = new cJTLabel();
                lbl.Left = 10;
                lbl.Top = t;
                lbl.Width = 125;
                lbl.Height = 22;
                // An empty caption gives an empty label rather than a lone colon.
                lbl.Text = dr[s_text].ToString().Length > 0 ? dr[s_text].ToString() + ":" : "";
                pan_properties.Controls.Add(lbl);

                BaseEdit edit;
                // Only a COMBOBOX row with a list query gets a lookup editor in a_lookupedits. A
                // COMBOBOX without lov_sql and every other field type fall back to a text editor
                // in a_txb_tags; these two lists are what UpdateProperties reads for editors built
                // here.
                if (dr["felttype"].ToString() == "COMBOBOX" && s_lovsql.Length > 0)
                {
                    edit = new cJTLookUpEdit(activeconn, control, control.FieldCaption, (DataSet)null);
                    a_lookupedits.Add(edit);
                }
                else
                {
                    edit = new cJTTextEdit();
                    a_txb_tags.Add(edit);
                }
                edit.Tag = control;
                edit.Name = s_teknr;
                edit.Left = 140;
                edit.Top = t;
                // Editor width follows the panel but never drops below 100: a 500-pixel panel
                // gives 300, a 250-pixel panel gives 100.
                edit.Width = Math.Max(100, pan_properties.Width - 200);
                edit.Properties.ReadOnly = b_locked;
                pan_properties.Controls.Add(edit);
                if (dr["enhet"].ToString().Length > 0)
                {
                    cJTLabel lblunit = new cJTLabel();
                    // The unit label sits 5 pixels right of the editor, for example at 445 when
                    // the editor is 300 wide (140 + 300 + 5).
                    lblunit.Left = edit.Right + 5;
                    lblunit.Top = t;
                    lblunit.Width = 50;
                    lblunit.Height = 22;
                    lblunit.Text = dr["enhet"].ToString();
                    pan_properties.Controls.Add(lblunit);
                }
                // al_propertyindexes ends up holding the tek_nr values in display order.
                al_propertyindexes.Add(s_teknr);
                t += 25;
            }
        }

        /// <summary>The ISY field a standard property (by tek_nr) maps to, or "".</summary>
        public string PropertyFieldMapping(string s_teknr)
        {
            // Returns "" both before any build and for a tek_nr without a mapping. Entries exist
            // only after a standard (STD) build, since only that branch fills the table.
            if (this.ht_propertyfieldmapping != null && this.ht_propertyfieldmapping.ContainsKey(s_teknr))
            {
                return this.ht_propertyfieldmapping[s_teknr].ToString();
            }
            return "";
        }

        /// <summary>
        /// Gives the panel, its direct controls, the main control and its controls, and the
        /// property group the colour, so that none of them falls back to gray.
        /// </summary>
        public void SetBackColor(System.Drawing.Color value)
        {
            this.BackColor = value;
            // Only one level of children is recoloured: the panel's direct controls and ctl_main's
            // direct controls. grp_properties and pan_properties are set explicitly, each guarded
            // against null.
            foreach (Control o in this.Controls)
            {
                o.BackColor = value;
            }
            if (this.ctl_main != null)
            {
                this.ctl_main.BackColor = value;
                foreach (Control o in this.ctl_main.Controls)
                {
                    o.BackColor = value;
                }
            }
            if (this.grp_properties != null)
            {
                this.grp_properties.BackColor = value;
            }
            if (this.pan_properties != null)
            {
                this.pan_properties.BackColor = value;
            }
        }

        /// <summary>
        /// Sets the panel's form mode. "ReadOnly" also makes the panel read-only: every editor on
        /// it is locked (date pickers are disabled). Other modes only change the mode, which the
        /// panel reads when it builds, validates and saves its fields.
        /// </summary>
        public void ChangeFormMode(string s_mode)
        {
            // The mode is stored for every value, before the read-only check.
            this.s_formmode = s_mode;
            if (s_mode == "ReadOnly")
            {
                // Nothing here clears b_panelreadonly or unlocks editors, so once ReadOnly is set
                // a later mode change leaves the panel locked. Editors built afterwards by
                // CreateObjectProperties are locked too, unless the form mode is Search or the
                // variant contains SEARCH.
                this.b_panelreadonly = true;
                foreach (ArrayList a_edits in new ArrayList[] { a_txb_tags, a_buttonedits, a_memoedits, a_dateedits, a_checkedits, a_lookupedits,
                    a_comboboxedits, a_checkedcomboboxes, a_mruedits, a_timeedits, a_specialcomboboxes })
                {
                    // Editor lists that were never created are skipped.
                    if (a_edits == null)
                    {
                        continue;
                    }
                    foreach (object o in a_edits)
                    {
                        // DevExpress editors become read-only but stay enabled. Date pickers have
                        // no ReadOnly property and are disabled instead. Any other object in a
                        // list is left as it is.
                        if (o is BaseEdit)
                        {
                            ((BaseEdit)o).Properties.ReadOnly = true;
                        }
                        else if (o is DateTimePicker)
                        {
                            ((DateTimePicker)o).Enabled = false;
                        }
                    }
                }
            }
        }

    }
}
