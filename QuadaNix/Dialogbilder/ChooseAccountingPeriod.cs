/*
 * Modal dialog, opened at the mouse pointer, that asks for an accounting year and an accounting
 * period. Its input fields are built from configuration rows in objektledetekster (the table name
 * plus cStartData.KonfTableSuffix), category CHOOSEACCOUNTINGPERIOD and group GRP_MAIN, ordered by
 * sortering. The year field starts at the current year. The period text field is hidden, and a
 * lookup edit placed at the same position and size takes its place, starting at the current month.
 * OK accepts only a year that parses as an integer together with a non-blank period; the caller
 * then reads AccountingYear and AccountingPeriod, which fall back to the current date when a
 * control is missing or empty.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FDVLib;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using QuadaNix.Dialogbilder;
using FDVSQL;
using SeldaNex;

namespace QuadaNix.Dialogbilder
{
    using DatabaseManager = CommonLibraries.DatabaseManager;
    public class ChooseAccountingPeriod : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components = null;
        private cJTLookUpEdit accounting_period;
        private cJTTextEdit accounting_year;
        private String freqType;

        public ChooseAccountingPeriod(String ft)
        {
            freqType = ft;
            InitializeComponent();

            // With Manual start position the Location below is used, so the dialog's top-left
            // corner sits at the mouse pointer.
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(Cursor.Position.X, Cursor.Position.Y);

            DevExpress.XtraEditors.SimpleButton btnok = new DevExpress.XtraEditors.SimpleButton();
            btnok.Size = new Size(60, 25);
            btnok.Location = new System.Drawing.Point(50, 115);
            btnok.Text = cJTApplicationText.GetUserMessage("OK");
            btnok.Click += new System.EventHandler(this.btnok_Click);
            this.Controls.Add(btnok);

            DevExpress.XtraEditors.SimpleButton btncan = new DevExpress.XtraEditors.SimpleButton();
            btncan.Size = new Size(60, 25);
            btncan.Location = new System.Drawing.Point(140, 115);
            btncan.Text = cJTApplicationText.GetUserMessage("CANCEL");
            btncan.Click += new System.EventHandler(this.btncancel_Click);
            this.Controls.Add(btncan);

            this.Size = new System.Drawing.Size(250, 150);
            this.ClientSize = new Size(250, 150);

            this.ShowIcon = false;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ControlBox = false;
            this.CloseBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            cDetPanel objPanel = new cDetPanel(DatabaseManager.ActiveDatabase.DatabaseHandler);
            DataSet konfigds = new DataSet();
            // Only rows marked vis = 'J' become fields, and the ORDER BY on sortering sets the
            // order in which AddFieldsForGroup lays them out.
            DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(konfigds, "objektledetekster", "select * from objektledetekster" + cStartData.KonfTableSuffix +
                " where vis = 'J' and kategori = 'CHOOSEACCOUNTINGPERIOD' and tabpage = 'GRP_MAIN' order by sortering");
            objPanel.AddFieldsForGroup(this, ref konfigds);
            for (int i = 0; i < objPanel.TextControlsVal.Count; i++)
            {
                // Names are compared in upper case, so the configured field names match whatever
                // their casing.
                if (((Control)objPanel.TextControlsVal[i]).Name.ToUpper() == "ACCOUNTING_YEAR") 
                {
                    accounting_year = (cJTTextEdit)objPanel.TextControlsVal[i];
                    accounting_year.EditValue = System.DateTime.Now.Year;
                } 
                else if (((Control)objPanel.TextControlsVal[i]).Name.ToUpper() == "ACCOUNTING_PERIOD")
                {
                    ((cJTTextEdit)objPanel.TextControlsVal[i]).Visible = false;
                    
                    String lookUp = "RESOURCE_MND";
                    int currentPeriod = System.DateTime.Now.Month;

                    if (lookUp.Length > 0)
                    {
                        // The lookup edit is built from the "RESOURCE_MND" code and added to the
                        // hidden field's parent, so it appears in the same group in the field's
                        // place.
                        this.accounting_period = new cJTLookUpEdit(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, lookUp);
                        this.accounting_period.Location = ((cJTTextEdit)objPanel.TextControlsVal[i]).Location;
                        this.accounting_period.Size = ((cJTTextEdit)objPanel.TextControlsVal[i]).Size;
                        ((cJTTextEdit)objPanel.TextControlsVal[i]).Parent.Controls.Add(this.accounting_period);
                        // The month number from DateTime.Now.Month (1 to 12) is the initial value,
                        // so the lookup's values have to be month numbers for this default to
                        // show.
                        this.accounting_period.EditValue = currentPeriod;
                    }
                }
            }
        }

        /// <summary>
        /// The EditValue is converted with Convert.ToInt32, so a value of 3 gives 3. If the lookup
        /// was never created or has no value, the current month is returned.
        /// </summary>
        public int AccountingPeriod
        {
            get { 
                if(this.accounting_period != null && this.accounting_period.EditValue != null)
                    return Convert.ToInt32(this.accounting_period.EditValue);
                else
                    return System.DateTime.Now.Month;
            }
        }

        public int AccountingYear
        {
            get
            {
                // Same fallback as AccountingPeriod: the typed year is converted when present,
                // otherwise the current year is returned.
                if (this.accounting_year != null && this.accounting_year.EditValue != null)
                    return Convert.ToInt32(this.accounting_year.EditValue);
                else
                    return System.DateTime.Now.Year;
            }
        }

        private void btncancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void btnok_Click(object sender, EventArgs e)
        {
            int intValue;
            // The year text must parse as an int ("abc" fails), and the period's text must be
            // non-blank after trimming. Setting DialogResult on a dialog shown with ShowDialog
            // closes it, so the else branch also closes it, with Cancel.
            if (this.accounting_year.EditValue != null && this.accounting_period.EditValue != null && 
                int.TryParse(this.accounting_year.EditValue.ToString(), out intValue) &&
                !this.accounting_period.EditValue.ToString().Trim().Equals(""))
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("BOOKEDYEARNOTCORRECT"));
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "Velg bokføringsår og -periode";
        }
        #endregion
    }
}
