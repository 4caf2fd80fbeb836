/*
 * Hosts one report list in a DevExpress ribbon window, as either a plain GridControl (the `grid`
 * field) or a cJTListGrid (the `listrep` field). Which one is built depends on the report name
 * given to AddListReport. The expected call order is InitializeRibbonForm, which builds the
 * ribbon, status bar and look-and-feel, then AddRibbon to attach them, then AddListReport to fill
 * the body. Ribbon clicks arrive in jtribbon_jt_tabmenuclick, which handles dialog, print and
 * export actions itself and forwards the rest. For plain grids, s_repname is the key shared by
 * AddListReport and SaveGridLayout: layouts are stored in bruker_xml under layouttype 'GRIDVIEW_'
 * plus that name, per user, with 'ISY' rows serving as the shared standard.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraPrinting.Preview;
using JTDBConn;
using JTLib;
using WELDEBEX;
using LanviZo;
using QuadaNix;

namespace SeldaNex
{
    public class cJTRibbonFormWindow : RibbonForm
    {
        /// <summary>
        /// Raised only through JTWindowUpdated, with a cJTSearchEventArgs that carries the event
        /// name, node and query.
        /// </summary>
        public event EventHandler jtwindowupdated;
        /// <summary>
        /// Raised with "Return" by JTDialogEvent and by the ribbon's OK action, and with
        /// "Return_Revisions" by the ribbon's ShowRevisions action.
        /// </summary>
        public event EventHandler jtdialogenter;
        public event EventHandler jtwindowclosed;
        /// <summary>
        /// Receives every ribbon action the click handler does not handle itself; when nobody
        /// subscribes, cJTEvent.PerformEvent runs instead.
        /// </summary>
        public event EventHandler jtribbonclicked;
        protected string s_currentformtype = null; //Relasjon, Egenskaper etc
        public string CurrentFormType
        {
            get { return s_currentformtype; }
        }

        private cJTRibbonControl jtribbon;
        private cJTRibbonStatusBar jtstatusbar;
        DefaultLookAndFeel defaultlookandfeel;
        /// <summary>
        /// Only valid after InitializeRibbonForm, because the status item it sets is created there.
        /// </summary>
        public BarItemVisibility SaveIconVisibility
        {
            set { jtdetailviewsaved.Visibility = value; }
        }

        private BarStaticItem jtdetailviewsaved;
        private BarStaticItem jtlistitemcount;

        /// <summary>
        /// Only one of listrep and grid is created by a given AddListReport path; the print and
        /// export code tests which one is non-null.
        /// </summary>
        private cJTListGrid listrep;//Eventuell liste tilhørende formen
        private DevExpress.XtraGrid.GridControl grid;//Eventuell liste tilhørende formen

        /// <summary>
        /// Report name after any remapping; SaveGridLayout builds its bruker_xml lookup keys from
        /// it.
        /// </summary>
        private string s_repname;
        protected string s_windowmode;
        public string JTWindowMode
        {
            get { return s_windowmode; }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. "a'b" becomes
        /// "a''b"; null stays null, and null concatenates into the query as an empty string.
        /// </summary>
        private static string SqlQuote(string s_value)
        {
            return s_value == null ? null : s_value.Replace("'", "''");
        }

        //Public event from cJTListGrid
        public void JTWindowUpdated(string s_event, cUserQuery qry, cNodeType jtnode)
        {
            // With no subscribers the call does nothing.
            if (jtwindowupdated != null)
            {
                jtwindowupdated(this, new cJTSearchEventArgs(s_event, jtnode, qry));
            }
        }

        //Public if you implement a Return from the OK button on the treeview
        public void JTDialogEvent(string s_event)
        {
            // Any other event string is ignored.
            if (s_event == "Return")
            {
                if (jtdialogenter != null)
                {
                    jtdialogenter(this, new cJTEventArgs("Return"));
                }
            }
        }

        //______________________________________________________________________________
        //Public since MDIRibbonform has to call form on activate
        public void UpdateRibbonToolbar(object sender, EventArgs e)
        {
                // Throws if called before InitializeRibbonForm, since jtribbon is created there.
                jtribbon.UpdateToolbar(sender, e);
        }
        //______________________________________________________________________________
        public void AddListReport(cDBConn activeconn, DataSet ds_data, string in_s_repname, string s_repheader, Hashtable col_names)
        {
            // The name must not be null, because the StartsWith call in the next test would throw.
            // Those five names, and any name starting with LRAP that contains "{_}", get a plain
            // grid; every other name gets a cJTListGrid.
            s_repname = in_s_repname;
            if (s_repname == "LRAP_TEKN" || s_repname == "LRAP_DEF" || s_repname == "LRAP_HIST_TILST" || s_repname == "LRAP_EQUIP_SPARE" || s_repname == "LRAP_EQIUP_WOS" || (s_repname.StartsWith("LRAP") && s_repname.Contains("{_}")))
            {
                grid = new DevExpress.XtraGrid.GridControl();
                GridView gridview = new GridView();
                // With no data set or no table in it, an empty grid is created but never added to
                // the form.
                if (ds_data != null && ds_data.Tables.Count > 0)
                {
                    // Only data columns that have a key in col_names become grid columns,
                    // captioned with the mapped value; all other data columns stay hidden.
                    foreach (DataColumn datacol in ds_data.Tables[0].Columns)
                    {
                        if (col_names.ContainsKey(datacol.ColumnName))
                        {
                            GridColumn colDescription = new GridColumn();
                            colDescription.FieldName = datacol.ColumnName;
                            colDescription.Name = datacol.ColumnName;
                            colDescription.Caption = col_names[datacol.ColumnName].ToString();
                            gridview.Columns.Add(colDescription);
                        }
                    }
                    gridview.OptionsView.ColumnAutoWidth = false;
                    gridview.OptionsView.ShowFooter = true;
                    gridview.OptionsMenu.ShowGroupSummaryEditorItem = true;
                    grid.MainView = gridview;
                    grid.DataSource = ds_data.Tables[0];
                    grid.Dock = DockStyle.Fill;
                    this.Controls.Add(grid);
                    foreach (GridColumn coltmp in gridview.Columns)
                    {
                        coltmp.Visible = true;
                    }
                    // The user's own saved layout is tried first; 0 means no row, and the 'ISY'
                    // row is the fallback. Layout restore only happens when the
                    // SaveReportGridViewLayoutAuto parameter is on.
                    int BrukerXMLID;
                    if (JTLib.cStartData.GetJTParameterBool("SaveReportGridViewLayoutAuto"))
                    {
                        BrukerXMLID = 0;
                        BrukerXMLID = JTLib.HelpClasses.GetDBInt("select document from bruker_xml where layouttype = 'GRIDVIEW_" + SqlQuote(s_repname) + "' and brukerid = '" + SqlQuote(cStartData.JTUser) + "'");
                        if (BrukerXMLID == 0) //Then try to use standard settings
                            BrukerXMLID = JTLib.HelpClasses.GetDBInt("select document from bruker_xml where layouttype = 'GRIDVIEW_" + SqlQuote(s_repname) + "' and brukerid = 'ISY'");

                    //If not available then
                    if (BrukerXMLID != 0)
                    {
                        MemoryStream date_str = new MemoryStream();
                        cDBDoc.GetTextFromDB(activeconn, ref date_str, BrukerXMLID, "BRUKER_XML");
                        if (date_str.Length > 0)
                        {
                            // Rewinding makes RestoreLayoutFromStream read from the start,
                            // wherever the fill left the stream position.
                            date_str.Position = 0;
                            gridview.RestoreLayoutFromStream(date_str);
                        }
                    }
                   }
                }
            }
            else
            {
                // LRAP_APLAN is shown with the LRAP_AUSED list definition, and the remapped name
                // is also kept in s_repname.
                if (s_repname == "LRAP_APLAN") s_repname = "LRAP_AUSED";
                listrep = new cJTListGrid(activeconn);
                listrep.Dock = DockStyle.Fill;
                this.Controls.Add(listrep);
                // With no data set, the list is still added and titled but left empty.
                if (ds_data != null)
                {
                    listrep.PopulateList(s_repname.ToUpper(), ds_data);
                }
                listrep.Text = s_repheader;
                if (listrep.MainView != null)
                {
                    ((GridView)listrep.MainView).OptionsView.EnableAppearanceOddRow = false;
                    // The foldericon column is dropped from the report view.
                    if (((GridView)listrep.MainView).Columns["foldericon"] != null)
                        ((GridView)listrep.MainView).Columns.Remove(((GridView)listrep.MainView).Columns["foldericon"]);
                }
            }
        }

        /// <summary>
        /// Builds a cJTListGrid from a node's SQL instead of a ready data set; this overload never
        /// sets s_repname or grid, so SaveGridLayout does nothing afterwards.
        /// </summary>
        public void AddListReport(cDBConn activeconn, ArrayList a_wherepanquery, ArrayList a_sortincludepanquery, cNodeType tempnode)
        {
            listrep = new cJTListGrid(activeconn);
            listrep.Dock = DockStyle.Fill;
            this.Controls.Add(listrep);
            cReportParams repparams = new cReportParams(a_wherepanquery, a_sortincludepanquery);
            // The panel parameters are substituted into the node's SQL, and the result is written
            // back into the caller's node object.
            tempnode.SQLText = repparams.SetParams(tempnode.SQLText);
            listrep.UpdateFromNode(tempnode);
            listrep.Text = tempnode.NodeName;
            if (listrep.MainView != null)
            {
                ((GridView)listrep.MainView).OptionsView.EnableAppearanceOddRow = false;

                //If the user has checked for not showing some columns, remove these from the view
                if ((repparams.ShowColumns.Count) > 0)
                {
                    // Only columns marked not to show, and actually present in the view, are
                    // removed; names not found are skipped.
                    for (int i = 0; i < repparams.ShowColumns.Count; i++)
                    {
                        cReportParams.ColShow tempcol = (cReportParams.ColShow)repparams.ShowColumns[i];
                        if ((((GridView)listrep.MainView).Columns[tempcol.ColumnName] != null) && !tempcol.Show)
                        {
                            ((GridView)listrep.MainView).Columns.Remove(((GridView)listrep.MainView).Columns[tempcol.ColumnName]);
                        }
                    }
                }

                if (((GridView)listrep.MainView).Columns["foldericon"] != null)
                    ((GridView)listrep.MainView).Columns.Remove(((GridView)listrep.MainView).Columns["foldericon"]);
            }
        }

        public cJTRibbonFormWindow()
        {

        }


        //Here the RibbonControl and Window is Initialized

        public void InitializeRibbonForm(string s_formtype)
        {

            //During the InitializeComponent method, you call the items and event handlers from the Ribbon Form code
            //If you instantiate your ribbon, bars and bar items in the Form's InitializeComponent() method, then
            //that method may throw exceptions during the Form instantiation:
            //System.ArgumentNullException: System.ArgumentNullException: Value cannot be null.
            //Parameter name: parent
            //System.ArgumentException: ErrorElementNotPartOfCollection

            //To help avoid these problems, add this code to your Ribbon Form constructor, before the call to the
            //InitializeComponent() method:
            SuspendLayout();

            this.Icon = cJTIconLists.getFormIcon();
            this.Text = JTLib.cStartData.JTFormTitle;
            //Size of the form
            this.Size = new System.Drawing.Size(cJTWinLayout.DetailWidth * 2, cJTWinLayout.DetailHeight);
            defaultlookandfeel = new DefaultLookAndFeel();
            this.Name = "JTRibbonFormWindow";//Must be before ribbontextboxstart
            this.Text = JTLib.cStartData.JTFormTitle;
            jtribbon = new cJTRibbonControl(s_formtype);
            jtribbon.Name = "jtribbon";
            // Every ribbon menu click is routed to jtribbon_jt_tabmenuclick.
            jtribbon.jt_tabmenuclick += new EventHandler(jtribbon_jt_tabmenuclick);
            jtribbon.ApplicationIcon = (Bitmap)((cLanviZo.GetJTImage("AppIcon1")));
            jtribbon.Dock = DockStyle.Top;
            jtribbon.Height = 100;
            jtribbon.ToolbarLocation = RibbonQuickAccessToolbarLocation.Hidden;

            // Save indicator in the status bar; hidden at first and switched through
            // SaveIconVisibility.
            jtdetailviewsaved = new BarStaticItem();
            jtdetailviewsaved.Alignment = BarItemLinkAlignment.Right;
            jtdetailviewsaved.Hint = cJTApplicationText.GetJTText("DATAPROPSAVED");
            jtdetailviewsaved.Glyph = (Image)cLanviZo.GetJTImage("SaveSmall");
            jtdetailviewsaved.Tag = "confirmSave";
            jtdetailviewsaved.Name = "confirmSave";
            jtdetailviewsaved.Visibility = BarItemVisibility.Never;

            // Left-aligned status text that UpdateStatusBar sets.
            jtlistitemcount = new BarStaticItem();
            jtlistitemcount.Alignment = BarItemLinkAlignment.Left;
            jtlistitemcount.Hint = cJTApplicationText.GetJTText("COUNTLIST");
            jtlistitemcount.TextAlignment = StringAlignment.Near;
            jtlistitemcount.Tag = "itemCount";

            jtstatusbar = new cJTRibbonStatusBar();
            jtstatusbar.Name = "jtstatusbar";
            jtstatusbar.Dock = System.Windows.Forms.DockStyle.Bottom;
            // Links the status bar to this ribbon; both are only placed on the form by AddRibbon.
            jtstatusbar.Ribbon = jtribbon;

            jtstatusbar.ItemLinks.Add(jtlistitemcount, true);
            jtstatusbar.ItemLinks.Add(jtdetailviewsaved, true);

            // A null or empty JTSkinColors falls back to DefaultSkinName. Office2003 selects the
            // Office2003 style, XP is the only case that enables the Windows XP theme, and any
            // other value is used as a skin name.
            if (cJTWinLayout.JTSkinColors != null && cJTWinLayout.JTSkinColors.Length > 0)
            {
                if (cJTWinLayout.JTSkinColors == "Office2003")
                {
                    defaultlookandfeel.LookAndFeel.SkinName = cJTWinLayout.JTSkinColors;
                    defaultlookandfeel.LookAndFeel.UseDefaultLookAndFeel = false;
                    defaultlookandfeel.LookAndFeel.UseWindowsXPTheme = false;
                    defaultlookandfeel.LookAndFeel.Style = LookAndFeelStyle.Office2003;
                }
                else if (cJTWinLayout.JTSkinColors == "XP")
                {
                    defaultlookandfeel.LookAndFeel.SkinName = cJTWinLayout.JTSkinColors;
                    defaultlookandfeel.LookAndFeel.UseDefaultLookAndFeel = false;
                    defaultlookandfeel.LookAndFeel.UseWindowsXPTheme = true;
                    defaultlookandfeel.LookAndFeel.Style = LookAndFeelStyle.Skin;
                }
                else
                {
                    defaultlookandfeel.LookAndFeel.SkinName = cJTWinLayout.JTSkinColors;
                    defaultlookandfeel.LookAndFeel.UseDefaultLookAndFeel = false;
                    defaultlookandfeel.LookAndFeel.UseWindowsXPTheme = false;
                    defaultlookandfeel.LookAndFeel.Style = LookAndFeelStyle.Skin;
                }
            }
            else
            {
                defaultlookandfeel.LookAndFeel.SkinName = JTLib.cStartData.DefaultSkinName;
                defaultlookandfeel.LookAndFeel.UseDefaultLookAndFeel = false;
                defaultlookandfeel.LookAndFeel.UseWindowsXPTheme = false;
                defaultlookandfeel.LookAndFeel.Style = LookAndFeelStyle.Skin;
            }


            // Passing false resumes layout logic without forcing an immediate layout pass.
            ResumeLayout(false);
        }

        //Start of neccessary Ribbon layout
        public void AddRibbon()
        {
            // Uses the status bar and ribbon built by InitializeRibbonForm; before that both are
            // null.
            this.Controls.Add(jtstatusbar);
            this.Controls.Add(jtribbon);
            this.Ribbon = jtribbon;
            this.StatusBar = jtstatusbar;
        }

        protected void UpdateStatusBar(string s_text)
        {
            jtlistitemcount.Caption = s_text; 
        }
        //______________________________________________________________________________
        //Eventhandling of a click from the toolbar

        private void jtribbon_jt_tabmenuclick(object sender, System.EventArgs e)
        {
            // The cast assumes the ribbon always raises this event with a cJTEventArgs; any other
            // argument type throws.
            cJTEventArgs jteventargs = (cJTEventArgs)e;
            if (jteventargs.EventType == "OK")
            {
                if (jtdialogenter != null)
                {
                    jtdialogenter(this, new cJTEventArgs("Return"));
                }
            }
            else if (jteventargs.EventType == "ShowRevisions")
            {
                if (jtdialogenter != null)
                {
                    jtdialogenter(this, new cJTEventArgs("Return_Revisions"));
                }
            }
            else if (jteventargs.EventType == "Cancel")
            {
                // Sets the result without calling Close; for a modal dialog, setting DialogResult
                // is what ends it.
                this.DialogResult = DialogResult.Cancel;
            }
            else if (jteventargs.EventType == "Close")
            {
                this.Close();
            }
            else if (jteventargs.EventType == "Print")
            {
                // Only the cJTListGrid variant can be printed; with a plain grid, Print does
                // nothing.
                if (listrep != null)
                {
                    PrintingSystem ps = new PrintingSystem();
                    // The list's header text is passed to the printable link, and the report opens
                    // in a preview window.
                    cJTPrintableComponentLink link = new cJTPrintableComponentLink(ps, listrep.Text);
                    link.Component = listrep;
                    link.CreateDocument();
                    ps.PreviewFormEx.Show();
                }
            }
            else if (jteventargs.EventType == "ExportToExcel")
            {
                if (listrep != null)
                {
                    // The list grid runs its own export; the dialog below is used only for the
                    // plain grid.
                    listrep.PrintGridToExcel();
                }
                else if (grid != null)
                {
                    string s_filename = "";
                    using (SaveFileDialog saveFileDialog1 = new SaveFileDialog())
                    {
                        saveFileDialog1.Title = "Eksporter rapport til fil";
                        // An existing file is overwritten without asking.
                        saveFileDialog1.OverwritePrompt = false;
                        saveFileDialog1.AddExtension = true;
                        // If ExcelExtension is neither XLS nor XLSX, the dialog has no filter, and
                        // after a file is chosen neither export branch below runs.
                        if (JTLib.cStartData.ExcelExtension == "XLS")
                        {
                            saveFileDialog1.DefaultExt = "xls";
                            saveFileDialog1.Filter = "Microsoft Excel Files (*.xls)|*.xls";
                        }
                        else if (JTLib.cStartData.ExcelExtension == "XLSX")
                        {
                            saveFileDialog1.DefaultExt = "xlsx";
                            saveFileDialog1.Filter = "Microsoft Excel Files (*.xlsx)|*.xlsx";
                        }

                        if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                        {
                            s_filename = saveFileDialog1.FileName;
                        }
                    }
                    // An empty name means the dialog was cancelled, so nothing is exported.
                    if (s_filename.Length == 0)
                        return;
                    if (grid.MainView != null)
                    {
                        ((GridView)grid.MainView).OptionsPrint.AutoWidth = false;
                        ((GridView)grid.MainView).OptionsPrint.PrintFilterInfo = true;
                    }
                    if (JTLib.cStartData.ExcelExtension == "XLS")
                    {
                        grid.ExportToXls(s_filename);
                    }
                    else if (JTLib.cStartData.ExcelExtension == "XLSX")
                    {
                        grid.ExportToXlsx(s_filename);
                    }
                }
            }

            else
            {
                // Forwarded with the ribbon as sender and the original arguments unchanged.
                if (jtribbonclicked != null)
                {
                    jtribbonclicked(sender, e);
                }
                else
                {
                    cJTEvent jtevent = new cJTEvent();
                    jtevent.PerformEvent(jteventargs.EventType);
                }

            }
        }
        //______________________________________________________________________________
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void SaveGridLayout()
        {
            if (grid != null)
            {
                GridView gridview = (GridView)grid.MainView;
                if (gridview != null)
                {
                    MemoryStream date_str = new MemoryStream();
                    int BrukerXMLID = 0;
                    // The full layout is written, and only a non-empty stream goes on to the
                    // database.
                    gridview.SaveLayoutToStream(date_str, OptionsLayoutBase.FullLayout);
                    if (date_str.Length > 0)
                    {
                        // Looks up the user's layout row and the shared 'ISY' row; 0 means no row
                        // exists.
                        BrukerXMLID = JTLib.HelpClasses.GetDBInt("select document from bruker_xml where layouttype = 'GRIDVIEW_" + SqlQuote(s_repname) + "' and brukerid = '" + SqlQuote(cStartData.JTUser) + "'");
                        int isystandard = JTLib.HelpClasses.GetDBInt("select document from bruker_xml where layouttype = 'GRIDVIEW_" + SqlQuote(s_repname) + "' and brukerid = 'ISY'");
                        // A new document is inserted and then tagged. If no ISY standard exists
                        // yet, the first saved layout becomes the standard. Example: the first
                        // save of report X with no ISY row is stored as ISY. The same user's next
                        // save again finds no row of their own, so a second document is inserted
                        // and tagged with their name, and later saves update that row.
                        if (BrukerXMLID == 0)
                        {
                            // Uses the global active connection, not the connection passed to
                            // AddListReport.
                            cDBDoc.InsertUserXML(JTDBConn.cActiveConn.ActiveConn, ref BrukerXMLID, date_str, "xml", null);
                           if (BrukerXMLID != 0)
                           {
                                // Without this update the inserted row would carry no layout key
                                // and would never be found by the lookups above.
                                JTLib.HelpClasses.RunUpdateCommand("update bruker_xml set layouttype = 'GRIDVIEW_" + SqlQuote(s_repname) + "', brukerid = '" + (isystandard > 0 ? SqlQuote(cStartData.JTUser) : "ISY" ) + "' where document = " + BrukerXMLID.ToString());
                           }
                        }
                        else //Oppdate
                        {
                            cDBDoc.UpdateBlobText(JTDBConn.cActiveConn.ActiveConn, ref date_str, BrukerXMLID, "BRUKER_XML", null, null);
                        }
                    }
                }
            }
        }
        //______________________________________________________________________________

        protected override void Dispose(bool disposing)
        {
            // Adds no cleanup of its own; the child controls are released through the base form's
            // disposal.
            base.Dispose(disposing);
        }



    }//End of cJTRibbonFormWindow class

}//end of namespace
