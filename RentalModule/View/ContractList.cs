/*
 * Shows rental contracts in a DevExpress grid and gives the user tools to work with them.
 * SetDataSource fetches contracts for a SQL where clause, binds them and reapplies the user's
 * saved grid layout. The saved layout and its group summaries are stored per user in the
 * bruker_xml table: the layout as a document blob and the summaries as a separate grpsum string,
 * which AddSavedSummaries parses back after the layout is restored. Double-clicking a row either
 * raises EventToMainWindow or opens the contract in a modal dialog. Toolbar handlers select rows,
 * expand details, reset the layout, export to Excel and open detail lists built from
 * ContractsInList, which stays null until SetDataSource has run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RentalModule.Database;
using RentalModule.Model.Contracts;
using System.ComponentModel.DataAnnotations;
using FDVLib;
using ZenriVel;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils;
using DevExpress.Data;


namespace RentalModule.View
{
    public partial class ContractList : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// The list bound to the grid by SetDataSource; the layout reset and ShowDetails reuse it
        /// rather than fetching again.
        /// </summary>
        List<RentalContract> ContractsInList;
        /// <summary>
        /// Rebuilt by SetChosenObjects only when at least one row is selected; with no selection it
        /// keeps whatever it held before, and it is null until the first selection.
        /// </summary>
        List<RentalContract> ChosenContracts;

        public ContractList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The first argument to FetchLeaseContractsAndDetails is always null here; only the where
        /// clause varies.
        /// </summary>
        public void SetDataSource(string whereClause)
        {
            ContractsInList = RentalContractDatabaseHandler.Instance.FetchLeaseContractsAndDetails(null, whereClause);
            gridControl1.DataSource = ContractsInList;
            (gridControl1.MainView as GridView).BestFitColumns();
            // Runs after BestFitColumns, so widths from a saved layout replace the best-fit
            // widths.
            RestoreGridLayout();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a single-quoted SQL literal, e.g.
        /// O'Neil becomes O''Neil; null becomes an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Turns the selected row handles into the RentalContract objects behind them, in selection
        /// order.
        /// </summary>
        private void SetChosenObjects()
        {
            int[] selectedRowHandles = (gridControl1.MainView as GridView).GetSelectedRows();
            if (selectedRowHandles.Count() > 0)
            {
                ChosenContracts = new List<RentalContract>();
                int[] numArray = selectedRowHandles;
                for (int i = 0; i < numArray.Length; i++)
                {
                    int i1 = numArray[i];
                    var rorad = (gridControl1.MainView as GridView).GetRow(i1);
                    // Handles whose GetRow result is null are skipped, so the list may be shorter
                    // than the selection.
                    if (rorad != null)
                    {
                        // The cast relies on the grid being bound to the List<RentalContract> from
                        // SetDataSource.
                        ChosenContracts.Add((RentalContract)rorad);
                    }
                }

            }
        }

        /// <summary>
        /// Only the first chosen contract is used, even when several rows are selected.
        /// </summary>
        private void gridView1_DoubleClick(object sender, EventArgs e)
        {           
            SetChosenObjects();
            if (ChosenContracts == null || ChosenContracts.Count == 0)
            {
                return;
            }
            if (EventToMainWindow != null)
            {
                // Hands the contract's Lealease_id as a string to the subscriber instead of
                // opening a dialog here.
                EventToMainWindow.Invoke(this, new ISYEventArgs("Get", "LEALEASE", ChosenContracts.First().Lealease_id.ToString()));
                   
            }
            else
            {
                // Create a new instance of the contract view
                RentalContractView ENF = new RentalContractView(ChosenContracts.First());

                // Show the contract form
                ENF.ShowDialog();
            }
        }

        /// <summary>
        /// Serialises the full grid layout and writes it to this user's bruker_xml row, creating
        /// the row if none exists. Group summaries also go into grpsum as a string of {Type;Field}
        /// entries, e.g. a Sum on Area and a Count with no field give "{Sum;Area}{Count;}", which
        /// AddSavedSummaries reads back.
        /// </summary>
        public void SaveGridLayout()
        {
            GridView gw1 = null;

            if (gridControl1 != null)
            {
                gw1 = (gridControl1.MainView as GridView);
            }

            if (gw1 != null)
            {
                MemoryStream ms2 = new MemoryStream();
                int id = 0;

                gw1.SaveLayoutToStream(ms2, OptionsLayoutBase.FullLayout);

                // An empty stream writes nothing, leaving any earlier saved layout in place.
                if (ms2.Length > 0)
                {
                    string grSum = "";
                    if (gw1.GroupSummary.Count > 0)
                    {
                        foreach (GridSummaryItem item in gw1.GroupSummary)
                        {
                            grSum += "{" + item.SummaryType.ToString() + ";" + item.FieldName + "}";
                        }
                    }
                    // An id of 0 means this user has no saved ContractList layout yet.
                    id = HelpClasses.GetDBInt("select document from bruker_xml where layouttype = 'GRIDVIEW_ContractList' and brukerid = '" + EscapeSql(cStartData.JTUser) + "'");
                    if (id == 0)
                    {
                        // InsertUserXML returns the new document id through the ref argument; the
                        // row then still has to be tagged with layout type, summaries and user so
                        // later lookups find it.
                        cDBDoc.InsertUserXML(ActiveDatabase.DatabaseHandler, ref id, ms2, "xml");
                        if (id != 0)
                        {
                            HelpClasses.RunUpdateCommand("update bruker_xml set layouttype = 'GRIDVIEW_ContractList', grpsum = '" + EscapeSql(grSum) + "', brukerid = '" + EscapeSql(cStartData.JTUser) + "' where document = " + id.ToString());
                        }
                    }
                    else
                    {
                        // An existing row has its blob overwritten and its grpsum replaced; layout
                        // type and user are already set.
                        cDBDoc.UpdateBlobText(ActiveDatabase.DatabaseHandler, ref ms2, id, "BRUKER_XML");
                        HelpClasses.RunUpdateCommand("update bruker_xml set grpsum = '" + EscapeSql(grSum) + "' where document = " + id.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Applies the saved layout only when the SaveReportGridViewLayoutAuto parameter is on;
        /// SaveGridLayout itself does not check this parameter.
        /// </summary>
        private void RestoreGridLayout()
        {
            if (cStartData.GetJTParameterBool("SaveReportGridViewLayoutAuto"))
            {
                GridView gw1 = null;

                if (gridControl1 != null)
                {
                    gw1 = (gridControl1.MainView as GridView);
                }

                if (gw1 != null)
                {
                    int id = 0;

                    id = HelpClasses.GetDBInt("select document from bruker_xml where layouttype = 'GRIDVIEW_ContractList' and brukerid = '" + EscapeSql(cStartData.JTUser) + "'");

                    if (id != 0)
                    {
                        MemoryStream ms1 = new MemoryStream();
                        cDBDoc.GetTextFromDB(ActiveDatabase.DatabaseHandler, ref ms1, id, "BRUKER_XML");
                        if (ms1.Length > 0)
                        {
                            // Rewinds the stream so RestoreLayoutFromStream reads the blob from
                            // its start.
                            ms1.Position = 0L;
                            gw1.RestoreLayoutFromStream(ms1);
                            this.AddSavedSummaries(gw1, id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds group summaries stored in grpsum that the restored layout does not already have.
        /// Each existing group summary is recorded as a "Type;Field" key, with a fieldless Count as
        /// "Count;All", so duplicates are skipped.
        /// </summary>
        private void AddSavedSummaries(GridView gw, int id)
        {
            var grSum = HelpClasses.GetDBText("select grpsum from bruker_xml where document = " + id.ToString()).ToString();
            if (grSum.Length > 0)
            {
                bool done = false;
                List<string> summariesInUse = new List<string>();
                foreach (GridSummaryItem item in gw.GroupSummary)
                {                    
                    if (item.SummaryType == SummaryItemType.Count)
                    {
                        if (item.FieldName == null || item.FieldName.Length == 0)
                        {
                            summariesInUse.Add("Count;All");
                            continue;
                        }
                    }
                    // Only Average, Count, Max, Min and Sum summaries with a field name are
                    // recorded; other types are not keyed.
                    if (item.FieldName != null && item.FieldName.Length > 0)
                    {
                        if (item.SummaryType == SummaryItemType.Average)
                        {
                            summariesInUse.Add("Average;" + item.FieldName);
                        }
                        else if (item.SummaryType == SummaryItemType.Count)
                        {
                            summariesInUse.Add("Count;" + item.FieldName);
                        }
                        else if (item.SummaryType == SummaryItemType.Max)
                        {
                            summariesInUse.Add("Max;" + item.FieldName);
                        }
                        else if (item.SummaryType == SummaryItemType.Min)
                        {
                            summariesInUse.Add("Min;" + item.FieldName);
                        }
                        else if (item.SummaryType == SummaryItemType.Sum)
                        {
                            summariesInUse.Add("Sum;" + item.FieldName);
                        }
                    }
                }
                // Consumes grSum one {Type;Field} entry at a time. Trace for "{Sum;Area}{Count;}":
                // endpos 9 gives "Sum;Area"; the remainder "{Count;}" gives endpos 7 and "Count;",
                // keyed as "Count;All"; then grSum becomes empty, IndexOf returns -1 and the loop
                // ends.
                while (!done)
                {
                    int endpos = grSum.IndexOf("}");
                    if (endpos > 0)
                    {
                        // Starts at index 1 to skip the opening brace, so each entry must begin
                        // with "{".
                        string item = grSum.Substring(1, endpos - 1);

                        // Splits at the first semicolon, so the type is the text before it and the
                        // field name is everything after it.
                        string tp1 = item.Substring(0, item.IndexOf(";"));
                        string tp2 = item.Substring(item.IndexOf(";") + 1);
                        string temp = tp1 + ";" + tp2;
                        if (tp1 == "Count")
                        {
                            if (tp2 == null || tp2.Length == 0)
                            {
                                temp = "Count" + ";" + "All";
                            }
                        }                        
                        if (!summariesInUse.Contains(temp))
                        {
                            GridGroupSummaryItem gsi = new GridGroupSummaryItem();
                            gsi.FieldName = tp2;
                            summariesInUse.Add(temp);

                            if (tp1 == "Max")
                            {
                                gsi.SummaryType = DevExpress.Data.SummaryItemType.Max;
                            }
                            else if (tp1 == "Min")
                            {
                                gsi.SummaryType = DevExpress.Data.SummaryItemType.Min;
                            }
                            else if (tp1 == "Average")
                            {
                                gsi.SummaryType = DevExpress.Data.SummaryItemType.Average;
                            }
                            else if (tp1 == "Count")
                            {
                                gsi.SummaryType = DevExpress.Data.SummaryItemType.Count;
                            }
                            else if (tp1 == "Sum")
                            {
                                gsi.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                            }
                            // Fieldless summaries such as a plain count are not tied to a column
                            // footer.
                            if (tp2.Length > 0)
                            {
                                gsi.ShowInGroupColumnFooter = gw.Columns[tp2];
                            }
                            gw.GroupSummary.Add(gsi);                            
                        }
                        // The remainder is kept only when at least two characters follow the "}";
                        // otherwise parsing stops after this entry.
                        if (grSum.Length > endpos + 2)
                        {
                            grSum = grSum.Substring(endpos + 1);
                        }
                        else
                        {
                            grSum = "";
                        }
                    }
                    else
                    {
                        done = true;
                        break;
                    }
                }
                // Set whenever grpsum is non-empty, so group footers show the restored summaries.
                gw.OptionsView.GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;
            }
        }

        /// <summary>
        /// The button's own text holds the toggle state: "Vis detaljer" expands the master rows of
        /// the selected handles, any other text collapses them, and the text flips after each
        /// click.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            int[] selectedRowHandles = (gridControl1.MainView as GridView).GetSelectedRows();
            // Only currently selected rows are affected, so rows expanded earlier but no longer
            // selected stay expanded after a collapse.
            if (simpleButton1.Text == "Vis detaljer")
            {
                
                int[] numArray = selectedRowHandles;
                for (int i = 0; i < numArray.Length; i++)
                {
                    int i1 = numArray[i];
                    (gridControl1.MainView as GridView).ExpandMasterRow(i1);                    
                }
                simpleButton1.Text = "Skjul detaljer";
            }
            else
            {
                int[] numArray = selectedRowHandles;
                for (int i = 0; i < numArray.Length; i++)
                {
                    int i1 = numArray[i];
                    (gridControl1.MainView as GridView).CollapseMasterRow(i1);
                }
                simpleButton1.Text = "Vis detaljer";
            }
        }

        /// <summary>
        /// Multi-row selection is enabled on gridView1, so this selects every row.
        /// </summary>
        private void simpleButton2_Click(object sender, EventArgs e)
        {
            (gridControl1.MainView as GridView).SelectAll();
        }

        /// <summary>
        /// Deletes the saved layout, then unbinds, clears the columns and rebinds the same list, so
        /// the columns are built again from the data source instead of the restored layout.
        /// </summary>
        private void simpleButton3_Click(object sender, EventArgs e)
        {
            // Removes the current user's saved ContractList layout.
            HelpClasses.RunDeleteCommand("delete from bruker_xml where layouttype = 'GRIDVIEW_ContractList' and brukerid = '" + EscapeSql(cStartData.JTUser) + "'");
            gridControl1.DataSource = null;
            (gridControl1.MainView as GridView).Columns.Clear();

            gridControl1.DataSource = ContractsInList;
        }

        private void simpleButton4_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();

            // Only "XLS" and "XLSX" set a filter; any other value leaves the dialog without one.
            switch (cStartData.ExcelExtension)
            {
                case "XLS":
                    {
                        dlg.Filter = "excel files (*.xls)|*.xls|All files (*.*)|*.*";
                        break;
                    }
                case "XLSX":
                    {
                        dlg.Filter = "excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string xlspath = dlg.FileName;

                // With any other ExcelExtension value, choosing a file writes nothing.
                switch (cStartData.ExcelExtension)
                {
                    case "XLS":
                        {
                            gridControl1.ExportToXls(xlspath);
                            break;
                        }
                    case "XLSX":
                        {
                            gridControl1.ExportToXlsx(xlspath);
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            dlg.Dispose();
            dlg = null;
        }

        private void simpleButton5_Click(object sender, EventArgs e)
        {
            ShowDetails(false, true, false);
        }

        /// <summary>
        /// Opens ContractDetailsForm on a detail list built from the whole of ContractsInList, not
        /// only the selected rows. The flags choose customers, areas and added cost; the shown
        /// buttons pass areas only, customers only, or both, and never added cost.
        /// </summary>
        private void ShowDetails(bool kunder, bool arealer, bool addcost)
        {
            List<MyTypeBuilder.MyColumnSetup> myCSPs2 = new List<MyTypeBuilder.MyColumnSetup>();

            // Collects the visible columns of every view in the grid as name and caption pairs for
            // the details form.
            foreach (ColumnView item in gridControl1.ViewCollection)
            {
                foreach (GridColumn col in item.Columns)
                {
                    if (col.Visible)
                    {
                        // The annotation's Name is used as the caption when annotation attributes
                        // exist; otherwise the grid column's own caption is used.
                        if (col.ColumnAnnotationAttributes != null)
                        {
                            myCSPs2.Add(new MyTypeBuilder.MyColumnSetup
                            {
                                ColumnName = col.Name,
                                Caption = col.ColumnAnnotationAttributes.Name
                            });
                        }
                        else
                        {
                            myCSPs2.Add(new MyTypeBuilder.MyColumnSetup
                            {
                                ColumnName = col.Name,
                                Caption = col.Caption
                            });
                        }
                        
                    }
                }
            }

            ContractDetailsForm formCD = new ContractDetailsForm(RentalModule.Model.Contracts.RentalContract.MakeContractDetailList(ContractsInList, kunder, arealer, addcost), myCSPs2);
            formCD.ShowDialog();
        }

        private void simpleButton6_Click(object sender, EventArgs e)
        {
            ShowDetails(true, false, false);
        }

        private void simpleButton7_Click(object sender, EventArgs e)
        {
            ShowDetails(true, true, false);
        }

        /// <summary>
        /// Raised on double-click; with no subscriber, the control opens RentalContractView itself.
        /// </summary>
        public event EventHandler EventToMainWindow;
    }
}
