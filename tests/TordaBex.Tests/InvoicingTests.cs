/*
 * Invoicing's Fakturering reads its settings from the static start data held in cStartData's
 * private startdata field. Each test gets a minimal DataSet there, holding an empty jtparameters
 * table and one jt_kunde row. xUnit builds a new instance per test, so the constructor sets this
 * DataSet before each test and Dispose puts the earlier value back. The collection's disabled
 * parallelization keeps other tests from running while the static is swapped.
 */
using System;
using System.Data;
using System.Reflection;
using FDVLib;
using Invoicing;
using Xunit;

namespace TordaBex.Tests
{
    [CollectionDefinition("Invoicing start data", DisableParallelization = true)]
    public class InvoicingStartDataCollection { }

    /// <summary>
    /// Invoicing: the invoice generator's period names and its lease checks. Fakturering reads
    /// its switches from the start data's jtparameters, so the tests hand it start data and run alone.
    /// </summary>
    [Collection("Invoicing start data")]
    public class InvoicingTests : IDisposable
    {
        /// <summary>
        /// Reflection is needed because startdata is private and static.
        /// </summary>
        static readonly FieldInfo StartData = typeof(cStartData).GetField("startdata", BindingFlags.NonPublic | BindingFlags.Static);
        /// <summary>
        /// Read at construction, before the constructor replaces it, so Dispose can restore it.
        /// </summary>
        readonly object old = StartData.GetValue(null);

        public InvoicingTests()
        {
            var ds = new DataSet();
            var par = ds.Tables.Add("jtparameters");
            par.Columns.Add("parametername");
            par.Columns.Add("parametervalue");
            ds.Tables.Add("jt_kunde").Columns.Add("kundenr");
            ds.Tables["jt_kunde"].Rows.Add("1000");
            StartData.SetValue(null, ds);
        }

        public void Dispose()
        {
            StartData.SetValue(null, old);
        }

        [Fact]
        public void PeriodNameFollowsThePaymentTerm()
        {
            Assert.Equal("Mars", Fakturering.PeriodName("M1", 3));
            Assert.Equal("Andre kvartal", Fakturering.PeriodName("M3", 2));
            Assert.Equal("Første halvår", Fakturering.PeriodName("M6", 1));
            Assert.Equal("Årlig", Fakturering.PeriodName("M12", 1));
            // Period 2 of the yearly term M12 has no name and gives "".
            Assert.Equal("", Fakturering.PeriodName("M12", 2));
        }

        [Fact]
        public void LeaseCheckListsEveryMissingField()
        {
            var t = new DataTable();
            foreach (var c in new[] { "lea_type", "lea_status", "leainv_type", "leafreq_type", "rent_start_date" })
                t.Columns.Add(c);
            var row = t.Rows.Add("U", "A", "F", "M1", "01.01.2026");
            Assert.Equal("OK", Fakturering.CheckValidLeaseData(row));

            row["lea_status"] = "";
            row["leafreq_type"] = "";
            // Both missing fields are reported, in column order, joined by "; ".
            Assert.Equal("Kontraktsstatus er ikke satt; Betalingstermin er ikke satt", Fakturering.CheckValidLeaseData(row));
        }
    }
}
