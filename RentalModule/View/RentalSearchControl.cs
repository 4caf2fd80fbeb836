/*
 * A home-page search panel with one search box and a button plus an "advanced search" link for
 * each of four areas: properties, contracts, unbooked invoice bases and booked invoice bases. The
 * constructor can narrow the panel to a single area. Every button and link acts only when
 * ISYSearchEvent has a subscriber. Links raise it with an advanced-search key. The contract and
 * invoice buttons raise it with a simple-search key while SearchHelpers.OnlyGenerateWhere is true,
 * then open a modal list built from SearchHelpers.SearchWhere. Events from the opened dialogs are
 * passed back out through ISYSearchEvent.
 */
using System;
using System.Windows.Forms;
using FDVLib;

namespace RentalModule.View
{
    public partial class RentalSearchControl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Passing null keeps the designer layout, where every button and link shows except
        /// advInvoiced, which the designer hides.
        /// </summary>
        public RentalSearchControl() : this(null)
        {

        }
        public RentalSearchControl(string calledFromMenu)
        {
            InitializeComponent();

            // A known menu key moves that area's pair to the top row (button at 66, link at 72,
            // the property pair's designer positions) and hides all other pairs. Any other string
            // leaves the designer layout as it is.
            if (calledFromMenu != null)
            {
                if (calledFromMenu == "Props")
                {
                    advProp.Top = 72;
                    SearchProBtn.Top = 66;

                    advProp.Visible = true;
                    advContr.Visible = false;
                    advInvoiced.Visible = false;
                    advInvToBe.Visible = false;

                    SearchProBtn.Visible = true;
                    searchContracts.Visible = false;
                    searchInvoiced.Visible = false;
                    searchInvoiceTobe.Visible = false;
                }
                else if (calledFromMenu == "Contracts")
                {
                    advContr.Top = 72;
                    searchContracts.Top = 66;

                    advProp.Visible = false;
                    advContr.Visible = true;
                    advInvoiced.Visible = false;
                    advInvToBe.Visible = false;

                    SearchProBtn.Visible = false;
                    searchContracts.Visible = true;
                    searchInvoiced.Visible = false;
                    searchInvoiceTobe.Visible = false;
                }
                else if (calledFromMenu == "InvoicesToBe")
                {
                    advInvToBe.Top = 72;
                    searchInvoiceTobe.Top = 66;

                    advProp.Visible = false;
                    advContr.Visible = false;
                    advInvoiced.Visible = false;
                    advInvToBe.Visible = true;

                    SearchProBtn.Visible = false;
                    searchContracts.Visible = false;
                    searchInvoiced.Visible = false;
                    searchInvoiceTobe.Visible = true;
                }
                else if (calledFromMenu == "Invoiced")
                {
                    // The booked-invoice link is moved but stays hidden, as in the designer, so
                    // only its button shows.
                    advInvoiced.Top = 72;
                    searchInvoiced.Top = 66;

                    advProp.Visible = false;
                    advContr.Visible = false;
                    advInvoiced.Visible = false;
                    advInvToBe.Visible = false;

                    SearchProBtn.Visible = false;
                    searchContracts.Visible = false;
                    searchInvoiced.Visible = true;
                    searchInvoiceTobe.Visible = false;
                }
            }
        }

        /// <summary>
        /// Raised with ISYEventArgs carrying a search key, and reused to pass on events from the
        /// dialogs this control opens.
        /// </summary>
        public event EventHandler ISYSearchEvent;
        /// <summary>
        /// Raises only the advanced property-search key; the search text is not sent.
        /// </summary>
        private void hyperLinkEdit1_Click(object sender, EventArgs e)
        {
            if (ISYSearchEvent != null)
            {
                //Call ISYSearchEvent in main form. Code for opening search page is here. 
                ISYEventArgs r = new ISYEventArgs("FromHomeAdvancedSearch_PRO");
                ISYSearchEvent(this, r);
            }
        }

        /// <summary>
        /// Unlike the other buttons, this one does not raise ISYSearchEvent and does not require
        /// search text. An empty box passes null to AllAreasView.
        /// </summary>
        private void SearchProBtn_Click(object sender, EventArgs e)
        {
            if (ISYSearchEvent != null)
            {
                AllAreasView view = new AllAreasView(searchText.EditValue != null ? searchText.EditValue.ToString() : null);
                view.EventToMainWindow += Frm_EventToMainWindow;
                view.ShowDialog();
            }
        }

