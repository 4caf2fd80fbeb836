/*
 * Shows a read-only grid of flats and their facilities, lets the user export it to an Excel file
 * and asks a listener to open the selected flat. The parameterised constructor builds a
 * FlatWithFacilityForReport from the caller's parameters and binds its Data to the grid. When the
 * grid loads, facility columns take their captions from the report's facility list, and other
 * columns take captions, widths and visibility from rows read from the database. A double-click or
 * the second button passes the focused row's building and flat codes to facilitiesReportEvent.
 */
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using WelriLix;
using FDVLib;
using FDVSQL;
using FDVSQL.Facilitties;
using FDVUserMessage;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ElneRel.FlatReports
{
	public partial class FacilitiesReport : XtraForm
	{
		/// <summary>
		/// Assigned only by the parameterised constructor. It supplies the grid rows and the
		/// facility descriptions used as column captions.
		/// </summary>
		private FlatWithFacilityForReport reportData;

		private IContainer components;

		private DevExpress.XtraBars.Bar bar2;

		private DevExpress.XtraBars.BarButtonItem exportToExcel;

		private DevExpress.XtraGrid.GridControl gridControl1;

		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;

		private PanelControl panelControl1;

		private SimpleButton exportToXlsButton;

		private SimpleButton simpleButton1;

		/// <summary>
		/// Nothing happens when a flat is asked for unless a subscriber is attached.
		/// </summary>
		public event EventHandler facilitiesReportEvent;

		public FacilitiesReport()
		{
			InitializeComponent();
			this.exportToXlsButton.Image = cFDVImageRes.GetJTImage("ExcelDocumentNewLarge");
			this.simpleButton1.Image = cFDVImageRes.GetJTImage("PropLarge");
			// Captions are set in the grid's Load event, which fires after the parameterised
			// constructor has assigned the data source.
			this.gridControl1.Load += new EventHandler(this.GridControl1_Load);
		}

		private void GridControl1_Load(object sender, EventArgs e)
		{
			if (this.gridControl1.MainView != null)
			{
				string userMessage = cJTApplicationText.GetUserMessage("COMMENT");
				DataTable dataTable = null;
				try
				{
					// If the query fails, the error is swallowed and dataTable stays null, so only
					// facility columns get captions. The caption column is chosen by the language
					// suffix.
					dataTable = HelpClasses.GetDataTable("select feltnavn, ledetekst_" + cStartData.LangSuffix + ", vis, sortering, bredde from objektledetekster where kategori = 'FACILITYREPORT' order by sortering");
				}
				catch
				{
				}
				foreach (DevExpress.XtraGrid.Columns.GridColumn gridColumn in ((DevExpress.XtraGrid.Views.Base.ColumnView)this.gridControl1.MainView).Columns)
				{
					if (gridColumn.Name.Contains("HasFacility"))
					{
						// "HasFacility" is 11 characters, so adding 12 also skips one more
						// character. For example, "xHasFacility_AB" gives the code "AB".
						string facilCode = gridColumn.Name.Substring(gridColumn.Name.IndexOf("HasFacility") + 12);
						gridColumn.Caption = this.reportData.FacilityList.Where((FlatFacility f) => f.FacilityCode == facilCode).FirstOrDefault<FlatFacility>().Description;
						gridColumn.Width = 120;
					}
					else if (gridColumn.Name.Contains("FacilityComment"))
					{
						// "FacilityComment" is 15 characters, so adding 16 skips it plus one more
						// character. The caption is the localised comment word followed by the
						// facility description in brackets.
						string facilCode = gridColumn.Name.Substring(gridColumn.Name.IndexOf("FacilityComment") + 16);
						gridColumn.Caption = userMessage + "(" + this.reportData.FacilityList.Where((FlatFacility f) => f.FacilityCode == facilCode).FirstOrDefault<FlatFacility>().Description + ")";
						gridColumn.Width = 200;
					}
					else if (dataTable != null)
					{
						// The lowercased column name loses its first three characters before it is
						// matched against feltnavn. For example, "colAddress" becomes "address".
						DataRow[] fieldRows = dataTable.Select("feltnavn = '" + gridColumn.Name.ToLower().Substring(3) + "'");
						if (fieldRows.Length != 0)
						{
							gridColumn.Caption = fieldRows[0]["ledetekst_" + cStartData.LangSuffix].ToString();
							// An empty bredde keeps the default width, and a vis value of "N"
							// hides the column.
							if (fieldRows[0]["bredde"].ToString().Length > 0)
							{
								gridColumn.Width = Convert.ToInt32(fieldRows[0]["bredde"]);
							}
							if (fieldRows[0]["vis"].ToString() == "N")
							{
								gridColumn.Visible = false;
							}
						}
					}
				}
			}
		}

		public FacilitiesReport(Dictionary<string, string> parameters) : this()
		{
			this.reportData = new FlatWithFacilityForReport(parameters);
			this.gridControl1.DataSource = this.reportData.Data;
		}

		private void exportToXlsButton_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog saveFileDialog = new SaveFileDialog())
			{
				// The filter is set only for "xls" or "xlsx". Any other setting leaves the dialog
				// without a filter.
				string excelExtension = cStartData.ExcelExtension.ToLower();
				if (excelExtension == "xls")
				{
					saveFileDialog.Filter = "Excel files (*.xls)|*.xls|All files (*.*)|*.*";
				}
				else if (excelExtension == "xlsx")
				{
					saveFileDialog.Filter = "Excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
				}
				if (saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					string fileName = saveFileDialog.FileName;
					// The export format follows the extension of the chosen file, not the setting.
					// Any other extension exports nothing, so the check below reports the file as
					// missing unless it already existed.
					string extension = Path.GetExtension(fileName).ToLower();
					if (extension == ".xls")
					{
						DevExpress.XtraPrinting.XlsExportOptions xlsExportOptions = new DevExpress.XtraPrinting.XlsExportOptions();
						xlsExportOptions.ShowGridLines = true;
						xlsExportOptions.TextExportMode = DevExpress.XtraPrinting.TextExportMode.Value;
						this.gridControl1.ExportToXls(fileName, xlsExportOptions);
					}
					else if (extension == ".xlsx")
					{
						DevExpress.XtraPrinting.XlsxExportOptions xlsxExportOptions = new DevExpress.XtraPrinting.XlsxExportOptions();
						xlsxExportOptions.ShowGridLines = true;
						xlsxExportOptions.TextExportMode = DevExpress.XtraPrinting.TextExportMode.Value;
						this.gridControl1.ExportToXlsx(fileName, xlsxExportOptions);
					}
					if (File.Exists(fileName))
					{
						// Opens the file in its associated program, and any failure to start is
						// ignored.
						Process process = new Process();
						try
						{
							process.StartInfo.FileName = fileName;
							process.Start();
						}
						catch
						{
						}
					}
					else
					{
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("DOCNOTFOUNDONDISK") + " (" + fileName + ")");
					}
				}
			}
		}

		private void simpleButton1_Click(object sender, EventArgs e)
		{
			this.ShowFocusedFlat();
		}

		private void ShowFocusedFlat()
		{
			DataRow focusedDataRow = ((DevExpress.XtraGrid.Views.Base.ColumnView)this.gridControl1.MainView).GetFocusedDataRow();
			if (focusedDataRow != null)
			{
				string flatCode = focusedDataRow["probldflat_code"].ToString();
				string buildingCode = focusedDataRow["probld_code"].ToString();
				// Both codes must be non-empty. The parameter is built as "building->flat".
				if (!string.IsNullOrEmpty(flatCode) && !string.IsNullOrEmpty(buildingCode) && this.facilitiesReportEvent != null)
				{
					cJTEventArgs cJTEventArgs = new cJTEventArgs();
					cJTEventArgs.EventType = "Get";
					cJTEventArgs.EventObjectType = "PROBLDFLAT";
					cJTEventArgs.EventParameter = buildingCode + "->" + flatCode;
					this.facilitiesReportEvent(this, cJTEventArgs);
				}
			}
		}

		private void gridControl1_DoubleClick(object sender, EventArgs e)
		{
			this.ShowFocusedFlat();
		}

		/// <summary>
		/// Disposes the designer's component container before the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
