/*
 * Pairs each lease invoice summary from the invoice database with the Calletor invoices for the
 * same customer, invoicing period and year, so that their totals can be compared side by side.
 * VALVIZAInvoices builds these pairs. The amount properties read the summary's InvoiceAmount and
 * sum FakturaSum over the Calletor list. The three summary methods pass straight through to the
 * matching CalletorInvoice fetches.
 */
using RaldaFen.DatabaseHandlers;
using RaldaFen.LeaseInvoicing;
using System.Collections.Generic;
using System.Linq;

namespace RaldaFen.CustomerSpecific.VALVIZA
{
    public class LeaseInvoiceCompareVALVIZA
    {
        public List<CalletorInvoice> CalletorInvoices { get; set; }
        public LeaseInvoiceSummary FDVInvoice { get; set; }
        /// <summary>
        /// Description and customer name fall back to an empty string when no summary is attached.
        /// </summary>
        public string ContractDescription { get { if (FDVInvoice != null) return FDVInvoice.ContractDescription; else return ""; } }
        public string CustomerName { get { if (FDVInvoice != null) return FDVInvoice.CustomerName; else return ""; } }
        public int InvoiceYear { get { return FDVInvoice.InvoicingYear; } }
        public decimal FDVInvoiceAmount { get { return FDVInvoice.InvoiceAmount; } }
        /// <summary>
        /// An empty Calletor list sums to zero, so a customer without Calletor invoices shows 0
        /// here.
        /// </summary>
        public decimal CalletorInvoiceAmount { get { return CalletorInvoices.Sum(inv => inv.FakturaSum); } }

        

        public static List<LeaseInvoiceCompareVALVIZA> VALVIZAInvoices()
        {
            List<LeaseInvoiceCompareVALVIZA> res = new List<LeaseInvoiceCompareVALVIZA>();
            InvoiceDatabaseHandler invdb = new InvoiceDatabaseHandler();
            foreach(LeaseInvoiceSummary i in invdb.FetchInvoiceSummary())
            {
                LeaseInvoiceCompareVALVIZA item = new LeaseInvoiceCompareVALVIZA();
                item.FDVInvoice = i;
                // Makes one Calletor fetch per summary row, so the number of lookups grows with
                // the summary count.
                item.CalletorInvoices = CalletorInvoice.FetchCalletorInvoices(i.CustomerInternalId, i.InvoicingPeriod, i.InvoicingYear);
                res.Add(item);
            }
            return res;
        }

        public static List<LeaseInvoiceSummary> VALVIZAInvoicesSummaryTempAfterKonv()
        {
            return CalletorInvoice.FetchInvoiceSummaryIncludingCalletorDataAfterKonv();
        }

        public static List<LeaseInvoiceSummary> VALVIZAInvoicesSummaryOld()
        {
            return CalletorInvoice.FetchInvoiceSummaryIncludingCalletorDataOld();
        }

        public static List<LeaseInvoiceSummary> VALVIZAInvoicesSummaryNew()
        {
            return CalletorInvoice.FetchInvoiceSummaryIncludingCalletorDataNew();
        }
    }
}
