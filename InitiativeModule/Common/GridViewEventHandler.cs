/*
 * Adds grid layout commands to the column and group header context menus of a DevExpress GridView
 * and carries them out. The menu handler tags each item with the GridView that raised the event,
 * so the static click handlers can recover the view from the item alone. Layouts are serialized
 * with SaveLayoutToStream, stored as XML in bruker_xml and linked from a brukersporringer row.
 * Both tables are keyed by "GRIDVIEW_" plus the name from GetNameForGridView, so saving, choosing
 * and restoring only find each other while that name stays the same. A layout with parent_category
 * STD is the default; without one, the default command rebuilds the columns from the data source.
 */
using System;
using System.Linq;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using FDVLib;
using QuadaNix;
using DevExpress.Utils.Menu;
using WelriLix;
using System.Windows.Forms;
using DevExpress.Data;
using FDVSQL;
using System.IO;
using DevExpress.XtraEditors;
using CommonLibraries.DatabaseManager;
using InitiativeModule.Localization;
using DevExpress.XtraGrid;

namespace InitiativeModule.Common
{
    public class GridViewEventHandler
    {

        public static void PopupMenuShowing_EventHandler(object sender, PopupMenuShowingEventArgs e)
        {
            // Only group panel and column header menus get the extra items; every other menu type
            // is left unchanged.
            if (e.MenuType == GridMenuType.Group || e.MenuType == GridMenuType.Column)
            {
                DXMenuItem showFooterMenu = new DXMenuItem();
                // BeginGroup draws a separator, setting the footer toggle apart from the grid's
                // built-in menu items.
                showFooterMenu.BeginGroup = true;
                showFooterMenu.Caption = cJTApplicationText.GetUserMessage("SHOWGROUPFOOTER");
                showFooterMenu.Image = cFDVImageRes.GetJTImage("AppIcon1");
                // The static click handlers receive only the menu item as sender, so the GridView
                // is carried in Tag and cast back there.
                showFooterMenu.Tag = sender;
                showFooterMenu.Click += groupFooter_Click;
                ((DXSubMenuItem)e.Menu).Items.Add(showFooterMenu);

                DXMenuItem saveMenu = new DXMenuItem();
                // A second separator sets the three layout commands apart from the footer toggle.
                saveMenu.BeginGroup = true;
                saveMenu.Caption = cJTApplicationText.GetUserMessage("MSaveListLayout2");
                saveMenu.Image = cFDVImageRes.GetJTImage("AppIcon1");
                saveMenu.Tag = sender;
                saveMenu.Click += saveMenu_Click;
                ((DXSubMenuItem)e.Menu).Items.Add(saveMenu);

                DXMenuItem getMenu = new DXMenuItem();
                getMenu.Caption = cJTApplicationText.GetUserMessage("MGetListLayout2");
                getMenu.Image = cFDVImageRes.GetJTImage("AppIcon1");
                getMenu.Tag = sender;
                getMenu.Click += getMenu_Click;
                ((DXSubMenuItem)e.Menu).Items.Add(getMenu);

                DXMenuItem getDefaultMenu = new DXMenuItem();
                getDefaultMenu.Caption = cJTApplicationText.GetUserMessage("MGetDefaultListLayout2");
                getDefaultMenu.Image = cFDVImageRes.GetJTImage("AppIcon1");
                getDefaultMenu.Tag = sender;
                getDefaultMenu.Click += defaultMenu_Click;
                ((DXSubMenuItem)e.Menu).Items.Add(getDefaultMenu);
            }
        }

        static void groupFooter_Click(object sender, EventArgs e)
        {
            var view = (sender as DXMenuItem).Tag as GridView;
            // Any mode other than VisibleAlways, such as Hidden, switches to VisibleAlways, and
            // VisibleAlways switches to VisibleIfExpanded. A view that starts Hidden therefore
            // never returns to Hidden through this command.
            if (view.OptionsView.GroupFooterShowMode != GroupFooterShowMode.VisibleAlways)
            {
                view.OptionsView.GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;
            }
            else
            {
                view.OptionsView.GroupFooterShowMode = GroupFooterShowMode.VisibleIfExpanded;
            }

        }

