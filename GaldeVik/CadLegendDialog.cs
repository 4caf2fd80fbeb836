/*
 * Lets the user edit three font-and-color pairs for a CAD legend (title, column header, column)
 * and a grid-lines flag. The caller assigns CadLegendBackColor and then the font, color and flag
 * properties, shows the form, and reads the same properties back. Each font or color setter
 * refreshes the matching sample labels. It then compares the current font and color with the
 * defaults from CadLegendSettings for the current back color, and checks and disables that
 * section's "Use default font" box when they match. The "Set Font" buttons and the check boxes
 * both write through these same setters, so the labels and check boxes always follow the stored
 * values.
 */
using System.Windows.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace GaldeVik
{
    /// <summary>
    /// The dialog for managing the settings for the CAD legend.
    /// </summary>
    public class CadLegendDialog : XtraForm
    {
        /// <summary>
        /// Backing fields for the three sections; each font stays null until its property setter
        /// runs, and the color setters rely on that null to leave the default box unchecked.
        /// </summary>
        private Color titleBarFontColor;
        private Font titleBarFont;
        private Color columnHeaderFontColor;
        private Font columnHeaderFont;
        private Color columnFontColor;
        private Font columnFont;

        /// <summary>
        /// Container for designer-created components; disposed in Dispose when not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private GroupControl groupControlTitle;
        private LabelControl labelControlTitleBarFontSampleText;
        private LabelControl labelControlTitleBarFontNameText;
        private SimpleButton simpleButtonTitleBarSetFont;
        private LabelControl labelControlTitleBarFontSample;
        private LabelControl labelControlTitleBarFontName;
        private SimpleButton simpleButtonCancel;
        private SimpleButton simpleButtonOK;
        private LabelControl labelControlTitleBarFontSizeText;
        private LabelControl labelControlTitleBarFontSize;
        private GroupControl groupControlColumnHeader;
        private LabelControl labelControlColumnHeaderFontSizeText;
        private LabelControl labelControlColumnHeaderFontSize;
        private LabelControl labelControlColumnHeaderFontSampleText;
        private LabelControl labelControlColumnHeaderFontNameText;
        private SimpleButton simpleButtonColumnHeaderSetFont;
        private LabelControl labelControlColumnHeaderFontSample;
        private LabelControl labelControlColumnHeaderFontName;
        private GroupControl groupControlColumn;
        private LabelControl labelControlColumnFontSizeText;
        private LabelControl labelControlColumnFontSize;
        private LabelControl labelControlColumnFontSampleText;
        private LabelControl labelControlColumnFontNameText;
        private SimpleButton simpleButtonColumnSetFont;
        private LabelControl labelControlColumnFontSample;
        private LabelControl labelControlColumnFontName;
        private CheckEdit checkEditTitleBarUseDefaultFont;
        private CheckEdit checkEditColumnHeaderUseDefaultFont;
        private CheckEdit checkEditColumnUseDefaultFont;
        private GroupControl groupControlMiscellaneous;
        private CheckEdit checkEditShowGridLines;

        /// <summary>
        /// Constructs the CAD legend dialog.
        /// </summary>
        public CadLegendDialog()
        {
            // Builds and lays out all controls and wires the button and check box events; the font
            // and color fields stay unset until the caller assigns the properties.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the background color of the CAD legend.  This determines the appropriate font
        /// color to use when restoring the default settings for each font and color.
        /// </summary>
        public Color CadLegendBackColor
        {
            // Stored only; it has no effect on the controls itself. It is read each time a default
            // color is fetched, so assign it before the font and color properties or the default
            // check boxes are computed against the wrong color.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the color for the font used for the CAD legend title.
        /// </summary>
        public Color TitleBarFontColor
        {
            get
            {
                return titleBarFontColor;
            }
            set
            {
                // Stores the color and tints the sample label; the default-font check below is the
                // same as in TitleBarFont, so the box reflects whichever of the two was assigned
                // last.
                titleBarFontColor = value;
                labelControlTitleBarFontSampleText.ForeColor = titleBarFontColor;

                // update the check box for the default font
                Color defaultTitleBarFontColor = CadLegendSettings.GetDefaultTitleBarFontColor(CadLegendBackColor);
                Font defaultTitleBarFont = CadLegendSettings.GetDefaultTitleBarFont();
                // Colors are compared by ToArgb rather than ==, because Color equality also
                // compares name and known-color state; Color.Black and Color.FromArgb(0, 0, 0)
                // differ under == but share the ARGB value. The font must also match by name, size
                // and style. When the color is assigned before any font, the null test makes the
                // result false.
                bool value2 = (titleBarFont != null) &&
                    (titleBarFontColor.ToArgb() == defaultTitleBarFontColor.ToArgb()) &&
                    (titleBarFont.Name == defaultTitleBarFont.Name) &&
                    (titleBarFont.Size == defaultTitleBarFont.Size) &&
                    (titleBarFont.Style == defaultTitleBarFont.Style);
                // When the values match the defaults, the box is checked and disabled so it cannot
                // be unchecked; picking any other font or color re-enables and unchecks it.
                // Changing Checked here raises CheckedChanged, which rewrites the defaults through
                // these setters.
                checkEditTitleBarUseDefaultFont.Checked = value2;
                checkEditTitleBarUseDefaultFont.Enabled = !value2;
            }
        }

        /// <summary>
        /// Gets or sets the font for the CAD legend title.
        /// </summary>
        public Font TitleBarFont
        {
            get
            {
                return titleBarFont;
            }
            set
            {
                titleBarFont = value;
                labelControlTitleBarFontNameText.Text = titleBarFont.Name;
                // Convert.ToInt32 rounds the float point size to the nearest integer, with halves
                // going to the even number. For example, 8.25 shows "8", 10.5 shows "10" and 11.5
                // shows "12". Only the label is rounded; the stored font keeps its exact size.
                labelControlTitleBarFontSizeText.Text = Convert.ToInt32(titleBarFont.Size).ToString();
                // The sample label takes the chosen font directly, so the preview shows the real
                // face, size and style.
                labelControlTitleBarFontSampleText.Font = titleBarFont;

                // update the check box for the default font
                Color defaultTitleBarFontColor = CadLegendSettings.GetDefaultTitleBarFontColor(CadLegendBackColor);
                Font defaultTitleBarFont = CadLegendSettings.GetDefaultTitleBarFont();
                bool value2 = (titleBarFont != null) && 
                    (titleBarFontColor.ToArgb() == defaultTitleBarFontColor.ToArgb()) &&
                    (titleBarFont.Name == defaultTitleBarFont.Name) &&
                    (titleBarFont.Size == defaultTitleBarFont.Size) &&
                    (titleBarFont.Style == defaultTitleBarFont.Style);
                checkEditTitleBarUseDefaultFont.Checked = value2;
                checkEditTitleBarUseDefaultFont.Enabled = !value2;
            }
        }

        /// <summary>
        /// Gets or sets the color for the font used for each CAD legend column header.
        /// </summary>
        public Color ColumnHeaderFontColor
        {
            get
            {
                return columnHeaderFontColor;
            }
            set
            {
                // Same pattern as TitleBarFontColor, but against the column-header defaults.
                columnHeaderFontColor = value;
                labelControlColumnHeaderFontSampleText.ForeColor = columnHeaderFontColor;

                // update the check box for the default font
                Color defaultColumnHeaderFontColor = CadLegendSettings.GetDefaultColumnHeaderFontColor(CadLegendBackColor);
                Font defaultColumnHeaderFont = CadLegendSettings.GetDefaultColumnHeaderFont();
                bool value2 = (columnHeaderFont != null) &&
                    (columnHeaderFontColor.ToArgb() == defaultColumnHeaderFontColor.ToArgb()) &&
                    (columnHeaderFont.Name == defaultColumnHeaderFont.Name) &&
                    (columnHeaderFont.Size == defaultColumnHeaderFont.Size) &&
                    (columnHeaderFont.Style == defaultColumnHeaderFont.Style);
                checkEditColumnHeaderUseDefaultFont.Checked = value2;
                checkEditColumnHeaderUseDefaultFont.Enabled = !value2;
            }
        }

        /// <summary>
        /// Gets or sets the font for each CAD legend column header.
        /// </summary>
        public Font ColumnHeaderFont
        {
            get
            {
                return columnHeaderFont;
            }
            set
            {
                // Same pattern as TitleBarFont: the labels are updated first, then the default
                // check box is recomputed from the stored color and this font.
                columnHeaderFont = value;
                labelControlColumnHeaderFontNameText.Text = columnHeaderFont.Name;
                labelControlColumnHeaderFontSizeText.Text = Convert.ToInt32(columnHeaderFont.Size).ToString();
                labelControlColumnHeaderFontSampleText.Font = columnHeaderFont;

                // update the check box for the default font
                Color defaultColumnHeaderFontColor = CadLegendSettings.GetDefaultColumnHeaderFontColor(CadLegendBackColor);
                Font defaultColumnHeaderFont = CadLegendSettings.GetDefaultColumnHeaderFont();
                bool value2 = (columnHeaderFont != null) &&
                    (columnHeaderFontColor.ToArgb() == defaultColumnHeaderFontColor.ToArgb()) &&
                    (columnHeaderFont.Name == defaultColumnHeaderFont.Name) &&
                    (columnHeaderFont.Size == defaultColumnHeaderFont.Size) &&
                    (columnHeaderFont.Style == defaultColumnHeaderFont.Style);
                checkEditColumnHeaderUseDefaultFont.Checked = value2;
                checkEditColumnHeaderUseDefaultFont.Enabled = !value2;
            }
        }

        /// <summary>
        /// Gets or sets the color for the font used for each CAD legend column.
        /// </summary>
        public Color ColumnFontColor
        {
            get
            {
                return columnFontColor;
            }
            set
            {
                // Same pattern as TitleBarFontColor, but against the column defaults.
                columnFontColor = value;
                labelControlColumnFontSampleText.ForeColor = columnFontColor;

                // update the check box for the default font
                Color defaultColumnFontColor = CadLegendSettings.GetDefaultColumnFontColor(CadLegendBackColor);
                Font defaultColumnFont = CadLegendSettings.GetDefaultColumnFont();
                bool value2 = (columnFont != null) &&
                    (columnFontColor.ToArgb() == defaultColumnFontColor.ToArgb()) &&
                    (columnFont.Name == defaultColumnFont.Name) &&
                    (columnFont.Size == defaultColumnFont.Size) &&
                    (columnFont.Style == defaultColumnFont.Style);
                checkEditColumnUseDefaultFont.Checked = value2;
                checkEditColumnUseDefaultFont.Enabled = !value2;
            }
        }

        /// <summary>
        /// Gets or sets the font for each CAD legend column.
        /// </summary>
        public Font ColumnFont
        {
            get
            {
                return columnFont;
            }
            set
            {
                // Same pattern as TitleBarFont: the labels are updated first, then the default
                // check box is recomputed from the stored color and this font.
                columnFont = value;
                labelControlColumnFontNameText.Text = columnFont.Name;
                labelControlColumnFontSizeText.Text = Convert.ToInt32(columnFont.Size).ToString();
                labelControlColumnFontSampleText.Font = columnFont;

                // update the check box for the default font
                Color defaultColumnFontColor = CadLegendSettings.GetDefaultColumnFontColor(CadLegendBackColor);
                Font defaultColumnFont = CadLegendSettings.GetDefaultColumnFont();
                bool value2 = (columnFont != null) &&
                    (columnFontColor.ToArgb() == defaultColumnFontColor.ToArgb()) &&
                    (columnFont.Name == defaultColumnFont.Name) &&
                    (columnFont.Size == defaultColumnFont.Size) &&
                    (columnFont.Style == defaultColumnFont.Style);
                checkEditColumnUseDefaultFont.Checked = value2;
                checkEditColumnUseDefaultFont.Enabled = !value2;
            }
        }

        /// <summary>
        /// Gets or sets whether to show the grid lines in the CAD legend.
        /// </summary>
        public bool ShowGridLines
        {
            get
            {
                // No backing field; the check box itself holds the flag, so the value reads back
                // exactly as the user left it.
                return checkEditShowGridLines.Checked;
            }
            set
            {
                checkEditShowGridLines.Checked = value;
            }
        }

        /// <summary>
        /// Handles the BaseButton.Click event for the "Set Font" button for the CAD legend title.
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event arguments</param>
        private void simpleButtonTitleBarSetFont_Click(object sender, EventArgs e)
        {
            // The dialog is created per click and disposed by the using block; a cancelled dialog
            // leaves the properties unchanged.
            using (FontDialog fontDialog = new FontDialog())
            {
                fontDialog.FontMustExist = true;
                // The selectable point sizes are limited to 4 through 48, and ShowColor lets the
                // user choose the font color in the same dialog.
                fontDialog.MaxSize = 48;
                fontDialog.MinSize = 4;
                fontDialog.ShowColor = true;
                fontDialog.Color = TitleBarFontColor;
                // A null font is skipped so the dialog opens with its own default font instead.
                if (TitleBarFont != null)
                {
                    fontDialog.Font = TitleBarFont;
                }
                if (fontDialog.ShowDialog() == DialogResult.OK)
                {
                    // The color is assigned before the font, so the font setter's default check
                    // runs last and sees both new values.
                    TitleBarFontColor = fontDialog.Color;
                    TitleBarFont = fontDialog.Font;
                }
            }
        }

        /// <summary>
        /// Handles the DevExpress.XtraEditors.Controls.CheckedChanged event for the check box for the default font
        /// for the CAD legend title.
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event arguments</param>
        private void checkEditTitleBarUseDefaultFont_CheckedChanged(object sender, EventArgs e)
        {
            // Only the checked state acts; unchecking does nothing, and the setters disable the
            // box once the defaults apply.
            if (checkEditTitleBarUseDefaultFont.Checked)
            {
                // Focus moves to the button before the setters disable this check box, so focus is
                // not left on a disabled control.
                simpleButtonTitleBarSetFont.Focus();
                // The color goes first, so the font setter's final check compares the new default
                // color and font and leaves the box checked and disabled.
                TitleBarFontColor = CadLegendSettings.GetDefaultTitleBarFontColor(CadLegendBackColor);
                TitleBarFont = CadLegendSettings.GetDefaultTitleBarFont();
            }
        }

        /// <summary>
        /// Handles the BaseButton.Click event for the "Set Font" button for the CAD legend column headers.
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event arguments</param>
        private void simpleButtonColumnHeaderSetFont_Click(object sender, EventArgs e)
        {
            // Same flow as the title "Set Font" handler, applied to the column-header properties.
            using (FontDialog fontDialog = new FontDialog())
            {
                fontDialog.FontMustExist = true;
                fontDialog.MaxSize = 48;
                fontDialog.MinSize = 4;
                fontDialog.ShowColor = true;
                fontDialog.Color = ColumnHeaderFontColor;
                if (ColumnHeaderFont != null)
                {
                    fontDialog.Font = ColumnHeaderFont;
                }
                if (fontDialog.ShowDialog() == DialogResult.OK)
                {
                    ColumnHeaderFontColor = fontDialog.Color;
                    ColumnHeaderFont = fontDialog.Font;
                }
            }
        }

        /// <summary>
        /// Handles the DevExpress.XtraEditors.Controls.CheckedChanged event for the check box for the default font
        /// for the CAD legend column headers.
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event arguments</param>
        private void checkEditColumnHeaderUseDefaultFont_CheckedChanged(object sender, EventArgs e)
        {
            // Same flow as the title check box handler, restoring the column-header defaults for
            // the current back color.
            if (checkEditColumnHeaderUseDefaultFont.Checked)
            {
                simpleButtonColumnHeaderSetFont.Focus();
                ColumnHeaderFontColor = CadLegendSettings.GetDefaultColumnHeaderFontColor(CadLegendBackColor);
                ColumnHeaderFont = CadLegendSettings.GetDefaultColumnHeaderFont();
            }
        }

        /// <summary>
        /// Handles the BaseButton.Click event for the "Set Font" button for the CAD legend columns.
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event arguments</param>
        private void simpleButtonColumnSetFont_Click(object sender, EventArgs e)
        {
            // Same flow as the title "Set Font" handler, applied to the column properties.
            using (FontDialog fontDialog = new FontDialog())
            {
                fontDialog.FontMustExist = true;
                fontDialog.MaxSize = 48;
                fontDialog.MinSize = 4;
                fontDialog.ShowColor = true;
                fontDialog.Color = ColumnFontColor;
                if (ColumnFont != null)
                {
                    fontDialog.Font = ColumnFont;
                }
                if (fontDialog.ShowDialog() == DialogResult.OK)
                {
                    ColumnFontColor = fontDialog.Color;
                    ColumnFont = fontDialog.Font;
                }
            }
        }

        /// <summary>
        /// Handles the DevExpress.XtraEditors.Controls.CheckedChanged event for the check box for the default font
        /// for the CAD legend columns.
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event arguments</param>
        private void checkEditColumnUseDefaultFont_CheckedChanged(object sender, EventArgs e)
        {
            // Same flow as the title check box handler, restoring the column defaults for the
            // current back color.
            if (checkEditColumnUseDefaultFont.Checked)
            {
                simpleButtonColumnSetFont.Focus();
                ColumnFontColor = CadLegendSettings.GetDefaultColumnFontColor(CadLegendBackColor);
                ColumnFont = CadLegendSettings.GetDefaultColumnFont();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; false otherwise.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not during
            // finalization; the base form always disposes its own controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the three identical font sections, the Miscellaneous group and the OK and Cancel
        /// buttons. Layout and initialization are suspended while properties are set and resumed at
        /// the end. It wires the Click and CheckedChanged handlers, and gives OK and Cancel
        /// DialogResult values so that clicking either closes a modal dialog with that result.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupControlTitle = new GroupControl();
            this.checkEditTitleBarUseDefaultFont = new CheckEdit();
            this.labelControlTitleBarFontSizeText = new LabelControl();
            this.labelControlTitleBarFontSize = new LabelControl();
            this.labelControlTitleBarFontSampleText = new LabelControl();
            this.labelControlTitleBarFontNameText = new LabelControl();
            this.simpleButtonTitleBarSetFont = new SimpleButton();
            this.labelControlTitleBarFontSample = new LabelControl();
            this.labelControlTitleBarFontName = new LabelControl();
            this.simpleButtonCancel = new SimpleButton();
            this.simpleButtonOK = new SimpleButton();
            this.groupControlColumnHeader = new GroupControl();
            this.checkEditColumnHeaderUseDefaultFont = new CheckEdit();
            this.labelControlColumnHeaderFontSizeText = new LabelControl();
            this.labelControlColumnHeaderFontSize = new LabelControl();
            this.labelControlColumnHeaderFontSampleText = new LabelControl();
            this.labelControlColumnHeaderFontNameText = new LabelControl();
            this.simpleButtonColumnHeaderSetFont = new SimpleButton();
            this.labelControlColumnHeaderFontSample = new LabelControl();
            this.labelControlColumnHeaderFontName = new LabelControl();
            this.groupControlColumn = new GroupControl();
            this.checkEditColumnUseDefaultFont = new CheckEdit();
            this.labelControlColumnFontSizeText = new LabelControl();
            this.labelControlColumnFontSize = new LabelControl();
            this.labelControlColumnFontSampleText = new LabelControl();
            this.labelControlColumnFontNameText = new LabelControl();
            this.simpleButtonColumnSetFont = new SimpleButton();
            this.labelControlColumnFontSample = new LabelControl();
            this.labelControlColumnFontName = new LabelControl();
            this.groupControlMiscellaneous = new GroupControl();
            this.checkEditShowGridLines = new CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlTitle)).BeginInit();
            this.groupControlTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditTitleBarUseDefaultFont.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlColumnHeader)).BeginInit();
            this.groupControlColumnHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditColumnHeaderUseDefaultFont.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlColumn)).BeginInit();
            this.groupControlColumn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditColumnUseDefaultFont.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMiscellaneous)).BeginInit();
            this.groupControlMiscellaneous.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowGridLines.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupControlTitle
            // 
            this.groupControlTitle.Controls.Add(this.checkEditTitleBarUseDefaultFont);
            this.groupControlTitle.Controls.Add(this.labelControlTitleBarFontSizeText);
            this.groupControlTitle.Controls.Add(this.labelControlTitleBarFontSize);
            this.groupControlTitle.Controls.Add(this.labelControlTitleBarFontSampleText);
            this.groupControlTitle.Controls.Add(this.labelControlTitleBarFontNameText);
            this.groupControlTitle.Controls.Add(this.simpleButtonTitleBarSetFont);
            this.groupControlTitle.Controls.Add(this.labelControlTitleBarFontSample);
            this.groupControlTitle.Controls.Add(this.labelControlTitleBarFontName);
            this.groupControlTitle.Location = new System.Drawing.Point(12, 10);
            this.groupControlTitle.Name = "groupControlTitle";
            this.groupControlTitle.Size = new System.Drawing.Size(370, 130);
            this.groupControlTitle.TabIndex = 1;
            this.groupControlTitle.Text = "Title";
            // 
            // checkEditTitleBarUseDefaultFont
            // 
            this.checkEditTitleBarUseDefaultFont.Location = new System.Drawing.Point(260, 57);
            this.checkEditTitleBarUseDefaultFont.Name = "checkEditTitleBarUseDefaultFont";
            this.checkEditTitleBarUseDefaultFont.Properties.Caption = "Use default font";
            this.checkEditTitleBarUseDefaultFont.Size = new System.Drawing.Size(100, 19);
            this.checkEditTitleBarUseDefaultFont.TabIndex = 1;
            this.checkEditTitleBarUseDefaultFont.ToolTip = "Sets the default font for the CAD legend title.";
            this.checkEditTitleBarUseDefaultFont.CheckedChanged += new System.EventHandler(this.checkEditTitleBarUseDefaultFont_CheckedChanged);
            // 
            // labelControlTitleBarFontSizeText
            // 
            this.labelControlTitleBarFontSizeText.Location = new System.Drawing.Point(60, 52);
            this.labelControlTitleBarFontSizeText.Name = "labelControlTitleBarFontSizeText";
            this.labelControlTitleBarFontSizeText.Size = new System.Drawing.Size(42, 13);
            this.labelControlTitleBarFontSizeText.TabIndex = 6;
            this.labelControlTitleBarFontSizeText.Text = "Size text";
            // 
            // labelControlTitleBarFontSize
            // 
            this.labelControlTitleBarFontSize.Location = new System.Drawing.Point(12, 52);
            this.labelControlTitleBarFontSize.Name = "labelControlTitleBarFontSize";
            this.labelControlTitleBarFontSize.Size = new System.Drawing.Size(23, 13);
            this.labelControlTitleBarFontSize.TabIndex = 5;
            this.labelControlTitleBarFontSize.Text = "Size:";
            // 
            // labelControlTitleBarFontSampleText
            // 
            this.labelControlTitleBarFontSampleText.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelControlTitleBarFontSampleText.AutoSizeMode = LabelAutoSizeMode.None;
            this.labelControlTitleBarFontSampleText.BorderStyle = BorderStyles.Simple;
            this.labelControlTitleBarFontSampleText.Location = new System.Drawing.Point(60, 82);
            this.labelControlTitleBarFontSampleText.Name = "labelControlTitleBarFontSampleText";
            this.labelControlTitleBarFontSampleText.Size = new System.Drawing.Size(300, 40);
            this.labelControlTitleBarFontSampleText.TabIndex = 2;
            this.labelControlTitleBarFontSampleText.Text = "Title";
            // 
            // labelControlTitleBarFontNameText
            // 
            this.labelControlTitleBarFontNameText.Location = new System.Drawing.Point(60, 32);
            this.labelControlTitleBarFontNameText.Name = "labelControlTitleBarFontNameText";
            this.labelControlTitleBarFontNameText.Size = new System.Drawing.Size(45, 13);
            this.labelControlTitleBarFontNameText.TabIndex = 4;
            this.labelControlTitleBarFontNameText.Text = "Font text";
            // 
            // simpleButtonTitleBarSetFont
            // 
            this.simpleButtonTitleBarSetFont.Location = new System.Drawing.Point(260, 27);
            this.simpleButtonTitleBarSetFont.Name = "simpleButtonTitleBarSetFont";
            this.simpleButtonTitleBarSetFont.Size = new System.Drawing.Size(100, 23);
            this.simpleButtonTitleBarSetFont.TabIndex = 0;
            this.simpleButtonTitleBarSetFont.Text = "Set Font...";
            this.simpleButtonTitleBarSetFont.ToolTip = "Displays the font selection dialog for the CAD legend title.";
            this.simpleButtonTitleBarSetFont.Click += new System.EventHandler(this.simpleButtonTitleBarSetFont_Click);
            // 
            // labelControlTitleBarFontSample
            // 
            this.labelControlTitleBarFontSample.Location = new System.Drawing.Point(12, 82);
            this.labelControlTitleBarFontSample.Name = "labelControlTitleBarFontSample";
            this.labelControlTitleBarFontSample.Size = new System.Drawing.Size(38, 13);
            this.labelControlTitleBarFontSample.TabIndex = 7;
            this.labelControlTitleBarFontSample.Text = "Sample:";
            // 
            // labelControlTitleBarFontName
            // 
            this.labelControlTitleBarFontName.Location = new System.Drawing.Point(12, 32);
            this.labelControlTitleBarFontName.Name = "labelControlTitleBarFontName";
            this.labelControlTitleBarFontName.Size = new System.Drawing.Size(26, 13);
            this.labelControlTitleBarFontName.TabIndex = 3;
            this.labelControlTitleBarFontName.Text = "Font:";
            // 
            // simpleButtonCancel
            // 
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.Location = new System.Drawing.Point(282, 530);
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Size = new System.Drawing.Size(100, 23);
            this.simpleButtonCancel.TabIndex = 0;
            this.simpleButtonCancel.Text = "Cancel";
            this.simpleButtonCancel.ToolTip = "Cancels any changes to the legend settings and closes the dialog.";
            // 
            // simpleButtonOK
            // 
            this.simpleButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButtonOK.Location = new System.Drawing.Point(172, 530);
            this.simpleButtonOK.Name = "simpleButtonOK";
            this.simpleButtonOK.Size = new System.Drawing.Size(100, 23);
            this.simpleButtonOK.TabIndex = 5;
            this.simpleButtonOK.Text = "OK";
            this.simpleButtonOK.ToolTip = "Accepts the legend settings and closes the dialog.";
            // 
            // groupControlColumnHeader
            // 
            this.groupControlColumnHeader.Controls.Add(this.checkEditColumnHeaderUseDefaultFont);
            this.groupControlColumnHeader.Controls.Add(this.labelControlColumnHeaderFontSizeText);
            this.groupControlColumnHeader.Controls.Add(this.labelControlColumnHeaderFontSize);
            this.groupControlColumnHeader.Controls.Add(this.labelControlColumnHeaderFontSampleText);
            this.groupControlColumnHeader.Controls.Add(this.labelControlColumnHeaderFontNameText);
            this.groupControlColumnHeader.Controls.Add(this.simpleButtonColumnHeaderSetFont);
            this.groupControlColumnHeader.Controls.Add(this.labelControlColumnHeaderFontSample);
            this.groupControlColumnHeader.Controls.Add(this.labelControlColumnHeaderFontName);
            this.groupControlColumnHeader.Location = new System.Drawing.Point(12, 155);
            this.groupControlColumnHeader.Name = "groupControlColumnHeader";
            this.groupControlColumnHeader.Size = new System.Drawing.Size(370, 130);
            this.groupControlColumnHeader.TabIndex = 2;
            this.groupControlColumnHeader.Text = "Column header";
            // 
            // checkEditColumnHeaderUseDefaultFont
            // 
            this.checkEditColumnHeaderUseDefaultFont.Location = new System.Drawing.Point(260, 57);
            this.checkEditColumnHeaderUseDefaultFont.Name = "checkEditColumnHeaderUseDefaultFont";
            this.checkEditColumnHeaderUseDefaultFont.Properties.Caption = "Use default font";
            this.checkEditColumnHeaderUseDefaultFont.Size = new System.Drawing.Size(100, 19);
            this.checkEditColumnHeaderUseDefaultFont.TabIndex = 1;
            this.checkEditColumnHeaderUseDefaultFont.ToolTip = "Sets the default font for the CAD legend title.";
            this.checkEditColumnHeaderUseDefaultFont.CheckedChanged += new System.EventHandler(this.checkEditColumnHeaderUseDefaultFont_CheckedChanged);
            // 
            // labelControlColumnHeaderFontSizeText
            // 
            this.labelControlColumnHeaderFontSizeText.Location = new System.Drawing.Point(60, 52);
            this.labelControlColumnHeaderFontSizeText.Name = "labelControlColumnHeaderFontSizeText";
            this.labelControlColumnHeaderFontSizeText.Size = new System.Drawing.Size(42, 13);
            this.labelControlColumnHeaderFontSizeText.TabIndex = 6;
            this.labelControlColumnHeaderFontSizeText.Text = "Size text";
            // 
            // labelControlColumnHeaderFontSize
            // 
            this.labelControlColumnHeaderFontSize.Location = new System.Drawing.Point(12, 52);
            this.labelControlColumnHeaderFontSize.Name = "labelControlColumnHeaderFontSize";
            this.labelControlColumnHeaderFontSize.Size = new System.Drawing.Size(23, 13);
            this.labelControlColumnHeaderFontSize.TabIndex = 5;
            this.labelControlColumnHeaderFontSize.Text = "Size:";
            // 
            // labelControlColumnHeaderFontSampleText
            // 
            this.labelControlColumnHeaderFontSampleText.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelControlColumnHeaderFontSampleText.AutoSizeMode = LabelAutoSizeMode.None;
            this.labelControlColumnHeaderFontSampleText.BorderStyle = BorderStyles.Simple;
            this.labelControlColumnHeaderFontSampleText.Location = new System.Drawing.Point(60, 82);
            this.labelControlColumnHeaderFontSampleText.Name = "labelControlColumnHeaderFontSampleText";
            this.labelControlColumnHeaderFontSampleText.Size = new System.Drawing.Size(300, 40);
            this.labelControlColumnHeaderFontSampleText.TabIndex = 2;
            this.labelControlColumnHeaderFontSampleText.Text = "Column header";
            // 
            // labelControlColumnHeaderFontNameText
            // 
            this.labelControlColumnHeaderFontNameText.Location = new System.Drawing.Point(60, 32);
            this.labelControlColumnHeaderFontNameText.Name = "labelControlColumnHeaderFontNameText";
            this.labelControlColumnHeaderFontNameText.Size = new System.Drawing.Size(45, 13);
            this.labelControlColumnHeaderFontNameText.TabIndex = 4;
            this.labelControlColumnHeaderFontNameText.Text = "Font text";
            // 
            // simpleButtonColumnHeaderSetFont
            // 
            this.simpleButtonColumnHeaderSetFont.Location = new System.Drawing.Point(260, 27);
            this.simpleButtonColumnHeaderSetFont.Name = "simpleButtonColumnHeaderSetFont";
            this.simpleButtonColumnHeaderSetFont.Size = new System.Drawing.Size(100, 23);
            this.simpleButtonColumnHeaderSetFont.TabIndex = 0;
            this.simpleButtonColumnHeaderSetFont.Text = "Set Font...";
            this.simpleButtonColumnHeaderSetFont.ToolTip = "Displays the font selection dialog for CAD legend column headers.";
            this.simpleButtonColumnHeaderSetFont.Click += new System.EventHandler(this.simpleButtonColumnHeaderSetFont_Click);
            // 
            // labelControlColumnHeaderFontSample
            // 
            this.labelControlColumnHeaderFontSample.Location = new System.Drawing.Point(12, 82);
            this.labelControlColumnHeaderFontSample.Name = "labelControlColumnHeaderFontSample";
            this.labelControlColumnHeaderFontSample.Size = new System.Drawing.Size(38, 13);
            this.labelControlColumnHeaderFontSample.TabIndex = 7;
            this.labelControlColumnHeaderFontSample.Text = "Sample:";
            // 
            // labelControlColumnHeaderFontName
            // 
            this.labelControlColumnHeaderFontName.Location = new System.Drawing.Point(12, 32);
            this.labelControlColumnHeaderFontName.Name = "labelControlColumnHeaderFontName";
            this.labelControlColumnHeaderFontName.Size = new System.Drawing.Size(26, 13);
            this.labelControlColumnHeaderFontName.TabIndex = 3;
            this.labelControlColumnHeaderFontName.Text = "Font:";
            // 
            // groupControlColumn
            // 
            this.groupControlColumn.Controls.Add(this.checkEditColumnUseDefaultFont);
            this.groupControlColumn.Controls.Add(this.labelControlColumnFontSizeText);
            this.groupControlColumn.Controls.Add(this.labelControlColumnFontSize);
            this.groupControlColumn.Controls.Add(this.labelControlColumnFontSampleText);
            this.groupControlColumn.Controls.Add(this.labelControlColumnFontNameText);
            this.groupControlColumn.Controls.Add(this.simpleButtonColumnSetFont);
            this.groupControlColumn.Controls.Add(this.labelControlColumnFontSample);
            this.groupControlColumn.Controls.Add(this.labelControlColumnFontName);
            this.groupControlColumn.Location = new System.Drawing.Point(12, 300);
            this.groupControlColumn.Name = "groupControlColumn";
            this.groupControlColumn.Size = new System.Drawing.Size(370, 130);
            this.groupControlColumn.TabIndex = 3;
            this.groupControlColumn.Text = "Column";
            // 
            // checkEditColumnUseDefaultFont
            // 
            this.checkEditColumnUseDefaultFont.Location = new System.Drawing.Point(260, 57);
            this.checkEditColumnUseDefaultFont.Name = "checkEditColumnUseDefaultFont";
            this.checkEditColumnUseDefaultFont.Properties.Caption = "Use default font";
            this.checkEditColumnUseDefaultFont.Size = new System.Drawing.Size(100, 19);
            this.checkEditColumnUseDefaultFont.TabIndex = 1;
            this.checkEditColumnUseDefaultFont.ToolTip = "Sets the default font for the CAD legend title.";
            this.checkEditColumnUseDefaultFont.CheckedChanged += new System.EventHandler(this.checkEditColumnUseDefaultFont_CheckedChanged);
            // 
            // labelControlColumnFontSizeText
            // 
            this.labelControlColumnFontSizeText.Location = new System.Drawing.Point(60, 52);
            this.labelControlColumnFontSizeText.Name = "labelControlColumnFontSizeText";
            this.labelControlColumnFontSizeText.Size = new System.Drawing.Size(42, 13);
            this.labelControlColumnFontSizeText.TabIndex = 6;
            this.labelControlColumnFontSizeText.Text = "Size text";
            // 
            // labelControlColumnFontSize
            // 
            this.labelControlColumnFontSize.Location = new System.Drawing.Point(12, 52);
            this.labelControlColumnFontSize.Name = "labelControlColumnFontSize";
            this.labelControlColumnFontSize.Size = new System.Drawing.Size(23, 13);
            this.labelControlColumnFontSize.TabIndex = 5;
            this.labelControlColumnFontSize.Text = "Size:";
            // 
            // labelControlColumnFontSampleText
            // 
            this.labelControlColumnFontSampleText.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelControlColumnFontSampleText.AutoSizeMode = LabelAutoSizeMode.None;
            this.labelControlColumnFontSampleText.BorderStyle = BorderStyles.Simple;
            this.labelControlColumnFontSampleText.Location = new System.Drawing.Point(60, 82);
            this.labelControlColumnFontSampleText.Name = "labelControlColumnFontSampleText";
            this.labelControlColumnFontSampleText.Size = new System.Drawing.Size(300, 40);
            this.labelControlColumnFontSampleText.TabIndex = 2;
            this.labelControlColumnFontSampleText.Text = "Column";
            // 
            // labelControlColumnFontNameText
            // 
            this.labelControlColumnFontNameText.Location = new System.Drawing.Point(60, 32);
            this.labelControlColumnFontNameText.Name = "labelControlColumnFontNameText";
            this.labelControlColumnFontNameText.Size = new System.Drawing.Size(45, 13);
            this.labelControlColumnFontNameText.TabIndex = 4;
            this.labelControlColumnFontNameText.Text = "Font text";
            // 
            // simpleButtonColumnSetFont
            // 
            this.simpleButtonColumnSetFont.Location = new System.Drawing.Point(260, 27);
            this.simpleButtonColumnSetFont.Name = "simpleButtonColumnSetFont";
            this.simpleButtonColumnSetFont.Size = new System.Drawing.Size(100, 23);
            this.simpleButtonColumnSetFont.TabIndex = 0;
            this.simpleButtonColumnSetFont.Text = "Set Font...";
            this.simpleButtonColumnSetFont.ToolTip = "Displays the font selection dialog for CAD legend columns.";
            this.simpleButtonColumnSetFont.Click += new System.EventHandler(this.simpleButtonColumnSetFont_Click);
            // 
            // labelControlColumnFontSample
            // 
            this.labelControlColumnFontSample.Location = new System.Drawing.Point(12, 82);
            this.labelControlColumnFontSample.Name = "labelControlColumnFontSample";
            this.labelControlColumnFontSample.Size = new System.Drawing.Size(38, 13);
            this.labelControlColumnFontSample.TabIndex = 7;
            this.labelControlColumnFontSample.Text = "Sample:";
            // 
            // labelControlColumnFontName
            // 
            this.labelControlColumnFontName.Location = new System.Drawing.Point(12, 32);
            this.labelControlColumnFontName.Name = "labelControlColumnFontName";
            this.labelControlColumnFontName.Size = new System.Drawing.Size(26, 13);
            this.labelControlColumnFontName.TabIndex = 3;
            this.labelControlColumnFontName.Text = "Font:";
            // 
            // groupControlMiscellaneous
            // 
            this.groupControlMiscellaneous.Controls.Add(this.checkEditShowGridLines);
            this.groupControlMiscellaneous.Location = new System.Drawing.Point(12, 445);
            this.groupControlMiscellaneous.Name = "groupControlMiscellaneous";
            this.groupControlMiscellaneous.Size = new System.Drawing.Size(370, 70);
            this.groupControlMiscellaneous.TabIndex = 4;
            this.groupControlMiscellaneous.Text = "Miscellaneous";
            // 
            // checkEditShowGridLines
            // 
            this.checkEditShowGridLines.Location = new System.Drawing.Point(10, 32);
            this.checkEditShowGridLines.Name = "checkEditShowGridLines";
            this.checkEditShowGridLines.Properties.Caption = "Show grid lines";
            this.checkEditShowGridLines.Size = new System.Drawing.Size(100, 19);
            this.checkEditShowGridLines.TabIndex = 0;
            this.checkEditShowGridLines.ToolTip = "Sets the default font for the CAD legend title.";
            // 
            // CadLegendDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(394, 567);
            this.Controls.Add(this.groupControlMiscellaneous);
            this.Controls.Add(this.groupControlColumn);
            this.Controls.Add(this.groupControlColumnHeader);
            this.Controls.Add(this.simpleButtonOK);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.groupControlTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CadLegendDialog";
            this.Text = "Legend Settings";
            ((System.ComponentModel.ISupportInitialize)(this.groupControlTitle)).EndInit();
            this.groupControlTitle.ResumeLayout(false);
            this.groupControlTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditTitleBarUseDefaultFont.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlColumnHeader)).EndInit();
            this.groupControlColumnHeader.ResumeLayout(false);
            this.groupControlColumnHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditColumnHeaderUseDefaultFont.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlColumn)).EndInit();
            this.groupControlColumn.ResumeLayout(false);
            this.groupControlColumn.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditColumnUseDefaultFont.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMiscellaneous)).EndInit();
            this.groupControlMiscellaneous.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowGridLines.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
