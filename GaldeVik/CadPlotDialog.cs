/*
 * Runs a modal plot dialog that edits a drawing layout's Teigha plot settings and a .NET
 * PrintDocument side by side, then previews, prints or saves them. The constructor normalizes the
 * plot settings, fills the fixed lists, then loads each group of controls from the settings.
 * Because the change handlers are already wired at that point, loading a control also runs its
 * handler, so the Save button state is reset last. Handlers for plot setting controls write
 * changes through the shared PlotSettingsValidator into the layout, then reload the scale and
 * offset controls from the settings, so the form shows what the validator stored. Saving commits
 * the caller's transaction and starts a new one, which the caller reads back through
 * TeighaTransaction; Plot closes with OK, Window with Yes and Cancel with Cancel.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.Utils;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace GaldeVik
{
	public class CadPlotDialog : DevExpress.XtraEditors.XtraForm
	{
        /// <summary>
        /// The layout object also serves as the plot settings that every validator call edits, and
        /// the transaction pair lets Save commit partway through the dialog. setPlotWindowArea both
        /// writes plotWindowArea into the settings and decides whether Save starts enabled.
        /// </summary>
        public CadPlotDialog(DrawingRenderer renderer, PrintDocument printDocument, Layout teighaLayout,
                             TransactionManager teighaTransactionManager, Transaction teighaTransaction,
                             bool setPlotWindowArea, Extents2d plotWindowArea)
		{
			// These must be set before the Fill calls below, because those calls raise change
			// handlers that InitializeComponent wires up and that read these members.
			_printDocument = printDocument;
			_teighaPlotSettings = teighaLayout;
			Renderer = renderer;
			TeighaTransactionManager = teighaTransactionManager;
			TeighaTransaction = teighaTransaction;
			CadLayoutName = teighaLayout.LayoutName;
			
			this.InitializeComponent();
			this.Text = "Plot - " + CadLayoutName;
			
            // Order matters here. The settings are normalized first, so FillPlotAreaValues never
            // sees Limits or View, and the fixed combos are filled before any Fill method selects
            // an item in them. The selection made in FillPrinterValues raises
            // comboBoxEditDevices_SelectedIndexChanged, which in turn fills and selects the paper
            // size list.
            this.InitializeTeighaPlotSettings(setPlotWindowArea, plotWindowArea);
            this.PopulateStaticComboBoxes();
			this.FillPrinterValues();
			this.FillDrawingOrientationValues();
            this.FillDrawingTitleValues();
            this.FillNumberOfCopiesValues();
            this.FillPlotAreaValues();
			this.FillPlotOffsetValues();
			this.FillPlotScaleValues();
			
			// The handlers raised while loading enable Save, so it is reset here. It starts
			// enabled only when a window area was passed in, because that area is a change that
			// has not yet been saved.
			this.simpleButtonSaveSettings.Enabled = setPlotWindowArea;
		}
		
        /// <summary>
        /// The Save handler replaces this after it commits, so a caller must read it after the
        /// dialog closes rather than keep using the transaction it passed in.
        /// </summary>
        public Transaction TeighaTransaction { get; private set; }
		private DrawingRenderer Renderer { get; set; }
		private TransactionManager TeighaTransactionManager { get; set; }
		private string CadLayoutName { get; set; }
		
        #region WIN32 API
		/// <summary>
		/// Win32 memory and printer-driver calls used by EditPrinterSettings to show the driver's
		/// own properties dialog on a DEVMODE taken from PrinterSettings.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		private static extern IntPtr GlobalLock(IntPtr hMem);
		
		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		private static extern bool GlobalUnlock(IntPtr hMem);
		
		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		private static extern bool GlobalFree(IntPtr hMem);
		
		[System.Runtime.InteropServices.DllImport("winspool.Drv", EntryPoint = "DocumentPropertiesW", SetLastError = true, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
		private static extern int DocumentProperties(IntPtr hwnd, IntPtr hPrinter, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string pDeviceName, IntPtr pDevModeOutput, IntPtr pDevModeInput, int fMode);
		
		/// <summary>
		/// DocumentProperties mode flags: DM_PROMPT shows the driver dialog, DM_IN_BUFFER merges
		/// the input DEVMODE and DM_OUT_BUFFER writes the result to the output buffer. An fMode of
		/// 0 asks only for the buffer size.
		/// </summary>
		private const int DM_PROMPT = 4;
		private const int DM_OUT_BUFFER = 2;
		private const int DM_IN_BUFFER = 8;
		#endregion

        /// <summary>
        /// The single validator through which every plot settings change in this form goes; it is
        /// also asked for the media name lists.
        /// </summary>
        private PlotSettingsValidator _teighaPlotSettingsValidator = PlotSettingsValidator.Current;
		
		/// <summary>
		/// FillPlotOffsetValues indexes this by casting a PlotPaperUnit to int, so the element
		/// order must follow that enum. Index 3 is used for the drawing-unit label in
		/// FillPlotScaleValues.
		/// </summary>
		private static unitsInfo[] unitsScale = new unitsInfo[]
		{
			new unitsInfo(25.4, "inch", "inches"),
			new unitsInfo(1.0, "mm", "mm"),
			new unitsInfo(1.0, "pixel", "pixels"),
			new unitsInfo(1.0, "unit", "units")
		};
		
		/// <summary>
		/// Items of the plot scale combo. comboBoxEditPlotScale_SelectedIndexChanged treats index
		/// 0, Custom, specially. Every other entry must match a case in StringToStdScaleType, or it
		/// maps to kScaleToFit.
		/// </summary>
		private static string[] plotScaleValues = new string[] 
		{
			"Custom",
			"1:1",
			"1:2",
			"1:4",
			"1:8",
			"1:10",
			"1:16",
			"1:20",
			"1:30",
			"1:40",
			"1:50",
			"1:100",
			"2:1",
			"4:1",
			"8:1",
			"10:1",
			"100:1",
			"1000:1"
		};
		
		/// <summary>
		/// Shows the WMI Win32_Printer Status, Location and Comment of the named printer. The
		/// labels are cleared first, so a printer with no match, or a property whose value is null,
		/// shows blank instead of the previous printer's text.
		/// </summary>
		private void DisplayPrinterStatus(string printerName)
		{
			this.labelControlStatusText.Text = null;
			this.labelControlLocationText.Text = null;
			this.labelControlCommentText.Text = null;
		
			// See http://msdn.microsoft.com/en-us/library/aa394363(VS.85).aspx
			var objectSearcher = new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_Printer WHERE Name = '" + printerName.Replace("\\", "\\\\").Replace("'", "\\'") + "'");
			// The name sits inside a quoted WQL string, so backslashes are doubled and single
			// quotes escaped; a share name containing one backslash reaches the query with two.
			// Each matching printer overwrites the labels, so the last match wins.
			foreach (System.Management.ManagementObject printer in objectSearcher.Get()) 
			{
				foreach (var property in printer.Properties) 
				{
					if (property.Name == "Status" && property.Value != null)
					{
						this.labelControlStatusText.Text = property.Value.ToString();
					}
					if (property.Name == "Location" && property.Value != null)
					{
						this.labelControlLocationText.Text = property.Value.ToString();
					}
					if (property.Name == "Comment" && property.Value != null)
					{
						this.labelControlCommentText.Text = property.Value.ToString();
					}
				}
			}
		}
		
		/// <summary>
		/// Opens the printer driver's properties dialog on the given settings. If the user accepts
		/// with OK, the edited DEVMODE is copied back into both the printer settings and their
		/// default page settings. Any exception is reported in an information box instead of
		/// propagating.
		/// </summary>
		private void EditPrinterSettings(PrinterSettings printerSettings)
		{
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				// GetHdevmode returns a global handle that this method must release, which is why
				// it is unlocked and freed below. The locked pointer is the DEVMODE passed in as
				// input.
				IntPtr deviceNameBuffer = printerSettings.GetHdevmode(printerSettings.DefaultPageSettings);
				IntPtr deviceModeBuffer = GlobalLock(deviceNameBuffer);

				// The first call, with fMode 0, returns the DEVMODE size the driver needs; that
				// size is used to allocate the output buffer for the prompting call that follows.
				IntPtr hPrintDevModeTemporary = System.Runtime.InteropServices.Marshal.AllocHGlobal(DocumentProperties(this.Handle, System.IntPtr.Zero, printerSettings.PrinterName, System.IntPtr.Zero, deviceModeBuffer, 0));
				// Shows the dialog, starting from the current DEVMODE and writing the result into
				// the temporary buffer. The return value is IDOK (1) only when the user accepted.
				long returnValue = DocumentProperties(this.Handle, System.IntPtr.Zero, printerSettings.PrinterName, hPrintDevModeTemporary, deviceModeBuffer, DM_PROMPT | DM_IN_BUFFER | DM_OUT_BUFFER);
				
				long IDOK = 1L;
				if (returnValue == IDOK)
				{
					// Both are updated so that paper size and orientation, read later from
					// DefaultPageSettings, reflect the choices made in the dialog.
					printerSettings.SetHdevmode(hPrintDevModeTemporary);
					printerSettings.DefaultPageSettings.SetHdevmode(hPrintDevModeTemporary);
				}
				
				// Releases the GetHdevmode handle and the temporary buffer whether the user
				// accepted or cancelled.
				GlobalUnlock(deviceNameBuffer);
				GlobalFree(deviceNameBuffer);
				System.Runtime.InteropServices.Marshal.FreeHGlobal(hPrintDevModeTemporary);
			}
			catch (Exception)
			{
				System.Windows.Forms.MessageBox.Show("Properties are not available for the selected printer/plotter.", "Information", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
			}
		}
		
		/// <summary>
		/// Maps an exact paper:drawing pair to the matching standard ratio scale, returning
		/// kScaleToFit as a no-match marker that callers treat as custom. Only exact equality
		/// counts: 1 and 50 give k1_50, while 2 and 100, the same ratio, give kScaleToFit and are
		/// then stored as a custom scale.
		/// </summary>
		private Teigha.DatabaseServices.StdScaleType CustomPrintScaleToStdScaleType(double customPrintScaleNumerator, double customPrintScaleDenominator)
		{
			Teigha.DatabaseServices.StdScaleType stdScaleType;
			if (customPrintScaleNumerator == 1 && customPrintScaleDenominator == 1) 
			{
				stdScaleType = Teigha.DatabaseServices.StdScaleType.k1_1;
			}
			else if (customPrintScaleNumerator == 1 && customPrintScaleDenominator == 2)
			{
				stdScaleType = Teigha.DatabaseServices.StdScaleType.k1_2;
			}
			else if (customPrintScaleNumerator == 1 && customPrintScaleDenominator == 4) 
			{
				stdScaleType = Teigha.DatabaseServices.StdScaleType.k1_4;
			}
			else if (customPrintScaleNumerator == 1 && customPrintScaleDenominator == 8) 
			{
				stdScaleType = Teigha.DatabaseServices.StdScaleType.k1_8;
			}
			else if (customPrintScaleNumerator == 1 && customPrintScaleDenominator == 10) 
			{
				stdScaleType = Teigha.DatabaseServices.StdScaleType.k1_10;
			}
			else if (customPrintScaleNumerator == 1 && customPrintScaleDenominator == 16) 
			{
				stdScaleType = Teigha.DatabaseServices.StdScaleType.k1_16;
			}
			else if (customPrintScaleNumerator == 1 && customPrintScaleDenominator == 20) 
			{
				stdScaleType = Teigha.DatabaseServices.StdScaleType.k1_20;
			}
			else if (customPrintScaleNumerator == 1 && customPrintScaleDenominator == 30) 
			{
				stdScaleType = Teigha.DatabaseServices.StdScaleType.k1_30;
			}
			else if (customPrintScaleNumerator == 1 && customPrintScaleDenominator == 40) 
			{
				stdScaleType = Teigha.DatabaseServices.StdScaleType.k1_40;
			}
			else if (customPrintScaleNumerator == 1 && customPrintScaleDenominator == 50) 
			{
				stdScaleType = Teigha.DatabaseServices.StdScaleType.k1_50;
			}
			else if (customPrintScaleNumerator == 1 && customPrintScaleDenominator == 100) 
			{
				stdScaleType = Teigha.DatabaseServices.StdScaleType.k1_100;
			}
			else if (customPrintScaleNumerator == 2 && customPrintScaleDenominator == 1) 
			{
				stdScaleType = Teigha.DatabaseServices.StdScaleType.k2_1;
			}
			else if (customPrintScaleNumerator == 4 && customPrintScaleDenominator == 1) 
			{
				stdScaleType = Teigha.DatabaseServices.StdScaleType.k4_1;
			}
			else if (customPrintScaleNumerator == 8 && customPrintScaleDenominator == 1) 
			{
				stdScaleType = Teigha.DatabaseServices.StdScaleType.k8_1;
			}
			else if (customPrintScaleNumerator == 10 && customPrintScaleDenominator == 1) 
			{
				stdScaleType = Teigha.DatabaseServices.StdScaleType.k10_1;
			}
			else if (customPrintScaleNumerator == 100 && customPrintScaleDenominator == 1) 
			{
				stdScaleType = Teigha.DatabaseServices.StdScaleType.k100_1;
			}
			else if (customPrintScaleNumerator == 1000 && customPrintScaleDenominator == 1) 
			{
				stdScaleType = Teigha.DatabaseServices.StdScaleType.k1000_1;
			}
			else 
			{
				stdScaleType = Teigha.DatabaseServices.StdScaleType.kScaleToFit;
			}
			
			return stdScaleType;
		}
		
		/// <summary>
		/// Finds the canonical media name whose localized name equals the given paper name, asking
		/// the validator once per candidate. With no match it returns the first canonical name; if
		/// the list is empty, that indexer throws.
		/// </summary>
		private string GetCanonicalByLocaleMediaName(string localeMediaName)
		{
			StringCollection canonicalMediaNames = this._teighaPlotSettingsValidator.GetCanonicalMediaNameList(this._teighaPlotSettings);
			foreach (string canonicalMediaName in canonicalMediaNames) 
			{
				if (this._teighaPlotSettingsValidator.GetLocaleMediaName(this._teighaPlotSettings, canonicalMediaName) == localeMediaName) 
				{
					return canonicalMediaName;
				}
			}
			return canonicalMediaNames[0];
		}
		
		/// <summary>
		/// Brings the incoming settings into the range the dialog can display, before any control
		/// is loaded.
		/// </summary>
		private void InitializeTeighaPlotSettings(bool setPlotWindowArea, Extents2d plotWindowArea)
		{
			this._teighaPlotSettingsValidator.RefreshLists(this._teighaPlotSettings);
			Teigha.DatabaseServices.PlotPaperUnit plotPaperUnits = this._teighaPlotSettings.PlotPaperUnits;
			// Units other than inches and millimetres are switched to millimetres, because the
			// paper unit combo offers only those two.
			if (plotPaperUnits != Teigha.DatabaseServices.PlotPaperUnit.kInches && plotPaperUnits != Teigha.DatabaseServices.PlotPaperUnit.kMillimeters)
			{
				this._teighaPlotSettingsValidator.SetPlotPaperUnits(this._teighaPlotSettings, Teigha.DatabaseServices.PlotPaperUnit.kMillimeters);
			}
			Teigha.DatabaseServices.PlotType plotType = this._teighaPlotSettings.PlotType;
			// Limits and View have no entry in the plot type combo, so they are replaced with
			// Display.
			if (plotType == Teigha.DatabaseServices.PlotType.kLimits || plotType == Teigha.DatabaseServices.PlotType.kView)
			{
				this._teighaPlotSettingsValidator.SetPlotType(this._teighaPlotSettings, Teigha.DatabaseServices.PlotType.kDisplay);
			}
			Teigha.DatabaseServices.StdScaleType stdScaleType = this._teighaPlotSettings.StdScaleType;
			// A standard scale whose enum value lies strictly between kScaleToFit and k1_1 is
			// replaced with fit to paper.
			if (stdScaleType > Teigha.DatabaseServices.StdScaleType.kScaleToFit && stdScaleType < Teigha.DatabaseServices.StdScaleType.k1_1)
			{
				this._teighaPlotSettingsValidator.SetStdScaleType(this._teighaPlotSettings, Teigha.DatabaseServices.StdScaleType.kScaleToFit);
			}
			// A window area from the caller is written only when requested; its corners are copied
			// into a new Extents2d before it is passed to the validator.
			if (setPlotWindowArea)
			{
				Extents2d plotWindowArea2 = new Extents2d(plotWindowArea.MinPoint.X, plotWindowArea.MinPoint.Y, plotWindowArea.MaxPoint.X, plotWindowArea.MaxPoint.Y);
                this._teighaPlotSettingsValidator.SetPlotWindowArea(this._teighaPlotSettings, plotWindowArea2);
			}
		}
		
		/// <summary>
		/// Fills the lists that do not depend on the selected printer; the paper sizes are filled
		/// later, per printer. FillPlotScaleValues relies on the unit combo holding mm then inches
		/// when it picks index 0 or 1.
		/// </summary>
		private void PopulateStaticComboBoxes()
		{
			this.comboBoxEditDevices.Properties.Items.Clear();
			foreach (string installedPrinter in PrinterSettings.InstalledPrinters)
			{
				this.comboBoxEditDevices.Properties.Items.Add(installedPrinter);
			}
			this.comboBoxEditDevices.Properties.Sorted = true;

            this.comboBoxEditPlotType.Properties.Items.Clear();
			this.comboBoxEditPlotType.Properties.Items.Add("Display");
			this.comboBoxEditPlotType.Properties.Items.Add("Extents");
			// Layout is offered only for paper space layouts; model space gets Display, Extents
			// and Window.
			if (!this._teighaPlotSettings.ModelType)
			{
				this.comboBoxEditPlotType.Properties.Items.Add("Layout");
			}
			this.comboBoxEditPlotType.Properties.Items.Add("Window");
			
			this.comboBoxEditPlotScale.Properties.Items.Clear();
			foreach (string plotScaleValue in CadPlotDialog.plotScaleValues)
			{
				this.comboBoxEditPlotScale.Properties.Items.Add(plotScaleValue);
			}
			this.comboBoxEditPlotScalePaperUnit.Properties.Items.Clear();
			this.comboBoxEditPlotScalePaperUnit.Properties.Items.Add("mm");
			this.comboBoxEditPlotScalePaperUnit.Properties.Items.Add("inches");
		}
		
		/// <summary>
		/// Rotations of 90 or 270 degrees show as Landscape and any other as Portrait. Setting
		/// EditValue also raises radioGroupDrawingOrientation_EditValueChanged.
		/// </summary>
		private void FillDrawingOrientationValues()
		{
			Teigha.DatabaseServices.PlotRotation plotRotation = this._teighaPlotSettings.PlotRotation;
			if (plotRotation == Teigha.DatabaseServices.PlotRotation.k90degrees || plotRotation == Teigha.DatabaseServices.PlotRotation.k270degrees)
			{
				this.radioGroupDrawingOrientation.EditValue = "Landscape";
			}
			else 
			{
				this.radioGroupDrawingOrientation.EditValue = "Portrait";
			}
		}
		
		/// <summary>
		/// Only model space layouts let the user toggle the title. For paper space the check box is
		/// disabled and keeps its initial state.
		/// </summary>
		private void FillDrawingTitleValues()
		{
			if (this._teighaPlotSettings.ModelType) 
			{
				this.checkEditIncludeDrawingTitleInPlot.Checked = this.Renderer.IncludeDrawingTitleInPlot;
			}
			else
			{
				this.checkEditIncludeDrawingTitleInPlot.Enabled = false;
			}
		}
		
		/// <summary>
		/// Loads the copy count from the print document; the spin handler writes it back as a
		/// short.
		/// </summary>
		private void FillNumberOfCopiesValues()
		{
			this.spinEditNumberOfCopies.Value = this._printDocument.PrinterSettings.Copies;
		}

		/// <summary>
		/// Selects the combo entry for the current plot type, falling back to Display for types
		/// that have no entry. The Window button is shown only for Window plots.
		/// </summary>
		private void FillPlotAreaValues()
		{
			Teigha.DatabaseServices.PlotType plotType = this._teighaPlotSettings.PlotType;
			if (plotType == Teigha.DatabaseServices.PlotType.kDisplay)
			{
				this.comboBoxEditPlotType.SelectedItem = "Display";
			}
			else if (plotType == Teigha.DatabaseServices.PlotType.kExtents)
			{
				this.comboBoxEditPlotType.SelectedItem = "Extents";
			}
			else if (plotType == Teigha.DatabaseServices.PlotType.kLayout)
			{
				this.comboBoxEditPlotType.SelectedItem = "Layout";
			}
			else if (plotType == Teigha.DatabaseServices.PlotType.kWindow)
			{
				this.comboBoxEditPlotType.SelectedItem = "Window";
			}
			else
			{
				this.comboBoxEditPlotType.SelectedItem = "Display";
			}
			this.simpleButtonWindow.Visible = (plotType == Teigha.DatabaseServices.PlotType.kWindow);
		}
		
		/// <summary>
		/// Shows the plot origin as X and Y offsets in the current paper unit. The origin is held
		/// in millimetres in paper orientation, so the axes swap for a 90 or 270 degree rotation,
		/// and both values are divided by 25.4 for inches. For example, an origin of (10, 20) at 90
		/// degrees in inches shows X 0.79 and Y 0.39.
		/// </summary>
		private void FillPlotOffsetValues()
		{
			Teigha.DatabaseServices.PlotRotation plotRotation = this._teighaPlotSettings.PlotRotation;
			Teigha.Geometry.Point2d plotOrigin = this._teighaPlotSettings.PlotOrigin;
			double offsetX;
			double offsetY;
			if (plotRotation == Teigha.DatabaseServices.PlotRotation.k90degrees || plotRotation == Teigha.DatabaseServices.PlotRotation.k270degrees)
			{
				offsetX = plotOrigin.Y;
				offsetY = plotOrigin.X;
			}
			else
			{
				offsetX = plotOrigin.X;
				offsetY = plotOrigin.Y;
			}
			Teigha.DatabaseServices.PlotPaperUnit plotPaperUnits = this._teighaPlotSettings.PlotPaperUnits;
			if (plotPaperUnits == Teigha.DatabaseServices.PlotPaperUnit.kInches)
			{
				// Equals 1/25.4, the number of inches per millimetre.
				double mmToInches = 0.03937007874015748;
				offsetX *= mmToInches;
				offsetY *= mmToInches;
			}
			this.textEditPlotOffsetX.EditValue = offsetX;
			this.textEditPlotOffsetY.EditValue = offsetY;
			// The unit label text is chosen from the value and from the unitsScale entry selected
			// by the paper unit's enum value.
			this.labelControlPlotOffsetXUnit.Text = unitsInfo.getTextByValue((double)this.textEditPlotOffsetX.EditValue, CadPlotDialog.unitsScale[(int)plotPaperUnits]);
			this.labelControlPlotOffsetYUnit.Text = unitsInfo.getTextByValue((double)this.textEditPlotOffsetY.EditValue, CadPlotDialog.unitsScale[(int)plotPaperUnits]);
			this.checkEditCenterPlot.Checked = this._teighaPlotSettings.PlotCentered;
			// Centering is offered unless a paper space layout plots its Layout. While centering
			// is on, the offset boxes are disabled.
			this.checkEditCenterPlot.Enabled = (this._teighaPlotSettings.ModelType || this._teighaPlotSettings.PlotType != Teigha.DatabaseServices.PlotType.kLayout);
			this.textEditPlotOffsetX.Enabled = !this.checkEditCenterPlot.Checked;
			this.textEditPlotOffsetY.Enabled = !this.checkEditCenterPlot.Checked;
		}
		
		/// <summary>
		/// Loads the scale controls from the settings. A standard scale below 1 shows as 1 on paper
		/// to 1/StdScale in the drawing, and any other as StdScale to 1: a StdScale of 0.02 shows 1
		/// = 50, and 2 shows 2 = 1. Custom and fit-to-paper settings show the stored custom
		/// numerator and denominator under Custom.
		/// </summary>
		private void FillPlotScaleValues()
		{
			this.checkEditFitToPaper.Checked = this._teighaPlotSettings.UseStandardScale && this._teighaPlotSettings.StdScaleType == Teigha.DatabaseServices.StdScaleType.kScaleToFit;
			string scaleItem;
			double paperScale;
			double drawingScale;
			if (this._teighaPlotSettings.UseStandardScale && this._teighaPlotSettings.StdScaleType != Teigha.DatabaseServices.StdScaleType.kScaleToFit)
			{
				scaleItem = this.StdScaleTypeToString(this._teighaPlotSettings.StdScaleType);
				if (this._teighaPlotSettings.StdScale < 1.0)
				{
					paperScale = 1.0;
					drawingScale = 1.0 / this._teighaPlotSettings.StdScale;
				}
				else
				{
					paperScale = this._teighaPlotSettings.StdScale;
					drawingScale = 1.0;
				}
			}
			else
			{
				scaleItem = "Custom";
				paperScale = this._teighaPlotSettings.CustomPrintScale.Numerator;
				drawingScale = this._teighaPlotSettings.CustomPrintScale.Denominator;
			}
			// These assignments can raise the plot scale and paper unit handlers. The paper unit
			// handler, and the non-Custom branch of the plot scale handler, return early when the
			// settings already hold the selected value.
			this.comboBoxEditPlotScale.SelectedItem = scaleItem;
			this.textEditPlotScalePaper.EditValue = paperScale;
			this.textEditPlotScaleDrawing.EditValue = drawingScale;
			this.comboBoxEditPlotScalePaperUnit.SelectedIndex = (this._teighaPlotSettings.PlotPaperUnits == Teigha.DatabaseServices.PlotPaperUnit.kMillimeters) ? 0 : 1;
			// The drawing-unit label is chosen from the parsed text of the drawing box and the
			// generic unit entry at index 3.
			this.labelControlPlotScaleDrawingUnit.Text = unitsInfo.getTextByValue(double.Parse(this.textEditPlotScaleDrawing.Text), CadPlotDialog.unitsScale[3]);
			// Fit to paper is disabled when a paper space layout plots its Layout. While it is
			// checked, the manual scale inputs are disabled.
			this.checkEditFitToPaper.Enabled = (this._teighaPlotSettings.ModelType || this._teighaPlotSettings.PlotType != Teigha.DatabaseServices.PlotType.kLayout);
			this.comboBoxEditPlotScale.Enabled = !this.checkEditFitToPaper.Checked;
			this.textEditPlotScalePaper.Enabled = !this.checkEditFitToPaper.Checked;
			this.textEditPlotScaleDrawing.Enabled = !this.checkEditFitToPaper.Checked;
		}
		
		/// <summary>
		/// Selects the device named in the plot settings. When that name is not an installed
		/// printer, the selection stays null and the print document's printer is used instead. A
		/// successful selection raises comboBoxEditDevices_SelectedIndexChanged.
		/// </summary>
		private void FillPrinterValues()
		{
			this.comboBoxEditDevices.SelectedItem = this._teighaPlotSettings.PlotConfigurationName;
			if (this.comboBoxEditDevices.SelectedItem == null)
			{
				this.comboBoxEditDevices.SelectedItem = this._printDocument.PrinterSettings.PrinterName;
			}
		}
		
		/// <summary>
		/// Points the plot settings at a device. It first tries to keep the current media, then
		/// tries with an empty media name, and finally falls back to the none device with user
		/// media. Failures of the first two attempts are swallowed; only a failure of the last is
		/// shown to the user.
		/// </summary>
		private void SetPlotConfigurationName(string plotConfigurationName)
		{
			string canonicalMediaName = this._teighaPlotSettings.CanonicalMediaName;
			try
			{
				this._teighaPlotSettingsValidator.SetPlotConfigurationName(this._teighaPlotSettings, plotConfigurationName, canonicalMediaName);
				return;
			}
			catch (Exception)
			{
			}
			try
			{
				this._teighaPlotSettingsValidator.SetPlotConfigurationName(this._teighaPlotSettings, plotConfigurationName, "");
				return;
			}
			catch (Exception)
			{
			}
			try
			{
				this._teighaPlotSettingsValidator.SetPlotConfigurationName(this._teighaPlotSettings, "none", "none_user_media");
			}
			catch (Exception ex2)
			{
				System.Windows.Forms.MessageBox.Show(ex2.Message);
			}
		}
		
		/// <summary>
		/// Returns the display text for a standard scale, the inverse of StringToStdScaleType.
		/// kScaleToFit and any unlisted value become Custom. The inch-to-foot texts have no entry
		/// in plotScaleValues.
		/// </summary>
		private string StdScaleTypeToString(Teigha.DatabaseServices.StdScaleType stdScaleType)
		{
			string result;
			switch (stdScaleType)
			{
				case Teigha.DatabaseServices.StdScaleType.kScaleToFit:
					result = "Custom";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1_128in_1ft:
					result = "1/128\" = 1'";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1_64in_1ft:
					result = "1/64\" = 1'";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1_32in_1ft:
					result = "1/32\" = 1'";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1_16in_1ft:
					result = "1/16\" = 1'";
					break;
				case Teigha.DatabaseServices.StdScaleType.k3_32in_1ft:
					result = "3/32\" = 1'";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1_8in_1ft:
					result = "1/8\" = 1'";
					break;
				case Teigha.DatabaseServices.StdScaleType.k3_16in_1ft:
					result = "3/16\" = 1'";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1_4in_1ft:
					result = "1/4\" = 1'";
					break;
				case Teigha.DatabaseServices.StdScaleType.k3_8in_1ft:
					result = "3/8\" = 1'";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1_2in_1ft:
					result = "1/2\" = 1'";
					break;
				case Teigha.DatabaseServices.StdScaleType.k3_4in_1ft:
					result = "3/4\" = 1'";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1in_1ft:
					result = "1\" = 1'";
					break;
				case Teigha.DatabaseServices.StdScaleType.k3in_1ft:
					result = "3\" = 1'";
					break;
				case Teigha.DatabaseServices.StdScaleType.k6in_1ft:
					result = "6\" = 1'";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1ft_1ft:
					result = "1' = 1'";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1_1:
					result = "1:1";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1_2:
					result = "1:2";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1_4:
					result = "1:4";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1_8:
					result = "1:8";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1_10:
					result = "1:10";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1_16:
					result = "1:16";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1_20:
					result = "1:20";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1_30:
					result = "1:30";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1_40:
					result = "1:40";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1_50:
					result = "1:50";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1_100:
					result = "1:100";
					break;
				case Teigha.DatabaseServices.StdScaleType.k2_1:
					result = "2:1";
					break;
				case Teigha.DatabaseServices.StdScaleType.k4_1:
					result = "4:1";
					break;
				case Teigha.DatabaseServices.StdScaleType.k8_1:
					result = "8:1";
					break;
				case Teigha.DatabaseServices.StdScaleType.k10_1:
					result = "10:1";
					break;
				case Teigha.DatabaseServices.StdScaleType.k100_1:
					result = "100:1";
					break;
				case Teigha.DatabaseServices.StdScaleType.k1000_1:
					result = "1000:1";
					break;
				default:
					result = "Custom";
					break;
			}
			return result;
		}
		
		/// <summary>
		/// Inverse of StdScaleTypeToString. Custom and any unrecognised text become kScaleToFit, so
		/// a mistyped entry in plotScaleValues selects fit to paper without any error.
		/// </summary>
		private Teigha.DatabaseServices.StdScaleType StringToStdScaleType(string stdScaleTypeString)
		{
			Teigha.DatabaseServices.StdScaleType result;
			switch (stdScaleTypeString)
			{
				case "Custom":
					result = Teigha.DatabaseServices.StdScaleType.kScaleToFit;
					break;
				case "1/128\" = 1'":
					result = Teigha.DatabaseServices.StdScaleType.k1_128in_1ft;
					break;
				case "1/64\" = 1'":
					result = Teigha.DatabaseServices.StdScaleType.k1_64in_1ft;
					break;
				case "1/32\" = 1'":
					result = Teigha.DatabaseServices.StdScaleType.k1_32in_1ft;
					break;
				case "1/16\" = 1'":
					result = Teigha.DatabaseServices.StdScaleType.k1_16in_1ft;
					break;
				case "3/32\" = 1'":
					result = Teigha.DatabaseServices.StdScaleType.k3_32in_1ft;
					break;
				case "1/8\" = 1'":
					result = Teigha.DatabaseServices.StdScaleType.k1_8in_1ft;
					break;
				case "3/16\" = 1'":
					result = Teigha.DatabaseServices.StdScaleType.k3_16in_1ft;
					break;
				case "1/4\" = 1'":
					result = Teigha.DatabaseServices.StdScaleType.k1_4in_1ft;
					break;
				case "3/8\" = 1'":
					result = Teigha.DatabaseServices.StdScaleType.k3_8in_1ft;
					break;
				case "1/2\" = 1'":
					result = Teigha.DatabaseServices.StdScaleType.k1_2in_1ft;
					break;
				case "3/4\" = 1'":
					result = Teigha.DatabaseServices.StdScaleType.k3_4in_1ft;
					break;
				case "1\" = 1'":
					result = Teigha.DatabaseServices.StdScaleType.k1in_1ft;
					break;
				case "3\" = 1'":
					result = Teigha.DatabaseServices.StdScaleType.k3in_1ft;
					break;
				case "6\" = 1'":
					result = Teigha.DatabaseServices.StdScaleType.k6in_1ft;
					break;
				case "1' = 1'":
					result = Teigha.DatabaseServices.StdScaleType.k1ft_1ft;
					break;
				case "1:1":
					result = Teigha.DatabaseServices.StdScaleType.k1_1;
					break;
				case "1:2":
					result = Teigha.DatabaseServices.StdScaleType.k1_2;
					break;
				case "1:4":
					result = Teigha.DatabaseServices.StdScaleType.k1_4;
					break;
				case "1:8":
					result = Teigha.DatabaseServices.StdScaleType.k1_8;
					break;
				case "1:10":
					result = Teigha.DatabaseServices.StdScaleType.k1_10;
					break;
				case "1:16":
					result = Teigha.DatabaseServices.StdScaleType.k1_16;
					break;
				case "1:20":
					result = Teigha.DatabaseServices.StdScaleType.k1_20;
					break;
				case "1:30":
					result = Teigha.DatabaseServices.StdScaleType.k1_30;
					break;
				case "1:40":
					result = Teigha.DatabaseServices.StdScaleType.k1_40;
					break;
				case "1:50":
					result = Teigha.DatabaseServices.StdScaleType.k1_50;
					break;
				case "1:100":
					result = Teigha.DatabaseServices.StdScaleType.k1_100;
					break;
				case "2:1":
					result = Teigha.DatabaseServices.StdScaleType.k2_1;
					break;
				case "4:1":
					result = Teigha.DatabaseServices.StdScaleType.k4_1;
					break;
				case "8:1":
					result = Teigha.DatabaseServices.StdScaleType.k8_1;
					break;
				case "10:1":
					result = Teigha.DatabaseServices.StdScaleType.k10_1;
					break;
				case "100:1":
					result = Teigha.DatabaseServices.StdScaleType.k100_1;
					break;
				case "1000:1":
					result = Teigha.DatabaseServices.StdScaleType.k1000_1;
					break;
				default:
					result = Teigha.DatabaseServices.StdScaleType.kScaleToFit;
					break;
			}
			return result;
		}
		
		/// <summary>
		/// Commits the caller's transaction, so that every validator change made so far is stored,
		/// then starts a fresh transaction before SavePlotSettingsToDb runs. The new transaction
		/// replaces TeighaTransaction, and the button stays disabled until the next change.
		/// </summary>
		private void simpleButtonSaveSettings_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			this.TeighaTransaction.Commit();
			this.TeighaTransaction.Dispose();
			this.TeighaTransaction = this.TeighaTransactionManager.StartTransaction();
			// Saves the layout's settings together with the renderer's title and legend flags,
			// under the layout name captured at construction.
			this.Renderer.Model.SavePlotSettingsToDb(this.CadLayoutName, this._teighaPlotSettings, this.Renderer.IncludeDrawingTitleInPlot, this.Renderer.IncludeCadLegendsInPlot);
			this.simpleButtonSaveSettings.Enabled = false;
		}
		
		/// <summary>
		/// Checks that a device and a paper size are chosen, then previews the print document. The
		/// handlers store the chosen paper and orientation in the printer's default page settings,
		/// so those values are copied to the document's own page settings first.
		/// </summary>
		private void simpleButtonPreview_Click(object sender, EventArgs e)
		{
			if (this.comboBoxEditDevices.SelectedItem == null)
			{
				System.Windows.Forms.MessageBox.Show("Printer/plotter name must be given.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				return;
			}
			if (this.comboBoxEditPaperSize.SelectedItem == null)
			{
				System.Windows.Forms.MessageBox.Show("Paper size must be given.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				return;
			}
			this._printDocument.DefaultPageSettings.PaperSize = this._printDocument.PrinterSettings.DefaultPageSettings.PaperSize;
			this._printDocument.DefaultPageSettings.Landscape = this._printDocument.PrinterSettings.DefaultPageSettings.Landscape;

			using (var printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog())
			{
				printPreviewDialog.Document = this._printDocument;
				printPreviewDialog.ShowDialog();
			}
        }

        /// <summary>
        /// Runs the same checks and page-settings copy as preview, then prints and closes the
        /// dialog with OK.
        /// </summary>
        private void simpleButtonPrint_Click(object sender, EventArgs e)
		{
			if (this.comboBoxEditDevices.SelectedItem == null)
			{
				System.Windows.Forms.MessageBox.Show("Printer/plotter name must be given.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				return;
			}
			if (this.comboBoxEditPaperSize.SelectedItem == null)
			{
				System.Windows.Forms.MessageBox.Show("Paper size must be given.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				return;
			}
			this._printDocument.DefaultPageSettings.PaperSize = this._printDocument.PrinterSettings.DefaultPageSettings.PaperSize;
			this._printDocument.DefaultPageSettings.Landscape = this._printDocument.PrinterSettings.DefaultPageSettings.Landscape;

			this._printDocument.Print();
			base.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
		
		/// <summary>
		/// Opens the driver dialog and pushes the result back into the paper, orientation and
		/// copies controls. These assignments raise their change handlers, which pass the new paper
		/// and orientation into the plot settings.
		/// </summary>
		private void simpleButtonPrinterProperties_Click(object sender, EventArgs e)
		{
			this.EditPrinterSettings(this._printDocument.PrinterSettings);
			this.comboBoxEditPaperSize.SelectedItem = this._printDocument.PrinterSettings.DefaultPageSettings.PaperSize.PaperName;
			this.radioGroupDrawingOrientation.EditValue = (this._printDocument.PrinterSettings.DefaultPageSettings.Landscape ? "Landscape" : "Portrait");
			this.spinEditNumberOfCopies.Value = this._printDocument.PrinterSettings.Copies;
		}
		
		/// <summary>
		/// Saves first, which commits the current settings, then closes with Yes, a result distinct
		/// from Plot's OK and from Cancel.
		/// </summary>
		private void simpleButtonWindow_Click(object sender, EventArgs e)
		{
			this.simpleButtonSaveSettings_Click(null, null);
			base.DialogResult = System.Windows.Forms.DialogResult.Yes;
		}
		
		/// <summary>
		/// Reloading the offsets shows the values for the new centering state and enables or
		/// disables the offset boxes.
		/// </summary>
		private void checkEditCenterPlot_CheckedChanged(object sender, EventArgs e)
		{
			this._teighaPlotSettingsValidator.SetPlotCentered(this._teighaPlotSettings, this.checkEditCenterPlot.Checked);
			this.FillPlotOffsetValues();
			this.simpleButtonSaveSettings.Enabled = true;
		}
		
		/// <summary>
		/// Writes the choice only to the renderer; it reaches the database when the settings are
		/// saved.
		/// </summary>
		private void checkEditIncludeDrawingTitleInPlot_CheckedChanged(object sender, EventArgs e)
		{
			this.Renderer.IncludeDrawingTitleInPlot = this.checkEditIncludeDrawingTitleInPlot.Checked;
			this.simpleButtonSaveSettings.Enabled = true;
		}
		
		/// <summary>
		/// Checking the box selects fit to paper; unchecking it turns standard scale off, so the
		/// stored custom scale applies. Both the scale and offset groups are then reloaded from the
		/// settings.
		/// </summary>
		private void checkEditFitToPaper_CheckedChanged(object sender, EventArgs e)
		{
			if (this.checkEditFitToPaper.Checked)
			{
				this._teighaPlotSettingsValidator.SetStdScaleType(this._teighaPlotSettings, Teigha.DatabaseServices.StdScaleType.kScaleToFit);
			}
			else
			{
				this._teighaPlotSettingsValidator.SetUseStandardScale(this._teighaPlotSettings, false);
			}
			this.FillPlotScaleValues();
			this.FillPlotOffsetValues();
			this.simpleButtonSaveSettings.Enabled = true;
		}
		
		/// <summary>
		/// Switches both the print document and the plot settings to the chosen device, shows its
		/// status and rebuilds the paper list. The paper matching the settings' current media is
		/// reselected by its localized name. If that name is not offered, the printer's default
		/// paper is selected instead.
		/// </summary>
		private void comboBoxEditDevices_SelectedIndexChanged(object sender, EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			string printerName = this.comboBoxEditDevices.SelectedItem.ToString();
			this._printDocument.PrinterSettings.PrinterName = printerName;
			this.SetPlotConfigurationName(printerName);
			this.DisplayPrinterStatus(printerName);
			this.comboBoxEditPaperSize.Properties.Items.Clear();
			foreach (System.Drawing.Printing.PaperSize paperSize in this._printDocument.PrinterSettings.PaperSizes)
			{
				this.comboBoxEditPaperSize.Properties.Items.Add(paperSize.PaperName);
			}
			this.comboBoxEditPaperSize.Properties.Sorted = true;
			string localeMediaName = this._teighaPlotSettingsValidator.GetLocaleMediaName(this._teighaPlotSettings, this._teighaPlotSettings.CanonicalMediaName);
			// This selection raises comboBoxEditPaperSize_SelectedValueChanged, which writes the
			// paper to both the print document and the plot settings.
			this.comboBoxEditPaperSize.SelectedItem = localeMediaName;
			if (this.comboBoxEditPaperSize.SelectedItem == null)
			{
				this.comboBoxEditPaperSize.SelectedItem = this._printDocument.PrinterSettings.DefaultPageSettings.PaperSize.PaperName;
			}
			this.simpleButtonSaveSettings.Enabled = true;
		}
		
		/// <summary>
		/// Applies a chosen paper to both sides. The first PaperSize with exactly that name becomes
		/// the printer's default, and the name is mapped to a canonical media name for the plot
		/// settings. Offsets and scale are reloaded because they are read from the settings after
		/// the media change.
		/// </summary>
		private void comboBoxEditPaperSize_SelectedValueChanged(object sender, EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			string paperName = this.comboBoxEditPaperSize.SelectedItem.ToString();
			foreach (System.Drawing.Printing.PaperSize paperSize in this._printDocument.PrinterSettings.PaperSizes)
			{
				if (paperSize.PaperName.Equals(paperName))
				{
					this._printDocument.PrinterSettings.DefaultPageSettings.PaperSize = paperSize;
					break;
				}
			}
			// Falls back to the first canonical media name when none localizes to this paper name.
			string canonicalByLocaleMediaName = this.GetCanonicalByLocaleMediaName(paperName);
			this._teighaPlotSettingsValidator.SetCanonicalMediaName(this._teighaPlotSettings, canonicalByLocaleMediaName);
			this.FillPlotOffsetValues();
			this.FillPlotScaleValues();
			this.simpleButtonSaveSettings.Enabled = true;
		}
		
		/// <summary>
		/// Index 0 is Custom, which writes nothing and only reloads the controls. Any other entry
		/// is applied as a standard scale unless the settings already use exactly that scale. That
		/// early return also ends the re-entry caused by FillPlotScaleValues setting the selection.
		/// </summary>
		private void comboBoxEditPlotScale_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.comboBoxEditPlotScale.SelectedIndex != 0)
			{
				Teigha.DatabaseServices.StdScaleType stdScaleType = this._teighaPlotSettings.StdScaleType;
				Teigha.DatabaseServices.StdScaleType stdScaleType2 = this.StringToStdScaleType(this.comboBoxEditPlotScale.SelectedItem.ToString());
				if (this._teighaPlotSettings.UseStandardScale && stdScaleType == stdScaleType2)
				{
					return;
				}
				this._teighaPlotSettingsValidator.SetStdScaleType(this._teighaPlotSettings, stdScaleType2);
			}
			this.FillPlotScaleValues();
			this.FillPlotOffsetValues();
			this.simpleButtonSaveSettings.Enabled = true;
		}
		
		/// <summary>
		/// Switches paper units and rescales a custom scale, so the same paper-to-drawing ratio is
		/// kept. The numerator is multiplied by 25.4 or by 1/25.4, then the pair is normalized so
		/// the smaller side is 1. For example, 1 inch = 48 units switched to mm gives 25.4 : 48,
		/// which normalizes to 1 : 1.89.
		/// </summary>
		private void comboBoxEditPlotScalePaperUnit_SelectedValueChanged(object sender, EventArgs e)
		{
			Teigha.DatabaseServices.PlotPaperUnit plotPaperUnits = this._teighaPlotSettings.PlotPaperUnits;
			Teigha.DatabaseServices.PlotPaperUnit plotPaperUnit;
			double unitFactor;
			if (this.comboBoxEditPlotScalePaperUnit.SelectedItem.ToString() == "mm")
			{
				plotPaperUnit = Teigha.DatabaseServices.PlotPaperUnit.kMillimeters;
				unitFactor = 25.4;
			}
			else
			{
				plotPaperUnit = Teigha.DatabaseServices.PlotPaperUnit.kInches;
				unitFactor = 0.03937007874015748;
			}
			// Equal units return early, which also stops re-entry when FillPlotScaleValues
			// reselects the current unit.
			if (plotPaperUnits == plotPaperUnit)
			{
				return;
			}
			this._teighaPlotSettingsValidator.SetPlotPaperUnits(this._teighaPlotSettings, plotPaperUnit);
			if (!(this._teighaPlotSettings.UseStandardScale && this._teighaPlotSettings.StdScaleType == Teigha.DatabaseServices.StdScaleType.kScaleToFit))
			{
				double numerator = this._teighaPlotSettings.CustomPrintScale.Numerator * unitFactor;
				double denominator = this._teighaPlotSettings.CustomPrintScale.Denominator;
				// Dividing both sides by the smaller one keeps the ratio and leaves 1 on that
				// side.
				if (numerator < denominator)
				{
					denominator /= numerator;
					numerator /= numerator;
				}
				else
				{
					numerator /= denominator;
					denominator /= denominator;
				}
				Teigha.DatabaseServices.CustomScale customPrintScale = new Teigha.DatabaseServices.CustomScale(numerator, denominator);
				this._teighaPlotSettingsValidator.SetCustomPrintScale(this._teighaPlotSettings, customPrintScale);
			}
			this.FillPlotScaleValues();
			this.FillPlotOffsetValues();
			this.simpleButtonSaveSettings.Enabled = true;
		}

		/// <summary>
		/// Maps the combo text to a plot type, treating any unrecognised text as Window. It returns
		/// early when the type is unchanged, which also absorbs the re-entry from
		/// FillPlotAreaValues.
		/// </summary>
		private void comboBoxEditPlotType_SelectedIndexChanged(object sender, EventArgs e)
		{
			Teigha.DatabaseServices.PlotType plotType = this._teighaPlotSettings.PlotType;
			Teigha.DatabaseServices.PlotType plotType2;
			if (this.comboBoxEditPlotType.SelectedItem.ToString() == "Display")
			{
				plotType2 = Teigha.DatabaseServices.PlotType.kDisplay;
			}
			else if (this.comboBoxEditPlotType.SelectedItem.ToString() == "Extents")
			{
				plotType2 = Teigha.DatabaseServices.PlotType.kExtents;
			}
			else if (this.comboBoxEditPlotType.SelectedItem.ToString() == "Layout")
			{
				plotType2 = Teigha.DatabaseServices.PlotType.kLayout;
			}
			else
			{
				plotType2 = Teigha.DatabaseServices.PlotType.kWindow;
			}
			
			if (plotType == plotType2)
			{
				return;
			}
			
			// An all-zero window area is replaced with a unit square before switching to Window,
			// so a Window plot is never stored with an empty area.
			Extents2d extents2d = new Extents2d(0.0, 0.0, 0.0, 0.0);
			if (plotType2 == Teigha.DatabaseServices.PlotType.kWindow)
			{
				if (this._teighaPlotSettings.PlotWindowArea.IsEqualTo(extents2d))
				{
					Extents2d plotWindowArea = new Extents2d(0.0, 0.0, 1.0, 1.0);
                    this._teighaPlotSettingsValidator.SetPlotWindowArea(this._teighaPlotSettings, plotWindowArea);
				}
			}
			
			this._teighaPlotSettingsValidator.SetPlotType(this._teighaPlotSettings, plotType2);

			// Plotting the Layout resets the origin to 0,0 and turns standard scale off; the fit
			// and center controls for that case are disabled by the reloads below.
			if (plotType2 == Teigha.DatabaseServices.PlotType.kLayout)
			{
				Teigha.Geometry.Point2d origin = new Teigha.Geometry.Point2d(0.0, 0.0);
				this._teighaPlotSettingsValidator.SetPlotOrigin(this._teighaPlotSettings, origin);
				this._teighaPlotSettingsValidator.SetUseStandardScale(this._teighaPlotSettings, false);
			}
			this.simpleButtonWindow.Visible = (plotType2 == Teigha.DatabaseServices.PlotType.kWindow);
			this.FillPlotScaleValues();
			this.FillPlotOffsetValues();
			this.simpleButtonSaveSettings.Enabled = true;
		}
		
		/// <summary>
		/// Landscape sets the printer page to landscape and the plot rotation to 90 degrees, while
		/// Portrait sets 0 degrees. The offsets are reloaded because their axes swap with the
		/// rotation.
		/// </summary>
		private void radioGroupDrawingOrientation_EditValueChanged(object sender, EventArgs e)
		{
			this._printDocument.PrinterSettings.DefaultPageSettings.Landscape = (this.radioGroupDrawingOrientation.EditValue.ToString() == "Landscape");
			Teigha.DatabaseServices.PlotRotation plotRotation = (this.radioGroupDrawingOrientation.EditValue.ToString() == "Landscape") ? Teigha.DatabaseServices.PlotRotation.k90degrees : Teigha.DatabaseServices.PlotRotation.k0degrees;
			this._teighaPlotSettingsValidator.SetPlotRotation(this._teighaPlotSettings, plotRotation);
			this.FillPlotOffsetValues();
			this.FillPlotScaleValues();
			this.simpleButtonSaveSettings.Enabled = true;
		}
		
		/// <summary>
		/// The spin edit's range of 1 to 99 keeps the value within a short.
		/// </summary>
		private void spinEditNumberOfCopies_ValueChanged(object sender, EventArgs e)
		{
			this._printDocument.PrinterSettings.Copies = (short)this.spinEditNumberOfCopies.Value;
		}
		
		/// <summary>
		/// Reverses FillPlotOffsetValues. The shown offsets are converted to millimetres when in
		/// inches and swapped back for a 90 or 270 degree rotation, then stored as the plot origin.
		/// For example, X 1 and Y 2 in inches at 90 degrees store an origin of (50.8, 25.4).
		/// </summary>
		private void textEditPlotOffsetXOrY_Validated(object sender, EventArgs e)
		{
			double offsetX = (double)this.textEditPlotOffsetX.EditValue;
			double offsetY = (double)this.textEditPlotOffsetY.EditValue;
			if (this._teighaPlotSettings.PlotPaperUnits == Teigha.DatabaseServices.PlotPaperUnit.kInches)
			{
				double inchesToMm = 25.4;
				offsetX *= inchesToMm;
				offsetY *= inchesToMm;
			}
			Teigha.DatabaseServices.PlotRotation plotRotation = this._teighaPlotSettings.PlotRotation;
			Teigha.Geometry.Point2d origin;
			if (plotRotation == Teigha.DatabaseServices.PlotRotation.k90degrees || plotRotation == Teigha.DatabaseServices.PlotRotation.k270degrees)
			{
				origin = new Teigha.Geometry.Point2d(offsetY, offsetX);
			}
			else
			{
				origin = new Teigha.Geometry.Point2d(offsetX, offsetY);
			}
			this._teighaPlotSettingsValidator.SetPlotOrigin(this._teighaPlotSettings, origin);
			this.FillPlotOffsetValues();
			this.simpleButtonSaveSettings.Enabled = true;
		}

		/// <summary>
		/// Cancelling keeps focus in the box, so the Validated handler that applies the scale runs
		/// only for a positive value.
		/// </summary>
		private void textEditPlotScaleDrawing_Validating(object sender, CancelEventArgs e)
		{
			if ((double)this.textEditPlotScaleDrawing.EditValue <= 0.0)
			{
				System.Windows.Forms.MessageBox.Show("Please enter a positive real or fractional number.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				e.Cancel = true;
			}
		}
		
		private void textEditPlotScalePaper_Validating(object sender, CancelEventArgs e)
		{
			if ((double)this.textEditPlotScalePaper.EditValue <= 0.0)
			{
				System.Windows.Forms.MessageBox.Show("Please enter a positive real or fractional number.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				e.Cancel = true;
			}
		}
		
		/// <summary>
		/// Applies the paper and drawing values as a scale. An exact standard ratio is stored as
		/// that standard scale, and anything else as a custom scale. For example, 1 and 100 select
		/// k1_100, while 3 and 7 store CustomScale(3, 7).
		/// </summary>
		private void textEditPlotScalePaperOrDrawing_Validated(object sender, EventArgs e)
		{
			double numerator = (double)this.textEditPlotScalePaper.EditValue;
			double denominator = (double)this.textEditPlotScaleDrawing.EditValue;
			Teigha.DatabaseServices.StdScaleType stdScaleType = this.CustomPrintScaleToStdScaleType(numerator, denominator);
			if (stdScaleType != Teigha.DatabaseServices.StdScaleType.kScaleToFit)
			{
				this._teighaPlotSettingsValidator.SetStdScaleType(this._teighaPlotSettings, stdScaleType);
			}
			else
			{
				Teigha.DatabaseServices.CustomScale customPrintScale = new Teigha.DatabaseServices.CustomScale(numerator, denominator);
				this._teighaPlotSettingsValidator.SetCustomPrintScale(this._teighaPlotSettings, customPrintScale);
			}
			this.FillPlotScaleValues();
			this.FillPlotOffsetValues();
			this.simpleButtonSaveSettings.Enabled = true;
		}
		
		/// <summary>
		/// Disposes the component container, if one exists, when the form is disposed from code,
		/// then lets the base form release the controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Creates, places and wires up every control. The copy count's range of 1 to 99 and the
		/// numeric masks on the scale and offset boxes are set here.
		/// </summary>
		private void InitializeComponent()
		{
			this.simpleButtonPrint = new DevExpress.XtraEditors.SimpleButton();
			this.groupControlPrinter = new DevExpress.XtraEditors.GroupControl();
			this.labelControlCommentText = new DevExpress.XtraEditors.LabelControl();
			this.labelControlLocationText = new DevExpress.XtraEditors.LabelControl();
			this.labelControlStatusText = new DevExpress.XtraEditors.LabelControl();
			this.simpleButtonPrinterProperties = new DevExpress.XtraEditors.SimpleButton();
			this.labelControlComment = new DevExpress.XtraEditors.LabelControl();
			this.labelControlLocation = new DevExpress.XtraEditors.LabelControl();
			this.labelControlStatus = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxEditDevices = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelControlName = new DevExpress.XtraEditors.LabelControl();
			this.groupControlPlotArea = new DevExpress.XtraEditors.GroupControl();
			this.simpleButtonWindow = new DevExpress.XtraEditors.SimpleButton();
			this.labelWhatToPlot = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxEditPlotType = new DevExpress.XtraEditors.ComboBoxEdit();
			this.groupControlDrawingOrientation = new DevExpress.XtraEditors.GroupControl();
			this.radioGroupDrawingOrientation = new DevExpress.XtraEditors.RadioGroup();
			this.groupControlPaperSize = new DevExpress.XtraEditors.GroupControl();
			this.comboBoxEditPaperSize = new DevExpress.XtraEditors.ComboBoxEdit();
			this.groupControlPlotScale = new DevExpress.XtraEditors.GroupControl();
			this.labelControlPlotScaleDrawingUnit = new DevExpress.XtraEditors.LabelControl();
			this.labelControlPlotScaleEqual = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxEditPlotScalePaperUnit = new DevExpress.XtraEditors.ComboBoxEdit();
			this.textEditPlotScaleDrawing = new DevExpress.XtraEditors.TextEdit();
			this.textEditPlotScalePaper = new DevExpress.XtraEditors.TextEdit();
			this.labelControlScale = new DevExpress.XtraEditors.LabelControl();
			this.comboBoxEditPlotScale = new DevExpress.XtraEditors.ComboBoxEdit();
			this.checkEditFitToPaper = new DevExpress.XtraEditors.CheckEdit();
			this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
			this.groupControlPlotOffset = new DevExpress.XtraEditors.GroupControl();
			this.labelControlPlotOffsetYUnit = new DevExpress.XtraEditors.LabelControl();
			this.labelControlPlotOffsetXUnit = new DevExpress.XtraEditors.LabelControl();
			this.checkEditCenterPlot = new DevExpress.XtraEditors.CheckEdit();
			this.labelControlPlotOffsetY = new DevExpress.XtraEditors.LabelControl();
			this.textEditPlotOffsetY = new DevExpress.XtraEditors.TextEdit();
			this.labelControlPlotOffsetX = new DevExpress.XtraEditors.LabelControl();
			this.textEditPlotOffsetX = new DevExpress.XtraEditors.TextEdit();
			this.simpleButtonSaveSettings = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonPreview = new DevExpress.XtraEditors.SimpleButton();
			this.groupControlNumberOfCopies = new DevExpress.XtraEditors.GroupControl();
			this.spinEditNumberOfCopies = new DevExpress.XtraEditors.SpinEdit();
			this.groupControlDrawingTitle = new DevExpress.XtraEditors.GroupControl();
			this.checkEditIncludeDrawingTitleInPlot = new DevExpress.XtraEditors.CheckEdit();
			this.groupControlPrinter.BeginInit();
			this.groupControlPrinter.SuspendLayout();
			this.comboBoxEditDevices.Properties.BeginInit();
			this.groupControlPlotArea.BeginInit();
			this.groupControlPlotArea.SuspendLayout();
			this.comboBoxEditPlotType.Properties.BeginInit();
			this.groupControlDrawingOrientation.BeginInit();
			this.groupControlDrawingOrientation.SuspendLayout();
			this.radioGroupDrawingOrientation.Properties.BeginInit();
			this.groupControlPaperSize.BeginInit();
			this.groupControlPaperSize.SuspendLayout();
			this.comboBoxEditPaperSize.Properties.BeginInit();
			this.groupControlPlotScale.BeginInit();
			this.groupControlPlotScale.SuspendLayout();
			this.comboBoxEditPlotScalePaperUnit.Properties.BeginInit();
			this.textEditPlotScaleDrawing.Properties.BeginInit();
			this.textEditPlotScalePaper.Properties.BeginInit();
			this.comboBoxEditPlotScale.Properties.BeginInit();
			this.checkEditFitToPaper.Properties.BeginInit();
			this.groupControlPlotOffset.BeginInit();
			this.groupControlPlotOffset.SuspendLayout();
			this.checkEditCenterPlot.Properties.BeginInit();
			this.textEditPlotOffsetY.Properties.BeginInit();
			this.textEditPlotOffsetX.Properties.BeginInit();
			this.groupControlNumberOfCopies.BeginInit();
			this.groupControlNumberOfCopies.SuspendLayout();
			this.spinEditNumberOfCopies.Properties.BeginInit();
			this.groupControlDrawingTitle.BeginInit();
			this.groupControlDrawingTitle.SuspendLayout();
			this.checkEditIncludeDrawingTitleInPlot.Properties.BeginInit();
			base.SuspendLayout();
            // 
            // simpleButtonPrint
            // 
			this.simpleButtonPrint.Location = new System.Drawing.Point(271, 520);
			this.simpleButtonPrint.Name = "simpleButtonPrint";
			this.simpleButtonPrint.Size = new System.Drawing.Size(100, 23);
			this.simpleButtonPrint.TabIndex = 19;
			this.simpleButtonPrint.Text = "Plot";
			this.simpleButtonPrint.ToolTip = "Print/plots the drawing.";
			this.simpleButtonPrint.Click += new System.EventHandler(this.simpleButtonPrint_Click);
            // 
            // groupControlPrinter
            // 
            this.groupControlPrinter.Controls.Add(this.labelControlCommentText);
			this.groupControlPrinter.Controls.Add(this.labelControlLocationText);
			this.groupControlPrinter.Controls.Add(this.labelControlStatusText);
			this.groupControlPrinter.Controls.Add(this.simpleButtonPrinterProperties);
			this.groupControlPrinter.Controls.Add(this.labelControlComment);
			this.groupControlPrinter.Controls.Add(this.labelControlLocation);
			this.groupControlPrinter.Controls.Add(this.labelControlStatus);
			this.groupControlPrinter.Controls.Add(this.comboBoxEditDevices);
			this.groupControlPrinter.Controls.Add(this.labelControlName);
			this.groupControlPrinter.Location = new System.Drawing.Point(12, 10);
			this.groupControlPrinter.Name = "groupControlPrinter";
			this.groupControlPrinter.Size = new System.Drawing.Size(470, 120);
			this.groupControlPrinter.TabIndex = 1;
			this.groupControlPrinter.Text = "Printer/plotter";
            // 
            // labelControlCommentText
            // 
            this.labelControlCommentText.Location = new System.Drawing.Point(78, 97);
			this.labelControlCommentText.Name = "labelControlCommentText";
			this.labelControlCommentText.Size = new System.Drawing.Size(68, 13);
			this.labelControlCommentText.TabIndex = 18;
			this.labelControlCommentText.Text = "Comment text";
            // 
            // labelControlLocationText
            // 
            this.labelControlLocationText.Location = new System.Drawing.Point(78, 77);
			this.labelControlLocationText.Name = "labelControlLocationText";
			this.labelControlLocationText.Size = new System.Drawing.Size(63, 13);
			this.labelControlLocationText.TabIndex = 17;
			this.labelControlLocationText.Text = "Location text";
            // 
            // labelControlStatusText
            // 
            this.labelControlStatusText.Location = new System.Drawing.Point(78, 57);
			this.labelControlStatusText.Name = "labelControlStatusText";
			this.labelControlStatusText.Size = new System.Drawing.Size(54, 13);
			this.labelControlStatusText.TabIndex = 16;
			this.labelControlStatusText.Text = "Status text";
            // 
            // simpleButtonPrinterProperties
            // 
            this.simpleButtonPrinterProperties.Location = new System.Drawing.Point(360, 26);
			this.simpleButtonPrinterProperties.Name = "simpleButtonPrinterProperties";
			this.simpleButtonPrinterProperties.Size = new System.Drawing.Size(96, 23);
			this.simpleButtonPrinterProperties.TabIndex = 2;
			this.simpleButtonPrinterProperties.Text = "Properties...";
			this.simpleButtonPrinterProperties.ToolTip = "Displays the printer/plotter properties dialog.";
			this.simpleButtonPrinterProperties.Click += new System.EventHandler(this.simpleButtonPrinterProperties_Click);
            // 
            // labelControlComment
            // 
            this.labelControlComment.Location = new System.Drawing.Point(12, 97);
			this.labelControlComment.Name = "labelControlComment";
			this.labelControlComment.Size = new System.Drawing.Size(49, 13);
			this.labelControlComment.TabIndex = 4;
			this.labelControlComment.Text = "Comment:";
            // 
            // labelControlLocation
            // 
            this.labelControlLocation.Location = new System.Drawing.Point(12, 77);
			this.labelControlLocation.Name = "labelControlLocation";
			this.labelControlLocation.Size = new System.Drawing.Size(44, 13);
			this.labelControlLocation.TabIndex = 3;
			this.labelControlLocation.Text = "Location:";
            // 
            // labelControlStatus
            // 
            this.labelControlStatus.Location = new System.Drawing.Point(12, 57);
			this.labelControlStatus.Name = "labelControlStatus";
			this.labelControlStatus.Size = new System.Drawing.Size(35, 13);
			this.labelControlStatus.TabIndex = 2;
			this.labelControlStatus.Text = "Status:";
            // 
            // comboBoxEditDevices
            // 
            this.comboBoxEditDevices.Location = new System.Drawing.Point(78, 28);
			this.comboBoxEditDevices.Name = "comboBoxEditDevices";
			this.comboBoxEditDevices.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEditDevices.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxEditDevices.Size = new System.Drawing.Size(272, 20);
			this.comboBoxEditDevices.TabIndex = 1;
			this.comboBoxEditDevices.ToolTip = "Lists the available printers/plotters.";
			this.comboBoxEditDevices.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditDevices_SelectedIndexChanged);
            // 
            // labelControlName
            // 
            this.labelControlName.Location = new System.Drawing.Point(12, 32);
			this.labelControlName.Name = "labelControlName";
			this.labelControlName.Size = new System.Drawing.Size(31, 13);
			this.labelControlName.TabIndex = 0;
			this.labelControlName.Text = "Name:";
            // 
            // groupControlPlotArea
            // 
            this.groupControlPlotArea.Controls.Add(this.simpleButtonWindow);
			this.groupControlPlotArea.Controls.Add(this.labelWhatToPlot);
			this.groupControlPlotArea.Controls.Add(this.comboBoxEditPlotType);
			this.groupControlPlotArea.Location = new System.Drawing.Point(12, 325);
			this.groupControlPlotArea.Name = "groupControlPlotArea";
			this.groupControlPlotArea.Size = new System.Drawing.Size(260, 75);
			this.groupControlPlotArea.TabIndex = 4;
			this.groupControlPlotArea.Text = "Plot area";
            // 
            // simpleButtonWindow
            // 
            this.simpleButtonWindow.Location = new System.Drawing.Point(145, 42);
			this.simpleButtonWindow.Name = "simpleButtonWindow";
			this.simpleButtonWindow.Size = new System.Drawing.Size(100, 23);
			this.simpleButtonWindow.TabIndex = 8;
			this.simpleButtonWindow.Text = "Window<";
			this.simpleButtonWindow.ToolTip = "Click the Window button to use the pointing device to specify the two corners of " +
    "the area to be plotted.";
			this.simpleButtonWindow.Click += new System.EventHandler(this.simpleButtonWindow_Click);
            // 
            // labelWhatToPlot
            // 
            this.labelWhatToPlot.Location = new System.Drawing.Point(12, 26);
			this.labelWhatToPlot.Name = "labelWhatToPlot";
			this.labelWhatToPlot.Size = new System.Drawing.Size(64, 13);
			this.labelWhatToPlot.TabIndex = 1;
			this.labelWhatToPlot.Text = "What to plot:";
            // 
            // comboBoxEditPlotType
            // 
            this.comboBoxEditPlotType.Location = new System.Drawing.Point(12, 44);
			this.comboBoxEditPlotType.Name = "comboBoxEditPlotType";
			this.comboBoxEditPlotType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEditPlotType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxEditPlotType.Size = new System.Drawing.Size(103, 20);
			this.comboBoxEditPlotType.TabIndex = 7;
			this.comboBoxEditPlotType.ToolTip = "Specifies the portion of the drawing to be plotted.";
			this.comboBoxEditPlotType.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditPlotType_SelectedIndexChanged);
            // 
            // groupControlDrawingOrientation
            // 
            this.groupControlDrawingOrientation.Controls.Add(this.radioGroupDrawingOrientation);
			this.groupControlDrawingOrientation.Location = new System.Drawing.Point(12, 220);
			this.groupControlDrawingOrientation.Name = "groupControlDrawingOrientation";
			this.groupControlDrawingOrientation.Size = new System.Drawing.Size(130, 90);
			this.groupControlDrawingOrientation.TabIndex = 7;
			this.groupControlDrawingOrientation.Text = "Drawing orientation";
            // 
            // radioGroupDrawingOrientation
            // 
            this.radioGroupDrawingOrientation.EditValue = "";
			this.radioGroupDrawingOrientation.Location = new System.Drawing.Point(12, 25);
			this.radioGroupDrawingOrientation.Name = "radioGroupDrawingOrientation";
			this.radioGroupDrawingOrientation.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.radioGroupDrawingOrientation.Properties.Appearance.Options.UseBackColor = true;
			this.radioGroupDrawingOrientation.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.radioGroupDrawingOrientation.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
			new DevExpress.XtraEditors.Controls.RadioGroupItem("Portrait", "Portrait"),
			new DevExpress.XtraEditors.Controls.RadioGroupItem("Landscape", "Landscape")});
			this.radioGroupDrawingOrientation.Size = new System.Drawing.Size(103, 59);
			this.radioGroupDrawingOrientation.TabIndex = 4;
			this.radioGroupDrawingOrientation.ToolTip = "Specifies the orientation of the drawing on the paper for printers/plotters.";
			this.radioGroupDrawingOrientation.EditValueChanged += new System.EventHandler(this.radioGroupDrawingOrientation_EditValueChanged);
            // 
            // groupControlPaperSize
            // 
            this.groupControlPaperSize.Controls.Add(this.comboBoxEditPaperSize);
			this.groupControlPaperSize.Location = new System.Drawing.Point(12, 145);
			this.groupControlPaperSize.Name = "groupControlPaperSize";
			this.groupControlPaperSize.Size = new System.Drawing.Size(470, 60);
			this.groupControlPaperSize.TabIndex = 10;
			this.groupControlPaperSize.Text = "Paper size";
            // 
            // comboBoxEditPaperSize
            // 
            this.comboBoxEditPaperSize.Location = new System.Drawing.Point(12, 28);
			this.comboBoxEditPaperSize.Name = "comboBoxEditPaperSize";
			this.comboBoxEditPaperSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEditPaperSize.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxEditPaperSize.Size = new System.Drawing.Size(444, 20);
			this.comboBoxEditPaperSize.TabIndex = 3;
			this.comboBoxEditPaperSize.ToolTip = "Lists the standard paper sizes that are available for the selected printer/plotter" +
    ".";
			this.comboBoxEditPaperSize.SelectedValueChanged += new System.EventHandler(this.comboBoxEditPaperSize_SelectedValueChanged);
            // 
            // groupControlPlotScale
            // 
            this.groupControlPlotScale.Controls.Add(this.labelControlPlotScaleDrawingUnit);
			this.groupControlPlotScale.Controls.Add(this.labelControlPlotScaleEqual);
			this.groupControlPlotScale.Controls.Add(this.comboBoxEditPlotScalePaperUnit);
			this.groupControlPlotScale.Controls.Add(this.textEditPlotScaleDrawing);
			this.groupControlPlotScale.Controls.Add(this.textEditPlotScalePaper);
			this.groupControlPlotScale.Controls.Add(this.labelControlScale);
			this.groupControlPlotScale.Controls.Add(this.comboBoxEditPlotScale);
			this.groupControlPlotScale.Controls.Add(this.checkEditFitToPaper);
			this.groupControlPlotScale.Location = new System.Drawing.Point(282, 325);
			this.groupControlPlotScale.Name = "groupControlPlotScale";
			this.groupControlPlotScale.Size = new System.Drawing.Size(200, 180);
			this.groupControlPlotScale.TabIndex = 12;
			this.groupControlPlotScale.Text = "Plot scale";
            // 
            // labelControlPlotScaleDrawingUnit
            // 
            this.labelControlPlotScaleDrawingUnit.Location = new System.Drawing.Point(120, 123);
			this.labelControlPlotScaleDrawingUnit.Name = "labelControlPlotScaleDrawingUnit";
			this.labelControlPlotScaleDrawingUnit.Size = new System.Drawing.Size(23, 13);
			this.labelControlPlotScaleDrawingUnit.TabIndex = 9;
			this.labelControlPlotScaleDrawingUnit.Text = "units";
            // 
            // labelControlPlotScaleEqual
            // 
            this.labelControlPlotScaleEqual.Location = new System.Drawing.Point(179, 99);
			this.labelControlPlotScaleEqual.Name = "labelControlPlotScaleEqual";
			this.labelControlPlotScaleEqual.Size = new System.Drawing.Size(8, 13);
			this.labelControlPlotScaleEqual.TabIndex = 8;
			this.labelControlPlotScaleEqual.Text = "=";
            // 
            // comboBoxEditPlotScalePaperUnit
            // 
            this.comboBoxEditPlotScalePaperUnit.Location = new System.Drawing.Point(117, 95);
			this.comboBoxEditPlotScalePaperUnit.Name = "comboBoxEditPlotScalePaperUnit";
			this.comboBoxEditPlotScalePaperUnit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEditPlotScalePaperUnit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxEditPlotScalePaperUnit.Size = new System.Drawing.Size(55, 20);
			this.comboBoxEditPlotScalePaperUnit.TabIndex = 15;
			this.comboBoxEditPlotScalePaperUnit.ToolTip = "Specifies mm or inches for display of units.\r\n\r\nThe default is based on the paper" +
    " size and changes\r\neach time a new paper size is selected.";
			this.comboBoxEditPlotScalePaperUnit.SelectedValueChanged += new System.EventHandler(this.comboBoxEditPlotScalePaperUnit_SelectedValueChanged);
            // 
            // textEditPlotScaleDrawing
            // 
            this.textEditPlotScaleDrawing.Location = new System.Drawing.Point(52, 120);
			this.textEditPlotScaleDrawing.Name = "textEditPlotScaleDrawing";
			this.textEditPlotScaleDrawing.Properties.DisplayFormat.FormatString = "0.##";
			this.textEditPlotScaleDrawing.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
			this.textEditPlotScaleDrawing.Properties.Mask.EditMask = "n2";
			this.textEditPlotScaleDrawing.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
			this.textEditPlotScaleDrawing.Size = new System.Drawing.Size(60, 20);
			this.textEditPlotScaleDrawing.TabIndex = 16;
			this.textEditPlotScaleDrawing.ToolTip = "Specifies the number of units equal to the number of specified millimeters or inc" +
    "hes.";
			this.textEditPlotScaleDrawing.Validating += new System.ComponentModel.CancelEventHandler(this.textEditPlotScaleDrawing_Validating);
			this.textEditPlotScaleDrawing.Validated += new System.EventHandler(this.textEditPlotScalePaperOrDrawing_Validated);
            // 
            // textEditPlotScalePaper
            // 
            this.textEditPlotScalePaper.Location = new System.Drawing.Point(52, 95);
			this.textEditPlotScalePaper.Name = "textEditPlotScalePaper";
			this.textEditPlotScalePaper.Properties.DisplayFormat.FormatString = "0.##";
			this.textEditPlotScalePaper.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
			this.textEditPlotScalePaper.Properties.Mask.EditMask = "n2";
			this.textEditPlotScalePaper.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
			this.textEditPlotScalePaper.Size = new System.Drawing.Size(60, 20);
			this.textEditPlotScalePaper.TabIndex = 14;
			this.textEditPlotScalePaper.ToolTip = "Specifies the number of millimeters or inches equal to the specified number of un" +
    "its.";
			this.textEditPlotScalePaper.Validating += new System.ComponentModel.CancelEventHandler(this.textEditPlotScalePaper_Validating);
			this.textEditPlotScalePaper.Validated += new System.EventHandler(this.textEditPlotScalePaperOrDrawing_Validated);
            // 
            // labelControlScale
            // 
            this.labelControlScale.Location = new System.Drawing.Point(12, 73);
			this.labelControlScale.Name = "labelControlScale";
			this.labelControlScale.Size = new System.Drawing.Size(29, 13);
			this.labelControlScale.TabIndex = 2;
			this.labelControlScale.Text = "Scale:";
            // 
            // comboBoxEditPlotScale
            // 
            this.comboBoxEditPlotScale.Location = new System.Drawing.Point(52, 70);
			this.comboBoxEditPlotScale.Name = "comboBoxEditPlotScale";
			this.comboBoxEditPlotScale.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.comboBoxEditPlotScale.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxEditPlotScale.Size = new System.Drawing.Size(120, 20);
			this.comboBoxEditPlotScale.TabIndex = 13;
			this.comboBoxEditPlotScale.ToolTip = "Defines the exact scale for the plot. Custom defines a user-defined scale. \r\n\r\nYou can create a custom scale by entering the number of millimeters\r\n(or inches) equal to the number of drawing units.";
			this.comboBoxEditPlotScale.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditPlotScale_SelectedIndexChanged);
            // 
            // checkEditFitToPaper
            // 
            this.checkEditFitToPaper.Location = new System.Drawing.Point(8, 35);
			this.checkEditFitToPaper.Name = "checkEditFitToPaper";
			this.checkEditFitToPaper.Properties.Caption = "Fit to paper";
			this.checkEditFitToPaper.Size = new System.Drawing.Size(79, 19);
			this.checkEditFitToPaper.TabIndex = 12;
			this.checkEditFitToPaper.ToolTip = "Scales the plot to fit within the selected paper size.";
			this.checkEditFitToPaper.CheckedChanged += new System.EventHandler(this.checkEditFitToPaper_CheckedChanged);
            // 
            // simpleButtonCancel
            // 
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.simpleButtonCancel.Location = new System.Drawing.Point(381, 520);
			this.simpleButtonCancel.Name = "simpleButtonCancel";
			this.simpleButtonCancel.Size = new System.Drawing.Size(100, 23);
			this.simpleButtonCancel.TabIndex = 20;
			this.simpleButtonCancel.Text = "Cancel";
			this.simpleButtonCancel.ToolTip = "Cancels the plot dialog.";
            // 
            // groupControlPlotOffset
            // 
            this.groupControlPlotOffset.Controls.Add(this.labelControlPlotOffsetYUnit);
			this.groupControlPlotOffset.Controls.Add(this.labelControlPlotOffsetXUnit);
			this.groupControlPlotOffset.Controls.Add(this.checkEditCenterPlot);
			this.groupControlPlotOffset.Controls.Add(this.labelControlPlotOffsetY);
			this.groupControlPlotOffset.Controls.Add(this.textEditPlotOffsetY);
			this.groupControlPlotOffset.Controls.Add(this.labelControlPlotOffsetX);
			this.groupControlPlotOffset.Controls.Add(this.textEditPlotOffsetX);
			this.groupControlPlotOffset.Location = new System.Drawing.Point(12, 415);
			this.groupControlPlotOffset.Name = "groupControlPlotOffset";
			this.groupControlPlotOffset.Size = new System.Drawing.Size(260, 90);
			this.groupControlPlotOffset.TabIndex = 15;
			this.groupControlPlotOffset.Text = "Plot offset (origin set to printable area)";
            // 
            // labelControlPlotOffsetYUnit
            // 
            this.labelControlPlotOffsetYUnit.Location = new System.Drawing.Point(115, 60);
			this.labelControlPlotOffsetYUnit.Name = "labelControlPlotOffsetYUnit";
			this.labelControlPlotOffsetYUnit.Size = new System.Drawing.Size(30, 13);
			this.labelControlPlotOffsetYUnit.TabIndex = 11;
			this.labelControlPlotOffsetYUnit.Text = "inches";
            // 
            // labelControlPlotOffsetXUnit
            // 
            this.labelControlPlotOffsetXUnit.Location = new System.Drawing.Point(115, 35);
			this.labelControlPlotOffsetXUnit.Name = "labelControlPlotOffsetXUnit";
			this.labelControlPlotOffsetXUnit.Size = new System.Drawing.Size(30, 13);
			this.labelControlPlotOffsetXUnit.TabIndex = 10;
			this.labelControlPlotOffsetXUnit.Text = "inches";
            // 
            // checkEditCenterPlot
            // 
            this.checkEditCenterPlot.Location = new System.Drawing.Point(155, 45);
			this.checkEditCenterPlot.Name = "checkEditCenterPlot";
			this.checkEditCenterPlot.Properties.Caption = "Center the plot";
			this.checkEditCenterPlot.Size = new System.Drawing.Size(100, 19);
			this.checkEditCenterPlot.TabIndex = 11;
			this.checkEditCenterPlot.ToolTip = "Automatically calculates the X and Y offset values to center the plot on the pape" +
    "r.";
			this.checkEditCenterPlot.CheckedChanged += new System.EventHandler(this.checkEditCenterPlot_CheckedChanged);
            // 
            // labelControlPlotOffsetY
            // 
            this.labelControlPlotOffsetY.Location = new System.Drawing.Point(12, 60);
			this.labelControlPlotOffsetY.Name = "labelControlPlotOffsetY";
			this.labelControlPlotOffsetY.Size = new System.Drawing.Size(10, 13);
			this.labelControlPlotOffsetY.TabIndex = 8;
			this.labelControlPlotOffsetY.Text = "Y:";
            // 
            // textEditPlotOffsetY
            // 
            this.textEditPlotOffsetY.Location = new System.Drawing.Point(30, 57);
			this.textEditPlotOffsetY.Name = "textEditPlotOffsetY";
			this.textEditPlotOffsetY.Properties.DisplayFormat.FormatString = "0.##";
			this.textEditPlotOffsetY.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
			this.textEditPlotOffsetY.Properties.Mask.EditMask = "n2";
			this.textEditPlotOffsetY.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
			this.textEditPlotOffsetY.Size = new System.Drawing.Size(80, 20);
			this.textEditPlotOffsetY.TabIndex = 10;
			this.textEditPlotOffsetY.ToolTip = "Specifies the plot origin in the Y direction.";
			this.textEditPlotOffsetY.Validated += new System.EventHandler(this.textEditPlotOffsetXOrY_Validated);
            // 
            // labelControlPlotOffsetX
            // 
            this.labelControlPlotOffsetX.Location = new System.Drawing.Point(12, 35);
			this.labelControlPlotOffsetX.Name = "labelControlPlotOffsetX";
			this.labelControlPlotOffsetX.Size = new System.Drawing.Size(10, 13);
			this.labelControlPlotOffsetX.TabIndex = 6;
			this.labelControlPlotOffsetX.Text = "X:";
            // 
            // textEditPlotOffsetX
            // 
            this.textEditPlotOffsetX.Location = new System.Drawing.Point(30, 32);
			this.textEditPlotOffsetX.Name = "textEditPlotOffsetX";
			this.textEditPlotOffsetX.Properties.DisplayFormat.FormatString = "0.##";
			this.textEditPlotOffsetX.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
			this.textEditPlotOffsetX.Properties.Mask.EditMask = "n2";
			this.textEditPlotOffsetX.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
			this.textEditPlotOffsetX.Size = new System.Drawing.Size(80, 20);
			this.textEditPlotOffsetX.TabIndex = 9;
			this.textEditPlotOffsetX.ToolTip = "Specifies the plot origin in the X direction.";
			this.textEditPlotOffsetX.Validated += new System.EventHandler(this.textEditPlotOffsetXOrY_Validated);
            // 
            // simpleButtonSaveSettings
            // 
            this.simpleButtonSaveSettings.Location = new System.Drawing.Point(161, 520);
			this.simpleButtonSaveSettings.Name = "simpleButtonSaveSettings";
			this.simpleButtonSaveSettings.Size = new System.Drawing.Size(100, 23);
			this.simpleButtonSaveSettings.TabIndex = 18;
			this.simpleButtonSaveSettings.Text = "Save Settings";
			this.simpleButtonSaveSettings.ToolTip = "Saves the current plot settings.";
			this.simpleButtonSaveSettings.Click += new System.EventHandler(this.simpleButtonSaveSettings_Click);
            // 
            // simpleButtonPreview
            // 
            this.simpleButtonPreview.Location = new System.Drawing.Point(12, 520);
			this.simpleButtonPreview.Name = "simpleButtonPreview";
			this.simpleButtonPreview.Size = new System.Drawing.Size(100, 23);
			this.simpleButtonPreview.TabIndex = 17;
			this.simpleButtonPreview.Text = "Preview...";
			this.simpleButtonPreview.ToolTip = "Displays the drawing as it will appear when printed/plotted on paper.";
			this.simpleButtonPreview.Click += new System.EventHandler(this.simpleButtonPreview_Click);
            // 
            // groupControlNumberOfCopies
            // 
            this.groupControlNumberOfCopies.Controls.Add(this.spinEditNumberOfCopies);
			this.groupControlNumberOfCopies.Location = new System.Drawing.Point(352, 220);
			this.groupControlNumberOfCopies.Name = "groupControlNumberOfCopies";
			this.groupControlNumberOfCopies.Size = new System.Drawing.Size(130, 90);
			this.groupControlNumberOfCopies.TabIndex = 19;
			this.groupControlNumberOfCopies.Text = "Number of copies";
            // 
            // spinEditNumberOfCopies
            // 
            this.spinEditNumberOfCopies.EditValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spinEditNumberOfCopies.Location = new System.Drawing.Point(29, 45);
			this.spinEditNumberOfCopies.Name = "spinEditNumberOfCopies";
			this.spinEditNumberOfCopies.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditNumberOfCopies.Properties.IsFloatValue = false;
			this.spinEditNumberOfCopies.Properties.Mask.EditMask = "N00";
			this.spinEditNumberOfCopies.Properties.MaxValue = new decimal(new int[] {
			99,
			0,
			0,
			0});
			this.spinEditNumberOfCopies.Properties.MinValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.spinEditNumberOfCopies.Size = new System.Drawing.Size(70, 20);
			this.spinEditNumberOfCopies.TabIndex = 6;
			this.spinEditNumberOfCopies.ToolTip = "Specifies the number of copies to plot.";
			this.spinEditNumberOfCopies.ValueChanged += new System.EventHandler(this.spinEditNumberOfCopies_ValueChanged);
            // 
            // groupControlDrawingTitle
            // 
            this.groupControlDrawingTitle.Controls.Add(this.checkEditIncludeDrawingTitleInPlot);
			this.groupControlDrawingTitle.Location = new System.Drawing.Point(157, 220);
			this.groupControlDrawingTitle.Name = "groupControlDrawingTitle";
			this.groupControlDrawingTitle.Size = new System.Drawing.Size(180, 90);
			this.groupControlDrawingTitle.TabIndex = 20;
			this.groupControlDrawingTitle.Text = "Drawing title";
            // 
            // checkEditIncludeDrawingTitleInPlot
            // 
            this.checkEditIncludeDrawingTitleInPlot.Location = new System.Drawing.Point(16, 45);
			this.checkEditIncludeDrawingTitleInPlot.Name = "checkEditIncludeDrawingTitleInPlot";
			this.checkEditIncludeDrawingTitleInPlot.Properties.Caption = "Include drawing title in plot";
			this.checkEditIncludeDrawingTitleInPlot.Size = new System.Drawing.Size(160, 19);
			this.checkEditIncludeDrawingTitleInPlot.TabIndex = 5;
			this.checkEditIncludeDrawingTitleInPlot.ToolTip = "Specifies whether the drawing title shall be included in the plot.";
			this.checkEditIncludeDrawingTitleInPlot.CheckedChanged += new System.EventHandler(this.checkEditIncludeDrawingTitleInPlot_CheckedChanged);
            // 
            // CadPlotDialog
            // 
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(494, 562);
			base.Controls.Add(this.groupControlDrawingTitle);
			base.Controls.Add(this.groupControlNumberOfCopies);
			base.Controls.Add(this.simpleButtonPreview);
			base.Controls.Add(this.simpleButtonSaveSettings);
			base.Controls.Add(this.groupControlPlotOffset);
			base.Controls.Add(this.groupControlPlotScale);
			base.Controls.Add(this.groupControlPaperSize);
			base.Controls.Add(this.groupControlDrawingOrientation);
			base.Controls.Add(this.groupControlPlotArea);
			base.Controls.Add(this.groupControlPrinter);
			base.Controls.Add(this.simpleButtonPrint);
			base.Controls.Add(this.simpleButtonCancel);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "CadPlotDialog";
			this.Text = "Plot";
			this.groupControlPrinter.EndInit();
			this.groupControlPrinter.ResumeLayout(false);
			this.groupControlPrinter.PerformLayout();
			this.comboBoxEditDevices.Properties.EndInit();
			this.groupControlPlotArea.EndInit();
			this.groupControlPlotArea.ResumeLayout(false);
			this.groupControlPlotArea.PerformLayout();
			this.comboBoxEditPlotType.Properties.EndInit();
			this.groupControlDrawingOrientation.EndInit();
			this.groupControlDrawingOrientation.ResumeLayout(false);
			this.radioGroupDrawingOrientation.Properties.EndInit();
			this.groupControlPaperSize.EndInit();
			this.groupControlPaperSize.ResumeLayout(false);
			this.comboBoxEditPaperSize.Properties.EndInit();
			this.groupControlPlotScale.EndInit();
			this.groupControlPlotScale.ResumeLayout(false);
			this.groupControlPlotScale.PerformLayout();
			this.comboBoxEditPlotScalePaperUnit.Properties.EndInit();
			this.textEditPlotScaleDrawing.Properties.EndInit();
			this.textEditPlotScalePaper.Properties.EndInit();
			this.comboBoxEditPlotScale.Properties.EndInit();
			this.checkEditFitToPaper.Properties.EndInit();
			this.groupControlPlotOffset.EndInit();
			this.groupControlPlotOffset.ResumeLayout(false);
			this.groupControlPlotOffset.PerformLayout();
			this.checkEditCenterPlot.Properties.EndInit();
			this.textEditPlotOffsetY.Properties.EndInit();
			this.textEditPlotOffsetX.Properties.EndInit();
			this.groupControlNumberOfCopies.EndInit();
			this.groupControlNumberOfCopies.ResumeLayout(false);
			this.spinEditNumberOfCopies.Properties.EndInit();
			this.groupControlDrawingTitle.EndInit();
			this.groupControlDrawingTitle.ResumeLayout(false);
			this.checkEditIncludeDrawingTitleInPlot.Properties.EndInit();
			base.ResumeLayout(false);
		}
		
		private DevExpress.XtraEditors.SimpleButton simpleButtonPrint;
		
		private DevExpress.XtraEditors.GroupControl groupControlPrinter;
		
		private DevExpress.XtraEditors.LabelControl labelControlComment;
		
		private DevExpress.XtraEditors.LabelControl labelControlLocation;
		
		private DevExpress.XtraEditors.LabelControl labelControlStatus;
		
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditDevices;
		
		private DevExpress.XtraEditors.LabelControl labelControlName;
		
		private DevExpress.XtraEditors.GroupControl groupControlPlotArea;
		
		private DevExpress.XtraEditors.LabelControl labelWhatToPlot;
		
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditPlotType;
		
		private DevExpress.XtraEditors.GroupControl groupControlDrawingOrientation;
		
		private DevExpress.XtraEditors.GroupControl groupControlPaperSize;
		
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditPaperSize;
		
		private DevExpress.XtraEditors.GroupControl groupControlPlotScale;
		
		private DevExpress.XtraEditors.CheckEdit checkEditFitToPaper;
		
		private DevExpress.XtraEditors.LabelControl labelControlScale;
		
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditPlotScale;
		
		private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
		
		private DevExpress.XtraEditors.SimpleButton simpleButtonPrinterProperties;
		
		private DevExpress.XtraEditors.RadioGroup radioGroupDrawingOrientation;
		
		private DevExpress.XtraEditors.LabelControl labelControlStatusText;
		
		private DevExpress.XtraEditors.LabelControl labelControlCommentText;
		
		private DevExpress.XtraEditors.LabelControl labelControlLocationText;
		
		private DevExpress.XtraEditors.GroupControl groupControlPlotOffset;
		
		private DevExpress.XtraEditors.CheckEdit checkEditCenterPlot;
		
		private DevExpress.XtraEditors.LabelControl labelControlPlotOffsetY;
		
		private DevExpress.XtraEditors.TextEdit textEditPlotOffsetY;
		
		private DevExpress.XtraEditors.LabelControl labelControlPlotOffsetX;
		
		private DevExpress.XtraEditors.TextEdit textEditPlotOffsetX;
		
		private DevExpress.XtraEditors.LabelControl labelControlPlotScaleEqual;
		
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditPlotScalePaperUnit;
		
		private DevExpress.XtraEditors.TextEdit textEditPlotScaleDrawing;
		
		private DevExpress.XtraEditors.TextEdit textEditPlotScalePaper;
		
		private DevExpress.XtraEditors.LabelControl labelControlPlotOffsetYUnit;
		
		private DevExpress.XtraEditors.LabelControl labelControlPlotOffsetXUnit;
		
		private DevExpress.XtraEditors.LabelControl labelControlPlotScaleDrawingUnit;
		
		private DevExpress.XtraEditors.SimpleButton simpleButtonWindow;
		
		private DevExpress.XtraEditors.SimpleButton simpleButtonSaveSettings;
		
		private DevExpress.XtraEditors.SimpleButton simpleButtonPreview;

        private DevExpress.XtraEditors.GroupControl groupControlNumberOfCopies;

        private DevExpress.XtraEditors.SpinEdit spinEditNumberOfCopies;

        private DevExpress.XtraEditors.GroupControl groupControlDrawingTitle;
		
		private DevExpress.XtraEditors.CheckEdit checkEditIncludeDrawingTitleInPlot;
		
		/// <summary>
		/// The caller's document. The dialog edits its printer settings and page settings in place,
		/// then previews or prints it.
		/// </summary>
		private System.Drawing.Printing.PrintDocument _printDocument;
		
		/// <summary>
		/// The layout passed to the constructor, used as its plot settings; every validator change
		/// in the form is applied to this object.
		/// </summary>
		private Teigha.DatabaseServices.PlotSettings _teighaPlotSettings;
		private IContainer components;
	}
}
