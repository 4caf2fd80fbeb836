namespace RentalModule.View {
    partial class EMailNotificationForm {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.grpGenerate = new DevExpress.XtraEditors.GroupControl();
            this.btnTodaysNotifications = new DevExpress.XtraEditors.SimpleButton();
            this.btnNewContracts = new DevExpress.XtraEditors.SimpleButton();
            this.btnNewAreas = new DevExpress.XtraEditors.SimpleButton();
            this.emailAddressTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.personLookup = new DevExpress.XtraEditors.LookUpEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.recipentsText = new DevExpress.XtraEditors.TextEdit();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.subject = new DevExpress.XtraEditors.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.btnSendEMail = new DevExpress.XtraEditors.SimpleButton();
            this.previewMail = new DevExpress.XtraEditors.MemoEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
            this.passWord = new DevExpress.XtraEditors.TextEdit();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.userName = new DevExpress.XtraEditors.TextEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.port = new DevExpress.XtraEditors.TextEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.host = new DevExpress.XtraEditors.TextEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.fromName = new DevExpress.XtraEditors.TextEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.grpGenerate)).BeginInit();
            this.grpGenerate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.emailAddressTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.personLookup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.recipentsText.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.subject.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.previewMail.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
            this.groupControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.passWord.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.port.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.host.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fromName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(17, 127);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(29, 13);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Navn:";
            // 
            // grpGenerate
            // 
            this.grpGenerate.Controls.Add(this.btnTodaysNotifications);
            this.grpGenerate.Controls.Add(this.btnNewContracts);
            this.grpGenerate.Controls.Add(this.btnNewAreas);
            this.grpGenerate.Controls.Add(this.emailAddressTextEdit);
            this.grpGenerate.Controls.Add(this.personLookup);
            this.grpGenerate.Controls.Add(this.labelControl2);
            this.grpGenerate.Controls.Add(this.labelControl1);
            this.grpGenerate.Location = new System.Drawing.Point(533, 12);
            this.grpGenerate.Name = "grpGenerate";
            this.grpGenerate.Size = new System.Drawing.Size(399, 215);
            this.grpGenerate.TabIndex = 1;
            this.grpGenerate.Text = "Opprettelse av e-post - for demo";
            // 
            // btnTodaysNotifications
            // 
            this.btnTodaysNotifications.Location = new System.Drawing.Point(111, 173);
            this.btnTodaysNotifications.Name = "btnTodaysNotifications";
            this.btnTodaysNotifications.Size = new System.Drawing.Size(261, 31);
            this.btnTodaysNotifications.TabIndex = 6;
            this.btnTodaysNotifications.Text = "Lag e-post for dagens varslinger";
            this.btnTodaysNotifications.Click += new System.EventHandler(this.btnTodaysNotifications_Click);
            // 
            // btnNewContracts
            // 
            this.btnNewContracts.Location = new System.Drawing.Point(5, 70);
            this.btnNewContracts.Name = "btnNewContracts";
            this.btnNewContracts.Size = new System.Drawing.Size(367, 31);
            this.btnNewContracts.TabIndex = 5;
            this.btnNewContracts.Text = "Lag e-postvarsling for nye kontrakter";
            this.btnNewContracts.Click += new System.EventHandler(this.btnNewContracts_Click);
            // 
            // btnNewAreas
            // 
            this.btnNewAreas.Location = new System.Drawing.Point(5, 33);
            this.btnNewAreas.Name = "btnNewAreas";
            this.btnNewAreas.Size = new System.Drawing.Size(367, 31);
            this.btnNewAreas.TabIndex = 4;
            this.btnNewAreas.Text = "Lag e-postvarsling for nye arealer";
            this.btnNewAreas.Click += new System.EventHandler(this.btnNewAreas_Click);
            // 
            // emailAddressTextEdit
            // 
            this.emailAddressTextEdit.Location = new System.Drawing.Point(111, 147);
            this.emailAddressTextEdit.Name = "emailAddressTextEdit";
            this.emailAddressTextEdit.Properties.ReadOnly = true;
            this.emailAddressTextEdit.Size = new System.Drawing.Size(261, 20);
            this.emailAddressTextEdit.TabIndex = 3;
            // 
            // personLookup
            // 
            this.personLookup.Location = new System.Drawing.Point(111, 124);
            this.personLookup.Name = "personLookup";
            this.personLookup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.personLookup.Properties.NullText = "";
            this.personLookup.Size = new System.Drawing.Size(261, 20);
            this.personLookup.TabIndex = 2;
            this.personLookup.EditValueChanged += new System.EventHandler(this.personLookup_EditValueChanged);
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(17, 150);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(73, 13);
            this.labelControl2.TabIndex = 1;
            this.labelControl2.Text = "E-postadresse:";
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.recipentsText);
            this.groupControl2.Controls.Add(this.labelControl10);
            this.groupControl2.Controls.Add(this.subject);
            this.groupControl2.Controls.Add(this.labelControl4);
            this.groupControl2.Controls.Add(this.btnSendEMail);
            this.groupControl2.Controls.Add(this.previewMail);
            this.groupControl2.Controls.Add(this.labelControl3);
            this.groupControl2.Location = new System.Drawing.Point(12, 14);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new System.Drawing.Size(515, 578);
            this.groupControl2.TabIndex = 5;
            this.groupControl2.Text = "E-post innhold - e-post genereres normalt automatisk av systemet";
            // 
            // recipentsText
            // 
            this.recipentsText.Location = new System.Drawing.Point(110, 29);
            this.recipentsText.Name = "recipentsText";
            this.recipentsText.Size = new System.Drawing.Size(391, 20);
            this.recipentsText.TabIndex = 14;
            // 
            // labelControl10
            // 
            this.labelControl10.Location = new System.Drawing.Point(17, 32);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(80, 13);
            this.labelControl10.TabIndex = 13;
            this.labelControl10.Text = "E-postmottakere";
            // 
            // subject
            // 
            this.subject.Location = new System.Drawing.Point(110, 55);
            this.subject.Name = "subject";
            this.subject.Size = new System.Drawing.Size(391, 20);
            this.subject.TabIndex = 12;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(17, 58);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(52, 13);
            this.labelControl4.TabIndex = 8;
            this.labelControl4.Text = "Overskrift:";
            // 
            // btnSendEMail
            // 
            this.btnSendEMail.Location = new System.Drawing.Point(17, 528);
            this.btnSendEMail.Name = "btnSendEMail";
            this.btnSendEMail.Size = new System.Drawing.Size(109, 31);
            this.btnSendEMail.TabIndex = 7;
            this.btnSendEMail.Text = "Send e-post";
            this.btnSendEMail.Click += new System.EventHandler(this.btnSendEMail_Click);
            // 
            // previewMail
            // 
            this.previewMail.Location = new System.Drawing.Point(17, 106);
            this.previewMail.Name = "previewMail";
            this.previewMail.Size = new System.Drawing.Size(484, 399);
            this.previewMail.TabIndex = 6;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(17, 87);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(65, 13);
            this.labelControl3.TabIndex = 5;
            this.labelControl3.Text = "E-postinnhold";
            // 
            // groupControl3
            // 
            this.groupControl3.Controls.Add(this.passWord);
            this.groupControl3.Controls.Add(this.labelControl9);
            this.groupControl3.Controls.Add(this.userName);
            this.groupControl3.Controls.Add(this.labelControl8);
            this.groupControl3.Controls.Add(this.port);
            this.groupControl3.Controls.Add(this.labelControl7);
            this.groupControl3.Controls.Add(this.host);
            this.groupControl3.Controls.Add(this.labelControl6);
            this.groupControl3.Controls.Add(this.fromName);
            this.groupControl3.Controls.Add(this.labelControl5);
            this.groupControl3.Location = new System.Drawing.Point(533, 233);
            this.groupControl3.Name = "groupControl3";
            this.groupControl3.Size = new System.Drawing.Size(399, 177);
            this.groupControl3.TabIndex = 6;
            this.groupControl3.Text = "E-post avsender - for demo";
            // 
            // passWord
            // 
            this.passWord.Location = new System.Drawing.Point(111, 144);
            this.passWord.Name = "passWord";
            this.passWord.Properties.PasswordChar = '*';
            this.passWord.Size = new System.Drawing.Size(255, 20);
            this.passWord.TabIndex = 11;
            // 
            // labelControl9
            // 
            this.labelControl9.Location = new System.Drawing.Point(17, 147);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(42, 13);
            this.labelControl9.TabIndex = 10;
            this.labelControl9.Text = "Passord:";
            // 
            // userName
            // 
            this.userName.Location = new System.Drawing.Point(111, 115);
            this.userName.Name = "userName";
            this.userName.Size = new System.Drawing.Size(255, 20);
            this.userName.TabIndex = 9;
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(17, 118);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(54, 13);
            this.labelControl8.TabIndex = 8;
            this.labelControl8.Text = "Fra e-post:";
            // 
            // port
            // 
            this.port.Location = new System.Drawing.Point(111, 89);
            this.port.Name = "port";
            this.port.Size = new System.Drawing.Size(255, 20);
            this.port.TabIndex = 7;
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(17, 92);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(24, 13);
            this.labelControl7.TabIndex = 6;
            this.labelControl7.Text = "Port:";
            // 
            // host
            // 
            this.host.Location = new System.Drawing.Point(111, 61);
            this.host.Name = "host";
            this.host.Size = new System.Drawing.Size(255, 20);
            this.host.TabIndex = 5;
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(17, 64);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(26, 13);
            this.labelControl6.TabIndex = 4;
            this.labelControl6.Text = "Host:";
            // 
            // fromName
            // 
            this.fromName.Location = new System.Drawing.Point(111, 32);
            this.fromName.Name = "fromName";
            this.fromName.Size = new System.Drawing.Size(255, 20);
            this.fromName.TabIndex = 2;
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(17, 35);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(47, 13);
            this.labelControl5.TabIndex = 0;
            this.labelControl5.Text = "Fra navn:";
            // 
            // EMailNotificationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(965, 599);
            this.Controls.Add(this.groupControl3);
            this.Controls.Add(this.groupControl2);
            this.Controls.Add(this.grpGenerate);
            this.Name = "EMailNotificationForm";
            this.Text = "EMailNotificationForm";
            ((System.ComponentModel.ISupportInitialize)(this.grpGenerate)).EndInit();
            this.grpGenerate.ResumeLayout(false);
            this.grpGenerate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.emailAddressTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.personLookup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            this.groupControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.recipentsText.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.subject.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.previewMail.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
            this.groupControl3.ResumeLayout(false);
            this.groupControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.passWord.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.port.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.host.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fromName.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.GroupControl grpGenerate;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit emailAddressTextEdit;
        private DevExpress.XtraEditors.LookUpEdit personLookup;
        private DevExpress.XtraEditors.SimpleButton btnNewContracts;
        private DevExpress.XtraEditors.SimpleButton btnNewAreas;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.SimpleButton btnSendEMail;
        private DevExpress.XtraEditors.MemoEdit previewMail;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.GroupControl groupControl3;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.TextEdit port;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.TextEdit host;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.TextEdit fromName;
        private DevExpress.XtraEditors.TextEdit passWord;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.TextEdit userName;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.TextEdit subject;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.SimpleButton btnTodaysNotifications;
        private DevExpress.XtraEditors.TextEdit recipentsText;
        private DevExpress.XtraEditors.LabelControl labelControl10;
    }
}
