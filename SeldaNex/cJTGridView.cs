/*
 * Wraps a DevExpress grid view around the shared cJTGridSupport helper and adds per-user layout
 * storage and an edit-time context menu. The constructor always hooks the column/group menu and
 * cell-change forwarding. Unless the mode is "VIEW", it also routes validation and unbound-column
 * data to the helper and raises the helper's cell-validation event again; in "EDIT" mode it
 * attaches a cut/copy/paste menu to each editor that is shown. Layouts are serialized to a memory
 * stream and stored in the bruker_xml table by list type and user, and menu items save a named
 * layout or search, load a chosen one or delete the stored ones. The savelayout flag links the
 * delete command to SaveGridViewLayoutAuto, which writes the current layout when the host form
 * closes.
 */
using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using DevExpress.Utils;
using DevExpress.Utils.Menu;

using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using JTDBConn;
using JTLib;
using LanviZo;
using JTUserMessage;
using QuadaNix;

namespace SeldaNex
{
    /// <summary>
    /// Class that inherits DevExpress GridView
    /// </summary>
    public class cJTGridView : DevExpress.XtraGrid.Views.Grid.GridView, IDisposable
    {
		/// <summary>
		/// Helper holding the editing logic, the grid type and the UpdatedFromTree and
		/// b_fetchunbound flags; created first in the constructor.
		/// </summary>
		cJTGridSupport supp_grid;
        private cDBConn activeconn;

