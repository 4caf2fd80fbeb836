/*
 * Loads one user's account row and privilege rows into a shared DataSet, shows them in a
 * DevExpress layout of one vertical grid and six detail grids, and writes edits back to the
 * database on Save. The constructor defines the in-memory tables, keys and one relation. It then
 * fills each table with a query on the user id. When the logged-in user is the database owner, it
 * also walks the user's database role grants recursively. Building the form only happens once
 * every load has succeeded. Save first pushes open editor values into the rows, then runs deletes,
 * updates and inserts table by table in a fixed order. Toolbar events route the Save click and the
 * add and delete actions of the object-privilege grid.
 */
#region Using directives

using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using DevExpress.XtraNavBar;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraScheduler;
using DevExpress.XtraBars;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraCharts;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using JTLib;
using WELDEBEX;
using JTDBConn;
using SeldaNex.ISYControls;
using JTUserMessage;
using QuadaNix;

#endregion

namespace SeldaNex.Egenskapsbilder
{
    /// <summary>
    /// Administration view for a single user, identified by the user id passed to the constructor;
    /// all grids share the one DataSet held in _DataModel.
    /// </summary>
    public class BrukerAdmin : XtraUserControl
    {
        #region Toolbar definition

        /// <summary>
        /// Top toolbar; its ItemClicked event is the only path to Save from the UI.
        /// </summary>
        cJTDevExToolStrip det_tstr;

        #endregion

        /// <summary>
        /// Fill-docked host panel; GenerateFormISY adds the layout control to it as its only child.
        /// </summary>
        cJTPanelControl pan_main;
        /// <summary>
        /// Left-hand editor bound to the single t11bruker row.
        /// </summary>
        QuadaNix.ISYControls.ISYVerticalGrid vgrid;
        cUser bruker;

        /// <summary>
        /// Root DevExpress layout that places the vertical grid, the splitters and the six grouped
        /// detail grids.
        /// </summary>
        LayoutControl lc;
        private cJTDetailGridControl gridpriv;
        private cJTDetailGridControl gridomr;
        private cJTDetailGridControl gridadmomr;
        private cJTDetailGridControl gridbok;
        private cJTDetailGridControl gridavd;
        private cJTDetailGridControl gridobj;
        /// <summary>
        /// Shared DataSet that every grid edits and that Save reads from; its table names must
        /// match the names used in the queries and in the HelpClasses calls.
        /// </summary>
        private DataSet _DataModel;

        /// <summary>
        /// Doubles each single quote so a value can sit inside a single-quoted SQL literal, e.g.
        /// ab'c becomes ab''c; a null value yields an empty literal instead of throwing.
        /// </summary>
        private static string SqlText(string s_value)
        {
            return s_value == null ? "" : s_value.Replace("'", "''");
        }

