/*
 * Guides the user through creating a work order, either from scratch ("basic") or from a template
 * plus a piece of equipment ("templet"). The BeforeSwitchPages handler drives the flow. On the
 * basic path it fills a one-row DataTable and creates the cJob when the user leaves the text page.
 * On the template path it creates the cJob as soon as a template and equipment are chosen, and
 * skips the header page. Both paths share dtJob, newJob and dsSavedJob, so each handler depends on
 * which path was taken. Saving and committing happen only in the Finish handler, which can then
 * open the new job's details. GetControllerConfigData reads optional per-field settings that shape
 * two of the header lookups.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using JTDBConn;
using JTLib;
using WELDEBEX;
using LanviZo;
using JTUserMessage;

using LanmeVia.Controls;
using QuadaNix;

namespace SeldaNex
{
	/// <summary>
	/// A wizard for aiding the user when creating a new work order.
	/// </summary>
	public class cWorkOrderWizard : cJTRibbonFormWindow
	{
		/// <summary>
		/// Set in the constructor before InitializeComponent; every lookup, query and cJob in the
		/// form uses this connection.
		/// </summary>
		private cDBConn conn;
		/// <summary>
		/// Set only by button1_Click. tb_templet is read-only, so its text is non-empty only after
		/// this node was set, and the ChooseTemplet check relies on that.
		/// </summary>
		private cNodeType nodeTemplet;
		/// <summary>
		/// Comes from the tree node in the constructor or from button2_Click; the template path
		/// passes it to cJob together with nodeTemplet.
		/// </summary>
		private cNodeType nodeEquipment;
		/// <summary>
		/// Filled through the out parameter of whichever cJob constructor ran; Finish reads
		/// Tables[0].Rows[0] from it to open the details.
		/// </summary>
		private DataSet dsSavedJob;
		/// <summary>
		/// Starts as the local seven-column table and is swapped for the job's history table once
		/// newJob exists, so Rows[0] refers to different tables before and after.
		/// </summary>
		private DataTable dtJob;
		/// <summary>
		/// Stays null until the first cJob is built; a non-null value stops a second job from being
		/// created when the user goes back and forward.
		/// </summary>
		private cJob newJob;


		#region Controls

		private LanmeVia.Controls.Wizard workOrderWizard;
		private LanmeVia.Controls.WizardPage pageOptions;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton cb_basicOrder;
		private System.Windows.Forms.RadioButton cb_templetOrder;
		private LanmeVia.Controls.WizardPage pageChooseTemplet;
		private cJTTextEdit tb_equipment;
		private SeldaNex.cJTLabel label2;
		private cJTTextEdit tb_templet;
		private cJTLookUpEdit cb_ansvarlig;
		private cJTLookUpEdit cb_utf_avd;
		private cJTLookUpEdit cb_prosjekt;
		private SeldaNex.cJTLabel label1;
		private SeldaNex.cJTButton btn_LOVequipment;
		private SeldaNex.cJTButton btn_LOVtemplet;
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
		private System.Windows.Forms.RichTextBox rtb_WOtext;
		private cJTLabel label6;
		private cJTLabel label7;
		private cJTLabel label8;
		private cJTLabel label9;
		private cJTDateEdit dateTimePicker1;
		/// <summary>
		/// Its item values "basic" and "templet" are what BeforeSwitchPages compares against;
		/// SelectedIndex 0 makes basic the default.
		/// </summary>
		private DevExpress.XtraEditors.RadioGroup rg_woType;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion


		/// <summary>
		/// Constructor for the class
		/// </summary>
		/// <param name="activeconn">Database Connection</param>
		/// <param name="jtnode">Selected node in the tree</param>
		public cWorkOrderWizard( cDBConn activeconn, cNodeType jtnode ) : base()
		{
			// The ribbon setup runs before InitializeComponent, and conn must be set before it,
			// because the designer code builds lookups and config queries with conn.
			InitializeRibbonForm("LOVSTD");

			conn = activeconn;

			InitializeComponent();

			// Column names match those of the job history table, so cJob can read the basic row
			// built here.
			dtJob = new DataTable();
			dtJob.Columns.Add("objid");
			dtJob.Columns.Add("navn");
			dtJob.Columns.Add("plan_dato");
			dtJob.Columns.Add("ansvarlig");
			dtJob.Columns.Add("utf_avd");
			dtJob.Columns.Add("prosjekt_k");
			dtJob.Columns.Add("tekst_id");

			// Replaces the title that InitializeComponent set.
			Text = cJTApplicationText.GetUserMessage("WizardWorkOrder");

			//Equipment is already given from the tree
			if (jtnode != null && jtnode.ObjectCategory == "U")
			{
				nodeEquipment = jtnode;
				// Only nodes with category "U" are taken as equipment. The name is copied to both
				// pages' equipment boxes, so either path starts with it filled in.
				tb_equipment.Text = cCommonSQL.EquipmentName(conn, nodeEquipment.NodeCode, false);
				tb_Eq.Text = tb_equipment.Text;
			}

			// Runs last, once all controls exist.
			AddRibbon();
		}


		#region Events

		private void wizard1_AfterSwitchPages( object sender, LanmeVia.Controls.Wizard.AfterSwitchPagesEventArgs e )
		{
			WizardPage current = workOrderWizard.Pages[e.NewIndex];

			if (current == pageComplete)
			{
				// Back is disabled on the last page because the order has already been created by
				// then.
				workOrderWizard.BackEnabled = false;
			}
		}

		private void wizard1_BeforeSwitchPages( object sender, LanmeVia.Controls.Wizard.BeforeSwitchPagesEventArgs e )
		{
			// Page order is Options, ChooseTemplet, WOHeader, WOText, Complete; the index jumps
			// below depend on it.
			WizardPage current = workOrderWizard.Pages[e.OldIndex];

			//Page for choosing basic or templet order -> page for chosing equipment with templet
			if (current == pageOptions &&  e.NewIndex > e.OldIndex)
			{
				// Each forward step from Options on the basic path adds another row, but only
				// Rows[0] is ever read or written.
				if ((string)rg_woType.EditValue == "basic")
				{
					// The basic path holds a single row; WOHeader and button3_Click write to
					// Rows[0], so that row must exist before those pages are used.
					dtJob.Rows.Add(dtJob.NewRow());

					//Set equipment from node
					if (nodeEquipment != null)
						dtJob.Rows[0]["objid"] = nodeEquipment.NodeCode;

					//Skip templet selection pages
					e.NewIndex += 1;
				}
			}

			//Page for chosing equipment with templet -> Set datatable 
			else if (current == pageChooseTemplet && e.NewIndex > e.OldIndex)
			{
				// Both boxes are read-only and filled only by the list buttons, so empty text
				// means nothing was picked.
				if (tb_equipment.Text == string.Empty || tb_templet.Text == string.Empty)
				{
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("JOBTEMPEQUIP") );
					// Cancelling keeps the wizard on the current page with its index unchanged.
					e.Cancel = true;
				}
				else
				{
					//Set date
					if (dateTimePicker1.EditValue != null)
						nodeTemplet.NodeDate = (DateTime)dateTimePicker1.EditValue;

					//Only create the job once (if user hits BACK and changes equipment)
					if (newJob == null)
					{
						// Once the job is built, dtJob is replaced by the job's history table, so
						// later writes go to the job's own data rather than the local table built
						// in the constructor.
						newJob = new cJob(conn, nodeTemplet, nodeEquipment, out dsSavedJob, true, "A");
						dtJob = null;
						dtJob = newJob.DSObject.Tables["t24jobb_historikk"];
					}

					//Skip the header page
					e.NewIndex += 1;
				}
			}

			//Page for inserting job header info
			else if (current == pageWOHeader)
			{
				//NEXT
				if (e.NewIndex > e.OldIndex)
				{
					//Check values
					if (tb_WOname.Text.Trim() == string.Empty || tb_Eq.Text.Trim() == string.Empty)
					{
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTVALIDFORM"));
						e.Cancel = true;
					}
					else if ((cb_ansvarlig.Text.Trim() == string.Empty || cb_prosjekt.Text.Trim() == string.Empty || cb_utf_avd.Text.Trim() == string.Empty ) && cStartData.NORLALIXAgresso)
					{
						// Under NORLALIXAgresso the responsible person, project and department are
						// also required, on top of the name and equipment.
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTVALIDFORM"));
						e.Cancel = true;
					}

					else
					{
						// These mandatory checks set Cancel but do not stop the assignments below,
						// so the row is filled even when the page switch is refused.
						if (cb_utf_avd.Mandatory && cb_utf_avd.Text.Trim() == string.Empty)
						{
							// label8 shows either the configured prompt or the default department
							// text, so the message names the field as the user sees it.
							cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MANDATORYFIELDINVALID", label8.Text));
							e.Cancel = true;
						}
						else if (cb_ansvarlig.Mandatory && cb_ansvarlig.Text.Trim() == string.Empty)
						{
							cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MANDATORYFIELDINVALID", label7.Text));
							e.Cancel = true;
						}

						//Set values
					
						dtJob.Rows[0]["navn"] = tb_WOname.Text;
						dtJob.Rows[0]["plan_dato"] = dtp_plannedDate.EditValue;
						dtJob.Rows[0]["ansvarlig"] = cb_ansvarlig.EditValue;
						dtJob.Rows[0]["utf_avd"] = cb_utf_avd.EditValue;
						dtJob.Rows[0]["prosjekt_k"] = cb_prosjekt.EditValue;						
					}
				}
				//BACK
				else
				{
					// Going back from WOHeader skips ChooseTemplet and lands on Options, since
					// WOHeader is only reached on the basic path.
					e.NewIndex -= 1;
				}
			}

			
			else if ( current == pageWOText )
			{
				// The job is created only once; on the template path newJob already exists here,
				// so only the description blob is written.
				if( newJob == null )
				{
					// Only the NORLALIXAgresso setup passes the description text into the job;
					// other setups pass an empty string and rely on the RTF blob below.
					if (cStartData.NORLALIXAgresso)
					{
						string sWoText;
						// The text passed to the job is capped at 600 characters: a 650-character
						// text keeps its first 600, a 20-character text is kept whole.
						if( rtb_WOtext.Text.Length < 600 )
							sWoText = rtb_WOtext.Text.Substring( 0 );
						else
							sWoText = rtb_WOtext.Text.Substring( 0, 600 );

						// Builds the job from the single basic row: the header values plus objid
						// from the tree or from button3_Click.
						newJob = new cJob(conn, dtJob.Rows[0], out dsSavedJob, "A", sWoText );
						
					}
					else
						newJob = new cJob(conn, dtJob.Rows[0], out dsSavedJob, "A", "" );

					dtJob = null;
					dtJob = newJob.DSObject.Tables["t24jobb_historikk"];
				}

				if( rtb_WOtext.Text.Trim().Length > 0 )
				{		
					
					// The RTF markup of the box is stored, not the plain text; the plain text is
					// only used to decide whether anything is written.
					MemoryStream stream = new MemoryStream();
					rtb_WOtext.SaveFile( stream, RichTextBoxStreamType.RichText );

					// The blob can only be stored once the job has a real object id; an empty id
					// or "0" skips the write.
					if (newJob.ObjectID.Length > 0 && newJob.ObjectID != "0")
					{
						// Runs every time the user leaves WOText, so going back and forward again
						// rewrites the stored RTF text.
						string retval = cDBDoc.UpdateBlobText(conn, ref stream, Convert.ToInt32(newJob.ObjectID), "T24JOBB_HISTORIKK", "TEKST", "rtf");
						// A failed blob write is thrown out of the page-switch handler; nothing in
						// this method catches it.
						if (retval != "OK")
							throw new cDBException(retval);
					}
				}
			}
		}
		
		private void workOrderWizard_Cancel(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Save and Commit run only in Finish, so cancelling never reaches them.
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// F9 in each of the three read-only boxes opens the same list as the button beside it.
		/// </summary>
		private void tb_templet_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if( e.KeyCode == Keys.F9 )
			{
				button1_Click(sender, e);
			}
		}

		private void tb_equipment_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if( e.KeyCode == Keys.F9 )
			{
				button2_Click(sender, e);
			}
		}

		private void tb_Eq_KeyDown( object sender, KeyEventArgs e )
		{
			if( e.KeyCode == Keys.F9 )
			{
				button3_Click( sender, e );
			}
		}

		/// <summary>
		/// Get LOV for folder_u
		/// </summary>
		/// <param name="sender">object</param>
		/// <param name="e">EventArgs</param>
		private void button2_Click( object sender, EventArgs e )
		{
			ArrayList arrNodes = null;

			// When the ExternalEquip parameter is "TekOk", the external equipment list is shown
			// directly. Otherwise ShowLOV gets "FOLDER_U", which matches none of its named types
			// and so opens the generic cLOV with an empty SQL.
			if (cStartData.GetJTParameter("ExternalEquip") == "TekOk")
			{
				TekOkLOV lov = new TekOkLOV(conn);
				if (lov.ShowDialog() == DialogResult.OK)
				{
					arrNodes = lov.ChosenNodes;
				}
			}
			else
			{
				 arrNodes = cWinFunctions.ShowLOV(conn, "", "FOLDER_U");
			}
				
			if(arrNodes != null )
			{
				// Only the first chosen node is used, even if the list returns several.
				nodeEquipment = (cNodeType) arrNodes[0];
				tb_equipment.Text = cCommonSQL.EquipmentName(conn, nodeEquipment.NodeCode, false);
			}
		}

		private void button1_Click( object sender, EventArgs e )
		{
			// "FOLDER_T" likewise reaches the generic cLOV branch of ShowLOV; a cancel returns
			// null and leaves the current template unchanged.
			ArrayList arrNodes = cWinFunctions.ShowLOV(conn, "", "FOLDER_T");
			if( arrNodes != null )
			{
				nodeTemplet = (cNodeType) arrNodes[0];
				tb_templet.Text = nodeTemplet.NodeName;
			}
		}

		/// <summary>
		/// LOV for choosing equipment
		/// </summary>
		/// <param name="sender">object</param>
		/// <param name="e">EventArgs</param>
		private void button3_Click( object sender, EventArgs e )
		{
			ArrayList arrEqu = null;

			if (cStartData.GetJTParameter("ExternalEquip") == "TekOk")
			{
				TekOkLOV lov = new TekOkLOV(conn);
				if (lov.ShowDialog() == DialogResult.OK)
				{
					arrEqu = lov.ChosenNodes;
				}
			}
			else
			{
				arrEqu = cWinFunctions.ShowLOV(conn, "", "FOLDER_U");
			}

			if (arrEqu != null)
			{
				cNodeType nodeEq = (cNodeType) arrEqu[0];

				//Make sure there is no equipment being created
				string sEqCategory = "";

				// Only sEqCategory is used here; the status string that GetText returns is
				// discarded.
				conn.GetText("select utstyr_k from utstyr where objid = " + nodeEq.NodeCode, ref sEqCategory);

				// AREA and EQUIPGROUP objects are refused as order equipment under NORLALIXAgresso
				// or the SK voucher setup; the row and field are then left unchanged.
				if ((sEqCategory == "AREA" || sEqCategory == "EQUIPGROUP") && (cStartData.NORLALIXAgresso || cStartData.GetJTParameter("Bilagsoppsett") == "SK"))
				{
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CANNOTMOVEOBJECT"), cStartData.JTFormTitle);
				}
				else
				{
					// Writes to Rows[0], so this relies on the row added when the basic path was
					// chosen.
					dtJob.Rows[0]["objid"] = nodeEq.NodeCode;
					tb_Eq.Text = cCommonSQL.EquipmentName(conn, nodeEq.NodeCode, false);
				}
			}
		}


		/// <summary>
		/// Start dialogue on new job if this option is chosen
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void workOrderWizard_Finish(object sender, System.EventArgs e)
		{
			//Save the new job
			if (newJob != null)
			{
				// Sets the capped text again at the end, so the template path, whose cJob got no
				// text, also carries it.
				if (cStartData.NORLALIXAgresso)
				{
					if (rtb_WOtext.Text.Length < 600)
						newJob.WoText = rtb_WOtext.Text.Substring(0);
					else
						newJob.WoText = rtb_WOtext.Text.Substring(0, 600);
				}

				// Save comes before Commit; the mail check and map insert after it read the saved
				// ids from the job's history table.
				newJob.Save();
				
				// Commits only after Save, so the ids read below are those of stored rows.
				conn.Commit();

				// Runs after the commit, with the saved job.
				cObjectForm.CheckAutoSendEMail(newJob);

				// objid is the equipment's id and objectid the order's (as InsertWorkOrder takes
				// them); the map is only told when the equipment id is positive.
				int nObjIdJOibHistorikk = cFunctions.ObjectIdToInt(newJob.DSObject.Tables["t24jobb_historikk"].Rows[0]["objid"]);
				int nObjIdUtstyr = cFunctions.ObjectIdToInt(newJob.DSObject.Tables["t24jobb_historikk"].Rows[0]["objectid"]);

				if (nObjIdJOibHistorikk > 0)
				{
					cISYWinMap.InsertWorkOrder(nObjIdJOibHistorikk, nObjIdUtstyr);
				}
			}

			//Open the job details if chosen
			if (cb_details.Checked)
			{
				// dsSavedJob is filled by the cJob constructor; opening details assumes a job was
				// created in this run.
				cNodeType jobNode = new cNodeType(conn, dsSavedJob.Tables[0].Rows[0], dsSavedJob.Tables[0].TableName);
				cJTEvent currevent = new cJTEvent();
				System.Collections.ArrayList arrToPass = new System.Collections.ArrayList();

				arrToPass.Add(jobNode);
				// Hands the new job's node to the "Get_Dialog" event as a one-element list.
				currevent.PerformEvent("Get_Dialog", arrToPass);
			}
		}

		#endregion



		#region Clean up

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on an explicit Dispose, not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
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
			this.dtp_plannedDate = new SeldaNex.cJTDateEdit();
			this.tb_WOname = new SeldaNex.cJTTextEdit();
			string s_prompt = string.Empty;
			string s_tooltip = string.Empty;
			string s_sqltekst = string.Empty;
			bool b_readonly = false;
			bool b_mandatory = false;
			if( GetControllerConfigData(ref s_prompt, ref s_tooltip, ref s_sqltekst, ref b_readonly, ref b_mandatory, "ansvarligwiz") )
			{
				this.cb_ansvarlig = new SeldaNex.cJTLookUpEdit(conn, s_sqltekst);
				this.cb_ansvarlig.ToolTip = s_tooltip;
				if( b_readonly )
				{
					this.cb_ansvarlig.Properties.ReadOnly = true;
				}
				if( b_mandatory )
				{
					this.cb_ansvarlig.Mandatory = true;
					this.cb_ansvarlig.BackColor = cJTWinLayout.Mandatory_BackColor;
				}
			}
			else // Default
				this.cb_ansvarlig = new SeldaNex.cJTLookUpEdit( conn, "select person_t from t146person where status is null or status in ('A') order by 1" );
			string s_prompt1 = string.Empty;
			s_tooltip = string.Empty;
			s_sqltekst = string.Empty;
			b_readonly = false;
			b_mandatory = false;
			if( GetControllerConfigData(ref s_prompt1, ref s_tooltip, ref s_sqltekst, ref b_readonly, ref b_mandatory, "utf_avd") )
			{
				this.cb_utf_avd = new SeldaNex.cJTLookUpEdit(conn, s_sqltekst);
				this.cb_utf_avd.ToolTip = s_tooltip;
				if( b_readonly )
				{
					this.cb_utf_avd.Properties.ReadOnly = true;
				}
				if( b_mandatory )
				{
					this.cb_utf_avd.Mandatory = true;
					this.cb_utf_avd.BackColor = cJTWinLayout.Mandatory_BackColor;
				}
			}
			else // Default
				this.cb_utf_avd = new SeldaNex.cJTLookUpEdit( conn, "select jobbkat_k kode, beskrivelse_lang navn from t23jobb_kategori where valid_departments and status in ('A') order by 2" );
			this.cb_prosjekt = new SeldaNex.cJTLookUpEdit( conn, "STDLOV_PROSJEKT_ACTIVE" );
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
			this.dateTimePicker1 = new SeldaNex.cJTDateEdit();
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
			this.workOrderWizard.Controls.Add( this.pageChooseTemplet );
			this.workOrderWizard.Controls.Add( this.pageWOHeader );
			this.workOrderWizard.Controls.Add( this.pageOptions );
			this.workOrderWizard.Controls.Add( this.pageWOText );
			this.workOrderWizard.Controls.Add( this.pageComplete );
			this.workOrderWizard.HeaderImage = ((System.Drawing.Image)(cLanviZo.GetJTImage( "isyJTSmall" )));
			this.workOrderWizard.Location = new System.Drawing.Point( 0, 0 );
			this.workOrderWizard.Name = "workOrderWizard";
			this.workOrderWizard.Pages.AddRange( new LanmeVia.Controls.WizardPage[] {
            this.pageOptions,
            this.pageChooseTemplet,
            this.pageWOHeader,
            this.pageWOText,
            this.pageComplete} );
			this.workOrderWizard.Size = new System.Drawing.Size( 444, 370 );
			this.workOrderWizard.TabIndex = 0;
			this.workOrderWizard.Finish += new System.EventHandler( this.workOrderWizard_Finish );
			this.workOrderWizard.AfterSwitchPages += new LanmeVia.Controls.Wizard.AfterSwitchPagesEventHandler( this.wizard1_AfterSwitchPages );
			this.workOrderWizard.BeforeSwitchPages += new LanmeVia.Controls.Wizard.BeforeSwitchPagesEventHandler( this.wizard1_BeforeSwitchPages );
			this.workOrderWizard.Cancel += new System.ComponentModel.CancelEventHandler( this.workOrderWizard_Cancel );
			// 
			// pageWOHeader
			// 
			this.pageWOHeader.Controls.Add( this.dtp_plannedDate );
			this.pageWOHeader.Controls.Add( this.tb_WOname );
			this.pageWOHeader.Controls.Add( this.cb_ansvarlig );
			this.pageWOHeader.Controls.Add( this.cb_utf_avd );
			if( cStartData.CheckModule( "PROSJEKT" ) )
			{
				this.pageWOHeader.Controls.Add( this.cb_prosjekt );
				this.pageWOHeader.Controls.Add( this.label9 );
			}
			this.pageWOHeader.Controls.Add( this.label8 );
			this.pageWOHeader.Controls.Add( this.label7 );
			this.pageWOHeader.Controls.Add( this.label5 );
			this.pageWOHeader.Controls.Add( this.label4 );
			this.pageWOHeader.Controls.Add( this.button3 );
			this.pageWOHeader.Controls.Add( this.tb_Eq );
			this.pageWOHeader.Controls.Add( this.label3 );
			this.pageWOHeader.Description = cJTApplicationText.GetUserMessage("WODETINFO");
			this.pageWOHeader.Location = new System.Drawing.Point(0, 0);
			this.pageWOHeader.Name = "pageWOHeader";
			this.pageWOHeader.Size = new System.Drawing.Size( 444, 341 );
			this.pageWOHeader.TabIndex = 13;
			this.pageWOHeader.Title = cJTApplicationText.GetUserMessage("LabelCreateWO");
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
			this.dtp_plannedDate.Properties.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.True;
			this.dtp_plannedDate.Properties.VistaEditTime = DevExpress.Utils.DefaultBoolean.True;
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
			this.label9.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.label9.Location = new System.Drawing.Point(250, 237);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(72, 13);
			this.label9.TabIndex = 9;
			this.label9.Text = cJTApplicationText.GetUserMessage("GetPROSJ") + ":";
			// 
			// label8
			// 
			this.label8.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.label8.Location = new System.Drawing.Point(250, 186);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(72, 13);
			this.label8.TabIndex = 8;
			if( s_prompt1 != string.Empty )
			{
				this.label8.Text = s_prompt1 + ":";
			}
			else
			{
				this.label8.Text = cJTApplicationText.GetUserMessage("MExecDep") + ":";
			}
			// 
			// label7
			// 
			this.label7.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.label7.Location = new System.Drawing.Point(29, 237);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(72, 13);
			this.label7.TabIndex = 7;
			if( s_prompt != string.Empty )
			{
				this.label7.Text = s_prompt + ":";
			}
			else
			{
				this.label7.Text = cJTApplicationText.GetUserMessage("ANSVARLIG") + ":";
			}
			// 
			// label5
			// 
			this.label5.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.label5.Location = new System.Drawing.Point(29, 186);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(72, 13);
			this.label5.TabIndex = 10;
			this.label5.Text = cJTApplicationText.GetUserMessage("PLANNEDDATE");
			// 
			// label4
			// 
			this.label4.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.label4.Location = new System.Drawing.Point(29, 81);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(112, 13);
			this.label4.TabIndex = 9;
			this.label4.Text = cJTApplicationText.GetUserMessage("WONAME");
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(394, 150);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(25, 20);
			this.button3.TabIndex = 3;
			this.button3.Image = ((System.Drawing.Image)(cLanviZo.GetJTImage( "LOV" )));
			this.button3.ToolTipTxt("ToolTipLOV");
			this.button3.Click += new System.EventHandler( this.button3_Click );
			// 
			// tb_Eq
			// 
			this.tb_Eq.Location = new System.Drawing.Point(32, 151);
			this.tb_Eq.Name = "tb_Eq";
			this.tb_Eq.KeyDown += new System.Windows.Forms.KeyEventHandler( this.tb_Eq_KeyDown );
			this.tb_Eq.ToolTipTxt(cJTApplicationText.GetUserMessage("LabelLOV"),true);
			this.tb_Eq.Properties.ReadOnly = true;
			this.tb_Eq.Size = new System.Drawing.Size( 362, 20 );
			this.tb_Eq.TabIndex = 2;
			// 
			// label3
			// 
			this.label3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.label3.Location = new System.Drawing.Point(29, 135);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(181, 13);
			this.label3.TabIndex = 6;
			this.label3.Text = cJTApplicationText.GetUserMessage("EQUIPORDER");
			// 
			// pageChooseTemplet
			// 
			this.pageChooseTemplet.Controls.Add( this.label6 );
			this.pageChooseTemplet.Controls.Add( this.dateTimePicker1 );
			this.pageChooseTemplet.Controls.Add( this.btn_LOVequipment );
			this.pageChooseTemplet.Controls.Add( this.btn_LOVtemplet );
			this.pageChooseTemplet.Controls.Add( this.tb_equipment );
			this.pageChooseTemplet.Controls.Add( this.label2 );
			this.pageChooseTemplet.Controls.Add( this.tb_templet );
			this.pageChooseTemplet.Controls.Add( this.label1 );
			this.pageChooseTemplet.Description = cJTApplicationText.GetUserMessage("DATAORDER");
			this.pageChooseTemplet.Location = new System.Drawing.Point(0, 0);
			this.pageChooseTemplet.Name = "pageChooseTemplet";
			this.pageChooseTemplet.Size = new System.Drawing.Size( 444, 341 );
			this.pageChooseTemplet.TabIndex = 11;
			this.pageChooseTemplet.Title = cJTApplicationText.GetUserMessage("WOFROMTEMP");
			// 
			// btn_LOVequipment
			// 
			this.btn_LOVequipment.Location = new System.Drawing.Point(394, 150);
			this.btn_LOVequipment.Name = "button2";
			this.btn_LOVequipment.Size = new System.Drawing.Size(25, 20);
			this.btn_LOVequipment.TabIndex = 3;
			this.btn_LOVequipment.Image = ((System.Drawing.Image)(cLanviZo.GetJTImage( "LOV" )));
			this.btn_LOVequipment.ToolTipTxt("ToolTipLOV");
			this.btn_LOVequipment.Click += new System.EventHandler( this.button2_Click );
			// 
			// btn_LOVtemplet
			// 
			this.btn_LOVtemplet.Location = new System.Drawing.Point(394, 97);
			this.btn_LOVtemplet.Name = "button1";
			this.btn_LOVtemplet.Size = new System.Drawing.Size(25, 20);
			this.btn_LOVtemplet.TabIndex = 1;
			this.btn_LOVtemplet.Image = ((System.Drawing.Image)(cLanviZo.GetJTImage( "LOV" )));
			this.btn_LOVtemplet.ToolTipTxt("ToolTipLOV");
			this.btn_LOVtemplet.Click += new System.EventHandler( this.button1_Click );
			// 
			// tb_equipment
			// 
			this.tb_equipment.Location = new System.Drawing.Point(32, 151);
			this.tb_equipment.Name = "tb_equipment";
			this.tb_equipment.KeyDown += new System.Windows.Forms.KeyEventHandler( this.tb_equipment_KeyDown );
			this.tb_equipment.Properties.ReadOnly = true;
			this.tb_equipment.ToolTipTxt(cJTApplicationText.GetUserMessage("LabelLOV"), true);
			this.tb_equipment.Size = new System.Drawing.Size(362, 20);
			this.tb_equipment.TabIndex = 2;
			// 
			// label2
			// 
			this.label2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.label2.Location = new System.Drawing.Point(29, 135);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(181, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = cJTApplicationText.GetUserMessage("EQUIPORDER");
			// 
			// tb_templet
			// 
			this.tb_templet.Location = new System.Drawing.Point(32, 97);
			this.tb_templet.Name = "tb_templet";
			this.tb_templet.KeyDown += new System.Windows.Forms.KeyEventHandler( this.tb_templet_KeyDown );
			this.tb_templet.Properties.ReadOnly = true;
			this.tb_templet.Size = new System.Drawing.Size(362, 20);
			this.tb_templet.ToolTipTxt(cJTApplicationText.GetUserMessage("LabelTemp"),true);
			this.tb_templet.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.label1.Location = new System.Drawing.Point(29, 81);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(84, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = cJTApplicationText.GetUserMessage("CHOOSETEMP");
			// 
			// pageOptions
			// 
			this.pageOptions.Controls.Add( this.rg_woType );
			this.pageOptions.Description = cJTApplicationText.GetUserMessage("WOHOW");
			this.pageOptions.Location = new System.Drawing.Point(0, 0);
			this.pageOptions.Name = "pageOptions";
			this.pageOptions.Size = new System.Drawing.Size( 444, 341 );
			this.pageOptions.TabIndex = 10;
			this.pageOptions.Title = cJTApplicationText.GetUserMessage("LabelNewWO");
			// 
			// rg_woType
			// 
			this.rg_woType.Location = new System.Drawing.Point(12, 80);
			this.rg_woType.Width = 422;
			this.rg_woType.Name = "rg_woType";
			this.rg_woType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {     new DevExpress.XtraEditors.Controls.RadioGroupItem("basic", cJTApplicationText.GetUserMessage("NEWWOORDER1")), new DevExpress.XtraEditors.Controls.RadioGroupItem("templet", cJTApplicationText.GetUserMessage("NEWWOORDER2"))});
			this.rg_woType.SelectedIndex = 0;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add( this.cb_basicOrder );
			this.groupBox1.Controls.Add( this.cb_templetOrder );
			this.groupBox1.Location = new System.Drawing.Point(12, 80);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size( 420, 118 );
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = cJTApplicationText.GetUserMessage("OPTIONS");
			// 
			// cb_basicOrder
			// 
			this.cb_basicOrder.AutoSize = true;
			this.cb_basicOrder.Checked = true;
			this.cb_basicOrder.Location = new System.Drawing.Point(31, 66);
			this.cb_basicOrder.Name = "cb_basicOrder";
			this.cb_basicOrder.Size = new System.Drawing.Size( 175, 17 );
			this.cb_basicOrder.TabIndex = 1;
			this.cb_basicOrder.TabStop = true;
			this.cb_basicOrder.Text = cJTApplicationText.GetUserMessage("NEWORDER1");
			this.cb_basicOrder.UseVisualStyleBackColor = true;
			// 
			// cb_templetOrder
			// 
			this.cb_templetOrder.AutoSize = true;
			this.cb_templetOrder.Location = new System.Drawing.Point(31, 34);
			this.cb_templetOrder.Name = "cb_templetOrder";
			this.cb_templetOrder.Size = new System.Drawing.Size( 124, 17 );
			this.cb_templetOrder.TabIndex = 0;
			this.cb_templetOrder.Text = cJTApplicationText.GetUserMessage("NEWORDER3");
			this.cb_templetOrder.UseVisualStyleBackColor = true;
			// 
			// pageComplete
			// 
			this.pageComplete.Controls.Add( this.cb_details );
			this.pageComplete.Location = new System.Drawing.Point(0, 0);
			this.pageComplete.Name = "pageComplete";
			this.pageComplete.Size = new System.Drawing.Size( 444, 341 );
			this.pageComplete.Style = LanmeVia.Controls.WizardPageStyle.Finish;
			this.pageComplete.TabIndex = 12;
			this.pageComplete.Title = cJTApplicationText.GetUserMessage("WOCREATED");
			// 
			// cb_details
			// 
			this.cb_details.AutoSize = true;
			this.cb_details.Location = new System.Drawing.Point(201, 208);
			this.cb_details.Name = "cb_details";
			this.cb_details.TabIndex = 0;
			this.cb_details.Text = cJTApplicationText.GetUserMessage("DETFORWO");
			if( cStartData.CustomerID == "1083" )
			{
				cb_details.Checked = true;
				cb_details.Enabled = false;
			}
			// 
			// pageWOText
			// 
			this.pageWOText.Controls.Add( this.rtb_WOtext );
			this.pageWOText.Description = cJTApplicationText.GetUserMessage("DESCWO");
			this.pageWOText.Location = new System.Drawing.Point(0, 0);
			this.pageWOText.Name = "pageWOText";
			this.pageWOText.Size = new System.Drawing.Size( 444, 341 );
			this.pageWOText.TabIndex = 14;
			this.pageWOText.Title = cJTApplicationText.GetUserMessage("DESCWO2");
			// 
			// rtb_WOtext
			// 
			this.rtb_WOtext.Location = new System.Drawing.Point(13, 71);
			this.rtb_WOtext.Name = "rtb_WOtext";
			this.rtb_WOtext.Size = new System.Drawing.Size(419, 169);
			this.rtb_WOtext.TabIndex = 0;
			this.rtb_WOtext.Text = "";
			this.rtb_WOtext.Font = new System.Drawing.Font( "Courier New", 9F );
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
			this.label6.Text = cJTApplicationText.GetUserMessage("PLANNEDDATE");
			// 
			// cWorkOrderWizard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(444, 420);
			this.Controls.Add( this.workOrderWizard );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "cWorkOrderWizard";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = cJTApplicationText.GetUserMessage("NEWWORKORDER");
			this.workOrderWizard.ResumeLayout( false );
			this.pageWOHeader.ResumeLayout( false );
			this.pageWOHeader.PerformLayout();
			this.pageChooseTemplet.ResumeLayout( false );
			this.pageChooseTemplet.PerformLayout();
			this.pageOptions.ResumeLayout( false );
			this.groupBox1.ResumeLayout( false );
			this.groupBox1.PerformLayout();
			this.pageComplete.ResumeLayout( false );
			this.pageComplete.PerformLayout();
			this.pageWOText.ResumeLayout( false );
			this.ResumeLayout( false );

		}
		#endregion

		#endregion

		/// <summary>
		/// Helper method to get control properties from the database
		/// </summary>
		/// <param name="s_prompt">Prompt text</param>
		/// <param name="s_tooltip">Tooltip text</param>
		/// <param name="s_sqltekst">Sql text</param>
		/// <param name="s_fieldname">Fieldname</param>
		/// <param name="b_readonly">Controls if the textbox is readonly</param>
		/// <param name="b_mandatory">Controls if the value is mandatory</param>
		private bool GetControllerConfigData( ref string s_prompt, ref string s_tooltip, ref string s_sqltekst, ref bool b_readonly, ref bool b_mandatory, string s_fieldname )
		{
			// Returns true only when exactly one settings row was read. InitializeComponent then
			// builds the lookup from the row's lovsql and applies read-only and mandatory;
			// otherwise it falls back to its built-in query.
			bool bRetVal = false;
			try
			{
				DataTable dtInfo = new DataTable();
				// The language suffix picks which prompt and tooltip columns are read. The field
				// name is quoted with doubled single quotes and compared in upper case, so
				// "UTF_AVD" and "utf_avd" match the same row.
				string sSQL = "select ledetekst_" + cStartData.LangSuffix + ", tooltip_" + cStartData.LangSuffix + 
					", lovsql, felttype, obligatorisk from objektledetekster " +
					"where kategori = 'J' and variant = 'PLAN' " +
					"and upper(feltnavn) = upper('" + (s_fieldname ?? string.Empty).Replace("'", "''") + "')";
				// A non-OK status is turned into an exception so that it ends in the same false
				// return as a missing row.
				string sMessage = conn.GetDataTable(ref dtInfo, sSQL);

				if (sMessage != "OK")
				{
					throw new cDBException(sMessage);
				}

				// Exactly one config row is expected; none or several throws and falls back to the
				// defaults.
				if (dtInfo.Rows.Count != 1)
				{
					// Thrown without a message only to reach the catch below.
					throw new cDBException();
				}
				s_prompt = dtInfo.Rows[0]["ledetekst_" + cStartData.LangSuffix].ToString();
				s_tooltip = dtInfo.Rows[0]["tooltip_" + cStartData.LangSuffix].ToString();
				s_sqltekst = dtInfo.Rows[0]["lovsql"].ToString();
				string s_felttype = dtInfo.Rows[0]["felttype"].ToString();
				// A field type containing "_RO" makes the control read-only; an obligatorisk value
				// containing "J" makes it mandatory.
				if( s_felttype.IndexOf("_RO") > -1 )
				{
					b_readonly = true;
				}
				string s_obligatorisk = dtInfo.Rows[0]["obligatorisk"].ToString();
				if( s_obligatorisk.IndexOf("J") > -1 )
				{
					b_mandatory = true;
				}
				bRetVal = true;
			}
			catch
			{
				// Any failure, including a missing column, returns false. Outputs assigned before
				// the failure keep their new values; s_prompt, for example, is set first and still
				// feeds label7 or label8.
				bRetVal = false;
			}
			return bRetVal;
		}
	}
}
