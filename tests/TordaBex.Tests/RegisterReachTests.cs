/*
 * Runs xUnit facts that click through the main window, its tree, its lists and its child windows
 * with the User helpers. They then check each result both on screen and by querying the database
 * directly. Each fact opens a session with BehindLicence.Open and seeds its rows through
 * DatabaseStandIn.Insert on the shared active connection. It closes any open dialogs before
 * asserting that start.Prompts collected nothing. Text reads values back over that same
 * connection, and NewEquipment creates the equipment that the work orders and defects are attached
 * to.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// Registers and maintenance reached by clicking: the equipment window's individual
    /// follow-up and the tree after its Save, rename and Delete; the ribbon's Save on a property;
    /// an order's lines; the work-order window's fields, hours and own orders; the defect window's
    /// responsible person and its mail.
    /// </summary>
    public class RegisterReachTests
    {
        internal static string Text(string sql)
        {
            // Starts as an empty string, so the caller gets "" if GetText leaves the reference
            // untouched.
            string text = "";
            // The query goes to the shared active connection, which fills text by reference.
            JTDBConn.cActiveConn.ActiveConn.GetText(sql, ref text);
            return text;
        }

        // Level 1 equipment of the plant (parent 50), its lower levels' codes ".".
        internal static int NewEquipment(string name)
        {
            // This number is both the row key and the tree node name that the facts later select
            // with User.Node(main, "50", ...).
            int objid = DatabaseStandIn.NewNumber();
            // The list is a flat run of triples (column, type, value), the order
            // DatabaseStandIn.Insert reads them in; individoppf starts as "N", so the first fact
            // can see the tick turn it into "J".
            var values = new System.Collections.Generic.List<object> { "objid", "int", objid, "parent_objid", "int", 50, "navn", "varchar2", name, "kategori", "varchar2", "U",
                "nivaa", "int", 1, "k1", "varchar2", DatabaseStandIn.NewKey("K").Substring(0, 10), "individoppf", "varchar2", "N", "timestamp", "int", 1 };
            // Covers k2 through k10, nine columns, so the row carries ten code columns counting
            // k1.
            for (int level = 2; level <= 10; level++)
                values.AddRange(new object[] { "k" + level, "varchar2", "." });
            DatabaseStandIn.Insert(JTDBConn.cActiveConn.ActiveConn, "utstyr", values.ToArray());
            return objid;
        }

        /// <summary>
        /// True when some ribbon item has this tag, is not set to Never, and either has no links or
        /// has at least one visible link; an item linked only where nothing is visible counts as
        /// absent.
        /// </summary>
        static bool HasItem(SeldaNex.ISYMain main, string tag)
        {
            return main.Ribbon.Items.Cast<DevExpress.XtraBars.BarItem>().Any(i => tag == Convert.ToString(i.Tag) && i.Visibility != DevExpress.XtraBars.BarItemVisibility.Never && (i.Links.Count == 0 || i.Links.Cast<DevExpress.XtraBars.BarItemLink>().Any(l => l.Visible)));
        }

        /// <summary>
        /// Equipment: the window's field Individual follow-up, ticked and saved with a new name,
        /// gives the plant's node its new name at once and the ribbon its Move to store; the
        /// tree's Delete takes the other equipment's node from the tree.
        /// </summary>
        [Fact]
        public void EquipmentWindowTicksIndividualFollowUpAndTheTreeFollowsSaveRenameAndDelete()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                // Both pieces of equipment sit under node 50; the second serves only as a node to
                // select away to and then to delete.
                int first = NewEquipment(DatabaseStandIn.NewKey("Pumpe")), second = NewEquipment(DatabaseStandIn.NewKey("Vifte"));
                string renamed = DatabaseStandIn.NewKey("PUMPE NY ").ToUpper();
                User.Module(main, "Anlegg");
                User.Node(main, "50", first.ToString());
                User.Click(main, "Get");
                var window = User.Window();
                // Single throws unless the window holds exactly one check edit with this name.
                var follow = WindowParts.All<DevExpress.XtraEditors.CheckEdit>(window).Single(c => c.Name == "individoppf");
                follow.Checked = true;
                User.Type(window, "navn", renamed);
                User.Click(window, "Save");
                window.Close();
                // The saved tick is stored as "J", where NewEquipment wrote "N".
                Assert.Equal("J", Text("select individoppf from utstyr where objid = " + first));
                Assert.Equal(renamed, User.Tree(main).SelectedNode.Text);
                // Selects the other node and then the first again, so the ribbon check below sees
                // a fresh selection of the saved equipment.
                User.Node(main, "50", second.ToString());
                User.Node(main, "50", first.ToString());
                Assert.True(HasItem(main, "MoveIndivid_MoveToStore"));

                User.Node(main, "50", second.ToString());
                // Every cJTWarning raised while the Delete menu runs is matched (f => true) and
                // answered by clicking its first OK button; the action returns null because its
                // result is not used.
                start.Answering<FDVUserMessage.cJTWarning, object>(f => true, f => WindowParts.All<Button>(f).First(b => b.DialogResult == DialogResult.OK).PerformClick(),
                    () => { User.Menu(User.Tree(main), "Delete"); return null; });
                Assert.Equal("0", Text("select count(*) from utstyr where objid = " + second));
                // Checks only the children of node 50, where the deleted equipment's node was
                // listed.
                Assert.DoesNotContain(User.Tree(main).Nodes.Cast<TreeNode>().Single(n => n.Name == "50").Nodes.Cast<TreeNode>(), n => n.Name == second.ToString());
                start.CloseDialogs();
                // Joining the prompts with newlines makes any message shown during the fact both
                // fail the assertion and appear in its output.
                Assert.Equal("", string.Join("\n", start.Prompts));
            }
        }

        /// <summary>
        /// Property: the ribbon's Save on a property selected in the tree (its card docked in the
        /// explorer, which holds only its node) tells of no error and leaves the property as it is.
        /// </summary>
        [Fact]
        public void RibbonSaveOnASelectedPropertyTellsOfNoError()
        {
            string pro = DatabaseStandIn.NewKey("P").ToUpper(), other = DatabaseStandIn.NewKey("P").ToUpper();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                foreach (string code in new[] { pro, other })
                    DatabaseStandIn.Insert(JTDBConn.cActiveConn.ActiveConn, "pro", "pro_code", "varchar2", code, "name", "varchar2", "EIENDOM " + code);
                // The module is chosen again on each pass, so both properties go through the same
                // steps from the module's tree.
                foreach (string code in new[] { pro, other })
                {
                    User.Module(main, "Eiendommer");
                    User.Node(main, "Alle eiendommer", code);
                    User.Click(main, "Save");
                    start.CloseDialogs();
                    Assert.Equal("", string.Join("\n", start.Prompts));
                    // Both the node text and the stored name must still equal the name inserted
                    // above.
                    Assert.Equal("EIENDOM " + code, User.Tree(main).SelectedNode.Text);
                    Assert.Equal("EIENDOM " + code, Text("select name from pro where pro_code = '" + code + "'"));
                }
            }
        }

        /// <summary>
        /// Orders: the order window's lines get New and Add article in their toolbar; two lines
        /// typed are saved with the order.
        /// </summary>
        [Fact]
        public void AnOrdersLinesAreEnteredInItsWindow()
        {
            // This key is used twice: as the order's info text and as the suffix of each line's
            // description, and the final query matches both.
            string order = DatabaseStandIn.NewKey("BESTILLING ").ToUpper();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Bestillinger");
                User.Click(main, "NewEvent");
                var window = User.Window();
                var lines = WindowParts.All<QuadaNix.cJTDetailGridControl>(window).Single(g => g.Name == "ANMODNLINJER_DENNE");
                // MainView is cast to ColumnView so that cell values can be set on a row handle.
                var view = (DevExpress.XtraGrid.Views.Base.ColumnView)lines.MainView;
                foreach (string line in new[] { "Filter", "Reim" })
                {
                    User.Tool(lines, "NewRel");
                    // The description is written into whichever row is focused after NewRel runs.
                    view.SetRowCellValue(view.FocusedRowHandle, "beskrivelse", line + " " + order);
                }
                User.Type(window, "bestinfo_t", order);
                User.Click(window, "Save");
                window.Close();
                start.CloseDialogs();
                Assert.Equal("", string.Join("\n", start.Prompts));
                // Joins the lines to their order on bestref_k and expects the count "2", one for
                // each line typed.
                Assert.Equal("2", Text("select count(*) from t10bestillings_linje l, t09bestilling b where l.bestref_k = b.bestref_k and b.bestinfo_t = '" + order + "' and l.beskrivelse like '% " + order + "'"));
            }
        }

        /// <summary>
        /// Work orders: the work-order window (Egenskaper in the job plan's list) sets the
        /// responsible person, the executor (the user, by the name MyNameType gives), the text, and
        /// for the second the status Utført and its done date; the main window's My work orders
        /// today (PrintToDay) then reports both.
        /// </summary>
        [Fact]
        public void TheWorkOrderWindowSetsExecutorAndStatusAndMyOrdersTodayAreReported()
        {
            string document = null;
            // The preview callback stores the report text in document, which stays null if no
            // preview appears.
            using (var start = BehindLicence.Open(BehindLicence.PreviewReader(text => document = text), "FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                int equipment = NewEquipment(DatabaseStandIn.NewKey("Pumpe"));
                string first = DatabaseStandIn.NewKey("AO ").ToUpper(), second = DatabaseStandIn.NewKey("AO ").ToUpper();
                // Two work orders on the new equipment, both with status A and system status P,
                // planned for nine o'clock today.
                foreach (string name in new[] { first, second })
                    DatabaseStandIn.Insert(JTDBConn.cActiveConn.ActiveConn, "t24jobb_historikk", "objectid", "int", DatabaseStandIn.NewNumber(), "objid", "int", equipment, "navn", "varchar2", name,
                        "status_k", "varchar2", "A", "systemstatus", "varchar2", "P", "plan_dato", "date", DateTime.Today.AddHours(9));
                User.Module(main, "Jobbplan");
                User.Node(main, "Arbeidsordre");
                foreach (string name in new[] { first, second })
                {
                    User.Row(User.List(main), name);
                    User.Click(main, "Get");
                    var window = User.Window();
                    var fields = WindowParts.All<DevExpress.XtraEditors.LookUpEdit>(window).ToList();
                    fields.Single(c => c.Name == "ansvarlig").EditValue = JTLib.cStartData.MyName;
                    fields.Single(c => c.Name == "ansv_utf").EditValue = JTLib.cStartData.MyName;
                    // Finds the rich edit inside the control named tekst; setting SelectedText
                    // inserts the words at the caret.
                    var text = WindowParts.All<DevExpress.XtraRichEdit.RichEditControl>(WindowParts.All<Control>(window).Single(c => c.Name == "tekst")).Single();
                    text.SelectedText = "Bytt filter";
                    // Only the second order gets status U and a done date, so the two orders can
                    // be told apart in the checks below.
                    if (name == second)
                    {
                        fields.Single(c => c.Name == "status_k").EditValue = "U";
                        ((DevExpress.XtraEditors.BaseEdit)WindowParts.All<Control>(window).First(c => c.Name == "ferdig_dato")).EditValue = DateTime.Today;
                    }
                    User.Click(window, "Save");
                    window.Close();
                }
                start.CloseDialogs();
                Assert.Equal("", string.Join("\n", start.Prompts));
                // The text is stored as RTF; in the LIKE pattern '{_rtf1%' the underscore matches
                // any single character, here the backslash of the RTF header.
                Assert.Equal(JTLib.cStartData.MyName + "|" + JTLib.cStartData.MyName + "|A", Text("select ansvarlig || '|' || ansv_utf || '|' || status_k from t24jobb_historikk where navn = '" + first + "' and tekst like '{_rtf1%Bytt filter%'"));
                // Both sides format the done date as year-month-day, so the comparison ignores the
                // time of day.
                Assert.Equal("U|" + DateTime.Today.ToString("yyyy-MM-dd"), Text("select status_k || '|' || to_char(ferdig_dato, 'YYYY-MM-DD') from t24jobb_historikk where navn = '" + second + "'"));

                User.Click(main, "PrintToDay");
                // The message lists the prompts, so a report blocked by a message shows why.
                Assert.True(document != null, "no preview; prompts: " + string.Join(" | ", start.Prompts));
                Assert.Contains(first, document);
                Assert.Contains(second, document);
            }
        }

        /// <summary>
        /// Defects: the defect window's responsible person, chosen and saved, is whom the Feil
        /// module's Send e-mail mails (the template of a registered defect, DE/R).
        /// </summary>
        [Fact]
        public void TheDefectWindowsResponsiblePersonGetsTheDefectsMail()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                var conn = JTDBConn.cActiveConn.ActiveConn;
                int equipment = NewEquipment(DatabaseStandIn.NewKey("Tavle"));
                string first = DatabaseStandIn.NewKey("LEKKASJE "), second = DatabaseStandIn.NewKey("SPREKK "), person = DatabaseStandIn.NewKey("Person ");
                // Two defects on the new equipment, both type F and status R, dated today.
                foreach (string name in new[] { first, second })
                    DatabaseStandIn.Insert(conn, "t119feil", "objectid", "int", DatabaseStandIn.NewNumber(), "objid", "int", equipment, "navn", "varchar2", name, "type", "varchar2", "F",
                        "status", "varchar2", "R", "dato", "date", DateTime.Today, "timestamp", "int", 1);
                // The person's person_t value is what the window's lookup is set to below, and it
                // is also what ansvarlig stores.
                DatabaseStandIn.Insert(conn, "t146person", "person_k", "varchar2", DatabaseStandIn.NewKey("P"), "person_t", "varchar2", person, "epost", "varchar2", "feil@dravoria.test", "objectid", "int", DatabaseStandIn.NewNumber());
                int deleted = 0;
                // Clears any existing DE/R templates, so the template inserted below is the only
                // one for a registered defect; ExecuteDeleteSQL returns "OK" on success and puts
                // the count in deleted.
                conn.NewDeleteCommand("delete from emailnotifications where category = 'DE' and status = 'R'");
                Assert.Equal("OK", conn.ExecuteDeleteSQL(ref deleted));
                string subject = DatabaseStandIn.NewKey("Feil ");
                // to_person ANSVARLIG points the mail at the defect's responsible person; the
                // subject and body columns carry the language suffix that the session uses.
                DatabaseStandIn.Insert(conn, "emailnotifications", "id", "int", DatabaseStandIn.NewNumber(), "category", "varchar2", "DE", "status", "varchar2", "R",
                    "to_person", "varchar2", "ANSVARLIG", "attachment", "varchar2", "N", "subject_" + JTLib.cStartData.LangSuffix, "varchar2", subject, "body_" + JTLib.cStartData.LangSuffix, "varchar2", "Se feilen");
                User.Module(main, "Feil");
                User.Node(main, "Feil");
                User.Row(User.List(main), second);
                User.Click(main, "Get");
                var window = User.Window();
                WindowParts.All<DevExpress.XtraEditors.LookUpEdit>(window).Single(c => c.Name == "ansvarlig").EditValue = person;
                User.Click(window, "Save");
                window.Close();
                Assert.Equal(person, Text("select ansvarlig from t119feil where navn = '" + second + "'"));
                // The row is selected again after the window closes, so Send e-mail acts on the
                // saved defect.
                User.Row(User.List(main), second);
                // The server listens on the configured SMTP host and port and collects the mails
                // sent while it is open; leaving the using block disposes it.
                using (var server = new MailServer(JTLib.cStartData.SMTPHost, JTLib.cStartData.SMTPPort))
                {
                    User.Click(main, "SendDefectEMail");
                    // SingleOrDefault gives null when no mail carries the subject and throws when
                    // more than one does.
                    string mail = server.Mails.SingleOrDefault(m => m.Contains(subject));
                    Assert.True(mail != null, "no mail; prompts: " + string.Join(" | ", start.Prompts));
                    // The mail must be addressed to the e-mail stored for the person chosen in the
                    // window.
                    Assert.Contains("feil@dravoria.test", mail);
                }
            }
        }
    }
}
