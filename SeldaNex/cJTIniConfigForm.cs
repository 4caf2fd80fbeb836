/*
 * Hosts a cJTIniConfig control that fills the form; when the control reports Save or Cancel, the
 * form sets DialogResult to OK and closes.
 */
using System;
using System.Windows.Forms;

namespace SeldaNex
{
 /// <summary>
 /// Generate Form for IniFileConfigForm
 /// </summary>
 public class cJTIniConfigForm : cJTRibbonFormWindow
 {
        public cJTIniConfigForm()
        {
            InitializeRibbonForm("LOVSTD");

            cJTIniConfig uc = new cJTIniConfig();
            uc.Dock = DockStyle.Fill;
            uc.jtiniconfigclose += new EventHandler(uc_jtiniconfigclose);

            this.Controls.Add(uc);

            this.ClientSize = new System.Drawing.Size(430, 510);

            AddRibbon();
        }

        /// <summary>
        /// Save and Cancel raise the same event, so the caller gets OK in either case.
        /// </summary>
        private void uc_jtiniconfigclose(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
 }
}
