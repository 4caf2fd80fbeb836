/*
 * Shows a movable, resizable legend panel over a CAD drawing: a title bar above a read-only grid
 * bound to a DataTable, with close and size buttons that appear only while the legend is active.
 * The constructor builds all child controls and grid columns from the field list. The private
 * ActiveCadLegend flag is set on mouse enter and cleared when the pointer leaves. It drives the
 * title colour, the button visibility, the painted border and how headers and grid lines are
 * drawn. Finished moves and resizes, grid layout changes and accepted settings dialogs serialize a
 * CadLegendSettings object to XML and store it through the renderer's Model under the legend id.
 * Print temporarily whitens the panel, captures it as a bitmap and then restores it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Data;
using System.Xml.Serialization;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.Utils.Paint;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using GaldeVik.Properties;

namespace GaldeVik
{
    /// <summary>
    /// Each legend belongs to the DrawingRenderer passed to its constructor. That renderer supplies
    /// the back colour and the settings storage, and removes the legend when its close button is
    /// clicked.
    /// </summary>
    public class CadLegend : XtraUserControl
    {
        /// <summary>
        /// Designer-style container created in InitializeComponent and released in Dispose.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Backing field for ActiveCadLegend. Write it only through that property, because the
        /// setter also updates the title bar colour and the button visibility.
        /// </summary>
        private bool activeCadLegend;

        /// <summary>
        /// The container is disposed only on an explicit Dispose (disposing true). Child controls
        /// in Controls are disposed by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Must run before any child control is added, because it creates the container and sets
        /// the font-based auto-scale mode.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }

        /// <summary>
        /// The order matters. The renderer is stored before its BackColor is read, and
        /// CadLegendBackColor is set before the title bar and grid appearances copy it. Setting
        /// Size fires OnSizeChanged before any child exists, which is why that override null-checks
        /// the children.
        /// </summary>
        public CadLegend(DrawingRenderer cadDrawingRenderer, string cadLegendId, string cadLegendTitle, List<CadLegendField> cadLegendFields, DataTable cadLegendTable)
        {
            // Fixes "Device context in use" exceptions when drop-shadows are enabled.
            XPaint.ForceGDIPlusPaint();

            InitializeComponent();

            CadDrawingRenderer = cadDrawingRenderer;
            CadLegendId = cadLegendId;
            CadLegendTitle = cadLegendTitle;

            // One PrintDocument per legend, reused by every Print menu click. Its PrintPage
            // handler draws the legend through Print.
            PrintDocument cadLegendPrintDocument = new PrintDocument();
            cadLegendPrintDocument.PrintPage += new PrintPageEventHandler(CadLegend_PrintPage);
            CadLegendPrintDocument = cadLegendPrintDocument;

            // Every background part of the panel uses this colour. The default font colours are
            // also derived from it, so that text contrasts with the background.
            CadLegendBackColor = CadDrawingRenderer.BackColor;

            // Set up this user control.
            this.Location = new Point(50, 50);
            // Initial geometry only. Applying saved settings later overrides position and size.
            this.Size = new Size(350, 150);
            // Resizing with the size grip cannot shrink the panel below 34 by 34 pixels.
            this.MinimumSize = new Size(34, 34);
            this.Cursor = Cursors.Arrow;
            this.BackColor = CadLegendBackColor;

            // Create a context menu to be displayed on a right-mouse click.
            ContextMenuStrip cadLegendContextMenuStrip = new ContextMenuStrip();

            // Create the menu item for displaying the cad legend settings dialog.
            ToolStripMenuItem cadLegendSettingsMenuItem = new ToolStripMenuItem();
            cadLegendSettingsMenuItem.Text = "Settings";
            cadLegendSettingsMenuItem.Image = Resources.settings;

            // Create the menu item for printing the cad legend.
            ToolStripMenuItem cadLegendPrintMenuItem = new ToolStripMenuItem();
            cadLegendPrintMenuItem.Text = "Print";
            cadLegendPrintMenuItem.Image = Resources.print;

            // Add the menu items to the context menu.
            cadLegendContextMenuStrip.Closed += new ToolStripDropDownClosedEventHandler(CadLegendContextMenuStrip_Closed);
            cadLegendSettingsMenuItem.Click += new EventHandler(CadLegendSettingsMenuItem_Click);
            cadLegendPrintMenuItem.Click += new EventHandler(CadLegendPrintMenuItem_Click);
            cadLegendContextMenuStrip.Items.Add(cadLegendSettingsMenuItem);
            // ToolStrip turns the text "-" into a separator between Settings and Print.
            cadLegendContextMenuStrip.Items.Add("-");
            cadLegendContextMenuStrip.Items.Add(cadLegendPrintMenuItem);

            // Add event handling for the legend window.
            this.MouseEnter += new EventHandler(CadLegend_MouseEnter);
            this.MouseLeave += new EventHandler(CadLegend_MouseLeave);

            // Create the close button control.
            UserControl cadLegendCloseButton = new UserControl();
            // Top-right corner inside the border. For example, with Width 350 and a 1-pixel
            // border, Left = 350 - 1 - 16 = 333.
            cadLegendCloseButton.Left = this.Width - SystemInformation.BorderSize.Width - (16);
            cadLegendCloseButton.Top = SystemInformation.BorderSize.Height;
            cadLegendCloseButton.Width = (16);
            cadLegendCloseButton.Height = (16);
            // An empty ContextMenu keeps a right click on the button from showing any menu items.
            cadLegendCloseButton.ContextMenu = new ContextMenu();
            cadLegendCloseButton.Cursor = Cursors.Arrow;
            // Hidden until the legend becomes active. The ActiveCadLegend setter toggles Visible.
            cadLegendCloseButton.Visible = false;
            cadLegendCloseButton.Paint += new PaintEventHandler(CloseButton_Paint);
            cadLegendCloseButton.MouseEnter += new EventHandler(CadLegend_MouseEnter);
            cadLegendCloseButton.MouseLeave += new EventHandler(CadLegend_MouseLeave);
            cadLegendCloseButton.Click += new EventHandler(CloseButton_Click);
            // The buttons are added before the title bar and grid. That places them above those
            // controls in z-order, so they stay visible and clickable where they overlap.
            this.Controls.Add(cadLegendCloseButton);
            CadLegendCloseButton = cadLegendCloseButton;

            // Create the size button control.
            UserControl cadLegendSizeButton = new UserControl();
            cadLegendSizeButton.Left = this.Width - SystemInformation.BorderSize.Width - (16);
            // Bottom-right corner. With Height 150 and a 1-pixel border, Top = 150 - 1 - 16 = 133.
            cadLegendSizeButton.Top = this.Height - SystemInformation.BorderSize.Height - (16);
            cadLegendSizeButton.Width = (16);
            cadLegendSizeButton.Height = (16);
            cadLegendSizeButton.ContextMenu = new ContextMenu();
            cadLegendSizeButton.Cursor = Cursors.SizeNWSE;
            cadLegendSizeButton.Visible = false;
            cadLegendSizeButton.Paint += new PaintEventHandler(SizeButton_Paint);
            cadLegendSizeButton.MouseEnter += new EventHandler(CadLegend_MouseEnter);
            cadLegendSizeButton.MouseLeave += new EventHandler(CadLegend_MouseLeave);
            cadLegendSizeButton.MouseDown += new MouseEventHandler(SizeButton_MouseDown);
            cadLegendSizeButton.MouseMove += new MouseEventHandler(SizeButton_MouseMove);
            cadLegendSizeButton.MouseUp += new MouseEventHandler(SizeButton_MouseUp);
            this.Controls.Add(cadLegendSizeButton);
            CadLegendSizeButton = cadLegendSizeButton;

            // Create a title bar.
            LabelControl titleBar = new LabelControl();
            // Fixed size with an ellipsis, so a long title is cut with "..." instead of widening
            // the label.
            titleBar.AutoSizeMode = LabelAutoSizeMode.None;
            titleBar.ForeColor = CadLegendSettings.GetDefaultTitleBarFontColor(CadLegendBackColor);
            titleBar.Font = CadLegendSettings.GetDefaultTitleBarFont();
            titleBar.Text = cadLegendTitle;
            titleBar.Left = SystemInformation.BorderSize.Width;
            titleBar.Top = SystemInformation.BorderSize.Height;
            titleBar.Width = this.Width - SystemInformation.BorderSize.Width * 2;
            // The title height follows the font height. The grid is placed directly below it, so
            // every font change must be followed by the relayout seen in the settings setter and
            // in the dialog code.
            titleBar.Height = titleBar.Font.Height;
            titleBar.AutoEllipsis = true;
            // Without UseBackColor the appearance colour is ignored. The ActiveCadLegend setter
            // later swaps this colour for the active caption colour.
            titleBar.Appearance.Options.UseBackColor = true;
            titleBar.Appearance.BackColor = CadLegendBackColor;
            titleBar.MouseEnter += new EventHandler(CadLegend_MouseEnter);
            titleBar.MouseLeave += new EventHandler(CadLegend_MouseLeave);
            titleBar.MouseDown += new MouseEventHandler(TitleBar_MouseDown);
            titleBar.MouseMove += new MouseEventHandler(TitleBar_MouseMove);
            titleBar.MouseUp += new MouseEventHandler(TitleBar_MouseUp);
            titleBar.MouseDoubleClick += new MouseEventHandler(TitleBar_MouseDoubleClick);
            // Only the title bar opens the Settings/Print menu. The grid shows its own column menu
            // instead.
            titleBar.ContextMenuStrip = cadLegendContextMenuStrip;
            this.Controls.Add(titleBar);
            CadLegendTitleBar = titleBar;

            // Create the grid control for displaying the data table.
            GridControl cadLegendGridControl = new GridControl();
            cadLegendGridControl.Left = SystemInformation.BorderSize.Width;
            // The grid fills the space under the title. With Height 150, a 16-pixel title font and
            // a 1-pixel border, Top = 17 and Height = 150 - 16 - 2 = 132.
            cadLegendGridControl.Top = SystemInformation.BorderSize.Height + titleBar.Height;
            cadLegendGridControl.Width = this.Width - SystemInformation.BorderSize.Width * 2;
            cadLegendGridControl.Height = this.Height - titleBar.Height - SystemInformation.BorderSize.Height * 2;
            cadLegendGridControl.DataSource = cadLegendTable;
            // Draws the optional cell outlines over the grid while the legend is inactive.
            cadLegendGridControl.Paint += new PaintEventHandler(GridControl_Paint);
            this.Controls.Add(cadLegendGridControl);
            CadLegendGridControl = cadLegendGridControl;

            // Create the grid view for displaying the data table.
            GridView cadLegendGridView = new GridView();
            cadLegendGridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            // These options make the view a static display: no group panel, row indicator, scroll
            // bars, editing, filtering, grouping or focus highlight.
            cadLegendGridView.OptionsView.ShowGroupPanel = false;
            cadLegendGridView.OptionsView.ShowIndicator = false;
            cadLegendGridView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            cadLegendGridView.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            // With auto width off, each column keeps the width of 100 set below, and columns may
            // run past the right edge, since scroll bars are hidden.
            cadLegendGridView.OptionsView.ColumnAutoWidth = false;
            cadLegendGridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            cadLegendGridView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            cadLegendGridView.OptionsBehavior.Editable = false;
            cadLegendGridView.OptionsCustomization.AllowFilter = false;
            cadLegendGridView.OptionsCustomization.AllowGroup = false;
            cadLegendGridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            cadLegendGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            cadLegendGridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            cadLegendGridView.PaintStyleName = "UltraFlat";
            // Header, rows and the empty area all take the legend colour. Print swaps all three to
            // white and back.
            cadLegendGridView.Appearance.HeaderPanel.Options.UseBackColor = true;
            cadLegendGridView.Appearance.HeaderPanel.BackColor = CadLegendBackColor;
            cadLegendGridView.Appearance.Row.Options.UseBackColor = true;
            cadLegendGridView.Appearance.Row.BackColor = CadLegendBackColor;
            cadLegendGridView.Appearance.Empty.Options.UseBackColor = true;
            cadLegendGridView.Appearance.Empty.BackColor = CadLegendBackColor;
            cadLegendGridView.Appearance.HeaderPanel.Options.UseForeColor = true;
            cadLegendGridView.Appearance.HeaderPanel.ForeColor = CadLegendSettings.GetDefaultColumnHeaderFontColor(CadLegendBackColor);
            cadLegendGridView.Appearance.HeaderPanel.Font = CadLegendSettings.GetDefaultColumnHeaderFont();
            cadLegendGridView.Appearance.Row.Options.UseForeColor = true;
            cadLegendGridView.Appearance.Row.ForeColor = CadLegendSettings.GetDefaultColumnFontColor(CadLegendBackColor);
            cadLegendGridView.Appearance.Row.Font = CadLegendSettings.GetDefaultColumnFont();
            cadLegendGridView.MouseEnter += new EventHandler(CadLegend_MouseEnter);
            cadLegendGridView.MouseLeave += new EventHandler(CadLegend_MouseLeave);

            // Headers and the style column are painted by custom handlers. The column menu is
            // trimmed, and every layout change is persisted.
            cadLegendGridView.CustomDrawColumnHeader += new ColumnHeaderCustomDrawEventHandler(GridView_CustomDrawColumnHeader);
            cadLegendGridView.CustomDrawCell += new RowCellCustomDrawEventHandler(GridView_CustomDrawCell);
            cadLegendGridView.PopupMenuShowing += new PopupMenuShowingEventHandler(GridView_PopupMenuShowing);
            // Each Layout event, for example after a column is moved or resized, writes the full
            // settings to the database.
            cadLegendGridView.Layout += new EventHandler(GridView_Layout);
            // Counts only visible fields, so the visible columns get consecutive indexes in list
            // order. For example, fields marked visible, hidden, visible get 0, no index, and 1.
            int visibleIndex = 0;
            foreach (CadLegendField cadLegendField in cadLegendFields)
            {
                // Add the column to the grid view.
                GridColumn gridColumn = new GridColumn();
                gridColumn.Name = cadLegendField.Name;
                // The column binds to the upper-cased ColumnName, while Name keeps the field's own
                // name. GridView_CustomDrawCell matches on Name.
                gridColumn.FieldName = cadLegendField.ColumnName.ToUpper();
                gridColumn.Caption = cadLegendField.Caption;
                gridColumn.Width = 100;

                if (cadLegendField.Visible == true)
                {
                    gridColumn.VisibleIndex = visibleIndex;
                    visibleIndex++;
                }

                // Date and Number get a display format only when Format is non-empty. CheckBox
                // gets a custom editor. Any other field type uses the grid's default display.
                switch (cadLegendField.FieldType)
                {
                    case CadLegendFieldType.Date:

                        if (string.IsNullOrEmpty(cadLegendField.Format) == false)
                        {
                            gridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
                            gridColumn.DisplayFormat.FormatString = cadLegendField.Format;
                        }

                        break;

                    case CadLegendFieldType.Number:

                        if (string.IsNullOrEmpty(cadLegendField.Format) == false)
                        {
                            gridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                            gridColumn.DisplayFormat.FormatString = cadLegendField.Format;
                        }

                        break;

                    case CadLegendFieldType.CheckBox:

                        // Boolean values may be stored as -1 and 1 instead of 0 and 1.
                        RepositoryItemCheckEdit repositoryItemCheckEdit = new RepositoryItemCheckEdit();
                        // The handler maps stored values to check states itself, instead of
                        // relying on the editor's default value comparison.
                        repositoryItemCheckEdit.QueryCheckStateByValue += new QueryCheckStateByValueEventHandler(CheckEdit_QueryCheckStateByValue);
                        gridColumn.ColumnEdit = repositoryItemCheckEdit;

                        break;
                }

                cadLegendGridView.Columns.Add(gridColumn);
            }

            // Assigned after all columns exist, so the view is attached to the control fully
            // configured.
            cadLegendGridControl.MainView = cadLegendGridView;
        }

        /// <summary>
        /// Used as the key for stored settings and in ToString.
        /// </summary>
        public string CadLegendId { get; private set; }

        public string CadLegendTitle { get; private set; }

        /// <summary>
        /// The getter builds a new snapshot on each read, including the grid layout as XML. The
        /// setter ignores null, applies every value, then lays the title and grid out again for the
        /// new fonts.
        /// </summary>
        public CadLegendSettings CadLegendSettings
        {
            get
            {
                CadLegendSettings cadLegendSettings = new CadLegendSettings();

                // Always a GridView, because the constructor assigns one as MainView.
                GridView cadLegendGridView = CadLegendGridControl.MainView as GridView;
                cadLegendSettings.Left = this.Left;
                cadLegendSettings.Top = this.Top;
                cadLegendSettings.Width = this.Width;
                cadLegendSettings.Height = this.Height;
                cadLegendSettings.TitleBarFontColor = CadLegendTitleBar.ForeColor;
                cadLegendSettings.TitleBarFont = CadLegendTitleBar.Font;
                cadLegendSettings.ColumnHeaderFontColor = cadLegendGridView.Appearance.HeaderPanel.ForeColor;
                cadLegendSettings.ColumnHeaderFont = cadLegendGridView.Appearance.HeaderPanel.Font;
                cadLegendSettings.ColumnFontColor = cadLegendGridView.Appearance.Row.ForeColor;
                cadLegendSettings.ColumnFont = cadLegendGridView.Appearance.Row.Font;
                cadLegendSettings.ShowGridLines = CadLegendShowGridLines;

                // Persist the grid view layout.
                MemoryStream ms = new MemoryStream();
                cadLegendGridView.SaveLayoutToStream(ms);
                ms.Position = 0;
                string layout = new StreamReader(ms).ReadToEnd();
                cadLegendSettings.GridViewLayout = layout;

                return cadLegendSettings;
            }

            set
            {
                // A null value leaves the legend unchanged.
                if (value == null) { return; }
                CadLegendSettings cadLegendSettings = value as CadLegendSettings;
                GridView cadLegendGridView = CadLegendGridControl.MainView as GridView;

                // Apply the cad legend settings.
                this.Left = cadLegendSettings.Left;
                this.Top = cadLegendSettings.Top;
                this.Width = cadLegendSettings.Width;
                this.Height = cadLegendSettings.Height;
                CadLegendTitleBar.ForeColor = cadLegendSettings.TitleBarFontColor;
                CadLegendTitleBar.Font = cadLegendSettings.TitleBarFont;
                cadLegendGridView.Appearance.HeaderPanel.ForeColor = cadLegendSettings.ColumnHeaderFontColor;
                cadLegendGridView.Appearance.HeaderPanel.Font = cadLegendSettings.ColumnHeaderFont;
                cadLegendGridView.Appearance.Row.ForeColor = cadLegendSettings.ColumnFontColor;
                cadLegendGridView.Appearance.Row.Font = cadLegendSettings.ColumnFont;
                CadLegendShowGridLines = cadLegendSettings.ShowGridLines;

                // A layout that fails to restore is ignored. The position, fonts and colours set
                // above stay applied.
                if (cadLegendSettings.GridViewLayout != null)
                {
                    try
                    {
                        string layout = cadLegendSettings.GridViewLayout;
                        MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(layout));
                        cadLegendGridView.RestoreLayoutFromStream(ms);
                    }
                    catch { }
                }

                // Apply the locations and sizes of the necessary controls according to the fonts used.
                CadLegendTitleBar.Height = CadLegendTitleBar.Font.Height;
                CadLegendGridControl.Left = SystemInformation.BorderSize.Width;
                CadLegendGridControl.Top = SystemInformation.BorderSize.Height + CadLegendTitleBar.Height;
                CadLegendGridControl.Width = this.Width - SystemInformation.BorderSize.Width * 2;
                CadLegendGridControl.Height = this.Height - CadLegendTitleBar.Height - SystemInformation.BorderSize.Height * 2;
            }
        }

        /// <summary>
        /// For example, id "L1" and title "Roads" give "L1 - Roads".
        /// </summary>
        public override string ToString()
        {
            return CadLegendId + " - " + CadLegendTitle;
        }

        /// <summary>
        /// Draws the legend into any Graphics, scaled to printRectangle. It saves the colours and
        /// the active state, whitens the backgrounds, and turns pure white text black so it stays
        /// readable on white. It then deactivates the legend, renders the control to a bitmap and
        /// draws that bitmap before restoring everything. Colours are compared with ToArgb, so a
        /// named White and an equal ARGB white both count.
        /// </summary>
        public void Print(Graphics graphics, Rectangle printRectangle)
        {
            // Preserve current state.
            bool wasActiveCadLegend = this.ActiveCadLegend;
            Color backColor = this.CadLegendBackColor;
            GridView gridView = CadLegendGridControl.MainView as GridView;
            Color titleBarForeColor = CadLegendTitleBar.ForeColor;
            Color gridViewHeaderForeColor = gridView.Appearance.HeaderPanel.ForeColor;
            Color gridViewRowForeColor = gridView.Appearance.Row.ForeColor;

            // Change state for print job.
            this.CadLegendBackColor = Color.White;
            this.BackColor = Color.White;
            // The title bar background is not restored directly. Restoring ActiveCadLegend at the
            // end resets it from the restored back colour.
            this.CadLegendTitleBar.Appearance.BackColor = Color.White;
            gridView.Appearance.HeaderPanel.BackColor = Color.White;
            gridView.Appearance.Row.BackColor = Color.White;
            gridView.Appearance.Empty.BackColor = Color.White;
            CadLegendTitleBar.ForeColor = titleBarForeColor.ToArgb() == Color.White.ToArgb() ? Color.Black : titleBarForeColor;
            gridView.Appearance.HeaderPanel.ForeColor = gridViewHeaderForeColor.ToArgb() == Color.White.ToArgb() ? Color.Black : gridViewHeaderForeColor;
            gridView.Appearance.Row.ForeColor = gridViewRowForeColor.ToArgb() == Color.White.ToArgb() ? Color.Black : gridViewRowForeColor;

            // Deactivating hides the buttons and the border and switches header drawing to the
            // flat style, so none of these appear in the printout.
            this.ActiveCadLegend = false;

            // Dump this user control to a bitmap.
            Bitmap bitmap = new Bitmap(this.Width, this.Height);
            this.DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));

            // Copy the drawing to the graphics target (e.g., this is useful when printing).
            graphics.DrawImage(bitmap, printRectangle);

            // Restore the original state.
            this.CadLegendBackColor = backColor;
            this.BackColor = backColor;
            gridView.Appearance.HeaderPanel.BackColor = backColor;
            gridView.Appearance.Row.BackColor = backColor;
            gridView.Appearance.Empty.BackColor = backColor;
            CadLegendTitleBar.ForeColor = titleBarForeColor;
            gridView.Appearance.HeaderPanel.ForeColor = gridViewHeaderForeColor;
            gridView.Appearance.Row.ForeColor = gridViewRowForeColor;

            // Must come after CadLegendBackColor is restored, because this setter recomputes the
            // title bar background from it.
            this.ActiveCadLegend = wasActiveCadLegend;
        }

        protected override void OnPaint(PaintEventArgs eventArgs)
        {
            base.OnPaint(eventArgs);

            // Only the active legend gets a one-pixel outline. A black background gets a white
            // outline, and any other background gets a black one.
            if (ActiveCadLegend == true)
            {
                // Draw a border around the active cad legend.
                Color borderColor = CadLegendBackColor.ToArgb() == Color.Black.ToArgb() ? Color.White : Color.Black;
                ControlPaint.DrawBorder(eventArgs.Graphics, this.ClientRectangle, borderColor, ButtonBorderStyle.Solid);
            }
        }

        protected override void OnSizeChanged(EventArgs eventArgs)
        {
            base.OnSizeChanged(eventArgs);

            // The null checks matter because Size is set in the constructor before the child
            // controls exist.
            if (CadLegendCloseButton != null)
            {
                // Keeps the close button pinned to the top-right corner as the width changes.
                int x = this.Width - SystemInformation.BorderSize.Width - (16);
                int y = SystemInformation.BorderSize.Height;
                CadLegendCloseButton.Location = new Point(x, y);
            }

            if (CadLegendCloseButton != null)
            {
                // Keeps the size grip pinned to the bottom-right corner.
                int x = this.Width - SystemInformation.BorderSize.Width - (16);
                int y = this.Height - SystemInformation.BorderSize.Height - (16);
                CadLegendSizeButton.Location = new Point(x, y);
            }

            if (CadLegendTitleBar != null)
            {
                // Only the title width follows the control. Its height stays tied to the font.
                CadLegendTitleBar.Width = this.Width - SystemInformation.BorderSize.Width * 2;
            }

            if (CadLegendTitleBar != null && CadLegendGridControl != null)
            {
                // The grid takes the remaining area below the title, inside the borders.
                CadLegendGridControl.Width = this.Width - SystemInformation.BorderSize.Width * 2;
                CadLegendGridControl.Height = this.Height - CadLegendTitleBar.Height - SystemInformation.BorderSize.Height * 2;
            }
        }

        private DrawingRenderer CadDrawingRenderer { get; set; }

        private PrintDocument CadLegendPrintDocument { get; set; }

        /// <summary>
        /// Taken from the renderer at construction. Print swaps it to white temporarily.
        /// </summary>
        private Color CadLegendBackColor { get; set; }

        private UserControl CadLegendCloseButton { get; set; }

        private UserControl CadLegendSizeButton { get; set; }

        private LabelControl CadLegendTitleBar { get; set; }

        private GridControl CadLegendGridControl { get; set; }

        /// <summary>
        /// When true and the legend is inactive, the grid paint and header handlers outline every
        /// header and cell in black, or in white on a black background.
        /// </summary>
        private bool CadLegendShowGridLines { get; set; }

        /// <summary>
        /// The setter sets the title bar to the system active-caption colour when active and to the
        /// legend colour otherwise, and shows the buttons only when active. Callers call Refresh
        /// afterwards so OnPaint adds or removes the border.
        /// </summary>
        private bool ActiveCadLegend
        {
            get { return activeCadLegend; }
            set
            {
                activeCadLegend = value;
                if (CadLegendTitleBar != null) { this.CadLegendTitleBar.Appearance.BackColor = value == true ? SystemColors.GradientActiveCaption : CadLegendBackColor; }
                if (CadLegendCloseButton != null) { this.CadLegendCloseButton.Visible = value; }
                if (CadLegendSizeButton != null) { this.CadLegendSizeButton.Visible = value; }
            }
        }

        /// <summary>
        /// Set between a size-grip MouseDown and MouseUp. Together with mouse capture, it limits
        /// MouseMove resizing to a drag.
        /// </summary>
        private bool ResizingCadLegend { get; set; }

        private Size CadLegendStartSize { get; set; }

        /// <summary>
        /// Same drag flag for moving by the title bar.
        /// </summary>
        private bool MovingCadLegend { get; set; }

        private Point CadLegendStartLocation { get; set; }

        /// <summary>
        /// Shared by resize and move, in the coordinates of the control that received the
        /// MouseDown.
        /// </summary>
        private Point MouseStartLocation { get; set; }

        /// <summary>
        /// When the menu closes, the legend stays active if the parent's direct child under the
        /// pointer is this legend. Otherwise it deactivates, because no MouseLeave may have been
        /// seen while the menu was open.
        /// </summary>
        private void CadLegendContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs eventArgs)
        {
            Control parentControl = this.Parent;

            if (parentControl.GetChildAtPoint(parentControl.PointToClient(Cursor.Position)) == this)
            {
                return;
            }

            this.ActiveCadLegend = false;
            this.Refresh();
        }

        private void CadLegendSettingsMenuItem_Click(object sender, EventArgs eventArgs)
        {
            DisplayCadLegendSettingsDialog();
        }

        /// <summary>
        /// Copies the current appearance into the modal dialog. Only on OK are fonts, colours and
        /// the grid-line choice applied, the layout redone and the result saved. In every case, the
        /// active state is then decided by where the pointer is after the dialog closes.
        /// </summary>
        private void DisplayCadLegendSettingsDialog()
        {
            using (CadLegendDialog cadLegendDialog = new CadLegendDialog())
            {
                GridView cadLegendGridView = CadLegendGridControl.MainView as GridView;
                cadLegendDialog.CadLegendBackColor = this.CadLegendBackColor;
                cadLegendDialog.TitleBarFontColor = CadLegendTitleBar.ForeColor;
                cadLegendDialog.TitleBarFont = CadLegendTitleBar.Font;
                cadLegendDialog.ColumnHeaderFontColor = cadLegendGridView.Appearance.HeaderPanel.ForeColor;
                cadLegendDialog.ColumnHeaderFont = cadLegendGridView.Appearance.HeaderPanel.Font;
                cadLegendDialog.ColumnFontColor = cadLegendGridView.Appearance.Row.ForeColor;
                cadLegendDialog.ColumnFont = cadLegendGridView.Appearance.Row.Font;
                cadLegendDialog.ShowGridLines = CadLegendShowGridLines;

                // Cancel leaves every property unchanged and saves nothing.
                if (cadLegendDialog.ShowDialog() == DialogResult.OK)
                {
                    CadLegendTitleBar.ForeColor = cadLegendDialog.TitleBarFontColor;
                    CadLegendTitleBar.Font = cadLegendDialog.TitleBarFont;
                    cadLegendGridView.Appearance.HeaderPanel.ForeColor = cadLegendDialog.ColumnHeaderFontColor;
                    cadLegendGridView.Appearance.HeaderPanel.Font = cadLegendDialog.ColumnHeaderFont;
                    cadLegendGridView.Appearance.Row.ForeColor = cadLegendDialog.ColumnFontColor;
                    cadLegendGridView.Appearance.Row.Font = cadLegendDialog.ColumnFont;
                    CadLegendShowGridLines = cadLegendDialog.ShowGridLines;

                    // Apply the updated locations and sizes of the necessary controls according to the fonts used.
                    CadLegendTitleBar.Height = CadLegendTitleBar.Font.Height;
                    CadLegendGridControl.Left = SystemInformation.BorderSize.Width;
                    CadLegendGridControl.Top = SystemInformation.BorderSize.Height + CadLegendTitleBar.Height;
                    CadLegendGridControl.Width = this.Width - SystemInformation.BorderSize.Width * 2;
                    CadLegendGridControl.Height = this.Height - CadLegendTitleBar.Height - SystemInformation.BorderSize.Height * 2;

                    // Save the cad legend settings.
                    SaveCadLegendSettingsToDb();
                }
            }

            Control parentControl = this.Parent;

            if (parentControl.GetChildAtPoint(parentControl.PointToClient(Cursor.Position)) == this)
            {
                return;
            }

            this.ActiveCadLegend = false;
            this.Refresh();
        }

        /// <summary>
        /// The print dialog sets the printer on the shared PrintDocument. On OK, a preview is
        /// shown, and printing happens from that preview through CadLegend_PrintPage.
        /// </summary>
        private void CadLegendPrintMenuItem_Click(object sender, EventArgs eventArgs)
        {
            // Display the Wait cursor.
            Cursor.Current = Cursors.WaitCursor;

            using (PrintDialog printDialog = new PrintDialog())
            {
                printDialog.Document = CadLegendPrintDocument;

                if (printDialog.ShowDialog() == DialogResult.OK)
                {
                    using (PrintPreviewDialog printPreviewDialog = new PrintPreviewDialog())
                    {
                        printPreviewDialog.Document = CadLegendPrintDocument;
                        printPreviewDialog.ShowDialog();
                    }
                }
            }

            // The modal dialogs hold the mouse, so the active state is settled here by the pointer
            // position.
            Control parentControl = this.Parent;

            if (parentControl.GetChildAtPoint(parentControl.PointToClient(Cursor.Position)) == this)
            {
                return;
            }

            this.ActiveCadLegend = false;
            this.Refresh();
        }

        private void CadLegend_PrintPage(object sender, PrintPageEventArgs eventArgs)
        {
            // With Display units a printer page uses 1/100 inch, so each control pixel becomes one
            // hundredth of an inch. A 350-pixel legend at offset 40 prints 3.5 inches wide with a
            // 0.4-inch margin.
            eventArgs.Graphics.PageUnit = GraphicsUnit.Display;

            // Calculate the print area.
            Rectangle printRectangle = new Rectangle(40, 40, this.Width, this.Height);

            Print(eventArgs.Graphics, printRectangle);
        }

        private void CadLegend_MouseEnter(object sender, EventArgs eventArgs)
        {
            // Skips the repaint when the pointer only moves between the legend's own children.
            if (this.ActiveCadLegend == true)
            {
                return;
            }

            this.ActiveCadLegend = true;
            this.Refresh();
        }

        private void CadLegend_MouseLeave(object sender, EventArgs eventArgs)
        {
            Control parentControl = this.Parent;

            // Moving from the panel onto one of its children raises MouseLeave, but the pointer is
            // still over this legend, so it stays active.
            if (parentControl.GetChildAtPoint(parentControl.PointToClient(Cursor.Position)) == this)
            {
                return;
            }

            this.ActiveCadLegend = false;
            this.Refresh();
        }

        private void CloseButton_Paint(object sender, PaintEventArgs eventArgs)
        {
            Image image = Resources.close;
            // The close image is drawn unscaled at the button's origin.
            eventArgs.Graphics.DrawImage(image, 0, 0);
        }

        private void CloseButton_Click(object sender, EventArgs eventArgs)
        {
            // Remove this element.
            CadDrawingRenderer.ClearCadLegend(this);
        }

        private void SizeButton_Paint(object sender, PaintEventArgs eventArgs)
        {
            // Draws the standard size grip across the whole 16 by 16 button.
            ControlPaint.DrawSizeGrip(eventArgs.Graphics, Color.Transparent, 0, 0, 16, 16);
        }

        /// <summary>
        /// Records the starting size and the pointer position inside the button. Capture keeps
        /// MouseMove and MouseUp coming here even when the pointer leaves the small button.
        /// </summary>
        private void SizeButton_MouseDown(object sender, MouseEventArgs eventArgs)
        {
            if (ResizingCadLegend)
            {
                return;
            }

            ResizingCadLegend = true;
            CadLegendStartSize = this.Size;
            MouseStartLocation = eventArgs.Location;
            (sender as UserControl).Capture = true;
        }

        private void SizeButton_MouseMove(object sender, MouseEventArgs eventArgs)
        {
            if (!ResizingCadLegend)
            {
                return;
            }

            // The button moves with the bottom-right corner, so the delta is incremental. If the
            // pointer starts at (5,5) in the button and moves 10 pixels right, it reads (15,5),
            // the width grows by 10, the button shifts 10 right, and the pointer is back at (5,5).
            int deltaWidth = eventArgs.Location.X - MouseStartLocation.X;
            int deltaHeight = eventArgs.Location.Y - MouseStartLocation.Y;

            ResizeCadLegend(deltaWidth, deltaHeight);
        }

        private void SizeButton_MouseUp(object sender, MouseEventArgs eventArgs)
        {
            if (!ResizingCadLegend)
            {
                return;
            }

            ResizingCadLegend = false;
            (sender as UserControl).Capture = false;

            // Saves only when the drag actually changed the size, so a plain click writes nothing.
            if (CadLegendStartSize != this.Size)
            {
                SaveCadLegendSettingsToDb();
            }
        }

        private void TitleBar_MouseDown(object sender, MouseEventArgs eventArgs)
        {
            if (MovingCadLegend)
            {
                return;
            }

            // Same scheme as the size grip: record the start location and pointer, and capture the
            // mouse on the title bar.
            MovingCadLegend = true;
            CadLegendStartLocation = this.Location;
            MouseStartLocation = eventArgs.Location;
            (sender as LabelControl).Capture = true;
        }

        private void TitleBar_MouseMove(object sender, MouseEventArgs eventArgs)
        {
            if (!MovingCadLegend)
            {
                return;
            }

            // The title bar moves with the legend, so each delta is measured from the same point
            // in the label and added to the current location, as in the resize case.
            int deltaX = eventArgs.Location.X - MouseStartLocation.X;
            int deltaY = eventArgs.Location.Y - MouseStartLocation.Y;

            MoveCadLegend(deltaX, deltaY);
        }

        private void TitleBar_MouseUp(object sender, MouseEventArgs eventArgs)
        {
            if (!MovingCadLegend)
            {
                return;
            }

            MovingCadLegend = false;
            (sender as LabelControl).Capture = false;

            // Saves only when the legend ended up somewhere else.
            if (CadLegendStartLocation != this.Location)
            {
                SaveCadLegendSettingsToDb();
            }
        }

        private void TitleBar_MouseDoubleClick(object sender, MouseEventArgs eventArgs)
        {
            DisplayCadLegendSettingsDialog();
        }

        private void GridControl_Paint(object sender, PaintEventArgs eventArgs)
        {
            // Outlines are drawn only while inactive and only when grid lines are enabled. In the
            // active state the custom header drawing supplies raised borders instead.
            if (ActiveCadLegend == true || CadLegendShowGridLines == false)
            {
                return;
            }

            Pen linePen = CadLegendBackColor.ToArgb() == Color.Black.ToArgb() ? Pens.White : Pens.Black;

            GridView view = (sender as GridControl).MainView as GridView;
            GridViewInfo info = view.GetViewInfo() as GridViewInfo;

            // Builds each cell rectangle from a row's vertical bounds and a column header's
            // horizontal bounds. For example, 3 rows and 2 visible columns give 6 outlines.
            // Columns without header info are skipped.
            foreach (GridRowInfo riRow in info.RowsInfo)
            {
                Rectangle rectY = riRow.Bounds;

                foreach (GridColumn col in view.VisibleColumns)
                {
                    if (info.ColumnsInfo[col] != null)
                    {
                        Rectangle rectX = info.ColumnsInfo[col].Bounds;
                        Rectangle rect = new Rectangle(rectX.X, rectY.Y, rectX.Width, rectY.Height);
                        eventArgs.Graphics.DrawRectangle(linePen, rect);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the default header painting. When active, it draws raised 3D edges and the
        /// header's inner elements. When inactive, it draws a plain outline only if grid lines are
        /// on. In every case it then draws the caption and marks the event handled.
        /// </summary>
        private void GridView_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs eventArgs)
        {
            if (ActiveCadLegend == true)
            {
                // With no visible columns, the whole header area gets one raised border.
                if ((sender as GridView).VisibleColumns.Count == 0)
                {
                    ControlPaint.DrawBorder3D(eventArgs.Graphics, eventArgs.Bounds, Border3DStyle.RaisedOuter);
                }
                else
                {
                    // A null Column is the empty header area after the last column. Every header
                    // except the first visible one gets a left edge, so adjacent headers share one
                    // edge.
                    if (eventArgs.Column == null || eventArgs.Column.VisibleIndex > 0)
                    {
                        ControlPaint.DrawBorder3D(eventArgs.Graphics, eventArgs.Bounds, Border3DStyle.RaisedOuter, Border3DSide.Left);
                    }

                    if (eventArgs.Column != null)
                    {
                        ControlPaint.DrawBorder3D(eventArgs.Graphics, eventArgs.Bounds, Border3DStyle.RaisedOuter, Border3DSide.Right);
                    }
                }

                // Inner elements of the header, such as sort glyphs, are drawn only when visible.
                foreach (DrawElementInfo element in eventArgs.Info.InnerElements)
                {
                    if (element.Visible == true)
                    {
                        ObjectPainter.DrawObject(eventArgs.Cache, element.ElementPainter, element.ElementInfo);
                    }
                }
            }
            else
            {
                if (CadLegendShowGridLines == true && eventArgs.Column != null)
                {
                    Pen linePen = CadLegendBackColor.ToArgb() == Color.Black.ToArgb() ? Pens.White : Pens.Black;
                    eventArgs.Graphics.DrawRectangle(linePen, eventArgs.Bounds);
                }
            }

            eventArgs.Appearance.DrawString(eventArgs.Cache, eventArgs.Info.Caption, eventArgs.Info.CaptionRect);
            eventArgs.Handled = true;
        }

        private void GridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs eventArgs)
        {
            // The name match ignores case. Cells of that column are painted from a mark style
            // built from the whole data row, and all other cells use default drawing.
            if (eventArgs.Column.Name.ToLower() == "style")
            {
                FSMarkStyle markStyle = new FSMarkStyle((sender as GridView).GetDataRow(eventArgs.RowHandle));

                MarkStyleControl.PaintGraphics(eventArgs.Graphics, markStyle, eventArgs.Bounds);

                // Do not render the default border around the column.
                eventArgs.Handled = true;
            }
        }

        private void GridView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs eventArgs)
        {
            // Only the column header menu is changed. Sort items are found by comparing captions
            // with the current localized strings and then hidden.
            if (eventArgs.MenuType == DevExpress.XtraGrid.Views.Grid.GridMenuType.Column)
            {
                string sortAscendingString = GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnSortAscending);
                string sortDescendingString = GridLocalizer.Active.GetLocalizedString(GridStringId.MenuColumnSortDescending);

                // Disable sorting options in the column menu.
                foreach (DXMenuItem item in (eventArgs.Menu as DXSubMenuItem).Items)
                {
                    if (item.Caption == sortAscendingString)
                    {
                        item.Visible = false;
                    }
                    else if (item.Caption == sortDescendingString)
                    {
                        item.Visible = false;
                    }
                }

                // Deactivates the legend when this menu closes, if the pointer is no longer over
                // it.
                DXPopupMenu gridViewMenu = eventArgs.Menu as DXPopupMenu;
                if (gridViewMenu != null)
                {
                    gridViewMenu.CloseUp += new EventHandler(GridViewMenu_CloseUp);
                }
            }
        }

        private void GridViewMenu_CloseUp(object sender, EventArgs eventArgs)
        {
            Control parentControl = this.Parent;

            if (parentControl.GetChildAtPoint(parentControl.PointToClient(Cursor.Position)) == this)
            {
                return;
            }

            this.ActiveCadLegend = false;
            this.Refresh();
        }

        /// <summary>
        /// Persists after every layout change, so the stored layout follows column moves and
        /// resizes immediately.
        /// </summary>
        private void GridView_Layout(object sender, EventArgs eventArgs)
        {
            SaveCadLegendSettingsToDb();
        }

        private void CheckEdit_QueryCheckStateByValue(object sender, QueryCheckStateByValueEventArgs eventArgs)
        {
            string stringValue = null;
            if (eventArgs.Value != null) { stringValue = eventArgs.Value.ToString(); }  // Special coding for SQLITE, because boolean values are stored as -1 and 1.
            // Only "-1", "1", "j" and "J" count as checked. Any other value, including null, "0"
            // and a boolean's "True", gives Unchecked.
            if (stringValue == "-1" || stringValue == "1" || stringValue == "j" || stringValue == "J")
            {
                eventArgs.CheckState = CheckState.Checked;
            }
            else
            {
                eventArgs.CheckState = CheckState.Unchecked;
            }
            // Handled stops the editor from applying its own value mapping afterwards.
            eventArgs.Handled = true;
        }

        private void ResizeCadLegend(int deltaWidth, int deltaHeight)
        {
            // Adds the delta to the current size. MinimumSize clamps the result, and OnSizeChanged
            // repositions the children.
            this.Width += deltaWidth;
            this.Height += deltaHeight;

            // The parent first repaints the area the legend uncovered, then the legend redraws
            // itself.
            this.Parent.Update();
            this.Refresh();
        }

        private void MoveCadLegend(int deltaX, int deltaY)
        {
            // Adds the delta to the current location. The parent area left behind is repainted the
            // same way.
            this.Left += deltaX;
            this.Top += deltaY;

            this.Parent.Update();
            this.Refresh();
        }

        // Serializes and saves the cad legend settings to the database.
        private void SaveCadLegendSettingsToDb()
        {
            // Serialize the current grid view settings.
            MemoryStream ms = new MemoryStream();
            // The layout XML is captured first and then stored with the other values.
            CadLegendGridControl.MainView.SaveLayoutToStream(ms);
            ms.Position = 0;
            string layout = new StreamReader(ms).ReadToEnd();

            // Update the cad legend settings.
            CadLegendSettings cadLegendSettings = new CadLegendSettings();
            GridView cadLegendGridView = CadLegendGridControl.MainView as GridView;
            cadLegendSettings.Left = this.Left;
            cadLegendSettings.Top = this.Top;
            cadLegendSettings.Width = this.Width;
            cadLegendSettings.Height = this.Height;
            cadLegendSettings.TitleBarFontColor = CadLegendTitleBar.ForeColor;
            cadLegendSettings.TitleBarFont = CadLegendTitleBar.Font;
            cadLegendSettings.ColumnHeaderFontColor = cadLegendGridView.Appearance.HeaderPanel.ForeColor;
            cadLegendSettings.ColumnHeaderFont = cadLegendGridView.Appearance.HeaderPanel.Font;
            cadLegendSettings.ColumnFontColor = cadLegendGridView.Appearance.Row.ForeColor;
            cadLegendSettings.ColumnFont = cadLegendGridView.Appearance.Row.Font;
            cadLegendSettings.ShowGridLines = CadLegendShowGridLines;
            cadLegendSettings.GridViewLayout = layout;

            // Convert the cad legend settings to an XML document.
            XmlSerializer serializer = new XmlSerializer(typeof(CadLegendSettings));
            StringWriter stringWriter = new StringWriter();
            serializer.Serialize(stringWriter, cadLegendSettings);
            string settingsXml = stringWriter.ToString();

            // Store the cad legend settings to the database.
            CadDrawingRenderer.Model.SaveSettingsToDb("CadLegendSettings", CadLegendId, settingsXml);
        }

        // Loads and deserializes the cad legend settings from the database.
        private void LoadCadLegendSettingsFromDb()
        {
            try
            {
                // Load the settings into an XML document.
                string settingsXml = null;
                CadDrawingRenderer.Model.LoadSettingsFromDb("CadLegendSettings", CadLegendId, ref settingsXml);
                // Returns with the legend unchanged when nothing is stored for this id.
                if (String.IsNullOrEmpty(settingsXml) == true) { return; }

                // Convert the XML document into cad legend settings.
                XmlSerializer serializer = new XmlSerializer(typeof(CadLegendSettings));
                StringReader stringReader = new StringReader(settingsXml);
                CadLegendSettings cadLegendSettings = (CadLegendSettings)serializer.Deserialize(stringReader);

                // Apply the cad legend settings.
                this.Left = cadLegendSettings.Left;
                this.Top = cadLegendSettings.Top;
                this.Width = cadLegendSettings.Width;
                this.Height = cadLegendSettings.Height;
                CadLegendTitleBar.ForeColor = cadLegendSettings.TitleBarFontColor;
                CadLegendTitleBar.Font = cadLegendSettings.TitleBarFont;
                GridView cadLegendGridView = CadLegendGridControl.MainView as GridView;
                cadLegendGridView.Appearance.HeaderPanel.ForeColor = cadLegendSettings.ColumnHeaderFontColor;
                cadLegendGridView.Appearance.HeaderPanel.Font = cadLegendSettings.ColumnHeaderFont;
                cadLegendGridView.Appearance.Row.ForeColor = cadLegendSettings.ColumnFontColor;
                cadLegendGridView.Appearance.Row.Font = cadLegendSettings.ColumnFont;
                CadLegendShowGridLines = cadLegendSettings.ShowGridLines;

                if (cadLegendSettings.GridViewLayout != null)
                {
                    string layout = cadLegendSettings.GridViewLayout;
                    MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(layout));
                    CadLegendGridControl.MainView.RestoreLayoutFromStream(ms);
                }

                // Apply the locations and sizes of the necessary controls according to the fonts used.
                CadLegendTitleBar.Height = CadLegendTitleBar.Font.Height;
                CadLegendGridControl.Left = SystemInformation.BorderSize.Width;
                CadLegendGridControl.Top = SystemInformation.BorderSize.Height + CadLegendTitleBar.Height;
                CadLegendGridControl.Width = this.Width - SystemInformation.BorderSize.Width * 2;
                CadLegendGridControl.Height = this.Height - CadLegendTitleBar.Height - SystemInformation.BorderSize.Height * 2;
            }
            catch (Exception ex)
            {
                // This should rarely happen... User-friendly data errors should be caught and handled.
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
        }

        // Deserializes the cad legend settings from the database.
        public CadLegendSettings GetCadLegendSettingsFromDb()
        {
            // Returns null when nothing is stored or when loading or deserializing fails. The
            // legend itself is never changed here.
            CadLegendSettings cadLegendSettings = null;

            try
            {
                // Load the XML document from the database.
                string settingsXml = null;
                CadDrawingRenderer.Model.LoadSettingsFromDb("CadLegendSettings", CadLegendId, ref settingsXml);
                if (String.IsNullOrEmpty(settingsXml) == true) { return cadLegendSettings; }

                // Convert the XML document into cad legend settings.
                XmlSerializer serializer = new XmlSerializer(typeof(CadLegendSettings));
                StringReader stringReader = new StringReader(settingsXml);
                cadLegendSettings = (CadLegendSettings)serializer.Deserialize(stringReader);
            }
            catch (Exception) { }

            return cadLegendSettings;
        }

    } // End of CadLegend class.
}
