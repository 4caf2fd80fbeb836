namespace RentalModule.View
{
	 partial class InvoiceList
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
				if(disposing && (components != null))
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
				DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
				this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
				this.gridControl1 = new DevExpress.XtraGrid.GridControl();
				this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
				this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
				this.topPanel = new DevExpress.XtraEditors.PanelControl();
				this.accountingYearText = new DevExpress.XtraEditors.TextEdit();
				this.accountingPeriodLookUp = new DevExpress.XtraEditors.LookUpEdit();
				this.accountingPeriodLabel = new DevExpress.XtraEditors.LabelControl();
				this.accountingYearLabel = new DevExpress.XtraEditors.LabelControl();
				this.executeInvoicingButton = new DevExpress.XtraEditors.SimpleButton();
				this.filterGroup = new DevExpress.XtraEditors.GroupControl();
				this.costCenterLookUp = new DevExpress.XtraEditors.LookUpEdit();
				this.costCenterLabel = new DevExpress.XtraEditors.LabelControl();
				this.caseHandlerLookUp = new DevExpress.XtraEditors.LookUpEdit();
				this.caseHandlerLabel = new DevExpress.XtraEditors.LabelControl();
				((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
				this.panelControl1.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)(this.topPanel)).BeginInit();
				this.topPanel.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)(this.accountingYearText.Properties)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.accountingPeriodLookUp.Properties)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.filterGroup)).BeginInit();
				this.filterGroup.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)(this.costCenterLookUp.Properties)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.caseHandlerLookUp.Properties)).BeginInit();
				this.SuspendLayout();
				// 
				// gridView2
				// 
				this.gridView2.GridControl = this.gridControl1;
				this.gridView2.Name = "gridView2";
				// 
				// gridControl1
				// 
				this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
				gridLevelNode1.LevelTemplate = this.gridView2;
				gridLevelNode1.RelationName = "Level1";
				this.gridControl1.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
				gridLevelNode1});
				this.gridControl1.Location = new System.Drawing.Point(2, 112);
				this.gridControl1.MainView = this.gridView1;
				this.gridControl1.Name = "gridControl1";
				this.gridControl1.Size = new System.Drawing.Size(1732, 690);
				this.gridControl1.TabIndex = 1;
				this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
				this.gridView1,
				this.gridView2});
				this.gridControl1.DoubleClick += new System.EventHandler(this.gridControl1_DoubleClick);
				this.gridControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridControl1_MouseDown);
				// 
				// gridView1
				// 
				this.gridView1.GridControl = this.gridControl1;
				this.gridView1.Name = "gridView1";
				this.gridView1.OptionsMenu.ShowConditionalFormattingItem = true;
				this.gridView1.OptionsMenu.ShowGroupSummaryEditorItem = true;
				this.gridView1.OptionsSelection.MultiSelect = true;
				this.gridView1.OptionsView.ColumnAutoWidth = false;
				this.gridView1.OptionsView.ShowFooter = true;
				this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
				this.gridView1.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gridView1_RowCellStyle);
				this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView1_ShowingEditor);
				this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanged);
				// 
				// panelControl1
				// 
				this.panelControl1.Controls.Add(this.gridControl1);
				this.panelControl1.Controls.Add(this.topPanel);
				this.panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
				this.panelControl1.Location = new System.Drawing.Point(0, 0);
				this.panelControl1.Name = "panelControl1";
				this.panelControl1.Size = new System.Drawing.Size(1736, 804);
				this.panelControl1.TabIndex = 0;
				// 
				// topPanel
				// 
				this.topPanel.Controls.Add(this.accountingYearText);
				this.topPanel.Controls.Add(this.accountingPeriodLookUp);
				this.topPanel.Controls.Add(this.accountingPeriodLabel);
				this.topPanel.Controls.Add(this.accountingYearLabel);
				this.topPanel.Controls.Add(this.executeInvoicingButton);
				this.topPanel.Controls.Add(this.filterGroup);
				this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
				this.topPanel.Location = new System.Drawing.Point(2, 2);
				this.topPanel.Name = "topPanel";
				this.topPanel.Size = new System.Drawing.Size(1732, 110);
				this.topPanel.TabIndex = 16;
				// 
				// accountingYearText
				// 
				this.accountingYearText.Location = new System.Drawing.Point(370, 55);
				this.accountingYearText.Name = "accountingYearText";
				this.accountingYearText.Properties.Mask.EditMask = "d";
				this.accountingYearText.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
				this.accountingYearText.Properties.MaxLength = 4;
				this.accountingYearText.Size = new System.Drawing.Size(110, 20);
				this.accountingYearText.TabIndex = 20;
				// 
				// accountingPeriodLookUp
				// 
				this.accountingPeriodLookUp.Location = new System.Drawing.Point(370, 80);
				this.accountingPeriodLookUp.Name = "accountingPeriodLookUp";
				this.accountingPeriodLookUp.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
				this.accountingPeriodLookUp.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
				this.accountingPeriodLookUp.Properties.NullText = "";
				this.accountingPeriodLookUp.Size = new System.Drawing.Size(110, 20);
				this.accountingPeriodLookUp.TabIndex = 19;
				// 
				// accountingPeriodLabel
				// 
				this.accountingPeriodLabel.Location = new System.Drawing.Point(270, 83);
				this.accountingPeriodLabel.Name = "accountingPeriodLabel";
				this.accountingPeriodLabel.Size = new System.Drawing.Size(90, 13);
				this.accountingPeriodLabel.TabIndex = 18;
				this.accountingPeriodLabel.Text = "Accounting period:";
				// 
				// accountingYearLabel
				// 
				this.accountingYearLabel.Location = new System.Drawing.Point(270, 58);
				this.accountingYearLabel.Name = "accountingYearLabel";
				this.accountingYearLabel.Size = new System.Drawing.Size(82, 13);
				this.accountingYearLabel.TabIndex = 17;
				this.accountingYearLabel.Text = "Accounting year:";
				// 
				// executeInvoicingButton
				// 
				this.executeInvoicingButton.Location = new System.Drawing.Point(270, 15);
				this.executeInvoicingButton.Name = "executeInvoicingButton";
				this.executeInvoicingButton.Size = new System.Drawing.Size(210, 30);
				this.executeInvoicingButton.TabIndex = 16;
				this.executeInvoicingButton.Text = "Execute invoicing of approved vouchers";
				// 
				// filterGroup
				// 
				this.filterGroup.Controls.Add(this.costCenterLookUp);
				this.filterGroup.Controls.Add(this.costCenterLabel);
				this.filterGroup.Controls.Add(this.caseHandlerLookUp);
				this.filterGroup.Controls.Add(this.caseHandlerLabel);
				this.filterGroup.Location = new System.Drawing.Point(5, 5);
				this.filterGroup.Name = "filterGroup";
				this.filterGroup.Size = new System.Drawing.Size(240, 100);
				this.filterGroup.TabIndex = 15;
				this.filterGroup.Text = "Filtering of list";
				// 
				// costCenterLookUp
				// 
				this.costCenterLookUp.Location = new System.Drawing.Point(96, 50);
				this.costCenterLookUp.Name = "costCenterLookUp";
				this.costCenterLookUp.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
				this.costCenterLookUp.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
				this.costCenterLookUp.Properties.NullText = "";
				this.costCenterLookUp.Size = new System.Drawing.Size(129, 20);
				this.costCenterLookUp.TabIndex = 15;
				// 
				// costCenterLabel
				// 
				this.costCenterLabel.Location = new System.Drawing.Point(10, 53);
				this.costCenterLabel.Name = "costCenterLabel";
				this.costCenterLabel.Size = new System.Drawing.Size(60, 13);
				this.costCenterLabel.TabIndex = 16;
				this.costCenterLabel.Text = "Cost center:";
				// 
				// caseHandlerLookUp
				// 
				this.caseHandlerLookUp.Location = new System.Drawing.Point(95, 25);
				this.caseHandlerLookUp.Name = "caseHandlerLookUp";
				this.caseHandlerLookUp.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
				this.caseHandlerLookUp.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
				this.caseHandlerLookUp.Properties.NullText = "";
				this.caseHandlerLookUp.Size = new System.Drawing.Size(130, 20);
				this.caseHandlerLookUp.TabIndex = 12;
				// 
				// caseHandlerLabel
				// 
				this.caseHandlerLabel.Location = new System.Drawing.Point(10, 28);
				this.caseHandlerLabel.Name = "caseHandlerLabel";
				this.caseHandlerLabel.Size = new System.Drawing.Size(67, 13);
				this.caseHandlerLabel.TabIndex = 14;
				this.caseHandlerLabel.Text = "Case handler:";
				// 
				// InvoiceList
				// 
				this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.Controls.Add(this.panelControl1);
				this.Name = "InvoiceList";
				this.Size = new System.Drawing.Size(1736, 804);
				((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
				this.panelControl1.ResumeLayout(false);
				((System.ComponentModel.ISupportInitialize)(this.topPanel)).EndInit();
				this.topPanel.ResumeLayout(false);
				this.topPanel.PerformLayout();
				((System.ComponentModel.ISupportInitialize)(this.accountingYearText.Properties)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.accountingPeriodLookUp.Properties)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.filterGroup)).EndInit();
				this.filterGroup.ResumeLayout(false);
				this.filterGroup.PerformLayout();
				((System.ComponentModel.ISupportInitialize)(this.costCenterLookUp.Properties)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.caseHandlerLookUp.Properties)).EndInit();
				this.ResumeLayout(false);

		  }

		  #endregion

		  private DevExpress.XtraEditors.PanelControl panelControl1;
		  private DevExpress.XtraGrid.GridControl gridControl1;
		  private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		  private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
		  private DevExpress.XtraEditors.GroupControl filterGroup;
		  private DevExpress.XtraEditors.LookUpEdit costCenterLookUp;
		  private DevExpress.XtraEditors.LabelControl costCenterLabel;
		  private DevExpress.XtraEditors.LookUpEdit caseHandlerLookUp;
		  private DevExpress.XtraEditors.LabelControl caseHandlerLabel;
		  private DevExpress.XtraEditors.PanelControl topPanel;
		  private DevExpress.XtraEditors.SimpleButton executeInvoicingButton;
		  private DevExpress.XtraEditors.TextEdit accountingYearText;
		  private DevExpress.XtraEditors.LookUpEdit accountingPeriodLookUp;
		  private DevExpress.XtraEditors.LabelControl accountingPeriodLabel;
		  private DevExpress.XtraEditors.LabelControl accountingYearLabel;
	 }
}
