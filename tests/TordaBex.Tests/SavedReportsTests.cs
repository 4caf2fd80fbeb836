using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.ReportAdminClicksTests;
using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// A saved special report (no "Lagrer ..." box left after it) and a user's
    /// privileges, each from BehindLicence.Open("FENRIVIO") by what a user clicks.
    /// </summary>
    public class SavedReportsTests
    {
        [DllImport("libX11")]
        static extern int XSetInputFocus(IntPtr display, IntPtr window, int revertTo, IntPtr time);

        // The window manager keeps the dialog the active window until it has activated a window just
        // shown (openbox takes some milliseconds); with no window manager (the tests' Xvfb) Mono
        // takes the window that has the X input focus for the active one.
        static void StaysActive(Form dialog)
        {
            var display = (IntPtr)typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("DisplayHandle", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            XSetInputFocus(display, dialog.Handle, 1, IntPtr.Zero);
        }

        /// <summary>
        /// Spesialrapport: Anleggsoversikt with a name typed as its criterion, "Lagre rapport" under
        /// a name that exists (the message tells so), then under one of one's own, saved while the
        /// wizard stays the active window: no "Lagrer ..." box is left; the report is then listed under Favoritter by that name, and a
        /// click on it runs it again with the saved criterion.
        /// </summary>
        [Fact]
        public void ASavedReportRunsAgainFromFavoritter()
        {
            string key = DatabaseStandIn.NewKey("S");
            string name = "Rapport " + key, land = DatabaseStandIn.NewKey("L"), taken = DatabaseStandIn.NewKey("Rapport ");
            Root("insert into brukersporringer (brukerid, indeks, kategori, navn) values ('" + DatabaseStandIn.User.ToUpper() + "', " + DatabaseStandIn.NewNumber() + ", 'RAPPARAM', '" + taken + "');");
            Root("insert into proland (proland_code, description, objectid) values ('" + land + "', 'Park " + key + "', " + DatabaseStandIn.NewNumber() + ");" +
                "insert into objgrp (objgrp_code, description_no) values ('" + key + "', 'Gruppe " + key + "');" +
                "insert into objgrptype (objgrp_code, objgrp_type, description_no) values ('" + key + "', 'T1', 'Plen " + key + "');" +
                "insert into utstyr (objid, nivaa, kategori, utstyr_k, navn, proland_code, objgrp_code, objgrp_type) values (" + DatabaseStandIn.NewNumber() + ", 5, 'UTEOBJ', '" + key + "', 'Plen " + key + "', '" + land + "', '" + key + "', 'T1');");
            string document = null, listed = null;
            string[] left = null;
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
                        User.Type(f, "navn", "Plen " + key);
                        var steps = Field<DevExpress.XtraWizard.WizardControl>(f, "wizardControl1");
                        for (int i = 0; i < 3 && steps.SelectedPage != Field<Control>(f, "wizardPage2"); i++)
                            Field<Button>(steps, "next").PerformClick();
                        int asked = 0;
                        start.Answering<SeldaNex.cJTInputBox, int>(b => true, box =>
                        {
                            box.InputValue = asked++ == 0 ? taken : name;
                            if (asked == 2)
                                StaysActive(f);
                            User.Press(Field<Control>(box, "btn_ok"));
                        }, () => { User.Press(Field<Control>(f, "button_save")); return 0; });
                        Application.DoEvents();
                        left = Application.OpenForms.OfType<QuadaNix.JTWaitForm>().Where(w => w.Visible).Select(w => w.Text + " " + w.Size).ToArray();
                        var tabs = Field<DevExpress.XtraTab.XtraTabControl>(f, "tab_controlWizPage2");
                        tabs.SelectedTabPage = Field<DevExpress.XtraTab.XtraTabPage>(f, "tab_page2WizPage2");
                        var favourites = All<Control>(Field<Control>(f, "pan_fav")).Where(l => l is DevExpress.XtraEditors.LabelControl).ToList();
                        listed = string.Join(" | ", favourites.Select(l => l.Text));
                        var label = favourites.FirstOrDefault(l => l.Text == name);
                        if (label != null)
                        {
                            User.Press(label);
                            DateTime end = DateTime.Now.AddSeconds(30);
                            while ((document = Application.OpenForms.Cast<Form>().Where(p => p.Controls.Count == 1 && p.Controls[0] is TextBox).Select(p => p.Controls[0].Text).FirstOrDefault()) == null && DateTime.Now < end)
                            {
                                Application.DoEvents();
                                System.Threading.Thread.Sleep(20);
                            }
                            // (Mono closes no window while another, the wizard, is the active modal one.)
                            foreach (Form preview in Application.OpenForms.Cast<Form>().Where(p => p.Controls.Count == 1 && p.Controls[0] is TextBox).ToArray())
                                preview.Dispose();
                        }
                        f.Close();
                    }, () => { User.Click(main, "JTReports_Wizard"); return null; });
                    Assert.Equal("MessageBoxForm: : Det finnes allerede en rapport med dette navnet.", string.Join(" | ", start.Prompts));
                }
                Assert.Empty(left);
                Assert.Equal("1", Text("select count(*) from brukersporringer where kategori = 'RAPPARAM' and navn = '" + name + "'"));
                Assert.Contains(name, listed.Split(new[] { " | " }, StringSplitOptions.None));
                Assert.NotNull(document);
                Assert.True(document.Contains("Gruppe " + key + " - Plen " + key), document);
            }
            finally
            {
                foreach (var box in Application.OpenForms.OfType<QuadaNix.JTWaitForm>().ToArray())
                    box.Dispose();
                Root("delete from brukersporringer where navn in ('" + name + "', '" + taken + "'); delete from utstyr where utstyr_k = '" + key + "'; delete from objgrptype where objgrp_code = '" + key + "'; delete from objgrp where objgrp_code = '" + key + "'; delete from proland where proland_code = '" + land + "';");
            }
        }

        /// <summary>
        /// Administrasjon → Brukere, a user of one's own, Egenskaper: in the user's window
        /// Utstyrsregister "Lese" and Lagre grant the user the roles of reading equipment (and
        /// codes, and JT_HJELP) with no message; the window opened again shows Lese.
        /// </summary>
        [Fact]
        public void AUsersWindowGrantsReadingEquipment()
        {
            string user = DatabaseStandIn.NewKey("K").ToUpper().Substring(0, 10);
            Root("create user '" + user + "'@'%' identified by 'x';" +
                "insert into t11bruker (objectid, brukerid, navn, status, type) values (" + DatabaseStandIn.NewNumber() + ", '" + user + "', 'Kari " + user + "', 'A', 'B');");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Brukere", user + " - Kari " + user);
                    User.Click(main, "Get");
                    var window = User.Window();
                    All<DevExpress.XtraEditors.LookUpEdit>(window).Single(c => c.Name == "combo_utstyr").EditValue = "Les";
                    User.Click(window, "Save");
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                    window.Close();
                    User.Click(main, "Get");
                    window = User.Window();
                    Assert.Equal("Les", Convert.ToString(All<DevExpress.XtraEditors.BaseEdit>(window).Single(c => c.Name == "combo_utstyr").EditValue));
                    window.Close();
                }
                Assert.Equal("Les", Text("select utstyr from t11bruker where brukerid = '" + user + "'"));
                Assert.Equal("JT_HJELP JT_TAB_KODER_S JT_TAB_UTSTYR_S", Text("select group_concat(granted_role order by granted_role separator ' ') from dba_role_privs where grantee = '" + user + "'"));
            }
            finally
            {
                Root("drop user if exists '" + user + "'@'%'; delete from t11bruker where brukerid = '" + user + "';");
            }
        }
    }
}
