/*
 * Supplies one property-to-column dictionary for turnover data, built fresh on each call so
 * callers can change it freely.
 */
using System.Collections.Generic;

namespace RentalModule.Mappings
{
    public class TurnoverMappings
    {
        public static Dictionary<string, string> TurnoverTableMapping()
        {
            // Turnover, turnover detail, invoice and contract IDs share one mapping. ContractId
            // pairs with lealease_id as in the settlement contract mappings, and audit keys use
            // the created_by-style columns.
            var mappings = new Dictionary<string, string>()
            {
                { "FreqType", "leafreq_type" },
                { "TurnoverId", "leaturn_id" },
                { "TurnoverDetId", "leaturndet_id" },
                { "InvoiceId", "leaout_id" },
                { "ContractId", "lealease_id" },
                 { "YearMonth", "year_month" },
                { "Amount", "leaturn_amount" },
                { "Notes", "notes" },
                { "Remuneration", "remuneration" },
                { "InvoicedAmount", "invoiced_amount" },
                { "Invoiced", "invoiced" },
                { "Settled", "settled" },
                { "CreatedBy", "created_by" },
                { "CreatedDate", "created_date" },
                { "ModifiedBy", "modified_by" },
                { "ModifiedDate", "modified_date" }
            };
            return mappings;
        }
    }
}
