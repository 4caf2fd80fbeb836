/*
 * Handles the events of the edit controls that a cDetPanel builds, validates their contents,
 * resizes its dynamic controls and manages a shared cache of panels. Button clicks, link clicks,
 * check changes and list updates are all passed on through jtdetpaneldataupdated; grid row changes
 * are passed on through jtpanelfocuseddetailchanged. Entering an MRU or lookup edit reloads its
 * list from pan_dataobject. ValidateDetPanel walks every editor list and returns the last failing
 * status. The static ht_detforms and al_forms hold up to ten panels keyed by s_pantype, and b_keep
 * makes Dispose leave a cached panel intact. The constructors copy their arguments into fields,
 * then call CreateArrayLists, CreateDetPanelContent and the enable/disable step, in that order.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using DATABASEHANDLER = CommonLibraries.DatabaseManager.DatabaseHandler;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors.Repository;
using FDVLib;
using FDVSQL;
using SeldaNex;
using Map = FDVLib.cMapObjects;

namespace QuadaNix
{
    /// <summary>
    /// This control defines a panel with controls to show/edit an object be selecting fields from the table that corresponds to this 
    /// cDetPanel object.
    /// </summary>	
    public partial class cDetPanel : cJTPanelControl
    {
        #region eventhandlers
        /// <summary>
        /// Every button carries a function code string in its Tag. Codes that start with NEWFSDRAW
        /// first let the user pick a file, store the id that cCadObject.InsertNewFile returns in
        /// row 0 of the matching table, and reload the lookup edit that shows that column. After
        /// that, every button click, NEWFSDRAW or not and even a cancelled dialog, raises
        /// jtdetpaneldataupdated with the code so the owner can act on it.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            cJTButton tempbtn = (cJTButton)sender;
            // Tag must be set on every button wired to this handler; calling ToString on a null
            // Tag throws NullReferenceException.
            String s_functioncall = tempbtn.Tag.ToString();
            if (s_functioncall.StartsWith("NEWFSDRAW"))
            {
                if (s_functioncall == "NEWFSDRAW_FM_FSDRAW_ID")
                {
                    OpenFileDialog openFile = new OpenFileDialog();
                    if (openFile.ShowDialog() == DialogResult.OK)
                    {
                        // "pro" is tested before "probldfloor", so when both tables have rows only
                        // the "pro" row gets the new drawing id.
                        if (ds_object.Tables.Contains("pro") && ds_object.Tables["pro"].Rows.Count > 0)
                        {
                            ds_object.Tables["pro"].Rows[0]["fm_fsdraw_id"] = cCadObject.InsertNewFile(openFile.FileName, "pro");
                            // EndEdit commits the pending change to the row, so bound controls and
                            // the row state see the new id.
                            ds_object.Tables["pro"].Rows[0].EndEdit();
                            // Editors are matched by control Name compared in upper case, so a
                            // control named "fm_fsdraw_id" also matches.
                            for (int i = 0; i < a_lookupedits.Count; i++)
                            {
                                if (((Control)a_lookupedits[i]).Name.ToUpper() == "FM_FSDRAW_ID")
                                {
                                    cJTLookUpEdit temped = (cJTLookUpEdit)a_lookupedits[i];
                                    // The list is reloaded from its ControlLOV query so that the
                                    // id inserted a moment ago is among its values and can be
                                    // displayed.
                                    temped.UpdateDataFromSQL(((FDVLib.cControl)temped.Tag).ControlLOV);
                                }
                            }
                        }
                        else if (ds_object.Tables.Contains("probldfloor") && ds_object.Tables["probldfloor"].Rows.Count > 0)
                        {
                            ds_object.Tables["probldfloor"].Rows[0]["fm_fsdraw_id"] = cCadObject.InsertNewFile(openFile.FileName, "probldfloor");
                            ds_object.Tables["probldfloor"].Rows[0].EndEdit();
                            for (int i = 0; i < a_lookupedits.Count; i++)
                            {
                                if (((Control)a_lookupedits[i]).Name.ToUpper() == "FM_FSDRAW_ID")
                                {
                                    cJTLookUpEdit temped = (cJTLookUpEdit)a_lookupedits[i];
                                    temped.UpdateDataFromSQL(((FDVLib.cControl)temped.Tag).ControlLOV);
                                }
                            }
                        }
                    }
                }
                else if (s_functioncall == "NEWFSDRAW_FIRE_FSDRAW_ID")
                {
                    using (OpenFileDialog openFile = new OpenFileDialog())
                    {
                        if (openFile.ShowDialog() == DialogResult.OK)
                        {
                            // The fire drawing column exists only for "probldfloor"; with no such
                            // table or no row, the chosen file is not inserted.
                            if (ds_object.Tables.Contains("probldfloor") && ds_object.Tables["probldfloor"].Rows.Count > 0)
                            {
                                String s_newfsdraw_id = cCadObject.InsertNewFile(openFile.FileName, "probldfloor");
                                ds_object.Tables["probldfloor"].Rows[0]["fire_fsdraw_id"] = s_newfsdraw_id;
                                ds_object.Tables["probldfloor"].Rows[0].EndEdit();
                                for (int i = 0; i < a_lookupedits.Count; i++)
                                {
                                    if (((Control)a_lookupedits[i]).Name.ToUpper() == "FIRE_FSDRAW_ID")
                                    {
                                        cJTLookUpEdit temped = (cJTLookUpEdit)a_lookupedits[i];
                                        temped.UpdateDataFromSQL(((FDVLib.cControl)temped.Tag).ControlLOV);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Raised after the NEWFSDRAW branch, so listeners see the row already updated.
            FDVSQL.cJTEventArgs newevtargs = new FDVSQL.cJTEventArgs((String)s_functioncall);
            if (jtdetpaneldataupdated != null)
            {
                jtdetpaneldataupdated(sender, newevtargs);
            }
        }
        /// <summary>
        /// Passes the link's Tag text on as the event code, in the same way btn_Click does for
        /// buttons.
        /// </summary>
        private void lnk_Click(object sender, System.EventArgs e)
        {
            cJTLinkLabel temped = (cJTLinkLabel)sender;
            FDVSQL.cJTEventArgs newevtargs = new FDVSQL.cJTEventArgs(temped.Tag.ToString());
            if (jtdetpaneldataupdated != null)
            {
                jtdetpaneldataupdated(sender, newevtargs);
            }
        }
        /// <summary>
        /// Relays a row change in a detail grid to the panel's owner unchanged, with the grid as
        /// sender.
        /// </summary>
        private void dgr_detail_jtgridrowchanged(object sender, System.EventArgs e)
        {
            if (jtpanelfocuseddetailchanged != null)
            {
                jtpanelfocuseddetailchanged(sender, e);
            }
        }
        /// <summary>
        /// Keeps an editor's LOV button next to it when the editor changes size: Top = editor Top +
        /// Height / 2 - 10, with integer division. For example Top 40 and Height 25 give 40 + 12 -
        /// 10 = 42.
        /// </summary>
        private void temp_lovfield_SizeChanged(object sender, System.EventArgs e)
        {
            cJTTextEdit temped = (cJTTextEdit)sender;
            if (temped.Tag != null)
            {
                cControl tempcontrol = (cControl)temped.Tag;
                if (tempcontrol.LOV_btn != null)
                {
                    ((cJTButton)tempcontrol.LOV_btn).Top = temped.Top + temped.Height / 2 - 10;
                }
            }
        }
        /// <summary>
        /// Builds the list query from ControlLOV. When a data object with a DataSet is present,
        /// DecodeSQL resolves it against that DataSet and the field's table. The query is run only
        /// if it starts with "select", in any case; any other text leaves the editor's list as it
        /// is.
        /// </summary>
        internal virtual void FillMRUEdit(ref cJTMRUEdit mru_active)
        {
            try
            {
                // A null Tag simply skips the fill. A Tag of another type throws
                // InvalidCastException, which the catch below reports.
                if ((cControl)mru_active.Tag != null)
                {
                    string s_sql = ((FDVLib.cControl)mru_active.Tag).ControlLOV;
                    if (pan_dataobject != null)
                    {
                        if (pan_dataobject.DSObject != null)
                        {
                            s_sql = FDVLib.cFunctions.DecodeSQL(pan_dataobject.DSObject, ((FDVLib.cControl)mru_active.Tag).ControlLOV, ((cControl)mru_active.Tag).FieldTable);
                        }
                    }
                    // The length check keeps Substring(0, 6) in range. A text of exactly six
                    // characters such as "SELECT" passes, while "sel" is skipped.
                    if (s_sql.Length > 5)
                    {
                        if (s_sql.Substring(0, 6).ToLower() == "select")
                        {
                            mru_active.UpdateData("dummy", s_sql);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FDVUserMessage.cUserMessage.ExceptionHandling(e);
            }
        }
        /// <summary>
        /// Fills a lookup edit from the current object's DataSet. Search forms pass a null mode;
        /// all other forms pass s_formmode so the editor can shape its list by mode.
        /// </summary>
        internal void FillLookUpEdit(ref cJTLookUpEdit mru_active)
        {
            try
            {
                if ((cControl)mru_active.Tag != null)
                {
                    if (pan_dataobject != null)
                    {
                        if (b_searchform)
                        {
                            mru_active.UpdateData(this.pan_dataobject.DSObject, null);
                        }
                        else
                        {
                            mru_active.UpdateData(this.pan_dataobject.DSObject, this.s_formmode);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FDVUserMessage.cUserMessage.ExceptionHandling(e);
            }
        }
        /// <summary>
        /// Same pattern for checked combo boxes, which take only the DataSet. Nothing happens until
        /// pan_dataobject is set.
        /// </summary>
        internal void FillCheckedComboBoxEdit(ref cJTCheckedComboBoxEdit mru_active)
        {
            try
            {
                if ((cControl)mru_active.Tag != null)
                {
                    if (pan_dataobject != null)
                    {
                        mru_active.UpdateData(this.pan_dataobject.DSObject);
                    }
                }
            }
            catch (Exception e)
            {
                FDVUserMessage.cUserMessage.ExceptionHandling(e);
            }
        }
        /// <summary>
        /// Lists are refilled each time the editor gains focus, so a query that uses the object's
        /// current values sees the latest edits. Any failure is swallowed so focus changes are
        /// never interrupted.
        /// </summary>
        private void txb_MRUfield_Enter(object sender, System.EventArgs e)
        {
            try
            {
                cJTMRUEdit temped = (cJTMRUEdit)sender;
                this.FillMRUEdit(ref temped);
            }
            catch { }
        }
        private void cob_detfield_Enter(object sender, System.EventArgs e)
        {
            try
            {
                cJTLookUpEdit temped = (cJTLookUpEdit)sender;
                this.FillLookUpEdit(ref temped);
            }
            catch { }
        }
        /// <summary>
        /// Relays a detail list update with its original arguments rather than a cJTEventArgs code.
        /// </summary>
        private void lis_view_jtdetaillistviewupdated(object sender, System.EventArgs e)
        {
            if (jtdetpaneldataupdated != null)
            {
                jtdetpaneldataupdated(sender, e);
            }
        }
        private void tac_dettab_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
        }
        /// <summary>
        /// A tooltip is looked up only for a real image id, meaning one that is not null, not empty
        /// and not "0". It is attached to pic_thb, whichever control raised Enter, and an empty
        /// result leaves the old tooltip in place.
        /// </summary>
        private void pic_doc_Enter(object sender, System.EventArgs e)
        {
            string s_tooltip = "";
            if (s_image_id != null && s_image_id.Length > 0 && s_image_id != "0")
            {
                s_tooltip = cCommonSQL.LagToolTip(activeconn, s_image_id);
                if (s_tooltip != "")
                {
                    this.tt_doc.ShowAlways = true;
                    this.tt_doc.SetToolTip(this.pic_thb, s_tooltip);
                }
            }
        }
        /// <summary>
        /// Sends a "CheckStateChanged" code together with the sender, its runtime type name and its
        /// control Name, so one listener can tell the check boxes apart.
        /// </summary>
        private void chb_detfield_CheckStateChanged(object sender, EventArgs e)
        {
            if (jtdetpaneldataupdated != null)
            {
                cJTEventArgs newevtargs = new cJTEventArgs("CheckStateChanged", sender, sender.GetType().ToString(), ((Control)sender).Name);
                jtdetpaneldataupdated(sender, newevtargs);
            }
        }

        /// <summary>
        /// Gives an editor a new context menu with a single localized item. The click handler does
        /// not look at which item was clicked, only at which editor opened the menu.
        /// </summary>
        private void AddPopUpMenu(DevExpress.XtraEditors.BaseEdit ctl)
        {
            ContextMenuStrip popupcontrol = new ContextMenuStrip();
            ctl.ContextMenuStrip = popupcontrol;

            ToolStripMenuItem menitem = new ToolStripMenuItem(FDVLib.cJTApplicationText.GetUserMessage("MSearch_ShowDetails"));
            menitem.Tag = "ShowDetails";
            popupcontrol.Items.Add(menitem);

            popupcontrol.ItemClicked += new ToolStripItemClickedEventHandler(stat_con_men_ItemClicked);
        }

        /// <summary>
        /// Acts only when the menu was opened on the editor named "LEV_K" and that editor has a
        /// non-empty value. The value is turned into an objectid, which is then opened through a
        /// "Get" event. Any failure is silently ignored.
        /// </summary>
        private void stat_con_men_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ContextMenuStrip tempsender = (ContextMenuStrip)sender;
            // SourceControl is the control the menu was opened on. The cast assumes only BaseEdit
            // controls get this menu through AddPopUpMenu.
            DevExpress.XtraEditors.BaseEdit cob_levr = (DevExpress.XtraEditors.BaseEdit)tempsender.SourceControl;
            if (cob_levr != null && cob_levr.Name == "LEV_K" && cob_levr.EditValue != null && cob_levr.EditValue.ToString().Length > 0)
            {
                try
                {
                    string s_var = "";
                    // Single quotes in the value are doubled, so a value like O'Neil stays one SQL
                    // string literal.
                    this.activeconn.GetText("select objectid from t33leverandor where lev_k = '" + cob_levr.EditValue.ToString().Replace("'", "''") + "'", ref s_var);

                    // An empty result and the "NOTVALID" marker are both treated as no match.
                    if (s_var.Length > 0 && s_var != "NOTVALID")
                    {
                        cJTEvent tempevent = new cJTEvent();
                        FDVSQL.cNodeType ntype = new FDVSQL.cNodeType();
                        ntype.NodeCode = s_var;
                        ntype.NodeType = "LEV";
                        ntype.ObjectCategory = "LEV";
                        ArrayList tempnodes = new ArrayList();
                        tempnodes.Add(ntype);
                        tempevent.PerformEvent("Get", tempnodes);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Double-click on the DOC_TYPE picture opens the panel's own document. On the IMAGE_ID
        /// picture it works out which image document to show. If there is none, it lets the user
        /// pick one from the "JTMediaS" list and links that image to the object. Database errors
        /// show their DatabaseMessage and other errors their Message, so nothing escapes the
        /// handler.
        /// </summary>
        private void pic_doc_DoubleClick(object sender, System.EventArgs e)
        {
            string s_status = "OK";
            try
            {
                PictureBox tempsender = (PictureBox)sender;
                if (tempsender.Name == "DOC_TYPE")
                {
                    cShowDocument.ShowDocObject(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, s_panobjid);
                }
                else if (tempsender.Name == "IMAGE_ID")
                {
                    string s_object;
                    // if we are in the Image category you have to open
                    // the image itself not the document that refers to it.
                    if (s_pancategory == "I")
                    {
                        // In category "I" the panel object is itself the image document, so no
                        // lookup is needed.
                        s_object = s_panobjid;
                    }
                    else
                    {
                        s_object = "";
                        int i_var = 0;
                        if (s_image_id != null && s_image_id.Length > 0 && s_image_id != "0")
                        {
                            // A non-numeric s_image_id makes Convert.ToInt64 throw
                            // FormatException, which the outer catch shows as a message.
                            s_status = this.activeconn.GetInteger("select objectid from t110dok_dokument where image_id = " + Convert.ToInt64(s_image_id), ref i_var);
                            if (s_status != "OK")
                            {
                                throw new DatabaseException(s_status);
                            }
                        }
                        // i_var stays 0 when there is no image id or no matching document, which
                        // gives "0" and sends control to the picker branch below.
                        s_object = i_var.ToString();
                    }
                    if (s_object != null && s_object.Length > 0 && s_object != "0")
                    {
                        // The Windows viewer is used only when the start data asks for it and the
                        // variant is not "BILDESERIE"; every other case shows cShowPicture.
                        // s_image_id is tested again here because the category "I" path skipped
                        // the earlier test.
                        if (FDVLib.cStartData.ShowWindowsPictureViewer && s_panvariant != "BILDESERIE")
                        {
                            if (s_image_id != null && s_image_id.Length > 0)
                            {
                                FDVLib.cShowDocument.ShowImage(this.activeconn, Convert.ToInt32(this.s_image_id));
                            }
                        }
                        else
                        {
                            cShowPicture showpicfrm = null;
                            showpicfrm = new cShowPicture(activeconn, s_object);
                            if (showpicfrm != null)
                            {
                                showpicfrm.ShowDialog();
                            }
                            // ShowDialog does not dispose a form when it closes, so the form is
                            // disposed here explicitly.
                            showpicfrm.Dispose();
                            showpicfrm = null;
                        }
                    }
                    else
                    {
                        ArrayList al_nodes = cWinFunctions.ShowLOV(ActiveDatabase.DatabaseHandler, "", "JTMediaS");
                        // Exactly one selected node is needed; a cancelled or multiple selection
                        // changes nothing.
                        if (al_nodes != null && al_nodes.Count == 1)
                        {
                            FDVSQL.cNodeType newnode = (FDVSQL.cNodeType)al_nodes[0];
                            if (newnode != null)
                            {
                                int i_var = 0;
                                // The selected document's objectid is turned into its image_id,
                                // which is the value stored on the object row.
                                string status = ActiveDatabase.DatabaseHandler.GetInteger("select image_id from t110dok_dokument where objectid = " + Convert.ToInt64(newnode.NodeCode), ref i_var);
                                if (status != "OK")
                                {
                                    throw new DatabaseException(status);
                                }
                                if (this.DBValObject != null && this.DBValObject.DSObject != null && this.DBValObject.ObjectTableName != null)
                                {
                                    // Writes into row 0 of the object's table and commits it, so a
                                    // later save includes the new image link.
                                    this.DBValObject.DSObject.Tables[this.DBValObject.ObjectTableName].Rows[0]["image_id"] = i_var;
                                    this.DBValObject.DSObject.Tables[this.DBValObject.ObjectTableName].Rows[0].EndEdit();
                                    // Keeps the field in step with the row, so UpdatePicture and
                                    // the next double-click use the new image.
                                    this.s_image_id = i_var.ToString();
                                    UpdatePicture();
                                }
                            }
                        }
                    }
                }
            }
            catch (DatabaseException dex)
            {
                FDVUserMessage.cUserMessage.ShowMessage(dex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                FDVUserMessage.cUserMessage.ShowMessage(ex.Message);
            }
        }
        #endregion
        #region methods
        /// <summary>
        /// Detaches the double-click handler from pic_thb, so double-clicking the thumbnail no
        /// longer opens or picks an image.
        /// </summary>
        public void RemoveImageDoubleClickHandler_txb_detfield(cJTCodeTextEdit txb_detfield)
        {
            if (pic_thb != null)
            {
                this.pic_thb.DoubleClick -= new System.EventHandler(this.pic_doc_DoubleClick);
            }
        }
        /// <summary>
        /// Adds this panel to the static cache under s_pantype. It returns true only when it was
        /// added, and false when that type is already cached. Keys are evicted in insertion order:
        /// with ten entries cached, adding an eleventh removes al_forms[0] first, so the cache
        /// stays at ten.
        /// </summary>
        public bool AddDetPanelToCache()
        {
            bool b_sts = false;
            if (!ht_detforms.ContainsKey(s_pantype))
            {
                if (ht_detforms.Count > 9)
                {
                    // ht_detforms and al_forms must hold the same keys in step; al_forms gives the
                    // order and ht_detforms the panel.
                    cDetPanel tmpdetpan = (cDetPanel)ht_detforms[al_forms[0]];
                    ht_detforms.Remove(al_forms[0]);
                    al_forms.RemoveAt(0);
                    // A panel still shown on an open window is left to that window.
                    if (tmpdetpan != null && (tmpdetpan.Parent == null || tmpdetpan.Parent.IsDisposed))
                    {
                        // b_keep is cleared first; otherwise Dispose would skip all cleanup for
                        // the evicted panel.
                        tmpdetpan.b_keep = false;
                        tmpdetpan.Dispose();
                    }
                }
                cDetPanel.ht_detforms.Add(s_pantype, this);
                // Marks the panel as cached, so a Dispose call from its window leaves it usable
                // for reuse.
                b_keep = true;
                cDetPanel.al_forms.Add(s_pantype);
                b_sts = true;
            }
            return b_sts;
        }
        /// <summary>
        /// When displaying text in the database the controls try to find the translation for certain text values needed by the application depending on the current culture.
        /// If new text values are added after the call to FormTranslations.TranslateControlsForDetailView, use this function to refresh the appliaction texts.
        /// </summary>
        public void RefreshLabels()
        {
            // Each label's PromptText is assigned to itself so that its setter runs again and
            // looks up the translation afresh.
            for (int i = 0; i < a_labels.Count; i++)
            {
                ((cJTLabel)a_labels[i]).PromptText = ((cJTLabel)a_labels[i]).PromptText;
            }
        }
        /// <summary>
        /// Defaults to the "New" event with no object id, so detail grids are validated without
        /// being reloaded.
        /// </summary>
        public string ValidateDetPanel()
        {
            return ValidateDetPanel("New", null);
        }
        /// <summary>
        /// Validates every editor list in turn and returns "OK" or the status of the last editor
        /// that failed. For example, if a text edit returns "A" and a memo edit then returns "B",
        /// the result is "B". Detail grids are the exception: the first failing grid ends the loop.
        /// Search mode skips all checks and returns "OK".
        /// </summary>
        public string ValidateDetPanel(string s_event, string s_objid)
        {
            string s_status = "OK";
            string s_status_all = "OK";
            if (this.s_formmode != "Search")
            {
                for (int i = 0; i < a_txb_tags.Count; i++)
                {
                    // Text edits validate against the panel's own s_panobjid, not the s_objid
                    // argument.
                    s_status = ((cJTTextEdit)a_txb_tags[i]).Validate(this.activeconn, s_event, s_panobjid);
                    if (s_status != "OK")
                    {
                        s_status_all = s_status;
                    }
                }
                for (int i = 0; i < a_memoedits.Count; i++)
                {
                    s_status = ((cJTMemoEdit)a_memoedits[i]).Validate();
                    if (s_status != "OK")
                    {
                        s_status_all = s_status;
                    }
                }
                for (int i = 0; i < a_buttonedits.Count; i++)
                {
                    s_status = ((cJTButtonEdit)a_buttonedits[i]).Validate();
                    if (s_status != "OK")
                    {
                        s_status_all = s_status;
                    }
                }
                for (int i = 0; i < a_dateedits.Count; i++)
                {
                    s_status = ((cJTDateEdit)a_dateedits[i]).Validate();
                    if (s_status != "OK")
                    {
                        s_status_all = s_status;
                    }
                }
                for (int i = 0; i < a_lookupedits.Count; i++)
                {
                    s_status = ((cJTLookUpEdit)a_lookupedits[i]).Validate();
                    // An empty lookup edit is given its DefaultValue, but only after Validate has
                    // already checked the empty value. The default is therefore seen by the next
                    // validation or save, not by this one.
                    if (((cJTLookUpEdit)a_lookupedits[i]).Tag != null)
                    {
                        if (((cJTLookUpEdit)a_lookupedits[i]).EditValue == null || ((cJTLookUpEdit)a_lookupedits[i]).EditValue.ToString().Length == 0)
                        {
                            if (((cControl)((cJTLookUpEdit)a_lookupedits[i]).Tag).DefaultValue != null && ((cControl)((cJTLookUpEdit)a_lookupedits[i]).Tag).DefaultValue.Length > 0)
                            {
                                ((cJTLookUpEdit)a_lookupedits[i]).EditValue = ((cControl)((cJTLookUpEdit)a_lookupedits[i]).Tag).DefaultValue;
                            }
                        }
                    }
                    if (s_status != "OK")
                    {
                        s_status_all = s_status;
                    }
                }
                for (int i = 0; i < a_checkedcomboboxes.Count; i++)
                {
                    s_status = ((cJTCheckedComboBoxEdit)a_checkedcomboboxes[i]).Validate();
                    if (s_status != "OK")
                    {
                        s_status_all = s_status;
                    }
                }
                for (int i = 0; i < a_mruedits.Count; i++)
                {
                    s_status = ((cJTMRUEdit)a_mruedits[i]).Validate();
                    if (s_status != "OK")
                    {
                        s_status_all = s_status;
                    }
                }
                for (int i = 0; i < a_specialcomboboxes.Count; i++)
                {
                    s_status = ((cJTPopupContainerEdit)a_specialcomboboxes[i]).Validate();
                    if (s_status != "OK")
                    {
                        s_status_all = s_status;
                    }
                }
                for (int i = 0; i < a_detgrids.Count; i++)
                {
                    s_status = "OK";
                    ((cJTDetailGridControl)a_detgrids[i]).PostDataChanges();
                    if (s_objid != null)
                    {
                        ((cJTDetailGridControl)a_detgrids[i]).UpdateData(s_objid);
                    }
                    s_status = ((cJTDetailGridControl)a_detgrids[i]).Validate(s_event);
                    if (s_status != "OK")
                    {
                        s_status_all = s_status;
                        // Setting i to Count ends the loop after the first failing grid, keeping
                        // that grid's status.
                        i = a_detgrids.Count;
                    }
                }
            }
            return s_status_all;
        }
        /// <summary>
        /// Stretches controls whose names start with "DYNAMIC_" to the panel's width. The length
        /// check (&gt; 8) keeps Substring in range, so a name exactly "DYNAMIC_" is left alone.
        /// </summary>
        private void cDetPanel_SizeChanged(object sender, System.EventArgs e)
        {
            foreach (Control ctl in this.Controls)
            {
                if (ctl.Name == "MainControl")
                {
                    foreach (Control ctlin in ctl.Controls)
                    {
                        if (ctlin.Name.Length > 8)
                        {
                            if (ctlin.Name.Substring(0, 8) == "DYNAMIC_")
                            {
                                // Leaves equal margins on both sides plus 20: panel width 600 and
                                // Left 10 give 600 - 20 - 20 = 560.
                                ctlin.Width = this.Width - ctlin.Left * 2 - 20;
                            }
                        }
                    }
                }
                else if (ctl.Name == "DetailControl")
                {
                    foreach (Control ctlin in ctl.Controls)
                    {
                        if (ctlin.Name.Length > 8)
                        {
                            if (ctlin.Name.Substring(0, 8) == "DYNAMIC_")
                            {
                                // Controls indented more than 20 keep only a right margin: width
                                // 600 and Left 150 give 600 - 150 - 20 = 430. Less indented
                                // controls use the symmetric formula.
                                if (ctlin.Left > 20)
                                {
                                    ctlin.Width = this.Width - ctlin.Left - 20;
                                }
                                else
                                {
                                    ctlin.Width = this.Width - ctlin.Left * 2 - 20;
                                }
                            }
                        }
                    }
                }
                else if (ctl.Name == "TabControl")
                {
                    foreach (cJTXtraTabPage extratab in ((cJTXtraTabControl)ctl).TabPages)
                    {
                        this.AdjustTagPageContents(ctl, extratab);
                    }
                }
            }
        }
        /// <summary>
        /// Sizes the dynamic controls inside each tab page's "pan_dettab" panel. "DYNAMICHEIGHT_"
        /// does not start with "DYNAMIC_" (its eighth character is 'H'), so it has its own branch.
        /// Height is changed only when the control is the only child of that panel, letting it fill
        /// the page.
        /// </summary>
        private void AdjustTagPageContents(Control ctl, cJTXtraTabPage tab)
        {
            foreach (Control ctltabpage in tab.Controls)
            {
                if (ctltabpage.Name == "pan_dettab")
                {
                    foreach (Control ctlin in ctltabpage.Controls)
                    {
                        if (ctlin.Name.Length > 8 && ctlin.Name.Substring(0, 8) == "DYNAMIC_")
                        {
                            ctlin.Width = this.Width - ctlin.Left - 30;
                            if (ctltabpage.Controls.Count == 1)
                            {
                                // Height fills the panel below the tab control: panel height 700,
                                // tab Top 100 and control Top 10 give 700 - 100 - 10 - 50 = 540.
                                ctlin.Height = this.Height - ctl.Top - ctlin.Top - 50;
                            }
                        }
                        else if (ctlin.Name.Length > 14 && ctlin.Name.Substring(0, 14) == "DYNAMICHEIGHT_")
                        {
                            ctlin.Width = this.Width - ctlin.Left * 2 - 20;
                            if (ctltabpage.Controls.Count == 1)
                            {
                                ctlin.Height = this.Height - ctl.Top - ctlin.Top - 50;
                            }
                        }
                        else if (ctlin.Name == "TurnoverList")
                        {
                            ctlin.Width = this.Width - ctlin.Left - 30;
                            if (ctltabpage.Controls.Count == 1)
                            {
                                ctlin.Height = this.Height - ctl.Top - ctlin.Top - 50;
                            }
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Releases memory used by the cDetPanel.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // A panel held in the cache (b_keep set in AddDetPanelToCache) skips all cleanup here,
            // base.Dispose included, so it stays usable when it is taken from the cache again; so
            // does one on the finalizer's thread (disposing false), whose grids and editors are
            // left to their own finalizers.
            if (disposing && !b_keep)
            {
                // Sub forms are released before the grids and editors they may use are torn down.
                this.ReleaseSubForms();
                if (a_detgrids != null)
                {
                    if (a_detgrids.Count > 0)
                    {
                        // The loop runs backwards because Remove shrinks the list, so a forward
                        // index would skip items.
                        for (int i = a_detgrids.Count - 1; i >= 0; i--)
                        {
                            if (a_detgrids[i] != null)
                            {
                                cJTDetailGridControl temped = (cJTDetailGridControl)a_detgrids[i];
                                a_detgrids.Remove(temped);
                                // Removing with a new delegate works because delegates compare
                                // equal by target and method. Unhooking first stops a disposed
                                // grid from calling back into this panel.
                                temped.jtgridrowchanged -= new System.EventHandler(this.dgr_detail_jtgridrowchanged);
                                if (temped.Parent != null)
                                {
                                    // Clear removes every control in the grid's container, not
                                    // just the grid.
                                    temped.Parent.Controls.Clear();
                                }
                                temped.Dispose();
                            }
                        }
                        a_detgrids.Clear();
                        // The list is set to null only when it had items; an empty list is kept as
                        // it is.
                        a_detgrids = null;
                    }
                }
                if (a_listgrids != null)
                {
                    if (a_listgrids.Count > 0)
                    {
                        for (int i = a_listgrids.Count - 1; i >= 0; i--)
                        {
                            if (a_listgrids[i] != null)
                            {
                                cJTDetailListGrid tempdet = (cJTDetailListGrid)a_listgrids[i];
                                a_listgrids.Remove(tempdet);
                                tempdet.jtdetaillistviewupdated -= new System.EventHandler(this.lis_view_jtdetaillistviewupdated);
                                if (tempdet.Parent != null)
                                {
                                    tempdet.Parent.Controls.Clear();
                                }
                                tempdet.Dispose();
                            }
                        }
                        a_listgrids.Clear();
                        a_listgrids = null;
                    }
                }
                if (a_rtfeditribbonfields.Count > 0)
                {
                    for (int i = 0; i < a_rtfeditribbonfields.Count; i++)
                    {
                        if (a_rtfeditribbonfields[i] != null)
                        {
                            ((cJTRichEditControlRibbon)a_rtfeditribbonfields[i]).jtshowrtfeditor -= new System.EventHandler(this.cDetPanel_jtshowrtfeditor);
                            ((cJTRichEditControlRibbon)a_rtfeditribbonfields[i]).Dispose();
                            // Slots are nulled inside the loop and the list is cleared after, so
                            // the indexes stay valid while iterating forward.
                            a_rtfeditribbonfields[i] = null;
                        }
                    }
                    a_rtfeditribbonfields.Clear();
                }
                if (a_buttonedits.Count > 0)
                {
                    for (int i = 0; i < a_buttonedits.Count; i++)
                    {
                        if (a_buttonedits[i] != null)
                        {
                            ((cJTCodeTextEdit)a_buttonedits[i]).jtbuttoneditclick -= new System.EventHandler(this.txb_detfield_jtbuttoneditclick);
                            ((cJTCodeTextEdit)a_buttonedits[i]).Dispose();
                            a_buttonedits[i] = null;
                        }
                    }
                    a_buttonedits.Clear();
                }
                if (this.tac_dettab != null)
                {
                    this.tac_dettab.SelectedPageChanged -= new DevExpress.XtraTab.TabPageChangedEventHandler(this.tac_dettab_SelectedPageChanged);
                    try
                    {
                        this.tac_dettab.Dispose();
                    }
                    catch { }
                    // Disposing the tab control can throw; the exception is ignored so the rest of
                    // the cleanup still runs.
                    tac_dettab = null;
                }
                // Dropping the connection and data object lets this panel stop holding them once
                // disposed.
                this.activeconn = null;
                this.pan_dataobject = null;
                base.Dispose(disposing);
            }
        }
        /// <summary>
        /// Constructor for cDetPanel.
        /// </summary>
        /// <param name="conn">A active database connection object.</param>
        /// <param name="s_formctltype">Defines the control layout that should be build e.g. QuadaNix, FDVMap.</param>
        /// <param name="b_readonly">If True then the control panel is in readonly mode.</param>
        /// <param name="sformmode">Defines the display mode for the cDetPanel i.e. Get, New, Search or Edit.</param>
        /// <param name="scategory">Defines the category of the objects that are visible in this cDetPanel.</param>
        /// <param name="slevel">Defines the level of the objects that are visible in this cDetPanel.</param>
        /// <param name="svariant">Defines the variant of the objects that are visible in this cDetPanel</param>
        /// <param name="stablename">Defines the tablename used in the cDetPanel</param>
        /// <param name="dbval_object">Defines the cObject that holds the current object infomation.</param>
        /// <param name="b_extra">If true, the cDetPanel will show all fields.</param>
        /// <param name="snodecode">Identifies the object id of the DetPanel.</param>
        /// <param name="simage_id">The image_id for the object in the DetPanel so that the document/image can be displayed.</param>
        /// <param name="s_prop">Defines the property type for the DetPanel. If left blank it is fetched from the db.</param>
        public cDetPanel(DATABASEHANDLER conn, string s_formctltype, bool b_readonly, string sformmode, string scategory, string slevel, string svariant, string stablename, ref FDVSQL.cObject dbval_object, bool b_extra, string snodecode, string simage_id, string s_prop)
            : this(conn, s_formctltype, b_readonly, sformmode, scategory, slevel, svariant, stablename, ref dbval_object, b_extra, snodecode, simage_id, s_prop, null, null)
        {
        }

        /// <summary>
        /// Constructor for cDetPanel.
        /// </summary>
        /// <param name="conn">A active database connection object.</param>
        /// <param name="b_readonly">If True then the control panel is in readonly mode.</param>
        /// <param name="sformmode">Defines the display mode for the cDetPanel i.e. Get, New, Search or Edit.</param>
        /// <param name="scategory">Defines the category of the objects that are visible in this cDetPanel.</param>
        /// <param name="slevel">Defines the level of the objects that are visible in this cDetPanel.</param>
        /// <param name="svariant">Defines the variant of the objects that are visible in this cDetPanel</param>
        /// <param name="stablename">Defines the tablename used in the cDetPanel</param>
        /// <param name="dbval_object">Defines the cObject that holds the current object infomation.</param>
        /// <param name="b_extra">If true, the cDetPanel will show all fields.</param>
        /// <param name="snodecode">Identifies the object id of the DetPanel.</param>
        /// <param name="simage_id">The image_id for the object in the DetPanel so that the document/image can be displayed.</param>
        /// <param name="s_prop">Defines the property type for the DetPanel. If left blank it is fetched from the db.</param>
        public cDetPanel(DATABASEHANDLER conn, bool b_readonly, string sformmode, string scategory, string slevel, string svariant, string stablename, ref FDVSQL.cObject dbval_object, bool b_extra, string snodecode, string simage_id, string s_prop, BindingSource bindingMaster, string s_masterGridCat)
            : this(conn, "QuadaNix.cDetailDataViews", b_readonly, sformmode, scategory, slevel, svariant, stablename, ref dbval_object, b_extra, snodecode, simage_id, s_prop, bindingMaster, s_masterGridCat)
        {
        }

        /// <summary>
        /// "0" is the value the image handlers treat as "no object", and this
        /// constructor-independent default stays until a constructor sets it.
        /// </summary>
        private string s_panobjid = "0";
        /// <summary>
        /// Replaced by the data object's ConfigDB when a data object is passed to a constructor.
        /// </summary>
        private string s_isyeconf = "EBA";
        private string s_proptype = "U";
        private bool b_isygroup = true;

        /// <summary>
        /// Main constructor: copies its arguments into fields, works out whether the panel is a
        /// search form, then builds the content and applies the form mode. Any exception is
        /// reported, not thrown, so the caller may get a panel with no content.
        /// </summary>
        public cDetPanel(DATABASEHANDLER conn, string s_formctltype, bool b_readonly, string sformmode, string s_incategory, string slevel, string svariant, string stablename, ref FDVSQL.cObject dbval_object, bool b_extra, string snodecode, string simage_id, string s_prop, BindingSource bindingMaster, string s_masterGridCat)
        {
            try
            {
                if (dbval_object != null)
                {
                    s_isyeconf = dbval_object.ConfigDB;
                }
                string scategory = s_incategory;
                // "RCMJP" is built with the "RCM" panel category; only the adjusted value is
                // stored and passed on.
                if (s_incategory == "RCMJP")
                {
                    scategory = "RCM";
                }
                this.activeconn = conn;
                this.b_panelreadonly = b_readonly;
                this.s_formcontroltype = s_formctltype;
                this.s_pancategory = scategory;
                this.s_panvariant = svariant;
                this.s_panobjid = snodecode;
                this.s_image_id = simage_id;
                this.s_formmode = sformmode;
                this.s_panlevel = slevel;
                this.s_objproptype = s_prop;
                this.s_mastergridcategory = s_masterGridCat;
                this.mastergridbinding = bindingMaster;
                this.s_tablename = stablename;
                if (dbval_object != null)
                {
                    this.ds_object = dbval_object.DSObject;
                }
                else
                {
                    this.ds_object = null;
                }
                this.pan_dataobject = dbval_object;
                this.b_extratabs = b_extra;

                this.b_doc_var = false;

                this.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
                this.AutoScroll = true;

                // A panel showing all fields, or a variant containing "SEARCH", is a search form
                // without data binding; FillLookUpEdit then passes no mode. A null svariant throws
                // here and ends up in the catch below.
                if (b_extra || svariant.IndexOf("SEARCH") > -1)
                {
                    this.b_databind = false;
                    this.b_searchform = true;
                }
                else
                {
                    this.b_databind = true;
                }
                CreateArrayLists();
                // No tab name is passed, unlike the tab constructor.
                CreateDetPanelContent(scategory, svariant, null);
                DisableOrEnableControls(this.s_formmode);
                this.tt_doc = new ToolTip();
            }
            catch (Exception e)
            {
                FDVUserMessage.cUserMessage.ExceptionHandling(e);
            }
        }
        /// <summary>
        /// Builds the content of a single tab, s_tabname, always in "New" mode with level "1" and
        /// ids "0".
        /// </summary>
        public cDetPanel(DATABASEHANDLER conn, string s_formctltype, FDVSQL.cObject dbval_object, string scategory, string svariant, string s_tabname, string stablename)
        {
            try
            {
                if (dbval_object != null)
                {
                    s_isyeconf = dbval_object.ConfigDB;
                }
                this.activeconn = conn;
                this.s_formcontroltype = s_formctltype;
                this.s_pancategory = scategory;
                this.s_panvariant = svariant;
                this.s_panobjid = "0";
                this.s_image_id = "0";
                this.s_formmode = "New";
                this.s_panlevel = "1";
                this.s_objproptype = "";
                this.s_tablename = stablename;
                if (dbval_object != null)
                {
                    this.ds_object = dbval_object.DSObject;
                }
                else
                {
                    this.ds_object = null;
                }
                this.pan_dataobject = dbval_object;
                this.b_extratabs = false;

                this.b_doc_var = false;

                this.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
                this.AutoScroll = true;
                this.b_databind = true;

                CreateArrayLists();
                this.CreateDetPanelContent(scategory, svariant, s_tabname);
                // Switches to "Get" only when the object's table holds exactly one Unchanged row,
                // that is, a loaded object not yet edited. Otherwise no enable/disable step runs
                // at all.
                if (dbval_object != null && dbval_object.ObjectTableName != null && dbval_object.ObjectTableName.Length > 0 && dbval_object.DSObject != null && dbval_object.DSObject.Tables.Contains(dbval_object.ObjectTableName))
                {
                    if (dbval_object.DSObject.Tables[dbval_object.ObjectTableName].Rows.Count == 1 && dbval_object.DSObject.Tables[dbval_object.ObjectTableName].Rows[0].RowState == DataRowState.Unchanged)
                    {
                        this.DisableOrEnableControls("Get");
                    }
                }
                this.tt_doc = new ToolTip();
            }
            catch (Exception e)
            {
                FDVUserMessage.cUserMessage.ExceptionHandling(e);
            }
        }
        /// <summary>
        /// Minimal constructor: sets only the connection and the lists. No content is built and no
        /// mode is applied.
        /// </summary>
        public cDetPanel(DATABASEHANDLER conn)
        {
            this.activeconn = conn;
            CreateArrayLists();
        }
    }

    public partial class cDetPanel : cJTPanelControl
    {
        // lists to save all forms for later dispose.
        private static ArrayList al_forms = new ArrayList();
        // Hashtables that contains detailpanel and its key
        public static System.Collections.Hashtable ht_detforms = new System.Collections.Hashtable();
        /// <summary>
        /// Static like ht_detforms, so it is shared by every cDetPanel in the process.
        /// </summary>
        public static System.Collections.Hashtable ht_detpaneltypes = new System.Collections.Hashtable();

        /// <summary>
        /// A value type, so assigning or passing it copies all fields.
        /// </summary>
        public struct TabPageInfo
        {
            public string feltnavn;
            public string felttype;
            public string variant;
            public string kategori;
            public string brukerid;
            public bool b_readonly;
            public bool b_fetched;
        };
    }
}
