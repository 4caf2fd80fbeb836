/*
 * Base form for the lease reports: it shows a grid, configures its columns from the
 * objektledetekster table, keeps each user's grid layout in the bruker_xml table, and exports to
 * Excel. A subclass must set ReportName before calling RestoreGridLayout or
 * SetGridColumnsForFieldInfoList, because both look rows up by that name and the column metadata
 * is cached on its first read. The layout is written back when the form closes. Group summaries
 * are stored beside the layout blob as a text of "{Type;Field}" tokens in the grpsum column, and
 * are rebuilt from that text after a restore.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FieldInfo = ZenriVel.Reports.ViewModel.FieldInfo;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using WelriLix;
using FDVLib;
using ZenriVel.ExtensionMethods;
using DevExpress.Data;

namespace ZenriVel.Reports.View
{
    public partial class LeaseReportBaseForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Key used both as the layouttype of saved layouts and as the kategori of the column
        /// metadata.
        /// </summary>
        string reportName;
        /// <summary>
        /// Rows picked by SetChosenObjects; null when nothing is selected.
        /// </summary>
        List<object> ChosenObjects;
        private List<FieldInfo> _FieldInfos;
        /// <summary>
        /// Loaded on the first read using the report name current at that moment; changing
        /// ReportName afterwards does not reload it.
        /// </summary>
        private List<FieldInfo> FieldInfos
        {
            get
            {
                if (_FieldInfos == null)
                {
                    _FieldInfos = GetFieldInfosForCategoryFromDatabase(reportName);
                }
                return _FieldInfos;
            }
        }

        protected string ReportName
        {
            get
            {
                return reportName;
            }
            set
            {
                reportName = value;
            }
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal, e.g. O'Brien
        /// becomes O''Brien; null becomes an empty string.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Maps FieldInfo property names to the column names of the metadata query; the label
        /// column follows the language suffix (e.g. "en" gives ledetekst_en) and must match the
        /// select list in GetFieldInfosForCategoryFromDatabase.
        /// </summary>
        static Dictionary<string, string> FieldMappings()
        {
            return new Dictionary<string, string>
            {
                  { "FieldName", "feltnavn" }
                , { "Visible", "vis" }
                , { "PositionIndex", "sortering" }
                , { "Label", "ledetekst_" + cStartData.LangSuffix }
                , { "Mandatory", "obligatorisk" }
                , { "Width", "bredde" }
            };
        }

        /// <summary>
        /// Any query exception is swallowed; a failure or an empty result both give an empty list,
        /// so the grid keeps its own captions and order.
        /// </summary>
        private static List<FieldInfo> GetFieldInfosForCategoryFromDatabase(string category)
        {
            DataTable results = null;
            try
            {
                results = HelpClasses.GetDataTable("select feltnavn, ledetekst_" + cStartData.LangSuffix + ", vis, sortering, obligatorisk, bredde "
                                                  +" from objektledetekster "
                                                  +" where kategori = '" + SqlText(category) + "' "
                                                  +" order by sortering");
            }
            catch { }
            if (results != null && results.Rows.Count > 0)
            {
                Dictionary<string, string> fieldMappings = FieldMappings();
                return results.ToList<FieldInfo>(fieldMappings);
            } else
            {
                return new List<FieldInfo>();
            }
        }

        /// <summary>
        /// Applies the metadata to grid columns matched by field name, ignoring case. An empty
        /// label or a width of 0 leaves the current caption or width. Metadata can hide a column
        /// but never makes one visible, so a column hidden by a restored layout stays hidden.
        /// </summary>
        protected void SetGridColumnsForFieldInfoList(ColumnView columnView)
        {
            if (columnView == null || FieldInfos == null) return;
            foreach (GridColumn col in columnView.Columns)
            {
                // When several metadata rows share a field name, only the first in sortering order
                // is used here.
                FieldInfo fieldInfo = FieldInfos.Where(fi => fi.FieldName.ToLower() == col.FieldName.ToLower()).FirstOrDefault();
                if (fieldInfo != null)
                {
                    col.VisibleIndex = fieldInfo.PositionIndex;
                    if (!String.IsNullOrEmpty(fieldInfo.Label))
                    {
                        col.Caption = fieldInfo.Label;
                    }
                    if (!fieldInfo.Visible)
                    {
                        col.Visible = false;
                    }
                    if (fieldInfo.Width != 0)
                    {
                        col.Width = fieldInfo.Width;
                    }
                }
            }
            // After hiding, visible indexes are set again for visible columns only, since each
            // VisibleIndex assignment and each hide shifts the positions of the others.
            var onlyVisibleColumns = columnView.Columns
            .Join(FieldInfos, column => column.FieldName.ToLower(), fieldInfo => fieldInfo.FieldName.ToLower(), (column, fieldInfo) => new { column, fieldInfo })
            .Where(a => a.column.Visible)
            .Select(a => new { a.column, index = a.fieldInfo.PositionIndex });

            foreach (var g in onlyVisibleColumns)
            {
                g.column.VisibleIndex = g.index;
            }
        }

        /// <summary>
        /// Lets subclasses bind data and reach the view of the designer grid.
        /// </summary>
        public GridControl ReportGrid
        {
            get { return gridControl1; }
        }
        
        /// <summary>
        /// Closing saves the layout, and double-click on the grid triggers the contract lookup.
        /// </summary>
        public LeaseReportBaseForm()
        {
            InitializeComponent();
            this.FormClosing += LeaseReportBase_FormClosing;
            gridControl1.DoubleClick += GridControl1_DoubleClick;
            simpleButton2.Image = cFDVImageRes.GetJTImage("ExcelDocumentNewSmall");
            this.Icon = cFDVImageRes.GetJTIcon(cStartData.JTFormIcon);
        }
        
        
        /// <summary>
        /// Replaces any earlier selection with the row objects behind the selected row handles;
        /// handles that give no row object are skipped, and the list stays null when nothing is
        /// selected.
        /// </summary>
        public void SetChosenObjects()
        {
            if (ChosenObjects != null)
            {
                ChosenObjects.Clear();
                ChosenObjects = null;
            }
            int[] selRows = ((GridView)gridControl1.MainView).GetSelectedRows();
            if (selRows.Count() > 0)
            {
                ChosenObjects = new List<object>();
                foreach (int indx in selRows)
                {
                    object obj = ((GridView)gridControl1.MainView).GetRow(indx);
                    if (obj != null)
                    {
                        ChosenObjects.Add(obj);
                    }
                }
            }
        }

        /// <summary>
        /// Finds a property named exactly ContractId on the first selected row by reflection and
        /// only shows its value in a message.
        /// </summary>
        private void GridControl1_DoubleClick(object sender, EventArgs e)
        {
            SetChosenObjects();
            if (ChosenObjects != null && ChosenObjects.Count > 0)
            {
                string obj = "";
                foreach (PropertyInfo pi in ChosenObjects[0].GetType().GetProperties())
                {
                    if (pi.Name == "ContractId")
                    {
                        obj = pi.GetValue(ChosenObjects[0], null).ToString();
                        break;
                    }
                }
                // Empty when the row type has no ContractId property.
                if (obj.Length > 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Skal vise kontrakt nr. " + obj);
                }                
            }
        }

        private void LeaseReportBase_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveGridLayout();
        }

        /// <summary>
        /// Serializes the full grid layout and stores it per report name and user. Group summaries
        /// are encoded separately, e.g. a Sum on Amount plus a Count with no field gives
        /// "{Sum;Amount}{Count;}".
        /// </summary>
        public void SaveGridLayout()
        {
            GridView gw = null;
            if (gridControl1 != null)
            {
                gw = (GridView)gridControl1.MainView;
            }
            if (gw != null)
            {
                MemoryStream ms = new MemoryStream();
                int userdoc = 0;
                gw.SaveLayoutToStream(ms, DevExpress.Utils.OptionsLayoutBase.FullLayout);
                if (ms.Length > 0)
                {
                    string grpsuminfo = "";
                    if (gw.GroupSummary.Count > 0)
                    {
                        foreach (GridSummaryItem gs in gw.GroupSummary)
                        {
                            grpsuminfo = grpsuminfo + "{" + gs.SummaryType.ToString() + ";" + gs.FieldName + "}";
                        }
                    }
                    // A result of 0 is treated as no saved layout for this report and user.
                    userdoc = HelpClasses.GetDBInt("select document "
                                                 + "from bruker_xml "
                                                 + "where layouttype = '" + SqlText(ReportName) + "' "
                                                 + "and brukerid = '" + SqlText(cStartData.JTUser) + "'");
                    if (userdoc == 0)
                    {
                        // The inserted row gets its layouttype, grpsum and user only afterwards,
                        // and only when the insert returned a document id.
                        cDBDoc.InsertUserXML(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref userdoc, ms, "xml", "");
                        if (userdoc != 0) // Updater felt i brukerxml tabellen
                        {
                            HelpClasses.RunUpdateCommand("update bruker_xml set layouttype = '" + SqlText(ReportName) + "', grpsum = '" + SqlText(grpsuminfo) + "', brukerid = '" + SqlText(cStartData.JTUser) + "' where document = " + userdoc.ToString());
                        }
                    }
                    else
                    {
                        // An existing layout is overwritten in place and its summary text is
                        // replaced.
                        cDBDoc.UpdateBlobText(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref ms, userdoc, "BRUKER_XML", "DOCUMENT", null);
                        HelpClasses.RunUpdateCommand("update bruker_xml set grpsum = '" + SqlText(grpsuminfo) + "' where document = " + userdoc.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when the SaveReportGridViewLayoutAuto parameter is on; looks up the same
        /// report and user row as SaveGridLayout.
        /// </summary>
        protected void RestoreGridLayout()
        {
            if (cStartData.GetJTParameterBool("SaveReportGridViewLayoutAuto"))
            {
                GridView gw = null;
                if (gridControl1 != null)
                {
                    gw = (GridView)gridControl1.MainView;
                }
                if (gw != null)
                {
                    int userdoc = 0;
                    userdoc = HelpClasses.GetDBInt("select document "
                                                 + "from bruker_xml "
                                                 + "where layouttype = '" + SqlText(ReportName) + "' "
                                                 + "and brukerid = '" + SqlText(cStartData.JTUser) + "'");
                    if (userdoc != 0)
                    {
                        MemoryStream ms = new MemoryStream();
                        cDBDoc.GetTextFromDB(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref ms, userdoc, "BRUKER_XML");
                        if (ms.Length > 0)
                        {
                            // The stream is rewound so the layout is read from its start.
                            ms.Position = 0;
                            gw.RestoreLayoutFromStream(ms);
                            // Restore summaries
                            AddSavedSummaries(gw, userdoc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-adds the group summaries stored in grpsum that the view does not already have.
        /// Existing summaries are first turned into "Type;Field" keys, with a field-less Count
        /// keyed "Count;All".
        /// </summary>
        protected void AddSavedSummaries(GridView gw, int id)
        {
            string grpsuminfo = HelpClasses.GetDBText("select grpsum from bruker_xml where document = " + id.ToString()).ToString();
            if (grpsuminfo.Length > 0)
            {
                bool ready = false;
                List<string> Summaries = new List<string>();
                if (gw.GroupSummary.Count > 0)
                {
                    foreach (GridSummaryItem gs in gw.GroupSummary)
                    {
                        if (gs.SummaryType == SummaryItemType.Count)
                        {
                            if (gs.FieldName == null || gs.FieldName.Length == 0)
                            {
                                Summaries.Add("Count;All");
                                continue;
                            }
                        }
                        if (gs.FieldName != null && gs.FieldName.Length > 0)
                        {
                            if (gs.SummaryType == SummaryItemType.Average)
                            {
                                Summaries.Add("Average;" + gs.FieldName);
                            }
                            else if (gs.SummaryType == SummaryItemType.Count)
                            {
                                Summaries.Add("Count;" + gs.FieldName);
                            }
                            else if (gs.SummaryType == SummaryItemType.Max)
                            {
                                Summaries.Add("Max;" + gs.FieldName);
                            }
                            else if (gs.SummaryType == SummaryItemType.Min)
                            {
                                Summaries.Add("Min;" + gs.FieldName);
                            }
                            else if (gs.SummaryType == SummaryItemType.Sum)
                            {
                                Summaries.Add("Sum;" + gs.FieldName);
                            }
                        }
                    }
                }
                // Trace for "{Sum;Amount}{Count;}": pos is 11, info "Sum;Amount", and since the
                // length 20 exceeds 13 the rest becomes "{Count;}"; next pos is 7, the field is
                // empty so the key is "Count;All", and 8 does not exceed 9 so the text empties and
                // the loop ends.
                while (!ready)
                {
                    int pos = grpsuminfo.IndexOf("}");
                    // Parsing stops once no '}' remains; each token is assumed to start with '{'
                    // and to contain ';'.
                    if (pos > 0)
                    {
                        string info = grpsuminfo.Substring(1, pos - 1);
                        string typ = info.Substring(0, info.IndexOf(";"));
                        string fieldnavn = info.Substring(info.IndexOf(";") + 1);
                        string key = typ + ";" + fieldnavn;
                        if (typ == "Count")
                        {
                            if (fieldnavn == null || fieldnavn.Length == 0)
                            {
                                key = "Count;All";
                            }
                        }
                        // Adding the key as well stops repeated tokens in the saved text from
                        // creating duplicate summaries.
                        if (!Summaries.Contains(key))
                        {
                            GridGroupSummaryItem gs = new GridGroupSummaryItem();
                            gs.FieldName = fieldnavn;
                            // Type names other than these five leave SummaryType untouched.
                            Summaries.Add(key);
                            /*0=Sum, 1=Min, 2=Max, 3=Count, 4=Average*/
                            if (typ == "Max")
                            {
                                gs.SummaryType = SummaryItemType.Max;
                            }
                            else if (typ == "Min")
                            {
                                gs.SummaryType = SummaryItemType.Min;
                            }
                            else if (typ == "Average")
                            {
                                gs.SummaryType = SummaryItemType.Average;
                            }
                            else if (typ == "Count")
                            {
                                gs.SummaryType = SummaryItemType.Count;
                            }
                            else if (typ == "Sum")
                            {
                                gs.SummaryType = SummaryItemType.Sum;
                            }
                            // A summary is tied to a column footer only when it names a field.
                            if (fieldnavn.Length > 0)
                            {
                                gs.ShowInGroupColumnFooter = gw.Columns[fieldnavn];
                            }
                            gw.GroupSummary.Add(gs);
                        }
                        // When at most one character follows the '}', the remainder is dropped and
                        // parsing ends.
                        if (grpsuminfo.Length > pos + 2)
                        {
                            grpsuminfo = grpsuminfo.Substring(pos + 1);
                        }
                        else
                        {
                            grpsuminfo = "";
                        }
                    }
                    else
                    {
                        ready = true;
                    }
                }
                // Set only when summary text was stored, so group footers are then always shown.
                gw.OptionsView.GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;
            }
        }

        /// <summary>
        /// Deletes the saved layouts of this report for every user, since the delete has no
        /// brukerid filter, then reapplies the column metadata to the open view. The in-memory
        /// layout is otherwise kept, so closing the form saves it again.
        /// </summary>
        protected void simpleButton1_Click(object sender, EventArgs e)
        {
            HelpClasses.RunDeleteCommand("delete from bruker_xml "+
                                            "where layouttype = '" + SqlText(ReportName) + "'");
            SetGridColumnsForFieldInfoList((ColumnView)ReportGrid.MainView);
            gridControl1.RefreshDataSource();
        }

        /// <summary>
        /// The filter follows ExcelExtension; for a value other than XLS or XLSX the dialog has no
        /// filter and nothing is exported after OK.
        /// </summary>
        protected void simpleButton2_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            if (cStartData.ExcelExtension == "XLS")
            {
                saveFileDialog1.Filter = "excel files (*.xls)|*.xls|All files (*.*)|*.*";
            }
            else if (cStartData.ExcelExtension == "XLSX")
            {
                saveFileDialog1.Filter = "excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
            }
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string fileName = saveFileDialog1.FileName;
                if (cStartData.ExcelExtension == "XLS")
                {
                    gridControl1.ExportToXls(fileName);
                }
                else if (cStartData.ExcelExtension == "XLSX")
                {
                    gridControl1.ExportToXlsx(fileName);
                }
            }
            saveFileDialog1.Dispose();
            saveFileDialog1 = null;
        }

        /// <summary>
        /// Disposes designer components before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
