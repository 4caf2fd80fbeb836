/*
 * A grid view that hands cell changes, unbound data and editor validation to a cJTGridSupport
 * helper, and also lets a user save, load and reset column layouts kept as XML documents in the
 * bruker_xml table. Layouts are keyed by "GRIDVIEW_" plus a list type. The menu handlers take that
 * type from the parent cJTGridControl's ShowedListtype when it is set, and otherwise from the
 * helper's grid type. Each saved layout row also carries a grpsum string of "{Type;Field}"
 * entries, which AddSavedSummaries turns back into group summaries after a layout is restored. The
 * savelayout flag makes SaveGridViewLayoutAuto skip the next automatic save after a reset. In EDIT
 * mode, each shown editor gets a shared cut, copy, paste and select-all menu.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Column;
using DevExpress.XtraEditors;
using CommonLibraries.DatabaseManager;
using FDVDBLobs;

namespace QuadaNix
{
    public class cJTGridView : GridView,IDisposable
    {
        /// <summary>
        /// Cleared by the reset-to-default command so the next SaveGridViewLayoutAuto call writes
        /// nothing and does not recreate the layout just deleted; that call sets it back to true.
        /// </summary>
        private bool savelayout = true;
        private cJTGridSupport supp_grid;
        private DatabaseHandler activeconn;
        /// <summary>
        /// Built on the first shown editor and reused for every later one.
        /// </summary>
        private ContextMenu cm;

        public event EventHandler jtgridcellvalidating;

        public cJTGridView(DatabaseHandler conn, DevExpress.XtraGrid.GridControl parent, string sGridtype, string sGridcategory, string sGridobjectid, bool b_fv, string s_gridmode)
            : base(parent)
        {
            supp_grid = new cJTGridSupport(this, null, null, conn, parent, sGridtype, sGridcategory, sGridobjectid, b_fv);
            activeconn = conn;
            this.OptionsDetail.EnableMasterViewMode = false;
            this.GroupPanelText = FDVLib.cJTApplicationText.GetUserMessage("COLGROUP");
            this.OptionsView.ColumnAutoWidth = false;
            this.OptionsView.ShowFooter = true;
            this.OptionsMenu.ShowGroupSummaryEditorItem = true;
            this.OptionsMenu.ShowConditionalFormattingItem = true;

            // With s_gridmode "VIEW", the validation, unbound column data and helper event relay
            // are left out. "EDIT" also adds the editor context menu. Any other value gets the
            // validation hooks but no context menu.
            if (s_gridmode != "VIEW")
            {
                supp_grid.jtgridcellvalidating += new EventHandler(supp_grid_jtgridcellvalidating);
                this.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(dgr_det_CustomUnboundColumnData);
                this.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(dgr_det_ValidatingEditor);
                this.InvalidValueException += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(dgr_det_InvalidValueException);
            }

            this.ShowGridMenu += new GridMenuEventHandler(cJTGridView_ShowGridMenu);
            // Cell changes reach the helper in every mode, including VIEW.
            this.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(cJTGridView_CellValueChanged);

            if (s_gridmode == "EDIT")
            {
                this.ShownEditor += new EventHandler(cJTGridView_ShownEditor);
            }
        }

        /// <summary>
        /// The value lives in the helper, so the view and the helper's own handling read the same
        /// flag.
        /// </summary>
        public bool UpdatedFromTree
        {
            get
            {
                return supp_grid.UpdatedFromTree;
            }
            set
            {
                supp_grid.UpdatedFromTree = value;
            }
        }

         /// <summary>
         /// Exposes the helper's b_fetchunbound field so callers can set it through the view.
         /// </summary>
         public bool FetchUnbound
        {
            get
            {
                return supp_grid.b_fetchunbound;
            }
            set
            {
                supp_grid.b_fetchunbound = value;
            }
        }

        /// <summary>
        /// Turns a value into text for a quoted SQL literal by doubling each single quote, e.g.
        /// O'Neil becomes O''Neil; null becomes an empty string.
        /// </summary>
        private static string SqlText(object value)
        {
            string s = value == null ? "" : value.ToString();
            return s.Replace("'", "''");
        }

        private void cJTGridView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            supp_grid.cJTView_CellValueChanged(sender, e);
        }

        private void InitializeCustomContextMenu()
        {
            this.cm = new ContextMenu();
            this.cm.MenuItems.Add(new MenuItem(FDVLib.cJTApplicationText.GetUserMessage("MCut"), new EventHandler(OnCut)));
            this.cm.MenuItems.Add(new MenuItem(FDVLib.cJTApplicationText.GetUserMessage("MCopy"), new EventHandler(OnCopy)));
            this.cm.MenuItems.Add(new MenuItem(FDVLib.cJTApplicationText.GetUserMessage("MPaste"), new EventHandler(OnPaste)));
            this.cm.MenuItems.Add("-");
            this.cm.MenuItems.Add(new MenuItem(FDVLib.cJTApplicationText.GetUserMessage("MSelectAll"), new EventHandler(OnSelectAll)));
        }

        private void cJTGridView_ShownEditor(object sender, EventArgs e)
        {
            // Only the first shown editor builds the menu; every editor shown afterwards gets the
            // same instance, replacing that editor's own context menu.
            if (this.cm == null)
            {
                this.InitializeCustomContextMenu();
            }

            if (this.cm != null)
            {
                ((Control)this.ActiveEditor).ContextMenu = this.cm;
            }
        }

        private void OnCut(object sender, EventArgs e)
        {
            // Acts only when the active editor is a TextEdit or derives from it; other editors, or
            // no open editor, are ignored. The copy, paste and select-all handlers below follow
            // the same rule.
            DevExpress.XtraEditors.TextEdit te = this.ActiveEditor as DevExpress.XtraEditors.TextEdit;
            if (te != null)
                te.Cut();
        }

        private void OnCopy(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.TextEdit te = this.ActiveEditor as DevExpress.XtraEditors.TextEdit;
            if (te != null)
                te.Copy();
        }

        private void OnPaste(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.TextEdit te = this.ActiveEditor as DevExpress.XtraEditors.TextEdit;
            if (te != null)
                te.Paste();
        }

        private void OnSelectAll(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.TextEdit te = this.ActiveEditor as DevExpress.XtraEditors.TextEdit;
            if (te != null)
                te.SelectAll();
        }

        private void cJTGridView_ShowGridMenu(object sender, GridMenuEventArgs e)
        {
            // Only the column header and group panel menus get the extra items, and the grpfooter
            // field is replaced by a new item each time one of them opens. The casts expect e.Menu
            // to be a submenu and the parent to be a cJTGridControl.
            if (e.MenuType == GridMenuType.Column || e.MenuType == GridMenuType.Group)
            {
                this.grpfooter = new DevExpress.Utils.Menu.DXMenuItem();
                this.grpfooter.BeginGroup = true;
                this.grpfooter.Caption = FDVLib.cJTApplicationText.GetUserMessage("SHOWGROUPFOOTER");
                this.grpfooter.Click += new System.EventHandler(this.grpfooter_Click);
                this.grpfooter.Image = WelriLix.cFDVImageRes.GetJTImage("AppIcon1");
                ((DevExpress.Utils.Menu.DXSubMenuItem)e.Menu).Items.Add(this.grpfooter);

                DevExpress.Utils.Menu.DXMenuItem menuitem1 = new DevExpress.Utils.Menu.DXMenuItem();
                menuitem1.BeginGroup = true;
                menuitem1.Caption = FDVLib.cJTApplicationText.GetUserMessage("MSaveListLayout2"); ;
                menuitem1.Click += new System.EventHandler(this.savemenu_Click);
                menuitem1.Image = WelriLix.cFDVImageRes.GetJTImage("AppIcon1");
                ((DevExpress.Utils.Menu.DXSubMenuItem)e.Menu).Items.Add(menuitem1);

                DevExpress.Utils.Menu.DXMenuItem menuitem2 = new DevExpress.Utils.Menu.DXMenuItem();
                menuitem2.Caption = FDVLib.cJTApplicationText.GetUserMessage("MGetListLayout2"); ;
                menuitem2.Click += new System.EventHandler(this.getmenu_Click);
                menuitem2.Image = WelriLix.cFDVImageRes.GetJTImage("AppIcon1");
                ((DevExpress.Utils.Menu.DXSubMenuItem)e.Menu).Items.Add(menuitem2);

                DevExpress.Utils.Menu.DXMenuItem menuitem3 = new DevExpress.Utils.Menu.DXMenuItem();
                menuitem3.Caption = FDVLib.cJTApplicationText.GetUserMessage("MGetDefaultListLayout2"); ;
                menuitem3.Click += new System.EventHandler(this.defaultmenu_Click);
                menuitem3.Image = WelriLix.cFDVImageRes.GetJTImage("AppIcon1");
                ((DevExpress.Utils.Menu.DXSubMenuItem)e.Menu).Items.Add(menuitem3);

                // The save-query item appears only when the parent control holds search
                // parameters.
                if (((cJTGridControl)this.GridControl).SearchParams != null)
                {
                    DevExpress.Utils.Menu.DXMenuItem menuitem4 = new DevExpress.Utils.Menu.DXMenuItem();
                    menuitem4.BeginGroup = true;
                    menuitem4.Caption = FDVLib.cJTApplicationText.GetUserMessage("SAVEQRY"); ;
                    menuitem4.Click += new System.EventHandler(this.saveqrymenu_Click);
                    menuitem4.Image = WelriLix.cFDVImageRes.GetJTImage("AppIcon1");
                    ((DevExpress.Utils.Menu.DXSubMenuItem)e.Menu).Items.Add(menuitem4);
                }

            }
        }
        private void grpfooter_Click(object sender, EventArgs e)
        {
            // Any mode other than VisibleAlways, including Hidden, switches to VisibleAlways;
            // VisibleAlways switches to VisibleIfExpanded.
            if (this.GroupFooterShowMode != DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways)
            {
                this.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;
            }
            else
            {
                this.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleIfExpanded;
            }
        }

        private void defaultmenu_Click(object sender, EventArgs e)
        {
            // Starts from the helper's grid type and prefers the control's ShowedListtype. An
            // exception from the cast or the property is swallowed, leaving the first value. A
            // null or empty result falls back to the helper's type again.
            string s_gridtypeUsed = supp_grid.s_gridtype;

            try
            {
                s_gridtypeUsed = ((cJTGridControl)this.GridControl).ShowedListtype;
            }
            catch
            {
            }

            if (s_gridtypeUsed == null || s_gridtypeUsed.Length == 0)
            {
                s_gridtypeUsed = supp_grid.s_gridtype;
            }

            // Deletes the current user's layouts for this list type, except those whose document
            // is referenced by a brukersporringer row, so layouts kept with saved queries survive
            // the reset.
            FDVLib.HelpClasses.RunDeleteCommand("delete from bruker_xml where layouttype = 'GRIDVIEW_" + SqlText(s_gridtypeUsed) + "' and brukerid = '" + SqlText(FDVLib.cStartData.JTUser) + "' and not exists (select 1 from brukersporringer where xml_id = bruker_xml.document)");
            FDVUserMessage.cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("SHOWLISTREFRESH"));
            // Stops the next automatic save from writing the current layout back, which would undo
            // the delete.
            savelayout = false;
        }

        private void saveqrymenu_Click(object sender, EventArgs e)
        {
            SaveGridViewLayout(true);
        }
        private void getmenu_Click(object sender, EventArgs e)
        {
            // Resolves the list type the same way as the reset command.
            string s_gridtypeUsed = supp_grid.s_gridtype;

            try
            {
                s_gridtypeUsed = ((cJTGridControl)this.GridControl).ShowedListtype;
            }
            catch
            {
            }

            if (s_gridtypeUsed == null || s_gridtypeUsed.Length == 0)
            {
                s_gridtypeUsed = supp_grid.s_gridtype;
            }

            using (cJTChooseGridViewLayout dlgChoose = new cJTChooseGridViewLayout(this.activeconn, s_gridtypeUsed))
            {
                // A ChosenId of 0 counts as nothing chosen.
                if (dlgChoose.ShowDialog() == DialogResult.OK &&
                    dlgChoose.ChosenId != 0)
                {
                    System.IO.MemoryStream ms1 = new System.IO.MemoryStream();
                    FDVLib.cDBDoc.GetTextFromDB(this.activeconn, ref ms1, dlgChoose.ChosenId, "BRUKER_XML");

                    if (ms1.Length > 0)
                    {
                        // Rewinds so the restore reads from the first byte, whatever position the
                        // load left.
                        ms1.Position = 0;
                        this.RestoreLayoutFromStream(ms1);
                        // Group summaries are stored in the row's grpsum column, so they are added
                        // separately after the layout restore.
                        AddSavedSummaries(this, dlgChoose.ChosenId);
                    }
                }
            }
        }
        private void savemenu_Click(object sender, EventArgs e)
        {
            SaveGridViewLayout(false);
        }

        public void SaveGridViewLayoutAuto(string in_s_listtype)
        {
            // When savelayout is false the whole save is skipped; the last statement re-arms the
            // flag for the next call either way.
            if (this.savelayout)
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                int docid = 0;
                this.SaveLayoutToStream(ms, DevExpress.Utils.OptionsLayoutBase.FullLayout);
                string grpsum = "";

                // Each group summary adds one {Type;Field} entry; e.g. a Sum on Amount and a Count
                // with no field give "{Sum;Amount}{Count;}".
                if (this.GroupSummary.Count > 0)
                {
                    foreach (GridSummaryItem item in this.GroupSummary)
                    {
                        grpsum = grpsum + "{" + item.SummaryType.ToString() + ";" + item.FieldName + "}";
                    }
                }

                if (ms.Length > 0)
                {
                    // Finds the user's automatic layout for this list type, skipping documents
                    // tied to a saved query; a result of 0 is taken as no such row.
                    docid = FDVLib.HelpClasses.GetDBInt("select document from bruker_xml where layouttype = 'GRIDVIEW_" + SqlText(in_s_listtype) + "' and brukerid = '" + SqlText(FDVLib.cStartData.JTUser) + "' and not exists (select 1 from brukersporringer where xml_id = bruker_xml.document)");

                    if (docid == 0)
                    {
                        // The insert only stores the XML, so the follow-up update tags the new row
                        // with list type, summaries and user. That tagging lets the lookup above
                        // find it next time.
                        FDVLib.cDBDoc.InsertUserXML(this.activeconn, ref docid, ms, "xml", "");

                        if (docid != 0)
                        {
                            FDVLib.HelpClasses.RunUpdateCommand("update bruker_xml set layouttype = 'GRIDVIEW_" + SqlText(in_s_listtype) + "', grpsum = '" + SqlText(grpsum) + "', brukerid = '" + SqlText(FDVLib.cStartData.JTUser) + "' where " +
                                "document = " + docid.ToString());
                        }
                    }
                    else
                    {
                        // An existing row keeps its tags; only the stored XML and grpsum are
                        // replaced.
                        FDVLib.cDBDoc.UpdateBlobText(ActiveDatabase.DatabaseHandler, ref ms, docid, "BRUKER_XML", "DOCUMENT", null);

                        FDVLib.HelpClasses.RunUpdateCommand("update bruker_xml set grpsum = '" + SqlText(grpsum) + "' where " +
                            "document = " + docid.ToString());
                    }
                }
            }

            this.savelayout = true;
        }

        /// <summary>
        /// Unlike the automatic save, each confirmed call inserts a new document rather than
        /// replacing one, and records it through a new cUserQuery row.
        /// </summary>
        private void SaveGridViewLayout(bool b_saveqry)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            int docid = 0;
            this.SaveLayoutToStream(ms,DevExpress.Utils.OptionsLayoutBase.FullLayout);

            if (ms.Length > 0)
            {
                string grpsum = "";

                if (this.GroupSummary.Count > 0)
                {
                    foreach (GridSummaryItem item in this.GroupSummary)
                    {
                        grpsum = grpsum + "{" + item.SummaryType.ToString() + ";" + item.FieldName + "}";
                    }
                }
                string s_layout = FDVLib.cJTApplicationText.GetMenuText("NAMEGRIDVIEWLAY");

                // The search-naming prompt is used only for a query save when the control has both
                // search parameters and a search type; the same test later decides whether search
                // fields are stored.
                if(b_saveqry && ((cJTGridControl)this.GridControl).SearchParams != null && ((cJTGridControl)this.GridControl).SearchType != null)
                {
                    s_layout = FDVLib.cJTApplicationText.GetMenuText("NAMEYOURSAVEDSEARCH"); ;
                }

                cJTInputBox dlg = new cJTInputBox(s_layout);
                // The dialog does not accept an empty value.
                dlg.NullValueAllowed = false;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    FDVSQL.cUserQuery tmpqry = new FDVSQL.cUserQuery(this.activeconn);
                    // Row 0 of the query's brukersporringer table is filled in below.
                    tmpqry.NewObject("0", "GRIDVIEW", null);
                    docid = 0;
                    FDVLib.cDBDoc.InsertUserXML(this.activeconn, ref docid, ms, "xml", "");

                    if (docid != 0)
                    {
                        // List type resolved as in the menu handlers.
                        string s_gridtypeUsed = supp_grid.s_gridtype;

                        try
                        {
                            s_gridtypeUsed = ((cJTGridControl)this.GridControl).ShowedListtype;
                        }
                        catch
                        {
                        }

                        if (s_gridtypeUsed == null || s_gridtypeUsed.Length == 0)
                        {
                            s_gridtypeUsed = supp_grid.s_gridtype;
                        }

                        FDVLib.HelpClasses.RunUpdateCommand("update bruker_xml set layouttype = 'GRIDVIEW_" + SqlText(s_gridtypeUsed) + "', grpsum = '" + SqlText(grpsum) + "', brukerid = '" + SqlText(FDVLib.cStartData.JTUser) + "' where " +
                            "document = " + docid.ToString());
                        // Links the query row to the layout document by xml_id; that link is what
                        // the automatic save and the reset use to leave this layout alone.
                        tmpqry.DSObject.Tables["brukersporringer"].Rows[0]["xml_id"] = docid;
                        tmpqry.DSObject.Tables["brukersporringer"].Rows[0]["objvariant"] = s_gridtypeUsed;
                        tmpqry.DSObject.Tables["brukersporringer"].Rows[0]["brukerid"] = FDVLib.cStartData.JTUser;
                    }
                    if (b_saveqry && ((cJTGridControl)this.GridControl).SearchParams != null && ((cJTGridControl)this.GridControl).SearchType != null)
                    {
                        // The search window's fields may be the older version's (WELDEBEX's PanQuery): the same fields, copied.
                        System.Collections.ArrayList fields = new System.Collections.ArrayList();
                        foreach (object pq in ((cJTGridControl)this.GridControl).SearchParams)
                        {
                            object field = new FDVSQL.cObject.PanQuery();
                            JTLib.cFunctions.CopyFields(pq, field);
                            fields.Add(field);
                        }
                        tmpqry.QryList = fields;
                        // For a search save, kategori takes the search type and objvariant is
                        // overwritten with SEARCH, replacing the list type set above.
                        tmpqry.DSObject.Tables["brukersporringer"].Rows[0]["kategori"] = ((cJTGridControl)this.GridControl).SearchType;
                        tmpqry.DSObject.Tables["brukersporringer"].Rows[0]["objvariant"] = "SEARCH";
                    }
                    // The row is saved even when the layout insert gave no document id, and then
                    // it has no xml_id.
                    // WELDEBEX's version of the query names it also in the user's language (as the nodes read it).
                    ((WELDEBEX.cUserQuery)tmpqry).QueryName = dlg.InputValue;
                    tmpqry.Save();
                }
                dlg.Dispose();
                dlg = null;

                // Runs for every query save, whether or not the name dialog was confirmed.
                if (b_saveqry)
                {
                    ((cJTListGrid)this.GridControl).UpdateParents("QuerySaved");
                }
            }
        }

        private void supp_grid_jtgridcellvalidating(object sender, EventArgs e)
        {
            // Passes the helper's sender and arguments on unchanged; does nothing when no handler
            // is attached.
            if (this.jtgridcellvalidating != null)
            {
                jtgridcellvalidating(sender, e);
            }
        }
        private void cJTGridView_DoubleClick(object sender, EventArgs e)
        {
            MouseEventArgs me = e as MouseEventArgs;

            if (me == null)
                return;
            GridHitInfo hit = this.CalcHitInfo(me.Location);

            if (hit.InRow && supp_grid.s_gridtype == "PERSONELL")
            {
                MessageBox.Show(hit.RowHandle.ToString());
            }
        }
        private void cJTGridView_ValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
        {
        }
        private void dgr_det_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            supp_grid.dgr_det_CustomUnboundColumnData(sender, e);
        }
        private void dgr_det_InvalidValueException(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
        {
            // Makes the view display the error for a value that failed validation rather than
            // throw it.
            e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.DisplayError;
        }

        private void dgr_det_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            supp_grid.dgr_det_ValidatingEditor(sender, e);
        }

        /// <summary>
        /// Reads grpsum for the given document and adds each listed group summary the view does not
        /// already have, then shows group footers always. Current summaries are keyed Type;Field,
        /// and a Count with no field is keyed Count;All. Other summaries with no field get no key.
        /// </summary>
        public static void AddSavedSummaries(GridView gw, int id)
        {
            string grpsum = FDVLib.HelpClasses.GetDBText("select grpsum from bruker_xml where document = " + id.ToString()).ToString();

            if (grpsum.Length > 0)
            {
                bool b_done = false;
                List<string> exist = new List<string>();
                foreach (GridSummaryItem si in gw.GroupSummary)
                {
                    if (si.SummaryType == DevExpress.Data.SummaryItemType.Count)
                    {

                        if (si.FieldName == null || si.FieldName.Length == 0)
                        {
                            exist.Add("Count;All");
                            continue;
                        }
                    }

                    if (si.FieldName != null && si.FieldName.Length > 0)
                    {
                        if (si.SummaryType == DevExpress.Data.SummaryItemType.Average)
                        {
                            exist.Add("Average;" + si.FieldName);
                        }
                        else if (si.SummaryType == DevExpress.Data.SummaryItemType.Count)
                        {
                            exist.Add("Count;" + si.FieldName);
                        }
                        else if (si.SummaryType == DevExpress.Data.SummaryItemType.Max)
                        {
                            exist.Add("Max;" + si.FieldName);
                        }
                        else if (si.SummaryType == DevExpress.Data.SummaryItemType.Min)
                        {
                            exist.Add("Min;" + si.FieldName);
                        }
                        else if (si.SummaryType == DevExpress.Data.SummaryItemType.Sum)
                        {
                            exist.Add("Sum;" + si.FieldName);
                        }
                    }
                }

                // Parsing assumes each entry starts with "{" and splits at its first ";". Trace
                // "{Sum;Amount}{Count;}": idx 11 gives Sum on Amount, and 20 > 13 leaves
                // "{Count;}". Then idx 7 gives Count with no field, keyed Count;All. Since 8 > 9
                // fails, the string empties, and IndexOf returning -1 ends the loop.
                while (!b_done)
                {
                    int idx = grpsum.IndexOf("}");

                    if (idx > 0)
                    {
                        string s_val = grpsum.Substring(1, idx - 1);
                        string s_type = s_val.Substring(0, s_val.IndexOf(";"));
                        string s_field = s_val.Substring(s_val.IndexOf(";") + 1);
                        string s_checkit = s_type + ";" + s_field;


                        if (s_type == "Count")
                        {
                            if (s_field == null || s_field.Length == 0)
                            {
                                s_checkit = "Count;All";
                            }
                        }

                        // The key list grows as entries are added, so a key already on the view or
                        // earlier in the string is skipped and no duplicate is added.
                        if (!exist.Contains(s_checkit))
                        {
                            GridGroupSummaryItem gsi = new GridGroupSummaryItem();
                            gsi.FieldName = s_field;
                            exist.Add(s_checkit);

                            // A type other than the five names leaves SummaryType at the new
                            // item's default.
                            if (s_type == "Max")
                            {
                                gsi.SummaryType = DevExpress.Data.SummaryItemType.Max;
                            }
                            else if (s_type == "Min")
                            {
                                gsi.SummaryType = DevExpress.Data.SummaryItemType.Min;
                            }
                            else if (s_type == "Average")
                            {
                                gsi.SummaryType = DevExpress.Data.SummaryItemType.Average;
                            }
                            else if (s_type == "Count")
                            {
                                gsi.SummaryType = DevExpress.Data.SummaryItemType.Count;
                            }
                            else if (s_type == "Sum")
                            {
                                gsi.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                            }
                            // A named field puts the summary under that column's group footer; a
                            // field-less Count gets no footer column.
                            if (s_field.Length > 0)
                            {
                                gsi.ShowInGroupColumnFooter = gw.Columns[s_field];
                            }

                            gw.GroupSummary.Add(gsi);
                        }
                        // The remainder is kept only when at least two characters follow the "}";
                        // otherwise the string is emptied and parsing ends.
                        if (grpsum.Length > (idx + 2))
                        {

                            grpsum = grpsum.Substring(idx + 1);

                        }
                        else
                        {
                            grpsum = "";
                        }


                    }
                    else
                    {
                        b_done = true;
                    }
                }

                // Set whenever the stored string is non-empty, even if every entry was already
                // present.
                gw.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;

            }
        }
        
        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            // In VIEW mode the relay handler was never attached, and removing it then has no
            // effect.
            this.supp_grid.jtgridcellvalidating -= new EventHandler(supp_grid_jtgridcellvalidating);

            this.supp_grid.Dispose();

            base.Dispose(disposing);

        }

        #endregion

    	/// <summary>
    	/// Holds the group footer item from the most recently opened column or group menu.
    	/// </summary>
    	private DevExpress.Utils.Menu.DXMenuItem grpfooter;

    }
}
