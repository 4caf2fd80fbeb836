/*
 * A wait dialog that shows a caller-supplied message above an endless marquee bar. The constructor
 * builds the controls and centres the dialog on its parent. It then removes the control box, icon
 * and caption so the window has no title-bar buttons.
 */
namespace QuadaNix
{
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class WaitInstall : XtraForm
    {
        /// <summary>
        /// Designer container released in Dispose.
        /// </summary>
        private IContainer components;
        private LabelControl labelControl1;
        private MarqueeProgressBarControl marqueeProgressBarControl1;

        public WaitInstall(string s_text)
        {
            this.InitializeComponent();
            base.StartPosition = FormStartPosition.CenterParent;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.ControlBox = false;
            base.Icon = null;
            // Clearing the caption after InitializeComponent set it, together with ControlBox
            // false, lets WinForms drop the caption bar.
            this.Text = null;
            // Replaces the designer's default label text, so the label shows the caller's message;
            // the marquee's EditValue text is left as designed.
            this.labelControl1.Text = s_text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.marqueeProgressBarControl1 = new MarqueeProgressBarControl();
            this.labelControl1 = new LabelControl();
            this.marqueeProgressBarControl1.Properties.BeginInit();
            base.SuspendLayout();
            this.marqueeProgressBarControl1.EditValue = "Installing ISY Eiendom database";
            this.marqueeProgressBarControl1.Location = new Point(0x19, 0x2c);
            this.marqueeProgressBarControl1.Name = "marqueeProgressBarControl1";
            this.marqueeProgressBarControl1.Size = new Size(240, 0x1f);
            this.marqueeProgressBarControl1.TabIndex = 0;
            this.labelControl1.Appearance.Font = new Font("Tahoma", 12f, FontStyle.Bold);
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Location = new Point(0x19, 12);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new Size(240, 0x13);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "Installing Oracle XE database";
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x127, 0x57);
            base.Controls.Add(this.labelControl1);
            base.Controls.Add(this.marqueeProgressBarControl1);
            base.Name = "WaitInstall";
            this.Text = "XtraForm2";
            this.marqueeProgressBarControl1.Properties.EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
