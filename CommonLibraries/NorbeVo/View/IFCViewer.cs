/*
 * Hosts an ActiveX model viewer under a 25-pixel toolbar of DevExpress buttons and lets the
 * toolbar drive it. The viewer's properties hold all the state. Each check button mirrors one 0/1
 * integer flag, three of them mirror RenderMode as a mutually exclusive group, and plain buttons
 * call one viewer command each. InitializeComponent must run first because it creates the controls
 * and wires every handler, and only then does the constructor copy the viewer's flags onto the
 * buttons. The viewer is not docked, so the owner must call DoResize to fit it below the toolbar.
 */
using DevExpress.XtraEditors;
using DravaVo;
using System;
using System.ComponentModel;

namespace CommonLibraries.NorbeVo.View
{
    public partial class IFCViewer : XtraUserControl
    {
        private IContainer components = null;

        private PanelControl panelControl2;
        /// <summary>
        /// Created in InitializeComponent and given its saved initial properties from the OcxState
        /// resource, which are the values the constructor reads to set the buttons.
        /// </summary>
        private AxDravaVo.AxIsyIfc axIsyIfc1;

        #region Buttons
        /// <summary>
        /// Each button is 25 by 25 and sits at x = 25 times its place in the row, from Home at 0 to
        /// Measure at 325, all on the toolbar panel.
        /// </summary>
        private CheckButton plotMeasureBtn;
        private SimpleButton plotShowHiddenBtn;
        private SimpleButton plotHideSelectedBtn;
        private CheckButton plotUseOffsetBtn;
        private CheckButton plotShowTooltipBtn;
        private CheckButton plotShowSpacesBtn;
        private CheckButton plotGotoPostBtn;
        private CheckButton plotModelSelectionRotate2Btn;
        private CheckButton plotRotate2Btn;
        private CheckButton plotAnimateBtn;
        private CheckButton PlotSolidBtn;
        private CheckButton plotTransparentBtn;
        private CheckButton plotWIreFrameBtn;
        private SimpleButton plotHomeBtn;
        #endregion

        public IFCViewer()
        {
            this.InitializeComponent();

            // Handlers are already wired by InitializeComponent, so each Checked assignment here
            // fires its handler. The handler writes the same value back to the control, so the
            // state is unchanged.
            plotAnimateBtn.Checked = axIsyIfc1.AnimateGoto == 1;
            // RenderMode holds one value, so at most one of these three buttons ends up checked;
            // if it matches none of them, all three stay unchecked.
            plotWIreFrameBtn.Checked = axIsyIfc1.RenderMode == plotRenderMode.wireFrameMode;
            plotTransparentBtn.Checked = axIsyIfc1.RenderMode == plotRenderMode.transparentMode;
            PlotSolidBtn.Checked = axIsyIfc1.RenderMode == plotRenderMode.solidMode;

            // Both rotate flags are forced off, and their buttons start unchecked to match.
            axIsyIfc1.ClickRotate2 = 0;
            axIsyIfc1.ModelSelectionRotate2 = 0;
            // Tooltips are forced on before the tooltip button reads the flag, so that button
            // starts checked.
            axIsyIfc1.ShowTooltip = 1;

            plotGotoPostBtn.Checked = axIsyIfc1.ModelSelectionGotoOwner == 1;
            plotShowSpacesBtn.Checked = axIsyIfc1.RenderSpaces == 1;
            plotShowTooltipBtn.Checked = axIsyIfc1.ShowTooltip == 1;
            plotUseOffsetBtn.Checked = axIsyIfc1.UseModelTranslations == 1;
            plotMeasureBtn.Checked = axIsyIfc1.MeasureMode == 1;
        }

        /// <summary>
        /// Hands the display list straight to the ActiveX viewer.
        /// </summary>
        public void SetDisplayList(StepDisplayList displaylist)
        {
            axIsyIfc1.SetDisplayList(displaylist);
        }

        /// <summary>
        /// Nothing in this control calls DoResize, so the owner must call it when the size changes;
        /// otherwise the viewer keeps its designer size of 1327 by 499. At the designer size of
        /// 1346 by 545, the viewer gets the bounds (0, 25, 1346, 520).
        /// </summary>
        public void DoResize()
        {
            // The 25 pixels are the toolbar height (panelControl2 is docked at the top, 25 high).
            // If Height is below 25, the viewer height becomes negative.
            axIsyIfc1.SetBounds(0, 25, Width, Height - 25);
        }

        private void plotHomeBtn_Click(object sender, EventArgs e)
        {
            axIsyIfc1.Home();
        }

