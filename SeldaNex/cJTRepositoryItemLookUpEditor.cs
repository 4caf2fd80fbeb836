/*
 * Extends the DevExpress lookup repository item so that its dropdown list is filled from a
 * configured list definition. InitializeLookUp reads the list text from a cControl and resolves
 * RESOURCE_ and STDLOV prefixes. It then either binds a fixed VALUES= list directly or scans the
 * SQL for {name} placeholders. A list with placeholders is marked dynamic and is reloaded by the
 * PopulateCombo overloads that take a DataRow. Those fill placeholders from the row, a parent row
 * or sibling search controls, then pass the SQL through ReplaceSQL to the final PopulateCombo.
 * That overload applies global text substitutions, loads rows through UpdateDataTable and, on
 * first binding, lays out the popup columns and width.
 */
using DevExpress.Data;
using DevExpress.Data.PivotGrid;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraPrinting;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using JTDBConn;

using JTLib;

using WELDEBEX;

using JTUserMessage;

namespace SeldaNex
{
    public class cJTRepositoryItemLookUpEditor : RepositoryItemLookUpEdit
    {
        /// <summary>
        /// True when the list SQL holds at least one placeholder besides {bruker_omrade};
        /// PopulateCombo only reloads data when this or its update flag is set.
        /// </summary>
        private bool b_dynamic;
        /// <summary>
        /// Passed to cJTGetDataLists.ReplaceSQLText as the object id when the SQL is finalized.
        /// </summary>
        private string s_objid;
        /// <summary>
        /// Placeholder names found between braces in the list SQL, in order of appearance; null
        /// when the SQL has none.
        /// </summary>
        private ArrayList al_param;
        private cDBConn activeconn;
        /// <summary>
        /// List name; the value PRIV_A makes PopulateCombo append an extra "%" row.
        /// </summary>
        private string slistnavn;
        /// <summary>
        /// List type from the control; ISYELISTBOX routes loading through cISYECommonSQL instead of
        /// the connection.
        /// </summary>
        private string s_lovtype;
        /// <summary>
        /// List SQL after prefix resolution, still holding its {name} placeholders; the DataRow
        /// overloads of PopulateCombo start from it on each call.
        /// </summary>
        private string s_combosql;
        /// <summary>
        /// Caption given to the display column.
        /// </summary>
        private string scolheader;
        /// <summary>
        /// Only set by the three-argument constructor; ReplaceSQL passes it to cCodeEquipRelations.
        /// </summary>
        private string sfieldname;

        /// <summary>
        /// Requested column width; in all-columns mode it also serves as a minimum popup width.
        /// </summary>
        private int icolwidth;
        /// <summary>
        /// When true and the result has more than one column, every column is added and sized
        /// individually.
        /// </summary>
        private bool b_showAllCols;

        /// <summary>
        /// Owning control, read by UpdateDataTable together with parenttype to skip loads while a
        /// grid is hidden.
        /// </summary>
        private object parent;
        private string parenttype;

        public bool Dynamic
        {
            get
            {
                return b_dynamic;
            }

            set
            {
                b_dynamic = value;
            }
        }

        public string LookUpObjectid
        {
            get
            {
                return s_objid;
            }

            set
            {
                s_objid = value;
            }
        }

