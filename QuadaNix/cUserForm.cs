/*
 * Edits a single user or profile record, held as row 0 of the t11bruker table in the form's data
 * set. The constructor either creates a new object through NewData or loads an existing one. It
 * then builds a vertical grid and several privilege detail grids inside nested split containers,
 * and makes the privilege parts read-only or editable depending on whether a profile is set. Save
 * pushes pending edits out of every grid, validates the ID and name, and writes the object inside
 * a transaction. For category B it also creates or repairs the database login and user; for
 * category P it re-binds every associated user. Listeners learn of changes through
 * jtuserprofilechanged, which carries "New", "Delete", "Bind" or "Free" event types.
 */
#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using SeldaNex;

#endregion

namespace QuadaNix
{
    /// <summary>
    /// Relies on members of cForm: FormDataSet, dbval_object, FormCategory, FormObjectID and the
    /// base NewData, GetData and Save. Both construction and saving go through these members.
    /// </summary>
    public class cUserForm : cForm
    {
        /// <summary>
        /// Connection passed to the constructor. The SQL helper calls, the Save transaction and the
        /// associated-user updates use it; the role listing and the static password change use
        /// ActiveDatabase.DatabaseHandler instead.
        /// </summary>
        private DatabaseHandler activeconn;
        /// <summary>
        /// Set when a detail row is deleted and cleared in AskSaveChanges, so that a deletion
        /// counts as a change even if the data set reports none.
        /// </summary>
        private bool b_gridviewisdirty;
        /// <summary>
        /// True from construction for any event starting with "New" until the first successful
        /// Save. It selects the create path in Save instead of the update path.
        /// </summary>
        private bool b_newuser;
        /// <summary>
        /// Refers to FormDataSet. It is reassigned in the constructor and in GetData, and is passed
        /// by ref to the detail grids and to InsertPassword.
        /// </summary>
        private DataSet ds_object;
        /// <summary>
        /// Lookups that SetReadOnly disables and SetReadWrite enables again.
        /// </summary>
        private ArrayList a_ROlookUp;
        /// <summary>
        /// Check boxes toggled by SetReadOnly and SetReadWrite in the same way as the lookups.
        /// </summary>
        private ArrayList a_ROchbox;
        /// <summary>
        /// Every detail grid built in GenerateFormISY, in build order. PostData, SetReadOnly,
        /// SetReadWrite and UpdateData walk this list, so a grid missing from it is neither flushed
        /// nor locked.
        /// </summary>
        private ArrayList a_detgrids;
        /// <summary>
        /// Controls that MakeWritable unlocks after a new user has been saved, matched by their
        /// exact runtime type.
        /// </summary>
        private ArrayList a_newuserctr;
        private cJTLabel lbl;
        private cJTTextEdit txt;
        private GroupControl grp;
        private BoolCharCheckEdit chBox;
        private cJTLookUpEdit lookUp;
        private cJTLookUpEdit lookUp_status;
        private cJTButton button;
        private cJTXtraTabControl formtabcontrol;
        /// <summary>
        /// Container searched for the "grp_profil" group when there is no vertical grid, by
        /// SetProfileUser, SetSingleUser and button_Click.
        /// </summary>
        private Control maincontrol;
        private cJTXtraTabPage maintabpage;
        private cJTXtraTabPage jobtabpage;
        private cJTDevExToolStrip det_tstr;
        private cJTPanelControl pan_main;
        /// <summary>
        /// Vertical grid bound to t11bruker. When it is set, the profile button and combo handling
        /// in SetProfileUser and SetSingleUser is skipped and row read-only flags are used instead.
        /// </summary>
        private QuadaNix.ISYControls.ISYVerticalGrid vgrid;
        private DevExpress.XtraLayout.LayoutControl lc;
        private cJTDetailGridControl gridpriv;
        private cJTDetailGridControl gridomr;
        private cJTDetailGridControl gridadmomr;
        private cJTDetailGridControl gridbok;
        private cJTDetailGridControl gridavd;
        private cJTDetailGridControl gridobj;
        /// <summary>
        /// Set to the same DataSet as ds_object in the constructor, and passed by ref to the
        /// privilege and other-object grids.
        /// </summary>
        private DataSet _DataModel;
        private int iTop;
        private int iLeft;
        /// <summary>
        /// Object ID given to the detail grids and to the event arguments. It changes only through
        /// Objectid, so the grids built in the constructor receive whatever value the field holds
        /// at that time.
        /// </summary>
        private string s_objectid;

        /// <summary>
        /// Exposes the object ID that the event arguments raised by this form carry.
        /// </summary>
        public string Objectid
        {
            get { return s_objectid; }
            set { s_objectid = value; }
        }

