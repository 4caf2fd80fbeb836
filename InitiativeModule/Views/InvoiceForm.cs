/*
 * The IInvoiceView properties read and write the editor controls directly, while the invoice
 * object reaches the controls through invoiceBindingSource and the bindings made in
 * InitializeComponent. SetController has to be called before the form loads, because both the Load
 * and FormClosing handlers call the controller without a null check. A save always validates first
 * and reports failures in a message box instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonUserControls;
using DevExpress.XtraEditors;
using FDVLib;
using InitiativeModule.Controllers;
using InitiativeModule.Interface;
using InitiativeModule.Models;

namespace InitiativeModule.Views
{
    /// <summary>
    /// Edits one invoice of a main contract: its sub contract (one of the main contract's, or
    /// none), number, date, sum, type and description. Built like the sub contract form: the
    /// controller binds the invoice on load, "Lagre og lukk" saves and closes, and closing with
    /// unsaved changes asks whether to save.
    /// </summary>
    public class InvoiceForm : PropertyWindow, IInvoiceView
    {
        /// <summary>
        /// Null until SetController is called.
        /// </summary>
        private InvoiceController invoiceController;

        /// <summary>
        /// Bound to the invoice; the six bound editors read and write its properties through it.
        /// </summary>
        private readonly BindingSource invoiceBindingSource = new BindingSource();
        private readonly TextEdit mainContractNameTextEdit = new TextEdit();
        private readonly LookUpEdit subContractLookUpEdit = new LookUpEdit();
        private readonly TextEdit invoiceNumberTextEdit = new TextEdit();
        private readonly DateEdit invoiceDateDateEdit = new DateEdit();
        private readonly TextEdit invoiceSumTextEdit = new TextEdit();
        private readonly LookUpEdit invoiceTypeLookUpEdit = new LookUpEdit();
        private readonly MemoEdit descriptionMemoEdit = new MemoEdit();

        public string MainContractName
        {
            get { return mainContractNameTextEdit.Text; }
            set { mainContractNameTextEdit.EditValue = value; }
        }

        public string SubContractName
        {
            get { return subContractLookUpEdit.Text; }
            // The name is turned into the matching sub contract object from the lookup's data
            // source, so the edit value becomes that object, not the string.
            set { subContractLookUpEdit.EditValue = subContractLookUpEdit.Properties.GetDataSourceRowByDisplayValue(value); }
        }

        public string InvoiceNumber
        {
            // Convert.ToString turns a null edit value into an empty string.
            get { return Convert.ToString(invoiceNumberTextEdit.EditValue); }
            set { invoiceNumberTextEdit.EditValue = value; }
        }

        public string Description
        {
            get { return Convert.ToString(descriptionMemoEdit.EditValue); }
            set { descriptionMemoEdit.EditValue = value; }
        }

        public DateTime? InvoiceDate
        {
            // Direct cast: a null edit value gives null, and any other value must already be a
            // DateTime.
            get { return (DateTime?)invoiceDateDateEdit.EditValue; }
            set { invoiceDateDateEdit.EditValue = value; }
        }

        public decimal InvoiceSum
        {
            // Convert.ToDecimal turns a null edit value into 0.
            get { return Convert.ToDecimal(invoiceSumTextEdit.EditValue); }
            set { invoiceSumTextEdit.EditValue = value; }
        }

        public List<InvoiceType> InvoiceTypes
        {
            // Gives null when the data source is not a List<InvoiceType>, which is the case the
            // Load handler fills with the default types.
            get { return invoiceTypeLookUpEdit.Properties.DataSource as List<InvoiceType>; }
            set { invoiceTypeLookUpEdit.Properties.DataSource = value; }
        }

        public Invoice InvoiceFormDataSource
        {
            set { invoiceBindingSource.DataSource = value; }
        }

        /// <summary>The invoice may be put on any of the main contract's sub contracts.</summary>
        public MainContract MainContractDataSource
        {
            set
            {
                // A null main contract clears both the name and the sub contract choices.
                MainContractName = value == null ? null : value.Name;
                subContractLookUpEdit.Properties.DataSource = value == null ? null : value.SubContracts;
            }
        }

        public InvoiceForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Editors are configured and bound first, then laid out top to bottom from y 50, and the
        /// client height follows the last field.
        /// </summary>
        private void InitializeComponent()
        {
            mainContractNameTextEdit.Enabled = false;
            subContractLookUpEdit.Properties.DisplayMember = "Name";
            subContractLookUpEdit.Properties.NullText = "";
            invoiceTypeLookUpEdit.Properties.DisplayMember = "Description";
            invoiceTypeLookUpEdit.Properties.NullText = "";
            invoiceSumTextEdit.Properties.DisplayFormat.FormatString = "n";
            invoiceSumTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            invoiceSumTextEdit.Properties.Mask.EditMask = "n2";
            invoiceSumTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            descriptionMemoEdit.Height = 80;

            subContractLookUpEdit.DataBindings.Add(new Binding("EditValue", invoiceBindingSource, "SubContract", true));
            invoiceNumberTextEdit.DataBindings.Add(new Binding("EditValue", invoiceBindingSource, "InvoiceNumber", true));
            invoiceDateDateEdit.DataBindings.Add(new Binding("EditValue", invoiceBindingSource, "InvoiceDate", true));
            invoiceSumTextEdit.DataBindings.Add(new Binding("EditValue", invoiceBindingSource, "InvoiceSum", true));
            invoiceTypeLookUpEdit.DataBindings.Add(new Binding("EditValue", invoiceBindingSource, "InvoiceType", true));
            descriptionMemoEdit.DataBindings.Add(new Binding("EditValue", invoiceBindingSource, "Description", true));

            int top = 50;
            AddField("Kontrakt", mainContractNameTextEdit, ref top);
            AddField("Endringsmelding", subContractLookUpEdit, ref top);
            AddField("Fakturanr", invoiceNumberTextEdit, ref top);
            AddField("Fakturadato", invoiceDateDateEdit, ref top);
            AddField("Beløp", invoiceSumTextEdit, ref top);
            AddField("Fakturatype", invoiceTypeLookUpEdit, ref top);
            AddField("Beskrivelse", descriptionMemoEdit, ref top);

            ClientSize = new System.Drawing.Size(400, top + 12);
            Name = "InvoiceForm";
            Text = "Faktura";
            FormClosing += InvoiceForm_FormClosing;
            Load += InvoiceForm_Load;
        }

        /// <summary>
        /// The caption goes at x 12 and the editor at x 176, then top moves down by the editor
        /// height plus 6; a 20-pixel editor at top 50 leaves top at 76 for the next field.
        /// </summary>
        private void AddField(string caption, BaseEdit editor, ref int top)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Text = caption;
            label.Location = new System.Drawing.Point(12, top + 3);
            editor.Location = new System.Drawing.Point(176, top);
            editor.Width = 207;
            Controls.Add(label);
            Controls.Add(editor);
            top += editor.Height + 6;
        }

        private void saveButtonItem_ItemClick(object sender, EventArgs e)
        {
            SaveInvoice();
        }

        private void InvoiceForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A control that fails validation keeps the form open before any save question is
            // asked.
            if (!Validate())
            {
                e.Cancel = true;
                return;
            }

            if (invoiceController.IsInvoiceChanged())
            {
                // Yes saves, No discards and Cancel keeps the form open.
                var result = XtraMessageBox.Show(cJTApplicationText.GetUserMessage("ASKSAVE"), "ISY Eiendom", MessageBoxButtons.YesNoCancel);

                if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }

                if (result == DialogResult.Yes)
                {
                    // The form is already closing, so the save does not close it again; a failed
                    // save keeps the form open.
                    e.Cancel = !SaveInvoice(false);
                    return;
                }

                // After No, the controller puts back the original values, so edits made in the
                // form do not stay on the invoice object.
                invoiceController.ResetInvoiceToOriginalInvoice();
            }
        }

        private void InvoiceForm_Load(object sender, EventArgs e)
        {
            // A type list given before load is kept, and only a missing one is filled with
            // InvoiceType.InvoiceTypes.
            if (InvoiceTypes == null)
            {
                InvoiceTypes = InvoiceType.InvoiceTypes;
            }
            // SetDataSources runs after the type list is in place.
            invoiceController.SetDataSources();
            saveButtonItem.Caption = "Lagre og lukk";
            saveButtonItem.ItemClick += saveButtonItem_ItemClick;
        }

        /// <summary>
        /// Returns true only when validation passes and the controller saves without throwing; any
        /// exception is shown and returned as false.
        /// </summary>
        private bool SaveInvoice(bool close = true)
        {
            try
            {
                if (!(Validate()))
                {
                    return false;
                }
                invoiceController.SaveInvoice();
                if (close) Close();
                return true;
            }
            catch (Exception exception)
            {
                PublishErrorMessage("Det skjedde en feil ved lagringen av fakturaen.", exception);
                return false;
            }
        }

        public void SetController(InvoiceController controller)
        {
            invoiceController = controller;
        }

        public void PublishErrorMessage(string message, Exception exception)
        {
            XtraMessageBox.Show(message);
        }
    }
}
