/*
 * Generates an Oracle DDL script from the data dictionary for the tables owned by one fixed
 * schema, skipping tables named in jttabeller. A button click runs the table query, opens the
 * shared writer and, for each table in turn, appends a CREATE TABLE statement, any primary key as
 * an ALTER TABLE, and a drop-and-create of a public synonym. The three append methods all write
 * through the tabfile field, so they only work while the writer opened by the driver method is
 * open, and the driver closes it at the end. Each step catches its own errors and shows them in a
 * message box, so one failing table does not stop the others.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Data;
using System.IO;

namespace QuadaNix.ISY_Eiendom.Konvertering
{
	public class LagDBSkript : DevExpress.XtraEditors.XtraForm
	{
		private DevExpress.XtraEditors.SimpleButton simpleButton1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

      /// <summary>
      /// Output writer shared by the three append methods; it is created in LagTabellScript only
      /// when at least one table is found, and closed in that method's finally block.
      /// </summary>
      private StreamWriter tabfile;

		public LagDBSkript()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
     }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
         this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
         this.SuspendLayout();
         // 
         // simpleButton1
         // 
         this.simpleButton1.Location = new System.Drawing.Point(80, 60);
         this.simpleButton1.Name = "simpleButton1";
         this.simpleButton1.Size = new System.Drawing.Size(75, 23);
         this.simpleButton1.TabIndex = 0;
         this.simpleButton1.Text = "LagTabellSkript";
         this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
         // 
         // LagDBSkript
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(301, 211);
         this.Controls.Add(this.simpleButton1);
         this.Name = "LagDBSkript";
         this.Text = "LagDBSkript";
         this.ResumeLayout(false);

		}
		#endregion

		private void simpleButton1_Click(object sender, System.EventArgs e)
		{
         LagTabellScript();
		}

      /// <summary>
      /// Appends one table's primary key as an ALTER TABLE ... ADD CONSTRAINT statement. It reads
      /// the table's primary key constraints whose names do not start with SYS, then for each one
      /// reads that key's columns into the same DataSet and writes them one per line, with a
      /// leading comma on every line but the first.
      /// </summary>
      private void LeggTilPrimarNokkel(string s_table)
      {
         string ls_status = "OK";
			
         try
         {
            string ls_username = "DRAVORIA";

            DataSet ds = new DataSet();
            // The nokkel column joins table and constraint name, and the result is sorted on it;
            // single quotes in the table name are doubled so the SQL literal stays valid.
            ls_status = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds,
               "dba_constraints",
               "select table_name || constraint_name as nokkel" +
               ", table_name, constraint_name, constraint_type" +
               ", r_constraint_name from dba_constraints where owner = '" + ls_username.ToUpper() +
               "' and table_name = '" + s_table.Replace("'", "''") + "'" +
               " and constraint_type = 'P' and constraint_name not like 'SYS%' order by 1, 2");
            // A status other than OK becomes a DatabaseException, which the catch below shows as a
            // message box, so nothing is written for this table's key.
            if (ls_status != "OK")
               throw new CommonLibraries.DatabaseManager.DatabaseException(ls_status);

            if (ds.Tables["dba_constraints"].Rows.Count > 0)
            {
               foreach (DataRow dr_dba_constraints in ds.Tables["dba_constraints"].Rows)
               {
                  if (dr_dba_constraints["constraint_type"].ToString() == "P")
                  {
                     tabfile.WriteLine("PROMPT Creating Primary Key on '" + s_table + "'");
                     tabfile.WriteLine("ALTER TABLE " + s_table);
                     tabfile.WriteLine("ADD (CONSTRAINT " + dr_dba_constraints["constraint_name"].ToString() + " PRIMARY KEY");
                     tabfile.WriteLine("(");

                     // The sort key joins table, constraint and column name, so key columns come
                     // out in alphabetical order of name; for key columns NR and AAR the list is
                     // AAR and then ,NR.
                     ls_status = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds,
                        "dba_cons_columns",
                        "select table_name || constraint_name || column_name as nokkel" +
                        ", table_name, constraint_name, column_name" +
                        " from dba_cons_columns where owner = '" + ls_username.ToUpper() +
                        "' and constraint_name = '" + dr_dba_constraints["constraint_name"].ToString().Replace("'", "''") + "'" +
                        " and constraint_name not like 'SYS%' order by 1, 2, 3");
                     if(ls_status != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(ls_status);

                     bool lo_first = true;
                     if (ds.Tables["dba_cons_columns"] != null &&
                        ds.Tables["dba_cons_columns"].Rows.Count > 0)
                     {
                        foreach (DataRow dr_dba_cons_columns in ds.Tables["dba_cons_columns"].Rows)
                        {
                           string ls_text = "";
                           if (lo_first)
                              lo_first = false;
                           else
                              ls_text = ",";

                           ls_text = ls_text + dr_dba_cons_columns["column_name"].ToString().ToUpper();

                           tabfile.WriteLine(ls_text);
                        }

                     }

                     tabfile.WriteLine(")");
                     // Closes the column list and the ADD clause, puts the key's index in a fixed
                     // tablespace, and ends the statement with a slash on its own line, which
                     // SQL*Plus runs as the buffered statement.
                     tabfile.WriteLine("USING INDEX  TABLESPACE ISYE_DATA_IND)");
                     tabfile.WriteLine("/");
                     tabfile.WriteLine("");

                     // Emptying these rows removes this constraint's columns from the DataSet
                     // before the next constraint's columns are read into the same table name.
                     ds.Tables["dba_cons_columns"].Rows.Clear();
                  }
               }
            }
            ds.Tables["dba_constraints"].Rows.Clear();
         }
			catch (CommonLibraries.DatabaseManager.DatabaseException d)
			{
				MessageBox.Show(d.DatabaseMessage);
			}
			catch (Exception f)
			{
				MessageBox.Show(f.Message);
			}
      }

      /// <summary>
      /// Appends a drop and a re-create of a public synonym that points at the table in the fixed
      /// schema. The drop comes first so the create does not meet a synonym left from an earlier
      /// run, and these lines end with semicolons instead of a slash.
      /// </summary>
      private void LeggTilSynonym(string s_table)
		{
			try
			{
            tabfile.WriteLine("DROP PUBLIC SYNONYM " + s_table + ";");
            tabfile.WriteLine("CREATE PUBLIC SYNONYM " + s_table + " FOR DRAVORIA." + s_table + ";");
            tabfile.WriteLine("");
         }
			catch (CommonLibraries.DatabaseManager.DatabaseException d)
			{
				MessageBox.Show(d.DatabaseMessage);
			}
			catch (Exception f)
			{
				MessageBox.Show(f.Message);
			}
		}

      /// <summary>
      /// Appends a CREATE TABLE statement for one table, built from its dba_tab_columns rows. The
      /// header lines are written before the query, so they are already in the file if the query
      /// fails.
      /// </summary>
      private void LeggTilTabell(string s_table)
      {
         string ls_status = "OK";
			
         try
         {
            string ls_username = "DRAVORIA";

            DataSet ds = new DataSet();

            tabfile.WriteLine("PROMPT Creating Table '" + s_table + "'");
            tabfile.WriteLine("CREATE TABLE " + s_table);
            tabfile.WriteLine("(");

            // The sort key starts with table and column name, so columns are listed alphabetically
            // by name and not in the order they were defined.
            ls_status = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds,
               "dba_tab_columns",
               "select table_name || column_name || data_type || to_char(data_length) || to_char(nvl(data_precision,0)) || to_char(nvl(data_scale,0)) as nokkel" +
               ", table_name, column_name, data_type" +
               ", data_length, data_precision, data_scale, nullable, data_default " + 
               "from dba_tab_columns where owner = '" + ls_username.ToUpper() +
               "' and table_name = '" + s_table.Replace("'", "''") + "'" + " order by 1, 2");
            if(ls_status != "OK")
               throw new CommonLibraries.DatabaseManager.DatabaseException(ls_status);

            bool lo_first = true;
            string s_columns = "";
            if (ds.Tables["dba_tab_columns"] != null &&
               ds.Tables["dba_tab_columns"].Rows.Count > 0)
            {
               foreach (DataRow dr_dba_tab_columns in ds.Tables["dba_tab_columns"].Rows)
               {
                  string ls_text = "";
                  // The first column gets no comma and each later line starts with one, for
                  // example ID NUMBER(10) followed by ,NAVN VARCHAR2(50) NOT NULL.
                  if (lo_first)
                  {
                     lo_first = false;
                     s_columns = dr_dba_tab_columns["column_name"].ToString().ToLower();
                  }
                  else
                  {
                     ls_text = ",";
                     s_columns = s_columns + "\r\n, " + dr_dba_tab_columns["column_name"].ToString().ToLower();
                  }
                  
                  ls_text = ls_text + dr_dba_tab_columns["column_name"].ToString().ToUpper();
                  ls_text = ls_text + " " + dr_dba_tab_columns["data_type"];

                  // Only VARCHAR2 gets a length, and only NUMBER with a stored precision gets a
                  // precision; other types such as DATE, and NUMBER without precision, are written
                  // bare. A null precision reads as an empty string here, which is why Length is
                  // tested.
                  if (dr_dba_tab_columns["data_type"].ToString() == "VARCHAR2")
                  {
                     ls_text = ls_text + "(" + dr_dba_tab_columns["data_length"] + ")";
                  }
                  else if (dr_dba_tab_columns["data_type"].ToString() == "NUMBER" &&
                     dr_dba_tab_columns["data_precision"].ToString().Length > 0)
                  {
                     // Precision 10 with scale 2 gives NUMBER(10,2); a scale of 0 or an empty
                     // scale gives NUMBER(10).
                     if (dr_dba_tab_columns["data_scale"].ToString().Length > 0 &&
                        dr_dba_tab_columns["data_scale"].ToString() != "0")
                     {
                        ls_text = ls_text + "(" + dr_dba_tab_columns["data_precision"] + "," + dr_dba_tab_columns["data_scale"].ToString() + ")";
                     }
                     else 
                     {
                        ls_text = ls_text + "(" + dr_dba_tab_columns["data_precision"].ToString() + ")";
                     }
                  }

                  // Character defaults are trimmed and keep the quotes stored with them. Other defaults are
                  // written as they stand, so expressions such as SYSDATE stay unquoted.
                  if (dr_dba_tab_columns["data_default"].ToString().Length > 0)
                  {
                     if (dr_dba_tab_columns["data_type"].ToString() == "VARCHAR2")
                     {
                        ls_text = ls_text + " DEFAULT " + dr_dba_tab_columns["data_default"].ToString().Trim();
                     }
                     else
                     {
                        ls_text = ls_text + " DEFAULT " + dr_dba_tab_columns["data_default"].ToString().Trim() + " ";
                     }
                  }

                  // Only N marks a mandatory column; any other value leaves the column nullable.
                  if (dr_dba_tab_columns["nullable"].ToString() == "N")
                     ls_text = ls_text + " NOT NULL";

                  tabfile.WriteLine(ls_text);

               }
            
            }

            // Closes the column list, assigns a fixed tablespace, and ends the statement with a
            // slash followed by a blank separator line.
            tabfile.WriteLine(")");
            tabfile.WriteLine("TABLESPACE JT_DATA");
            tabfile.WriteLine("/");
            tabfile.WriteLine("");

            ds.Tables["dba_tab_columns"].Rows.Clear();
         }
			catch (CommonLibraries.DatabaseManager.DatabaseException d)
			{
				MessageBox.Show(d.DatabaseMessage);
			}
			catch (Exception f)
			{
				MessageBox.Show(f.Message);
			}
      }

      /// <summary>
      /// Lists the schema's tables that are not named in jttabeller, sorted by name, and writes the
      /// script for each one. For each table the order is table, primary key, synonym, because the
      /// ALTER TABLE needs the table to be created earlier in the script.
      /// </summary>
      private void LagTabellScript()
		{
			string ls_status = "OK";
			
			try
			{
            string ls_username = "DRAVORIA";

            DataSet ds = new DataSet();
            ls_status = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds,
               "dba_tables",
               "select table_name from dba_tables where owner = '" + ls_username.ToUpper() +
               "' and table_name not in (select tabellnavn from jttabeller) order by 1" );
            if (ls_status != "OK")
               throw new CommonLibraries.DatabaseManager.DatabaseException(ls_status);

            // The output file is created only when there is at least one table; with none, no file
            // is written and tabfile keeps whatever value it had.
            if (ds.Tables["dba_tables"] != null && ds.Tables["dba_tables"].Rows.Count > 0)
            {
               // Opening the writer this way replaces any existing file at this fixed path.
               tabfile = new StreamWriter(@"c:\temp\isye_tabeller.sql");

               foreach (DataRow dr_dba_tables in ds.Tables["dba_tables"].Rows)
               {
                  // Names are upper-cased before use, so they match the upper-case table_name
                  // filters in the per-table queries.
                  string s_table = dr_dba_tables["table_name"].ToString().ToUpper();
                  LeggTilTabell(s_table);
                  LeggTilPrimarNokkel(s_table);
                  LeggTilSynonym(s_table);
               }

            }

				return;
			}
			catch (CommonLibraries.DatabaseManager.DatabaseException d)
			{
				MessageBox.Show(d.DatabaseMessage);
				return;
			}
			catch (Exception f)
			{
				MessageBox.Show(f.Message);
				return;
			}
			finally
			{
            // Closing flushes the buffered output to the file; this runs both on success and after
            // an error has been shown.
            if (tabfile != null)
               tabfile.Close();
			}
		}

   }
}
