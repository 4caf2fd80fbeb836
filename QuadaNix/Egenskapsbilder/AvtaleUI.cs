/*
 * Builds an object form that takes over the detail grid named mvndcontsbld, so that its toolbar
 * and double-click open the object referenced by the selected row. The constructor also applies
 * the object's privilege level. For a new object opened under a node whose category starts with
 * "PRO", it adds one row to the mvndcontsbld table, prefilled from that node. ShowProObject turns
 * a grid row back into a node by composing the same "building->sub" code the constructor splits,
 * then performs a Get event.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using FDVSQL;
using FDVLib;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix.Egenskapsbilder
{
    public class AvtaleUI : cObjectForm
    {
        /// <summary>
        /// Set only in the constructor; stays null when no grid matches, which ShowProObject
        /// checks.
        /// </summary>
        private readonly cJTDetailGridControl gridpro;
        public AvtaleUI(DatabaseHandler connection, cNodeType jtNode, string category, string objectEvent) :
            base(connection, jtNode, category, objectEvent) {

            #region Søkefunksjon objektvisning fra detaljgrid
                        
            // The name match ignores case through ToUpper, and the loop visits every grid, so if
            // several match, the last one is kept.
            if (pan_detpanel != null && pan_detpanel.ListGrids.Count > 0) {  
                for (int li = 0; li < pan_detpanel.ListGrids.Count; li++) {
                    if (((Control)pan_detpanel.ListGrids[li]).Name.ToUpper() == "MVNDCONTSBLD") {
                        gridpro = (cJTDetailGridControl)pan_detpanel.ListGrids[li];
                        gridpro.Name = "gridpro";
                        // Turning off HandleToolbarEvent and swapping det_jttoolbarclicked for the
                        // local handler sends this grid's toolbar clicks only to
                        // gridpro_jttoolbarclicked.
                        gridpro.HandleToolbarEvent = false;
                        gridpro.jttoolbarclicked -= new EventHandler(det_jttoolbarclicked);
                        gridpro.jttoolbarclicked += new EventHandler(gridpro_jttoolbarclicked);
                        // Existing double-click handlers are removed first, so a double-click runs
                        // only gridpro_DoubleClick.
                        gridpro.RemoveDoubleClickEvent();    
                        gridpro.DoubleClick += new EventHandler(gridpro_DoubleClick);                    
                    }
                }
            }
            
            #endregion

            if (dbval_object != null) {
                string s_privTask = dbval_object.ObjectPrivilegies;
                // "Ingen" shows the NOPRIVTASK message and disposes the form, "Les" makes it
                // read-only, and any other value leaves it editable.
                if (s_privTask == "Ingen") {
                     FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOPRIVTASK"));
                     this.Dispose();
                }
                else if (s_privTask == "Les") {
                    SetReadOnly(true);
                }
                #region Parkeringsnummer regel, tilbake til opprinnelig prosjekt
                // Only PRO, PROBLD and PROBLDFLOOR fill a code; any other category starting with
                // PRO still gets an empty row added.
                if (objectEvent.StartsWith("New") && jtNode != null && jtNode.ObjectCategory.StartsWith("PRO")) {
                    DataRow proRow = dbval_object.DSObject.Tables["mvndcontsbld"].NewRow();
                    if (jtNode.ObjectCategory == "PRO") {
                        proRow["pro_code"] = jtNode.NodeCode;
                    }
                    else if (jtNode.ObjectCategory == "PROBLD") {
                        proRow["probld_code"] = jtNode.NodeCode;
                    }
                    else if (jtNode.ObjectCategory == "PROBLDFLOOR") {
                        // Expects NodeCode to contain "->": for "B1->F2" the building code is "B1"
                        // and the floor code is "F2", the text after the two-character separator.
                        proRow["probld_code"] = jtNode.NodeCode.Substring(0, jtNode.NodeCode.IndexOf("->"));
                        proRow["probldfloor_code"] = jtNode.NodeCode.Substring(jtNode.NodeCode.IndexOf("->") + 2);
                    }
                    dbval_object.DSObject.Tables["mvndcontsbld"].Rows.Add(proRow);
                }
                #endregion
            }

        }

        private void gridpro_DoubleClick(object sender, EventArgs e) {
            ShowProObject();
        }

        private void ShowProObject() {
            if (gridpro != null && gridpro.FirstSelectedRowNode != null) {
                DataRow dr_pro = gridpro.FirstSelectedRowNode.NodeRow;
                if (dr_pro != null) {
                    cNodeType jtNode = new cNodeType();
                    // Checked in priority order: a building code wins over pro, proground and
                    // proland, and within a building, room beats flat, zone and floor. Example:
                    // probld_code "B1", empty probldrom_code and probldflat_code "L3" give
                    // PROBLDFLAT with code "B1->L3".
                    if (dr_pro["probld_code"].ToString().Length > 0) {
                        if (dr_pro["probldrom_code"].ToString().Length > 0) {
                            jtNode.ObjectCategory = "PROBLDROM";
                            jtNode.NodeCode = dr_pro["probld_code"].ToString() + "->" + dr_pro["probldrom_code"].ToString();
                        }
                        else if (dr_pro["probldflat_code"].ToString().Length > 0) {
                            jtNode.ObjectCategory = "PROBLDFLAT";
                            jtNode.NodeCode = dr_pro["probld_code"].ToString() + "->" + dr_pro["probldflat_code"].ToString();                        
                        }
                        else if (dr_pro["probldzone_code"].ToString().Length > 0) {
                            jtNode.ObjectCategory = "PROBLDZONE";
                            jtNode.NodeCode = dr_pro["probld_code"].ToString() + "->" + dr_pro["probldzone_code"].ToString();                        
                        }
                        else if (dr_pro["probldfloor_code"].ToString().Length > 0) {
                            jtNode.ObjectCategory = "PROBLDFLOOR";
                            jtNode.NodeCode = dr_pro["probld_code"].ToString() + "->" + dr_pro["probldfloor_code"].ToString();
                        }
                        else {
                            jtNode.ObjectCategory = "PROBLD";
                            jtNode.NodeCode = dr_pro["probld_code"].ToString();
                        }
                    }
                    else if (dr_pro["pro_code"].ToString().Length > 0) {
                        jtNode.ObjectCategory = "PRO";
                        jtNode.NodeCode = dr_pro["pro_code"].ToString();
                    }
                    else if (dr_pro["proground_code"].ToString().Length > 0) {
                        jtNode.ObjectCategory = "PROGROUND";
                        jtNode.NodeCode = dr_pro["proground_code"].ToString();
                    }
                    else if (dr_pro["proland_code"].ToString().Length > 0) {
                        jtNode.ObjectCategory = "PROLAND";
                        jtNode.NodeCode = dr_pro["proland_code"].ToString();
                    }
                    // If no code column is filled, the node keeps its defaults and the Get event
                    // is still performed.
                    cJTEvent jtevent = new cJTEvent();
                    jtevent.PerformEvent("Get", jtNode);
                }
            }
        }

        private void gridpro_jttoolbarclicked(object sender, EventArgs e) {
            cJTEventArgs toolarg = (cJTEventArgs)e;
            // Only event types starting with "Get" open the selected row's object; all others,
            // including "New" ones, do nothing here.
            if (!toolarg.EventType.StartsWith("New") && toolarg.EventType.StartsWith("Get")) {
                ShowProObject();
            }
        }

    }
}