        /// <summary>
        /// Locks the user-ID and OS-authentication rows once the user exists. It is called from the
        /// constructor for events not starting with "New", and from Save after a successful create.
        /// The empty catch also absorbs the failure if either named category or row is absent from
        /// the grid layout, so the other lock may silently not apply.
        /// </summary>
        private void SetNotUpdateAbleFields()
        {
            if (vgrid != null)
            {
                try //To avaoid DevExpress.XtraVerticalGrid.Exceptions.InvalidValueException: Invalid row
                {
                    vgrid.VerticalGridControl.Rows["user_info"].ChildRows["r_brukerid"].Properties.RowEdit.ReadOnly = true;
                    vgrid.VerticalGridControl.Rows["logon"].ChildRows["r_osauthent"].Properties.RowEdit.ReadOnly = true;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// User ID (brukerid) of the loaded row. The constructor, GetData and Save refresh it. It
        /// feeds the delete prompts, ChangePassword and the profile-association helpers.
        /// </summary>
        private string s_currentDBID;

        /// <summary>
        /// s_event must have at least three characters, because Substring(0, 3) throws otherwise.
        /// Events starting with "New" create a record; any other event loads jtnode.NodeCode when a
        /// node is given. Once the data is in place, the controls are generated, key fields are
        /// locked for existing records, and the read-only mode is chosen from the profile column.
        /// </summary>
        public cUserForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_event) : base(conn, jtnode, s_category, s_event)
        {
            b_usedetpanel = false;
            a_detgrids = new ArrayList();
            a_ROlookUp = new ArrayList();
            a_ROchbox = new ArrayList();
            a_newuserctr = new ArrayList();

            iTop = 50;
            iLeft = 10;

            activeconn = conn;
            // "New_User" selects category B and "New_Profile" selects P. Any other "New" event
            // keeps the category already set by the base form.
            if (s_event.Substring(0, 3) == "New")
            {
                if (s_event == "New_User")
                {
                    FormCategory = "B";
                }
                else if (s_event == "New_Profile")
                {
                    FormCategory = "P";
                }
                b_newuser = true;
                // Without update rights on "brukere" a message is shown and an exception ends
                // construction, so no form is created.
                if (!FDVLib.cStartData.CheckUpdatePriv("brukere"))
                {
                    FDVUserMessage.cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
                    throw new Exception("NoPrivilegies");
                }

                // Calls the override below, which reports a failed insert to the user instead of
                // throwing.
                NewData(FormCategory, FormObjectID);

                //if user object and profile is selected in the tree-view, the profile will be inserted
                if (jtnode != null && jtnode.ObjectCategory == "P")
                {
                    ((FDVSQL.cUser)this.dbval_object).AssUserWithProfile(jtnode.ObjectCatType2, true);
                }
            }
            else
            {
                // With no node and no "New" event nothing is loaded. The brukerid read after this
                // block still needs t11bruker to hold a row by then.
                if (jtnode != null)
                {
                    dbval_object.GetData(jtnode.NodeCode);
                }
            }
            // ds_object and _DataModel refer to the same DataSet, so grids bound to either see the
            // same rows.
            ds_object = FormDataSet;
            _DataModel = ds_object;
            s_currentDBID = ds_object.Tables["t11bruker"].Rows[0]["brukerid"].ToString();

            //Generate controls for the form
            GenerateFormISY();

            //Lock fields
            if (s_event.Substring(0, 3) != "New")
            {
                // Only existing records get their ID and authentication rows locked here; a new
                // record keeps them editable until its first save.
                SetNotUpdateAbleFields();
            }

            //If a profile is set ,
            //this data will be found in the tables according to the profile,
            //not in a specific user in the DB
            if (this.dbval_object.ObjectFound)
            {
                // A DBNull profile turns into an empty string through ToString, so it counts as no
                // profile and the form stays editable.
                if (this.dbval_object.DSObject.Tables["t11bruker"].Rows[0]["profil"].ToString() != null &&
                    this.dbval_object.DSObject.Tables["t11bruker"].Rows[0]["profil"].ToString() != string.Empty)
                {
                    SetProfileUser();
                }
                else
                {
                    SetSingleUser();
                }
            }
        }

        /// <summary>
        /// Generate controls for the form using code generation
        /// </summary>
        private void GenerateFormISY()
        {
            // Only DatabaseException is caught here. Any other exception reaches the constructor
            // and ends construction.
            try
            {
                // These two module checks decide whether the admin-area and book grids exist at
                // all. They also drive the height and nesting calculations below.
                bool b_visEdomr = CheckVisible("ADMKODER");
                bool b_visBok = CheckVisible("BOKER");
                // Form size values. The group sizes and positions set below are replaced once each
                // group is docked Fill inside the split containers.
                iformwidth = 1350;
                iformheight = 925;
                this.Size = new System.Drawing.Size(1350, 1200);
                //Generate the form with element
                pan_main = new cJTPanelControl();
                pan_main.Name = "pan_main";
                pan_main.Dock = DockStyle.Fill;

                // The "BRUKERADMIN" key names the row layout. Rows are later addressed by category
                // and row names such as "roller" and "r_profil", so those names must exist in that
                // layout.
                vgrid = new QuadaNix.ISYControls.ISYVerticalGrid("BRUKERADMIN");
                vgrid.Name = "vgrid";
                vgrid.SetDataSource(_DataModel, "t11bruker");
                vgrid.Location = new System.Drawing.Point(10, 10);
                vgrid.Size = new System.Drawing.Size(450, 1050);
                (vgrid.VerticalGridControl.Rows["roller"].ChildRows["r_profil"].Properties.RowEdit as cJTRepositoryItemLookUpEditor).EditValueChanged += new EventHandler(cUserForm_EditValueChanged);

                // Marks the first paint, after which cUserForm_EditValueChanged starts reacting to
                // profile changes. Changes raised earlier, such as during data binding, are
                // ignored.
                vgrid.Paint += new PaintEventHandler(vgrid_Paint);

                (vgrid.VerticalGridControl.Rows["user_info"].ChildRows["r_brukerid"].Properties.RowEdit as DevExpress.XtraEditors.Repository.RepositoryItemTextEdit).MaxLength = 10;

                // Role grid over the ISY_ROLLER table of _DataModel. Its toolbar is handled by
                // gridpriv_jttoolbarclicked, which serves the added ShowPriv item. NewRel and
                // Delete are hidden because roles are not edited here.
                XtraUserControl xtrapriv = new XtraUserControl();
                xtrapriv.Name = "gridctl";
                gridpriv = new cJTDetailGridControl(ref _DataModel, "ISY_ROLLER", ref xtrapriv, "TABELLERFORROLLER", false, true);
                gridpriv.HandleToolbarEvent = false; //Will be handled by the user form
                gridpriv.AddToolbarItem("ShowPriv", FDVLib.cJTApplicationText.GetUserMessage("MSearch_ShowDetails"), "ZoomIn");
                gridpriv.HideToolbarItem("NewRel");
                gridpriv.HideToolbarItem("Delete");
                gridpriv.jttoolbarclicked += new EventHandler(gridpriv_jttoolbarclicked);
                gridpriv.Name = "gridpriv";
                gridpriv.ShowGridGroupPanel = false;
                gridpriv.HandleToolbarEvent = false;

                xtrapriv.Dock = DockStyle.Fill;
                GroupControl grp_priv = new GroupControl();
                grp_priv.Name = "grp_priv";
                grp_priv.Size = new System.Drawing.Size(450, 1050);
                grp_priv.Location = new System.Drawing.Point(940, 10);
                grp_priv.Text = FDVLib.cJTApplicationText.GetUserMessage("TAB_PRIVS_TEXT");
                grp_priv.Controls.Add(xtrapriv);
                a_detgrids.Add(gridpriv);

                // Height of each stacked privilege group. Both optional grids visible gives 210,
                // one gives 262 and none gives 350. Each group is ten pixels shorter than this
                // step, e.g. with both shown the groups start at y = 10, 220, 430, 640 and 850.
                int i_height = 70;

                if (b_visEdomr && b_visBok)
                {
                    i_height = 210;
                }
                else if (b_visBok || b_visEdomr)
                {
                    i_height = 262;
                }
                else i_height = 350;


                XtraUserControl xtraomr = new XtraUserControl();
                xtraomr.Name = "gridctl2";
                // Privilege grid for query "PRIV_O_U", built on the same connection and data set
                // as the form. Setting DBValObject gives it the form's business object.
                gridomr = new cJTDetailGridControl(activeconn, ref ds_object, this.s_objectid, "B", "", "PRIV_O_U", false, 815, false, ref xtraomr);
                gridomr.Name = "gridomr";
                gridomr.ShowGridGroupPanel = false;

                xtraomr.Dock = DockStyle.Fill;
                gridomr.DBValObject = this.dbval_object;

                GroupControl grp_omr = new GroupControl();
                grp_omr.Name = "grp_omr";
                grp_omr.Size = new System.Drawing.Size(450, i_height - 10);
                grp_omr.Location = new System.Drawing.Point(470, 10);
                grp_omr.Text = "Rettigheter til drift og vedlikehold";
                grp_omr.Controls.Add(xtraomr);
                a_detgrids.Add(gridomr);

                // Running y position for the next stacked group. Each optional group that is added
                // moves it down by one i_height.
                int i = i_height + 10;

                // Stays null when the admin-area module is hidden. The split layout below only
                // uses it under the same b_visEdomr check.
                GroupControl grp_admomr = null;
                if (b_visEdomr) //EDOMR
                {
                    XtraUserControl xtraadmomr = new XtraUserControl();
                    xtraadmomr.Name = "gridctl3";
                    gridadmomr = new cJTDetailGridControl(activeconn, ref ds_object, this.s_objectid, "B", "", "PRIV_O_ADM", false, 815, false, ref xtraadmomr);
                    gridadmomr.Name = "gridadmomr";
                    gridadmomr.ShowGridGroupPanel = false;

                    xtraadmomr.Dock = DockStyle.Fill;
                    gridadmomr.DBValObject = this.dbval_object;

                    grp_admomr = new GroupControl();
                    grp_admomr.Name = "grp_admomr";
                    grp_admomr.Size = new System.Drawing.Size(450, i_height - 10);
                    grp_admomr.Location = new System.Drawing.Point(470, i);
                    i = i + i_height;
                    grp_admomr.Text = cJTApplicationText.GetMenuText("MAdmAreaPriv");
                    grp_admomr.Controls.Add(xtraadmomr);
                    a_detgrids.Add(gridadmomr);
                }

                // Stays null when the book module is hidden. It is only used later under b_visBok.
                GroupControl grp_bok = null;
                if (b_visBok) //BOOK
                {
                    XtraUserControl xtrabok = new XtraUserControl();
                    xtrabok.Name = "gridctl4";
                    gridbok = new cJTDetailGridControl(activeconn, ref ds_object, this.s_objectid, "B", "", "PRIV_O_BOK", false, 815, false, ref xtrabok);
                    gridbok.Name = "gridbok";
                    gridbok.ShowGridGroupPanel = false;

                    xtrabok.Dock = DockStyle.Fill;
                    gridbok.DBValObject = this.dbval_object;

                    grp_bok = new GroupControl();
                    grp_bok.Name = "grp_bok";
                    grp_bok.Size = new System.Drawing.Size(450, i_height - 10);
                    grp_bok.Location = new System.Drawing.Point(470, i);
                    i = i + i_height;
                    grp_bok.Text = cJTApplicationText.GetMenuText("MBookPriv");
                    grp_bok.Controls.Add(xtrabok);
                    a_detgrids.Add(gridbok);
                }


                // Department privilege grid. It is always built and always stacked after the
                // optional groups.
                XtraUserControl xtraavd = new XtraUserControl();
                xtraavd.Name = "gridctl5";
                gridavd = new cJTDetailGridControl(activeconn, ref ds_object, this.s_objectid, "B", "", "PRIV_A", false, 815, false, ref xtraavd);
                // Needs at least one column in the grid's main view.
                gridavd.MainView.Columns[0].Width = 100; //To see om_avd
                gridavd.Name = "gridavd";
                gridavd.ShowGridGroupPanel = false;

                xtraavd.Dock = DockStyle.Fill;

                GroupControl grp_avd = new GroupControl();
                grp_avd.Name = "grp_avd";
                grp_avd.Size = new System.Drawing.Size(450, i_height - 10);
                grp_avd.Location = new System.Drawing.Point(470, i);
                i = i + i_height;
                grp_avd.Text = cJTApplicationText.GetMenuText("MDepPriv");
                grp_avd.Controls.Add(xtraavd);
                a_detgrids.Add(gridavd);

                // Grid for other object privileges, bound to _DataModel. Its NewRel and Delete
                // toolbar items are handled by gridobj_jttoolbarclicked.
                XtraUserControl xtraobj = new XtraUserControl();
                xtraobj.Name = "gridctl6";
                gridobj = new cJTDetailGridControl(ref _DataModel, "PRIV_OBJ", ref xtraobj, null, false, true);
                gridobj.Name = "gridobj";
                gridobj.ShowGridGroupPanel = false;
                gridobj.HandleToolbarEvent = false;
                gridobj.jttoolbarclicked += new EventHandler(gridobj_jttoolbarclicked);

                xtraobj.Dock = DockStyle.Fill;

                GroupControl grp_obj = new GroupControl();
                grp_obj.Name = "grp_obj";
                grp_obj.Size = new System.Drawing.Size(450, i_height - 10);
                grp_obj.Location = new System.Drawing.Point(470, i);
                grp_obj.Text = cJTApplicationText.GetMenuText("PRIVS_OTHER_OBJ");
                grp_obj.Controls.Add(xtraobj);
                a_detgrids.Add(gridobj);

                // pan_main fills the form and receives the split layout at the end of this method.
                this.Controls.Add(pan_main);
                this.Controls.Add(det_tstr);


                // The outer splitter holds the vertical grid on the left and splitContainerMAIN1
                // on the right. MAIN1 holds the privilege stack on its left and the role grid on
                // its right.
                cJTSplitContainerControl splitContainerMAIN = new cJTSplitContainerControl();
                splitContainerMAIN.Name = "Main splitcontainer";
                // Each BeginInit is matched by an EndInit further down, so the splitter settings
                // are applied together once the tree is built.
                splitContainerMAIN.BeginInit();

                splitContainerMAIN.Horizontal = true;
                splitContainerMAIN.Dock = DockStyle.Fill;
                splitContainerMAIN.SplitterPosition = 450;
                splitContainerMAIN.Margin = new Padding(3, 3, 0, 3);
                vgrid.Dock = DockStyle.Fill;
                splitContainerMAIN.Panel1.Controls.Add(vgrid);



                cJTSplitContainerControl splitContainerMAIN1 = new cJTSplitContainerControl();
                splitContainerMAIN1.Name = "Right side main splitcontainer";
                splitContainerMAIN1.BeginInit();

                splitContainerMAIN1.Horizontal = true;
                splitContainerMAIN1.Dock = DockStyle.Fill;
                splitContainerMAIN1.SplitterPosition = 450;

                // Vertical stack: the department area group goes on top, and the optional groups
                // and the bottom splitter chain down below it.
                cJTSplitContainerControl splitContainerMAIN2 = new cJTSplitContainerControl();
                splitContainerMAIN2.Name = "Main horizontal splitcontainer";
                splitContainerMAIN2.BeginInit();
                splitContainerMAIN2.Horizontal = false;
                splitContainerMAIN2.Dock = DockStyle.Fill;
                splitContainerMAIN2.SplitterPosition = 210;

                grp_omr.Dock = DockStyle.Fill;
                splitContainerMAIN2.Panel1.Controls.Add(grp_omr);
                // sgPanel always points at the deepest free lower panel. Each optional group gets
                // its own splitter and moves sgPanel to that splitter's Panel2. With both modules
                // visible the stack reads: area, admin area, book, then department over other
                // objects.
                SplitGroupPanel sgPanel = splitContainerMAIN2.Panel2;
                if (b_visEdomr)
                {
                    cJTSplitContainerControl splitContainerChild = new cJTSplitContainerControl();
                    splitContainerChild.Name = "Horizontal second level split container";
                    splitContainerChild.BeginInit();
                    splitContainerChild.Horizontal = false;
                    splitContainerChild.Dock = DockStyle.Fill;
                    splitContainerChild.SplitterPosition = 210;

                    grp_admomr.Dock = DockStyle.Fill;
                    splitContainerChild.Panel1.Controls.Add(grp_admomr);
                    sgPanel.Controls.Add(splitContainerChild);
                    splitContainerChild.EndInit();
                    sgPanel = splitContainerChild.Panel2;
                }
                if (b_visBok)
                {
                    cJTSplitContainerControl secondSplitContainerControl = new cJTSplitContainerControl();
                    secondSplitContainerControl.Name = "Horizontal second level split container";
                    secondSplitContainerControl.BeginInit();
                    secondSplitContainerControl.Horizontal = false;
                    secondSplitContainerControl.Dock = DockStyle.Fill;
                    secondSplitContainerControl.SplitterPosition = 210;
                    grp_bok.Dock = DockStyle.Fill;
                    secondSplitContainerControl.Panel1.Controls.Add(grp_bok);
                    sgPanel.Controls.Add(secondSplitContainerControl);
                    secondSplitContainerControl.EndInit();
                    sgPanel = secondSplitContainerControl.Panel2;
                }
                cJTSplitContainerControl splitContainerMAIN3 = new cJTSplitContainerControl();
                splitContainerMAIN3.Name = "Bottom horizontal splitcontainer";
                splitContainerMAIN3.BeginInit();

                splitContainerMAIN3.Horizontal = false;
                splitContainerMAIN3.Dock = DockStyle.Fill;
                splitContainerMAIN3.SplitterPosition = 210;
                grp_avd.Dock = DockStyle.Fill;
                splitContainerMAIN3.Panel1.Controls.Add(grp_avd);
                grp_obj.Dock = DockStyle.Fill;
                // The other-objects group is only shown when the ShowOtherPrivilegies parameter is
                // true. Its grid still stays in a_detgrids, so PostData and Save still flush it.
                if (cStartData.GetJTParameterBool("ShowOtherPrivilegies"))
                {
                    splitContainerMAIN3.Panel2.Controls.Add(grp_obj);
                }
                sgPanel.Controls.Add(splitContainerMAIN3);

                splitContainerMAIN1.Panel1.Controls.Add(splitContainerMAIN2);

                grp_priv.Dock = DockStyle.Fill;
                splitContainerMAIN1.Panel2.Controls.Add(grp_priv);

                splitContainerMAIN.Panel2.Controls.Add(splitContainerMAIN1);

                // The splitters are ended from the innermost outward, after every panel holds its
                // content.
                splitContainerMAIN3.EndInit();
                splitContainerMAIN2.EndInit();
                splitContainerMAIN1.EndInit();
                splitContainerMAIN.EndInit();

                pan_main.Controls.Add(splitContainerMAIN);
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
        }

        /// <summary>
        /// Only a sender whose exact type is LookUpEdit is handled, because GetType equality does
        /// not match subclasses. The value "LEALEASE" empties the data source of the felt_navn
        /// column lookup when that column and its editor exist.
        /// </summary>
        private void gridobj_jteditvaluechangedcolumn(object sender, EventArgs e)
        {
            if (sender.GetType() == typeof(LookUpEdit))
            {
                LookUpEdit luled = (LookUpEdit)sender;
                if (luled.EditValue.ToString() == "LEALEASE")
                {
                    if (gridobj.MainView.Columns["felt_navn"] != null && gridobj.MainView.Columns["felt_navn"].ColumnEdit != null)
                    {
                        (gridobj.MainView.Columns["felt_navn"].ColumnEdit as cJTRepositoryItemLookUpEditor).DataSource = null;
                    }
                }
            }
        }

        /// <summary>
        /// Stays false until the vertical grid has painted once.
        /// </summary>
        private bool b_profilepainted = false;

        private void vgrid_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            b_profilepainted = true;
        }

        /// <summary>
        /// The editor is closed and the focused record updated first, so the profil column holds
        /// the value just chosen. An empty profile makes the form editable again. A profile that
        /// resolves to an ID is bound to the business object and the form is made read-only. Unlike
        /// the button path, nothing is saved here.
        /// </summary>
        private void cUserForm_EditValueChanged(object sender, EventArgs e)
        {
            if (b_profilepainted)
            {
                vgrid.VerticalGridControl.CloseEditor();
                vgrid.VerticalGridControl.UpdateFocusedRecord();
                string s_chosenProfile = FormDataSet.Tables["t11bruker"].Rows[0]["profil"].ToString();
                if (s_chosenProfile.Length == 0)
                {
                    SetSingleUser();
                    return;
                }

                // This local s_objectid only holds the profile lookup result and hides the field
                // of the same name. If the lookup returns nothing, the change has no effect.
                string s_objectid = FDVSQL.cCommonSQL.GetProfileID(activeconn, FormDataSet.Tables["t11bruker"].Rows[0]["profil"].ToString());
                if (!string.IsNullOrEmpty(s_objectid))
                {
                    ((FDVSQL.cUser)this.dbval_object).AssUserWithProfile(s_chosenProfile, true);
                    SetProfileUser();
                }
            }
        }

        /// <summary>
        /// Runs only for ShowPriv with exactly one user row, and only when the logged-in user
        /// matches the database owner, ignoring case. It lists the roles granted to the user and
        /// loads each role's privileges through GetRolePrivs.
        /// </summary>
        private void gridpriv_jttoolbarclicked(object sender, EventArgs e)
        {
            if (((cJTEventArgs)e).EventType == "ShowPriv" && this._DataModel.Tables["t11bruker"].Rows.Count == 1)
            {
                if (cStartData.JTUser.ToUpper() == cStartData.DBOwner.ToUpper())
                {
                    String username = this._DataModel.Tables["t11bruker"].Rows[0]["brukerid"].ToString();
                    // For an OS-authenticated user (osauthent "J") the configured
                    // OS_AUTHENT_PREFIX is put in front of the ID, because the roles are looked up
                    // under that prefixed account name.
                    if (this._DataModel.Tables["t11bruker"].Rows[0]["osauthent"].ToString() == "J")
                    {
                        username = cStartData.GetJTParameter("OS_AUTHENT_PREFIX") + username;
                    }
                    DataTable rolleTable = new DataTable();
                    // Single quotes in the name are doubled before it is placed in the literal.
                    // The left join keeps granted roles that have no row in isy_roller, leaving
                    // their description empty.
                    String returnstatus = ActiveDatabase.DatabaseHandler.GetDataTable(rolleTable, "select d.granted_role as rolle_navn, r.beskrivelse from dba_role_privs d left outer join isy_roller r on d.granted_role = r.rolle_navn where d.grantee = '" + username.Replace("'", "''") + "'");
                    if (returnstatus != "OK")
                    {
                        // Not caught in this method, so it reaches whatever raised the toolbar
                        // event.
                        throw new DatabaseException(returnstatus);
                    }
                    foreach (DataRow rolleRow in rolleTable.Rows)
                    {
                        ((cUser)this.dbval_object).GetRolePrivs(rolleRow, "");
                    }
                    // Accepting the loaded rows means they do not show up as pending changes in
                    // AskSaveChanges or Save.
                    _DataModel.Tables["isy_roller"].AcceptChanges();
                    _DataModel.Tables["isy_roller_tabeller"].AcceptChanges();
                }
            }
        }

        /// <summary>
        /// NewRel adds a row to isy_bruker_rettigheter that carries the current brukerid. Delete
        /// removes the rows selected in the grid view. Both changes are only written when the form
        /// is saved.
        /// </summary>
        private void gridobj_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs args = (cJTEventArgs)e;
            if (args.EventType == "NewRel")
            {
                DataRow newrow = this._DataModel.Tables["isy_bruker_rettigheter"].NewRow();
                newrow["brukerid"] = _DataModel.Tables["t11bruker"].Rows[0]["brukerid"];
                _DataModel.Tables["isy_bruker_rettigheter"].Rows.Add(newrow);
            }
            else if (args.EventType == "Delete")
            {
                gridobj.MainView.DeleteSelectedRows();
            }
        }

        /// <summary>
        /// Check if the current module has the privilage to show the current user edit
        /// </summary>
        /// <param name="s_module"></param>
        /// <returns></returns>
        private bool CheckVisible(string s_module)
        {
            // Under the ISYPark application type only UTEANLEGG, JOBBORDRE, DOKUMENT and MEDIA can
            // be visible. The ADMKODER and BOKER checks from GenerateFormISY therefore always
            // return false there, and those two grids are never built.
            if (FDVLib.cStartData.JTAppType == "ISYPark")
            {
                return (s_module == "UTEANLEGG" || s_module == "JOBBORDRE" || s_module == "DOKUMENT" || s_module == "MEDIA") ? FDVLib.cStartData.CheckModule(s_module) : false;
            }
            else
            {
                return FDVLib.cStartData.CheckModule(s_module);
            }
        }

        /// <summary>
        /// Create a new profile or user object
        /// </summary>
        /// <param name="scat"></param>
        /// <param name="scode"></param>
        public override void NewData(string scat, string scode)
        {
            // Compares the t11bruker row count before and after the base insert. If no row was
            // added, DBE_NEWOBJECTFAILED is shown. The message is not rethrown, so the caller
            // carries on.
            try
            {
                int i_before = FormDataSet.Tables["t11bruker"].Rows.Count;
                base.NewData(scat, scode);
                int i_after = FormDataSet.Tables["t11bruker"].Rows.Count;

                if (i_before == i_after)
                {
                    throw new DatabaseException("DBE_NEWOBJECTFAILED");
                }
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
        }

        /// <summary>
        /// Set fields and visibility on the form for a user with a selected profile/template
        /// </summary>
        internal void SetProfileUser()
        {
            // With no vertical grid, the profile group hides the associate button, shows the
            // remove button, and fills and disables the profile combo. In both cases SetReadOnly
            // then locks the privilege parts, which then come from the profile.
            if (vgrid == null)
            {
                Control ctrl = (GroupControl)maincontrol.Controls["grp_profil"];
                ctrl.Controls["btnAssUserWithProfile"].Visible = false;
                ctrl.Controls["btnRemoveUserFromProfile"].Visible = true;
                (ctrl.Controls["combo_profil"] as cJTLookUpEdit).EditValue = ds_object.Tables["t11bruker"].Rows[0]["profil"].ToString();
                (ctrl.Controls["combo_profil"] as cJTLookUpEdit).Enabled = false;
            }
            SetReadOnly();
        }
        /// <summary>
        /// Set fields and visibility on the form for a user without a selected profile/template
        /// </summary>
        internal void SetSingleUser()
        {
            // Profiles (category P) skip the button and combo changes. Every case then ends in
            // SetReadWrite.
            if (vgrid == null && FormCategory != "P")
            {
                Control ctrl = (GroupControl)maincontrol.Controls["grp_profil"];
                (ctrl.Controls["btnAssUserWithProfile"] as cJTButton).Visible = true;
                (ctrl.Controls["btnRemoveUserFromProfile"] as cJTButton).Visible = false;
                (ctrl.Controls["combo_profil"] as cJTLookUpEdit).Enabled = true;
            }
            SetReadWrite();
        }

        /// <summary>
        /// Change the fields on the form which should be writable
        /// </summary>
        private void MakeWritable()
        {
            // Although the other controls are opened below, the user-ID text box in grp_bruker is
            // locked here, because an ID cannot change once saved.
            if (base.Controls["grp_bruker"] != null)
            {
                (((cJTTextEdit)base.Controls["grp_bruker"].Controls["txt_brukerid"]).Properties as DevExpress.XtraEditors.Repository.RepositoryItemTextEdit).ReadOnly = true;
            }

            for (int i = 0; i < a_newuserctr.Count; i++)
            {
                // Matching is done on the full type name, so only those three exact types are
                // unlocked. Any other control in the list is left as it was.
                string s_unit = a_newuserctr[i].GetType().ToString();
                if (s_unit == "SeldaNex.cJTTextEdit")
                {
                    (((cJTTextEdit)a_newuserctr[i]).Properties as DevExpress.XtraEditors.Repository.RepositoryItemTextEdit).ReadOnly = false;
                }
                else if (s_unit == "SeldaNex.cJTLookUpEdit")
                {
                    ((cJTLookUpEdit)a_newuserctr[i]).Enabled = true;
                }
                else if (s_unit == "SeldaNex.cJTButton")
                {
                    ((cJTButton)a_newuserctr[i]).Enabled = true;
                }
            }
        }

        /// <summary>
        /// Set the fields on the form read only
        /// </summary>
        private void SetReadOnly()
        {
            // Locks every row under the "priv", "isye" and "isywo" grid categories, then each
            // detail grid through its own SetReadOnly, then the collected lookups and check boxes.
            if (vgrid != null)
            {
                foreach (BaseRow row in vgrid.VerticalGridControl.Rows["priv"].ChildRows)
                {
                    row.Properties.RowEdit.ReadOnly = true;
                }
                foreach (BaseRow row in vgrid.VerticalGridControl.Rows["isye"].ChildRows)
                {
                    row.Properties.RowEdit.ReadOnly = true;
                }
                foreach (BaseRow row in vgrid.VerticalGridControl.Rows["isywo"].ChildRows)
                {
                    row.Properties.RowEdit.ReadOnly = true;
                }
            }
            for (int i = 0; i < a_detgrids.Count; i++)
            {
                ((cJTDetailGridControl)a_detgrids[i]).SetReadOnly();
            }
            for (int i = 0; i < a_ROlookUp.Count; i++)
            {
                ((cJTLookUpEdit)a_ROlookUp[i]).Enabled = false;
            }
            for (int i = 0; i < a_ROchbox.Count; i++)
            {
                ((BoolCharCheckEdit)a_ROchbox[i]).Enabled = false;
            }
        }

        /// <summary>
        /// Set the fields on the form editable for the user
        /// </summary>
        private void SetReadWrite()
        {
            // Undoes SetReadOnly step by step over the same categories, grids and control lists.
            if (vgrid != null)
            {
                foreach (BaseRow row in vgrid.VerticalGridControl.Rows["priv"].ChildRows)
                {
                    row.Properties.RowEdit.ReadOnly = false;
                }
                foreach (BaseRow row in vgrid.VerticalGridControl.Rows["isye"].ChildRows)
                {
                    row.Properties.RowEdit.ReadOnly = false;
                }
                foreach (BaseRow row in vgrid.VerticalGridControl.Rows["isywo"].ChildRows)
                {
                    row.Properties.RowEdit.ReadOnly = false;
                }
            }
            for (int i = 0; i < a_detgrids.Count; i++)
            {
                ((cJTDetailGridControl)a_detgrids[i]).SetReadWrite();
            }
            for (int i = 0; i < a_ROlookUp.Count; i++)
            {
                ((cJTLookUpEdit)a_ROlookUp[i]).Enabled = true;
            }
            for (int i = 0; i < a_ROchbox.Count; i++)
            {
                ((BoolCharCheckEdit)a_ROchbox[i]).Enabled = true;
            }
        }

        /// <summary>
        /// Raised with cJTEventArgs. "New" carries the new object ID after a create, "Delete"
        /// follows a delete, "Bind" carries the profile ID and this object ID, and "Free" reports a
        /// user released from a profile.
        /// </summary>
        public event EventHandler jtuserprofilechanged;

        /// <summary>
        /// Delete current user/profile
        /// </summary>
        internal void Delete()
        {
            // The confirmation text depends on the category. For any other category the answer
            // stays empty and nothing is deleted.
            string question = "";
            if (FormCategory == "B")
            {
                question = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("DELUSER", s_currentDBID), "Advarsel");
            }
            else if (FormCategory == "P")
            {
                question = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("DELPROF", s_currentDBID), "Advarsel");
            }
            if (question == "Yes")
            {
                // Marks the rows of every table for deletion, so that Save("Delete") writes the
                // removals through dbval_object.
                for (int i = 0; i < ds_object.Tables.Count; i++)
                {
                    for (int j = 0; j < ds_object.Tables[i].Rows.Count; j++)
                    {
                        ds_object.Tables[i].Rows[j].Delete();
                    }
                }
                // After a successful delete, RemoveAssociatedUsers runs for users as well as
                // profiles. It clears every profile reference that names this ID.
                if (Save("Delete"))
                {
                    RemoveAssociatedUsers(s_currentDBID);
                    if (jtuserprofilechanged != null) jtuserprofilechanged(this, new cJTEventArgs("Delete", "", this.s_objectid));
                }
            }
        }

