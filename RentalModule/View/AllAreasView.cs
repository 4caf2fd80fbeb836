/*
 * Hosts an AreasView that fills the form. The constructor loads areas through the given where
 * clause and relays the control's EventToMainWindow events unchanged to this form's subscribers.
 * Closing the form saves the user's grid layout.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace RentalModule.View
{
    public partial class AllAreasView : XtraForm
    {
        public event EventHandler EventToMainWindow;

        public AllAreasView(string whereClause)
        {
            InitializeComponent();
            this.areasView1.SetDataSource(whereClause);
            this.areasView1.EventToMainWindow += new EventHandler(ContractList1_EventToMainWindow);
        }

        void ContractList1_EventToMainWindow(object sender, EventArgs e)
        {
            // The original sender and arguments are passed on, so listeners see the AreasView as
            // the source.
            if (this.EventToMainWindow != null)
                this.EventToMainWindow(sender, e);
        }

        private void AllAreasView_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.areasView1.SaveGridLayout();
        }
    }
}
