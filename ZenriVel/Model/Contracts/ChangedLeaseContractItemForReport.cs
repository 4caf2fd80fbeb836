/*
 * Holds one row of the contract-change report as plain properties, labelled with DataAnnotations
 * Display and DisplayFormat attributes that give each column its position, Norwegian label and,
 * for some, a number or date format. Three string properties keep their full text in private
 * backing fields and shorten it only on read, while the static CompactReport flag is on; field
 * labels are shortened through a private lookup, while table and description values are cut by
 * length. Because the flag is checked at every get, it must be set before the rows are read for
 * output, and existing rows need no rebuilding when it changes. Further properties with Order -1
 * carry row state and accumulated amounts beside the numbered columns.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ZenriVel.Model.Contracts
{
    /// <summary>
    /// One row of the contract-change report. When CompactReport is set, the table, field and
    /// description values are shortened on read, while the stored values stay in full.
    /// </summary>
    public class ChangedLeaseContractItemForReport
    {
        /// <summary>
        /// Backing fields always hold the text exactly as set; the compact forms are worked out
        /// afresh on each read and never written back here.
        /// </summary>
        private string _Description;
        private string _FieldContainingChanges;
        private string _TableContainingChanges;
        /// <summary>
        /// This is static, so it switches the compact layout for every instance at once. That
        /// includes rows that were built before it was changed.
        /// </summary>
        public static bool CompactReport { get; set; }
        /// <summary>
        /// A const is used because attribute arguments must be compile-time constants, and this one
        /// supplies the label of the TimeOfChange column.
        /// </summary>
        private const string STR_TidspunktForEndring = "Tidspunkt for endring";

        /// <summary>
        /// Maps a full field label to its short form for the compact layout. Matching is exact and
        /// case-sensitive, and any label not listed here is returned unchanged.
        /// </summary>
        private string ShortenFieldName(string fieldName)
        {
            // Several keys equal the Display names of columns in this class, such as "Leie fra og
            // med", "Utløpsdato", "Avsluttet", "Pris pr. år", "Enkeltbeløp", "Art" and "Merknad",
            // so those column names have a compact form here.
            switch (fieldName)
            {
                case "Kreditnota opprettet": return "Kr. oppr.";
                case "Kontrakt opprettet": return "Kont. oppr.";
                case "Leieobjekt slettet": return "L slettet";
                case "Leieobjekt lagt til": return "L lagt til";
                case "Tilleggskostnad lagt til": return "T lagt til";
                case "Tilleggskostnad slettet": return "T slettet";
                case "Fradrag lagt til": return "F lagt til";
                case "Fradrag slettet": return "F slettet";
                case "Leie fra og med": return "L f.o.m.";
                case "Leie til og med": return "L t.o.m.";
                case "Utløpsdato": return "Utl.dato";
                case "Fornyelsesdato": return "For.dato";
                case "Betalingstermin": return "B.termin";
                case "Avsluttet": return "Avsl.";
                case "Kontraktsinngåelsesdato": return "Kinng. dato";
                case "Fra dato": return "Fra dato";
                case "Til dato": return "Til dato";
                case "Pris pr. år": return "Pris år";
                case "Pris pr. måned": return "Pris mnd.";
                case "Pris pr. enhet": return "Pris enh.";
                case "Pris pr. m2": return "Pris m2";
                case "Konto": return "Konto";
                case "Art": return "Art";
                case "Merknad": return "Merk.";
                case "Fakturadato": return "F.dato";
                case "Enkeltbeløp": return "E.bel.";
                case "Fakturert dato": return "FU.dato";

                // A null fieldName also lands here, because a string switch with no null case
                // falls to default, so null is returned as null.
                default:
                    return fieldName;
            }
        }

        /// <summary>
        /// The Order values give the sequence of the columns, and the filter flag is set only on
        /// the first six columns.
        /// </summary>
        [Display(Order = 1, Name = "Kontraktsnummer", Description = "Angir hvilken kontrakt endringen har skjedd i", AutoGenerateFilter = true)]
        public string ContractId { get; set; }

        [Display(Order = 2, Name = "Saksbehandler", Description = "Angir hvilken saksbehandler kontrakten har", AutoGenerateFilter = true)]
        public string CaseWorker { get; set; }

        [Display(Order = 3, Name = "Kundenummer", Description = "Angir hvilken kunde som er kontraktspart for kontrakten", AutoGenerateFilter = true)]
        public string CustomerId { get; set; }

        [Display(Order = 4, Name = "Kundenavn", Description = "Angir hvilken kunde som er kontraktspart for kontrakten", AutoGenerateFilter = true)]
        public string CustomerName { get; set; }

        [Display(Order = 5, Name = "Saksnummer", Description = "Saksnummer", AutoGenerateFilter = true)]
        public string CaseNumber { get; set; }

        [Display(Order = 6, Name = "Kategori", Description = "Angir hvilken kategori leieobjekt, tillegg eller fradrag har", AutoGenerateFilter = true)]
        public string CostCategoryDescription { get; set; }

        [Display(Order = 7, Name = "Del av kontrakt", Description = "Angir hvilken del av skjermbildet feltet som er endret kan finnes i", AutoGenerateFilter = true)]
        public string TableContainingChanges
        {
            // Nothing is shortened unless CompactReport is true; otherwise the stored value,
            // including null, is returned as is.
            get
            {
                // In compact mode only the first character of the table name is kept, for example
                // "Leieobjekt" becomes "L".
                if (CompactReport && !string.IsNullOrEmpty(_TableContainingChanges))
                    return _TableContainingChanges.Substring(0, 1);
                else
                    return _TableContainingChanges;
            }
            // The setter stores the full value, so turning CompactReport off later restores the
            // long text.
            set { _TableContainingChanges = value; }
        }

        [Display(Order = 8, Name = "Feltnavn som inneholder endringen")]
        public string FieldContainingChanges
        {
            get
            {
                // For example, a stored "Utløpsdato" reads back as "Utl.dato" in compact mode and
                // as "Utløpsdato" otherwise.
                if (CompactReport)
                    return ShortenFieldName(_FieldContainingChanges);
                else
                    return _FieldContainingChanges;
            }
            set { _FieldContainingChanges = value; }
        }

        [Display(Order = 9, Name = "Beskrivelse")]
        public string Description
        {
            get
            {
                // The length test guards the Substring below, which would throw for a string
                // shorter than 15 characters; a text of exactly 15 characters is returned whole,
                // while one of 20 loses its last 5.
                if (CompactReport)
                {
                    // Null, empty and short descriptions pass through unchanged. Anything longer
                    // is cut to its first 15 characters with no ellipsis.
                    if (string.IsNullOrEmpty(_Description) || _Description.Length <= 15)
                        return _Description;

                    return _Description.Substring(0, 15);
                }
                else
                    return _Description;
            }
            // Like the other setters, this stores the value untouched, whatever its length.
            set { _Description = value; }
        }

        /// <summary>
        /// The three date columns are nullable, so a row can leave any of them unset.
        /// </summary>
        [Display(Order = 10, Name = "Leie fra og med")]
        public DateTime? RentStartDate { get; set; }

        [Display(Order = 11, Name = "Utløpsdato")]
        public DateTime? RentEndDate { get; set; }

        [Display(Order = 12, Name = "Avsluttet")]
        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// This formats the value with two decimals, so 1234.5 is shown as "1234.50".
        /// </summary>
        [DisplayFormat(DataFormatString = "0.00")]
        [Display(Order = 13, Name = "Pris pr. år")]
        public decimal? CostPrYear { get; set; }

        /// <summary>
        /// Uses the same two-decimal format as CostPrYear.
        /// </summary>
        [DisplayFormat(DataFormatString = "0.00")]
        [Display(Order = 14, Name = "Enkeltbeløp")]
        public decimal? InvoiceAmount { get; set; }

        [Display(Order = 15, Name = "Art")]
        public string Article { get; set; }

        [Display(Order = 16, Name = "Merknad")]
        public string Note { get; set; }

        [Display(Order = 17, Name = "Gammel verdi")]
        public string OldValue { get; set; }

        [Display(Order = 18, Name = "Ny verdi")]
        public string NewValue { get; set; }

        [Display(Order = 19, Name = "Endret av")]
        public string ChangesPerformedBy { get; set; }

        /// <summary>
        /// In this .NET format string, day and month are two digits, hours use the 24-hour clock
        /// with seconds, and "/" is replaced by the current culture's date separator.
        /// </summary>
        [Display(Order = 20, Name = STR_TidspunktForEndring)]
        [DisplayFormat(DataFormatString = "dd/MM/yyyy HH:mm:ss")]
        public DateTime? TimeOfChange { get; set; }

        /// <summary>
        /// Order -1 places this and the following properties outside the numbered sequence 1 to 20
        /// used by the report columns.
        /// </summary>
        [Display(Order = -1, Name = "Type objekt som er endret")]
        public string ChangedObjectType { get; set; }

        #region Felt bare for visning under utviklingsfasen
        /// <summary>
        /// Plain flags that mark whether the row describes an added or a removed item; they default
        /// to false.
        /// </summary>
        [Display(Order = -1, Name = "Er dette en ny rad")]
        public bool IsNewRow { get; set; }

        [Display(Order = -1, Name = "Er dette en slettet rad")]
        public bool IsDeletedRow { get; set; }

        /// <summary>
        /// As a non-nullable int, DetailId is 0 until it is set.
        /// </summary>
        [Display(Order = -1, Name = "Er dette en ny rad")]
        public int DetailId { get; set; }
        [Display(Order = -1, Name = "Er dette en ny rad")]
        public DateTime? CreatedDate { get; set; }
        [Display(Order = -1, Name = "Er dette en ny rad")]
        public string CreatedBy { get; set; }
        #endregion

        #region Utviklingsfelt
        #region Felt for nye felt akkumulert
        /// <summary>
        /// These properties carry an empty Name and Order -1, so they add no label of their own.
        /// </summary>
        [Display(Order = -1, Name = "")]
        public string CurrentAccount { get; set; }
        /// <summary>
        /// Unlike CostPrYear and InvoiceAmount, this amount is a non-nullable decimal, so an unset
        /// value reads as 0 rather than null.
        /// </summary>
        [Display(Order = -1, Name = "")]
        public decimal CurrentPeriodAmount { get; set; }
        [Display(Order = -1, Name = "")]
        public string CurrentDescription { get; set; }
        [Display(Order = -1, Name = "")]
        public string CostType { get; set; }
        [Display(Order = -1, Name = "")]
        public string AmountType { get; set; }
        [Display(Order = -1, Name = "")]
        public string VatCode { get; set; }
        #endregion
        #endregion
    }
}
