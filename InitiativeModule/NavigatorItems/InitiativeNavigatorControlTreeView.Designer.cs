namespace InitiativeModule.NavigatorItems
{
    partial class InitiativeNavigatorControlTreeView
    { /// <summary> 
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InitiativeNavigatorControlTreeView));
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.nyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tilakToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.AdvancedSearchLink = new DevExpress.XtraEditors.HyperlinkLabelControl();
            this.SearchButton = new DevExpress.XtraEditors.SimpleButton();
            this.searchHeaderLabel = new DevExpress.XtraEditors.LabelControl();
            this.SearchLabel = new DevExpress.XtraEditors.LabelControl();
            this.searchtext = new DevExpress.XtraEditors.TextEdit();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            this.childNodesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.initiativeNavigatorBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.searchtext.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.childNodesBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeNavigatorBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitContainerControl1.Horizontal = false;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl1.Name = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            this.splitContainerControl1.Panel1.Controls.Add(this.treeView1);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            // 
            // splitContainerControl1.Panel2
            // 
            this.splitContainerControl1.Panel2.Controls.Add(this.AdvancedSearchLink);
            this.splitContainerControl1.Panel2.Controls.Add(this.SearchButton);
            this.splitContainerControl1.Panel2.Controls.Add(this.searchHeaderLabel);
            this.splitContainerControl1.Panel2.Controls.Add(this.SearchLabel);
            this.splitContainerControl1.Panel2.Controls.Add(this.searchtext);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(360, 479);
            this.splitContainerControl1.SplitterPosition = 150;
            this.splitContainerControl1.TabIndex = 0;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // treeView1
            // 
            this.treeView1.ContextMenuStrip = this.contextMenuStrip1;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.Size = new System.Drawing.Size(360, 324);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nyToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(90, 26);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // nyToolStripMenuItem
            // 
            this.nyToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tilakToolStripMenuItem});
            this.nyToolStripMenuItem.Name = "nyToolStripMenuItem";
            this.nyToolStripMenuItem.Size = new System.Drawing.Size(89, 22);
            this.nyToolStripMenuItem.Text = "Ny";
            // 
            // tilakToolStripMenuItem
            // 
            this.tilakToolStripMenuItem.Name = "tilakToolStripMenuItem";
            this.tilakToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this.tilakToolStripMenuItem.Text = "Tiltak";
            this.tilakToolStripMenuItem.Click += new System.EventHandler(this.tilakToolStripMenuItem_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "AntibioticHueSmall.png");
            this.imageList1.Images.SetKeyName(1, "MarketPlaceLevelSmall.png");
            this.imageList1.Images.SetKeyName(2, "MarketPlaceSmall.png");
            this.imageList1.Images.SetKeyName(3, "MuseumSmall.png");
            this.imageList1.Images.SetKeyName(4, "PlaneSmall.png");
            this.imageList1.Images.SetKeyName(5, "CubeSmall.png");
            this.imageList1.Images.SetKeyName(6, "ScaleSmall.png");
            this.imageList1.Images.SetKeyName(7, "6.ico");
            this.imageList1.Images.SetKeyName(8, "328.ico");
            this.imageList1.Images.SetKeyName(9, "550.ico");
            // 
            // AdvancedSearchLink
            // 
            this.AdvancedSearchLink.Cursor = System.Windows.Forms.Cursors.Hand;
            this.AdvancedSearchLink.Location = new System.Drawing.Point(197, 99);
            this.AdvancedSearchLink.Name = "AdvancedSearchLink";
            this.AdvancedSearchLink.Size = new System.Drawing.Size(63, 13);
            this.AdvancedSearchLink.TabIndex = 4;
            this.AdvancedSearchLink.Text = "Avansert søk";
            this.AdvancedSearchLink.Click += new System.EventHandler(this.AdvancedSearchLink_Click);
            // 
            // SearchButton
            // 
            this.SearchButton.Location = new System.Drawing.Point(10, 96);
            this.SearchButton.Name = "SearchButton";
            this.SearchButton.Size = new System.Drawing.Size(101, 23);
            this.SearchButton.TabIndex = 3;
            this.SearchButton.Text = "Søk";
            this.SearchButton.Click += new System.EventHandler(this.SearchButton_Click);
            // 
            // searchHeaderLabel
            // 
            this.searchHeaderLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.searchHeaderLabel.Location = new System.Drawing.Point(10, 12);
            this.searchHeaderLabel.Name = "searchHeaderLabel";
            this.searchHeaderLabel.Size = new System.Drawing.Size(82, 13);
            this.searchHeaderLabel.TabIndex = 2;
            this.searchHeaderLabel.Text = "Søk etter data";
            // 
            // SearchLabel
            // 
            this.SearchLabel.Location = new System.Drawing.Point(10, 42);
            this.SearchLabel.Name = "SearchLabel";
            this.SearchLabel.Size = new System.Drawing.Size(51, 13);
            this.SearchLabel.TabIndex = 1;
            this.SearchLabel.Text = "Søketekst:";
            // 
            // searchtext
            // 
            this.searchtext.Location = new System.Drawing.Point(10, 61);
            this.searchtext.Name = "searchtext";
            this.searchtext.Size = new System.Drawing.Size(250, 20);
            this.searchtext.TabIndex = 0;
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.InsertGalleryImage("edittask_16x16.png", "images/tasks/edittask_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/tasks/edittask_16x16.png"), 0);
            this.imageCollection1.Images.SetKeyName(0, "edittask_16x16.png");
            // 
            // childNodesBindingSource
            // 
            this.childNodesBindingSource.DataMember = "ChildNodes";
            this.childNodesBindingSource.DataSource = this.initiativeNavigatorBindingSource;
            // 
            // initiativeNavigatorBindingSource
            // 
            this.initiativeNavigatorBindingSource.DataSource = typeof(InitiativeModule.Models.NavigatorModels.InitiativeNavigator);
            // 
            // InitiativeNavigatorControlTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl1);
            this.Name = "InitiativeNavigatorControlTreeView";
            this.Size = new System.Drawing.Size(360, 479);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.searchtext.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.childNodesBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeNavigatorBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private System.Windows.Forms.BindingSource initiativeNavigatorBindingSource;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private System.Windows.Forms.BindingSource childNodesBindingSource;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.ImageList imageList1;
        private DevExpress.XtraEditors.HyperlinkLabelControl AdvancedSearchLink;
        private DevExpress.XtraEditors.SimpleButton SearchButton;
        private DevExpress.XtraEditors.LabelControl searchHeaderLabel;
        private DevExpress.XtraEditors.LabelControl SearchLabel;
        private DevExpress.XtraEditors.TextEdit searchtext;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem nyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tilakToolStripMenuItem;

    }
}
