/*
 * Customizes the object form for a probldflat record. The constructor finds the lease, room and
 * remark detail grids by name, replaces their toolbar handling with local handlers, and places a
 * FacilitiesView on the TAB_FACILITIES page. Save runs the base save first and then the facilities
 * save, showing any error text as a message. SaveChanges asks about unsaved facilities changes
 * before falling back to the base logic. Several members read row 0 of the probldflat table for
 * the building and flat codes, so they expect that row to be loaded.
 */
using System;
using System.Windows.Forms;
using System.Data;

using FDVSQL;
using FDVLib;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTab;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using FDVUserMessage;
using SeldaNex;


namespace QuadaNix.Egenskapsbilder
{
    /// <summary>
    /// UI-klasse for skjermbilde Leilighet
    /// </summary>
    public class LeilighetUI : cObjectForm
    {
        /// <summary>
        /// Lease grid; its toolbar clicks go to gridLease_jttoolbarclicked instead of the base
        /// detail handler.
        /// </summary>
        private readonly cJTDetailGridControl gridLease;
        private bool anleggpainted;
        /// <summary>
        /// Room grid; a change to the class type column calls RomUI.UpdateRelatedCodes on the
        /// edited row.
        /// </summary>
        private readonly cJTDetailGridControl gridRooms;
        /// <summary>
        /// Remark grid with multi-select; its toolbar adds and deletes rows directly in the form
        /// data set.
        /// </summary>
        private cJTDetailGridControl gridRemark;
        /// <summary>
        /// Created by SetFacilitiesView only when a TAB_FACILITIES page exists; every use checks it
        /// for null.
        /// </summary>
        private QuadaNix.Skjermbildekomponenter.FacilitiesView facilitiesView;

