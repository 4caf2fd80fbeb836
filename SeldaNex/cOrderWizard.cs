/*
 * Runs a page wizard that creates a work order, either from a chosen template and equipment, or as
 * a basic order from a name, planned date and equipment entered on a header page.
 * wizard1_BeforeSwitchPages checks and redirects page moves, builds one cJob at the first point
 * the chosen path allows, and then points dtJob at that job's history table. The list-of-values
 * handlers fill the node fields and the header row that the job is built from. On Finish the job
 * is saved and committed, and the saved data set can open a detail dialog.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.IO;
using JTDBConn;
using WELDEBEX;
using LanviZo;
using JTLib;
using JTUserMessage;

namespace SeldaNex
{
	/// <summary>
	/// Description of cOrderWizard.
	/// </summary>
	public class cOrderWizard : cJTRibbonFormWindow
	{
		/// <summary>
		/// Shared by every list lookup, both cJob constructors, the blob update and the final
		/// commit.
		/// </summary>
		cDBConn conn;				// DB connection
		/// <summary>
		/// Set only by button1_Click; its NodeDate is overwritten from dateTimePicker1 just before
		/// the template job is built.
		/// </summary>
		cNodeType nodeTemplet;		// objektnode for malen
		cNodeType nodeEquipment;	// objektnode for anlegget
        /// <summary>
        /// Filled through the out parameter of whichever cJob constructor runs, and read in
        /// workOrderWizard_Finish.
        /// </summary>
        DataSet dsSavedJob;
		/// <summary>
		/// Starts as the local header table built in the constructor, and is replaced by the job's
		/// history table once a cJob exists.
		/// </summary>
		DataTable dtJob;
		/// <summary>
		/// Stays null until a job is built; the null checks in the page-switch handler use it to
		/// build the job only once per path.
		/// </summary>
		cJob newJob;

		#region formobjects
		private LanmeVia.Controls.Wizard workOrderWizard;
		private LanmeVia.Controls.WizardPage pageOptions;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton cb_basicOrder;
		private System.Windows.Forms.RadioButton cb_templetOrder;
		private LanmeVia.Controls.WizardPage pageChooseTemplet;
		private cJTTextEdit tb_equipment;
		private cJTLabel label2;
		private cJTTextEdit tb_templet;
		private cJTLabel label1;
		private cJTButton btn_LOVequipment;
		private cJTButton btn_LOVtemplet;
		private LanmeVia.Controls.WizardPage pageComplete;
		private LanmeVia.Controls.WizardPage pageWOHeader;
		private cJTLabel label5;
		private cJTLabel label4;
		private cJTButton btn_LOVequi;
		private cJTTextEdit tb_Eq;
		private cJTLabel label3;
		private cJTDateEdit dtp_plannedDate;
		private cJTTextEdit tb_WOname;
		private LanmeVia.Controls.WizardPage pageWOText;
		private System.Windows.Forms.RichTextBox rtb_WOtext;
        private DevExpress.XtraEditors.CheckEdit cb_details;
        private cJTLabel label6;
        private cJTDateEdit dateTimePicker1;
        private DevExpress.XtraEditors.RadioGroup rg_woType;
        System.ComponentModel.IContainer components = null;
		#endregion
		
		public cOrderWizard(cDBConn activeconn):base()
		{
            InitializeRibbonForm("LOVSTD");
			conn = activeconn;
			//
			// Required for WinForm Designer support
			//
            InitializeComponent();
            
            // The basic path fills "objid", "navn" and "plan_dato" in Rows[0], and the basic cJob
            // constructor reads that row; the other columns stay empty.
            dtJob = new DataTable();
            dtJob.Columns.Add("objid");
            dtJob.Columns.Add("navn");
            dtJob.Columns.Add("plan_dato");
            dtJob.Columns.Add("ansvarlig");
            dtJob.Columns.Add("utf_avd");
            dtJob.Columns.Add("prosjekt_k");
            dtJob.Columns.Add("tekst_id");
            AddRibbon();
            
		}

		private void wizard1_AfterSwitchPages(object sender, LanmeVia.Controls.Wizard.AfterSwitchPagesEventArgs e)
		{
		}

		/// <summary>
		/// Each move can be cancelled, moved to a different page index, or used to build the job.
		/// Traced by index, a template order goes 0, 1, 3, 4 and a basic order goes 0, 2, 3, 4.
		/// </summary>
		private void wizard1_BeforeSwitchPages(object sender, LanmeVia.Controls.Wizard.BeforeSwitchPagesEventArgs e)
		{
			// Page indexes follow the Pages.AddRange order: 0 options, 1 template, 2 header, 3
			// text, 4 finish.
			LanmeVia.Controls.WizardPage page = workOrderWizard.Pages[e.OldIndex];
			// The forward move from the options page decides the path for the rest of the wizard.
			if(page == this.pageOptions && e.NewIndex > e.OldIndex)
			{
				// "basic" is the value of the first rg_woType item, which is selected by default.
				if((string)this.rg_woType.EditValue == "basic")	// Kun 1 side for grunnleggende arbeidsordre
				{
					// The header page and button3_Click write into Rows[0], so a row must exist
					// before the header page is shown.
					this.dtJob.Rows.Add(this.dtJob.NewRow());		
					// From index 0 the request for 1 becomes 2, so a basic order skips the
					// template page.
					e.NewIndex+= 1;								
				}
			}
			else if(page == this.pageChooseTemplet && e.NewIndex > e.OldIndex)
			{
				// Both fields are read-only and are filled only together with nodeEquipment and
				// nodeTemplet, so non-empty text means both nodes were chosen.
				if(this.tb_equipment.Text == string.Empty || this.tb_templet.Text == String.Empty)
				{
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("JOBTEMPEQUIP"));				
					e.Cancel = true;
				}
				else
				{
					// The planned date goes onto the template node before cJob is built from it.
					if(dateTimePicker1.EditValue != null)
						nodeTemplet.NodeDate = (DateTime)dateTimePicker1.EditValue;
					// The job is built only on the first forward pass, so going back and forward
					// again does not build a second job.
					if(this.newJob == null)
					{
						// Built from the two chosen nodes; the out argument fills dsSavedJob for
						// use on Finish.
						this.newJob = new cJob(conn, this.nodeTemplet, this.nodeEquipment, out this.dsSavedJob, true, "C");
						this.dtJob = null;
						// From here dtJob is the job's own history table, not the local one from
						// the constructor.
						this.dtJob = this.newJob.DSObject.Tables["t24jobb_historikk"];
					}
					// From index 1 the request for 2 becomes 3, so a template order skips the
					// header page and goes to the text page.
					e.NewIndex+=1;
				}
			}
			else if(page == this.pageWOHeader)
			{
				// Checks are made only on a forward move, so the user can always go back without
				// filling the page.
				if(e.NewIndex > e.OldIndex)
				{
					// Trim makes a name of only spaces count as empty. tb_Eq is filled only by
					// button3_Click, which also sets "objid".
					if(this.tb_WOname.Text.Trim() == string.Empty || this.tb_Eq.Text.Trim() == string.Empty)
					{
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTVALIDFORM"));
						e.Cancel = true;
					}
					else
					{
						// Only the first row is written, so the job is built from Rows[0].
						this.dtJob.Rows[0]["navn"] = this.tb_WOname.Text;
						this.dtJob.Rows[0]["plan_dato"] = this.dtp_plannedDate.EditValue;
					}
				}
				else
				{
					// Going back from the header page returns to the options page, since a basic
					// order never showed the template page.
					e.NewIndex-=1;
				}
			}
			else if(page == this.pageWOText)
			{
				// This runs on any move away from the text page, back or forward. A null job here
				// means the basic path, which builds its job from the header row.
				if(this.newJob == null)	// Basic job, not templet job
				{
					// Built from the header row, which must already hold the "navn", "plan_dato"
					// and "objid" values written on the header page.
					this.newJob = new cJob(conn, this.dtJob.Rows[0], out this.dsSavedJob, "C", "");
					this.dtJob = null;
					this.dtJob = this.newJob.DSObject.Tables["t24jobb_historikk"];
				}
				
				// Empty or whitespace-only text skips the stream and the blob write entirely.
				if(rtb_WOtext.Text.Trim().Length > 0)
				{
					// SaveFile writes the RTF markup into the stream, which is then passed by
					// reference to the blob update.
					MemoryStream stream = new MemoryStream();	
					rtb_WOtext.SaveFile(stream, RichTextBoxStreamType.RichText);
					// The description is stored only when the job has an object id other than "0".
					// Otherwise the text is not stored.
					if(this.newJob.ObjectID.Length > 0 && this.newJob.ObjectID != "0")
					{
						// ObjectID is parsed as an int here, so a non-numeric id throws a
						// FormatException.
						string sResult = cDBDoc.UpdateBlobText(conn, ref stream, Convert.ToInt32(this.newJob.ObjectID), "T24JOBB_HISTORIKK", "JOBSPES_T", "rtf");
						
						// Any reply other than the exact string "OK" is taken as error text.
						if(sResult != "OK")
						{
							// A failed blob update throws, which stops the page switch.
							throw new cDBException(sResult);
						}
					}
				}
			}
		}

		/// <summary>
		/// Commit is called only in workOrderWizard_Finish, so cancelling never reaches it.
		/// </summary>
		private void workOrderWizard_Cancel(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		private void tb_templet_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode==System.Windows.Forms.Keys.F9)
			{
				// F9 in the read-only field opens the same list as its button.
				this.button1_Click(sender,e);	
			}
		}

		/// <summary>
		/// F9 in the equipment field opens the same lookup as btn_LOVequipment.
		/// </summary>
		private void tb_equipment_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode==System.Windows.Forms.Keys.F9)
			{
				this.button2_Click(sender,e);	
			}		
		}
		/// <summary>
		/// F9 here goes to button3_Click, which writes into dtJob.Rows[0], so it needs the row
		/// added on the options page.
		/// </summary>
		private void tb_Eq_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode==System.Windows.Forms.Keys.F9)
			{
				this.button3_Click(sender,e);	
			}	
		}

		/// <summary>
		/// If the list returns null, the previous equipment choice and text are kept; if it returns
		/// items, only the first is used.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			System.Collections.ArrayList iNodeList = cWinFunctions.ShowLOV(conn, "", "FOLDER_U");
			if(iNodeList != null)
			{
				nodeEquipment = (cNodeType)iNodeList[0];
				// The field shows the equipment name looked up from the node code, not the node's
				// own name.
				this.tb_equipment.Text = cCommonSQL.EquipmentName(conn, nodeEquipment.NodeCode , false);
			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			// Same lookup pattern as button2_Click, but over "FOLDER_T", with the node name shown
			// directly.
			System.Collections.ArrayList iNodeList = cWinFunctions.ShowLOV(conn, "", "FOLDER_T");	
			if(iNodeList != null)
			{
				nodeTemplet = (cNodeType)iNodeList[0];
				this.tb_templet.Text = nodeTemplet.NodeName;
				
			}
		}

		/// <summary>
		/// Unlike button2_Click, the chosen node is not kept; only its code goes into the header
		/// row.
		/// </summary>
		private void button3_Click(object sender, System.EventArgs e)
		{
			System.Collections.ArrayList iNodeList = cWinFunctions.ShowLOV(conn, "", "FOLDER_U");
			if(iNodeList != null)
			{
				cNodeType nType = (cNodeType)iNodeList[0];
				// The chosen equipment code is written straight into the header row, which must
				// already exist.
				this.dtJob.Rows[0]["objid"] = nType.NodeCode;
				this.tb_Eq.Text = cCommonSQL.EquipmentName(conn, nType.NodeCode , false);
			}
		}

		/// <summary>
		/// Handles the wizard's Finish event, which comes after the last page move, so any job has
		/// already been built by then.
		/// </summary>
		private void workOrderWizard_Finish(object sender, System.EventArgs e)
		{
			if(this.newJob != null)
			{
				// Nothing is saved if no job was ever built.
				this.newJob.Save();
				// Save comes before Commit, and the auto email is sent only after the commit.
				conn.Commit();
                cObjectForm.CheckAutoSendEMail(newJob); // Send an email to the persons specified in the configuration, that has setup autosendemail = true
			}
			
			// This runs even when newJob is null, and then it depends on dsSavedJob having been
			// filled by a cJob constructor.
			if(cb_details.Checked)			// Vis detaljbilde for arbeidsordre
			{
					// The detail view is opened for the first row of the first table in the saved
					// data set.
					cNodeType newNode = new cNodeType(conn, dsSavedJob.Tables[0].Rows[0], dsSavedJob.Tables[0].TableName);
					string sGroup = string.Empty;
					string sType = string.Empty;
					string sCode = string.Empty;
					// The node is passed as the only item in the parameter list of the
					// "Get_Dialog" event.
					cJTEvent openOrderEvent = new cJTEvent();
					System.Collections.ArrayList paramList = new System.Collections.ArrayList();
					paramList.Add(newNode);
					openOrderEvent.PerformEvent("Get_Dialog", paramList);
			}
		}

		#region Windows.Forms generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; the base form handles the rest.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void  InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cWorkOrderWizard));
            this.workOrderWizard = new LanmeVia.Controls.Wizard();
            this.pageWOHeader = new LanmeVia.Controls.WizardPage();
            this.dtp_plannedDate = new SeldaNex.cJTDateEdit();
            this.tb_WOname = new SeldaNex.cJTTextEdit();
            this.label5 = new SeldaNex.cJTLabel();
            this.label4 = new SeldaNex.cJTLabel();
            this.btn_LOVequi = new SeldaNex.cJTButton();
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
            this.dateTimePicker1 = new SeldaNex.cJTDateEdit();
            this.label6 = new SeldaNex.cJTLabel();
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
            this.workOrderWizard.HeaderImage = LanviZo.cLanviZo.GetJTImage("isyJTSmall");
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
            this.pageWOHeader.Controls.Add(this.label5);
            this.pageWOHeader.Controls.Add(this.label4);
            this.pageWOHeader.Controls.Add(this.btn_LOVequi);
            this.pageWOHeader.Controls.Add(this.tb_Eq);
            this.pageWOHeader.Controls.Add(this.label3);
            this.pageWOHeader.Description = JTLib.cJTApplicationText.GetUserMessage("LabelOrder");
            this.pageWOHeader.Location = new System.Drawing.Point(0, 0);
            this.pageWOHeader.Name = "pageWOHeader";
            this.pageWOHeader.Size = new System.Drawing.Size(444, 341);
            this.pageWOHeader.TabIndex = 13;
            this.pageWOHeader.Title = JTLib.cJTApplicationText.GetUserMessage("LabelNewOrder");
            // 
            // dtp_plannedDate
            // 
            this.dtp_plannedDate.Location = new System.Drawing.Point(32, 202);
            this.dtp_plannedDate.Name = "dtp_plannedDate";
            this.dtp_plannedDate.Size = new System.Drawing.Size(133, 20);
            this.dtp_plannedDate.TabIndex = 1;
            // 
            // tb_WOname
            // 
            this.tb_WOname.Location = new System.Drawing.Point(32, 98);
            this.tb_WOname.Name = "tb_WOname";
            this.tb_WOname.Size = new System.Drawing.Size(376, 20);
            this.tb_WOname.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.label5.Location = new System.Drawing.Point(29, 186);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(72, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = JTLib.cJTApplicationText.GetUserMessage("ONSKETDATE");
            // 
            // label4
            // 
            this.label4.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.label4.Location = new System.Drawing.Point(29, 81);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(112, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = JTLib.cJTApplicationText.GetUserMessage("ORDERNAME");
            // 
            // btn_LOVequi
            // 
            this.btn_LOVequi.Location = new System.Drawing.Point(394, 150);
            this.btn_LOVequi.Name = "button3";
            this.btn_LOVequi.Size = new System.Drawing.Size(25, 20);
            this.btn_LOVequi.TabIndex = 3;
            this.btn_LOVequi.ToolTipTxt("ToolTipLOV");
            this.btn_LOVequi.Image = LanviZo.cLanviZo.GetJTImage("LOV");
            this.btn_LOVequi.Click += new System.EventHandler(this.button3_Click);
            // 
            // tb_Eq
            // 
            this.tb_Eq.ToolTipTxt(JTLib.cJTApplicationText.GetUserMessage("LabelLOV"), true);
            this.tb_Eq.Location = new System.Drawing.Point(32, 151);
            this.tb_Eq.Name = "tb_Eq";
            this.tb_Eq.Properties.ReadOnly = true;
            this.tb_Eq.Size = new System.Drawing.Size(362, 20);
            this.tb_Eq.TabIndex = 2;
            this.tb_Eq.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_Eq_KeyDown);
            // 
            // label3
            // 
            this.label3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.label3.Location = new System.Drawing.Point(29, 135);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(181, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = JTLib.cJTApplicationText.GetUserMessage("EQUIPORDER");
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
            this.pageChooseTemplet.Description = JTLib.cJTApplicationText.GetUserMessage("DATAORDER");
            this.pageChooseTemplet.Location = new System.Drawing.Point(0, 0);
            this.pageChooseTemplet.Name = "pageChooseTemplet";
            this.pageChooseTemplet.Size = new System.Drawing.Size(444, 341);
            this.pageChooseTemplet.TabIndex = 11;
            this.pageChooseTemplet.Title = JTLib.cJTApplicationText.GetUserMessage("ORDERFROMTEMP");
            // 
            // btn_LOVequipment
            // 
            this.btn_LOVequipment.Location = new System.Drawing.Point(394, 150);
            this.btn_LOVequipment.Name = "button2";
            this.btn_LOVequipment.Size = new System.Drawing.Size(25, 20);
            this.btn_LOVequipment.TabIndex = 3;
            this.btn_LOVequipment.ToolTipTxt("ToolTipLOV");
            this.btn_LOVequipment.Image = LanviZo.cLanviZo.GetJTImage("LOV");
            this.btn_LOVequipment.Click += new System.EventHandler(this.button2_Click);
            // 
            // btn_LOVtemplet
            // 
            this.btn_LOVtemplet.Location = new System.Drawing.Point(394, 97);
            this.btn_LOVtemplet.Name = "button1";
            this.btn_LOVtemplet.Size = new System.Drawing.Size(25, 20);
            this.btn_LOVtemplet.TabIndex = 1;
            this.btn_LOVtemplet.ToolTipTxt("ToolTipLOV");
            this.btn_LOVtemplet.Image = LanviZo.cLanviZo.GetJTImage("LOV");
            this.btn_LOVtemplet.Click += new System.EventHandler(this.button1_Click);
            // 
            // tb_equipment
            // 
            this.tb_equipment.ToolTipTxt(JTLib.cJTApplicationText.GetUserMessage("LabelLOV"), true);
            this.tb_equipment.Location = new System.Drawing.Point(32, 151);
            this.tb_equipment.Name = "tb_equipment";
            this.tb_equipment.Properties.ReadOnly = true;
            this.tb_equipment.Size = new System.Drawing.Size(362, 20);
            this.tb_equipment.TabIndex = 2;
            this.tb_equipment.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_equipment_KeyDown);
            // 
            // label2
            // 
            this.label2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.label2.Location = new System.Drawing.Point(29, 135);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(181, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = JTLib.cJTApplicationText.GetUserMessage("EQUIPORDER");
            // 
            // tb_templet
            // 
            this.tb_templet.ToolTipTxt(JTLib.cJTApplicationText.GetUserMessage("LabelTemp"), true);
            this.tb_templet.Location = new System.Drawing.Point(32, 97);
            this.tb_templet.Name = "tb_templet";
            this.tb_templet.Properties.ReadOnly = true;
            this.tb_templet.Size = new System.Drawing.Size(362, 20);
            this.tb_templet.TabIndex = 0;
            this.tb_templet.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_templet_KeyDown);
            // 
            // label1
            // 
            this.label1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.label1.Location = new System.Drawing.Point(29, 81);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = JTLib.cJTApplicationText.GetUserMessage("CHOOSETEMP");
            // 
            // pageOptions
            // 
            this.pageOptions.Controls.Add(this.rg_woType);
            this.pageOptions.Description = JTLib.cJTApplicationText.GetUserMessage("ORDERHOW");
            this.pageOptions.Location = new System.Drawing.Point(0, 0);
            this.pageOptions.Name = "pageOptions";
            this.pageOptions.Size = new System.Drawing.Size(444, 341);
            this.pageOptions.TabIndex = 10;
            this.pageOptions.Title = JTLib.cJTApplicationText.GetUserMessage("NEWORDER");
            // 
            // rg_woType
            // 
            this.rg_woType.Location = new System.Drawing.Point(12, 80);
            this.rg_woType.Name = "rg_woType";
            this.rg_woType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("basic", JTLib.cJTApplicationText.GetUserMessage("NEWORDER1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("templet", JTLib.cJTApplicationText.GetUserMessage("NEWORDER2"))});
            this.rg_woType.SelectedIndex = 0;
            this.rg_woType.Width = 422;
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
            this.groupBox1.Text = JTLib.cJTApplicationText.GetUserMessage("OPTIONS");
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
            this.cb_basicOrder.Text = JTLib.cJTApplicationText.GetUserMessage("NEWORDER1");
            this.cb_basicOrder.UseVisualStyleBackColor = true;
            // 
            // cb_templetOrder
            // 
            this.cb_templetOrder.AutoSize = true;
            this.cb_templetOrder.Location = new System.Drawing.Point(31, 34);
            this.cb_templetOrder.Name = "cb_templetOrder";
            this.cb_templetOrder.Size = new System.Drawing.Size(124, 17);
            this.cb_templetOrder.TabIndex = 0;
            this.cb_templetOrder.Text = JTLib.cJTApplicationText.GetUserMessage("NEWORDER3");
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
            this.pageComplete.Title = JTLib.cJTApplicationText.GetUserMessage("ORDERCREATED");
            // 
            // cb_details
            // 
            this.cb_details.AutoSize = true;
            this.cb_details.Location = new System.Drawing.Point(201, 208);
            this.cb_details.Name = "cb_details";
            this.cb_details.TabIndex = 0;
            this.cb_details.Text = JTLib.cJTApplicationText.GetUserMessage("DETFORORDER");
            
            // 
            // pageWOText
            // 
            this.pageWOText.Controls.Add(this.rtb_WOtext);
            this.pageWOText.Description = JTLib.cJTApplicationText.GetUserMessage("DESCORDER");
            this.pageWOText.Location = new System.Drawing.Point(0, 0);
            this.pageWOText.Name = "pageWOText";
            this.pageWOText.Size = new System.Drawing.Size(444, 341);
            this.pageWOText.TabIndex = 14;
            this.pageWOText.Title = JTLib.cJTApplicationText.GetUserMessage("DESCORDER2");
            // 
            // rtb_WOtext
            // 
            this.rtb_WOtext.Location = new System.Drawing.Point(13, 71);
            this.rtb_WOtext.Name = "rtb_WOtext";
            this.rtb_WOtext.Size = new System.Drawing.Size(419, 169);
            this.rtb_WOtext.TabIndex = 0;
            this.rtb_WOtext.Text = "";
            this.rtb_WOtext.Font = new System.Drawing.Font("Courier New", (float) 9.0);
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
            this.label6.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.label6.Location = new System.Drawing.Point(29, 186);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(72, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = JTLib.cJTApplicationText.GetUserMessage("ONSKETDATE");
            // 
            // cWorkOrderWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 370);
            this.Controls.Add(this.workOrderWizard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "cWorkOrderWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = JTLib.cJTApplicationText.GetUserMessage("NEWWORKORDER");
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
		#endregion
	}
}
