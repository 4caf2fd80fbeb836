/*
 * Shows a list of changed lease contract items in a DevExpress grid and keeps one grid layout per
 * user in the bruker_xml table. The constructor binds the list, sets icons and calls
 * RestoreGridLayout, which, when the SaveReportGridViewLayoutAuto parameter is on, loads the
 * stored layout and then rebuilds group summaries with AddSavedSummaries from the grpsum text. On
 * close, SaveGridLayout writes the current layout and its group summaries back, unless the reset
 * button deleted the stored row during this session, as tracked by layoutReset. The second button
 * exports the grid to an XLS or XLSX file the user picks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenriVel.Model.Contracts;
using System.IO;
using FDVLib;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using DevExpress.Utils;

namespace ZenriVel.Reports
{
    public partial class ChangeLogListReport : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Set only by the reset button; once true it stays true for the life of the form, so
        /// closing no longer writes a layout back.
        /// </summary>
        private bool layoutReset = false;
        public ChangeLogListReport(List<ChangedLeaseContractItemForReport> changedItems)
        {
            InitializeComponent();
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ChangeLogListReport_FormClosing);

            gridControl1.DataSource = changedItems;

            simpleButton1.Image = WelriLix.cFDVImageRes.GetJTImage("RefreshSmall");
            simpleButton2.Image = WelriLix.cFDVImageRes.GetJTImage("ExcelDocumentNewSmall");
            this.Icon = WelriLix.cFDVImageRes.GetJTIcon(cStartData.JTFormIcon);

            // The layout is restored after the data is bound and the buttons are set up; with the
            // parameter off, the designer layout stays.
            RestoreGridLayout();
        }

        /// <summary>
        /// Saving on close means the layout is written every time the form closes, whether or not
        /// the user changed it, unless the saved layout was reset while the form was open.
        /// </summary>
        private void ChangeLogListReport_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (!layoutReset)
                SaveGridLayout();
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, e.g. ab'c
        /// becomes ab''c; null is passed through unchanged.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Public, and called on close without checking SaveReportGridViewLayoutAuto, so a layout
        /// is stored even when restoring is turned off.
        /// </summary>
        public void SaveGridLayout()
        {
            DevExpress.XtraGrid.Views.Grid.GridView gw_r = null;
            if (this.gridControl1 != null)
                gw_r = (DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl1.MainView;

            if (gw_r != null)
            {
                var ms = new System.IO.MemoryStream();
                int doc = 0;
                // The full layout goes to memory first; nothing is written to the database if the
                // stream comes back empty.
                gw_r.SaveLayoutToStream(ms, DevExpress.Utils.OptionsLayoutBase.FullLayout);
                if (ms.Length > 0)
                {
                    // Group summaries are stored as text beside the layout, one {Type;Field} pair
                    // each, e.g. {Sum;Amount}{Count;} for a sum on Amount and a count with no
                    // field; AddSavedSummaries parses this format.
                    string gsum = "";
                    if (gw_r.GroupSummary.Count > 0)
                    {
                        foreach (DevExpress.XtraGrid.GridSummaryItem gi in gw_r.GroupSummary)
                        {
                            gsum += "{" + gi.SummaryType + ";" + gi.FieldName + "}";
                        }
                    }

                    // Zero means the user has no stored change-log layout yet; the lookup keys on
                    // the fixed layout type and the current user.
                    doc = HelpClasses.GetDBInt("select document from bruker_xml where layouttype = 'GRIDVIEW_ChangeLog' and brukerid = '" + SqlText(cStartData.JTUser) + "'");

                    if (doc == 0)
                    {
                        // InsertUserXML fills doc through ref with the new row's id; the follow-up
                        // update tags that row with the layout type, user and summaries so the
                        // lookup above finds it next time. If doc stays 0, no tags are written.
                        cDBDoc.InsertUserXML(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref doc, ms, "xml", "");
                        if (doc != 0)
                            HelpClasses.RunUpdateCommand("update bruker_xml set layouttype = 'GRIDVIEW_ChangeLog', grpsum = '" + SqlText(gsum) + "', brukerid = '" + SqlText(cStartData.JTUser) + "' where document = " + doc.ToString());
                    }
                    else
                    {
                        // An existing row only gets its blob and grpsum replaced, since its layout
                        // type and user are already set.
                        cDBDoc.UpdateBlobText(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref ms, doc, "BRUKER_XML", "DOCUMENT", null);
                        HelpClasses.RunUpdateCommand("update bruker_xml set grpsum = '" + SqlText(gsum) + "' where document = " + doc.ToString());
                    }
                }
            }
        }



        private void RestoreGridLayout()
        {
            if (cStartData.GetJTParameterBool("SaveReportGridViewLayoutAuto") == true)
            {
                DevExpress.XtraGrid.Views.Grid.GridView gw_r = null;
                if (this.gridControl1 != null)
                    gw_r = (DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl1.MainView;

                if (gw_r != null)
                {
                    int doc = 0;
                    doc = HelpClasses.GetDBInt("select document from bruker_xml where layouttype = 'GRIDVIEW_ChangeLog' and brukerid = '" + SqlText(cStartData.JTUser) + "'");
                    if (doc != 0)
                    {
                        var mStream = new System.IO.MemoryStream();
                        // The stored blob is read into the stream by document id.
                        cDBDoc.GetTextFromDB(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref mStream, doc, "BRUKER_XML");
                        if (mStream.Length > 0)
                        {
                            // Rewinds the stream so the restore reads from the start.
                            mStream.Position = 0;
                            gw_r.RestoreLayoutFromStream(mStream);
                            // Summaries are added after the layout is restored, so they are
                            // checked against what the restored view already holds.
                            AddSavedSummaries(gw_r, doc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the grpsum text for document id and adds each {Type;Field} group summary the view
        /// does not already have, then shows group footers always. Empty text adds nothing and
        /// leaves the footer mode as it was.
        /// </summary>
        private void AddSavedSummaries(DevExpress.XtraGrid.Views.Grid.GridView gw, Int32 id)
        {
            String savedp = Convert.ToString(HelpClasses.GetDBText("select grpsum from bruker_xml where document = " + id.ToString()));
            if (savedp.ToString().Length > 0)
            {
                bool exit_loop = false;

                // Keys use the same Type;Field form as the parsed text, with a count on no field
                // written as Count;All, so both sides compare equal.
                List<string> s = new List<string>(); // Liste med eksisterende utregninger, for å se om det er noen som skal legges til
                foreach (DevExpress.XtraGrid.GridSummaryItem gi in gw.GroupSummary)
                {
                    if (gi.SummaryType == DevExpress.Data.SummaryItemType.Count)
                        if (gi.FieldName == null || gi.FieldName.Length == 0)
                        {
                            s.Add("Count;All");
                            continue;
                        }
                    if (gi.FieldName != null && gi.FieldName.Length > 0)
                    {
                        if (gi.SummaryType == DevExpress.Data.SummaryItemType.Average)
                            s.Add("Average;" + gi.FieldName);
                        else if (gi.SummaryType == DevExpress.Data.SummaryItemType.Count)
                            s.Add("Count;" + gi.FieldName);
                        else if (gi.SummaryType == DevExpress.Data.SummaryItemType.Max)
                            s.Add("Max;" + gi.FieldName);
                        else if (gi.SummaryType == DevExpress.Data.SummaryItemType.Min)
                            s.Add("Min;" + gi.FieldName);
                        else if (gi.SummaryType == DevExpress.Data.SummaryItemType.Sum)
                            s.Add("Sum;" + gi.FieldName);
                    }
                }

                // Trace for {Sum;Amount}{Count;}: the first } is at 11, giving sa Sum and sb
                // Amount; the text is cut to {Count;}, where sb is empty so the key is Count;All;
                // the text then has 8 characters, not more than 9, so it becomes empty and the
                // next pass finds no } and stops.
                while (!exit_loop)
                {
                    int ix = savedp.IndexOf("}");
                    if (ix > 0)
                    {
                        // Skips the opening { at index 0 and takes everything up to the }.
                        string sx = savedp.Substring(1, ix - 1);
                        string sa = sx.Substring(0, sx.IndexOf(";"));
                        string sb = sx.Substring(sx.IndexOf(";") + 1);
                        string sy = sa + ";" + sb;
                        if (sa == "Count")
                            if (sb == null || sb.Length == 0)
                                sy = "Count;All";
                        // Adding the key right away also stops a repeated pair in the saved text
                        // from being added twice.
                        if (!s.Contains(sy))
                        {
                            DevExpress.XtraGrid.GridGroupSummaryItem item = new DevExpress.XtraGrid.GridGroupSummaryItem();
                            item.FieldName = sb;
                            s.Add(sy);
                            if (sa == "Max")
                                item.SummaryType = DevExpress.Data.SummaryItemType.Max;
                            else if (sa == "Min")
                                item.SummaryType = DevExpress.Data.SummaryItemType.Min;
                            else if (sa == "Average")
                                item.SummaryType = DevExpress.Data.SummaryItemType.Average;
                            else if (sa == "Count")
                                item.SummaryType = DevExpress.Data.SummaryItemType.Count;
                            else if (sa == "Sum")
                                item.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                            // Only a named field ties the summary to that column's group footer,
                            // looked up by field name; a count with no field gets none.
                            if (sb.Length > 0)
                                item.ShowInGroupColumnFooter = gw.Columns[sb];
                            gw.GroupSummary.Add(item);
                        }
                        // Drops the processed pair; when at most the closing } would remain, the
                        // text is emptied so the loop ends.
                        if (savedp.Length > ix + 2)
                            savedp = savedp.Substring(ix + 1);
                        else
                            savedp = "";
                    }
                    else
                        exit_loop = true;
                }
                // Footers are set to always show whenever saved text exists, even if every pair
                // was already present.
                gw.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;
            }
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            // This removes the saved change-log layout for the current user only. The grid on
            // screen keeps its current layout until it is reopened.
            HelpClasses.RunDeleteCommand("delete from bruker_xml where layouttype = 'GRIDVIEW_ChangeLog' and brukerid = '" + SqlText(cStartData.JTUser) + "'");
            // Keeps the close handler from writing the current layout back, so the next open uses
            // the designer layout.
            layoutReset = true;
            gridControl1.RefreshDataSource();
        }

        private void simpleButton2_Click(object sender, EventArgs e)
        {
            
            SaveFileDialog saveFileDialogExcel = new SaveFileDialog();

            // The filter and the export call both follow cStartData.ExcelExtension; with any other
            // value the dialog has no filter and nothing is exported.
            if (cStartData.ExcelExtension == "XLS")
            {
                saveFileDialogExcel.Filter = "excel files (*.xls)|*.xls|All files (*.*)|*.*";
            }
            else if (cStartData.ExcelExtension == "XLSX")
            {
                saveFileDialogExcel.Filter = "excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
            }

            saveFileDialogExcel.FilterIndex = 1;
            saveFileDialogExcel.RestoreDirectory = true;


            if (saveFileDialogExcel.ShowDialog() == DialogResult.OK)
            {
                string fileName = saveFileDialogExcel.FileName;

                if (cStartData.ExcelExtension == "XLS")
                {
                    gridControl1.ExportToXls(fileName);
                }
                else if (cStartData.ExcelExtension == "XLSX")
                {
                    gridControl1.ExportToXlsx(fileName);
                }
            }

            saveFileDialogExcel.Dispose();
            saveFileDialogExcel = null;
        }
    }
}
