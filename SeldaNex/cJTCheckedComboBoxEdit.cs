/*
 * Provides a DevExpress checked combo box whose items come from SQL, a resource text, a standard
 * list definition in isylov, or an inline VALUES= list. The repository item class resolves that
 * source once in InitializeLookUp and records any {name} placeholders. It then loads the query
 * through the connection into a DataTable bound to a target editor's properties. The control class
 * creates such a repository item with its category, initializes it against its own Properties, and
 * later reloads the list through UpdateData, filling placeholders from a row, a data set or an
 * object id. While a reload runs, a flag suppresses the control's jtcombochanged event, and
 * Validate enforces a mandatory value.
 */
using System;
using System.Linq;
using System.Collections;
using JTWin32;
using System.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using JTDBConn;
using DevExpress.XtraEditors.Controls;
using JTUserMessage;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;
using JTLib;

// Comboboxing i JTForm

namespace SeldaNex
{
    /// <summary>
    /// Repository editor for check combo box, must be defined seperately to be able to use the correct data for the combo
    /// </summary>
    public class cJTRepositoryItemCheckedComboBoxEdit : RepositoryItemCheckedComboBoxEdit
    {
        // Dynamic combo means containing parameters, and must be handled externally
        private bool b_dynamic = false;
        /// <summary>
        /// Object id substituted for {objectid}; PopulateCombo sets it to "0" when empty, so the
        /// query always gets a value there.
        /// </summary>
        private string s_objid = null;
        /// <summary>
        /// Category used for {kategori} and to choose area codes for {bruker_omrade}; only the
        /// four-argument constructor sets it.
        /// </summary>
        private string s_objcat = null;
        /// <summary>
        /// Placeholder names found in the SQL, except bruker_omrade; PopulateCombo(DataRow) fills
        /// them from row columns of the same name.
        /// </summary>
        private ArrayList al_param = null;
        private cDBConn activeconn;
        private string slistnavn;
        /// <summary>
        /// Resolved list source after RESOURCE_ and STDLOV expansion; exposed through ComboSQL so
        /// the control reloads from this rather than from its raw text.
        /// </summary>
        private string s_combosql;
        internal string ComboSQL { get { return s_combosql; } }
        private string scolheader;
        private int icolwidth;
        private bool b_showAllCols;
        /// <summary>
        /// Row from isylov for a STDLOV source; it supplies the code and display column indexes
        /// used when binding.
        /// </summary>
        private DataTable dtlovsetup =  null;
        /// <summary>
        /// Tags the item with its control, then resolves and loads the list at once against this
        /// item itself.
        /// </summary>
        public cJTRepositoryItemCheckedComboBoxEdit(cDBConn conn, string slist, string scolh, int icolw, cControl jt_ctl, bool b_showAllColumns)
        {
            this.Tag = jt_ctl;
            b_showAllCols = b_showAllColumns;
            InitializeLookUp(conn, slist, scolh, icolw, jt_ctl);
        }

        public cJTRepositoryItemCheckedComboBoxEdit(cDBConn conn, string slist, string scolh, int icolw, cControl jt_ctl)
            : this(conn, slist, scolh, icolw, jt_ctl, false)
        {
        }

        /// <summary>
        /// Only stores the category; the caller must then call InitializeLookUp, which sets the
        /// connection and SQL, before any PopulateCombo.
        /// </summary>
        public cJTRepositoryItemCheckedComboBoxEdit(cDBConn conn, string scolh, cControl jt_ctl, string s_cat)
        {
            // To update the checkcombo when you change subcategory in search rows
            s_objcat = s_cat;
        }

        public bool Dynamic
        {
            get { return b_dynamic; }
            set { b_dynamic = value; }
        }

        public string LookUpObjectid
        {
            get { return s_objid; }
            set { s_objid = value; }
        }
        

