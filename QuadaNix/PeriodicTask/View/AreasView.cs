namespace QuadaNix.PeriodicTask.View
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.Data;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using FDVLib;
    using QuadaNix.PeriodicTask.Database;
    using QuadaNix.PeriodicTask.Model.Areas;
    using WelriLix;

    //Note this UserControl is used to show Property objects in a grid where the user can select one or more of the Property objects.

    public partial class AreasView : XtraUserControl
    {
        /// <summary>
        /// The areas in list
        /// </summary>
        private List<RentalObject> AreasInList;

        /// <summary>
        /// The chosen areas
        /// </summary>
        private List<RentalObject> chosenAreas;

        /// <summary>
        /// The show pros
        /// </summary>
        private bool showPros;

        /// <summary>
        /// The show blds
        /// </summary>
        private bool showBlds;

        /// <summary>
        /// The show flats
        /// </summary>
        private bool showFlats;

        /// <summary>
        /// The grid type
        /// </summary>
        private string GridType;

        /// <summary>
        /// Occurs when an object is to be opened in the main window.
        /// </summary>
        public event EventHandler EventToMainWindow;

        /// <summary>
        /// Chosens the areas.
        /// </summary>
        /// <returns>
        /// List
        /// </returns>
        public List<RentalObject> ChosenAreas
        {
            get
            {
                return chosenAreas;
            }
        }

        //Parameters is used when the User Control is used to show Property objects connected to a given user
        //userCode is the code for a given user
        //whereClause is the whereclause which can be used when looking for the Property Objects. It can also be an empty string
        //pros - if true show Property objects of type Pro
        //problds - if true show Property objects of type PROBLD
        //probldflats - if true show Property objects of type PROBLDFLAT
        //profloors - if true show Property objects of type PROBLDFLOOR
        //prorooms - if true show Property objects of type PROBLDROM
        //gridType - is used if the user will restored the layout set by the user earlier

        /// <summary>
        /// Sets the data source.
        /// </summary>
        /// <param name="userCode">The user code.</param>
        /// <param name="whereClause">The where clause.</param>
        /// <param name="pros">if set to <c>true</c> [pros].</param>
        /// <param name="problds">if set to <c>true</c> [problds].</param>
        /// <param name="probldflats">if set to <c>true</c> [probldflats].</param>
        /// <param name="profloors">if set to <c>true</c> [profloors].</param>
        /// <param name="prorooms">if set to <c>true</c> [prorooms].</param>
        /// <param name="gridType">Type of the grid.</param>
        public void SetDataSource(string userCode, string whereClause, bool pros, bool problds, bool probldflats, bool profloors, bool prorooms, string gridType)
        {
            // These flags decide which Type columns AdjustGrid shows and how they are captioned;
            // only pros, buildings and flats have their own branch.
            this.showPros = pros;
            this.showBlds = problds;
            this.showFlats = probldflats;

            this.AreasInList = PropertyObjectDatabaseHandler.GetAreas(userCode, whereClause, pros, problds, probldflats, profloors, prorooms);
            this.gridControl1.DataSource = this.AreasInList;
            ((GridView)this.gridControl1.MainView).BestFitColumns();
            this.GridType = gridType;

            // The stored layout is applied after binding and best-fit, so the user's saved widths
            // and grouping override the automatic fit.
            this.RestoreGridLayout(gridType);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AreasView"/> class.
        /// </summary>
        /// <param name="showreturnBtn">if set to <c>true</c> [showreturn BTN].</param>
        public AreasView(bool showreturnBtn)
        {
            InitializeComponent();
            // The return button is only meaningful when the control sits directly on a dialog
            // form, as returnChosen_Click assumes.
            this.returnChosen.Visible = showreturnBtn;
            simpleButton2.Image = WelriLix.cFDVImageRes.GetJTImage("ExcelDocumentNewSmall");
        }

        /// <summary>
        /// Sets the chosen objects.
        /// </summary>
        public void SetChosenObjects()
        {
            // Indices are view row handles; with grouping, group rows can appear here and GetRow
            // returns null for them, so those are skipped.
            int[] selectedindexes = ((GridView)this.gridControl1.MainView).GetSelectedRows();

                // When nothing is selected the previous chosen list is kept unchanged, not
                // cleared.
                if (selectedindexes.Count() > 0)
                {
                    this.chosenAreas = new List<RentalObject>();

                    foreach (int i in selectedindexes)
                    {
                        object o = this.gridControl1.MainView.GetRow(i);

                        if (o != null)
                        {
                            this.chosenAreas.Add((RentalObject) o);
                        }
                    }
                }
        }

        //Every user can save his own grid layout if he likes. Grouping is also saved
        //gridType is the type of the grid, e.g. pro, bld, profloor, proflat, properztyObjects, help, timerreg etc.

        /// <summary>
        /// Saves the grid layout.
        /// </summary>
        /// <param name="gridType">Type of the grid.</param>
        public void SaveGridLayout(string gridType)
        {
            GridView gv = null;

            if (this.gridControl1 != null)
            {
                gv = (GridView) this.gridControl1.MainView;
            }

            if (gv != null)
            {
                MemoryStream ms = new MemoryStream();
                int documentNumber = 0;

                gv.SaveLayoutToStream(ms, OptionsLayoutBase.FullLayout);

                // Nothing is written when the layout serialises to an empty stream.
                if (ms.Length > 0)
                {
                    //save summary
                    string grpSummary = string.Empty;

                    if (gv.GroupSummary.Count > 0)
                    {
                        foreach (GridSummaryItem gsi in gv.GroupSummary)
                        {
                            // Each group summary is written as "{Type;Field}", e.g. "{Sum;Area}";
                            // AddSavedSummaries parses exactly this form, so both must change
                            // together.
                            grpSummary = grpSummary + "{" + gsi.SummaryType.ToString() + ";" + gsi.FieldName + "}";
                        }
                    }

                    // One stored layout per grid type and user; a result of 0 is taken to mean no
                    // row exists yet.
                    documentNumber = HelpClasses.GetDBInt("select document from bruker_xml where layouttype = '" + EscapeSql(gridType) + "' and brukerid = '" + EscapeSql(cStartData.JTUser) + "'");

                    if (documentNumber == 0)
                    {
                        // The insert assigns the new document number through the ref argument; the
                        // grid type, user and summaries are stamped onto that row only afterwards,
                        // and only if a number came back.
                        cDBDoc.InsertUserXML(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref documentNumber, ms, "xml", string.Empty);

                        if (documentNumber != 0)
                        {
                            HelpClasses.RunUpdateCommand("update bruker_xml set layouttype = '" + EscapeSql(gridType) + "', grpsum = '" + EscapeSql(grpSummary) + "', brukerid = '" + EscapeSql(cStartData.JTUser) + "' where document = " + documentNumber.ToString());
                        }
                    }
                    else
                    {
                        cDBDoc.UpdateBlobText(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref ms, documentNumber, "BRUKER_XML", "DOCUMENT");
                        
                        HelpClasses.RunUpdateCommand("update bruker_xml set grpsum = '" + EscapeSql(grpSummary) + "' where document = " + documentNumber.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Restores the grid layout.
        /// </summary>
        /// <param name="gridType">Type of the grid.</param>
        private void RestoreGridLayout(string gridType)
        {
            // Restoring is skipped entirely unless the SaveReportGridViewLayoutAuto parameter is
            // on, even when a saved layout exists.
            if (cStartData.GetJTParameterBool("SaveReportGridViewLayoutAuto"))
            {
                GridView gv = null;

                if (this.gridControl1 != null)
                {
                    gv = (GridView)this.gridControl1.MainView;
                }

                if (gv != null)
                {
                    int documentNumber = 0;

                    documentNumber = HelpClasses.GetDBInt("select document from bruker_xml where layouttype = '" + EscapeSql(gridType) + "' and brukerid = '" + EscapeSql(cStartData.JTUser) + "'");

                    if (documentNumber != 0)
                    {
                        MemoryStream ms = new MemoryStream();

                        cDBDoc.GetTextFromDB(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref ms, documentNumber, "BRUKER_XML");

                        if (ms.Length > 0)
                        {
                            // The stream is filled by the database read and left at its end; it
                            // must be rewound before the grid can read it.
                            ms.Position = 0;

                            gv.RestoreLayoutFromStream(ms);

                            // Summaries are added after the layout restore so that they are
                            // checked against, and join, the summaries the layout itself brought
                            // back.
                            this.AddSavedSummaries(gv, documentNumber);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Escapes a value for use inside a quoted SQL string literal.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The escaped value.</returns>
        private static string EscapeSql(object value)
        {
            // Doubles single quotes so the value can sit inside a quoted SQL literal; null becomes
            // an empty string through Convert.ToString.
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Adds the saved summaries.
        /// </summary>
        /// <param name="gw">The gw.</param>
        /// <param name="id">The id.</param>
        private void AddSavedSummaries(GridView gw, int id)
        {
            string grpSummary = string.Empty;

            // The stored text is a run of "{Type;Field}" entries written by SaveGridLayout, e.g.
            // "{Sum;Area}{Count;}" yields a Sum on Area and a field-less Count. Entries are
            // consumed left to right until no closing brace remains.
            grpSummary = HelpClasses.GetDBText("select grpsum from bruker_xml where document = " + id.ToString()).ToString();

            if (grpSummary.Length > 0)
            {
                bool allsummariesDone = false;

                List<string> sumlist = new List<string>();

                // Summaries already present after the layout restore are listed first, so that
                // entries in the stored text never add a second copy. A Count with no field is
                // keyed as "Count;All" on both sides so the two forms match.
                foreach (GridSummaryItem gsi in gw.GroupSummary)
                {
                    if (gsi.SummaryType == DevExpress.Data.SummaryItemType.Count)
                    {
                        if (gsi.FieldName == null || gsi.FieldName.Length == 0)
                        {
                            sumlist.Add("Count;All");
                            continue;
                        }
                    }

                    if (gsi.FieldName != null && gsi.FieldName.Length > 0)
                    {
                        if (gsi.SummaryType == DevExpress.Data.SummaryItemType.Average)
                        {
                            sumlist.Add("Average;" + gsi.FieldName);
                        }
                        else if (gsi.SummaryType == DevExpress.Data.SummaryItemType.Count)
                        {
                            sumlist.Add("Count;" + gsi.FieldName);
                        }
                        else if (gsi.SummaryType == DevExpress.Data.SummaryItemType.Max)
                        {
                            sumlist.Add("Max;" + gsi.FieldName);
                        }
                        else if (gsi.SummaryType == DevExpress.Data.SummaryItemType.Min)
                        {
                            sumlist.Add("Min;" + gsi.FieldName);
                        }
                        else if (gsi.SummaryType == DevExpress.Data.SummaryItemType.Sum)
                        {
                            sumlist.Add("Sum;" + gsi.FieldName);
                        }
                    }
                }

                while (!allsummariesDone)
                {
                    int endPos = grpSummary.IndexOf("}");

                    if (endPos > 0)
                    {
                        // Assumes each entry begins with "{" right at the start of the remaining
                        // text; the characters between "{" and "}" are taken as "Type;Field". For
                        // "{Max;Rent}" endPos is 9 and tmpstr is "Max;Rent".
                        string tmpstr = grpSummary.Substring(1, endPos - 1);
                        // The text before the first ";" is the summary type and everything after
                        // it is the field name, which may be empty for a plain count.
                        string sumType = tmpstr.Substring(0, tmpstr.IndexOf(";"));
                        string sumField = tmpstr.Substring(tmpstr.IndexOf(";") + 1);
                        string checkStr = sumType + ";" + sumField;

                        if (sumType == "Count")
                        {
                            if (sumField == null || sumField.Length == 0)
                            {
                                checkStr = "Count;All";
                            }
                        }

                        if (!sumlist.Contains(checkStr))
                        {
                            GridGroupSummaryItem ggsNew = new GridGroupSummaryItem();
                            ggsNew.FieldName = sumField;

                            // Recording the key here also stops a duplicate entry later in the
                            // same stored text from being added twice.
                            sumlist.Add(checkStr);

                            if (sumType == "Max")
                            {
                                ggsNew.SummaryType = DevExpress.Data.SummaryItemType.Max;
                            }
                            else if (sumType == "Min")
                            {
                                ggsNew.SummaryType = DevExpress.Data.SummaryItemType.Min;
                            }
                            else if (sumType == "Average")
                            {
                                ggsNew.SummaryType = DevExpress.Data.SummaryItemType.Average;
                            }
                            else if (sumType == "Count")
                            {
                                ggsNew.SummaryType = DevExpress.Data.SummaryItemType.Count;
                            }
                            else if (sumType == "Sum")
                            {
                                ggsNew.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                            }

                            // A summary without a field name is not tied to a column footer; with
                            // a field name the column is looked up by that name and may be null if
                            // the column is absent.
                            if (sumField.Length > 0)
                            {
                                ggsNew.ShowInGroupColumnFooter = gw.Columns[sumField];
                            }

                            gw.GroupSummary.Add(ggsNew);
                        }

                        // Drops the consumed entry. When fewer than two characters would remain
                        // after the "}", the rest is treated as empty, which ends the loop on the
                        // next pass.
                        if (grpSummary.Length > endPos + 2)
                        {
                            grpSummary = grpSummary.Substring(endPos + 1);
                        }
                        else
                        {
                            grpSummary = string.Empty;
                        }
                    }
                    else
                    {
                        allsummariesDone = true;
                    }
                }

                // Group footers are forced visible so that the restored summaries can be seen.
                gw.OptionsView.GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;
            }
        }

        /// <summary>
        /// Handles the DoubleClick event of the gridControl1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void gridControl1_DoubleClick(object sender, EventArgs e)
        {
            SetChosenObjects();

            // Only the first chosen object is sent to the main window, even when several rows are
            // selected.
            if (this.EventToMainWindow != null && this.chosenAreas != null && this.chosenAreas.Count > 0)
            {
                FDVSQL.cJTEventArgs eventArgs = null;

                if (chosenAreas.First().ObjectType == "PRO")
                {
                    eventArgs = new FDVSQL.cJTEventArgs("Get", "PRO", chosenAreas.First().ProCode);
                }
                else if (chosenAreas.First().ObjectType == "PROBLD")
                {
                    eventArgs = new FDVSQL.cJTEventArgs("Get", "PROBLD", chosenAreas.First().ProBldCode);
                }
                else if (chosenAreas.First().ObjectType == "PROBLDFLOOR")
                {
                    // Floors, flats and rooms are identified by the building code and the own code
                    // joined with "->".
                    eventArgs = new FDVSQL.cJTEventArgs("Get", "PROBLDFLOOR", chosenAreas.First().ProBldCode + "->" + chosenAreas.First().ProBldFloorCode);
                }
                else if (chosenAreas.First().ObjectType == "PROBLDFLAT")
                {
                    eventArgs = new FDVSQL.cJTEventArgs("Get", "PROBLDFLAT", chosenAreas.First().ProBldCode + "->" + chosenAreas.First().ProBldFlatCode);
                }
                else if (chosenAreas.First().ObjectType == "PROBLDROM")
                {
                    eventArgs = new FDVSQL.cJTEventArgs("Get", "PROBLDROM", chosenAreas.First().ProBldCode + "->" + chosenAreas.First().ProBldRoomCode);
                }
                else if (chosenAreas.First().ObjectType == "PROGROUND")
                {
                    eventArgs = new FDVSQL.cJTEventArgs("Get", "PROGROUND", chosenAreas.First().ProGroundCode);
                }           

                // Object types other than those listed send no event.
                if (eventArgs != null)
                {
                    EventToMainWindow(this, eventArgs);
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the simpleButton1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void simpleButton1_Click(object sender, EventArgs e)
        {           
            // Removes the current user's stored layout of this grid type; the grid itself is
            // only refreshed, so the default layout shows on the next load.
            HelpClasses.RunDeleteCommand("delete from bruker_xml where layouttype = '" + EscapeSql(GridType) + "' and brukerid = '" + EscapeSql(cStartData.JTUser) + "'");
            this.gridControl1.RefreshDataSource();
        }

        /// <summary>
        /// Handles the Click event of the simpleButton2 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void simpleButton2_Click(object sender, EventArgs e)
        {
            SaveFileDialog sf = new SaveFileDialog();

            // Any extension setting other than XLS or XLSX leaves the dialog without a filter and
            // exports nothing.
            if (cStartData.ExcelExtension == "XLS")
            {
                sf.Filter = "excel files (*.xls)|*.xls|All files (*.*)|*.*";
            }
            else if (cStartData.ExcelExtension == "XLSX")
            {
                sf.Filter = "excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
            }

            sf.FilterIndex = 1;
            sf.RestoreDirectory = true;

            if (sf.ShowDialog() == DialogResult.OK)
            {
                string strName = sf.FileName;

                if (cStartData.ExcelExtension == "XLS")
                {
                    gridControl1.ExportToXls(strName);
                }
                else if (cStartData.ExcelExtension == "XLSX")
                {
                    gridControl1.ExportToXlsx(strName);
                }
            }

            sf.Dispose();
            sf = null;
        }

        /// <summary>
        /// Handles the Click event of the returnChosen control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void returnChosen_Click(object sender, EventArgs e)
        {
            // Expects the direct parent to be an XtraForm; setting its DialogResult closes a modal
            // dialog.
            this.SetChosenObjects();
            ((XtraForm)this.Parent).DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Handles the Load event of the gridControl1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void gridControl1_Load(object sender, EventArgs e)
        {
            if (this.gridControl1.MainView != null)
            {
                this.AdjustGrid((GridView)this.gridControl1.MainView);
            }
        }

        /// <summary>
        /// Adjusts the grid.
        /// </summary>
        /// <param name="view">The view.</param>
        private void AdjustGrid(GridView view)
        {
            // Only the image, name and address columns stay visible by default; the Type columns
            // are then shown or hidden per object kind below.
            foreach (GridColumn gc in view.Columns)
            {
                if (gc.FieldName == "ObjectImage")
                {
                    gc.Visible = true;
                }
                else if (gc.FieldName == "PropObjectName")
                {
                    gc.Visible = true;
                }
                else if (gc.FieldName == "Address")
                {
                    gc.Visible = true;
                }
                else
                {
                    gc.Visible = false;
                }
            }

            // The checks run in a fixed order, so when several kinds are requested the property
            // captions win over the building ones, and those over the flat ones.
            if (this.showPros)
            {
                if (view.Columns["Type1"] != null)
                {
                    view.Columns["Type1"].Caption = "Eiendomsgruppe";
                    view.Columns["Type1"].Visible = true;    
                }

                if (view.Columns["Type2"] != null)
                {
                    view.Columns["Type2"].Visible = false;
                }

                if (view.Columns["Type3"] != null)
                {
                    view.Columns["Type3"].Visible = false;
                }
            }
            else if (this.showBlds)
            {
                if (view.Columns["Type1"] != null)
                {
                    view.Columns["Type1"].Caption = "Bygningsgruppe";
                    view.Columns["Type1"].Visible = true;
                }

                if (view.Columns["Type2"] != null)
                {
                    view.Columns["Type2"].Caption = "Bygningsgruppetype";
                    view.Columns["Type2"].Visible = true;
                }

                if (view.Columns["Type3"] != null)
                {
                    view.Columns["Type3"].Visible = false;
                }
            }
            else if (this.showFlats)
            {
                if (view.Columns["Type1"] != null)
                {
                    view.Columns["Type1"].Caption = "Leilighetstype";
                    view.Columns["Type1"].Visible = true;
                }

                if (view.Columns["Type2"] != null)
                {
                    view.Columns["Type2"].Visible = false;
                }

                if (view.Columns["Type3"] != null)
                {
                    view.Columns["Type3"].Visible = false;
                }
            }
            else
            {
                if (view.Columns["Type1"] != null)
                {
                    view.Columns["Type1"].Visible = false;
                }

                if (view.Columns["Type2"] != null)
                {
                    view.Columns["Type2"].Visible = false;
                }

                if (view.Columns["Type3"] != null)
                {
                    view.Columns["Type3"].Visible = false;
                }
            }
        }
    }
}
