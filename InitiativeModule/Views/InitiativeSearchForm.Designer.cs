namespace InitiativeModule.Views
{
    partial class InitiativeSearchForm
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
            this.initiativeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.equipmentGroup = new DevExpress.XtraEditors.GroupControl();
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
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.budgetTotalTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.budgetTotalLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.economicOverviewGroupControl = new DevExpress.XtraEditors.GroupControl();
            this.invoicedThisYearTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.invoicedThisYearLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.prognosisThisYearTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.prognosisThisYearLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.bdgetThisYearTextEdit = new DevExpress.XtraEditors.TextEdit();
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
            this.budgetYearDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.statusModifiedByTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.statusModifiedLabel = new DevExpress.XtraEditors.LabelControl();
            this.statusComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.statusLabel = new DevExpress.XtraEditors.LabelControl();
            this.prognosisStopLabel = new DevExpress.XtraEditors.LabelControl();
            this.prognosisStartLabel = new DevExpress.XtraEditors.LabelControl();
            this.plannedCompletedLabel = new DevExpress.XtraEditors.LabelControl();
            this.plannedStartLabel = new DevExpress.XtraEditors.LabelControl();
            this.budgetYearLabel = new DevExpress.XtraEditors.LabelControl();
            this.priorityComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.priorityLabel = new DevExpress.XtraEditors.LabelControl();
            this.causeComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.causeLabel = new DevExpress.XtraEditors.LabelControl();
            this.descriptionControlLabel = new DevExpress.XtraEditors.LabelControl();
            this.descriptionControl = new DevExpress.XtraEditors.MemoEdit();
            this.statusModifiedDateTextEdit = new DevExpress.XtraEditors.DateEdit();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.equipmentGroup)).BeginInit();
            this.equipmentGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.projectResponsibleComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.projectComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeNameTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buildingControl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyControl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.budgetTotalTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.economicOverviewGroupControl)).BeginInit();
            this.economicOverviewGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.invoicedThisYearTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisThisYearTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bdgetThisYearTextEdit.Properties)).BeginInit();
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
            ((System.ComponentModel.ISupportInitialize)(this.budgetYearDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.budgetYearDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusModifiedByTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.priorityComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.causeComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionControl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusModifiedDateTextEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusModifiedDateTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // initiativeBindingSource
            // 
            this.initiativeBindingSource.DataSource = typeof(InitiativeModule.Models.Initiative);
            // 
            // equipmentGroup
            // 
            this.equipmentGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
            this.equipmentGroup.Location = new System.Drawing.Point(6, 40);
            this.equipmentGroup.Name = "equipmentGroup";
            this.equipmentGroup.Size = new System.Drawing.Size(1056, 145);
            this.equipmentGroup.TabIndex = 13;
            this.equipmentGroup.Text = "Generelt";
            // 
            // projectResponsibleComboBoxEdit
            // 
            this.projectResponsibleComboBoxEdit.Location = new System.Drawing.Point(537, 104);
            this.projectResponsibleComboBoxEdit.Name = "projectResponsibleComboBoxEdit";
            this.projectResponsibleComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.projectResponsibleComboBoxEdit.Size = new System.Drawing.Size(261, 20);
            this.projectResponsibleComboBoxEdit.TabIndex = 14;
            // 
            // projectComboBoxEdit
            // 
            this.projectComboBoxEdit.EditValue = "";
            this.projectComboBoxEdit.Location = new System.Drawing.Point(106, 104);
            this.projectComboBoxEdit.Name = "projectComboBoxEdit";
            this.projectComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.projectComboBoxEdit.Size = new System.Drawing.Size(261, 20);
            this.projectComboBoxEdit.TabIndex = 13;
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
            this.initiativeNameTextEdit.TabIndex = 9;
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
            this.buildingControl.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "MaintenanceObject.Name", true));
            this.buildingControl.Location = new System.Drawing.Point(106, 50);
            this.buildingControl.Name = "buildingControl";
            this.buildingControl.Size = new System.Drawing.Size(261, 20);
            this.buildingControl.TabIndex = 3;
            // 
            // propertyControl
            // 
            this.propertyControl.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "MaintenanceObject.Type", true));
            this.propertyControl.Location = new System.Drawing.Point(106, 24);
            this.propertyControl.MaximumSize = new System.Drawing.Size(261, 20);
            this.propertyControl.Name = "propertyControl";
            this.propertyControl.Size = new System.Drawing.Size(261, 20);
            this.propertyControl.TabIndex = 2;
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
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.budgetTotalTextEdit);
            this.groupControl2.Controls.Add(this.budgetTotalLabelControl);
            this.groupControl2.Location = new System.Drawing.Point(339, 374);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new System.Drawing.Size(342, 166);
            this.groupControl2.TabIndex = 18;
            this.groupControl2.Text = "Oppfølging økonomi totalt";
            // 
            // budgetTotalTextEdit
            // 
            this.budgetTotalTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "TotalBudget", true));
            this.budgetTotalTextEdit.Location = new System.Drawing.Point(180, 29);
            this.budgetTotalTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.budgetTotalTextEdit.Name = "budgetTotalTextEdit";
            this.budgetTotalTextEdit.Properties.DisplayFormat.FormatString = "n2";
            this.budgetTotalTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.budgetTotalTextEdit.Properties.Mask.EditMask = "n2";
            this.budgetTotalTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.budgetTotalTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.budgetTotalTextEdit.Size = new System.Drawing.Size(125, 20);
            this.budgetTotalTextEdit.TabIndex = 28;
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
            this.economicOverviewGroupControl.Controls.Add(this.invoicedThisYearTextEdit);
            this.economicOverviewGroupControl.Controls.Add(this.invoicedThisYearLabelControl);
            this.economicOverviewGroupControl.Controls.Add(this.prognosisThisYearTextEdit);
            this.economicOverviewGroupControl.Controls.Add(this.prognosisThisYearLabelControl);
            this.economicOverviewGroupControl.Controls.Add(this.bdgetThisYearTextEdit);
            this.economicOverviewGroupControl.Controls.Add(this.budgetThisYearLabelControl);
            this.economicOverviewGroupControl.Location = new System.Drawing.Point(6, 374);
            this.economicOverviewGroupControl.Name = "economicOverviewGroupControl";
            this.economicOverviewGroupControl.Size = new System.Drawing.Size(327, 166);
            this.economicOverviewGroupControl.TabIndex = 17;
            this.economicOverviewGroupControl.Text = "Oppfølging økonomi i år";
            // 
            // invoicedThisYearTextEdit
            // 
            this.invoicedThisYearTextEdit.Location = new System.Drawing.Point(179, 131);
            this.invoicedThisYearTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.invoicedThisYearTextEdit.Name = "invoicedThisYearTextEdit";
            this.invoicedThisYearTextEdit.Properties.DisplayFormat.FormatString = "n2";
            this.invoicedThisYearTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.invoicedThisYearTextEdit.Properties.Mask.EditMask = "n2";
            this.invoicedThisYearTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.invoicedThisYearTextEdit.Size = new System.Drawing.Size(122, 20);
            this.invoicedThisYearTextEdit.TabIndex = 34;
            // 
            // invoicedThisYearLabelControl
            // 
            this.invoicedThisYearLabelControl.Location = new System.Drawing.Point(10, 135);
            this.invoicedThisYearLabelControl.Name = "invoicedThisYearLabelControl";
            this.invoicedThisYearLabelControl.Size = new System.Drawing.Size(63, 13);
            this.invoicedThisYearLabelControl.TabIndex = 35;
            this.invoicedThisYearLabelControl.Text = "Fakturert i år";
            // 
            // prognosisThisYearTextEdit
            // 
            this.prognosisThisYearTextEdit.Location = new System.Drawing.Point(179, 59);
            this.prognosisThisYearTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.prognosisThisYearTextEdit.Name = "prognosisThisYearTextEdit";
            this.prognosisThisYearTextEdit.Properties.DisplayFormat.FormatString = "n2";
            this.prognosisThisYearTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.prognosisThisYearTextEdit.Properties.Mask.EditMask = "n2";
            this.prognosisThisYearTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.prognosisThisYearTextEdit.Size = new System.Drawing.Size(122, 20);
            this.prognosisThisYearTextEdit.TabIndex = 32;
            // 
            // prognosisThisYearLabelControl
            // 
            this.prognosisThisYearLabelControl.Location = new System.Drawing.Point(10, 62);
            this.prognosisThisYearLabelControl.Name = "prognosisThisYearLabelControl";
            this.prognosisThisYearLabelControl.Size = new System.Drawing.Size(63, 13);
            this.prognosisThisYearLabelControl.TabIndex = 33;
            this.prognosisThisYearLabelControl.Text = "Prognose i år";
            // 
            // bdgetThisYearTextEdit
            // 
            this.bdgetThisYearTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "BudgetThisYear", true));
            this.bdgetThisYearTextEdit.Location = new System.Drawing.Point(179, 33);
            this.bdgetThisYearTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.bdgetThisYearTextEdit.Name = "bdgetThisYearTextEdit";
            this.bdgetThisYearTextEdit.Properties.DisplayFormat.FormatString = "n2";
            this.bdgetThisYearTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.bdgetThisYearTextEdit.Properties.Mask.EditMask = "n2";
            this.bdgetThisYearTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.bdgetThisYearTextEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.bdgetThisYearTextEdit.Size = new System.Drawing.Size(122, 20);
            this.bdgetThisYearTextEdit.TabIndex = 30;
            // 
            // budgetThisYearLabelControl
            // 
            this.budgetThisYearLabelControl.Location = new System.Drawing.Point(11, 36);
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
            this.modifiedGroupControl.Location = new System.Drawing.Point(686, 547);
            this.modifiedGroupControl.Name = "modifiedGroupControl";
            this.modifiedGroupControl.Size = new System.Drawing.Size(377, 76);
            this.modifiedGroupControl.TabIndex = 16;
            this.modifiedGroupControl.Text = "Endringsinformasjon";
            // 
            // modifiedByTextEdit
            // 
            this.modifiedByTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "ModifiedBy", true));
            this.modifiedByTextEdit.Location = new System.Drawing.Point(70, 51);
            this.modifiedByTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.modifiedByTextEdit.Name = "modifiedByTextEdit";
            this.modifiedByTextEdit.Size = new System.Drawing.Size(90, 20);
            this.modifiedByTextEdit.TabIndex = 12;
            // 
            // createdByTextEdit
            // 
            this.createdByTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "CreatedBy", true));
            this.createdByTextEdit.Location = new System.Drawing.Point(70, 25);
            this.createdByTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.createdByTextEdit.Name = "createdByTextEdit";
            this.createdByTextEdit.Size = new System.Drawing.Size(90, 20);
            this.createdByTextEdit.TabIndex = 4;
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
            this.modifiedDateTextEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.modifiedDateTextEdit.Properties.DisplayFormat.FormatString = "";
            this.modifiedDateTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.modifiedDateTextEdit.Properties.EditFormat.FormatString = "";
            this.modifiedDateTextEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.modifiedDateTextEdit.Properties.NullDate = new System.DateTime(((long)(0)));
            this.modifiedDateTextEdit.Size = new System.Drawing.Size(202, 20);
            this.modifiedDateTextEdit.TabIndex = 13;
            // 
            // createdDateTextEdit
            // 
            this.createdDateTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "CreatedDate", true));
            this.createdDateTextEdit.EditValue = null;
            this.createdDateTextEdit.Location = new System.Drawing.Point(166, 24);
            this.createdDateTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.createdDateTextEdit.Name = "createdDateTextEdit";
            this.createdDateTextEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.createdDateTextEdit.Properties.DisplayFormat.FormatString = "";
            this.createdDateTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.createdDateTextEdit.Properties.EditFormat.FormatString = "";
            this.createdDateTextEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.createdDateTextEdit.Properties.NullDate = new System.DateTime(((long)(0)));
            this.createdDateTextEdit.Size = new System.Drawing.Size(202, 20);
            this.createdDateTextEdit.TabIndex = 11;
            // 
            // commentGroupControl
            // 
            this.commentGroupControl.Controls.Add(this.commentMemoEdit);
            this.commentGroupControl.Location = new System.Drawing.Point(686, 374);
            this.commentGroupControl.Name = "commentGroupControl";
            this.commentGroupControl.Size = new System.Drawing.Size(376, 167);
            this.commentGroupControl.TabIndex = 15;
            this.commentGroupControl.Text = "Andre kommentarer";
            // 
            // commentMemoEdit
            // 
            this.commentMemoEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "Comment", true));
            this.commentMemoEdit.Location = new System.Drawing.Point(6, 25);
            this.commentMemoEdit.Name = "commentMemoEdit";
            this.commentMemoEdit.Size = new System.Drawing.Size(362, 127);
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
            this.executionGroupControl.Controls.Add(this.budgetYearDateEdit);
            this.executionGroupControl.Controls.Add(this.statusModifiedByTextEdit);
            this.executionGroupControl.Controls.Add(this.statusModifiedLabel);
            this.executionGroupControl.Controls.Add(this.statusComboBoxEdit);
            this.executionGroupControl.Controls.Add(this.statusLabel);
            this.executionGroupControl.Controls.Add(this.prognosisStopLabel);
            this.executionGroupControl.Controls.Add(this.prognosisStartLabel);
            this.executionGroupControl.Controls.Add(this.plannedCompletedLabel);
            this.executionGroupControl.Controls.Add(this.plannedStartLabel);
            this.executionGroupControl.Controls.Add(this.budgetYearLabel);
            this.executionGroupControl.Controls.Add(this.priorityComboBoxEdit);
            this.executionGroupControl.Controls.Add(this.priorityLabel);
            this.executionGroupControl.Controls.Add(this.causeComboBoxEdit);
            this.executionGroupControl.Controls.Add(this.causeLabel);
            this.executionGroupControl.Controls.Add(this.descriptionControlLabel);
            this.executionGroupControl.Controls.Add(this.descriptionControl);
            this.executionGroupControl.Controls.Add(this.statusModifiedDateTextEdit);
            this.executionGroupControl.Location = new System.Drawing.Point(6, 191);
            this.executionGroupControl.Name = "executionGroupControl";
            this.executionGroupControl.Size = new System.Drawing.Size(1059, 177);
            this.executionGroupControl.TabIndex = 14;
            this.executionGroupControl.Text = "Gjennomføring";
            // 
            // prognosisEndDateEdit
            // 
            this.prognosisEndDateEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "PrognosisStop", true));
            this.prognosisEndDateEdit.EditValue = null;
            this.prognosisEndDateEdit.Location = new System.Drawing.Point(477, 137);
            this.prognosisEndDateEdit.Name = "prognosisEndDateEdit";
            this.prognosisEndDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.prognosisEndDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.prognosisEndDateEdit.Properties.NullDate = new System.DateTime(((long)(0)));
            this.prognosisEndDateEdit.Size = new System.Drawing.Size(162, 20);
            this.prognosisEndDateEdit.TabIndex = 50;
            // 
            // prognosisStartDateEdit
            // 
            this.prognosisStartDateEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "PrognosisStart", true));
            this.prognosisStartDateEdit.EditValue = null;
            this.prognosisStartDateEdit.Location = new System.Drawing.Point(477, 111);
            this.prognosisStartDateEdit.Name = "prognosisStartDateEdit";
            this.prognosisStartDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.prognosisStartDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.prognosisStartDateEdit.Properties.NullDate = new System.DateTime(((long)(0)));
            this.prognosisStartDateEdit.Size = new System.Drawing.Size(162, 20);
            this.prognosisStartDateEdit.TabIndex = 49;
            // 
            // plannedCompletedDateDateEdit
            // 
            this.plannedCompletedDateDateEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "PlannedCompletionDate", true));
            this.plannedCompletedDateDateEdit.EditValue = null;
            this.plannedCompletedDateDateEdit.Location = new System.Drawing.Point(477, 85);
            this.plannedCompletedDateDateEdit.Name = "plannedCompletedDateDateEdit";
            this.plannedCompletedDateDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.plannedCompletedDateDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.plannedCompletedDateDateEdit.Properties.NullDate = new System.DateTime(((long)(0)));
            this.plannedCompletedDateDateEdit.Size = new System.Drawing.Size(162, 20);
            this.plannedCompletedDateDateEdit.TabIndex = 48;
            // 
            // plannedStartDateDateEdit
            // 
            this.plannedStartDateDateEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "PlannedStartDate", true));
            this.plannedStartDateDateEdit.EditValue = null;
            this.plannedStartDateDateEdit.Location = new System.Drawing.Point(477, 59);
            this.plannedStartDateDateEdit.Name = "plannedStartDateDateEdit";
            this.plannedStartDateDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.plannedStartDateDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.plannedStartDateDateEdit.Properties.NullDate = new System.DateTime(((long)(0)));
            this.plannedStartDateDateEdit.Size = new System.Drawing.Size(162, 20);
            this.plannedStartDateDateEdit.TabIndex = 47;
            // 
            // budgetYearDateEdit
            // 
            this.budgetYearDateEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "BudgetYear", true));
            this.budgetYearDateEdit.EditValue = null;
            this.budgetYearDateEdit.Location = new System.Drawing.Point(477, 33);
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
            this.budgetYearDateEdit.Properties.NullDate = new System.DateTime(((long)(0)));
            this.budgetYearDateEdit.Properties.VistaCalendarInitialViewStyle = DevExpress.XtraEditors.VistaCalendarInitialViewStyle.YearsGroupView;
            this.budgetYearDateEdit.Properties.VistaCalendarViewStyle = ((DevExpress.XtraEditors.VistaCalendarViewStyle)((DevExpress.XtraEditors.VistaCalendarViewStyle.YearsGroupView | DevExpress.XtraEditors.VistaCalendarViewStyle.CenturyView)));
            this.budgetYearDateEdit.Size = new System.Drawing.Size(162, 20);
            this.budgetYearDateEdit.TabIndex = 46;
            // 
            // statusModifiedByTextEdit
            // 
            this.statusModifiedByTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "StatusModifiedBy", true));
            this.statusModifiedByTextEdit.Location = new System.Drawing.Point(180, 111);
            this.statusModifiedByTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.statusModifiedByTextEdit.Name = "statusModifiedByTextEdit";
            this.statusModifiedByTextEdit.Size = new System.Drawing.Size(122, 20);
            this.statusModifiedByTextEdit.TabIndex = 14;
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
            this.statusComboBoxEdit.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.initiativeBindingSource, "Status.Description", true));
            this.statusComboBoxEdit.EditValue = "";
            this.statusComboBoxEdit.Location = new System.Drawing.Point(102, 85);
            this.statusComboBoxEdit.Name = "statusComboBoxEdit";
            this.statusComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.statusComboBoxEdit.Size = new System.Drawing.Size(200, 20);
            this.statusComboBoxEdit.TabIndex = 44;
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
            this.prognosisStopLabel.Location = new System.Drawing.Point(345, 140);
            this.prognosisStopLabel.Name = "prognosisStopLabel";
            this.prognosisStopLabel.Size = new System.Drawing.Size(69, 13);
            this.prognosisStopLabel.TabIndex = 41;
            this.prognosisStopLabel.Text = "Prognose slutt";
            // 
            // prognosisStartLabel
            // 
            this.prognosisStartLabel.Location = new System.Drawing.Point(346, 114);
            this.prognosisStartLabel.Name = "prognosisStartLabel";
            this.prognosisStartLabel.Size = new System.Drawing.Size(71, 13);
            this.prognosisStartLabel.TabIndex = 39;
            this.prognosisStartLabel.Text = "Prognose start";
            // 
            // plannedCompletedLabel
            // 
            this.plannedCompletedLabel.Location = new System.Drawing.Point(346, 88);
            this.plannedCompletedLabel.Name = "plannedCompletedLabel";
            this.plannedCompletedLabel.Size = new System.Drawing.Size(91, 13);
            this.plannedCompletedLabel.TabIndex = 37;
            this.plannedCompletedLabel.Text = "Planlagt ferdigdato";
            // 
            // plannedStartLabel
            // 
            this.plannedStartLabel.Location = new System.Drawing.Point(345, 62);
            this.plannedStartLabel.Name = "plannedStartLabel";
            this.plannedStartLabel.Size = new System.Drawing.Size(86, 13);
            this.plannedStartLabel.TabIndex = 35;
            this.plannedStartLabel.Text = "Planlagt startdato";
            // 
            // budgetYearLabel
            // 
            this.budgetYearLabel.Location = new System.Drawing.Point(346, 36);
            this.budgetYearLabel.Name = "budgetYearLabel";
            this.budgetYearLabel.Size = new System.Drawing.Size(50, 13);
            this.budgetYearLabel.TabIndex = 33;
            this.budgetYearLabel.Text = "Budsjettår";
            // 
            // priorityComboBoxEdit
            // 
            this.priorityComboBoxEdit.EditValue = "";
            this.priorityComboBoxEdit.Location = new System.Drawing.Point(102, 59);
            this.priorityComboBoxEdit.Name = "priorityComboBoxEdit";
            this.priorityComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.priorityComboBoxEdit.Size = new System.Drawing.Size(200, 20);
            this.priorityComboBoxEdit.TabIndex = 32;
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
            this.causeComboBoxEdit.EditValue = "";
            this.causeComboBoxEdit.Location = new System.Drawing.Point(102, 33);
            this.causeComboBoxEdit.Name = "causeComboBoxEdit";
            this.causeComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.causeComboBoxEdit.Size = new System.Drawing.Size(200, 20);
            this.causeComboBoxEdit.TabIndex = 10;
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
            this.descriptionControl.TabIndex = 1;
            // 
            // statusModifiedDateTextEdit
            // 
            this.statusModifiedDateTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.initiativeBindingSource, "StatusModifiedDate", true));
            this.statusModifiedDateTextEdit.EditValue = null;
            this.statusModifiedDateTextEdit.Location = new System.Drawing.Point(102, 137);
            this.statusModifiedDateTextEdit.MaximumSize = new System.Drawing.Size(261, 20);
            this.statusModifiedDateTextEdit.Name = "statusModifiedDateTextEdit";
            this.statusModifiedDateTextEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.statusModifiedDateTextEdit.Properties.DisplayFormat.FormatString = "";
            this.statusModifiedDateTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.statusModifiedDateTextEdit.Properties.EditFormat.FormatString = "";
            this.statusModifiedDateTextEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.statusModifiedDateTextEdit.Properties.NullDate = new System.DateTime(((long)(0)));
            this.statusModifiedDateTextEdit.Size = new System.Drawing.Size(200, 20);
            this.statusModifiedDateTextEdit.TabIndex = 15;
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar2,
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem1});
            this.barManager1.MainMenu = this.bar2;
            this.barManager1.MaxItemId = 1;
            this.barManager1.StatusBar = this.bar3;
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1)});
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Main menu";
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "Søk";
            this.barButtonItem1.Id = 0;
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            this.bar3.Text = "Status bar";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(1481, 22);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 664);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(1481, 23);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 22);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 642);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1481, 22);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 642);
            // 
            // InitiativeSearchForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1481, 687);
            this.Controls.Add(this.groupControl2);
            this.Controls.Add(this.economicOverviewGroupControl);
            this.Controls.Add(this.modifiedGroupControl);
            this.Controls.Add(this.commentGroupControl);
            this.Controls.Add(this.executionGroupControl);
            this.Controls.Add(this.equipmentGroup);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "InitiativeSearchForm";
            this.Text = "InitiativeSearchForm";
            this.Load += new System.EventHandler(this.InitiativeSearchForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.initiativeBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.equipmentGroup)).EndInit();
            this.equipmentGroup.ResumeLayout(false);
            this.equipmentGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.projectResponsibleComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.projectComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.initiativeNameTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buildingControl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyControl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            this.groupControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.budgetTotalTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.economicOverviewGroupControl)).EndInit();
            this.economicOverviewGroupControl.ResumeLayout(false);
            this.economicOverviewGroupControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.invoicedThisYearTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.prognosisThisYearTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bdgetThisYearTextEdit.Properties)).EndInit();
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
            ((System.ComponentModel.ISupportInitialize)(this.budgetYearDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.budgetYearDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusModifiedByTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.priorityComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.causeComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionControl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusModifiedDateTextEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusModifiedDateTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.BindingSource initiativeBindingSource;
        private DevExpress.XtraEditors.GroupControl equipmentGroup;
        private DevExpress.XtraEditors.ComboBoxEdit projectResponsibleComboBoxEdit;
        private DevExpress.XtraEditors.ComboBoxEdit projectComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl projectResponsibleLabel;
        private DevExpress.XtraEditors.TextEdit initiativeNameTextEdit;
        private DevExpress.XtraEditors.LabelControl projectLabel;
        private DevExpress.XtraEditors.LabelControl initiativeNameLabel;
        private DevExpress.XtraEditors.TextEdit buildingControl;
        private DevExpress.XtraEditors.TextEdit propertyControl;
        private DevExpress.XtraEditors.LabelControl buildingControlLabel;
        private DevExpress.XtraEditors.LabelControl propertyControlLabel;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.TextEdit budgetTotalTextEdit;
        private DevExpress.XtraEditors.LabelControl budgetTotalLabelControl;
        private DevExpress.XtraEditors.GroupControl economicOverviewGroupControl;
        private DevExpress.XtraEditors.TextEdit invoicedThisYearTextEdit;
        private DevExpress.XtraEditors.LabelControl invoicedThisYearLabelControl;
        private DevExpress.XtraEditors.TextEdit prognosisThisYearTextEdit;
        private DevExpress.XtraEditors.LabelControl prognosisThisYearLabelControl;
        private DevExpress.XtraEditors.TextEdit bdgetThisYearTextEdit;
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
        private DevExpress.XtraEditors.DateEdit budgetYearDateEdit;
        private DevExpress.XtraEditors.TextEdit statusModifiedByTextEdit;
        private DevExpress.XtraEditors.LabelControl statusModifiedLabel;
        private DevExpress.XtraEditors.ComboBoxEdit statusComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl statusLabel;
        private DevExpress.XtraEditors.LabelControl prognosisStopLabel;
        private DevExpress.XtraEditors.LabelControl prognosisStartLabel;
        private DevExpress.XtraEditors.LabelControl plannedCompletedLabel;
        private DevExpress.XtraEditors.LabelControl plannedStartLabel;
        private DevExpress.XtraEditors.LabelControl budgetYearLabel;
        private DevExpress.XtraEditors.ComboBoxEdit priorityComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl priorityLabel;
        private DevExpress.XtraEditors.ComboBoxEdit causeComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl causeLabel;
        private DevExpress.XtraEditors.LabelControl descriptionControlLabel;
        private DevExpress.XtraEditors.MemoEdit descriptionControl;
        private DevExpress.XtraEditors.DateEdit statusModifiedDateTextEdit;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
    }
}