        /// <summary>
        /// Ask if changes should be saved, when current tab is changed or form is closed
        /// </summary>
        /// <returns></returns>
        internal string AskSaveChanges(bool b_ask)
        {
            // Returns "Save", "Cancel", "Reset", "NotChanged", "Null" (no data set) or the message
            // of an exception. PostData runs first so unfinished edits count as changes. With
            // b_ask false, changes give "Save" without a prompt. Any answer other than Yes or
            // Cancel gives "Reset". The dirty flag is cleared whenever changes are found, whatever
            // the answer.
            string s_retmsg;
            try
            {
                if (FormDataSet != null)
                {
                    this.PostData();
                    if (FormDataSet.HasChanges() || b_gridviewisdirty)
                    {
                        b_gridviewisdirty = false;
                        string s_resp = "Yes";
                        if (b_ask)
                        {
                            s_resp = cUserMessage.AskMessageYesNo(FDVLib.cJTApplicationText.GetUserMessage("ASKSAVE"), cStartData.JTFormTitle);
                        }
                        if (s_resp == "Yes")
                        {
                            s_retmsg = "Save";
                        }
                        else if (s_resp == "Cancel")
                        {
                            s_retmsg = "Cancel";
                        }
                        else
                        {
                            s_retmsg = "Reset";
                        }
                    }
                    else
                    {
                        s_retmsg = "NotChanged";
                    }
                }
                else
                {
                    s_retmsg = "Null";
                }
            }
            catch (Exception ex)
            {
                s_retmsg = ex.Message;
            }
            return s_retmsg;
        }