        /// <summary>
        /// Clears and refills dt from s_sql. GetDataTable reports failure by returning text other
        /// than "OK", which is turned into a cDBException and shown to the user, so errors never
        /// reach the caller and dt may stay empty.
        /// </summary>
        private void UpdateDataTable(ref DataTable dt, string s_sql)
        {
            string result = "OK";
            try
            {
                if (dt.Rows.Count > 0)
                {
                    dt.Rows.Clear();
                }
                result = activeconn.GetDataTable(ref dt, s_sql);
                if (result != "OK")
                {
                    throw new cDBException(result);
                }
            }
            catch (cDBException derr)
            {
                cUserMessage.ShowMessage(derr.JTMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ExceptionHandling(err);
            }
        }

        public void PopulateCombo(DataRow dr)
        {
            PopulateCombo(this, dr);
        }

        /// <summary>
        /// Fills each recorded placeholder from the row column of the same name, doubling single
        /// quotes; for example {avd} with row value O'Hara becomes O''Hara. Placeholders without a
        /// matching column stay in the text for the next step.
        /// </summary>
        public void PopulateCombo(RepositoryItemCheckedComboBoxEdit thiseditor, DataRow dr)
        {
            string s_paramsql = s_combosql;
            if (al_param != null)
            {
                for (int p = 0; p < al_param.Count; p++)
                {
                    if (dr.Table.Columns.Contains(al_param[p].ToString()))
                    {
                        s_paramsql = s_paramsql.Replace("{" + al_param[p] + "}", dr[al_param[p].ToString()].ToString().Replace("'", "''"));
                    }
                }
            }

            PopulateCombo(thiseditor, s_paramsql);
        }

        public void PopulateCombo(string s_sql)
        {
           PopulateCombo(this, s_sql);
        }

        public void PopulateCombo(RepositoryItemCheckedComboBoxEdit thiseditor, string s_sql)
        {
            PopulateCombo(thiseditor, s_sql, false);
        }

        // Dynamic comboupdate
        public void PopulateCombo(RepositoryItemCheckedComboBoxEdit thiseditor, string s_sql, bool b_update)
        {
            // Nothing is reloaded unless the source has row parameters or the caller forces it
            // with b_update, so a static list loaded at initialization is not queried again.
            if (b_dynamic || b_update)
            {
                // Value and display column indexes default to 0 and 1; a STDLOV setup can override
                // them, e.g. kodekol "2" and an empty visningkol give value column 2 and display
                // column 1.
                int kode = 0;
                int visning = 1;
                DataTable dt = new DataTable();
                string s_listsql = s_sql;
                if (dtlovsetup != null && dtlovsetup.Rows.Count > 0)
                {
                    kode = dtlovsetup.Rows[0]["kodekol"].ToString().Length > 0 ? Convert.ToInt32(dtlovsetup.Rows[0]["kodekol"]) : 0;
                    visning = dtlovsetup.Rows[0]["visningkol"].ToString().Length > 0 ? Convert.ToInt32(dtlovsetup.Rows[0]["visningkol"]) : 1;
                }
                // This replaces {bruker_omrade} with the category's area codes, or with the "U"
                // area codes when no category is set.
                s_listsql = s_listsql.Replace("{bruker_omrade}", cStartData.ValidAreaCodes(s_objcat ?? "U"));             
                // Language-neutral column names are rewritten to the current language, e.g. suffix
                // NO turns beskrivelse_lang into beskrivelse_no.
                s_listsql = s_listsql.Replace("beskrivelse_lang", "beskrivelse_" + cStartData.LangSuffix.ToLower());
                s_listsql = s_listsql.Replace("ledetekst_lang", "ledetekst_" + cStartData.LangSuffix.ToLower());
                // An unset object id becomes "0" so the first load of an object-dependent list
                // still has a value in place of {objectid}.
                if (s_objid == null || s_objid.Length == 0)
                {
                    s_objid = "0";
                }
                // Quotes in the id are doubled before it replaces {objectid}; {kategori} is filled
                // only when a category is set, otherwise it stays in the text.
                s_listsql = s_listsql.Replace("{objectid}", s_objid.Replace("'", "''"));
                if (s_objcat != null)
                {
                    s_listsql = s_listsql.Replace("{kategori}", s_objcat.Replace("'", "''"));
                    s_listsql = s_listsql.Replace("{bruker_omrade}", cStartData.ValidAreaCodes(s_objcat));
                }
                UpdateDataTable(ref dt, s_listsql);
                // For the PRIV_A list an extra entry with value "%" and the ALLDEPVIS text is
                // appended after the query rows, written into the first two columns.
                if (slistnavn == "PRIV_A")
                {
                    // Set allow none for users with some higher rights
                    DataRow dr = dt.NewRow();
                    dr[0] = "%";
                    dr[1] = cJTApplicationText.GetUserMessage("ALLDEPVIS");
                    dt.Rows.Add(dr);
                }
                // Value and display members are set only on the first binding; later loads just
                // rebind the new table and keep those members.
                if (thiseditor.DataSource == null)
                {
                    thiseditor.DataSource = dt;
                    // Valuemember defined in layout control ?
                    // Displaymember defined in layout control ?
                    if (dt.Columns.Count > 0)
                    {
                        thiseditor.ValueMember = dt.Columns[kode].ColumnName;
                        // If visning points past the last column, the first column is shown
                        // instead; e.g. a one-column result uses that column for both value and
                        // display.
                        if (dt.Columns.Count > visning)
                        {
                            thiseditor.DisplayMember = dt.Columns[visning].ColumnName;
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
                    // Reinitialize combo
                    thiseditor.DataSource = null;
                    thiseditor.DataSource = dt;
                }
            }
        }

        public void InitializeLookUp(cDBConn conn, string slist, string scolh, int icolw, cControl jt_ctl)
        {
            InitializeLookUp(this, conn, slist, scolh, icolw, jt_ctl);
        }

        public void InitializeLookUp(RepositoryItemCheckedComboBoxEdit thiseditor, cDBConn conn, string slist, string scolh, int icolw, cControl jt_ctl)
        {
            InitializeLookUp(thiseditor, conn, slist, scolh, icolw, jt_ctl, null);
        }

        /// <summary>
        /// Resolves the list source and loads it into thiseditor, storing connection, list name and
        /// SQL on this item for later reloads. Non-VALUES sources load at once with b_update true,
        /// so placeholders get objectid 0 and the stored category. Any exception is reported
        /// through cUserMessage rather than thrown.
        /// </summary>
        public void InitializeLookUp(RepositoryItemCheckedComboBoxEdit thiseditor, cDBConn conn, string slist, string scolh, int icolw, cControl jt_ctl, string s_chesql)
        {
            try
            {
                activeconn = conn;
                slistnavn = slist;
                scolheader = scolh;
                icolwidth = icolw;
                // An explicit SQL argument takes priority over the control's ControlLOV.
                if (s_chesql != null)
                {
                    // Allow checkcombo to differ from lookup
                    s_combosql = s_chesql;
                }
                else if (jt_ctl != null)
                {
                    s_combosql = jt_ctl.ControlLOV;
                }
                // With the RESOURCE_ prefix, the text after the nine-character prefix is a key
                // whose application text becomes the SQL.
                if (s_combosql != null && s_combosql.Length > 8 && s_combosql.Substring(0, 9) == "RESOURCE_")
                {
                    s_combosql = cJTApplicationText.GetUserMessage(s_combosql.Substring(9));
                    if (s_combosql == null)
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("COMBOCONTENTSNOTDEF") + " (" + s_combosql + ")");
                    }
                }
                else if (s_combosql != null && s_combosql.StartsWith("STDLOV"))
                {
                    // Standard lov
                    dtlovsetup = HelpClasses.GetDataTable("select * from isylov where kode = '" + s_combosql.Substring(7).ToUpper().Replace("'", "''") + "'");
                    // A STDLOV source is looked up in isylov by the upper-cased text after
                    // "STDLOV" and one separator, so STDLOV_AVD uses code AVD. When a row exists,
                    // its lovsql replaces the source and the row is kept in dtlovsetup for column
                    // indexes; otherwise the STDLOV text stays as the SQL.
                    if (dtlovsetup != null && dtlovsetup.Rows.Count > 0)
                    {
                        s_combosql = dtlovsetup.Rows[0]["lovsql"].ToString();
                    }
                }

                // Reset before parsing so a reinitialized item is dynamic only if its new source
                // has parameters.
                b_dynamic = false;
                // Unfortunately LookUp need all contents at opening
                // if contains {} its a dynamic combo to be handled later
                if (s_combosql != null && s_combosql.Length > 6 && s_combosql.Substring(0, 7) == "VALUES=")
                {
                    // VALUES= lists are decoded in memory and bound by the ShortName and LongName
                    // members of each item; no query is run.
                    ArrayList dt = cJTComboBox.DecodeComboValues(s_combosql);
                    thiseditor.DataSource = dt;
                    thiseditor.ValueMember = "ShortName";
                    thiseditor.DisplayMember = "LongName";
                }
                else if (s_combosql != null && s_combosql.Length > 0)
                {
                    int i = 0;
                    int j = 0;
                    j = 0;
                    // Parse for dynamic parameters
                    i = s_combosql.IndexOf("{", 0);
                    j = s_combosql.IndexOf("}", i + 1);
                    // Each name between braces is collected, e.g. where id={objectid} and omr in
                    // ({bruker_omrade}) yields only objectid, since bruker_omrade is filled from
                    // start data rather than from a row.
                    if (i > -1 && j > -1 && j > i)
                    {
                        // Dynamic
                        al_param = new ArrayList();
                        while (i > -1 && j > -1)
                        {
                            if (i > -1 && j > -1)
                            {
                                // Match found, dynamic
                                string s_param = s_combosql.Substring(i + 1, j - i - 1);
                                if (s_param != "bruker_omrade")
                                {
                                    al_param.Add(s_param);
                                }
                            }
                            else
                            {
                                // End of text
                                i = -1;
                            }
                            // Searching resumes after the last closing brace; the loop stops when
                            // no further opening or closing brace is found.
                            i = s_combosql.IndexOf("{", j + 1);
                            j = s_combosql.IndexOf("}", i + 1);
                        }
                        // Only a source with at least one row parameter is marked dynamic, so SQL
                        // containing just {bruker_omrade} is not reloaded unless a reload is
                        // forced.
                        if (al_param.Count > 0)
                        {
                            b_dynamic = true;
                        }
                    }

                    // Populate combo as well
                    PopulateCombo(thiseditor, s_combosql, true);
                }
            }
            catch (Exception err)
            {
                cUserMessage.ExceptionHandling(err);
            }
        }
    }


