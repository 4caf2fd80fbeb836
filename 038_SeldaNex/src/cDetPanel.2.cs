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
		/// Copies values between the panel editors and dtprop in the direction set by s_updatetype.
		/// "Save" writes editor values into the rows, and any other value loads the rows into the
		/// editors. Returns true only when a Save changed at least one row. A null table, an empty
		/// table or an empty grp_properties does nothing and returns false.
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

                    // The editor lists are only read when grp_properties holds controls.
                    if (this.grp_properties.Controls.Count > 0)
                    {
                        for (int i = 0; i < a_lookupedits.Count; i++)
                        {
                            control = (cControl)((Control)a_lookupedits[i]).Tag;
                            s_idfield = "objid";
                            // Rows in t234resdel_tekn are keyed by resdel_k. The other two tables
                            // use objid. The panel object id goes into whichever column applies.
                            if (control.FieldTable == "t234resdel_tekn")
                            {
                                s_idfield = "resdel_k";
                            }
                            // Only editors bound to these three tables are handled. Editors for
                            // any other table are skipped in both directions.
                            if (control.FieldTable == "t137uts_tekn" || control.FieldTable == "t234resdel_tekn" || control.FieldTable == "t270jobb_det")
                            {
                                // FieldName goes into the filter expression unquoted, so it must
                                // be a value that can stand as a literal in a DataTable filter.
                                // Only the first matching row is ever read or written.
                                rowarray = dtprop.Select("tek_nr = " + control.FieldName);
                                if (rowarray.Length == 0)
                                {
                                    // When no row exists for this field, one is added that holds
                                    // only tek_nr and the id column. This also happens on load, so
                                    // loading an empty panel adds rows to dtprop, and Save always
                                    // finds a row to write to.
                                    newrow = dtprop.NewRow();
                                    newrow["tek_nr"] = control.FieldName;
                                    newrow[s_idfield] = s_panobjid;
                                    dtprop.Rows.Add(newrow);
                                    // The Select is run again so that rowarray holds the row that
                                    // was just added.
                                    rowarray = dtprop.Select("tek_nr = " + control.FieldName);
                                }
                                if (rowarray.Length > 0)
                                {
                                    // Entries in a_lookupedits must be LookUpEdit controls, or
                                    // this cast throws.
                                    edit = (LookUpEdit)a_lookupedits[i];
                                    if (s_updatetype == "Save")
                                    {
                                        if (edit.EditValue != null)
                                        {
                                            // Values are compared as strings, so a stored 1 and an
                                            // edited "1" count as equal. The row is not touched
                                            // and b_changed stays false.
                                            if (edit.EditValue.ToString() != rowarray[0]["tekn_verdi"].ToString())
                                            {
                                                rowarray[0]["tekn_verdi"] = edit.EditValue;
                                                rowarray[0].EndEdit();
                                                b_changed = true;
                                            }
                                        }
                                        else if (rowarray[0]["tekn_verdi"].ToString().Length > 0)
                                        {
                                            // An empty editor clears the value only when the
                                            // stored text is non-empty. DBNull and "" both count
                                            // as empty, so neither causes a change.
                                            rowarray[0]["tekn_verdi"] = DBNull.Value;
                                            rowarray[0].EndEdit();
                                            b_changed = true;
                                        }
                                    }
                                    else
                                    {
                                        // A DBNull value loads as "", so the editor shows empty
                                        // instead of null.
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
                                    // The check editor stores its EditValue as it is. On load it
                                    // receives the stored text.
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
                                            // This comparison uses the full editor text. A value
                                            // longer than 255 characters therefore never matches
                                            // the stored, shortened text, so each Save writes it
                                            // again and returns true.
                                            if (edit.EditValue.ToString() != rowarray[0]["tekn_verdi"].ToString())
                                            {
                                                // Text over 255 characters is stored cut to its
                                                // first 255. For example, a 300 character memo keeps
                                                // characters 0 to 254.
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

                        // Ending the current edit on the ds_object binding commits the row changes
                        // made above. This runs only on Save and only when the panel has a parent.
                        // That parent is cast to cForm, so it must be one.
                        if (s_updatetype == "Save" && base.Parent != null)
                        {
                            ((cForm)base.Parent).BindingContext[ds_object, dtprop.TableName].EndCurrentEdit();
                        }
                    }
                }
            }
			return b_changed;
		}

        private void ClearProperties()
        {
            // The loop enumerates a copy, because removing controls from pan_properties.Controls
            // while enumerating that collection would break the enumeration.
            foreach (Control control in new ArrayList(pan_properties.Controls))
            {
                this.pan_properties.Controls.Remove(control);
                // Each control is taken out of the editor lists before it is disposed. This stops
                // UpdateProperties from reaching a disposed control through those lists.
                a_txb_tags.Remove(control);
                a_lookupedits.Remove(control);
                a_mruedits.Remove(control);
                control.Dispose();
            }
            // This clears whatever is still left in the collection after the loop.
            pan_properties.Controls.Clear();
        }


        /// <summary>
        /// Builds the standard property set. s_proptype is set to "STD" before
        /// CreateObjectProperties runs, so the value is already in place during that call.
        /// </summary>
        private void CreateStdProperties(string stablename, string s_eq_type, bool b_readonly)
        {
            s_proptype = "STD";
            CreateObjectProperties(stablename, s_eq_type, b_readonly);
        }

    }
}
