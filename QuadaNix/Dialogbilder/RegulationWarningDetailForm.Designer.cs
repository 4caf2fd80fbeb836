namespace QuadaNix.Dialogbilder
{
    partial class RegulationWarningDetailForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegulationWarningDetailForm));
            this.groundPropertyGroup = new DevExpress.XtraEditors.GroupControl();
            this.behaviorManager1 = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.groundPropertyGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // groundPropertyGroup
            // 
            this.groundPropertyGroup.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.groundPropertyGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groundPropertyGroup.Location = new System.Drawing.Point(0, 0);
            this.groundPropertyGroup.Name = "groundPropertyGroup";
            this.groundPropertyGroup.Size = new System.Drawing.Size(690, 261);
            this.groundPropertyGroup.TabIndex = 1;
            this.groundPropertyGroup.Text = "Ground properties";
            // 
            // RegulationWarningDetailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(690, 261);
            this.Controls.Add(this.groundPropertyGroup);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RegulationWarningDetailForm";
            this.Text = "RegulationWarningDetailForm";
            ((System.ComponentModel.ISupportInitialize)(this.groundPropertyGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.GroupControl groundPropertyGroup;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager1;
    }
}
