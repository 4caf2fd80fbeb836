/*
 * Lets the user pick tables owned by one schema and writes each table's rows out as a SQL script
 * of insert statements. The constructor loads the table list into a multi-select list box. The
 * Save button then goes through each selected table: it reads all rows, asks for a file name and
 * writes one insert per row. Column values are turned into SQL literals by their .NET type. Text
 * that holds line breaks is written with a placeholder, and update statements at the end of the
 * script turn it back into CR LF.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Collections;

namespace SeldaNex
{
    public partial class cJTGenerateScript : DevExpress.XtraEditors.XtraForm
    {
        #region constructors
        public cJTGenerateScript()
        {
            this.InitializeComponent();
            this.textEdit2.Visible = false;
            // The list only offers tables owned by DRAVORIA, and reading dba_tables requires
            // dictionary privileges; without them the list stays empty.
            String s_sql = "select table_name from dba_tables where owner = 'DRAVORIA' order by 1";
            DataSet ds_dba = new DataSet();
            // GetDataSet fills ds_dba under the table name "dba_tables" and returns "OK" on
            // success; any other return value is shown as a privilege message, not as the returned
            // text.
            String s_error = JTDBConn.cActiveConn.ActiveConn.GetDataSet(ref ds_dba, "dba_tables", s_sql);
            if (s_error != "OK")
            {
                MessageBox.Show("Missing privilegies to see system tables");
            }
            else
            {
                // MultiExtended allows Shift and Ctrl selection, so one click on Save can export
                // several tables, each to its own file.
                this.listBoxControl1.SelectionMode = SelectionMode.MultiExtended;
                this.listBoxControl1.DataSource = ds_dba.Tables["dba_tables"];
                this.listBoxControl1.DisplayMember = "TABLE_NAME";
                this.listBoxControl1.ValueMember = "TABLE_NAME";
            }
        }
        #endregion

        #region public methods
        private void simpleButton2_Click(object sender, EventArgs e)
        {
            string   s_table; 
            DataSet  ds;
            string   s_error;
            SaveFileDialog saveFileDialog1;
            string      s_filename;
            string      s_sql1;
            Hashtable ht_blobfields;
            bool      b_first;
            StreamWriter sw;
            string s_col_vals;
            string s_col_i; 
            string s_sql;

            foreach (object s_item in this.listBoxControl1.SelectedItems)
            {

                // Because the list is bound to a DataTable, each selected item is a DataRowView,
                // and its column 0 is TABLE_NAME.
                s_table = ((DataRowView)s_item)[0].ToString();

                ds = new DataSet();
                // The name is wrapped in double quotes with embedded quotes doubled, so it is
                // matched exactly as stored; order by 1 sorts rows on the first column, so the
                // script comes out in a stable order.
                s_error = JTDBConn.cActiveConn.ActiveConn.GetDataSet(ref ds, s_table, "select * from \"" + s_table.Replace("\"", "\"\"") + "\" order by 1");
                if (s_error == "OK")
                {
                    saveFileDialog1 = new SaveFileDialog();
                    saveFileDialog1.Filter = "sql files (*.sql)|*.sql|All files (*.*)|*.*";
                    saveFileDialog1.FilterIndex = 1;
                    saveFileDialog1.RestoreDirectory = true;
                    saveFileDialog1.FileName = s_table.ToLower() + ".sql";

                    // A cancelled dialog skips only this table; the loop goes on to the next
                    // selected one.
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        s_filename = saveFileDialog1.FileName;
                        s_sql1 = "";
                        ht_blobfields = new Hashtable();
                        // b_first makes the column list get built during the first row only; a
                        // table with no rows yields an empty file.
                        b_first = true;
                        sw = new System.IO.StreamWriter(s_filename);
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            s_col_vals = "";
                            foreach (DataColumn dc in dr.Table.Columns)
                            {
                                if (b_first == true)
                                {
                                    if (s_sql1.Length == 0)
                                    {
                                        s_sql1 = dc.ColumnName;
                                    }
                                    else
                                    {
                                        s_sql1 = s_sql1 + ", " + dc.ColumnName;
                                    }
                                }

                                s_col_i = "";
                                if (dc.DataType == typeof(string))
                                {
                                    // Quotes are doubled, so O'Brien becomes 'O''Brien'; a DBNull
                                    // string becomes '' because its ToString is empty.
                                    s_col_i = "'" + dr[dc.ColumnName].ToString().Replace("'", "''") + "'";
                                }
                                else if (dc.DataType == typeof(DateTime))
                                {
                                    if (dr[dc.ColumnName].ToString().Length == 0)
                                    {
                                        s_col_i = "null";
                                    }
                                    else
                                    {
                                        // The day and the time of day are both kept.
                                        s_col_i = "to_date('" + System.Convert.ToDateTime(dr[dc.ColumnName]).ToString("dd.MM.yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "','dd.mm.yyyy hh24:mi:ss')";
                                    }
                                }
                                else if (dc.DataType == typeof(byte[]))
                                {
                                    if (dr[dc.ColumnName] == DBNull.Value)
                                    {
                                        s_col_i = "null";
                                    }
                                    else
                                    {
                                        // BitConverter gives "0A-FF" for the bytes 0x0A and 0xFF;
                                        // dropping the dashes yields hextoraw('0AFF').
                                        s_col_i = "hextoraw('" + BitConverter.ToString((byte[])dr[dc.ColumnName]).Replace("-", "") + "')";
                                    }
                                }
                                else
                                {
                                    // For other types, a DBNull becomes null, a decimal comma
                                    // becomes a dot (3,5 becomes 3.5), and "0.00" is shortened to
                                    // 0.
                                    s_col_i = dr[dc.ColumnName].ToString();
                                    if (s_col_i.Length == 0)
                                    {
                                        s_col_i = "null";
                                    }
                                    if (s_col_i.IndexOf(",") > -1)
                                    {
                                        s_col_i = s_col_i.Replace(",", ".");
                                    }
                                    if (s_col_i == "0.00")
                                    {
                                        s_col_i = "0";
                                    }
                                }

                                // A CR LF pair would break the one-line insert, so it is replaced
                                // by #crlf#, and the column is recorded once in ht_blobfields for
                                // the updates written after the inserts.
                                if (s_col_i.IndexOf("\r\n") > -1)
                                {
                                    s_col_i = s_col_i.Replace("\r\n", "#crlf#");
                                    if (ht_blobfields.ContainsKey(dc.ColumnName) == false)
                                    {
                                        ht_blobfields.Add(dc.ColumnName, dc.ColumnName);
                                    }
                                }

                                if (s_col_vals.Length == 0)
                                {
                                    s_col_vals = s_col_i;
                                }
                                else
                                {
                                    s_col_vals = s_col_vals + ", " + s_col_i;
                                }
                            }

                            b_first = false;
                            // Example: a row (1, 'A') of EMP with columns ID and NAME gives insert
                            // into emp(ID, NAME) values(1, 'A');
                            s_sql = "insert into " + s_table.ToLower() + "(" + s_sql1 + ") values(" + s_col_vals + ");";
                            sw.WriteLine(s_sql);
                        }

                        foreach (object s_key in ht_blobfields.Keys)
                        {
                            // These updates run after all inserts in the script and turn every
                            // #crlf# back into chr(13) || chr(10) in the recorded columns.
                            sw.WriteLine("update " + s_table + " set " + ht_blobfields[s_key].ToString() + " = replace(" + ht_blobfields[s_key].ToString() + ",'#crlf#', chr(13) || chr(10));");
                        }

                        sw.Close();
                    }

                    saveFileDialog1.Dispose();
                    saveFileDialog1 = null;
                }
                else
                {
                    MessageBox.Show(s_error);
                }
            }
        }
         #endregion
    }
}
