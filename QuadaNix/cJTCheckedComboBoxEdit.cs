/*
 * Turns a list-of-values definition into the data source of a checked combo box, and wraps that in
 * an editor control that refills the list when its context changes. The editor's constructor
 * builds a helper repository item and calls its InitializeLookUp with the control's own Properties
 * as target. InitializeLookUp resolves the definition, collects the {placeholders} in the SQL and
 * does the first fill. Later UpdateData calls substitute placeholder values and call PopulateCombo
 * again. The helper keeps the resolved SQL, parameter list and column setup between calls, while
 * b_comboupdating keeps refills from raising jtcombochanged.
 */
using System;
using System.Data;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;

using System.Collections;

namespace QuadaNix
{
    public class cJTRepositoryItemCheckedComboBoxEdit : RepositoryItemCheckedComboBoxEdit
    {
        /// <summary>
        /// When false, PopulateCombo calls without the update flag leave the list untouched, so a
        /// list whose SQL has no parameters is loaded only once.
        /// </summary>
        private bool b_dynamic = false;
        private string s_objid, s_objcat;
        /// <summary>
        /// Placeholder names found between braces in the SQL, excluding bruker_omrade; stays null
        /// when the SQL has no complete brace pair.
        /// </summary>
        private ArrayList al_param;
        private DatabaseHandler activeconn;
        private string slistnavn;
        private string s_combosql;
        /// <summary>
        /// Exposes the resolved SQL (after RESOURCE_ or STDLOV lookup) so the editor's UpdateData
        /// substitutes into it rather than into the raw definition.
        /// </summary>
        internal string ComboSQL { get { return s_combosql; } }
        private string scolheader;
        private int icolwidth;
        private bool b_showAllCols = false;

        /// <summary>
        /// Row from isylov for an STDLOV definition; its kodekol and visningkol columns choose the
        /// value and display column indexes.
        /// </summary>
        private DataTable dtlovsetup;

        public bool Dynamic
        {
            set { b_dynamic = value; }
            get { return b_dynamic; }
        }

        public string LookUpObjectid
        {
            get { return s_objid; }
            set { s_objid = value; }
        }

