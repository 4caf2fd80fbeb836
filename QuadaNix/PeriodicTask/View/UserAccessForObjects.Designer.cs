namespace QuadaNix.PeriodicTask.View
{
    partial class UserAccessForObjects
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserAccessForObjects));
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCodeForReplacer = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemLookUpEditReplacer = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.colAbsenceDateFrom = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemDateEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.colAbsenceDateTo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemDateEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.repositoryItemCheckedComboBoxEditJobCat = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.objectUserBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.updatePersons = new DevExpress.XtraEditors.SimpleButton();
            this.addFlatBtn = new DevExpress.XtraEditors.SimpleButton();
            this.addBldBtn = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.addObjectsBtn = new DevExpress.XtraEditors.SimpleButton();
            this.updateAllTasks = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEditReplacer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEditJobCat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.objectUserBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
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
            this.gridControl1.Location = new System.Drawing.Point(0, 56);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemDateEdit1,
            this.repositoryItemDateEdit2,
            this.repositoryItemLookUpEditReplacer,
            this.repositoryItemCheckedComboBoxEditJobCat});
            this.gridControl1.Size = new System.Drawing.Size(1435, 484);
            this.gridControl1.TabIndex = 1;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1,
            this.gridView2});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colCode,
            this.colName,
            this.colCodeForReplacer,
            this.colAbsenceDateFrom,
            this.colAbsenceDateTo});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            // 
            // colCode
            // 
            this.colCode.FieldName = "Code";
            this.colCode.Name = "colCode";
            this.colCode.Visible = true;
            this.colCode.VisibleIndex = 0;
            // 
            // colName
            // 
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.Visible = true;
            this.colName.VisibleIndex = 1;
            this.colName.Width = 197;
            // 
            // colCodeForReplacer
            // 
            this.colCodeForReplacer.ColumnEdit = this.repositoryItemLookUpEditReplacer;
            this.colCodeForReplacer.FieldName = "CodeForReplacer";
            this.colCodeForReplacer.Name = "colCodeForReplacer";
            this.colCodeForReplacer.Visible = true;
            this.colCodeForReplacer.VisibleIndex = 2;
            this.colCodeForReplacer.Width = 159;
            // 
            // repositoryItemLookUpEditReplacer
            // 
            this.repositoryItemLookUpEditReplacer.AutoHeight = false;
            this.repositoryItemLookUpEditReplacer.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemLookUpEditReplacer.Name = "repositoryItemLookUpEditReplacer";
            this.repositoryItemLookUpEditReplacer.NullText = "";
            // 
            // colAbsenceDateFrom
            // 
            this.colAbsenceDateFrom.ColumnEdit = this.repositoryItemDateEdit1;
            this.colAbsenceDateFrom.FieldName = "AbsenceDateFrom";
            this.colAbsenceDateFrom.Name = "colAbsenceDateFrom";
            this.colAbsenceDateFrom.Visible = true;
            this.colAbsenceDateFrom.VisibleIndex = 3;
            this.colAbsenceDateFrom.Width = 106;
            // 
            // repositoryItemDateEdit1
            // 
            this.repositoryItemDateEdit1.AutoHeight = false;
            this.repositoryItemDateEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit1.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit1.Name = "repositoryItemDateEdit1";
            // 
            // colAbsenceDateTo
            // 
            this.colAbsenceDateTo.ColumnEdit = this.repositoryItemDateEdit2;
            this.colAbsenceDateTo.FieldName = "AbsenceDateTo";
            this.colAbsenceDateTo.Name = "colAbsenceDateTo";
            this.colAbsenceDateTo.Visible = true;
            this.colAbsenceDateTo.VisibleIndex = 4;
            this.colAbsenceDateTo.Width = 102;
            // 
            // repositoryItemDateEdit2
            // 
            this.repositoryItemDateEdit2.AutoHeight = false;
            this.repositoryItemDateEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit2.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit2.Name = "repositoryItemDateEdit2";
            // 
            // repositoryItemCheckedComboBoxEditJobCat
            // 
            this.repositoryItemCheckedComboBoxEditJobCat.AutoHeight = false;
            this.repositoryItemCheckedComboBoxEditJobCat.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemCheckedComboBoxEditJobCat.Name = "repositoryItemCheckedComboBoxEditJobCat";
            // 
            // objectUserBindingSource
            // 
            this.objectUserBindingSource.DataSource = typeof(QuadaNix.PeriodicTask.Model.UserAccess.ObjectUser);
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.updateAllTasks);
            this.panelControl1.Controls.Add(this.updatePersons);
            this.panelControl1.Controls.Add(this.addFlatBtn);
            this.panelControl1.Controls.Add(this.addBldBtn);
            this.panelControl1.Controls.Add(this.simpleButton1);
            this.panelControl1.Controls.Add(this.addObjectsBtn);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(1435, 56);
            this.panelControl1.TabIndex = 0;
            // 
            // updatePersons
            // 
            this.updatePersons.Image = ((System.Drawing.Image)(resources.GetObject("updatePersons.Image")));
            this.updatePersons.Location = new System.Drawing.Point(896, 5);
            this.updatePersons.Name = "updatePersons";
            this.updatePersons.Size = new System.Drawing.Size(198, 28);
            this.updatePersons.TabIndex = 5;
            this.updatePersons.Text = "Oppdater planlagte arbeidsordrer";
            this.updatePersons.Click += new System.EventHandler(this.updatePersons_Click);
            // 
            // addFlatBtn
            // 
            this.addFlatBtn.Image = ((System.Drawing.Image)(resources.GetObject("addFlatBtn.Image")));
            this.addFlatBtn.Location = new System.Drawing.Point(346, 5);
            this.addFlatBtn.Name = "addFlatBtn";
            this.addFlatBtn.Size = new System.Drawing.Size(136, 28);
            this.addFlatBtn.TabIndex = 4;
            this.addFlatBtn.Text = "Legg til leiligheter";
            this.addFlatBtn.Click += new System.EventHandler(this.addFlatBtn_Click);
            // 
            // addBldBtn
            // 
            this.addBldBtn.Image = ((System.Drawing.Image)(resources.GetObject("addBldBtn.Image")));
            this.addBldBtn.Location = new System.Drawing.Point(172, 5);
            this.addBldBtn.Name = "addBldBtn";
            this.addBldBtn.Size = new System.Drawing.Size(136, 28);
            this.addBldBtn.TabIndex = 3;
            this.addBldBtn.Text = "Legg til bygninger";
            this.addBldBtn.Click += new System.EventHandler(this.addBldBtn_Click);
            // 
            // simpleButton1
            // 
            this.simpleButton1.Image = ((System.Drawing.Image)(resources.GetObject("simpleButton1.Image")));
            this.simpleButton1.Location = new System.Drawing.Point(517, 5);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(136, 28);
            this.simpleButton1.TabIndex = 2;
            this.simpleButton1.Text = "Fjern objekter";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // addObjectsBtn
            // 
            this.addObjectsBtn.Image = ((System.Drawing.Image)(resources.GetObject("addObjectsBtn.Image")));
            this.addObjectsBtn.Location = new System.Drawing.Point(5, 5);
            this.addObjectsBtn.Name = "addObjectsBtn";
            this.addObjectsBtn.Size = new System.Drawing.Size(136, 28);
            this.addObjectsBtn.TabIndex = 1;
            this.addObjectsBtn.Text = "Legg til eiendommer";
            this.addObjectsBtn.Click += new System.EventHandler(this.addObjectsBtn_Click);
            // 
            // updateAllTasks
            // 
            this.updateAllTasks.Image = ((System.Drawing.Image)(resources.GetObject("updateAllTasks.Image")));
            this.updateAllTasks.Location = new System.Drawing.Point(1216, 5);
            this.updateAllTasks.Name = "updateAllTasks";
            this.updateAllTasks.Size = new System.Drawing.Size(198, 28);
            this.updateAllTasks.TabIndex = 6;
            this.updateAllTasks.Text = "Oppdater alle periodiske oppgaver";
            this.updateAllTasks.Click += new System.EventHandler(this.updateAllTasks_Click);
            // 
            // UserAccessForObjects
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.panelControl1);
            this.Name = "UserAccessForObjects";
            this.Size = new System.Drawing.Size(1435, 540);
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEditReplacer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEditJobCat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.objectUserBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraEditors.SimpleButton addObjectsBtn;
        private System.Windows.Forms.BindingSource objectUserBindingSource;
        private DevExpress.XtraGrid.Columns.GridColumn colCode;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colCodeForReplacer;
        private DevExpress.XtraGrid.Columns.GridColumn colAbsenceDateFrom;
        private DevExpress.XtraGrid.Columns.GridColumn colAbsenceDateTo;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEditReplacer;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEditJobCat;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.SimpleButton addFlatBtn;
        private DevExpress.XtraEditors.SimpleButton addBldBtn;
        private DevExpress.XtraEditors.SimpleButton updatePersons;
        private DevExpress.XtraEditors.SimpleButton updateAllTasks;
    }
}