        /// <summary>
        /// Passes the dialog's EventArgs on unchanged, with this control as the sender.
        /// </summary>
        private void Frm_EventToMainWindow(object sender, EventArgs e)
        {
            if (ISYSearchEvent != null)
            {
                ISYSearchEvent(this, e);
            }
        }

        /// <summary>
        /// Requires search text. The order matters: the flag is set before the subscriber runs, and
        /// it is reset before SearchHelpers.SearchWhere is read into AllContractsView, so the view
        /// gets whatever the subscriber left there.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            if (ISYSearchEvent != null && searchText.EditValue != null)
            {
                SearchHelpers.OnlyGenerateWhere = true;
                ISYEventArgs r = new ISYEventArgs("FromHomeSimpleSearch_LEALEASE");
                r.EventParameter2 = searchText.EditValue.ToString();
                r.EventParameter3 = "246";//designated to search
                ISYSearchEvent(this, r);
                SearchHelpers.OnlyGenerateWhere = false;

                AllContractsView view = new AllContractsView(SearchHelpers.SearchWhere);
                view.EventToMainWindow += Frm_EventToMainWindow;
                view.ShowDialog();
            }
        }

        /// <summary>
        /// Raises only the advanced contract-search key, with no search text.
        /// </summary>
        private void hyperLinkEdit2_Click(object sender, EventArgs e)
        {
            if (ISYSearchEvent != null)
            {
                //Call ISYSearchEvent in main form. Code for opening search page is here. 
                ISYEventArgs r = new ISYEventArgs("FromHomeAdvancedSearch_LEALEASE");
                ISYSearchEvent(this, r);
            }
        }

        /// <summary>
        /// Unbooked invoice bases. This follows the same sequence as the contract search, but with
        /// the LEAOUT key and "247", and it opens AllInvoicesList with false as the last argument.
        /// </summary>
        private void simpleButton2_Click(object sender, EventArgs e)
        {
            if (ISYSearchEvent != null && searchText.EditValue != null)
            {
                SearchHelpers.OnlyGenerateWhere = true;
                ISYEventArgs r = new ISYEventArgs("FromHomeSimpleSearch_LEAOUT");
                r.EventParameter2 = searchText.EditValue.ToString();
                r.EventParameter3 = "247";//designated to search
                ISYSearchEvent(this, r);
                SearchHelpers.OnlyGenerateWhere = false;

                AllInvoicesList view = new AllInvoicesList(null, SearchHelpers.SearchWhere, false);
                view.EventToMainWindow += Frm_EventToMainWindow1;
                view.ShowDialog();
            }
        }

        /// <summary>
        /// Does the same relaying as Frm_EventToMainWindow; the invoice lists subscribe to this
        /// one.
        /// </summary>
        private void Frm_EventToMainWindow1(object sender, EventArgs e)
        {
            if (ISYSearchEvent != null)
            {
                ISYSearchEvent(this, e);
            }
        }


        /// <summary>
        /// Raises only the advanced invoice-search key, with no search text.
        /// </summary>
        private void hyperLinkEdit3_Click(object sender, EventArgs e)
        {
            if (ISYSearchEvent != null)
            {
                //Call ISYSearchEvent in main form. Code for opening search page is here. 
                ISYEventArgs r = new ISYEventArgs("FromHomeAdvancedSearch_LEAOUT");
                ISYSearchEvent(this, r);
            }
        }

        /// <summary>
        /// Booked invoice bases. The key and parameters are identical to the unbooked search, so
        /// only the final true passed to AllInvoicesList tells the two apart.
        /// </summary>
        private void simpleButton3_Click(object sender, EventArgs e)
        {
            if (ISYSearchEvent != null && searchText.EditValue != null)
            {
                SearchHelpers.OnlyGenerateWhere = true;
                ISYEventArgs r = new ISYEventArgs("FromHomeSimpleSearch_LEAOUT");
                r.EventParameter2 = searchText.EditValue.ToString();
                r.EventParameter3 = "247";//designated to search
                ISYSearchEvent(this, r);
                SearchHelpers.OnlyGenerateWhere = false;

                AllInvoicesList view = new AllInvoicesList(null, SearchHelpers.SearchWhere, true);
                view.EventToMainWindow += Frm_EventToMainWindow1;
                view.ShowDialog();
            }
        }

       
    }
}