        /// <summary>
        /// Handler list for jtgridcellvalidating; it is null when nobody is subscribed.
        /// </summary>
        private System.EventHandler aw;
        /// <summary>
        /// Event when cell is validating
        /// </summary>
		public event EventHandler jtgridcellvalidating
		{
			add
			{
				EventHandler eventHandler = this.aw;
                EventHandler eventHandler2;
                // Compare-and-swap loop: the combined list is stored only if the field still holds
                // the list that was read, otherwise the loop retries with the newer one.
                do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler) Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.aw, value2, eventHandler2);

				}
				while (eventHandler != eventHandler2);
			}
			remove
			{
				EventHandler eventHandler = this.aw;
                EventHandler eventHandler2;
                // Removal uses the same retry loop.
                do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler) Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.aw, value2, eventHandler2);

				}
				while (eventHandler != eventHandler2);
			}
		}

        /// <summary>
        /// If updated from tree
        /// </summary>
        public bool UpdatedFromTree
        {
            get
            {
                // The state lives in the helper; this view keeps no copy of it.
                return supp_grid.UpdatedFromTree;
            }
            set
            {
                supp_grid.UpdatedFromTree = value;
            }
        }

        /// <summary>
        /// If unbound fields will be fetched
        /// </summary>
        public bool FetchUnbound
        {
            get
            {
                // Reads and writes the helper's b_fetchunbound flag directly.
                return supp_grid.b_fetchunbound;
            }
            set
            {
                supp_grid.b_fetchunbound = value;
            }
        }

        private static string SqlText(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, e.g.
            // it's becomes it''s; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        private void cJTGridView_CalcRowHeight(object sender, RowHeightEventArgs e)
        {
            if (e.RowHeight == 60)
            {
                DataRow dr;

                /* Picture */
                dr = GetDataRow(e.RowHandle);
                if (dr.Table.Columns.Contains("utstyrbilde_image") && dr["utstyrbilde_image"].ToString().Length == 0)
                {
                    e.RowHeight = -1;
                }
            }
        }

        private void cJTGridView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            supp_grid.cJTView_CellValueChanged(sender, e);
        }

        /// <summary>
        /// One menu, built on first use and attached to every editor shown after that.
        /// </summary>
        private ContextMenu cm = null;
        private void InitializeCustomContextMenu()
        {
            cm = new ContextMenu();            
            
            cm.MenuItems.Add(new System.Windows.Forms.MenuItem(cJTApplicationText.GetUserMessage("MCut"), new EventHandler(OnCut)));
            cm.MenuItems.Add(new System.Windows.Forms.MenuItem(cJTApplicationText.GetUserMessage("MCopy"), new EventHandler(OnCopy)));
            cm.MenuItems.Add(new System.Windows.Forms.MenuItem(cJTApplicationText.GetUserMessage("MPaste"), new EventHandler(OnPaste)));
            // A "-" caption adds a separator line.
            cm.MenuItems.Add("-");
            cm.MenuItems.Add(new System.Windows.Forms.MenuItem(cJTApplicationText.GetUserMessage("MSelectAll"), new EventHandler(OnSelectAll)));
        }
        private void cJTGridView_ShownEditor(object sender, EventArgs e)
        {
            // Built lazily, so a view that never opens an editor creates no menu.
            if (cm == null)
            {
                InitializeCustomContextMenu();
            }
            // Replaces the editor's own context menu; the cast expects ActiveEditor to be a
            // WinForms control.
            if (cm != null)
            {
                ((System.Windows.Forms.Control)ActiveEditor).ContextMenu = cm;
            }
        }
        private void OnCut(object sender, EventArgs e)
        {
            TextEdit te;

            // Each of the four menu actions works only on a text editor; with any other editor
            // type the command has no effect.
            te = ActiveEditor as TextEdit;
            if (te != null)
            {
                te.Cut();
            }
        }
        private void OnCopy(object sender, EventArgs e)
        {
            TextEdit te;

            te = ActiveEditor as TextEdit;
            if (te != null)
            {
                te.Copy();
            }
        }
        private void OnPaste(object sender, EventArgs e)
        {
            TextEdit te;

            te = ActiveEditor as TextEdit;
            if (te != null)
            {
                te.Paste();
            }
        }
        private void OnSelectAll(object sender, EventArgs e)
        {
            TextEdit te;

            te = ActiveEditor as TextEdit;
            if (te != null)
            {
                te.SelectAll();
            }
        }

        /// <summary>
        /// Cleared by the default-layout command so that the next SaveGridViewLayoutAuto call skips
        /// saving; that method sets it back to true.
        /// </summary>
        private bool savelayout = true;
        private void cJTGridView_ShowGridMenu(object sender, GridMenuEventArgs e)
        {
            DXMenuItem gpmi;
            DXMenuItem mi;
            DXMenuItem rlmi;
            DXMenuItem dlmi;

            // Items are added only to column and group-panel menus, and new items are created
            // every time such a menu opens, so grpfooter always refers to the latest one.
            if (e.MenuType == GridMenuType.Group || e.MenuType == GridMenuType.Column)
            {

                grpfooter = new DevExpress.Utils.Menu.DXMenuItem();
                grpfooter.BeginGroup = true;
                grpfooter.Caption = cJTApplicationText.GetUserMessage("SHOWGROUPFOOTER");
                grpfooter.Click += new EventHandler(grpfooter_Click);
                grpfooter.Image = cLanviZo.GetJTImage("AppIcon1");
                ((DXSubMenuItem)e.Menu).Items.Add(grpfooter);

                /* Save Layout */
                gpmi = new DevExpress.Utils.Menu.DXMenuItem();
                gpmi.BeginGroup = true;
                gpmi.Caption = cJTApplicationText.GetUserMessage("MSaveListLayout2");
                gpmi.Click += new EventHandler(savemenu_Click);
                gpmi.Image = cLanviZo.GetJTImage("AppIcon1");
                ((DXSubMenuItem)e.Menu).Items.Add(gpmi);

                /* Restore Layout */
                rlmi = new DevExpress.Utils.Menu.DXMenuItem();
                rlmi.Caption = cJTApplicationText.GetUserMessage("MGetListLayout2");
                rlmi.Click += new EventHandler(getmenu_Click);
                rlmi.Image = cLanviZo.GetJTImage("AppIcon1");
                ((DXSubMenuItem)e.Menu).Items.Add(rlmi);

                /* Default layout */
                dlmi = new DevExpress.Utils.Menu.DXMenuItem();
                dlmi.Caption = cJTApplicationText.GetUserMessage("MGetDefaultListLayout2");
                dlmi.Click += new EventHandler(defaultmenu_Click);
                dlmi.Image = cLanviZo.GetJTImage("AppIcon1");
                ((DXSubMenuItem)e.Menu).Items.Add(dlmi);

                /* Save search */
                if (((cJTGridControl)GridControl).SearchParams != null)
                {
                    // Offered only when the hosting control has search parameters to store; the
                    // cast assumes the view's control is a cJTGridControl.
                    mi = new DevExpress.Utils.Menu.DXMenuItem();
                    mi.BeginGroup = true;
                    mi.Caption = cJTApplicationText.GetUserMessage("SAVEQRY");
                    mi.Click += new EventHandler(saveqrymenu_Click);
                    mi.Image = cLanviZo.GetJTImage("AppIcon1");
                    ((DXSubMenuItem)e.Menu).Items.Add(mi);
                }
            }
        }

        /// <summary>
        /// Menu item that toggles group footers; it is reassigned each time a menu opens.
        /// </summary>
        private DevExpress.Utils.Menu.DXMenuItem grpfooter = null;
        private void grpfooter_Click(object sender, EventArgs e)
        {
            // Toggles between always visible and visible only for expanded groups; any other
            // current mode switches to always visible.
            if (this.GroupFooterShowMode == GroupFooterShowMode.VisibleAlways)
            {
                this.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleIfExpanded;
            }
            else
            {
                this.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;
            }
        }
        
        private void defaultmenu_Click(object sender, EventArgs e)
        {
            string searchType;
            // The list type starts as the helper's grid type. The control's ShowedListtype
            // replaces it when the cast succeeds and gives a non-empty value; an exception in the
            // cast or the getter leaves the default in place.
            searchType = supp_grid.s_gridtype;
            try
            {
                searchType = ((cJTGridControl)this.GridControl).ShowedListtype;
            }
            catch { ;}
            if (searchType == null || searchType.Length == 0)
            {
                searchType = supp_grid.s_gridtype;
            }

            /* Delete bruker_xml-rows */
            HelpClasses.RunDeleteCommand("delete from bruker_xml where layouttype = 'GRIDVIEW_" + SqlText(searchType) + "' and brukerid = '" + SqlText(cStartData.JTUser) + "'");
            // The rows just deleted are those with layouttype 'GRIDVIEW_' plus the list type, e.g.
            // 'GRIDVIEW_M' for type M, and the current user; the view on screen keeps its present
            // layout.
            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SHOWLISTREFRESH"));

            /* Dont save before form close */
            savelayout = false;
        }

        private void saveqrymenu_Click(object sender, EventArgs e)
        {
            /* Local save */
            SaveGridViewLayout(true);
        }

        private void getmenu_Click(object sender, EventArgs e)
        {
            string searchType;
            // Same list-type resolution as the default-layout command.
            searchType = supp_grid.s_gridtype;
            try
            {
                searchType = ((cJTGridControl)this.GridControl).ShowedListtype;
            }
            catch { ;}
            if (searchType == null || searchType.Length == 0)
            {
                searchType = supp_grid.s_gridtype;
            }

            /* Get layout */
            using(cJTChooseGridViewLayout f = new cJTChooseGridViewLayout(activeconn, searchType))
            {
                // Nothing happens on cancel or when no layout was chosen (ChosenId 0).
                if (f.ShowDialog() == DialogResult.OK)
                {
                    if (f.ChosenId != 0)
                    {
                        System.IO.MemoryStream mem = new System.IO.MemoryStream();

                        /* Get layout */
                        cDBDoc.GetTextFromDB(activeconn, ref mem, f.ChosenId, "BRUKER_XML");
                        // An empty stream means no stored text, so the current layout is kept.
                        if (mem.Length > 0)
                        {
                            // Rewind so the restore reads from the first byte, whatever position
                            // the read left.
                            mem.Position = 0;
                            this.RestoreLayoutFromStream(mem);
                        }
                    }
                }
            }
        }

        private void savemenu_Click(object sender, EventArgs e)
        {
            /* Local save */
            SaveGridViewLayout(false);
        }

        /// <summary>
        /// Auto save layout when closing a form containing the GridView
        /// </summary>
        /// <param name="in_s_listtype">Grid list type</param>
        public void SaveGridViewLayoutAuto(string in_s_listtype)
        {
            // Skipped once after the default-layout command; savelayout is set back to true at the
            // end in either case.
            if (savelayout)
            {
                System.IO.MemoryStream mem = new System.IO.MemoryStream();
                int id = 0;

                /* Save layout */
                this.SaveLayoutToStream(mem, OptionsLayoutBase.FullLayout);

                /* Summarydefibasjon string */
                string grpsum = "";
                // Builds one {type;field} pair per group summary, e.g. a Sum on Amount and a Count
                // on Id give "{Sum;Amount}{Count;Id}"; it stays empty when there are none.
                if (GroupSummary.Count > 0)
                {
                    foreach (DevExpress.XtraGrid.GridSummaryItem gsi in GroupSummary)
                    {
                        grpsum = grpsum + "{" + gsi.SummaryType.ToString() + ";" + gsi.FieldName + "}";
                    }
                }

                if (mem.Length > 0)
                {
                    // Looks up the user's stored layout document for this list type; 0 is taken to
                    // mean none exists yet.
                    id = HelpClasses.GetDBInt("select document from bruker_xml where layouttype = 'GRIDVIEW_" + SqlText(in_s_listtype) + "' and brukerid = '" + SqlText(cStartData.JTUser) + "'");

                    if (id == 0)
                    {
                        // New row: insert the blob, which fills id, then tag the row with list
                        // type, summary string and user so the lookup above finds it next time.
                        cDBDoc.InsertUserXML(activeconn, ref id, mem, "xml", "");
                        if (id != 0)
                        {
                            HelpClasses.RunUpdateCommand("update bruker_xml set layouttype = 'GRIDVIEW_" + SqlText(in_s_listtype) + "', grpsum = '" + SqlText(grpsum) + "', brukerid = '" + SqlText(cStartData.JTUser) + "' where document = " + id.ToString());
                        }
                    }
                    else
                    {
                        // Existing row: overwrite the stored layout and summary string in place.
                        cDBDoc.UpdateBlobText(cActiveConn.ActiveConn, ref mem, id, "BRUKER_XML", "DOCUMENT", null);
                        HelpClasses.RunUpdateCommand("update bruker_xml set grpsum = '" + SqlText(grpsum) + "' where document = " + id.ToString());
                    }
                }
            }
            savelayout = true;
        }

        private void SaveGridViewLayout(bool b_saveqry)
        {
            System.IO.MemoryStream mem = new System.IO.MemoryStream();
            int id = 0;

            /* Save layout */
            this.SaveLayoutToStream(mem, OptionsLayoutBase.FullLayout);
            // An empty serialization stores nothing and shows no dialog.
            if (mem.Length > 0)
            {
                /* display dialog to choose description */
                string title = cJTApplicationText.GetMenuText("NAMEGRIDVIEWLAY");
                // The saved-search title is used only when a search save is requested and the
                // control has both parameters and a search type; the same three conditions decide
                // below whether the search itself is stored.
                if (b_saveqry && ((cJTGridControl)this.GridControl).SearchParams != null && ((cJTGridControl)this.GridControl).SearchType != null)
                {
                    title = cJTApplicationText.GetMenuText("NAMEYOURSAVEDSEARCH");
                }
                cJTInputBox f = new cJTInputBox(title);
                /* Don't allow Ok without name */
                f.NullValueAllowed = false;
                // Cancelling leaves the database untouched.
                if (f.ShowDialog() == DialogResult.OK)
                {
                    /* Insert query */
                    WELDEBEX.cUserQuery uq = new WELDEBEX.cUserQuery(activeconn);
                    // Starts a new record; the fields below are written into row 0 of its
                    // brukersporringer table before Save.
                    uq.NewObject("0", "GRIDVIEW");

                    /* Insert layout to db */
                    id = 0;
                    // Stores the layout blob; if id stays 0 the record is still saved, but without
                    // a layout link, list type or user.
                    cDBDoc.InsertUserXML(activeconn, ref id, mem, "xml", "");

                    /* Set query link */
                    if (id != 0)
                    {
                        /* Layout type */
                        string searchType;
                        // Same list-type resolution as the menu commands.
                        searchType = supp_grid.s_gridtype;
                        try
                        {
                            searchType = ((cJTGridControl)this.GridControl).ShowedListtype;
                        }
                        catch { ;}
                        if (searchType == null || searchType.Length == 0)
                        {
                            searchType = supp_grid.s_gridtype;
                        }

                        /* Link to query */
                        uq.DSObject.Tables["brukersporringer"].Rows[0]["xml_id"] = id;
                        uq.DSObject.Tables["brukersporringer"].Rows[0]["objvariant"] = searchType;
                        /* Userid */
                        uq.DSObject.Tables["brukersporringer"].Rows[0]["brukerid"] = cStartData.JTUser;
                    }

                    /* Save search qry */
                    if (b_saveqry && ((cJTGridControl)this.GridControl).SearchParams != null && ((cJTGridControl)this.GridControl).SearchType != null)
                    {
                        // For a saved search, the parameters and category are stored and
                        // objvariant is overwritten with SEARCH, replacing the list type set
                        // above.
                        uq.QryList = ((cJTGridControl)this.GridControl).SearchParams;
                        uq.DSObject.Tables["brukersporringer"].Rows[0]["kategori"] = ((cJTGridControl)this.GridControl).SearchType;
                        uq.DSObject.Tables["brukersporringer"].Rows[0]["objvariant"] = "SEARCH";
                    }

                    /* Setate settings */
                    uq.DSObject.Tables["brukersporringer"].Rows[0]["navn"] = f.InputValue;
                    // Saves the record under the name the user entered.
                    uq.Save();
                }

                // The dialog is released here; after that, a search save notifies the hosting list
                // grid with "QuerySaved" whether or not the dialog was confirmed.
                f.Dispose();
                f = null;

                /* Update parents to show new querys in tree */
                if (b_saveqry)
                {
                    ((cJTListGrid)this.GridControl).UpdateParents("QuerySaved");
                }
            }
        }

        private void supp_grid_jtgridcellvalidating(object sender, EventArgs e)
        {
            // Relays the helper's event with the original sender; skipped when nobody has
            // subscribed.
            if (aw != null)
            {
                aw(sender, e);
            }
        }
        private void cJTGridView_DoubleClick(object sender, EventArgs e)
        {
            System.Windows.Forms.MouseEventArgs me;

            me = e as System.Windows.Forms.MouseEventArgs;
            if(me != null)
            {
                GridHitInfo hi = CalcHitInfo(me.Location);
                if (hi.InRow)
                {
                    if (supp_grid.s_gridtype == "PERSONELL")
                    {
                        MessageBox.Show(hi.RowHandle.ToString());
                    }
                }
            }
        }
        private void cJTGridView_ValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
        {

        }
        private void dgr_det_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            supp_grid.dgr_det_CustomUnboundColumnData(sender, e);
        }
        private void dgr_det_InvalidValueException(object sender, InvalidValueExceptionEventArgs e)
        {
            // Report a rejected value to the user as an error.
            e.ExceptionMode = ExceptionMode.DisplayError;
        }
        private void dgr_det_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            supp_grid.dgr_det_ValidatingEditor(sender, e);
        }
        /// <summary>
        /// Releases resources used by this object
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Unhook before disposing the helper so it keeps no handler pointing back into this
			// view.
			supp_grid.jtgridcellvalidating -= new System.EventHandler(this.supp_grid_jtgridcellvalidating);
			supp_grid.Dispose();

			base.Dispose(disposing);
		}
        /// <summary>
        /// Constructor of cJTGridView
        /// </summary>
        /// <param name="conn">Active connection</param>
        /// <param name="parent">Parent GridControl</param>
        /// <param name="sGridtype">Type of Grid</param>
        /// <param name="sGridcategory">Category of Grid</param>
        /// <param name="sGridobjectid">Belonging Object id</param>
        /// <param name="b_fv">If a fieldview is to be created</param>
        /// <param name="s_gridmode">Gridmode</param>
        public cJTGridView(cDBConn conn, DevExpress.XtraGrid.GridControl parent, string sGridtype, string sGridcategory, string sGridobjectid, bool b_fv, string s_gridmode)
			: base(parent)
		{
			// Unlike the other two views, this view hooks the helper's event only outside VIEW
			// mode, below.
			supp_grid = new cJTGridSupport(this, null, null, conn, parent, sGridtype, sGridcategory, sGridobjectid, b_fv);
            activeconn = conn;

            this.OptionsDetail.EnableMasterViewMode = false;

            this.GroupPanelText = cJTApplicationText.GetUserMessage("COLGROUP");
            this.OptionsView.ColumnAutoWidth = false;

            this.OptionsView.ShowFooter = true;
            this.OptionsMenu.ShowGroupSummaryEditorItem = true;
            this.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleIfExpanded;

            // Any mode other than "VIEW", including null, enables helper validation, unbound data
            // and error display; VIEW grids skip all of these.
            if (s_gridmode != "VIEW")
            {
                supp_grid.jtgridcellvalidating += new System.EventHandler(this.supp_grid_jtgridcellvalidating);

                this.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.dgr_det_CustomUnboundColumnData);
                this.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.dgr_det_ValidatingEditor);
                this.InvalidValueException += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.dgr_det_InvalidValueException);
            }

            this.ShowGridMenu += new GridMenuEventHandler(cJTGridView_ShowGridMenu);
            this.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.cJTGridView_CellValueChanged);

            // Only EDIT mode gets the custom editor context menu; every other mode keeps the
            // editors' default menus.
            if (s_gridmode == "EDIT")
            {
                this.ShownEditor += new EventHandler(cJTGridView_ShownEditor);
            }
        }
    }
}
