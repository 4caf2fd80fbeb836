/*
 * Edits one sub-contract through editors bound to a SubContract binding source, and exposes their
 * values as typed properties to a controller. SetController must be called before the form loads,
 * because Load asks the controller to fill the data source and then wires the save button. Saving
 * validates first, lets the controller save, and closes the form unless told not to. On closing,
 * the form validates and then, if the controller reports changes, asks whether to save, discard or
 * stay open.
 */
using System;
using System.Windows.Forms;
using CommonUserControls;
using DevExpress.XtraEditors;
using FDVLib;
using InitiativeModule.Controllers;
using InitiativeModule.Interface;
using InitiativeModule.Models;

namespace InitiativeModule.Views
{
    public partial class SubContractForm : PropertyWindow, ISubContractView
    {
        /// <summary>
        /// Set only by SetController; Load and FormClosing both use it without a null check.
        /// </summary>
        private SubContractController subContractController;

        public string ProcurementName
        {
            // Convert.ToString turns a null EditValue into an empty string.
            get { return Convert.ToString(deliveryNameTextEdit.EditValue); }
            set { deliveryNameTextEdit.EditValue = value; }
        }

        public string SubContractNumber
        {
            get { return Convert.ToString(subContractNumberTextEdit.EditValue); }
            set { subContractNumberTextEdit.EditValue = value; }
        }

        public string Description
        {
            get { return Convert.ToString(descriptionMemoEdit.EditValue); }
            set { descriptionMemoEdit.EditValue = value; }
        }

        public DateTime? DateOfSigning
        {
            // A cleared date editor gives null here; any non-DateTime value would make the cast
            // throw.
            get { return (DateTime?) signedDateDateEdit.EditValue; }
            set { signedDateDateEdit.EditValue = value; }
        }

        public decimal ContractedSum
        {
            // An empty editor reads as zero, such as after the amount is
            // cleared.
            get { return Convert.ToDecimal(contractedSumTextEdit.EditValue); }
            set { contractedSumTextEdit.EditValue = value; }
        }

        public int AddedWorkDays
        {
            // A null EditValue reads as 0.
            get { return Convert.ToInt32(addedWorkDaysTextEdit.EditValue); }
            set { addedWorkDaysTextEdit.EditValue = value; }
        }

        public SubContract SubContractFormDataSource
        {
            // Replacing the data source rebinds every editor bound to it, including the disabled
            // name field read from ParentContract.Name.
            set { subContractBindingSource.DataSource = value; }
        }

        public SubContractForm()
        {
            InitializeComponent();
        }

        private void saveButtonItem_ItemClick(object sender, EventArgs e)
        {
            SaveSubContract();
        }

        private void SubContractForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A failed validation cancels the close, so the user stays on the invalid field.
            if (!Validate())
            {
                e.Cancel = true;
                return;
            }

            if (subContractController.IsContractChanged())
            {
                var result = XtraMessageBox.Show(cJTApplicationText.GetUserMessage("ASKSAVE"), "ISY Eiendom", MessageBoxButtons.YesNoCancel);

                if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }

                if (result == DialogResult.Yes)
                {
                    // The form is already closing, so the save does not close it again; a failed
                    // save keeps the form open. The return skips the reset so the values are kept.
                    e.Cancel = !SaveSubContract(false);
                    return;
                }

                // Answer No: the controller restores the sub-contract's original values so
                // discarded edits do not remain on the shared object.
                subContractController.ResetCurrentSubContractToOriginalValues();
            }
        }

        private void SubContractForm_Load(object sender, EventArgs e)
        {
            subContractController.SetSubContractDataSource();
            saveButtonItem.Caption = "Lagre og lukk";
            saveButtonItem.ItemClick += saveButtonItem_ItemClick;
        }

        /// <summary>
        /// Returns false when validation fails or the save throws, and true after a successful
        /// save. The button path passes the default close of true, while FormClosing passes false.
        /// </summary>
        private bool SaveSubContract(bool close = true)
        {
            try
            {
                if (!(Validate()))
                {
                    return false;
                }
                subContractController.SaveSubContract();
                if (close) Close();
                return true;
            }
            catch (Exception exception)
            {
                // The error is shown and swallowed, so callers see only the false result.
                PublishErrorMessage("Det skjedde en feil ved lagringen av endringsmeldingen.", exception);
                return false;
            }
        }

        public void SetController(SubContractController controller)
        {
            subContractController = controller;
        }

        public void PublishErrorMessage(string message, Exception exception)
        {
            XtraMessageBox.Show(message);
        }
    }
}
