using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JTDBConn;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// Fields, drop-downs and windows as a user meets them: the work order's window (the start mode
    /// JTViewWO: cObjectWindow with cWorkOrderForm, its layout J STD: the name and the planned
    /// date) and the main window's View tab.
    /// </summary>
    public class FieldsAndWindowsTests : IDisposable
    {
        readonly cDBConn conn;

        public FieldsAndWindowsTests()
        {
            DatabaseStandIn.EnsureStarted();
            conn = new cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
        }

        public void Dispose()
        {
            conn.Dispose();
        }

        /// <summary>A work order (t24jobb_historikk, category J) planned today on a new item of equipment; its objectid.</summary>
        int NewWorkOrder(string name)
        {
            int equipment = DatabaseStandIn.NewNumber(), job = DatabaseStandIn.NewNumber();
            DatabaseStandIn.Insert(conn, "utstyr", "objid", "int", equipment, "navn", "varchar2", "Pumpe", "kategori", "varchar2", "U", "nivaa", "int", 1,
                "k1", "varchar2", DatabaseStandIn.NewKey("A"), "k2", "varchar2", ".", "k3", "varchar2", ".");
            DatabaseStandIn.Insert(conn, "t24jobb_historikk", "objectid", "int", job, "objid", "int", equipment, "kategori", "varchar2", "J", "navn", "varchar2", name,
                "status_k", "varchar2", "A", "systemstatus", "varchar2", "P", "plan_dato", "date", DateTime.Today);
            return job;
        }

        DataRow Saved(int job)
        {
            var dt = new DataTable();
            Assert.Equal("OK", conn.GetDataTable(ref dt, "select navn, plan_dato from t24jobb_historikk where objectid = " + job));
            return dt.Rows[0];
        }

        /// <summary>The work order's window as the start mode shows it, on the screen.</summary>
        static SeldaNex.cObjectWindow Shown(BehindLicence start)
        {
            var window = Assert.IsType<SeldaNex.cObjectWindow>(start.Form);
            window.Show();
            Application.DoEvents();
            return window;
        }

        static T Field<T>(Control window, string name) where T : Control
        {
            return WindowParts.All<T>(window).Single(c => c.Name == name);
        }

        [Fact]
        public void TheWorkOrdersFieldsAreSeenAndWhatIsTypedIsSavedByItsSaveButton()
        {
            int job = NewWorkOrder("Skift pakning");
            DateTime planned = new DateTime(2026, 12, 24);
            using (var start = BehindLicence.Open("JTViewWO", "objectid=" + job))
            {
                var window = Shown(start);
                // Each field is seen: as high as its layout row (hoyde 20), showing its value, no label over it.
                foreach (var field in new Control[] { Field<SeldaNex.cJTTextEdit>(window, "navn"), Field<SeldaNex.cJTDateEdit>(window, "plan_dato") })
                {
                    Assert.Equal(20, field.Height);
                    Assert.All(field.Parent.Controls.OfType<Label>(), label => Assert.False(label.Bounds.IntersectsWith(field.Bounds), label.Name + " covers " + field.Name));
                }
                Assert.Equal("Skift pakning", Field<SeldaNex.cJTTextEdit>(window, "navn").MaskBox.Text);

                // Typed, and saved at once with the window's Save button (the fields not left).
                User.Keystrokes(window, "navn", "NY PAKNING");
                string date = planned.ToString("d");
                User.Keystrokes(window, "plan_dato", date);
                Assert.Equal(date, Field<SeldaNex.cJTDateEdit>(window, "plan_dato").MaskBox.Text);
                User.Tool(window, "Save");
                Assert.Empty(start.Prompts);
            }
            DataRow saved = Saved(job);
            Assert.Equal("NY PAKNING", saved["navn"]);
            Assert.Equal(planned, Convert.ToDateTime(saved["plan_dato"]));
        }

        [Fact]
        public void ADatePickedInTheCalendarIsSavedAndTheNextClickAndMessageGoOn()
        {
            int job = NewWorkOrder("Bytt filter");
            DateTime picked = DateTime.Today.AddDays(3);
            using (var start = BehindLicence.Open("JTViewWO", "objectid=" + job))
            {
                var window = Shown(start);
                var edit = Field<SeldaNex.cJTDateEdit>(window, "plan_dato");
                // The drop-down button opens the calendar; the day clicked in it closes it with that day.
                edit.PerformClick(edit.Properties.Buttons.Cast<DevExpress.XtraEditors.Controls.EditorButton>().First());
                var calendar = Assert.IsType<MonthCalendar>(WindowParts.Field<Control>(edit, "popupContent"));
                calendar.SetDate(picked);
                edit.ClosePopup();
                Application.DoEvents();
                // A click, then the window closed: its question whether to save (which takes the
                // click first) answered Yes.
                User.MouseClick(window);
                start.Answering<Form, bool>(f => f.GetType().Name == "MessageBoxForm", f => WindowParts.All<Button>(f).First(b => b.Text.Replace("&", "") == "Yes").PerformClick(),
                    () => { window.Close(); return true; });
                Assert.True(window.IsDisposed);
                Assert.Empty(start.Prompts);
            }
            Assert.Equal(picked, Convert.ToDateTime(Saved(job)["plan_dato"]));
        }

        [Fact]
        public void ASkinChosenInTheViewTabIsTakenAndTheNextClickWorks()
        {
            string skin = DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName;
            using (var start = BehindLicence.Open("FENRIVIO"))
            try
            {
                var main = (SeldaNex.ISYMain)start.Form;
                main.Show();
                for (int i = 0; i < 5; i++)
                    Application.DoEvents();
                // The View tab's skin box: its drop-down opened, "Blue" clicked in the list.
                var skins = WindowParts.All<ToolStrip>(main).SelectMany(s => s.Items.OfType<ToolStripControlHost>())
                    .Select(h => h.Control).OfType<DevExpress.XtraEditors.ComboBoxEdit>().First(c => c.Properties.Items.Cast<object>().Contains("Blue"));
                skins.ShowPopup();
                var list = Assert.IsType<ListBox>(WindowParts.Field<Control>(skins, "popupContent"));
                list.SelectedIndex = list.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf("Blue");
                skins.ClosePopup();
                Application.DoEvents();
                Assert.Equal("Blue", QuadaNix.cJTWinLayout.JTSkinColors);
                Assert.Equal("Blue", DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName);
                // A click, then the application menu's Change password: its window (which takes the click first) opens.
                User.MouseClick(main);
                User.Click(main, "ChangePWD");
                Assert.StartsWith("cJTChgPwd", Assert.Single(start.Prompts));
            }
            finally
            {
                DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName = skin;
            }
        }
    }
}
