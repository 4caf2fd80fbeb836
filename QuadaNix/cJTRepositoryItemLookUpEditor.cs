using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using FDVSQL;
using System.Data.SqlClient;
using FDVLib;
using DevExpress.XtraReports.UI;
using FDVUserMessage;
using DevExpress.Utils.Menu;
using CommonLibraries.DatabaseManager;

namespace QuadaNix
{
    //#######################
    // LookUpEdit
    //#######################
    //Sub class of RepositoryItemLookUpEdit with the ability to assign it's parameters (user defined attributes) instad of DevExpress part
    public class cJTRepositoryItemLookUpEditor : RepositoryItemLookUpEdit
    {
        bool b_dynamic = false; //dynamic source
        string s_objid;         //objectid that should be passed as a parameter. This parameter is not the same as the lovparameters
        ArrayList al_param = null; //will contain parameterized values (in SQL statement this values should be written between { and })
        DatabaseHandler activeconn;
        private string slistnavn;
        private string s_lovtype;
        private string s_combosql;
        private string scolheader;
        private string sfieldname;
        private int icolwidth;
        private bool b_showAllCols = false;

        private DataTable dtlovsetup = null;

        //Property dynamic defines whether dropdown will be built with one SQL statment or every time at popup building.
        public Boolean Dynamic
        {
            get { return b_dynamic; }
            set { b_dynamic = value; }
        }

        //Property LookUpObjectid holds the objectid that is passed as a parameter when the list is built.
        public String LookUpObjectid
        {
            get { return s_objid; }
            set { s_objid = value; }
        }

