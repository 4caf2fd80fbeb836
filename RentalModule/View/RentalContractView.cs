using System.Windows.Forms;
using DevExpress.XtraEditors;
using RentalModule.Model.Contracts;

namespace RentalModule.View
{
    /// <summary>
    /// Shows one rental contract's fields, or an empty contract when none is given (the "new
    /// contract" button). The contract lists open it when no main window takes the contract.
    /// </summary>
    public class RentalContractView : XtraForm
    {
        private readonly PropertyGrid contractPropertyGrid = new PropertyGrid();

        public RentalContract Contract { get; private set; }

        public RentalContractView(RentalContract contract)
        {
            Contract = contract ?? new RentalContract();

            contractPropertyGrid.Dock = DockStyle.Fill;
            contractPropertyGrid.ToolbarVisible = false;
            contractPropertyGrid.SelectedObject = Contract;
            Controls.Add(contractPropertyGrid);

            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(500, 600);
            Text = contract == null ? "Ny kontrakt" : "Kontrakt " + Contract.LeaseIdent;
        }
    }
}