        /// <summary>
        /// Clears any existing rows, then fills the table from the query. A result string other
        /// than "OK" is shown to the user as a database message and not rethrown, so the caller
        /// continues with whatever the table holds, possibly no rows.
        /// </summary>
        private void UpdateDataTable(ref DataTable dt, string s_sql)
        {
            string s_Result = "OK";
            try
            {
                if (dt.Rows.Count > 0)
                {
                    dt.Rows.Clear();
                }
                s_Result = activeconn.GetDataTable(dt, s_sql);

                if (s_Result != "OK")
                {
                    throw new DatabaseException(s_Result);
                }
            }
            catch (DatabaseException jte)
            {
                cUserMessage.ShowMessage(jte.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
        }

        public void PopulateCombo(DataRow dr)
        {
            PopulateCombo(this, dr);
        }

        /// <summary>
        /// Replaces each collected placeholder that matches a column of the row with that column's
        /// value, doubling single quotes, so {kunde} with value O'Hara becomes O''Hara.
        /// Placeholders with no matching column are left for the substitutions in the
        /// three-argument overload.
        /// </summary>
        public void PopulateCombo(RepositoryItemCheckedComboBoxEdit thiseditor, DataRow dr)
        {
            string s_sql = s_combosql;

            if (al_param != null)
            {
                for (int i = 0; i < al_param.Count; i++)
                {
                    if (dr.Table.Columns.Contains(al_param[i].ToString()))
                    {
                        s_sql = s_sql.Replace("{" + al_param[i].ToString() + "}", dr[al_param[i].ToString()].ToString().Replace("'", "''"));
                    }
                }
            }

            PopulateCombo(thiseditor, s_sql);
        }

        public void PopulateCombo(string s_sql)
        {
            PopulateCombo(this, s_sql);
        }

        /// <summary>
        /// Passes false for the update flag, so nothing is loaded unless the item is dynamic.
        /// </summary>
        public void PopulateCombo(RepositoryItemCheckedComboBoxEdit thiseditor, string s_sql)
        {
            PopulateCombo(thiseditor, s_sql, false);
        }

        /// <summary>
        /// Loads only when the item is dynamic or the caller forces it with b_update; otherwise the
        /// call does nothing.
        /// </summary>
        public void PopulateCombo(RepositoryItemCheckedComboBoxEdit thiseditor, string s_sql, bool b_update)
        {
            if ((b_dynamic) | (b_update))
            {
                int i_kodekol = 0;
                int i_visningkol = 1;

                DataTable dt = new DataTable();

                string s_sql_2 = s_sql;

                if ((dtlovsetup != null) && (dtlovsetup.Rows.Count > 0))
                {
                    // Blank kodekol or visningkol values fall back to column 0 for the value and
                    // column 1 for the display.
                    i_kodekol = dtlovsetup.Rows[0]["kodekol"].ToString().Length > 0 ? Convert.ToInt32(dtlovsetup.Rows[0]["kodekol"]) : 0;
                    i_visningkol = dtlovsetup.Rows[0]["visningkol"].ToString().Length > 0 ? Convert.ToInt32(dtlovsetup.Rows[0]["visningkol"]) : 1;
                }

                // The user area placeholder is filled with the category's area codes, or with the
                // "U" area codes when no category is set.
                s_sql_2 = s_sql_2.Replace("{bruker_omrade}", cStartData.ValidAreaCodes(s_objcat ?? "U"));
                // Column names ending in _lang are switched to the current language, so a suffix
                // of EN turns beskrivelse_lang into beskrivelse_en.
                s_sql_2 = s_sql_2.Replace("beskrivelse_lang", "beskrivelse_" + cStartData.LangSuffix.ToLower());
                s_sql_2 = s_sql_2.Replace("ledetekst_lang", "ledetekst_" + cStartData.LangSuffix.ToLower());

                // An empty object id is stored as "0" in the field itself, so the substitution
                // still yields valid SQL and later calls reuse "0".
                if ((s_objid == null) || (s_objid.Length == 0))
                {
                    s_objid = "0";
                }
                s_sql_2 = s_sql_2.Replace("{objectid}", s_objid);
                if (s_objcat != null)
                {
                    s_sql_2 = s_sql_2.Replace("{kategori}", s_objcat);
                    s_sql_2 = s_sql_2.Replace("{bruker_omrade}", cStartData.ValidAreaCodes(s_objcat));
                }

                UpdateDataTable(ref dt, s_sql_2);
                // The PRIV_A list gets an extra "%" entry with a localised caption; this needs the
                // query to return at least two columns.
                if (slistnavn == "PRIV_A")
                {
                    DataRow dr = dt.NewRow();
                    dr[0] = "%";
                    dr[1] = cJTApplicationText.GetUserMessage("ALLDEPVIS");
                    dt.Rows.Add(dr);
                }

                // Value and display members are set only on the first bind. Later fills reset the
                // data source to null before assigning the new table and keep the earlier member
                // names.
                if (thiseditor.DataSource == null)
                {
                    thiseditor.DataSource = dt;
                    if (dt.Columns.Count > 0)
                    {
                        thiseditor.ValueMember = dt.Columns[i_kodekol].ColumnName;
                        // If visningkol points past the last column, column 0 is shown instead, so
                        // a one-column query shows its value column.
                        if (dt.Columns.Count > i_visningkol)
                        {
                            thiseditor.DisplayMember = dt.Columns[i_visningkol].ColumnName;
                        }
                        else
                        {
                            thiseditor.DisplayMember = dt.Columns[0].ColumnName;
                        }
                    }
                    else
                    {
                        thiseditor.DataSource = null;
                        thiseditor.DataSource = dt;
                    }
                }
                else
                {
                    thiseditor.DataSource = null;
                    thiseditor.DataSource = dt;
                }
            }
        }

        /// <summary>
        /// The shorter overloads load into this item itself and pass no explicit SQL, so the
        /// definition comes from the control's ControlLOV.
        /// </summary>
        public void InitializeLookUp(DatabaseHandler conn, string slist, string scolh, int icolw, cControl jt_ctl)
        {
            InitializeLookUp(this, conn, slist, scolh, icolw, jt_ctl);
        }

        public void InitializeLookUp(RepositoryItemCheckedComboBoxEdit thiseditor, DatabaseHandler conn, string slist, string scolh, int icolw, cControl jt_ctl)
        {
            InitializeLookUp(thiseditor, conn, slist, scolh, icolw, jt_ctl, null);
        }

        /// <summary>
        /// Explicit SQL takes priority over the control's ControlLOV. The definition can take four
        /// forms, tested in this order: RESOURCE_ followed by a message key, STDLOV followed by an
        /// isylov code, a VALUES= literal list, or plain SQL. Exceptions are passed to the shared
        /// exception handler and not rethrown.
        /// </summary>
        public void InitializeLookUp(RepositoryItemCheckedComboBoxEdit thiseditor, DatabaseHandler conn, string slist, string scolh, int icolw, cControl jt_ctl, string s_chesql)
        {
            try
            {
                activeconn = conn;

                slistnavn = slist;
                scolheader = scolh;
                icolwidth = icolw;

                if (s_chesql != null)
                {
                    s_combosql = s_chesql;
                }
                else
                {
                    if (jt_ctl != null)
                    {
                        s_combosql = jt_ctl.ControlLOV;
                    }
                }

                // The length check guarantees Substring(0, 9) is valid; "RESOURCE_ABC" is looked
                // up as message key "ABC".
                if ((s_combosql != null) && ((s_combosql.Length > 8) && s_combosql.Substring(0, 9) == "RESOURCE_"))
                {
                    s_combosql = cJTApplicationText.GetUserMessage(s_combosql.Substring(9));
                    if (s_combosql == null)
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("COMBOCONTENTSNOTDEF") + " (" + s_combosql + ")");
                    }
                }
                else if ((s_combosql != null) && s_combosql.StartsWith("STDLOV"))
                {
                    // Substring(7) skips "STDLOV" and one separator character, so "STDLOV_land"
                    // looks up code LAND. If no row is found the definition stays as it was.
                    dtlovsetup = HelpClasses.GetDataTable("select * from isylov where kode = '" + s_combosql.Substring(7).ToUpper().Replace("'", "''") + "'");
                    if ((dtlovsetup != null) && (dtlovsetup.Rows.Count > 0))
                    {
                        s_combosql = dtlovsetup.Rows[0]["lovsql"].ToString();
                    }
                }

                // Reset here so a re-initialised item only becomes dynamic if the new SQL has
                // parameters.
                this.b_dynamic = false;

                if ((s_combosql != null) && (s_combosql.Length > 6) && (s_combosql.Substring(0, 7) == "VALUES="))
                {
                    // Literal value lists are bound by their ShortName and LongName properties and
                    // never reach PopulateCombo.
                    ArrayList values = cComboValues.DecodeComboValues(s_combosql);
                    thiseditor.DataSource = values;
                    thiseditor.ValueMember = "ShortName";
                    thiseditor.DisplayMember = "LongName";
                }
                else if ((s_combosql != null) && (s_combosql.Length > 0))
                {
                    int i_Beginning = 0;
                    int i_End = 0;

                    i_End = 0;

                    i_Beginning = s_combosql.IndexOf("{", 0);
                    i_End = s_combosql.IndexOf("}", i_Beginning + 1);

                    if ((i_Beginning > -1) && (i_End > -1) && (i_End > i_Beginning))
                    {
                        al_param = new ArrayList();

                        // Walks each {name} pair left to right. For "where a = {objectid} and b =
                        // {kategori}" the list becomes objectid, kategori and the item turns
                        // dynamic.
                        while ((i_Beginning > -1) && (i_End > -1))
                        {
                            if ((i_Beginning > -1) && (i_End > -1))
                            {
                                string s_par = s_combosql.Substring(i_Beginning + 1, i_End - i_Beginning - 1);
                                // bruker_omrade is left out because PopulateCombo fills it from
                                // area codes, not from row values.
                                if (s_par != "bruker_omrade")
                                {
                                    al_param.Add(s_par);
                                }
                            }
                            else
                            {
                                i_Beginning = -1;
                            }
                            i_Beginning = s_combosql.IndexOf("{", i_End + 1);
                            i_End = s_combosql.IndexOf("}", i_Beginning + 1);
                        }

                        if (al_param.Count > 0)
                        {
                            this.b_dynamic = true;
                        }
                    }

                    // Forces the first load even for non-dynamic SQL, with row placeholders still
                    // unreplaced except those PopulateCombo fills itself.
                    PopulateCombo(thiseditor, s_combosql, true);
                }
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
        }

        public cJTRepositoryItemCheckedComboBoxEdit(DatabaseHandler conn, string slist, string scolh, int icolw, cControl jt_ctl, bool b_showAllColumns)
        {
            // The control definition is kept in Tag for code that receives the repository item.
            this.Tag = jt_ctl;
            b_showAllCols = b_showAllColumns;
            InitializeLookUp(conn, slist, scolh, icolw, jt_ctl);
        }

        public cJTRepositoryItemCheckedComboBoxEdit(DatabaseHandler conn, string slist, string scolh, int icolw, cControl jt_ctl)
            : this(conn, slist, scolh, icolw, jt_ctl, false)
        {
        }

        /// <summary>
        /// Only records the category; nothing is loaded until InitializeLookUp is called, as the
        /// editor's constructor does.
        /// </summary>
        public cJTRepositoryItemCheckedComboBoxEdit(DatabaseHandler conn, string scolh, cControl jt_ctl, string s_cat)
        {
            s_objcat = s_cat;
        }
    }