        /// <summary>
        /// Recursively records a database role and every role granted to it. Each role gets a row
        /// in isy_roller, its table privileges go into isy_roller_tabeller, and the chain of roles
        /// that led to it goes in parent_roles, nearest first. Trace: top role A granted to the
        /// user gives A with no parent_roles. A's granted role B gets "A". B's granted role C gets
        /// "B;A". A query failure is shown to the user and stops only this branch; the isy_roller
        /// row added before the failure stays.
        /// </summary>
        private void GetRolePrivs(DataRow drrole, string s_parentrole)
        {
            string s_ret = "OK";

            try
            {
                // Skips a role already present, so a role reached through two grant paths is
                // stored once, keeping its first chain, and the recursion stops on repeated
                // grants.
                if (_DataModel.Tables["isy_roller"].Select("rolle_navn = '" + drrole["rolle_navn"].ToString() + "'").Length == 0)
                {
                    DataRow dr = _DataModel.Tables["isy_roller"].NewRow();
                    dr["rolle_navn"] = drrole["rolle_navn"];
                    dr["beskrivelse"] = drrole["beskrivelse"];
                    if (s_parentrole.Length > 0)
                    {
                        dr["parent_roles"] = s_parentrole;
                    }
                    // The parent row must be in isy_roller before its privilege rows are loaded,
                    // because the TABELLERFORROLLER relation's foreign-key constraint rejects
                    // child rows without a parent.
                    _DataModel.Tables["isy_roller"].Rows.Add(dr);

                    // The role name is selected as a literal column so each privilege row carries
                    // rolle_navn, the key the relation joins on. The owner is upper-cased because
                    // the Oracle data dictionary stores unquoted names in upper case.
                    s_ret = cActiveConn.ActiveConn.GetDataSet(ref _DataModel, "isy_roller_tabeller", "select '" + SqlText(drrole["rolle_navn"].ToString()) + "' as rolle_navn, table_name as tabell_navn, privilege as rettighet " +
                                                                                                     "from dba_tab_privs " +
                                                                                                     "where owner = '" + cStartData.DBOwner.ToUpper() + "' " +
                                                                                                     "and grantee = '" + SqlText(drrole["rolle_navn"].ToString()) + "'");
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }

                    DataTable dtroles = new DataTable();
                    // The left outer join keeps granted roles that have no isy_roller description;
                    // their beskrivelse comes back null.
                    s_ret = cActiveConn.ActiveConn.GetDataTable(ref dtroles, "select d.granted_role as rolle_navn, r.beskrivelse from dba_role_privs d left outer join isy_roller r on d.granted_role = r.rolle_navn " +
                                                                             "where d.grantee = '" + SqlText(drrole["rolle_navn"].ToString()) + "'");
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }

                    // Builds the chain passed to the roles granted to this one: the current role
                    // is put in front of the chain it inherited.
                    if (s_parentrole.Length > 0)
                    {
                        s_parentrole = drrole["rolle_navn"].ToString() + ";" + s_parentrole;
                    }
                    else
                    {
                        s_parentrole = drrole["rolle_navn"].ToString();
                    }

                    foreach (DataRow drroles in dtroles.Rows)
                    {
                        GetRolePrivs(drroles, s_parentrole);
                    }
                }


            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
        }

