/*
 * Shows a detail list as a grid on a parent user control, with a toolbar above it when the list is
 * editable and not a search variant; the list type string picks the toolbar kind and the data
 * source. UpdateData fills the grid from the owning object's dataset, from per-relation job
 * queries, or through a folder node, then raises jtdetaillistviewupdated with the first row.
 * Toolbar clicks go to a jttoolbarclicked subscriber if there is one; otherwise the panel calls
 * BeginTransaction, saves the owning object, and then adds, deletes or views rows. The constructor
 * must run before UpdateData, and the two rely on the shared owning object and its dataset.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using JTWin32;
using WELDEBEX;
using JTDBConn;
using JTLib;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.LookAndFeel;


namespace SeldaNex
{
    /// <summary>
    /// Base panel for the detail list, with no border and scrolling turned on.
    /// </summary>
    public class cJTPanelControl : QuadaNix.cJTPanelControl
    {
        public cJTPanelControl()
        {
            BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            AutoScroll = true;
        }
    }

    /// <summary>
    /// Links a cJTListGrid and an optional cJTDevExToolStrip to one owning object; both are added
    /// to the parent control passed to the constructor, not to this panel.
    /// </summary>
    internal class cJTDetailListGrid : cJTPanelControl
    {
        /// <summary>
        /// Raised after UpdateData loads rows, with a "ListSelectionChanged" argument holding the
        /// first row node, and also forwarded whenever the grid reports an update.
        /// </summary>
        public event EventHandler jtdetaillistviewupdated;
        /// <summary>
        /// When anything subscribes, toolbar clicks are only passed on through this event and the
        /// built-in save, add and delete handling is skipped.
        /// </summary>
        public event EventHandler jttoolbarclicked;

        /// <summary>
        /// Dataset of the owning object; fault lists and relation lookups read its tables, and
        /// deletes mark its rows.
        /// </summary>
        private DataSet ds_colvaluesobj;
        private cObject dataval_object;

        private string s_listobjectid;
        private string s_listcategory;
        private string s_listvariant;
        private string s_list_type;
        private string s_tablename;

        private int i_listtotwidth;
        /// <summary>
        /// Set after a load that throws no cDBException and cleared when the object id changes; it
        /// only prevents reloading for DEF_JOBB and NC_JOBB lists.
        /// </summary>
        private bool b_datafetched = false;
        private bool b_readonly = true;

        cJTDevExToolStrip det_tstr;
        cJTListGrid det_list;
        private cDBConn activeconn;

        public cJTDetailListGrid(){
        }

        public cJTDetailListGrid(cDBConn conn, ref cObject dbval_object,
            string s_fieldtable, string s_name,
            string sobj, string scat, string svar,
            string slisttype, bool breadonly, int ilistwidth,
            ref DevExpress.XtraEditors.XtraUserControl uc_parent )
        {
            activeconn = conn;
            s_tablename = s_fieldtable;
            s_listobjectid = sobj;
            s_listcategory = scat;
            s_listvariant = svar;
            s_list_type = slisttype;
            // A width of 400 is stored as 375.
            i_listtotwidth = ilistwidth - 25;
            b_readonly = breadonly;
            this.Name = s_name;
            // With a null owning object the dataset is null too.
            if (dbval_object != null)
                ds_colvaluesobj = dbval_object.DSObject;
            else
                ds_colvaluesobj = null;
            dataval_object = dbval_object;
           
            det_list = new cJTListGrid(activeconn);
            det_list.Name = this.Name;
            det_list.ShownInDetailForm = true;
            // Grid updates are re-raised and the grid is refreshed in det_list_jtlistupdated.
            det_list.jtlistgridupdated += new EventHandler(det_list_jtlistupdated);
            ((XtraUserControl)uc_parent).Controls.Add(det_list);

            // Any list type besides the three job types gets the DETAIL toolbar; DEF_JOBB and
            // NC_JOBB also hide the grid's group panel.
            if (!breadonly && s_listvariant != "SEARCH")
            {
                string s_tooltype = "DETAIL";
                if (s_list_type == "DEF_JOBB")
                {
                    s_tooltype = "DEF_JOBB";
                    HideGroupPanel();
                }
                else if (s_list_type == "REL_JOBB")
                {
                    s_tooltype = "REL_JOBB";
                }
                else if (s_list_type == "NC_JOBB")
                {
                    s_tooltype = "NC_JOBB";
                    HideGroupPanel();
                }
                det_tstr = new cJTDevExToolStrip(conn, s_tooltype, s_list_type);

                // Clicks are routed to det_tstr_ItemClicked.
                det_tstr.ItemClicked += new EventHandler(det_tstr_ItemClicked);

                det_tstr.Dock  = DockStyle.Top;
                det_tstr.TabIndex = 0;
                det_tstr.Location = new System.Drawing.Point(0, 0);
                ((XtraUserControl)uc_parent).Controls.Add(det_tstr);
                // With a toolbar, the toolbar takes tab index 0 and this panel 1.
                base.TabIndex = 1;
            }
            else
                base.TabIndex = 0;//Uten denne så settes det flere controler til Tab0 og alt blir katastrofalt på fanen.

            // Fill docking lets the grid take the space left below the top-docked toolbar.
            det_list.Dock = DockStyle.Fill;
        }
        public void UpdateCurrentRow()
        {
            // Reloads only the first selected row from the data source.
            det_list.UpdateOneRow(det_list.FirstSelectedRowNode);
        }

        public void HideGroupPanel()
        {
            // The cast fails, and is ignored, when the main view is not a GridView.
            try
            {
                ((GridView)det_list.MainView).OptionsView.ShowGroupPanel = false;
            }
            catch { }
        }
        /// <summary>
        /// Update data in list with new dataset.
        /// </summary>
        public void UpdateData(string sobj)
        {
            // A different object id forces the fault lists to load again.
            if (sobj != s_listobjectid)
                b_datafetched = false;
            s_listobjectid = sobj;
            string s_localType = s_list_type;
            string s_localTable = s_tablename;
            try
            {
                if (s_list_type == "DEF_JOBB" || s_list_type == "NC_JOBB")
                {
                    if (!b_datafetched)
                    {
                        // Fault lists are shown under the FEILJOBB list type from the t121feiljob
                        // table of the owning dataset.
                        det_list.PopulateList("FEILJOBB", ds_colvaluesobj, "t121feiljob");
                        HideGroupPanel();
                    }
                }
                else if (s_list_type == "REL_JOBB")
                {
                    // Each relation row in t231jobb_rel runs one job query by b_objectid, and the
                    // results collect in one t24jobb_historikk table; three relation rows mean
                    // three queries. The returned message is not checked.
                    DataSet ds_arbeider = new DataSet();
                    foreach (DataRow dr in ds_colvaluesobj.Tables["t231jobb_rel"].Rows)
                    {
                        string sql = cJob.JobSelect +
                            " where objectid = " + dr["b_objectid"].ToString();
                        string s_cmsg = activeconn.GetDataSet(ref ds_arbeider,
                            "t24jobb_historikk",
                            sql);
                    }
                    s_localTable = "t24jobb_historikk";
                    s_localType = "WORKORDERS";
                    // The collected jobs are shown as a WORKORDERS list and the temporary dataset
                    // is then disposed.
                    det_list.PopulateList(s_localType, ds_arbeider, s_localTable);
                    if (ds_arbeider != null)
                    {
                        ds_arbeider.Dispose();
                        ds_arbeider = null;
                    }
                }
                else if (s_list_type == "REL_JOBBOVER")
                {
                    // Same as REL_JOBB, but reads parent relations from t231jobb_rel_overordnede
                    // by a_objectid.
                    DataSet ds_arbeider = new DataSet();
                    foreach (DataRow dr in ds_colvaluesobj.Tables["t231jobb_rel_overordnede"].Rows)
                    {
                        string sql = cJob.JobSelect +
                            " where objectid = " + dr["a_objectid"].ToString();
                        string s_cmsg = activeconn.GetDataSet(ref ds_arbeider,
                            "t24jobb_historikk",
                            sql);
                    }
                    s_localTable = "t24jobb_historikk";
                    s_localType = "WORKORDERS";
                    det_list.PopulateList(s_localType, ds_arbeider, s_localTable);
                    if (ds_arbeider != null)
                    {
                        ds_arbeider.Dispose();
                        ds_arbeider = null;
                    }
                }
                else
                {
                    // Other list types load through the grid's tree-node path, using a folder node
                    // whose category is the list type and whose code is the owning object id.
                    cNodeType s_node = new cNodeType();
                    s_node.NodeType = "OBJFOLDERS";
                    s_node.ObjectCategory = s_list_type;
                    s_node.NodeCode = dataval_object.ObjectID;
                    s_node.NodeEvent = "TreeNodeSelectedFromTree";
                    det_list.UpdateFromNode(s_node);
                }
                // Announces the first row as the current selection once rows exist.
                if (det_list.RowsCount > 0)
                {
                    cNodeType s_sel = det_list.GetNode(0);
                    cJTEventArgs args = new cJTEventArgs("ListSelectionChanged", s_sel);
                    if (jtdetaillistviewupdated != null)
                        jtdetaillistviewupdated(this, args);
                }
                // A cDBException jumps past this line, so the flag keeps its old value and the
                // error is not reported.
                b_datafetched = true;
            }
            catch (cDBException)
            {
            }
        }

        /// <summary>
        /// Returns the first selected row, or else the first row, or null when the grid is empty.
        /// </summary>
        public cNodeType GetActiveListNode()
        {
            if (det_list.SelectedRowsCount > 0)
            {
                return (cNodeType)(det_list.SelectedRowNodes[0]);
            }
            else
            {
                if (det_list.RowsCount > 0)
                    return det_list.GetNode(0);
                else
                    return null;
            }
        }

        private void CreateNewRow(string s_tstevent)
        {
            // The new row is created by cJTEvent from this list's context; its result comes back
            // through ev_jteventfinished.
            cJTEvent jtev = new cJTEvent(activeconn, this, ref dataval_object, s_tablename, s_listobjectid, s_listcategory, s_listvariant, s_list_type);
            jtev.jteventfinished += new EventHandler(ev_jteventfinished);
            jtev.PerformEvent(s_tstevent);
        }

        private void ev_jteventfinished(object sender, EventArgs e)
        {
            cJTEventArgs args = (cJTEventArgs)e;
            // After a new row the list is reloaded and the last grid row is focused and selected,
            // which assumes the new row sorts last.
            if (args.EventType == "NewRowAdded")
            {
                UpdateData(s_listobjectid);
                ((ColumnView)det_list.MainView).ClearSelection();
                ((ColumnView)det_list.MainView).FocusedRowHandle = det_list.MainView.RowCount - 1;
                ((ColumnView)det_list.MainView).SelectRow(((ColumnView)det_list.MainView).FocusedRowHandle);
            }
        }

        private void det_list_jtlistupdated(object sender, EventArgs e)
        {
            if (jtdetaillistviewupdated != null)
                jtdetaillistviewupdated(this, e);
            // The event is raised before the grid's data source is refreshed.
            det_list.RefreshDataSource();
        }

        private void det_tstr_ItemClicked(object sender, EventArgs e)
        {
            // The bar item's Tag holds the event name, such as a name starting with "New",
            // "DeleteLink" or "Delete".
            string s_tstevent = ((BarItem)((ItemClickEventArgs)e).Item).Tag.ToString();
            if (jttoolbarclicked != null)
            {
                jttoolbarclicked(sender, new cJTEventArgs(s_tstevent));
            }
            else
            {
                // The owning object is saved before every built-in action. A Tag shorter than
                // three characters makes Substring throw.
                activeconn.BeginTransaction();

                dataval_object.Save();
                if (s_tstevent.Substring(0, 3) == "New")
                {
                    CreateNewRow(s_tstevent);
                }
                else if (s_tstevent == "DeleteLink" && s_list_type == "REL_JOBB")
                {
                    DeleteSelectedRelRows();
                }
                else if (s_tstevent == "Delete" && (s_list_type == "DEF_JOBB" || s_list_type == "NC_JOBB"))
                {
                    // An index of -1 means no focused row, so nothing is deleted; otherwise the
                    // job row is only marked deleted if the job is found and DeleteAllowed(true)
                    // agrees.
                    if (det_list.FocusedRowDSIndex > -1)
                    {
                        string s_job_objectid = ds_colvaluesobj.Tables[s_tablename].Rows[det_list.FocusedRowDSIndex]
                            ["j_objectid"].ToString();
                        cJob job = new cJob(activeconn, s_job_objectid);
                        if (job.ObjectFound && job.DeleteAllowed(true))
                            ds_colvaluesobj.Tables[s_tablename].Rows[det_list.FocusedRowDSIndex].Delete();
                    }
                }
                else
                {
                    // Any other event name is handed to the grid to open the item.
                    det_list.ViewJTItem(s_tstevent);
                }
            }
        }

        private void DeleteSelectedRelRows()
        {
            //Endret fra å bruke selecterte rader til å bruke only focused rad
            if (det_list.FocusedRowDSIndex > -1)
            {
                // Marks the dataset row deleted and then removes the focused row from the grid
                // view.
                ds_colvaluesobj.Tables[s_tablename].Rows[det_list.FocusedRowDSIndex].Delete();
                ((ColumnView)det_list.MainView).DeleteRow(((ColumnView)det_list.MainView).FocusedRowHandle);
            }
        }

        #region ================== Dispose =============================
        /// <summary>
        /// Disposes the toolbar and grid and drops the shared references before the base panel is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (det_tstr != null)
            {
                det_tstr.Dispose();
                det_tstr = null;
            }
            if (det_list != null)
            {
                det_list.Dispose();
                det_list = null;
            }
            ds_colvaluesobj = null;
            dataval_object = null;
            activeconn = null;
            base.Dispose(disposing);
        }
        #endregion ================== Dispose =============================
    }
}
