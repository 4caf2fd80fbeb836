using System;
using CommonLibraries.DatabaseManager;
using RaldaFen.DatabaseHandlers;
using RaldaFen.LeaseInvoicing;
using RaldaFen.LeasingContract;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// RaldaFen's InvoiceDatabaseHandler in cache mode (as the contract handler runs a whole
    /// invoicing): the ids it gives new invoice lines, and an invoice saved again after a save,
    /// on the database stand-in.
    /// </summary>
    public class LeaseInvoiceIdsTests
    {
        [Fact]
        public void NewInvoiceLineTakesAnIdAboveTheLinesAlreadyMovedToTheLog()
        {
            using (BehindLicence.Open("FENRIVIO"))
            {
                DatabaseHandler handler = ActiveDatabase.DatabaseHandler;
                // An earlier batch moved its lines to the log (lealogdet), above every line left in leaoutdet.
                int logged = handler.GetInteger("select max(leaoutdet_id) from (select leaoutdet_id from leaoutdet union all select leaoutdet_id from lealogdet)") + 1000;
                var conn = new JTDBConn.cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
                DatabaseStandIn.Insert(conn, "lealogdet", "leaout_id", "int", DatabaseStandIn.NewNumber(), "leaoutdet_id", "int", logged);
                var invoice = (LeaseInvoice)null;
                try
                {
                    var contract = new LeaseContract { Lealease_id = DatabaseStandIn.NewNumber(), LeaseIdent = "K1", Description = "Kontor" };
                    invoice = new LeaseInvoice(contract, new LeaseContractCustomer { EcoRepID = DatabaseStandIn.NewNumber(), AddressID = 1 })
                    {
                        InvoicingYear = 2026, InvoicingPeriod = 3, DueDate = new DateTime(2026, 3, 1)
                    };
                    invoice.InvoicePropertyCostItems.Add(new InvoicePropertyCostItem { IsInvoiceAble = true, LeaseProID = DatabaseStandIn.NewNumber() });
                    using (var invoices = new InvoiceDatabaseHandler(true))
                    {
                        Assert.Equal("OK", invoices.SaveInvoiceSuggestions(invoice));
                        Assert.Equal("OK", invoices.SaveToDatabase());
                    }
                    Assert.Equal(logged + 1, handler.GetInteger("select leaoutdet_id from leaoutdet where leaout_id = " + invoice.InvoiceID));
                }
                finally
                {
                    // The rows made here would take the ids that the invoicing's own runs give next.
                    int rows = 0;
                    conn.NewDeleteCommand("delete from lealogdet where leaoutdet_id = " + logged);
                    conn.ExecuteDeleteSQL(ref rows);
                    if (invoice != null && invoice.InvoiceID > 0)
                    {
                        conn.NewDeleteCommand("delete from leaoutdet where leaout_id = " + invoice.InvoiceID);
                        conn.ExecuteDeleteSQL(ref rows);
                        conn.NewDeleteCommand("delete from leaout where leaout_id = " + invoice.InvoiceID);
                        conn.ExecuteDeleteSQL(ref rows);
                    }
                    conn.Dispose();
                }
            }
        }

        /// <summary>
        /// The invoice of a contract, customer and period saved again after a save (the handler
        /// keeps the saved rows in its cache) is updated, not inserted a second time.
        /// </summary>
        [Fact]
        public void InvoiceSavedAgainAfterASaveIsUpdated()
        {
            using (BehindLicence.Open("FENRIVIO"))
            {
                DatabaseHandler handler = ActiveDatabase.DatabaseHandler;
                var contract = new LeaseContract { Lealease_id = DatabaseStandIn.NewNumber(), LeaseIdent = "K1", Description = "Kontor" };
                var customer = new LeaseContractCustomer { EcoRepID = DatabaseStandIn.NewNumber(), AddressID = 1 };
                try
                {
                    using (var invoices = new InvoiceDatabaseHandler(true))
                    {
                        foreach (int day in new[] { 1, 15 })
                        {
                            var invoice = new LeaseInvoice(contract, customer) { InvoicingYear = 2026, InvoicingPeriod = 3, DueDate = new DateTime(2026, 3, day) };
                            Assert.Equal("OK", invoices.SaveInvoiceSuggestions(invoice));
                            Assert.Equal("OK", invoices.SaveToDatabase());
                        }
                    }
                    Assert.Equal(1, handler.GetInteger("select count(*) from leaout where lealease_id = " + contract.Lealease_id));
                    Assert.Equal(15, handler.GetInteger("select extract(day from date_due) from leaout where lealease_id = " + contract.Lealease_id));
                }
                finally
                {
                    ReportAdminClicksTests.Root("delete from leaoutdet where leaout_id in (select leaout_id from leaout where lealease_id = " + contract.Lealease_id + "); delete from leaout where lealease_id = " + contract.Lealease_id + ";");
                }
            }
        }

        /// <summary>
        /// An invoice read back from the cache, which has no lines of any kind, is saved again.
        /// </summary>
        [Fact]
        public void InvoiceReadFromTheCacheWithoutLinesIsSavedAgain()
        {
            using (BehindLicence.Open("FENRIVIO"))
            {
                var contract = new LeaseContract { Lealease_id = DatabaseStandIn.NewNumber(), LeaseIdent = "K1", Description = "Kontor" };
                var customer = new LeaseContractCustomer { EcoRepID = DatabaseStandIn.NewNumber(), AddressID = 1 };
                // In cache mode nothing is written before SaveToDatabase, so no rows are left.
                using (var invoices = new InvoiceDatabaseHandler(true))
                {
                    Assert.Equal("OK", invoices.SaveInvoiceSuggestions(new LeaseInvoice(contract, customer) { InvoicingYear = 2026, InvoicingPeriod = 3, DueDate = new DateTime(2026, 3, 1) }));
                    LeaseInvoice cached = invoices.FetchLeaseInvoices(contract.Lealease_id)[0];
                    cached.LeaseContract = contract;
                    cached.InvoiceCustomer = customer;
                    Assert.Equal("OK", invoices.SaveInvoiceSuggestions(cached));
                }
            }
        }
    }
}
