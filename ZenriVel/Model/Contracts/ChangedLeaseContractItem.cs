/*
 * Holds one recorded change to a lease contract: the part and field that changed, old and new
 * values, who made the change and when, plus the contract's rent dates, amounts and cost details
 * for that row. The class has no logic. Its DataAnnotations attributes only set the label, sort
 * order, visibility and format that a UI reading them applies to each property.
 */
using System;

namespace ZenriVel.Model.Contracts
{

    /// <summary>
    /// Every property is a public auto-property, so a row is filled by assignment. Nullable dates
    /// and amounts stay null when a change row has no such value.
    /// </summary>
    public class ChangedLeaseContractItem
    {
        /// <summary>
        /// This is a const rather than a static readonly field because attribute arguments must be
        /// compile-time constants, and the TimeOfChange Display Name refers to it.
        /// </summary>
        private const string STR_TidspunktForEndring = "Tidspunkt for endring";

        /// <summary>
        /// AutoGenerateFilter asks a UI that honours it to offer filtering on this column. Where
        /// Order is used for sorting, -1 comes ahead of every positive value here.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Order = 1, Name = "Del av kontrakt", Description = "Angir hvilken del av skjermbildet feltet som er endret kan finnes i", AutoGenerateFilter = true)]
        public string TableContainingChanges { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = 2, Name = "Feltnavn som inneholder endringen")]
        public string FieldContainingChanges { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = 3, Name = "Beskrivelse")]
        public string Description { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = 4, Name = "Leie fra og med")]
        public DateTime? RentStartDate { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = 5, Name = "Utløpsdato")]
        public DateTime? RentEndDate { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = 6, Name = "Avsluttet")]
        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// Read as a numeric format, "0.00" always shows two decimals, so 1234.5 appears as
        /// 1234.50.
        /// </summary>
        [System.ComponentModel.DataAnnotations.DisplayFormat(DataFormatString = "0.00")]
        [System.ComponentModel.DataAnnotations.Display(Order = 7, Name = "Pris pr. år")]
        public decimal? CostPrYear { get; set; }

        [System.ComponentModel.DataAnnotations.DisplayFormat(DataFormatString = "0.00")]
        [System.ComponentModel.DataAnnotations.Display(Order = 8, Name = "Enkeltbeløp")]
        public decimal? InvoiceAmount { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = 9, Name = "Art")]
        public string Article { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "Merknad")]
        public string Note { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = 11, Name = "Gammel verdi")]
        public string OldValue { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = 12, Name = "Ny verdi")]
        public string NewValue { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = 13, Name = "Endret av")]
        public string ChangesPerformedBy { get; set; }

        /// <summary>
        /// HH is the 24-hour clock. In .NET custom formats, "/" and ":" are replaced by the current
        /// culture's date and time separators, so the output can differ from the literal pattern.
        /// </summary>
        [System.ComponentModel.DataAnnotations.DisplayFormat(DataFormatString = "dd/MM/yyyy HH:mm:ss")]
        [System.ComponentModel.DataAnnotations.Display(Order = 3, Name = STR_TidspunktForEndring)]
        public DateTime? TimeOfChange { get; set; }

        /// <summary>
        /// AutoGenerateField = false leaves this property out of generated columns, so its Order
        /// and Name apply only where it is bound explicitly.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(AutoGenerateField = false, Order = 7, Name = "Kategori")]
        public string CostCategoryDescription { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "Type objekt som er endret")]
        public string ChangedObjectType { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "Er dette en ny rad")]
        public bool IsNewRow { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "Er dette en slettet rad")]
        public bool IsDeletedRow { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "Er dette en ny rad")]
        public int DetailId { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "Er dette en ny rad")]
        public DateTime? CreatedDate { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "Er dette en ny rad")]
        public string CreatedBy { get; set; }

        /// <summary>
        /// This is non-nullable, unlike CostPrYear and InvoiceAmount, so an unset value reads as 0
        /// rather than null.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "")]
        public decimal CurrentPeriodAmount { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "")]
        public string CurrentAccount { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "")]
        public string CurrentDescription { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "")]
        public string CostType { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "")]
        public string AmountType { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Order = -1, Name = "")]
        public string VatCode { get; set; }


    }
}
