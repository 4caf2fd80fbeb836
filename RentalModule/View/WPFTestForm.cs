/*
 * Form that adds an empty ElementHost filling the whole window when it loads. An ElementHost is
 * the Windows Forms control that hosts WPF content, but no WPF element is assigned to it here.
 */
using System;
using System.Windows.Forms.Integration;
using System.Windows.Forms;

namespace RentalModule.View {
    public partial class WPFTestForm : DevExpress.XtraEditors.XtraForm {

        ElementHost ctrlHost;

        public WPFTestForm() {
            InitializeComponent();


            this.Load += WPFTestForm_Load;

        }

        private void WPFTestForm_Load(object sender, EventArgs e) {
            ctrlHost = new ElementHost();
            ctrlHost.Dock = DockStyle.Fill;
            this.Controls.Add(ctrlHost);
        }
    }
}
