/*
 * Holds one changed field of a single lease contract as a row for a change listing. Display
 * attributes give each property its Norwegian caption and column order, and give
 * TableContainingChanges a generated filter. The properties are plain auto-properties with no
 * logic, so whatever code fills them decides every value.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace RaldaFen.LeasingContract
{
    public class ChangedLeaseContractItem
    {
        /// <summary>
        /// A const because an attribute argument must be a compile-time constant, and this string
        /// is used as the Name of TimeOfChange below.
        /// </summary>
        private const string STR_TidspunktForEndring = "Tidspunkt for endring";

        [Display(Order=1, Name="Del av kontrakt", Description="Angir hvilken del av skjermbildet feltet som er endret kan finnes i", AutoGenerateFilter = true)]
        public string TableContainingChanges { get; set; }

        [Display(Order=2, Name="Feltnavn som inneholder endringen")]
        public string FieldContainingChanges { get; set; }

        [Display(Order=3, Name="Beskrivelse")]
        public string Description { get; set; }

        [Display(Order=4, Name="Leie fra og med")]
        public DateTime? RentStartDate { get; set; }

        [Display(Order = 5, Name = "Leie til og med")]
        public DateTime? RentEndDate { get; set; }

        [Display(Order = 6, Name = "Utl\u00f8psdato")]
        public DateTime? ExpirationDate { get; set; }

        [Display(Order = 7, Name = "Pris pr. \u00e5r")]
        public decimal? CostPrYear { get; set; }

        [Display(Order = 8, Name = "Enkeltbel\u00f8p")]
        public decimal? InvoiceAmount { get; set; }

        [Display(Order = 9, Name = "Art")]
        public string Article { get; set; }

        [Display(Order=10, Name="Merknad")]
        public string Note { get; set; }

        [Display(Order=11, Name="Gammel verdi")]
        public string OldValue { get; set; }

        [Display(Order=12, Name="Ny verdi")]
        public string NewValue { get; set; }

        [Display(Order=13, Name="Endret av")]
        public string ChangesPerformedBy { get; set; }

        /// <summary>
        /// The format is two-digit day, month and four-digit year, then 24-hour time with seconds,
        /// wherever the consumer applies DisplayFormat.
        /// </summary>
        [DisplayFormat(DataFormatString="dd/MM/yyyy HH:mm:ss")]
        [Display(Order=3, Name=STR_TidspunktForEndring)]
        public DateTime? TimeOfChange { get; set; }

        /// <summary>
        /// AutoGenerateField = false keeps this column out of automatically generated views, but
        /// the value is still carried on the object.
        /// </summary>
        [Display(AutoGenerateField = false, Order = 7, Name = "Kategori")]
        public string CostCategoryDescription { get; set; }
    }
}
