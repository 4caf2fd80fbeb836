using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// Fields and grids as a user meets them, by mouse and keyboard (the display's
    /// clicks and keys, through User.MouseClick and User.Key): a look-up's list picked by its keys,
    /// the grid's F6 from a cell's editor and after Escape, a value typed last and saved.
    /// </summary>
    public class FieldInputTests
    {
        static string Text(string sql) => ReportAdminClicksTests.Text(sql);

        /// <summary>
        /// Bestillinger → "Nytt bilag": the person it goes to (Sendes til) is picked from the
        /// field's list by the keyboard (F4, the arrows, Enter), and the voucher is saved with it.
        /// </summary>
        [Fact]
        public void VoucherPersonIsPickedByKeys()
        {
            string number = DatabaseStandIn.NewKey("B").ToUpper();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Bestillinger");
                User.Node(main, "Bestillinger");
                User.Menu(User.Tree(main), "New_Invoice");
                var window = User.Window();
                try
                {
                    User.Type(window, "bilagsnummer", number);
                    User.Type(window, "bilagsdato", "02.05.2026");
                    User.Type(window, "fakturabelop", "1250");
                    All<DevExpress.XtraEditors.TextEdit>(window).Single(c => c.Name == "person_k_ga_til").MaskBox.Focus();
                    foreach (Keys key in new[] { Keys.F4, Keys.Down, Keys.Up, Keys.Enter })
                        User.Key(key);
                    User.Tool(window, "Save");
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                }
                finally { window.Dispose(); }
            }
            try { Assert.Equal(Text("select min(person_k) from t146person where firma_k = 'INTERN'"), Text("select person_k_ga_til from t155konteringsbilag where bilagsnummer = '" + number + "'")); }
            finally { ReportAdminClicksTests.Root("delete from t155konteringsbilag where bilagsnummer = '" + number + "';"); }
        }

        /// <summary>
        /// Konfigurasjon → Parametere: F6 adds a row with a cell's editor open (a cell clicked twice)
        /// and after Escape has closed it; the two rows typed and saved are in jtparameters.
        /// </summary>
        [Fact]
        public void ParameterRowsAreAddedByF6InTheCell()
        {
            string first = DatabaseStandIn.NewKey("P"), second = DatabaseStandIn.NewKey("P");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    main.Show();
                    main.Activate();
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Konfigurasjon", "Parametere");
                    var grid = Field<QuadaNix.cJTDetailGridControl>(All<QuadaNix.cJTSetupForm>(User.Explorer(main)).Single(), "gridC_master");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                    var table = All<DataGridView>(grid).First();
                    foreach (var step in new[] { new[] { first }, new[] { second, "Escape" } })
                    {
                        int rows = view.RowCount;
                        var at = table.GetCellDisplayRectangle(1, 0, false);
                        for (int click = 0; click < 2; click++)
                        {
                            User.MouseClick(table, at.X + at.Width / 2, at.Y + at.Height / 2);
                            Application.DoEvents();
                        }
                        Assert.True(table.IsCurrentCellInEditMode, "the cell's editor is not open");
                        table.EditingControl.Focus(); // (the display's focus stays with the window clicked last, as a user's does)
                        if (step.Length > 1)
                            User.Key(Keys.Escape);
                        User.Key(Keys.F6);
                        Assert.True(view.RowCount == rows + 1, "no new row" + (step.Length > 1 ? " after Escape" : "") + "; prompts: " + string.Join(" | ", start.Prompts));
                        ReportAdminClicksTests.TypeInRow(grid, view.FocusedRowHandle, "parametername", step[0], "parametervalue", "v" + step[0]);
                    }
                    User.Tool(grid, "Save");
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                }
                Assert.Equal("2", Text("select count(*) from jtparameters where parametername in ('" + first + "', '" + second + "') and parametervalue = 'v' || parametername"));
            }
            finally
            {
                ReportAdminClicksTests.Root("delete from jtparameters where parametername in ('" + first + "', '" + second + "');");
            }
        }

        /// <summary>
        /// Konfigurasjon → Databasejobber: a job's Intervall, clicked once after its date's editor
        /// (Neste kjøring, clicked twice) was open, takes the keys (F2 opens its text box) and the text typed there
        /// last is saved with the ribbon's Lagre.
        /// </summary>
        [Fact]
        public void DatabaseJobCellTakesTypingAfterOneClick()
        {
            string name = DatabaseStandIn.NewKey("J");
            ReportAdminClicksTests.Root("insert into t184db_jobber (jobbid, navn, intervall, kommando, status, jobbtype) select nvl(max(jobbid), 0) + 1, '" + name + "', 'sysdate+1', 'jobt_dbpk.genmaltall_aostatus', 'Stoppet', 'A' from t184db_jobber;");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    main.Show();
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Konfigurasjon", "Databasejobber");
                    var grid = All<QuadaNix.cJTDetailGridControl>(All<QuadaNix.cDBJobsForm>(User.Explorer(main)).Single(f => !f.IsDisposed)).Single(g => g.Name == "DBJOBS");
                    var table = All<DataGridView>(grid).First();
                    int row = User.Row(grid, name);
                    foreach (string column in new[] { "Neste kjøring", "Neste kjøring", "Intervall" })
                    {
                        var at = table.GetCellDisplayRectangle(table.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == column).Index, row, false);
                        User.MouseClick(table, at.X + at.Width / 2, at.Y + at.Height / 2);
                        Application.DoEvents();
                    }
                    User.Key(Keys.F2);
                    Assert.True(table.IsCurrentCellInEditMode, "the cell took no key");
                    var box = (TextBox)table.EditingControl;
                    box.SelectAll();
                    foreach (char key in "sysdate+3")
                        box.SelectedText = key.ToString();
                    User.Click(main, "Save");
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                }
                Assert.Equal("sysdate+3", Text("select intervall from t184db_jobber where navn = '" + name + "'"));
            }
            finally
            {
                ReportAdminClicksTests.Root("delete from t184db_jobber where navn = '" + name + "';");
            }
        }

        /// <summary>
        /// Konfigurasjon → Databasejobber: the first key typed on a job's Neste kjøring, clicked once,
        /// opens the cell's date editor and is its first character.
        /// </summary>
        [Fact]
        public void DatabaseJobDateKeepsTheFirstKey()
        {
            string name = DatabaseStandIn.NewKey("J");
            ReportAdminClicksTests.Root("insert into t184db_jobber (jobbid, navn, intervall, kommando, status, jobbtype) select nvl(max(jobbid), 0) + 1, '" + name + "', 'sysdate+1', 'jobt_dbpk.genmaltall_aostatus', 'Stoppet', 'A' from t184db_jobber;");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    main.Show();
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Konfigurasjon", "Databasejobber");
                    var grid = All<QuadaNix.cJTDetailGridControl>(All<QuadaNix.cDBJobsForm>(User.Explorer(main)).Single(f => !f.IsDisposed)).Single(g => g.Name == "DBJOBS");
                    var table = All<DataGridView>(grid).First();
                    var at = table.GetCellDisplayRectangle(table.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Neste kjøring").Index, User.Row(grid, name), false);
                    User.MouseClick(table, at.X + at.Width / 2, at.Y + at.Height / 2);
                    Application.DoEvents();
                    User.Key(Keys.D1);
                    var editor = ((DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView).ActiveEditor;
                    Assert.Equal("1", editor == null ? "(no editor)" : editor.Text);
                }
            }
            finally
            {
                ReportAdminClicksTests.Root("delete from t184db_jobber where navn = '" + name + "';");
            }
        }

        /// <summary>
        /// Administrasjon → Brukere → Ny bruker: the e-mail and the telephone, typed last and not
        /// left, are saved with the window's Lagre.
        /// </summary>
        [Fact]
        public void NewUsersFieldTypedLastIsSaved()
        {
            string user = DatabaseStandIn.NewKey("F").ToUpper().Substring(0, 10);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Brukere");
                    User.Menu(User.Tree(main), "New_User");
                    var window = User.Window();
                    User.Type(window, "txt_brukerid", user);
                    User.Type(window, "txt_epost", user.ToLower() + "@example.no");
                    User.Type(window, "txt_telefon", "55512345");
                    start.Answering<Form, object>(f => f.GetType().Name == "cJTInputBox", f =>
                    {
                        f.GetType().GetProperty("InputValue").SetValue(f, "pw" + user);
                        Field<Button>(f, "btn_ok").PerformClick();
                    }, () => { User.Tool(window, "Save"); return null; });
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                    window.Close();
                }
                Assert.Equal(user.ToLower() + "@example.no|55512345", Text("select concat(epost, '|', telefon) from t11bruker where brukerid = '" + user + "'"));
            }
            finally
            {
                ReportAdminClicksTests.Root("drop user if exists '" + user + "'@'%'; delete from t11bruker where brukerid = '" + user + "';");
            }
        }
    }
}
