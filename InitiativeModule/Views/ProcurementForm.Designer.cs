namespace InitiativeModule.Views
{
    partial class ProcurementForm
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
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.procurementNameTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.procurementBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.buildingTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.propertyTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.maintenanceObjectBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.initiativeNameTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.initiativeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.procurementTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.mainData = new DevExpress.XtraTab.XtraTabPage();
            this.modifiedGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.modifiedByTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.createdByTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.modifiedLabel = new DevExpress.XtraEditors.LabelControl();
            this.createdLabel = new DevExpress.XtraEditors.LabelControl();
            this.modifiedDateTextEdit = new DevExpress.XtraEditors.DateEdit();
            this.createdDateTextEdit = new DevExpress.XtraEditors.DateEdit();
            this.economicsGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.MaintenenceObjectAccountTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.ProjectTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.vatCodeComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.agreementComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.kostraFunctionComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.costCenterComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.costTypeComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.costCategoryComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.statusGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.referenceTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.referenceLabel = new System.Windows.Forms.Label();
            this.rejectedDateTextEdit = new DevExpress.XtraEditors.DateEdit();
            this.approvedDateTextEdit = new DevExpress.XtraEditors.DateEdit();
            this.statusModifiedDateTextEdit = new DevExpress.XtraEditors.DateEdit();
            this.budgetYearDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.budgetYearLabel = new DevExpress.XtraEditors.LabelControl();
            this.vatLabel = new System.Windows.Forms.Label();
            this.vatTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.exlusiveVatLabel = new System.Windows.Forms.Label();
            this.requestAmountExclusiveVatTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.requestAmountTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.generateRequestReportButton = new DevExpress.XtraEditors.SimpleButton();
            this.inclusiveVatLabel = new System.Windows.Forms.Label();
            this.rejectedByTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.approvedByTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.rejectedLabel = new System.Windows.Forms.Label();
            this.approvedLabel = new System.Windows.Forms.Label();
            this.statusModifiedByTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.statusModifiedLabel = new System.Windows.Forms.Label();
            this.statusComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.descriptionGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.useOfTraineesTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.diciplineComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.memoEdit1 = new DevExpress.XtraEditors.MemoEdit();
            this.memoEdit3 = new DevExpress.XtraEditors.MemoEdit();
            this.environmentalPolicyDescriptionMemoEdit = new DevExpress.XtraEditors.MemoEdit();
            this.mainContractTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.requestAmountTotalTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.prognosisTotalTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.budgetTotalTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.agreedTotalTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.invoicedTotalTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.invoicedTotalLabel = new System.Windows.Forms.Label();
            this.agreedTotalLabel = new System.Windows.Forms.Label();
            this.economicOverviewGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.prognosisThisYearTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.budgetThisYearTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.invoicedThisYearTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.invoicedThisYearLabel = new System.Windows.Forms.Label();
            this.contractInformationGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.contractedSumTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.ContractedSumLabel = new System.Windows.Forms.Label();
            this.supplierCodeComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.contractNumberTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.adjustedEndDateDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.adjustedEndDateLabel = new System.Windows.Forms.Label();
            this.addedDaysLabel = new System.Windows.Forms.Label();
            this.addedDaysTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.contractedEndDateDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.contractedStartDateDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.dateOfSigningDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.contractNameTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.contractAndInvoiceOverview = new DevExpress.XtraTab.XtraTabPage();
            this.contractGridUserControl1 = new InitiativeModule.NavigatorItems.ContractGridUserControl();
            this.DocumentsAndImagesTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.logTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.logEntryGridUserControl = new InitiativeModule.NavigatorItems.LogEntryGridUserControl();
            this.procurementsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label initiativeNameLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label maintenenceObjectTypeLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label maintenenceObjectLabel1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label descriptionLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label disiplineLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label environmentalPolicyDescriptionLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label universalDesignDescriptionLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label statusLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label procurementNameLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label requestAmountLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label costCategoryLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label vatCodeLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label agreementLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label kostraFunctionLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label costTypeLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label costCenterLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label maintenenceObjectAccountLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label contractedEndDateLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label contractedStartDateLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label dateOfSigningLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label supplierCodeLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label contractNameLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label contractNumberLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label prognosisThisYearLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label budgetThisYearLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label requestAmountTotalLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label prognosisTotalLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label budgetTotalLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label useOfTraineesLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label projectLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.procurementNameTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.procurementBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buildingTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.maintenanceObjectBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeNameTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.procurementTabControl)).BeginInit();
            this.procurementTabControl.SuspendLayout();
            this.mainData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.modifiedGroupControl)).BeginInit();
            this.modifiedGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.modifiedByTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.createdByTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.modifiedDateTextEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.modifiedDateTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.createdDateTextEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.createdDateTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.economicsGroupControl)).BeginInit();
            this.economicsGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MaintenenceObjectAccountTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProjectTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.vatCodeComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.agreementComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kostraFunctionComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.costCenterComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.costTypeComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.costCategoryComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusGroupControl)).BeginInit();
            this.statusGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.referenceTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rejectedDateTextEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rejectedDateTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.approvedDateTextEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.approvedDateTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusModifiedDateTextEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusModifiedDateTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.budgetYearDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.budgetYearDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.vatTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.requestAmountExclusiveVatTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.requestAmountTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rejectedByTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.approvedByTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusModifiedByTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionGroupControl)).BeginInit();
            this.descriptionGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.useOfTraineesTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diciplineComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.environmentalPolicyDescriptionMemoEdit.Properties)).BeginInit();
            this.mainContractTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.requestAmountTotalTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisTotalTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.budgetTotalTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.agreedTotalTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.invoicedTotalTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.economicOverviewGroupControl)).BeginInit();
            this.economicOverviewGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisThisYearTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.budgetThisYearTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.invoicedThisYearTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contractInformationGroupControl)).BeginInit();
            this.contractInformationGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.contractedSumTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.supplierCodeComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contractNumberTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.adjustedEndDateDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.adjustedEndDateDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.addedDaysTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contractedEndDateDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contractedEndDateDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contractedStartDateDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contractedStartDateDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateOfSigningDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateOfSigningDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contractNameTextEdit.Properties)).BeginInit();
            this.contractAndInvoiceOverview.SuspendLayout();
            this.logTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.procurementsBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // initiativeNameLabel
            // 
            initiativeNameLabel.AutoSize = true;
            initiativeNameLabel.Location = new System.Drawing.Point(14, 84);
            initiativeNameLabel.Name = "initiativeNameLabel";
            initiativeNameLabel.Size = new System.Drawing.Size(61, 13);
            initiativeNameLabel.TabIndex = 0;
            initiativeNameLabel.Text = "Tiltaksnavn";
            // 
            // maintenenceObjectTypeLabel
            // 
            maintenenceObjectTypeLabel.AutoSize = true;
            maintenenceObjectTypeLabel.Location = new System.Drawing.Point(14, 33);
            maintenenceObjectTypeLabel.Name = "maintenenceObjectTypeLabel";
            maintenenceObjectTypeLabel.Size = new System.Drawing.Size(47, 13);
            maintenenceObjectTypeLabel.TabIndex = 2;
            maintenenceObjectTypeLabel.Text = "Eiendom";
            // 
            // maintenenceObjectLabel1
            // 
            maintenenceObjectLabel1.AutoSize = true;
            maintenenceObjectLabel1.Location = new System.Drawing.Point(14, 58);
            maintenenceObjectLabel1.Name = "maintenenceObjectLabel1";
            maintenenceObjectLabel1.Size = new System.Drawing.Size(31, 13);
            maintenenceObjectLabel1.TabIndex = 4;
            maintenenceObjectLabel1.Text = "Bygg";
            // 
            // descriptionLabel
            // 
            descriptionLabel.Location = new System.Drawing.Point(5, 38);
            descriptionLabel.Name = "descriptionLabel";
            descriptionLabel.Size = new System.Drawing.Size(70, 16);
            descriptionLabel.TabIndex = 0;
            descriptionLabel.Text = "Beskrivelse";
            // 
            // disiplineLabel
            // 
            disiplineLabel.AutoSize = true;
            disiplineLabel.Location = new System.Drawing.Point(5, 106);
            disiplineLabel.Name = "disiplineLabel";
            disiplineLabel.Size = new System.Drawing.Size(25, 13);
            disiplineLabel.TabIndex = 2;
            disiplineLabel.Text = "Fag";
            // 
            // environmentalPolicyDescriptionLabel
            // 
            environmentalPolicyDescriptionLabel.Location = new System.Drawing.Point(5, 135);
            environmentalPolicyDescriptionLabel.Name = "environmentalPolicyDescriptionLabel";
            environmentalPolicyDescriptionLabel.Size = new System.Drawing.Size(70, 23);
            environmentalPolicyDescriptionLabel.TabIndex = 4;
            environmentalPolicyDescriptionLabel.Text = "Miljøpolitikk";
            // 
            // universalDesignDescriptionLabel
            // 
            universalDesignDescriptionLabel.Location = new System.Drawing.Point(5, 187);
            universalDesignDescriptionLabel.Name = "universalDesignDescriptionLabel";
            universalDesignDescriptionLabel.Size = new System.Drawing.Size(105, 29);
            universalDesignDescriptionLabel.TabIndex = 6;
            universalDesignDescriptionLabel.Text = "Universell utforming";
            // 
            // statusLabel
            // 
            statusLabel.AutoSize = true;
            statusLabel.Location = new System.Drawing.Point(23, 38);
            statusLabel.Name = "statusLabel";
            statusLabel.Size = new System.Drawing.Size(38, 13);
            statusLabel.TabIndex = 0;
            statusLabel.Text = "Status";
            // 
            // procurementNameLabel
            // 
            procurementNameLabel.AutoSize = true;
            procurementNameLabel.Location = new System.Drawing.Point(14, 110);
            procurementNameLabel.Name = "procurementNameLabel";
            procurementNameLabel.Size = new System.Drawing.Size(92, 13);
            procurementNameLabel.TabIndex = 6;
            procurementNameLabel.Text = "Anskaffelsesnavn";
            // 
            // requestAmountLabel
            // 
            requestAmountLabel.AutoSize = true;
            requestAmountLabel.Location = new System.Drawing.Point(23, 145);
            requestAmountLabel.Name = "requestAmountLabel";
            requestAmountLabel.Size = new System.Drawing.Size(109, 13);
            requestAmountLabel.TabIndex = 7;
            requestAmountLabel.Text = "Behovsmeldingsbeløp";
            // 
            // costCategoryLabel
            // 
            costCategoryLabel.AutoSize = true;
            costCategoryLabel.Location = new System.Drawing.Point(5, 36);
            costCategoryLabel.Name = "costCategoryLabel";
            costCategoryLabel.Size = new System.Drawing.Size(90, 13);
            costCategoryLabel.TabIndex = 0;
            costCategoryLabel.Text = "Kostnadskategori";
            // 
            // vatCodeLabel
            // 
            vatCodeLabel.AutoSize = true;
            vatCodeLabel.Location = new System.Drawing.Point(539, 92);
            vatCodeLabel.Name = "vatCodeLabel";
            vatCodeLabel.Size = new System.Drawing.Size(55, 13);
            vatCodeLabel.TabIndex = 2;
            vatCodeLabel.Text = "MVA-kode";
            // 
            // agreementLabel
            // 
            agreementLabel.AutoSize = true;
            agreementLabel.Location = new System.Drawing.Point(538, 62);
            agreementLabel.Name = "agreementLabel";
            agreementLabel.Size = new System.Drawing.Size(72, 13);
            agreementLabel.TabIndex = 4;
            agreementLabel.Text = "Rammeavtale";
            // 
            // kostraFunctionLabel
            // 
            kostraFunctionLabel.AutoSize = true;
            kostraFunctionLabel.Location = new System.Drawing.Point(538, 36);
            kostraFunctionLabel.Name = "kostraFunctionLabel";
            kostraFunctionLabel.Size = new System.Drawing.Size(92, 13);
            kostraFunctionLabel.TabIndex = 6;
            kostraFunctionLabel.Text = "KOSTRA-funksjon";
            // 
            // costTypeLabel
            // 
            costTypeLabel.AutoSize = true;
            costTypeLabel.Location = new System.Drawing.Point(5, 62);
            costTypeLabel.Name = "costTypeLabel";
            costTypeLabel.Size = new System.Drawing.Size(123, 13);
            costTypeLabel.TabIndex = 8;
            costTypeLabel.Text = "Kostnadsart (Artskonto)";
            // 
            // costCenterLabel
            // 
            costCenterLabel.AutoSize = true;
            costCenterLabel.Location = new System.Drawing.Point(5, 90);
            costCenterLabel.Name = "costCenterLabel";
            costCenterLabel.Size = new System.Drawing.Size(72, 13);
            costCenterLabel.TabIndex = 10;
            costCenterLabel.Text = "Kostnadssted";
            // 
            // maintenenceObjectAccountLabel
            // 
            maintenenceObjectAccountLabel.AutoSize = true;
            maintenenceObjectAccountLabel.Location = new System.Drawing.Point(5, 115);
            maintenenceObjectAccountLabel.Name = "maintenenceObjectAccountLabel";
            maintenenceObjectAccountLabel.Size = new System.Drawing.Size(72, 13);
            maintenenceObjectAccountLabel.TabIndex = 12;
            maintenenceObjectAccountLabel.Text = "Anleggskonto";
            // 
            // contractedEndDateLabel
            // 
            contractedEndDateLabel.AutoSize = true;
            contractedEndDateLabel.Location = new System.Drawing.Point(529, 59);
            contractedEndDateLabel.Name = "contractedEndDateLabel";
            contractedEndDateLabel.Size = new System.Drawing.Size(101, 13);
            contractedEndDateLabel.TabIndex = 10;
            contractedEndDateLabel.Text = "Avtalt ferdigstillelse";
            // 
            // contractedStartDateLabel
            // 
            contractedStartDateLabel.AutoSize = true;
            contractedStartDateLabel.Location = new System.Drawing.Point(529, 33);
            contractedStartDateLabel.Name = "contractedStartDateLabel";
            contractedStartDateLabel.Size = new System.Drawing.Size(62, 13);
            contractedStartDateLabel.TabIndex = 8;
            contractedStartDateLabel.Text = "Avtalt start";
            // 
            // dateOfSigningLabel
            // 
            dateOfSigningLabel.AutoSize = true;
            dateOfSigningLabel.Location = new System.Drawing.Point(5, 111);
            dateOfSigningLabel.Name = "dateOfSigningLabel";
            dateOfSigningLabel.Size = new System.Drawing.Size(109, 13);
            dateOfSigningLabel.TabIndex = 6;
            dateOfSigningLabel.Text = "Dato signert kontrakt";
            // 
            // supplierCodeLabel
            // 
            supplierCodeLabel.AutoSize = true;
            supplierCodeLabel.Location = new System.Drawing.Point(5, 85);
            supplierCodeLabel.Name = "supplierCodeLabel";
            supplierCodeLabel.Size = new System.Drawing.Size(62, 13);
            supplierCodeLabel.TabIndex = 4;
            supplierCodeLabel.Text = "Leverandør";
            // 
            // contractNameLabel
            // 
            contractNameLabel.AutoSize = true;
            contractNameLabel.Location = new System.Drawing.Point(5, 59);
            contractNameLabel.Name = "contractNameLabel";
            contractNameLabel.Size = new System.Drawing.Size(77, 13);
            contractNameLabel.TabIndex = 2;
            contractNameLabel.Text = "Kontraktsnavn";
            // 
            // contractNumberLabel
            // 
            contractNumberLabel.AutoSize = true;
            contractNumberLabel.Location = new System.Drawing.Point(5, 33);
            contractNumberLabel.Name = "contractNumberLabel";
            contractNumberLabel.Size = new System.Drawing.Size(91, 13);
            contractNumberLabel.TabIndex = 0;
            contractNumberLabel.Text = "Kontraktsnummer";
            // 
            // prognosisThisYearLabel
            // 
            prognosisThisYearLabel.AutoSize = true;
            prognosisThisYearLabel.Location = new System.Drawing.Point(5, 64);
            prognosisThisYearLabel.Name = "prognosisThisYearLabel";
            prognosisThisYearLabel.Size = new System.Drawing.Size(70, 13);
            prognosisThisYearLabel.TabIndex = 2;
            prognosisThisYearLabel.Text = "Prognose i år";
            // 
            // budgetThisYearLabel
            // 
            budgetThisYearLabel.AutoSize = true;
            budgetThisYearLabel.Location = new System.Drawing.Point(5, 39);
            budgetThisYearLabel.Name = "budgetThisYearLabel";
            budgetThisYearLabel.Size = new System.Drawing.Size(65, 13);
            budgetThisYearLabel.TabIndex = 0;
            budgetThisYearLabel.Text = "Budsjett i år";
            // 
            // requestAmountTotalLabel
            // 
            requestAmountTotalLabel.AutoSize = true;
            requestAmountTotalLabel.Location = new System.Drawing.Point(20, 87);
            requestAmountTotalLabel.Name = "requestAmountTotal";
            requestAmountTotalLabel.Size = new System.Drawing.Size(109, 13);
            requestAmountTotalLabel.TabIndex = 23;
            requestAmountTotalLabel.Text = "Behovsmeldingsbeløp";
            // 
            // prognosisTotalLabel
            // 
            prognosisTotalLabel.AutoSize = true;
            prognosisTotalLabel.Location = new System.Drawing.Point(20, 60);
            prognosisTotalLabel.Name = "prognosisTotalLabel";
            prognosisTotalLabel.Size = new System.Drawing.Size(81, 13);
            prognosisTotalLabel.TabIndex = 22;
            prognosisTotalLabel.Text = "Prognose totalt";
            // 
            // budgetTotalLabel
            // 
            budgetTotalLabel.AutoSize = true;
            budgetTotalLabel.Location = new System.Drawing.Point(20, 34);
            budgetTotalLabel.Name = "budgetTotalLabel";
            budgetTotalLabel.Size = new System.Drawing.Size(76, 13);
            budgetTotalLabel.TabIndex = 21;
            budgetTotalLabel.Text = "Budsjett totalt";
            // 
            // useOfTraineesLabel
            // 
            useOfTraineesLabel.Location = new System.Drawing.Point(5, 240);
            useOfTraineesLabel.Name = "UseOfTraineesLabel";
            useOfTraineesLabel.Size = new System.Drawing.Size(105, 29);
            useOfTraineesLabel.TabIndex = 12;
            useOfTraineesLabel.Text = "Bruk av lærlinger";
            // 
            // projectLabel
            // 
            projectLabel.AutoSize = true;
            projectLabel.Location = new System.Drawing.Point(5, 141);
            projectLabel.Name = "label1";
            projectLabel.Size = new System.Drawing.Size(46, 13);
            projectLabel.TabIndex = 27;
            projectLabel.Text = "Prosjekt";
            // 
            // groupControl1
            // 
            this.groupControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupControl1.Controls.Add(procurementNameLabel);
            this.groupControl1.Controls.Add(this.procurementNameTextEdit);
            this.groupControl1.Controls.Add(maintenenceObjectLabel1);
            this.groupControl1.Controls.Add(this.buildingTextEdit);
            this.groupControl1.Controls.Add(maintenenceObjectTypeLabel);
            this.groupControl1.Controls.Add(this.propertyTextEdit);
            this.groupControl1.Controls.Add(initiativeNameLabel);
            this.groupControl1.Controls.Add(this.initiativeNameTextEdit);
            this.groupControl1.Location = new System.Drawing.Point(12, 54);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(1062, 144);
            this.groupControl1.TabIndex = 3;
            this.groupControl1.Text = "Generelt";
            // 
            // procurementNameTextEdit
            // 
            this.procurementNameTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "Name", true));
            this.procurementNameTextEdit.Location = new System.Drawing.Point(127, 107);
            this.procurementNameTextEdit.Name = "procurementNameTextEdit";
            this.procurementNameTextEdit.Size = new System.Drawing.Size(370, 20);
            this.procurementNameTextEdit.TabIndex = 0;
            // 
            // procurementBindingSource
            // 
            this.procurementBindingSource.DataSource = typeof(InitiativeModule.Models.Procurement);
            // 
            // buildingTextEdit
            // 
            this.buildingTextEdit.Location = new System.Drawing.Point(127, 55);
            this.buildingTextEdit.Name = "buildingTextEdit";
            this.buildingTextEdit.Properties.ReadOnly = true;
            this.buildingTextEdit.Size = new System.Drawing.Size(370, 20);
            this.buildingTextEdit.TabIndex = 2;
            this.buildingTextEdit.TabStop = false;
            // 
            // propertyTextEdit
            // 
            this.propertyTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.maintenanceObjectBindingSource, "Type", true));
            this.propertyTextEdit.Location = new System.Drawing.Point(127, 30);
            this.propertyTextEdit.Name = "propertyTextEdit";
            this.propertyTextEdit.Properties.ReadOnly = true;
            this.propertyTextEdit.Size = new System.Drawing.Size(370, 20);
            this.propertyTextEdit.TabIndex = 1;
            this.propertyTextEdit.TabStop = false;
            // 
            // maintenanceObjectBindingSource
            // 
            this.maintenanceObjectBindingSource.DataSource = typeof(InitiativeModule.Models.MaintenanceObject);
            // 
            // initiativeNameTextEdit
            // 
            this.initiativeNameTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "Initiative.Name", true));
            this.initiativeNameTextEdit.Location = new System.Drawing.Point(127, 81);
            this.initiativeNameTextEdit.Name = "initiativeNameTextEdit";
            this.initiativeNameTextEdit.Properties.ReadOnly = true;
            this.initiativeNameTextEdit.Size = new System.Drawing.Size(370, 20);
            this.initiativeNameTextEdit.TabIndex = 3;
            this.initiativeNameTextEdit.TabStop = false;
            // 
            // initiativeBindingSource
            // 
            this.initiativeBindingSource.DataSource = typeof(InitiativeModule.Models.Initiative);
            // 
            // procurementTabControl
            // 
            this.procurementTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.procurementTabControl.Location = new System.Drawing.Point(12, 207);
            this.procurementTabControl.Name = "procurementTabControl";
            this.procurementTabControl.SelectedTabPage = this.mainData;
            this.procurementTabControl.Size = new System.Drawing.Size(1062, 610);
            this.procurementTabControl.TabIndex = 4;
            this.procurementTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.mainData,
            this.mainContractTabPage,
            this.contractAndInvoiceOverview,
            this.DocumentsAndImagesTabPage,
            this.logTabPage});
            this.procurementTabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.procurementTabControl_SelectedPageChanged);
            this.procurementTabControl.Deselecting += new DevExpress.XtraTab.TabPageCancelEventHandler(this.procurementTabControl_Deselecting);
            // 
            // mainData
            // 
            this.mainData.AutoScroll = true;
            this.mainData.Controls.Add(this.modifiedGroupControl);
            this.mainData.Controls.Add(this.economicsGroupControl);
            this.mainData.Controls.Add(this.statusGroupControl);
            this.mainData.Controls.Add(this.descriptionGroupControl);
            this.mainData.Name = "mainData";
            this.mainData.Size = new System.Drawing.Size(1056, 582);
            this.mainData.Text = "Hoveddata";
            // 
            // modifiedGroupControl
            // 
            this.modifiedGroupControl.Controls.Add(this.modifiedByTextEdit);
            this.modifiedGroupControl.Controls.Add(this.createdByTextEdit);
            this.modifiedGroupControl.Controls.Add(this.modifiedLabel);
            this.modifiedGroupControl.Controls.Add(this.createdLabel);
            this.modifiedGroupControl.Controls.Add(this.modifiedDateTextEdit);
            this.modifiedGroupControl.Controls.Add(this.createdDateTextEdit);
            this.modifiedGroupControl.Location = new System.Drawing.Point(16, 494);
            this.modifiedGroupControl.Name = "modifiedGroupControl";
            this.modifiedGroupControl.Size = new System.Drawing.Size(1030, 76);
            this.modifiedGroupControl.TabIndex = 4;
            this.modifiedGroupControl.Text = "Endringsinformasjon";
            // 
            // modifiedByTextEdit
            // 
            this.modifiedByTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "ModifiedBy.Name", true));
            this.modifiedByTextEdit.Location = new System.Drawing.Point(116, 51);
            this.modifiedByTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.modifiedByTextEdit.Name = "modifiedByTextEdit";
            this.modifiedByTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.modifiedByTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.modifiedByTextEdit.Properties.ReadOnly = true;
            this.modifiedByTextEdit.Size = new System.Drawing.Size(215, 20);
            this.modifiedByTextEdit.TabIndex = 2;
            this.modifiedByTextEdit.TabStop = false;
            // 
            // createdByTextEdit
            // 
            this.createdByTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "CreatedBy.Name", true));
            this.createdByTextEdit.Location = new System.Drawing.Point(116, 25);
            this.createdByTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.createdByTextEdit.Name = "createdByTextEdit";
            this.createdByTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.createdByTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.createdByTextEdit.Properties.ReadOnly = true;
            this.createdByTextEdit.Size = new System.Drawing.Size(215, 20);
            this.createdByTextEdit.TabIndex = 0;
            this.createdByTextEdit.TabStop = false;
            // 
            // modifiedLabel
            // 
            this.modifiedLabel.Location = new System.Drawing.Point(8, 54);
            this.modifiedLabel.Name = "modifiedLabel";
            this.modifiedLabel.Size = new System.Drawing.Size(32, 13);
            this.modifiedLabel.TabIndex = 10;
            this.modifiedLabel.Text = "Endret";
            // 
            // createdLabel
            // 
            this.createdLabel.Location = new System.Drawing.Point(8, 28);
            this.createdLabel.Name = "createdLabel";
            this.createdLabel.Size = new System.Drawing.Size(48, 13);
            this.createdLabel.TabIndex = 9;
            this.createdLabel.Text = "Opprettet";
            // 
            // modifiedDateTextEdit
            // 
            this.modifiedDateTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "ModifiedDate", true));
            this.modifiedDateTextEdit.EditValue = null;
            this.modifiedDateTextEdit.Location = new System.Drawing.Point(343, 51);
            this.modifiedDateTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.modifiedDateTextEdit.Name = "modifiedDateTextEdit";
            this.modifiedDateTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.modifiedDateTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.modifiedDateTextEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.modifiedDateTextEdit.Properties.DisplayFormat.FormatString = "";
            this.modifiedDateTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.modifiedDateTextEdit.Properties.EditFormat.FormatString = "";
            this.modifiedDateTextEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.modifiedDateTextEdit.Properties.Mask.EditMask = "dd.MM.yyyy HH:mm:ss";
            this.modifiedDateTextEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.modifiedDateTextEdit.Properties.NullDate = new System.DateTime(0L);
            this.modifiedDateTextEdit.Properties.ReadOnly = true;
            this.modifiedDateTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.modifiedDateTextEdit.Size = new System.Drawing.Size(137, 20);
            this.modifiedDateTextEdit.TabIndex = 3;
            this.modifiedDateTextEdit.TabStop = false;
            // 
            // createdDateTextEdit
            // 
            this.createdDateTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "CreatedDate", true));
            this.createdDateTextEdit.EditValue = null;
            this.createdDateTextEdit.Location = new System.Drawing.Point(343, 25);
            this.createdDateTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.createdDateTextEdit.Name = "createdDateTextEdit";
            this.createdDateTextEdit.Properties.AllowFocused = false;
            this.createdDateTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.createdDateTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.createdDateTextEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.createdDateTextEdit.Properties.DisplayFormat.FormatString = "";
            this.createdDateTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.createdDateTextEdit.Properties.EditFormat.FormatString = "";
            this.createdDateTextEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.createdDateTextEdit.Properties.Mask.EditMask = "dd.MM.yyyy HH:mm:ss";
            this.createdDateTextEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.createdDateTextEdit.Properties.NullDate = new System.DateTime(0L);
            this.createdDateTextEdit.Properties.ReadOnly = true;
            this.createdDateTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.createdDateTextEdit.Size = new System.Drawing.Size(137, 20);
            this.createdDateTextEdit.TabIndex = 1;
            this.createdDateTextEdit.TabStop = false;
            // 
            // economicsGroupControl
            // 
            this.economicsGroupControl.Controls.Add(this.MaintenenceObjectAccountTextEdit);
            this.economicsGroupControl.Controls.Add(this.ProjectTextEdit);
            this.economicsGroupControl.Controls.Add(projectLabel);
            this.economicsGroupControl.Controls.Add(this.vatCodeComboBoxEdit);
            this.economicsGroupControl.Controls.Add(this.agreementComboBoxEdit);
            this.economicsGroupControl.Controls.Add(this.kostraFunctionComboBoxEdit);
            this.economicsGroupControl.Controls.Add(this.costCenterComboBoxEdit);
            this.economicsGroupControl.Controls.Add(this.costTypeComboBoxEdit);
            this.economicsGroupControl.Controls.Add(this.costCategoryComboBoxEdit);
            this.economicsGroupControl.Controls.Add(maintenenceObjectAccountLabel);
            this.economicsGroupControl.Controls.Add(costCenterLabel);
            this.economicsGroupControl.Controls.Add(costTypeLabel);
            this.economicsGroupControl.Controls.Add(kostraFunctionLabel);
            this.economicsGroupControl.Controls.Add(agreementLabel);
            this.economicsGroupControl.Controls.Add(vatCodeLabel);
            this.economicsGroupControl.Controls.Add(costCategoryLabel);
            this.economicsGroupControl.Location = new System.Drawing.Point(16, 321);
            this.economicsGroupControl.Name = "economicsGroupControl";
            this.economicsGroupControl.Size = new System.Drawing.Size(1030, 167);
            this.economicsGroupControl.TabIndex = 2;
            this.economicsGroupControl.Text = "Økonomidimensjoner";
            // 
            // MaintenenceObjectAccountTextEdit
            // 
            this.MaintenenceObjectAccountTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "MaintenenceObjectAccount", true));
            this.MaintenenceObjectAccountTextEdit.Location = new System.Drawing.Point(220, 111);
            this.MaintenenceObjectAccountTextEdit.Name = "MaintenenceObjectAccountTextEdit";
            this.MaintenenceObjectAccountTextEdit.Properties.ReadOnly = true;
            this.MaintenenceObjectAccountTextEdit.Size = new System.Drawing.Size(260, 20);
            this.MaintenenceObjectAccountTextEdit.TabIndex = 3;
            this.MaintenenceObjectAccountTextEdit.TabStop = false;
            // 
            // ProjectTextEdit
            // 
            this.ProjectTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "Project", true));
            this.ProjectTextEdit.Location = new System.Drawing.Point(220, 138);
            this.ProjectTextEdit.Name = "ProjectTextEdit";
            this.ProjectTextEdit.Properties.ReadOnly = true;
            this.ProjectTextEdit.Size = new System.Drawing.Size(260, 20);
            this.ProjectTextEdit.TabIndex = 4;
            this.ProjectTextEdit.TabStop = false;
            // 
            // vatCodeComboBoxEdit
            // 
            this.vatCodeComboBoxEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "VatCode", true));
            this.vatCodeComboBoxEdit.Location = new System.Drawing.Point(682, 89);
            this.vatCodeComboBoxEdit.Name = "vatCodeComboBoxEdit";
            this.vatCodeComboBoxEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.vatCodeComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.vatCodeComboBoxEdit.Size = new System.Drawing.Size(327, 20);
            this.vatCodeComboBoxEdit.TabIndex = 7;
            this.vatCodeComboBoxEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
            // 
            // agreementComboBoxEdit
            // 
            this.agreementComboBoxEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "Agreement", true));
            this.agreementComboBoxEdit.Location = new System.Drawing.Point(682, 59);
            this.agreementComboBoxEdit.Name = "agreementComboBoxEdit";
            this.agreementComboBoxEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.agreementComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.agreementComboBoxEdit.Size = new System.Drawing.Size(327, 20);
            this.agreementComboBoxEdit.TabIndex = 6;
            this.agreementComboBoxEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
            // 
            // kostraFunctionComboBoxEdit
            // 
            this.kostraFunctionComboBoxEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "KostraFunction", true));
            this.kostraFunctionComboBoxEdit.Location = new System.Drawing.Point(682, 33);
            this.kostraFunctionComboBoxEdit.Name = "kostraFunctionComboBoxEdit";
            this.kostraFunctionComboBoxEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.kostraFunctionComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.kostraFunctionComboBoxEdit.Size = new System.Drawing.Size(327, 20);
            this.kostraFunctionComboBoxEdit.TabIndex = 5;
            this.kostraFunctionComboBoxEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
            // 
            // costCenterComboBoxEdit
            // 
            this.costCenterComboBoxEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "CostCenter", true));
            this.costCenterComboBoxEdit.Location = new System.Drawing.Point(220, 86);
            this.costCenterComboBoxEdit.Name = "costCenterComboBoxEdit";
            this.costCenterComboBoxEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.costCenterComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.costCenterComboBoxEdit.Size = new System.Drawing.Size(260, 20);
            this.costCenterComboBoxEdit.TabIndex = 2;
            this.costCenterComboBoxEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
            // 
            // costTypeComboBoxEdit
            // 
            this.costTypeComboBoxEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "CostType", true));
            this.costTypeComboBoxEdit.Location = new System.Drawing.Point(220, 59);
            this.costTypeComboBoxEdit.Name = "costTypeComboBoxEdit";
            this.costTypeComboBoxEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.costTypeComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.costTypeComboBoxEdit.Size = new System.Drawing.Size(260, 20);
            this.costTypeComboBoxEdit.TabIndex = 1;
            this.costTypeComboBoxEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
            // 
            // costCategoryComboBoxEdit
            // 
            this.costCategoryComboBoxEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "CostCategory", true));
            this.costCategoryComboBoxEdit.Location = new System.Drawing.Point(220, 33);
            this.costCategoryComboBoxEdit.Name = "costCategoryComboBoxEdit";
            this.costCategoryComboBoxEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.costCategoryComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.costCategoryComboBoxEdit.Size = new System.Drawing.Size(260, 20);
            this.costCategoryComboBoxEdit.TabIndex = 0;
            this.costCategoryComboBoxEdit.SelectedValueChanged += new System.EventHandler(this.costCategoryComboBoxEdit_SelectedValueChanged);
            this.costCategoryComboBoxEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
            // 
            // statusGroupControl
            // 
            this.statusGroupControl.Controls.Add(this.referenceTextEdit);
            this.statusGroupControl.Controls.Add(this.referenceLabel);
            this.statusGroupControl.Controls.Add(this.rejectedDateTextEdit);
            this.statusGroupControl.Controls.Add(this.approvedDateTextEdit);
            this.statusGroupControl.Controls.Add(this.statusModifiedDateTextEdit);
            this.statusGroupControl.Controls.Add(this.budgetYearDateEdit);
            this.statusGroupControl.Controls.Add(this.budgetYearLabel);
            this.statusGroupControl.Controls.Add(this.vatLabel);
            this.statusGroupControl.Controls.Add(this.vatTextEdit);
            this.statusGroupControl.Controls.Add(this.exlusiveVatLabel);
            this.statusGroupControl.Controls.Add(this.requestAmountExclusiveVatTextEdit);
            this.statusGroupControl.Controls.Add(this.requestAmountTextEdit);
            this.statusGroupControl.Controls.Add(this.generateRequestReportButton);
            this.statusGroupControl.Controls.Add(this.inclusiveVatLabel);
            this.statusGroupControl.Controls.Add(this.rejectedByTextEdit);
            this.statusGroupControl.Controls.Add(this.approvedByTextEdit);
            this.statusGroupControl.Controls.Add(requestAmountLabel);
            this.statusGroupControl.Controls.Add(this.rejectedLabel);
            this.statusGroupControl.Controls.Add(this.approvedLabel);
            this.statusGroupControl.Controls.Add(this.statusModifiedByTextEdit);
            this.statusGroupControl.Controls.Add(this.statusModifiedLabel);
            this.statusGroupControl.Controls.Add(this.statusComboBoxEdit);
            this.statusGroupControl.Controls.Add(statusLabel);
            this.statusGroupControl.Location = new System.Drawing.Point(531, 12);
            this.statusGroupControl.Name = "statusGroupControl";
            this.statusGroupControl.Size = new System.Drawing.Size(515, 303);
            this.statusGroupControl.TabIndex = 1;
            this.statusGroupControl.Text = "Status og behovsmelding";
            // 
            // referenceTextEdit
            // 
            this.referenceTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "Reference", true));
            this.referenceTextEdit.Location = new System.Drawing.Point(167, 228);
            this.referenceTextEdit.Name = "referenceTextEdit";
            this.referenceTextEdit.Size = new System.Drawing.Size(140, 20);
            this.referenceTextEdit.TabIndex = 11;
            // 
            // referenceLabel
            // 
            this.referenceLabel.AutoSize = true;
            this.referenceLabel.Location = new System.Drawing.Point(23, 231);
            this.referenceLabel.Name = "referenceLabel";
            this.referenceLabel.Size = new System.Drawing.Size(106, 13);
            this.referenceLabel.TabIndex = 51;
            this.referenceLabel.Text = "Referanse (Websak)";
            // 
            // rejectedDateTextEdit
            // 
            this.rejectedDateTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "RejectedDate", true));
            this.rejectedDateTextEdit.EditValue = null;
            this.rejectedDateTextEdit.Location = new System.Drawing.Point(167, 112);
            this.rejectedDateTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.rejectedDateTextEdit.Name = "rejectedDateTextEdit";
            this.rejectedDateTextEdit.Properties.AllowFocused = false;
            this.rejectedDateTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.rejectedDateTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.rejectedDateTextEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.rejectedDateTextEdit.Properties.DisplayFormat.FormatString = "";
            this.rejectedDateTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.rejectedDateTextEdit.Properties.EditFormat.FormatString = "";
            this.rejectedDateTextEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.rejectedDateTextEdit.Properties.Mask.EditMask = "dd.MM.yyyy HH:mm:ss";
            this.rejectedDateTextEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.rejectedDateTextEdit.Properties.NullDate = new System.DateTime(0L);
            this.rejectedDateTextEdit.Properties.ReadOnly = true;
            this.rejectedDateTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.rejectedDateTextEdit.Size = new System.Drawing.Size(140, 20);
            this.rejectedDateTextEdit.TabIndex = 5;
            this.rejectedDateTextEdit.TabStop = false;
            // 
            // approvedDateTextEdit
            // 
            this.approvedDateTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "ApprovedDate", true));
            this.approvedDateTextEdit.EditValue = null;
            this.approvedDateTextEdit.Location = new System.Drawing.Point(167, 86);
            this.approvedDateTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.approvedDateTextEdit.Name = "approvedDateTextEdit";
            this.approvedDateTextEdit.Properties.AllowFocused = false;
            this.approvedDateTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.approvedDateTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.approvedDateTextEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.approvedDateTextEdit.Properties.DisplayFormat.FormatString = "";
            this.approvedDateTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.approvedDateTextEdit.Properties.EditFormat.FormatString = "";
            this.approvedDateTextEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.approvedDateTextEdit.Properties.Mask.EditMask = "dd.MM.yyyy HH:mm:ss";
            this.approvedDateTextEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.approvedDateTextEdit.Properties.NullDate = new System.DateTime(0L);
            this.approvedDateTextEdit.Properties.ReadOnly = true;
            this.approvedDateTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.approvedDateTextEdit.Size = new System.Drawing.Size(140, 20);
            this.approvedDateTextEdit.TabIndex = 3;
            this.approvedDateTextEdit.TabStop = false;
            // 
            // statusModifiedDateTextEdit
            // 
            this.statusModifiedDateTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "StatusModifiedDate", true));
            this.statusModifiedDateTextEdit.EditValue = null;
            this.statusModifiedDateTextEdit.Location = new System.Drawing.Point(167, 60);
            this.statusModifiedDateTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.statusModifiedDateTextEdit.Name = "statusModifiedDateTextEdit";
            this.statusModifiedDateTextEdit.Properties.AllowFocused = false;
            this.statusModifiedDateTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.statusModifiedDateTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.statusModifiedDateTextEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.statusModifiedDateTextEdit.Properties.DisplayFormat.FormatString = "";
            this.statusModifiedDateTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.statusModifiedDateTextEdit.Properties.EditFormat.FormatString = "";
            this.statusModifiedDateTextEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.statusModifiedDateTextEdit.Properties.Mask.EditMask = "dd.MM.yyyy HH:mm:ss";
            this.statusModifiedDateTextEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.statusModifiedDateTextEdit.Properties.NullDate = new System.DateTime(0L);
            this.statusModifiedDateTextEdit.Properties.ReadOnly = true;
            this.statusModifiedDateTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.statusModifiedDateTextEdit.Size = new System.Drawing.Size(140, 20);
            this.statusModifiedDateTextEdit.TabIndex = 1;
            this.statusModifiedDateTextEdit.TabStop = false;
            // 
            // budgetYearDateEdit
            // 
            this.budgetYearDateEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "BudgetYear", true));
            this.budgetYearDateEdit.EditValue = null;
            this.budgetYearDateEdit.Location = new System.Drawing.Point(167, 196);
            this.budgetYearDateEdit.Name = "budgetYearDateEdit";
            this.budgetYearDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.budgetYearDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.budgetYearDateEdit.Properties.DisplayFormat.FormatString = "yyyy";
            this.budgetYearDateEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.budgetYearDateEdit.Properties.EditFormat.FormatString = "yyyy";
            this.budgetYearDateEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.budgetYearDateEdit.Properties.Mask.EditMask = "yyyy";
            this.budgetYearDateEdit.Properties.Mask.SaveLiteral = false;
            this.budgetYearDateEdit.Properties.Mask.ShowPlaceHolders = false;
            this.budgetYearDateEdit.Properties.NullDate = new System.DateTime(0L);
            this.budgetYearDateEdit.Properties.VistaCalendarInitialViewStyle = DevExpress.XtraEditors.VistaCalendarInitialViewStyle.YearsGroupView;
            this.budgetYearDateEdit.Properties.VistaCalendarViewStyle = ((DevExpress.XtraEditors.VistaCalendarViewStyle)((DevExpress.XtraEditors.VistaCalendarViewStyle.YearsGroupView | DevExpress.XtraEditors.VistaCalendarViewStyle.CenturyView)));
            this.budgetYearDateEdit.Size = new System.Drawing.Size(140, 20);
            this.budgetYearDateEdit.TabIndex = 10;
            // 
            // budgetYearLabel
            // 
            this.budgetYearLabel.Location = new System.Drawing.Point(26, 199);
            this.budgetYearLabel.Name = "budgetYearLabel";
            this.budgetYearLabel.Size = new System.Drawing.Size(50, 13);
            this.budgetYearLabel.TabIndex = 47;
            this.budgetYearLabel.Text = "Budsjettår";
            // 
            // vatLabel
            // 
            this.vatLabel.AutoSize = true;
            this.vatLabel.Location = new System.Drawing.Point(390, 171);
            this.vatLabel.Name = "vatLabel";
            this.vatLabel.Size = new System.Drawing.Size(49, 13);
            this.vatLabel.TabIndex = 19;
            this.vatLabel.Text = "mva (%)";
            // 
            // vatTextEdit
            // 
            this.vatTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "VatPercent", true));
            this.vatTextEdit.Location = new System.Drawing.Point(445, 168);
            this.vatTextEdit.Name = "vatTextEdit";
            this.vatTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.vatTextEdit.Size = new System.Drawing.Size(49, 20);
            this.vatTextEdit.TabIndex = 9;
            this.vatTextEdit.EditValueChanged += new System.EventHandler(this.vatTextEdit_EditValueChanged);
            // 
            // exlusiveVatLabel
            // 
            this.exlusiveVatLabel.AutoSize = true;
            this.exlusiveVatLabel.Location = new System.Drawing.Point(313, 171);
            this.exlusiveVatLabel.Name = "exlusiveVatLabel";
            this.exlusiveVatLabel.Size = new System.Drawing.Size(50, 13);
            this.exlusiveVatLabel.TabIndex = 18;
            this.exlusiveVatLabel.Text = "eks. mva";
            // 
            // requestAmountExclusiveVatTextEdit
            // 
            this.requestAmountExclusiveVatTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "RequestAmountExclusiveVat", true));
            this.requestAmountExclusiveVatTextEdit.Location = new System.Drawing.Point(167, 168);
            this.requestAmountExclusiveVatTextEdit.Name = "requestAmountExclusiveVatTextEdit";
            this.requestAmountExclusiveVatTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.requestAmountExclusiveVatTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.requestAmountExclusiveVatTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.requestAmountExclusiveVatTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.requestAmountExclusiveVatTextEdit.Properties.ReadOnly = true;
            this.requestAmountExclusiveVatTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.requestAmountExclusiveVatTextEdit.Size = new System.Drawing.Size(140, 20);
            this.requestAmountExclusiveVatTextEdit.TabIndex = 8;
            this.requestAmountExclusiveVatTextEdit.TabStop = false;
            // 
            // requestAmountTextEdit
            // 
            this.requestAmountTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "RequestAmount", true));
            this.requestAmountTextEdit.Location = new System.Drawing.Point(167, 142);
            this.requestAmountTextEdit.Name = "requestAmountTextEdit";
            this.requestAmountTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.requestAmountTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.requestAmountTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.requestAmountTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.requestAmountTextEdit.Properties.Mask.EditMask = "n2";
            this.requestAmountTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.requestAmountTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.requestAmountTextEdit.Size = new System.Drawing.Size(140, 20);
            this.requestAmountTextEdit.TabIndex = 7;
            this.requestAmountTextEdit.EditValueChanged += new System.EventHandler(this.requestAmountTextEdit_EditValueChanged);
            // 
            // generateRequestReportButton
            // 
            this.generateRequestReportButton.Location = new System.Drawing.Point(313, 263);
            this.generateRequestReportButton.Name = "generateRequestReportButton";
            this.generateRequestReportButton.Size = new System.Drawing.Size(181, 28);
            this.generateRequestReportButton.TabIndex = 12;
            this.generateRequestReportButton.Text = "Generer behovsmeldingsskjema";
            this.generateRequestReportButton.Click += new System.EventHandler(this.generateRequestReportButton_Click);
            // 
            // inclusiveVatLabel
            // 
            this.inclusiveVatLabel.AutoSize = true;
            this.inclusiveVatLabel.Location = new System.Drawing.Point(313, 144);
            this.inclusiveVatLabel.Name = "inclusiveVatLabel";
            this.inclusiveVatLabel.Size = new System.Drawing.Size(49, 13);
            this.inclusiveVatLabel.TabIndex = 13;
            this.inclusiveVatLabel.Text = "inkl. mva";
            // 
            // rejectedByTextEdit
            // 
            this.rejectedByTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "RejectedBy.Name", true));
            this.rejectedByTextEdit.Location = new System.Drawing.Point(313, 112);
            this.rejectedByTextEdit.Name = "rejectedByTextEdit";
            this.rejectedByTextEdit.Properties.ReadOnly = true;
            this.rejectedByTextEdit.Size = new System.Drawing.Size(181, 20);
            this.rejectedByTextEdit.TabIndex = 6;
            this.rejectedByTextEdit.TabStop = false;
            // 
            // approvedByTextEdit
            // 
            this.approvedByTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "ApprovedBy.Name", true));
            this.approvedByTextEdit.Location = new System.Drawing.Point(313, 86);
            this.approvedByTextEdit.Name = "approvedByTextEdit";
            this.approvedByTextEdit.Properties.ReadOnly = true;
            this.approvedByTextEdit.Size = new System.Drawing.Size(181, 20);
            this.approvedByTextEdit.TabIndex = 4;
            this.approvedByTextEdit.TabStop = false;
            // 
            // rejectedLabel
            // 
            this.rejectedLabel.AutoSize = true;
            this.rejectedLabel.Location = new System.Drawing.Point(24, 115);
            this.rejectedLabel.Name = "rejectedLabel";
            this.rejectedLabel.Size = new System.Drawing.Size(37, 13);
            this.rejectedLabel.TabIndex = 7;
            this.rejectedLabel.Text = "Avvist";
            // 
            // approvedLabel
            // 
            this.approvedLabel.AutoSize = true;
            this.approvedLabel.Location = new System.Drawing.Point(23, 89);
            this.approvedLabel.Name = "approvedLabel";
            this.approvedLabel.Size = new System.Drawing.Size(50, 13);
            this.approvedLabel.TabIndex = 6;
            this.approvedLabel.Text = "Godkjent";
            // 
            // statusModifiedByTextEdit
            // 
            this.statusModifiedByTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "StatusModifiedBy.Name", true));
            this.statusModifiedByTextEdit.Location = new System.Drawing.Point(313, 60);
            this.statusModifiedByTextEdit.Name = "statusModifiedByTextEdit";
            this.statusModifiedByTextEdit.Properties.ReadOnly = true;
            this.statusModifiedByTextEdit.Size = new System.Drawing.Size(181, 20);
            this.statusModifiedByTextEdit.TabIndex = 2;
            this.statusModifiedByTextEdit.TabStop = false;
            // 
            // statusModifiedLabel
            // 
            this.statusModifiedLabel.AutoSize = true;
            this.statusModifiedLabel.Location = new System.Drawing.Point(23, 63);
            this.statusModifiedLabel.Name = "statusModifiedLabel";
            this.statusModifiedLabel.Size = new System.Drawing.Size(92, 13);
            this.statusModifiedLabel.TabIndex = 2;
            this.statusModifiedLabel.Text = "Status sist endret";
            // 
            // statusComboBoxEdit
            // 
            this.statusComboBoxEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "Status", true));
            this.statusComboBoxEdit.Location = new System.Drawing.Point(167, 34);
            this.statusComboBoxEdit.Name = "statusComboBoxEdit";
            this.statusComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.statusComboBoxEdit.Size = new System.Drawing.Size(327, 20);
            this.statusComboBoxEdit.TabIndex = 0;
            this.statusComboBoxEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
            // 
            // descriptionGroupControl
            // 
            this.descriptionGroupControl.Controls.Add(this.useOfTraineesTextEdit);
            this.descriptionGroupControl.Controls.Add(useOfTraineesLabel);
            this.descriptionGroupControl.Controls.Add(this.diciplineComboBox);
            this.descriptionGroupControl.Controls.Add(this.memoEdit1);
            this.descriptionGroupControl.Controls.Add(descriptionLabel);
            this.descriptionGroupControl.Controls.Add(this.memoEdit3);
            this.descriptionGroupControl.Controls.Add(this.environmentalPolicyDescriptionMemoEdit);
            this.descriptionGroupControl.Controls.Add(universalDesignDescriptionLabel);
            this.descriptionGroupControl.Controls.Add(environmentalPolicyDescriptionLabel);
            this.descriptionGroupControl.Controls.Add(disiplineLabel);
            this.descriptionGroupControl.Location = new System.Drawing.Point(16, 12);
            this.descriptionGroupControl.Name = "descriptionGroupControl";
            this.descriptionGroupControl.Size = new System.Drawing.Size(509, 303);
            this.descriptionGroupControl.TabIndex = 0;
            this.descriptionGroupControl.Text = "Beskrivelse";
            // 
            // useOfTraineesTextEdit
            // 
            this.useOfTraineesTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "UseOfTrainees", true));
            this.useOfTraineesTextEdit.Location = new System.Drawing.Point(116, 238);
            this.useOfTraineesTextEdit.Name = "useOfTraineesTextEdit";
            this.useOfTraineesTextEdit.Size = new System.Drawing.Size(364, 20);
            this.useOfTraineesTextEdit.TabIndex = 4;
            // 
            // diciplineComboBox
            // 
            this.diciplineComboBox.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "Dicipline", true));
            this.diciplineComboBox.Location = new System.Drawing.Point(116, 103);
            this.diciplineComboBox.Name = "diciplineComboBox";
            this.diciplineComboBox.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.diciplineComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.diciplineComboBox.Size = new System.Drawing.Size(364, 20);
            this.diciplineComboBox.TabIndex = 1;
            this.diciplineComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
            // 
            // memoEdit1
            // 
            this.memoEdit1.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "UniversalDesignDescription", true));
            this.memoEdit1.Location = new System.Drawing.Point(116, 185);
            this.memoEdit1.Name = "memoEdit1";
            this.memoEdit1.Size = new System.Drawing.Size(364, 44);
            this.memoEdit1.TabIndex = 3;
            // 
            // memoEdit3
            // 
            this.memoEdit3.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "Description", true));
            this.memoEdit3.Location = new System.Drawing.Point(116, 36);
            this.memoEdit3.Name = "memoEdit3";
            this.memoEdit3.Size = new System.Drawing.Size(364, 57);
            this.memoEdit3.TabIndex = 0;
            // 
            // environmentalPolicyDescriptionMemoEdit
            // 
            this.environmentalPolicyDescriptionMemoEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "EnvironmentalPolicyDescription", true));
            this.environmentalPolicyDescriptionMemoEdit.Location = new System.Drawing.Point(116, 133);
            this.environmentalPolicyDescriptionMemoEdit.Name = "environmentalPolicyDescriptionMemoEdit";
            this.environmentalPolicyDescriptionMemoEdit.Size = new System.Drawing.Size(364, 44);
            this.environmentalPolicyDescriptionMemoEdit.TabIndex = 2;
            // 
            // mainContractTabPage
            // 
            this.mainContractTabPage.Controls.Add(this.groupControl2);
            this.mainContractTabPage.Controls.Add(this.economicOverviewGroupControl);
            this.mainContractTabPage.Controls.Add(this.contractInformationGroupControl);
            this.mainContractTabPage.Name = "mainContractTabPage";
            this.mainContractTabPage.Size = new System.Drawing.Size(1056, 582);
            this.mainContractTabPage.Text = "Kontrakt og økonomi";
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.requestAmountTotalTextEdit);
            this.groupControl2.Controls.Add(this.prognosisTotalTextEdit);
            this.groupControl2.Controls.Add(this.budgetTotalTextEdit);
            this.groupControl2.Controls.Add(this.agreedTotalTextEdit);
            this.groupControl2.Controls.Add(this.invoicedTotalTextEdit);
            this.groupControl2.Controls.Add(this.invoicedTotalLabel);
            this.groupControl2.Controls.Add(this.agreedTotalLabel);
            this.groupControl2.Controls.Add(requestAmountTotalLabel);
            this.groupControl2.Controls.Add(prognosisTotalLabel);
            this.groupControl2.Controls.Add(budgetTotalLabel);
            this.groupControl2.Location = new System.Drawing.Point(301, 187);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new System.Drawing.Size(321, 180);
            this.groupControl2.TabIndex = 8;
            this.groupControl2.Text = "Oppfølging økonomi totalt";
            // 
            // requestAmountTotalTextEdit
            // 
            this.requestAmountTotalTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "RequestAmount", true));
            this.requestAmountTotalTextEdit.Location = new System.Drawing.Point(164, 84);
            this.requestAmountTotalTextEdit.Name = "requestAmountTotalTextEdit";
            this.requestAmountTotalTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.requestAmountTotalTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.requestAmountTotalTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.requestAmountTotalTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.requestAmountTotalTextEdit.Properties.Mask.EditMask = "n2";
            this.requestAmountTotalTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.requestAmountTotalTextEdit.Properties.ReadOnly = true;
            this.requestAmountTotalTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.requestAmountTotalTextEdit.Size = new System.Drawing.Size(124, 20);
            this.requestAmountTotalTextEdit.TabIndex = 2;
            this.requestAmountTotalTextEdit.TabStop = false;
            // 
            // prognosisTotalTextEdit
            // 
            this.prognosisTotalTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "TotalPrognosis", true));
            this.prognosisTotalTextEdit.Location = new System.Drawing.Point(164, 57);
            this.prognosisTotalTextEdit.Name = "prognosisTotalTextEdit";
            this.prognosisTotalTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.prognosisTotalTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.prognosisTotalTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.prognosisTotalTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.prognosisTotalTextEdit.Properties.Mask.EditMask = "n2";
            this.prognosisTotalTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.prognosisTotalTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.prognosisTotalTextEdit.Size = new System.Drawing.Size(124, 20);
            this.prognosisTotalTextEdit.TabIndex = 1;
            // 
            // budgetTotalTextEdit
            // 
            this.budgetTotalTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "TotalBudget", true));
            this.budgetTotalTextEdit.Location = new System.Drawing.Point(164, 31);
            this.budgetTotalTextEdit.Name = "budgetTotalTextEdit";
            this.budgetTotalTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.budgetTotalTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.budgetTotalTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.budgetTotalTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.budgetTotalTextEdit.Properties.Mask.EditMask = "n2";
            this.budgetTotalTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.budgetTotalTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.budgetTotalTextEdit.Size = new System.Drawing.Size(124, 20);
            this.budgetTotalTextEdit.TabIndex = 0;
            // 
            // agreedTotalTextEdit
            // 
            this.agreedTotalTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "TotalContractedSum", true));
            this.agreedTotalTextEdit.Location = new System.Drawing.Point(164, 110);
            this.agreedTotalTextEdit.Name = "agreedTotalTextEdit";
            this.agreedTotalTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.agreedTotalTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.agreedTotalTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.agreedTotalTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.agreedTotalTextEdit.Properties.Mask.EditMask = "n2";
            this.agreedTotalTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.agreedTotalTextEdit.Properties.ReadOnly = true;
            this.agreedTotalTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.agreedTotalTextEdit.Size = new System.Drawing.Size(124, 20);
            this.agreedTotalTextEdit.TabIndex = 3;
            this.agreedTotalTextEdit.TabStop = false;
            // 
            // invoicedTotalTextEdit
            // 
            this.invoicedTotalTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "TotalInvoicedSum", true));
            this.invoicedTotalTextEdit.Location = new System.Drawing.Point(164, 140);
            this.invoicedTotalTextEdit.Name = "invoicedTotalTextEdit";
            this.invoicedTotalTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.invoicedTotalTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.invoicedTotalTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.invoicedTotalTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.invoicedTotalTextEdit.Properties.Mask.EditMask = "n2";
            this.invoicedTotalTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.invoicedTotalTextEdit.Properties.ReadOnly = true;
            this.invoicedTotalTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.invoicedTotalTextEdit.Size = new System.Drawing.Size(124, 20);
            this.invoicedTotalTextEdit.TabIndex = 4;
            this.invoicedTotalTextEdit.TabStop = false;
            // 
            // invoicedTotalLabel
            // 
            this.invoicedTotalLabel.AutoSize = true;
            this.invoicedTotalLabel.Location = new System.Drawing.Point(20, 143);
            this.invoicedTotalLabel.Name = "invoicedTotalLabel";
            this.invoicedTotalLabel.Size = new System.Drawing.Size(81, 13);
            this.invoicedTotalLabel.TabIndex = 25;
            this.invoicedTotalLabel.Text = "Fakturert totalt";
            // 
            // agreedTotalLabel
            // 
            this.agreedTotalLabel.AutoSize = true;
            this.agreedTotalLabel.Location = new System.Drawing.Point(20, 113);
            this.agreedTotalLabel.Name = "agreedTotalLabel";
            this.agreedTotalLabel.Size = new System.Drawing.Size(65, 13);
            this.agreedTotalLabel.TabIndex = 24;
            this.agreedTotalLabel.Text = "Avtalt totalt";
            // 
            // economicOverviewGroupControl
            // 
            this.economicOverviewGroupControl.Controls.Add(this.prognosisThisYearTextEdit);
            this.economicOverviewGroupControl.Controls.Add(this.budgetThisYearTextEdit);
            this.economicOverviewGroupControl.Controls.Add(this.invoicedThisYearTextEdit);
            this.economicOverviewGroupControl.Controls.Add(this.invoicedThisYearLabel);
            this.economicOverviewGroupControl.Controls.Add(prognosisThisYearLabel);
            this.economicOverviewGroupControl.Controls.Add(budgetThisYearLabel);
            this.economicOverviewGroupControl.Location = new System.Drawing.Point(16, 187);
            this.economicOverviewGroupControl.Name = "economicOverviewGroupControl";
            this.economicOverviewGroupControl.Size = new System.Drawing.Size(279, 180);
            this.economicOverviewGroupControl.TabIndex = 6;
            this.economicOverviewGroupControl.Text = "Oppfølging økonomi i år";
            // 
            // prognosisThisYearTextEdit
            // 
            this.prognosisThisYearTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "PrognosisThisYear", true));
            this.prognosisThisYearTextEdit.Location = new System.Drawing.Point(126, 62);
            this.prognosisThisYearTextEdit.Name = "prognosisThisYearTextEdit";
            this.prognosisThisYearTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.prognosisThisYearTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.prognosisThisYearTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.prognosisThisYearTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.prognosisThisYearTextEdit.Properties.Mask.EditMask = "n2";
            this.prognosisThisYearTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.prognosisThisYearTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.prognosisThisYearTextEdit.Size = new System.Drawing.Size(125, 20);
            this.prognosisThisYearTextEdit.TabIndex = 1;
            // 
            // budgetThisYearTextEdit
            // 
            this.budgetThisYearTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "BudgetThisYear", true));
            this.budgetThisYearTextEdit.Location = new System.Drawing.Point(126, 36);
            this.budgetThisYearTextEdit.Name = "budgetThisYearTextEdit";
            this.budgetThisYearTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.budgetThisYearTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.budgetThisYearTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.budgetThisYearTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.budgetThisYearTextEdit.Properties.Mask.EditMask = "n2";
            this.budgetThisYearTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.budgetThisYearTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.budgetThisYearTextEdit.Size = new System.Drawing.Size(125, 20);
            this.budgetThisYearTextEdit.TabIndex = 0;
            // 
            // invoicedThisYearTextEdit
            // 
            this.invoicedThisYearTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "InvoicedSumThisYear", true));
            this.invoicedThisYearTextEdit.Location = new System.Drawing.Point(126, 140);
            this.invoicedThisYearTextEdit.Name = "invoicedThisYearTextEdit";
            this.invoicedThisYearTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.invoicedThisYearTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.invoicedThisYearTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.invoicedThisYearTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.invoicedThisYearTextEdit.Properties.Mask.EditMask = "n2";
            this.invoicedThisYearTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.invoicedThisYearTextEdit.Properties.ReadOnly = true;
            this.invoicedThisYearTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.invoicedThisYearTextEdit.Size = new System.Drawing.Size(125, 20);
            this.invoicedThisYearTextEdit.TabIndex = 2;
            this.invoicedThisYearTextEdit.TabStop = false;
            // 
            // invoicedThisYearLabel
            // 
            this.invoicedThisYearLabel.AutoSize = true;
            this.invoicedThisYearLabel.Location = new System.Drawing.Point(5, 143);
            this.invoicedThisYearLabel.Name = "invoicedThisYearLabel";
            this.invoicedThisYearLabel.Size = new System.Drawing.Size(70, 13);
            this.invoicedThisYearLabel.TabIndex = 10;
            this.invoicedThisYearLabel.Text = "Fakturert i år";
            // 
            // contractInformationGroupControl
            // 
            this.contractInformationGroupControl.Controls.Add(this.contractedSumTextEdit);
            this.contractInformationGroupControl.Controls.Add(this.ContractedSumLabel);
            this.contractInformationGroupControl.Controls.Add(this.supplierCodeComboBox);
            this.contractInformationGroupControl.Controls.Add(this.contractNumberTextEdit);
            this.contractInformationGroupControl.Controls.Add(this.adjustedEndDateDateEdit);
            this.contractInformationGroupControl.Controls.Add(this.adjustedEndDateLabel);
            this.contractInformationGroupControl.Controls.Add(this.addedDaysLabel);
            this.contractInformationGroupControl.Controls.Add(this.addedDaysTextEdit);
            this.contractInformationGroupControl.Controls.Add(contractedEndDateLabel);
            this.contractInformationGroupControl.Controls.Add(this.contractedEndDateDateEdit);
            this.contractInformationGroupControl.Controls.Add(contractedStartDateLabel);
            this.contractInformationGroupControl.Controls.Add(this.contractedStartDateDateEdit);
            this.contractInformationGroupControl.Controls.Add(dateOfSigningLabel);
            this.contractInformationGroupControl.Controls.Add(this.dateOfSigningDateEdit);
            this.contractInformationGroupControl.Controls.Add(supplierCodeLabel);
            this.contractInformationGroupControl.Controls.Add(contractNameLabel);
            this.contractInformationGroupControl.Controls.Add(this.contractNameTextEdit);
            this.contractInformationGroupControl.Controls.Add(contractNumberLabel);
            this.contractInformationGroupControl.Location = new System.Drawing.Point(16, 14);
            this.contractInformationGroupControl.Name = "contractInformationGroupControl";
            this.contractInformationGroupControl.Size = new System.Drawing.Size(1030, 167);
            this.contractInformationGroupControl.TabIndex = 4;
            this.contractInformationGroupControl.Text = "Kontraktsinformasjon";
            // 
            // contractedSumTextEdit
            // 
            this.contractedSumTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "MainContract.ContractedSum", true));
            this.contractedSumTextEdit.Location = new System.Drawing.Point(744, 138);
            this.contractedSumTextEdit.Name = "contractedSumTextEdit";
            this.contractedSumTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.contractedSumTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.contractedSumTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.contractedSumTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.contractedSumTextEdit.Properties.Mask.EditMask = "n2";
            this.contractedSumTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.contractedSumTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.contractedSumTextEdit.Size = new System.Drawing.Size(109, 20);
            this.contractedSumTextEdit.TabIndex = 8;
            this.contractedSumTextEdit.EditValueChanged += new System.EventHandler(this.contractedSumTextEdit_EditValueChanged);
            // 
            // ContractedSumLabel
            // 
            this.ContractedSumLabel.AutoSize = true;
            this.ContractedSumLabel.Location = new System.Drawing.Point(529, 141);
            this.ContractedSumLabel.Name = "ContractedSumLabel";
            this.ContractedSumLabel.Size = new System.Drawing.Size(65, 13);
            this.ContractedSumLabel.TabIndex = 18;
            this.ContractedSumLabel.Text = "Avtalt beløp";
            // 
            // supplierCodeComboBox
            // 
            this.supplierCodeComboBox.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "MainContract.Supplier", true));
            this.supplierCodeComboBox.Location = new System.Drawing.Point(220, 82);
            this.supplierCodeComboBox.Name = "supplierCodeComboBox";
            this.supplierCodeComboBox.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.supplierCodeComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.supplierCodeComboBox.Size = new System.Drawing.Size(234, 20);
            this.supplierCodeComboBox.TabIndex = 2;
            this.supplierCodeComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
            // 
            // contractNumberTextEdit
            // 
            this.contractNumberTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "MainContract.MainContractNumber", true));
            this.contractNumberTextEdit.Location = new System.Drawing.Point(220, 30);
            this.contractNumberTextEdit.Name = "contractNumberTextEdit";
            this.contractNumberTextEdit.Size = new System.Drawing.Size(118, 20);
            this.contractNumberTextEdit.TabIndex = 0;
            // 
            // adjustedEndDateDateEdit
            // 
            this.adjustedEndDateDateEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "MainContract.AdjustedEndDate", true));
            this.adjustedEndDateDateEdit.EditValue = null;
            this.adjustedEndDateDateEdit.Location = new System.Drawing.Point(744, 109);
            this.adjustedEndDateDateEdit.Name = "adjustedEndDateDateEdit";
            this.adjustedEndDateDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.adjustedEndDateDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.adjustedEndDateDateEdit.Size = new System.Drawing.Size(109, 20);
            this.adjustedEndDateDateEdit.TabIndex = 7;
            // 
            // adjustedEndDateLabel
            // 
            this.adjustedEndDateLabel.AutoSize = true;
            this.adjustedEndDateLabel.Location = new System.Drawing.Point(529, 111);
            this.adjustedEndDateLabel.Name = "adjustedEndDateLabel";
            this.adjustedEndDateLabel.Size = new System.Drawing.Size(163, 13);
            this.adjustedEndDateLabel.TabIndex = 14;
            this.adjustedEndDateLabel.Text = "Justert ferdigstillelse (inkl tillegg)";
            // 
            // addedDaysLabel
            // 
            this.addedDaysLabel.AutoSize = true;
            this.addedDaysLabel.Location = new System.Drawing.Point(529, 85);
            this.addedDaysLabel.Name = "addedDaysLabel";
            this.addedDaysLabel.Size = new System.Drawing.Size(189, 13);
            this.addedDaysLabel.TabIndex = 13;
            this.addedDaysLabel.Text = "Antall virkedager tillegg pga endringer";
            // 
            // addedDaysTextEdit
            // 
            this.addedDaysTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "MainContract.TotalAddedWorkDays", true));
            this.addedDaysTextEdit.Location = new System.Drawing.Point(744, 82);
            this.addedDaysTextEdit.Name = "addedDaysTextEdit";
            this.addedDaysTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.addedDaysTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.addedDaysTextEdit.Properties.ReadOnly = true;
            this.addedDaysTextEdit.Size = new System.Drawing.Size(109, 20);
            this.addedDaysTextEdit.TabIndex = 6;
            this.addedDaysTextEdit.TabStop = false;
            // 
            // contractedEndDateDateEdit
            // 
            this.contractedEndDateDateEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "MainContract.ContractedEndDate", true));
            this.contractedEndDateDateEdit.EditValue = null;
            this.contractedEndDateDateEdit.Location = new System.Drawing.Point(744, 56);
            this.contractedEndDateDateEdit.Name = "contractedEndDateDateEdit";
            this.contractedEndDateDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.contractedEndDateDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.contractedEndDateDateEdit.Size = new System.Drawing.Size(109, 20);
            this.contractedEndDateDateEdit.TabIndex = 5;
            // 
            // contractedStartDateDateEdit
            // 
            this.contractedStartDateDateEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "MainContract.ContractedStartDate", true));
            this.contractedStartDateDateEdit.EditValue = null;
            this.contractedStartDateDateEdit.Location = new System.Drawing.Point(744, 30);
            this.contractedStartDateDateEdit.Name = "contractedStartDateDateEdit";
            this.contractedStartDateDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.contractedStartDateDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.contractedStartDateDateEdit.Size = new System.Drawing.Size(109, 20);
            this.contractedStartDateDateEdit.TabIndex = 4;
            // 
            // dateOfSigningDateEdit
            // 
            this.dateOfSigningDateEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "MainContract.DateOfSigning", true));
            this.dateOfSigningDateEdit.EditValue = null;
            this.dateOfSigningDateEdit.Location = new System.Drawing.Point(220, 108);
            this.dateOfSigningDateEdit.Name = "dateOfSigningDateEdit";
            this.dateOfSigningDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dateOfSigningDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dateOfSigningDateEdit.Size = new System.Drawing.Size(118, 20);
            this.dateOfSigningDateEdit.TabIndex = 3;
            // 
            // contractNameTextEdit
            // 
            this.contractNameTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.procurementBindingSource, "MainContract.Name", true));
            this.contractNameTextEdit.Location = new System.Drawing.Point(220, 56);
            this.contractNameTextEdit.Name = "contractNameTextEdit";
            this.contractNameTextEdit.Size = new System.Drawing.Size(234, 20);
            this.contractNameTextEdit.TabIndex = 1;
            // 
            // contractAndInvoiceOverview
            // 
            this.contractAndInvoiceOverview.Controls.Add(this.contractGridUserControl1);
            this.contractAndInvoiceOverview.Name = "contractAndInvoiceOverview";
            this.contractAndInvoiceOverview.Size = new System.Drawing.Size(1056, 582);
            this.contractAndInvoiceOverview.Text = "Kontrakter og fakturaer";
            // 
            // contractGridUserControl1
            // 
            this.contractGridUserControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contractGridUserControl1.Location = new System.Drawing.Point(0, 0);
            this.contractGridUserControl1.Name = "contractGridUserControl1";
            this.contractGridUserControl1.ParentContract = null;
            this.contractGridUserControl1.Size = new System.Drawing.Size(1056, 582);
            this.contractGridUserControl1.TabIndex = 0;
            // 
            // DocumentsAndImagesTabPage
            // 
            this.DocumentsAndImagesTabPage.Name = "DocumentsAndImagesTabPage";
            this.DocumentsAndImagesTabPage.Size = new System.Drawing.Size(1056, 582);
            this.DocumentsAndImagesTabPage.Text = "Dokumenter og bilder";
            // 
            // logTabPage
            // 
            this.logTabPage.Controls.Add(this.logEntryGridUserControl);
            this.logTabPage.Name = "logTabPage";
            this.logTabPage.Size = new System.Drawing.Size(1056, 582);
            this.logTabPage.Text = "Endringslogg";
            // 
            // logEntryGridUserControl
            // 
            this.logEntryGridUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logEntryGridUserControl.Location = new System.Drawing.Point(0, 0);
            this.logEntryGridUserControl.Name = "logEntryGridUserControl";
            this.logEntryGridUserControl.Size = new System.Drawing.Size(1056, 582);
            this.logEntryGridUserControl.TabIndex = 0;
            // 
            // procurementsBindingSource
            // 
            this.procurementsBindingSource.DataMember = "Procurements";
            this.procurementsBindingSource.DataSource = this.initiativeBindingSource;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(529, 141);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 13);
            this.label2.TabIndex = 18;
            this.label2.Text = "Avtalt beløp";
            // 
            // ProcurementForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1080, 847);
            this.Controls.Add(this.procurementTabControl);
            this.Controls.Add(this.groupControl1);
            this.Name = "ProcurementForm";
            this.Text = "Anskaffelse";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProcurementForm_FormClosing);
            this.Load += new System.EventHandler(this.ProcurementForm_Load);
            this.Controls.SetChildIndex(this.groupControl1, 0);
            this.Controls.SetChildIndex(this.procurementTabControl, 0);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.procurementNameTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.procurementBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buildingTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.maintenanceObjectBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeNameTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.procurementTabControl)).EndInit();
            this.procurementTabControl.ResumeLayout(false);
            this.mainData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.modifiedGroupControl)).EndInit();
            this.modifiedGroupControl.ResumeLayout(false);
            this.modifiedGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.modifiedByTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.createdByTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.modifiedDateTextEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.modifiedDateTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.createdDateTextEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.createdDateTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.economicsGroupControl)).EndInit();
            this.economicsGroupControl.ResumeLayout(false);
            this.economicsGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MaintenenceObjectAccountTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProjectTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.vatCodeComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.agreementComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kostraFunctionComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.costCenterComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.costTypeComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.costCategoryComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusGroupControl)).EndInit();
            this.statusGroupControl.ResumeLayout(false);
            this.statusGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.referenceTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rejectedDateTextEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rejectedDateTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.approvedDateTextEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.approvedDateTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusModifiedDateTextEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusModifiedDateTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.budgetYearDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.budgetYearDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.vatTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.requestAmountExclusiveVatTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.requestAmountTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rejectedByTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.approvedByTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusModifiedByTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionGroupControl)).EndInit();
            this.descriptionGroupControl.ResumeLayout(false);
            this.descriptionGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.useOfTraineesTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diciplineComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.environmentalPolicyDescriptionMemoEdit.Properties)).EndInit();
            this.mainContractTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            this.groupControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.requestAmountTotalTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisTotalTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.budgetTotalTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.agreedTotalTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.invoicedTotalTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.economicOverviewGroupControl)).EndInit();
            this.economicOverviewGroupControl.ResumeLayout(false);
            this.economicOverviewGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisThisYearTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.budgetThisYearTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.invoicedThisYearTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.contractInformationGroupControl)).EndInit();
            this.contractInformationGroupControl.ResumeLayout(false);
            this.contractInformationGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.contractedSumTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.supplierCodeComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.contractNumberTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.adjustedEndDateDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.adjustedEndDateDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.addedDaysTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.contractedEndDateDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.contractedEndDateDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.contractedStartDateDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.contractedStartDateDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateOfSigningDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateOfSigningDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.contractNameTextEdit.Properties)).EndInit();
            this.contractAndInvoiceOverview.ResumeLayout(false);
            this.logTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.procurementsBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.BindingSource procurementBindingSource;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.TextEdit buildingTextEdit;
        private System.Windows.Forms.BindingSource maintenanceObjectBindingSource;
        private DevExpress.XtraEditors.TextEdit propertyTextEdit;
        private DevExpress.XtraEditors.TextEdit initiativeNameTextEdit;
        private System.Windows.Forms.BindingSource initiativeBindingSource;
        private DevExpress.XtraTab.XtraTabControl procurementTabControl;
        private DevExpress.XtraTab.XtraTabPage mainData;
        private DevExpress.XtraEditors.GroupControl economicsGroupControl;
        private DevExpress.XtraEditors.GroupControl statusGroupControl;
        private DevExpress.XtraEditors.GroupControl descriptionGroupControl;
        private DevExpress.XtraTab.XtraTabPage DocumentsAndImagesTabPage;
        private DevExpress.XtraTab.XtraTabPage logTabPage;
        private DevExpress.XtraEditors.MemoEdit memoEdit3;
        private DevExpress.XtraEditors.MemoEdit environmentalPolicyDescriptionMemoEdit;
        private DevExpress.XtraEditors.TextEdit procurementNameTextEdit;
        private DevExpress.XtraEditors.SimpleButton generateRequestReportButton;
        private System.Windows.Forms.Label inclusiveVatLabel;
        private DevExpress.XtraEditors.TextEdit rejectedByTextEdit;
        private DevExpress.XtraEditors.TextEdit approvedByTextEdit;
        private System.Windows.Forms.Label rejectedLabel;
        private System.Windows.Forms.Label approvedLabel;
        private DevExpress.XtraEditors.TextEdit statusModifiedByTextEdit;
        private System.Windows.Forms.Label statusModifiedLabel;
        private DevExpress.XtraEditors.ComboBoxEdit statusComboBoxEdit;
        private DevExpress.XtraEditors.ComboBoxEdit vatCodeComboBoxEdit;
        private DevExpress.XtraEditors.ComboBoxEdit agreementComboBoxEdit;
        private DevExpress.XtraEditors.ComboBoxEdit kostraFunctionComboBoxEdit;
        private DevExpress.XtraEditors.ComboBoxEdit costCenterComboBoxEdit;
        private DevExpress.XtraEditors.ComboBoxEdit costTypeComboBoxEdit;
        private DevExpress.XtraEditors.ComboBoxEdit costCategoryComboBoxEdit;
        private DevExpress.XtraEditors.MemoEdit memoEdit1;
        private DevExpress.XtraTab.XtraTabPage mainContractTabPage;
        private DevExpress.XtraEditors.GroupControl contractInformationGroupControl;
        private DevExpress.XtraEditors.TextEdit contractNumberTextEdit;
        private DevExpress.XtraEditors.DateEdit adjustedEndDateDateEdit;
        private System.Windows.Forms.Label adjustedEndDateLabel;
        private System.Windows.Forms.Label addedDaysLabel;
        private DevExpress.XtraEditors.TextEdit addedDaysTextEdit;
        private DevExpress.XtraEditors.DateEdit contractedEndDateDateEdit;
        private DevExpress.XtraEditors.DateEdit contractedStartDateDateEdit;
        private DevExpress.XtraEditors.DateEdit dateOfSigningDateEdit;
        private DevExpress.XtraEditors.TextEdit contractNameTextEdit;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.TextEdit requestAmountTotalTextEdit;
        private DevExpress.XtraEditors.TextEdit prognosisTotalTextEdit;
        private DevExpress.XtraEditors.TextEdit budgetTotalTextEdit;
        private DevExpress.XtraEditors.TextEdit agreedTotalTextEdit;
        private DevExpress.XtraEditors.TextEdit invoicedTotalTextEdit;
        private System.Windows.Forms.Label invoicedTotalLabel;
        private System.Windows.Forms.Label agreedTotalLabel;
        private DevExpress.XtraEditors.GroupControl economicOverviewGroupControl;
        private DevExpress.XtraEditors.TextEdit prognosisThisYearTextEdit;
        private DevExpress.XtraEditors.TextEdit budgetThisYearTextEdit;
        private DevExpress.XtraEditors.TextEdit invoicedThisYearTextEdit;
        private System.Windows.Forms.Label invoicedThisYearLabel;
        private DevExpress.XtraEditors.ComboBoxEdit diciplineComboBox;
        private DevExpress.XtraEditors.TextEdit requestAmountTextEdit;
        private System.Windows.Forms.BindingSource procurementsBindingSource;
        private DevExpress.XtraEditors.ComboBoxEdit supplierCodeComboBox;
        private DevExpress.XtraEditors.TextEdit useOfTraineesTextEdit;
        private DevExpress.XtraEditors.TextEdit vatTextEdit;
        private System.Windows.Forms.Label exlusiveVatLabel;
        private DevExpress.XtraEditors.TextEdit requestAmountExclusiveVatTextEdit;
        private System.Windows.Forms.Label vatLabel;
        private DevExpress.XtraEditors.TextEdit ProjectTextEdit;
        private DevExpress.XtraEditors.DateEdit budgetYearDateEdit;
        private DevExpress.XtraEditors.LabelControl budgetYearLabel;
        private DevExpress.XtraEditors.GroupControl modifiedGroupControl;
        private DevExpress.XtraEditors.TextEdit modifiedByTextEdit;
        private DevExpress.XtraEditors.TextEdit createdByTextEdit;
        private DevExpress.XtraEditors.LabelControl modifiedLabel;
        private DevExpress.XtraEditors.LabelControl createdLabel;
        private DevExpress.XtraEditors.DateEdit modifiedDateTextEdit;
        private DevExpress.XtraEditors.DateEdit createdDateTextEdit;
        private DevExpress.XtraEditors.DateEdit statusModifiedDateTextEdit;
        private DevExpress.XtraEditors.DateEdit approvedDateTextEdit;
        private DevExpress.XtraEditors.DateEdit rejectedDateTextEdit;
        private DevExpress.XtraEditors.TextEdit MaintenenceObjectAccountTextEdit;
        private System.Windows.Forms.Label ContractedSumLabel;
        private DevExpress.XtraEditors.TextEdit contractedSumTextEdit;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraTab.XtraTabPage contractAndInvoiceOverview;
        private InitiativeModule.NavigatorItems.ContractGridUserControl contractGridUserControl1;
        private InitiativeModule.NavigatorItems.LogEntryGridUserControl logEntryGridUserControl;
        private DevExpress.XtraEditors.TextEdit referenceTextEdit;
        private System.Windows.Forms.Label referenceLabel;
    }
}
