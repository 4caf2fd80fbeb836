namespace NorbeVo {
  partial class ImportDialog {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportDialog));
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.splitContainer4 = new System.Windows.Forms.SplitContainer();
      this.toolStrip2 = new System.Windows.Forms.ToolStrip();
      this.saveXmlBtn = new System.Windows.Forms.ToolStripButton();
      this.genTree = new System.Windows.Forms.TreeView();
      this.genImageList = new System.Windows.Forms.ImageList(this.components);
      this.splitContainer2 = new System.Windows.Forms.SplitContainer();
      this.splitContainer3 = new System.Windows.Forms.SplitContainer();
      this.loadTree = new System.Windows.Forms.TreeView();
      this.treeImageList = new System.Windows.Forms.ImageList(this.components);
      this.listView1 = new System.Windows.Forms.ListView();
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.plotHome = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.plotWireFrame = new System.Windows.Forms.ToolStripButton();
      this.plotTransparent = new System.Windows.Forms.ToolStripButton();
      this.plotSolid = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.plotAnimate = new System.Windows.Forms.ToolStripButton();
      this.plotClickRotate2 = new System.Windows.Forms.ToolStripButton();
      this.plotModelSelectionRotate2 = new System.Windows.Forms.ToolStripButton();
      this.plotGotoPost = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.plotShowSpaces = new System.Windows.Forms.ToolStripButton();
      this.plotShowTooltip = new System.Windows.Forms.ToolStripButton();
      this.plotShowStatusbar = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.plotUseOffset = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
      this.plotHideSelected = new System.Windows.Forms.ToolStripButton();
      this.plotShowHidden = new System.Windows.Forms.ToolStripButton();
      this.axIsyIfc1 = new AxDravaVo.AxIsyIfc();
      this.button1 = new System.Windows.Forms.Button();
      this.button2 = new System.Windows.Forms.Button();
      this.genButton = new System.Windows.Forms.Button();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.splitContainer4.Panel1.SuspendLayout();
      this.splitContainer4.Panel2.SuspendLayout();
      this.splitContainer4.SuspendLayout();
      this.toolStrip2.SuspendLayout();
      this.splitContainer2.Panel1.SuspendLayout();
      this.splitContainer2.Panel2.SuspendLayout();
      this.splitContainer2.SuspendLayout();
      this.splitContainer3.Panel1.SuspendLayout();
      this.splitContainer3.Panel2.SuspendLayout();
      this.splitContainer3.SuspendLayout();
      this.statusStrip1.SuspendLayout();
      this.toolStrip1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.axIsyIfc1)).BeginInit();
      this.SuspendLayout();
      // 
      // splitContainer1
      // 
      this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Top;
      this.splitContainer1.Location = new System.Drawing.Point(0, 0);
      this.splitContainer1.Name = "splitContainer1";
      this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.splitContainer1.Panel1.Controls.Add(this.splitContainer4);
      this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
      this.splitContainer1.Size = new System.Drawing.Size(889, 567);
      this.splitContainer1.SplitterDistance = 248;
      this.splitContainer1.TabIndex = 0;
      // 
      // splitContainer4
      // 
      this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer4.IsSplitterFixed = true;
      this.splitContainer4.Location = new System.Drawing.Point(0, 0);
      this.splitContainer4.Name = "splitContainer4";
      this.splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.splitContainer4.Panel1.Controls.Add(this.toolStrip2);
      this.splitContainer4.Panel2.Controls.Add(this.genTree);
      this.splitContainer4.Size = new System.Drawing.Size(889, 248);
      this.splitContainer4.SplitterDistance = 25;
      this.splitContainer4.TabIndex = 0;
      // 
      // toolStrip2
      // 
      this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveXmlBtn});
      this.toolStrip2.Location = new System.Drawing.Point(0, 0);
      this.toolStrip2.Name = "toolStrip2";
      this.toolStrip2.Size = new System.Drawing.Size(889, 25);
      this.toolStrip2.TabIndex = 0;
      this.toolStrip2.Text = "toolStrip2";
      // 
      // saveXmlBtn
      // 
      this.saveXmlBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.saveXmlBtn.Image = ((System.Drawing.Image)(resources.GetObject("saveXmlBtn.Image")));
      this.saveXmlBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.saveXmlBtn.Name = "saveXmlBtn";
      this.saveXmlBtn.Size = new System.Drawing.Size(23, 22);
      this.saveXmlBtn.Text = "toolStripButton1";
      this.saveXmlBtn.ToolTipText = "Save as xml";
      this.saveXmlBtn.Click += new System.EventHandler(this.saveXmlBtn_Click);
      // 
      // genTree
      // 
      this.genTree.Dock = System.Windows.Forms.DockStyle.Fill;
      this.genTree.ImageIndex = 0;
      this.genTree.ImageList = this.genImageList;
      this.genTree.Location = new System.Drawing.Point(0, 0);
      this.genTree.Name = "genTree";
      this.genTree.SelectedImageIndex = 0;
      this.genTree.Size = new System.Drawing.Size(889, 219);
      this.genTree.TabIndex = 0;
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
      // splitContainer2
      // 
      this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer2.Location = new System.Drawing.Point(0, 0);
      this.splitContainer2.Name = "splitContainer2";
      this.splitContainer2.Panel1.Controls.Add(this.splitContainer3);
      this.splitContainer2.Panel2.Controls.Add(this.statusStrip1);
      this.splitContainer2.Panel2.Controls.Add(this.toolStrip1);
      this.splitContainer2.Panel2.Controls.Add(this.axIsyIfc1);
      this.splitContainer2.Panel2.Resize += new System.EventHandler(this.splitContainer2_Panel2_Resize);
      this.splitContainer2.Size = new System.Drawing.Size(889, 315);
      this.splitContainer2.SplitterDistance = 296;
      this.splitContainer2.TabIndex = 0;
      // 
      // splitContainer3
      // 
      this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer3.Location = new System.Drawing.Point(0, 0);
      this.splitContainer3.Name = "splitContainer3";
      this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.splitContainer3.Panel1.Controls.Add(this.loadTree);
      this.splitContainer3.Panel2.Controls.Add(this.listView1);
      this.splitContainer3.Size = new System.Drawing.Size(296, 315);
      this.splitContainer3.SplitterDistance = 208;
      this.splitContainer3.TabIndex = 0;
      // 
      // loadTree
      // 
      this.loadTree.Dock = System.Windows.Forms.DockStyle.Fill;
      this.loadTree.HideSelection = false;
      this.loadTree.ImageIndex = 0;
      this.loadTree.ImageList = this.treeImageList;
      this.loadTree.Location = new System.Drawing.Point(0, 0);
      this.loadTree.Name = "loadTree";
      this.loadTree.SelectedImageIndex = 0;
      this.loadTree.Size = new System.Drawing.Size(296, 208);
      this.loadTree.TabIndex = 0;
      this.loadTree.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.loadTree_BeforeExpand);
      this.loadTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.loadTree_AfterSelect);
      // 
      // treeImageList
      // 
      this.treeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeImageList.ImageStream")));
      this.treeImageList.TransparentColor = System.Drawing.Color.Magenta;
      this.treeImageList.Images.SetKeyName(0, "node.bmp");
      this.treeImageList.Images.SetKeyName(1, "item.bmp");
      this.treeImageList.Images.SetKeyName(2, "element.bmp");
      this.treeImageList.Images.SetKeyName(3, "nodelink.bmp");
      this.treeImageList.Images.SetKeyName(4, "itemlink.bmp");
      this.treeImageList.Images.SetKeyName(5, "elementlink.bmp");
      // 
      // listView1
      // 
      this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
      this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.listView1.FullRowSelect = true;
      this.listView1.HideSelection = false;
      this.listView1.Location = new System.Drawing.Point(0, 0);
      this.listView1.Name = "listView1";
      this.listView1.Size = new System.Drawing.Size(296, 103);
      this.listView1.TabIndex = 0;
      this.listView1.UseCompatibleStateImageBehavior = false;
      this.listView1.View = System.Windows.Forms.View.Details;
      // 
      // columnHeader1
      // 
      this.columnHeader1.Text = "Name";
      this.columnHeader1.Width = 135;
      // 
      // columnHeader2
      // 
      this.columnHeader2.Text = "Value";
      this.columnHeader2.Width = 154;
      // 
      // statusStrip1
      // 
      this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
      this.statusStrip1.Location = new System.Drawing.Point(0, 293);
      this.statusStrip1.Name = "statusStrip1";
      this.statusStrip1.Size = new System.Drawing.Size(589, 22);
      this.statusStrip1.SizingGrip = false;
      this.statusStrip1.TabIndex = 3;
      this.statusStrip1.Text = "statusStrip1";
      // 
      // toolStripStatusLabel1
      // 
      this.toolStripStatusLabel1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
      this.toolStripStatusLabel1.Size = new System.Drawing.Size(109, 17);
      this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
      this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // toolStrip1
      // 
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.plotHome,
            this.toolStripSeparator1,
            this.plotWireFrame,
            this.plotTransparent,
            this.plotSolid,
            this.toolStripSeparator2,
            this.plotAnimate,
            this.plotClickRotate2,
            this.plotModelSelectionRotate2,
            this.plotGotoPost,
            this.toolStripSeparator3,
            this.plotShowSpaces,
            this.plotShowTooltip,
            this.plotShowStatusbar,
            this.toolStripSeparator4,
            this.plotUseOffset,
            this.toolStripSeparator5,
            this.plotHideSelected,
            this.plotShowHidden});
      this.toolStrip1.Location = new System.Drawing.Point(0, 0);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new System.Drawing.Size(589, 25);
      this.toolStrip1.TabIndex = 1;
      this.toolStrip1.Text = "toolStrip1";
      // 
      // plotHome
      // 
      this.plotHome.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.plotHome.Image = ((System.Drawing.Image)(resources.GetObject("plotHome.Image")));
      this.plotHome.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.plotHome.Name = "plotHome";
      this.plotHome.Size = new System.Drawing.Size(23, 22);
      this.plotHome.Text = "toolStripButton1";
      this.plotHome.ToolTipText = "Home";
      this.plotHome.Click += new System.EventHandler(this.plotHome_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
      // 
      // plotWireFrame
      // 
      this.plotWireFrame.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.plotWireFrame.Image = ((System.Drawing.Image)(resources.GetObject("plotWireFrame.Image")));
      this.plotWireFrame.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.plotWireFrame.Name = "plotWireFrame";
      this.plotWireFrame.Size = new System.Drawing.Size(23, 22);
      this.plotWireFrame.Text = "toolStripButton1";
      this.plotWireFrame.ToolTipText = "Wireframe";
      this.plotWireFrame.Click += new System.EventHandler(this.plotWireFrame_Click);
      // 
      // plotTransparent
      // 
      this.plotTransparent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.plotTransparent.Image = ((System.Drawing.Image)(resources.GetObject("plotTransparent.Image")));
      this.plotTransparent.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.plotTransparent.Name = "plotTransparent";
      this.plotTransparent.Size = new System.Drawing.Size(23, 22);
      this.plotTransparent.Text = "toolStripButton1";
      this.plotTransparent.ToolTipText = "Transparent";
      this.plotTransparent.Click += new System.EventHandler(this.plotTransparent_Click);
      // 
      // plotSolid
      // 
      this.plotSolid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.plotSolid.Image = ((System.Drawing.Image)(resources.GetObject("plotSolid.Image")));
      this.plotSolid.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.plotSolid.Name = "plotSolid";
      this.plotSolid.Size = new System.Drawing.Size(23, 22);
      this.plotSolid.Text = "toolStripButton1";
      this.plotSolid.ToolTipText = "Solid";
      this.plotSolid.Click += new System.EventHandler(this.plotSolid_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
      // 
      // plotAnimate
      // 
      this.plotAnimate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.plotAnimate.Image = ((System.Drawing.Image)(resources.GetObject("plotAnimate.Image")));
      this.plotAnimate.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.plotAnimate.Name = "plotAnimate";
      this.plotAnimate.Size = new System.Drawing.Size(23, 22);
      this.plotAnimate.Text = "toolStripButton1";
      this.plotAnimate.ToolTipText = "Animate";
      this.plotAnimate.Click += new System.EventHandler(this.plotAnimate_Click);
      // 
      // plotClickRotate2
      // 
      this.plotClickRotate2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.plotClickRotate2.Image = ((System.Drawing.Image)(resources.GetObject("plotClickRotate2.Image")));
      this.plotClickRotate2.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.plotClickRotate2.Name = "plotClickRotate2";
      this.plotClickRotate2.Size = new System.Drawing.Size(23, 22);
      this.plotClickRotate2.Text = "toolStripButton1";
      this.plotClickRotate2.ToolTipText = "Zoom to object on click";
      this.plotClickRotate2.Click += new System.EventHandler(this.plotClickRotate2_Click);
      // 
      // plotModelSelectionRotate2
      // 
      this.plotModelSelectionRotate2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.plotModelSelectionRotate2.Image = ((System.Drawing.Image)(resources.GetObject("plotModelSelectionRotate2.Image")));
      this.plotModelSelectionRotate2.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.plotModelSelectionRotate2.Name = "plotModelSelectionRotate2";
      this.plotModelSelectionRotate2.Size = new System.Drawing.Size(23, 22);
      this.plotModelSelectionRotate2.Text = "toolStripButton1";
      this.plotModelSelectionRotate2.ToolTipText = "Zoom/rotate to object on selection";
      this.plotModelSelectionRotate2.Click += new System.EventHandler(this.plotModelSelectionRotate2_Click);
      // 
      // plotGotoPost
      // 
      this.plotGotoPost.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.plotGotoPost.Image = ((System.Drawing.Image)(resources.GetObject("plotGotoPost.Image")));
      this.plotGotoPost.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.plotGotoPost.Name = "plotGotoPost";
      this.plotGotoPost.Size = new System.Drawing.Size(23, 22);
      this.plotGotoPost.Text = "toolStripButton1";
      this.plotGotoPost.ToolTipText = "Goto post on selection";
      this.plotGotoPost.Click += new System.EventHandler(this.plotGotoPost_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
      // 
      // plotShowSpaces
      // 
      this.plotShowSpaces.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.plotShowSpaces.Image = ((System.Drawing.Image)(resources.GetObject("plotShowSpaces.Image")));
      this.plotShowSpaces.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.plotShowSpaces.Name = "plotShowSpaces";
      this.plotShowSpaces.Size = new System.Drawing.Size(23, 22);
      this.plotShowSpaces.Text = "toolStripButton1";
      this.plotShowSpaces.ToolTipText = "Show (selected) spaces";
      this.plotShowSpaces.Click += new System.EventHandler(this.plotShowSpaces_Click);
      // 
      // plotShowTooltip
      // 
      this.plotShowTooltip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.plotShowTooltip.Image = ((System.Drawing.Image)(resources.GetObject("plotShowTooltip.Image")));
      this.plotShowTooltip.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.plotShowTooltip.Name = "plotShowTooltip";
      this.plotShowTooltip.Size = new System.Drawing.Size(23, 22);
      this.plotShowTooltip.Text = "toolStripButton2";
      this.plotShowTooltip.ToolTipText = "Show tooltip";
      this.plotShowTooltip.Click += new System.EventHandler(this.plotShowTooltip_Click);
      // 
      // plotShowStatusbar
      // 
      this.plotShowStatusbar.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.plotShowStatusbar.Image = ((System.Drawing.Image)(resources.GetObject("plotShowStatusbar.Image")));
      this.plotShowStatusbar.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.plotShowStatusbar.Name = "plotShowStatusbar";
      this.plotShowStatusbar.Size = new System.Drawing.Size(23, 22);
      this.plotShowStatusbar.Text = "toolStripButton3";
      this.plotShowStatusbar.ToolTipText = "Show status bar";
      this.plotShowStatusbar.Click += new System.EventHandler(this.plotShowStatusbar_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
      // 
      // plotUseOffset
      // 
      this.plotUseOffset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.plotUseOffset.Image = ((System.Drawing.Image)(resources.GetObject("plotUseOffset.Image")));
      this.plotUseOffset.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.plotUseOffset.Name = "plotUseOffset";
      this.plotUseOffset.Size = new System.Drawing.Size(23, 22);
      this.plotUseOffset.Text = "toolStripButton1";
      this.plotUseOffset.ToolTipText = "Use model offset";
      this.plotUseOffset.Click += new System.EventHandler(this.plotUseOffset_Click);
      // 
      // toolStripSeparator5
      // 
      this.toolStripSeparator5.Name = "toolStripSeparator5";
      this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
      // 
      // plotHideSelected
      // 
      this.plotHideSelected.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.plotHideSelected.Image = ((System.Drawing.Image)(resources.GetObject("plotHideSelected.Image")));
      this.plotHideSelected.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.plotHideSelected.Name = "plotHideSelected";
      this.plotHideSelected.Size = new System.Drawing.Size(23, 22);
      this.plotHideSelected.Text = "toolStripButton2";
      this.plotHideSelected.ToolTipText = "Hide selected objects";
      this.plotHideSelected.Click += new System.EventHandler(this.plotHideSelected_Click);
      // 
      // plotShowHidden
      // 
      this.plotShowHidden.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.plotShowHidden.Image = ((System.Drawing.Image)(resources.GetObject("plotShowHidden.Image")));
      this.plotShowHidden.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.plotShowHidden.Name = "plotShowHidden";
      this.plotShowHidden.Size = new System.Drawing.Size(23, 22);
      this.plotShowHidden.Text = "toolStripButton3";
      this.plotShowHidden.ToolTipText = "Show hidden objects";
      this.plotShowHidden.Click += new System.EventHandler(this.plotShowHidden_Click);
      // 
      // axIsyIfc1
      // 
      this.axIsyIfc1.Enabled = true;
      this.axIsyIfc1.Location = new System.Drawing.Point(3, 28);
      this.axIsyIfc1.Name = "axIsyIfc1";
      this.axIsyIfc1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axIsyIfc1.OcxState")));
      this.axIsyIfc1.Size = new System.Drawing.Size(586, 257);
      this.axIsyIfc1.TabIndex = 2;
      this.axIsyIfc1.AABBTextChanged += new AxDravaVo._DIsyIfcEvents_AABBTextChangedEventHandler(this.axIsyIfc1_AABBTextChanged);
      // 
      // button1
      // 
      this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.button1.Location = new System.Drawing.Point(802, 580);
      this.button1.Name = "button1";
      this.button1.Size = new System.Drawing.Size(75, 23);
      this.button1.TabIndex = 1;
      this.button1.Text = "&OK";
      this.button1.UseVisualStyleBackColor = true;
      // 
      // button2
      // 
      this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.button2.Location = new System.Drawing.Point(721, 580);
      this.button2.Name = "button2";
      this.button2.Size = new System.Drawing.Size(75, 23);
      this.button2.TabIndex = 2;
      this.button2.Text = "&Cancel";
      this.button2.UseVisualStyleBackColor = true;
      // 
      // genButton
      // 
      this.genButton.Location = new System.Drawing.Point(12, 580);
      this.genButton.Name = "genButton";
      this.genButton.Size = new System.Drawing.Size(139, 23);
      this.genButton.TabIndex = 3;
      this.genButton.Text = "Generate data";
      this.genButton.UseVisualStyleBackColor = true;
      this.genButton.Click += new System.EventHandler(this.genButton_Click);
      // 
      // ImportDialog
      // 
      this.AcceptButton = this.button1;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.button2;
      this.ClientSize = new System.Drawing.Size(889, 615);
      this.Controls.Add(this.genButton);
      this.Controls.Add(this.button2);
      this.Controls.Add(this.button1);
      this.Controls.Add(this.splitContainer1);
      this.Name = "ImportDialog";
      this.Text = "Import IFC data";
      this.Load += new System.EventHandler(this.ImportDialog_Load);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ImportDialog_FormClosed);
      this.Resize += new System.EventHandler(this.ImportDialog_Resize);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.ResumeLayout(false);
      this.splitContainer4.Panel1.ResumeLayout(false);
      this.splitContainer4.Panel1.PerformLayout();
      this.splitContainer4.Panel2.ResumeLayout(false);
      this.splitContainer4.ResumeLayout(false);
      this.toolStrip2.ResumeLayout(false);
      this.toolStrip2.PerformLayout();
      this.splitContainer2.Panel1.ResumeLayout(false);
      this.splitContainer2.Panel2.ResumeLayout(false);
      this.splitContainer2.Panel2.PerformLayout();
      this.splitContainer2.ResumeLayout(false);
      this.splitContainer3.Panel1.ResumeLayout(false);
      this.splitContainer3.Panel2.ResumeLayout(false);
      this.splitContainer3.ResumeLayout(false);
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.axIsyIfc1)).EndInit();
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.Button button1;
    private System.Windows.Forms.SplitContainer splitContainer2;
    private System.Windows.Forms.SplitContainer splitContainer3;
    private System.Windows.Forms.Button button2;
    private System.Windows.Forms.SplitContainer splitContainer4;
    private System.Windows.Forms.TreeView loadTree;
    private System.Windows.Forms.ListView listView1;
    private System.Windows.Forms.ColumnHeader columnHeader1;
    private System.Windows.Forms.ColumnHeader columnHeader2;
    private AxDravaVo.AxIsyIfc axIsyIfc1;
    private System.Windows.Forms.TreeView genTree;
    private System.Windows.Forms.ImageList treeImageList;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton plotHome;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton plotWireFrame;
    private System.Windows.Forms.ToolStripButton plotTransparent;
    private System.Windows.Forms.ToolStripButton plotSolid;
    private System.Windows.Forms.StatusStrip statusStrip1;
    private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripButton plotAnimate;
    private System.Windows.Forms.ToolStripButton plotClickRotate2;
    private System.Windows.Forms.ToolStripButton plotModelSelectionRotate2;
    private System.Windows.Forms.ToolStripButton plotGotoPost;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripButton plotShowSpaces;
    private System.Windows.Forms.ToolStripButton plotShowTooltip;
    private System.Windows.Forms.ToolStripButton plotShowStatusbar;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    private System.Windows.Forms.ToolStripButton plotUseOffset;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
    private System.Windows.Forms.ToolStripButton plotHideSelected;
    private System.Windows.Forms.ToolStripButton plotShowHidden;
    private System.Windows.Forms.Button genButton;
    private System.Windows.Forms.ImageList genImageList;
    private System.Windows.Forms.ToolStrip toolStrip2;
    private System.Windows.Forms.ToolStripButton saveXmlBtn;
  }
}