        /// <summary>
        /// Fills dt with the result of s_sql, unless the parent is a cJTGridControl that is not
        /// visible, in which case dt is left untouched. Errors are shown to the user rather than
        /// thrown, so callers always keep a table, possibly empty or without columns.
        /// </summary>
        private void UpdateDataTable(ref DataTable dt, string s_sql)
        {
            string s_errtxt = "OK";
            bool b_visible = true;
            try
            {
                // The grid test compares the type string passed to the constructor, not the
                // object's runtime type; the cast to Control relies on that string matching.
                if (this.parent != null)
                {
                    if (this.parenttype == "cJTGridControl")
                    {
                        if (!((System.Windows.Forms.Control)this.parent).Visible)
                        {
                            b_visible = false;
                        }
                    }
                }
                if (b_visible)
                {
                    // Existing rows are removed so that repeated loads into the same table do not
                    // accumulate.
                    if (dt.Rows.Count > 0)
                    {
                        dt.Rows.Clear();
                    }
                    // Only statements beginning with "select", in any case, are run; any other
                    // text leaves dt cleared but not refilled.
                    if (s_sql.ToLower().StartsWith("select"))
                    {
                        // The connection returns "OK" on success and error text otherwise; non-OK
                        // text becomes a cDBException so the catch below shows it as a message.
                        s_errtxt = this.activeconn.GetDataTable(ref dt, s_sql);
                        if (s_errtxt != "OK")
                        {
                            throw new cDBException(s_errtxt);
                        }
                    }
                }
            }
            catch (cDBException dbex)
            {
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }

        /// <summary>
        /// Shorthand overloads that target this editor; the DataRow forms run in non-search mode
        /// because the form mode is null.
        /// </summary>
        public void PopulateCombo(DataRow dr, DataRow drparent)
        {
            this.PopulateCombo(this, dr, null, drparent);
        }

        public void PopulateCombo(DataRow dr)
        {
            this.PopulateCombo(this, dr, null);
        }

        /// <summary>
        /// Passing null for the parent row means placeholders are filled only from dr.
        /// </summary>
        public void PopulateCombo(RepositoryItemLookUpEdit thiseditor, DataRow dr, string s_formmode)
        {
            this.PopulateCombo(thiseditor, dr, s_formmode, null);
        }

        /// <summary>
        /// Builds the SQL for one load by replacing each {name} placeholder listed in al_param,
        /// then applies ReplaceSQL and hands the text to the loading overload. Every call starts
        /// again from s_combosql, so earlier substitutions do not carry over.
        /// </summary>
        public void PopulateCombo(RepositoryItemLookUpEdit thiseditor, DataRow dr, string s_formmode, DataRow drparent)
        {
            string s_temp = this.s_combosql;
            if (this.al_param != null)
            {
                for (int i = 0; i < this.al_param.Count; i++)
                {
                    if (s_formmode != "Search")
                    {
                        // Non-search mode: the value comes from dr, or from drparent when dr lacks
                        // the column or gives an empty string; single quotes are doubled so the
                        // value fits inside a quoted SQL literal.
                        string s_paramval = "";
                        // Check first in DataRow
                        if (dr != null && dr.Table != null && dr.Table.Columns.Contains(this.al_param[i].ToString()))
                        {
                            s_paramval = dr[this.al_param[i].ToString()].ToString().Replace("'", "''");
                        }

                        // Then in Parentdataset
                        if (s_paramval.Length == 0)
                        {
                            if (drparent != null && drparent.Table != null && drparent.Table.Columns.Contains(this.al_param[i].ToString()))
                            {
                                s_paramval = drparent[this.al_param[i].ToString()].ToString().Replace("'", "''");
                            }
                        }

                        // With no value, a quoted placeholder becomes an empty string and an
                        // unquoted one becomes 0; for example "where id = {id}" becomes "where id
                        // = 0" and "where kode = '{kode}'" becomes "where kode = ''".
                        if (s_paramval.Length == 0)
                        {
                            if (s_temp.Contains("'{" + this.al_param[i].ToString() + "}'"))
                            {
                                s_temp = s_temp.Replace("{" + this.al_param[i].ToString() + "}", "");
                            }
                            else
                            {
                                s_temp = s_temp.Replace("{" + this.al_param[i].ToString() + "}", "0");
                            }
                        }
                        else
                        {
                            s_temp = s_temp.Replace("{" + this.al_param[i].ToString() + "}", s_paramval);
                        }
                    }
                    // Search
                    else
                    {
                        // Search mode: the value is read from a sibling of the owner editor whose
                        // name matches the placeholder, ignoring case; a later match with a value
                        // overwrites an earlier one.
                        string s_paramval = "";
                        if (thiseditor.OwnerEdit != null && thiseditor.OwnerEdit.Parent != null)
                        {
                            foreach (Control ctl in thiseditor.OwnerEdit.Parent.Controls)
                            {
                                if (ctl.Name.ToLower() == this.al_param[i].ToString().ToLower())
                                {
                                    // A matching control that is not a BaseEdit fails the cast,
                                    // and its value is treated as the wildcard "%".
                                    try
                                    {
                                        if ((((DevExpress.XtraEditors.BaseEdit)ctl).EditValue != null))
                                        {
                                            s_paramval = ((DevExpress.XtraEditors.BaseEdit)ctl).EditValue.ToString();
                                        }
                                    }
                                    catch
                                    {
                                        s_paramval = "%";
                                    }
                                }
                            }
                        }
                        // A real value is handed to SubstituteParam in QuadaNix; an empty or "%"
                        // value widens the condition instead.
                        if (s_paramval.Length > 0 && s_paramval != "%")
                        {
                            s_temp = QuadaNix.cJTRepositoryItemLookUpEditor.SubstituteParam(s_temp, this.al_param[i].ToString(), s_paramval);
                        }
                        else
                        {
                            // Replacements run from most to least specific so the shorter patterns
                            // only catch what is left; "dept = '{dept}'" becomes "dept like '%'",
                            // "id = {id}" becomes "id <> 0", and other quoted or bare occurrences
                            // become '%' or 0.
                            s_temp = s_temp.Replace("= '{" + this.al_param[i].ToString() + "}'", "like '%'");
                            s_temp = s_temp.Replace("= {" + this.al_param[i].ToString() + "}", "<> 0");
                            s_temp = s_temp.Replace("'{" + this.al_param[i].ToString() + "}'", "'%'");
                            s_temp = s_temp.Replace("{" + this.al_param[i].ToString() + "}", "0");
                        }
                    }
                }
            }
            // ReplaceSQL runs after all placeholders are filled, using the same dr.
            s_temp = this.ReplaceSQL(s_temp, dr);

            this.PopulateCombo(thiseditor, s_temp);
        }

        /// <summary>
        /// Forwarding overloads; without b_update set, loading happens only for dynamic lists.
        /// </summary>
        public void PopulateCombo(string s_sql, bool b_update)
        {
            this.PopulateCombo(this, s_sql, b_update);
        }

        public void PopulateCombo(string s_sql)
        {
            this.PopulateCombo(this, s_sql);
        }

        public void PopulateCombo(RepositoryItemLookUpEdit thiseditor, string s_sql)
        {
            this.PopulateCombo(thiseditor, s_sql, false);
        }

        /// <summary>
        /// Loads and binds the list; nothing happens unless the list is dynamic or b_update is
        /// true. Value and display columns default to the first and second columns and can be
        /// overridden by the STDLOV setup row.
        /// </summary>
        public void PopulateCombo(RepositoryItemLookUpEdit thiseditor, string s_sql, bool b_update)
        {
            if (this.b_dynamic || b_update)
            {
                DataTable dt = new DataTable();
                string sql = s_sql;

                int valuemember = 0;
                int displaymember = 1;

                List<int> shownCols = new List<int>();

                Hashtable ht = new Hashtable();

                // With a STDLOV setup row, kodekol and visningkol pick the value and display
                // column indexes, falling back to 0 and 1 when empty; vistekolonner lists the
                // columns to show.
                if (this.dtlovsetup != null && this.dtlovsetup.Rows.Count > 0)
                {
                    // SQL text still starting with STDLOV is swapped for the setup row's lovsql.
                    if (sql.StartsWith("STDLOV"))
                    {
                        if (this.dtlovsetup != null && this.dtlovsetup.Rows.Count > 0)
                        {
                            sql = this.dtlovsetup.Rows[0]["lovsql"].ToString();
                        }
                    }

                    valuemember = this.dtlovsetup.Rows[0]["kodekol"].ToString().Length > 0 ? Convert.ToInt32(this.dtlovsetup.Rows[0]["kodekol"]) : 0;
                    displaymember = this.dtlovsetup.Rows[0]["visningkol"].ToString().Length > 0 ? Convert.ToInt32(this.dtlovsetup.Rows[0]["visningkol"]) : 1;

                    ArrayList vistekolonner = new ArrayList();
                    cObject.DecodeCommaSeparatedValues(ref vistekolonner, this.dtlovsetup.Rows[0]["vistekolonner"].ToString());
                    // Each entry is either "column:width" or just "column" with width 100; for
                    // example "0:50,2" shows column 0 at width 50 and column 2 at width 100.
                    // Non-numeric parts make Convert.ToInt32 throw, and a repeated column number
                    // makes Hashtable.Add throw.
                    for (int i = 0; i < vistekolonner.Count; i++)
                    {
                        vistekolonneroppsett vk = new vistekolonneroppsett();

                        if (vistekolonner[i].ToString().Contains(":"))
                        {
                            vk.kolonne = Convert.ToInt32(vistekolonner[i].ToString().Substring(0, vistekolonner[i].ToString().IndexOf(":")));
                            vk.bredde = Convert.ToInt32(vistekolonner[i].ToString().Substring(vistekolonner[i].ToString().IndexOf(":") + 1));
                        }
                        else
                        {
                            vk.kolonne = Convert.ToInt32(vistekolonner[i]);
                            vk.bredde = 100;
                        }

                        shownCols.Add(vk.kolonne);
                        ht.Add(vk.kolonne, vk);
                    }
                }

                // ISYELISTBOX lists take their rows from cISYECommonSQL using the unsubstituted
                // s_sql and swap the members, so column 1 is the value and column 0 the display
                // text, overriding any setup row.
                if (s_lovtype == "ISYELISTBOX")
                {
                    cISYECommonSQL.GetISYEComboBoxValues(ref dt, s_sql);

                    valuemember = 1;
                    displaymember = 0;
                }
                else
                {
                    // The user's area codes, the language-suffixed description and prompt columns,
                    // and the area field name and level are substituted before the generic
                    // ReplaceSQLText pass.
                    sql = sql.Replace("{bruker_omrade}", cStartData.ValidAreaCodes("U"));
                    sql = sql.Replace("beskrivelse_lang", "beskrivelse_" + cStartData.LangSuffix.ToLower());
                    sql = sql.Replace("ledetekst_lang", "ledetekst_" + cStartData.LangSuffix.ToLower());
                    sql = sql.Replace("pr_omradefield_rp", cFunctions.GetAreaCodeName());
                    sql = sql.Replace("pr_omradelevel_rp", cFunctions.GetAreaCodeLevel().ToString());

                    sql = cJTGetDataLists.ReplaceSQLText(this.activeconn, sql, this.s_objid, cStartData.JTUser, null, null);

                    this.UpdateDataTable(ref dt, sql);
                }

                // The PRIV_A list gets an extra row with "%" as value and the all-departments text
                // as display; a third column, if present, gets the combined text. The row needs at
                // least two columns in dt.
                if (this.slistnavn == "PRIV_A")
                {
                    DataRow dr = dt.NewRow();
                    dr[0] = "%";
                    dr[1] = cJTApplicationText.GetUserMessage("ALLDEPVIS");
                    if (dt.Columns.Count > 2)
                    {
                        dr[2] = "% - " + cJTApplicationText.GetUserMessage("ALLDEPVIS");
                    }
                    dt.Rows.Add(dr);
                }


                // Column setup happens only on the first binding; later calls clear DataSource and
                // bind the new table without touching the columns.
                if (thiseditor.DataSource == null)
                {
                    thiseditor.DataSource = dt;
                    if (dt.Columns.Count > 0)
                    {
                        // With a single column, that column serves as both value and display.
                        if (dt.Columns.Count > 1)
                        {
                            thiseditor.ValueMember = dt.Columns[valuemember].ColumnName;
                            thiseditor.DisplayMember = dt.Columns[displaymember].ColumnName;
                        }
                        else
                        {
                            thiseditor.ValueMember = dt.Columns[0].ColumnName;
                            thiseditor.DisplayMember = dt.Columns[0].ColumnName;
                        }

                        // In all-columns mode every result column is added at width 50 and then
                        // resized by position, with separate rules for index 0, index 1 and the
                        // rest. A column listed in vistekolonner always gets its configured width.
                        if (this.b_showAllCols && dt.Columns.Count > 1)
                        {
                            int totalColWidth = 0;
                            foreach (DataColumn dc in dt.Columns)
                            {
                                thiseditor.Columns.Add(new LookUpColumnInfo(dc.ColumnName, 50, ""));
                                if (dc.ColumnName == thiseditor.DisplayMember)
                                {
                                    thiseditor.Columns[thiseditor.Columns.Count - 1].Caption = this.scolheader;
                                }
                            }
                            int colcount = 0;
                            foreach (LookUpColumnInfo lc in thiseditor.Columns)
                            {
                                // First column when not listed: kode_skjult is hidden; with no
                                // vistekolonner it shows narrow at 40; otherwise it is hidden.
                                if (colcount == 0)
                                {

                                    if (shownCols.Contains(colcount))
                                    {
                                        if (ht.Contains(colcount))
                                        {
                                            vistekolonneroppsett vk = (vistekolonneroppsett)ht[colcount];
                                            lc.Width = vk.bredde;
                                            totalColWidth += lc.Width;
                                        }
                                        else
                                        {
                                            lc.Width = 200;
                                            totalColWidth += 200;
                                        }
                                    }
                                    else
                                    {
                                        if (lc.FieldName.ToLower() == "kode_skjult")
                                        {
                                            lc.Visible = false;
                                            lc.Width = 0;
                                            lc.Caption = "";
                                        }
                                        else if (shownCols.Count == 0)
                                        {
                                            lc.Width = 40;
                                            lc.Caption = "";
                                            totalColWidth += 40;
                                        }
                                        else
                                        {
                                            lc.Visible = false;
                                            lc.Width = 0;
                                            lc.Caption = "";
                                        }
                                    }
                                }
                                else if (colcount == 1)
                                {

                                    // Second column when not listed: icolwidth takes priority,
                                    // then 200 when there is no vistekolonner, else it is hidden.
                                    if (shownCols.Contains(colcount))
                                    {
                                        if (ht.Contains(colcount))
                                        {
                                            vistekolonneroppsett vk = (vistekolonneroppsett)ht[colcount];
                                            lc.Width = vk.bredde;
                                            totalColWidth += lc.Width;
                                        }
                                        else
                                        {
                                            lc.Width = 200;
                                            totalColWidth += 200;
                                        }
                                    }
                                    else
                                    {
                                        if (this.icolwidth > 0)
                                        {
                                            lc.Width = this.icolwidth;
                                            totalColWidth += this.icolwidth;
                                        }
                                        else if (shownCols.Count == 0)
                                        {
                                            lc.Width = 200;
                                            totalColWidth += 200;
                                        }
                                        else
                                        {
                                            lc.Visible = false;
                                            lc.Width = 0;
                                            lc.Caption = "";
                                        }
                                    }
                                }
                                else
                                {
                                    // Later columns: listed ones lose their caption; among
                                    // unlisted ones, disp is hidden but becomes the display
                                    // member, objectid is hidden, and others show at 200 only when
                                    // there is no vistekolonner.
                                    if (shownCols.Contains(colcount))
                                    {
                                        if (ht.Contains(colcount))
                                        {
                                            vistekolonneroppsett vk = (vistekolonneroppsett)ht[colcount];
                                            lc.Width = vk.bredde;
                                            totalColWidth += lc.Width;
                                        }
                                        else
                                        {
                                            lc.Width = 200;
                                            totalColWidth += 200;
                                        }
                                        lc.Caption = "";
                                    }
                                    else
                                    {
                                        if (lc.FieldName.ToLower() == "disp")
                                        {
                                            lc.Visible = false;
                                            lc.Width = 0;
                                            lc.Caption = "";
                                            thiseditor.DisplayMember = lc.FieldName;
                                        }
                                        else if (lc.FieldName.ToLower() == "objectid")
                                        {
                                            lc.Visible = false;
                                            lc.Width = 0;
                                            lc.Caption = "";
                                        }
                                        else if (shownCols.Count == 0)
                                        {
                                            lc.Width = 200;
                                            lc.Caption = "";
                                            totalColWidth += 200;
                                        }
                                        else
                                        {
                                            lc.Visible = false;
                                            lc.Width = 0;
                                            lc.Caption = "";
                                        }
                                    }
                                }
                                colcount++;
                            }
                            // Popup width is the larger of icolwidth and the summed widths; three
                            // columns with no setup and icolwidth 0 give 40 + 200 + 200 = 440,
                            // while icolwidth 150 makes the second column 150 and the total 390,
                            // which exceeds 150.
                            if (this.icolwidth > 0 && this.icolwidth > totalColWidth)
                            {
                                thiseditor.PopupWidth = (int)this.icolwidth;
                            }
                            else
                            {
                                thiseditor.PopupWidth = (int)totalColWidth;
                            }
                        }
                        else
                        {
                            // Otherwise only the display column is shown, with the header caption
                            // and icolwidth if set.
                            thiseditor.Columns.Add(new LookUpColumnInfo(thiseditor.DisplayMember));
                            thiseditor.Columns[0].Caption = this.scolheader;
                            if (this.icolwidth > 0)
                            {
                                thiseditor.Columns[0].Width = this.icolwidth;
                            }
                        }
                    }
                    else
                    {
                        // A result without columns, as after a skipped or failed load, is bound as
                        // is and gets no column layout.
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
        /// Parsed vistekolonner entry: column index and its popup width.
        /// </summary>
        private struct vistekolonneroppsett
        {
            public int kolonne;
            public int bredde;
        }

        /// <summary>
        /// Replaces the token equiprel anywhere in the SQL with the condition built by
        /// cCodeEquipRelations from sfieldname and dr; other SQL passes through unchanged.
        /// </summary>
        private string ReplaceSQL(string s_sql_in, DataRow dr)
        {
            string fixedSQL = s_sql_in;
            if (fixedSQL.Contains("equiprel"))
            {
                fixedSQL = fixedSQL.Replace("equiprel", cCodeEquipRelations.CodesRelWhere(this.sfieldname, dr));
            }
            return fixedSQL;
        }

        public void InitializeLookUp(cDBConn conn, string slist, string scolh, int icolw, cControl jt_ctl)
        {
            this.InitializeLookUp(this, conn, slist, scolh, icolw, jt_ctl);
        }

        /// <summary>
        /// Setup row from the isylov table for STDLOV lists; stays null for other lists, and
        /// PopulateCombo then uses the default column indexes.
        /// </summary>
        private DataTable dtlovsetup = null;
        /// <summary>
        /// Stores the list settings, resolves the list SQL and performs the first load. Any
        /// exception goes to the user message handler, leaving the editor partly initialized.
        /// </summary>
        public void InitializeLookUp(RepositoryItemLookUpEdit thiseditor, cDBConn conn, string slist, string scolh, int icolw, cControl jt_ctl)
        {
            try
            {
                this.activeconn = conn;
                this.slistnavn = slist;
                this.scolheader = scolh;               
                this.icolwidth = icolw;
                this.s_combosql = jt_ctl.ControlLOV;
                this.s_lovtype = jt_ctl.ControlLOVType;

                // RESOURCE_ prefix: the rest of the text is a key whose application text is the
                // real list content.
                if (this.s_combosql.Length > 8 && this.s_combosql.Substring(0, 9) == "RESOURCE_")
                {
                    this.s_combosql = cJTApplicationText.GetUserMessage(this.s_combosql.Substring(9));
                    if (this.s_combosql == null)
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("COMBOCONTENTSNOTDEF") + " (" + s_combosql + ")");
                    }
                }
                else if (this.s_combosql.StartsWith("STDLOV"))
                {
                    // STDLOV prefix: the code after the first seven characters is uppercased and
                    // looked up in isylov, and its lovsql becomes the list SQL; if nothing is
                    // found, the STDLOV text remains.
                    this.dtlovsetup = HelpClasses.GetDataTable("select * from isylov where kode = '" + s_combosql.Substring(7).ToUpper().Replace("'", "''") + "'");
                    if (this.dtlovsetup != null && this.dtlovsetup.Rows.Count > 0)
                    {
                        this.s_combosql = this.dtlovsetup.Rows[0]["lovsql"].ToString();
                    }
                }

                // Reset so a re-initialized editor counts as static until placeholders are found.
                this.b_dynamic = false;
                // VALUES= lists are decoded into ShortName/LongName items and bound once; since
                // b_dynamic stays false, later PopulateCombo calls without the update flag leave
                // them alone.
                if (this.s_combosql != null && this.s_combosql.Length > 6 && this.s_combosql.Substring(0, 7) == "VALUES=")
                {
                    ArrayList al_vallist = cJTComboBox.DecodeComboValues(this.s_combosql);
                    thiseditor.DataSource = al_vallist;
                    thiseditor.ValueMember = "ShortName";
                    thiseditor.DisplayMember = "LongName";
                    thiseditor.Columns.Add(new LookUpColumnInfo("LongName"));
                    thiseditor.Columns[0].Caption = this.scolheader;
                }
                else if (this.s_combosql != null && this.s_combosql.Length > 0)
                {
                    int i_start = 0;
                    int i_end = 0;
                    i_end = 0;

                    // Scans each {...} pair from left to right; for example "where a = {x} and b
                    // in {bruker_omrade}" yields ["x"], because bruker_omrade is filled in later
                    // by PopulateCombo.
                    i_start = this.s_combosql.IndexOf("{", 0);
                    i_end = this.s_combosql.IndexOf("}", i_start + 1);
                    if (i_start > -1 && i_end > -1 && i_end > i_start)
                    {
                        this.al_param = new ArrayList();
                        while (i_start > -1 && i_end > -1)
                        {
                            if (i_start > -1 && i_end > -1)
                            {
                                string s_param = this.s_combosql.Substring(i_start + 1, i_end - i_start - 1);
                                if (s_param != "bruker_omrade")
                                {
                                    this.al_param.Add(s_param);
                                }
                            }
                            else
                            {
                                i_start = -1;
                            }
                            i_start = this.s_combosql.IndexOf("{", i_end + 1);
                            i_end = this.s_combosql.IndexOf("}", i_start + 1);
                        }
                        // A list whose only placeholder is bruker_omrade stays static.
                        if (this.al_param.Count > 0)
                        {
                            this.b_dynamic = true;
                        }
                    }
                    // A dynamic list is first loaded with no row, so every placeholder becomes
                    // empty or 0; a static one is loaded once with the update flag forced.
                    if (this.b_dynamic)
                    {
                        this.PopulateCombo(thiseditor, null, "", null);
                    }
                    else
                    {
                        this.PopulateCombo(thiseditor, this.s_combosql, true);
                    }
                }
            }
            catch (Exception ex)
            {
                JTUserMessage.cUserMessage.ExceptionHandling(ex);
            }
        }

        /// <summary>
        /// Forwarding constructor with no parent, so loads are never skipped for visibility.
        /// </summary>
        public cJTRepositoryItemLookUpEditor(cDBConn conn, string slist, string scolh, int icolw, cControl jt_ctl, bool b_showAllColumns)
            : this(conn, slist, scolh, icolw, jt_ctl, b_showAllColumns, null, null)
        {
        }

        /// <summary>
        /// The parent fields and b_showAllCols are set before InitializeLookUp because the first
        /// load reads them for the visibility check and column layout. Tag keeps the source
        /// cControl.
        /// </summary>
        public cJTRepositoryItemLookUpEditor(cDBConn conn, string slist, string scolh, int icolw, cControl jt_ctl, bool b_showAllColumns, object in_parent, string in_parenttype)
        {
            this.parent = in_parent;
            this.parenttype = in_parenttype;

            this.Tag = jt_ctl;

            this.b_showAllCols = b_showAllColumns;


            this.InitializeLookUp(conn, slist, scolh, icolw, jt_ctl);

            this.KeyDown += new KeyEventHandler(cJTRepositoryItemLookUpEditor_KeyDown);
        }

        void cJTRepositoryItemLookUpEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
            }
        }

        /// <summary>
        /// Shortest full form: no parent, and only the display column shown.
        /// </summary>
        public cJTRepositoryItemLookUpEditor(cDBConn conn, string slist, string scolh, int icolw, cControl jt_ctl) : this(conn, slist , scolh, icolw, jt_ctl , false)
        {
        }

        /// <summary>
        /// Builds an editor without loading anything, since no list SQL is set here. It is the only
        /// constructor that sets sfieldname, which ReplaceSQL uses, and it turns on all-columns
        /// mode.
        /// </summary>
        public cJTRepositoryItemLookUpEditor(cDBConn conn, string scolh, cControl jt_ctl)
        {
            this.activeconn = conn;
            this.scolheader = scolh;
            this.sfieldname = jt_ctl.FieldName;

            b_showAllCols = true;
        }
    }
}
