using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// The reports, KPI charts and admin jobs, each from BehindLicence.Open("FENRIVIO")
    /// by what a user clicks: the ribbon's items, the navigator's modules of the setup data
    /// (Administrasjon, Måltall), their tree nodes and context menus, the forms' toolbars.
    /// </summary>
    public class ReportAdminClicksTests
    {
        // A statement run by the server's administrator (the users of the server).
        internal static void Root(string sql)
        {
            // (The stand-in is built first: a rebuild would drop the rows written before it.)
            DatabaseStandIn.EnsureStarted();
            var info = new System.Diagnostics.ProcessStartInfo("mariadb", DatabaseStandIn.Database) { UseShellExecute = false, RedirectStandardInput = true };
            using (var process = System.Diagnostics.Process.Start(info))
            {
                process.StandardInput.Write(sql);
                process.StandardInput.Close();
                process.WaitForExit();
            }
        }

        // A value read by the server's administrator (the window's connection is closed with it): the first column of the first row.
        internal static string Text(string sql)
        {
            var info = new System.Diagnostics.ProcessStartInfo("mariadb", "-N " + DatabaseStandIn.Database) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            using (var process = System.Diagnostics.Process.Start(info))
            {
                process.StandardInput.Write("set sql_mode = 'ORACLE'; " + sql + ";");
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                string line = output.Split('\n')[0];
                return line.Length == 0 ? null : line.Split('\t')[0];
            }
        }

        // The document texts of the plain preview windows of the reporting stand-in open now.
        static IEnumerable<string> Previews()
        {
            return Application.OpenForms.Cast<Form>().Where(f => f.Controls.Count == 1 && f.Controls[0] is TextBox && ((TextBox)f.Controls[0]).ReadOnly).Select(f => f.Controls[0].Text).ToList();
        }

        static void NoPrompts(BehindLicence start)
        {
            Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
        }

        // The grid's focused row typed as the user types: column, value.
        internal static void TypeInRow(QuadaNix.cJTDetailGridControl grid, int row, params string[] values)
        {
            var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
            view.FocusedRowHandle = row;
            for (int i = 0; i < values.Length; i += 2)
                view.SetRowCellValue(row, values[i], values[i + 1]);
        }

        // A field of the window typed and left (the field's binding takes the text when it is validated).
        internal static void Leave(Control window, string field, string value)
        {
            User.Type(window, field, value);
            Control control = All<Control>(window).First(c => c.Name == field);
            typeof(Control).GetMethod("OnValidating", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(control, new object[] { new System.ComponentModel.CancelEventArgs() });
        }

        static int RowOf(QuadaNix.cJTDetailGridControl grid, string column, string value)
        {
            var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
            return Enumerable.Range(0, view.RowCount).Single(i => view.GetDataRow(i)[column].ToString() == value);
        }

        /// <summary>
        /// Administrasjon → Brukere, its context menu's New_User, twice: the user id typed in the
        /// user's window (once with no name, once with the name "F Bruker En") and saved with the
        /// window's Save, the password given when it asks: each becomes a user of the program
        /// (t11bruker) and of the database (Oracle's create user, which the ODBC layer writes as
        /// MariaDB's).
        /// </summary>
        [Fact]
        public void AdminMakesTwoUsersOnceWithNoName()
        {
            string first = DatabaseStandIn.NewKey("F").ToUpper().Substring(0, 10);
            string second = DatabaseStandIn.NewKey("F").ToUpper().Substring(0, 10);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    foreach (var user in new[] { new[] { first, null }, new[] { second, "F Bruker En" } })
                    {
                        User.Node(main, "Brukere");
                        User.Menu(User.Tree(main), "New_User");
                        Assert.True(Application.OpenForms.OfType<SeldaNex.cObjectWindow>().Any(w => !w.IsDisposed), "no user's window; prompts: " + string.Join(" | ", start.Prompts));
                        var window = User.Window();
                        Leave(window, "txt_brukerid", user[0]);
                        if (user[1] != null)
                            Leave(window, "txt_navn", user[1]);
                        start.Answering<Form, object>(f => f.GetType().Name == "cJTInputBox", f =>
                        {
                            f.GetType().GetProperty("InputValue").SetValue(f, "pw" + user[0]);
                            Field<Button>(f, "btn_ok").PerformClick();
                        }, () => { User.Tool(window, "Save"); return null; });
                        NoPrompts(start);
                        window.Close();
                    }
                }
                Assert.Equal("-|F Bruker En", Text("select nvl(navn, '-') from t11bruker where brukerid = '" + first + "'") + "|" + Text("select navn from t11bruker where brukerid = '" + second + "'"));
                Assert.Equal("2", Text("select count(*) from dba_users where username in ('" + first + "', '" + second + "')"));
            }
            finally
            {
                Root("drop user if exists '" + first + "'@'%'; drop user if exists '" + second + "'@'%'; delete from t11bruker where brukerid in ('" + first + "', '" + second + "');");
            }
        }

        /// <summary>
        /// Administrasjon → Koder → Elementgrupper (the code form): two element groups added with
        /// the grid's NewRel, typed and saved with the ribbon's Save, are in objgrp.
        /// </summary>
        [Fact]
        public void AdminAddsTwoCodes()
        {
            string first = DatabaseStandIn.NewKey("G").Substring(0, 8);
            string second = DatabaseStandIn.NewKey("G").Substring(0, 8);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Koder", "Elementgrupper");
                    var grid = Field<QuadaNix.cJTDetailGridControl>(All<QuadaNix.cISYCodeForm>(User.Explorer(main)).Single(), "gridC_master");
                    foreach (string code in new[] { first, second })
                    {
                        User.Tool(grid, "NewRel");
                        var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                        TypeInRow(grid, view.FocusedRowHandle, "objgrp_code", code, "description_no", "Gruppe " + code);
                    }
                    User.Click(main, "Save");
                    NoPrompts(start);
                }
                Assert.Equal("2", Text("select count(*) from objgrp where objgrp_code in ('" + first + "', '" + second + "') and description_no = 'Gruppe ' || objgrp_code"));
            }
            finally
            {
                Root("delete from objgrp where objgrp_code in ('" + first + "', '" + second + "');");
            }
        }

        /// <summary>
        /// Administrasjon → Konfigurasjon → Parametere: a parameter's value changed in the grid
        /// and saved with the grid's Save is in jtparameters.
        /// </summary>
        [Fact]
        public void AdminChangesAParameter()
        {
            string name = DatabaseStandIn.NewKey("P");
            Root("insert into jtparameters (parametername, parametervalue, isytype, standard) values ('" + name + "', '1', 'ISYJT', 'J');");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Konfigurasjon", "Parametere");
                    var grid = Field<QuadaNix.cJTDetailGridControl>(All<QuadaNix.cJTSetupForm>(User.Explorer(main)).Single(), "gridC_master");
                    TypeInRow(grid, RowOf(grid, "parametername", name), "parametervalue", "2");
                    User.Tool(grid, "Save");
                    NoPrompts(start);
                }
                Assert.Equal("2", Text("select parametervalue from jtparameters where parametername = '" + name + "'"));
            }
            finally
            {
                Root("delete from jtparameters where parametername = '" + name + "';");
            }
        }

        /// <summary>
        /// The Admin tab's RunSQLCode: a statement typed in its window and run changes the rows it
        /// names and tells how many.
        /// </summary>
        [Fact]
        public void AdminRunsASql()
        {
            string name = DatabaseStandIn.NewKey("P");
            Root("insert into jtparameters (parametername, parametervalue) values ('" + name + "', '1');");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    start.Answering<QuadaNix.cJTRunSQL, object>(f => true, f =>
                    {
                        Field<DevExpress.XtraEditors.MemoEdit>(f, "memoEdit1").EditValue = "update jtparameters set parametervalue = '3' where parametername = '" + name + "'";
                        Field<DevExpress.XtraEditors.SimpleButton>(f, "simpleButton2").PerformClick();
                        f.Close();
                    }, () => { User.Click(main, "RunSQLCode"); return null; });
                    Assert.Equal(new[] { "MessageBoxForm: : 1 objekter behandlet" }, start.Prompts);
                }
                Assert.Equal("3", Text("select parametervalue from jtparameters where parametername = '" + name + "'"));
            }
            finally
            {
                Root("delete from jtparameters where parametername = '" + name + "';");
            }
        }

        /// <summary>
        /// A user data list whose query is stored in BRUKER_XML, saved short and then
        /// long again in SeldaNex's SQL window, opens again with the long query.
        /// </summary>
        [Fact]
        public void ALongQuerySavedAfterAShortOneOpensAgain()
        {
            long indeks = 1000000000L + DatabaseStandIn.NewNumber();
            string longsql = "select 1 from dual where 1 = 1" + string.Concat(Enumerable.Repeat(" and 1 = 1", 400));
            Root("insert into brukersporringer (brukerid, indeks, kategori, navn_no, sql_tekst) values ('DRAVORIA', " + indeks + ", 'USERL_LANG', 'Lang', 'select 1 from dual');");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var node = new WELDEBEX.cNodeType { NodeCode = indeks.ToString(), ObjectCategory = "USERQUERY", NodeType = "USERQUERY" };
                    foreach (string[] saves in new[] { new[] { longsql }, new[] { "select 2 from dual", longsql + " and 2 = 2" } })
                        using (var f = new SeldaNex.cJTRunSQL(node))
                            foreach (string sql in saves)
                            {
                                f.Show();
                                Field<DevExpress.XtraEditors.MemoEdit>(f, "memoEdit1").EditValue = sql;
                                Field<DevExpress.XtraEditors.SimpleButton>(f, "savedatalist").PerformClick();
                            }
                    using (var f = new SeldaNex.cJTRunSQL(node))
                        Assert.Equal(longsql + " and 2 = 2", Field<DevExpress.XtraEditors.MemoEdit>(f, "memoEdit1").EditValue);
                    NoPrompts(start);
                }
            }
            finally
            {
                Root("delete from bruker_xml where document in (select substring(sql_tekst, 18) from brukersporringer where indeks = " + indeks + " and sql_tekst like 'SavedInBrukerXML:%'); delete from brukersporringer where indeks = " + indeks + ";");
            }
        }

        /// <summary>
        /// The ribbon's GenerateKPI (the page of extra buttons) opens the window of the key figures,
        /// whose type (Arbeidsordrer per status) run writes the figures (jtmaltall, by the type's
        /// procedure); the navigator's Måltall then charts them (the program started again: a
        /// module's chart reads its figures when the navigator is built).
        /// </summary>
        [Fact]
        public void KpiFiguresAreGeneratedAndCharted()
        {
            string status = DatabaseStandIn.NewKey("S").Substring(0, 8);
            Root("insert into t24jobb_historikk (objectid, navn, status_k) values (" + DatabaseStandIn.NewNumber() + ", 'AO " + status + "', '" + status + "'), (" + DatabaseStandIn.NewNumber() + ", 'AO " + status + "', '" + status + "');");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    start.Answering<SeldaNex.cISYDravoRiaGenKPI, object>(f => true, f =>
                    {
                        Field<SeldaNex.cJTLookUpEdit>(f, "com_kpi").EditValue = "jobt_dbpk.genmaltall_aostatus";
                        User.Press(All<DevExpress.XtraEditors.SimpleButton>(f).First());
                        f.Close();
                    }, () => { User.Click(main, "GenerateKPI"); return null; });
                    NoPrompts(start);
                }
                Assert.Equal("2", Text("select verdi_tall from jtmaltall where mttype = 'AOSTATUS' and verdi_tekst_no = '" + status + "'"));
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var chart = All<GarnoVan.cJTKPIChart>(User.Module((SeldaNex.ISYMain)start.Form, "Måltall").ControlContainer).Single();
                    var figures = Assert.IsType<DataTable>(chart.DataSource);
                    Assert.Contains(figures.Rows.Cast<DataRow>(), r => r["verdi_tekst_no"].ToString() == status && Convert.ToInt32(r["verdi_tall"]) == 2);
                    Assert.Equal("Arbeidsordrer per status", chart.Titles[0].Text);
                }
            }
            finally
            {
                Root("delete from t24jobb_historikk where status_k = '" + status + "'; call jobt_dbpk.genmaltall_aostatus();");
            }
        }

        /// <summary>
        /// The Admin tab's ShowMyPageAdminTool (the my-page setup, ISYMain JTMyPageSetup): a user
        /// chosen and Vis oppsett pressed show a setup of each of the user's panels; the first one
        /// given a name, a kind and shown, and saved with the setup window's Save, is the user's
        /// panel (brukersporringer 111), which Hent oppsett for brukeren then shows under its name.
        /// </summary>
        [Fact]
        public void MyPageIsSetUp()
        {
            string name = DatabaseStandIn.NewKey("Snarveier");
            string user = DatabaseStandIn.NewKey("M").ToUpper().Substring(0, 10);
            Root("insert into t11bruker (objectid, brukerid, navn, status, type) values (" + DatabaseStandIn.NewNumber() + ", '" + user + "', 'Mia " + user + "', 'I', 'B');");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    List<string> shown = null;
                    start.Answering<SeldaNex.ISYMain, object>(f => true, setup =>
                    {
                        try
                        {
                            var page = All<QuadaNix.MyPageSetup>(setup).Single();
                            var buttons = All<SeldaNex.cJTButton>(page).ToList();
                            // (Vis oppsett before a user is chosen shows the setup of no one's panels.)
                            User.Press(buttons[0]);
                            Field<DevExpress.XtraEditors.BaseEdit>(page, "com_profile").EditValue = user;
                            User.Press(buttons[0]);
                            var item = All<QuadaNix.cJTMyPageItemSetup>(setup).First(i => Field<int>(i, "i_panelindeks") == 111);
                            Field<DevExpress.XtraEditors.CheckEdit>(item, "chb_show").Checked = true;
                            Field<DevExpress.XtraEditors.BaseEdit>(item, "navn").EditValue = name;
                            Field<DevExpress.XtraEditors.BaseEdit>(item, "com_type").EditValue = "SHORTCUTS";
                            User.Click(setup, "Save");
                            User.Press(buttons[1]);
                            shown = All<SeldaNex.cJTLabel>(All<QuadaNix.cJTHome>(User.Explorer(setup)).Single()).Select(l => l.Text.Trim()).ToList();
                        }
                        finally
                        {
                            setup.Close();
                        }
                    }, () => { User.Click(main, "ShowMyPageAdminTool"); return null; });
                    NoPrompts(start);
                    Assert.Contains(name, shown);
                }
                Assert.Equal("[shortcuts;PLASSERING;TEKST;w200:h200]", Text("select sql_tekst from brukersporringer where brukerid = '" + user + "' and indeks = 111"));
            }
            finally
            {
                Root("delete from brukersporringer where brukerid = '" + user + "'; delete from t11bruker where brukerid = '" + user + "';");
            }
        }

        // The list report that the ribbon's print item (Print_Selected, Print_All) gives: the
        // report wizard answered with a list report in a preview; the preview's text, the preview
        // then closed with its menu's Close.
        internal static string ListPrinted(BehindLicence start, SeldaNex.ISYMain main, string tag)
        {
            start.Answering<QuadaNix.cJTReportWizard, object>(f => true, wizard =>
            {
                Field<DevExpress.XtraEditors.RadioGroup>(wizard, "rg_repType").EditValue = "List";
                Field<DevExpress.XtraEditors.RadioGroup>(wizard, "rg_output").EditValue = "Preview";
                var steps = Field<DevExpress.XtraWizard.WizardControl>(wizard, "wizardControl1");
                for (int i = 0; i < 6 && !wizard.IsDisposed && wizard.DialogResult == DialogResult.None; i++)
                    Field<Button>(steps, "next").PerformClick();
            }, () => { User.Click(main, tag); return null; });
            Form preview = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Controls.Count == 1 && f.Controls[0] is TextBox && ((TextBox)f.Controls[0]).ReadOnly);
            Assert.True(preview != null, "no preview; prompts: " + string.Join(" | ", start.Prompts));
            string document = preview.Controls[0].Text;
            preview.Controls[0].ContextMenuStrip.Items[0].PerformClick();
            Assert.True(preview.IsDisposed, "the preview stays open");
            return document;
        }

        /// <summary>
        /// Anlegg's root lists the level 1 equipment: with one of two rows selected, the ribbon's
        /// Print_Selected prints (a list report, previewed) that row only, and Print_All every row.
        /// </summary>
        [Fact]
        public void ListAndSelectedRowArePrinted()
        {
            string first = DatabaseStandIn.NewKey("Liste");
            string second = DatabaseStandIn.NewKey("Liste");
            int[] objids = { DatabaseStandIn.NewNumber(), DatabaseStandIn.NewNumber() };
            Root("insert into utstyr (objid, parent_objid, navn, kategori, nivaa, k1, timestamp) values (" + objids[0] + ", 50, '" + first + "', 'U', 1, '" + first.Substring(0, 10) + "', 1), (" + objids[1] + ", 50, '" + second + "', 'U', 1, '" + second.Substring(0, 10) + "', 1);");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Anlegg");
                    User.Node(main, "Anlegg");
                    User.Row(User.List(main), first);
                    string selected = ListPrinted(start, main, "Print_Selected");
                    Assert.Contains(first, selected);
                    Assert.DoesNotContain(second, selected);
                    string all = ListPrinted(start, main, "Print_All");
                    Assert.Contains(first, all);
                    Assert.Contains(second, all);
                    NoPrompts(start);
                }
            }
            finally
            {
                Root("delete from utstyr where objid in (" + objids[0] + ", " + objids[1] + ");");
            }
        }

        /// <summary>
        /// A CAD-linked equipment (its object's handle and drawing, utstyr.cad_object_handle and
        /// fm_fsdraw_id) selected in Anlegg opens its drawing in the CAD view; an object picked
        /// there (the viewer's selection, as the drawing's pick gives it: the engine stand-in
        /// draws no entities to click) and the ribbon's ConnectCadToEquip, with an equipment
        /// double-clicked in the register that it opens, links that equipment to the object.
        /// </summary>
        [Fact]
        public void CadViewOfALinkedObjectLinksEquipment()
        {
            string key = DatabaseStandIn.NewKey("C");
            int drawing = DatabaseStandIn.NewNumber() % 100000000;
            int linked = DatabaseStandIn.NewNumber();
            int other = DatabaseStandIn.NewNumber();
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), key + ".dwg");
            System.IO.File.WriteAllText(file, "drawing");
            Root("insert into fsdraw (fsdraw_id, drawing_name, description) values (" + drawing + ", '" + file + "', 'Plan " + key + "');" +
                "insert into utstyr (objid, parent_objid, navn, kategori, nivaa, k1, timestamp, cad_object_handle, fm_fsdraw_id) values (" + linked + ", 50, 'Pumpe " + key + "', 'U', 1, '" + key + "', 1, '2A7F', " + drawing + ");" +
                "insert into utstyr (objid, parent_objid, navn, kategori, nivaa, k1, timestamp) values (" + other + ", 50, 'Vifte " + key + "', 'U', 1, 'V" + key.Substring(1) + "', 1);");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Anlegg");
                    User.Node(main, "Anlegg", linked.ToString());
                    var cad = All<QuadaNix.Egenskapsbilder.ISYCadControl>(User.Explorer(main)).FirstOrDefault();
                    Assert.True(cad != null, "no CAD view (view " + Field<string>(User.Explorer(main), "s_currentview") + "); prompts: " + string.Join(" | ", start.Prompts));
                    var viewer = All<GaldeVik.CadViewer>(cad).Single();
                    Assert.Equal(drawing.ToString(), Field<string>(viewer, "s_currentfile_id"));
                    viewer.UpdateSelection("2A7F", true);
                    start.Answering<SeldaNex.cLOV, object>(f => true, register =>
                    {
                        var tree = Field<SeldaNex.cLOVTree>(register, "jttreeview");
                        tree.Nodes[0].Expand();
                        tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => ((WELDEBEX.cNodeType)n.Tag).NodeCode == other.ToString());
                        typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(tree, new object[] { EventArgs.Empty });
                    }, () => { User.Click(main, "ConnectCadToEquip"); return null; });
                    NoPrompts(start);
                }
                Assert.Equal("2A7F|" + drawing, Text("select cad_object_handle || '|' || fm_fsdraw_id from utstyr where objid = " + other));
            }
            finally
            {
                System.IO.File.Delete(file);
                Root("delete from utstyr where objid in (" + linked + ", " + other + "); delete from fsdraw where fsdraw_id = " + drawing + ";");
            }
        }

        /// <summary>
        /// The ribbon's JTReports_Wizard: the report wizard's tree (the Rapporter root of the
        /// setup data) lists its reports; Anleggsoversikt chosen there and the wizard gone through
        /// to its end gives the report's preview over the outdoor elements.
        /// </summary>
        [Fact]
        public void ReportWizardRunsAReportChosenInItsTree()
        {
            string key = DatabaseStandIn.NewKey("R");
            string land = DatabaseStandIn.NewKey("L");
            Root("insert into proland (proland_code, description, objectid) values ('" + land + "', 'Park " + key + "', " + DatabaseStandIn.NewNumber() + ");" +
                "insert into objgrp (objgrp_code, description_no) values ('" + key + "', 'Gruppe " + key + "');" +
                "insert into objgrptype (objgrp_code, objgrp_type, description_no) values ('" + key + "', 'T1', 'Plen " + key + "');" +
                "insert into utstyr (objid, nivaa, kategori, utstyr_k, navn, proland_code, objgrp_code, objgrp_type, enhet, areal) values (" + DatabaseStandIn.NewNumber() + ", 5, 'UTEOBJ', '" + key + "', 'Plen " + key + "', '" + land + "', '" + key + "', 'T1', 'm2', 125.5);");
            string document = null;
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    start.Answering<SeldaNex.cJTSpecialReportWizard, object>(f => true, f =>
                    {
                        var tree = Field<SeldaNex.cJTTreeView>(f, "cTree");
                        tree.Nodes[0].Expand();
                        tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Anleggsoversikt");
                        var steps = Field<DevExpress.XtraWizard.WizardControl>(f, "wizardControl1");
                        for (int i = 0; i < 6 && !f.IsDisposed && f.DialogResult == DialogResult.None; i++)
                            All<Button>(steps).First(b => b.Text == steps.NextText || b.Text == steps.FinishText).PerformClick();
                    }, () =>
                    {
                        User.Click(main, "JTReports_Wizard");
                        // The report is made on a worker; its preview (the reporting stand-in's plain window) opens when it is done.
                        DateTime end = DateTime.Now.AddSeconds(30);
                        while ((document = Previews().FirstOrDefault()) == null && DateTime.Now < end)
                        {
                            Application.DoEvents();
                            System.Threading.Thread.Sleep(20);
                        }
                        foreach (Form preview in Application.OpenForms.Cast<Form>().Where(f => f.Controls.Count == 1 && f.Controls[0] is TextBox).ToArray())
                            preview.Close();
                        return null;
                    });
                    NoPrompts(start);
                }
                Assert.NotNull(document);
                Assert.Contains("Gruppe " + key + " - Plen " + key, document);
            }
            finally
            {
                Root("delete from utstyr where utstyr_k = '" + key + "'; delete from objgrptype where objgrp_code = '" + key + "'; delete from objgrp where objgrp_code = '" + key + "'; delete from proland where proland_code = '" + land + "';");
            }
        }
    }
}