        /// <summary>
        /// Decides whether a module's panel may be shown. Under the ISYPark application type, only
        /// the four listed modules can be visible, and then only if CheckModule allows them. Any
        /// other application type defers to CheckModule alone. Example: GenerateFormISY asks about
        /// ADMKODER and BOKER, neither of which is in the list, so under ISYPark both panels are
        /// always hidden.
        /// </summary>
        private bool CheckVisible(string s_module)
        {
            if (cStartData.JTAppType == "ISYPark")
            {
                if (s_module == "UTEANLEGG" ||
                   s_module == "JOBBORDRE" ||
                   s_module == "DOKUMENT" ||
                   s_module == "MEDIA")
                {
                    return cStartData.CheckModule(s_module);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return cStartData.CheckModule(s_module);
            }
        }

        // The container for the components.
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the data model for user s_user, loads it, then builds the form. Any cDBException
        /// during loading is shown as a message, and the rest of the loading and GenerateFormISY
        /// are skipped, so no layout is created.
        /// </summary>
        public BrukerAdmin(string s_user)
        {
            string s_ret = "OK";          // Return value from functions.

            try
            {
                // Required for Win Form Designer support
                this.InitializeComponent();

                //Organizes the main user interface.
                // -----------------------------------
                pan_main = new cJTPanelControl();
                pan_main.Name = "pan_main";
                pan_main.Dock = DockStyle.Fill;

                // The toolbar gets the active connection; its clicks arrive in
                // det_tstr_ItemClicked.
                det_tstr = new cJTDevExToolStrip(cActiveConn.ActiveConn, "FORM", "Get", null);
                det_tstr.Name = "det_tstr";
                det_tstr.ItemClicked += new EventHandler(det_tstr_ItemClicked);
                det_tstr.Dock = DockStyle.Top;

                _DataModel = new DataSet();

                _DataModel.Tables.Add(HelpClasses.CreateDataTable("t11bruker"));
                // Keyed on brukerid; Save and gridobj_jttoolbarclicked both read Rows[0] of this
                // table as the loaded user.
                _DataModel.Tables["t11bruker"].PrimaryKey = new DataColumn[1] { _DataModel.Tables["t11bruker"].Columns["brukerid"] };

                _DataModel.Tables.Add(HelpClasses.CreateDataTable("isy_roller"));
                // GetRolePrivs writes the role chain into parent_roles, so the column is added
                // here to give that write a target.
                _DataModel.Tables["isy_roller"].Columns.Add(new DataColumn("parent_roles", typeof(string)));
                _DataModel.Tables["isy_roller"].PrimaryKey = new DataColumn[1] { _DataModel.Tables["isy_roller"].Columns["rolle_navn"] };

                _DataModel.Tables.Add(HelpClasses.CreateDataTable("isy_roller_tabeller"));
                // Three-column key, because one role can hold several privileges on the same
                // table.
                _DataModel.Tables["isy_roller_tabeller"].PrimaryKey = new DataColumn[3] { _DataModel.Tables["isy_roller_tabeller"].Columns["rolle_navn"],
                                                                                          _DataModel.Tables["isy_roller_tabeller"].Columns["tabell_navn"],
                                                                                          _DataModel.Tables["isy_roller_tabeller"].Columns["rettighet"]};

                // Links each role to its table privileges; gridpriv is built over this relation by
                // its name TABELLERFORROLLER.
                _DataModel.Relations.Add(new DataRelation("TABELLERFORROLLER",
                                                          _DataModel.Tables["isy_roller"].Columns["rolle_navn"],
                                                          _DataModel.Tables["isy_roller_tabeller"].Columns["rolle_navn"]));


                // t122bruk_o and the two tables after it share the t122bruk_o definition but hold
                // different kategori values (U, ADM, D) loaded by separate queries. Save writes
                // the _adm and _bok copies back to t122bruk_o through the overloads that take the
                // database table name.
                _DataModel.Tables.Add(HelpClasses.CreateDataTable("t122bruk_o", "t122bruk_o"));
                // kategori is part of the key, so the same area can appear once per category.
                _DataModel.Tables["t122bruk_o"].PrimaryKey = new DataColumn[3] { _DataModel.Tables["t122bruk_o"].Columns["brukerid"],
                                                                                 _DataModel.Tables["t122bruk_o"].Columns["omrade_k"],
                                                                                 _DataModel.Tables["t122bruk_o"].Columns["kategori"]};


                _DataModel.Tables.Add(HelpClasses.CreateDataTable("t122bruk_o_adm", "t122bruk_o"));
                _DataModel.Tables["t122bruk_o_adm"].PrimaryKey = new DataColumn[3] { _DataModel.Tables["t122bruk_o_adm"].Columns["brukerid"],
                                                                                     _DataModel.Tables["t122bruk_o_adm"].Columns["omrade_k"],
                                                                                     _DataModel.Tables["t122bruk_o_adm"].Columns["kategori"]};


                _DataModel.Tables.Add(HelpClasses.CreateDataTable("t122bruk_o_bok", "t122bruk_o"));
                _DataModel.Tables["t122bruk_o_bok"].PrimaryKey = new DataColumn[3] { _DataModel.Tables["t122bruk_o_bok"].Columns["brukerid"],
                                                                                     _DataModel.Tables["t122bruk_o_bok"].Columns["omrade_k"],
                                                                                     _DataModel.Tables["t122bruk_o_bok"].Columns["kategori"]};

                _DataModel.Tables.Add(HelpClasses.CreateDataTable("t122bruk_a", "t122bruk_a"));
                _DataModel.Tables["t122bruk_a"].PrimaryKey = new DataColumn[2] { _DataModel.Tables["t122bruk_a"].Columns["brukerid"],
                                                                                 _DataModel.Tables["t122bruk_a"].Columns["jobbkat_k"]};


                _DataModel.Tables.Add(HelpClasses.CreateDataTable("isy_bruker_rettigheter"));
                // Five-column key: one user can hold several rights, values and fields on the same
                // table.
                _DataModel.Tables["isy_bruker_rettigheter"].PrimaryKey = new DataColumn[5] { _DataModel.Tables["isy_bruker_rettigheter"].Columns["brukerid"],
                                                                                             _DataModel.Tables["isy_bruker_rettigheter"].Columns["tabell_navn"],
                                                                                             _DataModel.Tables["isy_bruker_rettigheter"].Columns["felt_navn"],
                                                                                             _DataModel.Tables["isy_bruker_rettigheter"].Columns["verdi"],
                                                                                             _DataModel.Tables["isy_bruker_rettigheter"].Columns["rettighet"]};

                // Loads the user row; an unknown id leaves t11bruker empty rather than failing.
                s_ret = cActiveConn.ActiveConn.GetDataSet(ref _DataModel, "t11bruker", "select * from t11bruker where brukerid = '" + SqlText(s_user) + "'");
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }

                // Role lookup runs only when exactly one user row was found and the current login
                // matches the schema owner, compared in upper case.
                if (_DataModel.Tables["t11bruker"].Rows.Count == 1 && cStartData.JTUser == cStartData.DBOwner.ToUpper())
                {
                    string s_person = s_user;
                    // For users flagged J in osauthent, the roles are looked up under the name
                    // prefixed with the OS_AUTHENT_PREFIX parameter.
                    if (_DataModel.Tables["t11bruker"].Rows[0]["osauthent"].ToString() == "J")
                    {
                        s_person = cStartData.GetJTParameter("OS_AUTHENT_PREFIX") + s_user;
                    }
                    DataTable dtroles = new DataTable();
                    s_ret = cActiveConn.ActiveConn.GetDataTable(ref dtroles, "select d.granted_role as rolle_navn, r.beskrivelse from dba_role_privs d left outer join isy_roller r on d.granted_role = r.rolle_navn " +
                                                                             "where d.grantee = '" + SqlText(s_person) + "'");
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                    
                    // Each directly granted role starts a chain with no parent.
                    foreach (DataRow drroles in dtroles.Rows)
                    {
                        GetRolePrivs(drroles, "");
                    }
                    // Marks the role rows just added, and everything else loaded so far, as
                    // unchanged, so Save's HasChanges(Added) is not triggered by role data.
                    _DataModel.AcceptChanges();
                }



                // Each of the three area-category queries fills its own in-memory table from the
                // same database table, filtered on kategori.
                s_ret = cActiveConn.ActiveConn.GetDataSet(ref _DataModel, "t122bruk_o", "select * from t122bruk_o where kategori = 'U' and brukerid = '" + SqlText(s_user) + "'");
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }

                s_ret = cActiveConn.ActiveConn.GetDataSet(ref _DataModel, "t122bruk_o_adm", "select * from t122bruk_o where kategori = 'ADM' and  brukerid = '" + SqlText(s_user) + "'");
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }

