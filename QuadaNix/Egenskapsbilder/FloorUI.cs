/*
 * Object form for a floor that adapts its room grid and applies the loaded object's privileges.
 * The constructor finds the grid named PROBLDROM, renames it, and hides its NewRel and Delete
 * toolbar items. It adds a "Get" item labelled for showing details and hooks cell editing, so that
 * changing a room's astclstype_code updates related codes in that row through
 * RomUI.UpdateRelatedCodes. Privilege "Ingen" shows a message and disposes the form, and "Les"
 * makes it read-only.
 */
using System.Data;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTab;
using DevExpress.XtraVerticalGrid;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using QuadaNix.ISYControls;
using System;

namespace QuadaNix.Egenskapsbilder
{
    public class FloorUI : cObjectForm
    {
        private readonly cJTDetailGridControl gridRooms;

        public FloorUI(DatabaseHandler connection, cNodeType jtNode, string category, string objectEvent) : base(connection, jtNode, category, objectEvent) 
        {
            if (pan_detpanel != null)
            {
                if (pan_detpanel.ListGrids.Count > 0)
                {
                    // The loop does not break on a match, so if several grids are named PROBLDROM,
                    // gridRooms ends up as the last one and each gets the handler.
                    for (var i = 0; i < pan_detpanel.ListGrids.Count; i++)
                    {
                        if (((System.Windows.Forms.Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "PROBLDROM")
                        {
                            this.gridRooms = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                            this.gridRooms.Name = "gridrom";
                            this.gridRooms.HideToolbarItem("NewRel");
                            this.gridRooms.HideToolbarItem("Delete");
                            this.gridRooms.AddToolbarItem("Get", "Vis detaljer", "ZoomIn");
                            ((ColumnView)this.gridRooms.MainView).CellValueChanging += new CellValueChangedEventHandler(FloorUI_CellValueChanging);
                        }
                    }
                }

                if (pan_detpanel.PanTabControl != null)
                {
                    ((cJTXtraTabControl)pan_detpanel.PanTabControl).SelectedPageChanged += tab_control_SelectedPageChanged;
                }
            }

            if (dbval_object != null)
            {
                string s_privileges = dbval_object.ObjectPrivilegies;
		
                if (s_privileges == "Ingen") 
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOPRIVTASK"));
                    this.Dispose();
                }
                else if (s_privileges == "Les") 
                {
                    SetReadOnly(true);
                }

            }
        }

        /// <summary>
        /// Runs while the cell is being edited, before the value is committed. It closes the editor
        /// and posts the current row before reading the DataRow, then passes e.Value, the value
        /// being entered, to RomUI.UpdateRelatedCodes. The field name is compared
        /// case-insensitively.
        /// </summary>
        private void FloorUI_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column.FieldName.ToLower() == "astclstype_code")
            {
                gridRooms.MainView.CloseEditor();
                gridRooms.MainView.UpdateCurrentRow();
                DataRow row = ((ColumnView)gridRooms.MainView).GetDataRow(e.RowHandle);
                if (row != null)
                {
                    string astclstype_code = Convert.ToString(e.Value);
                    RomUI.UpdateRelatedCodes(row, astclstype_code);
                }
            }
        }

        private void gridRooms_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
        }

        private void tab_control_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
        }


    }
}
