/*
 * A Windows Forms form that edits one defect record held in the t119feil table of its cDefect data
 * object. The constructor loads or creates the record through the base form, then calls
 * SetDetPanel, which finds named controls on the detail panel and wires their events. Check-box
 * handlers pass each change to cDefect and set b_corr_chg, which Save reads to reload the panel.
 * Events from the job list subpanels update the job subform, reset the defect status and save.
 * Static helpers offer a job specification picker for a defect and build notification e-mails from
 * the emailnotifications table.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using JTDBConn;
using JTLib;
using WELDEBEX;
using JTUserMessage;
using DevExpress.XtraBars;
using System.Collections;
using DevExpress.XtraGrid.Views.Base;
using System.IO;
using DevExpress.XtraReports.UI;
using System.Diagnostics;
using System.Net.Mail;


namespace SeldaNex
{
	public class cDefectForm : cForm
	{
        /// <summary>
        /// Position in pan_detpanel.SubForms of the job subform named J_DEF or J_NC, set by
        /// SetDetPanel; -1 means none was found, and both SetDetPanel and the data-updated handler
        /// then skip every subform refresh.
        /// </summary>
        private int i_jobsubform_index = -1;
		/// <summary>
		/// Bound to the panel check edit whose upper-cased name is RETTET; it stays null if the
		/// panel has no such control.
		/// </summary>
		private cJTCheckEdit cb_def_corrected;
        private cJTCheckEdit cb_def_closed;
        /// <summary>
        /// These three code edits are located by name in SetDetPanel and stay null when the panel
        /// lacks the named control.
        /// </summary>
        private cJTCodeTextEdit txb_equip;
        private cJTCodeTextEdit txb_status;
        private cJTCodeTextEdit txb_reldef;
        /// <summary>
        /// Set by cb_def_corrected_CheckedChanged; Save reads it to reload the panel after a
        /// successful save and always clears it afterwards.
        /// </summary>
        private bool b_corr_chg = false;
        /// <summary>
        /// Static, so one value backs cFunction for every instance of the form.
        /// </summary>
        private static string s_function;

        /// <summary>
        /// Runs the base panel setup first and wires handlers only when that succeeds; the base
        /// result is returned unchanged, and the constructor disposes the form when it is false.
        /// </summary>
        protected override bool SetDetPanel()
        {
            bool retval = base.SetDetPanel();

            if (retval)
            {
                this.pan_detpanel.jtdetpaneldataupdated += 
                    new System.EventHandler(this.pan_detpanel_jtdetpaneldataupdated);
                this.Controls.Add(this.pan_detpanel);

                int i = 0;
                while (i < this.pan_detpanel.TextControlsVal.Count)
                {
                    i++;
                }

                // Controls are matched by upper-cased name, so panel names in any letter case are
                // found; a matching name subscribes its handler once per call.
                i = 0;
                while (i < this.pan_detpanel.CheckEdits.Count)
                {
                    if (((Control)this.pan_detpanel.CheckEdits[i]).Name.ToUpper() == "RETTET")
                    {
                        this.cb_def_corrected = (cJTCheckEdit)this.pan_detpanel.CheckEdits[i];
                        this.cb_def_corrected.CheckedChanged += 
                            new EventHandler(this.cb_def_corrected_CheckedChanged);
                    }
                    if (((Control)this.pan_detpanel.CheckEdits[i]).Name.ToUpper() == "LUKKET")
                    {
                        this.cb_def_closed = (cJTCheckEdit)this.pan_detpanel.CheckEdits[i];
                        this.cb_def_closed.CheckedChanged += 
                            new EventHandler(this.cb_def_closed_CheckedChanged);
                    }
                    i++;
                }

                // Each button edit is tested against the four names in turn; controls with other
                // names are left untouched.
                i = 0;
                while (i < this.pan_detpanel.ButtonEdits.Count)
                {
                    if (((Control)this.pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "OBJID")
                    {
                        this.txb_equip = (cJTCodeTextEdit)this.pan_detpanel.ButtonEdits[i];
                    }
                    else if (((Control)this.pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "STATUS")
                    {
                        this.txb_status = (cJTCodeTextEdit)this.pan_detpanel.ButtonEdits[i];
                    }
                    else if (((Control)this.pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "REL_AVVIK_FEIL")
                    {
                        this.txb_reldef = (cJTCodeTextEdit)this.pan_detpanel.ButtonEdits[i];
                        // The extra ZoomIn button raises jtbuttoneditclick, which opens the record
                        // whose code is in this field.
                        this.txb_reldef.AddButton("ZoomIn", "Get_F");
                        this.txb_reldef.jtbuttoneditclick += new System.EventHandler(this.txb_reldef_jtbuttoneditclick);
                    }
                    else if (((Control)this.pan_detpanel.ButtonEdits[i]).Name.ToUpper() == "REL_UTS_AVVIK")
                    {
                        // The REL_UTS_AVVIK edit is locked and loses its buttons only when exactly
                        // one t119feil row is loaded and its rel_avvik_feil is neither empty nor
                        // "0"; for example "0" keeps it editable, "57" locks it.
                        if (this.dbval_object != null && this.dbval_object.DSObject != null
                            && this.dbval_object.DSObject.Tables["t119feil"] != null
                            && this.dbval_object.DSObject.Tables["t119feil"].Rows.Count == 1)
                        {
                            string s_relfeil = this.dbval_object.DSObject.Tables["t119feil"].Rows[0]["rel_avvik_feil"].ToString();
                            if (s_relfeil.Length > 0 && s_relfeil != "0")
                            {
                                ((cJTCodeTextEdit)this.pan_detpanel.ButtonEdits[i]).Properties.ReadOnly = true;
                                ((cJTCodeTextEdit)this.pan_detpanel.ButtonEdits[i]).Properties.Buttons.Clear();
                            }
                        }
                    }
                    i++;
                }

                i = 0;
                while (i < this.pan_detpanel.SpecialComboBoxes.Count)
                {
                    ((cJTPopupContainerEdit)this.pan_detpanel.SpecialComboBoxes[i]).jtpopupeditpopup += 
                        new System.EventHandler(cDefectForm_jtpopupeditpopup);
                    i++;
                }

                // If several subforms are named J_DEF or J_NC, the last one found wins the index.
                if (this.pan_detpanel.SubForms.Count > 0)
                {
                    i = 0;
                    while (i < this.pan_detpanel.SubForms.Count)
                    {
                        if (((cForm)this.pan_detpanel.SubForms[i]).Name == "J_DEF"
                            || ((cForm)this.pan_detpanel.SubForms[i]).Name == "J_NC")
                        {
                            this.i_jobsubform_index = i;
                        }
                        i++;
                    }
                    // set Cattype on node to J_DEF or J_NC depending on DefType
                    if (this.i_jobsubform_index > -1)
                    {
                        // The node keeps only the final character of its category type behind a
                        // new prefix: "J_DEF3" becomes "DEF3", or "NC3" when the record's DefType
                        // is "A"; a type of one character or less is left as it is.
                        cNodeType node = this.pan_detpanel.GetActiveGridNode(this.i_jobsubform_index);
                        if (node != null)
                        {
                            if (node.ObjectCatType.Length > 1)
                            {
                                // change J_DEFxx to DEFxx or J_NCxx to NCxx
                                string s_nodecattype = "DEF";
                                if (((cDefect)this.dbval_object).DefType == "A")
                                {
                                    s_nodecattype = "NC";
                                }
                                node.ObjectCatType = s_nodecattype + node.ObjectCatType.Substring(node.ObjectCatType.Length - 1);
                            }
                        }
                        // Called even when no active node exists, so the subform is refreshed with
                        // null in that case.
                        this.pan_detpanel.UpdateOneSubForm(this.i_jobsubform_index, node);

                    }
                }

                // Equipment fields are initialised in all cases but filled from s_db_event only
                // when the data object holds a found record.
                InitEquipmentFields();
                if (this.dbval_object.ObjectFound)
                {
                    this.SetEquipmentFields(this.s_db_event);
                }
            }
            return retval;
        }

        /// <summary>
        /// Builds a node of category F and type DEFECT from the code in txb_reldef and raises a Get
        /// event on the form's connection, so the related record opens through the shared event
        /// handling.
        /// </summary>
        private void txb_reldef_jtbuttoneditclick(object sender, System.EventArgs e)
        {
            cNodeType jtnode = new cNodeType();
            jtnode.NodeCode = this.txb_reldef.EditValue.ToString();
            jtnode.ObjectCategory = "F";
            jtnode.NodeType = "DEFECT";
            cJTEvent jte = new cJTEvent(this.formactiveconn);
            ArrayList nodes = new ArrayList();
            nodes.Add(jtnode);
            jte.PerformEvent("Get", nodes);
        }

        /// <summary>
        /// Each time a special combo box pops up it receives the current object's data set, so it
        /// reflects data reloaded since the panel was built.
        /// </summary>
        void cDefectForm_jtpopupeditpopup(object sender, EventArgs e)
        {
            ((cJTPopupContainerEdit)sender).SetDataSet(this.dbval_object.DSObject);
        }

        /// <summary>
        /// Saving needs the feilrapp update privilege; without it the user sees the NOTPRIV message
        /// and nothing is saved.
        /// </summary>
        public override bool Save()
        {
            if (cStartData.CheckUpdatePriv("feilrapp"))
            {
                // The transaction is opened on the form's connection before the base save runs.
                formactiveconn.BeginTransaction();
                bool b_return = base.Save();
                if (b_return && (this.b_corr_chg))
                {
                    // Messages are suppressed only around the panel reload that follows a change
                    // from cb_def_corrected, and switched back on right after.
                    cUserMessage.SuppressMessages = true;
                    this.pan_detpanel.UpdatePanelData(this.FormObjectID, this.FormCategory, this.FormObjectPropType); 
                    cUserMessage.SuppressMessages = false;
                }
                // The flag is cleared whether or not the save succeeded, so a failed save does not
                // trigger a reload on the next one.
                this.b_corr_chg = false;
                if (this.dbval_object.ObjectFound)
                {
                    this.SetEquipmentFields(this.s_db_event, "SAVEFROMDEFECTFORM");
                }
                // The automatic e-mail check runs after every privileged save attempt, including
                // one where the base save returned false.
                cObjectForm.CheckAutoSendEMail(this.dbval_object);
                return b_return;
            }
            else
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                return false;
            }
        }

        private void cb_def_closed_CheckedChanged(object sender, EventArgs e)
        {
            // Nothing happens when no t119feil row is loaded.
            if (this.dbval_object.DSObject.Tables["t119feil"].Rows.Count > 0)
            {
                string s_return = "OK";
                try
                {
                    // Ends the pending binding edit so the new check state is written to the data
                    // row before DefectClosedChanged reads it.
                    this.BindingContext[this.dbval_object.DSObject, "t119feil"].EndCurrentEdit();
                    s_return = ((cDefect)this.dbval_object).DefectClosedChanged();
                    if (s_return != "OK")
                    {
                        // A result other than "OK" unchecks the box again before the message is
                        // shown, so a refused close is reverted on screen.
                        this.cb_def_closed.Checked = false;
                        throw new cDBException(s_return);
                    }
                }
                catch (cDBException dbe)
                {
                    cUserMessage.ShowMessage(dbe.JTMessage, cStartData.JTFormTitle);
                }
                catch (Exception ex)
                {
                    cUserMessage.ExceptionHandling(ex);
                }
            }
        }

        private void cb_def_corrected_CheckedChanged(object sender, EventArgs e)
        {
            // Same flow as the closed handler, but a refused change is not reverted; the message
            // is shown and b_corr_chg is still set.
            if (this.dbval_object.DSObject.Tables["t119feil"].Rows.Count > 0)
            {
                string s_return = "OK";
                try
                {
                    // Writes the check state into the data row before cDefect evaluates it.
                    this.BindingContext[this.dbval_object.DSObject, "t119feil"].EndCurrentEdit();
                    s_return = ((cDefect)this.dbval_object).DefectCorrectedChanged();
                    if (s_return != "OK")
                    {
                        throw new cDBException(s_return);
                    }
                }
                catch (cDBException dbe)
                {
                    cUserMessage.ShowMessage(dbe.JTMessage, cStartData.JTFormTitle);
                }
                catch (Exception ex)
                {
                    cUserMessage.ExceptionHandling(ex);
                }
                this.b_corr_chg = true;
            }
        }

        /// <summary>
        /// Handles changes reported by panel controls: the DEF_JOBB and NC_JOBB job lists drive the
        /// job subform, status and save, while the J_DEF and J_NC subforms only refresh the current
        /// row of the first list grid.
        /// </summary>
        private void pan_detpanel_jtdetpaneldataupdated(object sender, System.EventArgs e)
        {
            // The sender name picks the category prefix used to rewrite the node type, DEF for
            // DEF_JOBB and NC for NC_JOBB.
            if (((Control)sender).Name == "DEF_JOBB" || ((Control)sender).Name == "NC_JOBB")
            {
                string s_cat = "DEF";
                if (((Control)sender).Name == "NC_JOBB")
                {
                    s_cat = "NC";
                }
                cJTEventArgs evh = (cJTEventArgs)e;
                // Only these four event types refresh the subform; other event types from the job
                // lists skip straight to the later rebinding steps.
                if ((evh.EventType == "ListSelectionChanged") || (evh.EventType == "ListNodeDeleted")
                    || (evh.EventType == "NodeUpdated") || (evh.EventType == "ListNodeUpdated"))
                {
                    if (this.i_jobsubform_index > -1)
                    {
                        if (evh.EventNode != null)
                        {
                            // Keeps only the last character of the category type, so "J_NC2" from
                            // the NC_JOBB list becomes "NC2".
                            if (evh.EventNode.ObjectCatType != null && evh.EventNode.ObjectCatType.Length > 1)
                            {
                                // change J_DEFxx to DEFxx or J_NCxx to NCxx
                                evh.EventNode.ObjectCatType = s_cat + evh.EventNode.ObjectCatType.Substring(evh.EventNode.ObjectCatType.Length - 1);
                            }

                            this.pan_detpanel.UpdateOneSubForm(this.i_jobsubform_index, evh.EventNode);
                            
                        }
                        else
                            this.pan_detpanel.UpdateOneSubForm(this.i_jobsubform_index, null);
                    }
                    // Selecting a row changes no data, so only adds, updates and deletes recompute
                    // the status and save the record at once.
                    if (evh.EventType != "ListSelectionChanged")
                    {
                        // Set status on defect when jobb is changed/added/deleted
                        ((cDefect)this.dbval_object).SetStatus();
                        // save
                        this.Save();
                    }
                }
                // rebind the corrected field, as it does not update when jobs are deleted
                if (evh.EventType == "ListNodeDeleted")
                {
                    ((cJTCheckEdit)this.cb_def_corrected).DataBindings[0].ReadValue();
                }

                // After a delete the record is reloaded from the database and then marked as
                // unsaved, so the user is still prompted about the pending state.
                if (evh.EventType == "ListNodeDeleted")
                {
                    // Save detcount and act date on t930... and get new status code
                    this.GetData(this.FormObjectID);
                    this.b_unsaveddata = true;
                }
                // The status field is reread only when it has exactly one binding, which shows the
                // status computed by SetStatus or the reload.
                if (this.txb_status.DataBindings.Count == 1)
                {
                    this.txb_status.DataBindings[0].ReadValue();
                }
            }
            else if (((Control)sender).Name == "J_DEF" || ((Control)sender).Name == "J_NC")
            {
                // Only the first list grid on the panel is refreshed.
                if (this.pan_detpanel.ListGridControls.Count > 0)
                {
                    ((cJTDetailListGrid)this.pan_detpanel.ListGridControls[0]).UpdateCurrentRow();
                }
            }
        }


        /// <summary>
        /// Layout is suspended while the base load and the equipment fields run, so the form
        /// redraws once at the end.
        /// </summary>
        public override bool GetData(string s_nodecode)
        {
            this.SuspendLayout();
            bool b_return = base.GetData(s_nodecode);
            if (this.dbval_object.ObjectFound)
            {
                this.SetEquipmentFields(this.s_db_event);
            }
            this.ResumeLayout();
            return b_return;
        }

		/// <summary>
		/// The first three characters of s_objevent choose the mode: "New..." creates a record and
		/// "Get..." loads FormObjectID; any other event only builds the panel, and a string shorter
		/// than three characters throws and ends in the general handler.
		/// </summary>
		public cDefectForm(cDBConn conn, cNodeType jtnode, string s_category, string s_objevent)
			: base(conn, jtnode, s_category, s_objevent)
		{
			try
			{
				// The privilege check applies only to the exact event New_Defect; other New events
				// create data without it.
				if (s_objevent.Substring(0, 3) == "New")
				{
                    if (s_objevent == "New_Defect" && !cStartData.CheckUpdatePriv("feilrapp"))
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                        throw new Exception("NoPrivilegies");
                    }
                    this.NewData(this.FormCategory, this.FormObjectID);
				}
				else if (s_objevent.Substring(0, 3) == "Get")
				{
					// A null or empty object id is handled the same as a record that could not be
					// loaded.
					if (this.FormObjectID != null && this.FormObjectID.Length > 0)
					{
						if (!this.GetData(this.FormObjectID))
						{
							throw new Exception("DataNotFound");
						}
					}
					else
					{
						throw new Exception("DataNotFound");
					}
				}
                // The panel is built after the data is loaded or created, since SetDetPanel reads
                // t119feil and ObjectFound.
                if (!this.SetDetPanel())
                {
                    this.Dispose();
                }
			}
			catch (cDBException dbe)
			{
                // A database error only shows its message; the form is not disposed in this case.
                cUserMessage.ShowMessage(dbe.JTMessage);
			}
			catch (Exception ex)
			{
				// Exceptions are told apart by message text: DataNotFound disposes silently,
				// NoPrivilegies also sets CancelFormShow, and anything else is reported before
				// disposing.
				if (ex.Message == "DataNotFound")
				{
					this.Dispose();
                }
                else if (ex.Message == "NoPrivilegies")
                {
                    this.Dispose();
                    this.CancelFormShow = true;
                }
				else
				{
                    cUserMessage.ExceptionHandling(ex);
					this.Dispose();
				}
			}
		}

        /// <summary>
        /// Finds the job specifications with styringstype '8' whose objid matches the defect's
        /// objid, asks whether one should be used, and returns the chosen one; it returns null when
        /// none exist, the user declines or cancels, or an error occurs.
        /// </summary>
        public static cNodeType ChooseJobSpec(cDBConn conn, string s_obj)
        {
            string s_return = "OK";
            cNodeType node = null;
            try
            {
                DataSet ds = new DataSet();
                long l_obj;
                // A value that does not parse leaves l_obj at 0, so the query then looks for
                // defect objectid 0.
                long.TryParse(s_obj, out l_obj);
                string s_sql = "select js.objectid, js.ovskrift from t29jobb_spesifikasjon js, t119feil f "
                    + "where js.objid = f.objid and js.styringstype = '8' "
                    + "and f.objectid = " + l_obj.ToString();
                // The query first runs only to test whether any row exists; the list dialog runs
                // the same SQL again to display the choices.
                s_return = conn.GetDataSet(ref ds, "t29jobb_spesifikasjon", s_sql);
                if (s_return != "OK")
                {
                    throw new cDBException(s_return);
                }
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    string s_yesno = cUserMessage.AskMessageYesNo(
                        cJTApplicationText.GetUserMessage("ASKJSFORDEFECT"), cStartData.JTAppMainName);
                    if (s_yesno == "Yes")
                    {
                        cLOV lov = new cLOV(conn, s_sql, "LOV1");
                        if (lov.ShowDialog() == DialogResult.OK)
                        {
                            ArrayList nodes = lov.ChosenNodes;
                            if (nodes.Count > 0)
                            {
                                // Only the first chosen node is used; it is marked as category JS
                                // and stamped with the current time.
                                node = (cNodeType)nodes[0];
                                node.ObjectCategory = "JS";
                                node.NodeDate = DateTime.Now;
                            }
                        }
                        else
                        {
                            node = null;
                        }
                        lov.Dispose();
                        lov = null;
                    }
                }
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
            return node;
        }

        /// <summary>
        /// Defaults the send type to MANUAL, which picks the notification rows not flagged for
        /// automatic sending.
        /// </summary>
        internal static void BrukesIkkeSendAsEMail(cDBConn activeconn, cNodeType node)
        {
            cDefectForm.BrukesIkkeSendAsEMail(activeconn, node, "MANUAL");
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, and turns null
        /// into an empty string; "O'Hara" becomes "O''Hara".
        /// </summary>
        private static string QuoteSqlValue(string s_value)
        {
            return (s_value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Builds and sends one notification for the node from the first matching
        /// emailnotifications row, with recipients looked up in t146person; all errors end as a
        /// user message and nothing is thrown to the caller.
        /// </summary>
        internal static void BrukesIkkeSendAsEMail(cDBConn activeconn, cNodeType node, string s_sendtype)
        {
            string s_return = "OK";

            try
            {
                string s_to = "";
                string s_cc = "";
                string s_errorto = "";
                string s_errorcc = "";
				string categoryType = node.ObjectCatType2;
                // Category F maps to DE; every other category, A included, maps to NC.
                string s_cat = "NC";
                if (node.ObjectCategory == "F")
                {
                    s_cat = "DE";
                }
                else if (node.ObjectCategory == "A")
                {
                    s_cat = "NC";
                }

                string s_where = "";
                // MANUAL selects rows whose auto is null or not 'J'; every other send type selects
                // rows with auto = 'J'. The subject and body columns carry the language suffix, so
                // suffix X reads subject_X and body_X.
                if (s_sendtype == "MANUAL")
                {
                    s_where = "select to_person, to_department, cc_person, cc_department, attachment, subject_" 
                        + cStartData.LangSuffix + ", body_" + cStartData.LangSuffix 
                        + " from emailnotifications where (auto is null or auto <> 'J') and category = '" 
                        + s_cat + "' and status = '" + QuoteSqlValue(categoryType) + "'";
                }
                else
                {
                    // AUTO
                    s_where = "select to_person, to_department, cc_person, cc_department, attachment, subject_" 
                        + cStartData.LangSuffix + ", body_" + cStartData.LangSuffix 
                        + " from emailnotifications where auto = 'J' and category = '" 
                        + s_cat + "' and status = '" + QuoteSqlValue(categoryType) + "'";
                }
                DataTable dt = new DataTable();
                s_return = activeconn.GetDataTable(ref dt, s_where);
                if (s_return != "OK")
                {
                    throw new cDBException(s_return);
                }
                // When no notification row matches, the method ends without any message.
                if (dt.Rows.Count > 0)
                {
                    // get data
                    cDefect dg37email = new cDefect(activeconn, node.NodeCode);
                    string s_avviknr = dg37email.DSObject.Tables["t119feil"].Rows[0]["avviknr"].ToString();
                    DateTime dt_atildato = new DateTime();
                    // A date that fails to convert leaves dt_atildato at the DateTime default.
                    try
                    {
                        dt_atildato = Convert.ToDateTime(dg37email.DSObject.Tables["t119feil"].Rows[0]["dato"].ToString());
                    }
                    catch
                    { }
                    string s_ans = dg37email.DSObject.Tables["t119feil"].Rows[0]["ansvarlig"].ToString();
                    string s_opr = dg37email.DSObject.Tables["t119feil"].Rows[0]["opprettet_av"].ToString();
                    string s_objid = dg37email.DSObject.Tables["t119feil"].Rows[0]["objid"].ToString();

                    // get more data
                    string s_objname = cCommonSQL.EquipmentName(activeconn, s_objid, false);

                    string s_todep = dt.Rows[0]["to_person"].ToString();
                    string s_toavd = dt.Rows[0]["to_department"].ToString();
                    string s_ccdep = dt.Rows[0]["cc_person"].ToString();
                    string s_ccavd = dt.Rows[0]["cc_department"].ToString();
                    string s_subject = dt.Rows[0]["subject_" + cStartData.LangSuffix].ToString();
                    string s_body = dt.Rows[0]["body_" + cStartData.LangSuffix].ToString();
                    // Defaults to "N" if the attachment column cannot be read, which means no PDF
                    // is attached.
                    string s_attachment = "N";
                    try
                    {
                        s_attachment = dt.Rows[0]["attachment"].ToString();
                    }
                    catch {}

                    // set up address-arrays
                    ArrayList to_ar = new ArrayList();
                    ArrayList cc_ar = new ArrayList();
                    bool b_validated = false;
                    // At least one TO person or TO department must be configured, or the user sees
                    // the CANNOTFINDVALIDADDRESSFORRECIP text.
                    if (s_toavd.Length == 0 && s_todep.Length == 0)
                    {
                        throw new Exception("CANNOTFINDVALIDADDRESSFORRECIP"); // says that no mailaddresses was found
                    }

                    // Only two person keys are recognised: ANSVARLIG looks up the responsible
                    // person by person_t, OPPRETTET_AV looks up the creator by brukerid; any other
                    // value adds nobody.
                    if (s_todep.Length > 0)
                    {
                        if (s_todep == "ANSVARLIG")
                        {
                            s_where = "select person_t, epost from t146person where person_t = '" + QuoteSqlValue(s_ans) + "'";
                            cJTMailMessage.AddRecipient(activeconn, ref s_to, ref s_errorto, to_ar, cc_ar, 
                                ref b_validated, s_where, "TO");
                        }
                        else if (s_todep == "OPPRETTET_AV")
                        {
                            s_where = "select person_t, epost from t146person where brukerid = '" + QuoteSqlValue(s_opr) + "'";
                            cJTMailMessage.AddRecipient(activeconn, ref s_to, ref s_errorto, to_ar, cc_ar, 
                                ref b_validated, s_where, "TO");
                        }
                    }
                    // A department adds every person whose avd matches.
                    if (s_toavd.Length > 0)
                    {
                        s_where = "select person_t, epost from t146person where avd = '" + QuoteSqlValue(s_toavd) + "'";
                        cJTMailMessage.AddRecipient(activeconn, ref s_to, ref s_errorto, to_ar, cc_ar, 
                            ref b_validated, s_where, "TO");
                    }
                    // b_validated is passed by reference to each AddRecipient call, and its value
                    // after the TO lookups decides whether CC recipients are added.
                    if (b_validated)
                    {
                        // only generate cc-recipients if they has at least one validated recipient
                        // this to ensure that no cc-only mails are sent
                        if ((s_ccdep.Length > 0))
                        {
                            if (s_ccdep == "ANSVARLIG")
                            {
                                s_where = "select person_t, epost from t146person where person_t = '" + QuoteSqlValue(s_ans) + "'";
                                cJTMailMessage.AddRecipient(activeconn, ref s_cc, ref s_errorcc, to_ar, cc_ar, 
                                    ref b_validated, s_where, "CC");
                            }
                            else if (s_ccdep == "OPPRETTET_AV")
                            {
                                s_where = "select person_t, epost from t146person where brukerid = '" + QuoteSqlValue(s_opr) + "'";
                                cJTMailMessage.AddRecipient(activeconn, ref s_cc, ref s_errorcc, to_ar, cc_ar, 
                                    ref b_validated, s_where, "CC");
                            }
                        }
                        if (s_ccavd.Length > 0)
                        {
                            s_where = "select person_t, epost from t146person where avd = '" + QuoteSqlValue(s_ccavd) + "'";
                            cJTMailMessage.AddRecipient(activeconn, ref s_cc, ref s_errorcc, to_ar, cc_ar, 
                                ref b_validated, s_where, "CC");
                        }
                    }
                    else
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("EMAIL_NORECIPIENTFOUND")); // says that no recipients was found
                    }

                    // generate a mail-error-warning if any errors has occured
                    string s_maileoc = "";
                    // The error heading is added only when some address lookup filled an error
                    // string; those strings follow it in the sent message.
                    if (s_errorcc.Length > 0 || s_errorto.Length > 0)
                    {
                        s_maileoc = "\n\n" + cJTApplicationText.GetUserMessage("EMAIL_ERRORONSEND") + ": ";
                    }

                    // create pdf-file if attachment is set 
                    MemoryStream pfile = null;
                    // With attachment "J" the detail report for this node is rendered to an
                    // in-memory PDF; otherwise pfile stays null.
                    if (s_attachment == "J")
                    {
                        ArrayList current_nodes = new ArrayList();
                        current_nodes.Add(node);
                        cJTDetailReportForm frm = new cJTDetailReportForm(activeconn, current_nodes,
                            "MemoryStream", false);
                        pfile = frm.MSPdfFile;
                    }

                    cJTMailMessage jtmail = new cJTMailMessage(to_ar, cc_ar);
                    jtmail.CreateDefectNonConfEmail(pfile, s_subject, s_body, node.NodeCode, 
                        node.NodeName, s_objname, s_avviknr, dt_atildato);

                    // AUTOSEND sends over SMTP and reports the recipients and any errors; MAILTO
                    // opens the mailto text with the system handler; any other method builds the
                    // mail but sends nothing.
                    if (cJTMailMessage.MailSendingMethod == "AUTOSEND")
                    {
                        // send mail without showing outlook
                        cJTSmtpClient jtsmtp = new cJTSmtpClient();
                        jtsmtp.SendEMail(jtmail.JTMail);
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("EMAILSENT") + " " + s_to 
                            + s_cc + s_maileoc + s_errorto + s_errorcc);
                    }
                    else if (cJTMailMessage.MailSendingMethod == "MAILTO")
                    {
                        Process.Start(jtmail.MailtoText);
                    }
                }
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }


        /// <summary>
        /// Static, so setting it on any form changes the value seen by every cDefectForm.
        /// </summary>
        public static string cFunction
        {
            get
            {
                return cDefectForm.s_function;
            }
            set
            {
                cDefectForm.s_function = value;
            }
        }
	}
}
