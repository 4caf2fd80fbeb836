namespace InitiativeModule.NavigatorItems
{
    partial class InitiativeNavigatorControlTreeList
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InitiativeNavigatorControlTreeView));
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.navigatortree = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            this.initiativeNavigatorBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.childNodesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.navigatortree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeNavigatorBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.childNodesBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.Horizontal = false;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Controls.Add(this.navigatortree);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(360, 464);
            this.splitContainerControl1.SplitterPosition = 250;
            this.splitContainerControl1.TabIndex = 0;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // navigatortree
            // 
            this.navigatortree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn2,
            this.treeListColumn1});
            this.navigatortree.ColumnsImageList = this.imageCollection1;
            this.navigatortree.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.initiativeNavigatorBindingSource, "NodeName", true));
            this.navigatortree.DataSource = this.initiativeNavigatorBindingSource;
            this.navigatortree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navigatortree.KeyFieldName = "NodeCode";
            this.navigatortree.Location = new System.Drawing.Point(0, 0);
            this.navigatortree.Name = "navigatortree";
            this.navigatortree.OptionsBehavior.PopulateServiceColumns = true;
            this.navigatortree.ParentFieldName = "ParentNodeCode";
            this.navigatortree.SelectImageList = this.imageCollection1;
            this.navigatortree.Size = new System.Drawing.Size(360, 250);
            this.navigatortree.StateImageList = this.imageCollection1;
            this.navigatortree.TabIndex = 0;
            this.navigatortree.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            // 
            // treeListColumn2
            // 
            this.treeListColumn2.Caption = "Tiltaksoversikt";
            this.treeListColumn2.FieldName = "NodeName";
            this.treeListColumn2.MinWidth = 49;
            this.treeListColumn2.Name = "treeListColumn2";
            this.treeListColumn2.Visible = true;
            this.treeListColumn2.VisibleIndex = 0;
            this.treeListColumn2.Width = 264;
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = "Antall";
            this.treeListColumn1.FieldName = "NumberOfContainingItems";
            this.treeListColumn1.MinWidth = 34;
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 1;
            this.treeListColumn1.Width = 78;
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.InsertGalleryImage("edittask_16x16.png", "images/tasks/edittask_16x16.png", DevExpress.Images.ImageResourceCache.Default.GetImage("images/tasks/edittask_16x16.png"), 0);
            this.imageCollection1.Images.SetKeyName(0, "edittask_16x16.png");
            // 
            // initiativeNavigatorBindingSource
            // 
            this.initiativeNavigatorBindingSource.DataSource = typeof(InitiativeModule.Models.NavigatorModels.InitiativeNavigator);
            // 
            // childNodesBindingSource
            // 
            this.childNodesBindingSource.DataMember = "ChildNodes";
            this.childNodesBindingSource.DataSource = this.initiativeNavigatorBindingSource;
            // 
            // InitiativeNavigatorControlTreeList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl1);
            this.Name = "InitiativeNavigatorControl";
            this.Size = new System.Drawing.Size(360, 464);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.navigatortree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeNavigatorBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.childNodesBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraTreeList.TreeList navigatortree;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private System.Windows.Forms.BindingSource initiativeNavigatorBindingSource;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private System.Windows.Forms.BindingSource childNodesBindingSource;
    }
}
