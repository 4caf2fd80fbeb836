/*
 * Lets the current user set up the text illustrations to be drawn in CAD text. The constructor
 * loads that user's cadtext rows and cadparuser row into one DataSet, and first inserts a default
 * cadparuser row if the user has none. A header strip shows a style view bound to the parameter
 * row, and a detail grid over cadtext fills the rest of the form. Toolbar clicks from the grid
 * reach gridinvres_jttoolbarclicked, which adds rows stamped with the user code, deletes rows, or
 * writes both tables back on Save.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FDVLib;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.StyleFormatConditions;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using GaldeVik;
using SeldaNex;

namespace QuadaNix.Dialogbilder
{
    using DatabaseManager = CommonLibraries.DatabaseManager;
    /// <summary>
    /// Window for setup of illustrations to be automatically drawn in text
    /// </summary>
    public class CadTextIllustrationsForm : DevExpress.XtraEditors.XtraForm
    {
        private DataSet _DataModel;
        private cJTDetailGridControl gridcadtext;
        private System.ComponentModel.IContainer components = null;

		public CadTextIllustrationsForm(FDVSQL.cJTEventArgs ev_args)
		{

            InitializeComponent();

            // The first form in Application.OpenForms becomes the owner of this window.
            Form CadForm = Application.OpenForms[0];


            this.Name = "CadTextIllustrationsForm";
            this.Owner = CadForm;
            this.Text = "Oppsett av tekstillustrasjon";
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Size = new System.Drawing.Size(680, 500);
            // cadtext is added first and cadparuser second, and the AddNew branch depends on
            // Tables[0] being cadtext, so keep the order of these Add calls.
            _DataModel = new DataSet();

            DataTable CadTextTable = HelpClasses.CreateDataTable("cadtext");
            // The user code goes through EscapeSql before it is spliced into the SQL text, so a
            // quote in it stays inside the string literal.
            HelpClasses.GetDataForTable(DatabaseManager.ActiveDatabase.DatabaseHandler, ref CadTextTable, "select * from cadtext where fsuser_code = '" + EscapeSql(cStartData.JTUser) + "'");
            _DataModel.Tables.Add(CadTextTable);

            DataTable CadParTable = HelpClasses.CreateDataTable("cadparuser");
            HelpClasses.GetDataForTable(DatabaseManager.ActiveDatabase.DatabaseHandler, ref CadParTable, "select * from cadparuser where fsuser_code = '" + EscapeSql(cStartData.JTUser) + "'");
            // When the user has no parameter row, one with fixed default values is inserted and
            // the query runs again, so the header below normally finds a row to bind.
            if (CadParTable.Rows.Count == 0)
            {
                HelpClasses.RunInsertCommand(string.Format("insert into cadparuser (fsuser_code, description, fs_hatch, fs_bstyle, fs_bcolor, fs_pcolor, fs_layer, fs_scale, fs_pstyle, fs_pwidth, fs_alpha) values ('{0}', null, 0, 0, 16777215, 0, null, null, 0, 0, 255)", EscapeSql(cStartData.JTUser)));
                HelpClasses.GetDataForTable(DatabaseManager.ActiveDatabase.DatabaseHandler, ref CadParTable, "select * from cadparuser where fsuser_code = '" + EscapeSql(cStartData.JTUser) + "'");
            }
            _DataModel.Tables.Add(CadParTable);

            //Setup fields
            cJTPanelControl panHeader = new cJTPanelControl();
            panHeader.Height = 40;
            panHeader.Dock = DockStyle.Top;

            if (CadParTable.Rows.Count > 0)
            {
                // The style view gets Rows[0] of cadparuser, and that table is written back by the
                // UpdateTable call in the Save branch.
                JTStyleView cstDialogBcol_txt = new JTStyleView(CadParTable.Rows[0], new System.Drawing.Size(100, 20));
                cstDialogBcol_txt.Location = new System.Drawing.Point(110, 10);
                panHeader.Controls.Add(cstDialogBcol_txt);
                cJTLabel cstDialogBcol_lbl = new cJTLabel();
                cstDialogBcol_lbl.Text = cJTApplicationText.GetUserMessage("TEXTILLCOLOR") + ":";
                cstDialogBcol_lbl.Location = new System.Drawing.Point(10, 10);
                cstDialogBcol_lbl.Width = 100;
                panHeader.Controls.Add(cstDialogBcol_lbl);
            }
            
            // The Fill panel is added before the Top header, so the header takes its strip at the
            // top and the grid panel fills the space left below it.
            cJTPanelControl jTPanel = new cJTPanelControl();
            jTPanel.Dock = DockStyle.Fill;
            this.Controls.Add(jTPanel);
            //Detail frame
            this.Controls.Add(panHeader);
            
            XtraUserControl gridcadtextcontainer = new XtraUserControl();
            // The grid is built over the "CADTEXT" table of _DataModel, so rows added or deleted
            // in the handler below change the same DataTable that Save writes.
            gridcadtext = new cJTDetailGridControl(ref _DataModel, "CADTEXT", ref gridcadtextcontainer, 
                null, false, true);
            gridcadtext.HideToolbarItem("NewRel");
            gridcadtext.HideToolbarItem("Delete");
            // The names given here ("Save", "AddNew", "DeleteRow") are the prefixes that
            // gridinvres_jttoolbarclicked matches against ev.EventType.
            gridcadtext.AddToolbarItem("Save", cJTApplicationText.GetUserMessage("MSave"), "SaveSmall");
            gridcadtext.AddToolbarItem("AddNew", cJTApplicationText.GetUserMessage("ADDILL"), "NewSmall");
            gridcadtext.AddToolbarItem("DeleteRow", cJTApplicationText.GetUserMessage("DeleteRow"), "DeleteSmall");
            gridcadtext.ShowGridGroupPanel = false;
            gridcadtext.HandleToolbarEvent = false;
            gridcadtext.RemoveDoubleClickEvent();
            gridcadtext.DoubleClick += new System.EventHandler(this.gridinvres_DoubleClick);
            gridcadtext.jttoolbarclicked += new System.EventHandler(this.gridinvres_jttoolbarclicked);
            gridcadtextcontainer.Dock = DockStyle.Fill;

            GroupControl gridcadtextcont = new GroupControl();
            gridcadtextcont.Size = new Size(600, 480);
            gridcadtextcont.Location = new System.Drawing.Point(10, 100);
            gridcadtextcont.Controls.Add(gridcadtextcontainer);
            gridcadtextcont.Dock = DockStyle.Fill;
            jTPanel.Controls.Add(gridcadtextcont);
		}

        /// <summary>
        /// Doubles every single quote, so it's becomes it''s; null is returned unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

		private void gridinvres_DoubleClick(object sender, EventArgs e)
		{
		}

		private void gridinvres_jttoolbarclicked(object sender, EventArgs e)
		{
			FDVSQL.cJTEventArgs ev = (FDVSQL.cJTEventArgs)e;
			if (ev.EventType.StartsWith("Save"))
			{
				//First close editor
                try
                {
                    // An edit still open in a cell is not yet in its DataRow, so the editor is
                    // closed and the row is committed before anything is written.
                    this.gridcadtext.MainView.CloseEditor();
                    this.gridcadtext.MainView.UpdateCurrentRow();

                    //Then update database
                    HelpClasses.DeleteFromTable(_DataModel, "cadtext");
                    HelpClasses.UpdateTable(_DataModel, "cadtext");
                    HelpClasses.InsertIntoTable(_DataModel, "cadtext");
                    HelpClasses.UpdateTable(_DataModel, "cadparuser");
                }
                catch (DatabaseException de)
                {
                    cUserMessage.ShowMessage(de.DatabaseMessage);
                }
			}
			else if (ev.EventType.StartsWith("AddNew"))
			{
				// The new row gets the current user's code, which matches the fsuser_code filter
				// used when the rows were loaded.
				DataRow newrow = _DataModel.Tables[0].NewRow();
				newrow["fsuser_code"] = cStartData.JTUser;
				_DataModel.Tables[0].Rows.Add(newrow);
			}
			else if (ev.EventType.StartsWith("DeleteRow"))
			{
				//Delete row
				int[] selrows = this.gridcadtext.MainView.GetSelectedRows();
				// Only selected handles that resolve to a DataRow are kept. They are sorted and
				// deleted from the highest handle down, so an earlier delete cannot shift a handle
				// that is still waiting: selected 5, 2, 3 sort to 2, 3, 5 and are deleted in the
				// order 5, 3, 2.
				if (selrows.Length != 0)
				{
					ArrayList toberem = new ArrayList();
					for (int i = 0; i < selrows.Length; i++)
					{
						if (this.gridcadtext.MainView.GetDataRow(selrows[i]) != null)
						{
							toberem.Add(selrows[i]);
						}
					}
					toberem.Sort();
					for (int i = toberem.Count - 1; i >= 0; i--)
					{
						this.gridcadtext.MainView.DeleteRow((int)toberem[i]);
					}
				}
				else
				{
					// When nothing is selected, the focused row is deleted instead, as long as the
					// focus handle is valid.
					if (this.gridcadtext.MainView.FocusedRowHandle != DevExpress.XtraGrid.GridControl.InvalidRowHandle)
					{
						this.gridcadtext.MainView.DeleteRow(this.gridcadtext.MainView.FocusedRowHandle);
					}
				}
			}
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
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
            this.SuspendLayout();
            //
            // CadTextIllustrationsForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(775, 440);
            this.Name = "CadTextIllustrationsForm";
            this.Text = "CadTextIllustrationsForm";
            this.ResumeLayout(false);
        }

        #endregion
	}
}
