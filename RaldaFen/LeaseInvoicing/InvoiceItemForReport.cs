/*
 * Holds one line of an invoice report as a flat row: contract, period, customer, invoice, batch
 * and the cost object with its amount. Each property carries a Display attribute with a Norwegian
 * column label, a description and a sort order, and most also set AutoGenerateFilter so a UI that
 * reads these attributes can build filter controls.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace RaldaFen.LeaseInvoicing
{
    public class InvoiceItemForReport
    {
        [Display(Order = 1, Name = "Kontraktsnummer", Description = "Angir hvilken kontrakt som er fakturert", AutoGenerateFilter = true)]
        public string ContractId { get; set; }
        [Display(Order = 2, Name = "Periode", Description = "Angir hvilken periode det faktureres for", AutoGenerateFilter = true)]
        public string InvoicePeriod { get; set; }
        [Display(Order = 3, Name = "Kundenummer", Description = "Angir hvilken kunde som er kontraktspart for kontrakten", AutoGenerateFilter = true)]
        public string CustomerNumber { get; set; }
        [Display(Order = 4, Name = "Kundenavn", Description = "Angir hvilken kunde som er kontraktspart for kontrakten", AutoGenerateFilter = true)]
        public string CustomerName { get; set; }
        [Display(Order = 6, Name = "Faktura ID", Description = "Angir faktura ved identifikasjonskode", AutoGenerateFilter = true)]
        public string InvoiceID { get; set; }
        /// <summary>
        /// Order 5 sorts the invoice date ahead of the invoice ID declared above it.
        /// AutoGenerateFilter is left unset, so DisplayAttribute.GetAutoGenerateFilter returns null
        /// for this column rather than true.
        /// </summary>
        [Display(Order = 5, Name = "Faktura dato", Description = "Fakturert dato")]
        public DateTime? BatchRunDate { get; set; }
        [Display(Order = 6, Name = "Buntnummer", Description = "Angir hvilken kjøring fakturaen var med i", AutoGenerateFilter = true)]
        public string BatchId { get; set; }
        [Display(Order = 7, Name = "Type", Description = "Angir om det er en løpende faktura eller enkeltfaktura", AutoGenerateFilter = true)]
        public string InvoiceType { get; set; }
        [Display(Order = 8, Name = "Type kostnad", Description = "Angir om det er et leieobjekt, tillegg eller fradrag", AutoGenerateFilter = true)]
        public string CostObjectType { get; set; }
        [Display(Order = 9, Name = "Beskrivelse", Description = "Beskrivelse av leieobjekt, tillegg eller fradrag", AutoGenerateFilter = true)]
        public string ObjectDescription { get; set; }
        [Display(Order = 9, Name = "Tekst", Description = "Informasjon om leieobjekt, tillegg eller fradrag", AutoGenerateFilter = true)]
        public string Text { get; set; }
        [Display(Order = 9, Name = "Adresse", Description = "Adresse for leieobjekt", AutoGenerateFilter = true)]
        public string Address { get; set; }
        /// <summary>
        /// Nullable, so a row can carry no amount at all. As a decimal it keeps currency values
        /// exact instead of rounding them like a binary floating-point type.
        /// </summary>
        [Display(Order = 10, Name = "Beløp", Description = "Beløpet for leieobjektet, tillegget eller fradraget", AutoGenerateFilter = true)]
        public decimal? ObjectCost { get; set; }

    }
}
