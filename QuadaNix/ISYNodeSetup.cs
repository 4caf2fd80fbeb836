/*
 * Shows a dialog without minimize or maximize buttons whose only content is a property grid
 * filling the window, listing the properties of the cNodeType passed to the constructor.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace QuadaNix
{
	/// <summary>
	/// Summary description for ISYNodeSetup.
	/// </summary>
	public class ISYNodeSetup : DevExpress.XtraEditors.XtraForm
    {
        private System.Windows.Forms.PropertyGrid propertyGrid1;

        private System.ComponentModel.IContainer components;

        public ISYNodeSetup(FDVSQL.cNodeType jtnode)
        {
            InitializeComponent();
            // The grid edits the passed object itself, so changes made in the dialog land on the
            // caller's jtnode instance.
            this.propertyGrid1.SelectedObject = jtnode;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // propertyGrid1
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.Size = new System.Drawing.Size(882, 548);
            this.propertyGrid1.TabIndex = 6;
            // ISYNodeSetup
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(882, 548);
            this.Controls.Add(this.propertyGrid1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ISYNodeSetup";
            this.ShowIcon = false;
            this.Text = "ISY Eiendom - Node Setup";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
