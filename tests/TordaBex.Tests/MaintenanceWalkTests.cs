/*
 * Walks a new condition from the equipment card to a reading in the conditions module. The card's
 * TILSTAND_U grid adds a condition through the pick list, and its objectid is read back from
 * t160tilstander. That condition is then opened from the conditions list and given a reading of 7.
 * The card must be saved before the lookup, and the conditions' window must be a new window.
 */
using System.Data;
using System.Linq;
using Xunit;

using static TordaBex.Tests.WorkOrderClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// Registers and maintenance walked through on screen as a new user: what the setup data alone gives, with
    /// items of one's own made in the program.
    /// </summary>
    public class MaintenanceWalkTests
    {
        /// <summary>
        /// A condition made on the equipment card with the setup's condition type opens in the
        /// conditions' window, which takes a reading.
        /// </summary>
        [Fact]
        public void AConditionMadeOnTheEquipmentCardTakesAReading()
        {
            // A unique name, so FindEquipment picks this equipment alone.
            string name = DatabaseStandIn.NewKey("Kompressor ");
            int objid = NewEquipment(name);
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                FindEquipment(main, name);
                User.Click(main, "Get");
                var card = User.Window();
                var conditions = WindowParts.All<QuadaNix.cJTDetailGridControl>(card).Single(g => g.Name == "TILSTAND_U");
                start.Answering<SeldaNex.cJTPickList, int>(w => true, list =>
                {
                    var source = WindowParts.Field<DevExpress.XtraEditors.ListBoxControl>(list, "lb_source");
                    source.SelectedIndex = ((DataTable)source.DataSource).Rows.Cast<DataRow>().ToList().FindIndex(r => r["Navn"].ToString() == T("Tilstand", "Condition"));
                    User.Press(WindowParts.Field<DevExpress.XtraEditors.SimpleButton>(list, "btn_moveonetodest"));
                    User.Press(WindowParts.Field<DevExpress.XtraEditors.SimpleButton>(list, "btn_ok"));
                }, () => { User.Tool(conditions, "NewRel_CondToU"); return 0; });
                User.Click(card, "Save");
                card.Close();
                // New equipment has only the condition made here, so the first row's objectid is
                // its id; Rows[0] throws if the card's save added none.
                string condition = Rows("select objectid from t160tilstander where uts_objectid = " + objid).Rows[0][0].ToString();

                User.Module(main, T("Tilstand", "Conditions"));
                User.Node(main, T("Tilstander", "Conditions"));
                // The conditions list is searched by the condition's objectid as text.
                User.Row(User.List(main), condition);
                User.Click(main, "Get");
                var window = User.Window();
                // The conditions' window must be a new one, not the closed card returned again.
                Assert.NotSame(card, window);
                var readings = WindowParts.All<QuadaNix.cJTDetailGridControl>(window).Single(g => g.Name == "AVLESNINGER");
                User.Tool(readings, "NewRel");
                var view = (DevExpress.XtraGrid.Views.Base.ColumnView)readings.MainView;
                // With no stored readings, the focused row is taken to be the new one, and 7.0 is
                // the only reading.
                view.SetRowCellValue(view.FocusedRowHandle, "verdi", 7.0);
                User.Click(window, "Save");
                window.Close();
                Assert.Empty(start.Prompts);
                // Single requires exactly one reading; 7.0 prints as "7" in any culture, so the
                // current culture can be used here.
                Assert.Equal("7", Rows("select verdi from t161tilstander_verdi where tilst_objectid = " + condition).Rows.Cast<DataRow>().Select(r => System.Convert.ToDouble(r[0]).ToString()).Single());
            }
        }
    }
}