                s_ret = cActiveConn.ActiveConn.GetDataSet(ref _DataModel, "t122bruk_o_bok", "select * from t122bruk_o where kategori = 'D' and  brukerid = '" + SqlText(s_user) + "'");
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }


                s_ret = cActiveConn.ActiveConn.GetDataSet(ref _DataModel, "t122bruk_a", "select * from t122bruk_a where brukerid = '" + SqlText(s_user) + "'");
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }


                s_ret = cActiveConn.ActiveConn.GetDataSet(ref _DataModel, "isy_bruker_rettigheter", "select * from isy_bruker_rettigheter where brukerid = '" + SqlText(s_user) + "'");
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }

                // Only reached when every load above succeeded.
                GenerateFormISY();

            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }

        }

        /// <summary>
        /// Creates the grids and arranges them. Each detail grid sits in its own XtraUserControl
        /// inside a titled GroupControl. The layout puts the vertical grid on the left and a
        /// splitter in the middle. On the right, a column of five grids with splitters between them
        /// is followed by the role-privilege grid. The layout control decides the final sizes and
        /// places; the Location values given to the group controls are replaced by it.
        /// </summary>
        private void GenerateFormISY()
        {
            try
            {

                vgrid = new QuadaNix.ISYControls.ISYVerticalGrid("BRUKERADMIN");
                vgrid.Name = "vgrid";
                vgrid.SetDataSource(_DataModel, "t11bruker");
                vgrid.Location = new Point(10, 10);
                vgrid.Size = new Size(450, 900);

                XtraUserControl xtctl = new XtraUserControl();
                xtctl.Name = "gridctl";
                // Role privileges are shown as a master-detail grid through the TABELLERFORROLLER
                // relation.
                gridpriv = new cJTDetailGridControl(ref _DataModel, "ISY_ROLLER", ref xtctl, "TABELLERFORROLLER", false, true);
                gridpriv.Name = "gridpriv";
                gridpriv.ShowGridGroupPanel = false;
                // gridpriv and gridobj do not handle their toolbars themselves; only gridobj has a
                // handler attached, gridobj_jttoolbarclicked.
                gridpriv.HandleToolbarEvent = false;
                xtctl.Dock = DockStyle.Fill;

                GroupControl grp = new GroupControl();
                grp.Name = "grp_priv";
                grp.Size = new Size(450, 180);
                grp.Location = new Point(470, 10);
                grp.Text = cJTApplicationText.GetUserMessage("TAB_PRIVS_TEXT");
                grp.Controls.Add(xtctl);


                XtraUserControl xtctl2 = new XtraUserControl();
                xtctl2.Name = "gridctl2";
                gridomr = new cJTDetailGridControl(ref _DataModel, "PRIV_O_U", ref xtctl2, null, false, true);
                gridomr.Name = "gridomr";
                gridomr.ShowGridGroupPanel = false;
                xtctl2.Dock = DockStyle.Fill;

                GroupControl grp2 = new GroupControl();
                grp2.Name = "grp_omr";
                grp2.Size = new Size(450, 180);
                grp2.Location = new Point(470, 10);
                grp2.Text = cJTApplicationText.GetMenuText("MAreaPriv");
                grp2.Controls.Add(xtctl2);

                XtraUserControl xtctl3 = new XtraUserControl();
                xtctl3.Name = "gridctl3";
                gridadmomr = new cJTDetailGridControl(ref _DataModel, "PRIV_O_ADM", ref xtctl3, null, false, true);
                gridadmomr.Name = "gridadmomr";
                gridadmomr.ShowGridGroupPanel = false;
                xtctl3.Dock = DockStyle.Fill;

                GroupControl grp3 = new GroupControl();
                grp3.Name = "grp_admomr";
                grp3.Size = new Size(450, 180);
                grp3.Location = new Point(470, 10);
                grp3.Text = cJTApplicationText.GetMenuText("MAdmAreaPriv");
                grp3.Controls.Add(xtctl3);

                XtraUserControl xtctl4 = new XtraUserControl();
                xtctl4.Name = "gridctl4";
                gridbok = new cJTDetailGridControl(ref _DataModel, "PRIV_O_BOK", ref xtctl4, null, false, true);
                gridbok.Name = "gridbok";
                gridbok.ShowGridGroupPanel = false;
                xtctl4.Dock = DockStyle.Fill;

                GroupControl grp4 = new GroupControl();
                grp4.Name = "grp_bok";
                grp4.Size = new Size(450, 180);
                grp4.Location = new Point(470, 10);
                grp4.Text = cJTApplicationText.GetMenuText("MBookPriv");
                grp4.Controls.Add(xtctl4);

                XtraUserControl xtctl5 = new XtraUserControl();
                xtctl5.Name = "gridctl5";
                gridavd = new cJTDetailGridControl(ref _DataModel, "PRIV_A", ref xtctl5, null, false, true);
                gridavd.Name = "gridavd";
                gridavd.ShowGridGroupPanel = false;
                xtctl5.Dock = DockStyle.Fill;

                GroupControl grp5 = new GroupControl();
                grp5.Name = "grp_avd";
                grp5.Size = new Size(450, 180);
                grp5.Location = new Point(470, 10);
                grp5.Text = cJTApplicationText.GetMenuText("MDepPriv");
                grp5.Controls.Add(xtctl5);

                XtraUserControl xtctl6 = new XtraUserControl();
                xtctl6.Name = "gridctl6";
                gridobj = new cJTDetailGridControl(ref _DataModel, "PRIV_OBJ", ref xtctl6, null, false, true);
                gridobj.Name = "gridobj";
                gridobj.ShowGridGroupPanel = false;
                gridobj.HandleToolbarEvent = false;
                gridobj.jttoolbarclicked += new EventHandler(this.gridobj_jttoolbarclicked);
                xtctl6.Dock = DockStyle.Fill;

                GroupControl grp6 = new GroupControl();
                grp6.Name = "grp_obj";
                grp6.Size = new Size(450, 180);
                grp6.Location = new Point(470, 10);
                grp6.Text = cJTApplicationText.GetMenuText("PRIVS_OTHER_OBJ");
                grp6.Controls.Add(xtctl6);

                // The toolbar is added after the fill panel, so WinForms docks it first, at the
                // top, and the panel fills the remaining space.
                Controls.Add(pan_main);
                Controls.Add(det_tstr);


                // Organizes the devExpress layout.
                lc = new LayoutControl();
                lc.Name = "Root layout";
                // BeginInit on the layout and its items holds back layout updates while items are
                // added and moved; the matching EndInit calls come after all moves and visibility
                // settings.
                lc.BeginInit();
                lc.Dock = DockStyle.Fill;

                // Create the main layout control groups (i.e., left and right groups).
                LayoutControlGroup lcgMain = new LayoutControlGroup();
                lcgMain.Name = "Left group";
                lcgMain.BeginInit();
                lcgMain.TextVisible = false;
                lcgMain.GroupBordersVisible = false;

                // Add the vertical grid control to the left group.
                LayoutControlItem lciVgrid = new LayoutControlItem();
                lciVgrid.Name = "Main Contract data";
                lciVgrid.Control = vgrid;
                lciVgrid.TextVisible = false;
                lciVgrid.MinSize = new Size(100, 100);
                lciVgrid.Size = new Size(450, 900);
                lciVgrid.SizeConstraintsType = SizeConstraintsType.Custom;

                // Create a splitter to position between the left and right groups.
                SplitterItem siMain = new SplitterItem();
                siMain.Name = "Main splitter";
                siMain.BeginInit();

                lcgMain.AddItem(lciVgrid);
                // The left group and main splitter are added to the root first; their side-by-side
                // placement is set by the Move calls further down.
                lc.Root.AddGroup(lcgMain);
                lc.Root.AddItem(siMain);

                // Create the main layout control groups (i.e., left and right groups) - RIGHT.
                LayoutControlGroup lcgMain2 = new LayoutControlGroup();
                lcgMain2.Name = "Right group";
                lcgMain2.BeginInit();
                lcgMain2.TextVisible = false;
                lcgMain2.GroupBordersVisible = false;

                LayoutControlGroup lcgInnerRight = new LayoutControlGroup();
                lcgInnerRight.Name = "Inner right group left";
                lcgInnerRight.BeginInit();
                lcgInnerRight.TextVisible = false;
                lcgInnerRight.GroupBordersVisible = false;

                SplitterItem siInnerRight1 = new SplitterItem();
                siInnerRight1.Name = "Splitter 1, right group";
                siInnerRight1.BeginInit();

                SplitterItem siInnerRight2 = new SplitterItem();
                siInnerRight2.Name = "Splitter 1, inner right group left";
                siInnerRight2.BeginInit();

                SplitterItem siInnerRight3 = new SplitterItem();
                siInnerRight3.Name = "Splitter 2, inner right group left";
                siInnerRight3.BeginInit();

                SplitterItem siInnerRight4 = new SplitterItem();
                siInnerRight4.Name = "Splitter 3, inner right group left";
                siInnerRight4.BeginInit();

                SplitterItem siInnerRight5 = new SplitterItem();
                siInnerRight5.Name = "Splitter 4, inner right group left";
                siInnerRight5.BeginInit();

                LayoutControlItem lciPriv = new LayoutControlItem();
                lciPriv.Name = "Privilege information";
                lciPriv.Control = grp;
                lciPriv.TextVisible = false;
                lciPriv.MinSize = new Size(100, 80);
                lciPriv.Size = new Size(450, 180);
                lciPriv.SizeConstraintsType = SizeConstraintsType.Custom;

                LayoutControlItem lciOmr = new LayoutControlItem();
                lciOmr.Name = "Area privilegies";
                lciOmr.Control = grp2;
                lciOmr.TextVisible = false;
                lciOmr.MinSize = new Size(100, 80);
                lciOmr.Size = new Size(450, 180);
                lciOmr.SizeConstraintsType = SizeConstraintsType.Custom;

                LayoutControlItem lciOmrAdm = new LayoutControlItem();
                lciOmrAdm.Name = "Admin Area privilegies";
                lciOmrAdm.Control = grp3;
                lciOmrAdm.TextVisible = false;
                lciOmrAdm.MinSize = new Size(100, 80);
                lciOmrAdm.Size = new Size(450, 180);
                lciOmrAdm.SizeConstraintsType = SizeConstraintsType.Custom;

                LayoutControlItem lciBok = new LayoutControlItem();
                lciBok.Name = "Book privilegies";
                lciBok.Control = grp4;
                lciBok.TextVisible = false;
                lciBok.MinSize = new Size(100, 80);
                lciBok.Size = new Size(450, 180);
                lciBok.SizeConstraintsType = SizeConstraintsType.Custom;

                LayoutControlItem lciAvd = new LayoutControlItem();
                lciAvd.Name = "Department privilegies";
                lciAvd.Control = grp5;
                lciAvd.TextVisible = false;
                lciAvd.MinSize = new Size(100, 80);
                lciAvd.Size = new Size(450, 180);
                lciAvd.SizeConstraintsType = SizeConstraintsType.Custom;

                LayoutControlItem lciObj = new LayoutControlItem();
                lciObj.Name = "Other object privilegies";
                lciObj.Control = grp6;
                lciObj.TextVisible = false;
                lciObj.MinSize = new Size(100, 80);
                lciObj.Size = new Size(450, 180);
                lciObj.SizeConstraintsType = SizeConstraintsType.Custom;

                // Items are added in display order; the Move calls below then stack each splitter
                // below the previous grid and the next grid below that splitter.
                lcgInnerRight.AddItem(lciOmr);
                lcgInnerRight.AddItem(siInnerRight2);
                lcgInnerRight.AddItem(lciOmrAdm);
                lcgInnerRight.AddItem(siInnerRight3);
                lcgInnerRight.AddItem(lciBok);
                lcgInnerRight.AddItem(siInnerRight4);
                lcgInnerRight.AddItem(lciAvd);
                lcgInnerRight.AddItem(siInnerRight5);
                lcgInnerRight.AddItem(lciObj);

                lcgMain2.AddItem(lcgInnerRight);
                lcgMain2.AddItem(siInnerRight1);
                lcgMain2.AddItem(lciPriv);
                lc.Root.AddGroup(lcgMain2);

                // Puts the role-privilege group to the right of the five-grid column, with a
                // splitter between them.
                siInnerRight1.Move(lcgInnerRight, InsertType.Right);
                lciPriv.Move(siInnerRight1, InsertType.Right);


                siInnerRight2.Move(lciOmr, InsertType.Bottom);
                lciOmrAdm.Move(siInnerRight2, InsertType.Bottom);

                siInnerRight3.Move(lciOmrAdm, InsertType.Bottom);
                lciBok.Move(siInnerRight3, InsertType.Bottom);

                siInnerRight4.Move(lciBok, InsertType.Bottom);
                lciAvd.Move(siInnerRight4, InsertType.Bottom);

                siInnerRight5.Move(lciAvd, InsertType.Bottom);
                lciObj.Move(siInnerRight5, InsertType.Bottom);

                // Places the right group beside the left group, with the main splitter between
                // them.
                siMain.Move(lcgMain, InsertType.Right);
                lcgMain2.Move(siMain, InsertType.Right);
                
                // Each hidden grid's splitter is hidden with it, so no empty gap or stray splitter
                // is left in the column.
                lciOmrAdm.Visibility = CheckVisible("ADMKODER") ? LayoutVisibility.Always : LayoutVisibility.Never;
                siInnerRight2.Visibility = CheckVisible("ADMKODER") ? LayoutVisibility.Always : LayoutVisibility.Never;
                lciBok.Visibility = CheckVisible("BOKER") ? LayoutVisibility.Always : LayoutVisibility.Never;
                siInnerRight3.Visibility = CheckVisible("BOKER") ? LayoutVisibility.Always : LayoutVisibility.Never;

                lcgInnerRight.EndInit();
                siInnerRight5.EndInit();
                siInnerRight4.EndInit();
                siInnerRight3.EndInit();
                siInnerRight2.EndInit();
                siInnerRight1.EndInit();
                siMain.EndInit();
                lcgMain2.EndInit();
                lcgMain.EndInit();
                lc.EndInit();

                pan_main.Controls.Add(lc);
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }

        }

        /// <summary>
        /// Writes all pending changes of the DataSet to the database. Errors from the database
        /// layer and any other exception are shown as messages, not thrown.
        /// </summary>
        public void Save()
        {
            string s_ret = "OK";          // Return value from functions.

            try
            {

                // Ends any open cell edit and commits the focused record, so values still in an
                // editor reach the DataRows before HasChanges is checked.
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

                // Deletes run on child tables first and on t11bruker last. Updates and inserts run
                // on t11bruker first. This way a user row is never removed before, or added after,
                // the rows that carry its brukerid.
                if (_DataModel.HasChanges(DataRowState.Deleted))
                {
                    HelpClasses.DeleteFromTable(_DataModel, "isy_bruker_rettigheter");
                    HelpClasses.DeleteFromTable(_DataModel, "t122bruk_a");
                    HelpClasses.DeleteFromTable(_DataModel, "t122bruk_o_bok", "t122bruk_o", null, null); 
                    HelpClasses.DeleteFromTable(_DataModel, "t122bruk_o_adm", "t122bruk_o", null, null); 
                    HelpClasses.DeleteFromTable(_DataModel, "t122bruk_o");
                    HelpClasses.DeleteFromTable(_DataModel, "t11bruker");
                }

                if (_DataModel.HasChanges(DataRowState.Modified))
                {
                    HelpClasses.UpdateTable(_DataModel, "t11bruker"); 
                    HelpClasses.UpdateTable(_DataModel, "t122bruk_o");
                    HelpClasses.UpdateTable(_DataModel, "t122bruk_o_adm", "t122bruk_o", null, null); 
                    HelpClasses.UpdateTable(_DataModel, "t122bruk_o_bok", "t122bruk_o", null, null); 
                    HelpClasses.UpdateTable(_DataModel, "t122bruk_a"); 
                    HelpClasses.UpdateTable(_DataModel, "isy_bruker_rettigheter");
                }

                // HasChanges covers the whole DataSet, so once any table has added rows, every
                // insert call below runs.
                if (_DataModel.HasChanges(DataRowState.Added))
                {
                    // A newly added user row with no dbuserid gets the database session user
                    // returned by Oracle's select user from dual.
                    if (_DataModel.Tables["t11bruker"].Rows[0].RowState == DataRowState.Added)
                    {
                        if (_DataModel.Tables["t11bruker"].Rows[0]["dbuserid"].ToString().Length == 0)
                        {
                            _DataModel.Tables["t11bruker"].Rows[0]["dbuserid"] = HelpClasses.GetDBText("select user from dual");
                        }
                    }
                    HelpClasses.InsertIntoTable(_DataModel, "t11bruker"); 
                    HelpClasses.InsertIntoTable(_DataModel, "t122bruk_o");
                    HelpClasses.InsertIntoTable(_DataModel, "t122bruk_o_adm", "t122bruk_o", null, null); 
                    HelpClasses.InsertIntoTable(_DataModel, "t122bruk_o_bok", "t122bruk_o", null, null); 
                    HelpClasses.InsertIntoTable(_DataModel, "t122bruk_a");
                    HelpClasses.InsertIntoTable(_DataModel, "isy_bruker_rettigheter");
                }


            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception a)
            {
                cUserMessage.ShowMessage(a.Message);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Handles toolbar clicks by the item's Tag; only Save has an action, and other tags are
        /// ignored. The EventArgs is cast to the DevExpress ItemClickEventArgs.
        /// </summary>
        private void det_tstr_ItemClicked(object sender, System.EventArgs e)
        {
            string s_item = ((ItemClickEventArgs)e).Item.Tag.ToString();

            if (s_item == "Save")
            {
                this.Save();
            }
        }

        /// <summary>
        /// Handles the object-privilege grid's own toolbar. NewRel adds an isy_bruker_rettigheter
        /// row whose brukerid is taken from the loaded user row. Delete marks the selected grid
        /// rows as deleted, and Save's delete pass picks them up.
        /// </summary>
        private void gridobj_jttoolbarclicked(object sender, EventArgs e)
        {
            FDVSQL.cJTEventArgs jte = (FDVSQL.cJTEventArgs)e;
            if (jte.EventType == "NewRel")
            {
                DataRow dr = _DataModel.Tables["isy_bruker_rettigheter"].NewRow();
                dr["brukerid"] = _DataModel.Tables["t11bruker"].Rows[0]["brukerid"];
                _DataModel.Tables["isy_bruker_rettigheter"].Rows.Add(dr);
            }
            else if (jte.EventType == "Delete")
            {
                gridobj.MainView.DeleteSelectedRows();
            }
        }

        public void Close()
        {
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose, not from a finalizer.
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
            // 
            // BrukerAdmin
            // 
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

        }
        #endregion
    }
}