    public class cJTCheckedComboBoxEdit : CheckedComboBoxEdit
    {
        private string s_listsql;

        private DatabaseHandler activeconn;
        private bool b_comboupdating = false;
        private cJTRepositoryItemCheckedComboBoxEdit thiseditor;
        private cControl fieldpos;
        private bool b_mand = false;

        public bool Mandatory
        {
            set { b_mand = value; }
            get { return b_mand; }
        }

        /// <summary>
        /// Returns "OK" or the error text, and also sets ErrorText so the editor shows the same
        /// message.
        /// </summary>
        public string Validate()
        {
            if (b_mand)
            {
                if ((EditValue == null) || (EditValue.ToString().Length == 0))
                {
                    ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE");
                    return ErrorText;
                }
            }
            ErrorText = "";
            return "OK";
        }

        public event EventHandler jtcombochanged;

        bool b_deleteallowed = true;

        public bool DeleteKeyAllowed
        {
            get { return b_deleteallowed; }
            set { b_deleteallowed = value; }
        }

        public string ListSQL
        {
            get { return s_listsql; }
            set { s_listsql = value; }
        }

        /// <summary>
        /// The chained constructors all end in the six-argument one; an argument passed as null
        /// falls back to the field definition or to no list.
        /// </summary>
        public cJTCheckedComboBoxEdit(DatabaseHandler conn) : this(conn, null, null, null, null) { }
        public cJTCheckedComboBoxEdit(DatabaseHandler conn, string s_sql) : this(conn, null, null, s_sql, null) { }
        public cJTCheckedComboBoxEdit(DatabaseHandler conn, cControl field, string s_cat, string s_sql) : this(conn, field, null, s_sql, null, s_cat) { }
        public cJTCheckedComboBoxEdit(DatabaseHandler conn, cControl field, string s_header, DataSet ds) : this(conn, field, s_header, null, ds) { }
        public cJTCheckedComboBoxEdit(DatabaseHandler conn, cControl field, string s_header, string s_sql, DataSet ds) : this(conn, field, s_header, s_sql, ds, null) { }

