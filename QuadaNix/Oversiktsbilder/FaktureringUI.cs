namespace QuadaNix.Oversiktsbilder
{
    using System;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using RentalModule.View;
    using FDVSQL;
    using FDVLib;
    using FDVUserMessage;
    using SeldaNex;

    /// <summary>
    /// Invoicing overview of all contracts: the invoicing basis (FAKTGRUNNLAG, the invoices not
    /// yet posted) or the invoice log (FAKTLOGG), in one filtered invoice list. Without a node (the
    /// "Fakturering" home) it shows the invoicing basis.
    /// </summary>
    public class FaktureringUI : XtraUserControl, IISYPropertyForm
    {
        private InvoiceList invoiceList;
        private string s_category = "FAKTGRUNNLAG";

        public FaktureringUI(cNodeType jtnode)
        {
            invoiceList = new InvoiceList(true);
            invoiceList.Dock = DockStyle.Fill;
            invoiceList.EventToMainWindow += new EventHandler(invoiceList_EventToMainWindow);
            invoiceList.ISYInvoiceListChanged += new EventHandler(invoiceList_ISYInvoiceListChanged);
            Controls.Add(invoiceList);
            UpdateForm(jtnode);
        }

        /// <summary>
        /// Every event reloads the list with its current filter (a "Refresh" from the home or the
        /// detail panel, a saved invoice ...).
        /// </summary>
        public void UpdateData(string s_event, string s_param)
        {
            invoiceList.SetDataSource(null, null, s_category == "FAKTLOGG");
        }

        private void invoiceList_ISYInvoiceListChanged(object sender, EventArgs e)
        {
            UpdateData("Refresh", "");
        }

        private void invoiceList_EventToMainWindow(object sender, EventArgs e)
        {
            // "Get" opens the object: EventParameter holds its category, EventParameter2 its code.
            ISYEventArgs isyEvent = e as ISYEventArgs;
            if (isyEvent != null && isyEvent.EventType == "Get")
            {
                cNodeType nodeToShow = new cNodeType();
                nodeToShow.ObjectCategory = isyEvent.EventParameter;
                nodeToShow.NodeCode = isyEvent.EventParameter2;
                cJTEvent evt = new cJTEvent();
                evt.PerformEvent("Get", nodeToShow);
            }
        }

        #region IISYPropertyForm Members
        public string ObjectUserPriv()
        {
            return "OK";
        }

        public void UpdateForm(cNodeType jtnode)
        {
            if (jtnode != null && jtnode.ObjectCategory == "FAKTLOGG")
                s_category = "FAKTLOGG";
            else
                s_category = "FAKTGRUNNLAG";
            UpdateData("Refresh", "");
        }

        /// <summary>
        /// A refused save is told by the database's message (DatabaseMessage), as FakturaHistorikk
        /// does; the list keeps its changes.
        /// </summary>
        public bool SaveForm()
        {
            try
            {
                invoiceList.Save();
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage, cStartData.JTAppMainName);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unsaved edits of the list are offered for saving; false when the user cancels or the save fails.
        /// </summary>
        public bool Close()
        {
            if (!invoiceList.ListHasChanges)
                return true;
            string result = cUserMessage.AskMessageYesNoCancel(cJTApplicationText.GetUserMessage("ASKSAVE"), cStartData.JTFormTitle);
            if (result == "Yes")
                return SaveForm();
            return result != "Cancel";
        }

        public void SetReadOnly(bool b_ro)
        {
            if (b_ro)
                invoiceList.SetReadOnly();
        }

        public string Category()
        {
            return s_category;
        }
        #endregion
    }
}
