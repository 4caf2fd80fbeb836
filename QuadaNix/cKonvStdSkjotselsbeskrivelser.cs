/*
 * Converts free-text standard descriptions into structured detail rows. The constructor loads
 * std_taskproc rows (codes starting ZZ, or ZK with no created_from_ns, with non-null stdtekst) and
 * std_taskproc_det rows into ds_std and shows the first text in the memo. Konverter splits one
 * record's text into label/value pairs in dt_labels; "Konverter" previews the current record in
 * the grid, "Neste" steps to the next record, and "Konverter alle" runs Konverter with saving for
 * every record, replacing that code's detail rows in the database and in ds_std.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace QuadaNix
{
	/// <summary>
	/// Summary description for cKonvStdSkjotselsbeskrivelser.
	/// </summary>
	public class cKonvStdSkjotselsbeskrivelser : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Holds two tables, std_taskproc and std_taskproc_det, filled once in the constructor;
        /// Konverter keeps the detail table in step with what it deletes and inserts.
        /// </summary>
        System.Data.DataSet ds_std;
        /// <summary>
        /// Created on the first Konverter call with columns ledetekst and verdi, then cleared and
        /// refilled on each later call, so it only ever holds the last converted record.
        /// </summary>
        System.Data.DataTable dt_labels;
        /// <summary>
        /// Row index into std_taskproc of the record shown in the memo; only simpleButton2_Click
        /// advances it and nothing moves it back.
        /// </summary>
        int i_dsindex = 0;

        private System.ComponentModel.IContainer components;

        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.MemoEdit memoEdit1;
        private DevExpress.XtraEditors.SimpleButton simpleButton3;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraEditors.SimpleButton simpleButton4;

		public cKonvStdSkjotselsbeskrivelser()
		{
			InitializeComponent();
            ds_std = new System.Data.DataSet();
            // Extra filter text appended to both queries; empty here, so the queries use only
            // their fixed conditions.
            string s_where = "";
            string s_status = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_std, "std_taskproc", "select * from std_taskproc where (taskproc_code like 'ZZ%' or (taskproc_code like 'ZK%' and created_from_ns is null)) and stdtekst is not null " + s_where + " order by taskproc_code");
            // On a failed query the message is shown and construction stops, leaving the memo
            // empty; any table already filled stays in ds_std.
            if (s_status != "OK")
            {
                MessageBox.Show(s_status);
                return;
            }
            s_status = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_std, "std_taskproc_det", "select taskproc_code, isyindex, fieldtype, description_no, def_value from std_taskproc_det where (taskproc_code like 'ZZ%' or (taskproc_code like 'ZK%' and created_from_ns is null)) " + s_where + " order by taskproc_code, isyindex");
            if (s_status != "OK")
            {
                MessageBox.Show(s_status);
                return;
            }

            // With no rows the memo stays empty.
            if (ds_std.Tables["std_taskproc"] != null && ds_std.Tables["std_taskproc"].Rows.Count> 0)
            {
                memoEdit1.EditValue = ds_std.Tables["std_taskproc"].Rows[i_dsindex]["stdtekst"].ToString();
            }
        }

        private void simpleButton3_Click(object sender, System.EventArgs e)
        {
            // Rewrites every \n in the memo as \r\n for display only; the stored stdtekst in
            // ds_std is not changed.
            string s_text = memoEdit1.EditValue.ToString();
            if (s_text.IndexOf('\n') > -1)
            {
                string s_1 = ('\n').ToString(); // og en ny
                string s_2 = ('\r').ToString(); // først entertegn
                s_text = s_text.Replace(s_1, s_2 + s_1);
                memoEdit1.EditValue = s_text;
            }
        }

        private void simpleButton1_Click(object sender, System.EventArgs e)
        {
            // Previews the current record without saving, then binds the grid to the refreshed
            // dt_labels after clearing the columns of the previous view.
            Konverter(i_dsindex, false);
            ((DevExpress.XtraGrid.Views.Base.ColumnView)this.gridControl1.MainView).Columns.Clear();
            gridControl1.MainView = null;
            gridControl1.DataSource = dt_labels;
        }

        /// <summary>
        /// Parses the stdtekst of row i_tabindex into dt_labels and, when b_save is true, writes
        /// those pairs as that code's detail rows. An index past the last row leaves dt_labels
        /// empty. Text without any \n adds no rows, since splitting needs a line break.
        /// </summary>
        private void Konverter(int i_tabindex, bool b_save)
        {
            if (dt_labels != null)
            {
                dt_labels.Clear();
            }
            else
            {
                dt_labels = new System.Data.DataTable();
                dt_labels.Columns.Add("ledetekst", typeof(System.String));
                dt_labels.Columns.Add("verdi", typeof(System.String));
            }

            if (ds_std.Tables["std_taskproc"] == null || i_tabindex >= ds_std.Tables["std_taskproc"].Rows.Count)
            {
                return;
            }

            string s_text = ds_std.Tables["std_taskproc"].Rows[i_tabindex]["stdtekst"].ToString();

            int i_ascii = s_text.IndexOf('\n');
            string s_splittchar = "";
            if (i_ascii > -1)
            {
                string s_1 = ('\n').ToString(); // og en ny
                string s_2 = ('\r').ToString(); // først entertegn
                // Every \n becomes \r\n, which is then used as the split marker; the memo also
                // shows this converted text, so after Konverter alle it holds the last record's
                // text.
                s_text = s_text.Replace(s_1, s_2 + s_1);
                memoEdit1.EditValue = s_text;
                s_splittchar = s_2 + s_1;

            }
            if (s_splittchar.Length > 0)
            {
                // Each pass cuts off one segment ending at a line break and parses it; the loop
                // stops when no break is left or the break is at position 0, in which case the
                // remaining text is parsed as the last segment.
                bool b_doloop = true;
                while (b_doloop)
                {
                    string s_tmptext = s_text;
                    int i_splitt = s_tmptext.IndexOf(s_splittchar);
                    int i_colon = s_tmptext.IndexOf(":");

                    int i_splitt_tmp = s_text.IndexOf(s_splittchar, i_splitt + 2);
                    int i_colon_tmp = s_text.IndexOf(":", i_colon + 1);

                    // A line with a colon and the lines without one that follow it form one entry:
                    // when the first colon comes before the first break and the next break comes
                    // before the next colon, the segment is stretched to the last break before
                    // that next colon. For "Navn: A\r\nmer\r\nType: B" the first colon is at 4,
                    // the breaks at 7 and 12, the next colon at 18, so the segment is "Navn:
                    // A\r\nmer" and "Type: B" is left for the next pass.
                    if (i_colon > -1 && i_colon < i_splitt && i_splitt_tmp > -1 && i_colon_tmp > -1 && i_splitt_tmp < i_colon_tmp)
                    {
                        bool b_inloop = true;
                        i_splitt = i_splitt_tmp;
                        while (b_inloop)
                        {
                            i_splitt_tmp = s_tmptext.IndexOf(s_splittchar, i_splitt_tmp + 2);
                            if (i_splitt_tmp < i_colon_tmp && i_splitt_tmp > -1)
                            {
                                i_splitt = i_splitt_tmp;
                            }
                            else
                            {
                                b_inloop = false;
                            }
                        }
                    }

                    if (i_splitt > 0)
                    {
                        // The segment ends before the break and the remaining text starts after
                        // its two characters; a break at the very end leaves nothing, so the loop
                        // ends.
                        s_tmptext = s_tmptext.Substring(0, i_splitt);
                        if (s_text.Length > i_splitt + 2)
                        {
                            s_text = s_text.Substring(i_splitt + 2);
                        }
                        else
                        {
                            s_text = "";
                            b_doloop = false;
                        }
                    }
                    else
                    {
                        b_doloop = false;
                    }

                    i_colon = s_tmptext.IndexOf(":");
                    string s_label = s_tmptext;
                    string s_value = "";
                    // Splits at the first colon only, so later colons stay in the value; a segment
                    // without a colon, or starting with one, becomes a label with an empty value.
                    if (i_colon > 0)
                    {
                        s_label = s_tmptext.Substring(0, i_colon);
                        if (s_tmptext.Length > i_colon + 1)
                        {
                            s_value = s_tmptext.Substring(i_colon + 1);
                        }
                    }
                    s_label = s_label.Trim();
                    s_value = s_value.Trim();

                    // Blank segments, such as empty lines, add no row.
                    if (s_label.Length > 0 || s_value.Length > 0)
                    {
                        System.Data.DataRow dr_new = dt_labels.NewRow();
                        dr_new["ledetekst"] = s_label;
                        dr_new["verdi"] = s_value;
                        dt_labels.Rows.Add(dr_new);
                    }
                }
            }

            // Saving happens only when parsing gave at least one pair, so a record whose text
            // yields nothing keeps its existing detail rows.
            if (b_save && dt_labels != null && dt_labels.Rows.Count > 0)
            {
                int i_index = 1;
                string s_taskproc_code = ds_std.Tables["std_taskproc"].Rows[i_tabindex]["taskproc_code"].ToString();
                string s_taskproc_code_sql = s_taskproc_code.Replace("'", "''");
                System.Data.DataTable dt_det = ds_std.Tables["std_taskproc_det"];

                if (dt_det != null)
                {
                    System.Data.DataRow[] dra_det = dt_det.Select("taskproc_code = '" + s_taskproc_code_sql + "'");
                    if (dra_det.Length > 0)
                    {
                        // Each existing detail row for the code is deleted one by one by code and
                        // isyindex; a row is removed from the local table only if its delete
                        // succeeded, so after a failed delete it stays in both places and the
                        // error is shown.
                        for (int i = dra_det.Length - 1; i > -1; i--)
                        {
                            int i_rowcount = 0;
                            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewDeleteCommand("delete from std_taskproc_det where taskproc_code = '" + dra_det[i]["taskproc_code"].ToString().Replace("'", "''") + "' and isyindex = " + dra_det[i]["isyindex"].ToString());
                            string RetStatus = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.ExecuteDeleteSQL(ref i_rowcount);
                            if (RetStatus != "OK")
                            {
                                FDVUserMessage.cUserMessage.ShowMessage(RetStatus);
                            }
                            else
                            {
                                dt_det.Rows.Remove(dra_det[i]);
                            }
                        }
                    }

                    // Inserts the pairs in dt_labels order with isyindex counting from 1 and
                    // fieldtype 'Tekst'; labels are cut to 255 and values to 1000 characters, and
                    // empty ones are written as null. A failed insert shows its message but still
                    // uses up its index number.
                    foreach (System.Data.DataRow dr in dt_labels.Rows)
                    {
                        string s_sql = "insert into std_taskproc_det (taskproc_code, isyindex, fieldtype, description_no, def_value) values (";
                        s_sql += "'" + s_taskproc_code_sql + "',";
                        s_sql += i_index.ToString() + ",";
                        s_sql += "'Tekst',";
                        if (dr["ledetekst"].ToString().Length > 255)
                        {
                            s_sql += "'" + dr["ledetekst"].ToString().Substring(0, 255).Replace("'", "''") + "',";
                        }
                        else if (dr["ledetekst"].ToString().Length > 0)
                        {
                            s_sql += "'" + dr["ledetekst"].ToString().Replace("'", "''") + "',";
                        }
                        else { s_sql += "null,"; }

                        if (dr["verdi"].ToString().Length > 1000)
                        {
                            s_sql += "'" + dr["verdi"].ToString().Substring(0, 1000).Replace("'", "''") + "')";
                        }
                        else if (dr["verdi"].ToString().Length > 0)
                        {
                            s_sql += "'" + dr["verdi"].ToString().Replace("'", "''") + "')";
                        }
                        else { s_sql += "null)"; }

                        int i_rowsaffected = 0;
                        CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewInsertCommand(s_sql);
                        string s_status = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref i_rowsaffected);

                        if (s_status != "OK")
                        {
                            FDVUserMessage.cUserMessage.ShowMessage(s_status);
                        }
                        else
                        {
                            // The local copy gets only the code and index, enough for the Select
                            // above to find it on a later save.
                            System.Data.DataRow dr_det = dt_det.NewRow();
                            dr_det["taskproc_code"] = s_taskproc_code;
                            dr_det["isyindex"] = i_index;
                            dt_det.Rows.Add(dr_det);
                        }

                        i_index++;
                    }
                }
            }
        }

        private void simpleButton2_Click(object sender, System.EventArgs e)
        {
            // Moves forward only while a next row exists, so on the last record the button does
            // nothing; the grid is not refreshed until Konverter is pressed.
            if (ds_std.Tables["std_taskproc"] != null && ds_std.Tables["std_taskproc"].Rows.Count > i_dsindex + 1)
            {
                i_dsindex++;
                memoEdit1.EditValue = ds_std.Tables["std_taskproc"].Rows[i_dsindex]["stdtekst"].ToString();
            }
        }



        /// <summary>
        /// Prepares a delete command with '?' placeholders for code and index, registering its
        /// parameters through NewParameterOld; any exception is ignored.
        /// </summary>
        public void Set_std_taskproc_det_DeleteCommand()
        {
            try
            {
                string d_sql = "Delete from std_taskproc_det where taskproc_code = ? and isyindex = ?";
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewDeleteCommand(d_sql);
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterOld("Delete", "taskproc_code", "varchar2", 30);
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameterOld("Delete", "isyindex", "int", 0);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Prepares an insert command with five '?' placeholders; the parameter sizes 255 and 1000
        /// match the lengths Konverter cuts labels and values to.
        /// </summary>
        public void Set_std_taskproc_det_InsertCommand()
        {
            try
            {
                string i_sql = "insert into std_taskproc_det (taskproc_code, isyindex, fieldtype, description_no, def_value) values (?, ?, ?, ?, ?)";
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewInsertCommand(i_sql);
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameter("Insert", "taskproc_code", "varchar2", 30);
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameter("Insert", "isyindex", "int", 0);
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameter("Insert", "fieldtype", "varchar2", 255);
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameter("Insert", "description_no", "varchar2", 255);
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameter("Insert", "def_value", "varchar2", 1000);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Converts and saves every loaded record in row order, independent of the record shown in
        /// the memo.
        /// </summary>
        private void simpleButton4_Click(object sender, EventArgs e)
        {
            if (ds_std.Tables["std_taskproc"] == null)
            {
                return;
            }
            for (int i = 0; i < ds_std.Tables["std_taskproc"].Rows.Count; i++)
            {
                Konverter(i, true);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.memoEdit1 = new DevExpress.XtraEditors.MemoEdit();
            this.simpleButton3 = new DevExpress.XtraEditors.SimpleButton();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.simpleButton4 = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // simpleButton1
            this.simpleButton1.Location = new System.Drawing.Point(50, 351);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(106, 23);
            this.simpleButton1.TabIndex = 0;
            this.simpleButton1.Text = "Konverter";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // simpleButton2
            this.simpleButton2.Location = new System.Drawing.Point(50, 393);
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Size = new System.Drawing.Size(106, 23);
            this.simpleButton2.TabIndex = 1;
            this.simpleButton2.Text = "Neste";
            this.simpleButton2.Click += new System.EventHandler(this.simpleButton2_Click);
            // memoEdit1
            this.memoEdit1.Location = new System.Drawing.Point(12, 12);
            this.memoEdit1.Name = "memoEdit1";
            this.memoEdit1.Size = new System.Drawing.Size(237, 271);
            this.memoEdit1.TabIndex = 2;
            // simpleButton3
            this.simpleButton3.Location = new System.Drawing.Point(50, 310);
            this.simpleButton3.Name = "simpleButton3";
            this.simpleButton3.Size = new System.Drawing.Size(106, 23);
            this.simpleButton3.TabIndex = 3;
            this.simpleButton3.Text = "Legg til linjeskift";
            this.simpleButton3.Click += new System.EventHandler(this.simpleButton3_Click);
            // gridControl1
            this.gridControl1.Location = new System.Drawing.Point(308, 14);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(406, 269);
            this.gridControl1.TabIndex = 4;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // gridView1
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            // simpleButton4
            this.simpleButton4.Location = new System.Drawing.Point(308, 351);
            this.simpleButton4.Name = "simpleButton4";
            this.simpleButton4.Size = new System.Drawing.Size(216, 23);
            this.simpleButton4.TabIndex = 5;
            this.simpleButton4.Text = "Konverter alle";
            this.simpleButton4.Click += new System.EventHandler(this.simpleButton4_Click);
            // cKonvStdSkjotselsbeskrivelser
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 485);
            this.Controls.Add(this.simpleButton4);
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.simpleButton3);
            this.Controls.Add(this.memoEdit1);
            this.Controls.Add(this.simpleButton2);
            this.Controls.Add(this.simpleButton1);
            this.Name = "cKonvStdSkjotselsbeskrivelser";
            this.Text = "cKonvStdSkjotselsbeskrivelser";
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
