/*
 * Describes a document record by its link, title, category, period and the lease and invoice ids
 * it relates to. A rule decides whether the record belongs to a given invoice. A linked invoice id
 * must match exactly, while an unlinked document (InvoiceId 0) is matched by its month and year
 * against the invoice's date range. A static method pairs property names with external field
 * names.
 */
using System.Collections.Generic;

namespace ZenriVel.Model.Reports
{
    public class InvoiceDocument
    {
        public string ExternalUrl { get; set; }

        public int MonthFromDocument { get; set; }

        public int YearFromDocument { get; set; }

        public int PeriodNumber { get; set; }

        public int PeriodYear { get; set; }

        public string DocumentTitle { get; set; }

        public string DocumentCategory { get; set; }

        public string RegisteredBy { get; set; }

        public string RelatedTable { get; set; }

        public int DocumentId { get; set; }

        public int LealeaseId { get; set; }

        public int InvoiceId { get; set; }

        /// <summary>
        /// An id equal to CurrentInvoice.InvoiceID returns true at once, and any other nonzero id
        /// returns false. For InvoiceId 0, a range within one year, such as months 3 to 5 of year
        /// Y, accepts a document month of 3, 4 or 5 in year Y. A range crossing exactly one year
        /// end, such as month 11 of Y to month 2 of Y+1, accepts months 11 and 12 of Y or months 1
        /// and 2 of Y+1. Wider ranges return false. A null invoice throws on its first member
        /// access.
        /// </summary>
        public bool IsDocumentBelongingToInvoice(InvoiceRow CurrentInvoice)
        {
            if (InvoiceId == CurrentInvoice.InvoiceID)
            {
                return true;
            }

            if (InvoiceId == 0)
            {
                if (CurrentInvoice.InvoiceDateFrom.Month < CurrentInvoice.InvoiceDateTo.Month || (CurrentInvoice.InvoiceDateFrom.Month == CurrentInvoice.InvoiceDateTo.Month && CurrentInvoice.InvoiceDateFrom.Year == CurrentInvoice.InvoiceDateTo.Year))
                {
                    if (CurrentInvoice.InvoiceDateFrom.Month <= MonthFromDocument && CurrentInvoice.InvoiceDateTo.Month >= MonthFromDocument && CurrentInvoice.InvoiceDateFrom.Year == YearFromDocument)
                    {
                        return true;
                    }
                }
                else if ((CurrentInvoice.InvoiceDateFrom.Year == CurrentInvoice.InvoiceDateTo.Year - 1))
                {
                    if (CurrentInvoice.InvoiceDateFrom.Month <= MonthFromDocument && CurrentInvoice.InvoiceDateFrom.Year == YearFromDocument)
                    {
                        return true;
                    }
                    if (CurrentInvoice.InvoiceDateTo.Month >= MonthFromDocument && CurrentInvoice.InvoiceDateTo.Year == YearFromDocument)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a fresh map on each call. MonthFromDocument and YearFromDocument read
        /// "period_number" and "period_year", while PeriodNumber and PeriodYear read "period" and
        /// "year", so the two pairs are kept separate. InvoiceId pairs with "leaout_id", the value
        /// compared against InvoiceRow.InvoiceID above.
        /// </summary>
        public static Dictionary<string, string> DocumentMappingsForReport()
        {
            return new Dictionary<string, string>
            {
                { "ExternalUrl", "external_url" },
                { "MonthFromDocument", "period_number" },
                { "YearFromDocument", "period_year" },
                { "PeriodNumber", "period" },
                { "PeriodYear", "year" },
                { "DocumentTitle", "dok_tittel" },
                { "DocumentCategory", "dok_kategori" },
                { "RegisteredBy", "reg_id" },
                { "RelatedTable", "fromtable" },
                { "DocumentId", "objectid" },
                { "LealeaseId", "lealease_id" },
                { "InvoiceId", "leaout_id" }
            };
        }
    }
}
