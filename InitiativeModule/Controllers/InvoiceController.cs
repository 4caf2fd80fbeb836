/*
 * Edits one invoice through an IInvoiceView and, after a successful save, keeps the invoice lists
 * of the main contract and its sub-contracts consistent. The sub-contract captured at construction
 * counts as the original one: it is put back on the stored copy in GetOriginalInvoice and used to
 * detach the invoice when it moves to another sub-contract. IsInvoiceChanged and
 * ResetInvoiceToOriginalInvoice both work from the stored invoice loaded by InvoiceId.
 */
using InitiativeModule.Interface;
using InitiativeModule.Models;

namespace InitiativeModule.Controllers
{
    public class InvoiceController
    {
        private readonly IInvoiceView invoiceView;

        public Invoice CurrentInvoice { get; set; }
        public MainContract MainContract { get; set; }
        public SubContract OriginalSubContract { get; set; }


        public InvoiceController(IInvoiceView view, Invoice invoice, MainContract mainContract)
        {
            invoiceView = view;
            // A null invoice means a new, empty Invoice is edited instead.
            CurrentInvoice = invoice ?? new Invoice();
            MainContract = mainContract;
            // Captured before any edit, so a later change of SubContract can be detected in
            // SaveInvoice.
            OriginalSubContract = CurrentInvoice.SubContract;

            invoiceView.SetController(this);
        }

        internal void SetDataSources()
        {
            invoiceView.InvoiceFormDataSource = CurrentInvoice;
            // Without a main contract, the invoice keeps whatever MainContract it already had.
            if (MainContract != null)
            {
                invoiceView.MainContractDataSource = MainContract;
                CurrentInvoice.MainContract = MainContract;
            }
        }

        internal void SaveInvoice()
        {
            // The list bookkeeping below runs only when Save reports success.
            if (CurrentInvoice.Save())
            {
                // An invoice with a sub-contract belongs to that sub-contract's list and not to
                // the main contract's own list. Example: moving from sub-contract A to B adds it
                // to B, removes it from the main contract's list and removes it from A.
                if (CurrentInvoice.MainContract != null && CurrentInvoice.SubContract != null)
                {
                    if (CurrentInvoice.SubContract.Invoices != null && !CurrentInvoice.SubContract.Invoices.Contains(CurrentInvoice))
                    {
                        CurrentInvoice.SubContract.Invoices.Add(CurrentInvoice);
                    }
                    if (CurrentInvoice.MainContract.Invoices != null)
                    {
                        CurrentInvoice.MainContract.Invoices.Remove(CurrentInvoice);
                    }
                    if (OriginalSubContract != null && OriginalSubContract != CurrentInvoice.SubContract)
                    {
                        if (OriginalSubContract.Invoices != null && OriginalSubContract.Invoices.Contains(CurrentInvoice))
                        {
                            OriginalSubContract.Invoices.Remove(CurrentInvoice);
                        }
                    }                                 
                }
                else if (CurrentInvoice.MainContract != null)
                {
                    // Without a sub-contract the invoice is listed directly on the main contract
                    // and taken out of a sub-contract list that still holds it.
                    if (CurrentInvoice.MainContract.Invoices != null && !CurrentInvoice.MainContract.Invoices.Contains(CurrentInvoice))
                    {
                        CurrentInvoice.MainContract.Invoices.Add(CurrentInvoice);
                    }
                    var subContracts = CurrentInvoice.MainContract.SubContracts;
                    // Sub-contracts whose Invoices is null are skipped; the loop stops after the
                    // first removal.
                    if (subContracts != null) foreach (var c in subContracts)
                    {
                        if (c.Invoices != null)
                        {
                            if (!c.Invoices.Contains(CurrentInvoice)) continue;
                            c.Invoices.Remove(CurrentInvoice);
                            break;
                        }
                    }
                }
            }
        }

        internal bool IsInvoiceChanged()
        {
            Invoice originalInvoice = GetOriginalInvoice();
            // The result comes entirely from ModelHelper's comparison of the stored copy with the
            // edited one.
            if (ModelHelper.IsObjectChanged<Invoice>(originalInvoice, CurrentInvoice, true))
            {
                return true;
            }
            return false;
        }

        internal void ResetInvoiceToOriginalInvoice()
        {
            var originalInvoice = GetOriginalInvoice();
            CurrentInvoice = originalInvoice.CopyObjectProperties(CurrentInvoice);
        }

        internal Invoice GetOriginalInvoice()
        {
            // Gives the stored invoice the controller's main contract and original sub-contract,
            // so comparing and resetting use the links the controller started with. When the
            // lookup yields null, null is returned without that step.
            var originalInvoice = Invoice.GetInvoiceForId(CurrentInvoice.InvoiceId);
            if(originalInvoice == null)
            {
                return originalInvoice;
            }
            originalInvoice.MainContract = MainContract;
            originalInvoice.SubContract = OriginalSubContract;
            return originalInvoice;
        }
    }
}