        public cJTCheckedComboBoxEdit(DatabaseHandler conn, cControl field, string s_header, string s_sql, DataSet ds, string s_cat)
        {
            activeconn = conn;
            fieldpos = field;

            // Explicit SQL wins over the field's ControlLOV. Without a field, a new cControl
            // carries the SQL so the helper and UpdateData(DataSet) always have a field to read.
            if (s_sql != null)
            {
                s_listsql = s_sql;
            }
            else if (fieldpos != null)
            {
                s_listsql = fieldpos.ControlLOV;
            }
            if (fieldpos == null)
            {
                fieldpos = new cControl();
                fieldpos.ControlLOV = s_listsql;
            }

            ToolTipController = new DevExpress.Utils.ToolTipController();
            ToolTipController.BeforeShow += new DevExpress.Utils.ToolTipControllerBeforeShowEventHandler(ToolTipController_BeforeShow);

            this.Properties.NullText = string.Empty;

            // The helper is built with the category-only constructor and then loads into this
            // control's Properties, so the helper keeps the SQL state while the visible editor
            // gets the data.
            thiseditor = new cJTRepositoryItemCheckedComboBoxEdit(conn, s_header, fieldpos, s_cat);
            thiseditor.InitializeLookUp(this.Properties, conn, "", s_header, 0, fieldpos, s_listsql);

            KeyDown += new KeyEventHandler(cJTLookUpEdit_KeyDown);
            EditValueChanged += new EventHandler(cJTLookUpEdit_EditValueChanged);
        }

