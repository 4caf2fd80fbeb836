/*
 * A DevExpress LookUpEdit whose pick list comes from SQL text, either passed in or taken from the
 * field's ControlLOV; text starting with "STDLOV" is replaced by the lovsql stored in isylov. The
 * constructor hands the editor's Properties to a cJTRepositoryItemLookUpEditor, and each
 * UpdateData overload refills the list through its PopulateCombo, either from a row or from the
 * SQL with placeholders filled in. While a refill runs, b_comboupdating is set so that
 * jtcombochanged is raised only for value changes not caused by a reload. Validate flags an empty
 * mandatory value, and the key handler clears the value or passes function keys on.
 */
using System;
using System.Windows.Forms;
using System.Data;

using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraCharts;
using DevExpress.XtraPrinting;
using DevExpress.Data.PivotGrid;

using JTDBConn;
using JTLib;
using WELDEBEX;
using SeldaNex;
using JTUserMessage;

namespace SeldaNex
{
    public class cJTLookUpEdit : LookUpEdit
    {
        private string s_listsql;
        private cDBConn activeconn;
        private cJTRepositoryItemLookUpEditor thiseditor;
        private bool b_deleteallowed = true;
        private cControl fieldpos;
        private bool b_comboupdating = false;
        private bool b_mand = false;



        public bool Mandatory
        {
            get { return this.b_mand; }
            set { this.b_mand = value; }
        }

        /// <summary>
        /// Returns "OK", or the error text it also puts on the editor; a mandatory editor fails
        /// when its value is null or converts to an empty string.
        /// </summary>
        public string Validate()
        {
            if (this.b_mand && (this.EditValue == null || this.EditValue.ToString().Length == 0))
            {
                this.ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE");
                return this.ErrorText;
            }
            else
            {
                this.ErrorText = "";
                return "OK";
            }
        }
        public bool DeleteKeyAllowed
        {
            get { return this.b_deleteallowed; }
            set { this.b_deleteallowed = value; }
        }

        public string ListSQL
        {
            get { return this.s_listsql; }
            set { this.s_listsql = value; }
        }

        /// <summary>
        /// With no field given, s_sql must not be null, since the main constructor would otherwise
        /// read ControlLOV from a null field.
        /// </summary>
        public cJTLookUpEdit(cDBConn conn, string s_sql) : this(conn , null , null , s_sql , null)
        {
        }

        /// <summary>
        /// Passes no SQL, so the list comes from field.ControlLOV and field must not be null.
        /// </summary>
        public cJTLookUpEdit(cDBConn conn, cControl field, string s_header, DataSet ds)
            : this(conn, field, s_header, null, ds)
        {
        }

        public cJTLookUpEdit(cDBConn conn, cControl field, string s_header, string s_sql, DataSet ds)
        {
            this.activeconn = conn;
            this.fieldpos = field;

            if (s_sql != null)
            {
                this.s_listsql = s_sql;
            }
            else
            {
                this.s_listsql = this.fieldpos.ControlLOV;
            }

            // StartsWith throws if the resolved SQL is null.
            if (this.s_listsql.StartsWith("STDLOV"))
            {
                // Substring(7) drops "STDLOV" plus one separator character, so "STDLOV_ABC" looks
                // up code "ABC"; a bare "STDLOV" of six characters makes Substring throw.
                this.s_listsql = HelpClasses.GetDBText("select lovsql from isylov where kode = '" + this.s_listsql.Substring(7).ToUpper().Replace("'", "''") + "'").ToString();
            }

            if(this.fieldpos == null)
            {
                this.fieldpos = new cControl();
                this.fieldpos.ControlLOV = s_listsql;
            }
           
            
  
            this.ToolTipController = new ToolTipController();
            this.ToolTipController.BeforeShow += new ToolTipControllerBeforeShowEventHandler(ToolTipController_BeforeShow);

            this.Properties.NullText = string.Empty;

            this.Properties.PopupWidth = 500;

            this.thiseditor = new cJTRepositoryItemLookUpEditor(conn , s_header , fieldpos);

            this.thiseditor.InitializeLookUp(this.Properties , conn, "", s_header, 0, this.fieldpos);


            this.KeyDown += new KeyEventHandler(cJTLookUpEdit_KeyDown);

            this.EditValueChanged += new EventHandler(cJTLookUpEdit_EditValueChanged);

        }

        public event EventHandler jtcombochanged;

        private void cJTLookUpEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Suppressed while an UpdateData call is refilling the list, so subscribers only hear
            // about other value changes.
            if (this.jtcombochanged != null && !this.b_comboupdating)
            {
                this.jtcombochanged(sender, e);
            }
        }

        private void cJTLookUpEdit_KeyDown(object sender, KeyEventArgs e)
        {
            if (b_deleteallowed)
            {
                // Clearing here raises EditValueChanged and so jtcombochanged, unless a refill is
                // running.
                if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                {
                    this.EditValue = null;
                }
            }
            if (cFunctionKeys.IsFunctionKey(e.KeyCode))
            {
                // The key counts as handled only when JTControlKeys reports that it acted on it.
                if (cFunctionKeys.JTControlKeys(e.KeyCode, (Control)sender))
                {
                    e.Handled = true;
                }
            }
        }

        private void ToolTipController_BeforeShow(object sender, ToolTipControllerShowEventArgs e)
        {
            // A global switch: with tooltips turned off, every tooltip of this control is hidden.
            if (!cStartData.ShowToolTip)
            {
                e.Show = false;
            }
        }

