/*
 * Holds one changed field together with the contract, case worker, customer and case number it
 * belongs to, so changes across many contracts can be listed in one report. Display attributes
 * give each column a Norwegian caption and an order from 1 to 20 that follows declaration order.
 * The columns for contract, case worker, customer, case number, cost type and contract section ask
 * for generated filters. Unlike the per-contract row type, this one shows the cost category and
 * captions Article differently.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace RaldaFen.LeasingContract
{
    public class ChangedLeaseContractItemForReport
    {
        /// <summary>
        /// Must be a const because attribute arguments have to be compile-time constants.
        /// </summary>
        private const string STR_TidspunktForEndring = "Tidspunkt for endring";

        [Display(Order=1, Name="Kontraktsnummer", Description="Angir hvilken kontrakt endringen har skjedd i", AutoGenerateFilter = true)]
        public string ContractId { get; set; }

        [Display(Order=2, Name="Saksbehandler", Description="Angir hvilken saksbehandler kontrakten har", AutoGenerateFilter = true)]
        public string CaseWorker { get; set; }

        [Display(Order=3, Name="Kundenummer", Description="Angir hvilken kunde som er kontraktspart for kontrakten", AutoGenerateFilter = true)]
        public string CustomerId { get; set; }

        [Display(Order=4, Name="Kundenavn", Description="Angir hvilken kunde som er kontraktspart for kontrakten", AutoGenerateFilter = true)]
        public string CustomerName { get; set; }

        [Display(Order=5, Name="Saksnummer", Description="Saksnummer", AutoGenerateFilter = true)]
        public string CaseNumber { get; set; }

        /// <summary>
        /// Shown here as its own filterable column, whereas the per-contract row type hides
        /// CostCategoryDescription from generated views.
        /// </summary>
        [Display(Order=6, Name="Kostnadstype", Description = "Angir hvilken kategori leieobjekt, tillegg eller fradrag har", AutoGenerateFilter = true)]
        public string CostCategoryDescription { get; set; }

        [Display(Order=7, Name="Del av kontrakt", Description="Angir hvilken del av skjermbildet feltet som er endret kan finnes i", AutoGenerateFilter = true)]
        public string TableContainingChanges { get; set; }

        [Display(Order=8, Name="Feltnavn som inneholder endringen")]
        public string FieldContainingChanges { get; set; }

        [Display(Order=9, Name="Beskrivelse")]
        public string Description { get; set; }

        [Display(Order=10, Name="Leie fra og med")]
        public DateTime? RentStartDate { get; set; }

        [Display(Order = 11, Name = "Leie til og med")]
        public DateTime? RentEndDate { get; set; }

        [Display(Order = 12, Name = "Utl\u00f8psdato")]
        public DateTime? ExpirationDate { get; set; }

        [Display(Order = 13, Name = "Pris pr. \u00e5r")]
        public decimal? CostPrYear { get; set; }

        [Display(Order = 14, Name = "Enkeltbel\u00f8p")]
        public decimal? InvoiceAmount { get; set; }

        /// <summary>
        /// The caption differs from the one the per-contract row type uses for the same Article
        /// property.
        /// </summary>
        [Display(Order = 15, Name = "Konto")]
        public string Article { get; set; }

        [Display(Order=16, Name="Merknad")]
        public string Note { get; set; }

        [Display(Order=17, Name="Gammel verdi")]
        public string OldValue { get; set; }

        [Display(Order=18, Name="Ny verdi")]
        public string NewValue { get; set; }

        [Display(Order=19, Name="Endret av")]
        public string ChangesPerformedBy { get; set; }

        /// <summary>
        /// Formatted as day/month/year with 24-hour time and seconds. TimeOfChange comes last in
        /// this report's order.
        /// </summary>
        [DisplayFormat(DataFormatString="dd/MM/yyyy HH:mm:ss")]
        [Display(Order=20, Name=STR_TidspunktForEndring)]
        public DateTime? TimeOfChange { get; set; }
    }
}
