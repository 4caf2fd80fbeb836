/*
 * A DevExpress dialog that edits one FSMarkStyle in place, covering pen colour, width, line
 * pattern, fill brush, background and alpha, with a JTStyleView preview that is refreshed after
 * each change. LoadStyle stores the style and fills the controls while the shared
 * IsGuiEventHandlersEnabled flag is off, so filling them writes nothing back. After that, each
 * control handler writes its value straight into EditStyle and reloads the preview. Clicking a
 * label or image checks the radio button stored in its Tag, and that radio's checked-changed
 * handler then updates the style. OK and Cancel only set DialogResult.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using FDVUserMessage;

namespace GaldeVik
{
    public partial class ISYStyleEditor : XtraForm
    {
        /// <summary>
        /// Stays false until useBackColor has painted once. Until then
        /// UseBackColorCheckedChangedHandler ignores checkbox changes, even when handlers are
        /// enabled.
        /// </summary>
        bool b_usebackcolorpainted = false;

        /// <summary>
        /// Created in the constructor and docked into previewPanel. Every handler that edits the
        /// style passes EditStyle to it again.
        /// </summary>
        private JTStyleView _previewControl = null;
        public ISYStyleEditor()
        {
            // Handlers are muted while the designer sets up controls. EditStyle is still null
            // here, so any handler that ran would fail when it reads the style.
            IsGuiEventHandlersEnabled = false;

            InitializeComponent();

            _previewControl = new JTStyleView();
            _previewControl.Dock = DockStyle.Fill;
            this.previewPanel.Controls.Add(_previewControl);

            LinkRadioButtonsWithLabelsAndImages();

            IsGuiEventHandlersEnabled = true;
        }

        /// <summary>
        /// Handlers assign members through this property, which only compiles if FSMarkStyle is a
        /// reference type. Edits therefore land in the object the caller passed to LoadStyle. It
        /// must be set through LoadStyle before the user touches any control.
        /// </summary>
        public FSMarkStyle EditStyle { get; private set; }

        /// <summary>
        /// Color.FromArgb(int) reads the value as 0xAARRGGBB, and alpha is then forced to 255. For
        /// example, 0x0000FF has alpha 0 but becomes an opaque colour with blue 255, and -1 becomes
        /// opaque white.
        /// </summary>
        private Color FromRgb(Int32 rgb)
        {
            Color drawingColor = Color.FromArgb(rgb);
            return Color.FromArgb(255, drawingColor);
        }

        /// <summary>
        /// Masking with 0xffffff drops the alpha byte, so opaque white becomes 16777215. This is
        /// the inverse of FromRgb for the low 24 bits.
        /// </summary>
        private Int32 ToRgb(Color color)
        {
            return color.ToArgb() & 0xffffff;
        }

        public void LoadStyle(FSMarkStyle style)
        {
            try
            {
                // Handlers are disabled so that setting each control does not write back into the
                // style or reload the preview. The finally block turns them on again even if a
                // control rejects a value.
                IsGuiEventHandlersEnabled = false;

                this.EditStyle = style;
                _previewControl.LoadStyle(style);
                this.forecolorPicker.Color = FromRgb(style.PenColor);
                this.backcolorPicker.Color = FromRgb(style.BackgroundColor);
                this.useBackColor.Checked = style.BackgroundMode == FSBackgroundMode.Opaque;
                // A BrushStyle or BrushHatch value with no matching case leaves the current radio
                // selection as it is.
                switch (style.BrushStyle)
                {
                    case FSBrushStyle.Solid:
                        this.solid.Checked = true;
                        break;
                    case FSBrushStyle.Hollow:
                        this.none.Checked = true;
                        break;
                    case FSBrushStyle.Hatched:
                        switch (style.BrushHatch)
                        {
                            case FSBrushHatch.BackwardDiagonal:
                                this.diagonalHatch1.Checked = true;
                                break;
                            case FSBrushHatch.ForwardDiagonal:
                                this.diagonalHatch2.Checked = true;
                                break;
                            case FSBrushHatch.Horizontal:
                                this.horizontalHatch.Checked = true;
                                break;
                            case FSBrushHatch.Vertical:
                                this.verticalHatch.Checked = true;
                                break;
                            case FSBrushHatch.Cross:
                                this.crossHatch.Checked = true;
                                break;
                            case FSBrushHatch.DiagCross:
                                this.diagonalCrossHatch.Checked = true;
                                break;
                        }
                        break;
                }
                // The width is copied without a range check, so a PenWidth outside the lineWidth
                // control's limits is handled however that control handles it.
                this.lineWidth.Value = style.PenWidth;
                switch (style.PenStyle)
                {
                    case FSPenStyle.Solid:
                        this.solidLine.Checked = true;
                        break;
                    case FSPenStyle.Null:
                        this.transparentLine.Checked = true;
                        break;
                    case FSPenStyle.Dash:
                        this.dashedLine.Checked = true;
                        break;
                    case FSPenStyle.Dot:
                        this.dottedLine.Checked = true;
                        break;
                    case FSPenStyle.DashDot:
                        this.dashDotLine.Checked = true;
                        break;
                    case FSPenStyle.DashDotDot:
                        this.dashDotDotLine.Checked = true;
                        break;
                }
                // The slider shows 255 minus AlphaValue. For example, AlphaValue 55 puts the
                // slider at 200, and AlphaValueChangedHandler turns 200 back into 55.
                this.alpha.Value = (255 - style.AlphaValue);
            }
            finally
            {
                IsGuiEventHandlersEnabled = true;
            }
        }

        private Int32 _guiEventHandlersDisabledCount = 0;
        /// <summary>
        /// This is a plain flag, not a counter. Any finally block that sets it back to true
        /// re-enables every handler, even inside an outer section that had disabled them.
        /// </summary>
        private bool IsGuiEventHandlersEnabled = true;

        /// <summary>
        /// Stores each radio button in the Tag of its label and its image, so that
        /// LabelAndImageClickHandler can find which radio to check from the control that was
        /// clicked.
        /// </summary>
        private void LinkRadioButtonsWithLabelsAndImages()
        {
            this.solidLabel.Tag =this.solidHatchImage.Tag  = this.solid;
            this.noneLabel.Tag = this.noHatchImage.Tag = this.none;
            this.verticalLabel.Tag = this.verticalHatchImage.Tag = this.verticalHatch;
            this.horizontalLabel.Tag = this.horizontalHatchImage.Tag = this.horizontalHatch;
            this.diagonal1Label.Tag = this.diagonal1HatchImage.Tag = this.diagonalHatch1;
            this.diagonal2Label.Tag = this.diagonalHatch2Image.Tag = this.diagonalHatch2;
            this.crossLabel.Tag = this.crossHatchImage.Tag = this.crossHatch;
            this.diagCrossLabel.Tag = this.diagCrossHatchImage.Tag = this.diagonalCrossHatch;
            this.solidLineLabel.Tag = this.solidLineImage.Tag = this.solidLine;
            this.transparentLineLabel.Tag = this.transparentLineImage.Tag = this.transparentLine;
            this.dashedLineLabel.Tag = this.dashedLineImage.Tag = this.dashedLine;
            this.dottedLineLabel.Tag = this.dottedLineImage.Tag = this.dottedLine;
            this.dashDottedLineLabel.Tag = this.dashDottedLineImage.Tag = this.dashDotLine;
            this.dashDotDottedLineLabel.Tag = this.dashDotDottedLineImage.Tag = this.dashDotDotLine;
        }
        
        /// <summary>
        /// The handler may run once for the radio that unchecks and once for the one that checks.
        /// It reads whichever radio is checked now, so the final state comes out right either way.
        /// If none is checked, the brush is left unchanged but the preview still reloads.
        /// </summary>
        private void HatchCheckedChangedHandler(object sender, EventArgs e)
        {
            try
            {
                if (IsGuiEventHandlersEnabled)
                {
                    if (this.solid.Checked)
                    {
                        EditStyle.BrushStyle = FSBrushStyle.Solid;
                    }
                    else if (this.none.Checked)
                    {
                        EditStyle.BrushStyle = FSBrushStyle.Hollow;
                    }
                    else if (this.horizontalHatch.Checked)
                    {
                        // A hatched choice sets both BrushStyle and BrushHatch. Solid and Hollow
                        // leave the last BrushHatch in the style.
                        EditStyle.BrushStyle = FSBrushStyle.Hatched;
                        EditStyle.BrushHatch = FSBrushHatch.Horizontal;
                    }
                    else if (this.verticalHatch.Checked)
                    {
                        EditStyle.BrushStyle = FSBrushStyle.Hatched;
                        EditStyle.BrushHatch = FSBrushHatch.Vertical;
                    }
                    else if (this.diagonalHatch1.Checked)
                    {
                        EditStyle.BrushStyle = FSBrushStyle.Hatched;
                        EditStyle.BrushHatch = FSBrushHatch.BackwardDiagonal;
                    }
                    else if (this.diagonalHatch2.Checked)
                    {
                        EditStyle.BrushStyle = FSBrushStyle.Hatched;
                        EditStyle.BrushHatch = FSBrushHatch.ForwardDiagonal;
                    }
                    else if (this.crossHatch.Checked)
                    {
                        EditStyle.BrushStyle = FSBrushStyle.Hatched;
                        EditStyle.BrushHatch = FSBrushHatch.Cross;
                    }
                    else if (this.diagonalCrossHatch.Checked)
                    {
                        EditStyle.BrushStyle = FSBrushStyle.Hatched;
                        EditStyle.BrushHatch = FSBrushHatch.DiagCross;
                    }
                    _previewControl.LoadStyle(EditStyle);
                }
            }
            catch (Exception ex) { cUserMessage.ShowMessage(ex.Message); }
        }

        /// <summary>
        /// Same pattern as HatchCheckedChangedHandler, for the pen line pattern. It reads the
        /// currently checked radio, and if none matches, PenStyle stays as it was.
        /// </summary>
        private void LineStyleCheckedChangedHandler(object sender, EventArgs e)
        {
            try
            {
                if (IsGuiEventHandlersEnabled)
                {
                    if (this.solidLine.Checked)
                    {
                        EditStyle.PenStyle = FSPenStyle.Solid;
                    }
                    else if (this.transparentLine.Checked)
                    {
                        EditStyle.PenStyle = FSPenStyle.Null;
                    }
                    else if (this.dashedLine.Checked)
                    {
                        EditStyle.PenStyle = FSPenStyle.Dash;
                    }
                    else if (this.dottedLine.Checked)
                    {
                        EditStyle.PenStyle = FSPenStyle.Dot;
                    }
                    else if (this.dashDotLine.Checked)
                    {
                        EditStyle.PenStyle = FSPenStyle.DashDot;
                    }
                    else if (this.dashDotDotLine.Checked)
                    {
                        EditStyle.PenStyle = FSPenStyle.DashDotDot;
                    }
                    _previewControl.LoadStyle(EditStyle);
                }
            }
            catch (Exception ex) { cUserMessage.ShowMessage(ex.Message); }
        }
        
        private void LabelAndImageClickHandler(object sender, EventArgs e)
        {
            try
            {
                if (IsGuiEventHandlersEnabled)
                {
                    Control control = sender as Control;
                    if (control != null)
                    {
                        // Setting Checked raises that radio's checked-changed handler, and that
                        // handler does the style update. Controls whose Tag is not a CheckEdit are
                        // ignored.
                        CheckEdit radio = control.Tag as CheckEdit;
                        if (radio != null)
                            radio.Checked = true;
                    }
                }
            }
            catch (Exception ex) { cUserMessage.ShowMessage(ex.Message); }
        }

        private void LineWidthValueChangedHandler(object sender, EventArgs e)
        {
            try
            {
                if (IsGuiEventHandlersEnabled)
                {
                    // The control's Value is cast to int with no check against a range.
                    EditStyle.PenWidth = (int)this.lineWidth.Value;
                    _previewControl.LoadStyle(EditStyle);
                }
            }
            catch (Exception ex) { cUserMessage.ShowMessage(ex.Message); }
        }

        /// <summary>
        /// Sets the paint flag that UseBackColorCheckedChangedHandler requires.
        /// </summary>
        private void useBackColor_Paint(object sender, PaintEventArgs e)
        {
            b_usebackcolorpainted = true;
        }
        private void UseBackColorCheckedChangedHandler(object sender, EventArgs e)
        {
            try
            {
                // Both conditions must hold: the checkbox has painted at least once, and handlers
                // are not muted.
                if(b_usebackcolorpainted && IsGuiEventHandlersEnabled)
                {
                    if (this.useBackColor.Checked)
                    {
                        EditStyle.BackgroundMode = FSBackgroundMode.Opaque;
                        // Ticking the box resets the background to 0xffffff, which FromRgb shows
                        // as white, rather than keeping the colour the picker showed before.
                        EditStyle.BackgroundColor = 0xffffff;
                    }
                    else
                    {
                        EditStyle.BackgroundMode = FSBackgroundMode.Transparent;
                        // Unticking stores -1. FromRgb(-1) also shows as opaque white in the
                        // picker.
                        EditStyle.BackgroundColor = -1;
                    }
                    try
                    {
                        // Mutes handlers so BackColorChangedHandler does not turn the background
                        // opaque again and re-tick the box.
                        IsGuiEventHandlersEnabled = false;
                        this.backcolorPicker.Color = FromRgb(EditStyle.BackgroundColor);
                    }
                    finally
                    {
                        IsGuiEventHandlersEnabled = true;
                    }
                    _previewControl.LoadStyle(EditStyle);
                }
            }
            catch (Exception ex) { cUserMessage.ShowMessage(ex.Message); }
        }

        private void ForeColorChangedHandler(object sender, EventArgs e)
        {
            try
            {
                if (IsGuiEventHandlersEnabled)
                {
                    // One picker drives both the pen and the brush colour. LoadStyle fills the
                    // picker from PenColor only.
                    EditStyle.PenColor = EditStyle.BrushColor = ToRgb(this.forecolorPicker.Color);
                    _previewControl.LoadStyle(EditStyle);
                }
            }
            catch (Exception ex) { cUserMessage.ShowMessage(ex.Message); }
        }

        /// <summary>
        /// Choosing a background colour always makes the background opaque as well.
        /// </summary>
        private void BackColorChangedHandler(object sender, EventArgs e)
        {
            try
            {
                if (IsGuiEventHandlersEnabled)
                {
                    EditStyle.BackgroundColor = ToRgb(this.backcolorPicker.Color);
                    EditStyle.BackgroundMode = FSBackgroundMode.Opaque;
                    try
                    {
                        // Muted so that ticking the box here does not run
                        // UseBackColorCheckedChangedHandler, which would reset the colour just
                        // chosen to white.
                        IsGuiEventHandlersEnabled = false;
                        this.useBackColor.Checked = true;
                    }
                    finally
                    {
                        IsGuiEventHandlersEnabled = true;
                    }
                    _previewControl.LoadStyle(EditStyle);
                }
            }
            catch (Exception ex) { cUserMessage.ShowMessage(ex.Message); }
        }

        private void AlphaValueChangedHandler(object sender, EventArgs e)
        {
            try
            {
                if (IsGuiEventHandlersEnabled)
                {
                    // Inverts the slider value. For example, slider 255 gives AlphaValue 0, and
                    // slider 0 gives 255.
                    EditStyle.AlphaValue = (short)(255 - (short)this.alpha.Value);
                    _previewControl.LoadStyle(EditStyle);
                }
            }
            catch (Exception ex) { cUserMessage.ShowMessage(ex.Message); }
        }

        /// <summary>
        /// Only sets DialogResult. Any changes already written into EditStyle by the handlers stay
        /// in the caller's object.
        /// </summary>
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }
    }
}
