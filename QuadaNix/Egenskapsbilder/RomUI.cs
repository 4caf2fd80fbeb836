/*
 * Property form for a single room, held as the first row of the probldrom table in the object's
 * DataSet. The constructor finds lookups and grids in the detail panel by control name, wires
 * their handlers and applies the user's privilege level. Choosing a room function type copies the
 * linked class and default area type into the room row. Save detects cleaning-relevant edits,
 * calls the base save and, with the RENHOLD module active, regenerates cleaning data and reloads
 * ccromservice. Lease rows and the equipment toolbar on the TAB_UTS page get their own handlers.
 */
using System;
using System.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using FDVSQL.Renhold;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix.Egenskapsbilder
{
    /// <summary>
    /// Formen for Egenskapsbilde for rom
    /// </summary>
    public class RomUI : cObjectForm
    {
        /// <summary>
        /// The constructor sets these by matching control names in the detail panel; each stays
        /// null when no control has the matching name.
        /// </summary>
        private cJTLookUpEdit com_romfunksjonstype;
        private cJTLookUpEdit com_romfunksjon;
        private cJTLookUpEdit com_fordelingstype;
        private cJTDetailGridControl gridrenhold;
        private cJTDetailGridControl gridLeaseRoom;

        /// <summary>
        /// Becomes true on the first Paint of the function-type lookup; until then combo-change
        /// events are ignored, so changes raised before the control is drawn do not rewrite the
        /// room row.
        /// </summary>
        private bool b_funktypepainted = false;
        /// <summary>
        /// Keeps the equipment toolbar from being added to the TAB_UTS page more than once.
        /// </summary>
        private bool anleggpainted = false;

        private void com_romfunksjonstype_jtcombochanged(object sender, System.EventArgs e)
        {
            // A null EditValue is passed as an empty string, which UpdateRelatedCodes ignores, so
            // clearing the lookup leaves the row unchanged.
            if (b_funktypepainted)
            {
                if (dbval_object.DSObject.Tables["probldrom"].Rows.Count > 0)
                {
                    DataRow temp = dbval_object.DSObject.Tables["probldrom"].Rows[0];
                    string romFunctionType = (com_romfunksjonstype.EditValue != null) ? com_romfunksjonstype.EditValue.ToString() : "";
                    UpdateRelatedCodes(temp, romFunctionType);
                }
            }
        }

        /// <summary>
        /// Sets the function type on the row and then looks it up in astclstype. If no row matches,
        /// only astclstype_code changes and EndEdit is not called. Example: for type X with class A
        /// and an empty default area type, the row gets astclstype_code X and astcls_code A, and
        /// its area type stays as it was.
        /// </summary>
        public static void UpdateRelatedCodes(DataRow dr, string roomFunctionType)
        {
            if (roomFunctionType.Length > 0)
            {
                dr["astclstype_code"] = roomFunctionType;
                // Single quotes in the code are doubled before it is placed in the SQL text, so
                // O'Neil becomes O''Neil.
                DataTable dtFuntype = HelpClasses.GetDataTable("select * from astclstype where astclstype_code = '" + roomFunctionType.Replace("'", "''") + "'");
                if (dtFuntype.Rows.Count > 0)
                {
                    if(dr["astcls_code"].ToString() != dtFuntype.Rows[0]["astcls_code"].ToString())
                    {
                        dr["astcls_code"] = dtFuntype.Rows[0]["astcls_code"];
                    }
                    
                    // An empty default is not copied, so a room's existing area type is not
                    // blanked.
                    if (dtFuntype.Rows[0]["astareatype_code_def"].ToString().Length > 0)
                    {
                        dr["astareatype_code"] = dtFuntype.Rows[0]["astareatype_code_def"];
                    }

                    dr.EndEdit();
                }
            }
        }

        private void com_romfunksjonstype_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            this.b_funktypepainted = true;
        }

        /// <summary>
        /// New opens the lease form for a node built from the current room row and then reloads the
        /// lease table. Get opens the selected lease only when a row is selected. Any other toolbar
        /// event does nothing, because the constructor turns off the grid's own toolbar handling.
        /// </summary>
        private void gridLeaseRoom_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs eargs = (cJTEventArgs)e;

            if (eargs.EventType.StartsWith("New"))
            {
                cForm.ShowLeaseForm(new cNodeType(ActiveDatabase.DatabaseHandler, dbval_object.DSObject.Tables["probldrom"].Rows[0], "probldrom"), eargs);

                this.GetLeaseData();
            }
            else if (eargs.EventType.StartsWith("Get") && gridLeaseRoom.FirstSelectedRowNode != null)
            {
                cForm.ShowLeaseForm(gridLeaseRoom.FirstSelectedRowNode, eargs);
            }
        }

        /// <summary>
        /// Clears lealease and refills it with the leases linked through leasepro to this room's
        /// building and room codes. The room table must already hold a row.
        /// </summary>
        private void GetLeaseData()
        {
            DataTable dtLeaseInfo = dbval_object.DSObject.Tables["lealease"];
            dtLeaseInfo.Clear();

            string probldCode = dbval_object.DSObject.Tables["probldrom"].Rows[0]["probld_code"].ToString();
            string romCode = dbval_object.DSObject.Tables["probldrom"].Rows[0]["probldrom_code"].ToString();
            string leasForsql = string.Format("select lealease.* from lealease where ('validlease' = 'validlease') and lealease_id in (select lealease_id from leasepro where probld_code = '{0}' and probldrom_code = '{1}')", probldCode.Replace("'", "''"), romCode.Replace("'", "''"));

            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtLeaseInfo, leasForsql);
        }

        public override bool Save()
        {
            // Posts pending editor values into the DataSet first, so the comparisons below see the
            // user's latest edits.
            this.PostFormDataSet();
            bool chkrenhold = false, hasRenholdRelevantChanges = false;
            // Change detection runs only when exactly one room row is loaded. An added row always
            // regenerates cleaning data without asking. A modified row only sets the flag that
            // leads to a question, and only when one of six fields differs from its Original
            // version. Example: nta changed from 20 to 25 sets the flag.
            if (dbval_object.DSObject.Tables["probldrom"].Rows.Count == 1)
            {
                if (dbval_object.DSObject.Tables["probldrom"].Rows[0].RowState == DataRowState.Added)
                {
                    chkrenhold = true;
                }
                else if (dbval_object.DSObject.Tables["probldrom"].Rows[0].RowState == DataRowState.Modified)
                {
                    if (dbval_object.DSObject.Tables["probldrom"].Rows[0]["astcls_code"].ToString()
                        != dbval_object.DSObject.Tables["probldrom"].Rows[0]["astcls_code", DataRowVersion.Original].ToString())
                    {
                        hasRenholdRelevantChanges = true;
                    }
                    else if (dbval_object.DSObject.Tables["probldrom"].Rows[0]["astclstype_code"].ToString()
                        != dbval_object.DSObject.Tables["probldrom"].Rows[0]["astclstype_code", DataRowVersion.Original].ToString())
                    {
                        hasRenholdRelevantChanges = true;
                    }
                    else if (dbval_object.DSObject.Tables["probldrom"].Rows[0]["ccqaprofile_code"].ToString()
                        != dbval_object.DSObject.Tables["probldrom"].Rows[0]["ccqaprofile_code", DataRowVersion.Original].ToString())
                    {
                        hasRenholdRelevantChanges = true;
                    }
                    else if (dbval_object.DSObject.Tables["probldrom"].Rows[0]["probldromfc_type"].ToString()
                        != dbval_object.DSObject.Tables["probldrom"].Rows[0]["probldromfc_type", DataRowVersion.Original].ToString())
                    {
                        hasRenholdRelevantChanges = true;
                    }
                    else if (dbval_object.DSObject.Tables["probldrom"].Rows[0]["nta"].ToString()
                        != dbval_object.DSObject.Tables["probldrom"].Rows[0]["nta", DataRowVersion.Original].ToString())
                    {
                        hasRenholdRelevantChanges = true;
                    }
                    else if (dbval_object.DSObject.Tables["probldrom"].Rows[0]["ccmod_factor_pct"].ToString()
                        != dbval_object.DSObject.Tables["probldrom"].Rows[0]["ccmod_factor_pct", DataRowVersion.Original].ToString())
                    {
                        hasRenholdRelevantChanges = true;
                    }
                }
            }
            bool bConfirm = base.Save();
 
            if (bConfirm && cStartData.CheckModule("RENHOLD"))
            {
                // The question is asked only for modified rooms with relevant changes. A Yes
                // answer turns on regeneration, while new rooms already have it on.
                if (hasRenholdRelevantChanges && cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("CPROROMCHANGED"), cStartData.JTAppMainName) == "Yes")
                {
                    chkrenhold = true;
                }
                if (chkrenhold)
                {
                    // The calculation is keyed by building, floor and room code and returns "OK"
                    // or a message text to show to the user.
                    Renholdsberegninger ren = new Renholdsberegninger(dbval_object.DSObject.Tables["probldrom"].Rows[0]["probld_code"].ToString(), dbval_object.DSObject.Tables["probldrom"].Rows[0]["probldfloor_code"].ToString(), dbval_object.DSObject.Tables["probldrom"].Rows[0]["probldrom_code"].ToString());
                    string renholdok = ren.GenererRenholdsdata();
                    if (renholdok != "OK")
                    {
                        cUserMessage.ShowMessage(renholdok);
                    }
                    else
                    {
                        // After successful regeneration, ccromservice is cleared and requeried for
                        // this building and room so the cleaning grid shows the new rows.
                        dbval_object.DSObject.Tables["ccromservice"].Clear();
                        DataSet ds = dbval_object.DSObject;
                        formactiveconn.GetDataSet(ds, "ccromservice", "select * from ccromservice where probld_code = '" + dbval_object.DSObject.Tables["probldrom"].Rows[0]["probld_code"].ToString().Replace("'", "''") + "' and probldrom_code = '" + dbval_object.DSObject.Tables["probldrom"].Rows[0]["probldrom_code"].ToString().Replace("'", "''") + "'");
                    }
                }
            }

            // The result reflects only the base save. A failed cleaning regeneration is shown to
            // the user but does not turn the result into false.
            return bConfirm;
        }

        public RomUI(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {
            if (this.pan_detpanel != null)
            {
                for (int i = 0; i < this.pan_detpanel.LookupEdits.Count; i++)
                {
                    // Controls are matched by Name in upper case, so the match ignores case. Only
                    // the function-type lookup gets event handlers.
                    if (((System.Windows.Forms.Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "ASTCLSTYPE_CODE")
                    {
                        com_romfunksjonstype = ((cJTLookUpEdit)this.pan_detpanel.LookupEdits[i]);
                        com_romfunksjonstype.jtcombochanged += new EventHandler(com_romfunksjonstype_jtcombochanged);
                        com_romfunksjonstype.Paint += new System.Windows.Forms.PaintEventHandler(this.com_romfunksjonstype_Paint);
                    }
                    else if (((System.Windows.Forms.Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "ASTCLS_CODE")
                    {
                        com_romfunksjon = ((cJTLookUpEdit)this.pan_detpanel.LookupEdits[i]);
                    }
                    else if (((System.Windows.Forms.Control)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "ASTAREATYPE_CODE")
                    {
                        com_fordelingstype = ((cJTLookUpEdit)this.pan_detpanel.LookupEdits[i]);
                    }
                }
                if (this.pan_detpanel.ListGrids.Count > 0)
                {
                    for (int i = 0; i < this.pan_detpanel.ListGrids.Count; i++)
                    {
                        if (((System.Windows.Forms.Control)this.pan_detpanel.ListGrids[i]).Name.ToUpper() == "CCROMSERVICE")
                        {
                            // The cleaning grid gets a per-cell editor hook so the
                            // cleaning_time_min cell can be made editable row by row.
                            gridrenhold = ((cJTDetailGridControl)this.pan_detpanel.ListGrids[i]);
                            ((cJTGridView)this.gridrenhold.MainView).CustomRowCellEdit += new CustomRowCellEditEventHandler(RomUI_CustomRowCellEdit);
                        }
                        else if (((System.Windows.Forms.Control)this.pan_detpanel.ListGrids[i]).Name.ToUpper() == "LEALEASEPRO")
                        {
                            gridLeaseRoom = ((cJTDetailGridControl)this.pan_detpanel.ListGrids[i]);
                            gridLeaseRoom.Name = "gridLeaseRoom";
                            // Turning off built-in handling and swapping the default toolbar
                            // handler for gridLeaseRoom_jttoolbarclicked routes lease toolbar
                            // clicks only to this form's own logic.
                            gridLeaseRoom.HandleToolbarEvent = false;
                            gridLeaseRoom.jttoolbarclicked -= new EventHandler(det_jttoolbarclicked);
                            gridLeaseRoom.jttoolbarclicked += new EventHandler(gridLeaseRoom_jttoolbarclicked);
                        }
                    }
                }
                if (this.pan_detpanel.PanTabControl != null)
                {
                    cJTXtraTabControl tabp = ((cJTXtraTabControl)this.pan_detpanel.PanTabControl);
                    tabp.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tab_control_SelectedPageChanged);
                }
            }
            // With privilege Ingen the user is told, the form is disposed and the constructor
            // stops. With Les the whole form is made read-only.
            if (dbval_object != null)
            {
                string s_privilegie = this.dbval_object.ObjectPrivilegies;
                if (s_privilegie == "Ingen")
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOPRIVTASK"));
                    this.Dispose();
                    return;
                }
                else if (s_privilegie == "Les")
                {
                    SetReadOnly(true);
                }
            }
        }

        private void tab_control_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            // Any exception while building the toolbar is swallowed, so a tab switch never fails,
            // and the flag then stays false.
            try
            {
                // The equipment toolbar is added only the first time the TAB_UTS page is selected.
                // The flag is set once the toolbar has been added, so it is added only once.
                if (anleggpainted == false && e.Page.Name == "TAB_UTS")
                {
                    cJTDevExToolStrip tool = new cJTDevExToolStrip(ActiveDatabase.DatabaseHandler, "DETAIL", "");
                    tool.ItemClicked += new EventHandler(det_toolstrip_ItemClicked);
                    tool.Dock = System.Windows.Forms.DockStyle.Top;
                    tool.TabIndex = 0;
                    tool.Location = new System.Drawing.Point(0, 0);
                    tool.HideToolbarItem("Delete");
                    tool.HideToolbarItem("NewRel");
                    // The added CreateNewEquip item is handled by det_toolstrip_ItemClicked.
                    // Delete and NewRel are hidden from this toolbar.
                    tool.AddToolbarItem("CreateNewEquip", "Opprett ny komponent", "NewSmall");
                    e.Page.SuspendLayout();
                    e.Page.Controls.Add(tool);
                    e.Page.ResumeLayout();
                    anleggpainted = true;
                    this.ParentForm.Width = this.ParentForm.Width + 1;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only the CreateNewEquip item acts. It raises New_Equip with a node whose code is the
        /// room's objid and whose category is U.
        /// </summary>
        private void det_toolstrip_ItemClicked(object sender, EventArgs e)
        {
            if (((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag.ToString() == "CreateNewEquip")
            {
                cNodeType nt = new cNodeType();
                nt.NodeCode = this.dbval_object.DSObject.Tables["probldrom"].Rows[0]["objid"].ToString();
                nt.ObjectCategory = "U";
                cJTEvent oevent = new cJTEvent();
                oevent.PerformEvent("New_Equip", nt);
            }
        }

        /// <summary>
        /// For the cleaning_time_min column, each cell gets a new right-aligned numeric editor with
        /// an n2 mask. It is editable only when the row's manual_edit_flag is "-1". Example: a flag
        /// of "0" gives a read-only cell, and a flag of "-1" lets the user type a value.
        /// </summary>
        void RomUI_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if (((cControl)e.Column.Tag).FieldName == "cleaning_time_min")
            {
                DataRow row = ((cJTGridView)gridrenhold.MainView).GetDataRow(e.RowHandle);
                RepositoryItemTextEdit t = new RepositoryItemTextEdit();
                t.Appearance.Options.UseTextOptions = true;
                t.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                t.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
                string mask = "n2";
                t.Mask.UseMaskAsDisplayFormat = true;
                t.Mask.EditMask = mask;
                bool b_ReadOnly = !row["manual_edit_flag"].ToString().Equals("-1");
                t.ReadOnly = b_ReadOnly;
                e.RepositoryItem = t;
            }
        }
    }
}