        private static void defaultMenu_Click(object sender, EventArgs e)
        {
            GridView view = (sender as DXMenuItem).Tag as GridView;
            // A stored STD layout takes priority; the column rebuild below runs only when
            // SetStandardForGridView found none.
            if (SetStandardForGridView(view)) return;
            //Columns.Clear(); doesn't work when cDbTreeListSearchControlBox columns are defined after this component.
            //Set dataSource = null and restore GridControl.
            object tmp = view.DataSource;
            view.Columns.Clear();
            view.GridControl.DataSource = null;
            view.GridControl.DataSource = tmp;
            // Clearing the columns discards any custom column setup, so a parent implementing
            // IGridColumnCustomizable is asked to apply its columns again.
            var customizableParent = view.GridControl.Parent as IGridColumnCustomizable;
            if (customizableParent != null)
            {
                customizableParent.SetCustomGridColumns();
            }
        }

        private static void getMenu_Click(object sender, EventArgs e)
        {
            var gridView = (sender as DXMenuItem).Tag as GridView;
            string viewName = GetNameForGridView(gridView);
            // The dialog is opened with the same view name used when saving, so it can offer the
            // layouts stored for this grid.
            using (var setForm = new QuadaNix.cJTChooseGridViewLayout(ActiveDatabase.DatabaseHandler, viewName))
            {
                if (setForm.ShowDialog() == DialogResult.OK)
                {
                    // A ChosenId of 0 is treated as no choice, and the view keeps its current
                    // layout.
                    if (setForm.ChosenId != 0) RestoreGridViewToLayoutWithId(gridView, setForm.ChosenId);
                }
            }

        }

        private static void saveMenu_Click(object sender, EventArgs e)
        {
            var gridView = (sender as DXMenuItem).Tag as GridView;
            SaveGridViewLayout(gridView);
        }

        /// <summary>
        /// Writes nothing unless the serialized layout is non-empty and the user confirms a name in
        /// the input box; cancelling discards the stream.
        /// </summary>
        private static void SaveGridViewLayout(GridView view)
        {
            MemoryStream ms = new MemoryStream();
            int xml_id = 0;

            // save the layout to a stream
            view.SaveLayoutToStream(ms, DevExpress.Utils.OptionsLayoutBase.FullLayout);
            if (ms.Length > 0)
            {
                string groupSums = "";
                cJTInputBox namebox;
                if (view.GroupSummary.Count > 0)
                {
                    foreach (GridSummaryItem data in view.GroupSummary)
                    {
                        // Each group summary appends "{Type;Field}", and the doubled braces in the
                        // format string yield literal braces. For example, Sum on Amount followed
                        // by Count on Id gives "{Sum;Amount}{Count;Id}".
                        groupSums = string.Format("{0}{{{1};{2}}}", groupSums, data.SummaryType, data.FieldName);
                    }
                }

                namebox = new cJTInputBox(cJTApplicationText.GetMenuText("NAMEGRIDVIEWLAY")) { NullValueAllowed = false };
                if (namebox.ShowDialog() == DialogResult.OK)
                {
                    cUserQuery temp = new cUserQuery(ActiveDatabase.DatabaseHandler);
                    // Creates the new brukersporringer row that the lines below fill through
                    // Rows[0].
                    temp.NewObject("0", "GRIDVIEW", null);
                    xml_id = 0;
                    // xml_id is passed by ref; a nonzero value afterwards identifies the inserted
                    // XML document and is used to link it.
                    cDBDoc.InsertUserXML(ActiveDatabase.DatabaseHandler, ref xml_id, ms, "xml", "");
                    if (xml_id != 0)
                    {
                        string viewName = GetNameForGridView(view);
                        // Tags the inserted XML with the layout key, the group summary string and
                        // the current user. Text values are quoted through EscapeSqlText; xml_id
                        // is an int.
                        HelpClasses.RunUpdateCommand("update bruker_xml set layouttype = 'GRIDVIEW_" + EscapeSqlText(viewName) + "', grpsum = '" + EscapeSqlText(groupSums) + "', brukerid = '" + EscapeSqlText(cStartData.JTUser) + "' where document = " + xml_id);
                        temp.DSObject.Tables["brukersporringer"].Rows[0]["xml_id"] = xml_id;
                        temp.DSObject.Tables["brukersporringer"].Rows[0]["objvariant"] = viewName;
                        temp.DSObject.Tables["brukersporringer"].Rows[0]["brukerid"] = cStartData.JTUser;
                    }

                    // The name is set and the row saved even when xml_id stayed 0, in which case
                    // the row carries no xml_id link.
                    temp.DSObject.Tables["brukersporringer"].Rows[0]["navn"] = namebox.InputValue;
                    temp.Save();
                    temp.Dispose();
                }
                namebox.Dispose();
            }
        }


