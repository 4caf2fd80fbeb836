/*
 * Provides invoice types as code-description pairs, loading the full list from the database on
 * first use into a static cache and resolving codes against it.
 */
using InitiativeModule.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace InitiativeModule.Models
{
    /// <summary>
    /// Underclass of code description that defines the different
    /// type of invoices
    /// </summary>
    [Serializable]
    public class InvoiceType : CodeDescription
    {
        private static List<InvoiceType> invoiceTypes;

        /// <summary>
        /// List of all invoice types
        /// </summary>
        public static List<InvoiceType> InvoiceTypes
        {
            get
            {
                if (invoiceTypes == null)
                {
                    invoiceTypes = CodeDescriptionDatabaseHandler.Instance.GetAllInvoiceTypes();
                }
                return invoiceTypes;
            }
        }

        public static InvoiceType GetInvoiceTypeForCode(string invoiceTypeCode)
        {
            // String equality is exact and case-sensitive, so a null code matches an entry whose
            // Code is null.
            var invoiceType = InvoiceTypes.FirstOrDefault(c => c.Code == invoiceTypeCode);
            // An unknown code yields a new, uncached InvoiceType with only Code set, so callers
            // never receive null.
            if (invoiceType == null)
            {
                invoiceType = new InvoiceType();
                invoiceType.Code = invoiceTypeCode;
            }
            return invoiceType;
        }
    }
}