    /// <summary>
    /// The class itself, this is the class to be used in JTLib
    /// </summary>
    public class cJTCheckedComboBoxEdit : CheckedComboBoxEdit
    {

        /// <summary>
        /// Raw list source given at construction or through ListSQL; UpdateData(string, string,
        /// bool) does nothing while it is null.
        /// </summary>
        private string s_listsql;
        private cDBConn activeconn;
        /// <summary>
        /// Repository item that holds the resolved SQL and parameters; it binds its results into
        /// this control's Properties, not into itself.
        /// </summary>
        private cJTRepositoryItemCheckedComboBoxEdit thiseditor;
        /// <summary>
        /// Control descriptor supplying ControlLOV and FieldTable; replaced by a blank one carrying
        /// the SQL when none is given, so the repository item can still read it.
        /// </summary>
        private cControl fieldpos;

        private bool b_deleteallowed = true;
        // Temporary sign while updating the lookup, to avoid call of the event combochanged
        private bool b_comboupdating = false;

        private bool b_mand = false;

        public cJTCheckedComboBoxEdit(cDBConn conn)
            : this(conn, null, null, null, null)
        {

        }

        public cJTCheckedComboBoxEdit(cDBConn conn, string s_sql)
            : this(conn, null, null, s_sql, null)
        {

        }

