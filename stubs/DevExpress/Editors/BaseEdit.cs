// Stand-in for DevExpress XtraEditors base editors: BaseControl, BaseEdit (holds EditValue, raises its events),
// TextEdit, MemoEdit, ButtonEdit, HyperLinkEdit and the popup editor base.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
    public enum ImageAlignToText { LeftCenter = 1 }
    public enum ImageLocation { Default, TopCenter, MiddleCenter = 4, MiddleLeft, MiddleRight, BottomCenter }
    public enum SplitFixedPanel { Panel1 = 1, Panel2 }
    public enum SplitPanelVisibility { Both, Panel1, Panel2 }
    public enum VistaCalendarViewStyle { YearsGroupView = 2, CenturyView }
    public enum VistaCalendarInitialViewStyle { YearsGroupView = 1 }

    /// <summary>The base of the stand-in's controls: look and feel and tool tips.</summary>
    public class BaseControl : Control
    {
        string toolTip; SuperToolTip superTip; ToolTipController toolTipController;

        public BaseControl()
        {
            // The project's labels and link editors set a transparent BackColor.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            LookAndFeel = new UserLookAndFeel(this);
        }

        public UserLookAndFeel LookAndFeel { get; }
        public string ToolTip { get { return toolTip; } set { toolTip = value; ApplyToolTip(); } }
        public ToolTipController ToolTipController { get { return toolTipController; } set { toolTipController = value; ApplyToolTip(); } }

        protected void ApplyToolTip()
        {
            string text = !string.IsNullOrEmpty(toolTip) ? toolTip : superTip?.ToString();
            var c = toolTipController ?? ToolTipController.DefaultController;
            c.SetToolTip(this, text);
            foreach (Control child in Controls) c.SetToolTip(child, text);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (!string.IsNullOrEmpty(toolTip) || superTip != null) ApplyToolTip();
        }

        static readonly System.Reflection.MethodInfo ResetList = typeof(BindingSource).GetMethod("ResetList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<BindingSource, object> followed = new System.Runtime.CompilerServices.ConditionalWeakTable<BindingSource, object>();

        /// <summary>
        /// The list that Mono's binding source made for a binding to a path (Initiative.Name) of
        /// another binding source; null for any other binding.
        /// </summary>
        static BindingSource Related(Binding b)
        {
            var related = (b.BindingManagerBase as CurrencyManager)?.List as BindingSource;
            return b.DataSource is BindingSource && related != b.DataSource ? related : null;
        }

        /// <summary>
        /// Makes the list of a path follow the source's current item (Mono's keeps the item the source
        /// held when the binding was made: none, before a form's Load adds its item), as .NET's does;
        /// not while the source has items but no position yet (it follows when it gets one).
        /// </summary>
        static void Follow(BindingSource source, BindingSource related)
        {
            if (source.Position >= 0 || source.Count == 0) ResetList.Invoke(related, null);
        }

        /// <summary>
        /// Makes the list of a path follow the source's current item when it holds another one (the
        /// source's item changed it untold, as the program's save does its "by" persons); true then.
        /// </summary>
        internal static bool Refollowed(Binding b)
        {
            var related = Related(b);
            if (related == null) return false;
            var source = (BindingSource)b.DataSource;
            object item = source.Position < 0 ? null : source.GetItemProperties(null).Find(related.DataMember, true)?.GetValue(source.Current);
            if (related.Current == item) return false;
            Follow(source, related);
            return true;
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);
            foreach (Binding b in DataBindings)
            {
                var related = Related(b);
                if (related == null || followed.TryGetValue(related, out _)) continue;
                followed.Add(related, null);
                var source = (BindingSource)b.DataSource;
                source.ListChanged += (s, a) => Follow(source, related);
                source.PositionChanged += (s, a) => Follow(source, related);
            }
        }

        /// <summary>Raises this control's input events for a control it holds.</summary>
        protected void ForwardEvents(Control inner)
        {
            inner.KeyDown += (s, e) => OnKeyDown(e);
            inner.KeyUp += (s, e) => OnKeyUp(e);
            inner.KeyPress += (s, e) => OnKeyPress(e);
            inner.Click += (s, e) => OnClick(e);
            inner.DoubleClick += (s, e) => OnDoubleClick(e);
            inner.MouseDown += (s, e) => OnMouseDown(Shift(inner, e));
            inner.MouseUp += (s, e) => OnMouseUp(Shift(inner, e));
            inner.MouseMove += (s, e) => OnMouseMove(Shift(inner, e));
            inner.MouseClick += (s, e) => OnMouseClick(Shift(inner, e));
            inner.MouseDoubleClick += (s, e) => OnMouseDoubleClick(Shift(inner, e));
            inner.MouseWheel += (s, e) => OnMouseWheel(Shift(inner, e));
            inner.MouseEnter += (s, e) => OnMouseEnter(e);
            inner.MouseLeave += (s, e) => OnMouseLeave(e);
        }

        static MouseEventArgs Shift(Control inner, MouseEventArgs e)
        {
            return new DXMouseEventArgs(e.Button, e.Clicks, e.X + inner.Left, e.Y + inner.Top, e.Delta);
        }
    }

    /// <summary>An editor: holds EditValue, shows it through its Properties, raises EditValueChanging/EditValueChanged.</summary>
    [DefaultEvent("EditValueChanged"), DefaultBindingProperty("EditValue")]
    public class BaseEdit : BaseControl, ISupportInitialize
    {
        RepositoryItem properties;
        object editValue;
        string errorText;
        ErrorProvider errorProvider;
        int initCount;

        public BaseEdit()
        {
            SetStyle(ControlStyles.Selectable | ControlStyles.ResizeRedraw, true);
            AttachProperties(CreateRepositoryItem());
            DataBindings.CollectionChanged += (s, e) => FollowBoundItems();
        }

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event EventHandler Modified;
        public event ConvertEditValueEventHandler FormatEditValue;
        public event ConvertEditValueEventHandler ParseEditValue;
        public event CustomDisplayTextEventHandler CustomDisplayText;

        protected virtual RepositoryItem CreateRepositoryItem() { return new RepositoryItem(); }

        /// <summary>Makes the editor use these settings (shared with a grid column or bar item).</summary>
        internal void AttachProperties(RepositoryItem item)
        {
            if (item == null || item == properties) return;
            if (properties != null) properties.PropertiesChanged -= PropertiesChangedHandler;
            properties = item;
            item.OwnerEdit = this;
            item.PropertiesChanged += PropertiesChangedHandler;
            item.FormatEditValue += (s, e) => { if (s == this) FormatEditValue?.Invoke(this, e); };
            item.ParseEditValue += (s, e) => { if (s == this) ParseEditValue?.Invoke(this, e); };
            item.CustomDisplayText += (s, e) => { if (s == this) CustomDisplayText?.Invoke(this, e); };
            OnPropertiesChanged();
        }

        void PropertiesChangedHandler(object sender, EventArgs e) { OnPropertiesChanged(); }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItem Properties { get { return properties; } }
        public object MenuManager { get; set; }
        public bool IsModified { get; set; }
        public bool IsLoading { get { return initCount > 0; } }
        public object OldEditValue { get; private set; }
        public bool ReadOnly { get { return properties.ReadOnly; } set { properties.ReadOnly = value; } }
        public BorderStyles BorderStyle { get { return properties.BorderStyle; } set { properties.BorderStyle = value; OnPropertiesChanged(); } }
        public bool EnterMoveNextControl { get; set; }
        /// <summary>True when the editor or the control inside it has the focus.</summary>

        /// <summary>The value the editor holds.</summary>
        [Bindable(true), Localizable(true)]
        public virtual object EditValue
        {
            get { return editValue; }
            set { SetEditValueCore(value, false); }
        }

        /// <summary>Stores a value; raises EditValueChanging (which may cancel it) and EditValueChanged.</summary>
        protected bool SetEditValueCore(object value, bool byUser)
        {
            if (IsNullValue(editValue) && IsNullValue(value) || Equals(editValue, value))
            {
                editValue = value;
                return false;
            }
            var ch = new ChangingEventArgs(editValue, value);
            RaiseEditValueChanging(ch);
            if (ch.Cancel) { UpdateDisplay(); return false; }
            OldEditValue = editValue;
            editValue = ch.NewValue;
            if (byUser) { IsModified = true; Modified?.Invoke(this, EventArgs.Empty); properties.RaiseModified(this, EventArgs.Empty); }
            // A change made while this one is told (an EditValueChanged handler's) is written with
            // it, by the outermost change: not at all while the binding shows the data.
            raising++;
            try { OnEditValueChangedCore(); UpdateDisplay(); RaiseEditValueChanged(); }
            finally { raising--; }
            if (!IsLoading && raising == 0) WriteBoundValue(value);
            return true;
        }

        bool writing;
        int raising;
        // The item's change being told (its manager's Refresh shows it in every editor bound to it).
        static bool telling;

        static bool SameValue(object a, object b)
        {
            return IsNullValue(a) && IsNullValue(b) || Equals(a, b) || Convert.ToString(a) == Convert.ToString(b);
        }

        /// <summary>
        /// Writes a changed value into the data that EditValue (or Text) is bound to, as .NET's EndCurrentEdit
        /// pulls it before a save (Mono's takes it only when the field is left). A value given that
        /// equals the data's (the binding showing the data), or that the editor holds as the data's,
        /// is left alone; one the data can't take waits for the field's validation. An item that
        /// tells no change itself (no INotifyPropertyChanged) is told changed to its list's manager
        /// (ItemChanged), as .NET's BindingSource tells it and Mono's doesn't.
        /// </summary>
        void WriteBoundValue(object given)
        {
            if (writing) return;
            foreach (Binding b in DataBindings)
            {
                var m = b.BindingManagerBase;
                if (b.PropertyName != "EditValue" && b.PropertyName != "Text" || !b.IsBinding || b.DataSourceUpdateMode == DataSourceUpdateMode.Never || m == null || m.Count == 0) continue;
                var p = m.GetItemProperties().Find(b.BindingMemberInfo.BindingField, true);
                // (A path's item that the source no longer has is followed, not written: the list shows the one it has.)
                if (p == null || p.IsReadOnly || Refollowed(b)) continue;
                object data = p.GetValue(m.Current);
                if (SameValue(data, given) || SameValue(data, editValue)) continue;
                writing = true;
                try { b.WriteValue(); if (!telling && m is CurrencyManager && !(m.Current is INotifyPropertyChanged)) { telling = true; try { ((CurrencyManager)m).Refresh(); } finally { telling = false; } } }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException) { }
                finally { writing = false; }
            }
        }

        /// <summary>
        /// Shows a value set in the bound item (the program's row) when the item tells its change, as
        /// .NET's CurrencyManager pushes it to the bound controls; Mono's does only while it edits the
        /// item, not after EndCurrentEdit (followed once the binding has its manager: bound before or after
        /// the editor is placed).
        /// </summary>
        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);
            FollowBoundItems();
        }

        void FollowBoundItems()
        {
            foreach (Binding b in DataBindings)
                if (b.BindingManagerBase is CurrencyManager m) { m.ListChanged -= BoundItemChanged; m.ListChanged += BoundItemChanged; }
        }

        void BoundItemChanged(object sender, ListChangedEventArgs e)
        {
            var m = (CurrencyManager)sender;
            if (e.ListChangedType == ListChangedType.ItemChanged && e.NewIndex == m.Position && !writing)
                foreach (Binding b in DataBindings) if (b.BindingManagerBase == m && b.IsBinding) b.ReadValue();
        }

        /// <summary>Lets subclasses keep their own state in step before the event is raised.</summary>
        protected virtual void OnEditValueChangedCore() { }

        protected virtual void RaiseEditValueChanging(ChangingEventArgs e)
        {
            if (IsLoading) return;
            EditValueChanging?.Invoke(this, e);
            properties.RaiseEditValueChanging(this, e);
        }

        protected virtual void RaiseEditValueChanged()
        {
            if (IsLoading) return;
            OnEditValueChanged();
        }

        protected virtual void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            properties.RaiseEditValueChanged(this, EventArgs.Empty);
        }

        protected static bool IsNullValue(object v) { return v == null || v is DBNull; }

        /// <summary>The text shown for the current value.</summary>
        public virtual string DisplayText { get { return properties.GetDisplayText(editValue); } }

        public override string Text
        {
            get { return DisplayText; }
            set { EditValue = value; }
        }

        public string ErrorText
        {
            get { return errorText; }
            set
            {
                errorText = value;
                if (string.IsNullOrEmpty(value) && errorProvider == null) return;
                if (errorProvider == null) errorProvider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
                errorProvider.SetError(this, value ?? "");
            }
        }


        /// <summary>Shows the value again after the settings changed.</summary>
        protected virtual void OnPropertiesChanged()
        {
            UpdateDisplay();
        }

        /// <summary>Shows the current value.</summary>
        protected virtual void UpdateDisplay() { Invalidate(); }

        public virtual void SelectAll() { }

        protected override void OnValidating(CancelEventArgs e)
        {
            // .NET's binding writes the value back when the field is left only if it changed;
            // Mono's writes it always, which counts the row changed: a value the data holds is left alone
            // (bound as EditValue or as Text, as the program's text fields are).
            var same = new List<Binding>();
            foreach (Binding b in DataBindings)
            {
                var m = b.BindingManagerBase;
                var p = b.PropertyName != "EditValue" && b.PropertyName != "Text" || !b.IsBinding || b.DataSourceUpdateMode != DataSourceUpdateMode.OnValidation || m == null || m.Count == 0 ? null : m.GetItemProperties().Find(b.BindingMemberInfo.BindingField, true);
                if (p != null && SameValue(p.GetValue(m.Current), editValue)) { same.Add(b); b.DataSourceUpdateMode = DataSourceUpdateMode.Never; }
            }
            try { base.OnValidating(e); }
            finally { foreach (Binding b in same) b.DataSourceUpdateMode = DataSourceUpdateMode.OnValidation; }
            properties.RaiseValidating(this, e);
        }

        protected override void OnClick(EventArgs e) { base.OnClick(e); properties.RaiseClick(this, e); }
        protected override void OnDoubleClick(EventArgs e) { base.OnDoubleClick(e); properties.RaiseDoubleClick(this, e); }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            properties.RaiseKeyDown(this, e);
            if (!e.Handled && EnterMoveNextControl && e.KeyCode == Keys.Enter && Parent != null)
            {
                Parent.SelectNextControl(this, true, true, true, true);
                e.Handled = true;
            }
        }
        protected override void OnKeyUp(KeyEventArgs e) { base.OnKeyUp(e); properties.RaiseKeyUp(this, e); }
        protected override void OnKeyPress(KeyPressEventArgs e) { base.OnKeyPress(e); properties.RaiseKeyPress(this, e); }
        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); properties.RaiseMouseDown(this, e); }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); properties.RaiseMouseUp(this, e); }
        protected override void OnEnter(EventArgs e) { base.OnEnter(e); properties.RaiseEnter(this, e); }
        protected override void OnLeave(EventArgs e) { base.OnLeave(e); properties.RaiseLeave(this, e); }

        /// <summary>The control inside that takes the focus and the keys (none by default).</summary>
        protected virtual Control InnerControl { get { return null; } }

        protected override void OnTabStopChanged(EventArgs e)
        {
            base.OnTabStopChanged(e);
            if (InnerControl != null) InnerControl.TabStop = TabStop;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            var inner = InnerControl;
            if (inner != null && inner.CanFocus) inner.Focus();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (InnerControl != null) return;
            var a = properties.Appearance;
            using (var b = new SolidBrush(ForeColor))
            using (var sf = a.GetStringFormat())
                e.Graphics.DrawString(DisplayText, Font, b, ClientRectangle, sf);
        }

        /// <summary>Applies the settings' colours and font to the editor and a control it holds.</summary>
        protected void ApplyAppearance(Control inner)
        {
            var a = properties.Appearance;
            // (A text box can't be transparent: under a transparent colour it shows the window's.)
            if (a.Options.UseBackColor && !a.BackColor.IsEmpty) { BackColor = a.BackColor; if (inner != null) inner.BackColor = a.BackColor.A == 255 ? a.BackColor : SystemColors.Control; }
            if (a.Options.UseForeColor && !a.ForeColor.IsEmpty) { ForeColor = a.ForeColor; if (inner != null) inner.ForeColor = a.ForeColor; }
            if (properties.Appearance.Options.UseFont) { Font = properties.Appearance.Font; if (inner != null) inner.Font = properties.Appearance.Font; }
        }

        public void BeginInit() { initCount++; }
        public void EndInit() { if (initCount > 0) initCount--; if (initCount == 0) UpdateDisplay(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) errorProvider?.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A one-line text editor over a TextBox; typed text becomes the edit value (a number or date for such masks).</summary>
    public class TextEdit : BaseEdit
    {
        readonly TextBox box;
        bool updating;

        public TextEdit()
        {
            box = CreateTextBox();
            box.Dock = DockStyle.Fill;
            box.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            Controls.Add(box);
            SetStyle(ControlStyles.Selectable, false);
            ForwardEvents(box);
            box.TextChanged += Box_TextChanged;
            box.KeyPress += Box_KeyPress;
            box.Enter += (s, e) => ShowText(true);
            box.Leave += (s, e) => ShowText(false);
            Size = new Size(100, 20);
            OnPropertiesChanged();
        }

        protected virtual TextBox CreateTextBox() { return new TextBox(); }
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemTextEdit(); }
        public new RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)base.Properties; } }
        /// <summary>The TextBox that takes the typing.</summary>
        public TextBox MaskBox { get { return box; } }
        protected override Control InnerControl { get { return box; } }

        public override string Text { get { return box == null ? "" : box.Text; } set { base.Text = value; if (box != null && box.Text != (value ?? "")) ShowText(box.Focused); } }
        public override void SelectAll() { box.SelectAll(); }
        public void Copy() { box.Copy(); }
        public void Cut() { box.Cut(); }
        public void Paste() { box.Paste(); }

        /// <summary>Numeric and date masks take only the characters of numbers and dates.</summary>
        void Box_KeyPress(object sender, KeyPressEventArgs e)
        {
            var mask = (base.Properties as RepositoryItemTextEdit)?.Mask;
            if (mask == null || char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar)) return;
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            string allowed;
            if (mask.MaskType == DevExpress.XtraEditors.Mask.MaskType.Numeric)
                allowed = culture.NumberFormat.NumberDecimalSeparator + culture.NumberFormat.NumberGroupSeparator + culture.NumberFormat.NegativeSign;
            else if (mask.MaskType == DevExpress.XtraEditors.Mask.MaskType.DateTime || mask.MaskType == DevExpress.XtraEditors.Mask.MaskType.DateTimeAdvancingCaret)
                allowed = culture.DateTimeFormat.DateSeparator + culture.DateTimeFormat.TimeSeparator + " .-/:";
            else return;
            if (allowed.IndexOf(e.KeyChar) < 0) e.Handled = true;
        }

        /// <summary>The typed text stays as typed while the value follows it (a date parsed from it is shown formatted on leaving).</summary>
        void Box_TextChanged(object sender, EventArgs e)
        {
            if (updating) return;
            updating = true;
            try { OnTextTyped(box.Text); }
            finally { updating = false; }
            OnTextChanged(EventArgs.Empty);
        }

        /// <summary>The user typed: the text becomes the edit value.</summary>
        protected virtual void OnTextTyped(string text)
        {
            SetEditValueCore(Properties.ParseText(text), true);
        }

        /// <summary>Shows the value: its edit text while the box has the focus, its display text otherwise.</summary>
        protected void ShowText(bool editing)
        {
            if (box == null) return;
            string t = editing ? EditText : DisplayText;
            if (box.Text == t) return;
            bool was = updating;
            updating = true;
            try { box.Text = t; }
            finally { updating = was; }
        }

        /// <summary>The text shown while editing.</summary>
        protected virtual string EditText
        {
            get
            {
                var p = base.Properties;
                if (IsNullValue(EditValue)) return "";
                if (!p.EditFormat.IsEmpty) return p.GetDisplayText(p.EditFormat, EditValue);
                if (EditValue is string) return (string)EditValue;
                return p.GetDisplayText(EditValue);
            }
        }

        protected override void UpdateDisplay()
        {
            if (box == null || updating) return;
            ShowText(box.Focused);
        }

        protected override void OnPropertiesChanged()
        {
            if (box == null) return;
            var p = base.Properties as RepositoryItemTextEdit;
            box.ReadOnly = base.Properties.ReadOnly || IsTextLocked;
            box.Visible = !(base.Properties is RepositoryItemButtonEdit be && be.TextEditStyle == TextEditStyles.HideTextEditor);
            if (p != null)
            {
                box.MaxLength = p.MaxLength > 0 ? p.MaxLength : 32767;
                box.PasswordChar = p.PasswordChar;
                box.CharacterCasing = p.CharacterCasing;
            }
            box.BorderStyle = base.Properties.BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            var h = base.Properties.Appearance.TextOptions.HAlignment;
            box.TextAlign = h == HorzAlignment.Far ? HorizontalAlignment.Right : h == HorzAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
            ApplyAppearance(box);
            base.OnPropertiesChanged();
        }

        /// <summary>True when the text may not be typed (a popup editor without a text editor).</summary>
        protected virtual bool IsTextLocked { get { return false; } }
    }

    /// <summary>A multi-line text editor.</summary>
    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            MaskBox.Multiline = true;
            MaskBox.AcceptsReturn = true;
            Size = new Size(100, 96);
            OnPropertiesChanged();
        }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemMemoEdit(); }
        public new RepositoryItemMemoEdit Properties { get { return (RepositoryItemMemoEdit)base.Properties; } }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            if (MaskBox == null) return;
            MaskBox.Multiline = true;
            MaskBox.WordWrap = Properties.WordWrap;
            MaskBox.ScrollBars = Properties.ScrollBars;
            MaskBox.AcceptsReturn = Properties.AcceptsReturn;
        }
    }

    /// <summary>A text editor with buttons at its side; a click raises ButtonClick.</summary>
    public class ButtonEdit : TextEdit
    {
        readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel();

        public ButtonEdit()
        {
            buttonPanel.Dock = DockStyle.Right;
            buttonPanel.AutoSize = true;
            buttonPanel.WrapContents = false;
            buttonPanel.Margin = Padding.Empty;
            buttonPanel.Padding = Padding.Empty;
            Controls.Add(buttonPanel);
            buttonPanel.SendToBack();
            OnPropertiesChanged();
        }

        public event ButtonPressedEventHandler ButtonClick;

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemButtonEdit(); }
        public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }
        protected override bool IsTextLocked { get { return Properties.TextEditStyle != TextEditStyles.Standard; } }

        /// <summary>The buttons shown: the settings' visible buttons.</summary>
        protected virtual IList<EditorButton> ShownButtons
        {
            get
            {
                var list = new List<EditorButton>();
                foreach (EditorButton b in Properties.Buttons) if (b.Visible) list.Add(b);
                return list;
            }
        }

        // The fonts of the stand-in's own parts are shared, not one per control: a font left to
        // the finalizer thread is deleted there while the window's thread draws (libgdiplus is
        // not thread-safe, and Mono's test host ended in "double free or corruption").
        internal static readonly Font ButtonFont = new Font(Control.DefaultFont.FontFamily, 7f);
        internal static readonly Font LinkFont = new Font(Control.DefaultFont, FontStyle.Underline);
        internal static readonly Font BoldFont = new Font(Control.DefaultFont, FontStyle.Bold);

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            if (buttonPanel == null) return;
            buttonPanel.SuspendLayout();
            foreach (Control c in buttonPanel.Controls) c.Dispose();
            buttonPanel.Controls.Clear();
            foreach (var eb in ShownButtons)
            {
                var b = new Button
                {
                    Width = eb.Width > 0 ? eb.Width : 18, Height = Math.Max(16, Height), Margin = Padding.Empty, TabStop = false,
                    Text = eb.Image == null ? eb.DisplayText : "", Image = eb.Image, Enabled = eb.Enabled, Tag = eb,
                    FlatStyle = FlatStyle.Flat, Font = ButtonFont
                };
                b.FlatAppearance.BorderSize = 1;
                var button = eb;
                b.Click += (s, e) => PerformClick(button);
                buttonPanel.Controls.Add(b);
            }
            buttonPanel.ResumeLayout();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (buttonPanel != null) foreach (Control c in buttonPanel.Controls) c.Height = Math.Max(16, Height);
        }

        /// <summary>Acts as if the user clicked the button.</summary>
        public virtual void PerformClick(EditorButton button)
        {
            if (button == null) return;
            var e = new ButtonPressedEventArgs(button);
            OnClickButton(button);
            ButtonClick?.Invoke(this, e);
            Properties.RaiseButtonClick(this, e);
        }

        protected virtual void OnClickButton(EditorButton button) { }
    }

    /// <summary>A text editor showing a link; clicking it raises OpenLink and, unless handled, opens the link (a text that opens nothing is left as it is).</summary>
    public class HyperLinkEdit : ButtonEdit
    {
        public HyperLinkEdit()
        {
            MaskBox.ForeColor = Color.Blue;
            MaskBox.Font = LinkFont;
            MaskBox.Cursor = Cursors.Hand;
            MaskBox.Click += (s, e) => { if (Properties.SingleClick || Properties.ReadOnly) ShowLink(); };
            MaskBox.DoubleClick += (s, e) => { if (!Properties.SingleClick && !Properties.ReadOnly) ShowLink(); };
        }

        public event OpenLinkEventHandler OpenLink;
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemHyperLinkEdit(); }
        public new RepositoryItemHyperLinkEdit Properties { get { return (RepositoryItemHyperLinkEdit)base.Properties; } }
        public override string DisplayText
        {
            get { return string.IsNullOrEmpty(Properties.Caption) ? base.DisplayText : Properties.Caption; }
        }

        /// <summary>Opens the link the editor holds.</summary>
        public void ShowLink()
        {
            var e = new OpenLinkEventArgs(EditValue);
            OpenLink?.Invoke(this, e);
            Properties.RaiseOpenLink(this, e);
            if (e.Handled || IsNullValue(e.EditValue) || e.EditValue.ToString().Trim() == "") return;
            try { System.Diagnostics.Process.Start(e.EditValue.ToString()); }
            catch (Exception) { }
        }
    }

    /// <summary>A button editor that drops a popup down; the popup's choice becomes the edit value.</summary>
    public class PopupBaseEdit : ButtonEdit
    {
        PopupDropDown dropDown;
        Control popupContent;

        /// <summary>
        /// The drop-down. Mono keeps a shown drop-down as the strip that takes the next keys and
        /// clicks until it is dismissed, which Close alone doesn't do; so it is closed as Escape
        /// closes it, and is no longer held when it is disposed. The other keys go on to its content
        /// (a list's arrows and Enter), which the strip would take as moves between its items.
        /// </summary>
        sealed class PopupDropDown : ToolStripDropDown
        {
            internal void Dismiss() { ProcessDialogKey(Keys.Escape); }
            protected override bool ProcessDialogKey(Keys keyData) { return keyData == Keys.Escape && base.ProcessDialogKey(keyData); }
        }

        public PopupBaseEdit()
        {
            MaskBox.Click += (s, e) => { if (IsTextLocked && !IsPopupOpen) ShowPopup(); };
        }

        public event EventHandler Popup;
        public event CancelEventHandler QueryPopUp;
        public event CancelEventHandler QueryCloseUp;
        public event CloseUpEventHandler CloseUp;
        public event ClosedEventHandler Closed;

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemPopupBase(); }
        public new RepositoryItemPopupBase Properties { get { return (RepositoryItemPopupBase)base.Properties; } }
        public bool IsPopupOpen { get { return dropDown != null && dropDown.Visible; } }

        protected override void OnClickButton(EditorButton button)
        {
            base.OnClickButton(button);
            if (IsPopupButton(button)) { if (IsPopupOpen) ClosePopup(); else ShowPopup(); }
        }

        protected virtual bool IsPopupButton(EditorButton b)
        {
            return b.Kind == ButtonPredefines.Combo || b.Kind == ButtonPredefines.DropDown || b.Kind == ButtonPredefines.Down;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;
            if ((e.KeyCode == Keys.Down && e.Alt) || e.KeyCode == Keys.F4) { ShowPopup(); e.Handled = true; }
        }

        // Alt+Down comes as a system key, which Mono gives the menus and not KeyDown.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData != (Keys.Alt | Keys.Down) || IsPopupOpen) return base.ProcessCmdKey(ref msg, keyData);
            ShowPopup();
            return true;
        }

        /// <summary>True when the popup control belongs to the settings and outlives the popup.</summary>
        protected virtual bool KeepPopupControl { get { return false; } }

        /// <summary>The control shown in the popup (null: no popup).</summary>
        protected virtual Control CreatePopupControl() { return null; }

        /// <summary>Takes the popup's choice as the edit value.</summary>
        protected virtual object GetPopupValue(Control content) { return EditValue; }

        public virtual void ShowPopup()
        {
            if (Properties.ReadOnly || !Enabled) return;
            var q = new CancelEventArgs();
            QueryPopUp?.Invoke(this, q);
            Properties.RaiseQueryPopUp(this, q);
            if (q.Cancel) return;
            popupContent = CreatePopupControl();
            if (popupContent == null) { Popup?.Invoke(this, EventArgs.Empty); Properties.RaisePopup(this, EventArgs.Empty); return; }
            int w = Properties.PopupWidth > 0 ? Properties.PopupWidth : Math.Max(Width, Properties.PopupFormMinSize.Width);
            if (popupContent.Width < w) popupContent.Width = w;
            var host = new ToolStripControlHost(popupContent) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = popupContent.Size, ControlAlign = ContentAlignment.TopLeft };
            dropDown = new PopupDropDown { Padding = Padding.Empty, AutoClose = true };
            dropDown.Items.Add(host);
            // As large as its content, which may grow with the font it takes there as the drop-down
            // is first sized (Mono sizes an autosized drop-down by its host's first size); the content
            // at the host's top left, not centred in the host's first size (a calendar's title above its edge).
            dropDown.AutoSize = false;
            dropDown.Size = popupContent.Size;
            dropDown.Size = host.Size = popupContent.Size;
            dropDown.Closed += DropDown_Closed;
            Popup?.Invoke(this, EventArgs.Empty);
            Properties.RaisePopup(this, EventArgs.Empty);
            dropDown.Show(this, new Point(0, Height));
            popupContent.Focus();
        }

        bool accepting, closingToDispose;

        void DropDown_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            var content = popupContent;
            bool accept = accepting;
            accepting = false;
            var dd = dropDown;
            dropDown = null;
            var cu = new CloseUpEventArgs(accept, accept ? GetPopupValue(content) : EditValue);
            CloseUp?.Invoke(this, cu);
            Properties.RaiseCloseUp(this, cu);
            if (cu.AcceptValue) SetEditValueCore(cu.Value, true);
            var ce = new ClosedEventArgs(accept ? PopupCloseMode.Normal : PopupCloseMode.Cancel);
            Closed?.Invoke(this, ce);
            Properties.RaiseClosed(this, ce);
            if (dd != null && KeepPopupControl) { dd.Items.Clear(); if (content != null) content.Parent = null; }
            if (closingToDispose) return;
            if (dd != null) BeginInvokeSafe(() => dd.Dispose());
            MaskBox.Focus();
        }

        void BeginInvokeSafe(Action a)
        {
            if (IsHandleCreated) BeginInvoke(a); else a();
        }

        /// <summary>Closes the popup taking its value.</summary>
        public virtual void ClosePopup()
        {
            if (!IsPopupOpen) return;
            var q = new CancelEventArgs();
            QueryCloseUp?.Invoke(this, q);
            Properties.RaiseQueryCloseUp(this, q);
            if (q.Cancel) return;
            accepting = true;
            dropDown.Dismiss();
        }

        /// <summary>Closes the popup keeping the old value.</summary>
        public virtual void CancelPopup()
        {
            if (!IsPopupOpen) return;
            accepting = false;
            dropDown.Dismiss();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { var dd = dropDown; closingToDispose = true; CancelPopup(); dd?.Dispose(); }
            base.Dispose(disposing);
        }

    }
}