        /// <summary>
        /// Prompt user to input password
        /// </summary>
        /// <returns></returns>
        private string GetPassword()
        {
            // Returns an empty string unless the dialog ends with OK. Callers treat an empty
            // string as a cancelled save.
            string s_password = "";
            using (EnterPassWord txt = new EnterPassWord(cJTApplicationText.GetUserMessage("INPPWD")))
            {
                txt.ShowDialog();
                if (txt.DialogResult == DialogResult.OK)
                {
                    s_password = txt.PassWord;
                }
            }
            return s_password;
        }

        /// <summary>
        /// Save this user object excluded associated user objects
        /// </summary>
        /// <returns></returns>
        public override bool Save()
        {
            // A null event makes the private overload choose the create or update path, never the
            // delete path.
            return Save(null);
        }

        /// <summary>
        /// Save current change for this user/profile and profile is event is called from delete method
        /// </summary>
        /// <param name="s_event">string that is send in when event is call from the delete function</param>
        /// <returns></returns>
        private bool Save(string s_event)
        {
            // Returns true only if every step succeeds. Failures return false after a message, and
            // database failures also roll back the connection.
            bool b_OK = true;

            string returnstatus = "OK";
            try
            {
                // Only the database owner, compared without case, may save user or profile
                // changes.
                if (cStartData.JTUser.ToUpper() != cStartData.DBOwner.ToUpper())
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("WARNINGUPDUSER", cStartData.DBOwner.ToUpper()));
                    return false;
                }