        public cJTCheckedComboBoxEdit(cDBConn conn, cControl field, string s_cat, string s_sql)
            : this(conn, field, null, s_sql, null, s_cat)
        {

        }

        public cJTCheckedComboBoxEdit(cDBConn conn, cControl field, string s_header, DataSet ds)
            : this(conn, field, s_header, null, ds)
        { }

        public cJTCheckedComboBoxEdit(cDBConn conn, cControl field, string s_header, string s_sql, DataSet ds)
            : this(conn, field, s_header, s_sql, ds, null)
        {
        }

        /// <summary>
        /// Picks the SQL from s_sql or the field's ControlLOV, then initializes the repository item
        /// against this.Properties with that SQL passed explicitly, so it wins over ControlLOV. The
        /// empty list name means the PRIV_A extra row never applies here.
        /// </summary>
        public cJTCheckedComboBoxEdit(cDBConn conn, cControl field, string s_header, string s_sql, DataSet ds, string s_cat)
        {
            this.activeconn = conn;
            this.fieldpos = field;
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

            // Tooltip display is then gated by cStartData.ShowToolTip in
            // ToolTipController_BeforeShow.
            this.ToolTipController = new DevExpress.Utils.ToolTipController();
            this.ToolTipController.BeforeShow += new DevExpress.Utils.ToolTipControllerBeforeShowEventHandler(ToolTipController_BeforeShow);
            this.Properties.NullText = string.Empty;

            // Created with the category constructor first, so the category is in place before
            // InitializeLookUp runs the first load.
            thiseditor = new cJTRepositoryItemCheckedComboBoxEdit(conn, s_header, fieldpos, s_cat);
            thiseditor.InitializeLookUp(this.Properties, conn, "", s_header, 0, fieldpos, s_listsql);
            this.KeyDown += new KeyEventHandler(cJTLookUpEdit_KeyDown);
            this.EditValueChanged += new EventHandler(cJTLookUpEdit_EditValueChanged);
        }

        public bool Mandatory
        {
            get { return b_mand; }
            set { b_mand = value; }
        }

        /// <summary>
        /// Returns "OK" or the error text, which is also placed in ErrorText; a null or empty value
        /// fails only when Mandatory is set.
        /// </summary>
        public string Validate()
        {
            if (b_mand && (this.EditValue == null || this.EditValue.ToString().Length == 0))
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

        /// event combochanged
        event EventHandler comboChanged;

        public event EventHandler jtcombochanged
        {
            add { comboChanged += value; }
            remove { comboChanged -= value; }
        }

        /// <summary>
        /// Forwards value changes to jtcombochanged subscribers except while UpdateData is
        /// reloading the list.
        /// </summary>
        private void cJTLookUpEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (comboChanged != null && !b_comboupdating)
            {
                comboChanged(sender, e);
            }
        }

