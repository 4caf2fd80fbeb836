namespace InitiativeModule.NavigatorItems
{
    partial class InitiativeDataGridControl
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

        private void InitializeComponent()
        {
            this.initiativegridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.initiativeMenu = new System.Windows.Forms.ContextMenuStrip();
            this.egenskaperToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.initiativegridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.initiativeMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // initiativegridControl
            // 
            this.initiativegridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.initiativegridControl.Location = new System.Drawing.Point(0, 0);
            this.initiativegridControl.MainView = this.gridView1;
            this.initiativegridControl.Name = "initiativegridControl";
            this.initiativegridControl.Size = new System.Drawing.Size(754, 578);
            this.initiativegridControl.TabIndex = 0;
            this.initiativegridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            this.initiativegridControl.Load += new System.EventHandler(this.initiativegridControl_Load);
            this.initiativegridControl.DoubleClick += new System.EventHandler(this.initiativegridControl_DoubleClick);
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.initiativegridControl;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowFooter = true;
            this.gridView1.MasterRowExpanding += new DevExpress.XtraGrid.Views.Grid.MasterRowCanExpandEventHandler(this.gridView1_MasterRowExpanding);
            // 
            // initiativeMenu
            // 
            this.initiativeMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.egenskaperToolStripMenuItem,
            this.toolStripSeparator,
            this.deleteToolStripMenuItem});
            this.initiativeMenu.Name = "initiativeMenu";
            this.initiativeMenu.Size = new System.Drawing.Size(135, 54);
            // 
            // egenskaperToolStripMenuItem
            // 
            this.egenskaperToolStripMenuItem.Name = "egenskaperToolStripMenuItem";
            this.egenskaperToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.egenskaperToolStripMenuItem.Text = "Egenskaper";
            this.egenskaperToolStripMenuItem.Click += new System.EventHandler(this.egenskaperToolStripMenuItem_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(131, 6);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.deleteToolStripMenuItem.Text = "Slett";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // InitiativeDataGridControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.initiativegridControl);
            this.Name = "InitiativeDataGridControl";
            this.Size = new System.Drawing.Size(754, 578);
            ((System.ComponentModel.ISupportInitialize)(this.initiativegridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.initiativeMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private DevExpress.XtraGrid.GridControl initiativegridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private System.Windows.Forms.ContextMenuStrip initiativeMenu;
        private System.Windows.Forms.ToolStripMenuItem egenskaperToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
    }
}
