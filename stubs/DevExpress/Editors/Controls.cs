// Stand-in for DevExpress XtraEditors.Controls: editor buttons, list items, look-up columns, style enums and event arguments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// Supplies the editor enums, item and column types, their collections and the event-argument
    /// classes that editors use for buttons, lists, look-ups and popups. Changing any setting of a
    /// button raises the owning collection's CollectionChanged with a Refresh action; the
    /// collection links each button to itself on insert and unlinks it on removal. The other
    /// collections raise the same Refresh event on insert, removal, clear or index set, wherever
    /// they override those hooks. List, combo and radio items show their description when one is
    /// set, or otherwise their value's text. Radio and image combo items can be found by value,
    /// matching either by equality or by equal ToString text.
    /// </summary>
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, Ellipsis, Combo, Plus, Delete, OK, SpinUp, SpinDown, Clear, Search, DropDown }
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Skin = 8 }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum CheckStyles { Default, Radio = 2 }
    public enum StyleIndeterminate { Unchecked, Inactive, Grayed }
    public enum PictureSizeMode { Clip, Stretch, Zoom }
    public enum ExceptionMode { DisplayError, ThrowException }
    public enum BestFitMode { None }

    /// <summary>A button at the side of a button edit.</summary>
    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { this.kind = kind; }
        public EditorButton(ButtonPredefines kind, Image image) : this(kind) { Image = image; }

        ButtonPredefines kind; string caption = ""; Image image; bool visible = true, enabled = true; int width = -1;
        public ButtonPredefines Kind { get { return kind; } set { kind = value; Changed(); } }
        public string Caption { get { return caption; } set { caption = value ?? ""; Changed(); } }
        public Image Image { get { return image; } set { image = value; Changed(); } }
        public DevExpress.XtraEditors.ImageLocation ImageLocation { get; set; }
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Changed(); } }
        public bool IsLeft { get; set; }
        public int Width { get { return width; } set { width = value; Changed(); } }
        void Changed() { Collection?.RaiseChanged(); }
        public object Tag { get; set; }
        internal EditorButtonCollection Collection { get; set; }

        /// <summary>The text the button shows when it has no image.</summary>
        public string DisplayText
        {
            get
            {
                if (!string.IsNullOrEmpty(Caption)) return Caption;
                switch (Kind)
                {
                    case ButtonPredefines.Combo: case ButtonPredefines.Down: case ButtonPredefines.DropDown: return "\u25BE";
                    case ButtonPredefines.Up: return "\u25B4";
                    case ButtonPredefines.Left: return "<";
                    case ButtonPredefines.Right: return ">";
                    case ButtonPredefines.Plus: return "+";
                    case ButtonPredefines.Delete: case ButtonPredefines.Close: case ButtonPredefines.Clear: return "x";
                    case ButtonPredefines.OK: return "OK";
                    case ButtonPredefines.Search: return "?";
                    case ButtonPredefines.SpinUp: return "\u25B4";
                    case ButtonPredefines.SpinDown: return "\u25BE";
                    case ButtonPredefines.Glyph: return "";
                    default: return "...";
                }
            }
        }
    }

    public class EditorButtonCollection : CollectionBase
    {
        public event CollectionChangeEventHandler CollectionChanged;
        public EditorButton this[int index] { get { return (EditorButton)List[index]; } }
        public int Add(EditorButton button) { return List.Add(button); }
        public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) Add(b); }
        public void Assign(EditorButtonCollection source) { Clear(); foreach (EditorButton b in source) Add(b); }
        protected override void OnInsertComplete(int index, object value) { ((EditorButton)value).Collection = this; Changed(); }
        protected override void OnRemoveComplete(int index, object value) { ((EditorButton)value).Collection = null; Changed(); }
        protected override void OnClearComplete() { Changed(); }
        void Changed() { CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null)); }
        internal void RaiseChanged() { Changed(); }
    }

    /// <summary>A column of a look-up's drop-down list.</summary>
    public class LookUpColumnInfo
    {
        public LookUpColumnInfo() { }
        public LookUpColumnInfo(string fieldName) { FieldName = fieldName; Caption = fieldName; }
        public LookUpColumnInfo(string fieldName, int width) : this(fieldName) { Width = width; }
        public LookUpColumnInfo(string fieldName, string caption) : this(fieldName) { Caption = caption; }
        public LookUpColumnInfo(string fieldName, int width, string caption) : this(fieldName, caption) { Width = width; }
        public LookUpColumnInfo(string fieldName, string caption, int width) : this(fieldName, caption) { Width = width; }
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, HorzAlignment alignment)
            : this(fieldName, caption, width)
        {
            FormatType = formatType; FormatString = formatString; Visible = visible; Alignment = alignment;
        }

        public string FieldName { get; set; } = "";
        public string Caption { get; set; } = "";
        public int Width { get; set; } = 20;
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
        public bool Visible { get; set; } = true;
        public HorzAlignment Alignment { get; set; }

        public string GetDisplayText(object value)
        {
            return new FormatInfo { FormatType = FormatType, FormatString = FormatString }.GetDisplayText(value);
        }
    }

    public class LookUpColumnInfoCollection : CollectionBase
    {
        public LookUpColumnInfo this[int index] { get { return (LookUpColumnInfo)List[index]; } }
        public int Add(LookUpColumnInfo column) { return List.Add(column); }
        public void AddRange(LookUpColumnInfo[] columns) { foreach (var c in columns) Add(c); }
        public void Assign(LookUpColumnInfoCollection source) { Clear(); foreach (LookUpColumnInfo c in source) Add(c); }
    }

    /// <summary>An option of a radio group: the value it stands for and its text.</summary>
    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public RadioGroupItem(object value, string description, bool enabled) : this(value, description) { Enabled = enabled; }
        public object Value { get; set; }
        public string Description { get; set; } = "";
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public override string ToString() { return Description; }
    }

    public class RadioGroupItemCollection : CollectionBase
    {
        public event CollectionChangeEventHandler CollectionChanged;
        public RadioGroupItem this[int index] { get { return (RadioGroupItem)List[index]; } set { List[index] = value; } }
        public int Add(RadioGroupItem item) { return List.Add(item); }
        public void AddRange(RadioGroupItem[] items) { foreach (var i in items) Add(i); }
        internal int GetItemIndexByValue(object value)
        {
            for (int i = 0; i < Count; i++) if (Equals(this[i].Value, value) || (value != null && this[i].Value != null && this[i].Value.ToString() == value.ToString())) return i;
            return -1;
        }
        protected override void OnInsertComplete(int index, object value) { Changed(); }
        protected override void OnRemoveComplete(int index, object value) { Changed(); }
        protected override void OnSetComplete(int index, object oldValue, object newValue) { Changed(); }
        protected override void OnClearComplete() { Changed(); }
        void Changed() { CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null)); }
    }

    /// <summary>An item of a list box: a value, shown by its description (or the value's text).</summary>
    public class ListBoxItem
    {
        public ListBoxItem() { }
        public ListBoxItem(object value) { Value = value; }
        public object Value { get; set; }
        public override string ToString() { return Value == null ? "" : Value.ToString(); }
    }

    public class CheckedListBoxItem : ListBoxItem
    {
        public CheckedListBoxItem(object value, bool isChecked) : base(value) { CheckState = isChecked ? CheckState.Checked : CheckState.Unchecked; }
        public CheckedListBoxItem(object value, string description) : base(value) { Description = description; }
        public CheckedListBoxItem(object value, string description, CheckState state) : this(value, description) { CheckState = state; }
        CheckState checkState;
        public string Description { get; set; }
        public CheckState CheckState { get { return checkState; } set { if (checkState == value) return; checkState = value; StateChanged?.Invoke(this, EventArgs.Empty); } }
        internal event EventHandler StateChanged;
        public override string ToString() { return Description ?? base.ToString(); }
    }

    public class ComboBoxItem
    {
        public ComboBoxItem() { }
        public ComboBoxItem(object value) { Value = value; }
        public object Value { get; set; }
        public override string ToString() { return Value == null ? "" : Value.ToString(); }
    }

    /// <summary>An item of an image combo box: text, value and image index.</summary>
    public class ImageComboBoxItem : ComboBoxItem
    {
        public ImageComboBoxItem(string description, object value) : base(value) { Description = description; }
        public ImageComboBoxItem(string description, object value, int imageIndex) : this(description, value) { ImageIndex = imageIndex; }
        public string Description { get; set; }
        public int ImageIndex { get; set; } = -1;
        public override string ToString() { return Description ?? base.ToString(); }
    }

    public class ComboBoxItemCollection : CollectionBase
    {
        public event CollectionChangeEventHandler CollectionChanged;
        public object this[int index] { get { return List[index]; } set { List[index] = value; } }
        public int Add(object item) { return List.Add(item); }
        public void AddRange(object[] items) { foreach (var i in items) Add(i); }
        public void AddRange(ICollection items) { foreach (var i in items) Add(i); }
        public void Insert(int index, object item) { List.Insert(index, item); }
        public void Remove(object item) { List.Remove(item); }
        public int IndexOf(object item) { return List.IndexOf(item); }
        protected override void OnInsertComplete(int index, object value) { Changed(); }
        protected override void OnRemoveComplete(int index, object value) { Changed(); }
        protected override void OnClearComplete() { Changed(); }
        void Changed() { CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null)); }
    }

    public class ImageComboBoxItemCollection : ComboBoxItemCollection
    {
        public int Add(ImageComboBoxItem item) { return base.Add(item); }
        internal ImageComboBoxItem GetItem(object value)
        {
            foreach (ImageComboBoxItem i in List) if (Equals(i.Value, value) || (value != null && i.Value != null && i.Value.ToString() == value.ToString())) return i;
            return null;
        }
    }

    // ---- Event arguments ----

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; }
        public object NewValue { get; set; }
    }
    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public class ConvertEditValueEventArgs : EventArgs
    {
        public ConvertEditValueEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);

    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; }
    }
    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

    public class InvalidValueExceptionEventArgs : EventArgs
    {
        public InvalidValueExceptionEventArgs(string errorText, Exception exception, object value) { ErrorText = errorText; Exception = exception; Value = value; }
        public string ErrorText { get; set; }
        public Exception Exception { get; }
        public object Value { get; }
        public ExceptionMode ExceptionMode { get; set; } = ExceptionMode.DisplayError;
    }
    public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);

    public class OpenLinkEventArgs : EventArgs
    {
        public OpenLinkEventArgs(object editValue) { EditValue = editValue; }
        public object EditValue { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void OpenLinkEventHandler(object sender, OpenLinkEventArgs e);

    public class QueryDisplayTextEventArgs : EventArgs
    {
        public QueryDisplayTextEventArgs(object editValue, string displayText) { EditValue = editValue; DisplayText = displayText; }
        public object EditValue { get; }
        public string DisplayText { get; set; }
    }
    public delegate void QueryDisplayTextEventHandler(object sender, QueryDisplayTextEventArgs e);

    public class QueryCheckStateByValueEventArgs : EventArgs
    {
        public QueryCheckStateByValueEventArgs(object value) { Value = value; }
        public object Value { get; }
        public CheckState CheckState { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void QueryCheckStateByValueEventHandler(object sender, QueryCheckStateByValueEventArgs e);

    public class QueryValueByCheckStateEventArgs : EventArgs
    {
        public QueryValueByCheckStateEventArgs(CheckState state, object value) { CheckState = state; Value = value; }
        public CheckState CheckState { get; }
        public object Value { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void QueryValueByCheckStateEventHandler(object sender, QueryValueByCheckStateEventArgs e);

    public class ItemCheckEventArgs : EventArgs
    {
        public ItemCheckEventArgs(int index, CheckState state) { Index = index; State = state; }
        public int Index { get; }
        public CheckState State { get; }
    }
    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

    public class CloseUpEventArgs : EventArgs
    {
        public CloseUpEventArgs(bool acceptValue, object value) { AcceptValue = acceptValue; Value = value; }
        public bool AcceptValue { get; set; }
        public object Value { get; set; }
    }
    public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);

    public class ClosedEventArgs : EventArgs
    {
        /// <summary>
        /// The mode argument is dropped in this stub, so a Closed handler cannot learn how the
        /// popup closed, unlike DevExpress, whose ClosedEventArgs keeps it in CloseMode.
        /// </summary>
        public ClosedEventArgs(PopupCloseMode mode) { }
    }
    public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);
    public enum PopupCloseMode { Normal, Cancel }
}
