using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WorkOrderClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// A work order made in the wizard (equipment's menu, New work order) with "Vis
    /// arbeidsordren" ticked opens in its own modal window; its Sjekklister' Ny opens the
    /// checklist's window above it (modal too), and the checklist is tied to the order; its text
    /// (RTF) shows and saves in its rich-text field.
    /// </summary>
    public class WorkOrderTextTests
    {
        [Fact]
        public void TheWizardsOrderWindowMakesAChecklistAboveIt()
        {
            string category = MaintenanceReachTests.NewChecklistForm("WO");
            string equipment = DatabaseStandIn.NewKey("Pumpe "), order = DatabaseStandIn.NewKey("AO ");
            NewEquipment(equipment);
            bool checklist = false;
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                ThroughTheWizard(start, equipment, order, window =>
                {
                    // Sjekklister, Ny: the form chosen; the checklist's window, above this one, typed and saved.
                    var grid = WindowParts.All<QuadaNix.cJTDetailGridControl>(window).Single(g => g.Name == "KVITTSKJ");
                    start.Answering<SeldaNex.cObjectWindow, int>(w => w != window && w.Modal, list =>
                    {
                        checklist = true;
                        User.Type(list, category + 1, "Tett");
                        User.Tool(list, "Save");
                        list.Close();
                    }, () => start.Answering<SeldaNex.cJTGetSkjemaType, int>(w => true, chooser =>
                        User.Press(WindowParts.All<DevExpress.XtraEditors.HyperLinkEdit>(chooser).Single(l => category.Equals(l.Tag)).MaskBox),
                        () => { User.Tool(grid, "NyttKvittSkjema"); return 0; }));
                    window.Close();
                });
                Assert.Empty(Application.OpenForms.OfType<QuadaNix.JTWaitForm>().Where(f => f.Visible));
                Assert.Empty(start.Prompts);
            }
            Assert.True(checklist, "the checklist's window did not open above the order's");
            Assert.Equal("1", Rows("select count(*) from t264kvittskjema k, t24jobb_historikk j where k.kategori = '" + category + "' and k.objectid = j.objectid and j.navn = '" + order + "'").Rows[0][0].ToString());
        }

        /// <summary>
        /// The wizard writes the order's text as RTF; the order's window shows it as text in its
        /// rich-text field (tab page Tekst), and a change saved (Lagre) is stored as RTF.
        /// </summary>
        [Fact]
        public void TheWizardsOrderWindowShowsAndSavesItsText()
        {
            string equipment = DatabaseStandIn.NewKey("Pumpe "), order = DatabaseStandIn.NewKey("AO ");
            NewEquipment(equipment);
            string shown = null;
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                ThroughTheWizard(start, equipment, order, window =>
                {
                    var text = WindowParts.All<DevExpress.XtraRichEdit.RichEditControl>(WindowParts.All<Control>(window).Single(c => c.Name == "tekst")).Single();
                    shown = text.Text;
                    text.Select(0, 0);
                    text.SelectedText = "Rens og ";
                    User.Click(window, "Save");
                    window.Close();
                });
                Assert.Empty(start.Prompts);
            }
            Assert.Equal("Bytt filter", shown.Trim());
            Assert.Equal("1", Rows("select count(*) from t24jobb_historikk where navn = '" + order + "' and tekst like '{_rtf1%Rens og Bytt filter%'").Rows[0][0].ToString());
        }

        /// <summary>
        /// The wizard's template order: a job template (t29jobb_spesifikasjon of kategori MAL,
        /// listed under Arbeidsmaler as objektklassedefinisjon sets it up) picked, Next goes on to
        /// the text page (not past it), and the text typed there is stored with the new order.
        /// </summary>
        [Fact]
        public void TheWizardsTemplateOrderGoesOnToItsTextPage()
        {
            string equipment = DatabaseStandIn.NewKey("Pumpe "), name = DatabaseStandIn.NewKey("Mal ");
            NewEquipment(equipment);
            int template = DatabaseStandIn.NewNumber();
            DatabaseStandIn.Insert(Conn, "t29jobb_spesifikasjon", "objectid", "int", template, "kategori", "varchar2", "MAL", "jobbspes_k", "varchar2", "SERV", "ovskrift", "varchar2", name);
            DatabaseStandIn.Insert(Conn, "objektklassedefinisjon", "kategori", "varchar2", "M_JMAL", "variant", "varchar2", "STD", "child_kategori", "varchar2", "M_A",
                "ds_tabellnavn", "varchar2", "t29jobb_spesifikasjon", "db_tabellnavn", "varchar2", "t29jobb_spesifikasjon", "node", "varchar2", "J", "detail", "varchar2", "N",
                "navn_felter", "varchar2", "ovskrift", "pk_felt", "varchar2", "objectid", "select_kommando", "varchar2", "select * from t29jobb_spesifikasjon where kategori = 'MAL' order by ovskrift");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    FindEquipment(main, equipment);
                    start.Answering<SeldaNex.cWorkOrderWizard, int>(w => true, wizard =>
                    {
                        var pages = WindowParts.Field<LanmeVia.Controls.Wizard>(wizard, "workOrderWizard");
                        Action next = () => pages.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>()).Single(b => b.Text == "Next >" || b.Text == "Finish").PerformClick();
                        WindowParts.Field<DevExpress.XtraEditors.RadioGroup>(wizard, "rg_woType").EditValue = "templet";
                        next();
                        start.Answering<SeldaNex.cLOV, int>(l => true, lov =>
                        {
                            var tree = WindowParts.Field<TreeView>(lov, "jttreeview");
                            tree.Nodes[0].Expand();
                            tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => ((WELDEBEX.cNodeType)n.Tag).NodeCode == template.ToString());
                            User.Press(WindowParts.Field<Control>(lov, "btnOK"));
                        }, () => { User.Press(WindowParts.Field<Control>(wizard, "btn_LOVtemplet")); return 0; });
                        next();
                        Assert.Equal("pageWOText", pages.SelectedPage.Name);
                        WindowParts.Field<RichTextBox>(wizard, "rtb_WOtext").Text = "Bytt filter";
                        next();
                        next();
                    }, () => { User.Menu(User.List(main), "NewWizard_WorkOrder"); return 0; });
                    Assert.Empty(start.Prompts);
                }
                Assert.Equal("1", Rows("select count(*) from t24jobb_historikk where js_objectid = " + template + " and tekst like '{_rtf1%Bytt filter%'").Rows[0][0].ToString());
            }
            finally
            {
                Action<string, object> delete = (sql, key) =>
                {
                    Conn.NewDeleteCommand(sql);
                    Conn.NewParameterValue("Delete", "key", key is int ? "int" : "varchar2", 50, key);
                    int rows = 0;
                    Conn.ExecuteDeleteSQL(ref rows);
                };
                delete("delete from t24jobb_historikk where js_objectid = ?", template);
                delete("delete from t29jobb_spesifikasjon where objectid = ?", template);
                delete("delete from objektklassedefinisjon where kategori = ? and child_kategori = 'M_A'", "M_JMAL");
            }
        }

        /// <summary>
        /// Clicks the equipment's New work order wizard through: a basic order named
        /// <paramref name="order"/>, planned today, "Bytt filter" typed on its description page,
        /// "Vis arbeidsordren" ticked; the order's window (modal) goes to <paramref name="inWindow"/>.
        /// </summary>
        static void ThroughTheWizard(BehindLicence start, string equipment, string order, Action<SeldaNex.cObjectWindow> inWindow)
        {
            var main = (SeldaNex.ISYMain)start.Form;
            FindEquipment(main, equipment);
            start.Answering<SeldaNex.cWorkOrderWizard, int>(w => true, wizard =>
            {
                Control pages = WindowParts.Field<Control>(wizard, "workOrderWizard");
                Action next = () => pages.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>()).Single(b => b.Text == "Next >" || b.Text == "Finish").PerformClick();
                WindowParts.Field<DevExpress.XtraEditors.RadioGroup>(wizard, "rg_woType").EditValue = "basic";
                next();
                WindowParts.Field<SeldaNex.cJTTextEdit>(wizard, "tb_WOname").Text = order;
                WindowParts.Field<SeldaNex.cJTDateEdit>(wizard, "dtp_plannedDate").EditValue = DateTime.Today;
                next();
                WindowParts.Field<RichTextBox>(wizard, "rtb_WOtext").Text = "Bytt filter";
                next();
                WindowParts.Field<DevExpress.XtraEditors.CheckEdit>(wizard, "cb_details").Checked = true;
                start.Answering<SeldaNex.cObjectWindow, int>(w => w.Modal, inWindow, () => { next(); return 0; });
            }, () => { User.Menu(User.List(main), "NewWizard_WorkOrder"); return 0; });
        }
    }
}