        /// <summary>
        /// Setter opp FacilitiesView i skjermbildet.
        /// </summary>
        private void SetFacilitiesView()
        {
            if (pan_detpanel.PanTabControl != null)
            {
                cJTXtraTabControl grp_general = (cJTXtraTabControl)pan_detpanel.PanTabControl;
                // Checks every tab page, comparing names in upper case so any casing of
                // TAB_FACILITIES matches.
                for (int nTabPage = 0; nTabPage < grp_general.TabPages.Count; nTabPage++)
                {
                    cJTXtraTabPage page = (cJTXtraTabPage)grp_general.TabPages[nTabPage];
                    if (page.Name.ToUpper() == "TAB_FACILITIES")
                    {
                        if (facilitiesView == null)
                        {
                            facilitiesView = new QuadaNix.Skjermbildekomponenter.FacilitiesView();
                            facilitiesView.Top = 10;
                            facilitiesView.Left = 9;
                            // When the page already holds a control, the view goes inside that
                            // first child; otherwise it goes directly on the page.
                            if (page.Controls.Count > 0)
                                page.Controls[0].Controls.Add(facilitiesView);
                            else
                                page.Controls.Add(facilitiesView);
                        }
                        // The page is shown and filled only when a flat row exists; otherwise its
                        // visibility is left unchanged.
                        if (facilitiesView != null && FormDataSet.Tables["probldflat"].Rows.Count > 0)
                        {
                            page.PageVisible = true;
                            UpdateFacilitiesView();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Oppdatere facilitiesView med data fra probldflat
        /// </summary>
        private void UpdateFacilitiesView()
        {
            if (facilitiesView != null && FormDataSet.Tables["probldflat"].Rows.Count > 0)
            {
                // Passes the building and flat codes from the first probldflat row.
                facilitiesView.UpdateData(FormDataSet.Tables["probldflat"].Rows[0]["probld_code"].ToString(), FormDataSet.Tables["probldflat"].Rows[0]["probldflat_code"].ToString());
            }
        }
        /// <summary>
        /// Lagre evt. endringer i facilitiesView
        /// </summary>
        /// <returns></returns>
        private string SaveFacilitiesView()
        {
            // Returns "OK" on success or when nothing needs saving; otherwise it returns the error
            // text, and Save compares the result with "OK".
            string ss = "OK";
            try
            {
                // Saves only when both codes are non-empty, so a flat row without codes is skipped
                // and "OK" is returned.
                if (facilitiesView != null && FormDataSet.Tables["probldflat"].Rows.Count > 0 && FormDataSet.Tables["probldflat"].Rows[0]["probld_code"].ToString().Length > 0 && FormDataSet.Tables["probldflat"].Rows[0]["probldflat_code"].ToString().Length > 0)
                    facilitiesView.Save(FormDataSet.Tables["probldflat"].Rows[0]["probld_code"].ToString(), FormDataSet.Tables["probldflat"].Rows[0]["probldflat_code"].ToString());
            }
            catch (DatabaseException ex)
            {
                ss = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                ss = ex.Message;
            }
            return ss;
        }
        /// <summary>
        /// Constructor for Leilighetform
        /// </summary>
        /// <param name="connection">Connectionhandle</param>
        /// <param name="jtNode">Objects cNodeType</param>
        /// <param name="category">Objects objectcategory</param>
        /// <param name="objectEvent">Event causing the formcall</param>

        public LeilighetUI(DatabaseHandler connection, cNodeType jtNode, string category, string objectEvent)
            : base(connection, jtNode, category, objectEvent)
        {
            if (pan_detpanel != null)
            {
                // Grids are matched by upper-case name and then renamed, so the names checked here
                // apply only to the state before renaming.
                if (pan_detpanel.ListGrids.Count > 0)
                {
                    for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                    {
                        if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "LEALEASEPRO")
                        {
                            gridLease = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                            gridLease.Name = "gridLeaseRoom";
                            gridLease.HandleToolbarEvent = false;
                            // The base detail handler is removed so that only the local handler
                            // reacts to this grid's toolbar.
                            gridLease.jttoolbarclicked -= det_jttoolbarclicked;

                            gridLease.jttoolbarclicked += gridLease_jttoolbarclicked;
                        }
                        else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "PROBLDROM")
                        {
                            gridRooms = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                            gridRooms.Name = "gridrom";
                            // The room grid loses its NewRel and Delete buttons and gains a "Get"
                            // button for opening room details.
                            gridRooms.HideToolbarItem("NewRel");
                            gridRooms.HideToolbarItem("Delete");
                            gridRooms.AddToolbarItem("Get", "Vis detaljer", "ZoomIn");
                            gridRooms.MainView.CellValueChanged += gridRooms_CellValueChanged;
                        }
                        else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "REMARK")
                        {
                            gridRemark = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                            gridRemark.Name = "gridRemark";
                            gridRemark.MultiSelect = true;
                            gridRemark.ShowGridGroupPanel = false;
                            gridRemark.HandleToolbarEvent = false;
                            gridRemark.jttoolbarclicked -= det_jttoolbarclicked;
                            gridRemark.jttoolbarclicked += gridremark_jttoolbarclicked;
                            // Removing the double-click event keeps it from acting on remark rows.
                            gridRemark.RemoveDoubleClickEvent();
                        }
                    }
                }
                // Called after the grids are set up and only when pan_detpanel exists.
                SetFacilitiesView();
            }

            // The privilege "Ingen" shows a message and disposes the form, and "Les" makes it
            // read-only; any other value leaves it editable.
            if (dbval_object != null)
            {
                string privs = dbval_object.ObjectPrivilegies;
                if (privs == "Ingen")
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOPRIVTASK"));
                    Dispose();
                }
                else if (privs == "Les")
                    SetReadOnly(true);
            }
        }
        /// <summary>
        /// The facilities view is saved only after base.Save succeeds. If the facilities save
        /// fails, the text is shown and false is returned even though base.Save returned true.
        /// </summary>
        public override bool Save()
        {
            string ss = "OK";
            try
            {
                bool b = base.Save();
                if (b)
                {
                    ss = SaveFacilitiesView();
                    if (ss != "OK")
                        throw new DatabaseException(ss);
                }
                return b;
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
            return false;
        }
        /// <summary>
        /// Handles user input for leilighet form
        /// </summary>
        /// <returns></returns>
        public override string SaveChanges()
        {
            // Asks only when the facilities view reports changes, and then skips the base check.
            // "Yes" maps to "Save" and "No" to "Reset"; any other answer is returned unchanged.
            string ss = "";
            if (facilitiesView != null && facilitiesView.HasChanges)
            {
                ss = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKSAVE"),
                                                      cStartData.JTFormTitle);
                if (ss == "Yes")
                    ss = "Save";
                else if (ss == "No")
                    ss = "Reset";
                return ss;
            }
            return base.SaveChanges();
        }

        /// <summary>
        /// Handles cell value changed event
        /// </summary>
        private void gridRooms_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Closing the editor and committing the row first makes the DataRow hold the new value
            // before it is read.
            gridRooms.MainView.CloseEditor();
            gridRooms.MainView.UpdateCurrentRow();
            DataRow row = gridRooms.MainView.GetDataRow(gridRooms.MainView.FocusedRowHandle);
            // Only edits to the astclstype_code column update the related codes.
            if (row != null && gridRooms.MainView.FocusedColumn.FieldName.ToLower() == "astclstype_code")
            {
                string clstype_code = row["astclstype_code"].ToString();
                RomUI.UpdateRelatedCodes(row, clstype_code);
            }
        }
        
