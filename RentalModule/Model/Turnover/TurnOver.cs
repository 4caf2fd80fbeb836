/*
 * Holds one turnover entry of a rental contract for one period of a year, along with the rent
 * calculated from it, the amount invoiced and audit fields. The Display attributes set the order
 * and labels under which the properties are shown, and Editable(false) marks the read-only ones.
 * Computed properties derive three values: a period label from FreqType and Period, a six-digit
 * year-and-period key, and a rent value that is hidden once the entry is settled. Save and Delete
 * first stamp the contract id onto the entry, then pass it to the singleton
 * TurnoverDatabaseHandler and return its string result.
 */
using System;
using RentalModule.Database;
using System.ComponentModel.DataAnnotations;

namespace RentalModule.Model.Turnover
{
    public class Turnover
    {
        #region Members

        /// <summary>
        /// Contract, of which the turnoverdetail belongs (paradoksnr, leaselease.leaseid)
        /// </summary>
        [Display(Order = -1, Name = "")]
        public int ContractId { get; set; }
        [Display(Order = -1, Name = "")]
        public string FreqType { get; set; }
        /// <summary>
        /// Id of the turnoverheader, of which this detail belongs (paradoks-nr)
        /// </summary>
        [Display(Order = -1, Name = "")]
        public int TurnoverId { get; set; }
        /// <summary>
        /// Id of the turnoverdetail
        /// </summary>
        [Display(Order = -1, Name = "")]
        public int TurnoverDetId { get; set; }

        [Display(Order = -1, Name = "")]
        public int InvoiceId { get; set; }

        /// <summary>
        /// Year
        /// </summary>
        [Display(Order = 1, Name = "År")]
        [Editable(false)]
        public int Year { get; set; }

        /// <summary>
        /// Periode (Month: 1-12; Quarter: 1-4)
        /// </summary>
        [Display(Order = -1, Name = "Periode")]
        [Editable(false)]
        public int Period { get; set; }

        /// <summary>
        /// Computed on every read from FreqType and Period, so it follows changes to either. It is
        /// empty when PeriodName has no label for the pair.
        /// </summary>
        [Display(Order = 2, Name = "Periode")]
        [Editable(false)]
        public string PeriodText
        {
            get
            {
                return PeriodName(FreqType, Period);
            }
        }

        /// <summary>
        /// Packs Year and Period into one six-character key and unpacks it again. For example, Year
        /// 812 and Period 7 give "081207", and setting "081207" gives back 812 and 7.
        /// </summary>
        [Display(Order = -1, Name = "")]
        public string YearMonth
        {
            get
            {
                // D4 and D2 zero-pad both parts, so the key keeps a fixed width and sorts as text
                // in year-then-period order, as long as Year stays within four digits and Period
                // within two.
                return Year.ToString("D4") + Period.ToString("D2");
            }
            set
            {
                // Values of any other length are ignored and leave Year and Period unchanged. Six
                // characters that are not digits make Convert.ToInt32 throw a FormatException.
                if (value.Length == 6)
                {
                    Year = Convert.ToInt32(value.Substring(0, 4));
                    Period = Convert.ToInt32(value.Substring(4));
                }
            }
        }

        /// <summary>
        /// Amount (turnover)
        /// </summary>
        [Display(Order = 3, Name = "Omsetning")]
        [DisplayFormat(DataFormatString = "{0:N2}", ApplyFormatInEditMode = true)]
        public decimal Amount { get; set; }

        /// <summary>
        /// Comments
        /// </summary>
        [Display(Order = 4, Name = "Kommentar")]
        public string Notes { get; set; }

        /// <summary>
        /// Calculated rent
        /// </summary>
        [Display(Order = -1, Name = "Beregnet vederlag")]
        [DisplayFormat(DataFormatString = "{0:N2}")]
        [Editable(false)]
        public decimal Remuneration { get; set; }

        /// <summary>
        /// Shown in place of Remuneration. It is null once Settled is true, so a settled entry
        /// shows no calculated rent, while Remuneration itself keeps its value.
        /// </summary>
        [Display(Order = 5, Name = "Beregnet vederlag")]
        [DisplayFormat(DataFormatString = "{0:N2}")]
        [Editable(false)]
        public decimal? RemunerationToShow
        {
            get
            {
                if (Settled)
                    return null;
                else
                    return Remuneration;
            }
        }
        
        /// <summary>
        /// Remuneration invoiced (settled in TWig); (paradoksnr,t40transer.referansenr)
        /// </summary>
        [Display(Order = 6, Name = "Fakturert vederlag")]
        [DisplayFormat(DataFormatString = "{0:N2}")]
        [Editable(false)]
        public decimal InvoicedAmount { get; set; }

        /// <summary>
        /// Invoiced (t40transer.periode_fra, t40transer.periode_til)
        /// </summary>
        [Display(Order = 7, Name = "Fakturert")]
        [Editable(false)]
        public bool Invoiced { get; set; }

        /// <summary>
        /// Settled, boolean (t40economi.avregnetdato)
        /// </summary>
        [Display(Order = 8, Name = "Avregnet")]
        [Editable(false)]
        public bool Settled { get; set; }
        
