namespace InitiativeModule.NavigatorItems
{
    partial class LogEntryGridUserControl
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
            this.logEntryGridControl = new DevExpress.XtraGrid.GridControl();
            this.logEntryGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.logEntryGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.logEntryGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // logEntryGridControl
            // 
            this.logEntryGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logEntryGridControl.Location = new System.Drawing.Point(0, 0);
            this.logEntryGridControl.MainView = this.logEntryGridView;
            this.logEntryGridControl.Name = "logEntryGridControl";
            this.logEntryGridControl.Size = new System.Drawing.Size(594, 474);
            this.logEntryGridControl.TabIndex = 0;
            this.logEntryGridControl.Load += new System.EventHandler(this.logEntryGridControl_Load);
            this.logEntryGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.logEntryGridView});
            // 
            // logEntryGridView
            // 
            this.logEntryGridView.GridControl = this.logEntryGridControl;
            this.logEntryGridView.Name = "logEntryGridView";
            this.logEntryGridView.OptionsBehavior.Editable = false;
            // 
            // LogEntryGridUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.logEntryGridControl);
            this.Name = "LogEntryGridUserControl";
            this.Size = new System.Drawing.Size(594, 474);
            ((System.ComponentModel.ISupportInitialize)(this.logEntryGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.logEntryGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl logEntryGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView logEntryGridView;
    }
}