        /// <summary>
        /// Event handles page change in TabControl, creates a specific toolstrip for the TAB_UTS page
        /// <para>Painting the Anlegg TabControl should be delayed for better used experience</para>
        /// </summary>
        private void tab_control_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            
            // Any exception while building the strip, including one from a null ParentForm, is
            // swallowed by the empty catch.
            try
            {
                // The toolstrip is added only the first time TAB_UTS opens; once it is added,
                // anleggpainted stays true, so later visits add no second strip.
                if (!anleggpainted && e.Page.Name == "TAB_UTS")
                {
                    cJTDevExToolStrip tstrip = new cJTDevExToolStrip(ActiveDatabase.DatabaseHandler, "DETAIL", "");
                    tstrip.ItemClicked += det_toolstrip_ItemClicked;
                    tstrip.Dock = DockStyle.Top;
                    tstrip.TabIndex = 0;
                    tstrip.Location = new System.Drawing.Point(0, 0);
                    tstrip.HideToolbarItem("Delete");
                    tstrip.HideToolbarItem("NewRel");
                    tstrip.AddToolbarItem("CreateNewEquip", "Opprett ny komponent", "NewSmall");

                    e.Page.SuspendLayout();
                    e.Page.Controls.Add(tstrip);
                    e.Page.ResumeLayout();
                    anleggpainted = true;
                    // Widens the parent form by one pixel right after the strip is added to the
                    // page.
                    ParentForm.Width = ParentForm.Width+1;
                }
            }
            catch
            {
            }
        }
        
        private void det_toolstrip_ItemClicked(object sender, EventArgs e)
        {
            // Acts only on the toolbar item whose Tag is "CreateNewEquip"; other items are
            // ignored.
            if (((ItemClickEventArgs)e).Item.Tag.ToString() == "CreateNewEquip")
            {
                cNodeType nt = new cNodeType();
                // The new component is raised as "New_Equip" with the flat row's objid as node
                // code and category "U".
                nt.NodeCode = dbval_object.DSObject.Tables["probldflat"].Rows[0]["objid"].ToString();
                nt.ObjectCategory = "U";
                cJTEvent jtevent = new cJTEvent();
                jtevent.PerformEvent("New_Equip", nt); 
            }
        }

        private void gridLease_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs ev_args = (cJTEventArgs)e;
            // "New..." opens the lease form for a node built from the flat row, then reloads the
            // lease table so the grid shows the result. "Get..." does something only when a lease
            // row is selected.
            if (ev_args.EventType.StartsWith("New"))
            {
                cForm.ShowLeaseForm(new cNodeType(ActiveDatabase.DatabaseHandler, dbval_object.DSObject.Tables["probldflat"].Rows[0], "probldflat"), ev_args);
                GetLeaseData();
            }
            else if (ev_args.EventType.StartsWith("Get") && gridLease.FirstSelectedRowNode != null)
            {
                cForm.ShowLeaseForm(gridLease.FirstSelectedRowNode, ev_args);
            }
        }

        private void gridremark_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs ev_args = (cJTEventArgs)e;
            if (ev_args.EventType.StartsWith("NewRel"))
            {
                // "NewRel" appends an empty row to the remark table, and "Delete" removes the
                // grid's selected rows from it.
                DataRow datarow = FormDataSet.Tables["remark"].NewRow();
                FormDataSet.Tables["remark"].Rows.Add(datarow);
            }
            else if (ev_args.EventType.StartsWith("Delete"))
            {
                gridRemark.MainView.DeleteSelectedRows();
            }
        }

        private void GetLeaseData()
        {
            // The lease table is cleared and refilled in place, so anything bound to it sees the
            // new rows. The query picks leases linked through leasepro to this flat's building and
            // flat codes, with single quotes doubled.
            DataTable dtlease = dbval_object.DSObject.Tables["lealease"];
            string probld = dbval_object.DSObject.Tables["probldflat"].Rows[0]["probld_code"].ToString();
            string probldflat = dbval_object.DSObject.Tables["probldflat"].Rows[0]["probldflat_code"].ToString();

            dtlease.Clear();
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler,
                                                          ref dtlease,
                                                          string.Format("select lealease.* from lealease where ('validlease' = 'validlease') and lealease_id in (select lealease_id from leasepro where probld_code = '{0}' and probldflat_code = '{1}')", probld.Replace("'", "''"), probldflat.Replace("'", "''")));
        }
    }
}
