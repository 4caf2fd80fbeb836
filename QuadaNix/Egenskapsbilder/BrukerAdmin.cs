/*
 * Loads one user's record and its permission rows into a single shared DataSet, shows them in a
 * vertical grid and several detail grids bound to that DataSet, and writes edits back to the
 * database on Save. The constructor first defines every table with its primary key and the role
 * relation, and only then fills the tables, because GetRolePrivs and the grids rely on that
 * schema. When the logged-in user is the database owner, GetRolePrivs walks Oracle role grants
 * recursively to list roles and their table privileges. Save flushes open editors, then runs
 * delete, update and insert phases against the same DataSet, driven by row states.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Layout;

using DevExpress.XtraLayout;

using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;


using FDVSQL;
using FDVLib;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using QuadaNix.ISYControls;

namespace QuadaNix.Egenskapsbilder
{
    /// <summary>
    /// User control for one user; every grid, the toolbar and Save share the _DataModel DataSet
    /// that the constructor builds and fills.
    /// </summary>
    public class BrukerAdmin : DevExpress.XtraEditors.XtraUserControl
    {

        private cJTDevExToolStrip det_tstr;
        private cJTPanelControl pan_main;
        private ISYVerticalGrid vgrid;

        private cUser bruker;
        /// <summary>
        /// Root layout control created only by GenerateFormISYLayout; the splitter-based
        /// GenerateFormISY leaves it unset.
        /// </summary>
        private LayoutControl lc;
        /// <summary>
        /// Roles grid, bound through the TABELLERFORROLLER relation so each role can show its table
        /// privileges as detail rows.
        /// </summary>
        private cJTDetailGridControl gridpriv;
        private cJTDetailGridControl gridomr;
        private cJTDetailGridControl gridadmomr;
        private cJTDetailGridControl gridbok;
 
        /// <summary>
        /// The grids below, like those above, are created by whichever Generate method runs and are
        /// read by Save, so Save needs one of those methods to have completed.
        /// </summary>
        private cJTDetailGridControl gridavd;
        /// <summary>
        /// Grid over isy_bruker_rettigheter; its toolbar clicks are handled here in
        /// gridobj_jttoolbarclicked rather than by the grid itself.
        /// </summary>
        private cJTDetailGridControl gridobj;

        /// <summary>
        /// In-memory copy of the user row and all related tables. Row states in it decide what Save
        /// deletes, updates and inserts.
        /// </summary>
        private DataSet _DataModel;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal or DataTable
        /// filter, e.g. a'b becomes a''b. A null input returns null, which string concatenation
        /// then renders as an empty string.
        /// </summary>
        private static string EscapeSql(string s_value)
        {
           return s_value == null ? null : s_value.Replace("'", "''");
        }

        /// <summary>
        /// Adds one role to isy_roller, loads its table privileges, then recurses into every role
        /// granted to it. s_parentrole carries the chain of roles above this one, nearest first.
        /// Example: user gets R1, R1 gets R2, R2 gets R3; R1 is stored with no parent_roles, R2
        /// with "R1", R3 with "R2;R1". Each level has its own catch, so a failing query shows a
        /// message and skips only that branch while the caller's loop goes on with sibling roles.
        /// </summary>
        private void GetRolePrivs(DataRow drrole, string s_parentrole)
        {
           // find all table/view privs for assigned roles
           // and all assigned roles
           string s_message = "OK";

           // The existence check below stops both duplicates and grant cycles: a role reached by a
           // second path is skipped, so it keeps the parent chain of the first path only.
           try
           {
              // process all roles only one time

              if (_DataModel.Tables["isy_roller"].Select("rolle_navn = '" + EscapeSql(drrole["rolle_navn"].ToString()) + "'").Length == 0)
              {
                 // add role

                 DataRow drrolenew = _DataModel.Tables["isy_roller"].NewRow();
                 // beskrivelse comes from a left outer join, so it is DBNull when the role has no
                 // isy_roller row.
                 drrolenew["rolle_navn"] = drrole["rolle_navn"];
                 drrolenew["beskrivelse"] = drrole["beskrivelse"];

                 // Roles granted directly to the user get no parent_roles value, leaving the
                 // column null.
                 if (s_parentrole.Length > 0)
                    drrolenew["parent_roles"] = s_parentrole;

                 // The row is added before the recursion below so that deeper calls see it and
                 // stop, and before the privilege rows load so the relation's foreign key finds a
                 // parent row.
                 _DataModel.Tables["isy_roller"].Rows.Add(drrolenew);

                 // find assigned tables and views to the role

                 s_message = ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "isy_roller_tabeller", 
                    "select '" + EscapeSql(drrole["rolle_navn"].ToString()) + "' as rolle_navn, table_name as tabell_navn, privilege as rettighet " +
                    "from dba_tab_privs where owner = '" + EscapeSql(cStartData.DBOwner.ToUpper()) + "' and grantee = '" + EscapeSql(drrole["rolle_navn"].ToString()) + "'");

                 // GetDataSet reports failure as a message string instead of throwing, so any
                 // value other than "OK" is turned into a DatabaseException for the catch below.
                 if (s_message != "OK")
                 {
                    DatabaseException dbex = new DatabaseException(s_message);
                    throw dbex;
                 }

                 // Get other assigned roles
                 DataTable dttmprole = new DataTable();
                 // Same grant query the constructor runs for the user, here with the role as
                 // grantee, giving the roles nested under this one.
                 s_message = ActiveDatabase.DatabaseHandler.GetDataTable(dttmprole,
                    "select d.granted_role as rolle_navn, r.beskrivelse from dba_role_privs d left outer join isy_roller r on d.granted_role = r.rolle_navn where d.grantee = '" + EscapeSql(drrole["rolle_navn"].ToString()) + "'");

                 if (s_message != "OK")
                 {
                    DatabaseException dbex = new DatabaseException(s_message);
                    throw dbex;
                 }

                 // Prepends this role so the chain passed down reads nearest first, e.g. "R2" in
                 // front of "R1" gives "R2;R1".
                 if (s_parentrole.Length > 0)
                    s_parentrole = drrole["rolle_navn"].ToString() + ";" + s_parentrole;
                 else
                    s_parentrole = drrole["rolle_navn"].ToString();

                 // Depth-first recursion; depth is bounded because a role already in isy_roller is
                 // never expanded again.
                 foreach (DataRow drrolesub in dttmprole.Rows)
                       // process assigned roles
                       GetRolePrivs(drrolesub, s_parentrole);
              }
           }
           catch (DatabaseException ex)
           {
              // Shows the database error and returns normally; rows added before the failure stay
              // in isy_roller.
              cUserMessage.ShowMessage(ex.DatabaseMessage);
           }
        }

        /// <summary>
        /// Module visibility check. Under app type ISYPark only UTEANLEGG, JOBBORDRE, DOKUMENT and
        /// MEDIA can be visible, and only when CheckModule also allows them; e.g. "BOKER" is hidden
        /// there whatever CheckModule says. Other app types use CheckModule alone.
        /// </summary>
        private bool CheckVisible(string s_module)
        {
           if (cStartData.JTAppType == "ISYPark")
              return ((s_module == "UTEANLEGG" || s_module == "JOBBORDRE" || s_module == "DOKUMENT" || s_module == "MEDIA") && cStartData.CheckModule(s_module));
              
           return cStartData.CheckModule(s_module);
 
        }

        /// <summary>
        /// Builds the schema, loads user s_user and related rows, then builds the form. Any
        /// DatabaseException stops the remaining steps and is shown as a message; in that case
        /// GenerateFormISY is not reached and vgrid and the detail grids stay null.
        /// </summary>
        public BrukerAdmin(string s_user)
        {
           string s_message = "OK";
      
           try
           {
              // Runs first so the designer components container exists before anything else is
              // created.
              this.InitializeComponent();

              // Panel and toolbar are created here but added to this control's Controls only
              // inside GenerateFormISY.
              this.pan_main = new QuadaNix.cJTPanelControl();
              this.pan_main.Name = "pan_main";
              this.pan_main.Dock = DockStyle.Fill;

              this.det_tstr = new cJTDevExToolStrip(ActiveDatabase.DatabaseHandler, "FORM", "Get", null);
              this.det_tstr.Name = "det_tstr";
              // The toolbar's only action wired here is Save, chosen by item tag in
              // det_tstr_ItemClicked.
              this.det_tstr.ItemClicked += new System.EventHandler(this.det_tstr_ItemClicked);
              this.det_tstr.Dock = DockStyle.Top;


              this._DataModel = new DataSet();

              // Add basic tables to data model

              this._DataModel.Tables.Add(HelpClasses.CreateDataTable("t11bruker"));
              // Primary keys are set before any fill, so a second row with the same key is
              // rejected by the DataTable with a constraint error.
              this._DataModel.Tables["t11bruker"].PrimaryKey = new DataColumn[] { this._DataModel.Tables["t11bruker"].Columns["brukerid"] };


              this._DataModel.Tables.Add(HelpClasses.CreateDataTable("isy_roller"));
              // parent_roles exists only in memory; GetRolePrivs fills it with the role chain.
              this._DataModel.Tables["isy_roller"].Columns.Add(new DataColumn("parent_roles", System.Type.GetType("System.String")));
              this._DataModel.Tables["isy_roller"].PrimaryKey = new DataColumn[] { this._DataModel.Tables["isy_roller"].Columns["rolle_navn"] };

              this._DataModel.Tables.Add(HelpClasses.CreateDataTable("isy_roller_tabeller"));
              // Composite key on role, table and privilege, matching the three columns the
              // privilege query selects.
              this._DataModel.Tables["isy_roller_tabeller"].PrimaryKey = new DataColumn[] { this._DataModel.Tables["isy_roller_tabeller"].Columns["rolle_navn"],
                                                                                            this._DataModel.Tables["isy_roller_tabeller"].Columns["tabell_navn"], 
                                                                                            this._DataModel.Tables["isy_roller_tabeller"].Columns["rettighet"] };

              // Relation from isy_roller to isy_roller_tabeller on rolle_navn. It also adds a
              // foreign key constraint, so privilege rows need their role row present first, which
              // is why GetRolePrivs adds the role before loading its privileges. gridpriv uses
              // this relation name for its detail view.
              this._DataModel.Relations.Add(new System.Data.DataRelation("TABELLERFORROLLER",
                                                                         this._DataModel.Tables["isy_roller"].Columns["rolle_navn"],
                                                                         this._DataModel.Tables["isy_roller_tabeller"].Columns["rolle_navn"]));
              // t122bruk_o is split into three in-memory tables built from the same database table
              // (second argument): kategori 'U' here, 'ADM' and 'D' below. Save passes
              // "t122bruk_o" as the target name for the two renamed ones.
              this._DataModel.Tables.Add(HelpClasses.CreateDataTable("t122bruk_o", "t122bruk_o"));
              this._DataModel.Tables["t122bruk_o"].PrimaryKey = new DataColumn[] { this._DataModel.Tables["t122bruk_o"].Columns["brukerid"], this._DataModel.Tables["t122bruk_o"].Columns["omrade_k"], this._DataModel.Tables["t122bruk_o"].Columns["kategori"] };

              this._DataModel.Tables.Add(HelpClasses.CreateDataTable("t122bruk_o_adm", "t122bruk_o"));
              this._DataModel.Tables["t122bruk_o_adm"].PrimaryKey = new DataColumn[] { this._DataModel.Tables["t122bruk_o_adm"].Columns["brukerid"], this._DataModel.Tables["t122bruk_o_adm"].Columns["omrade_k"], this._DataModel.Tables["t122bruk_o_adm"].Columns["kategori"] };

              this._DataModel.Tables.Add(HelpClasses.CreateDataTable("t122bruk_o_bok", "t122bruk_o"));
              this._DataModel.Tables["t122bruk_o_bok"].PrimaryKey = new DataColumn[] { this._DataModel.Tables["t122bruk_o_bok"].Columns["brukerid"], this._DataModel.Tables["t122bruk_o_bok"].Columns["omrade_k"], this._DataModel.Tables["t122bruk_o_bok"].Columns["kategori"] };

              this._DataModel.Tables.Add(HelpClasses.CreateDataTable("t122bruk_a", "t122bruk_a"));
              // Keyed by user and jobbkat_k.
              this._DataModel.Tables["t122bruk_a"].PrimaryKey = new DataColumn[] { this._DataModel.Tables["t122bruk_a"].Columns["brukerid"], this._DataModel.Tables["t122bruk_a"].Columns["jobbkat_k"] };

              this._DataModel.Tables.Add(HelpClasses.CreateDataTable("isy_bruker_rettigheter"));
              // Five-column key, so the same user, table, field, value and privilege can occur
              // only once.
              this._DataModel.Tables["isy_bruker_rettigheter"].PrimaryKey = new DataColumn[] { this._DataModel.Tables["isy_bruker_rettigheter"].Columns["brukerid"], 
                                                                                               this._DataModel.Tables["isy_bruker_rettigheter"].Columns["tabell_navn"],
                                                                                               this._DataModel.Tables["isy_bruker_rettigheter"].Columns["felt_navn"],
                                                                                               this._DataModel.Tables["isy_bruker_rettigheter"].Columns["verdi"],
                                                                                               this._DataModel.Tables["isy_bruker_rettigheter"].Columns["rettighet"] };


              // Loads the user row; an unknown user gives zero rows, which skips the role section
              // below.
              s_message = ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "t11bruker", "select * from t11bruker where brukerid = '" + EscapeSql(s_user) + "'");

              // Same pattern after every load: a non-OK message becomes a DatabaseException caught
              // at the end of the constructor.
              if (s_message != "OK")
              {
                 DatabaseException dbex = new DatabaseException(s_message);
                 throw dbex;
              }


                         // fill ISY role information

              if (this._DataModel.Tables["t11bruker"].Rows.Count == 1 &&
                 cStartData.JTUser == cStartData.DBOwner.ToUpper())
              {
                          // check if DBUser and OS user match

                 string s_osuser = s_user;
                 // With osauthent "J" the grantee name gets the OS_AUTHENT_PREFIX parameter in
                 // front, e.g. prefix "X_" and user "U1" give grantee "X_U1".
                 if (this._DataModel.Tables["t11bruker"].Rows[0]["osauthent"].ToString() == "J")
                    s_osuser = cStartData.GetJTParameter("OS_AUTHENT_PREFIX") + s_user;

                          // handle directly assigned roles


                 DataTable dttmprole = new DataTable();
                 // Roles granted directly to the user, each with its description from isy_roller
                 // when one exists.
                 s_message = ActiveDatabase.DatabaseHandler.GetDataTable(dttmprole, "select d.granted_role as rolle_navn, r.beskrivelse from dba_role_privs d left outer join isy_roller r on d.granted_role = r.rolle_navn where d.grantee = '" + EscapeSql(s_osuser) + "'");
                 if (s_message != "OK")
                 {
                    DatabaseException dbex = new DatabaseException(s_message);
                    throw dbex;
                 }

                          // privs are already fetched from dba-views, go directly to parentroles

                 foreach (DataRow drrole in dttmprole.Rows)
                 {

                    // Empty chain marks these as top-level roles.
                    GetRolePrivs(drrole, "");
                 }

                 // Marks everything loaded so far, including the role rows built by hand, as
                 // unchanged, so they do not make HasChanges(DataRowState.Added) true in Save.
                 this._DataModel.AcceptChanges();
              }


              // Fill rest of data model

              s_message = ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "t122bruk_o", "select * from t122bruk_o where kategori = 'U' and brukerid = '" + EscapeSql(s_user) + "'");
              if (s_message != "OK")
              {
                 DatabaseException dbex = new DatabaseException(s_message);
                 throw dbex;
              }
              s_message = ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "t122bruk_o_adm", "select * from t122bruk_o where kategori = 'ADM' and  brukerid = '" + EscapeSql(s_user) + "'");
              if (s_message != "OK")
              {
                 DatabaseException dbex = new DatabaseException(s_message);
                 throw dbex;
              }
              s_message = ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "t122bruk_o_bok", "select * from t122bruk_o where kategori = 'D' and  brukerid = '" + EscapeSql(s_user) + "'");
              if (s_message != "OK")
              {
                 DatabaseException dbex = new DatabaseException(s_message);
                 throw dbex;
              }
              s_message = ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "t122bruk_a", "select * from t122bruk_a where brukerid = '" + EscapeSql(s_user) + "'");
              if (s_message != "OK")
              {
                 DatabaseException dbex = new DatabaseException(s_message);
                 throw dbex;
              }            
              // Last load; the form is built only after every table is filled.
              s_message = ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "isy_bruker_rettigheter", "select * from isy_bruker_rettigheter where brukerid = '" + EscapeSql(s_user) + "'");
              if (s_message != "OK")
              {
                 DatabaseException dbex = new DatabaseException(s_message);
                 throw dbex;
              }

              // Uses the splitter-based layout; GenerateFormISYLayout is the LayoutControl
              // alternative.
              GenerateFormISY();
           }
           catch (DatabaseException ex)
           {
              cUserMessage.ShowMessage(ex.DatabaseMessage);
           }
        }


        /// <summary>
        /// Creates the vertical grid over t11bruker and six detail grids, each hosted in its own
        /// XtraUserControl inside a GroupControl, then nests splitters: vertical grid in the left
        /// panel, and grp_omr, grp_avd and grp_obj stacked in the right side. Sizes and locations
        /// set on the group controls are overridden where they are docked.
        /// </summary>
        private void GenerateFormISY()
        {
           try
           {
              // create a vertical grid
              this.vgrid = new ISYVerticalGrid("BRUKERADMIN");
              this.vgrid.Name = "vgrid";
              // Binds to t11bruker in the shared DataSet, so edits there change the same rows Save
              // later writes.
              this.vgrid.SetDataSource(this._DataModel, "t11bruker");
              this.vgrid.Location = new System.Drawing.Point(10, 10);
              this.vgrid.Size = new Size(450, 900);
              this.vgrid.Dock = DockStyle.Fill;

              XtraUserControl gridctl = new XtraUserControl();
              gridctl.Name = "gridctl";

              // Only this grid gets a relation name; the other grids pass null.
              this.gridpriv = new cJTDetailGridControl(ref _DataModel, "ISY_ROLLER", ref gridctl, "TABELLERFORROLLER", false, true);
              this.gridpriv.Name = "gridpriv";

              this.gridpriv.ShowGridGroupPanel = false;
              // Also set for gridobj, whose toolbar events are handled by
              // gridobj_jttoolbarclicked.
              this.gridpriv.HandleToolbarEvent = false;

              gridctl.Dock = DockStyle.Fill;

              Control grp_priv = new DevExpress.XtraEditors.GroupControl();
              grp_priv.Name = "grp_priv";
              grp_priv.Size = new Size(450, 180);
              grp_priv.Location = new Point(470, 10);
              grp_priv.Text = cJTApplicationText.GetUserMessage("TAB_PRIVS_TEXT");
              grp_priv.Controls.Add(gridctl);


              XtraUserControl gridctl2 = new XtraUserControl();
              gridctl2.Name = "gridctl2";

              // Grids are identified by key strings such as "PRIV_O_U"; which table each key binds
              // to is decided inside cJTDetailGridControl.
              this.gridomr = new cJTDetailGridControl(ref _DataModel, "PRIV_O_U", ref gridctl2, null, false, true);
              this.gridomr.Name = "gridomr";
              this.gridomr.ShowGridGroupPanel = false;
              gridctl2.Dock = DockStyle.Fill;

              DevExpress.XtraEditors.GroupControl grp_omr = new DevExpress.XtraEditors.GroupControl();
              grp_omr.Name = "grp_omr";
              grp_omr.Size = new Size(450, 180);
              grp_omr.Location = new Point(470, 10);
              grp_omr.Text = "Rettigheter til drift og vedlikehold";
              grp_omr.Controls.Add(gridctl2);

              XtraUserControl gridctl3 = new XtraUserControl();
              gridctl3.Name = "gridctl3";

              this.gridadmomr = new cJTDetailGridControl(ref _DataModel, "PRIV_O_ADM", ref gridctl3, null, false, true);
              this.gridadmomr.Name = "gridadmomr";
              this.gridadmomr.ShowGridGroupPanel = false;
              gridctl3.Dock = DockStyle.Fill;

              Control grp_admomr = new DevExpress.XtraEditors.GroupControl();
              grp_admomr.Name = "grp_admomr";
              grp_admomr.Size = new Size(450, 180);
              grp_admomr.Location = new Point(470, 10);
              grp_admomr.Text = cJTApplicationText.GetMenuText("MAdmAreaPriv");
              grp_admomr.Controls.Add(gridctl3);


              XtraUserControl gridctl4 = new XtraUserControl();
              gridctl4.Name = "gridctl4";

              this.gridbok = new cJTDetailGridControl(ref _DataModel, "PRIV_O_BOK", ref gridctl4, null, false, true);
              this.gridbok.Name = "gridbok";
              this.gridbok.ShowGridGroupPanel = false;
              gridctl4.Dock = DockStyle.Fill;

              Control grp_bok = new DevExpress.XtraEditors.GroupControl();
              grp_bok.Name = "grp_bok";
              grp_bok.Size = new Size(450, 180);
              grp_bok.Location = new Point(470, 10);
              grp_bok.Text = cJTApplicationText.GetMenuText("MBookPriv");
              grp_bok.Controls.Add(gridctl4);


              XtraUserControl gridctl5 = new XtraUserControl();
              gridctl5.Name = "gridctl5";

              this.gridavd = new cJTDetailGridControl(ref _DataModel, "PRIV_A", ref gridctl5, null, false, true);
              this.gridavd.ShowGridGroupPanel = false;
              this.gridavd.Name = "gridavd";
              gridctl5.Dock = DockStyle.Fill;

              Control grp_avd = new DevExpress.XtraEditors.GroupControl();
              grp_avd.Name = "grp_avd";
              grp_avd.Size = new Size(450, 180);
              grp_avd.Location = new Point(470, 10);
              grp_avd.Text = cJTApplicationText.GetMenuText("MDepPriv");
              grp_avd.Controls.Add(gridctl5);

              XtraUserControl gridctl6 = new XtraUserControl();
              gridctl6.Name = "gridctl6";

              this.gridobj = new cJTDetailGridControl(ref _DataModel, "PRIV_OBJ", ref gridctl6, null, false, true);

              this.gridobj.Name = "gridobj";
              this.gridobj.ShowGridGroupPanel = false;
              this.gridobj.HandleToolbarEvent = false;
              // Lets this control add rights rows pre-filled with the current brukerid and delete
              // selected ones.
              this.gridobj.jttoolbarclicked += new EventHandler(this.gridobj_jttoolbarclicked);
              gridctl6.Dock = DockStyle.Fill;

              Control grp_obj = new DevExpress.XtraEditors.GroupControl();
              grp_obj.Name = "grp_obj";
              grp_obj.Size = new Size(450, 180);
              grp_obj.Location = new Point(470, 10);
              grp_obj.Text = cJTApplicationText.GetMenuText("PRIVS_OTHER_OBJ");
              grp_obj.Controls.Add(gridctl6);

              // add all controls to the user control

              this.Controls.Add(pan_main);
              this.Controls.Add(det_tstr);

              DevExpress.XtraEditors.SplitContainerControl main_splitter = new DevExpress.XtraEditors.SplitContainerControl();
              main_splitter.Name = "Main splitter";
              main_splitter.Dock = DockStyle.Fill;
              main_splitter.Horizontal = true;
              // Matches the vertical grid's 450 pixel width.
              main_splitter.SplitterPosition = 450;
              main_splitter.Panel1.Controls.Add(vgrid);
              pan_main.Controls.Add(main_splitter);

              DevExpress.XtraEditors.SplitContainerControl splitter1_right = new DevExpress.XtraEditors.SplitContainerControl();
              splitter1_right.Name = "Splitter 1, right group";
              splitter1_right.Dock = DockStyle.Fill;
              splitter1_right.Horizontal = true;
              splitter1_right.SplitterPosition = 450;
              main_splitter.Panel2.Controls.Add(splitter1_right);

              // Inner splitter holding grp_omr; its second panel takes a further splitter for
              // grp_avd and grp_obj.
              DevExpress.XtraEditors.SplitContainerControl splitter1_inner_left = new DevExpress.XtraEditors.SplitContainerControl();
              splitter1_inner_left.Name = "Splitter 1, inner right group left";
              splitter1_inner_left.Dock = DockStyle.Fill;
              splitter1_inner_left.SplitterPosition = 180;
              splitter1_inner_left.Panel1.Controls.Add(grp_omr);
              splitter1_right.Panel1.Controls.Add(splitter1_inner_left);

              DevExpress.XtraEditors.SplitContainerControl splitter2_inner_left = new DevExpress.XtraEditors.SplitContainerControl();
              splitter2_inner_left.Name = "Splitter 2, inner right group left";
              splitter2_inner_left.Dock = DockStyle.Fill;
              splitter2_inner_left.SplitterPosition = 180;
              splitter2_inner_left.Panel1.Controls.Add(grp_avd);

              splitter1_inner_left.Panel2.Controls.Add(splitter2_inner_left);

              splitter2_inner_left.Panel2.Controls.Add(grp_obj);
           }
           catch (DatabaseException ex)
           {
              cUserMessage.ShowMessage(ex.DatabaseMessage);
           }
        }


        /// <summary>
        /// Builds the same vertical grid and six grid groups as GenerateFormISY but arranges them
        /// in a DevExpress LayoutControl with splitter items between them, and hides the admin-area
        /// and book groups when CheckVisible rejects their modules. Layout objects are opened with
        /// BeginInit and closed with EndInit so the layout is calculated once at the end.
        /// </summary>
        private void GenerateFormISYLayout()
        {
           try
           {
              // create a vertical grid
              this.vgrid = new ISYVerticalGrid("BRUKERADMIN");
              this.vgrid.Name = "vgrid";
              this.vgrid.SetDataSource(this._DataModel, "t11bruker");
              this.vgrid.Location = new System.Drawing.Point(10, 10);
              this.vgrid.Size = new Size(450, 900);

              XtraUserControl gridctl = new XtraUserControl();
              gridctl.Name = "gridctl";

              this.gridpriv = new cJTDetailGridControl(ref _DataModel, "ISY_ROLLER", ref gridctl, "TABELLERFORROLLER", false, true);
              this.gridpriv.Name = "gridpriv";

              this.gridpriv.ShowGridGroupPanel = false;
              this.gridpriv.HandleToolbarEvent = false;

              gridctl.Dock = DockStyle.Fill;

              Control grp_priv = new DevExpress.XtraEditors.GroupControl();
              grp_priv.Name = "grp_priv";
              grp_priv.Size = new Size(450, 180);
              grp_priv.Location = new Point(470, 10);
              grp_priv.Text = cJTApplicationText.GetUserMessage("TAB_PRIVS_TEXT");
              grp_priv.Controls.Add(gridctl);


              XtraUserControl gridctl2 = new XtraUserControl();
              gridctl2.Name = "gridctl2";

              this.gridomr = new cJTDetailGridControl(ref _DataModel, "PRIV_O_U", ref gridctl2, null, false, true);
              this.gridomr.Name = "gridomr";
              this.gridomr.ShowGridGroupPanel = false;
              gridctl2.Dock = DockStyle.Fill;

              DevExpress.XtraEditors.GroupControl grp_omr = new DevExpress.XtraEditors.GroupControl();
              grp_omr.Name = "grp_omr";
              grp_omr.Size = new Size(450, 180);
              grp_omr.Location = new Point(470, 10);
              grp_omr.Text = "Rettigheter til drift og vedlikehold";
              grp_omr.Controls.Add(gridctl2);

              XtraUserControl gridctl3 = new XtraUserControl();
              gridctl3.Name = "gridctl3";

              this.gridadmomr = new cJTDetailGridControl(ref _DataModel, "PRIV_O_ADM", ref gridctl3, null, false, true);
              this.gridadmomr.Name = "gridadmomr";
              this.gridadmomr.ShowGridGroupPanel = false;
              gridctl3.Dock = DockStyle.Fill;

              Control grp_admomr = new DevExpress.XtraEditors.GroupControl();
              grp_admomr.Name = "grp_admomr";
              grp_admomr.Size = new Size(450, 180);
              grp_admomr.Location = new Point(470, 10);
              grp_admomr.Text = cJTApplicationText.GetMenuText("MAdmAreaPriv");
              grp_admomr.Controls.Add(gridctl3);


              XtraUserControl gridctl4 = new XtraUserControl();
              gridctl4.Name = "gridctl4";

              this.gridbok = new cJTDetailGridControl(ref _DataModel, "PRIV_O_BOK", ref gridctl4, null, false, true);
              this.gridbok.Name = "gridbok";
              this.gridbok.ShowGridGroupPanel = false;
              gridctl4.Dock = DockStyle.Fill;

              Control grp_bok = new DevExpress.XtraEditors.GroupControl();
              grp_bok.Name = "grp_bok";
              grp_bok.Size = new Size(450, 180);
              grp_bok.Location = new Point(470, 10);
              grp_bok.Text = cJTApplicationText.GetMenuText("MBookPriv");
              grp_bok.Controls.Add(gridctl4);


              XtraUserControl gridctl5 = new XtraUserControl();
              gridctl5.Name = "gridctl5";

              this.gridavd = new cJTDetailGridControl(ref _DataModel, "PRIV_A", ref gridctl5, null, false, true);
              this.gridavd.ShowGridGroupPanel = false;
              this.gridavd.Name = "gridavd";
              gridctl5.Dock = DockStyle.Fill;

              Control grp_avd = new DevExpress.XtraEditors.GroupControl();
              grp_avd.Name = "grp_avd";
              grp_avd.Size = new Size(450, 180);
              grp_avd.Location = new Point(470, 10);
              grp_avd.Text = cJTApplicationText.GetMenuText("MDepPriv");
              grp_avd.Controls.Add(gridctl5);

              XtraUserControl gridctl6 = new XtraUserControl();
              gridctl6.Name = "gridctl6";

              this.gridobj = new cJTDetailGridControl(ref _DataModel, "PRIV_OBJ", ref gridctl6, null, false, true);

              this.gridobj.Name = "gridobj";
              this.gridobj.ShowGridGroupPanel = false;
              this.gridobj.HandleToolbarEvent = false;
              this.gridobj.jttoolbarclicked += new EventHandler(this.gridobj_jttoolbarclicked);
              gridctl6.Dock = DockStyle.Fill;

              Control grp_obj = new DevExpress.XtraEditors.GroupControl();
              grp_obj.Name = "grp_obj";
              grp_obj.Size = new Size(450, 180);
              grp_obj.Location = new Point(470, 10);
              grp_obj.Text = cJTApplicationText.GetMenuText("PRIVS_OTHER_OBJ");
              grp_obj.Controls.Add(gridctl6);

              // add all controls to the user control

              this.Controls.Add(pan_main);
              this.Controls.Add(det_tstr);

              // BeginInit holds back layout updates while items are added and moved below.
              this.lc = new LayoutControl();
              this.lc.Name = "Root layout";
              this.lc.BeginInit();
              this.lc.Dock = DockStyle.Fill;


              LayoutControlGroup tableLeftGroup = new LayoutControlGroup();
              tableLeftGroup.Name = "Left group";
              tableLeftGroup.BeginInit();
              tableLeftGroup.TextVisible = false;
              tableLeftGroup.GroupBordersVisible = false;


              // add the detail controls
              LayoutControlItem i_vgrid = new LayoutControlItem();
              i_vgrid.Name = "Main Contract data";
              i_vgrid.Control = this.vgrid;
              i_vgrid.TextVisible = false;
              // SizeConstraintsType.Custom is what makes the MinSize given here take effect.
              i_vgrid.MinSize = new Size(100, 100);
              i_vgrid.Size = new Size(450, 900);
              i_vgrid.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;


              SplitterItem main_splitter = new SplitterItem();
              main_splitter.Name = "Main splitter";
              main_splitter.BeginInit();


              LayoutControlGroup tableRightGroup = new LayoutControlGroup();
              tableRightGroup.Name = "Right group";
              tableRightGroup.BeginInit();
              tableRightGroup.TextVisible = false;
              tableRightGroup.GroupBordersVisible = false;

              LayoutControlGroup tableRightLeftGroup = new LayoutControlGroup();
              tableRightLeftGroup.Name = "Inner right group left";
              tableRightLeftGroup.BeginInit();
              tableRightLeftGroup.TextVisible = false;
              tableRightLeftGroup.GroupBordersVisible = false;


              SplitterItem splitter1_right = new SplitterItem();
              splitter1_right.Name = "Splitter 1, right group";
              splitter1_right.BeginInit();

              SplitterItem splitter1_inner_left = new SplitterItem();
              splitter1_inner_left.Name = "Splitter 1, inner right group left";
              splitter1_inner_left.BeginInit();


              SplitterItem splitter2_inner_left = new SplitterItem();
              splitter2_inner_left.Name = "Splitter 2, inner right group left";
              splitter2_inner_left.BeginInit();

              SplitterItem splitter3_inner_left = new SplitterItem();
              splitter3_inner_left.Name = "Splitter 3, inner right group left";
              splitter3_inner_left.BeginInit();

              SplitterItem splitter4_inner_left = new SplitterItem();
              splitter4_inner_left.Name = "Splitter 4, inner right group left";
              splitter4_inner_left.BeginInit();


              // add the detail/FDV controls
              LayoutControlItem i_priv = new LayoutControlItem();
              i_priv.Name = "Privilege information";
              i_priv.Control = grp_priv;
              i_priv.TextVisible = false;
              i_priv.MinSize = new Size(100, 80);
              i_priv.Size = new Size(450, 180);
              i_priv.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;

              LayoutControlItem i_omr = new LayoutControlItem();
              i_omr.Name = "Area privilegies";
              i_omr.Control = grp_omr;
              i_omr.TextVisible = false;
              i_omr.MinSize = new Size(100, 80);
              i_omr.Size = new Size(450, 180);
              i_omr.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;

              LayoutControlItem i_admomr = new LayoutControlItem();
              i_admomr.Name = "Admin Area privilegies";
              i_admomr.Control = grp_admomr;
              i_admomr.TextVisible = false;
              i_admomr.MinSize = new Size(100, 80);
              i_admomr.Size = new Size(450, 180);
              i_admomr.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;

              LayoutControlItem i_bok = new LayoutControlItem();
              i_bok.Name = "Book privilegies";
              i_bok.Control = grp_bok;
              i_bok.TextVisible = false;
              i_bok.MinSize = new Size(100, 80);
              i_bok.Size = new Size(450, 180);
              i_bok.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;

              LayoutControlItem i_avd = new LayoutControlItem();
              i_avd.Name = "Department privilegies";
              i_avd.Control = grp_avd;
              i_avd.TextVisible = false;
              i_avd.MinSize = new Size(100, 80);
              i_avd.Size = new Size(450, 180);
              i_avd.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;



              LayoutControlItem i_obj = new LayoutControlItem();
              i_obj.Name = "Other object privilegies";
              i_obj.Control = grp_obj;
              i_obj.TextVisible = false;
              i_obj.MinSize = new Size(100, 80);
              i_obj.Size = new Size(450, 180);
              i_obj.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;


              // Create the Right group
              tableLeftGroup.AddItem(i_vgrid);

              // Right-left column order after the moves: omr, admomr, bok, avd, obj from top to
              // bottom, each pair split by a SplitterItem.
              tableRightLeftGroup.AddItem(i_omr);
              tableRightLeftGroup.AddItem(splitter1_inner_left);
              tableRightLeftGroup.AddItem(i_admomr);
              tableRightLeftGroup.AddItem(splitter2_inner_left);

              tableRightLeftGroup.AddItem(i_bok);
              tableRightLeftGroup.AddItem(splitter3_inner_left);
              tableRightLeftGroup.AddItem(i_avd);
              tableRightLeftGroup.AddItem(splitter4_inner_left);
              tableRightLeftGroup.AddItem(i_obj);

              tableRightGroup.AddItem(tableRightLeftGroup);
              tableRightGroup.AddItem(splitter1_right);
              tableRightGroup.AddItem(i_priv);

              this.lc.Root.AddGroup(tableLeftGroup);
              this.lc.Root.AddItem(main_splitter);
              this.lc.Root.AddGroup(tableRightGroup);

              // Puts the role privileges grid to the right of the stacked column, with
              // splitter1_right between them.
              splitter1_right.Move(tableRightLeftGroup, DevExpress.XtraLayout.Utils.InsertType.Right);
              i_priv.Move(splitter1_right, DevExpress.XtraLayout.Utils.InsertType.Right);

              // Each Move places an item below the one before it, building the column one item at
              // a time.
              splitter1_inner_left.Move(i_omr, DevExpress.XtraLayout.Utils.InsertType.Bottom);
              i_admomr.Move(splitter1_inner_left, DevExpress.XtraLayout.Utils.InsertType.Bottom);
              splitter2_inner_left.Move(i_admomr, DevExpress.XtraLayout.Utils.InsertType.Bottom);
              i_bok.Move(splitter2_inner_left, DevExpress.XtraLayout.Utils.InsertType.Bottom);
              splitter3_inner_left.Move(i_bok, DevExpress.XtraLayout.Utils.InsertType.Bottom);
              i_avd.Move(splitter3_inner_left, DevExpress.XtraLayout.Utils.InsertType.Bottom);
              splitter4_inner_left.Move(i_avd, DevExpress.XtraLayout.Utils.InsertType.Bottom);
              i_obj.Move(splitter4_inner_left, DevExpress.XtraLayout.Utils.InsertType.Bottom);


              // Left group, main splitter, right group from left to right.
              main_splitter.Move(tableLeftGroup, DevExpress.XtraLayout.Utils.InsertType.Right);
              tableRightGroup.Move(main_splitter, DevExpress.XtraLayout.Utils.InsertType.Right);

              // check if module is included in current license
              i_admomr.Visibility = CheckVisible("ADMKODER") ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
              splitter1_inner_left.Visibility = CheckVisible("ADMKODER") ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
              i_bok.Visibility = CheckVisible("BOKER") ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
              splitter2_inner_left.Visibility = CheckVisible("BOKER") ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

              // Inner objects are closed first and lc last, so the root layout is computed once
              // with every child already finished.
              tableRightLeftGroup.EndInit();

              splitter4_inner_left.EndInit();
              splitter3_inner_left.EndInit();
              splitter2_inner_left.EndInit();
              splitter1_inner_left.EndInit();
              splitter1_right.EndInit();
              main_splitter.EndInit();
              tableRightGroup.EndInit();


              tableLeftGroup.EndInit();

              this.lc.EndInit();

              
              // Added after EndInit so the finished layout is placed into the panel.
              pan_main.Controls.Add(lc);

           }
           catch (DatabaseException ex)
           {
              cUserMessage.ShowMessage(ex.DatabaseMessage);
           }
        }

        /// <summary>
        /// Writes every pending change in _DataModel to the database. Open editors are closed and
        /// their values pushed into the DataRows first, otherwise an edit still in a cell would be
        /// missed by the HasChanges checks. The three phases run independently in the order delete,
        /// update, insert.
        /// </summary>
        public void Save()
        {
           try
           {
              // Commits the cell being edited in the vertical grid into the t11bruker row.
              vgrid.VerticalGridControl.CloseEditor();

              vgrid.VerticalGridControl.UpdateFocusedRecord();

              gridomr.MainView.CloseEditor();
              gridomr.MainView.UpdateCurrentRow();

              gridadmomr.MainView.CloseEditor();
              gridadmomr.MainView.UpdateCurrentRow();

              gridbok.MainView.CloseEditor();
              gridbok.MainView.UpdateCurrentRow();

              gridavd.MainView.CloseEditor();
              gridavd.MainView.UpdateCurrentRow();

              gridobj.MainView.CloseEditor();
              gridobj.MainView.UpdateCurrentRow();

              // Deletes run with t11bruker last, after every table holding rows for the same
              // brukerid.
              if (_DataModel.HasChanges(DataRowState.Deleted))
              {
                 HelpClasses.DeleteFromTable(this._DataModel, "isy_bruker_rettigheter");
                 HelpClasses.DeleteFromTable(this._DataModel, "t122bruk_a");
                 HelpClasses.DeleteFromTable(this._DataModel, "t122bruk_o_bok", "t122bruk_o");
                 HelpClasses.DeleteFromTable(this._DataModel, "t122bruk_o_adm", "t122bruk_o");
                 HelpClasses.DeleteFromTable(this._DataModel, "t122bruk_o");
                 HelpClasses.DeleteFromTable(this._DataModel, "t11bruker");
              }

              // Updates start with t11bruker, then the dependent tables.
              if (_DataModel.HasChanges(DataRowState.Modified))
              {
                 HelpClasses.UpdateTable(this._DataModel, "t11bruker");

                 HelpClasses.UpdateTable(this._DataModel, "t122bruk_o");
                 HelpClasses.UpdateTable(this._DataModel, "t122bruk_o_adm", "t122bruk_o");
                 HelpClasses.UpdateTable(this._DataModel, "t122bruk_o_bok", "t122bruk_o");
                 HelpClasses.UpdateTable(this._DataModel, "t122bruk_a");

                 HelpClasses.UpdateTable(this._DataModel, "isy_bruker_rettigheter");
              }

              // Inserts start with the user row so it exists before rows for the same brukerid are
              // inserted.
              if (_DataModel.HasChanges(DataRowState.Added))
              {
                 // check if dbuserid is filled with DB-user to be unique for automatical assignment to roles
                 if (_DataModel.Tables["t11bruker"].Rows[0].RowState == DataRowState.Added &&
                     _DataModel.Tables["t11bruker"].Rows[0]["dbuserid"].ToString().Length == 0)
                 {
                    // Fills an empty dbuserid on a new user with the current Oracle session user
                    // from dual.
                    _DataModel.Tables["t11bruker"].Rows[0]["dbuserid"] = HelpClasses.GetDBText("select user from dual");
                 }

                 HelpClasses.InsertIntoTable(this._DataModel, "t11bruker");
                 HelpClasses.InsertIntoTable(this._DataModel, "t122bruk_o");
                 HelpClasses.InsertIntoTable(this._DataModel, "t122bruk_o_adm", "t122bruk_o");
                 HelpClasses.InsertIntoTable(this._DataModel, "t122bruk_o_bok", "t122bruk_o");
                 HelpClasses.InsertIntoTable(this._DataModel, "t122bruk_a");
                 HelpClasses.InsertIntoTable(this._DataModel, "isy_bruker_rettigheter");
              }
           }
           catch (DatabaseException ex)
           {
              // Database errors show their database message; any other exception shows its Message
              // text.
              cUserMessage.ShowMessage(ex.DatabaseMessage);

           }
           catch (Exception ex)
           {
              cUserMessage.ShowMessage(ex.Message);
           }
        }



        /// <summary>
        /// Casts the event args to DevExpress ItemClickEventArgs and runs Save only for the item
        /// tagged "Save"; other tags do nothing here.
        /// </summary>
        private void det_tstr_ItemClicked(object sender, EventArgs e)
        {
           if (((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag.ToString() == "Save")
              Save();
        }

        /// <summary>
        /// Handles gridobj's toolbar: "NewRel" adds a row to isy_bruker_rettigheter, "Delete"
        /// removes the selected grid rows, and any other event type is ignored. New and deleted
        /// rows are written by the next Save through their row states.
        /// </summary>
        private void gridobj_jttoolbarclicked(object sender, EventArgs e)
        {
           cJTEventArgs evt = (cJTEventArgs)e;

           if (evt.EventType == "NewRel")
           {
              DataRow dr = this._DataModel.Tables["isy_bruker_rettigheter"].NewRow();
              // Copies brukerid from the first user row so the new rights row matches that user;
              // this needs a loaded user row.
              dr["brukerid"] = this._DataModel.Tables["t11bruker"].Rows[0]["brukerid"];
              this._DataModel.Tables["isy_bruker_rettigheter"].Rows.Add(dr);
           }
           else if (evt.EventType == "Delete")
              ((ColumnView)this.gridobj.MainView).DeleteSelectedRows();
        }


        /// <summary>
        /// Empty body; clean-up happens in Dispose.
        /// </summary>
        public void Close()
        {

        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; base.Dispose also disposes child
            // controls in the Controls collection.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
           components = new System.ComponentModel.Container();
           this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
    }
}
