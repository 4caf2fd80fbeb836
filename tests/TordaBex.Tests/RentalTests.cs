/*
 * Two tests of RaldaFen code that ZenriVel reads. The first builds a one-row DataTable from the
 * lease extra-cost mappings and converts it with ToList. The second seeds Calletor invoice tables
 * through ReportAdminClicksTests.Root inside a FENRIVIO licence session, then drops them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Xunit;
using ZenriVel.ExtensionMethods;
using ZenriVel.Model.Contracts;

namespace TordaBex.Tests
{
    public class RentalTests
    {
        // ZenriVel's lease handlers read extra-cost rows with RaldaFen's column mappings.
        [Fact]
        public void LeaseAdditionalCostRowsMapToZenriVelModel()
        {
            Dictionary<string, string> mappings = RaldaFen.Mappings.LeaseContractMappings.LeaseAdditionalCostsMapping();
            DataTable table = new DataTable();
            // Several mapping keys may name the same column, and adding a duplicate name to
            // DataColumnCollection throws, so each column is added once.
            foreach (string column in mappings.Values)
                if (!table.Columns.Contains(column)) table.Columns.Add(column, typeof(object));
            DataRow row = table.NewRow();
            // Every cell starts as DBNull, so only leaseadd_id carries a value; its decimal 42m
            // must come out equal to 42.
            foreach (DataColumn column in table.Columns) row[column] = DBNull.Value;
            row["leaseadd_id"] = 42m;
            table.Rows.Add(row);

            List<LeaseAdditionalCost> costs = table.ToList<LeaseAdditionalCost>(mappings);

            Assert.Single(costs);
            Assert.Equal(42, costs[0].LeaseAddID);
        }

        // A customer's Calletor invoice without its period text fails the fetch, not giving an
        // empty list as if the customer had no invoices.
        [Fact]
        public void CalletorInvoiceWithoutPeriodFailsTheFetch()
        {
            using (BehindLicence.Open("FENRIVIO"))
            {
                // A fresh customer number keeps the seeded invoice apart from any other rows.
                int customer = DatabaseStandIn.NewNumber();
                // FraMMYYYY is null while TilMMYYYY and one 100 line are set, so only the period
                // text is absent.
                ReportAdminClicksTests.Root("create table calletor_dbo_tblFaktura (ID int, FakturaBestillingID int, KundeID int, FraMMYYYY varchar(6), TilMMYYYY varchar(6)); create table calletor_dbo_tblFakturaLinje (FakturaID int, Belop decimal(12,2)); " +
                    "insert into calletor_dbo_tblFaktura values (1, 1, " + customer + ", null, '122026'); insert into calletor_dbo_tblFakturaLinje values (1, 100);");
                try
                {
                    Assert.Throws<NullReferenceException>(() => RaldaFen.CustomerSpecific.VALVIZA.CalletorInvoice.FetchCalletorInvoices(customer, 3, 2026));
                }
                finally
                {
                    // The plain create table would fail on a later run if these tables survived,
                    // so they are dropped even when the assertion fails.
                    ReportAdminClicksTests.Root("drop table calletor_dbo_tblFaktura; drop table calletor_dbo_tblFakturaLinje;");
                }
            }
        }
    }
}
