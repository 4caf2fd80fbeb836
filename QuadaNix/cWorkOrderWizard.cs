/*
 * Runs a page wizard that creates one work order, either from a blank header row or from a chosen
 * template and equipment node. The pages share state through fields: dtJob starts as a local
 * one-row table that the header page and the equipment lookup fill, and is later pointed at the
 * job's own table. BeforeSwitchPages creates the job with one of two cJob constructors, on leaving
 * the template page or the text page, and newJob being non-null stops a second creation. Finish
 * saves and commits that job, then may open a details dialog from the data set returned at
 * creation. InitializeComponent reads per-field configuration through GetControllerConfigData to
 * build the responsible and department lookups.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;
using System.Collections.Generic;
using FDVSQL;
using System.Drawing;
using FDVUserMessage;
using GalbeLor;
using WelriLix;
using System.IO;
using DevExpress.Utils;
using SeldaNex;

namespace QuadaNix
{
	/// <summary>
	/// Wizard for one new work order. Pages run Options, ChooseTemplet, WOHeader, WOText, Complete
	/// (indexes 0 to 4), and BeforeSwitchPages skips pages by changing that index.
	/// </summary>
	public class cWorkOrderWizard : cJTRibbonFormWindow
	{
		/// <summary>
		/// Shared by every query, lookup control, job creation, blob write and the commit in
		/// Finish.
		/// </summary>
		private DatabaseHandler conn;
		/// <summary>
		/// Set only by button1_Click, and read only on leaving the template page after tb_templet,
		/// which the same lookup fills, is checked for text.
		/// </summary>
		private cNodeType nodeTemplet;
		/// <summary>
		/// Set from a category "U" node given to the constructor or from button2_Click. The
		/// template path passes it to cJob, and the basic path copies its NodeCode into objid.
		/// </summary>
		private cNodeType nodeEquipment;
		/// <summary>
		/// Filled by whichever cJob constructor runs. Finish reads Tables[0].Rows[0] from it to
		/// open the details dialog.
		/// </summary>
		private DataSet dsSavedJob;
		/// <summary>
		/// Holds the seven columns added in the constructor until a job exists, then refers to the
		/// job's t24jobb_historikk table, or is null if the job has no data set.
		/// </summary>
		private DataTable dtJob;
		/// <summary>
		/// Stays null until the template page or the text page creates the job. Finish saves only
		/// when it is set.
		/// </summary>
		private cJob newJob;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// The page container. Its Finish, Cancel, BeforeSwitchPages and AfterSwitchPages events
        /// carry all the wizard logic.
        /// </summary>
        private LanmeVia.Controls.Wizard workOrderWizard;
        private LanmeVia.Controls.WizardPage pageOptions;
        private GroupBox groupBox1;
        private RadioButton cb_basicOrder;
        private RadioButton cb_templetOrder;
        private LanmeVia.Controls.WizardPage pageChooseTemplet;
        private cJTTextEdit tb_equipment;
        private cJTLabel label2;
        private cJTTextEdit tb_templet;
        private cJTLookUpEdit cb_ansvarlig;
        private cJTLookUpEdit cb_utf_avd;
        private cJTLookUpEdit cb_prosjekt;
        private cJTLabel label1;
        private cJTButton btn_LOVequipment;
        private cJTButton btn_LOVtemplet;
        private LanmeVia.Controls.WizardPage pageComplete;
        private DevExpress.XtraEditors.CheckEdit cb_details;
        private LanmeVia.Controls.WizardPage pageWOHeader;
        private LanmeVia.Controls.WizardPage pageWOText;
        private cJTLabel label5;
        private cJTLabel label4;
        private cJTButton button3;
        private cJTTextEdit tb_Eq;
        private cJTLabel label3;
        private cJTDateEdit dtp_plannedDate;
        private cJTTextEdit tb_WOname;
        private RichTextBox rtb_WOtext;
        private cJTLabel label6;
        private cJTLabel label7;
        private cJTLabel label8;
        private cJTLabel label9;
        private cJTDateEdit dateTimePicker1;
        /// <summary>
        /// Its item values are "basic" and "templet". SelectedIndex is set to 0, so a basic order
        /// is the default.
        /// </summary>
        private DevExpress.XtraEditors.RadioGroup rg_woType;

        #region "FormEvents"

        /// <summary>
		/// Constructor for wizard, not using a DialogEventArgs object
		/// </summary>
		public cWorkOrderWizard(DatabaseHandler activeconn, cNodeType jtnode)
		{
            InitializeRibbonForm("LOVSTD");

			// Must be set before InitializeComponent, which builds the lookup controls with
			// this.conn and queries configuration through it.
			this.conn = activeconn;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// These column names are the keys that the header page and the equipment lookup write
			// to.
			this.dtJob = new DataTable();
			this.dtJob.Columns.Add("objid");
			this.dtJob.Columns.Add("navn");
			this.dtJob.Columns.Add("plan_dato");
			this.dtJob.Columns.Add("ansvarlig");
			this.dtJob.Columns.Add("utf_avd");
			this.dtJob.Columns.Add("prosjekt_k");
            this.dtJob.Columns.Add("tekst_id");

			// Runs after InitializeComponent, so this title replaces the one set at the end of
			// that method.
			this.Text = cJTApplicationText.GetUserMessage("WizardWorkOrder");

			// An incoming node is used as preset equipment only when its category is "U".
			if(jtnode != null && jtnode.ObjectCategory == "U")
			{
				this.nodeEquipment = jtnode;
				// Both equipment fields get the name, so the preset shows on the template page and
				// already satisfies the header page's equipment check.
				this.tb_equipment.Text = cCommonSQL.EquipmentName(conn, this.nodeEquipment.NodeCode, false);
				this.tb_Eq.Text = tb_equipment.Text;
			}

            AddRibbon();
		}

		#endregion //FormEvents

		#region "WizardEvents"

		/// <summary>
		/// The job has already been created on leaving the text page, and BeforeSwitchPages never
		/// creates it again, so going back from the last page is blocked.
		/// </summary>
		private void wizard1_AfterSwitchPages(object sender, LanmeVia.Controls.Wizard.AfterSwitchPagesEventArgs e)
		{
			if(workOrderWizard.Pages[e.NewIndex] == pageComplete)
			{
				workOrderWizard.BackEnabled = false;
			}
		}

		private void wizard1_BeforeSwitchPages(object sender, LanmeVia.Controls.Wizard.BeforeSwitchPagesEventArgs e)
		{
			// OldIndex is the page being left, and every branch below is chosen by that page.
			LanmeVia.Controls.WizardPage currentPage = this.workOrderWizard.Pages[e.OldIndex];

			// Going forward from the options page: a basic order jumps from 0 to 2, skipping the
			// template page. A template order goes on to page 1.
			if(currentPage == pageOptions && e.NewIndex > e.OldIndex)
			{
				// Any other value, that is "templet", leaves NewIndex unchanged, so the wizard
				// moves from 0 to 1.
				if((string)this.rg_woType.EditValue == "basic") //Basic WO
				{
					// The basic path adds the single row that every later dtJob.Rows[0] access
					// relies on. The template path gets its row from the created job instead.
					this.dtJob.Rows.Add(dtJob.NewRow());
					if(this.nodeEquipment != null)
					{
						this.dtJob.Rows[0]["objid"] = nodeEquipment.NodeCode;
					}
					// The index becomes 2, so the header page opens and the template page is
					// skipped.
					e.NewIndex += 1;
				}
			}
			else if(currentPage == pageChooseTemplet && e.NewIndex > e.OldIndex)
			{
				// Both fields are read-only and filled only through lookups, so text in them means
				// a template and equipment were picked.
				if(this.tb_equipment.Text == String.Empty || this.tb_templet.Text == String.Empty)
				{
					//Message to user
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("JOBTEMPEQUIP"));
					e.Cancel = true;
				}
				else
				{
					//If new job using template, create the job
					if(this.dateTimePicker1.EditValue != null)
						nodeTemplet.NodeDate = (DateTime)this.dateTimePicker1.EditValue;
					// The job is created only once. Going back and forward again reuses it and
					// does not create a second job.
					if(this.newJob == null)
					{
						// Passes the template node with the date set above and the chosen
						// equipment. The created data set comes back through dsSavedJob.
						newJob = new cJob(conn, nodeTemplet, nodeEquipment, out dsSavedJob, true, "A");
						dtJob = null;
						// dtJob now points at the job's own table, so later edits to Rows[0] go
						// straight into the job's data.
						dtJob = this.newJob.DSObject.Tables["t24jobb_historikk"];
					}
					// The index goes from 1 to 3. The header page is skipped because the template
					// already supplies those values.
					e.NewIndex += 1;
				}
			}
			else if(currentPage == pageWOHeader)
			{
				//If next button push
				if(e.NewIndex > e.OldIndex)
				{
					//Error handling
					if( this.tb_WOname.Text.Trim() == String.Empty 
						|| tb_Eq.Text.Trim() == String.Empty)
					{
						//Message to user
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTVALIDFORM"));
						e.Cancel = true;
						// Returning here leaves the header values out of the row, and the
						// cancelled switch keeps the user on this page.
						return;
					}
					else if((	this.cb_ansvarlig.Text.Trim() == String.Empty || 
						this.cb_prosjekt.Text.Trim() == String.Empty || 
						this.cb_utf_avd.Text.Trim() == String.Empty) 
                        && cStartData.NORLALIXAgresso)
					{
						// When NORLALIXAgresso is set, the responsible, department and project
						// lookups must all hold text.
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTVALIDFORM"));
						e.Cancel = true;
						return;
					}
					else if(cb_utf_avd.Mandatory && this.cb_utf_avd.Text.Trim() == String.Empty)
					{
						// Mandatory comes from the "utf_avd" configuration row. The message
						// includes the configured prompt shown in label8.
						FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MANDATORYFIELDINVALID", this.label8.Text));
						e.Cancel = true;
					}
					else if(cb_ansvarlig.Mandatory && this.cb_ansvarlig.Text.Trim() == String.Empty)
					{
						FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MANDATORYFIELDINVALID", this.label7.Text));
						e.Cancel = true;
					}
					// The header values are copied into the row that is later passed to cJob on
					// the text page.
					dtJob.Rows[0]["navn"] = this.tb_WOname.Text;
                    dtJob.Rows[0]["plan_dato"] = this.dtp_plannedDate.EditValue;
					dtJob.Rows[0]["ansvarlig"] = cb_ansvarlig.EditValue;
					dtJob.Rows[0]["utf_avd"] = cb_utf_avd.EditValue;
					// Going back from this page takes the else branch below, which moves the index
					// from 1 to 0. For example, Back on page 2 skips the template page and returns
					// to the options page.
					dtJob.Rows[0]["prosjekt_k"] = cb_prosjekt.EditValue;
				}
				else
					e.NewIndex -= 1;
			}
			else if (currentPage == pageWOText)
			{
                // A template job already exists at this point, so only the basic path creates the
                // job here, from the header row.
                if (newJob == null)
                {
                    // The two constructor calls differ only in the text argument: a cut copy of
                    // the text when NORLALIXAgresso is set, or an empty string otherwise.
                    if (FDVLib.cStartData.NORLALIXAgresso)
                    {
                        string text = "";

                        // When NORLALIXAgresso is set, only the first 600 characters are passed.
                        // For example, 750 characters become 600, and 400 stay 400.
                        if (this.rtb_WOtext.Text.Length >= 600)
                        {
                            text = this.rtb_WOtext.Text.Substring(0, 600);
                        }
                        else
                        {
                            // Substring(0) returns the whole text, so shorter texts pass
                            // unchanged.
                            text = this.rtb_WOtext.Text.Substring(0);
                        }
                        // Creates the job from the header row, which holds objid and the header
                        // values.
                        newJob = new cJob(conn, dtJob.Rows[0], out dsSavedJob, "A", text);
                    }
                    else
                    {
                        newJob = new cJob(conn, dtJob.Rows[0], out dsSavedJob, "A", "");
                    }
                    // The row table is replaced by the job's table, or left null when the job has
                    // no data set.
                    dtJob = null;
                    if (newJob.DSObject != null)
                    {
                        dtJob = newJob.DSObject.Tables["t24jobb_historikk"];
                    }
                }

                // The text is stored as RTF, and only when it is non-blank.
                if (this.rtb_WOtext.Text.Trim().Length > 0)
                {
                    // Lagre jobbtekst
                    MemoryStream ms = new MemoryStream();
                    // Writes the whole control content as RTF into the memory stream that the blob
                    // update reads from.
                    rtb_WOtext.SaveFile(ms, RichTextBoxStreamType.RichText);

                    // The text is written only when the job has a real id. An empty id or "0"
                    // skips the write.
                    if (newJob.ObjectID.Length > 0 && newJob.ObjectID != "0")
                    {
                        // Convert.ToInt32 throws FormatException if the id is not numeric. The
                        // text goes to the TEKST column of T24JOBB_HISTORIKK with the "rtf" type.
                        string result = cDBDoc.UpdateBlobText(conn, ref ms, Convert.ToInt32(newJob.ObjectID), "T24JOBB_HISTORIKK", "TEKST", "rtf");
                        if (result != "OK")
                        {
                            // Any result other than "OK" becomes an exception thrown out of this
                            // page-switch handler.
                            throw new DatabaseException(result);
                        }
                    }

                }
            }
		}
		#endregion //WizardEvents

		#region "FormCancel"

		private void workOrderWizard_Cancel(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only marks the form's result as cancelled. Nothing is saved or committed here.
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		/// <summary>
		/// F9 in the read-only field opens the same lookup as its button.
		/// </summary>
		private void tb_templet_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F9)
			{
				// Passes the key event on as a plain EventArgs, so the lookup behaves as if its
				// button had been clicked.
				this.button1_Click( sender, e );
			}
		}

		private void tb_equipment_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F9)
			{
				this.button2_Click( sender, e );
			}
		}

		private void tb_Eq_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F9)
			{
				this.button3_Click( sender, e );
			}
		}

		/// <summary>
		/// Only the first node picked is used. Cancelling the lookup leaves the current equipment
		/// unchanged.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			ArrayList equips = null;
			// The "ExternalEquip" parameter picks the lookup. "TekOk" opens TekOkLOV, and any
			// other value opens the standard lookup over "FOLDER_U".
			if(FDVLib.cStartData.GetJTParameter("ExternalEquip") == "TekOk")
			{
				TekOkLOV lov = new TekOkLOV(conn);
				if(lov.ShowDialog() == DialogResult.OK)
				{
					// If the dialog is not confirmed, equips stays null and the current equipment
					// is kept.
					equips = lov.ChosenNodes;
				}

			}
			else
			{
				equips =  cWinFunctions.ShowLOV(conn, "", "FOLDER_U");
			}
			if(equips != null)
			{
				nodeEquipment = (FDVSQL.cNodeType)equips[0];
				// Only tb_equipment is updated. The header page field tb_Eq changes only through
				// button3_Click.
				this.tb_equipment.Text = cCommonSQL.EquipmentName(conn, nodeEquipment.NodeCode, false);
			}
		}

        private void button1_Click(object sender, System.EventArgs e)
        {
            // A null result, such as a cancelled lookup, leaves the current template unchanged.
            ArrayList alTempl = cWinFunctions.ShowLOV(conn, "", "FOLDER_T");


            if (alTempl != null)
            {
                nodeTemplet = (cNodeType)alTempl[0];
                // The template field shows the node's own name, while equipment names are looked
                // up through cCommonSQL.EquipmentName.
                this.tb_templet.Text = nodeTemplet.NodeName;
            }
        }


        /// <summary>
        /// This lookup changes the equipment of the order being built, so dtJob.Rows[0] must
        /// already exist, which the earlier pages ensure.
        /// </summary>
        private void button3_Click(object sender, System.EventArgs e)
		{
			ArrayList alEq = null;
			if(FDVLib.cStartData.GetJTParameter("ExternalEquip") == "TekOk")
			{
				TekOkLOV lov = new TekOkLOV(conn);
				if(lov.ShowDialog() == DialogResult.OK)
				{
					alEq = lov.ChosenNodes;
				}
			}
			else
			{
				alEq = cWinFunctions.ShowLOV(conn, "", "FOLDER_U");
			}
			if(alEq != null)
			{
				cNodeType nodeEquip = (cNodeType)alEq[0];
				// Only category "U" nodes set objid directly. Other categories copy their parent
				// codes into the job row.
				if(nodeEquip.ObjectCategory == "U")
				{
					// An empty eqType counts as neither "AREA" nor "EQUIPGROUP", so a non-numeric
					// code always passes the check below.
					string eqType = String.Empty;
					int eqId;
					// Only numeric node codes are looked up, so eqType stays empty for any other
					// code.
					if (int.TryParse(nodeEquip.NodeCode, out eqId))
					{
						// The query is built from the parsed integer, so only numeric text reaches
						// the SQL. GetText writes the utstyr_k value into eqType by reference.
						conn.GetText("select utstyr_k from utstyr where objid = " + eqId, ref eqType);
					}
					// Areas and equipment groups are refused when NORLALIXAgresso is set or
					// Bilagsoppsett is "SK". In that case the current equipment is kept.
					if(eqType == "AREA" || eqType == "EQUIPGROUP")
					{
						if (cStartData.NORLALIXAgresso || cStartData.GetJTParameter("Bilagsoppsett") == "SK")
						{
							cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CANNOTMOVEOBJECT"), cStartData.JTFormTitle);
							return;
						}
					}
					// Runs only after the area and group check passes, so a refused pick changes
					// neither the row nor tb_Eq.
					dtJob.Rows[0]["objid"] = nodeEquip.NodeCode;
					tb_Eq.Text = cCommonSQL.EquipmentName(conn, nodeEquip.NodeCode, false);
				}
				else
				{
					string s_objid = nodeEquip.NodeCode;
					DataRow dr = null;
					// Loads the picked object's row into dr by reference, using the node's own
					// category.
					cObject.GetObjectData(conn, s_objid, ref dr, true, (string)null, nodeEquip.ObjectCategory);

					// drJob is the row in dtJob itself, so SetParentCodes writes the parent codes
					// straight into the order being built.
					DataRow drJob = dtJob.Rows[0];
					ParentCodes parentCodes = new ParentCodes();
					cCommonSQL.SetParentCodes(dr, ref drJob, ref parentCodes);

					JobPlanGeneration.Model.GARDETOParentObject gardetoParent = new JobPlanGeneration.Model.GARDETOParentObject(conn, dr, false);
					// For these nodes the field shows the full path name instead of an equipment
					// name.
					tb_Eq.Text = gardetoParent.FullPathName;
				}
			}
		}
		#endregion

		private void workOrderWizard_Finish(object sender, System.EventArgs e)
		{
			// Saving is skipped when no job was created, for example when the wizard finishes
			// without passing the text page.
			if(newJob != null && newJob.DSObject != null)
			{
                // The text is cut to 600 characters again here, because it may have been edited
                // after the job was created.
                if (FDVLib.cStartData.NORLALIXAgresso)
                {
                    if (this.rtb_WOtext.Text.Length >= 600)
                    {
                        newJob.WoText = this.rtb_WOtext.Text.Substring(0, 600);
                    }
                    else
                    {
                        newJob.WoText = this.rtb_WOtext.Text.Substring(0);
                    }
                }

				// The save runs before the commit, and the e-mail check runs only after the
				// commit, so it sees the stored order.
				newJob.Save();
				// Commit follows Save, so the saved job and any blob text written earlier become
				// permanent together.
				conn.Commit();

				// Possible to send JT Mailing
				cObjectForm.CheckAutoSendEMail(newJob);

				int woid = cFunctions.ObjectIdToInt(newJob.DSObject.Tables["t24jobb_historikk"].Rows[0]["objid"]);
				int objid = cFunctions.ObjectIdToInt(newJob.DSObject.Tables["t24jobb_historikk"].Rows[0]["objectid"]);
			}

			if(cb_details.Checked)
			{
				// The details dialog opens from the first row returned when the job was created.
				cNodeType NodeO = new cNodeType(conn, this.dsSavedJob.Tables[0].Rows[0], this.dsSavedJob.Tables[0].TableName);

				// Raises "Get_Dialog" with the node as its only argument. The node is built from
				// the first table of the data set returned at job creation.
				cJTEvent jte = new cJTEvent();			
				ArrayList args = new ArrayList();
				args.Add(NodeO);
				jte.PerformEvent("Get_Dialog",args);			
			}
		}
        
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
                if (components != null)
                {
                    // components holds designer-created resources and is disposed only on an
                    // explicit Dispose call.
                    components.Dispose();
                }
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cWorkOrderWizard));
            this.workOrderWizard = new LanmeVia.Controls.Wizard();
            this.pageWOHeader = new LanmeVia.Controls.WizardPage();
            this.dtp_plannedDate = new QuadaNix.cJTDateEdit();
            this.tb_WOname = new SeldaNex.cJTTextEdit();
            string s_labelResponsible_text = String.Empty;
            string s_Resp_tooltip = String.Empty;
            string s_Resp_sqlstmt = String.Empty;
            bool b_Resp_RO = false;
            bool b_Resp_MAN = false;
            bool b_OK = GetControllerConfigData(ref s_labelResponsible_text, ref s_Resp_tooltip, ref s_Resp_sqlstmt, ref b_Resp_RO, ref b_Resp_MAN,
                                           "ansvarligwiz");

            if (b_OK)
            {
                this.cb_ansvarlig = new cJTLookUpEdit(this.conn, s_Resp_sqlstmt);
                this.cb_ansvarlig.ToolTip = s_Resp_tooltip;
                if (b_Resp_RO)
                    this.cb_ansvarlig.Properties.ReadOnly = true;
                if (b_Resp_MAN)
                {
                    this.cb_ansvarlig.Mandatory = true;
                    this.cb_ansvarlig.BackColor = cJTWinLayout.Mandatory_BackColor;
                }
            }
            else
            {
                this.cb_ansvarlig = new cJTLookUpEdit(this.conn, "select person_t from t146person where status is null or status in ('A') order by 1");
            }


            string s_labelAvd_text = String.Empty;
            string s_Avd_tooltip = String.Empty;
            string s_Avd_sqlstmt = String.Empty;

            bool b_Avd_RO = false;
            bool b_Avd_MAN = false;
            b_OK = GetControllerConfigData(ref s_labelAvd_text, ref s_Avd_tooltip, ref s_Avd_sqlstmt, ref b_Avd_RO, ref b_Avd_MAN,
                                           "utf_avd");

            if (b_OK)
            {
                this.cb_utf_avd = new cJTLookUpEdit(this.conn, s_Avd_sqlstmt);
                this.cb_utf_avd.ToolTip = s_Avd_tooltip;
                if (b_Avd_RO)
                    this.cb_utf_avd.Properties.ReadOnly = true;
                if (b_Avd_MAN)
                {
                    this.cb_utf_avd.Mandatory = true;
                    this.cb_utf_avd.BackColor = cJTWinLayout.Mandatory_BackColor;
                }
            }
            else
            {
                this.cb_utf_avd = new cJTLookUpEdit(this.conn, "select jobbkat_k kode, beskrivelse_lang navn from t23jobb_kategori where valid_departments and status in ('A') order by 2");
            }
            this.cb_prosjekt = new cJTLookUpEdit(this.conn, "STDLOV_PROSJEKT_ACTIVE");

            
            this.label5 = new SeldaNex.cJTLabel();
            this.label4 = new SeldaNex.cJTLabel();
            this.button3 = new SeldaNex.cJTButton();
            this.tb_Eq = new SeldaNex.cJTTextEdit();
            this.label3 = new SeldaNex.cJTLabel();
            this.pageChooseTemplet = new LanmeVia.Controls.WizardPage();
            this.btn_LOVequipment = new SeldaNex.cJTButton();
            this.btn_LOVtemplet = new SeldaNex.cJTButton();
            this.tb_equipment = new SeldaNex.cJTTextEdit();
            this.label2 = new SeldaNex.cJTLabel();
            this.tb_templet = new SeldaNex.cJTTextEdit();
            this.label1 = new SeldaNex.cJTLabel();
            this.pageOptions = new LanmeVia.Controls.WizardPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cb_basicOrder = new System.Windows.Forms.RadioButton();
            this.cb_templetOrder = new System.Windows.Forms.RadioButton();
            this.rg_woType = new DevExpress.XtraEditors.RadioGroup();
            this.pageComplete = new LanmeVia.Controls.WizardPage();
            this.cb_details = new DevExpress.XtraEditors.CheckEdit();
            this.pageWOText = new LanmeVia.Controls.WizardPage();
            this.rtb_WOtext = new System.Windows.Forms.RichTextBox();
            this.dateTimePicker1 = new QuadaNix.cJTDateEdit();
            this.label6 = new SeldaNex.cJTLabel();
            this.label7 = new SeldaNex.cJTLabel();
            this.label8 = new SeldaNex.cJTLabel();
            this.label9 = new SeldaNex.cJTLabel();
            this.workOrderWizard.SuspendLayout();
            this.pageWOHeader.SuspendLayout();
            this.pageChooseTemplet.SuspendLayout();
            this.pageOptions.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.pageComplete.SuspendLayout();
            this.pageWOText.SuspendLayout();
            this.SuspendLayout();
            // 
            // workOrderWizard
            // 
            this.workOrderWizard.Controls.Add(this.pageChooseTemplet);
            this.workOrderWizard.Controls.Add(this.pageWOHeader);
            this.workOrderWizard.Controls.Add(this.pageOptions);
            this.workOrderWizard.Controls.Add(this.pageWOText);
            this.workOrderWizard.Controls.Add(this.pageComplete);
            this.workOrderWizard.HeaderImage = cFDVImageRes.GetJTImage("gardetoJTSmall");
            this.workOrderWizard.Location = new System.Drawing.Point(0, 0);
            this.workOrderWizard.Name = "workOrderWizard";
            this.workOrderWizard.Pages.AddRange(new LanmeVia.Controls.WizardPage[] {
            this.pageOptions,
            this.pageChooseTemplet,
            this.pageWOHeader,
            this.pageWOText,
            this.pageComplete});
            this.workOrderWizard.Size = new System.Drawing.Size(444, 370);
            this.workOrderWizard.TabIndex = 0;
            this.workOrderWizard.Finish += new System.EventHandler(this.workOrderWizard_Finish);
            this.workOrderWizard.AfterSwitchPages += new LanmeVia.Controls.Wizard.AfterSwitchPagesEventHandler(this.wizard1_AfterSwitchPages);
            this.workOrderWizard.BeforeSwitchPages += new LanmeVia.Controls.Wizard.BeforeSwitchPagesEventHandler(this.wizard1_BeforeSwitchPages);
            this.workOrderWizard.Cancel += new System.ComponentModel.CancelEventHandler(this.workOrderWizard_Cancel);
            // 
            // pageWOHeader
            // 
            this.pageWOHeader.Controls.Add(this.dtp_plannedDate);
            this.pageWOHeader.Controls.Add(this.tb_WOname);
            this.pageWOHeader.Controls.Add(this.cb_ansvarlig);
            this.pageWOHeader.Controls.Add(this.cb_utf_avd);
            if (FDVLib.cStartData.CheckModule("PROSJEKT"))
            {
                this.pageWOHeader.Controls.Add(this.cb_prosjekt);
                this.pageWOHeader.Controls.Add(this.label9);
            }
            this.pageWOHeader.Controls.Add(this.label8);
            this.pageWOHeader.Controls.Add(this.label7);
            this.pageWOHeader.Controls.Add(this.label5);
            this.pageWOHeader.Controls.Add(this.label4);
            this.pageWOHeader.Controls.Add(this.button3);
            this.pageWOHeader.Controls.Add(this.tb_Eq);
            this.pageWOHeader.Controls.Add(this.label3);
            this.pageWOHeader.Description = FDVLib.cJTApplicationText.GetUserMessage("WODETINFO");
            this.pageWOHeader.Location = new System.Drawing.Point(0, 0);
            this.pageWOHeader.Name = "pageWOHeader";
            this.pageWOHeader.Size = new System.Drawing.Size(444, 341);
            this.pageWOHeader.TabIndex = 13;
            this.pageWOHeader.Title = FDVLib.cJTApplicationText.GetUserMessage("LabelCreateWO");
            // 
            // cb_prosjekt
            // 
            this.cb_prosjekt.Location = new System.Drawing.Point(250, 253);
            this.cb_prosjekt.Name = "cb_prosjekt";
            this.cb_prosjekt.Size = new System.Drawing.Size(133, 20);
            this.cb_prosjekt.TabIndex = 4;
            // 
            // cb_utf_avd
            // 
            this.cb_utf_avd.Location = new System.Drawing.Point(250, 202);
            this.cb_utf_avd.Name = "cb_utf_avd";
            this.cb_utf_avd.Size = new System.Drawing.Size(133, 20);
            this.cb_utf_avd.TabIndex = 3;
            // 
            // cb_ansvarlig
            // 
            this.cb_ansvarlig.Location = new System.Drawing.Point(32, 253);
            this.cb_ansvarlig.Name = "cb_ansvarlig";
            this.cb_ansvarlig.Size = new System.Drawing.Size(133, 20);
            this.cb_ansvarlig.TabIndex = 2;
            // 
            // dtp_plannedDate
            // 
            this.dtp_plannedDate.Location = new System.Drawing.Point(32, 202);
            this.dtp_plannedDate.Name = "dtp_plannedDate";
            this.dtp_plannedDate.Size = new System.Drawing.Size(133, 20);
            this.dtp_plannedDate.TabIndex = 1;
            this.dtp_plannedDate.Properties.VistaDisplayMode = DefaultBoolean.True;
            this.dtp_plannedDate.Properties.VistaEditTime = DefaultBoolean.True;
            // 
            // tb_WOname
            // 
            this.tb_WOname.Location = new System.Drawing.Point(32, 98);
            this.tb_WOname.Name = "tb_WOname";
            this.tb_WOname.Size = new System.Drawing.Size(376, 20);
            this.tb_WOname.TabIndex = 0;
            // 
            // label9
            // 
            this.label9.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.label9.Location = new System.Drawing.Point(250, 237);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(72, 13);
            this.label9.TabIndex = 9;
            this.label9.Text = FDVLib.cJTApplicationText.GetUserMessage("GetPROSJ") + ":";
            // 
            // label8
            // 
            this.label8.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.label8.Location = new System.Drawing.Point(250, 186);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(72, 13);
            this.label8.TabIndex = 8;
            if (s_labelAvd_text != String.Empty)
            {
                this.label8.Text = s_labelAvd_text + ":";
            }
            else
            {
                this.label8.Text = FDVLib.cJTApplicationText.GetUserMessage("MExecDep") + ":";
            }
            // 
            // label7
            // 
            this.label7.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.label7.Location = new System.Drawing.Point(29, 237);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(72, 13);
            this.label7.TabIndex = 7;
            if (s_labelResponsible_text != String.Empty)
            {
                this.label7.Text = s_labelResponsible_text + ":";
            }
            else
            {
                this.label7.Text = FDVLib.cJTApplicationText.GetUserMessage("ANSVARLIG") + ":";
            }
            // 
            // label5
            // 
            this.label5.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.label5.Location = new System.Drawing.Point(29, 186);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(72, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = FDVLib.cJTApplicationText.GetUserMessage("PLANNEDDATE");
            // 
            // label4
            // 
            this.label4.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.label4.Location = new System.Drawing.Point(29, 81);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(112, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = FDVLib.cJTApplicationText.GetUserMessage("WONAME");
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(394, 150);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(25, 20);
            this.button3.TabIndex = 3;
            this.button3.Image = cFDVImageRes.GetJTImage("LOV");
            this.button3.ToolTipTxt("ToolTipLOV");
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // tb_Eq
            // 
            this.tb_Eq.Location = new System.Drawing.Point(32, 151);
            this.tb_Eq.Name = "tb_Eq";
            this.tb_Eq.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_Eq_KeyDown);
            this.tb_Eq.ToolTipTxt(FDVLib.cJTApplicationText.GetUserMessage("LabelLOV"), true);
            this.tb_Eq.Properties.ReadOnly = true;
            this.tb_Eq.Size = new System.Drawing.Size(362, 20);
            this.tb_Eq.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.label3.Location = new System.Drawing.Point(29, 135);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(181, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = FDVLib.cJTApplicationText.GetUserMessage("EQUIPORDER");
            // 
            // pageChooseTemplet
            // 
            this.pageChooseTemplet.Controls.Add(this.label6);
            this.pageChooseTemplet.Controls.Add(this.dateTimePicker1);
            this.pageChooseTemplet.Controls.Add(this.btn_LOVequipment);
            this.pageChooseTemplet.Controls.Add(this.btn_LOVtemplet);
            this.pageChooseTemplet.Controls.Add(this.tb_equipment);
            this.pageChooseTemplet.Controls.Add(this.label2);
            this.pageChooseTemplet.Controls.Add(this.tb_templet);
            this.pageChooseTemplet.Controls.Add(this.label1);
            this.pageChooseTemplet.Description = FDVLib.cJTApplicationText.GetUserMessage("DATAORDER");
            this.pageChooseTemplet.Location = new System.Drawing.Point(0, 0);
            this.pageChooseTemplet.Name = "pageChooseTemplet";
            this.pageChooseTemplet.Size = new System.Drawing.Size(444, 341);
            this.pageChooseTemplet.TabIndex = 11;
            this.pageChooseTemplet.Title = FDVLib.cJTApplicationText.GetUserMessage("WOFROMTEMP");
            // 
            // btn_LOVequipment
            // 
            this.btn_LOVequipment.Location = new System.Drawing.Point(394, 150);
            this.btn_LOVequipment.Name = "button2";
            this.btn_LOVequipment.Size = new System.Drawing.Size(25, 20);
            this.btn_LOVequipment.TabIndex = 3;
            this.btn_LOVequipment.Image = cFDVImageRes.GetJTImage("LOV");
            this.btn_LOVequipment.ToolTipTxt("ToolTipLOV");
            this.btn_LOVequipment.Click += new System.EventHandler(this.button2_Click);
            // 
            // btn_LOVtemplet
            // 
            this.btn_LOVtemplet.Location = new System.Drawing.Point(394, 97);
            this.btn_LOVtemplet.Name = "button1";
            this.btn_LOVtemplet.Size = new System.Drawing.Size(25, 20);
            this.btn_LOVtemplet.TabIndex = 1;
            this.btn_LOVtemplet.Image = cFDVImageRes.GetJTImage("LOV");
            this.btn_LOVtemplet.ToolTipTxt("ToolTipLOV");
            this.btn_LOVtemplet.Click += new System.EventHandler(this.button1_Click);
            // 
            // tb_equipment
            // 
            this.tb_equipment.Location = new System.Drawing.Point(32, 151);
            this.tb_equipment.Name = "tb_equipment";
            this.tb_equipment.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_equipment_KeyDown);
            this.tb_equipment.Properties.ReadOnly = true;
            this.tb_equipment.ToolTipTxt(FDVLib.cJTApplicationText.GetUserMessage("LabelLOV"), true);
            this.tb_equipment.Size = new System.Drawing.Size(362, 20);
            this.tb_equipment.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.label2.Location = new System.Drawing.Point(29, 135);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(181, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = FDVLib.cJTApplicationText.GetUserMessage("EQUIPORDER");
            // 
            // tb_templet
            // 
            this.tb_templet.Location = new System.Drawing.Point(32, 97);
            this.tb_templet.Name = "tb_templet";
            this.tb_templet.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_templet_KeyDown);
            this.tb_templet.Properties.ReadOnly = true;
            this.tb_templet.Size = new System.Drawing.Size(362, 20);
            this.tb_templet.ToolTipTxt(FDVLib.cJTApplicationText.GetUserMessage("LabelTemp"), true);
            this.tb_templet.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.label1.Location = new System.Drawing.Point(29, 81);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = FDVLib.cJTApplicationText.GetUserMessage("CHOOSETEMP");
            // 
            // pageOptions
            // 
            this.pageOptions.Controls.Add(this.rg_woType);
            this.pageOptions.Description = FDVLib.cJTApplicationText.GetUserMessage("WOHOW");
            this.pageOptions.Location = new System.Drawing.Point(0, 0);
            this.pageOptions.Name = "pageOptions";
            this.pageOptions.Size = new System.Drawing.Size(444, 341);
            this.pageOptions.TabIndex = 10;
            this.pageOptions.Title = FDVLib.cJTApplicationText.GetUserMessage("LabelNewWO");
            // 
            // rg_woType
            // 
            this.rg_woType.Location = new System.Drawing.Point(12, 80);
            this.rg_woType.Width = 422;
            this.rg_woType.Name = "rg_woType";
            this.rg_woType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("basic", FDVLib.cJTApplicationText.GetUserMessage("NEWWOORDER1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("templet", FDVLib.cJTApplicationText.GetUserMessage("NEWWOORDER2"))});
            this.rg_woType.SelectedIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cb_basicOrder);
            this.groupBox1.Controls.Add(this.cb_templetOrder);
            this.groupBox1.Location = new System.Drawing.Point(12, 80);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(420, 118);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = FDVLib.cJTApplicationText.GetUserMessage("OPTIONS");
            // 
            // cb_basicOrder
            // 
            this.cb_basicOrder.AutoSize = true;
            this.cb_basicOrder.Checked = true;
            this.cb_basicOrder.Location = new System.Drawing.Point(31, 66);
            this.cb_basicOrder.Name = "cb_basicOrder";
            this.cb_basicOrder.Size = new System.Drawing.Size(175, 17);
            this.cb_basicOrder.TabIndex = 1;
            this.cb_basicOrder.TabStop = true;
            this.cb_basicOrder.Text = FDVLib.cJTApplicationText.GetUserMessage("NEWORDER1");
            this.cb_basicOrder.UseVisualStyleBackColor = true;
            // 
            // cb_templetOrder
            // 
            this.cb_templetOrder.AutoSize = true;
            this.cb_templetOrder.Location = new System.Drawing.Point(31, 34);
            this.cb_templetOrder.Name = "cb_templetOrder";
            this.cb_templetOrder.Size = new System.Drawing.Size(124, 17);
            this.cb_templetOrder.TabIndex = 0;
            this.cb_templetOrder.Text = FDVLib.cJTApplicationText.GetUserMessage("NEWORDER3");
            this.cb_templetOrder.UseVisualStyleBackColor = true;
            // 
            // pageComplete
            // 
            this.pageComplete.Controls.Add(this.cb_details);
            this.pageComplete.Location = new System.Drawing.Point(0, 0);
            this.pageComplete.Name = "pageComplete";
            this.pageComplete.Size = new System.Drawing.Size(444, 341);
            this.pageComplete.Style = LanmeVia.Controls.WizardPageStyle.Finish;
            this.pageComplete.TabIndex = 12;
            this.pageComplete.Title = FDVLib.cJTApplicationText.GetUserMessage("WOCREATED");
            // 
            // cb_details
            // 
            this.cb_details.AutoSize = true;
            this.cb_details.Location = new System.Drawing.Point(201, 208);
            this.cb_details.Name = "cb_details";
            this.cb_details.TabIndex = 0;
            this.cb_details.Text = FDVLib.cJTApplicationText.GetUserMessage("DETFORWO");
            if (FDVLib.cStartData.WOWizDetailChecked)
            {
                this.cb_details.Checked = true;
            }
            else
            {
                this.cb_details.Checked = false;
            }
            if (FDVLib.cStartData.WOWizDetailDisabled)
            {
                this.cb_details.Enabled = false;
            }
            else
            {
                this.cb_details.Enabled = true;
            }
            // 
            // pageWOText
            // 
            this.pageWOText.Controls.Add(this.rtb_WOtext);
            this.pageWOText.Description = FDVLib.cJTApplicationText.GetUserMessage("DESCWO");
            this.pageWOText.Location = new System.Drawing.Point(0, 0);
            this.pageWOText.Name = "pageWOText";
            this.pageWOText.Size = new System.Drawing.Size(444, 341);
            this.pageWOText.TabIndex = 14;
            this.pageWOText.Title = FDVLib.cJTApplicationText.GetUserMessage("DESCWO2");
            // 
            // rtb_WOtext
            // 
            this.rtb_WOtext.Location = new System.Drawing.Point(13, 71);
            this.rtb_WOtext.Name = "rtb_WOtext";
            this.rtb_WOtext.Size = new System.Drawing.Size(419, 169);
            this.rtb_WOtext.TabIndex = 0;
            this.rtb_WOtext.Text = "";
            this.rtb_WOtext.Font = new Font("Courier New", 9);
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.Location = new System.Drawing.Point(32, 202);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(133, 20);
            this.dateTimePicker1.TabIndex = 4;
            // 
            // label6
            // 
            this.label6.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.label6.Location = new System.Drawing.Point(29, 186);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(72, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = FDVLib.cJTApplicationText.GetUserMessage("PLANNEDDATE");
            // 
            // cWorkOrderWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 420);
            this.Controls.Add(this.workOrderWizard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "cWorkOrderWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = FDVLib.cJTApplicationText.GetUserMessage("NEWWORKORDER");
            this.workOrderWizard.ResumeLayout(false);
            this.pageWOHeader.ResumeLayout(false);
            this.pageWOHeader.PerformLayout();
            this.pageChooseTemplet.ResumeLayout(false);
            this.pageChooseTemplet.PerformLayout();
            this.pageOptions.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.pageComplete.ResumeLayout(false);
            this.pageComplete.PerformLayout();
            this.pageWOText.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		// hente ut labeltekster, feltnavn, obligatorisk, readonly for hvert av feltene.
		private bool GetControllerConfigData(ref string s_prompt, ref string s_tooltip, ref string s_sqltekst, 
			ref bool b_readonly, ref bool b_mandatory, string s_fieldname)
		{
			// Returns false on any failure, including when not exactly one config row is found.
			// Callers then fall back to their default lookup SQL.
			bool ret_val = false;
			try
			{
				// A fresh table is used on each call, so rows from an earlier field never mix in.
				DataTable dt = new System.Data.DataTable();

				// Single quotes in the field name are doubled before it is placed in the SQL text.
				string sql =
					"select ledetekst_" + FDVLib.cStartData.LangSuffix
					+ ", tooltip_" + FDVLib.cStartData.LangSuffix
					+ ", lovsql, felttype, obligatorisk "
					+ " from objektledetekster" + FDVLib.cStartData.KonfTableSuffix + " where kategori = 'J' and variant = 'PLAN' and upper(feltnavn) = upper('" + (s_fieldname ?? String.Empty).Replace("'", "''") + "')";

            // GetDataTable reports success as "OK". Any other text is thrown as the exception
            // message and caught below.
            string result = conn.GetDataTable(dt, sql);
				if(result != "OK")
				{
					throw new DatabaseException(result);
				}

				// No matching row, or more than one, also ends in the catch, so the caller falls
				// back to its default SQL and labels.
				if (dt.Rows.Count != 1) throw new DatabaseException();

				// The column names are built with the same LangSuffix as the query, so they match
				// the selected columns.
				s_prompt = dt.Rows[0]["ledetekst_" + FDVLib.cStartData.LangSuffix].ToString();
				s_tooltip = dt.Rows[0]["tooltip_" + FDVLib.cStartData.LangSuffix].ToString();
				s_sqltekst = dt.Rows[0]["lovsql"].ToString();

				// The field is read-only when felttype contains "_RO", and mandatory when
				// obligatorisk contains "J".
				if (dt.Rows[0]["felttype"].ToString().IndexOf("_RO") > -1) b_readonly = true;

				// The flags are only ever set to true here, so the caller's initial false stays
				// when the text does not match.
				if (dt.Rows[0]["obligatorisk"].ToString().IndexOf("J") > -1) b_mandatory = true;

				ret_val = true;
				return ret_val;
			}
			catch
			{
				// Any exception, from the query or from reading the row, is turned into false. It
				// is not passed on.
				ret_val = false;
				return ret_val;
			}
		}
		#endregion

	}
}
