/*
 * Lists the tables of one fixed schema owner in a multi-select list and, when the button is
 * pressed, writes each selected table as a script of insert statements. The constructor fills the
 * list from the data dictionary through the shared database handler. The click handler reads each
 * selected table, asks for a file for it, and writes one insert per row. Values are formatted by
 * their .NET column type. Text holding CR LF is written with a placeholder, and update statements
 * at the end of the script turn it back into line breaks.
 */
using System;
using DevExpress.XtraEditors;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using CommonLibraries.DatabaseManager;
using System.IO;
using System.Collections;



namespace QuadaNix
{
	/// <summary>
	/// Form that lists the tables owned by DRAVORIA and writes each chosen table as a file of SQL
	/// insert statements.
	/// </summary>
	public class cJTGenerateScript : DevExpress.XtraEditors.XtraForm
	{
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.SimpleButton simpleButton2;
		private DevExpress.XtraEditors.TextEdit textEdit2;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.ListBoxControl listBoxControl1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public cJTGenerateScript() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The file name box is hidden because the path comes from the save dialog instead.
			this.textEdit2.Visible = false;
			string tablecmd = "select table_name from dba_tables where owner = 'DRAVORIA' order by 1";
			DataSet dscomm = new DataSet();
			// If the query does not return "OK", the list is left unbound and empty, so the button
			// has nothing to export.
			if (ActiveDatabase.DatabaseHandler.GetDataSet(dscomm, "dba_tables", tablecmd) != "OK") {
				MessageBox.Show("Missing privilegies to see system tables");
				return;
			}
			// Several tables can be picked with Shift and Ctrl, and the click handler exports each
			// of them in turn.
			this.listBoxControl1.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			// Binding to the DataTable makes SelectedItems hold DataRowView objects, which the
			// click handler casts to.
			this.listBoxControl1.DataSource = dscomm.Tables["dba_tables"];
			this.listBoxControl1.DisplayMember = "TABLE_NAME";
			this.listBoxControl1.ValueMember = "TABLE_NAME";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ){
				if(components != null){
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
			this.textEdit2 = new DevExpress.XtraEditors.TextEdit();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.listBoxControl1 = new DevExpress.XtraEditors.ListBoxControl();
			((System.ComponentModel.ISupportInitialize)(this.textEdit2.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.listBoxControl1)).BeginInit();
			this.SuspendLayout();
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(32, 30);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(59, 13);
			this.labelControl1.TabIndex = 0;
			this.labelControl1.Text = "Table name:";
			// 
			// simpleButton2
			// 
			this.simpleButton2.Location = new System.Drawing.Point(104, 547);
			this.simpleButton2.Name = "simpleButton2";
			this.simpleButton2.Size = new System.Drawing.Size(234, 23);
			this.simpleButton2.TabIndex = 4;
			this.simpleButton2.Text = "Save to file";
			this.simpleButton2.Click += new System.EventHandler(this.simpleButton2_Click);
			// 
			// textEdit2
			// 
			this.textEdit2.Location = new System.Drawing.Point(104, 505);
			this.textEdit2.Name = "textEdit2";
			this.textEdit2.Size = new System.Drawing.Size(475, 20);
			this.textEdit2.TabIndex = 6;
			// 
			// labelControl2
			// 
			this.labelControl2.Location = new System.Drawing.Point(32, 512);
			this.labelControl2.Name = "labelControl2";
			this.labelControl2.Size = new System.Drawing.Size(49, 13);
			this.labelControl2.TabIndex = 5;
			this.labelControl2.Text = "File name:";
			// 
			// listBoxControl1
			// 
			this.listBoxControl1.Location = new System.Drawing.Point(104, 33);
			this.listBoxControl1.Name = "listBoxControl1";
			this.listBoxControl1.Size = new System.Drawing.Size(475, 456);
			this.listBoxControl1.TabIndex = 8;
			// 
			// cJTGenerateScript
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(616, 749);
			this.Controls.Add(this.listBoxControl1);
			this.Controls.Add(this.textEdit2);
			this.Controls.Add(this.labelControl2);
			this.Controls.Add(this.simpleButton2);
			this.Controls.Add(this.labelControl1);
			this.Name = "cJTGenerateScript";
			this.Text = "cJTGenerateScript";
			((System.ComponentModel.ISupportInitialize)(this.textEdit2.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.listBoxControl1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void simpleButton2_Click(object sender, System.EventArgs e) {
			// Column 0 of each bound row is TABLE_NAME.
			foreach (DataRowView dr in this.listBoxControl1.SelectedItems) {
				string tablename = dr[0].ToString();
				DataSet dscomm = new DataSet();
				// Ordering by the first column gives the script a repeatable row order; the whole
				// table is read into memory before a file is chosen.
				string result = ActiveDatabase.DatabaseHandler.GetDataSet(dscomm, tablename, "select * from " + tablename + " order by 1");
				if (result == "OK") {
					SaveFileDialog saveFileDialog = new SaveFileDialog();
					saveFileDialog.Filter = "sql files (*.sql)|*.sql|All files (*.*)|*.*" ;
					saveFileDialog.FilterIndex = 1 ;
					saveFileDialog.RestoreDirectory = true ;
					// The suggested name is the lower-cased table name, so CUSTOMER becomes
					// customer.sql.
					saveFileDialog.FileName = tablename.ToLower() + ".sql";
					// Cancelling the dialog skips only this table, and the loop goes on with the
					// next selected one.
					if(saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK){
						string fileName = saveFileDialog.FileName;
						// Specify column list
						string collist = "";
						// Used as a set of column names whose values held CR LF; key and value are
						// both the column name.
						Hashtable replace = new Hashtable();

						bool firstrow = true;
						StreamWriter my_file = new StreamWriter(fileName);
						foreach (DataRow rw in dscomm.Tables[0].Rows) {
							string vallist = "";
							foreach (DataColumn col in rw.Table.Columns) {
								// The column list is built only while reading the first row and
								// reused for every insert, since all rows share the table's column
								// order. A table with no rows gives an empty file.
								if (firstrow) {
									if (collist.Length == 0) {
										collist = col.ColumnName;
									}
									else {
										collist = collist + ", " + col.ColumnName;
									}
								}
								string val = "";
								if (col.DataType == typeof(string)) {
									// Single quotes are doubled, so O'Brien becomes 'O''Brien'.
									val = "'" + rw[col.ColumnName].ToString().Replace("'", "''") + "'";
								}
								else if (col.DataType == typeof(System.DateTime)) {
									// DBNull converts to an empty string, which is how a null date
									// is detected here.
									if (rw[col.ColumnName].ToString().Length == 0) {
										val = "null";
									}
									else {
										// The date and the time of day are both kept in the
										// script.
										val = "to_date('" + Convert.ToDateTime(rw[col.ColumnName]).ToString("dd.MM.yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "','dd.mm.yyyy hh24:mi:ss')";
									}
								}
								else if (col.DataType == typeof(byte[])) {
									if (rw[col.ColumnName] == DBNull.Value) {
										val = "null";
									}
									else {
										// For example, bytes 0x0A, 0xFF give "0A-FF" from
										// BitConverter, then "0AFF" and hextoraw('0AFF').
										val = "hextoraw('" + BitConverter.ToString((byte[])rw[col.ColumnName]).Replace("-", "") + "')";
									}
								}
								else {
									// Other types use ToString, so a decimal comma becomes a point
									// (12,5 becomes 12.5), and "0.00" is shortened to "0".
									val = rw[col.ColumnName].ToString();
									if (val.Length == 0) {
										val = "null";
									}
									if (val.IndexOf(",") > -1) {
										val = val.Replace(",", ".");
									}
									if (val == "0.00") {
										val = "0";
									}
								}
								if (val.IndexOf("\r\n") > -1) {
									// Det finnes bare carriage return + line feed
									val = val.Replace("\r\n", "#crlf#");
									if (!replace.ContainsKey(col.ColumnName)) 
										replace.Add(col.ColumnName, col.ColumnName);
								}
								if (vallist.Length == 0) {
									vallist = val;
								}
								else {
									vallist = vallist + ", " + val;
								}
							}
							// Cleared after the first row so the column list is not built again.
							firstrow = false;
							// The insert uses the lower-cased table name, while the update
							// statements below use the name as listed.
							string s_sqlcmd = "insert into " + tablename.ToLower() + "(" + collist +") values(" + vallist +");";
							my_file.WriteLine(s_sqlcmd);
						}
						// Handle all columns with "\r\n"
						foreach (string col in replace.Keys) {
							// One update per affected column, written after all inserts so the
							// rows exist when the placeholder is swapped for chr(13) || chr(10).
							my_file.WriteLine("update " + tablename + " set " + replace[col].ToString() + 
								" = replace(" + replace[col].ToString() + ",'#crlf#', chr(13) || chr(10));");
						}
						my_file.Close();
					}
					saveFileDialog.Dispose();
					saveFileDialog = null;
				}
				else {
					// The database error text is shown, and the loop goes on with the next
					// selected table.
					MessageBox.Show(result);
				}
			}
		}
	}
}
