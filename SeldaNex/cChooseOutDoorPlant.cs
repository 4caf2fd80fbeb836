/*
 * Shows proland records in a multi-select grid grouped by a group name, with a lookup above the
 * grid that filters the grid by group. The constructor queries proland joined to prolandgroup
 * first. If that returns no rows, it queries proland joined to protown, and the result decides
 * which list the lookup offers. Double-clicking a row raises jtrowselected, and SelectedPlant then
 * reads the hidden code column of the chosen rows. AdjustColumns can be called afterwards to hide
 * the code column again and reformat the captions.
 */
using System;

namespace SeldaNex
{
    using System.Data;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraTreeList.Nodes;
    using global::JTDBConn;
    using JTLib;

    public class cChooseOutDoorPlant : cJTPanelControl
    {
        private DevExpress.XtraGrid.GridControl plantgrid;
        private DataSet ds_plantgrid;
        /// <summary>
        /// Stays true unless the protown fallback query returns rows. It decides whether the lookup
        /// lists prolandgroup names or protown names.
        /// </summary>
        private bool b_plantgroup = true;
        public string[] SelectedPlant
        {
            get
            {
                // With more than one row selected, the codes of all selected data rows are returned in
                // selection order. With one or none, the focused row decides instead, so a focused
                // but unselected row still counts.
                if (((GridView)this.plantgrid.MainView).SelectedRowsCount > 1)
                {
                    // The array is sized for every selected handle and trimmed afterwards, because
                    // group rows are skipped. For example, three selected handles with one group
                    // row among them give i = 2 and a two-element result.
                    string[] s_plants = new string[((GridView)this.plantgrid.MainView).SelectedRowsCount];
                    int i = 0;
                    int rowHandle;
                    foreach (int rowIndex in ((GridView)this.plantgrid.MainView).GetSelectedRows())
                    {
                        rowHandle = rowIndex;
                        if (((GridView)this.plantgrid.MainView).IsGroupRow(rowHandle))
                        {
                            continue;
                        }
                        // Column 0 is the code column because both queries select code first. It
                        // is hidden but can still be read.
                        s_plants[i] = ((GridView)this.plantgrid.MainView).GetRowCellValue(rowHandle, ((GridView)this.plantgrid.MainView).Columns[0]).ToString();
                        i++;
                    }

                    Array.Resize(ref s_plants, i);
                    return s_plants;
                }
                else
                {
                    // A handle of -1 or below means no focused data row, since DevExpress gives
                    // group rows and the auto-filter row negative handles.
                    if (((GridView)this.plantgrid.MainView).FocusedRowHandle > -1)
                    {
                        return new string[] { ((GridView)this.plantgrid.MainView).GetRowCellValue(((GridView)this.plantgrid.MainView).FocusedRowHandle, ((GridView)this.plantgrid.MainView).Columns[0]).ToString() };
                    }
                    else
                    {
                        return new string[0];
                    }
                }
            }
        }

