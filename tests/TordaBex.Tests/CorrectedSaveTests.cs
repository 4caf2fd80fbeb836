/*
 * Checks how Administrasjon grids recover after the database refuses a Lagre. RefusedSave opens a
 * node, adds two rows (the second lacks its required column), presses Save and expects a prompt.
 * The tests then either correct the row, delete it, or save in another window, and count the
 * stored rows through SQL once the start is disposed. Every row text carries a fresh code, and
 * each finally deletes by that code, so no row survives the test.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// After a Lagre the database refuses, the corrected Lagre stores every row the
    /// window shows as saved, and a refused Lagre leaves nothing for another window's Lagre to
    /// commit.
    /// </summary>
    public class CorrectedSaveTests
    {
        /// <summary>
        /// SQL helpers from ReportAdminClicksTests: Text returns a query's value as a string, and
        /// Root runs a statement for setup and cleanup.
        /// </summary>
        static string Text(string sql) => ReportAdminClicksTests.Text(sql);
        static void Root(string sql) => ReportAdminClicksTests.Root(sql);

        // The open window's grid that has the column.
        static QuadaNix.cJTDetailGridControl Grid(Control main, string column)
        {
            // Among grids that are not disposed and have the column, the last one All returns;
            // Last throws if there are none.
            return All<QuadaNix.cJTDetailGridControl>(User.Explorer(main)).Last(g => !g.IsDisposed && ((ColumnView)g.MainView).Columns[column] != null);
        }

        // Administrasjon → folder → node: two new rows in its grid, the second without the
        // required column, saved with the ribbon's Lagre (refused); gives the grid.
        static QuadaNix.cJTDetailGridControl RefusedSave(BehindLicence start, string folder, string node, string key, string text, string required, string value, string code)
        {
            var main = (SeldaNex.ISYMain)start.Form;
            User.Module(main, "Administrasjon");
            User.Node(main, folder, node);
            var grid = Grid(main, key);
            // Two rows, "En " and "To " followed by the code, so each can be found and counted
            // later.
            foreach (string row in new[] { "En ", "To " })
            {
                User.Tool(grid, "NewRel");
                int handle = ((ColumnView)grid.MainView).FocusedRowHandle;
                // The text column is always filled, because the tests find and count rows by it.
                ReportAdminClicksTests.TypeInRow(grid, handle, text, row + code);
                // The first row always gets its key. The second gets one only when the required
                // column is another column; when the key itself is required (Kontraktstyper),
                // leaving it empty is the refusal.
                if (row == "En " || required != key)
                    ReportAdminClicksTests.TypeInRow(grid, handle, key, row + code);
                // The required value goes into the first row only, so the second row is the one
                // the database refuses.
                if (row == "En " && required != key)
                    ReportAdminClicksTests.TypeInRow(grid, handle, required, value);
            }
            User.Click(main, "Save");
            // The refused save must surface at least one prompt.
            Assert.NotEmpty(start.Prompts);
            return grid;
        }

        /// <summary>
        /// The second row then given its value and Lagre again: both rows are stored.
        /// </summary>
        [Theory]
        [InlineData("Koder", "Tekstarkiv", "t52tekst_arkiv", "tekst_k", "overskrift_no", "type", "A")]
        [InlineData("Konfigurasjon", "Kvalifikasjoner", "t226kurs", "kurs_k", "beskrivelse_no", "kategori", "K")]
        [InlineData("Koder", "Kontraktstyper", "leatype", "lea_type", "description", "lea_type", null)]
        public void ACorrectedSaveStoresBothRows(string folder, string node, string table, string key, string text, string required, string value)
        {
            // Only the key's first ten characters are used, so each text is "En " or "To "
            // followed by ten characters.
            string code = DatabaseStandIn.NewKey("R").Substring(0, 10);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var grid = RefusedSave(start, folder, node, key, text, required, value, code);
                    var view = (ColumnView)grid.MainView;
                    // Focuses the second row; Single fails if no row or more than one carries its
                    // text.
                    view.FocusedRowHandle = Enumerable.Range(0, view.RowCount).Single(r => view.GetDataRow(r)[text].ToString() == "To " + code);
                    // With no value given, as for Kontraktstyper where the required column is the
                    // key, the key gets the row's own text.
                    ReportAdminClicksTests.TypeInRow(grid, view.FocusedRowHandle, required, value ?? "To " + code);
                    // Cleared so that only the second Save's prompts are counted.
                    start.Prompts.Clear();
                    User.Click((SeldaNex.ISYMain)start.Form, "Save");
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                }
                // Counted after the start is disposed: both texts must be stored once each.
                Assert.Equal("2", Text("select count(*) from " + table + " where " + text + " in ('En " + code + "', 'To " + code + "')"));
            }
            finally
            {
                // Runs whether or not the test passed, and removes both rows by their texts.
                Root("delete from " + table + " where " + text + " in ('En " + code + "', 'To " + code + "');");
            }
        }

        /// <summary>
        /// Konfigurasjon → Kvalifikasjoner: a course's description changed beside a new course
        /// without its category, refused by Lagre; the category then given and Lagre again: both
        /// are stored.
        /// </summary>
        [Fact]
        public void ACorrectedSaveStoresTheChangedRow()
        {
            string code = DatabaseStandIn.NewKey("R").Substring(0, 10);
            // An existing course, inserted before the window opens, so the grid lists it.
            Root("insert into t226kurs (kurs_k, kategori, beskrivelse_no) values ('Et " + code + "', 'K', 'Et " + code + "');");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Konfigurasjon", "Kvalifikasjoner");
                    var grid = Grid(main, "kurs_k");
                    var view = (ColumnView)grid.MainView;
                    // Its description becomes "En " plus the code; the final count finds the
                    // changed row by that new text.
                    ReportAdminClicksTests.TypeInRow(grid, Enumerable.Range(0, view.RowCount).Single(r => view.GetDataRow(r)["kurs_k"].ToString() == "Et " + code), "beskrivelse_no", "En " + code);
                    User.Tool(grid, "NewRel");
                    // A new course with key and description but no category, which makes the Lagre
                    // fail.
                    ReportAdminClicksTests.TypeInRow(grid, view.FocusedRowHandle, "kurs_k", "To " + code, "beskrivelse_no", "To " + code);
                    User.Click(main, "Save");
                    Assert.NotEmpty(start.Prompts);
                    // The new row is still focused, so the category goes into it.
                    ReportAdminClicksTests.TypeInRow(grid, view.FocusedRowHandle, "kategori", "K");
                    start.Prompts.Clear();
                    User.Click(main, "Save");
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                }
                Assert.Equal("2", Text("select count(*) from t226kurs where beskrivelse_no in ('En " + code + "', 'To " + code + "')"));
            }
            finally
            {
                // Deletes by kurs_k, because the existing row's description was changed.
                Root("delete from t226kurs where kurs_k in ('Et " + code + "', 'To " + code + "');");
            }
        }

        /// <summary>
        /// Then Lagre in Kvalifikasjoner: no row of the refused save is committed.
        /// </summary>
        [Theory]
        [InlineData("Koder", "Jobbkategorier", "t23jobb_kategori", "jobbkat_k", "beskrivelse_no")]
        [InlineData("Konfigurasjon", "Måltall", "jtmaltallstyper", "mttype", "beskrivelse_no")]
        public void ARefusedSaveLeavesNothingToALaterSave(string folder, string node, string table, string key, string text)
        {
            string code = DatabaseStandIn.NewKey("R").Substring(0, 10);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    // The key is both key and required column and no value is given, so the second
                    // row has no key and the save is refused.
                    RefusedSave(start, folder, node, key, text, key, null, code);
                    // A Lagre in Kvalifikasjoner, done by RefusedSaveExitTests.
                    RefusedSaveExitTests.LaterSaveInCourses(start);
                }
                // The first row was valid; a count of 0 shows the later Lagre did not commit it.
                Assert.Equal("0", Text("select count(*) from " + table + " where " + text + " = 'En " + code + "'"));
            }
            finally
            {
                Root("delete from " + table + " where " + text + " in ('En " + code + "', 'To " + code + "');");
            }
        }

        /// <summary>
        /// Konfigurasjon → Databasejobber: two new jobs, refused by Lagre (the first's interval is
        /// cut at its 30 characters inside an emoji, which the ODBC driver refuses); the first then
        /// deleted with Slett and Lagre again: the second is stored, and nothing is asked.
        /// </summary>
        [Fact]
        public void ARefusedJobDeletedLeavesTheOtherStored()
        {
            string first = DatabaseStandIn.NewKey("J"), second = DatabaseStandIn.NewKey("J");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Konfigurasjon", "Databasejobber");
                    var grid = Grid(main, "jobbtype");
                    var view = (ColumnView)grid.MainView;
                    foreach (string name in new[] { first, second })
                    {
                        User.Tool(grid, "NewRel");
                        // The first interval is "sysdate+1" padded to 29 characters plus an emoji
                        // of two UTF-16 units, 31 in all, so a cut at 30 splits the emoji.
                        ReportAdminClicksTests.TypeInRow(grid, view.FocusedRowHandle, "navn", name, "intervall", name == first ? "sysdate+1".PadRight(29) + "\U0001F600" : "sysdate+1", "kommando", "jobt_dbpk.genmaltall_aostatus", "status", "Stoppet", "jobbtype", "A");
                    }
                    User.Click(main, "Save");
                    // The refusal's prompts must name the jobs table.
                    Assert.Contains("t184db_jobber", string.Join(" | ", start.Prompts));
                    view.FocusedRowHandle = Enumerable.Range(0, view.RowCount).Single(r => view.GetDataRow(r)["navn"].ToString() == first);
                    // Focuses the first job by name and deletes it through
                    // SaveFailuresTests.Delete.
                    SaveFailuresTests.Delete(start, grid);
                    start.Prompts.Clear();
                    User.Click(main, "Save");
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                }
                // Both counts are joined with || from dual: "0|1" means the deleted job is absent
                // and the second is stored once.
                Assert.Equal("0|1", Text("select (select count(*) from t184db_jobber where navn = '" + first + "') || '|' || (select count(*) from t184db_jobber where navn = '" + second + "') from dual"));
            }
            finally
            {
                Root("delete from t184db_jobber where navn in ('" + first + "', '" + second + "');");
            }
        }
    }
}
