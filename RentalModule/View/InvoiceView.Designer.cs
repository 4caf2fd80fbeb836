namespace RentalModule.View {
    partial class InvoiceView {

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InvoiceView));
            this.invoiceBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.saveButton = new DevExpress.XtraEditors.SimpleButton();
            this.splitContainerControl2 = new DevExpress.XtraEditors.SplitContainerControl();
            this.splitContainerControl5 = new DevExpress.XtraEditors.SplitContainerControl();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.dueDateOverrideDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.relatedInvoice = new DevExpress.XtraEditors.HyperLinkEdit();
            this.relatedCorrection = new DevExpress.XtraEditors.HyperLinkEdit();
            this.textEdit15 = new DevExpress.XtraEditors.TextEdit();
            this.labelControl19 = new DevExpress.XtraEditors.LabelControl();
            this.createdDate = new DevExpress.XtraEditors.TextEdit();
            this.createdDateLabel = new DevExpress.XtraEditors.LabelControl();
            this.textEdit13 = new DevExpress.XtraEditors.TextEdit();
            this.labelControl17 = new DevExpress.XtraEditors.LabelControl();
            this.groupControl5 = new DevExpress.XtraEditors.GroupControl();
            this.externalNoteEdit = new DevExpress.XtraEditors.MemoEdit();
            this.labelControl16 = new DevExpress.XtraEditors.LabelControl();
            this.internalNoteEdit = new DevExpress.XtraEditors.MemoEdit();
            this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
            this.groupControl4 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.RejectedDateTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.RejectCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.RejectedByTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.TransferredToLog = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl21 = new DevExpress.XtraEditors.LabelControl();
            this.approvedDateLabel = new DevExpress.XtraEditors.LabelControl();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.ApprovedDateTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.ApproveCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.ApprovedByTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.CheckedDateTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.checkedDateLabel = new DevExpress.XtraEditors.LabelControl();
            this.ControlledCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.CheckedByTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit8 = new DevExpress.XtraEditors.TextEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.invoicingYear = new DevExpress.XtraEditors.TextEdit();
            this.invoicingYearLabel = new DevExpress.XtraEditors.LabelControl();
            this.textEdit6 = new DevExpress.XtraEditors.TextEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit5 = new DevExpress.XtraEditors.TextEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.customerAddress = new DevExpress.XtraEditors.TextEdit();
            this.customerAddressLabel = new DevExpress.XtraEditors.LabelControl();
            this.dueDate = new DevExpress.XtraEditors.TextEdit();
            this.dueDateLabel = new DevExpress.XtraEditors.LabelControl();
            this.textEdit2 = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit1 = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.attachmentGroup = new DevExpress.XtraEditors.GroupControl();
            this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.fakturalinjerBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colInvoiceId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoiceLineId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLeaseDetId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLeaseDetType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPeriodsStartDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPeriodsNumber = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPeriodRule = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProBldName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProFloorName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProFlatName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProZoneName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProRoomName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProLandName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProGroundName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ProCodeLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.proObjectBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.colProBldCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ProBldCodeLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.proBldObjectBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.colProFloorCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ProFloorLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.proBldFloorObjectBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.colProFlatCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ProFlatLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.proBldFlatObjectBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.colProZoneCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ProZoneLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.proBldZoneObjectBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.colProRoomCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ProRoomLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.proBldRoomObjectBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.colProLandCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ProLandLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.proLandObjectBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.colProGroundCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ProGroundLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.proGroundObjectBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.colPeriodRuleDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAccountsForLineIsNotValid = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLealeaseId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLeaseContract = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostPrYear = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostPrMonth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostPrUnit = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostPrArea = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colArea = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNoOfUnits = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostAddDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostCategoryDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostCategory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.CostCategoryLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.costCategoryBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.colCostArticle = new DevExpress.XtraGrid.Columns.GridColumn();
            this.CostArticleLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.costArticleBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.colCostArticleDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostServiceDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostService = new DevExpress.XtraGrid.Columns.GridColumn();
            this.CostServiceLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.costServiceBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.colCostServiceDerivedFromCostCategory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostAccountDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostAccount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.CostAccountLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.costAccountBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.colCostOrgDerivedFromCostCategory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostOrg = new DevExpress.XtraGrid.Columns.GridColumn();
            this.CostOrgLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.costOrgItemBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.colCostOrgDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostCenterDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostCenter = new DevExpress.XtraGrid.Columns.GridColumn();
            this.CostCenterLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.costCenterBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.colPropertyCostCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.PropertyCostCodeLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.colCostCenterDerivedFromCostCategory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBuildingCostCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.BuildingCostCodeLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.colBuildingCostName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPropertyCostName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProjectCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvVatCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvVatCodeDerivedFromCostCategory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFromDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colToDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSeasonStartDay = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSeasonStartMonth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSeasonEndDay = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSeasonEndMonth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostItemAddDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostItemDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostItemDetailDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCreatedDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCreatedBy = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModifiedDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLoggedDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLoggedBy = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModifiedBy = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostForPeriodInvoiceView = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostForPeriod = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostForPeriodRounded = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCorrectedCostForPeriod = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCorrectedCostForPeriodRounded = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPreviouslyInvoicedPeriod = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPreviouslyInvoicedPeriodRounded = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNote = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIsInvoiceAble = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colProCode1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.invoiceBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2)).BeginInit();
            this.splitContainerControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl5)).BeginInit();
            this.splitContainerControl5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dueDateOverrideDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dueDateOverrideDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.relatedInvoice.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.relatedCorrection.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit15.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.createdDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit13.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl5)).BeginInit();
            this.groupControl5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.externalNoteEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.internalNoteEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).BeginInit();
            this.groupControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RejectedDateTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RejectCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RejectedByTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TransferredToLog.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ApprovedDateTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ApproveCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ApprovedByTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CheckedDateTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ControlledCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CheckedByTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit8.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.invoicingYear.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit6.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit5.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customerAddress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dueDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.attachmentGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
            this.groupControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fakturalinjerBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProCodeLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.proObjectBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProBldCodeLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.proBldObjectBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProFloorLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.proBldFloorObjectBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProFlatLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.proBldFlatObjectBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProZoneLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.proBldZoneObjectBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProRoomLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.proBldRoomObjectBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProLandLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.proLandObjectBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProGroundLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.proGroundObjectBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostCategoryLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.costCategoryBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostArticleLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.costArticleBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostServiceLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.costServiceBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostAccountLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.costAccountBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostOrgLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.costOrgItemBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostCenterLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.costCenterBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PropertyCostCodeLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BuildingCostCodeLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // invoiceBindingSource
            // 
            this.invoiceBindingSource.DataSource = typeof(RentalModule.Model.Invoices.Invoice);
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.simpleButton1);
            this.panelControl1.Controls.Add(this.saveButton);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(1244, 57);
            this.panelControl1.TabIndex = 0;
            // 
            // simpleButton1
            // 
            this.simpleButton1.Image = ((System.Drawing.Image)(resources.GetObject("simpleButton1.Image")));
            this.simpleButton1.Location = new System.Drawing.Point(1028, 8);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(156, 44);
            this.simpleButton1.TabIndex = 6;
            this.simpleButton1.Text = "Vis periodisering";
            this.simpleButton1.Visible = false;
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // saveButton
            // 
            this.saveButton.Image = ((System.Drawing.Image)(resources.GetObject("saveButton.Image")));
            this.saveButton.Location = new System.Drawing.Point(12, 5);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(88, 39);
            this.saveButton.TabIndex = 5;
            this.saveButton.Text = "Lagre";
            this.saveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // splitContainerControl2
            // 
            this.splitContainerControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl2.Horizontal = false;
            this.splitContainerControl2.Location = new System.Drawing.Point(0, 57);
            this.splitContainerControl2.Name = "splitContainerControl2";
            this.splitContainerControl2.Panel1.Controls.Add(this.splitContainerControl5);
            this.splitContainerControl2.Panel1.Text = "Panel1";
            this.splitContainerControl2.Panel2.Controls.Add(this.groupControl3);
            this.splitContainerControl2.Panel2.Text = "Panel2";
            this.splitContainerControl2.Size = new System.Drawing.Size(1244, 830);
            this.splitContainerControl2.SplitterPosition = 538;
            this.splitContainerControl2.TabIndex = 1;
            this.splitContainerControl2.Text = "splitContainerControl2";
            // 
            // splitContainerControl5
            // 
            this.splitContainerControl5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl5.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl5.Name = "splitContainerControl5";
            this.splitContainerControl5.Panel1.Controls.Add(this.groupControl1);
            this.splitContainerControl5.Panel1.Text = "Panel1";
            this.splitContainerControl5.Panel2.Controls.Add(this.attachmentGroup);
            this.splitContainerControl5.Panel2.Text = "Panel2";
            this.splitContainerControl5.Size = new System.Drawing.Size(1244, 538);
            this.splitContainerControl5.SplitterPosition = 580;
            this.splitContainerControl5.TabIndex = 1;
            this.splitContainerControl5.Text = "splitContainerControl5";
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.labelControl3);
            this.groupControl1.Controls.Add(this.dueDateOverrideDateEdit);
            this.groupControl1.Controls.Add(this.relatedInvoice);
            this.groupControl1.Controls.Add(this.relatedCorrection);
            this.groupControl1.Controls.Add(this.textEdit15);
            this.groupControl1.Controls.Add(this.labelControl19);
            this.groupControl1.Controls.Add(this.createdDate);
            this.groupControl1.Controls.Add(this.createdDateLabel);
            this.groupControl1.Controls.Add(this.textEdit13);
            this.groupControl1.Controls.Add(this.labelControl17);
            this.groupControl1.Controls.Add(this.groupControl5);
            this.groupControl1.Controls.Add(this.groupControl4);
            this.groupControl1.Controls.Add(this.textEdit8);
            this.groupControl1.Controls.Add(this.labelControl8);
            this.groupControl1.Controls.Add(this.invoicingYear);
            this.groupControl1.Controls.Add(this.invoicingYearLabel);
            this.groupControl1.Controls.Add(this.textEdit6);
            this.groupControl1.Controls.Add(this.labelControl6);
            this.groupControl1.Controls.Add(this.textEdit5);
            this.groupControl1.Controls.Add(this.labelControl5);
            this.groupControl1.Controls.Add(this.customerAddress);
            this.groupControl1.Controls.Add(this.customerAddressLabel);
            this.groupControl1.Controls.Add(this.dueDate);
            this.groupControl1.Controls.Add(this.dueDateLabel);
            this.groupControl1.Controls.Add(this.textEdit2);
            this.groupControl1.Controls.Add(this.labelControl2);
            this.groupControl1.Controls.Add(this.textEdit1);
            this.groupControl1.Controls.Add(this.labelControl1);
            this.groupControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl1.Location = new System.Drawing.Point(0, 0);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(580, 538);
            this.groupControl1.TabIndex = 1;
            this.groupControl1.Text = "Faktura";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(338, 162);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(117, 13);
            this.labelControl3.TabIndex = 27;
            this.labelControl3.Text = "Forfallsdato (overstyrt):";
            // 
            // dueDateOverrideDateEdit
            // 
            this.dueDateOverrideDateEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "DueDateOverride", true));
            this.dueDateOverrideDateEdit.EditValue = null;
            this.dueDateOverrideDateEdit.Location = new System.Drawing.Point(461, 159);
            this.dueDateOverrideDateEdit.Name = "dueDateOverrideDateEdit";
            this.dueDateOverrideDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dueDateOverrideDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dueDateOverrideDateEdit.Size = new System.Drawing.Size(114, 20);
            this.dueDateOverrideDateEdit.TabIndex = 26;
            // 
            // relatedInvoice
            // 
            this.relatedInvoice.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "RelatedInvoiceText", true));
            this.relatedInvoice.EditValue = "relatedInvoice";
            this.relatedInvoice.Location = new System.Drawing.Point(413, 31);
            this.relatedInvoice.Name = "relatedInvoice";
            this.relatedInvoice.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.relatedInvoice.Properties.Appearance.Options.UseBackColor = true;
            this.relatedInvoice.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.relatedInvoice.Size = new System.Drawing.Size(162, 18);
            this.relatedInvoice.TabIndex = 25;
            this.relatedInvoice.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.relatedInvoice_OpenLink);
            // 
            // relatedCorrection
            // 
            this.relatedCorrection.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "RelatedCorrectionText", true));
            this.relatedCorrection.EditValue = "relatedCorrection";
            this.relatedCorrection.Location = new System.Drawing.Point(235, 31);
            this.relatedCorrection.Name = "relatedCorrection";
            this.relatedCorrection.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.relatedCorrection.Properties.Appearance.Options.UseBackColor = true;
            this.relatedCorrection.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.relatedCorrection.Size = new System.Drawing.Size(170, 18);
            this.relatedCorrection.TabIndex = 24;
            this.relatedCorrection.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.relatedCorrection_OpenLink);
            // 
            // textEdit15
            // 
            this.textEdit15.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "InvoiceTypeName", true));
            this.textEdit15.Location = new System.Drawing.Point(130, 29);
            this.textEdit15.Name = "textEdit15";
            this.textEdit15.Properties.ReadOnly = true;
            this.textEdit15.Size = new System.Drawing.Size(99, 20);
            this.textEdit15.TabIndex = 23;
            // 
            // labelControl19
            // 
            this.labelControl19.Location = new System.Drawing.Point(12, 32);
            this.labelControl19.Name = "labelControl19";
            this.labelControl19.Size = new System.Drawing.Size(28, 13);
            this.labelControl19.TabIndex = 22;
            this.labelControl19.Text = "Fakturatype:";
            // 
            // createdDate
            // 
            this.createdDate.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "CreatedDate", true));
            this.createdDate.Location = new System.Drawing.Point(460, 211);
            this.createdDate.Name = "createdDate";
            this.createdDate.Properties.DisplayFormat.FormatString = "d";
            this.createdDate.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.createdDate.Properties.EditFormat.FormatString = "d";
            this.createdDate.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.createdDate.Properties.ReadOnly = true;
            this.createdDate.Size = new System.Drawing.Size(115, 20);
            this.createdDate.TabIndex = 21;
            // 
            // createdDateLabel
            // 
            this.createdDateLabel.Location = new System.Drawing.Point(338, 214);
            this.createdDateLabel.Name = "createdDateLabel";
            this.createdDateLabel.Size = new System.Drawing.Size(89, 13);
            this.createdDateLabel.TabIndex = 20;
            this.createdDateLabel.Text = "Registreringsdato:";
            // 
            // textEdit13
            // 
            this.textEdit13.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "CreatedBy", true));
            this.textEdit13.Location = new System.Drawing.Point(130, 211);
            this.textEdit13.Name = "textEdit13";
            this.textEdit13.Properties.DisplayFormat.FormatString = "d";
            this.textEdit13.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.textEdit13.Properties.ReadOnly = true;
            this.textEdit13.Size = new System.Drawing.Size(183, 20);
            this.textEdit13.TabIndex = 19;
            // 
            // labelControl17
            // 
            this.labelControl17.Location = new System.Drawing.Point(12, 214);
            this.labelControl17.Name = "labelControl17";
            this.labelControl17.Size = new System.Drawing.Size(67, 13);
            this.labelControl17.TabIndex = 18;
            this.labelControl17.Text = "Opprettet av:";
            // 
            // groupControl5
            // 
            this.groupControl5.Controls.Add(this.externalNoteEdit);
            this.groupControl5.Controls.Add(this.labelControl16);
            this.groupControl5.Controls.Add(this.internalNoteEdit);
            this.groupControl5.Controls.Add(this.labelControl15);
            this.groupControl5.Location = new System.Drawing.Point(12, 396);
            this.groupControl5.Name = "groupControl5";
            this.groupControl5.Size = new System.Drawing.Size(563, 123);
            this.groupControl5.TabIndex = 17;
            this.groupControl5.Text = "Merknader";
            // 
            // externalNoteEdit
            // 
            this.externalNoteEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "ExternalNote", true));
            this.externalNoteEdit.Location = new System.Drawing.Point(288, 45);
            this.externalNoteEdit.Name = "externalNoteEdit";
            this.externalNoteEdit.Size = new System.Drawing.Size(270, 73);
            this.externalNoteEdit.TabIndex = 18;
            // 
            // labelControl16
            // 
            this.labelControl16.Location = new System.Drawing.Point(288, 23);
            this.labelControl16.Name = "labelControl16";
            this.labelControl16.Size = new System.Drawing.Size(168, 13);
            this.labelControl16.TabIndex = 17;
            this.labelControl16.Text = "Ekstern merknad (vises på faktura)";
            // 
            // internalNoteEdit
            // 
            this.internalNoteEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "InternalNote", true));
            this.internalNoteEdit.Location = new System.Drawing.Point(11, 45);
            this.internalNoteEdit.Name = "internalNoteEdit";
            this.internalNoteEdit.Size = new System.Drawing.Size(271, 73);
            this.internalNoteEdit.TabIndex = 16;
            // 
            // labelControl15
            // 
            this.labelControl15.Location = new System.Drawing.Point(11, 23);
            this.labelControl15.Name = "labelControl15";
            this.labelControl15.Size = new System.Drawing.Size(74, 13);
            this.labelControl15.TabIndex = 15;
            this.labelControl15.Text = "Intern merknad";
            // 
            // groupControl4
            // 
            this.groupControl4.Controls.Add(this.labelControl11);
            this.groupControl4.Controls.Add(this.labelControl7);
            this.groupControl4.Controls.Add(this.labelControl4);
            this.groupControl4.Controls.Add(this.RejectedDateTextEdit);
            this.groupControl4.Controls.Add(this.RejectCheckEdit);
            this.groupControl4.Controls.Add(this.RejectedByTextEdit);
            this.groupControl4.Controls.Add(this.TransferredToLog);
            this.groupControl4.Controls.Add(this.labelControl21);
            this.groupControl4.Controls.Add(this.approvedDateLabel);
            this.groupControl4.Controls.Add(this.labelControl13);
            this.groupControl4.Controls.Add(this.labelControl14);
            this.groupControl4.Controls.Add(this.ApprovedDateTextEdit);
            this.groupControl4.Controls.Add(this.ApproveCheckEdit);
            this.groupControl4.Controls.Add(this.ApprovedByTextEdit);
            this.groupControl4.Controls.Add(this.CheckedDateTextEdit);
            this.groupControl4.Controls.Add(this.checkedDateLabel);
            this.groupControl4.Controls.Add(this.ControlledCheckEdit);
            this.groupControl4.Controls.Add(this.labelControl10);
            this.groupControl4.Controls.Add(this.CheckedByTextEdit);
            this.groupControl4.Controls.Add(this.labelControl9);
            this.groupControl4.Location = new System.Drawing.Point(12, 249);
            this.groupControl4.Name = "groupControl4";
            this.groupControl4.Size = new System.Drawing.Size(563, 141);
            this.groupControl4.TabIndex = 16;
            this.groupControl4.Text = "Godkjenning";
            // 
            // labelControl11
            // 
            this.labelControl11.Location = new System.Drawing.Point(314, 85);
            this.labelControl11.Name = "labelControl11";
            this.labelControl11.Size = new System.Drawing.Size(59, 13);
            this.labelControl11.TabIndex = 31;
            this.labelControl11.Text = "Avvist dato:";
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(130, 85);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(49, 13);
            this.labelControl7.TabIndex = 30;
            this.labelControl7.Text = "Avvist av:";
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(11, 84);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(34, 13);
            this.labelControl4.TabIndex = 29;
            this.labelControl4.Text = "Avvist:";
            // 
            // RejectedDateTextEdit
            // 
            this.RejectedDateTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "RejectedDate", true));
            this.RejectedDateTextEdit.Location = new System.Drawing.Point(414, 81);
            this.RejectedDateTextEdit.Name = "RejectedDateTextEdit";
            this.RejectedDateTextEdit.Properties.DisplayFormat.FormatString = "d";
            this.RejectedDateTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.RejectedDateTextEdit.Properties.EditFormat.FormatString = "d";
            this.RejectedDateTextEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.RejectedDateTextEdit.Properties.ReadOnly = true;
            this.RejectedDateTextEdit.Size = new System.Drawing.Size(144, 20);
            this.RejectedDateTextEdit.TabIndex = 28;
            // 
            // RejectCheckEdit
            // 
            this.RejectCheckEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "IsRejected", true));
            this.RejectCheckEdit.Location = new System.Drawing.Point(88, 82);
            this.RejectCheckEdit.Name = "RejectCheckEdit";
            this.RejectCheckEdit.Properties.Caption = "";
            this.RejectCheckEdit.Size = new System.Drawing.Size(37, 19);
            this.RejectCheckEdit.TabIndex = 27;
            this.RejectCheckEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.RejectCheckEdit_EditValueChanging);
            // 
            // RejectedByTextEdit
            // 
            this.RejectedByTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "RejectedBy", true));
            this.RejectedByTextEdit.Location = new System.Drawing.Point(205, 81);
            this.RejectedByTextEdit.Name = "RejectedByTextEdit";
            this.RejectedByTextEdit.Properties.ReadOnly = true;
            this.RejectedByTextEdit.Size = new System.Drawing.Size(96, 20);
            this.RejectedByTextEdit.TabIndex = 26;
            // 
            // TransferredToLog
            // 
            this.TransferredToLog.Location = new System.Drawing.Point(88, 114);
            this.TransferredToLog.Name = "TransferredToLog";
            this.TransferredToLog.Properties.Caption = "";
            this.TransferredToLog.Properties.ReadOnly = true;
            this.TransferredToLog.Size = new System.Drawing.Size(37, 19);
            this.TransferredToLog.TabIndex = 25;
            // 
            // labelControl21
            // 
            this.labelControl21.Location = new System.Drawing.Point(11, 117);
            this.labelControl21.Name = "labelControl21";
            this.labelControl21.Size = new System.Drawing.Size(39, 13);
            this.labelControl21.TabIndex = 24;
            this.labelControl21.Text = "Bokført:";
            // 
            // approvedDateLabel
            // 
            this.approvedDateLabel.Location = new System.Drawing.Point(314, 58);
            this.approvedDateLabel.Name = "approvedDateLabel";
            this.approvedDateLabel.Size = new System.Drawing.Size(72, 13);
            this.approvedDateLabel.TabIndex = 23;
            this.approvedDateLabel.Text = "Godkjent dato:";
            // 
            // labelControl13
            // 
            this.labelControl13.Location = new System.Drawing.Point(11, 58);
            this.labelControl13.Name = "labelControl13";
            this.labelControl13.Size = new System.Drawing.Size(47, 13);
            this.labelControl13.TabIndex = 22;
            this.labelControl13.Text = "Godkjent:";
            // 
            // labelControl14
            // 
            this.labelControl14.Location = new System.Drawing.Point(131, 58);
            this.labelControl14.Name = "labelControl14";
            this.labelControl14.Size = new System.Drawing.Size(62, 13);
            this.labelControl14.TabIndex = 21;
            this.labelControl14.Text = "Godkjent av:";
            // 
            // ApprovedDateTextEdit
            // 
            this.ApprovedDateTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "ApprovedDate", true));
            this.ApprovedDateTextEdit.Location = new System.Drawing.Point(414, 55);
            this.ApprovedDateTextEdit.Name = "ApprovedDateTextEdit";
            this.ApprovedDateTextEdit.Properties.DisplayFormat.FormatString = "d";
            this.ApprovedDateTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.ApprovedDateTextEdit.Properties.EditFormat.FormatString = "d";
            this.ApprovedDateTextEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.ApprovedDateTextEdit.Properties.ReadOnly = true;
            this.ApprovedDateTextEdit.Size = new System.Drawing.Size(144, 20);
            this.ApprovedDateTextEdit.TabIndex = 20;
            // 
            // ApproveCheckEdit
            // 
            this.ApproveCheckEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "IsApproved", true));
            this.ApproveCheckEdit.Location = new System.Drawing.Point(88, 56);
            this.ApproveCheckEdit.Name = "ApproveCheckEdit";
            this.ApproveCheckEdit.Properties.Caption = "";
            this.ApproveCheckEdit.Size = new System.Drawing.Size(37, 19);
            this.ApproveCheckEdit.TabIndex = 19;
            this.ApproveCheckEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.ApproveCheckEdit_EditValueChanging);
            // 
            // ApprovedByTextEdit
            // 
            this.ApprovedByTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "ApprovedBy", true));
            this.ApprovedByTextEdit.Location = new System.Drawing.Point(205, 55);
            this.ApprovedByTextEdit.Name = "ApprovedByTextEdit";
            this.ApprovedByTextEdit.Properties.ReadOnly = true;
            this.ApprovedByTextEdit.Size = new System.Drawing.Size(96, 20);
            this.ApprovedByTextEdit.TabIndex = 18;
            // 
            // CheckedDateTextEdit
            // 
            this.CheckedDateTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "CheckedDate", true));
            this.CheckedDateTextEdit.Location = new System.Drawing.Point(414, 29);
            this.CheckedDateTextEdit.Name = "CheckedDateTextEdit";
            this.CheckedDateTextEdit.Properties.DisplayFormat.FormatString = "d";
            this.CheckedDateTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.CheckedDateTextEdit.Properties.EditFormat.FormatString = "d";
            this.CheckedDateTextEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.CheckedDateTextEdit.Properties.ReadOnly = true;
            this.CheckedDateTextEdit.Size = new System.Drawing.Size(144, 20);
            this.CheckedDateTextEdit.TabIndex = 17;
            // 
            // checkedDateLabel
            // 
            this.checkedDateLabel.Location = new System.Drawing.Point(314, 32);
            this.checkedDateLabel.Name = "checkedDateLabel";
            this.checkedDateLabel.Size = new System.Drawing.Size(79, 13);
            this.checkedDateLabel.TabIndex = 16;
            this.checkedDateLabel.Text = "Kontrollert dato:";
            // 
            // ControlledCheckEdit
            // 
            this.ControlledCheckEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "IsChecked", true));
            this.ControlledCheckEdit.Location = new System.Drawing.Point(88, 29);
            this.ControlledCheckEdit.Name = "ControlledCheckEdit";
            this.ControlledCheckEdit.Properties.Caption = "";
            this.ControlledCheckEdit.Size = new System.Drawing.Size(37, 19);
            this.ControlledCheckEdit.TabIndex = 15;
            this.ControlledCheckEdit.CheckedChanged += new System.EventHandler(this.ControlledCheckEdit_CheckedChanged);
            // 
            // labelControl10
            // 
            this.labelControl10.Location = new System.Drawing.Point(11, 32);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(54, 13);
            this.labelControl10.TabIndex = 14;
            this.labelControl10.Text = "Kontrollert:";
            // 
            // CheckedByTextEdit
            // 
            this.CheckedByTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "CheckedBy", true));
            this.CheckedByTextEdit.Location = new System.Drawing.Point(205, 29);
            this.CheckedByTextEdit.Name = "CheckedByTextEdit";
            this.CheckedByTextEdit.Properties.ReadOnly = true;
            this.CheckedByTextEdit.Size = new System.Drawing.Size(96, 20);
            this.CheckedByTextEdit.TabIndex = 13;
            // 
            // labelControl9
            // 
            this.labelControl9.Location = new System.Drawing.Point(130, 32);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(69, 13);
            this.labelControl9.TabIndex = 12;
            this.labelControl9.Text = "Kontrollert av:";
            // 
            // textEdit8
            // 
            this.textEdit8.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "ContractIdent", true));
            this.textEdit8.Location = new System.Drawing.Point(476, 49);
            this.textEdit8.Name = "textEdit8";
            this.textEdit8.Properties.ReadOnly = true;
            this.textEdit8.Size = new System.Drawing.Size(99, 20);
            this.textEdit8.TabIndex = 15;
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(376, 52);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(88, 13);
            this.labelControl8.TabIndex = 14;
            this.labelControl8.Text = "Kontraktsnummer:";
            // 
            // invoicingYear
            // 
            this.invoicingYear.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "InvoicingYear", true));
            this.invoicingYear.Location = new System.Drawing.Point(460, 185);
            this.invoicingYear.Name = "invoicingYear";
            this.invoicingYear.Properties.ReadOnly = true;
            this.invoicingYear.Size = new System.Drawing.Size(115, 20);
            this.invoicingYear.TabIndex = 13;
            // 
            // invoicingYearLabel
            // 
            this.invoicingYearLabel.Location = new System.Drawing.Point(338, 188);
            this.invoicingYearLabel.Name = "invoicingYearLabel";
            this.invoicingYearLabel.Size = new System.Drawing.Size(51, 13);
            this.invoicingYearLabel.TabIndex = 12;
            this.invoicingYearLabel.Text = "Fakturaår:";
            // 
            // textEdit6
            // 
            this.textEdit6.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "InvoicingPeriod", true));
            this.textEdit6.Location = new System.Drawing.Point(130, 185);
            this.textEdit6.Name = "textEdit6";
            this.textEdit6.Properties.ReadOnly = true;
            this.textEdit6.Size = new System.Drawing.Size(183, 20);
            this.textEdit6.TabIndex = 11;
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(12, 188);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(77, 13);
            this.labelControl6.TabIndex = 10;
            this.labelControl6.Text = "Fakturaperiode:";
            // 
            // textEdit5
            // 
            this.textEdit5.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "TotalAmount", true));
            this.textEdit5.Location = new System.Drawing.Point(130, 133);
            this.textEdit5.Name = "textEdit5";
            this.textEdit5.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEdit5.Properties.ReadOnly = true;
            this.textEdit5.Size = new System.Drawing.Size(183, 20);
            this.textEdit5.TabIndex = 9;
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(12, 136);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(67, 13);
            this.labelControl5.TabIndex = 8;
            this.labelControl5.Text = "Fakturabeløp:";
            // 
            // customerAddress
            // 
            this.customerAddress.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "CustomerAddress", true));
            this.customerAddress.Location = new System.Drawing.Point(130, 107);
            this.customerAddress.Name = "customerAddress";
            this.customerAddress.Properties.ReadOnly = true;
            this.customerAddress.Size = new System.Drawing.Size(445, 20);
            this.customerAddress.TabIndex = 7;
            // 
            // customerAddressLabel
            // 
            this.customerAddressLabel.Location = new System.Drawing.Point(12, 110);
            this.customerAddressLabel.Name = "customerAddressLabel";
            this.customerAddressLabel.Size = new System.Drawing.Size(43, 13);
            this.customerAddressLabel.TabIndex = 6;
            this.customerAddressLabel.Text = "Adresse:";
            // 
            // dueDate
            // 
            this.dueDate.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "DueDate", true));
            this.dueDate.Location = new System.Drawing.Point(130, 159);
            this.dueDate.Name = "dueDate";
            this.dueDate.Properties.DisplayFormat.FormatString = "d";
            this.dueDate.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.dueDate.Properties.EditFormat.FormatString = "d";
            this.dueDate.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.dueDate.Properties.ReadOnly = true;
            this.dueDate.Size = new System.Drawing.Size(183, 20);
            this.dueDate.TabIndex = 5;
            // 
            // dueDateLabel
            // 
            this.dueDateLabel.Location = new System.Drawing.Point(12, 162);
            this.dueDateLabel.Name = "dueDateLabel";
            this.dueDateLabel.Size = new System.Drawing.Size(61, 13);
            this.dueDateLabel.TabIndex = 4;
            this.dueDateLabel.Text = "Forfallsdato:";
            // 
            // textEdit2
            // 
            this.textEdit2.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "CustomerName", true));
            this.textEdit2.Location = new System.Drawing.Point(130, 81);
            this.textEdit2.Name = "textEdit2";
            this.textEdit2.Properties.ReadOnly = true;
            this.textEdit2.Size = new System.Drawing.Size(445, 20);
            this.textEdit2.TabIndex = 3;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(12, 84);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(34, 13);
            this.labelControl2.TabIndex = 2;
            this.labelControl2.Text = "Kunde:";
            // 
            // textEdit1
            // 
            this.textEdit1.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.invoiceBindingSource, "InvoiceID", true));
            this.textEdit1.Location = new System.Drawing.Point(130, 55);
            this.textEdit1.Name = "textEdit1";
            this.textEdit1.Properties.ReadOnly = true;
            this.textEdit1.Size = new System.Drawing.Size(99, 20);
            this.textEdit1.TabIndex = 1;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(12, 58);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(69, 13);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Bilagsnummer:";
            // 
            // attachmentGroup
            // 
            this.attachmentGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.attachmentGroup.Location = new System.Drawing.Point(0, 0);
            this.attachmentGroup.Name = "attachmentGroup";
            this.attachmentGroup.Size = new System.Drawing.Size(659, 538);
            this.attachmentGroup.TabIndex = 0;
            this.attachmentGroup.Text = "Vedlegg til faktura";
            // 
            // groupControl3
            // 
            this.groupControl3.Controls.Add(this.gridControl);
            this.groupControl3.Controls.Add(this.panelControl3);
            this.groupControl3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl3.Location = new System.Drawing.Point(0, 0);
            this.groupControl3.Name = "groupControl3";
            this.groupControl3.Size = new System.Drawing.Size(1244, 287);
            this.groupControl3.TabIndex = 0;
            this.groupControl3.Text = "Bilagslinjer";
            // 
            // gridControl
            // 
            this.gridControl.DataSource = this.fakturalinjerBindingSource;
            this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl.Location = new System.Drawing.Point(2, 41);
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.CostCategoryLookUpEdit,
            this.CostAccountLookUpEdit,
            this.CostCenterLookUpEdit,
            this.CostOrgLookUpEdit,
            this.CostServiceLookUpEdit,
            this.ProCodeLookUpEdit,
            this.ProBldCodeLookUpEdit,
            this.ProFloorLookUpEdit,
            this.ProFlatLookUpEdit,
            this.ProRoomLookUpEdit,
            this.ProGroundLookUpEdit,
            this.ProLandLookUpEdit,
            this.ProZoneLookUpEdit,
            this.CostArticleLookUpEdit,
            this.PropertyCostCodeLookUpEdit,
            this.BuildingCostCodeLookUpEdit});
            this.gridControl.Size = new System.Drawing.Size(1240, 244);
            this.gridControl.TabIndex = 3;
            this.gridControl.TabStop = false;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // fakturalinjerBindingSource
            // 
            this.fakturalinjerBindingSource.DataMember = "Fakturalinjer";
            this.fakturalinjerBindingSource.DataSource = this.invoiceBindingSource;
            // 
            // gridView
            // 
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colInvoiceId,
            this.colInvoiceLineId,
            this.colLeaseDetId,
            this.colLeaseDetType,
            this.colPeriodsStartDate,
            this.colPeriodsNumber,
            this.colPeriodRule,
            this.colProName,
            this.colProBldName,
            this.colProFloorName,
            this.colProFlatName,
            this.colProZoneName,
            this.colProRoomName,
            this.colProLandName,
            this.colProGroundName,
            this.colProCode,
            this.colProBldCode,
            this.colProFloorCode,
            this.colProFlatCode,
            this.colProZoneCode,
            this.colProRoomCode,
            this.colProLandCode,
            this.colProGroundCode,
            this.colPeriodRuleDescription,
            this.colAccountsForLineIsNotValid,
            this.colLealeaseId,
            this.colLeaseContract,
            this.colCostPrYear,
            this.colCostPrMonth,
            this.colCostPrUnit,
            this.colCostPrArea,
            this.colArea,
            this.colNoOfUnits,
            this.colCostAddDescription,
            this.colCostCategoryDescription,
            this.colCostCategory,
            this.colCostArticle,
            this.colCostArticleDescription,
            this.colCostServiceDescription,
            this.colCostService,
            this.colCostServiceDerivedFromCostCategory,
            this.colCostAccountDescription,
            this.colCostAccount,
            this.colCostOrgDerivedFromCostCategory,
            this.colCostOrg,
            this.colCostOrgDescription,
            this.colCostCenterDescription,
            this.colCostCenter,
            this.colPropertyCostCode,
            this.colCostCenterDerivedFromCostCategory,
            this.colBuildingCostCode,
            this.colBuildingCostName,
            this.colPropertyCostName,
            this.colProjectCode,
            this.colInvVatCode,
            this.colInvVatCodeDerivedFromCostCategory,
            this.colFromDate,
            this.colToDate,
            this.colSeasonStartDay,
            this.colSeasonStartMonth,
            this.colSeasonEndDay,
            this.colSeasonEndMonth,
            this.colCostItemAddDescription,
            this.colCostItemDescription,
            this.colCostItemDetailDescription,
            this.colCreatedDate,
            this.colCreatedBy,
            this.colModifiedDate,
            this.colLoggedDate,
            this.colLoggedBy,
            this.colModifiedBy,
            this.colCostForPeriodInvoiceView,
            this.colCostForPeriod,
            this.colCostForPeriodRounded,
            this.colCorrectedCostForPeriod,
            this.colCorrectedCostForPeriodRounded,
            this.colPreviouslyInvoicedPeriod,
            this.colPreviouslyInvoicedPeriodRounded,
            this.colNote,
            this.colIsInvoiceAble});
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView.OptionsView.ColumnAutoWidth = false;
            this.gridView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView_CellValueChanged);
            // 
            // colInvoiceId
            // 
            this.colInvoiceId.FieldName = "InvoiceId";
            this.colInvoiceId.Name = "colInvoiceId";
            this.colInvoiceId.OptionsColumn.AllowEdit = false;
            // 
            // colInvoiceLineId
            // 
            this.colInvoiceLineId.FieldName = "InvoiceLineId";
            this.colInvoiceLineId.Name = "colInvoiceLineId";
            this.colInvoiceLineId.OptionsColumn.AllowEdit = false;
            this.colInvoiceLineId.Visible = true;
            this.colInvoiceLineId.VisibleIndex = 19;
            // 
            // colLeaseDetId
            // 
            this.colLeaseDetId.FieldName = "LeaseDetId";
            this.colLeaseDetId.Name = "colLeaseDetId";
            this.colLeaseDetId.OptionsColumn.AllowEdit = false;
            // 
            // colLeaseDetType
            // 
            this.colLeaseDetType.FieldName = "LeaseDetType";
            this.colLeaseDetType.Name = "colLeaseDetType";
            this.colLeaseDetType.OptionsColumn.AllowEdit = false;
            // 
            // colPeriodsStartDate
            // 
            this.colPeriodsStartDate.FieldName = "PeriodsStartDate";
            this.colPeriodsStartDate.Name = "colPeriodsStartDate";
            this.colPeriodsStartDate.Visible = true;
            this.colPeriodsStartDate.VisibleIndex = 20;
            // 
            // colPeriodsNumber
            // 
            this.colPeriodsNumber.FieldName = "PeriodsNumber";
            this.colPeriodsNumber.Name = "colPeriodsNumber";
            this.colPeriodsNumber.Visible = true;
            this.colPeriodsNumber.VisibleIndex = 21;
            // 
            // colPeriodRule
            // 
            this.colPeriodRule.FieldName = "PeriodRule";
            this.colPeriodRule.Name = "colPeriodRule";
            this.colPeriodRule.OptionsColumn.AllowEdit = false;
            // 
            // colProName
            // 
            this.colProName.FieldName = "ProName";
            this.colProName.Name = "colProName";
            this.colProName.OptionsColumn.AllowEdit = false;
            this.colProName.Visible = true;
            this.colProName.VisibleIndex = 1;
            // 
            // colProBldName
            // 
            this.colProBldName.FieldName = "ProBldName";
            this.colProBldName.Name = "colProBldName";
            this.colProBldName.OptionsColumn.AllowEdit = false;
            this.colProBldName.Visible = true;
            this.colProBldName.VisibleIndex = 2;
            // 
            // colProFloorName
            // 
            this.colProFloorName.FieldName = "ProFloorName";
            this.colProFloorName.Name = "colProFloorName";
            this.colProFloorName.OptionsColumn.AllowEdit = false;
            this.colProFloorName.Visible = true;
            this.colProFloorName.VisibleIndex = 3;
            // 
            // colProFlatName
            // 
            this.colProFlatName.FieldName = "ProFlatName";
            this.colProFlatName.Name = "colProFlatName";
            this.colProFlatName.OptionsColumn.AllowEdit = false;
            this.colProFlatName.Visible = true;
            this.colProFlatName.VisibleIndex = 4;
            // 
            // colProZoneName
            // 
            this.colProZoneName.FieldName = "ProZoneName";
            this.colProZoneName.Name = "colProZoneName";
            this.colProZoneName.OptionsColumn.AllowEdit = false;
            this.colProZoneName.Visible = true;
            this.colProZoneName.VisibleIndex = 9;
            // 
            // colProRoomName
            // 
            this.colProRoomName.FieldName = "ProRoomName";
            this.colProRoomName.Name = "colProRoomName";
            this.colProRoomName.OptionsColumn.AllowEdit = false;
            this.colProRoomName.Visible = true;
            this.colProRoomName.VisibleIndex = 5;
            // 
            // colProLandName
            // 
            this.colProLandName.FieldName = "ProLandName";
            this.colProLandName.Name = "colProLandName";
            this.colProLandName.OptionsColumn.AllowEdit = false;
            this.colProLandName.Visible = true;
            this.colProLandName.VisibleIndex = 6;
            // 
            // colProGroundName
            // 
            this.colProGroundName.FieldName = "ProGroundName";
            this.colProGroundName.Name = "colProGroundName";
            this.colProGroundName.OptionsColumn.AllowEdit = false;
            this.colProGroundName.Visible = true;
            this.colProGroundName.VisibleIndex = 7;
            // 
            // colProCode
            // 
            this.colProCode.ColumnEdit = this.ProCodeLookUpEdit;
            this.colProCode.FieldName = "ProCode";
            this.colProCode.Name = "colProCode";
            this.colProCode.OptionsColumn.AllowEdit = false;
            // 
            // ProCodeLookUpEdit
            // 
            this.ProCodeLookUpEdit.AutoHeight = false;
            this.ProCodeLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ProCodeLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ProCode", 80, FDVLib.cJTApplicationText.GetUserMessage("LabelCode")),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 150, FDVLib.cJTApplicationText.GetUserMessage("NAME"))});
            this.ProCodeLookUpEdit.DataSource = this.proObjectBindingSource;
            this.ProCodeLookUpEdit.DisplayMember = "Name";
            this.ProCodeLookUpEdit.Name = "ProCodeLookUpEdit";
            this.ProCodeLookUpEdit.NullText = "";
            this.ProCodeLookUpEdit.ValueMember = "ProCode";
            // 
            // proObjectBindingSource
            // 
            this.proObjectBindingSource.DataSource = typeof(RentalModule.Model.Areas.ProObject);
            // 
            // colProBldCode
            // 
            this.colProBldCode.ColumnEdit = this.ProBldCodeLookUpEdit;
            this.colProBldCode.FieldName = "ProBldCode";
            this.colProBldCode.Name = "colProBldCode";
            this.colProBldCode.OptionsColumn.AllowEdit = false;
            // 
            // ProBldCodeLookUpEdit
            // 
            this.ProBldCodeLookUpEdit.AutoHeight = false;
            this.ProBldCodeLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ProBldCodeLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ProBldCode", 80, FDVLib.cJTApplicationText.GetUserMessage("LabelCode")),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 150, FDVLib.cJTApplicationText.GetUserMessage("NAME"))});
            this.ProBldCodeLookUpEdit.DataSource = this.proBldObjectBindingSource;
            this.ProBldCodeLookUpEdit.DisplayMember = "Name";
            this.ProBldCodeLookUpEdit.Name = "ProBldCodeLookUpEdit";
            this.ProBldCodeLookUpEdit.NullText = "";
            this.ProBldCodeLookUpEdit.ValueMember = "ProBldCode";
            // 
            // proBldObjectBindingSource
            // 
            this.proBldObjectBindingSource.DataSource = typeof(RentalModule.Model.Areas.ProBldObject);
            // 
            // colProFloorCode
            // 
            this.colProFloorCode.ColumnEdit = this.ProFloorLookUpEdit;
            this.colProFloorCode.FieldName = "ProFloorCode";
            this.colProFloorCode.Name = "colProFloorCode";
            this.colProFloorCode.OptionsColumn.AllowEdit = false;
            // 
            // ProFloorLookUpEdit
            // 
            this.ProFloorLookUpEdit.AutoHeight = false;
            this.ProFloorLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ProFloorLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ProBldFloorCode", 80, FDVLib.cJTApplicationText.GetUserMessage("LabelCode")),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 150, FDVLib.cJTApplicationText.GetUserMessage("NAME"))});
            this.ProFloorLookUpEdit.DataSource = this.proBldFloorObjectBindingSource;
            this.ProFloorLookUpEdit.DisplayMember = "Name";
            this.ProFloorLookUpEdit.Name = "ProFloorLookUpEdit";
            this.ProFloorLookUpEdit.NullText = "";
            this.ProFloorLookUpEdit.ValueMember = "ProBldFloorCode";
            // 
            // proBldFloorObjectBindingSource
            // 
            this.proBldFloorObjectBindingSource.DataSource = typeof(RentalModule.Model.Areas.ProBldFloorObject);
            // 
            // colProFlatCode
            // 
            this.colProFlatCode.ColumnEdit = this.ProFlatLookUpEdit;
            this.colProFlatCode.FieldName = "ProFlatCode";
            this.colProFlatCode.Name = "colProFlatCode";
            this.colProFlatCode.OptionsColumn.AllowEdit = false;
            // 
            // ProFlatLookUpEdit
            // 
            this.ProFlatLookUpEdit.AutoHeight = false;
            this.ProFlatLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ProFlatLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ProBldFlatCode", 80, FDVLib.cJTApplicationText.GetUserMessage("LabelCode")),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 150, FDVLib.cJTApplicationText.GetUserMessage("NAME"))});
            this.ProFlatLookUpEdit.DataSource = this.proBldFlatObjectBindingSource;
            this.ProFlatLookUpEdit.DisplayMember = "Name";
            this.ProFlatLookUpEdit.Name = "ProFlatLookUpEdit";
            this.ProFlatLookUpEdit.NullText = "";
            this.ProFlatLookUpEdit.ValueMember = "ProBldFlatCode";
            // 
            // proBldFlatObjectBindingSource
            // 
            this.proBldFlatObjectBindingSource.DataSource = typeof(RentalModule.Model.Areas.ProBldFlatObject);
            // 
            // colProZoneCode
            // 
            this.colProZoneCode.ColumnEdit = this.ProZoneLookUpEdit;
            this.colProZoneCode.FieldName = "ProZoneCode";
            this.colProZoneCode.Name = "colProZoneCode";
            this.colProZoneCode.OptionsColumn.AllowEdit = false;
            this.colProZoneCode.Visible = true;
            this.colProZoneCode.VisibleIndex = 11;
            // 
            // ProZoneLookUpEdit
            // 
            this.ProZoneLookUpEdit.AutoHeight = false;
            this.ProZoneLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ProZoneLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ProBldZoneCode", 80, FDVLib.cJTApplicationText.GetUserMessage("LabelCode")),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 150, FDVLib.cJTApplicationText.GetUserMessage("NAME"))});
            this.ProZoneLookUpEdit.DataSource = this.proBldZoneObjectBindingSource;
            this.ProZoneLookUpEdit.DisplayMember = "Name";
            this.ProZoneLookUpEdit.Name = "ProZoneLookUpEdit";
            this.ProZoneLookUpEdit.NullText = "";
            this.ProZoneLookUpEdit.ValueMember = "ProBldZoneCode";
            // 
            // proBldZoneObjectBindingSource
            // 
            this.proBldZoneObjectBindingSource.DataSource = typeof(RentalModule.Model.Areas.ProBldZoneObject);
            // 
            // colProRoomCode
            // 
            this.colProRoomCode.ColumnEdit = this.ProRoomLookUpEdit;
            this.colProRoomCode.FieldName = "ProRoomCode";
            this.colProRoomCode.Name = "colProRoomCode";
            this.colProRoomCode.OptionsColumn.AllowEdit = false;
            // 
            // ProRoomLookUpEdit
            // 
            this.ProRoomLookUpEdit.AutoHeight = false;
            this.ProRoomLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ProRoomLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ProBldRoomCode", 80, FDVLib.cJTApplicationText.GetUserMessage("LabelCode")),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 150, FDVLib.cJTApplicationText.GetUserMessage("NAME"))});
            this.ProRoomLookUpEdit.DataSource = this.proBldRoomObjectBindingSource;
            this.ProRoomLookUpEdit.DisplayMember = "Name";
            this.ProRoomLookUpEdit.Name = "ProRoomLookUpEdit";
            this.ProRoomLookUpEdit.NullText = "";
            this.ProRoomLookUpEdit.ValueMember = "ProBldRoomCode";
            // 
            // proBldRoomObjectBindingSource
            // 
            this.proBldRoomObjectBindingSource.DataSource = typeof(RentalModule.Model.Areas.ProBldRoomObject);
            // 
            // colProLandCode
            // 
            this.colProLandCode.ColumnEdit = this.ProLandLookUpEdit;
            this.colProLandCode.FieldName = "ProLandCode";
            this.colProLandCode.Name = "colProLandCode";
            this.colProLandCode.OptionsColumn.AllowEdit = false;
            // 
            // ProLandLookUpEdit
            // 
            this.ProLandLookUpEdit.AutoHeight = false;
            this.ProLandLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ProLandLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ProLandCode", 80, FDVLib.cJTApplicationText.GetUserMessage("LabelCode")),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 150, FDVLib.cJTApplicationText.GetUserMessage("NAME"))});
            this.ProLandLookUpEdit.DataSource = this.proLandObjectBindingSource;
            this.ProLandLookUpEdit.DisplayMember = "Name";
            this.ProLandLookUpEdit.Name = "ProLandLookUpEdit";
            this.ProLandLookUpEdit.NullText = "";
            this.ProLandLookUpEdit.ValueMember = "ProLandCode";
            // 
            // proLandObjectBindingSource
            // 
            this.proLandObjectBindingSource.DataSource = typeof(RentalModule.Model.Areas.ProLandObject);
            // 
            // colProGroundCode
            // 
            this.colProGroundCode.ColumnEdit = this.ProGroundLookUpEdit;
            this.colProGroundCode.FieldName = "ProGroundCode";
            this.colProGroundCode.Name = "colProGroundCode";
            this.colProGroundCode.OptionsColumn.AllowEdit = false;
            // 
            // ProGroundLookUpEdit
            // 
            this.ProGroundLookUpEdit.AutoHeight = false;
            this.ProGroundLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ProGroundLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ProGroundCode", 80, FDVLib.cJTApplicationText.GetUserMessage("LabelCode")),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 150, FDVLib.cJTApplicationText.GetUserMessage("NAME"))});
            this.ProGroundLookUpEdit.DataSource = this.proGroundObjectBindingSource;
            this.ProGroundLookUpEdit.DisplayMember = "Name";
            this.ProGroundLookUpEdit.Name = "ProGroundLookUpEdit";
            this.ProGroundLookUpEdit.NullText = "";
            this.ProGroundLookUpEdit.ValueMember = "ProGroundCode";
            // 
            // proGroundObjectBindingSource
            // 
            this.proGroundObjectBindingSource.DataSource = typeof(RentalModule.Model.Areas.ProGroundObject);
            // 
            // colPeriodRuleDescription
            // 
            this.colPeriodRuleDescription.FieldName = "PeriodRuleDescription";
            this.colPeriodRuleDescription.Name = "colPeriodRuleDescription";
            this.colPeriodRuleDescription.OptionsColumn.AllowEdit = false;
            this.colPeriodRuleDescription.OptionsColumn.ReadOnly = true;
            this.colPeriodRuleDescription.Visible = true;
            this.colPeriodRuleDescription.VisibleIndex = 15;
            // 
            // colAccountsForLineIsNotValid
            // 
            this.colAccountsForLineIsNotValid.FieldName = "AccountsForLineIsNotValid";
            this.colAccountsForLineIsNotValid.Name = "colAccountsForLineIsNotValid";
            this.colAccountsForLineIsNotValid.OptionsColumn.ReadOnly = true;
            // 
            // colLealeaseId
            // 
            this.colLealeaseId.FieldName = "LealeaseId";
            this.colLealeaseId.Name = "colLealeaseId";
            this.colLealeaseId.OptionsColumn.AllowEdit = false;
            // 
            // colLeaseContract
            // 
            this.colLeaseContract.FieldName = "LeaseContract";
            this.colLeaseContract.Name = "colLeaseContract";
            this.colLeaseContract.OptionsColumn.AllowEdit = false;
            // 
            // colCostPrYear
            // 
            this.colCostPrYear.FieldName = "CostPrYear";
            this.colCostPrYear.Name = "colCostPrYear";
            this.colCostPrYear.OptionsColumn.AllowEdit = false;
            // 
            // colCostPrMonth
            // 
            this.colCostPrMonth.FieldName = "CostPrMonth";
            this.colCostPrMonth.Name = "colCostPrMonth";
            this.colCostPrMonth.OptionsColumn.AllowEdit = false;
            // 
            // colCostPrUnit
            // 
            this.colCostPrUnit.FieldName = "CostPrUnit";
            this.colCostPrUnit.Name = "colCostPrUnit";
            this.colCostPrUnit.OptionsColumn.AllowEdit = false;
            // 
            // colCostPrArea
            // 
            this.colCostPrArea.FieldName = "CostPrArea";
            this.colCostPrArea.Name = "colCostPrArea";
            this.colCostPrArea.OptionsColumn.AllowEdit = false;
            // 
            // colArea
            // 
            this.colArea.FieldName = "Area";
            this.colArea.Name = "colArea";
            this.colArea.OptionsColumn.AllowEdit = false;
            // 
            // colNoOfUnits
            // 
            this.colNoOfUnits.FieldName = "NoOfUnits";
            this.colNoOfUnits.Name = "colNoOfUnits";
            this.colNoOfUnits.OptionsColumn.AllowEdit = false;
            // 
            // colCostAddDescription
            // 
            this.colCostAddDescription.FieldName = "CostAddDescription";
            this.colCostAddDescription.Name = "colCostAddDescription";
            this.colCostAddDescription.OptionsColumn.AllowEdit = false;
            // 
            // colCostCategoryDescription
            // 
            this.colCostCategoryDescription.FieldName = "CostCategoryDescription";
            this.colCostCategoryDescription.Name = "colCostCategoryDescription";
            this.colCostCategoryDescription.OptionsColumn.AllowEdit = false;
            this.colCostCategoryDescription.Visible = true;
            this.colCostCategoryDescription.VisibleIndex = 8;
            // 
            // colCostCategory
            // 
            this.colCostCategory.ColumnEdit = this.CostCategoryLookUpEdit;
            this.colCostCategory.FieldName = "CostCategory";
            this.colCostCategory.Name = "colCostCategory";
            this.colCostCategory.OptionsColumn.AllowEdit = false;
            // 
            // CostCategoryLookUpEdit
            // 
            this.CostCategoryLookUpEdit.AutoHeight = false;
            this.CostCategoryLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.CostCategoryLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", FDVLib.cJTApplicationText.GetUserMessage("LabelCode"), 48, DevExpress.Utils.FormatType.Numeric, "", true, DevExpress.Utils.HorzAlignment.Far),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", FDVLib.cJTApplicationText.GetUserMessage("DESC"), 63, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near)});
            this.CostCategoryLookUpEdit.DataSource = this.costCategoryBindingSource;
            this.CostCategoryLookUpEdit.DisplayMember = "Description";
            this.CostCategoryLookUpEdit.Name = "CostCategoryLookUpEdit";
            this.CostCategoryLookUpEdit.NullText = "";
            this.CostCategoryLookUpEdit.ValueMember = "Code";
            // 
            // costCategoryBindingSource
            // 
            this.costCategoryBindingSource.DataSource = typeof(RentalModule.Model.LookupValues.CostCategory);
            // 
            // colCostArticle
            // 
            this.colCostArticle.ColumnEdit = this.CostArticleLookUpEdit;
            this.colCostArticle.FieldName = "CostArticle";
            this.colCostArticle.Name = "colCostArticle";
            this.colCostArticle.OptionsColumn.AllowEdit = false;
            this.colCostArticle.Visible = true;
            this.colCostArticle.VisibleIndex = 10;
            // 
            // CostArticleLookUpEdit
            // 
            this.CostArticleLookUpEdit.AutoHeight = false;
            this.CostArticleLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.CostArticleLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", FDVLib.cJTApplicationText.GetUserMessage("LabelCode"), 48, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", FDVLib.cJTApplicationText.GetUserMessage("DESC"), 63, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near)});
            this.CostArticleLookUpEdit.DataSource = this.costArticleBindingSource;
            this.CostArticleLookUpEdit.DisplayMember = "Description";
            this.CostArticleLookUpEdit.Name = "CostArticleLookUpEdit";
            this.CostArticleLookUpEdit.NullText = "";
            this.CostArticleLookUpEdit.ValueMember = "Code";
            // 
            // costArticleBindingSource
            // 
            this.costArticleBindingSource.DataSource = typeof(RentalModule.Model.LookupValues.CostArticle);
            // 
            // colCostArticleDescription
            // 
            this.colCostArticleDescription.FieldName = "CostArticleDescription";
            this.colCostArticleDescription.Name = "colCostArticleDescription";
            this.colCostArticleDescription.OptionsColumn.AllowEdit = false;
            this.colCostArticleDescription.Visible = true;
            this.colCostArticleDescription.VisibleIndex = 22;
            // 
            // colCostServiceDescription
            // 
            this.colCostServiceDescription.FieldName = "CostServiceDescription";
            this.colCostServiceDescription.Name = "colCostServiceDescription";
            this.colCostServiceDescription.OptionsColumn.AllowEdit = false;
            this.colCostServiceDescription.Visible = true;
            this.colCostServiceDescription.VisibleIndex = 26;
            // 
            // colCostService
            // 
            this.colCostService.ColumnEdit = this.CostServiceLookUpEdit;
            this.colCostService.FieldName = "CostService";
            this.colCostService.Name = "colCostService";
            this.colCostService.OptionsColumn.AllowEdit = false;
            this.colCostService.Visible = true;
            this.colCostService.VisibleIndex = 14;
            // 
            // CostServiceLookUpEdit
            // 
            this.CostServiceLookUpEdit.AutoHeight = false;
            this.CostServiceLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.CostServiceLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", FDVLib.cJTApplicationText.GetUserMessage("LabelCode"), 48, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", FDVLib.cJTApplicationText.GetUserMessage("DESC"), 63, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near)});
            this.CostServiceLookUpEdit.DataSource = this.costServiceBindingSource;
            this.CostServiceLookUpEdit.DisplayMember = "Description";
            this.CostServiceLookUpEdit.Name = "CostServiceLookUpEdit";
            this.CostServiceLookUpEdit.NullText = "";
            this.CostServiceLookUpEdit.ValueMember = "Code";
            // 
            // costServiceBindingSource
            // 
            this.costServiceBindingSource.DataSource = typeof(RentalModule.Model.LookupValues.CostService);
            // 
            // colCostServiceDerivedFromCostCategory
            // 
            this.colCostServiceDerivedFromCostCategory.FieldName = "CostServiceDerivedFromCostCategory";
            this.colCostServiceDerivedFromCostCategory.Name = "colCostServiceDerivedFromCostCategory";
            this.colCostServiceDerivedFromCostCategory.OptionsColumn.AllowEdit = false;
            // 
            // colCostAccountDescription
            // 
            this.colCostAccountDescription.FieldName = "CostAccountDescription";
            this.colCostAccountDescription.Name = "colCostAccountDescription";
            this.colCostAccountDescription.OptionsColumn.AllowEdit = false;
            this.colCostAccountDescription.Visible = true;
            this.colCostAccountDescription.VisibleIndex = 24;
            // 
            // colCostAccount
            // 
            this.colCostAccount.ColumnEdit = this.CostAccountLookUpEdit;
            this.colCostAccount.FieldName = "CostAccount";
            this.colCostAccount.Name = "colCostAccount";
            this.colCostAccount.OptionsColumn.AllowEdit = false;
            this.colCostAccount.Visible = true;
            this.colCostAccount.VisibleIndex = 12;
            // 
            // CostAccountLookUpEdit
            // 
            this.CostAccountLookUpEdit.AutoHeight = false;
            this.CostAccountLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.CostAccountLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", FDVLib.cJTApplicationText.GetUserMessage("LabelCode"), 48, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", FDVLib.cJTApplicationText.GetUserMessage("DESC"), 63, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near)});
            this.CostAccountLookUpEdit.DataSource = this.costAccountBindingSource;
            this.CostAccountLookUpEdit.DisplayMember = "Description";
            this.CostAccountLookUpEdit.Name = "CostAccountLookUpEdit";
            this.CostAccountLookUpEdit.NullText = "";
            this.CostAccountLookUpEdit.ValueMember = "Code";
            // 
            // costAccountBindingSource
            // 
            this.costAccountBindingSource.DataSource = typeof(RentalModule.Model.LookupValues.CostAccount);
            // 
            // colCostOrgDerivedFromCostCategory
            // 
            this.colCostOrgDerivedFromCostCategory.FieldName = "CostOrgDerivedFromCostCategory";
            this.colCostOrgDerivedFromCostCategory.Name = "colCostOrgDerivedFromCostCategory";
            this.colCostOrgDerivedFromCostCategory.OptionsColumn.AllowEdit = false;
            // 
            // colCostOrg
            // 
            this.colCostOrg.ColumnEdit = this.CostOrgLookUpEdit;
            this.colCostOrg.FieldName = "CostOrg";
            this.colCostOrg.Name = "colCostOrg";
            this.colCostOrg.OptionsColumn.AllowEdit = false;
            // 
            // CostOrgLookUpEdit
            // 
            this.CostOrgLookUpEdit.AutoHeight = false;
            this.CostOrgLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.CostOrgLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", FDVLib.cJTApplicationText.GetUserMessage("LabelCode"), 48, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", FDVLib.cJTApplicationText.GetUserMessage("DESC"), 63, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near)});
            this.CostOrgLookUpEdit.DataSource = this.costOrgItemBindingSource;
            this.CostOrgLookUpEdit.DisplayMember = "Description";
            this.CostOrgLookUpEdit.Name = "CostOrgLookUpEdit";
            this.CostOrgLookUpEdit.NullText = "";
            this.CostOrgLookUpEdit.ValueMember = "Code";
            // 
            // costOrgItemBindingSource
            // 
            this.costOrgItemBindingSource.DataSource = typeof(RentalModule.Model.LookupValues.CostOrgItem);
            // 
            // colCostOrgDescription
            // 
            this.colCostOrgDescription.FieldName = "CostOrgDescription";
            this.colCostOrgDescription.Name = "colCostOrgDescription";
            this.colCostOrgDescription.OptionsColumn.AllowEdit = false;
            this.colCostOrgDescription.Visible = true;
            this.colCostOrgDescription.VisibleIndex = 23;
            // 
            // colCostCenterDescription
            // 
            this.colCostCenterDescription.FieldName = "CostCenterDescription";
            this.colCostCenterDescription.Name = "colCostCenterDescription";
            this.colCostCenterDescription.OptionsColumn.AllowEdit = false;
            this.colCostCenterDescription.Visible = true;
            this.colCostCenterDescription.VisibleIndex = 25;
            // 
            // colCostCenter
            // 
            this.colCostCenter.ColumnEdit = this.CostCenterLookUpEdit;
            this.colCostCenter.FieldName = "CostCenter";
            this.colCostCenter.Name = "colCostCenter";
            this.colCostCenter.OptionsColumn.AllowEdit = false;
            this.colCostCenter.Visible = true;
            this.colCostCenter.VisibleIndex = 13;
            // 
            // CostCenterLookUpEdit
            // 
            this.CostCenterLookUpEdit.AutoHeight = false;
            this.CostCenterLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.CostCenterLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", FDVLib.cJTApplicationText.GetUserMessage("LabelCode"), 48, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", FDVLib.cJTApplicationText.GetUserMessage("DESC"), 63, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near)});
            this.CostCenterLookUpEdit.DataSource = this.costCenterBindingSource;
            this.CostCenterLookUpEdit.DisplayMember = "Description";
            this.CostCenterLookUpEdit.Name = "CostCenterLookUpEdit";
            this.CostCenterLookUpEdit.NullText = "";
            this.CostCenterLookUpEdit.ValueMember = "Code";
            // 
            // costCenterBindingSource
            // 
            this.costCenterBindingSource.DataSource = typeof(RentalModule.Model.LookupValues.CostCenter);
            // 
            // colPropertyCostCode
            // 
            this.colPropertyCostCode.ColumnEdit = this.PropertyCostCodeLookUpEdit;
            this.colPropertyCostCode.FieldName = "PropertyCostCode";
            this.colPropertyCostCode.Name = "colPropertyCostCode";
            // 
            // PropertyCostCodeLookUpEdit
            // 
            this.PropertyCostCodeLookUpEdit.AutoHeight = false;
            this.PropertyCostCodeLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.PropertyCostCodeLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ProCode", 80, FDVLib.cJTApplicationText.GetUserMessage("LabelCode")),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 150, FDVLib.cJTApplicationText.GetUserMessage("NAME"))});
            this.PropertyCostCodeLookUpEdit.DataSource = this.proObjectBindingSource;
            this.PropertyCostCodeLookUpEdit.DisplayMember = "Name";
            this.PropertyCostCodeLookUpEdit.Name = "PropertyCostCodeLookUpEdit";
            this.PropertyCostCodeLookUpEdit.NullText = "";
            this.PropertyCostCodeLookUpEdit.ValueMember = "ProCode";
            // 
            // colCostCenterDerivedFromCostCategory
            // 
            this.colCostCenterDerivedFromCostCategory.FieldName = "CostCenterDerivedFromCostCategory";
            this.colCostCenterDerivedFromCostCategory.Name = "colCostCenterDerivedFromCostCategory";
            this.colCostCenterDerivedFromCostCategory.OptionsColumn.AllowEdit = false;
            // 
            // colBuildingCostCode
            // 
            this.colBuildingCostCode.ColumnEdit = this.BuildingCostCodeLookUpEdit;
            this.colBuildingCostCode.FieldName = "BuildingCostCode";
            this.colBuildingCostCode.Name = "colBuildingCostCode";
            // 
            // BuildingCostCodeLookUpEdit
            // 
            this.BuildingCostCodeLookUpEdit.AutoHeight = false;
            this.BuildingCostCodeLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.BuildingCostCodeLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ProBldCode", 80, FDVLib.cJTApplicationText.GetUserMessage("LabelCode")),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 150, FDVLib.cJTApplicationText.GetUserMessage("NAME"))});
            this.BuildingCostCodeLookUpEdit.DataSource = this.proBldObjectBindingSource;
            this.BuildingCostCodeLookUpEdit.DisplayMember = "Name";
            this.BuildingCostCodeLookUpEdit.Name = "BuildingCostCodeLookUpEdit";
            this.BuildingCostCodeLookUpEdit.NullText = "";
            this.BuildingCostCodeLookUpEdit.ValueMember = "ProBldCode";
            // 
            // colBuildingCostName
            // 
            this.colBuildingCostName.FieldName = "BuildingCostName";
            this.colBuildingCostName.Name = "colBuildingCostName";
            this.colBuildingCostName.OptionsColumn.AllowEdit = false;
            this.colBuildingCostName.Visible = true;
            this.colBuildingCostName.VisibleIndex = 27;
            // 
            // colPropertyCostName
            // 
            this.colPropertyCostName.FieldName = "PropertyCostName";
            this.colPropertyCostName.Name = "colPropertyCostName";
            this.colPropertyCostName.OptionsColumn.AllowEdit = false;
            this.colPropertyCostName.Visible = true;
            this.colPropertyCostName.VisibleIndex = 28;
            // 
            // colProjectCode
            // 
            this.colProjectCode.FieldName = "ProjectCode";
            this.colProjectCode.Name = "colProjectCode";
            this.colProjectCode.OptionsColumn.AllowEdit = false;
            // 
            // colInvVatCode
            // 
            this.colInvVatCode.FieldName = "InvVatCode";
            this.colInvVatCode.Name = "colInvVatCode";
            this.colInvVatCode.OptionsColumn.AllowEdit = false;
            // 
            // colInvVatCodeDerivedFromCostCategory
            // 
            this.colInvVatCodeDerivedFromCostCategory.FieldName = "InvVatCodeDerivedFromCostCategory";
            this.colInvVatCodeDerivedFromCostCategory.Name = "colInvVatCodeDerivedFromCostCategory";
            this.colInvVatCodeDerivedFromCostCategory.OptionsColumn.AllowEdit = false;
            // 
            // colFromDate
            // 
            this.colFromDate.FieldName = "FromDate";
            this.colFromDate.Name = "colFromDate";
            this.colFromDate.OptionsColumn.AllowEdit = false;
            this.colFromDate.Visible = true;
            this.colFromDate.VisibleIndex = 16;
            // 
            // colToDate
            // 
            this.colToDate.FieldName = "ToDate";
            this.colToDate.Name = "colToDate";
            this.colToDate.OptionsColumn.AllowEdit = false;
            this.colToDate.Visible = true;
            this.colToDate.VisibleIndex = 17;
            // 
            // colSeasonStartDay
            // 
            this.colSeasonStartDay.FieldName = "SeasonStartDay";
            this.colSeasonStartDay.Name = "colSeasonStartDay";
            this.colSeasonStartDay.OptionsColumn.AllowEdit = false;
            // 
            // colSeasonStartMonth
            // 
            this.colSeasonStartMonth.FieldName = "SeasonStartMonth";
            this.colSeasonStartMonth.Name = "colSeasonStartMonth";
            this.colSeasonStartMonth.OptionsColumn.AllowEdit = false;
            // 
            // colSeasonEndDay
            // 
            this.colSeasonEndDay.FieldName = "SeasonEndDay";
            this.colSeasonEndDay.Name = "colSeasonEndDay";
            this.colSeasonEndDay.OptionsColumn.AllowEdit = false;
            // 
            // colSeasonEndMonth
            // 
            this.colSeasonEndMonth.FieldName = "SeasonEndMonth";
            this.colSeasonEndMonth.Name = "colSeasonEndMonth";
            this.colSeasonEndMonth.OptionsColumn.AllowEdit = false;
            // 
            // colCostItemAddDescription
            // 
            this.colCostItemAddDescription.FieldName = "CostItemAddDescription";
            this.colCostItemAddDescription.Name = "colCostItemAddDescription";
            this.colCostItemAddDescription.OptionsColumn.AllowEdit = false;
            this.colCostItemAddDescription.OptionsColumn.ReadOnly = true;
            // 
            // colCostItemDescription
            // 
            this.colCostItemDescription.FieldName = "CostItemDescription";
            this.colCostItemDescription.Name = "colCostItemDescription";
            this.colCostItemDescription.OptionsColumn.AllowEdit = false;
            this.colCostItemDescription.Visible = true;
            this.colCostItemDescription.VisibleIndex = 18;
            // 
            // colCostItemDetailDescription
            // 
            this.colCostItemDetailDescription.FieldName = "CostItemDetailDescription";
            this.colCostItemDetailDescription.Name = "colCostItemDetailDescription";
            this.colCostItemDetailDescription.OptionsColumn.AllowEdit = false;
            this.colCostItemDetailDescription.Visible = true;
            this.colCostItemDetailDescription.VisibleIndex = 0;
            // 
            // colCreatedDate
            // 
            this.colCreatedDate.FieldName = "CreatedDate";
            this.colCreatedDate.Name = "colCreatedDate";
            this.colCreatedDate.OptionsColumn.AllowEdit = false;
            // 
            // colCreatedBy
            // 
            this.colCreatedBy.FieldName = "CreatedBy";
            this.colCreatedBy.Name = "colCreatedBy";
            this.colCreatedBy.OptionsColumn.AllowEdit = false;
            // 
            // colModifiedDate
            // 
            this.colModifiedDate.FieldName = "ModifiedDate";
            this.colModifiedDate.Name = "colModifiedDate";
            this.colModifiedDate.OptionsColumn.AllowEdit = false;
            // 
            // colLoggedDate
            // 
            this.colLoggedDate.FieldName = "LoggedDate";
            this.colLoggedDate.Name = "colLoggedDate";
            this.colLoggedDate.OptionsColumn.AllowEdit = false;
            // 
            // colLoggedBy
            // 
            this.colLoggedBy.FieldName = "LoggedBy";
            this.colLoggedBy.Name = "colLoggedBy";
            this.colLoggedBy.OptionsColumn.AllowEdit = false;
            // 
            // colModifiedBy
            // 
            this.colModifiedBy.FieldName = "ModifiedBy";
            this.colModifiedBy.Name = "colModifiedBy";
            this.colModifiedBy.OptionsColumn.AllowEdit = false;
            // 
            // colCostForPeriodInvoiceView
            // 
            this.colCostForPeriodInvoiceView.FieldName = "CostForPeriodInvoiceView";
            this.colCostForPeriodInvoiceView.Name = "colCostForPeriodInvoiceView";
            this.colCostForPeriodInvoiceView.Visible = true;
            this.colCostForPeriodInvoiceView.VisibleIndex = 29;
            // 
            // colCostForPeriod
            // 
            this.colCostForPeriod.FieldName = "CostForPeriod";
            this.colCostForPeriod.Name = "colCostForPeriod";
            this.colCostForPeriod.OptionsColumn.AllowEdit = false;
            // 
            // colCostForPeriodRounded
            // 
            this.colCostForPeriodRounded.FieldName = "CostForPeriodRounded";
            this.colCostForPeriodRounded.Name = "colCostForPeriodRounded";
            this.colCostForPeriodRounded.OptionsColumn.AllowEdit = false;
            this.colCostForPeriodRounded.OptionsColumn.ReadOnly = true;
            // 
            // colCorrectedCostForPeriod
            // 
            this.colCorrectedCostForPeriod.FieldName = "CorrectedCostForPeriod";
            this.colCorrectedCostForPeriod.Name = "colCorrectedCostForPeriod";
            this.colCorrectedCostForPeriod.OptionsColumn.AllowEdit = false;
            // 
            // colCorrectedCostForPeriodRounded
            // 
            this.colCorrectedCostForPeriodRounded.FieldName = "CorrectedCostForPeriodRounded";
            this.colCorrectedCostForPeriodRounded.Name = "colCorrectedCostForPeriodRounded";
            this.colCorrectedCostForPeriodRounded.OptionsColumn.AllowEdit = false;
            this.colCorrectedCostForPeriodRounded.OptionsColumn.ReadOnly = true;
            // 
            // colPreviouslyInvoicedPeriod
            // 
            this.colPreviouslyInvoicedPeriod.FieldName = "PreviouslyInvoicedPeriod";
            this.colPreviouslyInvoicedPeriod.Name = "colPreviouslyInvoicedPeriod";
            this.colPreviouslyInvoicedPeriod.OptionsColumn.AllowEdit = false;
            // 
            // colPreviouslyInvoicedPeriodRounded
            // 
            this.colPreviouslyInvoicedPeriodRounded.FieldName = "PreviouslyInvoicedPeriodRounded";
            this.colPreviouslyInvoicedPeriodRounded.Name = "colPreviouslyInvoicedPeriodRounded";
            this.colPreviouslyInvoicedPeriodRounded.OptionsColumn.AllowEdit = false;
            this.colPreviouslyInvoicedPeriodRounded.OptionsColumn.ReadOnly = true;
            // 
            // colNote
            // 
            this.colNote.FieldName = "Note";
            this.colNote.Name = "colNote";
            this.colNote.OptionsColumn.AllowEdit = false;
            // 
            // colIsInvoiceAble
            // 
            this.colIsInvoiceAble.FieldName = "IsInvoiceAble";
            this.colIsInvoiceAble.Name = "colIsInvoiceAble";
            this.colIsInvoiceAble.OptionsColumn.AllowEdit = false;
            // 
            // panelControl3
            // 
            this.panelControl3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl3.Location = new System.Drawing.Point(2, 20);
            this.panelControl3.Name = "panelControl3";
            this.panelControl3.Size = new System.Drawing.Size(1240, 21);
            this.panelControl3.TabIndex = 2;
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colProCode1,
            this.colName});
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // colProCode1
            // 
            this.colProCode1.FieldName = "ProCode";
            this.colProCode1.Name = "colProCode1";
            this.colProCode1.OptionsColumn.AllowEdit = false;
            this.colProCode1.Visible = true;
            this.colProCode1.VisibleIndex = 0;
            // 
            // colName
            // 
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowEdit = false;
            this.colName.Visible = true;
            this.colName.VisibleIndex = 1;
            // 
            // InvoiceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1244, 887);
            this.Controls.Add(this.splitContainerControl2);
            this.Controls.Add(this.panelControl1);
            this.Name = "InvoiceView";
            this.Text = "InvoiceView";
            ((System.ComponentModel.ISupportInitialize)(this.invoiceBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2)).EndInit();
            this.splitContainerControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl5)).EndInit();
            this.splitContainerControl5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dueDateOverrideDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dueDateOverrideDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.relatedInvoice.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.relatedCorrection.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit15.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.createdDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit13.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl5)).EndInit();
            this.groupControl5.ResumeLayout(false);
            this.groupControl5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.externalNoteEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.internalNoteEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).EndInit();
            this.groupControl4.ResumeLayout(false);
            this.groupControl4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RejectedDateTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RejectCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RejectedByTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TransferredToLog.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ApprovedDateTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ApproveCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ApprovedByTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CheckedDateTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ControlledCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CheckedByTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit8.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.invoicingYear.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit6.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit5.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customerAddress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dueDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.attachmentGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
            this.groupControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fakturalinjerBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProCodeLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.proObjectBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProBldCodeLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.proBldObjectBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProFloorLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.proBldFloorObjectBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProFlatLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.proBldFlatObjectBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProZoneLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.proBldZoneObjectBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProRoomLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.proBldRoomObjectBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProLandLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.proLandObjectBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProGroundLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.proGroundObjectBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostCategoryLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.costCategoryBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostArticleLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.costArticleBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostServiceLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.costServiceBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostAccountLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.costAccountBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostOrgLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.costOrgItemBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostCenterLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.costCenterBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PropertyCostCodeLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BuildingCostCodeLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
