/*
 * Builds a DevExpress vertical property grid whose rows, editors and grouping come from rows of
 * the listledetekster table, selected by the grid name given to the constructor. The constructor
 * queries that table once and turns each record, in indeks order, into either a category row or an
 * editor row. The record's felttype picks the editor, and a trailing "_RO" makes it read-only.
 * Data is bound afterwards through SetDataSource, and the rows match its columns by FieldName.
 * Check boxes convert between check state and stored values through two event handlers, and image
 * editors forward double-clicks to the jtimagedoubleclick event.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using FDVLib;

using CommonLibraries.DatabaseManager;

using ZenriVel;
using SeldaNex;

namespace QuadaNix.ISYControls
{
    public class ISYVerticalGrid : XtraUserControl
    {
        /// <summary>
        /// Created in the constructor and docked to fill the control. The constructor also adds
        /// every generated row to it.
        /// </summary>
        private VGridControl vGridControl;

        /// <summary>
        /// Raised from PictureEdit_DoubleClick for IMAGE rows. The sender passed on is the picture
        /// editor, not this control.
        /// </summary>
        public event EventHandler jtimagedoubleclick;

        /// <summary>
        /// Exposes the inner grid so callers can work with rows, focus or editors directly.
        /// </summary>
        public VGridControl VerticalGridControl
        {
            get { return vGridControl; }
        }

        /// <summary>
        /// Set once in the constructor. It is the listnavn key for the layout query and is also
        /// handed to each COMBOBOX lookup editor.
        /// </summary>
        public string GridName { get; private set; }

        /// <summary>
        /// Walks only the children of each top-level row, which are the editor rows grouped under a
        /// category. Top-level rows themselves, including editor rows added before any GROUP
        /// record, keep their own ReadOnly setting.
        /// </summary>
        public void SetReadOnly(bool b_ro)
        {
            foreach (object o_row in this.vGridControl.Rows)
            {
                foreach (object child_row in ((BaseRow)o_row).ChildRows)
                {
                    ((BaseRow)child_row).Properties.ReadOnly = b_ro;
                }
            }
        }

        public ISYVerticalGrid(string gridName)
        {
            this.GridName = gridName;

            this.vGridControl = new VGridControl();
            this.vGridControl.RecordWidth = 200;
            this.vGridControl.RowHeaderWidth = 200;
            this.vGridControl.Dock = DockStyle.Fill;
            this.vGridControl.Appearance.RowHeaderPanel.Font = cJTFonts.JTBoldFont();
            this.Controls.Add(this.vGridControl);

            // indlæs layout fra listledetekster tabellen
            DataTable table = new DataTable();
            // Single quotes in the name are doubled so it stays inside the SQL literal, and a null
            // name becomes an empty string. Ordering by indeks fixes both the display order and
            // which category each editor row falls under.
            string sql = String.Format("select * from listledetekster where listtype = 'VGRID' and listnavn = '{0}' and vis = 'J' order by indeks", (gridName ?? "").Replace("'", "''"));
            // Success is signalled by the literal "OK". Any other returned text is treated as an
            // error message and thrown, so no rows are built.
            string retval = ActiveDatabase.DatabaseHandler.GetDataTable(table, sql);
            if (retval != "OK")
            {
                throw new DatabaseException(retval);
            }

            // Holds the most recent GROUP row. Every later editor row is nested under it until the
            // next GROUP record replaces it.
            CategoryRow catRow = null;
            foreach (DataRow dr in table.Rows)
            {
                string databaseName = dr["tabellnavn"].ToString();
                string fieldName = dr["feltnavn"].ToString();
                string fieldType = dr["felttype"].ToString();
                string lovType = dr["lovtype"].ToString();
                string lovSql = dr["lovsql"].ToString();
                string validateType = dr["validatetype"].ToString();
                string validateSql = dr["validatesql"].ToString();
                string obligatorisk = dr["obligatorisk"].ToString();
                string fieldCalculate = dr["calculate"].ToString();
                // Both captions read the same overskrift column, picked by the current language
                // suffix. A missing column for that suffix throws from the DataRow indexer.
                string fieldCaption = dr["overskrift_" + cStartData.LangSuffix].ToString();
                string cardCaption = dr["overskrift_" + cStartData.LangSuffix].ToString();
                string sDspSql = dr["dspsql"].ToString();

                if (fieldType == "GROUP")
                {
                    catRow = new CategoryRow();
                    catRow.Name = fieldName;
                    catRow.Appearance.Font = cJTFonts.JTBoldFont(10f);
                    catRow.Appearance.Options.UseFont = true;
                    catRow.Properties.Caption = cardCaption;
                    this.vGridControl.Rows.Add(catRow);
                }
                else
                {
                    EditorRow editRow = new EditorRow();
                    editRow.Name = "r_" + fieldName;
                    editRow.Properties.Caption = cardCaption;
                    editRow.Properties.FieldName = fieldName;

                    // Carries the record's lookup, validation, mandatory and display settings. The
                    // COMBOBOX and TEKST_FORMATTED editors are built around it.
                    cControl ctl = new cControl(databaseName, fieldName, false, fieldType, lovType, lovSql, validateType, validateSql, obligatorisk, null, sDspSql, null);
                    ctl.FieldCaption = fieldCaption;
                    ctl.FieldCalculate = fieldCalculate;

                    // Branches are tested in order with case-sensitive prefix checks, and the
                    // first match wins. For example, "DATE_RO" matches DATE, and the "_RO" suffix
                    // makes its date editor read-only. A felttype matching no branch leaves
                    // RowEdit unassigned here.
                    if (fieldType.StartsWith("CHECKBOX"))
                    {
                        RepositoryItemCheckEdit editor = new RepositoryItemCheckEdit();
                        editor.ReadOnly = fieldType.EndsWith("_RO");
                        // The full felttype is stored in Tag so the check-state handlers can tell
                        // which value format this row uses.
                        editor.Tag = fieldType;
                        editor.QueryCheckStateByValue += new DevExpress.XtraEditors.Controls.QueryCheckStateByValueEventHandler(CheckEdit_QueryCheckStateByValue);
                        editor.QueryValueByCheckState += new DevExpress.XtraEditors.Controls.QueryValueByCheckStateEventHandler(CheckEdit_QueryValueByCheckState);
                        editRow.Properties.RowEdit = editor;
                    }
                    else if (fieldType.StartsWith("COMBOBOX"))
                    {
                        cJTRepositoryItemLookUpEditor editor = new cJTRepositoryItemLookUpEditor(ActiveDatabase.DatabaseHandler, this.GridName, ctl.FieldCaption, 100, ctl);
                        editor.ReadOnly = fieldType.EndsWith("_RO");
                        // A null NullText shows nothing for an empty value. Delete or Backspace
                        // clears the value through LookUpEditor_KeyDown.
                        editor.NullText = null;
                        editor.KeyDown += new KeyEventHandler(LookUpEditor_KeyDown);
                        vGridControl.RepositoryItems.Add(editor);
                        editRow.Properties.RowEdit = editor;
                    }
                    else if (fieldType.StartsWith("DATE"))
                    {
                        RepositoryItemDateEdit editor = new RepositoryItemDateEdit();
                        editor.ReadOnly = fieldType.EndsWith("_RO");
                        // "d" is the short date pattern of the current culture and is used for
                        // both editing and display. TIME rows use "G" instead, which shows the
                        // date with the full time.
                        editor.Mask.EditMask = "d";
                        editor.Mask.UseMaskAsDisplayFormat = true;
                        editRow.Properties.RowEdit = editor;
                    }
                    else if (fieldType.StartsWith("IMAGE"))
                    {
                        RepositoryItemPictureEdit editor = new RepositoryItemPictureEdit();
                        editor.ReadOnly = fieldType.EndsWith("_RO");
                        editor.NullText = "";
                        editor.DoubleClick += this.PictureEdit_DoubleClick;
                        vGridControl.RepositoryItems.Add(editor);
                        // Image rows are skipped when tabbing through the grid.
                        editRow.TabStop = false;
                        editRow.Properties.RowEdit = editor;
                    }
                    else if (fieldType.StartsWith("MEMO"))
                    {
                        RepositoryItemMemoEdit editor = new RepositoryItemMemoEdit();
                        editor.ReadOnly = fieldType.EndsWith("_RO");
                        editRow.Height = 60;
                        editRow.Properties.RowEdit = editor;
                    }
                    else if (fieldType.StartsWith("NUMBER"))
                    {
                        RepositoryItemTextEdit editor = new RepositoryItemTextEdit();
                        editor.ReadOnly = fieldType.EndsWith("_RO");
                        editRow.Properties.RowEdit = editor;
                        // "n0" shows numbers with group separators and no decimals, for example
                        // 1234.5 is displayed as 1,235 in an English culture.
                        editRow.Properties.Format.FormatString = "n0";
                        editRow.Properties.Format.FormatType = FormatType.Numeric;
                    }
                    else if (fieldType.StartsWith("TEKST") && !fieldType.StartsWith("TEKST_FORMATTED"))
                    {
                        RepositoryItemTextEdit editor = new RepositoryItemTextEdit();
                        editor.ReadOnly = fieldType.EndsWith("_RO");
                        editor.CharacterCasing = CharacterCasing.Upper;
                        editRow.Properties.RowEdit = editor;
                    }
                    else if (fieldType.StartsWith("Tekst"))
                    {
                        RepositoryItemTextEdit editor = new RepositoryItemTextEdit();
                        editor.ReadOnly = fieldType.EndsWith("_RO");
                        editRow.Properties.RowEdit = editor;
                    }
                    else if (fieldType.StartsWith("TEKST_FORMATTED"))
                    {
                        cJTRepositoryItemButtonEdit editor = new cJTRepositoryItemButtonEdit(ActiveDatabase.DatabaseHandler, ctl);
                        editor.ReadOnly = fieldType.EndsWith("_RO");
                        editRow.Properties.RowEdit = editor;
                        editRow.Properties.RowEdit.Appearance.Options.UseTextOptions = true;
                        editRow.Properties.RowEdit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                        editRow.Appearance.Options.UseTextOptions = true;
                        editRow.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                    }
                    else if (fieldType.StartsWith("TIME"))
                    {
                        RepositoryItemDateEdit editor = new RepositoryItemDateEdit();
                        editor.ReadOnly = fieldType.EndsWith("_RO");
                        editor.Mask.EditMask = "G";
                        editor.Mask.UseMaskAsDisplayFormat = true;
                        editRow.Properties.RowEdit = editor;
                    }

                    // Editor rows that appear before the first GROUP record are added at the top
                    // level.
                    if (catRow != null)
                    {
                        catRow.ChildRows.Add(editRow);
                    }
                    else
                    {
                        this.vGridControl.Rows.Add(editRow);
                    }
                }
            }
        }

        /// <summary>
        /// Clearing sets EditValue to null, which writes an empty value back to the bound field.
        /// </summary>
        private void LookUpEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                ((BaseEdit)sender).EditValue = null;
            }
        }

        private void PictureEdit_DoubleClick(object sender, EventArgs e)
        {
            if (this.jtimagedoubleclick != null)
            {
                this.jtimagedoubleclick(sender, e);
            }
        }

        /// <summary>
        /// Call after construction. Rows bind to columns of the table named by datamember whose
        /// names equal each row's FieldName.
        /// </summary>
        public void SetDataSource(DataSet ds, string datamember)
        {
            this.vGridControl.DataSource = ds;
            this.vGridControl.DataMember = datamember;
        }

        /// <summary>
        /// Maps the check state back to the stored value. When checked, rows whose felttype starts
        /// with CHECKBOXN store -1, and all others store "J". When unchecked, every row stores
        /// DBNull. Setting Handled keeps the editor's own value mapping from replacing this result.
        /// </summary>
        protected void CheckEdit_QueryValueByCheckState(object sender, DevExpress.XtraEditors.Controls.QueryValueByCheckStateEventArgs e)
        {
            CheckEdit editor = sender as CheckEdit;
            if (e.CheckState == CheckState.Checked)
            {
                if (editor.Properties != null && editor.Properties.Tag != null)
                {
                    if (editor.Properties.Tag.ToString().StartsWith("CHECKBOXN"))
                    {
                        e.Value = -1;
                    }
                    else if (editor.Properties.Tag.ToString().StartsWith("CHECKBOXN2"))
                    {
                        e.Value = 1;
                    }
                    else
                    {
                        e.Value = "J";
                    }
                }
                else
                {
                    e.Value = "J";
                }
            }
            else
            {
                e.Value = System.DBNull.Value;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Only "-1", "j" or "J" show as checked. Any other value, including null and DBNull (whose
        /// text is empty), shows as unchecked, so a value written by QueryValueByCheckState reads
        /// back to the same state.
        /// </summary>
        protected void CheckEdit_QueryCheckStateByValue(object sender, DevExpress.XtraEditors.Controls.QueryCheckStateByValueEventArgs e)
        {
            string s_value = null;
            if (e.Value != null)
            {
                s_value = e.Value.ToString();
            }
            if (s_value == "-1" ||
                s_value == "j" ||
                s_value == "J")
            {
                e.CheckState = CheckState.Checked;
            }
            else
            {
                e.CheckState = CheckState.Unchecked;
            }
            e.Handled = true;
        }
    }
}
