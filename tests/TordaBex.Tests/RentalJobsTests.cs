using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// The main window, opened once behind the licence check for the rental, invoicing, economy
    /// and initiative jobs, with the settings of those jobs in jtparameters: the price index
    /// address (a local HTTP server, python3 -m http.server, serving a folder of this machine)
    /// and the Visma folder (a folder of this machine). The setup data's values are put back and
    /// the server stopped at the end. The price index is fetched (AutomaticKpiUpdate) only in
    /// the window of PriceIndexMainWindow.
    /// </summary>
    public class RentalMainWindow : IDisposable
    {
        internal readonly BehindLicence Start;
        internal readonly string Folder = Path.Combine(Path.GetTempPath(), DatabaseStandIn.NewKey("rental"));
        internal string Served { get { return Path.Combine(Folder, "served"); } }
        internal string Visma { get { return Path.Combine(Folder, "visma") + Path.DirectorySeparatorChar; } }
        internal readonly int Port = FreePort();
        // The file types of the invoice file and the customer file (fakt_data, fakt_filformat).
        internal readonly string InvoiceFileType = DatabaseStandIn.NewKey("F");
        internal readonly string CustomerFileType = DatabaseStandIn.NewKey("K");
        readonly Process server;
        readonly Dictionary<string, string> parameters;
        readonly bool initiativemodule;

        public RentalMainWindow() : this(false)
        {
        }

        protected RentalMainWindow(bool kpiupdate)
        {
            Directory.CreateDirectory(Served);
            Directory.CreateDirectory(Visma);
            server = Process.Start(new ProcessStartInfo("python3", "-m http.server --bind 127.0.0.1 " + Port + " --directory \"" + Served + "\"")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
            });
            server.BeginErrorReadLine();
            server.BeginOutputReadLine();
            parameters = new Dictionary<string, string>
            {
                { "KPIadresse", "http://127.0.0.1:" + Port + "/kpi.csv" },
                { "AutomaticKpiUpdate", kpiupdate ? "J" : "N" },
                { "VismaEDIPath", Visma },
                { "VismaClientNumber", "4711" },
                // The scanned vouchers (cInvoiceForm.ShowInvoice: <FakturaSti>/<year>/<number>.pdf).
                { "FakturaSti", Path.Combine(Folder, "bilag") },
                { "InvoiceIntegrationType", "file" },
                { "InvoiceFileType", InvoiceFileType },
                { "InvoiceFileExtension", "txt" },
                { "CustomerFileType", CustomerFileType },
                { "CustomerFileExtension", "kun" },
                // The transfer on the UI thread, behind the program's wait form.
                { "DoNotUseBGEForInvoicing", "J" },
            };
            DatabaseStandIn.EnsureStarted();
            SetParameters(true);
            // The initiative navigator group: a module of the main window of type ObjektModule
            // named InitiativeNEW (cJTNavBarControl.AddObjectButton).
            initiativemodule = Query("select count(*) from jtmoduler where apptype = 'FENRIVIO' and modul = 'InitiativeNEW'") == "0";
            if (initiativemodule)
                Sql("insert into jtmoduler (apptype, modul, indeks, starttype, modulnavn_no, modulnavn_en) values ('FENRIVIO', 'InitiativeNEW', 90, 'ObjektModule', 'Tiltak og anskaffelser', 'Initiatives')");
            WaitForServer();
            Start = BehindLicence.Open("FENRIVIO");
        }

        // The settings' rows of the setup data (parameter, value) as they were, to be put back.
        readonly Dictionary<string, string> kept = new Dictionary<string, string>();

        void SetParameters(bool set)
        {
            foreach (var par in parameters)
            {
                if (set && Query("select count(*) from jtparameters where parametername = '" + par.Key + "'") == "1")
                    kept[par.Key] = Query("select parametervalue from jtparameters where parametername = '" + par.Key + "'");
                if (kept.ContainsKey(par.Key))
                    Sql("update jtparameters set parametervalue = '" + (set ? par.Value : kept[par.Key]) + "' where parametername = '" + par.Key + "'");
                else if (set)
                    Sql("insert into jtparameters (parametername, parametervalue) values ('" + par.Key + "', '" + par.Value + "')");
                else
                    Sql("delete from jtparameters where parametername = '" + par.Key + "'");
            }
        }

        // Through the stand-in's own client, before and after the program's connection exists.
        static void Sql(string sql)
        {
            Query(sql);
        }

        static string Query(string sql)
        {
            var info = new ProcessStartInfo("mysql", "-N -B -u " + DatabaseStandIn.User + " -p" + DatabaseStandIn.Password + " " + DatabaseStandIn.Database)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using (var p = Process.Start(info))
            {
                p.StandardInput.WriteLine(sql + ";");
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd().Trim();
                p.WaitForExit();
                return output;
            }
        }

        void WaitForServer()
        {
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (var client = new TcpClient("127.0.0.1", Port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("python3 -m http.server did not start");
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            Start.Dispose();
            SetParameters(false);
            if (initiativemodule)
                Sql("delete from jtmoduler where apptype = 'FENRIVIO' and modul = 'InitiativeNEW'");
            if (!server.HasExited)
                server.Kill();
            server.Dispose();
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>The main window whose invoicing basis fetches the price index (once a session).</summary>
    public sealed class PriceIndexMainWindow : RentalMainWindow
    {
        public PriceIndexMainWindow() : base(true)
        {
        }
    }

    /// <summary>
    /// The price index update: selecting the invoicing basis with AutomaticKpiUpdate on.
    /// </summary>
    public class PriceIndexTests : RentalWindowTests, IClassFixture<PriceIndexMainWindow>
    {
        public PriceIndexTests(PriceIndexMainWindow window) : base(window)
        {
        }

        /// <summary>
        /// Selecting the invoicing basis with AutomaticKpiUpdate on fetches the price index from
        /// KPIadresse (a file served by python3 -m http.server) in the background, on a connection
        /// of its own, and writes it to leacpi; the months of the last year after the last
        /// delivered month are kept.
        /// </summary>
        [Fact]
        public void InvoicingBasisFetchesThePriceIndexIntoLeacpi()
        {
            Sql("delete from leacpi where leacpi_type = 'KPI' and cpi_year in (1901, 1902)");
            Sql("insert into leacpi (leacpi_type, cpi_year, cpi_month, cpi_value) values ('KPI', 1902, 12, 99)");
            File.WriteAllText(Path.Combine(window.Served, "kpi.csv"),
                "\"konsumgrp\";\"måned\";\"statistikkvariabel\";\"03013: Konsumprisindeks\"\n" +
                "# Kilde: Statistisk sentralbyrå\n" +
                "\"Totalindeks\";\"1901-11\";\"Konsumprisindeks (2015=100)\";\"10,5\"\n" +
                "\"Totalindeks\";\"1901-12\";\"Konsumprisindeks (2015=100)\";\"10,6\"\n" +
                "\"Totalindeks\";\"1902-01\";\"Månedsendring (prosent)\";\"0,9\"\n" +
                "\"Totalindeks\";\"1902-01\";\"Konsumprisindeks (2015=100)\";\"10,75\"\n");

            try
            {
                Select<QuadaNix.Oversiktsbilder.FaktureringUI>(Node("FAKTGRUNNLAG", "FAKTGRUNNLAG", true));
            }
            finally
            {
                // The worker has ended (and its completion run) before the test goes on.
                var worker = Field<System.ComponentModel.BackgroundWorker>(Explorer, "backGroundWorker");
                Assert.NotNull(worker);
                Until(() => !worker.IsBusy);
            }

            Assert.Equal("1901-11 10.50|1901-12 10.60|1902-1 10.75|1902-12 99.00",
                Rows("select cpi_year || '-' || cpi_month || ' ' || cpi_value from leacpi where leacpi_type = 'KPI' and cpi_year in (1901, 1902) order by cpi_year, cpi_month"));
            NoPrompts();
        }
    }

    /// <summary>
    /// Rental contracts, the invoicing run, the price index update, economy vouchers and the
    /// depreciation export, initiatives and procurement and the land register synchronisation,
    /// from the main window behind the licence check, on rows that each test makes.
    /// </summary>
    public class RentalJobsTests : RentalWindowTests, IClassFixture<RentalMainWindow>
    {
        public RentalJobsTests(RentalMainWindow window) : base(window)
        {
        }

        // ---- Rental contracts ----

        /// <summary>
        /// A contract node (LEALEASE) in the detail view opens the contract in LeiekontraktUI; its
        /// description changed and saved with the ribbon's Save is read back. (The window is not
        /// shown, so its fields' bindings are not active: the change is made in the form's row, as
        /// the description field's binding writes it.)
        /// </summary>
        [Fact]
        public void ContractNodeOpensTheContractAndSavesItsChange()
        {
            int lease = NewLeaseRow(NewLeaseType(NewCostType("Husleie")), NewLeaseStatus(true));

            var form = Select<QuadaNix.LeiekontraktUI>(Node("LEALEASE", lease.ToString(), true));
            DataRow contract = form.FormDataSet.Tables["lealease"].Rows[0];
            Assert.Equal("Kontrakt " + lease, contract["description"]);
            Assert.Contains(All<DevExpress.XtraEditors.BaseEdit>(form), c => c.Tag is FDVLib.cControl && ((FDVLib.cControl)c.Tag).FieldName == "description");
            contract["description"] = "Kontrakt " + lease + " endret";
            // The mandatory fields (type, status) hold the row's values, as their bindings show them
            // (Save refuses an empty one with MISSINGVALUE).
            foreach (var edit in All<DevExpress.XtraEditors.BaseEdit>(form).Where(c => c.Tag is FDVLib.cControl && ((FDVLib.cControl)c.Tag).MandatoryField == "J"))
                edit.EditValue = contract[((FDVLib.cControl)edit.Tag).FieldName];
            Explorer.ExplorerEvent(Explorer, new FDVSQL.cJTEventArgs("Save"));

            Assert.Equal("Kontrakt " + lease + " endret", Text("select description from lealease where lealease_id = " + lease));
            NoPrompts();
        }

        /// <summary>
        /// A lease status node (LEASTATUS) in the detail view opens the rental status overview
        /// (UtleieStatusOversikt), which lists the contracts of that status with their object and
        /// counts them.
        /// </summary>
        [Fact]
        public void LeaseStatusNodeListsTheContractsOfTheStatus()
        {
            string status = NewLeaseStatus(true);
            int lease = NewLeaseRow(NewLeaseType(NewCostType("Husleie")), status);
            string pro = Text("select pro_code from leasepro where lealease_id = " + lease);

            var overview = Select<QuadaNix.UtleieStatusOversikt>(Node("LEASTATUS", status, true));
            DataRow row = Field<DataSet>(overview, "ds").Tables["leastatus"].Rows.Cast<DataRow>().Single();
            Assert.Equal("Kontrakt " + lease + "|Eiendom " + pro + "|2026-01-01", row["description"] + "|" + row["rent_object"] + "|" + ((DateTime)row["rent_start_date"]).ToString("yyyy-MM-dd"));
            Assert.Contains(All<DevExpress.XtraEditors.LabelControl>(overview), l => l.Text == "Antall kontrakter: 1");
            NoPrompts();
        }

        /// <summary>
        /// The invoicing check of a contract (Fakturering.CheckContract) passes a contract whose
        /// tenant pays, and refuses one without a tenant as not invoiceable.
        /// </summary>
        [Fact]
        public void ContractWithoutTenantIsNotInvoiceable()
        {
            string status = NewLeaseStatus(true);
            string type = NewLeaseType(NewCostType("Husleie"));
            int tenant = NewTenant("Leietaker AS");
            int with = NewLeaseRow(type, status);
            Sql("insert into leaserep (leaserep_id, lealease_id, ecorep_id, pay_flag, contract_flag) values (" + DatabaseStandIn.NewNumber() + ", " + with + ", " + tenant + ", -1, -1)");
            int without = NewLeaseRow(type, status);

            Assert.True(new Invoicing.Fakturering().CheckContract(with.ToString(), "P"), string.Join(" | ", start.Prompts));
            start.Prompts.Clear();
            Assert.False(new Invoicing.Fakturering().CheckContract(without.ToString(), "P"));
            Assert.Equal("MessageBoxForm: : " + FDVLib.cJTApplicationText.GetUserMessage("LEASENOTINVOICEABLE2"), start.Prompts.Single());
        }

        /// <summary>
        /// RegulationRentUpdate (an explorer event of the setup data's menu) lists the contracts'
        /// coming rent regulations whose new rent is not approved (rent_update_approval); the
        /// approval ticked and saved is written back, and the approved one leaves the list.
        /// </summary>
        [Fact]
        public void RentRegulationIsApprovedAndSaved()
        {
            int lease = NewLeaseRow(NewLeaseType(NewCostType("Husleie")), NewLeaseStatus(true));
            int regulation = DatabaseStandIn.NewNumber();
            Sql("insert into rent_update_approval (rent_update_approval_id, lealease_id, next_rent_update_date) values (" + regulation + ", " + lease + ", to_date('2027-01-01', 'YYYY-MM-DD'))");

            Explorer.ExplorerEvent(Explorer, new FDVSQL.cJTEventArgs("RegulationRentUpdate"));
            var form = Application.OpenForms.OfType<QuadaNix.Dialogbilder.RegulationWarningForm>().Single();
            try
            {
                var rows = Field<DataTable>(form, "dt_regulations");
                DataRow row = rows.Rows.Cast<DataRow>().Single(r => r["rent_update_approval_id"].ToString() == regulation.ToString());
                Assert.Equal(lease.ToString(), row["lealease_id"].ToString());
                row["rent_update_approved"] = 1;
                All<DevExpress.XtraEditors.SimpleButton>(form).Single().PerformClick();
                NoPrompts();
                Assert.Equal("1", Text("select rent_update_approved from rent_update_approval where rent_update_approval_id = " + regulation));
            }
            finally
            {
                form.Dispose();
            }
            Explorer.ExplorerEvent(Explorer, new FDVSQL.cJTEventArgs("RegulationRentUpdate"));
            form = Application.OpenForms.OfType<QuadaNix.Dialogbilder.RegulationWarningForm>().Single();
            try
            {
                Assert.DoesNotContain(Field<DataTable>(form, "dt_regulations").Rows.Cast<DataRow>(), r => r["rent_update_approval_id"].ToString() == regulation.ToString());
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// The index regulation's period (Regulering): a contract regulated by the index each
        /// January from October's index, started in March 2024, is first regulated in January
        /// 2026, by the index change from October 2024 to October 2025; in January 2025 its next
        /// regulation still lies ahead and is refused.
        /// </summary>
        [Fact]
        public void IndexRegulationTakesTheBaseMonthsIndexChangeOfTheYearBefore()
        {
            int lease = NewLeaseRow(NewLeaseType(NewCostType("Husleie")), NewLeaseStatus(true));
            Sql("update lealease set rent_start_date = to_date('2024-03-01', 'YYYY-MM-DD'), sch_method = 'I', sch_base_month = 10, sch_cpi_month = 1 where lealease_id = " + lease);
            var contract = new DataTable();
            Assert.Equal("OK", ActiveDatabase.DatabaseHandler.GetDataTable(contract, "select * from lealease where lealease_id = " + lease));

            var january2026 = new Invoicing.Regulering(contract.Rows[0], 2026, 1, null);
            Assert.Equal("OK", january2026.CheckRegulationStartValid());
            Assert.Equal("OK", january2026.FindRegulationPeriod());
            Assert.Equal("2024-10 2025-10", january2026.indexYearFrom + "-" + january2026.baseIndexMonthFrom + " " + january2026.indexYearTo + "-" + january2026.baseIndexMonthTo);

            Assert.Equal(FDVLib.cJTApplicationText.GetUserMessage("NEXTREGDATEFUTURE"), new Invoicing.Regulering(contract.Rows[0], 2025, 1, null).CheckRegulationStartValid());
        }

        /// <summary>
        /// The price list (the admin node KODE_PRISLISTE: ZenriVel's RentalPriceListView) lists the
        /// prices of the rental objects (proleaadd); a yearly price changed and saved is written
        /// back.
        /// </summary>
        [Fact]
        public void PriceListShowsAndSavesTheObjectsPrices()
        {
            string pro = NewProperty();
            int price = DatabaseStandIn.NewNumber();
            Sql("insert into proleaadd (proleaadd_id, pro_code, leaadd_id, cost_year) values (" + price + ", '" + pro + "', " + NewCostType("Husleie") + ", 1200)");

            // Administrasjon → Koder → Prisliste (the navigator's module is put back at the end).
            var module = User.Navigator(start.Form).ActiveGroup;
            User.Module(start.Form, "Administrasjon");
            User.Node(start.Form, "Koder", "Prisliste");
            var view = All<ZenriVel.View.RentalPriceListView>(Explorer).FirstOrDefault(v => !v.IsDisposed);
            Assert.True(view != null, "Prisliste opened no price list; prompts: " + string.Join(" | ", start.Prompts));
            var row = Field<List<ZenriVel.Model.PriceLists.PriceList>>(view, "priceList").Single(p => p.PriceListId == price);
            Assert.Equal(pro + " 1200", row.AreaCode + " " + row.CostYear.ToString("0"));
            // The row's building look-up offers (as a list) the buildings of the row's own property.
            var edit = new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs(Field<DevExpress.XtraGrid.Views.Grid.GridView>(view, "gridView1").GetRowHandle(Field<List<ZenriVel.Model.PriceLists.PriceList>>(view, "priceList").IndexOf(row)), Field<DevExpress.XtraGrid.Columns.GridColumn>(view, "colBuildingCode"), null);
            typeof(ZenriVel.View.RentalPriceListView).GetMethod("gridView1_CustomRowCellEdit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { null, edit });
            Assert.True(((IList)((DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit)edit.RepositoryItem).DataSource).Cast<ZenriVel.Model.Areas.ProBldLookUp>().All(b => b.ProCode == pro));
            row.CostYear = 1500;
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Field<DevExpress.XtraEditors.SimpleButton>(view, "saveButton"), new object[] { EventArgs.Empty });

            NoPrompts();
            Assert.Equal("1500.00", Text("select cost_year from proleaadd where proleaadd_id = " + price));
            User.Navigator(start.Form).ActiveGroup = module;
        }

        /// <summary>
        /// SettlementMainView (an explorer event of the setup data's menu) lists last year's
        /// management costs (managementcost) for settlement, one row per property and account:
        /// the property's own costs and its buildings' costs summed apart, none settled yet; a row
        /// settled (SettlementForm, approved and saved) is written to leasettlement with its costs,
        /// and keeps them when another property's row is settled next in the same view.
        /// </summary>
        [Fact]
        public void SettlementListsLastYearsCostsAndSavesTheApprovedSettlement()
        {
            string pro = NewProperty();
            string account = DatabaseStandIn.NewKey("A");
            int year = DateTime.Now.Year - 1;
            Sql("insert into ecoact (ecoact_code, description) values ('" + account + "', 'Strøm')");
            foreach (var cost in new[] { Tuple.Create("null", 1000), Tuple.Create("null", 500), Tuple.Create("'B1'", 300) })
                Sql("insert into managementcost (managementcost_id, ecoact_code, accounting_year, accounting_month, property_code, building_code, amount) values (" +
                    DatabaseStandIn.NewNumber() + ", '" + account + "', " + year + ", 3, '" + pro + "', " + cost.Item1 + ", " + cost.Item2 + ")");
            string next = NewProperty();
            Sql("insert into managementcost (managementcost_id, ecoact_code, accounting_year, accounting_month, property_code, amount) values (" +
                DatabaseStandIn.NewNumber() + ", '" + account + "', " + year + ", 3, '" + next + "', 200)");

            Explorer.ExplorerEvent(Explorer, new FDVSQL.cJTEventArgs("SettlementMainView"));
            var view = Application.OpenForms.OfType<QuadaNix.RentalGUI.View.SettlementMainView>().SingleOrDefault();
            Assert.True(view != null, "SettlementMainView not opened; prompts: " + string.Join(" | ", start.Prompts));
            try
            {
                var shown = (List<RentalModule.Model.Settlement.PropertySettlement>)Field<DevExpress.XtraGrid.GridControl>(view, "gridControl1").DataSource;
                var row = shown.Single(s => s.ProCode == pro);
                Assert.Equal(account + "|Strøm|" + account + "|" + year + "|1500|300|False",
                    row.Account + "|" + row.AccountName + "|" + row.SettlementAccount + "|" + row.AccountingYear + "|" + row.IncurredAmountForProperty.ToString("0") + "|" + row.IncurredAmountForBuildings.ToString("0") + "|" + row.SettlementApproved);
                NoPrompts();

                // The row settled (its settlement form approved and saved) is written with its costs.
                var grid = (DevExpress.XtraGrid.Views.Grid.GridView)Field<DevExpress.XtraGrid.GridControl>(view, "gridControl1").MainView;
                Action<RentalModule.Model.Settlement.PropertySettlement> settle = settled =>
                {
                    int handle = Enumerable.Range(0, grid.DataRowCount).Single(i => grid.GetRow(i) == settled);
                    grid.ClearSelection();
                    grid.FocusedRowHandle = handle;
                    grid.SelectRow(handle);
                    Answer<QuadaNix.RentalGUI.View.SettlementForm>(form =>
                    {
                        Field<DevExpress.XtraEditors.CheckEdit>(form, "approvedCheckEdit").Checked = true;
                        Field<DevExpress.XtraEditors.SimpleButton>(form, "saveButton").PerformClick();
                    }, () => { typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Field<DevExpress.XtraEditors.SimpleButton>(view, "settlementButton"), new object[] { EventArgs.Empty }); return ""; });
                    NoPrompts();
                };
                settle(row);
                Assert.True(row.SettlementApproved);
                Assert.Equal(account + "|" + year + "|" + FDVLib.cStartData.JTUser, Text("select ecoact_code || '|' || accounting_year || '|' || settlement_approved_by from leasettlement where property_code = '" + pro + "'"));
                Assert.Equal("3", Text("select count(*) from leasettlement_managementcost where leasettlement_id = " + row.SettlementId));

                // The next property's row settled in the same view: the first settlement keeps its costs.
                var second = shown.Single(s => s.ProCode == next);
                settle(second);
                Assert.Equal("1", Text("select count(*) from leasettlement_managementcost where leasettlement_id = " + second.SettlementId));
                Assert.Equal("3", Text("select count(*) from leasettlement_managementcost where leasettlement_id = " + row.SettlementId));
            }
            finally
            {
                view.Dispose();
            }
        }

        // ---- Invoicing ----

        /// <summary>
        /// The invoice history chart (FaktHistChart) of a navigator module whose starttype is
        /// Special_Fakt (cJTNavBarControl.AddOneButton, here in a navigator of an app type of the
        /// test's own) sums the posted invoices (lealog) of last year and this year per period:
        /// the period of the test's invoice shows the sum of that period's invoice lines.
        /// </summary>
        [Fact]
        public void InvoiceHistoryChartShowsThePostedInvoicesPerPeriod()
        {
            int year = DateTime.Now.Year - 1;
            int invoice = NewInvoice("log", NewLeaseRow(NewLeaseType(NewCostType("Husleie")), NewLeaseStatus(true)), NewTenant("Leietaker AS"));
            Sql("update lealog set year = " + year + ", period = 11 where leaout_id = " + invoice);
            Sql("update lealogdet set year = " + year + ", period = 11, det_amount = 4321 where leaout_id = " + invoice);
            string apptype = DatabaseStandIn.NewKey("FAKT");
            Sql("insert into jtmoduler (apptype, modul, indeks, starttype, modulnavn_no, modulnavn_en) values ('" + apptype + "', 'Fakturahistorikk', 1, 'Special_Fakt', 'Fakturahistorikk', 'Invoice history')");
            try
            {
                using (var navigator = new QuadaNix.cJTNavBarControl(ActiveDatabase.DatabaseHandler, apptype))
                {
                    var chart = All<GarnoVan.FaktHistChart>(navigator).Single();
                    NoPrompts();
                    string sum = Text("select sum(nvl(d.det_amount_correction, d.det_amount)) from lealog l join lealogdet d on d.leaout_id = l.leaout_id where l.year = " + year + " and l.period = 11");
                    DataRow shown = ((DataTable)chart.DataSource).Rows.Cast<DataRow>().Single(r => r["aar"].ToString() == year.ToString() && (int)r["period"] == 11);
                    Assert.True(decimal.Parse(sum, System.Globalization.CultureInfo.InvariantCulture) >= 4321m);
                    Assert.Equal(decimal.Parse(sum, System.Globalization.CultureInfo.InvariantCulture), (decimal)shown["belop"]);
                }
            }
            finally
            {
                Sql("delete from jtmoduler where apptype = '" + apptype + "'");
            }
        }

        /// <summary>
        /// The price index's code table (the admin node ISYKODE_LEACPI: cISYCodeForm over leacpi)
        /// has GetKpiFromSsb on its grid's toolbar: it fetches the index from KPIadresse (a file
        /// served by python3 -m http.server) into leacpi, tells the user the index is updated, and
        /// the form reads the table again.
        /// </summary>
        [Fact]
        public void PriceIndexCodeTableFetchesTheIndexFromItsToolbar()
        {
            Sql("delete from leacpi where leacpi_type = 'KPI' and cpi_year = 1903");
            File.WriteAllText(Path.Combine(window.Served, "kpi.csv"),
                "\"konsumgrp\";\"måned\";\"statistikkvariabel\";\"03013: Konsumprisindeks\"\n" +
                "\"Totalindeks\";\"1903-05\";\"Konsumprisindeks (2015=100)\";\"11,25\"\n");
            var node = Node("ISYKODE_LEACPI", "ISYKODE_LEACPI");
            node.NodeType = "ISYKODER";
            node.ObjectCatType = "ISYKODE_LEACPI";
            typeof(FDVSQL.cNodeType).GetField("b_coderow", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(node, true);

            var form = Select<QuadaNix.cISYCodeForm>(node);
            var toolbar = Field<QuadaNix.cJTDevExToolStrip>(Field<QuadaNix.cJTDetailGridControl>(form, "gridC_master"), "det_toolstrip");
            Field<DevExpress.XtraBars.BarManager>(toolbar, "barMan").Items.Cast<DevExpress.XtraBars.BarItem>().Single(i => (string)i.Tag == "GetKpiFromSsb").PerformClick();

            Assert.Equal("MessageBoxForm: : " + FDVLib.cJTApplicationText.GetUserMessage("KpiSuccessfullyUpdated"), start.Prompts.Single());
            Assert.Equal("11.25", Text("select cpi_value from leacpi where leacpi_type = 'KPI' and cpi_year = 1903 and cpi_month = 5"));
            Assert.Contains(form.FormDataSet.Tables["leacpi"].Rows.Cast<DataRow>(), r => r["cpi_year"].ToString() == "1903" && r["cpi_month"].ToString() == "5");
        }

        /// <summary>
        /// The invoice log (FAKTLOGG) credits a posted invoice (a credit invoice of type K with
        /// the amounts negated, the posted one marked credited) and corrects another (its credit
        /// and a new invoice of the same lines). (The list's Correct button then opens the new
        /// invoice in InvoiceView, whose designer code the DevExpress stand-in can't build yet: a
        /// ButtonEdit gives its text box a transparent background. So the correction is made as
        /// that button makes it, by Fakturering.CreateCorrection.)
        /// </summary>
        [Fact]
        public void PostedInvoiceIsCreditedAndCorrected()
        {
            string type = NewLeaseType(NewCostType("Husleie"));
            string status = NewLeaseStatus(true);
            int tenant = NewTenant("Leietaker AS");
            int credited = NewInvoice("log", NewLeaseRow(type, status), tenant);
            int corrected = NewInvoice("log", NewLeaseRow(type, status), tenant);

            var list = Field<RentalModule.View.InvoiceList>(Select<QuadaNix.Oversiktsbilder.FaktureringUI>(Node("FAKTLOGG", "FAKTLOGG", true)), "invoiceList");
            ListTool(list, credited, "CreateCredit");
            NoPrompts();
            Assert.Equal("-1", Text("select credit_flag from lealog where leaout_id = " + credited));
            Assert.Equal("K|-1|-12000.00", Text("select inv_type || '|' || credit_flag || '|' || total_amount from leaout where credit_leaout_id = " + credited));
            Assert.Equal("-12000.00", Text("select det_amount from leaoutdet where leaout_id = (select leaout_id from leaout where credit_leaout_id = " + credited + ")"));

            int correction, credit;
            Assert.Equal("OK", new Invoicing.Fakturering().CreateCorrection(corrected.ToString(), null, out correction, out credit));
            NoPrompts();
            Assert.Equal(credit + "|-1|-12000.00", Text("select leaout_id || '|' || correction_flag || '|' || total_amount from leaout where credit_leaout_id = " + corrected));
            Assert.Equal(correction + "|C|-1", Text("select leaout_id || '|' || inv_type || '|' || check_flag from leaout where correction_flag = -1 and correction_leaout_id = " + corrected));
            Assert.Equal("12000.00", Text("select det_amount from leaoutdet where leaout_id = " + correction));
            Assert.Equal("12000.00", Text("select total_amount from leaout where leaout_id = " + correction));
        }

        /// <summary>
        /// The invoice log (FAKTLOGG) lists each invoice's periods below its row (the grid's
        /// relation Perioder, captioned InvoicePeriods; the DevExpress stand-in builds no detail
        /// views, so the row's list is read as that relation reads it): a quarterly invoice whose
        /// lines are all lump sums (period rule I) has periods that add up to its total.
        /// </summary>
        [Fact]
        public void InvoiceLogsPeriodsOfALumpSumInvoiceAddUpToItsTotal()
        {
            int invoice = NewInvoice("log", NewLeaseRow(NewLeaseType(NewCostType("Husleie")), NewLeaseStatus(true)), NewTenant("Leietaker AS"));
            Sql("update lealog set leafreq_type = 'M3', gen_month = 1 where leaout_id = " + invoice);
            Sql("update lealogdet set periodrule = 'I' where leaout_id = " + invoice);

            var list = Field<RentalModule.View.InvoiceList>(Select<QuadaNix.Oversiktsbilder.FaktureringUI>(Node("FAKTLOGG", "FAKTLOGG", true)), "invoiceList");
            var view = (DevExpress.XtraGrid.Views.Grid.GridView)Field<DevExpress.XtraGrid.GridControl>(list, "gridControl1").MainView;
            var row = Enumerable.Range(0, view.DataRowCount).Select(i => (RentalModule.Model.Invoices.Invoice)view.GetRow(i)).Single(r => r.InvoiceID == invoice);
            Assert.Equal(12000m, row.TotalAmount);
            Assert.Equal(3, row.Perioder.Count);
            Assert.Equal(12000m, row.Perioder.Sum(p => p.AmoutInPeriod));
            NoPrompts();
        }

        // ---- Economy ----

        /// <summary>
        /// The ribbon's ExportData_Depreciation asks for the voucher number and writes the
        /// individuals with a depreciation group as fixed assets to a Visma EDI file under
        /// VismaEDIPath (cIntegrationVisma.sendDepreciationdata).
        /// </summary>
        [Fact]
        public void DepreciationExportWritesTheVismaFile()
        {
            int asset = DatabaseStandIn.NewNumber();
            Sql("insert into t243individ (objectid, navn, avskrivning, pris, anskaff_date, lev_k, levetid) values (" + asset +
                ", 'Varmepumpe', 'D', 80000, to_date('2025-03-01', 'YYYY-MM-DD'), 'LEV1', 8)");
            try
            {
                string result = Answer<SeldaNex.cJTInputBox>(box =>
                {
                    box.InputValue = "9001";
                    Field<Button>(box, "btn_ok").PerformClick();
                }, () => Event("ExportData_Depreciation", null));
                Assert.Equal("Finished", result);
            }
            finally
            {
                Sql("delete from t243individ where objectid = " + asset);
            }

            string file = Directory.GetFiles(window.Visma, "*Driftsmidler.edi").Single();
            string[] lines = File.ReadAllLines(file);
            Assert.Equal("@FIRM_BEGIN(4711)", lines.First());
            Assert.Equal("@FIRM_END(4711)", lines.Last());
            Assert.Contains("\"-" + asset + "\" \"Varmepumpe\" \"D\" \"80000\" \"20250301\" \"8\" \"12.5\" ", lines);
            Assert.Contains("\"9001\" \"20250301\" \"20250301\" \"61\" \"Varmepumpe\" \"-" + asset + "\" \"4\" \"-" + asset + "\" \"4\" \"80000\" \"LEV1\" \"1\"", lines);
            Assert.Equal("MessageBoxForm: : " + JTLib.cJTApplicationText.GetUserMessage("EXPDEPCOMPLETE"), start.Prompts.Single());
        }

        /// <summary>
        /// A voucher node (BILAG) opens the voucher (t155konteringsbilag) in cInvoiceForm; its
        /// ShowBilag looks for the scanned voucher under FakturaSti, in the folder of the
        /// voucher date's year, and tells the user when there is none.
        /// </summary>
        [Fact]
        public void VoucherNodeOpensTheVoucherAndTellsAMissingScan()
        {
            int voucher = DatabaseStandIn.NewNumber();
            Sql("insert into t155konteringsbilag (objectid, bilagsnummer, bilagsdato, kategori, status) values (" + voucher + ", 'B" + voucher + "', to_date('2025-05-02', 'YYYY-MM-DD'), 'BILAG', 'REG')");

            // (A node whose tree row shows no list: its form opens in the detail pane.)
            var node = Node("BILAG", voucher.ToString());
            node.ShowList = false;
            var form = Select<QuadaNix.cInvoiceForm>(node);
            Assert.Equal("B" + voucher, form.FormDataSet.Tables["t155konteringsbilag"].Rows[0]["bilagsnummer"]);
            NoPrompts();

            form.PerformEvent("ShowBilag");
            Assert.Equal("MessageBoxForm: : " + FDVLib.cJTApplicationText.GetUserMessage("BILAGFILENOTFOUND"), start.Prompts.Single());
        }

        /// <summary>
        /// The explorer's ShowBilag on a voucher list (the search module's result, Search_Invoice:
        /// rows of t155konteringsbilag) looks for the selected voucher's scan by its number and
        /// date (the list node's NodeProperty1 and NodeDate) and tells the user there is none.
        /// </summary>
        [Fact]
        public void VoucherListsShowBilagTellsAMissingScan()
        {
            int voucher = VoucherList();

            Explorer.ExplorerEvent(Explorer, new FDVSQL.cJTEventArgs("ShowBilag"));
            Assert.Equal("MessageBoxForm: : " + FDVLib.cJTApplicationText.GetUserMessage("BILAGFILENOTFOUND"), start.Prompts.Single());
        }

        /// <summary>
        /// The explorer's PrintBilag on a voucher list: the report wizard (cJTReportWizard,
        /// PrintInvoice), finished with its default output, previews the selected voucher's
        /// detail report (cJTDetailReportForm, the voucher's layout), whose document holds its number.
        /// </summary>
        [Fact]
        public void VoucherListsPrintBilagPreviewsTheVouchersReport()
        {
            int voucher = VoucherList();
            Func<Form[]> previews = () => Application.OpenForms.Cast<Form>().Where(f => f.Controls.Count == 1 && f.Controls[0] is TextBox && ((TextBox)f.Controls[0]).ReadOnly).ToArray();
            foreach (Form f in previews())
                f.Close();
            try
            {
                Answer<QuadaNix.cJTReportWizard>(wizard =>
                {
                    var steps = Field<DevExpress.XtraWizard.WizardControl>(wizard, "wizardControl1");
                    for (int i = 0; i < 6 && !wizard.IsDisposed && wizard.DialogResult == DialogResult.None; i++)
                        Field<Button>(steps, "next").PerformClick();
                }, () => { Explorer.ExplorerEvent(Explorer, new FDVSQL.cJTEventArgs("PrintBilag")); return ""; });
                NoPrompts();
                Assert.Contains(previews(), f => f.Controls[0].Text.Contains("B" + voucher));
            }
            finally
            {
                foreach (Form f in previews())
                    f.Close();
            }
        }

        // A voucher dated 2 May 2025, listed in the explorer as the search module lists the
        // vouchers it finds, and selected there.
        int VoucherList()
        {
            int voucher = DatabaseStandIn.NewNumber();
            Sql("insert into t155konteringsbilag (objectid, bilagsnummer, bilagsdato, kategori, status) values (" + voucher + ", 'B" + voucher + "', to_date('2025-05-02', 'YYYY-MM-DD'), 'BILAG', 'REG')");
            var ds = new DataSet();
            Assert.Equal("OK", ActiveDatabase.DatabaseHandler.GetDataSet(ds, "t155konteringsbilag", "select * from t155konteringsbilag where objectid = " + voucher));
            Explorer.ExplorerEvent(Explorer, new FDVSQL.cJTSearchEventArgs("ShowSearchInExplorer", ds, "BILAG"));
            var node = Field<FDVSQL.cNodeType>(Explorer, "active_list_node");
            Assert.True(node != null, "no voucher selected; prompts: " + string.Join(" | ", start.Prompts));
            Assert.Equal("B" + voucher + " 2025-05-02", node.NodeProperty1 + " " + node.NodeDate.ToString("yyyy-MM-dd"));
            start.Prompts.Clear();
            return voucher;
        }

        // ---- Initiatives ----

        /// <summary>
        /// An initiative, a procurement under it with its main contract, and an invoice of that
        /// contract are saved through the initiative module's handlers and read back.
        /// </summary>
        [Fact]
        public void InitiativeWithProcurementAndInvoiceIsSavedAndReadBack()
        {
            string name = DatabaseStandIn.NewKey("Tak ");
            var initiative = new InitiativeModule.Models.Initiative { Name = name, Description = "Nytt tak", BudgetYear = 2026, BudgetThisYear = 250000m };
            Assert.True(InitiativeModule.Database.InitiativeDatabaseHandler.Instance.SaveInitiative(initiative));
            Assert.NotEqual(0, initiative.Id);

            var procurement = new InitiativeModule.Models.Procurement(initiative) { Name = "Anbud " + name, Description = "Taktekking", RequestAmount = 200000m };
            procurement.MainContract = new InitiativeModule.Models.MainContract { Name = "Kontrakt " + name, ContractedSum = 180000m };
            Assert.True(InitiativeModule.Database.ProcurementDatabaseHandler.Instance.SaveProcurement(procurement));
            Assert.NotEqual(0, procurement.Id);
            Assert.NotEqual(0, procurement.MainContract.ContractId);

            var invoice = new InitiativeModule.Models.Invoice { InvoiceNumber = "F-1", InvoiceDate = new DateTime(2026, 5, 2), InvoiceSum = 50000m, Description = "Delfaktura", MainContract = procurement.MainContract };
            Assert.True(invoice.Save());

            var saved = InitiativeModule.Database.InitiativeDatabaseHandler.Instance.GetInitiativeForId(initiative.Id);
            Assert.Equal(name, saved.Name);
            Assert.Equal(250000m, saved.BudgetThisYear);
            var read = InitiativeModule.Database.ProcurementDatabaseHandler.Instance.GetAllProcurementsForInititative(saved).Single();
            Assert.Equal("Anbud " + name, read.Name);
            Assert.Equal(200000m, read.RequestAmount);
            var bill = InitiativeModule.Models.Invoice.GetInvoiceForId(invoice.InvoiceId);
            Assert.Equal("F-1 50000 Delfaktura", bill.InvoiceNumber + " " + bill.InvoiceSum.ToString("0") + " " + bill.Description);
            Assert.Equal(procurement.MainContract.ContractId.ToString(), Text("select contract_id from invoice where invoice_id = " + invoice.InvoiceId));
            NoPrompts();
        }

        /// <summary>
        /// A measure node (TILTAK) opens cTiltakForm on the measure (t274tiltak), which shows the
        /// estimated and used costs of its work orders (costs_job over their resources); an
        /// estimate above the measure's expected cost (entr_kost) is marked red.
        /// </summary>
        [Fact]
        public void MeasureNodeShowsItsWorkOrdersCosts()
        {
            int measure = DatabaseStandIn.NewNumber();
            int job = DatabaseStandIn.NewNumber();
            Sql("insert into t274tiltak (objectid, navn, entr_kost) values (" + measure + ", 'Nytt tak', 1000)");
            Sql("insert into t24jobb_historikk (objectid, navn, tiltak_id) values (" + job + ", 'Taktekking', " + measure + ")");
            Sql("insert into t135ressurser (objectid, ressnr, antall_est, antall, pris) values (" + job + ", 1, 3, 1, 500)");

            var node = Node("TILTAK", measure.ToString());
            node.ShowList = false;
            var form = Select<QuadaNix.Egenskapsbilder.cTiltakForm>(node);
            Assert.Equal("Nytt tak", form.FormDataSet.Tables["tiltak"].Rows[0]["navn"]);
            var est = Field<SeldaNex.cJTTextEdit>(form, "sum_est");
            var used = Field<SeldaNex.cJTTextEdit>(form, "sum_fakt");
            Assert.Equal("1500 500", Convert.ToDouble(est.EditValue) + " " + Convert.ToDouble(used.EditValue));
            Assert.Equal(System.Drawing.Color.Red, est.BackColor);
            Assert.NotEqual(System.Drawing.Color.Red, used.BackColor);
            NoPrompts();
        }

        /// <summary>
        /// cTiltakForm's grid of work orders (TILT_AO) is bound to the measure's table tilt_ao (the
        /// setup's select of TILTAK/TILT_AO on the measure's objectid; the list row of indeks 0 names
        /// the table) and lists the measure's work orders and not another measure's.
        /// </summary>
        [Fact]
        public void MeasureFormListsItsWorkOrders()
        {
            int measure = DatabaseStandIn.NewNumber();
            int job = DatabaseStandIn.NewNumber();
            int other = DatabaseStandIn.NewNumber();
            Sql("insert into t274tiltak (objectid, navn) values (" + measure + ", 'Ny fasade')");
            Sql("insert into t24jobb_historikk (objectid, navn, tiltak_id) values (" + job + ", 'Fasadevask', " + measure + ")");
            Sql("insert into t24jobb_historikk (objectid, navn, tiltak_id) values (" + other + ", 'Annet', " + (measure + 1) + ")");

            var node = Node("TILTAK", measure.ToString());
            node.ShowList = false;
            var form = Select<QuadaNix.Egenskapsbilder.cTiltakForm>(node);
            var grid = Field<QuadaNix.cJTDetailGridControl>(form, "gridao");
            Assert.True(grid != null, "no grid TILT_AO; prompts: " + string.Join(" | ", start.Prompts));
            var listed = grid.DataSource as BindingSource;
            Assert.True(listed != null, "TILT_AO is bound to no table (ColTableName '" + grid.ColTableName + "')");
            Assert.Equal(new[] { job + " Fasadevask AO" }, listed.List.Cast<DataRowView>().Select(r => r["ao_objectid"] + " " + r["navn"] + " " + r["ao_type"]));
            NoPrompts();
        }

        // ---- Land register ----

        /// <summary>
        /// SyncWithMatrikkelen (an explorer event of the setup data's menu) opens, for a customer
        /// other than 5337 (jt_kunde is empty here), the land register synchronisation
        /// MatrikkelSyncFormValviza, which lists the register versions read in before
        /// (matrikkellogg), newest first. (Reading a new version reads two Excel files through the
        /// ACE OLE DB provider, which Mono lacks.)
        /// </summary>
        [Fact]
        public void LandRegisterSynchronisationListsTheVersionsReadIn()
        {
            string file = DatabaseStandIn.NewKey("grunn") + ".xlsx";
            Sql("insert into matrikkellogg (versjon, beskrivelse, filnavn, dato) select nvl(max(versjon), 0) + 1, 'Versjon', '" + file + "', sysdate from matrikkellogg");

            DataTable versions = null;
            Answer<QuadaNix.Dialogbilder.MatrikkelSyncFormValviza>(form =>
            {
                versions = Field<DataSet>(form, "matrikkelSyncModel").Tables["MATRIKKEL_VERSION"].Copy();
                form.Close();
            }, () => { Explorer.ExplorerEvent(Explorer, new FDVSQL.cJTEventArgs("SyncWithMatrikkelen")); return ""; });

            Assert.Equal(file, versions.Rows[0]["matrikkel_files"].ToString());
            NoPrompts();
        }
    }

    /// <summary>What the tests of the rental window share: the window, its explorer and the steps.</summary>
    public abstract class RentalWindowTests
    {
        internal readonly RentalMainWindow window;
        internal readonly BehindLicence start;
        internal readonly JTDBConn.cDBConn conn;

        internal RentalWindowTests(RentalMainWindow window)
        {
            this.window = window;
            start = window.Start;
            conn = JTDBConn.cActiveConn.ActiveConn;
            start.Prompts.Clear();
        }

        internal QuadaNix.cJTExplorerTL Explorer
        {
            get { return Field<QuadaNix.cJTExplorerTL>(start.Form, "jtexplorer"); }
        }

        // The tree's selection, handed to the explorer as the tree does; the form it opens.
        internal T Select<T>(FDVSQL.cNodeType node) where T : Control
        {
            Explorer.ExplorerEvent(Explorer, new FDVSQL.cJTEventArgs("TreeNodeSelectedFromTree", node));
            T form = All<T>(Explorer).FirstOrDefault(f => !f.IsDisposed);
            Assert.True(form != null, typeof(T).Name + " not opened for " + node.ObjectCategory + " (form " + Field<object>(Explorer, "ctl_detform") + "); prompts: " + string.Join(" | ", start.Prompts));
            return form;
        }

        // The explorer's path for an event it hands on: a cJTEvent on the main window's connection.
        internal static string Event(string name, WELDEBEX.cNodeType node)
        {
            var ev = new SeldaNex.cJTEvent(ActiveDatabase.DatabaseHandler);
            return ev.PerformEvent(name, new ArrayList { node });
        }

        /// <summary>
        /// Runs <paramref name="run"/>; the first dialog of type T that it opens gets
        /// <paramref name="answer"/>, any other dialog is closed unanswered and named in the
        /// start's Prompts.
        /// </summary>
        internal string Answer<T>(Action<T> answer, Func<string> run) where T : Form
        {
            bool answered = false;
            string result = start.Answering<T, string>(d => !answered, d => { answered = true; answer(d); }, run);
            Assert.True(answered, typeof(T).Name + " did not open; prompts: " + string.Join(" | ", start.Prompts));
            return result;
        }

        internal static string NewProperty()
        {
            string pro = DatabaseStandIn.NewKey("P");
            Sql("insert into pro (pro_code, name, objid) values ('" + pro + "', 'Eiendom " + pro + "', " + DatabaseStandIn.NewNumber() + ")");
            return pro;
        }

        internal static int NewTenant(string name)
        {
            int id = DatabaseStandIn.NewNumber();
            Sql("insert into ecorep (ecorep_id, rep_ident, name) values (" + id + ", 'R" + id + "', '" + name + "')");
            return id;
        }

        internal static int NewCostType(string name)
        {
            int id = DatabaseStandIn.NewNumber();
            Sql("insert into leaaddtype (leaadd_id, description) values (" + id + ", '" + name + "')");
            return id;
        }

        // A contract row of the type and status, quarterly from 1 January 2026, due the 1st, with the property
        // as its object.
        internal static int NewLeaseRow(string type, string status)
        {
            int id = DatabaseStandIn.NewNumber();
            Sql("insert into lealease (lealease_id, description, lea_type, lea_status, leainv_type, leafreq_type, rent_start_date, day_due) values (" + id +
                ", 'Kontrakt " + id + "', '" + type + "', '" + status + "', 'F', 'M3', to_date('2026-01-01', 'YYYY-MM-DD'), 1)");
            Sql("insert into leasepro (leasepro_id, lealease_id, pro_code, cost_year, pay_flag) values (" + DatabaseStandIn.NewNumber() + ", " + id + ", '" + NewProperty() + "', 120000, -1)");
            return id;
        }

        // A lease type whose object rows take the cost type.
        internal static string NewLeaseType(int costtype)
        {
            string type = DatabaseStandIn.NewKey("T");
            Sql("insert into leatype (lea_type, description, leaadd_id) values ('" + type + "', 'Utleie', " + costtype + ")");
            return type;
        }

        internal static string NewLeaseStatus(bool invoiced)
        {
            string status = DatabaseStandIn.NewKey("S");
            Sql("insert into leastatus (lea_status, description, invoice_flag) values ('" + status + "', 'Aktiv', " + (invoiced ? -1 : 0) + ")");
            return status;
        }

        // An invoice of the contract for the tenant, checked, of one line of 12000, in the invoicing
        // basis ("out") or posted ("log").
        internal static int NewInvoice(string table, int lease, int tenant)
        {
            int id = DatabaseStandIn.NewNumber();
            Sql("insert into lea" + table + " (leaout_id, lealease_id, ecorep_id, year, period, inv_type, check_flag, total_amount, date_due" + (table == "log" ? ", batch_id, batch_ident, date_run" : "") + ") values (" +
                id + ", " + lease + ", " + tenant + ", 2026, 1, 'F', -1, 12000, to_date('2026-01-01', 'YYYY-MM-DD')" + (table == "log" ? ", 0, 'test', sysdate" : "") + ")");
            Sql("insert into lea" + table + "det (leaoutdet_id, leaout_id, lealease_id, year, period, leasedet_type, det_amount) values (" +
                DatabaseStandIn.NewNumber() + ", " + id + ", " + lease + ", 2026, 1, 'leasepro', 12000)");
            return id;
        }

        // The list's toolbar button of the tag, clicked with the invoice's row selected.
        internal static void ListTool(RentalModule.View.InvoiceList list, int invoice, string tag)
        {
            var grid = Field<DevExpress.XtraGrid.GridControl>(list, "gridControl1");
            var view = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;
            int row = Enumerable.Range(0, view.DataRowCount).Single(i => ((RentalModule.Model.Invoices.Invoice)view.GetRow(i)).InvoiceID == invoice);
            view.ClearSelection();
            view.FocusedRowHandle = row;
            view.SelectRow(row);
            var bar = Field<DevExpress.XtraBars.BarManager>(list.ToolStrip, "barMan");
            bar.Items.Cast<DevExpress.XtraBars.BarItem>().Last(i => (string)i.Tag == tag).PerformClick();
        }

        internal static FDVSQL.cNodeType Node(string category, string code, bool detail = false)
        {
            return new FDVSQL.cNodeType(ActiveDatabase.DatabaseHandler) { ObjectCategory = category, NodeCode = code, NodeName = code, NodeType = "", ShowDetailForm = detail };
        }

        // Lets the window's messages (and background workers' completions) run until the
        // condition holds, at most 20 seconds.
        internal void Until(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.Elapsed.TotalSeconds < 20, "timed out; prompts: " + string.Join(" | ", start.Prompts));
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        internal static void Sql(string sql)
        {
            Assert.Equal("OK", FDVLib.HelpClasses.RunSQLCommand(sql));
        }

        internal string Text(string sql)
        {
            var dt = new DataTable();
            Assert.Equal("OK", conn.GetDataTable(ref dt, sql));
            return dt.Rows.Count == 0 ? null : dt.Rows[0][0].ToString();
        }

        internal string Rows(string sql)
        {
            var dt = new DataTable();
            Assert.Equal("OK", conn.GetDataTable(ref dt, sql));
            return string.Join("|", dt.Rows.Cast<DataRow>().Select(r => r[0].ToString()));
        }

        internal void NoPrompts()
        {
            Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
        }
    }
}
