/*
 * Shows and edits one ground property record, held in the inherited dbval_object as a
 * GrunnEiendom, together with its related lists: buildings, leases, documents, images,
 * organisations, transactions, development cases, remarks, rights and an audit log. The
 * constructor builds one of two layouts. One is a summary panel with a link that opens a full
 * window. The other is a full form: it creates the data object, binds a cDetPanel to that object's
 * DataSet, takes the detail grids from the panel by control name and then wires their events in
 * SetupGridControls. The grid handlers do two kinds of work. Some add or delete rows in the
 * inherited FormDataSet. Others raise cJTEvent events that open other forms and then reload the
 * matching list through a GrunnEiendom Get method called with true. Saving runs from
 * SaveFormChanges or Close to SaveForm, which validates, posts pending edits, checks the fields
 * required for export, flushes each grid's editor, saves the object and locks the cadastral
 * fields.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL.Objektklasser;
using FDVSQL;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix
{
    /// <summary>
    /// Form for one ground property. It implements IISYPropertyForm, so windows that host it can
    /// call its Close before they close.
    /// </summary>
    public class GrunnEiendomUI : cForm, IISYPropertyForm
    {
        /// <summary>
        /// Title text is the loaded object's ProGroundName, read through a cast of dbval_object to
        /// GrunnEiendom.
        /// </summary>
        public string ISYTitle
        {
            get { return ((GrunnEiendom)dbval_object).ProGroundName; }
        }

        /// <summary>
        /// Fixed category code, the same code used for nodes, the detail panel and the audit log
        /// query of this form.
        /// </summary>
        public string Category()
        {
            return "PROGROUND";
        }

        /// <summary>
        /// Top toolbar, created only in the full layout. Its clicks go to det_tstr_ItemClicked.
        /// </summary>
        private cJTDevExToolStrip det_tstr;
        /// <summary>
        /// In the summary layout this panel fills the form and holds the link to the full details.
        /// </summary>
        private cJTPanelControl pan_main;

        /// <summary>
        /// Each detail grid field is taken from pan_detpanel.ListGrids by control name in the
        /// constructor. A field stays null when the panel has no grid with that name, which is why
        /// SetupGridControls and SaveForm test every grid before using it.
        /// </summary>
        private cJTDetailGridControl gridlease;   // Detaljgrid
        private cJTDetailGridControl gridprobld;   // Detaljgrid
        private cJTDetailGridControl gridproorg;   // Detaljgrid
        private cJTDetailGridControl gridproground;   // Detaljgrid
        private cJTDetailGridControl gridimg;   // Detaljgrid
        private cJTDetailGridControl griddoc;   // Detaljgrid
        /// <summary>
        /// Two transaction grids. They share one double-click handler, and each one's toolbar
        /// creates a transaction with its own category code.
        /// </summary>
        private cJTDetailGridControl gridprotrans;
        private cJTDetailGridControl gridprotranss;
        private cJTDetailGridControl griddevcase;   // Detaljgrid
        /// <summary>
        /// Matched to the panel grid named BRUKSRETT, and its New action creates rights of type
        /// SUBMITTED.
        /// </summary>
        private cJTDetailGridControl gridRightsSubmitted;
        /// <summary>
        /// Matched to the panel grid named RETTIGHETER, and its New action creates rights of type
        /// RECEIVED.
        /// </summary>
        private cJTDetailGridControl gridRightsReceived;
        /// <summary>
        /// Starts empty and is filled only when the user clicks the added GetAuditLog toolbar item.
        /// </summary>
        private cJTDetailGridControl gridAuditLog;   // Detaljgrid
        private cJTDetailGridControl gridremark;

        /// <summary>
        /// Group control named MATRIKKEL, located by exact name in the constructor.
        /// </summary>
        private cJTGroupControl matrgroup;

        /// <summary>
        /// Read-only flag, changed only through SetReadOnly.
        /// </summary>
        private bool b_isreadonly = false;
        /// <summary>
        /// Node passed in the summary layout. ObjectUserPriv and lab_det_Click read it when no data
        /// object is loaded.
        /// </summary>
        private cNodeType propnode;

        private static Hashtable ht_currentlayoutid = new Hashtable();

        /// <summary>
        /// Doubles every single quote so that the value can sit inside a quoted SQL string literal,
        /// and turns null into an empty string. For example, O'Neil becomes O''Neil.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Wires each grid that the constructor found. It must run after those fields are assigned
        /// and should run once, because each call attaches the handlers again.
        /// </summary>
        private void SetupGridControls()
        {
            if (gridprobld != null)
            {
                gridprobld.Name = "gridprobld";
                // The building grid's image double-click either attaches an image to the building
                // or shows the image it already has.
                gridprobld.jtimagedoubleclick += gridprobld_jtimagedoubleclick;
                ((GridView)gridprobld.MainView).OptionsView.RowAutoHeight = true;
                gridprobld.HideToolbarItem("Delete");
                // The grid's own double-click action is removed before this form's handler is
                // attached, so that only this form's action runs.
                gridprobld.RemoveDoubleClickEvent();
                gridprobld.DoubleClick += gridprobld_DoubleClick;        // Åpner dialog i Det.panel
                gridprobld.ShowGridGroupPanel = false;
                // With HandleToolbarEvent off, the grid leaves toolbar clicks to the
                // jttoolbarclicked handler attached on the next line.
                gridprobld.HandleToolbarEvent = false;
                gridprobld.jttoolbarclicked += gridprobld_jttoolbarclicked;
            }
            if (gridlease != null)
            {
                gridlease.Name = "gridlease";
                gridlease.HideToolbarItem("Delete");
                gridlease.RemoveDoubleClickEvent();
                gridlease.DoubleClick += gridlease_DoubleClick;
                gridlease.ShowGridGroupPanel = false;
                gridlease.HandleToolbarEvent = false;
                gridlease.jttoolbarclicked += gridlease_jttoolbarclicked;
            }
            if (gridprotrans != null)
            {
                gridprotrans.Name = "gridprotrans";
                // Transactions are shown grouped by their status column.
                gridprotrans.GroupByColumn("status");
                gridprotrans.RemoveDoubleClickEvent();
                gridprotrans.DoubleClick += gridprotrans_DoubleClick;
                gridprotrans.HandleToolbarEvent = false;

                gridprotrans.HideToolbarItem("Delete");
                gridprotrans.jttoolbarclicked += gridprotrans_jttoolbarclicked;
            }
            if (gridprotranss != null)
            {
                gridprotranss.Name = "gridprotranss";
                gridprotranss.GroupByColumn("status");
                gridprotranss.RemoveDoubleClickEvent();
                // Reuses the first transaction grid's double-click handler, which reads the row
                // from the sender and so works for either grid.
                gridprotranss.DoubleClick += gridprotrans_DoubleClick;
                gridprotranss.HandleToolbarEvent = false;
                gridprotranss.HideToolbarItem("Delete");
                gridprotranss.jttoolbarclicked += gridprotranss_jttoolbarclicked;
            }
            if (gridremark != null)
            {
                gridremark.Name = "gridremark";
                // Multi-select lets the Delete action remove several remarks at once through
                // DeleteSelectedRows.
                gridremark.MultiSelect = true;
                gridremark.ShowGridGroupPanel = false;
                gridremark.HandleToolbarEvent = false;
                gridremark.jttoolbarclicked += gridremark_jttoolbarclicked;
                gridremark.RemoveDoubleClickEvent();
            }
            if (griddevcase != null)
            {
                griddevcase.Name = "griddevcase";
                griddevcase.RemoveDoubleClickEvent();
                griddevcase.DoubleClick += griddevcase_DoubleClick;
                griddevcase.HandleToolbarEvent = false;
                griddevcase.HideToolbarItem("Get");
                griddevcase.jttoolbarclicked += griddevcase_jttoolbarclicked;
            }

            if (gridproground != null)
            {
                gridproground.Name = "gridproground";
                gridproground.ShowGridGroupPanel = false;
                // The view is checked for null before the cast, because the cell-change hook needs
                // a ColumnView.
                if (gridproground.MainView != null)
                {
                    ((ColumnView)gridproground.MainView).CellValueChanged += gridproground_CellValueChanged;
                }
                // Row-change notifications from the property grid.
                gridproground.jtgridrowchanged += gridproground_jtgridrowchanged;
            }
            if (gridRightsSubmitted != null)
            {
                // The Name set here differs from the field name. Anything that looks this grid up
                // by name must use gridBruksrett.
                gridRightsSubmitted.Name = "gridBruksrett";
                gridRightsSubmitted.HandleToolbarEvent = false;
                gridRightsSubmitted.jttoolbarclicked += gridRightsSubmitted_jttoolbarclicked;
            }
            if (gridRightsReceived != null)
            {
                // Likewise, this grid is named gridRettigheter.
                gridRightsReceived.Name = "gridRettigheter";
                gridRightsReceived.HandleToolbarEvent = false;
                gridRightsReceived.jttoolbarclicked += gridRightsReceived_jttoolbarclicked;
            }
            if (griddoc != null)
            {
                griddoc.Name = "griddoc";
                ((GridView)griddoc.MainView).OptionsView.RowAutoHeight = true;
                griddoc.jttoolbarclicked += griddoc_jttoolbarclicked;
                griddoc.ShowGridGroupPanel = false;
                griddoc.HandleToolbarEvent = false;
            }
            if (gridimg != null)
            {
                gridimg.Name = "gridimg";
                gridimg.jttoolbarclicked += gridimg_jttoolbarclicked;
                gridimg.ShowGridGroupPanel = false;
                gridimg.HandleToolbarEvent = false;
            }

            if (gridproorg != null)
            {
                gridproorg.Name = "gridproorg";
                gridproorg.jttoolbarclicked += gridproorg_jttoolbarclicked;
                // InitNewRow fills the property code into each organisation row added through the
                // grid.
                if (gridproorg.MainView != null)
                {
                    ((ColumnView)gridproorg.MainView).InitNewRow += EiendomUI_InitNewRow;
                }
                gridproorg.ShowGridGroupPanel = false;
                gridproorg.HandleToolbarEvent = false;
            }

            if (gridAuditLog != null)
            {
                gridAuditLog.Name = "gridAuditLog";
                gridAuditLog.HideToolbarItem("Get");
                // Adds a custom toolbar item with the localised menu text. Its clicks reach
                // GridAuditLog_jttoolbarclicked with EventType GetAuditLog.
                string text = cJTApplicationText.GetMenuText("GetAuditLog");
                gridAuditLog.AddToolbarItem("GetAuditLog", text, "ZoomIn");
                gridAuditLog.HandleToolbarEvent = false;
                gridAuditLog.RemoveDoubleClickEvent();
                // Unlike the other grids here, the audit log keeps its group panel, so users can
                // group changes by column.
                gridAuditLog.ShowGridGroupPanel = true;
                gridAuditLog.jttoolbarclicked += GridAuditLog_jttoolbarclicked;
            }
        }

        /// <summary>
        /// Links each new organisation row to this property by writing the current ProGroundCode
        /// into proground_code as the row is created.
        /// </summary>
        private void EiendomUI_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            GridView view = (GridView)gridproorg.MainView as GridView;
            view.GetDataRow(e.RowHandle)["proground_code"] = ((GrunnEiendom)dbval_object).ProGroundCode;
            // Refreshes the view so that the code written into the data row appears at once.
            view.RefreshData();
        }

        /// <summary>
        /// Organisation toolbar. NewRel actions add a grid row, which fires EiendomUI_InitNewRow.
        /// Delete actions delete the data rows behind the selected handles.
        /// </summary>
        private void gridproorg_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs jtevent = (cJTEventArgs)e;
            if (jtevent.EventType.StartsWith("NewRel"))
            {
                ((GridView)gridproorg.MainView).AddNewRow();

            }
            else if (jtevent.EventType.StartsWith("Delete"))
            {
                int[] rows = ((GridView)gridproorg.MainView).GetSelectedRows();
                if (rows != null && rows.Length > 0)
                {
                    // Selected handles are visited from last to first, so a row leaving the view
                    // moves only handles that were already processed.
                    for (int i = rows.Length - 1; i >= 0; i--)
                    {
                        ((GridView)gridproorg.MainView).GetDataRow(rows[i]).Delete();
                    }
                }
            }
        }

        private void gridproground_jtgridrowchanged(object sender, EventArgs e)
        {
            if (gridproground.FirstSelectedRowNode != null)
            {
            }
        }



        /// <summary>
        /// When komm, gnr, bnr or snr changes and all four have values, looks up a stored proground
        /// row with the same four values. Each column in both tables that is still empty in the
        /// grid row gets that stored row's value, and filled fields are kept. For example, entering
        /// snr after komm, gnr and bnr with an empty name copies the stored name.
        /// </summary>
        private void gridproground_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // The editor is closed and the row updated first, so the DataRow already holds the
            // value just typed before it is read.
            gridproground.MainView.CloseEditor();
            gridproground.MainView.UpdateCurrentRow();

            DataRow row = ((GridView)gridproground.MainView).GetDataRow(((GridView)gridproground.MainView).FocusedRowHandle);
            if (row != null)
            {
                // The field name is lowercased so that the comparison with the four key names
                // ignores case.
                string fieldname = ((GridView)gridproground.MainView).FocusedColumn.FieldName.ToLower();
                if (fieldname == "komm" || fieldname == "gnr" || fieldname == "bnr" || fieldname == "snr")
                {
                    if (row["komm"].ToString().Length > 0 && row["gnr"].ToString().Length > 0 && row["bnr"].ToString().Length > 0 && row["snr"].ToString().Length > 0)
                    {
                        System.Data.DataTable tbl = FDVLib.HelpClasses.GetDataTable("select * from proground where komm = '" + SqlEscape(row["komm"].ToString()) + "' and gnr = '" + SqlEscape(row["gnr"].ToString()) + "' and bnr = '" + SqlEscape(row["bnr"].ToString()) + "' and snr = '" + SqlEscape(row["snr"].ToString()) + "'");
                        // Only the first matching row is used. With no match, the grid row stays
                        // as typed.
                        if (tbl.Rows.Count > 0)
                        {
                            foreach (System.Data.DataColumn col in tbl.Columns)
                            {
                                if (row.Table.Columns.Contains(col.ColumnName) && row[col.ColumnName].ToString().Length == 0)
                                {
                                    row[col.ColumnName] = tbl.Rows[0][col.ColumnName];
                                }
                            }
                            // Ends the row edit and updates the view so the copied values are
                            // committed and shown.
                            row.EndEdit();
                            gridproground.MainView.UpdateCurrentRow();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// New actions on the first transaction grid create a PROTRANSK transaction.
        /// </summary>
        private void gridprotrans_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs jtevent = (cJTEventArgs)e;
            if (jtevent.EventType.StartsWith("NewRel"))
            {
                CreateNewPropertyTransaction("PROTRANSK");
            }
            else if (jtevent.EventType.StartsWith("Delete"))
            {

            }
        }

        /// <summary>
        /// New actions on the second transaction grid create a PROTRANSS transaction.
        /// </summary>
        private void gridprotranss_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs jtevent = (cJTEventArgs)e;
            if (jtevent.EventType.StartsWith("NewRel"))
            {
                CreateNewPropertyTransaction("PROTRANSS");
            }
            else if (jtevent.EventType.StartsWith("Delete"))
            {

            }
        }

        /// <summary>
        /// Remark toolbar. New appends an empty row to the remark table in FormDataSet, and the
        /// bound grid shows it. Delete removes every selected remark.
        /// </summary>
        private void gridremark_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs jtevent = (cJTEventArgs)e;
            if (jtevent.EventType.StartsWith("NewRel"))
            {
                DataRow newrow = FormDataSet.Tables["remark"].NewRow();
                FormDataSet.Tables["remark"].Rows.Add(newrow);
            }
            else if (jtevent.EventType.StartsWith("Delete"))
            {
                ((GridView)gridremark.MainView).DeleteSelectedRows();
            }
        }

        /// <summary>
        /// Handles a double-click on a building image. A row without image_id lets the user pick
        /// one media object, makes a half-size JPEG thumbnail, stores the id and bytes in the row
        /// and writes the link for the building to the database. A row with an image opens that
        /// image in a viewer.
        /// </summary>
        private void gridprobld_jtimagedoubleclick(object sender, EventArgs e)
        {
            DataRow row = gridprobld.FirstSelectedRowNode.NodeRow;
            // Set or remove image
            if (row != null)
            {
                if (row["image_id"].ToString().Length == 0)
                {
                    ArrayList list = cWinFunctions.ShowLOV(ActiveDatabase.DatabaseHandler, "", "JTMediaS");
                    // Exactly one picked object is required. Cancelling or picking several does
                    // nothing.
                    if (list != null && list.Count == 1)
                    {
                        cNodeType lovnode = (cNodeType)list[0];
                        if (lovnode != null)
                        {
                            // Get image with correct form, convert to .jpg and save the image as byte[]

                            int image_id = 0;
                            string result = ActiveDatabase.DatabaseHandler.GetInteger("select image_id from t110dok_dokument where objectid = " + lovnode.NodeCode, ref image_id);
                            // A result other than OK becomes a DatabaseException that this handler
                            // does not catch.
                            if (result != "OK")
                            {
                                throw new DatabaseException(result);
                            }

                            row["image_id"] = image_id;

                            Image bitmap;
                            Image imgorg = cImages.GetThbForListFromDB(ActiveDatabase.DatabaseHandler, image_id.ToString());
                            int thbx = imgorg.Width;
                            int thby = imgorg.Height;
                            // Each side is halved and truncated to int, so a 201 by 150 thumbnail
                            // becomes 100 by 75.
                            int width = (int)((double)thbx * 0.5);
                            int height = (int)((double)thby * 0.5);
                            Bitmap b = new Bitmap(width, height);
                            Graphics g = Graphics.FromImage(b);

                            // Bicubic interpolation keeps the reduced image smooth.
                            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                            g.DrawImage(imgorg, 0, 0, width, height);
                            g.Dispose();

                            bitmap = b;
                            System.IO.MemoryStream ms = new System.IO.MemoryStream();
                            // The resized bitmap is encoded as JPEG into memory, and those bytes
                            // are what the row's image column stores.
                            bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);

                            row["image"] = ms.ToArray();
                            row.EndEdit();
                            // Closing the editor and updating the row lets the grid show the new
                            // thumbnail.
                            gridprobld.MainView.CloseEditor();
                            gridprobld.MainView.UpdateCurrentRow();

                            // Writes the image link for this building code to the database at
                            // once, apart from the form's Save.
                            Bygning.UpdateBuildingImage(image_id.ToString(), row["probld_code"].ToString());
                        }
                    }
                }
                else
                {
                    string docid = "0";
                    string image_id = row["image_id"].ToString();
                    docid = "";
                    int image_objectid = 0;
                    if (image_id != null && image_id.Length > 0)
                    {
                        // Finds the document object that owns this image, because one viewer needs
                        // that object id and not the image id.
                        string result = ActiveDatabase.DatabaseHandler.GetInteger("select objectid from t110dok_dokument where image_id = " + image_id, ref image_objectid);
                        if (result != "OK")
                        {
                            throw new DatabaseException(result);
                        }
                    }
                    docid = image_objectid.ToString();
                    if (docid != null && docid.Length > 0)
                    {
                        // A start-up setting picks the viewer. ShowImage takes the image id, and
                        // cShowPicture takes the document object id.
                        if (cStartData.ShowWindowsPictureViewer)
                        {
                            cShowDocument.ShowImage(ActiveDatabase.DatabaseHandler, Convert.ToInt32(image_id));
                        }
                        else
                        {
                            cShowPicture frmshowpict = null;
                            frmshowpict = new cShowPicture(ActiveDatabase.DatabaseHandler, docid);
                            if (frmshowpict != null)
                            {
                                // The picture dialog is modal and is disposed as soon as it
                                // closes.
                                frmshowpict.ShowDialog();
                            }
                            frmshowpict.Dispose();
                            frmshowpict = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the first selected transaction from whichever transaction grid raised the event,
        /// shown in a ProTransForm in Get mode inside a modal ribbon window titled with the row's
        /// beskrivelse. A wait dialog covers the loading, and errors while building are shown as
        /// messages.
        /// </summary>
        private void gridprotrans_DoubleClick(object sender, EventArgs e)
        {
            System.Data.DataRow row = ((cJTDetailGridControl)sender).FirstSelectedRowNode.NodeRow;
            if (row != null)
            {
                cJTRibbonFormWindow frm = new cJTRibbonFormWindow();
                frm.InitializeRibbonForm("LOVSTD");
                JTWaitForm waitdialog = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));
                try
                {
                    waitdialog.Show();
                    waitdialog.Refresh();

                    cNodeType node = new cNodeType();
                    node.NodeCode = row["protrans_id"].ToString();
                    node.ObjectCategory = "PROTRANS";

                    cForm newform;
                    // The transaction form is built from a PROTRANS node whose code is the row's
                    // protrans_id.
                    newform = new QuadaNix.Egenskapsbilder.ProTransForm(ActiveDatabase.DatabaseHandler, node, "PROTRANS", "Get");
                    if (newform != null)
                    {
                        newform.Dock = DockStyle.Fill;
                        frm.Size = new Size(1600, 1200);
                        frm.ClientSize = new Size(1000, 800);
                        frm.Text = row["beskrivelse"].ToString();
                        frm.Controls.Add(newform);
                        frm.AddRibbon();
                        // The closing hook lets the inner form's Close refuse closing when the
                        // user cancels saving.
                        frm.FormClosing += frm_FormClosing;
                    }
                }
                catch (Exception ex)
                {
                    cUserMessage.ShowMessage(ex.Message);
                }
                finally
                {
                    // The wait dialog is closed in finally, whether or not building the form
                    // failed.
                    waitdialog.Close();
                }
                frm.ShowDialog();
            }
        }

        private void gridlease_DoubleClick(object sender, EventArgs e)
        {
            ShowLealease();
        }

        /// <summary>
        /// Opens the selected lease by lealease_id in a LeiekontraktUI in Get mode, not docked,
        /// inside a modal ribbon window sized 20 pixels larger than the control. The title joins
        /// lease_ident and description, and the control's Close is called after the dialog returns.
        /// </summary>
        private void ShowLealease()
        {
            if (gridlease.FirstSelectedRowNode != null)
            {
                DataRow row = gridlease.FirstSelectedRowNode.NodeRow;
                if (row != null)
                {
                    cNodeType lr = new cNodeType();
                    lr.NodeCode = row["lealease_id"].ToString();

                    cJTRibbonFormWindow frm = new cJTRibbonFormWindow();
                    frm.InitializeRibbonForm("LOVSTD");

                    XtraUserControl ctrl = new LeiekontraktUI(lr, "Get", false);
                    ctrl.Dock = DockStyle.Fill;
                    frm.Size = new Size(ctrl.Width + 20, ctrl.Height + 20);
                    frm.ClientSize = new Size(ctrl.Width + 20, ctrl.Height + 20);
                    frm.Text = row["lease_ident"].ToString() + " " + row["description"].ToString();
                    frm.Controls.Add(ctrl);
                    frm.AddRibbon();
                    frm.ShowDialog();

                    ((LeiekontraktUI)ctrl).Close();
                }
            }
        }

        /// <summary>
        /// Raises a Get event for the selected building by probld_code. Unlike
        /// gridprobld_DoubleClick, it does not first check that the probld table has that code.
        /// </summary>
        private void ShowBuilding()
        {
            if (gridprobld.FirstSelectedRowNode != null)
            {
                DataRow row = gridprobld.FirstSelectedRowNode.NodeRow;
                if (row != null)
                {
                    cNodeType probldnode = new cNodeType();
                    probldnode.NodeCode = row["probld_code"].ToString();
                    probldnode.ObjectCategory = "PROBLD";
                    cJTEvent jtevent = new cJTEvent();
                    jtevent.PerformEvent("Get", probldnode);
                }
            }
        }

        /// <summary>
        /// New creates rights of type SUBMITTED. Delete removes the selected rows from the grid's
        /// data.
        /// </summary>
        private void gridRightsSubmitted_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs jtevent = (cJTEventArgs)e;
            if (jtevent.EventType.StartsWith("NewRel"))
            {
                CreateRights("SUBMITTED");
            }
            else if (jtevent.EventType.StartsWith("Delete"))
            {
                ((GridView)gridRightsSubmitted.MainView).DeleteSelectedRows();
            }
        }

        /// <summary>
        /// New creates rights of type RECEIVED. Delete removes the selected rows from the grid's
        /// data.
        /// </summary>
        private void gridRightsReceived_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs jtevent = (cJTEventArgs)e;
            if (jtevent.EventType.StartsWith("NewRel"))
            {
                CreateRights("RECEIVED");
            }
            else if (jtevent.EventType.StartsWith("Delete"))
            {
                ((GridView)gridRightsReceived.MainView).DeleteSelectedRows();
            }
        }

        /// <summary>
        /// Document toolbar. New document, link or template events need update privilege on
        /// dokument and create a document object. NewRel_DocFromDB needs select privilege and lets
        /// the user pick stored documents. Each resulting node adds a PROGROUND_DOC relation row to
        /// objekt_rel_tekst_d. Only an exact Delete event removes the selected rows.
        /// </summary>
        private void griddoc_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs jtevent = (cJTEventArgs)e;
            if (jtevent.EventType.StartsWith("NewRel"))
            {
                ArrayList list = null;
                if (jtevent.EventType == "NewRel_Doc" || jtevent.EventType == "NewRel_DocLink" || jtevent.EventType == "NewRel_DocTemplate")
                {
                    if (cStartData.CheckUpdatePriv("dokument"))
                    {
                        cJTSaveDocObject jtsaveob = new cJTSaveDocObject(ActiveDatabase.DatabaseHandler);
                        int objectid = 0;
                        // Substring(7) drops the seven characters of NewRel_, so for example
                        // NewRel_DocLink passes DocLink as the kind of object to create.
                        string result = jtsaveob.SaveNewDocObject("STD", 0, ref objectid, "DOCUMENT", jtevent.EventType.Substring(7));
                        if (result != "OK")
                        {
                            throw new DatabaseException(result);
                        }
                        list = jtsaveob.SavedDocObjects;
                    }
                    else
                    {
                        // A missing privilege throws, and this handler does not catch the
                        // exception.
                        throw new Exception("NoPrivilegies");
                    }
                }
                else if (jtevent.EventType == "NewRel_DocFromDB")
                {
                    if (cStartData.CheckSelectPriv("dokument"))
                    {
                        list = cWinFunctions.ShowLOV(ActiveDatabase.DatabaseHandler, "", "JTDocS");
                    }
                    else
                    {
                        throw new Exception("NoPrivilegies");
                    }
                }

                // A NewRel event other than the four named ones leaves list null, and nothing is
                // added.
                if (list != null && list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        cNodeType docnode = (cNodeType)list[i];
                        if (docnode != null)
                        {
                            // kode_1 holds the property code and kode_2 holds the document object
                            // id, which together link the two.
                            DataRow newrow = FormDataSet.Tables["objekt_rel_tekst_d"].NewRow();

                            DataTable tbl = new DataTable();
                            string result = ActiveDatabase.DatabaseHandler.GetDataTable(tbl, "select doc_id, dok_ref, rev, dok_tittel, dok_type, dok_filnavn from t110dok_dokument where objectid = " + docnode.NodeCode);
                            if (result != "OK")
                            {
                                throw new DatabaseException(result);
                            }

                            newrow["kode_2"] = docnode.NodeCode;
                            newrow["kode_1"] = ((GrunnEiendom)dbval_object).ProGroundCode;
                            newrow["reltype"] = "PROGROUND_DOC";
                            // When the document lookup returns no row, the relation row is still
                            // added, holding only the codes and reltype.
                            if (tbl.Rows.Count > 0)
                            {
                                newrow["doc_id"] = tbl.Rows[0]["doc_id"];
                                newrow["dok_ref"] = tbl.Rows[0]["dok_ref"];
                                newrow["rev"] = tbl.Rows[0]["rev"];
                                newrow["dok_tittel"] = tbl.Rows[0]["dok_tittel"];
                                newrow["dok_type"] = tbl.Rows[0]["dok_type"];
                                newrow["dok_filnavn"] = tbl.Rows[0]["dok_filnavn"];

                                // An icon is stored only when the document has a file name. It is
                                // chosen from that name and saved as PNG bytes.
                                if (tbl.Rows[0]["dok_filnavn"].ToString().Length > 0)
                                {
                                    Image img = WelriLix.cFDVImageRes.GetJTImage(cFunctions.GetDocumentFileIcon(tbl.Rows[0]["dok_filnavn"].ToString(), false));
                                    System.IO.MemoryStream ms = new System.IO.MemoryStream();
                                    img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                                    newrow["icon"] = ms.ToArray();
                                }
                            }
                            FormDataSet.Tables["objekt_rel_tekst_d"].Rows.Add(newrow);
                        }
                    }
                }
            }
            else if (jtevent.EventType == "Delete")
            {
                ((GridView)griddoc.MainView).DeleteSelectedRows();
            }
        }

        /// <summary>
        /// Image toolbar. NewRel_Image needs update privilege on media and saves a new image object
        /// with the default metatype. If that save does not return OK, list stays null and nothing
        /// happens. NewRel_ImageFromDB needs select privilege and opens a picker. Each node adds a
        /// PROGROUND_IMAGE row with image id and thumbnail bytes to objekt_rel_tekst_i.
        /// </summary>
        private void gridimg_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs jtevent = (cJTEventArgs)e;
            if (jtevent.EventType.StartsWith("NewRel"))
            {
                ArrayList list = null;
                if (jtevent.EventType == "NewRel_Image")
                {
                    if (cStartData.CheckUpdatePriv("media"))
                    {
                        cJTSaveDocObject jtsaveob = new cJTSaveDocObject(ActiveDatabase.DatabaseHandler);
                        int image_id = 0;
                        if (jtsaveob.SaveNewDocObject(cStartData.DefaultMetatype, 0, ref image_id, "IMAGE", "Image") == "OK")
                        {
                            list = jtsaveob.SavedDocObjects;
                        }
                    }
                    else
                    {
                        throw new Exception("NoPrivilegies");
                    }
                }
                else if (jtevent.EventType == "NewRel_ImageFromDB")
                {
                    if (cStartData.CheckSelectPriv("media"))
                    {
                        list = cWinFunctions.ShowLOV(ActiveDatabase.DatabaseHandler, "", "MDB");
                    }
                    else
                    {
                        throw new Exception("NoPrivilegies");
                    }
                }

                if (list != null && list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        cNodeType docnode = (cNodeType)list[i];
                        if (docnode != null)
                        {
                            DataRow newrow = FormDataSet.Tables["objekt_rel_tekst_i"].NewRow();
                            int image_id = 0;
                            // Each picked object's image_id is looked up, and a failed lookup
                            // throws out of the handler.
                            string result = ActiveDatabase.DatabaseHandler.GetInteger("select image_id from t110dok_dokument where objectid = " + docnode.NodeCode, ref image_id);
                            if (result != "OK")
                            {
                                throw new DatabaseException(result);
                            }

                            newrow["kode_2"] = docnode.NodeCode;
                            newrow["kode_1"] = ((GrunnEiendom)dbval_object).ProGroundCode;
                            newrow["reltype"] = "PROGROUND_IMAGE";
                            newrow["image_id"] = image_id;
                            newrow["image"] = cImages.GetThumbnailToByte(ActiveDatabase.DatabaseHandler, image_id.ToString(), out result);
                            FormDataSet.Tables["objekt_rel_tekst_i"].Rows.Add(newrow);
                        }
                    }
                }
            }
            else if (jtevent.EventType == "Delete")
            {
                ((GridView)gridimg.MainView).DeleteSelectedRows();
            }
        }

        /// <summary>
        /// Building toolbar. New raises New_PROBLD with a dialog and a node built from this
        /// property's row, then reloads the buildings. Delete removes the first selected building
        /// from the database at once, not at Save, then reloads. ShowDetails or Get opens the
        /// selected building.
        /// </summary>
        private void gridprobld_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs jtevent = (cJTEventArgs)e;
            if (jtevent.EventType.StartsWith("NewRel"))
            {
                cJTEvent jtevt = new cJTEvent();
                jtevt.ShowDialog = true;
                ArrayList args = new ArrayList();
                // The form works on the first proground row, and that row becomes the parent node
                // passed to the new building.
                DataRow row = FormDataSet.Tables["proground"].Rows[0];
                cNodeType jtnode = new cNodeType(ActiveDatabase.DatabaseHandler, row, row.Table.TableName);
                args.Add(jtnode);
                jtevt.PerformEvent("New_PROBLD", args);
                ((GrunnEiendom)dbval_object).GetBuildings(((GrunnEiendom)dbval_object).ProGroundCode, true);
            }
            else if (jtevent.EventType.StartsWith("Delete"))
            {
                if (gridprobld.FirstSelectedRowNode != null)
                {
                    string result = cISYObject.DeleteObject(ActiveDatabase.DatabaseHandler, gridprobld.FirstSelectedRowNode);
                    if (result != "OK")
                    {
                        throw new DatabaseException(result);
                    }
                    ((GrunnEiendom)dbval_object).GetBuildings(((GrunnEiendom)dbval_object).ProGroundCode, true);
                }
            }
            else if (jtevent.EventType.StartsWith("ShowDetails") || jtevent.EventType == "Get")
            {
                ShowBuilding();
            }
        }

        private void LeiekontraktUI_EditValueChanged(Object sender, EventArgs e)
        {

        }
        private void LeiekontraktUI_CellValueChanged(Object sender, CellValueChangedEventArgs e)
        {

        }

        /// <summary>
        /// Lease toolbar. A NewRel event or New_LEALEASE raises New_LEALEASE with a dialog for this
        /// property, then reloads the contracts with GetContracts. ShowDetails or Get opens the
        /// selected lease.
        /// </summary>
        private void gridlease_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs jtevent = (cJTEventArgs)e;
            if (jtevent.EventType.StartsWith("NewRel") || jtevent.EventType == "New_LEALEASE")
            {
                cJTEvent jtevt = new cJTEvent();
                jtevt.ShowDialog = true;
                ArrayList args = new ArrayList();
                DataRow row = FormDataSet.Tables["proground"].Rows[0];
                cNodeType jtnode = new cNodeType(ActiveDatabase.DatabaseHandler, row, row.Table.TableName);
                args.Add(jtnode);
                jtevt.PerformEvent("New_LEALEASE", args);
                ((GrunnEiendom)dbval_object).GetContracts(((GrunnEiendom)dbval_object).ProGroundCode, true);
            }
            else if (jtevent.EventType.StartsWith("ShowDetails") || jtevent.EventType == "Get")
            {
                ShowLealease();
            }
        }
        /// <summary>
        /// The clicked item's Tag holds its menu code. Save calls SaveForm, which shows its own
        /// messages. Edit raises a Get event for this property code with NodeEvent set to Edit.
        /// </summary>
        private void det_tstr_ItemClicked(object sender, EventArgs e)
        {
            string mnucode = ((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag.ToString();
            if (mnucode == "Save")
            {
                SaveForm();
            }
            else if (mnucode == "SaveLayout")
            {

            }
            else if (mnucode == "FetchLayout")
            {
            }
            else if (mnucode == "Edit")
            {
                cJTEvent jtevent = new cJTEvent();
                cNodeType node = new cNodeType();
                node.NodeCode = ((GrunnEiendom)dbval_object).ProGroundCode;
                node.NodeEvent = "Edit";
                node.ObjectCategory = "PROGROUND";
                ArrayList list = new ArrayList();
                list.Add(node);
                jtevent.PerformEvent("Get", list);
            }
        }

        /// <summary>
        /// Right-click action on the property thumbnail. It lets the user pick one media object,
        /// looks up its image_id, writes it as text into the proground row and refreshes the panel
        /// picture. The row is changed only when the proground table has exactly one row. Errors
        /// are shown as messages and do not leave the handler.
        /// </summary>
        private void mnu_image_Click(System.Object sender, System.EventArgs e)
        {
            string result = "OK";
            try
            {
                ArrayList list = cWinFunctions.ShowLOV(ActiveDatabase.DatabaseHandler, "", "JTMediaS");
                if (list != null && list.Count == 1)
                {
                    cNodeType lovnode = (cNodeType)list[0];
                    if (lovnode != null)
                    {
                        int image_id = 0;
                        result = ActiveDatabase.DatabaseHandler.GetInteger("select image_id from t110dok_dokument where objectid = " + lovnode.NodeCode, ref image_id);
                        if (result != "OK")
                        {
                            throw new DatabaseException(result);
                        }
                        // The write happens only when the proground table exists and holds exactly
                        // one row.
                        if (dbval_object.DSObject.Tables["proground"] != null && dbval_object.DSObject.Tables["proground"].Rows.Count == 1)
                        {
                            dbval_object.DSObject.Tables["proground"].Rows[0]["image_id"] = image_id.ToString();
                            pan_detpanel.UpdatePicture(image_id.ToString());
                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Development case toolbar. A NewRel event or New_DEVCASE raises New_DEVCASE with a dialog
        /// for this property and reloads the cases with GetDevCase. ShowDetails or Get opens the
        /// selected case.
        /// </summary>
        private void griddevcase_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs jtevent = (cJTEventArgs)e;
            if (jtevent.EventType.StartsWith("NewRel") || jtevent.EventType == "New_DEVCASE")
            {
                cJTEvent jtevt = new cJTEvent();
                jtevt.ShowDialog = true;
                ArrayList args = new ArrayList();
                DataRow row = FormDataSet.Tables["proground"].Rows[0];
                cNodeType jtnode = new cNodeType(ActiveDatabase.DatabaseHandler, row, row.Table.TableName);
                args.Add(jtnode);
                jtevt.PerformEvent("New_DEVCASE", args);
                ((GrunnEiendom)dbval_object).GetDevCase(((GrunnEiendom)dbval_object).ProGroundCode, true);
            }
            else if (jtevent.EventType.StartsWith("Delete"))
            {

            }
            else if (jtevent.EventType.StartsWith("ShowDetails") || jtevent.EventType == "Get")
            {
                ShowDevCase();
            }
        }

        private void griddevcase_DoubleClick(object sender, EventArgs e)
        {
            ShowDevCase();
        }

        /// <summary>
        /// With no selection, the null-conditional gives a null row and nothing happens. Otherwise
        /// it raises Get for a DEVCASE node keyed by t277utviklingssak_id.
        /// </summary>
        private void ShowDevCase()
        {
            DataRow row = griddevcase.FirstSelectedRowNode?.NodeRow;
            if (row != null)
            {
                cNodeType devcasenode = new cNodeType();
                devcasenode.NodeCode = row["t277utviklingssak_id"].ToString();
                devcasenode.ObjectCategory = "DEVCASE";
                ArrayList args = new ArrayList();
                args.Add(devcasenode);
                cJTEvent jtevent = new cJTEvent();
                jtevent.PerformEvent("Get", args);
            }
        }

        /// <summary>
        /// Opens a building only if the probld table has a row with its code. Otherwise it shows
        /// the BUILDINGONLYMATR message, so rows in this grid can name buildings that are not in
        /// probld.
        /// </summary>
        private void gridprobld_DoubleClick(object sender, EventArgs e)
        {
            DataRow row = gridprobld.FirstSelectedRowNode?.NodeRow;
            if (row != null)
            {
                if (FDVLib.HelpClasses.GetDBInt("select count(*) from probld where probld_code = '" + SqlEscape(row["probld_code"].ToString()) + "'") > 0)
                {
                    cNodeType probldnode = new cNodeType();
                    probldnode.NodeCode = row["probld_code"].ToString();
                    probldnode.ObjectCategory = "PROBLD";
                    cJTEvent jtevent = new cJTEvent();
                    jtevent.PerformEvent("Get", probldnode);
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("BUILDINGONLYMATR"));
                }
            }
        }

        /// <summary>
        /// Only the custom GetAuditLog item triggers loading the audit log.
        /// </summary>
        private void GridAuditLog_jttoolbarclicked(object sender, EventArgs e)
        {
            if ((e as cJTEventArgs).EventType == "GetAuditLog")
            {
                GetAuditLog();
            }
        }

        /// <summary>
        /// Henter evt logging av historiske endringer
        /// </summary>
        private void GetAuditLog()
        {
            // Loads the audit rows for this property, newest first by audit_log_id, fills in
            // missing labels, binds the table to the grid and fits the column widths. Only
            // database errors are caught and shown.
            try
            {
                Cursor.Current = Cursors.WaitCursor;


                // The property code comes from the first proground row and is escaped before it
                // goes into the query text.
                string proGroundCode = FormDataSet.Tables["proground"].Rows[0]["proground_code"].ToString();

                // The subquery takes the level 1, STD variant, PROGROUND label for each column,
                // from the column whose name ends in the user's language suffix. Columns with no
                // label get a null field_text.
                string sqlStmt = $@"select column_name, 
                                (select ledetekst_{cStartData.LangSuffix} from objektledetekster where kategori = 'PROGROUND' and nivaa = 1 and variant = 'STD' and feltnavn = audit_log.column_name) as field_text, 
                                column_old_value, 
                                column_new_value, 
                                created_by, 
                                created_date from audit_log where table_name = 'PROGROUND' and pk_1_value = '{SqlEscape(proGroundCode)}' order by audit_log_id desc";

                System.Data.DataTable tbl = new System.Data.DataTable();
                string result = ActiveDatabase.DatabaseHandler.GetDataTable(tbl, sqlStmt);
                if (result != "OK")
                {
                    throw new DatabaseException(result);
                }

                // Labels must be filled before the table is bound, so the grid shows the completed
                // texts.
                GetMissingAuditLogFieldTexts(tbl);


                //  Tilordne grid til tabellresultatet; velge format på resultatet

                gridAuditLog.DataSource = tbl;
                ((GridView)(gridAuditLog.MainView)).BestFitColumns();
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage, cStartData.JTAppMainName);
            }
        }

        /// <summary>
        /// Legger til feltetiketter for felt som mangler i ISY
        /// </summary>
        /// <param name="auditLogTable"></param>
        private void GetMissingAuditLogFieldTexts(System.Data.DataTable auditLogTable)
        {
            // Rows whose FIELD_TEXT is null get a label. NAME and KOMMENTAR use localised
            // messages, and any other column falls back to its raw column name, so a null label
            // for AREAL becomes AREAL.
            string text_name = cJTApplicationText.GetUserMessage("AuditLogGroundPropertyName");
            string text_comment = cJTApplicationText.GetUserMessage("AuditLogGroundPropertyComment");

            foreach (DataRow row in auditLogTable.Select("FIELD_TEXT is null"))
            {
                string fieldName = row["COLUMN_NAME"].ToString();
                string fieldText = "";
                if (fieldName == "NAME")
                {
                    fieldText = text_name;
                }
                else if (fieldName == "KOMMENTAR")
                {
                    fieldText = text_comment;
                }
                else
                {
                    fieldText = fieldName;
                }

                row["FIELD_TEXT"] = fieldText;
            }
            // Accepting changes marks the filled labels as unchanged, so the display-only table
            // carries no pending edits.
            auditLogTable.AcceptChanges();
        }

        /// <summary>
        /// Pushes pending edits into FormDataSet so that HasChanges and Save see them. The detail
        /// panel posts first, and its result is returned, or false when there is no panel. Then the
        /// current edit is ended for the binding of each table in the DataSet.
        /// </summary>
        protected bool PostFormDataSet()
        {
            string tablename = "";
            bool ok = false;
            if (pan_detpanel != null)
            {
                ok = pan_detpanel.PostDataChanges();
            }
            for (int i = 0; i < FormDataSet.Tables.Count; i++)
            {
                tablename = FormDataSet.Tables[i].TableName.ToString();
                this.BindingContext[FormDataSet, tablename].EndCurrentEdit();
            }
            return ok;
        }

        /// <summary>
        /// Used by UpdateForm and Close before data is replaced or the form goes away. It returns
        /// true without asking when nothing changed, and returns SaveForm's result when the user
        /// answers Yes.
        /// </summary>
        public bool SaveFormChanges()
        {
            bool ok = true;
            PostFormDataSet();      // Avslutter eventuelle aktive redigeringsmoduser, + sjekker endringer i datagridkomponenter
            if (FormDataSet.HasChanges())
            {
                string svar = "Yes";
                // The answer is "Yes", "No" or "Cancel". "No" saves nothing but still reports
                // true, so the caller goes on. Only "Cancel" or a failed save returns false.
                svar = cUserMessage.AskMessageYesNoCancel(cJTApplicationText.GetUserMessage("ASKSAVE"), cStartData.JTFormTitle);

                if (svar == "Yes")
                {
                    ok = SaveForm();
                }
                else if (svar == "Cancel")
                {
                    ok = false;
                }
            }
            return ok;
        }

        /// <summary>
        /// Saves in a fixed order: form validation, posting edits, the export check, closing each
        /// grid's editor so cell edits reach their rows, then the object's Save and locking the
        /// cadastral fields. Any exception is shown and gives false. With no data object it returns
        /// true without saving.
        /// </summary>
        public bool SaveForm()
        {
            try
            {
                string validateresult = ValidateForm("Save");
                if (validateresult != "OK")
                {
                    // A validation result other than OK is raised as a DatabaseException, so its
                    // text is shown by the catch below.
                    throw new DatabaseException(validateresult);
                }

                if (dbval_object != null)
                {
                    PostFormDataSet();
                    // A failed export check stops the save. The check has already shown its own
                    // message.
                    if (!ValidateForExport())
                    {
                        return false;
                    }

                    if (gridlease != null)
                    {
                        gridlease.MainView.CloseEditor();
                        gridlease.MainView.UpdateCurrentRow();
                    }
                    if (gridprobld != null)
                    {
                        gridprobld.MainView.CloseEditor();
                        gridprobld.MainView.UpdateCurrentRow();
                    }
                    if (gridimg != null)
                    {
                        gridimg.MainView.CloseEditor();
                        gridimg.MainView.UpdateCurrentRow();
                    }
                    if (griddoc != null)
                    {
                        griddoc.MainView.CloseEditor();
                        griddoc.MainView.UpdateCurrentRow();
                    }
                    if (gridproorg != null)
                    {
                        gridproorg.MainView.CloseEditor();
                        gridproorg.MainView.UpdateCurrentRow();
                    }
                    if (gridRightsSubmitted != null)
                    {
                        gridRightsSubmitted.MainView.CloseEditor();
                        gridRightsSubmitted.MainView.UpdateCurrentRow();
                    }
                    if (gridRightsReceived != null)
                    {
                        gridRightsReceived.MainView.CloseEditor();
                        gridRightsReceived.MainView.UpdateCurrentRow();
                    }
                    if (gridremark != null)
                    {
                        gridremark.MainView.CloseEditor();
                        gridremark.MainView.UpdateCurrentRow();
                    }

                    // The object's Save writes its DataSet. A result other than OK is raised and
                    // shown.
                    string result = ((cObject)((GrunnEiendom)dbval_object)).Save();
                    if (result != "OK")
                    {
                        throw new DatabaseException(result);
                    }
                    // After a successful save the cadastral fields are locked, whether or not the
                    // property exists in the cadastre.
                    SetMatrikkelReadOnly(true);
                }
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
                return false;
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs only when the CheckPropertyStatusForExportFields parameter is on and the property's
        /// status is marked for export. It then checks seven fields in a fixed order, and the first
        /// empty or whitespace one shows its own message and returns false. For example, with name
        /// filled and komm blank, only the komm message appears.
        /// </summary>
        private bool ValidateForExport()
        {
            if (!cStartData.GetJTParameterBool("CheckPropertyStatusForExportFields"))
            {
                return true;
            }

            string groundPropertyStatus = dbval_object.DSObject.Tables["proground"].Rows[0]["ground_property_status_code"].ToString();
            if (!GroundPropertyStatusCodeIsMarkedForExport(groundPropertyStatus))
            {
                return true;
            }

            var row = dbval_object.DSObject.Tables["proground"].Rows[0];

            if (string.IsNullOrWhiteSpace(row["name"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableGroundName"), cStartData.JTAppMainName);
                return false;
            }
            if (string.IsNullOrWhiteSpace(row["komm"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableGroundKomm"), cStartData.JTAppMainName);
                return false;
            }
            if (string.IsNullOrWhiteSpace(row["gnr"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableGroundGnr"), cStartData.JTAppMainName);
                return false;
            }
            if (string.IsNullOrWhiteSpace(row["bnr"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableGroundBnr"), cStartData.JTAppMainName);
                return false;
            }
            if (string.IsNullOrWhiteSpace(row["ground_property_status_code"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableGroundStatus"), cStartData.JTAppMainName);
                return false;
            }
            if (string.IsNullOrWhiteSpace(row["progroundgroup_code"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableGroundProgrdGrp"), cStartData.JTAppMainName);
                return false;
            }
            if (string.IsNullOrWhiteSpace(row["prool_code"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableGroundProol"), cStartData.JTAppMainName);
                return false;
            }

            return true;
        }

        private bool GroundPropertyStatusCodeIsMarkedForExport(string groundPropertyStatusCode)
        {
            // Reads include_in_export for the status code. Any nonzero value counts as marked for
            // export.
            int markedForExport = FDVLib.HelpClasses.GetDBInt($"select include_in_export from ground_property_status where ground_property_status_code = '{SqlEscape(groundPropertyStatusCode)}'");

            return markedForExport != 0;
        }

        /// <summary>
        /// Låser feltene med matrikkelinfo - skal bare innlemmes i matrikkelen før de kan endres
        /// </summary>
        /// <param name="b_ro"></param>
        public void SetMatrikkelReadOnly(bool b_ro)
        {
            // true locks and false unlocks the KOMM lookup and the GNR, BNR, FNR and SNR text
            // editors, found by upper-cased control name. The constructor, UpdateForm and SaveForm
            // call it.
            for (int i = 0; i < pan_detpanel.LookupEdits.Count; i++)
            {
                if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "KOMM")
                {
                    ((cJTLookUpEdit)pan_detpanel.LookupEdits[i]).Properties.ReadOnly = b_ro;
                }
            }
            for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
            {
                if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "GNR")
                {
                    ((TextEdit)pan_detpanel.TextControlsVal[i]).Properties.ReadOnly = b_ro;
                }
                else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "BNR")
                {
                    ((TextEdit)pan_detpanel.TextControlsVal[i]).Properties.ReadOnly = b_ro;
                }
                else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "FNR")
                {
                    ((TextEdit)pan_detpanel.TextControlsVal[i]).Properties.ReadOnly = b_ro;
                }
                else if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "SNR")
                {
                    ((TextEdit)pan_detpanel.TextControlsVal[i]).Properties.ReadOnly = b_ro;
                }
            }
        }

        /// <summary>
        /// Only records the read-only flag while a data object exists, and changes no controls
        /// itself.
        /// </summary>
        public void SetReadOnly(bool b_ro)
        {
            if (dbval_object != null)
            {
                if (b_ro != b_isreadonly)
                {
                    b_isreadonly = b_ro;
                }
            }
        }
        /// <summary>
        /// Loads another property into this form. Unsaved changes are offered for saving first, and
        /// Cancel or a failed save keeps the current data. The dataset is then cleared. With a
        /// node, the new record is loaded and the cadastral fields are locked according to
        /// ExistsInMatrikkel. With a null node, the dataset stays cleared.
        /// </summary>
        public void UpdateForm(cNodeType jtnode)
        {
            if (dbval_object != null)
            {
                if (!SaveFormChanges())
                {
                    return;
                }

                ((GrunnEiendom)dbval_object).ClearDataset();

                if (jtnode != null)
                {
                    ((GrunnEiendom)dbval_object).GetData(jtnode.NodeCode);
                    SetMatrikkelReadOnly(((GrunnEiendom)dbval_object).ExistsInMatrikkel);
                }
            }
        }

        /// <summary>
        /// Returns false only when a loaded object has changes and the user cancels or the save
        /// fails. frm_FormClosing uses that false to stop the window from closing.
        /// </summary>
        public bool Close()
        {
            return (dbval_object == null || SaveFormChanges());
        }

        /// <summary>
        /// With a loaded object, returns its privilege string. In the summary layout it reads the
        /// proground row for propnode's code and checks privileges on it. It returns an empty
        /// string when there is no node or no matching row.
        /// </summary>
        public string ObjectUserPriv()
        {
            if (dbval_object != null)
            {
                return ((cObject)((GrunnEiendom)dbval_object)).ObjectPrivilegies;
            }
            else
            {
                if (propnode != null)
                {
                    DataTable tbl = FDVLib.HelpClasses.GetDataTable("select * from proground where proground_code = '" + SqlEscape(propnode.NodeCode) + "'");

                    if (tbl.Rows.Count > 0)
                    {
                        DataRow row = tbl.Rows[0];
                        return FDVLib.HelpClasses.CheckValidPrivilegies("EBA", "proground", row, null);
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Raises New_PRORETTIGHET with a dialog for a PRORETTIGHET node that carries this
        /// property's code and the direction, SUBMITTED or RECEIVED, in NodeProperty1. It then
        /// reloads both rights lists through GetBruksretter.
        /// </summary>
        private void CreateRights(string typeOfRights)
        {
            DataRow row = FormDataSet.Tables["proground"].Rows[0];
            cNodeType jtnode = new cNodeType();
            jtnode.ObjectCategory = "PRORETTIGHET";
            jtnode.ObjectCatType = "STD";
            jtnode.ParentCategory = "PROGROUND";
            jtnode.NodeProperty1 = typeOfRights;
            jtnode.NodeCode = row["proground_code"].ToString();

            ArrayList args = new ArrayList();
            args.Add(jtnode);
            cJTEvent jtevt = new cJTEvent();
            jtevt.ShowDialog = true;
            jtevt.PerformEvent("New_PRORETTIGHET", args);
            ((GrunnEiendom)dbval_object).GetBruksretter(((GrunnEiendom)dbval_object).ProGroundCode, true);
        }

        /// <summary>
        /// The event name is built from the type, so PROTRANSK raises New_PROTRANSK. The node
        /// carries this property's code, and the transactions are reloaded afterwards.
        /// </summary>
        private void CreateNewPropertyTransaction(string transactionType)
        {
            DataRow row = FormDataSet.Tables["proground"].Rows[0];
            cNodeType jtnode = new cNodeType();
            jtnode.ObjectCategory = transactionType;
            jtnode.ObjectCatType = "STD";
            jtnode.ParentCategory = "PROGROUND";
            jtnode.NodeCode = row["proground_code"].ToString();

            ArrayList args = new ArrayList();
            args.Add(jtnode);
            cJTEvent jtevt = new cJTEvent();
            jtevt.ShowDialog = true;
            jtevt.PerformEvent($"New_{transactionType}", args);
            ((GrunnEiendom)dbval_object).GetTransactions(((GrunnEiendom)dbval_object).ProGroundCode, true);
        }

        /// <summary>
        /// Builds the summary layout: a filling panel with a link at 10,10 whose click opens the
        /// full details window.
        /// </summary>
        private void LagOppsummering(cNodeType jtnode)
        {
            pan_main = new cJTPanelControl();
            pan_main.Dock = DockStyle.Fill;
            pan_main.Name = "pan_main";

            cJTLinkLabel lab_det = new cJTLinkLabel();
            lab_det.Location = new System.Drawing.Point(10, 10);
            lab_det.Text = "Vis detaljer";
            lab_det.Click += lab_det_Click;
            pan_main.Controls.Add(lab_det);

            this.Controls.Add(pan_main);
        }

        /// <summary>
        /// Opens an EiendomUI for propnode in Get mode, not docked, inside a modal ribbon window 20
        /// pixels wider and 50 pixels taller than the control, titled with the node name when there
        /// is one.
        /// </summary>
        private void lab_det_Click(object sender, EventArgs e)
        {
            EiendomUI ctrl = new EiendomUI(propnode, "Get", false);
            cJTRibbonFormWindow frm = new cJTRibbonFormWindow();
            frm.InitializeRibbonForm("LOVSTD");
            ctrl.Dock = DockStyle.Fill;
            frm.Size = new Size(ctrl.Width + 20, ctrl.Height + 50);
            frm.ClientSize = new Size(ctrl.Width + 20, ctrl.Height + 50);
            if (propnode != null)
            {
                frm.Text = propnode.NodeName;
            }
            frm.Controls.Add(ctrl);
            frm.AddRibbon();
            frm.FormClosing += new FormClosingEventHandler(frm_FormClosing);
            frm.ShowDialog();
        }

        /// <summary>
        /// Shared closing hook for the windows opened here. It treats the window's first control as
        /// an IISYPropertyForm and cancels closing when that form's Close returns false. A window
        /// with no controls closes normally.
        /// </summary>
        private void frm_FormClosing(object sender, FormClosingEventArgs e)
        {
            cJTRibbonFormWindow ownerfrm = (cJTRibbonFormWindow)sender;

            if (ownerfrm.Controls.Count > 0)
            {
                // Kall close-funksjonen på form-objektet hvis det er en IISYPropertyForm (typisk en cForm som inneholder et ISYObjekt)
                if (((IISYPropertyForm)ownerfrm.Controls[0]).Close() == false)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Creates form to view part of form, no tabs
        /// </summary>
        /// <param name="jtnode"></param>
        /// <param name="sevent"></param>
        /// <param name="docked"></param>
        public GrunnEiendomUI(cNodeType jtnode, string sevent, bool docked)
            : base(ActiveDatabase.DatabaseHandler)
        {
            // Summary layout: it only keeps the node and builds the link panel, without creating a
            // data object here. The full layout's steps depend on order: the data object comes
            // before the panel, the panel binding before the grid lookup, and the grid lookup
            // before SetupGridControls.
            if (docked)
            {
                this.propnode = jtnode;
                LagOppsummering(jtnode);
            }
            else
            {
                // Creates the designer components container. Only the full layout calls this.
                InitializeComponent();

                pan_main = new cJTPanelControl();
                pan_main.Dock = DockStyle.Fill;
                pan_main.Name = "pan_main";

                // Toolbar in MANUAL mode with one Save item, whose clicks go to
                // det_tstr_ItemClicked.
                det_tstr = new cJTDevExToolStrip(ActiveDatabase.DatabaseHandler, "MANUAL", "Get", jtnode);
                det_tstr.Name = "det_tstr";
                det_tstr.AddToolbarItem("Save", cJTApplicationText.GetUserMessage("MSave"), "SaveSmall");
                det_tstr.ItemClicked += det_tstr_ItemClicked;
                det_tstr.Dock = DockStyle.Top;


                // Creates the data object for the node and event. Its DataSet is what the panel
                // binds to and what Save writes.
                dbval_object = new GrunnEiendom(jtnode, sevent);

                // Detail panel for category PROGROUND, variant STD, on table proground.
                pan_detpanel = new cDetPanel(ActiveDatabase.DatabaseHandler, null, dbval_object, "PROGROUND", "STD", null, "proground");
                // When the panel has a thumbnail, a right-click menu is added to it for connecting
                // an image through mnu_image_Click.
                if (pan_detpanel.THB != null)
                {
                    // Sett høyreklikk-funksjoner på bildet
                    ContextMenu menuOptions = new ContextMenu();
                    MenuItem menuFile = new MenuItem();
                    menuFile.Text = cJTApplicationText.GetUserMessage("CONNIMAGE");
                    menuFile.Click += new EventHandler(mnu_image_Click);
                    menuFile.Index = 0;
                    menuOptions.MenuItems.Add(0, menuFile);
                    pan_detpanel.THB.ContextMenu = menuOptions;
                }
                pan_detpanel.Dock = DockStyle.Fill;

                // WinForms docks controls in reverse order of the Controls collection. Adding the
                // filling panel first and the toolbar last lets the toolbar take the top edge and
                // the panel fill the rest.
                this.Controls.Add(pan_detpanel);
                this.Controls.Add(det_tstr);

                // Binds the panel's controls and grids to the object's DataSet.
                pan_detpanel.UpdatePanelBinding(dbval_object.DSObject);

                // Panel grids are matched by upper-cased name. Unknown names are ignored, and if
                // two grids share a name the later one wins.
                if (pan_detpanel.ListGrids.Count > 0)
                {
                    for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                    {
                        if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "PROBLD")
                        {
                            gridprobld = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        }
                        else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "LEALEASEPRO")
                        {
                            gridlease = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        }
                        else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "DOC_U")
                        {
                            griddoc = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        }
                        else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "IMAGE_U")
                        {
                            gridimg = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        }
                        else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "PROORG")
                        {
                            gridproorg = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        }
                        else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "PROTRANS")
                        {
                            gridprotrans = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        }
                        else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "PROTRANSS")
                        {
                            gridprotranss = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        }
                        else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "DEVCASE")
                        {
                            griddevcase = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        }
                        else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "REMARK")
                        {
                            gridremark = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        }
                        else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "BRUKSRETT")
                        {
                            gridRightsSubmitted = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        }
                        else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "RETTIGHETER")
                        {
                            gridRightsReceived = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        }
                        else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "AUDIT_LOG") 
                        {
                            gridAuditLog = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                        }

                    }
                }
                // Unlike the grid names above, the group name is compared case-sensitively.
                for (int i = 0; i < pan_detpanel.Groups.Count; i++)
                {
                    if (((Control)pan_detpanel.Groups[i]).Name == "MATRIKKEL")
                    {
                        matrgroup = (cJTGroupControl)pan_detpanel.Groups[i];
                    }
                }

                SetupGridControls();

                // The cadastral fields are locked when the property exists in the cadastre or the
                // form opens in Get mode. For example, a property not in the cadastre opened with
                // another event stays editable.
                SetMatrikkelReadOnly(((GrunnEiendom)dbval_object).ExistsInMatrikkel || sevent == "Get");


                // The form takes the working size reported by the panel.
                this.Size = new System.Drawing.Size(pan_detpanel.WorkWidth, pan_detpanel.WorkHeight);
                this.ClientSize = new System.Drawing.Size(pan_detpanel.WorkWidth, pan_detpanel.WorkHeight);
            }


            // Privilege check: Ingen shows a message and disposes the form, and Les marks it
            // read-only.
            if (dbval_object != null)
            {
                string privilegies = dbval_object.ObjectPrivilegies;
                if (privilegies == "Ingen")
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOPRIVTASK"));
                    // The control is disposed inside its own constructor, so the caller receives a
                    // disposed instance.
                    this.Dispose();
                    return;
                }
                else if (privilegies == "Les")
                {
                    SetReadOnly(true);
                }
            }
        }

        /// <summary>
        /// Disposes the designer components container when it exists, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Koden nedenfor er generert av Windows Forms Designer

        /// <summary>
        /// Designer container. It stays null in the summary layout, which never calls
        /// InitializeComponent, so Dispose skips it there.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Creates the components container and sets font-based auto scaling, with no controls
        /// added.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

        }
        #endregion

    }
}
