/*
 * Compares one invoice's amount in ISY FDV with its amount in Calletor, per contract and period.
 * The difference and the equality flag are computed from the two amounts each time they are read.
 */
using System.ComponentModel.DataAnnotations;

namespace ZenriVel.Model.Invoices
{
  public class LeaseInvoiceSummary
  {
    [Display(Order = 1, Name = "Kontraktsnr", AutoGenerateFilter=true)]
    public string ContractId { get; set; }

    [Display(Order = 2, Name = "Beskrivelse for kontrakten")]
    public string ContractDescription { get; set; }

    [Display(Order = 3, Name = "Terminlengde")]
    public string LeaFreqType { get; set; }

    [Display(Order = 4, Name = "Kundenummer")]
    public string CustomerId { get; set; }

    [Display(Order = 5, Name = "Navn på kunde")]
    public string CustomerName { get; set; }

    [Display(Order = -1, Name = "Periode")]
    public int InvoicingPeriod { get; set; }

    [Display(Order = 6, Name = "År")]
    public int InvoicingYear { get; set; }

    [Display(Order = 7, Name = "Beløp fakturert i ISY FDV")]
    public decimal InvoiceAmount { get; set; }

    [Display(Order = 8, Name = "Beløp fakturert i Calletor")]
    public decimal CalletorInvoiceAmount { get; set; }

    [Display(Order = 9, Name = "Avvik i fakurabeløp")]
    public decimal Difference
    {
      get
      {
        return InvoiceAmount - CalletorInvoiceAmount;
      }
    }

    [Display(Order = -1, Name = "FakturaId")]
    public int InvoiceId { get; set; }

    [Display(Order = 11, Name = "KontraktId")]
    public int ContractInternalId { get; set; }

    [Display(Order = -1, Name = "Kontraktsnr")]
    public int CustomerInternalId { get; set; }

    [Display(Order = 10, Name = "Er beløpene like?")]
    public string IsTheSame
    {
      get
      {
        return InvoiceAmount - CalletorInvoiceAmount == 0 ? "Ja" : "Nei";
      }
    }
  }
}