                if (vgrid != null)
                {
                    // Open editors are committed into their rows before PostData. gridomr, gridavd
                    // and gridobj are always present when the vertical grid is; the admin-area and
                    // book grids are checked for null.
                    vgrid.VerticalGridControl.CloseEditor();
                    vgrid.VerticalGridControl.UpdateFocusedRecord();

                    //datadetails/details perspective
                    gridomr.MainView.CloseEditor();
                    gridomr.MainView.UpdateCurrentRow();
                    if (gridadmomr != null)
                    {
                        gridadmomr.MainView.CloseEditor();
                        gridadmomr.MainView.UpdateCurrentRow();
                    }
                    if (gridbok != null)
                    {
                        gridbok.MainView.CloseEditor();
                        gridbok.MainView.UpdateCurrentRow();
                    }
                    gridavd.MainView.CloseEditor();
                    gridavd.MainView.UpdateCurrentRow();
                    gridobj.MainView.CloseEditor();
                    gridobj.MainView.UpdateCurrentRow();
                }
                this.PostData();

                // After Delete has marked the row Deleted, its current values can no longer be
                // read, so the original version is used. For any other state the default version
                // is used.
                DataRowVersion rowVersion = FormDataSet.Tables["t11bruker"].Rows[0].RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default;
                s_currentDBID = FormDataSet.Tables["t11bruker"].Rows[0]["brukerid", rowVersion].ToString();