        //UpdateDataTables 
        //If sql staement begins with select, function populates DataTable given as a parameter
        private void UpdateDataTable(ref DataTable dt, string s_sql)
        {
            String retVal = "OK";
            DatabaseHandler conn = null;
            try
            {
                // Old rows are cleared first, so a statement that fails or is skipped leaves an
                // empty list rather than stale entries.
                if (dt.Rows.Count > 0)
                    dt.Rows.Clear();

                // Only statements beginning with "select" (in any case) are run. Any other text
                // leaves the table empty without reporting an error.
                if (s_sql.ToLower().StartsWith("select"))
                {
                    retVal = activeconn.GetDataTable(dt, s_sql);
                    if (retVal != "OK")
                    {
                        throw new DatabaseException(retVal);
                    }
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {
                conn?.Dispose();
            }
        }

        //#######################
        // PopulateCombo
        //#######################
        public void PopulateCombo(DataRow dr, DataRow drparent)
        {
            // These overloads all end in the full PopulateCombo, which uses this editor and, where
            // not given, no form mode and no parent row.
            PopulateCombo(this, dr, null, drparent);
        }

        public void PopulateCombo(DataRow dr)
        {
            PopulateCombo(this, dr, null);
        }

        //Function populates specified LookUpEdit
        //this one will always be used at SearchWindow creation to populate comboboxes with "search" mode
        public void PopulateCombo(RepositoryItemLookUpEdit thiseditor, DataRow dr, String s_formmode)
        {
            PopulateCombo(thiseditor, dr, s_formmode, null);
        }

        //Function populates specified LookUpEdit
        //this one will always be used at SearchWindow creation to populate comboboxes with "search" mode
        public void PopulateCombo(RepositoryItemLookUpEdit thiseditor, DataRow dr, String s_formmode, DataRow drparent)
        {
            //populate lookuped with new values

            //got sql statement
            String s_cb_sql = s_combosql;

            //=======================================
            //check and replace contained parameters
            //=======================================
            if (al_param != null)
            {
                for (int i = 0; i < al_param.Count; i++)
                {
                    //Incomming datarow
                    if (s_formmode != "Search") //not in search mode
                    {
                        String s_rowdata = "";
                        // The tag name must equal a column name of the row. Only when the row
                        // gives no value (missing column, null or empty) is the parent row tried.
                        if (dr != null && dr.Table != null && dr.Table.Columns.Contains(al_param[i].ToString()))
                            s_rowdata = dr[al_param[i].ToString()].ToString();

                        if (s_rowdata.Length == 0 && drparent != null && drparent.Table != null && drparent.Table.Columns.Contains(al_param[i].ToString()))
                            s_rowdata = drparent[al_param[i].ToString()].ToString();

                        //if incoming data row is null or has not data, always set it to 0 (if object is a number) toLov
                        if (s_rowdata.Length == 0)
                        {
                            //if sql statment ending is {lovparam} set empty string
                            if (s_cb_sql.Contains("'{" + al_param[i] + "}'"))
                                s_cb_sql = s_cb_sql.Replace("{" + al_param[i].ToString() + "}", "");
                            else
                                s_cb_sql = s_cb_sql.Replace("{" + al_param[i].ToString() + "}", "0");
                        }
                        else
                            s_cb_sql = SubstituteParam(s_cb_sql, al_param[i].ToString(), s_rowdata);
                    }
                    else //it is in search mode. Incoming data row is null
                    {
                        String s_modal_control_value = "";
                        if (thiseditor.OwnerEdit != null && thiseditor.OwnerEdit.Parent != null)
                        {
                            foreach (Control ctl in thiseditor.OwnerEdit.Parent.Controls)
                            {
                                if (ctl.Name.ToLower() == al_param[i].ToString().ToLower())
                                {
                                    try
                                    {
                                        if (((BaseEdit)ctl).EditValue != null)
                                            s_modal_control_value = ((BaseEdit)ctl).EditValue.ToString();
                                    }
                                    catch
                                    {
                                        // A control whose EditValue throws, or which is not a
                                        // BaseEdit, counts as "%". Like an empty value, that means
                                        // "no filter", so the tag is widened by the replacements
                                        // below.
                                        s_modal_control_value = "%"; //for listbox where edit value throw exception
                                    }
                                }
                            }
                        }
                        // With several controls of the same name the last match wins, because the
                        // loop does not stop at the first match.
                        if (s_modal_control_value.Length > 0 && s_modal_control_value != "%")
                            s_cb_sql = SubstituteParam(s_cb_sql, al_param[i].ToString(), s_modal_control_value);
                        else
                        {
                            // The order matters. "= '{p}'" and "= {p}" must be rewritten before
                            // the bare "'{p}'" and "{p}" forms, or those shorter patterns would
                            // already have consumed the tag. Example: "code = '{p}'" becomes "code
                            // like '%'", "id = {p}" becomes "id <> 0", and any other use becomes
                            // '%' or 0.
                            s_cb_sql = s_cb_sql.Replace("= '{" + al_param[i].ToString() + "}'", "like '%'");
                            s_cb_sql = s_cb_sql.Replace("= {" + al_param[i].ToString() + "}", "<> 0");
                            s_cb_sql = s_cb_sql.Replace("'{" + al_param[i].ToString() + "}'", "'%'");
                            s_cb_sql = s_cb_sql.Replace("{" + al_param[i].ToString() + "}", "0");
                        }
                    }
                }
            }
            else
            {
                //al_params is null

                //Is this a dynamic TILSTANDRE
                if (s_combosql == "TILSTANDRE")
                {
                    if (dr != null && dr.Table.TableName.ToUpper() == "PRO")
                    {
                        // Every code taken from the row has its single quotes doubled before being
                        // placed in a literal. The row's table must contain the code columns named
                        // here; otherwise the indexer throws.
                        s_cb_sql = "select objectid, beskrivelse from t160tilstander where paramnr = -3 and (pro_code = '" + dr["pro_code"].ToString().Replace("'", "''") + "' or (objectid in (select tilst_objectid from t161tilstander_verdi where job_objectid in (select objectid from t24jobb_historikk where pro_code = '" + dr["pro_code"].ToString().Replace("'", "''") + "')))) order by 2";
                        // The list now depends on the current row, so it is marked dynamic.
                        // DataSource is cleared so the next fill takes the first-fill branch and
                        // rebuilds the columns.
                        this.b_dynamic = true;
                        thiseditor.DataSource = null;
                    }
                    else if (dr != null && dr.Table.TableName.ToUpper() == "PROBLD")
                    {
                        s_cb_sql = "select objectid, beskrivelse from t160tilstander where paramnr = -3 and (probld_code = '" + dr["probld_code"].ToString().Replace("'", "''") + "' or (objectid in (select tilst_objectid from t161tilstander_verdi where job_objectid in (select objectid from t24jobb_historikk where probld_code = '" + dr["probld_code"].ToString().Replace("'", "''") + "')))) order by 2";
                        this.b_dynamic = true;
                        thiseditor.DataSource = null;
                    }
                    else if (dr != null && dr.Table.TableName.ToUpper() == "PROBLDFLOOR")
                    {
                        s_cb_sql = "select objectid, beskrivelse from t160tilstander where paramnr = -3 and ((probld_code = '" + dr["probld_code"].ToString().Replace("'", "''") + "' and probldfloor_code = '" + dr["probldfloor_code"].ToString().Replace("'", "''") + "') or (objectid in (select tilst_objectid from t161tilstander_verdi where job_objectid in (select objectid from t24jobb_historikk where probld_code = '" + dr["probld_code"].ToString().Replace("'", "''") + "' and probldfloor_code = '" + dr["probldfloor_code"].ToString().Replace("'", "''") + "')))) order by 2";
                        this.b_dynamic = true;
                        thiseditor.DataSource = null;
                    }
                    else if (dr != null && dr.Table.TableName.ToUpper() == "PROBLDFLAT")
                    {
                        s_cb_sql = "select objectid, beskrivelse from t160tilstander where paramnr = -3 and ((probld_code = '" + dr["probld_code"].ToString().Replace("'", "''") + "' and probldflat_code = '" + dr["probldflat_code"].ToString().Replace("'", "''") + "') or (objectid in (select tilst_objectid from t161tilstander_verdi where job_objectid in (select objectid from t24jobb_historikk where probld_code = '" + dr["probld_code"].ToString().Replace("'", "''") + "' and probldflat_code = '" + dr["probldflat_code"].ToString().Replace("'", "''") + "')))) order by 2";
                        this.b_dynamic = true;
                        thiseditor.DataSource = null;
                    }
                    else if (dr != null && dr.Table.TableName.ToUpper() == "PROBLDROM")
                    {
                        s_cb_sql = "select objectid, beskrivelse from t160tilstander where paramnr = -3 and ((probld_code = '" + dr["probld_code"].ToString().Replace("'", "''") + "' and probldrom_code = '" + dr["probldrom_code"].ToString().Replace("'", "''") + "') or (objectid in (select tilst_objectid from t161tilstander_verdi where job_objectid in (select objectid from t24jobb_historikk where probld_code = '" + dr["probld_code"].ToString().Replace("'", "''") + "' and probldrom_code = '" + dr["probldrom_code"].ToString().Replace("'", "''") + "')))) order by 2";
                        this.b_dynamic = true;
                        thiseditor.DataSource = null;
                    }
                    else if (dr != null && dr.Table.TableName.ToUpper() == "PROBLDZONE")
                    {
                        s_cb_sql = "select objectid, beskrivelse from t160tilstander where paramnr = -3 and ((probld_code = '" + dr["probld_code"].ToString().Replace("'", "''") + "' and probldzone_code = '" + dr["probldzone_code"].ToString().Replace("'", "''") + "') or (objectid in (select tilst_objectid from t161tilstander_verdi where job_objectid in (select objectid from t24jobb_historikk where probld_code = '" + dr["probld_code"].ToString().Replace("'", "''") + "' and probldzone_code = '" + dr["probldzone_code"].ToString().Replace("'", "''") + "')))) order by 2";
                        this.b_dynamic = true;
                        thiseditor.DataSource = null;
                    }
                }
            }

            //replace {equiprel}
            s_cb_sql = ReplaceSQL(s_cb_sql, dr);

            //================================================
            //update list
            //================================================

            PopulateCombo(thiseditor, s_cb_sql);
        }


        //This one (three parameters) will always be used during object run in, in PopulateGrid
        public void PopulateCombo(String s_sql, bool b_update)
        {
            PopulateCombo(this, s_sql, b_update);
        }

        //This one (two parameters) will always be used when PopulateCombo two or three without AL_Parameters
        public void PopulateCombo(String s_sql)
        {
            PopulateCombo(this, s_sql);
        }

        public void PopulateCombo(RepositoryItemLookUpEdit thiseditor, String s_sql)
        {
            PopulateCombo(thiseditor, s_sql, false);
        }

        //This one (three parameters) will always be used during object run in, in PopulateGrid
        public void PopulateCombo(RepositoryItemLookUpEdit thiseditor, String s_sql, bool b_update)
        {
            //only update if source is dynamic (there is a {} tag in source) or this parameter is true
            if (b_dynamic || b_update)
            {
                DataTable dt_list = new DataTable();

                //got sql statement
                String s_cb_sql = s_sql;

                //lovsetup parameters
                int i_kodekol = 0;
                int i_disp = 1;
                List<int> colwidth_set_from_sql = new List<int>();
                Hashtable ht_colwidth_from_sql = new Hashtable();

                // Settings from isylov (the lovsetup table) apply only when InitializeLookUp found
                // a row for the STDLOV code. Otherwise column 0 is the value and column 1 the
                // display text.
                if (this.dtlovsetup != null && dtlovsetup.Rows.Count > 0)
                {
                    //If source (sql-statement) is taken from lovsetup, it must be changed to the correct one.
                    if (s_cb_sql.StartsWith("STDLOV") && dtlovsetup != null && dtlovsetup.Rows.Count > 0)
                        s_cb_sql = dtlovsetup.Rows[0]["lovsql"].ToString();

                    // An empty kodekol or visningkol falls back to 0 and 1. Both are column
                    // indexes into the query result and must be smaller than its column count, or
                    // the indexing at the ValueMember lines throws.
                    i_kodekol = (dtlovsetup.Rows[0]["kodekol"].ToString().Length > 0 ? Convert.ToInt32(dtlovsetup.Rows[0]["kodekol"]) : 0);
                    i_disp = (dtlovsetup.Rows[0]["visningkol"].ToString().Length > 0 ? Convert.ToInt32(dtlovsetup.Rows[0]["visningkol"]) : 1);

                    ArrayList vistekolonner = new ArrayList();
                    cObject.DecodeCommaSeparatedValues(ref vistekolonner, dtlovsetup.Rows[0]["vistekolonner"].ToString());
                    for (int k = 0; k < vistekolonner.Count; k++)
                    {
                        vistekolonneroppsett temp = new vistekolonneroppsett();

                        // Each vistekolonner entry is either "column:width" or just "column".
                        // "2:150" gives column 2 a width of 150, and "3" gives column 3 the
                        // default width of 100. Text that is not a number throws, and so does a
                        // repeated column index, because Hashtable.Add does not accept duplicate
                        // keys.
                        if (vistekolonner[k].ToString().Contains(":"))
                        {
                            temp.kolonne = Convert.ToInt32(vistekolonner[k].ToString().Substring(0, vistekolonner[k].ToString().IndexOf(":")));
                            temp.bredde = Convert.ToInt32(vistekolonner[k].ToString().Substring(vistekolonner[k].ToString().IndexOf(":") + 1));
                        }
                        else
                        {
                            temp.kolonne = Convert.ToInt32(vistekolonner[k]);
                            temp.bredde = 100;
                        }

                        colwidth_set_from_sql.Add(temp.kolonne);
                        ht_colwidth_from_sql.Add(temp.kolonne, temp);
                    }
                }

                //Include language codes in s_cb_sql string for {}-tags
                s_cb_sql = s_cb_sql.Replace("{bruker_omrade}", FDVLib.cStartData.ValidAreaCodes("U"));
                // These are plain text replacements, not tags. Any occurrence of
                // "beskrivelse_lang", "ledetekst_lang", "pr_omradefield_rp" or "pr_omradelevel_rp"
                // is swapped for the user's language column or area setting. This must happen
                // before the statement is run.
                s_cb_sql = s_cb_sql.Replace("beskrivelse_lang", "beskrivelse_" + FDVLib.cStartData.LangSuffix.ToLower());
                s_cb_sql = s_cb_sql.Replace("ledetekst_lang", "ledetekst_" + FDVLib.cStartData.LangSuffix.ToLower());
                s_cb_sql = s_cb_sql.Replace("pr_omradefield_rp", FDVLib.cFunctions.GetAreaCodeName());
                s_cb_sql = s_cb_sql.Replace("pr_omradelevel_rp", FDVLib.cFunctions.GetAreaCodeLevel().ToString());

                // Replace {<PARAM>} in sql statement with actual value for non-text fields
                s_cb_sql = cJTGetDataLists.ReplaceSQLText(this.activeconn, s_cb_sql, s_objid, FDVLib.cStartData.JTUser, null, null);

                // Populate data table with result - both columns objectid (valuemember) and beskrivelse (displaymember)
                this.UpdateDataTable(ref dt_list, s_cb_sql);

                //special case PRIV_A
                //all color combination combos also integrate the % combination
                if (this.slistnavn == "PRIV_A")
                {
                    // The "%" (all) row is added after the query result and assumes the result has
                    // at least two columns. A third column, when present, gets the combined text
                    // "% - ...".
                    DataRow dr = dt_list.NewRow();
                    dr[0] = "%";
                    dr[1] = FDVLib.cJTApplicationText.GetUserMessage("ALLDEPVIS");

                    if (dt_list.Columns.Count > 2)
                        dr[2] = "% - " + FDVLib.cJTApplicationText.GetUserMessage("ALLDEPVIS");

                    dt_list.Rows.Add(dr);
                }

                //if source is null, fill it,
                //otherwise replace it!
                if (thiseditor.DataSource == null)
                {
                    thiseditor.DataSource = dt_list;
                    if (dt_list.Columns.Count > 0)
                    {
                        if (dt_list.Columns.Count > 1)
                        {
                            thiseditor.ValueMember = dt_list.Columns[i_kodekol].ColumnName;
                            thiseditor.DisplayMember = dt_list.Columns[i_disp].ColumnName;
                        }
                        else
                        {
                            thiseditor.ValueMember = dt_list.Columns[0].ColumnName;
                            thiseditor.DisplayMember = dt_list.Columns[0].ColumnName;
                        }

                        // Layout rules for the first two columns: column 0 is visible at width 40
                        // only when vistekolonner lists no columns at all; column 1 then uses the
                        // configured width or 200. When vistekolonner lists columns, any column
                        // not in the list is hidden. Columns named "disp" and "objectid" are
                        // hidden, and "disp" becomes the display member.
                        thiseditor.Columns.Clear();
                        if (b_showAllCols && dt_list.Columns.Count > 1)
                        {
                            int maxwidth = 0;

                            foreach (DataColumn dc in dt_list.Columns)
                            {
                                // Every column of the result is added. Only the column used as the
                                // display member gets the configured header; the loop below clears
                                // the other captions.
                                thiseditor.Columns.Add(new LookUpColumnInfo(dc.ColumnName, 50));
                                if (dc.ColumnName == thiseditor.DisplayMember)
                                {
                                    thiseditor.Columns[thiseditor.Columns.Count - 1].Caption = this.scolheader;
                                }
                            }

                            int i = 0;
                            // i is the column position in the result, matching the column indexes
                            // in vistekolonner.
                            foreach (LookUpColumnInfo lc in thiseditor.Columns)
                            {
                                //as default - first column is visible
                                //and width from sql setup null
                                if (i == 0)
                                {
                                    if (colwidth_set_from_sql.Contains(i))
                                    {
                                        if (ht_colwidth_from_sql.Contains(i))
                                        {
                                            lc.Width = ((vistekolonneroppsett)ht_colwidth_from_sql[i]).bredde;
                                            maxwidth += lc.Width;
                                        }
                                        else
                                        {
                                            lc.Width = 200;
                                            maxwidth += 200;
                                        }
                                    }
                                    //Setting for 'kode_skjult
                                    else if (lc.FieldName.ToLower() == "kode_skjult")
                                    {
                                        lc.Visible = false;
                                        lc.Width = 0;
                                        lc.Caption = "";
                                    }
                                    else if(colwidth_set_from_sql.Count == 0)
                                    {
                                        lc.Width = 40;
                                        lc.Caption = "";
                                        maxwidth += 40;
                                    }
                                    else
                                    {
                                        lc.Visible = false;
                                        lc.Width = 0;
                                        lc.Caption = "";
                                    }
                                }
                                else if (i == 1)
                                {
                                    if (colwidth_set_from_sql.Contains(i))
                                    {
                                        if (ht_colwidth_from_sql.Contains(i))
                                        {
                                            lc.Width = ((vistekolonneroppsett)ht_colwidth_from_sql[i]).bredde;
                                            maxwidth += lc.Width;
                                        }
                                        else
                                        {
                                            lc.Width = 200;
                                            maxwidth += 200;
                                        }
                                    }
                                    else if (icolwidth > 0)
                                    {
                                        lc.Width = icolwidth;
                                        maxwidth += icolwidth;
                                    }
                                    else if(colwidth_set_from_sql.Count == 0)
                                    {
                                        lc.Width = 200;
                                        maxwidth += 200;
                                    }
                                    else
                                    {
                                        lc.Visible = false;
                                        lc.Width = 0;
                                        lc.Caption = "";
                                    }
                                }
                                else if (colwidth_set_from_sql.Contains(i))
                                {
                                    if (ht_colwidth_from_sql.Contains(i))
                                    {
                                        lc.Width = ((vistekolonneroppsett)ht_colwidth_from_sql[i]).bredde;
                                        maxwidth += lc.Width;
                                    }
                                    else
                                    {
                                        lc.Width = 200;
                                        maxwidth += 200;
                                    }
                                    lc.Caption = "";
                                }
                                //Setting for <DISP> desplay value
                                //Setting for 'disp' hidden
                                else if (lc.FieldName.ToLower() == "disp")
                                {
                                    lc.Visible = false;
                                    lc.Width = 0;
                                    lc.Caption = "";
                                    thiseditor.DisplayMember = lc.FieldName;
                                }
                                // setting objectid hidden
                                else if (lc.FieldName.ToLower() == "objectid")
                                {
                                    lc.Visible = false;
                                    lc.Width = 0;
                                    lc.Caption = "";
                                }
                                //as default - extra columns are visible with width 200.
                                else if (colwidth_set_from_sql.Count == 0)
                                {
                                    lc.Width = 200;
                                    lc.Caption = "";
                                    maxwidth += 200;

                                }
                                else
                                {
                                    lc.Visible = false;
                                    lc.Width = 0;
                                    lc.Caption = "";
                                }
                                i++;
                            }

                            //popupwidht
                            if (icolwidth > 0)
                            {
                                if (icolwidth > maxwidth)
                                    thiseditor.PopupWidth = icolwidth;
                                else
                                    thiseditor.PopupWidth = maxwidth;
                            }
                            else
                                thiseditor.PopupWidth = maxwidth;
                        }
                        else
                        {
                            //if there is no sql lov setup, only displayed columns should be showed
                            thiseditor.Columns.Add(new LookUpColumnInfo(thiseditor.DisplayMember));
                            thiseditor.Columns[0].Caption = this.scolheader;
                            if (icolwidth > 0)
                                thiseditor.Columns[0].Width = icolwidth;
                        }
                    }
                    else
                    {
                        // DataSource is cleared before the new table is assigned, so the previous
                        // table is detached first.
                        thiseditor.DataSource = null;
                        thiseditor.DataSource = dt_list;
                    }

                }
                else //source if filed, replace it
                {
                    thiseditor.DataSource = null;
                    thiseditor.DataSource = dt_list;
                }
            }
        }


        //Replaces {name} in the statement: inside a string literal the value is quote-escaped,
        //outside a literal it must be a number (or a comma separated list of numbers), otherwise 0 is used
        internal static string SubstituteParam(string sql, string name, string value)
        {
            string tag = "{" + name + "}";
            StringBuilder sb = new StringBuilder();
            bool inLiteral = false;
            int pos = 0;
            int idx;
            // Each pass copies the text before the next tag, counting single quotes on the way so
            // that inLiteral says whether the tag sits inside a string literal. Example: in "where
            // a = '{x}' and b = {x}" the first tag comes after one quote (inside) and the second
            // after two (outside).
            while ((idx = sql.IndexOf(tag, pos, StringComparison.Ordinal)) >= 0)
            {
                for (int k = pos; k < idx; k++)
                {
                    if (sql[k] == '\'')
                        inLiteral = !inLiteral;
                }
                sb.Append(sql, pos, idx - pos);
                // Inside a literal the value keeps its text and has its quotes doubled, so O'Hara
                // becomes O''Hara. Outside a literal only numeric text is kept, so a value that is
                // not a number cannot add SQL of its own.
                sb.Append(inLiteral ? value.Replace("'", "''") : NumericLiteral(value));
                pos = idx + tag.Length;
            }
            sb.Append(sql, pos, sql.Length - pos);
            return sb.ToString();
        }

        private static string NumericLiteral(string value)
        {
            decimal d;
            // Every comma-separated part must parse as a plain invariant decimal, optionally
            // signed. "12, -3.5" is kept unchanged, while "12;3", "1e5" or "12 abc" make the whole
            // value "0". An empty value also becomes "0" because an empty part does not parse.
            foreach (string part in value.Split(','))
            {
                if (!decimal.TryParse(part.Trim(), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d))
                    return "0";
            }
            return value;
        }

        private string ReplaceSQL(string s_sql_in, DataRow dr)
        {
            string sqlCommand = s_sql_in;
            // "equiprel" is matched as plain text anywhere in the statement, not as a {} tag. It
            // is replaced with the relation condition built from the field name and the row.
            if (sqlCommand.Contains("equiprel"))
            {
                sqlCommand = sqlCommand.Replace("equiprel", FDVSQL.cCodeEquipRelations.CodesRelWhere(this.sfieldname, dr));
            }

            return sqlCommand;
        }

        /// <summary>
        /// Triger method InitializeLookUp that should be used to set all properties and initial values for this RepositoryItem
        /// </summary>
        /// <param name="conn">Database connection</param>
        /// <param name="slist">List name is single platform listnames are set as object tag</param>
        /// <param name="scolh">Display column header</param>
        /// <param name="icolw">ColumWidth (used if thier is single column, otherwise mins should be set programmatically)</param>
        /// <param name="jt_ctl">JTControl containing control structure from PlatformDataStructure</param>
        public void InitializeLookUp(DatabaseHandler conn, string slist, string scolh, int icolw, cControl jt_ctl)
        {
            InitializeLookUp(this, conn, slist, scolh, icolw, jt_ctl);
        }

        /// <summary>
        /// Triger method InitializeLookUp that should be used to set all properties and initial values for this RepositoryItem
        /// </summary>
        /// <param name="conn">Database connection</param>
        /// <param name="slist">List name is single platform listnames are set as object tag</param>
        /// <param name="scolh">Display column header</param>
        /// <param name="icolw">ColumWidth (used if thier is single column, otherwise mins should be set programmatically)</param>
        /// <param name="jt_ctl">JTControl containing control structure from PlatformDataStructure</param>
        public void InitializeLookUp(RepositoryItemLookUpEdit thiseditor, DatabaseHandler conn, string slist, string scolh, int icolw, cControl jt_ctl)
        {
            try
            {
                //populate required fields
                activeconn = conn;
                this.slistnavn = slist;
                this.scolheader = scolh;
                this.icolwidth = icolw;

                //There are four possible type of combo source:
                //1. RESOURCE_<string name>
                //2. STDLOV<kode>
                //3. LOV
                //4. combobox if string does not start with VALUES=, SPECIALLISTBOX or SPECIALCHECKBOX
                s_combosql = jt_ctl.ControlLOV;

                //lookup type
                s_lovtype = jt_ctl.ControlLOVType;

                if (s_lovtype == "SPECIALLISTBOX" && s_combosql == "TILSTANDRE")
                {
                    if (s_objid != null && s_objid.Length > 0)
                        cFunctions.IsIntegerNumber(s_objid);
                }

                // The length check keeps Substring(0, 9) from throwing on shorter text. The
                // remainder after "RESOURCE_" is the name of the text resource that holds the list
                // source.
                if (s_combosql.Length > 8 && s_combosql.Substring(0, 9) == "RESOURCE_")
                {
                    s_combosql = cJTApplicationText.GetUserMessage(s_combosql.Substring(9));
                    if (s_combosql == null)
                        throw new Exception(cJTApplicationText.GetUserMessage("COMBOCONTENTSNOTDEF") + " (" + s_combosql + ")");
                }
                else if (s_combosql.StartsWith("STDLOV"))
                {
                    //Read settings from lovsetup parameter table isylov
                    dtlovsetup = FDVLib.HelpClasses.GetDataTable("select * from isylov where kode = '" + s_combosql.Substring(7).ToUpper().Replace("'", "''") + "'");
                    if (dtlovsetup != null && dtlovsetup.Rows.Count > 0)
                        s_combosql = dtlovsetup.Rows[0]["lovsql"].ToString();
                }

                // The dynamic flag is reset on every initialization and is set again below only
                // when parameters are found.
                b_dynamic = false;

                // "VALUES=" lists are bound directly as ShortName/LongName pairs and never go
                // through SQL or parameter replacement.
                if (s_combosql != null && s_combosql.Length > 6 && s_combosql.Substring(0, 7) == "VALUES=")
                {
                    ArrayList combovalues = cComboValues.DecodeComboValues(s_combosql);

                    thiseditor.DataSource = combovalues;
                    thiseditor.ValueMember = "ShortName";
                    thiseditor.DisplayMember = "LongName";
                    thiseditor.Columns.Add(new LookUpColumnInfo("LongName"));
                    thiseditor.Columns[0].Caption = scolheader;
                }
                else if (s_combosql != null && s_combosql.Length > 0)
                {
                    //s sets start and end for parameterized string positions
                    //s starts with 1 in position 0
                    int s = 0, e = 0;

                    e = 0;
                    // Each "{...}" pair adds its inner name to al_param. Example: "where pro_code
                    // = '{pro_code}'" gives "pro_code".
                    s = s_combosql.IndexOf("{", 0);
                    e = s_combosql.IndexOf("}", s + 1);

                    if (s > -1 && e > -1 && e > s)
                    {
                        //create array list of all params
                        al_param = new ArrayList();

                        while (s > -1 && e > -1)
                        {
                            if (s > -1 && e > -1)
                            {
                                String s_force_param = s_combosql.Substring(s + 1, e - s - 1);
                                //skip parameter named bruker_omrade
                                if (s_force_param != "bruker_omrade")
                                    al_param.Add(s_force_param);
                            }
                            else
                            {
                                s = -1; //regex is not correct. Jump out of loop
                            }

                            s = s_combosql.IndexOf("{", e + 1);
                            e = s_combosql.IndexOf("}", s + 1);
                        }

                        // A statement whose only tag is {bruker_omrade} stays static.
                        if (al_param.Count > 0)
                            b_dynamic = true;
                    }

                    //Dynamic controls do not populate combos with row data now.
                    //PopulateCombo will be triggered in PopulateGrid (at run time)
                    if (b_dynamic)
                        PopulateCombo(thiseditor, null/*no dataset at this point*/, "", null);
                    else
                        PopulateCombo(thiseditor, s_combosql, true);
                }
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }


        //#####################
        //Constructors
        //#####################
        /// <summary>
        /// Constructor for JTLookUpEdit stnadar use on object which requires platform datastructure (lovs from platform, SQL lookups with parameters etc.)
        /// </summary>
        /// <param name="conn">Databse connection</param>
        /// <param name="slist">Listname</param>
        /// <param name="scolh">Column header (if it this a single column combo)</param>
        /// <param name="icolw">ColumnWith (if it this a single column combo)</param>
        /// <param name="jt_ctl">Control as it is defined in platform (XML (java) or Datatable (.net)</param>
        public cJTRepositoryItemLookUpEditor(DatabaseHandler conn, string slist, string scolh, int icolw, cControl jt_ctl, bool b_showAllColumns)
        {
            //Initialize platform datastructure as a tag for method call when popup is triggered
            this.Tag = jt_ctl;

            //Show all columns in combobox?
            this.b_showAllCols = b_showAllColumns;

            InitializeLookUp(conn, slist, scolh, icolw, jt_ctl);

            this.KeyDown += new System.Windows.Forms.KeyEventHandler(cJTRepositoryItemLookUpEditor_KeyDown);
        }

        private void cJTRepositoryItemLookUpEditor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }

        /// <summary>
        /// Constructor with all parameters as defaults
        /// </summary>
        public cJTRepositoryItemLookUpEditor(DatabaseHandler conn, string slist, string scolh, int icolw, cControl jt_ctl)
            : this(conn, slist, scolh, icolw, jt_ctl, true)
        {
        }

        /// <summary>
        /// Method is used to initialize LookUpEdit with combobox containing items calculated in data source.
        /// </summary>
        /// <param name="conn">Database connection</param>
        /// <param name="scolh">Column header (if it this a single column combo)</param>
        /// <param name="jt_ctl">Control as it is defined in platform (XML (java) or Datatable (.net)</param>
        public cJTRepositoryItemLookUpEditor(DatabaseHandler conn, string scolh, cControl jt_ctl)
        {
            // This constructor does not call InitializeLookUp. With no source and b_dynamic false,
            // PopulateCombo does nothing unless b_update is true.
            activeconn = conn;
            scolheader = scolh;
            sfieldname = jt_ctl.FieldName;
            b_showAllCols = true;
        }

        //Struct for defining how values set from lovsetup should be shown
        private struct vistekolonneroppsett
        {
            public int kolonne;
            public int bredde;

        }


    }     //End of class cJTRepositoryItemLookUpEditor


}
