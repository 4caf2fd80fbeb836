/*
 * Builds a two-list picker over DataTables supplied by the caller, which SetSourceData and
 * SetDestinationData bind in that order, because the second strips already chosen values out of
 * the source table. The four move buttons copy rows into the other table and then delete the
 * originals, changing the caller's tables in place. OK raises jtpicklistok and closes with
 * DialogResult.OK, after which ChosenData hands back the destination table.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using FDVUserMessage;
using FDVSQL;
using FDVLib;

namespace QuadaNix
{
	/// <summary>
	/// A two-list picker. Rows move between the source and destination DataTables by copying their
	/// ItemArray, so both tables need the same column layout.
	/// </summary>
	public class cJTPickList : cJTRibbonFormWindow
	{
        private DevExpress.XtraEditors.ListBoxControl lb_source;
        private DevExpress.XtraEditors.SimpleButton btn_ok;
        private DevExpress.XtraEditors.SimpleButton btn_cancel;
        private DevExpress.XtraEditors.SimpleButton btn_moveonetodest;
        private DevExpress.XtraEditors.SimpleButton btn_movealltodest;
        private DevExpress.XtraEditors.SimpleButton btn_movealltosource;
        private DevExpress.XtraEditors.SimpleButton btn_moveonetosource;
        private DevExpress.XtraEditors.ListBoxControl lb_destination;

		// properties
		private bool b_acceptchanges = true;
		/// <summary>
		/// When true, every move calls AcceptChanges on the table rows left, which removes deleted
		/// rows from it at once.
		/// </summary>
		public bool AcceptChangesInDataSet
		{
			get {return b_acceptchanges;} 
			set{b_acceptchanges = value;}
		}

		/// <summary>
		/// Returns the bound destination table itself; when AcceptChangesInDataSet is false, rows
		/// moved back to the source stay in it with RowState Deleted, so readers should skip those.
		/// </summary>
		public DataTable ChosenData
		{
			get {return (DataTable)lb_destination.DataSource;}
		}

		// methods
		public void SetSourceData(DataTable dt, string s_disp, string s_val)
		{
			// The table is bound before its columns are renamed, and the members are set
			// afterwards with upper-case names so they still match the renamed columns.
			lb_source.DataSource = dt;

			// make all columns to uppercase
			foreach (DataColumn dc in dt.Columns)
			{
				// Column names are made upper case, and the member names below are upper-cased to
				// match. Callers can pass names in any case.
				dc.ColumnName = dc.ColumnName.ToUpper();
			}

			lb_source.DisplayMember = s_disp.ToUpper();
			lb_source.ValueMember   = s_val.ToUpper();
		}

		/// <summary>
		/// Needs SetSourceData to have run first, because matching rows are looked up in the table
		/// bound to lb_source.
		/// </summary>
		public void SetDestinationData(DataTable dt, string s_disp, string s_val)
		{
			lb_destination.DataSource = dt;

			// make all columns to uppercase
			foreach (DataColumn dc in dt.Columns)
			{
				dc.ColumnName = dc.ColumnName.ToUpper();
			}

			lb_destination.DisplayMember = s_disp.ToUpper();
			lb_destination.ValueMember   = s_val.ToUpper();
	
			// remove all from source that exists in destination list
			if (dt.Rows.Count > 0)
			{
				ArrayList	ar_index = new ArrayList();

				foreach (DataRow dr in dt.Rows)
				{
					for (int i = 0;i<((DataTable)lb_source.DataSource).Rows.Count;i++)
					{
						// Values are compared as strings, so an int 7 in one table matches a
						// string "7" in the other; a destination row keyed 7 removes the first
						// source row keyed 7.
						if (dr[s_val.ToUpper()].ToString() == ((DataTable)lb_source.DataSource).Rows[i][s_val.ToUpper()].ToString())
						{
							ar_index.Add(i);
							// Stops at the first match, so only one source row is removed for each
							// destination row.
							i = ((DataTable)lb_source.DataSource).Rows.Count;
						}
					}
				}

				// Deletes from the highest index down, so the indices still to be used stay valid.
				for (int i = ar_index.Count-1;i>-1;i--)
				{
                    ((DataTable)lb_source.DataSource).Rows[Convert.ToInt32(ar_index[i])].Delete();
				}

				// With the flag off, the removed rows stay in the source table as Deleted; the
				// list no longer shows them, but they still count in Rows.
				if (b_acceptchanges)
				{
					((DataTable)lb_source.DataSource).AcceptChanges();
				}
			}

		}
		public cJTPickList()
		{
            // The ribbon form is set up for the "LOVSTD" type before the controls are built, and
            // AddRibbon runs only after InitializeComponent.
            InitializeRibbonForm("LOVSTD");
     		InitializeComponent();
			AddRibbon();
		}

        private void InitializeComponent()
        {
            lb_source = new DevExpress.XtraEditors.ListBoxControl();
            lb_destination = new DevExpress.XtraEditors.ListBoxControl();
            btn_ok = new DevExpress.XtraEditors.SimpleButton();
            btn_cancel = new DevExpress.XtraEditors.SimpleButton();
            btn_moveonetodest = new DevExpress.XtraEditors.SimpleButton();
            btn_movealltodest = new DevExpress.XtraEditors.SimpleButton();
            btn_movealltosource = new DevExpress.XtraEditors.SimpleButton();
            btn_moveonetosource = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.lb_source)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lb_destination)).BeginInit();
            this.SuspendLayout();
            // 
            // lb_source
            // 
            this.lb_source.Location = new System.Drawing.Point(30, 50);
            this.lb_source.Name = "lb_source";
            this.lb_source.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lb_source.Size = new System.Drawing.Size(250, 400);
            this.lb_source.TabIndex = 0;
            // 
            // lb_destination
            // 
            this.lb_destination.Location = new System.Drawing.Point(350, 50);
            this.lb_destination.Name = "lb_destination";
            this.lb_destination.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lb_destination.Size = new System.Drawing.Size(250, 400);
            this.lb_destination.TabIndex = 1;
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new System.Drawing.Point(205, 494);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(75, 23);
            this.btn_ok.TabIndex = 2;
            this.btn_ok.Text = cJTApplicationText.GetUserMessage("BtnOK") ;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Location = new System.Drawing.Point(350, 494);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_cancel.TabIndex = 3;
            this.btn_cancel.Text = FDVLib.cJTApplicationText.GetUserMessage("MCancel");
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // btn_moveonetodest
            // 
            this.btn_moveonetodest.Location = new System.Drawing.Point(297, 140);
            this.btn_moveonetodest.Name = "btn_moveonetodest";
            this.btn_moveonetodest.Size = new System.Drawing.Size(28, 23);
            this.btn_moveonetodest.TabIndex = 4;
            this.btn_moveonetodest.Text = ">";
            this.btn_moveonetodest.Click += new System.EventHandler(this.btn_moveonetodest_Click);
            // 
            // btn_movealltodest
            // 
            this.btn_movealltodest.Location = new System.Drawing.Point(297, 169);
            this.btn_movealltodest.Name = "btn_movealltodest";
            this.btn_movealltodest.Size = new System.Drawing.Size(28, 23);
            this.btn_movealltodest.TabIndex = 5;
            this.btn_movealltodest.Text = ">>";
            this.btn_movealltodest.Click += new System.EventHandler(this.btn_movealltodest_Click);
            // 
            // btn_movealltosource
            // 
            this.btn_movealltosource.Location = new System.Drawing.Point(297, 198);
            this.btn_movealltosource.Name = "btn_movealltosource";
            this.btn_movealltosource.Size = new System.Drawing.Size(28, 23);
            this.btn_movealltosource.TabIndex = 6;
            this.btn_movealltosource.Text = "<<";
            this.btn_movealltosource.Click += new System.EventHandler(this.btn_movealltosource_Click);
            // 
            // btn_moveonetosource
            // 
            this.btn_moveonetosource.Location = new System.Drawing.Point(297, 227);
            this.btn_moveonetosource.Name = "btn_moveonetosource";
            this.btn_moveonetosource.Size = new System.Drawing.Size(28, 23);
            this.btn_moveonetosource.TabIndex = 7;
            this.btn_moveonetosource.Text = "<";
            this.btn_moveonetosource.Click += new System.EventHandler(this.btn_moveonetosource_Click);
            // 
            // cJTPickList
            // 
            this.ClientSize = new System.Drawing.Size(776, 650);
            DevExpress.XtraEditors.PanelControl pc_ctr = new PanelControl();
            pc_ctr.Dock = DockStyle.Fill;
            pc_ctr.Controls.Add(this.btn_moveonetosource);
            pc_ctr.Controls.Add(this.btn_movealltosource);
            pc_ctr.Controls.Add(this.btn_movealltodest);
            pc_ctr.Controls.Add(this.btn_moveonetodest);
            pc_ctr.Controls.Add(this.btn_cancel);
            pc_ctr.Controls.Add(this.btn_ok);
            pc_ctr.Controls.Add(this.lb_destination);
            pc_ctr.Controls.Add(this.lb_source);
            this.Controls.Add(pc_ctr);
            this.Name = "cJTPickList";
            ((System.ComponentModel.ISupportInitialize)(this.lb_source)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lb_destination)).EndInit();
            this.ResumeLayout(false);
 
        }

        private void btn_ok_Click(object sender, System.EventArgs e)
        {
            // Subscribers are notified before DialogResult is set and the form is closed.
            if (jtpicklistok != null)
            {
                jtpicklistok(this, new cJTEventArgs("PickListOK"));
            }

            DialogResult = DialogResult.OK;
            this.Close();
        }

		private void btn_cancel_Click (object sender, System.EventArgs e)
		{
			// Cancel does not undo earlier moves, because each move has already changed the
			// caller's tables.
			DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void btn_moveonetodest_Click (object sender, System.EventArgs e)
		{
			ArrayList	ar_index = new ArrayList();
			
			// Each selected row is copied to the destination before any source row is deleted, so
			// the selected indices still point at the intended rows.
			for (int i = 0;i<lb_source.SelectedIndices.Count;i++)
			{
				int b_sel = lb_source.SelectedIndices[i];
				// SelectedIndices index the table's DefaultView, which leaves out Deleted rows, so
				// the row is fetched through the view; Rows[b_sel] could hit a different row once
				// Deleted rows stay in the table.
				DataRow dr_sel = ((DataTable)lb_source.DataSource).DefaultView[b_sel].Row;
				ar_index.Add(dr_sel);

				object[] o_dr = dr_sel.ItemArray;

				((DataTable)lb_destination.DataSource).Rows.Add(o_dr);
			}

			for (int i = ar_index.Count-1;i>-1;i--)
			{
				((DataRow)ar_index[i]).Delete();
			}

			if (b_acceptchanges)
			{
				((DataTable)lb_source.DataSource).AcceptChanges();
			}
		}
		private void btn_movealltodest_Click (object sender, System.EventArgs e)
		{
			for (int i = 0;i<((DataTable)lb_source.DataSource).Rows.Count;i++)
			{
				// Deleted rows are left in the table when AcceptChangesInDataSet is false, and
				// reading ItemArray on one throws, so they are skipped.
				if (((DataTable)lb_source.DataSource).Rows[i].RowState == DataRowState.Deleted) { continue; }
				object[] o_dr = ((DataTable)lb_source.DataSource).Rows[i].ItemArray;

				((DataTable)lb_destination.DataSource).Rows.Add(o_dr);
			}

			// Delete only marks rows that are not newly added; a newly added row is removed at
			// once, so the rows are deleted from the end.
			for (int i = ((DataTable)lb_source.DataSource).Rows.Count-1;i>-1;i--)
			{
				((DataTable)lb_source.DataSource).Rows[i].Delete();
			}

			if (b_acceptchanges)
			{
				((DataTable)lb_source.DataSource).AcceptChanges();
			}
		}

		private void btn_movealltosource_Click (object sender, System.EventArgs e)
		{
			for (int i = 0;i<((DataTable)lb_destination.DataSource).Rows.Count;i++)
			{
				if (((DataTable)lb_destination.DataSource).Rows[i].RowState == DataRowState.Deleted) { continue; }
				object[] o_dr = ((DataTable)lb_destination.DataSource).Rows[i].ItemArray;

				((DataTable)lb_source.DataSource).Rows.Add(o_dr);
			}

			// Rows that came from the source were added with Rows.Add, so Delete removes them
			// outright; with three such rows a forward loop would delete indices 0 and 1 only,
			// leaving the middle row behind.
			for (int i = ((DataTable)lb_destination.DataSource).Rows.Count-1;i>-1;i--)
			{
				((DataTable)lb_destination.DataSource).Rows[i].Delete();
			}

			if (b_acceptchanges)
			{
				((DataTable)lb_destination.DataSource).AcceptChanges();
			}
		}
		private void btn_moveonetosource_Click (object sender, System.EventArgs e)
		{
			ArrayList	ar_index = new ArrayList();
			
			for (int i = 0;i<lb_destination.SelectedIndices.Count;i++)
			{
				int b_sel = lb_destination.SelectedIndices[i];
				DataRow dr_sel = ((DataTable)lb_destination.DataSource).DefaultView[b_sel].Row;
				ar_index.Add(dr_sel);

				object[] o_dr = dr_sel.ItemArray;

				((DataTable)lb_source.DataSource).Rows.Add(o_dr);
			}

			// Rows are deleted through the references gathered above, so removing an Added row
			// cannot shift which later rows are hit.
			for (int i = ar_index.Count-1;i>-1;i--)
			{
				((DataRow)ar_index[i]).Delete();
			}

			if (b_acceptchanges)
			{
				((DataTable)lb_destination.DataSource).AcceptChanges();
			}
		}
		/// <summary>
		/// Raised with event type "PickListOK" and the pick list as sender, so a handler can cast
		/// the sender and read ChosenData before the form closes.
		/// </summary>
		public event System.EventHandler jtpicklistok;
	}
}
