/*
 * Hosts an InvoiceList that fills the form. It passes contract ids, a where clause and the log
 * flag to the list, and relays the list's EventToMainWindow events to this form's subscribers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace RentalModule.View
{
    public partial class AllInvoicesList : XtraForm
    {
        public event EventHandler EventToMainWindow;

        /// <summary>
        /// Chains with null ids, a null where clause and showlog false.
        /// </summary>
        public AllInvoicesList()
            : this(null, null, false)
        { 
        }

        public AllInvoicesList(List<int> contractIds, string whereClause, bool showlog)
        {
            InitializeComponent();
            this.invoiceList1.SetDataSource(contractIds, whereClause, showlog);
            this.invoiceList1.EventToMainWindow += new EventHandler(ContractList1_EventToMainWindow);
        }

        void ContractList1_EventToMainWindow(object sender, EventArgs e)
        {
            // Unlike the area and contract forms, this form saves no grid layout on closing.
            if (this.EventToMainWindow != null)
                this.EventToMainWindow(sender, e);
        }
    }
}
