using System.Windows.Forms;

namespace CommonLibraries.NorbeVo.View
{
    partial class NorbeVoForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommonLibraries.NorbeVo.View.NorbeVoForm));
            this.axIsyIfc1 = new AxDravaVo.AxIsyIfc();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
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
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.axIsyIfc1)).BeginInit();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // axIsyIfc1
            // 
            this.axIsyIfc1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axIsyIfc1.Enabled = true;
            this.axIsyIfc1.Location = new System.Drawing.Point(0, 0);
            this.axIsyIfc1.Name = "axIsyIfc1";
            this.axIsyIfc1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axIsyIfc1.OcxState")));
            this.axIsyIfc1.Size = new System.Drawing.Size(489, 495);
            this.axIsyIfc1.TabIndex = 0;
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
            this.plotShowHidden,
            this.toolStripButton1});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(489, 25);
            this.toolStrip2.TabIndex = 1;
            this.toolStrip2.Text = "toolStrip2";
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
            this.plotShowTooltip.Text = "toolStripButton1";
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
            this.plotShowStatusbar.Text = "toolStripButton1";
            this.plotShowStatusbar.ToolTipText = "Show status bar";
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
            this.plotHideSelected.Text = "toolStripButton1";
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
            this.plotShowHidden.Text = "toolStripButton1";
            this.plotShowHidden.ToolTipText = "Show all hidden objects";
            this.plotShowHidden.Click += new System.EventHandler(this.plotShowHidden_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "Save";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // NorbeVoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip2);
            this.Controls.Add(this.axIsyIfc1);
            this.Name = "NorbeVo";
            this.Size = new System.Drawing.Size(489, 495);
            ((System.ComponentModel.ISupportInitialize)(this.axIsyIfc1)).EndInit();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
	    
        }

        #endregion

        private AxDravaVo.AxIsyIfc axIsyIfc1;
        private ToolStrip toolStrip2;
        private ToolStripButton plotHome;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton plotWireFrame;
        private ToolStripButton plotTransparent;
        private ToolStripButton plotSolid;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton plotAnimate;
        private ToolStripButton plotClickRotate2;
        private ToolStripButton plotModelSelectionRotate2;
        private ToolStripButton plotGotoPost;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton plotShowSpaces;
        private ToolStripButton plotShowTooltip;
        private ToolStripButton plotShowStatusbar;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton plotUseOffset;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton plotHideSelected;
        private ToolStripButton plotShowHidden;
        private ToolStripButton toolStripButton1;


    }
}
