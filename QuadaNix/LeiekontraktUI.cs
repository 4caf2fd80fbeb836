using CommonLibraries.DatabaseManager;
using FDVSQL;

namespace QuadaNix
{
    /// <summary>
    /// Egenskapsbilde for a lease contract (category LEALEASE): the object form of the lease, its
    /// fields laid out by the detail panel as for the other object categories. Shown docked in the
    /// detail view and the explorer, or in a window of its own (a new contract, a regulation
    /// deviation); either way it shows the whole contract. Reused in the detail view, it loads the
    /// contract of the node it is handed.
    /// </summary>
    public class LeiekontraktUI : cObjectForm, IISYPropertyForm
    {
        public LeiekontraktUI(cNodeType jtnode, string sevent, bool docked)
            : base(ActiveDatabase.DatabaseHandler, jtnode, "LEALEASE", sevent)
        {
            // The form is sized to the detail panel's work area.
            if (pan_detpanel != null)
                Size = ClientSize = new System.Drawing.Size(pan_detpanel.WorkWidth, pan_detpanel.WorkHeight);
            ShowInvoices();
        }

        public new void UpdateForm(cNodeType jtnode)
        {
            if (jtnode != null)
            {
                GetData(jtnode.NodeCode);
                ShowInvoices();
            }
        }

        /// <summary>
        /// A saved contract's invoices (FakturaHistorikk: its invoicing basis, generated from the
        /// contract, and its posted invoices) on the layout's tab FAKTURAHISTORIKK.
        /// </summary>
        private void ShowInvoices()
        {
            FDVSQL.Objektklasser.LeieKontrakt contract = dbval_object as FDVSQL.Objektklasser.LeieKontrakt;
            DevExpress.XtraTab.XtraTabControl tabs = pan_detpanel == null ? null : pan_detpanel.PanTabControl as DevExpress.XtraTab.XtraTabControl;
            if (tabs == null || contract == null || contract.DSObject.Tables["lealease"].Rows.Count == 0 || contract.DSObject.Tables["lealease"].Rows[0].RowState == System.Data.DataRowState.Added)
                return;
            foreach (DevExpress.XtraTab.XtraTabPage page in tabs.TabPages)
            {
                if (page.Name == "FAKTURAHISTORIKK")
                {
                    while (page.Controls.Count > 0)
                        page.Controls[0].Dispose();
                    page.Controls.Add(new Egenskapsbilder.FakturaHistorikk(contract) { Dock = System.Windows.Forms.DockStyle.Fill });
                }
            }
        }

        // The detail view saves its property form through SaveForm.
        public new bool SaveForm()
        {
            return Save();
        }

        // The window that shows the contract closes it here: its changes are asked about and
        // saved, as an object window's closing does. False only when the save failed.
        public new bool Close()
        {
            return CloseForm("SaveAndClose") != "Cancel";
        }
    }
}