        private void cJTLookUpEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (jtcombochanged != null)
            {
                // Refills set b_comboupdating, so value changes caused by reloading the list are
                // not reported to subscribers.
                if (!b_comboupdating)
                {
                    jtcombochanged(sender, e);
                }
            }
        }

        private void cJTLookUpEdit_KeyDown(object sender, KeyEventArgs e)
        {
            if (b_deleteallowed)
            {
                // Delete and Backspace clear the whole selection rather than a single check,
                // unless DeleteKeyAllowed is false.
                if ((e.KeyCode == Keys.Delete) || (e.KeyCode == Keys.Back))
                {
                    EditValue = null;
                }
            }

            if (cFunctionKeys.IsFunctionKey(e.KeyCode))
            {
                // Function keys go to the shared key handler; the key counts as handled only when
                // that handler returns true.
                if (cFunctionKeys.JTControlKeys(e.KeyCode, (Control)sender))
                {
                    e.Handled = true;
                }
            }
        }

        private void ToolTipController_BeforeShow(object sender, DevExpress.Utils.ToolTipControllerShowEventArgs e)
        {
            // A global setting turns off every tooltip for this editor.
            if (cStartData.ShowToolTip == false)
            {
                e.Show = false;
            }
        }

        public void ToolTipTxt(string TipText, bool b_DB)
        {
            // With b_DB true the text is used as given; otherwise it is a message key that is
            // looked up.
            if (b_DB)
            {
                this.ToolTip = TipText;
            }
            else
            {
                this.ToolTip = cJTApplicationText.GetUserMessage(TipText);
            }
        }

        /// <summary>
        /// Goes through the row-based PopulateCombo without the update flag, so the list reloads
        /// only when the helper is dynamic.
        /// </summary>
        public void UpdateData(DataRow dr)
        {
            b_comboupdating = true;

            thiseditor.PopulateCombo(this.Properties, dr);

            b_comboupdating = false;
        }

        public void UpdateData(DataSet ds)
        {
            b_comboupdating = true;
            // The DataSet's Tables indexer returns null for an unknown name, so a missing table or
            // an empty one leaves the list unchanged; only the first row is used.
            if (ds.Tables[fieldpos.FieldTable] != null)
            {
                if (ds.Tables[fieldpos.FieldTable].Rows.Count > 0)
                {
                    thiseditor.PopulateCombo(this.Properties, ds.Tables[fieldpos.FieldTable].Rows[0]);
                }
            }
            b_comboupdating = false;
        }

        public void UpdateData(string s_newobj)
        {
            UpdateData(s_newobj, null, false);
        }

        /// <summary>
        /// Returns without loading when the editor has no list SQL. An empty object code becomes
        /// "0", so "where id = {objectid}" runs as "where id = 0". With b_update true the list
        /// reloads even when the helper is not dynamic.
        /// </summary>
        public void UpdateData(string s_newobj, string s_objcat, bool b_update)
        {
            if (s_listsql == null)
            {
                return;
            }
            b_comboupdating = true;
            string s_code = s_newobj;
            if ((s_code == null) || (s_code.Length == 0))
            {
                s_code = "0";
            }
            string s_LkUpListSql = thiseditor.ComboSQL ?? s_listsql;

            s_LkUpListSql = s_LkUpListSql.Replace("{objectid}", s_code.Replace("'", "''"));
            // {code} is another name for the object code and gets the same quoted value as
            // {objectid}.
            s_LkUpListSql = s_LkUpListSql.Replace("{code}", s_code.Replace("'", "''"));
            if (s_objcat != null)
            {
                s_LkUpListSql = s_LkUpListSql.Replace("{kategori}", s_objcat.Replace("'", "''"));
                s_LkUpListSql = s_LkUpListSql.Replace("{bruker_omrade}", cStartData.ValidAreaCodes(s_objcat));
            }

            thiseditor.PopulateCombo(this.Properties, s_LkUpListSql, b_update);
            b_comboupdating = false;
        }
    }
}
