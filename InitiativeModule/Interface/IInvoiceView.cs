/*
 * View contract for an invoice form. Its InvoiceController attaches through SetController and
 * binds an Invoice and a MainContract through write-only data sources. It exchanges contract
 * names, number, description, an optional date, the sum and the invoice type list, and reports
 * errors through PublishErrorMessage.
 */
using System;
using System.Collections.Generic;
using InitiativeModule.Controllers;
using InitiativeModule.Models;

namespace InitiativeModule.Interface
{
    public interface IInvoiceView
    {
        void SetController(InvoiceController controller);

        void PublishErrorMessage(string message, Exception exception);

        Invoice InvoiceFormDataSource { set; }
        MainContract MainContractDataSource { set; }
        string MainContractName { get; set; }
        string SubContractName { get; set; }
        string InvoiceNumber { get; set; }
        string Description { get; set; }
        DateTime? InvoiceDate { get; set; }
        decimal InvoiceSum { get; set; }
        List<InvoiceType> InvoiceTypes { get; set; } 
    }
}
