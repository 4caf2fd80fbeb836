/*
 * Edits one property transaction (a ProTrans object) in a form made of a layout-driven detail
 * panel and a toolbar with a single Save item. The constructor loads the object and, for a new
 * transaction opened from a property or ground, prefills its relation rows. It then builds the
 * panel, finds the panel's grids and text boxes by name, and wires each grid's toolbar, mouse and
 * cell events to handlers in this class. Rows added or deleted through grid toolbars only change
 * the object's DataSet until Save validates, saves and commits. Checklist document links are
 * different: they are written to objekt_rel at once. The NewobjectNotSaved flag blocks document
 * and image links until the first successful save.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraPrinting;
using DevExpress.XtraTab;
using DevExpress.Utils.Serializing;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Columns;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using FDVSQL.Objektklasser;
using FDVUserMessage;
using GalbeLor;
using ElneRel;
using GarnoVan;
using SeldaNex;

namespace QuadaNix.Egenskapsbilder
{
    /// <summary>
    /// The detail panel creates every control except the toolbar from the layout. The grid and
    /// text-box fields below are filled by name lookups in the constructor and in
    /// SetupTextControls, and a field stays null when the layout has no control with that name.
    /// </summary>
    public class ProTransForm : cForm, IISYPropertyForm
    
    {


        private cJTDevExToolStrip det_tstr;
        private cJTDetailGridControl gridimg;
        private cJTDetailGridControl griddoc;

        // grids
        private cJTDetailGridControl gridprotrans;
        private cJTDetailGridControl gridprotransrep;
        private cJTDetailGridControl gridprotranslog;
        private cJTDetailGridControl gridprotranschecklist;
        private cJTDetailGridControl gridprotrans_pro;
        private cJTDetailGridControl gridprotrans_bld;
        private cJTDetailGridControl gridprotrans_land;
        private cJTDetailGridControl gridprotrans_floor;
        private cJTDetailGridControl gridprotrans_flat;

        // text controls
        private cJTTextEdit grossSalesAmountTextEdit;
        private cJTTextEdit netSalesAmountTextEdit;
        private cJTTextEdit propertyAreaTextEdit;
        private cJTTextEdit builtUpAreaTextEdit;
        private cJTTextEdit propertyPriceM2TextEdit;
        private cJTTextEdit buildingPriceM2TextEdit;

        // Is object new and not saved
        private bool NewobjectNotSaved = false;

        #region SetupFunctions
        /// <summary>
        /// Runs once from the constructor, after the grid fields have been looked up. Every block
        /// is guarded because a layout may leave out any grid. Each grid is renamed here to match
        /// its field, which is why the upper-case name lookup in the constructor has to run first.
        /// Grids that get their own jttoolbarclicked handler also have HandleToolbarEvent turned
        /// off, and the key strings passed to AddToolbarItem are the EventType values those
        /// handlers test.
        /// </summary>
        private void SetupGridControls()
        {
            if (gridprotrans != null)
            {
                gridprotrans.Name = "gridprotrans";
                // Picking a value in a protransrel combo copies the chosen property and ground
                // codes into the row (see gridprotrans_jtgridcombochanged). Edited cell values are
                // handed on to ProGroundGrid.CellValueChanged.
                gridprotrans.jtgridcombochanged += new EventHandler(gridprotrans_jtgridcombochanged);
                ((GridView)gridprotrans.MainView).CellValueChanged += ProTransForm_CellValueChanged;
                gridprotrans.HandleToolbarEvent = false;
                gridprotrans.AddToolbarItem("ShowProGround", "Vis grunneiendom", "ZoomIn");
                gridprotrans.jttoolbarclicked += new EventHandler(gridprotrans_jttoolbarclicked);
            }
            if (gridprotransrep != null)
            {
                gridprotransrep.Name = "gridprotransrep";
                gridprotransrep.AddToolbarItem("ShowDetails", cJTApplicationText.GetUserMessage("MSearch_ShowDetails"), "ZoomIn");
                gridprotransrep.AddToolbarItem("NewCust", "Ny kontaktperson", "NewSmall");
                gridprotransrep.ShowGridGroupPanel = false;
                gridprotransrep.HandleToolbarEvent = false;
                ((GridView)gridprotransrep.MainView).CellValueChanged += gridprotransrep_CellValueChanged;
                gridprotransrep.jttoolbarclicked += new EventHandler(gridprotransrep_jttoolbarclicked);
                gridprotransrep.RemoveDoubleClickEvent();  // Fjerner eksisterende event for dobbeltklikk
                // After the earlier handler is removed, a double-click opens the representative's
                // details, the same as the ShowDetails toolbar key.
                gridprotransrep.DoubleClick += gridprotransrep_DoubleClick;
            }
            if (gridprotranslog != null)
            {
                // The log grid only gets its toolbar items hidden; no handler of this class is
                // attached to it.
                gridprotranslog.HideToolBarItems();
            }

            if (griddoc != null)
            {
                griddoc.Name = "griddoc";
                ((GridView)griddoc.MainView).OptionsView.RowAutoHeight = true;
                // The document and image grids share one rule: both handlers refuse any toolbar
                // action while NewobjectNotSaved is set, because their relation rows need the
                // transaction's saved id.
                griddoc.jttoolbarclicked += new EventHandler(griddoc_jttoolbarclicked);
                griddoc.ShowGridGroupPanel = false;
                griddoc.HandleToolbarEvent = false;
            }
            if (gridimg != null)
            {
                gridimg.Name = "gridimg";
                gridimg.jttoolbarclicked += new EventHandler(gridimg_jttoolbarclicked);
                gridimg.ShowGridGroupPanel = false;
                gridimg.HandleToolbarEvent = false;
            }

            if (gridprotranschecklist != null)
            {
                gridprotranschecklist.HideToolBarItems();
                // After the default items are hidden, the Excel export key is the only item left
                // on the checklist toolbar.
                gridprotranschecklist.AddToolbarItem("ExportToExcel", cJTApplicationText.GetUserMessage("ExportToExcel"), "ExcelDocumentNewSmall");
                gridprotranschecklist.jttoolbarclicked += gridprotranschecklist_jttoolbarclicked;

                // images
                gridprotranschecklist.MouseDown += GridprotranschecklistOnMouseDown;

                // Set privilege on grid
                if (!cStartData.CheckUpdatePriv("kjopsalg"))
                {
                    // Without update privilege on kjopsalg the checklist view becomes read-only.
                    // The MouseDown handler still runs, but it checks the dokument and kjopsalg
                    // privileges itself before it adds or opens anything.
                    gridprotranschecklist.IsAccessible = false;
                    ((GridView)gridprotranschecklist.MainView).OptionsBehavior.Editable = false;
                }

            }

            // The five relation grids for pro, bld, land, floor and flat follow one pattern. Each
            // adds a single Show key, and its handler forwards that key to the matching Show
            // method together with the grid and the event args.
            if (gridprotrans_pro != null)
            {
                gridprotrans_pro.Name = "gridprotrans_pro";
                gridprotrans_pro.HandleToolbarEvent = false;
                gridprotrans_pro.AddToolbarItem("ShowPro", "Vis eiendom", "ZoomIn");
                gridprotrans_pro.jttoolbarclicked += new EventHandler(gridprotrans_pro_jttoolbarclicked);
            }
            if (gridprotrans_bld != null)
            {
                gridprotrans_bld.Name = "gridprotrans_bld";
                gridprotrans_bld.HandleToolbarEvent = false;
                gridprotrans_bld.AddToolbarItem("ShowBld", "Vis bygning", "ZoomIn");
                gridprotrans_bld.jttoolbarclicked += new EventHandler(gridprotrans_bld_jttoolbarclicked);
            }
            if (gridprotrans_land != null)
            {
                gridprotrans_land.Name = "gridprotrans_land";
                gridprotrans_land.HandleToolbarEvent = false;
                gridprotrans_land.AddToolbarItem("ShowLand", "Vis uteareal", "ZoomIn");
                gridprotrans_land.jttoolbarclicked += new EventHandler(gridprotrans_land_jttoolbarclicked);
            }
            if (gridprotrans_floor != null)
            {
                gridprotrans_floor.Name = "gridprotrans_floor";
                gridprotrans_floor.HandleToolbarEvent = false;
                gridprotrans_floor.AddToolbarItem("ShowFloor", "Vis etasje", "ZoomIn");
                gridprotrans_floor.jttoolbarclicked += new EventHandler(gridprotrans_floor_jttoolbarclicked);
            }
            if (gridprotrans_flat != null)
            {
                gridprotrans_flat.Name = "gridprotrans_flat";
                gridprotrans_flat.HandleToolbarEvent = false;
                gridprotrans_flat.AddToolbarItem("ShowFlat", "Vis leilighet", "ZoomIn");
                gridprotrans_flat.jttoolbarclicked += new EventHandler(gridprotrans_flat_jttoolbarclicked);
            }
        }
        
        /// <summary>
        /// Reacts to clicks in two image columns of the checklist. documentlink_image_add creates a
        /// new document and links it to the clicked item; documentlink_image_get opens the document
        /// already linked to it. A click outside a row, or in any other column, does nothing. A
        /// missing privilege or a non-OK database result is thrown as DatabaseException, and the
        /// catch at the end shows it as a message.
        /// </summary>
        private void GridprotranschecklistOnMouseDown(object sender, MouseEventArgs mouseEventArgs)
        {
            try
            {
                var cGrid = (cJTDetailGridControl) sender;
                var pos = cGrid.PointToClient(Control.MousePosition);
                DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = ((GridView)gridprotranschecklist.MainView).CalcHitInfo(mouseEventArgs.Location);
                // RowInfo and Column must both be present: the column name decides the action, and
                // the row's visible index selects the data row.
                if (hitInfo.InRow && hitInfo.RowInfo != null && hitInfo.Column != null)
                {
                    int r = hitInfo.RowInfo.VisibleIndex;
                    ArrayList newitemlist = null;

                    if (hitInfo.Column.Name == "documentlink_image_add")
                    {
                        // ny
                        if (cStartData.CheckUpdatePriv("dokument") && cStartData.CheckUpdatePriv("kjopsalg"))
                        {

                            cJTSaveDocObject js = new cJTSaveDocObject(ActiveDatabase.DatabaseHandler);
                            int docId = 0;
                            // SaveNewDocObject with kind "DocLink" creates the document and
                            // returns "OK" or an error text. The created objects come back through
                            // SavedDocObjects, and only the first one is linked below.
                            string dbret = js.SaveNewDocObject("STD", 0, ref docId, "DOCUMENT", "DocLink");
                            if (dbret != "OK")
                            {
                                throw new DatabaseException(dbret);
                            }
                            newitemlist = js.SavedDocObjects;

                            // The clicked row is selected only when some row was already selected.
                            // With no selection the document is still created, but it is not
                            // linked to any checklist item.
                            if (gridprotranschecklist.FirstSelectedRowNode != null)
                            {
                                // Valgt rad
                                gridprotranschecklist.SetSelectedRow(r);
                                DataRow dr = gridprotranschecklist.FirstSelectedRowNode.NodeRow;

                                // The list may hold either cNodeType type, so when the as-cast
                                // gives null the item is cast through WELDEBEX.cNodeType instead.
                                cNodeType newobj = newitemlist[0] as cNodeType ?? (cNodeType)(WELDEBEX.cNodeType)newitemlist[0];

                                // Hvis vi er i ny rad, må det opprettes "riktig id" i datarad
                                if (dr["protrans_checklist_item_id"].ToString().Equals(""))
                                {
                                    // The id comes from PROTRANS_CHECKLIST_ITEM_ID_SEQ and is
                                    // written into the row before the relation SQL below uses it
                                    // as objectid1. The checklist row itself is not written to the
                                    // database here.
                                    int newid = -1;
                                    ActiveDatabase.DatabaseHandler.NextSequenceId(ref newid, "PROTRANS_CHECKLIST_ITEM_ID_SEQ");
                                    dr["protrans_checklist_item_id"] = newid;
                                }

                                // Slett evt. eksisterende rel
                                dbret = HelpClasses.RunDeleteCommand("delete from objekt_rel where objectid1 = " + dr["protrans_checklist_item_id"].ToString() + " and reltype = 'PROTRANS_CHECKLIST_ITEM_DOC'");
                                if (dbret != "OK")
                                {
                                    throw new DatabaseException(dbret);
                                }

                                // Opprett tilgangsrel mellom protransitem og dokument
                                dbret = HelpClasses.RunInsertCommand(@"insert into objekt_rel (objectid1, objectid2, reltype) values (" + dr["protrans_checklist_item_id"].ToString() + ", " + newobj.NodeCode + @", 'PROTRANS_CHECKLIST_ITEM_DOC')");
                                if (dbret != "OK")
                                {
                                    throw new DatabaseException(dbret);
                                }

                                // Hent opprettet dokument
                                DataTable dt = new DataTable();
                                // The new document is read back only to put its dok_tittel into
                                // the documentlink column. If no row comes back, the column keeps
                                // its old value.
                                dbret = ActiveDatabase.DatabaseHandler.GetDataTable(dt, @"select * from t110dok_dokument where objectid = " + newobj.NodeCode);
                                if (dbret != "OK")
                                {
                                    throw new DatabaseException(dbret);
                                }

                                if (dt.Rows.Count > 0)
                                {
                                    DataRow drdok = dt.Rows[0];

                                    // Oppdater gridfeltene
                                    dr["documentlink"] = drdok["dok_tittel"];
                                }
                            }
                        }
                        else
                        {
                            throw new DatabaseException(cJTApplicationText.GetUserMessage("NOTPRIV"));
                        }
                    }
                    else if (hitInfo.Column.Name == "documentlink_image_get")
                    {
                        // vis dokument

                        if (cStartData.CheckSelectPriv("dokument")  && cStartData.CheckSelectPriv("kjopsalg"))
                        {

                            // Valgt rad
                            gridprotranschecklist.SetSelectedRow(r);

                            // henter aktiv rad
                            DataRow dr = gridprotranschecklist.FirstSelectedRowNode.NodeRow;

                            // An item with an empty id can have no relation row yet, so the lookup
                            // is skipped and nothing opens.
                            if (!dr["protrans_checklist_item_id"].ToString().Equals(""))
                            {
                                DataTable dt = new DataTable();
                                string dbret = ActiveDatabase.DatabaseHandler.GetDataTable(dt, @"select objectid2 from objekt_rel where objectid1 = " + dr["protrans_checklist_item_id"] + " and reltype = 'PROTRANS_CHECKLIST_ITEM_DOC'");
                                if (dbret != "OK")
                                {
                                    throw new DatabaseException(dbret);
                                }

                                // Only the first relation row is used; the delete-before-insert in
                                // the add branch keeps this at one per item.
                                if (dt.Rows.Count > 0)
                                {
                                    DataRow drdok = dt.Rows[0];

                                    cShowDocument.ShowDocObject(ActiveDatabase.DatabaseHandler, "" + drdok["objectid2"]);
                                }
                            }
                    }
                    else
                    {
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                }
            }
        
        }
            catch (DatabaseException dbex)
            {
                // DatabaseMessage holds either the database error text or the NOTPRIV user message
                // thrown above.
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
        }

        /// <summary>
        /// Does the same add-and-open work as the MouseDown handler, but starts from a PictureEdit.
        /// It hit-tests a point two pixels inside the editor's top-left corner to find which column
        /// the editor sits in. It acts on the row already selected rather than selecting one. It
        /// has no catch, and any column other than the two image columns throws a plain Exception.
        /// </summary>
        private void GridprotranschecklistOnJtimagedoubleclick(object sender, EventArgs eventArgs)
        {
            // images
            if (sender is PictureEdit)
            {
                PictureEdit pe = (PictureEdit)sender;
                DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = ((GridView)gridprotranschecklist.MainView).CalcHitInfo(new Point(pe.Location.X + 2, pe.Location.Y + 2));
                ArrayList newitemlist = null;

                if (hitInfo.Column.Name == "documentlink_image_add")
                {
                    // ny
                    if (cStartData.CheckUpdatePriv("dokument") && cStartData.CheckUpdatePriv("kjopsalg"))
                    {

                        cJTSaveDocObject js = new cJTSaveDocObject(ActiveDatabase.DatabaseHandler);
                        int docId = 0;
                        string dbret = js.SaveNewDocObject("STD", 0, ref docId, "DOCUMENT", "DocLink");
                        if (dbret != "OK")
                        {
                            throw new DatabaseException(dbret);
                        }
                        newitemlist = js.SavedDocObjects;

                        if (gridprotranschecklist.FirstSelectedRowNode != null)
                        {
                            // Valgt rad
                            DataRow dr = gridprotranschecklist.FirstSelectedRowNode.NodeRow;

                            // Same conversion, sequence id, delete and insert steps as the
                            // MouseDown path, in the same order and for the same reasons.
                            cNodeType newobj = newitemlist[0] as cNodeType ?? (cNodeType)(WELDEBEX.cNodeType)newitemlist[0];

                            // Hvis vi er i ny rad, må det opprettes "riktig id" i datarad
                            if (dr["protrans_checklist_item_id"].ToString().Equals(""))
                            {
                                int newid = -1;
                                ActiveDatabase.DatabaseHandler.NextSequenceId(ref newid, "PROTRANS_CHECKLIST_ITEM_ID_SEQ");
                                dr["protrans_checklist_item_id"] = newid;
                            }

                            // Slett evt. eksisterende rel
                            dbret = HelpClasses.RunDeleteCommand("delete from objekt_rel where objectid1 = " + dr["protrans_checklist_item_id"].ToString() + " and reltype = 'PROTRANS_CHECKLIST_ITEM_DOC'");
                            if (dbret != "OK")
                            {
                                throw new DatabaseException(dbret);
                            }

                            // Opprett tilgangsrel mellom protransitem og dokument
                            dbret = HelpClasses.RunInsertCommand(@"insert into objekt_rel (objectid1, objectid2, reltype) values (" + dr["protrans_checklist_item_id"].ToString() + ", " + newobj.NodeCode + @", 'PROTRANS_CHECKLIST_ITEM_DOC')");
                            if (dbret != "OK")
                            {
                                throw new DatabaseException(dbret);
                            }

                            // Hent opprettet dokument
                            DataTable dt = new DataTable();
                            dbret = ActiveDatabase.DatabaseHandler.GetDataTable(dt, @"select * from t110dok_dokument where objectid = " + newobj.NodeCode);
                            if (dbret != "OK")
                            {
                                throw new DatabaseException(dbret);
                            }

                            if (dt.Rows.Count > 0)
                            {
                                DataRow drdok = dt.Rows[0];

                                // Oppdater gridfeltene
                                dr["documentlink"] = drdok["dok_tittel"];
                            }
                        }
                    }
                }
                else if (hitInfo.Column.Name == "documentlink_image_get")
                {
                    // vis dokument

                    // henter aktiv rad
                    DataRow dr = gridprotranschecklist.FirstSelectedRowNode.NodeRow;

                    if (!dr["protrans_checklist_item_id"].ToString().Equals(""))
                    {
                        DataTable dt = new DataTable();
                        string dbret = ActiveDatabase.DatabaseHandler.GetDataTable(dt, @"select objectid2 from objekt_rel where objectid1 = " + dr["protrans_checklist_item_id"] + " and reltype = 'PROTRANS_CHECKLIST_ITEM_DOC'");
                        if (dbret != "OK")
                        {
                            throw new DatabaseException(dbret);
                        }

                        if (dt.Rows.Count > 0)
                        {
                            DataRow drdok = dt.Rows[0];

                            cShowDocument.ShowDocObject(ActiveDatabase.DatabaseHandler, "" + drdok["objectid2"]);
                        }
                    }
                }
                else
                {
                    throw new Exception("NoPrivilegies");
                }
            }
        }

        /// <summary>
        /// Keys are matched by prefix, so any EventType that begins with ShowFlat, NewRel or Delete
        /// runs that branch. The three prefixes differ from the first letter, so a single click
        /// matches at most one branch.
        /// </summary>
        private void gridprotrans_flat_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs je = (cJTEventArgs)e;
            if (je.EventType.StartsWith("ShowFlat"))
            {
                ShowProBldFlat(gridprotrans_flat, je);
            }

            if (je.EventType.StartsWith("NewRel"))
            {
                // NewRel appends a blank row to protransrel_flat in the object's DataSet. The user
                // fills it in the grid, and nothing is written to the database here.
                DataTable dt = dbval_object.DSObject.Tables["protransrel_flat"];
                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
            }

            if (je.EventType.StartsWith("Delete"))
            {
                int[] mySelRows = ((GridView)gridprotrans_flat.MainView).GetSelectedRows();
                if (mySelRows != null && mySelRows.Length > 0)
                {
                    // Selected row handles are walked from last to first, because deleting a row
                    // can shift the handles of the rows after it. For example, with rows 2 and 5
                    // selected, row 5 is deleted first, so handle 2 still points at the intended
                    // row.
                    for (int ri = mySelRows.Length - 1; ri >= 0; ri--)
                    {
                        ((GridView)gridprotrans_flat.MainView).GetDataRow(mySelRows[ri]).Delete();
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern as the flat handler, for floor relations and the protransrel_floor table.
        /// </summary>
        private void gridprotrans_floor_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs je = (cJTEventArgs)e;
            if (je.EventType.StartsWith("ShowFloor"))
            {
                ShowProBldFloor(gridprotrans_floor, je);
            }

            if (je.EventType.StartsWith("NewRel"))
            {
                DataTable dt = dbval_object.DSObject.Tables["protransrel_floor"];
                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
            }

            if (je.EventType.StartsWith("Delete"))
            {
                int[] mySelRows = ((GridView)gridprotrans_floor.MainView).GetSelectedRows();
                if (mySelRows != null && mySelRows.Length > 0)
                {
                    for (int ri = mySelRows.Length - 1; ri >= 0; ri--)
                    {
                        ((GridView)gridprotrans_floor.MainView).GetDataRow(mySelRows[ri]).Delete();
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern as the flat handler, for land relations and the protransrel_land table.
        /// </summary>
        private void gridprotrans_land_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs je = (cJTEventArgs)e;
            if (je.EventType.StartsWith("ShowLand"))
            {
                ShowProLand(gridprotrans_land, je);
            }

            if (je.EventType.StartsWith("NewRel"))
            {
                DataTable dt = dbval_object.DSObject.Tables["protransrel_land"];
                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
            }

            if (je.EventType.StartsWith("Delete"))
            {
                int[] mySelRows = ((GridView)gridprotrans_land.MainView).GetSelectedRows();
                if (mySelRows != null && mySelRows.Length > 0)
                {
                    for (int ri = mySelRows.Length - 1; ri >= 0; ri--)
                    {
                        ((GridView)gridprotrans_land.MainView).GetDataRow(mySelRows[ri]).Delete();
                    }
                }
            }
        }
        /// <summary>
        /// ShowNewBld and ShowBld are both passed on unchanged to ShowProBld. "ShowNewBld" does not
        /// begin with "ShowBld", so each click makes at most one call.
        /// </summary>
        private void gridprotrans_bld_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs je = (cJTEventArgs)e;
            if (je.EventType.StartsWith("ShowNewBld"))
            {
                ShowProBld(gridprotrans_bld, je);
            }
            if (je.EventType.StartsWith("ShowBld"))
            {
                ShowProBld(gridprotrans_bld, je);
            }
            if (je.EventType.StartsWith("NewRel"))
            {
                DataTable dt = dbval_object.DSObject.Tables["protransrel_bld"];
                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
            }
            if (je.EventType.StartsWith("Delete"))
            {
                int[] mySelRows = ((GridView)gridprotrans_bld.MainView).GetSelectedRows();
                if (mySelRows != null && mySelRows.Length > 0)
                {
                    for (int ri = mySelRows.Length - 1; ri >= 0; ri--)
                    {
                        ((GridView)gridprotrans_bld.MainView).GetDataRow(mySelRows[ri]).Delete();
                    }
                }
            }
        }
        /// <summary>
        /// ShowNewPro and ShowPro both go to ShowPro with the same args. "ShowNewPro" does not
        /// begin with "ShowPro" ("ShowN" against "ShowP"), so one click never calls it twice.
        /// </summary>
        private void gridprotrans_pro_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs je = (cJTEventArgs)e;
            if (je.EventType.StartsWith("ShowNewPro"))
            {
                ShowPro(gridprotrans_pro, je);
            }
            if (je.EventType.StartsWith("ShowPro"))
            {
                ShowPro(gridprotrans_pro, je);
            }
            if (je.EventType.StartsWith("NewRel"))
            {
                DataTable dt = dbval_object.DSObject.Tables["protransrel_pro"];
                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
            }
            if (je.EventType.StartsWith("Delete"))
            {
                int[] mySelRows = ((GridView)gridprotrans_pro.MainView).GetSelectedRows();
                if (mySelRows != null && mySelRows.Length > 0)
                {
                    for (int ri = mySelRows.Length - 1; ri >= 0; ri--)
                    {
                        ((GridView)gridprotrans_pro.MainView).GetDataRow(mySelRows[ri]).Delete();
                    }
                }
            }
        }
        /// <summary>
        /// The dialog filter follows cStartData.ExcelExtension. The export format follows the
        /// extension of the name the user actually picks: .xls uses XlsExportOptions, .xlsx uses
        /// XlsxExportOptions, and any other extension exports nothing. Both formats write cell
        /// values rather than display text, and both keep grid lines.
        /// </summary>
        private void gridprotranschecklist_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs je = (cJTEventArgs)e;
            if (je.EventType.StartsWith("ExportToExcel"))
            {
                using (SaveFileDialog fileDialog = new SaveFileDialog())
                {
                    string ext = cStartData.ExcelExtension.ToLower();
                    if (ext == "xls")
                        fileDialog.Filter = @"Excel files (*.xls)|*.xls|All files (*.*)|*.*";
                    else if (ext == "xlsx")
                        fileDialog.Filter = @"Excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
                    // When the user cancels the dialog nothing is exported or opened.
                    if (fileDialog.ShowDialog() == DialogResult.OK)
                    {
                        string file = fileDialog.FileName;
                        string fileExtension = Path.GetExtension(file).ToLower();
                        if (fileExtension == @".xls")
                        {
                            var xlsOptions = new XlsExportOptions { ShowGridLines = true, TextExportMode = TextExportMode.Value };
                            gridprotranschecklist.ExportToXls(file, xlsOptions);
                        }
                        else if (fileExtension == @".xlsx")
                        {
                            var xlsxOptions = new XlsxExportOptions { ShowGridLines = true, TextExportMode = TextExportMode.Value };
                            gridprotranschecklist.ExportToXlsx(file, xlsxOptions);
                        }

                        // file exists?
                        if (File.Exists(file))
                        {
                            // do open file
                            Process process = new Process();
                            // The existence check runs after the export; a missing file shows
                            // DOCNOTFOUNDONDISK with the path. Opening the file is best effort:
                            // any exception from starting the process is swallowed, so no error is
                            // shown.
                            try
                            {
                                // Provide the Process with the location of the file
                                process.StartInfo.FileName = file;
                                process.Start();
                            }
                            catch
                            {
                            }
                        }
                        else
                            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("DOCNOTFOUNDONDISK") + " (" + file + ")");
                    }

                }
            }
            
        }

        /// <summary>
        /// ShowNewProGround and ShowProGround both call ShowProGround with the unchanged args;
        /// neither name begins with the other. Rows added by NewRel go to protransrel, which Save
        /// passes to ProGroundGrid.SetProGroundRelFields.
        /// </summary>
        private void gridprotrans_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs je = (cJTEventArgs)e;
            if (je.EventType.StartsWith("ShowNewProGround"))
            {
                ShowProGround(gridprotrans, je);
            }
            if (je.EventType.StartsWith("ShowProGround"))
            {
                ShowProGround(gridprotrans, je);
            }
            if (je.EventType.StartsWith("NewRel"))
            {
                DataTable dt = dbval_object.DSObject.Tables["protransrel"];
                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
            }

            if (je.EventType.StartsWith("Delete"))
            {
                int[] mySelRows = ((GridView)gridprotrans.MainView).GetSelectedRows();
                if (mySelRows != null && mySelRows.Length > 0)
                {
                    for (int ri = mySelRows.Length - 1; ri >=0 ; ri--)
                    {
                        ((GridView)gridprotrans.MainView).GetDataRow(mySelRows[ri]).Delete();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the relation grids, keys here are matched exactly, so "NewRel_X" would do
        /// nothing. New rows go into FormDataSet's protransrep table, and deletes use the view's
        /// DeleteSelectedRows. ShowDetails and NewCust hand the grid to helpers; NewCust also
        /// passes the table name.
        /// </summary>
        private void gridprotransrep_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs je = (cJTEventArgs)e;

            if (je.EventType == "NewRel")
            {
                DataRow liste1value = FormDataSet.Tables["protransrep"].NewRow();
                FormDataSet.Tables["protransrep"].Rows.Add(liste1value);
            }

            if (je.EventType == "Delete")
            {
                ((GridView)gridprotransrep.MainView).DeleteSelectedRows();
            }

            if (je.EventType == "ShowDetails")
            {
                ShowDetailsForRepresentative(gridprotransrep);
            }

            if (je.EventType == "NewCust")
            {
                CreateNewCustomer(gridprotransrep, "protransrep");
            }
        }

        private void gridprotransrep_DoubleClick(object sender, EventArgs e)
        {
            ShowDetailsForRepresentative(gridprotransrep);
        }

        /// <summary>
        /// CloseEditor and UpdateCurrentRow push the value just edited into the DataRow before it
        /// is read. Without them, dr["ecorep_id"] could still hold the old id. Only an edit in the
        /// ecorep_id column, compared case-insensitively, refreshes phone and mobile, each with its
        /// own lookup on ecorep.
        /// </summary>
        private void gridprotransrep_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            gridprotransrep.MainView.CloseEditor();
            gridprotransrep.MainView.UpdateCurrentRow();

            DataRow dr = ((GridView)gridprotransrep.MainView).GetDataRow(((GridView)gridprotransrep.MainView).FocusedRowHandle);
            if (dr != null)
            {
                if (((GridView)gridprotransrep.MainView).FocusedColumn.FieldName.ToLower() == "ecorep_id")
                {
                    dr["phone"] = HelpClasses.GetDBText("select phone from ecorep where ecorep.ecorep_id = " + dr["ecorep_id"]);
                    dr["mobile"] = HelpClasses.GetDBText("select mobile from ecorep where ecorep.ecorep_id = " + dr["ecorep_id"]);

                }
            }
        }

        #endregion

        /// <summary>
        /// Starts as "S" or "K" from the category or the event, then is overwritten with the loaded
        /// row's kjop_salg. It chooses the panel layout, for example "PROTRANS" + "K" gives
        /// "PROTRANSK".
        /// </summary>
        private String transtype = "";

        /// <summary>
        /// Returns "PROTRANS" for both S and K transactions.
        /// </summary>
        public string Category()
        {
            return "PROTRANS";
        }

        #region proprietter

        /// <summary>
        /// Focus changes in the protransrel grid are handed to ProGroundGrid.FocusedCellChanged,
        /// with true for a row change and false for a column change.
        /// </summary>
        private void ProTransForm_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            ProGroundGrid.FocusedCellChanged(gridprotrans, true);
        }

        private void ProTransForm_FocusedColumnChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventArgs e)
        {
            ProGroundGrid.FocusedCellChanged(gridprotrans, false);
        }

        private void ProTransForm_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            ProGroundGrid.CellValueChanged(gridprotrans);
        }

        #endregion

        /// <summary>
        /// Picks the six amount and area text boxes out of the panel by upper-cased name, so the
        /// case of names in the layout does not matter. A name the layout lacks leaves its field
        /// null. If two controls share a name, the later one wins.
        /// </summary>
        private void SetupTextControls()
        {
            foreach (cJTTextEdit ctrl in pan_detpanel.TextControlsVal)
            {
                if (ctrl.Name.ToUpper() == "SALGSSUM_BRUTTO")
                {
                    grossSalesAmountTextEdit = ctrl;
                }
                else if (ctrl.Name.ToUpper() == "SALGSSUM_NETTO")
                {
                    netSalesAmountTextEdit = ctrl;
                }
                else if (ctrl.Name.ToUpper() == "PRO_AREA")
                {
                    propertyAreaTextEdit = ctrl;
                }
                else if (ctrl.Name.ToUpper() == "BYA")
                {
                    builtUpAreaTextEdit = ctrl;
                }
                else if (ctrl.Name.ToUpper() == "PRIS_M2_TOMT")
                {
                    propertyPriceM2TextEdit = ctrl;
                }
                else if (ctrl.Name.ToUpper() == "PRIS_M2_BYGG")
                {
                    buildingPriceM2TextEdit = ctrl;
                }
            }
        }

        /// <summary>
        /// Takes the grid's first selected row handle and maps it through GetDataSourceRowIndex to
        /// an index in the DataTable. It then copies the picked node's codes into that row: komm1,
        /// gnr1, bnr1, snr1 and fnr1 go to komm, gnr, bnr, snr and fnr. A handle of -1 (no
        /// selection) is skipped, and so is any handle not below Rows.Count.
        /// </summary>
        private void gridprotrans_jtgridcombochanged(object sender, EventArgs e)
        {
            cJTEventArgs je = (cJTEventArgs)e;
            if (je.EventNode != null && je.EventNode.NodeRow != null)
            {
                int newrowhandel = gridprotrans.FirstSelectedRowIndex;
                if (newrowhandel > -1 && newrowhandel < FormDataSet.Tables["protransrel"].Rows.Count)
                {

                    DataRow dr = FormDataSet.Tables["protransrel"].Rows[((GridView)gridprotrans.MainView).GetDataSourceRowIndex(newrowhandel)];

                    dr["pro_code"] = je.EventNode.NodeRow["pro_code"];
                    dr["proground_code"] = je.EventNode.NodeRow["proground_code"];
                    dr["komm"] = je.EventNode.NodeRow["komm1"];
                    dr["gnr"] = je.EventNode.NodeRow["gnr1"];
                    dr["bnr"] = je.EventNode.NodeRow["bnr1"];
                    dr["snr"] = je.EventNode.NodeRow["snr1"];
                    dr["fnr"] = je.EventNode.NodeRow["fnr1"];
                }
            }
        }

        private void gridprotrans_DoubleClick(object sender, EventArgs e)
        {

            DataRow dr = gridprotrans.FirstSelectedRowNode.NodeRow;
            if (dr != null)
            {
                XtraForm SelObjForm = new XtraForm();
                JTWaitForm waitform = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));
                try
                {
                    waitform.Show();
                    waitform.Refresh();

                    cNodeType newnode = new cNodeType();
                    // proground_code takes precedence; pro_code is used only when the row has no
                    // ground code. If both are empty, the node keeps its defaults.
                    if (dr["proground_code"].ToString().Length > 0)
                    {
                        newnode.NodeCode = dr["proground_code"].ToString();
                        newnode.ObjectCategory = "PROGROUND";
                    }
                    else if (dr["pro_code"].ToString().Length > 0)
                    {
                        newnode.NodeCode = dr["pro_code"].ToString();
                        newnode.ObjectCategory = "PRO";
                    }
                }

                catch (Exception error)
                {
                    cUserMessage.ShowMessage(error.Message);
                }
                finally
                {
                    // The wait form closes in finally, before the dialog opens, even if reading
                    // the row throws.
                    waitform.Close();
                }
                SelObjForm.ShowDialog();
            }
        }

        /// <summary>
        /// Every key is refused while the transaction is new and unsaved, because the relation rows
        /// below use ProTransID as objectid1. A missing privilege throws a plain Exception out of
        /// the handler.
        /// </summary>
        private void griddoc_jttoolbarclicked(object sender, EventArgs e)
        {
            if (NewobjectNotSaved)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SaveBeforeAddDocImg"), cStartData.JTFormTitle);
                return;
            }

            cJTEventArgs je = (cJTEventArgs)e;
            if (je.EventType.StartsWith("NewRel"))
            {
                ArrayList newitemlist = null;
                if (je.EventType == "NewRel_Doc" || je.EventType == "NewRel_DocLink" || je.EventType == "NewRel_DocTemplate")
                {
                    if (cStartData.CheckUpdatePriv("dokument"))
                    {

                        cJTSaveDocObject js = new cJTSaveDocObject(ActiveDatabase.DatabaseHandler);
                        int docId = 0;
                        // Substring(7) strips "NewRel_", so "NewRel_DocTemplate" reaches
                        // SaveNewDocObject as the kind "DocTemplate". The return value of
                        // SaveNewDocObject is not checked here.
                        js.SaveNewDocObject("STD", 0, ref docId, "DOCUMENT", je.EventType.Substring(7));
                        newitemlist = js.SavedDocObjects;
                    }
                    else
                    {
                        throw new Exception("NoPrivilegies");
                    }
                }
                else if (je.EventType == "NewRel_DocFromDB")
                {
                    if (cStartData.CheckSelectPriv("dokument"))
                    {

                        // Hent et dokument fra databasen
                        newitemlist = cWinFunctions.ShowLOV(ActiveDatabase.DatabaseHandler, "", "JTDocS");
                    }
                    else
                    {
                        throw new Exception("NoPrivilegies");
                    }
                }

                // Any other NewRel_ key, or a pick that returns nothing, leaves the list null or
                // empty, and no row is added.
                if (newitemlist != null && newitemlist.Count > 0)
                {

                    for (int i = 0; i < newitemlist.Count; i++)
                    {
                        cNodeType newobj = newitemlist[i] as cNodeType ?? (cNodeType)(WELDEBEX.cNodeType)newitemlist[i];
                        if (newobj != null)
                        {
                            // Each document becomes an objekt_rel_d row with reltype PROTRANS_DOC.
                            // objectid1 is this transaction's ProTransID and objectid2 is the
                            // document's objectid. doc_id, ref, title, type and file name are
                            // copied when the document row is found; the relation row is added
                            // either way.
                            DataRow dr = FormDataSet.Tables["objekt_rel_d"].NewRow();
                            DataTable dt = new DataTable();
                            string dbret = ActiveDatabase.DatabaseHandler.GetDataTable(dt, @"select doc_id, dok_ref, rev, dok_tittel, dok_type, dok_filnavn from t110dok_dokument where objectid = " + newobj.NodeCode);
                            if (dbret != "OK")
                            {
                                throw new DatabaseException(dbret);
                            }
                            dr["objectid2"] = newobj.NodeCode;
                            dr["objectid1"] = ((ProTrans)dbval_object).ProTransID;
                            dr["reltype"] = "PROTRANS_DOC";
                            if (dt.Rows.Count > 0)
                            {
                                dr["doc_id"] = dt.Rows[0]["doc_id"];
                                dr["dok_ref"] = dt.Rows[0]["dok_ref"];
                                dr["dok_tittel"] = dt.Rows[0]["dok_tittel"];
                                dr["dok_type"] = dt.Rows[0]["dok_type"];
                                dr["dok_filnavn"] = dt.Rows[0]["dok_filnavn"];
                            }
                            FormDataSet.Tables["objekt_rel_d"].Rows.Add(dr);
                        }
                    }
                    return;
                }
            }
            else if (je.EventType == "Delete")
            {
                ((GridView)griddoc.MainView).DeleteSelectedRows();
            }
        }

        /// <summary>
        /// Same shape as the document handler, but it fills objekt_rel_i rows with reltype
        /// PROTRANS_IMAGE. A new image is created with cStartData.DefaultMetatype and kept only
        /// when SaveNewDocObject returns OK. Picking existing images uses the "MDB" list, and a
        /// missing media privilege throws a plain Exception.
        /// </summary>
        private void gridimg_jttoolbarclicked(object sender, EventArgs e)
        {
            if (NewobjectNotSaved)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SaveBeforeAddDocImg"), cStartData.JTFormTitle);
                return;
            }

            cJTEventArgs je = (cJTEventArgs)e;
            if (je.EventType.StartsWith("NewRel"))
            {
                ArrayList newitemlist = null;

                if (je.EventType == "NewRel_Image")
                {
                    if (cStartData.CheckUpdatePriv("media"))
                    {

                        cJTSaveDocObject js = new cJTSaveDocObject(ActiveDatabase.DatabaseHandler);
                        int docId = 0;
                        string dbret = js.SaveNewDocObject(cStartData.DefaultMetatype, 0, ref docId, "IMAGE", "Image");
                        if (dbret == "OK")
                        {
                            newitemlist = js.SavedDocObjects;
                        }
                    }
                    else
                    {
                        throw new Exception("NoPrivilegies");

                    }
                }
                else if (je.EventType == "NewRel_ImageFromDB")
                {
                    if (cStartData.CheckSelectPriv("media"))
                    {
                        newitemlist = cWinFunctions.ShowLOV(ActiveDatabase.DatabaseHandler, "", "MDB");
                    }
                    else
                    {
                        throw new Exception("NoPrivilegies");
                    }
                }

                if (newitemlist != null && newitemlist.Count > 0)
                {
                    for (int i = 0; i < newitemlist.Count; i++)
                    {
                        cNodeType newobj = newitemlist[i] as cNodeType ?? (cNodeType)(WELDEBEX.cNodeType)newitemlist[i];
                        if (newobj != null)
                        {
                            DataRow dr = FormDataSet.Tables["objekt_rel_i"].NewRow();
                            int image_id = 0;
                            // image_id is read from the document row; a non-OK result stops the
                            // loop with a DatabaseException. The row then stores that id and the
                            // thumbnail bytes cImages returns for it.
                            string dbret = ActiveDatabase.DatabaseHandler.GetInteger("select image_id from t110dok_dokument where objectid = " + newobj.NodeCode, ref image_id);
                            if (dbret != "OK")
                            {
                                throw new DatabaseException(dbret);
                            }

                            dr["objectid2"] = newobj.NodeCode;
                            dr["objectid1"] = ((ProTrans)dbval_object).ProTransID;
                            dr["reltype"] = "PROTRANS_IMAGE";
                            dr["image_id"] = image_id;
                            dr["image"] = cImages.GetThumbnailToByte(ActiveDatabase.DatabaseHandler, "" + image_id, out dbret);

                            FormDataSet.Tables["objekt_rel_i"].Rows.Add(dr);
                        }
                    }
                    return;
                }
            }

            else if (je.EventType == "Delete")
            {
                ((GridView)gridimg.MainView).DeleteSelectedRows();
            }
        }

        #region Implementering av interfaceproperities

        /// <summary>
        /// Returns Save's result, so true only after validation, the object save and the commit all
        /// succeeded.
        /// </summary>
        public bool SaveForm()
        {
            return Save();
        }

        public override bool Save()
        {
            bool _OK = false;
            try
            {
                // Gjør klart til save
                PostFormDataSet();

                // Each step returns "OK" or an error text, and any other text becomes a
                // DatabaseException that ends the chain. So SetProGroundRelFields runs only after
                // validation passes, and Commit runs only after dbval_object.Save succeeded.
                string result = ValidateForm("Save");
                if (result != "OK")
                {
                    throw new DatabaseException(result);
                }

                // Works on the protransrel table after all grid edits are in the DataSet and
                // before the object is saved.
                string dbret = ProGroundGrid.SetProGroundRelFields(FormDataSet, "protransrel");
                if (dbret != "OK")
                {
                    throw new DatabaseException(dbret);
                }

                dbret = dbval_object.Save();
                if (dbret != "OK")
                {
                    throw new DatabaseException(dbret);
                }

                ActiveDatabase.DatabaseHandler.Commit();
                // Clearing the flag after the commit unlocks the document and image toolbars for a
                // transaction that was new.
                NewobjectNotSaved = false;
                _OK = true;
            }
            catch (DatabaseException dbex)
            {
                // An empty message shows nothing, but the caller still gets false.
                if (dbex.DatabaseMessage.Length > 0)
                {
                    cUserMessage.ShowMessage(dbex.DatabaseMessage);
                }
                _OK = false;
            }
            return _OK;
        }

        /// <summary>
        /// Asks before closing when there are unsaved changes. "Yes" saves, "No" discards the
        /// changes, and "Cancel" or a failed save returns false and keeps the form open.
        /// </summary>
        public bool SaveFormChanges()
        {
            bool _ok = true;
            PostFormDataSet();

            // With no pending changes the user is not asked and the method returns true.
            if (FormDataSet.HasChanges())
            {
                string result = "Yes";
                result = cUserMessage.AskMessageYesNoCancel(cJTApplicationText.GetUserMessage("ASKSAVE"), cStartData.JTFormTitle);
                if (result == "Yes")
                {
                    _ok = SaveForm();
                }
                else if (result == "Cancel")
                    _ok = false;
            }
            return _ok;
        }

        public void SetReadOnly(bool b_ro)
        {
        }

        public bool Close()
        {
            // Closing goes through the same prompt and save as SaveFormChanges, and its result
            // passes through unchanged.
            return SaveFormChanges();
        }
        public string ObjectUserPriv()
        {
            // Returns "Slett" for every object; it reads neither the object's data nor any
            // privilege.
            return "Slett";
        }

        private void det_tstr_ItemClicked(object sender, EventArgs e)
        {
            // Only the item tagged "Save" acts. The bool result is dropped because Save already
            // shows any error itself.
            if (((ItemClickEventArgs)e).Item.Tag.ToString() == "Save")
            {
                this.SaveForm();
            }
        }

        public void UpdateForm(FDVSQL.cNodeType jtnode)
        {

        }
        #endregion

        /// <summary>
        /// The steps run in a fixed order: the node is normalised, the toolbar built, the object
        /// loaded, new relation rows prefilled, and only then is the panel built on the loaded
        /// DataSet. The grids are found by layout name before SetupGridControls renames them. When
        /// the object has no protrans row, the form disposes itself instead of building a panel.
        /// </summary>
        public ProTransForm(DatabaseHandler conn, FDVSQL.cNodeType in_jtnode, string s_category, string s_objevent)
            : base(conn, in_jtnode, s_category, s_objevent)
        {
            var innodec = in_jtnode;

            // Hvis rotnoden er valgt, må det opprettes ny node
            if (innodec.ObjectCategory.EndsWith("ROOT") || innodec.ObjectCategory.StartsWith("ECOORG"))
            {
                innodec = new cNodeType();

                if (s_objevent.StartsWith("New_"))
                {
                    innodec.ParentCategory = in_jtnode.ObjectCategory;
                    // Substring(4) drops "New_", so "New_PROTRANSK" gives the category
                    // "PROTRANSK".
                    innodec.ObjectCategory = s_objevent.Substring(4);
                    innodec.ParentNodeCode = in_jtnode.NodeCode;
                }
            }

            det_tstr = new cJTDevExToolStrip(ActiveDatabase.DatabaseHandler, "MANUAL", "Get", innodec);
            det_tstr.Name = "det_tstr";
            det_tstr.AddToolbarItem("Save", cJTApplicationText.GetUserMessage("MSave"), "SaveSmall");

            det_tstr.ItemClicked += new EventHandler(det_tstr_ItemClicked);
            det_tstr.Dock = DockStyle.Top;
            this.Controls.Add(det_tstr);

            //transtype hentes likevel fra objektet
            if (s_category == "PROTRANSS" || s_objevent == "New_PROTRANSS")
                transtype = "S";
            else if (s_category == "PROTRANSK" || s_objevent == "New_PROTRANSK")
                transtype = "K";

            // The category is forced from a New_PROTRANS event even when the node was not replaced
            // above, so ProTrans gets "PROTRANSS" or "PROTRANSK" rather than the selected node's
            // category.
            if (s_objevent.StartsWith("New_PROTRANS"))
                innodec.ObjectCategory = s_objevent.Substring(4);

            dbval_object = new ProTrans(innodec, s_objevent);

            if (dbval_object.DSObject != null && dbval_object.DSObject.Tables["protrans"] != null && dbval_object.DSObject.Tables["protrans"].Rows.Count > 0)
            {
                // kjop_salg on the loaded row wins over the value taken from the category and the
                // event.
                transtype = dbval_object.DSObject.Tables["protrans"].Rows[0]["kjop_salg"].ToString();

                if (innodec != null && s_objevent.StartsWith("New"))
                {
                    // Setter inn ny rad i FormDataSetTable.TableProTransRel

                    string sqlstr = "";
                    if (innodec.ObjectCategory == "PRO")
                    {
                        // The left joins return one row per ground linked to the property, and one
                        // row with empty ground columns when it has none. For example, a property
                        // on three grounds gives three protransrel rows. Single quotes in the code
                        // are doubled inside the literal.
                        sqlstr = "select pro.pro_code, (select zip_township from prozip where prozip_code = pro.prozip_code) as zip_township, (select municipality from promunic where promunic_code = pro.promunic_code) as municipality, (select name from protown where protown_code = pro.protown_code) as protown, proground.proground_code, proground.komm, proground.gnr, proground.bnr, proground.snr, proground.fnr, proground.name from pro left outer join proproground on pro.pro_code = proproground.pro_code left outer join proground on proproground.proground_code = proground.proground_code where pro.pro_code = '" + (innodec.NodeCode ?? "").Replace("'", "''") + "'";
                    }
                    else if (innodec.ObjectCategory == "PROGROUND" || innodec.ParentCategory == "PROGROUND")
                    {
                        // A ground, or a new node whose parent is a ground, yields just its own
                        // ground row; zip_township and protown are selected as null.
                        sqlstr = "select proground.proground_code, null as zip_township, (select municipality from promunic where promunic_code = proground.promunic_code) as municipality, null as protown, proground.komm, proground.gnr, proground.bnr, proground.snr, proground.fnr, proground.name from proground where proground_code = '" + (innodec.NodeCode ?? "").Replace("'", "''") + "'";
                    }

                    if (sqlstr.Length > 0)
                    {
                        DataTable tblprotransrel = dbval_object.DSObject.Tables["protransrel"];

                        DataTable dtpro = HelpClasses.GetDataTable(sqlstr);

                        if (dtpro.Rows.Count > 0)
                        {
                            foreach (DataRow drow in dtpro.Rows)
                            {
                                DataRow dr = tblprotransrel.NewRow();
                                foreach (DataColumn dc in dtpro.Columns)
                                {
                                    // Only columns that exist in protransrel are copied, so extra
                                    // query columns are skipped rather than raising an error.
                                    if (dr.Table.Columns.Contains(dc.ColumnName))
                                    {
                                        dr[dc.ColumnName] = drow[dc.ColumnName];
                                    }
                                }
                                tblprotransrel.Rows.Add(dr);
                            }
                        }
                    }
                    // Set for any new event that loaded a row, whether or not relations were
                    // prefilled, and cleared only by a successful Save.
                    NewobjectNotSaved = true;
                }

                // The layout name is "PROTRANS" plus transtype, so S and K transactions get
                // different layouts. "protrans" names the main table for the panel.
                pan_detpanel = new cDetPanel(ActiveDatabase.DatabaseHandler, null, dbval_object, "PROTRANS" + transtype, "STD", (string)null, "protrans");
                pan_detpanel.Dock = DockStyle.Fill;
                this.Controls.Add(pan_detpanel);
                this.Controls.Add(det_tstr);
                pan_detpanel.UpdatePanelBinding(dbval_object.DSObject);

                if (pan_detpanel != null)
                {
                    if (pan_detpanel.ListGrids.Count > 0)
                    {
                        for (int gridno = 0; gridno < pan_detpanel.ListGrids.Count; gridno++)
                        {
                            // Grids are matched by upper-cased layout name. A grid the layout
                            // lacks leaves its field null, which SetupGridControls checks before
                            // touching it.
                            if (((Control)pan_detpanel.ListGrids[gridno]).Name.ToUpper() == "DOC_U")
                            {
                                griddoc = (cJTDetailGridControl)pan_detpanel.ListGrids[gridno];
                            }
                            else if (((Control)pan_detpanel.ListGrids[gridno]).Name.ToUpper() == "IMAGE_U")
                            {
                                gridimg = (cJTDetailGridControl)pan_detpanel.ListGrids[gridno];
                            }
                            else if (((Control)pan_detpanel.ListGrids[gridno]).Name.ToUpper() == "PROTRANSREL")
                            {
                                gridprotrans = (cJTDetailGridControl)pan_detpanel.ListGrids[gridno];
                            }
                            else if (((Control)pan_detpanel.ListGrids[gridno]).Name.ToUpper() == "PROTRANSREP")
                            {
                                gridprotransrep = (cJTDetailGridControl)pan_detpanel.ListGrids[gridno];
                            }
                            else if (((Control)pan_detpanel.ListGrids[gridno]).Name.ToUpper() == "PROTRANSLOG")
                            {
                                gridprotranslog = (cJTDetailGridControl)pan_detpanel.ListGrids[gridno];
                            }
                            else if (((Control)pan_detpanel.ListGrids[gridno]).Name.ToUpper() == "PROTRANS_CHECKLIST")
                            {
                                gridprotranschecklist = (cJTDetailGridControl)pan_detpanel.ListGrids[gridno];
                            }
                            else if (((Control)pan_detpanel.ListGrids[gridno]).Name.ToUpper() == "PROTRANSREL_PRO")
                            {
                                gridprotrans_pro = (cJTDetailGridControl)pan_detpanel.ListGrids[gridno];
                            }
                            else if (((Control)pan_detpanel.ListGrids[gridno]).Name.ToUpper() == "PROTRANSREL_BLD")
                            {
                                gridprotrans_bld = (cJTDetailGridControl)pan_detpanel.ListGrids[gridno];
                            }
                            else if (((Control)pan_detpanel.ListGrids[gridno]).Name.ToUpper() == "PROTRANSREL_LAND")
                            {
                                gridprotrans_land = (cJTDetailGridControl)pan_detpanel.ListGrids[gridno];
                            }
                            else if (((Control)pan_detpanel.ListGrids[gridno]).Name.ToUpper() == "PROTRANSREL_FLOOR")
                            {
                                gridprotrans_floor = (cJTDetailGridControl)pan_detpanel.ListGrids[gridno];
                            }
                            else if (((Control)pan_detpanel.ListGrids[gridno]).Name.ToUpper() == "PROTRANSREL_FLAT")
                            {
                                gridprotrans_flat = (cJTDetailGridControl)pan_detpanel.ListGrids[gridno];
                            }
                        }
                    }

                    // This call must follow the lookup: SetupGridControls renames each grid and
                    // attaches handlers that use the fields just filled.
                    SetupGridControls();
                    SetupTextControls();
                    // Oppdaterer skjemastørrelse til å passe med detaljpanel og knapperad
                    Size = new Size(pan_detpanel.WorkWidth, pan_detpanel.WorkHeight);
                    // Both the outer size and the client area are set from the panel's work width
                    // and height.
                    ClientSize = new Size(pan_detpanel.WorkWidth, pan_detpanel.WorkHeight);
                }
                UpdatePanelData();
            }
            else
                this.Dispose();
        }
    }
}
