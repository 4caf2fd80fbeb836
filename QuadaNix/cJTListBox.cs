/*
 * A list box that fills itself either from an inline "VALUES=" list or from a SQL query. The query
 * is kept so UpdateData can run it again with new placeholder values. It raises jtcombochanged
 * when the selection changes while the box has focus.
 */
using System;
using System.Data;
using CommonLibraries.DatabaseManager;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using FDVLib;
using FDVUserMessage;
using FDVSQL;
using System.Collections;
using DevExpress.XtraRichEdit;
using DevExpress.XtraPrinting;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraReports.UI;
using System.ComponentModel.DataAnnotations;
namespace QuadaNix
{
    public class cJTListBox : System.Windows.Forms.ListBox
    {
        private String s_listsql;
        private DatabaseHandler activeconn;
        private bool b_mand;
        public bool Mandatory
        {
            get { return b_mand; }
            set { b_mand = value; }
        }
        public cJTListBox()
        {
        }
        public cJTListBox(DatabaseHandler conn, String s_sql)
        {

            activeconn = conn;

            String s_tmpsql = s_sql;
            //Kan evt. være et "Resource" ID. Hvis det er tilfældet hentes den korrekte sql fra tabellen ISYUSERTEXT.
            if (s_tmpsql.Length > 8)
            {
                // Length above 8 guarantees nine characters, so this Substring cannot throw. A
                // "RESOURCE_" prefix swaps the text for the user message named by the rest of the
                // string, and a missing message throws.
                if (s_tmpsql.Substring(0, 9) == "RESOURCE_")
                {
                    s_tmpsql = cJTApplicationText.GetUserMessage(s_tmpsql.Substring(9));
                    if (s_tmpsql == null)
                        throw new Exception(cJTApplicationText.GetUserMessage("COMBOCONTENTSNOTDEF") + " (" + s_tmpsql + ")");
                }
            }
            //Check om indholdet er direkte angivet (idet det ikke var et RESOURCE_ID).
            if (s_tmpsql.Length > 6 && s_tmpsql.Substring(0, 7) == "VALUES=")
            {//For fix af Set-up felt

                // Inline lists are bound once: LongName is shown and ShortName is the value. No
                // SQL is stored, so UpdateData has no query to run.
                System.Collections.ArrayList cv_list = cComboValues.DecodeComboValues(s_tmpsql);
                this.DataSource = cv_list;
                this.DisplayMember = "LongName";
                this.ValueMember = "ShortName";

            }
            else // databasebaseret tabel
            {
                this.s_listsql = s_tmpsql;
                // The first load runs with object id "0", because a null id is replaced below.
                this.UpdateData(null);
            }
            this.SelectedIndexChanged += new EventHandler(cJTListBox_SelectedIndexChanged);

        }
        public void UpdateData(String s_obj)
        {
            this.UpdateData(s_obj, null, false);
        }
        public void UpdateData(String s_newobj, String s_objcat, bool b_update)
        {
            String s_obj = s_newobj;
            String s_sql;

            // A null or empty id becomes "0", so "where id={objectid}" runs as "where id=0".
            if (s_obj == null || s_obj.Length == 0)
                s_obj = "0";

            s_sql = this.s_listsql;
            // Single quotes are doubled before the id goes into the query, so O'Neil becomes
            // O''Neil. {objectid} and {code} both receive the same value.
            s_sql = s_sql.Replace("{objectid}", s_obj.Replace("'", "''"));
            s_sql = s_sql.Replace("{code}", s_obj.Replace("'", "''"));
            if (s_objcat != null)
                s_sql = s_sql.Replace("{kategori}", s_objcat);


            DataSet ds_ds = new DataSet();
            
            
            string s_ret = "OK";           
                s_ret = activeconn.GetDataSet(ds_ds, null, s_sql);
                // GetDataSet reports success as "OK", and any other text is thrown as the
                // exception message.
                if (s_ret != "OK")
                    throw new DatabaseException(s_ret);                                           
                this.DataSource = ds_ds.Tables[0];
                // The query must return at least two columns: the first is shown and the second is
                // the value.
                this.DisplayMember = ds_ds.Tables[0].Columns[0].ColumnName;
                this.ValueMember = ds_ds.Tables[0].Columns[1].ColumnName;
        }
        private void cJTListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Selection changes made without focus, such as rebinding DataSource, raise no event.
            if (this.ContainsFocus)
            {
                if (jtcombochanged != null)
                    jtcombochanged(this, new cJTEventArgs());
            }
        }
        public event System.EventHandler jtcombochanged;

    }
}
