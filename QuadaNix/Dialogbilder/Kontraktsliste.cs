/*
 * Shows a caller-supplied DataTable in a grouped, filterable grid and opens the contract for the
 * selected row. The constructor wraps the table in a DataSet, builds the grid under the LEALEASE
 * name and replaces the grid's own double-click and toolbar handling with the handlers here. Both
 * a double-click and the ShowContract button go to ShowContract, which raises a Get event for the
 * focused row. Dispose detaches the table from the DataSet again.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using CommonLibraries;
using DevExpress.XtraEditors;
using FDVLib;
using FDVSQL;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.Data;
using SeldaNex;

namespace QuadaNix.Dialogbilder
{
    public class Kontraktsliste : DevExpress.XtraEditors.XtraForm
    {
        private DataSet _DataModel;
        private cJTDetailGridControl gridinvres;

        public Kontraktsliste(DataTable dt) {
            Size = new Size(1000, 1000);
            // The table goes into a DataSet of its own, and Tables.Add throws if the DataTable
            // already belongs to another DataSet, so callers must pass a detached table.
            _DataModel = new DataSet();
            _DataModel.Tables.Add(dt);
            cJTPanelControl newPanelControl = new cJTPanelControl();
            newPanelControl.Dock = DockStyle.Fill;
            Controls.Add(newPanelControl);
            XtraUserControl xtraUserControl = new XtraUserControl();
            gridinvres = new cJTDetailGridControl(ref _DataModel, "LEALEASE", ref xtraUserControl, null, false, true);
            gridinvres.ShowGridAutoFilterRow = true;
            gridinvres.HideToolbarItem("NewRel");
            gridinvres.HideToolbarItem("Delete");
            gridinvres.AddToolbarItem("ShowContract", "Vis leiekontrakt", "PropSmall");
            // With HandleToolbarEvent off, toolbar clicks reach this form only through
            // jttoolbarclicked and the handler attached below.
            gridinvres.HandleToolbarEvent = false;
            gridinvres.RemoveDoubleClickEvent();
            gridinvres.DoubleClick += gridinvres_DoubleClick;
            gridinvres.jttoolbarclicked += gridinvres_jttoolbarclicked;
            xtraUserControl.Dock = DockStyle.Fill;
            GroupControl controlGroup = new GroupControl();
            controlGroup.Size = new Size(600, 480);
            controlGroup.Location = new Point(10, 100);
            controlGroup.Controls.Add(xtraUserControl);
            controlGroup.Dock = DockStyle.Fill;
            newPanelControl.Controls.Add(controlGroup);
            // Rows are grouped by the message column in ascending order, and the count summary on
            // the same field shows how many rows each message group holds.
            gridinvres.GroupByColumn("message", DevExpress.XtraGrid.ColumnGroupInterval.Default, ColumnSortOrder.Ascending);
            GridGroupSummaryItem groupSummaryItem = new GridGroupSummaryItem();
            groupSummaryItem.FieldName = "message";
            groupSummaryItem.SummaryType = SummaryItemType.Count;
            gridinvres.MainView.GroupSummary.Add(groupSummaryItem);
        }

        private void gridinvres_DoubleClick(object sender, EventArgs e) {
            this.ShowContract();
        }

        /// <summary>
        /// Uses the focused data row, if any, with a lealease_id column; the contract is opened by raising
        /// a Get event with a single LEALEASE node.
        /// </summary>
        private bool ShowContract() {
            DataRow dr = gridinvres.MainView.GetFocusedDataRow();
            if (dr == null) {
                return false;
            }
            cNodeType node = new cNodeType();
            node.ObjectCategory = "LEALEASE";
            // A DBNull lealease_id becomes an empty string here instead of throwing.
            node.NodeCode = dr["lealease_id"].ToString();
            cJTEvent jtevent = new cJTEvent();
            ArrayList list = new ArrayList();
            list.Add(node);
            jtevent.PerformEvent("Get", list);
            return true;
        }

        private void gridinvres_jttoolbarclicked(object sender, EventArgs e) {
            // StartsWith matches any event type that begins with ShowContract, not only the exact
            // name.
            if (((cJTEventArgs)e).EventType.StartsWith("ShowContract")) {
                this.ShowContract();
            }
        }

        public void Dispose() {
            // Removing the table detaches the caller's DataTable so it can be added to another
            // DataSet afterwards, and the guard makes a second call do nothing.
            if (_DataModel.Tables.Count > 0) {
                _DataModel.Tables.RemoveAt(0);
            }
        }
    }
}
