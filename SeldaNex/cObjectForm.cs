/*
 * Shows and edits one database object in a form built on cForm. It hooks handlers onto the
 * controls the detail panel creates: the lookups, the standard check box, the detail grids and the
 * picture. It keeps the object-group type list in step with the group code, hides level fields
 * past the object's nivaa and, when saving, offers to push changed values into standard properties
 * and related quality columns. The constructor loads or creates the data before SetDetPanel wires
 * the panel, and GetData repeats the same field setup. Static helpers build defect and work-order
 * notification e-mails from emailnotifications templates and run automatic mailing over related
 * objects.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using JTLib;
using WELDEBEX;
using JTDBConn;
using JTReports;
using JTUserMessage;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using QuadaNix;


namespace SeldaNex
{
    /// <summary>
    /// Every handler works on row 0 of the table named FormObjectTableName inside
    /// dbval_object.DSObject, and on the controls pan_detpanel exposes by name, so most code
    /// assumes that row exists once ObjectFound is true.
    /// </summary>
    public class cObjectForm : cForm, IISYPropertyForm
    {
        /// <summary>
        /// Set by the first Paint of txb_proptype and never reset; until then
        /// txb_proptype_jtcombochanged ignores changes, so value assignments made while the form is
        /// still being built, before the lookup is drawn, never delete or regenerate properties.
        /// </summary>
        private bool b_equiptypepainted = false;
        /// <summary>
        /// Becomes true only when SetDetPanel finds a STD_VEDL check edit; Save looks at std_vedl
        /// after saving only when this flag is set.
        /// </summary>
        private bool b_stdmain_exists = false;


        /// <summary>
        /// Lookup named TASKPROC_CODE or UTSTYR_K, matched case-insensitively; stays null when the
        /// panel has neither. If both are present, this field ends up pointing at the later one in
        /// LookupEdits, while both stay subscribed.
        /// </summary>
        private cJTLookUpEdit txb_proptype;
        /// <summary>
        /// Lookup named OBJGRP_CODE; a change to it clears txb_objgrptype and reloads that lookup's
        /// list for the new code.
        /// </summary>
        private cJTLookUpEdit txb_objgrpcode;
        /// <summary>
        /// Lookup named OBJGRP_TYPE, whose rows UpdateObjGrpTypeList filters by the current group
        /// code; null when the panel has no such control.
        /// </summary>
        private cJTLookUpEdit txb_objgrptype;

        /// <summary>
        /// Lets the base build the panel and, only when it reports creation, adds the panel to the
        /// form, hooks handlers by control name, sets up equipment fields and loads the type list.
        /// AdjustSpecialFields runs whatever the result, and the returned flag is the base's own;
        /// the constructor disposes the form when it is false.
        /// </summary>
        protected override bool SetDetPanel()
        {
            bool b_Created;

            b_Created = base.SetDetPanel();
            if (b_Created)
            {

                // Panel data updates are passed on to cJTEvent through
                // pan_detpanel_jtdetpaneldataupdated, using the form's connection.
                pan_detpanel.jtdetpaneldataupdated += new System.EventHandler(this.pan_detpanel_jtdetpaneldataupdated);
                // The base creates pan_detpanel but the form shows it only after this Add.
                this.Controls.Add(pan_detpanel);


                // THB is the panel's picture control; only when it exists does it get a context
                // menu, with connect-image and delete-image items at positions 0 and 1.
                if (pan_detpanel.THB != null)
                {
                    ContextMenu panmenu = new ContextMenu();
                    MenuItem mnu_image = new MenuItem();
                    mnu_image.Text = cJTApplicationText.GetUserMessage("CONNIMAGE");
                    mnu_image.Click += new EventHandler(this.mnu_image_Click);
                    mnu_image.Index = 0;
                    // The position passed to Add decides the order: connect image first, delete
                    // image second.
                    panmenu.MenuItems.Add(0,mnu_image);

                    MenuItem mnu_imagedel = new MenuItem();
                    mnu_imagedel.Text = cJTApplicationText.GetUserMessage("DELETEIMAGE");
                    mnu_imagedel.Click += new EventHandler(this.mnu_imagedel_Click);
                    mnu_imagedel.Index = 0;
                    panmenu.MenuItems.Add(1, mnu_imagedel);

                    pan_detpanel.THB.ContextMenu = panmenu;
                }

                // Lookups are matched on their upper-cased control Name, so a control named
                // taskproc_code or Taskproc_Code is treated the same as TASKPROC_CODE.
                for (int i = 0; i < pan_detpanel.LookupEdits.Count; i++)
                {
                    // Both names lead to the same property-type handling; the handler later reads
                    // the column named after the sender.
                    if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "TASKPROC_CODE" || ((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "UTSTYR_K")
                    {
                        this.txb_proptype = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
                        ((Control)txb_proptype).Paint += new PaintEventHandler(txb_proptype_Paint);
                        txb_proptype.jtcombochanged += new System.EventHandler(txb_proptype_jtcombochanged);
                    }
					else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "OBJGRP_CODE")
					{
						this.txb_objgrpcode = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
						txb_objgrpcode.jtcombochanged += new System.EventHandler(txb_objgrpcode_jtcombochanged);
					}
					else if (((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper() == "OBJGRP_TYPE")
					{
						this.txb_objgrptype = (cJTLookUpEdit)pan_detpanel.LookupEdits[i];
						txb_objgrptype.jtcombochanged += new System.EventHandler(txb_objgrptype_jtcombochanged);
					}
                }


                // Only a check edit named STD_VEDL, in any case, is hooked; finding one is what
                // allows the standard-maintenance dialog after Save.
                for (int i = 0; i < pan_detpanel.CheckEdits.Count; i++)
                {
                    if (((Control)pan_detpanel.CheckEdits[i]).Name.ToUpper() == "STD_VEDL")
                    {
                        cJTCheckEdit xtracheckEdit1 = (cJTCheckEdit)pan_detpanel.CheckEdits[i];
                        xtracheckEdit1.CheckedChanged += new EventHandler(this.cb_std_maint_CheckedChanged);
                        b_stdmain_exists = true;
                    }
                }


                // Every detail grid gets two handlers: det_jttoolbarclicked runs on the toolbar
                // click and cObjectForm_jtaftertoolbarevent runs after the grid has handled it.
                for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                {
                    ((cJTDetailGridControl)pan_detpanel.ListGrids[i]).jttoolbarclicked += new System.EventHandler(det_jttoolbarclicked);
                    ((cJTDetailGridControl)pan_detpanel.ListGrids[i]).jtaftertoolbarevent += new System.EventHandler(this.cObjectForm_jtaftertoolbarevent);
                }

                // InitEquipmentFields always runs here. SetEquipmentFields follows only for an
                // object that exists and gets the form's s_db_event.
                this.InitEquipmentFields(); 
                if (dbval_object.ObjectFound)
                {
                    this.SetEquipmentFields(s_db_event);

                    // The type list is filtered from the first uteobj row's objgrp_code, and only
                    // when the DataSet holds a uteobj table with at least one row; GetData repeats
                    // this step.
                    if (dbval_object.DSObject.Tables["uteobj"]!=null && dbval_object.DSObject.Tables["uteobj"].Rows.Count>0)
					{
						UpdateObjGrpTypeList(dbval_object.DSObject.Tables["uteobj"].Rows[0]["objgrp_code"].ToString());
					}
                }
            }

            // Called outside the b_Created block; AdjustSpecialFields checks pan_detpanel for null
            // itself and swallows its own errors.
            AdjustSpecialFields();

            return b_Created;

        }


		/// <summary>
		/// Unlinks the picture by writing "0" into image_id, or into bilde when there is no
		/// image_id column, and then shows picture "0". Nothing happens unless the form table has
		/// exactly one row.
		/// </summary>
		private void mnu_imagedel_Click(object sender, EventArgs e)
		{
			if (this.FormObjectTableName != null && this.FormObjectTableName.Length > 0)
			{
				if (dbval_object.DSObject.Tables[this.FormObjectTableName] != null && dbval_object.DSObject.Tables[this.FormObjectTableName].Rows.Count == 1)
				{
					int i_0 = 0;
					// image_id wins over bilde: when both columns exist only image_id is written.
					if (dbval_object.DSObject.Tables[this.FormObjectTableName].Columns.Contains("image_id"))
					{
						dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["image_id"] = i_0.ToString();
						// The panel picture is refreshed with the same "0" string that went into
						// the row, so display and data match.
						pan_detpanel.UpdatePicture(i_0.ToString());
					}
					else if (dbval_object.DSObject.Tables[this.FormObjectTableName].Columns.Contains("bilde"))
					{
						dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["bilde"] = i_0.ToString();
						pan_detpanel.UpdatePicture(i_0.ToString());
					}
				}
			}
		}

        /// <summary>
        /// Copies the row's image_id into s_image_id and shows that picture. For MASTERB objects it
        /// also hides the level fields above the row's nivaa and resizes their group. The whole
        /// body sits in a try with an empty catch, so an error such as a DBNull nivaa, which
        /// Convert.ToInt32 rejects, stops the remaining steps without any message.
        /// </summary>
        private void AdjustSpecialFields()
        {
            try
            {
                if (pan_detpanel != null)
                {
                    if (dbval_object.ObjectFound)
                    {
                        // Assumes the form table and its row 0 are present whenever ObjectFound is
                        // true; when they are not, the exception ends the method through the empty
                        // catch.
                        if (dbval_object.DSObject.Tables[this.FormObjectTableName].Columns.Contains("image_id"))
                        {
                            s_image_id = dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["image_id"].ToString();

                            if (pan_detpanel != null)
                            {
                                pan_detpanel.UpdatePicture(dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["image_id"].ToString());
                            }
                        }


                        if (dbval_object.ObjectCategory == "MASTERB")
                        {
                            // i_0 is the object's level. Field Kn stays visible only when n <=
                            // i_0; for nivaa 3, K2 and K3 stay and K4 to K10 are hidden. K1 is
                            // never touched.
                            int i_0 = System.Convert.ToInt32(dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["nivaa"]);
                            cJTGroupControl jt_masterb = null;

                            // If more than one group has this name, the last one wins. The match
                            // is case-sensitive here, unlike the upper-cased matches in
                            // SetDetPanel.
                            for (int i = 0; i < pan_detpanel.Groups.Count; i++)
                            {
                                if (((Control)((cJTGroupControl)pan_detpanel.Groups[i])).Name == "GRP_MASTERBCODES")
                                {
                                    jt_masterb = (cJTGroupControl)pan_detpanel.Groups[i];
                                }
                            }

                            // Without a GRP_MASTERBCODES group nothing is hidden or resized. With
                            // one, after hiding, the group height becomes 30 per level plus 30 and
                            // its parent is made 60 taller; nivaa 3 gives a group of 120 and a
                            // parent of 180.
                            if (jt_masterb != null)
                            {
                                for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                                {
                                    if (((Control)pan_detpanel.TextControlsVal[i]).Name == "K2" && i_0 < 2)
                                    {
                                        ((Control)pan_detpanel.TextControlsVal[i]).Visible = false;
                                        // Each hidden field's label is found by the name LABEL_
                                        // plus the field name and hidden too; a missing label is
                                        // skipped.
                                        cJTLabel jt_lbl = (cJTLabel)GetControl("LABEL_K2");
                                        if (jt_lbl != null)
                                        {
                                            ((Control)jt_lbl).Visible = false;
                                        }
                                    }
                                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name == "K3" && i_0 < 3)
                                    {
                                        ((Control)pan_detpanel.TextControlsVal[i]).Visible = false;
                                        cJTLabel jt_lbl = (cJTLabel)GetControl("LABEL_K3");
                                        if (jt_lbl != null)
                                        {
                                            ((Control)jt_lbl).Visible = false;
                                        }
                                    }
                                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name == "K4" && i_0 < 4)
                                    {
                                        ((Control)pan_detpanel.TextControlsVal[i]).Visible = false;
                                        cJTLabel jt_lbl = (cJTLabel)GetControl("LABEL_K4");
                                        if (jt_lbl != null)
                                        {
                                            ((Control)jt_lbl).Visible = false;
                                        }
                                    }
                                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name == "K5" && i_0 < 5)
                                    {
                                        ((Control)pan_detpanel.TextControlsVal[i]).Visible = false;
                                        cJTLabel jt_lbl = (cJTLabel)GetControl("LABEL_K5");
                                        if (jt_lbl != null)
                                        {
                                            ((Control)jt_lbl).Visible = false;
                                        }
                                    }
                                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name == "K6" && i_0 < 6)
                                    {
                                        ((Control)pan_detpanel.TextControlsVal[i]).Visible = false;
                                        cJTLabel jt_lbl = (cJTLabel)GetControl("LABEL_K6");
                                        if (jt_lbl != null)
                                        {
                                            ((Control)jt_lbl).Visible = false;
                                        }
                                    }
                                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name == "K7" && i_0 < 7)
                                    {
                                        ((Control)pan_detpanel.TextControlsVal[i]).Visible = false;
                                        cJTLabel jt_lbl = (cJTLabel)GetControl("LABEL_K7");
                                        if (jt_lbl != null)
                                        {
                                            ((Control)jt_lbl).Visible = false;
                                        }
                                    }
                                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name == "K8" && i_0 < 8)
                                    {
                                        ((Control)pan_detpanel.TextControlsVal[i]).Visible = false;
                                        cJTLabel jt_lbl = (cJTLabel)GetControl("LABEL_K8");
                                        if (jt_lbl != null)
                                        {
                                            ((Control)jt_lbl).Visible = false;
                                        }
                                    }
                                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name == "K9" && i_0 < 9)
                                    {
                                        ((Control)pan_detpanel.TextControlsVal[i]).Visible = false;
                                        cJTLabel jt_lbl = (cJTLabel)GetControl("LABEL_K9");
                                        if (jt_lbl != null)
                                        {
                                            ((Control)jt_lbl).Visible = false;
                                        }
                                    }
                                    else if (((Control)pan_detpanel.TextControlsVal[i]).Name == "K10" && i_0 < 10)
                                    {
                                        ((Control)pan_detpanel.TextControlsVal[i]).Visible = false;
                                        cJTLabel jt_lbl = (cJTLabel)GetControl("LABEL_K10");
                                        if (jt_lbl != null)
                                        {
                                            ((Control)jt_lbl).Visible = false;
                                        }
                                    }
                                }

                                // Button edits follow the same rule as the text fields, so
                                // MIRRn_OBJID is hidden when n > nivaa, but no labels are hidden
                                // for them.
                                for (int i = 0; i < pan_detpanel.ButtonEdits.Count; i++)
                                {
                                    if (((Control)pan_detpanel.ButtonEdits[i]).Name == "MIRR2_OBJID" && i_0 < 2)
                                    {
                                        ((Control)pan_detpanel.ButtonEdits[i]).Visible = false;
                                    }
                                    else if (((Control)pan_detpanel.ButtonEdits[i]).Name == "MIRR3_OBJID" && i_0 < 3)
                                    {
                                        ((Control)pan_detpanel.ButtonEdits[i]).Visible = false;
                                    }
                                    else if (((Control)pan_detpanel.ButtonEdits[i]).Name == "MIRR4_OBJID" && i_0 < 4)
                                    {
                                        ((Control)pan_detpanel.ButtonEdits[i]).Visible = false;
                                    }
                                    else if (((Control)pan_detpanel.ButtonEdits[i]).Name == "MIRR5_OBJID" && i_0 < 5)
                                    {
                                        ((Control)pan_detpanel.ButtonEdits[i]).Visible = false;
                                    }
                                    else if (((Control)pan_detpanel.ButtonEdits[i]).Name == "MIRR6_OBJID" && i_0 < 6)
                                    {
                                        ((Control)pan_detpanel.ButtonEdits[i]).Visible = false;
                                    }
                                    else if (((Control)pan_detpanel.ButtonEdits[i]).Name == "MIRR7_OBJID" && i_0 < 7)
                                    {
                                        ((Control)pan_detpanel.ButtonEdits[i]).Visible = false;
                                    }
                                    else if (((Control)pan_detpanel.ButtonEdits[i]).Name == "MIRR8_OBJID" && i_0 < 8)
                                    {
                                        ((Control)pan_detpanel.ButtonEdits[i]).Visible = false;
                                    }
                                    else if (((Control)pan_detpanel.ButtonEdits[i]).Name == "MIRR9_OBJID" && i_0 < 9)
                                    {
                                        ((Control)pan_detpanel.ButtonEdits[i]).Visible = false;
                                    }
                                    else if (((Control)pan_detpanel.ButtonEdits[i]).Name == "MIRR10_OBJID" && i_0 < 10)
                                    {
                                        ((Control)pan_detpanel.ButtonEdits[i]).Visible = false;
                                    }
                                }

                                ((Control)jt_masterb).Height = i_0 * 30 + 30;
                                ((Control)jt_masterb).Parent.Height = ((Control)jt_masterb).Height + 60;

                            }
                        }
                    }

                }
            }
            catch
            {
            }
        }

        private void SetFields()
        {
            if (dbval_object.ObjectFound)
            {
                if (txb_proptype != null)
                {
                    if (pan_detpanel.PropertyGroup != null)
                    {
                        if (dbval_object.DSObject.Tables[this.FormObjectTableName].Columns.Contains("objgrp_code"))
                        {
                        }
                    }
                }
            }
        }

        private void txb_objgrptype_jtcombochanged(object sender, System.EventArgs e)
        {
         
        }

        /// <summary>
        /// A changed group code clears the chosen type, since the type list is then rebuilt for the
        /// new code and the old type belongs to the previous group. The list is then reloaded for
        /// the new code, or with an empty code when the lookup is null or blank.
        /// </summary>
        private void txb_objgrpcode_jtcombochanged(object sender, System.EventArgs e)
        {
			if (txb_objgrptype != null && txb_objgrpcode.EditValue != txb_objgrpcode.OldEditValue)
			{
				txb_objgrptype.EditValue = null;
			}
			if (txb_objgrpcode != null && txb_objgrpcode.EditValue != null && txb_objgrpcode.EditValue.ToString().Length > 0)
			{
				this.UpdateObjGrpTypeList(txb_objgrpcode.EditValue.ToString());
			}
			else
			{
				this.UpdateObjGrpTypeList("");
			}
        }

        /// <summary>
        /// After a grid's own toolbar action, reloads that grid's child table from the database so
        /// the grid shows the stored state. The grid is picked by ShowedListtype: FTA_TILT and
        /// TILT_AO are refreshed, and any other value is left alone.
        /// </summary>
        private void cObjectForm_jtaftertoolbarevent(object sender, System.EventArgs e)
        {
            string s_0 = ((FDVSQL.cJTEventArgs)(Object)e).EventType;
            string s_detailroot = ((cJTDetailGridControl)sender).ShowedListtype;
            if(s_detailroot=="FTA_TILT")
            {
                if(dbval_object.DSObject.Tables.Contains("fta_tilt"))
                {
                    // The rows are cleared before the refill. ds refers to the same DataSet object
                    // as DSObject, so filling it through ref refills the table the grid is bound
                    // to.
                    dbval_object.DSObject.Tables["fta_tilt"].Clear();
                    DataSet ds = dbval_object.DSObject;
                    // Keyed on the ftadamlist_id of the first ftadamlist row, so the DataSet must
                    // hold that table with a row.
                    formactiveconn.GetDataSet(ref ds, "fta_tilt", "select * from tilst_tiltak where ftadamlist_id = " + ds.Tables["ftadamlist"].Rows[0]["ftadamlist_id"].ToString());
                }
            }
            else if (s_detailroot == "TILT_AO")
            {
                if (dbval_object.DSObject.Tables.Contains("tilt_ao"))
                {
                    dbval_object.DSObject.Tables["tilt_ao"].Clear();
                    DataSet ds = dbval_object.DSObject;
                    // The child query is stored as text in objektklassedefinisjon for the TILTAK
                    // parent and TILT_AO child.
                    string s = JTLib.HelpClasses.GetDBText("select select_kommando from objektklassedefinisjon where kategori = 'TILTAK' and child_kategori = 'TILT_AO'").ToString();
                    // The stored query has its {objectid} placeholder replaced with the tiltak
                    // row's objectid, and "_lang" with "_" plus the language suffix. With suffix
                    // "en", description_lang becomes description_en.
                    formactiveconn.GetDataSet(ref ds, "tilt_ao", s.Replace("{objectid}", ds.Tables["tiltak"].Rows[0]["objectid"].ToString()).Replace("_lang", "_" + JTLib.cStartData.LangSuffix));
                }
            }
        }

        /// <summary>
        /// Dispatches a grid toolbar command by EventType. GenFromStd syncs the object's job
        /// specifications with a chosen set of standard task procedures. ShowFloorPlan does
        /// nothing. AddPRKObjects opens the add-outdoor-objects dialog. Any other type goes to
        /// cJTEvent with a node for row 0.
        /// </summary>
        private void det_jttoolbarclicked(object sender, System.EventArgs e)
        {
            string eventType = ((FDVSQL.cJTEventArgs)(Object)e).EventType;

            if (eventType == "GenFromStd")
            {
                string s_return = "OK";
                try
                {
                    // SaveChanges gives back the user's answer as text: "Save" stores pending
                    // edits through dbval_object.Save, while "Cancel" or "Reset" stops the
                    // command. Any other answer continues without saving.
                    string s_error = this.SaveChanges();

                    if (s_error == "Save")
                    {

                        dbval_object.Save();
                    }

                    if (s_error != "Cancel" && s_error != "Reset")
                    {
                        DataRow dr_0 = dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0];

                        cJTPickList jt_picklist = new cJTPickList();

                        string s_sqltastprocs = "select * from std_taskproc";
                        // A standard procedure with no objgrp_type fits every type of its group.
                        // SqlText doubles quotes, so a code O'B is written as 'O''B'.
                        string wherestate = " where objgrp_code = '" + SqlText(dr_0["objgrp_code"].ToString()) + "' and (objgrp_type is null or objgrp_type = '" + SqlText(dr_0["objgrp_type"].ToString()) + "')";

                        System.Data.DataTable dt_taskprocs = new System.Data.DataTable("Source");
                        // "order by 2" sorts by the second column of std_taskproc, and a non-OK
                        // status becomes a cDBException that is shown to the user below.
                        s_return = formactiveconn.GetDataTable(ref dt_taskprocs, s_sqltastprocs + wherestate + " order by 2");
                        if (s_return != "OK")
                        {
                            throw new cDBException(s_return);
                        }

                        // Destination holds the standard procedures already used by this object's
                        // job specifications, so the pick list opens with the current selection.
                        // objid goes in unquoted, as a number.
                        wherestate = " where taskproc_code in (select taskproc_code from t29jobb_spesifikasjon where objid = " + dr_0["objid"].ToString() + ")";

                        System.Data.DataTable dt_choton = new System.Data.DataTable("Destination");
                        s_return = formactiveconn.GetDataTable(ref dt_choton, s_sqltastprocs + wherestate + " order by 2");
                        if (s_return != "OK")
                        {
                            throw new cDBException(s_return);
                        }

                        // The language-specific description column is what the user sees in the
                        // pick list, and taskproc_code is the key both lists share.
                        jt_picklist.SetSourceData(dt_taskprocs, "description_" + cStartData.LangSuffix, "taskproc_code");
                        jt_picklist.SetDestinationData(dt_choton, "description_" + cStartData.LangSuffix, "taskproc_code");
                        if (jt_picklist.ShowDialog() == DialogResult.OK)
                        {
                            // ChosenData is the whole final selection. The next loop skips codes
                            // already in t29jobb_spesifikasjon, so only newly picked procedures
                            // produce job specifications.
                            DataTable dt = jt_picklist.ChosenData;

                            foreach (DataRow dr in dt.Rows)
                            {
                                bool b_found = false;
                                //Check if the taskproc code already exist
                                foreach (DataRow dr_spes in dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows)
                                {
                                    if (dr["taskproc_code"].ToString() == dr_spes["taskproc_code"].ToString())
                                    {
                                        b_found = true;
                                    }
                                }

                                //Only generate new properties for new tasks
                                if (!b_found)
                                {
                                    System.Data.DataTable dt_detrows = new System.Data.DataTable("DetRows");
                                    // Detail rows are read in isyindex order and passed as an
                                    // array, so GenerateJSFromStd receives the procedure's lines
                                    // in that order.
                                    s_return = formactiveconn.GetDataTable(ref dt_detrows, "select * from std_taskproc_det where taskproc_code = '" + SqlText(dr["taskproc_code"].ToString()) + "' order by isyindex");
                                    if (s_return != "OK")
                                    {
                                        throw new cDBException(s_return);
                                    }
                                    DataRow[] drDetRows = dt_detrows.Select();

                                    cStdMaintForm.GenerateJSFromStd(formactiveconn, dr_0["objid"].ToString(), dr["taskproc_code"].ToString(), dr["description_" + cStartData.LangSuffix].ToString(), dr["tasktype"].ToString(), drDetRows);
                                }
                            }

                            // arr0 gathers existing job specifications whose procedure is no
                            // longer chosen. Rows with an empty taskproc_code are never gathered,
                            // so specifications not made from a standard procedure are kept.
                            ArrayList arr0 = new ArrayList();

                            //Delete the existing tasks that are no longer chosen
                            foreach (DataRow dr0 in dbval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows)
                            {
                                if (dr0["taskproc_code"].ToString().Length > 0)
                                {
                                    bool b_found = false;
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        if (dr["taskproc_code"].ToString() == dr0["taskproc_code"].ToString())
                                        {
                                            b_found = true;
                                        }
                                    }
                                    if (!b_found)
                                    {
                                        arr0.Add(dr0);
                                    }
                                }
                            }

                            if (arr0.Count > 0)
                            {
                                // Each removal loads the specification by its objectid, deletes
                                // it, saves it and commits on its own. A failure part way leaves
                                // the earlier deletions committed.
                                for (int i = 0; i < arr0.Count; i++)
                                {
                                    cJobSpes jt_deletespes = new cJobSpes(formactiveconn, ((DataRow)arr0[i])["objectid"].ToString());

                                    jt_deletespes.DeleteData();
                                    jt_deletespes.Save();
                                    formactiveconn.Commit();
                                }
                            }

                            //Refresh det form data
                            string s_sqlstring = "select * from t29jobb_spesifikasjon where objid = " + dr_0["objid"].ToString();
                            // The specification table is cleared and refilled from the database,
                            // so the grid shows the generated and deleted rows.
                            DataSet ds_0 = dbval_object.DSObject;
                            ds_0.Tables["t29jobb_spesifikasjon"].Clear();
                            s_return = formactiveconn.GetDataSet(ref ds_0, "t29jobb_spesifikasjon", s_sqlstring);
                            if (s_return != "OK")
                            {
                                throw new cDBException(s_return);
                            }
                        }
                    }
                }
                catch (cDBException jte_dbe)
                {
                    // Database failures show their JTMessage; any other exception shows its
                    // Message. In both cases the remaining steps are skipped.
                    cUserMessage.ShowMessage(jte_dbe.JTMessage);
                }
                catch (System.Exception exc0)
                {
                    cUserMessage.ShowMessage(exc0.Message);
                }
            }
            else if (eventType == "ShowFloorPlan")
            {
                return;
            }
            else if (eventType == "AddPRKObjects")
            {
                // Unlike GenFromStd, this branch saves on a "Yes" answer and uses the form's own
                // Save, with its privilege check and prompts.
                string s_savemsg = SaveChanges(true);
                if (s_savemsg != "Cancel" && s_savemsg != "Reset")
                {
                    if (s_savemsg == "Yes")
                    {
                        Save();
                    }

                    DataRow dr = dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0];

                    // proland_code is read before the dialog because on OK the whole DataSet is
                    // cleared and GetData reloads the object by this code.
                    string s_prodlandcode = dr["proland_code"].ToString();

                    cAddOutDoorObjects frm_addpark = new cAddOutDoorObjects(formactiveconn, dr);
                    if (frm_addpark.ShowDialog() == DialogResult.OK)
                    {
                        dbval_object.DSObject.Clear();
                        dbval_object.GetData(s_prodlandcode);
                    }
                }

            }
            else
            {
                // Any unlisted event type is passed to cJTEvent with one node built from row 0 on
                // the application-wide active connection.
                ArrayList arrNodes = new ArrayList();
                DataRow dr = dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0];

                WELDEBEX.cNodeType jt_node = new WELDEBEX.cNodeType(JTDBConn.cActiveConn.ActiveConn, dr, dr.Table.TableName);
                arrNodes.Add(jt_node);

                cJTEvent jt_event = new cJTEvent();

                jt_event.PerformEvent(eventType, arrNodes);
            }

        }

        private void cb_std_maint_CheckedChanged(object sender, EventArgs e)
        {
            cJTCheckEdit xtracheckEdit1 = (cJTCheckEdit)sender;
            if (xtracheckEdit1.Checked == true)
            {
            }
        }


        /// <summary>
        /// Handles a property-type change. In Search mode, before the lookup has painted, or with
        /// no row, nothing happens. Empty old and new values are both turned into "NULL" so they
        /// compare equal. Moving away from an empty type needs no confirmation, while replacing a
        /// type asks first. On Yes all t137uts_tekn rows are deleted and properties are rebuilt for
        /// the new type, and on No the old code is put back.
        /// </summary>
        private void txb_proptype_jtcombochanged(object sender, System.EventArgs e)
        {
            if (s_formmode != "Search")
            {
                // The column to read and write is named after the sender control, lower-cased, so
                // a TASKPROC_CODE lookup uses column taskproc_code.
                string str_fieldname = ((Control)(cJTLookUpEdit)sender).Name.ToLower();
                if (this.b_equiptypepainted && dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count > 0)
                {
                    string str_old_taskproccode = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0][str_fieldname].ToString();
                    // For a row that is new in the DataSet the stored value counts as empty, so
                    // choosing a type on a new object never asks.
                    if (dbval_object.DSObject.Tables[FormObjectTableName].Rows[0].RowState == DataRowState.Added)
                    {
                        str_old_taskproccode = "";
                    }
                    string str_new_taskproccode = "";

                    if (txb_proptype.EditValue != null)
                    {
                        str_new_taskproccode = txb_proptype.EditValue.ToString();
                    }

                    if (str_new_taskproccode == null || str_new_taskproccode.Length == 0)
                    {
                        str_new_taskproccode = "NULL";
                    }

                    if (str_old_taskproccode == null || str_old_taskproccode.Length == 0)
                    {
                        str_old_taskproccode = "NULL";
                    }

                    string s_answer = "No";

                    // For example, old PUMP and new blank becomes PUMP against NULL: after a Yes,
                    // properties are deleted and the column is blanked. Old blank and new blank is
                    // NULL against NULL, so nothing changes.
                    if (str_new_taskproccode != str_old_taskproccode)
                    {
                        if (str_old_taskproccode == "NULL")
                        {
                            s_answer = "Yes";
                        }
                        else
                        {
                            s_answer = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKCHANGEEQUIPTYPE"), cStartData.JTFormTitle);
                        }

                        if (s_answer == "Yes")
                        {
                            // Counts down because Delete on a row added since the last accept
                            // removes it from Rows at once; counting up would skip rows.
                            for (int i = dbval_object.DSObject.Tables["t137uts_tekn"].Rows.Count - 1; i > -1; i--)
                            {
                                DataRow dr1 = dbval_object.DSObject.Tables["t137uts_tekn"].Rows[i];
                                dr1.Delete();
                            }

                            if (str_new_taskproccode != "NULL")
                            {
                                // The new code is written to the row before NewProperties and
                                // UpdatePanelData, so both work from the stored code.
                                dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0][str_fieldname] = str_new_taskproccode;
                                dbval_object.NewProperties(str_new_taskproccode);
                                pan_detpanel.UpdatePanelData(this.FormObjectID, this.FormCategory, str_new_taskproccode);
                            }
                            else
                            {
                                dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0][str_fieldname] = "";
                                pan_detpanel.UpdatePanelData(this.FormObjectID, this.FormCategory, "");

                            }

                        }
                        else
                        {
                            txb_proptype.Text = str_old_taskproccode;
                        }
                    }

                    // FormObjectPropType is synced from the lookup's EditValue whenever the guard
                    // passed, whatever the user answered.
                    if (txb_proptype.EditValue != null)
                    {
                        this.FormObjectPropType = txb_proptype.EditValue.ToString();
                    }
                    else
                    {
                        this.FormObjectPropType = "";
                    }

                }
            }
        }

        /// <summary>
        /// Sets the flag that lets txb_proptype_jtcombochanged act; see b_equiptypepainted.
        /// </summary>
        private void txb_proptype_Paint(object sender, PaintEventArgs e)
        {
            this.b_equiptypepainted = true;
        }

        /// <summary>
        /// Forwards the panel's event type to cJTEvent with a node built from row 0 on the form's
        /// connection. When dbval_object, the table name, the table or its rows are missing,
        /// nothing is sent.
        /// </summary>
        private void pan_detpanel_jtdetpaneldataupdated(object sender, System.EventArgs e)
        {
            cJTEventArgs e1 = (cJTEventArgs)(Object)e;
            cJTEvent jt_event = new cJTEvent(this.formactiveconn);

            if (this.dbval_object != null && this.FormObjectTableName != null && this.dbval_object.DSObject.Tables[this.FormObjectTableName] != null && this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows.Count > 0)
            {
                DataRow dataRow1 = this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0];
                WELDEBEX.cNodeType jtnode = new WELDEBEX.cNodeType(this.formactiveconn, dataRow1, this.FormObjectTableName);
                ArrayList arr_1 = new ArrayList();
                arr_1.Add(jtnode);
                jt_event.PerformEvent(e1.EventType, arr_1);
            }
        }

        /// <summary>
        /// Lets the user pick one media object from the JTMediaS list and links its picture. The
        /// picked document's image_id is read from t110dok_dokument by the node's NodeCode, written
        /// into image_id or else bilde on the single form row, and shown.
        /// </summary>
        private void mnu_image_Click(object sender, EventArgs e)
		{
			string s_return = "OK";
			try
			{
				ArrayList arr_sel = cWinFunctions.ShowLOV(formactiveconn, "", "JTMediaS");
				// Cancelling, or picking more or fewer than one entry, leaves the row unchanged.
				if(arr_sel!=null && arr_sel.Count==1)
				{
					WELDEBEX.cNodeType jt_node = (cNodeType)arr_sel[0];
					if (jt_node != null)
					{
                        System.Int32 i_0 = 0;
                        // The query status is checked before any write, so a failed read changes
                        // nothing and its message is shown below.
                        s_return = formactiveconn.GetInteger("select image_id from t110dok_dokument where objectid = " + jt_node.NodeCode, ref i_0);
                        if (s_return != "OK"){
                            throw new cDBException(s_return);
                        }
						if (this.FormObjectTableName != null && this.FormObjectTableName.Length > 0)
						{
                            // Like the delete handler, this writes only when the table has exactly
                            // one row, and it prefers image_id over bilde.
                            if (dbval_object.DSObject.Tables[this.FormObjectTableName] != null && dbval_object.DSObject.Tables[this.FormObjectTableName].Rows.Count == 1)
						    {
							    if (dbval_object.DSObject.Tables[this.FormObjectTableName].Columns.Contains("image_id"))
							    {
								    dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["image_id"] = i_0.ToString();
								    pan_detpanel.UpdatePicture(i_0.ToString());
							    }
                                else if (dbval_object.DSObject.Tables[this.FormObjectTableName].Columns.Contains("bilde"))
                                {
                                    dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["bilde"] = i_0.ToString();
                                    pan_detpanel.UpdatePicture(i_0.ToString());
                                }
                                            
						    }

                        }
					}
				}
				
			}
			catch (cDBException jte_dbe)
			{
				cUserMessage.ShowMessage(jte_dbe.JTMessage);
			}
			catch (Exception exc0)
			{
				cUserMessage.ShowMessage(exc0.Message);
			}

		}

		/// <summary>
		/// Loads through the base, then reruns AdjustSpecialFields and, if the panel already
		/// exists, the same equipment-field and type-list setup as SetDetPanel. The constructor
		/// calls this before SetDetPanel, so there the panel steps are skipped if pan_detpanel is
		/// still null, and SetDetPanel does them instead. The base's found flag is returned
		/// unchanged.
		/// </summary>
		public override bool GetData(string s_nodecode)
		{
			bool b_found=false;

			b_found = base.GetData(s_nodecode);

            AdjustSpecialFields();

			bool b_panelexists;
			if(pan_detpanel != null)
			{
				b_panelexists = true;
			}
			else
			{
				b_panelexists = false;
			}

            if (b_panelexists)
            {

                this.InitEquipmentFields();

                if (dbval_object.ObjectFound)
                {
                    this.SetEquipmentFields(s_db_event);
                    if (dbval_object.DSObject.Tables["uteobj"] != null && dbval_object.DSObject.Tables["uteobj"].Rows.Count > 0)
                    {
                        UpdateObjGrpTypeList(dbval_object.DSObject.Tables["uteobj"].Rows[0]["objgrp_code"].ToString());
                    }
                }
            }

			return b_found;
		}

		/// <summary>
		/// Checks the update privilege, then either stores a saved search or saves the object with
		/// its property and quality follow-ups. Returns false when the user lacks the privilege,
		/// cancels, or an error occurs in the saved-search branch.
		/// </summary>
		public override bool Save()
		{
			bool b_return = false;

			string s_cat = this.FormCategory;
			// Outside ISYPark the privilege is checked for category "NULL" instead of the form's
			// own category.
			if(cStartData.JTAppType!="ISYPark")
			{
				s_cat = "NULL";
			}
			
			if(cStartData.CheckUpdatePriv(s_cat))
			{
                // An exact type test: only a cUserQuery object, not a subclass, takes the
                // saved-search branch.
                if (dbval_object != null && dbval_object.GetType() == typeof(cUserQuery))
                {
                    string s_return = "OK";
                    try
                    {
                        ArrayList arrqry = pan_detpanel.BuildQuery();
                        // BuildQuery gives the search criteria from the panel; with no criteria
                        // nothing is stored and false is returned.
                        if (arrqry.Count > 0)
                        {
                            ((WELDEBEX.cUserQuery)dbval_object).QryList = arrqry;
                            bool b_askfor_qryname = true;
                            string s_oriqryname = ((WELDEBEX.cUserQuery)dbval_object).QueryName;
                            if (s_oriqryname == null)
                            {
                                s_oriqryname = "";
                            }
                            string s_qryname = "";
                            bool b_saveit = false;

                            // Keeps asking until a name is accepted or the dialog is cancelled. An
                            // empty name asks again, a name CheckName reports as "Exists" shows a
                            // message and asks again, and the unchanged original name is accepted
                            // without a check.
                            while (b_askfor_qryname)
                            {
                                cJTInputBox jt_inputname = new cJTInputBox(cJTApplicationText.GetMenuText("NAMEYOURSAVEDSEARCH"), s_oriqryname);
                                if (jt_inputname.ShowDialog() == DialogResult.OK)
                                {
                                    s_qryname = jt_inputname.InputValue;
                                    if (s_qryname.Length > 0)
                                    {
                                        if (s_qryname != s_oriqryname)
                                        {
                                            s_return = ((WELDEBEX.cUserQuery)dbval_object).CheckName(s_qryname);
                                            if (s_return == "Exists")
                                            {
                                                cUserMessage.ShowMessage("Denne spørringen eksisterer allerede");
                                                b_askfor_qryname = true;
                                            }
                                            else
                                            {
                                                b_askfor_qryname = false;
                                                b_saveit = true;
                                            }
                                        }
                                        else
                                        {
                                            b_askfor_qryname = false;
                                            b_saveit = true;
                                        }
                                    }
                                    else
                                    {
                                        b_askfor_qryname = true;
                                        b_saveit = false;
                                    }
                                }
                                else
                                {//Cancel gives return...
                                    b_askfor_qryname = false;
                                    b_saveit = false;
                                }

                                // A new input box is made and disposed on every round of the loop.
                                jt_inputname.Dispose();
                                jt_inputname = null;
                            }

                            if (b_saveit)
                            {
                                // QueryName is replaced only when the user typed a different name.
                                if (s_qryname != s_oriqryname)
                                {
                                    ((WELDEBEX.cUserQuery)dbval_object).QueryName = s_qryname;
                                }

                                // A transaction is opened on formactiveconn before base.Save, and
                                // listeners get a SavedSearchAdded event after it.
                                formactiveconn.BeginTransaction();
                                b_return = base.Save();
                                this.SendEventFormUpdated("SavedSearchAdded");
                            }
                            else
                            {
                                b_return = false;
                            }

                        }
                    }
                    catch (Exception exc0)
                    {
                        // Any exception in the saved-search branch ends with false and shows no
                        // message.
                        b_return = false;
                    }
                }

                else
                {
					bool b_ok_stdprops = false;
					bool b_prop_change = false;
					bool b_question_if_qual_change=false;
					string s_changestdprops = "NULL";
					// A change to mwoprocclass_code since the row was loaded marks the quality
					// question. PostFormDataSet runs before the comparison, so it sees the values
					// from the controls.
					if (dbval_object.DSObject.Tables[this.FormObjectTableName].Columns.Contains("mwoprocclass_code"))
					{
						PostFormDataSet();
						// Rows added since the last load are skipped, because an Added row has no
						// Original version to compare.
						if (dbval_object.DSObject.Tables[FormObjectTableName].Rows[0].RowState != DataRowState.Added && dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["mwoprocclass_code", DataRowVersion.Original].ToString() !=
							dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["mwoprocclass_code"].ToString())
						{
							b_question_if_qual_change=true;
						}
					}
					// Same test for kvalitet. Here the row-state check comes first, so the
					// Original version is read only for rows that have one.
					if (dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0].RowState != DataRowState.Added && dbval_object.DSObject.Tables[this.FormObjectTableName].Columns.Contains("kvalitet"))
					{
						PostFormDataSet();
						if (dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["kvalitet", DataRowVersion.Original].ToString() !=
							dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["kvalitet"].ToString())
						{
							b_question_if_qual_change=true;
						}
					}


					// With standard properties, each live t137uts_tekn row mapped to an object
					// column is compared with that column. When both hold values, they differ and
					// the object column was edited, the user is asked whether to copy the object
					// value into tekn_verdi. Cancel acts like No here and the save continues.
					if (pan_detpanel.HasStandardProperties)
					{
						if (this.dbval_object!=null && this.dbval_object.DSObject!=null && this.dbval_object.DSObject.Tables["t137uts_tekn"]!=null)
						{
						foreach(DataRow dr in this.dbval_object.DSObject.Tables["t137uts_tekn"].Rows)
						{
								if(dr.RowState!=DataRowState.Deleted)
								{
									string s_mapfld = pan_detpanel.PropertyFieldMapping(dr["tek_nr"].ToString());

									if (s_mapfld.Length > 0 && dbval_object.DSObject.Tables[this.FormObjectTableName].Columns.Contains(s_mapfld))
									{
										// Properties mapped to kvalitet are never copied here;
										// quality changes are handled after the save instead.
										if (s_mapfld.ToLower() == "kvalitet")//If quality has changed we won't change the std props...
										{

										}
										else
											if (dr["tekn_verdi"].ToString().Length > 0 && dbval_object.DSObject.Tables[FormObjectTableName].Rows[0][s_mapfld].ToString().Length > 0 &&
												dbval_object.DSObject.Tables[FormObjectTableName].Rows[0][s_mapfld].ToString() !=
												dr["tekn_verdi"].ToString())
											{
												// Asks only for columns the user changed. For a
												// property "A" with the object column changed from
												// "A" to "B", the user is asked; if the column was
												// already "B" when loaded, nothing is asked.
												if(dbval_object.DSObject.Tables[FormObjectTableName].Rows[0].RowState != DataRowState.Added && dbval_object.DSObject.Tables[FormObjectTableName].Rows[0][s_mapfld].ToString()!=
													dbval_object.DSObject.Tables[FormObjectTableName].Rows[0][s_mapfld,DataRowVersion.Original].ToString())
													{
														if (!b_ok_stdprops)
														{
															s_changestdprops = cUserMessage.AskMessageYesNoCancel(cJTApplicationText.GetUserMessage("ASKCHANGESTDVALUES"), cStartData.JTAppMainName);
														}
														if (s_changestdprops == "Yes")
														{
															dr["tekn_verdi"] = dbval_object.DSObject.Tables[FormObjectTableName].Rows[0][s_mapfld];
															b_prop_change = true;
														}
													}
											}
									}
								}
						}

							// When at least one property value was copied, the panel reloads its
							// properties so the new values show.
							if (b_prop_change)
							{
								pan_detpanel.UpdateProperties("Get");
							}
						}
					}

					// The object is saved even if the property question was cancelled.
					b_return = base.Save();

                    if (b_return)
                    {
                        if (this.b_stdmain_exists)
                        {
                            
                            if (this.dbval_object.DSObject.Tables[this.FormObjectTableName].Columns.Contains("std_vedl"))
                            {
                                // Opens the standard-maintenance dialog for row 0 when the
                                // std_vedl versions compare unequal, the current value is "J" and
                                // the row has both objgrp_code and objgrp_type.
                                if (this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["std_vedl"] != this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["std_vedl", DataRowVersion.Original] && this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["std_vedl"].ToString() == "J")
                                {
                                    if (this.dbval_object.DSObject.Tables[this.FormObjectTableName].Columns.Contains("objgrp_code") && this.dbval_object.DSObject.Tables[this.FormObjectTableName].Columns.Contains("objgrp_type")){
                                        DataRow dr_0 = this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0];
										cStdMaintForm frm_std = new cStdMaintForm(formactiveconn, dr_0);
										frm_std.ShowDialog();
									}
                                }
                            }

                        }
                    }

					// Quality is pushed on only after a successful save and only when
					// mwoprocclass_code or kvalitet changed.
					if(b_return && b_question_if_qual_change)
					{
						string s_proroomcode;
						string s_objid;
						
						string s_procclasscode;
						s_proroomcode="";
						s_objid="";
						s_procclasscode="";
						string sqlstring=
							"";
							// Only uteanl and proland objects have related rows to update; for any
							// other table sqlstring stays empty and nothing further happens.
							if(FormObjectTableName.ToLower() == "uteanl" || FormObjectTableName.ToLower() == "proland")
							{
							    s_proroomcode=this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["proland_code"].ToString();
							    s_objid=this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["objectid"].ToString();
							    s_procclasscode=this.dbval_object.DSObject.Tables[this.FormObjectTableName].Rows[0]["mwoprocclass_code"].ToString();
							    // Existence test: it returns a row when some utstyr with this
							    // proland_code has a kvalitet, or when a job specification on this
							    // object or its utstyr carries a mwoprocclass_code or a non-empty
							    // kvalitet-mapped detail value. Only then is the user asked.
							    sqlstring=
							   "select 1 from dual where exists (select 1 from utstyr where kvalitet is not null and proland_code = '" + SqlText(s_proroomcode) + "') or " + 
							   "exists (select 1 from t29jobb_spesifikasjon js where (objid = " + s_objid + " or objid in (select objid from utstyr where proland_code = '" + SqlText(s_proroomcode) + "')) and " +
							   "(mwoprocclass_code is not null " + 
							   " or exists (select 1 from std_taskproc_det d, t270jobb_det v where d.isyindex = v.tek_nr and d.taskproc_code = js.taskproc_code and v.objid = js.objectid and d.isyfieldmapping = 'kvalitet' and v.tekn_verdi is not null)))";
							}

							string s_return = "OK";
							try
							{
											
									if (sqlstring.Length > 0)
									{
						
										System.Data.DataTable dt_0 = new System.Data.DataTable();
										s_return = formactiveconn.GetDataTable(ref dt_0, sqlstring);
										if (s_return != "OK")
										{
											throw new cDBException(s_return);
										}
										if (dt_0.Rows.Count > 0)
										{
											//Ask and update...
											string s_changeall = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("QUALUPDATED"), cStartData.JTAppMainName);
											if (s_changeall == "Yes")
											{
												// Three updates set every non-null quality value in
												// the group to the object's mwoprocclass_code: first
												// utstyr.kvalitet, then
												// t29jobb_spesifikasjon.mwoprocclass_code, then the
												// kvalitet-mapped t270jobb_det values. Null values
												// stay null.
												string s_sqlstring_upd =
													"update utstyr set kvalitet = '" + SqlText(s_procclasscode) + "' where kvalitet is not null and proland_code = '" + SqlText(s_proroomcode) + "'";
												int i_upd=0;
												formactiveconn.NewNonQueryCommand(s_sqlstring_upd);
												// A failed update throws, so the later updates are
												// skipped while the earlier ones have already run on
												// the same connection.
												s_return = formactiveconn.ExecuteNonQuerySQL(ref i_upd);
												if (s_return != "OK")
												{
													throw new cDBException(s_return);
												}

												
												s_sqlstring_upd =
													"update t29jobb_spesifikasjon set mwoprocclass_code = '" + SqlText(s_procclasscode) + "' " + 
													"where mwoprocclass_code is not null and (objid = " + s_objid + " or objid in (select objid from utstyr where proland_code = '" + SqlText(s_proroomcode) + "'))";
												formactiveconn.NewNonQueryCommand(s_sqlstring_upd);
												s_return = formactiveconn.ExecuteNonQuerySQL(ref i_upd);
												if (s_return != "OK")
												{
													throw new cDBException(s_return);
												}

												// Detail rows are matched through their
												// specification and the standard detail line whose
												// isyfieldmapping is kvalitet, on the pair of
												// objectid and tek_nr.
												s_sqlstring_upd =
													"update t270jobb_det set tekn_verdi = '" + SqlText(s_procclasscode) + "' " +
													"where tekn_verdi is not null and (objid, tek_nr) in (select js.objectid, d.isyindex from t29jobb_spesifikasjon js, std_taskproc_det d where js.taskproc_code = d.taskproc_code and d.isyfieldmapping = 'kvalitet' and " + 
													"(js.objid = " + s_objid + " or js.objid in (select objid from utstyr where proland_code = '" + SqlText(s_proroomcode) + "')))";
												formactiveconn.NewNonQueryCommand(s_sqlstring_upd);
												s_return = formactiveconn.ExecuteNonQuerySQL(ref i_upd);
												if (s_return != "OK")
												{
													throw new cDBException(s_return);
												}
											}

										}
									}
							}
							catch (cDBException jte_dbe)
							{
								// Database errors are shown; any other exception is ignored. In
								// both cases b_return stays true because the object itself was
								// saved.
								cUserMessage.ShowMessage(jte_dbe.JTMessage);
							}
							catch (Exception exc0)
							{

							}
					}

                }
			}
			else
			{
				// Without the privilege the user gets the NOTPRIV message and nothing is saved.
				cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
				b_return = false;
			}
			return b_return;
		}

		/// <summary>
		/// Returns true when mwoprocclass_code or kvalitet on row 0 differs from its Original
		/// version, or when a kvalitet-mapped detail value differs from an edited object column.
		/// Row 0 must have an Original version, since there is no Added check, and pan_detpanel
		/// must not be null.
		/// </summary>
		public static bool CheckQualityChanged(cDBConn conn, ref DataSet ds_obj, string s_objtablename, string s_dettablename, cDetPanel pan_detpanel)
		{
			bool b_changed=false;

			if (ds_obj.Tables[s_objtablename].Columns.Contains("mwoprocclass_code"))
			{
				if (ds_obj.Tables[s_objtablename].Rows[0]["mwoprocclass_code", DataRowVersion.Original].ToString() !=
					ds_obj.Tables[s_objtablename].Rows[0]["mwoprocclass_code"].ToString())
				{
					b_changed=true;
				}
			}

			if (ds_obj.Tables[s_objtablename].Columns.Contains("kvalitet"))
			{
				if (ds_obj.Tables[s_objtablename].Rows[0]["kvalitet", DataRowVersion.Original].ToString() !=
					ds_obj.Tables[s_objtablename].Rows[0]["kvalitet"].ToString())
				{
					b_changed=true;
				}
			}

			if(pan_detpanel.HasStandardProperties)
			{
				if (ds_obj!=null && ds_obj.Tables[s_dettablename]!=null)
				{
					foreach(DataRow dr in ds_obj.Tables[s_dettablename].Rows)
					{
						if(dr.RowState!=DataRowState.Deleted)
						{
							string s_mapfld = pan_detpanel.PropertyFieldMapping(dr["tek_nr"].ToString());

							if (s_mapfld.Length > 0 && ds_obj.Tables[s_objtablename].Columns.Contains(s_mapfld))
							{
								// Unlike the loop in Save, only properties mapped to kvalitet
								// count here.
								if (s_mapfld.ToLower() == "kvalitet")
								{
									if (dr["tekn_verdi"].ToString().Length > 0 && ds_obj.Tables[s_objtablename].Rows[0][s_mapfld].ToString().Length > 0 &&
													ds_obj.Tables[s_objtablename].Rows[0][s_mapfld].ToString() !=
													dr["tekn_verdi"].ToString())
										{
											// A property counts only when it both differs from the
											// object column and that column was edited since
											// loading.
											if(ds_obj.Tables[s_objtablename].Rows[0][s_mapfld].ToString()!=
												ds_obj.Tables[s_objtablename].Rows[0][s_mapfld,DataRowVersion.Original].ToString())
											{
												b_changed=true;
											}
										}
								}
							}
						}
					}
				}

			}
			return b_changed;
		}


		/// <summary>
		/// This is the same propagation as the tail of Save(), but it runs on the connection passed
		/// in. It always returns false, since b_changed is never set. Database errors are shown;
		/// other errors are swallowed.
		/// </summary>
		public static bool UpdateQuality(cDBConn conn, ref DataSet ds_obj, string s_objtablename, cDetPanel pan_detpanel)
		{
			bool b_changed=false;


			string s_proroomcode;
			string s_objid;
						
			string s_procclasscode;
			s_proroomcode="";
			s_objid="";
			s_procclasscode="";
			string sqlstring=
				"";
			// Same table test as Save: only uteanl and proland objects lead to a query.
			if(s_objtablename.ToLower() == "uteanl" || s_objtablename.ToLower() == "proland")
			{
				s_proroomcode=ds_obj.Tables[s_objtablename].Rows[0]["proland_code"].ToString();
				s_objid=ds_obj.Tables[s_objtablename].Rows[0]["objectid"].ToString();
				s_procclasscode=ds_obj.Tables[s_objtablename].Rows[0]["mwoprocclass_code"].ToString();
				sqlstring=
					"select 1 from dual where exists (select 1 from utstyr where kvalitet is not null and proland_code = '" + SqlText(s_proroomcode) + "') or " + 
					"exists (select 1 from t29jobb_spesifikasjon js where (objid = " + s_objid + " or objid in (select objid from utstyr where proland_code = '" + SqlText(s_proroomcode) + "')) and " +
					"(mwoprocclass_code is not null " + 
					" or exists (select 1 from std_taskproc_det d, t270jobb_det v where d.isyindex = v.tek_nr and d.taskproc_code = js.taskproc_code and v.objid = js.objectid and d.isyfieldmapping = 'kvalitet' and v.tekn_verdi is not null)))";
			}

			string s_return = "OK";
			try
			{
											
				if (sqlstring.Length > 0)
				{
						
					System.Data.DataTable dt_0 = new System.Data.DataTable();
					// Every query and update here uses the conn argument rather than a form
					// connection.
					s_return = conn.GetDataTable(ref dt_0, sqlstring);
					if (s_return != "OK")
					{
						throw new cDBException(s_return);
					}
					if (dt_0.Rows.Count > 0)
					{
						//Ask and update...
						string s_changeall = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("QUALUPDATED"), cStartData.JTAppMainName);
						if (s_changeall == "Yes")
						{
							string s_sqlstring_upd =
								"update utstyr set kvalitet = '" + SqlText(s_procclasscode) + "' where kvalitet is not null and proland_code = '" + SqlText(s_proroomcode) + "'";
							int i_upd=0;
							conn.NewNonQueryCommand(s_sqlstring_upd);
							s_return = conn.ExecuteNonQuerySQL(ref i_upd);
							if (s_return != "OK")
							{
								throw new cDBException(s_return);
							}

												
							s_sqlstring_upd =
								"update t29jobb_spesifikasjon set mwoprocclass_code = '" + SqlText(s_procclasscode) + "' " + 
								"where mwoprocclass_code is not null and (objid = " + s_objid + " or objid in (select objid from utstyr where proland_code = '" + SqlText(s_proroomcode) + "'))";
							conn.NewNonQueryCommand(s_sqlstring_upd);
							s_return = conn.ExecuteNonQuerySQL(ref i_upd);
							if (s_return != "OK")
							{
								throw new cDBException(s_return);
							}

							s_sqlstring_upd =
								"update t270jobb_det set tekn_verdi = '" + SqlText(s_procclasscode) + "' " +
								"where tekn_verdi is not null and (objid, tek_nr) in (select js.objectid, d.isyindex from t29jobb_spesifikasjon js, std_taskproc_det d where js.taskproc_code = d.taskproc_code and d.isyfieldmapping = 'kvalitet' and " + 
								"(js.objid = " + s_objid + " or js.objid in (select objid from utstyr where proland_code = '" + SqlText(s_proroomcode) + "')))";
							conn.NewNonQueryCommand(s_sqlstring_upd);
							s_return = conn.ExecuteNonQuerySQL(ref i_upd);
							if (s_return != "OK")
							{
								throw new cDBException(s_return);
							}
						}

					}
				}
			}
			catch (cDBException jte_dbe)
			{
				cUserMessage.ShowMessage(jte_dbe.JTMessage);
			}
			catch (Exception exc0)
			{

			}
			return b_changed;
		}


		/// <summary>
		/// Returns "" for null and doubles each single quote, so O'Neil becomes O''Neil. It is used
		/// for every quoted SQL literal in this class, while numeric ids are inserted without it.
		/// </summary>
		private static string SqlText(string s_value)
		{
			if (s_value == null)
			{
				return "";
			}
			return s_value.Replace("'", "''");
		}


		/// <summary>
		/// Reloads the type lookup with the types of one group. The display column joins code, type
		/// and description in the form "code. type - description", so code 1, type A and
		/// description Pump show as "1. A - Pump". Nothing happens when the form has no OBJGRP_TYPE
		/// lookup.
		/// </summary>
		private void UpdateObjGrpTypeList(string s_objgrpcode)
		{
			if(txb_objgrptype!=null)
			{
				// The language suffix picks the description column, and the list is sorted by
				// objgrp_type.
				txb_objgrptype.UpdateDataFromSQL("select objgrp_type, objgrp_code || '. ' || objgrp_type || ' - ' || description_" + cStartData.LangSuffix + " from objgrptype where objgrp_code = '" + SqlText(s_objgrpcode) + "' order by 1");
			}

		}
		/// <summary>
		/// Sends with send type MANUAL, which selects the templates not flagged for automatic
		/// sending.
		/// </summary>
		internal static void SendAsDefectEMail(cDBConn activeconn, cNodeType node)
		{
			SendAsDefectEMail(activeconn, node, "MANUAL");
		}

		/// <summary>
		/// Builds and sends a defect notification from the first matching emailnotifications
		/// template. It loads the defect's data, collects TO and then CC recipients and adds an
		/// optional PDF of the node. It then either sends by SMTP or opens a mailto link, as
		/// MailSendingMethod says. Every failure is shown as a message and nothing is thrown.
		/// </summary>
		internal static void SendAsDefectEMail(cDBConn activeconn, cNodeType node, string s_sendtype)
		{
			string s_return = "OK";

			try
			{

				string s_tomailaddress="";
                string s_tomessage = "";
				string s_ccmailaddress="";
				string s_ccmessage="";
				string s_catcode = node.ObjectCatType2;
				string s_approvalcode = "NC";

				// Category F maps to DE; A and every other category map to NC.
				if (node.ObjectCategory == "F")
				{
					s_approvalcode = "DE";
				}
                else if (node.ObjectCategory == "A")
                {
                    s_approvalcode = "NC";
                }

				string where_cond = "";
				
				// Any send type other than MANUAL selects templates with auto = 'J'.
				if (s_sendtype == "MANUAL")
				{
					where_cond =
						"select to_person, to_department, cc_person, cc_department, attachment, subject_" + JTLib.cStartData.LangSuffix + ", body_" + JTLib.cStartData.LangSuffix + " from emailnotifications where (auto is null or auto <> 'J') and category = '" + SqlText(s_approvalcode) + "' and status = '" + SqlText(s_catcode) + "'"; 

				}
				else
				{
					where_cond =
						"select to_person, to_department, cc_person, cc_department, attachment, subject_" + JTLib.cStartData.LangSuffix + ", body_" + JTLib.cStartData.LangSuffix + " from emailnotifications where auto = 'J' and category = '" + SqlText(s_approvalcode) + "' and status = '" + SqlText(s_catcode) + "'"; 
				}




				System.Data.DataTable dt_0 = new System.Data.DataTable();
				s_return = activeconn.GetDataTable(ref dt_0, where_cond);
				if (s_return != "OK")
				{
					throw new cDBException(s_return);
				}

				// When no template matches, nothing is sent and no message appears.
				if (dt_0.Rows.Count > 0)
				{
					cDefect myasset = new cDefect(activeconn, node.NodeCode);
                    string s_jobname = node.NodeName;
					string s_avviknr = myasset.DSObject.Tables["t119feil"].Rows[0]["avviknr"].ToString();
					DateTime myassetdate = default(DateTime);
					try
					{
						// A dato that cannot be parsed leaves default(DateTime) for the mail.
						myassetdate = System.Convert.ToDateTime(myasset.DSObject.Tables["t119feil"].Rows[0]["dato"].ToString());
					}
					catch
					{}
					string s_personresp = myasset.DSObject.Tables["t119feil"].Rows[0]["ansvarlig"].ToString();
					string s_personcreate = myasset.DSObject.Tables["t119feil"].Rows[0]["opprettet_av"].ToString();
                    string s_objid = myasset.DSObject.Tables["t119feil"].Rows[0]["objid"].ToString();
                    string s_equip_name = WELDEBEX.cCommonSQL.EquipmentName(activeconn, s_objid, false);

					string s_toperson = dt_0.Rows[0]["to_person"].ToString();
                    string s_todepartment = dt_0.Rows[0]["to_department"].ToString();
					string s_ccperson = dt_0.Rows[0]["cc_person"].ToString();
                    string s_ccdepartment = dt_0.Rows[0]["cc_department"].ToString();
					string s_subject = dt_0.Rows[0]["subject_" + JTLib.cStartData.LangSuffix].ToString();
					string s_body = dt_0.Rows[0]["body_" + JTLib.cStartData.LangSuffix].ToString();

					// Only an attachment value of exactly "J" adds the PDF report.
					string s_willattach = "N";
					try
					{
						s_willattach = dt_0.Rows[0]["attachment"].ToString();

					}
					catch
					{}

					
					ArrayList arr_tomaillist = new ArrayList();
					ArrayList arr_tomessagelist = new ArrayList();
                    bool b_found = false;

                    // With neither TO person nor department, the raw key text
                    // CANNOTFINDVALIDADDRESSFORRECIP is what the user sees, since it is not looked
                    // up through GetUserMessage.
                    if (s_todepartment.Length == 0 && s_toperson.Length == 0){
                        throw new Exception("CANNOTFINDVALIDADDRESSFORRECIP");
                    }

					
					//Find personresp details
					if (s_toperson.Length > 0)
					{
						 // ANSVARLIG looks up the defect's ansvarlig by person_t, and OPPRETTET_AV
						 // looks up its opprettet_av by brukerid; any other to_person value adds
						 // no one.
						 if (s_toperson == "ANSVARLIG")
						{
							string sql="select person_t, epost from t146person where person_t = '" + SqlText(s_personresp) + "'";
							
							// AddRecipient gets the address text, the message text and the found
							// flag by ref, so each call can extend them. TO and CC entries go into
							// the same two lists and are told apart by the last argument.
							JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_tomailaddress, ref s_tomessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "TO");
						}
						else if (s_toperson == "OPPRETTET_AV")
						{
							System.Data.DataTable dt0 = new System.Data.DataTable();
							
							string sql="select person_t, epost from t146person where brukerid = '" + SqlText(s_personcreate) + "'";
							JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_tomailaddress, ref s_tomessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "TO");
						}
						
					}
					if (s_todepartment.Length > 0)
					{
						
						System.Data.DataTable dt1 = new System.Data.DataTable();

						string sql="select person_t, epost from t146person where avd = '" + SqlText(s_todepartment) + "'";
						JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_tomailaddress, ref s_tomessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "TO");
						
					}

					//Find cc person details
					if (b_found)
					{
						if (s_ccperson.Length > 0)
						{
							if (s_ccperson == "ANSVARLIG")
							{
                                string sql = "select person_t, epost from t146person where person_t = '" + SqlText(s_personresp) + "'";
								
                                JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_ccmailaddress, ref s_ccmessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "CC");
							}
							else if (s_ccperson == "OPPRETTET_AV")
							{
								System.Data.DataTable dt0 = new System.Data.DataTable();

								string sql="select person_t, epost from t146person where brukerid = '" + SqlText(s_personcreate) + "'";
                                JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_ccmailaddress, ref s_ccmessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "CC");
							}
						}

						if (s_ccdepartment.Length > 0)
						{
							System.Data.DataTable dt1 = new System.Data.DataTable();
							string sql="select person_t, epost from t146person where avd = '" + SqlText(s_ccdepartment) + "'";
                            JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_ccmailaddress, ref s_ccmessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "CC");

						}


						
					}
					else
					{
						throw new Exception(
							JTLib.cJTApplicationText.GetUserMessage("EMAIL_NORECIPIENTFOUND"));
					}

						//Exceptions...
						string _warning_aboutpossiblymissingreceivers = "";
                        // When recipient lookups produced message text, the sent-confirmation gets
                        // an EMAIL_ERRORONSEND heading before that text.
                        if (s_ccmessage.Length > 0 || s_tomessage.Length > 0)
						{
							_warning_aboutpossiblymissingreceivers = "\n\n" + JTLib.cJTApplicationText.GetUserMessage("EMAIL_ERRORONSEND") + ": ";
						}

					System.IO.MemoryStream msfile = null; 

					if(s_willattach=="J")
					{
						ArrayList arrNodes = new ArrayList();
						arrNodes.Add(node);
						// The node's detail report is rendered to an in-memory PDF for the
						// attachment.
						cJTDetailReportForm jtreport = new cJTDetailReportForm(activeconn, arrNodes, "MemoryStream", false);
						msfile=jtreport.MSPdfFile;
					}
					JTLib.cJTMailMessage jtmail = new JTLib.cJTMailMessage(arr_tomaillist, arr_tomessagelist);
                    jtmail.CreateDefectNonConfEmail(msfile, s_subject, s_body, node.NodeCode, node.NodeName, s_equip_name, s_avviknr, myassetdate);
					// AUTOSEND sends through SMTP and confirms with the addresses. MAILTO opens
					// the mailto text through the shell. Any other method sends nothing.
					if(JTLib.cJTMailMessage.MailSendingMethod=="AUTOSEND")
					{
						JTLib.cJTSmtpClient jt_smtp = new JTLib.cJTSmtpClient();
						jt_smtp.SendEMail(jtmail.JTMail);
						cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("EMAILSENT") + " " + s_tomailaddress + s_ccmailaddress + _warning_aboutpossiblymissingreceivers + s_tomessage + s_ccmessage);
					}
					else if(JTLib.cJTMailMessage.MailSendingMethod=="MAILTO")
					{
						Process.Start(jtmail.MailtoText);
					}

				}
			}
			catch (cDBException jte_dbe)
			{
				cUserMessage.ShowMessage(jte_dbe.JTMessage);
			}
			catch (Exception exc0)
			{
				cUserMessage.ShowMessage(exc0.Message);
			}
		}

		/// <summary>
		/// Sends with send type MANUAL, as in the defect overload.
		/// </summary>
		internal static bool SendAsWorkOrderEMail(cDBConn activeconn, cNodeType node)
		{
			return SendAsWorkOrderEMail(activeconn, node, "MANUAL");
		}

		/// <summary>
		/// Work-order version of the defect mail. The template is matched on category WO, the
		/// node's ObjectCatType2 and its SystemStatus as approval, and work groups and more person
		/// roles are allowed as recipients. Returns true once the mail step is reached, whatever
		/// the sending method; returns false when no template matches or an error is shown.
		/// </summary>
		internal static bool SendAsWorkOrderEMail(cDBConn activeconn, cNodeType node, string s_sendtype)
		{
			string s_return = "OK";
			bool b_return = false;

			try
			{

				string s_tomailaddress="";
				string s_tomessage="";
				string s_ccmailaddress="";
				string s_ccmessage="";
				string s_catcode = node.ObjectCatType2;
				string s_approvalcode = node.SystemStatus;
				string where_cond = "";
				
				if (s_sendtype == "MANUAL")
				{
					where_cond =
						"select to_person, to_department, to_arbeidsgruppe, cc_person, cc_department, cc_arbeidsgruppe, attachment, subject_" + JTLib.cStartData.LangSuffix + ", body_" + JTLib.cStartData.LangSuffix + " from emailnotifications where (auto is null or auto <> 'J') and category = 'WO' and status = '" + SqlText(s_catcode) + "' and approval = '" + SqlText(s_approvalcode) + "'"; 

				}
				else
				{
					where_cond =
						"select to_person, to_department, to_arbeidsgruppe, cc_person, cc_department, cc_arbeidsgruppe, attachment, subject_" + JTLib.cStartData.LangSuffix + ", body_" + JTLib.cStartData.LangSuffix + " from emailnotifications where (auto = 'J') and category = 'WO' and status = '" + SqlText(s_catcode) + "' and approval = '" + SqlText(s_approvalcode) + "'"; 
				}




				System.Data.DataTable dt_0 = new System.Data.DataTable();
				s_return = activeconn.GetDataTable(ref dt_0, where_cond);
				if (s_return != "OK")
				{
					throw new cDBException(s_return);
				}

				
				if (dt_0.Rows.Count > 0)
				{
                    // The job is loaded with "Get", and its t24jobb_historikk row 0 supplies the
                    // names, persons, date and equipment for the mail.
                    cJob myjob = new cJob(activeconn, node, "Get");
					string s_jobname = myjob.DSObject.Tables["t24jobb_historikk"].Rows[0]["navn"].ToString();
					string s_circumstance = myjob.DSObject.Tables["t24jobb_historikk"].Rows[0]["altjobb_k"].ToString();
					string ansvarlig = myjob.DSObject.Tables["t24jobb_historikk"].Rows[0]["ansvarlig"].ToString();
					string ansvutf = myjob.DSObject.Tables["t24jobb_historikk"].Rows[0]["ansv_utf"].ToString();
					string ansvutf1 = myjob.DSObject.Tables["t24jobb_historikk"].Rows[0]["ansv_utforelse"].ToString();
					string createdby = myjob.DSObject.Tables["t24jobb_historikk"].Rows[0]["opprettet_av"].ToString();
					string ledersikk = myjob.DSObject.Tables["t24jobb_historikk"].Rows[0]["leder_sikk"].ToString();
					DateTime planned_date = default(DateTime);
					try
					{
						 // An unparsable plan_dato leaves default(DateTime).
						 planned_date = System.Convert.ToDateTime(myjob.DSObject.Tables["t24jobb_historikk"].Rows[0]["plan_dato"].ToString());
					}
					catch
					{}
					string s_equipcode = myjob.DSObject.Tables["t24jobb_historikk"].Rows[0]["objid"].ToString();
					string s_equip_name = WELDEBEX.cCommonSQL.EquipmentName(activeconn, s_equipcode, false);
					string s_circumstancecode = myjob.DSObject.Tables["t24jobb_historikk"].Rows[0]["omstendig_k"].ToString();
					string s_circumstancename = WELDEBEX.cCommonSQL.GetCircumstance(activeconn, s_circumstancecode);

					string s_toperson = dt_0.Rows[0]["to_person"].ToString();
					string s_todepartment = dt_0.Rows[0]["to_department"].ToString();
					string s_toarbeidsgruppe = dt_0.Rows[0]["to_arbeidsgruppe"].ToString();
					string s_ccperson = dt_0.Rows[0]["cc_person"].ToString();
					string s_ccdepartment = dt_0.Rows[0]["cc_department"].ToString();
					string s_ccarbeidsgruppe = dt_0.Rows[0]["cc_arbeidsgruppe"].ToString();
					string s_subject = dt_0.Rows[0]["subject_" + JTLib.cStartData.LangSuffix].ToString();
					string s_body = dt_0.Rows[0]["body_" + JTLib.cStartData.LangSuffix].ToString();

					string s_willattach = "N";
					try
					{
						s_willattach = dt_0.Rows[0]["attachment"].ToString();

					}
					catch
					{}

					
					ArrayList arr_tomaillist = new ArrayList();
					ArrayList arr_tomessagelist = new ArrayList();
                    bool b_found = false;

                    // At least one of TO person, department or work group must be set, or the raw
                    // key text is shown.
                    if (s_todepartment.Length == 0 && s_toperson.Length == 0 && s_toarbeidsgruppe.Length == 0)
                    {
                        throw new Exception("CANNOTFINDVALIDADDRESSFORRECIP");
                    }

					
					//Find personresp details
					if (s_toperson.Length > 0)
					{
						if (s_toperson == "ANSVARLIG")
						{
							string sql="select person_t, epost from t146person where person_t = '" + SqlText(ansvarlig) + "'";
							
							JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_tomailaddress, ref s_tomessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "TO");
						}
						else if (s_toperson == "OPPRETTET_AV")
						{
							string sql="select person_t, epost from t146person where brukerid = '" + SqlText(createdby) + "'";
							JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_tomailaddress, ref s_tomessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "TO");
						}
						else if (s_toperson == "ANSV_UTF")
						{
							string sql="select person_t, epost from t146person where person_t = '" + SqlText(ansvutf) + "'";
							JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_tomailaddress, ref s_tomessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "TO");
						}
						else if (s_toperson == "ANSV_UTFORELSE")
						{
							string sql="select person_t, epost from t146person where person_t = '" + SqlText(ansvutf1) + "'";
							JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_tomailaddress, ref s_tomessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "TO");
						}
						else if (s_toperson == "LEDER_SIKK")
						{
							string sql="select person_t, epost from t146person where person_t = '" + SqlText(ledersikk) + "'";
							JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_tomailaddress, ref s_tomessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "TO");
						}
						else if (s_toperson == "PERSONS")
						{
							// PERSONS adds every person whose person_k appears in t219person_timer
							// for this node's objectid.
							string sql="select person_t, epost from t146person where person_k in (select person_k from t219person_timer where objectid = " + node.NodeCode + ")";
							JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_tomailaddress, ref s_tomessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "TO");
						}
					}
					if (s_todepartment.Length > 0)
					{
						
						System.Data.DataTable dt1 = new System.Data.DataTable();

						string sql="select person_t, epost from t146person where avd = '" + SqlText(s_todepartment) + "'";
						JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_tomailaddress, ref s_tomessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "TO");
						
					}
					// Work-group recipients are matched on t146person.arbeidsgruppe.
					if (s_toarbeidsgruppe.Length > 0)
					{
						
						System.Data.DataTable dt1 = new System.Data.DataTable();
						string sql="select person_t, epost from t146person where arbeidsgruppe = '" + SqlText(s_toarbeidsgruppe) + "'";
						JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_tomailaddress, ref s_tomessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "TO");
						
					}

					//Find cc person details
					if (b_found)
					{
						if (s_ccperson.Length > 0)
						{
							if (s_ccperson == "ANSVARLIG")
							{
								string sql="select person_t, epost from t146person where person_t = '" + SqlText(ansvarlig) + "'";
								
								JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_ccmailaddress, ref s_ccmessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "CC");
							}
							else if (s_ccperson == "OPPRETTET_AV")
							{
								System.Data.DataTable dt0 = new System.Data.DataTable();

								string sql="select person_t, epost from t146person where brukerid = '" + SqlText(createdby) + "'";
								JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_ccmailaddress, ref s_ccmessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "CC");
							}
							else if (s_ccperson == "ANSV_UTF")
							{
								string sql="select person_t, epost from t146person where person_t = '" + SqlText(ansvutf) + "'";
								JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_ccmailaddress, ref s_ccmessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "CC");
							}
							else if (s_ccperson == "ANSV_UTFORELSE")
							{
								string sql="select person_t, epost from t146person where person_t = '" + SqlText(ansvutf1) + "'";
								JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_ccmailaddress, ref s_ccmessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "CC");
							}
							else if (s_ccperson == "LEDER_SIKK")
							{
								string sql="select person_t, epost from t146person where person_t = '" + SqlText(ledersikk) + "'";
								JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_ccmailaddress, ref s_ccmessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "CC");
							}
							else if (s_ccperson == "PERSONS")
							{
								string sql="select person_t, epost from t146person where person_k in (select person_k from t219person_timer where objectid = " + node.NodeCode + ")";
								JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_ccmailaddress, ref s_ccmessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "CC");
							}
						}

						if (s_ccdepartment.Length > 0)
						{
							System.Data.DataTable dt1 = new System.Data.DataTable();
							string sql="select person_t, epost from t146person where avd = '" + SqlText(s_ccdepartment) + "'";
							JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_ccmailaddress, ref s_ccmessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "CC");
							
						}

						if (s_ccarbeidsgruppe.Length > 0)
						{
							System.Data.DataTable dt1 = new System.Data.DataTable();
							string sql="select person_t, epost from t146person where arbeidsgruppe = '" + SqlText(s_ccarbeidsgruppe) + "'";
							JTLib.cJTMailMessage.AddRecipient(activeconn, ref s_ccmailaddress, ref s_ccmessage, arr_tomaillist, arr_tomessagelist, ref b_found, sql, "CC");
							
						}

		

						
					}
					else
					{
						throw new Exception(
							JTLib.cJTApplicationText.GetUserMessage("EMAIL_NORECIPIENTFOUND"));
					}

						//Exceptions...
						string _warning_aboutpossiblymissingreceivers = "";
						if (s_ccmessage.Length > 0 || s_tomessage.Length > 0)
						{
							_warning_aboutpossiblymissingreceivers = "\n\n" + JTLib.cJTApplicationText.GetUserMessage("EMAIL_ERRORONSEND") + ": ";
						}

					System.IO.MemoryStream msfile = null; 
					
					if(s_willattach=="J")
					{
                        ArrayList arrNodes = new ArrayList();
                        arrNodes.Add(node);
                        cJTDetailReportForm jtreport = new cJTDetailReportForm(activeconn, arrNodes, "MemoryStream", false);
						msfile=jtreport.MSPdfFile;
					}
					JTLib.cJTMailMessage jtmail = new JTLib.cJTMailMessage(arr_tomaillist, arr_tomessagelist);
					jtmail.CreateWorkOrderEmailNew(msfile, s_subject, s_body, node.NodeCode, s_jobname, s_equip_name, s_circumstance, planned_date, s_circumstancename);
					if(JTLib.cJTMailMessage.MailSendingMethod=="AUTOSEND")
					{
						JTLib.cJTSmtpClient jt_smtp = new JTLib.cJTSmtpClient();
						jt_smtp.SendEMail(jtmail.JTMail);
						cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("EMAILSENT") + " " + s_tomailaddress + s_ccmailaddress + _warning_aboutpossiblymissingreceivers + s_tomessage + s_ccmessage);
					}
					else if(JTLib.cJTMailMessage.MailSendingMethod=="MAILTO")
					{
						Process.Start(jtmail.MailtoText);
					}
					// Reached after mail creation whether it was sent, opened as mailto or
					// neither.
					b_return=true;
				}
			}
			catch (cDBException jte_dbe)
			{
				cUserMessage.ShowMessage(jte_dbe.JTMessage);
			}
			catch (Exception exc0)
			{
				cUserMessage.ShowMessage(exc0.Message);
			}
			return b_return;
		}





		/// <summary>
		/// Lets AutoMail decide whether objsaved triggers a mail and sends it, attaching a PDF
		/// report for categories J, F and A when one is needed. Related objects are then checked
		/// even if no mail was sent: F and A nodes are loaded as defects and J nodes as jobs, and
		/// each is checked by a recursive call.
		/// </summary>
		public static void CheckAutoSendEMail(WELDEBEX.cObject objsaved)
		{
			WELDEBEX.AutoMail automail = new WELDEBEX.AutoMail(objsaved);
			if (automail.SendEMailOK)
			{
				if (automail.NeedAttachment)
				{
					if (automail.MailNode.ObjectCategory == "J" || automail.MailNode.ObjectCategory == "F" || automail.MailNode.ObjectCategory == "A")
					{
						ArrayList arrNodes = new ArrayList();
						arrNodes.Add(automail.MailNode);
						cJTDetailReportForm jtreport = new cJTDetailReportForm(cActiveConn.ActiveConn, arrNodes, "MemoryStream", false);
						automail.Attachment = jtreport.MSPdfFile;
					}
				}

				automail.SendEMail();
			}

			System.Collections.ArrayList arr_relatednodes = automail.RelatedObjects;
			if (arr_relatednodes != null && arr_relatednodes.Count > 0)
			{
				for (int i = 0; i < arr_relatednodes.Count; i++)
				{
					WELDEBEX.cNodeType jt_node = (WELDEBEX.cNodeType)arr_relatednodes[i];
					if (jt_node.ObjectCategory == "F" || jt_node.ObjectCategory == "A")
					{
                        
						WELDEBEX.cDefect jt_defect = new cDefect(cActiveConn.ActiveConn, jt_node.NodeCode);
						CheckAutoSendEMail(jt_defect);
					}
					else if (jt_node.ObjectCategory == "J")
					{
						WELDEBEX.cJob jt_wo = new cJob(cActiveConn.ActiveConn, jt_node.NodeCode);
						CheckAutoSendEMail(jt_wo);
					}
				}
			}
		}
        

		#region IISYPropertyForm Members

		/// <summary>
		/// Always gives "Slett", whatever the object.
		/// </summary>
		public string ObjectUserPriv()
		{
			return("Slett");
		}

		public void UpdateForm(FDVSQL.cNodeType jtnode)
		{
		}

		public bool SaveForm()
		{
			return true;
		}

		/// <summary>
		/// Returns the form's own category.
		/// </summary>
		public string Category()
		{
			return FormCategory;
		}

		public bool Close()
		{
			return true;
		}

		public void SetReadOnly(bool b_ro)
		{
		}

		#endregion


        /// <summary>
        /// After the base constructor, the first characters of s_objevent choose the mode. "New"
        /// creates data, "Get" loads FormObjectID, and "Search" sets up a new saved-search row;
        /// "GetX" counts as Get. The panel is then built, and the form disposes itself when
        /// SetDetPanel fails or most exceptions occur.
        /// </summary>
        public cObjectForm(cDBConn conn, cNodeType jtnode, string s_category, string s_objevent): base(conn, jtnode, s_category, s_objevent)
		{
			try
			{
                // Substring needs at least three characters, and the Search test needs six. A
                // shorter event string throws, and the general catch reports it and disposes the
                // form.
                if (s_objevent.Substring(0, 3) == "New")
                {
                    NewData(FormCategory, FormObjectID);
                }
                else if (s_objevent.Substring(0, 3) == "Get")
                {
                    // A missing or empty id is handled like a failed load: DataNotFound disposes
                    // the form without a message.
                    if (this.FormObjectID != null && this.FormObjectID.Length > 0)
                    {
                        if (!GetData(this.FormObjectID))
                        {
                            throw new System.Exception("DataNotFound");
                        }
                    }
                    else
                    {
                        throw new System.Exception("DataNotFound");
                    }
                }
                else if (s_objevent.Substring(0, 6) == "Search")
                {
                    // In ISYPark, a search in category JS uses the SEARCHPRKSKJ variant.
                    if (cStartData.JTAppType == "ISYPark" && s_category == "JS")
                    {
                        this.FormObjectVariant = "SEARCHPRKSKJ";
                    }
                    // Searches are stored in brukersporringer. The new row is created under
                    // jtnode's code, or "0" without a node, and FormDSIndex points at the last
                    // row.
                    this.FormObjectTableName = "brukersporringer";
                    if (jtnode != null)
                    {
                        dbval_object.NewObject(jtnode.NodeCode, s_category, this.callingnode);
                        this.FormDSIndex = dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count - 1;
                    }
                    else
                    {
                        dbval_object.NewObject("0", s_category, this.callingnode);
                        this.FormDSIndex = dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count - 1;
                    }
                    if (dbval_object.DSObject.Tables[FormObjectTableName].Rows.Count > 0)
                    {
                        // Row 0 is marked with objvariant SEARCH once the table has any rows.
                        dbval_object.DSObject.Tables[FormObjectTableName].Rows[0]["objvariant"] = "SEARCH";
                    }
                }
                // A panel that was not created leaves no usable form, so it is disposed.
                if (!SetDetPanel())
                {
                    this.Dispose();
                }


			}
			catch (cDBException jte_dbe)
			{
				// A database error is shown but the form is not disposed here.
				cUserMessage.ShowMessage(jte_dbe.JTMessage);
			}
			catch (System.Exception exc0)
			{
				// DataNotFound and NoPrivilegies dispose quietly; any other exception goes through
				// ExceptionHandling before the form is disposed.
				if(exc0.Message=="DataNotFound")
				{
					this.Dispose();
				}
				else if (exc0.Message=="NoPrivilegies")
				{
					this.Dispose();
				}
				else
				{
					cUserMessage.ExceptionHandling(exc0);
					this.Dispose();
				}
			}
		}

	}
}
