// Stand-in for DevExpress XtraEditors value editors: CheckEdit, RadioGroup, PictureEdit, TrackBarControl and the progress bars.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A check box: the value is Properties.ValueChecked/ValueUnchecked (true/false by default).</summary>
    [DefaultEvent("CheckedChanged")]
    public class CheckEdit : BaseEdit
    {
        readonly CheckBox box = new CheckBox();
        bool updating;
        CheckState lastState;

        public CheckEdit()
        {
            box.Dock = DockStyle.Fill;
            box.AutoSize = false;
            box.AutoCheck = false;
            Controls.Add(box);
            SetStyle(ControlStyles.Selectable, false);
            ForwardEvents(box);
            box.Click += (s, e) => Toggle();
            base.EditValue = false;
            Size = new Size(75, 19);
            OnPropertiesChanged();
        }

        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemCheckEdit(); }
        public new RepositoryItemCheckEdit Properties { get { return (RepositoryItemCheckEdit)base.Properties; } }
        protected override Control InnerControl { get { return box; } }
        public override bool AutoSize { get { return base.AutoSize; } set { base.AutoSize = value; if (value && box != null) Width = box.PreferredSize.Width + 4; } }

        public CheckState CheckState
        {
            get { return Properties.GetStateByValue(EditValue, this); }
            set { EditValue = Properties.GetValueByState(value, this); }
        }

        public bool Checked
        {
            get { return CheckState == CheckState.Checked; }
            set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        }

        /// <summary>The caption (Properties.Caption).</summary>
        public override string Text { get { return Properties.Caption; } set { Properties.Caption = value; } }
        public override string DisplayText { get { return Properties.Caption; } }

        void Toggle()
        {
            if (Properties.ReadOnly || !Enabled) return;
            if (Properties.RadioGroupIndex >= 0 && Checked) return;
            var state = CheckState;
            CheckState next = state == CheckState.Unchecked ? CheckState.Checked
                : state == CheckState.Checked && Properties.AllowGrayed ? CheckState.Indeterminate : CheckState.Unchecked;
            SetEditValueCore(Properties.GetValueByState(next, this), true);
        }

        protected override void OnEditValueChangedCore()
        {
            base.OnEditValueChangedCore();
            var state = CheckState;
            if (state == CheckState.Checked && Properties.RadioGroupIndex >= 0 && Parent != null)
                foreach (Control c in Parent.Controls)
                    if (c != this && c is CheckEdit other && other.Properties.RadioGroupIndex == Properties.RadioGroupIndex && other.Checked) other.Checked = false;
            if (state == lastState) return;
            lastState = state;
            if (IsLoading) return;
            CheckedChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseCheckedChanged(this, EventArgs.Empty);
            CheckStateChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseCheckStateChanged(this, EventArgs.Empty);
        }

        protected override void UpdateDisplay()
        {
            if (box == null || updating) return;
            updating = true;
            try { box.CheckState = CheckState; box.Text = Properties.Caption; }
            finally { updating = false; }
        }

        protected override void OnPropertiesChanged()
        {
            if (box == null) return;
            box.Text = Properties.Caption;
            box.Appearance = Appearance.Normal;
            var g = Properties.GlyphAlignment;
            box.CheckAlign = g == HorzAlignment.Far ? ContentAlignment.MiddleRight : g == HorzAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
            box.TextAlign = g == HorzAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            ApplyAppearance(box);
            lastState = CheckState;
            base.OnPropertiesChanged();
        }
    }

    /// <summary>A group of radio buttons, one for each of Properties.Items; the value is the chosen item's Value.</summary>
    public class RadioGroup : BaseEdit
    {
        readonly List<RadioButton> buttons = new List<RadioButton>();
        bool updating;
        int lastIndex = -1;

        public RadioGroup()
        {
            Size = new Size(100, 96);
            OnPropertiesChanged();
        }

        public event EventHandler SelectedIndexChanged;
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemRadioGroup(); }
        public new RepositoryItemRadioGroup Properties { get { return (RepositoryItemRadioGroup)base.Properties; } }
        protected override Control InnerControl { get { int i = SelectedIndex; return i >= 0 && i < buttons.Count ? buttons[i] : buttons.Count > 0 ? buttons[0] : null; } }

        public int SelectedIndex
        {
            get { return Properties.Items.GetItemIndexByValue(EditValue); }
            set { EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value].Value : null; }
        }

        protected override void OnEditValueChangedCore()
        {
            base.OnEditValueChangedCore();
            int i = SelectedIndex;
            if (i == lastIndex) return;
            lastIndex = i;
            if (IsLoading) return;
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseSelectedIndexChanged(this, EventArgs.Empty);
        }

        protected override void OnPropertiesChanged()
        {
            if (buttons == null) return;
            SuspendLayout();
            foreach (var b in buttons) { Controls.Remove(b); b.Dispose(); }
            buttons.Clear();
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                var item = Properties.Items[i];
                var b = new RadioButton { Text = item.Description, Enabled = item.Enabled, Visible = item.Visible, AutoCheck = false, Tag = i };
                int index = i;
                b.Click += (s, e) => { if (!Properties.ReadOnly) { int old = SelectedIndex; if (old != index) SetEditValueCore(Properties.Items[index].Value, true); } };
                ForwardEvents(b);
                buttons.Add(b);
                Controls.Add(b);
            }
            ApplyAppearance(null);
            if (Properties.Appearance.Options.UseBackColor) foreach (var b in buttons) b.BackColor = Properties.Appearance.BackColor;
            LayoutButtons();
            ResumeLayout();
            lastIndex = SelectedIndex;
            base.OnPropertiesChanged();
        }

        void LayoutButtons()
        {
            int n = buttons.Count;
            if (n == 0) return;
            int cols = Properties.Columns > 0 ? Properties.Columns : (Height >= n * 20 ? 1 : n);
            int rows = (n + cols - 1) / cols;
            var area = ClientRectangle;
            area.Inflate(-2, -2);
            int w = Math.Max(10, area.Width / cols), h = Math.Max(16, area.Height / Math.Max(1, rows));
            for (int i = 0; i < n; i++)
                buttons[i].Bounds = new Rectangle(area.Left + (i % cols) * w, area.Top + (i / cols) * h, w, Math.Min(h, 24));
        }

        protected override void OnResize(EventArgs e) { base.OnResize(e); if (buttons != null) LayoutButtons(); }

        protected override void UpdateDisplay()
        {
            if (buttons == null || updating) return;
            updating = true;
            try { int sel = SelectedIndex; for (int i = 0; i < buttons.Count; i++) buttons[i].Checked = i == sel; }
            finally { updating = false; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Properties.BorderStyle != BorderStyles.NoBorder)
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }
    }

    /// <summary>A picture editor: the value is an Image or its bytes, shown in a PictureBox.</summary>
    public class PictureEdit : BaseEdit
    {
        readonly PictureBox picture = new PictureBox();

        public PictureEdit()
        {
            picture.Dock = DockStyle.Fill;
            Controls.Add(picture);
            ForwardEvents(picture);
            Size = new Size(100, 96);
            OnPropertiesChanged();
        }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemPictureEdit(); }
        public new RepositoryItemPictureEdit Properties { get { return (RepositoryItemPictureEdit)base.Properties; } }

        public Image Image
        {
            get { return picture.Image; }
            set { EditValue = value; }
        }

        protected override void UpdateDisplay()
        {
            if (picture == null) return;
            object v = EditValue;
            if (v is Image img) picture.Image = img;
            else if (v is byte[] bytes && bytes.Length > 0)
            {
                try { picture.Image = Image.FromStream(new MemoryStream(bytes)); }
                catch (ArgumentException) { picture.Image = null; }
            }
            else picture.Image = null;
        }

        protected override void OnPropertiesChanged()
        {
            if (picture == null) return;
            switch (Properties.SizeMode)
            {
                case PictureSizeMode.Stretch: picture.SizeMode = PictureBoxSizeMode.StretchImage; break;
                case PictureSizeMode.Zoom: picture.SizeMode = PictureBoxSizeMode.Zoom; break;
                // Every mode other than Stretch and Zoom, Squeeze included, shows the image
                // centred at full size and clipped in this stub, unlike DevExpress, where Squeeze
                // shrinks an image that is too large to fit the editor.
                default: picture.SizeMode = PictureBoxSizeMode.CenterImage; break;
            }
            picture.BorderStyle = Properties.BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            ApplyAppearance(picture);
            base.OnPropertiesChanged();
        }

    }

    /// <summary>A track bar: the value is an int between Properties.Minimum and Maximum.</summary>
    public class TrackBarControl : BaseEdit
    {
        readonly TrackBar bar = new TrackBar();
        bool updating;

        public TrackBarControl()
        {
            bar.Dock = DockStyle.Fill;
            Controls.Add(bar);
            SetStyle(ControlStyles.Selectable, false);
            ForwardEvents(bar);
            bar.ValueChanged += (s, e) => { if (!updating) SetEditValueCore(bar.Value, true); };
            base.EditValue = 0;
            Size = new Size(104, 45);
            OnPropertiesChanged();
        }

        public event EventHandler ValueChanged;
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemTrackBar(); }
        public new RepositoryItemTrackBar Properties { get { return (RepositoryItemTrackBar)base.Properties; } }
        protected override Control InnerControl { get { return bar; } }
        public int Value { get { return IsNullValue(EditValue) ? 0 : Convert.ToInt32(EditValue); } set { EditValue = value; } }

        protected override void OnEditValueChangedCore() { base.OnEditValueChangedCore(); if (!IsLoading) ValueChanged?.Invoke(this, EventArgs.Empty); }

        protected override void UpdateDisplay()
        {
            if (bar == null) return;
            updating = true;
            try { bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, Value)); }
            finally { updating = false; }
        }

        protected override void OnPropertiesChanged()
        {
            if (bar == null) return;
            bar.Minimum = Properties.Minimum;
            bar.Maximum = Math.Max(Properties.Minimum, Properties.Maximum);
            bar.LargeChange = Properties.LargeChange;
            bar.TickFrequency = Properties.TickFrequency;
            bar.Orientation = Properties.Orientation;
            bar.Enabled = !Properties.ReadOnly;
            base.OnPropertiesChanged();
        }
    }

    /// <summary>A progress bar: the value is the position between Properties.Minimum and Maximum.</summary>
    public class ProgressBarControl : BaseEdit
    {
        readonly ProgressBar bar = new ProgressBar();

        public ProgressBarControl()
        {
            bar.Dock = DockStyle.Fill;
            Controls.Add(bar);
            base.EditValue = 0;
            Size = new Size(100, 18);
            OnPropertiesChanged();
        }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemProgressBar(); }
        public new RepositoryItemProgressBar Properties { get { return (RepositoryItemProgressBar)base.Properties; } }
        public int Position { get { return IsNullValue(EditValue) ? 0 : Convert.ToInt32(EditValue); } set { EditValue = value; } }

        protected override void UpdateDisplay()
        {
            if (bar == null) return;
            bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, Position));
        }

        protected override void OnPropertiesChanged()
        {
            if (bar == null) return;
            bar.Minimum = Properties.Minimum;
            bar.Maximum = Math.Max(Properties.Minimum, Properties.Maximum);
            bar.Step = Properties.Step;
            base.OnPropertiesChanged();
        }
    }

    /// <summary>A progress bar that keeps moving while work of unknown length runs.</summary>
    public class MarqueeProgressBarControl : BaseEdit
    {
        readonly ProgressBar bar = new ProgressBar { Style = ProgressBarStyle.Marquee };

        public MarqueeProgressBarControl()
        {
            bar.Dock = DockStyle.Fill;
            Controls.Add(bar);
            Size = new Size(100, 18);
            OnPropertiesChanged();
        }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemMarqueeProgressBar(); }
        public new RepositoryItemMarqueeProgressBar Properties { get { return (RepositoryItemMarqueeProgressBar)base.Properties; } }

        protected override void OnPropertiesChanged()
        {
            if (bar == null) return;
            // The speed is fixed at 100 and nothing in Properties is read in this stub, unlike
            // DevExpress, where the repository item's MarqueeAnimationSpeed sets the speed and its
            // Stopped option halts the animation.
            bar.MarqueeAnimationSpeed = 100;
            base.OnPropertiesChanged();
        }
    }
}