        public void ToolTipTxt(string TipText, bool b_DB)
        {
            // With b_DB true the text is shown as given; otherwise it is a message key looked up
            // through cJTApplicationText.
            if(b_DB)
            {
                this.ToolTip = TipText;
            }
            else
            {
                this.ToolTip = cJTApplicationText.GetUserMessage(TipText);
            }
        }

        public void UpdateData(DataRow dr)
        {
            this.b_comboupdating = true;

            this.thiseditor.PopulateCombo(this.Properties, dr, null);

            this.b_comboupdating = false;
        }

        public void UpdateData(DataSet ds, string s_formmode)
        {
            this.b_comboupdating = true;
            // Fills from the first row of the table named by the field's FieldTable; with no such
            // rows, only "Search" mode refills the list (with a null row), and any other mode
            // leaves it unchanged.
            if (ds != null && ds.Tables[this.fieldpos.FieldTable] != null && ds.Tables[this.fieldpos.FieldTable].Rows.Count > 0)
            {
                this.thiseditor.PopulateCombo(this.Properties, ds.Tables[this.fieldpos.FieldTable].Rows[0], null);
            }
            else if (s_formmode == "Search")
            {
                this.thiseditor.PopulateCombo(this.Properties, null, s_formmode);
            }
            this.b_comboupdating = false;
        }

        public void UpdateData(string s_newobj)
        {
            this.UpdateData(s_newobj, null, false);
        }
        public void UpdateData(string s_newobj, string s_objcat)
        {
            this.UpdateData(s_newobj, s_objcat, false);
        }
        public void UpdateData(string s_newobj, string s_objcat, bool b_update)
        {
            this.b_comboupdating = true;
            string s_objval = s_newobj;
            if (s_objval == null || s_objval.Length == 0)
            {
                // An empty object id becomes "0", so the placeholders still yield complete SQL.
                s_objval = "0";
            }
            s_objval = s_objval.Replace("'", "''");
            string s_sql = this.s_listsql;
            // {objectid} and {code} receive the same quote-doubled value, e.g. "O'Hara" becomes
            // "O''Hara".
            s_sql = s_sql.Replace("{objectid}", s_objval);
            s_sql = s_sql.Replace("{code}", s_objval);
            // With no category, any {kategori} or {bruker_omrade} placeholders stay in the SQL
            // unchanged.
            if (s_objcat != null)
            {
                s_sql = s_sql.Replace("{kategori}", s_objcat.Replace("'", "''"));
                s_sql = s_sql.Replace("{bruker_omrade}", cStartData.ValidAreaCodes(s_objcat));
            }

            this.thiseditor.PopulateCombo(this.Properties, s_sql, b_update);

            this.b_comboupdating = false;
        }

        /// <summary>
        /// The level combos (K1..K10) of the equipment search: reloads the list for s_category (as
        /// UpdateData), then keeps only the rows that match the codes chosen at the other levels:
        /// k_levelValues[i, 0] is the code chosen at level i + 1 ("" or a null array narrows
        /// nothing), compared with the list's column k1..k10 where the list has it. A search
        /// category other than "ALL" keeps the rows of that category where the list has "kategori".
        /// </summary>
        public void UpdateDataForCombo(string[,] k_levelValues, string s_category, bool b_update, string s_searchcategory)
        {
            this.UpdateData(null, s_category, b_update);

            // PopulateCombo may have set either a DataTable or a DataView; an earlier call to this
            // method leaves a DataView, whose underlying table is used.
            DataTable dt = this.Properties.DataSource as DataTable;
            if (dt == null)
            {
                DataView dv_src = this.Properties.DataSource as DataView;
                if (dv_src != null) dt = dv_src.Table;
            }
            if (dt == null) return;

            string s_filter = "";
            if (k_levelValues != null)
            {
                for (int i = 0; i < k_levelValues.GetLength(0); i++)
                {
                    string s_code = k_levelValues[i, 0];
                    string s_col = "k" + (i + 1).ToString();
                    // The combo's own level is not narrowed by its own value.
                    if (string.IsNullOrEmpty(s_code) || string.Equals(this.Name, s_col, StringComparison.OrdinalIgnoreCase) || !dt.Columns.Contains(s_col))
                        continue;
                    // Example: codes "A", "", "B" at levels 1 to 3 on combo "k2" give the filter
                    // k1 = 'A' and k3 = 'B'.
                    s_filter += (s_filter.Length > 0 ? " and " : "") + s_col + " = '" + s_code.Replace("'", "''") + "'";
                }
            }
            if (s_searchcategory != null && s_searchcategory != "ALL" && dt.Columns.Contains("kategori"))
            {
                s_filter += (s_filter.Length > 0 ? " and " : "") + "kategori = '" + s_searchcategory.Replace("'", "''") + "'";
            }

            // A fresh view over the table replaces any earlier filtered view rather than stacking
            // on it; an empty filter shows every row.
            DataView dv = new DataView(dt);
            dv.RowFilter = s_filter;
            this.Properties.DataSource = dv;
        }

        public void UpdateDataFromSQL(string s_sql)
        {
            this.b_comboupdating = true;
            // The SQL is passed as given, with no placeholder substitution, and always with the
            // update flag set to true.
            this.thiseditor.PopulateCombo(this.Properties, s_sql, true);
            this.b_comboupdating = false;
        }
    }
}
