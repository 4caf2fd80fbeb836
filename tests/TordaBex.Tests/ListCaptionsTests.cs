/*
 * Walks the program's lists one by one in a single started session and checks each list's visible
 * column captions and that its grid is bound to data. For each table entry the test opens the
 * module, clicks down the node path, and takes the explorer grid showing that entry's list type.
 * Its captions, without the blank ones, are joined with "|" and compared with the expected string.
 * The grid must also have a data source.
 */
using System.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The lists that a new user meets show the captions and the chosen columns of their
    /// list setup (listledetekster), not every column of the table under its raw name.
    /// </summary>
    public class ListCaptionsTests
    {
        /// <summary>
        /// Each list node, clicked, shows its setup's captions in their order (the work orders
        /// without their RTF text), its grid bound to the rows it lists.
        /// </summary>
        [Fact]
        public void ListsShowTheirSetupsCaptions()
        {
            // Each entry holds the module, the grid's ShowedListtype, the expected captions joined
            // by "|", and from the fourth item on the node path; for example KODE_TMS is reached
            // by Administrasjon → Koder → Måleparametere.
            var lists = new[]
            {
                new[] { "Eiendommer", "PROROOT", "Kode|Navn|Adresse", "Alle eiendommer" },
                new[] { "Dokumenter", "MD", "Tittel|Filnavn|Revisjon", "Dokumenter" },
                new[] { "Bilder", "M", "Tittel|Filnavn", "Bilder" },
                new[] { "Jobbplan", "JP", "Nr|Navn|Status|Planlagt|Forfall", "Arbeidsordre" },
                new[] { "Tilstand", "T160TILSTANDER", "Tilstandstype|Beskrivelse|Siste verdi|Siste dato", "Tilstander" },
                new[] { "RCM", "RCMJOBB", "Analyse|Oppgave|Intervall|Enhet", "Vedlikeholdsoppgaver" },
                new[] { "Mine mapper", "U", "Navn|Status", "Mine snarveier" },
                new[] { "Administrasjon", "KODE_ANSV", "Kode|Beskrivelse|Status", "Koder", "Jobbkategorier" },
                new[] { "Administrasjon", "KODE_KONSEPT", "Nr|Beskrivelse|Utstyrstype|Enhet|Måletype", "Koder", "Konsepter" },
                new[] { "Administrasjon", "KODE_TMS", "Nr|Beskrivelse|Utstyrstype|Enhet|Måletype", "Koder", "Måleparametere" },
                new[] { "Administrasjon", "KODE_MAL", "Kode|Beskrivelse|Enhet", "Koder", "Målinger" },
                new[] { "Administrasjon", "RCMAREAS", "Anlegg|RCM-status|Diskonteringsrente|Levetid", "Koder", "Områder" },
                new[] { "Administrasjon", "KODE_TELL", "Kode|Beskrivelse|Enhet", "Koder", "Telleverk" },
                new[] { "Administrasjon", "KODE_TILS", "Nr|Beskrivelse|Utstyrstype|Enhet|Måletype", "Koder", "Tilstandsparametere" },
                new[] { "Administrasjon", "KONFIG_OBJEKTLEDETEKSTER", "Kategori|Nivå|Variant|Felt|Felttype|Ledetekst|Ledetekst engelsk|Vis|Skjermoppløsning|Bruker|Fane|Skjema/rapport|X|Y|Bredde|X ledetekst|Bredde ledetekst", "Konfigurasjon", "Ledetekster" },
                new[] { "Administrasjon", "KONFIG_OBJEKTKONFIG", "Kategori|Nivå|Type|Navn|Beskrivelse|Objekttabell", "Konfigurasjon", "Objektkonfigurasjon" },
            };
            // One start serves every entry, so each module and node is clicked with the earlier
            // lists already opened.
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                foreach (var list in lists)
                {
                    User.Module(main, list[0]);
                    // Skip(3) leaves the node path: one name for most entries, two (folder, then
                    // list) for the Administrasjon ones.
                    User.Node(main, list.Skip(3).ToArray());
                    // Last matching grid is taken, so a grid of the same type opened earlier in
                    // the explorer is passed over.
                    var grid = WindowParts.All<QuadaNix.cJTGridControl>(User.Explorer(main)).Last(g => g.ShowedListtype == list[1]);
                    var view = (ColumnView)grid.MainView;
                    // Columns with blank captions are left out before joining, so only named
                    // columns count, in VisibleColumns order.
                    Assert.Equal(list[2], string.Join("|", view.VisibleColumns.Cast<GridColumn>().Where(c => c.Caption.Trim().Length > 0).Select(c => c.Caption)));
                    // The failure message names the list type whose grid has no data source.
                    Assert.True(grid.DataSource != null, list[1] + " is bound to no rows");
                }
            }
        }
    }
}
