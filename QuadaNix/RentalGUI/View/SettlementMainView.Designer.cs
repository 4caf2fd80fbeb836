namespace QuadaNix.RentalGUI.View
{
    partial class SettlementMainView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private System.Windows.Forms.BindingSource propertySettlementBindingSource;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colAccountedForProperty;
        private DevExpress.XtraGrid.Columns.GridColumn colAccountedForBuildings;
        private DevExpress.XtraGrid.Columns.GridColumn colProCode;
        private DevExpress.XtraGrid.Columns.GridColumn colProName;
        private DevExpress.XtraGrid.Columns.GridColumn colProBldCode;
        private DevExpress.XtraGrid.Columns.GridColumn colProBldName;
        private DevExpress.XtraGrid.Columns.GridColumn colAccount;
        private DevExpress.XtraGrid.Columns.GridColumn colSettlementAccount;
        private DevExpress.XtraGrid.Columns.GridColumn colIncurredAmountForProperty;
        private DevExpress.XtraGrid.Columns.GridColumn colSettlementAmount;
        private DevExpress.XtraGrid.Columns.GridColumn colManagementCostId;
        private DevExpress.XtraGrid.Columns.GridColumn colIncurredAmountForBuildings;
        private DevExpress.XtraGrid.Columns.GridColumn colAccountName;
        private DevExpress.XtraGrid.Columns.GridColumn colSettlementAccountName;
        private DevExpress.XtraEditors.MRUEdit accountPeriodMruEdit;
        private DevExpress.XtraEditors.LabelControl periodLabelControl;
        private DevExpress.XtraEditors.CheckedComboBoxEdit costPlaceCheckedComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl costPlaneLabelControl;
        private DevExpress.XtraEditors.SimpleButton settlementButton;
        private DevExpress.XtraEditors.GroupControl summaryGroupControl;
        private DevExpress.XtraEditors.TextEdit noOfFinishedTextEdit;
        private DevExpress.XtraEditors.LabelControl numberFinishedLabelControl;
        private DevExpress.XtraEditors.LabelControl numberRemaninglabelControl;
        private DevExpress.XtraEditors.GroupControl groupFilter;
        private DevExpress.XtraEditors.TextEdit noOfRemainingTextEdit;
        private DevExpress.XtraGrid.Columns.GridColumn colSettlementApproved;
        private DevExpress.XtraGrid.Columns.GridColumn colSettlementApprovedBy;
        private DevExpress.XtraGrid.Columns.GridColumn colSettlementApprovedDate;
        private DevExpress.XtraEditors.LabelControl showFinishedLabelControl;
        private DevExpress.XtraEditors.CheckEdit showSettledCheckEdit;
        private DevExpress.XtraEditors.SimpleButton exportToXlsButton;
        private DevExpress.XtraGrid.Columns.GridColumn colIncurredAmountForLandProperties;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettlementMainView));
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.exportToXlsButton = new DevExpress.XtraEditors.SimpleButton();
            this.summaryGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.noOfRemainingTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.noOfFinishedTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.numberFinishedLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.numberRemaninglabelControl = new DevExpress.XtraEditors.LabelControl();
            this.groupFilter = new DevExpress.XtraEditors.GroupControl();
            this.showFinishedLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.showSettledCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.periodLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.accountPeriodMruEdit = new DevExpress.XtraEditors.MRUEdit();
            this.costPlaneLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.costPlaceCheckedComboBoxEdit = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.settlementButton = new DevExpress.XtraEditors.SimpleButton();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.propertySettlementBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colAccountedForProperty = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAccountedForBuildings = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProBldCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProBldName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAccountName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAccount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSettlementAccount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIncurredAmountForProperty = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIncurredAmountForBuildings = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIncurredAmountForLandProperties = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSettlementAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSettlementAccountName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colManagementCostId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSettlementApproved = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSettlementApprovedBy = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSettlementApprovedDate = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.summaryGroupControl)).BeginInit();
            this.summaryGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.noOfRemainingTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.noOfFinishedTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupFilter)).BeginInit();
            this.groupFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.showSettledCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.accountPeriodMruEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.costPlaceCheckedComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertySettlementBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.exportToXlsButton);
            this.panelControl1.Controls.Add(this.summaryGroupControl);
            this.panelControl1.Controls.Add(this.groupFilter);
            this.panelControl1.Controls.Add(this.settlementButton);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(1985, 132);
            this.panelControl1.TabIndex = 0;
            // 
            // exportToXlsButton
            // 
            this.exportToXlsButton.Location = new System.Drawing.Point(665, 86);
            this.exportToXlsButton.Name = "exportToXlsButton";
            this.exportToXlsButton.Size = new System.Drawing.Size(219, 40);
            this.exportToXlsButton.TabIndex = 14;
            this.exportToXlsButton.Text = "Eksporter til excel";
            this.exportToXlsButton.Click += new System.EventHandler(this.exportToXlsButton_Click);
            // 
            // summaryGroupControl
            // 
            this.summaryGroupControl.Controls.Add(this.noOfRemainingTextEdit);
            this.summaryGroupControl.Controls.Add(this.noOfFinishedTextEdit);
            this.summaryGroupControl.Controls.Add(this.numberFinishedLabelControl);
            this.summaryGroupControl.Controls.Add(this.numberRemaninglabelControl);
            this.summaryGroupControl.Location = new System.Drawing.Point(386, 12);
            this.summaryGroupControl.Name = "summaryGroupControl";
            this.summaryGroupControl.Size = new System.Drawing.Size(248, 114);
            this.summaryGroupControl.TabIndex = 8;
            this.summaryGroupControl.Text = "Oppsummering";
            // 
            // noOfRemainingTextEdit
            // 
            this.noOfRemainingTextEdit.Location = new System.Drawing.Point(143, 56);
            this.noOfRemainingTextEdit.Name = "noOfRemainingTextEdit";
            this.noOfRemainingTextEdit.Properties.ReadOnly = true;
            this.noOfRemainingTextEdit.Size = new System.Drawing.Size(78, 20);
            this.noOfRemainingTextEdit.TabIndex = 4;
            // 
            // noOfFinishedTextEdit
            // 
            this.noOfFinishedTextEdit.Location = new System.Drawing.Point(143, 23);
            this.noOfFinishedTextEdit.Name = "noOfFinishedTextEdit";
            this.noOfFinishedTextEdit.Properties.ReadOnly = true;
            this.noOfFinishedTextEdit.Size = new System.Drawing.Size(78, 20);
            this.noOfFinishedTextEdit.TabIndex = 3;
            // 
            // numberFinishedLabelControl
            // 
            this.numberFinishedLabelControl.Location = new System.Drawing.Point(5, 26);
            this.numberFinishedLabelControl.Name = "numberFinishedLabelControl";
            this.numberFinishedLabelControl.Size = new System.Drawing.Size(109, 13);
            this.numberFinishedLabelControl.TabIndex = 0;
            this.numberFinishedLabelControl.Text = "Antall ferdig avregnet:";
            // 
            // numberRemaninglabelControl
            // 
            this.numberRemaninglabelControl.Location = new System.Drawing.Point(5, 59);
            this.numberRemaninglabelControl.Name = "numberRemaninglabelControl";
            this.numberRemaninglabelControl.Size = new System.Drawing.Size(96, 13);
            this.numberRemaninglabelControl.TabIndex = 2;
            this.numberRemaninglabelControl.Text = "Antall som gjenstår:";
            // 
            // groupFilter
            // 
            this.groupFilter.Controls.Add(this.showFinishedLabelControl);
            this.groupFilter.Controls.Add(this.showSettledCheckEdit);
            this.groupFilter.Controls.Add(this.periodLabelControl);
            this.groupFilter.Controls.Add(this.accountPeriodMruEdit);
            this.groupFilter.Controls.Add(this.costPlaneLabelControl);
            this.groupFilter.Controls.Add(this.costPlaceCheckedComboBoxEdit);
            this.groupFilter.Location = new System.Drawing.Point(12, 12);
            this.groupFilter.Name = "groupFilter";
            this.groupFilter.Size = new System.Drawing.Size(343, 114);
            this.groupFilter.TabIndex = 7;
            this.groupFilter.Text = "Filtrering av data";
            // 
            // showFinishedLabelControl
            // 
            this.showFinishedLabelControl.Location = new System.Drawing.Point(5, 93);
            this.showFinishedLabelControl.Name = "showFinishedLabelControl";
            this.showFinishedLabelControl.Size = new System.Drawing.Size(95, 13);
            this.showFinishedLabelControl.TabIndex = 6;
            this.showFinishedLabelControl.Text = "Vis ferdig avregnet:";
            // 
            // showSettledCheckEdit
            // 
            this.showSettledCheckEdit.Location = new System.Drawing.Point(140, 90);
            this.showSettledCheckEdit.Name = "showSettledCheckEdit";
            this.showSettledCheckEdit.Properties.Caption = "";
            this.showSettledCheckEdit.Size = new System.Drawing.Size(75, 19);
            this.showSettledCheckEdit.TabIndex = 5;
            this.showSettledCheckEdit.CheckedChanged += new System.EventHandler(this.showSettledCheckEdit_CheckedChanged);
            // 
            // periodLabelControl
            // 
            this.periodLabelControl.Location = new System.Drawing.Point(5, 26);
            this.periodLabelControl.Name = "periodLabelControl";
            this.periodLabelControl.Size = new System.Drawing.Size(94, 13);
            this.periodLabelControl.TabIndex = 0;
            this.periodLabelControl.Text = "Avregningsperiode:";
            // 
            // accountPeriodMruEdit
            // 
            this.accountPeriodMruEdit.Location = new System.Drawing.Point(121, 23);
            this.accountPeriodMruEdit.Name = "accountPeriodMruEdit";
            this.accountPeriodMruEdit.Properties.AllowRemoveMRUItems = false;
            this.accountPeriodMruEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.accountPeriodMruEdit.Size = new System.Drawing.Size(188, 20);
            this.accountPeriodMruEdit.TabIndex = 1;
            this.accountPeriodMruEdit.EditValueChanged += new System.EventHandler(this.accountPeriodMruEdit_EditValueChanged);
            // 
            // costPlaneLabelControl
            // 
            this.costPlaneLabelControl.Location = new System.Drawing.Point(5, 59);
            this.costPlaneLabelControl.Name = "costPlaneLabelControl";
            this.costPlaneLabelControl.Size = new System.Drawing.Size(69, 13);
            this.costPlaneLabelControl.TabIndex = 2;
            this.costPlaneLabelControl.Text = "Kostnadssted:";
            // 
            // costPlaceCheckedComboBoxEdit
            // 
            this.costPlaceCheckedComboBoxEdit.Location = new System.Drawing.Point(121, 56);
            this.costPlaceCheckedComboBoxEdit.Name = "costPlaceCheckedComboBoxEdit";
            this.costPlaceCheckedComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.costPlaceCheckedComboBoxEdit.Size = new System.Drawing.Size(188, 20);
            this.costPlaceCheckedComboBoxEdit.TabIndex = 4;
            this.costPlaceCheckedComboBoxEdit.EditValueChanged += new System.EventHandler(this.costPlaceCheckedComboBoxEdit_EditValueChanged);
            // 
            // settlementButton
            // 
            this.settlementButton.Location = new System.Drawing.Point(665, 23);
            this.settlementButton.Name = "settlementButton";
            this.settlementButton.Size = new System.Drawing.Size(219, 40);
            this.settlementButton.TabIndex = 5;
            this.settlementButton.Text = "Avregning";
            this.settlementButton.Click += new System.EventHandler(this.settlementButton_Click);
            // 
            // gridControl1
            // 
            this.gridControl1.DataSource = this.propertySettlementBindingSource;
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 132);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(1985, 572);
            this.gridControl1.TabIndex = 1;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // propertySettlementBindingSource
            // 
            this.propertySettlementBindingSource.DataSource = typeof(RentalModule.Model.Settlement.PropertySettlement);
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colAccountedForProperty,
            this.colAccountedForBuildings,
            this.colProCode,
            this.colProName,
            this.colProBldCode,
            this.colProBldName,
            this.colAccountName,
            this.colAccount,
            this.colSettlementAccount,
            this.colIncurredAmountForProperty,
            this.colIncurredAmountForBuildings,
            this.colIncurredAmountForLandProperties,
            this.colSettlementAmount,
            this.colSettlementAccountName,
            this.colManagementCostId,
            this.colSettlementApproved,
            this.colSettlementApprovedBy,
            this.colSettlementApprovedDate});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsDetail.EnableMasterViewMode = false;
            this.gridView1.OptionsFind.AlwaysVisible = true;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowAutoFilterRow = true;
            this.gridView1.OptionsView.ShowFooter = true;
            // 
            // colAccountedForProperty
            // 
            this.colAccountedForProperty.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.colAccountedForProperty.AppearanceCell.Options.UseBackColor = true;
            this.colAccountedForProperty.DisplayFormat.FormatString = "n2";
            this.colAccountedForProperty.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colAccountedForProperty.FieldName = "AccountedForProperty";
            this.colAccountedForProperty.Name = "colAccountedForProperty";
            this.colAccountedForProperty.Visible = true;
            this.colAccountedForProperty.VisibleIndex = 7;
            this.colAccountedForProperty.Width = 220;
            // 
            // colAccountedForBuildings
            // 
            this.colAccountedForBuildings.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.colAccountedForBuildings.AppearanceCell.Options.UseBackColor = true;
            this.colAccountedForBuildings.DisplayFormat.FormatString = "n2";
            this.colAccountedForBuildings.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colAccountedForBuildings.FieldName = "AccountedForBuildings";
            this.colAccountedForBuildings.Name = "colAccountedForBuildings";
            // 
            // colProCode
            // 
            this.colProCode.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.colProCode.AppearanceCell.Options.UseBackColor = true;
            this.colProCode.FieldName = "ProCode";
            this.colProCode.Name = "colProCode";
            this.colProCode.Visible = true;
            this.colProCode.VisibleIndex = 0;
            this.colProCode.Width = 168;
            // 
            // colProName
            // 
            this.colProName.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.colProName.AppearanceCell.Options.UseBackColor = true;
            this.colProName.FieldName = "ProName";
            this.colProName.Name = "colProName";
            this.colProName.Visible = true;
            this.colProName.VisibleIndex = 1;
            this.colProName.Width = 136;
            // 
            // colProBldCode
            // 
            this.colProBldCode.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.colProBldCode.AppearanceCell.Options.UseBackColor = true;
            this.colProBldCode.FieldName = "ProBldCode";
            this.colProBldCode.Name = "colProBldCode";
            // 
            // colProBldName
            // 
            this.colProBldName.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.colProBldName.AppearanceCell.Options.UseBackColor = true;
            this.colProBldName.FieldName = "ProBldName";
            this.colProBldName.Name = "colProBldName";
            // 
            // colAccountName
            // 
            this.colAccountName.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.colAccountName.AppearanceCell.Options.UseBackColor = true;
            this.colAccountName.FieldName = "AccountName";
            this.colAccountName.Name = "colAccountName";
            this.colAccountName.Visible = true;
            this.colAccountName.VisibleIndex = 2;
            this.colAccountName.Width = 150;
            // 
            // colAccount
            // 
            this.colAccount.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.colAccount.AppearanceCell.Options.UseBackColor = true;
            this.colAccount.FieldName = "Account";
            this.colAccount.Name = "colAccount";
            // 
            // colSettlementAccount
            // 
            this.colSettlementAccount.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.colSettlementAccount.AppearanceCell.Options.UseBackColor = true;
            this.colSettlementAccount.FieldName = "SettlementAccount";
            this.colSettlementAccount.Name = "colSettlementAccount";
            this.colSettlementAccount.Visible = true;
            this.colSettlementAccount.VisibleIndex = 6;
            this.colSettlementAccount.Width = 173;
            // 
            // colIncurredAmountForProperty
            // 
            this.colIncurredAmountForProperty.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.colIncurredAmountForProperty.AppearanceCell.Options.UseBackColor = true;
            this.colIncurredAmountForProperty.DisplayFormat.FormatString = "n2";
            this.colIncurredAmountForProperty.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colIncurredAmountForProperty.FieldName = "IncurredAmountForProperty";
            this.colIncurredAmountForProperty.Name = "colIncurredAmountForProperty";
            this.colIncurredAmountForProperty.Visible = true;
            this.colIncurredAmountForProperty.VisibleIndex = 4;
            this.colIncurredAmountForProperty.Width = 154;
            // 
            // colIncurredAmountForBuildings
            // 
            this.colIncurredAmountForBuildings.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.colIncurredAmountForBuildings.AppearanceCell.Options.UseBackColor = true;
            this.colIncurredAmountForBuildings.DisplayFormat.FormatString = "n2";
            this.colIncurredAmountForBuildings.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colIncurredAmountForBuildings.FieldName = "IncurredAmountForBuildings";
            this.colIncurredAmountForBuildings.Name = "colIncurredAmountForBuildings";
            this.colIncurredAmountForBuildings.Visible = true;
            this.colIncurredAmountForBuildings.VisibleIndex = 5;
            this.colIncurredAmountForBuildings.Width = 155;
            // 
            // colIncurredAmountForLandProperties
            // 
            this.colIncurredAmountForLandProperties.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.colIncurredAmountForLandProperties.AppearanceCell.Options.UseBackColor = true;
            this.colIncurredAmountForLandProperties.DisplayFormat.FormatString = "n2";
            this.colIncurredAmountForLandProperties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colIncurredAmountForLandProperties.FieldName = "IncurredAmountForLandProperties";
            this.colIncurredAmountForLandProperties.Name = "colIncurredAmountForLandProperties";
            this.colIncurredAmountForLandProperties.Visible = true;
            this.colIncurredAmountForLandProperties.VisibleIndex = 11;
            this.colIncurredAmountForLandProperties.Width = 169;
            // 
            // colSettlementAmount
            // 
            this.colSettlementAmount.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.colSettlementAmount.AppearanceCell.Options.UseBackColor = true;
            this.colSettlementAmount.DisplayFormat.FormatString = "n2";
            this.colSettlementAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colSettlementAmount.FieldName = "SettlementAmount";
            this.colSettlementAmount.Name = "colSettlementAmount";
            this.colSettlementAmount.Visible = true;
            this.colSettlementAmount.VisibleIndex = 8;
            this.colSettlementAmount.Width = 151;
            // 
            // colSettlementAccountName
            // 
            this.colSettlementAccountName.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.colSettlementAccountName.AppearanceCell.Options.UseBackColor = true;
            this.colSettlementAccountName.FieldName = "SettlementAccountName";
            this.colSettlementAccountName.Name = "colSettlementAccountName";
            this.colSettlementAccountName.Visible = true;
            this.colSettlementAccountName.VisibleIndex = 3;
            this.colSettlementAccountName.Width = 157;
            // 
            // colManagementCostId
            // 
            this.colManagementCostId.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.colManagementCostId.AppearanceCell.Options.UseBackColor = true;
            this.colManagementCostId.FieldName = "ManagementCostId";
            this.colManagementCostId.Name = "colManagementCostId";
            // 
            // colSettlementApproved
            // 
            this.colSettlementApproved.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.colSettlementApproved.AppearanceCell.Options.UseBackColor = true;
            this.colSettlementApproved.FieldName = "SettlementApproved";
            this.colSettlementApproved.Name = "colSettlementApproved";
            this.colSettlementApproved.Visible = true;
            this.colSettlementApproved.VisibleIndex = 9;
            this.colSettlementApproved.Width = 129;
            // 
            // colSettlementApprovedBy
            // 
            this.colSettlementApprovedBy.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.colSettlementApprovedBy.AppearanceCell.Options.UseBackColor = true;
            this.colSettlementApprovedBy.FieldName = "SettlementApprovedBy";
            this.colSettlementApprovedBy.Name = "colSettlementApprovedBy";
            this.colSettlementApprovedBy.Visible = true;
            this.colSettlementApprovedBy.VisibleIndex = 10;
            this.colSettlementApprovedBy.Width = 130;
            // 
            // colSettlementApprovedDate
            // 
            this.colSettlementApprovedDate.AppearanceCell.BackColor = System.Drawing.SystemColors.Control;
            this.colSettlementApprovedDate.AppearanceCell.Options.UseBackColor = true;
            this.colSettlementApprovedDate.FieldName = "SettlementApprovedDate";
            this.colSettlementApprovedDate.Name = "colSettlementApprovedDate";
            this.colSettlementApprovedDate.Visible = true;
            this.colSettlementApprovedDate.VisibleIndex = 12;
            this.colSettlementApprovedDate.Width = 139;
            // 
            // SettlementMainView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1985, 704);
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.panelControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SettlementMainView";
            this.Text = "SettlementMainView";
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.summaryGroupControl)).EndInit();
            this.summaryGroupControl.ResumeLayout(false);
            this.summaryGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.noOfRemainingTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.noOfFinishedTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupFilter)).EndInit();
            this.groupFilter.ResumeLayout(false);
            this.groupFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.showSettledCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.accountPeriodMruEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.costPlaceCheckedComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertySettlementBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

        }

#endregion
    }
}