        /// <summary>
        /// Created by (paradoksnr,paradoksnr, leaselease.created_by)
        /// </summary>
        [Display(Order = 9, Name = "Opprettet av")]
        [Editable(false)]
        public string CreatedBy { get; set; }
        /// <summary>
        /// Created date (paradoksnr,paradoksnr, leaselease.created_date)
        /// </summary>
        [Display(Order = 10, Name = "Opprettet dato")]
        [Editable(false)]
        public DateTime? CreatedDate { get; set; }
        /// <summary>
        /// Modified by (paradoksnr,lea_modifiedby, leaselease.modified_by)
        /// </summary>
        [Display(Order = 11, Name = "Endret av")]
        [Editable(false)]
        public string ModifiedBy { get; set; }
        /// <summary>
        /// Modified date (paradoksnr,lea_modifieddate, leaselease.modified_date)
        /// </summary>
        [Display(Order = 12, Name = "Endret dato")]
        [Editable(false)]
        public DateTime? ModifiedDate { get; set; }
        #endregion Members

        /// <summary>
        /// The four code properties always return the fixed value P. They have no setter, so they
        /// cannot vary per entry.
        /// </summary>
        [Display(Order = -1, Name = "")]
        public string ConceptCode
        {
            get
            {
                return "P";
            }
        }
        [Display(Order = -1, Name = "")]
        public string TradeCode
        {
            get
            {
                return "P";
            }
        }
        [Display(Order = -1, Name = "")]
        public string SectorCode
        {
            get
            {
                return "P";
            }
        }
        [Display(Order = -1, Name = "")]
        public string ProdGroupCode
        {
            get
            {
                return "P";
            }
        }

        [Display(Order = -1, Name = "")]
        public bool IsChanged { get; set; }

        /// <summary>
        /// Parses the contract id from text into ContractId before saving, so the handler sees
        /// which contract the entry belongs to. A non-numeric id makes Convert.ToInt32 throw a
        /// FormatException before any database call, and a null id becomes 0.
        /// </summary>
        public string Save(string lealeaseId)
        {
            this.ContractId = Convert.ToInt32(lealeaseId);
            return TurnoverDatabaseHandler.Instance.Save(this);
        }

        /// <summary>
        /// Like Save, this sets ContractId from the text id first, then hands the entry to the
        /// handler for deletion and returns the handler's string result.
        /// </summary>
        public string Delete(string lealeaseId)
        {
            this.ContractId = Convert.ToInt32(lealeaseId);
            return TurnoverDatabaseHandler.Instance.Delete(this);
        }

        #region Private methods
        /// <summary>
        /// Maps a frequency code and period number to a Norwegian label. M1 covers month names for
        /// periods 1-12, M3 covers quarters 1-4, M4 covers tertials 1-3, M6 covers half-years 1-2,
        /// and M12 has a single yearly label for period 1.
        /// </summary>
        private string PeriodName(string freqType, int period)
        {
            // An unknown or null code, or a period outside the range for its code, falls through
            // every branch and returns this empty string. For example, M3 with period 5 gives "".
            string periodtext = "";
            if (freqType == "M1")
            {
                switch (period)
                {
                    case 1:
                        periodtext = "Januar";
                        break;
                    case 2:
                        periodtext = "Februar";
                        break;
                    case 3:
                        periodtext = "Mars";
                        break;
                    case 4:
                        periodtext = "April";
                        break;
                    case 5:
                        periodtext = "Mai";
                        break;
                    case 6:
                        periodtext = "Juni";
                        break;
                    case 7:
                        periodtext = "Juli";
                        break;
                    case 8:
                        periodtext = "August";
                        break;
                    case 9:
                        periodtext = "September";
                        break;
                    case 10:
                        periodtext = "Oktober";
                        break;
                    case 11:
                        periodtext = "November";
                        break;
                    case 12:
                        periodtext = "Desember";
                        break;
                    default:
                        break;
                }
            }
            else if (freqType == "M3")
            {
                switch (period)
                {
                    case 1:
                        periodtext = "Første kvartal";
                        break;
                    case 2:
                        periodtext = "Andre kvartal";
                        break;
                    case 3:
                        periodtext = "Tredje kvartal";
                        break;
                    case 4:
                        periodtext = "Fjerde kvartal";
                        break;
                    default:
                        break;
                }
            }
            else if (freqType == "M4")
            {
                switch (period)
                {
                    case 1:
                        periodtext = "Første tertial";
                        break;
                    case 2:
                        periodtext = "Andre tertial";
                        break;
                    case 3:
                        periodtext = "Tredje tertial";
                        break;
                    default:
                        break;
                }
            }
            else if (freqType == "M6")
            {
                switch (period)
                {
                    case 1:
                        periodtext = "Første halvår";
                        break;
                    case 2:
                        periodtext = "Andre halvår";
                        break;
                    default:
                        break;
                }
            }
            else if (freqType == "M12")
            {
                // M12 has only one period, so any period other than 1 leaves the label empty.
                if (period == 1)
                    periodtext = "Årlig";
            }
            return periodtext;
        }
        #endregion 
    }
}
