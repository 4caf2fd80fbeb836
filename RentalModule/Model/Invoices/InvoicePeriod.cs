/*
 * Holds one period's share of an invoice amount, keyed by month and year, with an optional start
 * date, a link back to its invoice, and captions and column order for display.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace RentalModule.Model.Invoices
{
    public class InvoicePeriod
    {
        [Display(Order = -1, Name = "Bilagsid")]
        public Invoice SourceInvoice { get; set; }

        [Display(Order = 0, Name = "Periode")]
        public String Period { get; set; }

        [Display(Order = 1, Name = "Måned")]
        public Int32 Month { get; set; }

        [Display(Order = 2, Name = "År")]
        public Int32 Year { get; set; }

        [Display(Order = 3, Name = "Periodestart")]
        public DateTime? PeriodStart { get; set; }

        [Display(Order = 4, Name = "Beløp")]
        public Decimal AmoutInPeriod { get; set; }
    }
}