        /// <summary>
        /// Applies the first STD layout stored for this view name and reports whether one was
        /// applied; defaultMenu_Click relies on this result.
        /// </summary>
        public static bool SetStandardForGridView(GridView gridView)
        {
            int layoutId;

            // The query goes through AddRowLimitation with 1 before GetDBInt reads the id; a
            // result of 0 is treated as no standard layout.
            layoutId = HelpClasses.GetDBInt(isyDBC.AddRowLimitation("select xml_id from brukersporringer join bruker_xml on xml_id = document where parent_category='STD' and layouttype = 'GRIDVIEW_" + EscapeSqlText(GetNameForGridView(gridView)) + "'", 1, "and"));
            if (layoutId != 0)
            {
                RestoreGridViewToLayoutWithId(gridView, layoutId);
            }
            return layoutId != 0;
        }

        private static string EscapeSqlText(object value)
        {
            // Doubling single quotes keeps a value inside a SQL string literal, so O'Neil becomes
            // O''Neil.
            return Convert.ToString(value).Replace("'", "''");
        }

        private static void RestoreGridViewToLayoutWithId(GridView gridView, int layoutId)
        {
            MemoryStream ms = new MemoryStream();

            // Fills ms by ref with the stored XML text for layoutId.
            cDBDoc.GetTextFromDB(ActiveDatabase.DatabaseHandler, ref ms, layoutId, "BRUKER_XML");

            if (ms.Length > 0)
            {
                // Rewinds the stream before RestoreLayoutFromStream, because after filling, its
                // position may sit at the end.
                ms.Position = 0;
                gridView.RestoreLayoutFromStream(ms);
                // Group summaries saved with the layout are added back after the restore, using
                // the same layoutId.
                QuadaNix.cJTGridView.AddSavedSummaries(gridView, layoutId);
            }
        }

        /// <summary>
        /// Only a null Name triggers the fallback: the GridControl's name when it has no parent,
        /// otherwise the parent's type name. Views that resolve to the same fallback name share
        /// their stored layouts.
        /// </summary>
        private static string GetNameForGridView(GridView gridView)
        {
            string viewName = gridView.Name;
            if (viewName == null)
            {
                //Some view objects do not have a name. Try to get the type of their parent
                //This way we probably get a unique name for layout variants anyway, given that the
                //view object is a standard view (like isyGridView or isyBranchGridView).
                if (gridView.GridControl.Parent == null)
                {
                    return gridView.GridControl.Name;
                }
                else {
                    return gridView.GridControl.Parent.GetType().Name;
                }
            }
            return viewName;
        }

        public static void MasterRowGetRelationDisplayCaption_EventHandler(object sender, MasterRowGetRelationNameEventArgs e)
        {
            // Captions from senders that are not GridViews keep their original text.
            if (!(sender is GridView))
                return;

            // Spaces are stripped before the lookup, so "Sub Contracts" is looked up as
            // "SubContracts". The caption is replaced only when the label differs, so unknown
            // names keep their original text, spaces included.
            string relationName = e.RelationName.Replace(" ", string.Empty);
            string displayCaption = FieldInfo.GetLabelForFieldName(relationName);
            if (displayCaption != relationName)
                e.RelationName = displayCaption;
        }


    }
}
