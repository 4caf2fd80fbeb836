/*
 * Builds a notification e-mail (body, subject and recipients), either from a caller through
 * MakeEMail or from the demo buttons, then sends it over SMTP with the sender fields on the form.
 * Every build creates a fresh NotificationMail in notifcationMail, and sending does nothing until
 * some build has run. Recipients come from NotificationMail.Recipients only while the e-mail
 * address box is empty. Picking a person in the lookup fills that box and sends to that person
 * instead.
 */
using System;
using System.Windows.Forms;
using RentalModule.MailHandling;
using RentalModule.Model;
using RentalModule.Model.Persons;
using DevExpress.XtraEditors;

namespace RentalModule.View {
    public partial class EMailNotificationForm : DevExpress.XtraEditors.XtraForm {
        /// <summary>
        /// Replaced by each build method. The send handler ignores clicks while it is null.
        /// </summary>
        RentalModule.MailHandling.NotificationMail notifcationMail;
        public bool EMailSent { get; set; }
        /// <summary>
        /// Prefills the SMTP host and port, binds the person lookup keyed by PersonCode and showing
        /// Name, and reads the sender name from the first row of the user setup table.
        /// </summary>
        public EMailNotificationForm() {
            InitializeComponent();
            host.EditValue = "smtp.gmail.com";
            port.EditValue = "587";

            personLookup.Properties.DataSource = RentalModule.Model.Persons.Person.PersonList;
            personLookup.Properties.ValueMember = "PersonCode";
            personLookup.Properties.DisplayMember = "Name";

            fromName.EditValue = FDVLib.cStartData.UserSetup.Tables["t11bruker"].Rows[0]["navn"].ToString();
            userName.EditValue = "notifications@mailsender.example";
            passWord.EditValue = "<SMTP_PASSWORD>";
        }
        /// <summary>
        /// Hides the demo group so only the caller's subject and body are used. toCode picks the
        /// recipients, unless a person's address is already in the address box.
        /// </summary>
        public void MakeEMail(string sub, string bo, string toCode) {
            grpGenerate.Visible = false;
            notifcationMail = new RentalModule.MailHandling.NotificationMail();
            previewMail.EditValue = bo;
            if (emailAddressTextEdit.EditValue == null || emailAddressTextEdit.EditValue.ToString().Length == 0) {
                notifcationMail.SetEMailRecipients(toCode);
                recipentsText.EditValue = notifcationMail.Recipients;
            }
            subject.EditValue = sub;
        }
        /// <summary>
        /// A cleared lookup gives null here, so the address box keeps the last person's address.
        /// </summary>
        private void personLookup_EditValueChanged(object sender, EventArgs e) {
            if (personLookup.EditValue != null) {
                emailAddressTextEdit.EditValue = Person.GetPersonForCode(personLookup.EditValue.ToString()).EMailAddress;
            }
        }
        /// <summary>
        /// Uses the boolean overload of SetEMailRecipients, unlike the string code passed in
        /// MakeEMail.
        /// </summary>
        private void btnNewAreas_Click(object sender, EventArgs e) {
            notifcationMail = new RentalModule.MailHandling.NotificationMail();
            previewMail.EditValue = notifcationMail.FindAreasNeededToNotify();
            if (emailAddressTextEdit.EditValue == null || emailAddressTextEdit.EditValue.ToString().Length == 0) {
                notifcationMail.SetEMailRecipients(false);
                recipentsText.EditValue = notifcationMail.Recipients;
            }
            subject.EditValue = "Nye arealer opprettet siste 30 dager";
        }
        /// <summary>
        /// When both the address box and the lookup hold values, the chosen person's address and
        /// name are sent. Otherwise both are passed as null and the recipients are left to
        /// NotificationMail. The user name field fills two argument positions.
        /// </summary>
        private void btnSendEMail_Click(object sender, EventArgs e) {
            if (notifcationMail != null && previewMail.EditValue != null) {
                string status = "OK";
                if (emailAddressTextEdit.EditValue != null && personLookup.EditValue != null) {
                    status = notifcationMail.SendSMTPEMail(userName.EditValue.ToString(), fromName.EditValue.ToString(), RentalModule.Model.Persons.Person.GetPersonForCode(personLookup.EditValue.ToString()).EMailAddress, RentalModule.Model.Persons.Person.GetPersonForCode(personLookup.EditValue.ToString()).Name, host.EditValue.ToString(), port.EditValue.ToString(), userName.EditValue.ToString(), passWord.EditValue.ToString(), subject.EditValue.ToString(), previewMail.EditValue.ToString());
                } else {
                    status = notifcationMail.SendSMTPEMail(userName.EditValue.ToString(), fromName.EditValue.ToString(), null, null, host.EditValue.ToString(), port.EditValue.ToString(), userName.EditValue.ToString(), passWord.EditValue.ToString(), subject.EditValue.ToString(), previewMail.EditValue.ToString());
                }
                // Any status other than "OK" is shown, including a success message.
                if (status != "OK") {
                    XtraMessageBox.Show(status);
                }
                // Only this exact text sets EMailSent, and nothing here resets it to false.
                if (status == "E-post sendt!") {
                    EMailSent = true;
                }
            }
        }
        private void btnNewContracts_Click(object sender, EventArgs e) {
            notifcationMail = new RentalModule.MailHandling.NotificationMail();
            previewMail.EditValue = notifcationMail.FindContractsNeededToNotify();
            if (emailAddressTextEdit.EditValue == null || emailAddressTextEdit.EditValue.ToString().Length == 0) {
                notifcationMail.SetEMailRecipients(false);
                recipentsText.EditValue = notifcationMail.Recipients;
            }
            subject.EditValue = "Nye kontrakter opprettet siste 30 dager";
        }
        /// <summary>
        /// Leaves the recipients text and list as they were, unlike the other build buttons.
        /// </summary>
        private void btnTodaysNotifications_Click(object sender, EventArgs e) {
            notifcationMail = new RentalModule.MailHandling.NotificationMail();
            previewMail.EditValue = notifcationMail.TodaysNotifications();
            subject.EditValue = "Dagens varslinger";
        }
    }
}
