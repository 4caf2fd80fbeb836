using System;
using CommonLibraries.DatabaseManager;
using RaldaFen;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// RaldaFen's batch transfer of the checked invoice bases to the invoice log
    /// (Fakturering.TransferToLog), on the database stand-in.
    /// </summary>
    public class LeaseBatchTransferTests
    {
        /// <summary>
        /// A checked basis without a customer fails the database's check of its contract's
        /// invoices (isy_fakt.CheckValidInvoice): the user is told, and it stays in the basis.
        /// </summary>
        [Fact]
        public void BasisWithoutCustomerStaysOutOfTheLog()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                DatabaseHandler handler = ActiveDatabase.DatabaseHandler;
                int lease = DatabaseStandIn.NewNumber();
                int invoice = DatabaseStandIn.NewNumber();
                int batch = DatabaseStandIn.NewNumber();
                ReportAdminClicksTests.Root("insert into leaout (leaout_id, lealease_id, year, period, inv_type, check_flag, total_amount, date_due) values (" +
                    invoice + ", " + lease + ", 2026, 1, 'F', -1, 12000, '2026-01-01');" +
                    "insert into leaoutdet (leaoutdet_id, leaout_id, lealease_id, year, period, leasedet_type, det_amount) values (" +
                    DatabaseStandIn.NewNumber() + ", " + invoice + ", " + lease + ", 2026, 1, 'leasepro', 12000);");
                try
                {
                    Fakturering.TransferToLog(batch, "test" + batch, null, "select leaout_id, check_flag from leaout where leaout_id = " + invoice, false);

                    Assert.Contains(start.Prompts, p => p.Contains("Kunde er ikke satt"));
                    Assert.Equal(1, handler.GetInteger("select count(*) from leaout where leaout_id = " + invoice));
                    Assert.Equal(0, handler.GetInteger("select count(*) from lealog where leaout_id = " + invoice));
                }
                finally
                {
                    ReportAdminClicksTests.Root("delete from lealogdet where leaout_id = " + invoice + "; delete from lealog where leaout_id = " + invoice +
                        "; delete from leaoutdet where leaout_id = " + invoice + "; delete from leaout where leaout_id = " + invoice + ";");
                }
            }
        }
    }
}