        /// <summary>
        /// Delete and Backspace clear the value when DeleteKeyAllowed is set; function keys go to
        /// cFunctionKeys.JTControlKeys, and the key is marked handled only if that returns true.
        /// </summary>
        private void cJTLookUpEdit_KeyDown(object sender, KeyEventArgs e)
        {
            // Allow delete of the lookup value
            if (b_deleteallowed && (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back))
            {
                this.EditValue = null;
            }
            if (cFunctionKeys.IsFunctionKey(e.KeyCode))
            {
                if (cFunctionKeys.JTControlKeys(e.KeyCode, (Control)sender))
                {
                    e.Handled = true;
                }
            }
        }

        private void ToolTipController_BeforeShow(object sender, DevExpress.Utils.ToolTipControllerShowEventArgs e)
        {
            if (!cStartData.ShowToolTip)
            {
                e.Show = false;
            }
            else
            {
            }
        }

        /// <summary>
        /// When b_DB is true, TipText is already the text to show; otherwise it is a key looked up
        /// with GetUserMessage.
        /// </summary>
        public void ToolTipTxt(string TipText, bool b_DB)
        {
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
        /// Define delete of value allowed, called externaly due to validation needs
        /// </summary>
        public bool DeleteKeyAllowed
        {
            get { return b_deleteallowed; }
            set { b_deleteallowed = value; }
        }

        /// <summary>
        /// Get and set the sql code for the combo contents
        /// </summary>
        public string ListSQL
        {
            get { return s_listsql; }
            set { s_listsql = value; }
        }

        /// <summary>
        /// Populate combo with parent specific list, used in HMS-forms
        /// </summary>
        public void UpdateData(DataRow dr)
        {
            // Turn off event handling while changing
            b_comboupdating = true;
            // Placeholders are filled from the row's columns; PopulateCombo then reloads only if
            // the source was parsed as dynamic.
            thiseditor.PopulateCombo(this.Properties, dr);
            b_comboupdating = false;
        }

        /// <summary>
        /// Update combo using field position defined earlier
        /// </summary>
        public void UpdateData(DataSet ds)
        {
            // Turn off event handling while changing
            b_comboupdating = true;
            // Uses the first row of the table named by fieldpos.FieldTable; a missing or empty
            // table leaves the list unchanged.
            if (ds.Tables[fieldpos.FieldTable] != null && ds.Tables[fieldpos.FieldTable].Rows.Count > 0)
            {
                thiseditor.PopulateCombo(this.Properties, ds.Tables[fieldpos.FieldTable].Rows[0]);
            }
            b_comboupdating = false;
        }

        /// <summary>
        /// Update the contents at runtime
        /// </summary>
        public void UpdateData(string s_newobj)
        {
            // Forwards with no category and without forcing, so a non-dynamic list is not
            // reloaded.
            UpdateData(s_newobj, null, false);

        }

        /// <summary>
        /// Starts from the repository item's resolved SQL so RESOURCE_ and STDLOV sources are
        /// honored, then fills {objectid} and {code} with the id ("0" when empty) and {kategori}
        /// when a category is given. For example UpdateData("12", "A", true) turns id={code} into
        /// id=12 and forces a reload.
        /// </summary>
        public void UpdateData(string s_newobj, string s_objcat, bool b_update)
        {
            // Returning before the flag is set keeps b_comboupdating from being left true.
            if (s_listsql == null)
            {
                return;
            }
            // Turn off event handling while changing
            b_comboupdating = true;
            string s_objid = s_newobj;
            if (s_objid == null || s_objid.Length == 0)
            {
                s_objid = "0";
            }

            string s_sql = thiseditor.ComboSQL ?? s_listsql;
            s_sql = s_sql.Replace("{objectid}", s_objid.Replace("'", "''"));
            s_sql = s_sql.Replace("{code}", s_objid.Replace("'", "''"));
            if (s_objcat != null)
            {
                s_sql = s_sql.Replace("{kategori}", s_objcat.Replace("'", "''"));
                // The category replacement runs before the repository item's own area
                // replacement, so here {bruker_omrade} is filled with this category's area codes.
                s_sql = s_sql.Replace("{bruker_omrade}", cStartData.ValidAreaCodes(s_objcat));
            }
            thiseditor.PopulateCombo(this.Properties, s_sql, b_update);
            b_comboupdating = false;
        }
    }
}
