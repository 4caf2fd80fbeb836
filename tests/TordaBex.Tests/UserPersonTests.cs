/*
 * Inserts a person with a direct phone number, then finds that person in the persons list under
 * Administrasjon and opens it with the ShowObject tool. In the window that opens it sets stilling
 * and saves. The database row must then hold the new stilling in upper case next to the untouched
 * phone number. The finally block deletes the row by its person_k, however the test ends.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.ReportAdminClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// Koder → Personell's "Vis detaljer" opens the person's own window (PERS,
    /// cPersonDetailForm), whose Stilling is saved with its Lagre; the phone it doesn't show is kept.
    /// </summary>
    public class UserPersonTests
    {
        [Fact]
        public void VisDetaljerInPersonellOpensThePersonsWindow()
        {
            string code = DatabaseStandIn.NewKey("P").Substring(0, 10), person = DatabaseStandIn.NewKey("Person ");
            DatabaseStandIn.Insert(WorkOrderClicksTests.Conn, "t146person", "firma_k", "varchar2", "INTERN", "person_k", "varchar2", code, "person_t", "varchar2", person, "dir_tlf", "varchar2", "55512345", "objectid", "int", DatabaseStandIn.NewNumber());
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    var persons = DefectMailTests.Persons(main);
                    User.Row(persons, person);
                    User.Tool(persons, "ShowObject");
                    // The newest open object window that is not disposed is taken as the one
                    // ShowObject opened; if it is null, no window came up, and the prompts are
                    // reported instead.
                    var window = Application.OpenForms.OfType<SeldaNex.cObjectWindow>().LastOrDefault(w => !w.IsDisposed);
                    Assert.True(window != null, "no window; prompts: " + string.Join(" | ", start.Prompts));
                    Leave(window, "stilling", "Tekniker");
                    User.Click(window, "Save");
                    window.Close();
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                }
                Assert.Equal("TEKNIKER 55512345", Text("select upper(stilling) || ' ' || dir_tlf from t146person where person_k = '" + code + "'"));
            }
            finally
            {
                Root("delete from t146person where person_k = '" + code + "';");
            }
        }
    }
}
