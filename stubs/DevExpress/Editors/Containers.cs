// Stand-in for DevExpress XtraEditors controls and containers: XtraForm, XtraUserControl, LabelControl, SimpleButton,
// CheckButton, GroupControl, PanelControl, SplitContainerControl, XtraScrollableControl, list boxes and XtraMessageBox.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A form with look-and-feel settings.</summary>
    public class XtraForm : Form
    {
        public XtraForm() { LookAndFeel = new UserLookAndFeel(this); }
        public UserLookAndFeel LookAndFeel { get; }
        /// <summary>Whether the caption bar shows the close box (the form's control box).</summary>
        public bool CloseBox { get { return ControlBox; } set { ControlBox = value; } }

        /// <summary>
        /// The old scaling base stands for the form's font as Windows measures it; Mono measures
        /// fonts wider, and would grow the form and its parts at each showing (a main window laid
        /// out for 5x13 by a third), so the base is the font's own size and the form keeps its size.
        /// </summary>
        public override Size AutoScaleBaseSize
        {
            get { return Size.Round(GetAutoScaleSize(Font)); }
            set { base.AutoScaleBaseSize = value; }
        }

        /// <summary>
        /// Windows keeps a window no larger than the screen lets it be (MaxWindowTrackSize), so one
        /// laid out taller opens centred with its title bar on the screen; Mono's form keeps any size.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            Size max = SystemInformation.MaxWindowTrackSize;
            if (WindowState == FormWindowState.Normal) { width = Math.Min(width, max.Width); height = Math.Min(height, max.Height); }
            base.SetBoundsCore(x, y, width, height, specified);
        }

        /// <summary>
        /// Windows cascades the windows it places (WindowsDefaultLocation) and starts again at the
        /// screen's top left when the next one would not fit; Mono cascades on below the screen.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            Rectangle area = Screen.FromControl(this).WorkingArea;
            if (StartPosition == FormStartPosition.WindowsDefaultLocation && WindowState == FormWindowState.Normal && !area.Contains(Bounds)) Location = area.Location;
            base.OnLoad(e);
        }

        /// <summary>
        /// .NET's Close closes a form shown beside a modal dialog (the "Lagrer ..." box of a save in
        /// the dialog); Mono's ignores it while the dialog is the active window, as it stays until the
        /// window manager has activated the form just shown (a quick save closes it before that).
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            Form active = m.Msg == 0x10 && !Modal && Enabled ? ActiveForm : null;
            if (active == null || active == this || !active.Modal || active.Contains(this)) { base.WndProc(ref m); return; }
            var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
            OnClosing(closing);
            OnFormClosing(closing);
            if (closing.Cancel) return;
            OnClosed(closing);
            OnFormClosed(new FormClosedEventArgs(CloseReason.UserClosing));
            Dispose();
        }
    }

    /// <summary>A user control with look-and-feel settings.</summary>
    public class XtraUserControl : UserControl
    {
        public XtraUserControl() { LookAndFeel = new UserLookAndFeel(this); }
        public UserLookAndFeel LookAndFeel { get; }
    }

    /// <summary>A label whose Appearance sets its font, colours and alignment.</summary>
    public class LabelControl : Label
    {
        LabelAutoSizeMode autoSizeMode;
        BorderStyles borderStyle;

        public LabelControl()
        {
            LookAndFeel = new UserLookAndFeel(this);
            Appearance.Changed += (s, e) => ApplyAppearance();
            AutoSize = true;
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; }
        public ImageAlignToText ImageAlignToText { get; set; }
        public string ToolTip { get { return toolTip; } set { toolTip = value; (ToolTipController ?? ToolTipController.DefaultController).SetToolTip(this, value); } }
        string toolTip;
        public ToolTipController ToolTipController { get; set; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set
            {
                autoSizeMode = value;
                // A label sized only to its empty text has no size of its own: made fixed (Vertical,
                // None), it keeps its default size, as one never sized to a text (cJTLabel's callers).
                bool unsized = AutoSize && Text.Length == 0 && Size == PreferredSize;
                AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal;
                if (unsized && !AutoSize) Size = DefaultSize;
                if (value == LabelAutoSizeMode.Vertical) FitHeight();
            }
        }

        public new BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder || value == BorderStyles.Default ? System.Windows.Forms.BorderStyle.None
                    : value == BorderStyles.Style3D ? System.Windows.Forms.BorderStyle.Fixed3D : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        void ApplyAppearance()
        {
            var a = Appearance;
            if (a.Options.UseFont) Font = a.Font;
            if (a.Options.UseForeColor) ForeColor = a.ForeColor;
            if (a.Options.UseBackColor) BackColor = a.BackColor;
            if (a.Image != null) Image = a.Image;
            var h = a.TextOptions.HAlignment; var v = a.TextOptions.VAlignment;
            int col = h == HorzAlignment.Far ? 2 : h == HorzAlignment.Center ? 1 : 0;
            int row = v == VertAlignment.Bottom ? 2 : v == VertAlignment.Center ? 1 : 0;
            TextAlign = (ContentAlignment)(1 << (row * 4 + col));
            if (autoSizeMode == LabelAutoSizeMode.Vertical) FitHeight();
        }

        void FitHeight()
        {
            var size = TextRenderer.MeasureText(Text ?? "", Font, new Size(Math.Max(1, Width), int.MaxValue), TextFormatFlags.WordBreak);
            Height = size.Height + Padding.Vertical + 2;
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); if (autoSizeMode == LabelAutoSizeMode.Vertical) FitHeight(); }
        protected override void OnResize(EventArgs e) { base.OnResize(e); if (autoSizeMode == LabelAutoSizeMode.Vertical) FitHeight(); }

        /// <summary>
        /// A label of a fixed size shows its text cut at its edges, as a line lower than its font
        /// would be (Mono's Label leaves out a line that doesn't wholly fit).
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (AutoSize || Image != null) { base.OnPaint(e); return; }
            int a = (int)TextAlign;
            using (var brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
            using (var format = new StringFormat())
            {
                format.Alignment = (a & 0x444) != 0 ? StringAlignment.Far : (a & 0x222) != 0 ? StringAlignment.Center : StringAlignment.Near;
                format.LineAlignment = a >= 0x100 ? StringAlignment.Far : a >= 0x10 ? StringAlignment.Center : StringAlignment.Near;
                e.Graphics.DrawString(Text, Font, brush, ClientRectangle, format);
            }
        }
    }

    /// <summary>A label that shows its text as a link.</summary>
    public class HyperlinkLabelControl : LabelControl
    {
        public HyperlinkLabelControl()
        {
            ForeColor = Color.Blue;
            Cursor = Cursors.Hand;
        }
    }

    /// <summary>A push button whose Appearance sets its colours and font.</summary>
    public class SimpleButton : Button
    {
        BorderStyles borderStyle;
        ImageLocation imageLocation;

        public SimpleButton()
        {
            LookAndFeel = new UserLookAndFeel(this);
            Appearance.Changed += (s, e) => ApplyAppearance();
            UseVisualStyleBackColor = true;
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; }
        public bool AllowFocus { get { return GetStyle(ControlStyles.Selectable); } set { SetStyle(ControlStyles.Selectable, value); TabStop = value; } }
        public ToolTipController ToolTipController { get; set; }
        public string ToolTip { get { return toolTip; } set { toolTip = value; (ToolTipController ?? ToolTipController.DefaultController).SetToolTip(this, value); } }
        string toolTip;

        public new BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set { borderStyle = value; FlatStyle = value == BorderStyles.NoBorder || value == BorderStyles.Flat || value == BorderStyles.HotFlat || value == BorderStyles.UltraFlat ? FlatStyle.Flat : FlatStyle.Standard; if (value == BorderStyles.NoBorder) FlatAppearance.BorderSize = 0; }
        }

        public ImageLocation ImageLocation
        {
            get { return imageLocation; }
            set
            {
                imageLocation = value;
                switch (value)
                {
                    case ImageLocation.MiddleLeft: ImageAlign = ContentAlignment.MiddleLeft; TextImageRelation = TextImageRelation.ImageBeforeText; break;
                    case ImageLocation.MiddleRight: ImageAlign = ContentAlignment.MiddleRight; TextImageRelation = TextImageRelation.TextBeforeImage; break;
                    case ImageLocation.TopCenter: ImageAlign = ContentAlignment.TopCenter; TextImageRelation = TextImageRelation.ImageAboveText; break;
                    case ImageLocation.BottomCenter: ImageAlign = ContentAlignment.BottomCenter; TextImageRelation = TextImageRelation.TextAboveImage; break;
                    case ImageLocation.MiddleCenter: ImageAlign = ContentAlignment.MiddleCenter; TextImageRelation = TextImageRelation.Overlay; break;
                    default: ImageAlign = ContentAlignment.MiddleLeft; TextImageRelation = TextImageRelation.ImageBeforeText; break;
                }
            }
        }

        void ApplyAppearance()
        {
            var a = Appearance;
            if (a.Options.UseFont) Font = a.Font;
            if (a.Options.UseForeColor) ForeColor = a.ForeColor;
            if (a.Options.UseBackColor && !a.BackColor.IsEmpty) { BackColor = a.BackColor; UseVisualStyleBackColor = false; }
            if (a.Options.UseBorderColor && !a.BorderColor.IsEmpty) FlatAppearance.BorderColor = a.BorderColor;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (Image != null && imageLocation == ImageLocation.Default) TextImageRelation = TextImageRelation.ImageBeforeText;
        }
    }

    /// <summary>A button that stays pressed: a click toggles Checked and raises CheckedChanged.</summary>
    public class CheckButton : SimpleButton
    {
        bool isChecked;
        public CheckButton() { }
        public event EventHandler CheckedChanged;
        public int GroupIndex { get; set; } = -1;

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                FlatStyle = value ? FlatStyle.Flat : FlatStyle.Standard;
                if (value) { FlatAppearance.BorderSize = 2; FlatAppearance.BorderColor = SystemColors.Highlight; }
                if (value && GroupIndex >= 0 && Parent != null)
                    foreach (Control c in Parent.Controls) if (c != this && c is CheckButton b && b.GroupIndex == GroupIndex) b.Checked = false;
                CheckedChanged?.Invoke(this, EventArgs.Empty);
                Invalidate();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            if (!(isChecked && GroupIndex >= 0)) Checked = !Checked;
            base.OnClick(e);
        }
    }

    /// <summary>A panel with a caption (a GroupBox).</summary>
    public class GroupControl : GroupBox, ISupportInitialize
    {
        string caption = "";
        bool showCaption = true;

        public GroupControl() { LookAndFeel = new UserLookAndFeel(this); }

        public UserLookAndFeel LookAndFeel { get; }
        public Locations CaptionLocation { get; set; }
        public BorderStyles BorderStyle { get; set; }

        public override string Text { get { return caption; } set { caption = value ?? ""; base.Text = showCaption ? caption : ""; } }

        public bool ShowCaption
        {
            get { return showCaption; }
            set { showCaption = value; base.Text = value ? caption : ""; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A panel with DevExpress border styles and appearance.</summary>
    public class PanelControl : Panel, ISupportInitialize
    {
        BorderStyles borderStyle;

        public PanelControl() { base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle; LookAndFeel = new UserLookAndFeel(this); Appearance.Changed += (s, e) => { if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor; }; }

        public UserLookAndFeel LookAndFeel { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public new BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None
                    : value == BorderStyles.Style3D ? System.Windows.Forms.BorderStyle.Fixed3D : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A scrolling container.</summary>
    public class XtraScrollableControl : ScrollableControl
    {
        public XtraScrollableControl() { AutoScroll = true; LookAndFeel = new UserLookAndFeel(this); }
        public UserLookAndFeel LookAndFeel { get; }
    }

    /// <summary>A panel of a split container.</summary>
    public class SplitGroupPanel : Panel
    {
        BorderStyles borderStyle;
        public SplitGroupPanel() { Dock = DockStyle.Fill; }
        public new BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder || value == BorderStyles.Default ? System.Windows.Forms.BorderStyle.None
                    : value == BorderStyles.Style3D ? System.Windows.Forms.BorderStyle.Fixed3D : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }
    }

    /// <summary>Two panels and a splitter (a SplitContainer); Horizontal puts the panels side by side.</summary>
    public class SplitContainerControl : SplitContainer
    {
        readonly SplitGroupPanel panel1 = new SplitGroupPanel(), panel2 = new SplitGroupPanel();
        int splitterPosition = -1;
        SplitFixedPanel fixedPanel = SplitFixedPanel.Panel1;
        SplitPanelVisibility visibility;

        public SplitContainerControl()
        {
            base.Panel1.Controls.Add(panel1);
            base.Panel2.Controls.Add(panel2);
            base.SplitterMoved += OnSplitterMovedCore;
            Orientation = Orientation.Vertical;
            LookAndFeel = new UserLookAndFeel(this);
            base.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
        }

        public new SplitGroupPanel Panel1 { get { return panel1; } }
        public new SplitGroupPanel Panel2 { get { return panel2; } }
        public UserLookAndFeel LookAndFeel { get; }
        public new event EventHandler SplitterMoved;

        public bool Horizontal
        {
            get { return Orientation == Orientation.Vertical; }
            set { Orientation = value ? Orientation.Vertical : Orientation.Horizontal; ApplyPosition(); }
        }

        public new SplitFixedPanel FixedPanel
        {
            get { return fixedPanel; }
            set
            {
                fixedPanel = value;
                base.FixedPanel = value == SplitFixedPanel.Panel2 ? System.Windows.Forms.FixedPanel.Panel2 : value == SplitFixedPanel.Panel1 ? System.Windows.Forms.FixedPanel.Panel1 : System.Windows.Forms.FixedPanel.None;
                ApplyPosition();
            }
        }

        /// <summary>The size of the fixed panel.</summary>
        public int SplitterPosition
        {
            get
            {
                if (splitterPosition >= 0 && !IsHandleCreated) return splitterPosition;
                int total = Horizontal ? Width : Height;
                return fixedPanel == SplitFixedPanel.Panel2 ? total - SplitterDistance - SplitterWidth : SplitterDistance;
            }
            set { splitterPosition = value; ApplyPosition(); }
        }

        public SplitPanelVisibility PanelVisibility
        {
            get { return visibility; }
            set { visibility = value; Panel1Collapsed = value == SplitPanelVisibility.Panel2; Panel2Collapsed = value == SplitPanelVisibility.Panel1; }
        }

        void ApplyPosition()
        {
            if (splitterPosition < 0) return;
            int total = Horizontal ? Width : Height;
            int d = fixedPanel == SplitFixedPanel.Panel2 ? total - splitterPosition - SplitterWidth : splitterPosition;
            // Too little room for the position and the other panel's minimum: the panels share the room (the position is kept for more room).
            if (total - splitterPosition - SplitterWidth < (fixedPanel == SplitFixedPanel.Panel2 ? Panel1MinSize : Panel2MinSize)) d = (total - SplitterWidth) / 2;
            d = Math.Max(Panel1MinSize, Math.Min(d, total - Panel2MinSize - SplitterWidth));
            if (d > total - Panel2MinSize - SplitterWidth) return;
            applying = true;
            try { if (SplitterDistance != d) SplitterDistance = d; }
            catch (ArgumentException) { }
            catch (InvalidOperationException) { }
            finally { applying = false; }
        }
        bool applying;

        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); ApplyPosition(); }

        void OnSplitterMovedCore(object sender, SplitterEventArgs e)
        {
            if (applying) return;
            int total = Horizontal ? Width : Height;
            splitterPosition = fixedPanel == SplitFixedPanel.Panel2 ? total - SplitterDistance - SplitterWidth : SplitterDistance;
            if (SplitterMoved != null) SplitterMoved(this, EventArgs.Empty);
        }
    }

    /// <summary>Shows a message box and returns the user's answer.</summary>
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text) { return MessageBox.Show(text); }
        public static DialogResult Show(string text, string caption) { return MessageBox.Show(text, caption); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) { return MessageBox.Show(text, caption, buttons); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) { return MessageBox.Show(text, caption, buttons, icon, defaultButton); }
    }

    /// <summary>A list box whose items come from Items or DataSource (DisplayMember shown, ValueMember held).</summary>
    public class BaseListBoxControl : ListBox, ISupportInitialize
    {
        public BaseListBoxControl() { LookAndFeel = new UserLookAndFeel(this); IntegralHeight = false; }
        public UserLookAndFeel LookAndFeel { get; }
        public SortOrder SortOrder { get { return Sorted ? SortOrder.Ascending : SortOrder.None; } set { Sorted = value != SortOrder.None; } }

        /// <summary>The value (ValueMember) of the item at index.</summary>
        public object GetItemValue(int index)
        {
            if (index < 0 || index >= Items.Count) return null;
            var item = Items[index];
            if (!string.IsNullOrEmpty(ValueMember)) return FilterItemOnProperty(item, ValueMember);
            return item is ListBoxItem li ? li.Value : item;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class ListBoxControl : BaseListBoxControl { }

    /// <summary>A list of check boxes whose Items are CheckedListBoxItems; ItemCheck follows a change.</summary>
    public class BaseCheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        readonly CheckedListBoxItemCollection items = new CheckedListBoxItemCollection();
        bool syncing;

        public BaseCheckedListBoxControl()
        {
            LookAndFeel = new UserLookAndFeel(this);
            IntegralHeight = false;
            items.CollectionChanged += (s, e) => SyncItems();
            items.ItemStateChanged += (s, e) => RefreshCheckStates();
        }

        public new event DevExpress.XtraEditors.Controls.ItemCheckEventHandler ItemCheck;
        public UserLookAndFeel LookAndFeel { get; }
        public new CheckedListBoxItemCollection Items { get { return items; } }

        void SyncItems()
        {
            syncing = true;
            try
            {
                base.Items.Clear();
                for (int i = 0; i < items.Count; i++) { base.Items.Add(items[i]); SetItemCheckState(i, items[i].CheckState); }
            }
            finally { syncing = false; }
        }

        /// <summary>Shows again the check states set on the items.</summary>
        private void RefreshCheckStates()
        {
            syncing = true;
            try { for (int i = 0; i < items.Count && i < base.Items.Count; i++) if (GetItemCheckState(i) != items[i].CheckState) SetItemCheckState(i, items[i].CheckState); }
            finally { syncing = false; }
        }

        protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);
            if (ice.Index < items.Count) items[ice.Index].CheckState = ice.NewValue;
            if (syncing || ItemCheck == null) return;
            var e = new DevExpress.XtraEditors.Controls.ItemCheckEventArgs(ice.Index, ice.NewValue);
            if (IsHandleCreated) BeginInvoke((Action)(() => ItemCheck?.Invoke(this, e)));
            else ItemCheck(this, e);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class CheckedListBoxControl : BaseCheckedListBoxControl { }
}
