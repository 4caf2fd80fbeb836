/*
 * Builds a panel listing outdoor areas from the database and returns the codes of the rows the
 * user picks. The constructor tries a query that groups each area by its group name. If that
 * returns no rows, it falls back to grouping by town, and the b_plantgroup flag records which
 * variant was loaded. The grid's third column is grouped, and an auto-filter row is shown; two
 * lookups above the grid write their chosen text into that filter row. Callers read SelectedPlant
 * after the jtrowselected event, which a double-click raises.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVLib;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using SeldaNex;

namespace QuadaNix
{
    /// <summary>
    /// Panel that lists outdoor areas in a grid grouped by their group column, with two lookups
    /// above it that write a chosen value into a special row of the grid.
    /// </summary>
    public class cChooseOutDoorPlant : cJTPanelControl
    {
        private DevExpress.XtraGrid.GridControl plantgrid;
        /// <summary>
        /// Holds the single "proland" table that backs the grid; it is replaced by a fresh DataSet
        /// when the fallback query runs.
        /// </summary>
        private DataSet ds_plantgrid;

        /// <summary>
        /// Raised on a grid double-click with the grid view as sender, so listeners can read
        /// SelectedPlant at that moment.
        /// </summary>
        public event EventHandler jtrowselected;

        /// <summary>
        /// Returns the first column's value for each selected data row when more than one row is
        /// selected, otherwise for the focused row only, and an empty array when no row has focus.
        /// With multi-select on and three rows selected, the result has three entries.
        /// </summary>
        public string[] SelectedPlant
        {
            get 
            {
                GridView view = (GridView)plantgrid.MainView;
                if (view.SelectedRowsCount > 1)
                {
                    string[] s_res = new string[view.SelectedRowsCount];
                    int i_res = 0;
                    foreach (int i in view.GetSelectedRows())
                    {
                        // SelectedRowsCount includes selected group rows, which carry no cell
                        // data, so they are skipped and leave unused slots at the end of s_res.
                        if (view.IsGroupRow(i))
                        {
                            continue;
                        }
                        // Column 0 is the first column added from the query, p.proland_code
                        // aliased as code, so the returned strings are area codes even though that
                        // column is hidden.
                        s_res[i_res] = (view.GetRowCellValue(i, view.Columns[0])).ToString();
                        i_res++;
                    }
                    // Trims the unfilled slots: three selected rows, one of them a group row, give
                    // i_res = 2 and a two-entry result.
                    return s_res.Take(i_res).ToArray();
                }
                else if (view.FocusedRowHandle > -1)
                {
                    // Group rows and the auto-filter row use negative handles, so this branch only
                    // returns a real data row.
                    return new string[] { (view.GetRowCellValue(view.FocusedRowHandle, view.Columns[0])).ToString() };
                }
                else
                {
                    return new string[] {};
                }
                
            }
            
        }

        /// <summary>
        /// Hides the code column and normalises the other captions to one capital and lower case,
        /// so "dISTRICT" becomes "District"; an empty caption would make Substring throw.
        /// </summary>
        public void AdjustColumns()
        {
            if (plantgrid.MainView != null)
            {
                GridView view = (GridView)plantgrid.MainView;
                foreach (GridColumn col in view.Columns)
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
                view.ExpandAllGroups();
                view.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
                view.OptionsBehavior.Editable = false;
            }
        }

        /// <summary>
        /// True unless the grouped query was empty and the town-join fallback returned rows; it
        /// selects which list the first lookup loads. If both queries are empty it stays true.
        /// </summary>
        bool b_plantgroup = true;

        public cChooseOutDoorPlant(DatabaseHandler conn)
        {
            string s_res = "OK";
            try
            {
                // The aliases come from localised messages, so every column name except "code"
                // depends on the user's language; "order by 3, 2" sorts by group, then by name.
                string sql = "select p.proland_code as code, p.description as " + cJTApplicationText.GetUserMessage("NAME")
                    + ", (select g.group_name_" + cStartData.LangSuffix + " from prolandgroup g where p.prolandgroup_code = g.prolandgroup_code) as " + cJTApplicationText.GetUserMessage("Mgroup")
                    + ", (select g.name from protown g where p.protown_code = g.protown_code) as " + cJTApplicationText.GetUserMessage("BYDEL") + " from proland p order by 3, 2";
                ds_plantgrid = new DataSet();
                s_res = conn.GetDataSet(ds_plantgrid, "proland", sql);
                // GetDataSet reports success as the string "OK"; any other value is treated as an
                // error message and becomes the exception text.
                if (s_res != "OK")
                {
                    throw new DatabaseException(s_res);
                }

                if (ds_plantgrid.Tables["proland"].Rows.Count == 0)
                {
                    // This fallback has three columns, with the town name standing in as the group
                    // column, so column index 2 still holds the grouping value.
                    sql = "select p.proland_code as code, p.description as " + cJTApplicationText.GetUserMessage("NAME")
                        + ", g.name as " + cJTApplicationText.GetUserMessage("Mgroup")
                        + " from proland p, protown g where p.procontry_code = g.procontry_code and p.promunic_code = g.promunic_code and p.protown_code = g.protown_code order by 3, 2";
                    ds_plantgrid = new DataSet();
                    s_res = conn.GetDataSet(ds_plantgrid, "proland", sql);
                    if (s_res != "OK")
                    {
                        throw new DatabaseException(s_res);
                    }
                    if (ds_plantgrid.Tables["proland"].Rows.Count > 0)
                    {
                        b_plantgroup = false;
                    }
                }

                plantgrid = new DevExpress.XtraGrid.GridControl();
                DevExpress.XtraGrid.Views.Grid.GridView v = new DevExpress.XtraGrid.Views.Grid.GridView();
                if (ds_plantgrid.Tables.Count > 0)
                {
                    foreach (DataColumn dc in ds_plantgrid.Tables[0].Columns)
                    {
                        DevExpress.XtraGrid.Columns.GridColumn col = new DevExpress.XtraGrid.Columns.GridColumn();
                        col.FieldName = dc.ColumnName;
                        col.Name = dc.ColumnName;
                        col.Caption = dc.ColumnName.Substring(0, 1) + dc.ColumnName.Substring(1);
                        col.Width = 250;
                        v.Columns.Add(col);
                    }
                    v.OptionsView.ColumnAutoWidth = false;
                    v.OptionsView.ShowFooter = true;
                    v.OptionsMenu.ShowGroupSummaryEditorItem = true;
                    v.OptionsBehavior.Editable = false;

                    v.OptionsSelection.EnableAppearanceFocusedCell = false;
                    // Multi-select is what lets SelectedPlant return more than one code.
                    v.OptionsSelection.MultiSelect = true;

                    v.DoubleClick += new EventHandler(grid_view_DoubleClick);

                    plantgrid.MainView = v;
                    plantgrid.DataSource = ds_plantgrid.Tables[0];
                    plantgrid.Dock = DockStyle.Fill;
                    this.Controls.Add(plantgrid);

                    foreach (DevExpress.XtraGrid.Columns.GridColumn col in v.Columns)
                    {
                        // The key column stays bound so SelectedPlant can read it, but it is
                        // hidden from the user.
                        if (col.Name.ToLower() == "code")
                        {
                            col.Visible = false;
                        }
                        else
                        {
                            col.Visible = true;
                        }
                    }

                    // Groups by the third column, the group name or the town depending on the
                    // query variant; the guard avoids indexing past a narrower table.
                    if (v.Columns.Count > 2)
                    {
                        v.Columns[2].GroupIndex = 0;
                    }
                    v.ExpandAllGroups();
                    // The lookup handlers below write their values into this filter row, so it
                    // must be shown for them to work.
                    v.OptionsView.ShowAutoFilterRow = true;
                }

                cJTPanelControl pc = new cJTPanelControl();
                pc.Height = 100;
                pc.Dock = DockStyle.Top;
                this.Controls.Add(pc);

                cJTLabel lab = new cJTLabel();
                lab.Location = new Point(10, 10);
                lab.Text = cJTApplicationText.GetUserMessage("PLANTGROUP");
                pc.Controls.Add(lab);

                // The first lookup's source follows b_plantgroup, so its values match what column
                // 2 holds in the loaded variant.
                string sql_group = "select group_name_" + FDVLib.cStartData.LangSuffix + " from prolandgroup order by 1";
                if (!b_plantgroup)
                {
                    sql_group = "select name from protown order by 1";
                }
                cJTLookUpEdit com = new cJTLookUpEdit(conn, sql_group);
                com.Location = new Point(140, 10);
                com.Width = 250;
                com.jtcombochanged += new EventHandler(com_group_jtcombochanged);
                pc.Controls.Add(com);

                cJTLabel lab2 = new cJTLabel();
                lab2.Location = new Point(10, 40);
                lab2.Text = cJTApplicationText.GetUserMessage("BYDEL");
                pc.Controls.Add(lab2);

                // The second lookup always lists towns, matching the BYDEL column (index 3) of the
                // grouped query.
                string sql_group2 = "select name from protown order by 1";
                cJTLookUpEdit com2 = new cJTLookUpEdit(conn, sql_group2);
                com2.Location = new Point(140, 40);
                com2.Width = 250;
                com2.jtcombochanged += new EventHandler(com_group2_jtcombochanged);
                pc.Controls.Add(com2);

            }
            catch (DatabaseException)
            {
                // Both handlers rethrow unchanged, so a failed query or control setup ends
                // construction and the caller receives the original exception.
                throw;
            }
            catch (Exception)
            {
                throw;
            }

        }

        private void com_group2_jtcombochanged(object sender, EventArgs e)
        {
            if (plantgrid.MainView != null)
            {
                GridView view = (GridView)plantgrid.MainView;
                // Puts the chosen town's text into the column-3 cell of the auto-filter row, which
                // the view applies as that column's filter; EditValue must be non-null here or
                // ToString throws.
                view.SetRowCellValue(DevExpress.XtraGrid.GridControl.AutoFilterRowHandle, view.Columns[3], ((DevExpress.XtraEditors.BaseEdit)sender).EditValue.ToString());
            }
        }

        private void grid_view_DoubleClick(object sender, EventArgs e)
        {
            if (jtrowselected != null)
            {
                jtrowselected(sender, e);
            }
        }

        /// <summary>
        /// Writes the chosen group into column 2 of the auto-filter row, which is the grouped column
        /// in both query variants.
        /// </summary>
        private void com_group_jtcombochanged(object sender, EventArgs e)
        {
            if (plantgrid.MainView != null)
            {
                GridView view = (GridView)plantgrid.MainView;
                view.SetRowCellValue(DevExpress.XtraGrid.GridControl.AutoFilterRowHandle, view.Columns[2], ((DevExpress.XtraEditors.BaseEdit)sender).EditValue.ToString());
            }
        }
    }
}