        /// <summary>
        /// Raised from the grid view's DoubleClick, passing the view as sender.
        /// </summary>
        public event EventHandler jtrowselected;
        /// <summary>
        /// Works on the columns as they stand after construction. Code is matched
        /// case-insensitively and hidden, and every other caption is title-cased, so "MGROUP"
        /// becomes "Mgroup".
        /// </summary>
        public void AdjustColumns()
        {
            if (this.plantgrid.MainView != null)
            {
                foreach (GridColumn col in ((ColumnView)this.plantgrid.MainView).Columns)
                {
                    if (col.Name.ToUpper() == "CODE")
                    {
                        col.Visible = false;
                    }
                    else
                    {
                        col.Caption = col.Caption.Substring(0, 1).ToUpper() + col.Caption.Substring(1).ToLower();
                    }
                }

                ((GridView)this.plantgrid.MainView).ExpandAllGroups();
                ((GridView)this.plantgrid.MainView).FocusRectStyle = DrawFocusRectStyle.CellFocus;

                ((GridView)this.plantgrid.MainView).OptionsBehavior.Editable = false;
            }
        }
        public cChooseOutDoorPlant(cDBConn conn)
        {
            string s_Result = "OK";
            try
            {
                // The selected columns are code, a localized name alias and a localized group
                // alias, in that order. "order by 3, 2" sorts by group, then by name. The grid and
                // the lookup filter both rely on the group being the third column.
                string s_cmd = "select p.proland_code as code, p.description as " + cJTApplicationText.GetUserMessage("NAME") +
                    ", g.group_name_" + cStartData.LangSuffix + " as " + cJTApplicationText.GetUserMessage("Mgroup") + " from proland p, prolandgroup g where p.prolandgroup_code = g.prolandgroup_code order by 3, 2";

                this.ds_plantgrid = new DataSet();
                s_Result = conn.GetDataSet(ref this.ds_plantgrid, "proland", s_cmd);
                if (s_Result != "OK")
                {
                    throw new cDBException(s_Result);
                }

                // The fallback runs only when the grouped query returns no rows. It takes the
                // group from protown by matching the country, municipality and town codes.
                if (this.ds_plantgrid.Tables["proland"].Rows.Count == 0)
                {
                    s_cmd = "select p.proland_code as code, p.description as " + cJTApplicationText.GetUserMessage("NAME") +
                        ", g.name as " + cJTApplicationText.GetUserMessage("Mgroup") + " from proland p, protown g where p.procontry_code = g.procontry_code and p.promunic_code = g.promunic_code and p.protown_code = g.protown_code order by 3, 2";
                    this.ds_plantgrid = new DataSet();
                    s_Result = conn.GetDataSet(ref this.ds_plantgrid, "proland", s_cmd);
                    if (s_Result != "OK")
                    {
                        throw new cDBException(s_Result);
                    }

                    // If the fallback also returns nothing, b_plantgroup stays true and the lookup
                    // keeps offering prolandgroup names.
                    if (this.ds_plantgrid.Tables["proland"].Rows.Count > 0)
                    {
                        this.b_plantgroup = false;
                    }
                }

                this.plantgrid = new DevExpress.XtraGrid.GridControl();
                DevExpress.XtraGrid.Views.Grid.GridView grid_view = new DevExpress.XtraGrid.Views.Grid.GridView();
                // The grid is configured, bound and added only when the query produced a table.
                // Otherwise the panel holds only the top controls.
                if (this.ds_plantgrid.Tables.Count > 0)
                {
                    foreach (DataColumn col in this.ds_plantgrid.Tables[0].Columns)
                    {
                        DevExpress.XtraGrid.Columns.GridColumn colview = new DevExpress.XtraGrid.Columns.GridColumn();
                        colview.FieldName = col.ColumnName;
                        colview.Name = col.ColumnName;
                        colview.Caption = col.ColumnName.Substring(0, 1) + col.ColumnName.Substring(1);
                        colview.Width = 250;
                        grid_view.Columns.Add(colview);
                    }

                    grid_view.OptionsView.ColumnAutoWidth = false;
                    grid_view.OptionsView.ShowFooter = true;
                    grid_view.OptionsMenu.ShowGroupSummaryEditorItem = true;
                    grid_view.OptionsBehavior.Editable = false;
                    grid_view.OptionsSelection.EnableAppearanceFocusedCell = false;
                    // Multi-select makes SelectedRowsCount exceed one, which lets SelectedPlant
                    // return several codes.
                    grid_view.OptionsSelection.MultiSelect = true;
                    grid_view.DoubleClick += new EventHandler(this.grid_view_DoubleClick);
                    plantgrid.MainView = grid_view;
                    plantgrid.DataSource = this.ds_plantgrid.Tables[0];

                    this.plantgrid.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.Controls.Add(this.plantgrid);

                    // Hides the code column so users see only the name and group, while
                    // SelectedPlant can still read it.
                    foreach (GridColumn col in ((ColumnView)grid_view).Columns)
                    {
                        if (col.Name.ToLower() == "code")
                        {
                            col.Visible = false;
                        }
                        else
                        {
                            col.Visible = true;
                        }
                    }

                    // Grouping by the third column puts rows under their group heading.
                    // ExpandAllGroups below opens every group, so all rows show at once.
                    if (((ColumnView)grid_view).Columns.Count > 2)
                    {
                        ((ColumnView)grid_view).Columns[2].GroupIndex = 0;
                    }

                    grid_view.ExpandAllGroups();
                    // The auto-filter row must be visible, because com_group_jtcombochanged
                    // filters by writing into it.
                    grid_view.OptionsView.ShowAutoFilterRow = true;
                }

                // Controls på top
                cJTPanelControl gpanel = new cJTPanelControl();
                gpanel.Height = 100;
                gpanel.Dock = System.Windows.Forms.DockStyle.Top;
                this.Controls.Add(gpanel);

                cJTLabel labelTemp = new cJTLabel();
                labelTemp.Location = new System.Drawing.Point(10, 10);
                labelTemp.Text = cJTApplicationText.GetUserMessage("PLANTGROUP");
                gpanel.Controls.Add(labelTemp);

                string groupCommand = "select group_name_" + cStartData.LangSuffix + 
                    " from prolandgroup order by 1";
                // The lookup lists the same kind of group the grid was grouped by: town names when
                // the fallback query supplied the rows.
                if (!this.b_plantgroup)
                {
                    groupCommand = "select name from protown order by 1";
                }

                cJTLookUpEdit jt_groupname = new cJTLookUpEdit(conn, groupCommand);
                jt_groupname.Location = new System.Drawing.Point(140, 10);
                jt_groupname.Width = 250;
                // Changing the lookup value filters the grid through com_group_jtcombochanged.
                jt_groupname.jtcombochanged += new EventHandler(this.com_group_jtcombochanged);
                gpanel.Controls.Add(jt_groupname);
            }
            catch (cDBException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void grid_view_DoubleClick(object sender, EventArgs e)
        {
            // The check skips raising the event when nothing has subscribed to it.
            if (this.jtrowselected != null)
            {
                this.jtrowselected(sender, e);
            }
        }

        private void com_group_jtcombochanged(object sender, EventArgs e)
        {
            // Writing the chosen text into the auto-filter cell of column 2 filters the grid to
            // that group, just as typing it into the filter row would.
            if (this.plantgrid.MainView != null)
            {
                ((GridView)this.plantgrid.MainView).SetRowCellValue(DevExpress.XtraGrid.GridControl.AutoFilterRowHandle, ((GridView)this.plantgrid.MainView).Columns[2], ((DevExpress.XtraEditors.BaseEdit)sender).EditValue.ToString());
            }
        }
    }
}
