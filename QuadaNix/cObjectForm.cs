/*
 * Builds and drives a detail window for one database object, on top of the cForm base class and
 * its detail panel (pan_detpanel) and data object (dbval_object). After the base class builds the
 * panel, this class wires the panel's lookups, check edits, grids and picture box to its own
 * handlers. Loading runs through GetData, SetDetPanel and AdjustSpecialFields, which filter lists,
 * hide fields that depend on a level value and add buttons for some categories. Save stores either
 * a named user query or an ordinary object; for the latter it syncs standard properties first and
 * may then cascade a quality class to related rows. Static helpers build and send defect and
 * work-order emails from emailnotifications rules, and follow related objects for automatic mail.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using DevExpress.XtraEditors.Controls;
using System.IO;

using CommonLibraries.DatabaseManager;

using FDVSQL;
using FDVLib;
using DevExpress.XtraEditors;
using GalbeLor;
using ElneRel;
using FDVUserMessage;
using SeldaNex;
using cJTDetailReportForm = ElneRel.cJTDetailReportForm;

namespace QuadaNix
{
	/// <summary>
	/// Summary description for cObjectForm.
	/// </summary>
	public class cObjectForm : cForm, IISYPropertyForm
	{
        /// <summary>
        /// Lookup found in SetDetPanel whose name, upper-cased, is TASKPROC_CODE or UTSTYR_K. Its
        /// change event drives the equipment-type handling in txb_proptype_jtcombochanged. It stays
        /// null when the panel has neither control.
        /// </summary>
        private cJTLookUpEdit txb_proptype;

		/// <summary>
		/// Lookup named OBJGRP_CODE. A change clears the OBJGRP_TYPE selection and refilters that
		/// list by the new code.
		/// </summary>
		private cJTLookUpEdit txb_objgrpcode;
		/// <summary>
		/// Lookup named OBJGRP_TYPE. UpdateObjGrpTypeList refills its list with the types that
		/// belong to one object group code.
		/// </summary>
		private cJTLookUpEdit txb_objgrptype;

        /// <summary>
        /// Set once txb_proptype has painted. Until then txb_proptype_jtcombochanged ignores
        /// changes, so values set on the control before it is first drawn never prompt the user or
        /// touch property rows.
        /// </summary>
        private bool b_equiptypepainted = false;
        /// <summary>
        /// True only when the panel has a STD_VEDL check edit. Save opens the standard-maintenance
        /// dialog only when this flag is set.
        /// </summary>
        private bool b_stdmain_exists = false;

		#region SpecialFormMethods
		/// <summary>
		/// Shows or hides every tab page whose Name exactly equals tabPageName (case-sensitive). It
		/// does nothing when there is no detail panel or tab control.
		/// </summary>
		public void SetTabPages(string tabPageName, bool visible)
		{
			if (pan_detpanel != null && pan_detpanel.PanTabControl != null)
			{
				// Assumes the panel's tab control is a cJTXtraTabControl holding cJTXtraTabPage
				// pages. Any other type throws InvalidCastException here.
				foreach (cJTXtraTabPage xtraPage in ((cJTXtraTabControl)pan_detpanel.PanTabControl).TabPages)
				{
					if (xtraPage.Name == tabPageName)
					{
						xtraPage.PageVisible = visible;
					}
				}
			}
		}
        #endregion
        /// <summary>
        /// Event wiring runs only when the base builds the panel successfully. AdjustSpecialFields
        /// runs in either case and checks for a null panel itself. Because wiring happens here,
        /// handlers are attached once per built panel, while GetData may run many times.
        /// </summary>
        protected override bool  SetDetPanel()
        {
            bool retVal = base.SetDetPanel();
			if (retVal)
			{
				// Panel data-update events are forwarded to cJTEvent as an event about the form's
				// first object row (see pan_detpanel_jtdetpaneldataupdated).
				pan_detpanel.jtdetpaneldataupdated += new EventHandler(pan_detpanel_jtdetpaneldataupdated);
				Controls.Add(pan_detpanel);

                // When the panel has a THB control, it gets a one-item context menu, labelled with
                // the CONNIMAGE user message. The item lets the user pick a media document and
                // link its image to the object.
                if (pan_detpanel.THB != null)
                {
                    ContextMenu mnu_picture = new ContextMenu();
                    MenuItem mnu_image = new MenuItem();
                    mnu_image.Text = cJTApplicationText.GetUserMessage("CONNIMAGE");
                    mnu_image.Click += new EventHandler(mnu_image_Click);
                    mnu_image.Index = 0;
					mnu_picture.MenuItems.Add(0, mnu_image);
                    pan_detpanel.THB.ContextMenu = mnu_picture;
                }
				

				// Lookups are matched by upper-cased Name. TASKPROC_CODE and UTSTYR_K both feed
				// txb_proptype, so if both exist the later one in the list is kept, and both stay
				// subscribed to the same handlers.
				for (int i = 0; i < pan_detpanel.LookupEdits.Count; i++)
				{
					if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "TASKPROC_CODE" || ((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "UTSTYR_K")
					{
						txb_proptype = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                        txb_proptype.Paint +=new PaintEventHandler(txb_proptype_Paint);
						txb_proptype.jtcombochanged += new EventHandler(txb_proptype_jtcombochanged);
					}
					else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "OBJGRP_CODE")
					{
						txb_objgrpcode = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
						txb_objgrpcode.jtcombochanged += new EventHandler(txb_objgrpcode_jtcombochanged);

					}
					else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "OBJGRP_TYPE")
					{
						txb_objgrptype = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
						txb_objgrptype.jtcombochanged += new EventHandler(txb_objgrptype_jtcombochanged);
					}
                    
				}
                // A STD_VEDL check edit is the only check edit wired here. Its presence sets
                // b_stdmain_exists, which Save checks before offering standard maintenance.
                for (int i = 0; i < pan_detpanel.CheckEdits.Count; i++)
                {
                    if (((Control)pan_detpanel.CheckEdits[i]).Name.ToUpper() == "STD_VEDL")
                    {
                        ((cJTCheckEdit)pan_detpanel.CheckEdits[i]).CheckedChanged += new EventHandler(cb_std_maint_CheckedChanged);
                        b_stdmain_exists = true;
                    }
                }

                // Every list grid gets two handlers: toolbar clicks go to det_jttoolbarclicked,
                // and the after-toolbar event reloads dependent tables when a node was added.
                for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                {
                    ((cJTDetailGridControl)pan_detpanel.ListGrids[i]).jttoolbarclicked += new EventHandler(det_jttoolbarclicked);
                    ((cJTDetailGridControl)pan_detpanel.ListGrids[i]).jtaftertoolbarevent += new EventHandler(cObjectForm_jtaftertoolbarevent);
                }

                if (pan_detpanel.EquipGroupExists)
                {
                }

				// GetData runs the same steps. Equipment fields are initialised, and only for a
				// loaded object are they filled using s_db_event. The object group type list is
				// then filtered by the first uteobj row's objgrp_code when that table exists and
				// has rows.
				InitEquipmentFields();
				if (dbval_object.ObjectFound)
				{
					SetEquipmentFields(s_db_event);
					// DataSet.Tables[name] returns null for an unknown table name, so objects
					// without an uteobj table skip the filtering.
					if (dbval_object.DSObject.Tables["uteobj"] != null && dbval_object.DSObject.Tables["uteobj"].Rows.Count > 0)
					{
						UpdateObjGrpTypeList(dbval_object.DSObject.Tables["uteobj"].Rows[0]["objgrp_code"].ToString());
					}
				}
            }
            AdjustSpecialFields();
            return retVal;
        }
        
		#region SpecialFormCode
        /// <summary>
        /// Adjusts the panel to the loaded object. It sets the picture from image_id, hides
        /// level-dependent code fields for MASTERB objects, and adds open and new buttons to the
        /// link fields of MOTTAK objects. The empty catch means any exception (missing row,
        /// unconvertible nivaa, wrong control type) silently stops the remaining adjustments.
        /// </summary>
        private void AdjustSpecialFields()
        {
            try
            {
                if (pan_detpanel != null && dbval_object.ObjectFound)
                {
                    // Setter paa bildet
                    if (dbval_object.DSObject.Tables[FormObjectTableName].Columns.Contains("image_id"))
                    {
                        // Reads the first row of the form table, so the object must already be
                        // loaded. The id is kept in s_image_id and also pushed to the panel
                        // picture.
                        s_image_id = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["image_id"].ToString();
                        if (pan_detpanel != null)
                        {
                            pan_detpanel.UpdatePicture(dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["image_id"].ToString());
                        }
                    }
                    // For MASTERB the nivaa value decides how many of the K2..K10 fields (with
                    // their LABEL_Kn labels) and MIRR2_OBJID..MIRR10_OBJID edits stay visible.
                    // Field n is hidden when nivaa < n. Example: nivaa 3 keeps K2, K3, MIRR2 and
                    // MIRR3, and hides K4..K10 and MIRR4..MIRR10.
                    if (dbval_object.ObjectCategory == "MASTERB")
                    {
                        // Convert.ToInt32 throws on DBNull or non-numeric text. The outer catch
                        // then skips all MASTERB and MOTTAK adjustments.
                        int i_level = Convert.ToInt32(dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["nivaa"]);
                        cJTGroupControl grp_masterbcodes = null;
                        // If more than one group is named GRP_MASTERBCODES, the last one in the
                        // list is used. Without any such group, no fields are hidden and no
                        // heights change.
                        for (int i = 0; i < pan_detpanel.Groups.Count; i++)
                        {
                            if (((cJTGroupControl)pan_detpanel.Groups[i]).Name == "GRP_MASTERBCODES") grp_masterbcodes = ((cJTGroupControl)pan_detpanel.Groups[i]);
                        }

                        if (grp_masterbcodes != null)
                        {
                            for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                            {
                                // These name comparisons are exact and case-sensitive, unlike the
                                // upper-cased matching used in SetDetPanel and for MOTTAK below.
                                // Fields are only ever hidden here, never shown again.
                                if (((Control)pan_detpanel.TextControlsVal[i]).Name == "K2" && i_level < 2)
                                {
                                    ((Control)pan_detpanel.TextControlsVal[i]).Visible = false;
                                    // GetControl is a base-class lookup. A null result just skips
                                    // the label, but a control of another type throws
                                    // InvalidCastException, which the outer catch swallows.
                                    cJTLabel label = (cJTLabel)GetControl("LABEL_K2");
                                    if (label != null)
                                    {
                                        label.Visible = false;
                                    }
                                }
                                else if (((Control)pan_detpanel.TextControlsVal[i]).Name == "K3" && i_level < 3)
                                {
                                    ((Control)pan_detpanel.TextControlsVal[i]).Visible = false;
                                    cJTLabel label = (cJTLabel)GetControl("LABEL_K3");
                                    if (label != null)
                                    {
                                        label.Visible = false;
                                    }
                                }
                                else if (((Control)pan_detpanel.TextControlsVal[i]).Name == "K4" && i_level < 4)
                                {
                                    ((Control)pan_detpanel.TextControlsVal[i]).Visible = false;
                                    cJTLabel label = (cJTLabel)GetControl("LABEL_K4");
                                    if (label != null)
                                    {
                                        label.Visible = false;
                                    }
                                }
                                else if (((Control)pan_detpanel.TextControlsVal[i]).Name == "K5" && i_level < 5)
                                {
                                    ((Control)pan_detpanel.TextControlsVal[i]).Visible = false;
                                    cJTLabel label = (cJTLabel)GetControl("LABEL_K5");
                                    if (label != null)
                                    {
                                        label.Visible = false;
                                    }
                                }
                                else if (((Control)pan_detpanel.TextControlsVal[i]).Name == "K6" && i_level < 6)
                                {
                                    ((Control)pan_detpanel.TextControlsVal[i]).Visible = false;
                                    cJTLabel label = (cJTLabel)GetControl("LABEL_K6");
                                    if (label != null)
                                    {
                                        label.Visible = false;
                                    }
                                }
                                else if (((Control)pan_detpanel.TextControlsVal[i]).Name == "K7" && i_level < 7)
                                {
                                    ((Control)pan_detpanel.TextControlsVal[i]).Visible = false;
                                    cJTLabel label = (cJTLabel)GetControl("LABEL_K7");
                                    if (label != null)
                                    {
                                        label.Visible = false;
                                    }
                                }
                                else if (((Control)pan_detpanel.TextControlsVal[i]).Name == "K8" && i_level < 8)
                                {
                                    ((Control)pan_detpanel.TextControlsVal[i]).Visible = false;
                                    cJTLabel label = (cJTLabel)GetControl("LABEL_K8");
                                    if (label != null)
                                    {
                                        label.Visible = false;
                                    }
                                }
                                else if (((Control)pan_detpanel.TextControlsVal[i]).Name == "K9" && i_level < 9)
                                {
                                    ((Control)pan_detpanel.TextControlsVal[i]).Visible = false;
                                    cJTLabel label = (cJTLabel)GetControl("LABEL_K9");
                                    if (label != null)
                                    {
                                        label.Visible = false;
                                    }
                                }
                                else if (((Control)pan_detpanel.TextControlsVal[i]).Name == "K10" && i_level < 10)
                                {
                                    ((Control)pan_detpanel.TextControlsVal[i]).Visible = false;
                                    cJTLabel label = (cJTLabel)GetControl("LABEL_K10");
                                    if (label != null)
                                    {
                                        label.Visible = false;
                                    }
                                }
                            }

                            for (int i = 0; i < pan_detpanel.ButtonEdits.Count; i++)
                            {
                                if (((Control)pan_detpanel.ButtonEdits[i]).Name == "MIRR2_OBJID" && i_level < 2)
                                {
                                    ((Control)pan_detpanel.ButtonEdits[i]).Visible = false;
                                }
                                else if (((Control)pan_detpanel.ButtonEdits[i]).Name == "MIRR3_OBJID" && i_level < 3)
                                {
                                    ((Control)pan_detpanel.ButtonEdits[i]).Visible = false;
                                }
                                else if (((Control)pan_detpanel.ButtonEdits[i]).Name == "MIRR4_OBJID" && i_level < 4)
                                {
                                    ((Control)pan_detpanel.ButtonEdits[i]).Visible = false;
                                }
                                else if (((Control)pan_detpanel.ButtonEdits[i]).Name == "MIRR5_OBJID" && i_level < 5)
                                {
                                    ((Control)pan_detpanel.ButtonEdits[i]).Visible = false;
                                }
                                else if (((Control)pan_detpanel.ButtonEdits[i]).Name == "MIRR6_OBJID" && i_level < 6)
                                {
                                    ((Control)pan_detpanel.ButtonEdits[i]).Visible = false;
                                }
                                else if (((Control)pan_detpanel.ButtonEdits[i]).Name == "MIRR7_OBJID" && i_level < 7)
                                {
                                    ((Control)pan_detpanel.ButtonEdits[i]).Visible = false;
                                }
                                else if (((Control)pan_detpanel.ButtonEdits[i]).Name == "MIRR8_OBJID" && i_level < 8)
                                {
                                    ((Control)pan_detpanel.ButtonEdits[i]).Visible = false;
                                }
                                else if (((Control)pan_detpanel.ButtonEdits[i]).Name == "MIRR9_OBJID" && i_level < 9)
                                {
                                    ((Control)pan_detpanel.ButtonEdits[i]).Visible = false;
                                }
                                else if (((Control)pan_detpanel.ButtonEdits[i]).Name == "MIRR10_OBJID" && i_level < 10)
                                {
                                    ((Control)pan_detpanel.ButtonEdits[i]).Visible = false;
                                }
                            }
                            // The group grows by 30 pixels per level plus 30, and its parent is 60
                            // taller. Example: nivaa 3 gives a group height of 120 and a parent
                            // height of 180.
                            grp_masterbcodes.Height = i_level * 30 + 30;
                            grp_masterbcodes.Parent.Height = grp_masterbcodes.Height + 60;
                        }
                    }
                    // For MOTTAK objects the FEIL_OBJECTID and OBJECTID edits each get an open
                    // button and a new button. The Buttons.Count == 0 guard stops repeated GetData
                    // calls from adding duplicate buttons or attaching the click handler twice.
                    if (this.dbval_object.ObjectCategory == "MOTTAK")
                    {
                        for (int i = 0; i < pan_detpanel.ButtonEdits.Count; i++)
                        {
                            if (((Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "FEIL_OBJECTID")
                            {
                                cJTCodeTextEdit txb_edit = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
                                if (txb_edit.Properties.Buttons.Count == 0)
                                {
                                    // The second argument is the tag string that
                                    // txb_reldef_jtbuttoneditclick compares against ("Get_F",
                                    // "New_Defect"). Renaming it here without changing the handler
                                    // leaves the button inert.
                                    txb_edit.AddButton("PropSmall", "Get_F");
                                    txb_edit.AddButton("NewSmall", "New_Defect");
                                    txb_edit.jtbuttoneditclick += new EventHandler(txb_reldef_jtbuttoneditclick);
                                }
                            }
                            else if (((Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "OBJECTID")
                            {
                                cJTCodeTextEdit txb_edit = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
                                if (txb_edit.Properties.Buttons.Count == 0)
                                {
                                    // Tags "Get_J" and "New_Workorder" must match the strings
                                    // compared in txb_relao_jtbuttoneditclick.
                                    txb_edit.AddButton("PropSmall", "Get_J");
                                    txb_edit.AddButton("NewSmall", "New_Workorder");
                                    txb_edit.jtbuttoneditclick += new EventHandler(txb_relao_jtbuttoneditclick);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Handles the buttons on a MOTTAK object's OBJECTID field. Get_J opens the work order
        /// named by the field value. New_Workorder is acted on only while the field is empty: it
        /// raises New_WorkOrder for this MOTTAK record, identified by the first mottak row's
        /// melding_id.
        /// </summary>
        private void txb_relao_jtbuttoneditclick(object sender, EventArgs e)
        {
            // The event args must be a ButtonPressedEventArgs; other types throw
            // InvalidCastException. Buttons without a Tag are ignored.
            DevExpress.XtraEditors.Controls.ButtonPressedEventArgs button = (DevExpress.XtraEditors.Controls.ButtonPressedEventArgs)e;
            if (button.Button.Tag != null)
            {
                // EditValue must be non-null at this point, since ToString is called on it before
                // the tag is checked.
                string s_value = ((cJTCodeTextEdit)sender).EditValue.ToString();
                string s_eventtype = button.Button.Tag.ToString();
                if (s_eventtype == "Get_J")
                {
                    // The node carries only code, category J and node type WORKORDER, which is
                    // what cJTEvent receives for the "Get" event.
                    cNodeType node = new cNodeType();
                    node.NodeCode = s_value;
                    node.ObjectCategory = "J";
                    node.NodeType = "WORKORDER";
                    cJTEvent objhandling = new cJTEvent(formactiveconn);
                    ArrayList lst_jtnodes = new ArrayList();
                    lst_jtnodes.Add(node);
                    objhandling.PerformEvent("Get", lst_jtnodes);
                }
                else if (s_eventtype == "New_Workorder" && string.IsNullOrEmpty(s_value))
                {
                    // The new work order is raised against the MOTTAK record itself, so its code
                    // comes from the first mottak row rather than from the field.
                    cNodeType jtnode = new cNodeType();
                    jtnode.NodeCode = this.dbval_object.DSObject.Tables["mottak"].Rows[0]["melding_id"].ToString();
                    jtnode.ObjectCategory = "MOTTAK";
                    jtnode.NodeType = "MOTTAK";
                    jtnode.ObjectCatType = "MOTTAK";
                    jtnode.ObjectCatType2 = "";
                    
                    cJTEvent objhandling = new cJTEvent(formactiveconn);
                    ArrayList lst_nodes = new ArrayList();
                    lst_nodes.Add(jtnode);
                    objhandling.PerformEvent("New_WorkOrder", lst_nodes);
                    // DefectAdded is attached after PerformEvent has returned, so it only runs for
                    // a jteventfinished raised after this point; it then reloads the MOTTAK
                    // record.
                    objhandling.jteventfinished += new System.EventHandler(DefectAdded);
                }
            }
        }

        /// <summary>
        /// Same pattern as txb_relao_jtbuttoneditclick, for the FEIL_OBJECTID field. Get_F opens
        /// the linked defect (category F, node type DEFECT), and New_Defect, only while the field
        /// is empty, raises New_Defect for the current MOTTAK record.
        /// </summary>
        private void txb_reldef_jtbuttoneditclick(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.Controls.ButtonPressedEventArgs button = (DevExpress.XtraEditors.Controls.ButtonPressedEventArgs)e;
            if (button.Button.Tag != null)
            {
                string s_value = ((cJTCodeTextEdit)sender).EditValue.ToString();
                string s_eventtype = button.Button.Tag.ToString();
                if (s_eventtype == "Get_F")
                {
                    cNodeType node = new cNodeType();
                    node.NodeCode = s_value;
                    node.ObjectCategory = "F";
                    node.NodeType = "DEFECT";
                    cJTEvent objhandling = new cJTEvent(formactiveconn);
                    ArrayList lst_jtnodes = new ArrayList();
                    lst_jtnodes.Add(node);
                    objhandling.PerformEvent("Get", lst_jtnodes);
                }
                else if (s_eventtype == "New_Defect" && string.IsNullOrEmpty(s_value))
                {
                    cNodeType jtnode = new cNodeType();
                    jtnode.NodeCode = this.dbval_object.DSObject.Tables["mottak"].Rows[0]["melding_id"].ToString();
                    jtnode.ObjectCategory = "MOTTAK";
                    jtnode.NodeType = "MOTTAK";
                    jtnode.ObjectCatType = "MOTTAK";
                    jtnode.ObjectCatType2 = "";
                    cJTEvent objhandling = new cJTEvent(formactiveconn);
                    ArrayList lst_nodes = new ArrayList();
                    lst_nodes.Add(jtnode);
                    objhandling.PerformEvent("New_Defect", lst_nodes);
                    objhandling.jteventfinished += new System.EventHandler(DefectAdded);
                }
            }
        }

        /// <summary>
        /// Reloads the MOTTAK record after a linked object is created. melding_id is read before
        /// Clear, because Clear empties the mottak table. The reload goes through the form's
        /// GetData, so AdjustSpecialFields and the equipment steps run again.
        /// </summary>
        private void DefectAdded(object sender, System.EventArgs e)
        {
            // Defekten er lagt til, laster inn mottaket på nytt
            string s_mottak_id = this.dbval_object.DSObject.Tables["mottak"].Rows[0]["melding_id"].ToString();
            this.dbval_object.DSObject.Clear();
            GetData(s_mottak_id);
        }

		private void SetFields()
		{
			if (dbval_object.ObjectFound && txb_proptype != null && pan_detpanel.PropertyGroup != null)
			{
				if (dbval_object.DSObject.Tables[FormObjectTableName].Columns.Contains("objgrp_code"))
				{
				}
            }
		}

		private void txb_objgrptype_jtcombochanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// When the object group code changes, the selected object group type is cleared, because a
		/// type only belongs to one code. The type list is then reloaded for the new code, or with
		/// an empty code when the field was emptied.
		/// </summary>
		private void txb_objgrpcode_jtcombochanged(object sender, System.EventArgs e)
		{
			if (txb_objgrptype != null && txb_objgrpcode.EditValue != txb_objgrpcode.OldEditValue)
			{
				txb_objgrptype.EditValue = null;
			}

			if ((txb_objgrpcode != null) && ((txb_objgrpcode.EditValue != null) && (txb_objgrpcode.EditValue.ToString().Length > 0)))
			{
				UpdateObjGrpTypeList(txb_objgrpcode.EditValue.ToString());
			}
			else
			{
				UpdateObjGrpTypeList("");
			}
		}

        /// <summary>
        /// After a grid toolbar action that added a node, the grid's backing table is reread so the
        /// new row appears. Only the FTA_TILT and TILT_AO grids are handled, and only when their
        /// table is in the form's DataSet.
        /// </summary>
        private void cObjectForm_jtaftertoolbarevent(object sender, EventArgs e)
        {
            if (((cJTEventArgs)e).EventType == "NodeAdded")
            {
                string s_grid = ((cJTDetailGridControl)sender).ShowedListtype;
                // Hard coding til tiltak
                if (s_grid == "FTA_TILT")
                {
                    // Slaa opp igjen tilst_tiltakene
                    if (dbval_object.DSObject.Tables.Contains("fta_tilt"))
                    {
                        // The table is cleared first so it holds only the freshly read rows. The
                        // reload uses the first ftadamlist row's ftadamlist_id.
                        dbval_object.DSObject.Tables["fta_tilt"].Clear();
                        DataSet ds_obj = dbval_object.DSObject;
                        formactiveconn.GetDataSet(ds_obj, "fta_tilt",
                            "select * from tilst_tiltak where ftadamlist_id = '" +
                            QuoteSql(ds_obj.Tables["ftadamlist"].Rows[0]["ftadamlist_id"].ToString()) + "'");
                    }
                }
                else if (s_grid == "TILT_AO")
                {
                    if (dbval_object.DSObject.Tables.Contains("tilt_ao"))
                    {
                        dbval_object.DSObject.Tables["tilt_ao"].Clear();
                        DataSet ds_obj = dbval_object.DSObject;
                        // The select statement for TILT_AO is stored in objektklassedefinisjon.
                        // {objectid} is replaced by the first tiltak row's objectid, and every
                        // "_lang" by "_" plus the language suffix; with suffix "en",
                        // "description_lang" becomes "description_en".
                        string sqlcmd = HelpClasses.GetDBText(
                            "select select_kommando from objektklassedefinisjon where kategori = 'TILTAK' and child_kategori = 'TILT_AO'").ToString();
                        formactiveconn.GetDataSet(ds_obj, "tilt_ao",
                            sqlcmd.Replace("{objectid}", ds_obj.Tables["tiltak"].Rows[0]["objectid"].ToString()).Replace("_lang","_" + cStartData.LangSuffix));
                    }
                }
            }
        }
		#endregion

		#region ControlButtonClicked
		/// <summary>
		/// Central handler for detail-grid toolbar buttons, choosing on cJTEventArgs.EventType.
		/// GenFromStd syncs job specifications with chosen standard procedures, AddPRKObjects adds
		/// outdoor objects, GenerateFromScan* delegates to cCadObject, and anything else is passed
		/// to cJTEvent for the current object row.
		/// </summary>
		protected void det_jttoolbarclicked(object sender, EventArgs e)
		{
			// Central event for handling mousedown events from cDetail Panel touchbutton
			string s_eventtype = ((cJTEventArgs)e).EventType;
			if (s_eventtype == "GenFromStd")
			{
				string ret = "OK";
				try
				{
					// SaveChanges comes from the base form. Only "Save" stores the object first,
					// and it calls dbval_object.Save directly, bypassing the property and quality
					// handling in this form's Save. Any answer except "Cancel" or "Reset"
					// continues to the pick list.
					string s_save = SaveChanges();
					if (s_save == "Save")
					{
						dbval_object.Save();
					}

					if (s_save != "Cancel" && s_save != "Reset")
					{
						DataRow dr_obj = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0];
						cJTPickList jtpicklst = new cJTPickList();
						string SYEScmd = "select * from std_taskproc";


						// Candidate procedures are those for the object's objgrp_code whose
						// objgrp_type matches the object's or is null. "order by 2" sorts on the
						// table's second column.
						string WHEREcmd = " where objgrp_code = '" + QuoteSql(dr_obj["objgrp_code"].ToString()) + "' and (objgrp_type is null or objgrp_type = '" + QuoteSql(dr_obj["objgrp_type"].ToString()) + "')";

						DataTable dt_src = new DataTable("Source");
						ret = formactiveconn.GetDataTable(dt_src, SYEScmd + WHEREcmd + " order by 2");
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}


						// The pick list starts with the standard procedures already used by this
						// object's job specifications.
						WHEREcmd = " where taskproc_code in (select taskproc_code from t29jobb_spesifikasjon where objid = '" + QuoteSql(dr_obj["objid"].ToString()) + "')";

						DataTable dt_dest = new DataTable("Destination");
						ret = formactiveconn.GetDataTable(dt_dest, SYEScmd + WHEREcmd + " order by 2");
						if (ret != "OK")
						{
							throw new DatabaseException(ret);
						}
						// Both lists show description_<language suffix> and key on taskproc_code,
						// so std_taskproc needs a description column for the current language.
						jtpicklst.SetSourceData(dt_src, "description_" + cStartData.LangSuffix, "taskproc_code");
						jtpicklst.SetDestinationData(dt_dest, "description_" + cStartData.LangSuffix, "taskproc_code");

						if (jtpicklst.ShowDialog() == DialogResult.OK)
						{
							DataTable dt_result = jtpicklst.ChosenData;
							// Each chosen procedure not yet in the loaded t29jobb_spesifikasjon
							// rows gets a new job specification. It is built by GenerateJSFromStd
							// from that procedure's std_taskproc_det rows, in isyindex order.
							// Procedures already present are left unchanged.
							foreach (DataRow dr_res in dt_result.Rows)
							{
								bool b_exists = false;
								foreach (DataRow dr_js in dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows)
								{
									if (dr_res["taskproc_code"].ToString() == dr_js["taskproc_code"].ToString())
									{
										b_exists = true;
									}
								}

								if (!b_exists)
								{
									DataTable dt_detrows = new DataTable("DetRows");
									ret = formactiveconn.GetDataTable(dt_detrows, "select * from std_taskproc_det where taskproc_code = '" + QuoteSql(dr_res["taskproc_code"].ToString()) + "' order by isyindex");
									if (ret != "OK")
									{
										throw new DatabaseException(ret);
									}
	
									DataRow[] dr_arr = dt_detrows.Select();
									cStdMaintForm.GenerateJSFromStd(formactiveconn, dr_obj["objid"].ToString(), dr_res["taskproc_code"].ToString(), dr_res["description_" + cStartData.LangSuffix].ToString(), dr_res["tasktype"].ToString(), dr_arr);
								}
							}

							// Loaded job specifications whose taskproc_code is no longer chosen
							// are collected for deletion. Rows with an empty taskproc_code are
							// never collected. Example: existing A and B with chosen B and C means
							// C is generated, A deleted and B kept.
							ArrayList lst_deltaspec = new ArrayList();
							foreach (DataRow dr_js in dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows)
							{
                                // This loop only sees rows loaded before the pick list opened, so
                                // specifications just generated above are never considered for
                                // deletion.
                                if (dr_js["taskproc_code"].ToString().Length > 0)
                                {
									bool b_exists = false;
									foreach (DataRow dr_res in dt_result.Rows)
									{
										if (dr_res["taskproc_code"].ToString() == dr_js["taskproc_code"].ToString())
										{
											b_exists = true;
										}
									}

                                    if (!b_exists)
                                    {
                                        lst_deltaspec.Add(dr_js);
                                    }
                                }
							}

							if (lst_deltaspec.Count > 0)
							{
								for (int i = 0; i < lst_deltaspec.Count; i++)
								{
									// Each deletion loads its own cJobSpes, deletes, saves and
									// commits. Rows deleted before a failure therefore stay
									// deleted.
									cObject obj_todelete = new cJobSpes(formactiveconn, ((DataRow)lst_deltaspec[i])["objectid"].ToString());
									obj_todelete.DeleteData();
									obj_todelete.Save();
									formactiveconn.Commit();
								}
							}

							string sqlcmd = "select * from t29jobb_spesifikasjon where objid = '" + QuoteSql(dr_obj["objid"].ToString()) + "'";
							DataSet ds_joboper = dbval_object.DSObject;
							// The job specification table is cleared and reread so the grid shows
							// both the generated and the deleted rows as stored.
							ds_joboper.Tables["t29jobb_spesifikasjon"].Clear();
							ret = formactiveconn.GetDataSet(ds_joboper, "t29jobb_spesifikasjon", sqlcmd);
							if (ret != "OK")
							{
								throw new DatabaseException(ret);
							}
						}
					}
				}
				catch (DatabaseException dbexcep)
				{
					cUserMessage.ShowMessage(dbexcep.DatabaseMessage);
				}
				catch (Exception excep)
				{
					cUserMessage.ShowMessage(excep.Message);
				}
			}
			else if (s_eventtype == "AddPRKObjects")
			{
				// Unlike GenFromStd, this path asks via SaveChanges(true) and stores on "Yes"
				// through this form's Save override, including its property and quality handling.
				string s_save = SaveChanges(true);
				if (s_save != "Cancel" && s_save != "Reset")
				{
					if (s_save == "Yes")
					{
						this.Save();
					}
					// Lagring var OK, goer videre...
					DataRow dr_structure = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0];
					// The proland_code of the object row is kept as the key to reload with after
					// the dialog.
					string refreshnodecode = dr_structure["proland_code"].ToString();

					cAddOutDoorObjects frm_addopenpark = new cAddOutDoorObjects(formactiveconn, dr_structure);
					if (frm_addopenpark.ShowDialog() == DialogResult.OK)
					{
						// The reload calls dbval_object.GetData directly, so unlike the form's
						// GetData it does not rerun AdjustSpecialFields or the equipment-field
						// steps.
						dbval_object.DSObject.Clear();
						dbval_object.GetData(refreshnodecode);
					}
				}
			}
			else if (s_eventtype.StartsWith("GenerateFromScan"))
			{
				DataRow dr_obj = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0];
				// Scan generation needs a cadrule_id column. The full event type is passed on, and
				// dbval_object is passed by ref so the call can replace it.
				if (dr_obj.Table.Columns.Contains("cadrule_id"))
				{
					cCadObject.GenerateFromScan(formactiveconn, ref dbval_object, dr_obj["fsdraw_id_template"].ToString(), dr_obj["cadrule_id"].ToString(), s_eventtype);
				}
			}
			else
			{
				// Generelt event for oevrige objekter
				ArrayList alst_node = new ArrayList();
				// For any other event type a node is built from the first object row. This branch
				// uses the global ActiveDatabase handler and a cJTEvent without a connection,
				// instead of formactiveconn.
				DataRow dr_obj = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0];
				cNodeType jtnode = new cNodeType(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, dr_obj, dr_obj.Table.TableName);
				alst_node.Add(jtnode);
				cJTEvent objhandling = new cJTEvent();
				objhandling.PerformEvent(s_eventtype, alst_node);
			}
		}
		#endregion

        private void cb_std_maint_CheckedChanged(object sender, EventArgs e)
        {
            bool b_on = ((cJTCheckEdit)sender).Checked;
        }

        /// <summary>
        /// Updates the form with new equipment grouping if the grouping has been changed
        /// </summary>
		#region PropertyForm
		private void txb_proptype_jtcombochanged(object sender, System.EventArgs e)
		{
			// Changes are ignored in Search mode, before the control has first painted, and when
			// the form table has no rows.
			if (s_formmode != "Search")
			{
				// The control name, lower-cased, is used as the column name in the object row
				// (taskproc_code or utstyr_k).
				string s_changedfield = ((Control)(cJTLookUpEdit)sender).Name.ToLower();
				if (b_equiptypepainted)
				{
					if (dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count > 0)
					{
						// A newly added row counts as having no previous value, so a first choice
						// on a new object never asks for confirmation.
						string s_old = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0][s_changedfield].ToString();
						if (dbval_object.DSObject.Tables[FormObjectTableName].Rows[0].RowState == DataRowState.Added)
						{
							s_old = "";
						}
						string s_prop = "";
						if (txb_proptype.EditValue != null)
						{
							s_prop = txb_proptype.EditValue.ToString();
						}

						// Empty values on both sides are replaced by the sentinel "NULL", so that
						// "no type" compares equal to "no type".
						if (s_prop == null || s_prop.Length == 0)
						{
							s_prop = "NULL";
						}

						if (s_old == null || s_old.Length == 0)
						{
							s_old = "NULL";
						}

						string resp = "No";
						// Nothing happens when the type is unchanged. Going from no type to a type
						// is accepted without asking. Replacing an existing type asks
						// ASKCHANGEEQUIPTYPE. Example: old A, new B, answer No restores the text A
						// and leaves the property rows untouched.
						if (s_prop != s_old)
						{
							if (s_old == "NULL")
							{
								resp = "Yes";
							}
							else
							{
								resp = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKCHANGEEQUIPTYPE"), cStartData.JTFormTitle);
							}
							if (resp == "Yes")
								{
								// All t137uts_tekn property rows are deleted, iterating backwards
								// because Delete on an Added row removes it from the collection
								// and would shift the indexes of later rows.
								for (int i = dbval_object.DSObject.Tables["t137uts_tekn"].Rows.Count - 1; i > -1; i--)
								{
									dbval_object.DSObject.Tables["t137uts_tekn"].Rows[i].Delete();
								}
								if (s_prop != "NULL")
								{
									// The row is updated and the new type's properties are loaded
									// before the panel is rebuilt for that type, so the panel sees
									// the new property rows.
									dbval_object.DSObject.Tables[FormObjectTableName].Rows[0][s_changedfield] = s_prop;
									dbval_object.NewProperties(s_prop);
                                    pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, s_prop);
								}
								else
								{
									dbval_object.DSObject.Tables[FormObjectTableName].Rows[0][s_changedfield] = "";
									pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, "");
								}
							}
							else
							{
								txb_proptype.Text = s_old;
							}
						}
						// FormObjectPropType follows the control's current value after every
						// handled change, whatever the user answered.
						if (txb_proptype.EditValue != null)
						{
							FormObjectPropType = txb_proptype.EditValue.ToString();
						}
						else
						{
							FormObjectPropType = "";
						}
					}
				}
			}
		}

        /// <summary>
        /// Marks the equipment-type lookup as drawn, which enables txb_proptype_jtcombochanged.
        /// </summary>
        private void txb_proptype_Paint(object sender, PaintEventArgs e)
        {
            b_equiptypepainted = true;
        }
		#endregion
		

		/// <summary>
		/// Forwards detail-panel update events to cJTEvent, using the panel's event type, for the
		/// form's first object row. Nothing is raised when there is no data object, table name or
		/// row.
		/// </summary>
		private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
		{
			cJTEventArgs ea = (cJTEventArgs)e;
			cJTEvent objhandling = new cJTEvent(formactiveconn);
			if (dbval_object != null && FormObjectTableName != null && dbval_object.DSObject.Tables[FormObjectTableName] != null  && dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count > 0)
			{
				DataRow dr = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0];
				cNodeType jtnode = new cNodeType(formactiveconn, dr, FormObjectTableName);
				ArrayList lst_jtnodes = new ArrayList();
				lst_jtnodes.Add(jtnode);
				objhandling.PerformEvent(ea.EventType, lst_jtnodes);
			}
		}


        

		#region ExtraHandlingWhenMethodsAreCalled
		/// <summary>
		/// Lets the user link an image from a media document. The list of values must return
		/// exactly one node. Its document's image_id is read and stored in the object's image_id
		/// column, or in bilde when only that exists, and the panel picture is refreshed.
		/// </summary>
		private void mnu_image_Click(object sender, System.EventArgs e)
        {
            string ret = "OK";
            try
            {
                ArrayList clst_nodes = cWinFunctions.ShowLOV(formactiveconn, "", "JTMediaS");
                if (clst_nodes != null && clst_nodes.Count == 1)
               {
                    cNodeType node = (cNodeType)clst_nodes[0];
                    if (node != null)
                    {
                        int i_imageid = 0;
                        // The document code is quoted with QuoteSql. A failed read raises
                        // DatabaseException, which is shown as a user message.
                        ret = formactiveconn.GetInteger("select image_id from t110dok_dokument where objectid = '" + QuoteSql(node.NodeCode) + "'", ref i_imageid);
                        if (ret != "OK")
                        {
                            throw new DatabaseException(ret);
                        }

                        if (FormObjectTableName != null && FormObjectTableName.Length > 0)
                        {
                            // The image is only assigned when the form table holds exactly one
                            // row; with none or several rows the pick has no effect.
                            if (dbval_object.DSObject.Tables[FormObjectTableName] != null && dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count == 1)
                            {
                                if (dbval_object.DSObject.Tables[FormObjectTableName].Columns.Contains("image_id"))
                                {
                                    dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["image_id"] = i_imageid.ToString();
                                    pan_detpanel.UpdatePicture(i_imageid.ToString());
                                }
                                else if (dbval_object.DSObject.Tables[FormObjectTableName].Columns.Contains("bilde"))
                                {
                                    dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["bilde"] = i_imageid.ToString();
                                    pan_detpanel.UpdatePicture(i_imageid.ToString());

                                }
                            }
                        }
                    }
                }
            }
            catch (DatabaseException dbexcep)
            {
                cUserMessage.ShowMessage(dbexcep.DatabaseMessage);
            }
            catch (Exception excep)
            {
                cUserMessage.ShowMessage(excep.Message);
            }
        }

        /// <summary>
        /// Loads the object through the base class, then reapplies the special adjustments. If
        /// pan_detpanel is still null, the equipment steps are skipped; SetDetPanel runs the same
        /// steps once the panel exists. The base result is returned unchanged.
        /// </summary>
        public override bool GetData(string s_nodecode)
        {
            bool retVal = base.GetData(s_nodecode);
            AdjustSpecialFields();
			if (pan_detpanel != null)
			{
				if (pan_detpanel.EquipGroupExists)
				{
				}

				InitEquipmentFields();
				if (dbval_object.ObjectFound)
				{
					SetEquipmentFields(s_db_event);
					if (dbval_object.DSObject.Tables["uteobj"] != null && dbval_object.DSObject.Tables["uteobj"].Rows.Count > 0)
					{
						UpdateObjGrpTypeList(dbval_object.DSObject.Tables["uteobj"].Rows[0]["objgrp_code"].ToString());
					}
				}
            }
            return retVal;
        }

        /// <summary>
        /// Checks update privilege, passing the form category only for the ISYPark application type
        /// and "NULL" otherwise. It then takes one of two paths. A cUserQuery asks for a unique
        /// name and saves the search. Any other object syncs standard properties, saves, and may
        /// open standard maintenance or cascade a quality change.
        /// </summary>
        public override bool Save()
        {
            bool retVal = false;
            string s_category = this.FormCategory;
            if (cStartData.JTAppType != "ISYPark") s_category = "NULL";
            if (cStartData.CheckUpdatePriv(s_category))
            {
                // The exact-type test means subclasses of cUserQuery take the ordinary object
                // path.
                if (dbval_object != null && dbval_object.GetType() == typeof(FDVSQL.cUserQuery))
                {
                    // Saerlig handling for brukersporeringer...
                    try
                    {
                        // A query with no criteria is not saved, and Save returns false.
                        ArrayList alst_qry = pan_detpanel.BuildQuery();
                        if (alst_qry.Count > 0)
                        {
                            ((FDVSQL.cUserQuery)(dbval_object)).QryList = alst_qry;

                            bool b_finished = true;
                            string s_suggestion = ((FDVSQL.cUserQuery)(dbval_object)).QueryName;
                            if (s_suggestion == null) s_suggestion = "";
                            string s_name = "";
                            bool b_save = false;
                            // b_finished really means "ask again". An empty name or a name that
                            // CheckName reports as "Exists" reopens the dialog. Keeping the
                            // suggestion, or a free name, saves. Cancel stops without saving.
                            // Example: suggestion Q1, typed Q2 which exists: message, then the
                            // dialog again.
                            while (b_finished)
                            {
                                cJTInputBox frm_input = new cJTInputBox(cJTApplicationText.GetMenuText("NAMEYOURSAVEDSEARCH"), s_suggestion);
                                if (frm_input.ShowDialog() == DialogResult.OK)
                                {
                                    s_name = frm_input.InputValue;
                                    if (s_name.Length > 0)
                                    {
                                        // Keeping the suggested name skips the CheckName lookup,
                                        // so the query is saved again under its current name.
                                        if (s_name != s_suggestion)
                                        {
                                            if (((FDVSQL.cUserQuery)(dbval_object)).CheckName(s_name) == "Exists")
                                            {
                                                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("QUERYEXISTS"));
                                                b_finished = true;
                                            }
                                            else
                                            {
                                                b_finished = false;
                                                b_save = true;
                                            }
                                        }
                                        else
                                        {
                                            b_finished = false;
                                            b_save = true;
                                        }
                                    }
                                    else
                                    {
                                        b_finished = true;
                                        b_save = false;
                                    }
                                }
                                else
                                {
                                    b_finished = false;
                                    b_save = false;
                                }
                                frm_input.Dispose();
                                frm_input = null;
                            }


                            if (b_save)
                            {
                                if (s_name != s_suggestion)
                                {
                                    ((FDVSQL.cUserQuery)(dbval_object)).QueryName = s_name;
                                }

                                // A transaction is begun before base.Save. SavedSearchAdded is
                                // sent after base.Save whatever it returned.
                                formactiveconn.BeginTransaction();
                                retVal = base.Save();
                                SendEventFormUpdated("SavedSearchAdded");
                            }
                            else
                            {
                                retVal = false;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception on the query path is swallowed, and Save returns false.
                        retVal = false;
                    }
                }
                else
                {
                    bool b_proptablechanged = false;
                    string s_answer = "NULL";

					bool b_execute_qualupdate = false;

					// PostFormDataSet runs before the Original and Current values of
					// mwoprocclass_code are compared. Only an existing row whose class changed
					// triggers the quality cascade after saving.
					if (dbval_object.DSObject.Tables[FormObjectTableName].Columns.Contains("mwoprocclass_code"))
                    {
                        // Skal vi sjekke etter oppdateringer av kvalitet??
                        this.PostFormDataSet();
                        if (
                           dbval_object.DSObject.Tables[FormObjectTableName].Rows[0].RowState != DataRowState.Added &&
                            dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["mwoprocclass_code", DataRowVersion.Original].ToString() != dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["mwoprocclass_code"].ToString())
                        {
                            b_execute_qualupdate= true;
                        }
                    }
                    // The same test for the kvalitet column; both columns can set
                    // b_execute_qualupdate.
                    if (dbval_object.DSObject.Tables[FormObjectTableName].Rows[0].RowState != DataRowState.Added && dbval_object.DSObject.Tables[FormObjectTableName].Columns.Contains("kvalitet"))
                    {
                        // Skal vi sjekke etter oppdateringer av kvalitet??
                        this.PostFormDataSet();
                        if (dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["kvalitet", DataRowVersion.Original].ToString() != dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["kvalitet"].ToString())
                        {
                            b_execute_qualupdate = true;
                        }
                    }

                    // Field values edited on the object are offered to matching standard
                    // properties. A non-deleted t137uts_tekn row qualifies when its tek_nr maps to
                    // an object column other than kvalitet, both values are non-empty and differ,
                    // the row is not new, and the user changed that field in this edit.
                    if (pan_detpanel.HasStandardProperties && dbval_object != null && dbval_object.DSObject != null && dbval_object.DSObject.Tables["t137uts_tekn"] != null)
                    {
                        // Update standard properties
                        foreach (DataRow dr_standard in dbval_object.DSObject.Tables["t137uts_tekn"].Rows)
                        {
                            if (dr_standard.RowState != DataRowState.Deleted)
                            {
                                string s_fieldname = pan_detpanel.PropertyFieldMapping(dr_standard["tek_nr"].ToString());
                                if (s_fieldname.Length > 0 && dbval_object.DSObject.Tables[FormObjectTableName].Columns.Contains(s_fieldname) && s_fieldname.ToLower() != "kvalitet" && dr_standard["tekn_verdi"].ToString().Length > 0)
                                {
                                    if (dbval_object.DSObject.Tables[FormObjectTableName].Rows[0][s_fieldname].ToString().Length > 0 && dbval_object.DSObject.Tables[FormObjectTableName].Rows[0][s_fieldname].ToString() != dr_standard["tekn_verdi"].ToString() && dbval_object.DSObject.Tables[FormObjectTableName].Rows[0].RowState != DataRowState.Added && dbval_object.DSObject.Tables[FormObjectTableName].Rows[0][s_fieldname].ToString() != dbval_object.DSObject.Tables[FormObjectTableName].Rows[0][s_fieldname, DataRowVersion.Original].ToString())
                                    {
                                        // The question is asked once per qualifying property row.
                                        // Only "Yes" copies the value; "No" and "Cancel" both
                                        // leave the property as it is. Example: property 10, field
                                        // edited from 10 to 12, answer Yes sets tekn_verdi to 12.
                                        s_answer = cUserMessage.AskMessageYesNoCancel(cJTApplicationText.GetUserMessage("ASKCHANGESTDVALUES"), cStartData.JTAppMainName);
                                        if (s_answer == "Yes")
                                        {
                                            dr_standard["tekn_verdi"] = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0][s_fieldname];
                                            b_proptablechanged = true;
                                        }
                                    }
                                }
                            }
                        }
                        if (b_proptablechanged)
                        {
                            // The panel's properties are refreshed only when at least one value
                            // was copied.
                            pan_detpanel.UpdateProperties("Get");
                        }
                    }

                    retVal = base.Save();

                    // The standard-maintenance dialog opens only after a successful save, and only
                    // when a STD_VEDL check edit exists. std_vedl must now be "J" and differ from
                    // its original value, and both object group columns must exist.
                    if (retVal && b_stdmain_exists && dbval_object.DSObject.Tables[FormObjectTableName].Columns.Contains("std_vedl") &&
                        dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["std_vedl"] != dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["std_vedl", DataRowVersion.Original] &&
                        dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["std_vedl"].ToString() == "J" &&
                        dbval_object.DSObject.Tables[FormObjectTableName].Columns.Contains("objgrp_code") && 
                        dbval_object.DSObject.Tables[FormObjectTableName].Columns.Contains("objgrp_type"))
                    {
                        // Maskinorienterte avsnitt
                        DataRow dr_obj = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0];
                        cStdMaintForm frm_stdmaint = new cStdMaintForm(formactiveconn, dr_obj);
                        frm_stdmaint.ShowDialog();
                    }

					// The quality cascade runs only after a successful save, and only for the
					// uteanl or proland tables. For other tables sqlcmd_check stays empty and
					// nothing is asked.
					if (retVal && b_execute_qualupdate)
					{
						string s_proland = "";
						string s_objectid = "";
						string s_class = "";
						string sqlcmd_check = "";
						if (FormObjectTableName.ToLower() == "uteanl" || FormObjectTableName.ToLower() == "proland")
						{
							s_proland = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["proland_code"].ToString();
							s_objectid = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["objectid"].ToString();
							s_class = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["mwoprocclass_code"].ToString();

							// Oracle-style existence check against dual. It looks for equipment
							// under this proland with a kvalitet, or for job specifications on
							// this object or its equipment that have a class or a kvalitet-mapped
							// detail value.
							sqlcmd_check = "select 1 from dual where exists (select 1 from utstyr where kvalitet is not null and proland_code = '" + QuoteSql(s_proland) + "') or exists (select 1 from t29jobb_spesifikasjon js where (objid = '" + QuoteSql(s_objectid) + "' or objid in (select objid from utstyr where proland_code = '" + QuoteSql(s_proland) + "')) and (mwoprocclass_code is not null  or exists (select 1 from std_taskproc_det d, t270jobb_det v where d.isyindex = v.tek_nr and d.taskproc_code = js.taskproc_code and v.objid = js.objectid and d.isyfieldmapping = 'kvalitet' and v.tekn_verdi is not null)))";
						}

						string ret = "OK";
						try
						{
							if (sqlcmd_check.Length > 0)
							{
								DataTable dt_to_update = new DataTable();
								ret = formactiveconn.GetDataTable(dt_to_update, sqlcmd_check);
								if (ret != "OK")
								{
									throw new DatabaseException(ret);
								}

								if (dt_to_update.Rows.Count > 0)
								{
									// After the user agrees, three updates follow, each touching
									// only rows that already hold a value, so empty values stay
									// empty. The first failure raises DatabaseException and skips
									// the remaining updates.
									if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("QUALUPDATED"), cStartData.JTAppMainName) == "Yes")
									{
										// Update utstyr
										string sqlcmd_update = "update utstyr set kvalitet = '" + QuoteSql(s_class) + "' where kvalitet is not null and proland_code = '" + QuoteSql(s_proland) + "'";
										// Sets kvalitet on every equipment row of this proland
										// that already has one, to the newly saved class.
										int i_aff_rows = 0;
										formactiveconn.NewNonQueryCommand(sqlcmd_update);
										ret = formactiveconn.ExecuteNonQuerySQL(ref i_aff_rows);
										if (ret != "OK")
										{
											throw new DatabaseException(ret);
										}

										// Update t29jobb_spesifikasjon
										sqlcmd_update = "update t29jobb_spesifikasjon set mwoprocclass_code = '" + QuoteSql(s_class) + "' where mwoprocclass_code is not null and (objid = '" + QuoteSql(s_objectid) + "' or objid in (select objid from utstyr where proland_code = '" + QuoteSql(s_proland) + "'))";
										// Sets the class on job specifications of this object or
										// of its proland's equipment where a class is already set.
										i_aff_rows = 0;
										formactiveconn.NewNonQueryCommand(sqlcmd_update);
										ret = formactiveconn.ExecuteNonQuerySQL(ref i_aff_rows);
										if (ret != "OK")
										{
											throw new DatabaseException(ret);
										}

										// Update t270jobb_det
										sqlcmd_update = "update t270jobb_det set tekn_verdi = '" + QuoteSql(s_class) + "' where tekn_verdi is not null and (objid, tek_nr) in (select js.objectid, d.isyindex from t29jobb_spesifikasjon js, std_taskproc_det d where js.taskproc_code = d.taskproc_code and d.isyfieldmapping = 'kvalitet' and (js.objid = '" + QuoteSql(s_objectid) + "' or js.objid in (select objid from utstyr where proland_code = '" + QuoteSql(s_proland) + "')))";
										// Sets tekn_verdi on job detail rows whose standard detail
										// maps to kvalitet, for the same job specifications.
										i_aff_rows = 0;
										formactiveconn.NewNonQueryCommand(sqlcmd_update);
										ret = formactiveconn.ExecuteNonQuerySQL(ref i_aff_rows);
										if (ret != "OK")
										{
											throw new DatabaseException(ret);
										}

									}
								}
							}
						}

						catch (DatabaseException dbexcep)
						{
							// Database errors are shown, and other exceptions are swallowed; the
							// save result already returned by base.Save is kept.
							cUserMessage.ShowMessage(dbexcep.DatabaseMessage);
						}
						catch (Exception)
						{
						}
					}
				}
            }
            else
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                // Without update privilege the NOTPRIV message is shown and nothing is saved.
                retVal = false;
            }
            return retVal;
        }
		
		/// <summary>
		/// Returns true when mwoprocclass_code or kvalitet differs between the Original and Current
		/// row versions. It also returns true when a standard property mapped to kvalitet holds a
		/// value that differs from an edited kvalitet field. Reading the Original version throws on
		/// a newly added row, so the first row must already exist in the database.
		/// </summary>
		public static bool CheckQualityChanged(DatabaseHandler conn, ref DataSet ds_obj, string s_objtablename, string s_dettablename, QuadaNix.cDetPanel pan_detpanel)
		{
			bool b_qualityexists = false;
			if (ds_obj.Tables[s_objtablename].Columns.Contains("mwoprocclass_code"))
			{
				if (ds_obj.Tables[s_objtablename].Rows[0]["mwoprocclass_code", DataRowVersion.Original].ToString() != ds_obj.Tables[s_objtablename].Rows[0]["mwoprocclass_code"].ToString())
				{
					b_qualityexists = true;
				}
			}

			if (ds_obj.Tables[s_objtablename].Columns.Contains("kvalitet"))
			{
				if (ds_obj.Tables[s_objtablename].Rows[0]["kvalitet", DataRowVersion.Original].ToString() != ds_obj.Tables[s_objtablename].Rows[0]["kvalitet"].ToString())
				{
					b_qualityexists = true;
				}
			}

			if (pan_detpanel.HasStandardProperties && ds_obj != null && ds_obj.Tables[s_dettablename] != null)
			{
				// Update standard properties
				foreach (DataRow dr_standard in ds_obj.Tables[s_dettablename].Rows)
				{
					if (dr_standard.RowState != DataRowState.Deleted)
					{
						string s_fieldname = pan_detpanel.PropertyFieldMapping(dr_standard["tek_nr"].ToString());
						if (s_fieldname.Length > 0 && ds_obj.Tables[s_objtablename].Columns.Contains(s_fieldname))
						{
							// Unlike Save, only properties mapped to kvalitet count here, and the
							// row state is not checked.
							if (s_fieldname.ToLower() == "kvalitet" && dr_standard["tekn_verdi"].ToString().Length > 0)
							{
								if (ds_obj.Tables[s_objtablename].Rows[0][s_fieldname].ToString().Length > 0 && ds_obj.Tables[s_objtablename].Rows[0][s_fieldname].ToString() != dr_standard["tekn_verdi"].ToString() && ds_obj.Tables[s_objtablename].Rows[0][s_fieldname].ToString() != ds_obj.Tables[s_objtablename].Rows[0][s_fieldname, DataRowVersion.Original].ToString())
								{
									b_qualityexists = true;
								}
							}
						}
					}
				}
			}
			return b_qualityexists;
		}

		/// <summary>
		/// Static form of the quality cascade in Save, using the given connection. It applies only
		/// to uteanl and proland tables, runs the same existence check, and asks QUALUPDATED before
		/// the three updates.
		/// </summary>
		public static bool UpdateQuality(DatabaseHandler conn, ref DataSet ds_obj, string s_objtablename, QuadaNix.cDetPanel pan_detpanel)
		{
			bool b_qualityupdated = false;
			string s_proland = "";
			string s_objectid = "";
			string s_class = "";
			string sqlcmd_check = "";
			if (s_objtablename.ToLower() == "uteanl" || s_objtablename.ToLower() == "proland")
			{
				s_proland = ds_obj.Tables[s_objtablename].Rows[0]["proland_code"].ToString();
				s_objectid = ds_obj.Tables[s_objtablename].Rows[0]["objectid"].ToString();
				s_class = ds_obj.Tables[s_objtablename].Rows[0]["mwoprocclass_code"].ToString();

				sqlcmd_check = "select 1 from dual where exists (select 1 from utstyr where kvalitet is not null and proland_code = '" + QuoteSql(s_proland) + "') or exists (select 1 from t29jobb_spesifikasjon js where (objid = '" + QuoteSql(s_objectid) + "' or objid in (select objid from utstyr where proland_code = '" + QuoteSql(s_proland) + "')) and (mwoprocclass_code is not null  or exists (select 1 from std_taskproc_det d, t270jobb_det v where d.isyindex = v.tek_nr and d.taskproc_code = js.taskproc_code and v.objid = js.objectid and d.isyfieldmapping = 'kvalitet' and v.tekn_verdi is not null)))";
			}

			string ret = "OK";
			try
			{
				if (sqlcmd_check.Length > 0)
				{
					DataTable dt_to_update = new DataTable();
					ret = conn.GetDataTable(dt_to_update, sqlcmd_check);
					if (ret != "OK")
					{
						throw new DatabaseException(ret);
					}
				
					if (dt_to_update.Rows.Count > 0)
					{
						if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("QUALUPDATED"), cStartData.JTAppMainName) == "Yes")
						{
							// Update utstyr
							string sqlcmd_update = "update utstyr set kvalitet = '" + QuoteSql(s_class) + "' where kvalitet is not null and proland_code = '" + QuoteSql(s_proland) + "'";
							int i_aff_rows = 0;
							conn.NewNonQueryCommand(sqlcmd_update);
							ret = conn.ExecuteNonQuerySQL(ref i_aff_rows);
							if (ret != "OK")
							{
								throw new DatabaseException(ret);
							}

							// Update t29jobb_spesifikasjon
							sqlcmd_update = "update t29jobb_spesifikasjon set mwoprocclass_code = '" + QuoteSql(s_class) + "' where mwoprocclass_code is not null and (objid = '" + QuoteSql(s_objectid) + "' or objid in (select objid from utstyr where proland_code = '" + QuoteSql(s_proland) + "'))";
							i_aff_rows = 0;
							conn.NewNonQueryCommand(sqlcmd_update);
							ret = conn.ExecuteNonQuerySQL(ref i_aff_rows);
							if (ret != "OK")
							{
								throw new DatabaseException(ret);
							}

							// Update t270jobb_det
							sqlcmd_update = "update t270jobb_det set tekn_verdi = '" + QuoteSql(s_class) + "' where tekn_verdi is not null and (objid, tek_nr) in (select js.objectid, d.isyindex from t29jobb_spesifikasjon js, std_taskproc_det d where js.taskproc_code = d.taskproc_code and d.isyfieldmapping = 'kvalitet' and (js.objid = '" + QuoteSql(s_objectid) + "' or js.objid in (select objid from utstyr where proland_code = '" + QuoteSql(s_proland) + "')))";
							i_aff_rows = 0;
							conn.NewNonQueryCommand(sqlcmd_update);
							ret = conn.ExecuteNonQuerySQL(ref i_aff_rows);
							if (ret != "OK")
							{
								throw new DatabaseException(ret);
							}
						}
					}
				}
			}

			catch (DatabaseException dbexcep)
			{
				cUserMessage.ShowMessage(dbexcep.DatabaseMessage);
			}
			catch (Exception)
			{
			}
			return b_qualityupdated;
		}
		#endregion

        private void UpdateObjGrpTypeList(string s_objgrpcode)
        {
            if (this.txb_objgrptype != null)
            {
                // Fills the type lookup from objgrptype, using Oracle || concatenation for the
                // display text. Example: code 10, type A, description Pump shows "10. A - Pump",
                // with objgrp_type as the value, sorted by it.
                txb_objgrptype.UpdateDataFromSQL("select objgrp_type, objgrp_code || '. ' || objgrp_type || ' - ' || description_" + cStartData.LangSuffix +
                                                " from objgrptype where objgrp_code = '" + QuoteSql(s_objgrpcode) + "' order by 1");
            }
        }

        /// <summary>
        /// Doubles single quotes for use inside a '...' SQL literal, and turns null into "".
        /// Example: it's becomes it''s.
        /// </summary>
        private static string QuoteSql(string s_value)
        {
            return s_value == null ? "" : s_value.Replace("'", "''");
        }

		#region SendAsEMail
		internal static void SendAsDefectEMail(DatabaseHandler activeconn, cNodeType node)
		{
			// Manual sending reads the rules not marked auto.
			SendAsDefectEMail(activeconn, node, "MANUAL");
		}

		/// <summary>
		/// Builds and sends a defect email from the first emailnotifications rule matching the
		/// node's category and status. Category F maps to DE and anything else to NC. MANUAL reads
		/// rules where auto is not 'J', and any other send type reads auto = 'J'. With no matching
		/// rule nothing is sent and nothing is shown.
		/// </summary>
		internal static void SendAsDefectEMail(DatabaseHandler activeconn, cNodeType node, string s_sendtype)
		{
			string ret = "OK";
			bool b_debug = cStartData.JTDebug == "J";
			try
			{
				// 1) Hent ut email tabell...
				string s_fromperson = "";
				string s_fromdepartment = "";
				string s_ccperson = "";
				string s_ccdepartment = "";

				// The status used to pick a rule comes from the node's ObjectCatType2.
				string JTStatus = node.ObjectCatType2;
				string JTCategory = "NC";
				if (node.ObjectCategory == "F")
				{
					JTCategory = "DE";
				}
                else if (node.ObjectCategory == "A")
                {
                    JTCategory = "NC";
                }

				string sqlcmd_emaildata = "";
				if (s_sendtype == "MANUAL")
				{
					sqlcmd_emaildata = "select to_person, to_department, cc_person, cc_department, attachment, subject_" + cStartData.LangSuffix + ", body_" + cStartData.LangSuffix + " from emailnotifications where (auto is null or auto <> 'J') and category = '" + JTCategory + "' and status = '" + QuoteSql(JTStatus) + "'";
				}
				else
				{
					sqlcmd_emaildata = "select to_person, to_department, cc_person, cc_department, attachment, subject_" + cStartData.LangSuffix + ", body_" + cStartData.LangSuffix + " from emailnotifications where auto = 'J' and category = '" + JTCategory + "' and status = '" + QuoteSql(JTStatus) + "'";
				}
				DataTable dt_emailgrpdata = new DataTable();
				ret = activeconn.GetDataTable(dt_emailgrpdata, sqlcmd_emaildata);
				if (ret != "OK")
				{
					throw new DatabaseException(ret);
				}

				if (dt_emailgrpdata.Rows.Count > 0)
				{
					if (cStartData.JTDebug == "J")
					{
					}

					// 2) Hent ut avviksmelding...
					cDefect feil = new cDefect(activeconn, node.NodeCode);
					// Defect data come from the first t119feil row. An unparsable date leaves
					// dt_avvikdato at the default DateTime value.
					string s_objectdescription = node.NodeName;
					string s_avviknr = feil.DSObject.Tables["t119feil"].Rows[0]["avviknr"].ToString();
					DateTime dt_avvikdato = new DateTime();
					try
					{
						dt_avvikdato = Convert.ToDateTime(feil.DSObject.Tables["t119feil"].Rows[0]["dato"].ToString());
					}
					catch{}
					string s_ansvarlig = feil.DSObject.Tables["t119feil"].Rows[0]["ansvarlig"].ToString();
					string s_opprettetav = feil.DSObject.Tables["t119feil"].Rows[0]["opprettet_av"].ToString();
					string s_objectid = feil.DSObject.Tables["t119feil"].Rows[0]["objid"].ToString();
					string s_panelboardcode = cCommonSQL.EquipmentName(activeconn, s_objectid, false);

					// 3) Bygg opp epost gruppering fra jtmailnotifications
					string toperson = dt_emailgrpdata.Rows[0]["to_person"].ToString();
					string todepartment = dt_emailgrpdata.Rows[0]["to_department"].ToString();

					string ccperson = dt_emailgrpdata.Rows[0]["cc_person"].ToString();
					string ccdepartment = dt_emailgrpdata.Rows[0]["cc_department"].ToString();
					string subject = dt_emailgrpdata.Rows[0]["subject_" + cStartData.LangSuffix].ToString();
					string body = dt_emailgrpdata.Rows[0]["body_" + cStartData.LangSuffix].ToString();

					// Check which attachments we need: None, main email, all emails in the relation
					string s_performattach = "N";
					try
					{
						// attachment "J" requests a PDF of the defect's detail report. Any other
						// value, or a missing column, sends no attachment.
						s_performattach = dt_emailgrpdata.Rows[0]["attachment"].ToString();
					}
					catch{}

					ArrayList alst_to_mailaddresses = new ArrayList();
					ArrayList alst_cc_mailaddresses = new ArrayList();
					bool b_managersexists = false;

					// A rule with neither to_person nor to_department aborts, and the message
					// shown is this literal key text.
					if (todepartment.Length == 0 && toperson.Length == 0)
					{
						throw new Exception("CANNOTFINDVALIDADDRESSFORRECIP");
					}

					if (toperson.Length > 0)
					{
						// to_person ANSVARLIG looks up the defect's responsible person by
						// person_t, and OPPRETTET_AV looks up the creator by brukerid. Other
						// values add no person.
						if (toperson == "ANSVARLIG")
						{
							string sqlcmd_person = "select person_t, epost from t146person where person_t = '" + QuoteSql(s_ansvarlig) + "'";
							// AddRecipient may update b_managersexists and the name strings, which
							// are passed by ref. TO calls fill s_fromperson and s_ccperson, which
							// later form the confirmation text.
							cJTMailMessage.AddRecipient(activeconn, ref s_fromperson, ref s_ccperson, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "TO");
						}
						else if (toperson == "OPPRETTET_AV")
						{
							DataTable dt_person = new DataTable();
							string sqlcmd_person = "select person_t, epost from t146person where brukerid = '" + QuoteSql(s_opprettetav) + "'";
							cJTMailMessage.AddRecipient(activeconn, ref s_fromperson, ref s_ccperson, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "TO");
						}
					}
					if (todepartment.Length > 0)
					{
						DataTable dt_person = new DataTable();
						string sqlcmd_person = "select person_t, epost from t146person where avd = '" + QuoteSql(todepartment) + "'";
						cJTMailMessage.AddRecipient(activeconn, ref s_fromperson, ref s_ccperson, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "TO");
					}

					// CC recipients are added only when the TO lookups set b_managersexists;
					// otherwise sending aborts with EMAIL_NORECIPIENTFOUND.
					if (b_managersexists)
					{
						if (ccperson.Length > 0)
						{
							if (ccperson == "ANSVARLIG")
							{
								string sqlcmd_person = "select person_t, epost from t146person where person_t = '" + QuoteSql(s_ansvarlig) + "'";
								// CC calls pass s_fromdepartment and s_ccdepartment as the name
								// strings instead of the TO ones.
								cJTMailMessage.AddRecipient(activeconn, ref s_fromdepartment, ref s_ccdepartment, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "CC");
							}
							else if (ccperson == "OPPRETTET_AV")
							{
								DataTable dt_person = new DataTable();
								string sqlcmd_person = "select person_t, epost from t146person where brukerid = '" + QuoteSql(s_opprettetav) + "'";
								cJTMailMessage.AddRecipient(activeconn, ref s_fromdepartment, ref s_ccdepartment, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "CC");
							}
						}
						if (ccdepartment.Length > 0)
						{
							DataTable dt_person = new DataTable();
							string sqlcmd_person = "select person_t, epost from t146person where avd = '" + QuoteSql(ccdepartment) + "'";					
							cJTMailMessage.AddRecipient(activeconn, ref s_fromdepartment, ref s_ccdepartment, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "CC");
						}
					}
					else
					{
						throw new Exception(cJTApplicationText.GetUserMessage("EMAIL_NORECIPIENTFOUND"));
					}

					string s_mailmessage = "";
					// When either second name string is non-empty, the EMAIL_ERRORONSEND text is
					// placed between the two halves of the confirmation message.
					if (s_ccdepartment.Length > 0 || s_ccperson.Length > 0)
					{
						s_mailmessage = "\n\n" + cJTApplicationText.GetUserMessage("EMAIL_ERRORONSEND") + ": ";
					}

					MemoryStream ms = null;
					// Check on attachment
					if (s_performattach == "J")
					{
						ArrayList alst_node = new ArrayList();
						alst_node.Add(node);
						// The report form renders the node's detail report into a PDF memory
						// stream without being shown.
						cJTDetailReportForm frm_report = new cJTDetailReportForm(activeconn, alst_node, "MemoryStream", false);
						ms = frm_report.MSPdfFile;									
					}
					cJTMailMessage mailmsg = new cJTMailMessage(alst_to_mailaddresses, alst_cc_mailaddresses);
					mailmsg.CreateDefectNonConfEmail(ms, subject, body, node.NodeCode, node.NodeName, s_panelboardcode, s_avviknr, dt_avvikdato);

					// AUTOSEND sends through SMTP and then shows EMAILSENT with the collected
					// names. MAILTO hands the mailto text to the system's default handler. Any
					// other method builds the message but sends nothing.
					if (cJTMailMessage.MailSendingMethod == "AUTOSEND")
					{
						// Send email to selected people
						cJTSmtpClient client2 = new cJTSmtpClient();
						client2.SendEMail(mailmsg.JTMail);

                        FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("EMAILSENT") + " " + s_fromperson + s_fromdepartment + s_mailmessage + s_ccperson + s_ccdepartment);
					}
					else if (cJTMailMessage.MailSendingMethod == "MAILTO")
					{
						System.Diagnostics.Process.Start(mailmsg.MailtoText);
					}
				}
			}
			catch (DatabaseException dbexcep)
			{
				cUserMessage.ShowMessage(dbexcep.DatabaseMessage);
			}
			catch (Exception excep)
			{
				FDVUserMessage.cUserMessage.ShowMessage(excep.Message);
			}
		}

		internal static bool SendAsWorkOrderEMail(DatabaseHandler activeconn, cNodeType node)
		{
			// Manual sending reads the rules not marked auto.
			return SendAsWorkOrderEMail(activeconn, node, "MANUAL");
		}

		/// <summary>
		/// Work-order counterpart of SendAsDefectEMail. Rules must match category WO, the node's
		/// status, and approval equal to the node's SystemStatus, and can also name workgroups and
		/// direct addresses. Returns true only after sending and marking the job as emailed; it
		/// returns false when no rule matches or anything throws.
		/// </summary>
		internal static bool SendAsWorkOrderEMail(DatabaseHandler activeconn, cNodeType node, string s_sendtype)
		{
			string ret = "OK";
			bool b_ok = false;
			bool b_debug = cStartData.JTDebug == "J";
			try
			{
				// 1) Hent ut email tabell...
				string s_fromperson = "";
				string s_fromdepartment = "";
				string s_ccperson = "";
				string s_ccdepartment = "";
					
				string JTStatus = node.ObjectCatType2;
				string JTSYSStatus = node.SystemStatus;
				string sqlcmd_emailtableread = "";
				if (s_sendtype == "MANUAL")
				{
					sqlcmd_emailtableread = "select to_person, to_department, to_arbeidsgruppe, cc_person, cc_department, cc_arbeidsgruppe, epostmottakere, attachment, subject_" + cStartData.LangSuffix + ", body_" + cStartData.LangSuffix + " from emailnotifications where (auto is null or auto <> 'J') and category = 'WO' and status = '" + QuoteSql(JTStatus) + "' and approval = '" + QuoteSql(JTSYSStatus) + "'";
				}
				else
				{
					sqlcmd_emailtableread = "select to_person, to_department, to_arbeidsgruppe, cc_person, cc_department, cc_arbeidsgruppe, epostmottakere, attachment, subject_" + cStartData.LangSuffix + ", body_" + cStartData.LangSuffix + " from emailnotifications where (auto = 'J') and category = 'WO' and status = '" + QuoteSql(JTStatus) + "' and approval = '" + QuoteSql(JTSYSStatus) + "'";
				}
				DataTable dt_emailgrpdata = new DataTable();
				ret = activeconn.GetDataTable(dt_emailgrpdata, sqlcmd_emailtableread);
				if (ret != "OK")
				{
					throw new DatabaseException(ret);
				}

				if (dt_emailgrpdata.Rows.Count > 0)
				{
					if (cStartData.JTDebug == "J")
					{
					}

					// 2) Hent ut jobbmelding
					cJob jobb = new cJob(activeconn, node, "Get");
					// Job data are read from the first t24jobb_historikk row of the job loaded for
					// this node.
					string s_objectdescription = jobb.DSObject.Tables["t24jobb_historikk"].Rows[0]["navn"].ToString();
					string s_jobbmelding = jobb.DSObject.Tables["t24jobb_historikk"].Rows[0]["altjobb_k"].ToString();
					string s_ansvarlig = jobb.DSObject.Tables["t24jobb_historikk"].Rows[0]["ansvarlig"].ToString();
					string s_ansvarligutf = jobb.DSObject.Tables["t24jobb_historikk"].Rows[0]["ansv_utf"].ToString();
					string s_ansvarligutfrs = jobb.DSObject.Tables["t24jobb_historikk"].Rows[0]["ansv_utforelse"].ToString();
					string s_opprettetav = jobb.DSObject.Tables["t24jobb_historikk"].Rows[0]["opprettet_av"].ToString();
					string s_ledersikk = jobb.DSObject.Tables["t24jobb_historikk"].Rows[0]["leder_sikk"].ToString();
					DateTime dt_jobpaat = new DateTime();
					try
					{
						dt_jobpaat = Convert.ToDateTime(jobb.DSObject.Tables["t24jobb_historikk"].Rows[0]["plan_dato"].ToString());
					}
					catch{}
					string s_objectid = jobb.DSObject.Tables["t24jobb_historikk"].Rows[0]["objid"].ToString();
					string s_panelboardcode = cCommonSQL.EquipmentName(activeconn, s_objectid, false);
					string s_omstendighet_k = jobb.DSObject.Tables["t24jobb_historikk"].Rows[0]["omstendig_k"].ToString();
					string s_omstendighet = cCommonSQL.GetCircumstance(activeconn, s_omstendighet_k);

					// 3) Bygg opp epost gruppering fra jtmailnotifications
					string toperson = dt_emailgrpdata.Rows[0]["to_person"].ToString();
					string todepartment = dt_emailgrpdata.Rows[0]["to_department"].ToString();
					string toworkgroup = dt_emailgrpdata.Rows[0]["to_arbeidsgruppe"].ToString();

					string ccperson = dt_emailgrpdata.Rows[0]["cc_person"].ToString();
					string ccdepartment = dt_emailgrpdata.Rows[0]["cc_department"].ToString();
					string ccworkgroup = dt_emailgrpdata.Rows[0]["cc_arbeidsgruppe"].ToString();
					string subject = dt_emailgrpdata.Rows[0]["subject_" + cStartData.LangSuffix].ToString();
					string body = dt_emailgrpdata.Rows[0]["body_" + cStartData.LangSuffix].ToString();
					bool b_direct = false;
					try
					{
						// epostmottakere "J" on the rule allows the free-text addresses stored on
						// the job to be added as TO recipients.
						b_direct = dt_emailgrpdata.Rows[0]["epostmottakere"].ToString().ToUpper() == "J";
					}
					catch{}

					// Check which attachments we need: None, main email, all emails in the relation
					string s_performattach = "N";
					try
					{
						s_performattach = dt_emailgrpdata.Rows[0]["attachment"].ToString();
					}
					catch{}

					ArrayList alst_to_mailaddresses = new ArrayList();
					ArrayList alst_cc_mailaddresses = new ArrayList();
					bool b_managersexists = false;



					// Free-text addresses stored on the job. Non-empty text counts as a recipient
					// source in the check below, but it is used only with b_direct and when it
					// contains '@'.
					string sqlcmdcommon = "select epostmottakere from t24jobb_historikk where objectid = '" + QuoteSql(node.NodeCode) + "'";
					string s_to_person_eps = HelpClasses.GetDBText(sqlcmdcommon).ToString();
					if (todepartment.Length == 0 && toperson.Length == 0 && toworkgroup.Length == 0 && s_to_person_eps.Length == 0)
					{
						throw new Exception("CANNOTFINDVALIDADDRESSFORRECIP");
					}

					if (toperson.Length > 0)
					{
						// Supported to_person values are ANSVARLIG, OPPRETTET_AV (by brukerid),
						// ANSV_UTF, ANSV_UTFORELSE, LEDER_SIKK, and PERSONS, which means everyone
						// with hours registered on this job. Other values add no person.
						if (toperson == "ANSVARLIG")
						{
							string sqlcmd_person = "select person_t, epost from t146person where person_t = '" + QuoteSql(s_ansvarlig) + "'";
							cJTMailMessage.AddRecipient(activeconn, ref s_fromperson, ref s_ccperson, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "TO");
						}
						else if (toperson == "OPPRETTET_AV")
						{
							string sqlcmd_person = "select person_t, epost from t146person where brukerid = '" + QuoteSql(s_opprettetav) + "'";
							cJTMailMessage.AddRecipient(activeconn, ref s_fromperson, ref s_ccperson, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "TO");
						}
						else if (toperson == "ANSV_UTF")
						{
							string sqlcmd_person = "select person_t, epost from t146person where person_t = '" + QuoteSql(s_ansvarligutf) + "'";
							cJTMailMessage.AddRecipient(activeconn, ref s_fromperson, ref s_ccperson, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "TO");
						}
						else if (toperson == "ANSV_UTFORELSE")
						{
							string sqlcmd_person = "select person_t, epost from t146person where person_t = '" + QuoteSql(s_ansvarligutfrs) + "'";
							cJTMailMessage.AddRecipient(activeconn, ref s_fromperson, ref s_ccperson, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "TO");
						}
						else if (toperson == "LEDER_SIKK")
						{
							string sqlcmd_person = "select person_t, epost from t146person where person_t = '" + QuoteSql(s_ledersikk) + "'";
							cJTMailMessage.AddRecipient(activeconn, ref s_fromperson, ref s_ccperson, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "TO");
						}
						else if (toperson == "PERSONS")
						{
							string sqlcmd_person = "select person_t, epost from t146person where person_k in (select person_k from t219person_timer where objectid = '" + QuoteSql(node.NodeCode) + "')";
							cJTMailMessage.AddRecipient(activeconn, ref s_fromperson, ref s_ccperson, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "TO");
						}
					}
					if (todepartment.Length > 0)
					{
						DataTable dt_person = new DataTable();
						string sqlcmd_person = "select person_t, epost from t146person where avd = '" + QuoteSql(todepartment) + "'";
						cJTMailMessage.AddRecipient(activeconn, ref s_fromperson, ref s_ccperson, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "TO");
					}
					// Workgroup recipients are everyone whose arbeidsgruppe matches the rule's
					// value.
					if (toworkgroup.Length > 0)
					{
						DataTable dt_person = new DataTable();
						string sqlcmd_person = "select person_t, epost from t146person where arbeidsgruppe = '" + QuoteSql(toworkgroup) + "'";
						cJTMailMessage.AddRecipient(activeconn, ref s_fromperson, ref s_ccperson, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "TO");
					}
					if (b_direct)
					{
						if (s_to_person_eps.Length > 0 && s_to_person_eps.Contains("@"))
						{
							cJTMailMessage.AddRecipientFromText(activeconn, ref s_fromperson, ref s_ccperson, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, s_to_person_eps, "TO");
						}
					}
					// As for defects, CC recipients are added only after at least one TO lookup
					// set b_managersexists; otherwise sending aborts with EMAIL_NORECIPIENTFOUND.
					if (b_managersexists)
					{
						if (ccperson.Length > 0)
						{
							if (ccperson == "ANSVARLIG")
							{
								string sqlcmd_person = "select person_t, epost from t146person where person_t = '" + QuoteSql(s_ansvarlig) + "'";
								cJTMailMessage.AddRecipient(activeconn, ref s_fromdepartment, ref s_ccdepartment, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "CC");
							}
							else if (ccperson == "OPPRETTET_AV")
							{
								DataTable dt_person = new DataTable();
								string sqlcmd_person = "select person_t, epost from t146person where brukerid = '" + QuoteSql(s_opprettetav) + "'";
								cJTMailMessage.AddRecipient(activeconn, ref s_fromdepartment, ref s_ccdepartment, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "CC");
							}
							else if (ccperson == "ANSV_UTF")
							{
								string sqlcmd_person = "select person_t, epost from t146person where person_t = '" + QuoteSql(s_ansvarligutf) + "'";
								cJTMailMessage.AddRecipient(activeconn, ref s_fromdepartment, ref s_ccdepartment, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "CC");
							}
							else if (ccperson == "ANSV_UTFORELSE")
							{
								string sqlcmd_person = "select person_t, epost from t146person where person_t = '" + QuoteSql(s_ansvarligutfrs) + "'";
								cJTMailMessage.AddRecipient(activeconn, ref s_fromdepartment, ref s_ccdepartment, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "CC");
							}
							else if (ccperson == "LEDER_SIKK")
							{
								string sqlcmd_person = "select person_t, epost from t146person where person_t = '" + QuoteSql(s_ledersikk) + "'";
								cJTMailMessage.AddRecipient(activeconn, ref s_fromdepartment, ref s_ccdepartment, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "CC");
							}
							else if (ccperson == "PERSONS")
							{
								string sqlcmd_person = "select person_t, epost from t146person where person_k in (select person_k from t219person_timer where objectid = '" + QuoteSql(node.NodeCode) + "')";
								cJTMailMessage.AddRecipient(activeconn, ref s_fromdepartment, ref s_ccdepartment, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "CC");
							}
						}
						if (ccdepartment.Length > 0)
						{
							DataTable dt_person = new DataTable();
							string sqlcmd_person = "select person_t, epost from t146person where avd = '" + QuoteSql(ccdepartment) + "'";
							cJTMailMessage.AddRecipient(activeconn, ref s_fromdepartment, ref s_ccdepartment, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "CC");
						}
						if (ccworkgroup.Length > 0)
						{
							DataTable dt_person = new DataTable();
							string sqlcmd_person = "select person_t, epost from t146person where arbeidsgruppe = '" + QuoteSql(ccworkgroup) + "'";
							cJTMailMessage.AddRecipient(activeconn, ref s_fromdepartment, ref s_ccdepartment, alst_to_mailaddresses, alst_cc_mailaddresses, ref b_managersexists, sqlcmd_person, "CC");
						}
					}
					else
					{
						throw new Exception(cJTApplicationText.GetUserMessage("EMAIL_NORECIPIENTFOUND"));
					}

					string s_mailmessage = "";
					if (s_ccdepartment.Length > 0 || s_ccperson.Length > 0)
					{
						s_mailmessage = "\n\n" + cJTApplicationText.GetUserMessage("EMAIL_ERRORONSEND") + ": ";
					}

					MemoryStream ms = null;
					// Check on attachment
					if (s_performattach == "J")
					{
						ArrayList alst_node = new ArrayList();
						alst_node.Add(node);
						cJTDetailReportForm frm_report = new cJTDetailReportForm(activeconn, alst_node, "MemoryStream", false);
						ms = frm_report.MSPdfFile;
					}
					cJTMailMessage mailmsg = new cJTMailMessage(alst_to_mailaddresses, alst_cc_mailaddresses);
					// The body is filled with the job code, description, equipment name, job
					// message, planned date and circumstance text.
					mailmsg.CreateWorkOrderEmailNew(ms, subject, body, node.NodeCode, s_objectdescription, s_panelboardcode, s_jobbmelding, dt_jobpaat, s_omstendighet);


					if (cJTMailMessage.MailSendingMethod == "AUTOSEND")
					{
						// Send email to selected people
						cJTSmtpClient client2 = new cJTSmtpClient();
						client2.SendEMail(mailmsg.JTMail);
                        FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("EMAILSENT") + " " + s_fromperson + s_fromdepartment + s_mailmessage + s_ccperson + s_ccdepartment);
					}
					else if (cJTMailMessage.MailSendingMethod == "MAILTO")
					{
						System.Diagnostics.Process.Start(mailmsg.MailtoText);
					}

					// Oppdater Jobbmelding som sendt...
					HelpClasses.RunUpdateCommand("update t24jobb_historikk set epost_id = user, epost_dato = sysdate, epost_status = '" + QuoteSql(jobb.DSObject.Tables["t24jobb_historikk"].Rows[0]["status_k"].ToString()) + ";" + QuoteSql(jobb.DSObject.Tables["t24jobb_historikk"].Rows[0]["systemstatus"].ToString()) + "' where objectid = '" + QuoteSql(jobb.DSObject.Tables["t24jobb_historikk"].Rows[0]["objectid"].ToString()) + "'");
					// Together with the preceding update, this records the current database user
					// and sysdate as the email sender and time, on the job and on its job plan
					// row. The job's epost_status becomes "status;systemstatus", for example 3 and
					// G give "3;G". This runs whatever MailSendingMethod is.
					HelpClasses.RunUpdateCommand("update t100jobbplan set epost_id = user, epost_dato = sysdate where objectid = '" + QuoteSql(jobb.DSObject.Tables["t24jobb_historikk"].Rows[0]["objectid"].ToString()) + "'");
					b_ok = true;
				}
			}
			catch (DatabaseException dbexcep)
			{
				cUserMessage.ShowMessage(dbexcep.DatabaseMessage);
			}
			catch (Exception excep)
			{
				FDVUserMessage.cUserMessage.ShowMessage(excep.Message);
			}
			return b_ok;
		}

		/// <summary>
		/// AutoMail decides from the saved object whether an automatic mail is due. Jobs and
		/// defects (J, F, A) get their detail report as a PDF attachment when one is needed.
		/// Related defects and jobs are then loaded and checked the same way, recursing through
		/// their own related objects.
		/// </summary>
		public static void CheckAutoSendEMail(cObject objsaved)
		{
			// Methods needed for sending automatic emails...
			AutoMail mailclass = new AutoMail(objsaved);
			if (mailclass.SendEMailOK)
			{
				if (mailclass.NeedAttachment)
				{
					if (mailclass.MailNode.ObjectCategory == "J" || mailclass.MailNode.ObjectCategory == "F" || mailclass.MailNode.ObjectCategory == "A")
					{
						ArrayList alst_node = new ArrayList();
						alst_node.Add(mailclass.MailNode);
						cJTDetailReportForm frm_report = new cJTDetailReportForm(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, alst_node, "MemoryStream", false); 
						mailclass.Attachment = frm_report.MSPdfFile;
					}
				}
				mailclass.SendEMail();
			}

			// Should we send any "children" emails???
			ArrayList alst_rel = mailclass.RelatedObjects;
			if (alst_rel != null && alst_rel.Count > 0)
			{
				for (int i_par = 0; i_par < alst_rel.Count; i_par++)
				{
					cNodeType relnode = (cNodeType)alst_rel[i_par];
					// Defects
					if (relnode.ObjectCategory == "F" || relnode.ObjectCategory == "A")
					{
						cDefect feil = new cDefect(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, relnode.NodeCode);
						CheckAutoSendEMail(feil);
					}
						// JobMessages
					else if (relnode.ObjectCategory == "J")
					{
						cJob jobb = new cJob(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, relnode.NodeCode);
						CheckAutoSendEMail(jobb);
					}
				}
			}
		}
        #endregion SendAsEmail

		#region IISYPropertyForm Members

		public string ObjectUserPriv()
		{
			// A fixed privilege string is returned for every object.
			return "Slett";
		}

		public void UpdateForm(FDVSQL.cNodeType jtnode)
		{ }

		/// <summary>
		/// The IISYPropertyForm members give fixed answers: SaveForm and Close return true, while
		/// UpdateForm and SetReadOnly do nothing.
		/// </summary>
		public bool SaveForm()
		{
			return true;
		}

		public bool Close()
		{
			return true;
		}

		public void SetReadOnly(bool b_ro)
		{ }

		/// <summary>
		/// No code in this class assigns cat, so Category returns an empty string.
		/// </summary>
		private string cat = "";
		public string Category()
		{
			return cat;
		}
		#endregion

		#region Constructor
		/// <summary>
		/// The base constructor runs first. The first letters of s_objevent pick the mode: "New"
		/// creates data, "Get" loads FormObjectID, and "Search" starts a new saved-search row. Then
		/// the panel is built. DataNotFound and NoPrivilegies dispose the form silently, other
		/// exceptions are reported and dispose it, and DatabaseException is only shown.
		/// </summary>
		public cObjectForm(DatabaseHandler conn, FDVSQL.cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {
            try
            {
                // Substring throws for events shorter than three characters, and the Search test
                // throws for lengths 3 to 5 that are not New or Get. Both go to the general catch,
                // which reports and disposes.
                if (s_objevent.Substring(0, 3) == "New")
				{
					NewData(FormCategory, FormObjectID);
				}
				else if (s_objevent.Substring(0, 3) == "Get")
				{
					if (FormObjectID != null && FormObjectID.Length > 0)
					{
						// A missing or unloadable id raises DataNotFound, which disposes the form
						// without a message.
						if (!GetData(FormObjectID))
						{
							throw new Exception("DataNotFound");
						}
					}
					else
					{
						throw new Exception("DataNotFound");
					}
				}
				else if (s_objevent.Substring(0, 6) == "Search")
                {
                    // Search mode works on a new brukersporringer row, built from the node's code
                    // or "0" when there is no node. The row is flagged with objvariant SEARCH, and
                    // FormDSIndex points at the last row.
                    FormObjectTableName = "brukersporringer";
                    if (jtnode != null)
                    {
                        dbval_object.NewObject(jtnode.NodeCode, s_category, callingnode);
                        FormDSIndex = dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count - 1;
                    }
                    else
                    {
                        dbval_object.NewObject("0", s_category, callingnode);
                        FormDSIndex = dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count - 1;
                    }
                    if (dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count > 0)
                    {
                        dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["objvariant"] = "SEARCH";
                    }
                }

                // A failed panel build disposes the form. A built panel with no object row also
                // disposes it, but the constructor still returns normally.
                if (!SetDetPanel())
                {
                    Dispose();
                    return;
                }
                else
                {
                    if (dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count == 0)
                    {
                        Dispose();
                    }
                }
            }
            catch (DatabaseException dbexcep)
            {
				cUserMessage.ShowMessage(dbexcep.DatabaseMessage);
			}
			catch (Exception excep)
			{
				// Only the message text distinguishes the expected aborts. Any other exception
				// goes through cUserMessage.ExceptionHandling before disposal.
				if (excep.Message == "DataNotFound")
				{
					Dispose();
				}
                else if (excep.Message == "NoPrivilegies")
                {
                    Dispose();
                }
				else
				{
					cUserMessage.ExceptionHandling(excep);
					Dispose();
				}
			}
		}
		#endregion
	}
}
