namespace QuadaNix.RentalGUI.View
{
    partial class PaymentPlan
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PaymentPlan));
            this.detailView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colInvoiceMonthText1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoicingYear1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIsCreditInvoice1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIsInInvoiceSuggestions1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIsInInvoiceLog1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIsForeCast1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCustomerName1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colContractNumber1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDescription1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoicingMonth1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoicingPeriod1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colContractID1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLeaFreqTypeText1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProBldCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProBldName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProBldFloorCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProBldFlatCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProBldZoneCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProBldRoomCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProGroundCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProLandCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLeaseDetType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLeaseDetTypeText = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLeaseDetId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostPrYear = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostPrMonth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostPrUnit = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostPrArea = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNoOfUnits = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostCategoryDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostCategory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostArticle = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostService = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostServiceDerivedFromCostCategory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostAccount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostCenter = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostCenterDerivedFromCostCategory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostOrg = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostOrgDerivedFromCostCategory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProjectCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFromDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colToDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colGroundAddress = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostItemDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostItemDetailDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCreatedDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCreatedBy = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModifiedDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLoggedDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModifiedBy = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostForPeriod = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostForPeriodRounded = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCorrectedCostForPeriod = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCorrectedCostForPeriodRounded = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNote = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvType1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIsInvoiceAble = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colHasContractData = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPeriodsStartDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPeriodsNumber = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostAccountName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostArticleName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostCenterName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostOrgName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostServiceName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBuildingCostName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPropertyCostName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPropertyCostCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBuildingCostCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.paymentGridControl = new DevExpress.XtraGrid.GridControl();
            this.invoiceRowBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.masterView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colFromPeriod = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoicingYear = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPeriodName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPeriodText = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoicingPeriod = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoicingMonth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoiceMonthText = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCreatedDate1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDateDue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoiceDateFrom = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoiceDateTo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIsCreditInvoice = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIsInInvoiceSuggestions = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIsInInvoiceLog = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExternalNote = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIsForeCast = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTotalInvoiceAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvTypeText = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoiceID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCustomerID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCustomerName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLeaFreqType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLeaFreqTypeText = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colContractID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colContractNumber = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPropertyObject = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBuildingObject = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRegion = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostPlace = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colReminderStatus = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colReminderDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExternalInvoiceNumber = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExternalInvoiceDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoiceStatus = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCurrencyCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoiceAmountNet = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoiceAmountGross = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoiceAmountFromExternal = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPaidAmountGross = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDueDateOverride = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoiceDocumentLink = new DevExpress.XtraGrid.Columns.GridColumn();
            this.invoiceDocumentHyperLinkEdit = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.colInternalNote = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDocumentsExists = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.showInvoiceBtn = new DevExpress.XtraEditors.SimpleButton();
            this.invoiceBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.detailView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.paymentGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.invoiceRowBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.masterView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.invoiceDocumentHyperLinkEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.invoiceBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // detailView
            // 
            this.detailView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colInvoiceMonthText1,
            this.colInvoicingYear1,
            this.colIsCreditInvoice1,
            this.colIsInInvoiceSuggestions1,
            this.colIsInInvoiceLog1,
            this.colIsForeCast1,
            this.colCustomerName1,
            this.colContractNumber1,
            this.colDescription1,
            this.colInvoicingMonth1,
            this.colInvoicingPeriod1,
            this.colContractID1,
            this.colLeaFreqTypeText1,
            this.colProCode,
            this.colProBldCode,
            this.colProName,
            this.colProBldName,
            this.colProBldFloorCode,
            this.colProBldFlatCode,
            this.colProBldZoneCode,
            this.colProBldRoomCode,
            this.colProGroundCode,
            this.colProLandCode,
            this.colLeaseDetType,
            this.colLeaseDetTypeText,
            this.colLeaseDetId,
            this.colCostPrYear,
            this.colCostPrMonth,
            this.colCostPrUnit,
            this.colCostPrArea,
            this.colNoOfUnits,
            this.colCostCategoryDescription,
            this.colCostCategory,
            this.colCostArticle,
            this.colCostService,
            this.colCostServiceDerivedFromCostCategory,
            this.colCostAccount,
            this.colCostCenter,
            this.colCostCenterDerivedFromCostCategory,
            this.colCostOrg,
            this.colCostOrgDerivedFromCostCategory,
            this.colProjectCode,
            this.colFromDate,
            this.colToDate,
            this.colGroundAddress,
            this.colCostItemDescription,
            this.colCostItemDetailDescription,
            this.colCreatedDate,
            this.colCreatedBy,
            this.colModifiedDate,
            this.colLoggedDate,
            this.colModifiedBy,
            this.colCostForPeriod,
            this.colCostForPeriodRounded,
            this.colCorrectedCostForPeriod,
            this.colCorrectedCostForPeriodRounded,
            this.colNote,
            this.colInvType1,
            this.colIsInvoiceAble,
            this.colHasContractData,
            this.colPeriodsStartDate,
            this.colPeriodsNumber,
            this.colCostAccountName,
            this.colCostArticleName,
            this.colCostCenterName,
            this.colCostOrgName,
            this.colCostServiceName,
            this.colBuildingCostName,
            this.colPropertyCostName,
            this.colPropertyCostCode,
            this.colBuildingCostCode});
            this.detailView.GridControl = this.paymentGridControl;
            this.detailView.Name = "detailView";
            // 
            // colInvoiceMonthText1
            // 
            this.colInvoiceMonthText1.FieldName = "InvoiceMonthText";
            this.colInvoiceMonthText1.Name = "colInvoiceMonthText1";
            this.colInvoiceMonthText1.Visible = true;
            this.colInvoiceMonthText1.VisibleIndex = 7;
            // 
            // colInvoicingYear1
            // 
            this.colInvoicingYear1.FieldName = "InvoicingYear";
            this.colInvoicingYear1.Name = "colInvoicingYear1";
            this.colInvoicingYear1.Visible = true;
            this.colInvoicingYear1.VisibleIndex = 8;
            // 
            // colIsCreditInvoice1
            // 
            this.colIsCreditInvoice1.FieldName = "IsCreditInvoice";
            this.colIsCreditInvoice1.Name = "colIsCreditInvoice1";
            this.colIsCreditInvoice1.Visible = true;
            this.colIsCreditInvoice1.VisibleIndex = 9;
            // 
            // colIsInInvoiceSuggestions1
            // 
            this.colIsInInvoiceSuggestions1.FieldName = "IsInInvoiceSuggestions";
            this.colIsInInvoiceSuggestions1.Name = "colIsInInvoiceSuggestions1";
            this.colIsInInvoiceSuggestions1.OptionsColumn.ReadOnly = true;
            this.colIsInInvoiceSuggestions1.Visible = true;
            this.colIsInInvoiceSuggestions1.VisibleIndex = 10;
            // 
            // colIsInInvoiceLog1
            // 
            this.colIsInInvoiceLog1.FieldName = "IsInInvoiceLog";
            this.colIsInInvoiceLog1.Name = "colIsInInvoiceLog1";
            this.colIsInInvoiceLog1.Visible = true;
            this.colIsInInvoiceLog1.VisibleIndex = 11;
            // 
            // colIsForeCast1
            // 
            this.colIsForeCast1.FieldName = "IsForeCast";
            this.colIsForeCast1.Name = "colIsForeCast1";
            this.colIsForeCast1.Visible = true;
            this.colIsForeCast1.VisibleIndex = 12;
            // 
            // colCustomerName1
            // 
            this.colCustomerName1.FieldName = "CustomerName";
            this.colCustomerName1.Name = "colCustomerName1";
            this.colCustomerName1.Visible = true;
            this.colCustomerName1.VisibleIndex = 5;
            // 
            // colContractNumber1
            // 
            this.colContractNumber1.FieldName = "ContractNumber";
            this.colContractNumber1.Name = "colContractNumber1";
            this.colContractNumber1.Visible = true;
            this.colContractNumber1.VisibleIndex = 1;
            // 
            // colDescription1
            // 
            this.colDescription1.FieldName = "Description";
            this.colDescription1.Name = "colDescription1";
            this.colDescription1.Visible = true;
            this.colDescription1.VisibleIndex = 3;
            // 
            // colInvoicingMonth1
            // 
            this.colInvoicingMonth1.FieldName = "InvoicingMonth";
            this.colInvoicingMonth1.Name = "colInvoicingMonth1";
            // 
            // colInvoicingPeriod1
            // 
            this.colInvoicingPeriod1.FieldName = "InvoicingPeriod";
            this.colInvoicingPeriod1.Name = "colInvoicingPeriod1";
            // 
            // colContractID1
            // 
            this.colContractID1.FieldName = "ContractID";
            this.colContractID1.Name = "colContractID1";
            // 
            // colLeaFreqTypeText1
            // 
            this.colLeaFreqTypeText1.FieldName = "LeaFreqTypeText";
            this.colLeaFreqTypeText1.Name = "colLeaFreqTypeText1";
            this.colLeaFreqTypeText1.Visible = true;
            this.colLeaFreqTypeText1.VisibleIndex = 6;
            // 
            // colProCode
            // 
            this.colProCode.FieldName = "ProCode";
            this.colProCode.Name = "colProCode";
            // 
            // colProBldCode
            // 
            this.colProBldCode.FieldName = "ProBldCode";
            this.colProBldCode.Name = "colProBldCode";
            // 
            // colProName
            // 
            this.colProName.FieldName = "ProName";
            this.colProName.Name = "colProName";
            // 
            // colProBldName
            // 
            this.colProBldName.FieldName = "ProBldName";
            this.colProBldName.Name = "colProBldName";
            // 
            // colProBldFloorCode
            // 
            this.colProBldFloorCode.FieldName = "ProBldFloorCode";
            this.colProBldFloorCode.Name = "colProBldFloorCode";
            // 
            // colProBldFlatCode
            // 
            this.colProBldFlatCode.FieldName = "ProBldFlatCode";
            this.colProBldFlatCode.Name = "colProBldFlatCode";
            // 
            // colProBldZoneCode
            // 
            this.colProBldZoneCode.FieldName = "ProBldZoneCode";
            this.colProBldZoneCode.Name = "colProBldZoneCode";
            // 
            // colProBldRoomCode
            // 
            this.colProBldRoomCode.FieldName = "ProBldRoomCode";
            this.colProBldRoomCode.Name = "colProBldRoomCode";
            // 
            // colProGroundCode
            // 
            this.colProGroundCode.FieldName = "ProGroundCode";
            this.colProGroundCode.Name = "colProGroundCode";
            this.colProGroundCode.Visible = true;
            this.colProGroundCode.VisibleIndex = 2;
            // 
            // colProLandCode
            // 
            this.colProLandCode.FieldName = "ProLandCode";
            this.colProLandCode.Name = "colProLandCode";
            // 
            // colLeaseDetType
            // 
            this.colLeaseDetType.FieldName = "LeaseDetType";
            this.colLeaseDetType.Name = "colLeaseDetType";
            // 
            // colLeaseDetTypeText
            // 
            this.colLeaseDetTypeText.FieldName = "LeaseDetTypeText";
            this.colLeaseDetTypeText.Name = "colLeaseDetTypeText";
            this.colLeaseDetTypeText.OptionsColumn.ReadOnly = true;
            this.colLeaseDetTypeText.Visible = true;
            this.colLeaseDetTypeText.VisibleIndex = 0;
            // 
            // colLeaseDetId
            // 
            this.colLeaseDetId.FieldName = "LeaseDetId";
            this.colLeaseDetId.Name = "colLeaseDetId";
            // 
            // colCostPrYear
            // 
            this.colCostPrYear.FieldName = "CostPrYear";
            this.colCostPrYear.Name = "colCostPrYear";
            // 
            // colCostPrMonth
            // 
            this.colCostPrMonth.FieldName = "CostPrMonth";
            this.colCostPrMonth.Name = "colCostPrMonth";
            // 
            // colCostPrUnit
            // 
            this.colCostPrUnit.FieldName = "CostPrUnit";
            this.colCostPrUnit.Name = "colCostPrUnit";
            // 
            // colCostPrArea
            // 
            this.colCostPrArea.FieldName = "CostPrArea";
            this.colCostPrArea.Name = "colCostPrArea";
            // 
            // colNoOfUnits
            // 
            this.colNoOfUnits.FieldName = "NoOfUnits";
            this.colNoOfUnits.Name = "colNoOfUnits";
            // 
            // colCostCategoryDescription
            // 
            this.colCostCategoryDescription.FieldName = "CostCategoryDescription";
            this.colCostCategoryDescription.Name = "colCostCategoryDescription";
            this.colCostCategoryDescription.Visible = true;
            this.colCostCategoryDescription.VisibleIndex = 13;
            // 
            // colCostCategory
            // 
            this.colCostCategory.FieldName = "CostCategory";
            this.colCostCategory.Name = "colCostCategory";
            // 
            // colCostArticle
            // 
            this.colCostArticle.FieldName = "CostArticle";
            this.colCostArticle.Name = "colCostArticle";
            // 
            // colCostService
            // 
            this.colCostService.FieldName = "CostService";
            this.colCostService.Name = "colCostService";
            this.colCostService.Visible = true;
            this.colCostService.VisibleIndex = 15;
            // 
            // colCostServiceDerivedFromCostCategory
            // 
            this.colCostServiceDerivedFromCostCategory.FieldName = "CostServiceDerivedFromCostCategory";
            this.colCostServiceDerivedFromCostCategory.Name = "colCostServiceDerivedFromCostCategory";
            // 
            // colCostAccount
            // 
            this.colCostAccount.FieldName = "CostAccount";
            this.colCostAccount.Name = "colCostAccount";
            this.colCostAccount.Visible = true;
            this.colCostAccount.VisibleIndex = 14;
            // 
            // colCostCenter
            // 
            this.colCostCenter.FieldName = "CostCenter";
            this.colCostCenter.Name = "colCostCenter";
            this.colCostCenter.Visible = true;
            this.colCostCenter.VisibleIndex = 16;
            // 
            // colCostCenterDerivedFromCostCategory
            // 
            this.colCostCenterDerivedFromCostCategory.FieldName = "CostCenterDerivedFromCostCategory";
            this.colCostCenterDerivedFromCostCategory.Name = "colCostCenterDerivedFromCostCategory";
            // 
            // colCostOrg
            // 
            this.colCostOrg.FieldName = "CostOrg";
            this.colCostOrg.Name = "colCostOrg";
            this.colCostOrg.Visible = true;
            this.colCostOrg.VisibleIndex = 17;
            // 
            // colCostOrgDerivedFromCostCategory
            // 
            this.colCostOrgDerivedFromCostCategory.FieldName = "CostOrgDerivedFromCostCategory";
            this.colCostOrgDerivedFromCostCategory.Name = "colCostOrgDerivedFromCostCategory";
            // 
            // colProjectCode
            // 
            this.colProjectCode.FieldName = "ProjectCode";
            this.colProjectCode.Name = "colProjectCode";
            this.colProjectCode.Visible = true;
            this.colProjectCode.VisibleIndex = 18;
            // 
            // colFromDate
            // 
            this.colFromDate.FieldName = "FromDate";
            this.colFromDate.Name = "colFromDate";
            this.colFromDate.Visible = true;
            this.colFromDate.VisibleIndex = 19;
            // 
            // colToDate
            // 
            this.colToDate.FieldName = "ToDate";
            this.colToDate.Name = "colToDate";
            this.colToDate.Visible = true;
            this.colToDate.VisibleIndex = 20;
            // 
            // colGroundAddress
            // 
            this.colGroundAddress.FieldName = "GroundAddress";
            this.colGroundAddress.Name = "colGroundAddress";
            this.colGroundAddress.Visible = true;
            this.colGroundAddress.VisibleIndex = 21;
            // 
            // colCostItemDescription
            // 
            this.colCostItemDescription.FieldName = "CostItemDescription";
            this.colCostItemDescription.Name = "colCostItemDescription";
            // 
            // colCostItemDetailDescription
            // 
            this.colCostItemDetailDescription.FieldName = "CostItemDetailDescription";
            this.colCostItemDetailDescription.Name = "colCostItemDetailDescription";
            this.colCostItemDetailDescription.Visible = true;
            this.colCostItemDetailDescription.VisibleIndex = 22;
            // 
            // colCreatedDate
            // 
            this.colCreatedDate.FieldName = "CreatedDate";
            this.colCreatedDate.Name = "colCreatedDate";
            // 
            // colCreatedBy
            // 
            this.colCreatedBy.FieldName = "CreatedBy";
            this.colCreatedBy.Name = "colCreatedBy";
            // 
            // colModifiedDate
            // 
            this.colModifiedDate.FieldName = "ModifiedDate";
            this.colModifiedDate.Name = "colModifiedDate";
            // 
            // colLoggedDate
            // 
            this.colLoggedDate.FieldName = "LoggedDate";
            this.colLoggedDate.Name = "colLoggedDate";
            // 
            // colModifiedBy
            // 
            this.colModifiedBy.FieldName = "ModifiedBy";
            this.colModifiedBy.Name = "colModifiedBy";
            // 
            // colCostForPeriod
            // 
            this.colCostForPeriod.FieldName = "CostForPeriod";
            this.colCostForPeriod.Name = "colCostForPeriod";
            this.colCostForPeriod.Visible = true;
            this.colCostForPeriod.VisibleIndex = 4;
            // 
            // colCostForPeriodRounded
            // 
            this.colCostForPeriodRounded.FieldName = "CostForPeriodRounded";
            this.colCostForPeriodRounded.Name = "colCostForPeriodRounded";
            this.colCostForPeriodRounded.OptionsColumn.ReadOnly = true;
            // 
            // colCorrectedCostForPeriod
            // 
            this.colCorrectedCostForPeriod.FieldName = "CorrectedCostForPeriod";
            this.colCorrectedCostForPeriod.Name = "colCorrectedCostForPeriod";
            // 
            // colCorrectedCostForPeriodRounded
            // 
            this.colCorrectedCostForPeriodRounded.FieldName = "CorrectedCostForPeriodRounded";
            this.colCorrectedCostForPeriodRounded.Name = "colCorrectedCostForPeriodRounded";
            this.colCorrectedCostForPeriodRounded.OptionsColumn.ReadOnly = true;
            // 
            // colNote
            // 
            this.colNote.FieldName = "Note";
            this.colNote.Name = "colNote";
            // 
            // colInvType1
            // 
            this.colInvType1.FieldName = "InvType";
            this.colInvType1.Name = "colInvType1";
            // 
            // colIsInvoiceAble
            // 
            this.colIsInvoiceAble.FieldName = "IsInvoiceAble";
            this.colIsInvoiceAble.Name = "colIsInvoiceAble";
            // 
            // colHasContractData
            // 
            this.colHasContractData.FieldName = "HasContractData";
            this.colHasContractData.Name = "colHasContractData";
            // 
            // colPeriodsStartDate
            // 
            this.colPeriodsStartDate.FieldName = "PeriodsStartDate";
            this.colPeriodsStartDate.Name = "colPeriodsStartDate";
            // 
            // colPeriodsNumber
            // 
            this.colPeriodsNumber.FieldName = "PeriodsNumber";
            this.colPeriodsNumber.Name = "colPeriodsNumber";
            // 
            // colCostAccountName
            // 
            this.colCostAccountName.FieldName = "CostAccountName";
            this.colCostAccountName.Name = "colCostAccountName";
            this.colCostAccountName.Visible = true;
            this.colCostAccountName.VisibleIndex = 23;
            // 
            // colCostArticleName
            // 
            this.colCostArticleName.FieldName = "CostArticleName";
            this.colCostArticleName.Name = "colCostArticleName";
            this.colCostArticleName.Visible = true;
            this.colCostArticleName.VisibleIndex = 24;
            // 
            // colCostCenterName
            // 
            this.colCostCenterName.FieldName = "CostCenterName";
            this.colCostCenterName.Name = "colCostCenterName";
            this.colCostCenterName.Visible = true;
            this.colCostCenterName.VisibleIndex = 25;
            // 
            // colCostOrgName
            // 
            this.colCostOrgName.FieldName = "CostOrgName";
            this.colCostOrgName.Name = "colCostOrgName";
            this.colCostOrgName.Visible = true;
            this.colCostOrgName.VisibleIndex = 26;
            // 
            // colCostServiceName
            // 
            this.colCostServiceName.FieldName = "CostServiceName";
            this.colCostServiceName.Name = "colCostServiceName";
            this.colCostServiceName.Visible = true;
            this.colCostServiceName.VisibleIndex = 27;
            // 
            // colBuildingCostName
            // 
            this.colBuildingCostName.FieldName = "BuildingCostName";
            this.colBuildingCostName.Name = "colBuildingCostName";
            this.colBuildingCostName.Visible = true;
            this.colBuildingCostName.VisibleIndex = 28;
            // 
            // colPropertyCostName
            // 
            this.colPropertyCostName.FieldName = "PropertyCostName";
            this.colPropertyCostName.Name = "colPropertyCostName";
            this.colPropertyCostName.Visible = true;
            this.colPropertyCostName.VisibleIndex = 29;
            // 
            // colPropertyCostCode
            // 
            this.colPropertyCostCode.FieldName = "PropertyCostCode";
            this.colPropertyCostCode.Name = "colPropertyCostCode";
            this.colPropertyCostCode.Visible = true;
            this.colPropertyCostCode.VisibleIndex = 30;
            // 
            // colBuildingCostCode
            // 
            this.colBuildingCostCode.FieldName = "BuildingCostCode";
            this.colBuildingCostCode.Name = "colBuildingCostCode";
            this.colBuildingCostCode.Visible = true;
            this.colBuildingCostCode.VisibleIndex = 31;
            // 
            // paymentGridControl
            // 
            this.paymentGridControl.DataSource = this.invoiceRowBindingSource;
            this.paymentGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            gridLevelNode1.LevelTemplate = this.detailView;
            gridLevelNode1.RelationName = "InvoiceCostRows";
            this.paymentGridControl.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.paymentGridControl.Location = new System.Drawing.Point(0, 37);
            this.paymentGridControl.MainView = this.masterView;
            this.paymentGridControl.Name = "paymentGridControl";
            this.paymentGridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.invoiceDocumentHyperLinkEdit});
            this.paymentGridControl.ShowOnlyPredefinedDetails = true;
            this.paymentGridControl.Size = new System.Drawing.Size(1317, 435);
            this.paymentGridControl.TabIndex = 1;
            this.paymentGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.masterView,
            this.detailView});
            this.paymentGridControl.Load += new System.EventHandler(this.paymentGridControl_Load);
            this.paymentGridControl.ViewRegistered += new DevExpress.XtraGrid.ViewOperationEventHandler(this.paymentGridControl_ViewRegistered);
            // 
            // invoiceRowBindingSource
            // 
            this.invoiceRowBindingSource.DataSource = typeof(ZenriVel.Model.Reports.InvoiceRow);
            // 
            // masterView
            // 
            this.masterView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colFromPeriod,
            this.colInvoicingYear,
            this.colPeriodName,
            this.colPeriodText,
            this.colInvoicingPeriod,
            this.colInvoicingMonth,
            this.colInvoiceMonthText,
            this.colCreatedDate1,
            this.colDateDue,
            this.colInvoiceDateFrom,
            this.colInvoiceDateTo,
            this.colIsCreditInvoice,
            this.colIsInInvoiceSuggestions,
            this.colIsInInvoiceLog,
            this.colExternalNote,
            this.colIsForeCast,
            this.colTotalInvoiceAmount,
            this.colInvType,
            this.colInvTypeText,
            this.colInvoiceID,
            this.colCustomerID,
            this.colCustomerName,
            this.colLeaFreqType,
            this.colLeaFreqTypeText,
            this.colContractID,
            this.colContractNumber,
            this.colDescription,
            this.colPropertyObject,
            this.colBuildingObject,
            this.colRegion,
            this.colCostPlace,
            this.colReminderStatus,
            this.colReminderDate,
            this.colExternalInvoiceNumber,
            this.colExternalInvoiceDate,
            this.colInvoiceStatus,
            this.colCurrencyCode,
            this.colInvoiceAmountNet,
            this.colInvoiceAmountGross,
            this.colInvoiceAmountFromExternal,
            this.colPaidAmountGross,
            this.colDueDateOverride,
            this.colInvoiceDocumentLink,
            this.colInternalNote,
            this.colDocumentsExists});
            this.masterView.GridControl = this.paymentGridControl;
            this.masterView.Name = "masterView";
            this.masterView.OptionsDetail.ShowDetailTabs = false;
            this.masterView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colInvoicingYear, DevExpress.Data.ColumnSortOrder.Ascending)});
            // 
            // colFromPeriod
            // 
            this.colFromPeriod.FieldName = "FromPeriod";
            this.colFromPeriod.Name = "colFromPeriod";
            // 
            // colInvoicingYear
            // 
            this.colInvoicingYear.FieldName = "InvoicingYear";
            this.colInvoicingYear.Name = "colInvoicingYear";
            this.colInvoicingYear.Visible = true;
            this.colInvoicingYear.VisibleIndex = 5;
            // 
            // colPeriodName
            // 
            this.colPeriodName.FieldName = "PeriodName";
            this.colPeriodName.Name = "colPeriodName";
            // 
            // colPeriodText
            // 
            this.colPeriodText.FieldName = "PeriodText";
            this.colPeriodText.Name = "colPeriodText";
            this.colPeriodText.OptionsColumn.AllowEdit = false;
            this.colPeriodText.OptionsColumn.ReadOnly = true;
            this.colPeriodText.Visible = true;
            this.colPeriodText.VisibleIndex = 8;
            // 
            // colInvoicingPeriod
            // 
            this.colInvoicingPeriod.FieldName = "InvoicingPeriod";
            this.colInvoicingPeriod.Name = "colInvoicingPeriod";
            // 
            // colInvoicingMonth
            // 
            this.colInvoicingMonth.FieldName = "InvoicingMonth";
            this.colInvoicingMonth.Name = "colInvoicingMonth";
            // 
            // colInvoiceMonthText
            // 
            this.colInvoiceMonthText.FieldName = "InvoiceMonthText";
            this.colInvoiceMonthText.Name = "colInvoiceMonthText";
            this.colInvoiceMonthText.OptionsColumn.ReadOnly = true;
            this.colInvoiceMonthText.Visible = true;
            this.colInvoiceMonthText.VisibleIndex = 4;
            // 
            // colCreatedDate1
            // 
            this.colCreatedDate1.FieldName = "CreatedDate";
            this.colCreatedDate1.Name = "colCreatedDate1";
            // 
            // colDateDue
            // 
            this.colDateDue.FieldName = "DateDue";
            this.colDateDue.Name = "colDateDue";
            // 
            // colInvoiceDateFrom
            // 
            this.colInvoiceDateFrom.FieldName = "InvoiceDateFrom";
            this.colInvoiceDateFrom.Name = "colInvoiceDateFrom";
            // 
            // colInvoiceDateTo
            // 
            this.colInvoiceDateTo.FieldName = "InvoiceDateTo";
            this.colInvoiceDateTo.Name = "colInvoiceDateTo";
            // 
            // colIsCreditInvoice
            // 
            this.colIsCreditInvoice.FieldName = "IsCreditInvoice";
            this.colIsCreditInvoice.Name = "colIsCreditInvoice";
            // 
            // colIsInInvoiceSuggestions
            // 
            this.colIsInInvoiceSuggestions.FieldName = "IsInInvoiceSuggestions";
            this.colIsInInvoiceSuggestions.Name = "colIsInInvoiceSuggestions";
            this.colIsInInvoiceSuggestions.OptionsColumn.ReadOnly = true;
            this.colIsInInvoiceSuggestions.Visible = true;
            this.colIsInInvoiceSuggestions.VisibleIndex = 6;
            // 
            // colIsInInvoiceLog
            // 
            this.colIsInInvoiceLog.FieldName = "IsInInvoiceLog";
            this.colIsInInvoiceLog.Name = "colIsInInvoiceLog";
            this.colIsInInvoiceLog.Visible = true;
            this.colIsInInvoiceLog.VisibleIndex = 7;
            // 
            // colExternalNote
            // 
            this.colExternalNote.FieldName = "ExternalNote";
            this.colExternalNote.Name = "colExternalNote";
            this.colExternalNote.Visible = true;
            this.colExternalNote.VisibleIndex = 12;
            // 
            // colIsForeCast
            // 
            this.colIsForeCast.FieldName = "IsForeCast";
            this.colIsForeCast.Name = "colIsForeCast";
            this.colIsForeCast.Visible = true;
            this.colIsForeCast.VisibleIndex = 9;
            // 
            // colTotalInvoiceAmount
            // 
            this.colTotalInvoiceAmount.FieldName = "TotalInvoiceAmount";
            this.colTotalInvoiceAmount.Name = "colTotalInvoiceAmount";
            this.colTotalInvoiceAmount.Visible = true;
            this.colTotalInvoiceAmount.VisibleIndex = 10;
            // 
            // colInvType
            // 
            this.colInvType.FieldName = "InvType";
            this.colInvType.Name = "colInvType";
            // 
            // colInvTypeText
            // 
            this.colInvTypeText.FieldName = "InvTypeText";
            this.colInvTypeText.Name = "colInvTypeText";
            this.colInvTypeText.OptionsColumn.ReadOnly = true;
            this.colInvTypeText.Visible = true;
            this.colInvTypeText.VisibleIndex = 11;
            // 
            // colInvoiceID
            // 
            this.colInvoiceID.FieldName = "InvoiceID";
            this.colInvoiceID.Name = "colInvoiceID";
            // 
            // colCustomerID
            // 
            this.colCustomerID.FieldName = "CustomerID";
            this.colCustomerID.Name = "colCustomerID";
            // 
            // colCustomerName
            // 
            this.colCustomerName.FieldName = "CustomerName";
            this.colCustomerName.Name = "colCustomerName";
            this.colCustomerName.Visible = true;
            this.colCustomerName.VisibleIndex = 2;
            // 
            // colLeaFreqType
            // 
            this.colLeaFreqType.FieldName = "LeaFreqType";
            this.colLeaFreqType.Name = "colLeaFreqType";
            // 
            // colLeaFreqTypeText
            // 
            this.colLeaFreqTypeText.FieldName = "LeaFreqTypeText";
            this.colLeaFreqTypeText.Name = "colLeaFreqTypeText";
            this.colLeaFreqTypeText.OptionsColumn.ReadOnly = true;
            this.colLeaFreqTypeText.Visible = true;
            this.colLeaFreqTypeText.VisibleIndex = 3;
            // 
            // colContractID
            // 
            this.colContractID.FieldName = "ContractID";
            this.colContractID.Name = "colContractID";
            // 
            // colContractNumber
            // 
            this.colContractNumber.FieldName = "ContractNumber";
            this.colContractNumber.Name = "colContractNumber";
            this.colContractNumber.Visible = true;
            this.colContractNumber.VisibleIndex = 0;
            // 
            // colDescription
            // 
            this.colDescription.FieldName = "Description";
            this.colDescription.Name = "colDescription";
            this.colDescription.Visible = true;
            this.colDescription.VisibleIndex = 1;
            // 
            // colPropertyObject
            // 
            this.colPropertyObject.FieldName = "PropertyObject";
            this.colPropertyObject.Name = "colPropertyObject";
            this.colPropertyObject.OptionsColumn.ReadOnly = true;
            // 
            // colBuildingObject
            // 
            this.colBuildingObject.FieldName = "BuildingObject";
            this.colBuildingObject.Name = "colBuildingObject";
            this.colBuildingObject.OptionsColumn.ReadOnly = true;
            // 
            // colRegion
            // 
            this.colRegion.FieldName = "Region";
            this.colRegion.Name = "colRegion";
            this.colRegion.OptionsColumn.ReadOnly = true;
            // 
            // colCostPlace
            // 
            this.colCostPlace.FieldName = "CostPlace";
            this.colCostPlace.Name = "colCostPlace";
            this.colCostPlace.OptionsColumn.ReadOnly = true;
            // 
            // colReminderStatus
            // 
            this.colReminderStatus.FieldName = "ReminderStatus";
            this.colReminderStatus.Name = "colReminderStatus";
            // 
            // colReminderDate
            // 
            this.colReminderDate.FieldName = "ReminderDate";
            this.colReminderDate.Name = "colReminderDate";
            // 
            // colExternalInvoiceNumber
            // 
            this.colExternalInvoiceNumber.FieldName = "ExternalInvoiceNumber";
            this.colExternalInvoiceNumber.Name = "colExternalInvoiceNumber";
            // 
            // colExternalInvoiceDate
            // 
            this.colExternalInvoiceDate.FieldName = "ExternalInvoiceDate";
            this.colExternalInvoiceDate.Name = "colExternalInvoiceDate";
            // 
            // colInvoiceStatus
            // 
            this.colInvoiceStatus.FieldName = "InvoiceStatus";
            this.colInvoiceStatus.Name = "colInvoiceStatus";
            // 
            // colCurrencyCode
            // 
            this.colCurrencyCode.FieldName = "CurrencyCode";
            this.colCurrencyCode.Name = "colCurrencyCode";
            // 
            // colInvoiceAmountNet
            // 
            this.colInvoiceAmountNet.FieldName = "InvoiceAmountNet";
            this.colInvoiceAmountNet.Name = "colInvoiceAmountNet";
            // 
            // colInvoiceAmountGross
            // 
            this.colInvoiceAmountGross.FieldName = "InvoiceAmountGross";
            this.colInvoiceAmountGross.Name = "colInvoiceAmountGross";
            // 
            // colInvoiceAmountFromExternal
            // 
            this.colInvoiceAmountFromExternal.FieldName = "InvoiceAmountFromExternal";
            this.colInvoiceAmountFromExternal.Name = "colInvoiceAmountFromExternal";
            // 
            // colPaidAmountGross
            // 
            this.colPaidAmountGross.FieldName = "PaidAmountGross";
            this.colPaidAmountGross.Name = "colPaidAmountGross";
            // 
            // colDueDateOverride
            // 
            this.colDueDateOverride.FieldName = "DueDateOverride";
            this.colDueDateOverride.Name = "colDueDateOverride";
            // 
            // colInvoiceDocumentLink
            // 
            this.colInvoiceDocumentLink.ColumnEdit = this.invoiceDocumentHyperLinkEdit;
            this.colInvoiceDocumentLink.FieldName = "InvoiceDocumentLink";
            this.colInvoiceDocumentLink.Name = "colInvoiceDocumentLink";
            // 
            // invoiceDocumentHyperLinkEdit
            // 
            this.invoiceDocumentHyperLinkEdit.AutoHeight = false;
            this.invoiceDocumentHyperLinkEdit.DisplayFormat.FormatString = "InvoiceLink";
            this.invoiceDocumentHyperLinkEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.invoiceDocumentHyperLinkEdit.Name = "invoiceDocumentHyperLinkEdit";
            this.invoiceDocumentHyperLinkEdit.ReadOnly = true;
            this.invoiceDocumentHyperLinkEdit.SingleClick = true;
            this.invoiceDocumentHyperLinkEdit.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.invoiceDocumentHyperLinkEdit_OpenLink);
            // 
            // colInternalNote
            // 
            this.colInternalNote.FieldName = "InternalNote";
            this.colInternalNote.Name = "colInternalNote";
            this.colInternalNote.Visible = true;
            this.colInternalNote.VisibleIndex = 13;
            // 
            // colDocumentsExists
            // 
            this.colDocumentsExists.FieldName = "DocumentsExists";
            this.colDocumentsExists.Name = "colDocumentsExists";
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.showInvoiceBtn);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(1317, 37);
            this.panelControl1.TabIndex = 0;
            // 
            // showInvoiceBtn
            // 
            this.showInvoiceBtn.Image = ((System.Drawing.Image)(resources.GetObject("showInvoiceBtn.Image")));
            this.showInvoiceBtn.Location = new System.Drawing.Point(5, 5);
            this.showInvoiceBtn.Name = "showInvoiceBtn";
            this.showInvoiceBtn.Size = new System.Drawing.Size(137, 24);
            this.showInvoiceBtn.TabIndex = 12;
            this.showInvoiceBtn.Text = "Show invoice";
            this.showInvoiceBtn.Click += new System.EventHandler(this.showInvoiceBtn_Click);
            // 
            // invoiceBindingSource
            // 
            this.invoiceBindingSource.DataSource = typeof(InitiativeModule.Models.Invoice);
            // 
            // PaymentPlan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.paymentGridControl);
            this.Controls.Add(this.panelControl1);
            this.Name = "PaymentPlan";
            this.Size = new System.Drawing.Size(1317, 472);
            ((System.ComponentModel.ISupportInitialize)(this.detailView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.paymentGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.invoiceRowBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.masterView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.invoiceDocumentHyperLinkEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.invoiceBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraGrid.GridControl paymentGridControl;
        private System.Windows.Forms.BindingSource invoiceBindingSource;
        private DevExpress.XtraGrid.Views.Grid.GridView masterView;
        private System.Windows.Forms.BindingSource invoiceRowBindingSource;
        private DevExpress.XtraGrid.Views.Grid.GridView detailView;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoiceMonthText1;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoicingYear1;
        private DevExpress.XtraGrid.Columns.GridColumn colIsCreditInvoice1;
        private DevExpress.XtraGrid.Columns.GridColumn colIsInInvoiceSuggestions1;
        private DevExpress.XtraGrid.Columns.GridColumn colIsInInvoiceLog1;
        private DevExpress.XtraGrid.Columns.GridColumn colIsForeCast1;
        private DevExpress.XtraGrid.Columns.GridColumn colCustomerName1;
        private DevExpress.XtraGrid.Columns.GridColumn colContractNumber1;
        private DevExpress.XtraGrid.Columns.GridColumn colDescription1;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoicingMonth1;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoicingPeriod1;
        private DevExpress.XtraGrid.Columns.GridColumn colContractID1;
        private DevExpress.XtraGrid.Columns.GridColumn colLeaFreqTypeText1;
        private DevExpress.XtraGrid.Columns.GridColumn colProCode;
        private DevExpress.XtraGrid.Columns.GridColumn colProBldCode;
        private DevExpress.XtraGrid.Columns.GridColumn colProName;
        private DevExpress.XtraGrid.Columns.GridColumn colProBldName;
        private DevExpress.XtraGrid.Columns.GridColumn colProBldFloorCode;
        private DevExpress.XtraGrid.Columns.GridColumn colProBldFlatCode;
        private DevExpress.XtraGrid.Columns.GridColumn colProBldZoneCode;
        private DevExpress.XtraGrid.Columns.GridColumn colProBldRoomCode;
        private DevExpress.XtraGrid.Columns.GridColumn colProGroundCode;
        private DevExpress.XtraGrid.Columns.GridColumn colProLandCode;
        private DevExpress.XtraGrid.Columns.GridColumn colLeaseDetType;
        private DevExpress.XtraGrid.Columns.GridColumn colLeaseDetTypeText;
        private DevExpress.XtraGrid.Columns.GridColumn colLeaseDetId;
        private DevExpress.XtraGrid.Columns.GridColumn colCostPrYear;
        private DevExpress.XtraGrid.Columns.GridColumn colCostPrMonth;
        private DevExpress.XtraGrid.Columns.GridColumn colCostPrUnit;
        private DevExpress.XtraGrid.Columns.GridColumn colCostPrArea;
        private DevExpress.XtraGrid.Columns.GridColumn colNoOfUnits;
        private DevExpress.XtraGrid.Columns.GridColumn colCostCategoryDescription;
        private DevExpress.XtraGrid.Columns.GridColumn colCostCategory;
        private DevExpress.XtraGrid.Columns.GridColumn colCostArticle;
        private DevExpress.XtraGrid.Columns.GridColumn colCostService;
        private DevExpress.XtraGrid.Columns.GridColumn colCostServiceDerivedFromCostCategory;
        private DevExpress.XtraGrid.Columns.GridColumn colCostAccount;
        private DevExpress.XtraGrid.Columns.GridColumn colCostCenter;
        private DevExpress.XtraGrid.Columns.GridColumn colCostCenterDerivedFromCostCategory;
        private DevExpress.XtraGrid.Columns.GridColumn colCostOrg;
        private DevExpress.XtraGrid.Columns.GridColumn colCostOrgDerivedFromCostCategory;
        private DevExpress.XtraGrid.Columns.GridColumn colProjectCode;
        private DevExpress.XtraGrid.Columns.GridColumn colFromDate;
        private DevExpress.XtraGrid.Columns.GridColumn colToDate;
        private DevExpress.XtraGrid.Columns.GridColumn colGroundAddress;
        private DevExpress.XtraGrid.Columns.GridColumn colCostItemDescription;
        private DevExpress.XtraGrid.Columns.GridColumn colCostItemDetailDescription;
        private DevExpress.XtraGrid.Columns.GridColumn colCreatedDate;
        private DevExpress.XtraGrid.Columns.GridColumn colCreatedBy;
        private DevExpress.XtraGrid.Columns.GridColumn colModifiedDate;
        private DevExpress.XtraGrid.Columns.GridColumn colLoggedDate;
        private DevExpress.XtraGrid.Columns.GridColumn colModifiedBy;
        private DevExpress.XtraGrid.Columns.GridColumn colCostForPeriod;
        private DevExpress.XtraGrid.Columns.GridColumn colCostForPeriodRounded;
        private DevExpress.XtraGrid.Columns.GridColumn colCorrectedCostForPeriod;
        private DevExpress.XtraGrid.Columns.GridColumn colCorrectedCostForPeriodRounded;
        private DevExpress.XtraGrid.Columns.GridColumn colNote;
        private DevExpress.XtraGrid.Columns.GridColumn colInvType1;
        private DevExpress.XtraGrid.Columns.GridColumn colIsInvoiceAble;
        private DevExpress.XtraGrid.Columns.GridColumn colHasContractData;
        private DevExpress.XtraGrid.Columns.GridColumn colPeriodsStartDate;
        private DevExpress.XtraGrid.Columns.GridColumn colPeriodsNumber;
        private DevExpress.XtraGrid.Columns.GridColumn colFromPeriod;
        private DevExpress.XtraGrid.Columns.GridColumn colPeriodName;
        private DevExpress.XtraGrid.Columns.GridColumn colPeriodText;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoicingPeriod;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoicingMonth;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoiceMonthText;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoicingYear;
        private DevExpress.XtraGrid.Columns.GridColumn colCreatedDate1;
        private DevExpress.XtraGrid.Columns.GridColumn colDateDue;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoiceDateFrom;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoiceDateTo;
        private DevExpress.XtraGrid.Columns.GridColumn colIsCreditInvoice;
        private DevExpress.XtraGrid.Columns.GridColumn colIsInInvoiceSuggestions;
        private DevExpress.XtraGrid.Columns.GridColumn colIsInInvoiceLog;
        private DevExpress.XtraGrid.Columns.GridColumn colIsForeCast;
        private DevExpress.XtraGrid.Columns.GridColumn colTotalInvoiceAmount;
        private DevExpress.XtraGrid.Columns.GridColumn colInvType;
        private DevExpress.XtraGrid.Columns.GridColumn colInvTypeText;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoiceID;
        private DevExpress.XtraGrid.Columns.GridColumn colCustomerID;
        private DevExpress.XtraGrid.Columns.GridColumn colCustomerName;
        private DevExpress.XtraGrid.Columns.GridColumn colLeaFreqType;
        private DevExpress.XtraGrid.Columns.GridColumn colLeaFreqTypeText;
        private DevExpress.XtraGrid.Columns.GridColumn colContractID;
        private DevExpress.XtraGrid.Columns.GridColumn colContractNumber;
        private DevExpress.XtraGrid.Columns.GridColumn colDescription;
        private DevExpress.XtraGrid.Columns.GridColumn colPropertyObject;
        private DevExpress.XtraGrid.Columns.GridColumn colBuildingObject;
        private DevExpress.XtraGrid.Columns.GridColumn colRegion;
        private DevExpress.XtraGrid.Columns.GridColumn colCostPlace;
        private DevExpress.XtraGrid.Columns.GridColumn colReminderStatus;
        private DevExpress.XtraGrid.Columns.GridColumn colReminderDate;
        private DevExpress.XtraGrid.Columns.GridColumn colExternalInvoiceNumber;
        private DevExpress.XtraGrid.Columns.GridColumn colExternalInvoiceDate;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoiceStatus;
        private DevExpress.XtraGrid.Columns.GridColumn colCurrencyCode;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoiceAmountNet;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoiceAmountGross;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoiceAmountFromExternal;
        private DevExpress.XtraGrid.Columns.GridColumn colPaidAmountGross;
        private DevExpress.XtraGrid.Columns.GridColumn colDueDateOverride;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoiceDocumentLink;
        private DevExpress.XtraGrid.Columns.GridColumn colDocumentsExists;
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit invoiceDocumentHyperLinkEdit;
        private DevExpress.XtraEditors.SimpleButton showInvoiceBtn;
        private DevExpress.XtraGrid.Columns.GridColumn colCostAccountName;
        private DevExpress.XtraGrid.Columns.GridColumn colCostArticleName;
        private DevExpress.XtraGrid.Columns.GridColumn colCostCenterName;
        private DevExpress.XtraGrid.Columns.GridColumn colCostOrgName;
        private DevExpress.XtraGrid.Columns.GridColumn colCostServiceName;
        private DevExpress.XtraGrid.Columns.GridColumn colBuildingCostName;
        private DevExpress.XtraGrid.Columns.GridColumn colPropertyCostName;
        private DevExpress.XtraGrid.Columns.GridColumn colPropertyCostCode;
        private DevExpress.XtraGrid.Columns.GridColumn colBuildingCostCode;
        private DevExpress.XtraGrid.Columns.GridColumn colExternalNote;
        private DevExpress.XtraGrid.Columns.GridColumn colInternalNote;
    }
}
