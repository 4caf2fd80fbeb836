/*
 * Builds and runs the administration form for one database user (category "B") or one privilege
 * profile (category "P") stored as a row of table t11bruker. The constructor either creates an
 * empty record through NewData or loads one through the base data object. It then builds one of
 * two layouts: a vertical grid with stacked detail grids when module ISYEIENDOM is active, or
 * labelled lookups and checkboxes grouped by module otherwise. Every editor it creates is recorded
 * in shared ArrayLists, so SetReadOnly, SetReadWrite, MakeWritable and PostData can switch or
 * flush them together. Save works only for the database owner. It can ask for a new id and a
 * password, saves inside a transaction, creates or deletes the database account, and for profiles
 * re-saves every linked user. Binding, unbinding, creating and deleting raise
 * jtuserprofilechanged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using JTDBConn;
using LanviZo;
using JTLib;
using JTReports;
using WELDEBEX;
using JTUserMessage;
using JTWin32;
using SeldaNex.ISYControls;
using QuadaNix;

namespace SeldaNex
{
	/// <summary>
	/// Form for one t11bruker record. It relies on the base cForm for FormDataSet, dbval_object,
	/// FormCategory, NewData and GetData, and adds the user-specific layout, the read-only
	/// switching and the save rules on top of them.
	/// </summary>
	public class cUserForm : cForm
	{
		/// <summary>
		/// Set by the row-deleted grid handler. It makes AskSaveChanges report a change even when
		/// FormDataSet.HasChanges() is false, and AskSaveChanges clears it as soon as it has read
		/// it.
		/// </summary>
		private bool b_gridviewisdirty = false;
		/// <summary>
		/// True until the record has been saved once. While true, the id text box is editable, the
		/// profile controls are disabled, and Save asks for an id and password and creates the
		/// database account. Save can also set it to true when an existing user is missing from the
		/// database, and resets it after the first successful save.
		/// </summary>
		private bool b_newuser = false;
		/// <summary>
		/// Stays false until the vertical grid first paints. Until then cUserForm_EditValueChanged
		/// ignores profile edits, so values pushed in by data binding while the form is being built
		/// do not trigger profile assignment.
		/// </summary>
		private bool b_profilepainted = false;

		/// <summary>
		/// Connection passed to the constructor. Lookups, transactions and the cUser helpers use
		/// it, except the role query in gridpriv_jttoolbarclicked, which goes through
		/// cActiveConn.ActiveConn.
		/// </summary>
		private cDBConn activeconn;

		/// <summary>
		/// Local reference to FormDataSet. It is refreshed by GetData and passed by ref to the
		/// detail grids and to cUser.InsertUserID and InsertPassword, which may write into it.
		/// </summary>
		private DataSet ds_object;

		/// <summary>
		/// Every privilege lookup. SetReadOnly disables all of them and SetReadWrite enables them
		/// again.
		/// </summary>
		private ArrayList a_ROlookUp;
		/// <summary>
		/// Every bound BoolCharCheckEdit, switched together with the lookups by SetReadOnly and
		/// SetReadWrite.
		/// </summary>
		private ArrayList a_ROchbox;
		/// <summary>
		/// Every detail grid in either layout. SetReadOnly and SetReadWrite, PostData (which
		/// flushes pending edits) and UpdateData (which refreshes the views) all loop over this
		/// list.
		/// </summary>
		private ArrayList a_detgrids;
		/// <summary>
		/// Controls disabled while a new record or a profile is shown. MakeWritable enables them
		/// again after the first successful save, choosing the property to change from each
		/// control's runtime type name.
		/// </summary>
		private ArrayList a_newuserctr;

		/// <summary>
		/// Scratch references reused by every builder method. Each builder assigns one, configures
		/// it, adds it to a group and then sets it back to null before building the next control.
		/// </summary>
		private cJTLabel lbl = null;
		private cJTTextEdit txt = null;
		private GroupControl grp = null;
		private cUserForm.BoolCharCheckEdit chBox = null;
		private cJTLookUpEdit lookUp = null;
		/// <summary>
		/// Kept after building for two reasons: the constructor makes it read-only when the status
		/// is "I", and Save reads its value as the status before saving. It exists only in the
		/// classic layout.
		/// </summary>
		private cJTLookUpEdit lookUp_status = null;
		private cJTButton button = null;
		/// <summary>
		/// Created only when JOBBORDRE is visible. It then holds a general tab, which becomes
		/// maincontrol, and a job tab, which AddJobSetting fills.
		/// </summary>
		private cJTXtraTabControl formtabcontrol = null;
		/// <summary>
		/// Parent of the privilege groups in the classic layout: either maintabpage or a panel that
		/// fills the form. Lookups such as Controls["grp_profil"] and Controls["grp_rettigheter"]
		/// search this control.
		/// </summary>
		private Control maincontrol = null;
		private cJTXtraTabPage maintabpage = null;
		private cJTXtraTabPage jobtabpage = null;
		private cJTDevExToolStrip det_tstr = null;
		private cJTPanelControl pan_main = null;

		/// <summary>
		/// Not null only in the ISY layout. SetProfileUser, SetSingleUser, SetReadOnly,
		/// SetReadWrite and Save all branch on whether it is null.
		/// </summary>
		QuadaNix.ISYControls.ISYVerticalGrid vgrid = null;

		/// <summary>
		/// ISY-layout grids. gridadmomr and gridbok stay null unless ADMKODER or BOKER is visible,
		/// which is why Save checks them for null before closing their editors.
		/// </summary>
		cJTDetailGridControl gridpriv = null;
		cJTDetailGridControl gridomr = null;
		cJTDetailGridControl gridadmomr = null;
		cJTDetailGridControl gridbok = null;
		cJTDetailGridControl gridavd = null;
		cJTDetailGridControl gridobj = null;

		/// <summary>
		/// The same DataSet as ds_object, under a second name. It is passed by ref to the
		/// model-based grid constructors and read by the toolbar handlers.
		/// </summary>
		private DataSet _DataModel;

		/// <summary>
		/// Layout cursor for the classic layout. GenerateForm moves it past the header group and
		/// then resets it to 10 for positions inside maincontrol. AddModuleSettings places
		/// grp_rettigheter at iTop + 10 and then adds that group's height.
		/// </summary>
		private int iTop = 50;
		private int iLeft = 10;

		private string s_objectid;
		/// <summary>
		/// Database account name (brukerid) of the record. It is read after loading, can be
		/// replaced in Save from the id input box, and is used in delete prompts, password changes
		/// and profile propagation.
		/// </summary>
		private string s_currentDBID;

		/// <summary>
		/// Raised with cJTEventArgs types "New", "Delete", "Bind" and "Free". The last two carry
		/// the profile id and the user object id, so listeners can move nodes between a profile and
		/// its users.
		/// </summary>
		public event EventHandler jtuserprofilechanged;

		public string Objectid
		{
			get { return s_objectid; }
			set { s_objectid = value; }
		}

		/// <summary>
		/// Tildeler og henter brukerens rettigheter til og oppretter en ny bruker.
		/// </summary>
		/// <example>
		/// <code>
		/// WELDEBEX.cUser user = new cUser( conn);
		/// string s_resp = user.GetData( "1234567890123456789012345678901234567890");
		/// s_resp = user.Save();
		/// </code>
		/// </example>
		/// <param name="conn">En åpen databaseforbindelse</param>
		/// <param name="jtnode">Objektet brukeren skal hente egenskaper fra</param>
		/// <param name="s_category">Flagg om det er brukeren eller en profil som skal hentes</param>
		/// <param name="s_event">Behandlingshendelsen som ligger til grunn for kallet</param>
		public cUserForm( cDBConn conn, cNodeType jtnode, string s_category, string s_event) : base ( conn, jtnode, s_category, s_event)
		{
			// initierer arraylists

			b_usedetpanel = false;

			// These lists must exist before any builder runs, because every builder adds to them.
			a_detgrids = new ArrayList();
			a_ROlookUp = new ArrayList();
			a_ROchbox = new ArrayList();
			a_newuserctr = new ArrayList();

			activeconn = conn;
			// starter tilordning av brukerattributter

			if ( s_event.Substring( 0, 3 ) == "New" ) // opprettelse av ny bruker eller profil
			{
				// Any s_event that starts with "New" creates a record. "New_User" gives category
				// "B" and "New_Profile" gives "P"; other "New..." values keep the category set by
				// the base class. s_event must be at least three characters long, or Substring
				// throws.
				if ( s_event == "New_User" ) { FormCategory = "B"; }
				else if ( s_event == "New_Profile" ) { FormCategory = "P"; }

				b_newuser = true;

				// Creating a record needs the update privilege on "brukere". Without it the user
				// is told and an exception stops construction, so no form is returned.
				if ( ! cStartData.CheckUpdatePriv( "brukere") ) // er ikke bruker brukeradministrator
				{
					cUserMessage.ShowMessage( cJTApplicationText.GetUserMessage( "NOTPRIV"));
					throw new Exception( "NoPrivilegies");
				}

				// The NewData override reports a failed insert as a message rather than an
				// exception. If the node passed in is a profile node (ObjectCategory "P"), the new
				// user is then tied straight to profile ObjectCatType2.
				NewData( FormCategory, FormObjectID); // oppretter tom innholsddatamodell

				// er det ny bruker - tildel egenskaper fra profil med samme id hvis den finnes
				if ( jtnode != null && jtnode.ObjectCategory == "P" ) { ((cUser) dbval_object).AssUserWithProfile( jtnode.ObjectCatType2, true); }
			}
			else // se på eksisterende bruker eller profil - henter egenskaper fra databasen
			{
				// Existing records are loaded by NodeCode. With a null node, nothing is loaded
				// into the data set.
				if ( jtnode != null ) { this.dbval_object.GetData( jtnode.NodeCode); }
			}
			// setter lokal pekere til databasetabellene
			this.ds_object = this.FormDataSet;

			this._DataModel = this.ds_object;

			// Assumes t11bruker holds at least one row after loading or creating, because the code
			// reads Rows[0] here and in many later places.
			this.s_currentDBID = this.ds_object.Tables["t11bruker"].Rows[0]["brukerid"].ToString();

			// Chooses between the two layouts. The ISY branch builds none of the classic groups,
			// so lookUp_status, maincontrol and grp_rettigheter stay null there.
			if (cStartData.CheckModule("ISYEIENDOM")) { GenerateFormISY(); }
			else
			{
				// GenerateForm must run first, because it creates maincontrol. AddModuleSettings
				// then creates grp_rettigheter inside it, and AddAreaSettings extends that group,
				// so the three calls depend on this order.
				GenerateForm( this.FormCategory);

				// An inactive user (status "I") gets a locked status lookup on this form.
				if ( this.ds_object.Tables["t11bruker"].Rows.Count > 0 && this.ds_object.Tables["t11bruker"].Rows[0]["status"].ToString() == "I" )
				{
					this.lookUp_status.Properties.ReadOnly = true;
				}

				AddModuleSettings();

				if ( CheckVisible( "UTSTYR" ) ) { AddAreaSettings(); }

			}
			// A loaded record with a non-empty profil value is treated as bound to a profile,
			// which makes all privilege editors read-only. Any other loaded record is editable.
			if ( this.dbval_object.ObjectFound ) // viser egenskapene forutsatt at de oppdateres riktig
			{
				if ( this.dbval_object.DSObject.Tables["t11bruker"].Rows[0]["profil"].ToString() != null
				     && this.dbval_object.DSObject.Tables["t11bruker"].Rows[0]["profil"].ToString() != string.Empty )
				{ SetProfileUser();	}
				else {	SetSingleUser(); }
			}


			// In the ISY layout, anyone other than the database owner sees every privilege editor
			// read-only, whatever SetProfileUser or SetSingleUser did before.
			if (cStartData.CheckModule("ISYEIENDOM")) { if (cStartData.JTUser != cStartData.DBOwner.ToUpper()) { SetReadOnly(); } }
		}

		private void GenerateFormISY()
		{
			// Only cDBException is caught, and it is shown as a message. Because the groups are
			// added to the panel at the end, a failure part-way through leaves none of them on the
			// form.
			try
			{
				// These two flags decide which optional area grids are built and how tall each
				// stacked group in the middle column is.
				bool isadm = CheckVisible("ADMKODER");
				bool bok = CheckVisible("BOKER");
				this.iformwidth = 1350;
				this.iformheight = 925;
				// The form is made taller than iformheight so that the columns of height 1050 fit:
				// the vertical grid at x 10, the area groups at x 470 and the privilege group at x
				// 940.
				this.Size = new Size(1350, 1200);

				pan_main = new cJTPanelControl();
				pan_main.Name = "pan_main";
				pan_main.Dock = DockStyle.Fill;

				// Vertical grid showing the t11bruker row. Its "roller" row has a child row
				// "r_profil", whose lookup editor is hooked to cUserForm_EditValueChanged below.
				vgrid = new QuadaNix.ISYControls.ISYVerticalGrid("BRUKERADMIN");
				vgrid.Name = "vgrid";
				vgrid.SetDataSource(_DataModel, "t11bruker");
				vgrid.Location = new Point(10, 10);
				vgrid.Size = new Size(450, 1050);
				((cJTRepositoryItemLookUpEditor)vgrid.VerticalGridControl.Rows["roller"].ChildRows["r_profil"].Properties.RowEdit).EditValueChanged += new EventHandler(cUserForm_EditValueChanged);
				// The first paint sets b_profilepainted, which lets profile changes through to the
				// handler.
				vgrid.Paint += new PaintEventHandler(vgrid_Paint);


				XtraUserControl gridctl = new XtraUserControl();
				gridctl.Name = "gridctl";
				// Role grid built on the shared data model. Its toolbar gets a "ShowPriv" entry,
				// and the entries "NewRel" and "Delete" are hidden.
				gridpriv = new cJTDetailGridControl(ref this._DataModel, "ISY_ROLLER", ref gridctl, "TABELLERFORROLLER", false, true);


				// With HandleToolbarEvent false, toolbar clicks are raised as jttoolbarclicked and
				// handled by gridpriv_jttoolbarclicked instead of by the grid itself.
				gridpriv.HandleToolbarEvent = false;
				gridpriv.AddToolbarItem("ShowPriv", cJTApplicationText.GetUserMessage("MSearch_ShowDetails"), "ZoomIn");
				gridpriv.HideToolbarItem("NewRel");
				gridpriv.HideToolbarItem("Delete");
				gridpriv.jttoolbarclicked += new EventHandler(gridpriv_jttoolbarclicked);

				gridpriv.Name = "gridpriv";
				gridpriv.ShowGridGroupPanel = false;
				gridpriv.HandleToolbarEvent = false;
				gridctl.Dock = DockStyle.Fill;

				GroupControl grp = new GroupControl();
				grp.Name = "grp_priv";
				grp.Size = new Size(450, 1050);
				grp.Location = new Point(940, 10);
				grp.Text = cJTApplicationText.GetUserMessage("TAB_PRIVS_TEXT");

				grp.Controls.Add(gridctl);

				this.a_detgrids.Add(gridpriv);
				
				// Height of each group slot in the middle column: 210 when both optional grids are
				// shown, 262 when one is, 350 when neither is. Example with both shown: the groups
				// start at y 10, 220, 430, 640 and 850, each 200 high.
				int hgtgrp = 210;
				if (isadm && bok) { hgtgrp = 210; }
				else if (bok || isadm) { hgtgrp = 262; }
				else { hgtgrp = 350; }

				XtraUserControl gridctl2 = new XtraUserControl();
				gridctl2.Name = "gridctl2";

				// Area-privilege grid "PRIV_O_U" for object type "B", loaded through the
				// connection into ds_object.
				gridomr = new cJTDetailGridControl(activeconn, ref ds_object, this.s_objectid, "B", "", "PRIV_O_U", false, 815, false, ref gridctl2);
				gridomr.Name = "gridomr";
				gridomr.ShowGridGroupPanel = false;
				gridctl2.Dock = DockStyle.Fill;
				gridomr.DBValObject = this.dbval_object;

				GroupControl grp2 = new GroupControl();
				grp2.Name = "grp_omr";
				grp2.Size = new Size(450, hgtgrp - 10);
				grp2.Location = new Point(470, 10);
				grp2.Text = cJTApplicationText.GetMenuText("MAreaPriv");
				grp2.Controls.Add(gridctl2);

				this.a_detgrids.Add(gridomr);

				// Running y position for the next stacked group. It starts one slot below the
				// first group and grows by hgtgrp after each group placed. Example with neither
				// optional grid: department at 360, other objects at 710.
				int hgtgrp3 = hgtgrp + 10;
				GroupControl grp3 = null;
				if (isadm)
				{
					XtraUserControl gridctl3 = new XtraUserControl();
					gridctl3.Name = "gridctl3";
					gridadmomr = new cJTDetailGridControl(activeconn, ref ds_object, this.s_objectid, "B", "", "PRIV_O_ADM", false, 815, false, ref gridctl3);
					gridadmomr.Name = "gridadmomr";
					gridadmomr.ShowGridGroupPanel = false;
					gridctl3.Dock = DockStyle.Fill;
					gridadmomr.DBValObject = this.dbval_object;

					grp3 = new GroupControl();
					grp3.Name = "grp_admomr";
					grp3.Size = new Size(450, hgtgrp - 10);
					grp3.Location = new Point(470, hgtgrp3);
					hgtgrp3 += hgtgrp;
					grp3.Text = cJTApplicationText.GetMenuText("MAdmAreaPriv");
					grp3.Controls.Add(gridctl3);

					this.a_detgrids.Add(gridadmomr);
				}
				
				GroupControl grp4 = null;
				if (bok)
				{
					XtraUserControl gridctl4 = new XtraUserControl();
					gridctl4.Name = "gridctl4";
					gridbok = new cJTDetailGridControl(activeconn, ref ds_object, this.s_objectid, "B", "", "PRIV_O_BOK", false, 815, false, ref gridctl4);
					gridbok.Name = "gridbok";
					gridbok.ShowGridGroupPanel = false;
					gridctl4.Dock = DockStyle.Fill;
					gridbok.DBValObject = this.dbval_object;

					grp4 = new GroupControl();
					grp4.Name = "grp_bok";
					grp4.Size = new Size(450, hgtgrp - 10);
					grp4.Location = new Point(470, hgtgrp3);
					hgtgrp3 += hgtgrp;
					grp4.Text = cJTApplicationText.GetMenuText("MBookPriv");
					grp4.Controls.Add(gridctl4);

					this.a_detgrids.Add(gridbok);
				}


				XtraUserControl gridctl5 = new XtraUserControl();
				gridctl5.Name = "gridctl5";

				// The department grid is built in every case.
				gridavd = new cJTDetailGridControl(activeconn, ref ds_object, this.s_objectid, "B", "", "PRIV_A", false, 815, false, ref gridctl5);
				gridavd.Name = "gridavd";
				gridavd.ShowGridGroupPanel = false;
				gridctl5.Dock = DockStyle.Fill;


				GroupControl grp5 = new GroupControl();
				grp5.Name = "grp_avd";
				grp5.Size = new Size(450, hgtgrp - 10);
				grp5.Location = new Point(470, hgtgrp3);
				hgtgrp3 += hgtgrp;
				grp5.Text = cJTApplicationText.GetMenuText("MDepPriv");
				grp5.Controls.Add(gridctl5);

				this.a_detgrids.Add(gridavd);

				XtraUserControl gridctl6 = new XtraUserControl();
				gridctl6.Name = "gridctl6";
				// Grid for "PRIV_OBJ" on the data model. Its toolbar clicks go to
				// gridobj_jttoolbarclicked, which adds and deletes the rows itself.
				gridobj = new cJTDetailGridControl(ref this._DataModel, "PRIV_OBJ", ref gridctl6, null, false, true);
				gridobj.Name = "gridobj";
				gridobj.ShowGridGroupPanel = false;
				gridobj.HandleToolbarEvent = false;
				gridobj.jttoolbarclicked += new EventHandler(gridobj_jttoolbarclicked);
				gridctl6.Dock = DockStyle.Fill;


				GroupControl grp6 = new GroupControl();
				grp6.Name = "grp_obj";
				grp6.Size = new Size(450, hgtgrp - 10);
				grp6.Location = new Point(470, hgtgrp3);
				grp6.Text = cJTApplicationText.GetMenuText("PRIVS_OTHER_OBJ");
				grp6.Controls.Add(gridctl6);

				this.a_detgrids.Add(gridobj);


				// pan_main fills the form. The optional groups grp3 and grp4 are added only when
				// their flags are true, because they are null otherwise.
				this.Controls.Add(this.pan_main);
				this.Controls.Add(det_tstr);

				this.pan_main.Controls.Add(vgrid);
				this.pan_main.Controls.Add(grp2);
				if(isadm) this.pan_main.Controls.Add(grp3);
				if (bok)this.pan_main.Controls.Add(grp4);
				this.pan_main.Controls.Add(grp5);
				this.pan_main.Controls.Add(grp6);
				this.pan_main.Controls.Add(grp);
			}
			catch (cDBException e) { cUserMessage.ShowMessage(e.JTMessage); }
		}

		/// <summary>
		/// Marks the first paint, after which profile changes made in the grid are acted on.
		/// </summary>
		void vgrid_Paint(object sender, PaintEventArgs e)
		{
			this.b_profilepainted = true;
		}

		/// <summary>
		/// Closes the grid editor and pushes it into the row, so the profil column holds the new
		/// choice. It then compares that value with the original version of the column. An empty
		/// value unbinds the user (SetSingleUser). A value that resolves to a profile id assigns
		/// the profile's privileges and locks the editors.
		/// </summary>
		void cUserForm_EditValueChanged(object sender, EventArgs e)
		{
			if (this.b_profilepainted)
			{
				vgrid.VerticalGridControl.CloseEditor();
				vgrid.VerticalGridControl.UpdateFocusedRecord();

				if (this.FormDataSet.Tables["t11bruker"].Rows[0]["profil"].ToString() != this.FormDataSet.Tables["t11bruker"].Rows[0]["profil", DataRowVersion.Original].ToString())
				{
					if (this.FormDataSet.Tables["t11bruker"].Rows[0]["profil"].ToString().Length == 0)
					{
						this.SetSingleUser();
					}
					else
					{
						// A profile name that GetProfileID cannot resolve leaves the data and the
						// editors unchanged.
						string objectid = WELDEBEX.cCommonSQL.GetProfileID(activeconn, this.FormDataSet.Tables["t11bruker"].Rows[0]["profil"].ToString());
						if (objectid != null && objectid.Trim() != string.Empty)
						{
							((WELDEBEX.cUser)this.dbval_object).AssUserWithProfile(this.FormDataSet.Tables["t11bruker"].Rows[0]["profil"].ToString(), true);
							this.SetProfileUser();
						}
					}
				}
			}
		}

		/// <summary>
		/// Handles only "ShowPriv". It needs exactly one user row, and the logged-in user must be
		/// the database owner (compared case-insensitively); otherwise the click does nothing.
		/// </summary>
		void gridpriv_jttoolbarclicked(object sender, EventArgs e)
		{
			FDVSQL.cJTEventArgs e2 = (FDVSQL.cJTEventArgs)e;
			if (e2.EventType == "ShowPriv")
			{
				if (this._DataModel.Tables["t11bruker"].Rows.Count == 1 && cStartData.JTUser.ToUpper() == cStartData.DBOwner.ToUpper())
				{
					string aname = this._DataModel.Tables["t11bruker"].Rows[0]["brukerid"].ToString();
					// OS-authenticated users ("J") are looked up under the parameter
					// OS_AUTHENT_PREFIX followed by the brukerid.
					if (this._DataModel.Tables["t11bruker"].Rows[0]["osauthent"].ToString() == "J") { aname = cStartData.GetJTParameter("OS_AUTHENT_PREFIX") + aname; }

					DataTable roles = new DataTable();
					// Reads the roles granted to the account from dba_role_privs, with
					// descriptions from isy_roller joined on where they exist. Single quotes in
					// the name are doubled so they stay inside the string literal.
					string s = cActiveConn.ActiveConn.GetDataTable(ref roles, "select d.granted_role as rolle_navn, r.beskrivelse from dba_role_privs d left outer join isy_roller r on d.granted_role = r.rolle_navn where d.grantee = '" + aname.Replace("'", "''") + "'");


					// A failed query is raised as cDBException. This handler does not catch it.
					if (s != "OK") { throw new cDBException(s); }
					// Each granted role row is passed to GetRolePrivs, which fills the role tables
					// of the data model.
					foreach (DataRow dr in roles.Rows) { ((cUser)this.dbval_object).GetRolePrivs(dr, ""); }
					// Accepting the loaded role rows keeps them out of HasChanges, so just viewing
					// privileges does not make AskSaveChanges ask to save.
					this._DataModel.Tables["isy_roller"].AcceptChanges();
					this._DataModel.Tables["isy_roller_tabeller"].AcceptChanges();

				}
			}

		}

		/// <summary>
		/// "NewRel" adds an empty rights row for the user shown in the form. "Delete" removes the
		/// rows selected in the grid's main view; the removal is stored only when the form is
		/// saved.
		/// </summary>
		void gridobj_jttoolbarclicked(object sender, EventArgs e)
		{
			FDVSQL.cJTEventArgs e2 = (FDVSQL.cJTEventArgs)e;
			if (e2.EventType == "NewRel")
			{
				DataRow NyRad = this._DataModel.Tables["isy_bruker_rettigheter"].NewRow();
				// The new row's brukerid is the user shown in the form.
				NyRad["brukerid"] = this._DataModel.Tables["t11bruker"].Rows[0]["brukerid"];
				this._DataModel.Tables["isy_bruker_rettigheter"].Rows.Add(NyRad);
			}
			else if (e2.EventType == "Delete")
			{
				((ColumnView)this.gridobj.MainView).DeleteSelectedRows();
			}
		}

		/// <summary>
		/// For application type "ISYPark", only UTEANLEGG, JOBBORDRE, DOKUMENT and MEDIA can be
		/// visible, and every other module returns false without asking the licence check. For any
		/// other type, the result of CheckModule is returned unchanged.
		/// </summary>
		private bool CheckVisible( string s_module)
		{
			if ( cStartData.JTAppType == "ISYPark" )
			{
				if ( s_module == "UTEANLEGG" || s_module == "JOBBORDRE" || s_module == "DOKUMENT" || s_module == "MEDIA" ) { return cStartData.CheckModule( s_module); }
				else { return false; }
			}
			else { return cStartData.CheckModule( s_module); }
		}

		/// <summary>
		/// Adds a tab control of area-privilege grids below the module groups inside
		/// grp_rettigheter, and grows that group by the tab height of 180.
		/// </summary>
		private void AddAreaSettings()
		{
			cJTDetailGridControl gridRightsOrg = null;

			cJTXtraTabControl tabRightsAreaType = new cJTXtraTabControl();
			// The top is computed from the group height before the group is grown. Example: a
			// height of 140 puts the tabs at 130, and the group becomes 320 high.
			tabRightsAreaType.Top = ((GroupControl) this.maincontrol.Controls["grp_rettigheter"]).Height - 10;
			tabRightsAreaType.Left = 10;
			tabRightsAreaType.Width = 820;
			tabRightsAreaType.Height = 180;
			((GroupControl) this.maincontrol.Controls["grp_rettigheter"]).Height += tabRightsAreaType.Height;
			
			// Områdepriv
			cJTXtraTabPage tabPageArea = new cJTXtraTabPage();
			XtraUserControl grdctlAreaPriv = new XtraUserControl();
			tabPageArea.Text = cJTApplicationText.GetMenuText("MAreaPriv");
			// Area grid "PRIV_O_U". It shares the connection, ds_object and object id with the
			// other area grids, and is added to a_detgrids so it follows read-only switching and
			// PostData.
			gridRightsOrg = new cJTDetailGridControl( this.activeconn, ref this.ds_object, this.s_objectid, "B", "", "PRIV_O_U", false, 815, false, ref grdctlAreaPriv);
			gridRightsOrg.Dock = DockStyle.Fill;
			gridRightsOrg.DBValObject = this.dbval_object;
			grdctlAreaPriv.Dock = DockStyle.Fill;
			tabPageArea.Controls.Add( grdctlAreaPriv);
			this.a_detgrids.Add(gridRightsOrg);
			tabRightsAreaType.TabPages.Add( tabPageArea);

			// The locals are cleared before being reused for the next tab page.
			tabPageArea = null;
			grdctlAreaPriv = null;

			// Adm områdepriv
			if ( this.CheckVisible( "ADMKODER" ) )
			{
				// The administrative area tab is added only when ADMKODER is visible.
				grdctlAreaPriv = new XtraUserControl();
				tabPageArea = new cJTXtraTabPage();
				tabPageArea.Text = cJTApplicationText.GetMenuText("MAdmAreaPriv");
				gridRightsOrg = new cJTDetailGridControl( this.activeconn, ref this.ds_object, this.s_objectid, "B", "", "PRIV_O_ADM", false, 815, false, ref grdctlAreaPriv);
				gridRightsOrg.Dock = DockStyle.Fill;
				gridRightsOrg.DBValObject = this.dbval_object;
				grdctlAreaPriv.Dock = DockStyle.Fill;
				tabPageArea.Controls.Add( grdctlAreaPriv);
				this.a_detgrids.Add(gridRightsOrg);
				tabRightsAreaType.TabPages.Add( tabPageArea);
				tabPageArea = null;
				grdctlAreaPriv = null;
			}

			// Boktype priv
			if ( this.CheckVisible( "BOKER" ) )
			{
				// The book-type tab is added only when BOKER is visible.
				grdctlAreaPriv = new XtraUserControl();
				tabPageArea = new cJTXtraTabPage();
				tabPageArea.Text = cJTApplicationText.GetMenuText("MBookPriv");
				gridRightsOrg = new cJTDetailGridControl( this.activeconn, ref this.ds_object, this.s_objectid, "B", "", "PRIV_O_BOK", false, 815, false, ref grdctlAreaPriv);
				gridRightsOrg.Dock = DockStyle.Fill;
				gridRightsOrg.DBValObject = this.dbval_object;
				grdctlAreaPriv.Dock = DockStyle.Fill;
				tabPageArea.Controls.Add( grdctlAreaPriv);
				this.a_detgrids.Add(gridRightsOrg);
				tabRightsAreaType.TabPages.Add( tabPageArea);
				tabPageArea = null;
				grdctlAreaPriv = null;
			}

			// Avdelingpriv
			grdctlAreaPriv = new XtraUserControl();
			tabPageArea = new cJTXtraTabPage();
			tabPageArea.Text = cJTApplicationText.GetMenuText("MDepPriv");
			gridRightsOrg = new cJTDetailGridControl( this.activeconn, ref this.ds_object, this.s_objectid, "B", "", "PRIV_A", false, 815, false, ref grdctlAreaPriv);
			gridRightsOrg.Dock = DockStyle.Fill;
			grdctlAreaPriv.Dock = DockStyle.Fill;
			tabPageArea.Controls.Add( grdctlAreaPriv);
			this.a_detgrids.Add(gridRightsOrg);
			tabRightsAreaType.TabPages.Add( tabPageArea);
			tabPageArea = null;
			grdctlAreaPriv = null;


			((GroupControl) this.maincontrol.Controls["grp_rettigheter"]).Controls.Add(tabRightsAreaType);
		}

		/// <summary>
		/// Creates grp_rettigheter and stacks one group per visible module inside it. iModuleTop
		/// moves down by 207 after a small group and by 415 after a tall one. When it passes a
		/// limit, it goes back to 10 and iModuleLeft moves right by 100.
		/// </summary>
		private void AddModuleSettings()
		{
			this.grp = new GroupControl();
			grp.Name = "grp_rettigheter";
			grp.Top = this.iTop + 10;
			grp.Left = this.iLeft;
			grp.Width = 840;
			grp.Text = cJTApplicationText.GetUserMessage( "PPRIVILEGES");
			maincontrol.Controls.Add(grp);

			// Only the field is cleared. The group itself is found again later by its name,
			// "grp_rettigheter".
			this.grp = null;

			int iModuleLeft = 30;
			int iModuleTop = 10;

			if ( this.CheckVisible( "UTSTYR" ) )
			{
				// Every module helper below is called as (iModuleTop, iModuleLeft). In each helper
				// the first argument becomes the group's Left and the second its Top.
				this.AddPlantSettings( iModuleTop, iModuleLeft);
				iModuleTop = iModuleTop + 415;
			}

			if ( this.CheckVisible( "UTEANLEGG" ) )
			{
				// Wrap example: UTSTYR moves the top from 10 to 425, and UTEANLEGG is placed at
				// 425 and moves it to 632. RESERVEDEL is placed at 632 and moves it to 839, so
				// DOKUMENT wraps to top 10 and left 130.
				if (iModuleTop > 643) { iModuleTop = 10; iModuleLeft = iModuleLeft + 100;}
				this.AddParkSettings( iModuleTop, iModuleLeft);
				iModuleTop = iModuleTop + 207;
			}

			if ( this.CheckVisible( "JOBBORDRE" ) )
			{
				// AddJobSetting puts its groups on jobtabpage at fixed positions and does not move
				// the cursor. jobtabpage exists only under the same JOBBORDRE check, so the two
				// conditions go together.
				this.AddJobSetting( iModuleTop, iModuleLeft);
			}

			if ( this.CheckVisible( "RESERVEDEL" ) || this.CheckVisible( "MILJO" ) )
			{
				if (iModuleTop > 643) { iModuleTop = 10; iModuleLeft = iModuleLeft + 100;}
				this.AddStoreSettings( iModuleTop, iModuleLeft);
				iModuleTop = iModuleTop + 207;
			}

			
			if ( this.CheckVisible( "DOKUMENT" ) || this.CheckVisible( "KORRESPOND" ) || this.CheckVisible( "ARKIV" ) )
			{
				if (iModuleTop > 643) { iModuleTop = 10; iModuleLeft = iModuleLeft + 100;}
				this.AddDocumentSettings( iModuleTop, iModuleLeft);
				iModuleTop = iModuleTop + 207;
			}


			if ( this.CheckVisible( "AVVIK" ) )
			{
				// The tall AVVIK group wraps at a lower limit (435) than the others (643), because
				// it advances the cursor by 415.
				if (iModuleTop > 435) { iModuleTop = 10; iModuleLeft = iModuleLeft + 100;}
				this.AddManagementSettings( iModuleTop, iModuleLeft);
				iModuleTop = iModuleTop + 415;
			}

			if ( this.CheckVisible( "PROSJEKT" ) || this.CheckVisible( "OKONOMI" ) )
			{
				if (iModuleTop > 643) { iModuleTop = 10; iModuleLeft = iModuleLeft + 100;}
				this.AddProjectSettings( iModuleTop, iModuleLeft);
				iModuleTop = iModuleTop + 207;
			}


			if ( this.CheckVisible( "MEDIA" ) )
			{
				if (iModuleTop > 643) { iModuleTop = 10; iModuleLeft = iModuleLeft + 100;}
				this.AddMediaSettings( iModuleTop, iModuleLeft);
				iModuleTop = iModuleTop + 207;
			}

			if ( this.CheckVisible( "SUPPORT" ) )
			{
				if (iModuleTop > 643) { iModuleTop = 10; iModuleLeft = iModuleLeft + 100;}
				this.AddSupportSettings( iModuleTop, iModuleLeft);
				iModuleTop = iModuleTop + 207;
			}	

			if ( this.CheckVisible( "TIMEREG" ) )
			{
				if (iModuleTop > 643) { iModuleTop = 10; iModuleLeft = iModuleLeft + 100;}
				this.AddTimeRegSettings( iModuleTop, iModuleLeft);
				iModuleTop = iModuleTop + 207;
			}
				
			if ( this.CheckVisible( "MALEDATA" ) )
			{
				if ( iModuleTop > 643 ) { iModuleTop = 10; iModuleLeft = iModuleLeft + 100;}
				this.AddMaledataSettings( iModuleTop, iModuleLeft);
				iModuleTop = iModuleTop + 207;
			}
				
			// tilpasser høyden på grp for rettigheter
			((GroupControl) this.maincontrol.Controls["grp_rettigheter"]).Height = iModuleLeft + 110;
			// The group height is set to iModuleLeft + 110, which is 140 with no wrap and 240
			// after one wrap. The layout cursor iTop is then moved past the group.
			this.iTop += ((GroupControl) this.maincontrol.Controls["grp_rettigheter"]).Height;
		}

		/// <summary>
		/// One 197 x 90 group holding a label at (10, 30) and a 60-wide lookup at x 120. The lookup
		/// is bound to t11bruker.timereg, and its items come from the text stored under
		/// "ADMTimeRegItems". The first argument sets Left and the second sets Top.
		/// </summary>
		private void AddTimeRegSettings( int iModuleLeft, int iModuleTop)
		{
			int iCtrlLeft = 30;
			int iCtrlTop = 10;

			this.grp = new GroupControl();
			grp.Top = iModuleTop;
			grp.Left = iModuleLeft;
			grp.Width = 197;
			grp.Height = 90;
			grp.Name = "grp_timer";
			grp.Text = cJTApplicationText.GetUserMessage( "ADMTimeReg");

			lbl = new cJTLabel();
			lbl.Top = iCtrlLeft;
			lbl.Left = iCtrlTop;
			lbl.Width = 110;
			lbl.Height = 20;
			lbl.Text = cJTApplicationText.GetUserMessage( "ADMTimeReg") + ":";

			lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMTimeRegItems"));
			lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
			lookUp.Top = iCtrlLeft;
			lookUp.Height = 20;
			lookUp.Width = 60;
			lookUp.Left = 120;
			lookUp.Name = "combo_timereg";
			// The lookup writes straight into t11bruker.timereg through data binding, so PostData
			// must end the edit before saving.
			lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.timereg");

			grp.Controls.Add(lbl);
			grp.Controls.Add(lookUp);
			// Registered in a_ROlookUp so that binding the user to a profile disables it.
			this.a_ROlookUp.Add( lookUp);
			((GroupControl) this.maincontrol.Controls["grp_rettigheter"]).Controls.Add(grp);
			grp = null;
			lbl = null;
		}

		/// <summary>
		/// Same layout as AddTimeRegSettings, bound to t11bruker.maledata, with items from
		/// "ADMPrivItems".
		/// </summary>
		private void AddMaledataSettings( int iModuleLeft, int iModuleTop)
		{
			int iCtrlLeft = 30;
			int iCtrlTop = 10;

			this.grp = new GroupControl();
			grp.Top = iModuleTop;
			grp.Left = iModuleLeft;
			grp.Width = 197;
			grp.Height = 90;
			grp.Name = "grp_maledata";
			grp.Text = cJTApplicationText.GetUserMessage( "ADMMaledata");

			lbl = new cJTLabel();
			lbl.Top = iCtrlLeft;
			lbl.Left = iCtrlTop;
			lbl.Width = 110;
			lbl.Height = 20;
			lbl.Text = cJTApplicationText.GetUserMessage( "ADMMaledata") + ":";

			lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
			lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
			lookUp.Top = iCtrlLeft;
			lookUp.Height = 20;
			lookUp.Width = 60;
			lookUp.Left = 120;
			lookUp.Name = "combo_maledata";
			lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.maledata");

			grp.Controls.Add(lbl);
			grp.Controls.Add(lookUp);
			this.a_ROlookUp.Add( lookUp);
			((GroupControl) this.maincontrol.Controls["grp_rettigheter"]).Controls.Add(grp);
			grp = null;
			lbl = null;
		}


		/// <summary>
		/// Same layout as AddTimeRegSettings, bound to t11bruker.prk, with items from
		/// "ADMPrivItems".
		/// </summary>
		private void AddParkSettings( int iModuleLeft, int iModuleTop)
		{
			int iCtrlLeft = 30;
			int iCtrlTop = 10;

			this.grp = new GroupControl();
			grp.Top = iModuleTop;
			grp.Left = iModuleLeft;
			grp.Width = 197;
			grp.Height = 90;
			grp.Name = "grp_park";
			grp.Text = cJTApplicationText.GetUserMessage( "ADMUteanlegg");

			lbl = new cJTLabel();
			lbl.Top = iCtrlLeft;
			lbl.Left = iCtrlTop;
			lbl.Width = 110;
			lbl.Height = 20;
			lbl.Text = cJTApplicationText.GetUserMessage( "ADMUteanlegg") + ":";

			lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
			lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
			lookUp.Top = iCtrlLeft;
			lookUp.Height = 20;
			lookUp.Width = 60;
			lookUp.Left = 120;
			lookUp.Name = "combo_park";
			lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.prk");

			grp.Controls.Add(lbl);
			grp.Controls.Add(lookUp);
			this.a_ROlookUp.Add( lookUp);
			((GroupControl) this.maincontrol.Controls["grp_rettigheter"]).Controls.Add(grp);
			grp = null;
			lbl = null;
		}


		/// <summary>
		/// Same layout as AddTimeRegSettings, bound to t11bruker.support.
		/// </summary>
		private void AddSupportSettings( int iModuleLeft, int iModuleTop)
		{
			int iCtrlLeft = 30;
			int iCtrlTop = 10;

			this.grp = new GroupControl();
			grp.Top = iModuleTop;
			grp.Left = iModuleLeft;
			grp.Width = 197;
			grp.Height = 90;
			grp.Name = "grp_jobb";
			grp.Text = cJTApplicationText.GetUserMessage( "ADMSupport");

			lbl = new cJTLabel();
			lbl.Top = iCtrlLeft;
			lbl.Left = iCtrlTop;
			lbl.Width = 110;
			lbl.Height = 20;
			lbl.Text = cJTApplicationText.GetUserMessage( "ADMSupport") + ":";

			lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
			lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
			lookUp.Top = iCtrlLeft;
			lookUp.Height = 20;
			lookUp.Width = 60;
			lookUp.Left = 120;
			lookUp.Name = "combo_support";
			lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.support");

			grp.Controls.Add(lbl);
			grp.Controls.Add(lookUp);
			this.a_ROlookUp.Add( lookUp);
			((GroupControl) this.maincontrol.Controls["grp_rettigheter"]).Controls.Add(grp);
			grp = null;
			lbl = null;
		}

		/// <summary>
		/// Same layout as AddTimeRegSettings, bound to t11bruker.media. Its items come from
		/// "ADMPrivMediaItems" rather than the general privilege list.
		/// </summary>
		private void AddMediaSettings( int iModuleLeft, int iModuleTop)
		{
			int iCtrlLeft = 30;
			int iCtrlTop = 10;

			this.grp = new GroupControl();
			grp.Top = iModuleTop;
			grp.Left = iModuleLeft;
			grp.Width = 197;
			grp.Height = 90;
			grp.Name = "grp_jobb";
			grp.Text = cJTApplicationText.GetUserMessage( "ADMMedia");

			lbl = new cJTLabel();
			lbl.Top = iCtrlLeft;
			lbl.Left = iCtrlTop;
			lbl.Width = 110;
			lbl.Height = 20;
			lbl.Text = cJTApplicationText.GetUserMessage( "ADMMedia") + ":";

			lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivMediaItems"));
			lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
			lookUp.Top = iCtrlLeft;
			lookUp.Height = 20;
			lookUp.Width = 60;
			lookUp.Left = 120;
			lookUp.Name = "lookup_media";
			lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.media");

			grp.Controls.Add(lbl);
			grp.Controls.Add(lookUp);
			this.a_ROlookUp.Add( lookUp);
			((GroupControl) this.maincontrol.Controls["grp_rettigheter"]).Controls.Add(grp);
			grp = null;
			lbl = null;
		}

		/// <summary>
		/// Shared group for project and accounting rights. The project row sits at top 30 and
		/// pushes the accounting row down to 60; without PROSJEKT, the accounting row takes top 30.
		/// </summary>
		private void AddProjectSettings( int iModuleLeft, int iModuleTop)
		{
			int iCtrlLeft = 30;
			int iCtrlTop = 10;
			this.grp = new GroupControl();
			grp.Top = iModuleTop;
			grp.Left = iModuleLeft;
			grp.Width = 197;
			grp.Height = 90;
			grp.Name = "grp_jobb";
			grp.Text = cJTApplicationText.GetUserMessage( "ADMEconomy");

			// The group is added to grp_rettigheter inside each visible branch, so it appears
			// whenever at least one of the two modules is visible.
			if ( CheckVisible( "PROSJEKT" ) )
			{
				lbl = new cJTLabel();
				lbl.Top = iCtrlLeft;
				lbl.Left = iCtrlTop;
				lbl.Width = 110;
				lbl.Height = 20;
				lbl.Text = cJTApplicationText.GetUserMessage( "ADMProject") + ":";
			
				lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
				lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
				lookUp.Top = iCtrlLeft;
				lookUp.Height = 20;
				lookUp.Width = 60;
				lookUp.Left = 120;
				lookUp.Name = "combo_prosjekt";		
				lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.prosjekt");				

				grp.Controls.Add(lbl);
				grp.Controls.Add(lookUp);
				this.a_ROlookUp.Add( lookUp);
				iCtrlLeft = iCtrlLeft + 30;
				((GroupControl) this.maincontrol.Controls["grp_rettigheter"]).Controls.Add(grp);
			}
			if ( this.CheckVisible( "OKONOMI" ) )
			{
				lbl = new cJTLabel();
				lbl.Top = iCtrlLeft;
				lbl.Left = iCtrlTop;
				lbl.Width = 110;
				lbl.Height = 20;
				lbl.Text = "Bilagskontering::";
				
				lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
				lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
				lookUp.Top = iCtrlLeft;
				lookUp.Height = 20;
				lookUp.Width = 60;
				lookUp.Left = 120;
				lookUp.Name = "combo_okonomi";
				lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.okonomi");

				grp.Controls.Add(lbl);
				grp.Controls.Add(lookUp);
				this.a_ROlookUp.Add( lookUp);
				((GroupControl) this.maincontrol.Controls["grp_rettigheter"]).Controls.Add(grp);
			}
			grp = null;
			lbl = null;
			lookUp = null;
		}

		/// <summary>
		/// Tall 405-wide group with two columns. avvik and palegg sit at the left (label x 10,
		/// lookup x 120). avtale and laas sit at the right, because iCtrlTop (used as the label's
		/// Left) is moved to 210 and those lookups are placed at x 320.
		/// </summary>
		private void AddManagementSettings( int iModuleLeft, int iModuleTop)
		{
			int iCtrlLeft = 30;
			int iCtrlTop = 10;

			this.grp = new GroupControl();
			grp.Top = iModuleTop;
			grp.Left = iModuleLeft;
			grp.Width = 405;
			grp.Height = 90;
			grp.Name = "grp_jobb";
			grp.Text = cJTApplicationText.GetMenuText("LabelMan") + ":";

			lbl = new cJTLabel();
			lbl.Top = iCtrlLeft;
			lbl.Left = iCtrlTop;
			lbl.Width = 110;
			lbl.Height = 20;
			lbl.Text = cJTApplicationText.GetMenuText("LabelNCReg") + ":";
			
			lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
			lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
			lookUp.Top = iCtrlLeft;
			lookUp.Height = 20;
			lookUp.Width = 60;
			lookUp.Left = 120;
			lookUp.Name = "combo_avvik";
			lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.avvik");

			grp.Controls.Add(lbl);
			grp.Controls.Add(lookUp);
			this.a_ROlookUp.Add( lookUp);
			iCtrlLeft = iCtrlLeft + 30;
			lbl = null;
			lookUp = null;

			lbl = new cJTLabel();
			lbl.Top = iCtrlLeft;
			lbl.Left = iCtrlTop;
			lbl.Width = 110;
			lbl.Height = 20;
			lbl.Text = cJTApplicationText.GetMenuText("LabelRett1") + ":";
			
			lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
			lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
			lookUp.Top = iCtrlLeft;
			lookUp.Height = 20;
			lookUp.Width = 60;
			lookUp.Left = 120;
			lookUp.Name = "combo_palegg";
			lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.palegg");

			grp.Controls.Add(lbl);
			grp.Controls.Add(lookUp);
			this.a_ROlookUp.Add( lookUp);

			// iCtrlLeft is used as the row top, so resetting it to 30 starts the right column back
			// on the first row.
			iCtrlLeft = 30;
			iCtrlTop = iCtrlTop + 200;
			lbl = null;
			lookUp = null;

			lbl = new cJTLabel();
			lbl.Top = iCtrlLeft;
			lbl.Left = iCtrlTop;
			lbl.Width = 110;
			lbl.Height = 20;
			lbl.Text = cJTApplicationText.GetMenuText("LabelRett2") + ":";
			
			lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
			lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
			lookUp.Top = iCtrlLeft;
			lookUp.Height = 20;
			lookUp.Width = 60;
			lookUp.Left = 320;
			lookUp.Name = "combo_avtale";
			lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.avtale");

			grp.Controls.Add(lbl);
			grp.Controls.Add(lookUp);
			this.a_ROlookUp.Add( lookUp);

			iCtrlLeft = iCtrlLeft + 30;
			lbl = null;
			lookUp = null;

			lbl = new cJTLabel();
			lbl.Top = iCtrlLeft;
			lbl.Left = iCtrlTop;
			lbl.Width = 110;
			lbl.Height = 20;
			lbl.Text = cJTApplicationText.GetMenuText("LabelKeys") + ":";
			
			lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
			lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
			lookUp.Top = iCtrlLeft;
			lookUp.Height = 20;
			lookUp.Width = 60;
			lookUp.Left = 320;
			lookUp.Name = "combo_laas";
			lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.laas");

			grp.Controls.Add(lbl);
			grp.Controls.Add(lookUp);
			this.a_ROlookUp.Add( lookUp);

			iCtrlLeft = iCtrlLeft + 30;
			((GroupControl) this.maincontrol.Controls["grp_rettigheter"]).Controls.Add(grp);

			grp = null;
			lbl = null;
			lookUp = null;
		}

		/// <summary>
		/// Archive group with up to three rows for document, correspondence and archive rights.
		/// Each visible row moves the next one down by 30, and each branch adds the group to
		/// grp_rettigheter.
		/// </summary>
		private void AddDocumentSettings( int iModuleLeft, int iModuleTop)
		{
			int iCtrlLeft = 30;
			int iCtrlTop = 10;

			this.grp = new GroupControl();
			grp.Top = iModuleTop;
			grp.Left = iModuleLeft;
			grp.Width = 197;
			grp.Height = 90;
			grp.Name = "grp_jobb";
			grp.Text = cJTApplicationText.GetMenuText("LableArk");

			if ( this.CheckVisible( "DOKUMENT" ) )
			{
				lbl = new cJTLabel();
				lbl.Top = iCtrlLeft;
				lbl.Left = iCtrlTop;
				lbl.Width = 110;
				lbl.Height = 20;
				lbl.Text = cJTApplicationText.GetMenuText("LabelDocReg") + ":";
			
				lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
				lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
				lookUp.Top = iCtrlLeft;
				lookUp.Height = 20;
				lookUp.Width = 60;
				lookUp.Left = 120;
				lookUp.Name = "combo_dokument";
				lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.dokument");

				this.a_ROlookUp.Add( lookUp);
				grp.Controls.Add(lbl);
				grp.Controls.Add(lookUp);
				iCtrlLeft = iCtrlLeft + 30;
				((GroupControl) this.maincontrol.Controls["grp_rettigheter"]).Controls.Add(grp);
			}
			if ( this.CheckVisible( "KORRESPOND" ) )
			{
				lbl = new cJTLabel();
				lbl.Top = iCtrlLeft;
				lbl.Left = iCtrlTop;
				lbl.Width = 110;
				lbl.Height = 20;
				lbl.Text = cJTApplicationText.GetMenuText("LabelCorr") + ":";
			
				lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
				lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
				lookUp.Top = iCtrlLeft;
				lookUp.Height = 20;
				lookUp.Width = 60;
				lookUp.Left = 120;
				lookUp.Name = "combo_korrespond";
				lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.korrespond");

				this.a_ROlookUp.Add(lookUp);
				grp.Controls.Add(lbl);
				grp.Controls.Add(lookUp);
				iCtrlLeft = iCtrlLeft + 30;
				((GroupControl) this.maincontrol.Controls["grp_rettigheter"]).Controls.Add(grp);
			}
			if ( CheckVisible( "ARKIV" ) )
			{
				lbl = new cJTLabel();
				lbl.Top = iCtrlLeft;
				lbl.Left = iCtrlTop;
				lbl.Width = 110;
				lbl.Height = 20;
				lbl.Text = cJTApplicationText.GetMenuText("LabelArchive") + ":";
			
				lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
				lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
				lookUp.Top = iCtrlLeft;
				lookUp.Height = 20;
				lookUp.Width = 60;
				lookUp.Left = 120;
				lookUp.Name = "combo_archive";
				lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.arkiv");

				this.a_ROlookUp.Add(lookUp);
				grp.Controls.Add(lbl);
				grp.Controls.Add(lookUp);
				iCtrlLeft = iCtrlLeft + 30;
				((GroupControl) this.maincontrol.Controls["grp_rettigheter"]).Controls.Add(grp);
			}
			grp = null;
			lbl = null;
			lookUp = null;
		}

		/// <summary>
		/// Warehouse and environment rights. Unlike the other grouped helpers, the group is added
		/// once after both branches, so it is added even when neither row is visible.
		/// </summary>
		private void AddStoreSettings( int iModuleLeft, int iModuleTop)
		{
			int iCtrlLeft = 30;
			int iCtrlTop = 10;
			this.grp = new GroupControl();
			grp.Top = iModuleTop;
			grp.Left = iModuleLeft;
			grp.Width = 197;
			grp.Height = 90;
			grp.Name = "grp_jobb";
			grp.Text = cJTApplicationText.GetMenuText("LabelStore");

			if ( this.CheckVisible( "RESERVEDEL" ) )
			{
				lbl = new cJTLabel();
				lbl.Top = iCtrlLeft;
				lbl.Left = iCtrlTop;
				lbl.Width = 110;
				lbl.Height = 20;
				lbl.Text = cJTApplicationText.GetMenuText("LabelResLag") + ":";
			
				lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
				lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
				lookUp.Top = iCtrlLeft;
				lookUp.Height = 20;
				lookUp.Width = 60;
				lookUp.Left = 120;
				lookUp.Name = "combo_lager";

				lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.lager");

				grp.Controls.Add(lbl);
				grp.Controls.Add(lookUp);
				this.a_ROlookUp.Add( lookUp);
				// Only the warehouse row moves the cursor, so the environment row sits at 60 when
				// warehouse rights are shown and at 30 otherwise.
				iCtrlLeft = iCtrlLeft + 30;

				lbl = null;
				lookUp = null;
			}
			if ( this.CheckVisible( "MILJO" ) )
			{
				lbl = new cJTLabel();
				lbl.Top = iCtrlLeft;
				lbl.Left = iCtrlTop;
				lbl.Width = 110;
				lbl.Height = 20;
				lbl.Text = cJTApplicationText.GetMenuText("LabelEnviron") + ":";
			
				lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
				lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
				lookUp.Top = iCtrlLeft;
				lookUp.Height = 20;
				lookUp.Width = 60;
				lookUp.Left = 120;
				lookUp.Name = "combo_miljo";
				lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.miljo");

				grp.Controls.Add(lbl);
				grp.Controls.Add(lookUp);
				this.a_ROlookUp.Add( lookUp);

				lbl = null;
				lookUp = null;
			}
			((GroupControl) this.maincontrol.Controls["grp_rettigheter"]).Controls.Add(grp);
			grp = null;
			lbl = null;
			lookUp = null;
		}

		/// <summary>
		/// Builds the job-order tab: one group with three lookups (job specification, ordering, job
		/// order), and a second group with checkboxes for the job actions. Both are placed on
		/// jobtabpage at fixed coordinates.
		/// </summary>
		private void AddJobSetting( int iStartLeft, int iStartTop)
		{
			this.grp = new GroupControl();
			grp.Top = 10;
			grp.Left = 10;
			grp.Width = 405;
			grp.Height = 90;
			grp.Name = "grp_jobb";
			grp.Text = cJTApplicationText.GetMenuText("LabelJobs");

			lbl = new cJTLabel();
			lbl.Top = 30;
			lbl.Left = 10;
			lbl.Width = 110;
			lbl.Height = 20;
			lbl.Text = cJTApplicationText.GetMenuText("LabelJS") + ":";
			
			lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
			lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
			lookUp.Top = 30;
			lookUp.Height = 20;
			lookUp.Width = 60;
			lookUp.Left = 120;
			lookUp.Name = "combo_jobspes";
			lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.jobspes");

			grp.Controls.Add(lbl);
			grp.Controls.Add(lookUp);
			this.a_ROlookUp.Add( lookUp);
			lbl = null;
			lookUp = null;

			lbl = new cJTLabel();
			lbl.Top = 60;
			lbl.Left = 10;
			lbl.Width = 110;
			lbl.Height = 20;
			lbl.Text = cJTApplicationText.GetMenuText("GetORDER") + ":";
			
			lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
			lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
			lookUp.Top = 60;
			lookUp.Height = 20;
			lookUp.Width = 60;
			lookUp.Left = 120;
			lookUp.Name = "combo_bestilling";
			lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.bestilling");

			grp.Controls.Add(lbl);
			grp.Controls.Add(lookUp);
			this.a_ROlookUp.Add( lookUp);
			lbl = null;
			lookUp = null;

			lbl = new cJTLabel();
			lbl.Top = 30;
			lbl.Left = 200;
			lbl.Width = 110;
			lbl.Height = 20;
			lbl.Text = cJTApplicationText.GetMenuText("LabelHist1") + ":";
			
			lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
			lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
			lookUp.Top = 30;
			lookUp.Height = 20;
			lookUp.Width = 60;
			lookUp.Left = 320;
			lookUp.Name = "combo_jobordre";
			lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.jobordre");

			grp.Controls.Add(lbl);
			grp.Controls.Add(lookUp);
			this.a_ROlookUp.Add( lookUp);
			lbl = null;
			lookUp = null;


			this.jobtabpage.Controls.Add(grp);
			grp = null;
			lbl = null;
			lookUp = null;

			grp = new GroupControl();
			grp.Top = 110;
			grp.Left = 10;
			grp.Width = 405;
			grp.Height = 150;
			grp.Name = "grp_jobb2";
			this.jobtabpage.Controls.Add(grp);


			// Each checkbox binds a *_priv column through BoolCharCheckEdit, so a checked box
			// stores "J" and a cleared one stores an empty string.
			this.chBox = new BoolCharCheckEdit();
			this.chBox.BindData( "Checked", ds_object, "t11bruker.createjob_priv");
			chBox.Top = 30;
			chBox.Left = 10;
			chBox.Width = 220;
			chBox.Text = cJTApplicationText.GetMenuText("CREATEJOB");
			chBox.Name = "cb_rol_sup";
			grp.Controls.Add(chBox);
			this.a_ROchbox.Add(chBox);
			chBox = null;

			this.chBox = new BoolCharCheckEdit();
			this.chBox.BindData( "Checked", ds_object, "t11bruker.movejob_priv");
			chBox.Top = 60;
			chBox.Left = 10;
			chBox.Width = 220;
			chBox.Text = cJTApplicationText.GetMenuText("MOVEJOB");
			chBox.Name = "cb_rol_sup";
			grp.Controls.Add(chBox);
			this.a_ROchbox.Add(chBox);
			chBox = null;

			this.chBox = new BoolCharCheckEdit();
			this.chBox.BindData( "Checked", ds_object, "t11bruker.planjob_priv");
			chBox.Top = 90;
			chBox.Left = 10;
			chBox.Width = 220;
			chBox.Text = cJTApplicationText.GetMenuText("PLANJOB");
			chBox.Name = "cb_rol_sup";
			grp.Controls.Add(chBox);
			this.a_ROchbox.Add(chBox);
			chBox = null;

			this.chBox = new BoolCharCheckEdit();
			this.chBox.BindData( "Checked", ds_object, "t11bruker.closejob_priv");
			chBox.Top = 120;
			chBox.Left = 10;
			chBox.Width = 220;
			chBox.Text = cJTApplicationText.GetMenuText("CLOSEJOB");
			chBox.Name = "cb_rol_sup";
			grp.Controls.Add(chBox);
			this.a_ROchbox.Add(chBox);
			chBox = null;

			// With SKJEMAER, two more checkboxes are added at tops 150 and 180, and the group
			// grows from 150 to 210 to hold them.
			if ( CheckVisible( "SKJEMAER" ) )
			{

				this.chBox = new BoolCharCheckEdit();
				this.chBox.BindData( "Checked", ds_object, "t11bruker.permitstart_priv");
				chBox.Top = 150;
				chBox.Left = 10;
				chBox.Width = 220;
				chBox.Text = cJTApplicationText.GetMenuText("STARTJOB");
				chBox.Name = "cb_rol_sup";
				grp.Controls.Add(chBox);
				this.a_ROchbox.Add(chBox);
				chBox = null;

				this.chBox = new BoolCharCheckEdit();
				this.chBox.BindData( "Checked", ds_object, "t11bruker.permitend_priv");
				chBox.Top = 180;
				chBox.Left = 10;
				chBox.Width = 220;
				chBox.Text = cJTApplicationText.GetMenuText("ENDJOB");
				chBox.Name = "cb_rol_sup";
				grp.Controls.Add(chBox);
				this.a_ROchbox.Add(chBox);
				chBox = null;
				grp.Height = 210;
			}

		}

		/// <summary>
		/// Equipment group laid out as a 2 x 2 grid. The equipment register is always shown at (10,
		/// 30); defect reports at (10, 60), budget at (200, 30) and RCM at (200, 60) are each added
		/// only when their module is visible.
		/// </summary>
		private void AddPlantSettings( int iStartLeft, int iStartTop)
		{
			grp = new GroupControl();
			grp.Top = iStartTop;
			grp.Left = iStartLeft;
			grp.Width = 405;
			grp.Height = 90;
			grp.Name = "grp_anlegg";
			grp.Text = cJTApplicationText.GetMenuText("LabelPlant");

			lbl = new cJTLabel();
			lbl.Top = 30;
			lbl.Left = 10;
			lbl.Width = 110;
			lbl.Height = 20;
			lbl.Text = cJTApplicationText.GetMenuText("LabelEquipReg") + ":";
			
			lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
			lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
			lookUp.Top = 30;
			lookUp.Height = 20;
			lookUp.Width = 60;
			lookUp.Left = 120;
			lookUp.Name = "combo_utstyr";
			lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.utstyr");

			grp.Controls.Add(lbl);
			grp.Controls.Add(lookUp);
			this.a_ROlookUp.Add( lookUp);
			lbl = null;
			lookUp = null;

			if ( CheckVisible( "FEIL" ) )
			{
				lbl = new cJTLabel();
				lbl.Top = 60;
				lbl.Left = 10;
				lbl.Width = 110;
				lbl.Height = 20;
				lbl.Text = cJTApplicationText.GetMenuText("LabelDefectReg") + ":";
			
				lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
				lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
				lookUp.Top = 60;
				lookUp.Height = 20;
				lookUp.Width = 60;
				lookUp.Left = 120;
				lookUp.Name = "combo_feilrapp";
				lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.feilrapp");

				grp.Controls.Add(lbl);
				grp.Controls.Add(lookUp);
				this.a_ROlookUp.Add( lookUp);
				lbl = null;
				lookUp = null;
			}

			if ( this.CheckVisible( "BUDSJETT" ) )
			{
				lbl = new cJTLabel();
				lbl.Top = 30;
				lbl.Left = 200;
				lbl.Width = 110;
				lbl.Height = 20;
				lbl.Text = cJTApplicationText.GetMenuText("LabelBudget") + ":";
			
				lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
				lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
				lookUp.Top = 30;
				lookUp.Height = 20;
				lookUp.Width = 60;
				lookUp.Left = 320;
				lookUp.Name = "combo_budsjett";
				lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.budsjett");

				grp.Controls.Add(lbl);
				grp.Controls.Add(lookUp);
				this.a_ROlookUp.Add( lookUp);
				lbl = null;
				lookUp = null;
			}
			if ( CheckVisible( "RCM" ) )
			{
				lbl = new cJTLabel();
				lbl.Top = 60;
				lbl.Left = 200;
				lbl.Width = 110;
				lbl.Height = 20;
				lbl.Text = cJTApplicationText.GetMenuText("LabelAna") + ":";
			
				lookUp = new cJTLookUpEdit ( activeconn, cJTApplicationText.GetUserMessage( "ADMPrivItems"));
				lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage( "ADMPrivHeader");
				lookUp.Top = 60;
				lookUp.Height = 20;
				lookUp.Width = 60;
				lookUp.Left = 320;
				lookUp.Name = "combo_rcm";
				lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.rcm");

				grp.Controls.Add(lbl);
				grp.Controls.Add(lookUp);
				this.a_ROlookUp.Add( lookUp);
			}
			((GroupControl) this.maincontrol.Controls["grp_rettigheter"]).Controls.Add(grp);
			grp = null;
			lbl = null;
			lookUp = null;
		}

		/// <summary>
		/// Builds the header group of personal fields, which is docked to the top. It then creates
		/// maincontrol, either a tab page or a panel, and inside it the admin-role, profile-binding
		/// and default-role/language groups. For profiles ("P"), most personal fields are read-only
		/// and skipped by Tab.
		/// </summary>
		private void GenerateForm( string s_category)
		{
			this.grp = new GroupControl();
			grp.Height = 130;
			grp.Width = 840;
			grp.Top = iTop;
			grp.Left = iLeft;
			if ( s_category == "P" ) { grp.Text = cJTApplicationText.GetMenuText("LabelProfiles"); }
			else { grp.Text = cJTApplicationText.GetMenuText("LabelUsers"); }
			grp.Name = "grp_bruker";
			// iTop goes from 50 to 180 here. It is reset to 10 later, once the children go into
			// maincontrol.
			this.iTop += grp.Height;
			
			this.iformwidth = 875;
			this.iformheight = 750;

			// Brukid/Profilnavn
			lbl = new cJTLabel();
			lbl.Width = 100;
			lbl.Height = 20;
			lbl.Top = 30;
			lbl.Left = 10;

			if ( s_category == "P" ) { lbl.Text = cJTApplicationText.GetMenuText("LabelProfilename") + ":"; }
			else { lbl.Text = cJTApplicationText.GetMenuText("LabelUsername") + ":"; }

			txt = new cJTTextEdit();
			txt.Width = 200;
			txt.Height = 20;
			txt.Top = lbl.Top;
			txt.Left = lbl.Left + lbl.Width;
			// The id is at most 10 characters and is forced to upper case. It can be edited only
			// while the record is new; MakeWritable locks it again after the first save.
			txt.Properties.MaxLength = 10;
			txt.Name = "txt_brukerid";
			txt.Properties.CharacterCasing = CharacterCasing.Upper;
			if ( ! b_newuser ) { txt.Properties.ReadOnly = true; }
			txt.DataBindings.Add("Text", this.ds_object, "t11bruker.brukerid" );

			grp.Controls.Add(lbl);
			grp.Controls.Add(txt);

			lbl = null;
			txt = null;

			// Avdeling
			lbl = new cJTLabel();
			lbl.Width = 100;
			lbl.Height = 20;
			lbl.Top = 60;
			lbl.Left = 10;
			lbl.Text = cJTApplicationText.GetMenuText("LabelDep") + ":";

			txt = new cJTTextEdit();
			txt.Width = 200;
			txt.Height = 20;
			txt.Top = lbl.Top;
			txt.Left = lbl.Left + lbl.Width;
			txt.Name = "txt_avdeling";
			if ( s_category == "P" )
			{
				txt.Properties.ReadOnly = true;
				txt.TabStop = false;
			}
			txt.DataBindings.Add("Text", ds_object, "t11bruker.avdeling");

			grp.Controls.Add(lbl);
			grp.Controls.Add(txt);

			// Epost
			lbl = new cJTLabel();
			lbl.Width = 100;
			lbl.Height = 20;
			lbl.Top = 90;
			lbl.Left = 10;
			lbl.Text = cJTApplicationText.GetMenuText("LabeEMail") + ":";

			txt = new cJTTextEdit();
			txt.Width = 200;
			txt.Height = 20;
			txt.Top = lbl.Top;
			txt.Left = lbl.Left + lbl.Width;
			txt.Name = "txt_epost";
			if ( s_category == "P" )
			{
				txt.Properties.ReadOnly = true;
				txt.TabStop = false;
			}
			txt.DataBindings.Add("Text", ds_object, "t11bruker.epost");

			grp.Controls.Add(lbl);
			grp.Controls.Add(txt);

			// Navn
			lbl = new cJTLabel();
			lbl.Width = 100;
			lbl.Height = 20;
			lbl.Top = 30;
			lbl.Left = 330;
			lbl.Text = cJTApplicationText.GetMenuText("LabelName") + ":";

			txt = new cJTTextEdit();
			txt.Width = 210;
			txt.Height = 20;
			txt.Top = lbl.Top;
			txt.Left = lbl.Left + lbl.Width;
			txt.Name = "txt_navn";
			txt.DataBindings.Add("Text", ds_object, "t11bruker.navn");

			grp.Controls.Add(lbl);
			grp.Controls.Add(txt);

			// Stilling
			lbl = new cJTLabel();
			lbl.Width = 100;
			lbl.Height = 20;
			lbl.Top = 60;
			lbl.Left = 330;
			lbl.Text = cJTApplicationText.GetMenuText("LabelPos") + ":";

			txt = new cJTTextEdit();
			txt.Width = 210;
			txt.Height = 20;
			txt.Top = lbl.Top;
			txt.Left = lbl.Left + lbl.Width;
			txt.Name = "txt_stilling";
			if ( s_category == "P" )
			{
				txt.Properties.ReadOnly = true;
				txt.TabStop = false;
			}
			txt.DataBindings.Add("Text", ds_object, "t11bruker.stilling");

			grp.Controls.Add(lbl);
			grp.Controls.Add(txt);

			// The OS-authentication checkbox is in a_ROchbox, so binding to a profile disables it
			// with the privilege editors. Save reads the same column to skip password handling.
			chBox = new BoolCharCheckEdit();
			chBox.BindData("Checked", ds_object, "t11bruker.osauthent");
			chBox.Top = 30;
			chBox.Left = 650;
			chBox.Width = 220;
			chBox.Text = cJTApplicationText.GetMenuText("OSAUTHENT");
			chBox.Name = "cb_osauthent";
			grp.Controls.Add(chBox);
			this.a_ROchbox.Add(chBox);
			chBox = null;

			// Telefon
			lbl = new cJTLabel();
			lbl.Width = 100;
			lbl.Height = 20;
			lbl.Top = 90;
			lbl.Left = 330;
			lbl.Text = cJTApplicationText.GetMenuText("LabelPhone") + ":";

			txt = new cJTTextEdit();
			txt.Width = 210;
			txt.Height = 20;
			txt.Top = lbl.Top;
			txt.Left = lbl.Left + lbl.Width;
			txt.Name = "txt_telefon";
			if ( s_category == "P" )
			{
				txt.Properties.ReadOnly = true;
				txt.TabStop = false;
			}
			txt.DataBindings.Add("Text", ds_object, "t11bruker.telefon");

			grp.Controls.Add(lbl);
			grp.Controls.Add(txt);

			// Telefax
			lbl = new cJTLabel();
			lbl.Width = 60;
			lbl.Height = 20;
			lbl.Top = 60;
			lbl.Left = 650;
			lbl.Text = cJTApplicationText.GetMenuText("LabelFax") + ":";

			txt = new cJTTextEdit();
			txt.Width = 110;
			txt.Height = 20;
			txt.Top = lbl.Top;
			txt.Left = lbl.Left + lbl.Width;
			txt.Name = "txt_telefax";
			if ( s_category == "P" )
			{
				txt.Properties.ReadOnly = true;
				txt.TabStop = false;
			}
			txt.DataBindings.Add("Text", ds_object, "t11bruker.telefax");

			grp.Controls.Add(lbl);
			grp.Controls.Add(txt);
			lbl = null;

			lbl = new cJTLabel();
			lbl.Width = 60;
			lbl.Height = 20;
			lbl.Top = 90;
			lbl.Left = 650;
			lbl.Text = cJTApplicationText.GetMenuText("STATUS") + ":";

			// The status lookup gets its items from "RESOURCE_ACTIVEUSER". It is not added to
			// a_ROlookUp, so SetReadOnly leaves it enabled; only the constructor locks it, for
			// status "I".
			lookUp_status = new cJTLookUpEdit( this.activeconn, "RESOURCE_ACTIVEUSER");
			
			lookUp_status.Top = lbl.Top;
			lookUp_status.Left = lbl.Left + lbl.Width;
			lookUp_status.Width = 110;

			lookUp_status.DataBindings.Add("EditValue", ds_object, "t11bruker.status");
			grp.Controls.Add(lookUp_status);
			grp.Controls.Add(lbl);
			
			// legger på tabkontroll som inneholder rettigheter til ISY JobbOrdre og Rettigheter til brukeren,
			// leggeretter til på panel først og evt. tab i maetoden hvis report ISYJOB er aktiv
			if (CheckVisible("JOBBORDRE"))
			{
				// With JOBBORDRE visible, a tab control fills the form and its first tab becomes
				// maincontrol. The second tab holds the job rights built by AddJobSetting.
				formtabcontrol = new cJTXtraTabControl();
				formtabcontrol.Top = iTop + 10;
				formtabcontrol.Left = 10;
				formtabcontrol.Width = 840;
				formtabcontrol.Height = 180;
				formtabcontrol.Dock = DockStyle.Fill;
				this.Controls.Add(this.formtabcontrol);

				// main tab page
				maintabpage = new cJTXtraTabPage();
				maintabpage.Text = cJTApplicationText.GetUserMessage("LabelGenPriv");
				formtabcontrol.TabPages.Add(this.maintabpage);
				maincontrol = this.maintabpage;

				//jobb tab page
				jobtabpage = new cJTXtraTabPage();
				jobtabpage.Text = cJTApplicationText.GetUserMessage("JOBPRIVS");
				formtabcontrol.TabPages.Add(this.jobtabpage);
			}
			else
			{
				// Without job orders, a plain fill panel becomes maincontrol.
				cJTPanelControl pnlMain = new cJTPanelControl();
				pnlMain.Dock = DockStyle.Fill;
				this.Controls.Add(pnlMain);
				maincontrol = pnlMain;
			}
			grp.Dock = DockStyle.Top;
			this.Controls.Add(grp);
			grp = null;

			// Positions from here on are relative to maincontrol, not to the form.
			iTop = 10;

			// Brukerrettigheter
			grp = new GroupControl();
			grp.Left = iLeft;
			grp.Top = iTop + 10;
			grp.Height = 90;
			grp.Width = 240;
			grp.Text = cJTApplicationText.GetMenuText("LabelSubPriv");
			grp.Name = "grp_rol";

			// Admin, code and read-role checkboxes bound to rol_sup, rol_kod and rol_inns.
			this.chBox = new BoolCharCheckEdit();
			this.chBox.BindData( "Checked", ds_object, "t11bruker.rol_sup");
			chBox.Top = 30;
			chBox.Left = 10;
			chBox.Width = 120;
			chBox.Text = cJTApplicationText.GetMenuText("LabelAdm");
			chBox.Name = "cb_rol_sup";
			grp.Controls.Add(chBox);
			this.a_ROchbox.Add(chBox);
			chBox = null;

			this.chBox = new BoolCharCheckEdit();
			this.chBox.BindData( "Checked", ds_object, "t11bruker.rol_kod");
			chBox.Top = 60;
			chBox.Left = 10;
			chBox.Width = 120;
			chBox.Text = cJTApplicationText.GetMenuText("LabelCodes");
			chBox.Name = "cb_rol_kod";
			grp.Controls.Add(chBox);
			this.a_ROchbox.Add(chBox);
			chBox = null;

			this.chBox = new BoolCharCheckEdit();
			this.chBox.BindData( "Checked", ds_object, "t11bruker.rol_inns");
			chBox.Top = 30;
			chBox.Left = 140;
			chBox.Width = 90;
			chBox.Text = cJTApplicationText.GetMenuText("LabelRead");
			chBox.Name = "cb_rol_kod";
			grp.Controls.Add(chBox);
			this.a_ROchbox.Add(chBox);
			chBox = null;

			this.maincontrol.Controls.Add(grp);
			grp = null;

			// Profilbinding
			grp = new GroupControl();
			grp.Top = iTop + 10;
			grp.Left = 260;
			grp.Height = 90;
			grp.Width = 340;
			grp.Text = cJTApplicationText.GetMenuText("LabelProfile1");
			grp.Name = "grp_profil";

			// Lists every profile row (type 'P') by id and name, sorted by name. The chosen
			// brukerid is written into t11bruker.profil.
			lookUp = new cJTLookUpEdit( this.activeconn, "select brukerid, navn from t11bruker where type = 'P' order by navn");
			lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage("ADMChooseProfile");
			lookUp.Top = 30;
			lookUp.Left = 10;
			lookUp.Width = 320;
			lookUp.DataBindings.Add("EditValue", this.ds_object, "t11bruker.profil");
			// Profiles cannot be bound to another profile, and new users cannot be bound before
			// their first save, so the lookup starts disabled and is listed for MakeWritable.
			if ( s_category == "P" || this.b_newuser ) 
			{
				lookUp.Enabled = false;
				this.a_newuserctr.Add(lookUp);
			}
			lookUp.Name = "combo_profil";

			// The assign button and the hidden remove button share a slot. SetProfileUser and
			// SetSingleUser swap which one is visible, and button_Click tells them apart by Name.
			button = new cJTButton();
			button.Top = 60;
			button.Height = 23;
			button.Width = 75;
			button.Left = 255;
			button.Text = cJTApplicationText.GetMenuText("LabelExecute");
			button.Name = "btnAssUserWithProfile";
			if ( s_category == "P" || this.b_newuser ) 
			{
				button.Enabled = false;
				this.a_newuserctr.Add(button);
			}
			button.Click += new EventHandler(button_Click);
			grp.Controls.Add(button);
			button = null;

			button = new cJTButton();
			button.Top = 60;
			button.Height = 23;
			button.Width = 150;
			button.Left = 180;
			button.Text = cJTApplicationText.GetMenuText("LabelRemProf");
			button.Name = "btnRemoveUserFromProfile";
			button.Visible = false;
			button.Click += new EventHandler(button_Click);

			grp.Controls.Add(lookUp);
			grp.Controls.Add(button);
			this.maincontrol.Controls.Add(grp);
			button = null;
			lookUp = null;
			grp = null;

			// Defaultrolle
			grp = new GroupControl();
			grp.Width = 240;
			grp.Left = 610;
			grp.Top = iTop + 10;
			iTop += grp.Height;
			grp.Height = 90;
			grp.Name = "grp_brukerrolle";

			
			lbl = new cJTLabel();
			lbl.Width = 110;
			lbl.Height = 20;
			lbl.Top = 30;
			lbl.Left = 10;
			lbl.Text = cJTApplicationText.GetMenuText("LabelUserRole") + ":";

			// Default role chosen from brukerprofiler, bound to t11bruker.brukerrolle. The
			// language lookup below is placed in the same group.
			lookUp = new cJTLookUpEdit( this.activeconn, "select kode, beskrivelse_lang from brukerprofiler order by 1");
			lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage("ADMChooseRole");
			lookUp.Top = 30;
			lookUp.Left = 120;
			lookUp.Width = 110;

			lookUp.DataBindings.Add("EditValue", ds_object, "t11bruker.brukerrolle");
			grp.Controls.Add(lookUp);
			grp.Controls.Add(lbl);

			this.maincontrol.Controls.Add(grp);
			button = null;
			lbl = null;
			txt = null;
			lookUp = null;

			// Valgt språk
			lbl = new cJTLabel();
			lbl.Width = 110;
			lbl.Height = 20;
			lbl.Top = 60;
			lbl.Left = 10;
			lbl.Text = cJTApplicationText.GetMenuText("MLanguage") + ":";
			// The language items come from the text stored under "ADMSprak", and the choice is
			// bound to t11bruker.sprak.
			lookUp = new cJTLookUpEdit( this.activeconn, cJTApplicationText.GetUserMessage("ADMSprak"));
			lookUp.Properties.Columns[0].Caption = cJTApplicationText.GetUserMessage("MLanguage");
			lookUp.Top = 60;
			lookUp.Left = 120;
			lookUp.Width = 110;
			lookUp.DataBindings.Add("EditValue", ds_object, "t11bruker.sprak");
			grp.Controls.Add(lookUp);
			grp.Controls.Add(lbl);
			this.maincontrol.Controls.Add(grp);
			button = null;
			lbl = null;
			txt = null;
			grp = null;
		}

		/// <summary>
		/// Bind innholdsdatasettet til en ny brukerprofil.
		/// </summary>
		/// <param name="scat"></param>
		/// <param name="scode"></param>
		public override void NewData( string scat, string scode)
		{
			// Compares the t11bruker row count before and after base.NewData. An unchanged count
			// is raised as DBE_NEWOBJECTFAILED and shown as a message here, so the caller
			// continues without an exception.
			try
			{
				int i_before = this.FormDataSet.Tables["t11bruker"].Rows.Count;
				base.NewData( scat, scode);				
				int i_after = this.FormDataSet.Tables["t11bruker"].Rows.Count;

				if ( i_after == i_before ) { throw new cDBException( "DBE_NEWOBJECTFAILED" ); }
			}
			catch ( cDBException e ) { cUserMessage.ShowMessage( e.JTMessage); }
		}

		/// <summary>
		/// In the classic layout, shows the remove button, puts the profile id in the lookup and
		/// locks it. In every layout, all privilege editors become read-only, because they now come
		/// from the profile.
		/// </summary>
		internal void SetProfileUser()
		{
			if (vgrid == null)
			{
				GroupControl grpref = (GroupControl)this.maincontrol.Controls["grp_profil"];
				grpref.Controls["btnAssUserWithProfile"].Visible = false;
				grpref.Controls["btnRemoveUserFromProfile"].Visible = true;
				((cJTLookUpEdit)grpref.Controls["combo_profil"]).EditValue = this.ds_object.Tables["t11bruker"].Rows[0]["profil"].ToString();
				((cJTLookUpEdit)grpref.Controls["combo_profil"]).Enabled = false;
			}
			SetReadOnly();
		}

		/// <summary>
		/// For users in the classic layout, shows the assign button and enables the profile lookup
		/// again; profiles keep those controls disabled. In every layout, the privilege editors
		/// become editable.
		/// </summary>
		internal void SetSingleUser()
		{
			if (vgrid == null)
			{
				if (this.FormCategory != "P")
				{
					GroupControl grpref = (GroupControl)this.maincontrol.Controls["grp_profil"];
					((cJTButton)grpref.Controls["btnAssUserWithProfile"]).Visible = true;
					((cJTButton)grpref.Controls["btnRemoveUserFromProfile"]).Visible = false;
					((cJTLookUpEdit)grpref.Controls["combo_profil"]).Enabled = true;
				}
			}
			SetReadWrite();
		}

		/// <summary>
		/// Called after the first successful save of a new record. It locks the id field, which
		/// exists only in the classic header group, and enables each control in a_newuserctr: text
		/// edits through ReadOnly, lookups and buttons through Enabled. Controls of any other type
		/// are left unchanged.
		/// </summary>
		private void MakeWritable()
		{
			if (this.Controls["grp_bruker"] != null) { ((cJTTextEdit)this.Controls["grp_bruker"].Controls["txt_brukerid"]).Properties.ReadOnly = true; } 
			for ( int i_newctr = 0 ; i_newctr < this.a_newuserctr.Count ; i_newctr++ )
			{
				string s_innercontrol = a_newuserctr[i_newctr].GetType().ToString();
				if ( s_innercontrol == "SeldaNex.cJTTextEdit" ) { ((cJTTextEdit) a_newuserctr[i_newctr]).Properties.ReadOnly = false; }
				else if ( s_innercontrol == "SeldaNex.cJTLookUpEdit" ) { ((cJTLookUpEdit) a_newuserctr[i_newctr]).Enabled = true; }
				else if ( s_innercontrol == "SeldaNex.cJTButton" ) { ((cJTButton) a_newuserctr[i_newctr]).Enabled = true; }
			}
		}

		private void SetReadOnly()
		{
			// Assumes the grid configuration defines the category rows priv, isye, isyp, isyjt,
			// isymd, isya and isywo. The editors of their child rows are locked.
			if (vgrid != null)
			{
				foreach(BaseRow row in vgrid.VerticalGridControl.Rows["priv"].ChildRows)
				{			
					row.Properties.RowEdit.ReadOnly = true;	
				}
				foreach(BaseRow row in vgrid.VerticalGridControl.Rows["isye"].ChildRows)
				{			
					row.Properties.RowEdit.ReadOnly = true;
				}
				foreach(BaseRow row in vgrid.VerticalGridControl.Rows["isyp"].ChildRows)
				{			
					row.Properties.RowEdit.ReadOnly = true;
				}
				foreach(BaseRow row in vgrid.VerticalGridControl.Rows["isyjt"].ChildRows)
				{			
					row.Properties.RowEdit.ReadOnly = true;
				}
				foreach(BaseRow row in vgrid.VerticalGridControl.Rows["isymd"].ChildRows)
				{			
					row.Properties.RowEdit.ReadOnly = true;
				}
				foreach(BaseRow row in vgrid.VerticalGridControl.Rows["isya"].ChildRows)
				{			
					row.Properties.RowEdit.ReadOnly = true;
				}
				foreach(BaseRow row in vgrid.VerticalGridControl.Rows["isywo"].ChildRows)
				{			
					row.Properties.RowEdit.ReadOnly = true;
				}
			}
			
			// Then every detail grid is locked and every registered lookup and checkbox is
			// disabled, in both layouts.
			for ( int i_ctr = 0 ; i_ctr < this.a_detgrids.Count ; i_ctr++ ) { ((cJTDetailGridControl) a_detgrids[i_ctr]).SetReadOnly(); }
			for ( int i_ctr = 0 ; i_ctr < this.a_ROlookUp.Count ; i_ctr++ ) { ((cJTLookUpEdit) this.a_ROlookUp[i_ctr]).Enabled = false;}
			for ( int i_ctr = 0 ; i_ctr < this.a_ROchbox.Count ; i_ctr++ ) { ((BoolCharCheckEdit) this.a_ROchbox[i_ctr]).Enabled = false;}
		}

		/// <summary>
		/// Mirror of SetReadOnly: the same rows, grids and controls are made editable again.
		/// </summary>
		private void SetReadWrite()
		{
			if (vgrid != null)
			{
				foreach(BaseRow row in vgrid.VerticalGridControl.Rows["priv"].ChildRows)
				{			
					row.Properties.RowEdit.ReadOnly = false;	
				}
				foreach(BaseRow row in vgrid.VerticalGridControl.Rows["isye"].ChildRows)
				{			
					row.Properties.RowEdit.ReadOnly = false;
				}
				foreach(BaseRow row in vgrid.VerticalGridControl.Rows["isyp"].ChildRows)
				{			
					row.Properties.RowEdit.ReadOnly = false;
				}
				foreach(BaseRow row in vgrid.VerticalGridControl.Rows["isyjt"].ChildRows)
				{			
					row.Properties.RowEdit.ReadOnly = false;
				}
				foreach(BaseRow row in vgrid.VerticalGridControl.Rows["isymd"].ChildRows)
				{			
					row.Properties.RowEdit.ReadOnly = false;
				}
				foreach(BaseRow row in vgrid.VerticalGridControl.Rows["isya"].ChildRows)
				{			
					row.Properties.RowEdit.ReadOnly = false;
				}
				foreach(BaseRow row in vgrid.VerticalGridControl.Rows["isywo"].ChildRows)
				{			
					row.Properties.RowEdit.ReadOnly = false;
				}
			}

			for ( int i_ctr = 0 ; i_ctr < this.a_detgrids.Count ; i_ctr++ ) { ((cJTDetailGridControl) a_detgrids[i_ctr]).SetReadWrite(); }
			for ( int i_ctr = 0 ; i_ctr < this.a_ROlookUp.Count ; i_ctr++ ) { ((cJTLookUpEdit) this.a_ROlookUp[i_ctr]).Enabled = true;}
			for ( int i_ctr = 0 ; i_ctr < this.a_ROchbox.Count ; i_ctr++ ) { ((BoolCharCheckEdit) this.a_ROchbox[i_ctr]).Enabled = true;}
		}


		/// <summary>
		/// Asks for confirmation in a wording chosen by category. Any category other than "B" or
		/// "P" leaves the answer empty, so nothing is deleted.
		/// </summary>
		internal void Delete()
		{
			string s_ans = "";
			if ( this.FormCategory == "B" ) 
			{ s_ans = cUserMessage.AskMessageYesNo( cJTApplicationText.GetUserMessage( "DELUSER", this.s_currentDBID), "Advarsel"); }
			else if ( this.FormCategory == "P" ) { s_ans = cUserMessage.AskMessageYesNo( cJTApplicationText.GetUserMessage( "DELPROF", this.s_currentDBID), "Advarsel"); }
			if ( s_ans == "Yes" )
			{
				// Every row of every table is marked deleted, so Save("Delete") removes the whole
				// record with its privilege rows.
				for ( int i_tbl = 0 ; i_tbl < this.ds_object.Tables.Count ; i_tbl++ )
				{
					for ( int i_row = 0 ; i_row < this.ds_object.Tables[i_tbl].Rows.Count ; i_row++ ) { this.ds_object.Tables[i_tbl].Rows[i_row].Delete(); }
				}
				// Only after a successful save are the profile references cleared from linked
				// users and "Delete" raised.
				if ( this.Save( "Delete") )
				{
					RemoveAssociatedUsers( s_currentDBID);
					if ( this.jtuserprofilechanged != null ) { this.jtuserprofilechanged( this, new cJTEventArgs( "Delete",  "", this.s_objectid)); }
				}
			}
		}

		/// <summary>
		///	Sjekker om det er gjort endringer i datamodellen og spør om lagring skal utføres eller ikkeself.
		///	<returns>string Svar som gjelder tilbakemelding om lagring har vært aktuell og om hva som er gjort.</returns>
		/// <example>
		///	<code>
		///	string s_resp = this.AskSaveChanges(true);
		/// </code>
		///	</example>
		/// </summary>
		internal string AskSaveChanges( bool b_ask)
		{
			// Returns "Save", "Cancel", "Reset", "NotChanged", "Null", or the message of any
			// exception. With b_ask false, any change returns "Save" without a prompt. PostData
			// runs first so that edits still open in the controls count.
			string s_retval;
			try
			{
				
				if ( this.FormDataSet != null )
				{
					this.PostData();
					if ( this.FormDataSet.HasChanges() || b_gridviewisdirty )
					{
						// The grid dirty flag is cleared whatever the answer is, so a second call
						// sees only the changes recorded in the DataSet.
						b_gridviewisdirty = false;
						string s_ans  = "Yes";
						if(b_ask)s_ans = cUserMessage.AskMessageYesNo( cJTApplicationText.GetUserMessage( "ASKSAVE"), cStartData.JTFormTitle );

						if (s_ans  == "Yes" ) { s_retval = "Save"; }
						else if ( s_ans == "Cancel" ) { s_retval = "Cancel"; }
						else { s_retval = "Reset"; } // Endringer ble kansellert
					}
					else { s_retval = "NotChanged"; } // Ingen endring er gjort
				}
				else { s_retval = "Null"; } // Skjerma har ingen data
			}
			catch ( Exception e ) { s_retval = e.Message; }
			return s_retval;
		}

		/// <summary>
		///	Lagrer den endrede datastrukturen i databasen.
		///	<returns>bool true hvis lagring er utført, false hvis ikke</returns>
		/// <example>
		///	<code>
		///	if (!this.Save())
		///	{
		///		// Forsøksvis utlagring eller røring er kanselert
		///	}
		/// </code>
		///	</example>
		/// <seealso>AskSaveChanges</seealso>
		/// </summary>
		public override bool Save()
		{
			// A plain save passes no event, so b_dop stays false and nothing is deleted.
			return this.Save( null);
		}

		/// <summary>
		/// Returns true only when everything needed has been saved. The flow is: commit the grid
		/// editors, check the owner, settle the id and password for new records, then save and
		/// apply the database account changes in a single transaction.
		/// </summary>
		private bool Save( string s_event)
		{
			// The ISY layout always builds gridomr, gridavd and gridobj, so only the optional
			// grids need a null check before their editors are closed.
			if (vgrid != null)
			{
				vgrid.VerticalGridControl.CloseEditor();
				vgrid.VerticalGridControl.UpdateFocusedRecord();

				this.gridomr.MainView.CloseEditor();
				this.gridomr.MainView.UpdateCurrentRow();
				if (this.gridadmomr != null) { this.gridadmomr.MainView.CloseEditor(); this.gridadmomr.MainView.UpdateCurrentRow(); }
				if (this.gridbok != null) { this.gridbok.MainView.CloseEditor(); this.gridbok.MainView.UpdateCurrentRow(); }
				this.gridavd.MainView.CloseEditor();this.gridavd.MainView.UpdateCurrentRow();
				
				this.gridobj.MainView.CloseEditor();this.gridobj.MainView.UpdateCurrentRow();
			}
			bool b_save = false;
			// Only the database owner may save, compared case-insensitively. Anyone else gets
			// WARNINGUPDUSER and the method returns false.
			if ( cStartData.JTUser.ToUpper() == cStartData.DBOwner.ToUpper()			)
			{
				
				for ( int i_Tables = 0 ; i_Tables < this.FormDataSet.Tables.Count ; i_Tables++ )
				{
					this.BindingContext[this.FormDataSet, this.FormDataSet.Tables[i_Tables].TableName.ToString()].EndCurrentEdit();
				}

				string s_original = "";
				string s_user = "";
				// The status comes from the lookup in the classic layout. The ISY layout has no
				// status lookup, so the status starts empty and is read from the row later.
				if ( this.lookUp_status != null && this.lookUp_status.EditValue != null ) { s_user = this.lookUp_status.EditValue.ToString(); }

				b_save = true;
				bool b_password = false;
				bool b_dop = false;
				string s_password = string.Empty;

				if ( s_event == "Delete" ) { b_dop = true; }

				bool b_OSauthent = false;
				// When deleting, the id is read from the original version of the row, because the
				// row has already been marked deleted.
				this.s_currentDBID = this.FormDataSet.Tables["t11bruker"].Rows[0]["brukerid", b_dop ? DataRowVersion.Original : DataRowVersion.Default].ToString();
				// A missing or unreadable osauthent column leaves b_OSauthent false.
				try { b_OSauthent = this.FormDataSet.Tables["t11bruker"].Rows[0]["osauthent"].ToString() == "J"; }
				catch {}
				// An existing active user who is not OS-authenticated and has no database account
				// is reported, then treated as new, so the account is created on this save.
				if ( ! this.b_newuser && ! b_dop && this.FormCategory == "B" )
				{
					// sjekker om checkboksen er av er det en sjekk på om brukerid finnes i databasen, det vil bli et valg å legge til ny brukeid
					if (  ! cUser.CheckIfUserExists( this.activeconn, this.s_currentDBID ) &&  ! b_OSauthent && s_user != "I") 
					{ cUserMessage.ShowMessage( cJTApplicationText.GetUserMessage( "USERNOTFOUND")); this.b_newuser = true; }
				}
				// New users are prompted for a password, which is kept for CreateUser, while the
				// row gets the marker "notsaved". New profiles get "UKJENT" with no prompt, and
				// new OS-authenticated users get "EXTERNALLY".
				if ( b_newuser && ! b_OSauthent )
				{
					// If this check fails, the user is asked for a new id, which InsertUserID
					// writes into ds_object. Cancelling keeps the current id; cancelling the
					// password saves nothing.
					if ( ! cUser.ValidatePassword( this.s_currentDBID ) )
					{
						using ( cJTInputBox inputbox = new cJTInputBox( cJTApplicationText.GetUserMessage( "INPUSERID"), 10 ) )
						{
							inputbox.ShowDialog();
							if ( inputbox.DialogResult == DialogResult.OK ) { this.s_currentDBID = inputbox.InputValue; b_save = cUser.InsertUserID( activeconn, this.s_currentDBID, ref ds_object); }
							else { b_password = false; }
						}
					}
					s_password = string.Empty;
					if ( this.FormCategory == "B" )
					{
						using ( cJTInputBox inputbox = new cJTInputBox( cJTApplicationText.GetUserMessage( "INPPWD"), 10 ) )
						{
							inputbox.SetPasswordFormat();
							inputbox.ShowDialog();
							if ( inputbox.DialogResult == DialogResult.OK ) 
							{ s_password = inputbox.InputValue; b_save = cUser.InsertPassword( activeconn, "notsaved", ref ds_object); }
							else { b_save = false; }
						}
					}
					else if ( this.FormCategory == "P" ) { b_save = cUser.InsertPassword( activeconn, "UKJENT", ref ds_object); }
				}
				else { if ( this.b_newuser ) { b_save = cUser.InsertPassword( activeconn, "EXTERNALLY", ref ds_object); } }
				if( b_save && ! b_password )
				{
					string s_dbresp = "OK";
					try
					{
						// The privilege is checked again inside the transaction. PostData runs
						// once more so that any late edit is included before dbval_object.Save.
						if ( cStartData.CheckUpdatePriv( "brukere") )
						{
							this.activeconn.BeginTransaction();
							this.PostData();
							// The original status is captured only for a modified row. When
							// deleting, s_user is set to that same value, so the status handling
							// after commit is skipped.
							if(dbval_object.DSObject.Tables["t11bruker"].Rows[0].RowState ==  DataRowState.Modified)s_original = dbval_object.DSObject.Tables["t11bruker"].Rows[0]["status", DataRowVersion.Original].ToString();
							s_user = b_dop ? s_original : dbval_object.DSObject.Tables["t11bruker"].Rows[0]["status"].ToString();
							s_dbresp = this.dbval_object.Save();
						}
						else 
						{
							cUserMessage.ShowMessage( cJTApplicationText.GetUserMessage( "NOTPRIV"));
							b_save = false;
						}

						// A save that does not return "OK" is shown, and the method returns false
						// without the account steps.
						if ( s_dbresp != "OK" )
						{
							b_save = false;
							cUserMessage.ShowMessage( s_dbresp);
						}
						else if ( b_save )
						{
							if ( this.FormCategory == "B" ) 
							{ 
								if ( this.b_newuser && ! b_OSauthent ) 
								{ 
									// The database account is created with the typed password only
									// for new users who are not OS-authenticated. Any failure is
									// raised so the catch below rolls back.
									s_dbresp = cUser.CreateUser( this.activeconn, s_currentDBID, s_password);
									if ( s_dbresp != "OK" ) { throw new cDBException( s_dbresp); }
								}
								if ( b_dop ) 
								{
									// Removing the database account is a second, separate
									// question. Answering No keeps the account and deletes only
									// the form record.
									string s_ans = cUserMessage.AskMessageYesNo( cJTApplicationText.GetUserMessage( "REMUSERDB"), "Advarsel");
									if ( s_ans == "Yes" )
									{
										s_dbresp = cUser.DeleteUser( this.activeconn, this.s_currentDBID);
										if ( s_dbresp != "OK" ) { throw new cDBException( s_dbresp); }
									}
								}
								else 
								{ 
									// Privilege grants are updated on every non-delete save of a
									// user. b_newuser tells UpdatePrivileges whether the account
									// has just been created.
									s_dbresp = ((cUser)this.dbval_object).UpdatePrivileges( b_newuser);
									if ( s_dbresp != "OK" ) { throw new cDBException( s_dbresp); }
								}
							}
							else if ( this.FormCategory == "P" )
							{
								if ( ! b_dop ) 
								{
									// Saving a profile re-applies it to every linked user inside
									// the same transaction, so one failing user rolls back the
									// profile save as well.
									s_dbresp = UpdateAssociatedUsers( this.s_currentDBID);
									if ( s_dbresp != "OK" ) { throw new cDBException( s_dbresp); }
								}
							}
							// Status changes are applied after the commit. A change to "I"
							// deactivates the account, and "I" to "A" reactivates it. Example:
							// original "A", new "I" gives ChangeUserStatus(..., true).
							this.activeconn.Commit();
							if(s_original != s_user) 
							{
								//brukeren er blitt inaktivert
								if(s_user == "I")
								{
									((cUser)this.dbval_object).ChangeUserStatus(this.activeconn, this.dbval_object.DSObject.Tables["t11bruker"].Rows[0]["brukerid"].ToString(), true);
								}
								//brukeren er blitt reaktivert
								if(s_original == "I" && s_user == "A")
								{
									((cUser)this.dbval_object).ChangeUserStatus(this.activeconn, this.dbval_object.DSObject.Tables["t11bruker"].Rows[0]["brukerid"].ToString(), false);
								}
							}
						}
					}
					catch ( cDBException e ) 
					{	
						// cDBException rolls back and returns false with its message. Other
						// exceptions go to ExceptionHandling and also return false.
						this.activeconn.Rollback();
						b_save = false;
						cUserMessage.ShowMessage( e.JTMessage ); 
					}
					catch ( System.Exception ee ) { b_save = false; cUserMessage.ExceptionHandling( ee ); }
				}
				// After a new record is first saved, the id is locked and the bind controls
				// enabled. Listeners get "New" with the object id so they can add the node; a
				// window's tree and list are told as by cForm's save (NodeAdded).
				if ( b_save && this.b_newuser )
				{
					this.MakeWritable();
					this.b_newuser = false;
					SendEventFormUpdated( "Save");
					if ( this.jtuserprofilechanged != null ) 
					{	this.jtuserprofilechanged( this, new cJTEventArgs( "New", "", cFunctions.ObjectIdToString( this.ds_object.Tables["t11bruker"].Rows[0]["objectid"] ) )); }
				}
			}
			else { cUserMessage.ShowMessage( cJTApplicationText.GetUserMessage( "WARNINGUPDUSER", cStartData.DBOwner.ToUpper())); }
			return b_save;
		}

		/// <summary>
		///	Endrer passordet til brukeren i skjermbildet i databasen.
		/// </summary>
		public void ChangePassword()
		{
			// Masked input of at most 10 characters. The new password must pass ValidatePassword
			// before cUser.ChangePassword is called for s_currentDBID with an empty old password.
			using ( cJTInputBox inputbox = new cJTInputBox( cJTApplicationText.GetUserMessage( "INPNEWPWD"), 10 ) )
			{
				inputbox.SetPasswordFormat();
				inputbox.ShowDialog();
				if ( inputbox.DialogResult == DialogResult.OK )
				{
					string s_newpsw = inputbox.InputValue;
					if ( cUser.ValidatePassword( s_newpsw ) )
					{
						string s_resp = cUser.ChangePassword( this.activeconn, s_newpsw, "", this.s_currentDBID);
						if ( s_resp != "OK" ) { cUserMessage.ShowMessage( s_resp); }
						else { cUserMessage.ShowMessage( cJTApplicationText.GetUserMessage( "PWDCHG")); }
					}
					else { cUserMessage.ShowMessage( cJTApplicationText.GetUserMessage( "PWDINVALID")); }
				}
			}
		}

		/// <summary>
		/// Runs after a deleted profile has been saved. It reads the users linked to the profile,
		/// clears their references, and raises "Free" for each one. Errors are shown and not
		/// rethrown, because the deletion is already committed.
		/// </summary>
		private void RemoveAssociatedUsers( string s_currentDBID)
		{
			string s_resp = "OK";
			try 
			{
				DataTable dt_assuser = new DataTable();
				s_resp = cUser.GetAssociatedUsers( activeconn, ref dt_assuser, s_currentDBID);
				if ( s_resp != "OK" ) { throw new cDBException( s_resp ); }
				s_resp = cUser.RemoveProfileReferences( activeconn, s_currentDBID);
				if ( s_resp != "OK" ) { throw new cDBException( s_resp ); }
				for ( int i_row = 0 ; i_row < dt_assuser.Rows.Count ; i_row++ ) 
				{
					if ( this.jtuserprofilechanged != null ) 
					{ this.jtuserprofilechanged( this, new cJTEventArgs( "Free", this.s_objectid, cFunctions.ObjectIdToString( dt_assuser.Rows[i_row]["objectid"] ) ) ); }
				}
			}
			catch ( cDBException e ) { cUserMessage.ShowMessage( e.JTMessage ); }
			catch ( System.Exception ee ) { cUserMessage.ExceptionHandling( ee ); }
		}

		/// <summary>
		/// Loads each linked user, applies the profile without the form flag, saves the user and
		/// updates its grants. A failed save ends the loop by moving i_row to the end. An empty
		/// list returns "OK". A failed lookup is raised, so Save's catch rolls back.
		/// </summary>
		private string UpdateAssociatedUsers( string s_currentDBID)
		{
			string s_resp = "OK";
			DataTable dt_assuser = new DataTable();
			s_resp = cUser.GetAssociatedUsers( activeconn, ref dt_assuser, s_currentDBID);
			if ( s_resp != "OK" ) { throw new cDBException( s_resp ); }

			cUser user;
			for ( int i_row = 0 ; i_row < dt_assuser.Rows.Count ; i_row++ )
			{
				user = new cUser( this.activeconn);
				user.GetData( cFunctions.ObjectIdToString(dt_assuser.Rows[i_row]["objectid"]));
				user.AssUserWithProfile( s_currentDBID, false);
				s_resp = user.Save();
				if ( s_resp == "OK" ) { s_resp = user.UpdatePrivileges( false); }
				else { i_row = dt_assuser.Rows.Count; }
			}
			return s_resp;
		}

		/// <summary>
		/// Henter data om et nodeobjekt inkludert ajourhold av respektive datamodell som lagrer dataobjektet i klientminne og nåtilstanden i serveren.
		/// </summary>
		/// <example>
		/// <code>
		/// GetData( "1234567890123456789012345678901234567890");
		/// </code>
		/// </example>
		/// <param name="s_nodecode">Nodeobjektets unike identifikasjonsnøkkel.</param>
		/// <returns>bool true hvis alt går bra, false hvis ikke</returns>
		public override bool GetData( string s_nodecode)
		{
			bool b_response = false;
			// After the base load, the local data-set reference and the account id are refreshed.
			// This requires a t11bruker row.
			b_response = base.GetData( s_nodecode);
			this.ds_object = this.FormDataSet;
			this.s_currentDBID = this.ds_object.Tables["t11bruker"].Rows[0]["brukerid"].ToString();
			return b_response;
		}


		/// <summary>
		/// Feltenes data ajourføres før lagring.
		/// </summary>
		private void PostData()
		{
			int i_ctr;
			string s_tblname;

			// Detail grids post their pending edits first. Ending the current edit on every table
			// binding then writes the open field edits into the DataSet.
			for ( i_ctr = 0 ; i_ctr < this.a_detgrids.Count ; i_ctr++ ) { ((cJTDetailGridControl) a_detgrids[i_ctr]).PostDataChanges();}
			for ( i_ctr = 0 ; i_ctr < this.FormDataSet.Tables.Count ; i_ctr++ )
			{
				s_tblname = this.FormDataSet.Tables[i_ctr].TableName.ToString();
				this.BindingContext[this.FormDataSet, s_tblname].EndCurrentEdit();
			}					
		}

		private void button_Click(object sender, EventArgs e)
		{
			if ( ((cJTButton) sender).Name == "btnNewPassword")
			{
			}
			else if ( ((cJTButton) sender).Name == "btnAssUserWithProfile" )
			{
				GroupControl grpref = (GroupControl)this.maincontrol.Controls["grp_profil"];
				// The selected profile id is read from the lookup and passed to
				// AssUserWithProfile, which ignores blank values.
				string s_chosenProfile = ((cJTLookUpEdit)grpref.Controls["combo_profil"]).EditValue.ToString();
				AssUserWithProfile( s_chosenProfile);
			}
			else if ( ((cJTButton) sender).Name == "btnRemoveUserFromProfile" )
			{
				this.RemoveUserFromProfile();
			}
		}

		private void dgr_detail_jtdatagridviewrowdeleted(object sender, EventArgs e)
		{
			// Any deleted grid row counts as a change for AskSaveChanges.
			b_gridviewisdirty = true;
		}

		private void RemoveUserFromProfile() 
		{
			// The profile id is resolved before the profil column is cleared, because the "Free"
			// event has to name the profile the user leaves.
			string s_currentDBID = cCommonSQL.GetProfileID( this.activeconn, this.ds_object.Tables["t11bruker"].Rows[0]["profil"].ToString());

			this.ds_object.Tables["t11bruker"].Rows[0]["profil"] = null;
			// Only a successful save unlocks the editors and tells listeners that the user was
			// freed.
			if ( this.Save() ) 
			{
				this.SetSingleUser();
				if ( this.jtuserprofilechanged != null ) { this.jtuserprofilechanged( this, new cJTEventArgs( "Free", s_currentDBID, this.s_objectid)); }
			}
		}

		private void AssUserWithProfile( string s_chosenProfile) 
		{
			// A blank selection, or a profile that GetProfileID does not resolve, is ignored.
			if ( s_chosenProfile != null && s_chosenProfile.Trim() != string.Empty )
			{
				string s_currentDBID = cCommonSQL.GetProfileID( this.activeconn, s_chosenProfile);
				if ( s_currentDBID != null && s_currentDBID.Trim() != string.Empty )
				{
					((cUser) this.dbval_object).AssUserWithProfile( s_chosenProfile, true);
					// The profile's privileges are copied into the data object first, then saved.
					// Only on success are the editors locked and "Bind" raised with the profile id
					// and the user object id.
					if ( this.Save() )
					{
						this.SetProfileUser();
						if ( this.jtuserprofilechanged != null ) { this.jtuserprofilechanged( this, new cJTEventArgs( "Bind", s_currentDBID, this.s_objectid) ); }
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose( disposing);
		}


		/// <summary>
		/// Refreshes each detail grid's view from its current data.
		/// </summary>
		internal void UpdateData()
		{
			for ( int i_ctr = 0 ; i_ctr < this.a_detgrids.Count ; i_ctr++ ) { ((cJTDetailGridControl)a_detgrids[i_ctr]).MainView.RefreshData(); }
		}

		/// <summary>
		/// CheckEdit that binds to a "J"/"" character column. The value "J" shows as checked, and
		/// every other value, including DBNull, shows as unchecked. Checked writes "J" and cleared
		/// writes an empty string. Example: a stored "N" shows unchecked and is written back as ""
		/// once the box is changed.
		/// </summary>
		private class BoolCharCheckEdit : CheckEdit
		{
			public virtual void BindData( string propertyName, object dataSource, string dataMember)
			{
				Binding db = new Binding( propertyName, dataSource, dataMember);
				db.Format += new ConvertEventHandler(db_Format);
				db.Parse += new ConvertEventHandler(db_Parse);
				this.DataBindings.Add(db);
			}
			private void db_Format(object sender, ConvertEventArgs e)
			{
				if (e.Value != System.DBNull.Value && (string) e.Value == "J") { e.Value = true; } else { e.Value = false; }
			}
			private void db_Parse(object sender, ConvertEventArgs e)
			{
				if ((bool) e.Value) { e.Value = "J"; } else { e.Value = ""; }
			}
		}

		/// <summary>
		/// Endrer et brukerpassord i databasen.
		/// </summary>
		/// <example>
		/// <code>
		/// cUserForm.ChangeUserPassword( s_newpsw, s_oldpsw);
		/// </code>
		/// </example>
		/// <param name="s_newpsw">Det nye passordet</param>
		/// <param name="soldpsw">Det gamle passordet som skal erstattes</param>
		/// <returns>bool true hvis passordet ble endret, false hvis ikke</returns>
		public static bool ChangeUserPassword( string s_newpsw, string soldpsw)
		{
			// Changes the logged-in user's own password through the shared connection, checking
			// the old password. It returns true only when ValidatePassword accepts the new
			// password and ChangePassword returns "OK"; every other case shows a message and
			// returns false.
			bool b_response = false;
			if ( cUser.ValidatePassword( s_newpsw ) )
			{
				string s_resp = cUser.ChangePassword( cActiveConn.ActiveConn, s_newpsw, soldpsw, cStartData.JTUser);
				if ( s_resp != "OK" ) { cUserMessage.ShowMessage( s_resp); }
				else 
				{ 
					cUserMessage.ShowMessage( cJTApplicationText.GetUserMessage( "PWDCHG")); 
					b_response = true;
				}
			}
			else { cUserMessage.ShowMessage( cJTApplicationText.GetUserMessage( "PWDINVALID")); }
			return b_response;
		}
	}
}