        /// <summary>
        /// A render-mode button can't be turned off by clicking it again: the else branch re-reads
        /// RenderMode, which still holds this mode, and checks the button back. Only choosing
        /// another mode clears it, as with radio buttons.
        /// </summary>
        private void plotWIreFrameBtn_CheckedChanged(object sender, EventArgs e)
        {
            // RenderMode is set before the other two buttons are unchecked. Their handlers then
            // compare against the new mode and stay unchecked; in the reverse order they would
            // check themselves again.
            if(plotWIreFrameBtn.Checked)
            {
                axIsyIfc1.RenderMode = plotRenderMode.wireFrameMode;
                plotTransparentBtn.Checked = false;
                PlotSolidBtn.Checked = false;
            }
            else
                plotWIreFrameBtn.Checked = axIsyIfc1.RenderMode == plotRenderMode.wireFrameMode;
        }

        private void plotTransparentBtn_CheckedChanged(object sender, EventArgs e)
        {
            // Same rule as the wireframe handler: set the mode first, then clear the other two
            // buttons.
            if(plotTransparentBtn.Checked)
            {
                axIsyIfc1.RenderMode = plotRenderMode.transparentMode;
                // Example: with solid showing, clicking this button sets RenderMode to
                // transparent. Unchecking the solid button then runs its handler, whose else
                // branch finds RenderMode is not solid and leaves it unchecked.
                plotWIreFrameBtn.Checked = false;
                PlotSolidBtn.Checked = false;
            }
            else
                plotTransparentBtn.Checked = axIsyIfc1.RenderMode == plotRenderMode.transparentMode;
        }

        /// <summary>
        /// Same rule as the wireframe handler: set the mode first, then clear the other two
        /// buttons.
        /// </summary>
        private void PlotSolidBtn_CheckedChanged(object sender, EventArgs e)
        {
            if(PlotSolidBtn.Checked)
            {
                axIsyIfc1.RenderMode = plotRenderMode.solidMode;
                plotWIreFrameBtn.Checked = false;
                plotTransparentBtn.Checked = false;
            }
            else
                PlotSolidBtn.Checked = axIsyIfc1.RenderMode == plotRenderMode.solidMode;
        }

        /// <summary>
        /// The control's flags are ints, with 1 for on and 0 for off, not bools.
        /// </summary>
        private void plotAnimateBtn_CheckedChanged(object sender, EventArgs e)
        {
            if(plotAnimateBtn.Checked)
                axIsyIfc1.AnimateGoto = 1;
            else
                axIsyIfc1.AnimateGoto = 0;
        }

        private void plotRotate2Btn_CheckedChanged(object sender, EventArgs e)
        {
            // Unlike the render-mode handlers, these toggles write the button's state straight to
            // the flag and never read it back.
            if(plotRotate2Btn.Checked)
                axIsyIfc1.ClickRotate2 = 1;
            else
                axIsyIfc1.ClickRotate2 = 0;
        }

        private void plotModelSelectionRotate2Btn_CheckedChanged(object sender, EventArgs e)
        {
            if(plotModelSelectionRotate2Btn.Checked)
                axIsyIfc1.ModelSelectionRotate2 = 1;
            else
                axIsyIfc1.ModelSelectionRotate2 = 0;
        }

        private void plotGotoPostBtn_CheckedChanged(object sender, EventArgs e)
        {
            if(plotGotoPostBtn.Checked)
                axIsyIfc1.ModelSelectionGotoOwner = 1;
            else
                axIsyIfc1.ModelSelectionGotoOwner = 0;
        }

        private void plotShowSpacesBtn_CheckedChanged(object sender, EventArgs e)
        {
            if(plotShowSpacesBtn.Checked)
                axIsyIfc1.RenderSpaces = 1;
            else
                axIsyIfc1.RenderSpaces = 0;
        }

        private void plotShowTooltipBtn_CheckedChanged(object sender, EventArgs e)
        {
            if(plotShowTooltipBtn.Checked)
                axIsyIfc1.ShowTooltip = 1;
            else
                axIsyIfc1.ShowTooltip = 0;
        }

        private void plotUseOffsetBtn_CheckedChanged(object sender, EventArgs e)
        {
            if(plotUseOffsetBtn.Checked)
                axIsyIfc1.UseModelTranslations = 1;
            else
                axIsyIfc1.UseModelTranslations = 0;
        }

        /// <summary>
        /// The plain buttons forward one command each to the viewer and keep no state, so nothing
        /// here needs syncing.
        /// </summary>
        private void plotHideSelectedBtn_Click(object sender, EventArgs e)
        {
            axIsyIfc1.HideSelected();
        }

