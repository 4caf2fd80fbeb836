/*
 * Shows RentalObject area rows in a DevExpress grid and keeps each user's grid layout in the
 * bruker_xml table. SetDataSource loads the areas for a where clause and binds them, then calls
 * RestoreGridLayout, which reapplies the stored layout blob and, through AddSavedSummaries, the
 * group summaries kept beside it in the grpsum column. SaveGridLayout writes both back;
 * AllAreasView calls it when its form closes. Double-clicking a row raises EventToMainWindow with
 * a request that names the chosen object's type and code.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using FDVLib;
using FDVLib.Globalization;
using CommonLibraries.DatabaseManager;
using RentalModule.Model.Areas;
using RentalModule.Model.Contracts;
using RentalModule.Database;
using System.IO;

namespace RentalModule.View
{
    public partial class AreasView : XtraUserControl
    {
        private bool resetLayout;
        /// <summary>
        /// Holds the list bound to the grid, so the reset button can rebind the same rows without a
        /// new query.
        /// </summary>
        private List<RentalObject> AreasInList;
        /// <summary>
        /// Holds the RentalObject rows from the last SetChosenObjects call that found a selection;
        /// it is null until then.
        /// </summary>
        private List<RentalObject> ChosenContracts;

        /// <summary>
        /// Raised on double-click with an ISYEventArgs request; AllAreasView relays it to its own
        /// subscribers.
        /// </summary>
        public event EventHandler EventToMainWindow;

        public void SetDataSource(string whereClause)
        {
            this.AreasInList = PropertyObjectDatabaseHandler.GetAreas(whereClause);
            this.gridControl1.DataSource = this.AreasInList;
            // The data is bound and fitted before the layout is restored, so the stored layout
            // applies to the generated columns and its widths replace the auto-fit ones.
            this.gridView1.BestFitColumns();

            RestoreGridLayout();
        }

        public AreasView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted SQL literal, e.g. it's
        /// becomes it''s. Null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// With no selection the previous ChosenContracts is left in place, so an earlier pick
        /// survives. Rows for which GetRow returns null are skipped.
        /// </summary>
        private void SetChosenObjects()
        {
            int[] rows = this.gridView1.GetSelectedRows();
            if (rows.Count() > 0)
            {
                this.ChosenContracts = new List<RentalObject>();
                foreach (int i in rows)
                {
                    object row = gridView1.GetRow(i);
                    if (row != null)
                        this.ChosenContracts.Add((RentalObject)row);
                }
            }
        }


        /// <summary>
        /// Saves the current user's layout (cStartData.JTUser). The full layout goes into a
        /// document blob, and group summaries go into grpsum as {Type;Field} tokens, e.g. a Sum
        /// over Rent plus a field-less Count give {Sum;Rent}{Count;}.
        /// </summary>
        public void SaveGridLayout()
        {
            if (!resetLayout)
            {
                DevExpress.XtraGrid.Views.Grid.GridView g = null;
                if (this.gridControl1 != null)
                    g = (DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl1.MainView;
                if (g != null)
                {
                    System.IO.MemoryStream mStream = new System.IO.MemoryStream();
                    int DocumentID = 0;
                    g.SaveLayoutToStream(mStream, DevExpress.Utils.OptionsLayoutBase.FullLayout);
                    // An empty stream creates or changes no row.
                    if (mStream.Length > 0)
                    {
                        string sums = "";
                        if (g.GroupSummary.Count > 0)
                        {
                            foreach (DevExpress.XtraGrid.GridSummaryItem item in g.GroupSummary)
                            {
                                sums = sums + "{" + item.SummaryType.ToString() + ";" + item.FieldName + "}";
                            }
                        }
                        // A result of 0 is treated as meaning no stored row exists for this user
                        // and layout type.
                        DocumentID = HelpClasses.GetDBInt("select document from bruker_xml where layouttype = 'GRIDVIEW_AreasView' and brukerid = '" + SqlText(cStartData.JTUser) + "'");
                        if (DocumentID == 0)
                        {
                            // InsertUserXML returns the new id through ref. The new row is then
                            // tagged with the layout type, summaries and user, so the lookup above
                            // finds it the next time.
                            cDBDoc.InsertUserXML(ActiveDatabase.DatabaseHandler, ref DocumentID, mStream, "xml", "");
                            if (DocumentID != 0)
                            {
                                HelpClasses.RunUpdateCommand("update bruker_xml set layouttype = 'GRIDVIEW_AreasView', grpsum = '" + SqlText(sums) + "', brukerid = '" + SqlText(cStartData.JTUser) + "' where document = " + DocumentID.ToString());
                            }
                        }
                        else
                        {
                            // For an existing row, the blob is overwritten and grpsum replaced, so
                            // no second row is made for the user.
                            cDBDoc.UpdateBlobText(ActiveDatabase.DatabaseHandler, ref mStream, DocumentID, "BRUKER_XML", "DOCUMENT", null);
                            HelpClasses.RunUpdateCommand("update bruker_xml set grpsum = '" + SqlText(sums) + "' where document = " + DocumentID.ToString());
                        }
                    }
                }
            }
        }

        private void RestoreGridLayout()
        {
            // Restores only when the SaveReportGridViewLayoutAuto parameter is on; otherwise the
            // grid keeps the columns it generated.
            if (cStartData.GetJTParameterBool("SaveReportGridViewLayoutAuto"))
            {
                DevExpress.XtraGrid.Views.Grid.GridView g = null;
                if (this.gridControl1 != null)
                    g = (DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl1.MainView;
                if (g != null)
                {
                    int DocumentID = 0;
                    DocumentID = HelpClasses.GetDBInt("select document from bruker_xml where layouttype = 'GRIDVIEW_AreasView' and brukerid = '" + SqlText(cStartData.JTUser) + "'");

                    if (DocumentID != 0)
                    {
                        MemoryStream mStreamRetrieve = new System.IO.MemoryStream();

                        cDBDoc.GetTextFromDB(ActiveDatabase.DatabaseHandler, ref mStreamRetrieve, DocumentID, "BRUKER_XML");
                        if (mStreamRetrieve.Length > 0)
                        {
                            // Rewinds so RestoreLayoutFromStream reads from the first byte,
                            // whatever position filling the stream left.
                            mStreamRetrieve.Position = 0;
                            g.RestoreLayoutFromStream(mStreamRetrieve);
                            this.AddSavedSummaries(g, DocumentID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses the grpsum tokens for document id and adds each group summary the view lacks. ls
        /// first lists the view's existing summaries as Type;Field keys, with a field-less Count
        /// keyed Count;All, so duplicates are skipped.
        /// </summary>
        private void AddSavedSummaries(DevExpress.XtraGrid.Views.Grid.GridView gw, int id)
        {
            string sums = HelpClasses.GetDBText("select grpsum from bruker_xml where document = " + id.ToString()).ToString();
            if (sums.Length > 0)
            {
                bool done = false;
                List<string> ls = new List<string>();
                foreach (DevExpress.XtraGrid.GridSummaryItem item in gw.GroupSummary)
                {
                    if (item.SummaryType == DevExpress.Data.SummaryItemType.Count)
                    {
                        if (item.FieldName == null || item.FieldName.Length == 0)
                        {
                            ls.Add("Count;All");
                            continue;
                        }
                    }
                    if (item.FieldName != null && item.FieldName.Length > 0)
                    {
                        if (item.SummaryType == DevExpress.Data.SummaryItemType.Average)
                            ls.Add("Average" + ";" + item.FieldName);
                        else if (item.SummaryType == DevExpress.Data.SummaryItemType.Count)
                            ls.Add("Count" + ";" + item.FieldName);
                        else if (item.SummaryType == DevExpress.Data.SummaryItemType.Max)
                            ls.Add("Max" + ";" + item.FieldName);
                        else if (item.SummaryType == DevExpress.Data.SummaryItemType.Min)
                            ls.Add("Min" + ";" + item.FieldName);
                        else if (item.SummaryType == DevExpress.Data.SummaryItemType.Sum)
                            ls.Add("Sum" + ";" + item.FieldName);

                    }
                }
                // Trace for {Sum;Rent}{Count;}: the first } is at 9, so the token Sum;Rent gives
                // type Sum and column Rent. The remaining {Count;} gives Count with an empty
                // column, keyed Count;All. No brace, or a brace at index 0, ends the loop.
                while (done == false)
                {
                    int firstCP = sums.IndexOf("}");
                    if (firstCP > 0)
                    {
                        string xml = sums.Substring(1, firstCP - 1);
                        string t = xml.Substring(0, xml.IndexOf(";"));
                        string col = xml.Substring(xml.IndexOf(";") + 1);
                        string tcol = t + ";" + col;
                        if (t == "Count")
                        {
                            if (col == null || col.Length == 0)
                            {
                                tcol = "Count" + ";" + "All";
                            }
                        }
                        if (!ls.Contains(tcol))
                        {
                            DevExpress.XtraGrid.GridGroupSummaryItem i1 = new DevExpress.XtraGrid.GridGroupSummaryItem();
                            i1.FieldName = col;
                            ls.Add(tcol);
                            if (t == "Max")
                                i1.SummaryType = DevExpress.Data.SummaryItemType.Max;
                            else if (t == "Min")
                                i1.SummaryType = DevExpress.Data.SummaryItemType.Min;
                            else if (t == "Average")
                                i1.SummaryType = DevExpress.Data.SummaryItemType.Average;
                            else if (t == "Count")
                                i1.SummaryType = DevExpress.Data.SummaryItemType.Count;
                            else if (t == "Sum")
                                i1.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                            if (col.Length > 0)
                            {
                                // Only a named column gets a footer placement; the column is
                                // looked up by its field name.
                                i1.ShowInGroupColumnFooter = gw.Columns[col];
                            }
                            gw.GroupSummary.Add(i1);
                        }
                        // Cuts off the parsed token. If fewer than two characters follow the
                        // brace, the rest is dropped and the next pass ends the loop.
                        if (sums.Length > firstCP + 2)
                            sums = sums.Substring(firstCP + 1);
                        else
                            sums = "";
                    }
                    else
                        done = true;
                }
                // This runs whenever grpsum was non-empty, even when every token was already
                // present.
                gw.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;
            }
        }

        /// <summary>
        /// Uses only the first chosen row. Its ObjectType picks the request type and key; lower
        /// levels are keyed as the building code and their own code joined by -&gt;, e.g. building
        /// B1 and flat 101 give B1-&gt;101. Any other ObjectType sends nothing.
        /// </summary>
        private void gridControl1_DoubleClick(object sender, EventArgs e)
        {
            SetChosenObjects();
            if (this.EventToMainWindow != null && this.ChosenContracts != null && this.ChosenContracts.Count > 0)
            {
                ISYEventArgs message = null;
                if (this.ChosenContracts.First().ObjectType == "PRO")
                    message = new ISYEventArgs("Get", "PRO", this.ChosenContracts.First().ProCode);
                else if (this.ChosenContracts.First().ObjectType == "PROBLD")
                    message = new ISYEventArgs("Get", "PROBLD", this.ChosenContracts.First().ProBldCode);
                else if (this.ChosenContracts.First().ObjectType == "PROBLDFLOOR")
                    message = new ISYEventArgs("Get", "PROBLDFLOOR", this.ChosenContracts.First().ProBldCode + "->" + this.ChosenContracts.First().ProBldFloorCode);
                else if (this.ChosenContracts.First().ObjectType == "PROBLDFLAT")
                    message = new ISYEventArgs("Get", "PROBLDFLAT", this.ChosenContracts.First().ProBldCode + "->" + this.ChosenContracts.First().ProBldFlatCode);
                else if (this.ChosenContracts.First().ObjectType == "PROBLDROM")
                    message = new ISYEventArgs("Get", "PROBLDROM", this.ChosenContracts.First().ProBldCode + "->" + this.ChosenContracts.First().ProBldRoomCode);
                else if (this.ChosenContracts.First().ObjectType == "PROGROUND")
                    message = new ISYEventArgs("Get", "PROGROUND", this.ChosenContracts.First().ProGroundCode);
                if (message != null)
                    this.EventToMainWindow(this, message);
            }
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            // Deletes the current user's stored area layout, then rebinds the data so the grid
            // rebuilds its default columns.
            HelpClasses.RunDeleteCommand("delete from bruker_xml where layouttype = 'GRIDVIEW_AreasView' and brukerid = '" + SqlText(cStartData.JTUser) + "'");
            gridControl1.DataSource = null;
            // The columns are cleared while the grid is unbound, so rebinding generates them
            // afresh instead of keeping the restored ones.
            gridView1.Columns.Clear();
            gridControl1.DataSource = this.AreasInList;
        }

        private void simpleButton2_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            // cStartData.ExcelExtension sets both the dialog filter and the export format. With
            // any value other than XLS or XLSX, the filter is not set and OK exports nothing.
            if (cStartData.ExcelExtension == "XLS")
            {
                sfd.Filter = "excel files (*.xls)|*.xls|All files (*.*)|*.*";
            }
            else if (cStartData.ExcelExtension == "XLSX")
            {
                sfd.Filter = "excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
            }
            sfd.FilterIndex = 1;
            sfd.RestoreDirectory = true;

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                string selectedFileName = sfd.FileName;
                if (cStartData.ExcelExtension == "XLS")
                {
                    this.gridControl1.ExportToXls(selectedFileName);
                }
                else if (cStartData.ExcelExtension == "XLSX")
                {
                    this.gridControl1.ExportToXlsx(selectedFileName);
                }
            }
            sfd.Dispose();
            sfd = null;
        }

        private void simpleButton3_Click(object sender, EventArgs e)
        {
            this.gridView1.SelectAll();
        }

        /// <summary>
        /// The button's own text holds the toggle state. While it reads Vis detaljer, the selected
        /// master rows are expanded and the text flips; otherwise they are collapsed and it flips
        /// back. Rows that are not selected keep their state.
        /// </summary>
        private void simpleButton4_Click(object sender, EventArgs e)
        {
            int[] rows = this.gridView1.GetSelectedRows();
            if (simpleButton4.Text == "Vis detaljer")
            {
                foreach (int i in rows) this.gridView1.ExpandMasterRow(i);
                simpleButton4.Text = "Skjul detaljer";
            }
            else
            {
                foreach (int i in rows) this.gridView1.CollapseMasterRow(i);
                simpleButton4.Text = "Vis detaljer";
            }
        }
    }
}
