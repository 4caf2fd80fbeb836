namespace QuadaNix.PeriodicTask.View
{
    partial class WorkOrderSetup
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.jobApproval = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.genJobPlanFrom = new DevExpress.XtraEditors.RadioGroup();
            this.autoPlan = new DevExpress.XtraEditors.CheckEdit();
            this.noOfJobsInJobplan = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.jobApproval.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.genJobPlanFrom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.autoPlan.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.noOfJobsInJobplan.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.jobApproval);
            this.groupControl1.Controls.Add(this.labelControl2);
            this.groupControl1.Controls.Add(this.genJobPlanFrom);
            this.groupControl1.Controls.Add(this.autoPlan);
            this.groupControl1.Controls.Add(this.noOfJobsInJobplan);
            this.groupControl1.Controls.Add(this.labelControl1);
            this.groupControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl1.Location = new System.Drawing.Point(0, 0);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(549, 353);
            this.groupControl1.TabIndex = 0;
            this.groupControl1.Text = "Parametre for håndtering av arbeidsordrer";
            // 
            // jobApproval
            // 
            this.jobApproval.Location = new System.Drawing.Point(24, 190);
            this.jobApproval.Name = "jobApproval";
            this.jobApproval.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jobApproval.Properties.Appearance.Options.UseFont = true;
            this.jobApproval.Properties.Caption = "Bruk godkjenning av arbeidsordrer";
            this.jobApproval.Size = new System.Drawing.Size(455, 19);
            this.jobApproval.TabIndex = 6;
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl2.Location = new System.Drawing.Point(24, 103);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(207, 13);
            this.labelControl2.TabIndex = 5;
            this.labelControl2.Text = "Metode for beregningsfunksjonalitet";
            // 
            // genJobPlanFrom
            // 
            this.genJobPlanFrom.Location = new System.Drawing.Point(24, 122);
            this.genJobPlanFrom.Name = "genJobPlanFrom";
            this.genJobPlanFrom.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.genJobPlanFrom.Properties.Appearance.Options.UseBackColor = true;
            this.genJobPlanFrom.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("Code", "Program"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("DB", "Database")});
            this.genJobPlanFrom.Size = new System.Drawing.Size(100, 53);
            this.genJobPlanFrom.TabIndex = 4;
            // 
            // autoPlan
            // 
            this.autoPlan.Location = new System.Drawing.Point(24, 69);
            this.autoPlan.Name = "autoPlan";
            this.autoPlan.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoPlan.Properties.Appearance.Options.UseFont = true;
            this.autoPlan.Properties.Caption = "Automatisk planlegging av neste forekomst ved kvittering av arbeidsordre:";
            this.autoPlan.Size = new System.Drawing.Size(455, 19);
            this.autoPlan.TabIndex = 3;
            // 
            // noOfJobsInJobplan
            // 
            this.noOfJobsInJobplan.Location = new System.Drawing.Point(258, 38);
            this.noOfJobsInJobplan.Name = "noOfJobsInJobplan";
            this.noOfJobsInJobplan.Size = new System.Drawing.Size(112, 20);
            this.noOfJobsInJobplan.TabIndex = 1;
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl1.Location = new System.Drawing.Point(24, 41);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(213, 13);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Maks antall beregnede arbeidsordrer:";
            // 
            // WorkOrderSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControl1);
            this.Name = "WorkOrderSetup";
            this.Size = new System.Drawing.Size(549, 353);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.jobApproval.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.genJobPlanFrom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.autoPlan.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.noOfJobsInJobplan.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.RadioGroup genJobPlanFrom;
        private DevExpress.XtraEditors.CheckEdit autoPlan;
        private DevExpress.XtraEditors.TextEdit noOfJobsInJobplan;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.CheckEdit jobApproval;
    }
}
