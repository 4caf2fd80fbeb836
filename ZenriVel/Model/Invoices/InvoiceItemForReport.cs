/*
 * Flat row for an invoice report, one per invoiced cost object: a property cost, an additional
 * cost or a deduction. Each property carries a Display attribute that gives its column label, its
 * description and its Order value. Most properties also set AutoGenerateFilter to true.
 */
using System;

using System.ComponentModel.DataAnnotations;

namespace ZenriVel.Model.Invoices
{
  public class InvoiceItemForReport
  {
    [Display(Order = 1, Name = "Kontraktsnummer", Description = "Angir hvilken kontrakt som er fakturert", AutoGenerateFilter=true)]
    public string ContractId {get;set;}
    [Display(Order = 2, Name = "Periode", Description = "Angir hvilken periode det faktureres for", AutoGenerateFilter=true)]
    public string InvoicePeriod {get;set;}
    [Display(Order = 3, Name = "Kundenummer", Description = "Angir hvilken kunde som er kontraktspart for kontrakten", AutoGenerateFilter=true)]
    public string CustomerNumber {get;set;}
    [Display(Order = 4, Name = "Kundenavn", Description = "Angir hvilken kunde som er kontraktspart for kontrakten", AutoGenerateFilter=true)]
    public string CustomerName {get;set;}
    /// <summary>
    /// InvoiceID and BatchId share Order 6, and BatchRunDate's Order 5 sorts it ahead of both, so
    /// sorting by Order does not follow the order in which the properties are declared.
    /// </summary>
    [Display(Order = 6, Name = "Faktura ID", Description = "Angir faktura ved identifikasjonskode", AutoGenerateFilter=true)]
    public string InvoiceID {get;set;}
    /// <summary>
    /// Nullable, so a row whose invoice has no run date can hold null; unlike the text columns, it
    /// does not set AutoGenerateFilter.
    /// </summary>
    [Display(Order = 5, Name = "Faktura dato", Description = "Fakturert dato")]
    public DateTime? BatchRunDate {get;set;}
    [Display(Order = 6, Name = "Buntnummer", Description = "Angir hvilken kjøring fakturaen var med i", AutoGenerateFilter=true)]
    public string BatchId {get;set;}
    [Display(Order = 7, Name = "Type", Description = "Angir om det er en løpende faktura eller enkeltfaktura", AutoGenerateFilter=true)]
    public string InvoiceType {get;set;}
    [Display(Order = 8, Name = "Type kostnad", Description = "Angir om det er et leieobjekt, tillegg eller fradrag", AutoGenerateFilter=true)]
    public string CostObjectType {get;set;}
    [Display(Order = 9, Name = "Beskrivelse", Description = "Beskrivelse av leieobjekt, tillegg eller fradrag", AutoGenerateFilter=true)]
    public string ObjectDescription {get;set;}
    /// <summary>
    /// ObjectDescription, Text and Address all use Order 9, so any sort by Order leaves their
    /// relative position to the code that reads the attributes.
    /// </summary>
    [Display(Order = 9, Name = "Tekst", Description = "Informasjon om leieobjekt, tillegg eller fradrag", AutoGenerateFilter=true)]
    public string Text {get;set;}
    [Display(Order = 9, Name = "Adresse", Description = "Adresse for leieobjekt", AutoGenerateFilter=true)]
    public string Address {get;set;}
    /// <summary>
    /// Nullable amount, so a row can hold no amount instead of zero.
    /// </summary>
    [Display(Order = 10, Name = "Beløp", Description = "Beløpet for leieobjektet, tillegget eller fradraget", AutoGenerateFilter=true)]
    public decimal? ObjectCost {get;set;}
    
  }
}