                if (!FDVSQL.cUser.ValidateUsername(s_currentDBID))
                {
                    cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("UsernameNotValid"));
                    return false;
                }

                if (FormDataSet.Tables["t11bruker"].Rows[0]["navn", rowVersion].ToString().Length == 0)
                {
                    cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("MANGLERNAVN"));
                    return false;
                }


                // A first save of a new record takes the create path and Save("Delete") takes the
                // delete path. Any other save, e.g. Save() on a loaded user, takes the update
                // path.
                bool b_create = (this.b_newuser == true);
                bool b_delete = s_event == "Delete";
                bool b_update = !b_create & !b_delete;

                bool b_osauthent = FormDataSet.Tables["t11bruker"].Rows[0]["osauthent", rowVersion].ToString() == "J";

                if (FormCategory == "B")
                {
                    if (b_create)
                    {
                        // A clash with an existing application user or database user stops the
                        // create before anything is written.
                        if (FDVSQL.cUser.CheckIfAppUserExists(activeconn, s_currentDBID))
                        {
                            FDVUserMessage.cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("AppUserAlreadyExists"));
                            return false;
                        }
                        if (FDVSQL.cUser.CheckIfDbUserExists(activeconn, s_currentDBID, b_osauthent))
                        {
                            FDVUserMessage.cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("DbUserAlreadyExists"));
                            return false;
                        }

                        // OS-authenticated users get the placeholder "NOT_IN_USE" instead of a
                        // prompt. Everyone else must enter a password, and cancelling ends the
                        // save with false.
                        string s_password = "";
                        if (b_osauthent)
                        {
                            s_password = "NOT_IN_USE";
                        }
                        else
                        {
                            s_password = GetPassword();
                            if (s_password.Length == 0)
                            {
                                return false;
                            }
                        }
                        // Only the literal "notsaved" goes into the data set through
                        // InsertPassword. The entered password is passed only to CreateDbLogin and
                        // CreateDbUser.
                        FDVSQL.cUser.InsertPassword(activeconn, "notsaved", ref ds_object);

                        // A login is created only if none exists. After it, the database user and
                        // its privileges are created, and each failure ends in the
                        // DatabaseException handler.
                        if (!FDVSQL.cUser.CheckIfDbLoginExists(activeconn, s_currentDBID, b_osauthent))
                        {
                            returnstatus = FDVSQL.cUser.CreateDbLogin(activeconn, s_currentDBID, s_password, b_osauthent);
                            if (returnstatus != "OK")
                            {
                                throw new DatabaseException(returnstatus);
                            }
                        }

                        returnstatus = FDVSQL.cUser.CreateDbUser(activeconn, s_currentDBID, s_password, b_osauthent);
                        if (returnstatus != "OK")
                        {
                            throw new DatabaseException(returnstatus);
                        }
                        returnstatus = ((FDVSQL.cUser)this.dbval_object).UpdatePrivileges(true);
                        if (returnstatus != "OK")
                        {
                            throw new DatabaseException(returnstatus);
                        }
                    }
                    else if (b_update)
                    {
                        //If user lost login or has been created
                        if (!FDVSQL.cUser.CheckIfDbLoginExists(activeconn, s_currentDBID, b_osauthent))
                        {
                            string s_pwd = "";
                            returnstatus = FDVSQL.cUser.CreateDbLogin(activeconn, s_currentDBID, s_pwd, b_osauthent);
                            if (returnstatus != "OK")
                            {
                                throw new DatabaseException(returnstatus);
                            }
                        }
                        //If user lost login or has been created and status is active
                        if (!FDVSQL.cUser.CheckIfDbUserExists(activeconn, s_currentDBID, b_osauthent))
                        {
                            // A missing database user is only recreated while status is "A", which
                            // needs a new password from the prompt. For an existing database user
                            // only the privileges are updated, with false instead of true.
                            if (FormDataSet.Tables["t11bruker"].Rows[0]["status"].ToString() == "A")
                            {
                                string s_password = "";
                                s_password = GetPassword();
                                if (s_password.Length == 0)
                                {
                                    return false;
                                }

                                returnstatus = FDVSQL.cUser.CreateDbUser(activeconn, s_currentDBID, s_password, b_osauthent);

                                if (returnstatus != "OK")
                                {
                                    throw new DatabaseException(returnstatus);
                                }
                                returnstatus = ((FDVSQL.cUser)this.dbval_object).UpdatePrivileges(true);
                                if (returnstatus != "OK")
                                {
                                    throw new DatabaseException(returnstatus);
                                }
                            }
                        }
                        else
                        {
                            returnstatus = ((FDVSQL.cUser)this.dbval_object).UpdatePrivileges(false);
                            if (returnstatus != "OK")
                            {
                                throw new DatabaseException(returnstatus);
                            }
                        }
                    }

                    // An Added row has no original version, so its original status stays empty.
                    // The status is read before dbval_object.Save so that it can be compared with
                    // the new status after the commit.
                    string s_orgstatus = "";
                    if (dbval_object.DSObject.Tables["t11bruker"].Rows[0].RowState != DataRowState.Added)
                    {
                        s_orgstatus = dbval_object.DSObject.Tables["t11bruker"].Rows[0]["status", DataRowVersion.Original].ToString();
                    }
                    string s_newstatus = dbval_object.DSObject.Tables["t11bruker"].Rows[0]["status", rowVersion].ToString();

                    // The business object's save and the commit form one transaction. Either
                    // failure is rolled back in the DatabaseException handler.
                    activeconn.BeginTransaction();
                    returnstatus = dbval_object.Save();
                    if (returnstatus != "OK")
                    {
                        throw new DatabaseException(returnstatus);
                    }
                    returnstatus = activeconn.Commit();
                    if (returnstatus != "OK")
                    {
                        throw new DatabaseException(returnstatus);
                    }

                    // Example: a change from "A" to "I" calls ChangeUserStatus with true, and a
                    // change from "I" back to "A" calls it with false. Any other status change
                    // makes no call.
                    if (s_orgstatus != s_newstatus)
                    {
                        if (s_newstatus == "I") //Inactivate
                        {
                            ((FDVSQL.cUser)this.dbval_object).ChangeUserStatus(activeconn, dbval_object.DSObject.Tables["t11bruker"].Rows[0]["brukerid"].ToString(), true);
                        }
                        else if (s_orgstatus == "I" && s_newstatus == "A") //Activate
                        {
                            ((FDVSQL.cUser)this.dbval_object).ChangeUserStatus(activeconn, dbval_object.DSObject.Tables["t11bruker"].Rows[0]["brukerid"].ToString(), false);
                        }
                    }
                }
                else if (FormCategory == "P")
                {
                    //Profile object needs a empty password (because of objectrelation and the datatype)
                    if (!b_delete)
                        FDVSQL.cUser.InsertPassword(activeconn, "NOT_IN_USE", ref ds_object);
                    // The profile's own save and the re-binding of its users share one
                    // transaction, so a failure in either rolls back both.
                    activeconn.BeginTransaction();
                    returnstatus = dbval_object.Save();
                    if (returnstatus != "OK")
                    {
                        throw new DatabaseException(returnstatus);
                    }
                    if (!b_delete)
                    {
                        returnstatus = UpdateAssociatedUsers(s_currentDBID);
                        if (returnstatus != "OK")
                        {
                            throw new DatabaseException(returnstatus);
                        }
                    }
                    returnstatus = activeconn.Commit();
                    if (returnstatus != "OK")
                    {
                        throw new DatabaseException(returnstatus);
                    }
                }

                // After a create, the ID rows are locked, the controls waiting for the first save
                // are opened, and b_newuser is cleared so the next save takes the update path.
                // "New" is raised with the stored object ID.
                if (b_create)
                {
                    SetNotUpdateAbleFields();
                    MakeWritable();
                    this.b_newuser = false;
                    if (jtuserprofilechanged != null) jtuserprofilechanged(this, new cJTEventArgs("New", "", FDVLib.cFunctions.ObjectIdToString(this.ds_object.Tables["t11bruker"].Rows[0]["objectid"])));
                }
            }
            catch (DatabaseException e)
            {
                // Only database failures roll back. Other exceptions go to the general exception
                // handling without a rollback.
                activeconn.Rollback();
                b_OK = false;
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                b_OK = false;
                cUserMessage.ExceptionHandling(e);
            }

            return b_OK;
        }

        /// <summary>
        /// Sets a new password for the shown user with an empty old password. Passwords failing
        /// ValidatePassword give PWDINVALID, and closing the box without OK does nothing.
        /// </summary>
        public void ChangePassword()
        {
            using (cJTInputBox inputbox = new cJTInputBox(cJTApplicationText.GetUserMessage("INPNEWPWD"), 10))
            {
                inputbox.SetPasswordFormat();
                inputbox.ShowDialog();
                if (inputbox.DialogResult == DialogResult.OK)
                {
                    string s_password = inputbox.InputValue;

                    if (FDVSQL.cUser.ValidatePassword(s_password))
                    {
                        //No old password
                        string returnstatus = FDVSQL.cUser.ChangePassword(activeconn, s_password, "", this.s_currentDBID);
                        if (returnstatus != "OK")
                        {
                            cUserMessage.ShowMessage(returnstatus);
                            return;
                        }
                        else
                        {
                            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("PWDCHG"));
                        }
                    }
                    else
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("PWDINVALID"));
                    }
                }
            }
        }

        /// <summary>
        /// If profile is deleted, this method will remove profile reference from all associated users
        /// </summary>
        /// <param name="s_currentDBID"></param>
        private void RemoveAssociatedUsers(string s_currentDBID)
        {
            // The associated users are read before RemoveProfileReferences runs, so a "Free" event
            // can still be raised for each user that was bound to the profile. Errors are shown
            // but not returned, and the delete that came before has already been committed.
            string returnstatus = "OK";
            try
            {
                DataTable dtAssUsers = new DataTable();
                returnstatus = FDVSQL.cUser.GetAssociatedUsers(activeconn, ref dtAssUsers, s_currentDBID);
                if (returnstatus != "OK")
                {
                    throw new DatabaseException(returnstatus);
                }

                returnstatus = FDVSQL.cUser.RemoveProfileReferences(activeconn, s_currentDBID);
                if (returnstatus != "OK")
                {
                    throw new DatabaseException(returnstatus);
                }

                for (int i = 0; i < dtAssUsers.Rows.Count; i++)
                {
                    if (jtuserprofilechanged != null) jtuserprofilechanged(this, new cJTEventArgs("Free", this.s_objectid, FDVLib.cFunctions.ObjectIdToString(dtAssUsers.Rows[i]["objectid"])));
                }
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
        }

        /// <summary>
        /// If profile is changed to a new,
        /// then this method updates each associated user with the new profile
        /// </summary>
        /// <param name="s_currentDBID"></param>
        private string UpdateAssociatedUsers(string s_currentDBID)
        {
            // Each associated user is loaded, re-bound to this profile with false as the second
            // argument, saved, and then has its privileges updated. The loop stops at the first
            // failed user save and returns that status. A failed lookup throws, and Save's handler
            // rolls back the open transaction.
            string returnstatus = "OK";

            DataTable dtAssUsers = new DataTable();
            returnstatus = FDVSQL.cUser.GetAssociatedUsers(activeconn, ref dtAssUsers, s_currentDBID);
            if (returnstatus != "OK")
            {
                throw new DatabaseException(returnstatus);
            }

            for (int i = 0; i < dtAssUsers.Rows.Count; i++)
            {
                cUser usr = new cUser(activeconn);
                usr.GetData(FDVLib.cFunctions.ObjectIdToString(dtAssUsers.Rows[i]["objectid"]));
                usr.AssUserWithProfile(s_currentDBID, false);
                returnstatus = usr.Save();
                if (returnstatus == "OK")
                {
                    returnstatus = usr.UpdatePrivileges(false);
                }
                else
                {
                    break;
                }
            }
            return returnstatus;
        }

        /// <summary>
        /// Get original data and update grids
        /// </summary>
        /// <param name="s_nodecode"></param>
        /// <returns></returns>
        public override bool GetData(string s_nodecode)
        {
            // After the base reload, ds_object points at the current data set and the cached user
            // ID is refreshed. This needs t11bruker to hold a row.
            bool b_ok = base.GetData(s_nodecode);
            ds_object = FormDataSet;
            this.s_currentDBID = ds_object.Tables["t11bruker"].Rows[0]["brukerid"].ToString();
            return b_ok;
        }

        /// <summary>
        /// Update JTDetailgridcontrols and binding source
        /// </summary>
        private void PostData()
        {
            // The detail grids post their changes first. Then every table's currency manager ends
            // its current edit, so bound controls push their pending values into the DataSet
            // before HasChanges or Save look at it.
            string s_tablename;
            for (int i = 0; i < a_detgrids.Count; i++)
            {
                ((cJTDetailGridControl)a_detgrids[i]).PostDataChanges();
            }
            for (int i = 0; i < FormDataSet.Tables.Count; i++)
            {
                s_tablename = FormDataSet.Tables[i].TableName.ToString();
                this.BindingContext[FormDataSet, s_tablename].EndCurrentEdit();
            }
        }

        /// <summary>
        /// Button event that assiociates a user with a profile and removes profile from user
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Click(object sender, EventArgs e)
        {
            // The two buttons share this handler and are told apart by their Name. The profile
            // name is taken from the combo in the "grp_profil" group.
            if (((cJTButton)sender).Name == "btnAssUserWithProfile")
            {
                cJTLookUpEdit s_chosenProfile = (cJTLookUpEdit)(maincontrol.Controls["grp_profil"].Controls["combo_profil"]);
                string s_profilid = s_chosenProfile.EditValue.ToString();
                AssUserWithProfile(s_profilid);
            }
            else if (((cJTButton)sender).Name == "btnRemoveUserFromProfile")
            {
                RemoveUserFromProfile();
            }
        }

        /// <summary>
        /// Marks the form as changed after a detail row is deleted, for AskSaveChanges.
        /// </summary>
        private void dgr_detail_jtdatagridviewrowdeleted(object sender, EventArgs e)
        {
            b_gridviewisdirty = true;
        }

        /// <summary>
        /// Remove user from relations with profiles/templates
        /// </summary>
        private void RemoveUserFromProfile()
        {
            // The profile ID is looked up before the profil column is cleared, because the name is
            // gone afterwards. It is needed for the "Free" event raised after a successful save.
            string s_profilid = FDVSQL.cCommonSQL.GetProfileID(activeconn, ds_object.Tables["t11bruker"].Rows[0]["profil"].ToString());
            ds_object.Tables["t11bruker"].Rows[0]["profil"] = null;
            if (Save())
            {
                SetSingleUser();
                if (jtuserprofilechanged != null) jtuserprofilechanged(this, new cJTEventArgs("Free", s_profilid, this.s_objectid));
            }
        }

        /// <summary>
        /// Non-profilebased user objects will be changed to be profilebased and visa versa
        /// </summary>
        /// <param name="s_chosenProfile"></param>
        private void AssUserWithProfile(string s_chosenProfile)
        {
            // Blank names and names that do not resolve to a profile ID are ignored. Otherwise the
            // user is bound, saved, made read-only, and "Bind" is raised. If the save fails, the
            // form is left as it was.
            if (s_chosenProfile != null && s_chosenProfile.Trim() != string.Empty)
            {
                string s_profilid = FDVSQL.cCommonSQL.GetProfileID(activeconn, s_chosenProfile);
                if (s_profilid != null && s_profilid.Trim() != string.Empty)
                {
                    ((FDVSQL.cUser)this.dbval_object).AssUserWithProfile(s_chosenProfile, true);
                    if (Save())
                    {
                        SetProfileUser();
                        if (jtuserprofilechanged != null) jtuserprofilechanged(this, new cJTEventArgs("Bind", s_profilid, this.s_objectid));
                    }
                }
            }
        }

        /// <summary>
        /// Adds nothing to the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only redraws each detail grid from the data already in memory. Nothing is read from the
        /// database.
        /// </summary>
        internal void UpdateData()
        {
            for (int i = 0; i < a_detgrids.Count; i++)
            {
                ((cJTDetailGridControl)a_detgrids[i]).MainView.RefreshData();
            }
        }

        /// <summary>
        /// To handle change password events in the AD viewer
        /// </summary>
        /// <param name="s_newpsw"></param>
        /// <param name="soldpsw"></param>
        /// <returns></returns>
        public static bool ChangeUserPassword(string s_newpsw, string soldpsw)
        {
            // Changes the password of the logged-in application user and checks the old password.
            // It returns true only when the change reports "OK" and shows a message in every case.
            bool b_OK = false;
            if (cUser.ValidatePassword(s_newpsw))
            {
                string returnstatus = cUser.ChangePassword(ActiveDatabase.DatabaseHandler, s_newpsw, soldpsw, cStartData.JTUser);
                if (returnstatus != "OK")
                {
                    cUserMessage.ShowMessage(returnstatus);
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("PWDCHG"));
                    b_OK = true;
                }
            }
            else
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("PWDINVALID"));
            }

            return b_OK;
        }

        /// <summary>
        /// This method is used to transform "create/edit databse" function so that the db-bool can be boundet to this checkedit
        /// </summary>
        private class BoolCharCheckEdit : CheckEdit
        {
            /// <summary>
            /// Check box for a character column. Format shows "J" as checked, and Parse writes a
            /// checked box back as "J" and an unchecked box as an empty string.
            /// </summary>
            public virtual void BindData(string propertyName, object dataSource, string dataMember)
            {

                Binding b = new Binding(propertyName, dataSource, dataMember);
                b.Format += new ConvertEventHandler(db_Format);
                b.Parse += new ConvertEventHandler(db_Parse);
                this.DataBindings.Add(b);
            }

            private void db_Format(object sender, ConvertEventArgs e)
            {
                // DBNull and any value other than "J" show as unchecked.
                if (e.Value != DBNull.Value && (string)e.Value == "J")
                {
                    e.Value = true;
                }
                else
                {
                    e.Value = false;
                }

            }

            private void db_Parse(object sender, ConvertEventArgs e)
            {
                // An unchecked box always writes an empty string, never DBNull. Example: a DBNull
                // value shows as false and is stored as "" once the binding writes the value back.
                if ((bool)e.Value)
                {
                    e.Value = "J";
                }
                else
                {
                    e.Value = "";
                }
            }
        }
    }
}
