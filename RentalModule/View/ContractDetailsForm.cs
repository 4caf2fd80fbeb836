using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using RentalModule.Model.Contracts;

namespace RentalModule.View
{
    /// <summary>
    /// Lists the contract detail rows (one per contract and customer and/or area, built by
    /// RentalContract.MakeContractDetailList). A column that the contract list showed keeps that
    /// list's caption; the list's grid names its columns "col" + field name.
    /// </summary>
    public class ContractDetailsForm : XtraForm
    {
        private readonly DataGridView detailsGridView = new DataGridView();
        private readonly List<MyTypeBuilder.MyColumnSetup> columnSetups;

        public ContractDetailsForm(List<object> details, List<MyTypeBuilder.MyColumnSetup> columns)
        {
            columnSetups = columns ?? new List<MyTypeBuilder.MyColumnSetup>();

            detailsGridView.Dock = DockStyle.Fill;
            detailsGridView.ReadOnly = true;
            detailsGridView.AllowUserToAddRows = false;
            detailsGridView.AllowUserToDeleteRows = false;
            detailsGridView.DataBindingComplete += detailsGridView_DataBindingComplete;
            detailsGridView.DataSource = details;
            Controls.Add(detailsGridView);

            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(900, 500);
            Text = "Kontraktsdetaljer";
        }

        private void detailsGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            foreach (DataGridViewColumn column in detailsGridView.Columns)
            {
                foreach (MyTypeBuilder.MyColumnSetup setup in columnSetups)
                {
                    if (setup.ColumnName == column.DataPropertyName || setup.ColumnName == "col" + column.DataPropertyName)
                    {
                        column.HeaderText = setup.Caption;
                        break;
                    }
                }
            }
        }
    }
}
