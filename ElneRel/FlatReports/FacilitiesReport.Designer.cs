using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElneRel.FlatReports
{
	public partial class FacilitiesReport
	{
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(ElneRel.FlatReports.FacilitiesReport));
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.exportToExcel = new DevExpress.XtraBars.BarButtonItem();
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
			this.exportToXlsButton = new DevExpress.XtraEditors.SimpleButton();
			this.gridControl1 = new DevExpress.XtraGrid.GridControl();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			base.SuspendLayout();
			this.bar2.BarName = "Main menu";
			this.bar2.DockCol = 0;
			this.bar2.DockRow = 0;
			this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar2.OptionsBar.MultiLine = true;
			this.bar2.OptionsBar.UseWholeRow = true;
			this.bar2.Text = "Main menu";
			this.exportToExcel.Caption = "Export to Excel";
			this.exportToExcel.Id = 1;
			this.exportToExcel.ImageOptions.Image = (Image)componentResourceManager.GetObject("exportToExcel.ImageOptions.Image");
			this.exportToExcel.Name = "exportToExcel";
			this.panelControl1.Controls.Add(this.simpleButton1);
			this.panelControl1.Controls.Add(this.exportToXlsButton);
			this.panelControl1.Dock = DockStyle.Top;
			this.panelControl1.Location = new Point(0, 0);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new Size(1268, 57);
			this.panelControl1.TabIndex = 9;
			this.simpleButton1.Location = new Point(251, 12);
			this.simpleButton1.Name = "simpleButton1";
			this.simpleButton1.Size = new Size(219, 40);
			this.simpleButton1.TabIndex = 16;
			this.simpleButton1.Text = "Vis leilighet";
			this.simpleButton1.Click += new EventHandler(this.simpleButton1_Click);
			this.exportToXlsButton.Location = new Point(12, 12);
			this.exportToXlsButton.Name = "exportToXlsButton";
			this.exportToXlsButton.Size = new Size(219, 40);
			this.exportToXlsButton.TabIndex = 15;
			this.exportToXlsButton.Text = "Eksporter til excel";
			this.exportToXlsButton.Click += new EventHandler(this.exportToXlsButton_Click);
			this.gridControl1.Dock = DockStyle.Fill;
			this.gridControl1.Location = new Point(0, 57);
			this.gridControl1.MainView = this.gridView1;
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.Size = new Size(1268, 676);
			this.gridControl1.TabIndex = 10;
			this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[]
			{
				this.gridView1
			});
			this.gridControl1.DoubleClick += new EventHandler(this.gridControl1_DoubleClick);
			this.gridView1.GridControl = this.gridControl1;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsBehavior.Editable = false;
			this.gridView1.OptionsFind.AlwaysVisible = true;
			this.gridView1.OptionsMenu.ShowConditionalFormattingItem = true;
			this.gridView1.OptionsMenu.ShowGroupSummaryEditorItem = true;
			this.gridView1.OptionsView.ColumnAutoWidth = false;
			this.gridView1.OptionsView.ShowAutoFilterRow = true;
			this.gridView1.OptionsView.ShowFooter = true;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(1268, 733);
			base.Controls.Add(this.gridControl1);
			base.Controls.Add(this.panelControl1);
			base.Name = "FacilitiesReport";
			this.Text = "FacilitiesReport";
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			base.ResumeLayout(false);
		}
	}
}
