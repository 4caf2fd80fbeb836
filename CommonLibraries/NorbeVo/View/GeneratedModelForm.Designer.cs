namespace CommonLibraries.NorbeVo.View
{
    partial class GeneratedModelForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneratedModelForm));
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.genTree = new System.Windows.Forms.TreeView();
            this.genImageList = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.simpleButton1);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(1018, 42);
            this.panelControl1.TabIndex = 1;
            // 
            // simpleButton1
            // 
            this.simpleButton1.Location = new System.Drawing.Point(12, 12);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(127, 23);
            this.simpleButton1.TabIndex = 0;
            this.simpleButton1.Text = "Lag importliste";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 42);
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Controls.Add(this.genTree);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(1018, 450);
            this.splitContainerControl1.SplitterPosition = 456;
            this.splitContainerControl1.TabIndex = 2;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // genTree
            // 
            this.genTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.genTree.ImageIndex = 0;
            this.genTree.ImageList = this.genImageList;
            this.genTree.Location = new System.Drawing.Point(0, 0);
            this.genTree.Name = "genTree";
            this.genTree.SelectedImageIndex = 0;
            this.genTree.Size = new System.Drawing.Size(456, 450);
            this.genTree.TabIndex = 1;
            this.genTree.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.genTree_BeforeExpand);
            this.genTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.genTree_AfterSelect);
            // 
            // genImageList
            // 
            this.genImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("genImageList.ImageStream")));
            this.genImageList.TransparentColor = System.Drawing.Color.Magenta;
            this.genImageList.Images.SetKeyName(0, "genNode.bmp");
            this.genImageList.Images.SetKeyName(1, "element.bmp");
            this.genImageList.Images.SetKeyName(2, "genItem.bmp");
            this.genImageList.Images.SetKeyName(3, "item.bmp");
            this.genImageList.Images.SetKeyName(4, "genQuantities.bmp");
            this.genImageList.Images.SetKeyName(5, "genItemWC.bmp");
            // 
            // GeneratedModelForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1018, 492);
            this.Controls.Add(this.splitContainerControl1);
            this.Controls.Add(this.panelControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "GeneratedModelForm";
            this.Text = "ISY FDV IFCImport";
            this.Load += new System.EventHandler(this.GeneratedModelForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private System.Windows.Forms.TreeView genTree;
        private System.Windows.Forms.ImageList genImageList;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
    }
}
