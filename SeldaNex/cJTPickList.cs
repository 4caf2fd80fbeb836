/*
 * Shows two list boxes bound to caller-supplied DataTables and lets the user move rows between
 * them with four buttons, one-way or in bulk. A move copies the row values into the other table
 * with Rows.Add and then deletes the originals. The AcceptChangesInDataSet flag decides whether
 * the emptied table commits those deletions at once. Callers must call SetSourceData before
 * SetDestinationData, because the second call searches the source table. Both tables are edited in
 * place, and OK raises jtpicklistok before closing.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering.Exceptions;
using DevExpress.Utils;
using DevExpress.XtraLayout.Customization;
using WELDEBEX;
using DevExpress.XtraBars;
using JTLib;

namespace SeldaNex
{
    /// <summary>
    /// Two-list picker: rows move between the source and destination DataTables bound to the list
    /// boxes. The caller owns both tables and reads the result through ChosenData.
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

        /// <summary>
        /// Defaults to true, so deletions are committed unless the caller turns this off.
        /// </summary>
        private bool b_acceptchanges = true;

        /// <summary>
        /// Raised only by the OK button, with a cJTEventArgs tagged "PickListOK"; Cancel does not
        /// raise it.
        /// </summary>
        public event EventHandler jtpicklistok;

        /// <summary>
        /// When true, each move commits the emptied table at once, so deleted rows drop out of the
        /// table for good. When false, the deletions stay pending so a later save can see them as
        /// Deleted rows.
        /// </summary>
        public bool AcceptChangesInDataSet
        {
            get { return b_acceptchanges; }
            set { b_acceptchanges = value; }
        }
   
        public void SetSourceData(DataTable dt, string s_disp, string s_val)
        {
            // The list box is bound to the caller's own DataTable, and every move handler casts
            // DataSource back to change that same table.
            lb_source.DataSource = dt;
            // Column names are upper-cased, so the caller must pass names that match the table
            // columns in upper case.
            lb_source.DisplayMember = s_disp.ToUpper();
            lb_source.ValueMember = s_val.ToUpper();
        }
        
        /// <summary>
        /// Call SetSourceData first: any source row whose value matches a row already in the
        /// destination is removed from the source, so the same item never shows in both lists.
        /// </summary>
        public void SetDestinationData(DataTable dt, string s_disp, string s_val)
        {
            lb_destination.DataSource = dt;
            lb_destination.DisplayMember = s_disp.ToUpper();
            lb_destination.ValueMember = s_val.ToUpper();

            // An empty destination table skips the matching, so the source is left untouched.
            if(dt.Rows.Count > 0)
            {
                ArrayList al_remove = new ArrayList();

                foreach (DataRow dr in dt.Rows)
                {
                    for(int i = 0; i < ((DataTable)lb_source.DataSource).Rows.Count; i++)
                    {
                        // Values are compared as strings, so an integer 5 in one table matches the
                        // string "5" in the other.
                        if (dr[s_val.ToUpper()].ToString() == ((DataTable)lb_source.DataSource).Rows[i][s_val.ToUpper()].ToString())
                        {
                            al_remove.Add(i);
                            // Ends the inner search at the first match, so each destination row
                            // removes at most one source row.
                            i = ((DataTable)lb_source.DataSource).Rows.Count;
                        }
                    }
                }

                // Rows are deleted from the highest index down. With AcceptChanges, deleting first
                // would shift the later indices, for example deleting 2 and then 5 would hit the
                // wrong row.
                for (int i = al_remove.Count - 1; i > -1; i--)
                {
                    ((DataTable)lb_source.DataSource).Rows[Convert.ToInt32(al_remove[i])].Delete();
                }
                // Only the source table is committed here; the destination table is not changed by
                // this method.
                if (b_acceptchanges) { ((DataTable)lb_source.DataSource).AcceptChanges(); }
            }
        }
        
        /// <summary>
        /// Returns the destination table itself, not a copy. When AcceptChangesInDataSet is false,
        /// it can still hold rows marked Deleted by moves back to the source.
        /// </summary>
        public DataTable ChosenData
        {
            get
            {
                DataTable dt = (DataTable)lb_destination.DataSource;
                return dt;
            }
        }

        /// <summary>
        /// The controls are created between the ribbon form setup and AddRibbon, so the panel
        /// exists before the ribbon is added.
        /// </summary>
        public cJTPickList()
        {
            InitializeRibbonForm("LOVSTD");
            InitializeComponent();
            AddRibbon();
        }

        /// <summary>
        /// Both lists use MultiExtended selection, which the single-move handlers read through
        /// SelectedIndices. All controls sit on one panel that fills the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.lb_source = new DevExpress.XtraEditors.ListBoxControl();
            this.lb_destination = new DevExpress.XtraEditors.ListBoxControl();
            this.btn_ok = new DevExpress.XtraEditors.SimpleButton();
            this.btn_cancel = new DevExpress.XtraEditors.SimpleButton();
            this.btn_moveonetodest = new DevExpress.XtraEditors.SimpleButton();
            this.btn_movealltodest = new DevExpress.XtraEditors.SimpleButton();
            this.btn_movealltosource = new DevExpress.XtraEditors.SimpleButton();
            this.btn_moveonetosource = new DevExpress.XtraEditors.SimpleButton();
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
            this.btn_ok.Text = cJTApplicationText.GetUserMessage("BtnOK");
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Location = new System.Drawing.Point(350, 494);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_cancel.TabIndex = 3;
            this.btn_cancel.Text = cJTApplicationText.GetUserMessage("MCancel");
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
            DevExpress.XtraEditors.PanelControl panel = new DevExpress.XtraEditors.PanelControl();
            panel.Dock = DockStyle.Fill;
            panel.Controls.Add(this.btn_moveonetosource);
            panel.Controls.Add(this.btn_movealltosource);
            panel.Controls.Add(this.btn_movealltodest);
            panel.Controls.Add(this.btn_moveonetodest);
            panel.Controls.Add(this.btn_cancel);
            panel.Controls.Add(this.btn_ok);
            panel.Controls.Add(this.lb_destination);
            panel.Controls.Add(this.lb_source);

            Controls.Add(panel);
            this.Name = "cJTPickList";
            ((System.ComponentModel.ISupportInitialize)(this.lb_source)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lb_destination)).EndInit();
            this.ResumeLayout(false);

        }

        #region Eventer

        private void btn_ok_Click(object sender, EventArgs e)
        {
            // The event is raised before DialogResult is set, so a handler still sees the lists as
            // the user left them.
            if (jtpicklistok != null) { jtpicklistok(this, new cJTEventArgs("PickListOK")); }
            
            DialogResult = DialogResult.OK;
            Close();
        }
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            // Moves are already applied to the caller's tables, so Cancel only sets the dialog
            // result and does not undo them.
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion
        private void btn_moveonetodest_Click(object sender, EventArgs e)
        {
            ArrayList al_remove = new ArrayList();
            // Selected rows are copied first and deleted afterwards, so the selected indices stay
            // valid while copying.
            for (int i = 0; i <  lb_source.SelectedIndices.Count; i++)
            {
                int i_rem = lb_source.SelectedIndices[i];
                // SelectedIndices are positions in the list, so they are mapped through
                // DefaultView to the underlying row rather than through Rows, whose order can
                // differ.
                DataRow dr_rem = ((DataTable)lb_source.DataSource).DefaultView[i_rem].Row;
                al_remove.Add(dr_rem);
                object[] obj = new object[dr_rem.ItemArray.Length];
                // Rows.Add takes these values by position, so the destination table needs the same
                // column order as the source.
                obj = dr_rem.ItemArray;
                ((DataTable)lb_destination.DataSource).Rows.Add(obj);
            }
            // Deletion waits until every selected row has been copied, because deleting during the
            // copy could change which rows the later selected indices point to.
            for (int i = al_remove.Count - 1; i > -1; i--)
            {
                ((DataRow)al_remove[i]).Delete();
            }
            // Rows added to the destination keep the Added state whatever the flag is; only the
            // source's deletions are committed.
            if (b_acceptchanges) { ((DataTable)lb_source.DataSource).AcceptChanges(); }
        }
        private void btn_movealltodest_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < ((DataTable)lb_source.DataSource).Rows.Count; i++)
            {
                // A row already marked Deleted would throw on ItemArray, so rows deleted earlier
                // but not yet committed are skipped.
                if (((DataTable)lb_source.DataSource).Rows[i].RowState == DataRowState.Deleted) { continue; }
                object[] obj = new object[((DataTable)lb_source.DataSource).Rows[i].ItemArray.Length];
                obj = ((DataTable)lb_source.DataSource).Rows[i].ItemArray;
                ((DataTable)lb_destination.DataSource).Rows.Add(obj);
            }
            // Deleted from the end so that, with AcceptChanges, the remaining indices stay stable.
            for (int i = ((DataTable)lb_source.DataSource).Rows.Count - 1; i > -1; i--)
            {
                ((DataTable)lb_source.DataSource).Rows[i].Delete();
            }
            // With the flag false, the source keeps every moved row as Deleted until the caller
            // commits.
            if (b_acceptchanges) { ((DataTable)lb_source.DataSource).AcceptChanges(); }
        }
        private void btn_movealltosource_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < ((DataTable)lb_destination.DataSource).Rows.Count; i++)
            {
                // Skips destination rows already deleted, such as rows moved back earlier while
                // deletions were left pending.
                if (((DataTable)lb_destination.DataSource).Rows[i].RowState == DataRowState.Deleted) { continue; }
                object[] obj = new object[((DataTable)lb_destination.DataSource).Rows[i].ItemArray.Length];
                obj = ((DataTable)lb_destination.DataSource).Rows[i].ItemArray;
                ((DataTable)lb_source.DataSource).Rows.Add(obj);
            }
            // Walks from the last row down, so that with AcceptChanges the remaining indices stay
            // stable.
            for (int i = ((DataTable)lb_destination.DataSource).Rows.Count - 1; i > -1; i--)
            {
                ((DataTable)lb_destination.DataSource).Rows[i].Delete();
            }
            // Only the destination, the table emptied here, is committed; the rows just added to
            // the source stay Added.
            if (b_acceptchanges) { ((DataTable)lb_destination.DataSource).AcceptChanges(); }
        }
        private void btn_moveonetosource_Click(object sender, EventArgs e)
        {
            ArrayList al_remove = new ArrayList();
            for (int i = 0; i < lb_destination.SelectedIndices.Count; i++)
            {
                int i_rem = lb_destination.SelectedIndices[i];
                // Maps the list position through DefaultView, as in the move to the destination.
                DataRow dr_rem = ((DataTable)lb_destination.DataSource).DefaultView[i_rem].Row;
                al_remove.Add(dr_rem);
                object[] obj = new object[dr_rem.ItemArray.Length];
                obj = dr_rem.ItemArray;
                ((DataTable)lb_source.DataSource).Rows.Add(obj);
            }
            for (int i = al_remove.Count - 1; i > -1; i--)
            {
                ((DataRow)al_remove[i]).Delete();
            }
            // Commits only the destination deletions; the source rows added by this move stay in
            // the Added state.
            if (b_acceptchanges) { ((DataTable)lb_destination.DataSource).AcceptChanges(); }
        }
     
    }
}
