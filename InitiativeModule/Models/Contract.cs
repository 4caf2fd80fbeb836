/*
 * Holds a contract's amounts, dates and descriptive fields, and derives invoiced totals from an
 * invoice list that is loaded on first read through the overridable GetInvoices, whose base
 * version returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using InitiativeModule.Models; 

namespace InitiativeModule.Models
{
    [Serializable]
    public class Contract : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing store for Invoices; it stays null until the first read, and a null result from
        /// GetInvoices leaves it null, so the next read calls GetInvoices again.
        /// </summary>
        private List<Invoice> invoices;
        private string contractId;

        [DisplayFormat(DataFormatString = "{0:N2}", ApplyFormatInEditMode = true)]
        public decimal ContractedSum { get; set; }

        public int ContractId { get; set; }

        public DateTime? DateOfSigning { get; set; }

        public string Description { get; set; }

        public string Name { get; set; }

        public List<Invoice> Invoices 
        {
            get
            {
                if (invoices == null)
                {
                    invoices = GetInvoices();
                }
                return invoices;
            }
            set
            {
                invoices = value;
            }

        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        [DisplayFormat(DataFormatString = "{0:N}")]
        public decimal InvoicedSumThisYear
        {
            get
            {
                if (Invoices != null)
                {
                    // Counts only dated invoices whose year matches the current local year:
                    // invoices of 100 and 50 dated this year, 30 dated last year and 20 undated
                    // give 150.
                    return Invoices.Where(x => x.InvoiceDate.HasValue
                        && x.InvoiceDate.Value.Year == DateTime.Now.Year).Sum(i => i.InvoiceSum);
                }
                return decimal.Zero;
            }
        }

        [DisplayFormat(DataFormatString = "{0:N}")]
        public decimal TotalInvoicedSum
        {
            get
            {
                if (Invoices != null)
                {
                    // Unlike InvoicedSumThisYear, this also counts undated and older invoices, so
                    // the same four invoices give 200.
                    return Invoices.Sum(i => i.InvoiceSum);
                }
                return decimal.Zero;
            }
        }

        public virtual List<Invoice> GetInvoices()
        {
            return new List<Invoice>();
        }
    }
}
