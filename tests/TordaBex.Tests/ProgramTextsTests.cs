using System.Linq;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The program's texts (programtekster of the setup data, read by cJTApplicationText): the
    /// main window's captions and a check's message, behind the licence check.
    /// </summary>
    public class ProgramTextsTests
    {
        /// <summary>
        /// The main window's ribbon tabs all have captions, and its ribbon buttons read theirs
        /// from the setup's rows (Refresh: MRefresh).
        /// </summary>
        [Fact]
        public void MainWindowShowsTheRibbonsCaptions()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = Assert.IsType<SeldaNex.ISYMain>(start.Form);
                Assert.Empty(main.Ribbon.Pages.Cast<DevExpress.XtraBars.Ribbon.RibbonPage>().Where(p => string.IsNullOrEmpty(p.Text)));
                Assert.Equal("Oppdater", User.RibbonItem(main, "Refresh").Caption);
            }
        }

        /// <summary>
        /// JTSaveImage with a positive objectid (an existing object, not a new file's negative
        /// id) opens no window and tells why (ERRORFILE2).
        /// </summary>
        [Fact]
        public void SaveImageWithAPositiveObjectIdShowsItsMessage()
        {
            using (var start = BehindLicence.Open("JTSaveImage", "objectid=" + DatabaseStandIn.NewNumber()))
            {
                Assert.Null(start.Form);
                Assert.Equal(new[] { "MessageBoxForm: : Ugyldig objekt-id: en ny fil må ha negativ objekt-id." }, start.Prompts);
            }
        }
    }
}
