/*
 * Shows LogEntry items in a read-only grid. On load it binds an empty list and applies the
 * "LOG_ENTRY" column settings. UpdateGridData later swaps in the real entries.
 */
using DevExpress.XtraGrid.Views.Base;
using InitiativeModule.Common;
using InitiativeModule.Localization;
using InitiativeModule.Models;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace InitiativeModule.NavigatorItems
{
    public partial class LogEntryGridUserControl : DevExpress.XtraEditors.XtraUserControl, IGridColumnCustomizable
    {
        public LogEntryGridUserControl()
        {
            InitializeComponent();
            // Renames the view after InitializeComponent, replacing the name set by the designer.
            logEntryGridView.Name = "INITIATIVE_LOG";
        }

        #region Grid Events
        private void logEntryGridControl_Load(object sender, EventArgs e)
        {
            // Binding an empty typed list first gives the grid LogEntry columns to customize
            // before any data arrives.
            logEntryGridControl.DataSource = new List<LogEntry>();
            SetCustomGridColumns();
        }
        #endregion

        #region Public Methods
        public void UpdateGridData(List<LogEntry> logEntries)
        {
            // Only the data source is replaced; the column settings applied on load stay in place.
            logEntryGridControl.DataSource = logEntries;
        }

        public void SetCustomGridColumns()
        {
            FieldInfo.SetGridColumnsForCategory((ColumnView)logEntryGridControl.MainView, "LOG_ENTRY");
        }
        #endregion
    }
}
