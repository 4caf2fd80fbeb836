/*
 * Drives the application's administration and property screens the way a user clicks them, through
 * the User helpers, and checks both the forms that appear and the rows that reach the database.
 * Each test opens a session with BehindLicence.Open("FENRIVIO") in a using block, selects a module
 * and tree nodes, then finds the shown form by type under the explorer or under the admin panel's
 * pan_detail control. Any entry in the session's Prompts list counts as a failure. Test rows get
 * keys from DatabaseStandIn.NewKey, are counted with Text after the session is disposed, and are
 * deleted through Root in a finally block, so cleanup runs even when an assertion fails.
 */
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
    /// The administration, KPI and BIM items, each from BehindLicence.Open("FENRIVIO") by
    /// what a user clicks: the admin tree's nodes (Administrasjon), their forms' toolbars.
    /// </summary>
    public class AdminReachTests
    {
        /// <summary>
        /// Root runs the cleanup statements; Text reads one value back as a string, so counts are
        /// compared with "2" or "1" rather than numbers.
        /// </summary>
        static void Root(string sql) => ReportAdminClicksTests.Root(sql);

        static string Text(string sql) => ReportAdminClicksTests.Text(sql);

        static QuadaNix.cJTAdminPanel Admin(Control main)
        {
            // Single throws when the explorer holds no admin panel or more than one, so every
            // caller needs exactly one cJTAdminPanel open.
            return All<QuadaNix.cJTAdminPanel>(User.Explorer(main)).Single();
        }

        /// <summary>
        /// Administrasjon: the code lists and setup forms that the admin panel opens (the
        /// condition lists, the areas, the generic code form, the customer setup, the
        /// qualifications) have their nodes, and a click on each shows its form, with no message.
        /// </summary>
        [Fact]
        public void AdminTreeOpensEveryForm()
        {
            // Each entry is the parent node, the child node and the type name expected in
            // pan_detail; six nodes share cConditionList, so only the node path tells them apart.
            var forms = new[]
            {
                new[] { "Koder", "Telleverk", "cConditionList" }, new[] { "Koder", "Målinger", "cConditionList" },
                new[] { "Koder", "Måletyper", "cConditionList" }, new[] { "Koder", "Tilstandsparametere", "cConditionList" },
                new[] { "Koder", "Konsepter", "cConditionList" }, new[] { "Koder", "Måleparametere", "cConditionList" },
                new[] { "Koder", "Områder", "cRCMAreasForm" }, new[] { "Koder", "Jobbkategorier", "cCodeForm" },
                new[] { "Konfigurasjon", "Kundeoppsett", "cCustomerSetup" }, new[] { "Konfigurasjon", "Kvalifikasjoner", "cQualificationsForm" },
            };
            // Failures are collected instead of asserted one at a time, so one run reports every
            // node that fails rather than stopping at the first.
            var missed = new List<string>();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Administrasjon");
                foreach (var form in forms)
                {
                    // Clearing before each node ties any prompt counted below to that node alone.
                    start.Prompts.Clear();
                    try
                    {
                        User.Node(main, form[0], form[1]);
                        var panel = Field<Control>(Admin(main), "pan_detail");
                        // A form counts only if its type name matches and it is not disposed,
                        // because a form from an earlier node can still sit in the panel's
                        // controls. A match still fails when a prompt appeared; the entry then
                        // lists every control type in the panel and the prompts.
                        if (!panel.Controls.Cast<Control>().Any(c => c.GetType().Name == form[2] && !c.IsDisposed) || start.Prompts.Count > 0)
                            missed.Add(form[1] + ": " + string.Join(",", panel.Controls.Cast<Control>().Select(c => c.GetType().Name)) + " " + string.Join(" | ", start.Prompts));
                    }
                    catch (Exception e)
                    {
                        // An exception from the click or from Field is recorded, and the loop goes
                        // on to the next node.
                        missed.Add(form[1] + ": " + e.Message);
                    }
                }
            }
            // All entries are joined with newlines, so the failure message shows one node per
            // line.
            Assert.True(missed.Count == 0, string.Join("\n", missed));
        }

        /// <summary>
        /// Konfigurasjon → Måltall: the grid lists the key-figure types (jtmaltallstyper); two
        /// types added with the grid's Ny, typed and saved with the ribbon's Save, are in the table.
        /// </summary>
        [Fact]
        public void KeyFigureSetupListsAndAddsTypes()
        {
            // Both keys are cut to their first ten characters, so NewKey must return at least ten
            // or Substring throws.
            string first = DatabaseStandIn.NewKey("T").Substring(0, 10), second = DatabaseStandIn.NewKey("T").Substring(0, 10);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Konfigurasjon", "Måltall");
                    // The setup must be the only cJTMaltallSetup under the admin panel, and its
                    // grid is picked by the name JTMT.
                    var grid = All<QuadaNix.cJTDetailGridControl>(All<QuadaNix.cJTMaltallSetup>(Admin(main)).Single()).Single(g => g.Name == "JTMT");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                    // AOSTATUS must already be listed before anything is added, which proves the
                    // grid was filled from jtmaltallstyper.
                    Assert.Contains(Enumerable.Range(0, view.RowCount), r => view.GetRowCellValue(r, "mttype").ToString() == "AOSTATUS");
                    foreach (string type in new[] { first, second })
                    {
                        // NewRel adds a row and focuses it, so FocusedRowHandle on the next line
                        // points at the new row; TypeInRow then takes column and value pairs.
                        User.Tool(grid, "NewRel");
                        ReportAdminClicksTests.TypeInRow(grid, view.FocusedRowHandle, "mttype", type, "beskrivelse_no", "Type " + type);
                    }
                    // One ribbon Save stores both new rows together.
                    User.Click(main, "Save");
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                }
                // The condition beskrivelse_no = 'Type ' || mttype checks that each row kept its
                // own description; a key such as T123456789 must carry 'Type T123456789'.
                Assert.Equal("2", Text("select count(*) from jtmaltallstyper where mttype in ('" + first + "', '" + second + "') and beskrivelse_no = 'Type ' || mttype"));
            }
            finally
            {
                // Deleting by the two keys runs whether or not the rows were saved; keys never
                // inserted match nothing.
                Root("delete from jtmaltallstyper where mttype in ('" + first + "', '" + second + "');");
            }
        }

        /// <summary>
        /// Konfigurasjon → Kvalifikasjoner: two courses added with the grid's Ny, typed and saved
        /// with the ribbon's Save, are in t226kurs.
        /// </summary>
        [Fact]
        public void QualificationsGetTwoCourses()
        {
            string first = DatabaseStandIn.NewKey("K").Substring(0, 10), second = DatabaseStandIn.NewKey("K").Substring(0, 10);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Konfigurasjon", "Kvalifikasjoner");
                    // Single skips forms already disposed; First takes the first grid named
                    // QUALIFICATIONS if the form holds more than one.
                    var grid = All<QuadaNix.cJTDetailGridControl>(All<QuadaNix.cQualificationsForm>(Admin(main)).Single(f => !f.IsDisposed)).First(g => g.Name == "QUALIFICATIONS");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                    foreach (string course in new[] { first, second })
                    {
                        User.Tool(grid, "NewRel");
                        // kategori is fixed to "K" for both courses; only the key and description
                        // vary.
                        ReportAdminClicksTests.TypeInRow(grid, view.FocusedRowHandle, "kurs_k", course, "kategori", "K", "beskrivelse_no", "Kurs " + course);
                    }
                    User.Click(main, "Save");
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                }
                // Counts both courses and checks each description against its own kurs_k, as in
                // the key-figure test.
                Assert.Equal("2", Text("select count(*) from t226kurs where kurs_k in ('" + first + "', '" + second + "') and beskrivelse_no = 'Kurs ' || kurs_k"));
            }
            finally
            {
                Root("delete from t226kurs where kurs_k in ('" + first + "', '" + second + "');");
            }
        }

        // A key pressed in the grid (its table has the focus), as the keyboard delivers it.
        internal static void Key(QuadaNix.cJTDetailGridControl grid, Keys key)
        {
            // The first DataGridView inside the grid control is taken as the table that receives
            // the key.
            var table = All<DataGridView>(grid).First();
            // OnKeyDown is protected on Control, so it is called through reflection, which runs
            // the table's KeyDown handling without real focus or keyboard input.
            typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(table, new object[] { new KeyEventArgs(key) });
        }

        /// <summary>
        /// Konfigurasjon → Parametere: two parameters added with the grid's F6 (a new row), typed
        /// and saved with the grid's Save, are in jtparameters.
        /// </summary>
        [Fact]
        public void ParametersGetTwoNewRows()
        {
            // These keys are not shortened, unlike the other tests.
            string first = DatabaseStandIn.NewKey("P"), second = DatabaseStandIn.NewKey("P");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Konfigurasjon", "Parametere");
                    // This form is found under the explorer rather than the admin panel, and its
                    // grid is read from the field gridC_master.
                    var grid = Field<QuadaNix.cJTDetailGridControl>(All<QuadaNix.cJTSetupForm>(User.Explorer(main)).Single(), "gridC_master");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                    foreach (string name in new[] { first, second })
                    {
                        // The row count before F6 lets the assertion prove that the key added
                        // exactly one row; a missing row reports the prompts.
                        int rows = view.RowCount;
                        Key(grid, Keys.F6);
                        Assert.True(view.RowCount == rows + 1, "no new row; prompts: " + string.Join(" | ", start.Prompts));
                        ReportAdminClicksTests.TypeInRow(grid, view.FocusedRowHandle, "parametername", name, "parametervalue", "v" + name);
                    }
                    // Saved with the grid's own Save tool, not the ribbon's.
                    User.Tool(grid, "Save");
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                }
                // Each parametervalue must be 'v' followed by its own parametername, as typed
                // above.
                Assert.Equal("2", Text("select count(*) from jtparameters where parametername in ('" + first + "', '" + second + "') and parametervalue = 'v' || parametername"));
            }
            finally
            {
                Root("delete from jtparameters where parametername in ('" + first + "', '" + second + "');");
            }
        }

        /// <summary>
        /// Administrasjon → Brukere lists the database's owner, whose node shows its user form;
        /// two profiles made with the menu's New_Profile and saved are listed there too.
        /// </summary>
        [Fact]
        public void UsersListTheOwnerAndTwoProfiles()
        {
            // Ids are upper-cased before cutting to ten characters, so the SQL check and cleanup
            // compare the same text that was typed.
            string first = DatabaseStandIn.NewKey("R").ToUpper().Substring(0, 10), second = DatabaseStandIn.NewKey("R").ToUpper().Substring(0, 10);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    foreach (string profile in new[] { first, second })
                    {
                        // Brukere is selected again each round so the New_Profile menu acts on
                        // that node.
                        User.Node(main, "Brukere");
                        User.Menu(User.Tree(main), "New_Profile");
                        var window = User.Window();
                        foreach (var field in new[] { new[] { "txt_brukerid", profile }, new[] { "txt_navn", "Profil " + profile } })
                        {
                            User.Type(window, field[0], field[1]);
                            // OnValidating is called through reflection on the named field with a
                            // fresh CancelEventArgs, running its validation as if focus had left
                            // it after typing.
                            typeof(Control).GetMethod("OnValidating", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(All<Control>(window).First(c => c.Name == field[0]), new object[] { new System.ComponentModel.CancelEventArgs() });
                        }
                        // While Save runs, any cJTInputBox that opens is closed at once, so the
                        // save does not wait for input; other forms are left alone.
                        start.Answering<Form, object>(f => f.GetType().Name == "cJTInputBox", f => f.Close(), () => { User.Tool(window, "Save"); return null; });
                        Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                        // Closing the window lets the next round open a fresh one.
                        window.Close();
                    }
                    // The owner's node text is its id followed by " - Databasens eier".
                    User.Node(main, "Brukere", "DRAVORIA - Databasens eier");
                    // LastOrDefault with !IsDisposed picks the newest live user form, since forms
                    // from earlier clicks may remain.
                    var form = All<QuadaNix.cUserForm>(User.Explorer(main)).LastOrDefault(f => !f.IsDisposed);
                    Assert.True(form != null && start.Prompts.Count == 0, "no user form; prompts: " + string.Join(" | ", start.Prompts));
                    // The owner's form must load its own row, whose brukerid is DRAVORIA.
                    Assert.Equal("DRAVORIA", form.FormDataSet.Tables["t11bruker"].Rows[0]["brukerid"].ToString());
                    // The profiles are reached by the text 'Profil ' plus their id, the name typed
                    // into txt_navn; no form is checked for them.
                    User.Node(main, "Brukere", "Profil " + first);
                    User.Node(main, "Brukere", "Profil " + second);
                }
                // type = 'P' marks the rows saved as profiles rather than users.
                Assert.Equal("2", Text("select count(*) from t11bruker where brukerid in ('" + first + "', '" + second + "') and type = 'P'"));
            }
            finally
            {
                Root("delete from t11bruker where brukerid in ('" + first + "', '" + second + "');");
            }
        }

        /// <summary>
        /// Eiendommer → Alle eiendommer → a property → each of its two buildings whose BIM model
        /// is stored (probld.bim_model_id): with the ribbon's ShowObjFolders on, the building's
        /// folder BIM-modell opens the BIM view on its model.
        /// </summary>
        [Fact]
        public void BuildingsBimFolderOpensTheBimView()
        {
            string pro = DatabaseStandIn.NewKey("P");
            var buildings = new[] { DatabaseStandIn.NewKey("B"), DatabaseStandIn.NewKey("B") };
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var conn = JTDBConn.cActiveConn.ActiveConn;
                    // Insert takes triples of column, type and value; objid gets a new number for
                    // each row.
                    DatabaseStandIn.Insert(conn, "pro", "pro_code", "varchar2", pro, "name", "varchar2", "Eiendom " + pro, "objid", "int", DatabaseStandIn.NewNumber());
                    foreach (string bld in buildings)
                    {
                        int doc = DatabaseStandIn.NewNumber();
                        // An empty IFCDocument saved to memory supplies the bytes stored as the
                        // model.
                        byte[] model = new CommonLibraries.NorbeVo.IFCModel.IFCDocument().SaveToMemoryStream().ToArray();
                        // The four NewParameterValue calls fill the four ? placeholders in order,
                        // on the command named "Insert"; the blob's size is model.Length.
                        conn.NewInsertCommand("insert into documents (document, format, filename, data) values (?, ?, ?, ?)");
                        conn.NewParameterValue("Insert", "document", "int", 255, doc);
                        conn.NewParameterValue("Insert", "format", "varchar2", 255, "isd");
                        conn.NewParameterValue("Insert", "filename", "varchar2", 255, bld + ".isd");
                        conn.NewParameterValue("Insert", "data", "blob", model.Length, model);
                        int rows = 0;
                        // The insert must report "OK"; rows receives the affected count but is not
                        // checked.
                        Assert.Equal("OK", conn.ExecuteInsertSQL(ref rows));
                        // bim_model_id = doc links the building to the documents row inserted just
                        // above.
                        DatabaseStandIn.Insert(conn, "probld", "probld_code", "varchar2", bld, "pro_code", "varchar2", pro, "name", "varchar2", "Bygg " + bld, "objid", "int", DatabaseStandIn.NewNumber(), "bim_model_id", "int", doc);
                    }
                    var main = (SeldaNex.ISYMain)start.Form;
                    // ShowObjFolders is switched on before the module opens, so buildings show
                    // folder nodes such as BIM-modell.
                    User.Click(main, "ShowObjFolders");
                    User.Module(main, "Eiendommer");
                    foreach (string bld in buildings)
                    {
                        // The path runs from the property list through the property and building
                        // keys to the folder named after the building's name.
                        User.Node(main, "Alle eiendommer", pro, bld, "BIM-modell for Bygg " + bld);
                        var bim = All<CommonLibraries.NorbeVo.View.NorbeVoForm>(User.Explorer(main)).FirstOrDefault();
                        // A BIM view without a Document means the model was not loaded, so both
                        // must hold for each building.
                        Assert.True(bim != null && bim.Document != null, bld + ": no BIM view; prompts: " + string.Join(" | ", start.Prompts));
                    }
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                }
            }
            finally
            {
                // Buildings are deleted before their property because both are selected by
                // pro_code.
                Root("delete from probld where pro_code = '" + pro + "'; delete from pro where pro_code = '" + pro + "';");
            }
        }

        /// <summary>
        /// Koder → Leieparametere: the rental parameters' form opens on leaparam's one row (id 1,
        /// which the panel makes), with no message, and the ribbon's Save keeps it.
        /// </summary>
        [Fact]
        public void LeaseParametersOpenOnTheirRow()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Administrasjon");
                User.Node(main, "Koder", "Leieparametere");
                // SingleOrDefault with !IsDisposed returns the one live cObjectForm, or null,
                // which the next assertion reports with the prompts.
                var form = Field<Control>(Admin(main), "pan_detail").Controls.OfType<QuadaNix.cObjectForm>().SingleOrDefault(f => !f.IsDisposed);
                Assert.True(form != null, "no form; prompts: " + string.Join(" | ", start.Prompts));
                // The form's first leaparam row must have id 1.
                Assert.Equal("1", form.FormDataSet.Tables["leaparam"].Rows[0]["leaparam_id"].ToString());
                User.Click(main, "Save");
                Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
            }
            // Exactly one row with id 1 must exist after Save; nothing is deleted because the test
            // adds no row.
            Assert.Equal("1", Text("select count(*) from leaparam where leaparam_id = 1"));
        }

        /// <summary>
        /// Koder → Tekstarkiv: two texts added with the grid's Ny, typed (code, type, heading) and
        /// saved with the ribbon's Save are in t52tekst_arkiv; the first one's rich text, typed
        /// in the TEKST field, is stored as the row is left for the second and saved.
        /// </summary>
        [Fact]
        public void TextArchiveGetsTwoTexts()
        {
            string first = DatabaseStandIn.NewKey("T").Substring(0, 10), second = DatabaseStandIn.NewKey("T").Substring(0, 10);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Koder", "Tekstarkiv");
                    var form = Field<Control>(Admin(main), "pan_detail").Controls.OfType<QuadaNix.cTextArchiveForm>().SingleOrDefault(f => !f.IsDisposed);
                    // The form must carry an RTFTextBox, since the rich text for the first entry
                    // is typed into it below.
                    Assert.True(form != null && form.RTFTextBox != null, "no text form; prompts: " + string.Join(" | ", start.Prompts));
                    var grid = Field<QuadaNix.cJTDetailGridControl>(form, "gridC_master");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                    foreach (string text in new[] { first, second })
                    {
                        User.Tool(grid, "NewRel");
                        // Each text gets type "A" and a heading 'Tekst ' plus its key.
                        ReportAdminClicksTests.TypeInRow(grid, view.FocusedRowHandle, "tekst_k", text, "type", "A", "overskrift_no", "Tekst " + text);
                    }
                    User.Click(main, "Save");
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                    // Selecting the first row, setting the RichEditControl's Text, then selecting
                    // the second row is the order in which the typed text is stored on the first
                    // row before the second Save.
                    User.Row(grid, first);
                    All<DevExpress.XtraRichEdit.RichEditControl>(form.RTFTextBox).Single().Text = "Brødtekst " + first;
                    User.Row(grid, second);
                    User.Click(main, "Save");
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                }
                Assert.Equal("2", Text("select count(*) from t52tekst_arkiv where tekst_k in ('" + first + "', '" + second + "') and overskrift_no = 'Tekst ' || tekst_k"));
                // Only the first text received rich text, so exactly one of the two rows may have
                // a non-null tekst.
                Assert.Equal("1", Text("select count(*) from t52tekst_arkiv where tekst_k = '" + first + "' and tekst is not null"));
            }
            finally
            {
                // Both texts are deleted by key whether or not the test passed.
                Root("delete from t52tekst_arkiv where tekst_k in ('" + first + "', '" + second + "');");
            }
        }
    }
}
