/*
 * A DevExpress MRU editor that fills its drop-down items in one of two ways: from a fixed
 * "VALUES=" list decoded once in the constructor, or from a query run through the given
 * DatabaseHandler. UpdateData runs the query only while b_dynamic is true or an override SQL is
 * passed. For that reason the constructor and the Enter handler set b_dynamic to true around their
 * own call and back to false after it. With b_wait set, the first load is put off and the list is
 * rebuilt each time the control gets focus. Validate reports a missing value only when Mandatory
 * is set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using FDVLib;
using FDVUserMessage;
using FDVSQL;
using System.Collections;
using System.Linq;
using System.ComponentModel.DataAnnotations;

namespace QuadaNix
{
    public class cJTMRUEdit : MRUEdit
    {
        /// <summary>
        /// The handler that each list query and the ReplaceSQLText call in UpdateData run through.
        /// </summary>
        private DatabaseHandler activeconn;
        /// <summary>
        /// The list source as passed in: a "VALUES=" list, a text starting with "stdlov", or SQL
        /// that may hold the {objectid}, {code}, {omradefield} and {omradelevel} placeholders.
        /// </summary>
        private String s_listsql;
        /// <summary>
        /// The gate UpdateData checks before loading. The class turns it on only for the length of
        /// its own loads. A plain UpdateData call from outside loads nothing unless DynamicUpdate
        /// was set to true first.
        /// </summary>
        private bool b_dynamic;
        private bool b_mand;
        /// <summary>
		/// Optionelle værdier - eller er der angivet en SQL for at danne nogen optionelle værdier
		/// </summary>
        public bool DynamicUpdate
        {
            get { return b_dynamic ; }
            set { b_dynamic  = value; }
        }
        public bool Mandatory
        {
            get { return b_mand; }
            set { b_mand = value; }
        }
        /// <summary>
        /// Returns "OK" and clears ErrorText, or sets ErrorText and returns that same text.
        /// Example: with Mandatory true and EditValue "", the result is the MISSINGVALUE message.
        /// With Mandatory false, any value passes.
        /// </summary>
        public string Validate()
        {
            if (this.b_mand)
            {
                if (this.EditValue == null ||
                        this.EditValue.ToString().Length == 0)
                {
                    this.ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE"); //Obligatorisk værdi - skal være korrekt udfyldt
                    return this.ErrorText;
                }
            }
            this.ErrorText = "";
            return "OK";
        }

        public cJTMRUEdit(DatabaseHandler conn, String s_sql)
            : this(conn, s_sql,false) { }


        /// <summary>
        /// With b_DB true the text is used as given. Otherwise it is treated as a message key and
        /// looked up.
        /// </summary>
        public void ToolTipTxt(string TipText,bool b_DB)
        {
            if (b_DB)
                /*Teksten er registreret i Databasen og skal opfattes som en pegepind til en userMessage.*/
                this.ToolTip = TipText;
            else
                this.ToolTip = cJTApplicationText.GetUserMessage(TipText);
        }
        public cJTMRUEdit(DatabaseHandler conn, String s_sql, bool b_wait)
        {
            activeconn = conn;
            this.s_listsql = s_sql;
		    this.ToolTipController = new ToolTipController();
            this.ToolTipController.BeforeShow += new ToolTipControllerBeforeShowEventHandler(ToolTipController_BeforeShow);
            this.Properties.NullText = "";

            if (b_wait)
            {
                this.Enter += new EventHandler(cJTMRUEdit_Enter);
            }

            // A source of six characters or fewer cannot hold the seven-character "VALUES="
            // prefix, so it goes straight to the query path. The check also keeps Substring(0, 7)
            // in range.
            if (this.s_listsql.Length > 6)
            {
                if (this.s_listsql.Substring(0, 7) == "VALUES=")
                {                    
                    // For a fixed list, b_dynamic is set to false and the items are added once,
                    // here.
                    b_dynamic = false;
                    //Combo indeholder værdier (korte beskrivelser).
                    System.Collections.ArrayList cv_list = cComboValues.DecodeComboValues(this.s_listsql);
                    foreach (cComboValues cv in cv_list)
                        this.Properties.Items.Add(cv.ShortName);
                }
                else
                {                   
                    if (!b_wait)
                    {
                        b_dynamic = true;
                        UpdateData(null);
                        b_dynamic = false;
                    }
                }
            }
            else
            {                
                if (!b_wait)
                {
                    b_dynamic = true;
                    UpdateData(null);
                    b_dynamic = false;
                }
            }
        }

        /// <summary>
        /// Rebuilds the list on every focus. UpdateData clears the items first, so entries do not
        /// pile up across visits.
        /// </summary>
        private void cJTMRUEdit_Enter(object sender, EventArgs e)
        {
            b_dynamic = true;
            UpdateData(null);
            b_dynamic = false;
        }


        private void ToolTipController_BeforeShow(object sender, ToolTipControllerShowEventArgs e)
        {            
            if (!cStartData.ShowToolTip)
                e.Show = false;
        }
        public void UpdateData(String s_obj)
        {
            this.UpdateData(s_obj, null);
        }
        /// <summary>
        /// An override SQL, when given, replaces s_listsql for this call only. It loads even while
        /// b_dynamic is false.
        /// </summary>
        public void UpdateData(String s_obj, String s_overrideSQL)
        {
            if (this.b_dynamic || s_overrideSQL != null)
            {
                //Populér Combo'en
                DataSet ds_ds = new DataSet();
                string s_ret = "OK";

                String s_tmpsql = this.s_listsql;
                if (s_overrideSQL != null)
                    s_tmpsql = s_overrideSQL;

                int i_valcol = 0;   //Hvis det er et STDLOV-kald så er dette ikke altid den første kolonne.
                // Substring(7) drops "stdlov" and the one character after it. Example: "stdlov
                // rom" looks up kode ROM. That row's lovsql becomes the query, and kodekol, when
                // not empty, picks the value column.
                if (s_tmpsql.ToLower().StartsWith("stdlov"))
                {
                    //Skal læse definitionen fra ISYLOV. Forventer i det tilfælde kun en enkelt kode.
                    System.Data.DataTable dt_lov = FDVLib.HelpClasses.GetDataTable("select * from isylov where kode = '" + s_tmpsql.Substring(7).ToUpper().Replace("'", "''") + "'");
                    if (dt_lov != null && dt_lov.Rows.Count > 0)
                    {
                        s_tmpsql = dt_lov.Rows[0]["lovsql"].ToString();
                        i_valcol = dt_lov.Rows[0]["kodekol"].ToString().Length > 0 ? System.Convert.ToInt32(dt_lov.Rows[0]["kodekol"]) : 0;
                    }
                }

                // Example: with LangSuffix "EN", beskrivelse_lang becomes beskrivelse_en in the
                // query text.
                s_tmpsql = s_tmpsql.Replace("beskrivelse_lang", "beskrivelse_" + cStartData.LangSuffix.ToLower());

                // A null or empty object becomes "0", so the placeholder replacements below still
                // leave a complete SQL text.
                if (s_obj == null || s_obj.Length == 0)
                    s_obj = "0";

                s_tmpsql = s_tmpsql.Replace("{objectid}", s_obj.Replace("'", "''"));
                s_tmpsql = s_tmpsql.Replace("{code}", s_obj.Replace("'", "''"));
                s_tmpsql = s_tmpsql.Replace("{omradefield}", cFunctions.GetAreaCodeName());
                s_tmpsql = s_tmpsql.Replace("{omradelevel}", cFunctions.GetAreaCodeLevel().ToString());

                s_tmpsql = cJTGetDataLists.ReplaceSQLText(activeconn, s_tmpsql, "", cStartData.JTUser, null, null);


                s_ret = activeconn.GetDataSet(ds_ds, null, s_tmpsql);

                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);
                if (ds_ds.Tables[0] != null)
                {
                    this.Properties.Items.Clear();
                    ArrayList al_list = new ArrayList();
                    // Rows are read from last to first, so the items appear in the reverse of the
                    // query order. Example: rows A, B, C give the items C, B, A.
                    for (int i = ds_ds.Tables[0].Rows.Count - 1; i >= 0; i--)
                    {
                        DataRow dr_row = ds_ds.Tables[0].Rows[i];
                        al_list.Add(dr_row[i_valcol].ToString());
                    }
                    this.Properties.Items.AddRange(al_list);
                }
            }
        }
        public event System.EventHandler jtcombochanged;
    }
}
