/*
 * Opens a large window that loads the ccromservice rows matching a condition given by the caller
 * and shows them in an editable grid with an auto-filter row. The grid's own toolbar handling is
 * turned off, several items are hidden and a Save item is added. Clicks are routed to a handler
 * here, which calls Save and shows any error message.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using FDVLib;
using Microsoft.Win32;

using CommonLibraries.DatabaseManager;

namespace QuadaNix.Dialogbilder
{
    public class CleaningsTasks : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Holds the ccromservice rows. The grid edits this data and Save writes it back.
        /// </summary>
        private DataSet _DataModel;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// s_where is appended as-is after "where", so it must be a complete condition.
        /// </summary>
        public CleaningsTasks(string s_where)
        {
            InitializeComponent();

            this.Size = new System.Drawing.Size(1000, 1000);

            //Load the form
            string s_sql = "select * from ccromservice where " + s_where;
            _DataModel = new DataSet();
            // Adds an empty table named "ccromservice" before the fill. The grid asks for
            // "CCROMSERVICE", which DataSet finds by a case-insensitive match when only one table
            // has that name.
            DataTable t1 = HelpClasses.CreateDataTable("ccromservice");
            _DataModel.Tables.Add(t1);
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "ccromservice", s_sql);

            cJTPanelControl panTasks = new cJTPanelControl();
            panTasks.Dock = DockStyle.Fill;
            this.Controls.Add(panTasks);

            //Grid with CROOM_SERVICE
            DevExpress.XtraEditors.XtraUserControl xucTasksRooms = new DevExpress.XtraEditors.XtraUserControl();
            // The grid is built on the shared DataSet and a user control, which is then docked
            // inside the group box.
            cJTDetailGridControl gridTasksRooms = new cJTDetailGridControl(ref _DataModel,
                "CCROMSERVICE", ref xucTasksRooms, (string)null, false, true);
            gridTasksRooms.ShowGridAutoFilterRow = true;
            gridTasksRooms.HideToolbarItem("NewRel");
            gridTasksRooms.HideToolbarItem("Delete");
            gridTasksRooms.HideToolbarItem("GenCCData");
            gridTasksRooms.AddToolbarItem("Save",
                FDVLib.cJTApplicationText.GetUserMessage("Save"),
                "SaveSmall");
            // Toolbar clicks are no longer handled by the grid itself, and the jttoolbarclicked
            // event sends them to the handler below.
            gridTasksRooms.HandleToolbarEvent = false;
            gridTasksRooms.jttoolbarclicked += new System.EventHandler(
                this.gridtasksrooms_jttoolbarclicked);
            xucTasksRooms.Dock = DockStyle.Fill;

            DevExpress.XtraEditors.GroupControl grcTasksRooms = new DevExpress.XtraEditors.GroupControl();
            grcTasksRooms.Size = new System.Drawing.Size(600, 480);
            grcTasksRooms.Location = new System.Drawing.Point(10, 100);
            grcTasksRooms.Text = cJTApplicationText.GetUserMessage("CPROBEHOV");
            grcTasksRooms.Controls.Add(xucTasksRooms);
            grcTasksRooms.Dock = DockStyle.Fill;
            panTasks.Controls.Add(grcTasksRooms);

            this.Text = "Renholdsoppgaver";

            this.Icon = WelriLix.cFDVImageRes.GetJTIcon("ISY_Eiendom");
        }

        /// <summary>
        /// Returns "OK" on success, otherwise the database or exception message, so callers compare
        /// the result with "OK".
        /// </summary>
        public string Save()
        {
            string s_ret = "OK";
            try
            {
                // Only modified rows are checked, so added or deleted rows alone do not start an
                // update.
                if (_DataModel.HasChanges(DataRowState.Modified))
                {
                    HelpClasses.UpdateTable(_DataModel, "ccromservice");
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException de)
            {
                // Database errors report their DatabaseMessage instead of the general exception
                // text.
                s_ret = de.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_ret = ex.Message;
            }
            return s_ret;
        }

        #region ToolbarEvents

        private void gridtasksrooms_jttoolbarclicked(object sender, System.EventArgs e)
        {
            // Matched by prefix, so any event type starting with "Save" triggers a save; a
            // failed save's message is shown to the user.
            if (((FDVSQL.cJTEventArgs)e).EventType.StartsWith("Save"))
            {
                string s_ret = this.Save();
                if (s_ret != "OK")
                {
                    MessageBox.Show(s_ret);
                }
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "CleaningsTasks";
        }
    }
}
