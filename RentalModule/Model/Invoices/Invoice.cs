/*
 * Models one rental invoice for display and editing. DataAnnotations attributes give each property
 * its label, its display order and whether it is read-only. Computed properties derive the period
 * label, the totals, the related-invoice links and a per-month spread from the contract and the
 * invoice lines. Several getters cache their first result in private nullable fields, so later
 * changes to lines or flags are not seen until a setter assigns a new value. Loading, saving and
 * relation lookups all go through InvoiceDatabaseHandler.Instance, and Save stamps or clears the
 * check, approval and rejection fields before handing the invoice over.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Common;
using System.Linq;

using FDVLib;
using RentalModule.Database;
using RentalModule.Model.Contracts;

namespace RentalModule.Model.Invoices
{
    /// <summary>
    /// The status flags IsChecked, IsApproved and IsRejected are backed by private fields that Save
    /// and SetDateAndByToNull read directly. Their matching By and Date auto-properties are filled
    /// or cleared from those fields when saving.
    /// </summary>
    public class Invoice
    {
        [Display(Order = -1, Name = "Faktura tilstand")]
        [Editable(false)]
        public int InvoiceState { get; set; }

        /// <summary>
        /// Save and SetDateAndByToNull read _IsApproved rather than this property to decide whether
        /// ApprovedBy and ApprovedDate are stamped or cleared.
        /// </summary>
        [Display(Order = 3, Name = "Godkjent")]
        public bool IsApproved { get { return _IsApproved; } set { _IsApproved = value; } }

        [Display(Order = 4, Name = "Godkjent av")]
        [Editable(false)]
        public string ApprovedBy { get; set; }

        [Display(Order = 5, Name = "Godkjent dato")]
        [Editable(false)]
        public DateTime? ApprovedDate { get; set; }

        [Display(Order = 0, Name = "Kontrollert")]
        public bool IsChecked { get { return _IsChecked; } set { _IsChecked = value; } }

        [Display(Order = 1, Name = "Kontrollert av")]
        [Editable(false)]
        public string CheckedBy { get; set; }

        [Display(Order = 2, Name = "Kontrollert dato")]
        [Editable(false)]
        public DateTime? CheckedDate { get; set; }

        /// <summary>
        /// Marked read-only for display, yet Validate checks it: a rejected invoice without an
        /// InternalNote fails validation.
        /// </summary>
        [Display(Order = 6, Name = "Avvist")]
        [Editable(false)]
        public bool IsRejected { get { return _IsRejected; } set { _IsRejected = value; } }

        [Display(Order = 7, Name = "Avvist av")]
        [Editable(false)]
        public string RejectedBy { get; set; }

        [Display(Order = 8, Name = "Avvist dato")]
        [Editable(false)]
        public DateTime? RejectedDate { get; set; }

        /// <summary>
        /// Maps LeaFreqType and InvoicingPeriod to a Norwegian period label. For example, M3 with
        /// period 2 returns Andre kvartal and M6 with period 2 returns Andre halvår. An unknown
        /// type code, or a period number outside the range of its type, returns an empty string.
        /// </summary>
        [Display(Order = 10, Name = "Periode")]
        [Editable(false)]
        public string PeriodText
        {
            get
            {
                // This reads the InvoicingPeriod property, not its field, so an unset period of 0
                // is labelled as the first period, for example Januar for M1.
                if (LeaFreqType == "M1")
                {
                    if (InvoicingPeriod == 1)
                        return "Januar";
                    else if (InvoicingPeriod == 2)
                        return "Februar";
                    else if (InvoicingPeriod == 3)
                        return "Mars";
                    else if (InvoicingPeriod == 4)
                        return "April";
                    else if (InvoicingPeriod == 5)
                        return "Mai";
                    else if (InvoicingPeriod == 6)
                        return "Juni";
                    else if (InvoicingPeriod == 7)
                        return "Juli";
                    else if (InvoicingPeriod == 8)
                        return "August";
                    else if (InvoicingPeriod == 9)
                        return "September";
                    else if (InvoicingPeriod == 10)
                        return "Oktober";
                    else if (InvoicingPeriod == 11)
                        return "November";
                    else if (InvoicingPeriod == 12)
                        return "Desember";
                    else return "";
                }
                else if (LeaFreqType == "M2")
                {
                    if (InvoicingPeriod == 1)
                        return "Januar/Februar";
                    else if (InvoicingPeriod == 2)
                        return "Mars/April";
                    else if (InvoicingPeriod == 3)
                        return "Mai/Juni";
                    else if (InvoicingPeriod == 4)
                        return "Juli/August";
                    else if (InvoicingPeriod == 5)
                        return "September/Oktober";
                    else if (InvoicingPeriod == 6)
                        return "November/Desember";
                    else return "";
                }
                else if (LeaFreqType == "M3")
                {
                    if (InvoicingPeriod == 1)
                        return "Første kvartal";
                    else if (InvoicingPeriod == 2)
                        return "Andre kvartal";
                    else if (InvoicingPeriod == 3)
                        return "Tredje kvartal";
                    else if (InvoicingPeriod == 4)
                        return "Fjerde kvartal";
                    else return "";
                }
                else if (LeaFreqType == "M4")
                {
                    if (InvoicingPeriod == 1)
                        return "Første tertial";
                    else if (InvoicingPeriod == 2)
                        return "Andre tertial";
                    else if (InvoicingPeriod == 3)
                        return "Tredje tertial";
                    else return "";
                }
                else if (LeaFreqType == "M6")
                {
                    if (InvoicingPeriod == 1)
                        return "Første halvår";
                    else if (InvoicingPeriod == 2)
                        return "Andre halvår";
                    else return "";
                }
                else if (LeaFreqType == "M12")
                {
                    // M12 has a single period, so any period number other than 1 yields an empty
                    // label.
                    if (InvoicingPeriod == 1)
                        return "Årlig";
                    else return "";
                }
                else return "";
            }
        }

        /// <summary>
        /// A stored 0, the default for a new object, reads back as 1, so PeriodText and the
        /// single-period fallback in Perioder never see 0. The setter stores any value unchanged,
        /// including negatives.
        /// </summary>
        [Display(Order = -1, Name = "PeriodeNr")]
        [Editable(false)]
        public int InvoicingPeriod
        {
            get
            {
                if (_InvoicingPeriod == 0)
                    return 1;
                else
                    return _InvoicingPeriod;
            }
            set
            {
                _InvoicingPeriod = value;
            }
        }

        [Display(Order = -1, Name = "Faktureringsmåned")]
        [Editable(false)]
        public int InvoicingMonth { get; set; }

        [Display(Order = 11, Name = "År")]
        [Editable(false)]
        public int InvoicingYear { get; set; }

        [Display(Order = -1, Name = "KontraktId")]
        [Editable(false)]
        public int ContractId { get; set; }

        [Display(Order = 12, Name = "Kontrakt")]
        [Editable(false)]
        public string ContractIdent { get; set; }

        [Display(Order = -1, Name = "KontraktObjekt")]
        [Editable(false)]
        public RentalContract Contract { get; set; }

        /// <summary>
        /// Joins the distinct property cost codes of the lines, in line order, as code - name pairs
        /// separated by commas. Lines with an empty code are skipped, and a repeated code keeps the
        /// name from its first line, so codes A, B, A give A - nameA, B - nameB.
        /// </summary>
        [Display(Order = -1, Name = "Eiendom")]
        [Editable(false)]
        public string PropertyName
        {
            get
            {
                // An invoice without lines yields an empty string rather than null.
                if (Fakturalinjer != null && Fakturalinjer.Count > 0)
                {
                    string ret = "";
                    List<string> propKode = new List<string>();

                    foreach (InvoiceLine fakturalinje in Fakturalinjer)
                    {
                        if (!string.IsNullOrEmpty(fakturalinje.PropertyCostCode) && !propKode.Contains(fakturalinje.PropertyCostCode))
                        {
                            ret += (ret.Length == 0 ? "" : ", ") + fakturalinje.PropertyCostCode + " - " + fakturalinje.PropertyCostName;
                            propKode.Add(fakturalinje.PropertyCostCode);
                        }
                    }
                    return ret;
                }
                else return "";
            }
        }

        [Display(Order = -1, Name = "Opprettet dato")]
        [Editable(false)]
        public DateTime? CreatedDate { get; set; }

        [Display(Order = -1, Name = "Opprettet av")]
        [Editable(false)]
        public string CreatedBy { get; set; }

        [Display(Order = -1, Name = "Fakturaperiode fra")]
        [Editable(false)]
        public DateTime? InvoiceDateFrom { get; set; }
        
        [Display(Order = -1, Name = "Fakturaperiode til")]
        public DateTime? InvoiceDateTo { get; set; }

        [Display(Order = -1, Name = "Leie fra og med")]
        [Editable(false)]
        public DateTime? RentStartDate { get; set; }

        [Display(Order = -1, Name = "Leie til og med")]
        [Editable(false)]
        public DateTime? RentEndDate { get; set; }

        [Display(Order = 13, Name = "Forfallsdato")]
        [Editable(false)]
        public DateTime? DueDate { get; set; }

        [Display(Order = 13, Name = "Forfallsdato (overstyrt)")]
        [Editable(true)]
        public DateTime? DueDateOverride { get; set; }

        /// <summary>
        /// Falls back to CreatedDate only when the stored value is exactly DateTime.MinValue, and
        /// writes that fallback into the field so later reads keep it. A stored null is returned as
        /// null and is not replaced.
        /// </summary>
        [Display(Order = 14, Name = "Fakturagrunnlagsdato")]
        public DateTime? InvoiceBaseDate
        {
            get
            {
                if (_InvoiceBaseDate == DateTime.MinValue)
                    _InvoiceBaseDate = CreatedDate;
                return _InvoiceBaseDate;
            }
            set { _InvoiceBaseDate = value; }
        }

        [Display(Order = -1, Name = "Fakturerbar")]
        [Editable(false)]
        public bool IsInvoiceAble { get; set; }

        [Display(Order = -1, Name = "Feilmelding")]
        [Editable(false)]
        public string ErrorMessage { get; set; }

        [Display(Order = -1, Name = "Fakturatypekode")]
        [Editable(false)]
        public string InvoiceTypeCode { get; set; }

        /// <summary>
        /// Recomputed on every read from InvoiceTypeCode and cStartData.LangSuffix, giving English
        /// text when the suffix is en and Norwegian otherwise. An unknown code gives an empty
        /// string.
        /// </summary>
        [Display(Order = 15, Name = "Fakturatype")]
        [Editable(false)]
        public string InvoiceType
        {
            get
            {
                if (InvoiceTypeCode == "F")
                    return cStartData.LangSuffix == "en" ? "Invoice" : "Faktura";
                else if (InvoiceTypeCode == "K")
                    return cStartData.LangSuffix == "en" ? "Credit Invoice" : "Kreditnota";
                else if (InvoiceTypeCode == "C")
                    return cStartData.LangSuffix == "en" ? "Correction" : "Korreksjon";
                else if (InvoiceTypeCode == "E")
                    return cStartData.LangSuffix == "en" ? "Single invoice" : "Enkeltfaktura";
                else
                    return "";        
            }
        }

        /// <summary>
        /// Derived from the type code alone. CreditFlagSet is a separate stored flag, and
        /// RelatedInvoice and RelatedInvoiceText consult both.
        /// </summary>
        [Display(Order = 16, Name = "Kreditnota")]
        [Editable(false)]
        public bool IsCreditInvoice { get { return InvoiceTypeCode == "K"; } }

        [Display(Order = -1, Name = "Korreksjon")]
        [Editable(false)]
        public bool IsCorrectionInvoice { get { return InvoiceTypeCode == "C"; } }

        /// <summary>
        /// Stored independently of InvoiceTypeCode, so an invoice of code F can have it set.
        /// RelatedInvoice then asks the database for the credit linked to this InvoiceID.
        /// </summary>
        [Display(Order = -1, Name = "Er kreditnota")]
        [Editable(false)]
        public bool CreditFlagSet { get; set; }

        [Display(Order = -1, Name = "KreditnotaId")]
        [Editable(false)]
        public int CreditedInvoiceID { get; set; }

        [Display(Order = -1, Name = "Er korreksjon")]
        [Editable(false)]
        public bool CorrectionFlagSet { get; set; }

        [Display(Order = -1, Name = "KorreksjonsId")]
        [Editable(false)]
        public int CorrectionInvoiceID { get; set; }

        /// <summary>
        /// Uses the same mapping as InvoiceType but caches the result in _InvoiceTypeName on first
        /// read. A later change to InvoiceTypeCode or to the language suffix is therefore not
        /// reflected, and there is no setter to reset the cache.
        /// </summary>
        [Display(Order = -1, Name = "Fakturatypenavn")]
        [Editable(false)]
        public string InvoiceTypeName
        {
            get
            {
                if (_InvoiceTypeName == null)
                {
                    if (InvoiceTypeCode == "F")
                        _InvoiceTypeName = cStartData.LangSuffix == "en" ? "Invoice" : "Faktura";
                    else if (InvoiceTypeCode == "K")
                        _InvoiceTypeName = cStartData.LangSuffix == "en" ? "Credit Invoice" : "Kreditnota";
                    else if (InvoiceTypeCode == "C")
                        _InvoiceTypeName = cStartData.LangSuffix == "en" ? "Correction" : "Korreksjon";
                    else if (InvoiceTypeCode == "E")
                        _InvoiceTypeName = cStartData.LangSuffix == "en" ? "Single invoice" : "Enkeltfaktura";
                    else
                        _InvoiceTypeName = "";
                }
                return _InvoiceTypeName;
            }
        }

        [Display(Order = 17, Name = "Bilagsnummer")]
        [Editable(false)]
        public int InvoiceID { get; set; }

        [Display(Order = -1, Name = "PrognoseId")]
        [Editable(false)]
        public int InvoiceIDInForeCast { get; set; }

        [Display(Order = -1, Name = "Ekstern merknad")]
        [Editable(false)]
        public string ExternalNote { get; set; }

        [Display(Order = -1, Name = "Intern merknad")]
        [Editable(false)]
        public string InternalNote { get; set; }

        [Display(Order = -1, Name = "Er i database")]
        [Editable(false)]
        public bool IsInDatabase { get; set; }

        [Display(Order = -1, Name = "Er i logg")]
        [Editable(false)]
        public bool IsInInvoiceLog { get; set; }

        [Display(Order = -1, Name = "Er prognose")]
        [Editable(false)]
        public bool IsForeCast { get; set; }

        [Display(Order = -1, Name = "BatchNavn")]
        [Editable(false)]
        public string BatchIdentification { get; set; }

        [Display(Order = -1, Name = "BatchId")]
        [Editable(false)]
        public int BatchNumber { get; set; }

        /// <summary>
        /// Type code read by PeriodText and Perioder. PeriodText handles M1, M2, M3, M4, M6 and
        /// M12, while Perioder maps only M2, M3, M6 and M12 to a period length.
        /// </summary>
        [Display(Order = 15, Name = "Terminlengde")]
        [Editable(false)]
        public string LeaFreqType { get; set; }

        [Display(Order = -1, Name = "Kjørt dato")]
        [Editable(false)]
        public DateTime? BatchRunDate { get; set; }

        [Display(Order = -1, Name = "Kommentar")]
        [Editable(false)]
        public string Note { get; set; }

        [Display(Order = -1, Name = "Fakturert i batch")]
        [Editable(false)]
        public bool BatchInvoicing { get; set; }

        [Display(Order = -1, Name = "Periodenavn")]
        [Editable(false)]
        public string PeriodName { get; set; }

        [Display(Order = -1, Name = "Beskrivelse")]
        [Editable(false)]
        public string Description { get; set; }

        [Display(Order = -1, Name = "KundeId")]
        [Editable(false)]
        public int CustomerId { get; set; }

        [Display(Order = 9, Name = "Kunde")]
        [Editable(false)]
        public string CustomerName { get; set; }

        /// <summary>
        /// Looks up Customer.ExistingCustomers by EcoRepID equal to CustomerId on every read. LINQ
        /// First throws InvalidOperationException when no customer matches.
        /// </summary>
        [Display(Order = -1, Name = "Kundeadresse")]
        [Editable(false)]
        public string CustomerAddress { get { return Customer.ExistingCustomers.Where(c => c.EcoRepID == CustomerId).First().Address; } }

        [Display(Order = 9, Name = "Kundenr")]
        [Editable(false)]
        public string CustomerNumber { get; set; }

        [Display(Order = 9, Name = "Deres referanse")]
        [Editable(false)]
        public string YourRef { get; set; }

        [Display(Order = 9, Name = "Vår referanse")]
        [Editable(false)]
        public string OurRef { get; set; }

        [Display(Order = 9, Name = "Deres bestiller")]
        [Editable(false)]
        public string YourOrderer { get; set; }

        /// <summary>
        /// Read-only alias that returns ContractIdent, not the numeric ContractId.
        /// </summary>
        [Display(Order = -1, Name = "KontraktId")]
        [Editable(false)]
        public string ContractNumber { get { return ContractIdent; } }

        [Display(Order = -1, Name = "Kontraktstype")]
        [Editable(false)]
        public string ContractTypeText { get; set; }

        /// <summary>
        /// Sums CostForPeriodInvoiceViewRounded over all lines, counting a missing value as zero,
        /// and caches the result in _TotalAmount on first read. Lines added or changed afterwards
        /// do not alter the total until the setter assigns a new value, and any assigned value
        /// replaces the sum.
        /// </summary>
        [Display(Order = 18, Name = "Fakturabeløp")]
        [Editable(false)]
        [DisplayFormat(DataFormatString="n2")]
        public decimal TotalAmount
        {
            get
            {
                if (_TotalAmount == null)
                {
                    if (Fakturalinjer == null)
                        _TotalAmount = (decimal)0;
                    else
                        _TotalAmount = Fakturalinjer.Sum(i => { return i.CostForPeriodInvoiceViewRounded.HasValue ? i.CostForPeriodInvoiceViewRounded.Value : decimal.Zero; });
                }
                return (decimal)_TotalAmount;
            }
            set { _TotalAmount = value; }
        }

        [Display(Order = -1, Name = "Fakturabeløp")]
        [Editable(false)]
        public decimal TotalAmountToPeriods
        {
            get
            {
                if (_TotalAmountToPeriods == null)
                {
                    // Lines with PeriodRule "I" are left out of the amount that is spread over
                    // periods. When every line is "I", nothing is spread.
                    if (Fakturalinjer == null)
                        _TotalAmountToPeriods = (decimal)0;
                    else if (Fakturalinjer.Any(i => string.IsNullOrEmpty(i.PeriodRule) || i.PeriodRule != "I"))
                        _TotalAmountToPeriods = Fakturalinjer.Where(i => string.IsNullOrEmpty(i.PeriodRule) || i.PeriodRule != "I").Sum(i => { return i.CostForPeriodInvoiceViewRounded.HasValue ? i.CostForPeriodInvoiceViewRounded.Value : decimal.Zero; });
                    else
                        _TotalAmountToPeriods = (decimal)0;
                }
                return (decimal)_TotalAmountToPeriods;
            }
            set { _TotalAmountToPeriods = value; }
        }

        [Display(Order = -1, Name = "Fakturabeløp")]
        [Editable(false)]
        public decimal TotalAmountNotToPeriods
        {
            get
            {
                if (_TotalAmountNotToPeriods == null)
                {
                    if (Fakturalinjer == null)
                        _TotalAmountNotToPeriods = (decimal)0;
                    else if (Fakturalinjer.Any(i => i.PeriodRule == "I"))
                        _TotalAmountNotToPeriods = Fakturalinjer.Where(i => i.PeriodRule == "I").Sum(i => { return i.CostForPeriodInvoiceViewRounded.HasValue ? i.CostForPeriodInvoiceViewRounded.Value : decimal.Zero; });
                    else
                        _TotalAmountNotToPeriods = (decimal)0;
                }
                return (decimal)_TotalAmountNotToPeriods;
            }
            set { _TotalAmountNotToPeriods = value; }
        }

        [Display(Order = 19, Name = "Fakturanummer fra OeBS")]
        [Editable(false)]
        public string InvoiceNumber { get; set; }

        [Display(Order = 20, Name = "Betalt dato")]
        [Editable(false)]
        public DateTime? PaidDate { get; set; }

        [Display(Order = 21, Name = "Bokføringsår")]
        [Editable(false)]
        public int AccountingYear { get; set; }

        [Display(Order = 22, Name = "Bokføringsperiode")]
        [Editable(false)]
        public int AccountingPeriod { get; set; }

        [Display(Order = -1, Name = "Periodisert")]
        [Editable(false)]
        public int HasAccrual { get; set; }

        [Display(Order = -1, Name = "Periodisering overstyrt")]
        [Editable(false)]
        public int HasAccrualOverride { get; set; }

        /// <summary>
        /// True only when HasAccrual is exactly 1, so any other stored number reads as false.
        /// HasAccrualOverrideBool applies the same rule to HasAccrualOverride.
        /// </summary>
        [Display(Order = 25, Name = "Periodisert")]
        [Editable(false)]
        public bool HasAccrualBool { get { return HasAccrual == 1; } }

        [Display(Order = 26, Name = "Periodisering overstyrt")]
        [Editable(false)]
        public bool HasAccrualOverrideBool { get { return HasAccrualOverride == 1; } }

        /// <summary>
        /// True when any line reports AccountsForLineIsNotValid. Fakturalinjer supplies an empty
        /// list on demand, so an invoice with no lines reads false.
        /// </summary>
        [Display(Order = -1)]
        public bool AccountsIsNotValid
        {
            get
            {
                if (Fakturalinjer != null)
                    return Fakturalinjer.Any(i => i.AccountsForLineIsNotValid);
                return true;
            }
        }

        /// <summary>
        /// Picks the linked invoice id in a fixed order. A credit note (code K) uses
        /// CreditedInvoiceID and a correction (code C) uses CorrectionInvoiceID. Otherwise, a set
        /// CreditFlagSet or CorrectionFlagSet asks the database handler for the id linked to this
        /// InvoiceID. Any non-null result, including 0, is cached in _RelatedInvoice and not looked
        /// up again.
        /// </summary>
        [Display(Order = -1, Name = "Relatert faktura")]
        [Editable(false)]
        public int? RelatedInvoice
        {
            get
            {
                if (_RelatedInvoice == null)
                {
                    // The type code is tested before the flags, so a credit note with
                    // CorrectionFlagSet still reports its CreditedInvoiceID.
                    if (IsCreditInvoice)
                        _RelatedInvoice = CreditedInvoiceID;
                    else if (IsCorrectionInvoice)
                        _RelatedInvoice = CorrectionInvoiceID;
                    else if (CreditFlagSet)
                        _RelatedInvoice = InvoiceDatabaseHandler.Instance.GetRelatedInvoiceIdForCreditInvoice(InvoiceID);
                    else if (CorrectionFlagSet)
                        _RelatedInvoice = InvoiceDatabaseHandler.Instance.GetRelatedInvoiceIdForCorrection(InvoiceID);
                    else
                        _RelatedInvoice = 0;
                }
                return _RelatedInvoice;
            }
        }

        /// <summary>
        /// Gives 0 unless CorrectionFlagSet is set. A credit note gets the correction linked to its
        /// credited invoice, and a correction gets the credit linked to CorrectionInvoiceID. Any
        /// other invoice gets the correction linked to its own InvoiceID. A non-null result is
        /// cached.
        /// </summary>
        [Display(Order = -1, Name = "Relatert korreksjon")]
        [Editable(false)]
        public int? RelatedCorrectionInvoice
        {
            get
            {
                if (_RelatedCorrectionInvoice == null)
                {
                    if (CorrectionFlagSet)
                    {
                        if(IsCreditInvoice)
                            _RelatedCorrectionInvoice = InvoiceDatabaseHandler.Instance.GetRelatedInvoiceIdForCorrection(CreditedInvoiceID);
                        else if (IsCorrectionInvoice)
                            _RelatedCorrectionInvoice = InvoiceDatabaseHandler.Instance.GetRelatedInvoiceIdForCreditInvoice(CorrectionInvoiceID);
                        else
                            _RelatedCorrectionInvoice = InvoiceDatabaseHandler.Instance.GetRelatedInvoiceIdForCorrection(InvoiceID);
                    }
                    else
                        _RelatedCorrectionInvoice = 0;
                }
                return _RelatedCorrectionInvoice;
            }
        }

        /// <summary>
        /// Builds a localized label followed by the related id in parentheses, for example the
        /// RELATEDCREDIT text plus (1234) for an ordinary invoice with CreditFlagSet. CreditFlagSet
        /// is tested before CorrectionFlagSet. With neither flag, or with no related id, the result
        /// is null. Reading this may trigger the database lookup inside RelatedInvoice.
        /// </summary>
        [Display(Order = -1, Name = "Relatert tekst")]
        [Editable(false)]
        public string RelatedInvoiceText
        {
            get
            {
                if (RelatedInvoice != null && RelatedInvoice != 0)
                {
                    if (CreditFlagSet)
                    {
                        if (IsCreditInvoice)
                            return cJTApplicationText.GetUserMessage("RELATEDINVOICE") + " (" + RelatedInvoice.ToString() + ")";
                        else
                            return cJTApplicationText.GetUserMessage("RELATEDCREDIT") + " (" + RelatedInvoice.ToString() + ")";
                    }
                    else if (CorrectionFlagSet)
                    {
                        if (IsCorrectionInvoice)
                            return cJTApplicationText.GetUserMessage("RELATEDINVOICE") + " (" + RelatedInvoice.ToString() + ")";
                        else
                            return cJTApplicationText.GetUserMessage("RELATEDCORRECTION") + " (" + RelatedInvoice.ToString() + ")";
                    }
                    else
                        return null;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Returns null unless RelatedCorrectionInvoice is a non-zero id. A correction invoice gets
        /// the RELATEDCREDIT text and any other invoice the RELATEDCORRECTION text.
        /// </summary>
        [Display(Order = -1, Name = "Relatert korreksjon tekst")]
        [Editable(false)]
        public string RelatedCorrectionText
        {
            get
            {
                if (RelatedCorrectionInvoice != null && RelatedCorrectionInvoice != 0)
                {
                    if (IsCorrectionInvoice)
                        return cJTApplicationText.GetUserMessage("RELATEDCREDIT") + " (" + RelatedCorrectionInvoice.ToString() + ")";
                    else
                        return cJTApplicationText.GetUserMessage("RELATEDCORRECTION") + " (" + RelatedCorrectionInvoice.ToString() + ")";
                }
                else
                    return null;
            }
        }

        [Display(Order = -1, Name = "Er endret")]
        [Editable(false)]
        public bool IsInoviceChanged { get; set; }

        /// <summary>
        /// Not cached: each read runs a count query through HelpClasses.GetDBInt. It is true when
        /// at least one INVOICE_DOC relation row has this InvoiceID as objectid1.
        /// </summary>
        [Display(Order = -1, Name = "Vedlegg finnes")]
        [Editable(false)]
        public bool ExplicitAttachmentsExists { get { return HelpClasses.GetDBInt("select count(*) from objekt_rel where reltype = 'INVOICE_DOC' and objectid1 = " + this.InvoiceID.ToString()) > 0; } }

        [Display(Order = -1, Name = "Kostnadssted")]
        [Editable(false)]
        public string EcoOrgName { get; set; }

        /// <summary>
        /// Creates and stores an empty list on first read, so the getter never returns null, even
        /// after null is assigned. Replacing the list does not reset the cached totals or periods.
        /// </summary>
        [Display(Order = -1, Name = "Fakturalinjer")]
        [Editable(false)]
        public List<InvoiceLine> Fakturalinjer
        {
            get
            {
                if (_InvoiceLines == null)
                    _InvoiceLines = new List<InvoiceLine>();
                return _InvoiceLines;
            }
            set { _InvoiceLines = value; }
        }

        /// <summary>
        /// Builds the period breakdown once and caches it in _Periods. Credit notes are skipped, so
        /// for them the getter returns null unless a list was assigned. The contract is loaded by
        /// ContractId when not already set, and a positive Contract.PeriodLength takes precedence
        /// over the length derived from LeaFreqType.
        /// </summary>
        [Display(Order = -1, Name = "Perioder")]
        public List<InvoicePeriod> Perioder
        {
            get
            {
                if (_Periods == null && !IsCreditInvoice)
                {
                    int periodLength = 0;

                    _Periods = new List<InvoicePeriod>();

                    if (Contract == null)
                        Contract = RentalContract.Get(ContractId);

                    // M1 and M4 have no mapping here, so without a positive contract PeriodLength
                    // they fall through to the single-period branch.
                    if (Contract.PeriodLength != null && Contract.PeriodLength > 0)
                        periodLength = (int)Contract.PeriodLength;
                    else if (LeaFreqType == "M12")
                        periodLength = 12;
                    else if (LeaFreqType == "M6")
                        periodLength = 6;
                    else if (LeaFreqType == "M3")
                        periodLength = 3;
                    else if (LeaFreqType == "M2")
                        periodLength = 2;
                    
                    if (periodLength > 0)
                        GeneratePeriods(periodLength);
                    else
                    {
                        // Single-period fallback: one entry carrying the whole TotalAmount rounded
                        // to a whole number. It is labelled with PeriodText and numbered with
                        // InvoicingPeriod, which is at least 1 when unset.
                        InvoicePeriod p = new InvoicePeriod();
                        p.Period = PeriodText;
                        p.Month = InvoicingPeriod;
                        p.Year = InvoicingYear;
                        p.AmoutInPeriod = Math.Round(TotalAmount);
                        _Periods.Add(p);
                    }
                }
                return _Periods;
            }
            set { _Periods = value; }
        }

        /// <summary>
        /// Appends noOfPeriods entries to _Periods, which must already exist; Perioder creates it
        /// before calling. Months are numbered from 1 to noOfPeriods. Start dates step one month at
        /// a time from Contract.PeriodStarts, or from InvoiceDateFrom when that is null; a null
        /// start leaves every PeriodStart null.
        /// </summary>
        private void GeneratePeriods(int noOfPeriods)
        {
            DateTime? dt = DateTime.Now;

            if (Contract.PeriodStarts != null)
                dt = Contract.PeriodStarts.Value;
            else
                dt = InvoiceDateFrom;

            for (int i = 1; i <= noOfPeriods; i++)
            {
                InvoicePeriod p = new InvoicePeriod();
                p.Period = PeriodText;
                p.Month = i;
                p.PeriodStart = dt;
                if (dt != null)
                    dt = dt.Value.AddMonths(1);
                p.Year = InvoicingYear;
                // Each entry gets TotalAmountToPeriods divided evenly and rounded to a whole
                // number using Math.Round's default round-half-to-even rule. The entry whose Month
                // equals InvoicingMonth also receives all of TotalAmountNotToPeriods. With 1200 to
                // spread, 50 not spread, 12 periods and InvoicingMonth 3, month 3 gets 150 and
                // every other month 100. Shares are rounded one by one, so 1000 over 12 gives 83
                // each, 996 in all. If InvoicingMonth lies outside 1 to noOfPeriods, no entry gets
                // the unspread amount.
                if (p.Month == InvoicingMonth)
                    p.AmoutInPeriod = Math.Round(TotalAmountToPeriods / (decimal)noOfPeriods) + TotalAmountNotToPeriods;
                else
                    p.AmoutInPeriod = Math.Round(TotalAmountToPeriods / (decimal)noOfPeriods);
                _Periods.Add(p);
            }
        }

        /// <summary>
        /// Static, so a single string value is shared by every Invoice instance.
        /// </summary>
        public static string UserHasApprovedPrivilegies
        {
            get
            {
                return _UserHasApprovedPrivilegies;
            }
            set { _UserHasApprovedPrivilegies = value; }
        }

        [Display(Order = -1, AutoGenerateField = false)]
        [Editable(false)]
        public bool IsPartCredit
        {
            get { return isPartCredit; }
            set { isPartCredit = value; }
        }

        /// <summary>
        /// Passes contractId as the first argument of FetchInvoiceAndDetails, with 0 as the second,
        /// and returns the handler's result. The constructor below allows that result to be null.
        /// </summary>
        public static Invoice Get(int contractId, bool showlog)
        {
            return InvoiceDatabaseHandler.Instance.FetchInvoiceAndDetails(contractId, 0, showlog);
        }

        /// <summary>
        /// Returns the literal OK when valid and a localized message otherwise, so callers compare
        /// against OK rather than test for null. The only rule checked is that a rejected invoice
        /// needs an InternalNote.
        /// </summary>
        public string Validate()
        {
            if (IsRejected && string.IsNullOrEmpty(InternalNote))
                return cJTApplicationText.GetUserMessage("SetNoteWhenReject");
            return "OK";
        }

        /// <summary>
        /// For each status flag that is set, fills the matching By and Date pair with
        /// cStartData.JTUser and the current time when either half is missing, keeping an existing
        /// complete stamp. SetDateAndByToNull then clears the pair of every flag that is not set.
        /// The returned string comes from SaveInvoice.
        /// </summary>
        public string Save(bool invoicesIsInLog)
        {
            if (_IsChecked)
            {
                // A missing half restamps both halves, so a CheckedBy present without a
                // CheckedDate is overwritten with the current user.
                if (CheckedBy == null || CheckedDate == null)
                {
                    CheckedBy = cStartData.JTUser;
                    CheckedDate = DateTime.Now;
                }
            }
            if (_IsApproved)
            {
                if (ApprovedBy == null || ApprovedDate == null)
                {
                    ApprovedBy = cStartData.JTUser;
                    ApprovedDate = DateTime.Now;
                }
            }
            if (_IsRejected)
            {
                if (RejectedBy == null || RejectedDate == null)
                {
                    RejectedBy = cStartData.JTUser;
                    RejectedDate = DateTime.Now;
                }
            }

            SetDateAndByToNull();

            return InvoiceDatabaseHandler.Instance.SaveInvoice(this, invoicesIsInLog);
        }

        private void SetDateAndByToNull()
        {
            if (!_IsApproved)
            {
                ApprovedBy = null;
                ApprovedDate = null;
            }
            if (!_IsChecked)
            {
                CheckedBy = null;
                CheckedDate = null;
            }
            if (!_IsRejected)
            {
                RejectedBy = null;
                RejectedDate = null;
            }
        }

        public Invoice() { }

        /// <summary>
        /// Copies every instance field declared on Invoice, public and private, from the loaded
        /// invoice onto this object by reflection. Auto-property values and the cached totals,
        /// periods and related ids therefore carry over. The static privilege field is not touched,
        /// and when Get returns null the object keeps its defaults.
        /// </summary>
        public Invoice(int contractId, bool showlog)
        {
            Invoice loaded = Get(contractId, showlog);
            if (loaded != null)
                foreach (System.Reflection.FieldInfo f in typeof(Invoice).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                    f.SetValue(this, f.GetValue(loaded));
        }

        public void RefreshObjectFromDatabase()
        {
            InvoiceDatabaseHandler.Instance.RefreshInvoiceFromDatabase(this);
        }

        /// <summary>
        /// InvoiceBaseDate treats null and DateTime.MinValue differently: only MinValue is replaced
        /// by CreatedDate.
        /// </summary>
        private DateTime? _InvoiceBaseDate;

        private string _InvoiceTypeName;

        private static string _UserHasApprovedPrivilegies;

        private bool _IsChecked;

        private bool _IsApproved;

        private bool _IsRejected;

        private bool isPartCredit;

        private List<InvoiceLine> _InvoiceLines;

        private int _InvoicingPeriod;

        /// <summary>
        /// For these nullable totals, null means not yet computed; a computed 0 is kept and not
        /// recomputed.
        /// </summary>
        private decimal? _TotalAmount;

        private decimal? _TotalAmountNotToPeriods;

        private decimal? _TotalAmountToPeriods;

        /// <summary>
        /// Null means not yet looked up; 0 means looked up with no related invoice.
        /// </summary>
        private int? _RelatedCorrectionInvoice;

        private int? _RelatedInvoice;

        /// <summary>
        /// Null until Perioder builds it; for credit notes it stays null unless a list is assigned.
        /// </summary>
        private List<InvoicePeriod> _Periods;
    } // End of class
} // End of namespace
