/*
 * Hosts a ContractList that fills the form. The constructor passes the where clause to the list
 * and relays its EventToMainWindow events unchanged to this form's subscribers. Closing the form
 * saves the list's grid layout.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace RentalModule.View
{
    public partial class AllContractsView : XtraForm
    {
        public event EventHandler EventToMainWindow;

        /// <summary>
        /// Chains to the main constructor with a null where clause, so both paths run the same
        /// setup.
        /// </summary>
        public AllContractsView()
            : this(null)
        { 
        }

        public AllContractsView(string whereClause)
        {
            InitializeComponent();
            this.contractList1.SetDataSource(whereClause);
            this.contractList1.EventToMainWindow += new EventHandler(ContractList1_EventToMainWindow);
        }

        void ContractList1_EventToMainWindow(object sender, EventArgs e)
        {
            // Forwards the original sender and arguments, so listeners see the ContractList as the
            // source.
            if (this.EventToMainWindow != null)
                this.EventToMainWindow(sender, e);
        }

        private void AllContractsView_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.contractList1.SaveGridLayout();
        }
    }
}
