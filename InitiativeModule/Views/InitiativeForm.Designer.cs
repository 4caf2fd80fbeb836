namespace InitiativeModule.Views
{
    partial class InitiativeForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.equipmentGroup = new DevExpress.XtraEditors.GroupControl();
            this.initiativeResponsibleComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.initiativeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.initiativeResponsibleLabel = new DevExpress.XtraEditors.LabelControl();
            this.projectResponsibleComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.projectComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.projectResponsibleLabel = new DevExpress.XtraEditors.LabelControl();
            this.initiativeNameTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.projectLabel = new DevExpress.XtraEditors.LabelControl();
            this.initiativeNameLabel = new DevExpress.XtraEditors.LabelControl();
            this.buildingControl = new DevExpress.XtraEditors.TextEdit();
            this.propertyControl = new DevExpress.XtraEditors.TextEdit();
            this.buildingControlLabel = new DevExpress.XtraEditors.LabelControl();
            this.propertyControlLabel = new DevExpress.XtraEditors.LabelControl();
            this.procurementTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.procurementGridUserControl1 = new InitiativeModule.NavigatorItems.ProcurementGridUserControl();
            this.procurementsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.workOrderTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.documentsAndImageRelationTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.mainDataTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.prognosisTotalTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.invoicedTotalTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.invoicedTotalLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.agreedTotalTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.agreedTotalLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.requestAmountTotalTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.requestAmountTotalLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.prognosisTotalRelatedTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.prognosisTotalLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.budgetTotalTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.budgetTotalLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.economicOverviewGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.prognosisThisYearTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.invoicedThisYearTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.invoicedThisYearLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.prognosisThisYearRelatedTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.prognosisThisYearLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.budgetThisYearTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.budgetThisYearLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.modifiedGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.modifiedByTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.createdByTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.modifiedLabel = new DevExpress.XtraEditors.LabelControl();
            this.createdLabel = new DevExpress.XtraEditors.LabelControl();
            this.modifiedDateTextEdit = new DevExpress.XtraEditors.DateEdit();
            this.createdDateTextEdit = new DevExpress.XtraEditors.DateEdit();
            this.commentGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.commentMemoEdit = new DevExpress.XtraEditors.MemoEdit();
            this.executionGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.prognosisEndDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.prognosisStartDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.plannedCompletedDateDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.plannedStartDateDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.statusModifiedByTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.statusModifiedLabel = new DevExpress.XtraEditors.LabelControl();
            this.statusComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.statusLabel = new DevExpress.XtraEditors.LabelControl();
            this.prognosisStopLabel = new DevExpress.XtraEditors.LabelControl();
            this.prognosisStartLabel = new DevExpress.XtraEditors.LabelControl();
            this.plannedCompletedLabel = new DevExpress.XtraEditors.LabelControl();
            this.plannedStartLabel = new DevExpress.XtraEditors.LabelControl();
            this.priorityComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.priorityLabel = new DevExpress.XtraEditors.LabelControl();
            this.causeComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.causeLabel = new DevExpress.XtraEditors.LabelControl();
            this.descriptionControlLabel = new DevExpress.XtraEditors.LabelControl();
            this.descriptionControl = new DevExpress.XtraEditors.MemoEdit();
            this.statusModifiedDateTextEdit = new DevExpress.XtraEditors.DateEdit();
            this.tabControl = new DevExpress.XtraTab.XtraTabControl();
            this.logTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.logEntryGridUserControl = new InitiativeModule.NavigatorItems.LogEntryGridUserControl();
            ((System.ComponentModel.ISupportInitialize)(this.equipmentGroup)).BeginInit();
            this.equipmentGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeResponsibleComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.projectResponsibleComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.projectComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeNameTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buildingControl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyControl.Properties)).BeginInit();
            this.procurementTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.procurementsBindingSource)).BeginInit();
            this.mainDataTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisTotalTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.invoicedTotalTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.agreedTotalTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.requestAmountTotalTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisTotalRelatedTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.budgetTotalTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.economicOverviewGroupControl)).BeginInit();
            this.economicOverviewGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisThisYearTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.invoicedThisYearTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisThisYearRelatedTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.budgetThisYearTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.modifiedGroupControl)).BeginInit();
            this.modifiedGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.modifiedByTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.createdByTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.modifiedDateTextEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.modifiedDateTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.createdDateTextEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.createdDateTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.commentGroupControl)).BeginInit();
            this.commentGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.commentMemoEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.executionGroupControl)).BeginInit();
            this.executionGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisEndDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisEndDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisStartDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisStartDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.plannedCompletedDateDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.plannedCompletedDateDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.plannedStartDateDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.plannedStartDateDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusModifiedByTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.priorityComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.causeComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionControl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusModifiedDateTextEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusModifiedDateTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.tabControl.SuspendLayout();
            this.logTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // equipmentGroup
            // 
            this.equipmentGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.equipmentGroup.Controls.Add(this.initiativeResponsibleComboBoxEdit);
            this.equipmentGroup.Controls.Add(this.initiativeResponsibleLabel);
            this.equipmentGroup.Controls.Add(this.projectResponsibleComboBoxEdit);
            this.equipmentGroup.Controls.Add(this.projectComboBoxEdit);
            this.equipmentGroup.Controls.Add(this.projectResponsibleLabel);
            this.equipmentGroup.Controls.Add(this.initiativeNameTextEdit);
            this.equipmentGroup.Controls.Add(this.projectLabel);
            this.equipmentGroup.Controls.Add(this.initiativeNameLabel);
            this.equipmentGroup.Controls.Add(this.buildingControl);
            this.equipmentGroup.Controls.Add(this.propertyControl);
            this.equipmentGroup.Controls.Add(this.buildingControlLabel);
            this.equipmentGroup.Controls.Add(this.propertyControlLabel);
            this.equipmentGroup.Location = new System.Drawing.Point(13, 49);
            this.equipmentGroup.Name = "equipmentGroup";
            this.equipmentGroup.Size = new System.Drawing.Size(1070, 145);
            this.equipmentGroup.TabIndex = 0;
            this.equipmentGroup.Text = "Generelt";
            // 
            // initiativeResponsibleComboBoxEdit
            // 
            this.initiativeResponsibleComboBoxEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "InitiativeResponsible", true));
            this.initiativeResponsibleComboBoxEdit.Location = new System.Drawing.Point(537, 78);
            this.initiativeResponsibleComboBoxEdit.Name = "initiativeResponsibleComboBoxEdit";
            this.initiativeResponsibleComboBoxEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.initiativeResponsibleComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.initiativeResponsibleComboBoxEdit.Size = new System.Drawing.Size(261, 20);
            this.initiativeResponsibleComboBoxEdit.TabIndex = 2;
            this.initiativeResponsibleComboBoxEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
            // 
            // initiativeBindingSource
            // 
            this.initiativeBindingSource.DataSource = typeof(InitiativeModule.Models.Initiative);
            // 
            // initiativeResponsibleLabel
            // 
            this.initiativeResponsibleLabel.Location = new System.Drawing.Point(409, 83);
            this.initiativeResponsibleLabel.Name = "initiativeResponsibleLabel";
            this.initiativeResponsibleLabel.Size = new System.Drawing.Size(73, 13);
            this.initiativeResponsibleLabel.TabIndex = 15;
            this.initiativeResponsibleLabel.Text = "Tiltaksansvarlig";
            // 
            // projectResponsibleComboBoxEdit
            // 
            this.projectResponsibleComboBoxEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "Project.Responsible", true));
            this.projectResponsibleComboBoxEdit.Location = new System.Drawing.Point(537, 105);
            this.projectResponsibleComboBoxEdit.Name = "projectResponsibleComboBoxEdit";
            this.projectResponsibleComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.projectResponsibleComboBoxEdit.Properties.ReadOnly = true;
            this.projectResponsibleComboBoxEdit.Size = new System.Drawing.Size(261, 20);
            this.projectResponsibleComboBoxEdit.TabIndex = 3;
            this.projectResponsibleComboBoxEdit.TabStop = false;
            // 
            // projectComboBoxEdit
            // 
            this.projectComboBoxEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "Project", true));
            this.projectComboBoxEdit.EditValue = "";
            this.projectComboBoxEdit.Location = new System.Drawing.Point(106, 104);
            this.projectComboBoxEdit.Name = "projectComboBoxEdit";
            this.projectComboBoxEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.projectComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.projectComboBoxEdit.Size = new System.Drawing.Size(261, 20);
            this.projectComboBoxEdit.TabIndex = 1;
            this.projectComboBoxEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
            // 
            // projectResponsibleLabel
            // 
            this.projectResponsibleLabel.Location = new System.Drawing.Point(409, 108);
            this.projectResponsibleLabel.Name = "projectResponsibleLabel";
            this.projectResponsibleLabel.Size = new System.Drawing.Size(82, 13);
            this.projectResponsibleLabel.TabIndex = 12;
            this.projectResponsibleLabel.Text = "Prosjektansvarlig";
            // 
            // initiativeNameTextEdit
            // 
            this.initiativeNameTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "Name", true));
            this.initiativeNameTextEdit.Location = new System.Drawing.Point(106, 76);
            this.initiativeNameTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.initiativeNameTextEdit.Name = "initiativeNameTextEdit";
            this.initiativeNameTextEdit.Size = new System.Drawing.Size(261, 20);
            this.initiativeNameTextEdit.TabIndex = 0;
            // 
            // projectLabel
            // 
            this.projectLabel.Location = new System.Drawing.Point(15, 107);
            this.projectLabel.Name = "projectLabel";
            this.projectLabel.Size = new System.Drawing.Size(39, 13);
            this.projectLabel.TabIndex = 11;
            this.projectLabel.Text = "Prosjekt";
            // 
            // initiativeNameLabel
            // 
            this.initiativeNameLabel.Location = new System.Drawing.Point(15, 79);
            this.initiativeNameLabel.Name = "initiativeNameLabel";
            this.initiativeNameLabel.Size = new System.Drawing.Size(54, 13);
            this.initiativeNameLabel.TabIndex = 10;
            this.initiativeNameLabel.Text = "Tiltaksnavn";
            // 
            // buildingControl
            // 
            this.buildingControl.Location = new System.Drawing.Point(106, 50);
            this.buildingControl.Name = "buildingControl";
            this.buildingControl.Properties.ReadOnly = true;
            this.buildingControl.Size = new System.Drawing.Size(261, 20);
            this.buildingControl.TabIndex = 3;
            this.buildingControl.TabStop = false;
            // 
            // propertyControl
            // 
            this.propertyControl.Location = new System.Drawing.Point(106, 24);
            this.propertyControl.MaximumSize = new System.Drawing.Size(261, 20);
            this.propertyControl.Name = "propertyControl";
            this.propertyControl.Properties.ReadOnly = true;
            this.propertyControl.Size = new System.Drawing.Size(261, 20);
            this.propertyControl.TabIndex = 2;
            this.propertyControl.TabStop = false;
            // 
            // buildingControlLabel
            // 
            this.buildingControlLabel.Location = new System.Drawing.Point(16, 53);
            this.buildingControlLabel.Name = "buildingControlLabel";
            this.buildingControlLabel.Size = new System.Drawing.Size(24, 13);
            this.buildingControlLabel.TabIndex = 1;
            this.buildingControlLabel.Text = "Bygg";
            // 
            // propertyControlLabel
            // 
            this.propertyControlLabel.Location = new System.Drawing.Point(16, 27);
            this.propertyControlLabel.Name = "propertyControlLabel";
            this.propertyControlLabel.Size = new System.Drawing.Size(40, 13);
            this.propertyControlLabel.TabIndex = 0;
            this.propertyControlLabel.Text = "Eiendom";
            // 
            // procurementTabPage
            // 
            this.procurementTabPage.Controls.Add(this.procurementGridUserControl1);
            this.procurementTabPage.Name = "procurementTabPage";
            this.procurementTabPage.Size = new System.Drawing.Size(1077, 413);
            this.procurementTabPage.Text = "Anskaffelser";
            // 
            // procurementGridUserControl1
            // 
            this.procurementGridUserControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.procurementGridUserControl1.Location = new System.Drawing.Point(0, 0);
            this.procurementGridUserControl1.Name = "procurementGridUserControl1";
            this.procurementGridUserControl1.Size = new System.Drawing.Size(1077, 413);
            this.procurementGridUserControl1.TabIndex = 0;
            // 
            // procurementsBindingSource
            // 
            this.procurementsBindingSource.DataMember = "Procurements";
            this.procurementsBindingSource.DataSource = this.initiativeBindingSource;
            // 
            // workOrderTabPage
            // 
            this.workOrderTabPage.Name = "workOrderTabPage";
            this.workOrderTabPage.PageVisible = false;
            this.workOrderTabPage.Size = new System.Drawing.Size(1077, 413);
            this.workOrderTabPage.Text = "Arbeidsordrer";
            // 
            // documentsAndImageRelationTabPage
            // 
            this.documentsAndImageRelationTabPage.Name = "documentsAndImageRelationTabPage";
            this.documentsAndImageRelationTabPage.Size = new System.Drawing.Size(1077, 413);
            this.documentsAndImageRelationTabPage.Text = "Dokumenter og Bilder";
            // 
            // mainDataTabPage
            // 
            this.mainDataTabPage.AutoScroll = true;
            this.mainDataTabPage.Controls.Add(this.groupControl2);
            this.mainDataTabPage.Controls.Add(this.economicOverviewGroupControl);
            this.mainDataTabPage.Controls.Add(this.modifiedGroupControl);
            this.mainDataTabPage.Controls.Add(this.commentGroupControl);
            this.mainDataTabPage.Controls.Add(this.executionGroupControl);
            this.mainDataTabPage.Name = "mainDataTabPage";
            this.mainDataTabPage.Size = new System.Drawing.Size(1077, 413);
            this.mainDataTabPage.Text = "Hoveddata";
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.prognosisTotalTextEdit);
            this.groupControl2.Controls.Add(this.labelControl1);
            this.groupControl2.Controls.Add(this.invoicedTotalTextEdit);
            this.groupControl2.Controls.Add(this.invoicedTotalLabelControl);
            this.groupControl2.Controls.Add(this.agreedTotalTextEdit);
            this.groupControl2.Controls.Add(this.agreedTotalLabelControl);
            this.groupControl2.Controls.Add(this.requestAmountTotalTextEdit);
            this.groupControl2.Controls.Add(this.requestAmountTotalLabelControl);
            this.groupControl2.Controls.Add(this.prognosisTotalRelatedTextEdit);
            this.groupControl2.Controls.Add(this.prognosisTotalLabelControl);
            this.groupControl2.Controls.Add(this.budgetTotalTextEdit);
            this.groupControl2.Controls.Add(this.budgetTotalLabelControl);
            this.groupControl2.Location = new System.Drawing.Point(338, 187);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new System.Drawing.Size(342, 189);
            this.groupControl2.TabIndex = 2;
            this.groupControl2.Text = "Oppfølging økonomi totalt";
            // 
            // prognosisTotalTextEdit
            // 
            this.prognosisTotalTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "TotalPrognosis", true));
            this.prognosisTotalTextEdit.Location = new System.Drawing.Point(180, 55);
            this.prognosisTotalTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.prognosisTotalTextEdit.Name = "prognosisTotalTextEdit";
            this.prognosisTotalTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.prognosisTotalTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.prognosisTotalTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.prognosisTotalTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.prognosisTotalTextEdit.Properties.Mask.EditMask = "n2";
            this.prognosisTotalTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.prognosisTotalTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.prognosisTotalTextEdit.Size = new System.Drawing.Size(125, 20);
            this.prognosisTotalTextEdit.TabIndex = 1;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(12, 58);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(74, 13);
            this.labelControl1.TabIndex = 39;
            this.labelControl1.Text = "Prognose totalt";
            // 
            // invoicedTotalTextEdit
            // 
            this.invoicedTotalTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "TotalInvoicedSum", true));
            this.invoicedTotalTextEdit.Location = new System.Drawing.Point(180, 158);
            this.invoicedTotalTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.invoicedTotalTextEdit.Name = "invoicedTotalTextEdit";
            this.invoicedTotalTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.invoicedTotalTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.invoicedTotalTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.invoicedTotalTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.invoicedTotalTextEdit.Properties.Mask.EditMask = "n2";
            this.invoicedTotalTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.invoicedTotalTextEdit.Properties.ReadOnly = true;
            this.invoicedTotalTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.invoicedTotalTextEdit.Size = new System.Drawing.Size(125, 20);
            this.invoicedTotalTextEdit.TabIndex = 5;
            this.invoicedTotalTextEdit.TabStop = false;
            // 
            // invoicedTotalLabelControl
            // 
            this.invoicedTotalLabelControl.Location = new System.Drawing.Point(12, 161);
            this.invoicedTotalLabelControl.Name = "invoicedTotalLabelControl";
            this.invoicedTotalLabelControl.Size = new System.Drawing.Size(74, 13);
            this.invoicedTotalLabelControl.TabIndex = 37;
            this.invoicedTotalLabelControl.Text = "Fakturert totalt";
            // 
            // agreedTotalTextEdit
            // 
            this.agreedTotalTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "TotalContractedSum", true));
            this.agreedTotalTextEdit.Location = new System.Drawing.Point(180, 133);
            this.agreedTotalTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.agreedTotalTextEdit.Name = "agreedTotalTextEdit";
            this.agreedTotalTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.agreedTotalTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.agreedTotalTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.agreedTotalTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.agreedTotalTextEdit.Properties.Mask.EditMask = "n2";
            this.agreedTotalTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.agreedTotalTextEdit.Properties.ReadOnly = true;
            this.agreedTotalTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.agreedTotalTextEdit.Size = new System.Drawing.Size(125, 20);
            this.agreedTotalTextEdit.TabIndex = 4;
            this.agreedTotalTextEdit.TabStop = false;
            // 
            // agreedTotalLabelControl
            // 
            this.agreedTotalLabelControl.Location = new System.Drawing.Point(12, 136);
            this.agreedTotalLabelControl.Name = "agreedTotalLabelControl";
            this.agreedTotalLabelControl.Size = new System.Drawing.Size(58, 13);
            this.agreedTotalLabelControl.TabIndex = 35;
            this.agreedTotalLabelControl.Text = "Avtalt totalt";
            // 
            // requestAmountTotalTextEdit
            // 
            this.requestAmountTotalTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "TotalRequestedAmount", true));
            this.requestAmountTotalTextEdit.Location = new System.Drawing.Point(180, 107);
            this.requestAmountTotalTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.requestAmountTotalTextEdit.Name = "requestAmountTotalTextEdit";
            this.requestAmountTotalTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.requestAmountTotalTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.requestAmountTotalTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.requestAmountTotalTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.requestAmountTotalTextEdit.Properties.Mask.EditMask = "n2";
            this.requestAmountTotalTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.requestAmountTotalTextEdit.Properties.ReadOnly = true;
            this.requestAmountTotalTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.requestAmountTotalTextEdit.Size = new System.Drawing.Size(125, 20);
            this.requestAmountTotalTextEdit.TabIndex = 3;
            this.requestAmountTotalTextEdit.TabStop = false;
            // 
            // requestAmountTotalLabelControl
            // 
            this.requestAmountTotalLabelControl.Location = new System.Drawing.Point(12, 110);
            this.requestAmountTotalLabelControl.Name = "requestAmountTotalLabelControl";
            this.requestAmountTotalLabelControl.Size = new System.Drawing.Size(100, 13);
            this.requestAmountTotalLabelControl.TabIndex = 33;
            this.requestAmountTotalLabelControl.Text = "Behovsmelding totalt";
            // 
            // prognosisTotalRelatedTextEdit
            // 
            this.prognosisTotalRelatedTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "TotalPrognosisForRelatedProcurements", true));
            this.prognosisTotalRelatedTextEdit.Location = new System.Drawing.Point(180, 81);
            this.prognosisTotalRelatedTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.prognosisTotalRelatedTextEdit.Name = "prognosisTotalRelatedTextEdit";
            this.prognosisTotalRelatedTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.prognosisTotalRelatedTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.prognosisTotalRelatedTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.prognosisTotalRelatedTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.prognosisTotalRelatedTextEdit.Properties.Mask.EditMask = "n2";
            this.prognosisTotalRelatedTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.prognosisTotalRelatedTextEdit.Properties.ReadOnly = true;
            this.prognosisTotalRelatedTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.prognosisTotalRelatedTextEdit.Size = new System.Drawing.Size(125, 20);
            this.prognosisTotalRelatedTextEdit.TabIndex = 2;
            this.prognosisTotalRelatedTextEdit.TabStop = false;
            // 
            // prognosisTotalLabelControl
            // 
            this.prognosisTotalLabelControl.Appearance.Options.UseTextOptions = true;
            this.prognosisTotalLabelControl.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.prognosisTotalLabelControl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.prognosisTotalLabelControl.Location = new System.Drawing.Point(12, 84);
            this.prognosisTotalLabelControl.Name = "prognosisTotalLabelControl";
            this.prognosisTotalLabelControl.Size = new System.Drawing.Size(162, 26);
            this.prognosisTotalLabelControl.TabIndex = 31;
            this.prognosisTotalLabelControl.Text = "Sum prognose totalt for anskaffelser";
            // 
            // budgetTotalTextEdit
            // 
            this.budgetTotalTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "TotalBudget", true));
            this.budgetTotalTextEdit.Location = new System.Drawing.Point(180, 29);
            this.budgetTotalTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.budgetTotalTextEdit.Name = "budgetTotalTextEdit";
            this.budgetTotalTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.budgetTotalTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.budgetTotalTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.budgetTotalTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.budgetTotalTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.budgetTotalTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.budgetTotalTextEdit.Size = new System.Drawing.Size(125, 20);
            this.budgetTotalTextEdit.TabIndex = 0;
            // 
            // budgetTotalLabelControl
            // 
            this.budgetTotalLabelControl.Location = new System.Drawing.Point(12, 32);
            this.budgetTotalLabelControl.Name = "budgetTotalLabelControl";
            this.budgetTotalLabelControl.Size = new System.Drawing.Size(69, 13);
            this.budgetTotalLabelControl.TabIndex = 29;
            this.budgetTotalLabelControl.Text = "Budsjett totalt";
            // 
            // economicOverviewGroupControl
            // 
            this.economicOverviewGroupControl.Controls.Add(this.labelControl3);
            this.economicOverviewGroupControl.Controls.Add(this.prognosisThisYearTextEdit);
            this.economicOverviewGroupControl.Controls.Add(this.invoicedThisYearTextEdit);
            this.economicOverviewGroupControl.Controls.Add(this.invoicedThisYearLabelControl);
            this.economicOverviewGroupControl.Controls.Add(this.prognosisThisYearRelatedTextEdit);
            this.economicOverviewGroupControl.Controls.Add(this.prognosisThisYearLabelControl);
            this.economicOverviewGroupControl.Controls.Add(this.budgetThisYearTextEdit);
            this.economicOverviewGroupControl.Controls.Add(this.budgetThisYearLabelControl);
            this.economicOverviewGroupControl.Location = new System.Drawing.Point(5, 187);
            this.economicOverviewGroupControl.Name = "economicOverviewGroupControl";
            this.economicOverviewGroupControl.Size = new System.Drawing.Size(327, 189);
            this.economicOverviewGroupControl.TabIndex = 1;
            this.economicOverviewGroupControl.Text = "Oppfølging økonomi i år";
            // 
            // labelControl3
            // 
            this.labelControl3.Appearance.Options.UseTextOptions = true;
            this.labelControl3.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelControl3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl3.Location = new System.Drawing.Point(11, 84);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(162, 26);
            this.labelControl3.TabIndex = 38;
            this.labelControl3.Text = "Sum prognose i år for anskaffelserr";
            // 
            // prognosisThisYearTextEdit
            // 
            this.prognosisThisYearTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "PrognosisThisYear", true));
            this.prognosisThisYearTextEdit.Location = new System.Drawing.Point(179, 55);
            this.prognosisThisYearTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.prognosisThisYearTextEdit.Name = "prognosisThisYearTextEdit";
            this.prognosisThisYearTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.prognosisThisYearTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.prognosisThisYearTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.prognosisThisYearTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.prognosisThisYearTextEdit.Properties.Mask.EditMask = "n2";
            this.prognosisThisYearTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.prognosisThisYearTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.prognosisThisYearTextEdit.Size = new System.Drawing.Size(122, 20);
            this.prognosisThisYearTextEdit.TabIndex = 1;
            // 
            // invoicedThisYearTextEdit
            // 
            this.invoicedThisYearTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "InvoicedSumThisYear", true));
            this.invoicedThisYearTextEdit.Location = new System.Drawing.Point(179, 158);
            this.invoicedThisYearTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.invoicedThisYearTextEdit.Name = "invoicedThisYearTextEdit";
            this.invoicedThisYearTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.invoicedThisYearTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.invoicedThisYearTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.invoicedThisYearTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.invoicedThisYearTextEdit.Properties.Mask.EditMask = "n2";
            this.invoicedThisYearTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.invoicedThisYearTextEdit.Properties.ReadOnly = true;
            this.invoicedThisYearTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.invoicedThisYearTextEdit.Size = new System.Drawing.Size(122, 20);
            this.invoicedThisYearTextEdit.TabIndex = 3;
            this.invoicedThisYearTextEdit.TabStop = false;
            // 
            // invoicedThisYearLabelControl
            // 
            this.invoicedThisYearLabelControl.Location = new System.Drawing.Point(10, 162);
            this.invoicedThisYearLabelControl.Name = "invoicedThisYearLabelControl";
            this.invoicedThisYearLabelControl.Size = new System.Drawing.Size(63, 13);
            this.invoicedThisYearLabelControl.TabIndex = 35;
            this.invoicedThisYearLabelControl.Text = "Fakturert i år";
            // 
            // prognosisThisYearRelatedTextEdit
            // 
            this.prognosisThisYearRelatedTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "PrognosisThisYearForRelatedProcurements", true));
            this.prognosisThisYearRelatedTextEdit.Location = new System.Drawing.Point(179, 81);
            this.prognosisThisYearRelatedTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.prognosisThisYearRelatedTextEdit.Name = "prognosisThisYearRelatedTextEdit";
            this.prognosisThisYearRelatedTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.prognosisThisYearRelatedTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.prognosisThisYearRelatedTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.prognosisThisYearRelatedTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.prognosisThisYearRelatedTextEdit.Properties.Mask.EditMask = "n2";
            this.prognosisThisYearRelatedTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.prognosisThisYearRelatedTextEdit.Properties.ReadOnly = true;
            this.prognosisThisYearRelatedTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.prognosisThisYearRelatedTextEdit.Size = new System.Drawing.Size(122, 20);
            this.prognosisThisYearRelatedTextEdit.TabIndex = 2;
            this.prognosisThisYearRelatedTextEdit.TabStop = false;
            // 
            // prognosisThisYearLabelControl
            // 
            this.prognosisThisYearLabelControl.Location = new System.Drawing.Point(11, 58);
            this.prognosisThisYearLabelControl.Name = "prognosisThisYearLabelControl";
            this.prognosisThisYearLabelControl.Size = new System.Drawing.Size(63, 13);
            this.prognosisThisYearLabelControl.TabIndex = 33;
            this.prognosisThisYearLabelControl.Text = "Prognose i år";
            // 
            // budgetThisYearTextEdit
            // 
            this.budgetThisYearTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "BudgetThisYear", true));
            this.budgetThisYearTextEdit.Location = new System.Drawing.Point(179, 29);
            this.budgetThisYearTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.budgetThisYearTextEdit.Name = "budgetThisYearTextEdit";
            this.budgetThisYearTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.budgetThisYearTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.budgetThisYearTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.budgetThisYearTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.budgetThisYearTextEdit.Properties.Mask.EditMask = "n2";
            this.budgetThisYearTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.budgetThisYearTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.budgetThisYearTextEdit.Size = new System.Drawing.Size(122, 20);
            this.budgetThisYearTextEdit.TabIndex = 0;
            // 
            // budgetThisYearLabelControl
            // 
            this.budgetThisYearLabelControl.Location = new System.Drawing.Point(11, 32);
            this.budgetThisYearLabelControl.Name = "budgetThisYearLabelControl";
            this.budgetThisYearLabelControl.Size = new System.Drawing.Size(58, 13);
            this.budgetThisYearLabelControl.TabIndex = 31;
            this.budgetThisYearLabelControl.Text = "Budsjett i år";
            // 
            // modifiedGroupControl
            // 
            this.modifiedGroupControl.Controls.Add(this.modifiedByTextEdit);
            this.modifiedGroupControl.Controls.Add(this.createdByTextEdit);
            this.modifiedGroupControl.Controls.Add(this.modifiedLabel);
            this.modifiedGroupControl.Controls.Add(this.createdLabel);
            this.modifiedGroupControl.Controls.Add(this.modifiedDateTextEdit);
            this.modifiedGroupControl.Controls.Add(this.createdDateTextEdit);
            this.modifiedGroupControl.Location = new System.Drawing.Point(685, 300);
            this.modifiedGroupControl.Name = "modifiedGroupControl";
            this.modifiedGroupControl.Size = new System.Drawing.Size(377, 76);
            this.modifiedGroupControl.TabIndex = 3;
            this.modifiedGroupControl.Text = "Endringsinformasjon";
            // 
            // modifiedByTextEdit
            // 
            this.modifiedByTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "ModifiedBy.Name", true));
            this.modifiedByTextEdit.Location = new System.Drawing.Point(70, 51);
            this.modifiedByTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.modifiedByTextEdit.Name = "modifiedByTextEdit";
            this.modifiedByTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.modifiedByTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.modifiedByTextEdit.Properties.ReadOnly = true;
            this.modifiedByTextEdit.Size = new System.Drawing.Size(90, 20);
            this.modifiedByTextEdit.TabIndex = 2;
            this.modifiedByTextEdit.TabStop = false;
            // 
            // createdByTextEdit
            // 
            this.createdByTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "CreatedBy.Name", true));
            this.createdByTextEdit.Location = new System.Drawing.Point(70, 25);
            this.createdByTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.createdByTextEdit.Name = "createdByTextEdit";
            this.createdByTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.createdByTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.createdByTextEdit.Properties.ReadOnly = true;
            this.createdByTextEdit.Size = new System.Drawing.Size(90, 20);
            this.createdByTextEdit.TabIndex = 0;
            this.createdByTextEdit.TabStop = false;
            // 
            // modifiedLabel
            // 
            this.modifiedLabel.Location = new System.Drawing.Point(6, 54);
            this.modifiedLabel.Name = "modifiedLabel";
            this.modifiedLabel.Size = new System.Drawing.Size(32, 13);
            this.modifiedLabel.TabIndex = 10;
            this.modifiedLabel.Text = "Endret";
            // 
            // createdLabel
            // 
            this.createdLabel.Location = new System.Drawing.Point(6, 28);
            this.createdLabel.Name = "createdLabel";
            this.createdLabel.Size = new System.Drawing.Size(48, 13);
            this.createdLabel.TabIndex = 9;
            this.createdLabel.Text = "Opprettet";
            // 
            // modifiedDateTextEdit
            // 
            this.modifiedDateTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "ModifiedDate", true));
            this.modifiedDateTextEdit.EditValue = null;
            this.modifiedDateTextEdit.Location = new System.Drawing.Point(166, 50);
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
            this.modifiedDateTextEdit.Properties.NullDate = new System.DateTime(((long)(0)));
            this.modifiedDateTextEdit.Properties.ReadOnly = true;
            this.modifiedDateTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.modifiedDateTextEdit.Size = new System.Drawing.Size(202, 20);
            this.modifiedDateTextEdit.TabIndex = 3;
            this.modifiedDateTextEdit.TabStop = false;
            // 
            // createdDateTextEdit
            // 
            this.createdDateTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "CreatedDate", true));
            this.createdDateTextEdit.EditValue = null;
            this.createdDateTextEdit.Location = new System.Drawing.Point(166, 24);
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
            this.createdDateTextEdit.Properties.NullDate = new System.DateTime(((long)(0)));
            this.createdDateTextEdit.Properties.ReadOnly = true;
            this.createdDateTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.createdDateTextEdit.Size = new System.Drawing.Size(202, 20);
            this.createdDateTextEdit.TabIndex = 1;
            this.createdDateTextEdit.TabStop = false;
            // 
            // commentGroupControl
            // 
            this.commentGroupControl.Controls.Add(this.commentMemoEdit);
            this.commentGroupControl.Location = new System.Drawing.Point(686, 186);
            this.commentGroupControl.Name = "commentGroupControl";
            this.commentGroupControl.Size = new System.Drawing.Size(376, 108);
            this.commentGroupControl.TabIndex = 3;
            this.commentGroupControl.Text = "Behov tiltaket skal dekke";
            // 
            // commentMemoEdit
            // 
            this.commentMemoEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "Comment", true));
            this.commentMemoEdit.Location = new System.Drawing.Point(6, 25);
            this.commentMemoEdit.Name = "commentMemoEdit";
            this.commentMemoEdit.Size = new System.Drawing.Size(362, 73);
            this.commentMemoEdit.TabIndex = 0;
            // 
            // executionGroupControl
            // 
            this.executionGroupControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.executionGroupControl.Controls.Add(this.prognosisEndDateEdit);
            this.executionGroupControl.Controls.Add(this.prognosisStartDateEdit);
            this.executionGroupControl.Controls.Add(this.plannedCompletedDateDateEdit);
            this.executionGroupControl.Controls.Add(this.plannedStartDateDateEdit);
            this.executionGroupControl.Controls.Add(this.statusModifiedByTextEdit);
            this.executionGroupControl.Controls.Add(this.statusModifiedLabel);
            this.executionGroupControl.Controls.Add(this.statusComboBoxEdit);
            this.executionGroupControl.Controls.Add(this.statusLabel);
            this.executionGroupControl.Controls.Add(this.prognosisStopLabel);
            this.executionGroupControl.Controls.Add(this.prognosisStartLabel);
            this.executionGroupControl.Controls.Add(this.plannedCompletedLabel);
            this.executionGroupControl.Controls.Add(this.plannedStartLabel);
            this.executionGroupControl.Controls.Add(this.priorityComboBoxEdit);
            this.executionGroupControl.Controls.Add(this.priorityLabel);
            this.executionGroupControl.Controls.Add(this.causeComboBoxEdit);
            this.executionGroupControl.Controls.Add(this.causeLabel);
            this.executionGroupControl.Controls.Add(this.descriptionControlLabel);
            this.executionGroupControl.Controls.Add(this.descriptionControl);
            this.executionGroupControl.Controls.Add(this.statusModifiedDateTextEdit);
            this.executionGroupControl.Location = new System.Drawing.Point(4, 4);
            this.executionGroupControl.Name = "executionGroupControl";
            this.executionGroupControl.Size = new System.Drawing.Size(1073, 177);
            this.executionGroupControl.TabIndex = 0;
            this.executionGroupControl.Text = "Gjennomføring";
            // 
            // prognosisEndDateEdit
            // 
            this.prognosisEndDateEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "PrognosisStop", true));
            this.prognosisEndDateEdit.EditValue = null;
            this.prognosisEndDateEdit.Location = new System.Drawing.Point(477, 111);
            this.prognosisEndDateEdit.Name = "prognosisEndDateEdit";
            this.prognosisEndDateEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.prognosisEndDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.prognosisEndDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.prognosisEndDateEdit.Properties.NullDate = new System.DateTime(((long)(0)));
            this.prognosisEndDateEdit.Size = new System.Drawing.Size(162, 20);
            this.prognosisEndDateEdit.TabIndex = 8;
            // 
            // prognosisStartDateEdit
            // 
            this.prognosisStartDateEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "PrognosisStart", true));
            this.prognosisStartDateEdit.EditValue = null;
            this.prognosisStartDateEdit.Location = new System.Drawing.Point(477, 85);
            this.prognosisStartDateEdit.Name = "prognosisStartDateEdit";
            this.prognosisStartDateEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.prognosisStartDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.prognosisStartDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.prognosisStartDateEdit.Properties.NullDate = new System.DateTime(((long)(0)));
            this.prognosisStartDateEdit.Size = new System.Drawing.Size(162, 20);
            this.prognosisStartDateEdit.TabIndex = 7;
            // 
            // plannedCompletedDateDateEdit
            // 
            this.plannedCompletedDateDateEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "PlannedCompletionDate", true));
            this.plannedCompletedDateDateEdit.EditValue = null;
            this.plannedCompletedDateDateEdit.Location = new System.Drawing.Point(477, 59);
            this.plannedCompletedDateDateEdit.Name = "plannedCompletedDateDateEdit";
            this.plannedCompletedDateDateEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.plannedCompletedDateDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.plannedCompletedDateDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.plannedCompletedDateDateEdit.Properties.NullDate = new System.DateTime(((long)(0)));
            this.plannedCompletedDateDateEdit.Size = new System.Drawing.Size(162, 20);
            this.plannedCompletedDateDateEdit.TabIndex = 6;
            // 
            // plannedStartDateDateEdit
            // 
            this.plannedStartDateDateEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "PlannedStartDate", true));
            this.plannedStartDateDateEdit.EditValue = null;
            this.plannedStartDateDateEdit.Location = new System.Drawing.Point(477, 33);
            this.plannedStartDateDateEdit.Name = "plannedStartDateDateEdit";
            this.plannedStartDateDateEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.plannedStartDateDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.plannedStartDateDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.plannedStartDateDateEdit.Properties.NullDate = new System.DateTime(((long)(0)));
            this.plannedStartDateDateEdit.Size = new System.Drawing.Size(162, 20);
            this.plannedStartDateDateEdit.TabIndex = 5;
            // 
            // statusModifiedByTextEdit
            // 
            this.statusModifiedByTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "StatusModifiedBy", true));
            this.statusModifiedByTextEdit.Location = new System.Drawing.Point(180, 111);
            this.statusModifiedByTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.statusModifiedByTextEdit.Name = "statusModifiedByTextEdit";
            this.statusModifiedByTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.statusModifiedByTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.statusModifiedByTextEdit.Properties.ReadOnly = true;
            this.statusModifiedByTextEdit.Size = new System.Drawing.Size(122, 20);
            this.statusModifiedByTextEdit.TabIndex = 3;
            this.statusModifiedByTextEdit.TabStop = false;
            // 
            // statusModifiedLabel
            // 
            this.statusModifiedLabel.Location = new System.Drawing.Point(11, 114);
            this.statusModifiedLabel.Name = "statusModifiedLabel";
            this.statusModifiedLabel.Size = new System.Drawing.Size(85, 13);
            this.statusModifiedLabel.TabIndex = 45;
            this.statusModifiedLabel.Text = "Status sist endret";
            // 
            // statusComboBoxEdit
            // 
            this.statusComboBoxEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "Status", true));
            this.statusComboBoxEdit.EditValue = "";
            this.statusComboBoxEdit.Location = new System.Drawing.Point(102, 85);
            this.statusComboBoxEdit.Name = "statusComboBoxEdit";
            this.statusComboBoxEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.statusComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.statusComboBoxEdit.Size = new System.Drawing.Size(200, 20);
            this.statusComboBoxEdit.TabIndex = 2;
            this.statusComboBoxEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
            // 
            // statusLabel
            // 
            this.statusLabel.Location = new System.Drawing.Point(12, 88);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(31, 13);
            this.statusLabel.TabIndex = 43;
            this.statusLabel.Text = "Status";
            // 
            // prognosisStopLabel
            // 
            this.prognosisStopLabel.Location = new System.Drawing.Point(345, 114);
            this.prognosisStopLabel.Name = "prognosisStopLabel";
            this.prognosisStopLabel.Size = new System.Drawing.Size(69, 13);
            this.prognosisStopLabel.TabIndex = 41;
            this.prognosisStopLabel.Text = "Prognose slutt";
            // 
            // prognosisStartLabel
            // 
            this.prognosisStartLabel.Location = new System.Drawing.Point(346, 88);
            this.prognosisStartLabel.Name = "prognosisStartLabel";
            this.prognosisStartLabel.Size = new System.Drawing.Size(71, 13);
            this.prognosisStartLabel.TabIndex = 39;
            this.prognosisStartLabel.Text = "Prognose start";
            // 
            // plannedCompletedLabel
            // 
            this.plannedCompletedLabel.Location = new System.Drawing.Point(346, 62);
            this.plannedCompletedLabel.Name = "plannedCompletedLabel";
            this.plannedCompletedLabel.Size = new System.Drawing.Size(91, 13);
            this.plannedCompletedLabel.TabIndex = 37;
            this.plannedCompletedLabel.Text = "Planlagt ferdigdato";
            // 
            // plannedStartLabel
            // 
            this.plannedStartLabel.Location = new System.Drawing.Point(345, 36);
            this.plannedStartLabel.Name = "plannedStartLabel";
            this.plannedStartLabel.Size = new System.Drawing.Size(86, 13);
            this.plannedStartLabel.TabIndex = 35;
            this.plannedStartLabel.Text = "Planlagt startdato";
            // 
            // priorityComboBoxEdit
            // 
            this.priorityComboBoxEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "Priority", true));
            this.priorityComboBoxEdit.EditValue = "";
            this.priorityComboBoxEdit.Location = new System.Drawing.Point(102, 59);
            this.priorityComboBoxEdit.Name = "priorityComboBoxEdit";
            this.priorityComboBoxEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.priorityComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.priorityComboBoxEdit.Size = new System.Drawing.Size(200, 20);
            this.priorityComboBoxEdit.TabIndex = 1;
            this.priorityComboBoxEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
            // 
            // priorityLabel
            // 
            this.priorityLabel.Location = new System.Drawing.Point(12, 62);
            this.priorityLabel.Name = "priorityLabel";
            this.priorityLabel.Size = new System.Drawing.Size(38, 13);
            this.priorityLabel.TabIndex = 31;
            this.priorityLabel.Text = "Prioritet";
            // 
            // causeComboBoxEdit
            // 
            this.causeComboBoxEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "Cause", true));
            this.causeComboBoxEdit.EditValue = "";
            this.causeComboBoxEdit.Location = new System.Drawing.Point(102, 33);
            this.causeComboBoxEdit.Name = "causeComboBoxEdit";
            this.causeComboBoxEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.causeComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.causeComboBoxEdit.Size = new System.Drawing.Size(200, 20);
            this.causeComboBoxEdit.TabIndex = 0;
            this.causeComboBoxEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_KeyDown);
            // 
            // causeLabel
            // 
            this.causeLabel.Location = new System.Drawing.Point(12, 36);
            this.causeLabel.Name = "causeLabel";
            this.causeLabel.Size = new System.Drawing.Size(27, 13);
            this.causeLabel.TabIndex = 9;
            this.causeLabel.Text = "Årsak";
            // 
            // descriptionControlLabel
            // 
            this.descriptionControlLabel.Location = new System.Drawing.Point(688, 28);
            this.descriptionControlLabel.Name = "descriptionControlLabel";
            this.descriptionControlLabel.Size = new System.Drawing.Size(83, 13);
            this.descriptionControlLabel.TabIndex = 30;
            this.descriptionControlLabel.Text = "Tiltaksbeskrivelse";
            // 
            // descriptionControl
            // 
            this.descriptionControl.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "Description", true));
            this.descriptionControl.Location = new System.Drawing.Point(688, 47);
            this.descriptionControl.Name = "descriptionControl";
            this.descriptionControl.Size = new System.Drawing.Size(362, 110);
            this.descriptionControl.TabIndex = 9;
            // 
            // statusModifiedDateTextEdit
            // 
            this.statusModifiedDateTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "StatusModifiedDate", true));
            this.statusModifiedDateTextEdit.EditValue = null;
            this.statusModifiedDateTextEdit.Location = new System.Drawing.Point(102, 137);
            this.statusModifiedDateTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.statusModifiedDateTextEdit.Name = "statusModifiedDateTextEdit";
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
            this.statusModifiedDateTextEdit.Properties.NullDate = new System.DateTime(((long)(0)));
            this.statusModifiedDateTextEdit.Properties.ReadOnly = true;
            this.statusModifiedDateTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.statusModifiedDateTextEdit.Size = new System.Drawing.Size(200, 20);
            this.statusModifiedDateTextEdit.TabIndex = 4;
            this.statusModifiedDateTextEdit.TabStop = false;
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Location = new System.Drawing.Point(12, 211);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedTabPage = this.mainDataTabPage;
            this.tabControl.Size = new System.Drawing.Size(1083, 441);
            this.tabControl.TabIndex = 2;
            this.tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.mainDataTabPage,
            this.procurementTabPage,
            this.documentsAndImageRelationTabPage,
            this.workOrderTabPage,
            this.logTabPage});
            this.tabControl.TabStop = false;
            this.tabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabControl_SelectedPageChanged);
            this.tabControl.Deselecting += new DevExpress.XtraTab.TabPageCancelEventHandler(this.tabControl_Deselecting);
            // 
            // logTabPage
            // 
            this.logTabPage.Controls.Add(this.logEntryGridUserControl);
            this.logTabPage.Name = "logTabPage";
            this.logTabPage.Size = new System.Drawing.Size(1077, 413);
            this.logTabPage.Text = "Endringslogg";
            // 
            // logEntryGridUserControl
            // 
            this.logEntryGridUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logEntryGridUserControl.Location = new System.Drawing.Point(0, 0);
            this.logEntryGridUserControl.Name = "logEntryGridUserControl";
            this.logEntryGridUserControl.Size = new System.Drawing.Size(1077, 413);
            this.logEntryGridUserControl.TabIndex = 0;
            // 
            // InitiativeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1095, 702);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.equipmentGroup);
            this.Name = "InitiativeForm";
            this.Text = "Tiltak";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.InitiativeForm_FormClosing);
            this.Load += new System.EventHandler(this.InitiativeForm_Load);
            this.Controls.SetChildIndex(this.equipmentGroup, 0);
            this.Controls.SetChildIndex(this.tabControl, 0);
            ((System.ComponentModel.ISupportInitialize)(this.equipmentGroup)).EndInit();
            this.equipmentGroup.ResumeLayout(false);
            this.equipmentGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeResponsibleComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.projectResponsibleComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.projectComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeNameTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buildingControl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyControl.Properties)).EndInit();
            this.procurementTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.procurementsBindingSource)).EndInit();
            this.mainDataTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            this.groupControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisTotalTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.invoicedTotalTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.agreedTotalTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.requestAmountTotalTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisTotalRelatedTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.budgetTotalTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.economicOverviewGroupControl)).EndInit();
            this.economicOverviewGroupControl.ResumeLayout(false);
            this.economicOverviewGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisThisYearTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.invoicedThisYearTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisThisYearRelatedTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.budgetThisYearTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.modifiedGroupControl)).EndInit();
            this.modifiedGroupControl.ResumeLayout(false);
            this.modifiedGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.modifiedByTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.createdByTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.modifiedDateTextEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.modifiedDateTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.createdDateTextEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.createdDateTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.commentGroupControl)).EndInit();
            this.commentGroupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.commentMemoEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.executionGroupControl)).EndInit();
            this.executionGroupControl.ResumeLayout(false);
            this.executionGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisEndDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisEndDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisStartDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisStartDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.plannedCompletedDateDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.plannedCompletedDateDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.plannedStartDateDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.plannedStartDateDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusModifiedByTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.priorityComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.causeComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionControl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusModifiedDateTextEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusModifiedDateTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.logTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private DevExpress.XtraEditors.GroupControl equipmentGroup;
        private DevExpress.XtraEditors.TextEdit propertyControl;
        private DevExpress.XtraEditors.LabelControl buildingControlLabel;
        private DevExpress.XtraEditors.LabelControl propertyControlLabel;
        private DevExpress.XtraEditors.TextEdit buildingControl;
        private System.Windows.Forms.BindingSource initiativeBindingSource;
        private DevExpress.XtraEditors.ComboBoxEdit projectResponsibleComboBoxEdit;
        private DevExpress.XtraEditors.ComboBoxEdit projectComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl projectResponsibleLabel;
        private DevExpress.XtraEditors.TextEdit initiativeNameTextEdit;
        private DevExpress.XtraEditors.LabelControl projectLabel;
        private DevExpress.XtraEditors.LabelControl initiativeNameLabel;
        private DevExpress.XtraTab.XtraTabPage procurementTabPage;
        private DevExpress.XtraTab.XtraTabPage workOrderTabPage;
        private DevExpress.XtraTab.XtraTabPage documentsAndImageRelationTabPage;
        private DevExpress.XtraTab.XtraTabPage mainDataTabPage;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.TextEdit invoicedTotalTextEdit;
        private DevExpress.XtraEditors.LabelControl invoicedTotalLabelControl;
        private DevExpress.XtraEditors.TextEdit agreedTotalTextEdit;
        private DevExpress.XtraEditors.LabelControl agreedTotalLabelControl;
        private DevExpress.XtraEditors.TextEdit requestAmountTotalTextEdit;
        private DevExpress.XtraEditors.LabelControl requestAmountTotalLabelControl;
        private DevExpress.XtraEditors.TextEdit prognosisTotalRelatedTextEdit;
        private DevExpress.XtraEditors.LabelControl prognosisTotalLabelControl;
        private DevExpress.XtraEditors.TextEdit budgetTotalTextEdit;
        private DevExpress.XtraEditors.LabelControl budgetTotalLabelControl;
        private DevExpress.XtraEditors.GroupControl economicOverviewGroupControl;
        private DevExpress.XtraEditors.TextEdit invoicedThisYearTextEdit;
        private DevExpress.XtraEditors.LabelControl invoicedThisYearLabelControl;
        private DevExpress.XtraEditors.TextEdit prognosisThisYearRelatedTextEdit;
        private DevExpress.XtraEditors.LabelControl prognosisThisYearLabelControl;
        private DevExpress.XtraEditors.TextEdit budgetThisYearTextEdit;
        private DevExpress.XtraEditors.LabelControl budgetThisYearLabelControl;
        private DevExpress.XtraEditors.GroupControl modifiedGroupControl;
        private DevExpress.XtraEditors.TextEdit modifiedByTextEdit;
        private DevExpress.XtraEditors.TextEdit createdByTextEdit;
        private DevExpress.XtraEditors.LabelControl modifiedLabel;
        private DevExpress.XtraEditors.LabelControl createdLabel;
        private DevExpress.XtraEditors.DateEdit modifiedDateTextEdit;
        private DevExpress.XtraEditors.DateEdit createdDateTextEdit;
        private DevExpress.XtraEditors.GroupControl commentGroupControl;
        private DevExpress.XtraEditors.MemoEdit commentMemoEdit;
        private DevExpress.XtraEditors.GroupControl executionGroupControl;
        private DevExpress.XtraEditors.DateEdit prognosisEndDateEdit;
        private DevExpress.XtraEditors.DateEdit prognosisStartDateEdit;
        private DevExpress.XtraEditors.DateEdit plannedCompletedDateDateEdit;
        private DevExpress.XtraEditors.DateEdit plannedStartDateDateEdit;
        private DevExpress.XtraEditors.TextEdit statusModifiedByTextEdit;
        private DevExpress.XtraEditors.LabelControl statusModifiedLabel;
        private DevExpress.XtraEditors.ComboBoxEdit statusComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl statusLabel;
        private DevExpress.XtraEditors.LabelControl prognosisStopLabel;
        private DevExpress.XtraEditors.LabelControl prognosisStartLabel;
        private DevExpress.XtraEditors.LabelControl plannedCompletedLabel;
        private DevExpress.XtraEditors.LabelControl plannedStartLabel;
        private DevExpress.XtraEditors.ComboBoxEdit priorityComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl priorityLabel;
        private DevExpress.XtraEditors.ComboBoxEdit causeComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl causeLabel;
        private DevExpress.XtraEditors.LabelControl descriptionControlLabel;
        private DevExpress.XtraEditors.MemoEdit descriptionControl;
        private DevExpress.XtraEditors.DateEdit statusModifiedDateTextEdit;
        private DevExpress.XtraTab.XtraTabControl tabControl;
        private System.Windows.Forms.BindingSource procurementsBindingSource;
        private NavigatorItems.ProcurementGridUserControl procurementGridUserControl1;
        private DevExpress.XtraEditors.ComboBoxEdit initiativeResponsibleComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl initiativeResponsibleLabel;
        private DevExpress.XtraEditors.TextEdit prognosisTotalTextEdit;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit prognosisThisYearTextEdit;
        private DevExpress.XtraTab.XtraTabPage logTabPage;
        private NavigatorItems.LogEntryGridUserControl logEntryGridUserControl;
    }
}
