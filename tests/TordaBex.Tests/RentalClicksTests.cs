using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// Rental contracts, invoicing, rent regulation by the index, initiatives, vouchers, the
    /// regulation warning, the SESAM export, the ISY Eiendom transfer, each reached
    /// from BehindLicence.Open("FENRIVIO") by
    /// what a user clicks: a navigator group, a tree node, a ribbon, toolbar or menu item.
    /// </summary>
    public class RentalClicksTests
    {
        // ---- Rows of the test's own keys ----

        internal static string Q(string sql)
        {
            var dt = new DataTable();
            Assert.Equal("OK", JTDBConn.cActiveConn.ActiveConn.GetDataTable(ref dt, sql));
            return dt.Rows.Count == 0 ? null : dt.Rows[0][0].ToString();
        }

        internal static void S(string sql)
        {
            Assert.Equal("OK", FDVLib.HelpClasses.RunSQLCommand(sql));
        }

        internal static string NewProperty()
        {
            string pro = DatabaseStandIn.NewKey("P");
            DatabaseStandIn.Insert(JTDBConn.cActiveConn.ActiveConn, "pro", "pro_code", "varchar2", pro, "name", "varchar2", "Eiendom " + pro, "objid", "int", DatabaseStandIn.NewNumber());
            return pro;
        }

        static int NewTenant()
        {
            int id = DatabaseStandIn.NewNumber();
            S("insert into ecorep (ecorep_id, rep_ident, name) values (" + id + ", 'R" + id + "', 'Leietaker " + id + "')");
            return id;
        }

        static string NewLeaseType()
        {
            int cost = DatabaseStandIn.NewNumber();
            S("insert into leaaddtype (leaadd_id, description) values (" + cost + ", 'Husleie " + cost + "')");
            string type = DatabaseStandIn.NewKey("T");
            S("insert into leatype (lea_type, description, leaadd_id) values ('" + type + "', 'Utleie', " + cost + ")");
            return type;
        }

        static string NewLeaseStatus()
        {
            string status = DatabaseStandIn.NewKey("S");
            S("insert into leastatus (lea_status, description, invoice_flag) values ('" + status + "', 'Aktiv " + status + "', -1)");
            return status;
        }

        // A contract of the type and status on the property, quarterly from 1 January 2026, the tenant paying and signing.
        static int NewContract(string pro, string type, string status, int tenant)
        {
            int id = DatabaseStandIn.NewNumber();
            S("insert into lealease (lealease_id, lease_ident, description, lea_type, lea_status, leainv_type, leafreq_type, rent_start_date, rent_end_date, day_due) values (" + id +
                ", 'K" + id + "', 'Kontrakt " + id + "', '" + type + "', '" + status + "', 'F', 'M3', to_date('2026-01-01', 'YYYY-MM-DD'), to_date('2030-12-31', 'YYYY-MM-DD'), 1)");
            S("insert into leasepro (leasepro_id, lealease_id, pro_code, cost_year, pay_flag) values (" + DatabaseStandIn.NewNumber() + ", " + id + ", '" + pro + "', 120000, -1)");
            S("insert into leaserep (leaserep_id, lealease_id, ecorep_id, pay_flag, contract_flag) values (" + DatabaseStandIn.NewNumber() + ", " + id + ", " + tenant + ", -1, -1)");
            return id;
        }

        // ---- Jobs ----

        // Runs the step; the message box it asks is answered Yes.
        static void Yes(BehindLicence start, Action run)
        {
            start.Answering<Form, int>(h => h.GetType().Name == "MessageBoxForm", h => All<Button>(h).First(b => b.Text.Replace("&", "") == "Yes").PerformClick(), () => { run(); return 0; });
        }

        // A new row (NewRel) in the window's detail grid named grid, its cells typed in.
        internal static void NewRow(Control window, string grid, string field, object value, string field2, object value2)
        {
            var detail = All<QuadaNix.cJTDetailGridControl>(window).First(d => d.Name == grid);
            User.Tool(detail, "NewRel");
            var view = (DevExpress.XtraGrid.Views.Base.ColumnView)detail.MainView;
            view.SetRowCellValue(view.FocusedRowHandle, field, value);
            view.SetRowCellValue(view.FocusedRowHandle, field2, value2);
        }

        static void DoubleClick(Control grid)
        {
            typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(All<DataGridView>(grid).Single(), new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// The property card ("Vis detaljer" on a property of Eiendommer) has a grid of contracts
        /// (LEALEASEPRO), whose New (New_LEALEASE) opens the contract window (LeieKontrakt, on the
        /// property) with the layout's fields and its grids of tenants and rents, each with a new
        /// row (NewRel); closing it with the changes saved makes the contract on the property:
        /// two are made. Its Get with no contract selected opens nothing.
        /// </summary>
        [Fact]
        public void ContractIsMadeFromThePropertyCardsContractGrid()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                string pro = NewProperty();
                string type = NewLeaseType();
                string status = NewLeaseStatus();
                int tenant = NewTenant();
                int rent = int.Parse(Q("select leaadd_id from leatype where lea_type = '" + type + "'"));
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Eiendommer");
                User.Node(main, "Alle eiendommer", pro);
                var card = All<QuadaNix.EiendomUI>(User.Explorer(main)).First(f => !f.IsDisposed);
                start.Answering<QuadaNix.cJTRibbonFormWindow, int>(f => !(f is SeldaNex.cObjectWindow), f =>
                {
                    var grid = Field<QuadaNix.cJTDetailGridControl>(All<QuadaNix.EiendomUI>(f).First(), "gridlease");
                    User.Tool(grid, "Get");
                    foreach (string name in new[] { "A", "B" })
                    {
                        start.Answering<SeldaNex.cObjectWindow, int>(g => true, g =>
                        {
                            User.Type(g, "description", "Kontrakt " + name + " " + pro);
                            All<SeldaNex.cJTLookUpEdit>(g).First(c => c.Name == "lea_type").EditValue = type;
                            All<SeldaNex.cJTLookUpEdit>(g).First(c => c.Name == "lea_status").EditValue = status;
                            All<DevExpress.XtraEditors.DateEdit>(g).First(c => c.Name == "rent_start_date").EditValue = new DateTime(2026, 1, 1);
                            NewRow(g, "LEASEREP", "ecorep_id", tenant, "pay_flag", -1);
                            NewRow(g, "LEASEADD", "leaadd_id", rent, "cost_year", name == "A" ? 120000 : 60000);
                            Yes(start, g.Close);
                        }, () => { User.Tool(grid, "New_LEALEASE"); return 0; });
                    }
                    f.Close();
                }, () => { User.Press(All<SeldaNex.cJTLinkLabel>(card).First()); return 0; });
                start.CloseDialogs();
                Assert.Equal("", string.Join(" | ", start.Prompts));
                Assert.Equal(("Kontrakt A " + pro).ToUpper() + "|" + type + "|" + status + "|2026-01-01|" + pro + "|" + tenant + "|-1|120000.00," + ("Kontrakt B " + pro).ToUpper() + "|" + type + "|" + status + "|2026-01-01|" + pro + "|" + tenant + "|-1|60000.00",
                    Q("select group_concat(concat(l.description, '|', l.lea_type, '|', l.lea_status, '|', date_format(l.rent_start_date, '%Y-%m-%d'), '|', p.pro_code, '|', r.ecorep_id, '|', r.pay_flag, '|', a.cost_year) order by l.description) " +
                        "from lealease l join leasepro p on p.lealease_id = l.lealease_id join leaserep r on r.lealease_id = l.lealease_id join leaseadd a on a.lealease_id = l.lealease_id where l.description like 'Kontrakt _ " + pro + "'"));
            }
        }

        /// <summary>
        /// Eiendommer → Alle eiendommer, a property's row clicked: the side panel beside the list (the
        /// generic form of PRO) lists the property's contract in its grid Leiekontrakter (LEALEASEPRO),
        /// as the property card does.
        /// </summary>
        [Fact]
        public void PropertysSidePanelListsItsContracts()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                string pro = NewProperty();
                int lease = NewContract(pro, NewLeaseType(), NewLeaseStatus(), NewTenant());
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Eiendommer");
                User.Node(main, "Alle eiendommer");
                User.Row(User.List(main), pro);
                var panel = All<QuadaNix.cObjectForm>(User.Explorer(main)).Single(f => !f.IsDisposed);
                var view = (DevExpress.XtraGrid.Views.Base.ColumnView)All<QuadaNix.cJTDetailGridControl>(panel).Single(g => g.Name == "LEALEASEPRO").MainView;
                Assert.Equal(new[] { "K" + lease }, Enumerable.Range(0, view.RowCount).Select(r => Convert.ToString(view.GetRowCellValue(r, "lease_ident"))));
                Assert.Equal("", string.Join(" | ", start.Prompts));
            }
        }

        // Grants the log-on user the right to generate and invoice while the step runs.
        static void MayInvoice(Action run)
        {
            string user = FDVLib.cStartData.JTUser.ToUpper();
            string kept = Q("select may_generate_invoicing_data from t146person where brukerid = '" + user + "'");
            S("update t146person set may_generate_invoicing_data = 1 where brukerid = '" + user + "'");
            RentalModule.Model.Users.ISYUser.ActiveUser = null;
            try
            {
                run();
            }
            finally
            {
                S("update t146person set may_generate_invoicing_data = " + (string.IsNullOrEmpty(kept) ? "null" : kept) + " where brukerid = '" + user + "'");
                RentalModule.Model.Users.ISYUser.ActiveUser = null;
            }
        }

        // The contract's window (Get on its row in the property card's contract grid), whose tab of
        // invoices (FakturaHistorikk) generates its invoicing basis (GenerateInvoicingData) for the
        // period chosen (ChooseInvPeriod: this year's first), the result told in a list; both answered
        // OK, or the period's choice cancelled.
        static void GenerateBasis(BehindLicence start, SeldaNex.ISYMain main, string pro, int lease, bool cancel = false)
        {
            User.Module(main, "Eiendommer");
            User.Node(main, "Alle eiendommer", pro);
            var card = All<QuadaNix.EiendomUI>(User.Explorer(main)).First(f => !f.IsDisposed);
            start.Answering<QuadaNix.cJTRibbonFormWindow, int>(f => All<QuadaNix.EiendomUI>(f).Any(), f =>
            {
                var grid = Field<QuadaNix.cJTDetailGridControl>(All<QuadaNix.EiendomUI>(f).First(), "gridlease");
                User.Row(grid, "K" + lease);
                start.Answering<QuadaNix.cJTRibbonFormWindow, int>(g => All<QuadaNix.LeiekontraktUI>(g).Any(), g =>
                {
                    var invoices = All<QuadaNix.Egenskapsbilder.FakturaHistorikk>(g).Single();
                    start.Answering<Form, int>(d => All<DevExpress.XtraEditors.SimpleButton>(d).Any(b => b.Text == "OK"), d => User.Press(All<DevExpress.XtraEditors.SimpleButton>(d).First(b => (b.Text == "OK") != cancel)),
                        () => { User.Tool(invoices.Controls.OfType<QuadaNix.cJTDevExToolStrip>().Single(), "GenerateInvoicingData"); return 0; });
                    g.Close();
                }, () => { User.Tool(grid, "Get"); return 0; });
                f.Close();
            }, () => { User.Press(All<SeldaNex.cJTLinkLabel>(card).First()); return 0; });
        }

        /// <summary>
        /// The invoicing run: each contract's window generates its invoicing basis (refused to a
        /// user who may not invoice); in the Fakturering module's invoicing basis
        /// (Fakturagrunnlag) both invoices are ticked as checked and saved, and Execute, answered
        /// Yes, posts them to the invoice log (lealog) and writes the invoice file under
        /// InvoiceFileLocation. The invoice log (Fakturalogg) shows each one's contract, and
        /// CreateCredit on one makes its credit invoice (K, the amount negated).
        /// </summary>
        [Fact]
        public void InvoicingRunPostsTheContractsBasisAndTheLogCreditsAnInvoice()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                string pro = NewProperty();
                string type = NewLeaseType();
                string status = NewLeaseStatus();
                int tenant = NewTenant();
                int[] leases = { NewContract(pro, type, status, tenant), NewContract(pro, type, status, tenant) };
                var main = (SeldaNex.ISYMain)start.Form;
                S("update t146person set may_generate_invoicing_data = 0 where brukerid = '" + FDVLib.cStartData.JTUser.ToUpper() + "'");
                RentalModule.Model.Users.ISYUser.ActiveUser = null;
                GenerateBasis(start, main, pro, leases[0]);
                Assert.Equal("MessageBoxForm: " + FDVLib.cStartData.JTAppMainName + ": " + FDVLib.cJTApplicationText.GetUserMessage("NoPrivilegesGenerateInvoicingData"), start.Prompts.Single());
                start.Prompts.Clear();
                // (The owner's right as the default data gives it.)
                S("update t146person set may_generate_invoicing_data = 1 where brukerid = '" + FDVLib.cStartData.JTUser.ToUpper() + "'");
                int first = 0, second = 0;
                MayInvoice(() =>
                {
                    foreach (int lease in leases)
                        GenerateBasis(start, main, pro, lease);
                    first = int.Parse(Q("select leaout_id from leaout where lealease_id = " + leases[0]));
                    second = int.Parse(Q("select leaout_id from leaout where lealease_id = " + leases[1]));
                    User.Module(main, "Fakturering");
                    User.Node(main, "Fakturagrunnlag");
                    var basis = Field<RentalModule.View.InvoiceList>(All<QuadaNix.Oversiktsbilder.FaktureringUI>(User.Explorer(main)).First(f => !f.IsDisposed), "invoiceList");
                    var rows = (DevExpress.XtraGrid.Views.Grid.GridView)Field<DevExpress.XtraGrid.GridControl>(basis, "gridControl1").MainView;
                    foreach (int invoice in new[] { first, second })
                        rows.SetRowCellValue(Enumerable.Range(0, rows.DataRowCount).Single(r => ((RentalModule.Model.Invoices.Invoice)rows.GetRow(r)).InvoiceID == invoice), "IsChecked", true);
                    User.Click(main, "Save");
                    Yes(start, () => User.Press(Field<DevExpress.XtraEditors.SimpleButton>(basis, "executeInvoicingButton")));
                    for (int i = 0; i < 200 && Q("select count(*) from lealog where leaout_id in (" + first + ", " + second + ")") != "2"; i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(100);
                    }
                });
                Assert.Equal("", string.Join(" | ", start.Prompts));
                Assert.Equal("30000.00,30000.00", Q("select group_concat(total_amount) from lealog where leaout_id in (" + first + ", " + second + ")"));
                string batch = Q("select batch_ident from lealog where leaout_id = " + first);
                string file = FDVLib.cStartData.GetJTParameter("InvoiceFileLocation") + batch + "." + FDVLib.cStartData.GetJTParameter("InvoiceFileExtension");
                // (Its lines follow the file type's layout of InvoiceFileType, which other tests set to their own.)
                Assert.True(File.Exists(file), file);

                User.Node(main, "Fakturalogg");
                var list = Field<RentalModule.View.InvoiceList>(All<QuadaNix.Oversiktsbilder.FaktureringUI>(User.Explorer(main)).First(f => !f.IsDisposed), "invoiceList");
                var view = (DevExpress.XtraGrid.Views.Grid.GridView)Field<DevExpress.XtraGrid.GridControl>(list, "gridControl1").MainView;
                int row = Enumerable.Range(0, view.DataRowCount).Single(r => ((RentalModule.Model.Invoices.Invoice)view.GetRow(r)).InvoiceID == first);
                Assert.Equal("K" + leases[0], ((RentalModule.Model.Invoices.Invoice)view.GetRow(row)).ContractIdent);
                view.ClearSelection();
                view.FocusedRowHandle = row;
                view.SelectRow(row);
                User.Tool(list, "CreateCredit");
                Assert.Equal("", string.Join(" | ", start.Prompts));
                Assert.Equal("K|-30000.00", Q("select concat(inv_type, '|', total_amount) from leaout where credit_leaout_id = " + first));
                Assert.Equal("-1", Q("select credit_flag from lealog where leaout_id = " + first));
                Assert.Null(Q("select leaout_id from leaout where credit_leaout_id = " + second));
            }
        }

        /// <summary>
        /// A save of the invoicing basis that the database refuses (its invoice's header removed
        /// meanwhile by another user, its lines left: saving writes the lines again under their
        /// keys) is told by the database's message, not "Error in the application.".
        /// </summary>
        [Fact]
        public void RefusedSaveOfTheInvoicingBasisTellsTheDatabasesMessage()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                string pro = NewProperty();
                int lease = NewContract(pro, NewLeaseType(), NewLeaseStatus(), NewTenant());
                var main = (SeldaNex.ISYMain)start.Form;
                MayInvoice(() =>
                {
                    GenerateBasis(start, main, pro, lease);
                    int invoice = int.Parse(Q("select leaout_id from leaout where lealease_id = " + lease));
                    string line = Q("select min(leaoutdet_id) from leaoutdet where leaout_id = " + invoice);
                    User.Module(main, "Fakturering");
                    User.Node(main, "Fakturagrunnlag");
                    var basis = Field<RentalModule.View.InvoiceList>(All<QuadaNix.Oversiktsbilder.FaktureringUI>(User.Explorer(main)).First(f => !f.IsDisposed), "invoiceList");
                    var rows = (DevExpress.XtraGrid.Views.Grid.GridView)Field<DevExpress.XtraGrid.GridControl>(basis, "gridControl1").MainView;
                    rows.SetRowCellValue(Enumerable.Range(0, rows.DataRowCount).Single(r => ((RentalModule.Model.Invoices.Invoice)rows.GetRow(r)).InvoiceID == invoice), "IsChecked", true);
                    S("delete from leaout where leaout_id = " + invoice);
                    User.Click(main, "Save");
                    string prompt = start.Prompts.Single();
                    Assert.StartsWith("MessageBoxForm: " + FDVLib.cStartData.JTAppMainName + ": ", prompt);
                    Assert.Contains("Duplicate entry '" + line + "'", prompt);
                });
            }
        }

        /// <summary>
        /// Rent regulation by the index, in the generation of a contract's invoicing basis: a
        /// contract regulated each January by October's index (from 100 to 104 the year before),
        /// its period's choice first cancelled (nothing is made), has its yearly rent raised by 4 %
        /// (the old and new rent logged in leacpipro) and is invoiced at the new rent.
        /// </summary>
        [Fact]
        public void BasisGenerationRegulatesTheRentByTheIndex()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                string pro = NewProperty();
                int lease = NewContract(pro, NewLeaseType(), NewLeaseStatus(), NewTenant());
                int year = DateTime.Now.Year;
                string index = DatabaseStandIn.NewKey("I");
                S("update lealease set rent_start_date = to_date('" + (year - 2) + "-03-01', 'YYYY-MM-DD'), sch_method = 'I', sch_base_month = 10, sch_cpi_month = 1, sch_auto = '-1', leacpi_type = '" + index + "' where lealease_id = " + lease);
                S("insert into leacpi (leacpi_type, cpi_year, cpi_month, cpi_value) values ('" + index + "', " + (year - 2) + ", 10, 100)");
                S("insert into leacpi (leacpi_type, cpi_year, cpi_month, cpi_value) values ('" + index + "', " + (year - 1) + ", 10, 104)");
                var main = (SeldaNex.ISYMain)start.Form;
                MayInvoice(() =>
                {
                    GenerateBasis(start, main, pro, lease, true);
                    Assert.Null(Q("select leaout_id from leaout where lealease_id = " + lease));
                    GenerateBasis(start, main, pro, lease);
                });
                Assert.Equal("", string.Join(" | ", start.Prompts));
                Assert.Equal("124800.00", Q("select concat(cost_year, '') from leasepro where lealease_id = " + lease));
                Assert.Equal("120000.00|124800.00|4.00", Q("select concat(old_cost_year, '|', new_cost_year, '|', cpi_pct_used) from leacpipro where lealease_id = " + lease));
                Assert.Equal("31200.00", Q("select concat(total_amount, '') from leaout where lealease_id = " + lease));
            }
        }

        /// <summary>
        /// Initiatives from the navigator group Tiltak og anskaffelser: its tree (the statuses, then
        /// the properties of the equipment table as the program's start reads it) offers no menu on a
        /// status; on a property, "Tiltak" opens the initiative's window (InitiativeForm), where two
        /// are named, made active and saved; the property selected under Aktive lists both.
        /// </summary>
        [Fact]
        public void InitiativesAreMadeOnAPropertyAndListedThere()
        {
            string key = DatabaseStandIn.NewKey("G");
            using (BehindLicence.Open("FENRIVIO"))
            {
                int group = DatabaseStandIn.NewNumber();
                S("insert into utstyr (objid, parent_objid, nivaa, utstyr_k, kategori, k1, k1_n, navn) values (" + group + ", 50, 1, 'PROGROUP', 'U', '" + key + "', 'Gruppe " + key + "', 'Gruppe " + key + "')");
                S("insert into utstyr (objid, parent_objid, nivaa, utstyr_k, kategori, k1, k1_n, k2, k2_n, navn) values (" + DatabaseStandIn.NewNumber() + ", " + group + ", 2, 'PRO', 'U', '" + key + "', 'Gruppe " + key + "', 'E" + key + "', 'Eiendom " + key + "', 'Eiendom " + key + "')");
            }
            // (The program reads the equipment table once, at its start: this window's is a new start.)
            typeof(InitiativeModule.Models.NavigatorModels.InitiativeNavigator).GetField("equipments", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                var navigator = (InitiativeModule.NavigatorItems.NavigatorControlContainerBase)User.Module(main, "Tiltak og anskaffelser").ControlContainer;
                var tree = All<TreeView>(navigator).Single();
                Assert.NotEqual(IntPtr.Zero, tree.Handle);
                TreeNode active = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Aktive");
                TreeNode property = active.Nodes.Cast<TreeNode>().Single(n => n.Text.Contains(key)).Nodes.Cast<TreeNode>().Single(n => n.Text.Contains(key));
                tree.SelectedNode = active;
                Assert.Throws<InvalidOperationException>(() => User.Menu(tree, "tilakToolStripMenuItem"));
                foreach (string name in new[] { "Tak " + key, "Vinduer " + key })
                {
                    tree.SelectedNode = property;
                    start.Answering<InitiativeModule.Views.InitiativeForm, int>(f => true, f =>
                    {
                        User.Type(f, "initiativeNameTextEdit", name);
                        var status = All<DevExpress.XtraEditors.ComboBoxEdit>(f).Single(c => c.Name == "statusComboBoxEdit");
                        status.EditValue = status.Properties.Items.Cast<InitiativeModule.Models.InitiativeStatus>().Single(i => i.Code == "A");
                        Field<DevExpress.XtraBars.BarItem>(f, "saveButtonItem").PerformClick();
                        f.Close();
                    }, () => { User.Menu(tree, "tilakToolStripMenuItem"); return 0; });
                }
                tree.SelectedNode = active;
                tree.SelectedNode = property;
                var listed = (System.Collections.Generic.List<InitiativeModule.Models.Initiative>)Field<DevExpress.XtraGrid.GridControl>(navigator.BelongingGridControl, "initiativegridControl").DataSource;
                Assert.Equal(new[] { "Tak " + key, "Vinduer " + key }, listed.Select(i => i.Name).OrderBy(n => n));
                Assert.Equal("", string.Join(" | ", start.Prompts));
            }
        }

        /// <summary>
        /// An economy voucher: the orders' root (Bestillinger) offers "Nytt bilag" (New_Invoice),
        /// whose window (cInvoiceForm) takes its number, date and amount; Save is refused while the
        /// person it is sent to is missing, and with the person saves the voucher
        /// (t155konteringsbilag). The search module's free-text search of vouchers (Bilag, ticked)
        /// finds it by its number, and its row opens it.
        /// </summary>
        [Fact]
        public void VoucherIsMadeFromTheOrdersRootAndFoundBySearch()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Bestillinger");
                User.Node(main, "Bestillinger");
                User.Menu(User.Tree(main), "New_Invoice");
                var window = User.Window();
                SeldaNex.cObjectWindow shown = null;
                string number = DatabaseStandIn.NewKey("B").ToUpper();
                try
                {
                    User.Type(window, "bilagsnummer", number);
                    All<DevExpress.XtraEditors.DateEdit>(window).Single(c => c.Name == "bilagsdato").EditValue = new DateTime(2026, 5, 2);
                    User.Type(window, "fakturabelop", "1250");
                    User.Tool(window, "Save");
                    Assert.Equal("MessageBoxForm: : " + FDVLib.cJTApplicationText.GetUserMessage("INVALIDDATAINV") + " " + FDVLib.cJTApplicationText.GetUserMessage("NOPERSONGATIL"), start.Prompts.Single());
                    start.Prompts.Clear();
                    All<SeldaNex.cJTLookUpEdit>(window).Single(c => c.Name == "person_k_ga_til").EditValue = FDVLib.cStartData.JTUser.ToUpper();
                    User.Tool(window, "Save");
                    Assert.Equal("2026-05-02|1250|" + FDVLib.cStartData.JTUser.ToUpper(), Q("select concat(date_format(bilagsdato, '%Y-%m-%d'), '|', fakturabelop, '|', person_k_ga_til) from t155konteringsbilag where bilagsnummer = '" + number + "'"));

                    User.Module(main, "Søk");
                    var search = All<SeldaNex.cSearch>(User.Navigator(main)).First();
                    foreach (var module in All<DevExpress.XtraEditors.CheckEdit>(search))
                        module.Checked = module.Text == "Bilag";
                    Field<Control>(search, "txb_search1").Text = number;
                    search.PerformSearch();
                    User.Row(User.List(main), number, true);
                    shown = User.Window();
                    Assert.NotSame(window, shown);
                    Assert.Equal(number + "|1250", All<DevExpress.XtraEditors.TextEdit>(shown).Single(c => c.Name == "bilagsnummer").Text + "|" + All<DevExpress.XtraEditors.TextEdit>(shown).Single(c => c.Name == "fakturabelop").Text);
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                }
                finally
                {
                    window.Dispose();
                    if (shown != null)
                        shown.Dispose();
                }
            }
        }

        /// <summary>
        /// Varsel om regulering (the property's ribbon item RegulationWarning) lists the coming
        /// regulations; a double-click with no row focused opens nothing, one on the contract's
        /// row opens its costs before and after (RegulationWarningDetailForm, whose resources
        /// stood missing).
        /// </summary>
        [Fact]
        public void RegulationWarningOpensTheContractsCostsBeforeAndAfter()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                string pro = NewProperty();
                int lease = NewContract(pro, NewLeaseType(), NewLeaseStatus(), NewTenant());
                int regulation = DatabaseStandIn.NewNumber();
                S("insert into rent_update_approval (rent_update_approval_id, lealease_id, next_rent_update_date) values (" + regulation + ", " + lease + ", to_date('2027-01-01', 'YYYY-MM-DD'))");
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Eiendommer");
                User.Node(main, "Alle eiendommer", pro);
                User.Click(main, "RegulationWarning");
                var form = Application.OpenForms.OfType<QuadaNix.Dialogbilder.RegulationWarningForm>().Single();
                try
                {
                    var grid = All<DevExpress.XtraGrid.GridControl>(form).Single();
                    var view = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;
                    view.FocusedRowHandle = DevExpress.XtraGrid.GridControl.InvalidRowHandle;
                    DoubleClick(grid);
                    Assert.Empty(Application.OpenForms.OfType<QuadaNix.Dialogbilder.RegulationWarningDetailForm>());
                    view.FocusedRowHandle = Enumerable.Range(0, view.RowCount).Single(r => view.GetDataRow(r)["rent_update_approval_id"].ToString() == regulation.ToString());
                    string opened = null;
                    start.Answering<QuadaNix.Dialogbilder.RegulationWarningDetailForm, int>(d => true, d => { opened = d.Text; d.Close(); }, () => { DoubleClick(grid); return 0; });
                    Assert.NotNull(opened);
                }
                finally
                {
                    form.Dispose();
                }
                Assert.Equal("", string.Join(" | ", start.Prompts));
            }
        }

        /// <summary>
        /// Overfør fra ISY Eiendom (the property's ribbon item TransferFromISYE) tells a log-on
        /// that the database refuses; with the right one it reads each checked table there and
        /// reports each table's result (a key that stands here already stops its table).
        /// </summary>
        [Fact]
        public void TransferFromISYEiendomTellsAWrongLogOnAndTransfersTheProperties()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                string pro = NewProperty();
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Eiendommer");
                User.Node(main, "Alle eiendommer", pro);
                string log = null;
                start.Answering<QuadaNix.KopierISYETilFENRIVIO, int>(d => true, d =>
                {
                    var fields = All<DevExpress.XtraEditors.TextEdit>(d).Where(t => !(t is DevExpress.XtraEditors.MemoEdit)).ToList();
                    fields[0].EditValue = DatabaseStandIn.User;
                    fields[1].EditValue = "galt";
                    fields[2].EditValue = DatabaseStandIn.Database;
                    User.Press(All<DevExpress.XtraEditors.SimpleButton>(d).Single());
                    Assert.StartsWith("MessageBoxForm: : ISY Eiendom: ", start.Prompts.Single());
                    fields[1].EditValue = DatabaseStandIn.Password;
                    User.Press(All<DevExpress.XtraEditors.SimpleButton>(d).Single());
                    log = All<DevExpress.XtraEditors.MemoEdit>(d).Single().Text;
                    d.Close();
                }, () => { User.Click(main, "TransferFromISYE"); return 0; });
                Assert.Equal(1, start.Prompts.Count);
                Assert.Equal(new[] { "pro", "proground", "probld", "probldfloor", "probldzone", "probldrom", "proland" },
                    log.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Substring(0, l.IndexOf(':'))));
            }
        }

        /// <summary>
        /// Eksporter kontrakter til SESAM (the property's ribbon item LeaseExportAllToSESAMButton)
        /// queues in change_log the contracts that SESAM may take (the contract party's invoice
        /// address known there) and tells the count; a contract whose party SESAM doesn't know
        /// stays out.
        /// </summary>
        [Fact]
        public void SESAMExportQueuesTheContractsWithAKnownInvoiceAddress()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                string pro = NewProperty();
                string type = NewLeaseType();
                string status = NewLeaseStatus();
                int known = NewTenant();
                S("insert into repaddress (repaddress_id, ecorep_id, repaddress_type, external_id) values (" + DatabaseStandIn.NewNumber() + ", " + known + ", 'Fakturaadresse', 'S" + known + "')");
                int valid = NewContract(pro, type, status, known);
                int left = NewContract(pro, type, status, NewTenant());
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Eiendommer");
                User.Node(main, "Alle eiendommer", pro);
                User.Click(main, "LeaseExportAllToSESAMButton");
                start.CloseDialogs();
                Assert.StartsWith("MessageBoxForm: " + FDVLib.cJTApplicationText.GetUserMessage("LeaseExportAllToSESAMTransferMessageTitle") + ": ", start.Prompts.Single());
                Assert.Equal("1", Q("select count(*) from change_log where object_type = 'RentalContract' and object_id = " + valid));
                Assert.Equal("0", Q("select count(*) from change_log where object_type = 'RentalContract' and object_id = " + left));
            }
        }
    }
}
