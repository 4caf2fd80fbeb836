/*
 * A DevExpress MRU editor that takes its dropdown list either from a fixed value list or from an
 * SQL query run through the given DatabaseHandler. The constructor decides which. Text that starts
 * with "VALUES=" is decoded once into short names, and any other non-empty text is kept as a query
 * and marks the editor dynamic. UpdateData fills the placeholders in that query, runs it, and
 * replaces the items with the first column of each row. Passing b_wait true delays the first query
 * until the caller calls UpdateData.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using System.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using FDVLib;
using FDVUserMessage;
using FDVSQL;
using System.Collections;
using System.ComponentModel.DataAnnotations;




namespace QuadaNix
{
    public class cJTRepositoryItemMRUEdit : RepositoryItemMRUEdit
    {
        DatabaseHandler activeconn;
        private String s_listsql;
        private bool b_dynamic;
        private bool b_mand;

        /// <summary>
        /// Convenience constructor that passes b_wait false, so a query-backed editor is filled at
        /// once.
        /// </summary>
        public cJTRepositoryItemMRUEdit(DatabaseHandler conn, String s_sql)
            :this(conn,s_sql,false) { }

        public cJTRepositoryItemMRUEdit(DatabaseHandler conn, String s_sql, bool b_wait)
        {
            activeconn = conn;
            this.s_listsql = s_sql;
            // Empty text leaves the editor with no items and b_dynamic false, so later UpdateData
            // calls without an override add nothing.
            if (this.s_listsql.Length > 0)
            {
                // The length test protects Substring(0, 7). Text of six or fewer characters cannot
                // carry the prefix and is treated as a query.
                if (this.s_listsql.Length > 6)
                {
                    if (this.s_listsql.Substring(0, 7) == "VALUES=")
                    {                        
                        b_dynamic = false;
                        //Combo indeholder værdier (korte beskrivelser).
                        System.Collections.ArrayList cv_list = cComboValues.DecodeComboValues(this.s_listsql);
                        foreach (cComboValues cv in cv_list)
                            this.Items.Add(cv.ShortName);
                    }
                    else
                    {
                        b_dynamic = true;
                        if (!b_wait)
                        {
                            //Populere Combo'en
                            UpdateData(null);
                        }
                    }
                }
                else
                {
                    // Query text of one to six characters takes the same dynamic path as longer
                    // text.
                    b_dynamic = true;
                    if (!b_wait)
                    {
                        UpdateData(null);
                    }
                }
            }
        }

        public void UpdateData(String s_obj)
        {
            this.UpdateData(s_obj, null);
        }
        public void UpdateData(String s_obj, String s_overrideSQL)
        {
            // An override forces a query even on a fixed-value editor. The length test below still
            // reads s_listsql, so the override runs only when the stored text is non-empty.
            if (this.b_dynamic || s_overrideSQL != null)
            {
                //Populér Combo'en
                String s_sql = this.s_listsql;
                if (s_sql.Length > 0)
                {
                    DataSet ds_ds = new DataSet();
                    string s_ret = "OK";

                    if (s_overrideSQL != null)
                        s_sql = s_overrideSQL;

                    // The placeholder column is switched to the language column. For example, a
                    // suffix "EN" turns beskrivelse_lang into beskrivelse_en.
                    s_sql = s_sql.Replace("beskrivelse_lang", "beskrivelse_" + cStartData.LangSuffix.ToLower());
                    // A null or empty object id becomes "0", so the placeholders below always
                    // receive a value.
                    if (s_obj == null || s_obj.Length == 0)
                        s_obj = "0";

                    // {objectid} and {code} get the same value with single quotes doubled. For
                    // example, a'b becomes a''b.
                    s_sql = s_sql.Replace("{objectid}", s_obj.Replace("'", "''"));
                    s_sql = s_sql.Replace("{code}", s_obj.Replace("'", "''")); 
                    s_sql = s_sql.Replace("{omradefield}", cFunctions.GetAreaCodeName());
                    s_sql = s_sql.Replace("{omradelevel}", cFunctions.GetAreaCodeLevel().ToString());

                    s_sql = cJTGetDataLists.ReplaceSQLText(activeconn, s_sql, "", cStartData.JTUser, null, null);

                    s_ret = activeconn.GetDataSet(ds_ds, null, s_sql);

                    // Any result other than "OK" is thrown as DatabaseException before the items
                    // are touched, so the old list stays.
                    if (s_ret != "OK")
                        throw new DatabaseException(s_ret);
                    if (ds_ds.Tables[0] != null)
                    {
                        this.Items.Clear();
                        ArrayList al_list = new ArrayList();
                        // Rows are read from last to first, so the list reverses the query order.
                        // For example, rows A, B, C become items C, B, A.
                        for (int i = ds_ds.Tables[0].Rows.Count - 1; i >= 0; i--)
                        {
                            DataRow dr_row = ds_ds.Tables[0].Rows[i];
                            // Only column 0 is used. A DBNull value turns into an empty item.
                            al_list.Add(dr_row[0].ToString());
                        }
                        this.Items.AddRange(al_list);
                    }
                }
            }
        }
        public event System.EventHandler jtcombochanged;
    }
}
