using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The lists that a user reads in the main window and the list start modes show
    /// their objects by the columns of the program's list setup (listledetekster, the node
    /// list's name and type), filled, in the query's order.
    /// </summary>
    public class ListColumnsTests
    {
        // Statements run by the server's administrator; what they print.
        static string Root(string sql)
        {
            DatabaseStandIn.EnsureStarted();
            var info = new System.Diagnostics.ProcessStartInfo("mariadb", "-N " + DatabaseStandIn.Database) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            using (var process = System.Diagnostics.Process.Start(info))
            {
                process.StandardInput.Write(sql);
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd().Trim();
                process.WaitForExit();
                return output;
            }
        }

        // What the list shows: the captions of its visible columns (but the picture's) and the
        // texts of each row under them.
        static List<string[]> Shown(QuadaNix.cJTGridControl grid)
        {
            var view = (ColumnView)grid.MainView;
            var columns = view.VisibleColumns.Cast<GridColumn>().Where(c => c.Caption.Trim().Length > 0).ToList();
            var shown = new List<string[]> { columns.Select(c => c.Caption).ToArray() };
            for (int row = 0; row < view.RowCount; row++)
                shown.Add(columns.Select(c => view.GetRowCellDisplayText(row, c)).ToArray());
            return shown;
        }

        static string[] RowWith(List<string[]> shown, string value)
        {
            var row = shown.Skip(1).FirstOrDefault(r => r.Contains(value));
            Assert.True(row != null, "no row with " + value + " under " + string.Join(" | ", shown[0]));
            return row;
        }

        /// <summary>
        /// A folder node's list (Anlegg's root: its nodes) shows each node by its name and type,
        /// and the ribbon's Print_All prints those columns, not the node's inner properties.
        /// </summary>
        [Fact]
        public void FolderListShowsItsNodesByNameAndPrintsThem()
        {
            string name = DatabaseStandIn.NewKey("Pumpe");
            Root("insert into utstyr (objid, parent_objid, navn, kategori, nivaa, k1, timestamp) values (" + DatabaseStandIn.NewNumber() + ", 50, '" + name + "', 'U', 1, '" + name.Substring(5, 10) + "', 1);");
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Anlegg");
                User.Node(main, "Anlegg");
                var shown = Shown(User.List(main));
                Assert.Equal(new[] { "Navn", "Type" }, shown[0]);
                Assert.Equal(new[] { name, "Anlegg" }, RowWith(shown, name));
                string printed = ReportAdminClicksTests.ListPrinted(start, main, "Print_All");
                Assert.Contains(name, printed);
                Assert.DoesNotContain("ShowDravoRiaData", printed);
            }
        }

        /// <summary>
        /// The roots of Bestillinger, Lager, Avvik, RCM, Tilstand's Kurver and Administrasjon's
        /// Brukere list their objects under the columns of their list setup, each cell filled.
        /// </summary>
        [Fact]
        public void ModuleListsShowTheirObjectsUnderTheirSetupsColumns()
        {
            string key = DatabaseStandIn.NewKey("X").Substring(0, 9).ToUpper();
            int n = DatabaseStandIn.NewNumber();
            Root("insert into t09bestilling (bestref_k, bestinfo_t, bestdato, status) values ('B" + key + "', 'Bestilling " + key + "', sysdate, 'R');"
                + "insert into t90lager (reslager_k, navn) values ('" + key + "', 'Lager " + key + "');"
                + "insert into t119feil (objectid, navn, type, status, dato) values (" + n + ", 'Avvik " + key + "', 'A', 'R', sysdate);"
                + "insert into t163rcm_analyse (analyse_id, kategori, revisjon, analyseobjekt_tekst) values (" + n + ", 'RCM', '0', 'Analyse " + key + "');"
                + "insert into t256kurve_maler (objectid, kurvenavn, type) values (" + n + ", 'Kurve " + key + "', 'XY');");
            var expected = new[]
            {
                new { Module = "Bestillinger", Node = "Bestillinger", Columns = new[] { "Nr", "Beskrivelse", "Dato", "Status" }, Row = new[] { "B" + key, "Bestilling " + key, null, "R" } },
                new { Module = "Lager", Node = "Lager", Columns = new[] { "Kode", "Navn" }, Row = new[] { key, "Lager " + key } },
                new { Module = "Avvik", Node = "Avvik", Columns = new[] { "Navn", "Status", "Dato" }, Row = new[] { "Avvik " + key, "R", null } },
                new { Module = "RCM", Node = "Analyser", Columns = new[] { "Nr", "Analyseobjekt", "Kategori", "Revisjon" }, Row = new[] { n.ToString(), "Analyse " + key, "RCM", "0" } },
                new { Module = "Tilstand", Node = "Kurver", Columns = new[] { "Navn", "Type" }, Row = new[] { "Kurve " + key, "XY" } },
                new { Module = "Administrasjon", Node = "Brukere", Columns = new[] { "Brukerid", "Navn", "Type", "Profil" }, Row = new[] { "DRAVORIA", "Databasens eier" } },
            };
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                foreach (var list in expected)
                {
                    User.Module(main, list.Module);
                    User.Node(main, list.Node);
                    var shown = Shown(User.List(main));
                    Assert.Equal(list.Columns, shown[0]);
                    var row = RowWith(shown, list.Row[0]);
                    for (int i = 0; i < list.Row.Length; i++)
                        Assert.Equal(list.Row[i] ?? DateTime.Today.ToShortDateString(), list.Row[i] == null ? row[i].Split(' ')[0] : row[i]);
                }
            }
        }

        /// <summary>
        /// Jobbplan's Jobbspesifikasjoner lists the specifications by code and heading; the one
        /// clicked there (not the first) is the one that the ribbon's Ny revisjon copies, beside
        /// its Generer jobbplan.
        /// </summary>
        [Fact]
        public void JobSpecificationsAreListedAndTheOneClickedIsRevised()
        {
            string code = DatabaseStandIn.NewKey("JS").Substring(0, 10).ToUpper();
            int n = DatabaseStandIn.NewNumber(), equipment = DatabaseStandIn.NewNumber();
            Root("insert into utstyr (objid, parent_objid, navn, kategori, nivaa, k1, timestamp) values (" + equipment + ", 50, 'Vifte " + code + "', 'U', 1, '" + code + "', 1);"
                + "insert into t29jobb_spesifikasjon (objectid, objid, jobbspes_k, ovskrift, status) values (" + n + ", " + equipment + ", '" + code + "', 'Service " + code + "', 'A'), (" + (n + 1) + ", " + equipment + ", 'X" + code + "', 'Rens " + code + "', 'A');");
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Jobbplan");
                User.Node(main, "Jobbspesifikasjoner");
                var shown = Shown(User.List(main));
                Assert.Equal(new[] { "Kode", "Overskrift", "Status" }, shown[0]);
                Assert.Equal(new[] { code, "Service " + code, "A" }, RowWith(shown, code));
                User.Row(User.List(main), code);
                Assert.NotNull(User.RibbonItem(main, "GenJobPlanJS"));
                User.Click(main, "CreateJSRevision");
                Assert.Equal("2\t1", Root("select sum(ovskrift = 'Service " + code + "'), sum(ovskrift = 'Rens " + code + "') from t29jobb_spesifikasjon where objid = " + equipment));
            }
        }

        /// <summary>
        /// Leiekontrakter's tree holds the contracts' statuses; a status shows its contracts in
        /// its overview.
        /// </summary>
        [Fact]
        public void LeaseContractsAreListedByTheirStatus()
        {
            string name = DatabaseStandIn.NewKey("Kontrakt");
            Root("insert into lealease (lealease_id, lease_ident, description, lea_status) values (" + (DatabaseStandIn.NewNumber() % 1000000000) + ", '" + name.Substring(8, 10) + "', '" + name + "', 'A');");
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Leiekontrakter");
                User.Node(main, "Aktiv");
                var overview = WindowParts.All<QuadaNix.UtleieStatusOversikt>(main).Last();
                var shown = Shown(WindowParts.Field<QuadaNix.cJTDetailGridControl>(overview, "gridsummary"));
                Assert.Equal(new[] { "Nr", "Beskrivelse", "Leieobjekt", "Fra dato", "Til dato" }, shown[0]);
                Assert.Equal(name, RowWith(shown, name)[1]);
            }
        }

        /// <summary>
        /// ShowMyWorkOrders lists the user's work orders by name, due date and status, in the
        /// order of their due dates (its query's order); ShowWO lists an equipment's the same way,
        /// and AddToJTDiary the incoming items by heading, date and status.
        /// </summary>
        [Fact]
        public void StartModeListsShowTheirSetupsColumnsInTheQuerysOrder()
        {
            int equipment = DatabaseStandIn.NewNumber();
            string key = DatabaseStandIn.NewKey("J").Substring(0, 9);
            string sql = "insert into utstyr (objid, parent_objid, navn, kategori, nivaa, k1, timestamp) values (" + equipment + ", 50, 'Vifte " + key + "', 'U', 1, '" + key + "', 1);"
                + "insert into t142mottak (melding_id, overskrift, status, dato) values (" + equipment + ", 'Melding " + key + "', 'R', sysdate);";
            for (int i = 0; i < 3; i++)
            {
                int job = DatabaseStandIn.NewNumber();
                sql += "insert into t100jobbplan (objectid, objid, jobbnavn, forfdato, systemstatus, status_k) values (" + job + ", " + equipment + ", 'Jobb" + i + " " + key + "', sysdate + interval " + (9 - 3 * i) + " day, 'P', 'A');"
                    + "insert into t219person_timer (resid, objectid, person_k, timer_est) values (" + DatabaseStandIn.NewNumber() + ", " + job + ", 'DRAVORIA', 2);";
            }
            Root(sql);
            var jobs = new[] { "Jobb2 " + key, "Jobb1 " + key, "Jobb0 " + key };
            try
            {
                foreach (string mode in new[] { "ShowMyWorkOrders", "ShowWO" })
                    using (var start = BehindLicence.Open(mode, "objectid=" + equipment))
                    {
                        var shown = Shown(WindowParts.All<QuadaNix.cJTListGrid>(start.Form).First());
                        Assert.Equal(new[] { "Navn", "Forfall", "Status" }, shown[0]);
                        Assert.Equal(jobs, shown.Skip(1).Select(r => r[0]).Where(jobs.Contains).ToArray());
                    }
            }
            finally
            {
                // (Rows of the plan without a work order: left, they stay in the owner's Mine arbeidsordre, where Skriv ut arbeidsordre finds no order to print.)
                Root("delete from t219person_timer where objectid in (select objectid from t100jobbplan where objid = " + equipment + "); delete from t100jobbplan where objid = " + equipment + ";");
            }
            using (var start = BehindLicence.Open("AddToJTDiary"))
            {
                var shown = Shown(WindowParts.All<QuadaNix.cJTListGrid>(start.Form).First());
                Assert.Equal(new[] { "Overskrift", "Dato", "Status" }, shown[0]);
                Assert.Equal("R", RowWith(shown, "Melding " + key)[2]);
            }
        }
    }
}