        private void plotShowHiddenBtn_Click(object sender, EventArgs e)
        {
            axIsyIfc1.ShowAllHidden();
        }

        private void plotMeasureBtn_CheckedChanged(object sender, EventArgs e)
        {
            if(plotMeasureBtn.Checked)
                axIsyIfc1.MeasureMode = 1;
            else
                axIsyIfc1.MeasureMode = 0;
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer adds components to it, so nothing extra is
            // disposed here.
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call also disposes the child controls, the ActiveX viewer among them.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Handlers are attached here while the buttons are still unchecked, so the constructor's
        /// later syncing runs through them. Each BeginInit and SuspendLayout is paired with an
        /// EndInit and ResumeLayout at the end, so the viewer and the panel apply their settings
        /// once, after all of them are set.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IFCViewer));
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();

            this.plotMeasureBtn = new DevExpress.XtraEditors.CheckButton();
            this.plotShowHiddenBtn = new DevExpress.XtraEditors.SimpleButton();
            this.plotHideSelectedBtn = new DevExpress.XtraEditors.SimpleButton();
            this.plotUseOffsetBtn = new DevExpress.XtraEditors.CheckButton();
            this.plotShowTooltipBtn = new DevExpress.XtraEditors.CheckButton();
            this.plotShowSpacesBtn = new DevExpress.XtraEditors.CheckButton();
            this.plotGotoPostBtn = new DevExpress.XtraEditors.CheckButton();
            this.plotModelSelectionRotate2Btn = new DevExpress.XtraEditors.CheckButton();
            this.plotRotate2Btn = new DevExpress.XtraEditors.CheckButton();
            this.plotAnimateBtn = new DevExpress.XtraEditors.CheckButton();
            this.PlotSolidBtn = new DevExpress.XtraEditors.CheckButton();
            this.plotTransparentBtn = new DevExpress.XtraEditors.CheckButton();
            this.plotWIreFrameBtn = new DevExpress.XtraEditors.CheckButton();
            this.plotHomeBtn = new DevExpress.XtraEditors.SimpleButton();
            this.axIsyIfc1 = new AxDravaVo.AxIsyIfc();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axIsyIfc1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.plotMeasureBtn);
            this.panelControl2.Controls.Add(this.plotShowHiddenBtn);
            this.panelControl2.Controls.Add(this.plotHideSelectedBtn);
            this.panelControl2.Controls.Add(this.plotUseOffsetBtn);
            this.panelControl2.Controls.Add(this.plotShowTooltipBtn);
            this.panelControl2.Controls.Add(this.plotShowSpacesBtn);
            this.panelControl2.Controls.Add(this.plotGotoPostBtn);
            this.panelControl2.Controls.Add(this.plotModelSelectionRotate2Btn);
            this.panelControl2.Controls.Add(this.plotRotate2Btn);
            this.panelControl2.Controls.Add(this.plotAnimateBtn);
            this.panelControl2.Controls.Add(this.PlotSolidBtn);
            this.panelControl2.Controls.Add(this.plotTransparentBtn);
            this.panelControl2.Controls.Add(this.plotWIreFrameBtn);
            this.panelControl2.Controls.Add(this.plotHomeBtn);
            this.panelControl2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl2.Location = new System.Drawing.Point(0, 0);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new System.Drawing.Size(1346, 25);
            this.panelControl2.TabIndex = 5;
            // 
            // plotMeasureBtn
            // 
            this.plotMeasureBtn.Location = new System.Drawing.Point(325, 0);
            this.plotMeasureBtn.Name = "plotMeasureBtn";
            this.plotMeasureBtn.Size = new System.Drawing.Size(25, 25);
            this.plotMeasureBtn.TabIndex = 15;
            this.plotMeasureBtn.Text = "Mål";
            this.plotMeasureBtn.ToolTip = "Use model offset";
            this.plotMeasureBtn.CheckedChanged += new System.EventHandler(this.plotMeasureBtn_CheckedChanged);
            // 
            // plotShowHiddenBtn
            // 
            this.plotShowHiddenBtn.Image = ((System.Drawing.Image)(resources.GetObject("plotShowHiddenBtn.Image")));
            this.plotShowHiddenBtn.Location = new System.Drawing.Point(300, 0);
            this.plotShowHiddenBtn.Name = "plotShowHiddenBtn";
            this.plotShowHiddenBtn.Size = new System.Drawing.Size(25, 25);
            this.plotShowHiddenBtn.TabIndex = 14;
            this.plotShowHiddenBtn.ToolTip = "Show all hidden objects";
            this.plotShowHiddenBtn.Click += new System.EventHandler(this.plotShowHiddenBtn_Click);
            // 
            // plotHideSelectedBtn
            // 
            this.plotHideSelectedBtn.Image = ((System.Drawing.Image)(resources.GetObject("plotHideSelectedBtn.Image")));
            this.plotHideSelectedBtn.Location = new System.Drawing.Point(275, 0);
            this.plotHideSelectedBtn.Name = "plotHideSelectedBtn";
            this.plotHideSelectedBtn.Size = new System.Drawing.Size(25, 25);
            this.plotHideSelectedBtn.TabIndex = 13;
            this.plotHideSelectedBtn.ToolTip = "Hide selected objects";
            this.plotHideSelectedBtn.Click += new System.EventHandler(this.plotHideSelectedBtn_Click);
            // 
            // plotUseOffsetBtn
            // 
            this.plotUseOffsetBtn.Image = ((System.Drawing.Image)(resources.GetObject("plotUseOffsetBtn.Image")));
            this.plotUseOffsetBtn.Location = new System.Drawing.Point(250, 0);
            this.plotUseOffsetBtn.Name = "plotUseOffsetBtn";
            this.plotUseOffsetBtn.Size = new System.Drawing.Size(25, 25);
            this.plotUseOffsetBtn.TabIndex = 12;
            this.plotUseOffsetBtn.ToolTip = "Use model offset";
            this.plotUseOffsetBtn.CheckedChanged += new System.EventHandler(this.plotUseOffsetBtn_CheckedChanged);
            // 
            // plotShowTooltipBtn
            // 
            this.plotShowTooltipBtn.Image = ((System.Drawing.Image)(resources.GetObject("plotShowTooltipBtn.Image")));
            this.plotShowTooltipBtn.Location = new System.Drawing.Point(225, 0);
            this.plotShowTooltipBtn.Name = "plotShowTooltipBtn";
            this.plotShowTooltipBtn.Size = new System.Drawing.Size(25, 25);
            this.plotShowTooltipBtn.TabIndex = 11;
            this.plotShowTooltipBtn.ToolTip = "Show tooltip";
            this.plotShowTooltipBtn.CheckedChanged += new System.EventHandler(this.plotShowTooltipBtn_CheckedChanged);
            // 
            // plotShowSpacesBtn
            // 
            this.plotShowSpacesBtn.Image = ((System.Drawing.Image)(resources.GetObject("plotShowSpacesBtn.Image")));
            this.plotShowSpacesBtn.Location = new System.Drawing.Point(200, 0);
            this.plotShowSpacesBtn.Name = "plotShowSpacesBtn";
            this.plotShowSpacesBtn.Size = new System.Drawing.Size(25, 25);
            this.plotShowSpacesBtn.TabIndex = 10;
            this.plotShowSpacesBtn.ToolTip = "Show (selected) spaces";
            this.plotShowSpacesBtn.CheckedChanged += new System.EventHandler(this.plotShowSpacesBtn_CheckedChanged);
            // 
            // plotGotoPostBtn
            // 
            this.plotGotoPostBtn.Image = ((System.Drawing.Image)(resources.GetObject("plotGotoPostBtn.Image")));
            this.plotGotoPostBtn.Location = new System.Drawing.Point(175, 0);
            this.plotGotoPostBtn.Name = "plotGotoPostBtn";
            this.plotGotoPostBtn.Size = new System.Drawing.Size(25, 25);
            this.plotGotoPostBtn.TabIndex = 9;
            this.plotGotoPostBtn.ToolTip = "Goto post on selection";
            this.plotGotoPostBtn.CheckedChanged += new System.EventHandler(this.plotGotoPostBtn_CheckedChanged);
            // 
            // plotModelSelectionRotate2Btn
            // 
            this.plotModelSelectionRotate2Btn.Image = ((System.Drawing.Image)(resources.GetObject("plotModelSelectionRotate2Btn.Image")));
            this.plotModelSelectionRotate2Btn.Location = new System.Drawing.Point(150, 0);
            this.plotModelSelectionRotate2Btn.Name = "plotModelSelectionRotate2Btn";
            this.plotModelSelectionRotate2Btn.Size = new System.Drawing.Size(25, 25);
            this.plotModelSelectionRotate2Btn.TabIndex = 8;
            this.plotModelSelectionRotate2Btn.ToolTip = "Zoom/rotate to object on selection";
            this.plotModelSelectionRotate2Btn.CheckedChanged += new System.EventHandler(this.plotModelSelectionRotate2Btn_CheckedChanged);
            // 
            // plotRotate2Btn
            // 
            this.plotRotate2Btn.Image = ((System.Drawing.Image)(resources.GetObject("plotRotate2Btn.Image")));
            this.plotRotate2Btn.Location = new System.Drawing.Point(125, 0);
            this.plotRotate2Btn.Name = "plotRotate2Btn";
            this.plotRotate2Btn.Size = new System.Drawing.Size(25, 25);
            this.plotRotate2Btn.TabIndex = 7;
            this.plotRotate2Btn.ToolTip = "Zoom to object on click";
            this.plotRotate2Btn.CheckedChanged += new System.EventHandler(this.plotRotate2Btn_CheckedChanged);
            // 
            // plotAnimateBtn
            // 
            this.plotAnimateBtn.Image = ((System.Drawing.Image)(resources.GetObject("plotAnimateBtn.Image")));
            this.plotAnimateBtn.Location = new System.Drawing.Point(100, 0);
            this.plotAnimateBtn.Name = "plotAnimateBtn";
            this.plotAnimateBtn.Size = new System.Drawing.Size(25, 25);
            this.plotAnimateBtn.TabIndex = 6;
            this.plotAnimateBtn.ToolTip = "Animate";
            this.plotAnimateBtn.CheckedChanged += new System.EventHandler(this.plotAnimateBtn_CheckedChanged);
            // 
            // PlotSolidBtn
            // 
            this.PlotSolidBtn.Image = ((System.Drawing.Image)(resources.GetObject("PlotSolidBtn.Image")));
            this.PlotSolidBtn.Location = new System.Drawing.Point(75, 0);
            this.PlotSolidBtn.Name = "PlotSolidBtn";
            this.PlotSolidBtn.Size = new System.Drawing.Size(25, 25);
            this.PlotSolidBtn.TabIndex = 5;
            this.PlotSolidBtn.ToolTip = "Solid";
            this.PlotSolidBtn.CheckedChanged += new System.EventHandler(this.PlotSolidBtn_CheckedChanged);
            // 
            // plotTransparentBtn
            // 
            this.plotTransparentBtn.Image = ((System.Drawing.Image)(resources.GetObject("plotTransparentBtn.Image")));
            this.plotTransparentBtn.Location = new System.Drawing.Point(50, 0);
            this.plotTransparentBtn.Name = "plotTransparentBtn";
            this.plotTransparentBtn.Size = new System.Drawing.Size(25, 25);
            this.plotTransparentBtn.TabIndex = 4;
            this.plotTransparentBtn.ToolTip = "Transparent";
            this.plotTransparentBtn.CheckedChanged += new System.EventHandler(this.plotTransparentBtn_CheckedChanged);
            // 
            // plotWIreFrameBtn
            // 
            this.plotWIreFrameBtn.Image = ((System.Drawing.Image)(resources.GetObject("plotWIreFrameBtn.Image")));
            this.plotWIreFrameBtn.Location = new System.Drawing.Point(25, 0);
            this.plotWIreFrameBtn.Name = "plotWIreFrameBtn";
            this.plotWIreFrameBtn.Size = new System.Drawing.Size(25, 25);
            this.plotWIreFrameBtn.TabIndex = 3;
            this.plotWIreFrameBtn.ToolTip = "Wireframe";
            this.plotWIreFrameBtn.CheckedChanged += new System.EventHandler(this.plotWIreFrameBtn_CheckedChanged);
            // 
            // plotHomeBtn
            // 
            this.plotHomeBtn.Image = ((System.Drawing.Image)(resources.GetObject("plotHomeBtn.Image")));
            this.plotHomeBtn.Location = new System.Drawing.Point(0, 0);
            this.plotHomeBtn.Name = "plotHomeBtn";
            this.plotHomeBtn.Size = new System.Drawing.Size(25, 25);
            this.plotHomeBtn.TabIndex = 0;
            this.plotHomeBtn.ToolTip = "Home";
            this.plotHomeBtn.Click += new System.EventHandler(this.plotHomeBtn_Click);
            // 
            // axIsyIfc1
            // 
            this.axIsyIfc1.Enabled = true;
            this.axIsyIfc1.Location = new System.Drawing.Point(3, 31);
            this.axIsyIfc1.Name = "axIsyIfc1";
            this.axIsyIfc1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axIsyIfc1.OcxState")));
            this.axIsyIfc1.Size = new System.Drawing.Size(1327, 499);
            this.axIsyIfc1.TabIndex = 6;
            // 
            // IFCViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.axIsyIfc1);
            this.Controls.Add(this.panelControl2);
            this.Name = "IFCViewer";
            this.Size = new System.Drawing.Size(1346, 545);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axIsyIfc1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
