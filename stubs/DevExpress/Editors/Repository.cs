// Stand-in for DevExpress XtraEditors.Repository: the settings objects (Properties) of the editors,
// also used as in-place editors of grid columns and bar items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of an editor; raises the editing events of every editor that uses it.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        bool readOnly;
        int initCount;

        public RepositoryItem()
        {
            Appearance.Changed += (s, e) => OnPropertiesChanged();
        }

        /// <summary>Raised when a setting that the editor shows changes.</summary>
        public event EventHandler PropertiesChanged;
        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event EventHandler Enter;
        public event EventHandler Leave;
        public event EventHandler Modified;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event KeyPressEventHandler KeyPress;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event CancelEventHandler Validating;
        public event ConvertEditValueEventHandler FormatEditValue;
        public event ConvertEditValueEventHandler ParseEditValue;
        public event CustomDisplayTextEventHandler CustomDisplayText;

        public string Name { get; set; }
        public object Tag { get; set; }
        public BaseEdit OwnerEdit { get; internal set; }
        public bool IsLoading { get { return initCount > 0; } }
        public bool ReadOnly { get { return readOnly; } set { readOnly = value; OnPropertiesChanged(); } }
        public bool AllowFocused { get; set; } = true;
        public bool AutoHeight { get; set; } = true;
        public BorderStyles BorderStyle { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public string NullText { get; set; } = "";
        public DefaultBoolean AllowNullInput { get; set; }

        public virtual void BeginInit() { initCount++; }
        public virtual void EndInit() { if (initCount > 0) initCount--; OnPropertiesChanged(); }

        /// <summary>The text an editor with these settings shows for a value.</summary>
        public virtual string GetDisplayText(object editValue) { return GetDisplayText(DisplayFormat, editValue); }

        public virtual string GetDisplayText(FormatInfo format, object editValue)
        {
            var e = new ConvertEditValueEventArgs(editValue);
            FormatEditValue?.Invoke(OwnerEdit ?? (object)this, e);
            string text = IsNull(e.Value) ? NullText : (format ?? DisplayFormat).GetDisplayText(e.Value);
            if (CustomDisplayText != null)
            {
                var c = new CustomDisplayTextEventArgs(editValue, text);
                CustomDisplayText(OwnerEdit ?? (object)this, c);
                text = c.DisplayText;
            }
            return text ?? "";
        }

        /// <summary>Turns what the user typed into the edit value (ParseEditValue may take over).</summary>
        public virtual object ParseText(string text)
        {
            object parsed;
            if (RaiseParseEditValue(text, out parsed)) return parsed;
            if (string.IsNullOrEmpty(text) && AllowNullInput != DefaultBoolean.False) return null;
            return text;
        }

        /// <summary>Lets ParseEditValue turn the text into a value; true when a handler did.</summary>
        protected bool RaiseParseEditValue(string text, out object value)
        {
            var e = new ConvertEditValueEventArgs(text);
            ParseEditValue?.Invoke(OwnerEdit ?? (object)this, e);
            value = e.Value;
            return e.Handled;
        }

        protected static bool IsNull(object value) { return value == null || value is DBNull; }

        /// <summary>An editor of the matching type that uses these settings (in-place editing).</summary>
        public virtual BaseEdit CreateEditor()
        {
            var edit = CreateEditorInstance();
            edit.AttachProperties(this);
            return edit;
        }

        protected virtual BaseEdit CreateEditorInstance() { return new BaseEdit(); }

        public virtual RepositoryItem Clone()
        {
            // MemberwiseClone makes a shallow copy. The copy shares the appearance and format
            // objects (in subclasses also the mask, buttons and items) and every event handler
            // with the original. DevExpress instead creates a new item of the same type and
            // assigns the settings to it, as RepositoryItemLookUpEdit.Clone below does.
            return (RepositoryItem)MemberwiseClone();
        }

        public virtual void Assign(RepositoryItem item)
        {
            if (item == null) return;
            readOnly = item.readOnly; AllowFocused = item.AllowFocused; AutoHeight = item.AutoHeight; BorderStyle = item.BorderStyle;
            NullText = item.NullText; AllowNullInput = item.AllowNullInput; Tag = item.Tag;
            Appearance.Assign(item.Appearance); DisplayFormat.Assign(item.DisplayFormat); EditFormat.Assign(item.EditFormat);
            OnPropertiesChanged();
        }

        protected internal void OnPropertiesChanged() { if (!IsLoading) PropertiesChanged?.Invoke(this, EventArgs.Empty); }

        // The editors raise the events of their settings with themselves as sender.
        protected internal virtual void RaiseEditValueChanged(object sender, EventArgs e) { EditValueChanged?.Invoke(sender, e); }
        protected internal virtual void RaiseEditValueChanging(object sender, ChangingEventArgs e) { EditValueChanging?.Invoke(sender, e); }
        protected internal virtual void RaiseClick(object sender, EventArgs e) { Click?.Invoke(sender, e); }
        protected internal virtual void RaiseDoubleClick(object sender, EventArgs e) { DoubleClick?.Invoke(sender, e); }
        protected internal virtual void RaiseEnter(object sender, EventArgs e) { Enter?.Invoke(sender, e); }
        protected internal virtual void RaiseLeave(object sender, EventArgs e) { Leave?.Invoke(sender, e); }
        protected internal virtual void RaiseModified(object sender, EventArgs e) { Modified?.Invoke(sender, e); }
        protected internal virtual void RaiseKeyDown(object sender, KeyEventArgs e) { KeyDown?.Invoke(sender, e); }
        protected internal virtual void RaiseKeyUp(object sender, KeyEventArgs e) { KeyUp?.Invoke(sender, e); }
        protected internal virtual void RaiseKeyPress(object sender, KeyPressEventArgs e) { KeyPress?.Invoke(sender, e); }
        protected internal virtual void RaiseMouseDown(object sender, MouseEventArgs e) { MouseDown?.Invoke(sender, e); }
        protected internal virtual void RaiseMouseUp(object sender, MouseEventArgs e) { MouseUp?.Invoke(sender, e); }
        protected internal virtual void RaiseValidating(object sender, CancelEventArgs e) { Validating?.Invoke(sender, e); }
    }

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText) { Value = value; DisplayText = displayText; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }
    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    /// <summary>The repository items a grid or bar keeps.</summary>
    public class RepositoryItemCollection : CollectionBase
    {
        public int Add(RepositoryItem item) { return List.Contains(item) ? List.IndexOf(item) : List.Add(item); }
        public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        int maxLength; char passwordChar; CharacterCasing casing;
        public RepositoryItemTextEdit()
        {
            Mask.Changed += (s, e) => OnPropertiesChanged();
        }
        protected override BaseEdit CreateEditorInstance() { return new TextEdit(); }
        public MaskProperties Mask { get; } = new MaskProperties();
        public int MaxLength { get { return maxLength; } set { maxLength = value; OnPropertiesChanged(); } }
        public char PasswordChar { get { return passwordChar; } set { passwordChar = value; OnPropertiesChanged(); } }
        public CharacterCasing CharacterCasing { get { return casing; } set { casing = value; OnPropertiesChanged(); } }

        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            if (Mask.UseMaskAsDisplayFormat && !string.IsNullOrEmpty(Mask.EditMask) && (Mask.MaskType == MaskType.Numeric || Mask.MaskType == MaskType.DateTime)
                && !IsNull(editValue) && (format == null || format == DisplayFormat))
                return base.GetDisplayText(new FormatInfo { FormatType = FormatType.Custom, FormatString = Mask.EditMask }, editValue);
            return base.GetDisplayText(format, editValue);
        }

        /// <summary>Numeric and date masks give numbers and dates; other text stays a string.</summary>
        public override object ParseText(string text)
        {
            object parsed;
            if (RaiseParseEditValue(text, out parsed)) return parsed;
            if (string.IsNullOrEmpty(text)) return AllowNullInput != DefaultBoolean.False && Mask.MaskType != MaskType.None ? null : (object)text;
            if (Mask.MaskType == MaskType.Numeric)
            {
                decimal d;
                if (decimal.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out d)) return d;
                return null;
            }
            if (Mask.MaskType == MaskType.DateTime || Mask.MaskType == MaskType.DateTimeAdvancingCaret)
            {
                DateTime dt;
                if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt)) return dt;
                return null;
            }
            return text;
        }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            var t = item as RepositoryItemTextEdit;
            if (t == null) return;
            maxLength = t.maxLength; passwordChar = t.passwordChar; casing = t.casing; Mask.Assign(t.Mask);
        }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        protected override BaseEdit CreateEditorInstance() { return new MemoEdit(); }
        public bool WordWrap { get; set; } = true;
        public ScrollBars ScrollBars { get; set; } = ScrollBars.Vertical;
        public bool AcceptsReturn { get; set; } = true;
        public int LinesCount { get; set; }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        TextEditStyles textEditStyle;
        public RepositoryItemButtonEdit()
        {
            CreateDefaultButton();
            Buttons.CollectionChanged += (s, e) => OnPropertiesChanged();
        }
        public event ButtonPressedEventHandler ButtonClick;
        protected override BaseEdit CreateEditorInstance() { return new ButtonEdit(); }
        public ButtonEditButtonCollection Buttons { get; } = new ButtonEditButtonCollection();
        public TextEditStyles TextEditStyle { get { return textEditStyle; } set { textEditStyle = value; OnPropertiesChanged(); } }
        /// <summary>The kind of the button the settings start with.</summary>
        protected internal virtual ButtonPredefines DefaultButtonKind { get { return ButtonPredefines.Ellipsis; } }
        /// <summary>The settings start with one button of the default kind.</summary>
        protected virtual void CreateDefaultButton() { Buttons.Add(Buttons.DefaultButton = new EditorButton(DefaultButtonKind)); }
        protected internal virtual void RaiseButtonClick(object sender, ButtonPressedEventArgs e) { ButtonClick?.Invoke(sender, e); }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            var b = item as RepositoryItemButtonEdit;
            if (b == null) return;
            textEditStyle = b.textEditStyle; Buttons.Assign(b.Buttons);
        }
    }

    /// <summary>
    /// A button editor's buttons, which start with its default button. The designer writes the
    /// whole list with AddRange: it takes the place of the default button while that is the only one.
    /// </summary>
    public class ButtonEditButtonCollection : EditorButtonCollection
    {
        internal EditorButton DefaultButton;
        public new void AddRange(EditorButton[] buttons)
        {
            if (Count == 1 && this[0] == DefaultButton) Clear();
            base.AddRange(buttons);
        }
    }

    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
    {
        /// <summary>A link shows no button.</summary>
        protected override void CreateDefaultButton() { }
        public event OpenLinkEventHandler OpenLink;
        protected override BaseEdit CreateEditorInstance() { return new HyperLinkEdit(); }
        public string Caption { get; set; }
        public bool SingleClick { get; set; }
        public Image Image { get; set; }
        public HorzAlignment ImageAlignment { get; set; }
        protected internal void RaiseOpenLink(object sender, OpenLinkEventArgs e) { OpenLink?.Invoke(sender, e); }
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public event EventHandler Popup;
        public event CancelEventHandler QueryPopUp;
        public event CloseUpEventHandler CloseUp;
        public event ClosedEventHandler Closed;
        public event CancelEventHandler QueryCloseUp;
        protected internal override ButtonPredefines DefaultButtonKind { get { return ButtonPredefines.Combo; } }
        public int PopupWidth { get; set; }
        public Size PopupFormMinSize { get; set; }
        protected internal void RaisePopup(object sender, EventArgs e) { Popup?.Invoke(sender, e); }
        protected internal void RaiseQueryPopUp(object sender, CancelEventArgs e) { QueryPopUp?.Invoke(sender, e); }
        protected internal void RaiseQueryCloseUp(object sender, CancelEventArgs e) { QueryCloseUp?.Invoke(sender, e); }
        protected internal void RaiseCloseUp(object sender, CloseUpEventArgs e) { CloseUp?.Invoke(sender, e); }
        protected internal void RaiseClosed(object sender, ClosedEventArgs e) { Closed?.Invoke(sender, e); }
    }

    public class RepositoryItemPopupBaseAutoSearchEdit : RepositoryItemPopupBase { }

    public class RepositoryItemComboBox : RepositoryItemPopupBaseAutoSearchEdit
    {
        bool sorted;
        public RepositoryItemComboBox()
        {
            Items.CollectionChanged += (s, e) => OnPropertiesChanged();
        }
        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;
        protected override BaseEdit CreateEditorInstance() { return new ComboBoxEdit(); }
        readonly ComboBoxItemCollection items = new ComboBoxItemCollection();
        public ComboBoxItemCollection Items { get { return ItemsCore; } }
        protected virtual ComboBoxItemCollection ItemsCore { get { return items; } }
        public bool Sorted { get { return sorted; } set { sorted = value; OnPropertiesChanged(); } }
        protected internal void RaiseSelectedIndexChanged(object sender, EventArgs e) { SelectedIndexChanged?.Invoke(sender, e); }
        protected internal void RaiseSelectedValueChanged(object sender, EventArgs e) { SelectedValueChanged?.Invoke(sender, e); }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            var c = item as RepositoryItemComboBox;
            if (c == null) return;
            Items.Clear(); foreach (var i in c.Items) Items.Add(i);
            sorted = c.sorted;
        }
    }

    public class RepositoryItemMRUEdit : RepositoryItemComboBox
    {
        protected override BaseEdit CreateEditorInstance() { return new MRUEdit(); }
        public bool AllowRemoveMRUItems { get; set; } = true;
    }

    public class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        readonly ImageComboBoxItemCollection items = new ImageComboBoxItemCollection();
        public RepositoryItemImageComboBox()
        {
            items.CollectionChanged += (s, e) => OnPropertiesChanged();
        }
        protected override BaseEdit CreateEditorInstance() { return new ImageComboBoxEdit(); }
        public new ImageComboBoxItemCollection Items { get { return items; } }
        protected override ComboBoxItemCollection ItemsCore { get { return items; } }
        public object SmallImages { get; set; }

        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            var i = items.GetItem(editValue);
            return i != null ? i.Description ?? "" : base.GetDisplayText(format, editValue);
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption = "Check"; CheckStyles checkStyle; int radioGroupIndex = -1;
        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;
        public event QueryCheckStateByValueEventHandler QueryCheckStateByValue;
        public event QueryValueByCheckStateEventHandler QueryValueByCheckState;
        protected override BaseEdit CreateEditorInstance() { return new CheckEdit(); }
        public string Caption { get { return caption; } set { caption = value; OnPropertiesChanged(); } }
        public CheckStyles CheckStyle { get { return checkStyle; } set { checkStyle = value; OnPropertiesChanged(); } }
        public int RadioGroupIndex { get { return radioGroupIndex; } set { radioGroupIndex = value; OnPropertiesChanged(); } }
        public bool AllowGrayed { get; set; }
        public StyleIndeterminate NullStyle { get; set; } = StyleIndeterminate.Grayed;
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        public HorzAlignment GlyphAlignment { get; set; }
        public bool UseParentBackground { get; set; }

        /// <summary>The check state an edit value stands for.</summary>
        public virtual CheckState GetStateByValue(object value, object sender)
        {
            if (QueryCheckStateByValue != null)
            {
                var e = new QueryCheckStateByValueEventArgs(value);
                QueryCheckStateByValue(sender ?? this, e);
                if (e.Handled) return e.CheckState;
            }
            if (ValuesEqual(value, ValueChecked)) return CheckState.Checked;
            if (ValuesEqual(value, ValueUnchecked)) return CheckState.Unchecked;
            if (IsNull(value)) return NullStyle == StyleIndeterminate.Unchecked || !AllowGrayed ? CheckState.Unchecked : CheckState.Indeterminate;
            if (value is bool) return (bool)value ? CheckState.Checked : CheckState.Unchecked;
            return AllowGrayed ? CheckState.Indeterminate : CheckState.Unchecked;
        }

        /// <summary>The edit value a check state stands for.</summary>
        public virtual object GetValueByState(CheckState state, object sender)
        {
            object value = state == CheckState.Checked ? ValueChecked : state == CheckState.Unchecked ? ValueUnchecked : null;
            if (QueryValueByCheckState != null)
            {
                var e = new QueryValueByCheckStateEventArgs(state, value);
                QueryValueByCheckState(sender ?? this, e);
                if (e.Handled) value = e.Value;
            }
            return value;
        }

        static bool ValuesEqual(object a, object b)
        {
            if (IsNull(a) || IsNull(b)) return false;
            return Equals(a, b) || string.Equals(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            return GetStateByValue(editValue, null) == CheckState.Checked ? "Checked" : "Unchecked";
        }

        protected internal void RaiseCheckedChanged(object sender, EventArgs e) { CheckedChanged?.Invoke(sender, e); }
        protected internal void RaiseCheckStateChanged(object sender, EventArgs e) { CheckStateChanged?.Invoke(sender, e); }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RepositoryItemRadioGroup()
        {
            Items.CollectionChanged += (s, e) => OnPropertiesChanged();
        }
        public event EventHandler SelectedIndexChanged;
        protected override BaseEdit CreateEditorInstance() { return new RadioGroup(); }
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
        public int Columns { get; set; }
        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            int i = Items.GetItemIndexByValue(editValue);
            return i < 0 ? base.GetDisplayText(format, editValue) : Items[i].Description;
        }
        protected internal void RaiseSelectedIndexChanged(object sender, EventArgs e) { SelectedIndexChanged?.Invoke(sender, e); }
    }

    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public RepositoryItemDateEdit()
        {
            DisplayFormat.FormatType = FormatType.DateTime; DisplayFormat.FormatString = "d";
            EditFormat.FormatType = FormatType.DateTime; EditFormat.FormatString = "d";
            Mask.MaskType = MaskType.DateTime; Mask.EditMask = "d";
        }
        protected override BaseEdit CreateEditorInstance() { return new DateEdit(); }
        public DateTime NullDate { get; set; } = DateTime.MinValue;
        public DateTime MaxValue { get; set; } = DateTime.MaxValue;
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();
        public RepositoryItemTimeEdit VistaTimeProperties { get { return CalendarTimeProperties; } }
        public DefaultBoolean VistaDisplayMode { get; set; }
        public DefaultBoolean VistaEditTime { get; set; }
        public VistaCalendarViewStyle VistaCalendarViewStyle { get; set; }
        public VistaCalendarInitialViewStyle VistaCalendarInitialViewStyle { get; set; }

        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            if (editValue is DateTime && ((DateTime)editValue == NullDate || (DateTime)editValue == DateTime.MinValue)) return NullText;
            return base.GetDisplayText(format, editValue);
        }

        /// <summary>
        /// ParseEditValue is not raised here, unlike DevExpress, where handlers of that event can
        /// convert the typed text of any editor; empty or unreadable text gives null.
        /// </summary>
        public override object ParseText(string text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            DateTime d;
            return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out d) ? (object)d : null;
        }
    }

    public class RepositoryItemBaseSpinEdit : RepositoryItemButtonEdit
    {
        protected internal override ButtonPredefines DefaultButtonKind { get { return ButtonPredefines.Combo; } }
    }

    public class RepositoryItemSpinEdit : RepositoryItemBaseSpinEdit
    {
        public RepositoryItemSpinEdit() { Mask.MaskType = MaskType.Numeric; }
        protected override BaseEdit CreateEditorInstance() { return new SpinEdit(); }
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public bool IsFloatValue { get; set; } = true;
        /// <summary>
        /// ParseEditValue is not raised here, unlike DevExpress, and any text decimal.TryParse
        /// rejects, empty text included, becomes 0. The result is also not held between MinValue
        /// and MaxValue, which DevExpress uses as limits unless both are zero.
        /// </summary>
        public override object ParseText(string text)
        {
            decimal d;
            return decimal.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out d) ? d : 0m;
        }
    }

    public class RepositoryItemTimeEdit : RepositoryItemBaseSpinEdit
    {
        public RepositoryItemTimeEdit()
        {
            DisplayFormat.FormatType = FormatType.DateTime; DisplayFormat.FormatString = "t";
            EditFormat.FormatType = FormatType.DateTime; EditFormat.FormatString = "t";
        }
        protected override BaseEdit CreateEditorInstance() { return new TimeEdit(); }
        /// <summary>
        /// As in the date editor, ParseEditValue is not raised here, unlike DevExpress; unreadable
        /// or empty text gives null.
        /// </summary>
        public override object ParseText(string text)
        {
            DateTime d;
            return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out d) ? (object)d : null;
        }
    }

    /// <summary>The settings of a look-up: rows from DataSource, shown by DisplayMember, held by ValueMember.</summary>
    public class RepositoryItemLookUpEditBase : RepositoryItemPopupBaseAutoSearchEdit
    {
        object dataSource; string displayMember = "", valueMember = "";
        public object DataSource { get { return dataSource; } set { dataSource = value; OnPropertiesChanged(); } }
        public string DisplayMember { get { return displayMember; } set { displayMember = value ?? ""; OnPropertiesChanged(); } }
        public string ValueMember { get { return valueMember; } set { valueMember = value ?? ""; OnPropertiesChanged(); } }
        public int PopupFormWidth { get { return PopupWidth; } set { PopupWidth = value; } }
        public BestFitMode BestFitMode { get; set; }

        /// <summary>The rows of the data source, whatever its kind (table, view, list, binding source).</summary>
        public IList GetRows()
        {
            object ds = dataSource;
            if (ds is BindingSource) return (IList)ds;
            if (ds is DataSet set) ds = set.Tables.Count > 0 ? set.Tables[0] : null;
            if (ds is IListSource src) ds = src.GetList();
            return ds as IList ?? (IList)new ArrayList();
        }

        public int RowCount { get { return GetRows().Count; } }

        /// <summary>The value of a field of a row (null when there is none).</summary>
        public static object GetFieldValue(object row, string field)
        {
            if (row == null) return null;
            if (string.IsNullOrEmpty(field)) return row;
            if (row is DataRowView drv) return drv.Row.Table.Columns.Contains(field) ? drv[field] : null;
            if (row is DataRow dr) return dr.Table.Columns.Contains(field) ? dr[field] : null;
            if (row is IDictionary d) return d.Contains(field) ? d[field] : null;
            var p = TypeDescriptor.GetProperties(row).Find(field, true);
            return p?.GetValue(row);
        }

        public object GetDataSourceValue(string fieldName, int rowIndex)
        {
            var rows = GetRows();
            return rowIndex >= 0 && rowIndex < rows.Count ? GetFieldValue(rows[rowIndex], fieldName) : null;
        }

        public int GetDataSourceRowIndex(string fieldName, object value)
        {
            var rows = GetRows();
            for (int i = 0; i < rows.Count; i++) if (SameValue(GetFieldValue(rows[i], fieldName), value)) return i;
            return -1;
        }

        public object GetDataSourceRowByKeyValue(object keyValue)
        {
            var rows = GetRows();
            int i = GetDataSourceRowIndex(ValueMember, keyValue);
            return i < 0 ? null : rows[i];
        }

        public object GetDataSourceRowByDisplayValue(object displayValue)
        {
            var rows = GetRows();
            int i = GetDataSourceRowIndex(DisplayMember, displayValue);
            return i < 0 ? null : rows[i];
        }

        public object GetKeyValueByDisplayValue(object displayValue)
        {
            var row = GetDataSourceRowByDisplayValue(displayValue);
            return row == null ? null : GetFieldValue(row, ValueMember);
        }

        internal static bool SameValue(object a, object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            if (Equals(a, b)) return true;
            try
            {
                if (IsNumber(a) && IsNumber(b)) return Convert.ToDecimal(a) == Convert.ToDecimal(b);
            }
            catch (Exception) { }
            return string.Equals(a.ToString(), b.ToString(), StringComparison.Ordinal);
        }

        static bool IsNumber(object o) { return o is int || o is long || o is short || o is decimal || o is double || o is float || o is byte; }

        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            if (IsNull(editValue)) return NullText;
            if (dataSource == null) return base.GetDisplayText(format, editValue);
            var row = GetDataSourceRowByKeyValue(editValue);
            if (row == null) return NullText;
            var display = GetFieldValue(row, DisplayMember);
            return base.GetDisplayText(format, display);
        }

        /// <summary>
        /// ParseEditValue is not raised here, unlike DevExpress. Typed text is matched against the
        /// DisplayMember values, and the first matching row's ValueMember value is returned, or
        /// null when no row matches.
        /// </summary>
        public override object ParseText(string text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            return GetKeyValueByDisplayValue(text);
        }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            var l = item as RepositoryItemLookUpEditBase;
            if (l == null) return;
            dataSource = l.dataSource; displayMember = l.displayMember; valueMember = l.valueMember;
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
        protected override BaseEdit CreateEditorInstance() { return new LookUpEdit(); }
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();

        public override RepositoryItem Clone()
        {
            var r = new RepositoryItemLookUpEdit();
            r.Assign(this);
            return r;
        }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            var l = item as RepositoryItemLookUpEdit;
            if (l == null || l == this) return;
            Columns.Assign(l.Columns);
        }
    }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemPopupBase
    {
        object dataSource; string displayMember = "", valueMember = "";
        public RepositoryItemCheckedComboBoxEdit()
        {
            Items.CollectionChanged += (s, e) => OnPropertiesChanged();
        }
        protected override BaseEdit CreateEditorInstance() { return new CheckedComboBoxEdit(); }
        public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();
        public object DataSource { get { return dataSource; } set { dataSource = value; FillFromDataSource(); OnPropertiesChanged(); } }
        public string DisplayMember { get { return displayMember; } set { displayMember = value ?? ""; FillFromDataSource(); } }
        public string ValueMember { get { return valueMember; } set { valueMember = value ?? ""; FillFromDataSource(); } }
        public char SeparatorChar { get; set; } = ',';

        void FillFromDataSource()
        {
            if (dataSource == null) return;
            var helper = new RepositoryItemLookUpEditBase { DataSource = dataSource };
            Items.Clear();
            foreach (var row in helper.GetRows())
            {
                var v = RepositoryItemLookUpEditBase.GetFieldValue(row, valueMember);
                var d = RepositoryItemLookUpEditBase.GetFieldValue(row, displayMember);
                Items.Add(new CheckedListBoxItem(v, d?.ToString()));
            }
        }

        /// <summary>The checked items' values, joined by the separator (the edit value).</summary>
        public object GetCheckedItems()
        {
            var parts = new List<string>();
            foreach (CheckedListBoxItem i in Items) if (i.CheckState == CheckState.Checked) parts.Add(i.Value?.ToString());
            return string.Join(SeparatorChar + " ", parts);
        }

        /// <summary>Checks the items whose values the edit value lists.</summary>
        public void SetCheckedItems(object editValue)
        {
            var set = new HashSet<string>();
            foreach (var p in (editValue?.ToString() ?? "").Split(SeparatorChar)) if (p.Trim().Length > 0) set.Add(p.Trim());
            foreach (CheckedListBoxItem i in Items) i.CheckState = set.Contains(i.Value?.ToString() ?? "") ? CheckState.Checked : CheckState.Unchecked;
        }

        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            var set = new HashSet<string>();
            foreach (var p in (editValue?.ToString() ?? "").Split(SeparatorChar)) if (p.Trim().Length > 0) set.Add(p.Trim());
            var parts = new List<string>();
            foreach (CheckedListBoxItem i in Items) if (set.Contains(i.Value?.ToString() ?? "")) parts.Add(i.ToString());
            return parts.Count == 0 ? (IsNull(editValue) || editValue.ToString() == "" ? NullText : editValue.ToString()) : string.Join(SeparatorChar + " ", parts);
        }
    }

    public class CheckedListBoxItemCollection : CollectionBase
    {
        public event CollectionChangeEventHandler CollectionChanged;
        public CheckedListBoxItem this[int index] { get { return (CheckedListBoxItem)List[index]; } }
        public int Add(CheckedListBoxItem item) { return List.Add(item); }
        public int Add(object value, bool isChecked) { return List.Add(new CheckedListBoxItem(value, isChecked)); }
        public int Add(object value, string description) { return List.Add(new CheckedListBoxItem(value, description)); }
        protected override void OnInsertComplete(int index, object value) { Changed(); }
        protected override void OnRemoveComplete(int index, object value) { Changed(); }
        protected override void OnClearComplete() { Changed(); }
        void Changed() { CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null)); }
        /// <summary>Raised when an item's check state changes.</summary>
        public event EventHandler ItemStateChanged;
        protected override void OnInsert(int index, object value) { ((CheckedListBoxItem)value).StateChanged += OnItemState; }
        protected override void OnRemove(int index, object value) { ((CheckedListBoxItem)value).StateChanged -= OnItemState; }
        void OnItemState(object sender, EventArgs e) { ItemStateChanged?.Invoke(sender, e); }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        PictureSizeMode sizeMode;
        protected override BaseEdit CreateEditorInstance() { return new PictureEdit(); }
        public PictureSizeMode SizeMode { get { return sizeMode; } set { sizeMode = value; OnPropertiesChanged(); } }
        public override string GetDisplayText(FormatInfo format, object editValue) { return ""; }
    }

    public class RepositoryItemMemoExEdit : RepositoryItemPopupBase
    {
        protected override BaseEdit CreateEditorInstance() { return new MemoExEdit(); }
        public bool WordWrap { get; set; } = true;
        public ScrollBars ScrollBars { get; set; } = ScrollBars.Vertical;
    }

    public class RepositoryItemColorEdit : RepositoryItemPopupBase
    {
        protected override BaseEdit CreateEditorInstance() { return new ColorEdit(); }
        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            if (editValue is Color c) return c.IsNamedColor ? c.Name : c.R + "; " + c.G + "; " + c.B;
            return base.GetDisplayText(format, editValue);
        }
    }

    public class RepositoryItemColorPickEdit : RepositoryItemColorEdit
    {
        protected override BaseEdit CreateEditorInstance() { return new ColorPickEdit(); }
    }

    public class RepositoryItemTrackBar : RepositoryItem
    {
        protected override BaseEdit CreateEditorInstance() { return new TrackBarControl(); }
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 10;
        public int LargeChange { get; set; } = 5;
        public int TickFrequency { get; set; } = 1;
        public Orientation Orientation { get; set; }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        protected override BaseEdit CreateEditorInstance() { return new ProgressBarControl(); }
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 100;
        public int Step { get; set; } = 10;
    }

    public class RepositoryItemMarqueeProgressBar : RepositoryItem
    {
        protected override BaseEdit CreateEditorInstance() { return new MarqueeProgressBarControl(); }
    }

    public class RepositoryItemRichTextEdit : RepositoryItem
    {
        public int MaxHeight { get; set; }
        public int CustomHeight { get; set; }

        /// <summary>Rich text (RTF) is shown as its plain text.</summary>
        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            var text = editValue as string;
            if (text != null && text.StartsWith(@"{\rtf", StringComparison.Ordinal))
            {
                try { using (var box = new RichTextBox { Rtf = text }) return box.Text; }
                catch (ArgumentException) { }
            }
            return base.GetDisplayText(format, editValue);
        }
    }
}
